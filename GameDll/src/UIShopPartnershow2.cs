/*
 * Runs the partner recruitment draw screen: it shows the pool's current partner, the draw costs
 * and an activity shortcut, sends one-draw and ten-draw requests, and plays back the result.
 * ShowPartner(uint, uint) is the entry point; it stores the pool index, item id and diamond costs
 * in static fields that CheckCost, ShowCost and the click handlers read later. A server reply 1295
 * with one partner restarts the reveal through ShowPartner(Partner.Config), which hides the name
 * block and arms a timer. OnUpdate counts that timer down, then either calls ShowModel or hands
 * partners of quality 4 and above to UIShopPartnerShow. Money and commodity change events redraw
 * the costs.
 */
using System.Collections.Generic;
using System.Text;

internal class UIShopPartnerShow2 : IGameUI<UIShopPartnerShow2>
{
    /// <summary>
    /// Pool state set by ShowPartner(uint, uint). Because it is static, it is shared by every
    /// instance and kept after the window closes.
    /// </summary>
    static uint m_nPartnerId = 0;
    static uint m_nItemId = 0;
    /// <summary>
    /// 1-based pool index, and m_XBList is read at m_nIndex - 1. Pool 1 pays only with items and
    /// may draw a partial ten, while pool 2 can fall back to diamonds.
    /// </summary>
    static uint m_nIndex = 0;
    //传过来的消耗钻石数量
    static uint m_nCostDiamond1 = 0;
    static uint m_nCostDiamond10 = 0;

    private UIPanel m_uiPanel = null;
    private UIText m_txtName = null;
    private UIText m_txtCostNum1 = null;
    private UIText m_txtCostNum10 = null;
    private UIText m_txtRoleType = null;
    private UIText m_txtLeftTimes = null;
    private UIText m_txtGetTen = null;
    private UIImage m_imageCampType = null;
    private UIImage m_imageJobTypeBG = null;
    private UIImage m_imageCost1 = null;
    private UIImage m_imageCost10 = null;
    private UIButton m_btnGetOne = null;
    private UIButton m_btnGetTen = null;
    private UIObject3D m_objModel = null;
    private UIObject3D m_objEffect = null;
    private IRenderInstance m_effectChouKa = null;//抽卡表演用

    /// <summary>
    /// Delay before a partner below quality 4 is revealed. m_fTime counts down from it in OnUpdate
    /// and is reset to it after each reveal.
    /// </summary>
    private const float m_fDelayTime = 1.5f;
    private float m_fTime = m_fDelayTime;
    private bool m_bShowModel = false;      //正在展示抽卡抽到的英雄模型
    /// <summary>
    /// Partner being revealed. It is set by ShowPartner(Partner.Config) and cleared when the window
    /// closes.
    /// </summary>
    private Partner.Config m_ShowPartner = null;

    protected override void OnCreate()
    {
        // Reply 1295 carries the draw result.
        Register(1295, GetResultMsg);
        m_uiPanel = UIManager.CreatePanel("ui/uishoppartnershow2.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_get_one", OnClickOne, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_get_ten", OnClickTen, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_info", OnClickPartnerInfo, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_GuYongHL", OnClickGuYongHL, UIObject.UIObjectType.TypeMax, null);
        // The info button stays hidden until ShowModel has a partner to describe.
        m_uiPanel.SetObjectVisible("btn_info", false);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtCostNum1 = (UIText)m_uiPanel.GetObject("txt_cost_one", UIObject.UIObjectType.Text);
        m_txtCostNum10 = (UIText)m_uiPanel.GetObject("txt_cost_ten", UIObject.UIObjectType.Text);
        m_txtRoleType = (UIText)m_uiPanel.GetObject("role_type", UIObject.UIObjectType.Text);
        m_txtLeftTimes = (UIText)m_uiPanel.GetObject("txt_left", UIObject.UIObjectType.Text);
        m_txtGetTen = (UIText)m_uiPanel.GetObject("txt_get_ten", UIObject.UIObjectType.Text);
        m_imageCampType = (UIImage)m_uiPanel.GetObject("camp_type", UIObject.UIObjectType.Image);
        m_imageJobTypeBG = (UIImage)m_uiPanel.GetObject("job_type_bg", UIObject.UIObjectType.Image);
        m_imageCost1 = (UIImage)m_uiPanel.GetObject("image_cost_one", UIObject.UIObjectType.Image);
        m_imageCost10 = (UIImage)m_uiPanel.GetObject("image_cost_ten", UIObject.UIObjectType.Image);
        m_objModel = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        m_objEffect = (UIObject3D)m_uiPanel.GetObject("partner_effect", UIObject.UIObjectType.Object3D);
        m_btnGetOne = (UIButton)m_uiPanel.GetObject("btn_get_one", UIObject.UIObjectType.Button);
        m_btnGetTen = (UIButton)m_uiPanel.GetObject("btn_get_ten", UIObject.UIObjectType.Button);
        // Cost labels are redrawn whenever money or commodities change, so the shown costs follow
        // purchases and draws.
        RegEvent(EventManager.EventType.MoneyChange, ShowCost);
        RegEvent(EventManager.EventType.RefreshCommodity, ShowCost);
    }

    protected override void OnDestroy()
    {
        if (m_effectChouKa != null)
        {
            m_effectChouKa.Destroy();
        }
        m_uiPanel.Destroy();
    }
    void OnClickGuYongHL() {//表现活动
        // Leaves for the activity screen. After the jump and closing the shop, it looks through
        // the sorted activity list for the id m_GuYongHL_ID and clicks the activity button at each
        // matching position; if the id is absent, nothing is clicked.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        UIShopPartner.Close(false);
        for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
        {
            if (ActivityManage.m_activitySort_list[i].m_ActivityId == ActivityManage.m_GuYongHL_ID)
            {
                IGameUI<ActivityMain>.Instance();
                IGameUI<ActivityButMain>.Instance().onBtnOnClick(i);
            }
        }
    }
    //武将回来时的红点
    internal void setRedVisible(bool showBool) {
        // Only pool 2 has the activity, so for other pools the red dot is hidden whatever showBool
        // says.
        if (m_nIndex == 2) {
            m_uiPanel.SetObjectVisible("image_GuYongHL", showBool);
        } else {
            m_uiPanel.SetObjectVisible("image_GuYongHL", false);
        }
    }
    internal override void OnUpdate()
    {
        if (m_bShowModel)
        {
            // Counts down by frame time. For quality 4 and above m_fTime starts at 0, so the
            // reveal fires on the first frame with a non-zero frame time.
            m_fTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fTime < 0f)
            {
                // Below quality 4 the reveal happens here, with sounds and the partner's voice.
                // Higher qualities are shown by UIShopPartnerShow, and this panel loads the model
                // without the voice.
                if (m_ShowPartner.m_uQuality < 4)
                {//紫卡以下的
                    AudioManager.Play("audio/yinxiao_tishi1.wav.audio");
                    AudioManager.Play("audio/yinxiao_zhaomu2.wav.audio");
                    ShowModel();
                }
                else {
                    IGameUI<UIShopPartnerShow>.Instance().ShowPartner(m_ShowPartner.m_uID);
                    ShowModel(false);
                }
                // Clearing the flag and resetting the timer keep the reveal from firing again
                // until the next draw.
                m_bShowModel = false;
                m_fTime = m_fDelayTime;
            }
        }
    }

    void ShowModel(bool bVoice = true)
    {
        if (m_ShowPartner != null)
        {
            m_objModel.Load(m_ShowPartner.m_uModelID, false, 0);
            m_objModel.m_strInitAnimName = "daiji_zhanli_teshu";
            // The first voice clip plays only when the partner has one and bVoice is set.
            if (m_ShowPartner.sounds.Length > 0 && bVoice)
                AudioManager.Play("audio/" + m_ShowPartner.sounds[0] + ".wav.audio", true);
            m_uiPanel.SetObjectVisible("btn_info", true);
        }
        m_txtName.SetVisible(true);
        m_txtName.SetText(GameCommon.GetQualityColor(m_ShowPartner.m_strName, m_ShowPartner.m_uQuality));
        m_uiPanel.SetObjectVisible("image_name_bg", true);
        GameCommon.SetCampType(m_imageCampType, m_ShowPartner.m_uCampType);
        GameCommon.SetRoleType(m_imageJobTypeBG, m_txtRoleType, m_ShowPartner.m_uJobType);
        // Undoes the snap done in ShowPartner(Partner.Config). Animated objects are marked
        // incomplete and the panel animation restarts from the next frame, so the intro animation
        // replays around the revealed partner.
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
        {
            UIObject o = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (o.m_fAnimLength > 0)
            {
                o.m_bAnimComplete = false;
            }
        }
        m_uiPanel.m_fAnimStartTime = 0;
        m_uiPanel.m_bAnimEnable = true;
        m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
        // The draw buttons return to state 0 from the state 2 set for the reveal.
        m_btnGetOne.SetState(0);
        m_btnGetTen.SetState(0);

    }

    void OnClickClose()
    {
         // Reopens the shop before closing this window, clears the revealed partner, then
         // refreshes the guide list.
         IGameUI<UIShopPartner>.Instance();
        m_ShowPartner = null;
         UIShopPartnerShow2.Close(false);
        RoleDuplicate.UpdateGuideList();
    }
    void OnClickChongZhi()
    {
        PayManager.RequestItemList();
        m_ShowPartner = null;
        m_nIndex = 0;
    }

    void OnClickPartnerInfo()
    {
        if (m_ShowPartner != null)
        {
            IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(m_ShowPartner.m_uID);
        }
    }

    void OnClickOne()
    {
        // CheckCost can refuse and show its own tip or charge box, in which case nothing is sent.
        if (!CheckCost(1))
            return; 
        CS_ZhaoJiang zj = new CS_ZhaoJiang();
        zj.zjtype = 1;
        zj.pooltype = (byte)m_nIndex;
        Network.Send(zj);
    }

    void OnClickTen()
    {
        if (!CheckCost(10))
            return;

        uint nItemCount = RoleItem.GetPlayerCommodityCount(m_nItemId);       
        CS_ZhaoJiang zj = new CS_ZhaoJiang();
        zj.zjtype = 2;
        zj.pooltype = (byte)m_nIndex;
        // Pool 1 with fewer than 10 items asks for only as many draws as items owned; for example,
        // 5 items sends num 5. CheckCost has already required at least 2. Otherwise num keeps its
        // default.
        if (m_nIndex == 1 && nItemCount < 10)
        {
            zj.num = (byte)nItemCount;
        }
        Network.Send(zj);
    }

    void GetResultMsg(GaldevioPacket p)
    {
        SC_ZhaoJiang zj = new SC_ZhaoJiang(p);

        // One result replays the reveal on this panel, and several go to the ten-draw result
        // window. An empty list does nothing.
        if (zj.retlist.Count == 1)
        {
            Partner.Config config = Partner.GetPartnerItem(zj.retlist[0]);
            ShowPartner(config);
        }
        else if (zj.retlist.Count > 1 )
        {        
            IGameUI<UIShopBuyTen>.Instance().ShowTenResult(zj.retlist);
        }
    }

    bool CheckCost(uint nType)
    {
        // A true result from the capacity check blocks the draw before any cost test.
        if (RolePartner.CheckpPartnerCapacity())
        {
            return false;
        }
        uint nItemCount = 0;
        if (m_nIndex == 1)
        {
            nItemCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
            // Pool 1 needs one item for a single draw but only two for a ten-draw, since a short
            // ten-draw uses only the items owned.
            if ((nType == 1 && nItemCount < 1) || (nType == 10 && nItemCount < 2))
            {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(m_nItemId);
                TipsManage.ShowTips(string.Format(StringManager.GetString("SHOP_XB_FAILED"), GameCommon.GetQualityColor(config.m_strName, config.m_uQuality)), 2);
                return false;
            }
        }
        else if (m_nIndex == 2)
        {
            nItemCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
            bool bFull = false, IsMoneyEnough = false;
            if(nType == 1)
            {
                bFull = nItemCount >= 1;
                IsMoneyEnough = RoleInfo.m_uDiamond >= m_nCostDiamond1;
            }
            else if (nType == 10)
            {
                bFull = nItemCount >= 10;
                IsMoneyEnough = RoleInfo.m_uDiamond >= m_nCostDiamond10;
            }
            
            // Pool 2 passes if either the items or the diamonds cover the draw; for example, 0
            // items with diamonds at least m_nCostDiamond1 allows a single draw. Otherwise the
            // charge box opens. An nType other than 1 or 10 leaves both false and also opens it.
            if (bFull || IsMoneyEnough)
            {
                return true;
            }
           PayManager.ShowChargeBox();
            return false;
        }
        // Any other pool index passes without a cost check here.
        return true;
    }

    internal void UpdateInfo()
    {
        // Needs m_nIndex set to 1 or more by ShowPartner(uint, uint); at 0 the list index would be
        // -1.
        m_nCostDiamond1 = ShopManager.m_XBList[(int)m_nIndex-1].num1;
        m_nCostDiamond10 = ShopManager.m_XBList[(int)m_nIndex - 1].num10;
        ShowCost();
    }

    internal void ShowPartner(uint nDefineID , uint nIndex)
    {
        m_nPartnerId = nDefineID;
        m_nIndex = nIndex;
        // The item id and diamond costs come from the pool's m_XBList entry at nIndex - 1.
        m_nItemId = ShopManager.m_XBList[(int)m_nIndex-1].itemid;
        m_nCostDiamond1 = ShopManager.m_XBList[(int)nIndex - 1].num1;
        m_nCostDiamond10 = ShopManager.m_XBList[(int)nIndex - 1].num10;

        Partner.Config config = Partner.GetPartnerItem(m_nPartnerId);
        ShowPartner(config);
        ShowCost();
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        // The money bar shows the recruit currency for the pool: E_SHENJI_ZHAOMU for pool 1 and
        // E_PUTONG_ZHAOMU for any other.
        list.Add(m_nIndex == 1 ? UIMoneyInfoList.MoneyType.E_SHENJI_ZHAOMU : UIMoneyInfoList.MoneyType.E_PUTONG_ZHAOMU);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200, 0, true);
        // Parents the money bar to this panel.
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        //活动按钮的显示与特效
        UIObject3D effectGuYongHL = (UIObject3D)m_uiPanel.GetObject("effect_GuYongHL", UIObject.UIObjectType.Object3D);
        effectGuYongHL.LoadUIEffect(82, 0);
        // The activity button, dot, effect and label are shown only when an activity id is set and
        // the pool is 2.
        if (ActivityManage.m_GuYongHL_ID != 0 && m_nIndex == 2)
        {
            m_uiPanel.SetObjectVisible("btn_GuYongHL", true);
            m_uiPanel.SetObjectVisible("image_GuYongHL", true);
            m_uiPanel.SetObjectVisible("effect_GuYongHL", true);
            m_uiPanel.SetObjectVisible("btn_GuYongHL_wz", true);
        }
        else {
            m_uiPanel.SetObjectVisible("btn_GuYongHL", false);
            m_uiPanel.SetObjectVisible("image_GuYongHL", false);
            m_uiPanel.SetObjectVisible("effect_GuYongHL", false);
            m_uiPanel.SetObjectVisible("btn_GuYongHL_wz", false);
        }
        ActivityManage.judgeGuYongHLRed();
    }

    void ShowPartner(Partner.Config pInfo)
    {
        // A null config leaves the screen unchanged.
        if (pInfo != null)
        {
            m_ShowPartner = pInfo;

            //动画中不显示
            m_txtRoleType.SetVisible(false);
            m_imageJobTypeBG.SetVisible(false);
            m_imageCampType.SetVisible(false);
            m_txtName.SetVisible(false);
            m_uiPanel.SetObjectVisible("image_name_bg", false);
            // Hides the name block and removes the old model, so nothing of the previous partner
            // shows during the draw animation.
            m_objModel.Destroy();
            // Below quality 4, the draw effect plays and the reveal waits m_fDelayTime. Higher
            // qualities set the timer to 0, so OnUpdate hands them over at once.
            if (this.m_ShowPartner.m_uQuality < 4)
            {
                m_fTime = m_fDelayTime;
                m_objEffect.LoadUIEffect(46, 0);
                AudioManager.Play("audio/yinxiao_zhaomu.wav.audio");//紫卡以下的动画用的与紫卡以上的动画声音不同，为了区分开只有紫卡以下的在这里播
            }
            else
            {
                m_fTime = 0;
            }
            AudioManager.Play("audio/yinxiao_zhaomu3.wav.audio");//这是动画用的声音
            m_bShowModel = true;
            // Snaps every animated object to its end position (initial position plus animation
            // offset) and marks it complete, so the intro animation does not run during the draw.
            // ShowModel later restarts it.
            for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
            {
                UIObject o = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (o.m_fAnimLength > 0)
                {
                    o.SetPosition(o.m_fInitX + o.m_fAnimX, o.m_fInitY + o.m_fAnimY);
                    o.m_bAnimComplete = true;
                }
            }
            // The draw buttons stay in state 2 while the reveal runs, and ShowModel sets them back
            // to 0.
            m_btnGetOne.SetState(2);
            m_btnGetTen.SetState(2);
        }
    }

    void ShowCost()
    {
        // Costs start as item costs, with each label picked by whether the owned count covers 1 or
        // 10 draws. Pool 2 then swaps in diamond costs where items fall short.
        uint nItemCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
        string sImage = m_nItemId == 40006 ? "shop2_putongzhaomu" : "shop2_shenjizhaomu";
        m_imageCost1.Load(sImage);
        m_imageCost10.Load(sImage);
        string strCost1 = nItemCount < 1 ? "#cff00001" : "#c00f02a1";
        string strCost10 = nItemCount < 10 ? "#cff000010" : "#c00f02a10";
        m_txtCostNum1.SetText(strCost1);
        m_txtCostNum10.SetText(strCost10);
        //抽10次内容的变化
        if (m_nIndex == 1 && nItemCount < 10 && nItemCount > 1)
        {
            // Pool 1 with 2 to 9 items shows the ten-draw as that many draws, matching the num
            // sent by OnClickTen; for example, 6 items gives a label and cost of 6. With 0, 1, or
            // 10 and more items, the label says 10.
            m_txtGetTen.SetText(string.Format(StringManager.GetString("SHOP_XB_GET_TIMES"), nItemCount));
            m_txtCostNum10.SetText("#c00f02a" + nItemCount);
        }
        else
            m_txtGetTen.SetText(string.Format(StringManager.GetString("SHOP_XB_GET_TIMES"), 10));

        if (m_nIndex == 2)
        {
            if (ShopManager.m_nLeftTimes > 0)
            {
                // Displays one more than ShopManager.m_nLeftTimes, so a value of 3 shows 4. At 0
                // or less, the SHOP_XB_MAST_GET text is shown instead.
                m_txtLeftTimes.SetText(string.Format(StringManager.GetString("SHOP_XB_LEFT_TIMES"), ShopManager.m_nLeftTimes + 1));
            }
            else
                m_txtLeftTimes.SetText(StringManager.GetString("SHOP_XB_MAST_GET"));

            //招募钻石抽的显示钻石
            if (nItemCount < 1)
            {
                // When items don't cover a draw, the icon switches to diamonds and the text shows
                // that draw's diamond cost. One of two prefixes is picked by whether m_uDiamond
                // reaches that cost.
                m_imageCost1.Load("zuanshi");
                strCost1 = RoleInfo.m_uDiamond < m_nCostDiamond1 ? "#cff0000" + m_nCostDiamond1 : "#c00f02a" + m_nCostDiamond1;
                m_txtCostNum1.SetText(strCost1);
            }
            if (nItemCount < 10)
            {
                m_imageCost10.Load("zuanshi");
                strCost10 = RoleInfo.m_uDiamond < m_nCostDiamond10 ? "#cff0000" + m_nCostDiamond10 : "#c00f02a" + m_nCostDiamond10;
                m_txtCostNum10.SetText(strCost10);
            }
        }
        else
        {
            // Pools other than 2 show no remaining-count text.
            m_txtLeftTimes.SetText("");
        }
    }

    string GetItemNum()
    {
        string str = "";
        if (m_nIndex == 1)
            str = RoleItem.GetPlayerCommodityCount(m_nItemId).ToString();
        else if (m_nIndex == 2)
            str = RoleItem.GetPlayerCommodityCount(m_nItemId).ToString();
        return str;
    }
}
