/*
 * Defines one message class per protocol id, each built on ISerializePacket with a fixed number
 * passed to the base constructor and a matching Serialize/Deserialize pair that moves its fields
 * through a GaldevioPacket. The order of Write calls in Serialize is the wire layout, and
 * Deserialize must read the same fields in the same order and at the same widths, or every later
 * field in the message is read from the wrong offset. Lists go out as a uint count followed by
 * their elements, and nested record types write and read themselves in place. The constructor that
 * takes a packet calls Deserialize at once, so a received message is fully decoded when it is
 * constructed. Many messages have empty bodies and carry nothing beyond their id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Decodes the Star War dialog state: four scalar counters, then a counted list of stKFTargetItem,
/// then one stStarWarFighterLeft record. The wire order is current_stage, current_chestcount,
/// can_fightcount, can_resettimes, the list count, the list items, and finally fightercurrent.
/// </summary>
internal class SC_StarWarOpenDlg : ISerializePacket
{
	internal SC_StarWarOpenDlg() : base(2078) { }
	/// <summary>
	/// Field initializers run before this body, so fighterlist starts empty and fightercurrent
	/// already exists when Deserialize fills them. Deserialize only appends to the list, so calling
	/// it a second time on the same instance adds a second set of items.
	/// </summary>
	internal SC_StarWarOpenDlg(GaldevioPacket r) : base(2078) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(current_stage);
		w.Write(current_chestcount);
		w.Write(can_fightcount);
		w.Write(can_resettimes);
		// The count must come before the items because Deserialize reads the count first to know
		// how many records follow. For example, two fighters write the value 2, then two
		// stKFTargetItem records, then fightercurrent.
		w.Write((uint)fighterlist.Count);
		foreach(var item0 in fighterlist)
		{
			item0.Serialize(w);
		}
		// fightercurrent has no count or presence flag and is always written after the list. The
		// field initializer means it is never null unless code replaces it.
		fightercurrent.Serialize(w);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		current_stage = r.ReadUInt();
		current_chestcount = r.ReadUInt();
		can_fightcount = r.ReadUInt();
		// can_resettimes is read as a byte while the three counters before it are uints. Reading
		// it with a wider call would shift the list count and every record after it.
		can_resettimes = r.ReadByte();
		// A count of zero skips the loop and leaves the list empty. Decoding then goes straight on
		// to fightercurrent.
		uint count1 = r.ReadUInt();
		for(uint i = 0; i < count1; i++)
		{
			stKFTargetItem newItem = new stKFTargetItem();
			newItem.Deserialize(r);
			fighterlist.Add(newItem);
		}
		// Fills the existing fightercurrent object in place rather than creating a new one.
		fightercurrent.Deserialize(r);
	}

	internal uint current_stage;
	internal uint current_chestcount;
	internal uint can_fightcount;
	internal byte can_resettimes;
	internal List<stKFTargetItem> fighterlist = new List<stKFTargetItem>();
	internal stStarWarFighterLeft fightercurrent = new stStarWarFighterLeft();
};

/// <summary>
/// The body is empty, so this message carries only its id.
/// </summary>
internal class CS_StarWarReset : ISerializePacket
{
	internal CS_StarWarReset() : base(2079) { }
	internal CS_StarWarReset(GaldevioPacket r) : base(2079) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// index travels as a single byte, which limits it to values from 0 to 255.
/// </summary>
internal class CS_StarWarAttack : ISerializePacket
{
	internal CS_StarWarAttack() : base(2081) { }
	internal CS_StarWarAttack(GaldevioPacket r) : base(2081) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(index);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		index = r.ReadByte();
	}

	internal byte index;
};

/// <summary>
/// The layout is winflag (byte), index (byte), then wh (uint), and Deserialize reads them back in
/// that order.
/// </summary>
internal class SC_StarWarBattleEnd : ISerializePacket
{
	internal SC_StarWarBattleEnd() : base(2082) { }
	internal SC_StarWarBattleEnd(GaldevioPacket r) : base(2082) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(winflag);
		w.Write(index);
		w.Write(wh);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		winflag = r.ReadByte();
		index = r.ReadByte();
		wh = r.ReadUInt();
	}

	internal byte winflag;
	internal byte index;
	internal uint wh;
};

internal class CS_StarWarOpenChest : ISerializePacket
{
	internal CS_StarWarOpenChest() : base(2083) { }
	internal CS_StarWarOpenChest(GaldevioPacket r) : base(2083) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// timeleft is written before index, and both are single bytes.
/// </summary>
internal class SC_StarWarOpenChest : ISerializePacket
{
	internal SC_StarWarOpenChest() : base(2084) { }
	internal SC_StarWarOpenChest(GaldevioPacket r) : base(2084) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(timeleft);
		w.Write(index);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		timeleft = r.ReadByte();
		index = r.ReadByte();
	}

	internal byte timeleft;
	internal byte index;
};

internal class CS_StarWarGetSort : ISerializePacket
{
	internal CS_StarWarGetSort() : base(2085) { }
	internal CS_StarWarGetSort(GaldevioPacket r) : base(2085) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// Carries only a counted list of stKFSortPlayerData records; a count of zero yields an empty
/// ranking list.
/// </summary>
internal class SC_StarWarGetSort : ISerializePacket
{
	internal SC_StarWarGetSort() : base(2086) { }
	internal SC_StarWarGetSort(GaldevioPacket r) : base(2086) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)list.Count);
		foreach(var item0 in list)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count0 = r.ReadUInt();
		for(uint i = 0; i < count0; i++)
		{
			stKFSortPlayerData newItem = new stKFSortPlayerData();
			newItem.Deserialize(r);
			list.Add(newItem);
		}
	}

	internal List<stKFSortPlayerData> list = new List<stKFSortPlayerData>();
};

internal class CS_FormationActInfo : ISerializePacket
{
	internal CS_FormationActInfo() : base(2087) { }
	internal CS_FormationActInfo(GaldevioPacket r) : base(2087) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// Describes the formation activity state as a block of scalars, then two independently counted
/// lists, then a final uint. The order is monsterIndex, monsterStatus, monsterId, shopOpen,
/// luckyTodayTimes, luckyFreeTimes, luckyTimes, luckyItemList, luckyChestStatus, and fights.
/// </summary>
internal class SC_FormationActInfo : ISerializePacket
{
	internal SC_FormationActInfo() : base(2088) { }
	internal SC_FormationActInfo(GaldevioPacket r) : base(2088) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(monsterIndex);
		w.Write(monsterStatus);
		w.Write(monsterId);
		w.Write(shopOpen);
		w.Write(luckyTodayTimes);
		w.Write(luckyFreeTimes);
		w.Write(luckyTimes);
		// Each list carries its own count, so the lengths are independent. For example, three
		// items and two chest entries give 3, three uints, 2, two bytes, and then fights.
		w.Write((uint)luckyItemList.Count);
		foreach(var item0 in luckyItemList)
		{
			// The Write overload is chosen by the element's compile-time type, so each
			// luckyItemList entry goes out as a uint to match ReadUInt below.
			w.Write(item0);
		}
		w.Write((uint)luckyChestStatus.Count);
		foreach(var item0 in luckyChestStatus)
		{
			// These elements are bytes, so each chest status takes the byte-width Write and must
			// be read back with ReadByte.
			w.Write(item0);
		}
		// fights comes after both variable-length lists, so a reader only reaches it after
		// consuming exactly count1 uints and count2 bytes.
		w.Write(fights);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		monsterIndex = r.ReadByte();
		monsterStatus = r.ReadByte();
		monsterId = r.ReadUInt();
		// shopOpen is read as a bool, while other flags in this message are bytes. Its width
		// depends on how GaldevioPacket encodes bool.
		shopOpen = r.ReadBool();
		luckyTodayTimes = r.ReadUInt();
		// luckyFreeTimes is a byte, set between two uint fields, so its width must stay in step on
		// both sides.
		luckyFreeTimes = r.ReadByte();
		luckyTimes = r.ReadUInt();
		uint count1 = r.ReadUInt();
		for(uint i = 0; i < count1; i++)
		{
			luckyItemList.Add(r.ReadUInt());
		}
		uint count2 = r.ReadUInt();
		for(uint i = 0; i < count2; i++)
		{
			luckyChestStatus.Add(r.ReadByte());
		}
		fights = r.ReadUInt();
	}

	internal byte monsterIndex;
	internal byte monsterStatus;
	internal uint monsterId;
	internal bool shopOpen;
	internal uint luckyTodayTimes;
	internal byte luckyFreeTimes;
	internal uint luckyTimes;
	internal List<uint> luckyItemList = new List<uint>();
	internal List<byte> luckyChestStatus = new List<byte>();
	internal uint fights;
};

internal class CS_FormationActAtk : ISerializePacket
{
	internal CS_FormationActAtk() : base(2089) { }
	internal CS_FormationActAtk(GaldevioPacket r) : base(2089) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// Carries a single bool result, read with ReadBool to match the bool Write overload.
/// </summary>
internal class SC_FormationActAtkEnd : ISerializePacket
{
	internal SC_FormationActAtkEnd() : base(2090) { }
	internal SC_FormationActAtkEnd(GaldevioPacket r) : base(2090) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(win);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		win = r.ReadBool();
	}

	internal bool win;
};

internal class CS_FormationActLucky : ISerializePacket
{
	internal CS_FormationActLucky() : base(2091) { }
	internal CS_FormationActLucky(GaldevioPacket r) : base(2091) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// Two bytes, error followed by result.
/// </summary>
internal class SC_FormationActLucky : ISerializePacket
{
	internal SC_FormationActLucky() : base(2092) { }
	internal SC_FormationActLucky(GaldevioPacket r) : base(2092) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(error);
		w.Write(result);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		error = r.ReadByte();
		result = r.ReadByte();
	}

	internal byte error;
	internal byte result;
};

internal class CS_FormationActLuckyChest : ISerializePacket
{
	internal CS_FormationActLuckyChest() : base(2093) { }
	internal CS_FormationActLuckyChest(GaldevioPacket r) : base(2093) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(index);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		index = r.ReadByte();
	}

	internal byte index;
};

/// <summary>
/// Same two-byte layout as the lucky draw reply but under a different id, so only the id
/// distinguishes the two messages on the wire.
/// </summary>
internal class SC_FormationActLuckyChest : ISerializePacket
{
	internal SC_FormationActLuckyChest() : base(2094) { }
	internal SC_FormationActLuckyChest(GaldevioPacket r) : base(2094) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(error);
		w.Write(result);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		error = r.ReadByte();
		result = r.ReadByte();
	}

	internal byte error;
	internal byte result;
};

/// <summary>
/// The field is named List, the same name as the generic type, so List.Count and List.Add inside
/// the methods refer to this field. The generic List&lt;JDXL_keji&gt; in the declaration still
/// resolves to the collection type.
/// </summary>
internal class SC_Jdxl_kejiList : ISerializePacket
{
	internal SC_Jdxl_kejiList() : base(2095) { }
	internal SC_Jdxl_kejiList(GaldevioPacket r) : base(2095) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)List.Count);
		foreach(var item0 in List)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count0 = r.ReadUInt();
		for(uint i = 0; i < count0; i++)
		{
			JDXL_keji newItem = new JDXL_keji();
			newItem.Deserialize(r);
			List.Add(newItem);
		}
	}

	internal List<JDXL_keji> List = new List<JDXL_keji>();
};

/// <summary>
/// defineid is a signed int here, while the manual messages further down carry their defineid as a
/// uint.
/// </summary>
internal class CS_Jdxl_UpLevel : ISerializePacket
{
	internal CS_Jdxl_UpLevel() : base(2096) { }
	internal CS_Jdxl_UpLevel(GaldevioPacket r) : base(2096) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadInt();
	}

	internal int defineid;
};

/// <summary>
/// Echoes defineid back with the resulting level, both as signed ints, in that order.
/// </summary>
internal class SC_Jdxl_UpLevel : ISerializePacket
{
	internal SC_Jdxl_UpLevel() : base(2097) { }
	internal SC_Jdxl_UpLevel(GaldevioPacket r) : base(2097) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(level);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadInt();
		level = r.ReadInt();
	}

	internal int defineid;
	internal int level;
};

/// <summary>
/// isOpenUI is sent as a full int, not as a bool.
/// </summary>
internal class CS_JDPU_OpenUI : ISerializePacket
{
	internal CS_JDPU_OpenUI() : base(2098) { }
	internal CS_JDPU_OpenUI(GaldevioPacket r) : base(2098) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(isOpenUI);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		isOpenUI = r.ReadInt();
	}

	internal int isOpenUI;
};

/// <summary>
/// Ten scalar fields followed by three independently counted lists: YaoInfo, OneReward, and
/// PlayerInfo records, in that order.
/// </summary>
internal class SC_JDPU_OpenUI : ISerializePacket
{
	internal SC_JDPU_OpenUI() : base(2099) { }
	internal SC_JDPU_OpenUI(GaldevioPacket r) : base(2099) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(isOpenUI);
		w.Write(isMyStar);
		w.Write(freeScanCount);
		w.Write(useUnBind);
		w.Write(ScanStarId);
		w.Write(defineid);
		w.Write(EndCDSec);
		w.Write(myKaicaiTime);
		w.Write(atcBuffCount);
		w.Write(defBuffCD);
		w.Write((uint)YaoList.Count);
		foreach(var item0 in YaoList)
		{
			item0.Serialize(w);
		}
		w.Write((uint)itemList.Count);
		foreach(var item0 in itemList)
		{
			item0.Serialize(w);
		}
		w.Write((uint)playerList.Count);
		foreach(var item0 in playerList)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		isOpenUI = r.ReadInt();
		// isMyStar is the only bool among the leading scalars; every other field in this group is
		// read with ReadInt.
		isMyStar = r.ReadBool();
		freeScanCount = r.ReadInt();
		useUnBind = r.ReadInt();
		ScanStarId = r.ReadInt();
		defineid = r.ReadInt();
		EndCDSec = r.ReadInt();
		myKaicaiTime = r.ReadInt();
		atcBuffCount = r.ReadInt();
		defBuffCD = r.ReadInt();
		// The count variables are numbered after each list's position in the field sequence. Each
		// loop reads its own count, so any list may be empty while the others are not.
		uint count10 = r.ReadUInt();
		for(uint i = 0; i < count10; i++)
		{
			YaoInfo newItem = new YaoInfo();
			newItem.Deserialize(r);
			YaoList.Add(newItem);
		}
		uint count11 = r.ReadUInt();
		for(uint i = 0; i < count11; i++)
		{
			OneReward newItem = new OneReward();
			newItem.Deserialize(r);
			itemList.Add(newItem);
		}
		uint count12 = r.ReadUInt();
		for(uint i = 0; i < count12; i++)
		{
			PlayerInfo newItem = new PlayerInfo();
			newItem.Deserialize(r);
			playerList.Add(newItem);
		}
	}

	internal int isOpenUI;
	internal bool isMyStar;
	internal int freeScanCount;
	internal int useUnBind;
	internal int ScanStarId;
	internal int defineid;
	internal int EndCDSec;
	internal int myKaicaiTime;
	internal int atcBuffCount;
	internal int defBuffCD;
	internal List<YaoInfo> YaoList = new List<YaoInfo>();
	internal List<OneReward> itemList = new List<OneReward>();
	internal List<PlayerInfo> playerList = new List<PlayerInfo>();
};

internal class CS_JDPU_ScanOnce : ISerializePacket
{
	internal CS_JDPU_ScanOnce() : base(2100) { }
	internal CS_JDPU_ScanOnce(GaldevioPacket r) : base(2100) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// Repeats five of the open-UI fields in the same relative order, followed by the reward and player
/// lists. It has no shared base with the open-UI message, so changing one layout leaves the other
/// unchanged.
/// </summary>
internal class SC_JDPU_ScanOnce : ISerializePacket
{
	internal SC_JDPU_ScanOnce() : base(2101) { }
	internal SC_JDPU_ScanOnce(GaldevioPacket r) : base(2101) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(freeScanCount);
		w.Write(useUnBind);
		w.Write(ScanStarId);
		w.Write(defineid);
		w.Write(EndCDSec);
		w.Write((uint)itemList.Count);
		foreach(var item0 in itemList)
		{
			item0.Serialize(w);
		}
		w.Write((uint)playerList.Count);
		foreach(var item0 in playerList)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		freeScanCount = r.ReadInt();
		useUnBind = r.ReadInt();
		ScanStarId = r.ReadInt();
		defineid = r.ReadInt();
		EndCDSec = r.ReadInt();
		// An empty itemList still writes its zero count, and that count must be read before the
		// player list count.
		uint count7 = r.ReadUInt();
		for(uint i = 0; i < count7; i++)
		{
			OneReward newItem = new OneReward();
			newItem.Deserialize(r);
			itemList.Add(newItem);
		}
		uint count8 = r.ReadUInt();
		for(uint i = 0; i < count8; i++)
		{
			PlayerInfo newItem = new PlayerInfo();
			newItem.Deserialize(r);
			playerList.Add(newItem);
		}
	}

	internal int freeScanCount;
	internal int useUnBind;
	internal int ScanStarId;
	internal int defineid;
	internal int EndCDSec;
	internal List<OneReward> itemList = new List<OneReward>();
	internal List<PlayerInfo> playerList = new List<PlayerInfo>();
};

/// <summary>
/// Sends only the target ScanStarId as a signed int.
/// </summary>
internal class CS_JDPU_atkStar : ISerializePacket
{
	internal CS_JDPU_atkStar() : base(2102) { }
	internal CS_JDPU_atkStar(GaldevioPacket r) : base(2102) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(ScanStarId);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		ScanStarId = r.ReadInt();
	}

	internal int ScanStarId;
};

/// <summary>
/// ScanStarId is written before isOpenUI, and both are ints.
/// </summary>
internal class CS_JDPU_SaveScanStar : ISerializePacket
{
	internal CS_JDPU_SaveScanStar() : base(2103) { }
	internal CS_JDPU_SaveScanStar(GaldevioPacket r) : base(2103) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(ScanStarId);
		w.Write(isOpenUI);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		ScanStarId = r.ReadInt();
		isOpenUI = r.ReadInt();
	}

	internal int ScanStarId;
	internal int isOpenUI;
};

/// <summary>
/// The layout is WinFlag (bool), exp and bind (ints), then a counted OneReward list.
/// </summary>
internal class SC_JDPU_EndBattle : ISerializePacket
{
	internal SC_JDPU_EndBattle() : base(2104) { }
	internal SC_JDPU_EndBattle(GaldevioPacket r) : base(2104) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(WinFlag);
		w.Write(exp);
		w.Write(bind);
		w.Write((uint)Reward.Count);
		foreach(var item0 in Reward)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		WinFlag = r.ReadBool();
		exp = r.ReadInt();
		bind = r.ReadInt();
		uint count3 = r.ReadUInt();
		for(uint i = 0; i < count3; i++)
		{
			OneReward newItem = new OneReward();
			newItem.Deserialize(r);
			Reward.Add(newItem);
		}
	}

	internal bool WinFlag;
	internal int exp;
	internal int bind;
	internal List<OneReward> Reward = new List<OneReward>();
};

/// <summary>
/// Message 2105 is a counted list of strings. The width of each string depends on how
/// GaldevioPacket encodes strings, so the total message size cannot be worked out from the count
/// alone.
/// </summary>
internal class CS_JDPU_YaoqingPlayer : ISerializePacket
{
	internal CS_JDPU_YaoqingPlayer() : base(2105) { }
	internal CS_JDPU_YaoqingPlayer(GaldevioPacket r) : base(2105) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)playerList.Count);
		foreach(var item0 in playerList)
		{
			// Each element uses the string overload of Write, paired with ReadString in
			// Deserialize.
			w.Write(item0);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count0 = r.ReadUInt();
		for(uint i = 0; i < count0; i++)
		{
			playerList.Add(r.ReadString());
		}
	}

	internal List<string> playerList = new List<string>();
};

internal class CS_JDPU_GetMyYaoqinglist : ISerializePacket
{
	internal CS_JDPU_GetMyYaoqinglist() : base(2106) { }
	internal CS_JDPU_GetMyYaoqinglist(GaldevioPacket r) : base(2106) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// Two counted lists in sequence: invitation records first, then player records. The second count
/// sits immediately after the last JDPU_YaoqingData record.
/// </summary>
internal class SC_JDPU_GetMyYaoqinglist : ISerializePacket
{
	internal SC_JDPU_GetMyYaoqinglist() : base(2107) { }
	internal SC_JDPU_GetMyYaoqinglist(GaldevioPacket r) : base(2107) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)yaoqingList.Count);
		foreach(var item0 in yaoqingList)
		{
			item0.Serialize(w);
		}
		w.Write((uint)playerList.Count);
		foreach(var item0 in playerList)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count0 = r.ReadUInt();
		for(uint i = 0; i < count0; i++)
		{
			JDPU_YaoqingData newItem = new JDPU_YaoqingData();
			newItem.Deserialize(r);
			yaoqingList.Add(newItem);
		}
		uint count1 = r.ReadUInt();
		for(uint i = 0; i < count1; i++)
		{
			PlayerInfo newItem = new PlayerInfo();
			newItem.Deserialize(r);
			playerList.Add(newItem);
		}
	}

	internal List<JDPU_YaoqingData> yaoqingList = new List<JDPU_YaoqingData>();
	internal List<PlayerInfo> playerList = new List<PlayerInfo>();
};

/// <summary>
/// Sends the chosen starId as a signed int.
/// </summary>
internal class CS_JDPU_AcceptYaoqing : ISerializePacket
{
	internal CS_JDPU_AcceptYaoqing() : base(2108) { }
	internal CS_JDPU_AcceptYaoqing(GaldevioPacket r) : base(2108) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(starId);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		starId = r.ReadInt();
	}

	internal int starId;
};

/// <summary>
/// The reply carries only an int errorCode.
/// </summary>
internal class SC_JDPU_AcceptYaoqing : ISerializePacket
{
	internal SC_JDPU_AcceptYaoqing() : base(2109) { }
	internal SC_JDPU_AcceptYaoqing(GaldevioPacket r) : base(2109) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errorCode);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		errorCode = r.ReadInt();
	}

	internal int errorCode;
};

/// <summary>
/// Carries one int, Type, and nothing else.
/// </summary>
internal class SC_JDPU_SendRedPoint : ISerializePacket
{
	internal SC_JDPU_SendRedPoint() : base(2110) { }
	internal SC_JDPU_SendRedPoint(GaldevioPacket r) : base(2110) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(Type);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		Type = r.ReadInt();
	}

	internal int Type;
};

/// <summary>
/// A counted list of ManualData records under the field named List, which shadows the type name in
/// the same way as the technology list message.
/// </summary>
internal class SC_Manual_SendData : ISerializePacket
{
	internal SC_Manual_SendData() : base(2111) { }
	internal SC_Manual_SendData(GaldevioPacket r) : base(2111) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)List.Count);
		foreach(var item0 in List)
		{
			item0.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count0 = r.ReadUInt();
		for(uint i = 0; i < count0; i++)
		{
			ManualData newItem = new ManualData();
			newItem.Deserialize(r);
			List.Add(newItem);
		}
	}

	internal List<ManualData> List = new List<ManualData>();
};

/// <summary>
/// defineid is unsigned here, read with ReadUInt.
/// </summary>
internal class CS_Manual_GetEnc : ISerializePacket
{
	internal CS_Manual_GetEnc() : base(2112) { }
	internal CS_Manual_GetEnc(GaldevioPacket r) : base(2112) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
	}

	internal uint defineid;
};

/// <summary>
/// errorCode is written before defineid, and both are uints.
/// </summary>
internal class SC_Manual_GetEnc : ISerializePacket
{
	internal SC_Manual_GetEnc() : base(2113) { }
	internal SC_Manual_GetEnc(GaldevioPacket r) : base(2113) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errorCode);
		w.Write(defineid);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		errorCode = r.ReadUInt();
		defineid = r.ReadUInt();
	}

	internal uint errorCode;
	internal uint defineid;
};

/// <summary>
/// Wraps a single ManualData with no count prefix. It is encoded exactly like one element of the
/// ManualData list message, since both use ManualData.Serialize.
/// </summary>
internal class SC_Manual_UpdateOne : ISerializePacket
{
	internal SC_Manual_UpdateOne() : base(2114) { }
	internal SC_Manual_UpdateOne(GaldevioPacket r) : base(2114) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		oneData.Serialize(w);
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		oneData.Deserialize(r);
	}

	internal ManualData oneData = new ManualData();
};

/// <summary>
/// Empty body; the id alone is the whole message.
/// </summary>
internal class CS_Manual_SendData : ISerializePacket
{
	internal CS_Manual_SendData() : base(2115) { }
	internal CS_Manual_SendData(GaldevioPacket r) : base(2115) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

/// <summary>
/// This and the following five messages use a separate number range, have GS_/SG_ prefixes, and
/// carry no fields.
/// </summary>
internal class GS_DeletePartners : ISerializePacket
{
	internal GS_DeletePartners() : base(12815) { }
	internal GS_DeletePartners(GaldevioPacket r) : base(12815) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

internal class SG_DeletePartners : ISerializePacket
{
	internal SG_DeletePartners() : base(12816) { }
	internal SG_DeletePartners(GaldevioPacket r) : base(12816) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

internal class GS_GetEquips : ISerializePacket
{
	internal GS_GetEquips() : base(12817) { }
	internal GS_GetEquips(GaldevioPacket r) : base(12817) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

internal class SG_GetEquips : ISerializePacket
{
	internal SG_GetEquips() : base(12818) { }
	internal SG_GetEquips(GaldevioPacket r) : base(12818) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

internal class GS_AddEquips : ISerializePacket
{
	internal GS_AddEquips() : base(12819) { }
	internal GS_AddEquips(GaldevioPacket r) : base(12819) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};

internal class SG_AddEquips : ISerializePacket
{
	internal SG_AddEquips() : base(12820) { }
	internal SG_AddEquips(GaldevioPacket r) : base(12820) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
	}
	internal override void Deserialize(GaldevioPacket r)
	{
	}

};
