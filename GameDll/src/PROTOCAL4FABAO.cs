/// <summary>
/// Treasure-robbery message ids used by UIRobEnergySp; the same numbers as FabaoMulct_GaldevioPackt.
/// </summary>
internal enum PROTOCAL4FABAO
{
    SC_FabaoMulctRequestList = FabaoMulct_GaldevioPackt.FabaoMulct_SC_FabaoMulctRequestList,
}
