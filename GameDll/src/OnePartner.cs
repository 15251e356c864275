/*
 * Writes the partner's thirteen fixed fields first, ending with four float rates, then equiplist
 * and yflist, each as a uint count followed by its entries. OneEquip entries serialize themselves,
 * while yflist entries are plain uints, so the reader must know each list's element layout in
 * advance. Both methods share this order, and Deserialize appends to whatever the lists already
 * hold.
 */
using System.Collections.Generic;

/// <summary>
/// One partner of a looked-at player (SC_LookPlayer 778 and the cross-server look data): its
/// levels, attributes, worn pieces and active bonds.
/// </summary>
class OnePartner
{
	internal uint	defineid;		//伙伴ID
	internal int	level;			//等级
	internal int	tplevel;		//突破等级
	internal int	jxlevel;		//觉醒等级
	internal uint	upcolorlevel;	//升色等级
	internal uint	maxhp;
	internal uint	atk;
	internal uint	def;
	internal uint	mdef;
	/// <summary>
	/// These four rates travel as floats, read with ReadFloat, unlike the uint stats before them.
	/// </summary>
	internal float	crichance;
	internal float	anticrichance;
	internal float	hit;
	internal float	dodge;
	internal List<OneEquip> equiplist = new List<OneEquip>();	//装备
	internal List<uint> yflist = new List<uint>();				//已激活缘分

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(level);
		w.Write(tplevel);
		w.Write(jxlevel);
		w.Write(upcolorlevel);
		w.Write(maxhp);
		w.Write(atk);
		w.Write(def);
		w.Write(mdef);
		w.Write(crichance);
		w.Write(anticrichance);
		w.Write(hit);
		w.Write(dodge);
		w.Write((uint)equiplist.Count);
		foreach (OneEquip tmpVal in equiplist)
		{
			tmpVal.Serialize(w);
		}
		w.Write((uint)yflist.Count);
		foreach (uint tmpVal in yflist)
		{
			w.Write(tmpVal);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		level = r.ReadInt();
		tplevel = r.ReadInt();
		jxlevel = r.ReadInt();
		upcolorlevel = r.ReadUInt();
		maxhp = r.ReadUInt();
		atk = r.ReadUInt();
		def = r.ReadUInt();
		mdef = r.ReadUInt();
		crichance = r.ReadFloat();
		anticrichance = r.ReadFloat();
		hit = r.ReadFloat();
		dodge = r.ReadFloat();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			OneEquip tmpVal = new OneEquip();
			tmpVal.Deserialize(r);
			equiplist.Add(tmpVal);
		}
		// The same count variable is reused for yflist; a count of 0 skips the loop.
		count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			yflist.Add(r.ReadUInt());
		}
	}
}
