/// <summary>
/// Packet 802 carrying one uint, defineid, which is the entire payload in both directions, written
/// with Write and read with ReadUInt.
/// </summary>
internal class CS_FundBack : ISerializePacket
{
    internal uint defineid;

    internal CS_FundBack()
      : base(802)
    {
    }

    internal CS_FundBack(GaldevioPacket r)
      : base(802)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      defineid = r.ReadUInt();
    }
}
