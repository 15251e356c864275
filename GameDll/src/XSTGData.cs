/// <summary>
/// Writes and reads a record of seven uint fields followed by two embedded OneReward values, item
/// then price. Each OneReward serializes itself inline without a length prefix, so item must be
/// read before price; swapping them would give each the other's data.
/// </summary>
internal class XSTGData
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.defineid);
		w.Write(this.rate);
		w.Write(this.nextrate);
		w.Write(this.useDianJuan);
		w.Write(this.buyCount);
		w.Write(this.buyPeople);
		w.Write(this.nexBuyPeople);
		this.item.Serialize(w);
		this.price.Serialize(w);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.rate = r.ReadUInt();
		this.nextrate = r.ReadUInt();
		this.useDianJuan = r.ReadUInt();
		this.buyCount = r.ReadUInt();
		this.buyPeople = r.ReadUInt();
		this.nexBuyPeople = r.ReadUInt();
		this.item.Deserialize(r);
		this.price.Deserialize(r);
	}

	internal uint defineid;

	internal uint rate;

	internal uint nextrate;

	internal uint useDianJuan;

	internal uint buyCount;

	internal uint buyPeople;

	internal uint nexBuyPeople;

	internal OneReward item = new OneReward();

	internal OneReward price = new OneReward();
}
