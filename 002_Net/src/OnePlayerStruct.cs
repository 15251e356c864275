internal class OnePlayerStruct
{
	internal string playerName = "";
	internal uint playerDefineId;
	internal uint playerVipLevel;
	internal uint atktimes;
	internal uint hurt;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.playerName);
		w.Write((uint)this.playerDefineId);
		w.Write((uint)this.playerVipLevel);
		w.Write((uint)this.atktimes);
		w.Write((uint)this.hurt);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.playerName = r.ReadString();
		this.playerDefineId = r.ReadUInt();
		this.playerVipLevel = r.ReadUInt();
		this.atktimes = r.ReadUInt();
		this.hurt = r.ReadUInt();
	}
}
