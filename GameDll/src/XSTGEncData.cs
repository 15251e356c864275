/*
 * Writes and reads a record of three uints followed by a count-prefixed list of OneReward entries.
 */
using System;
using System.Collections.Generic;

internal class XSTGEncData
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.defineid);
		w.Write(this.NeedJifen);
		w.Write(this.Type);
		w.Write((uint)this.itemlist.Count);
		foreach (OneReward oneReward in this.itemlist)
		{
			oneReward.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.NeedJifen = r.ReadUInt();
		this.Type = r.ReadUInt();
		// Number of OneReward entries that follow; zero reads none. Entries are appended, so
		// existing itemlist contents stay.
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneReward oneReward = new OneReward();
			oneReward.Deserialize(r);
			this.itemlist.Add(oneReward);
		}
	}

	internal uint defineid;

	internal uint NeedJifen;

	internal uint Type;

	internal List<OneReward> itemlist = new List<OneReward>();
}
