/// <summary>
/// One piece worn by a partner of another player (OnePartner.equiplist): equipment or treasure.
/// </summary>
class OneEquip
{
	internal uint	defineid;	//装备或法宝ID
	internal uint	level;		//强化等级
	internal uint	jllevel;	//精炼等级

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(level);
		w.Write(jllevel);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		level = r.ReadUInt();
		jllevel = r.ReadUInt();
	}
}
