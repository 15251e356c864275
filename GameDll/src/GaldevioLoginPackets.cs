internal enum GaldevioLoginPackets
{
    /// <summary>
    /// 0x100 is 256, so the members before ELoginPacket_NewServerList take 257 to 273.
    /// </summary>
    ELoginPacket_Begin = 0x100,					//	开始
    ELoginPacket_Login,							//	客户端请求登录到LoginServer
    ELoginPacket_LoginResult,					//	LoginServer返回登录结果
    ELoginPacket_Reg,							//	注册请求
    ELoginPacket_RegResult,						//	注册结果
    ELoginPacket_QuickReg,						//	快速登录
    ELoginPacket_ChangePwd,						//	修改密码
    ELoginPacket_LoginGM,						//	请求登陆GM
    ELoginPacket_LoginGMRet,					//	请求登陆GM返回结果
    ELoginPacket_LockPlayer,					//	申请锁定角色
    ELoginPacket_LockPlayerRet,					//	申请锁定角色返回
    ELoginPacket_ServerList,					//	玩家点击服务器列表请求
    EPacket_JsonMessage,						//  json消息
    ELoginPacket_ActiveResult,					//  激活码返回
    ELoginPacket_SC_GmDo,
    ELoginPacket_SC_LoginTips,				//SC:玩家进入角色显示游戏Tips 星飘白    
    ELoginPacket_ReplyLogin,					// 验证Access_token是否成功返回
    ELoginPacket_ReplyLoginServer,				// 客户端请求服务器列表                                                
    /// <summary>
    /// The explicit 274 equals the next implicit value, so it does not open a gap.
    /// </summary>
    ELoginPacket_NewServerList = 274,           //新服务器列表
    /// <summary>
    /// 256 + 255 = 511 is the upper bound for this login range.
    /// </summary>
    ELoginPacket_Max = ELoginPacket_Begin + 255,		//	登录包不能超过这个值
};
