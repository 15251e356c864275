/// <summary>
/// Packet 4866 carrying one string, TargetID, which starts empty and forms the entire payload,
/// written with Write and read with ReadString.
/// </summary>
internal class CS_HallOfFameWorship : ISerializePacket
{
    internal string TargetID = "";

    internal CS_HallOfFameWorship()
      : base(4866)
    {
    }

    internal CS_HallOfFameWorship(GaldevioPacket r)
      : base(4866)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(TargetID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      TargetID = r.ReadString();
    }
}
