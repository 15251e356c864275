/// <summary>
/// Serializes one record entry in a fixed order: target id and name strings, colour and model, a
/// Revenge bool, then mobile bounty and battle value.
/// </summary>
internal class SubmitArenaRecordItem
{
	internal string TargetID = "";
	internal string TargetName = "";
	internal uint Color;
	internal uint Model;
	internal bool Revenge;
	internal uint MobileBounty;
	internal uint BattleVar;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.TargetID);
		w.Write(this.TargetName);
		w.Write(this.Color);
		w.Write(this.Model);
		// Revenge sits between Model and MobileBounty on the wire, in both methods.
		w.Write(this.Revenge);
		w.Write(this.MobileBounty);
		w.Write(this.BattleVar);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.TargetID = r.ReadString();
		this.TargetName = r.ReadString();
		this.Color = r.ReadUInt();
		this.Model = r.ReadUInt();
		this.Revenge = r.ReadBool();
		this.MobileBounty = r.ReadUInt();
		this.BattleVar = r.ReadUInt();
	}
}
