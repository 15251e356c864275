/*
 * Partner, sale and attribute-update message classes, each with a default constructor and one that
 * deserializes straight from a GaldevioPacket. Every Serialize writes its fields in the exact
 * order its Deserialize reads them, and that order often differs from the order the fields are
 * declared. Most messages lead with a uuid string, but the sale messages lead with soldtype or
 * ret, and SC_PartnerRedefine leads with err. Lists are written as a uint count followed by the
 * elements, and reading appends to the list the field initializer created.
 */
using System;
using System.Collections.Generic;

internal class CS_PartnerUpgrade : ISerializePacket
{
	internal uint num;

	internal string uuid = "";

	internal CS_PartnerUpgrade()
		: base(6164)
	{
	}

	internal CS_PartnerUpgrade(GaldevioPacket r)
		: base(6164)
	{
		Deserialize(r);
	}

	/// <summary>
	/// uuid goes first and num second, the reverse of how the fields are declared. The reader
	/// depends on the Write order, not on the declaration order.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(num);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		num = r.ReadUInt();
	}
}

internal class SC_PartnerUpgrade : ISerializePacket
{
	internal uint level;

	internal uint exp;

	internal string uuid = "";

	internal SC_PartnerUpgrade()
		: base(6165)
	{
	}

	internal SC_PartnerUpgrade(GaldevioPacket r)
		: base(6165)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// Reply layout is uuid, level, exp. Level and exp are both uints read with ReadUInt.
		w.Write(uuid);
		w.Write(level);
		w.Write(exp);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		level = r.ReadUInt();
		exp = r.ReadUInt();
	}
}

internal class CS_PartnerTupo : ISerializePacket
{
	internal string uuid = "";

	internal CS_PartnerTupo()
		: base(6166)
	{
	}

	internal CS_PartnerTupo(GaldevioPacket r)
		: base(6166)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
	}
}

internal class SC_PartnerTupo : ISerializePacket
{
	internal uint level;

	internal string uuid = "";

	internal SC_PartnerTupo()
		: base(6167)
	{
	}

	internal SC_PartnerTupo(GaldevioPacket r)
		: base(6167)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// Same uuid-first layout as CS_PartnerTupo, with one extra uint level after it.
		w.Write(uuid);
		w.Write(level);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		level = r.ReadUInt();
	}
}

/// <summary>
/// Mixes widths: a uuid string, then pytype as a byte and pytimes as a uint. ReadByte and ReadUInt
/// must stay paired with these field types, or every later field shifts.
/// </summary>
internal class CS_PartnerPeiyangRandom : ISerializePacket
{
	internal byte pytype;

	internal uint pytimes;

	internal string uuid = "";

	internal CS_PartnerPeiyangRandom()
		: base(6168)
	{
	}

	internal CS_PartnerPeiyangRandom(GaldevioPacket r)
		: base(6168)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(pytype);
		w.Write(pytimes);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		pytype = r.ReadByte();
		pytimes = r.ReadUInt();
	}
}

/// <summary>
/// The four stat fields are signed ints and use the int overload of Write and ReadInt, unlike the
/// uint fields elsewhere in this file. Changing their type means changing both the field and the
/// read call.
/// </summary>
internal class SC_PartnerPeiyangRandom : ISerializePacket
{
	internal int hp;

	internal int atk;

	internal int def;

	internal int mdef;

	internal string uuid = "";

	internal SC_PartnerPeiyangRandom()
		: base(6169)
	{
	}

	internal SC_PartnerPeiyangRandom(GaldevioPacket r)
		: base(6169)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(hp);
		w.Write(atk);
		w.Write(def);
		w.Write(mdef);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		hp = r.ReadInt();
		atk = r.ReadInt();
		def = r.ReadInt();
		mdef = r.ReadInt();
	}
}

internal class CS_PartnerPeiyangMakesure : ISerializePacket
{
	internal string uuid = "";

	internal CS_PartnerPeiyangMakesure()
		: base(6170)
	{
	}

	internal CS_PartnerPeiyangMakesure(GaldevioPacket r)
		: base(6170)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
	}
}

/// <summary>
/// Same shape as SC_PartnerPeiyangRandom: a uuid, then four signed int values in the order hp, atk,
/// def, mdef.
/// </summary>
internal class SC_PartnerPeiyangMakesure : ISerializePacket
{
	internal int addhp;

	internal int addatk;

	internal int adddef;

	internal int addmdef;

	internal string uuid = "";

	internal SC_PartnerPeiyangMakesure()
		: base(6171)
	{
	}

	internal SC_PartnerPeiyangMakesure(GaldevioPacket r)
		: base(6171)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(addhp);
		w.Write(addatk);
		w.Write(adddef);
		w.Write(addmdef);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		addhp = r.ReadInt();
		addatk = r.ReadInt();
		adddef = r.ReadInt();
		addmdef = r.ReadInt();
	}
}

internal class CS_PartnerTianming : ISerializePacket
{
	internal uint Type;

	internal string uuid = "";

	/// <summary>
	/// count is carried as a string, not as a number, and is sent between uuid and Type.
	/// </summary>
	internal string count = "";

	internal CS_PartnerTianming()
		: base(6172)
	{
	}

	internal CS_PartnerTianming(GaldevioPacket r)
		: base(6172)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// Type is declared first but written last, so the wire order is uuid, count, Type.
		w.Write(uuid);
		w.Write(count);
		w.Write(Type);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		count = r.ReadString();
		Type = r.ReadUInt();
	}
}

/// <summary>
/// Scalar fields come first, in the order uuid, tmlevel, shengji, tmday, tmskilllevel. After them
/// come tmexplist and tmlist, each as a uint count plus that many uints.
/// </summary>
internal class SC_PartnerTianming : ISerializePacket
{
	internal uint tmlevel;

	internal List<uint> tmexplist = new List<uint>();

	internal byte shengji;

	internal uint tmday;

	internal uint tmskilllevel;

	internal List<uint> tmlist = new List<uint>();

	internal string uuid = "";

	internal SC_PartnerTianming()
		: base(6173)
	{
	}

	internal SC_PartnerTianming(GaldevioPacket r)
		: base(6173)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(tmlevel);
		w.Write(shengji);
		w.Write(tmday);
		w.Write(tmskilllevel);
		// tmexplist is sent after all the scalars even though it is declared second. For example,
		// tmexplist {5, 9} with an empty tmlist adds the uints 2, 5, 9, 0 after tmskilllevel.
		w.Write((uint)tmexplist.Count);
		foreach (uint tmexp in tmexplist)
		{
			uint val = tmexp;
			w.Write(val);
		}
		w.Write((uint)tmlist.Count);
		foreach (uint tm in tmlist)
		{
			uint val2 = tm;
			w.Write(val2);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		tmlevel = r.ReadUInt();
		shengji = r.ReadByte();
		tmday = r.ReadUInt();
		tmskilllevel = r.ReadUInt();
		// Both loops append, so Deserialize relies on the empty lists from the field initializers.
		// The tmlist count can only be found after all expCount values have been read.
		uint expCount = r.ReadUInt();
		for (uint i = 0u; i < expCount; i++)
		{
			tmexplist.Add(r.ReadUInt());
		}
		uint tmCount = r.ReadUInt();
		for (uint j = 0u; j < tmCount; j++)
		{
			tmlist.Add(r.ReadUInt());
		}
	}
}

internal class CS_PartnerTmskill : ISerializePacket
{
	internal string uuid = "";

	internal CS_PartnerTmskill()
		: base(6174)
	{
	}

	internal CS_PartnerTmskill(GaldevioPacket r)
		: base(6174)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
	}
}

internal class SC_PartnerTmskill : ISerializePacket
{
	internal uint tmskilllevel;

	internal string uuid = "";

	internal SC_PartnerTmskill()
		: base(6175)
	{
	}

	internal SC_PartnerTmskill(GaldevioPacket r)
		: base(6175)
	{
		Deserialize(r);
	}

	/// <summary>
	/// Layout is uuid then tmskilllevel, matching the uuid-only CS_PartnerTmskill plus one uint.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(tmskilllevel);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		tmskilllevel = r.ReadUInt();
	}
}

internal class CS_PartnerAddJXItem : ISerializePacket
{
	internal uint jxitem;

	internal string uuid = "";

	internal CS_PartnerAddJXItem()
		: base(6176)
	{
	}

	internal CS_PartnerAddJXItem(GaldevioPacket r)
		: base(6176)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// uuid is written before jxitem, although jxitem is declared first.
		w.Write(uuid);
		w.Write(jxitem);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		jxitem = r.ReadUInt();
	}
}

internal class CS_PartnerJuexing : ISerializePacket
{
	internal string uuid = "";

	internal CS_PartnerJuexing()
		: base(6177)
	{
	}

	internal CS_PartnerJuexing(GaldevioPacket r)
		: base(6177)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
	}
}

internal class CS_PartnerYuanfen : ISerializePacket
{
	internal uint yfid;

	internal string uuid = "";

	internal CS_PartnerYuanfen()
		: base(6178)
	{
	}

	internal CS_PartnerYuanfen(GaldevioPacket r)
		: base(6178)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(yfid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		yfid = r.ReadUInt();
	}
}

internal class SC_PartnerYuanfen : ISerializePacket
{
	internal uint yfid;

	internal string uuid = "";

	internal SC_PartnerYuanfen()
		: base(6179)
	{
	}

	internal SC_PartnerYuanfen(GaldevioPacket r)
		: base(6179)
	{
		Deserialize(r);
	}

	/// <summary>
	/// Same layout as CS_PartnerYuanfen, uuid then yfid, under the next number.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(yfid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		yfid = r.ReadUInt();
	}
}

internal class CS_SoldItems : ISerializePacket
{
	internal byte soldtype;

	internal List<string> soldlist = new List<string>();

	internal CS_SoldItems()
		: base(6180)
	{
	}

	internal CS_SoldItems(GaldevioPacket r)
		: base(6180)
	{
		Deserialize(r);
	}

	/// <summary>
	/// soldtype is a single byte placed before the list. The list follows as a uint count and then
	/// each string.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(soldtype);
		w.Write((uint)soldlist.Count);
		foreach (string sold in soldlist)
		{
			w.Write(sold);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		soldtype = r.ReadByte();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i++)
		{
			soldlist.Add(r.ReadString());
		}
	}
}

/// <summary>
/// Uses the CS_SoldItems layout with a uint ret placed in front. For example, ret, soldtype and two
/// strings go out as ret, soldtype, 2, first, second.
/// </summary>
internal class SC_SoldItems : ISerializePacket
{
	internal uint ret;

	internal byte soldtype;

	internal List<string> soldlist = new List<string>();

	internal SC_SoldItems()
		: base(6181)
	{
	}

	internal SC_SoldItems(GaldevioPacket r)
		: base(6181)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(ret);
		w.Write(soldtype);
		w.Write((uint)soldlist.Count);
		foreach (string sold in soldlist)
		{
			w.Write(sold);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		ret = r.ReadUInt();
		soldtype = r.ReadByte();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i++)
		{
			soldlist.Add(r.ReadString());
		}
	}
}

internal class SC_UpdateParterAttr : ISerializePacket
{
	internal string uuid = "";

	/// <summary>
	/// The field initializer gives Deserialize an object to fill. Deserialize reads into this
	/// existing instance rather than creating a new one.
	/// </summary>
	internal IPartnerAttrData attrData = new IPartnerAttrData();

	internal SC_UpdateParterAttr()
		: base(6182)
	{
	}

	internal SC_UpdateParterAttr(GaldevioPacket r)
		: base(6182)
	{
		Deserialize(r);
	}

	/// <summary>
	/// attrData is written inline right after uuid, with no count or length prefix. The reader can
	/// only find its end by running IPartnerAttrData.Deserialize.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		attrData.Serialize(w);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		attrData.Deserialize(r);
	}
}

internal class SC_UpdateParterDefineID : ISerializePacket
{
	internal string uuid = "";

	internal uint defineID;

	internal SC_UpdateParterDefineID()
		: base(6183)
	{
	}

	internal SC_UpdateParterDefineID(GaldevioPacket r)
		: base(6183)
	{
		Deserialize(r);
	}

	/// <summary>
	/// Layout is uuid then the uint defineID.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(defineID);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		defineID = r.ReadUInt();
	}
}

internal class CS_PartnerRedefine : ISerializePacket
{
	internal string uuid = "";

	internal uint defineid;

	internal CS_PartnerRedefine()
		: base(6184)
	{
	}

	internal CS_PartnerRedefine(GaldevioPacket r)
		: base(6184)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(defineid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		defineid = r.ReadUInt();
	}
}

internal class SC_PartnerRedefine : ISerializePacket
{
	internal uint err;

	internal string uuid = "";

	internal uint defineid;

	internal SC_PartnerRedefine()
		: base(6185)
	{
	}

	internal SC_PartnerRedefine(GaldevioPacket r)
		: base(6185)
	{
		Deserialize(r);
	}

	/// <summary>
	/// Unlike most messages in this file, err comes first, before uuid and defineid.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(err);
		w.Write(uuid);
		w.Write(defineid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		err = r.ReadUInt();
		uuid = r.ReadString();
		defineid = r.ReadUInt();
	}
}
