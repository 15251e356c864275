/// <summary>
/// Packet 804 carrying one uint, defineid, as its entire payload, written with Write and read back
/// with ReadUInt.
/// </summary>
internal class CS_FundReward : ISerializePacket
{
    internal uint defineid;

    internal CS_FundReward()
      : base(804)
    {
    }

    internal CS_FundReward(GaldevioPacket r)
      : base(804)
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
