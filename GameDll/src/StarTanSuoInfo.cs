/// <summary>
/// Plain unserialized record: define id, type, two reward strings, two time values, description,
/// name and icon.
/// </summary>
internal class StarTanSuoInfo
{
	internal uint m_defineid;
	internal uint m_type;
	internal string m_firstReward = "";
	internal string m_timeReward = "";
	internal uint m_time;
	internal uint m_endTime;
	internal string m_des = "";
	internal string m_name = "";
	internal uint m_icon;
}
