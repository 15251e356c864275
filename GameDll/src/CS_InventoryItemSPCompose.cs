/// <summary>
/// Packet carrying a single uint item number; both constructors pass 6149 to the base, and the
/// reader constructor fills the field at once.
/// </summary>
class CS_InventoryItemSPCompose : ISerializePacket
{
	internal uint 	defineid	= 0; 	//物品编号
	
	internal CS_InventoryItemSPCompose()	:base(6149)
	{}
	internal CS_InventoryItemSPCompose(GaldevioPacket r)	:base(6149)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
	}
}
