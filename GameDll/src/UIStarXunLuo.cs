/*
 * A panel, once OnCreate has bound its widgets, is filled by showZhanLingStarInfo with a land's
 * title, a chosen partner's name, 3D model and description, and a scrollable reward list. Three
 * select buttons set m_type, and the mode passed to setVipType picks which column of
 * StarManage.m_castXunLuo gives each option's cost icon and amount. The start button compares that
 * cost with the player's energy or diamonds and, if enough, passes the land, exploit, option, mode
 * and partner uuid to UIStarToXunLuoStart. Each frame OnUpdate pulses the chat bubble and name
 * size, and after playStartKaiCaiAnimation arms a short timer it requests the land through
 * StarManage.getStarJdxlLand. The left and right buttons scroll the reward list one element at a
 * time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal class UIStarXunLuo : IGameUI<UIStarXunLuo>
{
    /// <summary>
    /// Set by showZhanLingStarInfo and reused by the start button, the model click (reSelectWJ) and
    /// the tech button, so those handlers act on the land last shown.
    /// </summary>
    internal StarLandInfo m_landInfo;
    /// <summary>
    /// Looked up from the land id. It supplies the three award strings merged into the list, and it
    /// is handed on unchanged to UIStarToXunLuoStart.
    /// </summary>
    private StarExploitInfo m_starExploitInfo;

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    private UIText m_name = null;
    private UIText m_des = null;
    private UIText m_chat = null;
    private UIObject3D m_renWu = null;
    private UIImage m_chat_backImage = null;
    private UIText m_tipsTitle = null;
    private UIList m_awards = null;
    private UIText m_keJiTxt = null;
    private UIButton m_keJi = null;
    private UIImage m_vipTipsBackImgeTips = null;
    private UIImage m_vipTipsBackImge = null;
    private UIText m_vipTipsText = null;
    private UIButton m_startXunLuo = null;
    private UIText m_startXunLuoText = null;

    /// <summary>
    /// One cost icon per select option, bound in OnCreate from names ending in 0 to 2. setSelect
    /// loads either the "jingli" or the "zuanshi" image into each slot.
    /// </summary>
    private UIImage[] m_jinglibackimage = new UIImage[3];
    private UIText m_jingli = null;
    /// <summary>
    /// Cost amount text per option, written by setSelect as "X" followed by the count from the
    /// current mode's column.
    /// </summary>
    private UIText[] m_castJingLi = new UIText[3];

    private UIButton m_zou_awards = null;
    private UIButton m_you_awards = null;


    /// <summary>
    /// Time carried over toward the next 0.075 s pulse step in fangDaSuoXiao.
    /// </summary>
    private float m_runTime = 0.0f;
    /// <summary>
    /// Pulse offset moving between 0 and 0.1. The drawn scale is 1 minus this value, so sizes range
    /// from about 0.9 to 1.0 of the baseline.
    /// </summary>
    private float m_scale = 0.1f;
    /// <summary>
    /// True while m_scale is rising (the widgets shrinking) and false while it is falling.
    /// </summary>
    private bool m_isBIgOrSmall = false;
    /// <summary>
    /// Baseline sizes of the chat bubble, chat text and name text. They are captured once in
    /// OnCreate, and every pulse step scales these values, never the current sizes, so the error
    /// does not build up.
    /// </summary>
    private float m_width = 0.0f;
    private float m_hight = 0.0f;
    private float m_ChatWidth = 0.0f;
    private float m_ChatHight = 0.0f;
    private float m_nameWidth = 0.0f;
    private float m_nameHight = 0.0f;
    /// <summary>
    /// "num" text of the partner reward line. setSelect rewrites it with the m_NumDes entry for the
    /// chosen option.
    /// </summary>
    private UIText m_xunLuoNum = null;
    /// <summary>
    /// Index 0 to 2 of the chosen option, used for m_castXunLuo, m_NumDes and the highlighted
    /// select button.
    /// </summary>
    private UIStarXunLuoType m_type = UIStarXunLuoType.UIEnergyType_1;
    /// <summary>
    /// Column index into each StarXunLuoCast's castType and castNum arrays.
    /// </summary>
    private UIEStarXunLuoVipType m_vipType = UIEStarXunLuoVipType.UIStarXunLuoVipType_1;
    internal RolePartner.PartnerItem m_xunLuoInfo = null;
    /// <summary>
    /// Countdown in seconds set by playStartKaiCaiAnimation. When it crosses zero, OnUpdate sends
    /// the land request once.
    /// </summary>
    private float m_playAnimationTime = 0.0f;
    private UIStarXunLuoCheckInfo m_checkInfo = null;
    private UIButton m_xunluoBtn = null;
    private UIButton[] m_select = new UIButton[3];
    private UIText[] m_selectTips = new UIText[3];

    internal static int[] m_EXLVipType = new int[3]{0,5,8};
    internal static uint[] m_EXLTime = new uint[3] { 4, 8, 12 };
    /// <summary>
    /// Partner-line count labels indexed by m_type: option 0 shows "x1", 1 shows "x(1-2)", 2 shows
    /// "x(2-3)".
    /// </summary>
    internal static string[] m_NumDes = new string[3] {"x1","x(1-2)","x(2-3)" };
    /// <summary>
    /// Rebuilds the whole panel for a land and partner. The list gets lines in this order: the
    /// studied type-3 tech awards, the studied type-2 tech awards, one partner line, then the
    /// exploit's merged awards. It then resets the mode to the first column and the selection to
    /// option 0, so each call starts from the same choice. If the exploit info or partner is null,
    /// it returns before clearing, and the previous content stays.
    /// </summary>
    internal void showZhanLingStarInfo(StarLandInfo landInfo, RolePartner.PartnerItem xunLuoInfo)
    {
        m_landInfo = landInfo;
        m_starExploitInfo = StarManage.getStarExploitInfoByIdx(m_landInfo.m_landid);
        if (m_starExploitInfo == null || landInfo == null || xunLuoInfo == null)
        {
            return;
        }

        // Plays the partner config's first sound, with the path built as "audio/" + name +
        // ".wav.audio".
        AudioManager.Play("audio/"+xunLuoInfo.m_Config.sounds[0]+".wav.audio", false);

        // Clearing first stops repeated calls from stacking lines onto the previous land's list.
        m_awards.Clear();

        m_xunLuoInfo = xunLuoInfo;

        string desc = "";

        m_title.SetText(StringManager.GetString("STAR_NAME_" + m_landInfo.m_landid.ToString()));

        m_name.SetText(GameCommon.GetQualityColor(xunLuoInfo.m_Config.m_uQuality) + xunLuoInfo.m_Config.m_strName);

        m_chat.SetText(StringManager.GetString("STAR_ADDXUNLUO_6"));

        // Both format arguments are the same quality-colored partner name.
        desc = string.Format(StringManager.GetString("STAR_ADDXUNLUO_7"), GameCommon.GetQualityColor(xunLuoInfo.m_Config.m_uQuality) + xunLuoInfo.m_Config.m_strName, GameCommon.GetQualityColor(xunLuoInfo.m_Config.m_uQuality) + xunLuoInfo.m_Config.m_strName);
        m_des.SetText(desc);

        m_renWu.Load(xunLuoInfo.m_Config.m_uModelID, false, 0);
        // Clicking the model reopens the partner choice for this land through reSelectWJ.
        m_renWu.m_pCallBack = reSelectWJ;

        m_tipsTitle.SetText(StringManager.GetString("STAR_ADDXUNLUO_8"));

        // With no tech data both tech passes are skipped and only the companion line and the
        // exploit rewards are listed.
        System.Collections.Generic.List<StarKeJiInfo> kejiInfo = StarManage.getStarKeJiInfoByIdx(m_landInfo.m_landid);
        if (kejiInfo == null)
        {
            kejiInfo = new System.Collections.Generic.List<StarKeJiInfo>();
        }
        for (int i = 0; i < kejiInfo.Count; i++)
        {
            // Only the first tech entry of type 3 is used. The break below leaves the loop after
            // it, whether or not it added any lines.
            if (kejiInfo[i].m_KeJiType == 3)
            {
                // Level 0 means the tech has not been studied, so it contributes nothing.
                uint currentStudyLevel = StarManage.GetKeJiLevel(kejiInfo[i].m_defineid);
                if (currentStudyLevel != 0)
                {
                    StarKeJiStudyInfo info = StarManage.GetStarKeJiStudyInfoByLevel(kejiInfo[i].m_defineid, currentStudyLevel);
                    // An empty string or "0" means this level has no award.
                    if (info != null && info.m_award.Length > 0 && info.m_award != "0")
                    {
                        // Awards are written as "type-id-count" entries separated by ';'. For
                        // example, "1-200-5;3-7-2" gives two entries, and entries with fewer than
                        // three parts are skipped. A part that is not an unsigned integer makes
                        // Convert.ToUInt32 throw, which ends the method partway through.
                        string[] arr1 = info.m_award.Split(';');
                        for (int j = 0; j < arr1.Length; j++)
                        {
                            string oneAward = arr1[j];
                            string[] arr2 = oneAward.Split('-');
                            if (arr2.Length >= 3)
                            {
                                Item.Config rewardItem1 = null;

                                UIManager.UICallBackDelegate callback = null;
                                // The delegate reads rewardItem1 when it is clicked, not when it
                                // is created, so it sees the item resolved below. Each iteration
                                // declares its own rewardItem1, so every line keeps its own item.
                                callback = delegate ()
                                {
                                    onAwardClick(rewardItem1);
                                };

                                uint rewardType = Convert.ToUInt32(arr2[0]);
                                uint rewardId = Convert.ToUInt32(arr2[1]);
                                uint rewardCount = Convert.ToUInt32(arr2[2]);
                                rewardItem1 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
                                if (rewardItem1 != null)
                                {
                                    // The count is stored on the config so onAwardClick can pass
                                    // it to the item info panel.
                                    rewardItem1.m_uCount = rewardCount;
                                    UIList.Element line1 = m_awards.AddLine(0, false, true, -1);
                                    UIText uitext1 = (UIText)line1.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
                                    if (uitext1 != null)
                                    {
                                        // Type-3 lines always show the fixed text "x(1-2)"
                                        // whatever the parsed count is, while type-2 lines below
                                        // show the real count.
                                        uitext1.SetText("x(1-2)");
                                    }
                                    UIIcon icon1 = (UIIcon)line1.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                                    if (icon1 != null)
                                    {
                                        icon1.LoadItem(rewardItem1, true);
                                        icon1.m_pCallBack = callback;
                                        uitext1 = (UIText)line1.m_Collection.GetObject("text_wupinmingzi", UIObject.UIObjectType.Text);
                                        if (uitext1 != null)
                                        {
                                            uitext1.SetText(GameCommon.GetQualityColor(rewardItem1.m_uQuality) + rewardItem1.m_strName);
                                        }
                                    }
                                    UIImage uiimage1 = (UIImage)line1.m_Collection.GetObject("common_suipian", UIObject.UIObjectType.Image);
                                    if (uiimage1 != null)
                                    {
                                        uiimage1.SetVisible(false);
                                    }
                                    UIText txt1 = (UIText)line1.m_Collection.GetObject("bidiao", UIObject.UIObjectType.Text);
                                    if(txt1 != null)
                                    {
                                        txt1.SetVisible(true);
                                        // The "bidiao" tag marks this line with the UISTARTECHAN
                                        // text. Type-2 lines use UISTARZHUCHAN, and exploit lines
                                        // hide the tag.
                                        txt1.SetText(StringManager.GetString("UISTARTECHAN"));
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            }
        }
        for (int i = 0; i < kejiInfo.Count; i++)
        {
            // Same parsing as the type-3 pass, applied to the first type-2 tech entry.
            if (kejiInfo[i].m_KeJiType == 2)
            {
                uint currentStudyLevel = StarManage.GetKeJiLevel(kejiInfo[i].m_defineid);
                if (currentStudyLevel != 0)
                {
                    StarKeJiStudyInfo info = StarManage.GetStarKeJiStudyInfoByLevel(kejiInfo[i].m_defineid, currentStudyLevel);
                    if (info != null && info.m_award.Length > 0 && info.m_award != "0")
                    {
                        string[] arr1 = info.m_award.Split(';');
                        for (int j = 0; j < arr1.Length; j++)
                        {
                            string oneAward = arr1[j];
                            string[] arr2 = oneAward.Split('-');
                            if (arr2.Length >= 3)
                            {
                                Item.Config rewardItem1 = null;
                                UIManager.UICallBackDelegate callback = null;
                                callback = delegate ()
                                {
                                    onAwardClick(rewardItem1);
                                };
                                uint rewardType = Convert.ToUInt32(arr2[0]);
                                uint rewardId = Convert.ToUInt32(arr2[1]);
                                uint rewardCount = Convert.ToUInt32(arr2[2]);
                                rewardItem1 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
                                if (rewardItem1 != null)
                                {
                                    rewardItem1.m_uCount = rewardCount;
                                    UIList.Element line1 = m_awards.AddLine(0, false, true, -1);
                                    UIText uitext1 = (UIText)line1.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
                                    if (uitext1 != null)
                                    {
                                        uitext1.SetText("x"+rewardCount);
                                    }
                                    UIIcon icon1 = (UIIcon)line1.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                                    if (icon1 != null)
                                    {
                                        icon1.LoadItem(rewardItem1, true);
                                        icon1.m_pCallBack = callback;
                                        uitext1 = (UIText)line1.m_Collection.GetObject("text_wupinmingzi", UIObject.UIObjectType.Text);
                                        if (uitext1 != null)
                                        {
                                            uitext1.SetText(GameCommon.GetQualityColor(rewardItem1.m_uQuality) + rewardItem1.m_strName);
                                        }
                                    }
                                    
                                    UIImage uiimage1 = (UIImage)line1.m_Collection.GetObject("common_suipian", UIObject.UIObjectType.Image);
                                    if (uiimage1 != null)
                                    {
                                        uiimage1.SetVisible(false);
                                    }
                                    UIText txt1 = (UIText)line1.m_Collection.GetObject("bidiao", UIObject.UIObjectType.Text);
                                    if (txt1 != null)
                                    {
                                        txt1.SetVisible(true);
                                        txt1.SetText(StringManager.GetString("UISTARZHUCHAN"));
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            }
        }

        // The partner line is always added, even when no icon config is found for it, so the list
        // has at least one element after a full call.
        UIList.Element hnline = m_awards.AddLine(0, false, true, -1);

        UIText hnuitext = (UIText)hnline.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
        if (hnuitext != null)
        {
            hnuitext.SetText("x" + 1);
            // Kept so that setSelect can replace the initial "x1" with the label for the chosen
            // option.
            m_xunLuoNum = hnuitext;
        }
        UIIcon hnicon = (UIIcon)hnline.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
        if (hnicon != null)
        {
            UIManager.UICallBackDelegate callback = null;
            Item.Config config = null;
            callback = delegate ()
            {
                onAwardClick(config);
            };

            uint rewardType = Convert.ToUInt32(xunLuoInfo.m_Config.m_uID);
            uint rewardId = Convert.ToUInt32(0);
            uint rewardCount = Convert.ToUInt32(xunLuoInfo.m_Config.m_Type);
            // The icon comes from the commodity whose target is the partner's base id, not from
            // the partner config itself.
            uint id2 = Partner.GetBasePartnerID(xunLuoInfo.m_Config.m_uID);
            config = ItemCommodity.GetCommoditySpByTarget(id2);
            if (config != null)
            {
                hnicon.LoadItem(config, true);
                hnicon.m_pCallBack = callback;

                UIText uitext1 = (UIText)hnline.m_Collection.GetObject("text_wupinmingzi", UIObject.UIObjectType.Text);
                if (uitext1 != null)
                {
                    uitext1.SetText(GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName);
                }
            }
        }

        // Merges the three exploit award strings by item m_uID, adding counts and keeping the
        // order of first appearance. For example, "1-10-5" in the up-limit awards and "1-10-3" in
        // the item awards give one entry with count 8 when both resolve to the same m_uID.
        List<Item.Config> rewardItemList = new List<Item.Config>();

        string[] upLimitAwards = m_starExploitInfo.m_upLimit_awards.Split(';');

        for (int i = 0; i < upLimitAwards.Length; i++)
        {
            string[] upLimitParts = upLimitAwards[i].Split('-');
            if (upLimitParts.Length >= 3)
            {
                uint rewardType = Convert.ToUInt32(upLimitParts[0]);
                uint rewardId = Convert.ToUInt32(upLimitParts[1]);
                uint rewardCount = Convert.ToUInt32(upLimitParts[2]);
                Item.Config rewardItem2 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
                if (rewardItem2 != null)
                {
                    bool isInThere = false;
                    for (int j = 0; j < rewardItemList.Count; j++)
                    {
                        if (rewardItemList[j].m_uID == rewardItem2.m_uID)
                        {
                            isInThere = true;
                            // A repeat adds its count to the entry already in the list instead of
                            // adding a new line.
                            rewardItemList[j].m_uCount += rewardCount;
                            break;
                        }
                    }
                    if (!isInThere)
                    {
                        rewardItem2.m_uCount = rewardCount;
                        rewardItemList.Add(rewardItem2);
                    }

                }
            }
        }

        string[] wujiangAwards = m_starExploitInfo.m_wujiang_awards.Split(';');

        for (int i = 0; i < wujiangAwards.Length; i++)
        {
            string[] wujiangParts = wujiangAwards[i].Split('-');
            if (wujiangParts.Length >= 3)
            {
                uint rewardType = Convert.ToUInt32(wujiangParts[0]);
                uint rewardId = Convert.ToUInt32(wujiangParts[1]);
                uint rewardCount = Convert.ToUInt32(wujiangParts[2]);
                Item.Config rewardItem2 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
                if (rewardItem2 != null)
                {
                    bool isInThere = false;
                    for (int j = 0; j < rewardItemList.Count; j++)
                    {
                        if (rewardItemList[j].m_uID == rewardItem2.m_uID)
                        {
                            isInThere = true;
                            rewardItemList[j].m_uCount += rewardCount;
                            break;
                        }
                    }
                    if (!isInThere)
                    {
                        rewardItem2.m_uCount = rewardCount;
                        rewardItemList.Add(rewardItem2);
                    }
                }
            }
        }

        string[] itemAwards = m_starExploitInfo.m_item_awards.Split(';');

        for (int i = 0; i < itemAwards.Length; i++)
        {
            string[] itemParts = itemAwards[i].Split('-');
            if (itemParts.Length >= 3)
            {
                uint rewardType = Convert.ToUInt32(itemParts[0]);
                uint rewardId = Convert.ToUInt32(itemParts[1]);
                uint rewardCount = Convert.ToUInt32(itemParts[2]);
                Item.Config rewardItem2 = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardId);
                // Only split positions 0 to 3 of the item awards are used, so a fifth or later
                // entry is dropped. Malformed entries still use up a position.
                if (rewardItem2 != null && i < 4)
                {
                    bool isInThere = false;
                    for (int j = 0; j < rewardItemList.Count; j++)
                    {
                        if (rewardItemList[j].m_uID == rewardItem2.m_uID)
                        {
                            isInThere = true;
                            rewardItemList[j].m_uCount += rewardCount;
                            break;
                        }
                    }
                    if (!isInThere)
                    {
                        rewardItem2.m_uCount = rewardCount;
                        rewardItemList.Add(rewardItem2);
                    }
                }
            }
        }
        // One line per merged item. Its count is written but then hidden, and its tag is hidden,
        // so these lines show only the icon and the colored name.
        for (int i = 0; i < rewardItemList.Count; i++)
        {

            UIManager.UICallBackDelegate callback = null;

            // Copied into a local variable declared inside the loop, so each click delegate holds
            // its own item rather than the last one.
            Item.Config rewardItem1 = rewardItemList[i];
            callback = delegate () {
                onAwardClick(rewardItem1);
            };



            UIList.Element line1 = m_awards.AddLine(0, false, true, -1);
            Item.Config rewardItem = rewardItemList[i];
            if (rewardItem == null)
            {
                continue;
            }
            hnicon = (UIIcon)line1.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
            if (hnicon != null)
            {
                hnicon.LoadItem(rewardItem, true);
                hnicon.m_pCallBack = callback;
            }
            hnuitext = (UIText)line1.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
            if (hnuitext != null)
            {
                hnuitext.SetText("x" + GameCommon.changeWan(rewardItem.m_uCount));
            }
            hnuitext.SetVisible(false);

            UIImage uiimage1 = (UIImage)line1.m_Collection.GetObject("common_suipian", UIObject.UIObjectType.Image);
            if (uiimage1 != null)
            {
                uiimage1.SetVisible(false);
            }
            UIText txt1 = (UIText)line1.m_Collection.GetObject("bidiao", UIObject.UIObjectType.Text);
            if (txt1 != null)
            {
                txt1.SetVisible(false);
            }
            UIText uitext1 = (UIText)line1.m_Collection.GetObject("text_wupinmingzi", UIObject.UIObjectType.Text);
            if (uitext1 != null)
            {
                uitext1.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
            }
        }
        // Run after all lines are added so that the element size read by the scroll buttons
        // includes every line.
        m_awards.AdjustSize();
        m_vipType = UIEStarXunLuoVipType.UIStarXunLuoVipType_1;
        // setVipType also calls setSelect with the current m_type. The explicit setSelect(0) then
        // resets the option to the first.
        setVipType(m_vipType);

        setSelect(0);
    }

    /// <summary>
    /// Registers the energy refresh, loads the panel layout, binds widgets by name, saves the
    /// baseline sizes and wires the callbacks. If the panel or any widget in the list below is
    /// missing, it logs and returns early, and callbacks from that point on are never assigned.
    /// </summary>
    protected override void OnCreate()
    {
        RegEvent(EventManager.EventType.EnergyChange, OnRefreshJingLi);


        m_uiPanel = UIManager.CreatePanel("ui/uistarXunLuo.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarXunLuo.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);
        m_name = (UIText)m_uiPanel.GetObject("bossName", UIObject.UIObjectType.Text);
        m_des = (UIText)m_uiPanel.GetObject("star_des", UIObject.UIObjectType.Text);
        m_chat = (UIText)m_uiPanel.GetObject("chat", UIObject.UIObjectType.Text);
        m_renWu = (UIObject3D)m_uiPanel.GetObject("renwu", UIObject.UIObjectType.Object3D);
        m_chat_backImage = (UIImage)m_uiPanel.GetObject("chat_backImge", UIObject.UIObjectType.Image);
        m_tipsTitle = (UIText)m_uiPanel.GetObject("tipsTitle", UIObject.UIObjectType.Text);
        m_awards = (UIList)m_uiPanel.GetObject("awardsList", UIObject.UIObjectType.List);
        m_keJiTxt = (UIText)m_uiPanel.GetObject("kejitxt", UIObject.UIObjectType.Text);
        m_keJi = (UIButton)m_uiPanel.GetObject("star_keji", UIObject.UIObjectType.Button);
        m_vipTipsBackImge = (UIImage)m_uiPanel.GetObject("xunluoBackImage", UIObject.UIObjectType.Image);
        m_vipTipsText = (UIText)m_uiPanel.GetObject("xunluoviptips", UIObject.UIObjectType.Text);
        m_startXunLuo = (UIButton)m_uiPanel.GetObject("xunluoBtn", UIObject.UIObjectType.Button);
        m_startXunLuoText = (UIText)m_uiPanel.GetObject("xunluoBtnTips", UIObject.UIObjectType.Text);

        m_jingli = (UIText)m_uiPanel.GetObject("jingli", UIObject.UIObjectType.Text);
        m_vipTipsBackImgeTips = (UIImage)m_uiPanel.GetObject("xunluoBackImageTips", UIObject.UIObjectType.Image);
        m_zou_awards = (UIButton)m_uiPanel.GetObject("common_zuofanye1", UIObject.UIObjectType.Button);
        m_you_awards = (UIButton)m_uiPanel.GetObject("common_youfanye1", UIObject.UIObjectType.Button);

        m_xunluoBtn = (UIButton)m_uiPanel.GetObject("xunluoBtnVip", UIObject.UIObjectType.Button);

        if (m_closeUi == null
            || m_title == null
            || m_name == null
            || m_des == null
            || m_chat == null
            || m_renWu == null
            || m_chat_backImage == null
            || m_tipsTitle == null
            || m_awards == null
            || m_castJingLi == null
            || m_vipTipsBackImge == null
            || m_vipTipsText == null
            || m_startXunLuoText == null
            || m_startXunLuo == null
            || m_jinglibackimage == null
            || m_jingli == null
            || m_vipTipsBackImgeTips == null
            || m_zou_awards == null
            || m_you_awards == null 
            )
        {
            Debug.Log("ui/uistarXunLuo.xml is error");
            return;
        }
        // Must be read before the first pulse step changes these sizes. Otherwise fangDaSuoXiao
        // would scale sizes that were already scaled.
        m_width = m_chat_backImage.m_fWidth;
        m_hight = m_chat_backImage.m_fHeight;
        m_ChatWidth = m_chat.m_fWidth;
        m_ChatHight = m_chat.m_fHeight;
        m_nameHight = m_name.m_fHeight;
        m_nameWidth = m_name.m_fWidth;
        m_closeUi.m_pCallBack = OnClickClose;



        m_vipTipsBackImge.m_pCallBack = onVipTipsClick;
        m_vipTipsBackImgeTips.m_pCallBack = onVipTipsClick;
        m_startXunLuo.m_pCallBack = startXunLuoOnClick;
        m_startXunLuoText.SetText(StringManager.GetString("STARTXUNLUO"));
        m_xunluoBtn.m_pCallBack = onVipTipsClick;

        m_keJi.m_pCallBack = OnKeJiClick;
        m_you_awards.m_pCallBack = awardsYouClick;
        m_zou_awards.m_pCallBack = awardsZouClick;

        // Energy is shown against a fixed maximum of 30. OnRefreshJingLi rebuilds the same text
        // when energy changes.
        m_jingli.SetText(StringManager.GetString("ENERGY") + ": " + RoleInfo.m_uEnergy + "/" + 30);

        string str = "";
        for (int i = 0; i < 3; i++)
        {
            // Copies the loop index because a C# for-loop variable is shared across iterations.
            // Without the copy, every select delegate would see the final value 3.
            int idx = i;
            str = "select_" + idx.ToString();
            m_select[idx] = (UIButton)m_uiPanel.GetObject(str, UIObject.UIObjectType.Button);
            str = "selectTips_" + idx.ToString();
            m_selectTips[idx] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
            str = "jinglibackimage" + idx.ToString();
            m_jinglibackimage[idx] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            str = "castjingli" + idx.ToString();
            m_castJingLi[idx] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);

            // A missing button or tip stops binding at this index, so later options stay unbound.
            if (m_select[idx] == null
            || m_selectTips[idx] == null
            )
            {
                Debug.Log("ui/uistarXunLuo.xml is error");
                return;
            }
            m_selectTips[idx].SetText(StringManager.GetString("STAR_XUNLUOTIPS_" + idx.ToString()));

           
            m_select[idx].m_pCallBack = delegate ()
            {
                setSelect(idx);
            };
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Pulses every frame. The timer only counts down while positive, so one arming sends exactly
    /// one request, and only when check info was supplied.
    /// </summary>
    internal override void OnUpdate()
    {
        fangDaSuoXiao();
        if (m_playAnimationTime > 0)
        {
            m_playAnimationTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_playAnimationTime <= 0.0f)
            {
                if (m_checkInfo != null)
                {
                    uint landLid = m_checkInfo.m_landid;
                    string partGuid = RoleInfo.m_strGuid;
                    // The request uses the checked land id together with the player's own guid.
                    StarManage.getStarJdxlLand(landLid, partGuid);
                }
            }
        }
    }

    /// <summary>
    /// Shows UIStarAddKaiCai's content again if that panel already exists, then closes this panel.
    /// </summary>
    private void OnClickClose()
    {
        if (IGameUI<UIStarAddKaiCai>.Instance(false) != null)
        {
            IGameUI<UIStarAddKaiCai>.Instance(false).setAllVisible(true);
        }
        IGameUI<UIStarXunLuo>.Close(false);
    }

    private void OnRefreshJingLi()
    {
        m_jingli.SetText(StringManager.GetString("ENERGY") + ": " + RoleInfo.m_uEnergy + "/" + 30);
    }

    /// <summary>
    /// Opens the item info panel with the count stored on the config. A null item, such as a
    /// partner line with no commodity, is ignored.
    /// </summary>
    void onAwardClick(Item.Config rewardItem)
    {
        if (rewardItem != null)
        {
            IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, (int)rewardItem.m_uCount);
        }
    }

    /// <summary>
    /// Advances the pulse by one 0.005 step every 0.075 s. m_scale falls from 0.1 to 0 and then
    /// rises back, which is 20 steps each way, so a full cycle takes about 3 s. Subtracting 0.075
    /// keeps leftover time, but a long frame still makes only one step.
    /// </summary>
    private void fangDaSuoXiao()
    {
        m_runTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_runTime < 0.075)
        {
            return;
        }
        m_runTime -= 0.075f;
        // Switches direction at the ends. From 0.1 it starts falling, and once it reaches 0 or
        // below it starts rising.
        if (m_scale >= 0.1)
        {
            m_isBIgOrSmall = false;
        }
        else if (m_scale <= 0.0f)
        {
            m_isBIgOrSmall = true;
        }
        if (m_isBIgOrSmall)
        {
            m_scale += 0.005f;
        }
        else
        {
            m_scale -= 0.005f;
        }
        float scale = 1 - m_scale;

        // The bubble stays anchored at its top-left corner while its right and bottom edges move
        // with the scale.
        UIRect rect = new UIRect();
        rect.m_fLeft = m_chat_backImage.m_Rect.m_fLeft;
        rect.m_fTop = m_chat_backImage.m_Rect.m_fTop;
        rect.m_fBottom = m_chat_backImage.m_Rect.m_fTop + scale * m_hight;
        rect.m_fRight = m_chat_backImage.m_Rect.m_fLeft + scale * m_width;
        m_chat_backImage.m_Rect.SetRect(rect);

        m_chat.m_fWidth = scale * m_ChatWidth;
        m_chat.m_fHeight = scale * m_ChatHight;
        m_chat.SetFontScale(scale);

        m_name.m_fWidth = scale * m_nameWidth;
        m_name.m_fHeight = scale * m_nameHight;
        m_name.SetFontScale(scale);

        // Queues a mesh rebuild for the panel so the new sizes and font scales are drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Selects option idx (0 to 2) and updates the partner line's label. Every option's cost icon
    /// and amount is redrawn from the current mode's column, so the display also stays right after
    /// the mode changes. Only the selected button is put in state 1.
    /// </summary>
    private void setSelect(int idx)
    {
        m_type = (UIStarXunLuoType)idx;

        m_xunLuoNum.SetText(m_NumDes[idx]);

        for (int i = 0; i < 3; i++)
        {
            StarXunLuoCast info = StarManage.m_castXunLuo[i];
            uint selectCastType = info.castType[(int)m_vipType];
            uint selectCastCount = info.castNum[(int)m_vipType];

            // Cost type 8 is paid in energy and uses the "jingli" icon. Any other type uses
            // "zuanshi" and is checked against diamonds when starting.
            if (selectCastType == 8)
            {
                m_jinglibackimage[i].Load("jingli", false);
            }
            else
            {
                m_jinglibackimage[i].Load("zuanshi", false);
            }
            m_castJingLi[i].SetText("X" + selectCastCount);


        }

        for (int i = 0; i < 3; i++)
        {
            if (i == idx)
            {
                m_select[i].SetState(1);
            }
            else
            {
                m_select[i].SetState(0);
            }
        }
    }

    private void onVipTipsClick()
    {
        // Opens the mode panel with the current mode as its starting value.
        IGameUI<UIStarXunLuoVipType>.Instance(true).showVipType(m_vipType);
    }

    /// <summary>
    /// Stores the mode and shows its tip text, then calls setSelect so the cost displays use the
    /// new column while the chosen option stays the same.
    /// </summary>
    internal void setVipType(UIEStarXunLuoVipType vipType)
    {
        m_vipType = vipType;
        switch (vipType)
        {
            case UIEStarXunLuoVipType.UIStarXunLuoVipType_1:
                m_vipTipsText.SetText(StringManager.GetString("STAR_VIPXUNLUOTIPS_0"));
                break;
            case UIEStarXunLuoVipType.UIStarXunLuoVipType_2:
                m_vipTipsText.SetText(StringManager.GetString("STAR_VIPXUNLUOTIPS_1"));
                break;
            case UIEStarXunLuoVipType.UIStarXunLuoVipType_3:
                m_vipTipsText.SetText(StringManager.GetString("STAR_VIPXUNLUOTIPS_2"));
                break;
        }

        setSelect((int)m_type);
    }

    /// <summary>
    /// Checks the cost of the chosen option in the current mode, then hands the run data to
    /// UIStarToXunLuoStart. This method does not deduct anything itself.
    /// </summary>
    private void startXunLuoOnClick()
    {

        // Completes the guide step when this panel is the current guide target. This happens
        // before the cost check, so it runs even if starting fails.
        if (GuideManager.IsCurrentGuide("kaicai04"))
        {
            GuideManager.CompleteGuide(48);
            GuideManager.StartGuideList(0);
        }

        StarXunLuoCast info = StarManage.m_castXunLuo[(int)m_type];

        if (info == null)
        {
            return;
        }

        uint selectCastType = info.castType[(int)m_vipType];
        uint selectCastCount = info.castNum[(int)m_vipType];
        uint needCount = selectCastCount;
        if (selectCastType == 8)
        {
            uint hasCountEnergy = RoleInfo.m_uEnergy;
            // For example, a cost of 10 with 6 energy opens the energy purchase panel and stops
            // here.
            if (hasCountEnergy < needCount)
            {
                IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
                return;
            }
        }
        else
        {
            uint hasCountZuanshi = RoleInfo.m_uDiamond;
            // When diamonds are short, the charge box is shown instead of starting.
            if (hasCountZuanshi < needCount)
            {
                PayManager.ShowChargeBox();
                return;
            }
        }


        IGameUI<UIStarToXunLuoStart>.Instance(true).setNeedData(m_landInfo, m_starExploitInfo, m_type, m_vipType, m_xunLuoInfo.uuid);

    }

    private void reSelectWJ()
    {
        IGameUI<UIStarAddXunLuo>.Instance(true).showAddXunLuoInfo(m_landInfo);
    }

    /// <summary>
    /// Stores the result info and arms a 0.1 s delay. OnUpdate sends the land request when the
    /// delay ends.
    /// </summary>
    internal void playStartKaiCaiAnimation(UIStarXunLuoCheckInfo info)
    {
        m_checkInfo = info;
        m_playAnimationTime = 0.1f;
    }

    /// <summary>
    /// Scrolls forward by one element height, snapping to the next element boundary and clamping at
    /// the last full view. For example, with 5 elements and a total size of 500, the step is 100. A
    /// slider at 130 moves to 200. A slider already at 200 would move to 300, but with 300 visible
    /// the limit is 500 - 300 = 200, so it stays at 200.
    /// </summary>
    private void awardsZouClick()
    {


        int hasShowNum = (int)m_awards.m_fListSize;
        int hasSliderNum = (int)m_awards.m_Scroll.m_fSlider;

        // Integer step height. It assumes all elements are the same size, dividing the total
        // element size evenly by the line count.
        int eachLineHigh = (int)(m_awards.m_fElementSize / m_awards.m_ListElement.Count);
        int leftHigh = hasSliderNum % eachLineHigh;

        if (leftHigh > 0)
        {
            int willSliderHigh = hasSliderNum + eachLineHigh - leftHigh;
            if (willSliderHigh > m_awards.m_fElementSize - hasShowNum)
            {
                m_awards.m_Scroll.SetSlider(m_awards.m_fElementSize - hasShowNum, 0.2f, false);
            }
            else
            {
                m_awards.m_Scroll.SetSlider(willSliderHigh, 0.2f, false);
            }
        }
        else
        {
            int willSliderHigh = hasSliderNum + eachLineHigh;
            if (willSliderHigh > m_awards.m_fElementSize - hasShowNum)
            {
                m_awards.m_Scroll.SetSlider(m_awards.m_fElementSize - hasShowNum, 0.2f, false);
            }
            else
            {
                m_awards.m_Scroll.SetSlider(willSliderHigh, 0.2f, false);
            }
        }
        
    }

    /// <summary>
    /// Scrolls back one element height. If the slider is partway into an element, it snaps back to
    /// that element's start (130 goes to 100); otherwise it moves back a full element (100 goes to
    /// 0). It never goes below 0.
    /// </summary>
    private void awardsYouClick()
    {


        
        int hasShowNum = (int)m_awards.m_fListSize;
        int hasSliderNum = (int)m_awards.m_Scroll.m_fSlider;

        int eachLineHigh = (int)(m_awards.m_fElementSize / m_awards.m_ListElement.Count);
        int leftHigh = hasSliderNum % eachLineHigh;

        if (leftHigh > 0)
        {
            int willSliderHigh = hasSliderNum - leftHigh;
            if (willSliderHigh <0)
            {
                m_awards.m_Scroll.SetSlider(0.0f, 0.2f, false);
            }
            else
            {
                m_awards.m_Scroll.SetSlider(willSliderHigh, 0.2f, false);
            }
        }
        else
        {
            int willSliderHigh = hasSliderNum - eachLineHigh;
            if (willSliderHigh < 0)
            {
                m_awards.m_Scroll.SetSlider(0.0f, 0.2f, false);
            }
            else
            {
                m_awards.m_Scroll.SetSlider(willSliderHigh, 0.2f, false);
            }
        }
        
        
    }

    /// <summary>
    /// Opens the tech panel for the land currently shown.
    /// </summary>
    private void OnKeJiClick()
    {
        IGameUI<UIStarKeJi>.Instance(true).ShowKeJiInfo(m_landInfo);
    }
}
