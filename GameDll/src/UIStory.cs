/*
 * Displays biography entries in a curved scrolling list, filtered by faction tabs, with a detail
 * pane on the right for the selected entry. OnCreate binds the widgets and loads the full entry
 * list once. ShowStoryPage filters, sorts and rebuilds the list and picks an entry, and
 * ShowRightUI fills the detail pane according to that entry's show state of 0, 1 or 2. In state 0
 * the pane offers a jump to a stage through GoTo; in state 1 a claim button sends a network
 * request through GetEnc, and ShowEncAndUpdateUI later hides the red dot, shows the rewards and
 * redraws the pane. m_showPageType and m_curShowId are shared across these methods to skip
 * redundant redraws, so ShowStoryPage resets the selection before rebuilding.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIStory : IGameUI<UIStory>
{
    UIPanel m_uiPanel = null;
    UIList m_storyList = null;
    UIList m_rewardList = null;
    UIButton m_btnAll = null;
    UIButton m_btnSeng = null;
    UIButton m_btnMo = null;
    UIButton m_btnLing = null;
    UIText m_allText = null;
    UIText m_sengText = null;
    UIText m_moText = null;
    UIText m_lingText = null;
    UIButton m_getBtn = null;
    UIButton m_qwBtn = null;
    UIText m_getText = null;
    UIText m_conditionText = null;
    UIText m_title = null;
    UIImage m_titleBg = null;
    UIText m_story = null;
    /// <summary>
    /// Two detail-pane texts that ShowRightUI shows for every state except state 2.
    /// </summary>
    UIText m_tzjl;
    UIText m_jstj;
    /// <summary>
    /// Background image of each built entry, tagged with its defineid in m_UserData so that
    /// SetChoseImg can find the selection. Cleared on every page rebuild; entries without base data
    /// are never added.
    /// </summary>
    List<UIImage> m_bgImgs = new List<UIImage>();
    /// <summary>
    /// Red-dot image of each built entry, tagged with the entry's m_nDefineID. It is visible in
    /// state 1, and ShowEncAndUpdateUI hides the matching one after a claim.
    /// </summary>
    List<UIImage> m_redImgs = new List<UIImage>();
    UIObject3D m_model;
    /// <summary>
    /// None is only the initial value of m_showPageType, so the first ShowStoryPage call with a
    /// real tab never hits the same-tab early return.
    /// </summary>
    internal enum ShowPageType
    {
        None = 0,
        All,
        Seng,
        Mo,
        Ling
    }

    ShowPageType m_showPageType = ShowPageType.None;
    /// <summary>
    /// Full entry list, loaded once in OnCreate; GetPageData filters it per tab and
    /// GetCurShowManualData searches it by id.
    /// </summary>
    List<ManualData> m_ManualData = new List<ManualData>(); 
    /// <summary>
    /// -1 means no entry is selected; ShowRightUI compares against it to ignore clicks on the entry
    /// already shown.
    /// </summary>
    int m_curShowId = -1;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistory.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_rewardList = (UIList)m_uiPanel.GetObject("rewardlist", UIObject.UIObjectType.List);
        m_storyList = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
        // Lays the story list out as a curved list with these radius, curve and spacing values,
        // set once here before any line is added.
        m_storyList.m_fRadius = 2500.0f;
        m_storyList.m_bCircle = true;
        m_storyList.m_bCircleRightBottom = false;
        m_storyList.m_fCirclePercent = 0.4f;
        m_storyList.m_fCircleOffsetY = -120;        
        m_storyList.m_bClipOut = false;
        m_storyList.m_fSplitSize = 145;
        m_storyList.m_fSplitOffset = 70;

        m_qwBtn = (UIButton)m_uiPanel.GetObject("qwbtn", UIObject.UIObjectType.Button);
        m_btnAll = (UIButton)m_uiPanel.GetObject("btnall", UIObject.UIObjectType.Button);
        m_btnSeng = (UIButton)m_uiPanel.GetObject("btnsen", UIObject.UIObjectType.Button);
        m_btnMo = (UIButton)m_uiPanel.GetObject("btnmo", UIObject.UIObjectType.Button);
        m_btnLing = (UIButton)m_uiPanel.GetObject("btnling", UIObject.UIObjectType.Button);

        m_allText = (UIText)m_uiPanel.GetObject("all_text", UIObject.UIObjectType.Text);
        m_sengText = (UIText)m_uiPanel.GetObject("sen_text", UIObject.UIObjectType.Text);
        m_moText = (UIText)m_uiPanel.GetObject("mo_text", UIObject.UIObjectType.Text);
        m_lingText = (UIText)m_uiPanel.GetObject("ling_text", UIObject.UIObjectType.Text);
        m_tzjl = (UIText)m_uiPanel.GetObject("text_tzjl", UIObject.UIObjectType.Text);
        m_jstj = (UIText)m_uiPanel.GetObject("text_jstj", UIObject.UIObjectType.Text);

        m_getBtn = (UIButton)m_uiPanel.GetObject("getbtn", UIObject.UIObjectType.Button);
        m_conditionText = (UIText)m_uiPanel.GetObject("condition_text", UIObject.UIObjectType.Text);
        m_title = (UIText)m_uiPanel.GetObject("title_text", UIObject.UIObjectType.Text);
        m_titleBg = (UIImage)m_uiPanel.GetObject("image_namebj", UIObject.UIObjectType.Image);
        m_story = (UIText)m_uiPanel.GetObject("mainstory_text", UIObject.UIObjectType.Text);
        m_getText = (UIText)m_uiPanel.GetObject("get_text", UIObject.UIObjectType.Text);
        m_model = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);

        // Each tab calls ShowStoryPage with its own page type; clicking the active tab does
        // nothing because of the same-tab check there.
        m_btnAll.m_pCallBack = () => { ShowStoryPage(ShowPageType.All); };
        m_btnSeng.m_pCallBack = () => { ShowStoryPage(ShowPageType.Seng); };
        m_btnMo.m_pCallBack = () => { ShowStoryPage(ShowPageType.Mo); };
        m_btnLing.m_pCallBack = () => { ShowStoryPage(ShowPageType.Ling); };

        // Loaded once with argument 1 and kept for the panel's lifetime; every tab is derived from
        // this list.
        m_ManualData = BiographyManager.GetManualData(1);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// Rebuilds the list for a tab and selects one entry: the entry whose defineid equals
    /// forceShowId, or the first entry when it is -1. If the tab has no entries, a tip is shown and
    /// the current tab, its visuals and the list stay unchanged.
    /// </summary>
    internal void ShowStoryPage(ShowPageType pageType = ShowPageType.All,int forceShowId = -1)
    {
        // Asking for the active tab again is ignored, and so is any forceShowId passed with it.
        if (m_showPageType == pageType)
            return;
        var manualData = GetPageData(pageType);
        if (manualData.Count < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("ZJ_NOTENOUGH_CONDITION"));
            return;
        }

        // The active tab gets the zj_yeqian1 image and font size 32; every other tab gets
        // zj_yeqian0 and size 30.
        switch (pageType)
        {
            case ShowPageType.All:
                m_btnAll.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_btnSeng.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnMo.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnLing.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_allText.SetFontSize(32);
                m_sengText.SetFontSize(30);
                m_moText.SetFontSize(30);
                m_lingText.SetFontSize(30);

                break;
            case ShowPageType.Seng:
                m_btnAll.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnSeng.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_btnMo.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnLing.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_allText.SetFontSize(30);
                m_sengText.SetFontSize(32);
                m_moText.SetFontSize(30);
                m_lingText.SetFontSize(30);

                break;
            case ShowPageType.Ling:
                m_btnAll.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnSeng.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnMo.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnLing.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_allText.SetFontSize(30);
                m_sengText.SetFontSize(30);
                m_moText.SetFontSize(30);
                m_lingText.SetFontSize(32);
                break;
            case ShowPageType.Mo:
                m_btnAll.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnSeng.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnMo.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_btnLing.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_allText.SetFontSize(30);
                m_sengText.SetFontSize(30);
                m_moText.SetFontSize(32);
                m_lingText.SetFontSize(30);
                break;
        }
        // Cleared so that ShowRightUI's same-id check cannot skip the new selection, even when it
        // is the entry shown before.
        m_curShowId = -1;
        m_showPageType = pageType;
        // The list and both image caches are rebuilt from scratch, so they only hold this page's
        // entries.
        m_storyList.Clear();
        m_bgImgs.Clear();
        m_redImgs.Clear();
        manualData = BiographyManager.SortManualList(manualData);
        //右侧UI
        VisibeRightUI(manualData.Count > 0);

        ManualData tempData = null;
        int tempIdx = -1;

        for (int i = 0; i < 9; ++i)
        {            
            var element = m_storyList.AddLine();
            for (var j = 0; j <element.m_Collection.m_ListObject.Count;j++)
            {
                element.m_Collection.m_ListObject[j].SetVisible(false);
            }
        }

        // idx counts every entry in the sorted list, including ones hidden for missing base data,
        // so it matches the slide formula above.
        for (int i = 0; i < manualData.Count; ++i)
        {
            var element = m_storyList.AddLine();
            var eicon = (UIIcon)element.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon);
            
            var lockImg = (UIImage)element.m_Collection.GetObject("lockimg", UIObject.UIObjectType.Image);
            var bgImg = (UIImage)element.m_Collection.GetObject("bgimg", UIObject.UIObjectType.Image);
            var pzImg = (UIImage)element.m_Collection.GetObject("pingzhiimg", UIObject.UIObjectType.Image);

            var nameText = (UIText)element.m_Collection.GetObject("mingzi_text", UIObject.UIObjectType.Text);
            var lockName = (UIText)element.m_Collection.GetObject("weijiesuomz", UIObject.UIObjectType.Text);
            var lockText = (UIText)element.m_Collection.GetObject("weijiesuo", UIObject.UIObjectType.Text);

            var factionImg = (UIImage)element.m_Collection.GetObject("factionimg", UIObject.UIObjectType.Image);

            var redImg = (UIImage)element.m_Collection.GetObject("redimg", UIObject.UIObjectType.Image);

            // An entry without base data keeps its line but hides all of its children, and it gets
            // no click handler and no cache slot.
            var baseData = BiographyConfig.GetBaseData(manualData[i].defineid);
            if (baseData == null)
            {
                Debug.Log("manualData[i].defineid:" + manualData[i].defineid);
                for (int j = 0; j < element.m_Collection.m_ListObject.Count; j++)
                {
                    element.m_Collection.m_ListObject[j].SetVisible(false);
                }
                continue;
            }
            var rpt = Partner.GetPartnerItem(manualData[i].defineid);

            // Quality picks the frame image; quality 3, for example, loads pl_hbbg2.
            pzImg.Load("pl_hbbg" + (rpt.m_uQuality - 1), false);

            // Copied on each pass so that each click handler captures its own index rather than
            // the shared loop variable.
            int idx = i;
            bgImg.m_UserData = (int)manualData[idx].defineid;
            m_bgImgs.Add(bgImg);
            nameText.SetText(GameCommon.GetQualityColor(baseData.m_title, rpt.m_uQuality));
            lockName.SetText(baseData.m_title);            
            eicon.Load(baseData.m_iconId);
            // The red dot appears only for state 1.
            redImg.SetVisible(manualData[idx].show == 1);
            redImg.m_UserData = baseData.m_nDefineID;
            m_redImgs.Add(redImg);
            // State 0 shows the lock overlay and plain title only; other states show the
            // quality-coloured name, icon, quality frame and faction badge.
            if (manualData[i].show == 0)
            {
                lockImg.SetVisible(true);                
                lockName.SetVisible(true);                
                lockText.SetVisible(true);
                nameText.SetVisible(false);
                eicon.SetVisible(false);
                pzImg.SetVisible(false);
                factionImg.SetVisible(false);
            }
            else
            {
                lockImg.SetVisible(false);
                lockName.SetVisible(false);
                lockText.SetVisible(false);
                nameText.SetVisible(true);
                eicon.SetVisible(true);
                pzImg.SetVisible(true);
                factionImg.SetVisible(true);
            }

            // Factions other than these three load no badge image here.
            switch (baseData.m_faction)
            {
                case (uint)Config.eFaction.SENG:
                    factionImg.Load("hb_formation_bei", false);
                    break;
                case (uint)Config.eFaction.XIAN:
                    factionImg.Load("hb_formation_xi", false);
                    break;
                case (uint)Config.eFaction.MO:
                    factionImg.Load("hb_formation_hua", false);
                    break;
            }

            // Clicking an entry's icon shows it and slides the list to it; the click is ignored
            // while the list is still scrolling.
            eicon.m_pCallBack = () =>
            {
                ShowRightUI(manualData[idx], false, idx);                
            };
            // Without forceShowId the first entry is chosen; with it, the last entry whose
            // defineid matches is chosen. If nothing matches, or the first entry had no base data,
            // nothing is selected and the detail pane keeps its previous content.
            if (i == 0 && forceShowId == -1)
            {
                tempData = manualData[idx];
                tempIdx = idx;
            }
            else if (forceShowId == manualData[i].defineid)
            {
                tempData = manualData[idx];
                tempIdx = idx;
            }               
        }        

        // Eight hidden placeholder lines follow the entries, after the nine placed before them.
        for (int i = 0; i < 8; ++i)
        {
            var element = m_storyList.AddLine();
            for(int j = 0;j < element.m_Collection.m_ListObject.Count;j++)
            {
                element.m_Collection.m_ListObject[j].SetVisible(false);
            }
        }
        // Called once all lines exist and before the selection is shown.
        m_storyList.AdjustSize();
        if (tempData != null)
        {
            ShowRightUI(tempData, false, tempIdx);
        } 
    }

    /// <summary>
    /// Shows or hides every detail-pane widget except the title background and the 3D model.
    /// </summary>
    void VisibeRightUI(bool show)
    {
        m_title.SetVisible(show);
        m_conditionText.SetVisible(show);
        m_story.SetVisible(show);
        m_getBtn.SetVisible(show);
        m_getText.SetVisible(show);
        m_rewardList.SetVisible(show);
        m_qwBtn.SetVisible(show);
        m_tzjl.SetVisible(show);
        m_jstj.SetVisible(show);
    }

    /// <summary>
    /// Loads zj_paidi1 on the entry whose defineid equals uid and zj_paidi0 on all the others; a
    /// uid that is not in the list leaves every entry unhighlighted.
    /// </summary>
    void SetChoseImg(int uid)
    {
        for (int i = 0; i < m_bgImgs.Count; ++i)
        {
            int define = (int)m_bgImgs[i].m_UserData;
            if (uid == define)
                m_bgImgs[i].Load("zj_paidi1", false);
            else
                m_bgImgs[i].Load("zj_paidi0", false);
        }
    }

    /// <summary>
    /// Fills the detail pane for one entry. forceShow redraws it even when it is already selected,
    /// and a showIdx other than -1 also slides the list so that the entry lands in the selection
    /// slot.
    /// </summary>
    void ShowRightUI(ManualData manualData,bool forceShow = false,int showIdx = -1)
    {
        // Clicks made during a slide are dropped, so the selection never changes mid-scroll.
        if (m_storyList.m_Scroll.m_bRolling)
            return;       
        if (m_curShowId == manualData.defineid && !forceShow)
        {
            return;            
        }
        if(showIdx != -1)
        {
            // The offset is the index times the first line's size, which treats all lines as the
            // same size; for example, showIdx 4 with a line size of 100 slides to 400.
            m_storyList.m_Scroll.SetSlider(showIdx * m_storyList.m_ListElement[0].m_fSize, 0.5f, false);
        }

        m_curShowId = (int)manualData.defineid;

        SetChoseImg(m_curShowId);

        var partnerData = Partner.GetPartnerItem((uint)m_curShowId);
        // Only the RED and SAD qualities change the title background; any other quality keeps the
        // image loaded for the previous entry.
        if (partnerData.m_uQuality == (uint)Config.eQuality.RED)//红
        {
            m_titleBg.Load("zj_juesemingzidi0", false);
        }
        else if (partnerData.m_uQuality == (uint)Config.eQuality.SAD)//橙
        {
            m_titleBg.Load("zj_juesemingzidi1", false);
        }

        var baseData = BiographyConfig.GetBaseData(manualData.defineid);
        m_model.Load(baseData.m_model, false, 0);
        m_title.SetText(baseData.m_title);

        var condition1 = "";
        var condition2 = "";
        // Builds the values for the unlock text. Elite and main-story conditions take the chapter
        // name and stage name from the stage in m_param2, the player-level condition puts m_param1
        // in {0}, and PASS_INSTRUCTION leaves both values empty.
        switch (baseData.m_complteType)
        {
            case (uint)BiographyConfig.ManualBase.BiographyComplteType.PASS_INSTRUCTION://通过叛军
                break;
            case (uint)BiographyConfig.ManualBase.BiographyComplteType.PASS_ELITE://通过精英
                {
                    var stage = Duplicate.GetChapterStage(baseData.m_param2);
                    condition1 = stage.m_Parent.m_strName;
                    condition2 = stage.m_strName;
                }
                break;
            case (uint)BiographyConfig.ManualBase.BiographyComplteType.PASS_STORY://通过主线
                {
                    var stage = Duplicate.GetChapterStage(baseData.m_param2);
                    condition1 = stage.m_Parent.m_strName;
                    condition2 = stage.m_strName;
                }
                break;
            case (uint)BiographyConfig.ManualBase.BiographyComplteType.PASS_PLAYERLEVEL://通过玩家等级
                condition1 = baseData.m_param1.ToString();
                break;
        }

        string cons = "";

        // Formats with only as many arguments as the text has placeholders. For example, "Clear
        // {0} {1}" with chapter A and stage B gives "Clear A B", and a text with no {0} is shown
        // as it is.
        if (baseData.m_unlockCon.Contains("{0}") && baseData.m_unlockCon.Contains("{1}"))
        {
            cons = string.Format(baseData.m_unlockCon, condition1, condition2);
        }
        else if (baseData.m_unlockCon.Contains("{0}"))
        {
            cons = string.Format(baseData.m_unlockCon, condition1);
        }
        else
        {
            cons = baseData.m_unlockCon;
        }

        // Both texts are shown by default and hidden again only in state 2.
        m_tzjl.SetVisible(true);
        m_jstj.SetVisible(true);
        // State 0 shows the condition, the rewards and a go-to button; the button's handler is
        // replaced on each call so that it always targets the entry now shown.
        if (manualData.show == 0)
        {
            m_conditionText.SetVisible(true);
            m_story.SetVisible(false);
            m_getBtn.SetVisible(false);
            m_qwBtn.SetVisible(true);
            m_getText.SetVisible(true);
            m_rewardList.SetVisible(true);
            ShowRewardList(baseData.m_enc);
            m_conditionText.SetText(cons);
            m_qwBtn.m_pCallBack = () =>
            {
                GoTo(baseData.m_complteType, baseData.m_jumpTo);
            };            
        }
        else if (manualData.show == 1)
        {
            // State 1 shows the same condition and rewards, but a claim button labelled with
            // ZUANJI_LINGQU takes the place of the go-to button.
            m_conditionText.SetVisible(true);
            m_story.SetVisible(false);
            m_getBtn.SetVisible(true);            
            m_getText.SetVisible(true);
            m_qwBtn.SetVisible(false);

            m_rewardList.SetVisible(true);            
            ShowRewardList(baseData.m_enc);
            m_conditionText.SetText(cons);            
            m_getText.SetText(StringManager.GetString("ZUANJI_LINGQU"));

            // Claiming only sends the request; the pane changes once ShowEncAndUpdateUI runs.
            m_getBtn.m_pCallBack = () =>
            {
                GetEnc(baseData.m_nDefineID);
            };
        }
        else if (manualData.show == 2)
        {
            // State 2 shows only the story content and hides every condition and reward widget. A
            // show value outside 0 to 2 leaves the pane as it was, except for the two texts shown
            // above.
            m_conditionText.SetVisible(false);
            m_story.SetVisible(true);
            m_tzjl.SetVisible(false);
            m_jstj.SetVisible(false);
            m_getBtn.SetVisible(false);
            m_getText.SetVisible(false);
            m_rewardList.SetVisible(false);
            m_qwBtn.SetVisible(false);            
            m_story.SetText(baseData.m_content);
        }
    }

    /// <summary>
    /// Turns a reward string of ';'-separated "type-id-count" triples into icon lines. For example,
    /// "1-100-5;2-200-10" gives two lines labelled x5 and x10 if both items resolve. Each segment
    /// needs three numeric parts, or Convert or the array index throws; items RewardManager cannot
    /// resolve are skipped.
    /// </summary>
    void ShowRewardList(string reward)
    {
        m_rewardList.Clear();
        var rsdstr = reward;
        var splitstr = rsdstr.Split(';');
        for (int k = 0; k < splitstr.Length; ++k)
        {
            var rsdreward = new DupResultItems();
            var rstr = splitstr[k];
            var splitrstr = rstr.Split('-');
            var itemtype = Convert.ToUInt32(splitrstr[0]);
            var itemid = Convert.ToUInt32(splitrstr[1]);
            rsdreward.Count = Convert.ToUInt32(splitrstr[2]);
            rsdreward.DefineID = itemid;
            rsdreward.RewardType = itemtype;
            Item.Config rewardItem = null;
            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype,itemid);
            if (rewardItem == null)
                continue;
            var element = m_rewardList.AddLine();
            var eicon = (UIIcon)element.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon);
            var etext = (UIText)element.m_Collection.GetObject("etext", UIObject.UIObjectType.Text);
            etext.SetText("x" + rsdreward.Count.ToString());

            eicon.LoadItem(rewardItem);
            // rewardItem is declared inside the loop, so each handler opens its own item.
            eicon.m_pCallBack = () =>
            {
                ShowItemInfo(rewardItem);                
            };
        }
        m_rewardList.AdjustSize();
    }

    /// <summary>
    /// Sends the claim request for one entry and changes nothing on screen itself.
    /// </summary>
    void GetEnc(uint id)
    {
        Network.Send(new CS_Manual_GetEnc {defineid = id });
    }
    /// <summary>
    /// Applies a completed claim. It hides the first red dot tagged with id, parses the entry's
    /// m_enc in the same "type-id-count" format as ShowRewardList into the reward popup, and then
    /// redraws the pane from m_ManualData.
    /// </summary>
    internal void ShowEncAndUpdateUI(uint id)
    {
        int count = m_redImgs.Count;
        for (int i = 0; i < count;i++)
        {
            var define = (uint)m_redImgs[i].m_UserData;
            if(define == id)
            {
                m_redImgs[i].SetVisible(false);
                break;
            }
        }
        var baseData = BiographyConfig.GetBaseData(id);
        var rsdstr = baseData.m_enc;
        var splitstr = rsdstr.Split(';');
        List<UIGetRewards.RewardInfo> rewardInfoList = new List<UIGetRewards.RewardInfo>();
        for (int k = 0; k < splitstr.Length; ++k)
        {
            var str = splitstr[k];
            var splitrstr = str.Split('-');
            var rewardInfo = new UIGetRewards.RewardInfo();
            // The type is cast to byte, so only its low 8 bits are kept.
            rewardInfo.itemtype = (byte)Convert.ToUInt32(splitrstr[0]);
            rewardInfo.id = Convert.ToUInt32(splitrstr[1]);
            rewardInfo.num = Convert.ToUInt32(splitrstr[2]);
            rewardInfoList.Add(rewardInfo);
        }
        UIGetRewards.ShowResult(rewardInfoList);
        var data = GetCurShowManualData((int)id);
        // forceShow is needed because m_curShowId already equals id, which would otherwise make
        // ShowRightUI return early. No showIdx is passed, so the list does not scroll.
        ShowRightUI(data, true);
    }

    /// <summary>
    /// Jumps to stage gotoId if it can be fought: it opens that stage's way UI, records this
    /// panel's tab and selected id in BiographyManager, and closes the panel. A missing stage does
    /// nothing, and an unfightable one shows a tip.
    /// </summary>
    void GoTo(uint type,uint gotoId)
    {        
        var stage = Duplicate.GetChapterStage(gotoId);
        if (stage == null)
            return;
        var canFight = RoleDuplicate.CheckStageCanFight(stage);
        if (canFight)
        {
            var wayConfig = Getway.GetWay(gotoId);
            Getway.GoTo(wayConfig.m_uUIID, stage);
            BiographyManager.m_IsJumpToFromBio = true;
            BiographyManager.m_JumpFromUIName = "UIStory";
            // The stored id and tab match the forceShowId and pageType parameters of
            // ShowStoryPage.
            BiographyManager.m_ShowId = m_curShowId;
            BiographyManager.m_StoryType = m_showPageType;
            IGameUI<UIStory>.Close(false);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("FUBEN_CANTFIGHT"));
        }
    }
    void ShowItemInfo(Item.Config rewardItem)
    {
        // Shows the item-info panel for a clicked reward icon.
        var uiobject = IGameUI<UIItemInfo>.Instance(true);
        uiobject.showItemInfoLayer(rewardItem,0,0);
    }

    /// <summary>
    /// Searches the full list for a matching defineid and returns null when there is none.
    /// </summary>
    ManualData GetCurShowManualData(int id)
    {
        for(int i = 0;i < m_ManualData.Count;i++)
        {
            if (m_ManualData[i].defineid == id)
                return m_ManualData[i];
        }
        return null;
    }

    /// <summary>
    /// Returns the entries for a tab. All returns m_ManualData itself rather than a copy; the
    /// faction tabs keep entries whose base-data faction is 1 for Seng, 2 for Ling or 3 for Mo, and
    /// drop entries with no base data. None returns null.
    /// </summary>
    List<ManualData> GetPageData(ShowPageType pageType)
    {
        if (pageType == ShowPageType.None)
            return null;
        List<ManualData> manualData = new List<ManualData>();
        if(pageType == ShowPageType.All)
        {
            return m_ManualData;
        }
        else if (pageType == ShowPageType.Seng)
        {
            for(int i = 0;i < m_ManualData.Count;i++)
            {
                var baseData = BiographyConfig.GetBaseData(m_ManualData[i].defineid);
                if(baseData != null && baseData.m_faction == 1)
                {
                    manualData.Add(m_ManualData[i]);
                }
            }
        }
        else if (pageType == ShowPageType.Mo)
        {
            for (int i = 0; i < m_ManualData.Count; i++)
            {
                var baseData = BiographyConfig.GetBaseData(m_ManualData[i].defineid);
                if (baseData != null && baseData.m_faction == 3)
                {
                    manualData.Add(m_ManualData[i]);
                }
            }
        }
        else if (pageType == ShowPageType.Ling)
        {
            for (int i = 0; i < m_ManualData.Count; i++)
            {
                var baseData = BiographyConfig.GetBaseData(m_ManualData[i].defineid);
                if (baseData != null && baseData.m_faction == 2)
                {
                    manualData.Add(m_ManualData[i]);
                }
            }
        }
        return manualData;
    }

    #region func

    /// <summary>
    /// Closes the panel, then steps back through GameUIManager's skip list if it still holds
    /// entries.
    /// </summary>
    void OnClickClose()
    {
        IGameUI<UIStory>.Close(true);
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
    }
    #endregion
}
