using Xunit;

// The start to the main city, and the account jobs.
[Collection("Game")]
public class LoginTests
{
	readonly GameFixture m_Game;

	public LoginTests(GameFixture game)
	{
		m_Game = game;
		m_Game.ToMainCity();
	}

	[Fact]
	public void NewAccountReachesMainCity()
	{
		Assert.NotNull(IGameUI<MainTop>.Instance(false));
		Assert.NotNull(IGameUI<MainBottom>.Instance(false));
		Assert.NotNull(IGameUI<MainHead>.Instance(false));
		Assert.Equal(120u, SceneManager.m_CurMapConfig.m_uMapID);
		Assert.False(string.IsNullOrEmpty(RoleInfo.m_strName));
	}
}
