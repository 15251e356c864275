/*
 * Runs the picker panel that serves both redefine steps, using one list in two modes.
 * SelFromPartner fills the list with owned partners eligible as a source. SelToPartner fills it
 * with quality-5 configs from one camp as targets. Each row stores its PartnerItem or Config in
 * m_UserData. The row's select button reads that back and passes the UUID or ID to the open
 * UIPartnerRedefine, then closes. The four camp buttons reload the target list for their camp and
 * highlight the active tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIPartnerRedefineSel : IGameUI<UIPartnerRedefineSel>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listPartner = null;
    /// <summary>
    /// Set only by SelToPartner. The camp tabs read it to find the source, and the source list uses
    /// it to leave that partner out. It is null until the first SelToPartner call.
    /// </summary>
    private string m_strFromPartnerUUID;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_redefine_sel.xml");
        //-------------------------------------------------------------
        UIButton btnClose = m_uiPanel.GetObject("btn_close", UIObject.UIObjectType.Button) as UIButton;
        if (null != btnClose)
        {
            btnClose.m_pCallBack = OnClickClose;
        }

        m_listPartner = m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List) as UIList;

        // Camp buttons pass bInit false, so switching camps is subject to the level check in
        // ShowToPartner.
        m_uiPanel.SetCallBack("btn_camp1",
            delegate()
            {
                ShowToPartner(1);
            }
        );

        m_uiPanel.SetCallBack("btn_camp2",
          delegate()
          {
              ShowToPartner(2);
          }
        );

        m_uiPanel.SetCallBack("btn_camp3",
          delegate()
          {
              ShowToPartner(3);
          }
        );

        m_uiPanel.SetCallBack("btn_camp4",
          delegate()
          {
              ShowToPartner(4);
          }
        );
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
    #endregion

    #region 回调
    private void OnClickSelFrom()
    {
        // Valid only for rows built by ShowFromPartner, since only those rows wire OnClickSelFrom,
        // and their user data is a PartnerItem.
        RolePartner.PartnerItem pItem = (RolePartner.PartnerItem)m_listPartner.m_pSelectElement.m_UserData;
        if (null != pItem)
        {
            // Forwards only when Instance(false) returns a panel. The picker closes either way
            // once an item was read.
            if (null != IGameUI<UIPartnerRedefine>.Instance(false))
            {
                IGameUI<UIPartnerRedefine>.Instance(false).OnSelFromPartner(pItem.uuid);
            }
            //-------------------------------------
            Close();
        }
    }

    private void OnClickSelTo()
    {
        // Rows built by ShowToPartner hold a Partner.Config, so the cast matches the callback
        // wired there.
        Partner.Config pItem = (Partner.Config)m_listPartner.m_pSelectElement.m_UserData;
        if (null != pItem)
        {
            if (null != IGameUI<UIPartnerRedefine>.Instance(false))
            {
                IGameUI<UIPartnerRedefine>.Instance(false).OnSelToPartner(pItem.m_uID);
            }
            //-------------------------------------
            Close();
        }
    }
    #endregion

    #region
    internal void SelFromPartner()
    {
        ShowFromPartner();
    }

    internal void SelToPartner(string strFromPartnerUUID)
    {
        m_strFromPartnerUUID = strFromPartnerUUID;
        RolePartner.PartnerItem pFromPartner = RolePartner.GetPlayerPartner(m_strFromPartnerUUID);
        if (null != pFromPartner)
        {
            // Opens on the source's own camp. bInit true skips the level check, so this first
            // listing always appears.
            ShowToPartner(pFromPartner.m_Config.m_uCampType, true);
        }
    }
    #endregion

    #region 操作列表
    private void ShowFromPartner()
    {
        // Clears and rebuilds the list, so reopening never stacks duplicate rows.
        m_listPartner.Clear();
        List<RolePartner.PartnerItem> temp=new List<RolePartner.PartnerItem>();
        for (int i = 0; i < RolePartner.m_ListPartners.Count; ++i)
        {
            RolePartner.PartnerItem pCurrPartner = RolePartner.m_ListPartners[i];
            // A partner is eligible only if its quality is 5, its config ID is not 24531, the
            // formation is not using it, and it is not the partner stored by the last SelToPartner
            // call.
            if (pCurrPartner.m_Config.m_uQuality == 5 && pCurrPartner.m_Config.m_uID != 24531 && !FormationManager.IfPartnerOnUse(pCurrPartner.uuid) && m_strFromPartnerUUID != pCurrPartner.uuid)
            {
                temp.Add(pCurrPartner);
            }
        }
        PartnerComparer p = new PartnerComparer();
        // Sorts strongest first before rows are added, so the order on screen is the comparer's
        // order.
        temp.Sort(p);
        for (int i = 0; i < temp.Count; ++i)
        {
            RolePartner.PartnerItem pCurrPartner = temp[i];
            if (null != pCurrPartner)
            {
                UIList.Element pEle = m_listPartner.AddLine(0, false);//addline.step1
                UIIcon icon_partner = pEle.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon) as UIIcon;
                UIText txt_name = pEle.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
                UIText txt_level = pEle.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
                UIText txt_xuemai = pEle.m_Collection.GetObject("txt_xuemai", UIObject.UIObjectType.Text) as UIText;
                UIText txt_guwu = pEle.m_Collection.GetObject("txt_guwu", UIObject.UIObjectType.Text) as UIText;
                UIText txt_job_type = pEle.m_Collection.GetObject("txt_job_type", UIObject.UIObjectType.Text) as UIText;
                UIButton btn_sel = pEle.m_Collection.GetObject("btn_sel", UIObject.UIObjectType.Button) as UIButton;

                icon_partner.LoadItem(pCurrPartner.m_Config);//addline.step2.1
                txt_name.SetText(GameCommon.GetQualityColor(pCurrPartner.GetName(), pCurrPartner.m_Config.m_uQuality));//addline.step2.2
                txt_level.SetText(StringManager.GetString("LEVEL") + ": " + pCurrPartner.m_nLevel);//addline.step2.3
                txt_xuemai.SetText(StringManager.GetString("XUEMAI_WORD") + ": " + pCurrPartner.tmlevel);//addline.step2.4
                txt_guwu.SetText(StringManager.GetString("GUWU_WORD") + ": " + pCurrPartner.jxlevel);//addline.step2.5
                txt_job_type.SetText(GameCommon.GetJobName(pCurrPartner.m_Config.m_uJobType));//addline.step2.5
                btn_sel.m_pCallBack = OnClickSelFrom;//addline.step2.5
                // Source rows never show the special label. Each row keeps its PartnerItem as user
                // data for OnClickSelFrom.
                pEle.m_Collection.SetObjectVisible("txt_special", false);
                //-------------------------------------
                pEle.m_UserData = pCurrPartner;//addline.step3
            }
        }
        //------------------------------------
        m_listPartner.AdjustSize();
        // Recomputes the list size after adding rows, then restarts the list animation from the
        // next game frame.
        m_listPartner.ResetAnim(4000f, GameRoot.m_uGameFrame + 1);
    }

    //根据所选的阵营显示伙伴
    private void ShowToPartner(uint uCamp, bool bInit = false)
    {
        // Switching camps by hand needs role level 90 or more. Below that, it returns before
        // anything changes, including the tab highlight.
        if (!bInit && RoleInfo.m_uLevel < 90)
        {
            TipsManage.ShowTips(StringManager.GetString("GENE_GAIZHAO_CAMP_LIMIT"), 2.0f);
            return;
        }
        // If the source cannot be found, the list is left as it was, but the tab highlight below
        // still moves to uCamp.
        RolePartner.PartnerItem pFromPartner = RolePartner.GetPlayerPartner(m_strFromPartnerUUID);
        if (null != pFromPartner)
        {
            List<Partner.Config> temp = new List<Partner.Config>();
            //---------------------------------------------
            foreach (uint uID in Partner.m_PartnerItem.Keys)
            {
                // The "as" cast skips entries that are not Partner.Config. Rows follow the
                // dictionary's key order and are not sorted.
                Partner.Config pCurrPartner = Partner.m_PartnerItem[uID] as Partner.Config;
                if (null != pCurrPartner && 5 == pCurrPartner.m_uQuality && uCamp == pCurrPartner.m_uCampType)
                {
                    // Skips the source's current config, because redefining a partner into itself
                    // is not offered.
                    if (pCurrPartner.m_uID == pFromPartner.m_Config.m_uID)
                    {
                        continue;
                    }//排除源伙伴
                    temp.Add(pCurrPartner);
                }
            }
            // Clears only after the candidates are gathered, so a failed source lookup keeps the
            // old rows.
            m_listPartner.Clear();
            for (int i=0;i<temp.Count;++i)
            {
                Partner.Config pCurrPartner = temp[i];
                if (null != pCurrPartner)
                {
                    UIList.Element pEle = m_listPartner.AddLine(0, false);//addline.step1
                    UIIcon icon_partner = pEle.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon) as UIIcon;
                    UIText txt_name = pEle.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
                    UIText txt_level = pEle.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
                    UIText txt_xuemai = pEle.m_Collection.GetObject("txt_xuemai", UIObject.UIObjectType.Text) as UIText;
                    UIText txt_guwu = pEle.m_Collection.GetObject("txt_guwu", UIObject.UIObjectType.Text) as UIText;
                    UIText txt_job_type = pEle.m_Collection.GetObject("txt_job_type", UIObject.UIObjectType.Text) as UIText;
                    UIButton btn_sel = pEle.m_Collection.GetObject("btn_sel", UIObject.UIObjectType.Button) as UIButton;

                    icon_partner.LoadItem(pCurrPartner);//addline.step2.1
                    // Builds the name like the target preview in UIPartnerRedefine, using the
                    // source's tplevel for the title and the "+N" suffix.
                    string strName = Partner.GetPartnerChengHao(pFromPartner.tplevel) + pCurrPartner.m_strName;
                    string strTuPo1 = pFromPartner.tplevel > 0 ? "+" + pFromPartner.tplevel : "";
                    strName = strName + strTuPo1;
                    txt_name.SetText(GameCommon.GetQualityColor(strName, pCurrPartner.m_uQuality));//addline.step2.2
                    // Level, xuemai and guwu show the source partner's values, paired with each
                    // target's name, icon and job.
                    txt_level.SetText(StringManager.GetString("LEVEL") + ": " + pFromPartner.m_nLevel);//addline.step2.3
                    txt_xuemai.SetText(StringManager.GetString("XUEMAI_WORD") + ": " + pFromPartner.tmlevel);//addline.step2.4
                    txt_guwu.SetText(StringManager.GetString("GUWU_WORD") + ": " + pFromPartner.jxlevel);//addline.step2.5
                    txt_job_type.SetText(GameCommon.GetJobName(pCurrPartner.m_uJobType));//addline.step2.5
                    btn_sel.m_pCallBack = OnClickSelTo;//addline.step2.5
                    // The special label mirrors m_bSpecial, which also switches CalculateCost to
                    // its 1000 base.
                    pEle.m_Collection.SetObjectVisible("txt_special", pCurrPartner.m_bSpecial);
                    //-------------------------------------
                    pEle.m_UserData = pCurrPartner;//addline.step3
                }
            }
            //------------------------------------
            m_listPartner.AdjustSize();
            m_listPartner.ResetAnim(4000f, GameRoot.m_uGameFrame + 1);
        }
        //------------------------------------
        for (int i=1;i<=4;++i)
        {
            UIButton ok = m_uiPanel.GetObject("btn_camp" + i, UIObject.UIObjectType.Button) as UIButton;
            ok.SetState(i == uCamp ? UIButton.ButtonState.BUTTON_CURRENT : UIButton.ButtonState.BUTTON_NORMAL);
        }
    }
    #endregion

    /// <summary>
    /// 比较器
    /// </summary>
    internal class PartnerComparer : IComparer<RolePartner.PartnerItem>
    {
        /// <summary>
        /// Sorts by tplevel, level, tmlevel and jxlevel, all descending, then by config ID
        /// ascending. Negating CompareTo flips the order: a tplevel of 2 against 1 compares as 1,
        /// becomes -1, and puts a first.
        /// </summary>
        public int Compare(RolePartner.PartnerItem a, RolePartner.PartnerItem b)
        {
            int result = -a.tplevel.CompareTo(b.tplevel);
            if (result == 0)
            {
                result = -a.m_nLevel.CompareTo(b.m_nLevel);
                if (result == 0)
                {
                    result = -a.tmlevel.CompareTo(b.tmlevel);
                    if (result == 0)
                    {
                        result = -a.jxlevel.CompareTo(b.jxlevel);
                        if (result == 0)
                        {
                            // The last tie-breaker is ascending config ID. Partners that share a
                            // config and match on every level compare as 0.
                            result = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                        }
                    }
                }
            }
            return result;
        }
    }
}
