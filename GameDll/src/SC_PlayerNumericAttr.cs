/// <summary>
/// Packet 810 carrying a pair of uints, Enum then Value, written and read in that order with
/// nothing else in the payload.
/// </summary>
internal class SC_PlayerNumericAttr : ISerializePacket
{
    internal uint Enum;
    internal uint Value;

    internal SC_PlayerNumericAttr()
      : base(810)
    {
    }

    internal SC_PlayerNumericAttr(GaldevioPacket r)
      : base(810)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(Enum);
      w.Write(Value);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      Enum = r.ReadUInt();
      Value = r.ReadUInt();
    }
}
