/// <summary>
/// The attempts used today on one stage.
/// </summary>
class stDupsChallengeTime
{
    internal uint dupID;
    internal uint challengeTime;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(dupID);
        w.Write(challengeTime);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        dupID = r.ReadUInt();
        challengeTime = r.ReadUInt();
    }
}
