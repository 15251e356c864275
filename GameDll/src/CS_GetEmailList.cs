/// <summary>
/// Packet 785 with no payload; Serialize writes nothing and Deserialize reads nothing, so the
/// reading constructor consumes no data from r.
/// </summary>
internal class CS_GetEmailList : ISerializePacket
{
    internal CS_GetEmailList()
      : base(785)
    {
    }

    internal CS_GetEmailList(GaldevioPacket r)
      : base(785)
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
