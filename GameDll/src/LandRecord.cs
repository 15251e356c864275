/// <summary>
/// Holds a guid string followed by two bytes, in the order timetype then xltype, which is the
/// reverse of LandInfo's order.
/// </summary>
internal class LandRecord
{
	internal string guid = "";
	internal byte timetype;
	internal byte xltype;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.guid);
		w.Write(this.timetype);
		w.Write(this.xltype);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.guid = r.ReadString();
		this.timetype = r.ReadByte();
		this.xltype = r.ReadByte();
	}
}
