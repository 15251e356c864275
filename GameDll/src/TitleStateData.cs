/// <summary>
/// One owned title (SC_GetTitleData 5120, SC_TitleOperate 5122): its id and when its use ends
/// (server time in seconds; 0 for a permanent title).
/// </summary>
internal class TitleStateData
{
	internal uint TitleID;
	internal uint UseEndTime;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.TitleID);
		w.Write(this.UseEndTime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.TitleID = r.ReadUInt();
		this.UseEndTime = r.ReadUInt();
	}
}
