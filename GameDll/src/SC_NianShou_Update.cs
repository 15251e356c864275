/// <summary>
/// Sends BossLevel, BossHP and FightPlayerName in that order; FightPlayerName starts as an empty
/// string, so a freshly built instance still has a string to write.
/// </summary>
internal class SC_NianShou_Update : ISerializePacket 
{
	internal uint BossLevel;
	internal uint BossHP;
	internal string FightPlayerName = "";
	internal SC_NianShou_Update ()
		: base (5703)
	{
	}
	
	internal SC_NianShou_Update (GaldevioPacket r)
		: base (5703)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(BossLevel);
        w.Write(BossHP);
        w.Write(FightPlayerName);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		BossLevel=r.ReadUInt();
		BossHP=r.ReadUInt();
		FightPlayerName=r.ReadString();
	}
}
