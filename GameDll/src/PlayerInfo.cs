/// <summary>
/// A player shown in a star-exploration slot or a ranking: id, name, head icon, quality colour
/// and combat power.
/// </summary>
internal class PlayerInfo
{
	internal string playerid = "";
	internal string name = "";
	internal uint icon;
	internal uint color;
	internal uint power;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(playerid);
		w.Write(name);
		w.Write(icon);
		w.Write(color);
		w.Write(power);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		playerid = r.ReadString();
		name = r.ReadString();
		icon = r.ReadUInt();
		color = r.ReadUInt();
		power = r.ReadUInt();
	}
}
