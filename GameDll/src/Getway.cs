/*
 * Loads jump targets from config/getway.csv and sends the player to the game screen each target
 * names. GoTo(Config) checks the level limit and guild membership and records the current fight
 * power. It then either handles a few targets itself or calls skipExcludeMain and passes the
 * target's UI ID to the GoTo(uint) switch, which opens the matching screen. Branches of that
 * switch that cannot open their screen show a tip and call skipBackExcludeMain. Stage jumps are
 * asynchronous: the stage is kept in m_JumpStage, a CS_GetOneDupPointTime request is sent, and
 * OnUpdateGetDupInfo, registered in Init, shows the fight screen when the reply arrives.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;

class Getway
{
    /// <summary>
    /// Maps a uint ID to its Config. Only Init fills it, and callers get copies through GetWay
    /// rather than the stored objects.
    /// </summary>
    internal static Hashtable m_Fabao = new Hashtable();
    internal class Config
    {
        internal uint m_uID;
        internal uint m_uUIID;
        internal string m_strName;
        internal string m_uIconID;
        internal string m_strDesc;
        internal uint m_uLevelLimit;
        internal uint m_uHardLevel;
        internal uint m_shopItemId;
    }

    /// <summary>
    /// Holds the stage from the last GoTo that stored one; OnUpdateGetDupInfo passes it to the
    /// fight screen when the server reply comes back.
    /// </summary>
    internal static Duplicate.Stage m_JumpStage = null;
    /// <summary>
    /// Holds the latest stage-time reply only while OnUpdateGetDupInfo hands control to the fight
    /// screen; it is null at all other times.
    /// </summary>
    internal static SC_GetOneDupPointTime m_DupJumpInfo = null;

    internal static void Init()
    {
        // The handler for message 1567 parses it as SC_GetOneDupPointTime, the reply type for the
        // requests both GoTo overloads send.
        Network.Register(1567, OnUpdateGetDupInfo);

        CSVReader reader = new CSVReader("config/getway.csv");
        while (reader.NextLine())
        {
            uint uID = reader.NextUInt();
            // Rows with ID 0 are skipped, and a repeated ID keeps its first row, which also keeps
            // Hashtable.Add from throwing on a duplicate key.
            if (uID == 0)
                continue;
            if (GetWay(uID) != null)
                continue;

            Config config = new Config();
            config.m_uID = uID;
            config.m_uUIID = reader.NextUInt();
            config.m_strName = reader.NextString();
            config.m_uIconID = reader.NextString();
            config.m_strDesc = reader.NextString();
            config.m_uLevelLimit = reader.NextUInt();
            config.m_uHardLevel = reader.NextUInt();
            // No CSV column feeds the shop item ID. It stays 0 unless a caller sets it on its own
            // copy before calling GoTo.
            config.m_shopItemId = 0;
            m_Fabao.Add(config.m_uID, config);
        }
    }

    /// <summary>
    /// Returns a fresh copy, or null if the ID is unknown, so callers can change fields such as
    /// m_shopItemId without affecting the stored entry.
    /// </summary>
    internal static Config GetWay(uint uID)
    {
        Config config = Clone(uID);
        return config;
    }

    /// <summary>
    /// Copies every field into a new Config; the strings are the same instances, but because C#
    /// strings are immutable a caller can only replace them on its own copy.
    /// </summary>
    internal static Config Clone(uint uID)
    {
        Config config = (Config)m_Fabao[uID];
        if (config == null)
            return null;
        Config another = new Config()
        {
            m_uID = config.m_uID,
            m_uUIID = config.m_uUIID,
            m_strName = config.m_strName,
            m_uIconID = config.m_uIconID,
            m_strDesc = config.m_strDesc,
            m_uLevelLimit = config.m_uLevelLimit,
            m_uHardLevel = config.m_uHardLevel,
            m_shopItemId = config.m_shopItemId
        };
        return another;
    }

    internal static void  GoToDuplicateMain(Config con)
    {
        if (con != null)
        {
            uint uiID = con.m_uUIID;
            switch (uiID)
            {
                case 1:
                    break;
                case 2:
                    break;
                default:
                    break;
              
            }
           
        }

        
    }

    /// <summary>
    /// Returns false only for a null config, an unmet level limit, or a missing guild for UI 20 or
    /// 201. Every other path returns true, even when the screen afterwards shows a not-open tip.
    /// </summary>
    internal static bool GoTo(Config con, Duplicate.Stage stage = null, bool bNoMain = true)
    {
        if (con != null)
        {
            // Example: with m_uLevelLimit 30 and a level-25 player, LEVEL_LIMIT_NEW is formatted
            // with 30 and the target name, LIMIT_OPEN is appended, and nothing is opened.
            if (RoleInfo.m_uLevel < con.m_uLevelLimit)
            {
                string str = string.Format(StringManager.GetString("LEVEL_LIMIT_NEW"), con.m_uLevelLimit, con.m_strName) + StringManager.GetString("LIMIT_OPEN");
                TipsManage.ShowTips(str, 2f, false);
                return false;
            }
            // Both guild targets are refused here before any screen change, so the fallback in
            // GoTo(uint) case 20 runs only when that overload is called directly.
            if (con.m_uUIID == 20 || con.m_uUIID == 201)
            {
                if (GuildManager.m_uID == 0)
                {
                    TipsManage.ShowTips(StringManager.GetString("JUNTUAN_WEIJIARU"), 2f, false);
                    return false;
                }
            }
            MainHead.m_uOldFight = RoleInfo.m_uFight;//保存主角当前战斗力
            // The stage jump returns before skipExcludeMain is called; the screen switch happens
            // in OnUpdateGetDupInfo once the server replies. With a null stage, nothing is sent
            // and nothing opens.
            if (con.m_uUIID == 50) //武神副本
            {
                m_JumpStage = stage;
                if (stage != null)
                {
                    CS_GetOneDupPointTime send = new CS_GetOneDupPointTime
                    {
                        DefineID = stage.m_uID,
                        Type = (byte)stage.m_Parent.m_NodeType,
                    };
                    Network.Send(send);
                }
                return true;

            }
            // This screen is requested from the server, with isOpenUI set to 12, instead of being
            // opened locally, and this path also returns before skipExcludeMain.
            if (con.m_uUIID == 93) //精灵岛
            {
                CS_JDPU_OpenUI sendmsg = new CS_JDPU_OpenUI();
                sendmsg.isOpenUI = 12;
                Network.Send(sendmsg);
                return true;
            }

            bool skipNoMain = bNoMain;
            // Runs before any target below opens its screen; the failure branches in GoTo(uint)
            // call skipBackExcludeMain after it.
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, skipNoMain);
            //比较特殊的几个需要特殊处理
            if (con.m_uUIID == 8)
            {
                // UI 8 is handled by row ID: 801 opens the item shop and, if UIShopItem already
                // exists, jumps to m_shopItemId; 802 and 803 open the partner shop; any other ID
                // opens the item shop.
                if (con.m_uID == 801 )  //小法钱庄装备商店
                {
                    IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ITEM);

                    if (IGameUI<UIShopItem>.Instance(false) != null)
                        IGameUI<UIShopItem>.Instance(false).showGoodsByID(con.m_shopItemId);
                }
                else if (con.m_uID == 802 || con.m_uID == 803)
                {
                    IGameUI<UIShopPartner>.Instance(true);
                }
                else
                    IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ITEM);
            }
            else
            {
                // Stored so that a later stage-time reply for this jump can hand the stage to the
                // fight screen.
                m_JumpStage = stage;
                GoTo(con.m_uUIID, stage);
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// OnUpdateGetDupInfo sets this to true just before it creates a new fight screen for a stage
    /// jump; nothing here resets it.
    /// </summary>
    internal static bool showJumpBool = false;
    /// <summary>
    /// Dispatches on the UI ID alone and returns nothing; an ID with no case opens nothing.
    /// </summary>
    internal static void GoTo(uint nUiID, Duplicate.Stage stage = null)
    {
        
        switch (nUiID)
        {
            case 1: //探险
                // With a stage, the chapter of that stage is shown; without one, the chapter type
                // given for this case is shown.
                if (stage != null)
                {
                    IGameUI<FubenMain>.Instance(true).ShowStage(stage.m_Parent);
                }
                else
                {
                    IGameUI<FubenMain>.Instance(true).ShowStage(Duplicate.NodeType.ChapterNormal);
                }
		        break;
            case 2: //血战
                if (stage != null)
                {
                    IGameUI<FubenMain>.Instance(true).ShowStage(stage.m_Parent);
                }
                else
                {
                    IGameUI<FubenMain>.Instance(true).ShowStage(Duplicate.NodeType.ChapterHard);
                }
		        break;
            case 3:
		        IGameUI<FubenMain>.Instance(true).ShowChapter(Duplicate.NodeType.ChapterTiaozhan,-1);
		        break;
            case 4: 
				    BattleDaily.FBIDX_BEFOREINBATTLE = 0;
                    IGameUI<BattleDaily>.Instance(true);
		        break;
            case 5:
                IGameUI<UIPartnerList>.Instance(true);
                break;
            case 6:
                IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Equip);
                break;
            case 7:
                IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Fabao);
                break;
            case 8:
                IGameUI<UIShopPartner>.Instance(true);
                break;
            case 9:
                IGameUI<UIFriend>.Instance(true).ShowFriendList(UIFriend.EFriendTab.E_FRIEND);
                break;
            case 10:
                IGameUI<UIArena>.Instance(true);
                break;
            case 11:
                IGameUI<UIAnimalsInComing>.Instance(true); //异兽来袭
                break;
            case 12:
                IGameUI<UIStar>.Instance(true);
                break;
            case 13:
                IGameUI<UIEnergy>.Instance(true);
                break;
            case 14:
                SuiLuanManager.EnterSuiLuan();
                break;
            case 15:
                IGameUI<UIVip>.Instance(true);
                break;
            case 16:
                IGameUI<UIPartnerConfig>.Instance(true);
                break;
            case 17:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_PARTNER);
                break;
            case 18:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_GUWU);
                break;
            case 19:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ANIMAL);
                break;
            case 20:
                {
                    // Repeats the guild check from GoTo(Config) for direct callers; on failure it
                    // shows the tip and steps back with skipBackExcludeMain.
                    if (GuildManager.m_uID != 0)
                    {
                        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_JUNTUAN);
                    }
                    else
                    {
                        TipsManage.ShowTips(StringManager.GetString("JUNTUAN_WEIJIARU"), 2f, false);
                        GameUIManager.skipBackExcludeMain();
                    }
                }
                break;
            case 21:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ARENA);
                break;
            case 22:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_SUILUAN);
                break;
            case 23:
                IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
                break;
            case 24:
                {
                    IGameUI<BagMain>.Instance(true).SwitchTabByType(Item.ItemType.Awakening);
                }
                break;
            case 25:
                break;
            // GoTo(Config) handles 50 itself and returns, so this branch runs only for direct
            // calls; it sends the same request but leaves m_JumpStage as it was.
            case 50:
                if (stage != null)
                {
                    CS_GetOneDupPointTime send = new CS_GetOneDupPointTime
                    {
                        DefineID = stage.m_uID,
                        Type = (byte)stage.m_Parent.m_NodeType,
                    };
                    Network.Send(send);
                }
                break;
            case 51://武器强化
                {
                    IGameUI<ItemEquiQianghua>.Instance(true).showEmptyItemInfo(false);
                }
                break;
            case 52:
                IGameUI<ItemFabaoQianghua>.Instance(true).showEmptyItemInfo();
                break;
            case 53:
                IGameUI<ItemEquipJinglian>.Instance(true).showEmptyItemInfo(false);
                break;
            case 54:
                IGameUI<ItemFabaoJinglian>.Instance(true).showEmptyItemInfo();
                break;
            case 60:
                IGameUI<UIMission>.Instance(true).ShowAchieve();
                break;
            case 61:
                IGameUI<UIMission>.Instance(true).ShowMissions();
                break;
            case 65:
                {
                    // When the module is closed, this returns straight after the tip and the step
                    // back instead of breaking.
                    if (!ModuleManager.GetModuleState(global::EModule.ZhenFa))
                    {
                        string ContentStr = StringManager.GetString("BATTLEDAILY_NOTOPEN");
                        TipsManage.ShowTips(ContentStr, 2.0f, false);
                        GameUIManager.skipBackExcludeMain();
                        return;
                    }
                    IGameUI<UIQimenmain>.Instance(true);
                }
                break;
            case 66:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_MYSTERY);
                break;
            case 67:
                IGameUI<UILottery>.Instance(true);
                break;
            case 70:
                break;
            case 71:
                break;
            case 72:
                break;
            case 73:
                break;
            case 74:
                RolePartner.PartnerItem item = RolePartner.GetRolePartner();
                if (item != null)
                {
                    IGameUI<UIPartnerMain>.Instance(true).ShowPartner(null, item.uuid, UIPartnerMain.PageType.E_GUWU);
                }
                break;
            case 75:
                {
                    if (!ModuleManager.GetModuleState(global::EModule.KFJF))
                    {
                        string ContentStr = StringManager.GetString("BATTLEDAILY_NOTOPEN");
                        TipsManage.ShowTips(ContentStr, 2.0f, false);
                        GameUIManager.skipBackExcludeMain();
                        return;
                    }
                    IGameUI<UIServiceWarMain>.Instance(true);// 诸神争霸
                    // Returns rather than breaking; the effect is the same, since nothing follows
                    // the switch.
                    return;
                }
            case 76:
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_SERVICE_WAR);
                break;

            case 80:
                IGameUI<ActivityMain>.Instance(true);
                // Opens the activity window, then calls onBtnOnClick for each sorted activity
                // whose type matches the jump type, without stopping at the first match. If none
                // matches, only the window is shown and no tip appears.
                ActivityButMain.ActivityJump jump_case80 = ActivityButMain.m_Jump_MonthCard;
                for (int index = 0; index < ActivityManage.m_activitySort_list.Count; index++)
                {
                    if (ActivityManage.m_activitySort_list[index].m_ActivityType == jump_case80.type)
                    {
                        IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(index, true);
                    }
                }
                break;
            case 81://开服基金(活动类型和主界面钻石获取共用跳转目标码)
                IGameUI<ActivityMain>.Instance(true);
                // Same pattern as case 80, using the m_Jump_KaiFuJJ jump type.
                ActivityButMain.ActivityJump case81 = ActivityButMain.m_Jump_KaiFuJJ;
                for (int index = 0; index < ActivityManage.m_activitySort_list.Count; index++)
                {
                    if (ActivityManage.m_activitySort_list[index].m_ActivityType == case81.type)
                    {
                        IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(index, true);
                    }
                }
                break;
            case 82://横财/发财金(活动类型和主界面钻石获取共用跳转目标码)
                IGameUI<ActivityMain>.Instance(true);
                // Same pattern as case 80, using the m_Jump_Mammon jump type.
                ActivityButMain.ActivityJump case82 = ActivityButMain.m_Jump_Mammon;
                for (int index = 0; index < ActivityManage.m_activitySort_list.Count; index++)
                {
                    if (ActivityManage.m_activitySort_list[index].m_ActivityType == case82.type)
                    {
                        IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(index, true);
                    }
                }
                break;
            case 83://炼金术
                IGameUI<uiLianJinShu>.Instance(true);
                break;
            case 84://投资理财
                IGameUI<UIJewelrySongLi>.Instance(true);
                break;
            case 85://器灵养成主界面
                IGameUI<UIQiLingMain>.Instance(true);
                break;
            case 86://器灵洗练界面
                IGameUI<UIQiLingLottery>.Instance(true);
                break;
            case 87://器灵商点
                IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_QILING);
                break;
            case 88://器灵强化界面
                IGameUI<UIQlOperate>.Instance(true).GotoQiLingUI(UIQlOperate.OperateType.QIANGHUA);
                break;
            case 89://器灵淬炼界面
                IGameUI<UIQlOperate>.Instance(true).GotoQiLingUI(UIQlOperate.OperateType.CUILIAN);
                break;
            case 90://器灵功法
                break;
            case 91://诸神战纹
                IGameUI<UIJewelryAnMo>.Instance(true);
                break;
            case 92://聚灵
                IGameUI<UIJewelryShuangXiu>.Instance(true);
                break;
            case 94:
                IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_QILING);
                break;
                case 100:
                        bool bNianShou = false;
                        uint j = 0;

                        // Stops at the first NianShou activity; if the sorted list has none, a
                        // not-open tip is shown and the earlier skip is undone.
                        for (; j < ActivityManage.m_activitySort_list.Count; j++)
                        {
                            if (ActivityManage.m_activitySort_list[(int)j].m_ActivityType == ActivityType.NianShou)
                            {
                                bNianShou = true;
                                IGameUI<ActivityMain>.Instance(true);
                                IGameUI<ActivityButMain>.Instance(false).onBtnOnClick((int)j, true);
                                break;

                            }
                        }   
                        if (!bNianShou)
                        {
                            TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"), 2f);
                            GameUIManager.skipBackExcludeMain();
                        }    
                break;
	            case 101://首充(跳到首冲界面)
                        bool canOpen = true;
                        if (ActivityManage.m_Shouchong_GetList != null)
                        {
                            // The panel is blocked when entries 0 to 2 all equal 1 and
                            // m_Shouchong_Charge is nonzero, or when the list is null. A non-null
                            // list must hold at least three entries.
                            if ((ActivityManage.m_Shouchong_GetList[0] == 1)
                                && (ActivityManage.m_Shouchong_GetList[1] == 1) 
                                    && (ActivityManage.m_Shouchong_GetList[2] == 1)
                                      && (ActivityManage.m_Shouchong_Charge != 0))
                            {
                                canOpen = false;
                            }   
                        }            
                        else
                      {
                            canOpen = false;
                       }

                        if (canOpen)
                        {
                            IGameUI<ActivityShouchong>.Instance(true);
                        }
                        else
                        {
                            TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"), 2f);
                            GameUIManager.skipBackExcludeMain();
                        }
                break;
		    case 102://藏宝阁(技能书)
                IGameUI<UIShopPartner>.Instance(true).OnSelectItem(1);
                break;
	        case 103://藏宝阁(小将系统)
                IGameUI<UIShopPartner>.Instance(true).OnSelectItem(2);
	            break;
	        case 104://藏宝阁(仙玉)
                IGameUI<UIShopPartner>.Instance(true).OnSelectItem(4);
	            break;
            case 105://门派竞技
                bool bwwType = false;
                // Opens only when m_wwType is 1; any other value gives the GUILD_WWUNOPEN tip and
                // a step back.
                if (GuildManager.m_wwType == 1)//开启
                {
                    bwwType = true;
                    IGameUI<GuildDatiMain>.Instance(true);
                }
                if (!bwwType)
                {
                    TipsManage.ShowTips(StringManager.GetString("GUILD_WWUNOPEN"), 2f);
                    GameUIManager.skipBackExcludeMain();
                }
	            break;
            case 106://世界Boss
                {
                bool isOpen =false;
                // Both the TipsLevelOrVipInsufficient(100) check and the KFMBoss module state must
                // be true for the screen to open.
                if (OpenLimit.TipsLevelOrVipInsufficient(100) 
                                 && (ModuleManager.GetModuleState(EModule.KFMBoss)))
                    {
                       isOpen = true;
                    }
                    if (isOpen)
                    {
                        IGameUI<UIWorldBoss>.Instance(true);
                    }
                    else 
                    {
                        TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"), 2f);
                        GameUIManager.skipBackExcludeMain();
                    }
                }
                break;   
             case 107://活动大乐透(获得钻石)
                bool dalt = false;
                // Same first-match search as case 100, for the DaLeTou activity type.
                for (uint m = 0; m < ActivityManage.m_activitySort_list.Count; m++)
                {
                    if (ActivityManage.m_activitySort_list[(int)m].m_ActivityType == ActivityType.DaLeTou)
                    {
                        dalt = true;
                        IGameUI<ActivityMain>.Instance(true);
                        IGameUI<ActivityButMain>.Instance(false).onBtnOnClick((int)m, true);
                        break;
                    }
                }
                if (!dalt)
                {
                    TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"), 2f);
                    GameUIManager.skipBackExcludeMain();
                }
                break;

            case 201://点击进入帮派副本
                // Only sends the request; this method opens no screen for this ID.
                CS_FactionGetDupBaseInfo getFactionDup = new CS_FactionGetDupBaseInfo();
                Network.Send(getFactionDup);
                break;
        }
    }

    internal static void OnUpdateGetDupInfo(GaldevioPacket p)
    {
        SC_GetOneDupPointTime recv = new SC_GetOneDupPointTime(p);
        if (recv != null)
        {
            // Each reply runs skipExcludeMain, because the stage path in GoTo(Config) returned
            // before calling it.
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
            // Set only around the refresh or show call below and cleared right after, so it is
            // non-null only while the fight screen handles this reply.
            m_DupJumpInfo = recv;

                //星级探险
                if (IGameUI<FubenFight>.Instance(false) != null)
                {
                    IGameUI<FubenFight>.Instance(false).RefreshPage();
                }
                else
                {
                    // An open fight screen is refreshed in place; otherwise showJumpBool is set
                    // first and a new fight screen is created for m_JumpStage.
                    showJumpBool = true;
                    IGameUI<FubenFight>.Instance(true).ShowFight(m_JumpStage);
                }
            m_DupJumpInfo = null;

         
        }
    }

}
