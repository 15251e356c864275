namespace Net
{
    /// <summary>
    /// Values are wire codes, not ordinals. Codes from 10000000 up are operations activities, and
    /// the rest are grouped by hundreds. 7 and 9 are unused.
    /// </summary>
    internal enum ActivityType
    {
        nomal = 0,
        StoreZheKou = 1,
        ShenJiang = 2,
        ShenJiangZhaoMu = 3,
        SJZDFanBei = 4,
        DupFanBei = 5,
        ArenaFanBei = 6,
        QilingZhaomu = 8,
        //运营活动
        Daily = 10000000, //每日签到
        Mammon = 10000001,//财神
        MonthCard = 10000002, //周卡/月卡
        ShouChong = 10000003, //首充
        Wine = 10000004, //拼酒活动
        Share = 10000005, //分享
        GiftCode = 10000006,//&祭祀
        InviteCode = 10000007,//邀问卷
        KaiFuJJ = 10000008,//开服基金
        VipGift = 10000009,//VIP免费礼包
        Day7zdl = 10000010,//七日战力
        ShangXianHL = 10000011,//上线好礼
        JueBanCH = 10000012,//绝版称号
        XueMaiGW = 10000013,//血脉功勋
        FuLiLX = 10000014,//福利来袭
        SongZuanShi = 10000015,//送钻石
        ChongZhiFL = 10000016,//充值返礼
        OnLineList = 10000017,//在线活动列表
        Login = 100,   //登陆活动
        DanChong = 200, //单冲总送
        JieRiCZ = 201, //节日充值
        LeiChong = 300, //累计总冲
        LianXuChong = 301, //连续总冲
        Exchange = 400, //兑换活动
        JieRiDH = 401, //节日兑换
        FuZiDH = 402, //复制兑换
        DuoBao = 500,//夺宝
        Arena = 600,//竞技场
        MainDup = 700,//主副本
        EliteDup = 800,//精英副本
        WeiJiaoPanJun = 900, //威教 - 副本团队开启活动
        JiShaPanJun = 1000, //绝杀 - 竞技场活动
        YueJiJin = 1100,//月基金
        GuYongHL = 1200,// 雇佣活动
        JunTuanFB = 1300, //军团副本
        zhenyingzhaomu = 1400, //世界boss
        QiLingLottery = 1500, //奇灵抽奖
        SuperDiscount = 2023,  //惊爆折扣
        LeiJiXF = 2024,  //累计消费
        JieRiDL = 2025, //节日登录
        NianShou = 2026,//年兽
        DaLeTou = 2027,//超级大乐透
        HaiWaiJF = 2028,//海外集福
        zhaocaimao = 2029,//招财猫
        RedEnvelope = 10000,//红包活动
    }
}
