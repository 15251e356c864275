/*
 * Carries two rankings in a row. Each is the caller's own rank as a uint, then a count and that
 * many OneFacRank entries. The level ranking comes first and the dup ranking second, and reading
 * must follow that order.
 */
using System.Collections.Generic;
internal class SC_FactionGetFacRankRet : ISerializePacket
{
	internal uint myFacRankByLevel;
	internal List<OneFacRank> FacRankByLevel = new List<OneFacRank>();
	internal uint myFacRankByDup;
	internal List<OneFacRank> FacRankByDup = new List<OneFacRank>();

	internal SC_FactionGetFacRankRet() : base(2353)
	{
	}

	internal SC_FactionGetFacRankRet(GaldevioPacket r) : base(2353)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.myFacRankByLevel);
		w.Write((uint)this.FacRankByLevel.Count);
		foreach (OneFacRank current in this.FacRankByLevel)
		{
			current.Serialize(w);
		}
		w.Write(this.myFacRankByDup);
		w.Write((uint)this.FacRankByDup.Count);
		foreach (OneFacRank current in this.FacRankByDup)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.myFacRankByLevel = r.ReadUInt();
		uint levelCount = r.ReadUInt();
		for (uint i = 0u; i < levelCount; i += 1u)
		{
			OneFacRank item = new OneFacRank();
			item.Deserialize(r);
			this.FacRankByLevel.Add(item);
		}
		// Read only after every level entry, so it lines up only if OneFacRank.Deserialize takes
		// exactly what its Serialize wrote.
		this.myFacRankByDup = r.ReadUInt();
		uint dupCount = r.ReadUInt();
		for (uint i = 0u; i < dupCount; i += 1u)
		{
			OneFacRank item = new OneFacRank();
			item.Deserialize(r);
			this.FacRankByDup.Add(item);
		}
	}
}
