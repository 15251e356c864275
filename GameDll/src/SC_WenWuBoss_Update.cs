/// <summary>
/// Carries seven uints: addAttr, BuyAttrCount, BuyAttrMax, BuyAttrCost, attrUp, then BossLevel
/// before BossHP. That last pair is reversed compared with SC_WenWuBossSendData, which also puts
/// BossName between them, so the two are not interchangeable on the wire.
/// </summary>
class SC_WenWuBoss_Update:ISerializePacket
{
	internal uint addAttr;
	internal uint BuyAttrCount;
	internal uint BuyAttrMax;
	internal uint BuyAttrCost;
	internal uint attrUp;
	internal uint BossLevel;
	internal uint BossHP;

	internal SC_WenWuBoss_Update()
		:base(2379)
	{
	}

	internal SC_WenWuBoss_Update(GaldevioPacket r)
		:base(2379)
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
		w.Write(BossLevel);
		w.Write(BossHP);
	}

	override internal void  Deserialize(GaldevioPacket r)
	{
		addAttr = r.ReadUInt();
		BuyAttrCount = r.ReadUInt();
		BuyAttrMax = r.ReadUInt();
		BuyAttrCost = r.ReadUInt();
		attrUp = r.ReadUInt();
		BossLevel = r.ReadUInt();
		BossHP = r.ReadUInt();
	}
}
