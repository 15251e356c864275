/// <summary>
/// One biography (handbook) entry: its config id, its page type (1 or 2) and its state
/// (0 locked, 1 lit but not claimed, 2 claimed).
/// </summary>
internal class ManualData
{
	internal uint defineid;
	internal int mType;
	internal int show;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(mType);
		w.Write(show);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		mType = r.ReadInt();
		show = r.ReadInt();
	}
}
