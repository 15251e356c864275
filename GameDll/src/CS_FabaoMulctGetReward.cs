/// <summary>
/// Carries two uints under packet id 0x150a, written and read as id then type. The constructor that
/// takes a GaldevioPacket fills both fields from it immediately.
/// </summary>
internal class CS_FabaoMulctGetReward : ISerializePacket
{
    internal uint id;
    internal uint type;

    internal CS_FabaoMulctGetReward() : base(0x150a)
    {
    }

    internal CS_FabaoMulctGetReward(GaldevioPacket r) : base(0x150a)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.id);
        w.Write(this.type);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.id = r.ReadUInt();
        this.type = r.ReadUInt();
    }
}
