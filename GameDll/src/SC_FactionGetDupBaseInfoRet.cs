/*
 * Carries two byte ids, findupid and setdupid, then a uint count and that many OneFactionDupInfo
 * entries; Deserialize reads the count first and appends each entry to duplist.
 */
using System.Collections.Generic;
internal class SC_FactionGetDupBaseInfoRet : ISerializePacket
{
	internal byte findupid;
	internal byte setdupid;
	internal List<OneFactionDupInfo> duplist = new List<OneFactionDupInfo>();

	internal SC_FactionGetDupBaseInfoRet() : base(2341)
	{
	}

	internal SC_FactionGetDupBaseInfoRet(GaldevioPacket r) : base(2341)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.findupid);
		w.Write(this.setdupid);
		w.Write((uint)this.duplist.Count);
		foreach (OneFactionDupInfo current in this.duplist)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.findupid = r.ReadByte();
		this.setdupid = r.ReadByte();
		// Entries are appended, so a count of 0 leaves duplist as it was.
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneFactionDupInfo item = new OneFactionDupInfo();
			item.Deserialize(r);
			this.duplist.Add(item);
		}
	}
}
