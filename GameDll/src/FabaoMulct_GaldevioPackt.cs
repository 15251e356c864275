/// <summary>
/// Packet ids numbered implicitly from 5376 to 5391, with CS and SC ids mostly paired. Inserting or
/// reordering a member shifts every later value.
/// </summary>
internal enum FabaoMulct_GaldevioPackt
{
    FabaoMulct_CS_FabaoMulctRequestList = 5376,
    FabaoMulct_SC_FabaoMulctRequestList,
    FabaoMulct_CS_FabaoMulctStartPk,
    FabaoMulct_SC_FabaoMulctPkResult,
    FabaoMulct_CS_FabaoMulctStartPk_Mult,
    FabaoMulct_SC_FabaoMulctPkResult_Mult,
    FabaoMulct_CS_FabaoMulctAll,
    FabaoMulct_SC_FabaoMulctAll,
    FabaoMulct_CS_FabaoMulctRongLian,
    FabaoMulct_SC_FabaoMulctRongLianRet,
    FabaoMulct_CS_FabaoMulctGetReward,
    FabaoMulct_SC_FabaoMulctGetRewardRet,
    /// <summary>
    /// FabaoMulctInfo (5388) and FabaoMulctUpdate (5389) are SC ids with no CS partner; the pairing
    /// resumes at 5390.
    /// </summary>
    FabaoMulct_SC_FabaoMulctInfo,
    FabaoMulct_SC_FabaoMulctUpdate,
    FabaoMulct_CS_FabaoUpColor,
    FabaoMulct_SC_FabaoUpColorRet,
}
