/*
 * Keeps the client's copy of the player's partners in step with server packets. Init binds message
 * IDs to handlers, and each handler decodes its packet, finds the PartnerItem by uuid in
 * m_ListPartners, overwrites fields and usually raises PartnerChange. The partner whose config
 * position is "first" is the player's own role, so its level, exp, define ID, model and icon are
 * also copied into RoleInfo. m_ListUpdateAttr records uuids that already have a baseline, so
 * stat-change popups appear only from a partner's second update on. The query helpers filter the
 * list against FormationManager's in-use state.
 */
using System.Collections.Generic;

internal static class RolePartner
{
	/// <summary>
	/// Binds each server message ID to its handler. Until this runs, no partner packet reaches this
	/// class.
	/// </summary>
	internal static void Init()
	{
		Network.Register(6145u, new Network.NetworkMessageCallBack(OnUpdatePartner));
		Network.Register(6182u, new Network.NetworkMessageCallBack(OnUpdateParterAttr));
		Network.Register(6165u, new Network.NetworkMessageCallBack(OnPartnerUpgrade));
		Network.Register(2060u, new Network.NetworkMessageCallBack(OnStarPartnerUp));
		Network.Register(818u, new Network.NetworkMessageCallBack(OnCleanTMExp));
		Network.Register(6183u, new Network.NetworkMessageCallBack(OnUpdateParterDefineID));
		Network.Register(6179u, new Network.NetworkMessageCallBack(OnUpdatePartnerJiBan));
		Network.Register(6196u, new Network.NetworkMessageCallBack(OnPartnerAwake));
		Network.Register(5668u, new Network.NetworkMessageCallBack(OnGetPartnerRecord));
	}

	/// <summary>
	/// Empties the partner list, the baseline set and the star list. The next full update then
	/// treats every partner as new and shows no stat popup for it.
	/// </summary>
	internal static void Clear()
	{
		m_ListPartners.Clear();
		m_ListUpdateAttr.Clear();
		m_StarPartnerlist.Clear();
	}

	private static void OnStarPartnerUp(GaldevioPacket p)
	{
		// Replaces the star partner list outright with the packet's IDs, each passed through
		// Convert.ToUInt32, instead of merging them.
		SC_XiuLianPartnerList sCXiuLianPartnerList = new SC_XiuLianPartnerList(p);
		if (sCXiuLianPartnerList == null)
		{
			return;
		}
		m_StarPartnerlist.Clear();
		for (int i = 0; i < sCXiuLianPartnerList.partnerlist.Count; i++)
		{
			uint item = System.Convert.ToUInt32(sCXiuLianPartnerList.partnerlist[i]);
			m_StarPartnerlist.Add(item);
		}
	}

	private static void OnCleanTMExp(GaldevioPacket p)
	{
		// Ignores the packet body and zeroes tmexp on every held partner, then raises one
		// PartnerChange.
		for (int i = 0; i < m_ListPartners.Count; i++)
		{
			m_ListPartners[i].tmexp = 0u;
		}
		EventManager.OnEvent(EventManager.EventType.PartnerChange);
	}

	private static void OnPartnerUpgrade(GaldevioPacket p)
	{
		// Applies a level-up result to the partner with the packet's uuid. An unknown uuid is
		// dropped without any event.
		SC_PartnerUpgrade sC_PartnerUpgrade = new SC_PartnerUpgrade(p);
		PartnerItem playerPartner = GetPlayerPartner(sC_PartnerUpgrade.uuid);
		if (playerPartner != null)
		{
			playerPartner.m_nLevel = sC_PartnerUpgrade.level;
			playerPartner.curexp = sC_PartnerUpgrade.exp;
			if (playerPartner.m_Config.m_strPos == "first")
			{
				// This must be compared before RoleInfo.m_uExp is overwritten two lines down.
				// Checked afterwards it would always be false, and EnergyChange would never fire.
				bool isExpChanged = RoleInfo.m_uExp != sC_PartnerUpgrade.exp;
				RoleInfo.m_uLevel = sC_PartnerUpgrade.level;
				RoleInfo.m_uExp = sC_PartnerUpgrade.exp;
				if (isExpChanged)
				{
					EventManager.OnEvent(EventManager.EventType.EnergyChange);
				}
			}
			if (IGameUI<UIPartnerLevelUp>.Instance(false) != null)
			{
				IGameUI<UIPartnerLevelUp>.Instance(false).OnGetLevelUpResult(playerPartner);
			}
			EventManager.OnEvent(EventManager.EventType.PartnerChange);
			// Refreshes the guide list only in this one case: role level 4, which was just written
			// above for the role partner, and config ID 22161.
			if (RoleInfo.m_uLevel == 4 && playerPartner.m_Config.m_uID == 22161)
			{
				RoleDuplicate.UpdateGuideList();
			}
		}
	}

	private static void OnUpdatePartner(GaldevioPacket p)
	{
		// Dispatches on the operate string. The known update operations merge items through
		// UpdatePartenrList and then notify the window concerned. "sgz" and unrecognised values
		// only store the operate string.
		SC_InventoryPartnerList sCInventoryPartnerList = new SC_InventoryPartnerList(p);
		m_strCurOperate = sCInventoryPartnerList.operate;
		switch (sCInventoryPartnerList.operate)
		{
		case "addjxitem":
			UpdatePartenrList(sCInventoryPartnerList.items, false);
			if (IGameUI<UIPartnerGuWu>.Instance(false) != null)
			{
				IGameUI<UIPartnerGuWu>.Instance(false).OnAddItemSuccesed();
			}
			break;
		case "jxlevelup":
			UpdatePartenrList(sCInventoryPartnerList.items, false);
			if (IGameUI<UIPartnerGuWu>.Instance(false) != null)
			{
				IGameUI<UIPartnerGuWu>.Instance(false).OnGuWuLevelUP();
			}
			break;
		case "updateone":
			UpdatePartenrList(sCInventoryPartnerList.items, false);
			if (ObjectManager.m_RoleObject != null)
			{
				// Points the role model at RoleInfo.m_uRenderID, which UpdatePartenrList has just
				// set if the first-position partner changed config.
				ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer = RoleInfo.m_uRenderID;
				ObjectManager.m_RoleObject.m_ObjectRender.UpdateRenderInstance();
			}
			break;
		case "updateall":
			UpdatePartenrList(sCInventoryPartnerList.items, true);
			break;
		case "remove":
			for (int i = 0; i < sCInventoryPartnerList.items.Count; i++)
			{
				PartnerItem playerPartner = GetPlayerPartner(sCInventoryPartnerList.items[i].uuid);
				m_ListPartners.Remove(playerPartner);
			}
			EventManager.OnEvent(EventManager.EventType.PartnerChange);
			break;
		case "sgz":
			break;
		}
	}

	private static void OnUpdateParterAttr(GaldevioPacket p)
	{
		SC_UpdateParterAttr sC_UpdateParterAttr = new SC_UpdateParterAttr(p);
		// Writes one partner's combat attributes. The first packet for a uuid not yet in
		// m_ListUpdateAttr only records the baseline. Later packets first show the HP/ATK/DEF/MDEF
		// change. PartnerChange fires even when the uuid is unknown.
		PartnerItem playerPartner = GetPlayerPartner(sC_UpdateParterAttr.uuid);
		if (playerPartner != null)
		{
			if (m_ListUpdateAttr.Contains(sC_UpdateParterAttr.uuid))
			{
				// This reads the old values still held in playerPartner, so it must run before the
				// assignments below.
				ShowPartnerAttrChange(sC_UpdateParterAttr.attrData.maxhp, sC_UpdateParterAttr.attrData.atk, sC_UpdateParterAttr.attrData.def, sC_UpdateParterAttr.attrData.mdef, playerPartner.maxhp, playerPartner.atk, playerPartner.def, playerPartner.mdef);
			}
			else
			{
				m_ListUpdateAttr.Add(sC_UpdateParterAttr.uuid);
			}
			playerPartner.maxhp = sC_UpdateParterAttr.attrData.maxhp;
			playerPartner.atk = sC_UpdateParterAttr.attrData.atk;
			playerPartner.def = sC_UpdateParterAttr.attrData.def;
			playerPartner.mdef = sC_UpdateParterAttr.attrData.mdef;
			playerPartner.hurtsub = sC_UpdateParterAttr.attrData.hurtsub;
			playerPartner.hurtadd = sC_UpdateParterAttr.attrData.hurtadd;
			playerPartner.crichance = sC_UpdateParterAttr.attrData.crichance;
			playerPartner.anticrichance = sC_UpdateParterAttr.attrData.anticrichance;
			playerPartner.hit = sC_UpdateParterAttr.attrData.hit;
			playerPartner.dodge = sC_UpdateParterAttr.attrData.dodge;
			playerPartner.pvpdamadd = sC_UpdateParterAttr.attrData.pvpdamadd;
			playerPartner.pvpdamsub = sC_UpdateParterAttr.attrData.pvpdamsub;
			playerPartner.damaddshan = sC_UpdateParterAttr.attrData.damaddshan;
			playerPartner.damadde = sC_UpdateParterAttr.attrData.damadde;
			playerPartner.damaddzhongli = sC_UpdateParterAttr.attrData.damaddzhongli;
			playerPartner.damaddshou = sC_UpdateParterAttr.attrData.damaddshou;
		}
		EventManager.OnEvent(EventManager.EventType.PartnerChange);
	}

	private static void UpdatePartenrList(List<InventoryPartner> partnerlist, bool bUpdateAll = false)
	{
		// Merges server records into m_ListPartners. A uuid already held is updated in place, and
		// an unknown uuid gets a new PartnerItem appended. Every processed uuid joins
		// m_ListUpdateAttr, so a new partner shows no popup now but will on its next change.
		// PartnerChange and the guide refresh fire once per batch, not once per item.
		for (int i = 0; i < partnerlist.Count; i++)
		{
			bool isNew = false;
			uint nDefindID_old = 0u;
			PartnerItem playerPartner = GetPlayerPartner(partnerlist[i].uuid);
			if (playerPartner == null)
			{
				isNew = true;
				playerPartner = new PartnerItem();
				m_ListPartners.Add(playerPartner);
			}
			else
			{
				nDefindID_old = playerPartner.m_Config.m_uID;
			}
			Partner.Config partnerItem = Partner.GetPartnerItem(partnerlist[i].defineid);
			// The config is replaced before the "first" check, so a partner whose define ID
			// changed is judged by its new config.
			playerPartner.m_Config = partnerItem;
			if (partnerItem.m_strPos == "first")
			{
				// This must be computed before RoleInfo.m_uTPLevel is overwritten below. The title
				// effect level is recomputed and the model redrawn only when the level actually
				// changed.
				bool bTPLevelChanged = RoleInfo.m_uTPLevel != partnerlist[i].tplevel;
				RoleInfo.m_uDefindID = partnerlist[i].defineid;
				RoleInfo.m_uRenderID = partnerItem.m_uModelID;
				RoleInfo.m_uQuality = playerPartner.m_Config.m_uQuality;
				RoleInfo.m_strHeadIcon = playerPartner.m_Config.m_strIcon;
				RoleInfo.m_uExp = partnerlist[i].curexp;
				RoleInfo.m_uTPLevel = partnerlist[i].tplevel;
				RoleInfo.m_uLevel = partnerlist[i].level;
				playerPartner.m_nLevel = partnerlist[i].level;
				if (bTPLevelChanged && ObjectManager.m_RoleObject != null && ObjectManager.m_RoleObject.m_ObjectRender != null)
				{
					ObjectManager.m_RoleObject.m_ObjectRender.m_nEffectLevel = Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID);
					ObjectManager.m_RoleObject.m_ObjectRender.UpdateRenderInstance();
				}
				RobotManager.OnPartnerChange();
			}
			UpdatePartnerData(partnerlist[i], playerPartner, isNew);
			if (!m_ListUpdateAttr.Contains(playerPartner.uuid))
			{
				m_ListUpdateAttr.Add(playerPartner.uuid);
			}
		}
		EventManager.OnEvent(EventManager.EventType.PartnerChange);
		RoleDuplicate.UpdateGuideList();
	}

	private static void UpdatePartnerData(InventoryPartner newData, PartnerItem oldData, bool bNew)
	{
		// Copies the server record onto the stored item. The popup compares incoming attrData
		// against oldData's current values, so it must come first. It is skipped for new items,
		// because their zero defaults would make the full value look like a gain.
		if (!bNew && m_ListUpdateAttr.Contains(newData.uuid))
		{
			ShowPartnerAttrChange(newData.attrData.maxhp, newData.attrData.atk, newData.attrData.def, newData.attrData.mdef, oldData.maxhp, oldData.atk, oldData.def, oldData.mdef);
		}
		oldData.m_nLevel = newData.level;
		// A freshly created PartnerItem has no uuid until this line. UpdatePartenrList reads it
		// right after this call for the baseline set.
		oldData.uuid = newData.uuid;
		oldData.addatk = newData.addatk;
		oldData.addhp = newData.addhp;
		oldData.addmagicdef = newData.addmagicdef;
		oldData.addphydef = newData.addphydef;
		oldData.atkjx = newData.atkjx;
		oldData.cacheAddatk = newData.cacheAddatk;
		oldData.cacheAddhp = newData.cacheAddhp;
		oldData.cacheAddmagicdef = newData.cacheAddmagicdef;
		oldData.cacheAddphydef = newData.cacheAddphydef;
		oldData.curexp = newData.curexp;
		oldData.defjx = newData.defjx;
		oldData.jxitems = newData.jxitems;
		oldData.jxlevel = newData.jxlevel;
		oldData.maxhpjx = newData.maxhpjx;
		oldData.mdefjx = newData.mdefjx;
		oldData.tmday = newData.tmday;
		oldData.tmlevel = newData.tmlevel;
		oldData.tmskilllevel = newData.tmskilllevel;
		oldData.tplevel = newData.tplevel;
		oldData.atk = newData.attrData.atk;
		oldData.maxhp = newData.attrData.maxhp;
		oldData.def = newData.attrData.def;
		oldData.mdef = newData.attrData.mdef;
		oldData.yflist = newData.yflist;
		oldData.tmexplist = newData.tmexplist;
		oldData.tmlist = newData.tmlist;
		// The server's upcolorlevel is stored as awake_level, the same field OnPartnerAwake
		// writes.
		oldData.awake_level = newData.upcolorlevel;
		oldData.hurtsub = newData.attrData.hurtsub;
		oldData.hurtadd = newData.attrData.hurtadd;
		oldData.crichance = newData.attrData.crichance;
		oldData.anticrichance = newData.attrData.anticrichance;
		oldData.hit = newData.attrData.hit;
		oldData.dodge = newData.attrData.dodge;
		oldData.pvpdamadd = newData.attrData.pvpdamadd;
		oldData.pvpdamsub = newData.attrData.pvpdamsub;
		oldData.damaddshan = newData.attrData.damaddshan;
		oldData.damadde = newData.attrData.damadde;
		oldData.damaddzhongli = newData.attrData.damaddzhongli;
		oldData.damaddshou = newData.attrData.damaddshou;
	}

	internal static void ShowPartnerAttrChange(uint newHP, uint newATK, uint newDef, uint newMDef, uint oldHP, uint oldATK, uint oldDef, uint oldMDef)
	{
		string color = "";
		string empty = string.Empty;
		List<string> list = new List<string>();
		// The subtraction is unsigned and reinterpreted as int in the default unchecked context.
		// For example, HP 100 to 90 gives uint 4294967286, which casts to -10. HP 100 to 120 gives
		// 20.
		int diff = (int)(newHP - oldHP);
		if (diff != 0)
		{
			color = ((diff > 0) ? "#c66cd00" : "#cff0000");
			empty = ((diff > 0) ? "+" : "");
			// {0} takes the colour code and {1} the sign. ATK 100 to 120 yields colour, ATK label,
			// "+20". Negative values get no prefix because the number carries its own minus.
			list.Add(string.Format("{0}" + StringManager.GetString("MAXHP") + "{1}" + diff, color, empty));
		}
		diff = (int)(newATK - oldATK);
		if (diff != 0)
		{
			color = ((diff > 0) ? "#c66cd00" : "#cff0000");
			empty = ((diff > 0) ? "+" : "");
			list.Add(string.Format("{0}" + StringManager.GetString("ATK") + "{1}" + diff, color, empty));
		}
		diff = (int)(newDef - oldDef);
		if (diff != 0)
		{
			color = ((diff > 0) ? "#c66cd00" : "#cff0000");
			empty = ((diff > 0) ? "+" : "");
			list.Add(string.Format("{0}" + StringManager.GetString("DEF") + "{1}" + diff, color, empty));
		}
		diff = (int)(newMDef - oldMDef);
		if (diff != 0)
		{
			color = ((diff > 0) ? "#c66cd00" : "#cff0000");
			empty = ((diff > 0) ? "+" : "");
			list.Add(string.Format("{0}" + StringManager.GetString("MDEF") + "{1}" + diff, color, empty));
		}
		// While any of these windows is open, the general message list is shown only through the
		// last branch below. When none is open, any nonempty list goes to UIMessageList.
		if (IGameUI<ItemEquiQianghua>.Instance(false) != null || IGameUI<ItemEquipJinglian>.Instance(false) != null || IGameUI<ItemFabaoQianghua>.Instance(false) != null || 
			IGameUI<ItemFabaoJinglian>.Instance(false) != null || IGameUI<UIArenaSaoDang>.Instance(false) != null || IGameUI<FubenSaodang>.Instance(false) != null || 
			IGameUI<UIPartnerPractice>.Instance(false) != null || IGameUI<GuildSkillLW>.Instance(false) != null || IGameUI<ItemFaoBaoJingHua>.Instance(false) != null || 
			IGameUI<ItemEquipShengXing>.Instance(false) != null || IGameUI<ItemEquipJinglian>.Instance(false) != null || IGameUI<UIPartnerHelp>.Instance(false) != null || 
			IGameUI<UIPartnerConfig>.Instance(false) != null || IGameUI<UIPartnerLevelUp>.Instance(false) != null || IGameUI<UIJewelrySongLi>.Instance(false) != null || 
			IGameUI<UIJewelryXiuLian>.Instance(false) != null || IGameUI<UIQlCallSet>.Instance(false) != null || IGameUI<UIQlOperate>.Instance(false) != null || 
			IGameUI<UIPartnerGuWu>.Instance(false) != null || IGameUI<UIZhenFaLevelUp>.Instance(false) != null)
		{
			// UIQlCallSet wins over UIQlOperate. Each receives the raw values and the count of
			// changed stats, which may be zero.
			if (IGameUI<UIQlCallSet>.Instance(false) != null)
			{
				IGameUI<UIQlCallSet>.Instance(false).ShowAttrChange(newHP, newATK, newDef, newMDef, oldHP, oldATK, oldDef, oldMDef, list.Count);
			}
			else if (IGameUI<UIQlOperate>.Instance(false) != null)
			{
				IGameUI<UIQlOperate>.Instance(false).ShowAttrChange(newHP, newATK, newDef, newMDef, oldHP, oldATK, oldDef, oldMDef, list.Count);
			}
			else if (m_wearEquipUi && (IGameUI<ItemEquipJinglian>.Instance(false) != null || IGameUI<ItemEquipShengXing>.Instance(false) != null || IGameUI<ItemEquiQianghua>.Instance(false) != null) && list.Count > 0)
			{
				IGameUI<UIMessageList>.Instance(true).ShowList(list, null, null);
			}
		}
		else if (list.Count > 0)
		{
			IGameUI<UIMessageList>.Instance(true).ShowList(list, null, null);
		}
		// This is reset on every call, so m_wearEquipUi covers only the next attribute change and
		// must be set just before it.
		m_wearEquipUi = false;
	}

	internal static PartnerItem GetPlayerPartner(string uuid)
	{
		// Linear search by uuid that returns the first match, or null. Every handler goes through
		// it, so its cost grows with the number of partners.
		foreach (PartnerItem item in m_ListPartners)
		{
			if (item.uuid == uuid)
			{
				return item;
			}
		}
		return null;
	}

	internal static PartnerItem GetPartner(uint uID)
	{
		// Scans from the end, so when several partners share a config ID the most recently added
		// one is returned.
		for (int i = m_ListPartners.Count - 1; i >= 0; i--)
		{
			if (m_ListPartners[i].m_Config.m_uID == uID)
			{
				return m_ListPartners[i];
			}
		}
		return null;
	}

	internal static PartnerItem GetRolePartner()
	{
		// Returns the player's own role partner, the one whose config position is "first". It is
		// null before any partner update arrives.
		for (int i = m_ListPartners.Count - 1; i >= 0; i--)
		{
			if (m_ListPartners[i].m_Config.m_strPos == "first")
			{
				return m_ListPartners[i];
			}
		}
		return null;
	}

	internal static int BagGetOtherPartnerCount(string uuid)
	{
		// Counts other copies of the given partner's config that could be consumed. A copy
		// qualifies if it is not in use in a formation, is not the partner itself, is below level
		// 10, and has tplevel, tmlevel and jxlevel all zero. Returns 0 for an unknown uuid.
		int count = 0;
		PartnerItem playerPartner = GetPlayerPartner(uuid);
		if (playerPartner != null)
		{
			foreach (PartnerItem item in m_ListPartners)
			{
				if (item.m_Config.m_uID == playerPartner.m_Config.m_uID && !FormationManager.IfPartnerOnUse(item.uuid) && item.uuid != uuid && item.m_nLevel < 10 && item.tplevel <= 0 && item.tmlevel <= 0 && item.jxlevel <= 0)
				{
					count++;
				}
			}
			return count;
		}
		return count;
	}

	internal static uint BagGetPartnerCount(uint nDefineID)
	{
		// Counts held partners with this config ID, leaving out any that FormationManager reports
		// in use.
		uint count = 0u;
		foreach (PartnerItem item in m_ListPartners)
		{
			if (item.m_Config.m_uID == nDefineID && !FormationManager.IfPartnerOnUse(item.uuid))
			{
				count += 1;
			}
		}
		return count;
	}

	internal static bool HasMoreLowPartner()
	{
		// Returns false outright while UIRecycle.m_bInitRecyclePartnerRed is set. Otherwise it is
		// true once five unused, non-exp-type partners of quality 2 or 3 are found, and the loop
		// stops at the fifth.
		if (UIRecycle.m_bInitRecyclePartnerRed)
		{
			return false;
		}
		int count = 0;
		foreach (PartnerItem item in m_ListPartners)
		{
			if (!FormationManager.IfPartnerOnUse(item.uuid) && item.m_Config.m_uQuality < 4 && item.m_Config.m_uQuality > 1 && !item.m_Config.m_bExpType)
			{
				count++;
				if (count >= 5)
				{
					break;
				}
			}
		}
		return count >= 5;
	}

	internal static bool CheckHasUnusedPartner()
	{
		// True at the first partner that is unused and not exp type. False for an empty list.
		foreach (PartnerItem item in m_ListPartners)
		{
			if (!FormationManager.IfPartnerOnUse(item.uuid) && !item.m_Config.m_bExpType)
			{
				return true;
			}
		}
		return false;
	}

	private static void OnUpdateParterDefineID(GaldevioPacket p)
	{
		// Swaps the config of an existing partner, and ignores unknown uuids. For the role partner
		// only quality and icon go to RoleInfo, not level or model. No PartnerChange is raised
		// here.
		SC_UpdateParterDefineID sC_UpdateParterDefineID = new SC_UpdateParterDefineID(p);
		if (sC_UpdateParterDefineID == null)
		{
			return;
		}
		uint oldDefineID = 0u;
		PartnerItem playerPartner = GetPlayerPartner(sC_UpdateParterDefineID.uuid);
		if (playerPartner == null)
		{
			return;
		}
		oldDefineID = playerPartner.m_Config.m_uID;
		Partner.Config partnerItem = Partner.GetPartnerItem(sC_UpdateParterDefineID.defineID);
		playerPartner.m_Config = partnerItem;
		if (partnerItem.m_strPos == "first")
		{
			RoleInfo.m_uQuality = playerPartner.m_Config.m_uQuality;
			RoleInfo.m_strHeadIcon = playerPartner.m_Config.m_strIcon;
			RobotManager.OnPartnerChange();
		}
	}

	private static void OnUpdatePartnerJiBan(GaldevioPacket p)
	{
		// Adds the bond ID to yflist once. A repeated ID or an unknown uuid skips the UI, guide
		// and sound steps entirely.
		SC_PartnerYuanfen sC_PartnerYuanfen = new SC_PartnerYuanfen(p);
		PartnerItem playerPartner = GetPlayerPartner(sC_PartnerYuanfen.uuid);
		if (playerPartner != null && !playerPartner.yflist.Contains(sC_PartnerYuanfen.yfid))
		{
			playerPartner.yflist.Add(sC_PartnerYuanfen.yfid);
			if (IGameUI<UIPartnerJiBan>.Instance(false) != null)
			{
				IGameUI<UIPartnerJiBan>.Instance(false).OnActiveJiBan();
			}
			// Guide list 70 is completed here, followed by a guide refresh.
			if (GuideManager.GetGuideListID() == 70)
			{
				GuideManager.CompleteGuide(70u);
				RoleDuplicate.UpdateGuideList();
			}
			AudioManager.Play("audio/yinxiao_uitexiao4.wav.audio", false);
		}
	}

	internal static List<uint> GetPartnerAllJiBan(PartnerItem pInfo)
	{
		// Builds a new list from the stored bond IDs. When the partner is in formation and its
		// config string is not "none", IDs parsed from that string are added too. The string is
		// split on dashes, so "12-34" gives 12 and 34, and uint.Parse throws on a non-numeric
		// part. A parsed ID is kept only if the bond exists, its type is not "partner", and
		// CheckJiBanState returns 0. It may repeat an ID already in yflist.
		List<uint> list = new List<uint>();
		list.AddRange(pInfo.yflist);
		if (FormationManager.IfPartnerOnFormation(pInfo.uuid) && pInfo.m_Config.m_strJiBan != "none")
		{
			string[] jiBanIds = pInfo.m_Config.m_strJiBan.Split('-');
			for (int i = 0; i < jiBanIds.Length; i++)
			{
				uint jiBanId = uint.Parse(jiBanIds[i]);
				JiBan.JiBanItem partnerJiBan = JiBan.GetPartnerJiBan(jiBanId);
				if (partnerJiBan != null && !(partnerJiBan.m_strType == "partner") && FormationManager.CheckJiBanState(pInfo, partnerJiBan) == 0)
				{
					list.Add(jiBanId);
				}
			}
		}
		return list;
	}

	internal static bool CheckpPartnerCapacity()
	{
		// Returns true and opens a two-button box when the held count has reached the VIP
		// capacity. The button order here must match CapacityCallBack's indexes.
		if (RoleInfo.m_Vip.m_uCapacity <= m_ListPartners.Count)
		{
			string[] buttonStr = new string[2]
			{
				StringManager.GetString("FENJIE"),
				StringManager.GetString("SELL")
			};
			IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("PARTNER_CAPACITY_ENOUGH"), buttonStr, new UIMessageBox.MESSAGEBOXCALLBACK(CapacityCallBack), "", true, false, true);
			return true;
		}
		return false;
	}

	private static void CapacityCallBack(int btnIdnex)
	{
		// Index 0 opens the partner recycle page and index 1 the sell window, each after clearing
		// open UI. Other indexes do nothing.
		switch (btnIdnex)
		{
		case 0:
			GameUIManager.Clear(null);
			IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_PARTNER, true);
			break;
		case 1:
			GameUIManager.Clear(null);
			IGameUI<UIPartnerSell>.Instance(true);
			break;
		}
	}

	private static void OnPartnerAwake(GaldevioPacket p)
	{
		// Stores the new awake level. The awake window is told the define ID, level and colour
		// flag. Unknown uuids are ignored with no event.
		SC_UpColorLevel sC_UpColorLevel = new SC_UpColorLevel(p);
		PartnerItem playerPartner = GetPlayerPartner(sC_UpColorLevel.uuid);
		if (playerPartner != null)
		{
			playerPartner.awake_level = sC_UpColorLevel.upcolorlevel;
			if (IGameUI<UIPartnerAwake>.Instance(false) != null)
			{
				IGameUI<UIPartnerAwake>.Instance(false).OnAwake(sC_UpColorLevel.defineid, sC_UpColorLevel.upcolorlevel, sC_UpColorLevel.BeUpColor);
			}
			EventManager.OnEvent(EventManager.EventType.PartnerChange);
		}
	}

	private static void OnGetPartnerRecord(GaldevioPacket p)
	{
		// Only Type 1 replaces m_listRecord, and other types are ignored.
		SC_GetHandBookData sC_GetHandBookData = new SC_GetHandBookData(p);
		if (sC_GetHandBookData.Type == 1)
		{
			m_listRecord.Clear();
			m_listRecord.AddRange(sC_GetHandBookData.Record);
			if (IGameUI<UIPartnerTuJian>.Instance(false) != null)
			{
				IGameUI<UIPartnerTuJian>.Instance(false).ShowInfo(UIPartnerTuJian.PageType.E_BEIMENG);
			}
		}
	}

	/// <summary>
	/// Every partner the player holds, in the order received, including the role partner.
	/// </summary>
	internal static List<PartnerItem> m_ListPartners = new List<PartnerItem>();

	private static string m_strCurOperate = "";

	/// <summary>
	/// Uuids that already have a baseline of attributes. It controls whether a stat-change popup is
	/// shown.
	/// </summary>
	private static List<string> m_ListUpdateAttr = new List<string>();

	internal static List<uint> m_listRecord = new List<uint>();

	internal static List<uint> m_StarPartnerlist = new List<uint>();

	/// <summary>
	/// One-shot flag, read and then cleared by ShowPartnerAttrChange.
	/// </summary>
	internal static bool m_wearEquipUi = false;

	/// <summary>
	/// One partner's state as last reported by the server. The merge in UpdatePartnerData writes
	/// most fields, and the single-purpose handlers write the rest.
	/// </summary>
	internal class PartnerItem
	{
		/// <summary>
		/// Index into Partner.Config.m_nOpenUse (1 = the function is open for this partner), in the
		/// order UIPartnerMain reads it: 1 level up, 2 advance, 3 practice, 4 bloodline, 5 guwu.
		/// </summary>
		internal enum OpenUseType
		{
			OpenUseType_UpLevel = 1,
			OpenUseType_TuPo = 2,
			OpenUseType_XueMai = 4,
			OpenUseType_GuWu = 5,
		}

		/// <summary>
		/// Kinds of guwu essence a guwu level costs (the four counts after money, xianli and
		/// partner count in the cost string).
		/// </summary>
		internal enum GU_WU_TYPE
		{
			GU_WU_TYPE_COUNT = 4,
		}
		/// <summary>
		/// Looked up by define ID and read by nearly every helper and name method.
		/// UpdatePartenrList sets it right after creating an item.
		/// </summary>
		internal Partner.Config m_Config;

		internal string uuid;

		internal uint m_nLevel;

		internal bool m_bStacking = true;

		internal uint m_uCount = 0u;

		/// <summary>
		/// The upgrade tier. It is shown as a "+n" suffix in names and makes a copy count as
		/// upgraded when above zero.
		/// </summary>
		internal byte tplevel;

		internal uint addatk;

		internal uint addphydef;

		internal uint addmagicdef;

		internal uint addhp;

		/// <summary>
		/// These four fields are signed, unlike the unsigned add* fields above.
		/// </summary>
		internal sbyte cacheAddatk;

		internal sbyte cacheAddphydef;

		internal sbyte cacheAddmagicdef;

		internal sbyte cacheAddhp;

		internal byte tmlevel;

		/// <summary>
		/// Set to zero for all partners by OnCleanTMExp.
		/// </summary>
		internal uint tmexp;

		internal uint tmskilllevel;

		internal byte jxlevel;

		internal uint atkjx;

		internal uint defjx;

		internal uint mdefjx;

		internal uint maxhpjx;

		internal uint tmday;

		internal uint curexp;

		internal List<uint> jxitems = new List<uint>();

		/// <summary>
		/// Bond IDs the server activated. OnUpdatePartnerJiBan appends to it, and
		/// GetPartnerAllJiBan starts from it.
		/// </summary>
		internal List<uint> yflist = new List<uint>();

		internal List<uint> tmexplist = new List<uint>();

		internal List<uint> tmlist = new List<uint>();

		internal uint awake_level;

		internal uint maxhp;

		internal uint atk;

		internal uint def;

		internal uint mdef;

		internal float hurtsub;

		internal float hurtadd;

		internal float crichance;

		internal float anticrichance;

		internal float hit;

		internal float dodge;

		internal float pvpdamadd;

		internal float pvpdamsub;

		internal float damaddshan;

		internal float damadde;

		internal float damaddzhongli;

		internal float damaddshou;

		internal string GetName()
		{
			// Builds the display name as title prefix from GetPartnerChengHao(tplevel), then the
			// base name, then "+tplevel" when above zero. The base name is the role's name for the
			// first-position partner and the config name otherwise. For example, tplevel 3 gives
			// prefix, name, "+3".
			string name = ((m_Config.m_strPos == "first") ? RoleInfo.m_strName : m_Config.m_strName);
			name = Partner.GetPartnerChengHao(tplevel) + name;
			string suffix = ((tplevel > 0) ? ("+" + tplevel) : "");
			return name + suffix;
		}

		internal string GetNameWithoutCH()
		{
			// Same as GetName but without the title prefix, so tplevel 0 returns the bare name.
			string name = ((m_Config.m_strPos == "first") ? RoleInfo.m_strName : m_Config.m_strName);
			string suffix = ((tplevel > 0) ? ("+" + tplevel) : "");
			return name + suffix;
		}
	}
}
