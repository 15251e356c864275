/// <summary>
/// Carries Fabaospid as a uint followed by the IsUseJLD bool under packet id 0x1506. Serialize and
/// Deserialize must keep this field order, and the reading constructor deserializes at once.
/// </summary>
internal class CS_FabaoMulctAll : ISerializePacket
{
    internal uint Fabaospid;
    internal bool IsUseJLD;

    internal CS_FabaoMulctAll() : base(0x1506)
    {
    }

    internal CS_FabaoMulctAll(GaldevioPacket r) : base(0x1506)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.Fabaospid);
        w.Write(this.IsUseJLD);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.Fabaospid = r.ReadUInt();
        this.IsUseJLD = r.ReadBool();
    }
}
