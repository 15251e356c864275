/// <summary>
/// One entry of the friend list. typeId is its group: 1 friend, 2 black list, 3 request. offlinetime
/// -1 means online. sendgift/recvgift are 1 when stamina was sent to / can be taken from him.
/// </summary>
internal class FriendOne
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.playerid);
		w.Write(this.typeId);
		w.Write(this.name);
		w.Write(this.icon);
		w.Write(this.color);
		w.Write(this.vip);
		w.Write(this.level);
		w.Write(this.battlevar);
		w.Write(this.factionname);
		w.Write(this.offlinetime);
		w.Write(this.sendgift);
		w.Write(this.recvgift);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.playerid = r.ReadString();
		this.typeId = r.ReadByte();
		this.name = r.ReadString();
		this.icon = r.ReadUInt();
		this.color = r.ReadUInt();
		this.vip = r.ReadInt();
		this.level = r.ReadUInt();
		this.battlevar = r.ReadUInt();
		this.factionname = r.ReadString();
		this.offlinetime = r.ReadInt();
		this.sendgift = r.ReadInt();
		this.recvgift = r.ReadInt();
	}

	internal string playerid = "";

	internal byte typeId;

	internal string name = "";

	internal uint icon;

	internal uint color;

	internal int vip;

	internal uint level;

	internal uint battlevar;

	internal string factionname = "";

	internal int offlinetime;

	internal int sendgift;

	internal int recvgift;
}
