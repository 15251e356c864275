/*
 * Carries errorcode, faclevel and prayvalue as three uints, then prayloglist as a uint count
 * followed by that many OnePrayLog entries.
 */
using System.Collections.Generic;
internal class SC_FactionGetPrayBaseInfoRet : ISerializePacket
{
	internal uint errorcode;
	internal uint faclevel;
	internal uint prayvalue;
	internal List<OnePrayLog> prayloglist = new List<OnePrayLog>();

	internal SC_FactionGetPrayBaseInfoRet() : base(2335)
	{
	}

	internal SC_FactionGetPrayBaseInfoRet(GaldevioPacket r) : base(2335)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.faclevel);
		w.Write(this.prayvalue);
		w.Write((uint)this.prayloglist.Count);
		foreach (OnePrayLog current in this.prayloglist)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.faclevel = r.ReadUInt();
		this.prayvalue = r.ReadUInt();
		// The count must come after the three scalars to match Serialize; each OnePrayLog then
		// reads its own fields from the same packet in turn.
		uint count = r.ReadUInt();
		for (uint index = 0u; index < count; index += 1u)
		{
			OnePrayLog onePrayLog = new OnePrayLog();
			onePrayLog.Deserialize(r);
			this.prayloglist.Add(onePrayLog);
		}
	}
}
