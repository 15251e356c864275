/// <summary>
/// Head frame of a party room host, looked up by the host's icon id.
/// </summary>
internal static class GenXingRoomInfo
{
	internal class HeadIconForm
	{
		internal string iconBg = "";
	}

	/// <summary>
	/// No frame table is shipped with the game, so no icon has a frame: answers null, and the room
	/// row keeps its default background.
	/// </summary>
	internal static HeadIconForm GetHeadIconFormInfo(int iconId)
	{
		return null;
	}
}
