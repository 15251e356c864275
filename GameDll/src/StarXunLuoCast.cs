/// <summary>
/// Plain record whose castType and castNum arrays, three each, pair up by index.
/// </summary>
internal class StarXunLuoCast
{
	internal uint m_defiendId;
	internal uint[] castType = new uint[3];
	internal uint[] castNum = new uint[3];
}
