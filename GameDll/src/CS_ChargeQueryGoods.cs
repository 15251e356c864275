/// <summary>
/// Packet 770 carrying one uint, mcode, as its whole payload; Serialize writes it and Deserialize
/// reads it back with ReadUInt.
/// </summary>
internal class CS_ChargeQueryGoods : ISerializePacket
{
    internal uint mcode;

    internal CS_ChargeQueryGoods()
      : base(770)
    {
    }

    internal CS_ChargeQueryGoods(GaldevioPacket r)
      : base(770)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(mcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      mcode = r.ReadUInt();
    }
}
