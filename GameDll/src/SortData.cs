/// <summary>
/// One line of a ranking: the player (id, name, head icon, quality colour, level, VIP, power),
/// the ranked value (rank, score, damage...) and the guild name.
/// </summary>
internal class SortData
{
	internal string playerid = "";
	internal string name = "";
	internal uint icon;
	internal uint color;
	internal uint level;
	internal uint vip;
	internal uint power;
	internal uint value;
	internal string faction = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(playerid);
		w.Write(name);
		w.Write(icon);
		w.Write(color);
		w.Write(level);
		w.Write(vip);
		w.Write(power);
		w.Write(value);
		w.Write(faction);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		playerid = r.ReadString();
		name = r.ReadString();
		icon = r.ReadUInt();
		color = r.ReadUInt();
		level = r.ReadUInt();
		vip = r.ReadUInt();
		power = r.ReadUInt();
		value = r.ReadUInt();
		faction = r.ReadString();
	}
}
