/// <summary>
/// Gate message ids that GS_LoginCross.cs passes straight to the packet constructor: the login
/// (Login_GaldevioPackt, 14080/14081) and goods-setting (Goods_GaldevioPackt, 13056) ids.
/// </summary>
internal static class DKT_GATE
{
	internal const ushort GS_LOGININ = (ushort)Login_GaldevioPackt.GS_LoginIn;
	internal const ushort SC_GMTOOL_USER_VERIFY = (ushort)Login_GaldevioPackt.SC_GMToolUserVerify;
	internal const ushort G2S_GET_GOODSSETTING = (ushort)Goods_GaldevioPackt.G2S_GetGoodsSetting;
}
