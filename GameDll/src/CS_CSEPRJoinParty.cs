/// <summary>
/// Join the party (聚会) room of the host with this uuid; UIGenXingListItem sends uValue 1. No code
/// names this message's number, so it takes 0x2A01 from a free range.
/// </summary>
internal class CS_CSEPRJoinParty : ISerializePacket
{
    internal string uuid = "";

    internal int uValue;

    internal CS_CSEPRJoinParty() : base(0x2A01) { }
    internal CS_CSEPRJoinParty(GaldevioPacket r) : base(0x2A01) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(uuid);
        w.Write(uValue);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uuid = r.ReadString();
        uValue = r.ReadInt();
    }
}
