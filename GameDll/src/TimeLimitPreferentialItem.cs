/// <summary>
/// One item of the limited-time sales (8458, 8452): its kind, id and count; used for a product, its
/// price and the extra recharge reward.
/// </summary>
internal class TimeLimitPreferentialItem
{
	internal byte RewardType;
	internal uint DefineID;
	internal uint Count;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(RewardType);
		w.Write(DefineID);
		w.Write(Count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		RewardType = r.ReadByte();
		DefineID = r.ReadUInt();
		Count = r.ReadUInt();
	}

	internal static void WriteList(GaldevioPacket w, System.Collections.Generic.List<TimeLimitPreferentialItem> list)
	{
		w.Write((uint)list.Count);
		foreach (TimeLimitPreferentialItem e in list)
		{
			e.Serialize(w);
		}
	}

	internal static void ReadList(GaldevioPacket r, System.Collections.Generic.List<TimeLimitPreferentialItem> list)
	{
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			TimeLimitPreferentialItem e = new TimeLimitPreferentialItem();
			e.Deserialize(r);
			list.Add(e);
		}
	}
}
