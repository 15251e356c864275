/*
 * Carries one partner over GaldevioPacket. Serialize writes uuid, the scalar stats, four uint
 * lists and upcolorlevel, then hands the same writer to IPartnerAttrData.Serialize, and
 * Deserialize reads everything back in that exact order. WriteList and ReadList hold the shared
 * list format, a uint count followed by the values, so all four lists are encoded the same way.
 */
using System.Collections.Generic;

/// <summary>
/// One partner in SC_InventoryPartnerList (6145).
/// </summary>
class InventoryPartner
{
	internal string	uuid = "";
	internal uint	defineid;			//伙伴ID
	internal uint	level;				//等级
	internal uint	curexp;				//当前经验
	internal byte	tplevel;			//突破等级
	internal uint	addatk;				//培养攻击
	internal uint	addphydef;			//培养物防
	internal uint	addmagicdef;		//培养法防
	internal uint	addhp;				//培养生命
	/// <summary>
	/// The four cache values are signed bytes, so each may be negative. They are written with the
	/// sbyte overload and read with ReadSByte, one byte each.
	/// </summary>
	internal sbyte	cacheAddatk;		//培养未确认值
	internal sbyte	cacheAddphydef;
	internal sbyte	cacheAddmagicdef;
	internal sbyte	cacheAddhp;
	internal byte	tmlevel;			//天命等级
	internal uint	tmskilllevel;		//天命技能等级
	internal uint	tmday;
	internal byte	jxlevel;			//觉醒等级
	internal uint	atkjx;
	internal uint	defjx;
	internal uint	mdefjx;
	internal uint	maxhpjx;
	internal List<uint> jxitems = new List<uint>();	//觉醒道具
	internal List<uint> yflist = new List<uint>();		//缘分
	internal List<uint> tmexplist = new List<uint>();
	internal List<uint> tmlist = new List<uint>();
	internal uint	upcolorlevel;		//觉醒(升色)等级
	/// <summary>
	/// Created together with the partner so Deserialize can fill it in place. Its fields are the
	/// last part of this partner's data in the packet.
	/// </summary>
	internal IPartnerAttrData attrData = new IPartnerAttrData();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(defineid);
		w.Write(level);
		w.Write(curexp);
		w.Write(tplevel);
		w.Write(addatk);
		w.Write(addphydef);
		w.Write(addmagicdef);
		w.Write(addhp);
		w.Write(cacheAddatk);
		w.Write(cacheAddphydef);
		w.Write(cacheAddmagicdef);
		w.Write(cacheAddhp);
		w.Write(tmlevel);
		w.Write(tmskilllevel);
		w.Write(tmday);
		w.Write(jxlevel);
		w.Write(atkjx);
		w.Write(defjx);
		w.Write(mdefjx);
		w.Write(maxhpjx);
		WriteList(w, jxitems);
		WriteList(w, yflist);
		WriteList(w, tmexplist);
		WriteList(w, tmlist);
		w.Write(upcolorlevel);
		attrData.Serialize(w);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		defineid = r.ReadUInt();
		level = r.ReadUInt();
		curexp = r.ReadUInt();
		tplevel = r.ReadByte();
		addatk = r.ReadUInt();
		addphydef = r.ReadUInt();
		addmagicdef = r.ReadUInt();
		addhp = r.ReadUInt();
		cacheAddatk = r.ReadSByte();
		cacheAddphydef = r.ReadSByte();
		cacheAddmagicdef = r.ReadSByte();
		cacheAddhp = r.ReadSByte();
		tmlevel = r.ReadByte();
		tmskilllevel = r.ReadUInt();
		tmday = r.ReadUInt();
		jxlevel = r.ReadByte();
		atkjx = r.ReadUInt();
		defjx = r.ReadUInt();
		mdefjx = r.ReadUInt();
		maxhpjx = r.ReadUInt();
		// The list order here is jxitems, yflist, tmexplist, tmlist, matching Serialize. Swapping
		// two calls would put one list's values into another.
		ReadList(r, jxitems);
		ReadList(r, yflist);
		ReadList(r, tmexplist);
		ReadList(r, tmlist);
		upcolorlevel = r.ReadUInt();
		attrData.Deserialize(r);
	}

	private static void WriteList(GaldevioPacket w, List<uint> list)
	{
		w.Write((uint)list.Count);
		foreach (uint tmpVal in list)
		{
			w.Write(tmpVal);
		}
	}

	/// <summary>
	/// Appends without clearing, so a list that already holds values keeps them. A count of 0 adds
	/// nothing.
	/// </summary>
	private static void ReadList(GaldevioPacket r, List<uint> list)
	{
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			list.Add(r.ReadUInt());
		}
	}
}
