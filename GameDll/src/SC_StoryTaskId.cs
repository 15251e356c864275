/*
 * A message carrying the fixed fields defid, npcid, Type, Name and flag, followed by a
 * count-prefixed list of StoryTalkGroup entries that each serialize themselves. Deserialize reads
 * the same sequence, so all the fixed fields are consumed before the count.
 */
using System;
using System.Collections.Generic;

//[协议]剧情类型的任务被触发
internal class SC_StoryTaskId : ISerializePacket
{
    /// <summary>
    /// A signed int, the same type as defid in CS_StoryTaskComplete.
    /// </summary>
    internal int defid;
    internal uint npcid;
    internal byte Type;
    internal string Name = "";
    internal byte flag;
    internal List<StoryTalkGroup> talklist = new List<StoryTalkGroup>();
    internal SC_StoryTaskId()
        : base((int)MessageID.SC_STORYTASKID)
    { }

    internal SC_StoryTaskId(GaldevioPacket r)
        : base((int)MessageID.SC_STORYTASKID)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.defid);
        w.Write(this.npcid);
        w.Write(this.Type);
        // The only string among the fixed fields; it defaults to empty when unset.
        w.Write(this.Name);
        w.Write(this.flag);
        w.Write((uint)this.talklist.Count);
        foreach (StoryTalkGroup rankData in this.talklist)
        {
            rankData.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.defid = r.ReadInt();
        this.npcid = r.ReadUInt();
        this.Type = r.ReadByte();
        this.Name = r.ReadString();
        this.flag = r.ReadByte();
        // The count of StoryTalkGroup entries; each new entry reads its own fields from the
        // packet, and 0 leaves talklist empty.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            StoryTalkGroup rankData = new StoryTalkGroup();
            rankData.Deserialize(r);
            this.talklist.Add(rankData);
        }
    }

}
