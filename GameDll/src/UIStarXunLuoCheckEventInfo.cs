/// <summary>
/// Plain holder for one event entry, with no methods; its player name starts as an empty string.
/// </summary>
internal class UIStarXunLuoCheckEventInfo
{
	internal double m_time;
	internal int m_id;
	internal string m_playername = "";
	internal byte m_bdevent;
	internal uint m_defineid;
	internal uint m_num;
}
