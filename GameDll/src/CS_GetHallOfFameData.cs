/// <summary>
/// Packet 4864 with no fields; both methods are empty, so building it from a packet reads nothing
/// from r.
/// </summary>
internal class CS_GetHallOfFameData : ISerializePacket
{
    internal CS_GetHallOfFameData()
      : base(4864)
    {
    }

    internal CS_GetHallOfFameData(GaldevioPacket r)
      : base(4864)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
