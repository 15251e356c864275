/// <summary>
/// Packet carrying three uints (item number, chosen reward position and use count) that are written
/// and read in that fixed order; both constructors pass 6155 to the base.
/// </summary>
class CS_InventoryUseItem : ISerializePacket
{
	internal uint 		defineid	= 0; 	//道具编号
	internal uint 		selectpos	= 0; 	//选择的奖励位置
	internal uint 		usenum		= 0; 	//使用数量
	
	internal CS_InventoryUseItem()	:base(6155)
	{}
	internal CS_InventoryUseItem(GaldevioPacket r)	:base(6155)
	{
		Deserialize(r);
	}
	
	/// <summary>
	/// The write order here must match the read order in Deserialize, or every later field would be
	/// read into the wrong member.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(selectpos);
		w.Write(usenum);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		selectpos = r.ReadUInt();
		usenum = r.ReadUInt();
	}
}
