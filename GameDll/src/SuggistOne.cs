/// <summary>
/// One player as the friend search, the chat card and the online-status reply send him: id, name,
/// head icon and quality colour, level, power, guild name, VIP level and offline time.
/// </summary>
internal class SuggistOne
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.playerid);
		w.Write(this.name);
		w.Write(this.icon);
		w.Write(this.color);
		w.Write(this.level);
		w.Write(this.battlevar);
		w.Write(this.faction);
		w.Write(this.vip);
		w.Write(this.offlinetime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.playerid = r.ReadString();
		this.name = r.ReadString();
		this.icon = r.ReadUInt();
		this.color = r.ReadUInt();
		this.level = r.ReadUInt();
		this.battlevar = r.ReadUInt();
		this.faction = r.ReadString();
		this.vip = r.ReadUInt();
		this.offlinetime = r.ReadUInt();
	}

	internal string playerid = "";

	internal string name = "";

	internal uint icon;

	internal uint color;

	internal uint level;

	internal uint battlevar;

	internal string faction = "";

	internal uint vip;

	internal uint offlinetime;
}
