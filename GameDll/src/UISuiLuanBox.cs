/*
 * Runs the chest popup for SuiLuan. btn_close and btn_next both close it, and closing first sends
 * CS_SjzdOpenChest with jump set to true. It then clears UISuiLuanSaoDang's open-box state if that
 * window exists. ShowRewardBox fills the reward list from the chest config of the current pass and
 * shows either the free state or the remaining opens and the current price. That price is stored
 * in m_nOpenBoxCost, which OnClickOpen checks, so ShowRewardBox has to run before the open button
 * can use an up-to-date cost.
 */
using System;
using System.Collections.Generic;


class UISuiLuanBox : IGameUI<UISuiLuanBox>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_box.xml");

        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_next", OnClickClose);
        m_uiPanel.SetCallBack("btn_open", OnClickOpen);
        m_listReward = (UIList)m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List);
        m_listReward.m_bRollEnable = false;
        m_txtOpen = (UIText)m_uiPanel.GetObject("txt_open", UIObject.UIObjectType.Text);
        m_txtCost = (UIText)m_uiPanel.GetObject("txt_cost", UIObject.UIObjectType.Text);
        m_txtLeftTimes = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Network.Send(new CS_SjzdOpenChest()
        {
            jump = true,
        });

        if (IGameUI<UISuiLuanSaoDang>.Instance(false) != null)
        {
            IGameUI<UISuiLuanSaoDang>.Instance(false).SetOpenBoxState(false);
        }

        IGameUI<UISuiLuanBox>.Close(false);
    }

    void OnClickOpen()
    {
        // Checks run in order. A paid open with opens left but too few diamonds calls
        // PayManager.RequestItemList. A paid open with no opens left shows a tip. Otherwise, free
        // or affordable, one open is requested. m_nOpenBoxCost is 0 until ShowRewardBox sets it,
        // so it passes the diamond check.
        if (!SuiLuanManager.m_bFreeOpenBox && SuiLuanManager.m_nOpenBoxTimes > 0 && m_nOpenBoxCost > RoleInfo.m_uDiamond)
        {
            PayManager.RequestItemList();
        }
        else if (!SuiLuanManager.m_bFreeOpenBox && SuiLuanManager.m_nOpenBoxTimes == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("OPEN_BOX_TIMES_OVER"), 2.0f, false);
        }
        else
        {
            Network.Send(new CS_SjzdOpenChest()
            {
                times = 1,
                jump = false,
            });
        }
    }

    internal void ShowRewardBox()
    {
        SuiLuan.SuiLuanBox stBox = SuiLuan.GetSuiLuanBox(SuiLuanManager.m_nCurPass);

        // The list is cleared first, so a pass without a chest config leaves it empty.
        m_listReward.Clear();

        if (stBox != null)
        {
            for (int i = 0; i < stBox.m_strReward.Length; i++)
            {

                // Each reward has the form type-id-count. Rewards that do not resolve to an item
                // are skipped, so the list can have fewer lines than the config has entries.
                string[] awards = (stBox.m_strReward[i]).Split('-');
                uint Type = Convert.ToUInt32(awards[0]);
                uint nFragID = Convert.ToUInt32(awards[1]);
                uint nCount = Convert.ToUInt32(awards[2]);
                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)Type, nFragID);

                if (item == null)
                {
                    continue;
                }

                UIList.Element ele = m_listReward.AddLine(0);
                UIIcon icon = (UIIcon)ele.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                UIText txtName = (UIText)ele.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                UIText txtNum = (UIText)ele.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text);
                icon.LoadItem(item, true);
                icon.m_pCallBack = () => { OnClickItem(item); };
                txtNum.SetText("x" + nCount);
                txtName.SetText(GameCommon.GetQualityColor(item.m_strName, item.m_uQuality));
            }

            // Free opening hides the cost and the remaining-opens text.
            if (SuiLuanManager.m_bFreeOpenBox)
            {
                m_uiPanel.SetObjectVisible("image_diamond", false);
                m_uiPanel.SetObjectVisible("txt_cost", false);
                m_uiPanel.SetObjectVisible("txt_left_times", false);

                m_txtOpen.SetText(StringManager.GetString("FREE_OPEN"));
            }
            else
            {
                m_txtOpen.SetText(StringManager.GetString("OPEN_BOX"));

                m_txtLeftTimes.SetVisible(true);
                m_txtLeftTimes.SetText(string.Format(StringManager.GetString("LEFT_OPEN_TIMES"), SuiLuanManager.m_nOpenBoxTimes));

                if (SuiLuanManager.m_nOpenBoxTimes != 0)
                {
                    // The price slot is the total number of opens minus the opens left. For
                    // example, with m_nTimes 3 and cost "a-b-c": 3 left picks a, 1 left picks c.
                    // An index outside the list hides the cost and keeps the previous
                    // m_nOpenBoxCost.
                    int nIndex = (int)(stBox.m_nTimes - SuiLuanManager.m_nOpenBoxTimes);
                    string[] cost = (stBox.m_strCost).Split('-');
                    if (nIndex >= 0 && nIndex < cost.Length)
                    {
                        m_nOpenBoxCost = uint.Parse(cost[nIndex]);

                        // The cost text gets one colour prefix when the player can afford it and
                        // another when not.
                        string color = m_nOpenBoxCost <= RoleInfo.m_uDiamond ? "#c00f02a" : "#cff0000";

                        m_uiPanel.SetObjectVisible("image_diamond", true);
                        m_uiPanel.SetObjectVisible("txt_cost", true);
                        m_txtCost.SetText(color + m_nOpenBoxCost);
                    }
                    else
                    {
                        m_uiPanel.SetObjectVisible("image_diamond", false);
                        m_uiPanel.SetObjectVisible("txt_cost", false);
                    }
                }
                else
                {
                    m_uiPanel.SetObjectVisible("image_diamond", false);
                    m_uiPanel.SetObjectVisible("txt_cost", false);
                }
            }
        }
        else
        {
            // Without a chest config for the current pass, all cost and remaining-opens
            // information is hidden.
            m_uiPanel.SetObjectVisible("image_diamond", false);
            m_uiPanel.SetObjectVisible("txt_cost", false);
            m_uiPanel.SetObjectVisible("txt_left_times", false);
        }

        m_listReward.AdjustSize();
    }

    void OnClickItem(Item.Config item)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(item, 0, 0);
    }

    private UIPanel m_uiPanel = null;

    private UIList m_listReward = null;

    private UIText m_txtOpen = null;
    private UIText m_txtCost = null;
    private UIText m_txtLeftTimes = null;

    /// <summary>
    /// Price of the next paid open, set only by ShowRewardBox and read by OnClickOpen.
    /// </summary>
    private uint m_nOpenBoxCost = 0;
}
