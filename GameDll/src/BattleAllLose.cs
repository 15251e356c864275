/*
 * Runs two battle screens. BattleSkillSkip shows a skip button while a skill replay plays;
 * pressing it applies every pending hurt, moves the command index to the end and sends the first
 * 12 fighters back to idle at their start positions. BattleAllLose is the defeat screen: OnCreate
 * draws the title image at five times its size, and ShowBattleResultByType fills one result line
 * and starts a 0.2 s wait. After that wait, OnUpdate eases the title down to normal size over 0.12
 * s. Every exit path calls Close and then BattleManager.Stop, and the choice buttons set
 * BattleManager.m_LoseChooseType before they do.
 */
using UnityEngine;
using System;

class BattleSkillSkip : IGameUI<BattleSkillSkip>
{
    internal UIPanel m_uiPanel = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_skip.xml");
        m_uiPanel.SetCallBack("btn_pass", OnClickSkip);
        m_uiPanel.m_bCGUI = true;

        // Hides both BattleTop effects while the skip panel is open; OnDestroy shows them again,
        // and each lookup is null-checked first.
        if (BattleTop.Instance(false) != null)
        {
            if (BattleTop.Instance(false).m_EffectZFLeft != null)
            {
                BattleTop.Instance(false).m_EffectZFLeft.SetVisible(false);
            }
            if (BattleTop.Instance(false).m_EffectZFRight != null)
            {
                BattleTop.Instance(false).m_EffectZFRight.SetVisible(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        if (BattleTop.Instance(false) != null)
        {
            if (BattleTop.Instance(false).m_EffectZFLeft != null)
            {
                BattleTop.Instance(false).m_EffectZFLeft.SetVisible(true);
            }
            if (BattleTop.Instance(false).m_EffectZFRight != null)
            {
                BattleTop.Instance(false).m_EffectZFRight.SetVisible(true);
            }
        }
    }

    internal void OnClickSkip()
    {
        // Does nothing unless a replay is playing.
        if (AIManager.m_Playing != null)
        {
            AudioManager.StopAllAudio();

            AIManager.ResetHurtDelay();

            // Walks the hurt list from the back. The flag is set before ApplySkillDisplay, so a
            // hurt is never shown twice, even if skip is pressed again.
            for (int i = AIManager.m_Playing.m_ListHurt.Count - 1; i >= 0; i--)
            {
                AIReplayManager.SkillHurt hurt = AIManager.m_Playing.m_ListHurt[i];
                if (!hurt.m_bApply)
                {
                    hurt.m_bApply = true;
                    AIResult.ApplySkillDisplay(hurt.m_Attacker, hurt.m_Target, hurt.m_Skill,
                        hurt.m_Result, hurt.m_nValue, hurt.m_DamageType, false, false, true, false);
                }
            }

            // Setting the index to the command count places it past the last command, so the rest
            // of the command line is treated as done and the next step is not delayed.
            AIManager.m_Playing.m_fCommandNextTime = 0.0f;
            AIManager.m_Playing.m_nActionCommandIndex = AIManager.m_Playing.m_ActionCommand.m_CommandLine.Count;

            // Visits the first 12 fight-object slots. Each slot must be non-null, because
            // SetPosition is called before any null check; only m_Object is checked.
            for (int i = 0; i < 12; i++)
            {
                AIFightObject fightObject = AIManager.m_FightObject[i];
                fightObject.SetPosition(fightObject.m_vInitPos, fightObject.GetMainTargetRotation());
                if (fightObject.m_Object != null)
                {
                    // Clears the attack's processing flag before the object switches to
                    // ActionIdle.
                    if (fightObject.m_Object.m_Action != null && fightObject.m_Object.m_Action is ActionAttack)
                    {
                        ActionAttack act = (ActionAttack)fightObject.m_Object.m_Action;
                        act.m_bProcessing = false;
                    }

                    ActionIdle idle = fightObject.m_Object.SetAction<ActionIdle>();
                    // The looping idle animation starts only if SetAction returned an idle action.
                    if (idle != null)
                    {
                        fightObject.m_Object.m_ObjectRender.PlayAnim("daiji_zhandou", 0.0f, 0.0f, true);
                    }
                }
            }

            CameraManager.SetSlideDummy();

            DamageNumber.UpdateDamageFirstPos();
        }
    }
}

class BattleAllLose : IGameUI<BattleAllLose>
{
    UIPanel m_uiPanel = null;
    UIImage m_imageShiBai = null;
    bool m_canScale = false;
    float m_moveTotalTime = 0.12f;
    float m_addMoveTime = 0.0f;
    float m_width = 0.0f;
    float m_hight = 0.0f;
    float[] m_end_losezs_y = new float[2];
    /// <summary>
    /// Alternating offsets whose size shrinks by 2 each step down to 0; the 11 entries match the
    /// index range 0 to 10 that OnUpdate computes in m_zhengPingIdx.
    /// </summary>
    internal int[] m_panelMove = new int[]{-19, 17, -15, 13, -11, 9, -7, 5, -3, 1, 0};
    bool m_zhengPing = false;
    float m_zhengPingTime = 0.0f;
    UIImage[] m_end_losezs = new UIImage[2];
    float m_waittingTime = 0.0f;
    int m_zhengPingIdx = -1;
    UIList m_listLose = null;
    /// <summary>
    /// Slots 0, 1 and 2 hold the huobanzhaomu, huobanyangcheng and jijiayangcheng buttons; the list
    /// line that is shown fills them.
    /// </summary>
    UIButton[] m_BackBut = new UIButton[3];
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_alllose.xml");
        m_uiPanel.m_bExcluive = true;
        // Space, the player model and the five end_bg images all lead to OnClickExit.
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        m_imageShiBai = (UIImage)m_uiPanel.GetObject("shibai");

        //显示主角Object
        UIObject3D Obj_0 = (UIObject3D)m_uiPanel.GetObject("juesemoxing");
        Obj_0.m_bChangeAnim = false;
        Obj_0.Load(RoleInfo.m_uRenderID, true);
        Obj_0.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));

        // The "lose" start animation is set only when the render instance has loaded.
        if (Obj_0.m_RenderInstance != null)
        {
            Obj_0.m_strInitAnimName = "lose";
        }

        Obj_0.m_pCallBack = OnClickExit;

        // Resets the choice, so a plain exit stops the battle with LoseChooseNone; only the choice
        // buttons replace it.
        BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.LoseChooseNone;

        // Stores the unscaled size. Every later scaled rect is built from these values, not from
        // the rect as it is now.
        m_width = m_imageShiBai.m_fWidth;
        m_hight = m_imageShiBai.m_fHeight;

        float i = 5.0f;
        // The easing formula at time zero: cos(0) - 1 = 0, so i = 5. The title starts at five
        // times its size around its own center.
        i = 5.0f - 4.0f * (-0.5f * ((float)Math.Cos(0.0f) - 1));
        float x1 = (m_imageShiBai.m_Rect.m_fRight + m_imageShiBai.m_Rect.m_fLeft) / 2;
        float y1 = (m_imageShiBai.m_Rect.m_fBottom + m_imageShiBai.m_Rect.m_fTop) / 2;
        UIRect rect = new UIRect();
        rect.m_fLeft = x1 - (i * m_width) / 2f;
        rect.m_fBottom = y1 + (i * m_hight) / 2f;
        rect.m_fTop = y1 - (i * m_hight) / 2f;
        rect.m_fRight = x1 + (i * m_width) / 2f;
        m_imageShiBai.m_Rect.SetRect(rect);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        string imageName = "";
        for (int k = 0; k < 2; k++)
        {
            imageName = "shibaizs" + k.ToString();
            m_end_losezs[k] = (UIImage)m_uiPanel.GetObject(imageName);
            // Stores the starting Y of both images.
            m_end_losezs_y[k] = m_end_losezs[k].m_fInitY;
        }

        m_listLose = (UIList)m_uiPanel.GetObject("lose_details");
        m_listLose.m_bRollEnable = false;

        AudioManager.Play("audio/yinxiao_zhandoushibai.wav.audio", false);
        for (int k = 0; k < 5; k++)
        {
            UIImage bk = (UIImage)m_uiPanel.GetObject("end_bg" + k.ToString());
            bk.m_pCallBack = OnClickExit;
        }
        GuajiManager.StopGuaji();
        GuajiManager.m_isFromGuaJiUI = false;
    }

    private void Onhuobanzhaomu()
    {
        // When guide list 58 is active, guides 37 and 58 are completed and list 0 starts before
        // leaving.
        if (GuideManager.GetGuideListID() == 58)
        {
            GuideManager.CompleteGuide(37);
            GuideManager.CompleteGuide(58);
            GuideManager.StartGuideList(0);
        }

        BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.PartnerZhanmu;
        // Clears the leave-scene callback so the stored choice is what follows the stop.
        BattleManager.m_LeaveSceneCallBack = null;
        OnClickExit();
    }

    private void Onhuobanyangcheng()
    {
        BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.PartnerYangcheng;
        BattleManager.m_LeaveSceneCallBack = null;
        OnClickExit();
    }

    private void Onjijiayangcheng()
    {
        BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.EquipYangcheng;
        BattleManager.m_LeaveSceneCallBack = null;
        OnClickExit();
    }

    private void OnTuiJianZhenRong()
    {
        BattleManager.m_LoseChooseType = BattleManager.EBattleLoseChoose.ZhenRongTuiJian;
        BattleManager.m_LeaveSceneCallBack = null;
        OnClickExit();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Scaling is checked before the wait countdown, so it begins on the frame after the wait
        // ends.
        if (m_canScale)
        {
            m_addMoveTime += GameRoot.m_fTimeSinceLastFrame;
            updateIconScale();
        }

        if (m_waittingTime > 0.0f)
        {
            m_waittingTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waittingTime <= 0.0f)
            {
                m_waittingTime = 0.0f;
                m_canScale = true;
            }
        }

        // Runs for 0.2 s after the scale-down ends, then clamps the time and stops. m_zhengPingIdx
        // only rises, to floor(time / 0.02); at 0.1 s it is 5.
        if (m_zhengPing)
        {
            m_zhengPingTime += GameRoot.m_fTimeSinceLastFrame;

            if (m_zhengPingTime >= 0.2f)
            {
                m_zhengPingTime = 0.2f;
                m_zhengPing = false;
            }

            if (m_zhengPingIdx < m_zhengPingTime / 0.02f)
            {
                int index = (int)(m_zhengPingTime / 0.02f);

                m_zhengPingIdx = index;
            }
        }
    }

    private void updateIconScale()
    {
        float i = 0f;
        // Clamps the time to the end, so the cosine below gets pi and gives a scale of 1.
        if (m_addMoveTime >= m_moveTotalTime)
        {
            m_addMoveTime = m_moveTotalTime;
            m_canScale = false;
            i = 1.0f;
        }
        // Cosine ease from 5 to 1 over m_moveTotalTime. At t = 0.06 of 0.12, cos(pi/2) = 0, the
        // eased part is 0.5 and i = 5 - 2 = 3.
        i = 5.0f - 4.0f * (-0.5f * ((float)Math.Cos(3.1415926f * m_addMoveTime / m_moveTotalTime) - 1));
        // Recenters on the current rect center, so the image shrinks in place.
        float x1 = (m_imageShiBai.m_Rect.m_fRight + m_imageShiBai.m_Rect.m_fLeft) / 2;
        float y1 = (m_imageShiBai.m_Rect.m_fBottom + m_imageShiBai.m_Rect.m_fTop) / 2;
        UIRect rect = new UIRect();
        rect.m_fLeft = x1 - (i * m_width) / 2f;
        rect.m_fBottom = y1 + (i * m_hight) / 2f;
        rect.m_fTop = y1 - (i * m_hight) / 2f;
        rect.m_fRight = x1 + (i * m_width) / 2f;
        m_imageShiBai.m_Rect.SetRect(rect);

        // Once the scale-down has reached its end, it starts the follow-on timer in OnUpdate.
        if (m_addMoveTime >= m_moveTotalTime && !m_zhengPing)
        {
            m_zhengPing = true;
        }
        // Rebuilds the panel mesh so the new rect is drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private void OnClickExit()
    {
        // The panel closes before the battle stops.
        Close();
        BattleManager.Stop();
    }

    private string GetShiBai(uint uStar)
    {
        // Maps 1, 2 and 3 to three image names. Any other value, including the default 0, gets the
        // same image as 2.
        if (uStar == 1)
            return "battle_xibai";
        else if (uStar == 2)
            return "battle_shibai";
        else if (uStar == 3)
            return "battle_wanbai";

        return "battle_shibai";
    }

    private void showTitle()
    {
        m_waittingTime = 0.2f;
    }

    /// <summary>
    /// 显示战斗结果
    /// </summary>
    internal void ShowBattleResultByType(BATTLEALLLOSE_TYPE type, uint uStar = 0, uint uExp = 0, uint uCoin = 0, uint other = 0)
    {
        // Loads the title image, then empties the list so each call shows exactly one result line.
        m_imageShiBai.Load(GetShiBai(uStar), false);

        m_listLose.Clear();

        // Types 1 to 4 use list templates 0 to 3. Any other type adds no line, but the title timer
        // still starts.
        switch (type)
        {
            case BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1:
                {
                    showBattleAllLoseType1();
                }
                break;
            case BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_2:
                {
                    showBattleAllLoseType2(uExp, uCoin, other);
                }
                break;
            case BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_3:
                {
                    showBattleAllLoseType3();
                }
                break;
            case BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_4:
                {
                    showBattleAllLoseType4(uExp, uCoin);
                }
                break;
        }

        // Starts the 0.2 s wait before the title animation; without this call the title stays at
        // five times its size.
        showTitle();
    }

    private void showBattleAllLoseType1()
    {
        UIList.Element element = m_listLose.AddLine(0, false, true);
        showGongGongInfo(element);
        m_listLose.AdjustSize();
    }

    private void showBattleAllLoseType2(uint uExp = 0, uint uCoin = 0, uint other = 0)
    {
        UIList.Element element = m_listLose.AddLine(1, false, true);
        m_BackBut[0] = (UIButton)element.m_Collection.GetObject("huobanzhaomu");
        m_BackBut[1] = (UIButton)element.m_Collection.GetObject("huobanyangcheng");
        m_BackBut[2] = (UIButton)element.m_Collection.GetObject("jijiayangcheng");
        m_BackBut[0].m_pCallBack = Onhuobanzhaomu;
        m_BackBut[1].m_pCallBack = Onhuobanyangcheng;
        m_BackBut[2].m_pCallBack = Onjijiayangcheng;
        // Button 2 appears only when open limit 79 is met. Button 1 needs open limit 67 and the
        // Strong module to be on.
        if (!OpenLimit.GetOpen(79))
        {
            m_BackBut[2].SetVisible(false);
        }
        if (!OpenLimit.GetOpen(67))
        {
            m_BackBut[1].SetVisible(false);
        }
        else if ((ModuleManager.GetModuleState(EModule.Strong)) == false)
        {
            m_BackBut[1].SetVisible(false);
        }

        UIText coinText = element.m_Collection.SetText("txt_jinbi", uCoin.ToString());
        UIText expText = element.m_Collection.SetText("txt_exp", uExp.ToString());

        UIText otherText = element.m_Collection.SetText("txt_other0", other.ToString());
        UIImage image = (UIImage)element.m_Collection.GetObject("other0");
        // Hides both the text and the icon for the extra reward when its amount is 0.
        if (other == 0)
        {
            otherText.SetVisible(false);
            image.SetVisible(false);
        }

        UIText expProgressText = (UIText)element.m_Collection.GetObject("textexp");
        UIProgress pro = (UIProgress)element.m_Collection.GetObject("level_jindu");

        // Uses the experience needed for the next level as the bar's maximum. With 300 of 1000 the
        // bar shows 0.3 and the text "300/1000". At or above the maximum, the bar is full and the
        // text shows the current value twice.
        uint uCurLevelExp = (uint)LevelExp.GetLevelExp((int)RoleInfo.m_uLevel + 1, 0);
        if (RoleInfo.m_uExp < uCurLevelExp)
        {
            pro.SetValue((float)RoleInfo.m_uExp / uCurLevelExp);
            expProgressText.SetText(RoleInfo.m_uExp.ToString() + "/" + uCurLevelExp.ToString());
        }
        else
        {
            pro.SetValue(1.0f);
            expProgressText.SetText(RoleInfo.m_uExp.ToString() + "/" + RoleInfo.m_uExp.ToString());
        }

        showGongGongInfo(element);
        m_listLose.AdjustSize();
    }

    private void showBattleAllLoseType3()
    {
        UIList.Element element = m_listLose.AddLine(2, false, true);

        // The tip's visibility follows ActivityManage.m_SJZDFanBei on every call.
        if (ActivityManage.m_SJZDFanBei)
        {
            element.m_Collection.SetObjectVisible("txt_shuangbeitips", true);
        }
        else
        {
            element.m_Collection.SetObjectVisible("txt_shuangbeitips", false);
        }

        SuiLuan.SuiLuanMonster mon = SuiLuan.GetSuiLuanMonster(SuiLuanManager.m_nCurPass);
        // Formats the condition string picked by the monster's condition type with its parameter,
        // then puts that text into SUILUAN_LOSE. With no monster for the current pass, "dec" is
        // left as it was.
        if (mon != null)
        {
            element.m_Collection.SetText("dec", string.Format(StringManager.GetString("SUILUAN_LOSE"), string.Format(StringManager.GetString("SUILUAN_CONDITION" + mon.m_nConditionType), mon.m_nConditionParam)));
        }
        showGongGongInfo(element);
        m_listLose.AdjustSize();
    }

    private void showBattleAllLoseType4(uint uExp = 0, uint uCoin = 0)
    {
        UIList.Element element = m_listLose.AddLine(3, false, true);

        // A score of 0 is shown alone; otherwise the old score is followed by the markup token, a
        // minus sign and uExp.
        if (ServiceWarManager.m_uOldScore == 0)
            element.m_Collection.SetText("txt_zhangong", ServiceWarManager.m_uOldScore.ToString());
        else
            element.m_Collection.SetText("txt_zhangong", ServiceWarManager.m_uOldScore + " #cdf4044-" + uExp);

        element.m_Collection.SetText("txt_zhanpai", ServiceWarManager.ChangeNumberToString(uCoin));

        showGongGongInfo(element);
        m_listLose.AdjustSize();
    }

    private void showGongGongInfo(UIList.Element element)
    {
        UIText roleLevel = (UIText)element.m_Collection.GetObject("txt_level");
        // The level text and close image are optional in a template and are null-checked.
        if (roleLevel != null)
        {
            roleLevel.SetText(RoleInfo.m_uLevel.ToString());
        }

        UIImage cImage = (UIImage)element.m_Collection.GetObject("closeImage");
        if (cImage != null)
        {
            cImage.m_pCallBack = OnClickExit;
        }

        // The three buttons are cast and used without a check, so every template passed here must
        // contain all of them.
        m_BackBut[0] = (UIButton)element.m_Collection.GetObject("huobanzhaomu");
        m_BackBut[1] = (UIButton)element.m_Collection.GetObject("huobanyangcheng");
        m_BackBut[2] = (UIButton)element.m_Collection.GetObject("jijiayangcheng");
        m_BackBut[0].m_pCallBack = Onhuobanzhaomu;
        m_BackBut[1].m_pCallBack = Onhuobanyangcheng;
        m_BackBut[2].m_pCallBack = Onjijiayangcheng;
        if (!OpenLimit.GetOpen(79))
        {
            m_BackBut[2].SetVisible(false);
        }
        if (!OpenLimit.GetOpen(67))
        {
            m_BackBut[1].SetVisible(false);
        }
        else if ((ModuleManager.GetModuleState(EModule.Strong)) == false)
        {
            m_BackBut[1].SetVisible(false);
        }
    }
}
