/*
 * Carries the caller's own rank and damage as two uints, then a uint count and that many
 * OnePlayerStruct entries; both methods keep that order.
 */
using System.Collections.Generic;
internal class SC_FactionGetHurtRankRet : ISerializePacket
{
	internal uint myHurtRankOnOne;
	internal uint myHurtOnOne;
	internal List<OnePlayerStruct> HurtRankOnOne = new List<OnePlayerStruct>();

	internal SC_FactionGetHurtRankRet() : base(2355)
	{
	}

	internal SC_FactionGetHurtRankRet(GaldevioPacket r) : base(2355)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.myHurtRankOnOne);
		w.Write(this.myHurtOnOne);
		w.Write((uint)this.HurtRankOnOne.Count);
		foreach (OnePlayerStruct current in this.HurtRankOnOne)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.myHurtRankOnOne = r.ReadUInt();
		this.myHurtOnOne = r.ReadUInt();
		// The count follows the two own values, and each entry is appended to HurtRankOnOne.
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OnePlayerStruct item = new OnePlayerStruct();
			item.Deserialize(r);
			this.HurtRankOnOne.Add(item);
		}
	}
}
