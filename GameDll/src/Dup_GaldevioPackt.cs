internal enum Dup_GaldevioPackt
{
    /// <summary>
    /// Dungeon codes start at 1536. The members up to Dup_SC_DupDataNeedUpdate take 1536 to 1561.
    /// </summary>
    Dup_CS_GetChapters		 	= 1536,		//请求一页副本章节数据
    Dup_SC_GetChapters,					//返回一页副本章节数据
    Dup_CS_GetCheckPoints,				//请求一页副本数据
    Dup_SC_GetCheckPoints,				//返回一页副本数据
    Dup_CS_GetCheckPointInfo,			//请求副本信息
    Dup_SC_GetCheckPointInfo,			//返回副本信息
    Dup_CS_EnterDup,					//进入副本
    Dup_SC_DupResult,					//返回进入副本结果
    Dup_CS_DupCleanUp,					//副本扫荡
    Dup_SC_DupCleanUpResult,			//副本扫荡结果
    Dup_CS_DupStarEnc,					//星级奖励请求
    Dup_SC_DupStarEnc,					//星级奖励返回
    Dup_CS_DupStarRank,					//查看星级玩家
    Dup_SC_DupStarRank,					//星级玩家
    Dup_SC_DupUpdatePointTime,          //同步刷新单副本数据次数
    Dup_SC_DupUpdateShareTime,          //同步刷新副本次数(一般情况用不到)
    Dup_CS_DupBuyTimes,                 //请求购买副本次数
    Dup_CS_ChapterInfo,					//请求一个版块信息(比如日常副本档案，挑战玩家取章节信息用)
    Dup_SC_ChapterInfo,
    Dup_CS_GetCheckPointBox,			//取副本宝箱
    Dup_SC_GetCheckPointBox,			//副本宝箱通知
    Dup_CS_DupStimulate,				//领取副本点赞奖励
    Dup_SC_DupStimulate,				//返回副本点赞奖励
    Dup_CS_DupTimeLimitData,            //请求副本限时活动数据
    Dup_SC_DupTimeLimitData,            //返回副本限时活动数据
    Dup_SC_DupDataNeedUpdate,           //服务器通知不规则数据变化需要客户端取数据
    
    /// <summary>
    /// Blank lines do not reset numbering, so this continues at 1562. The later groups take 1565 to
    /// 1567 and 1568 to 1569.
    /// </summary>
    Dup_SC_FoeInvasionData,				//副本入侵数据
    Dup_CS_ChallengeFoe,				//请求挑战WD
    Dup_SC_ChallengeFoeRet,				//挑战WD结果

    Dup_SC_PointsTime,                  //所有场景点的剩余刷新时间
    Dup_CS_GetOneDupPointTime,          //请求单场景点刷新时间
    Dup_SC_GetOneDupPointTime,          //返回单场景点刷新时间

    Dup_CS_GetNewDupClean,              //请求副本扫荡返回数据
    Dup_SC_GetNewDupClean,              //返回副本扫荡返回数据
}
