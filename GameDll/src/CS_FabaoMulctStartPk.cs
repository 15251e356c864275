/// <summary>
/// Carries one uint, pos, under packet id 0x1502. The reading constructor fills it by calling
/// Deserialize on the given packet.
/// </summary>
internal class CS_FabaoMulctStartPk : ISerializePacket
{
    internal uint pos;

    internal CS_FabaoMulctStartPk() : base(0x1502)
    {
    }

    internal CS_FabaoMulctStartPk(GaldevioPacket r) : base(0x1502)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.pos);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.pos = r.ReadUInt();
    }
}
