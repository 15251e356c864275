/*
 * Holds an ID and two paired slots of award requirement numbers and award strings.
 */
using System;

class WorldBossAwardsEXInfo
{
    internal uint m_id = 0;
    internal UInt32[] m_awardNeed = new UInt32[2];
    internal string[] m_award = new string[2];
}
