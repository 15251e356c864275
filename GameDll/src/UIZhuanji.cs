/*
 * Drives a biography collection panel. On creation it loads the entries once, then each tab (all,
 * locked, unlocked) filters and sorts them into a curved scrolling list padded with hidden lines.
 * Picking an entry, or the automatic first or forced pick, fills the right side with the title,
 * the 3D model, the unlock condition, and either the rewards with a go-to or claim button or the
 * unlocked story text. Claiming sends a request; ShowEncAndUpdateUI then hides that entry's red
 * dot, shows the reward popup and forces the right side to redraw. m_showPageType and m_curShowId
 * remember the current tab and entry so repeated clicks on them are ignored.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Panel lifetime runs through the IGameUI base: OnCreate builds the widgets, and ShowStoryPage
/// must be called afterwards to fill the list.
/// </summary>
internal class UIZhuanji : IGameUI<UIZhuanji>
{
    UIPanel m_uiPanel = null;
    UIList m_storyList = null;//故事
    UIList m_rewardList = null;//奖励
    //三个页签按钮
    UIButton m_btnAll = null;
    UIButton m_btnLock = null;
    UIButton m_btnUnLock = null;
    //前往按钮
    UIButton m_btnQw = null;
    //页签上字
    UIText m_allText = null;
    UIText m_lockText = null;
    UIText m_unlockText = null;
    //右侧
    UIButton m_getBtn = null;//奖励按钮(领取按钮)
    UIText m_getText = null; //领取文本
    UIText m_conditionText = null;//解锁条件文本
    UIText m_title = null;//标题文本
    UIText m_story = null;//解锁后的故事
    UIObject3D m_model = null;
    UIText m_tzjl = null;
    UIText m_jstj = null;
    //素材
    //背景图
    List<UIImage> m_bgImgs = new List<UIImage>();
    //红点
    List<UIImage> m_redImgs = new List<UIImage>();
    //页面
    internal enum ShowPageType
    {
        None = 0,
        All = 1,//全部
        Lock = 2,//未解锁
        UnLock = 3//已解锁
    }

    //当前显示的页签
    ShowPageType m_showPageType = ShowPageType.None;
    //显示的数据
    List<ManualData> m_ManualData = new List<ManualData>();

    /// <summary>
    /// Define id of the entry now shown on the right, or -1 when none is; ShowRightUI compares
    /// against it to skip redundant redraws.
    /// </summary>
    int m_curShowId = -1;
    /// <summary>
    /// Widgets are looked up by their names in the panel layout, so any widget renamed in the
    /// layout file comes back null here.
    /// </summary>
    protected override void OnCreate()
    {
        //创建UI
        m_uiPanel = UIManager.CreatePanel("ui/uizhuanji.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_rewardList = m_uiPanel.GetObject("rewardlist", UIObject.UIObjectType.List) as UIList;

        m_storyList = m_uiPanel.GetObject("elist", UIObject.UIObjectType.List) as UIList;
        // Lays the story list out along a large arc rather than a straight column; the split size
        // and offset set the spacing between lines.
        m_storyList.m_fRadius = 2500.0f;
        m_storyList.m_bCircle = true;
        m_storyList.m_bCircleRightBottom = false;
        m_storyList.m_fCirclePercent = 0.4f;
        m_storyList.m_fCircleOffsetY = -120.0f;
        m_storyList.m_bClipOut = false;
        m_storyList.m_fSplitSize = 145;
        m_storyList.m_fSplitOffset = 70;


        m_btnAll = m_uiPanel.GetObject("btnall", UIObject.UIObjectType.Button) as UIButton;
        m_btnLock = m_uiPanel.GetObject("btnlock", UIObject.UIObjectType.Button) as UIButton;
        m_btnUnLock = m_uiPanel.GetObject("btnunlock", UIObject.UIObjectType.Button) as UIButton;

        m_allText = m_uiPanel.GetObject("all_text", UIObject.UIObjectType.Text) as UIText;
        m_lockText = m_uiPanel.GetObject("lock_text", UIObject.UIObjectType.Text) as UIText;
        m_unlockText = m_uiPanel.GetObject("unlock_text", UIObject.UIObjectType.Text) as UIText;

        m_getBtn = m_uiPanel.GetObject("getbtn", UIObject.UIObjectType.Button) as UIButton;
        m_conditionText = m_uiPanel.GetObject("condition_text", UIObject.UIObjectType.Text) as UIText;
        m_title = m_uiPanel.GetObject("title_text", UIObject.UIObjectType.Text) as UIText;
        m_story = m_uiPanel.GetObject("mainstory_text", UIObject.UIObjectType.Text) as UIText;
        m_getText = m_uiPanel.GetObject("get_text", UIObject.UIObjectType.Text) as UIText;
        m_model = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;

        m_btnQw = m_uiPanel.GetObject("qwbtn", UIObject.UIObjectType.Button) as UIButton;

        m_tzjl = m_uiPanel.GetObject("text_tzjl", UIObject.UIObjectType.Text) as UIText;
        m_jstj = m_uiPanel.GetObject("text_jstj", UIObject.UIObjectType.Text) as UIText;

        // Each tab passes -1 as the forced id, so switching tabs always opens the first sorted
        // entry.
        m_btnAll.m_pCallBack = () => { ShowStoryPage(UIZhuanji.ShowPageType.All,-1); };
        m_btnLock.m_pCallBack = () => { ShowStoryPage(UIZhuanji.ShowPageType.Lock,-1); ; };
        m_btnUnLock.m_pCallBack = () => { ShowStoryPage(UIZhuanji.ShowPageType.UnLock,-1); ; };

        //获取传记数据
        m_ManualData = BiographyManager.GetManualData(2);

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    //显示某个页面
    internal void ShowStoryPage(ShowPageType pageType = ShowPageType.All, int forceShowId = -1)
    {
     
        // m_showPageType starts as None, so the first call always gets through; clicking the tab
        // that is already open does nothing.
        if (m_showPageType == pageType)
        {//当前正是则显示页签则return
            return;
        }
        var manualData = GetPageData(pageType);//页签数据

        // An empty filtered page keeps the previous tab, list and selection on screen and only
        // shows a tip.
        if (manualData.Count <= 0)
        {
            TipsManage.ShowTips(StringManager.GetString("ZJ_NOTENOUGH_CONDITION"));
            return;
        }

        // Cleared so that ShowRightUI is not skipped when the new page's first entry happens to be
        // the entry shown before.
        m_curShowId = -1;
        m_showPageType = pageType;

        m_storyList.Clear();
        m_redImgs.Clear();
        // The active tab gets the "zj_yeqian1" art and font size 32; the other two get
        // "zj_yeqian0" and size 30.
        switch (pageType)
        {
            case ShowPageType.All:
                m_btnAll.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_btnLock.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnUnLock.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_allText.SetFontSize(32);
                m_lockText.SetFontSize(30);
                m_unlockText.SetFontSize(30);
                break;
            case ShowPageType.Lock:
                m_btnAll.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnLock.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_btnUnLock.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_allText.SetFontSize(30);
                m_lockText.SetFontSize(32);
                m_unlockText.SetFontSize(30);
                break;
            case ShowPageType.UnLock:
                m_btnAll.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnLock.Load("zj_yeqian0", "zj_yeqian0", "zj_yeqian0");
                m_btnUnLock.Load("zj_yeqian1", "zj_yeqian1", "zj_yeqian1");
                m_allText.SetFontSize(30);
                m_lockText.SetFontSize(30);
                m_unlockText.SetFontSize(32);
                break;
        }

        //排序
        manualData = BiographyManager.SortManualList(manualData);
        VisibeRightUI(manualData.Count > 0);
        //添加数据
        ManualData firstManual = null;
        int firstIndex = -1;
        // Nine hidden lines before the real entries let the first entries scroll along the arc
        // just like the middle ones.
        for (int i = 0; i < 9; i++)
        {
            var ele = m_storyList.AddLine(0, false);
            for (int j = 0; j < ele.m_Collection.m_ListObject.Count; j++)
            {
                ele.m_Collection.m_ListObject[j].SetVisible(false);
            }
        }

        for(int i =0;i<manualData.Count;i++)
        {//添加故事
            var ele = m_storyList.AddLine(0, false);
            //获取控件
            var icon = ele.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon) as UIIcon;
            var lockImg = ele.m_Collection.GetObject("lockimg", UIObject.UIObjectType.Image) as UIImage;
            var bgImg = ele.m_Collection.GetObject("bgimg", UIObject.UIObjectType.Image) as UIImage;
            var pingzhiImg = ele.m_Collection.GetObject("pingzhiimg", UIObject.UIObjectType.Image) as UIImage;
            var mingzi_text = ele.m_Collection.GetObject("mingzi_text", UIObject.UIObjectType.Text) as UIText;
            var wjsmz_text = ele.m_Collection.GetObject("weijiesuomz", UIObject.UIObjectType.Text) as UIText;
            var wjs_text = ele.m_Collection.GetObject("weijiesuo", UIObject.UIObjectType.Text) as UIText;
            var redImg = ele.m_Collection.GetObject("redimg", UIObject.UIObjectType.Image) as UIImage;
  
   

            // An entry without config still takes a hidden line so the slots stay in step with the
            // indexes, but it is left out of the selection and red-dot lists. If the first entry
            // has no config, nothing is selected by default unless forceShowId matches a later
            // entry.
            var baseData = BiographyConfig.GetBaseData(manualData[i].defineid);
            if (baseData == null)
            {
                for (int j = 0; j < ele.m_Collection.m_ListObject.Count; j++)
                {
                    ele.m_Collection.m_ListObject[j].SetVisible(false);
                }
                continue;
            }
            // The loop variable is copied because the click lambda below would otherwise capture
            // the shared i and see its final value.
            int idx = i;
            bgImg.m_UserData = (int)manualData[idx].defineid;

            // Each background keeps its define id in m_UserData so that SetChoseImg can find the
            // highlighted one by id.
            m_bgImgs.Add(bgImg);

            mingzi_text.SetText(baseData.m_title);
            wjsmz_text.SetText(baseData.m_title);

            //红点
            redImg.SetVisible(manualData[idx].show == 1);
            // The red dot marks an entry that is lit but not yet claimed (show == 1); the id
            // stored here is what ShowEncAndUpdateUI searches for.
            redImg.m_UserData = baseData.m_nDefineID;
            m_redImgs.Add(redImg);
           

            icon.Load(baseData.m_iconId);
 
            // A locked entry (show 0) shows the lock, the "not unlocked" texts and the alternate
            // name, and hides the icon and quality frame; any other state shows the icon and the
            // real name.
            if(manualData[i].show == 0)
            {
                lockImg.SetVisible(true);
                wjs_text.SetVisible(true);
                wjsmz_text.SetVisible(true);
                mingzi_text.SetVisible(false);

                icon.SetVisible(false);
                pingzhiImg.SetVisible(false);
            }
            else
            {
                lockImg.SetVisible(false);
                wjs_text.SetVisible(false);
                wjsmz_text.SetVisible(false);
                mingzi_text.SetVisible(true);
                icon.SetVisible(true);
                pingzhiImg.SetVisible(true);
            }
            icon.m_pCallBack = () =>
             {
                 ShowRightUI(manualData[idx],false, idx);
             };
            // The first entry is the default pick, and a later entry whose id equals forceShowId
            // overrides it. For example, with forceShowId 7 and sorted ids 3, 7, 9, entry 7 at
            // index 1 is shown.
            if(i ==0)
            {
                firstManual = manualData[idx];
                firstIndex = idx;
            }
            else if(forceShowId == manualData[i].defineid)
            {
                firstManual = manualData[idx];
                firstIndex = idx;
            }

        }
        for (int i = 0; i < 8; i++)
        {//添加故事最后加8个空看起来位置正确点
            var ele = m_storyList.AddLine(0, false);
            for (int j = 0; j < ele.m_Collection.m_ListObject.Count; j++)
            {
                ele.m_Collection.m_ListObject[j].SetVisible(false);
            }
        }
       
        // Only after the padding lines are added is the list resized and the pick shown, so the
        // scroll position uses the final layout.
        m_storyList.AdjustSize();
        if (firstManual != null)
        {
            ShowRightUI(firstManual, false, firstIndex);
        }
    }
    /// <summary>
    /// Toggles every right-side widget at once; ShowRightUI later decides which of them stay
    /// visible for the chosen entry.
    /// </summary>
    void VisibeRightUI(bool show)
    {
        m_title.SetVisible(show);
        m_conditionText.SetVisible(show);
        m_story.SetVisible(show);
        m_getBtn.SetVisible(show);
        m_getText.SetVisible(show);
        m_rewardList.SetVisible(show);
        m_btnQw.SetVisible(show);
        m_tzjl.SetVisible(show);
        m_jstj.SetVisible(show);
    }
    /// <summary>
    /// Compares the given id with the id stored on each background; the match gets "zj_paidi1" and
    /// every other line gets "zj_paidi0".
    /// </summary>
    void SetChoseImg(int uid)
    {
        for (int i = 0; i < m_bgImgs.Count; i++)
        {
            var id = (int)m_bgImgs[i].m_UserData;
            if (uid == id)
            {
                m_bgImgs[i].Load("zj_paidi1", false);
            }
            else
            {
                m_bgImgs[i].Load("zj_paidi0", false);
            }
        }

    }

 
    /// <summary>
    /// showIdx is the entry's index in the sorted page. When it is -1, as on a claim refresh, the
    /// list is not scrolled.
    /// </summary>
    void ShowRightUI(ManualData manualData, bool forceShow = false,int showIdx = -1)
    {//forceShow 强制刷新 用于领取奖励刷新这个时候回点不动
        // Clicks that arrive while the list is still scrolling are ignored, so an icon passing
        // under the finger does not change the selection.
        if (m_storyList.m_Scroll.m_bRolling)
        {//当前正在滚动
            return;
        }
        // Re-selecting the shown entry is a no-op unless forceShow is set, which the claim refresh
        // uses to redraw the same entry.
        if (m_curShowId == manualData.defineid && !forceShow)
        {//相当 且不强制
            return;
        }
        m_curShowId = (int)manualData.defineid;

        SetChoseImg(m_curShowId);

        if (showIdx != -1)
        {
            // The scroll target is the index times the height of the first line. For example, with
            // 100-unit lines, index 3 scrolls to 300 over 0.5 seconds.
            m_storyList.m_Scroll.SetSlider(showIdx * m_storyList.m_ListElement[0].m_fSize, 0.5f);
        }

        var baseData = BiographyConfig.GetBaseData(manualData.defineid);
        m_title.SetText(baseData.m_title);
        m_model.Load(baseData.m_model);

        //解锁条件文本
        string value1 = "", value2 = "";
        // Fills the placeholders by completion type: types 2 and 3 look up the stage from
        // m_param2, 4 uses m_param1 as a level, and 1 leaves both values empty.
        switch (baseData.m_complteType)
        {
            case 1://无
                break;
            case 2://关卡章节
                var chapterData = Duplicate.GetChapterStage(baseData.m_param2);
                value1 = chapterData.m_Parent.m_strName;
                break;
            case 3://关卡
                var stageData = Duplicate.GetChapterStage(baseData.m_param2);
                value1 = stageData.m_Parent.m_strName;
                value2 = stageData.m_strName;
                break;
            case 4://等级
                value1 = baseData.m_param1.ToString();
                break;
        }
        string str = "";
        // The template is formatted only with the placeholders it contains. For example, "Clear
        // {1} in {0}" with chapter "A" and stage "B" gives "Clear B in A", and a template without
        // {0} is used as it stands.
        if (baseData.m_unlockCon.Contains("{0}") && baseData.m_unlockCon.Contains("{1}"))
        {
            str = string.Format(baseData.m_unlockCon, value1, value2);
        }
        else if (baseData.m_unlockCon.Contains("{0}"))
        {
            str = string.Format(baseData.m_unlockCon, value1);
        }
        else
        {
            str = baseData.m_unlockCon;
        }

        // Both labels are shown by default and hidden only in the claimed state below.
        m_tzjl.SetVisible(true);
        m_jstj.SetVisible(true);
        // For show 0, 1 and 2, the three branches display the locked view with a go-to button, the
        // lit view with a claim button, or the claimed view with only the story text. Any other
        // value leaves the previous widget states as they were.
        if (manualData.show == 0)//未解锁
        {
            m_conditionText.SetVisible(true);
            m_story.SetVisible(false);
            m_getBtn.SetVisible(false);
            m_btnQw.SetVisible(true);
            m_getText.SetVisible(true);
            m_rewardList.SetVisible(true);
            ShowRewardList(baseData.m_enc);
            m_conditionText.SetText(str);
            m_btnQw.m_pCallBack = ()=> { GoTo(baseData.m_complteType, baseData.m_jumpTo); };
        }
        else if (manualData.show == 1)//点亮未领取
        {
            m_conditionText.SetVisible(true);
            m_story.SetVisible(false);
            m_getBtn.SetVisible(true);
            m_getText.SetVisible(true);
            m_btnQw.SetVisible(false);
            m_rewardList.SetVisible(true);
            ShowRewardList(baseData.m_enc);
            m_conditionText.SetText(str);
            m_getText.SetText(StringManager.GetString("ZUANJI_LINGQU"));
            m_getBtn.m_pCallBack = () => { GetEnc(baseData.m_nDefineID); };
        }
        else if (manualData.show == 2)//点亮已领取
        {
            m_conditionText.SetVisible(false);
            m_story.SetVisible(true);
            m_getBtn.SetVisible(false);
            m_getText.SetVisible(false);
            m_btnQw.SetVisible(false);
            m_rewardList.SetVisible(false);
            m_tzjl.SetVisible(false);
            m_jstj.SetVisible(false);
            m_story.SetText(baseData.m_content);
        }

    }
    /// <summary>
    /// Rebuilds the reward strip from the entry's reward string.
    /// </summary>
    void ShowRewardList(string reward)
    {
        m_rewardList.Clear();
        var value = reward;
        // Entries are separated by ';' and each entry is "type-id-count". For example, "1-1001-5"
        // becomes type 1, id 1001 and the label "x5".
        var countStr = value.Split(';');
        for (int i = 0; i < countStr.Length; i++)
        {
            DupResultItems rewardRes = new DupResultItems();
            var type2 = countStr[i].Split('-');
            var type = Convert.ToUInt32(type2[0]);
            var id = Convert.ToUInt32(type2[1]);
            rewardRes.Count = Convert.ToUInt32(type2[2]);
            rewardRes.DefineID = id;
            rewardRes.RewardType = type;

            Item.Config rewardItem = null ;
            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
            // Rewards that the reward manager cannot resolve to an item are skipped, so the strip
            // can hold fewer lines than the string has entries.
            if (rewardItem == null)
            {
                continue;
            }

            var ele = m_rewardList.AddLine(0, false);
            var icon = ele.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon) as UIIcon;
            var eText = ele.m_Collection.GetObject("etext", UIObject.UIObjectType.Text) as UIText;
            eText.SetText("x" + rewardRes.Count.ToString());

            icon.LoadItem(rewardItem);
            icon.m_pCallBack = () => { ShowItemInfo(rewardItem); };

        }
        m_rewardList.AdjustSize();
    }

    /// <summary>
    /// Only sends the claim request; the panel changes only when ShowEncAndUpdateUI is called with
    /// the same id.
    /// </summary>
    void GetEnc(uint id)
    {
        Network.Send(new CS_Manual_GetEnc { defineid = id });
    }

    /// <summary>
    /// Stops at the first red dot whose stored id matches, so duplicate ids would hide only one
    /// dot.
    /// </summary>
    internal void ShowEncAndUpdateUI(uint id)
    {
        //红点
        for(int i =0;i<m_redImgs.Count;i++)
        {
            uint _id = (uint)m_redImgs[i].m_UserData;
            if(_id == id)
            {
                m_redImgs[i].SetVisible(false);
                break;
            }
        }
       
        // Parses the same "type-id-count" reward string as ShowRewardList, but here every entry
        // goes to the popup, without the item lookup.
        var baseData = BiographyConfig.GetBaseData(id);
        var rewardStr = baseData.m_enc;
        var res = rewardStr.Split(';');
        List<UIGetRewards.RewardInfo> allRewards = new List<UIGetRewards.RewardInfo>();
        for(int i =0;i<res.Length;i++)
        {
            var reward = res[i];
            var oneInfo = reward.Split('-');
            UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
            info.itemtype = (byte)Convert.ToUInt32(oneInfo[0]);
            info.id = Convert.ToUInt32(oneInfo[1]);
            info.num = Convert.ToUInt32(oneInfo[2]);
            allRewards.Add(info);
        }

        UIGetRewards.ShowResult(allRewards);

        //更新数据
        var manualData = GetCurShowManualData((int)id);

        // forceShow is set because m_curShowId usually already equals this id, which would
        // otherwise skip the redraw. No index is passed, so the list does not scroll.
        ShowRightUI(manualData, true);
    }

    /// <summary>
    /// Only completion type 2 triggers a jump; every other type leaves the button with no effect.
    /// </summary>
    void GoTo(uint type,uint gotoId)
    {
        if (type == 2)
        {//章节，关卡
            var stageInfo = Duplicate.GetChapterStage(gotoId);
            if (stageInfo == null)
            {
                return;
            }
            //检测是否解锁
            bool bCanfight =  RoleDuplicate.CheckStageCanFight(stageInfo);
            // When the stage cannot be fought yet, the panel stays open and only shows a tip.
            if (bCanfight)
            {
                Close(false);

                Getway.Config config = Getway.GetWay(gotoId);
                Getway.GoTo(config.m_uUIID, stageInfo);

                // Records the source panel, the entry shown and the open tab at the time of the
                // jump, for use outside this class.
                BiographyManager.m_IsJumpToFromBio = true;
                BiographyManager.m_JumpFromUIName =  "UIZhuanji";
                BiographyManager.m_ShowId = m_curShowId;
                BiographyManager.m_ZjType = m_showPageType;
                Close(false);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("FUBEN_CANTFIGHT"));
            }
        }
    }
    //按钮展示物品信息
    void ShowItemInfo(Item.Config rewardItem)
    {
        UIItemInfo.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Returns null when no loaded entry has the given id.
    /// </summary>
    ManualData GetCurShowManualData(int id)
    {
        for(int i = 0; i < m_ManualData.Count;i++)
        {
            var data = m_ManualData[i];
            if(data.defineid == id)
            {
                return data;
            }
        }
        return null;
    }

    //获取制定页数据
    List<ManualData> GetPageData(ShowPageType pageType)
    {
        // A page of None has no list at all (null), unlike an empty filter, which returns an empty
        // list.
        if (pageType == ShowPageType.None)
        {
            return null;
        }
        List<ManualData> manualData = new List<ManualData>();
        // The All page returns the loaded list itself, not a filtered copy.
        if (pageType == ShowPageType.All)
        {
            return m_ManualData;
        }
        else if (pageType == ShowPageType.Lock)
        {
            // Locked means show == 0. The unlocked page below keeps every other value, so it holds
            // both the claimable entries and the claimed ones.
            for (int i = 0; i < m_ManualData.Count; i++)
            {
                if (m_ManualData[i].show == 0)
                {
                    manualData.Add(m_ManualData[i]);
                }
            }
        }
        else if (pageType == ShowPageType.UnLock)
        {
            for (int i = 0; i < m_ManualData.Count; i++)
            {
                if (m_ManualData[i].show != 0)
                {
                    manualData.Add(m_ManualData[i]);
                }
            }
        }
        return manualData;
    }

    /// <summary>
    /// After closing, it steps back through the recorded skip history only when that history has
    /// entries.
    /// </summary>
    void OnClickClose()
    {
        UIZhuanji.Close(true);
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
    }

}
