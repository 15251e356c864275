/*
 * Declares a plain data record of identifiers, levels, counts, text values and one flag, with no
 * methods; whoever creates an instance must set every field.
 */
using UnityEngine;


internal class JewelryXiuLianConfig
{
    internal uint m_id;
    internal string m_name;
    internal string m_sgz;
    internal uint m_level;
    internal string m_shuxing;
    internal uint m_sgzColor;
    internal uint m_sgzColorJie;
    internal string m_awardItem;
    internal uint m_need0;
    internal string m_info;
    internal uint m_need1;
    internal uint m_awardAddTimes;
    internal bool m_fire;
    internal string m_tipsDes;
}
