using System.Collections.Generic;

/// <summary>
/// One wave of one side of a battle: its fighters and its spirits. camp 0 is the player's side,
/// 1 the enemy; a side's waves come in the order they enter the fight.
/// </summary>
class StBatchData
{
    internal byte camp;
    internal List<StOneFighterData> fighterData = new List<StOneFighterData>();
    internal A_StQLInfo qlData = new A_StQLInfo();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(camp);
        w.Write((uint)fighterData.Count);
        foreach (StOneFighterData f in fighterData)
        {
            f.Serialize(w);
        }
        qlData.Serialize(w);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        camp = r.ReadByte();
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            StOneFighterData f = new StOneFighterData();
            f.Deserialize(r);
            fighterData.Add(f);
        }
        qlData.Deserialize(r);
    }
}
