/*
 * Loads five tables from CSV files into static Hashtables keyed by uint ID and provides lookups on
 * them. The tables are monster rows with boss, map and rewards; encounter rows with three strings;
 * buff rows tied to a pass number; chest rows; and elite rows. MAX_PASS ends up as the largest ID
 * seen in the monster and chest tables. The getters return null for unknown IDs, as the Hashtable
 * indexer does.
 */
using System;
using System.Collections;
using Protocol;

class SuiLuan
{
    internal static void Init()
    {
        CSVReader cvsRead = new CSVReader("config/sjzdmonster.csv");
        uint wID;
        while (cvsRead.NextLine())
        {
            wID = cvsRead.NextUInt();

            // Rows with ID 0 are skipped, and for a repeated ID the first row wins. The next three
            // tables follow the same rule.
            if (wID == 0 || m_SuiLuanMonster.ContainsKey(wID))
                continue;

            SuiLuanMonster monster = new SuiLuanMonster();

            monster.m_nDefineID = wID;
            monster.m_nBossID = cvsRead.NextUInt();
            monster.m_strName = cvsRead.NextString();
            monster.m_nNeedZDL = cvsRead.NextUInt();
            monster.m_nStar = cvsRead.NextUInt();
            monster.m_nConditionType = cvsRead.NextUInt();
            monster.m_nConditionParam = cvsRead.NextUInt();
            monster.m_nMapID = cvsRead.NextUInt();
            monster.m_Rewards = cvsRead.NextStringArray();
            m_SuiLuanMonster.Add(monster.m_nDefineID, monster);
            // Raised to the largest monster ID. The chest loop below raises it further when a
            // chest ID is larger, so monsters up to 30 and chests up to 32 give 32.
            MAX_PASS = Math.Max(MAX_PASS, wID);
        }

        cvsRead = new CSVReader("config/sjzdenc.csv");
        while (cvsRead.NextLine())
        {
            wID = cvsRead.NextUInt();

            if (wID == 0 || m_SuiLuanReward.ContainsKey(wID))
                continue;

            SuiLuanReward reward = new SuiLuanReward();

            reward.m_nDefineID = wID;
            // The three encounter strings fill the three slots of m_strEncs in column order.
            reward.m_strEncs[0] = cvsRead.NextString();
            reward.m_strEncs[1] = cvsRead.NextString();
            reward.m_strEncs[2] = cvsRead.NextString();
            m_SuiLuanReward.Add(reward.m_nDefineID, reward);
        }

        cvsRead = new CSVReader("config/sjzdprop.csv");
        while (cvsRead.NextLine())
        {
            wID = cvsRead.NextUInt();

            if (wID == 0 || m_SuiLuanBuff.ContainsKey(wID))
                continue;

            SuiLuanBuff buff = new SuiLuanBuff();
            buff.m_nDefineID = wID;
            buff.m_nPassID = cvsRead.NextUInt();
            buff.m_strName = cvsRead.NextString();
            buff.m_nValue = cvsRead.NextUInt();
            buff.m_nCost = cvsRead.NextUInt();
            buff.m_strPic = cvsRead.NextString();
            m_SuiLuanBuff.Add(buff.m_nDefineID, buff);
        }

        cvsRead = new CSVReader("config/sjzdchest.csv");
        while (cvsRead.NextLine())
        {
            wID = cvsRead.NextUInt();

            if (wID == 0 || m_SuiLuanBox.ContainsKey(wID))
                continue;

            SuiLuanBox box = new SuiLuanBox();
            box.m_nDefineID = wID;
            box.m_nTimes = cvsRead.NextUInt();
            box.m_strCost = cvsRead.NextString();
            box.m_nMapID = cvsRead.NextUInt();
            box.m_strReward = cvsRead.NextStringArray();
            m_SuiLuanBox.Add(box.m_nDefineID, box);
            // Chest IDs count toward MAX_PASS in the same way as monster IDs.
            MAX_PASS = Math.Max(MAX_PASS, wID);
        }

        // Unlike the tables above, elite rows are cleared first and keep ID 0. A later row with
        // the same ID replaces the earlier one through the indexer.
        m_SLJYConfig.Clear();
        cvsRead = new CSVReader("config/sjzdjy.csv");
        while (cvsRead.NextLine())
        {
            SuiLuanJingYingConfig data = new SuiLuanJingYingConfig();
            data.m_id = cvsRead.NextUInt();
            data.m_partnerId = cvsRead.NextUInt();
            data.m_firstreward = cvsRead.NextString();
            data.m_passreward = cvsRead.NextString();
            data.m_openlevel = cvsRead.NextUInt();
            m_SLJYConfig[data.m_id] = data;
        }
    }

    internal class SuiLuanMonster
    {
        //ID
        internal uint m_nDefineID;
        //bossid
        internal uint m_nBossID;
        //名字
        internal string m_strName;
        //推荐战力
        internal uint m_nNeedZDL;
        //星级
        internal uint m_nStar;
        //三星条件
        internal uint m_nConditionType;
        internal uint m_nConditionParam;
        //地图
        internal uint m_nMapID;
        internal string[] m_Rewards;
    }

    //随机地宫的随机奖励
    internal class SuiLuanReward
    {
        internal uint m_nDefineID;
        /// <summary>
        /// Created with three slots, filled from three consecutive columns in Init.
        /// </summary>
        internal string[] m_strEncs = new string[3];
    }

    internal class SuiLuanBuff
    {
        internal uint m_nDefineID;
        /// <summary>
        /// CheckHasPassBuff compares this against a pass number.
        /// </summary>
        internal uint m_nPassID;
        internal string m_strName;
        internal uint m_nValue;
        internal uint m_nCost;
        internal string m_strPic;
    }

    //宝箱数据
    internal class SuiLuanBox
    {
        internal uint m_nDefineID;
        internal uint m_nTimes;
        internal string m_strCost;
        internal string[] m_strReward;
        internal uint m_nMapID;
    }

    internal class SuiLuanJingYingConfig
    {
        internal uint m_id;
        internal uint m_partnerId;
        internal string m_firstreward;
        internal string m_passreward;
        internal uint m_openlevel;
    }

    //最大层数
    internal static uint MAX_PASS = 0;
    //怪物表
    internal static Hashtable m_SuiLuanMonster = new Hashtable();
    //随机遭遇表
    internal static Hashtable m_SuiLuanReward = new Hashtable();
    //buff表
    internal static Hashtable m_SuiLuanBuff = new Hashtable();
    //宝箱表
    internal static Hashtable m_SuiLuanBox = new Hashtable();
    //精英怪表
    internal static Hashtable m_SLJYConfig = new Hashtable();

    /// <summary>
    /// Keys are boxed uints, so these lookups rely on uint parameters to match.
    /// </summary>
    internal static SuiLuanMonster GetSuiLuanMonster(uint uID)
    {
        return (SuiLuanMonster)m_SuiLuanMonster[uID];
    }

    internal static SuiLuanReward GetSuiLuanReward(uint uID)
    {
        return (SuiLuanReward)m_SuiLuanReward[uID];
    }

    internal static SuiLuanBuff GetSuiLuanBuff(uint uDefineID)
    {
        return (SuiLuanBuff)m_SuiLuanBuff[uDefineID];
    }

    /// <summary>
    /// Scans every buff and returns true at the first one whose pass ID equals uPass. Returns false
    /// when the table is empty or no buff matches.
    /// </summary>
    internal static bool CheckHasPassBuff(uint uPass)
    {
        foreach (uint uDefineID in m_SuiLuanBuff.Keys)
        {
            SuiLuanBuff buff = (SuiLuanBuff)m_SuiLuanBuff[uDefineID];
            if (buff.m_nPassID == uPass)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null when no elite row has this ID.
    /// </summary>
    internal static SuiLuanJingYingConfig getJingYingConfig(uint id)
    {
        SuiLuanJingYingConfig ret = null;
        ret = (SuiLuanJingYingConfig)m_SLJYConfig[id];
        return ret;
    }

    /// <summary>
    /// Returns null for an unknown chest ID.
    /// </summary>
    internal static SuiLuanBox GetSuiLuanBox(uint uDefineID)
    {
        return (SuiLuanBox)m_SuiLuanBox[uDefineID];
    }
}
