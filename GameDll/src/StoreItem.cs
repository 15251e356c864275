/// <summary>
/// One goods of the item store (SC_StoreItem): goods id, the item, count per purchase and price.
/// buytimes is what is left to buy today out of total (-1 = unlimited); type > 0 marks a sale
/// label (3 takes the store discount).
/// </summary>
internal class StoreItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.id);
		w.Write(this.defineid);
		w.Write(this.count);
		w.Write(this.price);
		w.Write(this.buytimes);
		w.Write(this.total);
		w.Write(this.type);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.id = r.ReadUInt();
		this.defineid = r.ReadUInt();
		this.count = r.ReadUInt();
		this.price = r.ReadInt();
		this.buytimes = r.ReadInt();
		this.total = r.ReadUInt();
		this.type = r.ReadUInt();
	}

	internal uint id;

	internal uint defineid;

	internal uint count;

	internal int price;

	internal int buytimes;

	internal uint total;

	internal uint type;
}
