/// <summary>
/// Has no fields; Serialize and Deserialize write and read nothing.
/// </summary>
internal class StarRiskData
{

	internal void Serialize(GaldevioPacket w)
	{
	}

	internal void Deserialize(GaldevioPacket r)
	{
	}
}
