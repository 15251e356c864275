/// <summary>
/// Writes and reads three uint fields; Deserialize reads them in exactly the order Serialize writes
/// them.
/// </summary>
internal class TitlePanelopenData
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.defineid);
		w.Write(this.progressType);
		w.Write(this.val);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.progressType = r.ReadUInt();
		this.val = r.ReadUInt();
	}

	internal uint defineid;

	internal uint progressType;

	internal uint val;
}
