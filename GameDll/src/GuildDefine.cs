internal enum EGlobal_Module
{
    /// <summary>
    /// These global module ids (1 to 3) differ from the values of the same-named members in EModule
    /// (6 to 8), so the two enums cannot be cast between.
    /// </summary>
    ShareAndInvit		= 1,//临时兼容客户端5星好评用
    FaceBookSetCenter = 2,//FB设置中心
    RobEnergyAchievement = 3,//活动中心-抢精力冲榜活动
    ANGEL_STAR = 4,
    ANSWER = 5,
    BIOGRAPHY = 6,
}
internal enum EItemGetWayUiType{
    EItemGetWayUiType_1=1,
    EItemGetWayUiType_2=2,
    EItemGetWayUiType_3=3,
    EItemGetWayUiType_4=4,
    EItemGetWayUiType_5=5,
    EItemGetWayUiType_6=6,
    EItemGetWayUiType_7=7,
    EItemGetWayUiType_8=8,
    EItemGetWayUiType_9=9,
    EItemGetWayUiType_10=10,
    EItemGetWayUiType_11=11,
    EItemGetWayUiType_12=12,
    EItemGetWayUiType_13=13,
    EItemGetWayUiType_14=14,
    EItemGetWayUiType_15=15,
    EItemGetWayUiType_16=16,
    EItemGetWayUiType_17=17,
    EItemGetWayUiType_18=18,
    EItemGetWayUiType_19=19,
    EItemGetWayUiType_20=20,
    EItemGetWayUiType_21=21,
    EItemGetWayUiType_22=22,
    EItemGetWayUiType_23=23,
    EItemGetWayUiType_24=24,
    EItemGetWayUiType_25=25,
    /// <summary>
    /// Values 26 to 49 are not defined; 50 stands alone after 25.
    /// </summary>
    EItemGetWayUiType_50=50,
};
internal enum ESignInType {
    ESignInType_no,
    ESignInType_nomal,
    ESignInType_highe,
};
internal enum EModule {
    /// <summary>
    /// Module ids are all explicit, so reordering members keeps their values.
    /// </summary>
    LoginShow = 1, //登录页面之前的服务器,有新服务器的时候显示红色text
    Maid = 2,   //女佣界面,目前没用,疑似废弃枚举
    ZhenFa = 3,    //阵法
    FiveStarPingJia = 4,   //5星好评
    KFJF = 5,              //跨服军团
    ShareAndInvit = 6,     //分享邀请
    FaceBookSetCenter= 7,  //FB设置中心
    RobEnergyAchievement = 8,//活动中心-抢精力冲榜活动
    ChangeName = 9,//改名
    Title = 10, //称号
    Dress = 11,//time 15200授权
    day14 		= 12, //2020/5/14 更改名字标记,用于查看存档使用
    partnerupcolor = 13,//time 0606 12 18 00 12
    Wentaowulue =14,//time 0722 00 00 00 08 
    FuLiYueKa =15, //2020/08/24 福利月卡模块
    OnLineLunPan = 16, //20200922 在线轮盘
    ChengJiuTitle = 17, //2020/10/29 成就称号模块
    Juanka = 18, //2020/12/10 卷卡
    Strong = 19, //2020/12/18 全民冲榜
    KFMBoss = 20, //2020/12/22 跨服BOSS
    GUIDEOPEN = 21, //2020/12/26 引导模块功能开启
    INVITECODE = 22, //2020/12/30 师徒秘典
    GUIDEFIGHT = 23, //2020/12/31 新手战斗关卡
    GUILDNEWSKILL = 24, //2021/1/9 新的公会技能表
    equipred = 25, // 2021/01/05 装备全局红点提示
    handbookbox = 26, // 2021/01/15 招募红点提示
    QLXQHC = 27, // 2021/02/01 祈灵、仙器、合宠整合
    JDXLPUB = 28, // 2021/02/22 guid表屏蔽过场动画是否跳过
    fabaored  = 29, // 2021/11/07 法宝侧边栏红点
    BackBuy = 30,//时间商店回归返利
    /// <summary>
    /// Open-limit ids that ItemFabaoDetail gates through this enum: treasure refine (33, the same
    /// as OpenLimit.OpenType.E_OPEN_FABAO_JINGLIAN) and treasure essence (53, E_OPEN_FABAO_JINGHUA).
    /// </summary>
    item_jinglian = 33,
    kaiguangbaowu = 53,
    /// <summary>
    /// HaiWai is 10000, far outside the 1 to 30 range of the other modules.
    /// </summary>
    HaiWai=10000,
}
internal enum EFiendTuiJianType{
    EFiendTuiJianType_nomal,//推荐(所有未解决的)
    EFiendTuiJianType_animals,//身边的陌生人(通过微信通迅录查找的)
    EFiendTuiJianType_friends,//可能认识的人(通过脸书通讯录查找的)
}
