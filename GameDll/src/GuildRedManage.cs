/*
 * Decides whether the guild red dot should show by reading static state from GuildManager,
 * RoleInfo, config tables and module switches; nothing is cached here. IsShowRed first gates on
 * open-limit entry 24 and a non-zero guild ID, then tries each Check method left to right and
 * returns true on the first hit. Each Check method reads its state independently and can be called
 * on its own, and the skill check also has a per-skill form. CheckHasBox only returns
 * m_uCanOpenBox, a flag that GuildStageDetail.CheckIsHavePiece sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 军团红点管理器
/// </summary>
internal static class GuildRedManage
{
    internal static bool m_isShowRed = false;

    internal static void Init()
    {
    
    }

    /// <summary>
    /// 是否显示红点
    /// </summary>
    /// <returns></returns>
    internal static bool IsShowRed()
    {
        // Open-limit entry 24 gates the whole guild red dot; below its open level nothing lights,
        // whatever the guild state.
        OpenLimit.LimitItem limit = OpenLimit.GetOpenLimit(24);
        if (RoleInfo.m_uLevel < limit.m_nOpenLevel)
            return false;
        // A zero guild ID returns false before any guild data or config is read.
        if (GuildManager.m_uID == 0)
            return false;

        // The result is the OR of all checks below, evaluated in this order with early exit, so
        // any single true is enough.
        if (CheckHasTGJL())
            return true;
        if (CheckHasZhanbuInfo())
            return true;
        if (CheckHasMemRes())
            return true;
        if (CheckIsInBattle())
            return true;
        if (CheckHasBox())
            return true;
        if (CheckShopRed())
            return true;
        if (CheckIsInDati())
            return true;
        if (CheckIsInDatiBattle())
            return true;
        if (CheckIsCanApply())
            return true;
        if (CheckIsHaveDonateRed())
            return true;
        if (CheckAllSkillCanLearnOrLvUp())
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否有商店的红点显示
    /// </summary>
    /// <returns></returns>
    internal static bool CheckShopRed()
    {   
        // Lights when either the GuildManager shop flag is exactly 1 or the JTSD shop type reports
        // a claimable reward.
        return GuildManager.m_redpointShop == 1 || ShopManager.CheckShopReward(UIShopExchange.ShopType.JTSD);
    }
    /// <summary>
    /// 检查是否有成员情求
    /// </summary>
    /// <returns></returns>
    internal static bool CheckHasMemRes()
    {
        // Only master and vice master see pending member requests; any non-zero m_uExamcount
        // lights the dot.
        if (GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
        {
            if (GuildManager.m_uExamcount != 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 检查是否有占卜的红点显示
    /// </summary>
    /// <returns></returns>
    internal static bool CheckHasZhanbuInfo()
    {
        if(CheckIsNotZhanbu())
            return true;
        if(CheckIsZhanbuJiangli())
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否还有占卜次数
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsNotZhanbu()
    {
        // m_uHadpray of zero is read as a prayer still being available; any other value does not
        // light.
        if (GuildManager.m_uHadpray == 0)
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否有占卜奖励
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsZhanbuJiangli()
    {
        //判断是否有奖励
        GuildConfig.GuildBaseData baseData = GuildConfig.GetBaseData(GuildManager.m_uLevel);
        List<int> plist = new List<int>();
        // Each box config string is split on '-' and its fourth field (index 3) parsed as that
        // box's prayer threshold; a string with fewer than four fields or a non-integer field
        // throws here.
        plist.Add(int.Parse(baseData.m_box0.Split('-')[3]));
        plist.Add(int.Parse(baseData.m_box1.Split('-')[3]));
        plist.Add(int.Parse(baseData.m_box2.Split('-')[3]));
        plist.Add(int.Parse(baseData.m_box3.Split('-')[3]));
        // Box i counts as claimed when m_pray_boxget contains i + 1, so recorded IDs are 1-based:
        // box0 maps to 1, box3 to 4.
        for (int i = 0; i < plist.Count; i++)
        {
            // For example, with guild prayer 120 and thresholds 50, 100, 150, 200, boxes 1 and 2
            // are reached, and the dot lights unless both 1 and 2 are in m_pray_boxget.
            if (GuildManager.m_uPray >= plist[i])
            {
                //判断是否已领取过该奖励
                bool bHadget = false;
                for (int j = 0; j < RoleInfo.m_pray_boxget.Count; j++)
                {
                    if (RoleInfo.m_pray_boxget[j] == i + 1)
                    {
                        bHadget = true;
                        break;
                    }
                }
                if (!bHadget)
                {
                    // The first reached but unclaimed box is enough; later boxes are not examined.
                    return true;
                }
            }
        }
        return false;
    }



    /// <summary>
    /// 检查是否在占领的伏击时间中
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsInBattle()
    {
        DateTime now = RoleInfo.getServerDateTimeNow();
        // Only server hours 10 through 21 can light; 22:00 is already excluded.
        if (now.Hour < 10 || now.Hour >= 22)
        {
            return false;
        }
        //已占满，不需要提示
        if (GuildManager.m_findupid == GuildConfig.GetMaxDupID(GuildManager.m_uLevel))
            return false;
        // A m_findupid equal to the max dup ID for the guild level means nothing is left to take;
        // otherwise the role still needs a positive remaining attack time.
        if (GuildManager.GetRoleAtkDupTime() <= 0)
            return false;
        return true;
    }

    /// <summary>
    /// 检查军团坦可条件领取
    /// </summary>
    /// <returns></returns>
    internal static bool CheckHasTGJL()
    {
        // The highest value in m_fac_tgjl is taken as the last claimed tier; starting at 0 means
        // an empty list treats nothing as claimed.
        byte byReaward = 0;
        //检查军团坦可是否有可领取的奖励
        for(int i = 0;i < RoleInfo.m_fac_tgjl.Count;i++)
        {
            if(RoleInfo.m_fac_tgjl[i] > byReaward)
            {
                byReaward = RoleInfo.m_fac_tgjl[i];
            }
        }
        // Any m_findupid above that maximum lights the dot, e.g. claimed tiers {1, 2} and
        // m_findupid 4 give true.
        if(GuildManager.m_findupid > byReaward)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 检查是否有宝箱
    /// </summary>
    /// <returns></returns>
    internal static bool CheckHasBox()
    {   
        // Reflects the flag from the last time GuildStageDetail evaluated its camp boxes, not a
        // fresh check.
        return GuildManager.m_uCanOpenBox;
    }


    /// <summary>
    /// 检查是否在问鼎准备
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsInDati()
    {
        // Both Wentaowulue checks share this module switch and the guild-level gate from the first
        // WenwuBase config entry; they differ only in m_wwType, 1 here and 2 in the battle check.
        if (!ModuleManager.GetModuleState(EModule.Wentaowulue))
        {
            return false;
        }
        if (GuildManager.m_uLevel < GuildHappyGuConfig.m_WenwuBaseConfig[0].m_limitLv)
            return false;
        if (GuildManager.m_wwType == 1)
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否在问鼎战斗
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsInDatiBattle()
    {
        if (!ModuleManager.GetModuleState(EModule.Wentaowulue))
        {
            return false;
        }
        if (GuildManager.m_uLevel < GuildHappyGuConfig.m_WenwuBaseConfig[0].m_limitLv)
            return false;
        // The battle phase also needs a non-zero count of commodity 40172.
        if (GuildManager.m_wwType == 2 && (RoleItem.GetPlayerCommodityCount(40172)) != 0)
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否可申请军捐卡
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsCanApply()
    {
        if (!ModuleManager.GetModuleState(EModule.Juanka))
        {
            return false;
        }
        if (GuildManager.m_uLevel < GuildManager.m_DonateCfg.limitlv)
            return false;
        // m_redpointDonate carries two states: 2 lights this apply check and 1 lights
        // CheckIsHaveDonateRed, so one value never lights both.
        if (GuildManager.m_redpointDonate == 2)
            return true;
        return false;
    }

    /// <summary>
    /// 检查是可以领取军捐
    /// </summary>
    /// <returns></returns>
    internal static bool CheckIsHaveDonateRed()
    {
        if (!ModuleManager.GetModuleState(EModule.Juanka))
        {
            return false;
        }
        if (GuildManager.m_uLevel < GuildManager.m_DonateCfg.limitlv)
            return false;
        if (GuildManager.m_redpointDonate == 1)
            return true;
        return false;
    }

    /// <summary>
    /// Stops at the first configured skill that can be learned or upgraded; the position gate is
    /// repeated inside the single-skill form so it also holds when that is called alone.
    /// </summary>
    internal static bool CheckAllSkillCanLearnOrLvUp()
    {
        if (GuildManager.m_Position != GuildManager.PositionType.Master && GuildManager.m_Position != GuildManager.PositionType.ViceMaster)
            return false;

        for(int i = 0;i < GuildNewSkillCfg.m_SkillBaseConfig.Count;i++)
        {
            if(CheckSingleSkillCanLearnOrLvUp(GuildNewSkillCfg.m_SkillBaseConfig[i].m_defineid))
            {
                return true;
            }
        }
        return false;
    }

    internal static bool CheckSingleSkillCanLearnOrLvUp(uint uid)
    {
        if (GuildManager.m_Position != GuildManager.PositionType.Master && GuildManager.m_Position != GuildManager.PositionType.ViceMaster)
            return false;

        GuildNewSkillCfg.SkillBase skill = GuildNewSkillCfg.GetBaseData(uid);
        OneFactionSkill enlearnskill = GuildManager.GetOneFactionSkill(uid);
        // A skill the guild has not learned yet is treated as level 0, so the same upgrade lookup
        // covers first-time learning and the max-level check is skipped.
        if(enlearnskill == null)
        {
            enlearnskill = new OneFactionSkill();
            enlearnskill.skillID = uid;
            enlearnskill.skillLevel = 0;
        }else
        {
            if (enlearnskill.skillLevel >= GuildNewSkillCfg.GetCurSkillMaxLv(enlearnskill.skillID))
                return false;
        }
        // Upgrade data is keyed by skill ID times 1000 plus current level, e.g. skill 12 at level
        // 3 reads entry 12003.
        GuildNewSkillCfg.SkillSjData skillsj = GuildNewSkillCfg.GetSJData(uid * 1000 + enlearnskill.skillLevel);
        // Passes only when guild level is at least m_needLv and m_currenergy at least m_costNum;
        // equal values pass.
        if (skillsj.m_needLv > GuildManager.m_uLevel)
            return false;
        if (skillsj.m_costNum > GuildManager.m_currenergy)
            return false;

        return true;
    }

}
