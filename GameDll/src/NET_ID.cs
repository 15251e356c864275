/// <summary>
/// Energy plunder reply id that UIRobResult registers for: the one-key plunder result
/// (SC_FabaoMulctAll, 0x1507).
/// </summary>
internal enum NET_ID
{
	NET_FABAO_STRIP_SOUL_ALL = 0x1507,
}
