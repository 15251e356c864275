/*
 * Frames a byte dupid and a finished flag, then two count-prefixed lists: OneDupStruct records
 * first, OneOpenBoxStruct records second, each nested record serializing itself.
 */
using System.Collections.Generic;
internal class OneFactionDupInfo
{
	internal byte dupid;
	internal bool finished;
	internal List<OneDupStruct> duplist = new List<OneDupStruct>();
	internal List<OneOpenBoxStruct> openboxlist = new List<OneOpenBoxStruct>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.dupid);
		w.Write(this.finished);
		w.Write((uint)this.duplist.Count);
		foreach (OneDupStruct current in this.duplist)
		{
			current.Serialize(w);
		}
		w.Write((uint)this.openboxlist.Count);
		foreach (OneOpenBoxStruct current in this.openboxlist)
		{
			current.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.dupid = r.ReadByte();
		this.finished = r.ReadBool();
		// A uint count comes first; entries are appended without clearing the list, so Deserialize
		// fills a fresh instance, and a count of 0 leaves the list as it was.
		uint dupCount = r.ReadUInt();
		for (uint i = 0u; i < dupCount; i += 1u)
		{
			OneDupStruct item = new OneDupStruct();
			item.Deserialize(r);
			this.duplist.Add(item);
		}
		uint boxCount = r.ReadUInt();
		for (uint i = 0u; i < boxCount; i += 1u)
		{
			OneOpenBoxStruct item = new OneOpenBoxStruct();
			item.Deserialize(r);
			this.openboxlist.Add(item);
		}
	}
}
