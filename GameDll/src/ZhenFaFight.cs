/*
 * Opens a panel for the monster QmdjManager.m_monsterId points at, showing its name, its model and
 * one reward read from its FormationActConfig entry. Buttons close the panel, send an attack
 * request, or switch to the formation window, which reopens this panel when it closes. Clicking
 * the reward icon opens the item info layer for it.
 */
using System;

class ZhenFaFight : IGameUI<ZhenFaFight>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/zhenfa_fight.xml");
        m_uiPanel.SetCallBack("common_x", new UIManager.UICallBackDelegate(OnClickClose));
        m_uiPanel.SetCallBack("common_buzhen", new UIManager.UICallBackDelegate(OnButtonBuzhen));
        m_uiPanel.SetCallBack("common_button_blue2", new UIManager.UICallBackDelegate(OnButtonTiaoZhan));

        m_bossName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_bossModel = (UIObject3D)m_uiPanel.GetObject("instance_head3d", UIObject.UIObjectType.Object3D);
        m_itemIcon = (UIIcon)m_uiPanel.GetObject("itemicon1", UIObject.UIObjectType.Icon);
        m_itemCount = (UIText)m_uiPanel.GetObject("itemiconcount1", UIObject.UIObjectType.Text);
        ShowUI();
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }
    void ShowUI()
    {
        uint id = QmdjManager.m_monsterId;
        FormationActConfig.FormationActData data = FormationActConfig.GetData(id);

        m_bossName.SetText(data.m_name);
        Partner.Config partnerCfg = Partner.GetPartnerItem(data.m_bossModelId);
        // The model is loaded only if a partner config exists for the boss model id; otherwise the
        // 3D slot is left as it is.
        if (partnerCfg != null)
        {
            m_bossModel.Load(partnerCfg.m_uModelID);
        }
        Item.Config rewardItem = null;

        // The reward string needs at least three parts split on '-': reward type, item id and
        // count. Convert.ToUInt32 throws on a non-numeric part, and the count is shown as raw text
        // after "x".
        string[] rewardInfos = data.m_reward.Split('-');  //  3-101334-100
        uint itemtype = Convert.ToUInt32(rewardInfos[0]);
        uint id1 = Convert.ToUInt32(rewardInfos[1]);
        m_itemCount.SetText("x" + rewardInfos[2]);
        rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id1);
        m_itemIcon.LoadItem(rewardItem, true);
        // The delegate captures rewardItem, so a click opens the info layer for this reward.
        m_itemIcon.m_pCallBack = delegate()
        {
            ShowItemInfo(rewardItem);
        };
    }
    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }

    void OnButtonTiaoZhan()
    {
        // The attack request is sent with no fields set.
        CS_FormationActAtk req = new CS_FormationActAtk();
        Network.Send(req);
    }

    void OnButtonBuzhen()
    {

        // Clears all open windows and opens the formation window; its close callback calls
        // Instance() for UIQimenmain and for this class, and OnCreate then rebuilds the display.
        GameUIManager.Clear();
        IGameUI<UIBuZhen>.Instance().m_pCloseCallback = delegate()
        {
            IGameUI<UIQimenmain>.Instance();
            IGameUI<ZhenFaFight>.Instance();
        };
    }
    void OnClickClose()
    {
        IGameUI<ZhenFaFight>.Close();
    }
    private UIPanel m_uiPanel = null;
    private UIText m_bossName = null;
    private UIObject3D m_bossModel = null;
    private UIIcon m_itemIcon = null;
    private UIText m_itemCount = null;
}
