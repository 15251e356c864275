using System.Collections.Generic;

/// <summary>
/// A whole recorded fight, attack after attack, as the server computed it.
/// </summary>
class Z_BattleQueue
{
    internal List<OneBattleQueue> battlequeue = new List<OneBattleQueue>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write((uint)battlequeue.Count);
        foreach (OneBattleQueue q in battlequeue)
        {
            q.Serialize(w);
        }
    }

    internal void Deserialize(GaldevioPacket r)
    {
        uint uCount = r.ReadUInt();
        for (uint i = 0; i < uCount; i++)
        {
            OneBattleQueue q = new OneBattleQueue();
            q.Deserialize(r);
            battlequeue.Add(q);
        }
    }
}
