/*
 * Shows an info page for a partner chip: its name, owned and needed counts, description, icon and
 * a list of ways to get it. A caller opens it with ShowInfo, which fills the panel and then
 * ShowGetway, and may set m_pCallBack. The tab buttons open sibling pages for the same chip and
 * pass the callback on before this page closes. OnUpdate makes the continue text fade in and out,
 * and the close button fires the callback once.
 */
using UnityEngine;
using System.Collections.Generic;

class UIPartnerChipInfo1 : IGameUI<UIPartnerChipInfo1>
{
    protected override void OnCreate()
    {

        m_uiPanel = UIManager.CreatePanel("ui/uipartnerchipinfo1.xml");
        UIButton btnclose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnclose != null)
        {
            btnclose.m_pCallBack = OnButtonClose;
        }

        m_txtContinue = (UIText)m_uiPanel.GetObject("txt_continue", UIObject.UIObjectType.Text);

        // Only btn_type1 to btn_type3 get handlers, each opening page i+1. For example, btn_type2
        // opens page 3, which is UIPartnerZuanji.
        for (int i = 0; i < 4; ++i)
        {
            if (i != 0)
            {
                // Each pass copies i into its own nPage so that every lambda keeps its own page
                // number rather than the loop's final value.
                int nPage = i+1;
                m_uiPanel.SetCallBack("btn_type"+i, () =>
                {
                    OnClickPage(nPage);
                });
            }
        }


        m_getWay = (UIText)m_uiPanel.GetObject("getway", UIObject.UIObjectType.Text);
        m_getWay.SetVisible(false);


    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();

    }

    internal override void OnUpdate()
    {
        if (m_txtContinue != null)
        {
            // Mathf.PingPong moves alpha between 0 and 1 and back every two seconds. For example,
            // at Time.time 1.5 the alpha is 0.5.
            m_txtContinue.SetFontAlpha(Mathf.PingPong(Time.time, 1.0f));
        }
    }

    private void OnButtonClose()
    {
        // The callback is cleared after it runs, so a repeated close cannot fire it twice.
        if (m_pCallBack != null)
        {
            m_pCallBack();
            m_pCallBack = null;
        }

        // Both recommend panels get SetWaitTime only when Instance(false) returns an existing
        // instance.
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
        {
            IGameUI<UITuijianZrDetail>.Instance(false).SetWaitTime();
        }
        if (IGameUI<UITuijianYz>.Instance(false) != null)
        {
            IGameUI<UITuijianYz>.Instance(false).SetWaitTime();
        }
        
        Close();
    }
    private void OnClickPage(int nPage)
    {
        // The target page is filled first and handed this page's callback, then this page closes.
        // The pending close callback therefore moves to the new page instead of being lost.
        switch(nPage)
        {
            case 1:
                IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo1>.Instance(false).m_pCallBack = m_pCallBack;
                break;
            case 2:
                IGameUI<UIPartnerChipInfo2>.Instance().ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo2>.Instance(false).m_pCallBack = m_pCallBack;
                break;
            case 3:
                IGameUI<UIPartnerZuanji>.Instance().ShowInfo(m_curChipID);
                IGameUI<UIPartnerZuanji>.Instance(false).m_pCallBack = m_pCallBack;
                break;
            case 4:
                IGameUI<UIPartnerChipInfo4>.Instance().ShowInfo(m_curChipID);
                IGameUI<UIPartnerChipInfo4>.Instance(false).m_pCallBack = m_pCallBack;
                break;
        }
        Close();
    }
    private void OnClickToGet(uint nDefinID)
    {
   
        Partner.Config pConfig = Partner.GetPartnerItem(nDefinID);
        
        Close();


    }
    internal void ShowInfo(uint nDefineId)
    {
        ItemCommodity.Config pConfig = ItemCommodity.GetCommodity(nDefineId);
        
        // If the id is zero or has no commodity config, nothing changes and the panel keeps what
        // it showed before.
        if (nDefineId != 0&& pConfig != null)
        {
            m_curChipID = nDefineId;

            // The partner that this chip composes into decides the tab states below.
            Partner.Config pPartner = Partner.GetPartnerItem(pConfig.m_uComposeTarget);
            bool havaZj = BiographyConfig.CheckIsHaveZj(pPartner.m_uID);
            m_uiPanel.SetObjectVisible("btn_type2", havaZj);
            m_uiPanel.SetObjectVisible("txt_type2", havaZj);

            // Any value other than the exact string "0", including an empty one, counts as having
            // a combined attack.
            m_bHeJi = pPartner.m_strHeJi != "0";

            UIButton bt;
            UIText txt;
            //设置合击页
            if (!m_bHeJi)
            {
                bt = (UIButton)m_uiPanel.GetObject("btn_type2", UIObject.UIObjectType.Button);
                txt = (UIText)m_uiPanel.GetObject("txt_type2", UIObject.UIObjectType.Text);
                bt.SetState(2);
                txt.SetDefaultColor(0xffB2B3B5);
            }

            //设置转基
            if (pPartner.m_uQuality <=3)
            {
                bt = (UIButton)m_uiPanel.GetObject("btn_type3", UIObject.UIObjectType.Button);
                txt = (UIText)m_uiPanel.GetObject("txt_type3", UIObject.UIObjectType.Text);
                bt.SetState(2);
                txt.SetDefaultColor(0xffB2B3B5);
            }
            
            //设置信息
            UIText txtName = (UIText)m_uiPanel.GetObject("txt_chip_name", UIObject.UIObjectType.Text);
            txtName.SetVisible(true);
            txtName.SetText(GameCommon.GetQualityColor(pConfig.m_strName, pConfig.m_uQuality));


            string numCount = "";
            RoleItem.CommodityItem pItem = RoleItem.GetPlayerCommodity(pConfig.m_uID);
            if (pItem != null)
            {

                // The colour prefix changes with whether the owned count reaches the compose
                // requirement. For example, 3 owned with 10 needed uses the first prefix and shows
                // 3/10, while 10 owned uses the second.
                numCount = pItem.m_uCount < pItem.m_Config.m_uNeedComposeNum ? "#cff0000" + pItem.m_uCount + "/" + pItem.m_Config.m_uNeedComposeNum : "#c66cd00" + pItem.m_uCount + "/" + pItem.m_Config.m_uNeedComposeNum;
            }
            else
            {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(pConfig.m_uID);
                // With none owned, the text reads 0/needed, or 0/0 if the config lookup fails.
                if (config != null) numCount = "#cff00000/" + config.m_uNeedComposeNum; else numCount = "#cff00000/0";
            }
            

            txtName = (UIText)m_uiPanel.GetObject("txt_chip_num", UIObject.UIObjectType.Text);
            txtName.SetVisible(true);
            txtName.SetText(StringManager.GetString("YONGYOUSHULIANG")+": " + numCount);

            txtName = (UIText)m_uiPanel.GetObject("txt_chip_desc", UIObject.UIObjectType.Text);
            txtName.SetVisible(true);
            txtName.SetText(pConfig.m_strDesc);

            
            

            UIIcon iconpartner = (UIIcon)m_uiPanel.GetObject("icon_chip", UIObject.UIObjectType.Icon);
            iconpartner.SetVisible(true);
            iconpartner.Load(pConfig.m_strIcon, pConfig.m_uQuality, pConfig.m_Type, 0);

            // ShowGetway fills this list, so it must be fetched before ShowGetway runs. An outside
            // call to ShowGetway depends on an earlier ShowInfo having set it.
            m_List = (UIList)m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List);
            
            //show getway
            if (pConfig != null)
            {
                ShowGetway(pConfig);
            }
        }
    }
    internal void ShowGetway(Item.Config config)
    {
        m_config = config;
        // The manager fills the list and returns how many ways it added. When that count is zero,
        // the getway text is shown instead.
        m_wayCount =  ItemGetWayManage.ShowGetway(config, m_List);
        if (m_wayCount < 1)
        {
            m_getWay.SetVisible(true);
        }
        else
        {
            m_getWay.SetVisible(false);
        }
    }
    private UIPanel m_uiPanel = null;
    private uint m_curChipID = 0;
    UIText m_txtContinue = null;
    UIText m_getWay = null;

    bool m_bHeJi = false;

    /// <summary>
    /// Run once when the page closes, and handed on to whichever page a tab opens.
    /// </summary>
    internal UIManager.UICallBackDelegate m_pCallBack = null;
    Item.Config m_config = null;
    UIList m_List = null;
    uint m_wayCount = 0;
}
