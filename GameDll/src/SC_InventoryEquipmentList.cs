using System.Collections.Generic;

/// <summary>
/// Packet holding an operation code string and a list of equipment entries. On the wire it is the
/// string, then a uint count, then each entry in list order, and Deserialize reads the same layout
/// back. Both constructors pass 6146 to the base.
/// </summary>
class SC_InventoryEquipmentList : ISerializePacket
{
	internal string 	operate	= ""; 	//1-登录时给与(全部物品) 2-删除 3-从背包剥离 4-恢复
	internal List<InventoryEquipment>  items	= new List<InventoryEquipment>(); 	//道具列表
	
	internal SC_InventoryEquipmentList()	:base(6146)
	{}
	internal SC_InventoryEquipmentList(GaldevioPacket r)	:base(6146)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		// The count goes before the entries so the reader knows how many to read; an empty list is
		// sent as 0.
		uint itemsLen = (uint)items.Count;
		w.Write(itemsLen);
		foreach(InventoryEquipment tmpVal in items)
		{
			tmpVal.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		uint uiitemsSize , uiitemsIndex;
		uiitemsSize = r.ReadUInt();
		// Reads exactly the number of entries the count announced; each new entry is appended to
		// items.
		for (uiitemsIndex=0; uiitemsIndex<uiitemsSize;uiitemsIndex++)
		{
			InventoryEquipment tmpVal = new InventoryEquipment();
			tmpVal.Deserialize(r);
			items.Add(tmpVal);
		}
	}
}
