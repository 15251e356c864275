/// <summary>
/// Packet 796 holding three bytes; the wire order is signtype, alreaydtimes, curtimes, which
/// differs from their declaration order, and Deserialize reads them back in that same sequence.
/// </summary>
internal class CS_SignUp : ISerializePacket
{
    internal byte alreaydtimes;
    internal byte curtimes;
    internal byte signtype;

    internal CS_SignUp()
      : base(796)
    {
    }

    internal CS_SignUp(GaldevioPacket r)
      : base(796)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(signtype);
      w.Write(alreaydtimes);
      w.Write(curtimes);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      signtype = r.ReadByte();
      alreaydtimes = r.ReadByte();
      curtimes = r.ReadByte();
    }
}
