/*
 * Writes and reads a fight event record: four uint or bool scalars and a name, then an embedded
 * TSXY_buff, then a count-prefixed OneReward list. Read order mirrors write order field for field.
 */
using System;
using System.Collections.Generic;

internal class TSXYfightEvent
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.id);
		w.Write(this.zdl);
		w.Write(this.Type);
		w.Write(this.AlreadyGet);
		w.Write(this.Name);
		w.Write(this.mouleId);
		this.buff.Serialize(w);
		w.Write((uint)this.reward.Count);
		foreach (OneReward oneReward in this.reward)
		{
			oneReward.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.id = r.ReadUInt();
		this.zdl = r.ReadUInt();
		this.Type = r.ReadUInt();
		this.AlreadyGet = r.ReadBool();
		this.Name = r.ReadString();
		this.mouleId = r.ReadUInt();
		// The buff is inlined with no length prefix, so its two strings are consumed straight from
		// the stream before the reward count.
		this.buff.Deserialize(r);
		uint rewardCount = r.ReadUInt();
		for (uint i = 0u; i < rewardCount; i += 1u)
		{
			OneReward oneReward = new OneReward();
			oneReward.Deserialize(r);
			this.reward.Add(oneReward);
		}
	}

	internal uint id;

	internal uint zdl;

	internal uint Type;

	internal bool AlreadyGet;

	internal string Name;

	internal uint mouleId;

	internal TSXY_buff buff = new TSXY_buff();

	internal List<OneReward> reward = new List<OneReward>();
}
