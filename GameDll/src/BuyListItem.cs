/// <summary>
/// One entry of the bought-goods list (SC_SendBuyList): goods id and the count bought.
/// </summary>
internal class BuyListItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.itemid);
		w.Write(this.num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.itemid = r.ReadUInt();
		this.num = r.ReadUInt();
	}

	internal uint itemid;

	internal uint num;
}
