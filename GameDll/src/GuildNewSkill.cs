/*
 * Shows the guild skill panel and lets the guild master or vice master learn or upgrade guild
 * skills. OnCreate loads the layout, caches its widgets and attaches the money bar. ShowSkillList
 * fills the left list from GuildNewSkillCfg.m_SkillBaseConfig, and each icon tap goes to
 * OnClickSkillIcon, which stores m_curSkillId, highlights the matching line and calls ShowUI.
 * ShowUI looks up the guild's learned level for that skill in GuildManager, then either switches
 * to the max-level layout through IsMaxLv or fills in the current and next level rows and binds
 * the button to OnClickStudy, which checks position, guild level and energy before sending
 * CS_FactionStudyOneSkill. ShowEfc plays the upgrade effect and starts a 1.5 s button lockout,
 * which OnUpdate counts down every frame.
 */
using Protocol;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guild skill panel: a list of skills on the left, and on the right the selected skill's current
/// and next level, its cost, and the learn/upgrade button.
/// </summary>
class GuildNewSkill : IGameUI<GuildNewSkill>
{
    /// <summary>
    /// Owns every widget fetched in OnCreate; OnDestroy destroys it.
    /// </summary>
    private UIPanel m_uiPanel;
    private UIText m_skillTitle;
    private UIIcon m_skillIcon;
    private UIImage m_luckImg;
    private UIText m_curText;
    private UIText m_curDesc;
    private UIText m_nextText;
    private UIText m_nextDesc;
    private UIButton m_btnLwOrJJ;
    private UIText  m_txtLwOrJJ;
    private UIText m_lvLimit;
    private UIImage m_itemImg;
    private UIText m_itemNum;
    private UIList m_skillList;
    private UIText m_maxlvTip;
    private UIText m_curmaxText;
    private UIText m_curMaxDesc;
    private UIImage m_biaotiImg;
    private UIImage m_maxBg0;
    private UIImage m_maxBg1;

    private UIObject3D m_newLvUpEfc;

    /// <summary>
    /// Id of the selected skill, read by ShowUI, IsMaxLv's caller and OnClickStudy; it stays 0
    /// until the first selection.
    /// </summary>
    private uint m_curSkillId;
    /// <summary>
    /// One highlight background per list line, each carrying its SkillBase in m_UserData;
    /// OnClickSkillIcon shows only the one whose id matches m_curSkillId.
    /// </summary>
    List<UIImage> m_iconBgs = new List<UIImage>();
    /// <summary>
    /// One red dot per list line, also tagged with its SkillBase, refreshed by ShowLeftRedImg on
    /// every ShowUI call.
    /// </summary>
    List<UIImage> m_listRedImg = new List<UIImage>();

    /// <summary>
    /// Seconds left in the button lockout; ShowEfc sets it and OnUpdate decreases it by the frame
    /// time.
    /// </summary>
    private float m_visibleTime = 0f;

    protected override void OnCreate()
    {
        // The panel must exist before any GetObject call below, since every widget is looked up by
        // name in this layout.
        m_uiPanel = UIManager.CreatePanel("ui/uiguild_newskill.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_uiPanel.SetCallBack("new_hs_guize", OnClickHelp);

        m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain); //返回按钮点击

        m_skillTitle = (UIText)m_uiPanel.GetObject("title_text", UIObject.UIObjectType.Text);

        m_skillIcon = (UIIcon)m_uiPanel.GetObject("skill_icon", UIObject.UIObjectType.Icon);

        m_luckImg = (UIImage)m_uiPanel.GetObject("lock_img", UIObject.UIObjectType.Image);

        m_curText = (UIText)m_uiPanel.GetObject("cur_text", UIObject.UIObjectType.Text);

        m_curDesc = (UIText)m_uiPanel.GetObject("cur_desc", UIObject.UIObjectType.Text);

        m_nextText = (UIText)m_uiPanel.GetObject("next_text", UIObject.UIObjectType.Text);

        m_nextDesc = (UIText)m_uiPanel.GetObject("next_desc", UIObject.UIObjectType.Text);

        m_btnLwOrJJ = (UIButton)m_uiPanel.GetObject("btn_lworlvup", UIObject.UIObjectType.Button);

        m_txtLwOrJJ = (UIText)m_uiPanel.GetObject("lworjj_text", UIObject.UIObjectType.Text);

        m_lvLimit = (UIText)m_uiPanel.GetObject("guild_lvlimit", UIObject.UIObjectType.Text);

        m_itemImg = (UIImage)m_uiPanel.GetObject("item_img", UIObject.UIObjectType.Image);

        m_itemNum = (UIText)m_uiPanel.GetObject("item_neednum", UIObject.UIObjectType.Text);

        m_skillList = (UIList)m_uiPanel.GetObject("skill_list", UIObject.UIObjectType.List);

        m_maxlvTip = (UIText)m_uiPanel.GetObject("maxlv_text", UIObject.UIObjectType.Text);

        m_curmaxText = (UIText)m_uiPanel.GetObject("curmax_text", UIObject.UIObjectType.Text);

        m_curMaxDesc = (UIText)m_uiPanel.GetObject("curmax_desc", UIObject.UIObjectType.Text);

        m_biaotiImg = (UIImage)m_uiPanel.GetObject("biaoti_wz", UIObject.UIObjectType.Image);

        m_maxBg0 = (UIImage)m_uiPanel.GetObject("juntuan_shuxingbj0", UIObject.UIObjectType.Image);
        m_maxBg1 = (UIImage)m_uiPanel.GetObject("juntuan_shuxingbj1", UIObject.UIObjectType.Image);

        m_newLvUpEfc = (UIObject3D)m_uiPanel.GetObject("lvup_efc", UIObject.UIObjectType.Object3D);

        

        // The shared money bar gets these four currency entries, in this order, and is then
        // parented to this panel.
        List<UIMoneyInfoList.MoneyType> showItem = new List<UIMoneyInfoList.MoneyType>();
        showItem.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        showItem.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        showItem.Add(UIMoneyInfoList.MoneyType.E_GUILDSKILLDIAN);
        showItem.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(showItem, 320f, 0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

    }

    private void OnButtonBackMain() //返回按钮点击
    {
        // Every open game UI is cleared first, and only then is the main UI shown.
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // After an upgrade effect, the button stays disabled for m_visibleTime seconds so repeated
        // taps cannot send duplicate requests.
        if (m_visibleTime > 0)
        {
            // The button state is written every frame, so any state set on m_btnLwOrJJ elsewhere
            // is overwritten on the next update.
            m_btnLwOrJJ.SetState(UIButton.ButtonState.BUTTON_STATE_DISABLE);
            m_visibleTime -= Time.deltaTime;
        }
        else
        {
            m_btnLwOrJJ.SetState(UIButton.ButtonState.BUTTON_STATE_NORMAL);
        }
    }

    /// <summary>
    /// With needShowFirst true, the first configured skill is selected once the list is built; with
    /// false, the list is only built and the current selection and right side stay as they were.
    /// </summary>
    internal void ShowSkillList(bool needShowFirst = true)
    {
        UIObjectCollection tempCollect = null;
        GuildNewSkillCfg.SkillBase firstSkill = null;

        for (int i = 0; i < GuildNewSkillCfg.m_SkillBaseConfig.Count; i++)
        {
            GuildNewSkillCfg.SkillBase baseData = GuildNewSkillCfg.m_SkillBaseConfig[i];
            // Lines are appended without clearing, and m_iconBgs and m_listRedImg keep growing
            // with every call.
            tempCollect = m_skillList.AddLine(0).m_Collection;
            UIIcon skillIcon = (UIIcon)tempCollect.GetObject("skill_icon", UIObject.UIObjectType.Icon);
            UIText skillName = (UIText)tempCollect.GetObject("skill_name", UIObject.UIObjectType.Text);
            UIImage redImage = (UIImage)tempCollect.GetObject("red_image", UIObject.UIObjectType.Image);
            UIImage bgImg = (UIImage)tempCollect.GetObject("icon_bg", UIObject.UIObjectType.Image);

            bgImg.m_UserData = baseData;
            m_iconBgs.Add(bgImg);

            redImage.m_UserData = baseData;
            m_listRedImg.Add(redImage);

            skillIcon.Load(baseData.m_icon);
            skillName.SetText(baseData.m_name);
            // baseData is declared inside the loop body, so each lambda captures its own entry
            // rather than the last one.
            skillIcon.m_pCallBack = () => { OnClickSkillIcon(baseData); };

            if (needShowFirst)
            {
                if (i == 0) 
                {
                    firstSkill = baseData;
                }
            }
        }
        // The list is resized once, after all lines have been added.
        m_skillList.AdjustSize();
        
        if (needShowFirst)
        {
            // If the config list is empty, firstSkill stays null and this call dereferences it.
            OnClickSkillIcon(firstSkill);
        }
    }

    private void OnClickSkillIcon(GuildNewSkillCfg.SkillBase baseData)
    {
        // Tapping the skill that is already selected does nothing, so the panel is not redrawn.
        if (m_curSkillId == baseData.m_defineid)
        {
            return;
        }

        m_curSkillId = baseData.m_defineid;

        // Exactly the lines whose stored id equals m_curSkillId get a visible background; all
        // others are hidden.
        for (int i = 0; i < m_iconBgs.Count; i++)
        {
            GuildNewSkillCfg.SkillBase trueData = (GuildNewSkillCfg.SkillBase)m_iconBgs[i].m_UserData;
            if (trueData.m_defineid == m_curSkillId) 
            {
                m_iconBgs[i].SetVisible(true);
            }
            else
            {
                m_iconBgs[i].SetVisible(false);
            }
        }

        ShowUI();
    }

    private void ShowLeftRedImg() 
    {
        // Each dot is shown only if GuildRedManage reports that its skill can be learned or
        // upgraded now; a dot with no stored SkillBase is hidden.
        for (int i = 0; i < m_listRedImg.Count; i++ )
        {
            GuildNewSkillCfg.SkillBase trueData = (GuildNewSkillCfg.SkillBase)m_listRedImg[i].m_UserData;
            if (trueData != null)
            {
                m_listRedImg[i].SetVisible(GuildRedManage.CheckSingleSkillCanLearnOrLvUp(trueData.m_defineid));
            }
            else 
            {
                m_listRedImg[i].SetVisible(false);
            }
        }
    }

    internal void ShowEfc()
    {
        if (m_newLvUpEfc != null)
        {
            // The old effect is destroyed and then reloaded on the same object to restart it.
            m_newLvUpEfc.Destroy();
        }
        m_newLvUpEfc.LoadUIEffect(263, 0.0f);
        AudioManager.Play("audio/yinxiao_zhaomu.wav.audio", false);
        // Disables the button for 1.5 s; see OnUpdate.
        m_visibleTime = 1.5f;
    }

    internal void ShowUI()
    {
        // An id with no config entry, including 0 before anything is selected, leaves the whole
        // right side unchanged.
        GuildNewSkillCfg.SkillBase baseData = GuildNewSkillCfg.GetBaseData(m_curSkillId);

        if (baseData == null) 
        {
            return;
        }

        // The dots are recomputed here, so calling ShowUI again after an upgrade also updates the
        // left list.
        ShowLeftRedImg();

        m_skillTitle.SetText(baseData.m_name);

        m_biaotiImg.Load(baseData.m_titleImg);

        m_skillIcon.Load(baseData.m_bigIcon);

            // This is null when the guild has not learned the skill; IsMaxLv returns false for
            // null, so an unlearned skill always takes the else branch below.
            OneFactionSkill trueSkillData = GuildManager.GetOneFactionSkill(m_curSkillId);
            // IsMaxLv hides and shows the widgets itself when it returns true; it is not just a
            // check.
            if (IsMaxLv(trueSkillData))
            {
                // Level data is keyed by skill id × 1000 + level, e.g. skill 7 at level 3 is key
                // 7003; this assumes fewer than 1000 levels per skill.
                GuildNewSkillCfg.SkillSjData curSjData = GuildNewSkillCfg.GetSJData(m_curSkillId * 1000 + trueSkillData.skillLevel);
                // Only the current level's description is shown at max level; IsMaxLv has already
                // hidden the next-level, cost and button widgets.
                m_curmaxText.SetVisible(true);
                m_curMaxDesc.SetVisible(true);
                m_maxBg0.SetVisible(true);
                m_maxBg1.SetVisible(true);
                m_curMaxDesc.SetText(curSjData.m_desc);
            }
            else 
            {
                // This branch makes visible again every widget that IsMaxLv hides, so the two
                // lists must name the same objects for a skill switch from a maxed one to show
                // correctly.
                m_maxlvTip.SetVisible(false);
                m_curmaxText.SetVisible(false);
                m_curMaxDesc.SetVisible(false);
                m_curText.SetVisible(true);
                m_curDesc.SetVisible(true);
                m_nextText.SetVisible(true);
                m_nextDesc.SetVisible(true);
                m_btnLwOrJJ.SetVisible(true);
                m_txtLwOrJJ.SetVisible(true);
                m_lvLimit.SetVisible(true);
                m_itemImg.SetVisible(true);
                m_itemNum.SetVisible(true);
                m_uiPanel.SetObjectVisible("guild_juntuanlv", true);
                m_uiPanel.SetObjectVisible("text_xiaohao", true);
                m_uiPanel.SetObjectVisible("image_xximg00", true);
                m_uiPanel.SetObjectVisible("image_xximg01", true);
                m_uiPanel.SetObjectVisible("image_xximg02", true);
                m_uiPanel.SetObjectVisible("image_xximg10", true);
                m_uiPanel.SetObjectVisible("image_xximg11", true);
                m_uiPanel.SetObjectVisible("image_xximg12",true);

                m_maxBg0.SetVisible(false);
                m_maxBg1.SetVisible(false);


                // A skill the guild has not learned is shown as level 0 with a lock icon, and the
                // button reads "learn" instead of "upgrade".
                if (trueSkillData == null)
                {
                    m_luckImg.SetVisible(true);
                    m_txtLwOrJJ.SetText(StringManager.GetString("GUILD_SKILLLEARN"));
                    trueSkillData = new OneFactionSkill();
                    trueSkillData.skillID = m_curSkillId;
                    trueSkillData.skillLevel = 0;
                }
                else
                {
                    m_luckImg.SetVisible(false);
                    m_txtLwOrJJ.SetText(StringManager.GetString("GUILD_SKILLLLVUP"));
                }
                // Cost and required guild level come from the current level's row, not the next
                // one, e.g. skill 7 at level 0 reads cost and level from key 7000 and shows key
                // 7001 as the next level.
                GuildNewSkillCfg.SkillSjData curSjData = GuildNewSkillCfg.GetSJData(m_curSkillId * 1000 + trueSkillData.skillLevel);
                GuildNewSkillCfg.SkillSjData nextSjData = GuildNewSkillCfg.GetSJData(m_curSkillId * 1000 + trueSkillData.skillLevel + 1);
                // If either level row is missing, the method stops here, leaving the texts and the
                // button callback from the previously selected skill.
                if (curSjData == null || nextSjData == null)
                {
                    return;
                }
                m_curDesc.SetText(curSjData.m_desc);
                m_nextDesc.SetText(nextSjData.m_desc);
                // Green means the requirement is met and red means it is not; the text reads guild
                // level / required level.
                if (curSjData.m_needLv <= GuildManager.m_uLevel)
                {
                    // The text is guild level over required level, e.g. guild level 4 against a
                    // requirement of 5 shows 4/5 in red.
                    m_lvLimit.SetText("#c00ff00" + GuildManager.m_uLevel + "/" + curSjData.m_needLv);
                }
                else
                {
                    m_lvLimit.SetText("#cff0000" + GuildManager.m_uLevel + "/" + curSjData.m_needLv);
                }

                if (curSjData.m_costNum <= GuildManager.m_currenergy)
                {
                    // Only the cost is shown, after an x, e.g. a cost of 200 shows x200, in green
                    // when GuildManager.m_currenergy is at least 200.
                    m_itemNum.SetText("#c00ff00x" + curSjData.m_costNum);
                }
                else
                {
                    m_itemNum.SetText("#cff0000x" + curSjData.m_costNum);
                }

                // The button callback is rebound on each pass through here and captures this
                // level's row, so a tap checks the values shown at that moment.
                m_btnLwOrJJ.m_pCallBack = () => { OnClickStudy(curSjData); };
            }
        
    }

    /// <summary>
    /// Repeats the checks that ShowUI shows as colours; the first one that fails shows a two-second
    /// tip and nothing is sent.
    /// </summary>
    private void OnClickStudy(GuildNewSkillCfg.SkillSjData curSjData)
    {
        // Only the guild master and vice master may spend guild energy on skills.
        if (GuildManager.m_Position != GuildManager.PositionType.Master && GuildManager.m_Position != GuildManager.PositionType.ViceMaster)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_SKILLLEARNNOPOWER"), 2f);
            return;
        }

        // The order is position, then guild level, then energy, so a member without rights sees
        // the rights tip even when the other checks would also fail.
        if (curSjData.m_needLv > GuildManager.m_uLevel)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_SKILLLEARNERR0"), 2f);
            return;
        }

        if (curSjData.m_costNum > GuildManager.m_currenergy)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_SKILLLEARNERR1"), 2f);
            return;
        }

        // The skill id is narrowed to a byte for the request, so ids above 255 would wrap.
        Network.Send(new CS_FactionStudyOneSkill
        {
            skillID = (byte)m_curSkillId,
        });
    }

    /// <summary>
    /// Returns false without touching any widget for an unlearned skill (null) or a level below the
    /// configured maximum; it changes visibility only when it returns true.
    /// </summary>
    private bool IsMaxLv(OneFactionSkill curSkillData)
    {
        if (curSkillData == null)
        {
            return false;
        }

        // The skill counts as maxed once its level reaches the configured maximum for that skill
        // id.
        if (curSkillData.skillLevel >= GuildNewSkillCfg.GetCurSkillMaxLv(curSkillData.skillID))
        {
            // The lock icon is hidden too, so a maxed skill never shows as locked.
            m_maxlvTip.SetVisible(true);
            m_curText.SetVisible(false);
            m_curDesc.SetVisible(false);
            m_nextText.SetVisible(false);
            m_nextDesc.SetVisible(false);
            m_btnLwOrJJ.SetVisible(false);
            m_txtLwOrJJ.SetVisible(false);
            m_lvLimit.SetVisible(false);
            m_itemImg.SetVisible(false);
            m_itemNum.SetVisible(false);
            m_luckImg.SetVisible(false);
            m_uiPanel.SetObjectVisible("guild_juntuanlv", false);
            m_uiPanel.SetObjectVisible("text_xiaohao", false);
            m_uiPanel.SetObjectVisible("image_xximg00", false);
            m_uiPanel.SetObjectVisible("image_xximg01", false);
            m_uiPanel.SetObjectVisible("image_xximg02", false);
            m_uiPanel.SetObjectVisible("image_xximg10", false);
            m_uiPanel.SetObjectVisible("image_xximg11", false);
            m_uiPanel.SetObjectVisible("image_xximg12", false);
            // The max-level backgrounds are shown here; the caller then shows the max title and
            // description texts.
            m_maxBg0.SetVisible(true);
            m_maxBg1.SetVisible(true);
            return true;
        }
        else 
        {
            return false;
        }
    }

    private void OnClickClose()
    {
        // Goes through the static Close of IGameUI, which OnDestroy's panel cleanup follows.
        GuildNewSkill.Close();
    }

    //帮助按钮
    private void OnClickHelp()
    {
        // Opens the shared help window on the guild skill help page.
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.GUILD_HELP_SKILL);
    }
}
