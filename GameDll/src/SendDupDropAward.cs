/*
 * Writes and reads five AwardFanWei lists in the fixed order drop1 to drop5. Each list goes out as
 * a uint count followed by its entries. Serialize writes each list inline, while Deserialize hands
 * each list to ReadList.
 */
using System.Collections.Generic;

/// <summary>
/// One event-drop entry of SC_ActivityDupDrop (5712): the extra drops for stages of colour index 1
/// to 5 (drop1..drop5), each a counted list.
/// </summary>
internal class SendDupDropAward
{
	internal List<AwardFanWei> drop1 = new List<AwardFanWei>();
	internal List<AwardFanWei> drop2 = new List<AwardFanWei>();
	internal List<AwardFanWei> drop3 = new List<AwardFanWei>();
	internal List<AwardFanWei> drop4 = new List<AwardFanWei>();
	internal List<AwardFanWei> drop5 = new List<AwardFanWei>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)drop1.Count);
		foreach (AwardFanWei e in drop1)
		{
			e.Serialize(w);
		}
		w.Write((uint)drop2.Count);
		foreach (AwardFanWei e in drop2)
		{
			e.Serialize(w);
		}
		w.Write((uint)drop3.Count);
		foreach (AwardFanWei e in drop3)
		{
			e.Serialize(w);
		}
		w.Write((uint)drop4.Count);
		foreach (AwardFanWei e in drop4)
		{
			e.Serialize(w);
		}
		w.Write((uint)drop5.Count);
		foreach (AwardFanWei e in drop5)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		// The read order must match the order Serialize writes, or every later list would be
		// parsed from the wrong bytes.
		ReadList(r, drop1);
		ReadList(r, drop2);
		ReadList(r, drop3);
		ReadList(r, drop4);
		ReadList(r, drop5);
	}

	/// <summary>
	/// Appends to the list it is given rather than clearing it, so the lists should be empty before
	/// Deserialize; a count of 0 adds nothing.
	/// </summary>
	private static void ReadList(GaldevioPacket r, List<AwardFanWei> list)
	{
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			AwardFanWei e = new AwardFanWei();
			e.Deserialize(r);
			list.Add(e);
		}
	}
}
