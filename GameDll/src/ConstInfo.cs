/// <summary>
/// Shared constants: the patrol cost type that is paid in energy ("jingli"), 8 as UIStarXunLuo
/// checks it; every other cost type is diamonds.
/// </summary>
internal class ConstInfo
{
	internal enum ResourceType
	{
		ERTypePower = 8,
	}
}
