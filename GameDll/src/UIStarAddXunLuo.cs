/*
 * Shows a pop-up list of partners the player can pick for a star land, four per list row, and
 * passes the chosen partner to the UIStarXunLuo view. OnCreate loads the panel and binds the close
 * button, the list and the tip text. showAddXunLuoInfo stores the land and filters
 * RolePartner.m_ListPartners down to at most one entry per base partner ID. It then sorts those
 * entries and fills the rows. Clicking a cell's background or icon calls onSelectClick, which
 * forwards m_landInfo and the partner, hides UIStarAddKaiCai if an instance exists, closes this
 * panel and may start the next guide step. showAddXunLuoInfo relies on the widgets bound in
 * OnCreate, so it has to run after OnCreate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIStarAddXunLuo : IGameUI<UIStarAddXunLuo>
{
    /// <summary>
    /// Loads the panel and looks up its widgets by name. If the panel or any widget is missing, it
    /// logs and returns before the close callback is set, so the close button stays unbound.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistarAddXunLuolist.xml");

        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarAddXunLuolist.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_addXunLuoList = (UIList)m_uiPanel.GetObject("chooseHeroList", UIObject.UIObjectType.List);
        m_tips = (UIText)m_uiPanel.GetObject("no_wujiang", UIObject.UIObjectType.Text);

        if (m_closeUi == null || m_addXunLuoList == null || m_tips == null)
        {
            Debug.Log("ui/uistarAddXunLuolist.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
    }
    protected override void OnDestroy()
    {
        // Destroys the panel that OnCreate created.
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
    /// <summary>
    /// Nothing is shown when StarManage has no exploit info for the land's id. m_landInfo is still
    /// stored for onSelectClick.
    /// </summary>
    internal void showAddXunLuoInfo(StarLandInfo landInfo)
    {
        m_landInfo = landInfo;
        m_starExploitInfo = StarManage.getStarExploitInfoByIdx(m_landInfo.m_landid);
        if (m_starExploitInfo == null || landInfo == null)
        {
            return;
        }

        List<RolePartner.PartnerItem> filterPartnerItemList = new List<RolePartner.PartnerItem>();
        for (int i = 0; i < RolePartner.m_ListPartners.Count; i++)
        {
            // Partners whose config position is "first" never appear in the list.
            if (RolePartner.m_ListPartners[i].m_Config.m_strPos == "first")
            {
                continue;
            }

            //判断哪个武将已经添加到探索列表中
            uint partnerBaseId = Partner.GetBasePartnerID(RolePartner.m_ListPartners[i].m_Config.m_uID);
            // Matching is done on base IDs, so every variant of a partner already in
            // m_StarPartnerlist is excluded.
            bool isAdd = true;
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
            // Entry i is compared only with later entries of the same base ID. It loses to one
            // with higher quality, or with equal quality and higher tplevel. Example: A (quality
            // 3, level 10) at index 0 and B (quality 3, level 12) at index 2 give A dropped, then
            // B kept.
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
                // Catches the cases the forward scan misses. If an earlier entry beat a later one,
                // or tied it on quality and level, the later entry finds no rival after it and
                // would pass. Because the earlier one is already in the filtered list, the later
                // entry is rejected here, so the first of two tied entries wins.
                for (int j = 0; j < filterPartnerItemList.Count; j++)
                {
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
                filterPartnerItemList.Add(RolePartner.m_ListPartners[i]);
            }
        }
        //武将列表排序
        UIPartnerList.PartnerComparer comparer = new UIPartnerList.PartnerComparer(); 
        filterPartnerItemList.Sort(comparer);

        // When filtering leaves nothing, only the STAR_TIPS_1 tip is set and no rows are added.
        if (filterPartnerItemList.Count < 1)
        {
            m_tips.SetText(StringManager.GetString("STAR_TIPS_1"));
            return;
        }
       
        // Ceiling division by four. With 9 partners, 9 % 4 is 1, so 9 / 4 + 1 gives 3 rows.
        int lineNum = filterPartnerItemList.Count % 4 == 0 ? (filterPartnerItemList.Count / 4) : (filterPartnerItemList.Count / 4 + 1);
        for (int i = 0; i < lineNum; i++)
        {
            int idx = 0;
            UIList.Element UITeams = m_addXunLuoList.AddLine(0,false,true);
            for (int j = 0; j < 4;j++ )
            {
                idx = i * 4+j;
                // Cells past the last partner hide all seven of their widgets. With 9 partners,
                // row 2 covers idx 8 to 11, so only its first cell is shown.
                if (idx > filterPartnerItemList.Count-1)
                {
                    UITeams.m_Collection.SetObjectVisible("hbbg" + j, false);
                    UITeams.m_Collection.SetObjectVisible("camp_type" + j, false);
                    UITeams.m_Collection.SetObjectVisible("role_type" + j, false);
                    UITeams.m_Collection.SetObjectVisible("icon" + j, false);
                    UITeams.m_Collection.SetObjectVisible("name" + j , false);
                    UITeams.m_Collection.SetObjectVisible("image_jinbi_bg" + j , false);
                    UITeams.m_Collection.SetObjectVisible("yongyouNum" + j, false);
                    continue;
                }
                RolePartner.PartnerItem xunLuoInfo = filterPartnerItemList[idx];
                if(xunLuoInfo != null)
                {
                    UIImage hbbg = (UIImage)UITeams.m_Collection.GetObject("hbbg"+j, UIObject.UIObjectType.Image);
                    if (hbbg != null)
                    {
                        // A quality of 0 leaves the background unloaded. Otherwise the image name
                        // uses quality minus one, so quality 1 loads "pl_hbbg0".
                        if (xunLuoInfo.m_Config.m_uQuality != 0)
                        {
                            hbbg.Load("pl_hbbg" + (xunLuoInfo.m_Config.m_uQuality - 1), false);
                        }
                        // xunLuoInfo is declared inside the loop, so each cell's lambda keeps its
                        // own partner. The background and the icon both select it.
                        hbbg.m_pCallBack = () =>
                        {
                            onSelectClick(xunLuoInfo);
                        };
                    }
                    UIIcon iconInfo = (UIIcon)UITeams.m_Collection.GetObject("icon" + j, UIObject.UIObjectType.Icon);
                    if (iconInfo != null)
                    {
                        iconInfo.Load(xunLuoInfo.m_Config.m_strHead);
                        iconInfo.m_pCallBack = () =>
                        {
                            onSelectClick(xunLuoInfo);
                        };
                    }
                    UIText roleType = (UIText)UITeams.m_Collection.GetObject("role_type" + j, UIObject.UIObjectType.Text);
                    if (roleType != null)
                    {
                        roleType.SetText(GameCommon.GetJobName((xunLuoInfo.m_Config.m_uJobType)));
                    }
                    UIText roleName = (UIText)UITeams.m_Collection.GetObject("name" + j, UIObject.UIObjectType.Text);
                    if (roleName != null)
                    {
                        roleName.SetText(xunLuoInfo.GetName());
                    }
                    UIImage campType = (UIImage)UITeams.m_Collection.GetObject("camp_type" + j, UIObject.UIObjectType.Image);
                    if (campType != null)
                    {
                        campType.Load(GameCommon.GetCamp(xunLuoInfo.m_Config.m_uCampType), false);
                    }
                    UIText youYongNum = (UIText)UITeams.m_Collection.GetObject("yongyouNum" + j, UIObject.UIObjectType.Text);
                    if (youYongNum != null)
                    {
                        // The owned count comes from the commodity mapped to the base partner ID.
                        // It shows 0 when no such commodity config exists or the player holds
                        // none.
                        uint partnerId = Partner.GetBasePartnerID(xunLuoInfo.m_Config.m_uID);
                        ItemCommodity.Config partnerCommodityConfig = ItemCommodity.GetCommoditySpByTarget(partnerId);
                        if (partnerCommodityConfig != null)
                        {
                            RoleItem.CommodityItem itemCommodity = RoleItem.GetPlayerCommodity(partnerCommodityConfig.m_uID);
                            if (itemCommodity != null)
                            {
                                String str = String.Format(StringManager.GetString("STAR_ADDXUNLUO_4"),itemCommodity.m_uCount);
                                youYongNum.SetText(str);
                            }
                            else
                            {
                                String str = String.Format(StringManager.GetString("STAR_ADDXUNLUO_4"), 0);
                                youYongNum.SetText(str);
                            }      
                        }
                        else
                        {
                            String str = String.Format(StringManager.GetString("STAR_ADDXUNLUO_4"), 0);
                            youYongNum.SetText(str);
                        }
                    }
                }
            }
        }
        // Resizes the list once, after every row has been added.
        m_addXunLuoList.AdjustSize();
    }

    /// <summary>
    /// Checks the "kaicai03" guide before closing and starts "kaicai04" only after Close, so the
    /// next guide step begins once this panel is gone.
    /// </summary>
    void onSelectClick( RolePartner.PartnerItem xunLuoInfo)
    {
        //指引处理
        bool isGuide = false;
        if (GuideManager.IsCurrentGuide("kaicai03"))
        {
            isGuide = true;
        }

        IGameUI<UIStarXunLuo>.Instance().showZhanLingStarInfo(m_landInfo,xunLuoInfo);
        // UIStarAddKaiCai is fetched with Instance(false) and hidden only when that returns
        // non-null.
        if (IGameUI<UIStarAddKaiCai>.Instance(false) != null)
        {
            IGameUI<UIStarAddKaiCai>.Instance(false).setAllVisible(false);
        }
        Close();

        if(isGuide)
        {
            GuideManager.StartGuide("kaicai04");
        }
    }
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    internal UIList m_addXunLuoList = null;
    private UIText m_tips = null;
    /// <summary>
    /// Set by showAddXunLuoInfo and read by onSelectClick when forwarding the selection.
    /// </summary>
    private StarLandInfo m_landInfo = null;
    /// <summary>
    /// Within this class, it is read only by the early-return check in showAddXunLuoInfo.
    /// </summary>
    private StarExploitInfo m_starExploitInfo = null;
}
