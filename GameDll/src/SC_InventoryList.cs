using System.Collections.Generic;

/// <summary>
/// Packet holding an operation code string and a list of inventory items. It is written as the
/// string, a uint count, then each item in order, and Deserialize reads the same layout. Both
/// constructors pass 6144 to the base.
/// </summary>
class SC_InventoryList : ISerializePacket
{
	internal string 	operate	= ""; 	//1-系统给予 2-删除 3-数量改变
	internal List<InventoryItem>  items	= new List<InventoryItem>(); 	//物品列表
	
	internal SC_InventoryList()	:base(6144)
	{}
	internal SC_InventoryList(GaldevioPacket r)	:base(6144)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		// An empty list is still sent, as a count of 0 with no entries after it.
		uint itemsLen = (uint)items.Count;
		w.Write(itemsLen);
		foreach(InventoryItem tmpVal in items)
		{
			tmpVal.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		uint uiitemsSize , uiitemsIndex;
		uiitemsSize = r.ReadUInt();
		// Reads exactly as many entries as the count says and appends each one to items.
		for (uiitemsIndex=0; uiitemsIndex<uiitemsSize;uiitemsIndex++)
		{
			InventoryItem tmpVal = new InventoryItem();
			tmpVal.Deserialize(r);
			items.Add(tmpVal);
		}
	}
}
