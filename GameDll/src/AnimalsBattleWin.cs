/*
 * Shows the result panel after an animals battle. OnCreate builds the panel, hides nearly
 * everything, and parks the win effect and its two title images enlarged at screen centre.
 * ShowAnimalsResult stores the server result and starts the animation. OnUpdate counts
 * m_fShowWinTime down: it shrinks the title image, slides the group back to its layout position,
 * then reveals the panel, loads the role model and calls showPanelInfo. showPanelInfo fills the
 * rank rows and sets m_leftTime, which OnUpdate then counts down so SetValueByTime rolls the three
 * numbers up from zero.
 */
using UnityEngine;

internal class AnimalsBattleWin : IGameUI<AnimalsBattleWin>
{
    private UIPanel m_uiPanel = null;
    private UIText m_shangHai = null;
    private UIText m_zhanGong = null;
    private UIText m_junGong = null;
    private UIText[] m_upPaiHang1 = new UIText[4];
    private UIText[] m_upPaiHang2 = new UIText[4];
    private UIText[] m_upPaiHang3 = new UIText[4];
    private UIImage[] m_jianTou = new UIImage[3];
    private UIImage[] m_upPaiHangImage = new UIImage[3];
    private UIObject3D m_objRole = null;
    private UIObject3D m_effectWin = null;
    private UIImage m_ImageTongguan = null;
    private UIImage m_ImageTongguanBG = null;
    private bool m_bStartAnim = false;
    /// <summary>
    /// Countdown in seconds for the intro animation. OnUpdate reads fixed time windows (1.0–0.8 and
    /// 0.1–0) against this starting value of 1.2.
    /// </summary>
    private float m_fShowWinTime = 1.2f;
    /// <summary>
    /// Zero means not yet set. OnUpdate sets it on the first call that is not consumed by the
    /// animation branch, and OnClickExit uses it to ignore exits during the first 1.5 seconds.
    /// </summary>
    private float m_fStartTime = 0.0f;
    private float m_fWinInitScale = 1.5f;
    private Vector2 m_vWinInitPos = Vector2.zero;
    /// <summary>
    /// Computed once at field initialisation from UIManager's screen size. The effect group sits
    /// here at creation and slides from here to its layout position.
    /// </summary>
    private Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth / 2.0f, UIManager.m_fScreenHeight / 2.0f);
    /// <summary>
    /// m_vWinOffSet1 and m_vWinOffSet2 are the layout offsets of the title image and its background
    /// from the effect. Adding them to any effect position keeps all three aligned while they move
    /// together.
    /// </summary>
    private Vector2 m_vWinOffSet1 = Vector2.zero;
    private Vector2 m_vWinOffSet2 = Vector2.zero;
    private SC_MonsterUpRequestPkRet m_resultData = null;
    /// <summary>
    /// Seconds left in the number roll-up. It stays zero until showPanelInfo sets it to 1.
    /// </summary>
    private float m_leftTime = 0f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battleAnimalswin.xml");
        m_uiPanel.m_bEventInRect = true;
        // The space callback routes to OnClickExit, which applies the start-time guard before
        // closing.
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        m_objRole = m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_shangHai = m_uiPanel.GetObject("shanghai_num", UIObject.UIObjectType.Text) as UIText;
        m_zhanGong = m_uiPanel.GetObject("zhangong_num", UIObject.UIObjectType.Text) as UIText;
        m_junGong = m_uiPanel.GetObject("jungong_num", UIObject.UIObjectType.Text) as UIText;

        string str = "";

        for (int i = 0; i < 4; ++i)
        {
            str = "paihang1_" + i;
            m_upPaiHang1[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "paihang2_" + i;
            m_upPaiHang2[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
            str = "paihang3_" + i;
            m_upPaiHang3[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
        }

        for (int i = 0; i < 3; ++i)
        {
            str = "image_jiantou_" + i;
            m_jianTou[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Image) as UIImage;
            str = "PaiHangImage" + i;
            m_upPaiHangImage[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Image) as UIImage;

            m_jianTou[i].SetVisible(false);
            m_upPaiHangImage[i].SetVisible(false);
        }

        m_effectWin = m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D) as UIObject3D;
        // The layout position must be read before the effect is moved to the centre, because the
        // end of the animation returns it here.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image) as UIImage;
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        // Offset of the title image from the effect's layout position. For example, an image at
        // (420, 300) with the effect at (400, 280) gives (20, 20).
        m_vWinOffSet1.x = m_vWinOffSet1.x - m_vWinInitPos.x;
        m_vWinOffSet1.y = m_vWinOffSet1.y - m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image) as UIImage;
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x = m_vWinOffSet2.x - m_vWinInitPos.x;
        m_vWinOffSet2.y = m_vWinOffSet2.y - m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

        // Hides every object except the effect and the title background. The title image itself is
        // made visible again once the countdown drops below 1.0.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
        {
            UIObject uiObj = m_uiPanel.m_ObjectCollection.m_ListObject[i];

            if (uiObj.m_strName == "cbeffect" || uiObj.m_strName == "tongguan_bg")
                continue;

            uiObj.SetVisible(false);
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    override internal void OnUpdate()
    {
        if (m_bStartAnim)
        {
            // Every frame inside this block returns early, so the roll-up and the start-time logic
            // below do not run until the countdown is used up.
            if (m_fShowWinTime > 0.0f)
            {
                m_fShowWinTime -= Time.deltaTime;

                float fScale = 1.0f;
                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
                {
                    // Maps the countdown window 1.0 to 0.8 onto a shrinking scale. At 1.0 the
                    // scale is 5·0.5+1.5 = 4.0, at 0.9 it is 2.75, and at 0.8 it reaches
                    // m_fWinInitScale 1.5.
                    fScale = 5.0f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(fScale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
                {
                    // The lerp factor 1 − t/0.2 starts at 0.5 when t = 0.1, so the slide begins
                    // halfway. For example, at t = 0.05 the factor is 0.75, the scale is lerp(1.5,
                    // 1, 0.75) = 1.125 and the mask alpha is 0.9.
                    Vector2 vPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1.0f - m_fShowWinTime / 0.2f);
                    fScale = Mathf.Lerp(m_fWinInitScale, 1.0f, 1.0f - m_fShowWinTime / 0.2f);
                    m_effectWin.SetWorldPosition(vPos.x, vPos.y);
                    m_effectWin.SetScale(fScale);

                    m_ImageTongguan.SetWorldPosition(vPos.x + m_vWinOffSet1.x, vPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(fScale);

                    m_ImageTongguanBG.SetWorldPosition(vPos.x + m_vWinOffSet2.x, vPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(fScale);

                    m_uiPanel.m_MaskColor.a = fScale * 0.8f;

                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0.0f)
                {
                    // Reveals everything except the arrows and rank images, because showPanelInfo
                    // turns on only the ones that match the rank changes.
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
                    {
                        UIObject uiObj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if (uiObj.m_strName.Contains("image_jiantou_") ||
                            uiObj.m_strName.Contains("PaiHangImage"))
                            continue;
                        
                        uiObj.SetVisible(true);
                    }

                    // Snaps the group to its exact layout position and scale 1, since the last
                    // partial frame may not have reached a lerp factor of 1.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1.0f);

                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1.0f);

                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1.0f);

                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // Loads the model from the current role object's render data, then applies an
                    // equip effect derived from the role's level and id.
                    m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true, 0);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
                    // The win animation name is set only when a render instance exists after
                    // loading.
                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }
                    showPanelInfo();
                }
                return;
            }
        }

        if (m_fStartTime == 0.0f)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }

        if (m_leftTime > 0.0f)
        {
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;

            if (m_leftTime <= 0.0f)
            {
                m_leftTime = 0.0f;
            }

            SetValueByTime(m_leftTime);
        }
    }

    void OnClickExit()
    {
        // Ignores the exit until the start time is recorded and more than 1.5 seconds have passed
        // since then.
        if (m_fStartTime <= 0.0f || (GameRoot.m_fTimeSinceGameStart - m_fStartTime) <= 1.5f)
        {
            return;
        }

        BattleManager.Stop();
        Close(false);
    }

    void showPanelInfo()
    {
        string gxLabel = "";
        string gxOldRank = "";
        string gxBlank = "";
        string gxNewRank = "";
        bool bShow1 = false;
        // The ranks are unsigned, so <= 0u means exactly zero. Zero before and after shows
        // nothing. Zero before and nonzero after shows a localized string in place of the old
        // rank. Two different nonzero ranks show both numbers, and an unchanged rank shows
        // nothing.
        if (m_resultData.oldGXrank <= 0u && m_resultData.newGXrank == 0u)
        {

        }
        else if (m_resultData.oldGXrank <= 0u && m_resultData.newGXrank != 0u)
        {
            bShow1 = true;
            gxLabel = StringManager.GetString("ANIMATIONISCOMMING_TIPS8");
            gxOldRank = StringManager.GetString("HALLOFFAME_7");
            gxBlank = "";
            gxNewRank = m_resultData.newGXrank.ToString();
        }
        else if (m_resultData.oldGXrank != m_resultData.newGXrank)
        {
            bShow1 = true;
            gxLabel = StringManager.GetString("ANIMATIONISCOMMING_TIPS8");
            gxOldRank = m_resultData.oldGXrank.ToString();
            gxBlank = "";
            gxNewRank = m_resultData.newGXrank.ToString();
        }
        else
        {

        }

        string shLabel = "";
        string shOldRank = "";
        string shBlank = "";
        string shNewRank = "";
        bool bShow2 = false;
        if (m_resultData.oldSHrank <= 0u && m_resultData.newSHrank == 0u)
        {

        }
        else if (m_resultData.oldSHrank <= 0u && m_resultData.newSHrank != 0u)
        {
            bShow2 = true;
            shLabel = StringManager.GetString("ANIMATIONISCOMMING_TIPS4");
            shOldRank = StringManager.GetString("HALLOFFAME_7");
            shBlank = "";
            shNewRank = m_resultData.newSHrank.ToString();
        }
        else if (m_resultData.oldSHrank != m_resultData.newSHrank)
        {
            bShow2 = true;
            shLabel = StringManager.GetString("ANIMATIONISCOMMING_TIPS4");
            shOldRank = m_resultData.oldSHrank.ToString();
            shBlank = "";
            shNewRank = m_resultData.newSHrank.ToString();
        }
        else
        {

        }

        // When both ranks changed, they fill rows 2 and 3 with arrows and images 0 and 2. When
        // only one changed, it goes in row 1 with arrow and image 1, and the image loaded there
        // depends on which rank it was.
        if (bShow1 && bShow2)
        {
            m_upPaiHang2[0].SetText(gxLabel);
            m_upPaiHang2[1].SetText(gxOldRank);
            m_upPaiHang2[2].SetText(gxBlank);
            m_upPaiHang2[3].SetText(gxNewRank);

            m_upPaiHang3[0].SetText(shLabel);
            m_upPaiHang3[1].SetText(shOldRank);
            m_upPaiHang3[2].SetText(shBlank);
            m_upPaiHang3[3].SetText(shNewRank);

            m_jianTou[0].SetVisible(true);
            m_jianTou[2].SetVisible(true);
            m_upPaiHangImage[0].SetVisible(true);
            m_upPaiHangImage[2].SetVisible(true);
        }
        else
        {
            if (bShow1)
            {
                m_upPaiHang1[0].SetText(gxLabel);
                m_upPaiHang1[1].SetText(gxOldRank);
                m_upPaiHang1[2].SetText(gxBlank);
                m_upPaiHang1[3].SetText(gxNewRank);

                m_jianTou[1].SetVisible(true);
                m_upPaiHangImage[1].SetVisible(true);
                m_upPaiHangImage[1].Load("new_end_gxts", false);
            }
            else if (bShow2)
            {
                m_upPaiHang1[0].SetText(shLabel);
                m_upPaiHang1[1].SetText(shOldRank);
                m_upPaiHang1[2].SetText(shBlank);
                m_upPaiHang1[3].SetText(shNewRank);

                m_jianTou[1].SetVisible(true);
                m_upPaiHangImage[1].SetVisible(true);
                m_upPaiHangImage[1].Load("new_end_shts", false);
            }
        }

        // Starts a one-second roll-up. OnUpdate decrements this value each frame and calls
        // SetValueByTime until it reaches zero.
        m_leftTime = 1.0f;
    }

    /// <summary>
    /// Nothing animates until this is called, because OnUpdate checks m_bStartAnim. m_resultData
    /// must not be null, since showPanelInfo and SetValueByTime read it without checks.
    /// </summary>
    internal void ShowAnimalsResult(SC_MonsterUpRequestPkRet resultData)
    {
        m_resultData = resultData;

        m_bStartAnim = true;
    }

    private void SetValueByTime(float time)
    {
        // Converts the remaining time into the fraction already shown. For example, time 0.25
        // gives x = 0.75, so a hurthp of 5000 displays as 3750. OnUpdate clamps time to zero, so
        // the last call shows the full values.
        float x = (1 - time) / 1.0f;
        uint hurthp = (uint)(m_resultData.hurthp * x);
        uint getzg = (uint)(m_resultData.getzg * x);
        uint getgx = (uint)(m_resultData.getgx * x);

        m_shangHai.SetText(GameCommon.changeWan(hurthp, 100u));
        m_zhanGong.SetText(GameCommon.changeWan(getzg, 100u));
        m_junGong.SetText(GameCommon.changeWan(getgx, 100u));
    }
}
