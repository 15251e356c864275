/// <summary>
/// Chapter screen of the guild dungeon, opened with the raid base info (GuildManager.m_dupBaseInfo):
/// it shows the stage map of GuildDupStageMain for that info and closes it with itself.
/// </summary>
internal class GuildFubenChapter : IGameUI<GuildFubenChapter>
{
	protected override void OnCreate()
	{
	}

	protected override void OnDestroy()
	{
		IGameUI<GuildDupStageMain>.Close(false);
	}

	internal void SetDataAndShowUI(SC_FactionGetDupBaseInfoRet dupBaseInfo)
	{
		IGameUI<GuildDupStageMain>.Instance(true).ShowDupStage(dupBaseInfo);
	}
}
