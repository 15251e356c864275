/*
 * Builds and runs a title panel. OnCreate loads the panel layout, finds its close button, lists
 * and tips text, attaches a money bar and asks TitleManager for progress data. RefreshPanel,
 * called from outside this class, then rebuilds the used-title row, the collapsible all-titles
 * list and the ChengJiu icon grid with its summed attribute list. TitleManager.m_titleData is the
 * shared source: each key maps to a list of TitleInfo, and the first entry's m_zanKai flag records
 * whether that group is expanded. OnTitleClick and showCommodityItem change that flag before
 * CreateAllTitle rebuilds the rows, while OnUpdate rewrites countdown text once a second.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Reached through the IGameUI&lt;UITitle&gt; singleton. The four list fields are internal, so
/// other code in the assembly can read them directly.
/// </summary>
class UITitle : IGameUI<UITitle>
{
    /// <summary>
    /// Loads the layout and wires the controls. If the panel or any required control is missing, it
    /// logs and returns before the close callback, the money bar and the progress request are set
    /// up.
    /// </summary>
    protected override void OnCreate()
    {
		m_uiPanel = UIManager.CreatePanel("ui/uititle.xml");

		if (m_uiPanel == null)
		{	
			Debug.Log("ui/uititle.xml is error");
			return;
		}

		// Controls are looked up by name and object type, so these names must match the layout
		// file. The check below treats any null result as a broken layout.
		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_OwnTitleList = (UIList)m_uiPanel.GetObject("owenTitleList", UIObject.UIObjectType.List);
        m_AllTitleList = (UIList)m_uiPanel.GetObject("alltitleList", UIObject.UIObjectType.List);
        m_ChengJiuTitleList = (UIList)m_uiPanel.GetObject("chengjiuTitleList", UIObject.UIObjectType.List);
        m_tipsShuXing = (UIText)m_uiPanel.GetObject("shuxingTips", UIObject.UIObjectType.Text);
        m_ChengJiuTitleShuXingList = (UIList)m_uiPanel.GetObject("chengjiuTitleShuXingList", UIObject.UIObjectType.List);

		

		if(m_closeUi == null || m_OwnTitleList == null || m_AllTitleList == null 
           || m_ChengJiuTitleList == null || m_tipsShuXing == null || m_ChengJiuTitleShuXingList == null)
		{
			Debug.Log("ui/uititle.xml is error");
			return;
		}
		m_closeUi.m_pCallBack = OnClickClose;

        // The order of the Add calls is the order of the types handed to the money bar. The bar is
        // shown first and then parented to this panel through SetParentPanel.
        List<UIMoneyInfoList.MoneyType> listType = new List<UIMoneyInfoList.MoneyType>(); 
        		
		listType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
		listType.Add(UIMoneyInfoList.MoneyType.E_ZDL);

		listType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		listType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

		IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(listType,250,-5);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        // The flag is set before the progress request. GetTitlePanelJinDu is called on every open,
        // so progress data is requested again each time the panel is created.
        TitleManager.m_redTips = true;

        TitleManager.GetTitlePanelJinDu();
    }

    /// <summary>
    /// Releases the panel built in OnCreate.
    /// </summary>
    protected override void OnDestroy() 
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Adds up frame time and refreshes countdowns once a full second has built up.
    /// </summary>
    internal override void OnUpdate()
    {
        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime >= 1.0f)
        {
            // Subtracting one second instead of zeroing keeps the leftover fraction. For example,
            // 0.98 + 0.05 = 1.03 triggers a refresh and leaves 0.03. A single 2.5 s frame leaves
            // 1.5, so the next frame refreshes again.
            m_addTime--;
            RefreshOwnTime();
            RefreshAllTime();
        }
    } 

    /// <summary>
    /// Walks every row of the all-titles list, group header rows included. Headers never get
    /// m_UserData in CreateAllTitle, so RefreshCellByData returns early for them and only title
    /// rows are rewritten.
    /// </summary>
    void RefreshAllTime()
    {
        if (m_AllTitleList.m_ListElement.Count > 0)
        {
            for (int i = 0; i < m_AllTitleList.m_ListElement.Count; i++)
            {
                UIList.Element element = m_AllTitleList.m_ListElement[i];
                if (element != null)
                {
                    RefreshCellByData(element);
                }
            }
        }
    }

    /// <summary>
    /// CreateOwnTitle adds exactly one line, so only element 0 is touched. The text is rebuilt from
    /// the currently used title ID. If no title is used, getTitleInfoById is expected to return
    /// null and nothing changes.
    /// </summary>
    void RefreshOwnTime()
    {
        if (m_OwnTitleList.m_ListElement.Count > 0)
        {
            UIList.Element element = m_OwnTitleList.m_ListElement[0];
            UIText time = (UIText)(element.m_Collection.GetObject("time", (int)UIObject.UIObjectType.Text));
            TitleInfo titleInfo = TitleManager.getTitleInfoById(TitleManager.m_UesedTitleID);
            if(titleInfo != null)
            {
                TitleStateData stateInfo = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                if(stateInfo != null)
                {
                    string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                    // Shared countdown rule: the default text is TITLECHENGHAO_4; a positive
                    // remainder is formatted by ChangeTime; otherwise an end time below 1 shows
                    // TITLECHENGHAO_15. For example, an end time of 1000 with the server at 400
                    // gives 600 seconds, which ChangeTime renders as 0 hours 10 minutes 0 seconds.
                    // A past, non-zero end time keeps the default text.
                    if ((int)stateInfo.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                    {
                        timeStr = ChangeTime((int)stateInfo.UseEndTime - (int)RoleInfo.getServerTimeNow());
                    }
                    else if ((int)stateInfo.UseEndTime < 1)
                    {
                        timeStr = StringManager.GetString("TITLECHENGHAO_15");
                    }
                    time.SetText(GameCommon.GetQualityColor(2) + timeStr);
                }
            }
        }
    }

    /// <summary>
    /// Closes this panel first, then asks GameUIManager to step back.
    /// </summary>
    void OnClickClose()
    {
        IGameUI<UITitle>.Close(false);
        GameUIManager.skipBackExcludeMain();
    }

	/// <summary>
	/// Handles the use and get buttons. The TitleInfo comes from the clicked control's m_UserData,
	/// which CreateAllCellByKey sets. The state is the value captured when the row was built, not
	/// re-read at click time, so it only changes when the list is rebuilt. Only states 2, 3 and 4
	/// act.
	/// </summary>
	void getBtnOnClick(int state)
	{
        TitleInfo titleInfo = (TitleInfo)UIManager.m_pSender.m_UserData;

        if (titleInfo != null)
		{
            switch (state)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    // State 2 sends a USE request for the title's defined ID.
                    TitleManager.getTitleOperate(TITLEOPERATETYPE.USE, titleInfo.m_defiendId);
                    break;
                case 3:
                    // State 3 hands the title to the UITitleActive panel.
                    IGameUI<UITitleActive>.Instance().showTitle(titleInfo);
                    break;
                case 4:
                    // m_limitTime holds a start and an end date separated by ';'. With fewer than
                    // two parts the click does nothing, and DateTime.Parse throws on text it
                    // cannot parse.
                    string[] timeArr = titleInfo.m_limitTime.Split(';');
                    if (timeArr.Length < 2)
                    {
                        return;
                    }
                    DateTime startTime = DateTime.Parse(timeArr[0]);
                    DateTime endTime = DateTime.Parse(timeArr[1]);

                    DateTime dtNow = RoleInfo.getServerDateTimeNow();
                    // Both comparisons are strict, so a click exactly at the start or end time
                    // falls outside the window and shows the TITLECHENGHAO_12 tip. Inside the
                    // window the commodity config opens the ItemGetWay panel; a null config does
                    // nothing.
                    int beginResult = DateTime.Compare(startTime, dtNow);
                    int endResult = DateTime.Compare(dtNow, endTime);
                    if (beginResult < 0 && endResult < 0)
                    {
                        Item.Config config = ItemCommodity.GetCommodity(titleInfo.m_commodityID);
                        if (config != null)
                        {
                            IGameUI<ItemGetWay>.Instance().ShowGetway(config);
                        }
                    }
                    else
                    {
                        TipsManage.ShowTips(StringManager.GetString("TITLECHENGHAO_12"), 2, false);
                    }
                    break;
                case 5:
                    break;
                case 6:
                    break;
                default:
                    break;
            }
        }
	}

    /// <summary>
    /// Formats a number of seconds, taking its absolute value first. A whole day or more shows only
    /// whole days: 90061 seconds gives 1 day. Otherwise it shows hours, minutes and seconds: 3725
    /// seconds gives 1 hour, 2 minutes and 5 seconds. Here h is the total number of hours, which is
    /// below 24 whenever it is shown.
    /// </summary>
    string ChangeTime(int timeNum)
    {
        timeNum = Math.Abs(timeNum);
        string timeStr = "";
        int day = (timeNum / 3600) / 24;
        int h = timeNum / 3600;
        int m = (timeNum % 3600) / 60;
        int s = (timeNum % 60);
        if (day > 0)
        {
            timeStr = day.ToString() + StringManager.GetString("TIME_DAY");
        }
        else
        {
            timeStr = h.ToString() + StringManager.GetString("TIME_HOUR")
            + m.ToString() + StringManager.GetString("TIME_MINUTE")
            + s.ToString() + StringManager.GetString("TIME_SECOND");
        }
        return timeStr;
    }

    /// <summary>
    /// Opens the UITitleGetWay panel with the clicked control's TitleInfo and the state captured
    /// when the row was built.
    /// </summary>
    void getBtnGetWayOnClick(int state)
    {
        TitleInfo titleInfo = (TitleInfo)UIManager.m_pSender.m_UserData;
        if (titleInfo != null)
        {
            IGameUI<UITitleGetWay>.Instance().showTitle(titleInfo, state);
        }
    }

    /// <summary>
    /// Finds the title group whose entries include the item's commodity ID, expands that group,
    /// collapses the others, rebuilds the list and scrolls toward the group. If nothing matches, no
    /// flags change and the computed offset stays 0.
    /// </summary>
    internal void showCommodityItem(RoleItem.CommodityItem item)
    {
        bool firstFind = false;
        int listDisY = 70;
        int oneNameDisY = 180;
        float sliderValue = 0;
        float subValue = 0;
        bool allTitleFind = false;
        // The keys are copied into an ArrayList and walked in the same order CreateAllTitle uses,
        // so the offset built here counts the header rows that sit above the target in the rebuilt
        // list.
        ArrayList allKey = new ArrayList(TitleManager.m_titleData.Keys);
        foreach (int single in allKey)
        {
            List<TitleInfo> list = (List<TitleInfo>)TitleManager.m_titleData[single];
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].m_commodityID == item.m_Config.m_uID)
                    {
                        allTitleFind = true;
                        // Every group's flag is cleared as it is reached. Groups before the match
                        // then add listDisY (70) each, and the matched group adds another 70. For
                        // a match in the third key, the offset is 70 + 70 + 70 = 210.
                        ArrayList allKeyNull = new ArrayList(TitleManager.m_titleData.Keys);
                        foreach (int singleNull in allKeyNull)
                        {
                            List<TitleInfo> listNull = (List<TitleInfo>)TitleManager.m_titleData[singleNull];
                            if (listNull != null && listNull.Count > 0)
                            {
                                listNull[0].m_zanKai = false;
                                if (singleNull == single)
                                {
                                    for (int j = 0; j < listNull.Count; j++)
                                    {
                                        if (list[i].m_commodityID == item.m_Config.m_uID)
                                        {
                                            firstFind = true;
                                            listNull[0].m_zanKai = true;
                                            sliderValue += listDisY;
                                            break;
                                        }
                                        if (firstFind == false)
                                        {
                                            subValue += oneNameDisY;
                                        }
                                    }
                                }
                                else
                                {
                                    if (listNull[0].m_zanKai == false)
                                    {
                                        if (firstFind == false)
                                        {
                                            sliderValue += listDisY;
                                        }
                                    }
                                }
                            }
                        }
                        // Stops after the first match. The check below then ends the outer loop
                        // too, so a commodity listed in several groups only expands the first one
                        // found.
                        break;
                    }

                }
                if (allTitleFind == true)
                {
                    break;
                }
            }
        }

        sliderValue += subValue;

        // The rebuild comes before the scroll, because the clamp below needs the new
        // m_fElementSize.
        CreateAllTitle();

        // Clamps the offset so that offset plus m_fListSize never goes past m_fElementSize. For
        // example, with element size 1000, list size 400 and offset 700, the sum is 1100, so the
        // slider goes to 600. If the content is no larger than the list, the slider is left as
        // CreateAllTitle restored it.
        int listY = (int)m_AllTitleList.m_fListSize;
        if (sliderValue + listY <= m_AllTitleList.m_fElementSize)
        {
            m_AllTitleList.m_Scroll.SetSlider(sliderValue, 0f, false);
        }
        else
        {
            if (m_AllTitleList.m_fElementSize - listY > 0)
            {
                m_AllTitleList.m_Scroll.SetSlider(m_AllTitleList.m_fElementSize - listY, 0f, false);
            } 
        }
    }

    /// <summary>
    /// Rebuilds the single used-title row from template 0, with scrolling turned off. With a used
    /// title it fills the icon, name, attributes and countdown and hides the empty tip; without one
    /// it blanks the texts and shows the tip.
    /// </summary>
    void CreateOwnTitle()
    {
        m_OwnTitleList.Clear();
        m_OwnTitleList.m_bRollEnable = false;
        UIList.Element element = m_OwnTitleList.AddLine(0, false, true, -1);
        if (element != null)
        {
            UIText shuxingText = (UIText)(element.m_Collection.GetObject("shuxingdes", (int)UIObject.UIObjectType.Text));
            UIImage imgIcon = (UIImage)(element.m_Collection.GetObject("imgitemicon", (int)UIObject.UIObjectType.Image));
            UIText titleText = (UIText)(element.m_Collection.GetObject("gettitle", (int)UIObject.UIObjectType.Text));
            UIText time  = (UIText)(element.m_Collection.GetObject("time", (int)UIObject.UIObjectType.Text));
            UIText tips = (UIText)(element.m_Collection.GetObject("nothingtips", (int)UIObject.UIObjectType.Text));
            UIText timeTips = (UIText)(element.m_Collection.GetObject("timeTips", (int)UIObject.UIObjectType.Text));
            TitleInfo tempInfo = TitleManager.getTitleInfoById(TitleManager.m_UesedTitleID);
            if(tempInfo != null)
            {
                shuxingText.SetText(tempInfo.m_propertyTitle);
                titleText.SetText(GameCommon.GetQualityColor(tempInfo.m_color) + tempInfo.m_describe);
                imgIcon.Load(tempInfo.m_Icon);
                imgIcon.SetVisible(true);
                tips.SetVisible(false);
                timeTips.SetVisible(true);
                TitleStateData stateInfo = TitleManager.getOwnTitleInfo(tempInfo.m_defiendId);
                if (stateInfo != null)
                {
                    string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                    if ((int)stateInfo.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                    {
                        timeStr = ChangeTime((int)stateInfo.UseEndTime - (int)RoleInfo.getServerTimeNow());
                    }
                    else if ((int)stateInfo.UseEndTime < 1)
                    {
                        timeStr = StringManager.GetString("TITLECHENGHAO_15");
                    }
                    time.SetText(GameCommon.GetQualityColor(2) + timeStr);
                }

                // Swaps two sets of nine images. For i from 0 to 8 the names run from
                // Privatename_10 to Privatename_18 and from Privatename_20 to Privatename_28. With
                // a title, the first set is hidden and the second shown; the else branch does the
                // reverse. The layout must contain all eighteen.
                for (int i = 0; i < 9; i++)
                {
                    string strName = "Privatename_1" + i.ToString();
                    UIImage sign = (UIImage)(element.m_Collection.GetObject(strName, (int)UIObject.UIObjectType.Image));
                    sign.SetVisible(false);
                    strName = "Privatename_2" + i.ToString();
                    sign = (UIImage)(element.m_Collection.GetObject(strName, (int)UIObject.UIObjectType.Image));
                    sign.SetVisible(true);
                }
            }
            else
            {
                tips.SetVisible(true);
                shuxingText.SetText("");
                titleText.SetText("");
                imgIcon.SetVisible(false);
                time.SetText("");
                timeTips.SetVisible(false);
                for (int i = 0; i < 9; i++)
                {
                    string strName = "Privatename_1" + i.ToString();
                    UIImage sign = (UIImage)(element.m_Collection.GetObject(strName, (int)UIObject.UIObjectType.Image));
                    sign.SetVisible(true);
                    strName = "Privatename_2" + i.ToString();
                    sign = (UIImage)(element.m_Collection.GetObject(strName, (int)UIObject.UIObjectType.Image));
                    sign.SetVisible(false);
                }
            }
        }
        // Called after the lines are added, as in every list builder here.
        m_OwnTitleList.AdjustSize();
    }

    /// <summary>
    /// Rebuilds the all-titles list while keeping the current scroll position. Each non-empty group
    /// gets a header line from template 0. If the group is expanded, one line follows for each of
    /// its titles.
    /// </summary>
    void CreateAllTitle()
    {
        float slierVlaue = m_AllTitleList.m_Scroll.m_fSlider;
        m_AllTitleList.Clear();
        ArrayList allKey = new ArrayList(TitleManager.m_titleData.Keys);
        foreach (int single in allKey)
        {
            List<TitleInfo> list = (List<TitleInfo>)TitleManager.m_titleData[single];
            if (list != null && list.Count > 0)
            {
                UIList.Element element = m_AllTitleList.AddLine(0, false, true, -1);
                if (element != null)
                {
                   
                    // All three background images of a header toggle the same group through
                    // OnTitleClick with that group's key.
                    element.m_Collection.SetCallBack("backImage0", () =>
                    {
                        OnTitleClick(single);
                    }, (int)UIObject.UIObjectType.Image, null);

                    element.m_Collection.SetCallBack("backImage1", () =>
                    {
                        OnTitleClick(single);
                    }, (int)UIObject.UIObjectType.Image, null);
                    element.m_Collection.SetCallBack("backImage2", () =>
                    {
                        OnTitleClick(single);
                    }, (int)UIObject.UIObjectType.Image, null);


                    UIText titleText = (UIText)(element.m_Collection.GetObject("titleText", (int)UIObject.UIObjectType.Text));
                    if (titleText != null)
                    {
                        titleText.SetText(list[0].m_titleType);
                    }  
                }


                // Only the first entry's m_zanKai is read; it acts as the flag for the whole
                // group. An expanded group also switches the header's arrow image.
                if (list[0].m_zanKai == true)
                {
                    UIImage showImage = (UIImage)(element.m_Collection.GetObject("show", (int)UIObject.UIObjectType.Image));
                    if (showImage != null)
                    {
                        showImage.Load("ch_shangjiantou");
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        // The last title of a group is flagged so CreateAllCellByKey uses template
                        // 1 instead of 2.
                        bool lastOne = i == list.Count - 1 ? true : false;
                        CreateAllCellByKey(single, list[i], lastOne);
                    }
                }
            }
        }
        // AdjustSize runs before SetSlider, so the saved position is applied to the new size.
        // Toggling a group therefore keeps the view where it was.
        m_AllTitleList.AdjustSize();
        m_AllTitleList.m_Scroll.SetSlider(slierVlaue, 0f, false);
    }

    /// <summary>
    /// Per-second update of one title row's countdown. The state is re-read from TitleManager each
    /// time. This method only sets text or hides it and never makes it visible, so it relies on the
    /// visibility set by CreateAllCellByKey.
    /// </summary>
    void RefreshCellByData(UIList.Element element)
    {
        if (element == null)
        {
            return;
        }
        TitleInfo titleInfo = (TitleInfo)element.m_UserData;
        if (titleInfo == null)
        {
            return;
        }
        UIText timeText = (UIText)(element.m_Collection.GetObject("time", (int)UIObject.UIObjectType.Text));
        // States 1 and 2 apply the shared countdown rule, and state 6 does so only when
        // m_effectiveTime is non-zero. Every other state, and any missing state data, hides the
        // text.
        int state = TitleManager.getTitleState(titleInfo);
        switch (state)
        {
            case 0:

                timeText.SetVisible(false);
                break;
            case 1:
                TitleStateData stateInfoUse1 = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                if (stateInfoUse1 != null)
                {
                    string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                    if ((int)stateInfoUse1.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                    {
                        timeStr = ChangeTime((int)stateInfoUse1.UseEndTime - (int)RoleInfo.getServerTimeNow());
                    }
                    else if ((int)stateInfoUse1.UseEndTime < 1)
                    {
                        timeStr = StringManager.GetString("TITLECHENGHAO_15");
                    }
                    timeText.SetText(GameCommon.GetQualityColor(2) + timeStr);
                }
                else
                {
                    timeText.SetVisible(false);
                }
                break;
            case 2:                                                             //可以使用
                TitleStateData stateInfoUse = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                if (stateInfoUse != null)
                {
                    string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                    if ((int)stateInfoUse.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                    {
                        timeStr = ChangeTime((int)stateInfoUse.UseEndTime - (int)RoleInfo.getServerTimeNow());
                    }
                    else if ((int)stateInfoUse.UseEndTime < 1)
                    {
                        timeStr = StringManager.GetString("TITLECHENGHAO_15");
                    }
                    timeText.SetText(GameCommon.GetQualityColor(2) + timeStr);
                }
                else
                {
                    timeText.SetVisible(false);
                }
                break;
            case 3:                                                             //可以激活
                timeText.SetVisible(false);
                break;
            case 4:                                                             //可以获取

                timeText.SetVisible(false);
                break;
            case 5:
          

                timeText.SetVisible(false);
                break;
            case 6:                                                             //使用过期倒计时
                if (titleInfo.m_effectiveTime != 0)
                {
                    TitleStateData stateInfoUse2 = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                    if (stateInfoUse2 != null)
                    {
                        string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                        if ((int)stateInfoUse2.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                        {
                            timeStr = ChangeTime((int)stateInfoUse2.UseEndTime - (int)RoleInfo.getServerTimeNow());
                        }
                        else if ((int)stateInfoUse2.UseEndTime < 1)
                        {
                            timeStr = StringManager.GetString("TITLECHENGHAO_15");
                        }
                        timeText.SetText(GameCommon.GetQualityColor(2) + timeStr);
                    }
                    else
                    {
                        timeText.SetVisible(false);
                    }
                }
                else
                {
                    timeText.SetVisible(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds one title line and fills it. Template 1 is used for the last title of a group and
    /// template 2 for the others. The key parameter is not read here.
    /// </summary>
    void CreateAllCellByKey(int key, TitleInfo titleInfo, bool lastOne = false)
    {
        UIList.Element element = null;
        if (lastOne)
        {
            element = m_AllTitleList.AddLine(1, false, true, -1);
        }
        else
        {
            element = m_AllTitleList.AddLine(2, false, true, -1);
        }

        if (element != null)
        {
            UIText shuxingText = (UIText)(element.m_Collection.GetObject("shuxingdes", (int)UIObject.UIObjectType.Text));
            UIIcon imgIcon = (UIIcon)(element.m_Collection.GetObject("imgitemicon", (int)UIObject.UIObjectType.Icon));
            UIText titleText = (UIText)(element.m_Collection.GetObject("gettitle", (int)UIObject.UIObjectType.Text));
            UIButton btnUse = (UIButton)(element.m_Collection.GetObject("btnuse", (int)UIObject.UIObjectType.Button));
            UIText txtUse = (UIText)(element.m_Collection.GetObject("txtusename", (int)UIObject.UIObjectType.Text));
            UIButton btnGet = (UIButton)(element.m_Collection.GetObject("getBtn", (int)UIObject.UIObjectType.Button));
            UIText time = (UIText)(element.m_Collection.GetObject("time", (int)UIObject.UIObjectType.Text));
            UIObject3D obj = (UIObject3D)(element.m_Collection.GetObject("obj", (int)UIObject.UIObjectType.Object3D));                   //特效
            UIImage nowUsedImage = (UIImage)(element.m_Collection.GetObject("ch_yipeidai", (int)UIObject.UIObjectType.Image));
            UIText timeTips = (UIText)(element.m_Collection.GetObject("timeTips", (int)UIObject.UIObjectType.Text));
            UIProgress progress = (UIProgress)element.m_Collection.GetObject("jidu", (int)UIObject.UIObjectType.Progress);
            UIText txtJinDu = (UIText)(element.m_Collection.GetObject("jidutext", (int)UIObject.UIObjectType.Text));

            // Every optional widget is hidden or blanked first, so each state below only turns on
            // what it needs.
            time.SetVisible(false);
            timeTips.SetVisible(false);
            nowUsedImage.SetVisible(false);
            btnGet.SetVisible(false);
            btnUse.SetVisible(false);
            txtUse.SetText("");

            progress.SetVisible(false);
            txtJinDu.SetVisible(false);

            shuxingText.SetText(titleInfo.m_propertyTitle);
            titleText.SetText(GameCommon.GetQualityColor(titleInfo.m_color) + titleInfo.m_describe);
            imgIcon.Load(titleInfo.m_Icon);

            // The state is read once here, and the lambdas below capture this value. Clicks act on
            // the state as of this build until the list is rebuilt.
            int state = TitleManager.getTitleState(titleInfo);
            btnUse.m_UserData = titleInfo;
            btnUse.m_pCallBack = () =>
            {
                getBtnOnClick(state);
            };

            btnGet.m_UserData = titleInfo;
            btnGet.m_pCallBack = () =>
            {
                getBtnOnClick(state);
            };

            imgIcon.m_UserData = titleInfo;
            imgIcon.m_pCallBack = () =>
            {
                getBtnGetWayOnClick(state);
            };

            // Lets RefreshAllTime find the title behind this row when it refreshes countdowns.
            element.m_UserData = titleInfo;

            // A progress bar appears only for states 3 and 4 when m_titleJinDu is above 1. It
            // starts at 0 with a 0/0 suffix, which stays if no matching data is found.
            if ((titleInfo.m_titleJinDu > 1 && state == 4) || (titleInfo.m_titleJinDu > 1 && state == 3))
            {
                progress.SetVisible(true);
                txtJinDu.SetVisible(true);
                progress.SetValue(0);
                txtJinDu.SetText(titleInfo.m_titleJinDuDes + "0/0");
                // Sign 2 takes progress from the first m_progresslist entry with this title's
                // defined ID, measured against m_progressMax. For example, 30 of 120 gives 0.25
                // and the text shows 30/120 through changeShiWan. A ratio of 1 or more is capped
                // at 1 and shows MISSION_STATE3.
                if (titleInfo.m_titleSign == 2)                     //成就
                {
                    for(int i = 0;i < TitleManager.m_progresslist.Count;i++)
                    {
                        if (TitleManager.m_progresslist[i].defineid == titleInfo.m_defiendId)
                        {
                            float valueFloat = TitleManager.m_progresslist[i].val / (float)(titleInfo.m_progressMax);
                            if (valueFloat >= 1)
                            {
                                valueFloat = 1;
                                txtJinDu.SetText(StringManager.GetString("MISSION_STATE3"));
                            }
                            else
                            {
                                txtJinDu.SetText(titleInfo.m_titleJinDuDes + GameCommon.changeShiWan(TitleManager.m_progresslist[i].val) + "/" + GameCommon.changeShiWan(titleInfo.m_progressMax));
                            }
                            
                            progress.SetValue(valueFloat);  
                            break;
                        }
                    }
                  
                }
                else if (titleInfo.m_titleSign == 3)
                {
                    // Sign 3 counts held items: the first commodity-type item with a non-zero
                    // count and this title's commodity ID. Its count is measured against
                    // m_commodityCount. For example, 5 of 10 gives 0.5, and reaching the target
                    // caps the bar at 1.
                    uint nowCount = 0;
                    int maxCount = RoleItem.m_ListCommodityItem.Count;
                    for(int i = 0;i < maxCount;i++)
                    {
                        RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
                        if (item.m_Config.m_Type == Item.ItemType.Commodity)
                        {
                            if (item.m_uCount > 0 && item.m_Config.m_uID == titleInfo.m_commodityID)
                            {
                                nowCount = item.m_uCount;
                                break;
                            }
                        }
                    }

                    float valueFloat = nowCount / (float)titleInfo.m_commodityCount;     
                    if (valueFloat >= 1)
                    {
                        valueFloat = 1;
                        txtJinDu.SetText(StringManager.GetString("MISSION_STATE3"));
                    }
                    else
                    {
                        txtJinDu.SetText(titleInfo.m_titleJinDuDes + GameCommon.changeShiWan(nowCount) + "/" + GameCommon.changeShiWan(titleInfo.m_commodityCount));
                    }
                    progress.SetValue(valueFloat);
                    
                }
            }

            // State 1 shows the used marker and the countdown. State 2 shows the use button with
            // the TITLECHENGHAO_1 label. State 3 shows the activate button with TITLECHENGHAO_2
            // and a UI effect. State 4 shows the get button and disables the icon. State 5 only
            // sets the label text, and state 6 shows a countdown when m_effectiveTime is non-zero.
            switch (state)
            {
                case 0:

                    break;
                case 1:
                    nowUsedImage.SetVisible(true);
                    TitleStateData stateInfoUse1 = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                    if (stateInfoUse1 != null)
                    {
                        string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                        if ((int)stateInfoUse1.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                        {
                            timeStr = ChangeTime((int)stateInfoUse1.UseEndTime - (int)RoleInfo.getServerTimeNow());
                        }
                        else if ((int)stateInfoUse1.UseEndTime < 1)
                        {
                            timeStr = StringManager.GetString("TITLECHENGHAO_15");
                        }
                        time.SetText(GameCommon.GetQualityColor(2) + timeStr);
                    }
                    else
                    {
                        time.SetVisible(false);
                    }
                    time.SetVisible(true);
                    timeTips.SetVisible(true);
                    break;
                case 2:                                                             //可以使用
                    btnUse.SetVisible(true);
                    btnUse.Load("bag_button0", "bag_button1", "bag_button2");
                    txtUse.SetText(StringManager.GetString("TITLECHENGHAO_1"));
                    TitleStateData stateInfoUse = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                    if (stateInfoUse != null)
                    {
                        string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                        if((int)stateInfoUse.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                        {
                            timeStr = ChangeTime((int)stateInfoUse.UseEndTime - (int)RoleInfo.getServerTimeNow());
                        }
                        else if((int)stateInfoUse.UseEndTime < 1)
                        {
                            timeStr = StringManager.GetString("TITLECHENGHAO_15");
                        }
                        time.SetText(GameCommon.GetQualityColor(2) + timeStr);
                    }
                    else
                    {
                        time.SetVisible(false);
                    }
                    time.SetVisible(true);
                    timeTips.SetVisible(true);
                    break;
                case 3:                                                             //可以激活
                    btnUse.SetVisible(true);
                    btnUse.Load("nc_greenbutton0", "nc_greenbutton1", "nc_greenbutton2");
                    txtUse.SetText(StringManager.GetString("TITLECHENGHAO_2"));
                    obj.LoadUIEffect(83, 0);
                    break;
                case 4:                                                             //可以获取
                    btnGet.SetVisible(true);
                    imgIcon.SetEnable(false);
                    break;
                case 5:
                    txtUse.SetText(StringManager.GetString("TITLECHENGHAO_15"));
             
                    break;
                case 6:                                                             //使用过期倒计时
                    if (titleInfo.m_effectiveTime != 0)
                    {
                        TitleStateData stateInfo = TitleManager.getOwnTitleInfo(titleInfo.m_defiendId);
                        if (stateInfo != null)
                        {
                            string timeStr = StringManager.GetString("TITLECHENGHAO_4");
                            if ((int)stateInfo.UseEndTime - (int)RoleInfo.getServerTimeNow() > 0)
                            {
                                timeStr = ChangeTime((int)stateInfo.UseEndTime - (int)RoleInfo.getServerTimeNow());
                            }
                            else if ((int)stateInfo.UseEndTime < 1)
                            {
                                timeStr = StringManager.GetString("TITLECHENGHAO_15");
                            }
                            time.SetText(GameCommon.GetQualityColor(2) + timeStr);
                        }
                        else
                        {
                            time.SetVisible(false);
                        }
                        time.SetVisible(true);
                        timeTips.SetVisible(true);
                    }
                    txtUse.SetText(StringManager.GetString("TITLECHENGHAO_13"));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles one group's expanded flag and rebuilds the list. Other groups keep their flags, so
    /// several can be open at once, unlike in showCommodityItem. Key 4 is blocked with a tip while
    /// the ChengJiuTitle module is not open.
    /// </summary>
    void OnTitleClick(int idx)
    {
        if (!ModuleManager.GetModuleState(EModule.ChengJiuTitle) && idx == 4)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_JKUNOPEN"), 2, false);
        }
        else
        {
            ArrayList allKey = new ArrayList(TitleManager.m_titleData.Keys);
            foreach (int single in allKey)
            {
                List<TitleInfo> list = (List<TitleInfo>)TitleManager.m_titleData[single];
                if (list != null && list.Count > 0)
                {
                    // The break after the first flip stops the second check from flipping the flag
                    // straight back. An unknown key flips nothing, but the list is still rebuilt.
                    if (single == idx && list[0].m_zanKai == true)
                    {
                        list[0].m_zanKai = false;
                        break;
                    }
                    if(single == idx && list[0].m_zanKai == false)
                    {
                        list[0].m_zanKai = true;
                        break;
                    }
                }
            }
            CreateAllTitle();
        }
    }

    /// <summary>
    /// Rebuilds the ChengJiu icon grid and its attribute totals. The list, the attribute list, both
    /// accumulators and the cell counter are cleared first, so totals never carry over from an
    /// earlier build. Only the first group whose first entry has m_titleSign 2 is used.
    /// </summary>
    void CreateChengJiuTitle()
    {
        float slierVlaue = m_ChengJiuTitleList.m_Scroll.m_fSlider;
        m_ChengJiuTitleList.Clear();
        m_ChengJiuTitleShuXingList.Clear();
        m_chengJiuOnlyData.Clear();
        m_chengJiuAllData.Clear();
        m_showShuXingCount = 0;
        ArrayList allKey = new ArrayList(TitleManager.m_titleData.Keys);
        foreach (int single in allKey)
        {
            List<TitleInfo> list = (List<TitleInfo>)TitleManager.m_titleData[single];
            if (list != null && list.Count > 0)
            {
                if (list[0].m_titleSign == 2)
                {
                    // Each line holds two icons, so the line count is the title count divided by
                    // two, rounded up. Five titles give 3 lines, and the last line's second icon,
                    // at index 5, is hidden.
                    int allLineCount = list.Count % 2 == 0 ? list.Count / 2 : list.Count / 2 + 1;
                    for (int i = 0; i < allLineCount; i++)
                    {
                        UIList.Element element = m_ChengJiuTitleList.AddLine(0, false, true, -1);
                        if (element != null)
                        {
                            int index0 = i * 2;
                            UIIcon imgIcon0 = (UIIcon)(element.m_Collection.GetObject("imgitemicon0", (int)UIObject.UIObjectType.Icon));
                            imgIcon0.Load(list[index0].m_Icon);
                            imgIcon0.m_UserData = list[index0];
                            int state0 = TitleManager.getTitleState(list[index0]);                           
                            imgIcon0.m_pCallBack = () =>
                            {
                                getBtnGetWayOnClick(state0);
                            };
                            // Only titles in state 6 get an enabled icon and add their attributes
                            // to the totals; every other state leaves the icon disabled.
                            if (state0 == 6)             
                            {
                                imgIcon0.SetEnable(true);
                                AddChengJiuShuXing(list[index0].m_shuXing, list[index0].m_all);
                            }
                            else
                            {
                                imgIcon0.SetEnable(false);
                            }

                            int index1 = i * 2 + 1;                            
                            if (index1 < list.Count)
                            {
                                UIIcon imgIcon1 = (UIIcon)(element.m_Collection.GetObject("imgitemicon1", (int)UIObject.UIObjectType.Icon));
                                imgIcon1.Load(list[index1].m_Icon);
                                imgIcon1.m_UserData = list[index1];
                                int state1 = TitleManager.getTitleState(list[index1]);
                                imgIcon1.m_pCallBack = () =>
                                {
                                    getBtnGetWayOnClick(state1);
                                };
                                if (state1 == 6)              
                                {
                                    imgIcon1.SetEnable(true);
                                    AddChengJiuShuXing(list[index1].m_shuXing, list[index1].m_all);
                                }
                                else
                                {
                                    imgIcon1.SetEnable(false);
                                }
                            }
                            else
                            {
                                UIIcon imgIcon1 = (UIIcon)(element.m_Collection.GetObject("imgitemicon1", (int)UIObject.UIObjectType.Icon));
                                imgIcon1.SetVisible(false);
                            }
                        }
                    }
                    // Ends the key loop after the first matching group.
                    break;
                }
            }
        }

        m_ChengJiuTitleList.AdjustSize();
        // The saved scroll position is restored after AdjustSize. The attribute list is built
        // last, because it reads the totals gathered above.
        m_ChengJiuTitleList.m_Scroll.SetSlider(slierVlaue, 0f, false);

        CreateChengJiuTitleShuXing();
    }

    /// <summary>
    /// Parses an attribute string of the form key+value|key+value and adds each value to the team
    /// totals when all is true, or to the own totals otherwise. Equal keys are summed, so "atk+10"
    /// from two titles gives atk 20.
    /// </summary>
    internal void AddChengJiuShuXing(string shuXing, bool all)
    {
        string[] oneShuXingArr = shuXing.Split('|');
        for (int i = 0; i < oneShuXingArr.Length; i++)
        {
            string[] oneShuXing = oneShuXingArr[i].Split('+');
            // Entries without a '+' are skipped. Convert.ToSingle throws on a value that is not a
            // number.
            if (oneShuXing.Length < 2)
            {
                continue;
            }
            if (all == true)                                        //全队属性
            {
                bool find = false;
                for(int j = 0;j < m_chengJiuAllData.Count;j++)
                {
                    if (m_chengJiuAllData[j].m_key == oneShuXing[0])
                    {
                        m_chengJiuAllData[j].m_value += Convert.ToSingle(oneShuXing[1]);
                        find = true;
                        break;
                    }
                }
                if (find == false)
                {
                    TitleShuXingData data = new TitleShuXingData();
                    data.m_key = oneShuXing[0];
                    data.m_value = Convert.ToSingle(oneShuXing[1]);
                    m_chengJiuAllData.Add(data);
                }
            }
            else
            {
                bool find = false;
                for (int j = 0; j < m_chengJiuOnlyData.Count; j++)
                {
                    if (m_chengJiuOnlyData[j].m_key == oneShuXing[0])
                    {
                        m_chengJiuOnlyData[j].m_value += Convert.ToSingle(oneShuXing[1]);
                        find = true;
                        break;
                    }
                }
                if (find == false)
                {
                    TitleShuXingData data = new TitleShuXingData();
                    data.m_key = oneShuXing[0];
                    data.m_value = Convert.ToSingle(oneShuXing[1]);
                    m_chengJiuOnlyData.Add(data);
                }
            }
            
        }
    }

    /// <summary>
    /// Shows the empty tip when both totals are empty. Otherwise it lists the attributes in a fixed
    /// order, two per line. The call order is the display order, and keys absent from the totals
    /// are skipped.
    /// </summary>
    void CreateChengJiuTitleShuXing()
    {
        if(m_chengJiuOnlyData.Count < 1 && m_chengJiuAllData.Count < 1)
        {
            m_tipsShuXing.SetVisible(true);
        }
        else
        {
            m_tipsShuXing.SetVisible(false);
            m_showShuXingCount = 0;
            m_element = null;
            // Some keys share a label, such as atk and atkpercent under ALL_ATK. The two are told
            // apart only by the value format in AddChengJiuShuXingCell.
            AddChengJiuShuXingCell(false, "damadd", "DAMADD");
            AddChengJiuShuXingCell(true, "pvpdamadd", "PVPDAMADD");
            AddChengJiuShuXingCell(true, "pvpdamsub", "PVPDAMSUB");
            AddChengJiuShuXingCell(true, "atk", "ALL_ATK");
            AddChengJiuShuXingCell(true, "atkpercent", "ALL_ATK");
            AddChengJiuShuXingCell(true, "maxhp", "ALL_MAXHP");
            AddChengJiuShuXingCell(true, "maxhppercent", "ALL_MAXHP");
            AddChengJiuShuXingCell(true, "def", "ALL_DEF");
            AddChengJiuShuXingCell(true, "defpercent", "ALL_DEF");
            AddChengJiuShuXingCell(false, "atk", "ATK");
            AddChengJiuShuXingCell(false, "atkpercent", "ATK");
            AddChengJiuShuXingCell(false, "maxhp", "MAXHP");
            AddChengJiuShuXingCell(false, "maxhppercent", "MAXHP");
            AddChengJiuShuXingCell(false, "def", "ONLY_DEF");
            AddChengJiuShuXingCell(false, "defpercent", "ONLY_DEF");
            m_ChengJiuTitleShuXingList.AdjustSize();
        }        
    }

    /// <summary>
    /// Writes the first total matching the key into the next free slot. An even m_showShuXingCount
    /// starts a new line in m_element. Slot index 0 is the left cell and 1 the right, so three
    /// entries fill one full line and the left half of a second.
    /// </summary>
    void AddChengJiuShuXingCell(bool all, string key, string keyUp)
    {
        if (all)
        {
            for(int i = 0;i < m_chengJiuAllData.Count;i++)
            {
                if(m_chengJiuAllData[i].m_key == key)
                {
                    if(m_showShuXingCount % 2 == 0)
                    {
                        m_element = m_ChengJiuTitleShuXingList.AddLine(0, false, true, -1);
                    }
                    int index = m_showShuXingCount % 2;
                    UIText shuxingTitle = (UIText)(m_element.m_Collection.GetObject("shuxingTitle" + index.ToString(), (int)UIObject.UIObjectType.Text));
                    if (shuxingTitle != null)
                    {
                        shuxingTitle.SetText("#ce9e6bb" + StringManager.GetString(keyUp));
                    }
                    UIText shuxingValue = (UIText)(m_element.m_Collection.GetObject("shuxing" + index.ToString(), (int)UIObject.UIObjectType.Text));
                    if (shuxingValue != null)
                    {
                        // A value whose text contains a dot is shown as a percentage of 100: 0.5
                        // becomes +50%. A whole value such as 10 is shown as +10, and 1.0 also
                        // prints without a dot, so it is shown as +1.
                        string valueTxt = m_chengJiuAllData[i].m_value.ToString();
                        if(valueTxt.Contains("."))
                        {
                            shuxingValue.SetText("#cfff600+" + (m_chengJiuAllData[i].m_value * 100).ToString() + "%");
                        }
                        else
                        {
                            shuxingValue.SetText("#cfff600+" + m_chengJiuAllData[i].m_value.ToString());
                        }
                        
                    }
                    ++m_showShuXingCount;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_chengJiuOnlyData.Count; i++)
            {
                if (m_chengJiuOnlyData[i].m_key == key)
                {
                    if (m_showShuXingCount % 2 == 0)
                    {
                        m_element = m_ChengJiuTitleShuXingList.AddLine(0, false, true, -1);
                    }
                    UIText shuxingTitle = (UIText)(m_element.m_Collection.GetObject("shuxingTitle" + (m_showShuXingCount % 2).ToString(), (int)UIObject.UIObjectType.Text));
                    if (shuxingTitle != null)
                    {
                        shuxingTitle.SetText("#ce9e6bb" + StringManager.GetString(keyUp));
                    }
                    UIText shuxingValue = (UIText)(m_element.m_Collection.GetObject("shuxing" + (m_showShuXingCount % 2).ToString(), (int)UIObject.UIObjectType.Text));
                    if (shuxingValue != null)
                    {
                        string valueTxt = m_chengJiuOnlyData[i].m_value.ToString();
                        if (valueTxt.Contains("."))
                        {
                            shuxingValue.SetText("#cfff600+" + (m_chengJiuOnlyData[i].m_value * 100).ToString() + "%");
                        }
                        else
                        {
                            shuxingValue.SetText("#cfff600+" + m_chengJiuOnlyData[i].m_value.ToString());
                        }
                    }
                    ++m_showShuXingCount;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds all three areas in order: the used title, all titles, then ChengJiu.
    /// </summary>
    internal void RefreshPanel()
    {
        CreateOwnTitle();
        CreateAllTitle();
        CreateChengJiuTitle();
    }

    UIPanel             m_uiPanel               = null;
    UIButton            m_closeUi               = null;
    internal UIList     m_OwnTitleList          = null;
    internal UIList     m_AllTitleList          = null;
    internal UIList     m_ChengJiuTitleList     = null;
    /// <summary>
    /// Per-build attribute totals, team-wide and own, filled by AddChengJiuShuXing and emptied at
    /// the start of CreateChengJiuTitle.
    /// </summary>
    List<TitleShuXingData>  m_chengJiuOnlyData  = new List<TitleShuXingData>();
    List<TitleShuXingData>  m_chengJiuAllData   = new List<TitleShuXingData>();
    UIText              m_tipsShuXing           = null;
    internal UIList m_ChengJiuTitleShuXingList  = null;

    /// <summary>
    /// Number of attribute cells written so far and the line currently being filled. Odd counts
    /// write into the right half of m_element, so both are reset before each listing.
    /// </summary>
    int             m_showShuXingCount          = 0;
    UIList.Element  m_element                   = null;

    /// <summary>
    /// Seconds built up toward the next countdown refresh, kept below one second after each
    /// refresh.
    /// </summary>
    float               m_addTime               = 0;
}
/// <summary>
/// Values are 1 to 5 in declaration order, so UNUSE is 2 and ACTIVE is 5. Only USE is sent from
/// this panel.
/// </summary>
internal enum TITLEOPERATETYPE : int { USE = 1, UNUSE, ADD, REMOVE, ACTIVE }
/// <summary>
/// Values are 1 to 3. The literals 2 and 3 compared with m_titleSign above match
/// TITLSIGNTYPE_CHENGJIU and TITLSIGNTYPE_ACTIVITY.
/// </summary>
internal enum TITLSIGNTYPE { TITLSIGNTYPE_NOMAL = 1, TITLSIGNTYPE_CHENGJIU, TITLSIGNTYPE_ACTIVITY }
