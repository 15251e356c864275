/// <summary>
/// Packet 772 carrying seven uints as one flat sequence, with no counts or nested items.
/// </summary>
internal class SC_VipLevelAns : ISerializePacket
{
    internal uint allnum;
    internal uint chargelevel;
    internal uint curnum;
    internal uint itemlvl;
    internal uint itemtime;
    internal uint level;
    internal uint nextnum;

    internal SC_VipLevelAns()
      : base(772)
    {
    }

    internal SC_VipLevelAns(GaldevioPacket r)
      : base(772)
    {
      Deserialize(r);
    }

    /// <summary>
    /// The wire order is level, chargelevel, itemlvl, itemtime, curnum, allnum, nextnum, not the
    /// alphabetical declaration order; Deserialize reads the same sequence.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(level);
      w.Write(chargelevel);
      w.Write(itemlvl);
      w.Write(itemtime);
      w.Write(curnum);
      w.Write(allnum);
      w.Write(nextnum);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      level = r.ReadUInt();
      chargelevel = r.ReadUInt();
      itemlvl = r.ReadUInt();
      itemtime = r.ReadUInt();
      curnum = r.ReadUInt();
      allnum = r.ReadUInt();
      nextnum = r.ReadUInt();
    }
}
