/*
 * Drives the friends panel: it builds the panel from ui/uifriend.xml, wires its buttons, and fills
 * one shared list control with one of four views (friends, energy gifts, blacklist, applications)
 * chosen by ShowFriendList. ShowFriendList records the current tab in m_eCurTab, toggles which
 * action buttons are shown, then calls the matching Show* method. That method splits the entries
 * from FriendManager into online and offline groups, sorts each group with a comparer and appends
 * them as rows. Row buttons and one-key buttons send network messages, while the refresh paths
 * (UpdateGiveState, OnGetEnergy, OnBlackChange, UpdateFriendList and the FriendChange and
 * EnergyChange events) check m_eCurTab and update only the view on screen. Each row stores its
 * player id as user data, except on the blacklist, where it stores the FriendOne itself.
 */
using System.Collections.Generic;
using UnityEngine;

// 好友面板
class UIFriend : IGameUI<UIFriend>
{
    // 排序类
    class FriendCompare0 : Comparer<FriendOne>
    {
        // 排序
        public override int Compare(FriendOne x, FriendOne y)
        {
            // Negated so entries with a larger offlinetime come first; for example 500 sorts ahead
            // of 300.
            int nResult = -x.offlinetime.CompareTo(y.offlinetime);
            if (0 == nResult)
            {
                // The callers put only offlinetime -1 entries into their online groups, so within
                // an online group this ascending level comparison decides the order; with levels
                // 10 and 20 the level-10 entry comes first.
                nResult = x.level.CompareTo(y.level);
                if (0 == nResult)
                {
                    // Last tie breaker, ascending battlevar; fully equal entries return 0, and
                    // List.Sort is not stable, so such entries may appear in either order.
                    nResult = x.battlevar.CompareTo(y.battlevar);
                }
            }
            return nResult;
        }
    };

    // 排序类
    class FriendCompare1 : Comparer<FriendOne>
    {
        // 排序
        public override int Compare(FriendOne x, FriendOne y)
        {
            // Same ordering as FriendCompare0: descending offlinetime, then ascending level, then
            // ascending battlevar; ShowEnergyList uses this one.
            int nResult = -x.offlinetime.CompareTo(y.offlinetime);
            if (0 == nResult)
            {
                nResult = x.level.CompareTo(y.level);
                if (0 == nResult)
                {
                    nResult = x.battlevar.CompareTo(y.battlevar);
                }
            }
            return nResult;
        }
    };

    // 排序类
    class FriendCompare2 : Comparer<FriendOne>
    {
        // 排序
        public override int Compare(FriendOne x, FriendOne y)
        {
            // Same ordering again, used by ShowBlackList; changing one comparer does not change
            // the others.
            int nResult = -x.offlinetime.CompareTo(y.offlinetime);
            if (0 == nResult)
            {
                nResult = x.level.CompareTo(y.level);
                if (0 == nResult)
                {
                    nResult = x.battlevar.CompareTo(y.battlevar);
                }
            }
            return nResult;
        }
    };

    // 排序类
    class FriendCompare3 : Comparer<FriendOne>
    {
        // 排序
        public override int Compare(FriendOne x, FriendOne y)
        {
            // Same ordering, used by ShowApplyList for pending applications.
            int nResult = -x.offlinetime.CompareTo(y.offlinetime);
            if (0 == nResult)
            {
                nResult = x.level.CompareTo(y.level);
                if (0 == nResult)
                {
                    nResult = x.battlevar.CompareTo(y.battlevar);
                }
            }
            return nResult;
        }
    };

    // 好友类型
    internal enum EFriendTab
    {
        /// <summary>
        /// Values double as indices into m_btnTabs and m_txtTabs and as the digit in the btn_tabN
        /// and txt_tabN control names, so their order must match the layout file.
        /// </summary>
        E_FRIEND = 0,
        E_ENERGY,
        E_BLACK,
        E_APPLY,
        /// <summary>
        /// Not a tab: it sizes the tab arrays (4 entries) and is the initial m_eCurTab, meaning no
        /// view has been chosen yet.
        /// </summary>
        E_NULL,
    };

    UIPanel m_uiPanel = null;
    /// <summary>
    /// One list control shared by all four tabs; each Show* method clears it and adds rows with a
    /// different first argument to AddLine (0 friends, 1 energy, 2 blacklist, 3 applications).
    /// </summary>
    UIList m_listFriend = null;
    /// <summary>
    /// Shows the friend count on the friends tab and the remaining gift claims on the energy tab;
    /// ShowFriendList blanks it, so the blacklist and application tabs leave it empty.
    /// </summary>
    UIText m_txtCurNum = null;
    /// <summary>
    /// Badge images for the energy and application tabs; their visibility comes from FriendManager,
    /// and OnUpdate moves them with the tab button state.
    /// </summary>
    UIImage m_imageEnergy = null;
    UIImage m_imageApply = null;
    UIButton[] m_btnTabs = new UIButton[(int)EFriendTab.E_NULL];
    UIText[] m_txtTabs = new UIText[(int)EFriendTab.E_NULL];
    UIButton m_btnOneKeyGet = null;
    UIButton m_btnOneKeyGive = null;
    UIButton m_btnOneKeyAgree = null;
    UIButton m_btnOneKeyRefuse = null;
    /// <summary>
    /// Starts at E_NULL, so UpdateFriendList, OnBlackChange, OnGetEnergy and OnEnergyChange do
    /// nothing until ShowFriendList has picked a tab.
    /// </summary>
    EFriendTab m_eCurTab = EFriendTab.E_NULL;
    /// <summary>
    /// Read once when the panel object is built; its m_uOverLimit is the energy ceiling checked
    /// before any energy claim.
    /// </summary>
    PartnerAutoInc.AutoIncConfig m_EnergyConfig = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);

    // 创建
    protected override void
    OnCreate()
    {
        // 创建面板
        m_uiPanel = UIManager.CreatePanel("ui/uifriend.xml");

        // 设置回调函数
        m_uiPanel.SetCallBack("btnclose", OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        // Each control name maps to a handler; btn_tab0 to btn_tab3 follow EFriendTab order.
        m_uiPanel.SetCallBack("btn_tuijian", OnButtonTuiJian, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_add", OnButtonAdd, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_tab0", OnButtonFriend, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_tab1", OnButtonEnergy, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_tab2", OnButtonBlack, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_tab3", OnButtonApply, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_onekey_get", OnButtonOneKeyGet, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_onekey_give", OnButtonOneKeyGive, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_onekey_agree", OnButtonOneKeyAgree, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_onekey_refuse", OnButtonOneKeyRefuse, UIObject.UIObjectType.TypeMax, null);

        // 获取指针
        m_listFriend = (UIList)m_uiPanel.GetObject("list_friend", UIObject.UIObjectType.List);
        m_txtCurNum = (UIText)m_uiPanel.GetObject("txt_friend_num", UIObject.UIObjectType.Text);
        m_imageEnergy = (UIImage)m_uiPanel.GetObject("image_red1", UIObject.UIObjectType.Image);
        m_imageApply = (UIImage)m_uiPanel.GetObject("image_red3", UIObject.UIObjectType.Image);
        // Badges take their first visibility here; OnFriendChange and OnGetEnergy refresh them
        // later.
        m_imageEnergy.SetVisible(FriendManager.GetEnergyState());
        m_imageApply.SetVisible(FriendManager.GetApplyState());

        // 获取指针
        for (int i = 0; i < (int)EFriendTab.E_NULL; i++)
        {
            // Builds names such as btn_tab2 and txt_tab2 from the loop index, relying on the
            // EFriendTab order.
            m_btnTabs[i] = (UIButton)m_uiPanel.GetObject("btn_tab" + i, UIObject.UIObjectType.Button);
            m_txtTabs[i] = (UIText)m_uiPanel.GetObject("txt_tab" + i, UIObject.UIObjectType.Text);
        }
        m_btnOneKeyGet = (UIButton)m_uiPanel.GetObject("btn_onekey_get", UIObject.UIObjectType.Button);
        m_btnOneKeyGive = (UIButton)m_uiPanel.GetObject("btn_onekey_give", UIObject.UIObjectType.Button);
        m_btnOneKeyAgree = (UIButton)m_uiPanel.GetObject("btn_onekey_agree", UIObject.UIObjectType.Button);
        m_btnOneKeyRefuse = (UIButton)m_uiPanel.GetObject("btn_onekey_refuse", UIObject.UIObjectType.Button);
        // Every tab-specific control starts hidden; OnCreate does not choose a tab, so they stay
        // hidden and the list stays empty until ShowFriendList is called.
        m_uiPanel.SetObjectVisible("txt_tips", false);
        m_uiPanel.SetObjectVisible("btn_tuijian", false);
        m_uiPanel.SetObjectVisible("txt_tuijian", false);
        m_uiPanel.SetObjectVisible("btn_add", false);
        m_uiPanel.SetObjectVisible("txt_add", false);
        m_uiPanel.SetObjectVisible("btn_onekey_get", false);
        m_uiPanel.SetObjectVisible("txt_onekey_get", false);
        m_uiPanel.SetObjectVisible("btn_onekey_give", false);
        m_uiPanel.SetObjectVisible("txt_onekey_give", false);
        m_uiPanel.SetObjectVisible("btn_onekey_agree", false);
        m_uiPanel.SetObjectVisible("txt_onekey_agree", false);
        m_uiPanel.SetObjectVisible("btn_onekey_refuse", false);
        m_uiPanel.SetObjectVisible("txt_onekey_refuse", false);
        m_uiPanel.SetObjectVisible("txt_energy_max", false);
        m_uiPanel.SetObjectVisible("txt_friend_max", false);

        // 显示金币砖石体力
        List<UIMoneyInfoList.MoneyType> listType = new List<UIMoneyInfoList.MoneyType>();
        // The order of this list is the order handed to the shared money bar, which is then
        // parented to this panel.
        listType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        listType.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
        listType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        listType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(listType, 200.0f, 0.0f, true);
        // Instance(false) is used here to reach the bar set up on the line above and attach it to
        // this panel.
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // 好友改变
        RegEvent(EventManager.EventType.FriendChange, OnFriendChange);

        // 体力改变
        RegEvent(EventManager.EventType.EnergyChange, OnEnergyChange);
    }

    // 销毁
    protected override void
    OnDestroy()
    {
        // 销毁面板
        m_uiPanel.Destroy();
    }

    // 更新
    internal override void 
    OnUpdate()
    {
        // Called on each update: index 1 is the energy tab and index 3 the application tab,
        // matching EFriendTab, so each badge follows its own button.
        UpdateButtonRedPoint(m_btnTabs[1], m_imageEnergy);
        UpdateButtonRedPoint(m_btnTabs[3], m_imageApply);
    }

    // 更新红点
    void
    UpdateButtonRedPoint(UIButton btn, UIObject red)
    {
        // 计算位置
        float XPos = red.m_fInitX;
        float YPos = red.m_fInitY;
        // Any non-zero button state shifts the badge 10 units right of its initial spot; for
        // example an initial X of 100 becomes 110 while the tab is selected (state 2) and returns
        // to 100 at state 0.
        if (0 != btn.m_nState)
        {
            XPos += 10;
        }

        // 是否改变
        if (XPos != red.m_Rect.m_fLeft || YPos != red.m_Rect.m_fTop)
        {
            // Only moves the badge when the computed spot differs from its current rect, so an
            // unchanged badge is not repositioned every update.
            red.SetPosition(XPos, YPos);
        }
    }

    // 好友改变
    void
    OnFriendChange()
    {
        // Refreshes both badges, then rebuilds whichever tab is current; if m_eCurTab is still
        // E_NULL the switch in ShowFriendList matches no case and the list is not filled.
        m_imageEnergy.SetVisible(FriendManager.GetEnergyState());
        m_imageApply.SetVisible(FriendManager.GetApplyState());
        ShowFriendList(m_eCurTab);
    }

    // 体力改变
    void
    OnEnergyChange()
    {
        // Only touches the one-key claim button while the energy tab is shown and that button is
        // visible, which ShowEnergyList arranges when there is at least one claimable gift.
        if (EFriendTab.E_ENERGY == m_eCurTab && m_btnOneKeyGet.m_bVisible)
        {
            // Example: with m_uEnergy 120 and m_uOverLimit 120, bCan is false, the button goes to
            // state 2 and txt_energy_max is shown; at 119 the button returns to state 0 and the
            // note hides.
            bool bCan = RoleInfo.m_uEnergy < m_EnergyConfig.m_uOverLimit;
            m_btnOneKeyGet.SetState(bCan ? 0 : 2);
            m_uiPanel.SetObjectVisible("txt_energy_max", m_btnOneKeyGet.m_bVisible && !bCan);
        }
    }

    // 关闭按钮
    void
    OnButtonClose()
    {
        // Navigates back first, then closes this panel.
        GameUIManager.skipBackExcludeMain();
        // 关闭面板
        Close(false);
    }

    // 点击好友
    void
    OnButtonFriend()
    {
        // The four tab handlers differ only in the EFriendTab they pass; all view switching goes
        // through ShowFriendList.
        ShowFriendList(EFriendTab.E_FRIEND);
    }

    // 点击体力
    void
    OnButtonEnergy()
    {
        ShowFriendList(EFriendTab.E_ENERGY);
    }

    // 点击黑名单
    void
    OnButtonBlack()
    {
        ShowFriendList(EFriendTab.E_BLACK);
    }

    // 点击申请
    void
    OnButtonApply()
    {
        ShowFriendList(EFriendTab.E_APPLY);
    }

    // 显示好友列表
    internal void 
    ShowFriendList(EFriendTab eTab = EFriendTab.E_FRIEND)
    {
        // 记录
        m_eCurTab = eTab;

        // 置文本
        m_uiPanel.SetObjectVisible("txt_tips", EFriendTab.E_FRIEND == m_eCurTab);
        // Visibility here depends on the tab alone; the Show* method called below may change it
        // again, for example when its list is empty.
        m_uiPanel.SetObjectVisible("btn_tuijian", EFriendTab.E_FRIEND == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_tuijian", EFriendTab.E_FRIEND == m_eCurTab);
        m_uiPanel.SetObjectVisible("btn_add", EFriendTab.E_FRIEND == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_add", EFriendTab.E_FRIEND == m_eCurTab);
        m_uiPanel.SetObjectVisible("btn_onekey_get", EFriendTab.E_ENERGY == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_onekey_get", EFriendTab.E_ENERGY == m_eCurTab);
        // Shown for the whole energy tab here; ShowEnergyList then narrows it to the case where
        // energy has reached the cap.
        m_uiPanel.SetObjectVisible("txt_energy_max", EFriendTab.E_ENERGY == m_eCurTab);
        m_uiPanel.SetObjectVisible("btn_onekey_give", EFriendTab.E_FRIEND == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_onekey_give", EFriendTab.E_FRIEND == m_eCurTab);
        m_uiPanel.SetObjectVisible("btn_onekey_agree", EFriendTab.E_APPLY == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_onekey_agree", EFriendTab.E_APPLY == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_friend_max", EFriendTab.E_APPLY == m_eCurTab);
        m_uiPanel.SetObjectVisible("btn_onekey_refuse", EFriendTab.E_APPLY == m_eCurTab);
        m_uiPanel.SetObjectVisible("txt_onekey_refuse", EFriendTab.E_APPLY == m_eCurTab);
        // Cleared on every switch; only ShowAllFriendList and ShowEnergyList write a new value.
        m_txtCurNum.SetText("");

        // 记录
        for (int i = 0; i < (int)EFriendTab.E_NULL; i++)
        {
            // The current tab's button gets state 2 and its label a brighter colour at 1.2 scale;
            // the others go back to state 0 and scale 1.0.
            m_btnTabs[i].SetState(i == (int)m_eCurTab ? 2 : 0);
            m_txtTabs[i].SetDefaultColor((i == (int)m_eCurTab) ? 0xffFFF5DB : 0xffD6D1CB);
            m_txtTabs[i].SetFontScale(i == (int)m_eCurTab ? 1.2f : 1.0f);
        }
                
        // 显示列表
        switch (eTab)
        {
            // E_NULL matches no case, so calling with it resets the tab visuals without filling
            // the list.
            case EFriendTab.E_FRIEND:
                ShowAllFriendList();
                break;
            case EFriendTab.E_ENERGY:
                ShowEnergyList();
                break;
            case EFriendTab.E_BLACK:
                ShowBlackList();
                break;
            case EFriendTab.E_APPLY:
                ShowApplyList();
                break;
        }
    }

    // 显示好友列表
    void
    ShowAllFriendList()
    {   
        // 在线的玩家
        List<FriendOne> listOn = new List<FriendOne>();
        // 离线的玩家
        List<FriendOne> listOff = new List<FriendOne>();
        // 在线已送礼的
        List<FriendOne> listOn1 = new List<FriendOne>();
        // 离线已送礼的
        List<FriendOne> listOff1 = new List<FriendOne>();

        // 好友列表
        List<FriendOne> list = FriendManager.GetFriendGroup(1);

        // 分配玩家
        for (int i = 0; i < list.Count; i++)
        {
            // Splits into four groups by two flags: sendgift 1 marks a gift already sent, and
            // offlinetime -1 marks an online friend.
            FriendOne one = list[i];
            if (one.sendgift == 1)
            {
                if (one.offlinetime == -1)
                    listOn1.Add(one);
                else
                    listOff1.Add(one);
            }
            else
            {
                if (one.offlinetime == -1)
                    listOn.Add(one);
                else
                    listOff.Add(one);
            }
        }

        // 排序
        FriendCompare0 comp = new FriendCompare0();
        // Each group is sorted on its own before they are joined, so the comparer never mixes the
        // groups.
        listOn.Sort(comp);
        listOff.Sort(comp);
        listOn1.Sort(comp);
        listOff1.Sort(comp);

        // 重新组织
        listOn.AddRange(listOff);
        // The final order is online not yet gifted, offline not yet gifted, online gifted, offline
        // gifted; for example friends A (online, gifted), B (offline, not gifted) and C (online,
        // not gifted) show as C, B, A.
        listOn.AddRange(listOn1);
        listOn.AddRange(listOff1);

        // 数量
        m_txtCurNum.SetText(StringManager.GetString("FRIEND_CUR_NUM") + ":" + listOn.Count + "/40");
        // The 40 in the count text is the same friend cap written out in OnButtonAdd, OnClickYes,
        // ShowApplyList and OnButtonOneKeyAgree; the tips text shows only when there are no
        // friends.
        m_uiPanel.SetObjectVisible("txt_tips", 0 == listOn.Count);

        // 是否显示一键送礼
        bool bGive = false;
        // Clears the shared list before adding rows, so rows from the previous tab never remain.
        m_listFriend.Clear();
        for (int i = 0; i < listOn.Count; i++)
        {
            // 增加列表
            UIList.Element element = m_listFriend.AddLine(0, false, true, -1);
            FriendOne one = listOn[i];
            UIText txtName = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            UIText txtLeaveTime = (UIText)element.m_Collection.GetObject("txt_leave_time", UIObject.UIObjectType.Text);
            UIText txtPower = (UIText)element.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text);
            UIText txtJunTuan = (UIText)element.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text);
            UIText txtLevel = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
            UIText txtVip = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
            UIImage imageBack = (UIImage)element.m_Collection.GetObject("nc_vipheadkuang", UIObject.UIObjectType.Image);
            UIImage imageVip = (UIImage)element.m_Collection.GetObject("image_vip", UIObject.UIObjectType.Image);
            UIIcon iconPartner = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
            UIButton btnGive = (UIButton)element.m_Collection.GetObject("btn_give", UIObject.UIObjectType.Button);
            // Clicking the portrait goes to OnClickFriend, which reads the id stored in
            // element.m_UserData at the end of this loop.
            iconPartner.m_pCallBack = OnClickFriend; // 点击好友
            UIButton button;
            button = (UIButton)element.m_Collection.GetObject("valentineday", UIObject.UIObjectType.Button);
            // This button carries the FriendOne itself, because OnValentineDayClick reads it from
            // UIManager.m_pSender rather than from the list selection.
            button.m_UserData = one;
            button.m_pCallBack = OnValentineDayClick;
            // The button is hidden when the event is not open; its callback is still set.
            if (ValentineDayManage.JudgeValentineDayOpen() == false)
            {
                button.SetVisible(false);
            }           
            // Rows already gifted get state 2 and no callback; the others route to OnButtonGive.
            if (one.sendgift == 1)
                btnGive.SetState(2);
            else
            {
                btnGive.m_pCallBack = OnButtonGive;
                bGive = true;
            }

            // 填充数据                     
            iconPartner.Load(one.icon.ToString(), one.color, Item.ItemType.Partner, 0);
            txtName.SetText(GameCommon.GetQualityColor(one.name, one.color));
            // Online friends have offlinetime -1, which the uint cast turns into 4294967295 before
            // GetLeaveTime formats it.
            txtLeaveTime.SetText(FriendManager.GetLeaveTime((uint)one.offlinetime));
            txtPower.SetText(GameCommon.changeWan(one.battlevar, 100));
            // An empty faction name is replaced by the GUILD_TIP13 string.
            string name = one.factionname == "" ? StringManager.GetString("GUILD_TIP13") : one.factionname;
            txtJunTuan.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + name);
            txtLevel.SetText("Lv." + one.level);
            // Any positive vip level picks the images ending in 1; 0 or below picks the ones
            // ending in 0.
            if (one.vip > 0)
            {
                imageVip.Load("nc_vipkuang1", false);
                imageBack.Load("nc_vipheadkuang1", false);
            }
            else
            {
                imageVip.Load("nc_vipkuang0", false);
                imageBack.Load("nc_vipheadkuang0", false);
            }
            txtVip.SetText(one.vip.ToString());
            // The player id stored here is what OnButtonGive, OnClickFriend and UpdateGiveState
            // read back as a string.
            element.m_UserData = one.playerid;
        }
        // Recomputes the list layout once after all rows are added.
        m_listFriend.AdjustSize();

        // 一键送礼
        m_uiPanel.SetObjectVisible("btn_onekey_give", listOn.Count > 0);
        // The one-key give controls show whenever there is at least one friend, whether or not any
        // gift is still unsent; OnButtonOneKeyGive handles the case where all are sent.
        m_uiPanel.SetObjectVisible("txt_onekey_give", listOn.Count > 0);
    }

    // 更新
    internal void
    UpdateGiveState(string strPlayerID)
    {
        // 找到送礼
        if (m_eCurTab == EFriendTab.E_FRIEND)
        {
            // Only acts while the friends tab is on screen, since other tabs store different row
            // data; it marks the first row whose id matches and stops.
            for (int i = 0; i < m_listFriend.m_ListElement.Count; i++)
            {
                UIList.Element element = m_listFriend.m_ListElement[i];
                string playerID = (string)element.m_UserData;
                if (playerID == strPlayerID)
                {
                    // 找到送礼按钮
                    UIButton uiFuxing = (UIButton)element.m_Collection.GetObject("btn_give", UIObject.UIObjectType.Button);
                    // The null check covers a row without btn_give; state 2 matches what
                    // ShowAllFriendList sets for rows already gifted.
                    if (null != uiFuxing)
                        uiFuxing.SetState(2);
                    break;
                }
            }
        }
    }

    // 点击了送礼
    void
    OnButtonGive()
    {
        // Relies on the list's selected element being the row whose give button was clicked; its
        // user data is the id set in ShowAllFriendList.
        string strPlayerID = (string)m_listFriend.m_pSelectElement.m_UserData;
        SendGiveMsg(strPlayerID);
    }

    // 发送送礼
    void
    SendGiveMsg(string playerID)
    {
        // 发送
        CS_JingLiGift kMsg = new CS_JingLiGift();
        // Only the target id is set before sending; OnButtonOneKeyGive passes an empty id here.
        kMsg.playerid = playerID;
        Network.Send(kMsg);
    }

    // 点击好友
    void
    OnClickFriend()
    {
        // Reads the selected row's user data as a string id, so this handler works only on tabs
        // whose rows store the id.
        string strPlayerID = (string)m_listFriend.m_pSelectElement.m_UserData;
        showFirendsInfo(strPlayerID);
    }
    //情人节点击送礼物按钮
    void
    OnValentineDayClick()
    {
        //获取控件绑定的用户数据
        FriendOne one = (FriendOne)UIManager.m_pSender.m_UserData;

        // Stops when the sender carries no FriendOne.
        if (one == null) return;

        //若之前显示过opionWindow面板，点击后隐藏
        if (IGameUI<UIValentineDayItemGiving>.Instance(false) != null)
        {
            // Acts as a toggle: if Instance(false) finds the giving panel it is told to hide its
            // buttons for this sender, otherwise Instance(true) is used and the panel is shown for
            // the clicked button.
            IGameUI<UIValentineDayItemGiving>.Instance(false).HideBtnPanel(UIManager.m_pSender as UIButton, one.playerid, ITEMGIVINGTYPE.ITEMGIVINGTYPE_0);
        }

        //显示opionWindow面板
        else
        {
            IGameUI<UIValentineDayItemGiving>.Instance(true).ShowBtnPanel(UIManager.m_pSender as UIButton, one.playerid, ITEMGIVINGTYPE.ITEMGIVINGTYPE_0);
        }
    }

    // 单人好友信息查看
    internal void
    showFirendsInfo(string playid)
    {
        // 请求数据
        ChatManage.showPlayerInfo(playid, TIAOZHAN_TYPE.TIAOZHAN_TYPE_FRIENDS);
    }

    // 点击推荐
    void
    OnButtonTuiJian()
    {
        // Only Instance() is called; no data from this panel is passed on.
        IGameUI<UIFiendTuiJian>.Instance();
    }

    // 点击添加
    void
    OnButtonAdd()
    {
        // 数量判断
        int curNum = FriendManager.GetFriendGroup(1).Count;
        // Blocks the add dialog at 40 or more friends; for example with 40 friends the
        // FRIEND_NUM_ENOUGH tip shows and UIFriendAdd is not opened.
        int num = 40;
        if (curNum >= num)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NUM_ENOUGH"), 2.0f);
            return;
        }

        IGameUI<UIFriendAdd>.Instance();
    }

    // 点击一键送礼
    void 
    OnButtonOneKeyGive()
    {
        // 送礼完毕
        bool bFlag = true;
        // Scans the friends group for any friend whose sendgift is not 1; an empty group leaves
        // bFlag true and shows the all-given tip.
        List<FriendOne> list = FriendManager.GetFriendGroup(1);
        for (int i = 0; i < list.Count; i++)
        {
            FriendOne one = list[i];
            if (one.sendgift != 1)
            {
                bFlag = false;
                break;
            }
        }
        // Returns early when every friend is already gifted; otherwise SendGiveMsg runs once with
        // an empty id rather than once per friend, and a confirmation tip follows.
        if (bFlag)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_ONEKEY_GIVE_OVER"), 2.0f);
            return;
        }

        // 发送
        SendGiveMsg("");

        // 提示
        TipsManage.ShowTips(StringManager.GetString("FRIEND_ONEKEY_GIVE"), 2.0f);
    }

    // 更新
    internal void
    UpdateFriendList()
    {
        // Rebuilds only when the friends tab is current, so calls made while another tab is shown
        // are ignored.
        if (EFriendTab.E_FRIEND == m_eCurTab)
        {
            ShowAllFriendList();
        }
    }

    // 显示体力
    void
    ShowEnergyList()
    {
        // 数量
        m_txtCurNum.SetText(string.Format(StringManager.GetString("FRIEND_LEFT_ENERGY_TIMES"), FriendManager.m_nLeftNum + "/" + FriendManager.m_nTotalNum));
        
        // 在线的玩家
        List<FriendOne> listOn = new List<FriendOne>();
        // 离线的玩家
        List<FriendOne> listOff = new List<FriendOne>();

        // 好友列表
        List<FriendOne> list = FriendManager.GetFriendGroup(1);

        // 分配玩家
        for (int i = 0; i < list.Count; i++)
        {
            // Only friends with recvgift 1 enter the energy view; they are split by online state,
            // online first.
            FriendOne one = list[i];
            if (one.recvgift == 1)
            {
                if (one.offlinetime == -1)
                    listOn.Add(one);
                else
                    listOff.Add(one);
            }
        }

        // 排序
        FriendCompare1 comp = new FriendCompare1();
        listOn.Sort(comp);
        listOff.Sort(comp);

        // 重新组织
        listOn.AddRange(listOff);

        // Clears the shared list, then adds rows with 1 as the first argument to AddLine; the
        // claim button and image are looked up in each of those rows.
        m_listFriend.Clear();
        for (int i = 0; i < listOn.Count; i++)
        {
            // 增加列表
            UIList.Element element = m_listFriend.AddLine(1, false, true, -1);
            FriendOne one = listOn[i];
            // The id is stored first and is what OnGetEnergy compares against the claimed ids.
            element.m_UserData = one.playerid;
            UIText txtName = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            UIText txtLeaveTime = (UIText)element.m_Collection.GetObject("txt_leave_time", UIObject.UIObjectType.Text);
            UIText txtPower = (UIText)element.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text);
            UIText txtJunTuan = (UIText)element.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text);
            UIText txtLevel = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
            UIText txtVip = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
            UIImage imageBack = (UIImage)element.m_Collection.GetObject("nc_vipheadkuang", UIObject.UIObjectType.Image);
            UIImage imageVip = (UIImage)element.m_Collection.GetObject("image_vip", UIObject.UIObjectType.Image);
            UIIcon iconPartner = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
            UIButton btnGet = (UIButton)element.m_Collection.GetObject("btn_get", UIObject.UIObjectType.Button);
            UIImage imageGet = (UIImage)element.m_Collection.GetObject("image_get", UIObject.UIObjectType.Image);
            if (one.recvgift == 0)
            {
                btnGet.SetVisible(false);
                imageGet.SetVisible(false);
            }
            else
            {
                // A fresh local per row is captured by the delegate, so each claim button sends
                // its own row's id.
                string strPlayerID = one.playerid;
                btnGet.m_pCallBack = delegate()
                {
                    OnClickGetEnergy(strPlayerID);
                };
                imageGet.SetVisible(true);
            }

            // 填充数据                     
            iconPartner.Load(one.icon.ToString(), one.color, Item.ItemType.Partner, 0);
            txtName.SetText(GameCommon.GetQualityColor(one.name, one.color));
            txtLeaveTime.SetText(FriendManager.GetLeaveTime((uint)one.offlinetime));
            txtPower.SetText(GameCommon.changeWan(one.battlevar, 100));
            string name = one.factionname == "" ? StringManager.GetString("GUILD_TIP13") : one.factionname;
            txtJunTuan.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + name);
            txtLevel.SetText("Lv." + one.level);
            if (one.vip > 0)
            {
                imageVip.Load("nc_vipkuang1", false);
                imageBack.Load("nc_vipheadkuang1", false);
            }
            else
            {
                imageVip.Load("nc_vipkuang0", false);
                imageBack.Load("nc_vipheadkuang0", false);
            }
            txtVip.SetText(one.vip.ToString());
        }
        m_listFriend.AdjustSize();

        // 是否显示一键领取
        bool bOn = listOn.Count > 0;
        m_uiPanel.SetObjectVisible("btn_onekey_get", bOn);
        m_uiPanel.SetObjectVisible("txt_onekey_get", bOn);
        // Shown only when there is something to claim; the block below then hides it again unless
        // energy has reached m_uOverLimit, the same rule OnEnergyChange applies.
        m_uiPanel.SetObjectVisible("txt_energy_max", bOn);
        if (bOn)
        {
            bool bCan = RoleInfo.m_uEnergy < m_EnergyConfig.m_uOverLimit;
            m_btnOneKeyGet.SetState(bCan ? 0 : 2);
            m_uiPanel.SetObjectVisible("txt_energy_max", m_btnOneKeyGet.m_bVisible && !bCan);
        }
    }

    // 点击领取体力
    void
    OnClickGetEnergy(string strPlayerID)
    {
        // 剩余次数
        if (FriendManager.m_nLeftNum == 0)
        {
            // Refuses locally when no claims remain (m_nLeftNum 0) or when energy is at or above
            // m_uOverLimit, before any message is sent.
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NO_TIMES_ENERGY"), 2.0f);
            return;
        }

        // 是否达到上限
        if (RoleInfo.m_uEnergy >= m_EnergyConfig.m_uOverLimit)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_ENERGY_ENOUGH"), 2.0f);
            return;
        }

        // 发送一个领取或一键领取
        CS_GetJingLiGift kMsg = new CS_GetJingLiGift();
        // Carries the row's id; OnButtonOneKeyGet sends the same message with an empty id.
        kMsg.playerid = strPlayerID;
        Network.Send(kMsg);
    }

    // 领取体力
    internal void
    OnGetEnergy(List<string> listResult)
    {
        // 目前应该是在精力选项卡上
        if (m_eCurTab != EFriendTab.E_ENERGY)
        {
            // Ignored unless the energy tab is current, since otherwise the list rows are not
            // energy rows.
            return;
        }

        // 精力红点
        m_imageEnergy.SetVisible(FriendManager.GetEnergyState());

        // 数量
        m_txtCurNum.SetText(string.Format(StringManager.GetString("FRIEND_LEFT_ENERGY_TIMES"), FriendManager.m_nLeftNum + "/" + FriendManager.m_nTotalNum));

        // 刷新
        for (int i = m_listFriend.m_ListElement.Count - 1; i >= 0; i--)
        {
            UIList.Element element = m_listFriend.m_ListElement[i];
            string playerID = (string)element.m_UserData;
            // Walks backwards so removing a row does not shift the index of rows not yet visited;
            // every row whose id is in listResult is removed.
            if (listResult.Contains(playerID))
            {
                m_listFriend.RemoveLine(element, false);
            }
        }
        // Layout is recomputed once after all removals.
        m_listFriend.AdjustSize();
    }

    // 点击一键领取
    void
    OnButtonOneKeyGet()
    {
        // 目前应该是在精力选项卡上
        if (m_eCurTab != EFriendTab.E_ENERGY)
        {
            // Same guards as OnClickGetEnergy, plus this tab check; it then sends one message with
            // an empty id instead of a player id.
            return;
        }

        // 剩余次数
        if (FriendManager.m_nLeftNum == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NO_TIMES_ENERGY"), 2.0f);
            return;
        }

        // 是否达到上限
        if (RoleInfo.m_uEnergy >= m_EnergyConfig.m_uOverLimit)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_ENERGY_ENOUGH"), 2.0f);
            return;
        }

        // 发送一个领取或一键领取
        CS_GetJingLiGift kMsg = new CS_GetJingLiGift();
        kMsg.playerid = "";
        Network.Send(kMsg);
    }

    // 显示黑名单列表
    void
    ShowBlackList()
    {
        // 在线的玩家
        List<FriendOne> listOn = new List<FriendOne>();
        // 离线的玩家
        List<FriendOne> listOff = new List<FriendOne>();

        // 好友列表
        List<FriendOne> list = FriendManager.GetFriendGroup(2);

        // 分配玩家
        for (int i = 0; i < list.Count; i++)
        {
            // The blacklist comes from group 2 and is split only by online state, online first.
            FriendOne one = list[i];
            if (one.offlinetime == -1)
                listOn.Add(one);
            else
                listOff.Add(one);
        }

        // 排序
        FriendCompare2 comp = new FriendCompare2();
        listOn.Sort(comp);
        listOff.Sort(comp);

        // 重新组织
        listOn.AddRange(listOff);

        m_listFriend.Clear();
        for (int i = 0; i < listOn.Count; i++)
        {
            // 增加列表
            UIList.Element element = m_listFriend.AddLine(2, false, true, -1);
            FriendOne one = listOn[i];
            UIText txtName = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            UIText txtLeaveTime = (UIText)element.m_Collection.GetObject("txt_leave_time", UIObject.UIObjectType.Text);
            UIText txtPower = (UIText)element.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text);
            UIText txtJunTuan = (UIText)element.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text);
            UIText txtLevel = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
            UIText txtVip = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
            UIImage imageBack = (UIImage)element.m_Collection.GetObject("nc_vipheadkuang", UIObject.UIObjectType.Image);
            UIImage imageVip = (UIImage)element.m_Collection.GetObject("image_vip", UIObject.UIObjectType.Image);
            UIIcon iconPartner = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
            UIButton btnRelieve = (UIButton)element.m_Collection.GetObject("btn_jiechu", UIObject.UIObjectType.Button);
            // Every row shares OnClickJieChu, which finds its row through the list selection.
            btnRelieve.m_pCallBack = OnClickJieChu; // 点击解除

            // 填充数据                     
            iconPartner.Load(one.icon.ToString(), one.color, Item.ItemType.Partner, 0);
            txtName.SetText(GameCommon.GetQualityColor(one.name, one.color));
            txtLeaveTime.SetText(FriendManager.GetLeaveTime((uint)one.offlinetime));
            txtPower.SetText(GameCommon.changeWan(one.battlevar, 100));
            string name = one.factionname == "" ? StringManager.GetString("GUILD_TIP13") : one.factionname;
            txtJunTuan.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + name);
            txtLevel.SetText("Lv." + one.level);
            if (one.vip > 0)
            {
                imageVip.Load("nc_vipkuang1", false);
                imageBack.Load("nc_vipheadkuang1", false);
            }
            else
            {
                imageVip.Load("nc_vipkuang0", false);
                imageBack.Load("nc_vipheadkuang0", false);
            }
            txtVip.SetText(one.vip.ToString());
            // Unlike the other tabs, the row stores the whole FriendOne, since OnClickJieChu needs
            // the name and colour for its prompt; the string casts in OnButtonGive, OnClickFriend
            // and UpdateGiveState expect the other tabs' data.
            element.m_UserData = one;
        }
        m_listFriend.AdjustSize();
    }

    // 点击解除
    void
    OnClickJieChu()
    {
        // 确定按钮
        FriendOne one = (FriendOne)m_listFriend.m_pSelectElement.m_UserData;
        // Button order matters: CallBackSelect treats index 0 as OK.
        string[] content = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
        string msg = string.Format(StringManager.GetString("FRIEND_JIECHU_BLACK"), GameCommon.GetQualityColor(one.name, one.color));
        IGameUI<UIMessageBox>.Instance().ShowMessageBox(msg, content, CallBackSelect, "");
        // The player id is kept on the message box so CallBackSelect, which only receives a button
        // index, can read it back.
        IGameUI<UIMessageBox>.Instance(false).m_UserData = one.playerid;
    }

    // 回调
    void
    CallBackSelect(int btnIdnex)
    {
        // Only the first button (OK) sends the change; the other button does nothing.
        if (0 == btnIdnex)
        {
            string playerID = (string)IGameUI<UIMessageBox>.Instance(false).m_UserData;

            // 发送改变
            CS_ChangeFriendType kMsg = new CS_ChangeFriendType();
            kMsg.playerid = playerID;
            // Sends friendtype 5 for the player id stored by OnClickJieChu.
            kMsg.friendtype = 5;
            Network.Send(kMsg);
        }
    }

    // 黑名单改变
    internal void
    OnBlackChange()
    {
        // Rebuilds only while the blacklist is shown.
        if (m_eCurTab == EFriendTab.E_BLACK)
        {
            ShowBlackList();
        }
    }

    // 显示申请列表
    void
    ShowApplyList()
    {
        // 在线的玩家
        List<FriendOne> listOn = new List<FriendOne>();
        // 离线的玩家
        List<FriendOne> listOff = new List<FriendOne>();

        // 好友列表
        List<FriendOne> list = FriendManager.GetFriendGroup(3);

        // 分配玩家
        for (int i = 0; i < list.Count; i++)
        {
            // Applications come from group 3 and are split only by online state.
            FriendOne one = list[i];
            if (one.offlinetime == -1)
                listOn.Add(one);
            else
                listOff.Add(one);
        }

        // 排序
        FriendCompare3 comp = new FriendCompare3();
        listOn.Sort(comp);
        listOff.Sort(comp);

        // 重新组织
        listOn.AddRange(listOff);

        m_listFriend.Clear();
        for (int i = 0; i < listOn.Count; i++)
        {
            // 增加列表
            UIList.Element element = m_listFriend.AddLine(3, false, true, -1);
            FriendOne one = listOn[i];
            UIText txtName = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            UIText txtLeaveTime = (UIText)element.m_Collection.GetObject("txt_leave_time", UIObject.UIObjectType.Text);
            UIText txtPower = (UIText)element.m_Collection.GetObject("txt_power", UIObject.UIObjectType.Text);
            UIText txtJunTuan = (UIText)element.m_Collection.GetObject("txt_juntuan", UIObject.UIObjectType.Text);
            UIText txtLevel = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
            UIText txtVip = (UIText)element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
            UIImage imageBack = (UIImage)element.m_Collection.GetObject("nc_vipheadkuang", UIObject.UIObjectType.Image);
            UIImage imageVip = (UIImage)element.m_Collection.GetObject("image_vip", UIObject.UIObjectType.Image);
            UIIcon iconPartner = (UIIcon)element.m_Collection.GetObject("icon_partner", UIObject.UIObjectType.Icon);
            UIButton btnYes = (UIButton)element.m_Collection.GetObject("btn_yes", UIObject.UIObjectType.Button);
            UIButton btnNo = (UIButton)element.m_Collection.GetObject("btn_no", UIObject.UIObjectType.Button);
            // Agree and refuse read the id from the selected row at click time.
            btnYes.m_pCallBack = OnClickYes; // 点击同意
            btnNo.m_pCallBack = OnClickNo; // 点击拒绝

            // 填充数据                     
            iconPartner.Load(one.icon.ToString(), one.color, Item.ItemType.Partner, 0);
            txtName.SetText(GameCommon.GetQualityColor(one.name, one.color));
            txtLeaveTime.SetText(FriendManager.GetLeaveTime((uint)one.offlinetime));
            txtPower.SetText(GameCommon.changeWan(one.battlevar, 100));
            string name = one.factionname == "" ? StringManager.GetString("GUILD_TIP13") : one.factionname;
            txtJunTuan.SetText("#cffe53a" + StringManager.GetString("JUNTUAN") + ":#C " + name);
            txtLevel.SetText("Lv." + one.level);
            if (one.vip > 0)
            {
                imageVip.Load("nc_vipkuang1", false);
                imageBack.Load("nc_vipheadkuang1", false);
            }
            else
            {
                imageVip.Load("nc_vipkuang0", false);
                imageBack.Load("nc_vipheadkuang0", false);
            }
            txtVip.SetText(one.vip.ToString());
            // The stored id is read by OnClickYes and OnClickNo, and by the one-key handlers,
            // which walk every row.
            element.m_UserData = one.playerid;
        }
        m_listFriend.AdjustSize();

        // 是否显示一键处理
        bool bFew = list.Count > 1;
        // list.Count counts all applications, so the one-key controls need at least two; with a
        // single application only the row buttons show.
        m_uiPanel.SetObjectVisible("btn_onekey_agree", bFew);
        m_uiPanel.SetObjectVisible("txt_onekey_agree", bFew);
        m_uiPanel.SetObjectVisible("btn_onekey_refuse", bFew);
        m_uiPanel.SetObjectVisible("txt_onekey_refuse", bFew);
        m_uiPanel.SetObjectVisible("txt_friend_max", bFew);
        if (bFew)
        {
            // Example: with 40 friends bCan is false, the one-key agree button goes to state 2 and
            // txt_friend_max appears; with 39 it stays at state 0.
            bool bCan = FriendManager.GetFriendGroup(1).Count < 40;
            m_btnOneKeyAgree.SetState(bCan ? 0 : 2);
            m_uiPanel.SetObjectVisible("txt_friend_max", m_btnOneKeyAgree.m_bVisible && !bCan);
        }
    }

    // 点击同意
    void
    OnClickYes()
    {
        // 数量判断
        int curNum = FriendManager.GetFriendGroup(1).Count;
        // Per-row agree checks the 40 cap; per-row refuse has no such check.
        int num = 40;
        if (curNum < num)
        {
            // 申请者
            string strPlayerID = (string)m_listFriend.m_pSelectElement.m_UserData;
            SendAgreeMsg(strPlayerID);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NUM_ENOUGH"), 2.0f);
        }
    }

    // 点击拒绝
    void
    OnClickNo()
    {
        string strPlayerID = (string)m_listFriend.m_pSelectElement.m_UserData;
        SendRefuseMsg(strPlayerID);
    }

    // 发送同意
    void
    SendAgreeMsg(string playerID)
    {
        CS_FriendAgree kMsg = new CS_FriendAgree();
        kMsg.playerid = playerID;
        // Agree and refuse share CS_FriendAgree and differ only in op: 0 here, 1 in SendRefuseMsg.
        kMsg.op = 0;
        Network.Send(kMsg);
    }

    // 发送拒绝
    void
    SendRefuseMsg(string playerID)
    {
        CS_FriendAgree kMsg = new CS_FriendAgree();
        kMsg.playerid = playerID;
        kMsg.op = 1;
        Network.Send(kMsg);
    }

    // 点击一键同意
    void
    OnButtonOneKeyAgree()
    {
        int curNum = FriendManager.GetFriendGroup(1).Count;
        int num = 40;
        // nLeft is the number of free friend slots; for example 37 friends gives 3, so agree is
        // sent for the first 3 rows in list order and the loop then stops.
        int nLeft = num - curNum;
        if (nLeft == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("FRIEND_NUM_ENOUGH"), 2.0f);
            return;
        }

        // Rows are in ShowApplyList order, online applicants first, so they take the free slots
        // first.
        for (int i = m_listFriend.m_ListElement.Count, j = 0; j < i; j++)
        {
            if (nLeft > 0)
            {
                // 申请者
                string strPlayerID = (string)m_listFriend.m_ListElement[j].m_UserData;
                SendAgreeMsg(strPlayerID);
                nLeft--;
            }
            else
            {
                break;
            }
        }
    }

    // 点击一键拒绝
    void
    OnButtonOneKeyRefuse()
    {
        // Sends one refuse message per row in the list, with no confirmation and no cap check.
        for (int i = m_listFriend.m_ListElement.Count, j = 0; j < i; j++)
        {
            // 申请者
            string strPlayerID = (string)m_listFriend.m_ListElement[j].m_UserData;
            SendRefuseMsg(strPlayerID);
        }
    }
}
