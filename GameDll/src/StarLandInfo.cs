/// <summary>
/// Plain unserialized land state, the element type of SameOneStarInfo.m_landlist: ids, flags,
/// counters, guids and type bytes.
/// </summary>
internal class StarLandInfo
{
	internal byte m_landid;
	internal int m_open;
	internal int m_gain;
	internal int m_lefttime;
	internal int m_bd;
	internal string m_targetid = "";
	internal string m_guid = "";
	internal byte m_xltype;
	internal byte m_timetype;
	internal uint m_defendId;
}
