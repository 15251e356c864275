/// <summary>
/// One stage's record in the stage lists: stars won, box taken and the day's attempt counts.
/// </summary>
class stGetCheckPointInfo
{
    internal uint DefineID;
    internal uint Star;
    internal bool TakeBoxReward;
    internal uint UsedBuyCount;
    internal uint UsedCountLimit;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(DefineID);
        w.Write(Star);
        w.Write(TakeBoxReward);
        w.Write(UsedBuyCount);
        w.Write(UsedCountLimit);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        DefineID = r.ReadUInt();
        Star = r.ReadUInt();
        TakeBoxReward = r.ReadBool();
        UsedBuyCount = r.ReadUInt();
        UsedCountLimit = r.ReadUInt();
    }
}
