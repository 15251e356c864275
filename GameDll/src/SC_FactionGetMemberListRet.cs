/*
 * Carries errorcode and memlist, a list of OneFactionMember written as a uint count followed by
 * each member's own serialized data.
 */
using System.Collections.Generic;
internal class SC_FactionGetMemberListRet : ISerializePacket
{
	internal uint errorcode;

	internal List<OneFactionMember> memlist = new List<OneFactionMember>();

	internal SC_FactionGetMemberListRet() : base(2318)
	{
	}

	internal SC_FactionGetMemberListRet(GaldevioPacket r) : base(2318)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write((uint)this.memlist.Count);
		foreach (OneFactionMember current in this.memlist)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		// A count of 0 leaves memlist unchanged; otherwise each member is built new, filled from
		// the reader and appended.
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneFactionMember oneFactionMember = new OneFactionMember();
			oneFactionMember.Deserialize(r);
			this.memlist.Add(oneFactionMember);
		}
	}
}
