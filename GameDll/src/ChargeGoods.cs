/// <summary>
/// One recharge goods of the channel (SC_ChargeQueryGoods): the SDK product id (goods), its name,
/// description and price in the SDK's units (worth_money), and what the recharge screen shows.
/// first_charge 0 means the first-charge bonus still applies; tuijian 1 marks a recommended goods.
/// </summary>
internal class ChargeGoods
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.index);
		w.Write(this.goods);
		w.Write(this.sdk_name);
		w.Write(this.sdk_desc);
		w.Write(this.worth_money);
		w.Write(this.cl_name);
		w.Write(this.cl_price);
		w.Write(this.cl_icon);
		w.Write(this.icontitle);
		w.Write(this.first_desc);
		w.Write(this.first_charge);
		w.Write(this.tuijian);
		w.Write(this.canbuy);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.index = r.ReadInt();
		this.goods = r.ReadString();
		this.sdk_name = r.ReadString();
		this.sdk_desc = r.ReadString();
		this.worth_money = r.ReadInt();
		this.cl_name = r.ReadString();
		this.cl_price = r.ReadString();
		this.cl_icon = r.ReadString();
		this.icontitle = r.ReadString();
		this.first_desc = r.ReadString();
		this.first_charge = r.ReadInt();
		this.tuijian = r.ReadInt();
		this.canbuy = r.ReadBool();
	}

	internal int index;

	internal string goods = "";

	internal string sdk_name = "";

	internal string sdk_desc = "";

	internal int worth_money;

	internal string cl_name = "";

	internal string cl_price = "";

	internal string cl_icon = "";

	internal string icontitle = "";

	internal string first_desc = "";

	internal int first_charge;

	internal int tuijian;

	internal bool canbuy;
}
