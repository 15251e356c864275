//[协议]申请战斗力列表



internal class CS_ApplyZDLList : ISerializePacket
{
    /// <summary>
    /// Builds an outgoing request tagged with MessageID.CS_APPLYZDLLIST; the message has no fields.
    /// </summary>
    internal CS_ApplyZDLList()
        : base((int)MessageID.CS_APPLYZDLLIST)
    { }

    internal CS_ApplyZDLList(GaldevioPacket r)
        : base((int)MessageID.CS_APPLYZDLLIST)
    {
        this.Deserialize(r);
    }

    /// <summary>
    /// Writes nothing, so the message ID alone makes up the request.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
        
    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}
