/*
 * Loads three configuration tables from CSV files into static lists and finds rows in two of them
 * by id. Each row's fields are read in declaration order, so the column order of each file must
 * match the read order in Init. Until Init runs the lists are empty, and GetWenwuBase and
 * GetQuestionBase both return null.
 */
using System.Collections.Generic;
internal class GuildHappyGuConfig
{
    /// <summary>
    /// One row of config/wenwuBase.csv: id, level limit and two reward strings kept as raw text.
    /// </summary>
    internal class WenwuBase
    {
        internal uint m_defineid;
        internal uint m_limitLv;
        internal string m_killReward;
        internal string m_fightReward;
    }
    /// <summary>
    /// One row of config/wenwuQuesion.csv; the two bounds and the click count are read as unsigned
    /// numbers, the reward fields as raw strings.
    /// </summary>
    internal class QuestionBase
    {
        internal uint m_defineid;
        internal string m_rightReward;
        internal string m_wrongReward;
        internal uint m_gxMin;
        internal uint m_gxMax;
        internal uint m_clickCount;
        internal string m_paopaoReward;
    }
    /// <summary>
    /// One row of config/wenwuRank.csv, read as two unsigned numbers followed by two raw strings.
    /// </summary>
    internal class RankRewardData
    {
        internal uint m_defineid;
        internal uint m_nextId;
        internal string m_reward;
        internal string m_skilldian;
    }
    internal static List<GuildHappyGuConfig.WenwuBase> m_WenwuBaseConfig = new List<GuildHappyGuConfig.WenwuBase>();
    internal static List<GuildHappyGuConfig.QuestionBase> m_QuestionConfig = new List<GuildHappyGuConfig.QuestionBase>();
    internal static List<GuildHappyGuConfig.RankRewardData> m_RankRewardData = new List<GuildHappyGuConfig.RankRewardData>();
    /// <summary>
    /// Rebuilds all three lists from new instances on each call, so calling it again replaces the
    /// earlier data instead of appending. Rows are read until NextLine returns false.
    /// </summary>
    internal static void Init()
    {
        CSVReader cSVReader = new CSVReader("config/wenwuBase.csv");
        GuildHappyGuConfig.m_WenwuBaseConfig = new List<GuildHappyGuConfig.WenwuBase>();
        while (cSVReader.NextLine())
        {
            GuildHappyGuConfig.WenwuBase wenwuBase = new GuildHappyGuConfig.WenwuBase();
            wenwuBase.m_defineid = cSVReader.NextUInt();
            wenwuBase.m_limitLv = cSVReader.NextUInt();
            wenwuBase.m_killReward = cSVReader.NextString();
            wenwuBase.m_fightReward = cSVReader.NextString();
            GuildHappyGuConfig.m_WenwuBaseConfig.Add(wenwuBase);
        }
        CSVReader cSVReader2 = new CSVReader("config/wenwuQuesion.csv");
        GuildHappyGuConfig.m_QuestionConfig = new List<GuildHappyGuConfig.QuestionBase>();
        while (cSVReader2.NextLine())
        {
            GuildHappyGuConfig.QuestionBase questionBase = new GuildHappyGuConfig.QuestionBase();
            questionBase.m_defineid = cSVReader2.NextUInt();
            questionBase.m_rightReward = cSVReader2.NextString();
            questionBase.m_wrongReward = cSVReader2.NextString();
            questionBase.m_gxMin = cSVReader2.NextUInt();
            questionBase.m_gxMax = cSVReader2.NextUInt();
            questionBase.m_clickCount = cSVReader2.NextUInt();
            questionBase.m_paopaoReward = cSVReader2.NextString();
            GuildHappyGuConfig.m_QuestionConfig.Add(questionBase);
        }
        CSVReader cSVReader3 = new CSVReader("config/wenwuRank.csv");
        GuildHappyGuConfig.m_RankRewardData = new List<GuildHappyGuConfig.RankRewardData>();
        while (cSVReader3.NextLine())
        {
            GuildHappyGuConfig.RankRewardData rankRewardData = new GuildHappyGuConfig.RankRewardData();
            rankRewardData.m_defineid = cSVReader3.NextUInt();
            rankRewardData.m_nextId = cSVReader3.NextUInt();
            rankRewardData.m_reward = cSVReader3.NextString();
            rankRewardData.m_skilldian = cSVReader3.NextString();
            GuildHappyGuConfig.m_RankRewardData.Add(rankRewardData);
        }
    }
    /// <summary>
    /// Linear search that returns the first row with a matching id, so a later row with a duplicate
    /// id is never returned; returns null when nothing matches.
    /// </summary>
    internal static GuildHappyGuConfig.WenwuBase GetWenwuBase(uint uid)
    {
        for (int i = 0; i < GuildHappyGuConfig.m_WenwuBaseConfig.Count; i++)
        {
            if (uid == GuildHappyGuConfig.m_WenwuBaseConfig[i].m_defineid)
            {
                return GuildHappyGuConfig.m_WenwuBaseConfig[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Same first-match linear search over the question rows, returning null when no id matches.
    /// </summary>
    internal static GuildHappyGuConfig.QuestionBase GetQuestionBase(uint uid)
    {
        for (int i = 0; i < GuildHappyGuConfig.m_QuestionConfig.Count; i++)
        {
            if (uid == GuildHappyGuConfig.m_QuestionConfig[i].m_defineid)
            {
                return GuildHappyGuConfig.m_QuestionConfig[i];
            }
        }
        return null;
    }
}
