/// <summary>
/// Packet 800 with no fields; both serialization methods are empty, so only the number given to the
/// base sets it apart.
/// </summary>
internal class CS_FundBuy : ISerializePacket
{
    internal CS_FundBuy()
      : base(800)
    {
    }

    internal CS_FundBuy(GaldevioPacket r)
      : base(800)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
