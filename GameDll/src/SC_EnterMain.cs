/// <summary>
/// Packet 769 carrying one uint, icon, as its entire payload, written with Write and read back with
/// ReadUInt.
/// </summary>
internal class SC_EnterMain : ISerializePacket
{
    internal uint icon;

    internal SC_EnterMain()
      : base(769)
    {
    }

    internal SC_EnterMain(GaldevioPacket r)
      : base(769)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(icon);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      icon = r.ReadUInt();
    }
}
