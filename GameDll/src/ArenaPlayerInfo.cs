/// <summary>
/// Holds one arena ranking entry: rank, player id, robot flag, name, level, colour, model, power
/// and a message. Serialize and Deserialize use the same field order: strings for id, name and
/// message, a bool for Robot and uints for the rest.
/// </summary>
internal class ArenaPlayerInfo
{
	internal uint Rank;
	internal string PlayerID = "";
	internal bool Robot;
	internal string Name = "";
	internal uint Level;
	internal uint Color;
	internal uint Model;
	internal uint Power;
	internal string Msg = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.Rank);
		w.Write(this.PlayerID);
		w.Write(this.Robot);
		w.Write(this.Name);
		w.Write(this.Level);
		w.Write(this.Color);
		w.Write(this.Model);
		w.Write(this.Power);
		w.Write(this.Msg);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.Rank = r.ReadUInt();
		this.PlayerID = r.ReadString();
		this.Robot = r.ReadBool();
		this.Name = r.ReadString();
		this.Level = r.ReadUInt();
		this.Color = r.ReadUInt();
		this.Model = r.ReadUInt();
		this.Power = r.ReadUInt();
		this.Msg = r.ReadString();
	}
}
