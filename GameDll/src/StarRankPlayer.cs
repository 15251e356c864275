/// <summary>
/// One player entry with id, name, colour, signed VIP level and Star value. Serialize and
/// Deserialize use the same field order.
/// </summary>
internal class StarRankPlayer
{
	internal string PlayerID = "";
	internal string Name = "";
	internal uint color;
	internal int vipLevel;
	internal uint Star;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.PlayerID);
		w.Write(this.Name);
		w.Write(this.color);
		w.Write(this.vipLevel);
		w.Write(this.Star);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.PlayerID = r.ReadString();
		this.Name = r.ReadString();
		this.color = r.ReadUInt();
		this.vipLevel = r.ReadInt();
		this.Star = r.ReadUInt();
	}
}
