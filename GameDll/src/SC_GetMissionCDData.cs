    /*
     * Carries PlayerLevelWhenReset and Score as uints, then a uint count and that many
     * MissionCDGroupData entries, under packet id 0x1101. Each entry reads and writes its own
     * fields.
     */
    using System;
using System.Collections.Generic;

internal class SC_GetMissionCDData : ISerializePacket
{
    internal List<MissionCDGroupData> Container = new List<MissionCDGroupData>();
    internal uint PlayerLevelWhenReset;
    internal uint Score;

    internal SC_GetMissionCDData() : base(0x1101)
    {
    }

    internal SC_GetMissionCDData(GaldevioPacket r) : base(0x1101)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.PlayerLevelWhenReset);
        w.Write(this.Score);
        w.Write((uint) this.Container.Count);
        foreach (MissionCDGroupData data in this.Container)
        {
            data.Serialize(w);
        }
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
        this.PlayerLevelWhenReset = r.ReadUInt();
        this.Score = r.ReadUInt();
        // A count of zero adds no groups. Deserialize appends without clearing, so reading into a
        // used instance keeps the old groups.
        uint num = r.ReadUInt();
        for (uint i = 0 ; i < num ; i = (i + 1))
        {
            MissionCDGroupData item = new MissionCDGroupData();
            item.Deserialize(r);
            this.Container.Add(item);
        }
    }
}
