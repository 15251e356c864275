/*
 * Reads and writes the rebate list as a uint count followed by that many TLPRebate records, in
 * list order.
 */
using System.Collections.Generic;

/// <summary>
/// The limited-time welfare rebates of S2C_GetTimeLimitPreferentialData (8458).
/// </summary>
internal class TimeLimitPreferentialRebate
{
	internal List<TLPRebate> Rebates = new List<TLPRebate>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)Rebates.Count);
		foreach (TLPRebate e in Rebates)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		// Deserialize appends to Rebates without clearing it first, so reading into a used
		// instance keeps its old entries.
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			TLPRebate e = new TLPRebate();
			e.Deserialize(r);
			Rebates.Add(e);
		}
	}
}
