/// <summary>
/// Divination (zhanbu) replies that uishoppartnerget2 registers for (Shop_GaldevioPackt).
/// </summary>
internal class MsgDefine
{
	internal enum GaldevioSeverMsgType
	{
		SC_OPENZHANBURET = Shop_GaldevioPackt.Shop_SC_OpenZhanBu,
		SC_ZHANBURET = Shop_GaldevioPackt.Shop_SC_ZhanBu,
	}
}
