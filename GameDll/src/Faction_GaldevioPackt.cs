internal enum Faction_GaldevioPackt{
/// <summary>
/// Guild codes start at 2304. The members up to Faction_SC_FactionDupStartAtkRet take 2304 to 2345,
/// with blank lines not counted.
/// </summary>
Faction_CS_FactionGetList = 2304, //请求军团列表信息
Faction_SC_FactionGetListRet, //请求军团列表信息返回

Faction_CS_FactionCreate,// 玩家请求创建军团
Faction_SC_FactionCreateRet,// 玩家请求创建军团返回

Faction_CS_FactionAdd, // 玩家申请加入军团
Faction_SC_FactionAddRet, // 玩家申请加入军团返回
Faction_SC_FactionSynAddMem, // 添加到友军通知，为没有玩家的财团压日志用

Faction_CS_FactionDelete, // 族长删除军人
Faction_SC_FactionDeleteRet,// 族长删除军人返回

Faction_CS_FactionUnAdd,//族长拒绝军人申请
Faction_SC_FactionUnAddRet,//族长拒绝军人申请结果

Faction_CS_FactionSearchOne, //查找一个军团
Faction_SC_FactionSearchOneRet,//查找一个军团结果

Faction_CS_FactionGetMemberList, //请求军团的军团信息
Faction_SC_FactionGetMemberListRet, //返回军团的军团信息

Faction_CS_FactionOperateMem, //设置军团职位
Faction_SC_FactionOperateMemRet, //设置军团职位结果

Faction_CS_FactionProclamation, // 设置宣言
Faction_SC_FactionProclamationRet, //设置宣言返回

Faction_CS_FactionBaseInfo,//获取自己军团的信息
Faction_SC_FactionBaseInfo,// 返回自己军团的信息

Faction_CS_FactionGetLog,//请求军团日志
Faction_SC_FactionGetLogRet,//请求军团日志返回

Faction_CS_FactionIconChange,//修改军团图标
Faction_SC_FactionIconChangeRet,//修改图标返回

Faction_CS_FactionTanhe,//请求解散军团
Faction_SC_FactionTanheRet,//请求解散军团返回
Faction_SC_FactionTanheOk,//军团解散成功

Faction_SC_FactionBaseInfoSync,//军团信息改变广播
Faction_SC_FactionMemPosSync,//军人，军官改变广播

Faction_CS_FactionGetPrayBaseInfo,//请求祈愿内容
Faction_SC_FactionGetPrayBaseInfoRet,//请求祈愿内容返回

Faction_CS_FactionStartPray,//请求祈愿
Faction_SC_FactionStartPrayRet,//请求祈愿返回

Faction_CS_FactionOpenPrayBox,//请求开启祈愿宝箱
Faction_SC_FactionOpenPrayBoxRet,//请求开启祈愿宝箱返回

Faction_CS_FactionGetDupBaseInfo,//请求军团副本基本信息
Faction_SC_FactionGetDupBaseInfoRet,//请求军团副本基本信息返回

Faction_CS_FactionDupSetDupId,//族长设置副本挑战点
Faction_SC_FactionDupSetDupIdRet,//族长设置副本挑战点返回

Faction_CS_FactionDupStartAtk,//挑战副本
Faction_SC_FactionDupStartAtkRet,//挑战副本返回

/// <summary>
/// The explicit 2348 leaves 2346 and 2347 unused. Later members count on from here, so the last
/// one, Faction_SC_FB_UpdateFightInfo, is 2425.
/// </summary>
Faction_CS_FactionDupOpenBox = 2348,//领宝箱
Faction_SC_FactionDupOpenBoxRet,//领宝箱返回

Faction_CS_FactionDupBuyAtkCount,//购买挑战次数
Faction_SC_FactionDupBuyAtkCountRet,//购买挑战次数返回

Faction_CS_FactionGetFacRank,//请求军团副本排名
Faction_SC_FactionGetFacRankRet,//请求军团副本排名返回

Faction_CS_FactionGetHurtRank,//请求个人副本排名
Faction_SC_FactionGetHurtRankRet,//请求个人副本排名返回

Faction_CS_FactionDupGetTGJL,//领通关礼包
Faction_SC_FactionDupGetTGJLRet,//领通关礼包返回

Faction_SC_FactionDupSync, //副本进度同步
Faction_SC_FactionDupSyncBoxInfo, //宝箱进度同步
Faction_CS_FactionDupGetOpenBoxInfo,//请求宝箱开启情况
Faction_SC_FactionDupGetOpenBoxInfoRet,//请求宝箱开启情况返回

Faction_CS_FactionSkillOpen,//请求开启军团大厅
Faction_SC_FactionSkillOpenRet,//请求开启军团大厅返回
Faction_SC_FactionSkillSynOpen,//军团大厅开启广播
Faction_CS_FactionSkillStudy,//军团技能升级请求
Faction_SC_FactionSkillStudyRet,//军团技能升级返回

Faction_CS_FactionInvite,//请求邀请入军团
Faction_SC_FactionInvite,//广播有人被邀请
Faction_CS_FactionInviteOperate,//接收入团邀请
Faction_SC_FactionInviteOperate,//有人接受入团邀请

Faction_SC_WenWuTime,//参加修行剩余时间
Faction_SC_WenWuQuesion,//抽取问题
Faction_CS_WenWuQuesionRe,//回答问题
Faction_CS_WenWuQuesionAddGX,//答题成功加贡献请求
Faction_SC_WenWuQuesionRe,//回问结果

Faction_CS_WenWuBossSendData,//装备BOSS请求数据包
Faction_SC_WenWuBossSendData,//装备BOSS玩家数据包
Faction_CS_WenWuBoss_Update,//更新BOSS队长阵型和伙伴
Faction_SC_WenWuBoss_Update,//更新成功
Faction_CS_WenWuBoss_Battle,//挑战BOSS
Faction_SC_WenWuBoss_Battle,//挑战BOSS返回
Faction_CS_WenWuBoss_BuyAttr,//购买攻击术法
Faction_SC_WenWuBoss_BuyAttr,//购买攻击术法返回
Faction_CS_WenWuBoss_GetSort,//查看排行榜
Faction_SC_WenWuBoss_GetSort,//查看排行榜返回
Faction_CS_FactionDonateOpen,//军团兑换数据请求
Faction_SC_FactionDonateOpenRet,//请求兑换数据返回
Faction_CS_FactionDonateApply,//请求兑换物品
Faction_SC_FactionDonateApplyRet,//兑换物品返回
Faction_CS_FactionDonateOther,//主动兑换其他玩家数据包
Faction_SC_FactionDonateOtherRet,//兑换其他玩家数据包返回数据
Faction_CS_FactionDonateLog,//请求日志记录
Faction_SC_FactionDonateLogRet,//返回日志记录数据
Faction_CS_FactionDonateReceive,//领取物品请求
Faction_SC_FactionDonateReceiveRet,//领取物品反馈
Faction_SC_FactionDonateUpdateOne,//同步玩家自己兑换状态
Faction_CS_FactionDonateCheckDelete,//每次应用重启清掉一些状态
Faction_CS_FactionStudyOneSkill,//请求学习单个技能
Faction_SC_FactionStudyOneSkillRet,//学习单个技能返回
Faction_SC_FactionSkillAddEnergyRet,//请求增加建设度返回
Faction_CS_FB_GetBaseInfo,//请求副本基本信息
Faction_SC_FB_GetBaseInfo,//副本基本信息
Faction_CS_FB_GetOneStarInfo,//请求单星信息
Faction_SC_FB_GetOneStarInfo,//单星信息
Faction_CS_FB_Enroll,//请求报名
Faction_SC_FB_Enroll,//报名结果
Faction_CS_FB_PlayerReady,//玩家准备状态
Faction_SC_FB_PlayerReady,//玩家准备状态返回
Faction_CS_FB_GetFightInfo,//请求整个的阵容信息
Faction_SC_FB_GetFightInfo,//返回整个的阵容信息
Faction_SC_FB_UpdateOneBattle,//更新一个阵容数据
Faction_SC_FB_AddOneZhanbao,//增加一个战报数据
Faction_SC_FB_AddOnePlayer,	   //增加一个战报人员信息
Faction_SC_FB_GetZhanlingInfo,//领取战领
Faction_SC_FB_UpdateType,//出战阵亡状态更新状态
Faction_CS_FB_Ruqin,//函数侵略驻守状态
Faction_SC_FB_Ruqin,//函数侵略驻守状态返回
Faction_SC_FB_UpdateEncType,//修改状态
Faction_CS_FB_OpenMyZhanling,//开放某个占领
Faction_SC_FB_OpenMyZhanling,//开放某个占领返回
Faction_CS_FB_BattleHaiDao,//发起占领请求
Faction_SC_FB_BattleHaiDao,//发起占领请求返回
Faction_CS_FB_TongZhiEnroll,//通知报名
Faction_SC_FB_TongZhiEnroll,//通知报名回包
Faction_SC_FB_UpdateFightInfo,//出战阵容信息更新
}
