/// <summary>
/// Sends the single string fabaouuid as packet 0x150e. The field starts as an empty string until it
/// is set or deserialized.
/// </summary>
internal class CS_FabaoUpColor : ISerializePacket
{
    internal string fabaouuid = "";

    internal CS_FabaoUpColor() : base(0x150e)
    {
    }

    internal CS_FabaoUpColor(GaldevioPacket r) : base(0x150e)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.fabaouuid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.fabaouuid = r.ReadString();
    }
}
