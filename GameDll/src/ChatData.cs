/// <summary>
/// Plain data records for chat: ChatData groups a list of ChatInfo entries under one player id with
/// an int counter, and ChatInfo holds one entry's sender and listener fields.
/// </summary>
internal class ChatData
{
	internal string m_playerId;
	
	internal System.Collections.Generic.List<ChatInfo> m_chatContent;

	internal int m_showLeftRed;
	
}

/// <summary>
/// Several strings start empty and the numbers start at zero, while m_playerName, m_playerContent,
/// m_playerId and m_listenerName start null.
/// </summary>
internal class ChatInfo
{
	internal EChatType m_type;
	
	internal string m_playerName;

	internal string m_listenerId = "";
	
	internal string m_playerContent;

	internal string m_playerId;

	internal string m_listenerName;

	internal string m_faction = "";
	
	internal uint m_level = 0;
	
	internal uint m_power = 0;
	
	internal uint m_titleId = 0;
	
	internal uint m_modelId = 0;

	internal uint m_listenerColor;

	internal uint m_playerIcon;

	internal uint m_playerColor;
	
	internal uint m_vip;
	
	internal uint m_tpLevel; 

	internal bool m_check = false;
	
	internal string m_recordPath = "";
	
	internal string m_recordUrl = "";

	internal uint m_recordTime = 0;

	internal bool m_read = false;

}
