/// <summary>
/// prayname, a uint praytype, a byte playercolor and a signed isdouble, in that order; isdouble
/// goes on the wire as an int, not a bool.
/// </summary>
internal class OnePrayLog
{
	internal string prayname = "";
	internal uint praytype;
	internal byte playercolor;
	internal int isdouble;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.prayname);
		w.Write(this.praytype);
		w.Write(this.playercolor);
		w.Write(this.isdouble);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.prayname = r.ReadString();
		this.praytype = r.ReadUInt();
		this.playercolor = r.ReadByte();
		this.isdouble = r.ReadInt();
	}
}
