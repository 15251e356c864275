/*
 * Defines message classes that map their fields to and from a GaldevioPacket, each fixing its
 * command code through the ISerializePacket base constructor. An object is either filled in and
 * handed to Network.Send, which calls Serialize, or built from a received packet by the
 * constructor that calls Deserialize at once. Serialize and Deserialize visit the same fields in
 * the same order, and that order is the wire layout. Lists go out as a UInt32 count followed by
 * each element, with nested types writing themselves through their own Serialize. Reordering
 * fields on one side only breaks every later field of that message.
 */
using System;
using System.Collections.Generic;
 
/// <summary>
/// Command 0x2400 carries usedzfid, then a count and that many ZhenFaInfo records. Two records
/// produce usedzfid, the count 2, then record one and record two.
/// </summary>
class SC_ZFList : ISerializePacket
{
	internal UInt32 usedzfid = new UInt32(); 
	internal List<ZhenFaInfo> zflist = new List<ZhenFaInfo>(); 
	internal SC_ZFList():base(0x2400){}
	/// <summary>
	/// Deserialize reads fields one after another from r, so r must not have been read past this
	/// message's first field.
	/// </summary>
	internal SC_ZFList(GaldevioPacket r):base(0x2400){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(usedzfid);
		w.Write((UInt32)zflist.Count);
		foreach(ZhenFaInfo d in zflist)
		{
			d.Serialize(w);
		}
	}
	/// <summary>
	/// Appends to zflist without clearing it, so it expects a fresh instance, as both constructors
	/// give.
	/// </summary>
	override internal void Deserialize(GaldevioPacket r)
	{
		usedzfid = r.ReadUInt();
		UInt32 zflistCount = r.ReadUInt();
		// The count is taken from the packet, and each iteration reads one record further along.
		for (UInt32 i = 0; i < zflistCount; ++i)
		{
			ZhenFaInfo zflistAdd = new ZhenFaInfo(); 
			zflistAdd.Deserialize(r);
			zflist.Add(zflistAdd);
		}
	}
}

/// <summary>
/// Command 0x2401 carries only zfid.
/// </summary>
class CS_Activate : ISerializePacket
{
	internal UInt32 zfid = new UInt32(); 
	internal CS_Activate():base(0x2401){}
	internal CS_Activate(GaldevioPacket r):base(0x2401){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(zfid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		zfid = r.ReadUInt();
	}
}

/// <summary>
/// Command 0x2402 has a one-byte errcode before the nested ZhenFaInfo; zfinfo is created up front
/// so Deserialize can fill it in place.
/// </summary>
class SC_ActivateRet : ISerializePacket
{
	internal byte errcode = new byte(); 
	internal ZhenFaInfo zfinfo = new ZhenFaInfo(); 
	internal SC_ActivateRet():base(0x2402){}
	internal SC_ActivateRet(GaldevioPacket r):base(0x2402){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(errcode);
		zfinfo.Serialize(w);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		errcode = r.ReadByte();
		zfinfo.Deserialize(r);
	}
}

/// <summary>
/// Command 0x2403 has the same layout as 0x2401, a single UInt32 zfid.
/// </summary>
class CS_UseOneZF : ISerializePacket
{
	internal UInt32 zfid = new UInt32(); 
	internal CS_UseOneZF():base(0x2403){}
	internal CS_UseOneZF(GaldevioPacket r):base(0x2403){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(zfid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		zfid = r.ReadUInt();
	}
}

/// <summary>
/// Command 0x2404 is an errcode byte followed by zfid.
/// </summary>
class SC_UseOneZFRet : ISerializePacket
{
	internal byte errcode = new byte(); 
	internal UInt32 zfid = new UInt32(); 
	internal SC_UseOneZFRet():base(0x2404){}
	internal SC_UseOneZFRet(GaldevioPacket r):base(0x2404){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(errcode);
		w.Write(zfid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		errcode = r.ReadByte();
		zfid = r.ReadUInt();
	}
}

/// <summary>
/// Command 0x2405 is zfid then a one-byte level, so the level range is 0 to 255.
/// </summary>
class CS_UpLevelZF : ISerializePacket
{
	internal UInt32 zfid = new UInt32(); 
	internal byte zflevel = new byte(); 
	internal CS_UpLevelZF():base(0x2405){}
	internal CS_UpLevelZF(GaldevioPacket r):base(0x2405){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(zfid);
		w.Write(zflevel);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		zfid = r.ReadUInt();
		zflevel = r.ReadByte();
	}
}

/// <summary>
/// Command 0x2406 is errcode, zfid and zflevel, in that order.
/// </summary>
class SC_UpLevelZFRet : ISerializePacket
{
	internal byte errcode = new byte(); 
	internal UInt32 zfid = new UInt32(); 
	internal byte zflevel = new byte(); 
	internal SC_UpLevelZFRet():base(0x2406){}
	internal SC_UpLevelZFRet(GaldevioPacket r):base(0x2406){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(errcode);
		w.Write(zfid);
		w.Write(zflevel);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		errcode = r.ReadByte();
		zfid = r.ReadUInt();
		zflevel = r.ReadByte();
	}
}

/// <summary>
/// Command 0x700 is only a counted list of stPlayerMoneyModify records; an empty list is the count
/// 0 alone.
/// </summary>
class SC_PlayerMoney : ISerializePacket
{
	internal List<stPlayerMoneyModify> list = new List<stPlayerMoneyModify>(); 
	internal SC_PlayerMoney():base(0x700){}
	internal SC_PlayerMoney(GaldevioPacket r):base(0x700){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write((UInt32)list.Count);
		foreach(stPlayerMoneyModify d in list)
		{
			d.Serialize(w);
		}
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		UInt32 listCount = r.ReadUInt();
		for (UInt32 i = 0; i < listCount; ++i)
		{
			stPlayerMoneyModify listAdd = new stPlayerMoneyModify(); 
			listAdd.Deserialize(r);
			list.Add(listAdd);
		}
	}
}

/// <summary>
/// Command 0x701 sends mtype unsigned and change as a signed int, so a decrease travels as a
/// negative value.
/// </summary>
class SC_PlayerMoneyModify : ISerializePacket
{
	internal UInt32 mtype = new UInt32(); 
	internal int change = new int(); 
	internal SC_PlayerMoneyModify():base(0x701){}
	internal SC_PlayerMoneyModify(GaldevioPacket r):base(0x701){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(mtype);
		w.Write(change);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		mtype = r.ReadUInt();
		change = r.ReadInt();
	}
}

/// <summary>
/// Command 0x702 puts the operate string first, then the counted AutoIncValue list; the string
/// encoding is whatever GaldevioPacket uses for strings.
/// </summary>
class SC_PlayerAutoInc : ISerializePacket
{
	internal string operate = ""; 
	internal List<AutoIncValue> AutoIncList = new List<AutoIncValue>(); 
	internal SC_PlayerAutoInc():base(0x702){}
	internal SC_PlayerAutoInc(GaldevioPacket r):base(0x702){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		w.Write((UInt32)AutoIncList.Count);
		foreach(AutoIncValue d in AutoIncList)
		{
			d.Serialize(w);
		}
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		UInt32 AutoIncListCount = r.ReadUInt();
		for (UInt32 i = 0; i < AutoIncListCount; ++i)
		{
			AutoIncValue AutoIncListAdd = new AutoIncValue(); 
			AutoIncListAdd.Deserialize(r);
			AutoIncList.Add(AutoIncListAdd);
		}
	}
}

/// <summary>
/// Command 0x703 is the largest layout here: sgz, usedress, counted partners, counted backpartners
/// strings, counted dresslist, counted buzhen ids, then fightpet. Each list carries its own count,
/// so an empty list still takes a count field.
/// </summary>
class SC_PlayerFormation : ISerializePacket
{
	internal UInt32 sgz = new UInt32(); 
	internal UInt32 usedress = new UInt32(); 
	internal List<FormationOnePartner> partners = new List<FormationOnePartner>(); 
	internal List<string> backpartners = new List<string>(); 
	internal List<stDressData> dresslist = new List<stDressData>(); 
	internal List<UInt32> buzhen = new List<UInt32>(); 
	internal string fightpet = ""; 
	internal SC_PlayerFormation():base(0x703){}
	internal SC_PlayerFormation(GaldevioPacket r):base(0x703){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(sgz);
		w.Write(usedress);
		w.Write((UInt32)partners.Count);
		foreach(FormationOnePartner d in partners)
		{
			d.Serialize(w);
		}
		w.Write((UInt32)backpartners.Count);
		foreach(string d in backpartners)
		{
			w.Write(d);
		}
		w.Write((UInt32)dresslist.Count);
		foreach(stDressData d in dresslist)
		{
			d.Serialize(w);
		}
		w.Write((UInt32)buzhen.Count);
		foreach(UInt32 d in buzhen)
		{
			w.Write(d);
		}
		w.Write(fightpet);
	}
	/// <summary>
	/// Reads in exactly the Serialize order. Every list is appended to, so only a fresh instance
	/// holds just this packet's contents.
	/// </summary>
	override internal void Deserialize(GaldevioPacket r)
	{
		sgz = r.ReadUInt();
		usedress = r.ReadUInt();
		UInt32 partnersCount = r.ReadUInt();
		for (UInt32 i = 0; i < partnersCount; ++i)
		{
			FormationOnePartner partnersAdd = new FormationOnePartner(); 
			partnersAdd.Deserialize(r);
			partners.Add(partnersAdd);
		}
		UInt32 backpartnersCount = r.ReadUInt();
		for (UInt32 i = 0; i < backpartnersCount; ++i)
		{
			string backpartnersAdd = ""; 
			backpartnersAdd = r.ReadString();
			backpartners.Add(backpartnersAdd);
		}
		UInt32 dresslistCount = r.ReadUInt();
		for (UInt32 i = 0; i < dresslistCount; ++i)
		{
			stDressData dresslistAdd = new stDressData(); 
			dresslistAdd.Deserialize(r);
			dresslist.Add(dresslistAdd);
		}
		UInt32 buzhenCount = r.ReadUInt();
		for (UInt32 i = 0; i < buzhenCount; ++i)
		{
			UInt32 buzhenAdd = new UInt32(); 
			buzhenAdd = r.ReadUInt();
			buzhen.Add(buzhenAdd);
		}
		fightpet = r.ReadString();
	}
}

/// <summary>
/// Command 0x704 is partnerpos, mtype, uuid, operate.
/// </summary>
class SC_PlayerFormationOneChange : ISerializePacket
{
	internal UInt32 partnerpos = new UInt32(); 
	internal UInt32 mtype = new UInt32(); 
	internal string uuid = ""; 
	internal string operate = ""; 
	internal SC_PlayerFormationOneChange():base(0x704){}
	internal SC_PlayerFormationOneChange(GaldevioPacket r):base(0x704){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(partnerpos);
		w.Write(mtype);
		w.Write(uuid);
		w.Write(operate);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		partnerpos = r.ReadUInt();
		mtype = r.ReadUInt();
		uuid = r.ReadString();
		operate = r.ReadString();
	}
}

/// <summary>
/// Command 0x705 puts operate first on the wire, unlike the field declarations and unlike 0x704.
/// Serialize and Deserialize agree, so only this order matters.
/// </summary>
class CS_FormationOperatePacket : ISerializePacket
{
	internal UInt32 partnerpos = new UInt32(); 
	internal UInt32 mtype = new UInt32(); 
	internal string operate = ""; 
	internal string uuid = ""; 
	internal CS_FormationOperatePacket():base(0x705){}
	internal CS_FormationOperatePacket(GaldevioPacket r):base(0x705){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		w.Write(partnerpos);
		w.Write(mtype);
		w.Write(uuid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		partnerpos = r.ReadUInt();
		mtype = r.ReadUInt();
		uuid = r.ReadString();
	}
}

/// <summary>
/// Command 0x706 is a single UInt32 sgzlevel.
/// </summary>
class SC_PlayerFormationSgzLevel : ISerializePacket
{
	internal UInt32 sgzlevel = new UInt32(); 
	internal SC_PlayerFormationSgzLevel():base(0x706){}
	internal SC_PlayerFormationSgzLevel(GaldevioPacket r):base(0x706){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(sgzlevel);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		sgzlevel = r.ReadUInt();
	}
}

/// <summary>
/// Command 0x707 is sgzlevel followed by selectpos.
/// </summary>
class CS_ForamtionUpSGZPacket : ISerializePacket
{
	internal UInt32 sgzlevel = new UInt32(); 
	internal UInt32 selectpos = new UInt32(); 
	internal CS_ForamtionUpSGZPacket():base(0x707){}
	internal CS_ForamtionUpSGZPacket(GaldevioPacket r):base(0x707){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(sgzlevel);
		w.Write(selectpos);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		sgzlevel = r.ReadUInt();
		selectpos = r.ReadUInt();
	}
}

/// <summary>
/// Commands 0x708, 0x709 and 0x70A share one layout, a lone UInt32 dressid, and differ only in
/// their code.
/// </summary>
class CS_FormationUpDressPacket : ISerializePacket
{
	internal UInt32 dressid = new UInt32(); 
	internal CS_FormationUpDressPacket():base(0x708){}
	internal CS_FormationUpDressPacket(GaldevioPacket r):base(0x708){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(dressid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		dressid = r.ReadUInt();
	}
}

class SC_FormationUpDressPacket : ISerializePacket
{
	internal UInt32 dressid = new UInt32(); 
	internal SC_FormationUpDressPacket():base(0x709){}
	internal SC_FormationUpDressPacket(GaldevioPacket r):base(0x709){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(dressid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		dressid = r.ReadUInt();
	}
}

class SC_FormationAddDressPacket : ISerializePacket
{
	internal UInt32 dressid = new UInt32(); 
	internal SC_FormationAddDressPacket():base(0x70A){}
	internal SC_FormationAddDressPacket(GaldevioPacket r):base(0x70A){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(dressid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		dressid = r.ReadUInt();
	}
}

/// <summary>
/// Command 0x70B is a single dressid.
/// </summary>
class CS_FormationQhDress : ISerializePacket
{
	internal UInt32 dressid = new UInt32(); 
	internal CS_FormationQhDress():base(0x70B){}
	internal CS_FormationQhDress(GaldevioPacket r):base(0x70B){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(dressid);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		dressid = r.ReadUInt();
	}
}

/// <summary>
/// Command 0x70C is an error byte and dressid, then level as a two-byte UInt16 read with
/// ReadUShort.
/// </summary>
class SC_FormationQhDressRet : ISerializePacket
{
	internal byte error = new byte(); 
	internal UInt32 dressid = new UInt32(); 
	internal UInt16 level = new UInt16(); 
	internal SC_FormationQhDressRet():base(0x70C){}
	internal SC_FormationQhDressRet(GaldevioPacket r):base(0x70C){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(error);
		w.Write(dressid);
		w.Write(level);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		error = r.ReadByte();
		dressid = r.ReadUInt();
		level = r.ReadUShort();
	}
}

/// <summary>
/// Command 0x70D is dressid followed by a one-byte operate.
/// </summary>
class CS_FormationHyDress : ISerializePacket
{
	internal UInt32 dressid = new UInt32(); 
	internal byte operate = new byte(); 
	internal CS_FormationHyDress():base(0x70D){}
	internal CS_FormationHyDress(GaldevioPacket r):base(0x70D){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(dressid);
		w.Write(operate);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		dressid = r.ReadUInt();
		operate = r.ReadByte();
	}
}

/// <summary>
/// Command 0x70E has six fields. Here level is a single byte, unlike the UInt16 level of 0x70C, so
/// the two layouts cannot share reading code.
/// </summary>
class SC_FormationHyDressRet : ISerializePacket
{
	internal byte error = new byte(); 
	internal UInt32 dressid = new UInt32(); 
	internal byte level = new byte(); 
	internal UInt32 getbind = new UInt32(); 
	internal UInt32 getitem = new UInt32(); 
	internal byte operate = new byte(); 
	internal SC_FormationHyDressRet():base(0x70E){}
	internal SC_FormationHyDressRet(GaldevioPacket r):base(0x70E){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(error);
		w.Write(dressid);
		w.Write(level);
		w.Write(getbind);
		w.Write(getitem);
		w.Write(operate);
	}
	override internal void Deserialize(GaldevioPacket r)
	{
		error = r.ReadByte();
		dressid = r.ReadUInt();
		level = r.ReadByte();
		getbind = r.ReadUInt();
		getitem = r.ReadUInt();
		operate = r.ReadByte();
	}
}

/// <summary>
/// Command 0x70F is an operate string followed by a counted list of OneComData.
/// </summary>
class SC_PlayerComData : ISerializePacket
{
	internal string operate = ""; 
	internal List<OneComData> datalist = new List<OneComData>(); 
	internal SC_PlayerComData():base(0x70F){}
	internal SC_PlayerComData(GaldevioPacket r):base(0x70F){Deserialize(r);}
	override internal void Serialize(GaldevioPacket w)
	{
		w.Write(operate);
		w.Write((UInt32)datalist.Count);
		foreach(OneComData d in datalist)
		{
			d.Serialize(w);
		}
	}
	/// <summary>
	/// Appends to datalist like the other list messages, so it relies on a freshly built instance.
	/// </summary>
	override internal void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		UInt32 datalistCount = r.ReadUInt();
		for (UInt32 i = 0; i < datalistCount; ++i)
		{
			OneComData datalistAdd = new OneComData(); 
			datalistAdd.Deserialize(r);
			datalist.Add(datalistAdd);
		}
	}
}
