/// <summary>
/// Shows a story dialogue line, with a speaker model on the left or right and text that types
/// itself out. It uses two panels: the main one holds the models and text and sends its space
/// callback to OnClickContinue, and a top panel holds the pass button. The pass button runs
/// m_CloseCallBack once, or closes the UI if none is set. BeginTalk picks the speaker and side,
/// marks CGManager as playing and calls SetText, which starts a 0.5 s reveal that OnUpdate advances
/// each frame.
/// </summary>
internal class UIStoryTalk : IGameUI<UIStoryTalk>
{
    internal UIPanel m_uiPanel = null;
    private UIPanel m_uiTopPanel = null;
    UIButton m_btnClose = null;
    private UIObject3D m_RenderLeft;
    private UIObject3D m_RenderRight;
    private UIText m_Text;

    private float m_fTimeStart = 0.0f;
    private float m_fTimeEnd = 0.0f;
    private string m_str;

    /// <summary>
    /// Supplied by the caller; the close callback is cleared after its one use, and the continue
    /// callback runs on every continue.
    /// </summary>
    internal UIManager.UICallBackDelegate m_CloseCallBack = null;
    internal UIManager.UICallBackDelegate m_ContinueCallBack = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistroy_talk.xml");
        m_uiTopPanel = UIManager.CreatePanel("ui/uistroy_talk_top.xml");

        m_btnClose = m_uiTopPanel.GetObject("btn_pass", UIObject.UIObjectType.Button) as UIButton;
        if (m_btnClose != null)
        {
            m_btnClose.m_pCallBack = OnClickClose;
        }
        m_uiPanel.m_SpaceCallBack=OnClickContinue;

        m_RenderLeft = (UIObject3D)m_uiPanel.GetObject("render_left", UIObject.UIObjectType.Object3D);
        m_RenderRight = (UIObject3D)m_uiPanel.GetObject("render_right", UIObject.UIObjectType.Object3D);
        // With no text object yet, OnUpdate does nothing until SetText runs.
        m_Text = null;

        m_fTimeStart = 0.0f;
        
        GameUIManager.Clear(null);
    }

    /// <summary>
    /// Destroys both panels, then brings back the main UI only when CGManager.m_bPlaying is false;
    /// BeginTalk sets that flag true.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiTopPanel.Destroy();
        m_uiPanel.Destroy();

        //显示主界面
        if(!CGManager.m_bPlaying)
            GameUIManager.ShowMainUI();
    }

    void OnClickClose()
    {
        if( m_CloseCallBack != null)
        {
            m_CloseCallBack();
            m_CloseCallBack = null;
        }
        else
        {
            Close(false);
        }
    }

    internal override void OnUpdate()
    {
        if( m_fTimeStart > 0.0f && m_Text != null)
        {            
            // Fraction of the reveal time elapsed; e.g. starting at 10, ending at 10.5, now 10.25
            // gives 0.5, so 10 of 20 characters show.
            float fTime = (GameRoot.m_fTimeSinceGameStart-m_fTimeStart)/(m_fTimeEnd-m_fTimeStart);
            int num = (int)(m_str.Length * fTime);
            // Past the end: show the whole string and zero the start time so later updates stop.
            if (fTime > 1.0f)
            {
                num = m_str.Length;
                fTime = 1.0f;
                m_fTimeStart = 0.0f;
                m_Text.SetText(m_str);
            }
            else if(num>0)
            {
                // Keeps a two-character backslash-n sequence whole: if the last shown character is
                // the backslash and the next is n, drop the backslash, e.g. "ab\nc" at 3 shows
                // "ab".
                if(m_str[num-1]=='\\' && m_str.Length>num && m_str[num]=='n')
                {
                    num--;
                }
                string str = m_str.Substring(0,num);
                m_Text.SetText(str);
            }
        }
        
    }

    /// <summary>
    /// Both models are destroyed on every call; only the side matching uRenderLocation (1 left, 2
    /// right) is reloaded, and only for a non-zero model id. The text object is found by the name
    /// strType, and a zero fTime shows the text at once.
    /// </summary>
    internal void SetText(uint uLeftRender, uint uRightRender, uint uRenderLocation, float fTime, string strType, string str, string nameType = "", string strName = "")
    {
        if( m_RenderLeft != null)
        {
            m_RenderLeft.Destroy();
            if(uLeftRender != 0 && uRenderLocation==1)
            {
                m_RenderLeft.Load(uLeftRender,false,0);
                m_RenderLeft.m_bChangeAnim = false;
            }
        }
        
        if( m_RenderRight != null)
        {
            m_RenderRight.Destroy();
            if(uRightRender != 0 && uRenderLocation==2)
            {
                m_RenderRight.Load(uRightRender,false,0);
                m_RenderRight.m_bChangeAnim = false;
            }
        }

        m_Text = (UIText)m_uiPanel.GetObject(strType, UIObject.UIObjectType.Text);
        if( m_Text != null)
        {
            m_Text.SetVisible(true);
            m_Text.Clear();
        }

        m_fTimeStart = GameRoot.m_fTimeSinceGameStart;
        m_fTimeEnd = m_fTimeStart+fTime;
        m_str = str;

        if( fTime == 0.0f && m_Text != null)
            m_Text.SetText(str);

        // The speaker name goes into the text object named by nameType, if one exists.
        UIText nameText = (UIText)m_uiPanel.GetObject(nameType, UIObject.UIObjectType.Text);
        if (nameText != null)
        {
            nameText.SetText(strName);
            nameText.SetVisible(true);
        }
        
    }

    internal void ShowObject(string strName)
    {
        if(strName == "0")
        {
        }
    }

    /// <summary>
    /// A zero heroDefineid makes the player the speaker; otherwise the partner config supplies the
    /// model and coloured name, and a missing config leaves model id 0 and an empty name, so no
    /// model loads. Any location other than 1 selects the right-side text objects, yet SetText
    /// loads the right model only when the location is 2.
    /// </summary>
    internal void BeginTalk(StoryTalkGroup talkConfig)
    {
        CGManager.m_bPlaying = true;

        uint leftRender = 0;
        uint rightRender = 0;
        string renderName = "";
        uint renderID = 0;
        if(talkConfig.heroDefineid!=0)
        {
            Partner.Config config = Partner.GetPartnerItem(talkConfig.heroDefineid);
            if(config != null)
            {
                renderID = config.m_uModelID;
                renderName = GameCommon.GetQualityColor(config.m_strName, config.m_uQuality);
            }
        }
        else
        {
            renderName = GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality);
            renderID = RoleInfo.m_uRenderID;
        }
        if(talkConfig.location==1)
        {
            leftRender = renderID;
        }
        else
        {
            rightRender = renderID;
        }
        string strType = "txt_"+(talkConfig.location==1?"left":"right")+"_longcontent";
        string nameType = "txt_" + (talkConfig.location == 1 ? "left" : "right") + "_longname";
        SetText(leftRender, rightRender, talkConfig.location,0.5f, strType, talkConfig.talkText, nameType, renderName);

        ShowObject(talkConfig.location==1?"left":"right");

        // Shows the pass button and its caption on the top panel for every line.
        m_uiTopPanel.SetObjectVisible("btn_pass", true);
        m_uiTopPanel.SetObjectVisible("txt_pass", true);
    }


    void OnClickContinue()
    {
        // The sound plays on every continue, even when no callback is set.
        AudioManager.PlayUIAudio("audio/anchu_anjian.wav.audio");
        if (m_ContinueCallBack != null)
            m_ContinueCallBack();
    }
}
