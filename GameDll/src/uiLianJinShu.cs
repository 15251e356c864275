/*
 * Runs the diamond-to-gold exchange window. refreshPage shows the uses left against the VIP limit,
 * the next exchange's diamond cost and gold gain from ShopManager.m_BindGatherTimes, and the
 * running gold total. buyJinbi either explains the limit and offers recharging, asks for more
 * diamonds, or sends CS_BindGather. The reply reaches OnUpdateBindGather, registered for packet
 * 1311 in OnCreate. That handler adds a result row with its crit rate, records it in
 * m_List_BindGather, advances the shared ShopManager counters and calls refreshPage again.
 */
using System.Collections.Generic;
using System.Text;

class uiLianJinShu : IGameUI<uiLianJinShu>
{
    UIPanel m_uiPanel = null;
    CSVReader m_csv = null;
    /// <summary>
    /// One finished exchange: the diamonds paid, the gold received and the rate, where a rate of 1
    /// means no crit.
    /// </summary>
    internal class BindGatherConfig
    {
        internal uint m_bind;	  //绑定元宝
        internal uint m_unbind;	  //非绑定元宝
        internal float m_rate;   //比例
    };

    UIList m_list_BuyOver = null;
    //维护记录数值的数组
    List<BindGatherConfig> m_List_BindGather = null;
    /// <summary>
    /// Diamond cost and gold gain of the next exchange, copied from ShopManager.m_BindGatherTimes
    /// by refreshPage. OnUpdateBindGather reads m_Diamond_Num before it refreshes, so at that point
    /// it still holds the cost just paid.
    /// </summary>
    uint m_Diamond_Num = 0;
    uint m_Jinbi_Num = 0;
    UIText m_text_BuyLimit_Info = null;
    UIObject3D m_baojiEffect = null;
    UIText m_zuanshi_num = null;
    UIText m_jinbi_num = null;
    UIText m_totlejinbi_num = null;

    protected override void OnCreate()
    {
        
        // Registered before the panel is created. The handler writes to widgets fetched below and
        // in refreshPage.
        Network.Register(1311, OnUpdateBindGather);//1311=ID_SC_BINDGATHER
        m_uiPanel = UIManager.CreatePanel("ui/uiLianJinShu.xml");
        
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        //关闭按钮
		UIButton closeBnt = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		closeBnt.m_pCallBack =onClose;

        //初始化
        m_text_BuyLimit_Info = (UIText)m_uiPanel.GetObject("text_BuyLimit_Info", UIObject.UIObjectType.Text);
        UIImage ljs_jianbiandikuang = (UIImage)m_uiPanel.GetObject("ljs_jianbiandikuang", UIObject.UIObjectType.Image);
        m_baojiEffect = (UIObject3D)m_uiPanel.GetObject("baojiEffect", UIObject.UIObjectType.Object3D);
        // The crit effect and the result frame stay hidden until the first exchange reply arrives.
        m_baojiEffect.SetVisible(false);
		m_zuanshi_num = (UIText)m_uiPanel.GetObject("zuanshi_num", UIObject.UIObjectType.Text);
        m_jinbi_num = (UIText)m_uiPanel.GetObject("jinbi_num", UIObject.UIObjectType.Text);
		m_zuanshi_num.SetText(getRoleZuanshi());
        m_jinbi_num.SetText(getRoleJinbi());
        ljs_jianbiandikuang.SetVisible(false);
        m_totlejinbi_num = (UIText)m_uiPanel.GetObject("totlejinbi_num", UIObject.UIObjectType.Text);
        refreshPage();
    }
    //构造位置
    string getRoleZuanshi()
    {
        string ret = null;
        // Above 10000, diamonds show as whole units of 10000 with the WAN suffix and the remainder
        // dropped. For example, 25000 shows as 2 followed by WAN, while exactly 10000 shows as
        // 10000.
        if (RoleInfo.m_uDiamond > 10000)
        {
            ret = (RoleInfo.m_uDiamond / 10000) + string.Format(StringManager.GetString("WAN"));
        }
        else
        {
            ret = RoleInfo.m_uDiamond.ToString();
        }
        return ret;
    }
    //构造个位
    string getRoleJinbi(uint num = 0, bool zeroTrue = false)
    {
        string ret = null;
        // num 0 without zeroTrue means the player's own gold is shown. zeroTrue lets a real zero,
        // such as an empty total, print as 0. The same 10000-unit rule as getRoleZuanshi follows.
        if (num == 0 && !zeroTrue)
        {
            num = RoleInfo.m_uMoney;
        }
        if (num > 10000)
        {
            ret = (num / 10000) + string.Format(StringManager.GetString("WAN"));
        }
        else
        {
            ret = num.ToString();
        }
        return ret;
    }
	
	internal void onClose()
	{
		// Pops the skip-back stack when it holds entries, then closes in either case.
		if(GameUIManager.m_kipUiData.Count>0)
		{
			//第一个是主界面不用返回，如果大于个就点取消时pop掉即可不跳转
			GameUIManager.skipBackExcludeMain();
		}
		Close();
	}
    //初始化左边信息和按钮
    internal void refreshPage()
    {
        //判断是否达到最大购买次数
        if (ShopManager.m_BindGatherTimes.lefttimes == 0)
        {
            // The limit notice is visible exactly when no uses are left.
            m_text_BuyLimit_Info.SetVisible(true);
        }
        else
        {
            m_text_BuyLimit_Info.SetVisible(false);
        }
        // The LIANJINSHU_1 format gets the uses spent (the VIP limit minus lefttimes) and then the
        // limit. For example, a limit of 5 with 2 left passes 3 and 5.
        UIText text_LastTime = (UIText)m_uiPanel.GetObject("text_LastTime", UIObject.UIObjectType.Text);
        VipLevel.Config config = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
        text_LastTime.SetText(string.Format(StringManager.GetString("LIANJINSHU_1"), config.bindGatherTimes - ShopManager.m_BindGatherTimes.lefttimes, config.bindGatherTimes));

        UIText text_DiamondNum = (UIText)m_uiPanel.GetObject("text_DiamondNum", UIObject.UIObjectType.Text);
        UIText text_JinbiNum = (UIText)m_uiPanel.GetObject("text_JinbiNum", UIObject.UIObjectType.Text);
        // unbind is the diamond cost and bind the gold gain of the next exchange; each server
        // reply replaces both.
        m_Diamond_Num = ShopManager.m_BindGatherTimes.unbind;
        m_Jinbi_Num = ShopManager.m_BindGatherTimes.bind;
        text_DiamondNum.SetText(m_Diamond_Num.ToString());
        text_JinbiNum.SetText(getRoleJinbi(m_Jinbi_Num, false));

        UIButton button_Buy = (UIButton)m_uiPanel.GetObject("button_Buy", UIObject.UIObjectType.Button);
		button_Buy.m_pCallBack = buyJinbi;

        m_list_BuyOver = (UIList)m_uiPanel.GetObject("list_BuyOver", UIObject.UIObjectType.List);
        // The total is formatted with zeroTrue, so a zero total prints 0 rather than the player's
        // gold.
        m_totlejinbi_num.SetText(getRoleJinbi(ShopManager.m_TotleJinbi, true));
    }
    /// <summary>
    /// Rebuilds rows from m_List_BindGather, walking from the last record to the first. A null
    /// history hides the result frame and adds nothing. The list animation is reset once, on the
    /// first row added.
    /// </summary>
    void createList()
    {
        UIImage ljs_jianbiandikuang = (UIImage)m_uiPanel.GetObject("ljs_jianbiandikuang", UIObject.UIObjectType.Image);
        if (m_List_BindGather == null)
        {
            ljs_jianbiandikuang.SetVisible(false);
            return;
        }
        else
        {
            ljs_jianbiandikuang.SetVisible(true);
        }
        UIList.Element element = null;
        for (int i = m_List_BindGather.Count - 1; i >= 0; i--)
        {
            element = m_list_BuyOver.AddLine(0, false, true, -1);
            UIText text_list_Diamond_num = (UIText)element.m_Collection.GetObject("text_list_Diamond_num", UIObject.UIObjectType.Text);
            UIText text_list_Jinbi_num = (UIText)element.m_Collection.GetObject("text_list_Jinbi_num", UIObject.UIObjectType.Text);
            UIText text_Baoji_Num = (UIText)element.m_Collection.GetObject("text_Baoji_Num", UIObject.UIObjectType.Text);
            text_list_Diamond_num.SetText(m_List_BindGather[i].m_unbind.ToString());
            text_list_Jinbi_num.SetText(m_List_BindGather[i].m_bind.ToString());
            text_Baoji_Num.SetText(string.Format(StringManager.GetString("LIANJINSHU_2"), m_List_BindGather[i].m_rate));
            if (m_List_BindGather[i].m_rate == 1)
            {
                text_Baoji_Num.SetVisible(false);
            }
            if (i == m_List_BindGather.Count - 1)
            {
                m_list_BuyOver.ResetAnim(0x1388, GameRoot.m_uGameFrame + 1);
            }
            m_list_BuyOver.AdjustSize();
        }
    }
	void buyJinbi()
    {
        // No uses left. Below VIP 12, the loop looks for the nearest higher level whose limit
        // beats the current one and puts that level and limit in the recharge prompt. For example,
        // VIP 3 with limit 5, VIP 4 with 5 and VIP 5 with 6 gives vip 5 and 6 uses. If no such
        // level is found below 12, vip stays 0 with a default config. At VIP 12 or above, a fixed
        // message is shown instead.
        if (ShopManager.m_BindGatherTimes.lefttimes <= 0)
        {
            m_text_BuyLimit_Info.SetVisible(true);
            if (RoleInfo.m_uVipLevel < 12)
            {
                VipLevel.Config config = new VipLevel.Config();
                int vip = 0;
                for (int j = 0; j < 12; j++)
                {
                    if (j > RoleInfo.m_uVipLevel)
                    {
                        VipLevel.Config maxconfig = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
                        VipLevel.Config minconfig = VipLevel.GetVipLevel((uint)j);
                        if (maxconfig.bindGatherTimes < minconfig.bindGatherTimes)
                        {
                            vip = j;
                            config = minconfig;
                            break;
                        }
                    }
                }
                string Buy_Money = string.Format(StringManager.GetString("LIANJINSHU_3"), vip, config.bindGatherTimes);
                PayManager.ShowChargeBox(Buy_Money);
            }
            else
            {
                string Buy_Money = StringManager.GetString("LIANJINSHU_4");
                PayManager.ShowChargeBox(Buy_Money);
            }
        }
        else
        {
            m_text_BuyLimit_Info.SetVisible(false);
            // Too few diamonds for the next cost opens the recharge box and sends nothing.
            // Otherwise a CS_BindGather is sent, and the result arrives through
            // OnUpdateBindGather.
            if (RoleInfo.m_uDiamond < m_Diamond_Num)
            {
                PayManager.ShowChargeBox();
                return;
            }
            CS_BindGather packet = new CS_BindGather();
            Network.Send(packet);
        }
    }
    void OnUpdateBindGather(GaldevioPacket p)
    {
        SC_BindGather s = new SC_BindGather(p);
        if (s == null)
        {
            return;
        }
        // Adds this exchange's gold to the running total kept in ShopManager, then refreshes the
        // three balance texts.
        ShopManager.m_TotleJinbi = ShopManager.m_TotleJinbi + s.bind;
        m_totlejinbi_num.SetText(getRoleJinbi(ShopManager.m_TotleJinbi, true));
		m_zuanshi_num.SetText(getRoleZuanshi());
        m_jinbi_num.SetText(getRoleJinbi());
        //飘一个窗口
        UIImage ljs_jianbiandikuang = (UIImage)m_uiPanel.GetObject("ljs_jianbiandikuang", UIObject.UIObjectType.Image);
        ljs_jianbiandikuang.SetVisible(true);
        UIList.Element element = null;
        element = m_list_BuyOver.AddLine(0, true, true, 0);
        UIText text_list_Diamond_num = (UIText)element.m_Collection.GetObject("text_list_Diamond_num", UIObject.UIObjectType.Text);
        UIText text_list_Jinbi_num = (UIText)element.m_Collection.GetObject("text_list_Jinbi_num", UIObject.UIObjectType.Text);
        UIText text_Baoji_Num = (UIText)element.m_Collection.GetObject("text_Baoji_Num", UIObject.UIObjectType.Text);
        UIImage ljs_baoji = (UIImage)element.m_Collection.GetObject("ljs_baoji", UIObject.UIObjectType.Image);
        // m_Diamond_Num still holds the cost of this exchange, because refreshPage has not
        // reloaded it yet.
        text_list_Diamond_num.SetText(m_Diamond_Num.ToString());
        text_list_Jinbi_num.SetText(getRoleJinbi(s.bind, false));
        text_Baoji_Num.SetText(string.Format(StringManager.GetString("LIANJINSHU_2"), s.rate));
        // A rate of 1 is a plain exchange: the rate text and crit badge are hidden, with effect
        // 206 and the first sound. Any other rate shows both, with effect 207.
        if (s.rate == 1)
        {
            text_Baoji_Num.SetVisible(false);
            m_baojiEffect.LoadUIEffect(206, 0f);
            ljs_baoji.SetVisible(false);
            AudioManager.Play("audio/yinxiao_ui_3.wav.audio", false);
        }
        else
        {
            m_baojiEffect.LoadUIEffect(207, 0f);
            ljs_baoji.SetVisible(true);
            AudioManager.Play("audio/yinxiao_ui_1.wav.audio", false);
        }
        m_baojiEffect.SetVisible(true);
        m_list_BuyOver.AdjustSize();
        // The history list is created on the first reply.
        if (m_List_BindGather == null)
        {
            m_List_BindGather = new List<BindGatherConfig>();
        }
        BindGatherConfig config = new BindGatherConfig();
        config.m_unbind = m_Diamond_Num;
        config.m_bind = s.bind;
        config.m_rate = s.rate;
        m_List_BindGather.Add(config);
        // The server's next cost and gain become the shared state, and one use is consumed
        // locally. refreshPage at the end reads these values, so it must stay after these writes.
        ShopManager.m_BindGatherTimes.unbind = s.nextunbind;
        ShopManager.m_BindGatherTimes.bind = s.nextbind;
        ShopManager.m_BindGatherTimes.lefttimes--;

        List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();

        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
        info.id = 0;
        info.itemtype = 52;
        info.num = s.bind;
        rewardList.Add(info);
        refreshPage();
    }
    //update place
    internal override void OnUpdate()
    {
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
