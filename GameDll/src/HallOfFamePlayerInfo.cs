/// <summary>
/// One player on the hall of fame (power or level ranking): how often he was worshipped and the
/// message he left.
/// </summary>
internal class HallOfFamePlayerInfo
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.PlayerID);
		w.Write(this.Name);
		w.Write(this.Job);
		w.Write(this.Level);
		w.Write(this.Power);
		w.Write(this.BeWorshipedTime);
		w.Write(this.Message);
		w.Write(this.FactionName);
		w.Write(this.Icon);
		w.Write(this.Color);
		w.Write(this.Model);
		w.Write(this.vip);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.PlayerID = r.ReadString();
		this.Name = r.ReadString();
		this.Job = r.ReadUInt();
		this.Level = r.ReadUInt();
		this.Power = r.ReadUInt();
		this.BeWorshipedTime = r.ReadUInt();
		this.Message = r.ReadString();
		this.FactionName = r.ReadString();
		this.Icon = r.ReadUInt();
		this.Color = r.ReadUInt();
		this.Model = r.ReadUInt();
		this.vip = r.ReadUInt();
	}

	internal string PlayerID = "";

	internal string Name = "";

	internal uint Job;

	internal uint Level;

	internal uint Power;

	internal uint BeWorshipedTime;

	internal string Message = "";

	internal string FactionName = "";

	internal uint Icon;

	internal uint Color;

	internal uint Model;

	internal uint vip;
}
