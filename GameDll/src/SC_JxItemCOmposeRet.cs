/// <summary>
/// Packet carrying one uint item number; both constructors pass 6152 to the base.
/// </summary>
class SC_JxItemCOmposeRet : ISerializePacket
{
	internal uint 	defineid	= 0; 	//物品编号
	
	internal SC_JxItemCOmposeRet()	:base(6152)
	{}
	internal SC_JxItemCOmposeRet(GaldevioPacket r)	:base(6152)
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
