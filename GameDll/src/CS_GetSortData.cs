/// <summary>
/// Packet 774 carrying a signed int, index, written with the int overload and read back with
/// ReadInt, so negative values keep their sign.
/// </summary>
internal class CS_GetSortData : ISerializePacket
{
    internal int index;

    internal CS_GetSortData()
      : base(774)
    {
    }

    internal CS_GetSortData(GaldevioPacket r)
      : base(774)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(index);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      index = r.ReadInt();
    }
}
