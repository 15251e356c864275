/// <summary>
/// Carries no data; Serialize and Deserialize both leave the packet untouched.
/// </summary>
internal class stStarWarFighterLeft
{

	internal void Serialize(GaldevioPacket w)
	{
	}

	internal void Deserialize(GaldevioPacket r)
	{
	}
}
