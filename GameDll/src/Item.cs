/*
 * Holds a static registry of item configs keyed by ID and the helpers that read it. Loaders such
 * as Partner.LoadPartnerBase fill the registry through AddItem, and GetItem, GetAutoUseItem and
 * GetItemCount only find what was added before them. Attribute helpers merge base and level-scaled
 * bonus attributes by name into display text or a list. Quality numbers map to colour code
 * strings, some fixed IDs map to icon names, and GetItemCount picks a player-count source by item
 * type.
 */
using System;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

internal class Item
{
	/// <summary>
	/// Members without an explicit value number on from the one before, so Partner through Fashion
	/// are 1 to 8, AutoUse is 9 and QiLingBaoShi is 15. The values from 51 up are the inputs
	/// GetAutoUseItem maps to fixed item IDs.
	/// </summary>
	internal enum ItemType
	{
		None = 0,
		Partner,
		Equip,
		Fabao,
		CommoditySP,
		Commodity,
		Awakening,
		EnergySP,
		Fashion,//Ê±×°
		AutoUse = 9,//×Ô¶¯Ê¹ÓÃµÀ¾ß
		PartnerSP,			//»ê»ê³èÎï£º»ê»êÉ¢
		PetSP,				//ÕäÊÞÊ¯
		ZhenFaSP,
		QiLing,
		QiLingSP,
		QiLingBaoShi,

		//×Ô¶¯Ê¹ÓÃµÀ¾ß
		Zuanshi = 51,
		Xinyuanbi = 52,
		JuntuanGongxian = 57,
		Canjuan = 58,
		Mengwangbi = 59,
		Jungong = 60,
		Yongjin = 61,
		Weiming = 62
	}

	internal class ItemAttribute
	{
		internal string m_strAttrName;
		internal float m_fValue;
	}

	/// <summary>
	/// This is a struct, so attrTemp[i].m_fValue += ... in AddAttrTemp changes the array element in
	/// place. Elements copied into GetAttributeListDesc's list are separate values.
	/// </summary>
	internal struct AttrTemp
	{
		internal string m_strAttrName;
		internal float m_fValue;
	}

	/// <summary>
	/// Base record for every registry entry; Partner.Config derives from it, so partner rows sit in
	/// the same Hashtable.
	/// </summary>
	internal class Config
	{
		// Îï¼þÀàÐÍ 1ÎªÓ¢ÐÛ£¬2Îª×°±¸£¬3ÎªÆæ±¦£¬4¡¢7¡¢8¡¢9ÎªµÀ¾ß£¬5¡¢6ÎªÎäÑ§
		internal ItemType m_Type;
		internal uint m_uID;		// Î¨Ò»±êÑ¶
		internal string m_strIcon;	// Í¼±êÎÄ¼þÃû
		internal uint m_uQuality;	// Æ·ÖÊ
		internal string m_strName;	// ÎïÆ·Ãû×Ö
		internal string m_strDesc;	// ÎäÑ§Àà ºÍ Ó¢ÐÛ É¢ Ó¢ÐÛ»ê¼¼ÄÜ
		internal Getway.Config[] m_Getway;	// »ñÈ¡; ÏÔÊ¾Ê±£ºÅäÖÃÔ­Ê¼Öµ£¬Ö÷ÒªÓÃ¿ªÆô·½Ê½À´ÅÐ¶Ï
		internal uint m_uCount = 0;	// Îï¼þÊýÁ¿Ê±Ê¹ÓÃ ±»¶¨ÒåÔÚ¹­µÄ uSkillID ÉÏÁË
		internal List<uint> m_jlskills = new List<uint>();//¾ý×æ¼¼ÄÜ
		internal string m_describebag;
		internal uint m_sortBag;
	}

	/// <summary>
	/// The first config registered for an ID wins. A later config with the same ID is dropped, and
	/// both names are logged.
	/// </summary>
	internal static void AddItem(Item.Config config)
	{
		if (!m_Item.ContainsKey(config.m_uID))
		{
			m_Item.Add(config.m_uID, config);
		}
		else
		{
			Item.Config item = m_Item[config.m_uID] as Item.Config;
			MainLoop.LogError("invalid item id:" + config.m_uID + "  " + item.m_strName + " " + config.m_strName);
		}
	}

	/// <summary>
	/// A missing ID gives null, because the Hashtable indexer returns null for an absent key.
	/// </summary>
	internal static Item.Config GetItem(uint uID)
	{
		return m_Item[uID] as Item.Config;
	}

	/// <summary>
	/// Quality values for GameCommon.GetQualityColor; the same numbers as ColorType.
	/// </summary>
	internal enum QualityType
	{
		Quality_White = ColorType.White,
		Quality_Green = ColorType.Green,
		Quality_Orange = ColorType.Orange,
	}
	/// <summary>
	/// Starts at 1, so GetColor can index m_strQuialityColor with value - 1.
	/// </summary>
	internal enum ColorType
	{
		White = 1,
		Green,
		Blue,
		Purple,
		Orange,
		Red,
		Gold
	}

	/// <summary>
	/// Has one entry per ColorType value, in enum order, and is indexed by quality - 1.
	/// </summary>
	private static string[] m_strQuialityColor =
    { 
        "cffffff" ,
        "c2ae626",//È«³¡×ÏÉ«
        "c4cd4d6",
        "cdc4ae5",
        "cff8105",
        "cdf4044",
		"cffd700"
    };

	internal string[] m_EEnergyPingZhi =
	{
		"0",
		"0",
		"D",
		"C"	,
		"B",
		"A"	,
		"S",
		"SS"
	};
	/// <summary>
	/// Qualities 1 to 7 select entry quality - 1; for example, 3 (Blue) selects the third entry.
	/// Quality 0 or anything above the table length returns "C".
	/// </summary>
	internal static string GetColor(uint uQuality)
	{
		if (uQuality >= 1 && uQuality <= m_strQuialityColor.Length)
		{
			return m_strQuialityColor[uQuality - 1];
		}
		else
		{
			return "C";
		}
	}

	/// <summary>
	/// Casts the enum, so ColorType.Gold (7) reaches the last table entry.
	/// </summary>
	internal static string GetColor(ColorType color)
	{
		return GetColor((uint)color);
	}

	// ×î´óÊÝÓÅ
	internal static uint[] m_nZiZhi = 
	{
		8,
		10,
		13,
		18,
		20,
		23,
		28
	};

	//²¿·ÖÊôÐÔ·½Ê½£¨ºúóÓÂ£©
	internal static string GetAttributeDesc(ItemAttribute[] attr)
	{
		// Emits one "NAME+value" line per non-null attribute, with the name looked up under its
		// upper-case key. It does not merge or scale. A null or empty array gives "".
		string value = "";
		if (attr != null)
		{
			for (int i = 0; i < attr.Length; i++)
			{
				if (attr[i] == null)
					continue;
				if (value.Length > 0)
				{
					value += "\n";
				}
				value += StringManager.GetString(attr[i].m_strAttrName.ToUpper()) + "+" + attr[i].m_fValue;
			}
		}
		return value;
	}

	/// <summary>
	/// Merges by name using a linear search over the filled slots only. A match adds value *
	/// nLevel, and a new name takes the next slot, so output keeps first-seen order. Example: ATK
	/// 10 at level 1, then ATK 2 at level 3, gives ATK 16. The caller sizes the array to the total
	/// input count, so appending never runs past its end.
	/// </summary>
	private static void AddAttrTemp(AttrTemp[] attrTemp, ref int nTempCount, ItemAttribute attr, uint nLevel)
	{
		if (attr == null)
			return;
		for (int i = 0; i < nTempCount; i++)
		{
			if (attrTemp[i].m_strAttrName == attr.m_strAttrName)
			{
				attrTemp[i].m_fValue += attr.m_fValue * nLevel;
				return;
			}
		}
		attrTemp[nTempCount].m_strAttrName = attr.m_strAttrName;
		attrTemp[nTempCount].m_fValue = attr.m_fValue * nLevel;
		++nTempCount;
	}

	//ÍêÕûµÄÊôÐÔ·½Ê½£¨³¤ÔÆ£©
	internal static string GetAttributeDesc(ItemAttribute[] attr, ItemAttribute[] add1, uint uAdd1Level, ItemAttribute[] add2 = null, uint uAdd2Level = 0,int nAttrNum = -1)
	{
		// Counts all inputs first so the merge buffer can hold every attribute, even when no names
		// repeat. With no inputs it returns "".
		string value = "";

		int nTempCount = 0;
		if (attr != null)
			nTempCount += attr.Length;
		if (add1 != null)
			nTempCount += add1.Length;
		if (add2 != null)
			nTempCount += add2.Length;
		if (nTempCount == 0)
			return value;

		AttrTemp[] attrTemp = new AttrTemp[nTempCount];
		// nTempCount is reused from here on as the number of merged entries filled.
		nTempCount = 0;

		if (attr != null)
		{
			for (int i = 0; i < attr.Length; ++i)
			{
				AddAttrTemp(attrTemp, ref nTempCount, attr[i], 1);
			}
		}
		if (add1 != null)
		{
			for (int i = 0; i < add1.Length; ++i)
			{
				AddAttrTemp(attrTemp, ref nTempCount, add1[i], uAdd1Level);
			}
		}
		if (add2 != null)
		{
			for (int i = 0; i < add2.Length; ++i)
			{
				AddAttrTemp(attrTemp, ref nTempCount, add2[i], uAdd2Level);
			}
		}
		// -1 means no cap. The cap counts merged entries, including zero-valued ones skipped
		// below, so fewer than nAttrNum lines can appear.
		if (nAttrNum==-1)
		{
			nAttrNum = nTempCount;
		}
		for (int i = 0; i < nTempCount && i<nAttrNum; ++i)
		{
			// A total of zero, such as a bonus at level 0, produces no line.
			if (attrTemp[i].m_fValue == 0)
				continue;
			if (value.Length > 0)
			{
				value += "\n";
			}
            // This overload formats the value through GameCommon.changeShuXin, while the one-array
            // overload concatenates the raw float.
            value += StringManager.GetString(attrTemp[i].m_strAttrName.ToUpper()) + "+" + GameCommon.changeShuXin(attrTemp[i].m_fValue);
		}
		return value;
	}

	/// <summary>
	/// Uses the same merge as GetAttributeDesc but has no count cap. It returns the non-zero merged
	/// entries as struct copies, or an empty list when every input is null or empty.
	/// </summary>
	internal static List<AttrTemp> GetAttributeListDesc(ItemAttribute[] attr, ItemAttribute[] add1, uint uAdd1Level, ItemAttribute[] add2 = null, uint uAdd2Level = 0)
	{
		List<AttrTemp> tmpList = new List<AttrTemp>();
		int nTempCount = 0;
		if (attr != null)
			nTempCount += attr.Length;
		if (add1 != null)
			nTempCount += add1.Length;
		if (add2 != null)
			nTempCount += add2.Length;
		if (nTempCount == 0)
			return tmpList;

		AttrTemp[] attrTemp = new AttrTemp[nTempCount];
		nTempCount = 0;

		if (attr != null)
		{
			for (int i = 0; i < attr.Length; ++i)
			{
				AddAttrTemp(attrTemp, ref nTempCount, attr[i], 1);
			}
		}
		if (add1 != null)
		{
			for (int i = 0; i < add1.Length; ++i)
			{
				AddAttrTemp(attrTemp, ref nTempCount, add1[i], uAdd1Level);
			}
		}
		if (add2 != null)
		{
			for (int i = 0; i < add2.Length; ++i)
			{
				AddAttrTemp(attrTemp, ref nTempCount, add2[i], uAdd2Level);
			}
		}

		for (int i = 0; i < nTempCount; ++i)
		{
			if (attrTemp[i].m_fValue == 0)
				continue;
			tmpList.Add(attrTemp[i]);
		}
		return tmpList;
	}

	/// <summary>
	/// Starts from the config's own icon; item must be non-null. The two ID chains share no IDs, so
	/// at most one override applies; for example, 50002 becomes "zuanshi" and 40005 becomes
	/// "jinjiedan".
	/// </summary>
	internal static string GetMoneyIcon(Item.Config item)
	{
		string icon = item.m_strIcon;
		if (item.m_uID == 50001u)
			icon = "jinbi";
		else if (item.m_uID == 50002u)
			icon = "zuanshi";
		else if (item.m_uID == 50003u)
			icon = "canjuan";
		else if (item.m_uID == 50004u)
			icon = "yongjin";
		else if (item.m_uID == 50005u)
			icon = "jungong";
		else if (item.m_uID == 50006u)
			icon = "mengwangbi";
		else if (item.m_uID == 50007u)
			icon = "weiming";
		else if (item.m_uID == 50013u)
			icon = "juntuangongxian";
		else if (item.m_uID == 50017u)
			icon = "xingzhanpai";
        
        if (item.m_uID == 40005u)
            icon = "jinjiedan";
        else if(item.m_uID == 40048u)
            icon = "zhuangbeijinghua_red";
        else if (item.m_uID == 40049u)
            icon = "huobanjinghua_red";
        else if (item.m_uID == 50021u)
            icon = "50021";
        else if (item.m_uID == 50022u)
            icon = "50022";
		return icon;
	}
	/// <summary>
	/// Shared by AddItem and every lookup here; it also holds Partner.Config objects.
	/// </summary>
	internal static System.Collections.Hashtable m_Item = new System.Collections.Hashtable();

	/// <summary>
	/// Each currency ItemType maps to a fixed ID. Any other type leaves id at 0 and looks up ID 0.
	/// </summary>
	internal static Item.Config GetAutoUseItem(ItemType eType)
	{
		uint id = 0;
		switch (eType)
		{
			case ItemType.Zuanshi:
				id = 50002u;
				break;
			case ItemType.Xinyuanbi:
				id = 50001u;
				break;
			case ItemType.JuntuanGongxian:
				id = 50013u;
				break;
			case ItemType.Canjuan:
				id = 50003u;
				break;
			case ItemType.Mengwangbi:
				id = 50006u;
				break;
			case ItemType.Jungong:
				id = 50005u;
				break;
			case ItemType.Yongjin:
				id = 50004u;
				break;
			case ItemType.Weiming:
				id = 50007u;
				break;
		}
		return GetItem(id);
	}

	/// <summary>
	/// Partner, Equip and Fabao counts come from bag queries, and AutoUse IDs read RoleInfo
	/// balances. An AutoUse ID not listed, such as 50017, stays 0. Every other type, None included,
	/// counts as a commodity.
	/// </summary>
	internal static uint GetItemCount(Item.Config itemInfo)
	{
		uint count = 0;
		if (itemInfo.m_Type == ItemType.Partner)
			count = RolePartner.BagGetPartnerCount(itemInfo.m_uID);
		else if (itemInfo.m_Type == ItemType.Equip)
			count = RoleItem.GetPlayerEquipCount(itemInfo.m_uID);
		else if (itemInfo.m_Type == ItemType.Fabao)
			count = RoleItem.GetPlayerFabaoCount(itemInfo.m_uID);
		else if (itemInfo.m_Type == ItemType.AutoUse)
		{
			if (itemInfo.m_uID == 50001u)
				count = RoleInfo.m_uMoney;
			else if (itemInfo.m_uID == 50002u)
				count = RoleInfo.m_uDiamond;
			else if (itemInfo.m_uID == 50003u)
				count = RoleInfo.m_uCanjuan;
			else if (itemInfo.m_uID == 50004u)
				count = RoleInfo.m_uYongMoney;
			else if (itemInfo.m_uID == 50005u)
				count = RoleInfo.m_uJunGong;
			else if (itemInfo.m_uID == 50013u)
				count = RoleInfo.m_uJuntuan;
			else if (itemInfo.m_uID == 50006u)
				count = RoleInfo.m_uDreamMoney;
			else if (itemInfo.m_uID == 50007u)
				count = RoleInfo.m_uPrestige;
            else if (itemInfo.m_uID == 50022)
                count = RoleInfo.m_uXYMoney;
		}
		else
		{
			count = RoleItem.GetPlayerCommodityCount(itemInfo.m_uID);
		}
		return count;
	}
	/// <summary>
	/// An unregistered ID returns 0 instead of failing in the Config overload.
	/// </summary>
	internal static uint GetItemCount(uint itemID)
	{
		Item.Config item = GetItem(itemID);
		if (item != null)
		{
			return GetItemCount(item);
		}
		return 0;
	}
}
