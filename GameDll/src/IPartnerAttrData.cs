/// <summary>
/// A partner's computed attributes, sent inside InventoryPartner (6145) and SC_UpdateParterAttr (6182).
/// </summary>
class IPartnerAttrData
{
	/// <summary>
	/// Four uint stats come first on the wire, then twelve floats. Serialize and Deserialize must
	/// keep this same field order, because the packet carries no field tags.
	/// </summary>
	internal uint	maxhp;			//生命
	internal uint	atk;			//攻击
	internal uint	def;			//物防
	internal uint	mdef;			//法防
	internal float	hurtsub;		//免伤
	internal float	hurtadd;		//加伤
	internal float	crichance;		//暴击
	internal float	anticrichance;	//抗暴
	internal float	hit;			//命中
	internal float	dodge;			//闪避
	internal float	pvpdamadd;		//PVP加伤
	internal float	pvpdamsub;		//PVP减伤
	internal float	damaddshan;
	internal float	damadde;
	internal float	damaddzhongli;
	internal float	damaddshou;

	/// <summary>
	/// Writes the sixteen fields in declaration order. When InventoryPartner.Serialize calls this,
	/// the fields land right after that partner's upcolorlevel.
	/// </summary>
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(maxhp);
		w.Write(atk);
		w.Write(def);
		w.Write(mdef);
		w.Write(hurtsub);
		w.Write(hurtadd);
		w.Write(crichance);
		w.Write(anticrichance);
		w.Write(hit);
		w.Write(dodge);
		w.Write(pvpdamadd);
		w.Write(pvpdamsub);
		w.Write(damaddshan);
		w.Write(damadde);
		w.Write(damaddzhongli);
		w.Write(damaddshou);
	}

	/// <summary>
	/// Reads each field with the width it was written with: ReadUInt for the first four, ReadFloat
	/// after. Reading one field with the wrong width shifts every later field and everything that
	/// follows in the packet.
	/// </summary>
	internal void Deserialize(GaldevioPacket r)
	{
		maxhp = r.ReadUInt();
		atk = r.ReadUInt();
		def = r.ReadUInt();
		mdef = r.ReadUInt();
		hurtsub = r.ReadFloat();
		hurtadd = r.ReadFloat();
		crichance = r.ReadFloat();
		anticrichance = r.ReadFloat();
		hit = r.ReadFloat();
		dodge = r.ReadFloat();
		pvpdamadd = r.ReadFloat();
		pvpdamsub = r.ReadFloat();
		damaddshan = r.ReadFloat();
		damadde = r.ReadFloat();
		damaddzhongli = r.ReadFloat();
		damaddshou = r.ReadFloat();
	}
}
