/// <summary>
/// The player-online-state reply that UICommonChat registers for (Chat_GaldevioPackt).
/// </summary>
internal enum DKMSG
{
	SC_PLAYER_ONLINE_STATUS = Chat_GaldevioPackt.Chat_SC_PlayerOnlineStatus,
}
