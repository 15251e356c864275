/*
 * Lists the player's partners that can still be assigned to a star land slot, with one row per
 * base partner, and hands the chosen one to the one-key KaiCai window. showAddXunLuoInfo stores
 * the land, slot index and data, filters RolePartner.m_ListPartners down to the best copy of each
 * base partner not already in the star list, sorts the result, then fills m_addXunLuoList. Each
 * row's select button calls onSelectClick, which forwards the partner and the stored slot index to
 * UIStarOneKeyKaiCai and closes this window. OnCreate must run first, since the list and tip
 * controls come from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class UIStarOneKeyAddXunLuo : IGameUI<UIStarOneKeyAddXunLuo>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    internal UIList m_addXunLuoList = null;
    private UIText m_tips = null;
    private StarLandInfo m_landInfo = null;
    private StarExploitInfo m_starExploitInfo = null;
    private Hashtable m_kaiCaiData = new Hashtable();
    /// <summary>
    /// Slot index given by the caller; it is forwarded unchanged to SelectPartner when a row is
    /// chosen.
    /// </summary>
    private int m_selectIdx = 0;
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistaronekeyAddXunLuolist.xml");
		
		if (null == m_uiPanel) 
		{
			Debug.Log("ui/uistaronekeyAddXunLuolist.xml is error");
			return;
		}
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_addXunLuoList = (UIList)m_uiPanel.GetObject("chooseHeroList", UIObject.UIObjectType.List);
        m_tips = (UIText)m_uiPanel.GetObject("no_wujiang", UIObject.UIObjectType.Text); ;

        // If any of the three controls is missing, the close button callback is never wired, so
        // the window can then only be closed from code.
        if (null == m_closeUi || null == m_addXunLuoList || null == m_tips)
        {
            Debug.Log("ui/uistaronekeyAddXunLuolist.xml is error");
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
        Close();
	}


    internal void showAddXunLuoInfo(StarLandInfo landInfo, int idx, Hashtable kaiCaiData)
    {
        m_landInfo = landInfo;
        m_selectIdx = idx;
        m_starExploitInfo = StarManage.getStarExploitInfoByIdx(m_landInfo.m_landid);
        if (null == m_starExploitInfo || null == landInfo)
        {
            return;
        }
        m_kaiCaiData = kaiCaiData;

        // Selection keeps, for each base partner ID, only the highest quality copy and, among
        // equal quality, the highest tplevel. Example: copies of base A with (quality 3, +2) then
        // (quality 4, +1): the first is dropped because of the later, higher quality copy, and the
        // second is kept.
        List<RolePartner.PartnerItem> starAddPartners = new List<RolePartner.PartnerItem>();
        for (int i = 0; i < RolePartner.m_ListPartners.Count; ++i)
        {
            if (RolePartner.m_ListPartners[i].m_Config.m_strPos == "first")
            { //玩家自己的头像不能加进去
                continue; 
            }
            // Different partner IDs that map to the same base ID are treated as the same hero
            // throughout the filter.
            uint buildId1 = Partner.GetBasePartnerID(RolePartner.m_ListPartners[i].m_Config.m_uID);
            bool isAdd = true;

            for (int j = 0; j < RolePartner.m_StarPartnerlist.Count; j++)
            {//已添加的需要去掉
                uint buildid2 = Partner.GetBasePartnerID(RolePartner.m_StarPartnerlist[j]);
                if (buildId1 == buildid2)
                {
                    isAdd = false;
                    break;
                }
            }

            if (!isAdd)
            {
                continue;
            }
            //para 品质比较
            isAdd = true;
            // Only later entries are compared, so an entry survives this loop when nothing after
            // it beats it; an equal later copy does not drop it.
            for (int j = i + 1; j < RolePartner.m_ListPartners.Count; ++j)
            {
                uint buildid2 = Partner.GetBasePartnerID(RolePartner.m_ListPartners[j].m_Config.m_uID);
                if (buildId1 != buildid2)
                {
                    continue;
                }
                if (RolePartner.m_ListPartners[i].m_Config.m_uQuality < RolePartner.m_ListPartners[j].m_Config.m_uQuality)
                {
                    isAdd = false;
                    break;
                }
                if (RolePartner.m_ListPartners[i].m_Config.m_uQuality == RolePartner.m_ListPartners[j].m_Config.m_uQuality
                    && RolePartner.m_ListPartners[i].tplevel < RolePartner.m_ListPartners[j].tplevel)
                {//同品质的比等级-金品以下去重
                    isAdd = false;
                    break;
                }
            }

            if (isAdd)
            {//重复的武将不显示
                // Catches ties and earlier winners: two identical copies both pass the loop above,
                // the first is added, and the second is rejected here because its base ID is
                // already listed.
                for (int j = 0; j < starAddPartners.Count; j++)
                {
                    uint buildid2 = Partner.GetBasePartnerID(starAddPartners[j].m_Config.m_uID);
                    if (buildId1 == buildid2)
                    {
                        isAdd = false;
                        break;
                    }
                }
            }

            if (isAdd)
            {
                starAddPartners.Add(RolePartner.m_ListPartners[i]);
            }

        }
        UIPartnerList.PartnerComparer comparer = new UIPartnerList.PartnerComparer();
        starAddPartners.Sort(comparer);

        // With no eligible partner the tip text is set and no rows are added.
        if (starAddPartners.Count < 1)
        {
            m_tips.SetText(StringManager.GetString("STAR_TIPS_1"));
            return;
        }

        for (int i = 0; i < starAddPartners.Count; ++i)
        {
            // Each row looks up its child controls by name and skips any that the row template
            // lacks.
            UIList.Element e = m_addXunLuoList.AddLine(0);
            RolePartner.PartnerItem xunLuoInfo = starAddPartners[i];

            if (null != xunLuoInfo)
            {
                UIIcon heroImage = (UIIcon)e.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                if (null != heroImage)
                {
                    heroImage.Load(xunLuoInfo.m_Config.m_strIcon, xunLuoInfo.m_Config.m_uQuality, Item.ItemType.Partner);
                }

                UIText zhenxin = (UIText)e.m_Collection.GetObject("zhenxin", UIObject.UIObjectType.Text);
                if (null != zhenxin)
                {
                    uint jobType = xunLuoInfo.m_Config.m_uJobType;
                    string jobName = GameCommon.GetJobName(jobType);
                    jobName += StringManager.GetString("STAR_ADDXUNLUO_5");
                    zhenxin.SetText(jobName);
                }

                UIText heroName = (UIText)e.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                if (null != heroName)
                {
                    heroName.SetText(GameCommon.GetQualityColor(xunLuoInfo.m_Config.m_uQuality) + xunLuoInfo.m_Config.m_strName + " +" + xunLuoInfo.tplevel);
                }

                UIText yongyouNum = (UIText)e.m_Collection.GetObject("yongyouNum", UIObject.UIObjectType.Text);
                if (null != yongyouNum)
                {
                    // The owned count comes from the commodity item that targets this partner ID;
                    // with no such config, or none of that item held, 0 is shown.
                    ItemCommodity.Config cfg = ItemCommodity.GetCommoditySpByTarget(xunLuoInfo.m_Config.m_uID);
                    if (null != cfg)
                    {
                        RoleItem.CommodityItem countItem = RoleItem.GetPlayerCommodity(cfg.m_uID);
                        if (null != countItem)
                        {
                            string tmpStr = string.Format(StringManager.GetString("STAR_ADDXUNLUO_4"), countItem.m_uCount);
                            yongyouNum.SetText(tmpStr);
                        }
                        else
                        {
                            string tmpStr = string.Format(StringManager.GetString("STAR_ADDXUNLUO_4"), 0);
                            yongyouNum.SetText(tmpStr);
                        }
                    }
                    else
                    {
                        string tmpStr = string.Format(StringManager.GetString("STAR_ADDXUNLUO_4"), 0);
                        yongyouNum.SetText(tmpStr);
                    }
                }

                UIButton selectBtn = (UIButton)e.m_Collection.GetObject("select", UIObject.UIObjectType.Button);
                if (null != selectBtn)
                {
                    // xunLuoInfo is declared inside the loop, so each button's delegate captures
                    // its own row's partner.
                    selectBtn.m_pCallBack = delegate()
                    {
                        onSelectClick(xunLuoInfo);
                    };
                }
            }
        }
        // Resizes the list after all rows are added so it fits the new content.
        m_addXunLuoList.AdjustSize();
    }

    private void onSelectClick(RolePartner.PartnerItem xunLuoInfo)
    {
        // Hands the partner and slot to the KaiCai window before this window closes itself.
        IGameUI<UIStarOneKeyKaiCai>.Instance(false).SelectPartner(xunLuoInfo, m_selectIdx);
        IGameUI<UIStarOneKeyAddXunLuo>.Close();
    }
}
