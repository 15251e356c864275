/// <summary>
/// Carries one land entry: three bytes, an int lefttime, a byte, the guid string, then two more
/// bytes. Deserialize reads this exact sequence, so a width change in one method must be mirrored
/// in the other.
/// </summary>
internal class LandInfo
{
	internal byte landid;
	internal byte open;
	internal byte gain;
	internal int lefttime;
	internal byte bd;
	internal string guid = "";
	internal byte xltype;
	internal byte timetype;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.landid);
		w.Write(this.open);
		w.Write(this.gain);
		w.Write(this.lefttime);
		w.Write(this.bd);
		w.Write(this.guid);
		w.Write(this.xltype);
		w.Write(this.timetype);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.landid = r.ReadByte();
		this.open = r.ReadByte();
		this.gain = r.ReadByte();
		this.lefttime = r.ReadInt();
		this.bd = r.ReadByte();
		this.guid = r.ReadString();
		this.xltype = r.ReadByte();
		this.timetype = r.ReadByte();
	}
}
