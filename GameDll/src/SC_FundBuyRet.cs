/// <summary>
/// Packet 801 carrying one uint, errorcode, as its entire payload, written with Write and read back
/// with ReadUInt.
/// </summary>
internal class SC_FundBuyRet : ISerializePacket
{
    internal uint errorcode;

    internal SC_FundBuyRet()
      : base(801)
    {
    }

    internal SC_FundBuyRet(GaldevioPacket r)
      : base(801)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(errorcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      errorcode = r.ReadUInt();
    }
}
