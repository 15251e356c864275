/*
 * Loads strengthening costs from a CSV into an array and looks up the money needed for a level and
 * item quality, plus a level cap based on the role's level. Init must run before either lookup,
 * because m_Config starts as null.
 */
using Protocol;

//根据强化等级确定强化所需的金钱
class ItemEquipQHMoney
{
    internal static void Init()
    {
        System.Collections.Generic.List<Config> listConfig = new System.Collections.Generic.List<Config>();
        CSVReader cvs = new CSVReader("config/equip_qianghua.csv");

        //0是白色是不可强化的
        while (cvs.NextLine())
        {
            Config config = new Config();
            config.m_uID = cvs.NextUInt();
            config.m_Money = new uint[5];
            for (int i = 0; i < config.m_Money.Length; i++)
            {
                config.m_Money[i] = cvs.NextUInt();
            }
            listConfig.Add(config);
        }

        m_Config = listConfig.ToArray();
    }

    internal static uint GetMoney(uint uLevel, uint uQuality)
    {
        // Level n reads the nth loaded row, not the row whose m_uID matches. Level 0, or a level
        // past the row count, costs 0.
        if (uLevel > 0 && uLevel <= m_Config.Length)
        {
            Config config = m_Config[uLevel - 1];

            if (config != null)
            {
                //白色不能强化的
                if (uQuality > 0 && uQuality - 2 < config.m_Money.Length)
                {
                    return config.m_Money[uQuality - 2];
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    internal class Config
    {
        //强化等级
        internal uint m_uID;

        //强化消耗的金钱
        internal uint[] m_Money;
    }

    internal static Config[] m_Config = null;

    internal static uint GetQHMaxLevel()
    {
        // Twice the role level, capped at the row count. For example, level 10 with 15 rows gives
        // 15.
        return RoleInfo.m_uLevel * 2 > m_Config.Length ? (uint)m_Config.Length : RoleInfo.m_uLevel * 2;
    }
}
