/*
 * Chooses the fighters a skill effect applies to and leaves the result in shared static buffers.
 * The battlefield is AIManager.m_FightObject, indexed by position 0–11: positions 0–5 are one side
 * and 6–11 the other. SelectMainTarget runs first and fixes m_MainTarget, the first enemy found in
 * front of the attacker. SelectResultTarget and SelectResultTarget2 then call SelectTarget for
 * each effect, which fills m_Target either from per-position lookup tables or from a candidate
 * pool in m_Temp that is sorted or drawn from at random. AddMainTarget then moves the main target
 * to the front for some modes. Every call overwrites these buffers, so callers must read a result
 * before the next selection.
 */
using UnityEngine;

/// <summary>
/// 选择目标
/// 根据技能配置选择技能作用目标
/// </summary>
internal static class AISelectObject
{
    //目标选择时使用的临时变量,为了避免重复分配，尽量不要直接使用，都封装到函数中
    internal static AIFightObject m_MainTarget = null;
    /// <summary>
    /// Every buffer has 12 slots, one for each battlefield position 0–11, which is the range all
    /// the position tables below index into. m_Target with m_nTarget is the result that callers
    /// read.
    /// </summary>
    internal static AIFightObject[] m_Target = new AIFightObject[12];
    /// <summary>
    /// Receives the output of SelectResultTarget2; its count is kept in m_nTarget2.
    /// </summary>
    internal static AIFightObject[] m_Target2 = new AIFightObject[12];//给额外目标使用
    /// <summary>
    /// Candidate pool filled by SelectTempTarget and read by Sort, AddRandom and several
    /// SelectTarget modes; AddRandom reorders it while drawing.
    /// </summary>
    internal static AIFightObject[] m_Temp = new AIFightObject[12];
    internal static int m_nTarget = 0;
    internal static int m_nTarget2 = 0;
    internal static int m_nTemp = 0;

    //清除
    internal static void Clear()
    {
        m_MainTarget = null;
        for (int i = 0; i < 12; i++)
        {
            m_Target[i] = null;
            m_Temp[i] = null;
        }
        m_nTarget = 0;
        m_nTemp = 0;
    }

    //选择伤害技能主目标
    internal static void SelectMainTarget(AIFightObject attacker, SkillConfig.Skill skill)
    {
        m_MainTarget = null;

        SelectTarget(attacker, SkillConfig.SkillTargetType.Enemy, SkillConfig.SkillTarget.STT_FrontOne, 1);
        if (m_nTarget > 0)
        {
            m_MainTarget = m_Target[0];
            // Only m_MainTarget keeps the result; the count is reset so this lookup leaves
            // m_Target empty for the next selection.
            m_nTarget = 0;
        }
    }

    //添加伤害技能主目标,使主目标肯定在第一个,
    private static void AddMainTarget(AIFightObject attacker,SkillConfig.Result result)
    {
        // The main target is added only if its camp fits the effect (Enemy needs a different camp,
        // Team the same camp, any other type accepts either) and the effect mode is STT_Near or
        // STT_FrontOneAndRandom.
        if (m_MainTarget == null)
            return;

        //检查目标类型是否满足需求
        if (result.m_TargetType == SkillConfig.SkillTargetType.Enemy && m_MainTarget.m_nCamp == attacker.m_nCamp)
        {
            return;
        }
        else if (result.m_TargetType == SkillConfig.SkillTargetType.Team && m_MainTarget.m_nCamp != attacker.m_nCamp)
        {
            return;
        }

        //连击或者流动技可以扩充为全体攻击
        if (result.m_Target != SkillConfig.SkillTarget.STT_Near && result.m_Target != SkillConfig.SkillTarget.STT_FrontOneAndRandom)
            return ;
        

        //检查是否已经选中
        for (int i = 0; i < m_nTarget; i++)
		{
            if (m_Target[i] == m_MainTarget)
                return ;
        }

        //插入到列表第一个
        for (int i = m_nTarget - 1; i >= 0; i--)
        {
            // The loop shifts from the end so no entry is overwritten before it moves. Example:
            // Near selected [6, 8] with main target 7, giving [7, 6, 8].
            m_Target[i + 1] = m_Target[i];
        }
        m_Target[0] = m_MainTarget;
        m_nTarget++;
	}

    /// <summary>
    /// 选择技能效果目标
    /// </summary>
    /// <param name="attacker">攻击方</param>
    /// <param name="result">技能效果</param>
    internal static void SelectResultTarget(AIFightObject attacker, SkillConfig.Result result)
    {
        // SelectTarget first clears and refills m_Target, and the main target is merged in
        // afterwards, so it lands at index 0.
        SelectTarget(attacker, result.m_TargetType, result.m_Target, result.m_nTargetCount);
        AddMainTarget(attacker, result);
    }

    /// <summary>
    /// 选择技能效果目标
    /// </summary>
    /// <param name="attacker">攻击方</param>
    /// <param name="result">技能效果</param>
    internal static void SelectResultTarget2(AIFightObject attacker, SkillConfig.Result result)
    {
        //交换target2,保存original target
        AIFightObject[] target = m_Target;
        int nTarget = m_nTarget;
        // SelectTarget and AddMainTarget always write through m_Target, so pointing it at
        // m_Target2 sends their output there. The first list and its count are saved and restored,
        // so an earlier SelectResultTarget result survives.
        m_Target = m_Target2;

        SelectTarget(attacker, result.m_TargetType, result.m_Target, result.m_nTargetCount);
        AddMainTarget(attacker, result);
        m_nTarget2 = m_nTarget;

        //恢复Original Target
        m_nTarget = nTarget;
        m_Target = target;
    }
    //添加一列，
    private static void AddRow(int[,] nList, int nAttacker)
    {
        // Table row 0 is used for attackers at positions 0–5 and row 1 for attackers at positions
        // 6–11.
        int nIndex = 0;
        //是否包含boss
        bool listain_boss = false;

        if (nAttacker >= 6)
            nIndex = 1;

        // If any of the row's first three entries is added, the loop stops at i == 2 and keeps
        // only those. Otherwise it goes on through entries 3–5 and adds every living, selectable
        // one. Example for FrontRow with the attacker at position 2: if 6 is dead and 7 and 8 are
        // alive, the result is 7 and 8; if 6, 7 and 8 are all dead, the result is the living
        // fighters among 9–11.
        for (int i = 0; i < 6; i++)
        {
            int nTarget = nList[nIndex, i];

            AIFightObject obj = AIManager.m_FightObject[nTarget];

            if (obj.m_nHP > 0)
            {
                if (CanSelectObject(obj))
                {
                    AddTarget(obj);
                    if (i < 3)
                    {
                        listain_boss = true;
                        if (m_nTarget >= 3 )
                           {
                            break;
                           }
                    }
                }
            }
            if (listain_boss)
            {
                if (i >= 2)
                {
                    break;
                }
            }
            else
            {
                // AddTarget ignores duplicates, so an entry already added in the first branch is
                // not added twice.
                if (obj.m_nHP > 0)
                {
                    if (CanSelectObject(obj))
                    {
                        AddTarget(obj);
                    }
                }
            }

        }
    }

    /// <summary>
    /// 目标是否可以选择
    /// </summary>
    private static bool CanSelectObject(AIFightObject obj)
    {
        // Besides HP above zero, which every caller checks, this is the only filter on candidates.
        if (obj.m_Guid == null)
            return false;

        return true;
    }

    /// <summary>
    /// 添加
    /// </summary>
    private static void AddRandom(int nCount, bool bAllowSame)
    {
        if (bAllowSame)
        {
            for (int i = 0; i < nCount; i++)
            {
                // With repeats allowed, each pick is an independent draw taken modulo the pool
                // size and appended without a duplicate check, so one fighter can fill several
                // slots.
                int nRandom = AICalc.GetRandomResult();

                #region replay piece
                // The drawn values are logged only when running in the Windows editor.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    AIReplayManager.LogReplay("random select:" + nRandom);
                }
                #endregion

                AIFightObject obj = m_Temp[nRandom % m_nTemp];
                m_Target[m_nTarget++] = obj;
            }

            return;
        }

        // When the pool is no larger than the request, every candidate is taken in pool order and
        // no random values are drawn.
        if (m_nTemp <= nCount)
        {
            //直接拷贝可以了
            for (int i = 0; i < m_nTemp; i++)
            {
                AIFightObject obj = m_Temp[i];
                AddTarget(obj);
            }
        }
        else
        {

            #region replay piece
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                string pos = "";

                for (int i = 0; i < m_nTemp; ++i)
                {
                    pos += m_Temp[i].m_nPos + ",";

                }

                AIReplayManager.LogReplay("AddRandomTemp:" + pos);
            }
            #endregion

            int nTempCount = m_nTemp;
            for (int i = 0; i < nCount; i++)
            {
                // Draws without replacement. Each pick indexes the first nTempCount - i entries,
                // then the last of those entries is copied into the picked slot so later draws
                // cannot reach the chosen one. Example with 5 candidates and nCount 2: r % 5 = 1
                // takes m_Temp[1] and moves m_Temp[4] into slot 1; the next draw, r % 4, chooses
                // among slots 0–3.
                int nRandom = AICalc.GetRandomResult();
                //这样保证了伪随机的一致性

                int nIndex = nRandom % (nTempCount - i);
                if (AddTarget(m_Temp[nIndex]))
                {
                    if (nIndex != nTempCount - i - 1)
                        m_Temp[nIndex] = m_Temp[nTempCount - i - 1];
                }
            }
        }



    }

    /// <summary>
    /// 添加临时目标
    /// </summary>
    internal static bool AddTemp(AIFightObject obj)
    {
        //检查是否已经选中，理论上，根据阵亡检查，这里不会重复
        for (int i = 0; i < m_nTemp; i++)
        {
            // A duplicate is rejected and reported as false without changing the pool.
            if (m_Temp[i] == obj)
                return false;
        }
        m_Temp[m_nTemp] = obj;
        m_nTemp++;

        return true;
    }

    /// <summary>
    /// 添加目标
    /// </summary>
    internal static bool AddTarget(AIFightObject obj)
    {
        // A null argument adds nothing but still returns true. A duplicate returns false.
        // STT_BackOne relies on true to stop searching.
        if (obj != null)
        {
            //检查是否已经选中，理论上，根据阵亡检查，这里不会重复
            for (int i = 0; i < m_nTarget; i++)
            {
                if (m_Target[i] == obj)
                    return false;
            }
            m_Target[m_nTarget] = obj;
            m_nTarget++;
        }

        return true ;
    }
    /// <summary>
    /// 根据类型对友军与地方阵营筛选出一个临时目标
    /// </summary>
    private static void SelectTempTarget(AIFightObject attacker, SkillConfig.SkillTargetType targetType)
    {
        //先确定地方的站位信息是六个地方前锋队列或者六个后方后锋队列，
        //前锋队列pos 0-pos5，后方队列是pos6-pos11
        //这里11-0，6-5
        int nFriendPos = -1;
        int nEnemyPos = -1;
        // The attacker's side is taken from the first position whose fighter shares its camp. If
        // that index is below 6, the friends are at 0–5 and the enemies at 6–11; otherwise the two
        // are swapped.
        for (int i = 0; i < AIManager.m_FightObject.Length; i++)
        {
            if (attacker.m_nCamp == AIManager.m_FightObject[i].m_nCamp)
            {
                if (i < 6)
                {
                    nFriendPos = 0;
                    nEnemyPos = 6;
                }
                else
                {
                    nFriendPos = 6;
                    nEnemyPos = 0;
                }
                break;
            }
        }

        if (nFriendPos == -1)
            return;

        //清空临时目标
        m_nTemp = 0;

        AIFightObject obj = null;
        //找到敌人中前锋的所有角色
        switch (targetType)
        {
            // Enemy scans the six opposing slots, Team scans the attacker's own six (the attacker
            // included), and any other type scans all twelve regardless of camp.
            case SkillConfig.SkillTargetType.Enemy:
                for (int i = 0; i < 6; i++)
                {
                    obj = AIManager.m_FightObject[i + nEnemyPos];
                    if (obj.m_nHP > 0)
                    {
                        if (CanSelectObject(obj))
                        {
                            m_Temp[m_nTemp++] = obj;
                        }

                    }
                }
                break;
            case SkillConfig.SkillTargetType.Team:
                for (int i = 0; i < 6; i++)
                {
                    obj = AIManager.m_FightObject[i + nFriendPos];
                    if (obj.m_nHP > 0)
                    {
                        if (CanSelectObject(obj))
                        {
                            m_Temp[m_nTemp++] = obj;
                        }

                    }
                }
                break;
            default:
                for (int i = 0; i < AIManager.m_FightObject.Length; i++)
                {
                    // Like the camp cases, only fighters with HP above zero are candidates.
                    if (AIManager.m_FightObject[i].m_nHP > 0)
                    {
                        if (CanSelectObject(AIManager.m_FightObject[i]))
                        {
                            m_Temp[m_nTemp++] = AIManager.m_FightObject[i];
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 根据血量就马上为目标进行排序
    /// </summary>
    private static void Sort(SkillConfig.SkillTarget target)
    {
        //对m_Temp进行排序，根据血量百分比从小到大
        for (int i = 0; i < m_nTemp; i++)
        {
            // Exchange sort: after each outer pass, m_Temp[i] holds the lowest HP ratio among
            // entries i onward. Example: ratios 0.8, 0.3, 0.5 become 0.3, 0.5, 0.8.
            for (int j = i + 1; j < m_nTemp; j++)
            {
                bool bOrder = false;
                AIFightObject tempObj;
                switch (target)
                {
                    case SkillConfig.SkillTarget.STT_Property:
                    case SkillConfig.SkillTarget.STT_MinHpDiffTarget:
                        {
                            // Only Property and MinHpDiffTarget ordering compare anything; other target types leave
                            // m_Temp in its scan order. An HPMax of zero gives a non-finite ratio
                            // rather than an exception, since the division is in double.
                            bOrder = (double)m_Temp[i].m_nHP / m_Temp[i].m_ValueResult.m_nHPMax >
                                     (double)m_Temp[j].m_nHP / m_Temp[j].m_ValueResult.m_nHPMax;
                        }
                        break;
                    default:
                        break;

                }
                if (bOrder)
                {
                    tempObj = m_Temp[i];
                    m_Temp[i] = m_Temp[j];
                    m_Temp[j] = tempObj;
                }
            }
        }
    }

    /// <summary>
    /// 根据类型与对象选择具体目标
    /// </summary>
    internal static void SelectTarget(AIFightObject attacker, SkillConfig.SkillTargetType targetType, SkillConfig.SkillTarget target, int nCount)
    {
        //清空目标
        m_nTarget = 0;

        // Self ignores the target type and the count.
        if (target == SkillConfig.SkillTarget.STT_Self)
        {
            m_Target[m_nTarget++] = attacker;
            return;
        }

        int[,] nList ;
        switch (target)
        {
            case SkillConfig.SkillTarget.STT_Random:
                SelectTempTarget(attacker, targetType);
                //根据数量，
                AddRandom(nCount, false);
                break;
            case SkillConfig.SkillTarget.STT_FrontOne:
                // Each row is keyed by the attacker's position and gives the order in which enemy
                // positions are tried; the first living, selectable one wins. Rows repeat every
                // three positions, so positions 0 and 3 scan alike. Example at position 1: 7, 6,
                // 8, 10, 9, 11.
                nList = new int[,]{
                                    {6 ,7 ,8 ,9 ,10 ,11},	//pos==0
                                    {7 ,6 ,8 ,10,9  ,11},	//pos==1
                                    {8 ,7 ,6 ,11,10 ,9 },	//pos==2
                                    {6 ,7 ,8 ,9 ,10 ,11},	//pos==3
                                    {7 ,6 ,8 ,10,9  ,11},	//pos==4
                                    {8 ,7 ,6 ,11,10 ,9 },	//pos==5
                                    {0 ,1 ,2 ,3 ,4  ,5 },	//pos==6
                                    {1 ,0 ,2 ,4 ,3  ,5 },	//pos==7
                                    {2 ,1 ,0 ,5 ,4  ,3 },	//pos==8
                                    {0 ,1 ,2 ,3 ,4  ,5 },	//pos==9
                                    {1 ,0 ,2 ,4 ,3  ,5 },	//pos==10
                                    {2 ,1 ,0 ,5 ,4  ,3 },	//pos==11
                                   };
                for (int i = 0; i < 6; i++)
                {
                    int nTarget = nList[attacker.m_nPos, i];

                    AIFightObject obj = AIManager.m_FightObject[nTarget];

                    if (obj.m_nHP > 0)
                    {
                        if (CanSelectObject(obj))
                        {
                            AddTarget(obj);
                            break;
                        }
                    }
                    
                }
                break;
            case SkillConfig.SkillTarget.STT_BackOne:
                // Same search as FrontOne, but 9–11 (or 3–5) are tried before 6–8 (or 0–2).
                // Example at position 2: 11, 10, 9, 8, 7, 6.
                nList = new int[,]{
                                    {9 ,10,11,6 ,7 ,8 },	//pos==0
                                    {10,9 ,11,7 ,6 ,8 },	//pos==1
                                    {11,10,9 ,8 ,7 ,6 },	//pos==2
                                    {9 ,10,11,6 ,7 ,8 },	//pos==3
                                    {10,9 ,11,7 ,6 ,8 },	//pos==4
                                    {11,10,9 ,8 ,7 ,6 },	//pos==5
                                    {3 ,4 ,5 ,0 ,1 ,2 },	//pos==6
                                    {4 ,3 ,5 ,1 ,0 ,2 },	//pos==7
                                    {5 ,4 ,3 ,2 ,1 ,0 },	//pos==8
                                    {3 ,4 ,5 ,0 ,1 ,2 },	//pos==9
                                    {4 ,3 ,5 ,1 ,0 ,2 },	//pos==10
                                    {5 ,4 ,3 ,2 ,1 ,0 },	//pos==11
                                   };
                for (int i = 0; i < 6; i++)
                {
                    int nTarget = nList[attacker.m_nPos, i];

                    AIFightObject obj = AIManager.m_FightObject[nTarget];

                    if (obj.m_nHP > 0)
                    {
                        if (CanSelectObject(obj))
                        {
                            if (AddTarget(obj))
                            {
                                break;
                            }
                        }
                    }
                }
                break;
            case SkillConfig.SkillTarget.STT_FrontRow:
                // Row 0 scans enemy positions 6–11 for attackers on 0–5, and row 1 scans 0–5 for
                // attackers on 6–11; AddRow decides how many entries are taken.
                nList = new int[,]{
                                     {6, 7, 8, 9, 10, 11},	//pos==0
                                     {0, 1, 2, 3, 4, 5 },	//pos==6
                                  };
                AddRow(nList, attacker.m_nPos);
                break;
            case SkillConfig.SkillTarget.STT_BackRow:
                // Same as FrontRow, but 9–11 (or 3–5) come before 6–8 (or 0–2).
                nList = new int[,]{
                                    {9, 10, 11, 6, 7, 8 },	//pos==0
                                    {3, 4, 5, 0, 1, 2 },	//pos==6
                                  };
                AddRow(nList, attacker.m_nPos);
                break;
            //只要有一个不死亡，就可以选择
            case SkillConfig.SkillTarget.STT_Column:
                // Each row lists (front, back) pairs, one pair per lane, starting with the
                // attacker's own lane. Example at position 0: (6, 9), (7, 10), (8, 11).
                nList = new int[,]{
                                    {6 ,9 ,7 ,10,8 ,11},	//pos==0
                                    {7 ,10,6 ,9 ,8 ,11},	//pos==1
                                    {8 ,11,7 ,10,6 ,9 },	//pos==2
                                    {6 ,9 ,7 ,10,8 ,11},	//pos==3
                                    {7 ,10,6 ,9 ,8 ,11},	//pos==4
                                    {8 ,11,7 ,10,6 ,9 },	//pos==5
                                    {0 ,3 ,1 ,4 ,2 ,5 },	//pos==6
                                    {1 ,4 ,0 ,3 ,2 ,5 },	//pos==7
                                    {2 ,5 ,1 ,4 ,0 ,3 },	//pos==8
                                    {0 ,3 ,1 ,4 ,2 ,5 },	//pos==9
                                    {1 ,4 ,0 ,3 ,2 ,5 },	//pos==10
                                    {2 ,5 ,0 ,3 ,1 ,4 },	//pos==11
                                   };
                int nLine = attacker.m_nPos;
                //根据站位获取攻击目标
                bool bFind = false;
                int nCurrentLine = 0;
                int nSelectLine = 0;
                // Even entries are fronts and odd entries are backs, and nSelectLine is the pair
                // index. The first lane with a living, selectable front is taken, together with
                // its back if that one is alive. A dead front skips its own back, and the loop
                // stops at the next pair once a lane has been found. Example at position 0: with 6
                // dead and 7 and 10 alive, the result is 7 and 10.
                for (int i = 0; i < 6; i++)
                {
                    int nTarget = nList[nLine, i];

                    AIFightObject obj = AIManager.m_FightObject[nTarget];
                    nSelectLine = i / 2;
                    if (bFind && nCurrentLine != nSelectLine)
                        break;

                    if (i % 2 == 0)
                    {

                        if (obj.m_nHP > 0)
                        {
                            if (CanSelectObject(obj))
                            {
                                AddTarget(obj);
                                //记录该列已经选取目标
                                bFind = true;
                                nCurrentLine = nSelectLine;
                            }
                        }
                        else
                        {
                            //跳过下面一个，下一行直接找，因为下一行目标是同一列
                            i++;
                        }
                    }
                    else
                    {
                        if (obj.m_nHP > 0)
                        {
                            if (CanSelectObject(obj))
                            {
                                AddTarget(obj);
                                break;
                            }
                        }
                    }

                }
                //上面一行没有，再试试下面一行
                if (m_nTarget == 0)
                {
                    // If no front was taken, the first living, selectable back in lane order is
                    // used instead.
                    for (int i = 1; i < 6; i += 2)
                    {
                        int nTarget = nList[nLine, i];

                        AIFightObject obj = AIManager.m_FightObject[nTarget];

                        if (obj.m_nHP > 0)
                        {
                            if (CanSelectObject(obj))
                            {
                                AddTarget(obj);
                                break;
                            }
                        }
                    }
                }
                break;
            //根据当前生命值或者吸引力就排序了
            case SkillConfig.SkillTarget.STT_Property:
                SelectTempTarget(attacker, targetType);
                if (m_nTemp > 0)
                {
                    // Ascending HP ratio, so the loop below takes the nCount weakest candidates.
                    // Example: with ratios 0.8, 0.3, 0.5 and nCount 2, it takes those at 0.3 and
                    // 0.5.
                    Sort(target);
                    //选择最小的几个
                    for (int i = 0; i < nCount && i < m_nTemp; i++)
                    {
                        AddTarget(m_Temp[i]);
                    }
                }
                break;
            //选择可选择的目标，如果发现第一次选择目标已经死亡，则第二次可以重新选择
            case SkillConfig.SkillTarget.STT_HpPercent:
                SelectTempTarget(attacker, targetType);
                if (m_nTemp > 0)
                {
                    // Sort does not reorder for this mode, so every candidate is tested in scan
                    // order, and nCount acts as a percent threshold.
                    Sort(target);

                    for (int i = 0; i < m_nTemp; ++i)
                    {
                        // The percent is truncated toward zero. Example: 299 / 1000 × 100 gives
                        // 29, which is selected when nCount is 30.
                        int nPercent = (int)((double)m_Temp[i].m_nHP / m_Temp[i].m_ValueResult.m_nHPMax*100);

                        if (nPercent < nCount)
                        {
                            AddTarget(m_Temp[i]);
                        }
                    }
                }
                break;
            //选择主目标相邻的别的目标
            case SkillConfig.SkillTarget.STT_Near:
                if (m_MainTarget != null)
                {
                    // Neighbours on the main target's own side, with -1 as padding. Example: main
                    // target at 7 gives 6, 8 and 10.
                    nList = new int[,]{
                                    {1 ,3 ,-1,-1,-1 ,-1},	//pos==0
                                    {0 ,2 ,4 ,-1,-1 ,-1},	//pos==1
                                    {1 ,5 ,-1,-1,-1 ,-1},	//pos==2
                                    {0 ,4 ,-1,-1,-1 ,-1},	//pos==3
                                    {1 ,3 ,5 ,-1,-1 ,-1},	//pos==4
                                    {2 ,4 ,-1,-1,-1 ,-1},	//pos==5
                                    {7 ,9 ,-1,-1,-1 ,-1},	//pos==6
                                    {6 ,8 ,10,-1,-1 ,-1},	//pos==7
                                    {7 ,11,-1,-1,-1 ,-1},	//pos==8
                                    {6 ,10,-1,-1,-1 ,-1},	//pos==9
                                    {7 ,9 ,11,-1,-1 ,-1},	//pos==10
                                    {8 ,10,-1,-1,-1 ,-1},	//pos==11
                                   };

                    // The table is keyed by the main target's position, not the attacker's, and
                    // nothing is selected when no main target has been set.
                    int nMainLine = m_MainTarget.m_nPos;

                    for (int i = 0; i < 6; i++)
                    {
                        int nTarget = nList[nMainLine , i];
                        if (nTarget >= 0)
                        {

                            AIFightObject obj = AIManager.m_FightObject[nTarget];

                            if (obj.m_nHP > 0)
                            {
                                if (CanSelectObject(obj))
                                {
                                    AddTarget(obj);
                                }
                            }
                        }

                    }
                }
                break;
            //一前锋加上随机
            case SkillConfig.SkillTarget.STT_FrontOneAndRandom:
                // The main target comes first and then up to nCount random others, so the result
                // can hold nCount + 1 fighters.
                SelectTempTarget(attacker, targetType);
                //先添加前锋
                AddTarget(m_MainTarget);
                //从临时目标中清除已经选择的对象
                for (int i = 0; i < m_nTemp; i++)
                {
                    // The main target is removed from the pool by shifting the later entries down,
                    // so AddRandom cannot draw it again.
                    if (m_Temp[i] == m_MainTarget)
                    {
                        for (int j = i + 1; j < m_nTemp; j++)
                        {
                            m_Temp[j - 1] = m_Temp[j];
                        }
                        m_nTemp--;
                        break;
                    }
                }
                //根据数量，
                AddRandom(nCount, false);
                break;

            //非主目标外并且血量最低
            case SkillConfig.SkillTarget.STT_MinHpDiffTarget:
                SelectTempTarget(attacker, targetType);
 
                if (m_nTemp > 0)
                {
                    Sort(target);
                    // This compares with the main target, so the main target is excluded.
                    if (m_MainTarget != m_Temp[0])
                    {
                        // Writes the slot directly; m_nTarget is still 0 from the start of
                        // SelectTarget.
                        m_Target[0] = m_Temp[0];
                        m_nTarget = 1;
                    }
                    else
                    {
                        m_nTarget = 0;
                       
                    }
                }
                break;

            //气临绝境目标生成
            case SkillConfig.SkillTarget.STT_QiLingTarget:
                SelectTempTarget(attacker, targetType);
                //先添加前锋
                AddTarget(m_MainTarget);
                //从临时目标中清除已经选择的对象
                for (int i = 0; i < m_nTemp; i++)
                {
                    if (m_Temp[i] == m_MainTarget)
                    {
                        for (int j = i + 1; j < m_nTemp; j++)
                        {
                            m_Temp[j - 1] = m_Temp[j];
                        }
                        m_nTemp--;
                        break;
                    }
                }
                // Here the main target counts toward nCount, so only nCount - 1 are drawn at
                // random; with nCount 1 the result is just the main target.
                if (nCount > 1)
                {
                    //根据数量，
                    AddRandom(nCount - 1, false);
                }
                break;
            default:
                break;
        }
    }
}
