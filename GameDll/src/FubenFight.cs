/*
 * Drives the stage-challenge panel: ShowFight stores a stage, and RefreshPage rebuilds the panel
 * from the stage config, the player's progress on it, strength, guild skills and activity drop
 * data. The same refresh works out how many sweeps the player may run and fills the reward list
 * with activity drops, then first-clear items, then regular drops. The challenge and sweep buttons
 * both pass through checkCanFight and CheckBag before a network request or the sweep window is
 * opened. RefreshPage and the button handlers all read m_Config, so ShowFight must run before any
 * of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class FubenFight : IGameUI<FubenFight>
{
    /// <summary>
    /// One row of config/commoditys.csv, read in OnCreate. RefreshPage matches m_defineid against
    /// reward ids and tests m_pos to decide which rewards get the highlight effect.
    /// </summary>
    internal class CommoditysConfig
    {
        internal uint m_defineid;
        internal string m_name;
        internal string m_typeid;
        internal string m_pos;
    }
    /// <summary>
    /// Sweep count computed by RefreshPage and read by OnButtonSaodang. It is capped by remaining
    /// fights, by strength, and at 10.
    /// </summary>
    uint m_uSaodangCount = 0;
    /// <summary>
    /// Filled once in OnCreate from commoditys.csv. It is only read when reward icons are marked.
    /// </summary>
    List<CommoditysConfig> m_fight_Config = new List<CommoditysConfig>();
    UIPanel m_uiPanel  = null;
    UIObject3D m_Head3D = null;
    UIList m_list_ShowAward = null;
    /// <summary>
    /// Stage currently shown, set by ShowFight. RefreshPage, checkCanFight, OnButtonFight and
    /// OnUpdate dereference it, so ShowFight must come first.
    /// </summary>
    Duplicate.Stage m_Config = null;

    protected override void OnCreate()
    {
        // Builds the panel and reads the commodity table once per view. The exp-bonus and
        // xiuliandan markers start hidden; RefreshPage hides them again on each refresh.
        m_uiPanel = UIManager.CreatePanel("ui/instance_fight.xml");
        m_uiPanel.SetCallBack("common_x", OnButtonClose, UIObject.UIObjectType.TypeMax);//叉
        m_uiPanel.SetObjectVisible("instance_exp1", false); //显示无加成
        m_uiPanel.SetObjectVisible("instance_exp2", false);
        m_uiPanel.SetObjectVisible("instance_exp3", false);
        m_uiPanel.SetObjectVisible("instance_exp4", false);
        m_uiPanel.SetObjectVisible("instance_exp5", false);
        m_uiPanel.SetObjectVisible("instance_exp6", false);
        m_uiPanel.SetObjectVisible("xiuliandan", false);
        m_uiPanel.SetObjectVisible("xiuliandan_Count", false);
        m_uiPanel.SetObjectVisible("xiuliandanBG", false);
        m_list_ShowAward = (UIList)m_uiPanel.GetObject("list_ShowAward", UIObject.UIObjectType.List);
        // Each CSV line is read as four columns in fixed order: unsigned id, name, type id,
        // position tag. Changing the column order in the file would shift every field.
        CSVReader csv = new CSVReader("config/commoditys.csv");
        while (csv.NextLine())
        {
            CommoditysConfig config = new CommoditysConfig();
            config.m_defineid = csv.NextUInt();
            config.m_name = csv.NextString();
            config.m_typeid = csv.NextString();
            config.m_pos = csv.NextString();
            m_fight_Config.Add(config);
        }
    }
    /// <summary>
    /// Static copy of the last stage passed to ShowFight. The formation-close callback in
    /// OnButtonBuzhen reads it when it fires, so it can reopen this view on that stage.
    /// </summary>
    static Duplicate.Stage m_static_Config = null;

    internal void ShowFight(Duplicate.Stage stage)
    {
        // Sets the stage before RefreshPage and before the talk tip, since both read m_Config.
        m_Config = stage;
        m_static_Config = stage;
        RefreshPage();
        OnClickShowGirl();
    }

    internal void RefreshPage()
    {
        // The previous 3D head is destroyed before the panel object is fetched again, so repeated
        // refreshes do not stack models.
        if (m_Head3D != null)
        {
            m_Head3D.Destroy();
            m_Head3D = null;
        }
        // Callbacks are bound again on every refresh. Both the blue button and its second variant
        // route to OnButtonFight. Which one shows is decided further down by stars and chapter
        // type.
        m_uiPanel.SetCallBack("common_buzhen", OnButtonBuzhen, UIObject.UIObjectType.TypeMax);//布阵
        m_uiPanel.SetCallBack("instance_saodang", OnButtonSaodang, UIObject.UIObjectType.TypeMax);//扫荡
        UIButton button = m_uiPanel.GetObject("common_button_blue", UIObject.UIObjectType.Button) as UIButton;//挑战
        if (button != null)
        {
            button.m_pCallBack = OnButtonFight;
        }
        UIButton button2 = m_uiPanel.GetObject("common_button_blue2", UIObject.UIObjectType.Button) as UIButton;
        UIText txt_challenge  =(UIText)m_uiPanel.GetObject("txt_challenge", UIObject.UIObjectType.Text);
        UIText txt_challenge2 = (UIText)m_uiPanel.GetObject("txt_challenge2", UIObject.UIObjectType.Text);
        txt_challenge2.SetVisible(false);
        if (button2 != null)
        {
            button2.m_pCallBack = OnButtonFight;
            button2.SetVisible(false);
        }
        m_Head3D = (UIObject3D)m_uiPanel.GetObject("instance_head3d", UIObject.UIObjectType.Object3D);
        UIText name = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        UIText txt_talk = (UIText)m_uiPanel.GetObject("txt_talk", UIObject.UIObjectType.Text);
        UIText txt_tili = (UIText)m_uiPanel.GetObject("txt_tili", UIObject.UIObjectType.Text);
        UIText txt_tilinum = (UIText)m_uiPanel.GetObject("txt_tilinum", UIObject.UIObjectType.Text);
        UIText txt_cishu = (UIText)m_uiPanel.GetObject("txt_cishu", UIObject.UIObjectType.Text);
        UIText txt_jingbiNum = (UIText)m_uiPanel.GetObject("txt_jingbi", UIObject.UIObjectType.Text);
        UIText txt_expNum = (UIText)m_uiPanel.GetObject("txt_exp", UIObject.UIObjectType.Text);
        UIText txt_expjiacheng = (UIText)m_uiPanel.GetObject("txt_expjiacheng", UIObject.UIObjectType.Text);
        txt_expjiacheng.SetVisible(false);
        UIText txt_shousheng = (UIText)m_uiPanel.GetObject("txt_shousheng", UIObject.UIObjectType.Text);
        UIText txt_zuanshi = (UIText)m_uiPanel.GetObject("txt_zuanshi", UIObject.UIObjectType.Text);
        UIImage instance_zuanshi = (UIImage)m_uiPanel.GetObject("instance_zuanshi", UIObject.UIObjectType.Image);
        UIText txt_shoushengxingxing = (UIText)m_uiPanel.GetObject("txt_shoushengxingxing", UIObject.UIObjectType.Text);
        UIText txt_shoushengxingxingAward = (UIText)m_uiPanel.GetObject("txt_shoushengxingxingAward", UIObject.UIObjectType.Text);
        txt_shoushengxingxing.SetVisible(false);
        txt_shoushengxingxingAward.SetVisible(false);
        UIIcon xiuliandan = (UIIcon)m_uiPanel.GetObject("xiuliandan", UIObject.UIObjectType.Icon);
        xiuliandan.SetVisible(false);
        UIText xiuliandan_Count =(UIText)m_uiPanel.GetObject("xiuliandan_Count", UIObject.UIObjectType.Text);
        xiuliandan_Count.SetVisible(false);
        UIImage xiuliandanBG  = (UIImage)m_uiPanel.GetObject("xiuliandanBG", UIObject.UIObjectType.Image);
        xiuliandanBG.SetVisible(false);
        Duplicate.Chapter chapter;
        RoleDuplicate.ChapterInfo chapterInfo;
        uint chapterStar;
        uint chapterStarMax;
        // For ChapterZhuanji, a fully starred chapter swaps to the state-2 second button and hides
        // sweeping. Gold, exp and strength labels are hidden for every Zhuanji stage.
        if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterZhuanji)
        {
            chapter = m_Config.m_Parent;
            chapterInfo = RoleDuplicate.GetChapterInfo(chapter.m_uID);
            chapterStar = chapterInfo != null ? chapterInfo.m_ReceivedStar : 0;
            // Each child stage can give up to 3 stars (the star loop below shows three). A chapter
            // with 5 stages therefore has a max of 15.
            chapterStarMax = Duplicate.GetChapterChildCount(chapter) * 3;
            if (chapterStar == chapterStarMax)
            {
                button2.SetState(2);
                button2.SetVisible(true);
                txt_challenge2.SetVisible(true);
                txt_challenge.SetVisible(false);
                button.SetVisible(false);
                m_uiPanel.SetObjectVisible("instance_saodang", false);
                m_uiPanel.SetObjectVisible("txt_saodang", false);
            }
            m_uiPanel.SetObjectVisible("instance_gold", false);
            m_uiPanel.SetObjectVisible("txt_jingbi", false);
            m_uiPanel.SetObjectVisible("instance_exp", false);
            m_uiPanel.SetObjectVisible("txt_exp", false);
            m_uiPanel.SetObjectVisible("txt_tili", false);
            m_uiPanel.SetObjectVisible("instance_tili", false);
            m_uiPanel.SetObjectVisible("txt_tilinum", false);
        }
        //根据关卡ID得到FightStage，根据FightStage得到用户已经战斗过的次数
        RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(m_Config); //根据关卡id查找关卡信息
        // For a stage with no stars, the jump info from Getway fills in star, used-count and
        // buy-count when its DefineID matches this stage. All later logic here then uses those
        // values.
        if (stageInfo.m_uStar == 0)
        {
            if (Getway.m_DupJumpInfo != null && Getway.m_DupJumpInfo.DefineID == m_Config.m_uID)
            {
                stageInfo.m_uStar = Getway.m_DupJumpInfo.Star;
                stageInfo.m_uUsedCountLimit = Getway.m_DupJumpInfo.UsedCountLimit;
                stageInfo.m_uUsedBuyCount = Getway.m_DupJumpInfo.UsedBuyCount;
            }
        }
        // Remaining fights. For example, max 10 and used 3 gives 7.
        m_uSaodangCount = (uint)m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit;
        uint tempCount;

        // Strength limits sweeps when the stage costs strength. With strength 50 and cost 6, 50/6
        // = 8, so the count stays 7. The cap below then limits it to 10 at most.
        if (m_Config.m_nTili > 0)
        {
            tempCount = RoleInfo.m_uStrength / (uint)m_Config.m_nTili;
            if (m_uSaodangCount > tempCount)
            {
                m_uSaodangCount = tempCount;
            }
        }

        if (m_uSaodangCount > 10)
        {
            m_uSaodangCount = 10;
        }
        m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), m_uSaodangCount));
      
        // When the caps leave zero sweeps, the label becomes SUILUAN_RESET if no fights remain.
        // Otherwise the count and label are recomputed from strength divided by cost and from
        // remaining fights, again capped at 10.
        if (m_uSaodangCount == 0)
        {
            if (m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit == 0)
            {
                m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("SUILUAN_RESET")));
            }
            else
            {
                if (RoleInfo.m_uStrength / m_Config.m_nTili == 0 && m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit > 10)
                {
                    m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), 10));
                    m_uSaodangCount = 10;
                }
                else if (RoleInfo.m_uStrength / m_Config.m_nTili < 10 && RoleInfo.m_uStrength / m_Config.m_nTili != 0)
                {
                    m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), (RoleInfo.m_uStrength / m_Config.m_nTili)));
                    m_uSaodangCount = RoleInfo.m_uStrength / (uint)m_Config.m_nTili;
                }
                else if (RoleInfo.m_uStrength / m_Config.m_nTili >= 10 && m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit > 10)  // 扫荡10次
                {
                    m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), 10));
                    m_uSaodangCount = 10;
                }
                else
                {
                    // 扫荡上限次数
                    m_uiPanel.SetText("txt_saodang", string.Format(StringManager.GetString("DUP_SAODANG_COUNT"), (m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit)));
                    m_uSaodangCount = (uint)m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit;
                }
            }
        }
     
        UIText txt_stageNum = (UIText)m_uiPanel.GetObject("txt_stageNum", UIObject.UIObjectType.Text); //关卡数
        // Normal and hard style chapters show "chapter index + 1" followed by the 1-based position
        // of this stage in its parent's list. For example, type index 2 and the third stage give
        // "3" FIGHT_1 "3" FIGHT_2. If the stage is not found, the position stays 0.
        if (m_Config.m_Parent.m_NodeType != Duplicate.NodeType.ChapterZhuanji && m_Config.m_Parent.m_NodeType != Duplicate.NodeType.ChapterTiaozhan)
        {
            int itemp = m_Config.m_Parent.m_nTypeIndex + 1;
            int jtemp = 0;

            for (int i = 0; i < m_Config.m_Parent.m_ListStage.Count; i++)
            {
                if (m_Config.m_uID == m_Config.m_Parent.m_ListStage[i].m_uID)
                {
                    jtemp = i + 1;
                    break;
                }
            }

            txt_stageNum.SetText(itemp.ToString() + string.Format(StringManager.GetString("FIGHT_1")) + jtemp.ToString() + string.Format(StringManager.GetString("FIGHT_2")));
            txt_stageNum.SetVisible(true);
        }
        else
        {
            txt_stageNum.SetVisible(false);
            m_uiPanel.SetObjectVisible("tanchu_zhangjiebg", false);
        }

        name.SetText(StringManager.GetString(m_Config.m_strName));
        txt_talk.SetText(StringManager.GetString(m_Config.m_strDesc));
        txt_tili.SetText(StringManager.GetString("DUP_TILIXIAOHAO"));
        txt_tilinum.SetText(":" + m_Config.m_nTili.ToString());

        // Gold depends only on player level, rounded down to a multiple of 10. Level 20 gives
        // 20*54+325 = 1405, 140.5 floors to 140, times 10 is 1400.
        int goldtemp = (int)(Math.Floor((RoleInfo.m_uLevel * 54 + 325.0) / 10) * 10);
        // Exp is level * 10 * floor(cost / 5). Level 20 and cost 6 give 6/5 = 1, so 200.
        int exptemp = (int)(RoleInfo.m_uLevel * 10 * Mathf.Floor(m_Config.m_nTili / 5));

        txt_jingbiNum.SetText(goldtemp.ToString());
        txt_expNum.SetText(exptemp.ToString());

        //扫荡加成
        if (GuildManager.m_mySkills != null)
        {
            for (int i = 0; i < GuildManager.m_mySkills.Count; i++)
            {
                //得到扫荡加成
                if (GuildManager.m_mySkills[i].skillID == 9)
                {
                    int addtemp = exptemp * GuildManager.m_mySkills[i].skillLevel * 2 / 100;
                    txt_expjiacheng.SetText(addtemp.ToString());
                    txt_expjiacheng.SetVisible(true);
                }
            }
        }
        //获得副本头像信息
        if (m_Config.m_uMeshID != 0)
        {
            m_Head3D.m_fObjectScale = m_Config.m_fMeshScale * 2.3f;

            m_Head3D.m_strInitAnimName = "daiji_zhanli_teshu";

            m_Head3D.Load(m_Config.m_uMeshID, false, 0);
        }
        else
        {
            m_Head3D.Load("prefab/ui_sence/ui_xingqiudai_001.prefab.fab");
            Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
            m_Head3D.m_RenderInstance.SetScale(scale * 30.0f);
            Vector3 pianYv = new Vector3(32.09526f, 278.4782f, 28.01043f);
            m_Head3D.m_initRotation = Quaternion.Euler(pianYv);
            m_Head3D.m_nAlignY += 200;

        }
        int itemLength = 0;
        if (stageInfo.m_uStar != 0)
        {
            itemLength = m_Config.m_uItem.Length;
        }
        else
        {
            if (m_Config.m_uFirstItem != null)
            {
                itemLength = m_Config.m_uItem.Length + m_Config.m_uFirstItem.Length;
            }
            else
            {
                itemLength = m_Config.m_uItem.Length;
            }
        }

        // Activity drops are collected from every entry of ActivityManage.m_DupDropData. The
        // stage's m_nColorIndex (1 to 5) picks which drop list is taken. Any other index adds
        // nothing.
        List<AwardFanWei> tempArr = new List<AwardFanWei>();
        if (ActivityManage.m_DupDropData != null)
        {
            if (ActivityManage.m_DupDropData.list != null)
            {
                for (int i = 0; i < ActivityManage.m_DupDropData.list.Count; i++)
                {
                    if (m_Config.m_nColorIndex == 1)
                    {
                        tempArr.AddRange(ActivityManage.m_DupDropData.list[i].drop1);
                    }
                    else if (m_Config.m_nColorIndex == 2)
                    {
                        tempArr.AddRange(ActivityManage.m_DupDropData.list[i].drop2);
                    }
                    else if (m_Config.m_nColorIndex == 3)
                    {
                        tempArr.AddRange(ActivityManage.m_DupDropData.list[i].drop3);
                    }
                    else if (m_Config.m_nColorIndex == 4)
                    {
                        tempArr.AddRange(ActivityManage.m_DupDropData.list[i].drop4);
                    }
                    else if (m_Config.m_nColorIndex == 5)
                    {
                        tempArr.AddRange(ActivityManage.m_DupDropData.list[i].drop5);
                    }
                }
            }
        }

        List<AwardFanWei> temp = new List<AwardFanWei>();
        if (tempArr.Count != 0)
        {
            // Activity drops go into the shown list only for ChapterNormal and ChapterHard stages.
            // They come first, so the marker logic below can find them by index.
            if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal || m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
            {
                temp.AddRange(tempArr);
            }
        }
        
        // First-clear items are listed only while the stage has no stars. They follow any activity
        // drops, and the regular items come after them.
        if (m_Config.m_uFirstItem != null && stageInfo.m_uStar == 0)//首次通关物品,顺便加进temp里面
        {
            for (int i = 0; i < m_Config.m_uFirstItem.Length; i++)
            {
                AwardFanWei tempAwardFanWei = new AwardFanWei();
                tempAwardFanWei.DefineID = m_Config.m_uFirstItem[i].m_uID;
                tempAwardFanWei.RewardType = m_Config.m_uFirstItem[i].m_uType;
                tempAwardFanWei.low = m_Config.m_uFirstItem[i].m_uCount;
                tempAwardFanWei.up = m_Config.m_uFirstItem[i].m_uCountMax;
                temp.Add(tempAwardFanWei);
            }
        }
        
        for (int i = 0; i < m_Config.m_uItem.Length; i++)
        {
            AwardFanWei tempAwardFanWei = new AwardFanWei();
            tempAwardFanWei.DefineID = m_Config.m_uItem[i].m_uID;
            tempAwardFanWei.RewardType = m_Config.m_uItem[i].m_uType;
            tempAwardFanWei.low = m_Config.m_uItem[i].m_uCount;
            tempAwardFanWei.up = m_Config.m_uItem[i].m_uCountMax;
            temp.Add(tempAwardFanWei);
        }

        // The row count comes from the assembled list, so the earlier itemLength value does not
        // affect the number of rows.
        itemLength = temp.Count;

        UIList.Element elem = null;
        if (m_list_ShowAward != null)
        {
            // The existing list is emptied before rows are added, so a refresh does not append to
            // the previous rows.
            m_list_ShowAward.Clear();//联床前先清空
        }

        m_list_ShowAward = (UIList)m_uiPanel.GetObject("list_ShowAward", UIObject.UIObjectType.List);
        
        for (int i = 0; i < itemLength; ++i)
        {
            elem = m_list_ShowAward.AddLine(0, false, true);
            UIImage instance_first = (UIImage)elem.m_Collection.GetObject("instance_first", UIObject.UIObjectType.Image);
            instance_first.SetVisible(false);
            UIImage instance_huodong = (UIImage)elem.m_Collection.GetObject("instance_huodong", UIObject.UIObjectType.Image);
            instance_huodong.SetVisible(false);
            UIImage instance_xiuliandan = (UIImage)elem.m_Collection.GetObject("instance_xiuliandan", UIObject.UIObjectType.Image);//修炼丹
            instance_xiuliandan.SetVisible(false);
            UIText itemiconcount = (UIText)elem.m_Collection.GetObject("itemiconcount", UIObject.UIObjectType.Text);
            uint itemid = 0;
            uint type = 0;
            uint count = 0;
            uint countMax = 0;
            itemid = Convert.ToUInt32(temp[i].DefineID);
            type = Convert.ToUInt32(temp[i].RewardType);
            count = Convert.ToUInt32(temp[i].low);
            countMax = Convert.ToUInt32(temp[i].up);
            // Row markers depend on the order above. With 2 activity drops, 3 first-clear items
            // and 4 regular items on an unstarred normal stage, rows 0 to 1 get the activity
            // marker, rows 2 to 4 the first-clear marker, and rows 5 to 8 none. When no activity
            // drops were added, first-clear items start at row 0.
            if (tempArr.Count != 0)
            {
                if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal || m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
                {
                    if (i < tempArr.Count)
                    {
                        instance_huodong.SetVisible(true);
                    }
                    
                    if (m_Config.m_uFirstItem != null)
                    {
                        if (i < tempArr.Count)
                        {
                            instance_huodong.SetVisible(true);
                        }
                        else if (i >= tempArr.Count && i < tempArr.Count + m_Config.m_uFirstItem.Length)
                        {
                            if (m_Config.m_uFirstItem != null && stageInfo.m_uStar == 0)
                            {
                                instance_first.SetVisible(true);
                            }
                        }
                    }
                }
                else
                {
                    if (m_Config.m_uFirstItem != null && i < m_Config.m_uFirstItem.Length)
                    {
                        if (m_Config.m_uFirstItem != null && stageInfo.m_uStar == 0)
                        {
                            instance_first.SetVisible(true);
                        }
                    }
                }
            }
            else
            {
                if (m_Config.m_uFirstItem != null)
                {
                    if (i < m_Config.m_uFirstItem.Length)
                    {
                        if (m_Config.m_uFirstItem != null && stageInfo.m_uStar == 0)
                        {
                            instance_first.SetVisible(true);
                        }
                    }
                }
            }
  
            // A single number is shown when no maximum is set or min equals max. Count 2 with max
            // 0 shows "x2"; count 2 with max 5 shows "x2-5".
            if (countMax == 0 || count == countMax)//满足下面的就把物品数量显示只显示
            {
                itemiconcount.SetText("x" + count.ToString());
            }
            else//显示数量以范围的方式显示
            {
                itemiconcount.SetText("x" + count.ToString() + "-" + countMax.ToString());
            }
            //通过奖励类型和奖励id得到物品信息
            Item.Config itemdef = Item.GetItem(itemid);
            if (itemdef == null)
            {
                itemdef = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemid);
            }
            if (itemdef != null)
            {
                UIIcon itemicon = (UIIcon)elem.m_Collection.GetObject("itemicon", UIObject.UIObjectType.Icon);
                if (itemicon != null)
                {
                    // count and countMax are declared inside the loop, so each icon's closure
                    // keeps its own row's values. OnIconItem gets the item config back from
                    // m_UserData through the sender icon.
                    itemicon.m_pCallBack = delegate() {
                        OnIconItem(count, countMax);
                    };
                    itemicon.m_UserData = itemdef;
                    itemicon.LoadItem(itemdef, true);
                }
            }

            UIObject3D itemeffect = (UIObject3D)elem.m_Collection.GetObject("itemiconEffect", UIObject.UIObjectType.Object3D);
            itemeffect.LoadUIEffect(98, 0);
            itemeffect.SetVisible(false);
            itemeffect.SetScale(1.1f);
            itemeffect.m_nClickType = 0;
            //==============显示经验加成
            UIImage expImage = (UIImage)elem.m_Collection.GetObject("instance_exp", UIObject.UIObjectType.Image);
            expImage.SetVisible(false);
            // The highlight effect and the exp image are decided by the CSV row matching this item
            // id. Normal stages use the partnersp and equipmentsp tags. Hard stages use id 40043
            // or the jxcom tag. The exp image shows only while ActivityManage.m_DupFanBei is set.
            // The first match ends the search.
            for (int j = 0; j < m_fight_Config.Count; j++)
            {
                if (itemid == m_fight_Config[j].m_defineid)
                {
                    if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)
                    {
                        if (m_fight_Config[j].m_pos == "partnersp" || m_fight_Config[j].m_pos == "equipmentsp")
                        {
                            if (!ActivityManage.m_DupFanBei)
                            {
                                expImage.SetVisible(false);
                            }
                            else
                            {
                                expImage.SetVisible(true);
                            }
                            
                            itemeffect.SetVisible(true);
                            break;
                        }
                    }
                    else if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
                    {
                        if (itemid == 40043 || m_fight_Config[j].m_pos == "jxcom") //魂牌
                        {
                            if (!ActivityManage.m_DupFanBei)
                            {
                                expImage.SetVisible(false);
                            }
                            else
                            {
                                expImage.SetVisible(true);
                            }
                            
                            itemeffect.SetVisible(true);
                            break;
                        }
                    }
                    
                }
            }
                
        }

        m_list_ShowAward.AdjustSize();

        //调整物品位置
        int tempInt = m_Config.m_uItem.Length;
        // Hides fixed icon slots numbered above the regular item count. For example, 3 items hide
        // itemiconbg4 and itemicon4, then slot 5 and so on. The loop stops as soon as
        // SetObjectVisible returns null for either name.
        while (true)
        {
            if (m_uiPanel.SetObjectVisible("itemiconbg" + (tempInt + 1), false) == null)
            {
                break;
            }
            if (m_uiPanel.SetObjectVisible("itemicon" + (tempInt + 1), false) == null)
            {
                break;
            }
            tempInt++;
        }
        //等级=========================================
        for (int i = 0; i < 3; i++)
        {
            // Filled stars show for indices below the stage's star count, so 2 stars show the
            // first two. Zhuanji stages hide both the filled and the empty star images.
            m_uiPanel.SetObjectVisible("instance_star_big1" + (i + 1), i < stageInfo.m_uStar);
            if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterZhuanji)
            {
                m_uiPanel.SetObjectVisible("instance_star_big1" + (i + 1), false);
                m_uiPanel.SetObjectVisible("instance_star_big0" + (i + 1), false);
            }
        }
        //=============================
        if (stageInfo.m_uStar < 3)
        {
            m_uiPanel.SetObjectVisible("instance_saodang", false);
            m_uiPanel.SetObjectVisible("txt_saodang", false);
            button.SetVisible(false);
            button2.SetVisible(true);
            txt_challenge2.SetVisible(true);
            txt_challenge.SetVisible(false);
            if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)//暗杀界面的首杀奖励
            {
                txt_shoushengxingxing.SetVisible(true);
                txt_shoushengxingxingAward.SetVisible(true);
                //触发任务显示图片及数量
                Item.Config tempItem = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 40001);
                xiuliandan.LoadItem(tempItem, true);
                xiuliandan.m_pCallBack = OnIconItemXiuliandan;
                xiuliandan.SetVisible(true);
                xiuliandan_Count.SetVisible(true);
                xiuliandanBG.SetVisible(true);
            }
          
        }
        if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterZhuanji)
        {
            // Shows remaining over maximum fights. For example, max 5 with 2 used shows "3/5".
            // Zhuanji stages use their own label key.
            txt_cishu.SetText(StringManager.GetString("DUP_TIAOZHANCISHU_TIAOZHAN") + ":#cffffff" + (m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit) + "/" + m_Config.m_nMaxFight);
        }
        else
        {
            txt_cishu.SetText(StringManager.GetString("DUP_TIAOZHANCISHU") + ":#cffffff" + (m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit) + "/" + m_Config.m_nMaxFight);
        }
        
        m_uiPanel.SetObjectVisible("txt_shuangbei" , false);

        //调整界面
        if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            m_uiPanel.SetObjectVisible("instance_saodang", false);
            m_uiPanel.SetObjectVisible("txt_saodang", false);
            button.SetVisible(false);
            button2.SetVisible(true);
            txt_challenge2.SetVisible(true);
            txt_challenge.SetVisible(false);

           
            txt_shousheng.SetVisible(true);
            txt_zuanshi.SetVisible(true);
            instance_zuanshi.SetVisible(true);
            //显示悬赏钻石数量
            txt_zuanshi.SetText(m_Config.m_uFirstItem[0].m_uCount.ToString());
        }
        else
        {
            txt_shousheng.SetVisible(false);
            txt_zuanshi.SetVisible(false);
            instance_zuanshi.SetVisible(false);
        }
    }

    private void OnIconItemXiuliandan()
    {
        Item.Config info = RewardManager.GetRewardItem(RewardManager.ERewardType.commodity, 40001);  
        // Opens the info layer for commodity 40001 with a count of 1 and no range.
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(info, 1, 0);
    }

    private void OnIconItem(uint count, uint countMax = 0)
    {
        // Relies on UIManager.m_pSender being the clicked icon, and on its m_UserData holding the
        // Item.Config set in RefreshPage.
        UIIcon icon = (UIIcon)UIManager.m_pSender;
        Item.Config info = (Item.Config)icon.m_UserData;
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(info, (int)count, (int)countMax);
    }

    protected override void OnDestroy()
    {
        // Closes the stage talk tip opened by OnClickShowGirl before the panel is destroyed.
        if (IGameUI<UITalkTipsFuben>.Instance(false) != null)
        {
            IGameUI<UITalkTipsFuben>.Close(false);
        }
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // When the duplicate data flag is raised, the checkpoint list for this stage's chapter is
        // requested once. The chapter is recorded as requested and the flag is cleared. While no
        // stage is set, the flag stays raised.
        if (RoleDuplicate.m_DupDataUpdate)
        {
            if (m_Config != null)
            {
                Network.Send(new CS_GetCheckPoints() { Type = (byte)m_Config.m_Parent.m_NodeType, ChapterID = m_Config.m_Parent.m_uID });
                RoleDuplicate.m_uRequestChapter = m_Config.m_Parent.m_uID;

                RoleDuplicate.m_DupDataUpdate = false;
            }
        }
    }

    #region 动画
    float m_addTime = 15;
    bool m_bNextIsSpecial = true;

    private void Object3dAnim()
    {
        if (m_addTime <= 0)
        {
            if (m_bNextIsSpecial)
            {
                m_Head3D.m_RenderInstance.PlayAnim("daiji_zhanli_teshu", m_Head3D.m_RenderInstance.GetAnimLength("daiji_zhanli_teshu"), 0.0f, false);
                m_addTime = GameRoot.m_fTimeSinceGameStart + m_Head3D.m_RenderInstance.GetAnimLength("daiji_zhanli_teshu");
                m_bNextIsSpecial = false;
            }
            else
            {
                m_Head3D.m_RenderInstance.PlayAnim("daiji_zhanli", 0.3f, 0.0f, false);
            }
        }
        m_addTime--;
        if (m_addTime > 30)
        {
            m_Head3D.m_RenderInstance.PlayAnim("daiji_zhanli_teshu", 0.3f, 0.0f, false);
            m_bNextIsSpecial = false;
            m_addTime = 0;
        }
        else
        {
            m_Head3D.m_RenderInstance.PlayAnim("daiji_zhanli", 0.3f, 0.0f, false);
        }
    }
    #endregion
    //==========================================
    private void OnButtonClose()
    {
        // Clears the jump flag. If UI skip data is queued, it also closes FubenMain and steps back
        // before this view and its talk tip close.
        if (Getway.showJumpBool == true)
        {
            Getway.showJumpBool = false;
        }

        if (GameUIManager.m_kipUiData.Count > 0)
        {
            if (IGameUI<FubenMain>.Instance(false) != null) { IGameUI<FubenMain>.Close(false); }
            GameUIManager.skipBackExcludeMain();
        }
      
        if (IGameUI<UITalkTipsFuben>.Instance(false) != null)
        {
            IGameUI<UITalkTipsFuben>.Close(false);
        }
        IGameUI<FubenFight>.Close(false);
    }

    private void OnButtonBuzhen()//布阵
    {
        // Leaves the current UI stack for the formation screen. When that screen closes, the stage
        // view and this fight view are reopened on m_static_Config.
        GameUIManager.Clear();
        RoleDuplicate.duplicateTmpBool = 1;
        IGameUI<UIBuZhen>.Instance().m_pCloseCallback = delegate()
        {
            IGameUI<FubenMain>.Instance().ShowStage(null);
            IGameUI<FubenFight>.Instance().ShowFight(m_static_Config);
        };
    }

    //检查自己的背包是否满了, 返回值：true 可以， false 不可以
    private bool CheckBag()
    {
        // Checks the partner, fabao and equip bags in that order. The first full one opens a
        // two-button message box with its handler and makes the method return false. Only when
        // none is full may the fight go ahead.
        if (GameCommon.checkBagFull(Item.ItemType.Partner, 1))
        {
            string[] allBtnNames = { StringManager.GetString("LEVEL_UP"), StringManager.GetString("SELL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("PARTNER_CAPACITY_ENOUGH"), allBtnNames, CostPartnerCallBack, "", true, false, true);
            return false;
        }
        else if (GameCommon.checkBagFull(Item.ItemType.Fabao, 1))
        {
            string[] allBtnNames = { StringManager.GetString("GAIZAO_BAG"), StringManager.GetString("SELL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), allBtnNames, CostEnergyCallBack, "", true, false, true);
            return false;
        }
        else if (GameCommon.checkBagFull(Item.ItemType.Equip, 1))
        {
            string[] allBtnNames = { StringManager.GetString("SELL"), StringManager.GetString("CANCEL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("EQUIP_CAPACITY_ENOUGH"), allBtnNames, CostEquipCallBack, "", true, false, true);
            return false;
        }
        return true;
    }
    private static void CostEquipCallBack(int btnIdnex)
    {
        // Button 0 is the SELL entry here, and it opens the bag on equipment. Any other button
        // just closes the box.
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Equip);
        }
    }

    private void OnButtonSaodang()
    {
        //扫荡是最后步骤  通关玉将之战阵后跳转到这里
        if (GuideManager.GetGuideListID() == 67)
        {
            GuideManager.StartGuideList(0, false);
            GuideManager.RemoveGuide(67);
            if(IGameUI<FubenStage>.Instance(false)!=null)
            {
                FubenMain.m_nTargetStageID = -1;
                IGameUI<FubenStage>.Instance(false).UpdateEffectTarget();
            }
         }

        if (!checkCanFight())
        {
            return;
        }

        if (!CheckBag())
        {
            return;
        }
        // A sweep count of 0 shows a tip instead. Otherwise open-limit 12 must pass its level or
        // VIP check before the sweep window receives the stage and count.
        if (m_uSaodangCount != 0)
        {
            OpenLimit.LimitItem tempLimitItem = OpenLimit.GetOpenLimit(12);
            if (OpenLimit.TipsLevelOrVipInsufficient(12) == false)
            {
                return;
            }
            IGameUI<FubenSaodang>.Instance().SetSaodangInfo(m_Config, m_uSaodangCount);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("DUP_SAODANG_TIMESNOT"));
        }
    }

    internal void OnButtonFight()
    {
        if (!checkCanFight())
        {
            return;
        }
        // Challenge stages check two limits first. One is the chapter-wide daily limit from the
        // VIP-based start count compared with m_TiaozhanTime. The other is this stage's remaining
        // fights. Either one being used up shows DUP_TIAOZHAN_NOTENOUGH.
        if (m_Config.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            DuplicateTime.TimeCtrl time = DuplicateTime.GetTime(m_Config.m_Parent.m_NodeType);
            if (time != null)
            {
                uint buyCount = DuplicateTime.GetValue(time.m_uStartCount, RoleInfo.m_uVipLevel);
                if (buyCount <= RoleDuplicate.m_TiaozhanTime.m_UsedCountLimit)
                {
                    TipsManage.ShowTips(StringManager.GetString("DUP_TIAOZHAN_NOTENOUGH")); //您当前没有副本可挑战
                    return;
                }
                RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(m_Config);
                if (m_Config.m_nMaxFight - stageInfo.m_uUsedCountLimit == 0)
                {
                    TipsManage.ShowTips(StringManager.GetString("DUP_TIAOZHAN_NOTENOUGH")); //您当前没有副本可挑战
                    return;
                }
            }
        }
        if (!CheckBag())
        {
            return;
        }

        //发送挑战请求
        RoleDuplicate.duplicateTmpBool = 0;
        Network.Send(new CS_EnterDup() { Type = (byte)m_Config.m_Parent.m_NodeType, DefineID = m_Config.m_uID });
        BattleManager.m_stateDefineID = m_Config.m_uID;
        if (m_Config.m_uID == 101)
        {
            PostInfo.Post(PostInfo.EPostType.FIRST_FIGHT);
        }
    }

    //背包满处理
    private void CostPartnerCallBack(int btnIdnex)
    {
        // Button 0 opens the partner list and button 1 opens partner selling. Each clears the UI
        // stack first.
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            IGameUI<UIPartnerList>.Instance(true);
        }
        else if (btnIdnex == 1)
        {
            GameUIManager.Clear();
            IGameUI<UIPartnerSell>.Instance(true);
        }

    }

    private void CostEnergyCallBack(int btnIdnex)
    {
        // Button 0 opens the fabao upgrade view and button 1 opens the bag on fabao.
        if (btnIdnex == 0)
        {
            GameUIManager.Clear();
            IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
        }
        else if (btnIdnex == 1)
        {
            GameUIManager.Clear();
            IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Fabao);
        }
    }

    private static void OnLeaveBattle()
    {
        if (MissionManager.m_nStoryTaskID != 0)
        {
            return;
        }
        //==============================================回到副本
        IGameUI<FubenMain>.Instance().ShowStage(null);
    }
    //-----------------------------------
    private bool checkCanFight()
    {
        Duplicate.Stage fightStage = m_Config;
        //检查挑战此关卡时间上限是否超过了
        DuplicateTime.TimeCtrl time = DuplicateTime.GetTime(fightStage.m_Parent.m_NodeType); //取的为时间数据
        bool OkFlag = true; //标志是要是弹商城
        // The fight-count check applies to stages with time-control data, except challenge stages,
        // which OnButtonFight checks itself.
        if (time != null && fightStage.m_Parent.m_NodeType != Duplicate.NodeType.ChapterTiaozhan)
        {
            //根据关卡id查找关卡信息
            RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(fightStage); //通过关卡id查找信息
            //fightStage.m_nMaxFight 副本配置表的次数，  stageInfo.m_uUsedCountLimit 角色已完成副本次数;  //已挑战次数达到最大挑战次数时弹出 购买提示框
            if (fightStage.m_nMaxFight <= stageInfo.m_uUsedCountLimit)
            {
                uint buyCount = DuplicateTime.GetValue(time.m_uBuyCount, RoleInfo.m_uVipLevel); //可购买的次数
                uint costCount = DuplicateTime.GetValue(time.m_uBuyCost, stageInfo.m_uUsedBuyCount); //花费数量
                if (costCount > 0 && buyCount > stageInfo.m_uUsedBuyCount)//如果比当前购买的次数大
                {
                    IGameUI<FubenCountRest>.Instance(true).SetInfo(fightStage, costCount, buyCount, stageInfo.m_uUsedBuyCount);
                    OkFlag = false;
                }
                else
                {
                    //是否够花可购买次数
                    if (buyCount == DuplicateTime.GetValue(time.m_uBuyCount, 12))
                    {
                        TipsManage.ShowTips(StringManager.GetString("DUP_COUNT_NOTENOUGH")); //次数不足
                        OkFlag = false;
                    }
                    else
                    {
                        uint viplevel = 0;
                        uint Money = 0;
                        for (int i = 0; i < 12; i++)
                        {
                            if (DuplicateTime.GetValue(time.m_uBuyCount, (uint)i) > buyCount)
                            {
                                viplevel = (uint)i;
                                Money = DuplicateTime.GetValue(time.m_uBuyCount, (uint)i);
                                break;
                            }
                        }
                        String str = string.Format(StringManager.GetString("BUY_LIMIT_TIPS_4"), viplevel, Money.ToString());
                        PayManager.ShowChargeBox(str);
                        OkFlag = false;
                    }
                }
            }
            // A SELECT_OLD_DUP or SELECT_NEW_DUP event is posted depending on whether the stage
            // has stars. This happens even when the count check fails.
            if (stageInfo.m_uStar != 0)//根据有没有星来判断
                PostInfo.Post(PostInfo.EPostType.SELECT_OLD_DUP);
            else
                PostInfo.Post(PostInfo.EPostType.SELECT_NEW_DUP);
        }
        // Strength is checked only if the count check passed. When strength is below the stage
        // cost, the stamina buy panel opens if the player has none of commodity 40003 or has a
        // nonzero stack of it. The result is false in every such case.
        if (OkFlag && RoleInfo.m_uStrength < fightStage.m_nTili)
        {
            RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40003);
            ItemCommodity.Config commodityConfig = ItemCommodity.GetCommodity(40003);
            if (item != null)
            {
                uint itemTempCount = item.m_uCount;
                if (itemTempCount != 0)
                {
                    StoreItem goodsInfo = ShopManager.GetGoodsInfo(40003);
                    IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
                }
            }
            else
            {
                StoreItem goodsInfo = ShopManager.GetGoodsInfo(40003);
                int tempBuyTimes = goodsInfo.buytimes;
                IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
            }
            OkFlag = false;
        }

        return OkFlag;
    }

    #region 体力不够的回调
    internal void useTiliCallback(uint num)
    {
        ItemCommodity.Config commodityConfig = ItemCommodity.GetCommodity(40003);
        StoreItem goodsInfo = ShopManager.GetGoodsInfo(40003);
        // Uses num of the stamina item from the store entry for commodity 40003.
        Network.Send(new CS_InventoryUseItem() { defineid = goodsInfo.defineid, selectpos = 0, usenum = num });
    }
    internal void buyTiliCallback(uint num)
    {
        ItemCommodity.Config commodityConfig = ItemCommodity.GetCommodity(40003);
        StoreItem goodsInfo = ShopManager.GetGoodsInfo(40003);

        // The purchase amount is clamped to 999 before the buy request is sent.
        if (num > 999) num = 999;
        Network.Send(new CS_StoreBuyGoods() { id = goodsInfo.id, num = num });
    }
    //处理网络回调
    internal void GetStoreBuyResult(uint defineid)
    {
        // After a purchase result, the panel is rebuilt so strength and counts are current.
        // checkCanFight then runs again and may open the next needed dialog. Its return value is
        // not used, so no fight starts here.
        RefreshPage();

        checkCanFight();
    }
    #endregion
    #region 加载girl
    void OnClickShowGirl()
    {
        // The stage description shows in the stage talk tip only when the general talk tip is not
        // open.
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            IGameUI<UITalkTipsFuben>.Instance(true).ShowTipsNotClose(StringManager.GetString(m_Config.m_strDesc));
        }
    }
    #endregion

}  
