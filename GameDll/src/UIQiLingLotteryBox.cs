/*
 * Shows the contents of one reward box from QiLingConfig as a list of item icons and lets the
 * player claim it. A caller fills the panel through ShowRewardBox with the box id and its claim
 * state. That id is kept in m_uRewardID, so the claim button can send a CS_QLCJGetBox request for
 * it. Clicking an item icon opens the item info panel for that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class UIQiLingLotteryBox : IGameUI<UIQiLingLotteryBox>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqiling_lottery_box.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_get", OnClickOk);

        m_listRewards = (UIList)m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List);
        m_btnGet = (UIButton)m_uiPanel.GetObject("btn_get", UIObject.UIObjectType.Button);
        m_txtGet = (UIText)m_uiPanel.GetObject("txt_get", UIObject.UIObjectType.Text);

        // The claimed marker stays hidden until ShowRewardBox reports that the box was already
        // taken.
        m_uiPanel.SetObjectVisible("yilingqu", false);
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
        Close();
    }

    void OnClickOk()
    {
        // Zero means no box has been shown yet, so nothing is sent.
        if(m_uRewardID == 0)
        {
            return;
        }

        CS_QLCJGetBox cs = new CS_QLCJGetBox();
        cs.id = m_uRewardID;
        Network.Send(cs);

        // The panel closes right after sending, without waiting for a reply.
        Close();
    }

    internal void ShowRewardBox(uint uRewardID , bool bCanGet , bool bHasGet )
    {
        m_uRewardID = uRewardID;

        QiLingConfig.RewardBox rewardBox = QiLingConfig.GetRewardBox(uRewardID);

        if(rewardBox != null)
        {
            m_listRewards.Clear();

            // Default slot width, used for centering when no entry is added to the list.
            float fWidth = 128;

            for (int i = 0; i < rewardBox.m_strReward.Length; i++)
            {
                // Each entry is read as type, id and count separated by dashes; entries whose item
                // cannot be resolved are skipped.
                string[] rewardDesc = rewardBox.m_strReward[i].Split('-');
                uint uRewardType = uint.Parse(rewardDesc[0]);
                uint uRewardID2 = uint.Parse(rewardDesc[1]);
                uint uCount = uint.Parse(rewardDesc[2]);

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uRewardID2);

                if (rewardItem != null)
                {
                    UIList.Element ele = m_listRewards.AddLine(0);
                    fWidth = ele.m_fSize;

                    UIIcon icon = (UIIcon)ele.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                    UIText txtCount = (UIText)ele.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text);
                    UIText txtName = (UIText)ele.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);

                    icon.LoadItem(rewardItem);
                    icon.m_pCallBack = delegate()
                    {
                        ShowItemInfo(rewardItem);
                    };

                    txtCount.SetText("x" + uCount);
                    txtName.SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));
                }
            }

            if(m_listRewards.m_ListElement.Count < 5)
            {
                // The list has room for five slots, and with fewer items it shifts right by half
                // the width of the empty slots, e.g. 3 items of width 128 move by (5-3)/2*128 =
                // 128. The offset is measured from the initial position, so repeated calls do not
                // add up.
                float x = (5 - m_listRewards.m_ListElement.Count) / 2.0f * fWidth;
                m_listRewards.SetPosition(m_listRewards.m_fInitX + x, m_listRewards.m_fInitY);
            }
            
            m_listRewards.AdjustSize();
        }

        // The button is enabled only when the box can be claimed; once claimed, the button and its
        // text hide and the claimed marker shows instead.
        m_btnGet.SetState(bCanGet?UIButton.State.Normal:UIButton.State.Disable);
        m_btnGet.SetVisible(!bHasGet);
        m_txtGet.SetVisible(!bHasGet);

        m_uiPanel.SetObjectVisible("yilingqu", bHasGet);
    }

    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0 , 0 );
    }

    UIPanel m_uiPanel = null;
    UIList m_listRewards = null;
    UIButton m_btnGet = null;
    UIText m_txtGet = null;
    UInt32 m_uRewardID = 0;
}
