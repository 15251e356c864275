/*
 * Drives three dungeon panels. FubenWaidiruqin lists the foes held in WaidiruqinManage, and each
 * row opens FubenWaidiTiaozhan, which shows one foe's tili cost, computed experience and Jinbi,
 * and award range, then sends CS_ChallengeFoe. FubenFightJump fills a stage panel from a
 * Duplicate.Stage and the server record in Getway.m_DupJumpInfo: reward slots, stars, remaining
 * attempts and a saodang count of up to 10. It checks attempts, strength and bag room before it
 * sends CS_EnterDup or opens FubenSaodang. Both fight panels keep static copies of what they show,
 * so the UIBuZhen close callback can rebuild them after GameUIManager.Clear.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Shows one foe's challenge view: tili cost, experience and Jinbi, the award icon and its range,
/// and the Buzhen and OK buttons.
/// </summary>
class FubenWaidiTiaozhan : IGameUI<FubenWaidiTiaozhan>
{
		internal UIPanel m_uiPanel=null;
		internal DupFoeInfo m_FoeInfoData = null;
		private UIText m_text_Tili = null;
		private UIText m_text_ExpNum = null;
		private UIText m_text_Jinbi = null;
		private UIObject3D m_Enemy_Effect = null;
		private UIIcon m_icon_Award = null;
		private UIText m_text_AwardNum = null;
		private UIButton m_button_Buzhen=null;
		private UIButton m_button_OK=null;
		
        /// <summary>
        /// Builds the panel and caches its widgets. The OK button gets its callback only in
        /// showWaidiView, because that callback needs the foe id.
        /// </summary>
        protected override void OnCreate()
        {
			m_uiPanel = UIManager.CreatePanel("ui/uiWaidiTiaozhan.xml");
			
			
			this.m_uiPanel.SetCallBack("button_Cancel", OnClickClose);
			this.m_text_Tili = (UIText)m_uiPanel.GetObject("text_Tili", UIObject.UIObjectType.Text);
			this.m_text_ExpNum = (UIText)m_uiPanel.GetObject("text_ExpNum", UIObject.UIObjectType.Text);
			this.m_text_Jinbi = (UIText)m_uiPanel.GetObject("text_Jinbi", UIObject.UIObjectType.Text);
			this.m_Enemy_Effect = (UIObject3D)m_uiPanel.GetObject("enemy_Effect", UIObject.UIObjectType.Object3D);
			this.m_icon_Award = (UIIcon)m_uiPanel.GetObject("icon_Award", UIObject.UIObjectType.Icon);
			this.m_text_AwardNum = (UIText)m_uiPanel.GetObject("text_AwardNum", UIObject.UIObjectType.Text);
			
			this.m_button_Buzhen = (UIButton)m_uiPanel.GetObject("button_Buzhen", UIObject.UIObjectType.Button);
			m_button_Buzhen.m_pCallBack = delegate(){ OnButtonBuzhen(); };
			this.m_button_OK = (UIButton)m_uiPanel.GetObject("button_OK", UIObject.UIObjectType.Button);
			
        }
		
		/// <summary>
		/// Static copies of the last foe and config shown. ShowWaidiStage is static and runs from
		/// the UIBuZhen close callback, so it reads these to show the same foe again.
		/// </summary>
		internal static DupFoeInfo m_s_foeInfoData = null;
		internal static WaidiruqinManage.WaidiConfig m_s_waidiConfig  = null;
		
		/// <summary>
		/// Must follow OnCreate, because it writes into the cached widgets. The static pair and the
		/// instance field are all set before anything is drawn.
		/// </summary>
		internal void showWaidiView(DupFoeInfo foeInfoData,WaidiruqinManage.WaidiConfig waidiConfig){
			
			
			m_s_foeInfoData = foeInfoData;
			m_s_waidiConfig = waidiConfig;
			m_FoeInfoData = foeInfoData;
			m_text_Tili.SetText(waidiConfig.m_tili.ToString());//tiLi
			// Integer math runs left to right: level 20 and tili 6 give 20*10*6 = 1200, and 1200/5
			// = 240.
			uint ExpNum =  RoleInfo.m_uLevel * 10 * waidiConfig.m_tili/5;
			// With the same level and tili: 20*54+325 = 1405, times 10 and then /10 gives 1405
			// again, times 6 gives 8430, and /5 gives 1686. Each division truncates.
			uint Jinbi =  10 * (RoleInfo.m_uLevel * 54 + 325) / 10 * waidiConfig.m_tili/5;
			m_text_ExpNum.SetText(ExpNum.ToString());
			m_text_Jinbi.SetText(Jinbi.ToString());
			
			m_Enemy_Effect.Load(waidiConfig.m_partnerId);
			// Splits the award string on '-' into type, id, minimum and maximum. For example,
			// "2-1001-1-3" gives type 2, id 1001 and the label "1-3". Fewer than four numeric
			// parts make the indexing or Convert throw.
			string[] awardSplit = waidiConfig.m_award.Split(new char[] {  '-' });
			uint awardType  = Convert.ToUInt32(awardSplit[0]);
			uint awardId  = Convert.ToUInt32(awardSplit[1]);
			uint awardNum  = Convert.ToUInt32(awardSplit[2]);
			uint awardNumRangeMax = Convert.ToUInt32(awardSplit[3]);
			
			var rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)awardType, awardId);
			m_icon_Award.Load(rewardItem.m_strIcon); 
			
			m_icon_Award.m_pCallBack = delegate(){showAwardsInfo(rewardItem);};//奖励弹框
			m_text_AwardNum.SetText(awardNum.ToString() + "-"  + awardNumRangeMax.ToString());//奖励数量
			
			// The delegate captures foeInfoData, so the button challenges the foe from the latest
			// call. Each call replaces the previous callback.
			this.m_button_OK.m_pCallBack = delegate(){ OnButtonFight(foeInfoData.FoeID);};//挑战按钮回调
			
		}
		
		
		
		/// <summary>
		/// Opens the shared item info layer for the award with both trailing arguments 0. The
		/// reward icons in FubenFightJump pass 1 instead.
		/// </summary>
		private void showAwardsInfo(Item.Config rewardItem){
			IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
		} 
		
		/// <summary>
		/// Shows this panel and the foe list by moving both to the origin, or hides both by moving
		/// them to (10000,10000) rather than closing them. Showing also sets the UIBuZhen close
		/// callback to redisplay the stage screen.
		/// </summary>
		private void setPanelVisible(bool showBool){
			if(showBool){
				
				IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate(){ 
					IGameUI<FubenMain>.Instance(true).ShowStage(null);

				};
				
				this.m_uiPanel.SetPosition(0,0);
				IGameUI<FubenWaidiruqin>.Instance(false).m_uiPanel.SetPosition(0,0);
				
			}else{
				this.m_uiPanel.SetPosition(10000,10000);
				IGameUI<FubenWaidiruqin>.Instance(false).m_uiPanel.SetPosition(10000,10000);
			}
		}
		/// <summary>
		/// Rebuilds the screen after UIBuZhen closes. It shows the stage screen first. When
		/// WaidiruqinManage.m_stageBool is false, it also switches the bottom chapter to hard and
		/// opens the foe list. Last, it shows this view again with the static foe and config.
		/// </summary>
		private static void ShowWaidiStage()
		{
			if (!WaidiruqinManage.m_stageBool)
			{
				IGameUI<FubenMain>.Instance(true).ShowStage(null);
				IGameUI<FubenBottomChapter>.Instance(true).OnButtonHardLevelHard(true);
				IGameUI<FubenWaidiruqin>.Instance(true);
			}
			else
			{
				IGameUI<FubenMain>.Instance(true).ShowStage(null);
			}
			
			IGameUI<FubenWaidiTiaozhan>.Instance(true).showWaidiView(m_s_foeInfoData,m_s_waidiConfig);
			
		}
		/// <summary>
		/// When strength is below the configured tili, the buy panel for EItemBuyType_TILI opens.
		/// CS_ChallengeFoe is then sent with the foe id.
		/// </summary>
		private void OnButtonFight(uint FoeID)
		{
			if (RoleInfo.m_uStrength < m_s_waidiConfig.m_tili)
			{
				IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
			}
			
			Network.Send(new CS_ChallengeFoe { FoeID = FoeID });
		}
		 
		/**
		 * 按下布阵按钮 
		 */
		private void OnButtonBuzhen()
		{
			// Clears the open UI before UIBuZhen opens. The close callback rebuilds the screen
			// through ShowWaidiStage, which relies on the static fields rather than on this
			// instance.
			GameUIManager.Clear();
			IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate(){ 
				ShowWaidiStage();

			};
		}
		
        protected override void OnDestroy()
        {
            m_uiPanel.Destroy();
        }

        internal override void OnUpdate()
        {
           
        }
		/// <summary>
		/// Closes only this challenge view; the foe list stays open.
		/// </summary>
		internal void OnClickClose()//FubenWaidiTiaozhan
		{
			IGameUI<FubenWaidiTiaozhan>.Close(false);
		}
		
		
		
		
		
}



/// <summary>
/// Stage entry panel: dealPage fills it, and OnButtonFight or OnButtonSaodang leaves it after
/// checkCanFight and CheckBag pass.
/// </summary>
class FubenFightJump : IGameUI<FubenFightJump>
{
    /// <summary>
    /// Hides the four instance_exp badges and loads config/commoditys.csv into m_fight_Config. Each
    /// row has four columns in order: define id, name, type id and pos. dealPage matches reward ids
    /// against these rows.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/instance_fightJump.xml");
		this.m_uiPanel.SetCallBack("common_x", OnButtonClose);
		m_uiPanel.SetObjectVisible("instance_exp1", false);
		m_uiPanel.SetObjectVisible("instance_exp2", false);
		m_uiPanel.SetObjectVisible("instance_exp3", false);
		m_uiPanel.SetObjectVisible("instance_exp4", false);
		
		CSVReader reader = new CSVReader("config/commoditys.csv");
		while (reader.NextLine())
		{
			CommoditysConfig config = new CommoditysConfig();
			config.m_defineid = reader.NextUInt();
			config.m_name = reader.NextString();
			config.m_typeid = reader.NextString();
			config.m_pos = reader.NextString();
			m_fight_Config.Add(config);
		}
    }
	
    /// <summary>
    /// Fills the whole panel for a stage. A non-null argument replaces both the instance stage and
    /// the static stage. Null keeps the current m_Config, as GetStoreBuyResult does, so a stage
    /// must have been given once before. Counts, buys and stars always come from
    /// Getway.m_DupJumpInfo.
    /// </summary>
    internal void dealPage(Duplicate.Stage stageTmp = null)
    {
        if(null != stageTmp)
        {
            m_Config = stageTmp;
            m_staticConfig = stageTmp;
        }
        m_DupInfo = Getway.m_DupJumpInfo;
        // The previous head object is destroyed before the widget is fetched again and reloaded
        // further down.
        if (m_Head3D != null)
        {
            m_Head3D.Destroy();
            m_Head3D = null;
        }

        m_uiPanel.SetCallBack("common_buzhen", OnButtonBuzhen);
        m_uiPanel.SetCallBack("instance_saodang", OnButtonSaodang);

        UIButton button1 = m_uiPanel.GetObject("common_button_blue", UIObject.UIObjectType.Button) as UIButton;
        if (button1 != null)
        {
            button1.m_pCallBack = OnButtonFight;
        }
        UIButton button2 = m_uiPanel.GetObject("common_button_blue2", UIObject.UIObjectType.Button) as UIButton;
        UIText challengeText = ((UIText)m_uiPanel.GetObject("txt_challenge", UIObject.UIObjectType.Text));
        UIText secondChallengeText = ((UIText)m_uiPanel.GetObject("txt_challenge2", UIObject.UIObjectType.Text));
        // The second challenge button and its label start hidden. Later checks swap them in for
        // stages below three stars and for ChapterTiaozhan.
        secondChallengeText.SetVisible(false);
        if (button2 != null)
        {
            button2.m_pCallBack = OnButtonFight;
            button2.SetVisible(false);
        }
        m_Head3D = m_uiPanel.GetObject("instance_head3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        UIText nameText = ((UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text));
        UIText talkText = ((UIText)m_uiPanel.GetObject("txt_talk", UIObject.UIObjectType.Text));
        UIText tiliText = ((UIText)m_uiPanel.GetObject("txt_tili", UIObject.UIObjectType.Text));
        UIText tiliNumText = ((UIText)m_uiPanel.GetObject("txt_tilinum", UIObject.UIObjectType.Text));
        UIText timesText = ((UIText)m_uiPanel.GetObject("txt_cishu", UIObject.UIObjectType.Text));

        UIText jingbi = ((UIText)m_uiPanel.GetObject("txt_jingbi", UIObject.UIObjectType.Text));
        UIText exp = ((UIText)m_uiPanel.GetObject("txt_exp", UIObject.UIObjectType.Text));
        UIText expBonusText = ((UIText)m_uiPanel.GetObject("txt_expjiacheng", UIObject.UIObjectType.Text));
        expBonusText.SetVisible(false);

        UIText shoushengText = ((UIText)m_uiPanel.GetObject("txt_shousheng", UIObject.UIObjectType.Text));
        UIText zuanshiText = ((UIText)m_uiPanel.GetObject("txt_zuanshi", UIObject.UIObjectType.Text));
        UIImage imageZuanshi = m_uiPanel.GetObject("instance_zuanshi", UIObject.UIObjectType.Image) as UIImage;
        RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(m_Config);
        // Saodang count: start from the remaining attempts, lower it to what strength pays for,
        // cap it at 10, then lower it to the attempts left per RoleDuplicate. For example, max 5,
        // used 2, strength 20 and tili 6 give 3 remaining and 20/6 = 3 affordable, so the count is
        // 3.
        m_uSaodangCount = (uint)m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit;
        if (m_Config.m_nTili > 0)
        {
            uint tilicount = RoleInfo.m_uStrength / (uint)m_Config.m_nTili;
            if (m_uSaodangCount > tilicount)
            {
                m_uSaodangCount = tilicount;
            }
        }
        if (m_uSaodangCount > 10)
        {
            m_uSaodangCount = 10;
        }
        RoleDuplicate.StageInfo duplicateUsedStageInfo = RoleDuplicate.GetStageInfo(m_Config);
        uint UnuseCount = ((uint)m_Config.m_nMaxFight) - duplicateUsedStageInfo.m_uUsedCountLimit;
        if (UnuseCount < m_uSaodangCount)
        {
            m_uSaodangCount = UnuseCount;
        }
        m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), m_uSaodangCount));

        // Reached only when the clamped count is zero. With no attempts left, the label shows
        // SUILUAN_RESET. Otherwise each branch sets the label and the count together: to 10, to
        // the strength quotient when it is 1 to 9, or to the remaining attempts.
        if (m_uSaodangCount == 0)
        {
            if (m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit == 0)
            {
                m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("SUILUAN_RESET")));
            }
            else
            {
                if (RoleInfo.m_uStrength / m_Config.m_nTili == 0 && (m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit) > 10)
                {
                    m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), 10));
                    m_uSaodangCount = 10;
                }
                else
                    if (RoleInfo.m_uStrength / m_Config.m_nTili < 10 && RoleInfo.m_uStrength / m_Config.m_nTili != 0)
                    {
                        m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), RoleInfo.m_uStrength / m_Config.m_nTili));
                        m_uSaodangCount = RoleInfo.m_uStrength / (uint)m_Config.m_nTili;
                    }
                    else
                        if (RoleInfo.m_uStrength / m_Config.m_nTili >= 10 && (m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit) > 10)
                        {
                            m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), 10));
                            m_uSaodangCount = 10;
                        }
                        else
                        {
                            m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit));
                            m_uSaodangCount = (uint)m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit;
                        }
            }
        }
        UIText stageNumText = ((UIText)m_uiPanel.GetObject("txt_stageNum", UIObject.UIObjectType.Text));

        // Numbered stages show chapter, FIGHT_1, position, FIGHT_2, with both numbers 1-based. For
        // example, the third stage under type index 1 shows 2 and 3. a2 stays 0 when the stage is
        // absent from its parent's list. ChapterZhuanji and ChapterTiaozhan hide the number and
        // its background.
        if (m_Config.m_Parent.m_NodeType != Duplicate.NodeType.ChapterZhuanji && m_Config.m_Parent.m_NodeType != Duplicate.NodeType.ChapterTiaozhan)
        {
            int a1 = m_Config.m_Parent.m_nTypeIndex + 1;
            int a2 = 0;
            for (int i = 0; i < m_Config.m_Parent.m_ListStage.Count; i++)
            {
                if (m_Config.m_uID == m_Config.m_Parent.m_ListStage[i].m_uID)
                {
                    a2 = i + 1;
                    break;
                }
            }

            stageNumText.SetText(a1.ToString() + string.Format(StringManager.GetString("FIGHT_1")) + a2.ToString() + string.Format(StringManager.GetString("FIGHT_2")));
            stageNumText.SetVisible(true);
        }
        else
        {
            stageNumText.SetVisible(false);
            m_uiPanel.SetObjectVisible("tanchu_zhangjiebg", false);
        }
		
		
        nameText.SetText(StringManager.GetString(m_Config.m_strName));
        talkText.SetText(StringManager.GetString(m_Config.m_strDesc));
        tiliText.SetText(StringManager.GetString("DUP_TILIXIAOHAO"));
        tiliNumText.SetText(":" + m_Config.m_nTili.ToString());
        // Jinbi depends on level only: level 20 gives 1405, /10 gives 140.5, and flooring then
        // times 10 gives 1400.
        int m1 = (int)(10 * Math.Floor((RoleInfo.m_uLevel * 54 + 325) / (double)10));
        // Experience at level 20 with tili 6: 6/5 floors to 1, and 1 times 200 gives 200.
        int e2 = (int)((RoleInfo.m_uLevel * 10) * Mathf.Floor(m_Config.m_nTili / 5));
        jingbi.SetText(m1.ToString());
        exp.SetText(e2.ToString());

        
        // When guild skill 9 is present, the bonus label shows 2% of the experience per skill
        // level. For example, 200 experience at skill level 3 gives 1200/100 = 12. Without the
        // skill the label stays hidden.
        if (GuildManager.m_mySkills != null)
		{

            for(int i=0;i<GuildManager.m_mySkills.Count;i++)
			{
				if(GuildManager.m_mySkills[i].skillID==9)
				{
                    int fightPlus = (e2 * GuildManager.m_mySkills[i].skillLevel * 2) / 100;
                    expBonusText.SetText(fightPlus.ToString());
                    expBonusText.SetVisible(true);
				}
			}
		}
        

        // Stages with a mesh show it at 2.3 times its configured scale. Other stages load a fixed
        // prefab with a set scale and rotation, and add 200 to the Y alignment.
        if (m_Config.m_uMeshID != 0)
        {
            m_Head3D.m_fObjectScale = m_Config.m_fMeshScale * 2.3f;
            m_Head3D.Load(m_Config.m_uMeshID,false,0);
        }
        else
        {
            m_Head3D.Load("prefab/ui_sence/ui_xingqiudai_001.prefab.fab");

            m_Head3D.m_RenderInstance.SetScale(new Vector3(1f, 1f, 1f) * 30f);
            m_Head3D.m_initRotation = Quaternion.Euler(new Vector3(32.09526f, 278.4782f, 28.01043f));
            m_Head3D.m_nAlignY += 200;
        }
        // Reward slots are 1-based: item j fills itemicon{j+1}, itemiconcount{j+1} and the
        // instance_exp{j+1} badge. Each icon keeps its reward in m_UserData for OnIconItem.
        int j = 0;
        for (; j < m_Config.m_uItem.Length; j++)
        {
            uint id = Convert.ToUInt32(m_Config.m_uItem[j].m_uID);
            uint count = Convert.ToUInt32(m_Config.m_uItem[j].m_uCount);
            uint type = Convert.ToUInt32(m_Config.m_uItem[j].m_uType);
            var rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
            if (rewardItem != null)
            {
                UIIcon icon = m_uiPanel.GetObject("itemicon" + (j + 1), UIObject.UIObjectType.Icon) as UIIcon;
                if (icon != null)
                {
                    icon.m_pCallBack = OnIconItem;
                    icon.m_UserData = rewardItem;
                    icon.LoadItem(rewardItem);
                }
            }
            UIText itemcount = m_uiPanel.GetObject("itemiconcount" + (j + 1), UIObject.UIObjectType.Text) as UIText;
            if (itemcount != null)
            {
                itemcount.SetText("X" + m_Config.m_uItem[j].m_uCount.ToString());
            }
            
            UIImage expImg = m_uiPanel.GetObject("instance_exp" + (j + 1), UIObject.UIObjectType.Image) as UIImage;
            expImg.SetVisible(false);

            // The badge shows only while ActivityManage.m_DupFanBei is set and a commodity row
            // with the same id matches. In ChapterNormal the row's pos must be "partnersp" or
            // "equipmentsp"; in ChapterHard the id must be 40043 or the pos "jxcom". The first
            // matching row ends the search.
            for (int i = 0; i < m_fight_Config.Count; i++)
			{
                if (id == m_fight_Config[i].m_defineid)
                {
                    if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)
                    {
                        if (m_fight_Config[i].m_pos=="partnersp" || m_fight_Config[i].m_pos=="equipmentsp")
                        {
                            if (!ActivityManage.m_DupFanBei)
                            {
                                expImg.SetVisible(false);
                            }
                            else
                            {
                                expImg.SetVisible(true);
                            }
                            break;

                        }
                    }
                    else if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
                    {
                        if (id == 40043 || m_fight_Config[i].m_pos=="jxcom")
                        {
                            if (!ActivityManage.m_DupFanBei)
                            {
                                expImg.SetVisible(false);
                            }
                            else
                            {
                                expImg.SetVisible(true);
                            }
                            break;
                        }
                    }
                }
			}
        }
		
        // Hides unused slots from the one after the last reward upward. The loop ends at the first
        // slot where SetObjectVisible returns null for the background or the icon.
        for (int j1 = m_Config.m_uItem.Length; ; j1++)
        {
            if (m_uiPanel.SetObjectVisible("itemiconbg" + (j1 + 1), false) == null)
            {
                break;
            }
            if (m_uiPanel.SetObjectVisible("itemicon" + (j1 + 1), false) == null)
            {
                break;
            }
        }
        // Star n shows filled when n <= m_DupInfo.Star. ChapterZhuanji hides both the filled and
        // the empty stars.
        int j2 = 0;
        for (; j2 < 3; j2++)
        {
            m_uiPanel.SetObjectVisible("instance_star_big1" + (j2 + 1), j2 < m_DupInfo.Star);
            if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterZhuanji)
            {
                m_uiPanel.SetObjectVisible("instance_star_big1" + (j2 + 1), false);
                m_uiPanel.SetObjectVisible("instance_star_big0" + (j2 + 1), false);
            }
        }
        RoleDuplicate.StageInfo stageInfoCI = RoleDuplicate.GetStageInfo(m_Config);
        if (stageInfoCI != null)
        {
            // Shows remaining attempts over the maximum, e.g. 3/5. Below three stars, the saodang
            // controls and the first challenge button give way to the second button.
            timesText.SetText(StringManager.GetString("DUP_TIAOZHANCISHU") + ":" + (m_Config.m_nMaxFight - stageInfoCI.m_uUsedCountLimit) + "/" + m_Config.m_nMaxFight);
            if (m_DupInfo.Star < 3)
            {
                m_uiPanel.SetObjectVisible("instance_saodang", false);
                m_uiPanel.SetObjectVisible("txt_saodang", false);
                m_uiPanel.SetObjectVisible("common_button_blue", false);
                m_uiPanel.SetObjectVisible("txt_challenge", false);
                m_uiPanel.SetObjectVisible("common_button_blue2", true);
                m_uiPanel.SetObjectVisible("txt_challenge2", true);
            }
        }
        m_uiPanel.SetObjectVisible("txt_shuangbei", false);
        // ChapterTiaozhan gets the same button swap. It also shows the count of m_uFirstItem[0]
        // beside the instance_zuanshi image.
        if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            m_uiPanel.SetObjectVisible("instance_saodang", false);
            m_uiPanel.SetObjectVisible("txt_saodang", false);
            m_uiPanel.SetObjectVisible("common_button_blue", false);
            m_uiPanel.SetObjectVisible("txt_challenge", false);
            m_uiPanel.SetObjectVisible("common_button_blue2", true);
            m_uiPanel.SetObjectVisible("txt_challenge2", true);

            shoushengText.SetVisible(true);
            zuanshiText.SetVisible(true);
            imageZuanshi.SetVisible(true);
            zuanshiText.SetText(m_Config.m_uFirstItem[0].m_uCount.ToString());
        }
        else
        {
            shoushengText.SetVisible(false);
            zuanshiText.SetVisible(false);
            imageZuanshi.SetVisible(false);

        }
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// While RoleDuplicate.m_DupDataUpdate is set and a stage is loaded, requests the parent
    /// chapter's checkpoints and records which chapter was asked for. It then clears the flag, so
    /// each raise sends one request.
    /// </summary>
    internal override void OnUpdate()
    {
        if (RoleDuplicate.m_DupDataUpdate)
        {
            if (m_Config != null)
            {
                Network.Send(new CS_GetCheckPoints { Type = (byte)m_Config.m_Parent.m_NodeType, ChapterID = m_Config.m_Parent.m_uID });
                RoleDuplicate.m_uRequestChapter = m_Config.m_Parent.m_uID;
                RoleDuplicate.m_DupDataUpdate = false;
            }
        }
    }
	
	/// <summary>
	/// The sender icon's m_UserData holds the reward that dealPage stored on it.
	/// </summary>
	private void OnIconItem()
	{
		UIIcon icon = UIManager.m_pSender as UIIcon;
		Item.Config item = icon.m_UserData as Item.Config;
		(IGameUI<UIItemInfo>.Instance(true)).showItemInfoLayer(item, 1, 0);
	}

    private void OnButtonClose()
    {
		// Steps back through the UI stack, keeping the main screen, before this panel closes.
		GameUIManager.skipBackExcludeMain();
		IGameUI<FubenFightJump>.Close(false);
    }
    /// <summary>
    /// Sets duplicateTmpBool to 2 here; OnButtonFight sets it to 0. After the UI is cleared, the
    /// close callback refills the page from the static m_staticConfig.
    /// </summary>
    internal void OnButtonBuzhen()
    {
		GameUIManager.Clear();
		RoleDuplicate.duplicateTmpBool = 2;
		IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate(){ 
			IGameUI<FubenFightJump>.Instance(true).dealPage(m_staticConfig);
		};
	}

    /// <summary>
    /// Returns false as soon as any reward could not be held. A partner fails when
    /// CheckpPartnerCapacity is true, with no message. A fabao fails when capacity minus items held
    /// is not positive. An equip fails when 80 or more are held. The last two cases open a message
    /// box whose buttons run CostEnergyCallBack or CostEquipCallBack. Ids unknown to Item.GetItem
    /// are skipped.
    /// </summary>
    private bool CheckBag()
	{

		//给背包的容量做判断
		for (int j = 0; j < m_Config.m_uItem.Length; j++)
		{
			Item.Config itemCfg = Item.GetItem(m_Config.m_uItem[j].m_uID);
			if (itemCfg != null)
			{
				if(itemCfg.m_Type == Item.ItemType.Partner && RolePartner.CheckpPartnerCapacity())
				{
					if (RolePartner.CheckpPartnerCapacity())
					{
						return false;
					}  
				}
				else if(itemCfg.m_Type == Item.ItemType.Fabao)
				{
					
					if(!(RoleInfo.m_Vip.m_uEcapacity - RoleItem.m_ListFabaoItem.Count > 0))
					{	
						string[] buttons = new string[] { StringManager.GetString("GAIZAO_BAG"), StringManager.GetString("SELL") };
						IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), buttons, new UIMessageBox.MESSAGEBOXCALLBACK(CostEnergyCallBack), "", true, false, true);	
						return false;
					}
				}
				else if(itemCfg.m_Type == Item.ItemType.Equip)
				{
					if(!(80 - RoleItem.m_ListEquipItem.Count > 0))
					{	
						string[] buttons = new string[] { StringManager.GetString("SELL"), StringManager.GetString("CANCEL") };
						IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("EQUIP_CAPACITY_ENOUGH"), buttons, new UIMessageBox.MESSAGEBOXCALLBACK(CostEquipCallBack), "", true, false, true);	
						return false;
					}
				}
			}
		}
		return true;
	}
	
    /// <summary>
    /// Checks run in this order: attempts and strength through checkCanFight, bag room, a nonzero
    /// count, then the level gate of open limit 12. Passing all of them closes this panel and hands
    /// the stage and count to FubenSaodang.
    /// </summary>
    private void OnButtonSaodang()
    {
		if(!checkCanFight()){
			return;
		}
		if(!CheckBag())
		{
			return;
		}
        if (m_uSaodangCount != 0)
        {
            OpenLimit.LimitItem limit = OpenLimit.GetOpenLimit(12);

            if (RoleInfo.m_uLevel < limit.m_nOpenLevel)
            {
                TipsManage.ShowTips(StringManager.GetString("DUP_SAODANG_LEVELCANNOT"), 2.0f, false);
                return;
            }
			IGameUI<FubenFightJump>.Close(false);
            IGameUI<FubenSaodang>.Instance(true).SetSaodangInfo(m_Config, m_uSaodangCount);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("DUP_SAODANG_TIMESNOT"), 2.0f, false);
        }
    }
	

    /// <summary>
    /// ChapterTiaozhan also needs its VIP-based allowance to exceed the used count, and attempts
    /// left on this stage. After the bag check it sends the request and sets m_DupFightJump_Bool.
    /// Stage 101 also posts FIRST_FIGHT.
    /// </summary>
    internal void OnButtonFight()
	{
		if (!checkCanFight())
		{
			return;
		}
		
		if(m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
		{
			DuplicateTime.TimeCtrl timeCtrl = DuplicateTime.GetTime(m_Config.m_Parent.m_NodeType);
			if (timeCtrl != null)
			{
				uint timeCtrlCount = DuplicateTime.GetValue(timeCtrl.m_uStartCount, RoleInfo.m_uVipLevel);

				if (timeCtrlCount <= RoleDuplicate.m_TiaozhanTime.m_UsedCountLimit)
				{
					TipsManage.ShowTips(StringManager.GetString("DUP_TIAOZHAN_NOTENOUGH"), 2.0f, false);
					return;
				}
			
				RoleDuplicate.StageInfo stageInfo1 = RoleDuplicate.GetStageInfo(m_Config);
			
				if ((m_Config.m_nMaxFight - m_DupInfo.UsedCountLimit) == 0)
				{
					TipsManage.ShowTips(StringManager.GetString("DUP_TIAOZHAN_NOTENOUGH"), 2.0f, false);
					return;
				}
				
			}
		}
		
		if(!CheckBag())
		{
			return;
		}
        RoleDuplicate.duplicateTmpBool = 0;
        Network.Send(new CS_EnterDup { Type = (byte)m_Config.m_Parent.m_NodeType, DefineID = m_Config.m_uID });
        m_DupFightJump_Bool = true;
        if (m_Config.m_uID == 101)
        {
            PostInfo.Post(PostInfo.EPostType.FIRST_FIGHT);
        }
	}
	
	/// <summary>
	/// Button 0 (SELL) opens the bag on equips; button 1 does nothing.
	/// </summary>
	private void CostEquipCallBack(int btnIdnex)
	{
		if (btnIdnex == 0)
		{
				GameUIManager.Clear();
				(IGameUI<BagMain>.Instance(true)).switchBagType(Item.ItemType.Equip);
		}
	}
	
	/// <summary>
	/// Button 0 opens ItemFabaoQianghua empty; button 1 (SELL) opens the bag on fabao items.
	/// </summary>
	private void CostEnergyCallBack(int btnIdnex)
	{	
		if(btnIdnex == 0)
		{
			GameUIManager.Clear();
			IGameUI<ItemFabaoQianghua>.Instance(true).showEmptyItemInfo();
		}
		else if(btnIdnex == 1)
		{
			GameUIManager.Clear();
			(IGameUI<BagMain>.Instance(true)).switchBagType(Item.ItemType.Fabao);
		}
	}

    /// <summary>
    /// Static copy of the stage kept beside m_Config, so the UIBuZhen close callback in
    /// OnButtonBuzhen can refill the page.
    /// </summary>
    internal static Duplicate.Stage m_staticConfig = null;
	
    /// <summary>
    /// Returns without showing the stage screen while a story task id is set.
    /// </summary>
    private static void OnLeaveBattle()
    {
        if (MissionManager.m_nStoryTaskID != 0)
        {
            return;
        }
        IGameUI<FubenMain>.Instance(true).ShowStage(null);
    }

    /// <summary>
    /// Applies two gates. First, for time-controlled chapters other than ChapterTiaozhan, exhausted
    /// attempts open FubenCountRest when a priced buy is left, or else show a tip. The price comes
    /// from the buys made and the buy limit from the VIP level. SELECT_OLD_DUP or SELECT_NEW_DUP is
    /// posted by star count either way. Second, if the first gate passes and strength is below
    /// tili, the result is false.
    /// </summary>
    internal bool checkCanFight()
    {

        Duplicate.Stage duplicateStage = m_Config;
        DuplicateTime.TimeCtrl timeCtrl = DuplicateTime.GetTime(duplicateStage.m_Parent.m_NodeType);
        bool bool1 = true;
        if (timeCtrl != null && (duplicateStage.m_Parent.m_NodeType != Duplicate.NodeType.ChapterTiaozhan))
        {
            RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(duplicateStage);
            if (duplicateStage.m_nMaxFight <= m_DupInfo.UsedCountLimit)
            {
                uint uint1 = DuplicateTime.GetValue(timeCtrl.m_uBuyCount, RoleInfo.m_uVipLevel);
                uint uint2 = DuplicateTime.GetValue(timeCtrl.m_uBuyCost, m_DupInfo.UsedBuyCount);
                if (uint2 > 0 && uint1 > m_DupInfo.UsedBuyCount)
                {
                    IGameUI<FubenCountRest>.Instance(true).SetInfo(duplicateStage, uint2, uint1, m_DupInfo.UsedBuyCount);
                    bool1 = false;
                }
                else
                {
                    TipsManage.ShowTips(StringManager.GetString("DUP_COUNT_NOTENOUGH"), 2.0f, false);
                    bool1 = false;
                }
            }
            if(m_DupInfo.Star > 0)
				PostInfo.Post(PostInfo.EPostType.SELECT_OLD_DUP);
			else	
				PostInfo.Post(PostInfo.EPostType.SELECT_NEW_DUP);
        }
        if (bool1 && RoleInfo.m_uStrength < (uint)duplicateStage.m_nTili)
        {
            RoleItem.CommodityItem tiliItem = RoleItem.GetPlayerCommodity(40003);
            ItemCommodity.Config tiliCommodityCfg = ItemCommodity.GetCommodity(40003);
            // When commodity 40003 is held at a count of zero, no panel opens, but the result is
            // still false.
            if (tiliItem != null)
            {
                uint tiliItemCount = tiliItem.m_uCount;
                if (tiliItemCount != 0)
                {
                    StoreItem storeItem = ShopManager.GetGoodsInfo(40003);
                    IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
                }
            }
            else
            {
                StoreItem storeItem = ShopManager.GetGoodsInfo(40003);
                uint needTimes = (uint)storeItem.buytimes;
                IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
            }
            bool1 = false;
        }
        return bool1;
    }

    /// <summary>
    /// Sends a use request for num of the store item's define id, with select position 0.
    /// </summary>
    internal void useTiliCallback(uint num)
    {
        ItemCommodity.Config tiliCommodityCfg = ItemCommodity.GetCommodity(40003);
        StoreItem storeItem = ShopManager.GetGoodsInfo(40003);
        Network.Send(new CS_InventoryUseItem { defineid = storeItem.defineid, selectpos = 0, usenum = num });
    }

    internal void buyTiliCallback(uint num)
    {
        ItemCommodity.Config tiliCommodityCfg = ItemCommodity.GetCommodity(40003);
        StoreItem storeItem = ShopManager.GetGoodsInfo(40003);
        // The buy quantity is capped at 999.
        if (num > 999)
            num = 999;
        Network.Send(new CS_StoreBuyGoods { id = storeItem.id, num = num });
    }
    /// <summary>
    /// After a purchase, redraws the page with the current stage and reruns the gates, which may
    /// open the next panel.
    /// </summary>
    internal void GetStoreBuyResult(uint defineid)
    {
        dealPage(null);
        checkCanFight();
    }
    private UIPanel m_uiPanel = null;
    internal Duplicate.Stage m_Config = null;
    /// <summary>
    /// Server record for the stage; UsedCountLimit, UsedBuyCount and Star are read from it.
    /// </summary>
    private SC_GetOneDupPointTime m_DupInfo = null;
    private List<CommoditysConfig> m_fight_Config = new List<CommoditysConfig>();
    /// <summary>
    /// Saodang count set by dealPage and handed to FubenSaodang.
    /// </summary>
    uint m_uSaodangCount = 0;
    /// <summary>
    /// One row of config/commoditys.csv, with fields in file column order.
    /// </summary>
    internal class CommoditysConfig
    {
        internal uint m_defineid;
        internal string m_name;
        internal string m_typeid;
        internal string m_pos;
    }

    private UIObject3D m_Head3D;
    /// <summary>
    /// Set true each time this panel sends CS_EnterDup.
    /// </summary>
    internal static bool m_DupFightJump_Bool = false;
}

/// <summary>
/// The foreign invaders of the hard chapters: one row per invader the server reported
/// (WaidiruqinManage.m_FoeInfoData) with its configured name and stamina cost; a row's challenge
/// button opens FubenWaidiTiaozhan over this panel.
/// </summary>
class FubenWaidiruqin : IGameUI<FubenWaidiruqin>
{
	internal UIPanel m_uiPanel = null;
	private UIList m_listFoe = null;

	/// <summary>
	/// Fills the list as soon as the panel is created.
	/// </summary>
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/fuben_waidiruqin.xml");
		// Lets touches outside its rows pass through to the hard chapters underneath.
		m_uiPanel.m_bEventInRect = false;
		m_uiPanel.SetCallBack("button_close", OnButtonClose);
		m_listFoe = (UIList)m_uiPanel.GetObject("list_foe", UIObject.UIObjectType.List);
		ShowFoeList();
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	/// <summary>
	/// Rebuilds the rows from scratch on each call, and leaves the list empty when there is no foe
	/// data. Each foe's config is found by a linear search on define id, and foes without a config
	/// get no row.
	/// </summary>
	internal void ShowFoeList()
	{
		m_listFoe.Clear();
		if (WaidiruqinManage.m_FoeInfoData == null)
		{
			return;
		}
		for (int i = 0; i < WaidiruqinManage.m_FoeInfoData.Count; i++)
		{
			DupFoeInfo foe = WaidiruqinManage.m_FoeInfoData[i];
			WaidiruqinManage.WaidiConfig config = null;
			for (int j = 0; j < WaidiruqinManage.m_listWaidiConfig.Count; j++)
			{
				if (WaidiruqinManage.m_listWaidiConfig[j].m_defineid == foe.FoeID)
				{
					config = WaidiruqinManage.m_listWaidiConfig[j];
					break;
				}
			}
			if (config == null)
			{
				continue;
			}
			UIList.Element e = m_listFoe.AddLine(0);
			UIText name = (UIText)e.m_Collection.GetObject("text_name", UIObject.UIObjectType.Text);
			name.SetText(GameCommon.GetQualityColor(config.m_color) + config.m_name);
			UIText tili = (UIText)e.m_Collection.GetObject("text_tili", UIObject.UIObjectType.Text);
			tili.SetText(config.m_tili.ToString());
			UIButton button = (UIButton)e.m_Collection.GetObject("button_challenge", UIObject.UIObjectType.Button);
			// foe and config are declared inside the loop body, so each button's delegate keeps
			// its own row's values.
			button.m_pCallBack = delegate() { IGameUI<FubenWaidiTiaozhan>.Instance(true).showWaidiView(foe, config); };
		}
		m_listFoe.AdjustSize();
	}

	void OnButtonClose()
	{
		// Closes the challenge view along with the list.
		IGameUI<FubenWaidiTiaozhan>.Close(false);
		IGameUI<FubenWaidiruqin>.Close(false);
	}
}
