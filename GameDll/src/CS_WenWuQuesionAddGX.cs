/// <summary>
/// Carries a single uint, num, written and read as its only field; both constructors pass 2374 to
/// the base constructor.
/// </summary>
class CS_WenWuQuesionAddGX:ISerializePacket
{
	internal uint num;

	internal CS_WenWuQuesionAddGX()
		:base(2374)
	{
	}

	internal CS_WenWuQuesionAddGX(GaldevioPacket r)
		:base(2374)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(num);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		num = r.ReadUInt();
	}
}
