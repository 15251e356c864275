/*
 * Shows a boss introduction overlay at the start of a fight and then closes it. OnCreate fills the
 * panel from the first boss found in AIManager.m_FightObject: its name, two skills, camp icon and
 * attack type. It also collects every panel object that has a keyframe, and the longest keyframe
 * length becomes the display duration. UpdateTime is shared by OnCreate and OnUpdate: each call
 * moves the panel to the boss's head and samples every keyframe at the given time. The animation
 * clock starts on the first update at or after the frame that follows creation.
 */
using System.Collections.Generic;
using UnityEngine;

class BattleBossInfo : IGameUI<BattleBossInfo>
{
    internal UIPanel m_uiPanel = null;

    /// <summary>
    /// Animation time starts counting from this frame, which is one after creation, so the opening
    /// frame keeps the pose at time 0.
    /// </summary>
    private uint m_uStartFrame;
    /// <summary>
    /// Game time of the first animated frame; float.MaxValue means OnUpdate has not set it yet.
    /// </summary>
    private float m_fStartTime;
    /// <summary>
    /// Longest keyframe length on the panel; the panel closes once elapsed time exceeds it, so
    /// without keyframes it closes as soon as any time has passed.
    /// </summary>
    private float m_fKeyLength;

    private List<UIObject> m_ListKeyFrame;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_boss.xml");
        // All four quality backgrounds start hidden, and at most one pair is shown below.
        m_uiPanel.SetObjectVisible("bb_namebg0", false);
        m_uiPanel.SetObjectVisible("bb_namebg1", false);
        m_uiPanel.SetObjectVisible("bb_namebgzs0", false);
        m_uiPanel.SetObjectVisible("bb_namebgzs1", false);

        m_uStartFrame = GameRoot.m_uGameFrame + 1u;
        m_fStartTime = float.MaxValue;

        m_ListKeyFrame = new List<UIObject>();
        m_fKeyLength = 0;

        // The list is filled back to front and UpdateTime also walks it back to front, so objects
        // are processed in panel order.
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
        {
            UIObject uiObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (uiObject.m_KeyFrame != null)
            {
                float fLength = uiObject.m_KeyFrame.GetLength();
                if (fLength > m_fKeyLength)
                {
                    m_fKeyLength = fLength;
                }
                m_ListKeyFrame.Add(uiObject);
            }
        }

        // Scans from index 6 for the first boss-flagged entry with a live object; the break after
        // filling the panel means only one boss is shown even if several qualify.
        for (int i = 6; i < AIManager.m_FightObject.Length; ++i)
        {
            AIFightObject aiFightObject = AIManager.m_FightObject[i];
            if (aiFightObject.m_nIsBoss == 1)
            {
                if (aiFightObject.m_Object != null)
                {
                    // Quality 4 shows the first background pair and quality 5 the second; any
                    // other quality leaves all four hidden.
                    if (aiFightObject.m_uQuality == 4u)
                    {
                        m_uiPanel.SetObjectVisible("bb_namebg0", true);
                        m_uiPanel.SetObjectVisible("bb_namebgzs0", true);
                    }
                    else if (aiFightObject.m_uQuality == 5u)
                    {
                        m_uiPanel.SetObjectVisible("bb_namebg1", true);
                        m_uiPanel.SetObjectVisible("bb_namebgzs1", true);
                    }
                    m_uiPanel.SetText("name", GameCommon.GetQualityColor(aiFightObject.m_strName, aiFightObject.m_uQuality));
                    string skill = "";
                    // The normal skill fills the slots ending in 1 and the SP skill the slots
                    // ending in 0; skill is reused as the name output for both calls.
                    string skill_desc = GetSkillDesc(aiFightObject.m_SkillNormal, 1, ref skill);
                    m_uiPanel.SetText("txt_name1", skill);
                    m_uiPanel.SetText("txt_desc1", skill_desc);

                    skill_desc = GetSkillDesc(aiFightObject.m_SkillSP, 1, ref skill);
                    m_uiPanel.SetText("txt_name0", skill); 
                    m_uiPanel.SetText("txt_desc0", skill_desc);

                    skill_desc = "";
                    // Picks the camp icon by image name; unlisted values fall back to the same
                    // icon as XieE.
                    switch (aiFightObject.m_nZhenying)
                    {
                        case SkillConfig.ZhenyingType.XieE:
                            skill_desc = "bb_xi";
                            break;
                        case SkillConfig.ZhenyingType.ShouLing:
                            skill_desc = "bb_hua";
                            break;
                        case SkillConfig.ZhenyingType.ShanLiang:
                            skill_desc = "bb_bei";
                            break;
                        case SkillConfig.ZhenyingType.ZhongLi:
                            skill_desc = "bb_san";
                            break;
                        default:
                            skill_desc = "bb_xi";
                            break;

                    }
                    UIImage imgZhenying = (UIImage)m_uiPanel.GetObject("bb_zhenying", UIObject.UIObjectType.Image);
                    imgZhenying.Load(skill_desc);


                    skill_desc = "";
                    // Maps the attack type to a string key that StringManager resolves to display
                    // text.
                    switch (aiFightObject.m_nAttackCalcType)
                    {
                        case SkillConfig.AttackCalcType.PT_WuGong:
                            skill_desc = "PHY_ATK";
                            break;
                        case SkillConfig.AttackCalcType.PT_FaGong:
                            skill_desc = "MAG_ATK";
                            break;
                        case SkillConfig.AttackCalcType.PT_FangYu:
                            skill_desc = "DEFENSE";
                            break;
                        case SkillConfig.AttackCalcType.PT_FuZhu:
                            skill_desc = "ASSIST";
                            break;
                    }
                    m_uiPanel.SetText("txt_type", StringManager.GetString(skill_desc));
                    break;
                }
            }
        }
        // Applies the time-0 pose and head position before the first frame is drawn.
        UpdateTime(0);

        AudioManager.Play("audio/yinxiao_ui_4.wav.audio", false);
    }

    /// <summary>
    /// Returns the skill's description at the given level and writes its name to strName; when the
    /// skill or its config is missing, both stay empty.
    /// </summary>
    private string GetSkillDesc(AIFightObject.FightObjectSkill skill, int nLevel, ref string strName)
    {
        string strDesc = "";
        strName = "";
        if (skill != null)
        {
            SkillConfig.SkillDesc skillDesc = SkillConfig.GetSkillDesc((int)skill.m_Skill.m_uConfigID, nLevel);
            if (skillDesc != null)
            {
                strDesc = skillDesc.m_strDesc;
                // "\\n" is the two-character sequence backslash-n, so the text after the first one
                // is kept: "Title\nDeals damage" gives index 5, and Substring(7) returns "Deals
                // damage". A sequence at index 0 is not stripped.
                int nIndex = strDesc.IndexOf("\\n");
                if (nIndex > 0)
                {
                    strDesc = strDesc.Substring(nIndex+2);
                }

                strName = skillDesc.m_strName;

            }
        }
        return strDesc;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Until the start frame arrives, the pose stays at time 0 and the clock does not run.
        if (m_uStartFrame > GameRoot.m_uGameFrame)
        {
            UpdateTime(0);
            return;
        }
        // Sets the start time on the first animated frame, so elapsed time is measured from when
        // animation really begins.
        if (m_fStartTime == float.MaxValue)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }
        float fRunTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
        if (fRunTime > m_fKeyLength)
        {
            Close();
            return;
        }
        UpdateTime(GameRoot.m_fTimeSinceGameStart - m_fStartTime);

        // Closes early on a click release, meaning pressed on the previous frame and not pressed
        // now.
        if (InputManager.m_InputState[0].m_bClickedLast && !InputManager.m_InputState[0].m_bClicked)
        {
            Close();
        }
    }

    /// <summary>
    /// Moves the panel so the centre of bb_neiquan sits over the boss's head, applies every
    /// keyframe sampled at fTime, and queues the panel mesh for rebuilding.
    /// </summary>
    private void UpdateTime(float fTime)
    {
        for (int i = 6; i < AIManager.m_FightObject.Length; ++i)
        {
            AIFightObject aiFightObject = AIManager.m_FightObject[i];
            if (aiFightObject.m_nIsBoss == 1)
            {
                if (aiFightObject.m_Object != null)
                {
                    GameObject head1 = aiFightObject.m_Object.m_ObjectRender.FindGameObject("Bip01 Head");
                    GameObject head2 = aiFightObject.m_Object.m_ObjectRender.FindGameObject("Bip01 HeadNub");
                    if (head1 != null && head2 != null)
                    {
                        Vector2 head1_win = UIObjectRender.WorldToScreen(head1.transform.position);
                        Vector2 head2_win = UIObjectRender.WorldToScreen(head2.transform.position);
                        // The head point is the midpoint of the two head bones on screen; for
                        // example, (100,200) and (110,220) give (105,210).
                        Vector2 head = (head1_win + head2_win) / 2;
                        UIImage panel_raw = (UIImage)m_uiPanel.GetObject("bb_neiquan", UIObject.UIObjectType.Image);
                        float fCenterX, fCenterY;
                        panel_raw.GetWorldPosition(out fCenterX, out fCenterY);
                        // Adding half the rect size turns the image's position into its centre.
                        fCenterX += panel_raw.m_Rect.GetWidth() / 2;
                        fCenterY += panel_raw.m_Rect.GetHeight() / 2;

                        // The panel is shifted by the gap between the head and the ring centre so
                        // that the two meet; if either bone is missing, the panel stays where it
                        // is.
                        head.x -= fCenterX;
                        head.y -= fCenterY;

                        m_uiPanel.SetPosition(m_uiPanel.m_fX + head.x, m_uiPanel.m_fY + head.y);
                    }
                    // Uses the same test as OnCreate and stops at the first boss that matches it.
                    break;
                }
            }
        }

        // These values are declared once outside the loop and passed by ref. GetFrame sets every
        // channel on each call, so nothing carries over from the previous object.
        float fAlpha = 1;
        float fX = 0;
        float fY = 0;
        float fScaleX = 1;
        float fScaleY = 1;
        float fRotate = 0;

        for (int i = m_ListKeyFrame.Count - 1; i >= 0; --i)
        {
            UIObject obj = m_ListKeyFrame[i];
            obj.m_KeyFrame.GetFrame(fTime, ref fAlpha, ref fX, ref fY, ref fScaleX, ref fScaleY, ref fRotate);
            obj.SetAlpha(fAlpha);
            obj.SetMatrix(fRotate, fScaleX, fScaleY, fX, fY, 0,0);
        }
        // Without this rebuild, the new position, alpha and transforms would not be drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
}
