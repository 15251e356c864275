internal static partial class JewelryStoreManage
{
    internal static void Init()
    {
        // Each handler runs when the server sends a message with that id.
        Network.Register(1812, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidInfo));
        Network.Register(1817, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidKneadBuyTimes));
        Network.Register(1815, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidKnead));
        Network.Register(1819, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidKneadChest));
        Network.Register(1827, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidKneadTimesUpdate));
        Network.Register(1821, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidTogether));
        Network.Register(1823, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidTogetherReward));
        Network.Register(1825, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateMaidGift));
        Network.Register(1826, new Network.NetworkMessageCallBack(JewelryStoreManage.OnUpdateXiuLianBattle));
        // OnUpdateMaidInfo builds per-maid data by walking m_JewelryShiNvData, so this table must
        // be loaded before the maid-info message is handled; otherwise that handler returns
        // without storing anything.
        JewelryStoreManage.PaseDataFormConfig();
    }
}
