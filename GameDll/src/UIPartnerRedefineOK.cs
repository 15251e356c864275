/// <summary>
/// Confirms changing a player partner into another definition. MakeSure stores the partner UUID and
/// target definition ID and fills the before and after icons and names. It also computes both costs
/// through UIPartnerRedefine.CalculateCost into fields that OnClickOK later compares with the
/// role's diamonds and m_uYongMoney. Only when both are enough does OnClickOK send
/// CS_PartnerRedefine with the stored IDs and close the panel.
/// </summary>
internal class UIPartnerRedefineOK : IGameUI<UIPartnerRedefineOK>
{
    private UIPanel m_uiPanel = null;
    private UIIcon m_iconFrom = null;
    private UIIcon m_iconTo = null;
    private UIText m_txtNameFrom = null;
    private UIText m_txtNameTo = null;
    private UIText m_txtCost1 = null;
    private UIText m_txtCost2 = null;

    private string m_strUUID = "";
    private uint m_uDefineID = 0;
    private uint m_uCostMoney1 = 0;
    private uint m_uCostMoney2 = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_redefine_ok.xml");
        UIButton btnClose = m_uiPanel.GetObject("btn_close", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);

        m_iconFrom = m_uiPanel.GetObject("icon_from", UIObject.UIObjectType.Icon) as UIIcon;
        m_iconTo = m_uiPanel.GetObject("icon_to", UIObject.UIObjectType.Icon) as UIIcon;
        m_txtNameFrom = m_uiPanel.GetObject("txt_name_from", UIObject.UIObjectType.Text) as UIText;
        m_txtNameTo = m_uiPanel.GetObject("txt_name_to", UIObject.UIObjectType.Text) as UIText;
        m_txtCost1 = m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text) as UIText;
        m_txtCost2 = m_uiPanel.GetObject("txt_cost_money2", UIObject.UIObjectType.Text) as UIText;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Close(false);
    }

    void OnClickOK()
    {
        // Diamonds are checked first, so a diamond shortage opens the charge box even if the
        // second currency is also short. A shortage of the second currency only shows a tip, and
        // in both cases the panel stays open.
        if (m_uCostMoney1 > RoleInfo.m_uDiamond)
        {
            PayManager.ShowChargeBox(StringManager.GetString("GENE_GAIZHAO_NO_MONEY0"));//"钻石不足，无法免费重洗，是否充值?"
            return;
        }
        if (m_uCostMoney2 > RoleInfo.m_uYongMoney)
        {
            TipsManage.ShowTips(StringManager.GetString("GENE_GAIZHAO_NO_MONEY1"), 2.0f);//"勇者徽章不足，重洗失败!"
            return;
        }
        CS_PartnerRedefine rr = new CS_PartnerRedefine();
        rr.uuid = m_strUUID;
        rr.defineid = m_uDefineID;
        Network.Send(rr);
        Close(false);
    }

    internal void MakeSure(string strUUID, uint uDefineID)
    {
        m_strUUID = strUUID;
        m_uDefineID = uDefineID;
        RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(m_strUUID);
        // If the partner or the new config is missing, the icons, names and stored costs keep the
        // values from an earlier call.
        if (partner != null)
        {
            m_iconFrom.LoadItem(partner.m_Config, true);
            m_txtNameFrom.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));
            Partner.Config newPartnerCfg = Partner.GetPartnerItem(m_uDefineID);
            if (newPartnerCfg != null)
            {
                // The new name keeps the current partner's tplevel: a title prefix and, when
                // tplevel is above 0, a suffix such as "+3" for tplevel 3.
                string ssName = Partner.GetPartnerChengHao(partner.tplevel) + newPartnerCfg.m_strName;
                string tpStr = partner.tplevel > 0 ? ("+" + partner.tplevel) : "";
                ssName += tpStr;
                m_iconTo.LoadItem(newPartnerCfg, true);
                m_txtNameTo.SetText(GameCommon.GetQualityColor(ssName, newPartnerCfg.m_uQuality));

                UIPartnerRedefine.CalculateCost(m_strUUID, m_uDefineID, out m_uCostMoney1, out m_uCostMoney2);
                // Each cost gets one of two markup prefixes, depending on the same comparison
                // OnClickOK later makes.
                string ssCost1 = m_uCostMoney1 > RoleInfo.m_uDiamond ? ("#cff0000" + m_uCostMoney1) : ("#c84ff29" + m_uCostMoney1);
                string ssCost2 = m_uCostMoney2 > RoleInfo.m_uYongMoney ? ("#cff0000" + m_uCostMoney2) : ("#c84ff29" + m_uCostMoney2);
                m_txtCost1.SetText(ssCost1);
                m_txtCost2.SetText(ssCost2);
            }
        }
    }
}
