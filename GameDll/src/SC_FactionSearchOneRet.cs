/*
 * Carries errorcode and faclist, a list of OneFaction sent as a uint count followed by each entry
 * serialized by OneFaction itself.
 */
using System.Collections.Generic;
internal class SC_FactionSearchOneRet : ISerializePacket
{
	internal uint errorcode;

	internal List<OneFaction> faclist = new List<OneFaction>();

	internal SC_FactionSearchOneRet() : base(2316)
	{
	}

	internal SC_FactionSearchOneRet(GaldevioPacket r) : base(2316)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write((uint)this.faclist.Count);
		foreach (OneFaction current in this.faclist)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		// Entries are appended to faclist, which starts empty, so a count of 2 leaves two factions
		// in it.
		uint count = r.ReadUInt();
		for (uint index = 0u; index < count; index += 1u)
		{
			OneFaction oneFaction = new OneFaction();
			oneFaction.Deserialize(r);
			this.faclist.Add(oneFaction);
		}
	}
}
