/*
 * Lets the player pick one of two partners offered for a camp and exchange for it. OnCreate
 * registers GetResultMsg for message 1308 and wires the close, OK and two select buttons.
 * OpenExchange must run before the buttons are of use: it stores the camp and whether the exchange
 * is allowed, takes the camp's two partner ids and draws them. The select buttons pick an id into
 * m_nSelectID, OK checks it and sends CS_ZhanBuExchange, and the reply shows the partner gained
 * and closes the panel.
 */
using UnityEngine;

class UIShopZhanBuResult1 : IGameUI<UIShopZhanBuResult1>
{
    private UIPanel m_uiPanel = null;
    private UIIcon m_iconItem1 = null;
    private UIIcon m_iconItem2 = null;
    private UIText m_txtName1 = null;
    private UIText m_txtName2 = null;
    private UIButton m_btnSel1 = null;
    private UIButton m_btnSel2 = null;

    private bool m_bCanGet = false;
    private uint m_nCampType = 0;
    private uint m_nSelectID = 0;

    /// <summary>
    /// The two partner ids on offer. Index 0 backs select button 1 and index 1 backs button 2.
    /// OpenExchange replaces the array with the matched entry's list.
    /// </summary>
    uint[] m_nPartnerIDs = new uint[2];

    protected override void OnCreate()
    {
        Register(1308, GetResultMsg);
       
        m_uiPanel = UIManager.CreatePanel("ui/uishopzhanburesult1.xml");
        
		UIButton uiClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (uiClose != null)
        {
            uiClose.m_pCallBack = OnClickClose;
        }

        m_uiPanel.SetCallBack("btn_ok", OnClickOK);

        m_iconItem1 = (UIIcon)m_uiPanel.GetObject("icon_partner1", UIObject.UIObjectType.Icon);
        m_iconItem2 = (UIIcon)m_uiPanel.GetObject("icon_partner2", UIObject.UIObjectType.Icon);

        m_txtName1 = (UIText)m_uiPanel.GetObject("txt_name1", UIObject.UIObjectType.Text);
        m_txtName2 = (UIText)m_uiPanel.GetObject("txt_name2", UIObject.UIObjectType.Text);

        m_btnSel1 = (UIButton)m_uiPanel.GetObject("btn_sel_1", UIObject.UIObjectType.Button);
        m_btnSel2 = (UIButton)m_uiPanel.GetObject("btn_sel_2", UIObject.UIObjectType.Button);

        m_btnSel1.m_pCallBack = delegate { OnClickSel(1); };
        m_btnSel2.m_pCallBack = delegate { OnClickSel(2); };

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Close(true);
    }

    void OnClickOK()
    {
        // The checks run in order: a partner must be selected, then CheckpPartnerCapacity must
        // return false, then the exchange must be allowed. Only then is the request sent.
        if (m_nSelectID == 0)
        {
           TipsManage.ShowTips(StringManager.GetString("SHOP_ZHANBU_NOT_SEL"));
            return;
        }

        if (RolePartner.CheckpPartnerCapacity())
        {
            return;
        }

        if (!m_bCanGet)
        {
            TipsManage.ShowTips(StringManager.GetString("SHOP_ZHANBU_LUCKY_LIMIT"));
            return;
        }

        CS_ZhanBuExchange cs = new CS_ZhanBuExchange();
        cs.id = m_nSelectID;

        Network.Send(cs);
    }

    /// <summary>
    /// Button 0 opens partner recycling and button 1 opens partner selling. Both clear the open UIs
    /// first, and any other index does nothing.
    /// </summary>
    void CostPartnerCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            UIRecycle ui = IGameUI<UIRecycle>.Instance();
            ui.ShowRecycle(ERecycleType.E_RECYCLE_PARTNER, true);
        }
        else if (btnIdnex == 1)
        {
            GameUIManager.Clear();
            IGameUI<UIPartnerSell>.Instance();
        }
    }

    void GetResultMsg(GaldevioPacket p)
    {
        SC_ZhanBuExchange result = new SC_ZhanBuExchange(p);

        Partner.Config itemConfig = Partner.GetPartnerItem(result.id);
        if (itemConfig != null)
        {
            TipsManage.ShowTips(StringManager.GetString("SHOP_ZHANBU_GET") + GameCommon.GetQualityColor(itemConfig.m_strName, itemConfig.m_uQuality));
        }

        // The panel closes even when the partner config is missing and no tip is shown.
        Close(true);
    }

    void OnClickSel(int index)
    {
        // The chosen button gets state 2 and the other 0. For example, OnClickSel(2) selects the
        // second partner id.
        m_btnSel1.SetState(index == 1 ? 2 : 0);
        m_btnSel2.SetState(index == 2 ? 2 : 0);

        m_nSelectID = index == 1 ? m_nPartnerIDs[0] : m_nPartnerIDs[1];
    }

    internal void OpenExchange(uint nCamp, bool bCan)
    {
        m_bCanGet = bCan;
        m_nCampType = nCamp;
        // Only the first exchange entry for the camp is used. If none matches, the ids from before
        // are kept.
        for (int i = 0; i < ZhanBu.m_ZhanBuExchangeList.Count; ++i)
        {
            if(ZhanBu.m_ZhanBuExchangeList[i].m_nCampType == m_nCampType)
            {
                m_nPartnerIDs = ZhanBu.m_ZhanBuExchangeList[i].m_nItemList;
                break;
            }
        }

        // Icons and names are drawn only when there are at least two ids and both have a config.
        // Otherwise the previous display stays.
        if (m_nPartnerIDs.Length > 1)
        {
            Partner.Config itemConfig1 = Partner.GetPartnerItem(m_nPartnerIDs[0]);
            Partner.Config itemConfig2 = Partner.GetPartnerItem(m_nPartnerIDs[1]);
            if (itemConfig1 != null && itemConfig2 != null)
            {
                m_iconItem1.Load(itemConfig1.m_strIcon, itemConfig1.m_uQuality, Item.ItemType.Partner, 0);
                m_iconItem2.Load(itemConfig2.m_strIcon, itemConfig2.m_uQuality, Item.ItemType.Partner, 0);
                m_txtName1.SetText(GameCommon.GetQualityColor(itemConfig1.m_strName, itemConfig1.m_uQuality));
                m_txtName2.SetText(GameCommon.GetQualityColor(itemConfig2.m_strName, itemConfig2.m_uQuality));
            }
        }
    }
}
