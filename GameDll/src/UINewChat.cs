using YunvaIM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

class UINewChat : IGameUI<UINewChat>
{
    /// <summary>
    /// Builds the panel and wires buttons. The panel opens on world chat ("1").
    /// </summary>
    protected override void OnCreate()
    {
        // The online-status reply is registered before the panel exists, so a lookup sent earlier
        // still reaches this handler.
        Network.Register(4101, OnUpdatePlayerOnlineStatus);

        m_uiPanel = UIManager.CreatePanel("ui/uinewchat.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uinewchat.xml is error");
            return;
        }

        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_close.m_pCallBack = OnClickClose;

        m_ListBut = (UIList)m_uiPanel.GetObject("chatrolelist", UIObject.UIObjectType.List);
        m_ListCharArea = (UIList)m_uiPanel.GetObject("chatarea", UIObject.UIObjectType.List);
        m_chatTitle = (UIText)m_uiPanel.GetObject("chattitle", UIObject.UIObjectType.Text);
        m_chatTitleImage = (UIImage)m_uiPanel.GetObject("chattitleimage", UIObject.UIObjectType.Image);
        m_chatSend = (UIList)m_uiPanel.GetObject("chatsendlist", UIObject.UIObjectType.List);
        m_closeSiLiao = (UIText)m_uiPanel.GetObject("close_siliaochat", UIObject.UIObjectType.Text);
        m_closeSiLiao.m_pCallBack = null;

        m_recordTips = (UIList)m_uiPanel.GetObject("chatRecordlist", UIObject.UIObjectType.List);

        m_vipImage = (UIImage)m_uiPanel.GetObject("nc_VIPpaizi", UIObject.UIObjectType.Image);
        m_vipLevel = (UIText)m_uiPanel.GetObject("text_vipshuzi", UIObject.UIObjectType.Text);

        m_share = (UIButton)m_uiPanel.GetObject("share", UIObject.UIObjectType.Button);
        m_share.m_pCallBack = OnShareClick;

        m_invit = (UIButton)m_uiPanel.GetObject("invit", UIObject.UIObjectType.Button);
        m_invit.m_pCallBack = OnInvitClick;

        m_shareText = (UIText)m_uiPanel.GetObject("sharetext", UIObject.UIObjectType.Text);
        m_invitText = (UIText)m_uiPanel.GetObject("invittext", UIObject.UIObjectType.Text);

        // The list is built before selecting, so ChatBtnOnClick finds the rows to highlight.
        ShowBtnList();
        ChatBtnOnClick("1");

        m_recordTips.m_bRollEnable = false;
        m_recordTips.Clear();
        m_recordTips.SetVisible(false);

        m_recordSelfData.Clear();

        if (ModuleManager.GetModuleState(EModule.ShareAndInvit) == false)
        {
            m_share.SetVisible(false);
            m_invit.SetVisible(false);
            m_shareText.SetVisible(false);
            m_invitText.SetVisible(false);
        }
    }

    protected override void OnDestroy()
    {
        // Clearing the open view makes later messages raise unread badges instead of being treated
        // as displayed.
        ChatManage.m_ChatLayerShowID = "";
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Advances playback, recording and send-cooldown timers once per frame.
    /// </summary>
    internal override void OnUpdate()
    {
        // In the editor no finish callback arrives, so this countdown alone ends the clip. On
        // device it stops the SDK, which then calls back into RefreshPlayRecordText.
        if (m_recordPlayData != null && m_recordPlayData.m_leftTime > 0)
        {
            m_recordPlayData.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_recordPlayData.m_leftTime <= 0)
            {
                m_recordPlayData.m_leftTime = 0;
                if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    StopPlayRecord();
                }
                else
                {
                    RefreshPlayRecordText();
                }
            }
        }

        // Every later step reads send-bar element 0, which exists only after a channel has been
        // selected.
        if (m_chatSend.m_ListElement.Count < 1) return;

        checkTouckRecordBtn();

        // The send cooldown counts down in whole seconds using a sub-second accumulator. For
        // example, 5 becomes 4 after one accumulated second, and the label shows the remaining
        // count.
        if (m_waittingTime > 0)
        {
            m_addWaittingTime += GameRoot.m_fTimeSinceLastFrame;

            if (m_addWaittingTime >= 1)
            {
                m_addWaittingTime -= 1;

                m_waittingTime -= 1;

                UIButton sendBtn = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                UIText waitText = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);
                if (sendBtn == null || waitText == null)
                {
                    return;
                }
                // Reaching 0 re-enables the button (state 0). State 2 is used here as the disabled
                // look.
                if (m_waittingTime == 0)
                {
                    waitText.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                    sendBtn.SetState(0);
                }
                else
                {
                    waitText.SetText(m_waittingTime.ToString());
                    sendBtn.SetState(2);
                }
            }
        }
    }

    /// <summary>
    /// Drives the hold-to-talk button every frame. Press and hold for half a second to start
    /// recording, release over the button to send, and release elsewhere to cancel. A cooldown
    /// follows each send.
    /// </summary>
    private void checkTouckRecordBtn()
    {
        // Off the editor, recording input is ignored unless both the voice SDK init and login
        // flags are 0. The editor always continues so the flow can be tried with a fake message.
        if ((ChatManage.m_initYaYaSuccess != 0 || ChatManage.m_loginYaYaSuccess != 0) && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
        {
            return;
        }


        // Game audio resumes 0.5 s after the button is released, which gives the SDK time to
        // release the microphone.
        if (m_leftResumeAudio > 0)
        {
            m_leftResumeAudio -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftResumeAudio <= 0)
            {
                m_leftResumeAudio = 0;
                AudioManager.ResumeAll();
            }
        }

        // A positive m_waittingRecordTime is the post-send cooldown. Presses are refused during
        // it.
        if (m_waittingRecordTime > 0)
        {
            m_waittingRecordTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waittingRecordTime <= 0)
            {
                m_waittingRecordTime = 0;
            }

            if (m_leftTimeText != null)
            {
                // The countdown is shown rounded up. For example, 4.3 s left shows "5S", and the
                // label clears only when the value reaches exactly 0.
                int leftTime = (int)m_waittingRecordTime + 1;
                if (m_waittingRecordTime == 0)
                {
                    m_leftTimeText.SetText("");
                    m_recordingBtn.SetState(0);
                }
                else
                {
                    m_leftTimeText.SetText(leftTime + "S");
                    m_recordingBtn.SetState(2);
                }
            }

            if (m_luYingTipsLeftTime > 0)
            {
                m_luYingTipsLeftTime -= GameRoot.m_fTimeSinceLastFrame;
                if (m_luYingTipsLeftTime <= 0)
                {
                    m_luYingTipsLeftTime = 0;
                }
            }

            // Pressing the button during the cooldown shows a tip at most once every 2 s, which
            // the m_luYingTipsLeftTime timer enforces.
            if (InputManager.m_InputState[0].m_bClicked == true && m_luYingTipsLeftTime == 0)
            {
                float _x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                float _y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                if (m_recordingBtn.PointInObject(_x, _y) == true && m_recordingBtn.m_bVisible == true)
                {
                    TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_3"), 2f, false);
                    m_luYingTipsLeftTime = 2;
                }
            }
        }
        else
        {
            // Input is ignored while another panel is on top, or while the current channel has no
            // record button (for example, system).
            if ((UIManager.m_ActivePanel != null && (UIManager.m_ActivePanel != m_uiPanel)) || m_recordingBtn == null)
            {
                return;
            }

            // Holding continues only below 59 counted seconds. At 59 the release branch runs while
            // the finger is still down, so the clip is stopped and sent automatically.
            if (InputManager.m_InputState[0].m_bClicked == true && m_RecordingTime < 59)
            {
                float _x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                float _y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                bool clickinFlag = false;

                if (m_recordingBtn.PointInObject(_x, _y) == true && m_recordingBtn.m_bVisible == true)
                {
                    // m_addRecordingTime starts at -0.5 and counts up during the hold. Recording
                    // begins only after half a second, so a quick tap never opens the microphone.
                    // Game audio is stopped throughout that delay.
                    if (m_touchRecordingState == false && m_addRecordingTime < 0)
                    {
                        AudioManager.StopAll();
                        m_addRecordingTime += GameRoot.m_fTimeSinceLastFrame;
                        if (m_addRecordingTime >= 0)
                        {
                            m_addRecordingTime = 0;
                        }

                        // Returning here keeps the delay phase from also running the per-second
                        // counter below.
                        return;
                    }
                    else if (m_touchRecordingState == false)
                    {
                        m_touchRecordingState = true;

                        m_recordTips.SetVisible(true);
                        m_recordTips.Clear();
                        // The tips list holds exactly one line, which RefreshRecordTipsPanel reads
                        // as element 0.
                        UIList.Element _element = m_recordTips.AddLine(0, false, true, -1);
                        m_recordTips.AdjustSize();

                        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
                        {
                            YunVaOnStartRecording();
                        }
                    }

                    clickinFlag = true;
                }
                else
                {
                    clickinFlag = false;
                }
                // Once the hold has passed the delay, m_addRecordingTime is reused as a sub-second
                // accumulator. Each full second is moved into m_RecordingTime, so 1.2 s becomes 1
                // counted second plus 0.2 carried over.
                if (m_touchRecordingState == true)
                {
                    // Dragging off the button while held keeps recording, and clickinFlag only
                    // switches the tip text to the release-to-cancel wording.
                    m_addRecordingTime += GameRoot.m_fTimeSinceLastFrame;
                    if (m_addRecordingTime >= 1)
                    {
                        m_addRecordingTime -= 1;
                        m_RecordingTime += 1;
                    }

                    if (m_RecordingTime >= 59)
                    {
                        return;
                    }

                    RefreshRecordTipsPanel(clickinFlag);
                }
            }
            else
            {

                // This is the release branch, also reached by hitting the 59 s cap while still
                // held.
                if (m_touchRecordingState == true)
                {
                    float _x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                    float _y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

                    // Releasing over the button sends. Releasing elsewhere cancels: the SDK
                    // recording is stopped and its clip dropped.
                    if (m_recordingBtn.PointInObject(_x, _y) == true && m_recordingBtn.m_bVisible == true)
                    {
                        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
                        {
                            YunVaOnStopRecording();
                        }
                        else
                        {
                            // The editor fakes a send so the cooldown and message path can be seen
                            // without the SDK.
                            m_waittingRecordTime = 5;

                            SendYuYingInfo("123", DateTime.Now.ToString(), (uint)m_RecordingTime, "windows can\'t recordChat!");
                        }
                    }
                    else
                    {
                        // A cancelled recording does not start the cooldown.
                        m_waittingRecordTime = 0;
                        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
                        {
                            MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(delegate(ImRecordStopResp data) { });
                        }
                    }
                    m_leftResumeAudio = 0.5f;
                }
                else if (m_addRecordingTime <= 0 && m_addRecordingTime != -0.5f)
                {
                    m_leftResumeAudio = 0.5f;
                }


                // Resets to the idle sentinel of -0.5, which the delay check above and the resume
                // check both rely on.
                m_touchRecordingState = false;
                m_addRecordingTime = -0.5f;
                m_RecordingTime = 0;
                m_recordTips.Clear();
                m_recordTips.SetVisible(false);
            }
        }
    }

    private void OnClickClose()
    {
        StopPlayRecordAndClear();
        Close();
    }

    internal void AddChatInfoBySystem(ChatInfo info)
    {
        if (ChatManage.m_ChatLayerShowID == "2")
        {
            addSystemListLine(info, 1);
        }
        else
        {
            RefreshBtnRed("2");
        }
    }

    /// <summary>
    /// Adds a message to the open view if it belongs there. Otherwise it raises the unread marker
    /// or updates the private-chat list.
    /// </summary>
    internal void AddChatInfo(ChatInfo info)
    {
        switch (info.m_type)
        {
            case EChatType.EChatType_world:
                {
                    if (ChatManage.m_ChatLayerShowID == "1")
                    {
                        // A recordUrl longer than one character marks a voice message.
                        if (info.m_recordUrl.Length > 1)
                        {
                            addWorldOrGuildRecordListLine(info, 1);
                        }
                        else
                        {
                            addWorldOrGuildListLine(info, 1);
                        }
                    }
                    else
                    {
                        RefreshBtnRed("1");
                    }
                }
                break;
            case EChatType.EChatType_guild:
                {
                    if (ChatManage.m_ChatLayerShowID == "3")
                    {
                        if (info.m_recordUrl.Length > 1)
                        {
                            addWorldOrGuildRecordListLine(info, 1);
                        }
                        else
                        {
                            addWorldOrGuildListLine(info, 1);
                        }
                    }
                    else
                    {
                        RefreshBtnRed("3");
                    }
                }
                break;
            default:
                {
                    // The private aggregate view "4" shows every private message, and a single
                    // conversation view shows messages sent from or to that player.
                    if (ChatManage.m_ChatLayerShowID == "4" || ChatManage.m_ChatLayerShowID == info.m_playerId || ChatManage.m_ChatLayerShowID == info.m_listenerId)
                    {
                        if (info.m_recordUrl.Length > 1)
                        {
                            addWorldOrGuildRecordListLine(info, 1);
                        }
                        else
                        {
                            addWorldOrGuildListLine(info, 1);
                        }
                    }

                    // A message from the player whose conversation is open and addressed to this
                    // role is already shown by the branch above.
                    if (info.m_playerId == ChatManage.m_ChatLayerShowID && info.m_listenerId == RoleInfo.m_strGuid)
                    {
                    }
                    else
                    {
                        // When this role sent the message, the view switches to the recipient's
                        // conversation so the player follows their own message.
                        if (info.m_playerId == RoleInfo.m_strGuid)
                        {
                            ChatManage.m_ChatLayerShowID = info.m_listenerId;
                            ShowBtnList(info.m_listenerId);
                            ChatBtnOnClick(ChatManage.m_ChatLayerShowID);
                        }
                        else
                        {
                            // The local "start chatting" notice created by
                            // OnUpdatePlayerOnlineStatus opens that conversation. Other incoming
                            // private messages only rebuild the list, which reorders unread
                            // partners.
                            if (info.m_playerContent == StringManager.GetString("CHAT_TIPS_CHAT_0"))
                            {
                                ShowBtnList(info.m_playerId);
                                ChatBtnOnClick(info.m_playerId);
                            }
                            else
                            {
                                ShowBtnList(info.m_playerId);
                            }
                        }
                    }
                }
                break;
        }

        // The own echo clears the input box. Messages are matched by name, not by id.
        if (info.m_playerName == RoleInfo.m_strName)
        {
            if (m_chatSend.m_ListElement.Count < 1)
            {
                return;
            }
            UIEdit editChat = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
            if (editChat == null)
            {
                return;
            }
            editChat.SetText("");
        }
    }

    /// <summary>
    /// Rebuilds the left-hand list. The four channels come first, then the given player, then
    /// unread conversations, then read ones. Keys "1" to "4" are skipped because they are already
    /// listed.
    /// </summary>
    internal void ShowBtnList(string playerId = "")
    {
        m_ListBut.Clear();
        for (int i = 1; i < 5; i++)
        {
            UIList.Element _element = m_ListBut.AddLine(0, false, true, -1);
            _element.m_UserData = i.ToString();
            AddChatButton(_element, i.ToString());
        }

        List<ChatData> normalList = new List<ChatData>();
        List<ChatData> textList = new List<ChatData>();

        // An empty or unknown id returns null here, and nothing is pinned.
        ChatData nowSelectOneData = (ChatData)ChatManage.m_chatDataList[playerId];
        if (nowSelectOneData != null)
        {
            normalList.Add(nowSelectOneData);
        }


        // Keys are copied first so the table can be read while iterating.
        ArrayList chatIndex1 = new ArrayList(ChatManage.m_chatDataList.Keys);
        foreach (string index1 in chatIndex1)
        {
            if (playerId.Length < 1)
            {
                if (index1 != "1"
                && index1 != "2"
                && index1 != "3"
                && index1 != "4")
                {
                    ChatData _tmpData = (ChatData)ChatManage.m_chatDataList[index1];
                    if (_tmpData != null)
                    {
                        if (_tmpData.m_showLeftRed < 1)
                        {
                            textList.Add(_tmpData);
                        }
                        else
                        {
                            normalList.Add(_tmpData);
                        }
                    }
                }
            }
            else
            {
                if (index1 != playerId
                 && index1 != "1"
                 && index1 != "2"
                 && index1 != "3"
                 && index1 != "4")
                {
                    ChatData _tmpData = (ChatData)ChatManage.m_chatDataList[index1];
                    if (_tmpData != null)
                    {
                        if (_tmpData.m_showLeftRed < 1)
                        {
                            textList.Add(_tmpData);
                        }
                        else
                        {
                            normalList.Add(_tmpData);
                        }
                    }
                }
            }
        }

        // Unread conversations (m_showLeftRed of at least 1) stay ahead of read ones, in table
        // order.
        normalList.AddRange(textList);
        for (int i = 0; i < normalList.Count; i++)
        {
            UIList.Element _element = m_ListBut.AddLine(0, false, true, -1);
            _element.m_UserData = normalList[i].m_playerId;
            AddChatButton(_element, normalList[i].m_playerId);
        }

        m_ListBut.AdjustSize();
    }

    /// <summary>
    /// Fills one list row with icon, frame, title and unread badge. A conversation with no messages
    /// keeps empty images and title.
    /// </summary>
    private void AddChatButton(UIList.Element element, string playerId)
    {
        if (element != null)
        {
            UIImage image_head = (UIImage)element.m_Collection.GetObject("image_head", UIObject.UIObjectType.Image);
            UIImage image_chatbg = (UIImage)element.m_Collection.GetObject("image_bg", UIObject.UIObjectType.Image);
            UIButton button_chat = (UIButton)element.m_Collection.GetObject("chat", UIObject.UIObjectType.Button);
            UIImage image_color = (UIImage)element.m_Collection.GetObject("image_color", UIObject.UIObjectType.Image);
            UIText text_name = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);

            if (image_head == null || button_chat == null || image_color == null || text_name == null || image_chatbg == null)
            {
                return;
            }

            // A default frame is loaded before the lookup, so a row whose data is missing still
            // has a frame.
            image_color.Load("zhenrong_headkuang0", false);

            string icon_head = "";
            string color_head = "";
            string bg_buttonsel = "";
            string chattitle = "";
            string chatbchat_bg = "";

            ChatData chatData = (ChatData)ChatManage.m_chatDataList[playerId];
            if (chatData != null)
            {
                switch (playerId)
                {
                    case "1":
                        {
                            icon_head = "lt_bz_shijie";
                            chatbchat_bg = "lt_yuanbiao1";
                            bg_buttonsel = "";
                            chattitle = StringManager.GetString("MAINBOTTOM_WORLD");

                        }
                        break;
                    case "2":
                        {
                            icon_head = "lt_bz_xitong";
                            bg_buttonsel = "";
                            chatbchat_bg = "lt_yuanbiao1";
                            chattitle = StringManager.GetString("MAINBOTTOM_SYSTEM");
                        }
                        break;
                    case "3":
                        {
                            icon_head = "lt_bz_juntuan";
                            bg_buttonsel = "";
                            chatbchat_bg = "lt_yuanbiao1";
                            chattitle = StringManager.GetString("MAINBOTTOM_GUILD");
                        }
                        break;
                    case "4":
                        {
                            icon_head = "lt_bz_siliao";
                            bg_buttonsel = "";
                            chatbchat_bg = "lt_yuanbiao1";
                            chattitle = StringManager.GetString("MAINBOTTOM_SILIAO");
                        }
                        break;
                    default:
                        if (chatData.m_chatContent.Count > 0)
                        {
                            chatbchat_bg = "lt_yuanbiao0";
                            icon_head = chatData.m_chatContent[0].m_playerIcon.ToString();
                            // The frame image name is built from the partner's quality colour
                            // value.
                            bg_buttonsel = "zhenrong_headkuang" + chatData.m_chatContent[0].m_playerColor;
                            chattitle = chatData.m_chatContent[0].m_playerName;
                        }
                        break;
                }

                image_chatbg.Load(chatbchat_bg, false);

                image_head.Load(icon_head, false);

                image_color.Load(bg_buttonsel, false);

                text_name.SetText(chattitle);

                // The closure captures chatData, so the click opens the id stored in the data, not
                // the row's playerId argument.
                button_chat.m_pCallBack = delegate()
                {
                    ChatBtnOnClick(chatData.m_playerId);
                };

                // State 2, a 1.2x font and the highlight colour mark the open row. ChatBtnOnClick
                // uses the same values, and changing one means changing both.
                if (playerId == ChatManage.m_ChatLayerShowID)
                {
                    button_chat.SetState(2);
                    text_name.SetFontScale(1.2f);
                    text_name.SetDefaultColor(268366818u);
                }
                else
                {
                    button_chat.SetState(0);
                    text_name.SetFontScale(1f);
                    text_name.SetDefaultColor(4292004802u);
                }

                RefreshBtnRed(playerId);
            }
            m_ListBut.AdjustSize();
        }
    }

    /// <summary>
    /// Switches the open channel or conversation. It refreshes row highlights, content, unread
    /// counts and the send bar.
    /// </summary>
    private void ChatBtnOnClick(string playerId)
    {
        // Re-selecting the open view does nothing, which also stops the rebuild from restarting a
        // clip.
        if (ChatManage.m_ChatLayerShowID == playerId)
        {
            return;
        }

        StopPlayRecordAndClear();

        // Guild chat needs guild membership. When m_uID is 0 the view stays on the previous
        // channel.
        if (playerId == "3" && GuildManager.m_uID == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("JUNTUAN_WEIJIARU"));
            return;
        }

        // The id is set before the loop so RefreshBtnRed sees this view as open and hides its
        // badge.
        ChatManage.m_ChatLayerShowID = playerId;

        ChatData chatData = (ChatData)ChatManage.m_chatDataList[playerId];
        if (chatData != null)
        {
            chatData.m_showLeftRed = 0;
        }

        for (int i = 0; i < m_ListBut.m_ListElement.Count; i++)
        {
            string _btnUserData = (string)m_ListBut.m_ListElement[i].m_UserData;
            UIButton button_chat;
            UIText text_name;
            if (_btnUserData != null && _btnUserData.Length > 0 && _btnUserData == playerId)
            {
                button_chat = (UIButton)m_ListBut.m_ListElement[i].m_Collection.GetObject("chat", UIObject.UIObjectType.Button);
                button_chat.SetState(2);
                text_name = (UIText)m_ListBut.m_ListElement[i].m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                text_name.SetFontScale(1.2f);
                text_name.SetDefaultColor(268366818u);
                RefreshBtnRed(playerId);
            }
            else
            {
                button_chat = (UIButton)m_ListBut.m_ListElement[i].m_Collection.GetObject("chat", UIObject.UIObjectType.Button);
                button_chat.SetState(0);
                text_name = (UIText)m_ListBut.m_ListElement[i].m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                text_name.SetFontScale(1f);
                text_name.SetDefaultColor(4292004802u);
            }
        }

        ShowChatContentList(playerId);

        ChatManage.judgeMainRed();

        // Only one send-bar line exists at a time, which is why other code always reads element 0.
        m_chatSend.Clear();

        string listenerName = "";

        switch (playerId)
        {
            case "1":
                {
                    listenerName = StringManager.GetString("MAINBOTTOM_WORLD");
                    ShowChatSendList("1", 0);
                    m_closeSiLiao.m_pCallBack = null;
                    m_closeSiLiao.SetVisible(false);
                    m_vipImage.SetVisible(false);
                    m_vipLevel.SetText("");
                    m_chatTitleImage.Load("lt_wz_shijie", false);
                    m_chatTitle.SetVisible(false);
                    m_chatTitleImage.SetVisible(true);
                }
                break;
            case "2":
                {
                    listenerName = StringManager.GetString("MAINBOTTOM_SYSTEM");
                    ShowChatSendList("2", 1);
                    m_closeSiLiao.m_pCallBack = null;
                    m_closeSiLiao.SetVisible(false);
                    m_vipImage.SetVisible(false);
                    m_vipLevel.SetText("");
                    m_chatTitleImage.Load("lt_wz_xitong", false);
                    m_chatTitle.SetVisible(false);
                    m_chatTitleImage.SetVisible(true);
                }
                break;
            case "3":
                {
                    listenerName = StringManager.GetString("MAINBOTTOM_GUILD");
                    ShowChatSendList("3", 0);
                    m_closeSiLiao.m_pCallBack = null;
                    m_closeSiLiao.SetVisible(false);
                    m_vipImage.SetVisible(false);
                    m_vipLevel.SetText("");
                    m_chatTitleImage.Load("lt_wz_juntuan", false);
                    m_chatTitle.SetVisible(false);
                    m_chatTitleImage.SetVisible(true);

                }
                break;
            case "4":
                {
                    listenerName = StringManager.GetString("MAINBOTTOM_SILIAO");
                    ShowChatSendList("4", 2);
                    m_closeSiLiao.m_pCallBack = null;
                    m_closeSiLiao.SetVisible(false);
                    m_vipImage.SetVisible(false);
                    m_vipLevel.SetText("");
                    m_chatTitleImage.Load("lt_wz_siliao", false);
                    m_chatTitle.SetVisible(false);
                    m_chatTitleImage.SetVisible(true);
                }
                break;
            default:
                // A private view for a conversation with no messages leaves the send bar empty,
                // and the title text is then cleared.
                if (chatData.m_chatContent.Count > 0)
                {
                    listenerName = GameCommon.GetQualityColor(chatData.m_chatContent[0].m_playerColor) + chatData.m_chatContent[0].m_playerName;
                    ShowChatSendList(chatData.m_chatContent[0].m_playerId, 3);
                    m_closeSiLiao.SetVisible(true);
                    m_closeSiLiao.m_pCallBack = CloseChatInfo;
                    m_closeSiLiao.m_UserData = playerId;
                    m_vipImage.SetVisible(true);
                    m_vipLevel.SetText("0");
                    if (chatData.m_chatContent.Count > 0)
                    {
                        // The VIP shown is that of the newest message actually sent by the
                        // partner. Own messages are skipped, and 0 remains if none is found.
                        for (int i = chatData.m_chatContent.Count - 1; i >= 0; i--)
                        {
                            if (chatData.m_chatContent[i].m_playerId == playerId)
                            {
                                m_vipLevel.SetText(chatData.m_chatContent[i].m_vip.ToString());
                                break;
                            }
                        }
                    }

                    m_chatTitleImage.Load("lt_wz_siliao", false);
                    m_chatTitle.SetVisible(true);
                    m_chatTitleImage.SetVisible(false);
                }
                break;

        }

        m_chatTitle.SetText(listenerName);
        m_chatTitle.SetDefaultColor(268366818u);
        m_chatSend.AdjustSize();
        m_chatSend.m_bRollEnable = false;
    }

    /// <summary>
    /// Builds the send bar. Template 0 is world/guild, 1 is system (no input), 2 is the private
    /// lookup by name, and 3 is a single private conversation with close and gift buttons.
    /// </summary>
    private void ShowChatSendList(string playerId, int type)
    {
        // These are cleared first so channels without a record button disable voice input in
        // checkTouckRecordBtn.
        m_recordingBtn = null;
        m_leftTimeText = null;
        UIList.Element _element = m_chatSend.AddLine(type, false, true, -1);

        switch (type)
        {
            case 0:
                {
                    UIText waitText = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);
                    UIButton sendBtn = (UIButton)_element.m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                    sendBtn.m_pCallBack = sendChatInfo;
                    sendBtn.m_UserData = playerId;
                    UIButton emotionBtn = (UIButton)_element.m_Collection.GetObject("lt_biaoqing", UIObject.UIObjectType.Button);
                    emotionBtn.m_pCallBack = OnBiaoQingClick;
                    UIButton recordingBtn = (UIButton)_element.m_Collection.GetObject("lt_yuying", UIObject.UIObjectType.Button);
                    if (recordingBtn != null)
                    {
                        recordingBtn.m_strAudio = "";
                        m_recordingBtn = recordingBtn;
                        m_recordingBtn.m_UserData = playerId;
                    }
                    UIText leftTimeText = (UIText)_element.m_Collection.GetObject("lt_yuyingtime", UIObject.UIObjectType.Text);
                    if (leftTimeText != null)
                    {
                        m_leftTimeText = leftTimeText;
                    }
                    // A pending cooldown carries across channel switches, so the button is shown
                    // disabled with the remaining seconds.
                    if (m_waittingTime == 0)
                    {
                        waitText.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                        sendBtn.SetState(0);
                    }
                    else
                    {
                        waitText.SetText(m_waittingTime.ToString());
                        sendBtn.SetState(2);
                    }
                }
                break;
            case 1:
                break;
            case 2:
                {
                    UIButton sendBtn = (UIButton)_element.m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                    sendBtn.m_pCallBack = CheckPlayerOnLine;
                }
                break;
            case 3:
                {
                    UIText waitText = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);
                    UIButton sendBtn = (UIButton)_element.m_Collection.GetObject("send", UIObject.UIObjectType.Button);
                    sendBtn.m_pCallBack = sendChatInfo;
                    sendBtn.m_UserData = playerId;

                    UIButton emotionBtn = (UIButton)_element.m_Collection.GetObject("lt_biaoqing", UIObject.UIObjectType.Button);
                    emotionBtn.m_pCallBack = OnBiaoQingClick;

                    UIButton recordingBtn = (UIButton)_element.m_Collection.GetObject("lt_yuying", UIObject.UIObjectType.Button);
                    if (recordingBtn != null)
                    {
                        recordingBtn.m_strAudio = "";
                        m_recordingBtn = recordingBtn;
                        m_recordingBtn.m_UserData = playerId;
                    }
                    UIText leftTimeText = (UIText)_element.m_Collection.GetObject("lt_yuyingtime", UIObject.UIObjectType.Text);
                    if (leftTimeText != null)
                    {
                        m_leftTimeText = leftTimeText;
                    }
                    if (m_waittingTime == 0)
                    {
                        waitText.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                        sendBtn.SetState(0);
                    }
                    else
                    {
                        waitText.SetText(m_waittingTime.ToString());
                        sendBtn.SetState(2);
                    }

                    UIButton closeBtn = (UIButton)_element.m_Collection.GetObject("close", UIObject.UIObjectType.Button);
                    closeBtn.m_pCallBack = CloseChatInfo;
                    closeBtn.m_UserData = playerId;

                    UIButton valentineDayBtn = (UIButton)_element.m_Collection.GetObject("valentineday", UIObject.UIObjectType.Button);
                    valentineDayBtn.m_pCallBack = OnValentineDayClick;
                    valentineDayBtn.m_UserData = playerId;

                    if(!ValentineDayManage.JudgeValentineDayOpen())
                    {
                        valentineDayBtn.SetVisible(false);
                    }
                }
                break;

        }
    }

    /// <summary>
    /// Looks up a player by the typed name. OnUpdatePlayerOnlineStatus handles the reply.
    /// </summary>
    private void CheckPlayerOnLine()
    {
        if (m_chatSend.m_ListElement.Count < 1)
            return;

        UIButton sendBtn = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("send", UIObject.UIObjectType.Button);
        UIEdit editChat = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (editChat == null || sendBtn == null)
        {
            return;
        }

        if (editChat.m_strInput == null || editChat.m_strInput == "" || editChat.m_strInput.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("PRIVATE_CAHT_ERROR"));
            return;
        }
        else
        {
            CS_PlayerOnlineStatus request = new CS_PlayerOnlineStatus();
            request.name = editChat.m_strInput;
            Network.Send(request);
        }
    }

    /// <summary>
    /// Closes a private conversation. It removes the row, returns to the private aggregate view and
    /// deletes the stored history.
    /// </summary>
    private void CloseChatInfo()
    {
        if (m_chatSend.m_ListElement.Count < 1)
            return;
        UIButton closeBtn = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("close", UIObject.UIObjectType.Button);
        if (closeBtn == null)
        {
            return;
        }

        string closeBtnUserData = (string)UIManager.m_pSender.m_UserData;
        // Only player ids (longer than one character) can be closed. The fixed channels never are.
        if (closeBtnUserData.Length > 1)
        {
            for (int i = 0; i < m_ListBut.m_ListElement.Count; i++)
            {
                string _btnUserData = (string)m_ListBut.m_ListElement[i].m_UserData;
                if (_btnUserData != null && _btnUserData.Length > 0 && _btnUserData == closeBtnUserData)
                {
                    m_ListBut.RemoveLine(m_ListBut.m_ListElement[i], true);
                    // The view moves to "4" before the data is removed, so no redraw reads a
                    // deleted conversation.
                    ChatBtnOnClick("4");
                    break;
                }
            }

            ChatManage.m_chatDataList.Remove(closeBtnUserData);
        }
    }

    /// <summary>
    /// Sends the typed text. World and guild start a 5 s cooldown, while private messages leave
    /// none.
    /// </summary>
    private void sendChatInfo()
    {
        // The cooldown is checked before anything else, so an empty box during cooldown shows the
        // speed tip.
        if (m_waittingTime > 0)
        {
            TipsManage.ShowTips(StringManager.GetString("CHAT_SPEED_TIPS"));
            return;
        }

        // Resets the accumulator so the next cooldown starts a full second from this send.
        m_addWaittingTime = 0;

        if (m_chatSend.m_ListElement.Count < 1)
            return;

        UIButton sendBtn = (UIButton)m_chatSend.m_ListElement[0].m_Collection.GetObject("send", UIObject.UIObjectType.Button);
        UIText waitText = (UIText)m_chatSend.m_ListElement[0].m_Collection.GetObject("sendtext", UIObject.UIObjectType.Text);
        UIEdit editChat = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (editChat == null || sendBtn == null || waitText == null)
        {
            return;
        }

        if (editChat.m_strInput == null || editChat.m_strInput == "" || editChat.m_strInput.Trim().Length < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR"));
            return;
        }
        else
        {
            string _str = editChat.m_strInput.Trim();

            // Trimmed text that renders under 3 px wide is treated as made only of unsupported
            // characters and is refused.
            if (editChat.m_Text.m_fRenderWidth < 3 && _str.Length > 0)
            {
                TipsManage.ShowTips(StringManager.GetString("CHAT_FEIFAZIFU"));
                return;
            }

            // The send button carries the channel or player id. Single-character ids are channels
            // and longer ones are private targets.
            string _buttonChatPlayerId = (string)UIManager.m_pSender.m_UserData;
            if (_buttonChatPlayerId == "4" || _buttonChatPlayerId.Length > 1)
            {
                CS_ChatRequest request = new CS_ChatRequest();
                request.channeltype = 3u;
                ChatData _privateChatData = (ChatData)ChatManage.m_chatDataList[_buttonChatPlayerId];
                if (_privateChatData == null || _privateChatData.m_chatContent.Count < 1)
                {
                    return;
                }
                request.desplayer = _privateChatData.m_chatContent[0].m_playerName;
                request.chatstring = _str;
                request.colorid = 0;
                Network.Send(request);
                // Only private sends clear the box here. For world and guild the box is cleared in
                // AddChatInfo when the own message comes back.
                editChat.SetText("");
                m_waittingTime = 0;
            }
            else
            {
                uint type = 0;
                if (_buttonChatPlayerId == "1")
                {
                    type = 1u;
                }
                else if (_buttonChatPlayerId == "3")
                {
                    type = 2u;
                }
                else
                {
                    return;
                }

                CS_ChatRequest request = new CS_ChatRequest();
                request.channeltype = type;
                request.chatstring = _str;
                request.colorid = 0;
                Network.Send(request);
                // A 5 s cooldown applies to world and guild only.
                m_waittingTime = 5;
            }

            if (m_waittingTime == 0)
            {
                waitText.SetText(StringManager.GetString("MAINBOTTOM_SEND"));
                sendBtn.SetState(0);
            }
            else
            {
                waitText.SetText(m_waittingTime.ToString());
                sendBtn.SetState(2);
            }
        }
    }

    private void OnYuYingClick()
    {

    }

    private void OnYuYingCancelClick()
    {

    }

    private void OnValentineDayClick()
    {
        string _buttonChatPlayerId = (string)UIManager.m_pSender.m_UserData;

        if (_buttonChatPlayerId.Length < 1)
        {
            return;
        }

        // The gift panel toggles, hiding when already open and opening otherwise.
        if (IGameUI<UIValentineDayItemGiving>.Instance(false) != null)
        {
            IGameUI<UIValentineDayItemGiving>.Instance(false).HideBtnPanel((UIButton)UIManager.m_pSender, _buttonChatPlayerId, ITEMGIVINGTYPE.ITEMGIVINGTYPE_0);
        }
        else
        {
            IGameUI<UIValentineDayItemGiving>.Instance(true).ShowBtnPanel((UIButton)UIManager.m_pSender, _buttonChatPlayerId, ITEMGIVINGTYPE.ITEMGIVINGTYPE_0);
        }
    }

    private void OnBiaoQingClick()
    {
        if (m_chatSend.m_ListElement.Count < 1)
            return;
        UIEdit editChat = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (editChat == null)
        {
            return;
        }

        // Emoticons are refused once the box is full. m_uLength is the edit's character limit.
        if (editChat.m_strInput != null && editChat.m_strInput.Length >= editChat.m_uLength)
        {
            string tips = string.Format(StringManager.GetString("CHAT_CHATIMAGE_TIPS"), editChat.m_uLength);
            TipsManage.ShowTips(tips);
            return;
        }

        if (IGameUI<UIChatImage>.Instance(false) != null)
        {
            IGameUI<UIChatImage>.Instance(false).openUi();
        }
        else
        {
            IGameUI<UIChatImage>.Instance(true);
        }
    }

    /// <summary>
    /// Appends the emoticon code "#&lt;id&gt;" to the input. The append is skipped when the result
    /// would reach the length limit, so emoticons are never cut in half.
    /// </summary>
    internal void addChatImage(int id)
    {
        FaceAnim.Config config = FaceAnim.GetAnim((uint)id);
        if (config == null)
        {
            return;
        }

        if (m_chatSend.m_ListElement.Count < 1)
            return;

        UIEdit editChat = (UIEdit)m_chatSend.m_ListElement[0].m_Collection.GetObject("editChat", UIObject.UIObjectType.Edit);
        if (editChat == null)
        {
            return;
        }

        string str = editChat.m_strInput + "#" + config.m_uID;
        if (str.Length < editChat.m_uLength)
        {
            editChat.SetText(str);
        }
    }
    #region

    /// <summary>
    /// Redraws the whole history of one view. isTime is 0 here, so the list jumps to the bottom
    /// without animating.
    /// </summary>
    private void ShowChatContentList(string playerId)
    {
        m_ListCharArea.Clear();
        ChatData chatData = (ChatData)ChatManage.m_chatDataList[playerId];
        if (chatData != null)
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
                    if (chatData.m_chatContent[i].m_recordUrl.Length > 1)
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
    /// A system message line. isTime is stored on the element and read by the height callback to
    /// choose the scroll speed.
    /// </summary>
    private void addSystemListLine(ChatInfo info, int isTime = 1)
    {
        string ListObjectName = "";
        UIList.Element _element = m_ListCharArea.AddLine(1, false, true, -1);
        _element.m_UserData = isTime;

        ListObjectName = "chatName";
        UIText text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatName != null)
        {
            text_chatName.SetText("#cff0000" + StringManager.GetString("MAINBOTTOM_SYSTEM") + ":");
        }

        ListObjectName = "chattext";
        text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatName != null)
        {
            // Height is only known after the text parses, so layout is finished in the parse
            // callback.
            text_chatName.m_pParseCallBack = calculateCharAreaContentHight1;
            text_chatName.m_UserData = _element;
            text_chatName.SetText("#cffffff" + info.m_playerContent);
        }
    }

    /// <summary>
    /// Picks one of eight voice-line templates, by own or other sender, private or channel view,
    /// and VIP or not. Index pairs 9–16 mirror 0–8 of text lines.
    /// </summary>
    private void addWorldOrGuildRecordListLine(ChatInfo info, int isTime = 1)
    {
        string ListObjectName = "";
        UIList.Element _element = null;
        if (info.m_playerName == RoleInfo.m_strName)
        {
            // A view id longer than one character is a single private conversation.
            if (ChatManage.m_ChatLayerShowID.Length > 1)
            {
                if (info.m_vip != 0)
                    _element = m_ListCharArea.AddLine(14, false, true, -1);
                else
                    _element = m_ListCharArea.AddLine(16, false, true, -1);
            }
            else
            {
                if (info.m_vip != 0)
                    _element = m_ListCharArea.AddLine(10, false, true, -1);
                else
                    _element = m_ListCharArea.AddLine(12, false, true, -1);
            }
        }
        else
        {
            if (ChatManage.m_ChatLayerShowID.Length > 1)
            {
                if (info.m_vip != 0)
                    _element = m_ListCharArea.AddLine(13, false, true, -1);
                else
                    _element = m_ListCharArea.AddLine(15, false, true, -1);
            }
            else
            {
                if (info.m_vip != 0)
                    _element = m_ListCharArea.AddLine(9, false, true, -1);
                else
                    _element = m_ListCharArea.AddLine(11, false, true, -1);
            }

            // Only other players' private messages get a background tap hook.
            if (info.m_type == EChatType.EChatType_private)
            {
                _element.m_Collection.SetCallBack("transparent_bg0", delegate()
                 {
                     setPrivateChatName(info);
                 });
            }
        }
        _element.m_UserData = isTime;

        ListObjectName = "player";
        UIIcon icon_player = (UIIcon)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Icon);
        if (icon_player != null)
        {
            icon_player.Load(info.m_playerIcon.ToString(), info.m_playerColor, Item.ItemType.Partner);
            icon_player.m_pCallBack = delegate ()
            {
                onChatIconClick(info);
            };
        }

        ListObjectName = "playerVip";
        UIImage bg_vipLevel = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
        if (bg_vipLevel != null)
        {

            if (info.m_vip != 0)
            {
                bg_vipLevel.Load("nc_vipkuang1", false);
            }
            else
            {
                bg_vipLevel.Load("nc_vipkuang0", false);
            }

            ListObjectName = "playerVip_text";
            UIText text_vipLevel = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
            if (text_vipLevel != null)
            {
                text_vipLevel.SetText(info.m_vip.ToString());
            }
        }


        ListObjectName = "chatName";
        UIText text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatName != null)
        {
            string colorString = GameCommon.GetQualityColor(info.m_playerColor);
            string desString = "";
            if (ChatManage.m_ChatLayerShowID == "4")
            {
                if (info.m_playerName == RoleInfo.m_strName)
                {
                    desString = string.Format(StringManager.GetString("NEWCHATSILIAO_0"), GameCommon.GetQualityColor(info.m_listenerColor) + info.m_listenerName);
                }
                else
                {
                    desString = string.Format(StringManager.GetString("NEWCHATSILIAO_1"), GameCommon.GetQualityColor(info.m_playerColor) + info.m_playerName);
                }
                text_chatName.SetText(desString);
                // The sender name is stored on the name text because the height callback uses it
                // to tell own bubbles (right-aligned) from others.
                text_chatName.m_UserData = info.m_playerName;
            }
            else
            {
                text_chatName.SetText(colorString + info.m_playerName);
                text_chatName.m_UserData = info.m_playerName;
            }
        }

        ListObjectName = "chattext";
        UIText text_chatText = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatText != null)
        {
            text_chatText.m_pParseCallBack = calculateCharAreaContentHight3;

            // Each bubble gets its own RecordPlayData copy. The play and download state then lives
            // with the row, and the ChatInfo only keeps the read flag.
            RecordPlayData recordPlayData = new RecordPlayData();

            recordPlayData.m_playerId = info.m_playerId;
            recordPlayData.m_recordPath = info.m_recordPath;
            recordPlayData.m_recordUrl = info.m_recordUrl;
            recordPlayData.m_recordTime = info.m_recordTime;
            recordPlayData.m_playerContent = info.m_playerContent;
            recordPlayData.m_read = info.m_read;
            recordPlayData.m_leftTime = 0;
            recordPlayData.m_Element = _element;

            text_chatText.m_pCallBack = delegate()
            {
                OnYuYingTextClick(recordPlayData, info);
            };

            text_chatText.m_UserData = _element;

            // "#p…#P" embeds a static icon. The red-dot icon appears only while the clip is
            // unheard.
            if (info.m_playerId == RoleInfo.m_strGuid)
            {
                if (info.m_read == true)
                {
                    text_chatText.SetText("\"" + info.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + info.m_playerContent);
                }
                else
                {
                    text_chatText.SetText("#pliaotian_red1#P \"" + info.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + info.m_playerContent);
                }
            }
            else
            {
                if (info.m_read == true)
                {
                    text_chatText.SetText("#pliaotian_sy2#P" + info.m_recordTime.ToString() + "\"\n" + info.m_playerContent);
                }
                else
                {
                    text_chatText.SetText("#pliaotian_sy2#P" + info.m_recordTime.ToString() + "\"#pliaotian_red0#P\n" + info.m_playerContent);
                }
            }
        }
    }

    private void addWorldZouMaDengListLine(ChatInfo info, int isTime = 1)
    {
        string ListObjectName = "";
        UIList.Element _element = null;

        _element = m_ListCharArea.AddLine(17, false, true, -1);
        _element.m_UserData = isTime;

        ListObjectName = "chatName";
        UIText text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatName != null)
        {
            string colorString = GameCommon.GetQualityColor(info.m_playerColor);
            string desString = "#cff0000" + StringManager.GetString("MAINBOTTOM_SYSTEM");

            text_chatName.SetText(desString);
        }

        ListObjectName = "chattext";
        UIText text_chatText = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatText != null)
        {
            text_chatText.m_pParseCallBack = calculateCharAreaContentHight1;

            text_chatText.m_UserData = _element;
            text_chatText.SetText("#cffffff" + info.m_playerContent);
        }
    }

    private void addWorldOrGuildListLine(ChatInfo info, int isTime = 1)
    {
        // A message whose id is "system" and whose name is the system label is a marquee broadcast
        // and uses the system-style template 17.
        if (info.m_playerId == "system" && info.m_playerName == StringManager.GetString("MAINBOTTOM_SYSTEM"))
        {
            addWorldZouMaDengListLine(info, isTime);
        }
        else
        {
            string ListObjectName = "";
            UIList.Element _element = null;
            if (info.m_playerName == RoleInfo.m_strName)
            {
                if (ChatManage.m_ChatLayerShowID.Length > 1)
                {
                    if (info.m_vip != 0)
                        _element = m_ListCharArea.AddLine(6, false, true, -1);
                    else
                        _element = m_ListCharArea.AddLine(8, false, true, -1);
                }
                else
                {
                    if (info.m_vip != 0)
                        _element = m_ListCharArea.AddLine(2, false, true, -1);
                    else
                        _element = m_ListCharArea.AddLine(4, false, true, -1);
                }
            }
            else
            {
                if (ChatManage.m_ChatLayerShowID.Length > 1)
                {
                    if (info.m_vip != 0)
                        _element = m_ListCharArea.AddLine(5, false, true, -1);
                    else
                        _element = m_ListCharArea.AddLine(7, false, true, -1);
                }
                else
                {
                    if (info.m_vip != 0)
                        _element = m_ListCharArea.AddLine(0, false, true, -1);
                    else
                        _element = m_ListCharArea.AddLine(3, false, true, -1);
                }

                if (info.m_type == EChatType.EChatType_private)
                {
                    _element.m_Collection.SetCallBack("transparent_bg0", delegate()
                     {
                         setPrivateChatName(info);
                     });
                }
            }
            _element.m_UserData = isTime;

            ListObjectName = "player";
            UIIcon icon_player = (UIIcon)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Icon);
            if (icon_player != null)
            {
                icon_player.Load(info.m_playerIcon.ToString(), info.m_playerColor, Item.ItemType.Partner);
                icon_player.m_pCallBack = delegate ()
                {
                    onChatIconClick(info);
                };
            }

            ListObjectName = "playerVip";
            UIImage bg_vipLevel = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
            if (bg_vipLevel != null)
            {

                if (info.m_vip != 0)
                {
                    bg_vipLevel.Load("nc_vipkuang1", false);
                }
                else
                {
                    bg_vipLevel.Load("nc_vipkuang0", false);
                }

                ListObjectName = "playerVip_text";
                UIText text_vipLevel = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
                if (text_vipLevel != null)
                {
                    text_vipLevel.SetText(info.m_vip.ToString());
                }
            }

            ListObjectName = "chatName";
            UIText text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
            if (text_chatName != null)
            {
                string colorString = GameCommon.GetQualityColor(info.m_playerColor);
                string desString = "";
                if (ChatManage.m_ChatLayerShowID == "4")
                {
                    if (info.m_playerName == RoleInfo.m_strName)
                    {
                        desString = string.Format(StringManager.GetString("NEWCHATSILIAO_0"), GameCommon.GetQualityColor(info.m_listenerColor) + info.m_listenerName);
                    }
                    else
                    {
                        desString = string.Format(StringManager.GetString("NEWCHATSILIAO_1"), GameCommon.GetQualityColor(info.m_playerColor) + info.m_playerName);
                    }
                    text_chatName.SetText(desString);
                    text_chatName.m_UserData = info.m_playerName;
                }
                else
                {
                    text_chatName.SetText(colorString + info.m_playerName);
                    text_chatName.m_UserData = info.m_playerName;
                }
            }

            ListObjectName = "chattext";
            UIText text_chatText = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
            if (text_chatText != null)
            {
                text_chatText.m_pParseCallBack = calculateCharAreaContentHight1;

                text_chatText.m_UserData = _element;
                text_chatText.SetText("#cffffff" + info.m_playerContent);
            }
        }
    }

    /// <summary>
    /// Runs once after a text line parses. It grows the row and its bubble to fit the text,
    /// right-aligns short own bubbles, narrows short bubbles of others, and scrolls to the end.
    /// </summary>
    private void calculateCharAreaContentHight1(UIText pSender)
    {
        UIList.Element _element = (UIList.Element)pSender.m_UserData;
        if (_element == null)
        {
            return;
        }

        float move_y = 0;
        float height = pSender.m_fRenderHeight;

        // Text up to 40 px fits the default row. Taller text adds its excess plus 15 px padding,
        // so 70 px adds 45.
        if (height >= 40)
        {
            move_y = height - 40 + 15;
            if (ChatManage.m_ChatLayerShowID == "2")
            {
                _element.m_fSize = _element.m_fSize + move_y;
            }
            else
            {
                _element.m_fSize = _element.m_fSize + move_y;
            }
        }

        float contentBg_y = 0;
        float topbg_height = 0;
        string ListObjectName = "lt_brkuang0";
        UIImage image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
        if (image_chatTop != null)
        {
            topbg_height = image_chatTop.m_Rect.GetHeight();
        }

        ListObjectName = "lt_jiangetiao";
        UIImage image_jiangetiao = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
        if (image_jiangetiao != null)
        {
            image_jiangetiao.m_Rect.m_fTop += move_y;
            image_jiangetiao.m_Rect.m_fBottom += move_y;
            image_jiangetiao.m_fInitY += move_y;
        }

        // The bubble is nine pieces, lt_brkuang0 to 8. Pieces 3–5 stretch down by move_y and 6–8
        // move down by the same amount.
        float bgSingleHeight = _element.m_fSize - 5 - 2 * topbg_height;
        for (int i = 3; i <= 5; i++)
        {
            ListObjectName = "lt_brkuang" + i;
            UIImage image_chat = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
            if (image_chat != null)
            {
                contentBg_y = image_chat.m_fInitY + image_chat.m_fHeight + move_y;
                image_chat.m_Rect.m_fBottom = image_chat.m_Rect.m_fBottom + move_y;
                image_chat.m_fHeight = image_chat.m_fHeight + move_y;
            }
        }
        for (int i = 6; i <= 8; i++)
        {
            ListObjectName = "lt_brkuang" + i;
            UIImage image_chat = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
            if (image_chat != null)
            {
                image_chat.m_Rect.m_fTop = image_chat.m_Rect.m_fTop + move_y;
                image_chat.m_Rect.m_fBottom = image_chat.m_Rect.m_fBottom + move_y;
                image_chat.m_fInitY = contentBg_y;
            }
        }

        ListObjectName = "chatName";
        UIText text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatName != null)
        {
            string playerName = (string)text_chatName.m_UserData;

            if (playerName == RoleInfo.m_strName)
            {
                // Only single-line-ish bubbles (narrower than 540 px and at most 80 px tall) are
                // shrunk. Wider or taller text keeps the full-width bubble.
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80)
                {
                    // Own bubbles stay right-aligned. With 300 px of text the text and left pieces
                    // move right by 540 - 300 - 10 = 230 px.
                    pSender.m_fInitX += 540 - pSender.m_fRenderWidth - 10;
                    string _tmpStr = pSender.m_strText;
                    // Text containing an animated "#f…#F" frame is raised 10 px, which keeps it in
                    // line with the icon.
                    if (_tmpStr.Contains("#F") && _tmpStr.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }

                    ListObjectName = "lt_brkuang" + 0;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;
                    }
                    ListObjectName = "lt_brkuang" + 3;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;
                    }
                    ListObjectName = "lt_brkuang" + 6;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;
                    }

                    ListObjectName = "lt_brkuang" + 1;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;

                        // The middle column narrows by 540 - width - 5 and then gains 5 back, so
                        // 300 px of text makes it 230 px narrower.
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }

                    ListObjectName = "lt_brkuang" + 4;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;

                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                    ListObjectName = "lt_brkuang" + 7;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;

                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                }
            }
            else
            {
                // Other players' bubbles stay left-aligned. Only the right column moves in and the
                // middle narrows.
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80)
                {
                    string _tmpStr = pSender.m_strText;
                    if (_tmpStr.Contains("#F") && _tmpStr.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }

                    ListObjectName = "lt_brkuang" + 2;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 545 - pSender.m_fRenderWidth - 5;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX - (540 - pSender.m_fRenderWidth - 5) + 5;

                    }
                    ListObjectName = "lt_brkuang" + 5;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 545 - pSender.m_fRenderWidth - 5;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX - (540 - pSender.m_fRenderWidth - 5) + 5;

                    }
                    ListObjectName = "lt_brkuang" + 8;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 545 - pSender.m_fRenderWidth - 5;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX - (540 - pSender.m_fRenderWidth - 5) + 5;

                    }

                    ListObjectName = "lt_brkuang" + 1;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fRight = image_chatTop.m_Rect.m_fRight - (540 - pSender.m_fRenderWidth - 5) + 5;
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }

                    ListObjectName = "lt_brkuang" + 4;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft - (540 - pSender.m_fRenderWidth - 5);
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                    ListObjectName = "lt_brkuang" + 7;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft - (540 - pSender.m_fRenderWidth - 5);
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                }
            }
        }

        m_ListCharArea.AdjustSize();

        // Scrolling happens only when content overflows. isTime > 0 (a live message) scrolls with
        // a 0.5 duration and 0 (a history rebuild) jumps.
        if (m_ListCharArea.m_fElementSize > m_ListCharArea.m_fListSize)
        {
            float sliderInt = 0;
            int isTime = (int)_element.m_UserData;
            if (isTime > 0)
            {
                sliderInt = 0.5f;
            }
            else
            {
                sliderInt = 0;
            }
            m_ListCharArea.m_Scroll.SetSlider(m_ListCharArea.m_fElementSize - m_ListCharArea.m_fListSize - 1, sliderInt, false);
        }
        // The callback is cleared so later re-parses, such as the playback text swap, do not grow
        // the row again.
        pSender.m_pParseCallBack = null;
    }

    private void setPrivateChatName(ChatInfo info)
    {
    }

    private void onChatIconClick(ChatInfo info)
    {
        if (info.m_playerName == RoleInfo.m_strName)
        {
            return;
        }
        ChatManage.showPlayerInfo(info.m_playerId, TIAOZHAN_TYPE.TIAOZHAN_TYPE_CHAT, null, SHOWORHIDEPLAYERINFO.SHOWORHIDEPLAYERINFO_NOMAL);
    }

    #endregion

    /// <summary>
    /// Shows the unread badge for one row. Any missing badge piece aborts the update. The badge
    /// hides when the row is open or has no unread messages.
    /// </summary>
    private void RefreshBtnRed(string playerId)
    {
        for (int i = 0; i < m_ListBut.m_ListElement.Count; i++)
        {
            string element_name = (string)m_ListBut.m_ListElement[i].m_UserData;
            if (element_name != null && element_name.Length > 0 && element_name == playerId)
            {
                UIText totalText = (UIText)m_ListBut.m_ListElement[i].m_Collection.GetObject("num", UIObject.UIObjectType.Text);

                UIImage[] totalBg = new UIImage[3];
                for (int j = 0; j < 3; j++)
                {
                    totalBg[j] = (UIImage)m_ListBut.m_ListElement[i].m_Collection.GetObject("bg" + j, UIObject.UIObjectType.Image);
                    if (totalBg[j] == null)
                    {
                        return;
                    }
                    totalBg[j].SetVisible(true);
                }

                UIText text = (UIText)m_ListBut.m_ListElement[i].m_Collection.GetObject("redNum", UIObject.UIObjectType.Text);
                UIImage redBg = (UIImage)m_ListBut.m_ListElement[i].m_Collection.GetObject("redBg", UIObject.UIObjectType.Image);
                redBg.SetVisible(true);

                ChatData chatData = (ChatData)ChatManage.m_chatDataList[playerId];
                if (chatData != null)
                {
                    if (ChatManage.m_ChatLayerShowID != chatData.m_playerId && chatData.m_showLeftRed > 0)
                    {
                        // At or above ChatManage.m_maxLength, the count shows with "+" on the long
                        // badge.
                        if (chatData.m_showLeftRed >= ChatManage.m_maxLength)
                        {
                            redBg.Load("lt_bz_yuandianchang", false);
                            text.SetText(chatData.m_showLeftRed.ToString() + "+");
                        }
                        else
                        {
                            redBg.Load("lt_bz_yuandianduan", false);
                            text.SetText(chatData.m_showLeftRed.ToString());
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            totalBg[j].SetVisible(false);
                        }
                        totalText.SetText("");

                        text.SetText("");
                        redBg.SetVisible(false);
                    }
                }
            }
        }
        m_ListBut.AdjustSize();
        // The panel mesh is rebuilt so badge visibility changes show this frame.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Reply to a lookup by name. An online player opens the existing conversation or starts one
    /// with a local notice. An offline player returns to "4" with a tip.
    /// </summary>
    internal void OnUpdatePlayerOnlineStatus(GaldevioPacket p)
    {
        SC_PlayerOnlineStatus cmdResp = new SC_PlayerOnlineStatus(p);
        if (cmdResp != null)
        {
            if (cmdResp.online == true)
            {
                ChatInfo info = new ChatInfo();
                info.m_type = EChatType.EChatType_private;
                info.m_playerName = cmdResp.info.name;
                info.m_playerId = cmdResp.info.playerid;
                info.m_playerIcon = cmdResp.info.icon;
                info.m_playerContent = StringManager.GetString("CHAT_TIPS_CHAT_0");
                info.m_playerColor = cmdResp.info.color;
                info.m_vip = cmdResp.info.vip;
                info.m_listenerId = RoleInfo.m_strGuid;
                info.m_faction = cmdResp.info.faction;
                info.m_level = cmdResp.info.level;
                info.m_power = cmdResp.info.battlevar;
                info.m_titleId = cmdResp.titleId;
                info.m_modelId = cmdResp.modelId;
                info.m_check = false;
                ChatData chatData = (ChatData)ChatManage.m_chatDataList[info.m_playerId];
                if (chatData != null)
                {
                    ChatBtnOnClick(info.m_playerId);
                }
                else
                {
                    // Adding the notice through ChatManage ends in AddChatInfo, whose notice check
                    // opens the conversation.
                    ChatManage.AddChatInfo(info);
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
    /// Starts a private chat by name, with no effect on this role itself. The panel closes when the
    /// open-limit check fails.
    /// </summary>
    internal void chatPrivateByOne(string name)
    {
        if (name == RoleInfo.m_strName)
        {
            return;
        }

        bool openflag = OpenLimit.TipsLevelOrVipInsufficient(41u);
        if (openflag == false)
        {
            Close();
            return;
        }
        CS_PlayerOnlineStatus request = new CS_PlayerOnlineStatus();
        request.name = name;
        Network.Send(request);
    }

    private void RefreshRecordTipsPanel(bool recordState)
    {
        if (m_recordTips == null || m_recordTips.m_bVisible == false || m_recordTips.m_ListElement.Count < 1)
        {
            return;
        }

        UIList.Element _element = m_recordTips.m_ListElement[0];
        if (_element == null)
        {
            return;
        }

        UIText text_time = (UIText)_element.m_Collection.GetObject("tipsTimeText", UIObject.UIObjectType.Text);
        UIText text_type = (UIText)_element.m_Collection.GetObject("tipsText", UIObject.UIObjectType.Text);
        if (text_type == null || text_time == null)
        {
            return;
        }

        text_time.SetText(m_RecordingTime + "S");

        if (recordState == true)
        {
            text_type.SetText(StringManager.GetString("YUYINGTIPS_1"));
        }
        else
        {
            text_type.SetText(StringManager.GetString("YUYINGTIPS_0"));
        }
    }

    internal void YunVaOnStartRecording()
    {
        if (Directory.Exists(UnityEngine.Application.persistentDataPath + "/Recording") == false)
        {
            Directory.CreateDirectory(UnityEngine.Application.persistentDataPath + "/Recording");
        }
        string fileName = string.Format("{0}/{1}.amr", UnityEngine.Application.persistentDataPath + "/Recording", DateTime.Now.ToFileTime());
        MonoSingleton<YunVaImSDK>.instance.RecordStartRequest(fileName, "");
    }

    internal void YunVaOnStopRecording()
    {
        MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(new Action<ImRecordStopResp>(StopRecordResponse));
    }

    /// <summary>
    /// Receives the finished recording. Clips outside 1 s to 60 s are rejected with a tip. Accepted
    /// clips start the 5 s cooldown and go to transcription.
    /// </summary>
    internal void StopRecordResponse(ImRecordStopResp data)
    {
        if (string.IsNullOrEmpty(data.strfilepath) == false)
        {
            // data.time is in milliseconds.
            if (data.time < 1000 || data.time > 60000)
            {
                TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_10"));
                m_waittingRecordTime = 0;
            }
            else
            {
                m_waittingRecordTime = 5;

                // This rounds up to whole seconds. For example, 2000 ms becomes 2 and 2001 ms
                // becomes 3, so the 60000 ms cap gives at most 60, which fits the byte sent as
                // recordsec.
                int tmpTime = (int)(data.time % 1000 == 0 ? data.time / 1000 : (data.time / 1000 + 1));
                IdentifyRecord((uint)tmpTime, data.strfilepath);
            }
        }
    }

    /// <summary>
    /// Plays a local voice file through the voice SDK after silencing game audio. The finish
    /// callback ends the current clip, or only resumes game audio when StopPlayRecordAndClear has
    /// already dropped it, and a non-zero result only adds an error tip.
    /// </summary>
    internal void PlayRecord(string recordPath = "")
    {
        // An empty path means there is nothing to play, so no SDK request is made.
        if (recordPath.Length < 1)
        {
            return;
        }

        AudioManager.StopAll();

        // The file-time tick count only serves as a per-call id for the SDK request.
        string _tmpStrCallId = DateTime.Now.ToFileTime().ToString();

        MonoSingleton<YunVaImSDK>.instance.RecordStartPlayRequest(recordPath, "", _tmpStrCallId, delegate(ImRecordFinishPlayResp data2)
        {
            if (data2.result != 0)
            {
                TipsManage.ShowTips(StringManager.GetString("REDIO_PLAYER_ERROR"));
            }
            // Forcing the countdown to zero makes RefreshPlayRecordText restore the idle bubble
            // and either start the queued clip or resume game audio.
            if (m_recordPlayData != null)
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
    /// Sends the recording to the SDK for speech-to-text and then posts it as a chat message. The
    /// file-time string ties the SDK reply back to the local path and duration.
    /// </summary>
    internal void IdentifyRecord(uint time = 0, string recordPath = "")
    {
        string _tmpStrCallId = DateTime.Now.ToFileTime().ToString();
        RecordData _tmpData = new RecordData();
        _tmpData.m_fileId = _tmpStrCallId;
        _tmpData.m_recordPath = recordPath;
        _tmpData.m_time = time;
        // Entries are keyed by the call id that the SDK echoes back in ext. A reply whose id is
        // missing is ignored.
        m_recordSelfData[_tmpStrCallId] = _tmpData;

        string strPlayId = (m_recordingBtn != null) ? (string)m_recordingBtn.m_UserData : null;
        MonoSingleton<YunVaImSDK>.instance.SpeechStartRequest(recordPath, _tmpStrCallId, delegate(ImSpeechStopResp data3)
        {
            if (data3.result == 0)
            {
                if (m_recordSelfData.ContainsKey(data3.ext) == true)
                {
                    RecordData _tmpData2 = (RecordData)m_recordSelfData[data3.ext];
                    if (_tmpData2 != null)
                    {
                        SendYuYingInfo(_tmpData2.m_recordPath, data3.url, _tmpData2.m_time, data3.text, strPlayId);
                    }

                    m_recordSelfData.Remove(data3.ext);
                }
            }
            else
            {
                if (m_recordSelfData.ContainsKey(data3.ext) == true)
                {
                    RecordData _tmpData2 = (RecordData)m_recordSelfData[data3.ext];
                    if (_tmpData2 != null)
                    {
                        // If transcription fails, the voice message is still sent, with one of
                        // five fallback texts picked by UnityEngine.Random.Range(0, 5), which
                        // returns 0 to 4.
                        int _tmpRandom1 = UnityEngine.Random.Range(0, 5);
                        string _str = StringManager.GetString("YUYINGTIPSERROR_" + _tmpRandom1);
                        SendYuYingInfo(_tmpData2.m_recordPath, data3.url, _tmpData2.m_time, _str, strPlayId);
                    }

                    m_recordSelfData.Remove(data3.ext);
                }
            }
        });
    }

    /// <summary>
    /// Uploads a recording using the same id bookkeeping as IdentifyRecord. On success the pending
    /// entry is dropped. On failure it is kept, and a tip shows the SDK message.
    /// </summary>
    internal void UploadFile(uint time = 0, string recordPath = "")
    {
        string _tmpStrCallId = DateTime.Now.ToFileTime().ToString();
        RecordData _tmpData = new RecordData();
        _tmpData.m_fileId = _tmpStrCallId;
        _tmpData.m_recordPath = recordPath;
        _tmpData.m_time = time;
        m_recordSelfData[_tmpStrCallId] = _tmpData;

        MonoSingleton<YunVaImSDK>.instance.UploadFileRequest(recordPath, _tmpStrCallId, delegate(ImUploadFileResp data1)
        {
            if (data1.result == 0)
            {
                if (m_recordSelfData.ContainsKey(data1.fileid) == true)
                {
                    m_recordSelfData.Remove(data1.fileid);
                }
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("YUYINGTIPS_4") + data1.msg);
            }
        });
    }

    /// <summary>
    /// Posts a voice message to the channel the record button belonged to when the clip went to
    /// speech-to-text (strPlayId), or else to the current record button's channel, so the send
    /// goes where the player recorded even if the reply arrives after a channel switch.
    /// </summary>
    private void SendYuYingInfo(string recordPath, string recordUrl, uint time, string content, string strPlayId = null)
    {
        string strBtnPlayerId = strPlayId;
        if (strBtnPlayerId == null && m_recordingBtn != null)
        {
            strBtnPlayerId = (string)m_recordingBtn.m_UserData;
        }
        if (strBtnPlayerId == null)
        {
            return;
        }

        // Channel ids are the single characters "1" to "4". Any longer id is a private
        // conversation keyed by player id. Both "4" and player ids use private channel type 3.
        if (strBtnPlayerId == "4" || strBtnPlayerId.Length > 1)
        {
            CS_ChatRequest request = new CS_ChatRequest();
            request.channeltype = 3u;
            ChatData _privateChatData = (ChatData)ChatManage.m_chatDataList[strBtnPlayerId];
            // The recipient name is taken from the first stored message of that conversation, so
            // an empty conversation cannot be sent to.
            if (_privateChatData == null || _privateChatData.m_chatContent.Count < 1)
            {
                return;
            }
            request.desplayer = _privateChatData.m_chatContent[0].m_playerName;
            request.chatstring = content;
            request.colorid = 0;
            request.recordpath = recordPath;
            request.recordurl = recordUrl;
            request.recordsec = (byte)time;
            Network.Send(request);
        }
        else
        {
            // Channel type 1 is world and 2 is guild. The system channel "2" cannot be sent to.
            uint type = 0;
            if (strBtnPlayerId == "1")
            {
                type = 1u;
            }
            else if (strBtnPlayerId == "3")
            {
                type = 2u;
            }
            else
            {
                return;
            }

            CS_ChatRequest request = new CS_ChatRequest();
            request.channeltype = type;
            request.chatstring = content;
            request.colorid = 0;
            request.recordpath = recordPath;
            request.recordurl = recordUrl;
            request.recordsec = (byte)time;
            Network.Send(request);
        }
    }

    /// <summary>
    /// This is the voice-bubble variant of calculateCharAreaContentHight1. Own text always shifts
    /// 10 px left, and short own bubbles are not moved across as text bubbles are.
    /// </summary>
    private void calculateCharAreaContentHight3(UIText pSender)
    {
        UIList.Element _element = (UIList.Element)pSender.m_UserData;
        if (_element == null)
        {
            return;
        }

        float move_y = 0;
        float height = pSender.m_fRenderHeight;

        if (height >= 40)
        {
            move_y = height - 40 + 15;
            // Both branches grow the row by the same amount.
            if (ChatManage.m_ChatLayerShowID == "2")
            {
                _element.m_fSize = _element.m_fSize + move_y;
            }
            else
            {
                _element.m_fSize = _element.m_fSize + move_y;
            }
        }

        float contentBg_y = 0;
        float topbg_height = 0;
        string ListObjectName = "lt_brkuang0";
        UIImage image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
        if (image_chatTop != null)
        {
            topbg_height = image_chatTop.m_Rect.GetHeight();
        }

        ListObjectName = "lt_jiangetiao";
        UIImage image_jiangetiao = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
        if (image_jiangetiao != null)
        {
            image_jiangetiao.m_Rect.m_fTop += move_y;
            image_jiangetiao.m_Rect.m_fBottom += move_y;
            image_jiangetiao.m_fInitY += move_y;
        }

        float bgSingleHeight = _element.m_fSize - 5 - 2 * topbg_height;
        for (int i = 3; i <= 5; i++)
        {
            ListObjectName = "lt_brkuang" + i;
            UIImage image_chat = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
            if (image_chat != null)
            {
                contentBg_y = image_chat.m_fInitY + image_chat.m_fHeight + move_y;
                image_chat.m_Rect.m_fBottom = image_chat.m_Rect.m_fBottom + move_y;
                image_chat.m_fHeight = image_chat.m_fHeight + move_y;
            }
        }
        for (int i = 6; i <= 8; i++)
        {
            ListObjectName = "lt_brkuang" + i;
            UIImage image_chat = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
            if (image_chat != null)
            {
                image_chat.m_Rect.m_fTop = image_chat.m_Rect.m_fTop + move_y;
                image_chat.m_Rect.m_fBottom = image_chat.m_Rect.m_fBottom + move_y;
                image_chat.m_fInitY = contentBg_y;
            }
        }

        ListObjectName = "chatName";
        UIText text_chatName = (UIText)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
        if (text_chatName != null)
        {
            string playerName = (string)text_chatName.m_UserData;

            if (playerName == RoleInfo.m_strName)
            {
                if (pSender.m_fRenderWidth < 540 && pSender.m_fRenderHeight <= 80)
                {
                    pSender.m_fInitX += -10;
                    string _tmpStr = pSender.m_strText;
                    if (_tmpStr.Contains("#F") && _tmpStr.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }

                    ListObjectName = "lt_brkuang" + 0;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;
                    }
                    ListObjectName = "lt_brkuang" + 3;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;
                    }
                    ListObjectName = "lt_brkuang" + 6;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;
                    }

                    ListObjectName = "lt_brkuang" + 1;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;

                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }

                    ListObjectName = "lt_brkuang" + 4;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;

                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                    ListObjectName = "lt_brkuang" + 7;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 540 - pSender.m_fRenderWidth - 10;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX + 540 - pSender.m_fRenderWidth - 10;

                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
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
                    string _tmpStr = pSender.m_strText;
                    if (_tmpStr.Contains("#F") && _tmpStr.Contains("#f"))
                    {
                        pSender.m_fInitY -= 10;
                    }

                    ListObjectName = "lt_brkuang" + 2;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 545 - pSender.m_fRenderWidth - 5;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX - (540 - pSender.m_fRenderWidth - 5) + 5;

                    }
                    ListObjectName = "lt_brkuang" + 5;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 545 - pSender.m_fRenderWidth - 5;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX - (540 - pSender.m_fRenderWidth - 5) + 5;

                    }
                    ListObjectName = "lt_brkuang" + 8;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft + 545 - pSender.m_fRenderWidth - 5;
                        image_chatTop.m_fInitX = image_chatTop.m_fInitX - (540 - pSender.m_fRenderWidth - 5) + 5;

                    }

                    ListObjectName = "lt_brkuang" + 1;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fRight = image_chatTop.m_Rect.m_fRight - (540 - pSender.m_fRenderWidth - 5) + 5;
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }

                    ListObjectName = "lt_brkuang" + 4;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft - (540 - pSender.m_fRenderWidth - 5);
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                    ListObjectName = "lt_brkuang" + 7;
                    image_chatTop = (UIImage)_element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Image);
                    if (image_chatTop != null)
                    {
                        image_chatTop.m_Rect.m_fLeft = image_chatTop.m_Rect.m_fLeft - (540 - pSender.m_fRenderWidth - 5);
                        image_chatTop.m_fWidth = image_chatTop.m_fWidth - (540 - pSender.m_fRenderWidth - 5) + 5;
                    }
                }
            }
        }

        m_ListCharArea.AdjustSize();

        if (m_ListCharArea.m_fElementSize > m_ListCharArea.m_fListSize)
        {
            float sliderInt = 0;
            int isTime = (int)_element.m_UserData;
            if (isTime > 0)
            {
                sliderInt = 0.5f;
            }
            else
            {
                sliderInt = 0;
            }
            m_ListCharArea.m_Scroll.SetSlider(m_ListCharArea.m_fElementSize - m_ListCharArea.m_fListSize - 1, sliderInt, false);
        }
        pSender.m_pParseCallBack = null;
    }

    /// <summary>
    /// Handles a tap on a voice bubble. Without a local file it downloads first. With one it plays
    /// the clip, or queues it behind the clip already playing.
    /// </summary>
    private void OnYuYingTextClick(RecordPlayData chatData, ChatInfo info)
    {
        // An empty local path means the clip exists only at its URL and must be downloaded before
        // it can play.
        if (chatData.m_recordPath.Length < 1)
        {
            // The editor never downloads, because the voice SDK is only driven off the editor.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                return;
            }

            // Tapping a clip that is still downloading flips whether it auto-plays on arrival, so
            // a second tap cancels the pending playback without cancelling the download.
            for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
            {
                if (m_downLoadRecordData[i].m_downLoadData.m_recordUrl == chatData.m_recordUrl)
                {
                    m_downLoadRecordData[i].m_play = !m_downLoadRecordData[i].m_play;

                    return;
                }
            }

            // Starting a new download clears auto-play on every other pending download, so only
            // the most recently tapped clip plays when it arrives.
            for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
            {
                m_downLoadRecordData[i].m_play = false;
            }
            DownLoadFile(chatData, info);
        }
        else
        {
            // Marks the clip as heard on both the row copy and the shared ChatInfo, so a rebuilt
            // list also drops the unheard marker.
            chatData.m_read = true;
            if (info != null)
            {
                info.m_read = true;
            }
            // Something is already playing. Stopping it always happens. A different clip is parked
            // in m_recordWaittingPlayData and starts from RefreshPlayRecordText once the stop
            // completes. Tapping the playing clip again just stops it.
            if (m_recordPlayData != null)
            {
                if (m_recordPlayData.m_recordUrl != chatData.m_recordUrl)
                {
                    m_recordWaittingPlayData = chatData;
                    m_recordWaittingPlayData.m_leftTime = chatData.m_recordTime;
                }

                // Zeroing the timer first lets the finish callback (device) or the direct refresh
                // (editor) treat the current clip as ended.
                m_recordPlayData.m_leftTime = 0;
                if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    StopPlayRecord();
                }
                else
                {
                    RefreshPlayRecordText();
                }
            }
            else
            {
                // Nothing is playing. The clip's length in seconds becomes the countdown that
                // OnUpdate uses to end playback in the editor and to stop it on device.
                m_recordPlayData = chatData;
                m_recordPlayData.m_leftTime = chatData.m_recordTime;
                PlayRecord(m_recordPlayData);
            }
        }
    }

    internal void StopPlayRecord()
    {
        MonoSingleton<YunVaImSDK>.instance.RecordStopPlayRequest();
    }

    /// <summary>
    /// Starts a clip and swaps its bubble text to the animated frames. The SDK call is skipped in
    /// the editor, where only the OnUpdate countdown simulates playback.
    /// </summary>
    private void PlayRecord(RecordPlayData chatData)
    {
        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
        {
            // Plays m_recordPlayData's path, not chatData's. Every caller assigns chatData to
            // m_recordPlayData first.
            PlayRecord(m_recordPlayData.m_recordPath);
        }

        string ListObjectName = "chattext";
        UIText text_chatText = (UIText)chatData.m_Element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);

        if (text_chatText != null)
        {
            // Own messages put the duration before the icon, and others put it after. The layout
            // mirrors the static text built in addWorldOrGuildRecordListLine.
            if (chatData.m_playerId == RoleInfo.m_strGuid)
            {
                if (chatData.m_read == true)
                {
                    text_chatText.SetText("\"" + chatData.m_recordTime.ToString() + "#fliaotian_jxsy0,liaotian_jxsy1,liaotian_jxsy2#F\n" + chatData.m_playerContent);
                }
                else
                {
                    text_chatText.SetText("\"" + chatData.m_recordTime.ToString() + "#fliaotian_jxsy0,liaotian_jxsy1,liaotian_jxsy2#F\n" + chatData.m_playerContent + " #pnc_red#P");
                }
            }
            else
            {
                if (chatData.m_read == true)
                {
                    text_chatText.SetText("#fliaotian_sy0,liaotian_sy1,liaotian_sy2#F" + chatData.m_recordTime.ToString() + "\"\n" + chatData.m_playerContent);
                }
                else
                {
                    text_chatText.SetText("#fliaotian_sy0,liaotian_sy1,liaotian_sy2#F" + chatData.m_recordTime.ToString() + "\"\n" + chatData.m_playerContent + " #pnc_red#P");
                }
            }
        }
    }

    /// <summary>
    /// Stops any clip still counting down and drops both the current and the queued clip. It runs
    /// when switching channel or closing, so nothing resumes into a panel that no longer shows the
    /// row.
    /// </summary>
    private void StopPlayRecordAndClear()
    {
        // A clip whose countdown is already zero has finished, so nothing is stopped or cleared
        // here.
        if (m_recordPlayData != null && m_recordPlayData.m_leftTime > 0)
        {
            if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)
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
    /// Restores the static bubble of the finished clip, keeps the scroll position, then either
    /// chains the queued clip or resumes game audio.
    /// </summary>
    private void RefreshPlayRecordText()
    {
        // It acts only once the countdown is at or below zero, so calls made while a clip is still
        // playing change nothing.
        if (m_recordPlayData.m_leftTime <= 0)
        {
            string ListObjectName = "chattext";
            UIText text_chatText = (UIText)m_recordPlayData.m_Element.m_Collection.GetObject(ListObjectName, UIObject.UIObjectType.Text);
            if (text_chatText != null)
            {
                if (m_recordPlayData.m_playerId == RoleInfo.m_strGuid)
                {
                    if (m_recordPlayData.m_read == true)
                    {
                        text_chatText.SetText("\"" + m_recordPlayData.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + m_recordPlayData.m_playerContent);
                    }
                    else
                    {
                        text_chatText.SetText("\"" + m_recordPlayData.m_recordTime.ToString() + "#pliaotian_jxsy2#P\n" + m_recordPlayData.m_playerContent + " #pnc_red#P");
                    }
                }
                else
                {
                    if (m_recordPlayData.m_read == true)
                    {
                        text_chatText.SetText("#pliaotian_sy2#P" + m_recordPlayData.m_recordTime.ToString() + "\"\n" + m_recordPlayData.m_playerContent);
                    }
                    else
                    {
                        text_chatText.SetText("#pliaotian_sy2#P" + m_recordPlayData.m_recordTime.ToString() + "\"\n" + m_recordPlayData.m_playerContent + " #pnc_red#P");
                    }
                }
            }

            // The slider is saved before AdjustSize, because changing text height would otherwise
            // move the view away from where the player was reading.
            float recordScroll = m_ListCharArea.m_Scroll.m_fSlider;
            m_ListCharArea.AdjustSize();
            m_ListCharArea.m_Scroll.SetSlider(recordScroll, 0);

            // A queued clip takes over as current, and its countdown was already set when it was
            // queued. Game audio stays paused between the two clips.
            if (m_recordWaittingPlayData != null)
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
    /// Downloads a voice file to a new local path. When it completes, the row is pointed at the
    /// file and, if still wanted, played.
    /// </summary>
    private void DownLoadFile(RecordPlayData chatData, ChatInfo info)
    {
        // A message without a URL cannot be fetched, so no pending entry is created.
        if (info.m_recordUrl.Length < 1)
        {
            return;
        }

        if (Directory.Exists(UnityEngine.Application.persistentDataPath + "/Recording") == false)
        {
            Directory.CreateDirectory(UnityEngine.Application.persistentDataPath + "/Recording");
        }

        // The file name and the callback id both come from the current file time. Their values may
        // differ by a tick, but only the callback id is matched later.
        string path = string.Format("{0}/{1}.amr", UnityEngine.Application.persistentDataPath + "/Recording", DateTime.Now.ToFileTime());
        string callBackId = DateTime.Now.ToFileTime().ToString();

        DownLoadRecordData downLoadRecordData = new DownLoadRecordData();
        downLoadRecordData.m_downLoadData = chatData;
        downLoadRecordData.m_downChatInfo = info;
        downLoadRecordData.m_fileId = callBackId;
        // A fresh download auto-plays by default, and tapping again before it finishes turns that
        // off.
        downLoadRecordData.m_play = true;
        downLoadRecordData.m_recordPath = path;

        m_downLoadRecordData.Add(downLoadRecordData);

        MonoSingleton<YunVaImSDK>.instance.DownLoadFileRequest(chatData.m_recordUrl, path, callBackId, delegate(ImDownLoadFileResp data4)
        {
            if (data4.result == 0)
            {
                // Progress is reported as both 1 and 100 on completion, so either counts as done.
                // Intermediate values are ignored.
                if (data4.percent == 1 || data4.percent == 100)
                {
                    for (int i = m_downLoadRecordData.Count - 1; i >= 0; i--)
                    {
                        if (m_downLoadRecordData[i].m_fileId == data4.fileid)
                        {
                            // Writing the path into the shared RecordPlayData is what makes the
                            // next tap on that bubble play instead of download again.
                            m_downLoadRecordData[i].m_downLoadData.m_recordPath = m_downLoadRecordData[i].m_recordPath;
                            if (m_downLoadRecordData[i].m_play == true)
                            {
                                // Re-entering the tap handler with a path set takes the play
                                // branch, including the queue-behind-current rule.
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
                // On failure the pending entry is removed, so a later tap starts a new download
                // instead of toggling a dead one.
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

    private void OnShareClick()
    {
        PlatformCaller.CallPlatform("Share", null);
    }

    private void OnInvitClick()
    {
        PlatformCaller.CallPlatform("Invit", null);
    }

    #region component
    internal UIPanel m_uiPanel = null;                                      //主界面
    private UIList m_ListBut = null;                                        //聊天按钮
    private UIList m_ListCharArea = null;                                   //聊天区域

    private UIText m_chatTitle = null;                                      // chat title

    private UIImage m_chatTitleImage = null;                                      // chat titleimag
    private UIList m_chatSend = null;                                       // chat sendlist
    private UIList m_recordTips = null;                                     //chat record list

    private UIImage m_vipImage = null;                                      //Vip Level Bg
    private UIText m_vipLevel = null;                                       //Vip Level text

    private UIButton m_close = null;                                        //close button
    private UIText m_closeSiLiao = null;

    //chat Info
    private float m_waittingTime = 0f;
    private float m_addWaittingTime = 0f;

    private float m_waittingRecordTime = 0f;

    private float m_RecordingTime = 0f;                             //chat time
    private float m_addRecordingTime = -0.5f;                       //chat time add
    private bool m_touchRecordingState = false;                      //chat state

    private UIButton m_recordingBtn = null;                   //record button
    private UIText m_leftTimeText = null;                           //left time text
    private float m_luYingTipsLeftTime = 0f;

    internal Hashtable m_recordSelfData = new Hashtable();

    private RecordPlayData m_recordPlayData = null;

    private RecordPlayData m_recordWaittingPlayData = null;

    private List<DownLoadRecordData> m_downLoadRecordData = new List<DownLoadRecordData>();

    private float m_leftResumeAudio = 0f;

    private UIButton m_share = null;
    private UIButton m_invit = null;

    private UIText m_shareText = null;
    private UIText m_invitText = null;

    #endregion
}
