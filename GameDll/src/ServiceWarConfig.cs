/*
 * Loads cross-server war settings from five CSV files into static Hashtables and fields, and
 * offers lookups on them. Init must run first. It does not clear the tables, so entries already
 * present are kept and rows with repeated keys are skipped.
 */
using System.Collections;
using System;

class ServiceWarConfig
{

    /// <summary>
    /// Keys are boxed UInt32, and a boxed int never equals a boxed uint, so lookups must pass
    /// UInt32 keys.
    /// </summary>
    internal static Hashtable m_ListBuyPrice = new Hashtable();
    internal static Hashtable m_ListArenaBuyPrice = new Hashtable();

    internal static Hashtable m_ListStagekEnc = new Hashtable();
    internal static Hashtable m_ListArenaRankEnc = new Hashtable();
    internal static Hashtable m_ListServiceEnc = new Hashtable();
    internal static Hashtable m_ListServiceWinEnc = new Hashtable();

    internal static string m_strFightReward = "";
    internal static uint m_nRefreshCost = 0;

    internal static void Init()
    {
        CSVReader csv = new CSVReader("config/crosswar.csv");
        while (csv.NextLine())
        {
            uint id = csv.NextUInt();
            string str_level = csv.NextString();
            // A dash-separated price list is stored by position, with key 1 for the first value:
            // "10-20-30" maps 1 to 10, 2 to 20 and 3 to 30. If the file has several rows, the
            // first value for each key is kept.
            string[] strArenaGold = str_level.Split(new char[] { '-' });
            for (int j = 0; j < strArenaGold.Length; j++)
            {
                UInt32 vipLevel = (UInt32)(j + 1);
                UInt32 gold = UInt32.Parse(strArenaGold[j]);
                if (!m_ListArenaBuyPrice.ContainsKey(vipLevel))
                {
                    m_ListArenaBuyPrice.Add(vipLevel, gold);
                }
            }
            string str_score = csv.NextString();

            string[] strScoreGold = str_score.Split(new char[] { '-' });
            for (int j = 0; j < strScoreGold.Length; j++)
            {
                UInt32 vipLevel = (UInt32)(j + 1);
                UInt32 gold = UInt32.Parse(strScoreGold[j]);
                if (!m_ListBuyPrice.ContainsKey(vipLevel))
                {
                    m_ListBuyPrice.Add(vipLevel, gold);
                }
            }

            // These two values are overwritten by every row, so the last row of the file wins.
            m_strFightReward = csv.NextString();

            m_nRefreshCost = csv.NextUInt();
        }

        csv = new CSVReader("config/crossjfreward.csv");
        while (csv.NextLine())
        {
            UInt32 uID = csv.NextUInt();   
            // Id 0 and ids already present are skipped, so the first row for an id is kept; the
            // same rule holds for the three files below.
            if (uID == 0 || m_ListStagekEnc.Contains(uID))
            {
                continue;
            }
            StageEnc enc = new StageEnc();
            enc.m_uDefineID = uID;
            enc.m_uMinScore = csv.NextUInt();
            enc.m_uMaxScore = csv.NextUInt();
            enc.m_strEnc = csv.NextString();

            m_ListStagekEnc.Add(enc.m_uDefineID, enc);
        }        
        csv = new CSVReader("config/crosskingrankreward.csv");
        while (csv.NextLine())
        {
            UInt32 uID = csv.NextUInt();   
            if (uID == 0 || m_ListArenaRankEnc.Contains(uID))
            {
                continue;
            }
            RankEnc enc = new RankEnc();
            enc.m_uDefineID = uID;
            enc.m_uMinRank = csv.NextUInt();
            enc.m_uMaxRank = csv.NextUInt();
            enc.m_strEnc = csv.NextString();

            m_ListArenaRankEnc.Add(enc.m_uDefineID, enc);
        }       
        csv = new CSVReader("config/crossactreward.csv");

        while (csv.NextLine())
        {
            UInt32 uID = csv.NextUInt();   
            if (uID == 0 || m_ListServiceWinEnc.Contains(uID))
            {
                continue;
            }
            ServiceWinEnc enc = new ServiceWinEnc();
            enc.m_uDefineID = uID;
            enc.m_uWinTimes = csv.NextUInt();
            enc.m_strEnc = csv.NextString();

            m_ListServiceWinEnc.Add(enc.m_uDefineID, enc);
        }
        csv = new CSVReader("config/crosskingallreward.csv");
        while (csv.NextLine())
        {
            UInt32 uID = csv.NextUInt();   
            if (uID == 0 || m_ListServiceEnc.Contains(uID))
            {
                continue;
            }
            ServiceEnc enc = new ServiceEnc();
            enc.m_uDefineID = uID;
            enc.m_strEnc = csv.NextString();

            m_ListServiceEnc.Add(enc.m_uDefineID, enc);
        }
    }
    /// <summary>
    /// Looks up an entry by the id column of crosskingallreward.csv, with the caller's rank used as
    /// that id; returns null when it is absent.
    /// </summary>
    internal static ServiceEnc GetBuyServiceEnc(UInt32 uRank)
    {
        if (m_ListServiceEnc.Contains(uRank))
        {
            return m_ListServiceEnc[uRank] as ServiceEnc;
        }

        return null;
    }
    internal static UInt32 GetArenaMaxRank()
    {
        UInt32 uMaxRank = 0;
        // Returns the largest m_uMaxRank over all rank entries, or 0 when the table is empty.
        foreach (UInt32 uID in m_ListArenaRankEnc.Keys)
        {
            RankEnc enc = m_ListArenaRankEnc[uID] as RankEnc;
            if (enc != null)
            {
                uMaxRank = Math.Max(uMaxRank, enc.m_uMaxRank);
            }
        }
        return uMaxRank;
    }

    internal static StageEnc GetStageEnc(UInt32 nID)
    {
        if (m_ListStagekEnc.Contains(nID))
        {
            return (StageEnc)m_ListStagekEnc[nID];
        }
        return null;
    }
    internal static UInt32 GetStage(UInt32 nScore)
    {
        // Returns the id of the first stage whose inclusive range [min, max] holds the score.
        // Hashtable enumeration order is not defined, so overlapping ranges may yield either id. A
        // result of 0 means no stage, and it cannot clash with a real id because Init skips id 0.
        foreach (UInt32 id in m_ListStagekEnc.Keys)
        {
            StageEnc enc = m_ListStagekEnc[id] as StageEnc;
            if (enc != null
                && enc.m_uMinScore <= nScore
                && enc.m_uMaxScore >= nScore)
            {
                return enc.m_uDefineID;
            }
        }
        return 0;
    }

    internal class StageEnc
    {
        internal UInt32 m_uDefineID;
        internal UInt32 m_uMinScore;
        internal UInt32 m_uMaxScore;
        internal string m_strEnc;
    }
    internal class RankEnc
    {
        internal UInt32 m_uDefineID;
        internal UInt32 m_uMinRank;
        internal UInt32 m_uMaxRank;
        internal string m_strEnc;
    }
    internal class ServiceEnc
    {
        internal UInt32 m_uDefineID;
        internal string m_strEnc;
    }
    internal class ServiceWinEnc
    {
        internal UInt32 m_uDefineID;
        internal UInt32 m_uWinTimes;
        internal string m_strEnc;
    }
}
