/// <summary>
/// Message ids of the game-server login packets (GaldevioLoginGamePackets, 513 to 524).
/// </summary>
internal static class PacketId
{
	/// <summary>
	/// Each enum value is cast to ushort, the id type that ISerializePacket's base constructor
	/// takes; as these are constant casts, C# checks them at compile time, so an enum value outside
	/// 0 to 65535 stops the build instead of wrapping.
	/// </summary>
	internal const ushort Packet_LoginGame = (ushort)GaldevioLoginGamePackets.EClientGame_LoginGamePacket_LoginGame;
	internal const ushort Packet_LoginResult = (ushort)GaldevioLoginGamePackets.EGameClient_LoginGamePacket_LoginResult;
	internal const ushort Packet_LoginQueue = (ushort)GaldevioLoginGamePackets.EGameClient_LoginGamePacket_Packet_LoginQueue;
	internal const ushort Packet_NoRole = (ushort)GaldevioLoginGamePackets.EGameClient_LoginGamePacket_NoRole;
	internal const ushort Packet_CreatePlayer = (ushort)GaldevioLoginGamePackets.EClientGame_LoginGamePacket_CreatePlayer;
	internal const ushort Packet_CreatePlayerResult = (ushort)GaldevioLoginGamePackets.EGameClient_LoginGamePacket_CreatePlayerResult;
	internal const ushort Packet_PlayerListData = (ushort)GaldevioLoginGamePackets.EGameClient_LoginGamePacket_PlayerListData;
	internal const ushort Packet_LogoutGame = (ushort)GaldevioLoginGamePackets.EClientGame_LoginGamePacket_LogoutGame;
	/// <summary>
	/// Both random-name ids come from enum members with the EClientGame_ prefix, so in this pair
	/// the enum prefix does not tell the direction; the CS_ and SC_ names given here do.
	/// </summary>
	internal const ushort CS_RandomName = (ushort)GaldevioLoginGamePackets.EClientGame_CS_RandomName;
	internal const ushort SC_RandomName = (ushort)GaldevioLoginGamePackets.EClientGame_SC_RandomName;
	internal const ushort Packet_ExitGame = (ushort)GaldevioLoginGamePackets.EClientGame_LoginGamePacket_ExitGame;
}
