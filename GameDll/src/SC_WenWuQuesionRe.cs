/// <summary>
/// Returns two uints, defineid then Type, written and read in that order; the reading constructor
/// passes 2375 to the base.
/// </summary>
class SC_WenWuQuesionRe:ISerializePacket
{
	internal uint defineid;
	internal uint Type;

	internal SC_WenWuQuesionRe()
		:base(2375)
	{
	}

	internal SC_WenWuQuesionRe(GaldevioPacket r)
		:base(2375)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(Type);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		Type = r.ReadUInt();
	}
}
