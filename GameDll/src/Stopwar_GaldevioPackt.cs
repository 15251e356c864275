internal enum Stopwar_GaldevioPackt
{
    /// <summary>
    /// Ceasefire codes run from 2048 to 2053.
    /// </summary>
    Stopwar_CS_StopWarRequest = 2048,	//请求停战状态
    Stopwar_SC_StopWarRequest,			//返回请求停战状态
    Stopwar_SC_StopWarTimeChange,		//停战状态时间变化
    Stopwar_CS_BuyYzjsRequest,			//请求购买攻城狮次数
    Stopwar_SC_BuyYzjsRequest,			//返回请求购买攻城狮结果
    Stopwar_SC_SynYzjsRequest,       	//请求同步攻城狮信息
}
