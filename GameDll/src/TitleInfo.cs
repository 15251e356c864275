/// <summary>
/// Holds a title's settings as plain fields with no behaviour of its own. Nothing here sets or
/// checks them, so the string fields start null, the numbers start at zero and the flags start
/// false until the code that loads them fills them in.
/// </summary>
internal class TitleInfo
{
    internal uint m_defiendId;
    internal string m_name;
    internal uint m_titleSign;
    internal uint m_titleJinDu;
    internal string m_titleType;
    internal int m_titleWeight;
    internal uint m_weight;
    internal uint m_effectiveTime;
    internal uint m_color;
    internal string m_shuXing;
    internal bool m_all;
    internal string m_describe;
    internal uint m_commodityID;
    internal uint m_commodityCount;
    internal uint m_commodityType;
    internal string m_Icon;
    internal string m_picture;
    internal string m_getdes;
    internal uint m_progressType;
    internal string m_titleJinDuDes;
    internal uint m_progressMax;
    internal string m_propertyTitle;
    internal string m_limitTime;
    internal bool m_zanKai;
}
