/// <summary>
/// Packet that writes and reads an equipment uuid string followed by a uint times count; both
/// constructors pass 6157 to the base.
/// </summary>
class CS_EquipQianghua : ISerializePacket
{
	internal string 	uuid	= ""; 	//装备物品uuid
	internal uint 	times	= 0; 	//次数
	
	internal CS_EquipQianghua()	:base(6157)
	{}
	internal CS_EquipQianghua(GaldevioPacket r)	:base(6157)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(times);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		times = r.ReadUInt();
	}
}
