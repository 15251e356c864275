/*
 * Asks the player to confirm a one-key rob against a chosen item, shows how many of commodity
 * 40002 they hold, and lets them switch automatic use of it on or off. The switch state lives in
 * the autoUse button's m_UserData (1 on, 0 off), and the useChoose image's visibility mirrors it.
 * setItemInfo fills the prompt and restores the switch. onClickSure then either hands the item and
 * switch to UIRobResult or opens the energy purchase panel, which can later rebuild this popup
 * with the same item and switch.
 */
using UnityEngine;

class UIOneKeyRobTips : IGameUI<UIOneKeyRobTips>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_closeLabel = null;
    private UIText m_systemTipsContent = null;
    private UIText m_autoUseTips = null;
    private UIButton m_aotoUse = null;
    private UIImage m_useChoose = null;
    private UIButton m_sure = null;
    private UIText m_sureLabel = null;
    private UIButton m_closeui2 = null;
    private UIText m_spName = null;
    private UIText m_spCount = null;
    private UIIcon m_get_icon = null;
    private ItemFabao.Config m_data = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uionekeyrobtips.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uionekeyrobtips.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose");
        m_systemTipsContent = (UIText)m_uiPanel.GetObject("systemTipsContent");
        m_autoUseTips = (UIText)m_uiPanel.GetObject("TipsAutoUse");
        m_aotoUse = (UIButton)m_uiPanel.GetObject("autoUse");
        m_sure = (UIButton)m_uiPanel.GetObject("sure");
        m_useChoose = (UIImage)m_uiPanel.GetObject("useChoose");
        m_closeLabel = (UIText)m_uiPanel.GetObject("closeLabel");
        m_sureLabel = (UIText)m_uiPanel.GetObject("sureLabel");
        m_closeui2 = (UIButton)m_uiPanel.GetObject("btnclose1");
        m_spName = (UIText)m_uiPanel.GetObject("txt_mianzhan_baiyin");
        m_spCount = (UIText)m_uiPanel.GetObject("txt_mianzhan_count");
        m_get_icon = (UIIcon)m_uiPanel.GetObject("icon");

        if (m_closeUi == null || m_systemTipsContent == null || m_autoUseTips == null || m_aotoUse == null || m_sure == null 
         || m_useChoose == null || m_closeLabel == null || m_sureLabel == null || m_closeui2 == null || m_spName == null || m_spCount == null || m_get_icon == null)
        {
            UnityEngine.Debug.Log("ui/uionekeyrobtips.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_aotoUse.m_pCallBack = onClickAutoUse;
        m_sure.m_pCallBack = onClickSure;
        m_closeui2.m_pCallBack = OnClickClose;

        // The labels are localized once at creation, and the switch starts on until setItemInfo
        // says otherwise.
        m_sureLabel.SetText(StringManager.GetString("SURE"));
        m_closeLabel.SetText(StringManager.GetString("CANCEL"));
        m_autoUseTips.SetText(StringManager.GetString("AUTOADDENERGY"));
        m_useChoose.SetVisible(true);
        m_aotoUse.m_UserData = 1;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    void OnClickClose()
    {
        Close();
    }

    /// <summary>
    /// An isAutoUse above 0 turns the switch on, and 0 or below turns it off. A null config is
    /// still stored but returns early, leaving the previous prompt, switch and commodity display in
    /// place.
    /// </summary>
    internal void setItemInfo(ItemFabao.Config data, int isAutoUse = 1)
    {
        m_data = data;
        if (m_data == null)
        {
            return;
        }
        // The item name gets its quality colour string as a prefix and "#C" as a suffix, and sits
        // between the two localized halves of the prompt.
        string s = StringManager.GetString("SURE_ROB_1") + GameCommon.GetQualityColor(m_data.m_uQuality) + m_data.m_strName + "#C" + StringManager.GetString("SURE_ROB_2") ;
        m_systemTipsContent.SetText(s);
        if(isAutoUse>0)
        {
            m_useChoose.SetVisible(true);
            m_aotoUse.m_UserData = 1;
        }
        else
        {
            m_useChoose.SetVisible(false);
            m_aotoUse.m_UserData = 0;
        }
        // When the player holds commodity 40002, its real count is shown. Otherwise its config is
        // read from the commodity table and shown as "X0". If that lookup also fails, the name,
        // count and icon keep whatever they showed before.
        RoleItem.CommodityItem mianzhan = RoleItem.GetPlayerCommodity(40002);
        if (mianzhan != null)
        {
            m_spCount.SetText("X" + mianzhan.m_uCount);
            m_spName.SetText(GameCommon.GetQualityColor(mianzhan.m_Config.m_uQuality) + mianzhan.m_Config.m_strName);
            m_get_icon.LoadItem(mianzhan.m_Config);
        }
        else
        {
            ItemCommodity.Config m = ItemCommodity.GetCommodity(40002);
            if (m!=null)
            {
                m_spCount.SetText("X" + 0);
                m_spName.SetText(GameCommon.GetQualityColor(m.m_uQuality) + m.m_strName);
                m_get_icon.LoadItem(m);
            }
        }
    }

    /// <summary>
    /// Flips the switch: an m_UserData of 1 becomes 0 and hides the useChoose image, and anything
    /// else becomes 1 and shows it.
    /// </summary>
    void onClickAutoUse()
    {
        if (((int)m_aotoUse.m_UserData) == 1)
        {
            m_useChoose.SetVisible(false);
            m_aotoUse.m_UserData = 0;
            }else{
            m_useChoose.SetVisible(true);
            m_aotoUse.m_UserData = 1;
        }
    }

    void onClickSure()
    {
        RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40002);
        uint energy = RoleInfo.m_uEnergy;
        int isAutoUse = (int)m_aotoUse.m_UserData;
        // The rob goes ahead when energy is above 2, or when the switch is on and at least one
        // commodity 40002 is held. For example, energy 2 with the switch on and a count of 0 fails
        // both tests and goes to the purchase panel, while energy 3 passes whatever the switch
        // says.
        if (energy > 2 ||
            (isAutoUse > 0 && item != null && item.m_uCount != 0))
        {
            ItemFabao.Config config = m_data;
            // UIRobResult receives the stored item config and the switch value, and this popup
            // then closes.
            IGameUI<UIRobResult>.Instance().setEnergyData(config, isAutoUse);
            Close();
        }
        else
        {
            IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
            // The callback captures m_data and the current switch value, so when UIBuyItem runs
            // it, this popup is rebuilt with the same item and choice.
            UIBuyItem.m_BackToLastUI = delegate
            {
                IGameUI<UIOneKeyRobTips>.Instance().setItemInfo(m_data,isAutoUse);
            };
            Close();
        }
     }
}
