/// <summary>
/// Has one uint, Type, as its payload; the reading constructor hands 2373 to the base and then
/// reads that uint.
/// </summary>
class CS_WenWuQuesionRe:ISerializePacket
{
	internal uint Type;

	internal CS_WenWuQuesionRe()
		:base(2373)
	{
	}

	internal CS_WenWuQuesionRe(GaldevioPacket r)
		:base(2373)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(Type);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		Type = r.ReadUInt();
	}
}
