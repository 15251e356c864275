/*
 * Works out from game config and player state whether any spirit action is open now, to drive a
 * red hint dot. CheckIsShowRed chains four roster checks. The compose, upgrade and refine checks
 * walk the config list QiLingSystemConfig.m_QlBaseList, and the gem check walks the owned list
 * QlManager.m_qllist. Each returns on the first spirit that qualifies, and the ById variants run
 * the same upgrade, refine or gem test for one spirit. The upgrade and refine checks consult the
 * clicked-id sets on UIQlOperate, so their answers change as the player visits spirits. The class
 * holds no fields, so every call reads current values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Decides whether to show the spirit red dot, testing compose, upgrade, refine and gem checks in
/// order and stopping at the first hit.
/// </summary>
internal static class QlRedManage
{
    //气灵红点
    internal static bool CheckIsShowRed()
    {
        // Later checks are skipped once one returns true; the order only changes how much work is
        // done, since any single hit gives the same answer.
        bool isCompose = CheckIsCanCompose();
        if(isCompose)
        {
            return true;
        }

        bool isQh = CheckIsCanQianghua();
        if(isQh)
        {
            return true;
        }

        bool isCl = CheckIsCanCuilian();
        if(isCl)
        {
            return true;
        }

        bool isXq = CheckIsCanXiangQian();
        if(isXq)
        {
            return true;
        }

        return false;
    }

    //是否能合成气灵
    internal static bool CheckIsCanCompose()
    {
        // Only spirits the player does not yet own count, and only when enough of their shard item
        // is held.
        for (int i = 0; i < QiLingSystemConfig.m_QlBaseList.Count; i++)
        {
            bool isHad = QlManager.CheckIsHad(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID);
            if (!isHad)
            {
                RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(QiLingSystemConfig.m_QlBaseList[i].m_qlspId);
                // A missing commodity entry counts as none held, so it never qualifies. Example:
                // with m_qlspNum 30, holding 29 shards is false and holding 30 is true.
                if (item != null && item.m_uCount >= QiLingSystemConfig.m_QlBaseList[i].m_qlspNum)
                {
                    return true;
                }
            }
        }

        // Also false when the config list is empty.
        return false;
    }

    internal static bool CheckIsCanQianghua()
    {
        // Upgrade and refine hints depend on unlock 88. Spirits whose id is in the clicked set are
        // skipped, so the dot clears once the player has visited them.
        if (!OpenLimit.GetOpen(88))
        {
            return false;
        }

        for (int i = 0; i < QiLingSystemConfig.m_QlBaseList.Count; i++)
        {
            // Spirits failing QlManager.CheckIsUp are not considered at all, before the clicked
            // set is consulted.
            bool isUp = QlManager.CheckIsUp(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID);
            if(isUp)
            {
                if(!UIQlOperate.m_ClickedQhId.Contains(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID))
                {
                    uint id = QiLingSystemConfig.m_QlBaseList[i].m_nDefineID;

                    // Commodity 40310 is looked up for each candidate spirit, and its count is
                    // compared with the current row's m_count.
                    RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40310);
                    QiLingInfo info = QlManager.GetQiLingInfo(id);
                    if(info == null)
                    {
                        // A spirit without runtime info is skipped rather than ending the scan.
                        continue;
                    }

                    // Level rows are keyed as id*1000+level. Example: spirit 12 at level 4 reads
                    // row 12004 for the cost and 12005 to confirm a next level exists.
                    QiLingSystemConfig.QlBaseSj cast = QiLingSystemConfig.GetSjBase(id * 1000 + info.level);
                    // The next-level row only needs to exist; the cost is taken from the current
                    // row.
                    QiLingSystemConfig.QlBaseSj baseData = QiLingSystemConfig.GetSjBase(id * 1000 + info.level + 1);
                    uint level = RoleInfo.m_uLevel;
                    // For these language settings the level cap is double the role level.
                    if (RoleInfo.m_language.Contains("CNN") || RoleInfo.m_language == "THAI")
                    {
                        level = RoleInfo.m_uLevel * 2;
                    }
                    // Every condition must hold: a next row exists, the level is below the cap,
                    // the item is held, and both item count and money cover the current row.
                    // Example: at role level 40 outside those language settings the cap is 40, so
                    // a spirit at level 40 does not qualify.
                    if (baseData != null && info.level < level && item != null && item.m_uCount >= cast.m_count && RoleInfo.m_uMoney >= cast.m_bind)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    internal static bool CheckIsCanCuilian()
    {
        if (!OpenLimit.GetOpen(88))
        {
            return false;
        }

        for (int i = 0; i < QiLingSystemConfig.m_QlBaseList.Count; i++)
        {
            bool isUp = QlManager.CheckIsUp(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID);
            if (isUp)
            {
                if(!UIQlOperate.m_ClickedClId.Contains(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID))
                {
                    uint id = QiLingSystemConfig.m_QlBaseList[i].m_nDefineID;
                    // The base entry supplies m_qlspId, the spirit's own shard item, which is the
                    // second refine cost.
                    QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(id);

                    QiLingInfo info = QlManager.GetQiLingInfo(id);
                    if(info == null)
                    {
                        continue;
                    }

                    // Refine rows use the same id*1000+level key, with cllevel as the level.
                    QiLingSystemConfig.QlBaseCl cast = QiLingSystemConfig.GetClBase(id * 1000 + info.cllevel);
                    QiLingSystemConfig.QlBaseCl clBase = QiLingSystemConfig.GetClBase(id * 1000 + info.cllevel + 1);

                    // Refine needs commodity 40311 against m_countss and the shard item against
                    // m_countsp, plus money against m_bind.
                    RoleItem.CommodityItem refineItem = RoleItem.GetPlayerCommodity(40311);
                    RoleItem.CommodityItem shardItem = RoleItem.GetPlayerCommodity(baseData.m_qlspId);

                    if (clBase != null && refineItem != null && refineItem.m_uCount >= cast.m_countss && shardItem != null && shardItem.m_uCount >= cast.m_countsp && RoleInfo.m_uMoney >= cast.m_bind)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //是否能强化某个气灵
    internal static bool CheckIsCanQianghuaById(uint id)
    {
        // Unlike the roster check, a missing info returns false. The loop only locates the config
        // entry for id, so an id absent from the config list yields false.
        if (!OpenLimit.GetOpen(88))
        {
            return false;
        }

        bool isUp = QlManager.CheckIsUp(id);
        if (!isUp)
        {
            return false;
        }

        for (int i = 0; i < QiLingSystemConfig.m_QlBaseList.Count; i++)
        {
            if (id == QiLingSystemConfig.m_QlBaseList[i].m_nDefineID)
            {
                // An already clicked spirit returns false at once, without any cost lookup.
                if (!UIQlOperate.m_ClickedQhId.Contains(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID))
                {
                    uint nId = QiLingSystemConfig.m_QlBaseList[i].m_nDefineID;

                    RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40310);
                    QiLingInfo info = QlManager.GetQiLingInfo(nId);
                    if (info == null)
                    {
                        return false;
                    }

                    QiLingSystemConfig.QlBaseSj cast = QiLingSystemConfig.GetSjBase(nId * 1000 + info.level);
                    QiLingSystemConfig.QlBaseSj baseData = QiLingSystemConfig.GetSjBase(nId * 1000 + info.level + 1);
                    uint level = RoleInfo.m_uLevel;
                    if (RoleInfo.m_language.Contains("CNN") || RoleInfo.m_language == "THAI")
                    {
                        level = RoleInfo.m_uLevel * 2;
                    }
                    if (baseData != null && 
                        info.level < level && 
                        item != null && 
                        item.m_uCount >= cast.m_count && RoleInfo.m_uMoney >= cast.m_bind)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors CheckIsCanCuilian for one spirit, with the same early-return rules as
    /// CheckIsCanQianghuaById.
    /// </summary>
    internal static bool CheckIsCanCuilianById(uint id)
    {
        if (!OpenLimit.GetOpen(88))
        {
            return false;
        }

        bool isUp = QlManager.CheckIsUp(id);
        if (!isUp)
        {
            return false;
        }

        for (int i = 0; i < QiLingSystemConfig.m_QlBaseList.Count; i++)
        {
            if(id == QiLingSystemConfig.m_QlBaseList[i].m_nDefineID)
            {
                if (!UIQlOperate.m_ClickedClId.Contains(QiLingSystemConfig.m_QlBaseList[i].m_nDefineID))
                {
                    uint nId = QiLingSystemConfig.m_QlBaseList[i].m_nDefineID;
                    QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(nId);

                    QiLingInfo info = QlManager.GetQiLingInfo(nId);
                    if (info == null)
                    {
                        return false;
                    }

                    QiLingSystemConfig.QlBaseCl cast = QiLingSystemConfig.GetClBase(nId * 1000 + info.cllevel);
                    QiLingSystemConfig.QlBaseCl clBase = QiLingSystemConfig.GetClBase(nId * 1000 + info.cllevel + 1);

                    RoleItem.CommodityItem refineItem = RoleItem.GetPlayerCommodity(40311);
                    RoleItem.CommodityItem shardItem = RoleItem.GetPlayerCommodity(baseData.m_qlspId);
                    if (clBase != null &&
                        refineItem != null && 
                        refineItem.m_uCount >= cast.m_countss && 
                        shardItem != null && 
                        shardItem.m_uCount >= cast.m_countsp && 
                        RoleInfo.m_uMoney >= cast.m_bind)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        return false;
    }

    internal static bool CheckIsCanXiangQian()
    {
        //开启，有气灵，有宝石
        if(!OpenLimit.GetOpen(98) || !ModuleManager.GetModuleState(EModule.QLXQHC))
        {
            return false;
        }

        // Only owned spirits are scanned. Each delegates to the ById check, which repeats the
        // unlock and module test for that spirit.
        for(int i = 0; i < QlManager.m_qllist.Count; i++)
        {
            QiLingInfo info = QlManager.m_qllist[i];
            if(info != null)
            {
                bool isCan = CheckIsCanXiangQianById(info.qlid);
                if(isCan)
                {
                    return true;
                }
            }
        }

        return false;
    }

    internal static bool CheckIsCanXiangQianById(uint id)
    {
        if (!OpenLimit.GetOpen(98) || !ModuleManager.GetModuleState(EModule.QLXQHC))
        {
            return false;
        }

        QiLingInfo info = QlManager.GetQiLingInfo(id);
        if(info != null)
        {
            // Without the base config there is no allowed-gem list or slot table, so the result is
            // false.
            QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(id);
            if(baseData != null)
            {
                // Collects held gems (count above zero) that are in this spirit's allowed gem
                // list.
                List<RoleItem.CommodityItem> itemList = new List<RoleItem.CommodityItem>();
                int count = RoleItem.m_ListCommodityItem.Count;
                for (int i = 0; i < count; i++)
                {
                    RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
                    // Only gem-type items with a nonzero count are candidates; each is added once,
                    // at its first match in m_itemList.
                    if(item.m_Config.m_Type == Item.ItemType.QiLingBaoShi && item.m_uCount != 0)
                    {
                        for (int j = 0; j < baseData.m_itemList.Count; j++)
                        {
                            if (item.m_Config.m_uID == baseData.m_itemList[j])
                            {
                                itemList.Add(item);
                                break;
                            }
                        }
                    }
                }

                // With no usable gem held, neither an upgrade nor an empty-slot fill can be
                // suggested.
                if (itemList.Count < 1)
                {
                    return false;
                }

                // At most five slots are checked, limited by the slot unlock table's length. Slot
                // indices in xqlist are 1-based, while i is 0-based.
                for (int i = 0; i < 5; i++)
                {
                    if(i >= baseData.m_levelKong.Count)
                    {
                        break;
                    }

                    // Set once the slot is found in xqlist, meaning it already holds a gem.
                    bool isClBaoshi = false;
                    if (info != null)
                    {
                        for (int j = 0; j < info.xqlist.Count; j++)
                        {
                            // Example: i 0 matches the xqlist entry whose index is 1.
                            if (i + 1 == info.xqlist[j].index)
                            {
                                for (int k = 0; k < itemList.Count; k++)
                                {
                                    // A filled slot counts when a held gem has a higher id and the
                                    // same type; the code relies on higher id meaning higher tier.
                                    if (itemList[k].m_Config.m_uID > info.xqlist[j].defineid)
                                    {
                                        QiLingSystemConfig.QlXiangQianBaseData dataNew = QiLingSystemConfig.GetQlXiangQianBaseData(itemList[k].m_Config.m_uID);
                                        QiLingSystemConfig.QlXiangQianBaseData dataOld = QiLingSystemConfig.GetQlXiangQianBaseData(info.xqlist[j].defineid);
                                        if (dataNew.m_type == dataOld.m_type)
                                        {
                                            return true;
                                        }
                                    }
                                }
                                // The slot is marked filled even when no better gem was found, so
                                // the empty-slot test below is skipped for it.
                                isClBaoshi = true;
                                break;
                            }
                        }
                    }

                    // An empty slot counts when its unlock level in m_levelKong is at or below the
                    // spirit's refine level.
                    if (!isClBaoshi)
                    {
                        // The inner loop only acts at j equal to i, which the earlier bound check
                        // guarantees exists. Example: with m_levelKong {0, 5, 10} and cllevel 5,
                        // an empty slot 1 or 2 returns true, but slot 3 does not.
                        for (int j = 0; j < baseData.m_levelKong.Count; j++)
                        {
                            if (i == j)
                            {
                                if (info != null && baseData.m_levelKong[j] <= info.cllevel)
                                {
                                    return true;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Also false when the spirit is not owned, or when every slot is filled with no same-type,
        // higher-id gem held.
        return false;
    }
}
