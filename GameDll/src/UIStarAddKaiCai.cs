/*
 * Builds a territory detail panel in two steps. OnCreate loads the layout, wires the close,
 * add-hero and tech buttons, shows energy and combat power, and hides the star main view until
 * OnDestroy. A caller then passes a land to showAddXunLuoInfo, which stores it, looks up its
 * exploit data and fills one reward list in a fixed order: starting-hero tech rewards, specialty
 * tech rewards, up to five hero rewards and up to four item rewards. The stored land is shared
 * state: the redraw, the tech button and the add-hero button all read it. The add-hero button
 * filters the player's partners only to decide whether the picker is worth opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Territory detail screen. It shows starting-hero and specialty tech rewards, hero and item
/// rewards, energy and power, and opens the hero picker.
/// </summary>
class UIStarAddKaiCai : IGameUI<UIStarAddKaiCai>
{
    private int m_idx;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistaraddkaicai.xml");

        // If the layout fails to load, OnCreate logs and returns before any control is looked up
        // or any callback is set, so every field keeps its null default.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistaraddkaicai.xml is error");
            return;
        }

        // Each control is fetched by its name in ui/uistaraddkaicai.xml and cast to the type
        // passed in, so a renamed layout object leaves its field null.
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);
        m_des = (UIText)m_uiPanel.GetObject("star_des", UIObject.UIObjectType.Text);
        m_addXunLuo = (UIButton)m_uiPanel.GetObject("star_addkaicai", UIObject.UIObjectType.Button);
        m_keJiTxt = (UIText)m_uiPanel.GetObject("kejitxt", UIObject.UIObjectType.Text);
        m_awards = (UIList)m_uiPanel.GetObject("awardsList", UIObject.UIObjectType.List);
        m_zhanDouLi = (UIText)m_uiPanel.GetObject("zhandoiuli", UIObject.UIObjectType.Text);
        m_jingLiTips = (UIText)m_uiPanel.GetObject("jingli", UIObject.UIObjectType.Text);
        m_mingJiangTips = (UIText)m_uiPanel.GetObject("mingjiangtips", UIObject.UIObjectType.Text);
        m_keJi = (UIButton)m_uiPanel.GetObject("star_keji", UIObject.UIObjectType.Button);
        // m_keJi, m_keJiTxt, m_zhanDouLi, m_jingLiTips and m_mingJiangTips are not null-checked
        // here but are used unconditionally below and in setAllVisible.
        if (m_closeUi == null || m_title == null || m_des == null || m_addXunLuo == null || m_awards == null)
        {
            Debug.Log("ui/uistaraddkaicai.xml is error");
            return;
        }
        // Callbacks are set only after the required controls have passed the check above.
        m_closeUi.m_pCallBack = OnClickClose;
        m_addXunLuo.m_pCallBack = onAddXunLuoClick;
        m_keJi.m_pCallBack = OnKeJiClick;

        // Energy is shown against a fixed cap of 30, for example "12/30".
        m_jingLiTips.SetText(RoleInfo.m_uEnergy + "/" + 30);
        // The label is tinted and "#C" ends the colour run, so the value from changeWan that
        // follows is written in the default colour.
        m_zhanDouLi.SetText("#cff9c01" + StringManager.GetString("ARENA_POWER") + ":#C "+ GameCommon.changeWan(RoleInfo.m_uFight, 100));
        // The star main view is hidden while this screen exists, and OnDestroy shows it again.
        // These two calls must stay paired.
        StarManage.showOrHideStarMain(false);
    }
    protected override void OnDestroy()
    {
        StarManage.showOrHideStarMain(true);
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        return;
    }
    void OnClickClose()
    {
        Close();
    }
    internal void showAddXunLuoInfo(StarLandInfo landInfo)
    {
        // The land is stored before the exploit lookup, so the tech and add-hero buttons use this
        // land even when the lookup fails and nothing is redrawn.
        m_landInfo = landInfo;
        // m_landInfo is dereferenced before the landInfo null check, so a null argument throws
        // here.
        m_starExploitInfo = StarManage.getStarExploitInfoByIdx(m_landInfo.m_landid);
        // On this early return the reward list keeps whatever an earlier call drew, because only
        // showStarUiInfo clears it.
        if (m_starExploitInfo == null || landInfo == null)
        {
            return;
        }
        // showStarUiInfo reads m_landInfo and m_starExploitInfo, so it can only redraw after this
        // method has set both.
        showStarUiInfo();
    }
    internal void showStarUiInfo()
    {
        // The list is cleared first so that calling this again does not stack rows.
        m_awards.Clear();

        // The title key is built from the land id; for example, land 7 reads the string
        // "STAR_NAME_7".
        m_title.SetText(StringManager.GetString("STAR_NAME_" + m_landInfo.m_landid));
        m_des.SetText(StringManager.GetString("STAR_ADDXUNLUO_0"));

        string awardTips = "";
        // The land name, read with the same key as the title, is the only argument passed to the
        // STAR_ADDXUNLUO_1 format string.
        awardTips = string.Format(StringManager.GetString("STAR_ADDXUNLUO_1"), StringManager.GetString("STAR_NAME_" + m_landInfo.m_landid));
        m_mingJiangTips.SetText(awardTips);

        // The tech list for this land supplies both the type 3 and the type 2 rewards below.
        List<StarKeJiInfo> starKeJiInfoList = StarManage.getStarKeJiInfoByIdx(m_landInfo.m_landid);
        // With no tech list for the land, only the hero and item rewards below are listed.
        if (starKeJiInfoList == null)
        {
            starKeJiInfoList = new List<StarKeJiInfo>();
        }
         //起始武将
        for (int i = 0; i < starKeJiInfoList.Count; i++)
        {
            // Only the first tech of type 3 is used. The break after it stops the search even when
            // its level is 0 or it grants no reward.
            if (starKeJiInfoList[i].m_KeJiType == 3)
            {
                uint keJiLevel  = StarManage.GetKeJiLevel(starKeJiInfoList[i].m_defineid);
                if (keJiLevel == 0)
                {
                    break;
                }
                // Rewards are read from the study entry for the level the tech has reached, not
                // from the first level.
                StarKeJiStudyInfo starKeJiStudyInfo = StarManage.GetStarKeJiStudyInfoByLevel(starKeJiInfoList[i].m_defineid,keJiLevel);
                // An empty reward string and the literal "0" both mean no reward, and no rows are
                // added for either.
                if (starKeJiStudyInfo != null && starKeJiStudyInfo.m_award.Length > 0 && starKeJiStudyInfo.m_award != "0")
                {
                    // Rewards are formatted as "type-baseId-count;...". Entries with fewer than
                    // three parts are skipped. Non-numeric parts throw in Convert.ToUInt32.
                    string[] qiShiRewards = starKeJiStudyInfo.m_award.Split(';');
                    for (int j = 0; j < qiShiRewards.Length; j++)
                    {
                        // For example, "2-1001-5;3-2002-1" gives two entries, and the first splits
                        // into type 2, base ID 1001 and count 5.
                        string[] qiShiAward = qiShiRewards[j].Split('-');
                        if (qiShiAward.Length < 3)
                        {
                            continue;
                        }

                        // Position 0 holds the reward type, position 1 the base ID and position 2
                        // the count, whatever order they are read in.
                        uint rewardBaseId = System.Convert.ToUInt32(qiShiAward[1]);
                        uint rewardcount = System.Convert.ToUInt32(qiShiAward[2]);
                        uint awardType = System.Convert.ToUInt32(qiShiAward[0]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)awardType, rewardBaseId);
                   
                        if (rewardItem != null)
                        {
                            // This sets the count on the config object returned by GetRewardItem,
                            // which the icon and the click callback then use.
                            rewardItem.m_uCount = rewardcount;

                            // Each reward gets its own line built from template 0 of the list.
                            UIList.Element UITeams = m_awards.AddLine(0, false, true);
                            UIIcon icon = (UIIcon)UITeams.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                            if (icon != null)
                            {
                                icon.LoadItem(rewardItem,true);
                                // rewardItem is declared inside the loop, so each lambda captures
                                // its own reward and a click shows that reward, not the last one
                                // parsed.
                                icon.m_pCallBack = () =>
                                {
                                    awardsOnClick(rewardItem);
                                };
                                UIText iconNameTxt = (UIText)UITeams.m_Collection.GetObject("iconname", UIObject.UIObjectType.Text);
                                if (iconNameTxt != null)
                                {
                                    iconNameTxt.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                                }

                                UIText bidiaoTxt = (UIText)UITeams.m_Collection.GetObject("bidiao", UIObject.UIObjectType.Text);
                                if (bidiaoTxt != null)
                                {
                                    // The tag text is set only on tech rewards; hero and item rows
                                    // leave the "bidiao" object as the template has it.
                                    bidiaoTxt.SetVisible(true);
                                    bidiaoTxt.SetText(StringManager.GetString("UISTARTECHAN"));
                                }
                            }
                        }
                    }
                }
                break;
            }

        }
        //特产
        for (int i = 0; i < starKeJiInfoList.Count; i++)
        {
            // Same parsing as the type 3 block, but for the first tech of type 2, labelled with a
            // different tag string.
            if (starKeJiInfoList[i].m_KeJiType == 2)
            {
                uint keJiLevel = StarManage.GetKeJiLevel(starKeJiInfoList[i].m_defineid);
                if (keJiLevel == 0)
                {
                    // As in the type 3 search, a level of 0 ends the search for type 2 without
                    // looking at later techs.
                    break;
                }
                StarKeJiStudyInfo starKeJiStudyInfo = StarManage.GetStarKeJiStudyInfoByLevel(starKeJiInfoList[i].m_defineid,keJiLevel);
                if (starKeJiStudyInfo != null && starKeJiStudyInfo.m_award.Length > 0 && starKeJiStudyInfo.m_award != "0")
                {
                    string[] qiShiRewards = starKeJiStudyInfo.m_award.Split(';');
                    for (int j = 0; j < qiShiRewards.Length; j++)
                    {
                        string[] qiShiAward = qiShiRewards[j].Split('-');
                        if (qiShiAward.Length < 3)
                        {
                            continue;
                        }

                        uint rewardBaseId = System.Convert.ToUInt32(qiShiAward[1]);
                        uint rewardcount = System.Convert.ToUInt32(qiShiAward[2]);
                        uint awardType = System.Convert.ToUInt32(qiShiAward[0]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)awardType, rewardBaseId);
                        if (rewardItem != null)
                        {
                            rewardItem.m_uCount = rewardcount;

                            UIList.Element UITeams = m_awards.AddLine(0, false, true);
                            UIIcon icon = (UIIcon)UITeams.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                            if (icon != null)
                            {

                                icon.LoadItem(rewardItem,true);
                                icon.m_pCallBack = () =>
                                {
                                    awardsOnClick(rewardItem);
                                };
                                UIText iconNameTxt = (UIText)UITeams.m_Collection.GetObject("iconname", UIObject.UIObjectType.Text);
                                if (iconNameTxt != null)
                                {
                                    iconNameTxt.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                                }

                                UIText bidiaoTxt = (UIText)UITeams.m_Collection.GetObject("bidiao", UIObject.UIObjectType.Text);
                                if (bidiaoTxt != null)
                                {
                                    bidiaoTxt.SetVisible(true);
                                    bidiaoTxt.SetText(StringManager.GetString("UISTARZHUCHAN"));
                                }                               
                            }
                        }
                    }
                }
                // The search ends after the first type 2 tech even when none of its rewards
                // resolved to an item.
                break;
            }

        }

        //武将列表奖励
        string[] wuJiangRewards = m_starExploitInfo.m_wujiang_awards.Split(';');
        // At most the first 5 hero rewards are shown. The i < 5 check below is always true inside
        // this loop.
        for (int i = 0; i < 5; i++)
        {
            // An empty hero reward string still splits into one empty entry, which has fewer than
            // three parts and is skipped, so no hero rows are added.
            if (i < wuJiangRewards.Length)
            {
                string[] wuJiangReward = wuJiangRewards[i].Split('-');
                if (wuJiangReward.Length < 3)
                {
                    // A skipped entry still uses one of the five places; for example, if the
                    // second entry is malformed, at most four hero rows appear.
                    continue;
                }

                uint awardType = System.Convert.ToUInt32(wuJiangReward[0]);
                uint rewardBaseId = System.Convert.ToUInt32(wuJiangReward[1]);
                uint rewardcount = System.Convert.ToUInt32(wuJiangReward[2]);
                // Unlike the tech rewards, no count from the entry is applied to the config here.
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)awardType, rewardBaseId);
                if (rewardItem != null && i < 5)
                {
                    UIList.Element UITeams = m_awards.AddLine(0, false, true);
                    string name = "icon";
                    UIIcon icon = (UIIcon)UITeams.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                    if (icon != null)
                    {
                        icon.LoadItem(rewardItem,true);
                        icon.m_pCallBack = () =>
                        {
                            awardsOnClick(rewardItem);
                        };
                    }

                    // The name is set even when the icon object is missing, because this lookup
                    // does not sit inside the icon check.
                    name = "iconname";
                    UIText iconNameTxt = (UIText)UITeams.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
                    if (iconNameTxt != null)
                    {
                        iconNameTxt.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                    }
                }
            }
        }

        //道具列表奖励
        string[] itemRewards = m_starExploitInfo.m_item_awards.Split(';');
        // At most the first 4 item rewards are shown. The i < 4 check below is always true.
        for (int i = 0; i < 4; i++)
        {
            if (i < itemRewards.Length)
            {
                // Item rewards follow the same "type-baseId-count" format as hero rewards, and a
                // malformed entry likewise uses up one of the four places.
                string[] itemReward = itemRewards[i].Split('-');
                if (itemReward.Length < 3)
                {
                    continue;
                }

                uint awardType = System.Convert.ToUInt32(itemReward[0]);
                uint rewardBaseId = System.Convert.ToUInt32(itemReward[1]);
                uint rewardcount = System.Convert.ToUInt32(itemReward[2]);
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)awardType, rewardBaseId);
                if (rewardItem != null && i < 4)
                {
                    UIList.Element UITeams = m_awards.AddLine(0, false, true);
                    string name = "icon";
                    UIIcon icon = (UIIcon)UITeams.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                    if (icon != null)
                    {
                        icon.LoadItem(rewardItem,true);
                        icon.m_pCallBack = () =>
                        {
                            awardsOnClick(rewardItem);
                        };
                    }

                    name = "iconname";
                    UIText iconNameTxt = (UIText)UITeams.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
                    // The name gets the quality colour prefix for the item's quality, followed by
                    // the plain item name.
                    if (iconNameTxt != null)
                    {
                        iconNameTxt.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                    }
                }
            }
        }
        // The size is recalculated once, after all four reward groups are added.
        m_awards.AdjustSize();
    }

    void OnKeJiClick()
    {
        // The tech screen gets the land from the last showAddXunLuoInfo call; before any call it
        // is still null.
        IGameUI<UIStarKeJi>.Instance().ShowKeJiInfo(m_landInfo);
    }

    void onAddXunLuoClick()
    {
        // Same filter as UIStarAddXunLuo.showAddXunLuoInfo, repeated here so an empty result shows
        // a tip instead of opening an empty picker. Both filters must stay in step.
        List<RolePartner.PartnerItem> filterPartnerItemList = new List<RolePartner.PartnerItem>();
        // Each partner is checked in list order, and any base hero ID appears at most once in the
        // result.
        for (int i = 0; i < RolePartner.m_ListPartners.Count; i++)
        {
            // Heroes whose config position is "first" are excluded.
            if (RolePartner.m_ListPartners[i].m_Config.m_strPos == "first")
            {
                continue;
            }

            //判断哪个武将已经添加到探索列表中
            uint partnerBaseId = Partner.GetBasePartnerID(RolePartner.m_ListPartners[i].m_Config.m_uID);
            bool isAdd = true;
            // A partner whose base ID matches any entry in m_StarPartnerlist is already on an
            // exploration and is skipped.
            for (int j = 0; j < RolePartner.m_StarPartnerlist.Count; j++)
            {
                uint partnerinStarId = Partner.GetBasePartnerID(RolePartner.m_StarPartnerlist[j]);
                if (partnerBaseId == partnerinStarId)
                {
                    isAdd = false;
                    break;
                }
            }
            if (isAdd == false)
            {
                continue;
            }
            //是否是同种武将  稀有度与等級最高
            isAdd = true;
            // A copy is dropped if a later copy has higher quality, or equal quality and higher
            // tplevel.
            for (int j = i + 1; j < RolePartner.m_ListPartners.Count; j++)
            {
                uint tempPartnerBaseId = Partner.GetBasePartnerID(RolePartner.m_ListPartners[j].m_Config.m_uID);
                if (partnerBaseId == tempPartnerBaseId)
                {
                    if (RolePartner.m_ListPartners[i].m_Config.m_uQuality < RolePartner.m_ListPartners[j].m_Config.m_uQuality)
                    {
                        isAdd = false;
                        break;
                    }
                    else if (RolePartner.m_ListPartners[i].m_Config.m_uQuality == RolePartner.m_ListPartners[j].m_Config.m_uQuality)
                    {
                        if (RolePartner.m_ListPartners[i].tplevel < RolePartner.m_ListPartners[j].tplevel)
                        {
                            isAdd = false;
                            break;
                        }
                    }
                }
            }
            if (isAdd)
            {
                // Ties on quality and level are removed here, keeping the first copy added.
                for (int j = 0; j < filterPartnerItemList.Count; j++)
                {
                    // This check also covers a better copy that comes earlier. For example,
                    // quality 5 at index 0 is added first, so quality 3 at index 1, which has no
                    // later rival, is dropped here.
                    uint tempPartnerBaseId = Partner.GetBasePartnerID(filterPartnerItemList[j].m_Config.m_uID);
                    if (partnerBaseId == tempPartnerBaseId)
                    {
                        isAdd = false;
                        break;
                    }
                }
            }
            if (isAdd)
            {
                // Only the size of this list is used; the picker gets the land, not this list.
                filterPartnerItemList.Add(RolePartner.m_ListPartners[i]);
            }
        }

        // The tip shows for 2 seconds and the picker is not opened.
        if (filterPartnerItemList.Count < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("STAR_TIPS_1"), 2f, false);
            return;
        }

        // The picker is opened for the stored land and does its own partner filtering.
        IGameUI<UIStarAddXunLuo>.Instance().showAddXunLuoInfo(m_landInfo);
    }

    void awardsOnClick(Item.Config config)
    {
        // For tech rewards the config carries the count written during parsing, so the info layer
        // sees that count.
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(config);
    }

    /// <summary>
    /// 控制界面显示隐藏
    /// </summary>
    /// <param name="visible">true显示  false隐藏</param>
    internal void setAllVisible(bool visible)
    {
        // The title and close button are not touched here, so they stay visible when the rest of
        // the content is hidden.
        m_awards.SetVisible(visible);
        m_des.SetVisible(visible);
        m_addXunLuo.SetVisible(visible);
        m_keJiTxt.SetVisible(visible);
        m_keJi.SetVisible(visible);
        m_zhanDouLi.SetVisible(visible);
        m_jingLiTips.SetVisible(visible);
        m_mingJiangTips.SetVisible(visible);
        // These optional decorations are looked up on each call and skipped if absent.
        UIText taoZhanTxt = (UIText)m_uiPanel.GetObject("tiaozhantext", UIObject.UIObjectType.Text);
        if (taoZhanTxt != null)
        {
            taoZhanTxt.SetVisible(visible);
        }
        // One local is reused for each optional image, and each lookup replaces the previous
        // result before its null check.
        UIImage dibgImg = (UIImage)m_uiPanel.GetObject("ui_star_zhongdi", UIObject.UIObjectType.Image);
        if (dibgImg != null)
        {
            dibgImg.SetVisible(visible);
        }
        dibgImg = (UIImage)m_uiPanel.GetObject("ui_star_zuojiantou", UIObject.UIObjectType.Image);
        if (dibgImg != null)
        {
            dibgImg.SetVisible(visible);
        }
        dibgImg = (UIImage)m_uiPanel.GetObject("ui_star_youjiantou", UIObject.UIObjectType.Image);
        if (dibgImg != null)
        {
            dibgImg.SetVisible(visible);
        }
        dibgImg = (UIImage)m_uiPanel.GetObject("usgz_daojubeijing0", UIObject.UIObjectType.Image);
        if (dibgImg != null)
        {
            dibgImg.SetVisible(visible);
        }
        dibgImg = (UIImage)m_uiPanel.GetObject("usgz_daojubeijing1", UIObject.UIObjectType.Image);
        if (dibgImg != null)
        {
            dibgImg.SetVisible(visible);
        }
        dibgImg = (UIImage)m_uiPanel.GetObject("usgz_daojubeijing2", UIObject.UIObjectType.Image);
        if (dibgImg != null)
        {
            dibgImg.SetVisible(visible);
        }
    }

    /// <summary>
    /// The panel is created in OnCreate and destroyed in OnDestroy, and every control field below
    /// is looked up from it.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    private UIText m_des = null;
    private UIButton m_addXunLuo = null;
    private UIButton m_keJi = null;
    private UIText m_keJiTxt = null;
    /// <summary>
    /// One list holds the rows of all four reward groups, in the order showStarUiInfo adds them.
    /// </summary>
    private UIList m_awards = null;
    private UIText m_zhanDouLi = null;
    private UIText m_jingLiTips = null;
    private UIText m_mingJiangTips = null;
    /// <summary>
    /// Set by showAddXunLuoInfo and read by showStarUiInfo, OnKeJiClick and onAddXunLuoClick.
    /// </summary>
    private StarLandInfo m_landInfo = null;
    /// <summary>
    /// Supplies the hero and item reward strings; it is looked up from the land id in
    /// showAddXunLuoInfo.
    /// </summary>
    private StarExploitInfo m_starExploitInfo = null;
}
