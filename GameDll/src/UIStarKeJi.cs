/*
 * Builds a scrolling list of KeJi entries for one land id, with each row's description, cost and
 * upgrade button worked out from its current level, its max level and an unlock limit. Either
 * ShowKeJiInfo overload stores the id in m_landId and rebuilds the list. A type-1 entry is limited
 * by the role's level; every other entry is limited by shiliang, the level of the first type-1
 * entry in the same list. An upgrade click checks diamonds and asks StarManage to raise the level.
 * RefreshUiByUp rebuilds the list in place and sets m_up, so that closing later refreshes
 * whichever parent window is open.
 */
using System.Collections.Generic;
using UnityEngine;
internal class UIStarKeJi : IGameUI<UIStarKeJi>
{
	protected override void OnCreate()
	{
        m_uiPanel = UIManager.CreatePanel("ui/uistarkeji.xml");
        // If the panel or one of the required widgets is missing, the method logs and returns
        // early, and the close button is left without a callback; m_title is optional and is
        // null-checked where it is used.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarkeji.xml is error");
            return;
        }

        m_closeUi = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        m_keJiList = m_uiPanel.GetObject("kejiList", UIObject.UIObjectType.List) as UIList;
        m_title = m_uiPanel.GetObject("title", UIObject.UIObjectType.Text) as UIText;

        if (m_closeUi == null ||m_keJiList == null)
        {
            Debug.Log("ui/uistarkeji.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
        
	}

	private void OnClickClose()
	{
        // m_up is only set by RefreshUiByUp, so a parent window is refreshed only when an upgrade
        // was shown. Because of the else-if chain, at most one parent is refreshed, tried in this
        // order.
        if (IGameUI<UIStarXunLuo>.Instance(false) != null&&m_up)
        {
            // The parent window's own stored land and XunLuo info are passed back to its own
            // method to redraw it.
            IGameUI<UIStarXunLuo>.Instance(false).showZhanLingStarInfo(IGameUI<UIStarXunLuo>.Instance(false).m_landInfo,IGameUI<UIStarXunLuo>.Instance(false).m_xunLuoInfo);
        }
        else if (IGameUI<UIStarAddKaiCai>.Instance(false) != null&&m_up)
        {
            IGameUI<UIStarAddKaiCai>.Instance(false).showStarUiInfo();
        }
        else if(IGameUI<UIStarXunLuoCheck>.Instance(false) != null&&m_up)
        {
            IGameUI<UIStarXunLuoCheck>.Instance(false).RefreshLandBuKeJi();
        }
        // The window closes whether or not a parent was refreshed.
        IGameUI<UIStarKeJi>.Close();
	}

    internal void ShowKeJiInfo(StarLandInfo landInfo)
    {
        m_landInfo = landInfo;
        // m_landInfo has already been overwritten with null at this point, but the list keeps
        // whatever it showed before.
        if (m_landInfo == null)
        {
            return;
        }
        m_landId = m_landInfo.m_landid;
        ShowKeJiUiInfo();
        
    }
    internal void ShowKeJiInfo(StarExploitInfo starExploitInfo)
    {
        m_starExploitInfo = starExploitInfo;
        if (m_starExploitInfo == null)
        {
            return;
        }
        // The exploit id is cast to int so that both overloads share m_landId; ShowKeJiUiInfo
        // casts it back to uint for the KeJi lookup.
        m_landId = (int)m_starExploitInfo.m_id;
        ShowKeJiUiInfo();
    }

    private void ShowKeJiUiInfo()
    {
        // Clearing first keeps a rebuild from appending duplicate rows; if no KeJi list is found,
        // the list stays empty and AdjustSize is not called.
        m_keJiList.Clear();
        StarExploitInfo exploitInfo = StarManage.getStarExploitInfoByIdx(m_landId);
        if (m_title != null&&exploitInfo != null)
        {
            m_title.SetText(exploitInfo.m_starName);
        }
        List<StarKeJiInfo> list = StarManage.getStarKeJiInfoByIdx((uint)m_landId);
        if (list == null)
        {
            return ;
        }
        // shiliang is the level of the first type-1 entry, or 0 if there is none. For example, if
        // the type-1 entry is at level 3, a non-type-1 entry whose next limit is 4 is shown
        // locked.
        uint shiliang = 0;
        for (int i = 0; i < list.Count; i++)
        {
            StarKeJiInfo keJiInfo = list[i];
            if (keJiInfo.m_KeJiType == 1)
            {
                shiliang = StarManage.GetKeJiLevel(keJiInfo.m_defineid);
                break;
            }

            
        }
        for (int i = 0; i < list.Count; i++)
        {
            
	        UIList.Element element=m_keJiList.AddLine();
	        UIIcon icon=element.m_Collection.GetObject("icon",UIObject.UIObjectType.Icon) as UIIcon;
	        UIText name=element.m_Collection.GetObject("name",UIObject.UIObjectType.Text) as UIText;
	        UIText shuxing0=element.m_Collection.GetObject("shuxing0",UIObject.UIObjectType.Text) as UIText;
	        UIText shuxing1=element.m_Collection.GetObject("shuxing1",UIObject.UIObjectType.Text) as UIText;
	        UIText tenancy=element.m_Collection.GetObject("cast",UIObject.UIObjectType.Text) as UIText;
	        UIButton upGradeBtn=element.m_Collection.GetObject("xuxi",UIObject.UIObjectType.Button) as UIButton;
	        UIImage image=element.m_Collection.GetObject("image_money",UIObject.UIObjectType.Image) as UIImage;
	        UIText upGradeTxt=element.m_Collection.GetObject("xuxitxt",UIObject.UIObjectType.Text) as UIText;
            UIText upGradeLimitDescTxt = element.m_Collection.GetObject("xuxidestxt", UIObject.UIObjectType.Text) as UIText;

            UIImage youxiaobgi = element.m_Collection.GetObject("tankuangxinxibg", UIObject.UIObjectType.Image) as UIImage;
            UIIcon xiaobiaotibg = element.m_Collection.GetObject("xiaobiaotibg", UIObject.UIObjectType.Icon) as UIIcon;
            UIText UISHUSHIZHETEXT = element.m_Collection.GetObject("level", UIObject.UIObjectType.Text) as UIText;

            // If any of these widgets is missing, the row is skipped, but the line has already
            // been added by AddLine.
            if (icon == null ||name == null||shuxing0 == null||
                shuxing1 == null||tenancy == null||upGradeBtn == null||
                image == null||upGradeTxt == null||upGradeLimitDescTxt == null||youxiaobgi == null||xiaobiaotibg == null)
            {
                continue;
            }
	        // A new local on each pass lets the lambdas below capture this row's entry rather than
	        // one shared variable.
	        StarKeJiInfo info=list[i];
	        icon.Load(info.m_icon);
            icon.m_pCallBack = () => { OnKeJiSkillClick(info); };
	        name.SetText(info.m_name);

	        uint currentLevel=StarManage.GetKeJiLevel( info.m_defineid);
	        uint maxLevel=StarManage.GetKeJiMaxLevel(info.m_defineid);

            // The colour is reset on every rebuild, because the branches below only set the text.
            upGradeLimitDescTxt.SetDefaultColor(0xFFE7E7E7);
	        // currentLevel is tested against 0 before maxLevel, so an entry with a max level of 0
	        // takes this branch. The row shows level 1 as the current description and level 2 as
	        // the next, and the cost and limit are taken from level 1, the level an upgrade would
	        // reach.
	        if (currentLevel==0)//等级为0 暂未研究
	        {
	            StarKeJiStudyInfo nextLevelInfo = StarManage.GetStarKeJiStudyInfoByLevel(info.m_defineid, 1);
	            StarKeJiStudyInfo nextNextLevelInfo=StarManage.GetStarKeJiStudyInfoByLevel(info.m_defineid,2);
	            if (nextLevelInfo!=null&&nextNextLevelInfo!=null)
	            {
	                // The cost is captured so that the click checks the same amount the row
	                // displays.
	                uint caseUnbind = nextLevelInfo.m_cast;
	                shuxing0.SetText(nextLevelInfo.m_des);
	                shuxing1.SetText(nextNextLevelInfo.m_des);
	                image.SetVisible(true);
	                tenancy.SetText(nextLevelInfo.m_cast.ToString());

	                upGradeBtn.m_pCallBack = () => { OnKeJiSkillStudyClick(info, caseUnbind); };

	                // Type-1 entries are gated by the role's own level, and the others by
	                // shiliang.
	                if (info.m_KeJiType== 1)
	                {
	                    if (RoleInfo.m_uLevel>=nextLevelInfo.m_limit)
	                    {
	                        upGradeLimitDescTxt.SetText("");
	                        UISHUSHIZHETEXT.SetText(currentLevel + "/" + maxLevel);
	                        // State 0 is set when the upgrade is reachable; state 2 is set when it
	                        // is locked or when the max level is reached.
	                        upGradeBtn.SetState(0);
	                        icon.SetEnable(true);
	                        youxiaobgi.Load("gw_kaiqibg0");
	                        xiaobiaotibg.SetEnable(true);

                            name.SetDefaultColor(0xFFEFD976);

	                        image.SetVisible(true);
	                        tenancy.SetVisible(true);
	                        upGradeBtn.SetVisible(true);
	                        upGradeTxt.SetVisible(true);
	                    }
	                    else
	                    {
	                        // The lock message wraps the required level between two localized
	                        // strings.
	                        upGradeLimitDescTxt.SetText(StringManager.GetString("FUNCOPENTIP3")+nextLevelInfo.m_limit+StringManager.GetString("OPEN_LEVEL"));
                            UISHUSHIZHETEXT.SetText("");
	                        upGradeBtn.SetState(2);
	                        image.SetVisible(false);
	                        tenancy.SetVisible(false);
	                        upGradeBtn.SetVisible(false);
	                        upGradeTxt.SetVisible(false);
	                    }
	                }
	                else
	                {
	                    if (shiliang>=nextLevelInfo.m_limit)
	                    {
	                        upGradeLimitDescTxt.SetText("");
	                        UISHUSHIZHETEXT.SetText(currentLevel + "/" + maxLevel);
	                        upGradeBtn.SetState(0);
	                        icon.SetEnable(true);
	                        youxiaobgi.Load("gw_kaiqibg0");
	                        xiaobiaotibg.SetEnable(true);

                            name.SetDefaultColor(0xFFEFD976);

	                        image.SetVisible(true);
	                        tenancy.SetVisible(true);
	                        upGradeBtn.SetVisible(true);
	                        upGradeTxt.SetVisible(true);
	                    }
	                    else
	                    {
	                        upGradeLimitDescTxt.SetText(StringManager.GetString("STAR_KEJI_2") + nextLevelInfo.m_limit + StringManager.GetString("OPEN_LEVEL"));
                            UISHUSHIZHETEXT.SetText("");
	                        upGradeBtn.SetState(2);
	                        image.SetVisible(false);
	                        tenancy.SetVisible(false);
	                        upGradeBtn.SetVisible(false);
	                        upGradeTxt.SetVisible(false);
	                    }
	                
	                }
	               
	            }
               // The button label is set even when the level-1 or level-2 study info is missing
               // and nothing else in the row was filled.
               upGradeTxt.SetText(StringManager.GetString("GUILDSKILL_TIP1"));

	        }
	        else if (currentLevel==maxLevel)//到达最大等级
	        {
	            // At max level only the current level's description is shown. No cost is shown and
	            // no click callback is assigned here.
	            StarKeJiStudyInfo nextLevelInfo=StarManage.GetStarKeJiStudyInfoByLevel(info.m_defineid,currentLevel);
	            if (nextLevelInfo!=null)
	            {
	                shuxing0.SetText(nextLevelInfo.m_des);
	                shuxing1.SetText(StringManager.GetString("TO_MAX_LEVEL"));	        
	                upGradeLimitDescTxt.SetText("");
	                UISHUSHIZHETEXT.SetText(currentLevel + "/" + maxLevel);
	                upGradeBtn.SetState(2);
	            }
	            image.SetVisible(false);
	            tenancy.SetText("");
	            upGradeTxt.SetText(StringManager.GetString("STARMANJI"));
	        }
	        else //到达中间等级
	        {
	            // For a middle level, the current level's description is shown first, and the cost
	            // and limit come from currentLevel+1. For example, at level 2 of 5 the row shows
	            // level 2's text, then level 3's text, level 3's cost, and level 3's limit.
	            StarKeJiStudyInfo nextLevelInfo=StarManage.GetStarKeJiStudyInfoByLevel(info.m_defineid,currentLevel);
	            StarKeJiStudyInfo nextNextLevelInfo=StarManage.GetStarKeJiStudyInfoByLevel(info.m_defineid,currentLevel+1);

	            if (nextLevelInfo!=null&&nextNextLevelInfo!=null)
	            {
	                uint caseUnbind = nextNextLevelInfo.m_cast;
	                shuxing0.SetText(nextLevelInfo.m_des);
	                shuxing1.SetText(nextNextLevelInfo.m_des);
	                image.SetVisible(true);
	                tenancy.SetText(nextNextLevelInfo.m_cast.ToString());
	                upGradeBtn.m_pCallBack = () => { OnKeJiSkillStudyClick(info, caseUnbind); };

	                if (info.m_KeJiType == 1)
	                {
	                    if (RoleInfo.m_uLevel >= nextNextLevelInfo.m_limit)
	                    {
	                        upGradeLimitDescTxt.SetText("");
	                        UISHUSHIZHETEXT.SetText(currentLevel + "/" + maxLevel);
	                        upGradeBtn.SetState(0);
	                        icon.SetEnable(true);
	                        youxiaobgi.Load("gw_kaiqibg0");
	                        xiaobiaotibg.SetEnable(true);

	                        name.SetDefaultColor(0xFFEFD976);
	                        image.SetVisible(true);
	                        tenancy.SetVisible(true);
	                        upGradeBtn.SetVisible(true);
	                        upGradeTxt.SetVisible(true);
	                    }
	                    else
	                    {
	                        upGradeLimitDescTxt.SetText(StringManager.GetString("FUNCOPENTIP3") + nextNextLevelInfo.m_limit + StringManager.GetString("OPEN_LEVEL"));
                            UISHUSHIZHETEXT.SetText("");
	                        upGradeBtn.SetState(2);
	                        image.SetVisible(false);
	                        tenancy.SetVisible(false);
	                        upGradeBtn.SetVisible(false);
	                        upGradeTxt.SetVisible(false);
	                    }
	                }
	                else
	                {
	                    if (shiliang >= nextNextLevelInfo.m_limit)
	                    {
	                        upGradeLimitDescTxt.SetText("");
	                        UISHUSHIZHETEXT.SetText(currentLevel + "/" + maxLevel);
	                        upGradeBtn.SetState(0);
	                        icon.SetEnable(true);
	                        youxiaobgi.Load("gw_kaiqibg0");
	                        xiaobiaotibg.SetEnable(true);

	                        name.SetDefaultColor(0xFFEFD976);

	                        image.SetVisible(true);
	                        tenancy.SetVisible(true);
	                        upGradeBtn.SetVisible(true);
	                        upGradeTxt.SetVisible(true);
	                    }
	                    else
	                    {
	                        upGradeLimitDescTxt.SetText(StringManager.GetString("STAR_KEJI_2") + nextNextLevelInfo.m_limit + StringManager.GetString("OPEN_LEVEL"));
                            UISHUSHIZHETEXT.SetText("");
	                        upGradeBtn.SetState(2);
	                        image.SetVisible(false);
	                        tenancy.SetVisible(false);
	                        upGradeBtn.SetVisible(false);
	                        upGradeTxt.SetVisible(false);
	                    }

	                }


	            }
	            upGradeTxt.SetText(StringManager.GetString("GUILDSKILL_TIP3"));
	            
	        }
        }
        // The list is resized once, after all rows have been added.
        m_keJiList.AdjustSize();
    }

    private void OnKeJiSkillClick(StarKeJiInfo data)
    {
        // Clicking an icon does nothing; the handler returns immediately.
        return;
    }

    private void OnKeJiSkillStudyClick(StarKeJiInfo data, uint cast)
    {
        // If the diamonds are short of the captured cost, the charge box opens and no upgrade is
        // requested.
        if (RoleInfo.m_uDiamond < cast)
        {
            PayManager.ShowChargeBox();
            return;
        }
        // Only the request is sent here; the list is redrawn when RefreshUiByUp runs.
        StarManage.UpKeJiLevel(data.m_defineid);
        return;
    }

    internal  void RefreshUiByUp(uint defineid,uint level)
    {
        m_up = true;
        // The slider position is read before the rebuild and reapplied after it, so the view stays
        // where the player was scrolled.
        float scrollPos = m_keJiList.m_fSliderValue;
        ShowKeJiUiInfo();
        m_keJiList.m_Scroll.SetSlider(scrollPos, 0);
        // m_up was just set, so only the presence of the UIStarXunLuoCheck window decides whether
        // it is refreshed.
        if (IGameUI<UIStarXunLuoCheck>.Instance(false) != null&&m_up)
        {
            IGameUI<UIStarXunLuoCheck>.Instance(false).RefreshLandBuKeJi();
        }

    }
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title=null;

    private UIList m_keJiList = null;
    /// <summary>
    /// These two fields are only stored; m_landId is the key used for both the exploit-info lookup
    /// and the KeJi lookup.
    /// </summary>
    private StarLandInfo m_landInfo  = null;
    private StarExploitInfo m_starExploitInfo = null;
    private int m_landId = 0;

    /// <summary>
    /// Once set, m_up stays true for the rest of this instance's life.
    /// </summary>
    private bool m_up=false;
}
