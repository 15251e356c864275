/// <summary>
/// Packet 812 with the same seven uints in the same wire order as SC_VipLevelAns, so the two
/// payloads are laid out alike and differ only in the number given to the base.
/// </summary>
internal class SC_VipLevelAnsEnterGame : ISerializePacket
{
    internal uint allnum;
    internal uint chargelevel;
    internal uint curnum;
    internal uint itemlvl;
    internal uint itemtime;
    internal uint level;
    internal uint nextnum;

    internal SC_VipLevelAnsEnterGame()
      : base(812)
    {
    }

    internal SC_VipLevelAnsEnterGame(GaldevioPacket r)
      : base(812)
    {
      Deserialize(r);
    }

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

    /// <summary>
    /// Reading must follow level, chargelevel, itemlvl, itemtime, curnum, allnum, nextnum exactly
    /// as Serialize writes them.
    /// </summary>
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
