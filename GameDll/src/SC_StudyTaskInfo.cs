/*
 * A message of four fixed fields, curid, data, status and logged, followed by a count-prefixed
 * StoryTalkGroup list in the same form SC_StoryTaskId uses. Serialize and Deserialize keep this
 * order, with each group reading its own fields.
 */
using System;
using System.Collections.Generic;

//[协议]修炼系统的任务当前最大id和修炼系统的神秘事件

internal class SC_StudyTaskInfo : ISerializePacket
{
    internal uint curid;
    internal uint data;
    /// <summary>
    /// One byte, written between the data uint and the logged bool.
    /// </summary>
    internal byte status;
    internal bool logged;
    internal List<StoryTalkGroup> talklist = new List<StoryTalkGroup>();
    internal SC_StudyTaskInfo()
        : base((int)MessageID.SC_STUDYTASKINFO)
    { }

    internal SC_StudyTaskInfo(GaldevioPacket r)
        : base((int)MessageID.SC_STUDYTASKINFO)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
		w.Write(this.curid);
        w.Write(this.data);
        w.Write(this.status);
        w.Write(this.logged);
        w.Write((uint)this.talklist.Count);
        foreach (StoryTalkGroup rankData in this.talklist)
        {
            rankData.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
		this.curid = r.ReadUInt();
        this.data = r.ReadUInt();
        this.status = r.ReadByte();
        this.logged = r.ReadBool();
        // The count is read after logged; a value of 0 leaves talklist empty, and any other value
        // reads that many StoryTalkGroup entries.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            StoryTalkGroup rankData = new StoryTalkGroup();
            rankData.Deserialize(r);
            this.talklist.Add(rankData);
        }
    }

}
