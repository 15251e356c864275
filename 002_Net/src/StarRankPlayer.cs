internal class StarRankPlayer
{
	internal string PlayerID = "";
	internal string Name = "";
	internal uint color;
	internal int vipLevel;
	internal uint Star;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.PlayerID);
		w.Write((string)this.Name);
		w.Write((uint)this.color);
		w.Write((int)this.vipLevel);
		w.Write((uint)this.Star);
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
