/*
 * Shows a quantity picker for buying, exchanging or using an item. OnCreate fetches the shared
 * texts and buttons. One of three entry methods then fills the item details, sets m_totle_Num as
 * the upper limit and sets m_buy_Bool to choose between the buy path and the use path. The ±1 and
 * ±10 buttons change m_buy_Num within those limits and refresh the count and cost texts. The OK
 * button checks the amount against currency, remaining count or strength, depending on the mode
 * and on which activity or dungeon UI is open. It then passes the amount to the open UIs it knows
 * and closes the picker.
 */
using System.Text;

class UIBuyNumSelect : IGameUI<UIBuyNumSelect> 
{
    private UIPanel m_uiPanel = null;
    private UIText m_txt_cost_money1 = null;
    private UIText m_txt_num = null;
    private UIButton m_btn_add_one = null;
    private UIButton m_btn_add_ten = null;
    private UIButton m_btn_cut_one = null;
    private UIButton m_btn_cut_ten = null;
    /// <summary>
    /// Chosen amount. It starts at 1, is raised back to 1 after a decrease below it, and is capped
    /// at m_totle_Num after an increase.
    /// </summary>
    private int m_buy_Num = 1;
    /// <summary>
    /// Upper limit for m_buy_Num. It is the remaining count passed in, or in use mode the smaller
    /// strength-based limit computed in ShowUseNumView.
    /// </summary>
    private int m_totle_Num = 1;
    /// <summary>
    /// Price per unit. Only the buy and exchange views set it; ShowUseNumView does not.
    /// </summary>
    private int m_unitPrice = 0;
    /// <summary>
    /// True for the buy and exchange views and false for the use view; it selects which branch
    /// onOKButton takes.
    /// </summary>
    private bool m_buy_Bool = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiBuyNum.xml");

        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);

        m_txt_cost_money1 = (UIText)m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text);
        m_txt_num = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);
        // Shows the starting amount of 1 before any entry method runs.
        m_txt_num.SetText(m_buy_Num.ToString());

        m_btn_add_one = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);
        m_btn_add_ten = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);

        m_btn_cut_one = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        m_btn_cut_ten = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);

        // Each delegate binds a fixed step, so the four buttons share the two handlers.
        m_btn_add_one.m_pCallBack = delegate() { addNumber(1); };
        m_btn_add_ten.m_pCallBack = delegate() { addNumber(10); };

        m_btn_cut_one.m_pCallBack = delegate() { cutNumber(1); };
        m_btn_cut_ten.m_pCallBack = delegate() { cutNumber(10); };

        UIButton btn_ok = (UIButton)m_uiPanel.GetObject("btn_ok", UIObject.UIObjectType.Button);
        btn_ok.m_pCallBack = delegate() { onOKButton(); };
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
        IGameUI<UIBuyNumSelect>.Close();
    }

    void onOKButton()
    {
        if (m_buy_Bool)
        {
            // Which UI is open decides the check. With ActivityFuZiDH, the total cost is compared
            // against m_totle_Num. With ActivityJieRiDH, the amount itself is compared against
            // m_totle_Num. With any other caller, the total cost is compared against diamonds.
            // ActivityFuZiDH is tested first, so its check applies when both activity UIs are
            // open.
            if (IGameUI<ActivityFuZiDH>.Instance(false) != null)
            {
                if (m_unitPrice * m_buy_Num > m_totle_Num)
                {
                    TipsManage.ShowTips(StringManager.GetString("FUZIDUIHUAN_1"), 2.0f);
                    return;
                }
            }
            else if (IGameUI<ActivityJieRiDH>.Instance(false) != null)
            {
                if (m_buy_Num > m_totle_Num)
                {
                    TipsManage.ShowTips(StringManager.GetString("FUZIDUIHUAN_1"), 2.0f);
                    return;
                }
            }
            else
            {
                // Example: unit price 20 and amount 6 against 100 diamonds gives 120 > 100, so the
                // tip shows and the picker stays open.
                if (m_unitPrice * m_buy_Num > RoleInfo.m_uDiamond)
                {
                    TipsManage.ShowTips(StringManager.GetString("KAIFUJIJIN_3"), 2.0f);
                    return;
                }
            }
            // Only the first open UI in this order receives the amount; later ones are skipped
            // even if they are open.
            if (IGameUI<ActivityDaoju>.Instance(false) != null)
            {
                IGameUI<ActivityDaoju>.Instance().sendNetWorkMessage(m_buy_Num);
            }
            else if (IGameUI<FubenFight>.Instance(false) != null)
            {
                IGameUI<FubenFight>.Instance().buyTiliCallback((uint)m_buy_Num);
            }
            else if (IGameUI<FubenFightJump>.Instance(false) != null)
            {
                IGameUI<FubenFightJump>.Instance().buyTiliCallback((uint)m_buy_Num);
            }
            else if (IGameUI<ActivityJieRiDH>.Instance(false) != null)
            {
                IGameUI<ActivityJieRiDH>.Instance().sendNetWorkMessage(m_buy_Num);
            }
            else if (IGameUI<ActivityFuZiDH>.Instance(false) != null)
            {
                IGameUI<ActivityFuZiDH>.Instance().sendNetWorkMessage(m_buy_Num);
            }
        }
        else 
        {
            // Each unit adds 25 strength, and the result may not pass 500. Example: 460 strength
            // with amount 2 gives 510, so the use is refused.
            uint _Max = RoleInfo.m_uStrength + (uint)(m_buy_Num * 25);
            if (_Max > 500)
            {
                TipsManage.ShowTips(StringManager.GetString("TILIUSELIMIT"), 2.0f);
                return;
            }
            // Unlike the buy path these are separate ifs, so both dungeon UIs get the callback
            // when both are open.
            if (IGameUI<FubenFight>.Instance(false) != null)
            {
                IGameUI<FubenFight>.Instance().useTiliCallback((uint)m_buy_Num);
            }
            if (IGameUI<FubenFightJump>.Instance(false) != null)
            {
                IGameUI<FubenFightJump>.Instance().useTiliCallback((uint)m_buy_Num);
            }
            //使用
        }
        // Reached only when the checks passed; every rejected case returns early and leaves the
        // picker open.
        IGameUI<UIBuyNumSelect>.Close();
    }

    void addNumber(int addNum)
    {
        // Example: limit 7, amount 1, +10 gives 11, which is clamped to 7. If the limit is 0, the
        // amount becomes 0 here.
        m_buy_Num += addNum;
        if(m_totle_Num < m_buy_Num) 
        {
            m_buy_Num = m_totle_Num;
        }
        m_txt_num.SetText(m_buy_Num.ToString());
        m_txt_cost_money1.SetText((m_unitPrice * m_buy_Num).ToString());
        // The cost text gets 0xffff0000 when the total cost exceeds the current diamonds and
        // 0xffffffff otherwise. The same rule is reapplied wherever the amount or price changes.
        m_txt_cost_money1.SetDefaultColor(m_unitPrice * m_buy_Num > RoleInfo.m_uDiamond ? 0xffff0000 : 0xffffffff);
    }

    void cutNumber(int addNum)
    {
        // Only the lower bound is enforced here. Example: amount 7 with -10 gives -3, which is
        // reset to 1.
        m_buy_Num -= addNum;
        if (m_buy_Num < 1)
        {
            m_buy_Num = 1;
        }
        m_txt_num.SetText(m_buy_Num.ToString());
        m_txt_cost_money1.SetText((m_unitPrice * m_buy_Num).ToString());
        m_txt_cost_money1.SetDefaultColor(m_unitPrice * m_buy_Num > RoleInfo.m_uDiamond ? 0xffff0000 : 0xffffffff);
    }

    /// <summary>
    /// Buy view: sets buy mode, the limit and the unit price, and loads the item's icon, colored
    /// name and description. It then shows the remaining times and the cost for the current amount,
    /// then the owned count for the item's reward type. It uses m_txt_cost_money1, so it must run
    /// after OnCreate.
    /// </summary>
    internal void ShowBuyNumView(uint defineid, uint count, uint RewardType,uint leftNum,uint unitPrice)
    {
        m_buy_Bool = true;
        m_totle_Num = (int)leftNum;
        m_unitPrice = (int)unitPrice;
        UIIcon ic = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineid);
        ic.LoadItem(item, true);
        UIText txt_name = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        UIText txt_desc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        txt_name.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        txt_desc.SetText(item.m_strDesc);
        UIText txt_left_times = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        txt_left_times.SetText(StringManager.GetString("ITEM_LEFTTIMES") + leftNum.ToString());

        m_txt_cost_money1.SetText((unitPrice * m_buy_Num).ToString());
        m_txt_cost_money1.SetDefaultColor(m_unitPrice * m_buy_Num > RoleInfo.m_uDiamond ? 0xffff0000 : 0xffffffff);

        string _HaveNum = "0";
        uint type = RewardType;
        uint id = defineid;
        // Branch order matters here. Plain items exclude the exp, gold and money commodity ids,
        // which fall through to the last two branches. Since && binds tighter than ||, those
        // branches read as "this reward type, or an item with one of these ids".
        if (type == (uint)RewardManager.ERewardType.ERT_ITEM && id   != (uint)RoleItem.ECommodity.ECommodity_exp
                                                             && id != (uint)RoleItem.ECommodity.ECommodity_gold
                                                             && id != (uint)RoleItem.ECommodity.ECommodity_money)
        {
            _HaveNum = RoleItem.GetPlayerCommodityCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_PARTNER)
        {
            _HaveNum = RolePartner.BagGetPartnerCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_EQUIP)
        {
            _HaveNum = RoleItem.GetPlayerEquipCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_FABAO)
        {
            _HaveNum = RoleItem.GetPlayerFabaoCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_MONEY ||type == (uint)RewardManager.ERewardType.ERT_ITEM && id == (uint)RoleItem.ECommodity.ECommodity_money)
        {
            // The money group shows the diamond balance and the exp/gold group shows m_uMoney,
            // both formatted by GameCommon.changeWan with 100. A type that matches no branch keeps
            // "0".
            _HaveNum = GameCommon.changeWan(RoleInfo.m_uDiamond,100);
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_EXP || type == (uint)RewardManager.ERewardType.ERT_ITEM && (id == (uint)RoleItem.ECommodity.ECommodity_gold || id == (uint)RoleItem.ECommodity.ECommodity_exp))
        {
            _HaveNum = GameCommon.changeWan(RoleInfo.m_uMoney,100);
        }
        UIText txt_has_num = (UIText)m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text);
        txt_has_num.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + _HaveNum);
    }

    /// <summary>
    /// 兑换方法
    /// </summary>
    internal void ShowDuihuanBuyNumView(uint defineid, uint count, uint RewardType, uint leftNum, uint unitPrice)
    {
        // Runs the same setup and owned-count logic as ShowBuyNumView, and also sets buy mode, so
        // onOKButton takes the buy path.
        m_buy_Bool = true;
        m_totle_Num = (int)leftNum;
        m_unitPrice = (int)unitPrice;
        UIIcon ic = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineid);
        ic.LoadItem(item, true);
        UIText txt_name = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        UIText txt_desc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        txt_name.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        txt_desc.SetText(item.m_strDesc);
        UIText txt_left_times = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        txt_left_times.SetText(StringManager.GetString("ITEM_LEFTTIMES") + leftNum.ToString());

        m_txt_cost_money1.SetText((unitPrice * m_buy_Num).ToString());
        m_txt_cost_money1.SetDefaultColor(m_unitPrice * m_buy_Num > RoleInfo.m_uDiamond ? 0xffff0000 : 0xffffffff);

        string _HaveNum = "0";
        uint type = RewardType;
        uint id = defineid;
        if (type == (uint)RewardManager.ERewardType.ERT_ITEM && id != (uint)RoleItem.ECommodity.ECommodity_exp
                                                             && id != (uint)RoleItem.ECommodity.ECommodity_gold
                                                             && id != (uint)RoleItem.ECommodity.ECommodity_money)
        {
            _HaveNum = RoleItem.GetPlayerCommodityCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_PARTNER)
        {
            _HaveNum = RolePartner.BagGetPartnerCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_EQUIP)
        {
            _HaveNum = RoleItem.GetPlayerEquipCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_FABAO)
        {
            _HaveNum = RoleItem.GetPlayerFabaoCount(id).ToString();
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_MONEY || type == (uint)RewardManager.ERewardType.ERT_ITEM && id == (uint)RoleItem.ECommodity.ECommodity_money)
        {
            _HaveNum = GameCommon.changeWan(RoleInfo.m_uDiamond, 100);
        }
        else if (type == (uint)RewardManager.ERewardType.ERT_EXP || type == (uint)RewardManager.ERewardType.ERT_ITEM && (id == (uint)RoleItem.ECommodity.ECommodity_gold || id == (uint)RoleItem.ECommodity.ECommodity_exp))
        {
            _HaveNum = GameCommon.changeWan(RoleInfo.m_uMoney, 100);
        }
        UIText txt_has_num = (UIText)m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text);
        txt_has_num.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + _HaveNum);
        // Hidden after the shared setup, so in exchange mode the cost text, money icon and total
        // label are filled but not shown.
        m_txt_cost_money1.SetVisible(false);
        m_uiPanel.SetObjectVisible("image_money1", false);
        m_uiPanel.SetObjectVisible("txt_all", false);
    }

    internal void ShowUseNumView(uint defineid, uint count, uint RewardType, uint leftNum)
    {
        // Use mode: onOKButton checks strength instead of currency and calls the use callbacks.
        m_buy_Bool = false;
        m_totle_Num = (int)leftNum;

        UIIcon ic = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineid);
        ic.LoadItem(item, true);
        UIText txt_name = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        UIText txt_desc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        txt_name.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        txt_desc.SetText(item.m_strDesc);

        // Takes the first entry whose define id is the tili type. If none exists, the freshly
        // constructed default config is used.
        PartnerAutoInc.AutoIncConfig obj = new PartnerAutoInc.AutoIncConfig();
        for (int i = 0; i < PartnerAutoInc.m_PartnerAutoInc.Count; i++)
        {
            if (PartnerAutoInc.m_PartnerAutoInc[i].m_uDefineID == (uint)PartnerAutoInc.EIncIDType.tili)
            {
                obj = PartnerAutoInc.m_PartnerAutoInc[i];
                break;
            }
        }

        // Number of units that still fit under the config's strength cap at 25 per unit. Example:
        // a cap of 500 with 430 strength gives 70 / 25 = 2.
        uint canUseNum = (obj.m_uOverLimit  - RoleInfo.m_uStrength)/ 25;

        UIText txt_left_times = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        // The shown count and the limit become the smaller of leftNum and canUseNum. With leftNum
        // 5 and canUseNum 2 both become 2, while with leftNum 1 the limit stays 1.
        if (leftNum < canUseNum)
        {
            txt_left_times.SetText(StringManager.GetString("ITEM_LEFTUSETIMES") + leftNum.ToString());
        }
        else 
        {
            txt_left_times.SetText(StringManager.GetString("ITEM_LEFTUSETIMES") + canUseNum.ToString());
            m_totle_Num = (int)canUseNum;
        }

        UIImage img_money = (UIImage)m_uiPanel.GetObject("image_money1", UIObject.UIObjectType.Image);
        img_money.SetVisible(false);
        UIText txt_all = (UIText)m_uiPanel.GetObject("txt_all", UIObject.UIObjectType.Text);
        txt_all.SetVisible(false);
        UIImage image_use = (UIImage)m_uiPanel.GetObject("txt_hela_tongguan", UIObject.UIObjectType.Image);
        // Loads a different sprite into that slot for the use view. The cost text, money icon and
        // total label are all hidden in this mode.
        image_use.Load("shop_tanchu_zuanshi", false);

        m_txt_cost_money1.SetVisible(false);
    }
}
