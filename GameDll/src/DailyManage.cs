/*
 * Decides whether the daily menu entry should show a red dot, by checking whether any configured
 * daily stage can still be fought given the role's level, today's weekday and per-stage usage
 * counts. CheckIsCanBattle runs GetBattleMark, which filters entries through CheckCondition.
 * CheckCondition uses getWeekDayIdx to turn the server date into a Monday-first index. The result
 * is cached in m_isShowRed.
 */
using System;
using System.Collections.Generic;

static class DailyManage
{
    /// <summary>
    /// Last result of GetBattleMark, refreshed on every CheckIsCanBattle call.
    /// </summary>
    internal static bool m_isShowRed = false;
    internal static void Init()
    {
    }

    static internal void CheckIsCanBattle()
    {
        m_isShowRed = GetBattleMark();
        if (m_isShowRed)
        {
            UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eRiChang, true);
        }
        else
        {
            UIStarMenu.ShowRedDot(UIStarMenu.MenuType.eRiChang, false);
        }
    }
    static internal bool GetBattleMark()
    {
        List<DailyConfigData.DailyConfig> lisDailyConfig = DailyConfigData.m_lisDailyConfig;

        bool isBattle = false;

        // Counts entries whose type is in the 100s (m_type / 100 == 1, e.g. 102), and the next
        // loop checks only that many positions from the start of the list.
        int throughType_num = 0;
        for (int i = 0; i < lisDailyConfig.Count; i++)
        {
            if (lisDailyConfig[i].m_type / 100 == 1)
            {
                throughType_num++;
            }
        }

        for (int i = 0; i < throughType_num; i++)
        {
            bool isOpen = CheckCondition(i, lisDailyConfig);
            if (!isOpen)
            {
                continue;
            }

            uint chapterID = lisDailyConfig[i].m_defineid;
            Duplicate.Stage stage = Duplicate.GetChapterStage(chapterID);
            if (stage == null)
            {
                continue;
            }
            int maxCount = stage.m_nMaxFight;
            // The last two digits of the type pick the difficulty: 102 gives 2, and every entry
            // with the same remainder (102, 202, ...) is gathered below.
            int difficult = (int)lisDailyConfig[i].m_type % 100;

            List<DailyConfigData.DailyConfig> lisThroughTypeDatas = new List<DailyConfigData.DailyConfig>();
            for (int j = 0; j < lisDailyConfig.Count; j++)
            {
                uint type = lisDailyConfig[j].m_type;
                if (type % 100 == difficult)
                {
                    lisThroughTypeDatas.Add(lisDailyConfig[j]);
                }
            }

            // leftCount ends as maxCount minus the used count of the last gathered entry that has
            // stage info, or stops at the first entry with nothing left. With maxCount 3, used
            // counts 1 then 3 give 2, then 0 and a break, so the stage is not fightable. It stays
            // -1 if no entry had stage info.
            int leftCount = -1;
            for (int j = 0; j < lisThroughTypeDatas.Count; j++)
            {
                RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(lisThroughTypeDatas[j].m_defineid);

                if (stageInfo == null)
                {
                    continue;
                }

                int usedCount = (int)stageInfo.m_uUsedCountLimit;
                leftCount = maxCount - usedCount;

                if (leftCount <= 0)
                {
                    break;
                }
            }

            if (leftCount > 0)
            {
                isBattle = true;
                break;
            }
        }

        return isBattle;
    }

    static bool CheckCondition(int index, List<DailyConfigData.DailyConfig> lisDailyConfig)
    {
        uint level = RoleInfo.m_uLevel;
        uint level_limit = lisDailyConfig[index].m_enterLevel;

        if (level < level_limit)
        {
            return false;
        }

        // m_openDay is a '-'-separated list indexed Monday first, and a "0" in today's slot closes
        // the entry.
        string[] weekday = lisDailyConfig[index].m_openDay.Split('-');
        string curWeekdayOpen = weekday[getWeekDayIdx()];
        if (curWeekdayOpen == "0")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Converts DayOfWeek, which starts at Sunday = 0, into a Monday-first index: Monday gives 0,
    /// Wednesday (3) gives 2, Sunday gives 6.
    /// </summary>
    static int getWeekDayIdx()
    {
        int weekday = -1;
        switch (Convert.ToInt32(RoleInfo.getServerDateTimeNow().DayOfWeek))
        {
            case 0:
                weekday = 6;
                break;
            case 1:
                weekday = 0;
                break;
            case 2:
                weekday = 1;
                break;
            case 3:
                weekday = 2;
                break;
            case 4:
                weekday = 3;
                break;
            case 5:
                weekday = 4;
                break;
            case 6:
                weekday = 5;
                break;
        }
        return weekday;
    }
}
