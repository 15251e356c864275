/// <summary>
/// Packet carrying an item number and a decompose count as two uints in that order; both
/// constructors pass 6153 to the base.
/// </summary>
class CS_JxItemDepose : ISerializePacket
{
	internal uint 	defineid	= 0; 	//物品编号
	internal uint 	count	= 0; 	//分解数量
	
	internal CS_JxItemDepose()	:base(6153)
	{}
	internal CS_JxItemDepose(GaldevioPacket r)	:base(6153)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(count);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		count = r.ReadUInt();
	}
}
