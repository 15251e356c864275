/*
 * Shows a level-up result popup: it plays a short intro, compares stats before and after, and may
 * announce a partner that the new level unlocks. OnCreate builds the panel, collapses the two
 * backgrounds, hides every panel-animated object and turns off panel animation. OnUpdate then runs
 * a two-stage intro, a title shrink followed by the backgrounds unfolding, and afterwards restarts
 * the panel's own animations. ShowShiNvAdvanceResult is called separately to fill in the model,
 * the stat texts and the effects. The space callback closes the popup, but only once 1.2 seconds
 * have passed, measured by m_colseTime, which OnUpdate accumulates.
 */
using System.Collections;

class UIJewelryShiNvLevelUp : IGameUI<UIJewelryShiNvLevelUp>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Slots are filled by ShowShiNvAdvanceResult as 0 level, 1 def, 2 magic, 3 atk, 4 blood;
    /// m_txtNextInfo uses the same layout.
    /// </summary>
    UIText[] m_txtCurInfo = new UIText[5];
    UIText[] m_txtNextInfo = new UIText[5];
    /// <summary>
    /// Effect i belongs to stat text slot i+1, and it is destroyed when that stat does not rise.
    /// </summary>
    UIObject3D[] m_teXiao = new UIObject3D[4];
    UIText m_txtResult = null;
    UIImage m_imageTitle = null;
    UIImage m_imageJianTou = null;
    UIImage m_imageBG0 = null;
    UIImage m_imageBG1 = null;
    UIObject3D m_objPartner = null;
    float m_fAnimTime = 0;
    /// <summary>
    /// Intro stage: 1 is the title scale-in, 2 is the background unfold, and 0 means finished or
    /// not started.
    /// </summary>
    uint m_uAnimState = 0;
    bool isFirstPartner = false;
    UIText m_text_newRole = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijewelryshinvlevelup.xml");
        m_uiPanel.m_SpaceCallBack = OnButtonClose;

        for (int i = 0; i < 5; i++)
        {
            m_txtCurInfo[i] = (UIText)m_uiPanel.GetObject("txt_cur_info" + i, UIObject.UIObjectType.Text);
            m_txtNextInfo[i] = (UIText)m_uiPanel.GetObject("txt_next_info" + i, UIObject.UIObjectType.Text);
        }

        m_objPartner = (UIObject3D)m_uiPanel.GetObject("obj_partner", UIObject.UIObjectType.Object3D);
        m_objPartner.SetVisible(false);
        m_text_newRole = (UIText)m_uiPanel.GetObject("new_role", UIObject.UIObjectType.Text);
        m_txtResult = (UIText)m_uiPanel.GetObject("txt_role_advance", UIObject.UIObjectType.Text);
        m_imageTitle = (UIImage)m_uiPanel.GetObject("image_title", UIObject.UIObjectType.Image);
        m_imageJianTou = (UIImage)m_uiPanel.GetObject("image_jiantou", UIObject.UIObjectType.Image);
        m_imageJianTou.SetVisible(false);
        m_imageBG0 = (UIImage)m_uiPanel.GetObject("image_bg0", UIObject.UIObjectType.Image);
        m_imageBG1 = (UIImage)m_uiPanel.GetObject("image_bg1", UIObject.UIObjectType.Image);
        // Sets each background to zero height so that stage 2 can grow it downward from its top
        // edge.
        m_imageBG0.m_Rect.m_fBottom = m_imageBG0.m_Rect.m_fTop;
        m_imageBG1.m_Rect.m_fBottom = m_imageBG1.m_Rect.m_fTop;

        for (int i = 0; i < 4; ++i )
        {
            m_teXiao[i] = (UIObject3D)m_uiPanel.GetObject("effect_state_up" + i.ToString(), UIObject.UIObjectType.Object3D);
        }

        // Objects that have their own panel animation are hidden, placed at their initial position
        // plus animation offset, and marked complete. Together with the flag below, this keeps
        // them from playing until the intro finishes.
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
        {
            var obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_fAnimLength > 0)
            {
                obj.m_bVisible = false;
                obj.SetPosition(obj.m_fInitX + obj.m_fAnimX, obj.m_fInitY + obj.m_fAnimY);
                obj.m_bAnimComplete = true;
            }
        }
        m_uiPanel.m_bAnimEnable = false;

        // Begins the intro at the title stage on the next OnUpdate.
        m_uAnimState = 1;
        AudioManager.Play("audio/yinxiao_ui_5.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    float m_colseTime = 0;
    internal override void OnUpdate()
    {
        // Accumulates in every state, including after the intro, so OnButtonClose can measure time
        // since creation.
        m_colseTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_uAnimState == 1)
        {
            m_fAnimTime += GameRoot.m_fTimeSinceLastFrame;
            // The scale falls linearly from 6 to 1 over 0.2 s. For example, at 0.1 s it is (1 -
            // 0.5) * 5 + 1 = 3.5. Once past 0.2 s it is pinned to 1 and stage 2 begins.
            float fScale = (1 - m_fAnimTime / 0.2f) * 5 + 1;
            if (m_fAnimTime > 0.2f)
            {
                m_uAnimState = 2;
                m_fAnimTime = 0f;
                fScale = 1f;
            }
            m_imageTitle.SetScale(fScale);
        }
        else if (m_uAnimState == 2)
        {
            m_fAnimTime += GameRoot.m_fTimeSinceLastFrame;
            // Mathf.Lerp clamps its factor to 0..1, so the height is half the initial height at
            // 0.1 s and never exceeds the full height.
            float height = UnityEngine.Mathf.Lerp(0f, m_imageBG0.m_fInitHeight, m_fAnimTime / 0.2f);
            m_imageBG0.m_Rect.m_fBottom = m_imageBG0.m_Rect.m_fTop + height;
            m_imageBG1.m_Rect.m_fBottom = m_imageBG1.m_Rect.m_fTop + height;
            // The rect bottoms were written directly, so the panel mesh has to be queued for a
            // rebuild to show the new height.
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            if (m_fAnimTime > 0.2f)
            {
                m_uAnimState = 0;
                m_fAnimTime = 0f;
                m_objPartner.SetVisible(true);
                // Undoes the hiding done in OnCreate. Clearing m_bAnimComplete and restarting the
                // panel clock on the next frame lets each object play its animation from the
                // offset position.
                for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
                {
                    var obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                    if (obj.m_fAnimLength > 0)
                    {
                        obj.m_bVisible = true;
                        obj.SetPosition(obj.m_fInitX + obj.m_fAnimX, obj.m_fInitY + obj.m_fAnimY);
                        obj.m_bAnimComplete = false;
                    }
                }
                m_uiPanel.m_fAnimStartTime = 0f;
                m_uiPanel.m_bAnimEnable = true;
                m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
                m_imageJianTou.SetVisible(true);
            }
        }
    }

    void OnButtonClose()
    {
        // Space presses in the first 1.2 seconds after creation are ignored, so the popup cannot
        // be dismissed during the intro.
        if (m_colseTime<1.2)
        {
            return;
        }
        IGameUI<UIJewelryShiNvLevelUp>.Close(false);
    }

    internal void ShowShiNvAdvanceResult(JewelryShiNvConfig info,uint level)
    {
        if (info == null)
        {
            return;
        }

        // Loads the partner model and starts its display animation; the model becomes visible when
        // the intro ends.
        m_objPartner.Load(info.m_modelId, false, 0);
        JewelryStoreManage.ShowShiNvModelAnimation(m_objPartner, info.m_id);
        m_txtResult.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIAN27"), level));
        
        uint curLevel = 0;
        var serverData  = JewelryStoreManage.getJewelryShiNvSeverData(info.m_id);
        if (serverData != null)
        {
            curLevel = serverData.m_gift.level;
        }
        uint curAtk = 0, curBlood = 0, curDef = 0, curMagic = 0;

        // The "current" column is computed for level - 1, while its level text comes from
        // m_songLiCurrLevel and not from this calculation.
        JewelryStoreManage.CalculateSongLiShuXingByLevel(info.m_id, level - 1, out curAtk, out curBlood, out curDef, out curMagic);
        m_txtCurInfo[0].SetText(JewelryStoreManage.m_songLiCurrLevel.ToString());
        m_txtCurInfo[1].SetText(curDef.ToString());
        m_txtCurInfo[2].SetText(curMagic.ToString());
        m_txtCurInfo[3].SetText(curAtk.ToString());
        m_txtCurInfo[4].SetText(curBlood.ToString());

        uint nextAtk = 0, nextBlood = 0, nextDef = 0, nextMagic = 0;
        
        JewelryStoreManage.CalculateSongLiShuXingByLevel(info.m_id, level, out nextAtk, out nextBlood, out nextDef, out nextMagic);
        m_txtNextInfo[0].SetText(level.ToString());
        // A stat that rises gets the "#c66cd00" markup prefix and keeps its effect; an equal or
        // lower stat is shown plainly and its effect is destroyed.
        if (curDef < nextDef)
        {
            m_txtNextInfo[1].SetText("#c66cd00" + nextDef);
        }
        else
        {
            m_txtNextInfo[1].SetText(nextDef.ToString());
            m_teXiao[0].Destroy();
        }
        if (curMagic < nextMagic)
        {
            m_txtNextInfo[2].SetText("#c66cd00" + nextMagic);
        }
        else
        {
            m_txtNextInfo[2].SetText(nextMagic.ToString());
            m_teXiao[1].Destroy();
        }
        if (curAtk < nextAtk)
        {
            m_txtNextInfo[3].SetText("#c66cd00" + nextAtk);
        }
        else
        {
            m_txtNextInfo[3].SetText(nextAtk.ToString());
            m_teXiao[2].Destroy();
        }
        if (curBlood < nextBlood)
        {
            m_txtNextInfo[4].SetText("#c66cd00" + nextBlood);
        }
        else
        {
            m_txtNextInfo[4].SetText(nextBlood.ToString());
            m_teXiao[3].Destroy();
        }

        m_text_newRole.SetText("");
        // Snapshots the keys into a list, and the loop looks up each config by key from that
        // snapshot.
        ArrayList tmpKeys = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);

        if (tmpKeys.Count <= 0)
        {
            return;
        }
        foreach (uint tmpKey in tmpKeys)
        {
            JewelryShiNvConfig tmpValue = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[tmpKey];
            if (tmpValue == null)
            {
                continue;
            }

            bool isok = true;
            string tips = "";
            // Convert.ToUInt32 throws if m_openPlayerLevel or any id or level text in m_openClose
            // is not a valid unsigned number.
            uint level_limit = System.Convert.ToUInt32(tmpValue.m_openPlayerLevel);
            // m_openClose holds ';'-separated "id-stageLevel" entries. For example, "12-3" matches
            // when info.m_id is 12 and level is 3. Entries with fewer than two parts are skipped.
            string[] strParams = tmpValue.m_openClose.Split(';');
            if (strParams.Length>0)
            {
                for (int i = 0; i < strParams.Length; i++)
                {
                    var itemCourseInfo = strParams[i];
                    string[] param = itemCourseInfo.Split('-');
                    if (param.Length>0 && param.Length >= 2)
                    {
                        uint id = System.Convert.ToUInt32(param[0]);
                        uint stageLevel = System.Convert.ToUInt32(param[1]);

                        if (id == info.m_id)
                        {
                            // The announcement also needs server data for the candidate partner
                            // tmpKey and a player level of at least level_limit. The first
                            // candidate that qualifies sets the tip and ends the method.
                            JewelryShiNvAllData shiNvSeverData  = JewelryStoreManage.getJewelryShiNvSeverData(tmpKey);
                            if (shiNvSeverData != null)
                            {
                                if (stageLevel == level && RoleInfo.m_uLevel >= level_limit)
                                {
                                    tips = string.Format(StringManager.GetString("SHINVKAIQITIPS"), GameCommon.GetQualityColor(tmpValue.m_Quality) + tmpValue.m_name);
                                    m_text_newRole.SetText(tips);
                                    return;
                                }
                            }
                            else
                            {
                                // A matching entry with no server data for the candidate marks it
                                // as not ok, which only leads to the label being cleared below.
                                isok = false;
                            }
                        }
                    }
                }
            }
            
            // The tip is set only right before a return, so reaching this point means nothing was
            // announced, and the label stays empty.
            if (!isok)
            {
                m_text_newRole.SetText("");
            }
        }
    }
}
