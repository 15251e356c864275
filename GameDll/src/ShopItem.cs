/// <summary>
/// One goods of a refreshable shop (SC_OpenShop): its slot, what it sells and the price.
/// moneytype is a ShopConfig.eCostType value; buycd 1 means already bought; tuijiantype 1 marks a
/// recommended goods and 2 a discounted one; OldMoney is the price before the discount.
/// </summary>
internal class ShopItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.pos);
		w.Write(this.itemtype);
		w.Write(this.defineid);
		w.Write(this.num);
		w.Write(this.moneytype);
		w.Write(this.money);
		w.Write(this.OldMoney);
		w.Write(this.buycd);
		w.Write(this.tuijiantype);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.pos = r.ReadByte();
		this.itemtype = r.ReadUInt();
		this.defineid = r.ReadUInt();
		this.num = r.ReadUInt();
		this.moneytype = r.ReadUInt();
		this.money = r.ReadUInt();
		this.OldMoney = r.ReadUInt();
		this.buycd = r.ReadInt();
		this.tuijiantype = r.ReadInt();
	}

	internal byte pos;

	internal uint itemtype;

	internal uint defineid;

	internal uint num;

	internal uint moneytype;

	internal uint money;

	internal uint OldMoney;

	internal int buycd;

	internal int tuijiantype;
}
