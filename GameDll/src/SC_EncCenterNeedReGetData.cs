/// <summary>
/// Packet 784 with no payload; both methods are empty, so the reading constructor takes nothing
/// from r.
/// </summary>
internal class SC_EncCenterNeedReGetData : ISerializePacket
{
    internal SC_EncCenterNeedReGetData()
      : base(784)
    {
    }

    internal SC_EncCenterNeedReGetData(GaldevioPacket r)
      : base(784)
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
