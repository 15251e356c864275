/// <summary>
/// Carries a bool, kill, followed by a uint, hurtNum; the reading constructor passes 2381 to the
/// base and reads both in that order.
/// </summary>
class SC_WenWuBoss_Battle:ISerializePacket
{
	internal bool kill;
	internal uint hurtNum;

	internal SC_WenWuBoss_Battle()
		:base(2381)
	{
	}

	internal SC_WenWuBoss_Battle(GaldevioPacket r)
		:base(2381)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(kill);
		w.Write(hurtNum);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		kill = r.ReadBool();
		hurtNum = r.ReadUInt();
	}
}
