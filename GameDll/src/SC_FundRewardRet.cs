/// <summary>
/// Packet 805 with two uints; errorcode goes on the wire before defineid, the reverse of their
/// declaration order, and Deserialize reads them in that order.
/// </summary>
internal class SC_FundRewardRet : ISerializePacket
{
    internal uint defineid;
    internal uint errorcode;

    internal SC_FundRewardRet()
      : base(805)
    {
    }

    internal SC_FundRewardRet(GaldevioPacket r)
      : base(805)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(errorcode);
      w.Write(defineid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      errorcode = r.ReadUInt();
      defineid = r.ReadUInt();
    }
}
