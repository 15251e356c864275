/*
 * Drives a popup whose single list is filled in one of two ways. ShowTargetView adds one row per
 * reward target and compares the player's points in ActivityManage with each row's threshold.
 * ShowGuWuView instead lists the item costs of up to five upcoming levels for one partner, along
 * with the counts the player owns. Both methods use the list fetched in OnCreate, clear it before
 * adding rows, and call AdjustSize afterwards. Tapping an icon opens a shared item detail popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityDaLeTouTargetView : IGameUI<ActivityDaLeTouTargetView>
{
    UIPanel m_uiPanel = null;
    UIList m_listEquip = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiDaLeTouTargetView.xml");
        UIButton btnClose = (UIButton)m_uiPanel.GetObject("btn_close", UIObject.UIObjectType.Button);
        btnClose.m_pCallBack = OnClickClose;
        m_uiPanel.m_bProcessEvent = true;
        m_listEquip = (UIList)m_uiPanel.GetObject("listequip", UIObject.UIObjectType.List);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
 
    }

    void OnClickClose()
    {
        Close(false);
    }

    internal void ShowTargetView(List<OneReward> daLeTouTargetReward)
    {
        if (daLeTouTargetReward == null)
        {
            return;
        }
        if (m_listEquip != null)
        {
            m_listEquip.Clear();
        }
        for (int i = 0; i < daLeTouTargetReward.Count; i++)
        {
            //添加一条竖行
            UIList.Element element = m_listEquip.AddLine(0, false, true);

            UIText titleText = (UIText)element.m_Collection.GetObject("title", UIObject.UIObjectType.Text);
            titleText.SetText(string.Format(StringManager.GetString("DALETOU_1"), daLeTouTargetReward[i].extinfo));

            UIText progressText = (UIText)element.m_Collection.GetObject("progress", UIObject.UIObjectType.Text);
            // Progress reads as current points over the threshold, e.g. 120 points against 300
            // shows 120/300 and loads the not-reached image; at 300 or more the reached image
            // loads.
            progressText.SetText(ActivityManage.m_DaLeTouData.MyJifen+ "/" + daLeTouTargetReward[i].extinfo);

            UIImage imgState = (UIImage)element.m_Collection.GetObject("img_State", UIObject.UIObjectType.Image);
            // extinfo holds the threshold as text and must parse as a uint, or uint.Parse throws
            // and the remaining rows are not built.
            if (ActivityManage.m_DaLeTouData.MyJifen >= uint.Parse(daLeTouTargetReward[i].extinfo))
            {
                imgState.Load("cjdlt_yidacheng",false);
            }
            else
            {
                imgState.Load("cjdlt_weiwancheng", false);
            }

            RewardManager.ERewardType eRewardType = (RewardManager.ERewardType)daLeTouTargetReward[i].RewardType;

            uint defineid = daLeTouTargetReward[i].defineid;

            uint count = daLeTouTargetReward[i].count;

            // The reward type plus define id are mapped to an item config. When this returns null,
            // the row keeps its title, progress and state image, but its icon, name and count stay
            // as the template has them.
            Item.Config rewardItem = RewardManager.GetRewardItem(eRewardType, defineid);

            if (rewardItem != null)
            {
                UIIcon uiIcon0 = (UIIcon)element.m_Collection.GetObject("item0", UIObject.UIObjectType.Icon);
                uiIcon0.LoadItem(rewardItem, true);
                // rewardItem is a local of this iteration, so each row's icon opens its own item.
                uiIcon0.m_pCallBack = () => showAwardsInfo(rewardItem);

                UIText txtItemName0 = (UIText)element.m_Collection.GetObject("item_name0", UIObject.UIObjectType.Text);
                txtItemName0.SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));

                UIText txtItemNum0 = (UIText)element.m_Collection.GetObject("itemnum0", UIObject.UIObjectType.Text);
                txtItemNum0.SetText("x" + count.ToString());
            }
        }
        m_listEquip.AdjustSize();
    }

    internal void ShowGuWuView(string strUUID)
    {
        if (m_listEquip != null)
        {
            m_listEquip.m_Scroll.SetSlider(0, 0, false);
            m_listEquip.Clear();
        }

        // If the partner is not found, the list stays empty after the clear and scroll reset
        // above.
        RolePartner.PartnerItem tPartner = RolePartner.GetPlayerPartner(strUUID);
        if (tPartner != null)
        {
            // Rows start at the level after the partner's jxlevel and stop at 50, so a partner at
            // 50 gets no rows and one at 48 gets two, for 49 and 50.
            int nNextLevel = tPartner.jxlevel + 1;
            if (nNextLevel > 50)
            {
                return;
            }
            GuWu.GuWuGrowthParameter tGrowpar = null;
            UIList.Element element = null;
            UIIcon uiIcon = null;
            UIText txtItemName = null;
            for (int i = 0; i < 5; i++)
            {
                if (nNextLevel > 50)
                {
                    break;
                }
                tGrowpar = GuWu.GetGuWuGrowth((int)tPartner.m_Config.m_nGuWuID, nNextLevel);
                // The cost string is split on '-', and fields 3 to 6 are read as four item ids, so
                // it needs at least seven fields or the index throws.
                string[] strItems = tGrowpar.m_strCostItems.Split('-');
                element = m_listEquip.AddLine(0, false, true);
                // The level is split into tens and units for the title, e.g. 23 is shown as 2 and
                // 3 in the GUWU_LEVEL format.
                int nLevel = nNextLevel / 10;
                int nPhase = nNextLevel % 10;
                txtItemName = (UIText)element.m_Collection.GetObject("title", UIObject.UIObjectType.Text);
                txtItemName.SetText(string.Format(StringManager.GetString("GUWU_LEVEL"), nLevel, nPhase));
                for (int j = 0; j < 4; j++)
	            {
                    uint nItemID = Convert.ToUInt32(strItems[j + 3]);
                    ItemCommodity.Config cData = ItemCommodity.GetCommodity(nItemID);
                    if (cData != null)
                    {
                        uiIcon = (UIIcon)element.m_Collection.GetObject("item" + j, UIObject.UIObjectType.Icon);
                        uiIcon.LoadItem(cData, true);
                        uiIcon.m_pCallBack = () => OnCliclGuWuItem(cData.m_uID);

                        txtItemName = (UIText)element.m_Collection.GetObject("item_name" + j, UIObject.UIObjectType.Text);
                        txtItemName.SetText(GameCommon.GetQualityColor(cData.m_strName, cData.m_uQuality));

                        txtItemName = (UIText)element.m_Collection.GetObject("itemnum" + j, UIObject.UIObjectType.Text);
                        // The count starts at x0. Owned items overwrite it with the held count;
                        // unowned ones keep x0 and have their icon disabled.
                        txtItemName.SetText("x0");
                        RoleItem.CommodityItem itemData = RoleItem.GetPlayerCommodity(nItemID);
                        if (itemData != null)
                        {
                            txtItemName.SetText("x" + itemData.m_uCount);
                        }
                        else
                        {
                            uiIcon.SetEnable(false);
                        }
                    }
	            }
                nNextLevel++;
            }
            m_listEquip.AdjustSize();
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
	}

    //显示固武信息
    void OnCliclGuWuItem(uint nDefineID)
    {
        IGameUI<ItemGuWuDetail>.Instance(true).ShowGuWu(nDefineID);
    }
}
