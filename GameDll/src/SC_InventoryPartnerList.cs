using System.Collections.Generic;

/// <summary>
/// Packet holding an operate string and a list of partner entries. It is written as the string, a
/// uint count, then each entry in order, and Deserialize reads it back the same way. Both
/// constructors pass 6145 to the base.
/// </summary>
class SC_InventoryPartnerList : ISerializePacket
{
	internal string 	operate	= ""; 	
	internal List<InventoryPartner>  items	= new List<InventoryPartner>(); 	
	
	internal SC_InventoryPartnerList()	:base(6145)
	{}
	internal SC_InventoryPartnerList(GaldevioPacket r)	:base(6145)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		// The count precedes the entries so the reader knows how many follow; an empty list is
		// sent as 0.
		uint itemsLen = (uint)items.Count;
		w.Write(itemsLen);
		foreach(InventoryPartner tmpVal in items)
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
			InventoryPartner tmpVal = new InventoryPartner();
			tmpVal.Deserialize(r);
			items.Add(tmpVal);
		}
	}
}
