/*
 * Holds two friend panels. UIFiendTuiJian lists suggested players from
 * FriendManager.m_SuggistList, sorted by offline time, with already-known friends skipped. It
 * draws the cached list at once, then asks the server for a fresh one. Each row's add button sends
 * a friend request for the playerid stored in the row's user data. The reply, handled under
 * message 8213, adds the friend, drops the suggestion and redraws. While the shared
 * FriendManager.m_fRefreshTime lies ahead of game time, the refresh button stays in state 2 with a
 * seconds countdown. UIFriendAdd sends a request by typed name after the same local checks.
 */
using UnityEngine;
using System.Collections.Generic;

class UIFiendTuiJian : IGameUI<UIFiendTuiJian>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listTuiJian = null;
    /// <summary>
    /// Internal rather than private, so code outside the panel can change the button's state;
    /// OnUpdate treats state 2 as the cooldown state.
    /// </summary>
    internal UIButton m_btnRefresh = null;
    private UIText m_txtRefresh = null;

    protected override void OnCreate()
    {
        // Registers before the panel is built, so an add-friend reply for message 8213 is routed
        // to GetAddResultMsg for this panel's lifetime.
        Register(8213, GetAddResultMsg);
        m_uiPanel = UIManager.CreatePanel("ui/uifriendtuijian.xml");


        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if(btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;   
        }

        m_uiPanel.SetCallBack("btn_refresh", OnButtonRefresh);

        m_listTuiJian = m_uiPanel.GetObject("list_tuijain", UIObject.UIObjectType.List) as UIList;
        m_btnRefresh = m_uiPanel.GetObject("btn_refresh", UIObject.UIObjectType.Button) as UIButton;
        m_txtRefresh = m_uiPanel.GetObject("txt_refresh", UIObject.UIObjectType.Text) as UIText;

        // The cooldown lives on FriendManager, so reopening the panel during it restores the
        // disabled state instead of starting fresh.
        if (FriendManager.m_fRefreshTime > GameRoot.m_fTimeSinceGameStart)
            m_btnRefresh.SetState(2);

        // Draws the cached suggestions right away; the request that follows is for newer data from
        // the server.
        ShowTuiJian();
        FriendManager.SendGetTuiJianMsg();
        RegEvent(EventManager.EventType.Update, OnUpdate);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Runs each frame via the Update event, but only while the button is in state 2. It shows the
    /// TimeSpan's Seconds part in brackets. Once game time passes m_fRefreshTime, it restores the
    /// plain label and returns the button to state 0.
    /// </summary>
    private void OnUpdate()
    {
        if (m_btnRefresh.m_nState == 2)
        {
            float fCooldown = FriendManager.m_fRefreshTime - GameRoot.m_fTimeSinceGameStart;

            System.TimeSpan ts = System.TimeSpan.FromSeconds(fCooldown);

            if (FriendManager.m_fRefreshTime > GameRoot.m_fTimeSinceGameStart)
            {
                m_txtRefresh.SetText(StringManager.GetString("FRIEND_REFRESH") + "(" + ts.Seconds + ")");
            }
            else
            {
                m_txtRefresh.SetText(StringManager.GetString("FRIEND_REFRESH"));
                m_btnRefresh.SetState(0);
            }
        }
    }

    void OnButtonClose()
    {
        Close(false);
    }

    /// <summary>
    /// Only sends the request; this panel does not set the cooldown time or button state here.
    /// </summary>
    void OnButtonRefresh()
    {
        FriendManager.SendGetTuiJianMsg();
    }

    /// <summary>
    /// Friend group 1 is capped at 40, and that check comes first. The target is the playerid
    /// string stored in the selected row's m_UserData by ShowTuiJian, so a row must be selected
    /// when this fires.
    /// </summary>
    void OnButtonAdd()
    {
        if (FriendManager.GetFriendGroup(1).Count >= 40)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NUM_ENOUGH"), 2.0f);
            return;
        }

        string strGuid = (string)m_listTuiJian.m_pSelectElement.m_UserData;
        if (FriendManager.GetFriend(strGuid) != null)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_IS_FRIEND"), 2.0f);
        }
        else if (RoleInfo.m_strGuid == strGuid)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NOT_ADD_SELF"), 2.0f);
        }
        else
        {
            Network.Send(new CS_AddFriendRequest{ guid = strGuid });
            // The row is removed locally as soon as the request is sent, without waiting for the
            // server's reply.
            m_listTuiJian.RemoveLine(m_listTuiJian.m_pSelectElement, true);
            TipsManage.ShowTips(StringManager.GetString("FRIEND_APPLY_SEND"), 2.0f);
        }
    }

    //////////////////////////////////////////////////////////////////////
    void GetAddResultMsg(GaldevioPacket p)
    {
        SC_AddFriendRequest sp = new SC_AddFriendRequest(p);

        bool bAdd = false;

        foreach (FriendOne one in FriendManager.m_FriendList)
        {
            if (one.playerid == sp.friendData.playerid)
            {
                bAdd = true;
                break;
            }
        }

        if (!bAdd)
        {
            FriendManager.m_FriendList.Add(sp.friendData);
        }

        for (int i = FriendManager.m_SuggistList.Count - 1; i >= 0; --i)
        {
            if (FriendManager.m_SuggistList[i].playerid == sp.friendData.playerid)
            {
                FriendManager.m_SuggistList.RemoveAt(i);
                break;
            }
        }

        ShowTuiJian();
    }

    /// <summary>
    /// Clears and refills the list on every call, so it can be called again after any change to the
    /// suggestion or friend lists.
    /// </summary>
    internal void ShowTuiJian()
    {
        m_listTuiJian.Clear();

        // Negating the comparison sorts by offlinetime in descending order, e.g. 500 comes before
        // 200. The sort reorders FriendManager's shared list in place.
        FriendManager.m_SuggistList.Sort((SuggistOne a, SuggistOne b) =>
        {
            return -a.offlinetime.CompareTo(b.offlinetime);
        });

        for (int i = 0; i < FriendManager.m_SuggistList.Count; ++i)
        {
            SuggistOne suggestOne = FriendManager.m_SuggistList[i];

            // Suggestions who are already friends are skipped without a row, so the list can hold
            // fewer rows than m_SuggistList.
            if( null != FriendManager.GetFriend(suggestOne.playerid))
                continue;

            UIList.Element ele = m_listTuiJian.AddLine(0, false, true, -1);
            UIText line_name = ele.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
            UIText line_leaveTime = ele.m_Collection.GetObject("txt_leave_time", UIObject.UIObjectType.Text) as UIText;
            UIText line_power = ele.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text) as UIText;
            UIText line_juntuan = ele.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text) as UIText;
            UIText line_level = ele.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
            UIText line_vip = ele.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text) as UIText;
            UIImage imageHead = ele.m_Collection.GetObject("nc_vipheadkuang", UIObject.UIObjectType.Image) as UIImage;
            UIImage image_vip = ele.m_Collection.GetObject("image_vip", UIObject.UIObjectType.Image) as UIImage;
            UIIcon line_icon = ele.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon) as UIIcon;
            UIButton btnAdd = ele.m_Collection.GetObject("btn_add", UIObject.UIObjectType.Button) as UIButton;
            btnAdd.m_pCallBack = OnButtonAdd;

            line_icon.Load(suggestOne.icon.ToString(), suggestOne.color, Item.ItemType.Partner);
            line_name.SetText(GameCommon.GetQualityColor(suggestOne.name, suggestOne.color));
            line_leaveTime.SetText(FriendManager.GetLeaveTime(suggestOne.offlinetime));
            line_power.SetText(GameCommon.changeWan(suggestOne.battlevar, 100));
            string faction = suggestOne.faction;
            // An empty faction shows the GUILD_TIP13 string after the label instead of a blank
            // name.
            if (faction == "")
            {
                line_juntuan.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + StringManager.GetString("GUILD_TIP13"));
            }
            else
            {
                line_juntuan.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + suggestOne.faction);
            }
            
            line_level.SetText("Lv." + suggestOne.level);
            // Any VIP level above zero picks the "1" frame images; zero picks the "0" ones. The
            // number itself is still shown below.
            if (suggestOne.vip > 0)
            {
                image_vip.Load("nc_vipkuang1", false);
                imageHead.Load("nc_vipheadkuang1", false);
            }
            else {
                image_vip.Load("nc_vipkuang0", false);
                imageHead.Load("nc_vipheadkuang0", false);
            }
            
            line_vip.SetText(suggestOne.vip.ToString());
            // OnButtonAdd reads this value back as the target's GUID.
            ele.m_UserData = suggestOne.playerid;
        }

        m_listTuiJian.AdjustSize();
        m_listTuiJian.ResetAnim(4000f, GameRoot.m_uGameFrame + 1);
    }

}


/// <summary>
/// Takes a player name and sends a friend request by name after local checks; the dialog closes
/// only once a request is sent.
/// </summary>
class UIFriendAdd : IGameUI<UIFriendAdd>
{
    private UIPanel m_uiPanel = null;
    private UIEdit m_editName = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uifriendadd.xml");


        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;
        }

        m_uiPanel.SetCallBack("", OnButtonClose);

        UIButton btnCancel = m_uiPanel.GetObject("btn_cancel", UIObject.UIObjectType.Button) as UIButton;
        if (btnCancel != null)
        {
            btnCancel.m_pCallBack = OnButtonClose;
        }

        m_uiPanel.SetCallBack("btn_ok", OnButtonOK);

        m_editName = m_uiPanel.GetObject("edit_name", UIObject.UIObjectType.Edit) as UIEdit;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnButtonClose()
    {
        Close(false);
    }

    /// <summary>
    /// The checks run in order: empty input, already a friend by name, own name, then the 40-friend
    /// cap. Only the first failing check shows its tip.
    /// </summary>
    void OnButtonOK()
    {
        if (m_editName.m_strInput != "")
        {
            if (FriendManager.GetFriendByName(m_editName.m_strInput) != null)
            {
                TipsManage.ShowTips(StringManager.GetString("FRIEND_IS_FRIEND"), 2.0f);
            }
            else if (RoleInfo.m_strName == m_editName.m_strInput)
            {
                TipsManage.ShowTips(StringManager.GetString("FRIEND_NOT_ADD_SELF"), 2.0f);
            }
            else if (FriendManager.GetFriendGroup(1).Count >= 40)
            {
                TipsManage.ShowTips(StringManager.GetString("FRIEND_NUM_ENOUGH"), 2.0f);
            }
            else
            {
                Network.Send(new CS_AddFriendRequestByName { name = m_editName.m_strInput });
                Close(false);
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_ADD_NO_NAME"), 2.0f);
        }
    }
}
