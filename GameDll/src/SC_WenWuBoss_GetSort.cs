/*
 * Sends the uint rank, then a uint count, then that many WenWuRank entries, each of which
 * serializes itself.
 */
using System.Collections.Generic;

class SC_WenWuBoss_GetSort:ISerializePacket
{
	internal uint rank;
	internal List<WenWuRank> list = new List<WenWuRank>();

	internal SC_WenWuBoss_GetSort()
		:base(2385)
	{
	}

	internal SC_WenWuBoss_GetSort(GaldevioPacket r)
		:base(2385)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(rank);
		w.Write((uint)list.Count);
		foreach (WenWuRank item in list)
		{
			item.Serialize(w);
		}
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		rank = r.ReadUInt();
		// Entries are appended to list, which starts empty on a new instance; a count of 0 leaves
		// it empty and reads nothing further.
		uint listCount = r.ReadUInt();
		for (uint i = 0 ; i < listCount ; ++i)
		{
			WenWuRank val = new WenWuRank();
			val.Deserialize(r);
			list.Add(val);
		}
	}
}
