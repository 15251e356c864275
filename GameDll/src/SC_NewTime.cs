/// <summary>
/// Packet 776 with a uint ostime followed by two bytes, newday and newhour, written and read in
/// exactly that order by both methods.
/// </summary>
internal class SC_NewTime : ISerializePacket
{
    internal byte newday;
    internal byte newhour;
    internal uint ostime;

    internal SC_NewTime()
      : base(776)
    {
    }

    internal SC_NewTime(GaldevioPacket r)
      : base(776)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(ostime);
      w.Write(newday);
      w.Write(newhour);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      ostime = r.ReadUInt();
      newday = r.ReadByte();
      newhour = r.ReadByte();
    }
}
