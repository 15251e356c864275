/// <summary>
/// Activity replies that the recharge-rebate screens register for (BPNetDefine ids).
/// </summary>
internal enum ProtoIndex
{
	SC_ACTIVITIY_GETENC_RET = BPNetDefine.SC_ActivityGetEncRet,
	SC_CHONGZHIFL_GET_RET = BPNetDefine.SC_ChongZhiFLGetRet,
}
