/*
 * Keeps the client-side copy of shop state (exchange shops, VIP gift purchases, the item store,
 * draw pools and gold-gathering counts) in static fields and turns it into red-dot flags and UI
 * refreshes. Init wires each server message id to a handler, and each handler decodes its packet
 * into a typed message. The handler then replaces or patches the matching static field and tells
 * any open shop window to redraw. The query methods (GetVipShopState, GetXBState, CheckShopReward,
 * GetNormalShopState and the lookups) only read those fields, so they answer from whatever the
 * last received packets left there. Clear empties the lists and counters so a new session starts
 * from empty data.
 */
using System.Collections.Generic;

/// <summary>
/// 商店管理类
/// </summary>
static class ShopManager
{
    /// <summary>
    /// 注册商店相关消息
    /// </summary>
    internal static void Init()
    {
        // Handlers are keyed by message id, so Init must run before the server sends shop data.
        // Until these packets arrive, every list stays empty, and the queries below return false,
        // 0 or null.
        Network.Register(1301, new Network.NetworkMessageCallBack(OnGetShopInitData));
        Network.Register(1302, new Network.NetworkMessageCallBack(OnGetOneShopData));
        Network.Register(5666, new Network.NetworkMessageCallBack(OnGetVipShopData));
        Network.Register(1287, new Network.NetworkMessageCallBack(GetStoreMsg));
        Network.Register(1286, new Network.NetworkMessageCallBack(GetXBBaseMsg));
        Network.Register(1281, new Network.NetworkMessageCallBack(GetNormalShopMsg));
        Network.Register(1289, new Network.NetworkMessageCallBack(GetStoreBuyResult));
        Network.Register(1309, new Network.NetworkMessageCallBack(OnUpdateBindGatherTimes));
    }

    /// <summary>
    /// 清空商店数据
    /// </summary>
    internal static void Clear()
    {
        // Lists are cleared in place, so any caller still holding one of these references sees it
        // become empty.
        m_AllShopData.Clear();
        m_listVipShop.Clear();
        m_ListStoreItems.Clear();
        m_StorePriceOff = 0;
        m_XBList.Clear();
        m_nLeftTimes = 0;
        m_nFreeRefreshTimes1 = 0;
        m_nFreeRefreshTimes2 = 0;
    }

    /// <summary>
    /// 请求开启商店
    /// SC_OpenShop
    /// </summary>
    /// <param name="p"></param>
    static void GetNormalShopMsg(GaldevioPacket p)
    {
        SC_OpenShop oopenshop = new SC_OpenShop(p);
        // Only shop types 1 and 2 carry a free-refresh count worth keeping, type 4 goes to its own
        // window, and any other type is decoded and then ignored.
        if (oopenshop.shoptype == 1 || oopenshop.shoptype == 2)
        {
            if (oopenshop.shoptype == 1)
                m_nFreeRefreshTimes1 = oopenshop.freerefreshtimes;
            else if (oopenshop.shoptype == 2)
                m_nFreeRefreshTimes2 = oopenshop.freerefreshtimes;

            // Instance(false) is used as a lookup here: a null result means the window is not open
            // and nothing is redrawn.
            if (IGameUI<UIShopNormal>.Instance(false) != null)
            {                       
                IGameUI<UIShopNormal>.Instance(false).GetShopMsg(oopenshop);
            }
            if (IGameUI<UIShopMain>.Instance(false) != null)
            {
                // The red dots are recomputed after the stored refresh counts change, because
                // GetNormalShopState reads those counts.
                IGameUI<UIShopMain>.Instance(false).UpdateShopTypeRed(E_SHOP_TYPE.E_PARTNER);
                IGameUI<UIShopMain>.Instance(false).UpdateShopTypeRed(E_SHOP_TYPE.E_GUWU);
            }
        }
        if (oopenshop.shoptype == 4 && IGameUI<UIShopZhenFa>.Instance(false) != null)
        {
            IGameUI<UIShopZhenFa>.Instance(false).GetShopMsg(oopenshop);
        }
    }

    /// <summary>
    /// 请求商店信息
    /// SC_ShopDataInit
    /// </summary>
    /// <param name="p"></param>
    static void OnGetShopInitData(GaldevioPacket p)
    {
        SC_ShopDataInit palldata = new SC_ShopDataInit(p);

        // The whole list is replaced by reference. Later per-goods updates from OnGetOneShopData
        // patch this new list.
        m_AllShopData = palldata.shopdatalist;
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eJingji, CheckShopReward(UIShopExchange.ShopType.Arena));
        bool bSJRed = CheckShopReward(UIShopExchange.ShopType.SJZD);
        // The Suiluan dot stays lit while the SuiLuan flag is set; only when that flag is false
        // does the exchange-shop check decide it.
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eSuiluan, SuiLuanManager.m_bSuiLuanRed ? true : bSJRed);

        if (IGameUI<UIShopExchange>.Instance(false) != null)
        {
            IGameUI<UIShopExchange>.Instance(false).UpdateRedPoint();
        }
    }

    /// <summary>
    /// 刷新一个商店内商品数量
    /// SC_ShopDataUpdateOneShopOneGoods
    /// </summary>
    /// <param name="p"></param>
    static void OnGetOneShopData(GaldevioPacket p)
    {
        SC_ShopDataUpdateOneShopOneGoods pupdate = new SC_ShopDataUpdateOneShopOneGoods(p);

        // Every shop whose type matches is patched, not just the first one. Each shop gets the new
        // unlock condition and updated purchase counts.
        for (int i = 0; i < m_AllShopData.Count; i++)
        {
            ShopDataInitOneShop oneshop = m_AllShopData[i];
            if (oneshop.shoptype == pupdate.shoptype)
            {
                oneshop.cond = pupdate.cond;

                bool bNeedNewBuy = true;
                // A zero count means the daily list is left alone rather than overwritten. For
                // example, daybuynum 0 with totalbuynum 3 touches only totallist.
                if (pupdate.daybuynum != 0)
                {
                    // The loop does not stop at the first match, so duplicate ids would all
                    // receive the new count. A new entry is appended only when no id matched.
                    for (int j = 0; j < oneshop.buylist.Count; j++)
                    {//每日已存在
                        if (oneshop.buylist[j].id == pupdate.id)
                        {
                            oneshop.buylist[j].num = pupdate.daybuynum;
                            bNeedNewBuy = false;
                        }
                    }
                    if (bNeedNewBuy)
                    {//每日列表中不存在
                        ShopDataInitOneItem onePer = new ShopDataInitOneItem();
                        onePer.id = pupdate.id;
                        onePer.num = pupdate.daybuynum;
                        oneshop.buylist.Add(onePer);
                    }
                }

                bNeedNewBuy = true;
                if (pupdate.totalbuynum != 0)
                {
                    for (int j = 0; j < oneshop.totallist.Count; j++)
                    {//总数量已存在
                        if (oneshop.totallist[j].id == pupdate.id)
                        {
                            oneshop.totallist[j].num = pupdate.totalbuynum;
                            bNeedNewBuy = false;
                        }
                    }
                    if (bNeedNewBuy)
                    {//总量列表中不存在
                        ShopDataInitOneItem onePer = new ShopDataInitOneItem();
                        onePer.id = pupdate.id;
                        onePer.num = pupdate.totalbuynum;
                        oneshop.totallist.Add(onePer);
                    }
                }
            }
        }

        // The red-dot refresh repeats OnGetShopInitData, because a purchase can use up the last
        // affordable exchange.
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eJingji, CheckShopReward(UIShopExchange.ShopType.Arena));
        bool bSJRed = CheckShopReward(UIShopExchange.ShopType.SJZD);
        UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eSuiluan, SuiLuanManager.m_bSuiLuanRed ? true : bSJRed);

        if (IGameUI<UIShopExchange>.Instance(false) != null)
        {
            IGameUI<UIShopExchange>.Instance(false).UpdateRedPoint();
        }
    }

    /// <summary>
    /// 请求Vip商店数据 
    /// SC_StoreBuyVipData
    /// </summary>
    /// <param name="p"></param>
    static void OnGetVipShopData(GaldevioPacket p)
    {
        SC_StoreBuyVipData packetData = new SC_StoreBuyVipData(p);
        // The list holds the VIP levels whose gift has already been bought; GetVipShopState
        // searches it by level.
        m_listVipShop = packetData.list;
    }

    /// <summary>
    /// 请求商店  道具、礼包、刷新CD等信息 
    /// SC_StoreItem
    /// </summary>
    /// <param name="p"></param>
    static void GetStoreMsg(GaldevioPacket p)
    {
        SC_StoreItem packetData = new SC_StoreItem(p);

        // The item list and discount are replaced together, so the store window reads a consistent
        // pair when ShowGoods runs.
        m_ListStoreItems = packetData.item;
        m_StorePriceOff = packetData.priceoff;

        if (IGameUI<UIShopItem>.Instance(false) != null)
        {
            IGameUI<UIShopItem>.Instance(false).ShowGoods();
        }
    }

    /// <summary>
    /// 请求商店  武将池初始化信息
    /// SC_XBBaseInfo
    /// </summary>
    /// <param name="p"></param>
    static void GetXBBaseMsg(GaldevioPacket p)
    {
        SC_XBBaseInfo packetData = new SC_XBBaseInfo(p);
        m_nLeftTimes = packetData.purpletimes;
        // Index 0 and index 1 of this list are read by GetXBState as the first and second pools,
        // so the server's order matters.
        m_XBList = packetData.xblist;
        m_bHasTenFirst = packetData.tenfirst;

        // Each partner window is refreshed independently; any number of them may be open at once.
        if (IGameUI<UIShopPartner>.Instance(false) != null)
        {
            IGameUI<UIShopPartner>.Instance(false).ShowPartnerShop();
        }
        if (IGameUI<UIShopPartnerShow2>.Instance(false) != null)
        {
            IGameUI<UIShopPartnerShow2>.Instance(false).UpdateInfo();
        }
        if (IGameUI<UIShopPartnerGet1>.Instance(false) != null)
        {
            IGameUI<UIShopPartnerGet1>.Instance(false).UpdateInfo();
        }
    }

    /// <summary>
    /// 刷新商店
    /// CS_OpenStore
    /// </summary>
    /// <param name="type">1日常，2军团，4聚义厅，30神秘商店</param>
    internal static void UpdateStore(uint type = 0)
    {
        // The type is narrowed to a byte, so values above 255 lose their high bits; the default 0
        // is sent as is.
        Network.Send(new CS_OpenStore()
        {
            shoptype = (byte)type,
        });
    }

    /// <summary>
    /// 指定vip等级的礼包是否已经被购买
    /// </summary>
    /// <param name="vipLevel">vip等级</param>
    /// <returns>bool</returns>
    internal static bool GetVipShopState(uint vipLevel)
    {
        // Linear search; the result is true only when the exact level value is present.
        for (int i = 0; i < m_listVipShop.Count; i++)
        {
            if (m_listVipShop[i] == vipLevel)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// vip是否有可以购买的礼包
    /// </summary>
    /// <returns>bool</returns>
    internal static bool GetVipShopState()
    {
        // The m_bInitGiftRed flag suppresses the VIP red dot entirely, whatever gifts remain.
        if (ShopManager.m_bInitGiftRed) return false;

        // For example, at VIP 5, with table levels 1 to 10 and bought levels {1,2,3}, level 4 is
        // reached but not bought, so the method returns true.
        for (int i = 0; i < VipLevel.m_VipLevel.Length; i++)
        {
            if (RoleInfo.m_uVipLevel >= VipLevel.m_VipLevel[i].m_uLevel)
            {// 到达礼包领取等级
                if (!GetVipShopState(VipLevel.m_VipLevel[i].m_uLevel)) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 武魂池抽卡状态
    /// </summary>
    /// <returns></returns>
    internal static bool GetPartnerShopState()
    {
        // Pool index 2 goes through GetXBState, which checks only index 0 and index 1.
        return GetXBState(0) || GetXBState(1) || GetXBState(2);
    }

    /// <summary>
    /// 判断指定武魂池是否有可以抽卡红点
    /// </summary>
    /// <param name="type">所属池 0~3</param>
    /// <returns></returns>
    internal static bool GetXBState(uint type)
    {
        // Pool 0 needs its cooldown at zero and some draws left: maxcnt 5 with curcnt 3 gives 2,
        // which returns true. Pool 1 needs only a zero cooldown. Any other index returns false.
        if (type == 0)
        {
            if (m_XBList.Count > 0)
            {

                if (m_XBList[0].cd == 0)
                {
                    int nValue = m_XBList[0].maxcnt - m_XBList[0].curcnt;

                    if (nValue != 0) return true;
                }

            }
        }
        else if (type == 1)
        {
            if (m_XBList.Count > 1)
            {
                if (m_XBList[1].cd == 0) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 获取指定商店的解锁条件
    /// </summary>
    /// <param name="shopType"></param>
    /// <returns></returns>
    internal static uint GetShopCondition(uint shopType)
    {
        // A missing shop yields 0, which callers cannot tell apart from a real condition of 0.
        uint nCond = 0;
        for (int i = 0; i < m_AllShopData.Count; i++)
        {
            ShopDataInitOneShop oneShop = m_AllShopData[i];
            if (oneShop.shoptype == shopType)
            {
                nCond = oneShop.cond;
                break;
            }
        }

        return nCond;
    }

    /// <summary>
    /// 更新指定商店的解锁条件
    /// </summary>
    /// <param name="shopType"></param>
    /// <param name="uCondition"></param>
    internal static void UpdateShopCondition(uint shopType, uint uCondition)
    {
        // Only the first shop of that type is updated; if none exists, nothing happens.
        for (int i = 0; i < m_AllShopData.Count; i++)
        {
            ShopDataInitOneShop oneShop = m_AllShopData[i];
            if (oneShop.shoptype == shopType)
            {
                oneShop.cond = uCondition;
                return;
            }
        }
    }

    /// <summary>
    /// 根据商品表的id获取商店列表内的购买条目对象
    /// </summary>
    /// <param name="nDefineID"></param>
    /// <returns></returns>
    internal static StoreItem GetGoodsInfo(uint nDefineID)
    {
        // Matches on the table id (defineid), not the unique goods id, and returns the first hit
        // or null.
        for (int i = 0; i < m_ListStoreItems.Count; i++)
        {
            StoreItem per = m_ListStoreItems[i];
            if (per.defineid == nDefineID)
            {
                return per;
            }
        }
        return null;
    }

    /// <summary>
    /// 通过商品唯一id查找之前刷新得到的的条目对象
    /// </summary>
    /// <param name="nGoodsID"></param>
    /// <returns></returns>
    internal static StoreItem GetGoodsInfoByID(uint nGoodsID)
    {
        // Matches on the unique goods id from the last store refresh; returns null if that entry
        // is not in the current list.
        for (int i = 0; i < m_ListStoreItems.Count; i++)
        {
            StoreItem per = m_ListStoreItems[i];
            if (per.id == nGoodsID)
            {
                return per;
            }
        }
        return null;
    }

    /// <summary>
    /// 检测指定商店是否有可兑换的红点
    /// </summary>
    /// <returns></returns>
    internal static bool CheckShopReward(UIShopExchange.ShopType nShopType)
    {
        // Only the first shop of the requested type is examined. Types other than Arena, WeiMing
        // and JunTuan break out and report false, as does a shop that was never received.
        for (int i = 0; i < m_AllShopData.Count; i++)
        {
            ShopDataInitOneShop oneShop = m_AllShopData[i];
            if (oneShop.shoptype == (int)nShopType)
            {
                if (oneShop.shoptype == (int)UIShopExchange.ShopType.Arena)
                {
                    if (OpenLimit.GetOpen((uint)OpenLimit.LIMIT_TYPE.LIMIT_ARENA) == false)
                        return false;

                    // Arena passes bConditionBig false, so goods qualify when their condition is
                    // at least the shop's value. For example, shop cond 50 with goods condition
                    // 100 passes, while 30 does not.
                    return CheckRewardCondition(ShopConfig.m_ArenaItems, oneShop, 2, false);
                }
                else if (oneShop.shoptype == (int)UIShopExchange.ShopType.WeiMing)
                {
                    if (OpenLimit.GetOpen((uint)OpenLimit.LIMIT_TYPE.LIMIT_SHOP_WEIMING) == false)
                        return false;

                    return CheckRewardCondition(ShopConfig.m_WeiMingItems, oneShop, 4, true);
                }
                else if (oneShop.shoptype == (int)UIShopExchange.ShopType.JunTuan)
                {
                    if (OpenLimit.GetOpen((uint)OpenLimit.LIMIT_TYPE.LIMIT_RELATION) == false)
                        return false;

                    // A guild id of 0 means the JunTuan check stops here with no red dot.
                    if (GuildManager.m_uID == 0) return false;

                    return CheckRewardCondition(ShopConfig.m_JunTuanItems, oneShop, 3, true);
                }
                else
                {
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 检测兑换列表内由可兑换商品
    /// </summary>
    /// <param name="goodsList"></param>
    /// <param name="shopData"></param>
    /// <returns></returns>
    private static bool CheckRewardCondition(List<ShopConfig.GoodsItem>goodsList, ShopDataInitOneShop shopData, uint nTabIndex, bool bConditionBig)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            ShopConfig.GoodsItem oneGoods = goodsList[i];
            // Only goods on the given tab are considered; the tab numbers passed in pair each shop
            // with its tab in the shared config list.
            if (oneGoods.m_nTab != nTabIndex) continue;

            if (oneGoods.m_nCondition != 0)
            {
                // With bConditionBig true, goods qualify when their condition is at most the
                // shop's value; a goods condition of 0 skips the test.
                bool bConditionEnough = bConditionBig ? (oneGoods.m_nCondition <= shopData.cond) : (oneGoods.m_nCondition >= shopData.cond);
                if (bConditionEnough == false) return false;
            }

            bool bMoneyEnough1 = RoleInfo.GetMoneyCount((RewardManager.ERewardType)oneGoods.m_nMoneyType1, oneGoods.m_nMoneyID1) >= oneGoods.m_nMoneyNum1;
            bool bMoneyEnough2 = RoleInfo.GetMoneyCount((RewardManager.ERewardType)oneGoods.m_nMoneyType2, oneGoods.m_nMoneyID2) >= oneGoods.m_nMoneyNum2;
            
            if (bMoneyEnough1 && bMoneyEnough2)
            {
                // A nonzero lifetime cap takes priority over the daily cap. For example, total 0
                // with daily 3 uses 3.
                uint nMaxBuy = oneGoods.m_nTotalMaxBuy > 0 ? oneGoods.m_nTotalMaxBuy : oneGoods.m_nMaxBuy;
                int nLeftNum = GetShopLeftNum(shopData, oneGoods.m_nID, nMaxBuy);
                // A result of -1 (no cap) also counts as "can buy", because only 0 means nothing
                // is left.
                if (nLeftNum != 0) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 获取兑换条目的剩余购买次数
    /// </summary>
    /// <param name="oneshop"></param>
    /// <param name="nID"></param>
    /// <param name="nNum"></param>
    /// <returns></returns>
    private static int GetShopLeftNum(ShopDataInitOneShop oneshop, uint nID, uint nNum)
    {
        // A cap of 0 is treated as unlimited and reported as -1.
        if (nNum == 0) return -1;

        // The daily list is checked first; if the id is found there, the lifetime list is never
        // consulted.
        for (int i = 0; i < oneshop.buylist.Count; i++)
        {//日常限购已购买
            if (oneshop.buylist[i].id == nID)
            {
                // The subtraction happens on uint, so buying more than the cap wraps around.
                // Casting back to int turns small overruns negative, and the check clamps them to
                // 0. For example, 3 - 5 gives -2, which returns 0.
                int nValue  = (int)(nNum - oneshop.buylist[i].num);
                return nValue < 0 ? 0 : nValue;
            }
        }

        for (int i = 0; i < oneshop.totallist.Count; i++)
        {//终身限购已购买
            if (oneshop.totallist[i].id == nID)
            {
                int nValue  = (int)(nNum - oneshop.totallist[i].num);
                return nValue < 0 ? 0 : nValue;
            }
        }

        // No purchase record means the full cap is still available.
        return (int)nNum;
    }

    /// <summary>
    /// 指定类型商店是否存在红点
    /// </summary>
    /// <param name="nShopType"></param>
    /// <returns></returns>
    internal static bool GetNormalShopState(uint nShopType)
    {
        // The red dot shows only when the stored free-refresh count equals exactly 10. Shop 2 also
        // requires that open-limit check to pass.
        if (nShopType == 1)
            return m_nFreeRefreshTimes1 == 10;
        else if (nShopType == 2)
            return m_nFreeRefreshTimes2 == 10 && OpenLimit.GetOpen(26u);
        else
            return false;
    }
 
    internal static void OnUpdateBindGatherTimes(GaldevioPacket p)
    {
        SC_BindGatherTimes palldata = new SC_BindGatherTimes(p);

        if (palldata == null)
        {
            return;
        }
        // The day's bound-gold total is stored separately, and the whole packet is kept for later
        // reads.
        m_TotleJinbi = palldata.todayAllbind;
        m_BindGatherTimes = palldata;

        if (IGameUI<uiLianJinShu>.Instance(false) != null)
        {
            IGameUI<uiLianJinShu>.Instance(false).refreshPage();
        }

    }
    /// <summary>
    /// 购买商店物品返回的信息
    /// SC_StoreBuyOk
    /// </summary>
    /// <param name="p"></param>
    internal static void GetStoreBuyResult(GaldevioPacket p)
    {
        SC_StoreBuyOk pMsg = new SC_StoreBuyOk(p);

        // The matching entry's fields are patched in place rather than replaced, so references
        // obtained earlier from GetGoodsInfo see the new price, total and buy count.
        for (int i = 0; i < m_ListStoreItems.Count; i++)
        {
            StoreItem per = m_ListStoreItems[i];
            if (per.id != pMsg.item.id)
            {//不是当前修改的商品条目
                continue;
            }
            per.price = pMsg.item.price;
            per.total = pMsg.item.total;
            per.buytimes = pMsg.item.buytimes;
            per.type = pMsg.item.type;
        }

        // Only the first open window in this order is notified. The item shop receives the unique
        // id, and the other windows receive the table id.
        if (IGameUI<UIShopItem>.Instance(false) != null)
        {//数据下来时当前在商店界面中
            IGameUI<UIShopItem>.Instance(false).GetStoreBuyResult(pMsg.item.id);
        }
        else if (IGameUI<UIShopSelectNum>.Instance(false) != null)
        {
            IGameUI<UIShopSelectNum>.Instance(false).GetStoreBuyResult(pMsg.item.defineid);
        }
        else if (IGameUI<FubenFight>.Instance(false) != null)
        {
            IGameUI<FubenFight>.Instance(false).GetStoreBuyResult(pMsg.item.defineid);
        }
        else if (IGameUI<FubenFightJump>.Instance(false) != null)
        {
            IGameUI<FubenFightJump>.Instance(false).GetStoreBuyResult(pMsg.item.defineid);
        }
        // The prompt sound plays on every purchase result, whether or not a window was open.
        AudioManager.Play("audio/yinxiao_tishi1.wav.audio", false);
    }

    internal enum PoolType
    {
        //武魂池
        LiangPin = 1,    // 良品武魂池
        JiPin = 2,   // 绝品武魂池
                        //宝石池
        Shan = 3,    // 闪宝石池
        ZhongLi = 4,   // 重力宝石池
        XieE = 5,    // 邪恶宝石池
        Shou = 6,    // 狩猎宝石池
        Times20 = 10     //20倍选将池
    }
    //武魂池
    internal static float m_fOneZhaoMuCost = 300.0f;
    internal static float m_fTenZhaomuCost = 2800.0f;

    /// <summary>
    /// Each shop keeps its unlock condition plus its daily (buylist) and lifetime (totallist)
    /// purchase counts, and these are read by the red-dot checks.
    /// </summary>
    internal static List<ShopDataInitOneShop> m_AllShopData = new List<ShopDataInitOneShop>();
    internal static List<uint> m_listVipShop = new List<uint>();
    internal static List<StoreItem> m_ListStoreItems = new List<StoreItem>();
    /// <summary>
    /// Set from each store packet and reset to 0 by Clear.
    /// </summary>
    internal static float m_StorePriceOff = 0;
    /// <summary>
    /// Draw pools are indexed by position: index 0 and index 1 are read by GetXBState.
    /// </summary>
    internal static List<XBBaseInfo> m_XBList = new List<XBBaseInfo>();

    internal static int m_nLeftTimes = 0;//剩余轮回抽卡数
    internal static uint m_nFreeRefreshTimes1 = 0;//日常商店免费刷新次数
    internal static uint m_nFreeRefreshTimes2 = 0;//军团商店免费刷新次数

    /// <summary>
    /// When true, GetVipShopState() returns false at once. Clear does not reset it.
    /// </summary>
    internal static bool m_bInitGiftRed = false;
    internal static bool m_bHasTenFirst = false;
    internal static SC_BindGatherTimes m_BindGatherTimes = null;
    internal static SC_BindGather m_BindGather = null;
    internal static uint m_TotleJinbi = 0;
}
