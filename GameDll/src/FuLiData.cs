/// <summary>
/// One welfare-interest (福利来息) entry of SC_FuLiLaiXiData (5686): its id in fulilaixi.csv and the
/// times it can still be bought.
/// </summary>
internal class FuLiData
{
	internal uint id;
	internal uint num;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(num);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		num = r.ReadUInt();
	}
}
