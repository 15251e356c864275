/*
 * Runs a partner summon window with two pools. ShowInfo picks pool 1 or 2 from
 * ShopManager.m_XBList, stores that pool's item id and diamond prices, builds the list of partner
 * ids to parade, and calls ShowCost to choose between the free button and the paid single and ten
 * buttons. Each click passes through CheckCost before a CS_ZhaoJiang request goes out with the
 * current pool index, and the reply on message 1295 goes through GetResultMsg to ShowResult. Once
 * ShowInfo sets m_bTurnPartnerModel, OnUpdate spawns cloned partner cards every few seconds and
 * slides them left until they expire. ShowInfo must run before any click, because m_nIndex,
 * m_nItemId and the prices all start at zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英灵召唤窗口
/// </summary>
class UIShopPartnerGet1 : IGameUI<UIShopPartnerGet1>
{
    protected override void OnCreate()
    {
        // Server replies to summon requests arrive as message 1295, and GetResultMsg parses them
        // into m_reultList.
        Register(1295, new Network.NetworkMessageCallBack(GetResultMsg));

        m_uiPanel = UIManager.CreatePanel("ui/uishoppartnerget1.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_uiPanel.SetCallBack("btn_view", OnClickView);
        // The free and the paid single button send the same single request, and CheckCost lets the
        // free one through by way of m_bFreeGet.
        m_uiPanel.SetCallBack("btn_get_free", OnClickOne);
        m_uiPanel.SetCallBack("btn_get_one", OnClickOne);
        m_uiPanel.SetCallBack("btn_get_ten", OnClickTen);

        m_uiPanel.SetCallBack("btn_GuYongHL", OnClickGuYongHL);

        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_txtReturnMoney = (UIText)m_uiPanel.GetObject("txt_return_money", UIObject.UIObjectType.Text);
        m_txtLeftTimes = (UIText)m_uiPanel.GetObject("txt_left", UIObject.UIObjectType.Text);
        m_txtLeftFreeTimes = (UIText)m_uiPanel.GetObject("txt_left_free_times", UIObject.UIObjectType.Text);
        m_txtCostNum1 = (UIText)m_uiPanel.GetObject("txt_diamon_one", UIObject.UIObjectType.Text);
        m_txtCostNum10 = (UIText)m_uiPanel.GetObject("txt_diamond_ten", UIObject.UIObjectType.Text);
        m_txtXB10 = (UIText)m_uiPanel.GetObject("txt_get_ten", UIObject.UIObjectType.Text);
        m_imageCost1 = (UIImage)m_uiPanel.GetObject("image_money_one", UIObject.UIObjectType.Image);
        m_imageCost10 = (UIImage)m_uiPanel.GetObject("image_money_ten", UIObject.UIObjectType.Image);
        m_imageZheKou = (UIImage)m_uiPanel.GetObject("zhaomu_zhekou_num", UIObject.UIObjectType.Image);
        //高级召唤活动折扣显示默认隐藏
        m_uiPanel.SetObjectVisible("zhaomu_chaozhi", false);
        m_uiPanel.SetObjectVisible("zhaomu_zhekoudi", false);
        m_uiPanel.SetObjectVisible("zhaomu_zhekou_num", false);
        m_uiPanel.SetObjectVisible("zhaomu_zhekou_zhe", false);

        // These six objects are templates that AddNewShowModel clones for every parading card, so
        // the originals stay hidden and only the clones are shown and moved.
        m_objInitModel = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        m_txtInitName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtInitJob = (UIText)m_uiPanel.GetObject("txt_job", UIObject.UIObjectType.Text);
        m_imageInitBG = (UIImage)m_uiPanel.GetObject("image_taizi", UIObject.UIObjectType.Image);
        m_imageInitCamp = (UIImage)m_uiPanel.GetObject("image_camp", UIObject.UIObjectType.Image);
        m_imageInitJob = (UIImage)m_uiPanel.GetObject("image_job", UIObject.UIObjectType.Image);
        m_objInitModel.SetVisible(false);
        m_txtInitName.SetVisible(false);
        m_txtInitJob.SetVisible(false);
        m_imageInitBG.SetVisible(false);
        m_imageInitCamp.SetVisible(false);
        m_imageInitJob.SetVisible(false);

        m_uiPanel.SetObjectVisible("image_free_red", false);
        m_uiPanel.SetObjectVisible("image_one_red", false);
        m_uiPanel.SetObjectVisible("image_ten_red", false);

        // Any commodity or money change reruns the cost labels, so counts and amount prefixes
        // follow the player's inventory and diamonds.
        RegEvent(EventManager.EventType.RefreshCommodity, OnCostChange);
        RegEvent(EventManager.EventType.MoneyChange, OnCostChange);
    }

    internal void setRedVisible(bool showBool)
    {
        // Only pool 2 can show this marker; for any other pool it is forced hidden whatever
        // showBool says.
        if (m_nIndex == 2)
        {
            m_uiPanel.SetObjectVisible("image_GuYongHL", showBool);
        }
        else
        {
            m_uiPanel.SetObjectVisible("image_GuYongHL", false);
        }
    }
    protected override void OnDestroy()
    {
        // Cloned cards are taken out of the panel's object collection before the panel itself is
        // destroyed.
        for (int i = 0; i < m_listShowModels.Count; ++i)
        {
            m_listShowModels[i].Destroy();
        }
        m_uiPanel.Destroy();
    }

    private void OnClickClose()
    {
        IGameUI<UIShopPartner>.Instance();

        // Resetting the pool to 0 makes a later UpdateInfo do nothing until ShowInfo is called
        // again with a real pool.
        m_nIndex = 0;
        IGameUI<UIShopPartnerGet1>.Close();
    }

    private void OnClickView()
    {
        // The catalogue gets a quality filter for each pool: pool 1 hides qualities 5 and 6, and
        // pool 2 hides 2 and 6. Any other index opens it with no SetHideQuality call.
        if (m_nIndex == 1)
        {
            List<uint> listHide = new List<uint>();
            listHide.Add(5);
            listHide.Add(6);
            UIPartnerTuJian.SetHideQuality(listHide);
        }
        else if (m_nIndex == 2)
        {
            List<uint> listHide = new List<uint>();
            listHide.Add(2);
            listHide.Add(6);
            UIPartnerTuJian.SetHideQuality(listHide);
        }
        IGameUI<UIPartnerTuJian>.Instance();
    }

    private void OnClickGuYongHL()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
        IGameUI<UIShopPartner>.Close();
        // Finds the sort position of the activity whose id equals m_GuYongHL_ID and opens the
        // activity window on that tab. If no entry matches, only the skip and the close happen.
        for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
        {
            if (ActivityManage.m_activitySort_list[i].m_ActivityId == ActivityManage.m_GuYongHL_ID)
            {
                IGameUI<ActivityMain>.Instance();
                IGameUI<ActivityButMain>.Instance().onBtnOnClick(i);
            }
        }
    }
    private void OnClickOne()
    {
        // Nothing is sent when the capacity check or the pool's item or diamond check refuses the
        // pull.
        if (!CheckCost(1)) return;

        CS_ZhaoJiang msg = new CS_ZhaoJiang();
        msg.zjtype = 1;
        msg.pooltype = (byte)m_nIndex;
        Network.Send(msg);

        // The guide step is completed only after a request has actually been sent.
        if (GuideManager.IsCurrentGuide("zhaomu06"))
        {
            GuideManager.CompleteGuide(5);
        }
    }

    private void OnClickTen()
    {
        // Guide 91 is completed before the cost check, so it advances even when the ten-pull is
        // then refused.
        if (GuideManager.GuideExist(91))
        {
            GuideManager.CompleteGuide(91);
            GuideManager.StartGuideList();
        }

        if (!CheckCost(10)) return;
        uint nCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
        CS_ZhaoJiang msg = new CS_ZhaoJiang();
        msg.zjtype = 2;
        msg.pooltype = (byte)m_nIndex;
        // Pool 1 lets a ten-pull run with fewer items. With 7 items, num becomes 7, so the request
        // carries seven; at 10 or more items, num keeps its default. CheckCost(10) has already
        // required at least 2 items here.
        if (m_nIndex == 1 && nCount < 10)
        {
            msg.num = (byte)nCount;
        }
        Network.Send(msg);
    }

    //type 1:单抽；10十连
    private bool CheckCost(uint nType)
    {
        // When the capacity check returns true, the pull is refused before the free state or any
        // cost is looked at.
        if (RolePartner.CheckpPartnerCapacity()) return false;
        if (m_bFreeGet) return true;

        if (m_nIndex == 1)
        {
            uint nCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
            // Pool 1 is paid only with items. A single needs 1, and ten accepts as few as 2
            // because OnClickTen scales the count down. With 1 item, a ten-pull fails and shows
            // the SHOP_XB_FAILED tip with the item's coloured name.
            if (nType == 1 && nCount < 1 || nType == 10 && nCount < 2)
            {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(m_nItemId);
                string szMsg = string.Format(StringManager.GetString("SHOP_XB_FAILED"), GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));

                TipsManage.ShowTips(szMsg, 2);
                return false;
            }
        }
        else if (m_nIndex == 2)
        {
            // Pool 2 accepts either the item or diamonds. A single needs 1 item or m_nCostDiamond1
            // diamonds, and a ten needs 10 items or m_nCostDiamond10 diamonds. When neither holds,
            // the charge box opens.
            uint nCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
            bool bItemEnough = false;
            bool bMoneyEnough = false;
            if (nType == 1)
            {
                bItemEnough = nCount >= 1;
                bMoneyEnough = RoleInfo.m_uDiamond >= m_nCostDiamond1;
            }
            else if (nType == 10)
            {
                bItemEnough = nCount >= 10;
                bMoneyEnough = RoleInfo.m_uDiamond >= m_nCostDiamond10;
            }
            if (bItemEnough || bMoneyEnough)
            {
                return true;
            }
            else
            {
                PayManager.ShowChargeBox();
                return false;
            }
        }

        // Any pool index other than 1 or 2 passes without a check.
        return true;
    }

    private void GetResultMsg(GaldevioPacket p)
    {
        SC_ZhaoJiang msg = new SC_ZhaoJiang(p);
        // The result ids replace the previous list, and ShowResult branches on how many there are.
        m_reultList = msg.retlist;
        ShowResult();
    }

    private void OnCostChange()
    {
        uint nCount = RoleItem.GetPlayerCommodityCount(m_nItemId);
        //背景颜色
        string szImage = m_nItemId == 40006 ? "shop2_putongzhaomu" : "shop2_shenjizhaomu";
        m_imageCost1.Load(szImage);
        m_imageCost10.Load(szImage);

        if (m_nIndex == 1)
        {
            // Each label is a prefix plus the amount: "#cff0000" when the player holds too few,
            // "#c00f02a" when enough. So 0 items gives "#cff00001", and 12 items gives
            // "#c00f02a10".
            string szValue_1 = nCount < 1 ? "#cff00001" : "#c00f02a1";
            string szValue_10 = nCount < 10 ? "#cff000010" : "#c00f02a10";
            m_txtCostNum1.SetText(szValue_1);
            m_txtCostNum10.SetText(szValue_10);

            // Holding 2 to 9 items relabels the ten button with that count; for example, 4 items
            // show "#c00f02a4" and the times text with 4. Holding 0 or 1 item keeps 10.
            if (m_nIndex == 1 && nCount < 10 && nCount > 1)
            {
                m_txtXB10.SetText(string.Format(StringManager.GetString("SHOP_XB_GET_TIMES"), nCount));
                m_txtCostNum10.SetText("#c00f02a" + nCount);
            }
            else
                m_txtXB10.SetText(string.Format(StringManager.GetString("SHOP_XB_GET_TIMES"), 10));
        }
        else if (m_nIndex == 2)
        {
            string szValue_1 = "";
            // Without the item, the single falls back to diamonds. At price 200 and 150 diamonds
            // it shows "#cff0000200"; at 250 diamonds it shows "#c00f02a200".
            if (nCount < 1)
            {
                m_imageCost1.Load("zuanshi");
                szValue_1 = RoleInfo.m_uDiamond < m_nCostDiamond1 ? "#cff0000" + m_nCostDiamond1 : "#c00f02a" + m_nCostDiamond1;
                m_txtCostNum1.SetText(szValue_1);
            }
            else m_txtCostNum1.SetText("#c00f02a1");

            string szValue_10 = "";
            if (nCount < 10)
            {
                m_imageCost10.Load("zuanshi");
                szValue_10 = RoleInfo.m_uDiamond < m_nCostDiamond10 ? "#cff0000" + m_nCostDiamond10 : "#c00f02a" + m_nCostDiamond10;
                m_txtCostNum10.SetText(szValue_10);
            }
            else m_txtCostNum10.SetText("#c00f02a10");
        }
    }

    internal override void OnUpdate()
    {
        // Nothing parades until ShowInfo has filled the pool and set this flag.
        if (!m_bTurnPartnerModel) return;

        if (m_listShowModels.Count == 0)
        {
            // Seeding fills the strip as if it had already been running. Delays start at -5 s
            // (half of the 10 s crossing) and step by 4 s, so cards are added at -5 and -1, and
            // the loop stops at 3. m_fTimeNew = now - (4 - 3) = now - 1, so the next card appears
            // 3 s later and the 4 s spacing holds. With an empty pool nothing is added, so this
            // branch runs again every frame.
            float fDelay = -m_fTimeAll / 2;
            for (; fDelay < 0; fDelay += m_fTimeInterval)
            {
                AddNewShowModel(fDelay);
            }
            m_fTimeNew = GameRoot.m_fTimeSinceGameStart - (m_fTimeInterval - fDelay);
        }
        else
        {
            float fTimePass = GameRoot.m_fTimeSinceGameStart - m_fTimeNew;
            // After seeding, one new card is added each time more than 4 s have passed since the
            // last one.
            if (fTimePass > m_fTimeInterval)
            {
                m_fTimeNew = GameRoot.m_fTimeSinceGameStart;
                AddNewShowModel();
            }
        }
        // The loop walks backwards so that RemoveAt does not shift an unvisited card into the
        // current index.
        for (int i = m_listShowModels.Count - 1; i >= 0; --i)
        {
            CShowModel m = m_listShowModels[i];
            float fTimePass = GameRoot.m_fTimeSinceGameStart - m._fTime;
            if (fTimePass > 0f)
            {
                // The offset grows linearly from 0 to 1400 over 10 s. Mathf.Lerp clamps t to 1, so
                // once 10 s have passed the offset equals m_fMoveWidth exactly and the equality
                // test can fire. The card seeded at -5 s starts half way, at 700.
                float fOffSet = Mathf.Lerp(0, m_fMoveWidth, fTimePass / m_fTimeAll);
                m.SetOffSet(-fOffSet);
                if (fOffSet == m_fMoveWidth)
                {
                    m.Destroy();
                    m_listShowModels.RemoveAt(i);
                }
            }
        }
    }

    private void AddNewShowModel(float fDelayTime = 0)
    {
        Partner.Config pConfig = GetRandShowPartner();
        // No card is added when the pool is empty, when the picked config is missing, or when
        // every pool partner is already on screen.
        if (pConfig == null) return;
        CShowModel newModel = new CShowModel();
        newModel._objModel = m_uiPanel.m_ObjectCollection.CloneObject(m_objInitModel) as UIObject3D;
        newModel._txtName = m_uiPanel.m_ObjectCollection.CloneObject(m_txtInitName) as UIText;
        newModel._txtJob = m_uiPanel.m_ObjectCollection.CloneObject(m_txtInitJob) as UIText;
        newModel._imageBg = m_uiPanel.m_ObjectCollection.CloneObject(m_imageInitBG) as UIImage;
        newModel._imageJob = m_uiPanel.m_ObjectCollection.CloneObject(m_imageInitJob) as UIImage;
        newModel._imageCamp = m_uiPanel.m_ObjectCollection.CloneObject(m_imageInitCamp) as UIImage;

        // For the English language, the rotate flag is set on each clone's job label.
        if(RoleInfo.m_language == "EN")
        {
            newModel._txtJob.m_nRotate = 1;
        }

        newModel._objModel.Load(pConfig.m_uModelID);
        // The lambda captures this card's own config, so clicking a card opens the info for the
        // partner it shows.
        newModel._objModel.m_pCallBack = delegate() { OnClickModel(pConfig); };
        newModel._txtName.SetText(GameCommon.GetQualityColor(pConfig.m_strName, pConfig.m_uQuality));
        newModel._txtJob.SetText(GameCommon.GetJobName(pConfig.m_uJobType));
        newModel._imageJob.Load(GetJobBG(pConfig.m_uJobType));
        newModel._imageCamp.Load(GetCamp(pConfig.m_uCampType));
        // A negative delay from seeding puts the start time in the past, so the card begins
        // partway across.
        newModel._fTime = GameRoot.m_fTimeSinceGameStart + fDelayTime;
        // The partner id lets GetRandShowPartner and HasUnshownPartner keep the same partner from
        // appearing twice on screen.
        newModel._uDefineID = pConfig.m_uID;

        m_listShowModels.Add(newModel);
    }
    private void OnClickModel(Partner.Config pInfo)
    {
        IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(pInfo.m_uID);
    }

    private string GetJobBG(uint uJob)
    {
        string szJobBG = "";
        // Job types outside 1 to 4 yield an empty image name.
        switch(uJob)
        {
            case 1://紫
                szJobBG = "zhaomu_jobtype_zi";
                break;
            case 2://红
                szJobBG = "zhaomu_jobtype_hong";
                break;
            case 3://绿
                szJobBG = "zhaomu_jobtype_lv";
                break;
            case 4://蓝
                szJobBG = "zhaomu_jobtype_lan";
                break;
        }

        return szJobBG;
    }

    private string GetCamp(uint uCamp)
    {
        string szCamp = "";
        // Camp 0 and any value outside 1 to 4 both yield an empty image name.
        switch(uCamp)
        {
            case 0:
                szCamp = "";
                break;
            case 1://北
                szCamp = "zhaomu_bei";
                break;
            case 2://西
                szCamp = "zhaomu_xi";
                break;
            case 3://华
                szCamp = "zhaomu_hua";
                break;
            case 4://山
                szCamp = "zhaomu_san";
                break;
        }
        return szCamp;
    }

    private Partner.Config GetRandShowPartner()
    {
        // Random.Range with int arguments excludes the upper bound, so the index is 0 to Count-1.
        // On an empty list it returns 0, which the next check rejects.
        int nRandIndex = Random.Range(0, m_listShowPartnerIDs.Count);

        if (m_listShowPartnerIDs.Count <= 0 || nRandIndex >= m_listShowPartnerIDs.Count) return null;
        Partner.Config pConfig = Partner.GetPartnerItem(m_listShowPartnerIDs[nRandIndex]);

        // A config that fails to load gives no card for this spawn, even if other ids in the pool
        // would load.
        if (pConfig == null) return null;

        for (int i = 0; i < m_listShowModels.Count; ++i)
        {
            if (pConfig.m_uID == m_listShowModels[i]._uDefineID)
            {
                // Re-roll while the picked partner is already on screen; when every pool partner
                // is shown, no partner is returned.
                if (!HasUnshownPartner()) return null;
                return GetRandShowPartner();
            }
        }

        return pConfig;
    }
    private bool HasUnshownPartner()
    {
        // Returns true as soon as one pool id has no matching card. With a one-partner pool whose
        // card is on screen, it returns false, so at most one card of that partner exists at a
        // time.
        for (int j = 0; j < m_listShowPartnerIDs.Count; ++j)
        {
            bool bShown = false;
            for (int k = 0; k < m_listShowModels.Count; ++k)
            {
                if (m_listShowModels[k]._uDefineID == m_listShowPartnerIDs[j])
                {
                    bShown = true;
                    break;
                }
            }
            if (!bShown) return true;
        }
        return false;
    }
    internal void UpdateInfo()
    {
        ShowInfo(m_nIndex);
    }
    internal void ShowInfo(int index)
    {
        // index is 1-based into m_XBList, so 1 reads element 0. An index of 0, or one past the end
        // of the list, leaves the window unchanged.
        if (index == 0 || ShopManager.m_XBList.Count < index) return;
        m_curXBBaseInfo = ShopManager.m_XBList[index - 1];

        m_nItemId = m_curXBBaseInfo.itemid;
        m_nCostDiamond1 = m_curXBBaseInfo.num1;
        m_nCostDiamond10 = m_curXBBaseInfo.num10;

        m_nIndex = index;

        m_uiPanel.SetObjectVisible("zhaomu_tips", index == 2);

        UIObject3D uiEffect = m_uiPanel.GetObject("effect_GuYongHL", UIObject.UIObjectType.Object3D) as UIObject3D;
        uiEffect.LoadUIEffect(82, 0);
        //判断故友活动是否开启
        if (ActivityManage.m_GuYongHL_ID != 0 && m_nIndex == 2)
        {
            m_uiPanel.SetObjectVisible("btn_GuYongHL", true);
            m_uiPanel.SetObjectVisible("image_GuYongHL", true);
            m_uiPanel.SetObjectVisible("effect_GuYongHL", true);
            m_uiPanel.SetObjectVisible("btn_GuYongHL_wz", true);
        }
        else
        {
            m_uiPanel.SetObjectVisible("btn_GuYongHL", false);
            m_uiPanel.SetObjectVisible("image_GuYongHL", false);
            m_uiPanel.SetObjectVisible("effect_GuYongHL", false);
            m_uiPanel.SetObjectVisible("btn_GuYongHL_wz", false);
        }
        ActivityManage.judgeGuYongHLRed();
        // The pool list is rebuilt on every call. It takes entries not positioned "first" and not
        // exp types; pool 1 keeps only pool type 3 entries of quality 4, and pool 2 keeps only
        // pool type 4 entries. Cards already on screen stay until they expire.
        m_listShowPartnerIDs.Clear();
        for (int i = 0; i < ShopConfig.m_ZhaoJian.Count; i++)
        {
            Partner.Config pConfig = Partner.GetPartnerItem(ShopConfig.m_ZhaoJian[i].m_nPartnerID);
            if (pConfig != null && pConfig.m_strPos != "first" && pConfig.m_bExpType == false )
            {
                if (m_nIndex == 1 && ShopConfig.m_ZhaoJian[i].m_nPoolType == 3 && pConfig.m_uQuality == 4)
                    m_listShowPartnerIDs.Add(pConfig.m_uID);
                else if (m_nIndex == 2 && ShopConfig.m_ZhaoJian[i].m_nPoolType == 4)
                    m_listShowPartnerIDs.Add(pConfig.m_uID);
            }
        }
        m_bTurnPartnerModel = true;

        // Any pool above 1 puts 10000 into the return text, and pool 1 puts 1000.
        int nGet = index > 1 ? 10000 : 1000;
        m_txtReturnMoney.SetText(string.Format(StringManager.GetString("SHOP_RETURN_MONEY"), nGet));

        ShowCost();

        // The money bar shows, in order: VIP name, the pool currency (E_XIABI for pool 1,
        // E_ZHAOCAIFU otherwise), money and diamonds. It is then parented to this panel.
        List<UIMoneyInfoList.MoneyType> listMoney = new List<UIMoneyInfoList.MoneyType>();
        listMoney.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        listMoney.Add(m_nIndex == 1 ? UIMoneyInfoList.MoneyType.E_XIABI : UIMoneyInfoList.MoneyType.E_ZHAOCAIFU);
        listMoney.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        listMoney.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(listMoney, 200, 0);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    private void ShowCost()
    {
        // Nothing is priced until ShowInfo has picked a shop entry.
        if (m_curXBBaseInfo == null) return;

        uint nCount = RoleItem.GetPlayerCommodityCount(m_nItemId);

        //背景颜色
        string szImage = m_nItemId == 40006 ? "shop2_putongzhaomu" : "shop2_shenjizhaomu";
        m_imageCost1.Load(szImage);
        m_imageCost10.Load(szImage);

        // The tips key is built from the pool, so pool 1 reads SHOP_XB_TIPS1 and pool 2 reads
        // SHOP_XB_TIPS2.
        m_txtTips.SetText(StringManager.GetString("SHOP_XB_TIPS" + m_nIndex));
        string szValue_1 = nCount < 1 ? "#cff00001" : "#c00f02a1";
        string szValue_10 = nCount < 10 ? "#cff000010" : "#c00f02a10";
        m_txtCostNum1.SetText(szValue_1);
        m_txtCostNum10.SetText(szValue_10);

        if (m_nIndex == 1 && nCount < 10 && nCount > 1)
        {
            m_txtXB10.SetText(string.Format(StringManager.GetString("SHOP_XB_GET_TIMES"), nCount));
            m_txtCostNum10.SetText("#c00f02a" + nCount);
        }
        else
            m_txtXB10.SetText(string.Format(StringManager.GetString("SHOP_XB_GET_TIMES"), 10));

        // Free mode needs cd == 0. Pool 1 also needs free uses left, while pool 2 needs only the
        // cooldown. For example, pool 1 with maxcnt 5 and curcnt 2 is free, and its text gets
        // ":3/5".
        m_bFreeGet = m_curXBBaseInfo.cd == 0 && (m_nIndex == 1 ? (m_curXBBaseInfo.maxcnt - m_curXBBaseInfo.curcnt) > 0 : true);
        if (m_bFreeGet)
        {
            if (m_nIndex == 1)
            {
                string szValue = ":" + (m_curXBBaseInfo.maxcnt - m_curXBBaseInfo.curcnt) + "/" + m_curXBBaseInfo.maxcnt;
                m_txtLeftFreeTimes.SetText(string.Format(StringManager.GetString("SHOP_XB_FREE_TIME"), szValue));
            }

            // Free mode shows only the free button group and hides both paid groups. Otherwise it
            // does the reverse, and CheckXBState decides the paid markers.
            m_uiPanel.SetObjectVisible("btn_get_free", true);
            m_uiPanel.SetObjectVisible("txt_get_free", true);
            m_uiPanel.SetObjectVisible("txt_left_free_times", true);
            m_uiPanel.SetObjectVisible("image_free_red", true);

            m_uiPanel.SetObjectVisible("btn_get_one", false);
            m_uiPanel.SetObjectVisible("txt_get_one", false);
            m_uiPanel.SetObjectVisible("image_money_one", false);
            m_uiPanel.SetObjectVisible("txt_diamon_one", false);
            m_uiPanel.SetObjectVisible("image_one_red", false);

            m_uiPanel.SetObjectVisible("btn_get_ten", false);
            m_uiPanel.SetObjectVisible("txt_get_ten", false);
            m_uiPanel.SetObjectVisible("image_money_ten", false);
            m_uiPanel.SetObjectVisible("txt_diamond_ten", false);
            m_uiPanel.SetObjectVisible("image_ten_red", false);
        }
        else
        {
            m_uiPanel.SetObjectVisible("btn_get_free", false);
            m_uiPanel.SetObjectVisible("txt_get_free", false);
            m_uiPanel.SetObjectVisible("txt_left_free_times", false);
            m_uiPanel.SetObjectVisible("image_free_red", false);

            m_uiPanel.SetObjectVisible("btn_get_one", true);
            m_uiPanel.SetObjectVisible("txt_get_one", true);
            m_uiPanel.SetObjectVisible("image_money_one", true);
            m_uiPanel.SetObjectVisible("txt_diamon_one", true);
            m_uiPanel.SetObjectVisible("image_one_red", CheckXBState(m_nIndex, 1));

            m_uiPanel.SetObjectVisible("btn_get_ten", true);
            m_uiPanel.SetObjectVisible("txt_get_ten", true);
            m_uiPanel.SetObjectVisible("image_money_ten", true);
            m_uiPanel.SetObjectVisible("txt_diamond_ten", true);
            m_uiPanel.SetObjectVisible("image_ten_red", CheckXBState(m_nIndex, 10));
        }

        m_uiPanel.SetObjectVisible("zhaomu_chaozhi", false);
        if (m_nIndex == 2)
        {
            if (ShopManager.m_nLeftTimes > 0)
            {
                // The text shows m_nLeftTimes + 1, so 3 displays 4. At 0 or below, the
                // SHOP_XB_MAST_GET text replaces the number.
                m_txtLeftTimes.SetText(string.Format(StringManager.GetString("SHOP_XB_LEFT_TIMES"), ShopManager.m_nLeftTimes+1));
            }
            else m_txtLeftTimes.SetText(StringManager.GetString("SHOP_XB_MAST_GET"));

            if (nCount < 1)
            {
                m_imageCost1.Load("zuanshi");
                szValue_1 = RoleInfo.m_uDiamond < m_nCostDiamond1 ? "#cff0000" + m_nCostDiamond1 : "#c00f02a" + m_nCostDiamond1;
                m_txtCostNum1.SetText(szValue_1);
            }

            if (nCount < 10)
            {
                m_imageCost10.Load("zuanshi");
                szValue_10 = RoleInfo.m_uDiamond < m_nCostDiamond10 ? "#cff0000" + m_nCostDiamond10 : "#c00f02a" + m_nCostDiamond10;
                m_txtCostNum10.SetText(szValue_10);
                // The discount marker appears only for a paid pool 2 ten-pull that is priced in
                // diamonds.
                if (!m_bFreeGet)
                {
                    // 超值折扣对应舍去处理
                    if (m_nCostDiamond10 >= ShopManager.m_fTenZhaomuCost || ActivityManage.SuperDiscountActivity())
                    {
                        // When the price is at or above m_fTenZhaomuCost, or a super-discount
                        // activity is active, the value marker shows instead of a numbered
                        // discount.
                        m_uiPanel.SetObjectVisible("zhaomu_chaozhi", true);
                        m_uiPanel.SetObjectVisible("zhaomu_zhekoudi", false);
                        m_uiPanel.SetObjectVisible("zhaomu_zhekou_num", false);
                        m_uiPanel.SetObjectVisible("zhaomu_zhekou_zhe", false);
                    }
                    else
                    {
                        // The price ratio to m_fTenZhaomuCost is scaled by m_fTimeAll (10) and
                        // truncated by the int cast. The result picks which numbered
                        // zhaomu_zhekou_num image loads.
                        int nZheKou = (int)(m_nCostDiamond10 / ShopManager.m_fTenZhaomuCost * m_fTimeAll);
                        m_uiPanel.SetObjectVisible("zhaomu_chaozhi", false);
                        m_uiPanel.SetObjectVisible("zhaomu_zhekoudi", true);
                        m_uiPanel.SetObjectVisible("zhaomu_zhekou_num", true);
                        m_uiPanel.SetObjectVisible("zhaomu_zhekou_zhe", true);
                        m_imageZheKou.Load("zhaomu_zhekou_num" + nZheKou);
                    }
                }
            }
        }
        else
        {
            m_txtLeftTimes.SetText("");
        }
    }

    /// <summary>
    /// 判断召唤物品数量是否可召唤
    /// </summary>
    /// <param name="nShopType"></param>
    /// <param name="nXBTimes"></param>
    /// <returns></returns>
    private bool CheckXBState(int nShopType, int nXBTimes)
    {
        // The item ids are fixed per pool, 40006 for 1 and 40007 for 2, regardless of m_nItemId.
        // Any other pool counts as 0 items.
        uint ItemCount = 0;
        if (nShopType == 1)
                ItemCount = RoleItem.GetPlayerCommodityCount(40006);
        else if (nShopType == 2)
                ItemCount = RoleItem.GetPlayerCommodityCount(40007);
        return ItemCount >= nXBTimes;
    }

    private void ShowResult()
    {
        // One id closes this window and opens the single-result view with the pool. Several ids go
        // to the ten-result window. An empty list opens nothing but still resets the buttons
        // below.
        if (m_reultList.Count == 1)
        {
            IGameUI<UIShopPartnerGet1>.Close();
            IGameUI<UIShopPartnerShow2>.Instance().ShowPartner(m_reultList[0],(uint)m_nIndex);
        }
        else if (m_reultList.Count > 1)
        {
            if (GuideManager.GuideExist(91))
            {
                GuideManager.CompleteGuide(91);
                GuideManager.StartGuideList();
            }
            IGameUI<UIShopBuyTen>.Instance().ShowTenResult(m_reultList);
        }

        if (m_nIndex == 2)
        {
            // Uses the same m_nLeftTimes + 1 rule as ShowCost.
            if (ShopManager.m_nLeftTimes > 0)
                m_txtLeftTimes.SetText(string.Format(StringManager.GetString("SHOP_XB_LEFT_TIMES"), ShopManager.m_nLeftTimes + 1));
            else m_txtLeftTimes.SetText(StringManager.GetString("SHOP_XB_MAST_GET"));
        }
        else 
            m_txtLeftTimes.SetText("");

        // After any result the free state is dropped until the next ShowCost recomputes it from
        // the shop entry.
        m_bFreeGet = false;

        m_uiPanel.SetObjectVisible("btn_get_free", m_bFreeGet);
        m_uiPanel.SetObjectVisible("txt_get_free", m_bFreeGet);
        m_uiPanel.SetObjectVisible("txt_left_free_times", m_bFreeGet);

        m_uiPanel.SetObjectVisible("btn_get_one", !m_bFreeGet);
        m_uiPanel.SetObjectVisible("txt_get_one", !m_bFreeGet);
        m_uiPanel.SetObjectVisible("image_money_one", !m_bFreeGet);
        m_uiPanel.SetObjectVisible("txt_diamon_one", !m_bFreeGet);

        m_uiPanel.SetObjectVisible("btn_get_ten", !m_bFreeGet);
        m_uiPanel.SetObjectVisible("txt_get_ten", !m_bFreeGet);
        m_uiPanel.SetObjectVisible("image_money_ten", !m_bFreeGet);
        m_uiPanel.SetObjectVisible("txt_diamond_ten", !m_bFreeGet);

        // For pool 2 this shows the value marker directly, without the price comparison ShowCost
        // makes.
        m_uiPanel.SetObjectVisible("zhaomu_chaozhi", !m_bFreeGet && m_nIndex == 2);

        m_uiPanel.SetObjectVisible("image_free_red", m_bFreeGet);
        m_uiPanel.SetObjectVisible("image_one_red", !m_bFreeGet&& CheckXBState(m_nIndex, 1));
        m_uiPanel.SetObjectVisible("image_ten_red", !m_bFreeGet && CheckXBState(m_nIndex, 10));
    }

    private UIPanel m_uiPanel = null;
    private UIText m_txtTips = null;
    private UIText m_txtReturnMoney = null;
    private UIText m_txtLeftTimes = null;
    private UIText m_txtLeftFreeTimes = null;
    private UIText m_txtCostNum1 = null;
    private UIText m_txtCostNum10 = null;
    private UIText m_txtXB10 = null;
    private UIImage m_imageCost1 = null;
    private UIImage m_imageCost10 = null;

    private UIObject3D m_objInitModel = null;
    private UIText m_txtInitName = null;
    private UIText m_txtInitJob = null;
    private UIImage m_imageInitBG = null;
    private UIImage m_imageInitCamp = null;
    private UIImage m_imageInitJob = null;
    private UIImage m_imageZheKou = null;

    /// <summary>
    /// Set by ShowInfo from the selected shop entry and used for item counts, icons and the cost
    /// checks.
    /// </summary>
    private uint m_nItemId = 0;
    private uint m_nCostDiamond1 = 0;
    private uint m_nCostDiamond10 = 0;

    private List<uint> m_reultList = new List<uint>();
    private List<uint> m_listShowPartnerIDs = new List<uint>();

    private XBBaseInfo m_curXBBaseInfo = null;

    /// <summary>
    /// Set by ShowCost and cleared by ShowResult. While it is true, CheckCost passes any pull once
    /// the capacity check does.
    /// </summary>
    private bool m_bFreeGet = false;
    private bool m_bTurnPartnerModel = false;
    /// <summary>
    /// The pool on display: 1 or 2 after ShowInfo, and 0 after close. It is sent as the request's
    /// pooltype.
    /// </summary>
    internal int m_nIndex = 0;
    /// <summary>
    /// One card takes 10 s to cross. ShowCost also uses this value as the scale for the discount
    /// digit.
    /// </summary>
    private const float m_fTimeAll = 10f;
    private const float m_fTimeInterval = 4f;
    /// <summary>
    /// Game time of the latest spawn, compared against the 4 s interval in OnUpdate.
    /// </summary>
    private float m_fTimeNew = 0;
    /// <summary>
    /// How far a card travels leftwards before it is destroyed.
    /// </summary>
    private float m_fMoveWidth = 1400;

    /// <summary>
    /// One parading card: six cloned UI objects moved together, plus its start time and its partner
    /// id.
    /// </summary>
    class CShowModel
    {
        internal UIObject3D _objModel;
        internal UIText _txtName;
        internal UIText _txtJob;
        internal UIImage _imageBg;
        internal UIImage _imageCamp;
        internal UIImage _imageJob;
        internal float _fTime;
        internal uint _uDefineID;
        internal void SetOffSet(float fOffSet)
        {
            // Every part moves by the same offset from its own initial x and keeps its initial
            // width. The owner panel is then queued through UIMeshBuilder.AddBuildMesh.
            _objModel.m_Rect.m_fLeft = _objModel.m_fInitX + fOffSet;
            _objModel.m_Rect.m_fRight = _objModel.m_Rect.m_fLeft + _objModel.m_fInitWidth;
            _txtName.m_Rect.m_fLeft = _txtName.m_fInitX + fOffSet;
            _txtName.m_Rect.m_fRight = _txtName.m_Rect.m_fLeft + _txtName.m_fInitWidth;
            _txtJob.m_Rect.m_fLeft = _txtJob.m_fInitX + fOffSet;
            _txtJob.m_Rect.m_fRight = _txtJob.m_Rect.m_fLeft + _txtJob.m_fInitWidth;
            _imageBg.m_Rect.m_fLeft = _imageBg.m_fInitX + fOffSet;
            _imageBg.m_Rect.m_fRight = _imageBg.m_Rect.m_fLeft + _imageBg.m_fInitWidth;
            _imageCamp.m_Rect.m_fLeft = _imageCamp.m_fInitX + fOffSet;
            _imageCamp.m_Rect.m_fRight = _imageCamp.m_Rect.m_fLeft + _imageCamp.m_fInitWidth;
            _imageJob.m_Rect.m_fLeft = _imageJob.m_fInitX + fOffSet;
            _imageJob.m_Rect.m_fRight = _imageJob.m_Rect.m_fLeft + _imageJob.m_fInitWidth;
            UIMeshBuilder.AddBuildMesh(_objModel.m_pOwner);
        }

        internal void Destroy()
        {
            RemoveObj(_objModel);
            RemoveObj(_txtName);
            RemoveObj(_txtJob);
            RemoveObj(_imageBg);
            RemoveObj(_imageCamp);
            RemoveObj(_imageJob);
        }

        private void RemoveObj(UIObject obj)
        {
            if (obj != null)
            {
                // The object is removed from its owner's collection before being destroyed, so the
                // panel's list no longer holds it.
                obj.m_pOwner.m_ObjectCollection.m_ListObject.Remove(obj);
                obj.Destroy();
                obj = null;
            }
        }
    }
    /// <summary>
    /// The cards currently parading, oldest first because new cards are appended.
    /// </summary>
    private List<CShowModel> m_listShowModels = new List<CShowModel>();
}
