/*
 * Runs the daily battle selection screen: one row per daily battle from DailyConfigData, with
 * battles open today ordered before locked ones, and the player picks and starts a battle.
 * ShowCurDayUI is the rebuild path. OnUpdate toggles the scroll arrows every frame and reruns that
 * rebuild when the server day of month changes. The static FBIDX_BEFOREINBATTLE carries the chosen
 * row across panel instances. getBattleId and getBattleType expose the entry at m_curBattleIdx.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class BattleDaily : IGameUI<BattleDaily>
{
    protected override void OnCreate()
    {       
        // Keeps the strength text in step with EnergyChange events through SetTiliText.
        RegEvent(EventManager.EventType.EnergyChange, new EventManager.EventCallBackDelegate(SetTiliText));
        m_uiPanel = UIManager.CreatePanel("ui/dailyBattle.xml");
        // On a failed load the method returns before any widget is looked up, so the widget fields
        // stay null and the screen is never built.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/dailyBattle.xml is error");
            return;
        }

        m_listBtns = (UIList)m_uiPanel.GetObject("btn_list", UIObject.UIObjectType.List);
        m_itemIcon = (UIIcon)m_uiPanel.GetObject("item_icon", UIObject.UIObjectType.Icon);
        m_itemName = (UIText)m_uiPanel.GetObject("item_name", UIObject.UIObjectType.Text);
        m_battleDiscribe = (UIText)m_uiPanel.GetObject("battle_describ", UIObject.UIObjectType.Text);
        m_times = (UIText)m_uiPanel.GetObject("times_text", UIObject.UIObjectType.Text);
        m_xiaohaoNum = (UIText)m_uiPanel.GetObject("xiaohaoNum_text", UIObject.UIObjectType.Text);
        m_challengeBtn = (UIButton)m_uiPanel.GetObject("challenge_button", UIObject.UIObjectType.Button);
        m_noTimesTip = (UIText)m_uiPanel.GetObject("notimes_text", UIObject.UIObjectType.Text);
        m_closeBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_leftArrow = (UIButton)m_uiPanel.GetObject("btn_left", UIObject.UIObjectType.Button);
        m_rightArrow = (UIButton)m_uiPanel.GetObject("btn_right", UIObject.UIObjectType.Button);
        m_curTili = (UIText)m_uiPanel.GetObject("cur_strength", UIObject.UIObjectType.Text);
        // All widgets must be fetched before this, since the rebuild reads m_leftArrow,
        // m_rightArrow, m_noTimesTip, m_times, m_closeBtn and m_curTili.
        ShowCurDayUI();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Arrow visibility follows the scroll position: at or past the maximum only the left arrow
        // shows, at or below zero only the right one, and anywhere between both show.
        if (m_listBtns.m_Scroll.m_fSlider >= m_listBtns.m_Scroll.m_fSliderMax)
        {
            m_leftArrow.SetVisible(true);
            m_rightArrow.SetVisible(false);
        }
        else if (m_listBtns.m_Scroll.m_fSlider <= 0)
        {
            m_leftArrow.SetVisible(false);
            m_rightArrow.SetVisible(true);
        }
        else
        {
            m_leftArrow.SetVisible(true);
            m_rightArrow.SetVisible(true);
        }

        DateTime dateTime = RoleInfo.getServerDateTimeNow();
        // Only the day of month is compared with the value saved at the end of ShowCurDayUI, so
        // any change of server date, including a month rollover, triggers one rebuild, which then
        // saves the new day.
        if (m_curSeverDay != dateTime.Day)
        {
            //变成另一天
            OnNextDayComing();
        }
    }
    private void OnNextDayComing()
    {
        // Resets the remembered selection to the first row, so the new day's reordered list opens
        // at its top rather than at an index that may now point to a different battle.
        BattleDaily.FBIDX_BEFOREINBATTLE = 0;
        ShowCurDayUI();
    }
    private void ShowCurDayUI()
    {
        UIText cur_atk = (UIText)m_uiPanel.GetObject("cur_atk", UIObject.UIObjectType.Text);
        string str_Atk = GameCommon.changeWan(RoleInfo.m_uFight, 100);
        cur_atk.SetText("#cff9c01" + StringManager.GetString("ARENA_POWER") + ": " + str_Atk);

        m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(this.OnButtonBackMain), UIObject.UIObjectType.TypeMax, null);

        m_leftArrow.m_pCallBack = new UIManager.UICallBackDelegate(this.OnLeftBtn);
        m_rightArrow.m_pCallBack = new UIManager.UICallBackDelegate(this.OnRightBtn);

        m_lisDailyConfig = new List<DailyConfigData.DailyConfig>();
        // m_lisDailyConfig starts as the shared DailyConfigData list; SortDailyConfig later
        // replaces it with a new list, so the shared list itself is not reordered.
        m_lisDailyConfig = DailyConfigData.m_lisDailyConfig;
        m_noTimesTip.SetVisible(false);
        m_times.SetVisible(true);

        m_closeBtn.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
        // Order matters: SetTabRowNum counts rows on the unsorted list, SortDailyConfig uses that
        // count to split and trim, ShowBtnList builds rows from the sorted list and sets
        // btnCellSize, and OnChooseBattle needs both m_tabRow and btnCellSize to scroll.
        SetTabRowNum();
        SetTiliText();
        SortDailyConfig();
        ShowBtnList();
        OnChooseBattle(FBIDX_BEFOREINBATTLE, true);        
        DailyManage.Init();

        List<UIMoneyInfoList.MoneyType> infoList = new List<UIMoneyInfoList.MoneyType>();
        infoList.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        infoList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        infoList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        infoList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);       
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(infoList, 200, 0);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel); 
        // Saved last, after the UI is built, so OnUpdate's day comparison starts from the day this
        // rebuild used.
        DateTime dateTime = RoleInfo.getServerDateTimeNow();
        m_curSeverDay = dateTime.Day;        
    }
    private void SetTiliText()
    {

        // Shows current strength over the eStrength maximum from PartnerAutoInc, e.g. 45 strength
        // and a limit of 120 gives 45/120 after the color prefix.
        PartnerAutoInc.AutoIncConfig auto = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eStrength);
        string curTili = auto.m_uMaxLimit.ToString();
        m_curTili.SetText("#c00ff00" + RoleInfo.m_uStrength + "/" + curTili);
    }


    private void SetTabRowNum()
    {
        // Counts entries whose m_type has 1 in the hundreds place, e.g. type 105 counts and 205
        // does not; the count becomes the number of rows, and the rows take the first m_tabRow
        // entries of the list rather than filtering them by type.
        int row = 0;
        for (int i = 0; i < m_lisDailyConfig.Count; i++)
        {
            if (m_lisDailyConfig[i].m_type / 100 == 1)
            {
                row++;
            }
        }
        m_tabRow = row;
    }
    //set battle Btn as while context is satisfied
    private void SetBtn(int index, UIButton btn, UIText timesText, UIText xiaohaoNumText, UIText notimesTips, UIImage redDot)
    {
        // An empty string means the battle is available; any other text is the locked reason, and
        // the challenge button is hidden for it.
        string condition = CheckAndGetCondition(index);//conditiojn is true:""  cond is false:"tips"
        if (condition != "")
        {
            btn.SetVisible(false);
        }
        else
        {
            btn.SetVisible(true);
        }

        uint chapterId = m_lisDailyConfig[index].m_defineid;
        uint usedTimes = 0;
        // Stages are matched by the last decimal digit of their id, e.g. config id 1203 matches
        // stage ids 2003 and 5003; usedTimes stays 0 until a matching stage has been used at least
        // once, then becomes 1 and the search ends.
        uint temp = chapterId % 10;
        int stageNum = 0;
        for (int i = 0; i < RoleDuplicate.m_dailyChapter.m_ListStage.Count; i++)
        {
            uint tempCfgId = RoleDuplicate.m_dailyChapter.m_ListStage[i].m_uID % 10;
            if (temp == tempCfgId)
            {
                RoleDuplicate.StageInfo info = RoleDuplicate.GetStageInfo(RoleDuplicate.m_dailyChapter.m_ListStage[i].m_uID);
                usedTimes = info.m_uUsedCountLimit;
                if (info.m_uUsedCountLimit >= 1)
                {
                    usedTimes = 1;
                    break;
                }
            }
        }

        Duplicate.Stage chpater = Duplicate.GetChapterStage(chapterId);
        int fightingTimes = chpater.m_nMaxFight;
        int needTili = chpater.m_nTili;
        // Remaining attempts are the stage's m_nMaxFight minus that 0 or 1, e.g. a maximum of 2
        // with any use gives 1.
        int usefulTimes = fightingTimes - (int)usedTimes;
        timesText.SetText("#cffe53a" + StringManager.GetString("DAILYBATTLE_TIMES") + usefulTimes);
        xiaohaoNumText.SetText(needTili.ToString());
        notimesTips.SetVisible(false);

        // Locked battles keep the texts written above but get no state change, red dot change or
        // click handler.
        if (condition != "")
            return;
        // With no attempts left the button goes to state 2 and the no-times tip replaces the
        // count; otherwise it goes to state 0 and the red dot shows.
        if (usefulTimes <= 0)
        {
            notimesTips.SetVisible(true);
            timesText.SetVisible(false);
            btn.SetState(2);
            redDot.SetVisible(false);
        }
        else
        {
            timesText.SetVisible(true);
            btn.SetState(0);
            redDot.SetVisible(true);
        }


        // The closure captures needTili and index from this call, so each row's button fights its
        // own battle at its own cost.
        btn.m_pCallBack = delegate()
        {
            OnBtnClickFight(needTili, index);
        };
    }

    private void OnButtonBackMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();
    }
    private void ShowBtnList()
    {
        // The list, the widget records and the red dot list are cleared together, so m_BtnBattle
        // and m_spotsRed stay index-aligned with the rows built below.
        m_listBtns.Clear();
        m_BtnBattle.Clear();
        m_spotsRed.Clear();
        UIObjectCollection prefab = null; ;
        for (int i = 0; i < m_tabRow; i++)//获得UIList添加的格子
        {
            prefab = m_listBtns.AddLine(0, false, true, -1).m_Collection;
            UIText condition_text = (UIText)prefab.GetObject("condition_text", UIObject.UIObjectType.Text);
            UIIcon battle_btn = (UIIcon)prefab.GetObject("battle_btn", UIObject.UIObjectType.Icon);
            UIIcon btn_name = (UIIcon)prefab.GetObject("btn_name", UIObject.UIObjectType.Icon);
            UIText btnName_text = (UIText)prefab.GetObject("btnName_text", UIObject.UIObjectType.Text);

            UIImage redDot = (UIImage)prefab.GetObject("spots_red", UIObject.UIObjectType.Image);

            UIImage richang_name_bg0 = (UIImage)prefab.GetObject("richang_name_bg0", UIObject.UIObjectType.Image);
            UIImage richang_xuanzhongjiantou = (UIImage)prefab.GetObject("richang_xuanzhongjiantou", UIObject.UIObjectType.Image);
            UIImage richang_touxiangkuang0 = (UIImage)prefab.GetObject("richang_touxiangkuang0", UIObject.UIObjectType.Image);
            UIText battle_name = (UIText)prefab.GetObject("battle_name", UIObject.UIObjectType.Text);
            UIText times_text = (UIText)prefab.GetObject("times_text", UIObject.UIObjectType.Text);
            UIText xiaohaoNum_text = (UIText)prefab.GetObject("xiaohaoNum_text", UIObject.UIObjectType.Text);
            UIImage tili = (UIImage)prefab.GetObject("tili", UIObject.UIObjectType.Image);
            UIButton challenge_button = (UIButton)prefab.GetObject("challenge_button", UIObject.UIObjectType.Button);
            UIText notimes_text = (UIText)prefab.GetObject("notimes_text", UIObject.UIObjectType.Text);

            UIImage rc_suo = (UIImage)prefab.GetObject("rc_suo", UIObject.UIObjectType.Image);
            UIText txt_weikaiqi= (UIText)prefab.GetObject("txt_weikaiqi", UIObject.UIObjectType.Text);
            UIText txt_dengjikaifang = (UIText)prefab.GetObject("txt_dengjikaifang", UIObject.UIObjectType.Text);
            txt_dengjikaifang.SetVisible(false);
            UIImage rc_bg = (UIImage)prefab.GetObject("rc_bg", UIObject.UIObjectType.Image);
            UIText rc_name = (UIText)prefab.GetObject("rc_name", UIObject.UIObjectType.Text);
            UIText txt_miaoshu = (UIText)prefab.GetObject("txt_miaoshu", UIObject.UIObjectType.Text);
            UIImage rc_ditiao = (UIImage)prefab.GetObject("rc_ditiao", UIObject.UIObjectType.Image);

            UIText txt_shengyu = (UIText)prefab.GetObject("txt_shengyu", UIObject.UIObjectType.Text);

           
            battle_btn.SetClickScale(false);
            // idx is a per-iteration copy for the click closure below; capturing i directly would
            // give every row the loop's final value.
            int idx = i;
            SetBtn(idx, challenge_button, times_text, xiaohaoNum_text, notimes_text, redDot);
            
            // The widget record is added before the null check, so a skipped row still has an
            // entry and ChangeBtnState can index m_BtnBattle by row number.
            ButtonWidget buttonWidget = new ButtonWidget();
            buttonWidget.btnBattle = battle_btn;
            buttonWidget.jiantou = richang_xuanzhongjiantou;
            buttonWidget.kuang_chose = richang_touxiangkuang0;
            m_BtnBattle.Add(buttonWidget);
            m_spotsRed.Add(redDot);

            if (condition_text == null || battle_btn == null || btnName_text == null || redDot == null)
            {
                Debug.LogError("something error!");
                continue;
            }
            // render  battle btn icons
            redDot.SetVisible(false);
            battle_btn.m_pCallBack = delegate()
            {
                OnChooseBattle(idx, true);
            };
            battle_btn.Load(m_lisDailyConfig[i].m_btnIcon);

            rc_name.SetText(m_lisDailyConfig[i].m_nameDesc);
            txt_miaoshu.SetText(m_lisDailyConfig[i].m_desc);
            btnName_text.SetText(m_lisDailyConfig[i].m_nameDesc + "");

            // m_openDay holds dash-separated flags, Monday first as getWeekDayIdx indexes them,
            // with 1 meaning open on that day.
            string[] preConditionArr = m_lisDailyConfig[i].m_openDay.Split('-');
            string preConditionStr = getOpenDayCon(preConditionArr);
            condition_text.SetText("#cfff21c" + preConditionStr);

            // When the open-day text does not contain the CHINESE_YI string, alternate background
            // and bar images are loaded for the row.
            if (preConditionStr.Contains(StringManager.GetString("CHINESE_YI")) == false)
            {
                rc_bg.Load("rc_bg1", false);
                rc_ditiao.Load("rc_ditiao1", false);
            }
            // choose daily what it is open somedays and more
            string conditionTips = CheckAndGetCondition(i, txt_dengjikaifang, txt_weikaiqi);
            if (conditionTips != "")
            {
                richang_name_bg0.Load("richang_name_bg1", false);
                battle_btn.SetEnable(false);

                btn_name.SetEnable(false);
                richang_touxiangkuang0.Load("richang_touxiangkuang1", false);

                rc_suo.SetVisible(true);
                rc_ditiao.SetVisible(false);
                times_text.SetVisible(false);
                txt_shengyu.SetVisible(false);
                xiaohaoNum_text.SetVisible(false);
                tili.SetVisible(false);
            }
            else
            {
                xiaohaoNum_text.SetVisible(true);
                tili.SetVisible(true);
                txt_shengyu.SetVisible(true);
                times_text.SetVisible(true);
                rc_ditiao.SetVisible(true);

                rc_suo.SetVisible(false);
                txt_weikaiqi.SetVisible(false);
                richang_touxiangkuang0.Load("richang_touxiangkuang0", false);
                //Remainder TIPS            判定之前是不存在
                uint empireId = m_lisDailyConfig[i].m_defineid;//获得当前副本id

                Duplicate.Stage stage = Duplicate.GetChapterStage(empireId);

                int maxFightingNum = stage.m_nMaxFight;//副本配表中的挑战次数

                int battleType = (int)m_lisDailyConfig[i].m_type % 100;//得到当前副本的type

                List<DailyConfigData.DailyConfig> ls_battleSortByType = new List<DailyConfigData.DailyConfig>();
                for (int j = 0; j < DailyConfigData.m_lisDailyConfig.Count; j++)
                {
                     uint typeSortByType = DailyConfigData.m_lisDailyConfig[j].m_type;
                    if ((typeSortByType % 100) == battleType)//if it is relevant daily
                    {
                        ls_battleSortByType.Add(DailyConfigData.m_lisDailyConfig[j]);
                    }
                }
                // Starting at -1 keeps the dot hidden when no config shares the type.
                int remainder = -1;
                for (int j = 0; j < ls_battleSortByType.Count; j++)
                {
                    RoleDuplicate.StageInfo info = RoleDuplicate.GetStageInfo(ls_battleSortByType[j].m_defineid);
                    int temp = (int)info.m_uUsedCountLimit;
                    remainder = maxFightingNum - temp;
                    if (remainder <= 0)
                        break;
                }
                if (remainder <= 0)
                {
                    redDot.SetVisible(false);
                }
                else
                {
                    redDot.SetVisible(true);
                }
            }
        }
        // Scroll step per row for OnChooseBattle, scaled from the first element's size by (rows -
        // 3) / (rows - 1); e.g. size 200 with 5 rows gives 200 * 2 / 4 = 100.
        btnCellSize = m_listBtns.m_ListElement[0].m_fSize * (m_tabRow - 3) / (m_tabRow - 1);
        m_listBtns.AdjustSize();
    }

    private void SortDailyConfig()
    {
        List<DailyConfigData.DailyConfig> ls_tmpOpenBattle = new List<DailyConfigData.DailyConfig>();
        List<DailyConfigData.DailyConfig> ls_tmpLockBattle = new List<DailyConfigData.DailyConfig>();
        //separating by condition
        int battleRow = m_tabRow;
        // Only the first m_tabRow entries are split into open today and locked, each group keeping
        // its order; the new list holds the open ones, then the locked ones, and drops everything
        // past m_tabRow, e.g. [A locked, B open, C open] becomes [B, C, A].
        for (int i = 0; i < battleRow; i++)
        {
            string[] preConditionArr = m_lisDailyConfig[i].m_openDay.Split('-');
            string preCondition = preConditionArr[getWeekDayIdx()];
            if (preCondition == "1")
            {
                ls_tmpOpenBattle.Add(m_lisDailyConfig[i]);
            }
            else
            {
                ls_tmpLockBattle.Add(m_lisDailyConfig[i]);
            }
        }

        List<DailyConfigData.DailyConfig> temp = new List<DailyConfigData.DailyConfig>();
        for (int i = 0; i < ls_tmpOpenBattle.Count; i++)
        {
            temp.Add(ls_tmpOpenBattle[i]);
        }
        for (int i = 0; i < ls_tmpLockBattle.Count; i++)
        {
            temp.Add(ls_tmpLockBattle[i]);
        }
        m_lisDailyConfig = temp;
    }
    private List<DailyConfigData.DailyConfig> SortListByID(List<DailyConfigData.DailyConfig> list)
    {
        // Exchange sort, ascending by m_defineid, done in place on the passed list, which is also
        // returned; equal ids are never swapped.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i; j < list.Count; j++)
            {
                if (Convert.ToInt32(list[i].m_defineid) > Convert.ToInt32(list[j].m_defineid))
                {
                    DailyConfigData.DailyConfig temp = list[i];
                    list[i] = list[j];
                    list[j] = temp;
                }
            }
        }
        return list;
    }
    /// <summary>
    /// A:开启的条件  open:0==,1==,1==,2==  cond:0==
    /// B:开启的条件的提示string 
    /// </summary>
    private string CheckAndGetCondition(int index, UIText djOpen = null, UIText zwOpen = null)
    {
        // Level is checked before the weekday, so a player below m_enterLevel gets the level text
        // even on an open day; only this branch touches the optional texts.
        string result = "";
        uint playerLevel = RoleInfo.m_uLevel;
        uint fightLevel = m_lisDailyConfig[index].m_enterLevel;
        if (playerLevel < fightLevel)
        {
            result = fightLevel.ToString() + StringManager.GetString("BATTLEDAILY_LEVELOPEN");
            if(djOpen != null)
            {
                djOpen.SetVisible(true);
                djOpen.SetText(result);
            }

            if(zwOpen != null)
            {
                zwOpen.SetVisible(false);
            }
               
            return result;
        }
        else
        {
            string[] preConditionArr = m_lisDailyConfig[index].m_openDay.Split('-');
            string preCondition = preConditionArr[getWeekDayIdx()];
            // On a closed day the result is the open-day text from getOpenDayCon; an open day at a
            // high enough level falls through to the empty result.
            if (preCondition == "0")
            {
                result = getOpenDayCon(preConditionArr);
                return result;
            }

        }

        return result;

    }

    private string getOpenDayCon(string[] openData)
    {

        string s = "";
        // Appends the localized day name for each flag equal to 1 at positions 0 to 6; a flag at a
        // later position adds nothing.
        for (int i = 0; i < openData.Length; i++)
        {
            if (openData[i] == "1")
            {
                string temp = "";
                switch (i)
                {
                    case 0:
                        temp = StringManager.GetString("BATTLEDAILY_YI");
                        break;
                    case 1:
                        temp = StringManager.GetString("BATTLEDAILY_ER");
                        break;
                    case 2:
                        temp = StringManager.GetString("BATTLEDAILY_SAN");
                        break;
                    case 3:
                        temp = StringManager.GetString("BATTLEDAILY_SI");
                        break;
                    case 4:
                        temp = StringManager.GetString("BATTLEDAILY_WU");
                        break;
                    case 5:
                        temp = StringManager.GetString("BATTLEDAILY_LIU");
                        break;
                    case 6:
                        temp = StringManager.GetString("BATTLEDAILY_RI");
                        break;
                    default:
                        break;
                }
                s = s + temp;
            }
        }
        // Drops the last character of the joined names, then wraps them between the
        // BATTLEDAILY_ZHOU and BATTLEDAILY_KAIFANG strings.
        s = s.Substring(0, s.Length - 1);//去逗号
        s = StringManager.GetString("BATTLEDAILY_ZHOU") + s + StringManager.GetString("BATTLEDAILY_KAIFANG");
        return s;

    }    

    private void OnBtnClickFight(int needTili, int curBattleIdx)
    {   
        // Completes guide step 32 on any click while it is the current step, before the strength
        // check.
        if (GuideManager.GetGuideListID() == 32)
        {
            GuideManager.CompleteGuide(32);
            RoleDuplicate.UpdateGuideList();
        }
        // With too little strength the purchase panel opens and the selection is left as it was;
        // otherwise the index is stored both per instance and in the static field before the
        // difficulty panel opens, so getBattleId and the next ShowCurDayUI both see it.
        if (RoleInfo.m_uStrength < needTili)
        {
            IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);            
        }
        else
        {
            m_curBattleIdx = curBattleIdx;            
            FBIDX_BEFOREINBATTLE = m_curBattleIdx;
            IGameUI<ChoseDailyDifficult>.Instance(true);
            PostInfo.Post(PostInfo.EPostType.SELECT_DAILY_DUP);
        }
    }

    private void OnLeftBtn()
    {
        // Scrolls to the start of the list over 0.5; the right arrow scrolls to 1050.
        m_listBtns.m_Scroll.SetSlider(0f, 0.5f, false);
    }

    private void OnRightBtn()
    {
        m_listBtns.m_Scroll.SetSlider(1050f, 0.5f, false);
    }

    private void OnChooseBattle(int index, bool isManualPage = false)
    {
        // Clamps the index into 0 to m_tabRow - 1, e.g. a remembered 6 with 4 rows becomes 3,
        // before scrolling to index times btnCellSize.
        if (index > m_tabRow - 1)
        {
            index = m_tabRow - 1;
        }
        else if (index < 0)
        {
            index = 0;
        }

        m_curBattleIdx = index;
        m_listBtns.m_Scroll.SetSlider(m_curBattleIdx * btnCellSize, 0.5f, false);
        ChangeBtnState();
    }
    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }
    private Item.Config getRewardItem(string awards)
    {
        Item.Config data = null;
        // Parses type-count pairs separated by semicolons, e.g. 3-100;5-2, and returns only the
        // item built from the last pair.
        string[] awardItemList = awards.Split(';');
        for (int i = 0; i < awardItemList.Length; i++)
        {
            string[] awardItem = awardItemList[i].Split('-');
            uint itemId = Convert.ToUInt32(awardItem[0]);
            uint num = Convert.ToUInt32(awardItem[1]);
            data = RewardManager.GetRewardItem((RewardManager.ERewardType)itemId, num);
        }
        return data;
    }

    private void OnClickClose()
    {
        DailyManage.CheckIsCanBattle();
        // Goes back through the skip stack when it has entries, otherwise opens the star menu on
        // its daily tab; either way this panel then closes.
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();           
        }
        else
        {
            IGameUI<UIStarMenu>.Instance(true).showTypeBtn(UIStarMenu.MenuType.eRiChang);           
        }
        IGameUI<BattleDaily>.Close(false);
    }
    private void ChangeBtnState()
    {
        // The selected row shows its arrow and hides its frame; every other row does the reverse.
        for (int i = 0; i < m_tabRow; i++)
        {
            if (i == m_curBattleIdx)
            {
                m_BtnBattle[i].jiantou.SetVisible(true);
                m_BtnBattle[i].kuang_chose.SetVisible(false);
            }
            else
            {
                m_BtnBattle[i].jiantou.SetVisible(false);
                m_BtnBattle[i].kuang_chose.SetVisible(true);
            }
        }
    }

    private int getWeekDayIdx()
    {
        // Maps DayOfWeek, where Sunday is 0, onto the Monday-first index of m_openDay, e.g. Sunday
        // gives 6 and Monday gives 0.
        int weekDayIdx = -1;
        switch(Convert.ToInt32(RoleInfo.getServerDateTimeNow().DayOfWeek))
        {
            case 0:
                weekDayIdx = 6;
                break;
            case 1:
                weekDayIdx = 0;
                break;
            case 2:
                weekDayIdx = 1;
                break;
            case 3:
                weekDayIdx = 2;
                break;
            case 4:
                weekDayIdx = 3;
                break;
            case 5:
                weekDayIdx = 4;
                break;
            case 6:
                weekDayIdx = 5;
                break;
        }
        return weekDayIdx;
    }

    internal uint getBattleId()
    {
        // Reads the entry at m_curBattleIdx, which starts at -1 and is set by OnChooseBattle and
        // OnBtnClickFight.
        return m_lisDailyConfig[m_curBattleIdx].m_defineid;
    }
    internal uint getBattleType()
    {
        return m_lisDailyConfig[m_curBattleIdx].m_type;
    }    

    private float btnCellSize = 0;

    /// <summary>
    /// Static, so the chosen row survives closing and reopening the panel; OnNextDayComing resets
    /// it to 0.
    /// </summary>
    internal static int FBIDX_BEFOREINBATTLE = 0;

    private UIPanel m_uiPanel = null;

    private UIList m_listBtns = null;
    private UIIcon m_itemIcon = null;
    private UIText m_itemName = null;
    private UIText m_battleDiscribe = null;
    private UIText m_times = null;
    private UIText m_xiaohaoNum = null;
    private UIButton m_challengeBtn = null;
    private UIText m_noTimesTip = null;
    private UIButton m_closeBtn = null;
    private UIButton m_leftArrow = null;
    private UIButton m_rightArrow = null;
    private UIText m_curTili = null;

    private List<UIImage> m_spotsRed = new List<UIImage>();
    private int m_curBattleIdx = -1;
    /// <summary>
    /// Stays -1 until SetTabRowNum runs.
    /// </summary>
    private int m_tabRow = -1;

    private int m_curSeverDay; 

    private List<DailyConfigData.DailyConfig> m_lisDailyConfig;
    /// <summary>
    /// Per-row widgets that ChangeBtnState toggles by row index.
    /// </summary>
    private struct ButtonWidget
    {
        public UIIcon btnBattle;
        public UIImage jiantou;
        public UIImage kuang_chose;
    }
    private List<ButtonWidget> m_BtnBattle = new List<ButtonWidget>();
}
