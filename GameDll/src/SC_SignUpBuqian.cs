/// <summary>
/// Packet 799 carrying one byte, all, as its whole payload, written with Write and read back with
/// ReadByte.
/// </summary>
internal class SC_SignUpBuqian : ISerializePacket
{
    internal byte all;

    internal SC_SignUpBuqian()
      : base(799)
    {
    }

    internal SC_SignUpBuqian(GaldevioPacket r)
      : base(799)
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
