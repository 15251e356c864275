using System.Collections.Generic;

/// <summary>
/// One row (tier, goods or goal) of an activity in ActivityOneItem.listitem: its number, its state
/// (show), the goal parameter, the progress or stock left against the total, the exchange and
/// purchase limits, how it is claimed (gettype) and its rewards.
/// </summary>
internal class ActivityListItem
{
	internal uint no;
	internal uint show;
	internal uint param;
	internal uint left;
	internal uint total;
	internal int exchange;
	internal uint limit;
	internal uint gettype;
	internal List<OneReward> reward = new List<OneReward>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(no);
		w.Write(show);
		w.Write(param);
		w.Write(left);
		w.Write(total);
		w.Write(exchange);
		w.Write(limit);
		w.Write(gettype);
		w.Write((uint)reward.Count);
		foreach (OneReward e in reward)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		no = r.ReadUInt();
		show = r.ReadUInt();
		param = r.ReadUInt();
		left = r.ReadUInt();
		total = r.ReadUInt();
		exchange = r.ReadInt();
		limit = r.ReadUInt();
		gettype = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			OneReward e = new OneReward();
			e.Deserialize(r);
			reward.Add(e);
		}
	}
}
