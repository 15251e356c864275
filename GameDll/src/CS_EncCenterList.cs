/// <summary>
/// Packet 780 with no payload: Serialize writes nothing and Deserialize reads nothing, so it
/// carries no fields of its own.
/// </summary>
internal class CS_EncCenterList : ISerializePacket
{
    internal CS_EncCenterList()
      : base(780)
    {
    }

    internal CS_EncCenterList(GaldevioPacket r)
      : base(780)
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
