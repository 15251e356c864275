/// <summary>
/// Qi-ling message ids as QLPacket.cs names them: QiLing_GaldevioPackt, 9474 to 9490.
/// </summary>
internal class GamePacket
{
	internal enum ID
	{
		QL_SC_ACTIVATERET = (int)QiLing_GaldevioPackt.QiLing_SC_ActivateRet,
		QL_CS_QIANGHUA = (int)QiLing_GaldevioPackt.QiLing_CS_QiangHua,
		QL_SC_QIANGHUARET = (int)QiLing_GaldevioPackt.QiLing_SC_QiangHuaRet,
		QL_CS_CUILIAN = (int)QiLing_GaldevioPackt.QiLing_CS_CuiLian,
		QL_SC_CUILIANRET = (int)QiLing_GaldevioPackt.QiLing_SC_CuiLianRet,
		QL_CS_UPQILING = (int)QiLing_GaldevioPackt.QiLing_CS_UpQiLing,
		QL_SC_UPQILINGRET = (int)QiLing_GaldevioPackt.QiLing_SC_UpQiLingRet,
		QL_CS_BUZHEN = (int)QiLing_GaldevioPackt.QiLing_CS_BuZhen,
		QL_SC_BUZHENRET = (int)QiLing_GaldevioPackt.QiLing_SC_BuZhenRet,
		QL_CS_DOWNQILING = (int)QiLing_GaldevioPackt.QiLing_CS_DownQiLing,
		QL_SC_DOWNQILINGRET = (int)QiLing_GaldevioPackt.QiLing_SC_DownQiLingRet,
		QL_CS_QLXIANGQIAN = (int)QiLing_GaldevioPackt.QiLing_CS_QLXiangQian,
		QL_SC_QLXIANGQIANRET = (int)QiLing_GaldevioPackt.QiLing_SC_QLXiangQianRet,
		QL_CS_QLBAOSHIXIEXIA = (int)QiLing_GaldevioPackt.QiLing_CS_QLBaoShiXieXia,
		QL_SC_QLBAOSHIXIEXIARET = (int)QiLing_GaldevioPackt.QiLing_SC_QLBaoShiXieXiaRet,
		QL_CS_QLBAOSHIHECHENG = (int)QiLing_GaldevioPackt.QiLing_CS_QLBaoShiHeCheng,
		QL_SC_BAOSHIHECHENGRET = (int)QiLing_GaldevioPackt.QiLing_SC_QLBaoShiHeChengRet,
	}
}
