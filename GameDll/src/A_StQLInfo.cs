using System.Collections.Generic;

/// <summary>
/// The spirit weapons (器灵) that fight on one side: one StOneQLFighterData per weapon.
/// </summary>
class A_StQLInfo
{
    internal List<StOneQLFighterData> qldata = new List<StOneQLFighterData>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write((uint)qldata.Count);
        foreach (StOneQLFighterData one in qldata)
        {
            one.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            StOneQLFighterData one = new StOneQLFighterData();
            one.Deserialize(r);
            qldata.Add(one);
        }
    }
}
