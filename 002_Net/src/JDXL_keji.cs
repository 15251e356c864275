internal class JDXL_keji
{
	internal uint defineid;
	internal uint level;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.defineid);
		w.Write((uint)this.level);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.level = r.ReadUInt();
	}
}
