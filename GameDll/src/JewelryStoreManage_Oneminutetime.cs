internal static partial class JewelryStoreManage
{
    /// <summary>
    /// Advances both timers by the duration of the last frame on each call.
    /// </summary>
    internal static void OnUpdate()
    {
        JewelryStoreManage.AnMoRecoverTime();
        JewelryStoreManage.OneMiaoTime();
    }
}
