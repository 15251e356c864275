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
		w.Write((string)this.TargetID);
		w.Write((string)this.TargetName);
		w.Write((uint)this.Color);
		w.Write((uint)this.Model);
		w.Write((bool)this.Revenge);
		w.Write((uint)this.MobileBounty);
		w.Write((uint)this.BattleVar);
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
