/*
 * Drives the bottom bar of a chapter's stage screen: a star total and progress bar, three
 * star-threshold reward boxes, and a star that flies from a cleared stage to the next box. SetInfo
 * loads the chapter from RoleDuplicate. While RoleDuplicate.m_moveStarNum is non-zero, it shows
 * the counts from before those stars arrived. Each OnUpdate call advances moveStar by one frame:
 * the star flies along a curve, and on landing moveStar clears the shared pending count, animates
 * the bar, pulses the star text for 15 frames and then reveals boxes whose threshold was just
 * crossed. UpdateState and OnButtonBox reuse the thresholds that SetInfo stores.
 */
using UnityEngine;
internal class FubenStageBottom : IGameUI<FubenStageBottom>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Exactly three boxes; SetInfo hides the whole box area unless the chapter defines exactly
    /// three star rewards.
    /// </summary>
    private ChapterBox[] m_ChapterBox = new ChapterBox[3];
    private class ChapterBox
    {
        /// <summary>
        /// Star threshold for this box, copied from the chapter's star reward list by SetInfo and
        /// zero until then.
        /// </summary>
        internal uint m_uStar;
        internal UIButton m_ButtonOpened;
        internal UIButton m_ButtonGet;
        internal UIText m_TextStarCount;
        internal UIObject3D m_Effect;
    }

    private UIObject3D[] m_EffectBox = new UIObject3D[3];
    private Duplicate.Stage m_Config = null;
    private UIProgress m_Progress;
    private UIText m_StarText;
    private UIText m_StarBaseText;
    private UIObject m_movestars = null;
    private float m_addTime = 0;

    private float m_moveTotleTime = 10;    //移动总时间
    private float m_speedTime = 0; //加速度时间
    private float m_ProgressAddTime = 1;   //增速时间
    private RoleDuplicate.ChapterInfo m_Chapter;

    private bool m_getStarTxtBool = false;
    private float m_txtAddTime = 0;
    /// <summary>
    /// Distance the flying star covers per update along the straight line from start to target, so
    /// flight length in updates is that distance divided by this value.
    /// </summary>
    private float m_speed = 10;
    /// <summary>
    /// Snapshot of RoleDuplicate.m_moveStarNum taken in SetInfo, kept because moveStar clears the
    /// shared value on landing but still needs the count afterwards.
    /// </summary>
    private uint m_moveStarCount = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/instance_entry_bottom_stage.xml");

        m_uiPanel.m_bEventInRect = false;

        for (int i = 0; i < m_ChapterBox.Length; i++)
        {
            m_ChapterBox[i] = new ChapterBox();

            // Control names are numbered from 1, so i = 0 uses "box1", "boxk1", "text_shuliang1"
            // and "boxEffect1". All three clickable parts route to OnButtonBox, which tells them
            // apart by sender.
            m_ChapterBox[i].m_ButtonGet = (UIButton)(m_uiPanel.SetCallBack("box" + ((uint)(i + 1)), OnButtonBox, UIObject.UIObjectType.TypeMax, null));

            m_ChapterBox[i].m_ButtonOpened = (UIButton)(m_uiPanel.SetCallBack("boxk" + ((uint)(i + 1)), OnButtonBox, UIObject.UIObjectType.TypeMax, null));

            m_ChapterBox[i].m_TextStarCount = (UIText)m_uiPanel.GetObject("text_shuliang" + ((uint)(i + 1)), UIObject.UIObjectType.Text);

            m_ChapterBox[i].m_Effect = (UIObject3D)m_uiPanel.GetObject("boxEffect" + ((uint)(i + 1)), UIObject.UIObjectType.Object3D);

            m_ChapterBox[i].m_Effect.LoadUIEffect(78 + (uint)i, 0);

            m_ChapterBox[i].m_Effect.m_pCallBack = delegate() { OnButtonBox(); };
        }

        m_Progress = (UIProgress)m_uiPanel.GetObject("star_progress", UIObject.UIObjectType.Progress);

        m_StarText = (UIText)m_uiPanel.GetObject("starcount", UIObject.UIObjectType.Text);

        m_StarBaseText = (UIText)m_uiPanel.GetObject("starcountBase", UIObject.UIObjectType.Text);

        // Packets for this id go to OnGetRank, which hands them to the FubenRank window.
        Register(1549, OnGetRank);

        UIObject3D temp = (UIObject3D)m_uiPanel.GetObject("movestars", UIObject.UIObjectType.Object3D);

        temp.LoadUIEffect(178, 0);

        m_movestars = temp;

        m_movestars.SetVisible(false);
        m_addTime = m_moveTotleTime;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        moveStar();
        if (m_Chapter == null)
        {
            return;
        }
    }

    private void moveStar()
    {
        if (m_getStarTxtBool)
        {
            // Counted in updates, not seconds: the text scale grows as 1 + t/15, from about 1.07
            // to 2, and on the sixteenth update it snaps back to 1.
            m_txtAddTime++;
            if (m_txtAddTime > 15)
            {
                m_getStarTxtBool = false;
                m_StarText.SetFontScale(1);
                for (int i = 0; i < m_ChapterBox.Length; i++)
                {
                    // Selects boxes whose threshold lies in the just-added range: with 12 stars
                    // received and 3 moved, a threshold of 10 qualifies (9 < 10 <= 12), while 5
                    // and 15 do not.
                    if (m_Chapter.m_ReceivedStar - m_moveStarCount < m_ChapterBox[i].m_uStar && m_Chapter.m_ReceivedStar >= m_ChapterBox[i].m_uStar)
                    {
                        m_ChapterBox[i].m_ButtonOpened.SetVisible(m_Chapter.m_bBoxOpened[i]);
                        m_ChapterBox[i].m_Effect.SetVisible(!m_Chapter.m_bBoxOpened[i]);

                        if (!m_Chapter.m_bBoxOpened[i])
                        {
                            m_ChapterBox[i].m_ButtonGet.SetVisible(false);
                        }
                        if (m_Chapter.m_ReceivedStar < m_ChapterBox[i].m_uStar)
                        {
                            m_ChapterBox[i].m_Effect.SetVisible(false);
                        }
                    }
                }
                m_moveStarCount = 0;
                return;
            }
            else
            {
                m_StarText.SetFontScale(m_txtAddTime / 15 + 1);
                uint num = Duplicate.GetChapterChildCount(m_Chapter.m_Chapter) * 3;
                m_StarText.SetText(m_Chapter.m_ReceivedStar.ToString());
            }
        }

        // There is nothing to fly while the shared pending count is zero; the text phase above
        // still runs on its own flag.
        if (RoleDuplicate.m_moveStarNum == 0)
        {
            return;
        }
        if (m_Chapter == null || m_Chapter.m_Chapter.m_ListStarReward.Count < m_ChapterBox.Length)
        {
            return;
        }
        m_movestars.SetVisible(true);

        m_speedTime++;
        // The start point is the stage's UI position shifted by the FubenStage panel origin, then
        // made relative to this panel by subtracting this panel's origin.
        float FromX = RoleDuplicate.m_moveStarStageInfo.m_Stage.m_vUI.x + IGameUI<FubenStage>.Instance(false).m_uiPanel.m_fX;
        float FromY = RoleDuplicate.m_moveStarStageInfo.m_Stage.m_vUI.y + IGameUI<FubenStage>.Instance(false).m_uiPanel.m_fY;

        FromX = FromX - IGameUI<FubenStageBottom>.Instance(false).m_uiPanel.m_fX;
        FromY = FromY - IGameUI<FubenStageBottom>.Instance(false).m_uiPanel.m_fY;
        Vector2 from = new Vector2();
        from.x = FromX;
        from.y = FromY;

        uint StarsCount = m_Chapter.m_ReceivedStar - RoleDuplicate.m_moveStarNum;
        int iCount = 0;
        // Targets the first box whose threshold exceeds the pre-flight star count. Thresholds 5,
        // 10 and 15 with 12 received and 3 moving give 9, so index 1; if every threshold is
        // already reached, iCount stays 0.
        for (int i = 0; i < m_ChapterBox.Length; i++)
        {
            uint star = m_Chapter.m_Chapter.m_ListStarReward[i].m_uStar;
            if (StarsCount < star)
            {
                iCount = i;
                break;
            }
        }

        float toX = m_ChapterBox[iCount].m_ButtonGet.m_Rect.m_fLeft;
        float toY = m_ChapterBox[iCount].m_ButtonGet.m_Rect.m_fTop;
        Vector2 vTo = new Vector2();
        vTo.x = toX;
        vTo.y = toY;
        Vector2 center = new Vector2();
        // Control point of the curve: x is mirrored half the horizontal gap beyond the start and y
        // is midway, so the star bows outward before heading to the target.
        center.x = from.x + (float)(from.x - vTo.x) / 2;
        center.y = (from.y - (float)(from.y - vTo.y) / 2);
        double sx = from.x - vTo.x;
        double sy = from.y - vTo.y;
        double jiaodu = 0;
        double sin = 0;
        double cos = 0;
        sx = Mathf.Abs((float)sx);
        // Because sin(π − a) = sin(a), the dx below reduces to straight-line distance over
        // m_speed: sx = 300 and sy = 400 give sin 0.8 and dx = 400 / 8 = 50 updates for a 500-unit
        // path.
        jiaodu = System.Math.PI - System.Math.Atan((double)Mathf.Abs((float)(sy / sx)));

        sin = m_speed * System.Math.Sin(jiaodu);

        cos = m_speed * System.Math.Cos(jiaodu);

        double dx = System.Math.Abs((double)(sy / sin));

        float change = m_speedTime / (float)dx;
        // Quadratic Bézier (1−t)²·start + 2t(1−t)·center + t²·target with t = m_speedTime / dx; t
        // is not clamped, so movement continues until the check below fires.
        float nowX = (1 - change) * (1 - change) * from.x + 2 * change * (1 - change) * center.x + change * change * vTo.x;
        float nowY = (1 - change) * (1 - change) * from.y + 2 * change * (1 - change) * center.y + change * change * vTo.y;

        m_movestars.SetPosition(nowX, nowY);

        // Landing is detected only by y passing the target's top edge. The flight state then
        // resets, the shared pending count is cleared and the text phase starts.
        if (nowY > vTo.y)
        {
            m_movestars.SetVisible(false);
            RoleDuplicate.m_moveStarNum = 0;
            m_speedTime = 0;
            m_txtAddTime = 0;
            m_Progress.m_fAnimTime = m_ProgressAddTime;
            uint num = Duplicate.GetChapterChildCount(m_Chapter.m_Chapter) * 3;
            // The bar animates over m_ProgressAddTime to received / (stage count × 3); for
            // example, 12 stars in a 5-stage chapter give 12 / 15 = 0.8.
            m_Progress.SetValue((float)m_Chapter.m_ReceivedStar / num);
            m_getStarTxtBool = true;
        }
    }

    /// <summary>
    /// Expects SetInfo to have run first, since it reads m_Chapter and the stored m_uStar
    /// thresholds. It applies the same per-box visibility rules as SetInfo, but only when the
    /// chapter ids match.
    /// </summary>
    internal void UpdateState(RoleDuplicate.ChapterInfo info)
    {
        if (m_Chapter.m_Chapter.m_uID == info.m_Chapter.m_uID)
        {
            for (int i = 0; i < m_ChapterBox.Length; i++)
            {
                m_ChapterBox[i].m_ButtonGet.SetVisible(!(info.m_bBoxOpened[i]));
                if (!info.m_bBoxOpened[i] && m_Chapter.m_ReceivedStar >= m_ChapterBox[i].m_uStar)
                {
                    m_ChapterBox[i].m_ButtonGet.SetState(UIButton.State.NORMAL);
                    m_ChapterBox[i].m_ButtonGet.SetVisible(false);
                }
                if (RoleDuplicate.m_moveStarNum != 0)
                {
                    m_ChapterBox[i].m_ButtonOpened.SetVisible(m_Chapter.m_bBoxOpened[i]);
                    m_ChapterBox[i].m_Effect.SetVisible(!m_Chapter.m_bBoxOpened[i]);
                    if (m_Chapter.m_ReceivedStar - RoleDuplicate.m_moveStarNum < m_ChapterBox[i].m_uStar)
                    {
                        m_ChapterBox[i].m_Effect.SetVisible(false);
                        m_ChapterBox[i].m_ButtonGet.SetVisible(true);
                    }
                }
                else
                {
                    m_ChapterBox[i].m_ButtonOpened.SetVisible(m_Chapter.m_bBoxOpened[i]);
                    m_ChapterBox[i].m_Effect.SetVisible(!m_Chapter.m_bBoxOpened[i]);
                    if (m_Chapter.m_ReceivedStar < m_ChapterBox[i].m_uStar)
                    {
                        m_ChapterBox[i].m_Effect.SetVisible(false);
                    }
                }
            }
        }
    }
    internal void SetInfo(Duplicate.Chapter chapter)
    {
        m_moveStarCount = RoleDuplicate.m_moveStarNum;
        m_Chapter = RoleDuplicate.GetChapterInfo(chapter.m_uID);
        m_Progress.SetValue(0f);
        // Missing chapter progress, or a star reward count other than three, hides every box, star
        // and count control and leaves m_Chapter as returned, possibly null.
        if (m_Chapter == null || chapter.m_ListStarReward.Count != 3)
        {
            for (int i = 0; i < m_ChapterBox.Length; i++)
            {
                m_ChapterBox[i].m_TextStarCount.SetVisible(false);
                m_ChapterBox[i].m_ButtonGet.SetVisible(false);
                m_ChapterBox[i].m_ButtonOpened.SetVisible(false);
                m_ChapterBox[i].m_Effect.SetVisible(false);
            }

            m_StarText.SetVisible(false);

            m_StarBaseText.SetVisible(false);

            m_uiPanel.SetObjectVisible("star_small1", false);
            m_uiPanel.SetObjectVisible("star_small2", false);
            m_uiPanel.SetObjectVisible("star_small3", false);

            m_uiPanel.SetObjectVisible("baoxiang_bg1", false);
            m_uiPanel.SetObjectVisible("baoxiang_bg2", false);
            m_uiPanel.SetObjectVisible("baoxiang_bg3", false);
            m_uiPanel.SetObjectVisible("instance_baoxiang_num", false);
            m_uiPanel.SetObjectVisible("star_small", false);

            return;
        }
        for (int i = 0; i < m_ChapterBox.Length; i++)
        {
            uint starcout = m_Chapter.m_Chapter.m_ListStarReward[i].m_uStar;
            m_ChapterBox[i].m_uStar = starcout;
            m_ChapterBox[i].m_TextStarCount.SetText(starcout.ToString());
            m_ChapterBox[i].m_ButtonGet.SetVisible(!(m_Chapter.m_bBoxOpened[i]));
            if (!m_Chapter.m_bBoxOpened[i] && m_Chapter.m_ReceivedStar >= m_ChapterBox[i].m_uStar)
            {
                m_ChapterBox[i].m_ButtonGet.SetState(UIButton.State.NORMAL);
                m_ChapterBox[i].m_ButtonGet.SetVisible(false);
            }
            if (RoleDuplicate.m_moveStarNum != 0)
            {
                m_ChapterBox[i].m_ButtonOpened.SetVisible(m_Chapter.m_bBoxOpened[i]);
                m_ChapterBox[i].m_Effect.SetVisible(!m_Chapter.m_bBoxOpened[i]);
                // Boxes not yet reached by the pre-flight count keep the plain get button and no
                // effect, so their effect appears only once the star lands and moveStar's text
                // phase reveals it.
                if (m_Chapter.m_ReceivedStar - RoleDuplicate.m_moveStarNum < m_ChapterBox[i].m_uStar)
                {
                    m_ChapterBox[i].m_Effect.SetVisible(false);
                    m_ChapterBox[i].m_ButtonGet.SetVisible(true);
                }
            }
            else
            {
                m_ChapterBox[i].m_ButtonOpened.SetVisible(m_Chapter.m_bBoxOpened[i]);
                m_ChapterBox[i].m_Effect.SetVisible(!m_Chapter.m_bBoxOpened[i]);
                if (m_Chapter.m_ReceivedStar < m_ChapterBox[i].m_uStar)
                {
                    m_ChapterBox[i].m_Effect.SetVisible(false);
                }
            }
        }


        uint num = Duplicate.GetChapterChildCount(chapter) * 3;
        m_Progress.SetValue((float)m_Chapter.m_ReceivedStar / num);
        m_StarText.SetText(m_Chapter.m_ReceivedStar.ToString());

        m_StarBaseText.SetText("/" + num.ToString());
        // With a pending flight, the bar and text show the count before those stars: 12 received
        // with 3 moving, out of 12, show 9 and 0.75.
        if (RoleDuplicate.m_moveStarStageInfo != null)
        {
            m_Progress.SetValue((float)(m_Chapter.m_ReceivedStar - RoleDuplicate.m_moveStarNum) / num);
            m_StarText.SetText((m_Chapter.m_ReceivedStar - RoleDuplicate.m_moveStarNum).ToString());

            m_StarBaseText.SetText("/" + num.ToString());
        }
        // Plays the sound once per pending star, all within this one call.
        for (int i = 0; i < RoleDuplicate.m_moveStarNum; i++)
        {
            AudioManager.Play("audio/xiao_ui_1.wav.audio", false);
        }

    }

    void OnGetRank(GaldevioPacket p)
    {
        IGameUI<FubenRank>.Instance(true).ShowRank(p);
    }

    void OnButtonBox()
    {
        for (int i = 0; i < m_ChapterBox.Length; i++)
        {
            // The three controls of each box share this handler, so the clicked box is found by
            // matching UIManager.m_pSender.
            if (m_ChapterBox[i].m_ButtonGet == UIManager.m_pSender || m_ChapterBox[i].m_ButtonOpened == UIManager.m_pSender || m_ChapterBox[i].m_Effect == UIManager.m_pSender)
            {
                IGameUI<FubenItem>.Instance(true).ShowStarItem(m_Chapter, m_ChapterBox[i].m_uStar);
                // After the reward window opens, a reached threshold hides the get button; an
                // unreached one leaves it visible but disabled.
                if (m_Chapter.m_ReceivedStar >= m_ChapterBox[i].m_uStar)
                {
                    m_ChapterBox[i].m_ButtonGet.SetState(UIButton.State.NORMAL);
                    m_ChapterBox[i].m_ButtonGet.SetVisible(false);
                }
                else
                {
                    m_ChapterBox[i].m_ButtonGet.SetState(UIButton.State.DISABLE);
                }
                return;
            }
        }

    }
}
