/// <summary>
/// Packet 798 carrying one byte, all, as its whole payload, written with Write and read back with
/// ReadByte.
/// </summary>
internal class CS_SignUpBuqian : ISerializePacket
{
    internal byte all;

    internal CS_SignUpBuqian()
      : base(798)
    {
    }

    internal CS_SignUpBuqian(GaldevioPacket r)
      : base(798)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(all);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      all = r.ReadByte();
    }
}
