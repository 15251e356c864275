/*
 * Dialog for buying extra world boss attacks. OnCreate works out the remaining buys: the VIP
 * level's m_mboss minus buytimes from the first entry of AnimalsWorldBossManage.m_myinfolist. The
 * plus and minus buttons change m_buy_Num. After each change, ShowBuyNumView adds up the table
 * prices of the next m_buy_Num purchases into m_castBind. OK checks that total against the
 * player's diamonds before sending the request.
 */
using UnityEngine;

class UIBuyAttckWorldBoss : IGameUI<UIBuyAttckWorldBoss>
{
    UIPanel m_uiPanel = null;
    UIText m_txt_cost_money1 = null;
    UIText m_txt_num = null;
    UIButton m_btn_add_one = null;
    UIButton m_btn_add_ten = null;
    UIButton m_btn_cut_one = null;
    UIButton m_btn_cut_ten = null;

    UIText m_txt_left_times = null;

    /// <summary>
    /// Kept at 1 or more by addNumber and cutNumber.
    /// </summary>
    int m_buy_Num = 1;
    int m_totle_Num = 1;
    int m_buy_Have = 0;
    int m_castBind = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibuyworldboss.xml");
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_txt_left_times = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        m_txt_cost_money1 = (UIText)m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text);
        m_txt_num = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);

        m_btn_add_one = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);
        m_btn_add_ten = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);
        m_btn_cut_one = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        m_btn_cut_ten = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);

        m_btn_add_one.m_pCallBack = () => addNumber(1);
        m_btn_add_ten.m_pCallBack = () => addNumber(10);
        m_btn_cut_one.m_pCallBack = () => cutNumber(1);
        m_btn_cut_ten.m_pCallBack = () => cutNumber(10);

        UIButton btn_ok = (UIButton)m_uiPanel.GetObject("btn_ok", UIObject.UIObjectType.Button);
        btn_ok.m_pCallBack = () => onOKButton();

        VipLevel.Config viplvconfig = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
        // With no config for the current VIP level, the view is never drawn, and m_totle_Num keeps
        // its initial 1.
        if (viplvconfig == null)
        {
            return;
        }

        if (AnimalsWorldBossManage.m_myinfolist.Count > 0)
        {
            m_buy_Have = AnimalsWorldBossManage.m_myinfolist[0].buytimes;
        }

        // Example: m_mboss 10 with 3 already bought leaves m_totle_Num 7.
        m_totle_Num = (int)viplvconfig.m_mboss - m_buy_Have;

        ShowBuyNumView();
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
        IGameUI<UIBuyAttckWorldBoss>.Close();
    }

    void onOKButton()
    {
        if (m_castBind > RoleInfo.m_uDiamond)
        {
            TipsManage.ShowTips(StringManager.GetString("KAIFUJIJIN_3"));
        }
        else
        {
            // Sends the precomputed cost and the count together; the request itself is made by
            // AnimalsWorldBossManage.
            AnimalsWorldBossManage.getAttckTimesData((uint)m_castBind, (uint)m_buy_Num);
        }
    }

    void addNumber(int addNum)
    {
        m_buy_Num += addNum;

        // Capping at m_totle_Num never takes the count under 1, even when no buys are left.
        if (m_totle_Num < m_buy_Num)
        {
            m_buy_Num = Mathf.Max(m_totle_Num, 1);
        }
        ShowBuyNumView();
    }

    void cutNumber(int addNum)
    {
        m_buy_Num -= addNum;
        // The same floor of 1 as in addNumber, so the count can never reach zero or go negative.
        if (m_buy_Num < 1)
        {
            m_buy_Num = 1;
        }
        ShowBuyNumView();
    }

    internal void ShowBuyNumView()
    {
        m_txt_num.SetText(m_buy_Num.ToString());
        m_txt_left_times.SetText(StringManager.GetString("ITEM_LEFTTIMES") + m_totle_Num);

        // m_castBind is reset each time; when the purchases run past the price table, it stays 0
        // and the cost text is left as it was.
        m_castBind = 0;
        int maxIndex = m_buy_Have + m_buy_Num;
        if (maxIndex > AnimalsWorldBossManage.m_EBuy_AttckWorldBoss.Length)
        {
            return;
        }
        else
        {
            // Entries are indexed by purchase order. Example: 2 already bought and 3 selected give
            // maxIndex 5, summing entries 4, 3 and 2; a table of length 4 would return early
            // instead.
            for (int i = maxIndex - 1; i >= m_buy_Have; i--)
            {
                m_castBind += AnimalsWorldBossManage.m_EBuy_AttckWorldBoss[i];
            }

            m_txt_cost_money1.SetText(m_castBind.ToString());
        }
    }
}
