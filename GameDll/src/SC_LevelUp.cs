/// <summary>
/// Packet 809 with two uints, level then createtime on the wire, which is the reverse of the order
/// they are declared in.
/// </summary>
internal class SC_LevelUp : ISerializePacket
{
    internal uint createtime;
    internal uint level;

    internal SC_LevelUp()
      : base(809)
    {
    }

    internal SC_LevelUp(GaldevioPacket r)
      : base(809)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(level);
      w.Write(createtime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      level = r.ReadUInt();
      createtime = r.ReadUInt();
    }
}
