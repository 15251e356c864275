/*
 * Serializes an errorcode byte followed by a uint count and that many DonateLog entries, each of
 * which writes and reads its own fields in turn.
 */
using System.Collections.Generic;

class SC_FactionDonateLogRet:ISerializePacket
{
	internal byte errorcode;
	internal List<DonateLog> donatelog = new List<DonateLog>();

	internal SC_FactionDonateLogRet()
		:base(2393)
	{
	}

	internal SC_FactionDonateLogRet(GaldevioPacket r)
		:base(2393)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(errorcode);
		w.Write((uint)donatelog.Count);
		foreach (DonateLog item in donatelog)
		{
			item.Serialize(w);
		}
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		errorcode = r.ReadByte();
		// Entries are appended without clearing donatelog, so a fresh instance ends with exactly
		// the counted records, and a count of 0 reads nothing more.
		uint donatelogCount = r.ReadUInt();
		for (uint i = 0 ; i < donatelogCount ; ++i)
		{
			DonateLog val = new DonateLog();
			val.Deserialize(r);
			donatelog.Add(val);
		}
	}
}
