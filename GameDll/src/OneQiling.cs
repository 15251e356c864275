/// <summary>
/// One spirit weapon (器灵) of a looked-at player (SC_LookPlayer 778): id, strengthen level and
/// temper level.
/// </summary>
class OneQiling
{
	internal uint	qlid;		//器灵ID
	internal uint	level;		//强化等级
	internal uint	cllevel;	//淬炼等级

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(qlid);
		w.Write(level);
		w.Write(cllevel);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		qlid = r.ReadUInt();
		level = r.ReadUInt();
		cllevel = r.ReadUInt();
	}
}
