    /*
     * Carries Type and DefineID in the same order as packet 0x1102, followed by a uint count and
     * that many MissionCDRewardItem entries, under packet id 0x1103.
     */
    using System;
using System.Collections.Generic;

internal class SC_GetMissionCDReward : ISerializePacket
{
    internal uint DefineID;
    internal List<MissionCDRewardItem> Reward = new List<MissionCDRewardItem>();
    internal uint Type;

    internal SC_GetMissionCDReward() : base(0x1103)
    {
    }

    internal SC_GetMissionCDReward(GaldevioPacket r) : base(0x1103)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.Type);
        w.Write(this.DefineID);
        // The count is taken from Reward at write time, and Deserialize reads exactly that many
        // items, each parsing its own bytes.
        w.Write((uint) this.Reward.Count);
        foreach (MissionCDRewardItem data in this.Reward)
        {
            data.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.Type = r.ReadUInt();
        this.DefineID = r.ReadUInt();
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (i + 1))
        {
            MissionCDRewardItem item = new MissionCDRewardItem();
            item.Deserialize(r);
            this.Reward.Add(item);
        }
    }
}
