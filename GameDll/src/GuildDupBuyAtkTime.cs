/*
 * Lets the player choose how many extra guild-dungeon attack attempts to buy, then sends the
 * purchase. OnCreate builds the panel and wires the step buttons. InitDataAndShowUI reads the VIP
 * cap and resets the choice to 1. Every step button goes through OnClickChange, which keeps the
 * shown count and diamond cost in m_buyTimeNum and m_totalPriceNum. OnClickBuy sends whatever
 * those two fields hold at that moment.
 */
using UnityEngine;

class GuildDupBuyAtkTime : IGameUI<GuildDupBuyAtkTime>
{
    /// <summary>
    /// Diamond price of each purchase, indexed by how many have already been bought: the first
    /// costs 10 and the fifth costs 40.
    /// </summary>
    internal static int[] BUY_ATK_UNBIND = new int[] { 10, 20, 30, 30, 40, 40, 50, 50, 60, 60, 70, 70, 80, 80, 90, 90, 100, 100, 120, 120, 140, 140, 160, 160, 180, 180, 200, 200, 200, 200 };
    private UIPanel m_uiPanel = null;
    private UIText m_buyTime = null;
    private UIText m_totalPrice = null;
    private UIText m_lessBuyTime = null;
    private UIText m_curTime = null;
    private int m_buyTimeNum = 0;
    private int m_totalPriceNum = 0;
    /// <summary>
    /// Cap on total purchases for the current VIP level; the 1 holds only until InitDataAndShowUI
    /// overwrites it.
    /// </summary>
    private int m_maxBuyTime = 1;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guildbuyatknum.xml");

        m_buyTime = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);
        m_totalPrice = (UIText)m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text);
        m_lessBuyTime = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        m_curTime = (UIText)m_uiPanel.GetObject("txt_dangqian_num", UIObject.UIObjectType.Text);
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickBuy);

        UIButton btn_ct = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);
        UIButton btn_at = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);
        UIButton btn_co = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        UIButton btn_ao = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);

        btn_ct.m_pCallBack = () => { OnClickChange(-10); };
        btn_at.m_pCallBack = () => { OnClickChange(10); };
        btn_co.m_pCallBack = () => { OnClickChange(-1); };
        btn_ao.m_pCallBack = () => { OnClickChange(1); };
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void InitDataAndShowUI()
    {
        m_maxBuyTime = (int)VipLevel.GetVipLevel(RoleInfo.m_uVipLevel).m_facbuyatk;
        m_buyTimeNum = 0;
        // Starting from 0, a step of 1 gives a count of 1 and fills in its price.
        OnClickChange(1);
        m_lessBuyTime.SetText((m_maxBuyTime - GuildManager.m_alreadyBuyTime).ToString());
        m_curTime.SetText(GuildManager.GetRoleAtkDupTime().ToString());
    }

    /// <summary>
    /// Adds num to the chosen count and clamps it to at least 1, then to at most the remaining
    /// allowance. It then sums the tiered prices from the next unbought index and trims the count
    /// to what the player's diamonds cover. Example: with 2 already bought, choosing 2 costs
    /// 30+30=60.
    /// </summary>
    void OnClickChange(int num)
    {
        m_totalPriceNum = 0;
        m_buyTimeNum += num;
        // The floor of 1 is applied before the diamond trim below, so the final count can still
        // drop to 0: with 0 bought and 5 diamonds, the first 10-diamond purchase is added, then
        // taken back.
        if (m_buyTimeNum <= 1)
            m_buyTimeNum = 1;
        if (m_buyTimeNum + GuildManager.m_alreadyBuyTime >= m_maxBuyTime)
        {
            m_buyTimeNum = m_maxBuyTime - (int)GuildManager.m_alreadyBuyTime;
        }
        int lessVal = 0;
        for (int i = (int)GuildManager.m_alreadyBuyTime; i < m_buyTimeNum + GuildManager.m_alreadyBuyTime; i++)
        {
            // The check runs before adding, so the purchase that pushed the total over is still
            // counted here and is removed after the loop. Example: 0 bought, 25 diamonds, 3 chosen
            // gives 10, then 30, then a break with count 2; the step below then leaves count 1 and
            // cost 10.
            if (m_totalPriceNum > RoleInfo.m_uDiamond)
            {
                m_buyTimeNum = i - (int)GuildManager.m_alreadyBuyTime;
                break;
            }
            m_totalPriceNum += BUY_ATK_UNBIND[i];
            lessVal = i;
        }
        if (m_totalPriceNum > RoleInfo.m_uDiamond)
        {
            m_buyTimeNum--;
            m_totalPriceNum -= BUY_ATK_UNBIND[lessVal];
        }

        m_buyTime.SetText(m_buyTimeNum.ToString());
        m_totalPrice.SetText(m_totalPriceNum.ToString());
    }

    void OnClickBuy()
    {
        CS_FactionDupBuyAtkCount info = new CS_FactionDupBuyAtkCount();
        info.count = (uint)m_buyTimeNum;
        info.unbind = (uint)m_totalPriceNum;
        Network.Send(info);
    }

    void OnClickClose()
    {
        IGameUI<GuildDupBuyAtkTime>.Close();
    }
}
