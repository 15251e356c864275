/// <summary>
/// Player-side constants: the fabao qualities the strengthen screen compares against.
/// </summary>
internal class PlayerBaseData
{
	internal enum FabaoQualityEnum
	{
		FABAO_3 = 3,
		FABAO_5 = 5,
	}
}
