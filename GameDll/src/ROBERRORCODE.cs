/// <summary>
/// Error codes of a one-key raid result (SC_FabaoMulctAll, tMulctAllResult.errorcode); 0 is
/// success. Each code has its tip ROB_TIPS1..ROB_TIPS5 in the same order.
/// </summary>
internal enum ROBERRORCODE
{
    ERR_JINGLI_NOTENOUGH = 1,
    ERR_JINGLIDAN_NOTENOUGH = 2,
    ERR_ZAIDUWANME = 3,
    ERR_NOTQIANGDUOCOUNT = 4,
    ERR_MAXZHANLI = 5
}
