/// <summary>
/// One card reward: item id and count as uints, then the random string, written and read in that
/// order.
/// </summary>
internal class Arena_CardReward
{
	internal uint defineid;
	internal uint count;
	internal string random = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.defineid);
		w.Write(this.count);
		w.Write(this.random);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.count = r.ReadUInt();
		this.random = r.ReadString();
	}
}
