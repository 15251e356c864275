/*
 * Drives the partner redefine panel, where the player picks an owned partner as the source and a
 * partner config ID as the target, sees both side by side with the cost, and confirms. Selections
 * arrive from UIPartnerRedefineSel through OnSelFromPartner and OnSelToPartner and are stored in
 * m_strUUID and m_uDefineID. An empty string or 0 in these means nothing has been chosen yet. OK
 * hands both values to UIPartnerRedefineOK. The reply arrives in OnGetResult, which on success
 * swaps the cached partner's config and resets the panel through InitRedefine.
 */
using UnityEngine;

class UIPartnerRedefine : IGameUI<UIPartnerRedefine>
{
    private UIPanel m_uiPanel = null;
    private UIObject3D m_objPartnerFrom = null;
    private UIObject3D m_objPartnerTo = null;
    private UIText m_txtNameForm = null;
    private UIText m_txtNameTo = null;
    private UIText m_txtXueMaiForm = null;
    private UIText m_txtXueMaiTo = null;
    private UIText m_txtGuWuForm = null;
    private UIText m_txtGuWuTo = null;
    private UIText m_txtCost1 = null;
    private UIText m_txtCost2 = null;

    /// <summary>
    /// Source partner UUID. The empty string means no source is chosen, and OnClickOK,
    /// ShowFromPartner and ShowToPartner all test for it.
    /// </summary>
    private string m_strUUID = "";
    /// <summary>
    /// Target config ID. 0 means no target is chosen, and InitRedefine puts it back to 0 after a
    /// successful redefine.
    /// </summary>
    private uint m_uDefineID = 0;

    protected override void OnCreate()
    {
        // Binds OnGetResult to message 6185, whose payload OnGetResult parses as
        // SC_PartnerRedefine.
        Register(6185, OnGetResult);
        //------------------------------
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_redefine.xml");
        //-------------------------------------------------------------
        UIButton btnClose = m_uiPanel.GetObject("btn_close", UIObject.UIObjectType.Button) as UIButton;
        if (null != btnClose)
        {
            btnClose.m_pCallBack = OnClickClose;
        }

        m_uiPanel.SetCallBack("btn_OK", OnClickOK);
        m_uiPanel.SetCallBack("btn_rule", OnClickRule);

        m_uiPanel.SetCallBack("btn_add_from", OnClickFrom);
        m_uiPanel.SetCallBack("btn_add_to", OnClickTo);

        m_objPartnerFrom = m_uiPanel.GetObject("obj_from", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_objPartnerTo = m_uiPanel.GetObject("obj_to", UIObject.UIObjectType.Object3D) as UIObject3D;

        m_txtNameForm = m_uiPanel.GetObject("txt_name_from", UIObject.UIObjectType.Text) as UIText;
        m_txtNameTo = m_uiPanel.GetObject("txt_name_to", UIObject.UIObjectType.Text) as UIText;

        m_txtXueMaiForm = m_uiPanel.GetObject("txt_xuemai_from", UIObject.UIObjectType.Text) as UIText;
        m_txtXueMaiTo = m_uiPanel.GetObject("txt_xuemai_to", UIObject.UIObjectType.Text) as UIText;

        m_txtGuWuForm = m_uiPanel.GetObject("txt_guwu_from", UIObject.UIObjectType.Text) as UIText;
        m_txtGuWuTo = m_uiPanel.GetObject("txt_guwu_to", UIObject.UIObjectType.Text) as UIText;

        m_txtCost1 = m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text) as UIText;
        m_txtCost2 = m_uiPanel.GetObject("txt_cost_money2", UIObject.UIObjectType.Text) as UIText;

        // Both name backgrounds stay hidden until ShowFromPartner and ShowToPartner fill the
        // slots. The target add button is also hidden, because a target can only be picked once a
        // source exists.
        m_uiPanel.SetObjectVisible("image_name_bg_from", false);
        m_uiPanel.SetObjectVisible("image_name_bg_to", false);
        //新增点击伙伴后出现返回按钮，使返回不显示。
        m_uiPanel.SetObjectVisible("btn_add_to", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    #region
    private void OnClickClose()
    {
        Close();
    }

    private void OnClickOK()
    {
        // Checks the source first and then the target, so each missing choice gets its own tip.
        // The confirmation dialog opens only when both are set.
        if (m_strUUID == "")
        {
            TipsManage.ShowTips(StringManager.GetString("GENE_GAIZHAO_NO_SEL0"), 2.0f);
        }
        else if (m_uDefineID == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GENE_GAIZHAO_NO_SEL1"), 2.0f);
        }
        else
            IGameUI<UIPartnerRedefineOK>.Instance(true).MakeSure(m_strUUID, m_uDefineID);
    }

    private void OnClickRule()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.RECYCLE_5);
    }

    /// <summary>
    /// 改造结果
    /// </summary>
    private void OnGetResult(GaldevioPacket p)
    {
        SC_PartnerRedefine result = new SC_PartnerRedefine(p);
        // Only err 0 and err 1 are handled. Any other code shows nothing and leaves the current
        // selection in place.
        if (result.err == 0)
        {
            // Looks up the new config by the ID the server returned, not by m_uDefineID.
            Partner.Config pPartner = Partner.GetPartnerItem(result.defineid);
            if (null != pPartner)
            {
                //----------------------------------------------
                RolePartner.PartnerItem pPlayerPartner = RolePartner.GetPlayerPartner(result.uuid);
                if (null != pPlayerPartner)
                {
                    // Repoints the cached player partner at the new config, so later reads of
                    // m_Config see the redefined partner.
                    pPlayerPartner.m_Config = pPartner;
                }
                //----------------------------------------------
                TipsManage.ShowTips(string.Format(StringManager.GetString("GENE_GAIZHAO_SUCCESED"),
                    GameCommon.GetQualityColor(pPartner.m_strName, pPartner.m_uQuality)), 2.0f);
            }
            // Resets the panel even when the config lookup failed, because err 0 already means
            // success.
            InitRedefine();
        }
        else if (result.err == 1)
        {
            TipsManage.ShowTips(StringManager.GetString("GENE_GAIZHAO_ERR0"), 2.0f);
        }
    }
    #endregion

    #region 回调
    private void OnClickFrom()
    {
        IGameUI<UIPartnerRedefineSel>.Instance(true).SelFromPartner();
    }

    private void OnClickTo()
    {
        // Passes the current source so the picker can open on the source's camp and label targets
        // with its stats. With no source, the picker's lookup finds no partner and lists nothing.
        IGameUI<UIPartnerRedefineSel>.Instance(true).SelToPartner(m_strUUID);
    }
    #endregion

    #region
    internal void OnSelFromPartner(string uuid)
    {
        // Picking a new source keeps any earlier target ID and redraws the target slot, so the
        // target preview and cost follow the new source.
        m_strUUID = uuid;
        ShowFromPartner();
        ShowToPartner();
    }

    internal void OnSelToPartner(uint uDefineID)
    {
        m_uDefineID = uDefineID;
        ShowToPartner();
    }
    #endregion

    #region 显示
    private void ShowFromPartner()
    {
        if (m_strUUID != "")
        {
            RolePartner.PartnerItem pPlayerPartner = RolePartner.GetPlayerPartner(m_strUUID);
            if (null != pPlayerPartner)
            {
                m_objPartnerFrom.Load(pPlayerPartner.m_Config.m_uModelID, false, 0);
                // Tapping the loaded source model reopens the source picker, taking over from the
                // hidden add button.
                m_objPartnerFrom.m_pCallBack = OnClickFrom;
                //--------------------------------------------------------
                m_txtNameForm.SetText("Lv." + pPlayerPartner.m_nLevel + " " + GameCommon.GetQualityColor(pPlayerPartner.GetName(), pPlayerPartner.m_Config.m_uQuality));
                m_txtXueMaiForm.SetText(StringManager.GetString("XUEMAI_WORD") + ": " + pPlayerPartner.tmlevel);
                m_txtGuWuForm.SetText(StringManager.GetString("GUWU_WORD") + ": " + pPlayerPartner.jxlevel);
                //--------------------------------------------------------
                m_uiPanel.SetObjectVisible("image_name_bg_from", true);
                // Swaps the source add button for the target add button, which opens the step of
                // choosing a target.
                m_uiPanel.SetObjectVisible("btn_add_from", false);
                //新增点击伙伴后出现返回按钮
                m_uiPanel.SetObjectVisible("btn_add_to", true);
            }
        }
    }

    private void ShowToPartner()
    {
        // The target slot needs both choices, because its name, stats and cost all come from the
        // source partner.
        if (m_uDefineID != 0 && m_strUUID != "")
        {
            RolePartner.PartnerItem pPlayerPartner = RolePartner.GetPlayerPartner(m_strUUID);
            Partner.Config pPartner = Partner.GetPartnerItem(m_uDefineID);
            if (null != pPlayerPartner && null != pPartner)
            {
                m_objPartnerTo.Load(pPartner.m_uModelID, false, 0);
                m_objPartnerTo.m_pCallBack = OnClickTo;
                //--------------------------------------------------------
                string strName = pPartner.m_strPos == "first" ? RoleInfo.m_strName :
                    Partner.GetPartnerChengHao(pPlayerPartner.tplevel) + pPartner.m_strName;
                string strTuPo1 = pPlayerPartner.tplevel > 0 ? "+" + pPlayerPartner.tplevel : "";
                strName = strName + strTuPo1;
                // Level, xuemai and guwu come from the source partner, and the name colour uses
                // the source config's quality.
                m_txtNameTo.SetText("Lv." + pPlayerPartner.m_nLevel + " " + GameCommon.GetQualityColor(strName, pPlayerPartner.m_Config.m_uQuality));
                m_txtXueMaiTo.SetText(StringManager.GetString("XUEMAI_WORD") + ": " + pPlayerPartner.tmlevel);
                m_txtGuWuTo.SetText(StringManager.GetString("GUWU_WORD") + ": " + pPlayerPartner.jxlevel);
                //--------------------------------------------------------
                m_uiPanel.SetObjectVisible("image_name_bg_to", true);
                //--------------------------------------------------------
                m_uiPanel.SetObjectVisible("btn_add_to", false);
                //--------------------------------------------------------
                uint uDiamond = 0, uMoney = 0;
                // The same static calculation the picker flow relies on; both outputs stay 0 if
                // either lookup fails.
                CalculateCost(m_strUUID, m_uDefineID,out uDiamond, out uMoney);
                // Prefixes "#c" and a hex colour: ff0000 (red) when the cost is above the held
                // diamonds, otherwise 84ff29. The next line checks money the same way.
                string strCost1 =uDiamond > RoleInfo.m_uDiamond ? "#cff0000" + uDiamond : "#c84ff29" + uDiamond;
                string strCost2 = uMoney > RoleInfo.m_uYongMoney ? "#cff0000" + uMoney : "#c84ff29" + uMoney;
                m_txtCost1.SetText(strCost1);
                m_txtCost2.SetText(strCost2);
                //--------------------------------------------------------
            }
        }
    }

    //重置
    private void InitRedefine()
    {
        // Restores both "not chosen" sentinels, so OK shows the no-source tip again until a new
        // pick is made.
        m_strUUID = "";
        m_uDefineID = 0;
        //---
        m_uiPanel.SetObjectVisible("image_name_bg_from", false);
        m_uiPanel.SetObjectVisible("image_name_bg_to", false);
        m_uiPanel.SetObjectVisible("btn_add_from", true);
        m_uiPanel.SetObjectVisible("btn_add_to", false);
        // Unloads both 3D models. ShowFromPartner and ShowToPartner load fresh ones on the next
        // selection.
        m_objPartnerFrom.Destroy();
        m_objPartnerTo.Destroy();
        m_txtNameForm.SetText("");
        m_txtNameTo.SetText("");
        m_txtXueMaiForm.SetText("");
        m_txtXueMaiTo.SetText("");
        m_txtGuWuForm.SetText("");
        m_txtGuWuTo.SetText("");
        // The cost labels go back to a plain "0" without the colour prefix.
        m_txtCost1.SetText("0");
        m_txtCost2.SetText("0");
    }
    #endregion

    #region 计算消耗
    /// <summary>
    /// Both prices use the same formula, base + factor × base, where the base is 1000 for a special
    /// target and 200 otherwise. For example, a factor of 2 with a normal target gives 200 + 400 =
    /// 600 diamonds and 600 money. Both outputs are set to 0 first, so a missing source or target
    /// leaves the cost at zero.
    /// </summary>
    internal static void CalculateCost(string strUUID, uint uDefineID,out uint uDiamond, out uint uMoney)
    {
        uDiamond = 0;
        uMoney = 0;
        RolePartner.PartnerItem pFromPartner = RolePartner.GetPlayerPartner(strUUID);
        if (null != pFromPartner)
        {
            Partner.Config pToPartner = Partner.GetPartnerItem(uDefineID);
            if (null != pToPartner)
            {
                // The multiplier comes from the source partner's tplevel, not from anything on the
                // target.
                uint uFactor =Advanced.GetCostPartnerNum(pFromPartner.tplevel);
                if (pToPartner.m_bSpecial)
                {
                    uDiamond = 1000 + uFactor * 1000;
                    uMoney = 1000 + uFactor * 1000;
                }
                else
                {
                    uDiamond = 200 + uFactor * 200;
                    uMoney = 200 + uFactor * 200;
                }
            }
        }
    }
    #endregion
}
