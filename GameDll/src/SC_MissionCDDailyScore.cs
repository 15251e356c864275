/// <summary>
/// Carries the single uint Score under packet id 0x1105. Deserialize fills it when the packet is
/// built from a GaldevioPacket.
/// </summary>
internal class SC_MissionCDDailyScore : ISerializePacket
{
    internal uint Score;

    internal SC_MissionCDDailyScore() : base(0x1105)
    {
    }

    internal SC_MissionCDDailyScore(GaldevioPacket r) : base(0x1105)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.Score);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.Score = r.ReadUInt();
    }
}
