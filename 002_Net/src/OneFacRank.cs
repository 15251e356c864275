internal class OneFacRank
{
	internal int iconid;
	internal string facName = "";
	internal string masName = "";
	internal uint facLevel;
	internal uint facNums;
	internal uint findupid;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((int)this.iconid);
		w.Write((string)this.facName);
		w.Write((string)this.masName);
		w.Write((uint)this.facLevel);
		w.Write((uint)this.facNums);
		w.Write((uint)this.findupid);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.iconid = r.ReadInt();
		this.facName = r.ReadString();
		this.masName = r.ReadString();
		this.facLevel = r.ReadUInt();
		this.facNums = r.ReadUInt();
		this.findupid = r.ReadUInt();
	}
}
