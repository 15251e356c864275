/// <summary>
/// One goal of the 7-day (5632) and 14-day (5720) events: its day and tab, the goal id in day7.csv,
/// its state (show: 1 go, 2 can claim, 3 claimed, ...) and the progress made.
/// </summary>
internal class Day7DataItem
{
	internal byte day;
	internal byte tabno;
	internal uint defineid;
	internal uint show;
	internal uint process;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(day);
		w.Write(tabno);
		w.Write(defineid);
		w.Write(show);
		w.Write(process);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		day = r.ReadByte();
		tabno = r.ReadByte();
		defineid = r.ReadUInt();
		show = r.ReadUInt();
		process = r.ReadUInt();
	}
}
