/// <summary>
/// One outfit in the outfit list reply (SC_GetDressList 1830): id, owned, worn, and advance level.
/// </summary>
internal class DressData
{
	internal uint defineid;
	internal bool beHave;	//是否拥有
	internal bool beUp;		//是否穿戴
	internal uint level;	//进阶等级
	internal void Serialize (GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(beHave);
		w.Write(beUp);
		w.Write(level);
	}
	internal void Deserialize (GaldevioPacket r)
	{
		defineid=r.ReadUInt();
		beHave=r.ReadBool();
		beUp=r.ReadBool();
		level=r.ReadUInt();
	}
}
