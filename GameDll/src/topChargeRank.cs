/// <summary>
/// One line of the top-up points ranking (5733): place, player, level, points, legion and head icon.
/// </summary>
internal class topChargeRank
{
	internal uint rank;
	internal string playerId = "";
	internal string name = "";
	internal uint level;
	internal uint Jifen;
	internal string faction = "";
	internal uint icon;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(rank);
		w.Write(playerId);
		w.Write(name);
		w.Write(level);
		w.Write(Jifen);
		w.Write(faction);
		w.Write(icon);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		rank = r.ReadUInt();
		playerId = r.ReadString();
		name = r.ReadString();
		level = r.ReadUInt();
		Jifen = r.ReadUInt();
		faction = r.ReadString();
		icon = r.ReadUInt();
	}
}
