/*
 * Plain holder with no methods that groups scalar fields, a list of event entries and a list of
 * rewards.
 */
using System.Collections.Generic;
internal class UIStarXunLuoCheckInfo
{
	internal byte m_landid;
	internal int m_lefttime;
	internal int m_nexttime;
	internal byte m_bd;
	internal uint m_wjdefineid;
	/// <summary>
	/// Each instance starts with its own empty list.
	/// </summary>
	internal List<UIStarXunLuoCheckEventInfo> m_eventlist = new List<UIStarXunLuoCheckEventInfo>();
	internal string m_guid = "";
	internal byte m_tplevel;
	internal uint m_timetype;
	internal List<OneReward> m_enclist = new List<OneReward>();
}
