/// <summary>
/// Guild invite screen, opened from the member list. The game ships no layout for it and no
/// caller names its controls, so it opens empty.
/// </summary>
internal class GuildYaoQing : IGameUI<GuildYaoQing>
{
	protected override void OnCreate()
	{
	}

	protected override void OnDestroy()
	{
	}
}
