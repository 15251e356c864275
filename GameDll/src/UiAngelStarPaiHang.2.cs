/*
 * Ranking panel with three tabs: awards, honors and ranking, each picked by a button that calls
 * showInfoByType. OnCreate looks up every widget and gives up if any is missing; otherwise it sets
 * the labels and callbacks, then opens the award tab. On each switch, showInfoByType clears and
 * hides all four lists, resets the tab buttons, then calls the fill methods for the chosen tab and
 * shows its lists. The award rows come from AngelStarManage.m_AngelStarAwardInfo and the honor
 * rows from m_AngelStarHonorInfo. m_paiHangTipsList is shared by all tabs, each adding a line from
 * its own template index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIAngelStarPaiHang : IGameUI<UIAngelStarPaiHang>
{
    //UI
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIList m_paiHangList = null;
    private UIList m_paiHangTipsList = null;
    private UIList m_rongYuTitleList = null;
    private UIList m_rongYuList = null;
    private UIButton m_awardBtn = null;
    private UIText m_awardText = null;
    private UIButton m_rongYuBtn = null;
    private UIText m_rongYuBtnText = null;
    private UIButton m_paiHang = null;
    private UIText m_paiHangText = null;
    private UIText m_awardsTips = null;

    private UIText m_noSortText = null;

    /// <summary>
    /// Compared in showInfoByType, which returns early when the requested type equals this value.
    /// </summary>
    private UIANGELSTARPAIHANG_TYPE m_show_type = UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_NOMAL;

    /// <summary>
    /// //OnCreate
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiangelstarpaihang.xml");
        // Without a panel every field stays null and nothing is wired.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uianimalspaihang.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_paiHangList = (UIList)m_uiPanel.GetObject("paihangList", UIObject.UIObjectType.List);
        m_paiHangTipsList = (UIList)m_uiPanel.GetObject("otherList", UIObject.UIObjectType.List);
        m_rongYuTitleList = (UIList)m_uiPanel.GetObject("rongyuTitleList", UIObject.UIObjectType.List);
        m_rongYuList = (UIList)m_uiPanel.GetObject("rongyuList", UIObject.UIObjectType.List);

        m_awardBtn = (UIButton)m_uiPanel.GetObject("awardBtn", UIObject.UIObjectType.Button);
        m_rongYuBtn = (UIButton)m_uiPanel.GetObject("rongYuBtn", UIObject.UIObjectType.Button);
        m_paiHang = (UIButton)m_uiPanel.GetObject("paihangBtn", UIObject.UIObjectType.Button);

        m_awardText = (UIText)m_uiPanel.GetObject("awardBtn_text", UIObject.UIObjectType.Text);
        m_rongYuBtnText = (UIText)m_uiPanel.GetObject("rongYuBtn_text", UIObject.UIObjectType.Text);
        m_paiHangText = (UIText)m_uiPanel.GetObject("paihangBtn_text", UIObject.UIObjectType.Text);
        m_awardsTips = (UIText)m_uiPanel.GetObject("awardsTips", UIObject.UIObjectType.Text);

        m_noSortText = (UIText)m_uiPanel.GetObject("nosort", UIObject.UIObjectType.Text);


        // If any widget is missing from the layout, the method stops here, before any callback is
        // set or tab shown, so the panel stays inert.
        if (m_closeUi == null ||
            m_paiHangList == null ||
            m_awardBtn == null ||
            m_rongYuBtn == null ||
            m_paiHang == null ||
            m_awardText == null ||
            m_rongYuBtnText == null ||
            m_paiHangText == null ||
            m_awardsTips == null ||
            m_noSortText == null ||
            m_paiHangTipsList == null ||
            m_rongYuTitleList == null ||
            m_rongYuList == null)
        {
            Debug.Log("ui/uiangelstarpaihang.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
        m_awardText.SetText(StringManager.GetString("ANIMALSINCOMMING_10"));
        m_rongYuBtnText.SetText(StringManager.GetString("INVITATION_1"));
        m_paiHangText.SetText(StringManager.GetString("INVITATION_2"));
        // The tip text and the "no rank" text start hidden; showInfoByType shows the tip per tab.
        m_awardsTips.SetVisible(false);

        m_noSortText.SetText(StringManager.GetString("ARENA_NO_RANK"));
        m_noSortText.SetVisible(false);

        m_awardBtn.m_pCallBack = awardBtnOnClick;
        m_rongYuBtn.m_pCallBack = rongYuOnClick;
        m_paiHang.m_pCallBack = paiHangOnClick;

        // Opens on the award tab.
        showInfoByType(UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_0);
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// OnUpdate
    /// </summary>
    internal override void OnUpdate()
    {

    }

    void OnClickClose()
    {
        Close(false);
    }

    void awardBtnOnClick()
    {
        showInfoByType(UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_0);
    }

    void rongYuOnClick()
    {
        showInfoByType(UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_1);
    }

    void paiHangOnClick()
    {
        showInfoByType(UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_2);
    }

    void showInfoByType(UIANGELSTARPAIHANG_TYPE type)
    {
        if (m_show_type == type) return;
        // Resets all three tab buttons to state 0 and clears every list first, so rows from the
        // previous tab never pile up; the chosen tab's button then gets state 2.
        m_awardBtn.SetState(0);
        m_rongYuBtn.SetState(0);
        m_paiHang.SetState(0);
        m_paiHangList.Clear();
        m_paiHangTipsList.Clear();
        m_rongYuTitleList.Clear();
        m_rongYuList.Clear();

        // Everything is hidden first and the case below shows only its own widgets; a type with no
        // case leaves the panel empty.
        m_paiHangList.SetVisible(false);
        m_paiHangTipsList.SetVisible(false);
        m_rongYuTitleList.SetVisible(false);
        m_rongYuList.SetVisible(false);
        m_awardsTips.SetVisible(false);
        m_noSortText.SetVisible(false);

        switch (type)
        {
            // Award tab: award rows go in m_paiHangList plus one line from template 0 in the
            // shared tips list.
            case UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_0:
                {
                    m_awardBtn.SetState(2);
                    showAwardInfo();
                    showAwardOtherInfo();
                    m_awardsTips.SetVisible(true);
                    m_awardsTips.SetText(StringManager.GetString("INVITATION_3"));

                    m_paiHangList.SetVisible(true);
                    m_paiHangTipsList.SetVisible(true);
                }
                break;
            // Honor tab: a header line, one row per honor entry, and template 1 in the shared tips
            // list.
            case UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_1:
                {
                    m_rongYuBtn.SetState(2);
                    showRongYuTitle();
                    showRongYuInfo();
                    showRongYuOtherInfo();
                    m_paiHangTipsList.SetVisible(true);
                    m_rongYuTitleList.SetVisible(true);
                    m_rongYuList.SetVisible(true);

                    m_awardsTips.SetVisible(true);
                    m_awardsTips.SetText(StringManager.GetString("INVITATION_4"));
                }
                break;
            // Ranking tab: one line from template 1 in m_paiHangList and template 2 in the tips
            // list.
            case UIANGELSTARPAIHANG_TYPE.UIANGELSTARPAIHANG_TYPE_2:
                {
                    m_paiHang.SetState(2);
                    showPaiHangInfo();
                    showPaiHangOtherInfo();
                    m_paiHangList.SetVisible(true);
                    m_paiHangTipsList.SetVisible(true);
                }
                break;
        }
    }

    void showAwardInfo()
    {
        string str = "";
        // The row position depends on the loop index a, not on the number of rows added, so a null
        // entry at index 0 leaves no row with the first rank image.
        for (int a = 0; a < AngelStarManage.m_AngelStarAwardInfo.Count; a++)
        {
            AngelStarAwardInfo awardInfo = AngelStarManage.m_AngelStarAwardInfo[a];
            if (awardInfo == null) continue;
            UIList.Element sumElement = m_paiHangList.AddLine(0, false, true, -1);
            if (sumElement != null)
            {
                UIImage rank_sort = (UIImage)sumElement.m_Collection.GetObject("rank_sort", UIObject.UIObjectType.Image);
                // Only the first three entries get a rank image; later rows hide it and show a
                // range text instead.
                if (a == 0)
                {
                    rank_sort.Load("ys_jinpai", false);
                }
                else if (a == 1)
                {
                    rank_sort.Load("ys_yinpai", false);
                }
                else if (a == 2)
                {
                    rank_sort.Load("ys_tongpai", false);
                }
                else
                {
                    rank_sort.SetVisible(false);

                    // Equal bounds give a single number, e.g. defineid 5 shows as 5. Different
                    // bounds give a range, e.g. 4 and 10 become "4-10", inserted into the
                    // ANIMALSINCOMMING_20 format.
                    if (awardInfo.m_defineid == awardInfo.m_nextdefineid)
                    {
                        str = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), awardInfo.m_defineid);
                    }
                    else
                    {
                        str = awardInfo.m_defineid + "-" + awardInfo.m_nextdefineid;
                        str = string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), str);
                    }
                    UIText title_0 = (UIText)sumElement.m_Collection.GetObject("title_0", UIObject.UIObjectType.Text);
                    if (title_0 != null)
                    {
                        title_0.SetText(str);
                    }
                }
                string enclist = awardInfo.m_enclist;
                // Each ';' part has the form type-index-count, e.g. "1-2001-50" is reward type 1,
                // index 2001, count 50. An empty enclist splits into one empty part.
                string[] iconArrayByItem = enclist.Split(';');

                // Each row has two reward slots; parts beyond the second are not shown.
                for (int b = 0; b < 2; b++)
                {
                    UIIcon icon = (UIIcon)sumElement.m_Collection.GetObject("icon_" + b, UIObject.UIObjectType.Icon);
                    UIText num = (UIText)sumElement.m_Collection.GetObject("num_" + b, UIObject.UIObjectType.Text);
                    if (icon == null || num == null)
                    {

                    }
                    else
                    {
                        // A slot with no matching part is hidden. A part with fewer than three '-'
                        // fields is skipped, leaving the slot as the template drew it.
                        if (b < iconArrayByItem.Length)
                        {
                            string[] str_temp = iconArrayByItem[b].Split('-');
                            if (str_temp.Length < 3) continue;

                            // Convert.ToUInt32 throws on a non-numeric or negative field, which
                            // would abort the whole fill.
                            uint nIndex = System.Convert.ToUInt32(str_temp[1]);
                            uint nCount = System.Convert.ToUInt32(str_temp[2]);
                            uint type = System.Convert.ToUInt32(str_temp[0]);
                            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, nIndex);
                            if (rewardItem != null)
                            {
                                // rewardItem is declared inside the loop, so each icon's lambda
                                // captures its own item.
                                icon.m_pCallBack = () =>
                                {
                                    showAwardsIcon(rewardItem);
                                };
                                icon.LoadItem(rewardItem, true);
                                num.SetText("X" +  GameCommon.changeSmallWan(nCount));
                            }
                        }
                        else
                        {
                            icon.SetVisible(false);
                            num.SetVisible(false);
                        }
                    }
                }
            }
        }
        // Resizes the list once all rows are added.
        m_paiHangList.AdjustSize();
    }

    void showAwardOtherInfo()
    {
        UIList.Element sumElement = m_paiHangTipsList.AddLine(0, false, true, -1);

        if (sumElement != null)
        {
        }
        // The tips list holds one fixed line here, so rolling is turned off.
        m_paiHangTipsList.m_bRollEnable = false;
        m_paiHangTipsList.AdjustSize();
    }

    void showRongYuInfo()
    {
        // Null entries are skipped; every other entry gets one row.
        for (int a = 0; a < AngelStarManage.m_AngelStarHonorInfo.Count; a++)
        {
            AngelStarHonorInfo honorInfo = AngelStarManage.m_AngelStarHonorInfo[a];
            if (honorInfo == null) continue;
            UIList.Element sumElement = m_rongYuList.AddLine(0, false, true, -1);
            if (sumElement != null)
            {
                UIText title = (UIText)sumElement.m_Collection.GetObject("Tips0", UIObject.UIObjectType.Text);
                if (title != null)
                {
                    title.SetText(honorInfo.m_title);
                }
                UIText des = (UIText)sumElement.m_Collection.GetObject("Tips1", UIObject.UIObjectType.Text);
                if (des != null)
                {
                    des.SetText(honorInfo.m_des);
                }
                UIText needrank = (UIText)sumElement.m_Collection.GetObject("Tips2", UIObject.UIObjectType.Text);
                if (needrank != null)
                {
                    string nrankStr = "";
                    // A needrank below 1 shows the localized PINGZHI_1 text instead of a number,
                    // e.g. 0 gives that text and 5 gives "5".
                    if (honorInfo.m_needrank < 1)
                    {
                        nrankStr = StringManager.GetString("PINGZHI_1");
                    }
                    else
                    {
                        nrankStr = honorInfo.m_needrank.ToString();
                    }
                    needrank.SetText(nrankStr);
                }
                UIText needhonor = (UIText)sumElement.m_Collection.GetObject("Tips3", UIObject.UIObjectType.Text);
                if (needhonor != null)
                {
                    string honorStr = "";
                    // Same rule for the honor requirement: below 1 shows the PINGZHI_1 text,
                    // otherwise the number.
                    if (honorInfo.m_needhonor < 1)
                    {
                        honorStr = StringManager.GetString("PINGZHI_1");
                    }
                    else
                    {
                        honorStr = honorInfo.m_needhonor.ToString();
                    }

                    needhonor.SetText(honorStr);
                }
            }
        }
        m_rongYuList.AdjustSize();
    }

    void showRongYuTitle()
    {
        UIList.Element sumElement = m_rongYuTitleList.AddLine(0, false, true, -1);

        if (sumElement != null)
        {
        }
        // A single header line does not need to roll.
        m_rongYuTitleList.m_bRollEnable = false;
        m_rongYuTitleList.AdjustSize();
    }

    void showRongYuOtherInfo()
    {
        // Template 1 in the shared tips list belongs to the honor tab; the award tab uses 0 and
        // the ranking tab uses 2.
        UIList.Element sumElement = m_paiHangTipsList.AddLine(1, false, true, -1);

        if (sumElement != null)
        {
        }
        m_paiHangTipsList.m_bRollEnable = false;
        m_paiHangTipsList.AdjustSize();
    }

    void showPaiHangInfo()
    {
        // The ranking tab adds a line from template 1 to the same list that the award tab fills
        // with template 0 rows.
        UIList.Element sumElement = m_paiHangList.AddLine(1, false, true, -1);
        if (sumElement != null)
        {

        }
        m_paiHangList.AdjustSize();
    }

    void showPaiHangOtherInfo()
    {
        UIList.Element sumElement = m_paiHangTipsList.AddLine(2, false, true, -1);

        if (sumElement != null)
        {
        }
        m_paiHangTipsList.m_bRollEnable = false;
        m_paiHangTipsList.AdjustSize();
    }

    void showAwardsIcon(Item.Config rewardItem)
    {
        // Opens the item info view for the reward captured when the icon was filled.
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }
}
