/*
 * Holds the module's shared static state and the logic that works on it. PaseDataFormConfig,
 * called from Init, fills the config Hashtables from CSV files, and OnUpdateMaidInfo fills
 * m_shiNvAllData with server records that the packet handlers then update. OnUpdate drives two
 * per-second timers: one counts down the knead recovery and the other counts down each maid's
 * together session. The OnJudge*Red methods combine config, cached server data and player items to
 * decide red-dot hints, and the Calculate* methods sum "key+value" attribute strings into the stat
 * fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static partial class JewelryStoreManage
{
    /// <summary>
    /// Crystal configs are keyed by m_level, not by m_id; GetCrystalDataById and
    /// GetNextCrystalDataById therefore look up by level.
    /// </summary>
    internal static Hashtable m_JewelryXiuLianData = new Hashtable();

    /// <summary>
    /// Maid configs keyed by maid id; the key order of this table drives OnUpdateMaidInfo and the
    /// red-dot loops.
    /// </summary>
    internal static Hashtable m_JewelryShiNvData = new Hashtable();

    /// <summary>
    /// Price rows from maidKneadCost.csv, keyed by their id.
    /// </summary>
    internal static Hashtable m_anMoTimesPriceData = new Hashtable();

    /// <summary>
    /// Rows keyed by gift level, each holding five exp values indexed by maid id minus one.
    /// </summary>
    internal static Hashtable m_ShiNvLevelExpData = new Hashtable();

    /// <summary>
    /// Lists of attribute rows keyed by m_index, each list in file order; GetShiNvLevelShuXing
    /// falls back to the last row of a list.
    /// </summary>
    internal static Hashtable m_ShiNvLevelShuXingData = new Hashtable();

    /// <summary>
    /// Together rows keyed by level, each with five-slot exp and award arrays.
    /// </summary>
    internal static Hashtable m_ShiNvTogetherLevelData = new Hashtable();

    /// <summary>
    /// This field and the next three are totals written by CalculateXiuLianShuXing from every
    /// crystal level up to RoleInfo.m_sgz.
    /// </summary>
    internal static uint m_wuFang = 0u;

    internal static uint m_faFang = 0u;

    internal static uint m_shengMing = 0u;

    internal static uint m_gongJie = 0u;

    /// <summary>
    /// This field and the next three are totals written by CalculateSongLiShuXing for one maid's
    /// current gift level.
    /// </summary>
    internal static uint m_songLiwuFang = 0u;

    internal static uint m_songLifaFang = 0u;

    internal static uint m_songLishengMing = 0u;

    internal static uint m_songLigongJie = 0u;

    /// <summary>
    /// When true, OnJudgeXiuLianRed returns false without checking any items.
    /// </summary>
    internal static bool m_redXiuLianTips = false;

    /// <summary>
    /// When true, OnJudgeShuangXiuRed skips its idle-maid check, but finished sessions can still
    /// show the red dot.
    /// </summary>
    internal static bool m_redCanShuangXiuTips = false;

    /// <summary>
    /// Seconds left on the server's knead recovery countdown; AnMoRecoverTime lowers it by one for
    /// each elapsed second.
    /// </summary>
    internal static uint m_anMoLeftRecoverTime = 0u;

    /// <summary>
    /// Fraction of the current second still to run; 0 means the recovery timer is stopped.
    /// </summary>
    internal static float m_leftRecoverTime = 0f;

    /// <summary>
    /// Knead times currently available; the server sets this value and each successful knead lowers
    /// it by one.
    /// </summary>
    internal static uint m_leftAnMoTimes = 0u;

    internal static uint m_leftAnMoTimesOld = 0u;

    /// <summary>
    /// Default cap used until a maid-info or times-update message supplies the server's value.
    /// </summary>
    internal static uint m_limitAnMoTimes = 25u;

    /// <summary>
    /// Number of extra knead purchases; the server sets it and each successful purchase raises it
    /// by one.
    /// </summary>
    internal static uint m_buyAnMoTimes = 0u;

    internal static uint m_showShiNvID = 1u;

    /// <summary>
    /// Server records per maid id, rebuilt by OnUpdateMaidInfo and read through
    /// getJewelryShiNvSeverData.
    /// </summary>
    internal static Hashtable m_shiNvAllData = new Hashtable();

    /// <summary>
    /// Maps a gift item id to its exp, boxed as int; filled with fixed entries at the end of
    /// PaseDataFormConfig.
    /// </summary>
    internal static Hashtable m_shiNvGiftExpData = new Hashtable();

    /// <summary>
    /// Seconds until the next OneMiaoTime tick.
    /// </summary>
    internal static float m_oneMiaoLeftTime = 1f;

    /// <summary>
    /// Item ids that also appear in m_shiNvGiftExpData, with 100 and 200 exp.
    /// </summary>
    internal static uint m_buyGift0 = 40203u;

    internal static uint m_buyGift1 = 40204u;

    /// <summary>
    /// Item ids whose owned counts OnJudgeXiuLianRed compares with m_need0 and m_need1 of the next
    /// crystal level.
    /// </summary>
    internal static uint m_xiuLianCast0 = 40001u;

    internal static uint m_xiuLianCast1 = 40209u;

    /// <summary>
    /// OnUpdateMaidGift compares incoming gift levels with this value to decide whether a level-up
    /// happened.
    /// </summary>
    internal static uint m_songLiCurrLevel = 0u;

    /// <summary>
    /// Ticks once per elapsed second and counts down each maid's active together session,
    /// refreshing the together panel on each tick and the red-dot hints when a session reaches
    /// zero.
    /// </summary>
    private static void OneMiaoTime()
    {
        JewelryStoreManage.m_oneMiaoLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (JewelryStoreManage.m_oneMiaoLeftTime <= 0f)
        {
            // Adding 1 instead of resetting keeps the overshoot, so -0.02 becomes 0.98 and ticks
            // stay aligned with real time; a frame longer than one second still produces only one
            // tick.
            JewelryStoreManage.m_oneMiaoLeftTime += 1f;
            ArrayList arrayList = new ArrayList(JewelryStoreManage.m_shiNvAllData.Keys);
            if (arrayList.Count > 0)
            {
                foreach (uint maidId in arrayList)
                {
                    JewelryShiNvAllData jewelryShiNvAllData = (JewelryShiNvAllData)JewelryStoreManage.m_shiNvAllData[maidId];
                    if (jewelryShiNvAllData != null)
                    {
                        // Only sessions with status above 0 and time remaining count down; idle or
                        // finished sessions are left alone.
                        if (jewelryShiNvAllData.m_together.lefttime > 0u && jewelryShiNvAllData.m_together.status > 0)
                        {
                            jewelryShiNvAllData.m_together.lefttime -= 1u;
                            if (IGameUI<UIJewelryShuangXiu>.Instance(false) != null && IGameUI<UIJewelryShuangXiu>.Instance(false).m_showId == jewelryShiNvAllData.m_id)
                            {
                                IGameUI<UIJewelryShuangXiu>.Instance(false).RefreshShuangXiuTime();
                            }
                            // The red-dot checks run again only on the tick that brings the
                            // session to zero.
                            if (jewelryShiNvAllData.m_together.lefttime < 1u)
                            {
                                if (IGameUI<MainBottom>.Instance(false) != null)
                                {
                                    IGameUI<MainBottom>.Instance(false).JudgeJewelryRed();
                                }
                                if (IGameUI<UIJewelryStore>.Instance(false) != null)
                                {
                                    IGameUI<UIJewelryStore>.Instance(false).JudgeShowRed();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts the knead recovery countdown down one second at a time while m_leftRecoverTime is
    /// positive; for example, a server value of 3 armed by JudgeRecoverTime reaches 0 after three
    /// seconds, and then the timer stops.
    /// </summary>
    private static void AnMoRecoverTime()
    {
        if (JewelryStoreManage.m_leftRecoverTime > 0f)
        {
            JewelryStoreManage.m_leftRecoverTime -= GameRoot.m_fTimeSinceLastFrame;
            if (JewelryStoreManage.m_leftRecoverTime <= 0f)
            {
                JewelryStoreManage.m_anMoLeftRecoverTime -= 1u;
                if (JewelryStoreManage.m_anMoLeftRecoverTime != 0u)
                {
                    // Re-arming by addition keeps the frame overshoot, as in OneMiaoTime.
                    JewelryStoreManage.m_leftRecoverTime += 1f;
                }
                else
                {
                    JewelryStoreManage.m_leftRecoverTime = 0f;
                }
                // The knead panel is refreshed on every tick, including the last one.
                if (IGameUI<UIJewelryAnMo>.Instance(false) != null)
                {
                    IGameUI<UIJewelryAnMo>.Instance(false).SetLeftTime();
                }
            }
        }
    }

    /// <summary>
    /// Reloads all config tables; each NextX call consumes the next CSV column, so the read order
    /// must match the file layout. Every table is cleared first, so a second call replaces entries
    /// instead of duplicating them.
    /// </summary>
    private static void PaseDataFormConfig()
    {
        JewelryStoreManage.m_JewelryXiuLianData.Clear();
        JewelryStoreManage.m_JewelryShiNvData.Clear();
        JewelryStoreManage.m_anMoTimesPriceData.Clear();
        JewelryStoreManage.m_shiNvGiftExpData.Clear();
        JewelryStoreManage.m_ShiNvLevelExpData.Clear();
        JewelryStoreManage.m_ShiNvLevelShuXingData.Clear();
        JewelryStoreManage.m_ShiNvTogetherLevelData.Clear();
        CSVReader cSVReader = new CSVReader("config/shengmingshuijing.csv");
        while (cSVReader.NextLine())
        {
            JewelryXiuLianConfig jewelryXiuLianConfig = new JewelryXiuLianConfig();
            jewelryXiuLianConfig.m_id = cSVReader.NextUInt();
            jewelryXiuLianConfig.m_name = cSVReader.NextString();
            jewelryXiuLianConfig.m_sgz = cSVReader.NextString();
            jewelryXiuLianConfig.m_level = cSVReader.NextUInt();
            jewelryXiuLianConfig.m_shuxing = cSVReader.NextString();
            jewelryXiuLianConfig.m_sgzColorJie = 0u;
            jewelryXiuLianConfig.m_sgzColor = 0u;
            // The color column has the form "color;jie": "3;2" sets m_sgzColor to 3 and
            // m_sgzColorJie to 2, while "3" sets only the color.
            string colorField = cSVReader.NextString();
            string[] parts = colorField.Split(new char[]
			{
				';'
			});
            if (parts.Length >= 2)
            {
                jewelryXiuLianConfig.m_sgzColorJie = Convert.ToUInt32(parts[1]);
                jewelryXiuLianConfig.m_sgzColor = Convert.ToUInt32(parts[0]);
            }
            else if (parts.Length >= 1)
            {
                jewelryXiuLianConfig.m_sgzColor = Convert.ToUInt32(parts[0]);
            }
            jewelryXiuLianConfig.m_awardItem = cSVReader.NextString();
            jewelryXiuLianConfig.m_need0 = cSVReader.NextUInt();
            jewelryXiuLianConfig.m_info = cSVReader.NextString();
            jewelryXiuLianConfig.m_need1 = cSVReader.NextUInt();
            jewelryXiuLianConfig.m_awardAddTimes = cSVReader.NextUInt();
            jewelryXiuLianConfig.m_fire = cSVReader.NextBool();
            jewelryXiuLianConfig.m_tipsDes = cSVReader.NextString();
            // When levels repeat, the first row is kept.
            if (!JewelryStoreManage.m_JewelryXiuLianData.ContainsKey(jewelryXiuLianConfig.m_level))
            {
                JewelryStoreManage.m_JewelryXiuLianData.Add(jewelryXiuLianConfig.m_level, jewelryXiuLianConfig);
            }
        }
        CSVReader cSVReader2 = new CSVReader("config/maid.csv");
        while (cSVReader2.NextLine())
        {
            JewelryShiNvConfig jewelryShiNvConfig = new JewelryShiNvConfig();
            jewelryShiNvConfig.m_id = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_openPlayerLevel = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_openClose = cSVReader2.NextString();
            // maid.csv holds four pairs of knead-count threshold and reward string, one pair per
            // chest.
            for (int i = 0; i < 4; i++)
            {
                jewelryShiNvConfig.m_anMoGiftNum[i] = cSVReader2.NextUInt();
                jewelryShiNvConfig.m_anmogift[i] = cSVReader2.NextString();
            }
            jewelryShiNvConfig.m_closeMaxLevel = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_togetherMaxLevel = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_tianFu0Scale = cSVReader2.NextString();
            jewelryShiNvConfig.m_tianFu1Scale = cSVReader2.NextString();
            jewelryShiNvConfig.m_jingLiPuTongCast = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_jingLiTeShuCast = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_zuanShiCast = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_name = cSVReader2.NextString();
            jewelryShiNvConfig.m_headIcon = cSVReader2.NextString();
            jewelryShiNvConfig.m_nomalIcon = cSVReader2.NextString();
            jewelryShiNvConfig.m_happyIcon = cSVReader2.NextString();
            jewelryShiNvConfig.m_excitedIcon = cSVReader2.NextString();
            jewelryShiNvConfig.m_modelId = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_anMoMaxTime = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_anMoGiftNum2 = cSVReader2.NextUInt();
            jewelryShiNvConfig.m_tianFuIcon = cSVReader2.NextString();
            jewelryShiNvConfig.m_tianFuDes = cSVReader2.NextString();
            jewelryShiNvConfig.m_voice1 = cSVReader2.NextString();
            jewelryShiNvConfig.m_voice2 = cSVReader2.NextString();
            jewelryShiNvConfig.m_voice3 = cSVReader2.NextString();
            jewelryShiNvConfig.m_voice4 = cSVReader2.NextString();
            jewelryShiNvConfig.m_voice5 = cSVReader2.NextString();
            if (!JewelryStoreManage.m_JewelryShiNvData.ContainsKey(jewelryShiNvConfig.m_id))
            {
                JewelryStoreManage.m_JewelryShiNvData.Add(jewelryShiNvConfig.m_id, jewelryShiNvConfig);
            }
            // m_Quality is read after the config is added; the table holds the same object, so the
            // stored entry still receives it.
            jewelryShiNvConfig.m_Quality = cSVReader2.NextUInt();
        }
        CSVReader cSVReader3 = new CSVReader("config/maidKneadCost.csv");
        while (cSVReader3.NextLine())
        {
            JewelryAnMoTimesPrice jewelryAnMoTimesPrice = new JewelryAnMoTimesPrice();
            jewelryAnMoTimesPrice.m_id = cSVReader3.NextUInt();
            jewelryAnMoTimesPrice.m_price = cSVReader3.NextUInt();
            if (!JewelryStoreManage.m_anMoTimesPriceData.ContainsKey(jewelryAnMoTimesPrice.m_id))
            {
                JewelryStoreManage.m_anMoTimesPriceData.Add(jewelryAnMoTimesPrice.m_id, jewelryAnMoTimesPrice);
            }
        }
        CSVReader cSVReader4 = new CSVReader("config/maidCloseExp.csv");
        while (cSVReader4.NextLine())
        {
            // Five exp columns per level, later indexed by maid id minus one.
            jewelryShiNvLevelExp shiNvLevelExp = new jewelryShiNvLevelExp();
            shiNvLevelExp.m_level = cSVReader4.NextUInt();
            shiNvLevelExp.m_shiNvLevelExp[0] = cSVReader4.NextUInt();
            shiNvLevelExp.m_shiNvLevelExp[1] = cSVReader4.NextUInt();
            shiNvLevelExp.m_shiNvLevelExp[2] = cSVReader4.NextUInt();
            shiNvLevelExp.m_shiNvLevelExp[3] = cSVReader4.NextUInt();
            shiNvLevelExp.m_shiNvLevelExp[4] = cSVReader4.NextUInt();
            if (!JewelryStoreManage.m_ShiNvLevelExpData.ContainsKey(shiNvLevelExp.m_level))
            {
                JewelryStoreManage.m_ShiNvLevelExpData.Add(shiNvLevelExp.m_level, shiNvLevelExp);
            }
        }
        CSVReader cSVReader5 = new CSVReader("config/maidCloseAttr.csv");
        while (cSVReader5.NextLine())
        {
            JewelryShiNvLevelShuXing jewelryShiNvLevelShuXing = new JewelryShiNvLevelShuXing();
            jewelryShiNvLevelShuXing.m_id = cSVReader5.NextUInt();
            jewelryShiNvLevelShuXing.m_index = cSVReader5.NextUInt();
            jewelryShiNvLevelShuXing.m_level = cSVReader5.NextUInt();
            jewelryShiNvLevelShuXing.m_attr = cSVReader5.NextString();
            // Rows are grouped into lists by m_index and appended in file order.
            if (JewelryStoreManage.m_ShiNvLevelShuXingData.ContainsKey(jewelryShiNvLevelShuXing.m_index))
            {
                List<JewelryShiNvLevelShuXing> list = (List<JewelryShiNvLevelShuXing>)JewelryStoreManage.m_ShiNvLevelShuXingData[jewelryShiNvLevelShuXing.m_index];
                if (list != null)
                {
                    list.Add(jewelryShiNvLevelShuXing);
                }
            }
            else
            {
                List<JewelryShiNvLevelShuXing> list = new List<JewelryShiNvLevelShuXing>();
                list.Add(jewelryShiNvLevelShuXing);
                JewelryStoreManage.m_ShiNvLevelShuXingData.Add(jewelryShiNvLevelShuXing.m_index, list);
            }
        }
        CSVReader cSVReader6 = new CSVReader("config/maidTogether.csv");
        while (cSVReader6.NextLine())
        {
            // Each level has five exp values, five normal award strings and five special award
            // strings.
            JewelryShiNvTogetherLevelExp jewelryShiNvTogetherLevelExp = new JewelryShiNvTogetherLevelExp();
            jewelryShiNvTogetherLevelExp.m_Level = cSVReader6.NextUInt();
            jewelryShiNvTogetherLevelExp.m_levelExp[0] = cSVReader6.NextUInt();
            jewelryShiNvTogetherLevelExp.m_levelExp[1] = cSVReader6.NextUInt();
            jewelryShiNvTogetherLevelExp.m_levelExp[2] = cSVReader6.NextUInt();
            jewelryShiNvTogetherLevelExp.m_levelExp[3] = cSVReader6.NextUInt();
            jewelryShiNvTogetherLevelExp.m_levelExp[4] = cSVReader6.NextUInt();
            jewelryShiNvTogetherLevelExp.m_nomalAward[0] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_nomalAward[1] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_nomalAward[2] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_nomalAward[3] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_nomalAward[4] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_specialAward[0] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_specialAward[1] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_specialAward[2] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_specialAward[3] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_specialAward[4] = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_nomalAwardExp = cSVReader6.NextString();
            jewelryShiNvTogetherLevelExp.m_specialAwardExp = cSVReader6.NextString();
            if (!JewelryStoreManage.m_ShiNvTogetherLevelData.ContainsKey(jewelryShiNvTogetherLevelExp.m_Level))
            {
                JewelryStoreManage.m_ShiNvTogetherLevelData.Add(jewelryShiNvTogetherLevelExp.m_Level, jewelryShiNvTogetherLevelExp);
            }
        }
        // Gift exp values are fixed here and are not read from a file.
        JewelryStoreManage.m_shiNvGiftExpData.Add(40201u, 10);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40202u, 20);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40203u, 100);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40204u, 200);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40205u, 10);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40206u, 20);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40207u, 100);
        JewelryStoreManage.m_shiNvGiftExpData.Add(40208u, 200);
    }

    /// <summary>
    /// Sums the gift level of every cached maid, so levels 3 and 5 give 8; with no records the
    /// result is 0.
    /// </summary>
    internal static uint CalculateSongLiTotalLevel()
    {
        uint totalLevel = 0u;
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_shiNvAllData.Keys);
        if (arrayList.Count > 0)
        {
            foreach (uint maidId in arrayList)
            {
                JewelryShiNvAllData jewelryShiNvAllData = (JewelryShiNvAllData)JewelryStoreManage.m_shiNvAllData[maidId];
                if (jewelryShiNvAllData != null)
                {
                    totalLevel += jewelryShiNvAllData.m_gift.level;
                }
            }
        }
        else
        {
            totalLevel = 0u;
        }
        return totalLevel;
    }

    internal static JewelryShiNvTogetherLevelExp GetShiNvTogetherLevelExp(uint level)
    {
        JewelryShiNvTogetherLevelExp result = null;
        if (JewelryStoreManage.m_ShiNvTogetherLevelData.ContainsKey(level))
        {
            result = (JewelryShiNvTogetherLevelExp)JewelryStoreManage.m_ShiNvTogetherLevelData[level];
        }
        return result;
    }

    /// <summary>
    /// Returns how many attribute rows exist under id, which OnJudgeSongLiRed uses as that maid's
    /// gift level cap; unknown ids give 0.
    /// </summary>
    internal static uint GetShiNvLevelTotalLevel(uint id)
    {
        uint result = 0u;
        if (JewelryStoreManage.m_ShiNvLevelShuXingData.ContainsKey(id))
        {
            List<JewelryShiNvLevelShuXing> list = (List<JewelryShiNvLevelShuXing>)JewelryStoreManage.m_ShiNvLevelShuXingData[id];
            if (list != null)
            {
                result = (uint)list.Count;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the attribute row whose m_level equals level; when none matches it returns the last
    /// row of the list, so levels beyond the table use the final row. Returns null only when id has
    /// no rows.
    /// </summary>
    internal static JewelryShiNvLevelShuXing GetShiNvLevelShuXing(uint level, uint id)
    {
        JewelryShiNvLevelShuXing jewelryShiNvLevelShuXing = null;
        if (JewelryStoreManage.m_ShiNvLevelShuXingData.ContainsKey(id))
        {
            List<JewelryShiNvLevelShuXing> list = (List<JewelryShiNvLevelShuXing>)JewelryStoreManage.m_ShiNvLevelShuXingData[id];
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].m_level == level)
                    {
                        jewelryShiNvLevelShuXing = list[i];
                        break;
                    }
                }
                if (jewelryShiNvLevelShuXing == null && list.Count > 0)
                {
                    jewelryShiNvLevelShuXing = list[list.Count - 1];
                }
                return jewelryShiNvLevelShuXing;
            }
        }
        return jewelryShiNvLevelShuXing;
    }

    /// <summary>
    /// Returns the exp for maid id at a gift level: id 2 at level 3 reads slot 1 of
    /// m_ShiNvLevelExpData[3]. Ids above 5 or a missing level give 0.
    /// </summary>
    internal static uint GetShiNvLevelExpByIDLevel(uint id, uint level)
    {
        uint result = 0u;
        jewelryShiNvLevelExp jewelryShiNvLevelExp = (jewelryShiNvLevelExp)JewelryStoreManage.m_ShiNvLevelExpData[level];
        if (jewelryShiNvLevelExp != null && id <= 5u)
        {
            result = jewelryShiNvLevelExp.m_shiNvLevelExp[id - 1u];
        }
        return result;
    }

    /// <summary>
    /// Treats the row count as the top level: with 10 rows, any level of 10 or more returns true.
    /// </summary>
    internal static bool GetShiNvMaxLevelByIDLevel(uint level)
    {
        bool result = false;
        if (level >= JewelryStoreManage.m_ShiNvLevelExpData.Count)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Same lookup as GetShiNvLevelExpByIDLevel, made against the together table.
    /// </summary>
    internal static uint GetShiNvTogetherLevelExpByIDLevel(uint id, uint level)
    {
        uint result = 0u;
        JewelryShiNvTogetherLevelExp jewelryShiNvTogetherLevelExp = (JewelryShiNvTogetherLevelExp)JewelryStoreManage.m_ShiNvTogetherLevelData[level];
        if (jewelryShiNvTogetherLevelExp != null && id <= 5u)
        {
            result = jewelryShiNvTogetherLevelExp.m_levelExp[id - 1u];
        }
        return result;
    }

    /// <summary>
    /// id is a crystal level, which is the key of m_JewelryXiuLianData.
    /// </summary>
    internal static JewelryXiuLianConfig GetCrystalDataById(uint id)
    {
        JewelryXiuLianConfig result = null;
        if (JewelryStoreManage.m_JewelryXiuLianData.ContainsKey(id))
        {
            result = (JewelryXiuLianConfig)JewelryStoreManage.m_JewelryXiuLianData[id];
        }
        return result;
    }

    /// <summary>
    /// Returns the config for level id + 1, or the one for id itself when no higher level exists,
    /// or null when neither exists; callers detect the top level by comparing m_level with the
    /// current level.
    /// </summary>
    internal static JewelryXiuLianConfig GetNextCrystalDataById(uint id)
    {
        JewelryXiuLianConfig jewelryXiuLianConfig = null;
        if (JewelryStoreManage.m_JewelryXiuLianData.ContainsKey(id + 1u))
        {
            jewelryXiuLianConfig = (JewelryXiuLianConfig)JewelryStoreManage.m_JewelryXiuLianData[id + 1u];
        }
        if (jewelryXiuLianConfig == null && JewelryStoreManage.m_JewelryXiuLianData.ContainsKey(id))
        {
            jewelryXiuLianConfig = (JewelryXiuLianConfig)JewelryStoreManage.m_JewelryXiuLianData[id];
        }
        return jewelryXiuLianConfig;
    }

    internal static JewelryShiNvConfig GetShiNvDataById(uint id)
    {
        JewelryShiNvConfig result = null;
        if (JewelryStoreManage.m_JewelryShiNvData.ContainsKey(id))
        {
            result = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        }
        return result;
    }

    internal static JewelryAnMoTimesPrice GetAnMoTimesPriceById(uint id)
    {
        JewelryAnMoTimesPrice result = null;
        if (JewelryStoreManage.m_anMoTimesPriceData.ContainsKey(id))
        {
            result = (JewelryAnMoTimesPrice)JewelryStoreManage.m_anMoTimesPriceData[id];
        }
        return result;
    }

    /// <summary>
    /// True when any of the four feature hints is on; evaluation stops at the first one that is.
    /// </summary>
    internal static bool OnJudgeRed()
    {
        bool result = false;
        if (JewelryStoreManage.OnJudgeXiuLianRed() || JewelryStoreManage.OnJudgeSongLiRed() || JewelryStoreManage.OnJudgeShuangXiuRed() || JewelryStoreManage.OnJudgeAnMoRed())
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Red when feature 73 is open, the hint is not suppressed, a higher crystal level exists and
    /// the player holds both cost items in the required amounts; with need0 10 and need1 5, holding
    /// 12 and 4 gives false.
    /// </summary>
    internal static bool OnJudgeXiuLianRed()
    {
        bool result = true;
        if (!OpenLimit.GetOpen(73u))
        {
            return false;
        }
        if (!JewelryStoreManage.m_redXiuLianTips)
        {
            JewelryXiuLianConfig nextCrystalDataById = JewelryStoreManage.GetNextCrystalDataById(RoleInfo.m_sgz);
            // At the top level GetNextCrystalDataById returns the current level, whose m_level is
            // not above m_sgz, so no hint is shown.
            if (nextCrystalDataById != null && nextCrystalDataById.m_level > RoleInfo.m_sgz)
            {
                uint playerCommodityCount = RoleItem.GetPlayerCommodityCount(JewelryStoreManage.m_xiuLianCast0);
                uint playerCommodityCount2 = RoleItem.GetPlayerCommodityCount(JewelryStoreManage.m_xiuLianCast1);
                if (playerCommodityCount < nextCrystalDataById.m_need0 || playerCommodityCount2 < nextCrystalDataById.m_need1)
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Red when feature 74 is open, at least one cached maid can still gain gift levels or exp, and
    /// the player owns any gift item with positive exp.
    /// </summary>
    internal static bool OnJudgeSongLiRed()
    {
        bool result = false;
        if (!OpenLimit.GetOpen(74u))
        {
            return false;
        }
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (arrayList.Count <= 0)
        {
            return false;
        }
        bool canGift = false;
        foreach (uint maidId in arrayList)
        {
            JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(maidId);
            if (jewelryShiNvSeverData != null)
            {
                uint shiNvLevelTotalLevel = JewelryStoreManage.GetShiNvLevelTotalLevel(maidId);
                // A maid qualifies when its gift level is below its attribute row count or its exp
                // is below what its current level requires.
                if (jewelryShiNvSeverData.m_gift.level < shiNvLevelTotalLevel || (float)jewelryShiNvSeverData.m_gift.exp < JewelryStoreManage.GetShiNvLevelExpByIDLevel(maidId, jewelryShiNvSeverData.m_gift.level))
                {
                    canGift = true;
                    break;
                }
            }
        }
        if (!canGift)
        {
            return false;
        }
        // Owning any item from the gift exp table is enough; the amount is not checked.
        ArrayList arrayList2 = new ArrayList(JewelryStoreManage.m_shiNvGiftExpData.Keys);
        if (arrayList2.Count <= 0)
        {
            return result;
        }
        foreach (uint itemId in arrayList2)
        {
            int giftExp = (int)JewelryStoreManage.m_shiNvGiftExpData[itemId];
            if (giftExp > 0 && itemId != 0u)
            {
                RoleItem.CommodityItem playerCommodity = RoleItem.GetPlayerCommodity(itemId);
                if (playerCommodity != null)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Red when feature 75 is open and either some cached maid is idle (status below 1, checked
    /// only while m_redCanShuangXiuTips is false) or some maid's session has status 1 or more with
    /// no time left.
    /// </summary>
    internal static bool OnJudgeShuangXiuRed()
    {
        bool showRed = false;
        if (!OpenLimit.GetOpen(75u))
        {
            return false;
        }
        if (!JewelryStoreManage.m_redCanShuangXiuTips)
        {
            ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
            if (arrayList.Count <= 0)
            {
                return showRed;
            }
            foreach (uint maidId in arrayList)
            {
                JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[maidId];
                if (jewelryShiNvConfig != null)
                {
                    JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(jewelryShiNvConfig.m_id);
                    if (jewelryShiNvSeverData != null)
                    {
                        if (jewelryShiNvSeverData.m_together.status < 1)
                        {
                            showRed = true;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            showRed = false;
        }
        if (showRed)
        {
            return showRed;
        }
        // This second pass ignores m_redCanShuangXiuTips.
        ArrayList arrayList2 = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (arrayList2.Count <= 0)
        {
            return showRed;
        }
        foreach (uint rewardMaidId in arrayList2)
        {
            JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[rewardMaidId];
            if (jewelryShiNvConfig != null)
            {
                JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(jewelryShiNvConfig.m_id);
                if (jewelryShiNvSeverData != null)
                {
                    if (jewelryShiNvSeverData.m_together.status >= 1 && jewelryShiNvSeverData.m_together.lefttime == 0u)
                    {
                        showRed = true;
                        break;
                    }
                }
            }
        }
        return showRed;
    }

    /// <summary>
    /// Red when feature 76 is open and either the knead times are full or some maid has an
    /// unclaimed chest whose threshold its knead count has reached.
    /// </summary>
    internal static bool OnJudgeAnMoRed()
    {
        bool showRed = true;
        if (!OpenLimit.GetOpen(76u))
        {
            return false;
        }
        // Full means remaining times at or above the cap, for example 25 of 25.
        if (JewelryStoreManage.m_leftAnMoTimes < JewelryStoreManage.m_limitAnMoTimes)
        {
            showRed = false;
        }
        if (showRed)
        {
            return showRed;
        }
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (arrayList.Count <= 0)
        {
            return showRed;
        }
        foreach (uint maidId in arrayList)
        {
            JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[maidId];
            if (jewelryShiNvConfig != null)
            {
                // A maid without a cached record counts as 0 kneads with no chests claimed, so
                // none of its nonzero thresholds is reached.
                byte[] chests = new byte[4];
                uint kneadTimes = 0u;
                JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(jewelryShiNvConfig.m_id);
                if (jewelryShiNvSeverData != null)
                {
                    chests[0] = jewelryShiNvSeverData.m_kead.chest1;
                    chests[1] = jewelryShiNvSeverData.m_kead.chest2;
                    chests[2] = jewelryShiNvSeverData.m_kead.chest3;
                    chests[3] = jewelryShiNvSeverData.m_kead.chest4;
                    kneadTimes = jewelryShiNvSeverData.m_kead.times;
                }
                // Example: with thresholds 5, 10, 20 and 0, 12 kneads and chest 1 claimed, chest 2
                // is unclaimed and 12 >= 10, so the hint shows; a threshold of 0 never counts.
                for (int i = 0; i < 4; i++)
                {
                    if (chests[i] <= 0)
                    {
                        if (jewelryShiNvConfig.m_anMoGiftNum[i] != 0u && kneadTimes >= jewelryShiNvConfig.m_anMoGiftNum[i])
                        {
                            showRed = true;
                            // This break leaves only the chest loop; the maid loop continues, but
                            // the result stays true.
                            break;
                        }
                    }
                }
            }
        }
        return showRed;
    }

    /// <summary>
    /// Recomputes the four crystal stat totals from zero by adding the single "key+value" attribute
    /// of every crystal level up to RoleInfo.m_sgz.
    /// </summary>
    internal static void CalculateXiuLianShuXing()
    {
        JewelryStoreManage.m_wuFang = 0u;
        JewelryStoreManage.m_faFang = 0u;
        JewelryStoreManage.m_shengMing = 0u;
        JewelryStoreManage.m_gongJie = 0u;
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryXiuLianData.Keys);
        arrayList.Sort();
        if (arrayList.Count <= 0)
        {
            return;
        }
        foreach (uint crystalLevel in arrayList)
        {
            JewelryXiuLianConfig jewelryXiuLianConfig = (JewelryXiuLianConfig)JewelryStoreManage.m_JewelryXiuLianData[crystalLevel];
            if (jewelryXiuLianConfig != null)
            {
                // The keys are sorted by level, so stopping at the first level above m_sgz
                // skips no lower levels.
                if (jewelryXiuLianConfig.m_level > RoleInfo.m_sgz)
                {
                    break;
                }
                string valueText = "";
                uint attrValue = 0u;
                // mdef is tested before def because "mdef+30" also contains "def"; that row adds
                // 30 to m_faFang. Strings that match no key add nothing.
                if (jewelryXiuLianConfig.m_shuxing.Contains("mdef"))
                {
                    valueText = jewelryXiuLianConfig.m_shuxing.Replace("mdef+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_faFang += attrValue;
                }
                else if (jewelryXiuLianConfig.m_shuxing.Contains("def"))
                {
                    valueText = jewelryXiuLianConfig.m_shuxing.Replace("def+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_wuFang += attrValue;
                }
                else if (jewelryXiuLianConfig.m_shuxing.Contains("maxhp"))
                {
                    valueText = jewelryXiuLianConfig.m_shuxing.Replace("maxhp+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_shengMing += attrValue;
                }
                else if (jewelryXiuLianConfig.m_shuxing.Contains("atk"))
                {
                    valueText = jewelryXiuLianConfig.m_shuxing.Replace("atk+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_gongJie += attrValue;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the four gift stat fields for maid id from the attribute row of its current gift
    /// level; they stay 0 when the maid has no cached record or no row.
    /// </summary>
    internal static void CalculateSongLiShuXing(uint id)
    {
        JewelryStoreManage.m_songLiwuFang = 0u;
        JewelryStoreManage.m_songLifaFang = 0u;
        JewelryStoreManage.m_songLishengMing = 0u;
        JewelryStoreManage.m_songLigongJie = 0u;
        string valueText = "";
        uint attrValue = 0u;
        JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(id);
        if (jewelryShiNvSeverData == null)
        {
            return;
        }
        JewelryShiNvLevelShuXing shiNvLevelShuXing = JewelryStoreManage.GetShiNvLevelShuXing(jewelryShiNvSeverData.m_gift.level, jewelryShiNvSeverData.m_id);
        if (shiNvLevelShuXing == null)
        {
            return;
        }
        // Several attributes are joined by '|', so "def+10|maxhp+200" adds 10 to m_songLiwuFang
        // and 200 to m_songLishengMing.
        string[] attrs = shiNvLevelShuXing.m_attr.Split(new char[]
		{
			'|'
		});
        if (attrs != null && attrs.Length > 0)
        {
            for (int i = 0; i < attrs.Length; i++)
            {
                if (attrs[i].Contains("mdef"))
                {
                    valueText = attrs[i].Replace("mdef+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_songLifaFang += attrValue;
                }
                else if (attrs[i].Contains("def"))
                {
                    valueText = attrs[i].Replace("def+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_songLiwuFang += attrValue;
                }
                else if (attrs[i].Contains("maxhp"))
                {
                    valueText = attrs[i].Replace("maxhp+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_songLishengMing += attrValue;
                }
                else if (attrs[i].Contains("atk"))
                {
                    valueText = attrs[i].Replace("atk+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    JewelryStoreManage.m_songLigongJie += attrValue;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same parsing as CalculateSongLiShuXing for any given level and returns the totals
    /// through the out parameters; the static m_songLi fields are not touched.
    /// </summary>
    internal static void CalculateSongLiShuXingByLevel(uint id, uint totalLevel, out uint wuFang, out uint faFang, out uint shengMing, out uint gongJie)
    {
        wuFang = 0u;
        faFang = 0u;
        shengMing = 0u;
        gongJie = 0u;
        string valueText = "";
        uint attrValue = 0u;
        JewelryShiNvLevelShuXing shiNvLevelShuXing = JewelryStoreManage.GetShiNvLevelShuXing(totalLevel, id);
        if (shiNvLevelShuXing == null)
        {
            return;
        }
        string[] attrs = shiNvLevelShuXing.m_attr.Split(new char[]
		{
			'|'
		});
        if (attrs != null && attrs.Length > 0)
        {
            for (int i = 0; i < attrs.Length; i++)
            {
                // As above, mdef is matched before def.
                if (attrs[i].Contains("mdef"))
                {
                    valueText = attrs[i].Replace("mdef+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    faFang += attrValue;
                }
                else if (attrs[i].Contains("def"))
                {
                    valueText = attrs[i].Replace("def+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    wuFang += attrValue;
                }
                else if (attrs[i].Contains("maxhp"))
                {
                    valueText = attrs[i].Replace("maxhp+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    shengMing += attrValue;
                }
                else if (attrs[i].Contains("atk"))
                {
                    valueText = attrs[i].Replace("atk+", "");
                    attrValue = Convert.ToUInt32(valueText);
                    gongJie += attrValue;
                }
            }
        }
    }

    /// <summary>
    /// Collects up to two preview lines for crystal levels above id. stepsAhead counts how many levels
    /// ahead each one is, for example "+3". Lines that grant extra award times are kept as a
    /// fallback that fills any slots left over.
    /// </summary>
    internal static List<string> GetXiuLianKeyStep(uint id)
    {
        List<string> tipLines = new List<string>();
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryXiuLianData.Keys);
        arrayList.Sort();
        if (arrayList.Count <= 0)
        {
            return tipLines;
        }
        int stepsAhead = 0;
        List<string> fallbackLines = new List<string>();
        foreach (uint crystalLevel in arrayList)
        {
            if (crystalLevel > id)
            {
                // stepsAhead counts every level above id, including levels that yield no line.
                stepsAhead++;
                JewelryXiuLianConfig jewelryXiuLianConfig = (JewelryXiuLianConfig)JewelryStoreManage.m_JewelryXiuLianData[crystalLevel];
                if (jewelryXiuLianConfig != null)
                {
                    // A level whose m_tipsDes is empty or contains "none" yields nothing. Only the
                    // first tip-bearing level goes straight into tipLines; later ones go to the
                    // fallback when they grant award times, go straight in when m_sgzColor is
                    // nonzero, or are dropped otherwise. Example with id 5: levels 6, 7 (award
                    // times) and 8 (color) give "+1" and "+3" directly, and the level 7 line is
                    // left unused.
                    if (!jewelryXiuLianConfig.m_tipsDes.Contains("none") && jewelryXiuLianConfig.m_tipsDes.Length > 0 && tipLines.Count < 1)
                    {
                        string tipLine = string.Format(StringManager.GetString("JEWELRY_XIULIAN3"), GameCommon.GetQualityColor(2u) + stepsAhead + "#C", jewelryXiuLianConfig.m_tipsDes);
                        tipLines.Add(tipLine);
                    }
                    else if (!jewelryXiuLianConfig.m_tipsDes.Contains("none") && jewelryXiuLianConfig.m_tipsDes.Length > 0 && jewelryXiuLianConfig.m_awardAddTimes != 0u)
                    {
                        string tipLine = string.Format(StringManager.GetString("JEWELRY_XIULIAN3"), GameCommon.GetQualityColor(2u) + stepsAhead + "#C", jewelryXiuLianConfig.m_tipsDes);
                        fallbackLines.Add(tipLine);
                    }
                    else if (!jewelryXiuLianConfig.m_tipsDes.Contains("none") && jewelryXiuLianConfig.m_tipsDes.Length > 0 && jewelryXiuLianConfig.m_sgzColor != 0u)
                    {
                        string tipLine = string.Format(StringManager.GetString("JEWELRY_XIULIAN3"), GameCommon.GetQualityColor(2u) + stepsAhead + "#C", jewelryXiuLianConfig.m_tipsDes);
                        tipLines.Add(tipLine);
                    }
                }
                if (tipLines.Count >= 2)
                {
                    break;
                }
            }
        }
        // Fallback lines are appended after the direct ones, in level order.
        if (tipLines.Count < 2 && fallbackLines.Count > 0)
        {
            for (int i = 0; i < fallbackLines.Count; i++)
            {
                tipLines.Add(fallbackLines[i]);
                if (tipLines.Count >= 2)
                {
                    break;
                }
            }
        }
        return tipLines;
    }
}
