/// <summary>
/// Plain data records: a colour entry with cost and two icon strings, and a frame config pairing an
/// id with a KeyFrameConverter.
/// </summary>
internal class ChatDanMuColorData
{
	internal uint m_id;

	internal uint m_color;

	internal uint m_cost;

	internal string m_showIcon;

	internal string m_icon;
}
class DanMuFrameConfig
{
	internal uint m_uID;

	internal KeyFrameConverter m_Config;
}
