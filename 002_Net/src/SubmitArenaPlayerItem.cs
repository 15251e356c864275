internal class SubmitArenaPlayerItem
{
	internal string PlayerID = "";
	internal string Name = "";
	internal uint Color;
	internal uint Model;
	internal uint MobileBounty;
	internal uint BattleVar;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.PlayerID);
		w.Write((string)this.Name);
		w.Write((uint)this.Color);
		w.Write((uint)this.Model);
		w.Write((uint)this.MobileBounty);
		w.Write((uint)this.BattleVar);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.PlayerID = r.ReadString();
		this.Name = r.ReadString();
		this.Color = r.ReadUInt();
		this.Model = r.ReadUInt();
		this.MobileBounty = r.ReadUInt();
		this.BattleVar = r.ReadUInt();
	}
}
