/// <summary>
/// A goods id and how many of it were bought (a ShopDataInitOneShop list entry).
/// </summary>
internal class ShopDataInitOneItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.id);
		w.Write(this.num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.id = r.ReadUInt();
		this.num = r.ReadUInt();
	}

	internal uint id;

	internal uint num;
}
