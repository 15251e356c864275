/// <summary>
/// One recruiting pool of SC_XBBaseInfo (1286): the pool type, the item a draw uses, the diamond
/// cost of one and of ten draws, the server time the next free draw is ready (0 ready now) and the
/// free draws used of the day's maximum.
/// </summary>
internal class XBBaseInfo
{
	internal byte pooltype;
	internal uint itemid;
	internal uint num1;
	internal uint num10;
	internal uint cd;
	internal int maxcnt;
	internal int curcnt;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(pooltype);
		w.Write(itemid);
		w.Write(num1);
		w.Write(num10);
		w.Write(cd);
		w.Write(maxcnt);
		w.Write(curcnt);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		pooltype = r.ReadByte();
		itemid = r.ReadUInt();
		num1 = r.ReadUInt();
		num10 = r.ReadUInt();
		cd = r.ReadUInt();
		maxcnt = r.ReadInt();
		curcnt = r.ReadInt();
	}
}
