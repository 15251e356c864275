using System.Collections.Generic;

/// <summary>
/// One reward tier of the lottery ranking (5732): the ranks from startRank to endRank get reward.
/// </summary>
internal class SupperLottoRankShow
{
	internal uint startRank;
	internal uint endRank;
	internal List<OneReward> reward = new List<OneReward>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(startRank);
		w.Write(endRank);
		w.Write((uint)reward.Count);
		foreach (OneReward e in reward)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		startRank = r.ReadUInt();
		endRank = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			OneReward e = new OneReward();
			e.Deserialize(r);
			reward.Add(e);
		}
	}
}
