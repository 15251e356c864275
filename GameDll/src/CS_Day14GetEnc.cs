/// <summary>
/// Carries four values, day, tabno, defineid and wujiangno, which Serialize writes and Deserialize
/// reads in that same order; the constructor that takes a packet fills them by calling Deserialize
/// at once.
/// </summary>
internal class CS_Day14GetEnc : ISerializePacket 
{
	internal byte day;
	internal byte tabno;
	internal uint defineid;
	internal byte wujiangno;
	internal CS_Day14GetEnc ()
		: base (5721)
	{
	}
	
	internal CS_Day14GetEnc (GaldevioPacket r)
		: base (5721)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(day);
        w.Write(tabno);
        w.Write(defineid);
        w.Write(wujiangno);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		day=r.ReadByte();
		tabno=r.ReadByte();
		defineid=r.ReadUInt();
		wujiangno=r.ReadByte();
	}
}
