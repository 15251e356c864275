/*
 * Shows a recharge panel with the player's VIP progress, diamond count and a grid of chargeable
 * goods. OnCreate loads the panel layout, looks up its widgets by name, wires button callbacks and
 * then calls UIRefresh. UIRefresh copies the VIP level and accumulated charge from RoleInfo and
 * the goods list from PayManager, then redraws through showBaseVipInfo and showTabList. Each goods
 * tile routes its click through OnJumpToCharge to PayManager.RequestBuyItem. OnUpdate cycles the
 * background effect, destroying it after a few seconds and reloading it after the same delay.
 * Closing can restore a pending seven-day activity tab or reopen another panel before the close.
 */
using UnityEngine;
using System.Collections.Generic;

class UIRecharge: IGameUI<UIRecharge>
{
    #region private variable
    /// <summary>
    /// Every widget field below is looked up from this panel in OnCreate, so they are only set once
    /// the panel has been created.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIIcon m_curVipIcon = null;
	private UIText m_promoteText = null;
	private UIProgress m_vipExpPro = null;
	private UIText m_vipExpText = null;
    private UIButton m_tequanBtn = null;

    private UIButton m_closeBtn = null;

    private UIButton m_btnBluePay0 = null;
    private UIButton m_btnBluePay1 = null;
    private UIButton m_btnBluePay2 = null;
    
    private UIList m_tabList = null;

    private UIImage m_VIPfuli21 = null;
    private UIImage m_VIPfuli22 = null;

    private UIObject3D m_proEfc = null;
    private UIObject3D m_bgEfc = null;

    /// <summary>
    /// Seconds the background effect has been alive; once it reaches m_maxLife (3 seconds) OnUpdate
    /// destroys the effect.
    /// </summary>
    private float m_curBgEfcLife = 0f;
    private float m_maxLife = 3f;

    /// <summary>
    /// Seconds since the background effect was destroyed; once it reaches m_maxBackLife OnUpdate
    /// reloads the effect.
    /// </summary>
    private float m_curBackLife = 0f;
    private float m_maxBackLife = 3f;

    private UIText   m_zuanshi = null;

    /// <summary>
    /// Snapshots of RoleInfo taken by UIRefresh; showBaseVipInfo reads these rather than RoleInfo
    /// for the progress figures, so they must be set before it runs.
    /// </summary>
    private uint m_vipLevelNum = 0;
    private uint m_vipChargeNum = 0;

    private uint m_currShowVipLevelNum = 0;

    private int m_yongjiu_Type = 0;
    #endregion
    #region delegate functions

    //create UI function
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uirecharge.xml");
        // On failure the method returns before any lookup, leaving every widget field null.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uirecharge.xml is error");
            return;
        }
        m_curVipIcon = (UIIcon)m_uiPanel.GetObject("vip_icon", UIObject.UIObjectType.Icon);
		m_promoteText = (UIText)m_uiPanel.GetObject("promotevip_text", UIObject.UIObjectType.Text);
		m_vipExpPro = (UIProgress)m_uiPanel.GetObject("vipexp_progress", UIObject.UIObjectType.Progress);
		m_vipExpText = (UIText)m_uiPanel.GetObject("vipexp_text", UIObject.UIObjectType.Text);
        m_tequanBtn = (UIButton)m_uiPanel.GetObject("check_button", UIObject.UIObjectType.Button);
        
        m_closeBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);

        m_btnBluePay0 = (UIButton)m_uiPanel.GetObject("btn_blue_pay0", UIObject.UIObjectType.Button);
        m_btnBluePay1 = (UIButton)m_uiPanel.GetObject("btn_blue_pay1", UIObject.UIObjectType.Button);
        m_btnBluePay2 = (UIButton)m_uiPanel.GetObject("btn_blue_pay2", UIObject.UIObjectType.Button);

        m_tabList = (UIList)m_uiPanel.GetObject("tab_list", UIObject.UIObjectType.List);

		m_VIPfuli21 = (UIImage)m_uiPanel.GetObject("vip_level_0",UIObject.UIObjectType.Image);
		m_VIPfuli22 = (UIImage)m_uiPanel.GetObject("vip_level_1",UIObject.UIObjectType.Image);

        m_proEfc = (UIObject3D)m_uiPanel.GetObject("check_Effect5",UIObject.UIObjectType.Object3D);
        m_bgEfc  = (UIObject3D)m_uiPanel.GetObject("check_Effect3",UIObject.UIObjectType.Object3D);

        m_zuanshi = (UIText)m_uiPanel.GetObject("txt_yongyou",UIObject.UIObjectType.Text);

        m_closeBtn.m_pCallBack = OnClickClose;
		m_tequanBtn.m_pCallBack = OnClickTequan;
        // With m_openThaiPay set, the tab list is moved up 30 units from its initial Y and its
        // bottom is recomputed from the initial height, so its size is unchanged. For example,
        // initial Y 100 and height 400 give top 70 and bottom 470, and the background effect gets
        // the same top and bottom. Without it, the three pay buttons and their texts are hidden by
        // name and get no callbacks.
        if (ModuleManager.m_openThaiPay)
        {
            m_tabList.m_Rect.m_fTop = m_tabList.m_fInitY - 30;
            m_tabList.m_Rect.m_fBottom = m_tabList.m_Rect.m_fTop + m_tabList.m_fInitHeight;
            {
                m_bgEfc.m_Rect.m_fTop = m_tabList.m_fInitY - 30;
                m_bgEfc.m_Rect.m_fBottom = m_tabList.m_Rect.m_fTop + m_tabList.m_fInitHeight;
            }
            m_btnBluePay0.m_pCallBack = OnClickPay1;
            m_btnBluePay1.m_pCallBack = OnClickPay2;
            m_btnBluePay2.m_pCallBack = OnClickPay3;
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                m_uiPanel.SetObjectVisible("btn_blue_pay" + i, false);
                m_uiPanel.SetObjectVisible("txt_blue_pay" + i, false);
            }
        }
        // Fills the VIP info and goods list as soon as the widgets exist.
        UIRefresh();
        m_tabList.m_bRollEnable = false;
    }
    //destroy UI function
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    //the update function
    internal override void OnUpdate()
    {
        // Two-phase timer: while the effect has a render instance its life counter grows each
        // frame and the effect is destroyed at 3 seconds; while it has none, a second counter
        // grows and effect 225 is reloaded at 3 seconds. Each counter is reset to 0 when its phase
        // ends.
        if (m_bgEfc!=null && m_bgEfc.m_RenderInstance != null)
        {
            m_curBgEfcLife += GameRoot.m_fTimeSinceLastFrame;
            if(m_curBgEfcLife >= m_maxLife)
            {
                m_bgEfc.Destroy();
                m_curBgEfcLife = 0;
            }
        }

        if(m_bgEfc != null && m_bgEfc.m_RenderInstance == null)
        {
            m_curBackLife += GameRoot.m_fTimeSinceLastFrame;
            if(m_curBackLife>=m_maxBackLife)
            {
				m_bgEfc.LoadUIEffect(225);
				m_curBackLife=0;
            }
        }
    }

    //刷新一般状态 vip等级和vipicon图片
    private void showBaseVipInfo()
    {
		// Only the diamond text and level images come from RoleInfo directly; the progress figures
		// below use the UIRefresh snapshots.
		m_zuanshi.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond,100));
		// Levels above 9 are split into two digit images: level 12 loads "vip_level_1" and
		// "vip_level_2", with both shown. Level 7 loads "vip_level_7" into both images, but the
		// second is hidden.
		m_VIPfuli21.Load(RoleInfo.m_uVipLevel >9 ? "vip_level_" + (RoleInfo.m_uVipLevel /10) : "vip_level_" + RoleInfo.m_uVipLevel);
		m_VIPfuli22.Load("vip_level_" + RoleInfo.m_uVipLevel % 10);
		m_VIPfuli22.SetVisible(RoleInfo.m_uVipLevel > 9);
        //vip对应里程碑，刷新vip经验条和升级提示文本
        VipLevel.Config configNext = VipLevel.GetVipLevel(m_vipLevelNum);
        if (configNext == null)
        {
            return;
        }
        // No config for the next level means the player is at the top level. The tips text is
        // fixed, and progress is measured against the current level's m_uCoin instead.
        VipLevel.Config vipConfigNextSave = VipLevel.GetVipLevel(m_vipLevelNum + 1);
        if (vipConfigNextSave == null)
        {
            m_promoteText.SetText(StringManager.GetString("VIPTEQUAN_TIPS_3"));
            string vipexp = m_vipChargeNum.ToString() + "/" + configNext.m_uCoin.ToString();
            m_vipExpText.SetText(vipexp);
            // The clamp to 1 comes after SetValue, so only the effect scale is limited. For
            // example, 5000 charged against 4000 gives the text "5000/4000", a bar value of 1.25
            // and an effect X scale of 1.
            float pro = (float)m_vipChargeNum / configNext.m_uCoin;
            m_vipExpPro.SetValue(pro);
            if (pro > 1.0f) pro = 1.0f;
            m_proEfc.SetScale(new Vector3(pro, 1f, 1f));
        }
        else
        {
            m_promoteText.SetVisible(true);
            
            // Remaining amount to the next level, e.g. 1000 needed and 640 charged gives d = 360.
            uint d = vipConfigNextSave.m_uCoin - m_vipChargeNum;
            string cost = "" ;
            // For "CN" or "CNN" the amount shown is d/10 with integer division (360 becomes 36);
            // other languages show d unchanged.
            if (RoleInfo.m_language == "CN" || RoleInfo.m_language == "CNN")
            {
                cost = string.Format(StringManager.GetString("VIPTEQUAN_TIPS_1"),"#cfff600"+ d/10 +"#C");
            }
            else
            {
                cost = string.Format(StringManager.GetString("VIPTEQUAN_TIPS_1"),"#cfff600"+ d  +"#C");
            }
            string vip = string.Format(StringManager.GetString("VIPTEQUAN_TIPS_2"),"#cfff600"+(m_vipLevelNum + 1));
            m_promoteText.SetText(cost + vip);
            string vipexp = m_vipChargeNum.ToString() + "/" + vipConfigNextSave.m_uCoin.ToString();
            m_vipExpText.SetText(vipexp);
            // Progress toward the next level's threshold, e.g. 640/1000 gives 0.64 for both the
            // bar and the effect X scale.
            float pro = (float)m_vipChargeNum / vipConfigNextSave.m_uCoin;
            m_vipExpPro.SetValue(pro);
            m_proEfc.SetScale(new Vector3(pro, 1f, 1f));
        }
    }
    ///<summary>
    ///设置多个按钮接口
    ///</summary>
    private void showTabList(List<ChargeGoods> goods)
    {
        // Goods are laid out four per line, and the number of lines is the count divided by four,
        // rounded up. With 10 goods that is 2 lines plus 1 for the remainder, so 3 lines.
        int itemNum = 4;
        List<ChargeGoods> goodList = goods;
        // Clearing first lets UIRefresh be called again without appending a second copy of the
        // goods.
        m_tabList.Clear();
        int  allitemnum = goodList.Count;
        int lineNum = allitemnum / itemNum;
        if (allitemnum % itemNum != 0)
            lineNum++;
        int allitemCount = 0;
        for (int i = 0; i < lineNum; i++)
        {
            // Each added line holds four tiles whose widget names end in 1 to 4.
            UIList.Element e = m_tabList.AddLine(0, false, true, -1);
            UIButton[] tabBtn = new UIButton[itemNum];
            UIImage[] icon = new UIImage[itemNum];
            UIText[] name = new UIText[itemNum];
            
            UIText[] price = new UIText[itemNum];
            UIImage[] tuijianicon = new UIImage[itemNum];

            UIText[] des = new UIText[itemNum];

            UIImage[] zuanshi = new UIImage[itemNum];

            UIImage[] iconName = new UIImage[itemNum];

            for (int j = 0; j < itemNum; j++)
            {
                tabBtn[j] = (UIButton)e.m_Collection.GetObject("tabbg_" + (j + 1), UIObject.UIObjectType.Button);
                icon[j] = (UIImage)e.m_Collection.GetObject("item_icon" + (j + 1), UIObject.UIObjectType.Image);
                name[j] = (UIText)e.m_Collection.GetObject("item_name" + (j + 1), UIObject.UIObjectType.Text);
                price[j] = (UIText)e.m_Collection.GetObject("price" + (j + 1), UIObject.UIObjectType.Text);
                tuijianicon[j] = (UIImage)e.m_Collection.GetObject("tuijian_icon" + (j + 1), UIObject.UIObjectType.Image);
                des[j] = (UIText)e.m_Collection.GetObject("describe" + (j + 1), UIObject.UIObjectType.Text);
                zuanshi[j] = (UIImage)e.m_Collection.GetObject("zuanshi_" + (j + 1), UIObject.UIObjectType.Image);
                iconName[j] = (UIImage)e.m_Collection.GetObject("img_name" + (j + 1), UIObject.UIObjectType.Image);
                if (i*itemNum + j >allitemnum-1)
                {
                    tabBtn[j].SetVisible(false);
                    icon[j].SetVisible(false);
                    name[j].SetVisible(false);
                    price[j].SetVisible(false);
                    tuijianicon[j].SetVisible(false);
                    des[j].SetVisible(false);
                    zuanshi[j].SetVisible(false);
                    iconName[j].SetVisible(false);
                }
                else
                {
                    // The frame image depends only on the goods index: index 8, index 9, and all
                    // others each get their own frame.
                    if(goodList[i*itemNum + j].index == 8)
                    {
                        tabBtn[j].Load("nvip_kuang0","nvip_kuang0","nvip_kuang0");
                    }
                    else if(goodList[i*itemNum + j].index == 9)
                    {
                        tabBtn[j].Load("nvip_kuang1","nvip_kuang1","nvip_kuang1");
                    }
                    else
                    {
                        tabBtn[j].Load("nvip_kuang2","nvip_kuang2","nvip_kuang2");
                    }
					
                    // The index and canbuy are copied into locals declared inside the loop body,
                    // so each lambda captures this tile's values. Capturing i and j directly would
                    // read the loop variables' final values. canbuy is fixed when the list is
                    // built, so it reflects the state at the last refresh.
                    int tidx = goodList[i*itemNum + j].index;
                    bool canbuy = goodList[i * itemNum + j].canbuy;
					
                    tabBtn[j].m_pCallBack = () =>
                    {
                        OnJumpToCharge(tidx,canbuy);
                    };
					
                    zuanshi[j].Load(goodList[i*itemNum + j].cl_icon);
                    name[j].SetText(goodList[i*itemNum + j].cl_name);
                    price[j].SetText(goodList[i*itemNum + j].cl_price);


                    des[j].SetText(goodList[i*itemNum + j].first_desc);

                    iconName[j].Load(goodList[i*itemNum + j].icontitle);

                    // Goods other than index 8 and 9 with first_charge 0 get the "vip_shouchong"
                    // tag. Otherwise a tuijian of 1 gets "vip_rexiao", and anything else loads no
                    // tag image.
                    if (goodList[i * itemNum + j].index != 8 && goodList[i * itemNum + j].index != 9 && goodList[i * itemNum + j].first_charge == 0)
                    {
                        tuijianicon[j].Load("vip_shouchong");
                    }
                    else
                    {
                        if (goodList[i * itemNum + j].tuijian == 1)
                        {
                            tuijianicon[j].Load("vip_rexiao");
                        }
                    }
                    allitemCount++;
                }
            }
        }
        // Resizes the list to the lines just added.
        m_tabList.AdjustSize();
    }
    private void OnJumpToCharge(int idx,bool canbuy)
    {
        // When canbuy is false, only index 8 and 9 show a two-second tip; other indices do
        // nothing. When canbuy is true, any index goes to RequestBuyItem.
        if (!canbuy)
        {
            if (idx == 8)
            {
                TipsManage.ShowTips(StringManager.GetString("25YUEKA_ALREADYBUY"), 2f, false);
            }
            else if (idx == 9)
            {
                TipsManage.ShowTips(StringManager.GetString("FOREVERYUEKA_ALREADYBUY"), 2f, false);
            }
        }
        else PayManager.RequestBuyItem(idx);
    }
    //cloaseBtn回调函数
    private void OnClickClose()
    {
        // A pending seven-day jump config restores that activity's day and tab and is then
        // cleared, so it is applied only once. An open UISuiLuan is told to reopen before this
        // panel closes.
        m_tabList.Clear();
        if (Activity7DayHuodong.m_Day7JumpConfig!=null)
        {
            Activity7DayHuodong.Instance(false).OnButtonDay(Activity7DayHuodong.m_Day7JumpConfig.m_day);
            Activity7DayHuodong.Instance(false).OnButtonTop(Activity7DayHuodong.m_Day7JumpConfig.m_tabNo);
            Activity7DayHuodong.m_Day7JumpConfig = null;
        }
        if (UISuiLuan.Instance(false) != null)
        {
            UISuiLuan.Instance(false).ReOpenCallBack();
        }
        UIRecharge.Close(false);
    }

    internal void UIRefresh()
    {
        // Snapshots are taken before showBaseVipInfo, which reads them.
        m_vipLevelNum = RoleInfo.m_uVipLevel;
        m_vipChargeNum = RoleInfo.m_vipAllNum;
        List<ChargeGoods> goodList = PayManager.m_goodslist;
        showBaseVipInfo();
        showTabList(goodList);
    }
    private void OnClickTequan()
    {
        // This panel is closed before the VIP panel is opened.
        UIRecharge.Close(false);
        UIVip.Instance(true);
    }

    /// <summary>
    /// The three pay handlers differ only in the channel string passed to GoToBluePay, and they are
    /// wired only when m_openThaiPay is set.
    /// </summary>
    private void OnClickPay1()
    {
        PayManager.GoToBluePay("SMSPAY");
    }

    private void OnClickPay2()
    {
        PayManager.GoToBluePay("TRUEMONEY");
    }

    private void OnClickPay3()
    {
        PayManager.GoToBluePay("CALL12PAY");
    }

    #endregion
}
