/// <summary>
/// Plain unserialized record tying a define id and land id to a KeJi type, name and icon.
/// </summary>
internal class StarKeJiInfo
{
	internal uint m_defineid;
	internal uint m_landId;
	internal uint m_KeJiType;
	internal string m_name = "";
	internal string m_icon = "";
}
