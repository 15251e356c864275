/// <summary>
/// One result of a divination / camp draw (ShopPackets, PacketsQLCJ): the item id and its count.
/// </summary>
internal class StZhanBuItemList
{
	internal uint id;
	internal uint num;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		num = r.ReadUInt();
	}
}
