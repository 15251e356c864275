/*
 * Carries two byte counters, maxApplyNum then curApplyNum, followed by two uint-counted lists:
 * DonateSort entries first, DonateItem entries second. Each element serializes itself, so the
 * reader must consume the whole first list before it can read the second count. Serialize and
 * Deserialize walk this layout in the same order.
 */
using System.Collections.Generic;

class SC_FactionDonateOpenRet:ISerializePacket
{
	internal byte maxApplyNum;
	internal byte curApplyNum;
	internal List<DonateSort> sortlist = new List<DonateSort>();
	internal List<DonateItem> donatelist = new List<DonateItem>();

	internal SC_FactionDonateOpenRet()
		:base(2387)
	{
	}

	internal SC_FactionDonateOpenRet(GaldevioPacket r)
		:base(2387)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(maxApplyNum);
		w.Write(curApplyNum);
		w.Write((uint)sortlist.Count);
		foreach (DonateSort item in sortlist)
		{
			item.Serialize(w);
		}
		w.Write((uint)donatelist.Count);
		foreach (DonateItem item in donatelist)
		{
			item.Serialize(w);
		}
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		maxApplyNum = r.ReadByte();
		curApplyNum = r.ReadByte();
		uint sortlistCount = r.ReadUInt();
		for (uint i = 0 ; i < sortlistCount ; ++i)
		{
			DonateSort val = new DonateSort();
			val.Deserialize(r);
			sortlist.Add(val);
		}
		// This count sits right after the last DonateSort record; for example, counts 2 and 3 mean
		// two sort records, then the uint 3, then three item records.
		uint donatelistCount = r.ReadUInt();
		for (uint i = 0 ; i < donatelistCount ; ++i)
		{
			DonateItem val = new DonateItem();
			val.Deserialize(r);
			donatelist.Add(val);
		}
	}
}
