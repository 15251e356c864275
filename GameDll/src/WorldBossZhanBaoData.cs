/// <summary>
/// Holds a boss level value and two log records.
/// </summary>
internal class WorldBossZhanBaoData
{
	public uint m_bossLevel;//boss级别
	public The_MBossLogOne m_loglist1;       	// 日志
	public The_MBossLogOne m_loglist2;       	// 日志
}
