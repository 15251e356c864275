/// <summary>
/// Inner packet ids 1 to 3 and login-game packet ids counted from 513.
/// </summary>
internal enum GaldevioInnerPackets{
EInnerPacketCommand_Ping=1,
EInnerPacketCommand_Pong=2,
/// <summary>
/// Takes 3, one past Pong.
/// </summary>
EInnerPacketCommand_ChangeParser,
}
internal enum GaldevioLoginGamePackets
{
    EClientGame_LoginGamePacket_LoginGame = 513,
    EGameClient_LoginGamePacket_LoginResult,
    EGameClient_LoginGamePacket_Packet_LoginQueue,
    EGameClient_LoginGamePacket_NoRole,
    EClientGame_LoginGamePacket_CreatePlayer,
    EGameClient_LoginGamePacket_CreatePlayerResult,
    EGameClient_LoginGamePacket_PlayerListData,
    /// <summary>
    /// Jumps to 521, leaving 520 unassigned; the three members after it take 522, 523 and 524.
    /// </summary>
    EClientGame_LoginGamePacket_LogoutGame = 521,
    EClientGame_CS_RandomName,
    EClientGame_SC_RandomName,
    EClientGame_LoginGamePacket_ExitGame,
}
