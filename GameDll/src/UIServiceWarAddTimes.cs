/*
 * Lets the player choose how many extra attempts to buy for one of two service war modes, shows
 * the diamond price, and hands the chosen count to a caller's callback. ShowAddTims must be called
 * first: it picks the mode, stores the callback and works out how many purchases remain. The plus
 * and minus buttons go through OnChangeTimes, which clamps the selection and reprices it through
 * CalculateCost. OnButtonOk invokes the callback only when the count is within the limit and the
 * diamonds suffice; the purchase itself is left to the callback.
 */
using System;

using UnityEngine;

internal class UIServiceWarAddTimes : IGameUI<UIServiceWarAddTimes>
{
    /// <summary>
    /// Receives the number of attempts the player confirmed.
    /// </summary>
    internal delegate void CALL_BACK_BUY_TIMES(UInt32 uBuyTimes);

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiservice_war_add_times.xml");

        m_uiPanel.SetCallBack("btn_close", OnButtonClose);
        m_uiPanel.SetCallBack("btn_cancel", OnButtonClose);

        m_uiPanel.SetCallBack("btn_ok", OnButtonOk);

        m_uiPanel.SetCallBack("btn_cut_ten", () => { OnChangeTimes(-10); });
        m_uiPanel.SetCallBack("btn_add_ten", () => { OnChangeTimes(10); });
        m_uiPanel.SetCallBack("btn_cut_one", () => { OnChangeTimes(-1); });
        m_uiPanel.SetCallBack("btn_add_one", () => { OnChangeTimes(1); });


        m_txtCurTimes = (UIText)m_uiPanel.GetObject("txt_cur_times", UIObject.UIObjectType.Text);
        m_txtCanBuyTimes = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        m_txtCurBuyTimes = (UIText)m_uiPanel.GetObject("txt_select_times", UIObject.UIObjectType.Text);
        m_txtCostMoney = (UIText)m_uiPanel.GetObject("txt_cost_money", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnButtonClose()
    {
        Close();
    }

    void OnButtonOk()
    {
        // The checks run in order: a count over the purchase limit shows a tip, too few diamonds
        // opens the charge box, and only otherwise does the callback run and the panel close.
        if(m_uCanBuyTims < m_uCurBuyTimes)
        {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_BUY_TIMES_OVER"));
        }
        else if (m_uCostDiamond > RoleInfo.m_uDiamond)
        {
            PayManager.ShowChargeBox();
        }
        else
        {
            if (m_BuyCallBack != null)
            {
                m_BuyCallBack(m_uCurBuyTimes);
            }
            Close();
        }
    }

    void OnChangeTimes(int nChangeNum)
    {
        // The selection is clamped to 1..m_uCanBuyTims; e.g. at 5 with a limit of 8, +10 gives 8
        // and -10 gives 1.
        int buyTimes = (int)m_uCurBuyTimes + nChangeNum;
        if (!(buyTimes > 0))
        {
            m_uCurBuyTimes = 1;
        }
        else if ((UInt32)buyTimes > m_uCanBuyTims)
        {
            m_uCurBuyTimes = m_uCanBuyTims;
        }
        else
        {
            m_uCurBuyTimes = (UInt32)buyTimes;
        }

        // When no purchases remain, the clamp yields 0, so the selection is forced back to 1;
        // OnButtonOk then reports it as over the limit.
        if(m_uCurBuyTimes == 0)
        {
            m_uCurBuyTimes = 1;
        }

        m_uCostDiamond = CalculateCost();

        // The price shows red when it exceeds the player's diamonds and green otherwise.
        string price = m_uCostDiamond > RoleInfo.m_uDiamond ? "#cff0000" : "#c84ff29";
        m_txtCostMoney.SetText(price + m_uCostDiamond);
        m_txtCurBuyTimes.SetText(m_uCurBuyTimes.ToString());
    }

    internal void ShowAddTims(UInt32 uType ,CALL_BACK_BUY_TIMES callBack)
    {
        m_uWarType = uType;
        m_BuyCallBack = callBack;
        UInt32 uMaxTimes = 0;

        // Type 1 uses the battle counters and prices, type 2 the arena ones. The limit is the
        // smaller of the price table size and the VIP allowance, minus what was already bought.
        if (m_uWarType == 1)
        {
            m_uCurTimes = ServiceWarManager.m_uBattleTimes;
            uMaxTimes = (UInt32)Math.Min(ServiceWarConfig.m_ListBuyPrice.Count, RoleInfo.m_Vip.m_uKFTimesBuy);
            m_uCanBuyTims = uMaxTimes - ServiceWarManager.m_uBuyTimes;
        }
        else if (m_uWarType == 2)
        {
            m_uCurTimes = ServiceWarManager.m_uArenaTimes;
            uMaxTimes = (UInt32)Math.Min(ServiceWarConfig.m_ListArenaBuyPrice.Count, RoleInfo.m_Vip.m_uKFArenaTimesBuy);
            m_uCanBuyTims = uMaxTimes - ServiceWarManager.m_uBuyArenaTimes;
        }

        m_uCanBuyTims = Math.Max(m_uCanBuyTims, 0);

        m_txtCurTimes.SetText(StringManager.GetString("SERVICE_WAR_CUR_TIMES") + ":" + m_uCurTimes);
        m_txtCanBuyTimes.SetText(StringManager.GetString("SERVICE_WAR_CAN_BUY_TIMS") + ":" + m_uCanBuyTims);
        m_txtCurBuyTimes.SetText(m_uCurBuyTimes.ToString());

        m_uCostDiamond = CalculateCost();

        string price = m_uCostDiamond > RoleInfo.m_uDiamond ? "#cff0000" : "#c84ff29";
        m_txtCostMoney.SetText(price + m_uCostDiamond);
    }

    UInt32 CalculateCost()
    {
        // Each price key is the ordinal of a purchase. The cost sums the prices for ordinals after
        // those already bought, up to that number plus the selection; e.g. 2 bought and 3 selected
        // adds the prices at keys 3, 4 and 5. Ordinals absent from the table add nothing.
        UInt32 totalCost = 0;
        UInt32 curBuyTimes = 0;

        if(m_uWarType == 1)
        {
            curBuyTimes = ServiceWarManager.m_uBuyTimes;
            System.Collections.ArrayList priceKeys = new System.Collections.ArrayList(ServiceWarConfig.m_ListBuyPrice.Keys);
            priceKeys.Sort();
            foreach (UInt32 i in priceKeys)
            {
                if (i > curBuyTimes && i <= (curBuyTimes + m_uCurBuyTimes))
                {
                    totalCost += (UInt32)(ServiceWarConfig.m_ListBuyPrice[i]);
                }
            }
        }
        else if (m_uWarType == 2)
        {
            curBuyTimes = ServiceWarManager.m_uBuyArenaTimes;
            System.Collections.ArrayList priceKeys = new System.Collections.ArrayList(ServiceWarConfig.m_ListArenaBuyPrice.Keys);
            priceKeys.Sort();
            foreach (UInt32 i in priceKeys)
            {
                if (i > curBuyTimes && i <= (curBuyTimes + m_uCurBuyTimes))
                {
                    totalCost += (UInt32)(ServiceWarConfig.m_ListArenaBuyPrice[i]);
                }
            }
        }
        
        return totalCost;
    }

    private CALL_BACK_BUY_TIMES m_BuyCallBack = null;
    UIPanel m_uiPanel = null;
    UIText m_txtCurTimes = null;
    UIText m_txtCanBuyTimes = null;
    UIText m_txtCurBuyTimes = null;
    UIText m_txtCostMoney = null;

    UInt32 m_uCurTimes = 0;
    UInt32 m_uCanBuyTims = 0;
    /// <summary>
    /// Starts at 1, the smallest selection OnChangeTimes allows.
    /// </summary>
    UInt32 m_uCurBuyTimes = 1;
    UInt32 m_uCostDiamond = 0;
    /// <summary>
    /// 1 selects battle attempts and 2 arena attempts; any other value leaves the cost at 0.
    /// </summary>
    UInt32 m_uWarType = 1;
}
