/*
 * Builds and drives the partner details panel. OnCreate loads the layout, wires the button
 * callbacks and caches the widgets. ShowPartner then stores a partner uuid, and ShowPartnerInfo
 * fills the name, model, stars, stats, skill, talent and description rows of the info list. Text
 * rows whose rendered height differs from their font size report back through parse callbacks,
 * which grow their list element, move sibling widgets and call AdjustSlider so a scroll position
 * requested through SetTianFuSlider or SetGuWuSlider stays applied. ShowJiBan toggles a second
 * list built from the partner's dash-separated JiBan ids. The change and get-down buttons act on
 * the static m_curChangePartnerPos, and OnUpdate counts down the voice timer that OnButtonVoice
 * starts.
 */
using System.IO.Compression;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Derives from IGameUI with itself as the type argument, the same generic through which this class
/// reaches UIPartnerMain, UIChangePartner, UIStory and UIPartnerChipInfo1.
/// </summary>
internal class UIPartnerInformation : IGameUI<UIPartnerInformation>
{
    /// <summary>
    /// Static, so one value is shared by all instances and outlives a panel. ShowPartnerInfo
    /// refreshes it from FormationManager.GetPartnerPos, and the change and get-down handlers read
    /// it. Values above 6 show the get-down button and open the change panel in mode 1. Values
    /// above 1 show the change button.
    /// </summary>
    static uint m_curChangePartnerPos = 0;
    /// <summary>
    /// Shown only when OpenLimit.GetOpen(93) and BiographyConfig.CheckIsHaveZj both hold for the
    /// displayed partner; otherwise ShowPartnerInfo hides it.
    /// </summary>
    private UIIcon m_iconZj = null;

    /// <summary>
    /// Must run before ShowPartner or ShowJiBan, because every cached widget field stays null until
    /// this method fills it.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerinformation.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("arrow_left", OnButtonLeft);
        m_uiPanel.SetCallBack("arrow_right", OnButtonRight);
        m_uiPanel.SetCallBack("btnchange", OnButtonChange);
        m_uiPanel.SetCallBack("btngetdown", OnButtonGetDown);
        m_uiPanel.SetCallBack("btn_voice", OnButtonVoice);
        // The effect object shares the voice handler, so a press on the playing effect reaches the
        // stop branch of OnButtonVoice while m_fVoiceTime is still positive.
        m_uiPanel.SetCallBack("effect_voice", OnButtonVoice);

        // The two JiBan buttons differ only in the fixed flag they pass, so opening and closing
        // both go through the single rebuild or reset path in ShowJiBan.
        m_uiPanel.SetCallBack("btn_jiban_open", () =>
            {
                ShowJiBan(true);
            });
        m_uiPanel.SetCallBack("btn_jiban_close", () =>
            {
                ShowJiBan(false);
            });

        m_partner3D = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_effectVoice = m_uiPanel.GetObject("effect_voice", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtLevel = m_uiPanel.GetObject("txt_level", UIObject.UIObjectType.Text) as UIText;
        m_InfoList = m_uiPanel.GetObject("listinformation", UIObject.UIObjectType.List) as UIList;

		m_JiBanList = m_uiPanel.GetObject("list_jiban", UIObject.UIObjectType.List) as UIList;
		// The JiBan list starts hidden with rolling off; ShowJiBan(true) is the only place that
		// makes it visible.
		m_JiBanList.m_bRollEnable = false;
		m_JiBanList.SetVisible(false);

		m_btnChange = m_uiPanel.GetObject("btnchange", UIObject.UIObjectType.Button) as UIButton;
		m_btnGetDown = m_uiPanel.GetObject("btngetdown", UIObject.UIObjectType.Button) as UIButton;
        m_txtRoleType = m_uiPanel.GetObject("role_type", UIObject.UIObjectType.Text) as UIText;
		
		m_imageCampType = m_uiPanel.GetObject("camp_type", UIObject.UIObjectType.Image) as UIImage;
		m_imageJobTypeBG = m_uiPanel.GetObject("job_type_bg", UIObject.UIObjectType.Image) as UIImage;
		m_imageJiBanJianTou = m_uiPanel.GetObject("image_jiantou", UIObject.UIObjectType.Image) as UIImage;
        m_iconZj = m_uiPanel.GetObject("icon_zhuanji", UIObject.UIObjectType.Icon) as UIIcon;

		// Three slots fill m_imgZiZhi, matching its array size of 3, and stay hidden until
		// ShowPartnerInfo assigns a digit to each.
		for(int i = 0; i < 3; ++i)
		{
			m_imgZiZhi[i] = m_uiPanel.GetObject("zhenrong_zizhi" + i, UIObject.UIObjectType.Image) as UIImage;
			m_imgZiZhi[i].SetVisible(false);
        }
        //觉醒等级相关
        m_imgAwakeLevelBG = m_uiPanel.GetObject("img_awake_level_bg", UIObject.UIObjectType.Image) as UIImage;
        m_txtAwakeLevel = m_uiPanel.GetObject("txt_awake_level", UIObject.UIObjectType.Text) as UIText;
        // The awake widgets stay hidden until ShowPartnerInfo finds a partner whose quality and
        // open limit qualify.
        m_imgAwakeLevelBG.SetVisible(false);
        m_txtAwakeLevel.SetVisible(false);

        // m_bPost is static, so the LOOK_PARTNER_INFO post goes out on the first creation only,
        // not on every later open of the panel.
        if(!m_bPost)
        {
            m_bPost = true;
            PostInfo.Post(PostInfo.EPostType.LOOK_PARTNER_INFO);
        }
    }

    /// <summary>
    /// Registered by ShowPartner only while the "xuemai04" guide is current. Scrolls the info list
    /// past the first element plus 145 over 0.5, then starts "xuemai05". It reads element 0, so the
    /// list must already be built, which ShowPartner ensures by filling it first.
    /// </summary>
    void OnClickGuideCallBack(GuideManager.GuideStepData guide)
    {
        m_InfoList.m_Scroll.SetSlider(m_InfoList.m_ListElement[0].m_fSize + 145, 0.5f, false);
        GuideManager.StartGuide("xuemai05", null);
    }

    protected override void OnDestroy()
    {
        // Sound playback ends before the panel is destroyed, so a clip started by a click on the
        // model stops when the panel closes.
        UIRoleSound.OnEnd();
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Zero means no clip is running, so the countdown only runs between a play in
        // OnButtonVoice and its natural end or a manual stop.
        if (m_fVoiceTime > 0)
        {
            m_fVoiceTime -= GameRoot.m_fTimeSinceLastFrame;
            // For example, a 3.0 second clip at 0.016 per frame reaches zero after about 188
            // frames. The value is then clamped to 0, the effect is removed and btn_voice is
            // shown.
            if (m_fVoiceTime <= 0)
            {
                m_fVoiceTime = 0;
                m_effectVoice.Destroy();
                m_uiPanel.SetObjectVisible("btn_voice", true);
            }
        }
    }

    void OnButtonLeft()
    {
        // Paging through partners belongs to UIPartnerMain; this panel only forwards the arrow
        // press.
        IGameUI<UIPartnerMain>.Instance().TurnLeft();
    }

    void OnButtonRight()
    {
        IGameUI<UIPartnerMain>.Instance().TurnRight();
    }

    void OnButtonChange()
    {
		// Refuses with a tip when every partner in RolePartner.m_ListPartners is already in use,
		// since there would be nothing to swap in.
		if (!CheckHasOtherPartner())
		{
			TipsManage.ShowTips(StringManager.GetString("HAVE_NO_PARTNER"), 2);
			return;
        }

        // The first call uses the default argument of Instance and the later ones pass false, the
        // form ChangeCallBack also uses to test for an existing instance.
        IGameUI<UIChangePartner>.Instance();
        IGameUI<UIChangePartner>.Instance(false).m_curChangePartnerPos = m_curChangePartnerPos;
        IGameUI<UIChangePartner>.Instance(false).m_strOperation = "change";
        // Positions above 6 open mode 1 and all others mode 0, so position 7 gives 1 and position
        // 3 gives 0.
        IGameUI<UIChangePartner>.Instance(false).OpenUI((m_curChangePartnerPos > 6) ? 1 : 0, "", null);
        // Set after OpenUI, so ChangeCallBack runs when the change panel closes.
        IGameUI<UIChangePartner>.Instance(false).m_pCloseCallback = ChangeCallBack;
	}

    /// <summary>
    /// Runs the main panel's close callback first and only then closes it, so the callback still
    /// sees the open main panel.
    /// </summary>
    void ChangeCallBack()
    {
        if(IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback.Invoke();
            IGameUI<UIPartnerMain>.Close(false);
        }
    }

	/// <summary>
	/// Returns true at the first partner that FormationManager.IfPartnerOnUse reports as free. An
	/// empty partner list returns false.
	/// </summary>
	private bool CheckHasOtherPartner()
	{
		foreach (var p in RolePartner.m_ListPartners)
		{
			if (FormationManager.IfPartnerOnUse(p.m_Config.m_uID) == false)
				return true;
		}
		return false;
	}

	void OnButtonGetDown()
	{
		// Sends a "down" request with mtype 1 for the shown partner's position and uuid, then
		// closes UIPartnerMain at once without waiting for a reply.
		Network.Send(new CS_FormationOperatePacket()
		{
			operate = "down",
			mtype = 1,
			partnerpos = m_curChangePartnerPos,
			uuid = m_strCurPartnerUUID
		});

        IGameUI<UIPartnerMain>.Close(false);
	}

    void OnButtonVoice()
    {
        // Nothing happens when the uuid has no partner entry or the config lists no sounds; only
        // sounds[0] is ever played.
        RolePartner.PartnerItem pInfo = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (pInfo == null)
            return;
        if (pInfo.m_Config.sounds.Length <= 0)
            return;
        // Acts as a toggle: a positive timer means a clip is running, so the press stops it
        // instead of starting another.
        if (m_fVoiceTime <= 0)
        {
            // The clip path is "audio/" plus the first sound name plus ".wav.audio". The stop
            // branch must build the identical string to reach the same clip.
            IRenderInstance instance = AudioManager.Play("audio/" + pInfo.m_Config.sounds[0] + ".wav.audio", true);
            // The countdown length comes from the config's soundLength, not from the clip itself,
            // and OnUpdate ends the effect when it runs out.
            m_fVoiceTime = pInfo.m_Config.soundLength;
            m_effectVoice.LoadUIEffect(181, 0.0f);
        }
        else
        {
            AudioManager.Stop("audio/" + pInfo.m_Config.sounds[0] + ".wav.audio");
            m_fVoiceTime = 0;
            m_effectVoice.Destroy();
        }
    }

    /// <summary>
    /// Five star slots. Backgrounds show when m_nOpenUse[5] is 1 and nLevel has reached the open
    /// level of limit 26. A filled star i also needs starlevel &gt; i, so starlevel 3 lights stars
    /// 0, 1 and 2 over five backgrounds.
    /// </summary>
    private void ShowStars(int starlevel, uint nLevel, Partner.Config pInfo)
    {
        OpenLimit.LimitItem pDate = OpenLimit.GetOpenLimit(26);
        for (int i = 0; i < 5; ++i)
        {
            m_uiPanel.SetObjectVisible("star" + i, pInfo.m_nOpenUse[5] == 1 && pDate.m_nOpenLevel <= nLevel && starlevel > i);
            // The negated comparison equals m_nOpenLevel <= nLevel, the same gate as the filled
            // star without the count test.
            m_uiPanel.SetObjectVisible("starbg" + i, pInfo.m_nOpenUse[5] == 1 && !(pDate.m_nOpenLevel > nLevel));
        }
    }

   /// <summary>
   /// Public entry point. It stores the uuid before ShowPartnerInfo runs, because every later
   /// lookup in this class reads m_strCurPartnerUUID. The two flags set arrow visibility only.
   /// </summary>
   internal void ShowPartner(string uuid, bool bTutnLeft, bool bTutnRight)
    {
        m_strCurPartnerUUID = uuid;
        m_uiPanel.SetObjectVisible("arrow_left", bTutnLeft);
        m_uiPanel.SetObjectVisible("arrow_right", bTutnRight);
 
        ShowPartnerInfo();

        // Registered after the list is filled, so OnClickGuideCallBack can measure element 0.
        if (GuideManager.IsCurrentGuide("xuemai04"))
        {
            GuideManager.m_ClickCallBack = OnClickGuideCallBack;
        }
    
    }

    private void OnOpenZj(uint uid)
    {
        // Runs the skip step first, then opens the UIStory page for all entries with the partner
        // config id cast to int.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        IGameUI<UIStory>.Instance().ShowStoryPage(UIStory.ShowPageType.All, (int)uid);
    }

    /// <summary>
    /// Rebuilds the whole panel for m_strCurPartnerUUID. An empty uuid skips everything except the
    /// final JiBan collapse.
    /// </summary>
    void ShowPartnerInfo()
    {
        if (m_strCurPartnerUUID != "")
        {
            m_curChangePartnerPos = FormationManager.GetPartnerPos(m_strCurPartnerUUID);

            // For example, position 7 shows both buttons, position 3 shows only change, and
            // position 1 shows neither.
            m_btnGetDown.SetVisible(m_curChangePartnerPos > 6);
            m_btnChange.SetVisible(m_curChangePartnerPos > 1);

            var pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
            // Both the open limit and CheckIsHaveZj must pass for the icon to show. The callback
            // closes over this call's pData, so it opens the story of the partner shown at that
            // moment.
            bool bZj = OpenLimit.GetOpen(93);
            if(bZj)
            {
                var zjUnlock = BiographyConfig.CheckIsHaveZj(pData.m_Config.m_uID);
                if(zjUnlock)
                {
                    m_iconZj.SetVisible(true);
                    m_iconZj.m_pCallBack = () =>
                    {
                        OnOpenZj(pData.m_Config.m_uID);
                    };
                }
                else
                {
                    m_iconZj.SetVisible(false);
                }
            }
            else
            {
                m_iconZj.SetVisible(false);
            }

            if(pData != null)
            {
                //模型
                {
                    // Three specific config ids load a UI effect with alignment 1, click type 1
                    // and zero rotation in place of a model. Every other partner loads m_uModelID
                    // with alignment 2, click type 2 and a named starting animation.
                    if(pData.m_Config.m_uID == 24511)
                    {
                        m_partner3D.LoadUIEffect(85, 0.0f);
                        m_partner3D.m_nAlignY = 1;
                        m_partner3D.m_nClickType = 1;
                        m_partner3D.m_fObjectRotate = 0;
                    }
                    else if(pData.m_Config.m_uID == 24521)
                    {
                        m_partner3D.LoadUIEffect(86, 0.0f);
                        m_partner3D.m_nAlignY = 1;
                        m_partner3D.m_nClickType = 1;
                        m_partner3D.m_fObjectRotate = 0;
                    }
                    else if(pData.m_Config.m_uID == 24531)
                    {
                        m_partner3D.LoadUIEffect(87, 0.0f);
                        m_partner3D.m_nAlignY = 1;
                        m_partner3D.m_nClickType = 1;
                        m_partner3D.m_fObjectRotate = 0;
                    }
                    else
                    {
                        m_partner3D.Load(pData.m_Config.m_uModelID);
                        m_partner3D.m_nAlignY = 2;
                        m_partner3D.m_nClickType = 2;
                        m_partner3D.m_strInitAnimName = "daiji_zhanli_teshu";
                    }
                    // Applied after either branch, with the level derived from tplevel and the
                    // config id.
                    m_partner3D.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pData.tplevel, pData.m_Config.m_uID));
                    m_partner3D.m_pCallBack = UIRoleSound.OnClick;
                }
                // A partner whose position is "first" shows the role's own name. A positive
                // tplevel adds a suffix, so name "X" with tplevel 3 becomes "X+3", and tplevel 0
                // adds nothing.
                string strName = pData.m_Config.m_strPos == "first" ? RoleInfo.m_strName : pData.m_Config.m_strName;
                string strChg = pData.tplevel > 0 ? "+" + pData.tplevel : "";
                strName = strName + strChg;
                m_txtName.SetText(GameCommon.GetQualityColor(strName, pData.m_Config.m_uQuality));
                m_txtLevel.SetText(pData.m_nLevel.ToString());
                
                UIImage imgFormation = m_uiPanel.GetObject("image_yishangzhen", UIObject.UIObjectType.Image) as UIImage;
                // Made visible before loading, because a previous partner may have left it hidden.
                // Formation status takes precedence over help status, and a partner with neither
                // is hidden again.
                imgFormation.m_bVisible = true;
                if (FormationManager.IfPartnerOnFormation(pData.uuid)) imgFormation.Load("bg_yishangzhen",false);
                else if (FormationManager.IfPartnerOnHelp(pData.uuid)) imgFormation.Load("bg_yuanzhu", false);
                else imgFormation.SetVisible(false);

                // Star count is the tens part of jxlevel, so jxlevel 37 gives 3 stars.
                ShowStars(pData.jxlevel / 10, pData.m_nLevel, pData.m_Config);

                // Camp and job values outside the mapped ranges pass an empty path to Load.
                m_imageCampType.Load(GetCampRender(pData.m_Config.m_uCampType), false);
                m_imageJobTypeBG.Load(GetJobRender(pData.m_Config.m_uJobType), false);
                m_txtRoleType.SetText(GameCommon.GetJobName(pData.m_Config.m_uJobType));

                // Shown for quality 5 and above once limit 92 is open. awake_level splits into
                // blocks of six, so 14 gives stage 2 and level 2. Quality exactly 5 uses
                // plp_pinzhi0 and higher quality uses plp_pinzhi1.
                if (pData.m_Config.m_uQuality >= 5 && OpenLimit.GetOpen(92))
                {
                    m_imgAwakeLevelBG.SetVisible(true);
                    m_txtAwakeLevel.SetVisible(true);
                    uint stage = pData.awake_level / 6;
                    uint level = pData.awake_level % 6;
                    string name1 = string.Format(StringManager.GetString("STAGE_AND_LEVEL"), stage, level);
                    name1 = StringManager.GetString("PARTNER_QUALITY" + pData.m_Config.m_uQuality) + name1;
                    m_txtAwakeLevel.SetText(name1);
                    m_imgAwakeLevelBG.Load(pData.m_Config.m_uQuality == 5 ? "plp_pinzhi0" : "plp_pinzhi1");
                }
                else
                {
                    m_imgAwakeLevelBG.SetVisible(false);
                    m_txtAwakeLevel.SetVisible(false);
                }

                //伙伴资质
                string strZiZhi = pData.m_Config.m_nZiZhi.ToString();
                // The ZiZhi value is read as its decimal text, and each character picks an image.
                // For example 152 loads zhenrong_zizhi1, zhenrong_zizhi5 and zhenrong_zizhi2.
                // Characters past the third are not shown, and "0" hides all of them.
                bool bVisibleZj = !(strZiZhi == "0" || strZiZhi == "");
                m_uiPanel.SetObjectVisible("zhenrong_zizhi", bVisibleZj);
                for (int i = 0; i < 3; ++i)
                {
                    if(strZiZhi.Length > i && bVisibleZj)
                    {
                        m_imgZiZhi[i].Load("zhenrong_zizhi" + strZiZhi[i]);
                        m_imgZiZhi[i].SetVisible(true);
                    }
                    else
                    {
                        m_imgZiZhi[i].SetVisible(false);
                    }
                }

                // Cleared on each refresh. Elements then follow a fixed order: base stats
                // (template 0), skills (template 1), the optional XueMai row (template 3), the
                // optional talent and GuWu rows (template 2), and the description (template 2).
                m_InfoList.Clear();
                UIList.Element e;
                UIText txt;
                //基础属性
                e = m_InfoList.AddLine(0, false, true);
                // The suffix marks a partner whose level equals the role level, and only the
                // non-"first" branch appends it.
                string strBreak = pData.m_nLevel == RoleInfo.m_uLevel ? "(" + StringManager.GetString("STARMANJI") + ")" : "";
				txt = e.m_Collection.GetObject("txtlevelcur", UIObject.UIObjectType.Text) as UIText;
                // The "first" partner shows its level alone; others show level over role level,
                // for example 40/45.
                if (pData.m_Config.m_strPos == "first") 
                {
                    txt.SetText("#ce8e4bc" + StringManager.GetString("LEVEL") + ": #C#cffe53a" + pData.m_nLevel);
                }
                else
                {
                    txt.SetText("#ce8e4bc" + StringManager.GetString("LEVEL") + ": #C#cffe53a" + pData.m_nLevel + "/" + RoleInfo.m_uLevel + "#C" + strBreak);
                }

                txt = e.m_Collection.GetObject("txtbreaklevel", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("YINENG") + ": #C" + pData.tplevel + StringManager.GetString("JINGLIANJIE"));
                //物理防御
                txt = e.m_Collection.GetObject("txtphysdef", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("CUR_PDEF") + ": #C" + pData.def);
                //攻击力
                txt = e.m_Collection.GetObject("txtattc", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("CUR_ATTC") + ": #C" + pData.atk);
                //生命
                txt = e.m_Collection.GetObject("txthp", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("CUR_HP") + ": #C" + pData.maxhp);
                //法术防御
                txt = e.m_Collection.GetObject("txtmgicdef", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("CUR_MDEF") + ": #C" + pData.mdef);
                //血脉
                txt = e.m_Collection.GetObject("txtxuemai", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("XUEMAI_WORD") + ": #C" + string.Format(StringManager.GetString("LEVEL_JI"), pData.tmlevel));

                // Same split used for the stars: jxlevel 37 yields Ji 3 and Ci 7 for the
                // GUWU_LEVEL format.
                int nLevelJi = pData.jxlevel / 10;
                int nLevelCi = pData.jxlevel % 10;
                txt = e.m_Collection.GetObject("txtguwu", UIObject.UIObjectType.Text) as UIText;
                txt.SetText("#ce8e4bc" + StringManager.GetString("GUWU_WORD") + ": #C" + string.Format(StringManager.GetString("GUWU_LEVEL"), nLevelJi, nLevelCi));
                //天赋技能
                e = m_InfoList.AddLine(1, false, true);

                // Ids are dash-separated, so "101-102" fills slots 0 and 1 and sends slot 2 to the
                // branch without an id. Convert.ToInt32 throws on a part that is not an integer.
                string[] arySkill = pData.m_Config.m_strSkillIDs.Split('-');
                for(int i = 0; i < 3; ++i)
                {
                    txt = e.m_Collection.GetObject("txtskill" + i, UIObject.UIObjectType.Text) as UIText;
                    UIText txtTitle = e.m_Collection.GetObject("txt_title" + i, UIObject.UIObjectType.Text) as UIText;
                    UIImage imgBG = e.m_Collection.GetObject("imageskill" + i, UIObject.UIObjectType.Image) as UIImage;
                    if (i < arySkill.Length)
                    {
                        int uSkillID = Convert.ToInt32(arySkill[i]);
                        // The description depends on tmskilllevel. A null result leaves the slot's
                        // widgets as the template left them.
                        SkillConfig.SkillDesc desc = SkillConfig.GetSkillDesc(uSkillID, (int)pData.tmskilllevel);
                        if (desc != null)
                        {
                            string strDes = desc.m_strDesc;
                            //这里存在一个合击显示设置 2013.1.28
                            if (i == 2)
                            {
                                // Slot 2 is treated as a combined skill whose active state depends
                                // on formation.
                                SkillConfig.Skill skill = SkillConfig.GetSkill((uint)uSkillID);
                                bool bSkillPartner = false;
                                bool bPartner = pData.m_Config.m_strPos == "first";
                                //首先判断是否上阵
                                if (bPartner)
                                {
                                    // For the "first" partner, activity depends only on
                                    // RoleInfo.m_nDressLevel >= 5. The partner widgets are hidden,
                                    // the text moves up 130 and the element shrinks by 140, the
                                    // same offsets as the empty-slot branch.
                                    bSkillPartner = RoleInfo.m_nDressLevel >= 5;
                                    e.m_Collection.SetObjectVisible("icon_partner0", false);
                                    e.m_Collection.SetObjectVisible("icon_partner1", false);
                                    e.m_Collection.SetObjectVisible("hd_yishangzhen0", false);
                                    e.m_Collection.SetObjectVisible("hd_yishangzhen1", false);
                                    e.m_Collection.SetObjectVisible("txt_name0", false);
                                    e.m_Collection.SetObjectVisible("txt_name1",false);
                                    e.m_Collection.SetObjectVisible("hd_jiahao", false);
                                    e.m_Collection.SetObjectVisible("txt_tishi", false);
                                    txt.m_fInitY -= 130;
                                    e.m_fSize -= 140;
                                }
                                else
                                {
                                    // Starts from this partner's own formation status and ANDs in
                                    // each team member's, so one member off the formation leaves
                                    // the skill inactive.
                                    bSkillPartner = FormationManager.IfPartnerOnFormation(pData.uuid);
                                    //其次判断伙伴列表是否上阵
                                    uint[] nIDs = SkillConfig.GetTeamID(skill, pData.m_Config.m_uID);
                                    if (nIDs != null && nIDs.Length > 0)
                                    {
                                        for (int nNum = 0; nNum < nIDs.Length; ++nNum)
                                        {
                                            bSkillPartner = bSkillPartner && FormationManager.IfPartnerOnFormation(nIDs[nNum]);

					                        Partner.Config pPartnerTeamData = Partner.GetPartnerItem(nIDs[nNum]);
					                        // Only the first two team ids get widgets, because the
					                        // layout holds icon_partner0 and icon_partner1 only.
					                        if (pPartnerTeamData != null && nNum < 2)
					                        {
						                        //显示伙伴icon
						                        uint nPartnerID = nIDs[nNum];
						                        UIIcon icon = e.m_Collection.GetObject("icon_partner" + nNum, UIObject.UIObjectType.Icon) as UIIcon;
						                        UIImage image = e.m_Collection.GetObject("hd_yishangzhen" + nNum, UIObject.UIObjectType.Image) as UIImage;
						                        UIText textStarName = e.m_Collection.GetObject("txt_name" + nNum, UIObject.UIObjectType.Text) as UIText;
						                        //点击后跳转到对应的获取地点
						                        icon.LoadItem(pPartnerTeamData);
						                        // Enabled only when RolePartner.GetPartner returns
						                        // an entry for that id.
						                        icon.SetEnable(RolePartner.GetPartner(nPartnerID) == null ? false : true);					
						                        // nPartnerID is declared inside the loop, so each
						                        // lambda captures its own id instead of the final
						                        // loop value.
						                        icon.m_pCallBack = () =>
						                        {
							                        OnClickToGet(nPartnerID);
						                        };
						                        image.SetVisible(FormationManager.IfPartnerOnFormation(nPartnerID));
						                        textStarName.SetText(GameCommon.GetQualityColor(pPartnerTeamData.m_strName, pPartnerTeamData.m_uQuality));
					                        }							
                                        }
                                    }
                                }

                                // The active or inactive state picks between two default text
                                // colors for the slot.
                                uint uColor = bSkillPartner ? 0xFFFFE53A : 0xFFCFCFCF;
                                txt.SetDefaultColor(uColor);
                                // When active, the team text is appended inside the colour tags.
                                // When inactive, the title is recoloured, the background becomes
                                // im_jnbg3, and the text gets SZ_SKILL_ACTIVE for the "first"
                                // partner or the team text otherwise.
                                if(bSkillPartner) strDes = strDes + "#c8bf536" + SkillConfig.GetTeamSkillPartner(skill, null, pData.m_Config.m_uID) + "#C";
                                else
                                {
                                    txtTitle.SetDefaultColor(4289177511);
                                    imgBG.Load("im_jnbg3");
                                    if(bPartner)
                                        strDes += StringManager.GetString("SZ_SKILL_ACTIVE");
                                    else
                                        strDes += SkillConfig.GetTeamSkillPartner(skill, null, pData.m_Config.m_uID);
                                }
                            }
                            // The verbatim @"\n" finds the two characters backslash and n, not a
                            // newline. The size tag goes in just before that marker, and a marker
                            // at index 0 is skipped because of the > 0 test.
                            int nFindIndex = strDes.IndexOf(@"\n");
                            if (nFindIndex > 0)
                            {
                                strDes = strDes.Insert(nFindIndex, "#s00.90");
                            }
                            txt.SetText(strDes);
                            // The element rides along as user data so the render callback can grow
                            // it and move the slots below once the text height is known.
                            txt.m_pParseCallBack = SkillTextRenderCallBack;
                            txt.m_UserData = e;
                        }
                    }
                    else
                    {
                        // A slot past the listed ids can still show a combined skill when
                        // m_strHeJi is not "0"; otherwise the slot is collapsed.
                        if (i == 2 && pData.m_Config.m_strHeJi!="0")
                        {
                            //合击技能特殊逻辑
                            //显示合击技能和伙伴
                            SkillConfig.Skill skill = SkillConfig.GetComposeSkill(pData.m_Config.m_uID);
                            if (skill != null)
                            {
								Partner.Config  pPartner = Partner.GetPartnerBySkill(skill.m_uConfigID);
								// The element grows by one font size here, while the collapse
								// branch shrinks it by the same amount.
								e.m_fSize += txt.m_uFontSize;

                                // The starting state here is the formation status of the partner
                                // that owns the compose skill, and team members are ANDed in below
                                // as in slot 2 above.
                                bool bSkillPartner = FormationManager.IfPartnerOnFormation(pPartner.m_uID);
                                //首先判断伙伴列表是否上阵
                                uint[] nIDs = SkillConfig.GetTeamID(skill, pData.m_Config.m_uID);
                                for (int nNum = 0; nNum < nIDs.Length; ++nNum)
                                {
                                    bSkillPartner = bSkillPartner && FormationManager.IfPartnerOnFormation(nIDs[nNum]);

					                Partner.Config  pPartnerTeamData = Partner.GetPartnerItem(nIDs[nNum]);
					                if (pPartnerTeamData != null && nNum < 2)
					                {
						                //显示伙伴icon
						                uint nPartnerID = nIDs[nNum];
						                UIIcon icon = e.m_Collection.GetObject("icon_partner" + nNum, UIObject.UIObjectType.Icon) as UIIcon;
						                UIImage image = e.m_Collection.GetObject("hd_yishangzhen" + nNum, UIObject.UIObjectType.Image) as UIImage;
						                UIText textStarName = e.m_Collection.GetObject("txt_name" + nNum, UIObject.UIObjectType.Text) as UIText;
						                //点击后跳转到对应的获取地点
						                icon.LoadItem(pPartnerTeamData);
						                icon.SetEnable(RolePartner.GetPartner(nPartnerID) == null ? false : true);					
						                icon.m_pCallBack = () =>
						                {
							                OnClickToGet(nPartnerID);
						                };
						                image.SetVisible(FormationManager.IfPartnerOnFormation(nPartnerID));
						                textStarName.SetText(GameCommon.GetQualityColor(pPartnerTeamData.m_strName, pPartnerTeamData.m_uQuality));
					                }
                                }
                                uint uColor = bSkillPartner ? 0xFFFFE53A : 0xFFCFCFCF;
                                txt.SetDefaultColor(uColor);
                                SkillConfig.SkillDesc desc = SkillConfig.GetSkillDesc((int)skill.m_uConfigID, (int)pData.tmskilllevel);
                                if (desc != null)
                                {
                                    string strDes = "";
                                    if (bSkillPartner)
                                        strDes = desc.m_strDesc + "#c8bf536" + SkillConfig.GetTeamSkillPartner(skill, pPartner, pData.m_Config.m_uID) + "#C";
                                    else
                                    {
                                        txtTitle.SetDefaultColor(4289177511);
                                        imgBG.Load("im_jnbg3");
                                        strDes = desc.m_strDesc + SkillConfig.GetTeamSkillPartner(skill, pPartner, pData.m_Config.m_uID);
                                    }
                                    int nFindIndex = strDes.IndexOf(@"\n");
                                    if (nFindIndex > 0)
                                    {
                                        strDes = strDes.Insert(nFindIndex, "#s00.90");
                                    }
                                    txt.SetText(strDes);
                                    txt.m_pParseCallBack = SkillTextRenderCallBack;
                                    txt.m_UserData = e;
                                }
                            }
                        }
                        else
                        {
                            // Collapses an unused slot: title, background and partner widgets are
                            // hidden, text moves up 130, and the element shrinks by one font size
                            // plus 140.
                            txtTitle.SetVisible(false);
                            imgBG.SetVisible(false);
                            e.m_fSize -= txt.m_uFontSize;
                            txt.SetText("");
                            e.m_Collection.SetObjectVisible("icon_partner0", false);
                            e.m_Collection.SetObjectVisible("icon_partner1", false);
                            e.m_Collection.SetObjectVisible("hd_yishangzhen0", false);
                            e.m_Collection.SetObjectVisible("hd_yishangzhen1", false);
                            e.m_Collection.SetObjectVisible("txt_name0", false);
                            e.m_Collection.SetObjectVisible("txt_name1", false);
                            e.m_Collection.SetObjectVisible("hd_jiahao", false);
                            e.m_Collection.SetObjectVisible("txt_tishi", false);
                            txt.m_fInitY -= 130;
                            e.m_fSize -= 140;
                        }
                    }
                }

                // e still points at the skill element here, because nothing in the loop reassigns
                // it. Slot 2 is hidden when any HeJi id maps to a Star-camp config. uint.Parse
                // throws on a part that is not an unsigned integer.
                if (pData.m_Config.m_strHeJi != "0")
                {
                    bool bFind = false;
                    string[] nIDs = pData.m_Config.m_strHeJi.Split('-');
                    for (int nNum = 0; nNum < nIDs.Length; ++nNum)
                    {
                        uint partnerId = uint.Parse(nIDs[nNum]);
                        Partner.Config pPartnerTeamData = Partner.GetPartnerItem(partnerId);
                        if (pPartnerTeamData != null && pPartnerTeamData.m_uCampType == (uint)CAMP_TYPE.CAMP_Star)
                        {
                            bFind = true;
                            break;
                        }
                    }
                    if (bFind)
                    {
                        e.m_Collection.SetObjectVisible("imageskill2", false);
                        e.m_Collection.SetObjectVisible("txt_title2", false);
                        e.m_Collection.SetObjectVisible("txtskill2", false);
                    }
                }

                //血脉技能
                if(pData.m_Config.m_nOpenUse[4] == 1)
                {
                    // The row is added only when the current tmskilllevel has a positive skill
                    // limit and its skill-use value is not "0". The text shows that limit and the
                    // next level, tmskilllevel + 1.
                    XueMai.XueMaiParameter item = XueMai.GetPartnerXueMai((int)pData.tmskilllevel);
                    if(item != null && item.m_nSkillLimit > 0 && item.m_SkillUse != "0")
                    {
                        e = m_InfoList.AddLine(3, false, true);
                        txt = e.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text) as UIText;
                        txt.SetText(string.Format(StringManager.GetString("NEXT_SKILL_OPEN"), item.m_nSkillLimit, pData.tmskilllevel + 1));
                        // The goto button's visibility follows limit 22, but its callback is wired
                        // either way.
                        e.m_Collection.SetObjectVisible("btn_goto", OpenLimit.GetOpen(22));
                        e.m_Collection.SetCallBack("btn_goto", GoToXueMai);
                    }
                }

                //天赋信息
                if(pData.m_Config.m_nOpenUse[2] == 1)
                {
                    // The talent row and the later rows use TextRenderCallBack, which grows only
                    // the element and does not move any siblings.
                    e = m_InfoList.AddLine(2, false, true);
                    string info = TianFu.GetTianFuDes(m_strCurPartnerUUID, pData.m_Config.m_strTianFu);
                    txt = e.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text) as UIText;
                    txt.SetText(StringManager.GetString("TIANFU") + "\n" + info);
                    txt.m_pParseCallBack = TextRenderCallBack;
                    txt.m_UserData = e;
                }

                // The GuWu row needs m_nOpenUse[5] and a level not below limit 26's open level.
                // When that limit is missing, only the flag counts.
                bool bOpenGuWu = pData.m_Config.m_nOpenUse[5] == 1;
                OpenLimit.LimitItem pDate = OpenLimit.GetOpenLimit(26);
                if (pDate != null)
                    bOpenGuWu = bOpenGuWu && !(pData.m_nLevel < pDate.m_nOpenLevel);
                if (bOpenGuWu)
                {
                    e = m_InfoList.AddLine(2, false, true);
                    // The "guwu" tag lets AdjustSlider recognise this element and record its final
                    // height in m_fGuWuElementSize.
                    e.m_UserData = "guwu";
                    string info = GetGuWuTianFu(m_strCurPartnerUUID);
                    txt = e.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text) as UIText;
                    txt.SetText(StringManager.GetString("GUWU_TIANFU") + "\n" + info);
                    txt.m_pParseCallBack = TextRenderCallBack;
                    txt.m_UserData = e;
                }

                //描述
                e = m_InfoList.AddLine(2, false, true);
                txt = e.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text) as UIText;
                // The description is always the last element and gets the same height correction
                // as the talent rows.
                txt.SetText("  " + pData.m_Config.m_strDesc);
                txt.m_pParseCallBack = TextRenderCallBack;
                txt.m_UserData = e;

                // The list is sized and scrolled to the stored m_fListSlider now, and render
                // callbacks may move both again once heights are known.
                m_InfoList.AdjustSize();
                m_InfoList.m_Scroll.SetSlider(m_fListSlider, 0, false);
            }
        }

		// Runs on every refresh, so switching partners always collapses the JiBan panel and
		// restores its widget positions.
		ShowJiBan(false);
    }

    string GetGuWuTianFu(string uuid)
    {
        string strRet = "";
        var pData = RolePartner.GetPlayerPartner(uuid);
        if(pData != null)
        {
            int nLevelJi = pData.jxlevel / 10;

            for (int i = 1; i < 6; ++i)
            {
                strRet += GameCommon.GetJiHuoColor(nLevelJi >= i) + StringManager.GetString("GUWU_ADD_ATRR") + GuWu.m_AddPercent[i - 1] * 100 + "%";
                // Each line ends with a newline followed by the closing colour tag, so the next
                // line starts from reset colouring.
                strRet += "(" + string.Format(StringManager.GetString("GUWU_LEVEL"), i, 0) + StringManager.GetString("JIBAN_ACTIVE") + ")\n" + "#C";
            }
        }
        return strRet;
    }

    void GoToXueMai()
    {
        // The UIPartnerMain page switch is the only action taken here.
        IGameUI<UIPartnerMain>.Instance().UpdatePage(UIPartnerMain.PageType.E_XUEMAI);
    }

    string GetCampRender(uint uCamp)
    {
        string path = "";
        // Camps 0 to 4 map to fixed image names, and any other value returns an empty path.
        if (uCamp == 0) path = "im_formation_zhu";                                                                 //主阵容
        else if(uCamp == 1) path = "im_formation_bei";
        else if (uCamp == 2) path = "im_formation_xi";
        else if (uCamp == 3) path = "im_formation_hua";
        else if (uCamp == 4) path = "im_formation_san";

        return path;
    }

    string GetJobRender(uint uJob)
    {
        string path = "";
        // Jobs 1 to 4 map to fixed image names. Because the checks are independent ifs, at most
        // one matches, and 0 or values above 4 return empty.
        if (uJob == 1)
            path = "im_jobtype_lan";
        if (uJob == 2)
            path = "im_jobtype_zi";
        if (uJob == 3)
            path = "im_jobtype_lv";
        if (uJob == 4)
            path = "im_jobtype_hong";
        return path;
    }

    /// <summary>
    /// Grows the element by rendered height minus font size, so height 90 with font 22 adds 68. The
    /// list is then resized and the scroll pinned again. Clearing the callback makes it one-shot.
    /// </summary>
    void TextRenderCallBack(UIText txtInfo)
    {
        UIList.Element element = (UIList.Element)txtInfo.m_UserData;
        float fChangeSize = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
        element.m_fSize += fChangeSize;
        m_InfoList.AdjustSize();
        AdjustSlider(element);
        txtInfo.m_pParseCallBack = null;
    }

    void SkillTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element element = (UIList.Element)txtInfo.m_UserData;
        float fChangeSize = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;

        //其他元素偏移
        int num = Convert.ToInt32(txtInfo.m_strName.Substring(8));
        // Growth in slot 0 pushes slots 1 and 2 down, and growth in slot 1 pushes slot 2 and the
        // partner widgets. Slot 2 moves nothing, but the element itself grows in every case.
        if (num == 0)
        {
            element.m_Collection.GetObject("imageskill1", UIObject.UIObjectType.Image).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txt_title1", UIObject.UIObjectType.Text).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txtskill1", UIObject.UIObjectType.Text).m_fInitY += fChangeSize;
        }
        if (num == 0 || num == 1)
        {
            element.m_Collection.GetObject("imageskill2", UIObject.UIObjectType.Image).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txt_title2", UIObject.UIObjectType.Text).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txtskill2", UIObject.UIObjectType.Text).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("icon_partner0", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("icon_partner1", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("hd_yishangzhen0", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("hd_yishangzhen1", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txt_name0", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txt_name1", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;

            element.m_Collection.GetObject("hd_jiahao", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
            element.m_Collection.GetObject("txt_tishi", UIObject.UIObjectType.TypeMax).m_fInitY += fChangeSize;
        }

        element.m_fSize += fChangeSize;
        m_InfoList.AdjustSize();
        AdjustSlider(element);
        // Cleared after one run, so a later re-render does not add the same growth twice.
        txtInfo.m_pParseCallBack = null;
    }

    /// <summary>
    /// Records the GuWu element's height when the tagged element passes through. Then it re-applies
    /// whichever scroll mode is set. With element total 1200, view 500 and GuWu 200, TianFu mode
    /// scrolls to 500 and GuWu mode to 700. If both flags are set, GuWu runs last and wins.
    /// </summary>
    void AdjustSlider(UIList.Element element)
    {
        if(element.m_UserData != null)
        {
            string strRet = (string)element.m_UserData;
            if("guwu" == strRet)
            {
                m_fGuWuElementSize = element.m_fSize;
            }
        }
        if(m_bTianFuSlider)
        {
            m_fListSlider = m_InfoList.m_fElementSize - m_InfoList.m_fListSize - m_fGuWuElementSize;
            m_InfoList.m_Scroll.SetSlider(m_fListSlider, 0, false);
        }
        if(m_bGuWuSlider)
        {
            m_fListSlider = m_InfoList.m_fElementSize - m_InfoList.m_fListSize;
            m_InfoList.m_Scroll.SetSlider(m_fListSlider, 0, false);
        }
    }


    void UpdateBaseInfo()
    {
        // ShowPartnerInfo runs before the resets, so its own scroll call still uses the previous
        // m_fListSlider. Render callbacks that fire later see the cleared flags.
        ShowPartnerInfo();
        m_bShowJiBan = false;
        m_bTianFuSlider = false;
        m_bGuWuSlider = false;
        m_fGuWuElementSize = 0;
        m_fListSlider = 0;
        ShowJiBan(m_bShowJiBan);
    }

    /// <summary>
    /// Non-"first" partners below quality 4 get every JiBan widget hidden and return early,
    /// whatever bShow is. Otherwise true rebuilds and shows the list, and false or a missing
    /// partner falls through to the reset path.
    /// </summary>
    internal void ShowJiBan(bool bShow)
    {
        m_bShowJiBan = bShow;
        var pPartner = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        if (pPartner != null)
        {
            if (pPartner.m_Config.m_strPos != "first")
            {
                if (pPartner.m_Config.m_uQuality < 4)
                {
                    m_JiBanList.Clear();
                    for (int i = 0; i < 9; ++i)
                    {
                        m_uiPanel.SetObjectVisible("im_jibanxinxi" + i, false);
                    }
                    m_uiPanel.SetObjectVisible("btn_jiban_close", false);
                    m_uiPanel.SetObjectVisible("image_jiantou_close", false);
                    m_uiPanel.SetObjectVisible("txt_jiban_close", false);
                    m_uiPanel.SetObjectVisible("btn_jiban_open", false);
                    m_uiPanel.SetObjectVisible("image_jiantou_open", false);
                    m_uiPanel.SetObjectVisible("txt_jiban_open", false);
                    return;
                }
            }
            if (m_bShowJiBan)
            {
                m_JiBanList.SetVisible(true);
                m_JiBanList.Clear();
                // Ids are dash-separated and reading stops at the first "none", so "3-7-none-9"
                // yields 3 and 7. Convert.ToUInt32 throws on any other text.
                string[] arr = pPartner.m_Config.m_strJiBan.Split('-');
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] == "none")
                        break;
   
                    uint nJiBanID = Convert.ToUInt32(arr[i]);

                    string jiban = GetOneJiBanDes(pPartner, nJiBanID);
                    UIList.Element listE = m_JiBanList.AddLine(0, false, true);
                    UIText textName = listE.m_Collection.GetObject("txt_jiban_info", UIObject.UIObjectType.Text) as UIText;

                    // The callback and owning element are attached before the text is set, so the
                    // height correction can find its element.
                    textName.m_pParseCallBack = JiBanTextRenderCallBack;
                    textName.m_UserData = listE;
                    textName.SetText(jiban);
                }

                m_JiBanList.AdjustSize();

                // All nine background images are shown, while JiBanTextRenderCallBack moves only
                // the first six.
                for (int i = 0; i < 9; ++i)
                {
                    m_uiPanel.SetObjectVisible("im_jibanxinxi" + i, true);
                }
                m_uiPanel.SetObjectVisible("btn_jiban_close", true);
                m_uiPanel.SetObjectVisible("image_jiantou_close", true);
                m_uiPanel.SetObjectVisible("txt_jiban_close", true);

                m_uiPanel.SetObjectVisible("btn_jiban_open", false);
                m_uiPanel.SetObjectVisible("image_jiantou_open", false);
                m_uiPanel.SetObjectVisible("txt_jiban_open", false);
                return;
            }
        }

        // Reset path. JiBanTextRenderCallBack moves rectangles cumulatively, so the list top and
        // every moved widget go back to their initial top and height here before the list can be
        // opened again.
        m_JiBanList.SetVisible(false);
        m_JiBanList.Clear();
        m_JiBanList.m_Rect.m_fTop = m_JiBanList.m_fInitY;

        UIObject pObject = null;
        for (int i = 0; i < 9; ++i)
        {
            pObject = m_uiPanel.GetObject("im_jibanxinxi" + i, UIObject.UIObjectType.Image);
            if (pObject != null)
            {
                pObject.m_bVisible = false;
                pObject.m_Rect.m_fTop = pObject.m_fInitY;
                pObject.m_Rect.m_fBottom = pObject.m_Rect.m_fTop + pObject.m_fInitHeight;
            }
        }
        pObject = m_uiPanel.GetObject("btn_jiban_close", UIObject.UIObjectType.Button);
        if (pObject != null)
        {
            pObject.m_bVisible = false;
            pObject.m_Rect.m_fTop = pObject.m_fInitY;
            pObject.m_Rect.m_fBottom = pObject.m_Rect.m_fTop + pObject.m_fInitHeight;
        }
        pObject = m_uiPanel.GetObject("image_jiantou_close", UIObject.UIObjectType.Image);
        if (pObject != null)
        {
            pObject.m_bVisible = false;
            pObject.m_Rect.m_fTop = pObject.m_fInitY;
            pObject.m_Rect.m_fBottom = pObject.m_Rect.m_fTop + pObject.m_fInitHeight;
        }
        pObject = m_uiPanel.GetObject("txt_jiban_close", UIObject.UIObjectType.Text);
        if (pObject != null)
        {
            pObject.m_bVisible = false;
            pObject.m_Rect.m_fTop = pObject.m_fInitY;
            pObject.m_Rect.m_fBottom = pObject.m_Rect.m_fTop + pObject.m_fInitHeight;
        }

        m_uiPanel.SetObjectVisible("btn_jiban_open", true);
        m_uiPanel.SetObjectVisible("image_jiantou_open", true);
        m_uiPanel.SetObjectVisible("txt_jiban_open", true);
    }

    /// <summary>
    /// Grows the element by its extra rendered height, then raises the surrounding widgets by the
    /// element's whole size, not just the growth. Two elements of 40 and 60 raise the list top by
    /// 100 in total. Backgrounds 0 to 2 move both edges, 3 to 5 only their top, and the close
    /// button, arrow and text move both edges.
    /// </summary>
    void JiBanTextRenderCallBack(UIText txtInfo)
    {
        UIList.Element element = (UIList.Element)txtInfo.m_UserData;
        float fChangeSize = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;

        //elment
        element.m_fSize += fChangeSize;

        //list底图
        float fYFactor = element.m_fSize;
        for(int i = 0; i < 6; ++i)
        {
            UIImage img = m_uiPanel.GetObject("im_jibanxinxi" + i, UIObject.UIObjectType.Image) as UIImage;
            img.m_bVisible = true;
            img.m_Rect.m_fTop -= fYFactor;
            if (i < 3)
                img.m_Rect.m_fBottom -= fYFactor;
        }

        //收回按钮
        UIButton btnClose = m_uiPanel.GetObject("btn_jiban_close", UIObject.UIObjectType.Button) as UIButton;
        btnClose.m_Rect.m_fTop -= fYFactor;
        btnClose.m_Rect.m_fBottom -= fYFactor;
        UIImage img1 = m_uiPanel.GetObject("image_jiantou_close", UIObject.UIObjectType.Image) as UIImage;
        img1.m_Rect.m_fTop -= fYFactor;
        img1.m_Rect.m_fBottom -= fYFactor;
        UIText txt1 = m_uiPanel.GetObject("txt_jiban_close", UIObject.UIObjectType.Text) as UIText;
        txt1.m_Rect.m_fTop -= fYFactor;
        txt1.m_Rect.m_fBottom -= fYFactor;

        // Runs after the panel widgets move and before the list is resized.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        //list
        m_JiBanList.m_Rect.m_fTop -= fYFactor;
        // The list's visible size and slider range follow its new, taller rectangle, so scrolling
        // covers the extended area.
        m_JiBanList.m_fListSize = m_JiBanList.m_Rect.GetHeight();
        m_JiBanList.m_Scroll.m_fSliderRange = m_JiBanList.m_Rect.GetHeight();
        m_JiBanList.AdjustSize();
    }

    /// <summary>
    /// Sets a sticky flag, so each later render callback re-applies this scroll and leaves room for
    /// the GuWu element's height. It stays set until UpdateBaseInfo clears it.
    /// </summary>
    internal void SetTianFuSlider()
    {
        m_bTianFuSlider = true;
        m_fListSlider = m_InfoList.m_fElementSize - m_InfoList.m_fListSize - m_fGuWuElementSize;
        m_InfoList.m_Scroll.SetSlider(m_fListSlider, 0, false);
    }

    /// <summary>
    /// Same as SetTianFuSlider but scrolls fully to the end without subtracting the GuWu height.
    /// </summary>
    internal void SetGuWuSlider()
    {
        m_bGuWuSlider = true;
        m_fListSlider = m_InfoList.m_fElementSize - m_InfoList.m_fListSize;
        m_InfoList.m_Scroll.SetSlider(m_fListSlider, 0, false);
    }

    /// <summary>
    /// Returns coloured text for one JiBan id. An unknown id or a type other than "equip" or
    /// "partner" yields an empty string, which still becomes an empty list line in ShowJiBan.
    /// </summary>
    string GetOneJiBanDes(RolePartner.PartnerItem pData, uint jibanID)
    {
        JiBan.JiBanItem jibanConfig = JiBan.GetPartnerJiBan(jibanID);
        if (jibanConfig != null)
        {
            if (jibanConfig.m_strType == "equip")
            {
                bool bRet = true;
                string[] ids = jibanConfig.m_strIdList.Split('-');
                // The loop stops at the first item not equipped, so the quality check covers only
                // items up to that point. Any reached item with quality 6 or more makes the whole
                // entry empty.
                for (int i = 0; i < ids.Length; i++)
                {
                    uint id = Convert.ToUInt32(ids[i]);
                    Item.Config pCfg = Item.GetItem(id);
                    if (pCfg != null && pCfg.m_uQuality >= 6)
                    {
                        return "";
                    }
                    if (!FormationManager.IfEquipOnPartner(pData.uuid, id))
                    {
                        bRet = false;
                        break;
                    }
                }
                return GameCommon.GetJiHuoColor(bRet) + "[" + jibanConfig.m_strName + "] " + jibanConfig.m_strDesc;
            }
            else if (jibanConfig.m_strType == "partner")
            {
                string strValue = "";
                // Values are '|'-separated and each is converted by ChangePercentValue. A comma
                // follows each one, and TrimEnd then drops the last, so two values read "A,B".
                string[] attr = jibanConfig.m_strAddValue.Split('|');
                for (int i = 0; i < attr.Length; i++)
                {
                    strValue += GameCommon.ChangePercentValue(attr[i]) + ",";
                }
                strValue = strValue.TrimEnd(',');
                // Active when the partner's yflist already holds this id. Otherwise
                // CheckJiBanState decides whether a level or condition hint is appended.
                if (pData.yflist.Contains(jibanID))
                    return GameCommon.GetJiHuoColor(true) + "[" + jibanConfig.m_strName + "] " + strValue;
                else
                {
                    string strText = GameCommon.GetJiHuoColor(false) + "[" + jibanConfig.m_strName + "] " + strValue;
                    int nState = FormationManager.CheckJiBanState(pData, jibanConfig);
                    if(nState == (int)JiBan.JiBanItem.EJiBanState.STATE_LEVEL_NOT_REACH)
                    {
                        strText += " " + jibanConfig.m_uLevelLimit + StringManager.GetString("OPEN_LEVEL");
                    }
                    else if(nState == (int)JiBan.JiBanItem.EJiBanState.STATE_COND_NOT_REACH)
                    {
                        if(jibanConfig.m_strType == "partner")
                          strText +=  " " + StringManager.GetString("JIBAN_NO_PARTNER");
                        else
                            strText +=  " " + StringManager.GetString("JIBAN_NO_EQUIP");
                    }
                    return strText;
                }
            }
        }
        return "";
    }

    //物品点击获取方式
    private void OnClickToGet(uint nDefinID)
    {
        // Looks up the commodity whose target is this partner id and opens its info panel. No
        // match does nothing.
        ItemCommodity.Config item = ItemCommodity.GetCommoditySpByTarget(nDefinID);
        if(item != null)
        {
            IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(item.m_uID);
        }
    }

    UIPanel m_uiPanel = null;   
    /// <summary>
    /// An empty string means no partner is selected, and ShowPartnerInfo then skips its body.
    /// </summary>
    string m_strCurPartnerUUID = "";

    UIText m_txtName = null;
    UIText m_txtLevel = null;
    UIObject3D m_partner3D = null;
    UIObject3D m_effectVoice = null;

    UIList m_InfoList = null;
    UIList m_JiBanList = null;

    UIButton m_btnChange = null;
    UIButton m_btnGetDown = null;

    UIText m_txtRoleType = null;
    UIImage m_imageCampType = null;
    UIImage m_imageJobTypeBG = null;
    UIImage m_imageJiBanJianTou = null;
    /// <summary>
    /// One image per ZiZhi digit, with at most three shown.
    /// </summary>
    UIImage[] m_imgZiZhi = new UIImage[3];

    //觉醒等级相关
    UIImage m_imgAwakeLevelBG = null;
    UIText m_txtAwakeLevel = null;

    /// <summary>
    /// Scroll offset re-applied at the end of ShowPartnerInfo and recomputed by AdjustSlider and
    /// the two slider setters.
    /// </summary>
    float m_fListSlider = 0;
    /// <summary>
    /// Last recorded height of the "guwu" element, subtracted in TianFu scroll mode.
    /// </summary>
    float m_fGuWuElementSize = 0;
    /// <summary>
    /// Remaining voice time in seconds; zero means idle.
    /// </summary>
    float m_fVoiceTime = 0;
    bool m_bShowJiBan = false;
    /// <summary>
    /// Sticky scroll modes set by the public setters and cleared only by UpdateBaseInfo.
    /// </summary>
    bool m_bTianFuSlider = false;
    bool m_bGuWuSlider = false;
    /// <summary>
    /// Static, so the LOOK_PARTNER_INFO post in OnCreate happens once for all instances.
    /// </summary>
    static bool m_bPost = false;
}
