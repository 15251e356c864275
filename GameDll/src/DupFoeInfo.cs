/// <summary>
/// One foreign invader: its config id and how often it was beaten.
/// </summary>
class DupFoeInfo
{
    internal uint FoeID;
    internal uint ChallengeTime;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(FoeID);
        w.Write(ChallengeTime);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        FoeID = r.ReadUInt();
        ChallengeTime = r.ReadUInt();
    }
}
