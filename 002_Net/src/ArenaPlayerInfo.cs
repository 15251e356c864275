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
		w.Write((uint)this.Rank);
		w.Write((string)this.PlayerID);
		w.Write((bool)this.Robot);
		w.Write((string)this.Name);
		w.Write((uint)this.Level);
		w.Write((uint)this.Color);
		w.Write((uint)this.Model);
		w.Write((uint)this.Power);
		w.Write((string)this.Msg);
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
