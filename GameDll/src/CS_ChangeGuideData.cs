/// <summary>
/// Packet 808 carrying one uint, pos; the constructor that takes a packet fills pos from it
/// straight away through Deserialize.
/// </summary>
internal class CS_ChangeGuideData : ISerializePacket
{
    internal uint pos;

    internal CS_ChangeGuideData()
      : base(808)
    {
    }

    internal CS_ChangeGuideData(GaldevioPacket r)
      : base(808)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(pos);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      pos = r.ReadUInt();
    }
}
