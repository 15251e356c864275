/// <summary>
/// Packet carrying an item number and the decomposed shadd amount as two uints in that order; both
/// constructors pass 6154 to the base.
/// </summary>
class SC_JxItemDeposeRet : ISerializePacket
{
	internal uint 		defineid	= 0; 	//物品编号
	internal uint 		shadd		= 0; 	// 分解出来的HSHADD
	
	internal SC_JxItemDeposeRet()	:base(6154)
	{}
	internal SC_JxItemDeposeRet(GaldevioPacket r)	:base(6154)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(shadd);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		shadd = r.ReadUInt();
	}
}
