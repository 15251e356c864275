/*
 * Runs a panel with three tabs: daily missions, achievements, and a XuanShang tab that opens a
 * separate uiXuanShangRW window. OnCreate builds the panel, wires the tab, close and reward-box
 * callbacks, and loads a 3D character whose idle and special animations OnUpdate alternates, along
 * with the reset countdown and red dots. ShowMissions and ShowAchieve fetch entries from
 * MissionManager (type 1 for missions, 3 for achievements), regroup them by state, sort each group
 * and rebuild the list rows. Each row stores its stMissionCDInfo as user data so the claim
 * handlers can send CS_GetMissionCDReward for it. The score bar and four reward boxes come from
 * the type 2 list, and UpdateShowInfo, GetListSlider and SetListSlider let outside code redraw the
 * current tab and restore its scroll position.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton-style UI through IGameUI&lt;UIMission&gt;; OnCreate and OnDestroy bracket the panel's
/// lifetime, and the internal methods let other code refresh it while open.
/// </summary>
internal class UIMission : IGameUI<UIMission>
{
    /// <summary>
    /// Root panel loaded from ui/uimission.xml; every widget field below is fetched from it in
    /// OnCreate.
    /// </summary>
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Filled as score divided by 140, in OnCreate and again in ShowScore.
    /// </summary>
    private UIProgress m_progressScore = null;
    private UIText m_txtCurScore = null;
    private UIText m_txtInitTime = null;
    private UIList m_listMission = null;
    private UIList m_listAchieve = null;
    /// <summary>
    /// Four chest buttons; slot i belongs to the box entry with DefineID 1001 + i, and its click
    /// passes i + 1 to OnClickRewardBox.
    /// </summary>
    private UIButton[] m_RewardBox = new UIButton[4];
    /// <summary>
    /// Per-slot effect shown in place of the chest button when that box's reward can be claimed; it
    /// is loaded or destroyed by ShowScore.
    /// </summary>
    private UIObject3D[] m_effectCanGet = new UIObject3D[4];
    /// <summary>
    /// Character model animated by OnUpdate using m_strActions, m_fActionTime and m_bNextSpecial.
    /// </summary>
    private UIObject3D m_objShowGirl = null;
    private UIImage m_image_XuanShang_red = null;
    /// <summary>
    /// Red dot for the missions tab, shown by UpdateState when type 1 or type 2 has something
    /// complete.
    /// </summary>
    UIImage m_imageRiChangeState;
    /// <summary>
    /// Red dot for the achievements tab, shown by UpdateState from type 3.
    /// </summary>
    UIImage m_imageAchieveState;
    /// <summary>
    /// Tab buttons in the order missions, achievements, XuanShang; OnSelectTab and the red-dot code
    /// index them by that order.
    /// </summary>
    private UIButton[] m_btnTabs = new UIButton[3];
    private UIText[] m_txtTabs = new UIText[3];

    // reward
    private UIPanel m_rewardPanel = null;
    /// <summary>
    /// Widgets of the claim popup; they are only meaningful between OpenGetRewardUI and
    /// CloseGetRewardUI.
    /// </summary>
    private UIList m_listRewards = null;
    private UIButton m_btnGet = null;
    private UIText m_txtGet = null;

    /// <summary>
    /// Tab currently shown; UpdateShowInfo, GetListSlider and SetListSlider branch on it, and
    /// E_NULL is never stored.
    /// </summary>
    private ShowType m_curShowType = ShowType.E_MISSION;
    /// <summary>
    /// Last score read in ShowScore; it is 0 when OnCreate first sets the progress bar.
    /// </summary>
    private uint m_nCurScore = 0;
    /// <summary>
    /// Box number 1 to 4 while the claim popup is open, reset to 0 when it closes.
    /// </summary>
    private uint m_nCurSelBox = 0;

    private bool m_bNextSpecial = false;	//动作播放参数
    /// <summary>
    /// Value of GameRoot.m_fTimeSinceGameStart at which the next animation switch is due.
    /// </summary>
    private float m_fActionTime = 0f;
    /// <summary>
    /// Index 0 is the plain standing idle; indices 1 to 4 are the random special animations picked
    /// in OnUpdate.
    /// </summary>
    private string[] m_strActions = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    /// <summary>
    /// Static, so the list entrance animation plays only on the first fill of each list; OnDestroy
    /// sets both back to true for the next opening.
    /// </summary>
    static bool m_bListAnim0 = true;
    static bool m_bListAnim1 = true;

    /// <summary>
    /// Orders missions by ascending m_nOrderWeight only, so entries with equal weight keep no
    /// defined order because List.Sort is not stable.
    /// </summary>
    private class CMissionCompare : System.Collections.Generic.IComparer<stMissionCDInfo>
    {
        public int Compare(stMissionCDInfo a, stMissionCDInfo b)
        {
            MissionConfig.MissionItem aItem = MissionConfig.GetMission(a.DefineID);
            MissionConfig.MissionItem bItem = MissionConfig.GetMission(b.DefineID);
            return aItem.m_nOrderWeight.CompareTo(bItem.m_nOrderWeight);
        }
    }

    /// <summary>
    /// Same weight ordering as CMissionCompare, with ties broken by DefineID so every pair of
    /// distinct achievements has a fixed order.
    /// </summary>
    private class CAchieveCompare : System.Collections.Generic.IComparer<stMissionCDInfo>
    {
        public int Compare(stMissionCDInfo a, stMissionCDInfo b)
        {
            MissionConfig.MissionItem aItem = MissionConfig.GetMission(a.DefineID);
            MissionConfig.MissionItem bItem = MissionConfig.GetMission(b.DefineID);
            int nResult = aItem.m_nOrderWeight.CompareTo(bItem.m_nOrderWeight);
            if (nResult == 0)
            {
                nResult = aItem.m_nDefineID.CompareTo(bItem.m_nDefineID);
            }
            return nResult;
        }
    }

    /// <summary>
    /// E_NULL is passed to UpdateShowInfo to mean "keep the current tab"; the other values match
    /// the three tabs.
    /// </summary>
    internal enum ShowType
    {
        E_NULL	= 0,
        E_MISSION	= 1,
        E_ACHIEVE	= 2,
        E_XUANSHANG	= 3
    };

    /// <summary>
    /// Builds the panel once per opening; UpdateState at the end needs the red-dot images fetched
    /// above it.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uimission.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_uiPanel.SetCallBack("btn_mission", OnClickMission);
        m_uiPanel.SetCallBack("btn_achieve", OnClickAchieve);

        UIButton btnXuanShang = (UIButton)m_uiPanel.SetCallBack("btn_XuanShang", OnClickXuanShangRW);

        UIText TxXuanShang = (UIText)m_uiPanel.GetObject("txt_XuanShang", UIObject.UIObjectType.Text);

        // Filled in the same order as the tab indices used by OnSelectTab (0 missions, 1
        // achievements, 2 XuanShang).
        m_btnTabs[0] = (UIButton)m_uiPanel.GetObject("btn_mission", UIObject.UIObjectType.Button);
        m_btnTabs[1] = (UIButton)m_uiPanel.GetObject("btn_achieve", UIObject.UIObjectType.Button);
        m_btnTabs[2] = (UIButton)m_uiPanel.GetObject("btn_XuanShang", UIObject.UIObjectType.Button);
        m_txtTabs[0] = (UIText)m_uiPanel.GetObject("txt_mission", UIObject.UIObjectType.Text);
        m_txtTabs[1] = (UIText)m_uiPanel.GetObject("txt_achieve", UIObject.UIObjectType.Text);
        m_txtTabs[2] = (UIText)m_uiPanel.GetObject("txt_XuanShang", UIObject.UIObjectType.Text);

        m_txtCurScore = (UIText)m_uiPanel.GetObject("txt_cur_score", UIObject.UIObjectType.Text);
        m_txtInitTime = (UIText)m_uiPanel.GetObject("txt_init_time", UIObject.UIObjectType.Text);
        // Left blank until ShowScore sets the score text and OnUpdate sets the countdown.
        m_txtCurScore.SetText("");
        m_txtInitTime.SetText("");
        m_progressScore = (UIProgress)m_uiPanel.GetObject("progress_score", UIObject.UIObjectType.Progress);
        // m_nCurScore is still 0 here, so the bar starts empty; a score of 70 later would give 70
        // / 140 = 0.5.
        m_progressScore.SetValue((float)m_nCurScore / 140);
        m_listMission = (UIList)m_uiPanel.GetObject("list_mission", UIObject.UIObjectType.List);
        m_listAchieve = (UIList)m_uiPanel.GetObject("list_achieve", UIObject.UIObjectType.List);
        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        
        m_objShowGirl.Load(24171, false, 0);
        // Turns the model 170 degrees about the vertical axis.
        m_objShowGirl.m_initRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 170, 0));
        // Starts on the standing idle; the special animation follows on the first OnUpdate because
        // of the two assignments below.
        m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.3f, 0f, false);
        m_objShowGirl.m_bChangeAnim = false;
        // Setting the due time to now and m_bNextSpecial to true makes the first update after
        // loading switch to a random special animation.
        m_fActionTime = GameRoot.m_fTimeSinceGameStart;
        m_bNextSpecial = true;

        // The loop variable is copied into index because every delegate created in a for loop
        // captures the same variable; with the copy, box slots 0 to 3 pass 1 to 4.
        for (int i = 0; i < 4; ++i)
        {
            int index = i + 1;
            m_RewardBox[i] = (UIButton)m_uiPanel.GetObject("image_reward" + i, UIObject.UIObjectType.Button);
            m_RewardBox[i].m_pCallBack = delegate() { OnClickRewardBox(index); };

            m_effectCanGet[i] = (UIObject3D)m_uiPanel.GetObject("effect_can_get" + i, UIObject.UIObjectType.Object3D);
        }

        m_imageRiChangeState = (UIImage)m_uiPanel.GetObject("image_richang_red", UIObject.UIObjectType.Image);
        m_imageAchieveState = (UIImage)m_uiPanel.GetObject("image_achive_red", UIObject.UIObjectType.Image);

        m_image_XuanShang_red = (UIImage)m_uiPanel.GetObject("image_XuanShang_red", UIObject.UIObjectType.Image);
        // Hidden by default; showXuanShangRed turns it on from MissionManager.m_XuanShangRed_Bool.
        m_image_XuanShang_red.SetVisible(false);
        // The XuanShang tab is removed for the THAI language, any language containing CNN, or when
        // OpenLimit.GetOpen(85) is false; clearing the manager flag keeps its red dot off too.
        // showXuanShangRed repeats this check on every update.
        if (RoleInfo.m_language == "THAI" || RoleInfo.m_language.Contains("CNN") || !OpenLimit.GetOpen(85))
        {
            m_uiPanel.SetObjectVisible("btn_XuanShang", false);
            m_uiPanel.SetObjectVisible("txt_XuanShang", false);
            m_uiPanel.SetObjectVisible("image_XuanShang_red", false);
            MissionManager.m_XuanShangRed_Bool = false;
        }


        // Sets the mission and achievement red dots before any tab content is drawn.
        UpdateState();

        // The shared money bar shows level, ZDL, money and diamond for this panel.
        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(types, 370, 0);

        // Parents the bar created just above to this panel.
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        // Resetting the static flags makes the next opening play the list entrance animation
        // again.
        m_bListAnim0 = true;
        m_bListAnim1 = true;
        // Only the main panel is destroyed here; the claim popup is destroyed separately by
        // CloseGetRewardUI.
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Refreshes the XuanShang red dot, the reset countdown, the character animation and the tab
    /// red-dot positions.
    /// </summary>
    internal override void OnUpdate()
    {
        showXuanShangRed();
        // Seconds left until local midnight: at 22:30:15 this is (24 - 22) * 3600 - 30 * 60 - 15 =
        // 5385 seconds.
        TimeSpan intervalTime = TimeSpan.FromSeconds((24 - DateTime.Now.Hour) * 60 * 60 - DateTime.Now.Minute * 60 - DateTime.Now.Second);
        if (intervalTime.TotalSeconds > 0)
            m_txtInitTime.SetText(StringManager.GetString("MISSION_SCORE_RESET") + ":" + GameCommon.GetTimeStringByNum((int)intervalTime.TotalSeconds, 0, true));
        else
            m_txtInitTime.SetText("");

        // Animations are only switched once the model's render instance reports it has finished
        // loading.
        if (null != m_objShowGirl && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            // Positive once the due time stored in m_fActionTime has passed.
            float _fTime = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (_fTime > 0.0f)
            {
                if (m_bNextSpecial)
                {
                    // The integer overload of Random.Range excludes its upper bound, so this picks
                    // index 1 to 4 and never the plain idle at 0.
                    int _nActionType = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[_nActionType], 0.0f, 0f, false);
                    // The special animation runs for its full clip length before the next switch
                    // back to idle.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[_nActionType]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.0f, 0f, false);
                    // The idle lasts a random 4 to 6 seconds, so the model alternates idle and
                    // special animations indefinitely.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                    m_bNextSpecial = true;
                }
            }
        }
        // Keeps the red dots aligned with their tabs as the tab state changes.
        UpdateButtonRedPoint(m_btnTabs[0], m_imageRiChangeState);
        UpdateButtonRedPoint(m_btnTabs[1], m_imageAchieveState);
    }
    /// <summary>
    /// Syncs the XuanShang red dot with MissionManager.m_XuanShangRed_Bool each update and
    /// re-applies the hiding rule from OnCreate. The final SetObjectVisible uses the flag after it
    /// may have been cleared, so a hidden tab never shows its dot.
    /// </summary>
    void showXuanShangRed()
    {
        if (MissionManager.m_XuanShangRed_Bool)
        {
            m_image_XuanShang_red.SetVisible(true);
            // The dot is only repositioned while it is visible.
            UpdateButtonRedPoint(m_btnTabs[2], m_image_XuanShang_red);
        }
        else
        {
            m_image_XuanShang_red.SetVisible(false);
        }
        
        if (RoleInfo.m_language == "THAI" || RoleInfo.m_language.Contains("CNN") || !OpenLimit.GetOpen(85))
        {
            m_uiPanel.SetObjectVisible("btn_XuanShang", false);
            m_uiPanel.SetObjectVisible("txt_XuanShang", false);
            m_uiPanel.SetObjectVisible("image_XuanShang_red", false);
            MissionManager.m_XuanShangRed_Bool = false;
        }
        
        m_uiPanel.SetObjectVisible("image_XuanShang_red", MissionManager.m_XuanShangRed_Bool);

    }
    /// <summary>
    /// Places a red dot at its initial position, or 20 left and 10 up when the button's state is
    /// not 0. With an initial position of (100, 50) and a selected tab this gives (80, 40).
    /// SetPosition is called only when the dot is not already there.
    /// </summary>
    void UpdateButtonRedPoint(UIButton btn, UIObject red)
    {
        float x = red.m_fInitX;
        float y = red.m_fInitY;
        if (btn.m_nState != 0)
        {
            x -= 20;
            y -= 10;
        }
        if (x != red.m_Rect.m_fLeft || y != red.m_Rect.m_fTop)
        {
            red.SetPosition(x, y);
        }
    }

    /// <summary>
    /// Recomputes the two tab red dots from MissionManager; internal so other code can refresh them
    /// while the panel is open.
    /// </summary>
    internal void UpdateState()
    {
        m_imageRiChangeState.SetVisible(MissionManager.GetCompleteState(1) || MissionManager.GetCompleteState(2));
        m_imageAchieveState.SetVisible(MissionManager.GetCompleteState(3));
    }
    void OnClickClose()
    {
        GameUIManager.skipBackExcludeMain();//Add to solve problem : 任务界面 -> 悬赏 -> 主界面，悬赏界面可以返回成功，但返回键却被屏蔽掉了
        // Closes this UI and then the XuanShang window if one is open, so both go away together.
        IGameUI<UIMission>.Close();

        if (IGameUI<uiXuanShangRW>.Instance(false) != null)
        {
            IGameUI<uiXuanShangRW>.Close(false);
        }
    }

    /// <summary>
    /// Styles tab nIndex as selected (state 2, bright color, 1.1 font scale, text moved 10 units
    /// left from its initial X) and resets the others. The right edge is recomputed from the new
    /// left edge and the initial width each time, so repeated calls do not drift.
    /// </summary>
    void OnSelectTab(int nIndex)
    {
        for (int i = 0; i < 3; ++i)
        {
            if (nIndex == i)
            {
                m_btnTabs[i].SetState(2);
                m_txtTabs[i].SetDefaultColor(0xfffef3e2);
                m_txtTabs[i].SetFontScale(1.1f);
                m_txtTabs[i].m_Rect.m_fLeft = m_txtTabs[i].m_fInitX - 10.0f;
                m_txtTabs[i].m_Rect.m_fRight = m_txtTabs[i].m_Rect.m_fLeft - m_txtTabs[i].m_fInitWidth;
            }
            else
            {
                m_btnTabs[i].SetState(0);
                m_txtTabs[i].SetDefaultColor(0xffd2cbc2);
                m_txtTabs[i].SetFontScale(1f);
                m_txtTabs[i].m_Rect.m_fLeft = m_txtTabs[i].m_fInitX;
                m_txtTabs[i].m_Rect.m_fRight = m_txtTabs[i].m_Rect.m_fLeft - m_txtTabs[i].m_fInitWidth;

            }
        }
    }

    /// <summary>
    /// Closes any open XuanShang window before redrawing the missions tab; ShowMissions selects tab
    /// 0 itself.
    /// </summary>
    void OnClickMission()
    {
        if (IGameUI<uiXuanShangRW>.Instance(false) != null) //Add to solve problem : 悬赏界面 -> 任务界面，悬赏界面不关闭
        {
            IGameUI<uiXuanShangRW>.Close(false);
        }

        ShowMissions();
    }

    /// <summary>
    /// Same as OnClickMission but for the achievements tab.
    /// </summary>
    void OnClickAchieve()
    {
        if (IGameUI<uiXuanShangRW>.Instance(false) != null) //Add to solve problem : 悬赏界面 -> 任务界面，悬赏界面不关闭
        {
            IGameUI<uiXuanShangRW>.Close(false);
        }

        ShowAchieve();
    }

    /// <summary>
    /// Unlike the other two tabs, the selection styling is applied here because ShowXuanShangRW
    /// does not call OnSelectTab.
    /// </summary>
    void OnClickXuanShangRW()
    {
        OnSelectTab(2);
        ShowXuanShangRW();
    }

    /// <summary>
    /// index is 1 to 4, coming from the box buttons or the claimable effects in ShowScore.
    /// </summary>
    void OnClickRewardBox(int index)
    {
        m_nCurSelBox = (uint)index;
        OpenGetRewardUI();
    }

    /// <summary>
    /// Creates a new claim popup for box m_nCurSelBox and looks up its entry in the type 2 list by
    /// DefineID 1000 + m_nCurSelBox, so box 1 matches 1001. With no matching entry the popup opens
    /// with an empty list and an unbound button.
    /// </summary>
    void OpenGetRewardUI()
    {
        m_rewardPanel = UIManager.CreatePanel("ui/uimissiongetreward.xml");
        m_rewardPanel.SetCallBack("btnclose", CloseGetRewardUI);
        m_listRewards = (UIList)m_rewardPanel.GetObject("list_reward", UIObject.UIObjectType.List);
        m_btnGet = (UIButton)m_rewardPanel.GetObject("btn_get", UIObject.UIObjectType.Button);
        m_txtGet = (UIText)m_rewardPanel.GetObject("txt_get", UIObject.UIObjectType.Text);
        m_rewardPanel.SetObjectVisible("yilingqu", false);

        List<stMissionCDInfo> list = MissionManager.GetMissionList(2);
        stMissionCDInfo rewadInfo = null;
        foreach (stMissionCDInfo info in list)
        {
            if (info.DefineID == 1000 + m_nCurSelBox)
            {
                rewadInfo = info;
                break;
            }
        }
        if (null != rewadInfo)
        {
            // The button caption key is MISSION_GET followed by the entry's state, for example
            // MISSION_GET2.
            m_txtGet.SetText(StringManager.GetString("MISSION_GET" + rewadInfo.State));
            // State 1 sets the button to state 2, state 2 binds the claim action, and state 3
            // swaps the button and caption for the yilingqu marker.
            if (rewadInfo.State == 1)
                m_btnGet.SetState(2);
            else if (rewadInfo.State == 2)
            {
                // The delegate captures rewadInfo, so the claim uses that entry's DefineID and
                // Type when the button is pressed.
                m_btnGet.m_pCallBack = delegate()
                {
                    OnGetBoxReward(rewadInfo.DefineID, rewadInfo.Type);
                };
                
            }
            else if (rewadInfo.State == 3)
            {
                m_rewardPanel.SetObjectVisible("btn_get", false);
                m_rewardPanel.SetObjectVisible("txt_get", false);
                m_rewardPanel.SetObjectVisible("yilingqu", true);
            }
            // Reward lookup uses the entry's Type and the player level recorded at the last reset.
            MissionConfig.MissionReward missionReward = MissionConfig.GetMissionReward(rewadInfo.Type, MissionManager.m_MissionData.PlayerLevelWhenReset);

            // Rows of four, rounded up: 6 rewards give 6 / 4 + 1 = 2 rows, and 8 rewards give
            // exactly 2.
            int nLine = missionReward.m_strRewards.Length % 4 == 0 ? missionReward.m_strRewards.Length / 4 : missionReward.m_strRewards.Length / 4 + 1;
            for (int i = 0; i < nLine; ++i)
            {
                UIList.Element element = m_listRewards.AddLine();
                for (int j = 0; j < 4; ++j)
                {
                    UIImage icondi = (UIImage)element.m_Collection.GetObject("icondi" + j, UIObject.UIObjectType.Image);
                    UIIcon iconitem = (UIIcon)element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon);
                    UIText txtnum = (UIText)element.m_Collection.GetObject("txtnum" + j, UIObject.UIObjectType.Text);
                    UIText txtname = (UIText)element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text);
                    UIObject3D effect_item = (UIObject3D)element.m_Collection.GetObject("effect_item" + j, UIObject.UIObjectType.Object3D);
                    // Slot index is i * 4 + j; with 6 rewards, slots 6 and 7 on the second row are
                    // blanked and their effects destroyed.
                    if (i * 4 + j < missionReward.m_strRewards.Length)
                    {
                        // Each reward string is three dash-separated unsigned numbers (type, id,
                        // count); Convert.ToUInt32 throws on a part that is not a number.
                        string[] strs = missionReward.m_strRewards[i * 4 + j].Split('-');
                        uint type = Convert.ToUInt32(strs[0]);
                        uint id = Convert.ToUInt32(strs[1]);
                        uint num = Convert.ToUInt32(strs[2]);

                        Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                        iconitem.LoadItem(itemConfig);
                        txtname.SetText(GameCommon.GetQualityColor(itemConfig.m_strName, itemConfig.m_uQuality));
                        txtnum.SetText("x" + num);
                    }
                    else
                    {
                        icondi.SetVisible(false);
                        iconitem.SetVisible(false);
                        txtnum.SetText("");
                        txtname.SetText("");
                        effect_item.Destroy();
                    }
                }
            }
            m_listRewards.AdjustSize();
            // Scrolling is only enabled when the rewards need more than one row.
            m_listRewards.m_bRollEnable = nLine > 1;
        }
    }

    /// <summary>
    /// Clears the selected box and destroys the popup; the reward widget fields are not reused
    /// until the next OpenGetRewardUI.
    /// </summary>
    void CloseGetRewardUI()
    {
        m_nCurSelBox = 0;
        m_rewardPanel.Destroy();
    }

    /// <summary>
    /// Sends the box claim request and closes the popup; the tab is not redrawn here.
    /// </summary>
    void OnGetBoxReward(uint defineID, uint missionID)
    {
        CS_GetMissionCDReward request = new CS_GetMissionCDReward();
        request.DefineID = defineID;
        request.Type = missionID;
        Network.Send(request);

        CloseGetRewardUI();
    }

    /// <summary>
    /// Reads the score, updates the bar (for example 70 gives 0.5) and caption, and then sets the
    /// four chest slots from the type 2 entries 1001 to 1004. State 1 shows the closed chest and
    /// state 2 swaps it for the claimable effect. Any other state shows the opened chest and
    /// removes the effect.
    /// </summary>
    internal void ShowScore()
    {
        m_nCurScore = MissionManager.GetScore();
        m_progressScore.SetValue((float)m_nCurScore / 140);
        m_txtCurScore.SetText(StringManager.GetString("MISSION_CUR_SCORE") + ":" + m_nCurScore);
        List<stMissionCDInfo> listMission = MissionManager.GetMissionList(2);
        if (null != listMission)
        {
            // Also bounded by the list's length, so with only two type 2 entries just slots 0 and
            // 1 are updated and the rest keep their previous look.
            for (int i = 0; i < listMission.Count && i < 4; ++i)
            {
                stMissionCDInfo missionInfo = MissionManager.GetMissionItemByID(listMission, 1001 + i);
                if (null != missionInfo)
                {
                    if (missionInfo.State == 1)
                    {
                        UIRender render = UIManager.GetRenderConfig("achievement_baoxiang_guan" + i);
                        m_RewardBox[i].SetVisible(true);
                        // All three render slots get the same image, so the chest looks the same
                        // in every button state.
                        m_RewardBox[i].m_pRender[0] = render;
                        m_RewardBox[i].m_pRender[1] = render;
                        m_RewardBox[i].m_pRender[2] = render;
                    }
                    else if (missionInfo.State == 2)
                    {
                        m_RewardBox[i].SetVisible(false);
                        int getEffectID = GetBoxGetEffect(i);
                        // The effect is loaded only when the slot is not already showing that
                        // effect, so repeated ShowScore calls do not reload it.
                        if (getEffectID != -1 && m_effectCanGet[i].m_uRenderID != getEffectID)
                        {
                            m_effectCanGet[i].LoadUIEffect((uint)getEffectID, 0f);
                            int index = i + 1;
                            // The effect takes over the click so a claimable box still opens the
                            // popup; index is copied for the same closure reason as in OnCreate.
                            m_effectCanGet[i].m_pCallBack = delegate()
                                {
                                    OnClickRewardBox(index);
                                };
                        }
                    }
                    else
                    {
                        m_effectCanGet[i].Destroy();
                        UIRender render = UIManager.GetRenderConfig("achievement_baoxiang_kai" + i);
                        m_RewardBox[i].SetVisible(true);
                        m_RewardBox[i].m_pRender[0] = render;
                        m_RewardBox[i].m_pRender[1] = render;
                        m_RewardBox[i].m_pRender[2] = render;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获得宝箱特效
    /// </summary>
    int GetBoxGetEffect(int nIdnex)
    {
        // Maps chest slot 0 to 3 to its claimable effect ID; any other slot gives -1, which
        // ShowScore treats as no effect.
        switch (nIdnex)
        {
            case 0:
                {
                    return 78;
                }
            case 1:
                {
                    return 79;
                }
            case 2:
                {
                    return 80;
                }
            case 3:
                {
                    return 90;
                }
            default:
                {
                    return -1;
                }
        }
    }

    /// <summary>
    /// Draws the missions tab: selects tab 0, shows the score area and the mission list, refreshes
    /// the chests, then rebuilds the rows. The order is claimable entries (state 2), then state 1,
    /// then state 3, each group sorted by CMissionCompare.
    /// </summary>
    internal void ShowMissions()
    {
        m_curShowType = ShowType.E_MISSION;

        OnSelectTab(0);

        SetMissionVisible(true);
        ShowScore();

        UIList.Element element = null;
        UIIcon iconMission = null;
        UIImage imageYiLingQu = null;
        UIText txtDesc = null;
        UIButton btnGoto = null;
        UIButton btnGet = null;

        // 进行排序
        List<stMissionCDInfo> missionList = MissionManager.GetMissionList(1);
        // Entries are split by state 1, 2 and 3; entries with any other state are not put back
        // into the list and get no row.
        List<stMissionCDInfo> listCanGet = new List<stMissionCDInfo>();
        List<stMissionCDInfo> listGeting = new List<stMissionCDInfo>();
        List<stMissionCDInfo> listGeted = new List<stMissionCDInfo>();
        // With no list the method returns before the rows are cleared, so the old rows stay while
        // the tab and score are already updated.
        if (null == missionList)
            return;
        foreach (stMissionCDInfo info in missionList)
        {
            if (info.State == 1)
                listCanGet.Add(info);
            else if (info.State == 2)
                listGeting.Add(info);
            else if (info.State == 3)
                listGeted.Add(info);
        }
        CMissionCompare com = new CMissionCompare();
        listCanGet.Sort(com);
        listGeting.Sort(com);
        listGeted.Sort(com);
        // The fetched list object is cleared and refilled in display order, so row i matches
        // missionList[i].
        missionList.Clear();
        missionList.AddRange(listGeting);
        missionList.AddRange(listCanGet);
        missionList.AddRange(listGeted);

        // Rows are rebuilt from scratch on every call.
        m_listMission.Clear();
        MissionConfig.MissionReward missionReward;
        for (int i = 0, length = missionList.Count; i < length; ++i)
        {
            MissionConfig.MissionItem missionInfo = MissionConfig.GetMission(missionList[i].DefineID);
            // Reward config comes from the DefineID and the player level recorded at the last
            // reset.
            missionReward = MissionConfig.GetMissionReward(missionList[i].DefineID, MissionManager.m_MissionData.PlayerLevelWhenReset);
            // Entries without a mission config or reward config are skipped and get no row.
            if (null == missionInfo)
            {
                continue;
            }
            if (null == missionReward)
            {
                continue;
            }

            // With no rewards configured the string is empty and no item is looked up, so the
            // row falls back to the mission icon.
            string strReward = missionReward.m_strRewards.Length > 0 ? missionReward.m_strRewards[0] : "";
            Item.Config itemConfig = null;
            if (strReward != "")
            {
                string[] strs = strReward.Split('-');
                uint type = Convert.ToUInt32(strs[0]);
                uint id = Convert.ToUInt32(strs[1]);
                uint num = Convert.ToUInt32(strs[2]);
                itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
            }

            element = m_listMission.AddLine();
            iconMission = (UIIcon)element.m_Collection.GetObject("icon_mission", UIObject.UIObjectType.Icon);
            
            if (itemConfig != null)
                iconMission.LoadItem(itemConfig);
            else
                iconMission.Load(missionInfo.m_strIcon);
            // strReward is declared inside the loop, so each row's delegate keeps its own first
            // reward string.
            iconMission.m_pCallBack = delegate() { OnClickItem(strReward); };

            txtDesc = (UIText)element.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text);
            txtDesc.SetText(missionInfo.m_strDesc);

            txtDesc = (UIText)element.m_Collection.GetObject("txt_reward", UIObject.UIObjectType.Text);
            // The reward column lists every configured reward, not only the first one used for the
            // icon.
            txtDesc.SetText(GetRewardDesc(missionReward));

            // State 1 becomes 0 when the mission has a jump target and stays 1 when it has none;
            // other states pass through. For example, state 1 with m_nJumpTo 5 gives 0, and state
            // 2 stays 2.
            uint nState = (uint)(missionList[i].State != 1 ? missionList[i].State : (missionInfo.m_nJumpTo != 0 ? 0 : missionList[i].State));
            txtDesc = (UIText)element.m_Collection.GetObject("txt_progress", UIObject.UIObjectType.Text);
            // Progress is hidden only for state 3.
            if (nState != 3)
            {
                string strProgress = StringManager.GetString("MISSION_PROGRESS") + ":";
                // Up to three current/target pairs are appended with no separator; with a current
                // value of 3 and a target of 5, the text is the progress label, a colon and "3/5".
                for (int j = 0; j < missionList[i].Param.Count && j < 3; ++j)
                {
                    strProgress += GameCommon.changeWan(missionList[i].Param[j]) + "/" + GameCommon.changeWan(missionInfo.m_nParam[j]);
                }
                txtDesc.SetText(strProgress);
            }
            else
            {
                txtDesc.SetText("");
            }

            txtDesc = (UIText)element.m_Collection.GetObject("txt_get", UIObject.UIObjectType.Text);
            // Status caption key is MISSION_STATE followed by nState, for example MISSION_STATE0.
            txtDesc.SetText(StringManager.GetString("MISSION_STATE" + nState));

            btnGoto = (UIButton)element.m_Collection.GetObject("btn_goto", UIObject.UIObjectType.Button);
            btnGet = (UIButton)element.m_Collection.GetObject("btn_get", UIObject.UIObjectType.Button);
            imageYiLingQu = (UIImage)element.m_Collection.GetObject("image_yilingqu", UIObject.UIObjectType.Image);
            imageYiLingQu.SetVisible(false);
            // If nState matches none of the three states, both buttons keep their template
            // visibility and no callback is set here.
            if (nState == (uint)stMissionCDInfo.MissionState.TODO)
            {
                btnGoto.m_pCallBack = delegate() { GoTo(missionInfo); };
                btnGet.SetVisible(false);
            }
            else if (nState == (uint)stMissionCDInfo.MissionState.CAN_GET)
            {
                // OnClickGet finds the entry through the selected row's user data, set at the end
                // of this loop.
                btnGet.m_pCallBack = OnClickGet;
                btnGoto.SetVisible(false);
            }
            else if (nState == (uint)stMissionCDInfo.MissionState.DONE)
            {
                btnGoto.SetVisible(false);
                btnGet.SetVisible(false);
                txtDesc.SetVisible(false);
                imageYiLingQu.SetVisible(true);
            }


            // Stored so OnClickGet can recover the entry behind the pressed row.
            element.m_UserData = missionList[i];
        }
        m_listMission.AdjustSize();
        // Entrance animation plays only once per panel opening, starting on the next game frame.
        if (m_bListAnim0)
        {
            m_listMission.ResetAnim(4000, GameRoot.m_uGameFrame + 1);
            m_bListAnim0 = false;
        }
    }

    /// <summary>
    /// Shows item info for a "type-id-count" reward string; an empty string, used for missions
    /// without rewards, does nothing.
    /// </summary>
    void OnClickItem(string strReward)
    {
        if (strReward == "")
        {
            return;
        }

        string[] strs = strReward.Split('-');
        uint type = Convert.ToUInt32(strs[0]);
        uint id = Convert.ToUInt32(strs[1]);
        uint num = Convert.ToUInt32(strs[2]);

        Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
        if (itemConfig != null)
        {
            // The parsed count is passed to the item info window together with the item config.
            IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(itemConfig, (int)num);
        }
    }

    /// <summary>
    /// Builds the claim request from the entry stored on the mission list's selected element;
    /// nothing is redrawn locally after sending.
    /// </summary>
    void OnClickGet()
    {
        stMissionCDInfo missionInfo = (stMissionCDInfo)m_listMission.m_pSelectElement.m_UserData;
        CS_GetMissionCDReward request = new CS_GetMissionCDReward();
        request.Type = missionInfo.Type;
        request.DefineID = missionInfo.DefineID;
        Network.Send(request);
    }

    /// <summary>
    /// Joins the names of all rewards with commas, skipping empty entries. ["1-10-5", "2-3-1"]
    /// gives the first name, a comma and the second name, and a null reward gives an empty string.
    /// </summary>
    string GetRewardDesc(MissionConfig.MissionReward missionReward)
    {
        string strRewardDesc = "";
        if (null != missionReward)
        {
            for (int i = 0, length = missionReward.m_strRewards.Length; i < length; ++i)
            {
                string strReward = missionReward.m_strRewards[i]; // type-itemid-num
                if (strReward == "")
                {
                    continue;
                }
                string[] strs = strReward.Split('-');
                uint type = Convert.ToUInt32(strs[0]);
                uint id = Convert.ToUInt32(strs[1]);
                uint num = Convert.ToUInt32(strs[2]);
                strRewardDesc += MissionManager.GetItemName(type, id, num);
                if (i != length - 1)
                {
                    strRewardDesc += ",";
                }
            }
        }

        return strRewardDesc;
    }

    /// <summary>
    /// Navigates to the mission's jump target. Too low a level shows a tip naming the required
    /// level and destination. Otherwise the mission ID is recorded in m_curGoToMissionID and the
    /// target item ID is set on the Getway config before Getway.GoTo.
    /// </summary>
    void GoTo(MissionConfig.MissionItem missionInfo)
    {
        // An unknown jump target gives null and the click does nothing.
        Getway.Config theGetway = Getway.GetWay(missionInfo.m_nJumpTo);
        if (theGetway != null)
        {
            if (theGetway.m_uLevelLimit > RoleInfo.m_uLevel)
            {
                string strShow = string.Format(StringManager.GetString("LEVEL_LIMIT_NEW"), theGetway.m_uLevelLimit, theGetway.m_strName);
                strShow += StringManager.GetString("LIMIT_OPEN");
                TipsManage.ShowTips(strShow);
            }
            else
            {
                m_curGoToMissionID = missionInfo.m_nDefineID;
                theGetway.m_shopItemId = missionInfo.m_nJumpToUID;
                Getway.GoTo(theGetway);
            }
        }
    }

    /// <summary>
    /// Hides the score area and both lists, then opens the XuanShang window only if it is not
    /// already open.
    /// </summary>
    internal void ShowXuanShangRW()
    {
        m_curShowType = ShowType.E_XUANSHANG;
        
        SetOtherVisibleFalse();
        
        if (IGameUI<uiXuanShangRW>.Instance(false) == null)
        {
            IGameUI<uiXuanShangRW>.Instance();
        }
    }
    /// <summary>
    /// Draws the achievements tab like ShowMissions, with these differences: type 3 entries,
    /// CAchieveCompare, the achievement list, and the score area hidden. Rows in state 3 also hide
    /// their progress text.
    /// </summary>
    internal void ShowAchieve()
    {
        m_curShowType = ShowType.E_ACHIEVE;

        OnSelectTab(1);

        // Passing false hides the score area and mission list and shows the achievement list.
        SetMissionVisible(false);

        UIList.Element element = null;
        UIIcon iconMission = null;
        UIImage imageYiLingQu = null;
        UIText txtDesc = null;
        UIText txtProgress = null;
        UIButton btnGoto = null;
        UIButton btnGet = null;

        // Regrouped exactly like the missions: state 2 first, then 1, then 3, and other states
        // dropped.
        List<stMissionCDInfo> achieveList = MissionManager.GetMissionList(3);

        List<stMissionCDInfo> listCanGet = new List<stMissionCDInfo>();
        List<stMissionCDInfo> listGeting = new List<stMissionCDInfo>();
        List<stMissionCDInfo> listGeted = new List<stMissionCDInfo>();
        // As in ShowMissions, a null list returns before the old rows are cleared.
        if (null == achieveList)
            return;
        foreach (stMissionCDInfo info in achieveList)
        {
            if (info.State == 1)
                listCanGet.Add(info);
            else if (info.State == 2)
                listGeting.Add(info);
            else if (info.State == 3)
                listGeted.Add(info);
        }
        CAchieveCompare com = new CAchieveCompare();
        listCanGet.Sort(com);
        listGeting.Sort(com);
        listGeted.Sort(com);
        achieveList.Clear();
        achieveList.AddRange(listGeting);
        achieveList.AddRange(listCanGet);
        achieveList.AddRange(listGeted);

        m_listAchieve.Clear();
        MissionConfig.MissionReward missionReward;
        for (int i = 0, length = achieveList.Count; i < length; ++i)
        {
            MissionConfig.MissionItem missionInfo = MissionConfig.GetMission(achieveList[i].DefineID);
            missionReward = MissionConfig.GetMissionReward(achieveList[i].DefineID, MissionManager.m_MissionData.PlayerLevelWhenReset);
            if (null == missionInfo)
            {
                continue;
            }
            if (null == missionReward)
            {
                continue;
            }

            // Same first-reward parse as the mission list; an entry with no rewards skips the
            // conversions and shows the mission icon.
            string strReward = missionReward.m_strRewards.Length > 0 ? missionReward.m_strRewards[0] : "";
            Item.Config itemConfig = null;
            if (strReward != "")
            {
                string[] strs = strReward.Split('-');
                uint type = Convert.ToUInt32(strs[0]);
                uint id = Convert.ToUInt32(strs[1]);
                uint num = Convert.ToUInt32(strs[2]);
                itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
            }

            element = m_listAchieve.AddLine();
            iconMission = (UIIcon)element.m_Collection.GetObject("icon_mission", UIObject.UIObjectType.Icon);
            
            if (itemConfig != null)
                iconMission.LoadItem(itemConfig);
            else
                iconMission.Load(missionInfo.m_strIcon);
            iconMission.m_pCallBack = delegate() { OnClickItem(strReward); };

            txtDesc = (UIText)element.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text);
            txtDesc.SetText(missionInfo.m_strDesc);

            txtDesc = (UIText)element.m_Collection.GetObject("txt_reward", UIObject.UIObjectType.Text);
            txtDesc.SetText(GetRewardDesc(missionReward));

            // Same state mapping as the missions: state 1 becomes 0 only when a jump target
            // exists.
            uint nState = (uint)(achieveList[i].State != 1 ? achieveList[i].State : (missionInfo.m_nJumpTo != 0 ? 0 : achieveList[i].State));
            txtProgress = (UIText)element.m_Collection.GetObject("txt_progress", UIObject.UIObjectType.Text);
            if (nState != 3)
            {
                string strProgress = StringManager.GetString("MISSION_PROGRESS") + ":";
                for (int j = 0; j < achieveList[i].Param.Count && j < 3; ++j)
                {
                    strProgress += GameCommon.changeWan(achieveList[i].Param[j]) + "/" + GameCommon.changeWan(missionInfo.m_nParam[j]);
                }
                txtProgress.SetText(strProgress);
            }
            else
            {
                txtProgress.SetText("");
            }

            txtDesc = (UIText)element.m_Collection.GetObject("txt_get", UIObject.UIObjectType.Text);
            txtDesc.SetText(StringManager.GetString("MISSION_STATE" + nState ));

            btnGoto = (UIButton)element.m_Collection.GetObject("btn_goto", UIObject.UIObjectType.Button);
            btnGet = (UIButton)element.m_Collection.GetObject("btn_get", UIObject.UIObjectType.Button);
            imageYiLingQu = (UIImage)element.m_Collection.GetObject("image_yilingqu", UIObject.UIObjectType.Image); 
            imageYiLingQu.SetVisible(false);
            if (nState == (uint)stMissionCDInfo.MissionState.TODO)
            {
                btnGoto.m_pCallBack = delegate() { GoTo(missionInfo); };
                btnGet.SetVisible(false);
            }
            else if (nState == (uint)stMissionCDInfo.MissionState.CAN_GET)
            {
                // Uses the achievement list's selected element, matching the row user data set
                // below.
                btnGet.m_pCallBack = OnClickGetAchieve;
                btnGoto.SetVisible(false);
            }
            else if (nState == (uint)stMissionCDInfo.MissionState.DONE)
            {
                btnGoto.SetVisible(false);
                btnGet.SetVisible(false);
                txtDesc.SetVisible(false);
                imageYiLingQu.SetVisible(true);
                // Achievements also hide the progress line once claimed.
                txtProgress.SetVisible(false);
            }


            // Stored so OnClickGetAchieve can recover the entry behind the pressed row.
            element.m_UserData = achieveList[i];
        }
        m_listAchieve.AdjustSize();
        // Uses its own static flag, so each list plays its entrance animation once per opening.
        if (m_bListAnim1)
        {
            m_listAchieve.ResetAnim(4000, GameRoot.m_uGameFrame + 1);
            m_bListAnim1 = false;
        }
    }

    /// <summary>
    /// Same request as OnClickGet, but reads the entry from the achievement list's selected
    /// element.
    /// </summary>
    void OnClickGetAchieve()
    {
        stMissionCDInfo missionInfo = (stMissionCDInfo)m_listAchieve.m_pSelectElement.m_UserData;
        CS_GetMissionCDReward request = new CS_GetMissionCDReward();
        request.Type = missionInfo.Type;
        request.DefineID = missionInfo.DefineID;
        Network.Send(request);
    }

    /// <summary>
    /// Shows or hides the score bar, chests, claimable effects, score and countdown texts, and the
    /// mission list together. The achievement list always gets the opposite value, so exactly one
    /// of the two lists is visible.
    /// </summary>
    void SetMissionVisible(bool bVisible)
    {
        m_uiPanel.SetObjectVisible("achievement_jinduzs1",bVisible);
        m_uiPanel.SetObjectVisible("achievement_jinduzs0",bVisible);
        m_uiPanel.SetObjectVisible("achievement_jindu_bg",bVisible);
        m_uiPanel.SetObjectVisible("achievement_jinduzs2",bVisible);
        m_uiPanel.SetObjectVisible("progress_score",bVisible);

       
        m_uiPanel.SetObjectVisible("image_reward0",bVisible);
        m_uiPanel.SetObjectVisible("image_jifen0",bVisible);

        m_uiPanel.SetObjectVisible("image_reward1",bVisible);
        m_uiPanel.SetObjectVisible("image_jifen2",bVisible);

        m_uiPanel.SetObjectVisible("image_reward2",bVisible);
        m_uiPanel.SetObjectVisible("image_jifen4",bVisible);

        m_uiPanel.SetObjectVisible("image_reward3",bVisible);
        m_uiPanel.SetObjectVisible("image_jifen6",bVisible);

        m_uiPanel.SetObjectVisible("effect_can_get0",bVisible);
        m_uiPanel.SetObjectVisible("effect_can_get1",bVisible);
        m_uiPanel.SetObjectVisible("effect_can_get2",bVisible);
        m_uiPanel.SetObjectVisible("effect_can_get3",bVisible);
        
        m_uiPanel.SetObjectVisible("txt_cur_score",bVisible);
        m_uiPanel.SetObjectVisible("txt_init_time",bVisible);

        m_uiPanel.SetObjectVisible("list_mission",bVisible);
        m_uiPanel.SetObjectVisible("list_achieve",!bVisible);
    }

    /// <summary>
    /// Hides everything SetMissionVisible controls, including both lists, for the XuanShang tab;
    /// the tab buttons themselves stay visible.
    /// </summary>
    void SetOtherVisibleFalse()
    {
        bool _bVisible = false;
        m_uiPanel.SetObjectVisible("achievement_jinduzs1", _bVisible);
        m_uiPanel.SetObjectVisible("achievement_jinduzs0", _bVisible);
        m_uiPanel.SetObjectVisible("achievement_jindu_bg", _bVisible);
        m_uiPanel.SetObjectVisible("achievement_jinduzs2", _bVisible);
        m_uiPanel.SetObjectVisible("progress_score", _bVisible);

        m_uiPanel.SetObjectVisible("image_reward0", _bVisible);
        m_uiPanel.SetObjectVisible("image_jifen0", _bVisible);

        m_uiPanel.SetObjectVisible("image_reward1", _bVisible);
        m_uiPanel.SetObjectVisible("image_jifen2", _bVisible);

        m_uiPanel.SetObjectVisible("image_reward2", _bVisible);
        m_uiPanel.SetObjectVisible("image_jifen4", _bVisible);

        m_uiPanel.SetObjectVisible("image_reward3", _bVisible);
        m_uiPanel.SetObjectVisible("image_jifen6", _bVisible);

        m_uiPanel.SetObjectVisible("effect_can_get0", _bVisible);
        m_uiPanel.SetObjectVisible("effect_can_get1", _bVisible);
        m_uiPanel.SetObjectVisible("effect_can_get2", _bVisible);
        m_uiPanel.SetObjectVisible("effect_can_get3", _bVisible);

        m_uiPanel.SetObjectVisible("txt_cur_score", _bVisible);
        m_uiPanel.SetObjectVisible("txt_init_time", _bVisible);

        m_uiPanel.SetObjectVisible("list_mission", _bVisible);
        m_uiPanel.SetObjectVisible("list_achieve", _bVisible);
    }

    /// <summary>
    /// Redraws the current tab, or first switches to eType when it is not E_NULL. E_XUANSHANG is
    /// stored but nothing is redrawn for it.
    /// </summary>
    internal void UpdateShowInfo(ShowType eType = ShowType.E_NULL)
    {
        if (eType!= ShowType.E_NULL)
        {
            m_curShowType = eType;
        }
        if(m_curShowType == ShowType.E_MISSION)
        {
            ShowMissions();
        }
        else if (m_curShowType == ShowType.E_ACHIEVE)
        {
            ShowAchieve();
        }
    }

    internal ShowType GetCurShowType()
    {
        return m_curShowType;
    }

    /// <summary>
    /// Returns the scroll position of the visible list, or 0 on the XuanShang tab.
    /// </summary>
    internal float GetListSlider()
    {
        if (m_curShowType == ShowType.E_MISSION)
        {
            return m_listMission.m_fSliderValue;
        }
        else if (m_curShowType == ShowType.E_ACHIEVE)
        {
            return m_listAchieve.m_fSliderValue;
        }
        return 0f;
    }

    /// <summary>
    /// Restores a scroll position on the visible list and does nothing on the XuanShang tab. With
    /// GetListSlider, a caller can keep the scroll position across UpdateShowInfo.
    /// </summary>
    internal void SetListSlider(float fSlider)
    {
        if (m_curShowType == ShowType.E_MISSION)
        {
            m_listMission.m_Scroll.SetSlider(fSlider, 0f, false);
        }
        else if (m_curShowType == ShowType.E_ACHIEVE)
        {
            m_listAchieve.m_Scroll.SetSlider(fSlider, 0f, false);
        }
    }

    /// <summary>
    /// Set by GoTo to the mission whose jump was taken; it is never reset in this class.
    /// </summary>
    internal uint m_curGoToMissionID = 0;
}
