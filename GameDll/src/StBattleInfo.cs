using System.Collections.Generic;

/// <summary>
/// Every wave of both sides of a battle (team waves and enemy waves, told apart by
/// StBatchData.camp).
/// </summary>
class StBattleInfo
{
    internal List<StBatchData> batchData = new List<StBatchData>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write((uint)batchData.Count);
        foreach (StBatchData b in batchData)
        {
            b.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            StBatchData b = new StBatchData();
            b.Deserialize(r);
            batchData.Add(b);
        }
    }
}
