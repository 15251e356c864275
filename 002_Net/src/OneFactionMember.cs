internal class OneFactionMember
{
	internal string memid = "";
	internal string memname = "";
	internal uint memlevel;
	internal uint memposition;
	internal uint memviplev;
	internal uint defineId;
	internal uint dressId;
	internal uint zdl;
	internal uint jtgx;
	internal uint dayjtgx;
	internal uint offtime;
	internal uint entertime;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.memid);
		w.Write((string)this.memname);
		w.Write((uint)this.memlevel);
		w.Write((uint)this.memposition);
		w.Write((uint)this.memviplev);
		w.Write((uint)this.defineId);
		w.Write((uint)this.dressId);
		w.Write((uint)this.zdl);
		w.Write((uint)this.jtgx);
		w.Write((uint)this.dayjtgx);
		w.Write((uint)this.offtime);
		w.Write((uint)this.entertime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.memid = r.ReadString();
		this.memname = r.ReadString();
		this.memlevel = r.ReadUInt();
		this.memposition = r.ReadUInt();
		this.memviplev = r.ReadUInt();
		this.defineId = r.ReadUInt();
		this.dressId = r.ReadUInt();
		this.zdl = r.ReadUInt();
		this.jtgx = r.ReadUInt();
		this.dayjtgx = r.ReadUInt();
		this.offtime = r.ReadUInt();
		this.entertime = r.ReadUInt();
	}
}
