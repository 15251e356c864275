/*
 * Plain data holder with no serialization: a target id, name, colour, two small counters and a
 * StarLandInfo list.
 */
using System.Collections.Generic;
internal class SameOneStarInfo
{
	internal uint m_friendtimes;
	internal byte m_openui;
	internal string m_targetid = "";
	internal string m_name = "";
	internal byte m_color;
	internal List<StarLandInfo> m_landlist = new List<StarLandInfo>();
}
