using System.Collections.Generic;

/// <summary>
/// One recorded attack: its round and section (wave), the attacker positions (the first one
/// casts, the others join a team skill), the skill and the targets it touched.
/// </summary>
class OneBattleQueue
{
    internal int round;
    internal int upSection;
    internal List<uint> srclist = new List<uint>();
    internal uint skillid;
    internal List<TargetInfo> targetinfolist = new List<TargetInfo>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(round);
        w.Write(upSection);
        w.Write((uint)srclist.Count);
        foreach (uint src in srclist)
        {
            w.Write(src);
        }
        w.Write(skillid);
        w.Write((uint)targetinfolist.Count);
        foreach (TargetInfo t in targetinfolist)
        {
            t.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        round = r.ReadInt();
        upSection = r.ReadInt();
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            srclist.Add(r.ReadUInt());
        }
        skillid = r.ReadUInt();
        uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            TargetInfo t = new TargetInfo();
            t.Deserialize(r);
            targetinfolist.Add(t);
        }
    }
}
