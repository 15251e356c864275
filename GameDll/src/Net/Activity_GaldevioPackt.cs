/*
 * Message identifiers for activities, numbered from 0x1600 up to 0x1679. As the inline comments
 * show, CS names are requests and SC names are replies or pushes, and most of them come in
 * consecutive pairs.
 */
namespace Net
{
    internal enum Activity_GaldevioPackt
    {
        //请求每日签到数据
        Activity_SC_Day7Data = 0x1600,

        //每日签到领取累计奖励
        Activity_CS_Day7GetEnc = 0x1601,

        //每日签到领取累计奖励返回
        Activity_SC_Day7GetEnc = 0x1602,

        //vip体验卡
        Activity_SC_ActivityVipEnc = 0x1603, //vip体验卡

        ////请求vip体验卡数据 没有返回数据 如果已经买过 就显示已经领取
        Activity_CS_GetActivityVipEnc = 0x1604,

        //请求vip体验卡数据 返回标志字段 如果买过 今日没领取
        Activity_SC_GetActivityVipEnc = 0x1605,

        //请求财神
        Activity_CS_GetMammonData = 0x1606,

        //返回财神数据
        Activity_SC_GetMammonData = 0x1607,

        //供奉财神
        Activity_CS_MammonWorship = 0x1608,

        //供奉财神返回
        Activity_SC_MammonWorship = 0x1609,

        //财神累计奖励
        Activity_CS_MammonGetAccumulateReward = 0x160a,

        //领取财神累计奖励返回
        Activity_SC_MammonGetAccumulateReward = 0x160b,

        //请求周卡月卡数据
        Activity_CS_GetCBPData = 0x160c,

        //返回周卡月卡数据
        Activity_SC_GetCBPData = 0x160d,

        //领取周卡月卡奖励
        Activity_CS_GetCBPReward = 0x160e,

        //领取周卡月卡奖励返回
        Activity_SC_GetCBPReward = 0x160f,
        //收到所有限时活动列表

         Activity_SC_ActivityDataList=0x1610,

        //领取活动
        Activity_CS_ActivityGetEnc = 0x1611,

        //领取活动返回
        Activity_SC_ActivityGetEncRet = 0x1612,

        //推送活动改变;
        Activity_SC_ActivityUpdate = 0x1613,

        //请求单个活动列表
        Activity_CS_ActivityDataList = 0x1614,

        //返回单个活动列表
        Activity_SC_ActivityDataOne = 0x1615,

        //收到运营月卡数据
        Activity_SC_ActivityYueKa = 0x1616,


        //领取运营月卡数据
        Activity_CS_ActivityYueKaGetEnc = 0x1617,

        //领取运营月卡数据返回
        Activity_SC_ActivityYueKaGetEnc = 0x1618,

       

        //收到首充活动数据
        Activity_SC_ShouChongData = 0x1619,

        //领取首充奖励
         Activity_CS_ShouChongGetEnc =0x161A,

        //领取圣诞礼包码
        Activity_CS_LiPinMaGetEnc = 0x161B,

        //收到分享活动数据
        Activity_SC_FenXiangData = 0x161C,
        //分享
        Activity_CS_FenXiang = 0x161D,
        //请求分享活动数据
        Activity_CS_FenXiangData = 0x161E,
        //领取奖励
        Activity_CS_FenXiangGetEnc = 0x161F,
   
        
        //购买会员卡
        Activity_CS_StoreBuyVipEnc = 0x1620,

        //购买会员卡成功
        Activity_SC_StoreBuyVipEncOk = 0x1621,

        //购买会员卡 数据
        Activity_SC_StoreBuyVipData = 0x1622,

        //图鉴信息
        Activity_CS_GetHandBookData = 0x1623,

        Activity_SC_GetHandBookData = 0x1624,

        //7日签 战力榜
        //请求战力榜单
        Activity_CS_Day7ZdlGetList = 0x1625,
        Activity_SC_Day7ZdlGetListRet = 0x1626,

        //提交战力榜单确认领取
        Activity_CS_Day7ZdlGetRewards = 0x1627,
        Activity_SC_Day7ZdlGetRewardsRet = 0x1628,

        //删除活动标志 上线好礼 绝版称号 血脉功勋
        Activity_CS_DellNewActFlag = 0x1629,

        Activity_SC_MonthFundDataList = 0x162A,

        //领取奖励
        Activity_CS_MonthFundGetEnc = 0x162B,
        Activity_SC_MonthFundGetEnc = 0x162C,

        Activity_SC_XueMaiAct = 0x162D,

        Activity_CS_XueMaiActSeclect = 0x162E,
        Activity_SC_XueMaiActSeclect = 0x162F,
        Activity_CS_XueMaiActBuy = 0x1630,
        Activity_SC_XueMaiActBuy = 0x1631,
        Activity_CS_XueMaiActGetEnc = 0x1632,
        Activity_SC_XueMaiActGetEnc = 0x1633,

        Activity_CS_GetDay7UnBindAct = 0x1634,
        Activity_SC_GetDay7UnBindAct = 0x1635,

         Activity_SC_FuLiLaiXiData=0x1636,
        Activity_CS_FuLiLaiXiBuy=0x1637,
        Activity_SC_FuLiLaiXiBuy=0x1638,
        Activity_CS_FuLiLaiXiChange=0x1639,
        Activity_SC_FuLiLaiXiChange=0x163A,

        //15万亿储蓄
        Activity_SC_15WanActData=0x163B,
        //领取15万亿储蓄充值宝石
        Activity_CS_15WanActGetEnc=0x163C,
        Activity_SC_15WanActGetEnc=0x163D,


        Activity_SC_LoginShow=0x163E,

        Activity_SC_ChongZhiFL=0x163F,
        //领取充值返礼
        Activity_CS_ChongZhiFLGet=0x1640,
        Activity_SC_ChongZhiFLGetRet=0x1641,

         //海外特权
        Activity_SC_SpecialLogin=0x1642,
        Activity_CS_GetSpecialLoginReward = 0x1643,
        Activity_SC_GetSpecialLoginReward = 0x1644,

        Activity_SC_NianShou_SendData=0x1645,
         
        Activity_CS_NianShou_Update=0x1646,
        Activity_SC_NianShou_Update=0x1647,
         
        Activity_CS_NianShou_Battle=0x1648,
        Activity_SC_NianShou_Battle=0x1649,
        
        Activity_CS_NianShou_GetSort=0x164A,
        Activity_SC_NianShou_GetSort=0x164B,
 
        Activity_CS_NianShou_BuyCount=0x164C,
        Activity_SC_NianShou_BuyCount=0x164D,
         
        Activity_CS_NianShou_BuyAttr=0x164E,
        Activity_SC_NianShou_BuyAttr=0x164F,

        Activity_SC_ActivityDupDrop=0x1650,

        /// <summary>
        /// The value 0x1651 is not assigned, so the list jumps from 0x1650 to 0x1652.
        /// </summary>
        Activity_SC_RedPacketActiveList=0x1652,


        Activity_CS_RedPacketCurNum=0x1653,
        Activity_SC_RedPacketCurNumRet=0x1654,

        Activity_CS_RedPacketLoot=0x1655,
        Activity_SC_RedPacketLootRet=0x1656,

        Activity_SC_NianShou_Close=0x1657,
        //限时活动第二批
        //请求每日签到数据
        Activity_SC_Day14Data = 0x1658,

        //每日签到领取累计奖励
        Activity_CS_Day14GetEnc = 0x1659,

        //每日签到领取累计奖励返回
        Activity_SC_Day14GetEnc = 0x165A,
        //==============================
        //超级大乐透
        Activity_SC_SupperLotto_SendData = 0x165B,


        Activity_SC_SupperLotto_Close = 0x165C,


        Activity_CS_SupperLotto_ShowTargetEnc = 0x165D,

        Activity_SC_SupperLotto_ShowTargetEnc = 0x165E,

        Activity_CS_SupperLotto_GetEnc = 0x165F,

        Activity_SC_SupperLotto_GetEnc = 0x1660,

        Activity_CS_SupperLotto_OpenRank = 0x1661,

        Activity_SC_SupperLotto_OpenRank = 0x1662,

        /// <summary>
        /// This member and the next have no explicit value, so they take 0x1663 and 0x1664 after
        /// 0x1662. Adding a member without a value before them would shift both, and the second
        /// would then collide with 0x1665 below.
        /// </summary>
        Activity_CS_SupperLotto_OpenRankEncShow,

        Activity_SC_SupperLotto_OpenRankEncShow,

        //===============================//

        //海外集福
        Activity_SC_topCharge_SendData = 0x1665,
        Activity_CS_topCharge_GetEnc = 0x1666,
        Activity_SC_topCharge_GetEnc = 0x1667,
        Activity_CS_topCharge_SendData = 0x1668,

        //===================
        //招财猫
        Activity_SC_Zhaocaimao_SendData = 0x1669,
        Activity_CS_Zhaocaimao_Get = 0x166A,
        Activity_SC_Zhaocaimao_Get = 0x166B,

        //福利月卡
        Activity_SC_FuLiYueKa_SendData = 0x166C,
        Activity_CS_FuLiYueKa_Get = 0x166D,
        Activity_SC_FuLiYueKa_Get = 0x166E,

        //限时特购
        Activity_CS_XSTG_SendData = 0x166F,
        Activity_SC_XSTG_SendData = 0x1670,

        Activity_CS_XSTG_Buy = 0x1671,
        Activity_SC_XSTG_Buy = 0x1672,

        Activity_CS_XSTG_GetEncData = 0x1673,
        Activity_SC_XSTG_GetEncData = 0x1674,

        Activity_CS_XSTG_GetEnc = 0x1675,
        Activity_SC_XSTG_GetEnc = 0x1676,



        Activity_CS_GetHandBookBox = 0x1677,

        Activity_SC_GetHandBookBoxRet = 0x1678,

        /// <summary>
        /// The last member, 0x1679, is the highest value in the enum.
        /// </summary>
        Activity_SC_SendHandBookBoxData = 0x1679
    }
}
