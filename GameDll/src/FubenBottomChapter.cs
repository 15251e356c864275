/*
 * Runs the bottom bar that picks between normal, hard and very-hard chapter sets. Hard and
 * very-hard each have a live button and a greyed one, and the greyed one only shows a limit tip. A
 * click on a live button calls SetButtonState to mark that choice, plays an effect and stores a
 * pending switch type with a time one second ahead. OnUpdate hands that type to
 * FubenMain.ShowChapter once the time has passed, then clears it. Red points beside the live
 * buttons are shifted whenever a button changes state.
 */
using UnityEngine;


class FubenBottomChapter : IGameUI<FubenBottomChapter>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Game time after which OnUpdate performs the pending switch; it is only read while
    /// m_SwitchType is not NodeNone.
    /// </summary>
    private float m_fSwitchTime = 0.0f;
    /// <summary>
    /// Pending chapter type; NodeNone means no switch is waiting.
    /// </summary>
    private Duplicate.NodeType m_SwitchType = Duplicate.NodeType.NodeNone;

    private UIButton m_ButtonNormal;
    private UIButton m_ButtonHard;
    private UIButton m_ButtonVeryHard;
    private UIButton m_ButtonHardDisable;
    private UIButton m_ButtonVeryHardDisable;

    /// <summary>
    /// Kept from SetObjectVisible so UpdateButtonRedPoint can move them later.
    /// </summary>
    private UIObject m_RedJuqing;
    private UIObject m_RedKunnan;
    private UIObject m_RedTiaozhan;

    protected override void OnCreate()
    {
        // module
        m_uiPanel = UIManager.CreatePanel("ui/instance_entry_bottom_chapter.xml");
        m_uiPanel.m_bEventInRect = false;

        // button
        m_ButtonNormal = (UIButton)m_uiPanel.SetCallBack("instance_juqing", OnButtonHardLevelNormal);
        m_ButtonHard = (UIButton)m_uiPanel.GetObject("instance_kunnan", UIObject.UIObjectType.Button);
        // Wrapped in a parameterless delegate because OnButtonHardLevelHard has an optional
        // parameter, so it cannot be assigned as a method group; the call passes showEffect false,
        // so the effect plays.
        m_ButtonHard.m_pCallBack = delegate()
        {
             OnButtonHardLevelHard();
        };
        m_ButtonVeryHard = (UIButton)m_uiPanel.SetCallBack("instance_tiaozhan", OnButtonHardLevelVeryHard);
        m_ButtonHardDisable = (UIButton)m_uiPanel.SetCallBack("instance_kunnan_huise", OnButtonHardLevelHardDisable);
        m_ButtonVeryHardDisable = (UIButton)m_uiPanel.SetCallBack("instance_tiaozhan_huise", OnButtonHardLevelVeryHardDisable);

        // Each difficulty shows exactly one of its live or greyed buttons; the unlock state is
        // only read here at creation.
        var bEnabledHard = RoleDuplicate.ChapterEnabled(Duplicate.NodeType.ChapterHard);
        var bEnabledVeryHard = RoleDuplicate.ChapterEnabled(Duplicate.NodeType.ChapterTiaozhan);
        m_ButtonHardDisable.SetVisible(!bEnabledHard);
        m_ButtonHard.SetVisible(bEnabledHard);
        m_ButtonVeryHardDisable.SetVisible(!bEnabledVeryHard);
        m_ButtonVeryHard.SetVisible(bEnabledVeryHard);

        m_RedJuqing = m_uiPanel.SetObjectVisible("redpoint_juqing", RoleDuplicate.RedPointNormalChapter());
        m_RedKunnan = m_uiPanel.SetObjectVisible("redpoint_kunnan", RoleDuplicate.RedPointHardChapter());
        m_RedTiaozhan = m_uiPanel.SetObjectVisible("redpoint_tiaozhan", RoleDuplicate.RedPointVeryHardChapter());

        // Masks, counter backgrounds and the intro start hidden; SetButtonState shows the ones for
        // the chosen type.
        m_uiPanel.SetObjectVisible("instance_zhezhao_juqing", false);
        m_uiPanel.SetObjectVisible("instance_zhezhao_kunnan", false);
        m_uiPanel.SetObjectVisible("instance_zhezhao_tiaozhan", false);
        m_uiPanel.SetObjectVisible("instance_cishubg0", false);
        m_uiPanel.SetObjectVisible("instance_cishubg1", false);
        m_uiPanel.SetObjectVisible("zhuanjijieshao", false);

        // Only the three live buttons report state changes; the greyed ones have no red point.
        m_ButtonNormal.m_pChangeStateCallBack = OnRedPointStateChanged;
        m_ButtonHard.m_pChangeStateCallBack = OnRedPointStateChanged;
        m_ButtonVeryHard.m_pChangeStateCallBack = OnRedPointStateChanged;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Refreshes red point visibility only; positions are left to OnRedPointStateChanged.
    /// </summary>
    internal void checkRedPoint()
    {
        m_uiPanel.SetObjectVisible("redpoint_juqing", RoleDuplicate.RedPointNormalChapter());
        m_uiPanel.SetObjectVisible("redpoint_kunnan", RoleDuplicate.RedPointHardChapter());
        m_uiPanel.SetObjectVisible("redpoint_tiaozhan", RoleDuplicate.RedPointVeryHardChapter());
    }

    internal override void OnUpdate()
    {
        // Fires on the first frame after the one-second delay. Clearing the type afterwards makes
        // it fire once, and lets a later click on the same button schedule a new switch. The guide
        // checks run only on that frame, each needing an exact role level and the guide to exist.
        if (m_SwitchType != Duplicate.NodeType.NodeNone &&
            m_fSwitchTime < GameRoot.m_fTimeSinceGameStart)
        {
            // switch level to target cnt : chapter
            IGameUI<FubenMain>.Instance(true).ShowChapter(m_SwitchType, -1);
            m_SwitchType = Duplicate.NodeType.NodeNone;
            if (RoleInfo.m_uLevel == 28)
            {
                if (GuideManager.GuideExist(46))
                    GuideManager.StartGuide("tiaozhanfuben03");
            }
            if (RoleInfo.m_uLevel == 50)
            {
                if (GuideManager.GuideExist(47))
                    GuideManager.StartGuide("kunnanfuben03");
            }
        }
    }

    void OnRedPointStateChanged()
    {
        UpdateButtonRedPoint(m_ButtonNormal, m_RedJuqing);
        UpdateButtonRedPoint(m_ButtonHard, m_RedKunnan);
        UpdateButtonRedPoint(m_ButtonVeryHard, m_RedTiaozhan);
    }

    /// <summary>
    /// Red point goes to its initial position while the button is normal, else 12 right and 24 up.
    /// Example: init (100, 50) with the button not normal gives (112, 26). SetPosition is skipped
    /// when the rect already matches, so repeated callbacks do nothing.
    /// </summary>
    void UpdateButtonRedPoint(UIButton btn, UIObject red)
    {
        var px = red.m_fInitX;
        var py = red.m_fInitY;

        if (btn.m_nState != UIButton.UIButtonState.BUTTON_STATE_NORMAL)
        {
            px += 12.0f;
            py -= 24.0f;
        }

        if (px != red.m_Rect.m_fLeft || py != red.m_Rect.m_fTop)
        {
            red.SetPosition(px, py);
        }
    }

    /// <summary>
    /// The chosen type's button is set disabled and the other two normal, and only its mask is
    /// shown. The very-hard tip text and both counter backgrounds are visible only for
    /// ChapterTiaozhan.
    /// </summary>
    internal void SetButtonState(Duplicate.NodeType curType)
    {
        m_ButtonNormal.SetState(curType == Duplicate.NodeType.ChapterNormal ?
            UIButton.UIButtonState.BUTTON_STATE_DISABLE : UIButton.UIButtonState.BUTTON_STATE_NORMAL);
        m_ButtonHard.SetState(curType == Duplicate.NodeType.ChapterHard ?
            UIButton.UIButtonState.BUTTON_STATE_DISABLE : UIButton.UIButtonState.BUTTON_STATE_NORMAL);
        m_ButtonVeryHard.SetState(curType == Duplicate.NodeType.ChapterTiaozhan ?
            UIButton.UIButtonState.BUTTON_STATE_DISABLE : UIButton.UIButtonState.BUTTON_STATE_NORMAL);

        m_uiPanel.SetObjectVisible("instance_zhezhao_juqing", curType == Duplicate.NodeType.ChapterNormal);
        m_uiPanel.SetObjectVisible("instance_zhezhao_kunnan", curType == Duplicate.NodeType.ChapterHard);
        m_uiPanel.SetObjectVisible("instance_zhezhao_tiaozhan", curType == Duplicate.NodeType.ChapterTiaozhan);

        m_uiPanel.SetObjectVisible("text_tztitletiptz", curType == Duplicate.NodeType.ChapterTiaozhan);
        m_uiPanel.SetObjectVisible("instance_cishubg0", curType == Duplicate.NodeType.ChapterTiaozhan);
        m_uiPanel.SetObjectVisible("instance_cishubg1", curType == Duplicate.NodeType.ChapterTiaozhan);


        if (curType == Duplicate.NodeType.ChapterTiaozhan)
        {
            var time = DuplicateTime.GetTime(curType);
            if (time != null)
            {
                // Remaining attempts are the allowance for this VIP level minus the used count,
                // e.g. 5 allowed and 2 used shows 3. If GetTime returns null, the text stays
                // visible with whatever it held before.
                var value = DuplicateTime.GetValue(time.m_uStartCount, RoleInfo.m_uVipLevel);
                var tiaozhanText = (UIText)m_uiPanel.GetObject("text_tztitletiptz", UIObject.UIObjectType.Text);
                tiaozhanText.SetText(string.Format(StringManager.GetString("DUP_TZTITLETIPS"), value - RoleDuplicate.m_TiaozhanTime.m_UsedCountLimit));
            }
        }
    }

    void OnButtonHardLevelNormal()
    {
        // Skipped when this type is already pending; clicking another button within the second
        // replaces the pending type and restarts the one-second delay.
        if (m_SwitchType != Duplicate.NodeType.ChapterNormal)
        {
            m_SwitchType = Duplicate.NodeType.ChapterNormal;
            m_fSwitchTime = GameRoot.m_fTimeSinceGameStart + 1.0f;

            UIEffectManager.AddEffect(40, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, 0.0f, false);
            SetButtonState(m_SwitchType);
        }
    }

    /// <summary>
    /// The guide is closed before the pending check, so it closes even on a repeated click. Passing
    /// showEffect true suppresses the effect.
    /// </summary>
    internal void OnButtonHardLevelHard(bool showEffect = false)
    {
        if (GuideManager.IsCurrentGuide("kunnanfuben02"))
            GuideManager.CloseGuide("kunnanfuben02");
        if (m_SwitchType != Duplicate.NodeType.ChapterHard)
        {
            m_SwitchType = Duplicate.NodeType.ChapterHard;
            m_fSwitchTime = GameRoot.m_fTimeSinceGameStart + 1.0f;

            SetButtonState(m_SwitchType);
            if (!showEffect)
            {
                UIEffectManager.AddEffect(42, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, 0.0f, false);
            }
        }
    }

    void OnButtonHardLevelVeryHard()
    {
        // Same flow as the hard handler, without an option to skip the effect.
        if (GuideManager.IsCurrentGuide("tiaozhanfuben02"))
        {
            GuideManager.CloseGuide("tiaozhanfuben02");
        }
        if (m_SwitchType != Duplicate.NodeType.ChapterTiaozhan)
        {
            m_SwitchType = Duplicate.NodeType.ChapterTiaozhan;
            m_fSwitchTime = GameRoot.m_fTimeSinceGameStart + 1.0f;

            SetButtonState(m_SwitchType);
            UIEffectManager.AddEffect(41, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, 0.0f, false);
        }
    }

    /// <summary>
    /// Greyed buttons never switch; they only explain the limit.
    /// </summary>
    void OnButtonHardLevelHardDisable()
    {
        TipsManage.ShowTips(StringManager.GetString("DUP_HARDLEVEL_LIMIT"));
    }

    void OnButtonHardLevelVeryHardDisable()
    {
        TipsManage.ShowTips(StringManager.GetString("DUP_VERYHARDLEVEL_LIMIT"));
    }
}
