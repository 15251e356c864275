/*
 * Dialog for buying extra attempts, with its cost and limit driven by shared fields. ShowBuyType
 * resets the count and works out how many purchases remain. The add and cut buttons change the
 * count, and ShowBuyNumView redraws it and recomputes the diamond cost. On OK the code checks the
 * remaining allowance and then the player's diamonds before
 * AnimalsWorldBossManage.getAttckTimesData sends the cost and count.
 */
using UnityEngine;

/// <summary>
/// Shared screen for buying extra attempts. BUYATTCKTIMES_TYPE_0 buys world boss attacks
/// (CS_MBossBuyTimes; the reply closes this screen). The other types have no purchases of their
/// own, so nothing is left to buy.
/// </summary>
class UIAllBuyAttckTimes : IGameUI<UIAllBuyAttckTimes>
{
    UIPanel m_uiPanel = null;
    UIText m_txt_cost_money1 = null;
    UIText m_txt_num = null;
    UIText m_txt_left_times = null;

    BUYATTCKTIMES_TYPE m_eType = BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_NOMAL;
    // Purchase count, kept between 1 and m_totle_Num by addNumber and cutNumber.
    int m_buy_Num = 1;
    /// <summary>
    /// Purchases still allowed; it stays 0 for every type other than BUYATTCKTIMES_TYPE_0, so OK
    /// then only shows the shortage tip.
    /// </summary>
    int m_totle_Num = 0;
    int m_buy_Have = 0;
    /// <summary>
    /// Diamond cost of the current count, rebuilt by each ShowBuyNumView call; onOKButton compares
    /// it with RoleInfo.m_uDiamond.
    /// </summary>
    int m_castBind = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibuyworldboss.xml");
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_txt_left_times = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        m_txt_cost_money1 = (UIText)m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text);
        m_txt_num = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);

        m_uiPanel.SetCallBack("btn_add_one", () => addNumber(1));
        m_uiPanel.SetCallBack("btn_add_ten", () => addNumber(10));
        m_uiPanel.SetCallBack("btn_cut_one", () => cutNumber(1));
        m_uiPanel.SetCallBack("btn_cut_ten", () => cutNumber(10));
        m_uiPanel.SetCallBack("btn_ok", onOKButton);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowBuyType(BUYATTCKTIMES_TYPE eType)
    {
        m_eType = eType;
        m_buy_Num = 1;
        m_buy_Have = 0;
        m_totle_Num = 0;
        if (m_eType == BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_0)
        {
            VipLevel.Config viplvconfig = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
            // With no counters received yet, m_buy_Have stays 0 and pricing starts from the first
            // table entry.
            if (AnimalsWorldBossManage.m_myinfolist.Count > 0)
            {
                m_buy_Have = AnimalsWorldBossManage.m_myinfolist[0].buytimes;
            }
            // What is left is the VIP level's boss allowance minus what is already bought.
            if (viplvconfig != null)
            {
                m_totle_Num = (int)viplvconfig.m_mboss - m_buy_Have;
            }
        }
        ShowBuyNumView();
    }

    void OnClickClose()
    {
        Close();
    }

    void onOKButton()
    {
        // The allowance is checked before diamonds, so a type with nothing to buy never reaches
        // the cost check.
        if (m_totle_Num < 1 || m_eType != BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_0)
        {
            TipsManage.ShowTips(StringManager.GetString("BUY_ITEM_BUZU"), 2.0f);
        }
        else if (m_castBind > RoleInfo.m_uDiamond)
        {
            TipsManage.ShowTips(StringManager.GetString("KAIFUJIJIN_3"));
        }
        else
        {
            AnimalsWorldBossManage.getAttckTimesData((uint)m_castBind, (uint)m_buy_Num);
        }
    }

    void addNumber(int addNum)
    {
        m_buy_Num += addNum;
        // The upper clamp runs before the lower one, so with m_totle_Num at 0 the count drops to 0
        // and then returns to 1.
        if (m_buy_Num > m_totle_Num)
        {
            m_buy_Num = m_totle_Num;
        }
        if (m_buy_Num < 1)
        {
            m_buy_Num = 1;
        }
        ShowBuyNumView();
    }

    void cutNumber(int addNum)
    {
        m_buy_Num -= addNum;
        if (m_buy_Num < 1)
        {
            m_buy_Num = 1;
        }
        ShowBuyNumView();
    }

    void ShowBuyNumView()
    {
        m_txt_num.SetText(m_buy_Num.ToString());
        m_txt_left_times.SetText(StringManager.GetString("ITEM_LEFTTIMES") + m_totle_Num);

        // Each purchase slot has its own price: buying 2 with 3 already bought adds price
        // entries 3 and 4 (counting from 0).
        m_castBind = 0;
        if (m_eType == BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_0)
        {
            int maxIndex = m_buy_Have + m_buy_Num;
            // Slots past the end of the price table add nothing: with 5 entries, 4 bought and 3
            // chosen, maxIndex becomes 5 and only entry 4 is summed.
            if (maxIndex > AnimalsWorldBossManage.m_EBuy_AttckWorldBoss.Length)
            {
                maxIndex = AnimalsWorldBossManage.m_EBuy_AttckWorldBoss.Length;
            }
            // If m_buy_Have already reaches the table length, the loop does not run and the cost
            // shows 0.
            for (int i = maxIndex - 1; i >= m_buy_Have; i--)
            {
                m_castBind += AnimalsWorldBossManage.m_EBuy_AttckWorldBoss[i];
            }
        }
        m_txt_cost_money1.SetText(m_castBind.ToString());
    }
}
