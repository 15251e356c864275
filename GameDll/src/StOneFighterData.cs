/*
 * Serializes one fighter's fields in a fixed order. Each long level, HP and anger value is sent as
 * a double and cast back to long on read. A counted list of AttiTypeData follows, and Deserialize
 * appends to attrData.
 */
using System.Collections.Generic;

/// <summary>
/// One fighter of a battle side: its position (1 to 6), looks, levels, HP and anger and its
/// attribute records (the first one is used). Large values travel as doubles.
/// </summary>
class StOneFighterData
{
    internal int pos;
    internal int isboss;
    internal string name;
    internal uint definedID;
    internal long tmlevel;
    internal long tplevel;
    internal long jxlevel;
    internal uint quality;
    internal uint rendID;
    internal long hp;
    internal long anger;
    internal long maxhp;
    internal long maxanger;
    internal List<AttiTypeData> attrData = new List<AttiTypeData>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(pos);
        w.Write(isboss);
        w.Write(name);
        w.Write(definedID);
        // A long past 2^53 cannot be held exactly by a double, so these values only round-trip
        // exactly below that size.
        w.Write((double)tmlevel);
        w.Write((double)tplevel);
        w.Write((double)jxlevel);
        w.Write(quality);
        w.Write(rendID);
        w.Write((double)hp);
        w.Write((double)anger);
        w.Write((double)maxhp);
        w.Write((double)maxanger);
        w.Write((uint)attrData.Count);
        foreach (AttiTypeData a in attrData)
        {
            a.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        pos = r.ReadInt();
        isboss = r.ReadInt();
        name = r.ReadString();
        definedID = r.ReadUInt();
        // The cast to long truncates toward zero: a double of 12.9 becomes 12, and -3.7 becomes
        // -3.
        tmlevel = (long)r.ReadDouble();
        tplevel = (long)r.ReadDouble();
        jxlevel = (long)r.ReadDouble();
        quality = r.ReadUInt();
        rendID = r.ReadUInt();
        hp = (long)r.ReadDouble();
        anger = (long)r.ReadDouble();
        maxhp = (long)r.ReadDouble();
        maxanger = (long)r.ReadDouble();
        // Entries are appended rather than replacing what is there, so attrData should be empty
        // before Deserialize runs.
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            AttiTypeData a = new AttiTypeData();
            a.Deserialize(r);
            attrData.Add(a);
        }
    }
}
