/// <summary>
/// One treasure (法宝) in SC_InventoryFabaoList (6147).
/// </summary>
class InventoryFabao
{
	internal string	uuid = "";
	internal uint	defineid;	//法宝ID
	internal uint	level;		//强化等级
	internal uint	jllevel;	//精炼等级
	internal uint	exp;		//经验
	internal uint	totalexp;	//总经验
	internal uint	redlv;		//洗炼红装等级

	/// <summary>
	/// Writes the uuid string and then six uints. Deserialize reads the same order, so adding a
	/// field means inserting it at the same place in both methods.
	/// </summary>
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(defineid);
		w.Write(level);
		w.Write(jllevel);
		w.Write(exp);
		w.Write(totalexp);
		w.Write(redlv);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		defineid = r.ReadUInt();
		level = r.ReadUInt();
		jllevel = r.ReadUInt();
		exp = r.ReadUInt();
		totalexp = r.ReadUInt();
		redlv = r.ReadUInt();
	}
}
