using System.Collections.Generic;

/// <summary>
/// One level-up gift of SC_SendPlayerLevelUpGigt (849): its id, the level it needs and its rewards.
/// </summary>
internal class PlayerlvGift
{
	internal uint id;
	internal uint lv;
	internal List<OneReward> reward = new List<OneReward>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(lv);
		w.Write((uint)reward.Count);
		foreach (OneReward e in reward)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		lv = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			OneReward e = new OneReward();
			e.Deserialize(r);
			reward.Add(e);
		}
	}
}
