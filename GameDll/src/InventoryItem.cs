using System.Collections.Generic;

/// <summary>
/// One bag item in SC_InventoryList (6144): define id, count and creation time.
/// </summary>
class InventoryItem
{
	internal uint	defineid;	//物品ID
	internal uint	count;		//数量
	internal uint	cretime;	//获得时间

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(count);
		w.Write(cretime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		count = r.ReadUInt();
		cretime = r.ReadUInt();
	}
}
