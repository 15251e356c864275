/// <summary>
/// Plain unserialized record: define id, KeJi id, limit, m_cast, and award and description strings.
/// </summary>
internal class StarKeJiStudyInfo
{
	internal uint m_defineid;
	internal uint m_KeJiId;
	internal uint m_limit;
	internal uint m_cast;
	internal string m_award = "";
	internal string m_des = "";
}
