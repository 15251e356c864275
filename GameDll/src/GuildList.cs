/*
 * Guild application screen: a paged list of factions the player can apply to, a name search and a
 * create button. Pages come from CS_FactionGetList replies handed to ShowList. AddPage adds rows
 * and skips factions already listed, and a footer line of type 1 is kept at the end of the list.
 * m_RequestIndex records the offset of the last page request: 0 means a fresh list, and -1 marks a
 * search result, so no more pages are fetched. Apply and cancel buttons send requests whose
 * replies toggle which button a row shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 申请军团界面
/// </summary>
class GuildList : IGameUI<GuildList>
{
    /// <summary>
    /// At most this many factions are added per AddPage call.
    /// </summary>
    internal const int GUILDLIST_PERPAGECOUNT = 5;
    /// <summary>
    /// Control names within each row for the apply and cancel-apply buttons and labels; only one
    /// pair is visible at a time.
    /// </summary>
    private const string STRING_REQUEST = "btn_0";
    private const string STRING_REQUEST_TEXT = "text_0";
    private const string STRING_REQUEST_CANCEL = "btn_0cancel";
    private const string STRING_REQUEST_CANCEL_TEXT = "text_0cancel";

    private UIPanel m_uiPanel;
    private UIEdit m_Edit;
    private UIList m_List;
    /// <summary>
    /// Blocks further apply requests until the SC_FACTION_ADD_RET reply arrives.
    /// </summary>
    bool m_isCanRequest = true;

    UIButton m_backListbtn;
    UIText m_backListTxt;

    /// <summary>
    /// The footer line appended after the faction rows; ShowList removes it before adding a page
    /// and re-adds it after.
    /// </summary>
    UIList.Element m_lastElement = null;
    /// <summary>
    /// Row offset of the last list request; 0 makes the next ShowList clear the list, and -1 marks
    /// search mode.
    /// </summary>
    int m_RequestIndex;

    //---------------------------------------------------------------------------
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_list.xml");

        // 申请加入军团
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_1", OnClickCreate);
        m_uiPanel.SetCallBack("btn_2", OnClickSearch);

        m_Edit = (UIEdit)m_uiPanel.GetObject("shuru");
        m_List = (UIList)m_uiPanel.GetObject("diffChose_list");

        m_backListbtn = (UIButton)m_uiPanel.GetObject("common_zuofanye0");
        m_backListTxt = (UIText)m_uiPanel.GetObject("text_tips0");

        m_backListbtn.m_pCallBack = OnBackList;
        m_backListbtn.SetVisible(false);
        m_backListTxt.SetVisible(false);

        m_List.m_pRequestMore = OnListRequestMore;
        Register(FactionNm.SC_FACTION_ADD_RET, OnFactionAddRet);
        Register(FactionNm.SC_FACTION_UNADD_RET, OnFactionUnAddRet);


        m_RequestIndex = 0;
   }

    //---------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //---------------------------------------------------------------------------
    internal override void OnUpdate()
    {
    }


    //---------------------------------------------------------------------------
    void OnClickClose()
    {
        IGameUI<GuildList>.Close(false);
    }

    void OnListRequestMore()
    {
        // Row count minus the footer line, floored at 0. Example: ten faction rows plus the footer
        // give 10, so the next request starts at rank 11.
        int iCount = Math.Max(m_List.m_ListElement.Count - 1, 0);
        // If the count is unchanged since the last request, nothing new arrived; in search mode
        // (-1) nothing is fetched. Both cases show the no-more tip.
        if (m_RequestIndex >= 0 && m_RequestIndex != iCount)
        {
            m_RequestIndex = iCount;
            Network.Send(new CS_FactionGetList() { rankType = 1, rankBegin = (uint)(m_RequestIndex + 1) });
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_LIST_NOMORE"), 2f);
        }
    }

    //---------------------------------------------------------------------------
    void OnClickCreate()
    {
        IGameUI<GuildCreate>.Instance(true);
    }

    /// <summary>
    /// Resets to the first page and re-requests the list, so the next ShowList clears it.
    /// </summary>
    internal void OnBeRefused()
    {
        // 重新请求
        m_RequestIndex = 0;
        Network.Send(new CS_FactionGetList() { rankType = 1, rankBegin = 1 });
    }

    void OnBackList()
    {
        m_RequestIndex = 0;
        Network.Send(new CS_FactionGetList() { rankType = 1, rankBegin = 1 });
    }

    internal void SetBackBtnVisible(bool value)
    {
        m_backListbtn.SetVisible(value);
        m_backListTxt.SetVisible(value);
    }

    void OnClickSearch()
    {
        // Empty input restarts the normal list instead of searching.
        if (m_Edit.m_strInput != null && m_Edit.m_strInput.Length > 0)
        {
            Network.Send(new CS_FactionSearchOne() { facname = m_Edit.m_strInput });
        }
        else
        {
            // 重新请求
            m_RequestIndex = 0;
            Network.Send(new CS_FactionGetList() { rankType = 1, rankBegin = 1});
        }
    }
    
    //---------------------------------------------------------------------------
    void OnClickRequest()
    {
        //再次申请登陆失败CD
        {
            OneComData timeData = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.faction_inserttime);
            if (timeData != null)
            {
                if (timeData.dnumber > RoleInfo.getServerTimeNow())
                {
                    string strTime = GameCommon.GetTimeStringByNum((int)(timeData.dnumber - RoleInfo.getServerTimeNow()), 1);
                    TipsManage.ShowTips(strTime + StringManager.GetString("GUILD_JIARUCON"), 2.0f);
                    return;
                }
            }
        }

        // The faction id comes from the user data that AddPage attached to the pressed button.
        uint uGuildID = (uint)UIManager.m_pSender.m_UserData;
        if (uGuildID > 0 && m_isCanRequest)
        {
            Network.Send(new CS_FactionAdd() { facid = uGuildID });
            m_isCanRequest = false;
        }
    }

    //---------------------------------------------------------------------------
    void OnClickRequestCancel()
    {
        uint uGuildID = (uint)UIManager.m_pSender.m_UserData;
        if (uGuildID != 0)
        {
            Network.Send(new CS_FactionUnAdd() { facid = uGuildID });
        }
    }

    //---------------------------------------------------------------------------
    void AddPage(List<OneFaction> listInfo, bool bRequested)
    {
        if (listInfo == null || listInfo.Count == 0)
            return;

        int iCount = listInfo.Count;
        // Takes up to five factions from the front of listInfo and removes them, so the caller's
        // list is consumed.
        for (int i = 0; i < GUILDLIST_PERPAGECOUNT && listInfo.Count > 0; ++i)
        {
            OneFaction oneInfo = listInfo[0];
            listInfo.RemoveAt(0);
            bool bRepeat = false;
            // Rows with null user data, such as the footer line, are skipped; a faction already
            // listed is not added twice.
            for (int iRepeat = m_List.m_ListElement.Count - 1; iRepeat >= 0; --iRepeat)
            {
                if (m_List.m_ListElement[iRepeat].m_UserData != null && (uint)m_List.m_ListElement[iRepeat].m_UserData == oneInfo.facid)
                {
                    bRepeat = true;
                    break;
                }
            }
            if (bRepeat)
                continue;
            UIList.Element element = m_List.AddLine(0);
            element.m_Collection.SetText("name", oneInfo.facname);
            element.m_Collection.SetText("level", oneInfo.faclevel.ToString());
            element.m_Collection.SetText("juntuan1", oneInfo.facnum.ToString() + "/" + oneInfo.maxMem);
            element.m_Collection.SetText("data1", oneInfo.facmastername);
            element.m_Collection.SetText("jt_xinxi", oneInfo.facxuanyan);
            UIImage icon = (UIImage)element.m_Collection.GetObject("icon");
            UIImage iconKuang = (UIImage)element.m_Collection.GetObject("icon_kuang");

            // facicon packs two values: the last two digits pick the frame (1–3) and the hundreds
            // pick the emblem (1–5). Example: 203 loads frame zjt_juntuandj3 and emblem
            // zjt_biaozhi1.
            switch (oneInfo.facicon % 100)
            {
                case 1:
                    iconKuang.Load("zjt_juntuandj1");
                    break;
                case 2:
                    iconKuang.Load("zjt_juntuandj2");
                    break;
                case 3:
                    iconKuang.Load("zjt_juntuandj3");
                    break;
            }


            switch (oneInfo.facicon / 100)
            {
                case 1:
                    icon.Load("zjt_biaozhi0");
                    break;
                case 2:
                    icon.Load("zjt_biaozhi1");
                    break;
                case 3:
                    icon.Load("zjt_biaozhi2");
                    break;
                case 4:
                    icon.Load("zjt_biaozhi3");
                    break;
                case 5:
                    icon.Load("zjt_biaozhi4");
                    break;
            }

            element.m_Collection.SetCallBack(STRING_REQUEST, OnClickRequest, UIObject.UIObjectType.Button, oneInfo.facid);
            element.m_Collection.SetCallBack(STRING_REQUEST_CANCEL, OnClickRequestCancel, UIObject.UIObjectType.Button, oneInfo.facid);
            // Factions already applied to show only the cancel pair; others show only the apply
            // pair.
            if (bRequested)
            {
                element.m_Collection.SetObjectVisible(STRING_REQUEST, false);
                element.m_Collection.SetObjectVisible(STRING_REQUEST_TEXT, false);
            }
            else
            {
                element.m_Collection.SetObjectVisible(STRING_REQUEST_CANCEL, false);
                element.m_Collection.SetObjectVisible(STRING_REQUEST_CANCEL_TEXT, false);
            }
            // facid in the row's user data is what the duplicate check and the reply handlers
            // match on.
            element.m_UserData = oneInfo.facid;
        }
        m_List.AdjustSize();
    }

    //---------------------------------------------------------------------------
    internal void ShowList(SC_FactionGetListRet msg)
    {
        // Only a request from the first row replaces the list; later pages append.
        if (m_RequestIndex == 0)
        {
            m_List.Clear();
        }

        if (m_lastElement != null)
        {
            m_List.RemoveLine(m_lastElement);
        }

        // Factions the player has applied to are added before the rest.
        AddPage(msg.fachadlist, true);
        AddPage(msg.faclist, false);

        SetBackBtnVisible(false);
       

        // The footer is added only when there are rows.
        if (m_List.m_ListElement.Count != 0)
        {
            m_lastElement = m_List.AddLine(1);
        }
        m_List.AdjustSize();
    }

    //---------------------------------------------------------------------------
    internal void ShowSearchResult(SC_FactionSearchOneRet msg)
    {
        if (msg.faclist.Count > 0)
        {
            m_List.Clear();
            // -1 marks search mode, so scrolling requests no more pages; the back button restores
            // the normal list.
            m_RequestIndex = -1;
            AddPage(msg.faclist, false);

            IGameUI<GuildList>.Instance(false).SetBackBtnVisible(true);


        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_SEARCH_RETNONE"), 2.0f);
        }
    }

    //---------------------------------------------------------------------------
    void OnFactionAddRet(GaldevioPacket p)
    {
        SC_FactionAddRet msg = new SC_FactionAddRet(p);

        // Applying is re-enabled on any reply, success or error.
        m_isCanRequest = true;
        if (msg.errorcode == 0)
        {
            // On success the matching row switches to its cancel button.
            for (int i = m_List.m_ListElement.Count - 1; i >= 0; --i)
            {
                UIList.Element element = m_List.m_ListElement[i];
                if (element.m_UserData != null && (uint)element.m_UserData == msg.facid)
                {
                    element.m_Collection.SetObjectVisible(STRING_REQUEST, false);
                    element.m_Collection.SetObjectVisible(STRING_REQUEST_TEXT, false);
                    element.m_Collection.SetObjectVisible(STRING_REQUEST_CANCEL, true);
                    element.m_Collection.SetObjectVisible(STRING_REQUEST_CANCEL_TEXT, true);
                    return;
                }
            }
        }
        else
        {
            // The error code is appended to the string key to pick its message.
            TipsManage.ShowTips(StringManager.GetString("GUILD_ADD_RET" + msg.errorcode), 2.0f);
        }
    }

    //---------------------------------------------------------------------------
    void OnFactionUnAddRet(GaldevioPacket p)
    {
        SC_FactionUnAddRet msg = new SC_FactionUnAddRet(p);

        // On success the matching row switches back to its apply button.
        if (msg.errorcode == 0)
        {
            for (int i = m_List.m_ListElement.Count - 1; i >= 0; --i)
            {
                UIList.Element element = m_List.m_ListElement[i];
                if (element.m_UserData != null && (uint)element.m_UserData == msg.facid)
                {
                    element.m_Collection.SetObjectVisible(STRING_REQUEST, true);
                    element.m_Collection.SetObjectVisible(STRING_REQUEST_TEXT, true);
                    element.m_Collection.SetObjectVisible(STRING_REQUEST_CANCEL, false);
                    element.m_Collection.SetObjectVisible(STRING_REQUEST_CANCEL_TEXT, false);
                    break;
                }
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_UNADD_RET" + msg.errorcode), 2.0f);
        }
    }
}
