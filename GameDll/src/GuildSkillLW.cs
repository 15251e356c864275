/*
 * Shows a guild skill panel with two views over the same list widget. The open view is for the
 * guild unlocking or levelling skills, paid from guild exp. The learn view is for the player
 * learning or levelling skills, paid from m_uJuntuan. Each refresh rewrites the header texts and
 * exp bar, sorts every configured skill into three groups, and adds one row per skill. Each row's
 * button stores the skill id, target level and cost for OnClickOpen or OnClickLearn. Those methods
 * check the request, then either ask for confirmation at level 1 or send the network request. The
 * static CUR_LISTSLIDER carries the scroll position from a send to the next refresh.
 */
using UnityEngine;
using System.Collections.Generic;

internal class GuildSkillLW : IGameUI<GuildSkillLW>
{
	/// <summary>
	/// Boxed as the message box parameter so OnOpenCall and OnLearnCall can read which skill and
	/// level the confirmation was for.
	/// </summary>
	private struct SkillData
	{
		internal uint skillId;
		internal uint skillLv;
	}

	/// <summary>
	/// Pairs a config entry with a level. Level stays at 1 for skills with no matching learned or
	/// opened record, so such rows show Lv:1 and Lv:2.
	/// </summary>
	private class SkillDataWithLv
	{
		internal GuildConfig.GuildSkillData skillData;
		internal uint level = 1;
	}

	/// <summary>
	/// Row groups for the learn view: not yet learned but opened by the guild, learned by the
	/// player, or not opened by the guild.
	/// </summary>
	private enum SkillType_Learn
	{
		UNLEARN,
		LEARNED,
		LVLIMIT
	}

	/// <summary>
	/// Row groups for the open view: not opened but allowed by guild level, opened by the guild, or
	/// guild level below m_openLv.
	/// </summary>
	private enum SkillType_Open
	{
		UNOPEN,
		OPENED,
		LVLIMIT
	}
	
	private UIPanel m_uiPanel = null;
	
	private UIList m_List = null;
	
	/// <summary>
	/// Records which view the list currently shows. OnClickBtn compares against it to skip
	/// rebuilding the same view.
	/// </summary>
	internal UI_Type m_uiType = UI_Type.None;
	
	private UIProgress m_expProgress = null;
	
	private UIButton m_btnLearn = null;
	
	private UIButton m_btnOpen = null;

    private UIText m_openText = null;

	internal enum UI_Type
	{
		None,
		SKILL_OPEN,
		SKILL_LEARN
	}
	
	/// <summary>
	/// Every configured guild skill, taken once in OnCreate. Both refresh methods walk it in order
	/// to build the row groups.
	/// </summary>
	private List<GuildConfig.GuildSkillData> m_guildSkillConfig = null;
	/// <summary>
	/// Static scroll position saved when a level-2-or-higher request is sent. The next refresh
	/// applies it once and resets it to 0, so 0 means "leave the scroll alone".
	/// </summary>
	internal static float	CUR_LISTSLIDER	= 0f;
	
	/// <summary>
	/// Loads the panel and looks up its widgets before any callback can fire. It then shows the
	/// learn view, so m_uiType starts as SKILL_LEARN.
	/// </summary>
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/guild_skilllw.xml");
		
		m_List = m_uiPanel.GetObject("skilllist", UIObject.UIObjectType.List) as UIList;
		m_btnLearn = m_uiPanel.GetObject("btn_xuexi", UIObject.UIObjectType.Button) as UIButton;
        m_btnOpen = m_uiPanel.GetObject("btn_lingwu", UIObject.UIObjectType.Button) as UIButton;
        m_openText = m_uiPanel.GetObject("etext0", UIObject.UIObjectType.Text) as UIText;
		
		m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btnhelp", OnClickHelp, UIObject.UIObjectType.TypeMax, null);
        m_btnLearn.m_pCallBack = () => {
            OnClickBtn(UI_Type.SKILL_LEARN);
        };
		
		m_expProgress = m_uiPanel.GetObject("progressexp", UIObject.UIObjectType.Progress) as UIProgress;

        m_guildSkillConfig = GuildConfig.m_guildSkillConfig;

        // Only master and vice master get a working open button. For others it stays hidden and no
        // callback is assigned, so they cannot reach the open view through this panel.
        if (GuildManager.m_Position == GuildManager.PositionType.Master || GuildManager.m_Position == GuildManager.PositionType.ViceMaster)
        {
            m_btnOpen.SetVisible(true);
            m_openText.SetVisible(true);
            m_btnOpen.m_pCallBack = () =>
            {
                OnClickBtn(UI_Type.SKILL_OPEN);
            };
        }
        else
        {
            m_btnOpen.SetVisible(false);
            m_openText.SetVisible(false);
        }
        // Passing true plays the list's entry animation on first display.
        SortListAndShowLearn(true);
    }

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	internal override void OnUpdate()
	{
	}

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.GUILD_HELP_SKILL);
	}
	
	/// <summary>
	/// Rebuilds the list as the open view. The list is cleared first, so rows from the previous
	/// view never mix in.
	/// </summary>
	internal void SortListAndShowOpen(bool needAnim = true)
	{
		m_uiType = UI_Type.SKILL_OPEN;
		m_List.Clear();   
		m_uiPanel.SetText("txtarmyvalue", RoleInfo.m_uJuntuan.ToString());
		m_uiPanel.SetText("txtdreammoney", GameCommon.changeWan(RoleInfo.m_uMoney, 100));
		m_uiPanel.SetText("txtzuanshivalue", GameCommon.changeWan(RoleInfo.m_uDiamond, 100));
		
		m_uiPanel.SetText("txt_biaoti", GuildManager.m_strName);
		m_uiPanel.SetText("jt_level", GuildManager.m_uLevel.ToString());
		m_uiPanel.SetText("lessexp", GuildManager.m_uExp.ToString());
		
		GuildConfig.GuildBaseData gbData = GuildConfig.GetBaseData(GuildManager.m_uLevel);
		// The bar's fill is the guild exp share of the current level's cap. For example, 300 exp
		// against m_maxExp 1200 gives 0.25.
		float curexpProgress = (float)GuildManager.m_uExp / gbData.m_maxExp;
		
		m_uiPanel.SetText("jt_jindu", GuildManager.m_uExp.ToString() + "/" + gbData.m_maxExp.ToString());
		m_expProgress.SetValue(curexpProgress);
		
		List<SkillDataWithLv> skillUnLearnList = new List<SkillDataWithLv>();
		List<SkillDataWithLv> skillLearnedList = new List<SkillDataWithLv>();
		List<SkillDataWithLv> skillLvLimitList = new List<SkillDataWithLv>();
		// Sorts each config skill by the guild's opened skills. A skill is opened if it is in
		// m_skills, unopened if the guild level reaches m_openLv, and otherwise level-limited.
		for(int i=0; i<m_guildSkillConfig.Count; i++)
		{
			bool matched = false;
			// The inner loop does not stop at the first match, so every m_skills entry with the
			// same id adds its own row.
			for(int j=0; j<GuildManager.m_skills.Count; j++)
			{
				if(GuildManager.m_skills[j].skillID == m_guildSkillConfig[i].m_defineid)
				{
					SkillDataWithLv info = new SkillDataWithLv();
					info.skillData = m_guildSkillConfig[i];
					info.level = GuildManager.m_skills[j].skillLevel;
					
					skillLearnedList.Add(info);
					matched = true;
				}
				else
				{
				}
			}
			if(matched)
			{
				continue;
			}
			else
			{
				if(GuildManager.m_uLevel >= m_guildSkillConfig[i].m_openLv)
				{
					SkillDataWithLv info = new SkillDataWithLv();
					info.skillData = m_guildSkillConfig[i];
					skillUnLearnList.Add(info);
				}
				else
				{
					SkillDataWithLv info = new SkillDataWithLv();
					info.skillData = m_guildSkillConfig[i];
					skillLvLimitList.Add(info);
				}
				continue;
			}
		}
		// Adding the groups in this order puts unopened skills first, then opened ones, then
		// level-limited ones.
		ShowSkillTab(skillUnLearnList, SkillType_Open.UNOPEN);
		ShowSkillTab(skillLearnedList, SkillType_Open.OPENED);
		ShowSkillTab(skillLvLimitList, SkillType_Open.LVLIMIT);
		if (needAnim)
		{
			m_List.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
		}
		m_List.AdjustSize();

        // Restores the scroll saved before the last level-up request, so the refreshed list stays
        // where the user was.
        if (CUR_LISTSLIDER != 0f)
        {
            m_List.m_Scroll.SetSlider(CUR_LISTSLIDER, 0f, false);
            CUR_LISTSLIDER = 0f;
        }
    }

    /// <summary>
    /// Rebuilds the list as the learn view, using the same header and exp bar as the open view.
    /// </summary>
    internal void SortListAndShowLearn(bool needAnim = true)
	{
		m_uiType = UI_Type.SKILL_LEARN;
		m_List.Clear();   
		m_uiPanel.SetText("txtarmyvalue", RoleInfo.m_uJuntuan.ToString());
		m_uiPanel.SetText("txtdreammoney", GameCommon.changeWan(RoleInfo.m_uMoney, 100));
		m_uiPanel.SetText("txtzuanshivalue", GameCommon.changeWan(RoleInfo.m_uDiamond, 100));
		
		m_uiPanel.SetText("txt_biaoti", GuildManager.m_strName);
		m_uiPanel.SetText("jt_level", GuildManager.m_uLevel.ToString());
		m_uiPanel.SetText("lessexp", GuildManager.m_uExp.ToString());

        GuildConfig.GuildBaseData gbData = GuildConfig.GetBaseData(GuildManager.m_uLevel);
		float curexpProgress = (float)GuildManager.m_uExp / gbData.m_maxExp;
		
		m_uiPanel.SetText("jt_jindu", GuildManager.m_uExp.ToString() + "/" + gbData.m_maxExp.ToString());
		m_expProgress.SetValue(curexpProgress);
		
		List<SkillDataWithLv> skillUnLearnList = new List<SkillDataWithLv>();
		List<SkillDataWithLv> skillLearnedList = new List<SkillDataWithLv>();
		List<SkillDataWithLv> skillLvLimitList = new List<SkillDataWithLv>();
		for(int i=0; i<m_guildSkillConfig.Count; i++)
		{
			bool matched = false;
			// The player's own learned skills take priority: a skill found here is listed as
			// learned, with the player's level.
			for(int j=0; j<GuildManager.m_mySkills.Count; j++)
			{
				if(GuildManager.m_mySkills[j].skillID == m_guildSkillConfig[i].m_defineid)
				{
					SkillDataWithLv info = new SkillDataWithLv();
					info.skillData = m_guildSkillConfig[i];
					info.level = GuildManager.m_mySkills[j].skillLevel;
					
					skillLearnedList.Add(info);
					matched = true;
				}
				else
				{
				}
			}
			if(matched)
			{
				continue;
			}
			else
			{
				bool isOpend = false;
				// A skill the player has not learned is learnable only if the guild has opened it.
				// Otherwise it drops into the locked group whatever the guild level.
				for(int j=0; j<GuildManager.m_skills.Count; j++)
				{
					if(GuildManager.m_skills[j].skillID == m_guildSkillConfig[i].m_defineid)
					{
						SkillDataWithLv info = new SkillDataWithLv();
						info.skillData = m_guildSkillConfig[i];
						skillUnLearnList.Add(info);
						isOpend = true;
					}
					else
					{
					}
				}
				if(isOpend)
				{
					continue;
				}
				else
				{
					SkillDataWithLv info = new SkillDataWithLv();
					info.skillData = m_guildSkillConfig[i];
					skillLvLimitList.Add(info);
				}
			}
		}
		ShowSkillTabLearn(skillUnLearnList, SkillType_Learn.UNLEARN);
		ShowSkillTabLearn(skillLearnedList, SkillType_Learn.LEARNED);
		ShowSkillTabLearn(skillLvLimitList, SkillType_Learn.LVLIMIT);
		if (needAnim)
		{
			m_List.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
		}
		m_List.AdjustSize();

        if (CUR_LISTSLIDER != 0f)
        {
            m_List.m_Scroll.SetSlider(CUR_LISTSLIDER, 0f, false);
            CUR_LISTSLIDER = 0f;
        }
    }

    /// <summary>
    /// Adds one row per skill for the learn view. Row contents and the button action depend on the
    /// group. The cost comes from m_learnCost and is checked against the player's m_uJuntuan when
    /// clicked.
    /// </summary>
    private void ShowSkillTabLearn(List<SkillDataWithLv> skillList, SkillType_Learn type)
	{
		for(int i=0; i<skillList.Count; i++)
		{
			UIList.Element m_classElement = m_List.AddLine(0);
		
			UIIcon skillIcon = m_classElement.m_Collection.GetObject("skillicon", UIObject.UIObjectType.Icon) as UIIcon;
			UIText skillName = m_classElement.m_Collection.GetObject("skillname", UIObject.UIObjectType.Text) as UIText;
			UIText wlwTip = m_classElement.m_Collection.GetObject("weilingwu_tip", UIObject.UIObjectType.Text) as UIText;
			UIText nowLv = m_classElement.m_Collection.GetObject("lv_tip_now", UIObject.UIObjectType.Text) as UIText;
			UIText nextLv = m_classElement.m_Collection.GetObject("lv_tip_next", UIObject.UIObjectType.Text) as UIText;
			UIText skillDesc0 = m_classElement.m_Collection.GetObject("skill_desc0", UIObject.UIObjectType.Text) as UIText;
			UIText skillDesc1 = m_classElement.m_Collection.GetObject("skill_desc1", UIObject.UIObjectType.Text) as UIText;
			UIText exp_title = m_classElement.m_Collection.GetObject("jingyan", UIObject.UIObjectType.Text) as UIText;
			UIText exp_num = m_classElement.m_Collection.GetObject("exp_neednum", UIObject.UIObjectType.Text) as UIText;
			UIButton jhBtn = m_classElement.m_Collection.GetObject("lingwu_btn", UIObject.UIObjectType.Button) as UIButton;
			UIText jhTxt = m_classElement.m_Collection.GetObject("btn_text", UIObject.UIObjectType.Text) as UIText;
			UIText desc2 = m_classElement.m_Collection.GetObject("lock_tip", UIObject.UIObjectType.Text) as UIText;
			
            exp_title.SetText(StringManager.GetString("GUILDSKILL_TIP0"));
			
			GuildConfig.GuildSkillData skillData = skillList[i].skillData;
			skillName.SetText(skillData.m_skillName);
			nowLv.SetText("Lv:" + skillList[i].level.ToString());
            nextLv.SetText("Lv:" + (skillList[i].level + 1).ToString());
            skillIcon.Load(skillData.m_skillIcon);
			
			// The cost string is split on '|'. The first part is the level-1 cost, and the second
			// is a ';'-separated list used for later levels. With fewer than two parts, indexing
			// consumes[1] throws.
			string[] consumes = skillData.m_learnCost.Split('|');
			string[] learnConsume = consumes[1].Split(';');

            // With m_addType 0 the bonus is shown as a plain value, otherwise with "%". Either way
            // it is level times m_addNum. For example, level 3 and m_addNum 5 show 15 now and 20
            // next.
            if (skillData.m_addType == 0)
            {
                skillDesc0.SetText(skillData.m_normalDesc + ":" + (skillList[i].level * skillData.m_addNum).ToString());
                skillDesc1.SetText(((skillList[i].level + 1) * skillData.m_addNum).ToString());
            }
            else {
                skillDesc0.SetText(skillData.m_normalDesc + ":" + (skillList[i].level * skillData.m_addNum).ToString() + "%");
                skillDesc1.SetText(((skillList[i].level + 1) * skillData.m_addNum).ToString() + "%");
            }
            
			// Unlearned rows offer level 1 at the cost in the first '|' part. The config max level
			// is passed as the cap, and isOpen and isMax keep their defaults.
			if(type == SkillType_Learn.UNLEARN)
			{
				string[] temp = new string[consumes.Length];
				temp[0] = consumes[0];
				jhTxt.SetText(StringManager.GetString("GUILDSKILL_TIP1"));
				desc2.SetVisible(false);
				wlwTip.SetVisible(true);
                wlwTip.SetText(StringManager.GetString("GUILDSKILL_TIP2"));
                exp_num.SetText(temp[0]);
				uint id = skillData.m_defineid;
				uint lv = skillData.m_maxLv;
				jhBtn.m_pCallBack = () =>
				{
					OnClickLearn(id, 1, System.Convert.ToUInt32(temp[0]), lv);
				};
			}
			else if(type == SkillType_Learn.LEARNED)
			{
				uint id = skillData.m_defineid;
				// Looks up the guild's opened record for this skill. Its level is the ceiling for
				// the player's own level, and null means the guild has no record of opening it.
				OneFactionSkill skillOpen = GetGuildOpenSkill(id);
				
				jhTxt.SetText(StringManager.GetString("GUILDSKILL_TIP3"));
				desc2.SetVisible(false);
				wlwTip.SetVisible(true);

                if (skillOpen != null)
					wlwTip.SetText(skillList[i].level.ToString() + "/" + skillOpen.skillLevel.ToString());
				else
					wlwTip.SetText(StringManager.GetString("GUILDSKILL_TIP4"));
				
				uint nextlv;
				uint consumeNum;
				// At the config max the cost is 0 and the target level is max+1. A click then hits
				// the isMax check in OnClickLearn before anything is sent.
				if(skillList[i].level >= skillData.m_maxLv)
				{
					exp_num.SetText(StringManager.GetString("GUILDSKILL_TIP5"));
                    nextlv = skillList[i].level + 1;
					consumeNum = 0;
				}
				else if(skillData.m_addType == 0)
				{
					// Cost for m_addType 0 is charged in blocks of ten levels. Each full block
					// costs ten times its entry, and the leftover levels cost the next entry each.
					// For example, level 12 targets 13: entry0×10 + entry1×3.
					uint nextlv10 = (skillList[i].level + 1) / 10;
					uint nextlv1 = (skillList[i].level + 1) % 10;
					
					consumeNum = 0;
					for(int j = 0;j < nextlv10;j++)
					{
						consumeNum += (System.Convert.ToUInt32(learnConsume[j])) * 10;
					}
					
					consumeNum += (System.Convert.ToUInt32(learnConsume[nextlv10]) * nextlv1);
					exp_num.SetText(consumeNum.ToString());
                    nextlv = skillList[i].level + 1;
                }
				else
				{
                    nextlv = skillList[i].level + 1;
                    // Other add types take one entry per level, indexed by the current level minus
                    // one. For example, level 3 reads entry 2.
                    consumeNum = (System.Convert.ToUInt32(learnConsume[skillList[i].level - 1]));
					exp_num.SetText(consumeNum.ToString());
                }
				
				uint curLv = nextlv;
				uint id1 = skillData.m_defineid;
				// The cap passed to OnClickLearn is the guild's opened level, not the config max.
				// So the player can level only up to what the guild has opened, and 0 is used when
				// the guild record is missing.
				uint maxLv = skillOpen != null ? skillOpen.skillLevel : 0u;
				bool isOpen = false;
                if (skillOpen != null)
                    isOpen = true;
                bool isMax = false;
                if (skillList[i].level >= skillData.m_maxLv)
                    isMax = true;

                jhBtn.m_pCallBack = () =>
				{
					OnClickLearn(id1, curLv, consumeNum, maxLv, isOpen, isMax);
				};
			}
			else
			{
				// Locked rows hide the cost and button and only show the lock tip, so they have no
				// click action.
				exp_title.SetVisible(false);
				jhBtn.SetVisible(false);
				jhTxt.SetVisible(false);
				exp_num.SetVisible(false);
				wlwTip.SetVisible(false);
				desc2.SetVisible(true);
				desc2.SetText(StringManager.GetString("GUILDSKILL_TIP6"));
			}
		}		
	}
	/// <summary>
	/// Adds one row per skill for the open view. The cost comes from m_openCost, uses the same
	/// level-1 and tiered format as learning, and is checked against guild exp when clicked.
	/// </summary>
	private void ShowSkillTab(List<SkillDataWithLv> skillList, SkillType_Open type)
	{
		for(int i=0; i<skillList.Count; i++)
		{
			UIList.Element m_classElement = m_List.AddLine(0);
		
			UIIcon skillIcon = m_classElement.m_Collection.GetObject("skillicon", UIObject.UIObjectType.Icon) as UIIcon;
			UIText skillName = m_classElement.m_Collection.GetObject("skillname", UIObject.UIObjectType.Text) as UIText;
			UIText wlwTip = m_classElement.m_Collection.GetObject("weilingwu_tip", UIObject.UIObjectType.Text) as UIText;
			UIText nowLv = m_classElement.m_Collection.GetObject("lv_tip_now", UIObject.UIObjectType.Text) as UIText;
			UIText nextLv = m_classElement.m_Collection.GetObject("lv_tip_next", UIObject.UIObjectType.Text) as UIText;
			UIText skillDesc0 = m_classElement.m_Collection.GetObject("skill_desc0", UIObject.UIObjectType.Text) as UIText;
			UIText skillDesc1 = m_classElement.m_Collection.GetObject("skill_desc1", UIObject.UIObjectType.Text) as UIText;
			UIText exp_title = m_classElement.m_Collection.GetObject("jingyan", UIObject.UIObjectType.Text) as UIText;
			UIText exp_num = m_classElement.m_Collection.GetObject("exp_neednum", UIObject.UIObjectType.Text) as UIText;
			UIButton jhBtn = m_classElement.m_Collection.GetObject("lingwu_btn", UIObject.UIObjectType.Button) as UIButton;
			UIText jhTxt = m_classElement.m_Collection.GetObject("btn_text", UIObject.UIObjectType.Text) as UIText;
			UIText desc2 = m_classElement.m_Collection.GetObject("lock_tip", UIObject.UIObjectType.Text) as UIText;
			
			GuildConfig.GuildSkillData skillData = skillList[i].skillData;
			skillName.SetText(skillData.m_skillName);
			nowLv.SetText("Lv:" + skillList[i].level.ToString());
            nextLv.SetText("Lv:" + (skillList[i].level + 1).ToString());
            skillIcon.Load(skillData.m_skillIcon);
			string[] consumes = skillData.m_openCost.Split('|');
			string[] openConsume = consumes[1].Split(';');
			
			exp_title.SetText(StringManager.GetString("GUILDSKILL_TIP7"));
			if(skillData.m_addType == 0)
			{
				skillDesc0.SetText(skillData.m_normalDesc + ":" + (skillList[i].level * skillData.m_addNum).ToString());
				skillDesc1.SetText(((skillList[i].level + 1) * skillData.m_addNum).ToString());
			}
			else
			{
				skillDesc0.SetText(skillData.m_normalDesc + ":" + (skillList[i].level * skillData.m_addNum).ToString() + "%");
				skillDesc1.SetText(((skillList[i].level + 1) * skillData.m_addNum).ToString() + "%");
			}
			
			// Unopened rows offer opening at level 1 for the cost in the first '|' part, capped at
			// the config max level.
			if(type == SkillType_Open.UNOPEN)
			{
				string[] temp = new string[consumes.Length];
				temp[0] = consumes[0];
				
				desc2.SetVisible(false);
				wlwTip.SetVisible(true);
                wlwTip.SetText(StringManager.GetString("GUILDSKILL_TIP8"));
                exp_num.SetText(temp[0]);
				uint id = skillData.m_defineid;
				uint lv = skillData.m_maxLv;
				jhTxt.SetText(StringManager.GetString("GUILDSKILL_TIP24"));
				jhBtn.m_pCallBack = () =>
				{
					OnClickOpen(id, 1, System.Convert.ToUInt32(temp[0]), lv);
				};
			}
			else if(type == SkillType_Open.OPENED)
			{
				desc2.SetVisible(false);
				wlwTip.SetVisible(true);
				wlwTip.SetText(StringManager.GetString(skillList[i].level.ToString() + "/" + skillData.m_maxLv.ToString()));
				
				jhTxt.SetText(StringManager.GetString("GUILDSKILL_TIP3"));
				uint nextlv;
				uint consumeNum;
                // At the config max the target becomes max+1 with cost 0, so OnClickOpen rejects
                // it through its lv > maxLv check.
                if(skillList[i].level >= skillData.m_maxLv)
                {
                    exp_num.SetText(StringManager.GetString("GUILDSKILL_TIP5"));
                    nextlv = skillList[i].level + 1;
                    consumeNum = 0;
                }
				else if(skillData.m_addType == 0)
				{
					// Same ten-level block pricing as the learn view. For example, level 9 targets
					// 10: entry0×10 + entry1×0.
					uint nextlv10 = (skillList[i].level + 1) / 10;
					uint nextlv1 = (skillList[i].level + 1) % 10;
					
					consumeNum = 0;
					for(int j = 0;j < nextlv10;j++)
					{
						consumeNum += (System.Convert.ToUInt32(openConsume[j])) * 10;
					}
					
					consumeNum += (System.Convert.ToUInt32(openConsume[nextlv10]) * nextlv1);
					exp_num.SetText(consumeNum.ToString());
                    nextlv = skillList[i].level + 1;
                }
				else
				{
                    nextlv = skillList[i].level + 1;
                    consumeNum = (System.Convert.ToUInt32(openConsume[skillList[i].level - 1]));
					exp_num.SetText(consumeNum.ToString());
                }
				
				uint curLv = nextlv;
				uint id = skillData.m_defineid;
				// In the open view the cap is the config max level, because the guild itself is
				// what is being levelled.
				uint maxLv = skillData.m_maxLv;
				
				jhBtn.m_pCallBack = () =>
				{
					OnClickOpen(id, curLv, consumeNum, maxLv);
				};
			}
			else
			{
				exp_title.SetVisible(false);
				jhBtn.SetVisible(false);
				jhTxt.SetVisible(false);
				exp_num.SetVisible(false);
				wlwTip.SetVisible(false);
				desc2.SetVisible(true);
				// The lock tip shows the guild level needed, taken from m_openLv, between two text
				// parts.
				desc2.SetText(StringManager.GetString("GUILDSKILL_TIP9") + skillData.m_openLv.ToString() + StringManager.GetString("GUILDSKILL_TIP10"));
			}
		}
	}
	
	/// <summary>
	/// Returns the first m_skills record with a matching id, or null if the guild has none.
	/// </summary>
	private OneFactionSkill GetGuildOpenSkill(uint skillId)
	{
		for(int i=0; i<GuildManager.m_skills.Count; i++)
		{
			if(GuildManager.m_skills[i].skillID == skillId)
			{
				return GuildManager.m_skills[i];
			}
			else
			{
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Checks run in order: exp first, then level cap. Level 1 goes through a confirmation box, and
	/// higher levels send at once.
	/// </summary>
	private void OnClickOpen(uint skillId, uint lv, uint expNeed, uint maxLv)
	{
		if(expNeed > GuildManager.m_uExp)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILDSKILL_TIP11"), 2.0f);
			return;
		}
		
		if(lv > maxLv)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILDSKILL_TIP12"), 2.0f);
			return;
		}
		
		// First opening is confirmed through a message box. The skill id and level are boxed into
		// SkillData so OnOpenCall can build the request if the player accepts.
		if(lv == 1)
		{
			GuildConfig.GuildSkillData skillData = GuildConfig.GetSkillData(skillId);
			
			string messageBoxString = StringManager.GetString(StringManager.GetString("GUILDSKILL_TIP19") + expNeed.ToString()
				+ StringManager.GetString("GUILDSKILL_TIP20") + skillData.m_skillName + StringManager.GetString("GUILDSKILL_TIP21"));
			string[] buttonStrings = new string[2]
			{
				StringManager.GetString("OK"),
				StringManager.GetString("CANCEL")
			};
			SkillData skill = new SkillData();
			skill.skillId = skillId;
			skill.skillLv = lv;
			IGameUI<UIMessageBox>.Instance().ShowMessageBoxWithParam(
				messageBoxString,
				buttonStrings,
				OnOpenCall,
				skill);
			
			return;
		}
		

        {
            // Sends the level-up request and saves the current scroll. The refresh that follows
            // can then restore the position through CUR_LISTSLIDER.
            CS_FactionSkillOpen sendOpen = new CS_FactionSkillOpen();
            sendOpen.skillID = skillId;
            sendOpen.skillLevel = lv;
            Network.Send(sendOpen);
            CUR_LISTSLIDER = m_List.m_fSliderValue;
        }
    }

    /// <summary>
    /// Button index 0 is the first entry of buttonStrings, which is "OK". The scroll is reset to 0
    /// here, so the refresh after a first opening keeps its current scroll.
    /// </summary>
    void OnOpenCall(int buttonIndex, object param)
    {
        if (buttonIndex == 0)
        {
            SkillData skill = (SkillData)param;
            CS_FactionSkillOpen sendOpen = new CS_FactionSkillOpen();
            sendOpen.skillID = skill.skillId;
            sendOpen.skillLevel = skill.skillLv;
            Network.Send(sendOpen);
            CUR_LISTSLIDER = 0f;
        }
    }
	/// <summary>
	/// Checks run in order: max reached, guild not opened, beyond the guild-opened level, then not
	/// enough m_uJuntuan. Only after all of them does level 1 ask for confirmation, while other
	/// levels send directly.
	/// </summary>
	private void OnClickLearn(uint skillId, uint lv, uint gxNeed, uint maxLv, bool isOpen = true, bool isMax = false)
	{
        if (isMax)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILDSKILL_TIP12"), 2.0f);
            return;
        }

        if (!isOpen)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILDSKILL_TIP13"), 2.0f);
            return;
        }

        // For rows already learned, maxLv is the guild's opened level. For example, guild level 5
        // with the player at 5 gives target 6, which shows TIP14.
        if (lv > maxLv)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILDSKILL_TIP14"), 2.0f);
			return;
		}
		if(gxNeed > RoleInfo.m_uJuntuan)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILDSKILL_TIP15"), 2.0f);
			return;
		}
		
		if(lv == 1)
		{
			GuildConfig.GuildSkillData skillData = GuildConfig.GetSkillData(skillId);
			
			string messageBoxString = StringManager.GetString(StringManager.GetString("GUILDSKILL_TIP19") + gxNeed.ToString()
				+ StringManager.GetString("GUILDSKILL_TIP23") + skillData.m_skillName + StringManager.GetString("GUILDSKILL_TIP21"));
			string[] buttonStrings = new string[2]
			{
				StringManager.GetString("OK"),
				StringManager.GetString("CANCEL")
			};
			SkillData skill = new SkillData();
			skill.skillId = skillId;
			skill.skillLv = lv;
			IGameUI<UIMessageBox>.Instance().ShowMessageBoxWithParam(
				messageBoxString,
				buttonStrings,
				OnLearnCall,
				skill);
			
			return;
		}
		

        {
            CS_FactionSkillStudy sendLearn = new CS_FactionSkillStudy();
            sendLearn.skillID = skillId;
            sendLearn.skillLevel = lv;
            Network.Send(sendLearn);
            CUR_LISTSLIDER = m_List.m_fSliderValue;
        }
    }

    /// <summary>
    /// Mirrors OnOpenCall but sends the study request. It runs only when the first button, "OK", is
    /// chosen.
    /// </summary>
    void OnLearnCall(int buttonIndex, object param)
    {
        if (buttonIndex == 0)
        {
            SkillData skill = (SkillData)param;
            CS_FactionSkillStudy sendLearn = new CS_FactionSkillStudy();
            sendLearn.skillID = skill.skillId;
            sendLearn.skillLevel = skill.skillLv;
            Network.Send(sendLearn);
            CUR_LISTSLIDER = 0f;
        }
    }

    /// <summary>
    /// Switches views only on a real change, and each switch rebuilds the list with its animation.
    /// Clicking the current view's button does nothing.
    /// </summary>
    void OnClickBtn(UI_Type type)
	{
		if(m_uiType == type)
		{
			return;
		}
		
		if(type == UI_Type.SKILL_LEARN)
		{
			SortListAndShowLearn();
		}
		else if(type == UI_Type.SKILL_OPEN)
		{
			SortListAndShowOpen();
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Closes this panel through its static UI accessor. OnDestroy then destroys the panel.
	/// </summary>
	void OnClickClose()
	{
		IGameUI<GuildSkillLW>.Close();
	}
}
