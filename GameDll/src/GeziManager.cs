/// <summary>
/// Grid (gezi) layer of the scene, called when the scene is shown or hidden and once a frame before
/// the scene takes input. No caller gives it cells or reads any of its state, so it holds none.
/// </summary>
static class GeziManager
{
	internal static void UpdateVisible()
	{
	}

	internal static void Update()
	{
	}
}
