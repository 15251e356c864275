/// <summary>
/// One self-refilling resource (PartnerAutoInc.EAutoIncType): its current amount and the seconds
/// until the next point.
/// </summary>
internal class AutoIncValue
{
	internal uint oritype;
	internal uint curcount;
	internal uint recovertime;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(oritype);
		w.Write(curcount);
		w.Write(recovertime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		oritype = r.ReadUInt();
		curcount = r.ReadUInt();
		recovertime = r.ReadUInt();
	}
}
