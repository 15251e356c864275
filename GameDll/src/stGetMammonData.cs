using System.Collections.Generic;

/// <summary>
/// The god-of-wealth state (5639, 5641, 5643): the last worship time, the worships today (3 a day)
/// and in total, the accumulated blessing-bag reward and whether it has been taken.
/// </summary>
internal class stGetMammonData
{
	internal uint LastWorshipTime;
	internal uint WorshipTimeCurDay;
	internal uint WorshipTimeTotal;
	internal List<MammonRewardItem> AccumulateReward = new List<MammonRewardItem>();
	internal bool GetAccumulateReward;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(LastWorshipTime);
		w.Write(WorshipTimeCurDay);
		w.Write(WorshipTimeTotal);
		w.Write((uint)AccumulateReward.Count);
		foreach (MammonRewardItem e in AccumulateReward)
		{
			e.Serialize(w);
		}
		w.Write(GetAccumulateReward);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		LastWorshipTime = r.ReadUInt();
		WorshipTimeCurDay = r.ReadUInt();
		WorshipTimeTotal = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			MammonRewardItem e = new MammonRewardItem();
			e.Deserialize(r);
			AccumulateReward.Add(e);
		}
		GetAccumulateReward = r.ReadBool();
	}
}
