/*
 * Shows the invitations sent to the player, one row per invitation, each with an accept button and
 * a countdown. ShowList stores the server reply, resets one accepted flag per invitation and
 * builds the rows. OnUpdate then ticks the countdowns about once a second while any is above zero,
 * and ShowTime redraws a row's button text and remaining time from the stored reply. Accepting
 * sends CS_JDPU_AcceptYaoqing at once, or first asks for confirmation when
 * StarManage.m_starSveverData.ScanStarId is nonzero, keeping the pressed button and row index in
 * fields for MessageBoxCallBack. Closing the panel asks an open UIStarTanSuo to call GetYaoQing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;
class UIStarKaiCaiYaoQing : IGameUI<UIStarKaiCaiYaoQing>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIList m_listFriend = null;
    /// <summary>
    /// Orders friends by battlevar from high to low, because it compares y against x; for example,
    /// 300 sorts before 120.
    /// </summary>
    class FriendCompare : Comparer<FriendOne>
    {
        public override int Compare(FriendOne x, FriendOne y)
        {
            int m = y.battlevar.CompareTo(x.battlevar);
            return m;
        }
    }

    /// <summary>
    /// The last server reply. Each row element indexes into its yaoqingList through m_UserData, so
    /// ShowList must set this before any row is drawn or timed.
    /// </summary>
    private SC_JDPU_GetMyYaoqinglist m_resultData = null;
    /// <summary>
    /// Accepted flags that run parallel to m_resultData.yaoqingList, so ShowTime can keep the
    /// accepted text on a row that is still counting down.
    /// </summary>
    private List<bool> m_yaoqingList = new List<bool>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistarkaicaiyaoqing.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarkaicaifriend.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_listFriend = (UIList)m_uiPanel.GetObject("firend", UIObject.UIObjectType.List);
        if (m_closeUi == null)
        {
            Debug.Log("ui/uistarkaicaiyaoqing.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
    }

    protected override void OnDestroy()
    {
        if(IGameUI<UIStarTanSuo>.Instance(false)!=null)
        {
            IGameUI<UIStarTanSuo>.Instance(false).GetYaoQing();
        }
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Seconds left until the next countdown tick. Zero stops the ticking, and ShowList starts it
    /// at 1.
    /// </summary>
    private float m_addTime = 0.0f;
    internal override void OnUpdate()
    {
        if (m_addTime > 0)
        {
            RefreshTime();
        }
    }
    void RefreshTime()
    {
        // Frame time is subtracted and any overshoot is carried: with 0.98 left and a 0.05 s
        // frame, m_addTime becomes -0.03 and the tick fires. Adding 1 then gives 0.97, so ticks
        // stay about one second apart.
        m_addTime = m_addTime - GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime <= 0)
        {
            bool overFlag = false;
            if (m_resultData.yaoqingList.Count > 0)
            {
                for (int i = 0; i < m_resultData.yaoqingList.Count; i++)
                {

                    // Each invitation loses one second and is clamped at zero. overFlag records
                    // whether any is still running after this tick.
                    m_resultData.yaoqingList[i].EndCDSec--;
                    if (m_resultData.yaoqingList[i].EndCDSec <= 0)
                    {
                        m_resultData.yaoqingList[i].EndCDSec = 0;
                    }
                    if (m_resultData.yaoqingList[i].EndCDSec > 0)
                    {
                        overFlag = true;
                    }
                }
                // Every row is redrawn, so rows that just expired switch their button to the
                // expired state.
                for (int i = 0; i < m_listFriend.m_ListElement.Count; i++)
                {
                    ShowTime(m_listFriend.m_ListElement[i]);
                }
            }
            // Once every countdown has reached zero, the timer stops. An empty invitation list
            // leaves overFlag false and also stops it.
            if (overFlag)
            {
                m_addTime = m_addTime + 1;
            }
            else
            {
                m_addTime = 0;
            }
        }
    }
    void OnClickClose()
    {
        IGameUI<UIStarKaiCaiYaoQing>.Close();
    }
    void ShowYaoQingList()
    {
        m_listFriend.Clear();
        if (m_resultData.playerList.Count > 0)
        {
            // The row count is bounded by the shorter of playerList and yaoqingList, pairing
            // player i with invitation i; with 5 players and 3 invitations, only 3 rows appear.
            for (int i = 0; i < m_resultData.playerList.Count && i < m_resultData.yaoqingList.Count; i++)
            {
                UIList.Element element = m_listFriend.AddLine(1);

                PlayerInfo info = m_resultData.playerList[i];
                UIText naem1 = (UIText)element.m_Collection.GetObject("starname", UIObject.UIObjectType.Text);

                UIText lefttime = (UIText)element.m_Collection.GetObject("starlefttime", UIObject.UIObjectType.Text);
                UIText naem = (UIText)element.m_Collection.GetObject("frirendname", UIObject.UIObjectType.Text);
                UIButton btn = (UIButton)element.m_Collection.GetObject("tongyi", UIObject.UIObjectType.Button);
                UIText txt = (UIText)element.m_Collection.GetObject("tongyitxt", UIObject.UIObjectType.Text);
                txt.SetText(StringManager.GetString("STAR_KEJI_15"));
                // The index is copied in each iteration so each button's delegate captures its own
                // row. It is also stored on the element for ShowTime.
                int idx = i;
                element.m_UserData = idx;
                btn.m_pCallBack = delegate()
                {
                    OnClickYaoQing(idx);
                };
                // The label is kept on the button so the accept handlers can relabel it without
                // another lookup.
                btn.m_UserData = txt;
                naem.SetText(GameCommon.GetQualityColor(info.color) + info.name + StringManager.GetString("YAOQINGNIJIARU"));

                StarTanSuoInfo starInfo = StarManage.GetTanSuoInfoByIdx(m_resultData.yaoqingList[i].defineid);
                if (starInfo != null)
                {
                    // The name's quality color is m_type + 2; for example, type 1 uses color 3.
                    naem1.SetText(GameCommon.GetQualityColor(starInfo.m_type + 2) + starInfo.m_name);
                }
                JDPU_YaoqingData mydata = m_resultData.yaoqingList[i];
                StarTanSuoInfo data = StarManage.GetTanSuoInfoByIdx(mydata.defineid);
                if (data != null)
                {
                    UIImage[] icons = new UIImage[6];
                    for (int m = 0; m < 6; m++)
                    {
                        icons[m] = (UIImage)element.m_Collection.GetObject("image_star" + m, UIObject.UIObjectType.Image);
                        icons[m].SetVisible(false);
                        // Of the six star images, only the one whose index equals m_icon stays
                        // visible; an m_icon outside 0 to 5 leaves all six hidden.
                        if (m == data.m_icon)
                        {
                            icons[m].SetVisible(true);
                        }
                    }
                }
                ShowTime(element);
            }
            m_listFriend.m_bRollEnable = true;
        }
        else
        {
            // With no players, a single row from template 0 is shown and scrolling is turned off.
            UIList.Element element = m_listFriend.AddLine(0);
            m_listFriend.m_bRollEnable = false;
        }
        m_listFriend.AdjustSize();

    }
    private UIButton m_yaoQing = null;
    private int m_idx = 0;
    void OnClickYaoQing(int idx)
    {

        m_yaoQing = null;
        // The pressed button is read from UIManager.m_pSender, since the delegate carries only the
        // row index.
        UIButton btn = (UIButton)UIManager.m_pSender;
        if (btn == null)
        {
            return;
        }
        // A nonzero ScanStarId defers the accept: the button and index are saved and a
        // confirm/cancel box is shown, whose choice arrives in MessageBoxCallBack.
        if (StarManage.m_starSveverData.ScanStarId != 0)
        {
            m_yaoQing = btn;
            m_idx = idx;
            string[] BtnString11 = new string[]{StringManager.GetString("STAR_KEJI_15"),StringManager.GetString("CANCEL")};
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("STAR_KEJI_8"),BtnString11,MessageBoxCallBack,"",false,false,false);
            return;
        }
        else
        {
            // The button takes state 2 and is relabelled before the request goes out. The flag set
            // below keeps ShowTime from restoring the old label on the next tick.
            btn.SetState(2);
            UIText txt = (UIText)btn.m_UserData;
            if (txt != null)
                txt.SetText(StringManager.GetString("STAR_KEJI_16"));
            CS_JDPU_AcceptYaoqing data = new CS_JDPU_AcceptYaoqing();
            data.starId = m_resultData.yaoqingList[idx].starId;
            Network.Send(data);
            if (idx < m_yaoqingList.Count)
            {
                m_yaoqingList[idx] = true;
            }
        }

    }
    internal void MessageBoxCallBack(int btnIdnex)
    {
        // Index 0 is the first label given to the box, the accept text; any other index only
        // clears the saved selection.
        if (btnIdnex == 0 && m_yaoQing != null)
        {
            m_yaoQing.SetState(2);
            UIText txt = (UIText)m_yaoQing.m_UserData;
            if (txt != null)
                txt.SetText(StringManager.GetString("STAR_KEJI_16"));
            CS_JDPU_AcceptYaoqing data = new CS_JDPU_AcceptYaoqing();
            data.starId = m_resultData.yaoqingList[m_idx].starId;
            Network.Send(data);
            if (m_idx < m_yaoqingList.Count)
            {
                m_yaoqingList[m_idx] = true;
            }
        }
        // The saved button and index are cleared whatever was chosen, so a later callback sends
        // nothing without a new click.
        m_yaoQing = null;
        m_idx = 0;
    }
    void OnPartnerClick()
    {
        string guid = (string)m_listFriend.m_pSelectElement.m_UserData;
        if (guid != RoleInfo.m_strGuid)
        {
            ChatManage.showPlayerInfo(guid, TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL, null, SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL);
        }
    }

    /// <summary>
    /// m_yaoqingList is cleared and refilled with one unaccepted flag per invitation on every call.
    /// </summary>
    internal void ShowList(SC_JDPU_GetMyYaoqinglist resultData)
    {
        m_resultData = resultData;
        m_yaoqingList.Clear();
        for (int i = 0; i < resultData.yaoqingList.Count; i++)
        {
            m_yaoqingList.Add(false);
        }
        // Setting the timer to 1 schedules the first countdown tick one second after the list is
        // shown.
        m_addTime = 1;
        ShowYaoQingList();
    }

    void ShowTime(UIList.Element element)
    {
        if (element == null)
        {
            return;
        }
        // ShowYaoQingList stored the row's index, which selects both the invitation and its
        // accepted flag.
        int idx = (int)element.m_UserData;
        // With under one second left, the row shows the expired text and its button takes state 2.
        // Otherwise, the label follows the accepted flag.
        if (m_resultData.yaoqingList[idx].EndCDSec < 1)
        {
            UIButton btn = (UIButton)element.m_Collection.GetObject("tongyi", UIObject.UIObjectType.Button);
            UIText txt = (UIText)element.m_Collection.GetObject("tongyitxt", UIObject.UIObjectType.Text);
            txt.SetText(StringManager.GetString("STAR_KEJI_17"));
            btn.SetState(2);
        }
        else
        {
            UIText txt = (UIText)element.m_Collection.GetObject("tongyitxt", UIObject.UIObjectType.Text);
            if (idx < m_yaoqingList.Count && m_yaoqingList[idx])
                txt.SetText(StringManager.GetString("STAR_KEJI_16"));
            else
                txt.SetText(StringManager.GetString("STAR_KEJI_15"));
        }
        UIText lefttime = (UIText)element.m_Collection.GetObject("starlefttime", UIObject.UIObjectType.Text);
        if (lefttime != null)
        {
            // The remaining seconds are formatted by GameCommon.GetTimeStringByNum; an expired row
            // shows the value for 0.
            lefttime.SetText(GameCommon.GetTimeStringByNum(m_resultData.yaoqingList[idx].EndCDSec));
        }
    }
}
