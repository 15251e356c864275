///跳过所有教程

internal class CS_SkipAllGuid : ISerializePacket
{
    /// <summary>
    /// An empty request; Serialize writes nothing, so the message ID set here is the only thing
    /// sent.
    /// </summary>
    internal CS_SkipAllGuid()
        : base((int)MessageID.CS_SKIPALLGUID)
    { }

    internal CS_SkipAllGuid(GaldevioPacket r)
        : base((int)MessageID.CS_SKIPALLGUID)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }

}
