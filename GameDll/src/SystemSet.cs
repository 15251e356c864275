/*
 * Builds a settings panel whose sliders edit music volume, sound volume and a player count, and
 * whose check images pick a frame rate and toggle advanced effects, NPC names and cutscene
 * skipping, all held in ConfigManager.m_UserData. OnCreate finds the widgets, records the world
 * positions of marker images so labels can slide along the tracks, wires the click handlers and
 * calls InitUI. InitUI loads the stored values into the widgets and registers OnUpdate, which then
 * copies the slider values back into user data on every frame. A frame-rate choice of 45 or 60 can
 * first pass through a confirmation box before SetFps stores and applies it. Closing writes the
 * user data and, if the player count changed since opening, passes the new count to RobotManager.
 */
using System;
using System.Text;

class SystemSet : IGameUI<SystemSet>
{
	protected override void OnCreate()
	{
        m_uiPanel = UIManager.CreatePanel("ui/uisystemset.xml");

        m_efcImg = (UIImage)m_uiPanel.GetObject("effectimg", UIObject.UIObjectType.Image);
        m_musicSlider = (UISlider)m_uiPanel.GetObject("musicslider", UIObject.UIObjectType.Slider);
        m_audioSlider = (UISlider)m_uiPanel.GetObject("audiolider", UIObject.UIObjectType.Slider);
        m_pbplayerSlider = (UISlider)m_uiPanel.GetObject("pbplayerslider", UIObject.UIObjectType.Slider);
        m_musicPro = (UIProgress)m_uiPanel.GetObject("progresmusic", UIObject.UIObjectType.Progress);
        m_audioPro = (UIProgress)m_uiPanel.GetObject("progressudio", UIObject.UIObjectType.Progress);
        m_pbplayerPro = (UIProgress)m_uiPanel.GetObject("propbplayer", UIObject.UIObjectType.Progress);
        m_npcImg = (UIImage)m_uiPanel.GetObject("npcnameimg", UIObject.UIObjectType.Image);
        m_pbplayerTxt = (UIText)m_uiPanel.GetObject("pbplayer_txt", UIObject.UIObjectType.Text);
        m_skipCGImg = (UIImage)m_uiPanel.GetObject("skipCGimg", UIObject.UIObjectType.Image);

        m_musicNum = (UIText)m_uiPanel.GetObject("music_txt", UIObject.UIObjectType.Text);
        m_audioNum = (UIText)m_uiPanel.GetObject("audio_txt", UIObject.UIObjectType.Text);

        m_leftRed = (UIImage)m_uiPanel.GetObject("left_red", UIObject.UIObjectType.Image);
        m_rightRed = (UIImage)m_uiPanel.GetObject("right_red", UIObject.UIObjectType.Image);
        m_leftRed2 = (UIImage)m_uiPanel.GetObject("left_red0", UIObject.UIObjectType.Image);
        m_rightRed2 = (UIImage)m_uiPanel.GetObject("right_red0", UIObject.UIObjectType.Image);

        m_musicRed = (UIImage)m_uiPanel.GetObject("music_red", UIObject.UIObjectType.Image);
        m_audioRed = (UIImage)m_uiPanel.GetObject("audio_red", UIObject.UIObjectType.Image);
        m_robotRed = (UIImage)m_uiPanel.GetObject("robot_red", UIObject.UIObjectType.Image);
        // Each of the four frame-rate images gets its own copy lv. A C# for loop shares one
        // variable across iterations, so capturing i would make every callback see its final
        // value, 4.
        for (int i = 0; i < 4; i++)
        {
            m_fpsLv[i] = (UIImage)m_uiPanel.GetObject("pinzhiimg" + i, UIObject.UIObjectType.Image);
            int lv = i;
            m_fpsLv[i].m_pCallBack = delegate() { OnSetFps(lv); };
        }

        // Only the X positions of the four end markers are kept, as the left and right ends of the
        // tracks that OnUpdate places labels along. The Y value is thrown away.
        float tempY;
        m_leftRed.GetWorldPosition(out m_leftPosX, out tempY);
        m_rightRed.GetWorldPosition(out m_rightPosX, out tempY);
        m_leftRed2.GetWorldPosition(out m_leftPosX2, out tempY);
        m_rightRed2.GetWorldPosition(out m_rightPosX2, out tempY);

        // Only the Y positions are kept, so OnUpdate moves labels and markers horizontally at
        // their original height.
        float tempX;
        m_musicNum.GetWorldPosition(out tempX, out m_mPosY);
        m_audioNum.GetWorldPosition(out tempX, out m_aPosY);
        m_pbplayerTxt.GetWorldPosition(out tempX, out m_pPosY);

        m_musicRed.GetWorldPosition(out tempX, out m_mMrPosY);
        m_audioRed.GetWorldPosition(out tempX, out m_aArPosY);
        m_robotRed.GetWorldPosition(out tempX, out m_pPrPosY);

        // The end markers are hidden once their positions are read; after this they serve only as
        // reference points.
        m_leftRed.SetVisible(false);
        m_leftRed2.SetVisible(false);
        m_rightRed.SetVisible(false);
        m_rightRed2.SetVisible(false);

        m_skipCGImg.m_pCallBack = OnClickSkipCG;
		m_efcImg.m_pCallBack = OnClickEffect;
        m_npcImg.m_pCallBack = OnClickNPC;
        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        m_uiPanel.SetCallBack("gonggaobtn", OnClickGG);
        m_uiPanel.SetCallBack("kefubtn", OnClickKF);
        m_uiPanel.SetCallBack("zhuxiao", OnClickZX);
        // InitUI reads the widgets found above, so it must run after all the lookups.
        InitUI();
        // The same module flag picks the link opened in OnClickKF, so the label and the target
        // stay consistent.
        if (ModuleManager.GetModuleState(EModule.FaceBookSetCenter))
            m_uiPanel.SetText("kefutext", StringManager.GetString("KEFUZHONGXIN_1"));
        else
            m_uiPanel.SetText("kefutext", StringManager.GetString("KEFUZHONGXIN_0"));
	}

	protected override void OnDestroy()
	{
        m_uiPanel.Destroy();
	}

    private UIPanel m_uiPanel = null;
    private UIImage m_efcImg = null;
    private UIImage m_npcImg = null;
    private UIImage m_skipCGImg = null;
    private UISlider m_musicSlider = null;
    private UISlider m_audioSlider = null;
    private UISlider m_pbplayerSlider = null;
    UIProgress m_musicPro = null;
    UIProgress m_audioPro = null;
    UIProgress m_pbplayerPro = null;
    UIText m_pbplayerTxt = null;
    UIText m_musicNum = null;
    UIText m_audioNum = null;
    UIImage m_leftRed = null;
    UIImage m_rightRed = null;
    /// <summary>
    /// The left and right X ends of the track used to place the number labels. The ...2 pair below
    /// is the track used for the red markers.
    /// </summary>
    float m_leftPosX = 0.0f;
    float m_rightPosX = 0.0f;
    UIImage m_leftRed2 = null;
    UIImage m_rightRed2 = null;
    float m_leftPosX2 = 0.0f;
    float m_rightPosX2 = 0.0f;
    float m_mPosY = 0.0f;
    float m_aPosY = 0.0f;
    float m_pPosY = 0.0f;
    /// <summary>
    /// The player count when InitUI ran. OnClickClose compares it against the current count to
    /// decide whether RobotManager needs telling.
    /// </summary>
    int m_nPreRobotCount = 0;
    UIImage m_musicRed = null;
    UIImage m_audioRed = null;
    UIImage m_robotRed = null;
    float m_mMrPosY = 0.0f;
    float m_aArPosY = 0.0f;
    float m_pPrPosY = 0.0f;

    /// <summary>
    /// Runs every frame after InitUI registers it. Values go straight into user data, so volume
    /// changes are audible while dragging, but nothing is written to disk until OnClickClose.
    /// </summary>
    void OnUpdate()
    {
        ConfigManager.m_UserData.m_nMusicVolume = (int)System.Math.Round(m_musicSlider.m_fValue * 100.0f);
        ConfigManager.m_UserData.m_nAudioVolume = (int)System.Math.Round(m_audioSlider.m_fValue * 100.0f);
        int value = (int)System.Math.Round(m_pbplayerSlider.m_fValue * 100.0f);
        // Player count is the slider snapped to whole percent, then scaled to 0..30 and rounded.
        // For example a slider at 0.5 gives 50, then 15. A slider at 0.99 gives 99, then 29.7,
        // stored as 30.
        ConfigManager.m_UserData.m_nRobotCount = (int)System.Math.Round((value / 100.0f) * 30);
        m_pbplayerTxt.SetText(ConfigManager.m_UserData.m_nRobotCount.ToString());

        // The label's X is interpolated linearly between the track ends by count / 30. With left
        // 0, right 300 and count 15, the step is 10 and the label sits at 150, halfway.
        float offS = ((m_rightPosX - m_leftPosX) / 30) * ConfigManager.m_UserData.m_nRobotCount + m_leftPosX;
        m_pbplayerTxt.SetWorldPosition(offS, m_pPosY);
        // The marker uses the second pair of ends with the same fraction, so the label and the
        // marker move in step.
        float offS2 = ((m_rightPosX2 - m_leftPosX2) / 30) * ConfigManager.m_UserData.m_nRobotCount + m_leftPosX2;

        m_robotRed.SetWorldPosition(offS2,m_pPrPosY);

        // The progress bar shows the rounded percent, not the rounded count, so it can sit
        // slightly off the label.
        m_pbplayerPro.SetValue(value / 100.0f);

        m_musicNum.SetText(ConfigManager.m_UserData.m_nMusicVolume.ToString());
        // Volumes use 100 steps. With left 0, right 200 and volume 25, the label goes to 2 * 25 =
        // 50.
        offS = ((m_rightPosX - m_leftPosX) / 100) * ConfigManager.m_UserData.m_nMusicVolume + m_leftPosX;
        m_musicNum.SetWorldPosition(offS, m_mPosY);
        offS2 = ((m_rightPosX2 - m_leftPosX2) / 100) * ConfigManager.m_UserData.m_nMusicVolume + m_leftPosX2;

        m_musicRed.SetWorldPosition(offS2, m_mMrPosY);

        m_audioNum.SetText(ConfigManager.m_UserData.m_nAudioVolume.ToString());

        offS = ((m_rightPosX - m_leftPosX) / 100) * ConfigManager.m_UserData.m_nAudioVolume + m_leftPosX;
        m_audioNum.SetWorldPosition(offS, m_aPosY);
        offS2 = ((m_rightPosX2 - m_leftPosX2) / 100) * ConfigManager.m_UserData.m_nAudioVolume + m_leftPosX2;

        m_audioRed.SetWorldPosition(offS2, m_aArPosY);

        m_musicPro.SetValue(ConfigManager.m_UserData.m_nMusicVolume / 100.0f);
        m_audioPro.SetValue(ConfigManager.m_UserData.m_nAudioVolume / 100.0f);                
        // Called on every frame, so the audio follows the sliders without waiting for the panel to
        // close.
        AudioManager.UpdateMusicParameter();

        // A number and its marker show only while their slider is being dragged, and hide again
        // when it is released.
        if (m_musicSlider.m_bMoving)
        {
            m_musicRed.SetVisible(true);
            m_musicNum.SetVisible(true);
        }
        else
        {
            m_musicRed.SetVisible(false);
            m_musicNum.SetVisible(false);
        }
        if (m_audioSlider.m_bMoving)
        {
            m_audioRed.SetVisible(true);
            m_audioNum.SetVisible(true);
        }
        else
        {
            m_audioRed.SetVisible(false);
            m_audioNum.SetVisible(false);
        }
        if (m_pbplayerSlider.m_bMoving)
        {
            m_robotRed.SetVisible(true);
            m_pbplayerTxt.SetVisible(true);
        }
        else
        {
            m_robotRed.SetVisible(false);
            m_pbplayerTxt.SetVisible(false);
        }
    }

    /// <summary>
    /// Index 0 to 3 maps to 10, 25, 45 and 60 fps in both OnSetFps and UpdateFpsUI.
    /// </summary>
    UIImage[] m_fpsLv = new UIImage[4];
    /// <summary>
    /// The pending frame rate. InitUI overwrites it with the stored rate, so 40 only holds before
    /// that.
    /// </summary>
    int m_newFps = 40;

    /// <summary>
    /// Maps an option index to a rate; an unmatched index keeps 10. Rates of 10 and 25 are applied
    /// at once. 60 always asks for confirmation. 45 asks unless the stored rate is 60, so stepping
    /// down from 60 to 45 applies directly.
    /// </summary>
    void OnSetFps(int type)
    {
        int hz = 10;
        switch (type)
        {
            case 0:
                hz = 10;
                break;
            case 1:
                hz = 25;
                break;
            case 2:
                hz = 45;
                break;
            case 3:
                hz = 60;
                break;
        }
        // A tap on the rate already pending does nothing. This includes a rate waiting on an open
        // confirmation box.
        if(m_newFps == hz)
        {
            return;
        }
        m_newFps = hz;
        // Trace: with 60 stored, tapping 45 skips the box and calls SetFps(45). With 25 stored,
        // tapping 45 sets m_newFps to 45 and opens the box.
        if (hz == 45)
        {
            if (ConfigManager.m_UserData.m_nFPS != 60)
            {
                m_newFps = 45;
                string str = StringManager.GetString("ADDFPS_TIPS");
                string[] btns = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(str, btns, OnMessageBox);
                return;
            }
        }
        else if (hz == 60)
        {
            m_newFps = 60;
            string str = StringManager.GetString("ADDFPS_TIPS");
            string[] btns = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(str, btns, OnMessageBox);
            return;
        }
        SetFps(hz);
    }

    /// <summary>
    /// Index 0 matches "OK", the first entry of the button array built in OnSetFps. Any other index
    /// resets the pending rate to the stored one, so a later tap on the same option asks again.
    /// </summary>
    void OnMessageBox(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            SetFps(m_newFps);
        }
        else//取消，要还原
        {
            m_newFps = ConfigManager.m_UserData.m_nFPS;
        }
    }

    /// <summary>
    /// The rate is stored before UpdateFpsUI and ApplyFrameRate are called, and both of them work
    /// from the stored value.
    /// </summary>
    void SetFps(int newFps)
    {
        ConfigManager.m_UserData.m_nFPS = newFps;
        UpdateFpsUI();
        ConfigManager.ApplyFrameRate();
    }

    /// <summary>
    /// Loads "set_gou" into the image that matches the stored rate and "set_kuang" into the other
    /// three. Any rate outside the four choices is shown as the first option.
    /// </summary>
    void UpdateFpsUI()
    {
        switch (ConfigManager.m_UserData.m_nFPS)
        {
            case 10:
                m_fpsLv[0].Load("set_gou");
                m_fpsLv[1].Load("set_kuang");
                m_fpsLv[2].Load("set_kuang");
                m_fpsLv[3].Load("set_kuang");
                break;
            case 25:
                m_fpsLv[0].Load("set_kuang");
                m_fpsLv[1].Load("set_gou");
                m_fpsLv[2].Load("set_kuang");
                m_fpsLv[3].Load("set_kuang");
                break;
            case 45:
                m_fpsLv[0].Load("set_kuang");
                m_fpsLv[1].Load("set_kuang");
                m_fpsLv[2].Load("set_gou");
                m_fpsLv[3].Load("set_kuang");
                break;
            case 60:
                m_fpsLv[0].Load("set_kuang");
                m_fpsLv[1].Load("set_kuang");
                m_fpsLv[2].Load("set_kuang");
                m_fpsLv[3].Load("set_gou");
                break;
            default:
                m_fpsLv[0].Load("set_gou");
                m_fpsLv[1].Load("set_kuang");
                m_fpsLv[2].Load("set_kuang");
                m_fpsLv[3].Load("set_kuang");
                break;
        }
    }

    /// <summary>
    /// Copies user data into the widgets. The player slider is count / 30, so a count of 15 puts it
    /// at 0.5.
    /// </summary>
    void InitUI()
    {
        m_nPreRobotCount = ConfigManager.m_UserData.m_nRobotCount;
        m_musicSlider.SetValue(ConfigManager.m_UserData.m_nMusicVolume / 100.0f);
        m_audioSlider.SetValue(ConfigManager.m_UserData.m_nAudioVolume / 100.0f);
        float value = ConfigManager.m_UserData.m_nRobotCount / (float)30;
        m_pbplayerSlider.SetValue(value);
        m_pbplayerPro.SetValue(value);
        m_pbplayerTxt.SetText(ConfigManager.m_UserData.m_nRobotCount.ToString());

        // Syncing the pending rate here means OnSetFps's early return works from the real current
        // choice.
        m_newFps = ConfigManager.m_UserData.m_nFPS;
        UpdateFpsUI();

        m_musicPro.SetValue(ConfigManager.m_UserData.m_nMusicVolume / 100.0f);
        m_audioPro.SetValue(ConfigManager.m_UserData.m_nAudioVolume / 100.0f);
        if (ConfigManager.m_UserData.m_bEnableAdvanceEffect)
        {
            m_efcImg.Load("set_gou");
        }
        else
        {
            m_efcImg.Load("set_kuang");
        }

		if (ConfigManager.m_UserData.m_bEnableNPCName)
        {
            m_npcImg.Load("set_gou");
        }
        else
        {
            m_npcImg.Load("set_kuang");
        }

        if (ConfigManager.m_UserData.m_bEnableSkipCG)
        {
            m_skipCGImg.Load("set_gou");
        }
        else
        {
            m_skipCGImg.Load("set_kuang");
        }
        // OnUpdate is registered only after the sliders hold the stored values, so its first pass
        // copies back loaded values rather than defaults.
        RegEvent(EventManager.EventType.Update, OnUpdate);
    }

    /// <summary>
    /// Every change made in the panel is saved here in one write. RobotManager is notified only
    /// when the count differs from the value at open.
    /// </summary>
    void OnClickClose()
    {
        ConfigManager.WriteUserData();
        Close();
        if (m_nPreRobotCount != ConfigManager.m_UserData.m_nRobotCount)
        {
            RobotManager.OnSystemSetRobotVisible((uint)ConfigManager.m_UserData.m_nRobotCount);
        }        
    }

	/// <summary>
	/// With no notice data, a tip shows for 2 seconds. Otherwise the other screens are skipped and
	/// LoginTips is opened with the data.
	/// </summary>
	void OnClickGG()
	{
		if(LoginTipsManager.m_tipsData.Length < 1)
		{
			TipsManage.ShowTips(StringManager.GetString("GONGGAO_NULL"),2f,false);
		}
		else
		{
			GameUIManager.skipExcludeMain(ESkipType.ESkipType_1,false);
			IGameUI<LoginTips>.Instance(true).setTips(LoginTipsManager.m_tipsData);
		}
	}
	
	void OnClickKF()
	{
        if(ModuleManager.GetModuleState(EModule.FaceBookSetCenter))
            PlatformCaller.CallPlatform("OpenURL",StringManager.GetString("FACEBOOK_LINK"));
        else
		    PlatformCaller.CallPlatform("OpenURL",StringManager.GetString("KEFUCENTER_URL"));
    }

    /// <summary>
    /// Calls LoginManager.ShowLogin(true).
    /// </summary>
    void OnClickZX()
    {
        LoginManager.ShowLogin(true);
    }

    /// <summary>
    /// The toggle and its image change together. The value reaches disk only through WriteUserData
    /// in OnClickClose.
    /// </summary>
    void OnClickEffect()
    {
        ConfigManager.m_UserData.m_bEnableAdvanceEffect = !ConfigManager.m_UserData.m_bEnableAdvanceEffect;
        if (ConfigManager.m_UserData.m_bEnableAdvanceEffect)
        {
            m_efcImg.Load("set_gou");
        }
        else
        {
            m_efcImg.Load("set_kuang");
        }
    }

    void OnClickNPC()
    {
        ConfigManager.m_UserData.m_bEnableNPCName = !ConfigManager.m_UserData.m_bEnableNPCName;
        if (ConfigManager.m_UserData.m_bEnableNPCName)
        {
            m_npcImg.Load("set_gou");
        }
        else
        {
            m_npcImg.Load("set_kuang");
        }
        // Unlike the other toggles, this one also pushes the new state to NpcManager at once.
        NpcManager.SetNPCNameVisible(ConfigManager.m_UserData.m_bEnableNPCName);
    }
    /// <summary>
    /// Only user data and the image change here; nothing else is notified.
    /// </summary>
    private void OnClickSkipCG()
    {
        ConfigManager.m_UserData.m_bEnableSkipCG = !ConfigManager.m_UserData.m_bEnableSkipCG;
        if (ConfigManager.m_UserData.m_bEnableSkipCG)
		{
            m_skipCGImg.Load("set_gou");
        }
        else
		{
            m_skipCGImg.Load("set_kuang");
        }
    }

    internal static bool IS_FPSLIMIT_OPENED = false;
}
