/// <summary>
/// Packet 806 with a uint buycount followed by a byte canbuy; the two have different widths, so
/// reading them in the other order would misread both values.
/// </summary>
internal class SC_FundInfo : ISerializePacket
{
    internal byte canbuy;
    internal uint buycount;

    internal SC_FundInfo()
      : base(806)
    {
    }

    internal SC_FundInfo(GaldevioPacket r)
      : base(806)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(buycount);
      w.Write(canbuy);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      buycount = r.ReadUInt();
      canbuy = r.ReadByte();
    }
}
