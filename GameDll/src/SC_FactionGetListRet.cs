/*
 * Carries errorcode and two OneFaction lists, faclist then fachadlist, each sent as a uint count
 * followed by its entries.
 */
using System.Collections.Generic;
internal class SC_FactionGetListRet : ISerializePacket
{
	internal enum GetListErrCode
	{
		Sucess = 0,
		/// <summary>
		/// Besides Sucess for 0, the only other named value is NoMoreMember for 1.
		/// </summary>
		NoMoreMember = 1,
	}

	internal uint errorcode;
	internal List<OneFaction> faclist = new List<OneFaction>();
	internal List<OneFaction> fachadlist = new List<OneFaction>();

	internal SC_FactionGetListRet() : base(2305)
	{
	}

	internal SC_FactionGetListRet(GaldevioPacket r) : base(2305)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write((uint)this.faclist.Count);
		foreach (OneFaction faction in this.faclist)
		{
			faction.Serialize(w);
		}
		// The second count comes right after the last faclist entry, so the two lists must be
		// written in this order.
		w.Write((uint)this.fachadlist.Count);
		foreach (OneFaction hadFaction in this.fachadlist)
		{
			hadFaction.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneFaction oneFaction = new OneFaction();
			oneFaction.Deserialize(r);
			this.faclist.Add(oneFaction);
		}
		// With counts of 3 and 1, the first three entries go to faclist and the next one to
		// fachadlist.
		uint hadCount = r.ReadUInt();
		for (uint j = 0u; j < hadCount; j += 1u)
		{
			OneFaction oneFaction2 = new OneFaction();
			oneFaction2.Deserialize(r);
			this.fachadlist.Add(oneFaction2);
		}
	}
}
