/*
 * A reply listing NPCData entries, written as a uint count followed by each entry's own serialized
 * form and rebuilt in the same order by Deserialize.
 */
using System;
using System.Collections.Generic;

//[协议]当前存在的NPC
internal class SC_NPC : ISerializePacket
{
    /// <summary>
    /// Deserialize appends to this list; an instance built with the parameterless constructor
    /// starts with no entries.
    /// </summary>
    internal List<NPCData> npclist = new List<NPCData>();
    internal SC_NPC():
        base((int)MessageID.SC_NPC)
    { }

    internal SC_NPC(GaldevioPacket r)
        : base((int)MessageID.SC_NPC)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.npclist.Count);
        foreach (NPCData rankData in this.npclist)
        {
            rankData.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            // A new NPCData for each entry, each reading its own fields from the current position
            // in the shared packet.
            NPCData rankData = new NPCData();
            rankData.Deserialize(r);
            this.npclist.Add(rankData);
        }
    }
}
