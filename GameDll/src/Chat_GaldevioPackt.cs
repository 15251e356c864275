/// <summary>
/// Chat packet ids counted up from 4096, with CS and SC ids alternating until two SC ids end the
/// list at 4101 and 4102.
/// </summary>
internal enum Chat_GaldevioPackt
{
    Chat_CS_ChatRequest = 4096,
    Chat_SC_ChatRespone,
    Chat_CS_RequestChatPlayerInfo,
    Chat_SC_ReplyChatPlayerInfo,
    Chat_CS_PlayerOnlineStatus,
    Chat_SC_PlayerOnlineStatus,
    Chat_SC_BarrageCache = 4102,
}
