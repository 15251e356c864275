/*
 * Builds the bag window from its panel layout and keeps six tabs, each pairing an item type with a
 * process object that fills the shared item list. OnCreate must run first: it wires every widget,
 * fills the tabs, selects the Commodity tab, registers the refresh events, sets the red dots and
 * hides tabs that are not yet open. m_CurrentBag, set only in showListData, is the shared state
 * that each refresh handler checks before passing work to the current tab's process. OnUpdate runs
 * every frame to reposition the red dots and toggle the scroll arrows. While m_bSelling is set,
 * the close button leaves selling and redraws the current tab instead of closing the window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包
/// </summary>
class BagMain : IGameUI<BagMain>
{
    /// <summary>
    /// Line templates of the bag list: 0 is the grid line of four items.
    /// </summary>
    internal enum LIST_LEVEL
    {
        NORMAL = 0,
    }
    internal UIPanel m_uiPanel = null;
    internal UIList m_List = null;
    internal UIText m_TextItemCount = null;
    /// <summary>
    /// The three backgrounds are found and hidden in OnCreate, and nothing in this class shows them
    /// again.
    /// </summary>
    internal UIImage[] m_image_capacity_bg = new UIImage[3];    //使用情况的背景

    internal UIImage m_emptyBagImage0 = null;
    internal UIImage m_emptyBagImage1 = null;

    internal UIObject3D m_ListArrowObj = null;   //列表向下的箭头
    internal UIObject3D m_ListShangObj = null;   //列表向上的箭头

    internal UIButton m_ButtonSell = null;
    internal UIButton m_ButtonSellAll = null;
    internal UIText m_ButonSellText = null;
    internal UIText m_ButtonSellAllText = null;
    
    internal UIButton m_ButtonTujian = null;
    internal UIButton m_ButtonTujianText = null;
    internal UIButton m_ButtonAddSize = null;

    /// <summary>
    /// Ties one tab's widgets to its item type and list process; m_textName keeps the plain label
    /// so showListData can rebuild the text with a prefix on every switch.
    /// </summary>
    internal class BagType
    {
        internal Item.ItemType m_Type;
        internal IBagProcess m_Process;

        internal UIButton m_btnSelect;
        internal UIImage m_RedPoint;
        internal UIText m_Text;
        internal string m_textName;
    };

    /// <summary>
    /// Index order is fixed in OnCreate (0 Equip, 1 CommoditySP, 2 Fabao, 3 Commodity, 4 Awakening,
    /// 5 ZhenFaSP), and switchBagType and the red-dot slots rely on these same indices.
    /// </summary>
    internal BagType[] m_BagType = new BagType[6];
    /// <summary>
    /// Set only by showListData. OnCreate selects a tab before it registers events, so the event
    /// handlers that dereference this field find it set.
    /// </summary>
    internal BagType m_CurrentBag = null;

    /// <summary>
    /// When true, OnClickClose clears it and redraws the current tab instead of closing; OnClickTab
    /// also clears it.
    /// </summary>
    internal bool m_bSelling = false;

    bool m_bTableSound = false;

    //装备列表滚动条所处的位置
    //第一次进入不用做列表的位置计算, 把初始位置设置为0
    //下面三个参数存储每个背包的滚动条的位置。
    internal float m_CommoditySlider = 0.0f;
    internal float m_equipSlider = 0.0f;
    internal float m_faBaoSlider = 0.0f;

    /// <summary>
    /// Six slots line up with the tab indices, but only 1, 3 and 5 are filled in OnCreate; the
    /// others stay null, and UpdateButtonRedPoint skips null slots.
    /// </summary>
    UIImage[] m_imageRedList = new UIImage[6];

    protected override void OnCreate()
    {
        m_bTableSound = false;

        // Every lookup below searches this panel by name, so the panel has to exist before any
        // widget is fetched.
        m_uiPanel = UIManager.CreatePanel("ui/uibag.xml");

        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnClickClose;
        }

        m_TextItemCount =(UIText) m_uiPanel.GetObject("txtbagsize", UIObject.UIObjectType.Text);

        m_ButtonAddSize = (UIButton)m_uiPanel.SetCallBack("bagsizeadd", OnClickAddSize, UIObject.UIObjectType.Button);
        m_ButtonSell = (UIButton)m_uiPanel.SetCallBack("chushou", OnClickSell, UIObject.UIObjectType.Button);
        m_ButtonSellAll = (UIButton)m_uiPanel.SetCallBack("yijianchushou", OnClickSellAll, UIObject.UIObjectType.Button);
        // The sell-all button and its text start hidden; when pressed, OnClickSellAll passes the
        // request to the current tab's process.
        m_ButtonSellAll.SetVisible(false);

        for (int i = 0; i < 3; i++)
        {
            // The widget names are image_capacity_bg0 to image_capacity_bg2, one for each loop
            // pass.
            m_image_capacity_bg[i] = (UIImage)m_uiPanel.GetObject("image_capacity_bg" + i.ToString(), UIObject.UIObjectType.Image);
            m_image_capacity_bg[i].SetVisible(false);
        }

        m_ButonSellText = m_uiPanel.GetObject("txt_chushou", UIObject.UIObjectType.Text) as UIText;
        m_ButtonSellAllText = m_uiPanel.GetObject("txt_yijianchushou", UIObject.UIObjectType.Text) as UIText;
        m_ButtonSellAllText.SetVisible(false);

        m_ButtonTujian = m_uiPanel.GetObject("tujian", UIObject.UIObjectType.Button) as UIButton;
        m_ButtonTujian.SetVisible(false);
        m_ButtonTujian.m_pCallBack = OnTujian;
        // Both the picture-book button and its text run OnTujian, so a click on either opens the
        // same window.
        m_ButtonTujianText = m_uiPanel.GetObject("wenzi_tujian", UIObject.UIObjectType.Button) as UIButton;
        m_ButtonTujianText.SetVisible(false);
        m_ButtonTujianText.m_pCallBack = OnTujian;

        m_imageRedList[1] = (UIImage)m_uiPanel.GetObject("red1", UIObject.UIObjectType.Image);
        m_imageRedList[3] = (UIImage)m_uiPanel.GetObject("red3", UIObject.UIObjectType.Image);
        m_imageRedList[5] = (UIImage)m_uiPanel.GetObject("red5", UIObject.UIObjectType.Image);

        m_emptyBagImage0 = (UIImage)m_uiPanel.GetObject("bag_kongbg", UIObject.UIObjectType.Image);
        m_emptyBagImage1 = (UIImage)m_uiPanel.GetObject("meirongshi", UIObject.UIObjectType.Image);
        m_emptyBagImage0.SetVisible(false);
        m_emptyBagImage1.SetVisible(false);

        m_List = (UIList)m_uiPanel.GetObject("listbag", UIObject.UIObjectType.List);
        {
            //初始化背包类型
            for (int i = 0; i < m_BagType.Length; i++)
            {
                BagType bt = new BagType();
                m_BagType[i] = bt;

                // Tab widgets are named btntable0 to btntable5 and txtname0 to txtname5, and their
                // labels come from the keys BAGTABLENAME0 to BAGTABLENAME5. All tabs share
                // OnClickTab, which tells them apart by the sender.
                bt.m_btnSelect = (UIButton)m_uiPanel.GetObject("btntable" + i, UIObject.UIObjectType.Button);
                bt.m_btnSelect.m_pCallBack = OnClickTab;
                bt.m_RedPoint = null;
                bt.m_Text = (UIText)m_uiPanel.GetObject("txtname" + i, UIObject.UIObjectType.Text);
                string strName = StringManager.GetString("BAGTABLENAME" + i);
                bt.m_Text.SetText(strName);
                bt.m_textName = strName;
            }
            // This type order has to match the index cases in switchBagType and the red-dot
            // indices 1, 3 and 5 used in OnUpdate.
            m_BagType[0].m_Type = Item.ItemType.Equip;      //装备背包
            m_BagType[1].m_Type = Item.ItemType.CommoditySP;     //消耗
            m_BagType[2].m_Type = Item.ItemType.Fabao;      //法宝
            m_BagType[3].m_Type = Item.ItemType.Commodity;  //道具
            m_BagType[4].m_Type = Item.ItemType.Awakening;  //研磨剂
            m_BagType[5].m_Type = Item.ItemType.ZhenFaSP;   //阵法碎片

            //装备列表
            m_BagType[0].m_Process = new BagProcessEquip();
            //消耗品列表
            m_BagType[1].m_Process = new BagProcessCommoditySP();
            //法宝列表
            m_BagType[2].m_Process = new BagProcessFabao();
            //物品列表
            m_BagType[3].m_Process = new BagProcessCommodity();
            //研磨剂列表
            m_BagType[4].m_Process = new BagProcessAwakening();
            //阵法碎片列表
            m_BagType[5].m_Process = new BagProcessZhenFaSP();
        }

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        // Both arrows load their effect once here and start hidden; from then on, judgeArrowShow
        // decides their visibility every frame.
        m_ListArrowObj.LoadUIEffect(111u);
        m_ListShangObj.LoadUIEffect(112u);
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        //默认显示道具
        SwitchTab(m_BagType[3]);

        // The handlers below read m_CurrentBag, which the SwitchTab call just above has already
        // set.
        RegEvent(EventManager.EventType.RefreshCommodity, OnRefreshCommodity);
        RegEvent(EventManager.EventType.RefreshEquip, OnRefreshEquip);
        RegEvent(EventManager.EventType.RefreshFabao, OnRefreshFabao);
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);

        // The same red-dot values are computed again in OnRefreshCommodity whenever items change.
        bool bState = GameCommon.OnRefreshCommodityState();
        if (m_imageRedList[1] != null)
        {
            m_imageRedList[1].SetVisible(bState);
        }

        bool bGiftState = GameCommon.OnRefreshCommodityGift();
        //这里策划还没讨论好，先屏蔽掉指引
        bGiftState = false;
        if (m_imageRedList[3] != null)
        {
            m_imageRedList[3].SetVisible(bGiftState);
        }

        if (m_imageRedList[5] != null)
        {
            //阵法碎片合成的红点显示
            m_imageRedList[5].SetVisible((ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77u)) && GameCommon.GetZhenFaComposeState());
        }

        if (!OpenLimit.GetOpen(26u))
        {
            // Only the Awakening tab's button and label are hidden; its BagType entry and process
            // stay in m_BagType.
            m_BagType[4].m_btnSelect.SetVisible(false);
            m_BagType[4].m_Text.SetVisible(false);
        }

        //阵法碎片页面的入口
        if (!ModuleManager.GetModuleState(EModule.ZhenFa) || !OpenLimit.GetOpen(77u))
        {
            // The shard tab is hidden under the same module and open check that controls its red
            // dot.
            m_BagType[5].m_btnSelect.SetVisible(false);
            m_BagType[5].m_Text.SetVisible(false);
        }

        // The money bar shows level, ZDL, money and diamond, and is then attached to this panel as
        // its parent.
        List<UIMoneyInfoList.MoneyType> kMoneyTypes = new List<UIMoneyInfoList.MoneyType>();
        kMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        kMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        kMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        kMoneyTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(kMoneyTypes, 200);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Runs every frame: first the arrow visibility, then the red-dot offsets for tabs 1, 3 and
        // 5.
        judgeArrowShow();

        UpdateButtonRedPoint(m_BagType[1].m_btnSelect, m_imageRedList[1]);
        UpdateButtonRedPoint(m_BagType[3].m_btnSelect, m_imageRedList[3]);
        UpdateButtonRedPoint(m_BagType[5].m_btnSelect, m_imageRedList[5]);
    }

    /// <summary>
    /// Moves the red dot 19 units right while the button state is not 0. For example, with m_fInitX
    /// 100 the dot sits at 100 for state 0 and at 119 otherwise. SetPosition is called only when
    /// the target differs from the current rect, so a steady state costs no moves.
    /// </summary>
    void UpdateButtonRedPoint(UIButton btn, UIObject red)
    {
        if (btn == null || red == null)
        {
            return;
        }

        float xPos = red.m_fInitX;
        float yPos = red.m_fInitY;
        if (btn.m_nState != 0)
        {
            xPos += 19.0f;
        }

        if (xPos != red.m_Rect.m_fLeft || yPos != red.m_Rect.m_fTop)
        {
            red.SetPosition(xPos, yPos);
        }
    }

    void judgeArrowShow()
    {
        // While the list is still rolling, both arrows stay hidden, and they are only judged again
        // once it stops.
        if (m_List.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            float sliderH = m_List.m_Scroll.m_fSlider;
            // The up arrow shows once the slider value reaches 1.
            if (sliderH < 1)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }
            // The down arrow shows while list size plus 10 fits within element size minus slider.
            // For example, with element size 800 and list size 400, a slider of 300 gives 410 <=
            // 500, so it shows; a slider of 400 gives 410 <= 400, so it is hidden.
            float sliderT = m_List.m_fListSize + 10;
            float allLength = m_List.m_fElementSize - sliderH;
            if (sliderT <= allLength)
            {
                m_ListArrowObj.SetVisible(true);
            }
            else
            {
                m_ListArrowObj.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the list only when the current tab is CommoditySP, Awakening or ZhenFaSP. The red
    /// dots and the two activity red-dot checks are updated whatever tab is current.
    /// </summary>
    internal void OnRefreshCommodity()
    {
        if (m_CurrentBag.m_Type == Item.ItemType.CommoditySP)
        {
            //如果当前背包的类型是消耗品，则刷新消耗品列表
            m_CurrentBag.m_Process.CreateIconList();

        }
        if (m_CurrentBag.m_Type == Item.ItemType.Awakening)
        {
            //刷新研磨剂
            m_CurrentBag.m_Process.CreateIconList();
        }
        if (m_CurrentBag.m_Type == Item.ItemType.ZhenFaSP)
        {
            m_CurrentBag.m_Process.CreateIconList();
        }
        bool bState = GameCommon.OnRefreshCommodityState();
        if (m_imageRedList[1] != null)
        {
            m_imageRedList[1].SetVisible(bState);
        }

        bool bGiftState = GameCommon.OnRefreshCommodityGift();

        //这里策划还没讨论好，先屏蔽掉指引
        bGiftState = false;
        if (m_imageRedList[3] != null)
        {
            m_imageRedList[3].SetVisible(bGiftState);
        }

        if (m_imageRedList[5] != null)
        {
            // Here the shard dot uses only the compose state, without the module and open check
            // used in OnCreate.
            m_imageRedList[5].SetVisible(GameCommon.GetZhenFaComposeState());
        }

        ActivityManage.judgeFuZiDHRed();
        ActivityManage.judgeJieRiDHRed();
    }

    /// <summary>
    /// The inventory message is passed on only while the Commodity tab is current; on any other tab
    /// it is ignored, and that tab rebuilds its list through showListData when it is next shown.
    /// </summary>
    internal void refreshCommodityList(SC_InventoryList msg)
    {
        //刷新道具列表. 
        if (m_CurrentBag.m_Type == Item.ItemType.Commodity)
        {
            m_CurrentBag.m_Process.refreshCommodityList(msg);
        }
    }

    /// <summary>
    /// The delete flag goes to the equip process unchanged; nothing happens unless the Equip tab is
    /// current.
    /// </summary>
    internal void refreshEquipList(ISerializePacket msg, bool delete = false)
    {
        //召回了一个道具，此时要重新计算背包的使用情况。刷新背包
        if (m_CurrentBag.m_Type == Item.ItemType.Equip)
        {
            m_CurrentBag.m_Process.refreshEquipList(msg, delete);
        }
    }

    internal void OnRefreshEquip()
    {
        if (m_CurrentBag.m_Type == Item.ItemType.Equip)
        {
            m_CurrentBag.m_Process.CreateIconList();
        }
    }

    internal void refreshFaBaoList(ISerializePacket msg, bool delete = false)
    {
        //刷新法宝列表
        if (m_CurrentBag.m_Type == Item.ItemType.Fabao)
        {
            m_CurrentBag.m_Process.refreshFaBaoList(msg, delete);
        }
    }

    internal void OnRefreshFabao()
    {
        if (m_CurrentBag.m_Type == Item.ItemType.Fabao)
        {
            m_CurrentBag.m_Process.CreateIconList();
        }
    }

    /// <summary>
    /// On the Equip or Fabao tab, the tab is redrawn through showListData, which also resets the
    /// tab styling; other tabs are not touched.
    /// </summary>
    void OnPartnerChange()
    {
        if (m_CurrentBag.m_Type == Item.ItemType.Equip || m_CurrentBag.m_Type == Item.ItemType.Fabao)
        {
            showListData(m_CurrentBag);
        }
    }

    /////////////////////////////////////////////////
    /// internal function
    /////////////////////////////////////////////////
    internal void switchBagType(Item.ItemType type)
    {
        // Maps a type to its fixed tab index; a type with no case, such as ZhenFaSP, leaves the
        // current tab unchanged.
        switch (type)
        {
            case Item.ItemType.Equip:
                {
                    //切换装备标签
                    SwitchTab(m_BagType[0]);
                    break;
                }
            case Item.ItemType.CommoditySP:
                {
                    SwitchTab(m_BagType[1]);
                    break;
                }
            case Item.ItemType.Fabao:
                {
                    //切换法宝标签
                    SwitchTab(m_BagType[2]);
                    break;
                }
            case Item.ItemType.Commodity:
                {
                    //切换道具标签
                    SwitchTab(m_BagType[3]);
                    break;
                }
            case Item.ItemType.Awakening:
                {
                    //切换研磨剂标签
                    SwitchTab(m_BagType[4]);
                    break;
                }
        }
    }

    /// <summary>
    /// Finds a tab by matching item type rather than by reference, presses its button and shows its
    /// data. Unlike SwitchTab, it skips the guide check and the list animation reset.
    /// </summary>
    internal void BackSwitchTab(BagType type)
    {
        for (int i = 0; i < m_BagType.Length; ++i)
        {
            if (m_BagType[i].m_Type == type.m_Type)
            {
                m_BagType[i].m_btnSelect.SetState(UIButton.ButtonState.BUTTON_STATE_PRESSED);
                showListData(m_BagType[i]);
            }
        }
    }

    /// <summary>
    /// Order matters: the guide step for equipment comes first, then the list data and tab styling,
    /// and the list animation is restarted last.
    /// </summary>
    internal void SwitchTab(BagType type)
    {
        if (type.m_Type == Item.ItemType.Equip)       
        {
            //引导玩家选择装备
            if (GuideManager.IsCurrentGuide("jinglian04"))
            {
                GuideManager.StartGuide("jinglian05", null);
            }
        }


        showListData(type);

        // The animation restart is scheduled for the frame after the current one.
        m_List.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
    }

    /// <summary>
    /// 根据类型切换对应的页签
    /// </summary>
    internal void SwitchTabByType(Item.ItemType type)
    {
        // Only the first five tabs are searched, and the first one whose type matches is switched
        // to; if none matches, nothing happens.
        for (int i = 0; i < 5; i++)
        {
            if (m_BagType[i].m_Type == type)
            {
                SwitchTab(m_BagType[i]);
                return;
            }
        }
    }

    /// <summary>
    /// 显示不同背包的数据
    /// </summary>
    void showListData(BagType type)
    {
        // The current tab is set before the null-process check, so the event handlers follow this
        // tab even when it has no process to draw.
        m_CurrentBag = type;

        if (type.m_Process == null)
        {
            return;
        }

        type.m_Process.CreateIconList();

        type.m_btnSelect.SetState(UIButton.ButtonState.BUTTON_STATE_PRESSED);

        // The selected tab gets font scale 1.1 and one text prefix, and every other tab gets 1.0
        // and the other prefix, each prefix placed before the stored m_textName.
        for (int i = 0; i < m_BagType.Length; ++i)
        {
            if (m_BagType[i] != type)
            {
                m_BagType[i].m_btnSelect.SetState(UIButton.ButtonState.BUTTON_STATE_NORMAL);
                m_BagType[i].m_Text.SetFontScale(1.0f);
                m_BagType[i].m_Text.SetText("#cd2cbc2" + m_BagType[i].m_textName);
            }
            else
            {
                m_BagType[i].m_btnSelect.SetState(UIButton.ButtonState.BUTTON_STATE_PRESSED);
                m_BagType[i].m_Text.SetFontScale(1.1f);
                m_BagType[i].m_Text.SetText("#cfef3e2" + m_BagType[i].m_textName);
            }
        }

        // The panel's mesh rebuild is queued after all button and label states have changed.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /////////////////////////////////////////////////
    /// callback
    /////////////////////////////////////////////////
    void OnClickTab()
    {
        m_bTableSound = true;
        if (m_bSelling)
        {
            m_bSelling = false;
        }
        for (int i = 0; i < m_BagType.Length; i++)
        {
            // All tab buttons share this callback, so the sender decides which tab to switch to; a
            // sender that matches no tab does nothing.
            if (UIManager.m_pSender == m_BagType[i].m_btnSelect)
            {
                SwitchTab(m_BagType[i]);
                return;
            }
        }
    }

    void OnClickClose()
    {

        // While selling, this press only ends selling and reshows the current tab; the window
        // stays open.
        if (m_bSelling)
        {
            m_bSelling = false;
            //刷新道具列表
            SwitchTab(m_CurrentBag);
        }
        else
        {
            IGameUI<BagMain>.Close();
        }

    }

    /// <summary>
    /// On the Equip tab this opens the equipment sell window; on any other tab it opens the fabao
    /// sell window. Either way the current type is passed on and the bag window then closes.
    /// </summary>
    void OnClickSell()
    {
        //卖出装备
        if (Item.ItemType.Equip == m_CurrentBag.m_Type)
        {
            IGameUI<BagProcessSellEquip>.Instance().showType(m_CurrentBag.m_Type);
        }
        else
        {
            //卖法宝
            IGameUI<BagProcessSellFabao>.Instance().showType(m_CurrentBag.m_Type);
        }

        IGameUI<BagMain>.Close();
    }

    /// <summary>
    /// Opens the recycle window, then closes the bag window.
    /// </summary>
    void OnFenjie()
    {
        IGameUI<UIRecycleItems>.Instance();

        IGameUI<BagMain>.Close();
    }


    void OnTujian()
    {
        IGameUI<ItemGuWuTuJian>.Instance();
    }
    /// <summary>
    /// 一键出售
    /// </summary>
    void OnClickSellAll()
    {
        m_CurrentBag.m_Process.SellAll();
    }

    /// <summary>
    /// Looks up the config for the next VIP level; for example, at VIP 3 it reads level 4. If a
    /// config exists, it shows a charge prompt: for the Equip tab the prompt gets the next level
    /// and 80, for other tabs the level's m_uEcapacity. If no config exists, the add-size button is
    /// hidden.
    /// </summary>
    void OnClickAddSize()
    {
        uint vipLevel = RoleInfo.m_uVipLevel;
        uint nextVipLevel = vipLevel + 1;

        VipLevel.Config config = VipLevel.GetVipLevel(nextVipLevel);
        if (config != null)
        {
            string strTips = "";
            if(m_CurrentBag.m_Type == Item.ItemType.Equip)
            {
                strTips = string.Format(StringManager.GetString("BAGSIZEVIPCHARGEEQUIP"), nextVipLevel, 80);
                PayManager.ShowChargeBox(strTips);
            }
            else
            {
                strTips = string.Format(StringManager.GetString("BAGSIZEVIPCHARGEENERGY"), nextVipLevel, config.m_uEcapacity);
                PayManager.ShowChargeBox(strTips);
            }
           
        }
        else
        {
            m_ButtonAddSize.SetVisible(false);
        }
    }

    /// <summary>
    /// Hiding first makes both arrows invisible and then destroys them. Showing reloads the same
    /// two effects and recomputes visibility at once rather than waiting for the next OnUpdate.
    /// </summary>
    internal void ShowOrHideJianTou(bool visible)
    {
        if (!visible)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
            m_ListArrowObj.Destroy();
            m_ListShangObj.Destroy();
        }
        else
        {
            m_ListArrowObj.LoadUIEffect(111u);
            m_ListShangObj.LoadUIEffect(112u);
            judgeArrowShow();
        }
    }

    internal string m_itemUuid = "";
}
