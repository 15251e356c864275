/*
 * Runs a chat window that switches between channel tabs ("1", "2", "3", "4", or a partner's player
 * id longer than one character), fills the message list from ChatManage.m_chatDataList, and sends
 * text and voice chat requests. ChatManage.m_ChatLayerShowID names the shown tab: ChatBtnOnClick
 * rebuilds both the message list and the single send row for that tab, and AddChatInfo appends
 * live messages that belong to it. OnUpdate runs each frame to count down the send cooldown and
 * the voice playback timer, and calls checkTouckRecordBtn. That method turns a press-and-hold on
 * the voice button into a recording. The recording then passes through the voice SDK's stop,
 * speech-recognition and send steps. Clicking a voice row plays it, downloading it first when
 * there is no local file; one clip plays at a time and one more can wait in a queue. Each message
 * row is resized by a parse callback once its text has been laid out.
 */
using UnityEngine;  
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// Used as a singleton window through IGameUI&lt;UICommonChat&gt;, which also opens and closes it.
/// </summary>
internal class UICommonChat : IGameUI<UICommonChat>
{
    /// <summary>
    /// Builds the panel and finds its controls. The network handler is registered before the panel
    /// check, so it exists even when the layout file fails to load.
    /// </summary>
    protected override void OnCreate()
    {
        Network.Register((int)DKMSG.SC_PLAYER_ONLINE_STATUS, OnUpdatePlayerOnlineStatus);

        m_uiPanel = UIManager.CreatePanel("ui/uicommonchat.xml");
        if (null == m_uiPanel)
        {
            UnityEngine.Debug.Log("ui/uicommonchat.xml is error");
            return;
        }
        // The voice tips list starts empty, hidden and not scrollable; checkTouckRecordBtn shows
        // it with one line only while a recording is held.
        m_uiPanel.m_bEventInRect = false;

        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_close.m_pCallBack = OnClickClose;

        m_ListCharArea = (UIList)m_uiPanel.GetObject("chatarea", UIObject.UIObjectType.List);
        m_chatSend = (UIList)m_uiPanel.GetObject("chatsendlist", UIObject.UIObjectType.List);
        m_recordTips = (UIList)m_uiPanel.GetObject("chatRecordlist", UIObject.UIObjectType.List);
        m_recordTips.m_bRollEnable = false;
        m_recordTips.Clear();
        m_recordTips.SetVisible(false);

        // Starts with no voice files waiting for speech recognition.
        m_recordSelfData.Clear();
    }

    /// <summary>
    /// Clears the shown tab id. ChatBtnOnClick ignores a request for the tab that is already shown,
    /// so a stale id would stop the next opening from rebuilding that tab.
    /// </summary>
    protected override void OnDestroy()
    {
        ChatManage.m_ChatLayerShowID = "";
        m_uiPanel.Destroy();
        // Closes the image window along with this one if it is open.
        if (null != IGameUI<UIChatImage>.Instance(false))
        {
            IGameUI<UIChatImage>.Close(false);
        }
    }

    /// <summary>
    /// Runs once per frame. It drives voice playback timing, the hold-to-record input and the text
    /// send cooldown, in that order.
    /// </summary>
    internal override void OnUpdate()
    {
        // m_leftTime starts at the clip length in seconds and counts down here. When it reaches
        // zero in the Windows editor, where there is no SDK playback, the text is restored
        // directly, which also starts any queued clip. On a device, the SDK is asked to stop, and
        // its finish callback in PlayRecord(string) does the refresh.
        if (m_recordPlayData != null && m_recordPlayData.m_leftTime > 0)
        {
            m_recordPlayData.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if(m_recordPlayData.m_leftTime <= 0)
            {
                m_recordPlayData.m_leftTime = 0;
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    RefreshPlayRecordText();
                }
                else
                {
                    StopPlayRecord();
                }
            }
        }

        // The send row only exists after ChatBtnOnClick has built it; a partner tab with no stored
        // messages gets none, and the rest of the frame work is skipped.
        if (m_chatSend.m_ListElement.Count < 1)
            return;

        checkTouckRecordBtn();

        // m_waittingTime holds whole seconds left (5 after a world or guild send).
        // m_addWaittingTime gathers frame time, and each full second is taken off while the
        // remainder is kept. Example with 0.4 s frames: 0.4, 0.8, 1.2 gives one tick, leaving 0.2,
        // and the button shows "4" while disabled. At 0 the send label returns and the button is
        // focused again.
        if (m_waittingTime > 0)
        {
            m_addWaittingTime += GameRoot.m_fTimeSinceLastFrame;
            if (m_addWaittingTime >= 1)
            {
                m_addWaittingTime--;
                m_waittingTime--;

                UIButton btnSend = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                UIText textSend = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);
                if (null == btnSend || null == textSend)
                    return;

                if (m_waittingTime == 0)
                {
                    textSend.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                    btnSend.SetState(UIButton.ENUM_BUTTON_STATE.FOCUSED);
                }
                else
                {
                    textSend.SetText(m_waittingTime.ToString());
                    btnSend.SetState(UIButton.ENUM_BUTTON_STATE.DISABLED);
                }
            }
        }
    }

    /// <summary>
    /// Handles press-and-hold recording on the voice button and the cooldown after a recording is
    /// sent. It reads InputManager pointer 0 every frame and keeps its progress in the
    /// m_*Recording* fields between frames.
    /// </summary>
    private void checkTouckRecordBtn()
    {
        // On a device, nothing runs unless both voice SDK flags on ChatManage are 0; the editor
        // skips this check so the flow can be exercised there.
        if ((ChatManage.m_initYaYaSuccess != 0 || ChatManage.m_loginYaYaSuccess != 0) && Application.platform != RuntimePlatform.WindowsEditor)
        {
            return;
        }
        // Game audio is stopped when a press begins. The release path sets this 0.5 s delay, and
        // ResumeAll runs once it has run out.
        if (m_leftResumeAudio > 0)
        {
            m_leftResumeAudio -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftResumeAudio <= 0)
            {
                m_leftResumeAudio = 0;
                AudioManager.ResumeAll();
            }
        }
        // A positive m_waittingRecordTime is the cooldown after a recording was sent; during it
        // the voice button is disabled and no new recording can start.
        if (m_waittingRecordTime > 0)
        {
            m_waittingRecordTime -= GameRoot.m_fTimeSinceLastFrame;
            if(m_waittingRecordTime <= 0)
            {
                m_waittingRecordTime = 0;
            }
            if (null != m_leftTimeText)
            {
                // Seconds are shown rounded up: 3.2 s left gives (int)3.2 + 1 = 4, shown as "4S".
                // At exactly 0 the label is cleared and the button is focused again.
                int lefTime = (int)m_waittingRecordTime + 1;
                if (m_waittingRecordTime == 0)
                {
                    m_leftTimeText.SetText("");
                    m_recordingBtn.SetState(UIButton.ENUM_BUTTON_STATE.FOCUSED);
                }
                else
                {
                    m_leftTimeText.SetText(lefTime + "S");
                    m_recordingBtn.SetState(UIButton.ENUM_BUTTON_STATE.DISABLED);
                }
            }

            // Limits the cooldown tip to one every 2 seconds while the player keeps tapping the
            // disabled button.
            if (m_luYingTipsLeftTime > 0)
            {
                m_luYingTipsLeftTime -= GameRoot.m_fTimeSinceLastFrame;
                if(m_luYingTipsLeftTime <= 0)
                {
                    m_luYingTipsLeftTime = 0;
                }
            }
            if (InputManager.m_InputState[0].m_bClicked && m_luYingTipsLeftTime == 0)
            {
                // Converts screen input to panel-local coordinates by subtracting the panel origin
                // and dividing by its scale. SetScaleRect sets all three scale components to one
                // value, so the x scale is used for both axes.
                float x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                float y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                x = x * (1 / m_uiPanel.m_vScale.x);
                y = y * (1 / m_uiPanel.m_vScale.x);
                if (m_recordingBtn.PointInObject(x, y) && m_recordingBtn.m_bVisible)
                {
                    TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_3"));
                    m_luYingTipsLeftTime = 2;
                }
            }
        }
        else
        {
            // With no cooldown, input is ignored while another panel is active or while the send
            // row has no voice button (system tab, name-lookup tab).
            if ((null != UIManager.m_ActivePanel && UIManager.m_ActivePanel != m_uiPanel) || null == m_recordingBtn)
                return;

            // While the pointer reports clicked and under 59 whole seconds have been recorded, the
            // hold continues. Once m_RecordingTime reaches 59 this test fails, and the frame takes
            // the release branch below, which stops and sends the recording just as a real release
            // would.
            if (InputManager.m_InputState[0].m_bClicked && m_RecordingTime < 59)
            {
                float x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                float y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                x = x * (1 / m_uiPanel.m_vScale.x);
                y = y * (1 / m_uiPanel.m_vScale.x);
                bool overBtn = false;
                if (m_recordingBtn.PointInObject(x, y) && m_recordingBtn.m_bVisible)
                {
                    // m_addRecordingTime starts each hold at -0.5, so recording begins only after
                    // about half a second of holding on the button. Game audio is stopped on each
                    // of these frames. When the value climbs to 0 it is clamped, and the next
                    // frame starts recording.
                    if (m_touchRecordingState == false && m_addRecordingTime < 0)
                    {
                        AudioManager.StopAll();

                        m_addRecordingTime += GameRoot.m_fTimeSinceLastFrame;
                        if (m_addRecordingTime >= 0)
                        {
                            m_addRecordingTime = 0;
                        }
                        
                        return;
                    }

                    // First recording frame: the tips list gets one line built from template 0,
                    // and on a device the SDK starts writing the file.
                    if(m_touchRecordingState == false)
                    {
                        m_touchRecordingState = true;
                        m_recordTips.SetVisible(true);
                        m_recordTips.Clear();
                        UIList.Element element = m_recordTips.AddLine(0);
                        m_recordTips.AdjustSize();

                        if (Application.platform != RuntimePlatform.WindowsEditor)
                        {
                            YunVaOnStartRecording();
                        }
                    }
                    // Tells RefreshRecordTipsPanel whether the pointer is still over the button,
                    // which picks between the two tip texts; on release, only a release over the
                    // button sends the recording.
                    overBtn = true;
                }
                else
                {
                    overBtn = false;
                }

                // Whole recorded seconds are counted with the same carry scheme as the send
                // cooldown: fractional frame time builds up in m_addRecordingTime and each full
                // second moves to m_RecordingTime.
                if (m_touchRecordingState)
                {
                    m_addRecordingTime += GameRoot.m_fTimeSinceLastFrame;
                    if (m_addRecordingTime >= 1)
                    {
                        m_addRecordingTime--;
                        m_RecordingTime++;
                    }
                    // At 59 seconds the tips are left as they are. On the next frame the 59-second
                    // test above sends the flow to the release branch.
                    if (m_RecordingTime >= 59)
                    {
                        
                    }
                    else
                    {
                        RefreshRecordTipsPanel(overBtn);
                    }
                }
            }
            else
            {
                // Release path, which runs on every frame without a valid press. If a recording
                // was in progress and the pointer was released over the button, the device asks
                // the SDK to stop, and StopRecordResponse continues the send. The editor sends a
                // placeholder voice message at once and starts the 5 s cooldown itself.
                if(m_touchRecordingState)
                {
                    float x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                    float y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                    x = x * (1 / m_uiPanel.m_vScale.x);
                    y = y * (1 / m_uiPanel.m_vScale.x);
                    if (m_recordingBtn.PointInObject(x, y) && m_recordingBtn.m_bVisible)
                    {
                        if (Application.platform != RuntimePlatform.WindowsEditor)
                        {
                            YunVaOnStopRecording();
                        }
                        else
                        {
                            //非安卓送windows的本地录音
                            m_waittingRecordTime = 5;
                            SendYuYingInfo("123", DateTime.Now.ToString(), (uint)m_RecordingTime, "windows can't recordChat!");
                        }
                    }
                    else
                    {
                        // A release away from the button sends nothing and leaves no cooldown.
                        m_waittingRecordTime = 0;
                    }
                    m_leftResumeAudio = 0.5f;
                }
                else if(m_addRecordingTime <= 0 && m_addRecordingTime != -0.5f)
                {
                    m_leftResumeAudio = 0.5f;
                }

                // Puts the hold state back to idle and hides the tips; this runs on every frame
                // without a press.
                m_touchRecordingState = false;
                m_addRecordingTime = -0.5f;
                m_RecordingTime = 0;
                m_recordTips.Clear();
                m_recordTips.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Stops any clip before closing so no playback state is left pointing at rows of the destroyed
    /// panel.
    /// </summary>
    private void OnClickClose()
    {
        StopPlayRecordAndClear();
        IGameUI<UICommonChat>.Close(false);
    }

    /// <summary>
    /// 聊天记录
    /// </summary>
    internal void AddChatInfoBySystem(ChatInfo info)
    {
        // Appends a system message only while the system tab "2" is shown.
        if(ChatManage.m_ChatLayerShowID == "2")
        {
            addSystemListLine(info);
        }
    }

    /// <summary>
    /// 聊天内容
    /// </summary>
    internal void AddChatInfo(ChatInfo info)
    {
        // Appends a live message when it belongs to the shown tab. A message counts as voice when
        // its m_recordUrl has more than one character; otherwise it is shown as text. World
        // messages show on tab "1" and guild messages on tab "3"; every other type is treated as
        // private.
        switch (info.m_type)
        {
            case EChatType.EChatType_world:    //世界
                if (ChatManage.m_ChatLayerShowID == "1")
                {
                    if(info.m_recordUrl.Length > 1)
                    {
                        addWorldOrGuildRecordListLine(info);
                    }
                    else
                    {
                        addWorldOrGuildListLine(info);
                    }
                }
                break;
            case EChatType.EChatType_guild:     //公会
                if (ChatManage.m_ChatLayerShowID == "3")
                {
                    if (info.m_recordUrl.Length > 1)
                    {
                        addWorldOrGuildRecordListLine(info);
                    }
                    else
                    {
                        addWorldOrGuildListLine(info);
                    }
                }
                break;
            default:
                // Tab "4" shows every private message.
                if (ChatManage.m_ChatLayerShowID == "4")
                {
                    if (info.m_recordUrl.Length > 1)
                    {
                        addWorldOrGuildRecordListLine(info);
                    }
                    else
                    {
                        addWorldOrGuildListLine(info);
                    }
    
                }
                else if ((ChatManage.m_ChatLayerShowID == info.m_playerId && info.m_listenerId != RoleInfo.m_strGuid) || ChatManage.m_ChatLayerShowID == info.m_listenerId)
                {
                    if (info.m_recordUrl.Length > 1)
                    {
                        addWorldOrGuildRecordListLine(info);
                    }
                    else
                    {
                        addWorldOrGuildListLine(info);
                    }
                }
                // A message from the open partner tab's player to this player is added here. The
                // branch above leaves that case to this one.
                if ((info.m_playerId == ChatManage.m_ChatLayerShowID && info.m_listenerId == RoleInfo.m_strGuid))
                {
                    if (info.m_recordUrl.Length > 1)
                    {
                        addWorldOrGuildRecordListLine(info);
                    }
                    else
                    {
                        addWorldOrGuildListLine(info);
                    }
                }
                else if (info.m_playerId == RoleInfo.m_strGuid)
                {
                    ChatManage.m_ChatLayerShowID = info.m_listenerId;
                    ChatBtnOnClick(ChatManage.m_ChatLayerShowID);
                }
                else if (info.m_playerContent == StringManager.GetString("CHAT_TIPS_CHAT_0"))   //对方 可以聊天
                {
                    ChatBtnOnClick(info.m_playerId);
                }
                break;
        }
        // The edit box is cleared when this player's own message comes back, matched by name.
        // World and guild sends rely on this; private sends clear the box themselves in
        // sendChatInfo.
        if (info.m_playerName == RoleInfo.m_strName)
        {
            if (m_chatSend.m_ListElement.Count < 1)
                return;
            UIEdit editChat = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
            if (null == editChat)
                return;

            editChat.SetText("");
        }
    }

    /// <summary>
    /// Switches to a tab and rebuilds its message list and send row. It stops any playing clip
    /// first, and refuses the guild tab "3" while GuildManager.m_uID is 0. The unread mark of that
    /// tab is cleared before judgeMainRed recomputes the main indicator.
    /// </summary>
    internal void ChatBtnOnClick(string playerId)
    {
        if(ChatManage.m_ChatLayerShowID == playerId)
        {
            return;
        }
        StopPlayRecordAndClear();
        if (playerId == "3" && GuildManager.m_uID == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("JUNTUAN_WEIJIARU"));
            return;
        }
        ChatManage.m_ChatLayerShowID = playerId;
        ChatData chatdata = (ChatData)ChatManage.m_chatDataList[playerId];
        if (null != chatdata)
        {
            chatdata.m_showLeftRed = 0;
        }
        ShowChatContentList(playerId);   //显示聊天内容
        ChatManage.judgeMainRed();
        // Send row templates: 0 for world and guild (text, emoji and voice), 1 for system (no
        // controls), 2 for "4" (type a player name to open a chat), and 3 for a partner (adds
        // close and gift buttons). The row for a partner is only built when that partner has
        // stored messages; it uses the player id of the first one.
        m_chatSend.Clear();
        string title = "";
        switch (playerId)
        {
            case "1":
                title = StringManager.GetString("MAINBOTTOM_WORLD");
                ShowChatSendList("1", 0);
                break;                                             
            case "2":                                              
                title = StringManager.GetString("MAINBOTTOM_SYSTEM");
                ShowChatSendList("2", 1);
                break;
            case "3":
                title = StringManager.GetString("MAINBOTTOM_GUILD");
                ShowChatSendList("3", 0);
                break;                                           
            case "4":                                            
                title = StringManager.GetString("MAINBOTTOM_SILIAO");
                ShowChatSendList("4", 2);
                break;
            default:
                if (chatdata.m_chatContent.Count > 0)
                {
                    title = GameCommon.GetQualityColor(chatdata.m_chatContent[0].m_playerColor) + chatdata.m_chatContent[0].m_playerName;
                    ShowChatSendList(chatdata.m_chatContent[0].m_playerId, 3);
                }
                break;
        }
        m_chatSend.AdjustSize();
        m_chatSend.m_bRollEnable = false;
    }


    /// <summary>
    /// Adds the single send row for a tab. The voice button and timer fields are cleared first, so
    /// templates without them leave both null, and checkTouckRecordBtn then ignores input.
    /// </summary>
    private void ShowChatSendList(string playerId, int type)
    {
        m_recordingBtn = null;
        m_leftTimeText = null;

        // m_chatSend was just cleared, so the new line is element 0. Element 0 is what the other
        // handlers read back.
        UIList.Element element = m_chatSend.AddLine(type);
        switch (type)
        {
            case 0:
                {
                    UIText text = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);

                    // The tab id is stored on the send button; sendChatInfo reads it back through
                    // UIManager.m_pSender to choose the channel.
                    UIButton button = (UIButton)element.m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                    button.m_pCallBack = sendChatInfo;
                    string playid = playerId;
                    button.m_UserData = playid;

                    UIButton biaoqingBtn = (UIButton)element.m_Collection.GetObject("lt_biaoqing", UIObject.UIObjectType.Button);
                    biaoqingBtn.m_pCallBack = OnBiaoQingClick;

                    UIButton yuying = (UIButton)element.m_Collection.GetObject("lt_yuying", UIObject.UIObjectType.Button);
                    if (null != yuying)
                    {
                        yuying.m_strAudio = "";
                        // The same tab id is stored on the voice button, and SendYuYingInfo and
                        // IdentifyRecord use it to route voice messages.
                        m_recordingBtn = yuying;
                        m_recordingBtn.m_UserData = playid;
                    }
                    UIText yuyingTimeText = (UIText)element.m_Collection.GetObject("lt_yuyingtime", UIObject.UIObjectType.Text);
                    if (null != yuyingTimeText)
                    {
                        m_leftTimeText = yuyingTimeText;
                    }
                    // The send cooldown is shared by all tabs, so a row built mid-cooldown shows
                    // the remaining seconds with the button disabled.
                    if (m_waittingTime == 0)
                    {
                        text.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                        button.SetState(UIButton.ENUM_BUTTON_STATE.FOCUSED);
                    }
                    else
                    {
                        text.SetText(m_waittingTime.ToString());
                        button.SetState(UIButton.ENUM_BUTTON_STATE.DISABLED);
                    }
                }
                break;
            case 1:
                {
                }
                break;
            case 2:
                {
                    // On tab "4" the send button looks the typed text up as a player name instead
                    // of sending chat.
                    UIButton button = (UIButton)element.m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                    button.m_pCallBack = CheckPlayerOnLine;
                }
                break;
            case 3:
                {
                    UIText text = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);

                    UIButton button = (UIButton)element.m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                    button.m_pCallBack = sendChatInfo;
                    string playid = playerId;
                    button.m_UserData = playid;

                    UIButton biaoqingBtn = (UIButton)element.m_Collection.GetObject("lt_biaoqing", UIObject.UIObjectType.Button);
                    biaoqingBtn.m_pCallBack = OnBiaoQingClick;

                    UIButton yuying = (UIButton)element.m_Collection.GetObject("lt_yuying", UIObject.UIObjectType.Button);
                    if (null != yuying)
                    {
                        yuying.m_strAudio = "";
                        m_recordingBtn = yuying;
                        m_recordingBtn.m_UserData = playid;
                    }
                    UIText yuyingTimeText = (UIText)element.m_Collection.GetObject("lt_yuyingtime", UIObject.UIObjectType.Text);
                    if (null != yuyingTimeText)
                    {
                        m_leftTimeText = yuyingTimeText;
                    }
                    if (m_waittingTime == 0)
                    {
                        text.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                        button.SetState(UIButton.ENUM_BUTTON_STATE.FOCUSED);
                    }
                    else
                    {
                        text.SetText(m_waittingTime.ToString());
                        button.SetState(UIButton.ENUM_BUTTON_STATE.DISABLED);
                    }

                    // The close button carries the partner id, and CloseChatInfo uses it to drop
                    // that partner's stored chat.
                    UIButton btnClose = (UIButton)element.m_Collection.GetObject("close", UIObject.UIObjectType.Button);
                    btnClose.m_pCallBack = CloseChatInfo;
                    string close = playerId;                
                    btnClose.m_UserData = close;
                    UIButton btnValentine = (UIButton)element.m_Collection.GetObject("valentineday", UIObject.UIObjectType.Button);
                    btnValentine.m_pCallBack = OnValentineDayClick;
                    btnValentine.m_UserData = playid;
                    // The gift button stays hidden unless ValentineDayManage reports the event
                    // open.
                    if (false == ValentineDayManage.JudgeValentineDayOpen())
                    {
                        btnValentine.SetVisible(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sends the typed name to the server as an online-status query; the reply arrives in
    /// OnUpdatePlayerOnlineStatus, registered in OnCreate. Empty or whitespace-only input shows a
    /// tip and sends nothing.
    /// </summary>
    private void CheckPlayerOnLine()
    {
        if (m_chatSend.m_ListElement.Count < 1)
            return;

        UIButton button = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("send", UIObject.UIObjectType.Button);
        UIEdit chatEdit = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (null == chatEdit || null == button)
            return;
        if (chatEdit.m_strInput == null || chatEdit.m_strInput == "" || chatEdit.m_strInput.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("PRIVATE_CAHT_ERROR"));
            return;
        }

        CS_PlayerOnlineStatus pCheck = new CS_PlayerOnlineStatus();
        pCheck.name = chatEdit.m_strInput;
        Network.Send(pCheck);
    }

    /// <summary>
    /// Removes the stored chat of the partner id carried by the clicked close button; the rows on
    /// screen are left as they are.
    /// </summary>
    private void CloseChatInfo()
    {
        if (m_chatSend.m_ListElement.Count < 1)
            return;

        UIButton button = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("close", UIObject.UIObjectType.Button);
        if (null == button)
            return;

        string str = (string)UIManager.m_pSender.m_UserData ;
        ChatManage.m_chatDataList.Remove(str);
    }

    /// <summary>
    /// 发送聊天对话
    /// </summary>
    private void sendChatInfo()
    {
        // Refuses while the send cooldown runs. It then resets the sub-second accumulator so the
        // next cooldown counts full seconds from the moment of sending.
        if (m_waittingTime > 0)
        {
            TipsManage.ShowTips(StringManager.GetString("CHAT_SPEED_TIPS"));
            return;
        }
        m_addWaittingTime = 0;
        if(m_chatSend.m_ListElement.Count < 1)
            return;


        UIButton button = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("send", UIObject.UIObjectType.Button);
        UIText text = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);
        UIEdit chatEdit = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (null == chatEdit || null == button || null == text)
            return;
        // Input must hold something other than whitespace; the trimmed text is what is sent.
        if (chatEdit.m_strInput == null || chatEdit.m_strInput == "" || chatEdit.m_strInput.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR"));
            return;
        }
        string strSend = chatEdit.m_strInput.Trim();

        // Text that is not empty but renders narrower than 3 units is rejected with a tip, as
        // characters that cannot be shown.
        if (chatEdit.m_Text.m_fRenderWidth < 3 && strSend.Length > 0)
        {
            TipsManage.ShowTips(StringManager.GetString("CHAT_FEIFAZIFU"));
            return;
        }
        // Single-character ids are fixed tabs; longer ids are partner player ids. Private sends go
        // to the m_playerName of the first stored message of that tab, and return quietly if the
        // tab has no stored messages.
        string playid = (string)UIManager.m_pSender.m_UserData;
        CS_ChatRequest reqSmash;
        if (playid == "4" || playid.Length > 1)
        {
            reqSmash = new CS_ChatRequest();
            reqSmash.channeltype = (uint)EChatType.EChatType_private;
            ChatData chatData = (ChatData)ChatManage.m_chatDataList[playid];
            if (null == chatData || chatData.m_chatContent.Count < 1)
                return;

            reqSmash.desplayer = chatData.m_chatContent[0].m_playerName;
            reqSmash.chatstring = strSend;
            reqSmash.colorid = 0;
            Network.Send(reqSmash);

            // Private messages have no cooldown and clear the edit box at once.
            chatEdit.SetText("");
            m_waittingTime = 0;
        }
        else
        {
            uint str = 0;
            if (playid == "1")
            {
                str = (uint)EChatType.EChatType_world;
            }
            else if (playid == "3")
            {
                str = (uint)EChatType.EChatType_guild;
            }
            else
            {
                // Any other single-character tab, such as system "2", sends nothing.
                return;
            }
            reqSmash = new CS_ChatRequest();
            reqSmash.channeltype = str;
            reqSmash.chatstring = strSend;
            reqSmash.colorid = 0;
            Network.Send(reqSmash);
            // World and guild sends start a 5-second cooldown that OnUpdate counts down; the edit
            // box is cleared when the echo comes back through AddChatInfo.
            m_waittingTime = 5;
        }
        if (m_waittingTime == 0)
        {
            text.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
            button.SetState(UIButton.ENUM_BUTTON_STATE.FOCUSED);
        }
        else
        {
            text.SetText(m_waittingTime.ToString());
            button.SetState(UIButton.ENUM_BUTTON_STATE.DISABLED);
        }
    }

    private void OnYuYingClick()
    {

    }

    private void OnYuYingCancelClick()
    {

    }

    /// <summary>
    /// Toggles the gift panel for the partner id on the clicked button. If the panel is open it is
    /// hidden; otherwise it is created and shown next to the clicked button.
    /// </summary>
    private void OnValentineDayClick()
    {
        string tag = (string)UIManager.m_pSender.m_UserData;
        if(tag.Length < 1)
        {
            return;
        }
        if (null != IGameUI<UIValentineDayItemGiving>.Instance(false))
        {
            IGameUI<UIValentineDayItemGiving>.Instance(false).HideBtnPanel((UIButton)UIManager.m_pSender, tag, ITEMGIVINGTYPE.ITEMGIVINGTYPE_0);
            return;
        }
        IGameUI<UIValentineDayItemGiving>.Instance(true).ShowBtnPanel((UIButton)UIManager.m_pSender, tag, ITEMGIVINGTYPE.ITEMGIVINGTYPE_0);
    }

    /// <summary>
    /// Opens the emoji picker, or reopens the existing one, unless the input has already reached
    /// the edit box's m_uLength limit, which is then shown in a tip.
    /// </summary>
    private void OnBiaoQingClick()
    {
        if (m_chatSend.m_ListElement.Count < 1)
            return;
        UIEdit chatEdit = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (null == chatEdit)
            return;

        string editChatBuffer = chatEdit.m_strInput;

        if(null != editChatBuffer && editChatBuffer.Length >= (int)chatEdit.m_uLength)
        {
            string tips = string.Format(StringManager.GetString("CHAT_CHATIMAGE_TIPS"), chatEdit.m_uLength);
            TipsManage.ShowTips(tips);
        }
        else
        {
            if (null != IGameUI<UICommonChatImage>.Instance(false))
            {
                IGameUI<UICommonChatImage>.Instance(false).openUi();
                return;
            }
            IGameUI<UICommonChatImage>.Instance(true);
        }
    }

    /// <summary>
    /// 增加表情
    /// </summary>
    internal void addChatImage(int id)
    {
        FaceAnim.Config config = FaceAnim.GetAnim((uint)id);
        if (null == config)
            return;
        if (m_chatSend.m_ListElement.Count < 1)
            return;
        UIEdit chatEdit = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (null == chatEdit)
            return;

        string editChatBuffer = chatEdit.m_strInput + "#" + config.m_uID;
        if (editChatBuffer.Length < (int)chatEdit.m_uLength)
        {
            chatEdit.SetText(editChatBuffer);
        }
    }

    /// <summary>
    /// Rebuilds the message list from the stored messages of a tab. Replayed rows pass isTime 0, so
    /// their layout callback passes 0 rather than 0.5 as the scroll call's second argument.
    /// </summary>
    private void ShowChatContentList(string playerId)
    {
        m_ListCharArea.Clear();

        ChatData chatData = (ChatData)ChatManage.m_chatDataList[playerId];
        if (null != chatData)
        {
            if (chatData.m_playerId == "2")
            {
                for (int i = 0; i < chatData.m_chatContent.Count; i++)
                {
                    addSystemListLine(chatData.m_chatContent[i], 0);
                }
            }
            else
            {
                for (int i = 0; i < chatData.m_chatContent.Count; i++)
                {
                    if(chatData.m_chatContent[i].m_recordUrl.Length > 1)
                    {
                        addWorldOrGuildRecordListLine(chatData.m_chatContent[i], 0);
                    }
                    else
                    {
                        addWorldOrGuildListLine(chatData.m_chatContent[i], 0);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 系统
    /// </summary>
    private void addSystemListLine(ChatInfo info, int isTime = 1)
    {
        string temp = "";

        UIList.Element element = m_ListCharArea.AddLine(1);
        element.m_UserData = isTime;

        temp = "chatName";
        UIText name = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != name)
        {
            name.SetText("#cff0000" + StringManager.GetString("MAINBOTTOM_SYSTEM") + ":");
        }

        temp = "chattext";
        UIText msg = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != msg)
        {
            msg.m_pParseCallBack = calculateCharAreaContentHight1;
            msg.m_UserData = element;
            msg.SetText("#cffffff" + info.m_playerContent);
        }
    }
    /// <summary>
    /// 语音
    /// </summary>
    private void addWorldOrGuildRecordListLine(ChatInfo info, int isTime = 1)
    {
        string temp = "";

        UIList.Element element = null;

        if (info.m_playerName == RoleInfo.m_strName)
        {
            if ((ChatManage.m_ChatLayerShowID).Length > 1)
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(14);
                }
                else
                {
                    element = m_ListCharArea.AddLine(16);
                }
            }
            else
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(10);
                }
                else
                {
                    element = m_ListCharArea.AddLine(12);
                }
            }
        }
        else
        {
            if ((ChatManage.m_ChatLayerShowID).Length > 1)
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(13);
                }
                else
                {
                    element = m_ListCharArea.AddLine(15);
                }
            }
            else
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(9);
                }
                else
                {
                    element = m_ListCharArea.AddLine(11);
                }
            }

            // Only other players' private rows get the background callback for the name.
            if (info.m_type == EChatType.EChatType_private)
            {
                element.m_Collection.SetCallBack("transparent_bg0", delegate()
                {
                    setPrivateChatName(info);
                });
            }
        }
        element.m_UserData = isTime;

        temp = "player";
        UIIcon icon = (UIIcon)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Icon);
        if (null != icon)
        {
            icon.Load(info.m_playerIcon.ToString(), info.m_playerColor, Item.ItemType.Partner);
            icon.m_pCallBack = delegate()
            {
                onChatIconClick(info);
            };
        }
        temp = "playerVip";
        UIImage vipkuang = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
        if (null != vipkuang)
        {
            if (info.m_vip != 0)
                vipkuang.Load("nc_vipkuang1", false);
            else
                vipkuang.Load("nc_vipkuang0", false);

            temp = "playerVip_text";
            UIText text = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
            if (null != text)
            {
                text.SetText(info.m_vip.ToString());
            }
        }
        temp = "chatName";
        UIText name = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != name)
        {
            string temcolor = GameCommon.GetQualityColor(info.m_playerColor);
            string show = "";
            // On tab "4", own messages name the recipient and others name the sender, each through
            // its own format string. Either way, the sender's name is stored on the label, and the
            // layout callback compares it with this player's name to decide which side the bubble
            // goes.
            if (ChatManage.m_ChatLayerShowID == "4")
            {
                if (info.m_playerName == RoleInfo.m_strName)
                {
                    show = string.Format(StringManager.GetString("NEWCHATSILIAO_0"), (GameCommon.GetQualityColor(info.m_listenerColor) + info.m_listenerName));
                }
                else
                {
                    show = string.Format(StringManager.GetString("NEWCHATSILIAO_1"), (GameCommon.GetQualityColor(info.m_playerColor) + info.m_playerName));
                }
                name.SetText(show);
                name.m_UserData = info.m_playerName;
            }
            else
            {
                name.SetText(temcolor + info.m_playerName);
                name.m_UserData = info.m_playerName;
            }
        }
        temp = "chattext";
        UIText msg = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != msg)
        {
            msg.m_pParseCallBack = calculateCharAreaContentHight3;
            // Each row gets its own playback snapshot, copied from the message and captured by the
            // click handler. OnYuYingTextClick marks both the snapshot and the ChatInfo as read,
            // so a rebuilt list also shows the clip as read.
            RecordPlayData recordPlayData = new RecordPlayData();
            recordPlayData.m_playerId = info.m_playerId;
            recordPlayData.m_recordPath = info.m_recordPath;
            recordPlayData.m_recordUrl = info.m_recordUrl;
            recordPlayData.m_recordTime = info.m_recordTime;
            recordPlayData.m_playerContent = info.m_playerContent;
            recordPlayData.m_read = info.m_read;
            recordPlayData.m_leftTime = 0;
            recordPlayData.m_Element = element;
            msg.m_pCallBack = delegate()
            {
                OnYuYingTextClick(recordPlayData, info);
            };


            msg.m_UserData = element;
            // Own clips put the duration before the voice image token, and other players' clips
            // put it after. Unread clips add one more image token.
            if (info.m_playerId == RoleInfo.m_strGuid)
            {
                if (info.m_read)
                {
                    msg.SetText("\"" + info.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + info.m_playerContent);
                }
                else
                {
                    msg.SetText("#pliaotian_red1#P \"" + info.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + info.m_playerContent);
                }
            }
            else
            {
                if (info.m_read)
                {
                    msg.SetText("#pliaotian_sy2#P" + info.m_recordTime.ToString() + "\"\n" + info.m_playerContent);
                }
                else
                {
                    msg.SetText("#pliaotian_sy2#P" + info.m_recordTime.ToString() + "\"#pliaotian_red0#P\n" + info.m_playerContent);
                }
            }
        }
    }

    /// <summary>
    /// Adds a system-styled row (template 17) for messages the server sends from the "system"
    /// player id.
    /// </summary>
    private void addWorldZouMaDengListLine(ChatInfo info, int isTime = 1)
    {
        string temp = "";

        UIList.Element element = null;
        element = m_ListCharArea.AddLine(17);
        element.m_UserData = isTime;

        temp = "chatName";
        UIText name = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != name)
        {
            string temcolor = GameCommon.GetQualityColor(info.m_playerColor);
            string show = "#cff0000" + StringManager.GetString("MAINBOTTOM_SYSTEM") ;
            name.SetText(show);
        }
        temp = "chattext";
        UIText msg = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != msg)
        {
            msg.m_pParseCallBack = calculateCharAreaContentHight1;
            msg.m_UserData = element;
            msg.SetText("#cffffff" + info.m_playerContent);
        }
    }

    /// <summary>
    /// Adds a text message row, using the same sender, tab and VIP choices as voice rows with
    /// templates 6/8 and 2/4 for own messages and 5/7 and 0/3 for others. Messages with id "system"
    /// and the system display name go to the system-styled row instead.
    /// </summary>
    private void addWorldOrGuildListLine(ChatInfo info, int isTime = 1)
    {
        if (info.m_playerId == "system")
        {
            if (info.m_playerName == StringManager.GetString("MAINBOTTOM_SYSTEM"))
            {
                addWorldZouMaDengListLine(info, isTime);
                return;
            }
        }
        string temp = "";

        UIList.Element element = null;

        if (info.m_playerName == RoleInfo.m_strName)
        {
            if ((ChatManage.m_ChatLayerShowID).Length > 1)
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(6);
                }
                else
                {
                    element = m_ListCharArea.AddLine(8);
                }
            }
            else
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(2);
                }
                else
                {
                    element = m_ListCharArea.AddLine(4);
                }
            }
        }
        else
        {
            if ((ChatManage.m_ChatLayerShowID).Length > 1)
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(5);
                }
                else
                {
                    element = m_ListCharArea.AddLine(7);
                }
            }
            else
            {
                if (info.m_vip != 0)
                {
                    element = m_ListCharArea.AddLine(0);
                }
                else
                {
                    element = m_ListCharArea.AddLine(3);
                }
            }

            if (info.m_type == EChatType.EChatType_private)
            {
                element.m_Collection.SetCallBack("transparent_bg0", delegate()
                {
                    setPrivateChatName(info);
                });
            }
        }
        element.m_UserData = isTime;

        temp = "player";
        UIIcon icon = (UIIcon)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Icon);
        if (null != icon)
        {
            icon.Load(info.m_playerIcon.ToString(), info.m_playerColor, Item.ItemType.Partner);
            icon.m_pCallBack = delegate()
            {
                onChatIconClick(info);
            };
        }
        temp = "playerVip";
        UIImage vipkuang = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
        if (null != vipkuang)
        {
            if (info.m_vip != 0)
                vipkuang.Load("nc_vipkuang1", false);
            else
                vipkuang.Load("nc_vipkuang0", false);

            temp = "playerVip_text";
            UIText text = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
            if (null != text)
            {
                text.SetText(info.m_vip.ToString());
            }
        }
        temp = "chatName";
        UIText name = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != name)
        {
            string temcolor = GameCommon.GetQualityColor(info.m_playerColor);
            string show = "";
            if (ChatManage.m_ChatLayerShowID == "4")
            {
                if (info.m_playerName == RoleInfo.m_strName)
                {
                    show = string.Format(StringManager.GetString("NEWCHATSILIAO_0"), (GameCommon.GetQualityColor(info.m_listenerColor) + info.m_listenerName));
                }
                else
                {
                    show = string.Format(StringManager.GetString("NEWCHATSILIAO_1"), (GameCommon.GetQualityColor(info.m_playerColor) + info.m_playerName));
                }
                name.SetText(show);
                name.m_UserData = info.m_playerName;
            }
            else
            {
                name.SetText(temcolor + info.m_playerName);
                name.m_UserData = info.m_playerName;
            }
        }
        temp = "chattext";
        UIText msg = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != msg)
        {
            msg.m_pParseCallBack = calculateCharAreaContentHight1;
            msg.m_UserData = element;
            msg.SetText("#cffffff" + info.m_playerContent);
        }
    }

    /// <summary>
    /// Parse callback that fits a text row to its laid-out text, runs once and then unregisters.
    /// Text 40 or more units tall grows the row by height − 40 + 15; for example, 70 tall adds 45.
    /// The separator moves down by that amount. Frame pieces lt_brkuang3 to 5 are stretched, and 6
    /// to 8 are moved down, as a three-by-three grid.
    /// </summary>
    private void calculateCharAreaContentHight1(UIText pSender)
    {
        UIList.Element element = (UIList.Element)pSender.m_UserData;
        if (null == element)
            return;
        float biggerHigh = 0;
        float temphigh = pSender.m_fRenderHeight;
        if (temphigh >= 40)
        {
            biggerHigh = temphigh - 40 + 15; 
            if (ChatManage.m_ChatLayerShowID == "2")
            {
                element.m_fSize += biggerHigh;
            }
            else
            {
                element.m_fSize += biggerHigh;
            }
        }
        string temp = "";
        float lastTop = 0;
        float oneHeight = 0;
        temp = "lt_brkuang0";
        UIImage iTemp = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
        if (null != iTemp)
        {
            oneHeight = iTemp.m_Rect.GetHeight();
        }
        temp = "lt_jiangetiao";
        UIImage jiange = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
        if (null != jiange)
        {
            jiange.m_Rect.m_fTop += biggerHigh;
            jiange.m_Rect.m_fBottom += biggerHigh;
            jiange.m_fInitY += biggerHigh;
        }
        float tempMoving = element.m_fSize - 5 - 2 * oneHeight;
        for (int i = 3; i <= 5; i++)
        {
            temp = "lt_brkuang" + i;
            UIImage background = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
            if (null != background)
            {
                // lastTop ends up as the bottom of the last middle piece found, and the bottom
                // pieces are placed at it.
                lastTop = background.m_fInitY + background.m_fHeight + biggerHigh;
                background.m_Rect.m_fBottom += biggerHigh;
                background.m_fHeight += biggerHigh;
            }
        }
        for (int i = 6; i <= 8; i++)
        {
            temp = "lt_brkuang" + i;
            UIImage background = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
            if (null != background)
            {
                background.m_Rect.m_fTop += biggerHigh;
                background.m_Rect.m_fBottom += biggerHigh;
                background.m_fInitY = lastTop;
            }
        }

        temp = "chatName";
        UIText innerTemp = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != innerTemp)
        {
            string playerId = (string)innerTemp.m_UserData;
            // Own text narrower than 540 and at most 80 tall is right-aligned. The text and the
            // left and centre frame columns (0/3/6 and 1/4/7) shift by 540 − width − 10, and the
            // centre pieces shrink by the same amount. Example: width 300 moves 230 and narrows
            // 230. Text holding both "#F" and "#f" markers is raised 10.
            if (playerId == RoleInfo.m_strName)
            {
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80)
                {
                    pSender.m_fInitX += (540-pSender.m_fRenderWidth-10) ;
                    string text = pSender.m_strText;
                    if (text.Contains("#F") && text.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }

                    temp = "lt_brkuang" + 0;
                    UIImage tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                    }

                    temp = "lt_brkuang" + 3;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                    }
                    temp = "lt_brkuang" + 6;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                    }
                    temp = "lt_brkuang" + 1;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) -5);
                    }
                    temp = "lt_brkuang" + 4;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 7;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                }
            }
            else
            {
                // For other players' short text the bubble shrinks toward the left: the right
                // column pieces 2/5/8 move left and the centre pieces narrow by 540 − width − 10.
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80)
                {
                    string text = pSender.m_strText;
                    if (text.Contains("#F") && text.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }
                    temp = "lt_brkuang" + 2;
                    UIImage tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (545 - pSender.m_fRenderWidth - 5);
                        tempele.m_fInitX -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }

                    temp = "lt_brkuang" + 5;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (545 - pSender.m_fRenderWidth - 5);
                        tempele.m_fInitX -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 8;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (545 - pSender.m_fRenderWidth - 5);
                        tempele.m_fInitX -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 1;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fRight -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 4;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft -= (540 - pSender.m_fRenderWidth - 5);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 7;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft -= (540 - pSender.m_fRenderWidth - 5);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                }
            }
        }

        // After the list resizes, a list taller than its view is scrolled to the end (element size
        // − view size − 1). Live rows pass 0.5 and replayed rows pass 0 as the second scroll
        // argument.
        m_ListCharArea.AdjustSize();
        if (m_ListCharArea.m_fElementSize > m_ListCharArea.m_fListSize)
        {
            float temp1 = 0;
            int tag = (int)element.m_UserData;
            if (tag > 0)
            {
                temp1 = 0.5f;
            }
            else
            {
                temp1 = 0.0f;
            }
            m_ListCharArea.m_Scroll.SetSlider(m_ListCharArea.m_fElementSize - m_ListCharArea.m_fListSize - 1, temp1, false);
        }

        // Cleared so the adjustment is applied only once per row.
        pSender.m_pParseCallBack = null;
    }

    private void setPrivateChatName(ChatInfo info)
    {
    }

    private void onChatIconClick(ChatInfo info)
    {
    }
    /// <summary>
    /// 聊天人的信息
    /// </summary>
    internal void OnUpdatePlayerOnlineStatus(GaldevioPacket p)
    {
        SC_PlayerOnlineStatus pOnline = new SC_PlayerOnlineStatus(p);
        if (null != pOnline)
        {
            if (pOnline.online == true)
            {
                ChatInfo chatInfo = new ChatInfo();
                chatInfo.m_type = EChatType.EChatType_private;
                chatInfo.m_playerName = pOnline.info.name;
                chatInfo.m_playerId = pOnline.info.playerid;
                chatInfo.m_playerIcon = pOnline.info.icon;
                chatInfo.m_playerContent = StringManager.GetString("CHAT_TIPS_CHAT_0"); ;
                chatInfo.m_playerColor = pOnline.info.color;
                chatInfo.m_vip = pOnline.info.vip;
                chatInfo.m_listenerId = RoleInfo.m_strGuid;
                chatInfo.m_faction = pOnline.info.faction;
                chatInfo.m_level = pOnline.info.level;
                chatInfo.m_power = pOnline.info.battlevar;
                chatInfo.m_titleId = pOnline.titleId;
                chatInfo.m_modelId = pOnline.modelId;
                chatInfo.m_check = false;
                ChatData chatData = (ChatData)ChatManage.m_chatDataList[chatInfo.m_playerId];
                if (null != chatData)
                {
                    ChatBtnOnClick(chatInfo.m_playerId);
                }
                else
                {
                    ChatManage.AddChatInfo(chatInfo);
                }


            }
            else
            {
                ChatBtnOnClick("4");
                TipsManage.ShowTips(StringManager.GetString("CHAT_TIPS_CHAT_1"));
            }
        }
    }

    /// <summary>
    /// Starts a private chat by name from outside the window. This player's own name is ignored,
    /// and when OpenLimit refuses, the window closes. Otherwise the online query is sent, and the
    /// reply opens the tab.
    /// </summary>
    internal void chatPrivateByOne(string name)
    {
        if (name == RoleInfo.m_strName)
        {
            return;
        }

        bool canQuery = OpenLimit.TipsLevelOrVipInsufficient(41);
        if (canQuery == false)
        {
            IGameUI<UICommonChat>.Close(false);
            return;
        }

        CS_PlayerOnlineStatus pCheck = new CS_PlayerOnlineStatus();
        pCheck.name = name;
        Network.Send(pCheck);
    }

    /// <summary>
    /// 刷新录音提示面板
    /// </summary>
    private void RefreshRecordTipsPanel(bool recordState)
    {
        if(null == m_recordTips || m_recordTips.m_bVisible == false || m_recordTips.m_ListElement.Count < 1)
        {
            return;
        }

       UIList.Element element = m_recordTips.m_ListElement[0];
       if(null == element)
       {
           return;
       }

       UIText timeText = (UIText)element.m_Collection.GetObject("tipsTimeText", UIObject.UIObjectType.Text);
       UIText tips = (UIText)element.m_Collection.GetObject("tipsText", UIObject.UIObjectType.Text);
       if(null == tips || null == timeText)
       {
           return;
       }
       timeText.SetText(m_RecordingTime.ToString()+"S");

       if(recordState)
       {
           tips.SetText(StringManager.GetString("YUYINGTIPS_1"));
       }
       else
       {
           tips.SetText(StringManager.GetString("YUYINGTIPS_0"));
       }

    }

    /// <summary>
    /// Starts an SDK recording into Application.persistentDataPath/Recording, creating the folder
    /// if needed. The file name is the current Windows file time with an .amr extension.
    /// </summary>
    internal void YunVaOnStartRecording()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/Recording"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Recording");
        }
        string recordPath = string.Format("{0}/{1}.amr", Application.persistentDataPath + "/Recording", DateTime.Now.ToFileTime());
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStartRequest(recordPath, "");
    }

    internal void YunVaOnStopRecording()
    {
        // The stop result arrives in StopRecordResponse.
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStopRequest(StopRecordResponse);
    }

    /// <summary>
    /// Continues after recording stops. An empty path ends the flow. A length outside 1000 to 60000
    /// ms shows a tip and clears the cooldown. Otherwise the voice button gets a 5-second cooldown
    /// and the length is rounded up to whole seconds for recognition: 2300 ms gives 3, while 3000
    /// ms stays 3.
    /// </summary>
    internal void StopRecordResponse(YunvaIM.ImRecordStopResp data)
    {
        if(string.IsNullOrEmpty(data.strfilepath))
        {
            return;
        }
        if(data.time < 1000 || data.time > 60000)
        {
            TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_10"));
            m_waittingRecordTime = 0;
            return;
        }
        else
        {
            m_waittingRecordTime = 5;
            int time = (int)(data.time % 1000 == 0 ? (data.time / 1000) : (data.time / 1000 + 1 ));
            IdentifyRecord((uint)time, data.strfilepath);
        }

    }

    /// <summary>
    /// Plays a local clip through the SDK after stopping game audio; an empty path is ignored.
    /// </summary>
    internal void PlayRecord(string recordPath = "")
    {
        if(recordPath.Length < 1)
        {
            return;
        }
        AudioManager.StopAll();
        string fileId = DateTime.Now.ToFileTime().ToString();
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStartPlayRequest(recordPath, "", fileId, (YunvaIM.ImRecordFinishPlayResp data2) =>
        {
            if (data2.result != 0)
            {
                TipsManage.ShowTips(StringManager.GetString("REDIO_PLAYER_ERROR"));
            }
            // Ends the current playback state. StopPlayRecordAndClear may already have cleared
            // that state before this callback, and then only game audio is resumed.
            if (null != m_recordPlayData)
            {
                m_recordPlayData.m_leftTime = 0;
                RefreshPlayRecordText();
            }
            else
            {
                AudioManager.ResumeAll();
            }
        });   
    }

    /// <summary>
    /// Sends a recorded file to speech recognition. A pending entry keyed by a time-based file id
    /// goes into m_recordSelfData, and the callback matches it through data3.ext.
    /// </summary>
    internal void IdentifyRecord(uint time = 0, string recordPath = "")
    {
        string fileId = DateTime.Now.ToFileTime().ToString();

        RecordData recordData = new RecordData();
        recordData.m_fileId = fileId;
        recordData.m_recordPath = recordPath;
        recordData.m_time = time;
        m_recordSelfData[fileId] = recordData;

        // The target tab is read from the voice button now, so switching tabs while recognition
        // runs does not change where the message goes.
        string playid = (null != m_recordingBtn) ? (string)m_recordingBtn.m_UserData : null;
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.SpeechStartRequest(recordPath, fileId, (YunvaIM.ImSpeechStopResp data3) =>
        {
            // On success the recognised text becomes the message content. On failure one of
            // YUYINGTIPSERROR_0 to 4 is picked, since Random.Range with ints excludes the upper
            // bound, and the clip is still sent. Either way the pending entry is removed, and
            // callbacks for unknown ids are ignored.
            if (data3.result == 0)  //语音识别成功
            {
                if (m_recordSelfData.ContainsKey(data3.ext))
                {
                    RecordData temp = (RecordData)m_recordSelfData[data3.ext];
                    if (null != temp)
                    {
                        SendYuYingInfo(temp.m_recordPath, data3.url, temp.m_time, data3.text, playid);
                    }
                    m_recordSelfData.Remove(data3.ext);
                }
            }
            else  // 语音识别失败
            {
                if (m_recordSelfData.ContainsKey(data3.ext))
                {
                    RecordData temp = (RecordData)m_recordSelfData[data3.ext];
                    if (null != temp)
                    {
                        int random = UnityEngine.Random.Range(0, 5);
                        string errorText = StringManager.GetString("YUYINGTIPSERROR_" + random);
                        SendYuYingInfo(temp.m_recordPath, data3.url, temp.m_time, errorText, playid);
                    }
                    m_recordSelfData.Remove(data3.ext);
                }
            }
        });

    }

    /// <summary>
    /// Uploads a recorded file through the SDK with a pending entry keyed like IdentifyRecord.
    /// Success removes the entry; failure shows the SDK message and keeps it.
    /// </summary>
    internal void UploadFile(uint time = 0, string recordPath = "")
    {
        string fileId = DateTime.Now.ToFileTime().ToString();

        RecordData recordData = new RecordData();
        recordData.m_fileId = fileId;
        recordData.m_recordPath = recordPath;
        recordData.m_time = time;
        m_recordSelfData[fileId] = recordData;

        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.UploadFileRequest(recordPath, fileId, (YunvaIM.ImUploadFileResp data1) =>
        {
            if (data1.result == 0)  //上传成功
            {
                if (m_recordSelfData.ContainsKey(data1.fileid))
                {
                    m_recordSelfData.Remove(data1.fileid);
                }
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_4")+data1.msg);
            }
        });
    }

    /// <summary>
    /// Sends a voice chat message to the tab whose voice button was shown when transcription was
    /// requested, or else to the tab stored on the current voice button. The
    /// routing matches sendChatInfo: partner ids and "4" go private, "1" world, "3" guild, and
    /// anything else is dropped.
    /// </summary>
    private void SendYuYingInfo(string recordPath, string recordUrl, uint time, string content, string playid = null)
    {
        if (null == playid && null != m_recordingBtn)
            playid = (string)m_recordingBtn.m_UserData;
        if (null == playid)
            return;
        CS_ChatRequest reqSmash;
        if (playid == "4" || playid.Length > 1)
        {
            reqSmash = new CS_ChatRequest();
            reqSmash.channeltype = (uint)EChatType.EChatType_private;
            ChatData chatData = (ChatData)ChatManage.m_chatDataList[playid];
            if (null == chatData || chatData.m_chatContent.Count < 1)
                return;

            reqSmash.desplayer = chatData.m_chatContent[0].m_playerName;
            reqSmash.chatstring = content;
            reqSmash.colorid = 0;
            reqSmash.recordpath = recordPath;
            reqSmash.recordurl = recordUrl;
            // recordsec is a byte. Lengths from StopRecordResponse are at most 60, and the editor
            // passes at most 59.
            reqSmash.recordsec = (byte)time;
            Network.Send(reqSmash);
        }
        else
        {
            uint str = 0;
            if (playid == "1")
            {
                str = (uint)EChatType.EChatType_world;
            }
            else if (playid == "3")
            {
                str = (uint)EChatType.EChatType_guild;
            }
            else
            {
                return;
            }
            reqSmash = new CS_ChatRequest();
            reqSmash.channeltype = str;
            reqSmash.chatstring = content;
            reqSmash.colorid = 0;
            reqSmash.recordpath = recordPath;
            reqSmash.recordurl = recordUrl;
            reqSmash.recordsec = (byte)time;
            Network.Send(reqSmash);
        }
    }

    /// <summary>
    /// Same fitting as calculateCharAreaContentHight1, but for voice rows. Own text only moves 10
    /// to the left, at any size, instead of being right-aligned; the bubble pieces still shift and
    /// narrow for short text.
    /// </summary>
    private void calculateCharAreaContentHight3(UIText pSender)
    {
        UIList.Element element = (UIList.Element)pSender.m_UserData;
        if (null == element)
        {
            return;
        }
        float biggerHigh = 0;
        float temphigh = pSender.m_fRenderHeight;
        if (temphigh >= 40)
        {
            biggerHigh = temphigh - 40 + 15;
            if (ChatManage.m_ChatLayerShowID == "2")
            {
                element.m_fSize += biggerHigh;
            }
            else
            {
                element.m_fSize += biggerHigh;
            }
        }
        string temp = "";
        float lastTop = 0;
        float oneHeight = 0;
        temp = "lt_brkuang0";
        UIImage iTemp = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
        if (null != iTemp)
        {
            oneHeight = iTemp.m_Rect.GetHeight();
        }
        temp = "lt_jiangetiao";
        UIImage jiange = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
        if (null != jiange)
        {
            jiange.m_Rect.m_fTop += biggerHigh;
            jiange.m_Rect.m_fBottom += biggerHigh;
            jiange.m_fInitY += biggerHigh;
        }
        float tempMoving = element.m_fSize - 5 - 2 * oneHeight;
        for (int i = 3; i <= 5; i++)
        {
            temp = "lt_brkuang" + i;
            UIImage background = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
            if (null != background)
            {
                lastTop = background.m_fInitY + background.m_fHeight + biggerHigh;
                background.m_Rect.m_fBottom += biggerHigh;
                background.m_fHeight += biggerHigh;
            }
        }
        for (int i = 6; i <= 8; i++)
        {
            temp = "lt_brkuang" + i;
            UIImage background = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
            if (null != background)
            {
                background.m_Rect.m_fTop += biggerHigh;
                background.m_Rect.m_fBottom += biggerHigh;
                background.m_fInitY = lastTop;
            }
        }

        temp = "chatName";
        UIText innerTemp = (UIText)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != innerTemp)
        {
            string playerId = (string)innerTemp.m_UserData;
            if (playerId == RoleInfo.m_strName)
            {
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80  )
                {
                    pSender.m_fInitX += -10;
                    string text = pSender.m_strText;
                    if (text.Contains("#F") && text.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }

                    temp = "lt_brkuang" + 0;
                    UIImage tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                    }

                    temp = "lt_brkuang" + 3;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                    }
                    temp = "lt_brkuang" + 6;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                    }
                    temp = "lt_brkuang" + 1;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 4;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 7;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fInitX += (540 - pSender.m_fRenderWidth - 10);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                }
                else
                {
                    pSender.m_fInitX += -10;
                }
            }
            else
            {
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80)
                {
                    string text = pSender.m_strText;
                    if (text.Contains("#F") && text.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }
                    temp = "lt_brkuang" + 2;
                    UIImage tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (545 - pSender.m_fRenderWidth - 5);
                        tempele.m_fInitX -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }

                    temp = "lt_brkuang" + 5;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (545 - pSender.m_fRenderWidth - 5);
                        tempele.m_fInitX -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 8;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft += (545 - pSender.m_fRenderWidth - 5);
                        tempele.m_fInitX -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 1;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fRight -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 4;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft -= (540 - pSender.m_fRenderWidth - 5);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                    temp = "lt_brkuang" + 7;
                    tempele = (UIImage)element.m_Collection.GetObject(temp, UIObject.UIObjectType.Image);
                    if (null != tempele)
                    {
                        tempele.m_Rect.m_fLeft -= (540 - pSender.m_fRenderWidth - 5);
                        tempele.m_fWidth -= ((540 - pSender.m_fRenderWidth - 5) - 5);
                    }
                }
            }
        }

        m_ListCharArea.AdjustSize();
        if (m_ListCharArea.m_fElementSize > m_ListCharArea.m_fListSize)
        {
            float temp1 = 0;
            int tag = (int)element.m_UserData;
            if (tag > 0)
            {
                temp1 = 0.5f;
            }
            else
            {
                temp1 = 0.0f;
            }
            m_ListCharArea.m_Scroll.SetSlider(m_ListCharArea.m_fElementSize - m_ListCharArea.m_fListSize - 1, temp1, false);
        }

        pSender.m_pParseCallBack = null;
    }

    /// <summary>
    /// Handles a click on a voice row. Without a local file, on a device, clicking a clip that is
    /// already downloading switches whether it plays when done. A new download turns autoplay off
    /// for every other download first, so only the latest click plays. In the editor nothing
    /// happens.
    /// </summary>
    private void OnYuYingTextClick(RecordPlayData chatData, ChatInfo info)
    {
        if (chatData.m_recordPath.Length < 1)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
                {
                    if (m_downLoadRecordData[i].m_downLoadData.m_recordUrl == chatData.m_recordUrl)
                    {
                        m_downLoadRecordData[i].m_play = !m_downLoadRecordData[i].m_play;
                        return;
                    }
                }

                for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
                {
                    m_downLoadRecordData[i].m_play = false;
                }
                DownLoadFile(chatData, info);
            }
        }
        else
        {
            // The snapshot and the message are both marked read before playing.
            chatData.m_read = true;
            if (null != info)
            {
                info.m_read = true;
            }
            // While a clip plays, any click stops it. Clicking a different clip also queues that
            // clip, which starts once the current one ends. The editor ends it at once; on a
            // device the SDK's finish callback ends it.
            if (null != m_recordPlayData)
            {
                if (m_recordPlayData.m_recordUrl != chatData.m_recordUrl)
                {
                    m_recordWaittingPlayData = chatData;
                    m_recordWaittingPlayData.m_leftTime = chatData.m_recordTime;
                }
                m_recordPlayData.m_leftTime = 0;
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    RefreshPlayRecordText();
                }
                else
                {
                    StopPlayRecord();
                }
                
            }
            else
            {
                // With nothing playing, the clicked clip becomes current with its full length on
                // the timer.
                m_recordPlayData = chatData;
                m_recordPlayData.m_leftTime = chatData.m_recordTime;
                PlayRecord(m_recordPlayData);
            }
        }
    }

    internal void StopPlayRecord()
    {
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStopPlayRequest();
    }

    /// <summary>
    /// Starts the current clip. Both callers pass m_recordPlayData, so the device call and the text
    /// change refer to the same clip. The row text switches to the animated image tokens while it
    /// plays.
    /// </summary>
    private void PlayRecord(RecordPlayData chatData)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            PlayRecord(m_recordPlayData.m_recordPath);
        }
        string temp = "chattext";
        UIText msg = (UIText)chatData.m_Element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
        if (null != msg)
        {
            if (chatData.m_playerId == RoleInfo.m_strGuid)
            {
                if (chatData.m_read)
                {
                    msg.SetText("\"" + chatData.m_recordTime.ToString() + "#fliaotian_jxsy0,liaotian_jxsy1,liaotian_jxsy2#F\n" + chatData.m_playerContent);
                }
                else
                {
                    msg.SetText("\"" + chatData.m_recordTime.ToString() + "#fliaotian_jxsy0,liaotian_jxsy1,liaotian_jxsy2#F\n" + chatData.m_playerContent + " #pnc_red#P");
                }
            }
            else
            {
                if (chatData.m_read)
                {
                    msg.SetText("#fliaotian_sy0,liaotian_sy1,liaotian_sy2#F" + chatData.m_recordTime.ToString() + "\"\n" + chatData.m_playerContent);
                }
                else
                {
                    msg.SetText("#fliaotian_sy0,liaotian_sy1,liaotian_sy2#F" + chatData.m_recordTime.ToString() + "\"\n" + chatData.m_playerContent + " #pnc_red#P");
                }
            }
        }
    }

    /// <summary>
    /// Stops a playing clip and drops both the current and the queued clip. With the state cleared,
    /// the SDK's finish callback only resumes game audio.
    /// </summary>
    private void StopPlayRecordAndClear()
    {
        if (m_recordPlayData != null && m_recordPlayData.m_leftTime > 0)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                StopPlayRecord();
            }
            else
            {
                RefreshPlayRecordText();
            }
            m_recordPlayData = null;
            m_recordWaittingPlayData = null;
        }
    }

    /// <summary>
    /// 刷新播放音频的文本
    /// </summary>
    private void RefreshPlayRecordText()
    {
        if (m_recordPlayData.m_leftTime <= 0)
        {
            string temp = "chattext";
            UIText msg = (UIText)m_recordPlayData.m_Element.m_Collection.GetObject(temp, UIObject.UIObjectType.Text);
            if (null != msg)
            {
                if (m_recordPlayData.m_playerId == RoleInfo.m_strGuid)
                {
                    if (m_recordPlayData.m_read)
                    {
                        msg.SetText("\"" + m_recordPlayData.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + m_recordPlayData.m_playerContent);
                    }
                    else
                    {
                        msg.SetText("\"" + m_recordPlayData.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + m_recordPlayData.m_playerContent + " #pnc_red#P");
                    }
                }
                else
                {
                    if (m_recordPlayData.m_read)
                    {
                        msg.SetText("#pliaotian_sy2#P" + m_recordPlayData.m_recordTime.ToString() + "\"\n" + m_recordPlayData.m_playerContent);
                    }
                    else
                    {
                        msg.SetText("#pliaotian_sy2#P" + m_recordPlayData.m_recordTime.ToString() + "\"\n" + m_recordPlayData.m_playerContent + " #pnc_red#P");
                    }
                }
            }

            float temp1 = m_ListCharArea.m_Scroll.m_fSlider;
            m_ListCharArea.AdjustSize();
            m_ListCharArea.m_Scroll.SetSlider(temp1, 0, false);

            if (null != m_recordWaittingPlayData)
            {
                m_recordPlayData = m_recordWaittingPlayData;
                m_recordWaittingPlayData = null;
                PlayRecord(m_recordPlayData);
            }
            else
            {
                AudioManager.ResumeAll();
                m_recordPlayData = null;
            }
        }
    }

    /// <summary>
    /// Downloads a remote clip into the Recording folder and records the request with autoplay on.
    /// </summary>
    private void DownLoadFile(RecordPlayData chatData, ChatInfo info)
    {
        if(info.m_recordUrl.Length < 1)
        {
            return;
        }
        if (!Directory.Exists(Application.persistentDataPath + "/Recording"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Recording");
        }
        string recordPath = string.Format("{0}/{1}.amr", Application.persistentDataPath + "/Recording", DateTime.Now.ToFileTime());

        string fileId = DateTime.Now.ToFileTime().ToString();
        DownLoadRecordData recordData = new DownLoadRecordData();
        recordData.m_downLoadData = chatData;
        recordData.m_downChatInfo = info;
        recordData.m_fileId = fileId;
        recordData.m_play = true;
        recordData.m_recordPath = recordPath;
        m_downLoadRecordData.Add(recordData);

        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.DownLoadFileRequest(chatData.m_recordUrl, recordPath, fileId, (YunvaIM.ImDownLoadFileResp data4) =>
        {
            if (data4.result == 0)
            {
                // A percent of 1 or 100 counts as finished; other progress reports are ignored.
                // The matching entry's local path is copied into the row snapshot. If autoplay is
                // still on, OnYuYingTextClick runs again and now finds a path, so it plays.
                if (data4.percent == 1 || data4.percent == 100)
                {
                    for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
                    {
                        if (m_downLoadRecordData[i].m_fileId == data4.fileid)
                        {
                            m_downLoadRecordData[i].m_downLoadData.m_recordPath = m_downLoadRecordData[i].m_recordPath;
                            if (m_downLoadRecordData[i].m_play == true)
                            {
                                OnYuYingTextClick(m_downLoadRecordData[i].m_downLoadData, m_downLoadRecordData[i].m_downChatInfo);
                            }
                            m_downLoadRecordData.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            else
            {
                // A failed download drops its entry and shows the SDK message.
                for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
                {
                    if (m_downLoadRecordData[i].m_fileId == data4.fileid)
                    {
                        m_downLoadRecordData.RemoveAt(i);
                        break;
                    }
                }
                TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_8") + data4.msg);
            }

        });
    }

    /// <summary>
    /// Places and scales the panel uniformly, rebuilds its mesh and opens the given tab, "3" by
    /// default. Empty tab ids are rejected, and passing the tab already shown only moves and scales
    /// the panel.
    /// </summary>
    internal void SetScaleRect( float fx, float fy, float scale, string chatType = "3")
    {
        if(chatType.Length < 1)
        {
            return;
        }
        m_uiPanel.m_vScale = new Vector3(scale, scale, scale);
        m_uiPanel.SetPosition(fx, fy);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        ChatBtnOnClick(chatType);
    }

    /// <summary>
    /// Message rows of the shown tab.
    /// </summary>
    private UIList m_ListCharArea = null;
    /// <summary>
    /// Holds the one send row of the shown tab; every handler reads element 0.
    /// </summary>
    private UIList m_chatSend = null;
    /// <summary>
    /// Recording tips, visible only during a hold.
    /// </summary>
    private UIList m_recordTips = null;
    internal UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    /// <summary>
    /// Whole seconds left before world or guild text can be sent again; shared by all tabs.
    /// </summary>
    private float m_waittingTime = 0;       //发送对话时间间隔
    private float m_addWaittingTime = 0;       //发送对话时间间隔累加
    /// <summary>
    /// Seconds of voice-button cooldown after a recording is sent (5), counted down in
    /// checkTouckRecordBtn.
    /// </summary>
    private float m_waittingRecordTime = 0;       //显示录音中的时间
    /// <summary>
    /// Whole seconds of the current hold; reaching 59 forces the release path.
    /// </summary>
    private float m_RecordingTime = 0;
    /// <summary>
    /// Below zero, the hold delay before recording starts; while recording, the fractional seconds.
    /// -0.5 marks idle.
    /// </summary>
    private float m_addRecordingTime = -0.5f;
    private bool m_touchRecordingState = false;
    /// <summary>
    /// Voice button of the current send row, whose UserData is the tab id; null when the row has
    /// none.
    /// </summary>
    private UIButton m_recordingBtn = null;
    private UIText m_leftTimeText = null;
    /// <summary>
    /// Pending voice files, by file id, waiting for recognition or upload callbacks.
    /// </summary>
    internal Hashtable m_recordSelfData = new Hashtable();
    /// <summary>
    /// 播放当前聊天对象的录音
    /// </summary>
    private RecordPlayData m_recordPlayData = null;
    /// <summary>
    /// Clip that starts when the current one ends.
    /// </summary>
    private RecordPlayData m_recordWaittingPlayData = null;
    /// <summary>
    /// Downloads in progress, each with its file id and autoplay setting.
    /// </summary>
    private List<DownLoadRecordData> m_downLoadRecordData = new List<DownLoadRecordData>();
    /// <summary>
    /// Delay before game audio resumes after a hold ends.
    /// </summary>
    private float m_leftResumeAudio = 0;
    /// <summary>
    /// Time left before the cooldown tip can show again.
    /// </summary>
    private float m_luYingTipsLeftTime = 0;
}
