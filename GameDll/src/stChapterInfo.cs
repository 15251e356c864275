/*
 * Serialize and Deserialize must keep the same field order, because each field is matched by its
 * position alone; the nested star boxes are written and read by DupStarEncInfo's own methods.
 */
using System.Collections.Generic;

/// <summary>
/// One chapter's summary: stars received, stages passed and its star boxes as a count-prefixed
/// list.
/// </summary>
class stChapterInfo
{
    internal uint DefineID;
    internal bool CanGetPointBox;
    internal uint ReceivedStar;
    internal uint TotalPassCount;
    internal List<DupStarEncInfo> StarEncList = new List<DupStarEncInfo>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(DefineID);
        w.Write(CanGetPointBox);
        w.Write(ReceivedStar);
        w.Write(TotalPassCount);
        // The entry count goes out as a uint before the entries, so that Deserialize knows how
        // many to read back.
        w.Write((uint)StarEncList.Count);
        foreach (DupStarEncInfo d in StarEncList)
        {
            d.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        DefineID = r.ReadUInt();
        CanGetPointBox = r.ReadBool();
        ReceivedStar = r.ReadUInt();
        TotalPassCount = r.ReadUInt();
        uint uCount = r.ReadUInt();
        // Entries are appended, not replaced, so reading into a reused instance keeps any star
        // boxes it already held.
        for (uint i = 0; i < uCount; i++)
        {
            DupStarEncInfo d = new DupStarEncInfo();
            d.Deserialize(r);
            StarEncList.Add(d);
        }
    }
}
