/// <summary>
/// Twelve fields go through the packet positionally: memid and memname as strings, then ten uints
/// from memlevel to entertime. Serialize and Deserialize list them in the same order with no tags,
/// so any change to one list must be made to the other.
/// </summary>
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
		w.Write(this.memid);
		w.Write(this.memname);
		w.Write(this.memlevel);
		w.Write(this.memposition);
		w.Write(this.memviplev);
		w.Write(this.defineId);
		w.Write(this.dressId);
		w.Write(this.zdl);
		w.Write(this.jtgx);
		w.Write(this.dayjtgx);
		w.Write(this.offtime);
		w.Write(this.entertime);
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
