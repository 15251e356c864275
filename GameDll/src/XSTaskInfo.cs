using System.Collections.Generic;

/// <summary>
/// One bounty task (悬赏): its id in xuanshang.csv, the server time it finishes (0 not taken), whether
/// it succeeded, the partners sent and its reward.
/// </summary>
internal class XSTaskInfo
{
	internal uint taskid;
	internal uint finishtime;
	internal bool success;
	internal List<uint> parterlist = new List<uint>();
	internal MissionCDRewardItem reward = new MissionCDRewardItem();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(taskid);
		w.Write(finishtime);
		w.Write(success);
		w.Write((uint)parterlist.Count);
		foreach (uint e in parterlist)
		{
			w.Write(e);
		}
		reward.Serialize(w);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		taskid = r.ReadUInt();
		finishtime = r.ReadUInt();
		success = r.ReadBool();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			parterlist.Add(r.ReadUInt());
		}
		reward.Deserialize(r);
	}
}
