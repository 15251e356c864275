/*
 * Builds the rows of an item's "ways to get it" list in a UI list and returns how many rows it
 * added. ShowGetway resets the shared static state, walks the item's getway entries and sends each
 * one to AddFireWay (a way tied to a dungeon stage) or AddNotFireWay (any other way). Both add
 * methods draw an available way at once, but park an unavailable one in a static list. After the
 * first pass, ShowGetway replays the parked entries with buChong set, so unavailable rows always
 * follow the available ones. The two click handlers store the item id on the bag UI, if there is
 * one, and call Getway.GoTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// All state is static and shared by every call, so ShowGetway must run to clear it before the add
/// methods are used for a new item.
/// </summary>
internal static class ItemGetWayManage
{
    /// <summary>
    /// A parked stage-based way: the getway entry, chapter name and stage that AddFireWay needs to
    /// draw the row later. m_getWayFireNotCanUse holds these, and m_getWayNotFireNotCanUse holds
    /// parked non-stage entries; both fill only when buChong is false.
    /// </summary>
    internal class getWayFireNotUse
    {
        internal Getway.Config config;
        internal string chapterText;
        internal Duplicate.Stage stage;
    }
    //已開啟未完成的的(未開,已開)
    internal static List<getWayFireNotUse> m_getWayFireNotCanUse = new List<getWayFireNotUse>();
    //未開啟未完成的
    internal static List<Getway.Config> m_getWayNotFireNotCanUse = new List<Getway.Config>();
    /// <summary>
    /// Rows actually added since the last ShowGetway; each add method raises it by one only after
    /// it creates a row, so parked entries count once, when they are replayed.
    /// </summary>
    internal static uint m_wayCount = 0;

    /// <summary>
    /// Empty; no setup is needed because ShowGetway resets all state itself.
    /// </summary>
    internal static void Init()
    {

    }
    

    /// <summary>
    /// Returns the row count for config in list. A UI type of 1, 2 or 50 whose description holds
    /// "{0}", on an Equip, CommoditySP, Awakening or PartnerSP item, turns into one row per normal
    /// stage that drops the matching item. Every other entry becomes a single non-stage row.
    /// </summary>
    internal static uint ShowGetway(Item.Config config, UIList list)
    {
        // Both parked lists and the counter are cleared first, or rows left from the item shown
        // before would be replayed into this list.
        m_getWayFireNotCanUse.Clear();
        m_getWayNotFireNotCanUse.Clear();

        m_wayCount = 0;
        // An empty m_Getway array adds no rows; AdjustSize still runs and 0 is returned.
        for (int i = 0; i < config.m_Getway.Length; ++i)
        {
            EItemGetWayUiType type = (EItemGetWayUiType)config.m_Getway[i].m_uUIID;
            switch (type)
            {
                //开启战斗
                case EItemGetWayUiType.EItemGetWayUiType_1:
                case EItemGetWayUiType.EItemGetWayUiType_2://跳转世界boss  
                case EItemGetWayUiType.EItemGetWayUiType_50://碎片精灵屋  
                    {
                        //第三方式动态生成，不从表里面取值
                        if ((config.m_Type == Item.ItemType.Equip || config.m_Type == Item.ItemType.CommoditySP
                            || config.m_Type == Item.ItemType.Awakening || config.m_Type == Item.ItemType.PartnerSP)
                            && config.m_Getway[i].m_strDesc.Contains("{0}"))
                        {
                            //最复杂的是从天赋为获取灵,获取宝,之类的直接获取道具,因为我们的规划是100%可以通过开启战斗获取的
                            //1从商城中找到该道具==》2从该商城中找到关卡碎片==》3从该关卡碎片引导开启战斗
                            //在章节获取所有关卡
                            ItemCommodity.Config shopItem = null;
                            // For Equip the shop entry is found by target id
                            // (GetCommoditySpByTarget); for the other three types the item id
                            // itself is looked up as a commodity. A null result skips the
                            // shop-based search but not the equip search below.
                            if (config.m_Type == Item.ItemType.Equip)
                            {
                                //首先是装备就是天赋
                                shopItem = ItemCommodity.GetCommoditySpByTarget(config.m_uID);  
                            }
                            else
                            {
                                shopItem = ItemCommodity.GetCommodity(config.m_uID);
                            }
                            if (shopItem != null)//只有通过任务获取的碎片
                            {
                                // Scans every normal-stage node of every chapter. A stage is added
                                // once its drop list holds the shop item's id; the break leaves
                                // only the drop loop, so later stages and chapters are still
                                // scanned and can each add a row.
                                for (int nChapterIndex = 0; nChapterIndex < Duplicate.m_ListChapter.Count; ++nChapterIndex)
                                {
                                    Duplicate.Chapter pChapter = (Duplicate.Chapter)Duplicate.m_ListChapter[nChapterIndex];
                                    if (pChapter != null)
                                    {
                                        for (int nStageIndex = 0; nStageIndex < pChapter.m_ListStage.Count; ++nStageIndex)
                                        {
                                            // The node type is checked before the cast, so only
                                            // StageNormal nodes are treated as Duplicate.Stage.
                                            if (pChapter.m_ListStage[nStageIndex].m_NodeType == Duplicate.NodeType.StageNormal)
                                            {
                                                Duplicate.Stage pStage = (Duplicate.Stage)pChapter.m_ListStage[nStageIndex];
                                                if (pStage != null)
                                                {
                                                    for (int j = 0; j < pStage.m_uItem.Length; ++j)
                                                    {
                                                        Duplicate.DropItem dropItem = pStage.m_uItem[j];
                                                        if (dropItem != null && dropItem.m_uID == shopItem.m_uID)
                                                        {
                                                            AddFireWay(config.m_Getway[i], pChapter.m_strName, pStage, list, config);
                                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                            }
                            // A second search that runs whether or not a shop item was found: if
                            // the item id is also an equip, every normal stage dropping that equip
                            // id is added the same way.
                            ItemEquip.Config equip = ItemEquip.GetEquip(config.m_uID);
                            if(equip!=null)
                            {
                                for (int nChapterIndex = 0; nChapterIndex < Duplicate.m_ListChapter.Count; ++nChapterIndex)
                {
                    Duplicate.Chapter pChapter = (Duplicate.Chapter)Duplicate.m_ListChapter[nChapterIndex];
                    if (pChapter != null)
                    {
                        for (int nStageIndex = 0; nStageIndex < pChapter.m_ListStage.Count; ++nStageIndex)
                        {
                            if (pChapter.m_ListStage[nStageIndex].m_NodeType == Duplicate.NodeType.StageNormal)
                            {
                                Duplicate.Stage pStage = (Duplicate.Stage)pChapter.m_ListStage[nStageIndex];
                                if (pStage != null)
                                {
                                    for (int j = 0; j < pStage.m_uItem.Length; ++j)
                                    {
                                        Duplicate.DropItem dropItem = pStage.m_uItem[j];
                                        if (dropItem != null && dropItem.m_uID == equip.m_uID)
                                        {
                                            AddFireWay(config.m_Getway[i], pChapter.m_strName, pStage, list, config);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                            }
                        }
                        else if (config.m_Type == Item.ItemType.Fabao)
                        {
                            // Fabao, Commodity, Awakening and all other types fall back to a plain
                            // row built from the table entry. The Awakening branch is reached only
                            // when the description has no "{0}".
                            AddNotFireWay(config.m_Getway[i], list, config);
                        }
                        else if (config.m_Type == Item.ItemType.Commodity)
                        {
                            //通用是有走策划表的
                            AddNotFireWay(config.m_Getway[i], list, config);
                        }
                        else if (config.m_Type == Item.ItemType.Awakening)
                        {
                            //觉醒是取得碎片
                            AddNotFireWay(config.m_Getway[i], list, config);
                        }
                        else
                        {
                            AddNotFireWay(config.m_Getway[i], list, config);
                        }
                    }
                    // Ends the stage-based case so it does not fall into the default handling
                    // below.
                    break;
                case EItemGetWayUiType.EItemGetWayUiType_3://工坊
                case EItemGetWayUiType.EItemGetWayUiType_4: //微创建
                case EItemGetWayUiType.EItemGetWayUiType_5://召唤
                case EItemGetWayUiType.EItemGetWayUiType_6://试炼  
                case EItemGetWayUiType.EItemGetWayUiType_7://无尽  
                case EItemGetWayUiType.EItemGetWayUiType_8://商品  
                default:
                    // The listed UI types 3 to 8 and any unknown value share the non-stage row
                    // path.
                    AddNotFireWay(config.m_Getway[i], list, config);
                    break;
            }
        }

        //这里开始添加被重复的已开启式一致
        for (int i = 0; i < m_getWayFireNotCanUse.Count; ++i)
            AddFireWay(m_getWayFireNotCanUse[i].config, m_getWayFireNotCanUse[i].chapterText, m_getWayFireNotCanUse[i].stage, list, config, true);
        // Replays are passed buChong = true, so they draw greyed rows instead of parking again;
        // stage-based unavailable rows come before non-stage ones.
        for (int i = 0; i < m_getWayNotFireNotCanUse.Count; ++i)
            AddNotFireWay(m_getWayNotFireNotCanUse[i], list, config, true);
        // AdjustSize runs once after every row exists, so the list is sized for the full count.
        list.AdjustSize();
        return m_wayCount;
    }

    //kind1 依赖开启战斗
    internal static void AddFireWay(Getway.Config config, string chapterText, Duplicate.Stage stage, UIList list, Item.Config ItemConfig, bool buChong = false)
    {
        // A null entry or stage adds nothing and does not raise m_wayCount.
        if (config == null || stage == null)
        {
            return;
        }
        // nCount becomes the remaining-fight figure shown as "nCount/max"; bValid decides whether
        // the row is usable or parked.
        int nCount = 0;
        string strDesc = "";
        bool bValid = false;

        //关卡在章节中的序号
        int nStageNo = 0;
        // The 1-based position of the stage among all nodes of its parent chapter; it stays 0 if
        // the stage id is not found there.
        for (int nIndex = 0; nIndex < stage.m_Parent.m_ListStage.Count; ++nIndex)
        {
            if (stage.m_uID == stage.m_Parent.m_ListStage[nIndex].m_uID)
            {
                nStageNo = nIndex + 1;
                break;
            }
        }

        //当前章节名称
        string strTitle = stage.m_Parent.m_strTitle.Replace(StringManager.GetString("GETWAY_ZHANG1"), "");
        string strStageTitle = string.Format(StringManager.GetString("GETWAY_ZHANG0"),strTitle, nStageNo);

        // The only open check is level: a level limit of 0 always passes.
        bool uLevelLimit = config.m_uLevelLimit <= RoleInfo.m_uLevel;
        bool isOpen = ((uLevelLimit ));
        if (isOpen)
        {


            //首先判读根据关卡可以战斗没有?
            bool bCanFight = RoleDuplicate.CheckStageCanFight(stage);
            //判读可以战斗
            if (bCanFight)
            {
                // A stage the role can fight marks the row valid. If it has no StageInfo yet,
                // nCount stays 0 while the row stays valid.
                bValid = true;
                RoleDuplicate.StageInfo pStageInfo = RoleDuplicate.GetStageInfo(stage.m_uID);
                if (pStageInfo != null)
                {
                // Remaining fights are max fights minus used ones. When the stage costs stamina
                // (m_nTili > 0), this is lowered to how many fights current stamina pays for,
                // using integer division.
                nCount = System.Convert.ToInt32(stage.m_nMaxFight) - System.Convert.ToInt32(pStageInfo.m_uUsedCountLimit);
                    //体力最大能打多少次
                    if (stage.m_nTili > 0)
                    {
                        uint nHero = (RoleInfo.m_uStrength) / ((uint)stage.m_nTili);
                        if (nCount > nHero)
                        {
                            nCount = (int)nHero;
                        }
                    }
                // Picks the final count from remaining fights R and stamina fights S. R = 0 keeps
                // the current value; no stamina cost caps R at 10; S from 1 to 9 keeps the stamina
                // value; S ≥ 10 with R > 10 gives 10; otherwise R. Example: max 10, used 3, cost
                // 6, stamina 20: R = 7, S = 3, so 3 is kept and shown as 3/10. With stamina 120, S
                // = 20, the last branch applies and gives 7.
                if (stage.m_nMaxFight - pStageInfo.m_uUsedCountLimit == 0)
                {
                    //次数已用完
                }
                else if (stage.m_nTili <= 0)
                {
                    if (nCount > 10)
                    {
                        nCount = 10;
                    }
                }
                else if (RoleInfo.m_uStrength / stage.m_nTili == 0 && stage.m_nMaxFight - pStageInfo.m_uUsedCountLimit > 10)
                {
                    nCount = 10;
                }
                else if (RoleInfo.m_uStrength / stage.m_nTili < 10 && RoleInfo.m_uStrength / stage.m_nTili != 0)
                {
                    //保持按体力计算的次数
                }
                else if (RoleInfo.m_uStrength / stage.m_nTili >= 10 && stage.m_nMaxFight - pStageInfo.m_uUsedCountLimit > 10)
                {
                    nCount = 10;
                }
                else
                {
                    nCount = stage.m_nMaxFight - (int)pStageInfo.m_uUsedCountLimit;
                }
            }
            else
            {
                // A null StageInfo leaves the row valid with a count of 0.
                nCount = 0;
            }
        }
        else
        {
            // A stage that cannot be fought yet is invalid but shows its full max fight count.
            bValid = false;
            nCount = stage.m_nMaxFight;
        }
    }
        else
        {
            // Below the level limit the row is invalid and nCount stays 0.
            bValid = false;
        }
        //如果没有被重复添加的且未开启的话
        if (!buChong && !bValid)
        {
            // In the first pass an invalid way is only recorded and returns before any UI work;
            // ShowGetway draws it later in the replay pass.
            getWayFireNotUse use = new getWayFireNotUse();
            use.config = config;
            use.chapterText = chapterText;
            use.stage = stage;
            m_getWayFireNotCanUse.Add(use);
            return;
        }

        EItemGetWayUiType type = (EItemGetWayUiType)config.m_uUIID;

        // Only a description with both {0} and {1} is formatted, with the chapter name and stage
        // name stripped of color tags; one with a single placeholder is shown as written.
        if ((config.m_strDesc.Contains("{0}") && config.m_strDesc.Contains("{1}")))
        {
            string strString = config.m_strDesc;
            strDesc = string.Format(strString, GameCommon.ClearColor(chapterText), GameCommon.ClearColor(stage.m_strName));
        }
        else
        {
            strDesc = config.m_strDesc;
        }


            //显示添加置入标签
            string strName = config.m_strName;
            // Chapter types Richang, Normal, Hard and Tiaozhan swap the table name for a localized
            // title; any other type keeps config.m_strName. The stage title is appended in every
            // case.
            switch (stage.m_Parent.m_NodeType)
            {
                case Duplicate.NodeType.ChapterRichang:
                    strName = StringManager.GetString("GETWAY_TITLE_3");
                    break;
                case Duplicate.NodeType.ChapterNormal:
                    strName = StringManager.GetString("GETWAY_TITLE_1");
                    break;
                case Duplicate.NodeType.ChapterHard:
                    strName = StringManager.GetString("GETWAY_TITLE_2");
                    break;
                case Duplicate.NodeType.ChapterTiaozhan:
                    strName = StringManager.GetString("GETWAY_TITLE_0");
                    break;
            }
            strName += strStageTitle;


            UIList.Element e = null;
            // Template 0 is used for available rows and template 1 for unavailable ones.
            if (bValid)
            {
                e = list.AddLine(0, false, true, -1);
            }
            else
            {
                e = list.AddLine(1, false, true, -1);
            }
            e.m_UserData = config;

            // The row button and the "qianwang" button both call OnClickOneFireAccess with the
            // values captured here, which returns at once when bValid is false.
            e.m_Collection.SetCallBack("btnlinesmall", delegate()
            {
                OnClickOneFireAccess(config, bValid, stage, ItemConfig);
            },
               UIObject.UIObjectType.Button);

            UIButton access = (UIButton)e.m_Collection.GetObject("qianwang", UIObject.UIObjectType.Button);
            access.m_pCallBack = delegate()
            {
                OnClickOneFireAccess(config, bValid, stage, ItemConfig);
            };
            // The go button is hidden and disabled on unavailable rows, and the "weikaiqi" image
            // is shown only on them.
            access.SetVisible(bValid);
            access.SetEnable(bValid);
            UIText txtname = e.m_Collection.GetObject("txtname", UIObject.UIObjectType.Text) as UIText;
            UIImage weikaiqi = (UIImage)e.m_Collection.GetObject("weikaiqi", UIObject.UIObjectType.Image);
            weikaiqi.SetVisible(!bValid);
            UIText txtdes = (UIText)e.m_Collection.GetObject("txtdes", UIObject.UIObjectType.Text);
            UIIcon icon = (UIIcon)e.m_Collection.GetObject("gw_fuben", UIObject.UIObjectType.Icon);
            icon.Load(config.m_uIconID);
            icon.SetEnable(bValid);

            // The shown count never goes above the stage's max fights, whatever the branches above
            // produced.
            if(nCount> System.Convert.ToInt32(stage.m_nMaxFight)){
                nCount = System.Convert.ToInt32(stage.m_nMaxFight);
            }
            
            // The count is wrapped in the game's inline color markup, which ClearColor removes for
            // unavailable rows.
            string strTxt = strDesc + "(#c05f643" + nCount + "/" + stage.m_nMaxFight + "#C)";

            UIIcon bgIcon = (UIIcon)e.m_Collection.GetObject("xiaobiaoti_bg", UIObject.UIObjectType.Icon);
            if (bValid)
            {
                txtname.SetText(strName);
                txtname.SetDefaultColor(0xffefd976);
                bgIcon.SetEnable(true);
                txtdes.SetText(strTxt);
            }
            else
            {
                // The level requirement is added to the name only when the level check failed and
                // a nonzero limit exists; a stage that is only unfightable shows the bare greyed
                // name.
                if (!uLevelLimit && config.m_uLevelLimit != 0)
                {
                    txtname.SetText(GameCommon.ClearColor(strName) + "(" + config.m_uLevelLimit + StringManager.GetString("OPEN_LEVEL") + ")");
                }
                else
                {
                    txtname.SetText(GameCommon.ClearColor(strName));
                }
                txtname.SetDefaultColor(0xff979797);
                bgIcon.SetEnable(false);
                txtdes.SetText(GameCommon.ClearColor(strTxt));
                txtdes.SetDefaultColor(0xffe7e7e7);
            }

            // Counted only when a row is created, never when it is parked.
            m_wayCount += 1;
        }

    /// <summary>
    /// Adds or parks one non-stage way for ItemConfig. Validity depends only on the level limit
    /// and, for three entry ids, on a module state.
    /// </summary>
    internal static void AddNotFireWay(Getway.Config config, UIList list, Item.Config ItemConfig, bool buChong = false)
    {
        if (config == null)
        {
            return;
        }
        string strDesc = "";
        bool bValid = false;

        // A level limit of 0 always passes.
        bool uLevelLimit = config.m_uLevelLimit <= RoleInfo.m_uLevel;
        //活动暂时没有开启需要开启未开启标签
        if (config.m_uID == 2701 || config.m_uID == 2801 || config.m_uID == 2901)
        {
            // For entries 2701, 2801 and 2901 a closed ZhenFa module makes the way unavailable
            // even when the level is met.
            if (!ModuleManager.GetModuleState(EModule.ZhenFa))
            {
                uLevelLimit = false;
            }
        }

        if (uLevelLimit)
        {
            bValid = true;
        }
        else
        {
            bValid = false;
        }


        //如果添加了就返回
        if (!buChong && !bValid)
        {
            // Unavailable entries are parked and return before any UI work; the replay call with
            // buChong = true draws them.
            m_getWayNotFireNotCanUse.Add(config);
            return;
        }

        EItemGetWayUiType type = (EItemGetWayUiType)config.m_uUIID;
        // A "{0}" in the description is filled with the item name prefixed by its quality color.
        if (config.m_strDesc.Contains("{0}"))
            {
                string strItem = GameCommon.GetQualityColor(ItemConfig.m_uQuality) + ItemConfig.m_strName;
                string strString = config.m_strDesc;
                strDesc = string.Format(strString, strItem);
            }
            else
            {
                strDesc = config.m_strDesc;
            }


        string strName = "";

        // Shop-type names are format strings filled with the quality-colored name of the commodity
        // found by m_shopItemId; if it is not found, the raw table name is used.
        if (type == EItemGetWayUiType.EItemGetWayUiType_8)//商品
        {
            strName = config.m_strName;
            ItemCommodity.Config commodit = ItemCommodity.GetCommodity(config.m_shopItemId);
            if (commodit != null)
                strName = string.Format(strName, GameCommon.GetQualityColor(commodit.m_strName, commodit.m_uQuality));
            else
                strName = config.m_strName;
        }
        else
        {
            strName = config.m_strName;
        }

        UIList.Element e = null;
        // Same templates as stage rows: 0 for available, 1 for unavailable.
        if (bValid)
        {
            e = list.AddLine(0, false, true, -1);
        }
        else
        {
            e = list.AddLine(1, false, true, -1);
        }
        e.m_UserData = config;

        // Both buttons call OnClickOneAccess, which takes the target entry from the list's
        // selected element and not from this closure.
        e.m_Collection.SetCallBack("btnlinesmall", delegate()
        {
            OnClickOneAccess(bValid, list, ItemConfig);
        },
           UIObject.UIObjectType.Button);

        UIButton access = (UIButton)e.m_Collection.GetObject("qianwang", UIObject.UIObjectType.Button);
        access.m_pCallBack = delegate()
        {
            OnClickOneAccess(bValid, list, ItemConfig);
        };
        access.SetVisible(bValid);
        access.SetEnable(bValid);

        UIText txtname = e.m_Collection.GetObject("txtname", UIObject.UIObjectType.Text) as UIText;
        txtname.SetText(strName);
        UIImage weikaiqi = (UIImage)e.m_Collection.GetObject("weikaiqi", UIObject.UIObjectType.Image);
        weikaiqi.SetVisible(!bValid);
        UIText txtdes = (UIText)e.m_Collection.GetObject("txtdes", UIObject.UIObjectType.Text);
        txtdes.SetText(strDesc);

        UIIcon icon = (UIIcon)e.m_Collection.GetObject("gw_fuben", UIObject.UIObjectType.Icon);
        icon.Load(config.m_uIconID);
        icon.SetEnable(bValid);

        UIIcon bgIcon = (UIIcon)e.m_Collection.GetObject("xiaobiaoti_bg", UIObject.UIObjectType.Icon);
        if (bValid)
        {
            txtname.SetText(strName);
            txtname.SetDefaultColor(0xffefd976);
            bgIcon.SetEnable(true);
            txtdes.SetText(strDesc);
        }
        else
        {
            // The level suffix appears only when the level is really too low; a way closed by the
            // ZhenFa check alone shows the greyed name without it.
            if (!uLevelLimit && config.m_uLevelLimit > RoleInfo.m_uLevel)
            {
                txtname.SetText(GameCommon.ClearColor(strName) + "(" + config.m_uLevelLimit + StringManager.GetString("OPEN_LEVEL") + ")");
            }
            else
            {
                txtname.SetText(GameCommon.ClearColor(strName));
            }
            txtname.SetDefaultColor(0xff979797);
            bgIcon.SetEnable(false);
            txtdes.SetText(GameCommon.ClearColor(strDesc));
            txtdes.SetDefaultColor(0xffe7e7e7);
        }

        // Counted only when a row is created.
        m_wayCount += 1;
    }

    /// <summary>
    /// Opens a stage-based way. Invalid rows and null entries or stages are ignored.
    /// </summary>
    internal static void OnClickOneFireAccess(Getway.Config config, bool bValid, Duplicate.Stage stage, Item.Config ItemConfig)
    {
        if (bValid == false || config == null || stage == null)
            return;

        // If a bag UI instance exists, the item id is stored on it as a string before navigating.
        BagMain mainUI = BagMain.Instance(false);
        if (mainUI != null && ItemConfig != null)
        {
            mainUI.m_itemUuid = ItemConfig.m_uID.ToString();
        }
        // Navigates with the captured entry and stage.
        Getway.GoTo(config, stage, true);
    }

    /// <summary>
    /// Opens a non-stage way. Invalid rows are ignored.
    /// </summary>
    internal static void OnClickOneAccess(bool bValid, UIList list, Item.Config ItemConfig)
    {
        if (bValid == false)
            return;

        BagMain mainUI = BagMain.Instance(false);
        if (mainUI != null && ItemConfig != null)
        {
            mainUI.m_itemUuid = ItemConfig.m_uID.ToString();
        }

        // Depends on the clicked row being the list's selected element; each row stores its
        // Getway.Config in m_UserData, and that is cast back here and passed to GoTo with no
        // stage.
        Getway.Config getway = (Getway.Config)list.m_pSelectElement.m_UserData;
        Getway.GoTo(getway, null, true);
    }
}
