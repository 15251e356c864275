/// <summary>
/// Arena reply ids that UIArena registers for (Arena_GaldevioPackt numbers).
/// </summary>
internal enum MSG_ID
{
	MSG_ARENA_PLAYER_LIST = 4610,
	MSG_ARENA_SET_MSG = 4614,
}
