/*
 * Runs the partner main window: a panel with a row of tabs, each opening one sub-window (info,
 * level up, advance, practice, XueMai, GuWu, JiBan, awake) for the selected partner. ShowPartner
 * or ShowTaskAdvance fill the partner list and pick a uuid. UpdatePage then shows the sub-window
 * for m_curPage and refreshes the money bar, red dots and tab look. The tab handlers check the
 * partner's config flags and OpenLimit gates before switching pages. Leaving the XueMai page while
 * its CheckCanLevel is false needs a confirm box first. TurnLeft and TurnRight step through the
 * list, skipping partners that cannot use the current page.
 */
using System.Collections.Generic;
using UnityEngine;

class UIPartnerMain : IGameUI<UIPartnerMain>
{
    /// <summary>
    /// The code only tests these values for equality, never their order; E_NULL is passed to
    /// UpdatePage to mean "keep the current page".
    /// </summary>
    internal enum PageType
    {
        E_NULL = 0,
        E_INFO,			//属性强化
        E_LEVEL_UP,		//提升升级
        E_ADVANCE,      //提升升阶
        E_PRACTICE,     //提升修炼
        E_XUEMAI,
        E_GUWU,         //提升顾悟
        E_JIBAN,        //羁绊
        E_AWAKE,        //觉醒
    }

    protected override void OnCreate()
    {
        // The panel must exist before the SetCallBack and GetObject calls below, which find
        // buttons and texts in it by name; the fields keep those objects for the window's
        // lifetime.
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_main.xml");

        m_uiPanel.SetCallBack("btnclose", OnButtonClose);
        m_uiPanel.SetCallBack("btnshuxing", OnButtonInfomation);
        m_uiPanel.SetCallBack("btnlevelup", OnButtonLevelUp);
        m_uiPanel.SetCallBack("btnssadvanced", OnButtonSSAdvanced);
        m_uiPanel.SetCallBack("btnsspractice", OnButtonSSPractice);
        m_uiPanel.SetCallBack("btnxuemai", OnOpenXueMai);
        m_uiPanel.SetCallBack("btnguwu", OnOpenGuWu);
        m_uiPanel.SetCallBack("btnjiban", OnOpenJiBan);
        m_uiPanel.SetCallBack("btn_awake", OnOpenAwake); 
        m_uiPanel.SetCallBack("btn_home", OnButtonBackMain);

        m_btnInfo = m_uiPanel.GetObject("btnshuxing", UIObject.UIObjectType.Button) as UIButton;
        m_btnLevelup = m_uiPanel.GetObject("btnlevelup", UIObject.UIObjectType.Button) as UIButton;
        m_btnAdvance = m_uiPanel.GetObject("btnssadvanced", UIObject.UIObjectType.Button) as UIButton;
        m_btnPractice = m_uiPanel.GetObject("btnsspractice", UIObject.UIObjectType.Button) as UIButton;
        m_btnXueMai = m_uiPanel.GetObject("btnxuemai", UIObject.UIObjectType.Button) as UIButton;
        m_btnGuWu = m_uiPanel.GetObject("btnguwu", UIObject.UIObjectType.Button) as UIButton;
        m_btnJiBan = m_uiPanel.GetObject("btnjiban", UIObject.UIObjectType.Button) as UIButton;
        m_btnAwake = m_uiPanel.GetObject("btn_awake", UIObject.UIObjectType.Button) as UIButton;

        m_txtInfo = m_uiPanel.GetObject("txtshuxing", UIObject.UIObjectType.Text) as UIText;
        m_txtLevelUp = m_uiPanel.GetObject("txtlevelup", UIObject.UIObjectType.Text) as UIText;
        m_txtAdvance = m_uiPanel.GetObject("txtssadvanced", UIObject.UIObjectType.Text) as UIText;
        m_txtPractice = m_uiPanel.GetObject("txtsspractice", UIObject.UIObjectType.Text) as UIText;
        m_txtXueMai = m_uiPanel.GetObject("txtxuemai", UIObject.UIObjectType.Text) as UIText;
        m_txtGuWu = m_uiPanel.GetObject("txtguwu", UIObject.UIObjectType.Text) as UIText;
        m_txtJiBan = m_uiPanel.GetObject("txtjiban", UIObject.UIObjectType.Text) as UIText;
        m_txtAwake = m_uiPanel.GetObject("txt_awake", UIObject.UIObjectType.Text) as UIText;

        // UpdateTitle rebuilds this same money bar on every page refresh, putting E_YONGJIN in
        // place of E_MONEY on the awake page.
        List<UIMoneyInfoList.MoneyType> showType = new List<UIMoneyInfoList.MoneyType>();
        showType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        showType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        showType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        showType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Instance(true) creates the money bar if needed, and the Instance(false) calls reach that
        // same instance; it is drawn 1000 below this panel's depth.
        IGameUI<UIMoneyInfoList>.Instance(true).SetParentPanel(m_uiPanel);
        IGameUI<UIMoneyInfoList>.Instance(false).ShowMoneyInfo(showType, 200f, 0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetDepth(m_uiPanel.m_fDepth - 1000);
    }

    protected override void OnDestroy()
    {
        // The sub-windows are closed before the panel is destroyed.
        CleatAllPage();
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// If the XueMai page is showing and its window reports CheckCanLevel false, closing waits for
    /// a confirm box; otherwise the window closes at once.
    /// </summary>
    private void OnButtonClose()
    {
        if (m_curPage == PageType.E_XUEMAI && null != IGameUI<UIPartnerXueMai>.Instance(false)
            && !IGameUI<UIPartnerXueMai>.Instance(false).CheckCanLevel())
        {
            // The button order sets the callback indices: 0 is OK and 1 is CANCEL, and each
            // callback acts only on 0.
            string[] btnStrs = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("XUEMAI_MESBOX_TIPS"), btnStrs, CloseXueMaiCallBack);
        }
        else
        {
            IGameUI<UIPartnerMain>.Close();
        }
    }

    /// <summary>
    /// OK in the close confirmation closes this window; cancel leaves it open on XueMai.
    /// </summary>
    private void CloseXueMaiCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            IGameUI<UIPartnerMain>.Close();
        }
    }

    /// <summary>
    /// OK in the home confirmation clears all game UI and shows the main UI; unlike the direct path
    /// in OnButtonBackMain, no guide step is completed here.
    /// </summary>
    private void CloseXueMaiCallBack3(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            GameUIManager.ShowMainUI();
        }
    }

    private void OnButtonBackMain()
    {
        if (m_curPage == PageType.E_XUEMAI && null != IGameUI<UIPartnerXueMai>.Instance(false)
          && !IGameUI<UIPartnerXueMai>.Instance(false).CheckCanLevel())
        {
            string[] btnStrs = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("XUEMAI_MESBOX_TIPS"), btnStrs, CloseXueMaiCallBack3);
        }
        else
        {
            // The guide step is completed only on the path without a confirm box, and before the
            // UI is cleared.
            if (GuideManager.IsCurrentGuide("renwujinjie02"))
            {
                GuideManager.CompleteGuide(61);
                GuideManager.StartGuideList();
            }

            GameUIManager.Clear();
            GameUIManager.ShowMainUI();
        }
    }

    /// <summary>
    /// Returns the uuid selected after the move, which is unchanged when no eligible partner lies
    /// in that direction.
    /// </summary>
    internal string TurnLeft()
    {
        int index = m_nListIndex-1;
        return TurnPartner(index, false);
    }

    internal string TurnRight()
    {
        int index = m_nListIndex + 1;
        return TurnPartner(index, true);
    }

    /// <summary>
    /// Walks recursively in one direction and skips partners that cannot use the current page,
    /// until it finds one or leaves the list bounds. Out of bounds, nothing changes and the current
    /// uuid comes back. Example: list [X with m_strPos "first", B, C] on the level-up page at index
    /// 1; TurnLeft tries 0, skips X, tries -1, and returns B's uuid with index still 1.
    /// </summary>
    private string TurnPartner(int nIndex, bool bRight)
    {
        if (null != m_partnerlist && nIndex >= 0 && nIndex < m_partnerlist.Count)
        {
            if (m_curPage == PageType.E_LEVEL_UP
                && m_partnerlist[nIndex].m_Config.m_strPos == "first")
            {
                if (bRight)
                    return TurnPartner(nIndex + 1, bRight);
                else
                    return TurnPartner(nIndex - 1, bRight);
            }

            // This skip rule matches the GuWu lock rule in UpdateTabState: open-use slot 5 is 0,
            // or the partner's level is below m_limitGuWu's open level.
            if (m_curPage == PageType.E_GUWU
                && (m_partnerlist[nIndex].m_Config.m_nOpenUse[5] == 0 || m_partnerlist[nIndex].m_nLevel < m_limitGuWu.m_nOpenLevel))
            {
                if (bRight)
                    return TurnPartner(nIndex + 1, bRight);
                else
                    return TurnPartner(nIndex - 1, bRight);
            }

            // JiBan accepts a "first" partner or any partner of quality 4 or more; awake below
            // needs quality 5 or more, the same as OnOpenJiBan and OnOpenAwake.
            if (m_curPage == PageType.E_JIBAN
                  && (m_partnerlist[nIndex].m_Config.m_strPos != "first" && m_partnerlist[nIndex].m_Config.m_uQuality < 4))
            {
                if (bRight)
                    return TurnPartner(nIndex + 1, bRight);
                else
                    return TurnPartner(nIndex - 1, bRight);
            }

            if (m_curPage == PageType.E_AWAKE
                && m_partnerlist[nIndex].m_Config.m_uQuality < 5 )
            {
                if (bRight)
                    return TurnPartner(nIndex + 1, bRight);
                else
                    return TurnPartner(nIndex - 1, bRight);
            }

            // The selection changes only for an eligible index; UpdatePage with no argument keeps
            // the page and shows it again for the new partner.
            m_strCurPartnerUUID = m_partnerlist[nIndex].uuid;
            m_nListIndex = nIndex;
            UpdatePage();
        }

        return m_strCurPartnerUUID;
    }

    /// <summary>
    /// OK in a tab-switch confirmation: CheckXueMai stored the target page in the message box's
    /// m_UserData, and it is read back here and opened.
    /// </summary>
    private void CloseXueMaiCallBack2(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            PageType pType = (PageType)IGameUI<UIMessageBox>.Instance(false).m_UserData;
            UpdatePage(pType);
        }
    }

    private void OnButtonInfomation()
    {
        if (CheckXueMai(PageType.E_INFO))
        {
            UpdatePage(PageType.E_INFO);
        }
    }

    private void OnButtonLevelUp()
    {
        // Level up is refused without any tip for the partner whose uuid equals
        // RoleInfo.m_strGuid.
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null!=item &&(item.uuid==RoleInfo.m_strGuid))
        {
            return;
        }

        if (CheckXueMai(PageType.E_LEVEL_UP))
        {
            UpdatePage(PageType.E_LEVEL_UP);
        }
    }

    private void OnButtonSSAdvanced()
    {
        // The config and OpenLimit checks run only when the uuid resolves to a partner; with none
        // found, control falls through to CheckXueMai and the page opens.
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null != item)
        {
            // Open-use slot 2 is the advance flag, the same slot UpdateTabState reads; 0 means
            // this partner lacks the function.
            if (item.m_Config.m_nOpenUse[2] == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"));
                return;
            }

            // A false result ends the handler here without showing a tip.
            bool bLevelOrVip = OpenLimit.TipsLevelOrVipInsufficient(5);
            if (!bLevelOrVip)
            {
                return;
            }
        }

        if (CheckXueMai(PageType.E_ADVANCE))
        {
            UpdatePage(PageType.E_ADVANCE);
        }
    }

    private void OnButtonSSPractice()
    {
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null != item)
        {
            // Slot 3 is the practice flag, gated like advance.
            if (item.m_Config.m_nOpenUse[3] == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"));
                return;
            }

            bool bLevelOrVip = OpenLimit.TipsLevelOrVipInsufficient(7);
            if (!bLevelOrVip)
            {
                return;
            }
        }

        if (CheckXueMai(PageType.E_PRACTICE))
        {
            UpdatePage(PageType.E_PRACTICE);
        }
    }

    private void OnOpenXueMai()
    {
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null != item)
        {
            // Slot 4 is the XueMai flag; this handler switches pages without calling CheckXueMai.
            if (item.m_Config.m_nOpenUse[4] == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"));
                return;
            }

            bool bLevelOrVip = OpenLimit.TipsLevelOrVipInsufficient(22);
            if (!bLevelOrVip)
            {
                return;
            }
        }

        UpdatePage(PageType.E_XUEMAI);
    }

    private void OnOpenGuWu()
    {
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null != item)
        {
            if (item.m_Config.m_nOpenUse[5] == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"));
                return;
            }

            // GuWu is gated on the partner's own m_nLevel against the limit's open level, and the
            // tip shows the required level; with a null limit the check is skipped.
            OpenLimit.LimitItem limit = OpenLimit.GetOpenLimit(26);
            if (null != limit && limit.m_nOpenLevel > item.m_nLevel)
            {
                TipsManage.ShowTips(string.Format(StringManager.GetString("PARTNER_LEVEL_LIMIT"), limit.m_nOpenLevel));
                return;
            }
        }

        if (CheckXueMai(PageType.E_GUWU))
        {
            UpdatePage(PageType.E_GUWU);
        }
    }

    private void OnOpenJiBan()
    {

        // JiBan's OpenLimit gate runs before the partner lookup, so it applies even when no
        // partner resolves.
        bool bLevelOrVip = OpenLimit.TipsLevelOrVipInsufficient(87);
        if (!bLevelOrVip)
        {
            return;
        }

        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null != item)
        {
            if (item.m_Config.m_strPos != "first" && item.m_Config.m_uQuality < 4)
            {
                TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"));
                return;
            }
        }

        if (CheckXueMai(PageType.E_JIBAN))
        {
            UpdatePage(PageType.E_JIBAN);
        }
    }

    private void OnOpenAwake()
    {
        // While guide 84 is current, every press completes it and restarts the guide list, before
        // any gate, so the guide moves on even if the tab is refused below.
        if (GuideManager.GetGuideListID() == 84)
        {
            GuideManager.CompleteGuide(84);
            GuideManager.StartGuideList();
        }

        if(!ModuleManager.GetModuleState(EModule.partnerupcolor))
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_NEWTIP2"));
            return;
        }
       
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (null != item)
        {
            // Below quality 5 the tab is refused; a "first" partner gets its own tip string and
            // any other partner gets the generic one.
            if (item.m_Config.m_uQuality < 5)
            {
                if (item.m_Config.m_strPos == "first")
                    TipsManage.ShowTips(StringManager.GetString("PARTNER_ZHUJUE_JUEXING"));
                else
                    TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"));
                return;
            }
        }

        // Here the OpenLimit gate comes after the quality check, the reverse of the order in
        // OnOpenJiBan.
        bool bLevelOrVip = OpenLimit.TipsLevelOrVipInsufficient(92);
        if (!bLevelOrVip)
        {
            return;
        }

        if (CheckXueMai(PageType.E_AWAKE))
        {
            UpdatePage(PageType.E_AWAKE);
        }
    }

    /// <summary>
    /// Returns true when the page switch can go ahead. It returns false when XueMai is current and
    /// CheckCanLevel is false. The target page is then saved in the box's m_UserData right after it
    /// opens, and CloseXueMaiCallBack2 reads it back. Every tab handler except OnOpenXueMai calls
    /// this.
    /// </summary>
    private bool CheckXueMai(PageType pType)
    {
        if (m_curPage == PageType.E_XUEMAI && null != IGameUI<UIPartnerXueMai>.Instance(false)
                  && !IGameUI<UIPartnerXueMai>.Instance(false).CheckCanLevel())
        {
            string[] btnStrs = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("XUEMAI_MESBOX_TIPS"), btnStrs,CloseXueMaiCallBack2);
            IGameUI<UIMessageBox>.Instance(false).m_UserData = pType;
            return false;
        }
        return true;
    }

    internal void ShowPartner(List<RolePartner.PartnerItem> listPartner, string uuid,PageType pageType = PageType.E_INFO)
    {
        // The caller's list is copied into the member list, so a later RemoveInvalidPartner leaves
        // the caller's list alone; a null list gives an empty one.
        m_partnerlist.Clear();
        if (null != listPartner)
            m_partnerlist.AddRange(listPartner);
        m_strCurPartnerUUID = uuid;
        // A uuid that is not in the list gives -1.
        m_nListIndex = GetCurListIndex(m_strCurPartnerUUID);
        UpdatePage(pageType);
    }

    /// <summary>
    /// Fills the list with the partners in the formation's partner slots, in formation order, and
    /// selects the one with the lowest tplevel. The strict &gt; keeps the first of a tie: tplevels
    /// 3, 1, 1 select the second. With no partners the uuid stays "" and the index is -1.
    /// </summary>
    internal void ShowTaskAdvance()
    {
        m_strCurPartnerUUID = "";
        m_partnerlist.Clear();
        uint mintplevel = uint.MaxValue;

        for (int i=0; i<FormationManager.m_FormationDataList.Count; ++i)
        {
            string item = FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner);
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(item);
            if (null != partner)
                m_partnerlist.Add(partner);

            if (null != partner && mintplevel > partner.tplevel)
            {
                mintplevel = partner.tplevel;             
                m_strCurPartnerUUID = item;
            }
        }

        m_nListIndex = GetCurListIndex(m_strCurPartnerUUID);
        UpdatePage(PageType.E_ADVANCE);
        // The guide list starts only after the advance page is shown.
        GuideManager.StartGuideList(61);       
    }

    /// <summary>
    /// E_NULL keeps m_curPage. The list is pruned first, then the index is found again from the
    /// uuid, not taken from m_nListIndex, and the arrow flags come from it. Example: 3 partners,
    /// curIndex 2, so bCanLeft is true and bCanRight is false.
    /// </summary>
    internal void UpdatePage(PageType type=PageType.E_NULL)
    {
        if (type != PageType.E_NULL)
        {
            m_curPage = type;
        }
        RemoveInvalidPartner();
        int curIndex = GetCurListIndex(m_strCurPartnerUUID);
        bool bCanLeft = curIndex > 0;
        bool bCanRight = curIndex < m_partnerlist.Count - 1;

        if (m_curPage == PageType.E_INFO)
        {
            // The other sub-windows close only when the target is not open yet, so showing the
            // same page again reuses its window.
            if (null == IGameUI<UIPartnerInformation>.Instance(false))
                CleatAllPage();
            IGameUI<UIPartnerInformation>.Instance(true).ShowPartner(m_strCurPartnerUUID,bCanLeft,bCanRight);
        }
        else if (m_curPage == PageType.E_LEVEL_UP)
        {
            if (null == IGameUI<UIPartnerLevelUp>.Instance(false))
                CleatAllPage();
            // On this page index 0 is never reachable by turning left, so curIndex 1 also gives
            // bCanLeft false.
            if (bCanLeft)
                bCanLeft = curIndex > 1;   //达到开放等级后，上阵主角也不会开启升级功能，但是会被索引到1号位上阵伙伴
            IGameUI<UIPartnerLevelUp>.Instance(true).ShowPartner(m_strCurPartnerUUID, bCanLeft, bCanRight);
        }
        else if (m_curPage == PageType.E_ADVANCE)
        {
            if (null == IGameUI<UIPartnerAdvanced>.Instance(false))
                CleatAllPage();
            // The advance and practice pages get no arrow flags.
            IGameUI<UIPartnerAdvanced>.Instance(true).ShowPartner(m_strCurPartnerUUID);
        }
        else if (m_curPage == PageType.E_PRACTICE)
        {
            if (null == IGameUI<UIPartnerPractice>.Instance(false))
                CleatAllPage();
            IGameUI<UIPartnerPractice>.Instance(true).ShowPartner(m_strCurPartnerUUID);
        }
        else if (m_curPage == PageType.E_XUEMAI)
        {
            if (null == IGameUI<UIPartnerXueMai>.Instance(false))
                CleatAllPage();
            IGameUI<UIPartnerXueMai>.Instance(true).ShowPartner(m_strCurPartnerUUID, bCanLeft, bCanRight);
        }
        else if (m_curPage == PageType.E_GUWU)
        {
            if (null == IGameUI<UIPartnerGuWu>.Instance(false))
                CleatAllPage();
            IGameUI<UIPartnerGuWu>.Instance(true).ShowPartner(m_strCurPartnerUUID, bCanLeft, bCanRight);
        }
        else if (m_curPage == PageType.E_JIBAN)
        {
            if (null == IGameUI<UIPartnerJiBan>.Instance(false))
                CleatAllPage();
            IGameUI<UIPartnerJiBan>.Instance(true).ShowPartner(m_strCurPartnerUUID, bCanLeft, bCanRight);
        }
        else if (m_curPage == PageType.E_AWAKE)
        {
            if (null == IGameUI<UIPartnerAwake>.Instance(false))
                CleatAllPage();
            IGameUI<UIPartnerAwake>.Instance(true).ShowPartner(m_strCurPartnerUUID, bCanLeft, bCanRight);
        }
        // Title, red dots and tab states are refreshed on every call, in this order.
        UpdateTitle();
        UpdateRedPoint();
        UpdateTabState();
    }

    private void CleatAllPage()
    {
        // All eight sub-windows are closed with the same false argument, whichever one is open.
        IGameUI<UIPartnerInformation>.Close(false);
        IGameUI<UIPartnerLevelUp>.Close(false);
        IGameUI<UIPartnerAdvanced>.Close(false);
        IGameUI<UIPartnerPractice>.Close(false);
        IGameUI<UIPartnerXueMai>.Close(false);
        IGameUI<UIPartnerGuWu>.Close(false);
        IGameUI<UIPartnerJiBan>.Close(false);
        IGameUI<UIPartnerAwake>.Close(false);
    }

    private void UpdateTitle()
    {
        // This matches the list built in OnCreate except for the third entry on the awake page.
        List<UIMoneyInfoList.MoneyType> showType = new List<UIMoneyInfoList.MoneyType>();
        showType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        showType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        if (m_curPage == PageType.E_AWAKE)
            showType.Add(UIMoneyInfoList.MoneyType.E_YONGJIN);
        else
            showType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        showType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance(true).SetParentPanel(m_uiPanel);
        IGameUI<UIMoneyInfoList>.Instance(false).ShowMoneyInfo(showType, 200f, 0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetDepth(m_uiPanel.m_fDepth - 1000);
    }

    internal void UpdateRedPoint()
    {
        // Each red dot follows a FormationManager check for the current partner only.
        m_uiPanel.SetObjectVisible("image_reddot_levelup", FormationManager.CheckCanLevelUp(m_strCurPartnerUUID));
        m_uiPanel.SetObjectVisible("image_reddot_advance", FormationManager.CheckCanAdvance(m_strCurPartnerUUID));
        m_uiPanel.SetObjectVisible("image_reddot_guwu", FormationManager.CheckCanGuWu(m_strCurPartnerUUID));
        m_uiPanel.SetObjectVisible("image_reddot_jiban", FormationManager.CheckCanJiBan(m_strCurPartnerUUID));
        m_uiPanel.SetObjectVisible("image_reddot_awake", FormationManager.CheckCanAwake(m_strCurPartnerUUID));
    }
    
    internal void UpdateTabState()
    {
        // With no partner for the current uuid nothing is updated, and the tabs keep their
        // previous look.
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);

        if (null != item)
        {
            // A tab counts as usable when the partner's open-use flag is 1 and the gate is open;
            // usable text gets the first color and anything else the second.
            bool bLevelUp = (item.m_Config.m_nOpenUse[1] == 1 && OpenLimit.GetOpen(3));
            m_txtLevelUp.SetDefaultColor(bLevelUp ? 0xFFFFF5DB : 0xFFA7A7A7);

            bool bAdvance = (item.m_Config.m_nOpenUse[2] == 1 && OpenLimit.GetOpen(5));
            m_txtAdvance.SetDefaultColor(bAdvance ? 0xFFFFF5DB : 0xFFA7A7A7);

            bool bPractice = (item.m_Config.m_nOpenUse[3] == 1 && OpenLimit.GetOpen(7));
            m_txtPractice.SetDefaultColor(bPractice ? 0xFFFFF5DB : 0xFFA7A7A7);
            
            bool bXueMai = (item.m_Config.m_nOpenUse[4] == 1 && OpenLimit.GetOpen(22));
            m_txtXueMai.SetDefaultColor(bXueMai ? 0xFFFFF5DB : 0xFFA7A7A7);

            bool bGuWu = (item.m_Config.m_nOpenUse[5] == 1 && item.m_nLevel >= m_limitGuWu.m_nOpenLevel);
            m_txtGuWu.SetDefaultColor(bGuWu ? 0xFFFFF5DB : 0xFFA7A7A7);

            bool bHeroOrHighQuality = item.m_Config.m_strPos == "first" || item.m_Config.m_uQuality >= 4;
            bool bJiBan = OpenLimit.GetOpen(87);
            m_txtJiBan.SetDefaultColor(bHeroOrHighQuality && bJiBan ? 0xFFFFF5DB : 0xFFA7A7A7);

            bool bAwake = (item.m_Config.m_uQuality >= 5 && OpenLimit.GetOpen(92) && ModuleManager.GetModuleState(EModule.partnerupcolor));
            m_txtAwake.SetDefaultColor(bAwake ? 0xFFFFF5DB : 0xFFA7A7A7);

            // A lock icon shows when the partner has the function but the gate is closed. A
            // partner without the function gets the second text color and no lock. Example: slot 1
            // is 1 and GetOpen(3) is false, so the level-up text uses the second color and
            // suo_levelup shows.
            m_uiPanel.SetObjectVisible("suo_levelup", item.m_Config.m_nOpenUse[1] == 1 && !OpenLimit.GetOpen(3));
            m_uiPanel.SetObjectVisible("suo_advance", item.m_Config.m_nOpenUse[2] == 1 && !OpenLimit.GetOpen(5));
            m_uiPanel.SetObjectVisible("suo_practice", item.m_Config.m_nOpenUse[3] == 1 && !OpenLimit.GetOpen(7));
            m_uiPanel.SetObjectVisible("suo_xuemai", item.m_Config.m_nOpenUse[4] == 1 && !OpenLimit.GetOpen(22));
            m_uiPanel.SetObjectVisible("suo_guwu", item.m_Config.m_nOpenUse[5] == 1 && item.m_nLevel < m_limitGuWu.m_nOpenLevel);
            m_uiPanel.SetObjectVisible("suo_jiban", bHeroOrHighQuality && !bJiBan);
            m_uiPanel.SetObjectVisible("suo_awake", item.m_Config.m_uQuality >= 5 && !OpenLimit.GetOpen(92));

            // Only the level-up button has its render slot 2 swapped, selected or not.
            if (m_curPage == PageType.E_LEVEL_UP)
                m_btnLevelup.m_pRender[2] = UIManager.GetRenderConfig("im_xuanzhong1");
            else
                m_btnLevelup.m_pRender[2] = UIManager.GetRenderConfig("im_weixuanzhong1");


             m_btnInfo.SetState(m_curPage == PageType.E_INFO ? 2 : 0);
             // The level-up button also goes to state 2 when it is not usable; the other buttons
             // take state 2 only when their page is current.
             m_btnLevelup.SetState((m_curPage == PageType.E_LEVEL_UP || !bLevelUp) ? 2 : 0);

             m_btnAdvance.SetState(m_curPage == PageType.E_ADVANCE ? 2 : 0);
             m_btnPractice.SetState(m_curPage == PageType.E_PRACTICE ? 2 : 0);
             m_btnXueMai.SetState(m_curPage == PageType.E_XUEMAI ? 2 : 0);
             m_btnGuWu.SetState(m_curPage == PageType.E_GUWU ? 2 : 0);
             m_btnJiBan.SetState(m_curPage == PageType.E_JIBAN ? 2 : 0);
             m_btnAwake.SetState(m_curPage == PageType.E_AWAKE ? 2 : 0);
            

           

            // The current tab's text is drawn at size 42 and the others at 32.
            m_txtInfo.SetFontSize(m_curPage == PageType.E_INFO ? 42u : 32u);
            m_txtLevelUp.SetFontSize(m_curPage == PageType.E_LEVEL_UP ? 42u : 32u);
            m_txtAdvance.SetFontSize(m_curPage == PageType.E_ADVANCE ? 42u : 32u);
            m_txtPractice.SetFontSize(m_curPage == PageType.E_PRACTICE ? 42u : 32u);
            m_txtXueMai.SetFontSize(m_curPage == PageType.E_XUEMAI ? 42u : 32u);
            m_txtGuWu.SetFontSize(m_curPage == PageType.E_GUWU ? 42u : 32u);
            m_txtJiBan.SetFontSize(m_curPage == PageType.E_JIBAN ? 42u : 32u);
            m_txtAwake.SetFontSize(m_curPage == PageType.E_AWAKE ? 42u : 32u);
        }
    }

    /// <summary>
    /// Returns the first match, or -1 when the uuid is absent, including for an empty uuid.
    /// </summary>
    private int GetCurListIndex(string uuid)
    {
        for (int i = 0; i < m_partnerlist.Count; ++i )
        {
            if (m_partnerlist[i].uuid == uuid)
            {
                return i;
            }
        }
        return -1;
    }

    internal void RemoveInvalidPartner()
    {
        // Walking backwards keeps RemoveAt from shifting entries that have not been checked yet.
        for (int i = m_partnerlist.Count - 1; i >= 0; --i )
        {
            if (null == RolePartner.GetPlayerPartner(m_partnerlist[i].uuid))
            {
                m_partnerlist.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns the member list itself, so a caller's changes affect navigation here.
    /// </summary>
    internal List<RolePartner.PartnerItem> GetCurPartnerList()
    {
        return m_partnerlist;
    }

    internal string GetCurPartnerUUID()
    {
        return m_strCurPartnerUUID;
    }

    internal PageType GetCurPageType()
    {
        return m_curPage;
    }

    /// <summary>
    /// Does nothing while m_uiPanel is null.
    /// </summary>
    internal void HoldMain(bool bHold)
    {
        if (null != m_uiPanel)
        {
            m_uiPanel.m_bHoldPanelMessage = bHold;
        }
    }

    //界面窗口
    private UIPanel m_uiPanel = null;

    //二级导航按钮与名字
    private UIButton m_btnInfo = null;
    private UIButton m_btnLevelup = null;
    private UIButton m_btnAdvance = null;
    private UIButton m_btnPractice = null;
    private UIButton m_btnXueMai = null;
    private UIButton m_btnGuWu = null;
    private UIButton m_btnJiBan = null;
    private UIButton m_btnAwake = null;

    private UIText m_txtInfo = null;
    private UIText m_txtLevelUp = null;
    private UIText m_txtAdvance = null;
    private UIText m_txtPractice = null;
    private UIText m_txtXueMai = null;
    private UIText m_txtGuWu = null;
    private UIText m_txtJiBan = null;
    private UIText m_txtAwake = null;
  
   
    //类成员变量
    private string m_strCurPartnerUUID = "";
    /// <summary>
    /// This is the position TurnLeft and TurnRight start from; ShowPartner, ShowTaskAdvance and
    /// TurnPartner set it, while UpdatePage finds its own index from the uuid.
    /// </summary>
    private int m_nListIndex = -1;
    private List<RolePartner.PartnerItem> m_partnerlist = new List<RolePartner.PartnerItem>();
    private PageType m_curPage = PageType.E_INFO;

    /// <summary>
    /// Looked up once when this object is built; TurnPartner and UpdateTabState compare partner
    /// levels with its m_nOpenLevel.
    /// </summary>
    private OpenLimit.LimitItem m_limitGuWu = OpenLimit.GetOpenLimit(26);
}
