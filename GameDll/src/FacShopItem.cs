/// <summary>
/// One goods of the guild's time-limited shop (SC_FactionShopOpenRet): the goods id, what is left
/// for the guild and what is left for the player.
/// </summary>
internal class FacShopItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.itemid);
		w.Write(this.leftnum);
		w.Write(this.myleftnum);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.itemid = r.ReadUInt();
		this.leftnum = r.ReadUInt();
		this.myleftnum = r.ReadUInt();
	}

	internal uint itemid;

	internal uint leftnum;

	internal uint myleftnum;
}
