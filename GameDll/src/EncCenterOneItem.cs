using System.Collections.Generic;

/// <summary>
/// One entry of the reward centre (SC_EncCenterList): its guid for claiming, arrival time, title,
/// description and the rewards it holds.
/// </summary>
internal class EncCenterOneItem
{
    internal string guid = "";

    internal uint time;

    internal string name = "";

    internal string desc = "";

    internal List<OneReward> reward = new List<OneReward>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.guid);
        w.Write(this.time);
        w.Write(this.name);
        w.Write(this.desc);
        w.Write((uint)this.reward.Count);
        foreach (OneReward one in this.reward)
        {
            one.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.guid = r.ReadString();
        this.time = r.ReadUInt();
        this.name = r.ReadString();
        this.desc = r.ReadString();
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i++)
        {
            OneReward one = new OneReward();
            one.Deserialize(r);
            this.reward.Add(one);
        }
    }
}
