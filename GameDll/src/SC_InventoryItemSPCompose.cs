/// <summary>
/// Packet pairing a uint item number with the uuid string of the composed item, in that order; both
/// constructors pass 6150 to the base.
/// </summary>
class SC_InventoryItemSPCompose : ISerializePacket
{
	internal uint 	defineid	= 0; 	//物品编号
	internal string 	uuid	= ""; 	//合成的物品uuid
	
	internal SC_InventoryItemSPCompose()	:base(6150)
	{}
	internal SC_InventoryItemSPCompose(GaldevioPacket r)	:base(6150)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		uuid = r.ReadString();
	}
}
