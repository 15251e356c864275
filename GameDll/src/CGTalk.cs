/*
 * Shows a story dialogue screen: a main panel with left and right 3D portraits and name and text
 * labels, plus a top panel with a skip button. BeginTalk or one of the SetText overloads loads the
 * portrait for the speaking side, picks that side's labels and stores the text to show. OnUpdate
 * then completes the text and closes the screen after two seconds while GuajiManager.m_isGuajiIng
 * is set. It also turns a click release into either completing the text or closing. Callers can
 * take over closing and continuing through m_CloseCallBack, m_ContinueCallBack and
 * m_bForceRequestClose, and CGManager.m_bPlaying, set by BeginTalk, decides in OnDestroy whether
 * the main UI comes back.
 */
using UnityEngine;

internal class CGTalk : IGameUI<CGTalk>
{
    internal UIPanel m_uiPanel = null;
    private UIPanel m_uiTopPanel = null;
    private UIObject3D m_RenderLeft;
    private UIObject3D m_RenderRight;
    private UIText m_Text;
    /// <summary>
    /// Game time at which the current text started showing; 0 means no text is being revealed, and
    /// OnUpdate sets it back to 0 once the full string is on screen.
    /// </summary>
    private float m_fTimeStart = 0f;
    private float m_fTimeEnd = 0f;
    /// <summary>
    /// Game time at which the full text was first seen while GuajiManager.m_isGuajiIng was set; 0
    /// means not yet recorded, and each SetText call resets it.
    /// </summary>
    private float m_fTextCompleteTime = 0f;
    private UIButton m_btnClose = null;
    private string m_str;
    /// <summary>
    /// When true, a release on finished text only sets m_bRequestClose instead of closing, leaving
    /// the close to whatever reads that flag.
    /// </summary>
    internal bool m_bForceRequestClose = false;
    internal bool m_bRequestClose = false;
    internal UIManager.UICallBackDelegate m_CloseCallBack = null;
    /// <summary>
    /// While this is set, click releases in OnUpdate are ignored and continuing happens only
    /// through the panel's space callback, OnClickContinue.
    /// </summary>
    internal UIManager.UICallBackDelegate m_ContinueCallBack = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/cgtalk.xml");
        m_uiTopPanel = UIManager.CreatePanel("ui/cgtalk_top.xml");
        m_btnClose = m_uiTopPanel.GetObject("btn_pass", UIObject.UIObjectType.Button) as UIButton;
        if(m_btnClose != null)
        {
            m_btnClose.m_pCallBack = OnClickClose;
        }
        m_uiPanel.m_SpaceCallBack = OnClickContinue;
        
        m_RenderLeft = (UIObject3D)m_uiPanel.GetObject("render_left", UIObject.UIObjectType.Object3D);
        m_RenderRight = (UIObject3D)m_uiPanel.GetObject("render_right", UIObject.UIObjectType.Object3D);
        m_Text = null;
        m_fTimeStart = 0;

        // Takes any open CGSkip screen out of GameUIManager.m_ListGameUI before
        // GameUIManager.Clear runs and adds it back afterwards, so the clear leaves that screen in
        // the list.
        if (IGameUI<CGSkip>.Instance(false) != null)
        {
            GameUIManager.m_ListGameUI.Remove(IGameUI<CGSkip>.Instance(false));
            GameUIManager.Clear(null);
            GameUIManager.m_ListGameUI.Add(IGameUI<CGSkip>.Instance(false));
        }
        else
        {
            GameUIManager.Clear(null);
        }
    }

    protected override void OnDestroy()
    {
        m_uiTopPanel.Destroy();
        m_uiPanel.Destroy();
        // BeginTalk sets CGManager.m_bPlaying to true; the main UI is shown again only if that
        // flag is false by the time this screen is destroyed.
        if(CGManager.m_bPlaying == false)
            GameUIManager.ShowMainUI();
    }


    void OnClickClose()
    {
        // A close callback replaces the default close and runs once. It is cleared after the call,
        // so a second skip click closes the screen and clears CGManager.
        if (m_CloseCallBack != null)
        {
            m_CloseCallBack();
            m_CloseCallBack = null;
        }
        else
        {
            IGameUI<CGTalk>.Close(false);
            CGManager.Clear();
        }
    }
    internal override void OnUpdate()
    {
        if (m_fTimeStart > 0 && m_Text != null)
        {
            // fPercent is the share of the reveal time that has passed, but it is overwritten with
            // 2 below. The next branch is therefore taken on the first update after SetText, and
            // the whole string is shown at once.
            float fPercent = (GameRoot.m_fTimeSinceGameStart - m_fTimeStart) / (m_fTimeEnd - m_fTimeStart);
            int iLen = (int)(m_str.Length * fPercent);
            fPercent = 2f;//默认情况下点击立即完成
            if (fPercent > 1f)
            {
                iLen = m_str.Length;
                fPercent = 1f;
                // Clearing m_fTimeStart stops this block from running again until the next
                // SetText.
                m_fTimeStart = 0f;
                m_Text.SetText(m_str);
            }
            else if (iLen > 0)
            {
                if (m_str[iLen - 1] == '\\' && m_str.Length > iLen && m_str[iLen] == 'n')
                    iLen -= 1;
                string str = m_str.Substring(0, iLen);
                m_Text.SetText(str);
            }
        }
        // The first frame with the full text on screen only stores the time; the screen closes on
        // the first frame more than 2 seconds later.
        if (GuajiManager.m_isGuajiIng && m_Text != null && m_Text.m_strText == m_str)
        {
            if (m_fTextCompleteTime == 0)
            {
                m_fTextCompleteTime = GameRoot.m_fTimeSinceGameStart;
            }
            else if (GameRoot.m_fTimeSinceGameStart - m_fTextCompleteTime > 2f)
            {
                IGameUI<CGTalk>.Close(false);
                return;
            }
        }
        // A click counts on its release: clicked in the previous frame and not in this one. Every
        // input state is checked, so any pointer can trigger it.
        for (int i = 0; i < InputManager.m_InputState.Length; ++i)
        {
            InputManager.InputState state = InputManager.m_InputState[i];
            if (state.m_bClickedLast == true && state.m_bClicked == false && m_ContinueCallBack == null && m_Text != null)
            {
                // A release on fully shown text ends the talk. On text still being revealed, it
                // shows the rest and stops the reveal, so a second release is needed to close.
                if (m_Text.m_strText == m_str)
                {
                    
                    if (m_bForceRequestClose)
                    {
                        m_bRequestClose = true;
                    }
                    else
                    {
                        IGameUI<CGTalk>.Close(false);
                    }
                    
                    // Returning right after the close keeps the remaining input states from acting
                    // on this screen in the same frame.
                    return;
                }
                m_fTimeStart = 0;
                m_Text.SetText(m_str);
            }
        }
    }


    internal void HideSkip()
    {
        m_btnClose.SetVisible(false);
    }

    /// <summary>
    /// Shows strTalk for the speaker on side uRenderLocation, where 1 means left and 2 means right.
    /// Both portraits are destroyed first and only the speaker's side is reloaded, so the other
    /// side stays empty; any location other than 1 uses the right-side labels. Because m_fTimeEnd
    /// equals m_fTimeStart, the text is set in full on the next update.
    /// </summary>
    internal void SetText(uint uLeftRender, uint uRightRender, uint uRenderLocation, string strName, string strTalk)
    {
        m_str = strTalk;
        m_fTimeStart = GameRoot.m_fTimeSinceGameStart;
        m_fTimeEnd = m_fTimeStart + 0.0f;
        m_fTextCompleteTime = 0;
        if(m_RenderLeft != null)
        {
            m_RenderLeft.Destroy();
            if (uLeftRender != 0 && uRenderLocation == 1)
            {
                m_RenderLeft.Load(uLeftRender, false);
                m_RenderLeft.m_bChangeAnim = false;
            }
        }
        if(m_RenderRight != null)
        {
            m_RenderRight.Destroy();
            if (uRightRender != 0 && uRenderLocation == 2)
            {
                m_RenderRight.Load(uRightRender, false);
                m_RenderRight.m_bChangeAnim = false;
            }
        }

        string strShow;
        // The name and text show on the portrait's side: left for location 1, else right.
        string strSide = uRenderLocation == 1 ? "left" : "right";
        UIText pText = (UIText)m_uiPanel.GetObject("txt_" + strSide + "_longname", UIObject.UIObjectType.Text);
        if(pText != null)
        {
            pText.SetText(strName);
            pText.SetVisible(true);
        }
        m_Text = (UIText)m_uiPanel.GetObject("txt_" + strSide + "_longcontent", UIObject.UIObjectType.Text);
        if(m_Text != null)
        {
            m_Text.SetVisible(true);
            m_Text.Clear();
        }
        strShow = uRenderLocation == 1 ? "right" : "left";
        // The skip button and its label are hidden in guide battles and shown in every other
        // battle type.
        if (BattleManager.m_BattleType == BattleManager.EBattleType.GuideFight)
        {
            m_uiTopPanel.SetObjectVisible("btn_pass", false);
            m_uiTopPanel.SetObjectVisible("txt_pass", false);
        }
        else
        {
            m_uiTopPanel.SetObjectVisible("btn_pass", true);
            m_uiTopPanel.SetObjectVisible("txt_pass", true);
        }
    }
    /// <summary>
    /// Follows the same flow as the other overload, but the caller names the text and name labels
    /// directly and sets the reveal time fTime; with fTime 0 the full text is set at once. The name
    /// is only written when GetObject finds an object for nameType.
    /// </summary>
    internal void SetText(uint uLeftRender, uint uRightRender, uint uRenderLocation, float fTime, string strType, string str, string nameType = "", string strName = "")
    {
        if (m_RenderLeft != null)
        {
            m_RenderLeft.Destroy();
            if (uLeftRender != 0 && uRenderLocation == 1)
            {
                m_RenderLeft.Load(uLeftRender, false);
                m_RenderLeft.m_bChangeAnim = false;
            }
        }
        if (m_RenderRight != null)
        {
            m_RenderRight.Destroy();
            if (uRightRender != 0 && uRenderLocation == 2)
            {
                m_RenderRight.Load(uRightRender, false);
                m_RenderRight.m_bChangeAnim = false;
            }
        }
        m_Text = (UIText)m_uiPanel.GetObject(strType, UIObject.UIObjectType.Text);
        if (m_Text != null)
        {
            m_Text.SetVisible(true);
            m_Text.Clear();
        }
        m_fTimeStart = GameRoot.m_fTimeSinceGameStart;
        m_fTimeEnd = m_fTimeStart + fTime;
        m_str = str;
        m_fTextCompleteTime = 0;
        if(fTime == 0 && m_Text != null)
        {
            m_Text.SetText(str);
        }

        //name
        UIText pText = (UIText)m_uiPanel.GetObject(nameType, UIObject.UIObjectType.Text);
        if (pText != null)
        {
            pText.SetText(strName);
            pText.SetVisible(true);
        }

        if (BattleManager.m_BattleType == BattleManager.EBattleType.GuideFight)
        {
            m_uiTopPanel.SetObjectVisible("btn_pass", false);
            m_uiTopPanel.SetObjectVisible("txt_pass", false);
        }
        else
        {
            m_uiTopPanel.SetObjectVisible("btn_pass", true);
            m_uiTopPanel.SetObjectVisible("txt_pass", true);
        }
    }

    internal void ShowObject(string strName)
    {
        if (strName == "0")
        {

        }
        
    }

    /// <summary>
    /// Starts a talk from a StoryTalkGroup and sets CGManager.m_bPlaying. The speaker is the
    /// partner given by heroDefineid, or the player when that ID is 0. Location 1 always uses the
    /// player's name and render on the left; any other location puts the speaker's model on the
    /// right. For example, location 2 uses txt_right_longcontent and txt_right_longname with a 0.5
    /// second reveal time.
    /// </summary>
    internal void BeginTalk(StoryTalkGroup talkConfig)
    {
        CGManager.m_bPlaying = true;
        uint leftRender = 0;
        uint rightRender = 0;
        string strName = "";
        uint dynamicPartnerModel = 0;
        if (talkConfig.heroDefineid != 0)
        {
            Partner.Config partner = Partner.GetPartnerItem(talkConfig.heroDefineid);
            // If the partner lookup fails, the name stays empty and the model ID stays 0, so no
            // right portrait is loaded.
            if (partner != null)
            {
                dynamicPartnerModel = partner.m_uModelID;
                strName = GameCommon.GetQualityColor(partner.m_strName, partner.m_uQuality);
            }
        }
        else
        {
            strName = GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality);
            dynamicPartnerModel = RoleInfo.m_uRenderID;
        }
        if (talkConfig.location == 1)
        {
            strName = GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality);
            leftRender = RoleInfo.m_uRenderID;

        }
        else
            rightRender = dynamicPartnerModel;
        string strtype = "txt_" + (talkConfig.location == 1 ? "left" : "right") + "_longcontent";
        string strNametype = "txt_" + (talkConfig.location == 1 ? "left" : "right") + "_longname";
        SetText(leftRender, rightRender, talkConfig.location, 0.5f, strtype, talkConfig.talkText, strNametype, strName);
        ShowObject(talkConfig.location == 1 ? "left" : "right");

        // This runs after SetText, so the skip button is visible here even in guide battles, where
        // SetText has just hidden it.
        m_uiTopPanel.SetObjectVisible("btn_pass", true);
        m_uiTopPanel.SetObjectVisible("txt_pass", true);

        // Gives the two portraits opposite rotations: -30 on the left and 30 on the right.
        if (m_RenderLeft != null)
            m_RenderLeft.m_fObjectRotate = -30f;
        if (m_RenderRight != null)
            m_RenderRight.m_fObjectRotate = 30;
    }

    /// <summary>
    /// Bound in OnCreate to the panel's space callback; the click sound plays even when no continue
    /// callback is set.
    /// </summary>
    void OnClickContinue()
    {
        AudioManager.PlayUIAudio("audio/anchu_anjian.wav.audio");
        if (m_ContinueCallBack != null)
            m_ContinueCallBack();
    }
}
