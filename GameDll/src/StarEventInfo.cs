/// <summary>
/// Plain unserialized record: id, event type, land id, enctype, define id, count, odds and desc.
/// </summary>
internal class StarEventInfo
{
	internal uint m_id;
	internal uint m_EventType;
	internal uint m_landId;
	internal uint m_enctype;
	internal uint m_defineid;
	internal uint m_num;
	internal uint m_odds;
	internal uint m_desc;
}
