using System.Collections.Generic;

/// <summary>
/// One line of the lottery (大乐透) points ranking (5723, 5730, 5728): the player, his server, level,
/// VIP level, head icon and quality colour, his points and the rewards of his place.
/// </summary>
internal class SupperLottoRank
{
	internal string playerId = "";
	internal string name = "";
	internal uint gsid;
	internal uint level;
	internal uint viplevel;
	internal uint icon;
	internal uint color;
	internal uint Jifen;
	internal List<OneReward> reward = new List<OneReward>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(playerId);
		w.Write(name);
		w.Write(gsid);
		w.Write(level);
		w.Write(viplevel);
		w.Write(icon);
		w.Write(color);
		w.Write(Jifen);
		w.Write((uint)reward.Count);
		foreach (OneReward e in reward)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		playerId = r.ReadString();
		name = r.ReadString();
		gsid = r.ReadUInt();
		level = r.ReadUInt();
		viplevel = r.ReadUInt();
		icon = r.ReadUInt();
		color = r.ReadUInt();
		Jifen = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			OneReward e = new OneReward();
			e.Deserialize(r);
			reward.Add(e);
		}
	}
}
