namespace Protocol
{
	/// <summary>
	/// The channel of a tip (TipsInfo.m_channel, the values of EChatType): CC_SYSYTEM is the client's
	/// system line in chat.
	/// </summary>
	internal enum CHAT_CHANNEL
	{
		CC_SYSYTEM = 8,
	}
}
