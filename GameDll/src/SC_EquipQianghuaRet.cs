/// <summary>
/// Packet with a uuid string followed by three single-byte counters for accumulated strengthening,
/// accumulated level-ups and critical hits; both constructors pass 6158 to the base.
/// </summary>
class SC_EquipQianghuaRet : ISerializePacket
{
	internal string 	uuid	= ""; 	//装备物品uuid
	internal byte 	uptimes	= 0; 	//累积强化次数
	internal byte 	uplevel	= 0; 	//累积升级次数
	internal byte 	bjtimes	= 0; 	//暴击次数
	
	internal SC_EquipQianghuaRet()	:base(6158)
	{}
	internal SC_EquipQianghuaRet(GaldevioPacket r)	:base(6158)
	{
		Deserialize(r);
	}
	
	/// <summary>
	/// Each counter is written as one byte, so it can carry only values from 0 to 255.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(uptimes);
		w.Write(uplevel);
		w.Write(bjtimes);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		uptimes = r.ReadByte();
		uplevel = r.ReadByte();
		bjtimes = r.ReadByte();
	}
}
