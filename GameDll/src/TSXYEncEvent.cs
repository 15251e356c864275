/*
 * Writes and reads one event record on a GaldevioPacket: three scalars, then a count-prefixed list
 * of OneReward entries, then a count-prefixed list of uint values. Deserialize consumes fields in
 * exactly the order Serialize writes them, so changing either side means changing both.
 */
using System;
using System.Collections.Generic;

internal class TSXYEncEvent
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.id);
		w.Write(this.Type);
		w.Write(this.AlreadyGet);
		w.Write((uint)this.reward.Count);
		foreach (OneReward oneReward in this.reward)
		{
			oneReward.Serialize(w);
		}
		w.Write((uint)this.locklist.Count);
		foreach (uint value in this.locklist)
		{
			w.Write(value);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.id = r.ReadUInt();
		this.Type = r.ReadUInt();
		this.AlreadyGet = r.ReadBool();
		uint rewardCount = r.ReadUInt();
		for (uint index = 0u; index < rewardCount; index += 1u)
		{
			OneReward oneReward = new OneReward();
			oneReward.Deserialize(r);
			this.reward.Add(oneReward);
		}
		// Lock values follow all reward entries, so every reward must be fully read before this
		// count.
		uint lockCount = r.ReadUInt();
		for (uint index = 0u; index < lockCount; index += 1u)
		{
			this.locklist.Add(r.ReadUInt());
		}
	}

	internal uint id;

	internal uint Type;

	internal bool AlreadyGet;

	internal List<OneReward> reward = new List<OneReward>();

	internal List<uint> locklist = new List<uint>();
}
