/// <summary>
/// Packet naming a deleted item by a uint bag type followed by the item's uuid string; both
/// constructors pass 6148 to the base.
/// </summary>
class SC_InvertoryItemDel : ISerializePacket
{
	internal uint 	bagtype	= 0; 	//背包类型
	internal string 	itemuuid	= ""; 	//道具uuid
	
	internal SC_InvertoryItemDel()	:base(6148)
	{}
	internal SC_InvertoryItemDel(GaldevioPacket r)	:base(6148)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(bagtype);
		w.Write(itemuuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		bagtype = r.ReadUInt();
		itemuuid = r.ReadString();
	}
}
