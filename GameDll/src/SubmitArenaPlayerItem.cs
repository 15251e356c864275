/// <summary>
/// Serializes one player entry: id and name strings, then colour, model, mobile bounty and battle
/// value as uints, read back in the same order.
/// </summary>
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
		w.Write(this.PlayerID);
		w.Write(this.Name);
		w.Write(this.Color);
		w.Write(this.Model);
		w.Write(this.MobileBounty);
		w.Write(this.BattleVar);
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
