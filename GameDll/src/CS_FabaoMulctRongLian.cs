/// <summary>
/// Encodes packet 0x1508 with the guid string first and the defineid uint second, which is the
/// reverse of the field declarations. guid starts as an empty string until it is set or read.
/// </summary>
internal class CS_FabaoMulctRongLian : ISerializePacket
{
    internal uint defineid;
    internal string guid = "";

    internal CS_FabaoMulctRongLian() : base(0x1508)
    {
    }

    internal CS_FabaoMulctRongLian(GaldevioPacket r) : base(0x1508)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.guid);
        w.Write(this.defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.guid = r.ReadString();
        this.defineid = r.ReadUInt();
    }
}
