/// <summary>
/// Carries six uints, then the string BossName, then BossLevel, written and read in exactly that
/// order. SC_WenWuBoss_Update shares most of these fields but puts BossLevel before BossHP and has
/// no name. Because of that, neither layout can be read with the other's Deserialize.
/// </summary>
class SC_WenWuBossSendData:ISerializePacket
{
	internal uint addAttr;
	internal uint BuyAttrCount;
	internal uint BuyAttrMax;
	internal uint BuyAttrCost;
	internal uint attrUp;
	internal uint BossHP;
	internal string BossName = "";
	internal uint BossLevel;

	internal SC_WenWuBossSendData()
		:base(2377)
	{
	}

	internal SC_WenWuBossSendData(GaldevioPacket r)
		:base(2377)
	{
		Deserialize(r);
	}

	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(addAttr);
		w.Write(BuyAttrCount);
		w.Write(BuyAttrMax);
		w.Write(BuyAttrCost);
		w.Write(attrUp);
		w.Write(BossHP);
		w.Write(BossName);
		w.Write(BossLevel);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		addAttr = r.ReadUInt();
		BuyAttrCount = r.ReadUInt();
		BuyAttrMax = r.ReadUInt();
		BuyAttrCost = r.ReadUInt();
		attrUp = r.ReadUInt();
		BossHP = r.ReadUInt();
		BossName = r.ReadString();
		BossLevel = r.ReadUInt();
	}
}
