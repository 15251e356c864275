/// <summary>
/// Declares plain data records with no behaviour: a main record of limits, costs, names, icons,
/// voices and gift values, a price entry per id, a grouping of three struct members per id,
/// per-level experience tables and per-level attribute entries. Every array is allocated at a fixed
/// size of four or five slots when the object is built, so whatever fills these records must write
/// by index within those bounds.
/// </summary>
internal class JewelryShiNvConfig
{
    internal uint m_id;
    internal uint m_openPlayerLevel;
    internal string m_openClose;
    internal uint m_closeMaxLevel;
    internal uint m_togetherMaxLevel;
    internal string m_tianFu0Scale;
    internal string m_tianFu1Scale;
    internal uint m_jingLiPuTongCast;
    internal uint m_jingLiTeShuCast;
    internal uint m_zuanShiCast;
    internal string m_name;
    internal string m_headIcon;
    internal string m_nomalIcon;
    internal string m_happyIcon;
    internal string m_excitedIcon;
    internal uint m_modelId;
    internal uint m_Quality;
    internal uint m_anMoMaxTime;
    /// <summary>
    /// Four slots, the same length as m_anmogift below, indexed 0 to 3.
    /// </summary>
    internal uint[] m_anMoGiftNum = new uint[4];
    internal uint m_anMoGiftNum2;
    internal string[] m_anmogift = new string[4];
    internal string m_tianFuIcon;
    internal string m_tianFuDes;
    internal string m_voice1;
    internal string m_voice2;
    internal string m_voice3;
    internal string m_voice4;
    internal string m_voice5;
}

internal class JewelryAnMoTimesPrice
{
    internal uint m_id;
    internal uint m_price;
}


internal class JewelryShiNvAllData
{
    internal uint m_id;
    internal stMaidKnead m_kead;
    internal stMaidTogether m_together;
    internal stMaidGift m_gift;
}


internal class jewelryShiNvLevelExp
{
    internal uint m_level;
    /// <summary>
    /// Five experience values per level, indexed 0 to 4.
    /// </summary>
    internal uint[] m_shiNvLevelExp = new uint[5];
}

internal class JewelryShiNvLevelShuXing
{
    internal uint m_id;
    internal uint m_index;
    internal uint m_level;
    internal string m_attr;
}


internal class JewelryShiNvTogetherLevelExp
{
    internal uint m_Level;
    /// <summary>
    /// m_levelExp, m_nomalAward and m_specialAward all have five slots, so one index addresses the
    /// same entry in each.
    /// </summary>
    internal uint[] m_levelExp = new uint[5];
    internal string[] m_nomalAward = new string[5];
    internal string m_nomalAwardExp;
    internal string[] m_specialAward = new string[5];
    internal string m_specialAwardExp;
}
