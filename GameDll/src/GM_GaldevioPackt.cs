internal enum GM_GaldevioPackt
{
    /// <summary>
    /// Admin codes start at 12800 and run to 12850 at GM_GS_DeleteMail; blank lines do not break
    /// the count.
    /// </summary>
    GM_SG_CommonReturn = 12800, // GM通用返回
    GM_GS_GetRoleData,        		// 请求角色数据
    GM_SG_GetRoleData,        		// 角色数据回包
    GM_GS_GetPlayerAttr,   		// 请求角色属性
    GM_SG_GetPlayerAttr,   		// 角色属性回包
    GM_GS_AlterPlayerAttr,		// 请求修改角色属性
    GM_SG_AlterPlayerAttr,		// 修改角色属性回包

    GM_GS_GetCommoditys,		// 请求背包物品
    GM_SG_GetCommoditys,		// 背包物品回包
    GM_GS_AlterCommodityAmount,     // 请求修改背包物品数量
    GM_SG_AlterCommodityAmount,     // 修改背包物品数量回包

    GM_GS_GetPartners,		// 请求武将信息
    GM_SG_GetPartners,		// 武将信息回包
    GM_GS_AddPartners,		//请求添加武将
    GM_SG_AddPartners,		//添加武将回包
    GM_GS_DeletePartners,	//请求删除武将
    GM_SG_DeletePartners,	//删除武将回包

    GM_GS_GetEquips,		// 请求装备信息
    GM_SG_GetEquips,		// 装备信息回包
    GM_GS_AddEquips,		//请求添加装备
    GM_SG_AddEquips,		//添加装备回包
    GM_GS_DeleteEquips,	//请求删除装备
    GM_SG_DeleteEquips,	//删除装备回包

    GM_GS_GetFaBaos,		// 请求法宝信息
    GM_SG_GetFaBaos,		// 法宝信息回包
    GM_GS_AddFaBaos,		//请求添加法宝
    GM_SG_AddFaBaos,		//添加法宝回包
    GM_GS_DeleteFaBaos,	//请求删除法宝
    GM_SG_DeleteFaBaos,	//删除法宝回包

    GM_GS_AlterPartnerAttr,	// 请求修改武将属性
    GM_SG_AlterPartnerAttr,	// 修改武将属性回包
    GM_GS_AlterEquipAttr,	// 请求修改装备属性
    GM_SG_AlterEquipAttr,	// 修改装备属性回包
    GM_GS_AlterFabaoAttr,	// 请求修改法宝属性
    GM_SG_AlterFabaoAttr,	// 修改法宝属性回包

    /// <summary>
    /// Kick requests take 12835 and 12836 and have no reply member of their own.
    /// </summary>
    GM_GS_KickPlayer,        	// 请求将玩家踢下线
    GM_GS_KickAllPlayer,        	// 请求将全部玩家踢下线

    GM_GS_ForbidLogin,    	// 请求禁止玩家登录
    GM_GS_QueryForbidLogin,	// 请求禁止玩家登录信息
    GM_SG_QueryForbidLogin,	// 返回禁止玩家登录信息

    GM_GS_ForbidChat,		// 请求禁止玩家聊天
    GM_GS_QueryForbidChat,      // 请求禁止玩家聊天信息
    GM_SG_QueryForbidChat,      // 返回禁止玩家聊天信息

    GM_GS_GetAllSysBoard,	// 请求全部系统公告
    GM_SG_GetAllSysBoard,	// 返回全部系统公告
    GM_GS_AddSysBoard,		// 请求添加系统公告
    GM_GS_DeleteSysBoard,	// 请求删除系统公告

    GM_GS_SendMail,	 	// 请求发送邮件
    GM_GS_GetMails,		// 请求查看邮件上限
    GM_SG_GetMails,		// 返回查看邮件上限
    GM_GS_DeleteMail,		// 请求清理邮件
}
