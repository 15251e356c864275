internal class JDXL_Eevent
{
	internal double time;
	internal int id;
	internal string playername = "";
	internal byte bdevent;
	internal uint defineid;
	internal uint num;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((double)this.time);
		w.Write((int)this.id);
		w.Write((string)this.playername);
		w.Write((byte)this.bdevent);
		w.Write((uint)this.defineid);
		w.Write((uint)this.num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.time = r.ReadDouble();
		this.id = r.ReadInt();
		this.playername = r.ReadString();
		this.bdevent = r.ReadByte();
		this.defineid = r.ReadUInt();
		this.num = r.ReadUInt();
	}
}
