/*
 * Keeps the client's copy of the player's bag in static lists: stackable commodities, equipment,
 * fabao and fashion items. Server packets rewrite these lists and UI code reads them. Init binds
 * six message handlers. Each handler parses its packet, applies the packet's operate string
 * (single update, full list, use, removal or upgrade) to the matching list, then fires a refresh
 * event and refreshes the bag page if it is open. Commodities are keyed by define id, while
 * equipment and fabao are keyed by uuid, and all lookups scan backward. The query helpers further
 * down combine these lists with player money, formation state and open limits to decide whether an
 * item can be upgraded or whether spare or better items exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class RoleItem
{
	/// <summary>
	/// Commodity ids that stand for a currency or exp (RewardManager.GetRewardItem's fixed
	/// entries): money is the non-bind currency (diamonds), gold the bind currency, exp the exp item.
	/// </summary>
	internal enum ECommodity
	{
		ECommodity_gold = 50001,
		ECommodity_money = 50002,
		ECommodity_exp = 50008,
	}
    /// <summary>
    /// Looked up by define id through GetPlayerCommodity, which returns the last match, so each
    /// define id is expected to appear once; an updateone packet appends only when no entry with
    /// that id exists yet.
    /// </summary>
    public static List<CommodityItem> m_ListCommodityItem = new List<CommodityItem>();
	/// <summary>
	/// Entries are identified by uuid, so several entries may share one config id;
	/// GetPlayerEquipCount counts those copies.
	/// </summary>
	public static List<EquipItem> m_ListEquipItem = new List<EquipItem>();
	public static List<FabaoItem> m_ListFabaoItem = new List<FabaoItem>();
	public static List<ShizhuangItem> m_ListShizhuangItem = new List<ShizhuangItem>();
	/// <summary>
	/// Written only by CheckPartnerSp and reset by Clear, so it keeps its last value until
	/// CheckPartnerSp runs again.
	/// </summary>
	public static bool m_bPartnerSpEnough = false;

	/// <summary>
	/// CheckRoleItemUp in this class only ever produces CanNotUp, CanEquipGaiZao or
	/// CanEnergyJingLian.
	/// </summary>
	public enum RoleItemUpType
	{
		RoleItemUpType_CanNotUp = 0,
		RoleItemUpType_CanEquipGaiZao,
		RoleItemUpType_CanEquipJingLian,
		RoleItemUpType_CanEquipShengXing,
		RoleItemUpType_CanEnergyGaiZao,
		RoleItemUpType_CanEnergyJingLian,
		RoleItemUpType_CanEnergyJinHua,
		RoleItemUpType_MAX,
	};

	public static void Init()
	{
		// Each message id is bound to one handler below; the lists are filled only through these
		// handlers, so Init must run before inventory packets are expected.
		Network.Register(6144, OnBagItem);
		Network.Register(6146, OnEquip);
		Network.Register(6147, OnFabao);
		Network.Register(6148, OnDelItem);
		Network.Register(6156, OnUseItem);
		Network.Register(6181, OnSellItem);
    }

	/// <summary>
	/// Empties every list and resets the partner flag; the commodity list stays empty until the
	/// next commodity packet arrives.
	/// </summary>
	public static void Clear()
	{
		m_ListCommodityItem.Clear();
		m_ListEquipItem.Clear();
		m_ListFabaoItem.Clear();
		m_ListShizhuangItem.Clear();
		m_bPartnerSpEnough = false;
	}

	/// <summary>
	/// Applies a commodity packet: "updateone" adds or rewrites one stack, "updateall" rebuilds the
	/// list, and "useitem" rewrites counts of stacks already held. Afterwards it fires
	/// RefreshCommodity, refreshes the bag page and updates the guide list.
	/// </summary>
	public static void OnBagItem(GaldevioPacket p)
	{
		string info = "";
		SC_InventoryList ret = new SC_InventoryList(p);

		// Only items[0] is read here, so an updateone packet must carry at least one item.
		if (ret.operate == "updateone")
		{
			InventoryItem it = ret.items[0];
			CommodityItem plyitem = GetPlayerCommodity(it.defineid);
			if (plyitem == null)
			{
				// As in the "updateall" branch, an unknown define id is logged and skipped.
				ItemCommodity.Config comm = ItemCommodity.GetCommodity(it.defineid);
				if (comm == null)
				{
					MainLoop .LogError("can not find bagitem:" + it.defineid);
					return;
				}

				CommodityItem item = new CommodityItem();
				item.m_Config = comm;
				item.m_uCount = it.count;
				item.m_uCretime = it.cretime;
				m_ListCommodityItem.Add(item);

				info = StringManager.GetString("GET_ITEM_TIPS") +
					GameCommon.GetQualityColor(item.m_Config.m_strName, item.m_Config.m_uQuality) + " X" + item.m_uCount;
			}
			else
			{
				// The uint difference is cast to int, so a drop reads as negative. Example: held
				// 3, packet count 5 gives num 2 and the tip "X2"; held 5, packet count 3 gives -2
				// and no tip text.
				int num = (int)(it.count - plyitem.m_uCount);
				if(num > 0)
				{
					info = StringManager.GetString("GET_ITEM_TIPS") +
						GameCommon.GetQualityColor(plyitem.m_Config.m_strName, plyitem.m_Config.m_uQuality)
						+ " X" + num;
				}
				plyitem.m_uCount = it.count;
				plyitem.m_uCretime = it.cretime;
				// A count of zero means the stack is gone, so the entry is removed after its
				// fields are updated.
				if(it.count == 0)
				{
					m_ListCommodityItem.Remove(plyitem);
				}
			}
		}
		else if (ret.operate == "updateall")
		{
			// The whole list is replaced rather than merged; stacks whose define id has no
			// commodity config are logged and left out.
			m_ListCommodityItem.Clear();
			int ItemCount = ret.items.Count;
			for (int i = 0; i < ItemCount; i++)
			{
				InventoryItem it = ret.items[i];

				ItemCommodity.Config comm = ItemCommodity.GetCommodity(it.defineid);
				if (comm == null)
				{
					MainLoop .LogError("can not find bagitem:" + it.defineid);
					continue;
				}
				CommodityItem item = new CommodityItem();
				item.m_Config = comm;
				item.m_uCount = it.count;
				item.m_uCretime = it.cretime;
				m_ListCommodityItem.Add(item);
			}
		}
		else if (ret.operate == "useitem")
		{
			// Define ids not already held are skipped rather than added, so a use result cannot
			// create new stacks.
			int ItemCount = ret.items.Count;
			for (int i = 0; i < ItemCount; i++)
			{
				InventoryItem it = ret.items[i];
				CommodityItem plyitem = GetPlayerCommodity(it.defineid);
				if (plyitem == null)
				{
					continue;
				}
				plyitem.m_uCount = it.count;
				plyitem.m_uCretime = it.cretime;
				if (it.count == 0)
				{
					m_ListCommodityItem.Remove(plyitem);
				}
			}
		}

		// Runs for every operate value, including ones none of the branches above recognise.
		EventManager.OnEvent(EventManager.EventType.RefreshCommodity);

		BagMain page = IGameUI<BagMain>.Instance(false);
		if(page != null)
		{
			page.refreshCommodityList(ret);
        }
        RoleDuplicate.UpdateGuideList();
        if (IGameUI<UIRobEnergySpResult>.Instance(false) == null && IGameUI<FubenSaodang>.Instance(false) == null && info.Length > 0)
		{
		}
    }

	/// <summary>
	/// Applies an equipment packet keyed by uuid: single add or update, full merge, removal, or an
	/// in-place upgrade result. Then it fires RefreshEquip, refreshes the bag page and, except at
	/// role level 7, updates the guide list.
	/// </summary>
	public static void OnEquip(GaldevioPacket p)
	{
		string info = "";
		SC_InventoryEquipmentList ret = new SC_InventoryEquipmentList(p);
		if (ret.operate == "updateone")
		{
			InventoryEquipment it = ret.items[0];
			EquipItem plyitem = GetPlayerEquip(it.uuid);
			if (plyitem == null)
			{
				ItemEquip.Config equip = ItemEquip.GetEquip(it.defineid);
				if (equip == null)
				{
					MainLoop .LogError("can not find bagequip:" + it.defineid);
					return;
				}

				plyitem = new EquipItem();
				plyitem.m_Config = equip;
				plyitem.m_uuid = it.uuid;
				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uJLexp = it.jlexp;
				plyitem.m_uRecyclebind = it.recyclebind;
				plyitem.m_exdata = new List<EquipExData>();
				plyitem.m_exdata = it.exdata;
				plyitem.m_uRedlv = it.redlv;
				m_ListEquipItem.Add(plyitem);
			}
			else
			{
				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uJLexp = it.jlexp;
				plyitem.m_uRecyclebind = it.recyclebind;
				plyitem.m_exdata = it.exdata;
				plyitem.m_uRedlv = it.redlv;
			}
            // The tip text is built for both new and already-held equipment, using the config the
            // entry holds after the update.
            info = StringManager.GetString("GET_ITEM_TIPS") + GameCommon.GetQualityColor(plyitem.m_Config.m_strName, plyitem.m_Config.m_uQuality);
		}
		else if (ret.operate == "updateall")
		{
			// Unlike commodities, the list is not cleared first; equipment missing from the packet
			// stays until a remove, delete or sell packet drops it.
			int ItemCount = ret.items.Count;
			for (int i = 0; i < ItemCount; i++)
			{
				InventoryEquipment it = ret.items[i];
				EquipItem plyitem = GetPlayerEquip(it.uuid);
				if (plyitem == null)
				{
					ItemEquip.Config equip = ItemEquip.GetEquip(it.defineid);
					if (equip == null)
					{
						MainLoop .LogError("can not find bagequip:" + it.defineid);
						continue;
					}
					plyitem = new EquipItem();
					plyitem.m_Config = equip;
					plyitem.m_uuid = it.uuid;
					// A new entry gets its level, refine and extra data from the shared assignment
					// block below, the same as an existing entry.
					plyitem.m_exdata = new List<EquipExData>();
					m_ListEquipItem.Add(plyitem);
				}

				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uJLexp = it.jlexp;
				plyitem.m_uRecyclebind = it.recyclebind;
				plyitem.m_exdata = it.exdata;
				plyitem.m_uRedlv = it.redlv;
			}
		}
		else if (ret.operate == "remove")
		{
			// Uuids that are not held are ignored, so removing an item twice is harmless.
			int ItemCount = ret.items.Count;
			for (int i = 0; i < ItemCount; i++)
			{
				InventoryEquipment it = ret.items[i];
				EquipItem plyitem = GetPlayerEquip(it.uuid);
				if (plyitem == null)
					continue;
				m_ListEquipItem.Remove(plyitem);
			}
		}
		else if (ret.operate == "qianghua" || ret.operate == "jinglian" || ret.operate == "upstar" || ret.operate == "shenghong")
		{
			InventoryEquipment it = ret.items[0];
			EquipItem plyitem = GetPlayerEquip(it.uuid);
			if (plyitem != null)
			{
				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uJLexp = it.jlexp;
				plyitem.m_uRecyclebind = it.recyclebind;
				plyitem.m_exdata = it.exdata;
				plyitem.m_uRedlv = it.redlv;
				if (plyitem.m_Config.m_uID != it.defineid)
				{
	                plyitem.m_Config = ItemEquip.GetEquip(it.defineid);
				}
            }
			FormationManager.UpdateGaiZhaoDaShi();
		}

		EventManager.OnEvent(EventManager.EventType.RefreshEquip);

		BagMain page = IGameUI<BagMain>.Instance(false);
		if (page != null)
		{
			page.refreshEquipList(ret, false);
		}

		if (IGameUI<UIRobEnergySpResult>.Instance(false) == null && IGameUI<FubenSaodang>.Instance(false) == null && info.Length > 0)
		{
		}
		// At role level 7 the guide list is not refreshed by equipment packets; at every other
		// level it is.
		if (RoleInfo.m_uLevel == 7)
		{
		}
		else
			RoleDuplicate.UpdateGuideList();
    }

	/// <summary>
	/// Same flow as OnEquip for fabao: add or update, merge, remove, then upgrade results. Only
	/// "shenghong" also swaps the config when the define id changes. Each packet ends with
	/// RefreshFabao, a bag page refresh and a guide list update.
	/// </summary>
	public static void OnFabao(GaldevioPacket p)
	{
		string info = "";
		SC_InventoryFabaoList ret = new SC_InventoryFabaoList(p);
		if (ret.operate == "updateone")
		{
			InventoryFabao it = ret.items[0];
			FabaoItem plyitem = GetPlayerFaBao(it.uuid);
			if (plyitem == null)
			{
				ItemFabao.Config fabao = ItemFabao.GetFabao(it.defineid);
				if (fabao == null)
				{
					MainLoop .LogError("can not find bagequip:" + it.defineid);
					return;
				}

				plyitem = new FabaoItem();
				plyitem.m_Config = fabao;
				plyitem.m_uuid = it.uuid;
				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uExp = it.exp;
				plyitem.m_uTotalExp = it.totalexp;
				plyitem.m_uRedlv = it.redlv;
				m_ListFabaoItem.Add(plyitem);

				info = StringManager.GetString("GET_ITEM_TIPS") + GameCommon.GetQualityColor(plyitem.m_Config.m_strName,
					plyitem.m_Config.m_uQuality);
			}
			else
			{
                plyitem.m_uLevel = it.level;
                plyitem.m_uJLlevel = it.jllevel;
                plyitem.m_uExp = it.exp;
                plyitem.m_uTotalExp = it.totalexp;
                plyitem.m_uRedlv = it.redlv;
            }
        }
        else if (ret.operate == "updateall")
		{
			// A merge, as with equipment: fabao absent from the packet are kept.
			int ItemCount = ret.items.Count;
			for (int i = 0; i < ItemCount; i++)
			{
				InventoryFabao it = ret.items[i];
				FabaoItem plyitem = GetPlayerFaBao(it.uuid);
				if (plyitem == null)
				{
					ItemFabao.Config fabao = ItemFabao.GetFabao(it.defineid);
					if (fabao == null)
					{
						MainLoop .LogError("can not find bagequip:" + it.defineid);
						continue;
					}

					plyitem = new FabaoItem();
					plyitem.m_Config = fabao;
					plyitem.m_uuid = it.uuid;
					m_ListFabaoItem.Add(plyitem);
				}

				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uExp = it.exp;
				plyitem.m_uTotalExp = it.totalexp;
				plyitem.m_uRedlv = it.redlv;
			}
		}
		else if (ret.operate == "remove")
		{
			int ItemCount = ret.items.Count;
			for (int i = 0; i < ItemCount; i++)
			{
				InventoryFabao it = ret.items[i];
				FabaoItem plyitem = GetPlayerFaBao(it.uuid);
				if (plyitem == null)
					continue;
				m_ListFabaoItem.Remove(plyitem);
			}
		}
		else if (ret.operate == "qianghua" || ret.operate == "jianlian")
		{
			InventoryFabao it = ret.items[0];
			FabaoItem plyitem = GetPlayerFaBao(it.uuid);
			if (plyitem != null)
			{
				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uExp = it.exp;
				plyitem.m_uTotalExp = it.totalexp;
				plyitem.m_uRedlv = it.redlv;
			}
			FormationManager.UpdateGaiZhaoDaShi();
		}
		else if (ret.operate == "upcolor")
		{
			InventoryFabao it = ret.items[0];
			FabaoItem plyitem = GetPlayerFaBao(it.uuid);
			if (plyitem != null)
			{
				plyitem.m_uLevel = it.level;
				plyitem.m_uJLlevel = it.jllevel;
				plyitem.m_uExp = it.exp;
				plyitem.m_uTotalExp = it.totalexp;
				plyitem.m_uRedlv = it.redlv;
			}
		}
		else if (ret.operate == "shenghong")
		{
			InventoryFabao it = ret.items[0];
			FabaoItem plyitem = GetPlayerFaBao(it.uuid);
			if (plyitem != null)
			{
					plyitem.m_uLevel = it.level;
					plyitem.m_uJLlevel = it.jllevel;
					plyitem.m_uExp = it.exp;
					plyitem.m_uTotalExp = it.totalexp;
					plyitem.m_uRedlv = it.redlv;
					// The define id can change on this operate, so the config is fetched again to
					// keep name and quality in step.
					if (plyitem.m_Config.m_uID != it.defineid)
					{
		                plyitem.m_Config = ItemFabao.GetFabao(it.defineid);
					}
            }
        }

        EventManager.OnEvent(EventManager.EventType.RefreshFabao);

		BagMain page = IGameUI<BagMain>.Instance(false);
		if (page != null)
		{
			page.refreshFaBaoList(ret, false);
		}

		if (IGameUI<UIRobEnergySpResult>.Instance(false) == null && IGameUI<FubenSaodang>.Instance(false) == null && info.Length > 0)
		{
		}
		RoleDuplicate.UpdateGuideList();
	}

	/// <summary>
	/// Deletes one item by uuid from the list chosen by bagtype, read as Item.ItemType. Other types
	/// are ignored, and no event fires for them.
	/// </summary>
	public static void OnDelItem(GaldevioPacket p)
	{
		SC_InvertoryItemDel  ret = new SC_InvertoryItemDel(p);
        Item.ItemType itemtype = (Item.ItemType)ret.bagtype;
        if (itemtype == Item.ItemType.Equip)
		{
		    // The backward scan stops at the first match from the end, so only one entry is
		    // removed. An unknown uuid removes nothing but still fires the refresh.
		    int index = m_ListEquipItem.Count - 1;
		    while (index >= 0)
		    {
                if (m_ListEquipItem[index].m_uuid == ret.itemuuid)
                {
                    m_ListEquipItem.RemoveAt(index);
                    break;
                }
                index--;
			}

			EventManager.OnEvent(EventManager.EventType.RefreshEquip);
            BagMain page = IGameUI<BagMain>.Instance(false);
            if (page != null)
            {
                page.refreshEquipList(ret, true);
            }
        }
        else if (itemtype == Item.ItemType.Fabao)
		{
            int index = m_ListFabaoItem.Count - 1;
            while (index >= 0)
            {
                if (m_ListFabaoItem[index].m_uuid == ret.itemuuid)
                {
                    m_ListFabaoItem.RemoveAt(index);
                    break;
                }
                index--;
            }
			EventManager.OnEvent(EventManager.EventType.RefreshFabao);
            BagMain page = IGameUI<BagMain>.Instance(false);
            if (page != null)
            {
                page.refreshFaBaoList(ret, true);
            }
        }
        else if(itemtype == Item.ItemType.Partner)
        {
		    // Partner removal fires PartnerChange but refreshes no bag page, unlike the equipment
		    // and fabao branches.
		    int index = RolePartner.m_ListPartners.Count - 1;
		    while (index >= 0)
		    {
		        if (RolePartner.m_ListPartners[index].uuid == ret.itemuuid)
		        {
		            RolePartner.m_ListPartners.RemoveAt(index);
                    break;
                }
		        index--;
            }
            EventManager.OnEvent(EventManager.EventType.PartnerChange);
        }
	}

	/// <summary>
	/// Handles the result of using an item. It notifies any open batch-use and buy windows, then
	/// turns the reward list into tips or a merged reward popup, and finally refreshes open dungeon
	/// fight pages.
	/// </summary>
	public static void OnUseItem(GaldevioPacket p)
	{
		// While UIRobResult is open, the packet is not even parsed, so no window hears about the
		// result.
		if (IGameUI<UIRobResult>.Instance(false) != null)
		{
			return;
		}
		SC_InventoryUseItemRet ret = new SC_InventoryUseItemRet(p);
		string info = "";
		// A positive error code is only logged; no window is notified and no reward is shown.
		if (ret.errorcode > 0)
		{
			MainLoop .LogError("OnUseItem:" + ret.errorcode.ToString());
		}
		else
		{
			// These windows get the result before rewards are processed, so they are notified even
			// when a later reward type returns early.
			if (IGameUI<UIItemBatchUse>.Instance(false) != null)
			{
				IGameUI<UIItemBatchUse>.Instance(false).OnUseItemRet(ret);
			}

			if (IGameUI<UIBuyItem>.Instance(false) != null)
			{
				IGameUI<UIBuyItem>.Instance(false).OnUseItemRet(ret);
			}

			// Declared outside the loop, so an entry with define id 0 takes the currency id set by
			// the latest currency entry so far, or stays 0 if there was none.
			uint MoneyDefineID = 0;

			List<OneInvReward> pRewards = ret.getlist;
			List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();

			for (int i = 0; i < ret.getlist.Count; i++)
			{
				if (ret.getlist[i] == null)
				{
					continue;
				}
				uint rDefineId = Convert.ToUInt32(ret.getlist[i].defineid);
				uint rNum = Convert.ToUInt32(ret.getlist[i].count);
				uint iType = Convert.ToUInt32(ret.getlist[i].type);

				// The tip-only types below return from the whole method. Remaining entries, the
				// reward popup and the fight page refresh are skipped; for example, a list of
				// [exp, unbind] shows only the exp tip.
				switch (ret.getlist[i].type)
				{
					case RewardManager.ERewardType.commodity:
					{
						break;
					}
					case RewardManager.ERewardType.stamina:
					{
						// While auto-battle is running, a stamina reward sends the player back to
						// the stage instead of showing a tip.
						if (GuajiManager.m_isGuajiIng)
                        {
                            GuajiManager.GotoStage();
                        }
                        else
                        {
                            TipsManage.ShowTips(string.Format(StringManager.GetString("USE_TIPS_2"), ret.getlist[0].count), 2.0f, false);
                        }
                        return;
					}
					case RewardManager.ERewardType.DaliyScore:
					{
						info = string.Format(StringManager.GetString("USE_TIPS_4"), rNum);
                        TipsManage.ShowTips(info, 2.0f, false);
                        return;
					}
					case RewardManager.ERewardType.exp:
					{
						info = string.Format(StringManager.GetString("USE_TIPS_5"), rNum);
                        TipsManage.ShowTips(info, 2.0f, false);
                        return;
					}
					case RewardManager.ERewardType.jingli:
					{
						info = string.Format(StringManager.GetString("USE_TIPS_1"), ret.getlist[0].count);
                        TipsManage.ShowTips(info, 2.0f, false);
                        return;
					}
					case RewardManager.ERewardType.ztl:
					{
						info = string.Format(StringManager.GetString("USE_TIPS_3"), ret.getlist[0].count, ret.getlist[0].count);
                        TipsManage.ShowTips(info, 2.0f, false);
                        return;
					}
					case RewardManager.ERewardType.dress:
					{
						info = StringManager.GetString("USE_TIPS_6");
                        TipsManage.ShowTips(info, 2.0f, false);
                        return;
					}
					case RewardManager.ERewardType.vip:
					{
						info = string.Format(StringManager.GetString("USE_TIPS_7"), rDefineId);
                        TipsManage.ShowTips(info, 2.0f, false);
                        return;
					}
					// Currency types only choose the fallback id and fall through, so they are
					// added as rewards like commodities.
					case RewardManager.ERewardType.unbind:
					{
						MoneyDefineID = 50002;
						break;
					}
					case RewardManager.ERewardType.bind:
					{ 
						MoneyDefineID = 50001;
						break;
					}
					case RewardManager.ERewardType.jtgx:
					{ 
						MoneyDefineID = 50008;
						break;
					}
					case RewardManager.ERewardType.sh:
					{ 
						MoneyDefineID = 50003;
						break;
					}
					case RewardManager.ERewardType.sw:
					{ 
						MoneyDefineID = 50006;
						break;
					}
					case RewardManager.ERewardType.zg:
					{ 
						MoneyDefineID = 50005;
						break;
					}
					case RewardManager.ERewardType.jh:
					{ 
						MoneyDefineID = 50004;
						break;
					}
					case RewardManager.ERewardType.wm:
					{ 
						MoneyDefineID = 50007;
						break;
					}
				}
				if (rDefineId == 0)
				{
					rDefineId = MoneyDefineID;
				}

				UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
                reward.id = rDefineId;
                reward.itemtype = Convert.ToByte(ret.getlist[i].type);
                reward.num = rNum;
				rewards.Add(reward);
			}
			// Entries are merged by id alone and their counts summed. Example: two entries with id
			// 50002 and counts 100 and 50 become one entry of 150. Because the summing writes to
			// re[j], RewardInfo must be a class, so the object in rewards changes too.
			if (rewards.Count > 0)
			{
				List<UIGetRewards.RewardInfo> re = new List<UIGetRewards.RewardInfo>();
				for (int i = 0; i < rewards.Count; i++)
				{
					bool isHas = false;
					for (int j = 0; j < re.Count; j++)
					{
						if (re[j].id == rewards[i].id)
						{
							re[j].num += rewards[i].num;
							isHas = true;
							break;
						}
					}
					if (!isHas)
					{
						re.Add(rewards[i]);
					}
				}

				// When UIItemSaodang is open, rewards go to it and neither the popup nor the
				// partner showcase appears.
				if(IGameUI<UIItemSaodang>.Instance(false) != null)
				{
					IGameUI<UIItemSaodang>.Instance(false).addWapReward(re);
				}
				else
				{
					UIGetRewards.ShowResult(re);
					List<uint> partners = new List<uint>();
					for (int i = 0; i < re.Count; i ++)
					{
						// Entries with item type 1 are collected and passed together to the
						// partner showcase after the reward popup.
						if (re[i].itemtype == 1)
						{
							partners.Add(re[i].id);
						}
					}
					if(partners.Count > 0)
					{
						UIShopPartnerShow.Instance(true).ShowListPartner(partners, true);
					}
				}
			}

			if (IGameUI<FubenFight>.Instance(false) != null)
			{
				IGameUI<FubenFight>.Instance(false).RefreshPage();
			}

			if (IGameUI<FubenFightJump>.Instance(false) != null)
			{
					IGameUI<FubenFightJump>.Instance(false).dealPage(null);
			}
		}

	}

	/// <summary>
	/// A nonzero ret is shown as the amount in the GET_MONEY_NUM tip and triggers removal of the
	/// sold uuids from the list picked by soldtype. When ret is 0, nothing changes.
	/// </summary>
	public static void OnSellItem(GaldevioPacket p)
	{
		SC_SoldItems ret = new SC_SoldItems(p);
		if (ret.ret != 0)
		{
            TipsManage.ShowTips(string.Format(StringManager.GetString("GET_MONEY_NUM"), ret.ret), 2.0f, false);
			if (ret.soldtype == 1)
			{
				// The backward scan with RemoveAt keeps indices valid while deleting. Unlike
				// OnDelItem, it removes every entry whose uuid is in the sold list.
				int index = RolePartner.m_ListPartners.Count - 1;
				while (index >= 0)
				{
					if (ret.soldlist.Contains(RolePartner.m_ListPartners[index].uuid))
					{
						RolePartner.m_ListPartners.RemoveAt(index);
					}
					index--;
				}

				EventManager.OnEvent(EventManager.EventType.PartnerChange);
			}
			else if (ret.soldtype == 2)
			{
				int index = m_ListEquipItem.Count - 1;
				while (index >= 0)
				{
					if (ret.soldlist.Contains(m_ListEquipItem[index].m_uuid))
					{
						m_ListEquipItem.RemoveAt(index);
					}
					index--;
				}

				EventManager.OnEvent(EventManager.EventType.RefreshEquip);
			}
			else if (ret.soldtype == 3)
			{
				int index = m_ListFabaoItem.Count - 1;
				while (index >= 0)
				{
					if (ret.soldlist.Contains(m_ListFabaoItem[index].m_uuid))
					{
						m_ListFabaoItem.RemoveAt(index);
					}
					index--;
				}

				EventManager.OnEvent(EventManager.EventType.RefreshFabao);
			}
		}

	}

	/// <summary>
	/// All lookups scan from the end, so when several entries match, the most recently added one is
	/// returned; null means not held.
	/// </summary>
	public static EquipItem GetPlayerEquip(string uuid)
	{
		for (int i = m_ListEquipItem.Count - 1; i >= 0; i--)
		{
			if (m_ListEquipItem[i].m_uuid == uuid)
			{
				return m_ListEquipItem[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches by config id, not uuid, so with several copies it returns the last-added copy.
	/// </summary>
	public static EquipItem GetPlayerEquip(uint uID)
	{
		for (int i = m_ListEquipItem.Count - 1; i >= 0; i--)
		{
			if (m_ListEquipItem[i].m_Config.m_uID == uID)
			{
				return m_ListEquipItem[i];
			}
		}
		return null;
	}

	public static uint GetPlayerEquipCount(uint uID)
	{
		uint num = 0;
		for (int i = m_ListEquipItem.Count - 1; i >= 0; i--)
		{
			if (m_ListEquipItem[i].m_Config.m_uID == uID)
			{
				num++;
			}
		}
		return num;
	}

	public static FabaoItem GetPlayerFaBao(uint id)
	{
		for (int i = m_ListFabaoItem.Count - 1; i >= 0; i--)
		{
			if (m_ListFabaoItem[i].m_Config.m_uID == id)
			{
				return m_ListFabaoItem[i];
			}
		}
		return null;
	}

	public static FabaoItem GetPlayerFaBao(string uuid)
	{
		for (int i = m_ListFabaoItem.Count - 1; i >= 0; i--)
		{
			if (m_ListFabaoItem[i].m_uuid == uuid)
			{
				return m_ListFabaoItem[i];
			}
		}
		return null;
	}

	/*
	 * 背包装备按钮背景
	 */
	public static string GetEquipBgName(FormationManager.FormationPosType type)
	{
		// Energy slots 1 to 4 and 5 to 6 each depend on their own open limit; while that function
		// is closed they get the lock frame name, and every other case gets the common frame.
		if(type == FormationManager.FormationPosType.Energy1 || type == FormationManager.FormationPosType.Energy2 ||
		   type == FormationManager.FormationPosType.Energy3 || type == FormationManager.FormationPosType.Energy4)
		{
			if(!OpenLimit.GetOpen((uint)(OpenLimit.CheckFunction.Fabaozhenlin)))
			{
				return "zhenrong_nengyuansuo";
			}
		}
		else if(type == FormationManager.FormationPosType.Energy5 || type == FormationManager.FormationPosType.Energy6)
		{
			if(!OpenLimit.GetOpen((uint)(OpenLimit.CheckFunction.Fabaozhenlin2)))
			{
				return "zhenrong_nengyuansuo";
			}
		}
		return "common_kuang";
	}

	/*
	 * 返回同种类型法宝除已锁定外的数量，供界面上的锁定按钮判断哪些是可以选中的
	 */
	public static uint GetPlayerFabaoCount(string fabaoUuid)
	{
		// Returns 0 when the uuid is not held. Example: four fabao share a define id, one being
		// the target, one with refine level 2 and one on a formation; only the fourth counts,
		// giving 1.
		uint num = 0;
		FabaoItem fabaoItem = GetPlayerFaBao(fabaoUuid);
		if (fabaoItem != null)
		{
			for (int i = m_ListFabaoItem.Count - 1; i >= 0; i--)
			{//遍历所有的法宝，判断：不能已经锁定 && 类型相同 && 法宝无等级 && 未穿戴
				if (m_ListFabaoItem[i].m_uuid != fabaoUuid
					&& m_ListFabaoItem[i].m_Config.m_uID == fabaoItem.m_Config.m_uID
					&& m_ListFabaoItem[i].m_uJLlevel < 1
					&& !FormationManager.IfFaBaoOnFormation(m_ListFabaoItem[i].m_uuid))
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Counts every copy with the define id that is not on a formation, whatever its refine level,
	/// including any single copy the caller may be looking at.
	/// </summary>
	public static uint GetPlayerFabaoCount(uint nDefineID)
	{
		uint num = 0;
		for (int i = m_ListFabaoItem.Count - 1; i >= 0; i--)
		{
			if (m_ListFabaoItem[i].m_Config.m_uID == nDefineID && !FormationManager.IfFaBaoOnFormation(m_ListFabaoItem[i].m_uuid))
			{
				num += 1;
			}
		}
		return num;
	}

	public static CommodityItem GetPlayerCommodity(uint nDefineID)
	{
		for (int i = m_ListCommodityItem.Count - 1; i >= 0; i--)
		{
			if (m_ListCommodityItem[i].m_Config.m_uID == nDefineID)
			{
				return m_ListCommodityItem[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Items come out in reverse list order because of the backward scan; an unmatched type gives
	/// an empty list, not null.
	/// </summary>
	public static List<CommodityItem> GetPlayerCommodityGroup(Item.ItemType itemType)
	{
		List<CommodityItem> commodityList = new List<CommodityItem>();
		for (int i = m_ListCommodityItem.Count - 1; i >= 0; i--)
		{
			if (m_ListCommodityItem[i].m_Config.m_Type == itemType)
			{
				commodityList.Add(m_ListCommodityItem[i]);
			}
		}
		return commodityList;
	}

	/// <summary>
	/// Returns 0 for a define id that is not held, the same as for an empty stack.
	/// </summary>
	public static uint GetPlayerCommodityCount(uint uID)
	{
		CommodityItem item = GetPlayerCommodity(uID);
		if (item != null)
		{
			return item.m_uCount;
		}
		return 0u;
	}

	/// <summary>
	/// Returns false once the recycle red-mark flag is set. Otherwise it returns true when at least
	/// five unequipped pieces have quality below 4; for example, four such pieces give false and
	/// five give true.
	/// </summary>
	public static bool HasMoreLowEquip()
	{
		if (UIRecycle.m_bInitRecycleEquipRed == true)
		{
			return false;
		}

        int num = 0;
        foreach (EquipItem item in m_ListEquipItem)
        {
            if (!FormationManager.IfEquipOnFormation(item.m_uuid)
                && item.m_Config.m_uQuality < 4)
            {
                num++;
            }
        }
        return num >= 5;
	}

    /// <summary>
    /// True as soon as one commodity whose compose position is "partnersp" reaches its needed
    /// compose count. Example: count 30 with a need of 30 sets true, while 29 leaves the scan going
    /// and ends false.
    /// </summary>
    public static void CheckPartnerSp()
    {
        foreach (CommodityItem item in m_ListCommodityItem)
        {
            if (item.m_Config.m_ComPos == "partnersp")
            {
                if (item.m_uCount >= item.m_Config.m_uNeedComposeNum)
                {
                    m_bPartnerSpEnough = true;
                    return;
                }
            }
        }
        m_bPartnerSpEnough = false;
    }

    /// <summary>
    /// Looks for an unequipped equipment or fabao item whose equip position string equals the
    /// slot's enum name. With quality 0, any match counts; otherwise the item's quality must be
    /// strictly greater, so quality 3 accepts 4 but not 3.
    /// </summary>
    public static bool HasHighQuality(FormationManager.FormationPosType type, uint quality = 0, string uuid = "")
    {
        // The range tests rely on Energy1 to Energy4 and Energy5 to Energy6 being consecutive in
        // the enum; a closed slot returns false before any item is checked.
        if (type >= FormationManager.FormationPosType.Energy1 && type <= FormationManager.FormationPosType.Energy4 && !OpenLimit.GetOpen((uint)OpenLimit.CheckFunction.Fabaozhenlin))
        {
            return false;
        }

        if (type >= FormationManager.FormationPosType.Energy5 && type <= FormationManager.FormationPosType.Energy6 && !OpenLimit.GetOpen((uint)OpenLimit.CheckFunction.Fabaozhenlin2))
        {
            return false;
        }

        foreach (EquipItem item in m_ListEquipItem)
        {
            if (!FormationManager.IfEquipOnFormation(item.m_uuid))
            {
                if (item.m_Config.m_strEquipPos == type.ToString())
				{
                    if (quality != 0)
					{
                        if (item.m_Config.m_uQuality > quality)
                            return true;
                    }
                    else
                        return true;
                }
            }
        }

        foreach (FabaoItem item in m_ListFabaoItem)
        {
            if (!FormationManager.IfFaBaoOnFormation(item.m_uuid))
            {
                if (item.m_Config.m_strEquipPos == type.ToString())
				{
                    if (quality != 0)
					{
                        if (item.m_Config.m_uQuality > quality)
                            return true;
                    }
                    else
                        return true;
                }
            }
        }
        return false;
    }

	/// <summary>
	/// The uuid must not be null, since Length is read first. Equipment is checked before fabao, so
	/// a uuid found among the equipment never reaches the fabao check.
	/// </summary>
	public static RoleItemUpType CheckRoleItemUp(string uuid)
	{
		RoleItemUpType type = RoleItemUpType.RoleItemUpType_CanNotUp;
        if (uuid.Length < 1)
        {
            return type;
        }

        //装备可进行操作
        EquipItem equipItem = GetPlayerEquip(uuid);
        if (equipItem != null)
		{
            bool bCanQiangHua = CheckEquipQiangHua(uuid);

            if (bCanQiangHua)
            {
                type = RoleItemUpType.RoleItemUpType_CanEquipGaiZao;
            }
        }
        else
        {
            FabaoItem fabaoItem = GetPlayerFaBao(uuid);
            if (fabaoItem != null)
            {
                //法宝能进行操作
                bool bCanEnergyJingLian = CheckEnergyJingLian(uuid);

                if (bCanEnergyJingLian)
                {
                    type = RoleItemUpType.RoleItemUpType_CanEnergyJingLian;
                }
            }
        }
        return type;
	}

    /// <summary>
    /// True only when the refine function is open, the fabao is below the maximum refine level, and
    /// stones, spare same-type fabao and money all cover the cost of its current level.
    /// </summary>
    public static bool CheckEnergyJingLian(string uuid)
    {
        bool result = false;
        if (uuid.Length < 1)
        {
            return result;
        }
        
        FabaoItem item = GetPlayerFaBao(uuid);
        if (item != null)
        {
            if (OpenLimit.GetOpen((uint)OpenLimit.CheckFunction.Fabaonengyuanjinglian))
            {
                if (item.m_uJLlevel < ItemFabaoJLExp.GetJLMaxLevel())
                {
                    bool bStone = true;
                    bool bStuff = true;
                    bool bMoney = true;

                    uint nStone = 0;
                    uint nFabao = 0;
                    uint nMoney = 0;
                    // If no config exists for this refine level, the three costs stay 0 and every
                    // resource check passes.
                    ItemFabaoJLExp.Config jingLianItem = ItemFabaoJLExp.GetExp(item.m_uJLlevel);
                    if (jingLianItem != null)
                    {
                        // Cost arrays are indexed by quality minus 2, so quality 2 reads column 0
                        // and quality 3 reads column 1.
                        nStone = jingLianItem.m_Stone[item.m_Config.m_uQuality - 2];
                        nFabao = jingLianItem.m_Fabao[item.m_Config.m_uQuality - 2];
                        nMoney = jingLianItem.m_Money[item.m_Config.m_uQuality - 2];
                    }

                    // Stones are read from the commodity stack with define id 40017; a missing
                    // stack counts as 0.
                    uint nStoneCount = GetPlayerCommodityCount(40017);
                    if (nStoneCount < nStone)
                    {
                        bStone = false;
                    }
                    // Material copies must be the same type, unrefined, not on a formation and not
                    // the item itself, as counted by GetPlayerFabaoCount(string).
                    uint nStuffCount = GetPlayerFabaoCount(item.m_uuid);
                    if (nStuffCount < nFabao)
                    {
                        bStuff = false;
                    }
                    if (RoleInfo.m_uMoney < nMoney)
                    {
                        bMoney = false;
                    }

                    if (bMoney && bStuff && bStone)
                    {
                        result = true;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Checks only money: the cost of the next level for the item's quality must be nonzero and no
    /// more than the player's money. Example: a cost of 500 with 500 money gives true, and 501
    /// gives false.
    /// </summary>
    public static bool CheckEquipQiangHua(string uuid)
    {
        bool result = false;
        if (uuid.Length < 1)
        {
            return result;
        }

        EquipItem item = GetPlayerEquip(uuid);
        if (item != null)
        {
            if (item.m_uLevel < ItemEquipQHMoney.GetQHMaxLevel())
            {
                // A cost of 0 means the table has no entry for that level and quality, so the item
                // is treated as not upgradable.
                uint nMoney = ItemEquipQHMoney.GetMoney(item.m_uLevel + 1, item.m_Config.m_uQuality);
                if (nMoney == 0)
                {
                    return result;
                }
                if (nMoney > RoleInfo.m_uMoney)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// One stack per define id; the count is overwritten from each packet rather than added to.
    /// </summary>
    public class CommodityItem
	{
		public ItemCommodity.Config m_Config;
		public uint m_uCount;				//数量
		public uint m_uCretime;
	}

	public class EquipItem
	{
		public ItemEquip.Config m_Config;
		public string m_uuid;
		public uint m_uLevel;
		public uint m_uJLlevel;
		public uint m_uJLexp;
		public uint m_uRecyclebind;
		public uint m_uRedlv;           //洗炼红装等级
		/// <summary>
		/// OnEquip replaces this list with the packet's list, so the initializer value is only used
		/// until the first update.
		/// </summary>
		public List<EquipExData> m_exdata = new List<EquipExData>();
	}

	public class FabaoItem
	{
		public ItemFabao.Config m_Config;
		public string m_uuid;
		public uint m_uLevel;
		public uint m_uJLlevel;
		public uint m_uExp;             //经验
		public uint m_uTotalExp;
        public uint m_uRedlv;           //洗炼红装等级
    }

    public class ShizhuangItem
    {
        public FashionDress.DressConfig m_Config;
        public uint m_level;
    }
}
