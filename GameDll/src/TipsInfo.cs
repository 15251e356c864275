/// <summary>
/// Plain record of a tip: a byte channel, content text and a float show time.
/// </summary>
internal class TipsInfo
{
	internal byte m_channel; 
	
	internal string  m_Content;

	internal float m_showTime;
}
