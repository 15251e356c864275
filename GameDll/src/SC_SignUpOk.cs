/// <summary>
/// Packet 797 carrying one byte, signtype, as its whole payload, written with Write and read back
/// with ReadByte.
/// </summary>
internal class SC_SignUpOk : ISerializePacket
{
    internal byte signtype;

    internal SC_SignUpOk()
      : base(797)
    {
    }

    internal SC_SignUpOk(GaldevioPacket r)
      : base(797)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(signtype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      signtype = r.ReadByte();
    }
}
