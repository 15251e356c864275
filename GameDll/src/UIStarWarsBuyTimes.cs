/*
 * Lets the player pick how many extra star-war attempts of a type to buy. ShowBuyTimes sets the
 * type and the limits, and the plus and minus buttons change the amount within those limits.
 * ShowCost recomputes the total price, and OK sends the type and amount to the server.
 */
using System;

class UIStarWarsBuyTimes : IGameUI<UIStarWarsBuyTimes>
{
    private UIPanel m_uiPanel = null;

    private UIText m_txtCanBuy = null;
    private UIText m_txtBuyNum = null;
    private UIText m_txtCost = null;

    uint m_uType = 0;
    uint m_uBuyNum = 1;
    uint m_uHasBuyCount = 0;
    /// <summary>
    /// Upper bound for m_uBuyNum in OnClickAddOne; ShowBuyTimes sets it to the VIP allowance minus
    /// the purchases already made.
    /// </summary>
    uint m_uCanBuyCount = 10;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistar_buy_times.xml");

        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOk);
        m_uiPanel.SetCallBack("btn_cut_one", OnClickCutOne);
        m_uiPanel.SetCallBack("btn_add_one", OnClickAddOne);
        
        m_txtCanBuy = m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text) as UIText;
        m_txtBuyNum = m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text) as UIText;
        m_txtCost = m_uiPanel.GetObject("txt_cost_money", UIObject.UIObjectType.Text) as UIText;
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
        C2S_BuySubmitArenaTime submit = new C2S_BuySubmitArenaTime();
        submit.Type = m_uType;
        submit.Count = m_uBuyNum;
        // The panel stays open after sending.
        Network.Send(submit);
    }
    void OnClickCutOne()
    {
        // The amount can fall to 0; ShowCost then sums nothing and shows a cost of 0.
        if (0 != m_uBuyNum)
        {
            m_uBuyNum--;
            ShowCost();
        }
    }
    void OnClickAddOne()
    {
        if (m_uBuyNum < m_uCanBuyCount)
        {
            ++m_uBuyNum;
            ShowCost();
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_MAXBUYNUM"), 2.0f);
        }
    }

    internal void ShowBuyTimes(uint uType)
    {
        m_uType = uType;

        // Type 0 reads the attack counters and type 1 the revenge counters; any other type keeps
        // the values from the previous call.
        if (m_uType == 0)
        {
            m_uHasBuyCount = StarWarsManager.m_BuyAttackTime;
            m_uCanBuyCount = RoleInfo.m_Vip.m_uStarWarBuy - StarWarsManager.m_BuyAttackTime;
        }
        else if (m_uType == 1)
        {
            m_uHasBuyCount = StarWarsManager.m_BuyRevengeTime;
            m_uCanBuyCount = RoleInfo.m_Vip.m_uRevengeBuy - StarWarsManager.m_BuyRevengeTime;
        }

        ShowCost();
    }

    void ShowCost()
    {
        uint uCost = 0;
        // Each purchase is priced by its overall index. With 2 already bought and 3 selected, the
        // cost is the sum of the prices of purchases 3, 4 and 5.
        for (uint i = 1; i < m_uBuyNum + 1; ++i)
        {
            uCost += StarWarsConfig.GetBuyTimesPrice(i + m_uHasBuyCount, m_uType);
        }

        m_txtCanBuy.SetText(StringManager.GetString("ITEM_LEFTTIMES") + " " + m_uCanBuyCount);
        m_txtCost.SetText(uCost.ToString()); 
        m_txtBuyNum.SetText(m_uBuyNum.ToString());
    }
}
