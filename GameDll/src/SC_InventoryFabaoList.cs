using System.Collections.Generic;

/// <summary>
/// Packet holding an operation code string and a list of fabao entries. It is written as the
/// string, a uint count, then each entry in order, and Deserialize mirrors that layout. Both
/// constructors pass 6147 to the base.
/// </summary>
class SC_InventoryFabaoList : ISerializePacket
{
	internal string 	operate	= ""; 	//1-系统给予 2-删除 3- 放进法宝位置出来的 4 放回法宝位置
	internal List<InventoryFabao>  items	= new List<InventoryFabao>(); 	//物品列表
	
	internal SC_InventoryFabaoList()	:base(6147)
	{}
	internal SC_InventoryFabaoList(GaldevioPacket r)	:base(6147)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		// The count comes before the entries so the reader knows how many follow; an empty list is
		// sent as 0.
		uint itemsLen = (uint)items.Count;
		w.Write(itemsLen);
		foreach(InventoryFabao tmpVal in items)
		{
			tmpVal.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		uint uiitemsSize , uiitemsIndex;
		uiitemsSize = r.ReadUInt();
		// Reads as many entries as the count says and appends each one to items.
		for (uiitemsIndex=0; uiitemsIndex<uiitemsSize;uiitemsIndex++)
		{
			InventoryFabao tmpVal = new InventoryFabao();
			tmpVal.Deserialize(r);
			items.Add(tmpVal);
		}
	}
}
