/// <summary>
/// Packet 4871 carrying one uint, WorshipTime, as its whole payload, written with Write and read
/// back with ReadUInt.
/// </summary>
internal class SC_HallOfFameWorshipTime : ISerializePacket
{
    internal uint WorshipTime;

    internal SC_HallOfFameWorshipTime()
      : base(4871)
    {
    }

    internal SC_HallOfFameWorshipTime(GaldevioPacket r)
      : base(4871)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(WorshipTime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      WorshipTime = r.ReadUInt();
    }
}
