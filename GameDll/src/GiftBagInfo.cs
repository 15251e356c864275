/// <summary>
/// Holds one commodity-use row: id, name, use type, gift flag, three required slot counts and 72
/// item columns.
/// </summary>
internal class GiftBagInfo
{
	internal uint m_id;

	internal string m_name;

	internal uint m_useType;

	internal bool m_isGift;

	internal uint m_needEnergeGeZi;

	internal uint m_needJiJaGeZi;

	internal uint m_needHuoBanGeZi;

	internal string[] m_item = new string[72];
}
