/// <summary>
/// Sends fabaospid as the whole body of packet 0x1500. The reading constructor calls Deserialize,
/// so an instance built from a packet is already filled.
/// </summary>
internal class CS_FabaoMulctRequestList : ISerializePacket
{
    internal uint fabaospid;

    internal CS_FabaoMulctRequestList() : base(0x1500)
    {
    }

    internal CS_FabaoMulctRequestList(GaldevioPacket r) : base(0x1500)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.fabaospid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.fabaospid = r.ReadUInt();
    }
}
