/*
 * Shows partners the player has just obtained, one at a time, in a panel built in OnCreate.
 * ShowListPartner queues ids, and ShowNextPartner shows the front of the queue on each close click
 * or space press until it is empty, then the panel closes. ShowPartner can first play a 3.6 second
 * draw effect that hides every other panel. ShowPartnerCompose can instead play a compose effect.
 * OnUpdate drives these countdowns and calls ShowPartner again when they expire. ShowPartnerInfo
 * fills the info list with skill rows and bond partners, and SkillTextRenderCallBack moves later
 * rows down once the text height is known.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class UIShopPartnerShow : IGameUI<UIShopPartnerShow>
{ 
    private const float ZIZHI_TIME = 0.6f;                             //资质动作时间
    private UIPanel m_uiPanel = null;
    private UIText  m_txtName = null;
    private UIText  m_txtRoleType = null;
    private UIImage m_imageCampType = null;
    private UIImage m_imageJobTypeBG = null;
    private UIObject3D m_3DModel = null;
    private UIObject3D m_effect = null;
    /// <summary>
    /// Three image slots, one per decimal digit of the partner's aptitude value, loaded in
    /// ShowPartner.
    /// </summary>
    private UIImage[] m_imgZiZhi = new UIImage[3];
    private UIList m_listInfo = null;
    private IRenderInstance m_effectChouKa = null;
    /// <summary>
    /// Set by ShowPartnerCompose. While it is true and no draw effect runs, OnUpdate counts
    /// m_fDelayTime down and then shows the stored partner.
    /// </summary>
    private bool m_bShowCompose = false;
    /// <summary>
    /// While true, OnClickClose returns at once. OnUpdate clears it when m_fHoldTime runs out and
    /// then shows txt_tips.
    /// </summary>
    private bool m_bHold = true;
    /// <summary>
    /// True while the draw effect plays. OnUpdate counts m_fEffectTime down and ends the effect at
    /// zero, and OnClickPass can end it early.
    /// </summary>
    private bool m_bStartShowEffect = false;
    /// <summary>
    /// Stored by ShowListPartner so every partner queued in that call gets the same effect choice.
    /// </summary>
    private bool m_bShowEffect = false;
    /// <summary>
    /// Compose countdown in seconds, restored to 1.5 after each compose finishes.
    /// </summary>
    private float m_fDelayTime = 1.5f;
    /// <summary>
    /// Starts at 0.5 seconds. ShowPartnerCompose sets it to m_fDelayTime + 0.2, for example 1.5 +
    /// 0.2 = 1.7, so closing stays blocked until just after the composed partner appears.
    /// </summary>
    private float m_fHoldTime = 0.5f;
    private float m_fTipsTime = 0.0f;
    private const float m_fEffectDelayTime = 3.6f;
    /// <summary>
    /// Draw effect countdown. It is reset to m_fEffectDelayTime both when an effect starts and when
    /// one ends.
    /// </summary>
    private float m_fEffectTime = m_fEffectDelayTime;
    /// <summary>
    /// Id of the partner on screen, or of the partner waiting for a countdown to finish before it
    /// is shown.
    /// </summary>
    private uint m_nDefineID = 0;
    /// <summary>
    /// Pending partner ids. ShowNextPartner shows the front id and then removes it.
    /// </summary>
    private List<uint> m_listShow = new List<uint>();

    /// <summary>
    /// 创建
    /// </summary>
    protected override void OnCreate()
    {
        //创建界面
        m_uiPanel = UIManager.CreatePanel("ui/uishoppartnershow.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_pass", OnClickPass, UIObject.UIObjectType.TypeMax, null);
        // The space key takes the same path as the close button. ShowChouKaEffect removes this
        // handler while the draw effect plays and restores it afterwards.
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_uiPanel.SetObjectVisible("btn_pass", false);
        m_uiPanel.SetObjectVisible("txt_tips", false);

        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtRoleType = m_uiPanel.GetObject("role_type", UIObject.UIObjectType.Text) as UIText;
        m_imageCampType = m_uiPanel.GetObject("camp_type", UIObject.UIObjectType.Image) as UIImage;
        m_imageJobTypeBG = m_uiPanel.GetObject("job_type_bg", UIObject.UIObjectType.Image) as UIImage;
        m_3DModel = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_effect = m_uiPanel.GetObject("partner_effect", UIObject.UIObjectType.Object3D) as UIObject3D;
        
        for (int i = 0; i < 3; ++i)
        {
            m_imgZiZhi[i] = m_uiPanel.GetObject("zhenrong_zizhi" + i, UIObject.UIObjectType.Image) as UIImage;
            // Aptitude digits stay hidden until ShowPartner loads a partner with a nonzero
            // aptitude.
            m_imgZiZhi[i].SetVisible(false);
        }
        m_listInfo = m_uiPanel.GetObject("list_info", UIObject.UIObjectType.List) as UIList;
        m_listInfo.m_bIgnoreNoEvent = true;
        // Clicks on the info list also go to OnClickClose, so they advance the queue or close the
        // panel just like the close button.
        m_listInfo.m_pCallBack = OnClickClose;
    }
		
    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {
        //删除界面
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 更新
    /// </summary>
    internal override void OnUpdate()
    {


        // The draw effect branch comes first. While the effect runs, the hold and compose
        // countdowns do not advance.
        if (m_bStartShowEffect)
        {
            BattleManager.m_fBattleTime = GameRoot.m_fTimeSinceGameStart;
            m_fEffectTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fEffectTime < 0.0f)
            {
                // When the 3.6 second countdown drops below zero, the effect is torn down and
                // ShowPartner is called without the effect flag, which fills in the details.
                // OnClickPass does the same steps.
                ShowChouKaEffect(false);
                ShowPartner(m_nDefineID);
                m_bStartShowEffect = false;
                m_fEffectTime = m_fEffectDelayTime;
            }
        }
        
        else
        {
            if (m_bHold)
            {
                // Time is subtracted per frame. With the initial 0.5, tips appear and closing is
                // allowed about half a second after the panel starts updating.
                m_fHoldTime -= GameRoot.m_fTimeSinceLastFrame;
                if (m_fHoldTime < 0.0f)
                {
                    m_bHold = false;
                    m_uiPanel.SetObjectVisible("txt_tips", true);
                }
            }

            if (m_bShowCompose)
            {
                // After the delay, the partner is shown, the delay goes back to 1.5, and the
                // compose effect object loaded by ShowPartnerCompose is destroyed.
                m_fDelayTime -= GameRoot.m_fTimeSinceLastFrame;
                if (m_fDelayTime < 0.0f)
                {
                    ShowPartner(m_nDefineID);
                    m_bShowCompose = false;
                    m_fDelayTime = 1.5f;
                    m_effect.Destroy();
                }
            }
        }
    }

    private void OnClickClose()
    {
		// Clicks and space presses do nothing while the hold is active.
		if (m_bHold) 
        {
			return;
		}
		
		//展示下一个
		if (ShowNextPartner()) 
        {
			return;
		}

		IGameUI<UIShopPartnerShow>.Close(true);
		// After closing, guide list 5 starts only at role level 3 and guide list 43 only at level
		// 9, and each only if that guide exists.
		if (RoleInfo.m_uLevel == 3 && GuideManager.GuideExist(5))
		{
			GuideManager.StartGuideList(5, false);
		}	
		if (RoleInfo.m_uLevel == 9 && GuideManager.GuideExist(43))
		{
			GuideManager.StartGuideList(43, false);
		}
    }

    private void OnClickPass()
    {
        // The skip button only acts while the draw effect runs. It ends the effect the same way
        // the OnUpdate timer does.
        if (m_bStartShowEffect)
        {
            ShowChouKaEffect(false);
            ShowPartner(m_nDefineID);
            m_bStartShowEffect = false;
            m_fEffectTime = m_fEffectDelayTime;
        }
    }

    //是否显示特效
    internal void ShowPartner(uint nDefineID, bool bShowEffect = false)
    {
        m_nDefineID = nDefineID;
        
        if (bShowEffect)
        {
            m_bStartShowEffect = true;
            m_fEffectTime = m_fEffectDelayTime;
            ShowChouKaEffect(true);
        }
        else
        {
            m_uiPanel.SetObjectVisible("chouka_bg", true);
            m_uiPanel.SetObjectVisible("chouka_biaotibg", true);
            m_uiPanel.SetObjectVisible("job_type_bg", true);
            m_uiPanel.SetObjectVisible("role_type", true);
            m_uiPanel.SetObjectVisible("camp_type", true);
            m_uiPanel.SetObjectVisible("zhenrong_zizhi", true);

            Partner.Config cfg = Partner.GetPartnerItem(nDefineID);
            if (cfg != null)
            {
                m_3DModel.Load(cfg.m_uModelID, false);
                m_3DModel.m_strInitAnimName = "daiji_zhanli_teshu";
                // Only the first configured sound plays, and only when the config lists any.
                if (cfg.sounds.Length > 0) AudioManager.Play("audio/"+cfg.sounds[0] + ".wav.audio", false);
                
                m_txtName.SetText(GameCommon.GetQualityColor(cfg.m_strName, cfg.m_uQuality));
                GameCommon.SetCampType(m_imageCampType, cfg.m_uCampType);
                GameCommon.SetRoleType(m_imageJobTypeBG, m_txtRoleType, cfg.m_uJobType);

                // The digits of the aptitude number pick the images. For example, 123 gives "123",
                // so slots 0 to 2 load zhenrong_zizhi1, zhenrong_zizhi2 and zhenrong_zizhi3. A
                // two-digit value leaves slot 2 hidden, and 0 hides the whole group.
                string szCaiHua = cfg.m_nZiZhi.ToString();
                bool bShowCaihua = szCaiHua != "0" && szCaiHua != "";
                m_uiPanel.SetObjectVisible("zhenrong_zizhi", bShowCaihua);
                for (int i = 0; i < 3; ++i)
                {
                    if (szCaiHua.Length > i && bShowCaihua)
                    {
                        m_imgZiZhi[i].Load("zhenrong_zizhi" + szCaiHua[i], false);
                        m_imgZiZhi[i].SetVisible(true);
                    }
                    else
                    {
                        m_imgZiZhi[i].SetVisible(false);
                    }
                }
            }
            // This runs even when no config is found. In that case ShowPartnerInfo only clears the
            // list and adjusts its size.
            ShowPartnerInfo(nDefineID);
            AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
        }
    }


    private void ShowPartnerInfo(uint nDefineID)
    {
        // Clearing first means repeated calls replace the previous lines instead of adding to
        // them.
        m_listInfo.Clear();

        Partner.Config cfg = Partner.GetPartnerItem(nDefineID);
        if (cfg != null)
        {
            UIList.Element ele = m_listInfo.AddLine(0);
            // Skill ids are separated by dashes. For example, "1001-1002" fills rows 0 and 1, and
            // row 2 falls through to the compose skill branch. Convert.ToInt32 below throws on a
            // part that is not a number.
            string[] strSkill = cfg.m_strSkillIDs.Split('-');
            for (int i = 0; i < 3; ++i)
            {
                UIText skillDesc = ele.m_Collection.GetObject("txt_skill" + i, UIObject.UIObjectType.Text) as UIText;
                if (i < strSkill.Length)
                {
                    int nSkillID = Convert.ToInt32(strSkill[i]);
                    SkillConfig.SkillDesc desc = SkillConfig.GetSkillDesc(nSkillID, 1);
                    if (desc != null)
                    {
                        // Existing color codes are stripped and a single color prefix of 8
                        // characters is put in front.
                        string strDesc = "#cffe53a" + GameCommon.ClearColor(desc.m_strDesc);
                        string parterStr = "#C#s0.900";
                        // This looks for the first literal backslash followed by n. Because the
                        // 8-character prefix comes before it, any match has index 8 or more, so
                        // the check below passes whenever the sequence is present.
                        int index = strDesc.IndexOf("\\n");
                        // Only the third row gets the bracketed SKILL_ACTOR label, placed in front
                        // of the inserted marker.
                        if (i == 2)
                        {
                            //有侠客技能
                            parterStr = "【" + StringManager.GetString("SKILL_ACTOR") + "】" + parterStr;
                        }
                        if (index > 0)
                        {
                            strDesc = strDesc.Insert(index, parterStr);
                        }

                        skillDesc.SetText(strDesc);
                        // The callback runs once the text has rendered. m_UserData carries the
                        // line element whose rows and size it adjusts.
                        skillDesc.m_pParseCallBack = SkillTextRenderCallBack;
                        skillDesc.m_UserData = ele;
                    }
                    else
                    {
                        ele.m_Collection.SetObjectVisible("img_skill" + i, false);
                        ele.m_Collection.SetObjectVisible("txt_title" + i, false);
                        ele.m_Collection.SetObjectVisible("txt_skill" + i, false);
                        // A hidden row takes one font size off the line height. Every hidden-row
                        // branch below does the same.
                        ele.m_fSize -= skillDesc.m_uFontSize;
                    }
                }
                else
                {
                    // When fewer than three skill ids are listed, the third row shows the
                    // partner's compose skill, unless m_strHeJi is "0".
                    if (i == 2 && cfg.m_strHeJi != "0")
                    {
                        SkillConfig.Skill skill = SkillConfig.GetComposeSkill(cfg.m_uID);
                        if (skill != null)
                        {
                           Partner.Config str = Partner.GetPartnerBySkill(skill.m_uConfigID);
                            SkillConfig.SkillDesc desc = SkillConfig.GetSkillDesc((int)skill.m_uConfigID, 1);
                            if (desc != null)
                            {
                                string strDesc = "#cffe53a" + GameCommon.ClearColor(desc.m_strDesc);
                                int nIndex = strDesc.IndexOf("\\n");
                                if (nIndex > 0)
                                {
                                    strDesc = strDesc.Insert(nIndex, "#C#s0.900");
                                }

                                skillDesc.SetText(strDesc);
                                skillDesc.m_pParseCallBack = SkillTextRenderCallBack;
                                skillDesc.m_UserData = ele;
                            }
                            else
                            {
                                ele.m_Collection.SetObjectVisible("img_skill" + i, false);
                                ele.m_Collection.SetObjectVisible("txt_title" + i, false);
                                ele.m_Collection.SetObjectVisible("txt_skill" + i, false);
                                ele.m_fSize -= skillDesc.m_uFontSize;
                            }
                        }
                        else
                        {
                            ele.m_Collection.SetObjectVisible("img_skill" + i, false);
                            ele.m_Collection.SetObjectVisible("txt_title" + i, false);
                            ele.m_Collection.SetObjectVisible("txt_skill" + i, false);
                            ele.m_fSize -= skillDesc.m_uFontSize;
                        }
                    }
                    else
                    {
                        ele.m_Collection.SetObjectVisible("img_skill" + i, false);
                        ele.m_Collection.SetObjectVisible("txt_title" + i, false);
                        ele.m_Collection.SetObjectVisible("txt_skill" + i, false);
                        ele.m_fSize -= skillDesc.m_uFontSize;
                    }
                }
            }

            // The uuid list and the level list are filled in step, so index i refers to the same
            // bond partner in both.
            List<string> listUUID = new List<string>();
            List<uint> listLevel = new List<uint>();
            GetJiBan(nDefineID, listUUID, listLevel);
            if (listUUID.Count > 0)
            {
                UIList.Element eleJiban = m_listInfo.AddLine(1);
                // The line template holds five head slots. With more than five bond partners, a
                // second row of five clones is placed 120 units lower, the line grows by 120 and
                // nPartnerNum becomes 10. For example, 7 partners fill slots 0 to 6 and hide slots
                // 7 to 9, and only the first 10 are ever shown.
                uint nPartnerNum = 5;              
                //超5个侠客
                if (listUUID.Count > 5)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        UIIcon imgHead = eleJiban.m_Collection.GetObject("icon_head_" + i, UIObject.UIObjectType.Icon) as UIIcon;
                        UIImage imgBG = eleJiban.m_Collection.GetObject("img_bg_" + i, UIObject.UIObjectType.Image) as UIImage;
                        UIText txtDesc = eleJiban.m_Collection.GetObject("txt_active_level_" + i, UIObject.UIObjectType.Text) as UIText;

                        UIIcon headClone = eleJiban.m_Collection.CloneObject(imgHead, "icon_head_" + (5 + i)) as UIIcon;
                        UIImage imgCloneBG = eleJiban.m_Collection.CloneObject(imgBG, "img_bg_" + (5 + i)) as UIImage;
                        UIText cloneDesc = eleJiban.m_Collection.CloneObject(txtDesc, "txt_active_level_" + (5 + i)) as UIText;

                        headClone.m_fInitY = imgHead.m_fInitY + 120.0f;
                        imgCloneBG.m_fInitY = imgBG.m_fInitY + 120.0f;
                        cloneDesc.m_fInitY = txtDesc.m_fInitY + 120.0f;

                        nPartnerNum++;
                    }
                    eleJiban.m_fSize += 120.0f;
                }

                for (int i = 0; i < nPartnerNum; ++i)
                {
                    UIIcon imgHead = eleJiban.m_Collection.GetObject("icon_head_" + i, UIObject.UIObjectType.Icon) as UIIcon;
                    UIImage imgBG = eleJiban.m_Collection.GetObject("img_bg_" + i, UIObject.UIObjectType.Image) as UIImage;
                    UIText txtDesc = eleJiban.m_Collection.GetObject("txt_active_level_" + i, UIObject.UIObjectType.Text) as UIText;
                    if (i < listUUID.Count && i < listLevel.Count)
                    {
                        RolePartner.PartnerItem rp = RolePartner.GetPlayerPartner(listUUID[i]);
                        // If the uuid no longer resolves to an owned partner, the slot stays
                        // visible but is not loaded.
                        if (rp != null)
                        {
                            imgHead.LoadItem(rp.m_Config, true);
                            txtDesc.SetText(string.Format(StringManager.GetString("JIBAN_ACTIVE_LEVEL"), listLevel[i]));
                        }
                    }
                    else
                    {
                        imgHead.SetVisible(false);
                        imgBG.SetVisible(false);
                        txtDesc.SetVisible(false);
                    }
                }
            }
        }

        m_listInfo.AdjustSize();
    }

    /// <summary>
    /// The text object's name is "txt_skill" (9 characters) plus the row index, so Substring(9)
    /// gives the index. Any height beyond one font row moves the later rows down: row 0 moves rows
    /// 1 and 2, row 1 moves row 2, and row 2 moves none. The line grows by the same amount. For
    /// example, a render height of 60 with font size 20 gives a shift of 40.
    /// </summary>
    private void SkillTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element ele = (UIList.Element)txtInfo.m_UserData;
        float nOffsetRowHeight = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
        int nIndex = Convert.ToInt32(txtInfo.m_strName.Substring(9));
        if (nIndex == 0)
        {
            ele.m_Collection.GetObject("img_skill1", UIObject.UIObjectType.Image).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("txt_title1", UIObject.UIObjectType.Text).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("txt_skill1", UIObject.UIObjectType.Text).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("img_skill2", UIObject.UIObjectType.Image).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("txt_title2", UIObject.UIObjectType.Text).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("txt_skill2", UIObject.UIObjectType.Text).m_fInitY += nOffsetRowHeight;
        }
        else if (nIndex == 1)
        {
            ele.m_Collection.GetObject("img_skill2", UIObject.UIObjectType.Image).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("txt_title2", UIObject.UIObjectType.Text).m_fInitY += nOffsetRowHeight;
            ele.m_Collection.GetObject("txt_skill2", UIObject.UIObjectType.Text).m_fInitY += nOffsetRowHeight;
        }            
        ele.m_fSize += nOffsetRowHeight;
        m_listInfo.AdjustSize();
        // Removing the callback means a later re-render does not move the rows a second time.
        txtInfo.m_pParseCallBack = null;
    }

    //获取侠客羁绊
    private void GetJiBan(uint uDefineID, List<string> listUUID, List<uint> listLevel)
    {
        listUUID.Clear();
        listLevel.Clear();
        
        foreach (FormationManager.PlayerFormationData formation in FormationManager.m_FormationDataList)
        {     
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(formation.GetPosData(FormationManager.FormationPosType.partner));
            if (partner == null) { continue; }
            uint partnerId = partner.m_Config.m_uID / 10;
            uint chipId = uDefineID / 10;
            if (partnerId == chipId)
            {
                continue;
            }           
            string[] arrJiban = partner.m_Config.m_strJiBan.Split('-');

            foreach (string strID in arrJiban)
            {
                if (strID == "none")
                {
                    break;
                }
                uint uJiBanID = Convert.ToUInt32(strID);
                JiBan.JiBanItem info = JiBan.GetPartnerJiBan(uJiBanID);
                if (info != null)
                {
                    if (info.m_strType == "partner" && info.m_strIdList.Contains(uDefineID.ToString()))
                    {
                        // Each partner uuid is added at most once, which keeps the two output
                        // lists the same length.
                        if (listUUID.Contains(partner.uuid))
                        {                            
                            continue;
                        }
                        listUUID.Add(partner.uuid);
                        listLevel.Add(info.m_uLevelLimit);
                    }
                }            
            }     
        }
    }
    
    /// <summary>
    /// Starts the compose display. It hides the header widgets, plays UI effect 46 in m_effect and
    /// blocks closing. OnUpdate shows the partner when m_fDelayTime runs out.
    /// </summary>
    internal void ShowPartnerCompose(uint nDefineID)
    {
        m_nDefineID = nDefineID;
        m_bShowCompose = true;
        m_bHold = true;
        m_fHoldTime = m_fDelayTime + 0.2f;
        m_uiPanel.SetObjectVisible("chouka_bg", false);
        m_uiPanel.SetObjectVisible("chouka_biaotibg", false);
        m_uiPanel.SetObjectVisible("job_type_bg", false);
        m_uiPanel.SetObjectVisible("role_type", false);
        m_uiPanel.SetObjectVisible("camp_type", false);
        m_uiPanel.SetObjectVisible("zhenrong_zizhi", false);
        m_effect.LoadUIEffect(46);
    }

    private uint GetHasPartnerNum(uint defineID)
    {
        uint nNum = 0;
        for (int i = 0; i < RolePartner.m_ListPartners.Count; ++i)
        {
            if (RolePartner.m_ListPartners[i].m_Config.m_uID == defineID)
            {
                nNum++;
            }
        }
        return nNum;
    }


    /// <summary>
    /// Maps quality 4, 5 and 6 to tip image names. Any other quality falls back to the name used
    /// for quality 4.
    /// </summary>
    private string GetParterQuality(uint uQuality)
    {
        string strQuality = "ui_tips_zise";
        switch (uQuality)
        {
            case 4:
                strQuality = "ui_tips_zise";
                break;
            case 5:
                strQuality = "ui_tips_chengse";
                break;
            case 6:
                strQuality = "ui_tips_hongse";
                break;
        }
        return strQuality;
    }

    /// <summary>
    /// With true, it hides every other panel and every object of this panel except the skip button,
    /// turns off closing by space, then creates the effect prefab and starts the camera animation
    /// and the sound. With false, it makes all of this panel's objects visible again, hides the
    /// skip button, restores closing by space and destroys the effect instance.
    /// </summary>
    private void ShowChouKaEffect(bool bShow)
    {
        if (bShow)
        {
            ShowUI(false);
            m_uiPanel.SetObjectVisible("btn_pass", true);
            m_uiPanel.m_SpaceCallBack = null;
            m_effectChouKa = ResourceManager.CreateInstance("prefab/effect/ui/effect_shangcheng_chouka03.prefab.fab", ResourceManager.EParentType.Effect, false, true);
            BattleManager.m_fBattleTime = GameRoot.m_fTimeSinceGameStart;
            CameraManager.SetAnimation("chouka_anim", Vector3.zero, Quaternion.identity);
            AudioManager.Play("audio/yinxiao_xinchouka.wav.audio");
        }
        else
        {      
            ShowUI(true);
            m_uiPanel.SetObjectVisible("btn_pass", false);
            m_uiPanel.m_SpaceCallBack = OnClickClose;
            if (m_effectChouKa != null)
            {
                m_effectChouKa.Destroy();
            }
        }
    }
    private void ShowUI(bool bShow)
    {
        for(int i = 0; i < UIManager.m_ListPanel.Count; ++i)
        {
            UIPanel panel = UIManager.m_ListPanel[i];
            // Null entries, this panel and the panel whose file name is "namerender" are left as
            // they are.
            if(panel != m_uiPanel && panel != null && panel.m_strFileName != "namerender")
            {
                panel.m_bVisible = bShow;
            }
        }
        
        if (m_uiPanel != null)
        {
            for (int j = 0; j < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++j)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[j];
                // btn_pass is skipped here and handled by ShowChouKaEffect.
                if (obj != null && obj.m_strName != "btn_pass")
                {
                    obj.SetVisible(bShow);
                }
            }        
        }
    }
    /// <summary>
    /// Returns the description of the last skill id that starts with "2", unless an id starting
    /// with "3" exists, in which case that one wins. For example, "1001-2001-3001" gives 3001. If
    /// neither kind is present, skill id 0 is looked up.
    /// </summary>
    private string GetSkillDesc(uint uDefineID)
    {
        string strDesc = "";
        Partner.Config cfg = Partner.GetPartnerItem(uDefineID);
        if (cfg != null)
        {
            int nSkillID = 0;
            int nHeji = 0;
            string[] arrLastSkill = cfg.m_strSkillIDs.Split('-');
            for (int i = 0; i < arrLastSkill.Length;++i)
            {
                if (arrLastSkill[i].StartsWith("2"))
                    nSkillID = int.Parse(arrLastSkill[i]);
                else if (arrLastSkill[i].StartsWith("3"))
                    nHeji = int.Parse(arrLastSkill[i]);
            }            
            if (nHeji != 0)
                nSkillID = nHeji;
            SkillConfig.SkillDesc desc = SkillConfig.GetSkillDesc(nSkillID, 1);
            if (desc != null)
            {
                strDesc = desc.m_strDesc;
            }         
        }
        return strDesc;
    }

    internal void ShowListPartner(List<uint> listPartner, bool bShowEffect)
    {
        // The ids are copied into the queue, so removing entries from it leaves the caller's list
        // unchanged. The first partner is shown immediately.
        m_listShow.Clear();
        m_listShow.AddRange(listPartner);
        m_bShowEffect = bShowEffect;
        ShowNextPartner();
    }

    /// <summary>
    /// Returns false once the queue is empty, and OnClickClose then closes the panel.
    /// </summary>
    private bool ShowNextPartner()
    {
        if (m_listShow.Count > 0)
        {
            ShowPartner(m_listShow[0], m_bShowEffect);
            m_listShow.RemoveAt(0);
            return true;
        }
        else return false;
    }
}
