/// <summary>
/// One line of the 7-day power race ranking (5670): place, player, level, power, legion and head icon.
/// </summary>
internal class OneDay7Zdl
{
	internal uint rank;
	internal string playerId = "";
	internal string name = "";
	internal uint level;
	internal uint zdl;
	internal string faction = "";
	internal uint icon;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(rank);
		w.Write(playerId);
		w.Write(name);
		w.Write(level);
		w.Write(zdl);
		w.Write(faction);
		w.Write(icon);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		rank = r.ReadUInt();
		playerId = r.ReadString();
		name = r.ReadString();
		level = r.ReadUInt();
		zdl = r.ReadUInt();
		faction = r.ReadString();
		icon = r.ReadUInt();
	}
}
