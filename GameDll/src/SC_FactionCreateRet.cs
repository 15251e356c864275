/*
 * Carries errorcode followed by a list of OneFaction entries, sent as a uint count and then each
 * entry's own serialized form.
 */
using System.Collections.Generic;
internal class SC_FactionCreateRet : ISerializePacket
{
	internal enum GuildCreateErrorCode
	{
		/// <summary>
		/// Sucess is the only name defined here, and it stands for the value 0.
		/// </summary>
		Sucess = 0,
	}

	internal uint errorcode;

	internal List<OneFaction> faclist = new List<OneFaction>();

	internal SC_FactionCreateRet() : base(2307)
	{
	}

	internal SC_FactionCreateRet(GaldevioPacket r) : base(2307)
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
		// Entries are appended to faclist, so a fresh instance ends up with exactly count items.
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneFaction oneFaction = new OneFaction();
			oneFaction.Deserialize(r);
			this.faclist.Add(oneFaction);
		}
	}
}
