/// <summary>
/// Qi-ling message ids as QLPacket.cs names them: QiLing_GaldevioPackt, 9474 to 9490.
/// </summary>
internal class GamePacket
{
	/// <summary>
	/// Each member takes its value from the matching QiLing_GaldevioPackt constant, so changing an
	/// id there changes it here; the enum holds no numbers of its own.
	/// </summary>
	internal enum ID
	{
		/// <summary>
		/// The activate reply has no request member here; from the next member on, each QL_CS_
		/// request is followed directly by the QL_SC_ reply for the same action.
		/// </summary>
		QL_SC_ACTIVATERET = QiLing_GaldevioPackt.QiLing_SC_ActivateRet,
		QL_CS_QIANGHUA = QiLing_GaldevioPackt.QiLing_CS_QiangHua,
		QL_SC_QIANGHUARET = QiLing_GaldevioPackt.QiLing_SC_QiangHuaRet,
		QL_CS_CUILIAN = QiLing_GaldevioPackt.QiLing_CS_CuiLian,
		QL_SC_CUILIANRET = QiLing_GaldevioPackt.QiLing_SC_CuiLianRet,
		QL_CS_UPQILING = QiLing_GaldevioPackt.QiLing_CS_UpQiLing,
		QL_SC_UPQILINGRET = QiLing_GaldevioPackt.QiLing_SC_UpQiLingRet,
		QL_CS_BUZHEN = QiLing_GaldevioPackt.QiLing_CS_BuZhen,
		QL_SC_BUZHENRET = QiLing_GaldevioPackt.QiLing_SC_BuZhenRet,
		QL_CS_DOWNQILING = QiLing_GaldevioPackt.QiLing_CS_DownQiLing,
		QL_SC_DOWNQILINGRET = QiLing_GaldevioPackt.QiLing_SC_DownQiLingRet,
		QL_CS_QLXIANGQIAN = QiLing_GaldevioPackt.QiLing_CS_QLXiangQian,
		QL_SC_QLXIANGQIANRET = QiLing_GaldevioPackt.QiLing_SC_QLXiangQianRet,
		QL_CS_QLBAOSHIXIEXIA = QiLing_GaldevioPackt.QiLing_CS_QLBaoShiXieXia,
		QL_SC_QLBAOSHIXIEXIARET = QiLing_GaldevioPackt.QiLing_SC_QLBaoShiXieXiaRet,
		QL_CS_QLBAOSHIHECHENG = QiLing_GaldevioPackt.QiLing_CS_QLBaoShiHeCheng,
		/// <summary>
		/// This reply's name has no QL before BAOSHI, unlike its request.
		/// </summary>
		QL_SC_BAOSHIHECHENGRET = QiLing_GaldevioPackt.QiLing_SC_QLBaoShiHeChengRet,
	}
}
