/// <summary>
/// A playerName string followed by four uints (playerDefineId, playerVipLevel, atktimes, hurt),
/// moved in this order by both methods; playerName starts empty so a new instance can serialize.
/// </summary>
internal class OnePlayerStruct
{
	internal string playerName = "";
	internal uint playerDefineId;
	internal uint playerVipLevel;
	internal uint atktimes;
	internal uint hurt;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.playerName);
		w.Write(this.playerDefineId);
		w.Write(this.playerVipLevel);
		w.Write(this.atktimes);
		w.Write(this.hurt);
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
