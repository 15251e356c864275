/*
 * Carries errorcode, a signed byte begin and a list of OneFactionLog entries sent as a uint count
 * followed by each entry.
 */
using System.Collections.Generic;
internal class SC_FactionGetLogRet : ISerializePacket
{
	internal uint errorcode;

	/// <summary>
	/// This field is signed and read with ReadSByte, so its values span -128 to 127 rather than the
	/// 0 to 255 of an unsigned byte.
	/// </summary>
	internal sbyte begin;

	internal List<OneFactionLog> loglist = new List<OneFactionLog>();

	internal SC_FactionGetLogRet() : base(2326)
	{
	}

	internal SC_FactionGetLogRet(GaldevioPacket r) : base(2326)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.begin);
		w.Write((uint)this.loglist.Count);
		foreach (OneFactionLog current in this.loglist)
		{
			current.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.begin = r.ReadSByte();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneFactionLog oneFactionLog = new OneFactionLog();
			oneFactionLog.Deserialize(r);
			this.loglist.Add(oneFactionLog);
		}
	}
}
