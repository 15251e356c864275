internal class Arena_CardReward
{
	internal uint defineid;
	internal uint count;
	internal string random = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.defineid);
		w.Write((uint)this.count);
		w.Write((string)this.random);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.count = r.ReadUInt();
		this.random = r.ReadString();
	}
}
