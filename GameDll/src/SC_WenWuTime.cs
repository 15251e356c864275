/// <summary>
/// Carries Type, startTime and endTime as three uints in a fixed order; the reading constructor
/// passes 2371 to the base and then fills all three.
/// </summary>
class SC_WenWuTime:ISerializePacket
{
	internal uint Type;
	internal uint startTime;
	internal uint endTime;

	internal SC_WenWuTime()
		:base(2371)
	{
	}

	internal SC_WenWuTime(GaldevioPacket r)
		:base(2371)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(Type);
		w.Write(startTime);
		w.Write(endTime);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		Type = r.ReadUInt();
		startTime = r.ReadUInt();
		endTime = r.ReadUInt();
	}
}
