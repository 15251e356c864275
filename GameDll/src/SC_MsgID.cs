/// <summary>
/// Cross-server boss (MBoss) reply ids as AnimalsKuaFuBossManage registers them; the numbers are
/// those of KF_GaldevioPacket and of the reply classes' own ids.
/// </summary>
internal enum SC_MsgID
{
	SC_MSG_BOSS_ENTERGAMEINIT = 10528,		// SC_MBossEnterGameInit
	SC_MSG_BOSS_CURBOSSINFORET = 10530,		// SC_MBossCurBossInfoRet
	SC_MSG_BOSS_NOBOSSINFO = 10531,			// SC_MBossNoBossInfoRet
	SC_MSG_BOSS_BATTLERET = 10533,			// SC_MBossBattleRet
	SC_MSG_BOSS_BATTLERETTHREE = 10534,		// SC_MBossBattleDeathRet
	SC_MSG_BOSS_BATTLEERR = 10535,			// SC_MBossBattleErrRet
	SC_MSG_BOSS_HPRET = 10537,				// SC_MBossRefreshHPRet
	SC_MSG_BOSS_RPINFOR_ = 10538,			// SC_MBossRedPacketInfo
	SC_MSG_BOSS_RPRET = 10540,				// SC_MBossLootRedPacketRet
	SC_MSG_BOSS_SORTLIST = 10542,			// SC_MBossSortListRet
	SC_MSG_BOSS_RPLOG = 10544,				// SC_MBossRedPacketLogRet
	SC_MSG_BOSS_RANKINFO = 10545,			// SC_MBossRankInfo
}
