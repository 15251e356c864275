/// <summary>
/// The NPC list that NpcManager registers for (City_GaldevioPackt).
/// </summary>
internal enum ProtoIndexdefine
{
	Stoc_npclist = City_GaldevioPackt.City_SC_NPC,
}
