/// <summary>
/// Packet carrying one uint item number; both constructors pass 6151 to the base.
/// </summary>
class CS_JxItemCOmpose : ISerializePacket
{
	internal uint 	defineid	= 0; 	//物品编号
	
	internal CS_JxItemCOmpose()	:base(6151)
	{}
	internal CS_JxItemCOmpose(GaldevioPacket r)	:base(6151)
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
