/// <summary>
/// How many more times one exchange-shop goods can be bought (SC_OpenMarket).
/// </summary>
internal class OneBuyItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.itemid);
		w.Write(this.left);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.itemid = r.ReadUInt();
		this.left = r.ReadUInt();
	}

	internal uint itemid;

	internal uint left;
}
