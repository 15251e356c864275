/// <summary>
/// Nian-shou (new-year beast) replies that ActivityNianshou registers for (Activity_GaldevioPackt).
/// </summary>
internal enum PROTOCAL
{
	SC_NIANSHOU_UPDATE = Net.Activity_GaldevioPackt.Activity_SC_NianShou_Update,
	SC_NIANSHOU_GETSORT = Net.Activity_GaldevioPackt.Activity_SC_NianShou_GetSort,
	SC_NIANSHOU_BUY_COUNT = Net.Activity_GaldevioPackt.Activity_SC_NianShou_BuyCount,
	SC_NIANSHOU_BUYATTR = Net.Activity_GaldevioPackt.Activity_SC_NianShou_BuyAttr,
}
