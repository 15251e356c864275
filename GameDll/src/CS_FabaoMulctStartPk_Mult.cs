/// <summary>
/// Writes pos and then count as uints under packet id 0x1504, the reverse of the field
/// declarations. Serialize and Deserialize must keep that same order to stay aligned.
/// </summary>
internal class CS_FabaoMulctStartPk_Mult : ISerializePacket
{
    internal uint count;
    internal uint pos;

    internal CS_FabaoMulctStartPk_Mult() : base(0x1504)
    {
    }

    internal CS_FabaoMulctStartPk_Mult(GaldevioPacket r) : base(0x1504)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.pos);
        w.Write(this.count);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.pos = r.ReadUInt();
        this.count = r.ReadUInt();
    }
}
