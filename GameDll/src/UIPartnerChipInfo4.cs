/*
 * Shows a partner's detail page: its 3D model, quality-coloured name, camp, job, and a list of
 * entries read from the partner's JiBan string. ShowInfo or ShowPartnerInfo must be called after
 * the panel is created, because both fill the panel through showInfo. The page buttons swap this
 * panel for one of the sibling UIPartnerChipInfo panels. Each swap passes on the current chip id
 * or partner id and hands over m_pCallBack before this panel closes. Closing runs m_pCallBack once
 * and notifies the UITuijianZrDetail and UITuijianYz panels.
 */
using Protocol;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

internal class UIPartnerChipInfo4 : IGameUI<UIPartnerChipInfo4>
{
    protected override void OnCreate()
    {
        // The space key and the close button both route to OnButtonClose.
        this.m_uiPanel = UIManager.CreatePanel("ui/uipartnerchipinfo4.xml");
        this.m_uiPanel.m_SpaceCallBack = new UIManager.UICallBackDelegate(this.OnButtonClose);
        UIButton button = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (button != null)
        {
            button.m_pCallBack = new UIManager.UICallBackDelegate(this.OnButtonClose);
        }
        this.m_JiBanList = (UIList) this.m_uiPanel.GetObject("list_jiban", UIObject.UIObjectType.List);
        for (int i = 0; i < 4; i++)
        {
            if (i != 3)
            {
                // A fresh local is copied each pass so each lambda keeps its own page number;
                // capturing i would give every button the value left after the loop. Button
                // btn_typeN opens page N+1, and index 3 gets no callback.
                int nPage = i + 1;
                this.m_uiPanel.SetCallBack("btn_type" + i, new UIManager.UICallBackDelegate(() => this.OnClickPage(nPage)), UIObject.UIObjectType.TypeMax, null);
            }
        }
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    private void OnButtonClose()
    {
        // The callback runs at most once, since it is cleared right after being invoked.
        if (this.m_pCallBack != null)
        {
            this.m_pCallBack();
            this.m_pCallBack = null;
        }
        // Panels are notified only when Instance(false) returns one.
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
        {
            IGameUI<UITuijianZrDetail>.Instance(false).SetWaitTime();
        }
        if (IGameUI<UITuijianYz>.Instance(false) != null)
        {
            IGameUI<UITuijianYz>.Instance(false).SetWaitTime();
        }
        IGameUI<UIPartnerChipInfo4>.Close(false);
    }

    private void OnClickPage(int nPage)
    {
        switch (nPage)
        {
            case 1:
                // A chip id below 1 means no chip is known. Page 1 then shows a tip, and this
                // panel stays open.
                if (this.m_curChipID < 1)
                {
                    TipsManage.ShowTips(StringManager.GetString("HUOBANXIANGQING_TIPS"), 2f, false);
                    return;
                }
                IGameUI<UIPartnerChipInfo1>.Instance(true).ShowInfo(this.m_curChipID);
                IGameUI<UIPartnerChipInfo1>.Instance(false).m_pCallBack = this.m_pCallBack;
                break;

            case 2:
                // Without a chip, page 2 falls back to the partner id stored by ShowPartnerInfo.
                if (this.m_curChipID < 1)
                {
                    IGameUI<UIPartnerChipInfo2>.Instance(true).ShowPartnerInfo(this.m_partnerId);
                }
                else
                {
                    IGameUI<UIPartnerChipInfo2>.Instance(true).ShowInfo(this.m_curChipID);
                }
                IGameUI<UIPartnerChipInfo2>.Instance(false).m_pCallBack = this.m_pCallBack;
                break;

            case 3:
                // Page 3 opens only when the partner's HeJi field was not "0". Otherwise it shows
                // a tip and returns before the Close call.
                if (this.m_bHeJi)
                {
                    IGameUI<UIPartnerChipInfo3>.Instance(true).ShowInfo(this.m_curChipID);
                    IGameUI<UIPartnerChipInfo3>.Instance(false).m_pCallBack = this.m_pCallBack;
                }
                else
                {
                    TipsManage.ShowTips(StringManager.GetString("HUOBANXIANGQING_TIPS1"), 2f, false);
                    return;
                }
                break;

            case 4:
                if (this.m_curChipID < 1)
                {
                    IGameUI<UIPartnerChipInfo4>.Instance(true).ShowPartnerInfo(this.m_partnerId);
                }
                else
                {
                    IGameUI<UIPartnerChipInfo4>.Instance(true).ShowInfo(this.m_curChipID);
                }
                IGameUI<UIPartnerChipInfo4>.Instance(false).m_pCallBack = this.m_pCallBack;
                break;
        }
        // Reached after each successful switch: the new panel holds the callback, so this one
        // closes.
        IGameUI<UIPartnerChipInfo4>.Close(false);
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// Opens the get-way panel for the equipment with this id and closes this panel.
    /// </summary>
    private void OnClickToGetEquip(uint nDefineID)
    {
        IGameUI<ItemGetWay>.Instance(true).ShowGetway(ItemEquip.GetEquip(nDefineID));
        IGameUI<UIPartnerChipInfo4>.Close(false);
    }

    private void OnClickToGetFaBao(uint nDefineID)
    {
        IGameUI<ItemGetWay>.Instance(true).ShowGetway(ItemFabao.GetFabao(nDefineID));
        IGameUI<UIPartnerChipInfo4>.Close(false);
    }

    /// <summary>
    /// Looks up the commodity whose target is this id, then shows its get-way and closes this
    /// panel.
    /// </summary>
    private void OnClickToGetSP(uint nDefineID)
    {
        ItemCommodity.Config commoditySpByTarget = ItemCommodity.GetCommoditySpByTarget(nDefineID);
        IGameUI<ItemGetWay>.Instance(true).ShowGetway(commoditySpByTarget);
        IGameUI<UIPartnerChipInfo4>.Close(false);
    }

    internal void ShowInfo(uint nDefineId)
    {
        // nDefineId is a commodity id. The partner shown is that commodity's m_uComposeTarget. An
        // id of 0 or an unknown commodity leaves the panel unchanged.
        ItemCommodity.Config commodity = ItemCommodity.GetCommodity(nDefineId);
        if ((nDefineId != 0) && (commodity != null))
        {
            this.m_curChipID = nDefineId;
            Partner.Config partnerItem = Partner.GetPartnerItem(commodity.m_uComposeTarget);
            this.showInfo(partnerItem);
        }
    }

    internal void ShowPartnerInfo(uint nDefineId)
    {
        // The chip id is reset first, so it stays 0 when no commodity targets this partner. Page
        // switches then fall back to m_partnerId.
        this.m_curChipID = 0;
        ItemCommodity.Config commoditySpByTarget = ItemCommodity.GetCommoditySpByTarget(nDefineId);
        if (commoditySpByTarget != null)
        {
            this.m_curChipID = commoditySpByTarget.m_uID;
        }
        this.m_partnerId = nDefineId;
        Partner.Config partnerItem = Partner.GetPartnerItem(nDefineId);
        this.showInfo(partnerItem);
    }

    private void showInfo(Partner.Config pData)
    {
        if (pData != null)
        {
            // Sets the flag that OnClickPage case 3 checks. The btn_type2 button is greyed only in
            // the false case.
            this.m_bHeJi = pData.m_strHeJi != "0";
            if (!this.m_bHeJi)
            {
                UIButton button1 = (UIButton) this.m_uiPanel.GetObject("btn_type2", UIObject.UIObjectType.Button);
                UIText heJiText = (UIText) this.m_uiPanel.GetObject("txt_type2", UIObject.UIObjectType.Text);
                button1.SetState(2);
                heJiText.SetDefaultColor(4289901493u);
            }
            UIObject3D t = (UIObject3D) this.m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
            t.Load(pData.m_uModelID, false, 0);
            UIText nameText = (UIText) this.m_uiPanel.GetObject("txt_jiban_partner", UIObject.UIObjectType.Text);
            nameText.SetText(GameCommon.GetQualityColor(pData.m_strName, pData.m_uQuality));
            UIImage i = (UIImage) this.m_uiPanel.GetObject("image_jiban_camp", UIObject.UIObjectType.Image);
            GameCommon.SetCampType(i, pData.m_uCampType);
            UIImage image2 = (UIImage) this.m_uiPanel.GetObject("image_jiban_job", UIObject.UIObjectType.Image);
            UIText jobText = (UIText) this.m_uiPanel.GetObject("txt_jiban_job", UIObject.UIObjectType.Text);
            GameCommon.SetRoleType(image2, jobText, pData.m_uJobType);
            // m_strJiBan holds '-'-separated ids, for example "101-205", which yields two lookups.
            // Reading stops at the first "none", so "none" alone adds no rows. A non-numeric part
            // makes Convert.ToUInt32 throw.
            string[] strArray = pData.m_strJiBan.Split(new char[] { '-' });
            for (int j = 0; j < strArray.Length; j++)
            {
                if (strArray[j] == "none")
                {
                    break;
                }
                uint uItemID = Convert.ToUInt32(strArray[j]);
                JiBan.JiBanItem partnerJiBan = JiBan.GetPartnerJiBan(uItemID);
                // Ids with no JiBan entry are skipped and add no row.
                if (partnerJiBan != null)
                {
                    // Rows are appended; the list is not cleared in this method.
                    UIList.Element element = this.m_JiBanList.AddLine(0, false, true, -1);
                    UIText titleText = (UIText) element.m_Collection.GetObject("txt_title", UIObject.UIObjectType.Text);
                    UIText infoText = (UIText) element.m_Collection.GetObject("txt_jiban_info", UIObject.UIObjectType.Text);
                    UIIcon icon = (UIIcon) element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
                    UIButton button = (UIButton) element.m_Collection.GetObject("btn_partner_to_get", UIObject.UIObjectType.Button);
                    titleText.SetText(partnerJiBan.m_strName);
                    infoText.SetText(partnerJiBan.m_strDesc);
                    icon.Load(partnerJiBan.m_strIcon);
                    button.m_pCallBack = null;
                    icon.m_pCallBack = button.m_pCallBack;
                }
            }
            // Resizes the list once, after all rows have been added.
            this.m_JiBanList.AdjustSize();
        }
    }

    private UIPanel m_uiPanel = null;
    private UIList m_JiBanList = null;
    /// <summary>
    /// Commodity id of the chip, or 0 when none is known; OnClickPage checks it.
    /// </summary>
    private uint m_curChipID = 0;
    private bool m_bHeJi = false;
    /// <summary>
    /// Partner id set only by ShowPartnerInfo, and used by pages 2 and 4 when no chip is known.
    /// </summary>
    private uint m_partnerId = 0;
    /// <summary>
    /// Run once on close, or handed on to the next panel on a page switch.
    /// </summary>
    internal UIManager.UICallBackDelegate m_pCallBack = null;
}
