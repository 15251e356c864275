/// <summary>
/// Packet 782 with a string guid and a byte onekey; guid goes on the wire first, and Deserialize
/// must read them in that same order to line up.
/// </summary>
internal class CS_EncCenterGetEnc : ISerializePacket
{
    internal string guid = "";
    internal byte onekey;

    internal CS_EncCenterGetEnc()
      : base(782)
    {
    }

    internal CS_EncCenterGetEnc(GaldevioPacket r)
      : base(782)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(guid);
      w.Write(onekey);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      guid = r.ReadString();
      onekey = r.ReadByte();
    }
}
