/// <summary>
/// Packet 783 with a string guid and a byte errcode, written and read in that order even though
/// errcode is declared first.
/// </summary>
internal class SC_EncCenterGetEncOK : ISerializePacket
{
    internal byte errcode;
    internal string guid = "";

    internal SC_EncCenterGetEncOK()
      : base(783)
    {
    }

    internal SC_EncCenterGetEncOK(GaldevioPacket r)
      : base(783)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(guid);
      w.Write(errcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      guid = r.ReadString();
      errcode = r.ReadByte();
    }
}
