/*
 * Lets the player turn stored offline experience into real experience by paying stamina plus
 * either gold or diamonds. OnCreate binds the widgets and calls ShowUI, which derives the costs
 * from the stored experience and the role level, colours each cost the player can't meet and keeps
 * the costs in fields. A pay button checks stamina and then the chosen currency, and opens a buy
 * or top-up panel on a shortfall. Otherwise it asks for confirmation, and the confirmation
 * callback sends the exchange request. A progress ball shows the stored share of a full bar and
 * scrolls every frame.
 */
using UnityEngine;

/// <summary>
/// UIofflineExp 类
/// </summary>
class UIofflineExp : IGameUI<UIofflineExp>
{
    private UIPanel m_uiPanel = null;

    private UIText m_allExp;

    private UIText m_tiliNum0;
    private UIText m_jinbiNum;
    private UIText m_jinbiExp;
    private UIButton m_jinbiBtn;

    private UIText m_tiliNum1;
    private UIText m_zuanshiNum;
    private UIText m_zuanshiExp;
    private UIButton m_zuanshiBtn;

    private float m_tiliNeed;
    private float m_jinbiNeed;
    private float m_zuanshiNeed;
    //私有数据==================

    class JinDu
    {
        internal UIImage _imageJinDu;
        internal UIRect _rectInitUv = new UIRect();
        internal float _fValue = 0;

        //改变比例值
        public void SetValue(float fValue)
        {
            if (_imageJinDu != null)
            {
                _fValue = fValue;
                // Shifts the top edge by the unfilled share of the height and keeps the height
                // unchanged. With value 0.6, the top becomes the initial top minus 0.4 of the
                // initial height.
                _imageJinDu.m_Render.m_rcUV.m_fTop = _rectInitUv.m_fTop - _rectInitUv.GetHeight() * (1 - _fValue);
                _imageJinDu.m_Render.m_rcUV.m_fBottom = _imageJinDu.m_Render.m_rcUV.m_fTop + _rectInitUv.GetHeight();
                UIMeshBuilder.AddBuildMesh(_imageJinDu.m_pOwner);
            }
        }

        public void SetWave(float fTime)
        {
            if (_imageJinDu != null)
            {

                // Mathf.Repeat wraps the scaled time into a range equal to the initial right edge
                // minus the left edge minus a third of the width. A window one third of the width
                // wide slides across that range, so the texture scrolls sideways and jumps back at
                // the end.
                float fX = Mathf.Repeat(fTime / 20, _rectInitUv.m_fRight - _rectInitUv.GetWidth() / 3 - _rectInitUv.m_fLeft);
                _imageJinDu.m_Render.m_rcUV.m_fLeft = _rectInitUv.m_fLeft + fX;
                _imageJinDu.m_Render.m_rcUV.m_fRight = _imageJinDu.m_Render.m_rcUV.m_fLeft + _rectInitUv.GetWidth() / 3;
                UIMeshBuilder.AddBuildMesh(_imageJinDu.m_pOwner);
            }
        }
    }

    JinDu m_JinDu = new JinDu();

    internal static bool IS_SHOWED = false;

    //创建UI
    protected override void OnCreate()
    {
        // A stamina change reruns SetTiliText, so both stamina cost labels recolour.
        RegEvent(EventManager.EventType.EnergyChange, SetTiliText);
        //创建面板
        m_uiPanel = UIManager.CreatePanel("ui/uiofflineexp.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_allExp = (UIText)m_uiPanel.GetObject("allexp_num", UIObject.UIObjectType.Text);

        m_tiliNum0 = (UIText)m_uiPanel.GetObject("tilinum0", UIObject.UIObjectType.Text);
        m_jinbiNum = (UIText)m_uiPanel.GetObject("jinbinum", UIObject.UIObjectType.Text);
        m_jinbiExp = (UIText)m_uiPanel.GetObject("jinbiexp", UIObject.UIObjectType.Text);
        m_jinbiBtn = (UIButton)m_uiPanel.GetObject("jinbibtn", UIObject.UIObjectType.Button);

        m_tiliNum1 = (UIText)m_uiPanel.GetObject("tilinum1", UIObject.UIObjectType.Text);
        m_zuanshiNum = (UIText)m_uiPanel.GetObject("zuanshinum", UIObject.UIObjectType.Text);
        m_zuanshiExp = (UIText)m_uiPanel.GetObject("zuanshiexp", UIObject.UIObjectType.Text);
        m_zuanshiBtn = (UIButton)m_uiPanel.GetObject("zuanshibtn", UIObject.UIObjectType.Button);

        m_jinbiBtn.m_pCallBack = () =>
        {
            OnClickCharge(1);
        };

        m_zuanshiBtn.m_pCallBack = () =>
        {
            OnClickCharge(2);
        };

        m_JinDu._imageJinDu = (UIImage)m_uiPanel.GetObject("jinduqiu", UIObject.UIObjectType.Image);
        m_JinDu._rectInitUv.SetRect(m_JinDu._imageJinDu.m_Render.m_rcUV);
        //显示
        ShowUI();
    }

    //销毁UI
    protected override void OnDestroy()
    {
        //销毁变量
        m_JinDu._imageJinDu.m_Render.m_rcUV.SetRect(m_JinDu._rectInitUv);

        //销毁面板
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        m_JinDu.SetWave(Time.time);
    }

    void SetTiliText()
    {
        // Computes the same stamina cost as ShowUI, again, so the colour follows the current
        // stamina. The stored m_tiliNeed is not updated here.
        float fTiliNeed = (float)OffLineExpManage.m_offlineExp / RoleInfo.m_uLevel;

        string strTiLi = "";
        if (RoleInfo.m_uStrength < fTiliNeed)
        {
            strTiLi = "#cff0000";
        }

        m_tiliNum0.SetText(strTiLi + Mathf.Ceil(fTiliNeed).ToString());
        m_tiliNum1.SetText(strTiLi + Mathf.Ceil(fTiliNeed).ToString());
    }

    void ShowUI()
    {
        //当投钟经验/满经验数	
        float allExp = RoleInfo.m_uLevel * 500;
        // A full bar is level times 500 experience, and the ratio is capped at 1. At level 10 with
        // 3000 stored, the bar is 5000 and fills to 0.6, while 6000 stored still shows a full bar.
        float allExpNum = OffLineExpManage.m_offlineExp / allExp;

        //经验条显示
        if (allExpNum > 1)
        {
            allExpNum = 1;
        }
        m_JinDu.SetValue(allExpNum);

        //设置离线经验值
        m_allExp.SetText(OffLineExpManage.m_offlineExp.ToString() + "/" + allExp);

        float fTiliNeed = (float)OffLineExpManage.m_offlineExp / RoleInfo.m_uLevel;

        string strTiLi = "";
        string strJinbi = "";
        string strZuanshi = "";
        if (RoleInfo.m_uStrength < fTiliNeed)
        {
            strTiLi = "#cff0000";
        }

        m_tiliNum0.SetText(strTiLi + Mathf.Ceil(fTiliNeed).ToString());
        m_tiliNum1.SetText(strTiLi + Mathf.Ceil(fTiliNeed).ToString());

        // The diamond cost is the stamina cost divided by 2.5 and rounded up, and the gold cost is
        // 1000 times that. In the example, stamina is 3000 / 10 = 300, diamonds are 120 and gold
        // is 120000.
        float fZuanshiNeed = Mathf.Ceil(fTiliNeed / 2.5f);

        m_tiliNeed = fTiliNeed;
        m_jinbiNeed = fZuanshiNeed * 1000;
        m_zuanshiNeed = fZuanshiNeed;

        if (RoleInfo.m_uMoney < m_jinbiNeed)
        {
            strJinbi = "#cff0000";
        }
        if (RoleInfo.m_uDiamond < m_zuanshiNeed)
        {
            strZuanshi = "#cff0000";
        }

        m_zuanshiNum.SetText(strZuanshi + (fZuanshiNeed).ToString());
        m_jinbiNum.SetText(strJinbi + (fZuanshiNeed * 1000).ToString());

        m_jinbiExp.SetText(OffLineExpManage.m_offlineExp.ToString() + StringManager.GetString("JINBI_JIANGCHI"));
        // The diamond option grants twice the stored experience, while the gold option grants the
        // stored amount.
        m_zuanshiExp.SetText((OffLineExpManage.m_offlineExp * 2).ToString() + StringManager.GetString("ZUANSHI_JIANGCHI"));
    }

    /// <summary>
    /// 弹出对话框 充值体力回调函数
    /// </summary>
    void CostEnergyCallBack(int btnIdnex, object param)
    {
        // param is the boxed uint type passed by OnClickCharge, so the unboxing cast matches.
        // Button 0 is the first text, OK, and any other button sends nothing.
        uint type = (uint)param;
        if (btnIdnex == 0)
        {
            //转换经验
            CS_OfflineExpExChange send = new CS_OfflineExpExChange();
            send.exchangetype = (byte)type;
            Network.Send(send);
        }
    }

    /// <summary>
    /// 点击领取经验
    /// </summary>
    void OnClickCharge(uint type)
    {
        // A stamina shortfall opens the stamina purchase panel instead of the confirmation. When
        // the commodity record exists, the panel opens only if its count is above zero. When the
        // record doesn't exist, it opens only if the shop lists the goods.
        if (RoleInfo.m_uStrength < m_tiliNeed)
        {
            RoleItem.CommodityItem haveItem = RoleItem.GetPlayerCommodity(40003);
            ItemCommodity.Config comItem = ItemCommodity.GetCommodity(40003);

            if (haveItem != null)
            {
                uint ownNum = haveItem.m_uCount;
                if (ownNum > 0)
                {
                    StoreItem goodsInfo = ShopManager.GetGoodsInfo(40003);
                    IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
                }
            }
            else
            {
                StoreItem goodsInfo = ShopManager.GetGoodsInfo(40003);
                if (goodsInfo == null)
                {
                    return;
                }
                uint buyTimesLeft = (uint)goodsInfo.buytimes;
                IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_TILI);
            }
        }
        else
        {
            //计算需要的金币和钻石数量
            if (type == 1)
            {
                // Type 1 pays in gold and opens the way-to-get panel for commodity 50001 when gold
                // is short. Type 2 pays in diamonds and opens the top-up box when diamonds are
                // short.
                if (RoleInfo.m_uMoney < m_jinbiNeed)
                {
                    Item.Config cfgItem = ItemCommodity.GetCommodity(50001);
                    IGameUI<ItemGetWay>.Instance(true).ShowGetway(cfgItem);
                    return;
                }
            }
            else
            {
                if (RoleInfo.m_uDiamond < m_zuanshiNeed)
                {
                    PayManager.ShowChargeBox();
                    return;
                }
            }
            //显示弹出面板      
            string tips = "";
            if (type == 1)
            {
                tips = StringManager.GetString("LX_SFHF") + (int)m_tiliNeed + StringManager.GetString("LX_TLH") + m_jinbiNeed + StringManager.GetString("LX_JBGM") + OffLineExpManage.m_offlineExp + StringManager.GetString("LX_JY");
            }
            else
            {
                tips = StringManager.GetString("LX_SFHF") + (int)m_tiliNeed + StringManager.GetString("LX_TLH") + m_zuanshiNeed + StringManager.GetString("LX_ZSGM") + OffLineExpManage.m_offlineExp * 2 + StringManager.GetString("LX_JY");
            }
            string[] strButtonText = new string[] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
            // The type is passed as the callback parameter, so CostEnergyCallBack sends the
            // exchange for the option that was clicked.
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBoxWithParam(tips, strButtonText, CostEnergyCallBack , type, "", "", true);
        }
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    void OnClickClose()
    {
        Close(true);
    }
}
