/*
 * Drives a panel where the player picks one entry from JewelryStoreManage.m_JewelryShiNvData,
 * views its 3D model, spends action counts on it and claims up to four progress chests. OnCreate
 * builds the controls, snapshots their layout rects and calls ShowPanel, which fills the circular
 * list and selects the first key. m_showId holds the selected key and is read by nearly every
 * method. ShowShiNvInfo and RefreshShiNvData lay out the progress bar and chests from the entry's
 * config plus the server record from getJewelryShiNvSeverData. Button handlers send CS_MaidKnead,
 * CS_MaidKneadBuyTimes and CS_MaidKneadChest requests, and two countdown timers updated in
 * OnUpdate throttle model taps and voice playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Panel class driven through the IGameUI&lt;UIJewelryAnMo&gt; base: OnCreate and OnDestroy bracket
/// the panel's life, and OnUpdate runs every frame while it is open.
/// </summary>
internal class UIJewelryAnMo : IGameUI<UIJewelryAnMo>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    private UIButton m_backMain = null;
    private UIObject3D m_partner3d = null;
    private UIObject3D m_pingTai = null;
    private UIText m_shiNvName = null;
    private UIList m_listShiNv = null;
    private UIText m_textTips0 = null;
    private UIText m_textTips1 = null;
    private UIButton m_anmoBtn = null;
    private UIText m_anmoBtnText = null;
    private UIProgress m_progress = null;

    /// <summary>
    /// Slots 0 and 2 get fixed label text in OnCreate; slot 1 holds the recovery time and slot 3
    /// the "left/limit" count, both written by SetLeftTime.
    /// </summary>
    private UIText[] m_tips = new UIText[4];

    private UIImage m_tipsBack = null;
    private UIImage m_progressBack = null;
    private UIImage m_happyBack = null;
    //gift
    private UIButton[] m_gift = new UIButton[4];
    /// <summary>
    /// Per-chest controls, indexed 0..3 to match the config's m_anMoGiftNum and m_anmogift slots
    /// and the server's chest1..chest4 flags.
    /// </summary>
    private UIObject3D[] m_giftEffect = new UIObject3D[4];
    /// <summary>
    /// Untouched copies of the chest buttons' and effects' rects as loaded from the layout;
    /// setProgressData offsets from these each time, so repeated refreshes never add shifts on top
    /// of earlier shifts.
    /// </summary>
    private UIRect[] m_giftRectBtn = new UIRect[4];
    private UIRect[] m_giftRectBtnEffect = new UIRect[4];
    /// <summary>
    /// Six labels: 0..3 sit beside the four chests, 4 repeats the first threshold and 5 shows the
    /// last nonzero threshold; m_giftRect keeps their original rects the same way.
    /// </summary>
    private UIText[] m_giftNum = new UIText[6];
    private UIRect[] m_giftRect = new UIRect[6];
    /// <summary>
    /// Original rect of the current-count label, used as the base for sliding it along the bar.
    /// </summary>
    private UIRect m_anmotimesRect = null;
    private UIImage m_headHappy = null;
    /// <summary>
    /// Key of the entry being shown; OnButtonShiNvClick skips any click whose id already equals
    /// this value.
    /// </summary>
    private uint m_showId = 0;

    private UIObject3D m_successObj = null;
    /// <summary>
    /// Increases on every success effect so each added object gets a new name ("object3d1",
    /// "object3d2", ...).
    /// </summary>
    private int m_showSuccessId = 0;

    private UIText m_anmotimes = null;

    //wait
    private float m_waittingTime = 2.0f;
    /// <summary>
    /// Countdowns in seconds, reduced in OnUpdate and clamped at 0. m_waittingTime starts at 2, so
    /// taps on the model are ignored for the first two seconds. m_waittingPlayAudioTime mutes
    /// voice2 in OnAnMoClick until one second passes after the last action.
    /// </summary>
    private float m_waittingPlayAudioTime = 1.0f;
    /// <summary>
    /// The order of steps matters. Controls are fetched first. Their rects are copied before
    /// anything moves them. The list and labels are configured next. ShowPanel runs last because
    /// setProgressData reads the copied rects and the controls.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijewelryanmo.xml");

        // SetCallBack both looks up the named control and binds its click handler, returning the
        // control.
        m_close = (UIButton)m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.Button);

        // Tapping the model goes to OnShiNvClick, which is throttled by m_waittingTime.
        m_partner3d = (UIObject3D)m_uiPanel.SetCallBack("partner3d", OnShiNvClick, UIObject.UIObjectType.Object3D);
        m_pingTai = (UIObject3D)m_uiPanel.GetObject("effect_pingtai", UIObject.UIObjectType.Object3D);
        m_textTips0 = (UIText)m_uiPanel.GetObject("text_tips0", UIObject.UIObjectType.Text);
        m_textTips1 = (UIText)m_uiPanel.GetObject("text_tips1", UIObject.UIObjectType.Text);
        m_shiNvName = (UIText)m_uiPanel.GetObject("partnername", UIObject.UIObjectType.Text);

        //anmo
        m_anmoBtnText = (UIText)m_uiPanel.GetObject("txt_anmobtn", UIObject.UIObjectType.Text);
        m_anmoBtn = (UIButton)m_uiPanel.SetCallBack("anmobtn", OnAnMoClick, UIObject.UIObjectType.Button);
        m_progress = (UIProgress)m_uiPanel.GetObject("progress", UIObject.UIObjectType.Progress);
        m_anmotimes = (UIText)m_uiPanel.GetObject("txt_anmotimes", UIObject.UIObjectType.Text);


        //jindu baoxiang
        m_gift[0] = (UIButton)m_uiPanel.SetCallBack("gift0", OnGift0Click, UIObject.UIObjectType.Button);
        m_gift[1] = (UIButton)m_uiPanel.SetCallBack("gift1", OnGift1Click, UIObject.UIObjectType.Button);
        m_gift[2] = (UIButton)m_uiPanel.SetCallBack("gift2", OnGift2Click, UIObject.UIObjectType.Button);
        m_gift[3] = (UIButton)m_uiPanel.SetCallBack("gift3", OnGift3Click, UIObject.UIObjectType.Button);
        // Each effect object starts with the same handler as its chest button. ShowAwardBoxData
        // later replaces m_pCallBack on an effect with OnClickRewardBox when that chest becomes
        // claimable.
        m_giftEffect[0] = (UIObject3D)m_uiPanel.SetCallBack("gift0_get", OnGift0Click, UIObject.UIObjectType.Object3D);
        m_giftEffect[1] = (UIObject3D)m_uiPanel.SetCallBack("gift1_get", OnGift1Click, UIObject.UIObjectType.Object3D);
        m_giftEffect[2] = (UIObject3D)m_uiPanel.SetCallBack("gift2_get", OnGift2Click, UIObject.UIObjectType.Object3D);
        m_giftEffect[3] = (UIObject3D)m_uiPanel.SetCallBack("gift3_get", OnGift3Click, UIObject.UIObjectType.Object3D);
        m_headHappy = (UIImage)m_uiPanel.GetObject("head_icon", UIObject.UIObjectType.Image);
        m_tipsBack = (UIImage)m_uiPanel.GetObject("jiuba_xiaokuang", UIObject.UIObjectType.Image);
        m_progressBack = (UIImage)m_uiPanel.GetObject("jiuba_shujindubg", UIObject.UIObjectType.Image);
        m_happyBack = (UIImage)m_uiPanel.GetObject("ditu", UIObject.UIObjectType.Image);
        m_successObj = (UIObject3D)m_uiPanel.GetObject("successObj", UIObject.UIObjectType.Object3D);

        // Copies each label's four edges into a fresh UIRect instead of keeping a reference, so
        // the base survives later edits to m_Rect. Expects "progress_label0" to "progress_label5"
        // in the layout.
        for (int j = 0; j < 6; j++)
        {
            m_giftNum[j] = (UIText)m_uiPanel.GetObject("progress_label" + j, UIObject.UIObjectType.Text);
            m_giftRect[j] = new UIRect();
            m_giftRect[j].m_fLeft = m_giftNum[j].m_Rect.m_fLeft;
            m_giftRect[j].m_fRight = m_giftNum[j].m_Rect.m_fRight;
            m_giftRect[j].m_fTop = m_giftNum[j].m_Rect.m_fTop;
            m_giftRect[j].m_fBottom = m_giftNum[j].m_Rect.m_fBottom;
        }
        // Same snapshot for the four chest buttons and their effect objects.
        for (int i = 0; i < 4; i++)
        {
            m_giftRectBtn[i] = new UIRect();
            m_giftRectBtn[i].m_fLeft = m_gift[i].m_Rect.m_fLeft;
            m_giftRectBtn[i].m_fRight = m_gift[i].m_Rect.m_fRight;
            m_giftRectBtn[i].m_fTop = m_gift[i].m_Rect.m_fTop;
            m_giftRectBtn[i].m_fBottom = m_gift[i].m_Rect.m_fBottom;
            m_giftRectBtnEffect[i] = new UIRect();
            m_giftRectBtnEffect[i].m_fLeft = m_giftEffect[i].m_Rect.m_fLeft;
            m_giftRectBtnEffect[i].m_fRight = m_giftEffect[i].m_Rect.m_fRight;
            m_giftRectBtnEffect[i].m_fTop = m_giftEffect[i].m_Rect.m_fTop;
            m_giftRectBtnEffect[i].m_fBottom = m_giftEffect[i].m_Rect.m_fBottom;
        }

        // Base rect of the count label, slid upward by setProgressData in proportion to the
        // current count.
        m_anmotimesRect = new UIRect();
        m_anmotimesRect.m_fLeft = m_anmotimes.m_Rect.m_fLeft;
        m_anmotimesRect.m_fRight = m_anmotimes.m_Rect.m_fRight;
        m_anmotimesRect.m_fTop = m_anmotimes.m_Rect.m_fTop;
        m_anmotimesRect.m_fBottom = m_anmotimes.m_Rect.m_fBottom;
        //left list shinv
        m_listShiNv = (UIList)m_uiPanel.GetObject("listshinv", UIObject.UIObjectType.List);
        // Sets the list up as a rolling, non-clipping circular arrangement with the given radius
        // and circle fraction.
        m_listShiNv.m_fRadius = 380;
        m_listShiNv.m_bCircle = true;
        m_listShiNv.m_bCircleRightBottom = false;
        m_listShiNv.m_fCirclePercent = 0.4f;
        m_listShiNv.m_bClipOut = false;
        m_listShiNv.m_bRollEnable = true;

        string objname;
        objname = "";
        // Fetches "text_time0" to "text_time3" into m_tips.
        for (int i = 0; i < 4; i++)
        {
            objname = "text_time" + i;
            m_tips[i] = (UIText)m_uiPanel.GetObject(objname, UIObject.UIObjectType.Text);
        }
        m_tips[0].SetText(StringManager.GetString("RECTIME"));//"按摩恢复："
        m_tips[2].SetText(StringManager.GetString("JEWELRY_XIULIAN9"));// retimes 按摩剩余

        //menu
        List<UIMoneyInfoList.MoneyType> type = new List<UIMoneyInfoList.MoneyType>();
        // The top bar shows these four currency or stat entries. It is then parented to this panel
        // so it draws with it.
        type.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        type.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        type.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        type.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        //设置每个条的参数
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(type, 250, -5);
        //parent panel
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // Fills the list and selects the first entry; this needs the money bar and every control
        // above already set up.
        ShowPanel();

        // Bound after ShowPanel, and with UIObjectType.TypeMax rather than Button.
        m_backMain = (UIButton)m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);
    }

    protected override void OnDestroy()
    {
        // Clears any floating tips (such as the one from OnShiNvClick) before the panel itself is
        // destroyed.
        TipsManage.RemoveAllTips();
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Closes this panel first. If the skip-navigation list has entries, it goes back through it,
    /// excluding the main UI; otherwise it reopens UIJewelryStore.
    /// </summary>
    private void OnClickClose()
    {
        IGameUI<UIJewelryAnMo>.Close(false);
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            IGameUI<UIJewelryStore>.Instance(true);
        }
    }

    /// <summary>
    /// Both timers count down by the frame time and clamp to exactly 0. With 2.0 s and about 0.016
    /// s frames, m_waittingTime reaches 0 after roughly 125 frames. The clamp keeps the "&gt; 0"
    /// checks elsewhere simple.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_waittingTime > 0)
        {
            m_waittingTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waittingTime <= 0)
            {
                m_waittingTime = 0;
            }
        }
        if (m_waittingPlayAudioTime > 0)
        {
            m_waittingPlayAudioTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_waittingPlayAudioTime <= 0)
            {
                m_waittingPlayAudioTime = 0;
            }
        }
    }

    /// <summary>
    /// Rebuilds or refreshes the list, then selects the first key in the collection's enumeration
    /// order; an empty collection leaves nothing selected.
    /// </summary>
    internal void ShowPanel()
    {
        ShowHeadAndModel();//virtul list
        ArrayList keys = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (keys.Count > 0)
        {
            OnButtonShiNvClick((uint)keys[0]);
        }
    }


    /// <summary>
    /// Safe to call repeatedly: existing list elements are reused by position, and a line is
    /// appended only when there are more entries than elements. AdjustSize runs only when the list
    /// was empty at entry.
    /// </summary>
    internal void ShowHeadAndModel()
    {
        bool isinit = false;
        if (m_listShiNv.m_ListElement.Count > 0)
            isinit = true;

        UIList.Element item = null;
        UIIcon head = null;
        UIImage headbg = null;
        UIImage reddot = null;

        // Snapshots the keys into an ArrayList; the same enumeration order is relied on by
        // SetSelectBag when it indexes list elements.
        ArrayList keys = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (keys.Count > 0)
        {
            int idx = 0;
            foreach (uint id in keys)
            {
                // Entries whose config is null are skipped without advancing idx, so element
                // positions follow the non-null entries only.
                JewelryShiNvConfig partner =
                    (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];

                if (partner != null)
                {
                    // Reuses the element at this position if it exists; otherwise a new line is
                    // added.
                    if (m_listShiNv.m_ListElement.Count > 0 && idx < m_listShiNv.m_ListElement.Count)
                    {
                        item = m_listShiNv.m_ListElement[idx];
                    }
                    else
                    {
                        item = m_listShiNv.AddLine(0, false, true);
                    }
                    // The key stored here is read back by OnButtonShiNvClick to find the selected
                    // element.
                    item.m_UserData = id;
                    reddot = (UIImage)item.m_Collection.GetObject("image_reddot", UIObject.UIObjectType.Image);
                    reddot.SetVisible(false);

                    head = (UIIcon)item.m_Collection.GetObject("image_head", UIObject.UIObjectType.Icon);
                    //head image
                    headbg = (UIImage)item.m_Collection.GetObject("image_color", UIObject.UIObjectType.Image);
                    // The delegate captures this iteration's id, so tapping a head frame selects
                    // its own entry.
                    UIJewelryAnMo which = this;
                    UIManager.UICallBackDelegate click = delegate()
                    {
                        which.OnButtonShiNvClick(id);
                    };

                    headbg.m_pCallBack = click;
                    headbg.Load("zhenrong_headkuang0");
                    // The frame image is picked by appending the config's quality number to the
                    // frame name.
                    headbg.Load("zhenrong_headkuang" + partner.m_Quality);
                    head.Load(partner.m_headIcon);

                    // With no server record, chests stay all zero and times stays 0, so the
                    // red-dot loop can only light for a zero threshold, which it excludes. The
                    // head is disabled in that case.
                    byte[] chests = new byte[4];
                    uint times = 0;
                    JewelryShiNvAllData chetAndTimes =
                        JewelryStoreManage.getJewelryShiNvSeverData(partner.m_id);
                    if (chetAndTimes != null)
                    {
                        head.SetEnable(true);
                        chests[0] = chetAndTimes.m_kead.chest1;
                        chests[1] = chetAndTimes.m_kead.chest2;
                        chests[2] = chetAndTimes.m_kead.chest3;
                        chests[3] = chetAndTimes.m_kead.chest4;
                        times = chetAndTimes.m_kead.times;
                    }
                    else
                    {
                        head.SetEnable(false);
                    }

                    //判断是否可领取
                    for (int i = 0; i < 4; i++)
                    {
                        // The red dot lights when any chest is unclaimed (flag 0), has a nonzero
                        // threshold and times has reached it. With thresholds {10,20,0,0} and
                        // chests {1,0,0,0}: times 15 gives no dot because 20 > 15, and times 25
                        // lights it for slot 1.
                        if (chests[i] > 0)
                        {
                            continue;
                        }
                        else
                        {
                            if (partner.m_anMoGiftNum[i] != 0 && times >= partner.m_anMoGiftNum[i])
                            {
                                reddot.SetVisible(true);
                                break;
                            }
                        }
                    }
                    idx++;
                }
            }
            //fit controller
            if (!isinit)
            {
                // Fits the list to its content only on the first build; later refreshes keep the
                // existing size and scroll.
                m_listShiNv.AdjustSize();
            }
        }
    }

    /// <summary>
    /// First recomputes red dots for every list element, then changes the selection if the config
    /// exists and differs from m_showId. Voice1 plays only for entries that have a server record.
    /// </summary>
    internal void OnButtonShiNvClick(uint id)
    {
        //红点setvisiblefalse;
        for (int i = 0; i < m_listShiNv.m_ListElement.Count; i++)
        {
            UIImage reddot = (UIImage)m_listShiNv.m_ListElement[i].m_Collection.GetObject("image_reddot",
                                                                       UIObject.UIObjectType.Image);
            reddot.SetVisible(true);
            // The selected entry always ends with its dot hidden.
            if ((uint)m_listShiNv.m_ListElement[i].m_UserData == id)
            {
                reddot.SetVisible(false);
                continue;
            }
            else
            {
                reddot.SetVisible(false);
                // Other entries use the same claimable-chest rule as ShowHeadAndModel, reading
                // their key from m_UserData.
                JewelryShiNvConfig chekcPartner =
                    (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[
                        (uint)m_listShiNv.m_ListElement[i].m_UserData];
                if (chekcPartner != null)
                {
                    byte[] chests = new byte[4];
                    uint times = 0;
                    JewelryShiNvAllData chetAndTimes =
                        JewelryStoreManage.getJewelryShiNvSeverData(chekcPartner.m_id);
                    if (chetAndTimes != null)
                    {
                        chests[0] = chetAndTimes.m_kead.chest1;
                        chests[1] = chetAndTimes.m_kead.chest2;
                        chests[2] = chetAndTimes.m_kead.chest3;
                        chests[3] = chetAndTimes.m_kead.chest4;
                        times = chetAndTimes.m_kead.times;
                    }


                    //判断是否可领取
                    for (int j = 0; j < 4; j++)
                    {
                        if (chests[j] > 0)
                        {
                            continue;
                        }
                        else
                        {
                            if (chekcPartner.m_anMoGiftNum[j] != 0 && times >= chekcPartner.m_anMoGiftNum[j])
                            {
                                reddot.SetVisible(true);
                                break;
                            }
                        }
                    }
                }
            }
        }

        JewelryShiNvConfig shinv =
                      (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        // Re-clicking the shown entry stops here, after the dots were refreshed.
        if (shinv == null || m_showId == id)
        {
            return;
        }
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(id);
        if (allData != null)
        {
            AudioManager.Play(shinv.m_voice1);
        }
        
        // m_showId must be updated before ShowShiNvInfo, which reads it for every lookup.
        m_showId = id;
        ShowShiNvInfo();
    }

    /// <summary>
    /// Highlights the selected element (shows "shinvstate", scale 1.1) and scrolls so that element
    /// sits in the middle. The scroll offset comes from the summed sizes of the elements before it.
    /// With three size-100 elements at scales 1, 1.1 and 1, and the middle one selected, elapse is
    /// 100 + 100*0.1*0.5 = 105 and the total range is 310.
    /// </summary>
    internal void SetSelectBag(uint id)
    {
        float firstOffset = 0;
        float elapse = 0;
        float elementalNum = 0;

        bool findIndex = false;

        ArrayList keys = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (keys.Count > 0)
        {
            int idx = 0;
            foreach (uint k in keys)
            {
                // Indexes list elements by key position, relying on the order ShowHeadAndModel
                // built them in.
                UIList.Element item = m_listShiNv.m_ListElement[idx];
                item.m_Collection.GetObject("shinvstate", UIObject.UIObjectType.Image).SetVisible(k == id);
                item.SetScale(k == id ? 1.1f : 1.0f);
                elementalNum += (item.m_fScale * item.m_fSize);
                if (!findIndex)
                {
                    findIndex = (k == id);
                    if (!findIndex)
                        elapse += (item.m_fSize * item.m_fScale);
                    else
                        elapse += (item.m_fSize * (item.m_fScale - 1) * 0.5f);
                }
                idx++;
            }
            // Subtracts half the visible range to centre the target; with a slider range of 200 in
            // the example, firstOffset = 105 - 100 = 5 and m_fSliderMax = 310 - 200 = 110.
            firstOffset = elapse - m_listShiNv.m_Scroll.m_fSliderRange / 2;

            m_listShiNv.m_Scroll.m_fElementRange = elementalNum;
            m_listShiNv.m_Scroll.m_fSliderMax = m_listShiNv.m_Scroll.m_fElementRange - m_listShiNv.m_Scroll.m_fSliderRange;
            m_listShiNv.m_Scroll.SetSlider(firstOffset, 0.5f, true);
        }
    }

    //an mo
    private void OnAnMoClick()
    {
        // When guide list 75 is active, pressing the action button completes it before anything
        // else happens.
        if(GuideManager.GetGuideListID() == 75)
        {
            GuideManager.CompleteGuide(75);
            GuideManager.StartGuideList(0,false);
        }
        // With no actions left, the player is routed to a purchase flow and no request is sent. If
        // purchases made are below the VIP allowance, a priced buy box opens for purchase number
        // m_buyAnMoTimes + 1. If the allowance is used and a higher VIP level exists, a charge box
        // opens. At the top level, an informational box opens. A null VIP config shows nothing.
        if (JewelryStoreManage.m_leftAnMoTimes == 0)
        {
            VipLevel.Config vip = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
            VipLevel.Config vipNext = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel + 1);
            if (vip != null && vip.m_anMoTimes > JewelryStoreManage.m_buyAnMoTimes)
            {
                //buy times
                JewelryAnMoTimesPrice priceData =
                    JewelryStoreManage.GetAnMoTimesPriceById(JewelryStoreManage.m_buyAnMoTimes + 1);
                if (priceData != null)
                {
                    string Tip = string.Format(StringManager.GetString("JEWELRY_XIULIAN10"), priceData.m_price);
                    string[] btn = { StringManager.GetString("ITEM_BUY"), StringManager.GetString("CANCEL") };
                    IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(Tip, btn,
                                                    BuyCallBack, ""
                                                    , true
                                                    , false, false);
                }
                
            }
            else if (vip != null && vip.m_anMoTimes <= JewelryStoreManage.m_buyAnMoTimes && vipNext != null)
            {
                //need to upgrade
                PayManager.ShowChargeBox(StringManager.GetString("BUY_LIMIT_TIPS"));
            }
            else if (vip != null && vip.m_anMoTimes <= JewelryStoreManage.m_buyAnMoTimes && vipNext == null)
            {
                //top vip
                string[] btn = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("SERVICE_WAR_BUY_TIMES_OVER"),
                    btn,
                                                    BuyOver, ""
                                                    , false
                                                    , false, true);
            }
            return;
        }

        // An action needs a config for the shown entry; without one nothing is sent.
        JewelryShiNvConfig shinv = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (shinv == null)
        {
            return;
        }

        //play targit ia
        if (m_waittingPlayAudioTime <= 0)
        {
            AudioManager.Play(shinv.m_voice2);
        }
        // The timer is reset whether or not the voice played, so rapid presses keep voice2 silent
        // until a full second passes between them.
        m_waittingPlayAudioTime = 1;

        CS_MaidKnead req = new CS_MaidKnead();
        // The entry key is sent as a byte, so only its low 8 bits reach the request.
        req.index = (byte)m_showId;
        Network.Send(req);
    }

    /// <summary>
    /// Button index 0 is the buy choice. The price is looked up again for the next purchase number.
    /// A price above RoleInfo.m_uDiamond opens the charge box; otherwise an empty buy request is
    /// sent.
    /// </summary>
    private void BuyCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            JewelryAnMoTimesPrice priceData =
                    JewelryStoreManage.GetAnMoTimesPriceById(JewelryStoreManage.m_buyAnMoTimes + 1);
            if (priceData != null)
            {
                if (priceData.m_price > RoleInfo.m_uDiamond)
                {
                    PayManager.ShowChargeBox();
                }
                else
                {
                    CS_MaidKneadBuyTimes req = new CS_MaidKneadBuyTimes();
                    Network.Send(req);
                }
            }
            //ok buy lack charge
        }
    }

    /// <summary>
    /// Callback for the top-VIP message box; neither of its buttons triggers any action here.
    /// </summary>
    private void BuyOver(int btnIdnex)
    {
    }

    /// <summary>
    /// Shows the entry in m_showId: focuses the list, loads the model and the quality-based
    /// platform effect, and sets the standing animation. With a server record, it shows the action
    /// controls and refreshes the data. Without one, it hides them and shows the two locked-state
    /// tips.
    /// </summary>
    private void ShowShiNvInfo()
    {
        JewelryShiNvConfig getShiNv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (getShiNv == null)
        {
            return;
        }

        SetSelectBag(m_showId);//focus
        m_partner3d.Load(getShiNv.m_modelId);
        m_pingTai.LoadUIEffect(166 + getShiNv.m_Quality);// uieffect table 166-169
        //尝试播放动作
        if (m_partner3d != null)
        {
            m_partner3d.m_strAnimName = "jiudian_zhanli";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_fBlendTime = 0;
        }

        m_shiNvName.SetText(getShiNv.m_name);
        m_textTips0.SetText("");//Open
        m_textTips1.SetText("");//OPen

        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            SetPanelVisible(true);
            RefreshShiNvData();
        }
        else
        {
            SetPanelVisible(false);
            // Still lays out the chest markers from the config, with the bar at 0 since there is
            // no server record.
            setProgressData();//hide bg data


            m_textTips0.SetText(StringManager.GetString("JEWELRY_XIULIAN8"));// need shinv open
            m_textTips1.SetText(JewelryStoreManage.JudgeOpenTips(m_showId));
        }
    }

    /// <summary>
    /// Refreshes the counters and progress. Callers pass true to also play the success effect and,
    /// through ShowAwardBoxData, the reaction animation and voice.
    /// </summary>
    internal void RefreshShiNvData(bool isAnMoBack = false)
    {
        SetLeftTime();
        setProgressData(isAnMoBack);
        if (isAnMoBack)
        {
            PlaySuccessAnimation();
        }
    }

    /// <summary>
    /// Each call adds a new Object3D with a unique name, places it at the successObj template's
    /// position, depth and rect, gives it a fixed 131 by 40 size and loads UI effect 69 into it.
    /// </summary>
    private void PlaySuccessAnimation()
    {
        m_showSuccessId ++;
        //添加3D显示object
        UIObject3D taskAni = (UIObject3D)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Object3D,
                                     ("object3d" + m_showSuccessId), m_uiPanel,
                                     UIObjectRender.GetUICameraDepth(m_uiPanel.m_fDepth));
        taskAni.SetPosition(m_successObj.m_fInitX, m_successObj.m_fInitY);
        taskAni.m_fObjectDepth = m_successObj.m_fObjectDepth;
        taskAni.m_nForceLayer = 0;
        taskAni.LoadUIEffect(69);
        taskAni.m_fWidth = 131;
        taskAni.m_fHeight = 40;

        // Copies the template's edges into a new UIRect so the added object does not share the
        // template's rect instance.
        UIRect testRect = new UIRect();
        testRect.m_fLeft = m_successObj.m_Rect.m_fLeft;//marginOffset
        testRect.m_fRight = m_successObj.m_Rect.m_fRight;
        testRect.m_fTop = m_successObj.m_Rect.m_fTop;
        testRect.m_fBottom = m_successObj.m_Rect.m_fBottom;
        taskAni.m_Rect.SetRect(testRect);
        taskAni.m_nAlignX = (int)ANCHOR_TYPE.ANCHOR_CENTRE;
        taskAni.m_nAlignY = (int)ANCHOR_TYPE.ANCHOR_CENTRE;

        taskAni.InitPosition();
        // Re-initialises the collection and queues a mesh rebuild so the newly added object is set
        // up and drawn.
        m_uiPanel.m_ObjectCollection.Initialize();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    //reward box
    private void OnGift0Click()
    {
        // All four gift handlers are the same apart from the slot index. Each shows the slot's
        // reward list, whether its chest flag is set, and a tip formatted with the slot's
        // threshold. Without a server record the chest reads as unclaimed.
        JewelryShiNvConfig shinv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        byte[] chests = new byte[4];
        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            chests[0] = allData.m_kead.chest1;
            chests[1] = allData.m_kead.chest2;
            chests[2] = allData.m_kead.chest3;
            chests[3] = allData.m_kead.chest4;
            times = allData.m_kead.times;
        }

        if (shinv != null)
        {
            string Tip = string.Format(StringManager.GetString("JEWELRY_XIULIAN11"), shinv.m_anMoGiftNum[0]);
            ShowGiftAward(shinv.m_anmogift[0], chests[0] > 0, Tip);
        }
    }

    /// <summary>
    /// Slot 1 version of OnGift0Click.
    /// </summary>
    private void OnGift1Click()
    {
        JewelryShiNvConfig shinv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        byte[] chests = new byte[4];
        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            chests[0] = allData.m_kead.chest1;
            chests[1] = allData.m_kead.chest2;
            chests[2] = allData.m_kead.chest3;
            chests[3] = allData.m_kead.chest4;
            times = allData.m_kead.times;
        }

        if (shinv != null)
        {
            string Tip = string.Format(StringManager.GetString("JEWELRY_XIULIAN11"), shinv.m_anMoGiftNum[1]);
            ShowGiftAward(shinv.m_anmogift[1], chests[1] > 0, Tip);
        }
    }

    /// <summary>
    /// Slot 2 version of OnGift0Click.
    /// </summary>
    private void OnGift2Click()
    {
        JewelryShiNvConfig shinv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        byte[] chests = new byte[4];
        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            chests[0] = allData.m_kead.chest1;
            chests[1] = allData.m_kead.chest2;
            chests[2] = allData.m_kead.chest3;
            chests[3] = allData.m_kead.chest4;
            times = allData.m_kead.times;
        }

        if (shinv != null)
        {
            string Tip = string.Format(StringManager.GetString("JEWELRY_XIULIAN11"), shinv.m_anMoGiftNum[2]);
            ShowGiftAward(shinv.m_anmogift[2], chests[2] > 0, Tip);
        }
    }
    /// <summary>
    /// Slot 3 version of OnGift0Click.
    /// </summary>
    private void OnGift3Click()
    {
        JewelryShiNvConfig shinv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        byte[] chests = new byte[4];
        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            chests[0] = allData.m_kead.chest1;
            chests[1] = allData.m_kead.chest2;
            chests[2] = allData.m_kead.chest3;
            chests[3] = allData.m_kead.chest4;
            times = allData.m_kead.times;
        }

        if (shinv != null)
        {
            string Tip = string.Format(StringManager.GetString("JEWELRY_XIULIAN11"), shinv.m_anMoGiftNum[3]);
            ShowGiftAward(shinv.m_anmogift[3], chests[3] > 0, Tip);
        }
    }

    /// <summary>
    /// Parses the reward string: entries separated by ';', each "type-id-count". For example,
    /// "1-1001-5;2-2002-10" yields two items with counts 5 and 10 if RewardManager resolves both.
    /// Entries with fewer than three parts are skipped, and a non-numeric part makes
    /// Convert.ToUInt32 throw. The box opens only when at least one item resolved.
    /// </summary>
    private void ShowGiftAward(string awardStr, bool isGet, string des)
    {
        // An empty reward string shows nothing.
        if (awardStr.Length <= 0)
        {
            return;
        }

        List<Item.Config> awards = new List<Item.Config>();
        string[] rewardItems = awardStr.Split(';');
        if (rewardItems.Length > 0)
        {
            for (int i = 0; i < rewardItems.Length; i++)
            {
                string[] rewardItem = rewardItems[i].Split('-');
                if (rewardItem.Length < 3)
                {
                    continue;
                }
                UInt32 itemId = Convert.ToUInt32(rewardItem[1]);
                UInt32 num = Convert.ToUInt32(rewardItem[2]);
                UInt32 type = Convert.ToUInt32(rewardItem[0]);
                // The count from the string is written onto the Item.Config returned by
                // GetRewardItem before it is added.
                Item.Config getItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemId);
                if (getItem != null)
                {
                    getItem.m_uCount = num;
                    awards.Add(getItem);
                }
            }
        }
        if (awards.Count > 0)
        {
            IGameUI<UIJewelryAnMoBox>.Instance(true).ShowGiftItem(awards, isGet, des);
        }
    }

    /// <summary>
    /// Writes the formatted recovery time into slot 1 and "left/limit" into slot 3, e.g. "3/5".
    /// When left reaches or exceeds the limit, slot 1 is overwritten with the RECTIMEOK string
    /// instead of a time.
    /// </summary>
    internal void SetLeftTime()
    {
        string time = GameCommon.GetTimeStringByNum((int)JewelryStoreManage.m_anMoLeftRecoverTime
                                                    , 0, true);
        m_tips[1].SetText(time);

        string antimesleft = JewelryStoreManage.m_leftAnMoTimes + "/" + JewelryStoreManage.m_limitAnMoTimes;
        m_tips[3].SetText(antimesleft);

        if (JewelryStoreManage.m_leftAnMoTimes >= JewelryStoreManage.m_limitAnMoTimes)
        {
            m_tips[1].SetText(StringManager.GetString("RECTIMEOK"));//"按摩恢复：" 恢复已满
        }
    }

    /// <summary>
    /// Lays the chests along the bar: each marker's top and bottom are shifted from its saved base
    /// by the bar length times threshold / m_anMoMaxTime. For a bar with top 100 and bottom 400
    /// (offsetAll 300) and a threshold of 10 out of 40, the shift is 300 * 0.25 = 75 toward smaller
    /// coordinates. The current count is then placed the same way, and the chest states are
    /// refreshed.
    /// </summary>
    private void setProgressData(bool isAnMoBack = false)
    {
        JewelryShiNvConfig shinv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (shinv == null)
        {
            return;
        }

        float barHeight = m_progress.m_Rect.m_fBottom;
        float offsetAll = m_progress.m_Rect.m_fBottom - m_progress.m_Rect.m_fTop;

        for (int i = 0; i < 4; i++)
        {
            // A slot with threshold 0 is hidden. Its effect is destroyed and m_uRenderID is zeroed
            // so ShowAwardBoxData reloads the effect if the slot is later used.
            if (shinv.m_anMoGiftNum[i] < 1)
            {
                m_giftEffect[i].Destroy();
                m_giftEffect[i].m_uRenderID = 0;
                m_gift[i].SetVisible(false);
                m_giftEffect[i].SetVisible(false);
                m_giftNum[i].SetVisible(false);
                m_giftNum[i].SetText("");
            }
            else
            {
                m_gift[i].SetVisible(true);
                m_giftEffect[i].SetVisible(true);
                m_giftNum[i].SetVisible(true);
                m_giftNum[i].SetText("");

                // Float division; a zero m_anMoMaxTime gives an infinite or NaN offset rather than
                // an exception.
                float modelOffset = (float)shinv.m_anMoGiftNum[i] / shinv.m_anMoMaxTime;

                m_gift[i].m_Rect.m_fBottom = m_giftRectBtn[i].m_fBottom - offsetAll * modelOffset;
                m_gift[i].m_Rect.m_fTop = m_giftRectBtn[i].m_fTop - offsetAll * modelOffset;

                m_giftEffect[i].m_Rect.m_fBottom = m_giftRectBtnEffect[i].m_fBottom - offsetAll * modelOffset;
                m_giftEffect[i].m_Rect.m_fTop = m_giftRectBtnEffect[i].m_fTop - offsetAll * modelOffset;

                m_giftNum[i].m_Rect.m_fBottom = m_giftRect[i].m_fBottom - offsetAll * modelOffset;
                m_giftNum[i].m_Rect.m_fTop = m_giftRect[i].m_fTop - offsetAll * modelOffset;

                m_giftNum[i].SetText(shinv.m_anMoGiftNum[i].ToString());
            }
        }
        // Label 4 repeats the first slot's threshold at the same height as slot 0.
        float modelOffset2 = (float)shinv.m_anMoGiftNum[0] / shinv.m_anMoMaxTime;
        m_giftNum[4].m_Rect.m_fBottom = m_giftRect[4].m_fBottom - offsetAll * modelOffset2;
        m_giftNum[4].m_Rect.m_fTop = m_giftRect[4].m_fTop - offsetAll * modelOffset2;
        m_giftNum[4].SetText(shinv.m_anMoGiftNum[0].ToString());

        uint timesMax = 0;

        // Scans from slot 3 down for the last nonzero threshold: {10,20,30,0} gives 30, and all
        // zeros give 0. The same scan appears in ShowAwardBoxData, OnShiNvClick and
        // PlayObjecActionAndAudio.
        for (int i = 3; i >= 0; i--)
        {
            if (shinv.m_anMoGiftNum[i] != 0)
            {
                timesMax = shinv.m_anMoGiftNum[i];
                break;
            }
        }

        float modelOffset3 = (float)timesMax / shinv.m_anMoMaxTime;
        m_giftNum[5].m_Rect.m_fBottom = m_giftRect[5].m_fBottom - offsetAll * modelOffset3;
        m_giftNum[5].m_Rect.m_fTop = m_giftRect[5].m_fTop - offsetAll * modelOffset3;
        m_giftNum[5].SetText(timesMax.ToString());

        //progress bar
        float percent = 0;
        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            // Progress is times / m_anMoMaxTime. Above 1 it is clamped and the count label hidden:
            // times 45 with max 40 gives 1.125, which becomes 1. Times equal to max gives exactly
            // 1, so the label stays visible.
            percent = (float)allData.m_kead.times / shinv.m_anMoMaxTime;
            times = allData.m_kead.times;
        }
        else
        {
            percent = 0;
        }

        if (percent > 1)
        {
            percent = 1;
            m_anmotimes.SetVisible(false);
        }
        else
        {
            m_anmotimes.SetVisible(true);
        }

        m_anmotimes.m_Rect.m_fBottom = m_anmotimesRect.m_fBottom - offsetAll * percent;
        m_anmotimes.m_Rect.m_fTop = m_anmotimesRect.m_fTop - offsetAll * percent;

        m_progress.SetValue(percent);
        m_anmotimes.SetText(times.ToString());
        // Chest states are applied after all the rect moves, and the single mesh rebuild
        // afterwards picks up both.
        ShowAwardBoxData(isAnMoBack);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Sets each chest's look from its claimed flag and threshold. A claimed chest has its effect
    /// removed and a "jiuba_lihe1" button. A threshold of 0 hides the slot. A reached but unclaimed
    /// chest hides the button and shows a clickable effect. A chest not yet reached shows a
    /// "jiuba_lihe0" button. The model animation and head face are then set from the same data.
    /// </summary>
    private void ShowAwardBoxData(bool isAnMoBack = false)
    {
        JewelryShiNvConfig shinv =
                       (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (shinv == null)
        {
            return;
        }

        byte[] chests = new byte[4];
        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            chests[0] = allData.m_kead.chest1;
            chests[1] = allData.m_kead.chest2;
            chests[2] = allData.m_kead.chest3;
            chests[3] = allData.m_kead.chest4;
            times = allData.m_kead.times;
        }

        for (int i = 0; i < 4; i++)
        {
            if (chests[i] > 0)
            {
                m_giftEffect[i].Destroy();
                m_giftEffect[i].m_uRenderID = 0;
                UIRender noclickrender = UIManager.GetRenderConfig("jiuba_lihe1");
                m_gift[i].SetVisible(true);
                // The same render is assigned to normal, pushed and focused states, so the button
                // shows no press feedback.
                m_gift[i].m_pRender[(int)BUTTON_S_STATE.BUTTON_STATE_NOR] = noclickrender;
                m_gift[i].m_pRender[(int)BUTTON_S_STATE.BUTTON_STATE_PUSH] = noclickrender;
                m_gift[i].m_pRender[(int)BUTTON_S_STATE.BUTTON_STATE_FOCUS] = noclickrender;
                m_giftEffect[i].SetVisible(true);
                m_giftNum[i].SetVisible(true);
                continue;
            }
            else
            {
                if (shinv.m_anMoGiftNum[i] < 1)
                {
                    m_giftEffect[i].Destroy();
                    m_giftEffect[i].m_uRenderID = 0;
                    m_gift[i].SetVisible(false);
                    m_giftEffect[i].SetVisible(false);
                    m_giftNum[i].SetVisible(false);
                }
                else if (times >= shinv.m_anMoGiftNum[i])
                {
                    m_gift[i].SetVisible(false);
                    m_giftEffect[i].SetVisible(true);
                    m_giftNum[i].SetVisible(true);
                    int getBoxEffectResId = GetBoxGetEffect(2);
                    // The effect is loaded only if it is not already the current render id, so
                    // repeated refreshes do not restart it. The Destroy paths zero m_uRenderID,
                    // which forces a reload after a chest changes state.
                    if (getBoxEffectResId != -1 && m_giftEffect[i].m_uRenderID != getBoxEffectResId)
                    {
                        // Copies i into a per-iteration variable because a for-loop variable is
                        // shared by every closure made in the loop. The chest index sent to the
                        // server is 1-based, so slot 0 sends 1.
                        uint idx = (uint)(i + 1);
                        m_giftEffect[i].LoadUIEffect((uint)getBoxEffectResId);
                        UIManager.UICallBackDelegate click = delegate()
                        {
                            OnClickRewardBox(idx);
                        };
                        m_giftEffect[i].m_pCallBack = click;
                    }

                }
                else
                {
                    m_giftEffect[i].Destroy();
                    m_giftEffect[i].m_uRenderID = 0;
                    m_giftEffect[i].SetVisible(true);
                    m_giftNum[i].SetVisible(true);
                    UIRender noclickrender = UIManager.GetRenderConfig("jiuba_lihe0");
                    m_gift[i].SetVisible(true);
                    m_gift[i].m_pRender[(int)BUTTON_S_STATE.BUTTON_STATE_NOR] = noclickrender;
                    m_gift[i].m_pRender[(int)BUTTON_S_STATE.BUTTON_STATE_PUSH] = noclickrender;
                    m_gift[i].m_pRender[(int)BUTTON_S_STATE.BUTTON_STATE_FOCUS] = noclickrender;
                }
            }
        }
        //animation
        if (isAnMoBack)
        {
            // After an action response, the reaction animation and voice play; on other refreshes,
            // JewelryStoreManage picks the model animation for the entry.
            PlayObjecActionAndAudio();
        }
        else
        {
            JewelryStoreManage.ShowShiNvModelAnimation(m_partner3d, m_showId);
        }

        uint timesMax = 0;

        for (int i = 3; i >= 0; i--)
        {
            if (shinv.m_anMoGiftNum[i] != 0)
            {
                timesMax = shinv.m_anMoGiftNum[i];
                break;
            }
        }

        // head image face
        if (times < shinv.m_anMoGiftNum[0])
        {
            // The face follows the stage: below the first threshold it is normal, below the last
            // nonzero threshold it is happy, and otherwise it is excited. With thresholds
            // {10,20,30,0}, times 5 gives normal, 25 gives happy and 30 gives excited.
            m_headHappy.Load(shinv.m_nomalIcon);
        }
        else if (times < timesMax)
        {
            m_headHappy.Load(shinv.m_happyIcon);
        }
        else
        {
            m_headHappy.Load(shinv.m_excitedIcon);
        }

    }

    /// <summary>
    /// Indexes 0 to 3 all return UI effect 196; any other index returns -1, which ShowAwardBoxData
    /// treats as no effect to load. Its only caller passes 2.
    /// </summary>
    private int GetBoxGetEffect(int nIdnex)
    {
        switch (nIdnex)
        {
            case 0:
                return 196;
            case 1:
                return 196;
            case 2:
                return 196;
            case 3:
                return 196;
            default:
                return -1;
        }

    }

    /// <summary>
    /// idx is the 1-based chest number from ShowAwardBoxData. Both it and the shown key are sent as
    /// bytes.
    /// </summary>
    private void OnClickRewardBox(uint idx)
    {
        CS_MaidKneadChest req = new CS_MaidKneadChest();
        req.index = (byte)m_showId;
        req.chestindex = (byte)idx;
        Network.Send(req);
    }

    /// <summary>
    /// Switches between the action controls and the two locked-state tips. Only chest labels 0 to 3
    /// are toggled here; labels 4 and 5 keep whatever visibility they had.
    /// </summary>
    private void SetPanelVisible(bool open)
    {
        if (open)
        {
            //visible
            m_textTips0.SetVisible(false);
            m_textTips1.SetVisible(false);
            m_anmoBtn.SetVisible(true);
            m_tipsBack.SetVisible(true);
            m_anmoBtnText.SetVisible(true);
            for (int i = 0; i < 4; i++)
            {
                m_tips[i].SetVisible(true);
                m_giftNum[i].SetVisible(true);
            }
        }
        else
        {
            m_textTips0.SetVisible(true);
            m_textTips1.SetVisible(true);
            m_tipsBack.SetVisible(false);
            m_anmoBtn.SetVisible(false);
            m_anmoBtnText.SetVisible(false);
            for (int i = 0; i < 4; i++)
            {
                m_tips[i].SetVisible(false);
                m_giftNum[i].SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Clears the skip-navigation data and all open UIs before showing the main UI, so closing
    /// later cannot return here.
    /// </summary>
    private void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }

    /// <summary>
    /// Reacts to a tap on the model, at most once every two seconds. An entry without a server
    /// record shows a two-second tip and stops. Otherwise voice1 plays, and a looping animation
    /// plus one of two tap animations is chosen by stage. Unity's integer Random.Range(0, 2)
    /// returns 0 or 1, so each tap animation is equally likely.
    /// </summary>
    private void OnShiNvClick()
    {
        if (m_waittingTime > 0)
        {
            return;
        }

        JewelryShiNvConfig shinv =
                                  (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (shinv == null)
        {
            return;
        }

        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            times = allData.m_kead.times;
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("SHINVTISHIA"), 2.0f, false);//出于缘分他还没和您结识。
            return;
        }
        AudioManager.Play(shinv.m_voice1);

        uint timesMax = 0;

        for (int i = 3; i >= 0; i--)
        {
            if (shinv.m_anMoGiftNum[i] != 0)
            {
                timesMax = shinv.m_anMoGiftNum[i];
                break;
            }
        }

        string modelAnimation = "";

        // The first two stages also require a loaded render instance. When it is missing, the
        // final branch is taken regardless of times.
        if (times < shinv.m_anMoGiftNum[0] && m_partner3d.m_RenderInstance != null)
        {
            m_partner3d.m_strAnimName = "jiudian_zhanli";
            m_partner3d.m_strSpecialAnimName = "";
            //尝试播放动作				
            int viewRandIndex = UnityEngine.Random.Range(0, 2);
            if (viewRandIndex > 0)
            {
                modelAnimation = "jiudian_daiji_dianji1";
            }
            else
            {
                modelAnimation = "jiudian_daiji_dianji2";
            }

            m_partner3d.m_strInitAnimName = modelAnimation;
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
        }
        else if (times < timesMax && m_partner3d.m_RenderInstance != null)
        {
            int viewRandIndex = UnityEngine.Random.Range(0, 2);
            if (viewRandIndex > 0)
            {
                modelAnimation = "daiji_yuyue_dianji1";
            }
            else
            {
                modelAnimation = "daiji_yuyue_dianji2";
            }

            //尝试播放动作
            m_partner3d.m_strAnimName = "daiji_yuyue";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = modelAnimation;
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
        }
        else
        {
            int viewRandIndex = UnityEngine.Random.Range(0, 2);
            if (viewRandIndex > 0)
            {
                modelAnimation = "daiji_jinxing_dianji1";
            }
            else
            {
                modelAnimation = "daiji_jinxing_dianji2";
            }


            //尝试播放动作
            m_partner3d.m_strAnimName = "daiji_jinxing";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = modelAnimation;
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
        }

        // Starts the two-second cooldown checked at the top of this method and in
        // PlayObjecActionAndAudio.
        m_waittingTime = 2;
    }


    /// <summary>
    /// Plays the model's reaction after an action response. Reaching the first threshold exactly
    /// plays the "daiji_guodu1" transition with voice3. Reaching the last nonzero threshold exactly
    /// plays "daiji_guodu2" with voice4. These two cases ignore the cooldown. Every other case
    /// returns early while m_waittingTime is running and otherwise plays a random tap animation for
    /// the current stage.
    /// </summary>
    private void PlayObjecActionAndAudio()
    {
        JewelryShiNvConfig shinv =
                                  (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[m_showId];
        if (shinv == null)
        {
            return;
        }

        uint times = 0;
        JewelryShiNvAllData allData = JewelryStoreManage.getJewelryShiNvSeverData(m_showId);
        if (allData != null)
        {
            times = allData.m_kead.times;
        }

        uint timesMax = 0;

        for (int i = 3; i >= 0; i--)
        {
            if (shinv.m_anMoGiftNum[i] != 0)
            {
                timesMax = shinv.m_anMoGiftNum[i];
                break;
            }
        }

        string modelAnimation = "";
        if (times < shinv.m_anMoGiftNum[0] && m_partner3d.m_RenderInstance != null)
        {
            if (m_waittingTime > 0)
            {
                return;
            }
            int viewRandIndex = UnityEngine.Random.Range(0, 2);
            if (viewRandIndex > 0)
            {
                modelAnimation = "jiudian_daiji_dianji1";
            }
            else
            {
                modelAnimation = "jiudian_daiji_dianji2";
            }

            m_partner3d.m_strAnimName = "jiudian_zhanli";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = modelAnimation;
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
        }
        else if (times == shinv.m_anMoGiftNum[0] && m_partner3d.m_RenderInstance != null)
        {
            m_partner3d.m_strAnimName = "daiji_yuyue";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = "daiji_guodu1";
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
            AudioManager.Play(shinv.m_voice3);
        }
        else if (times < timesMax && m_partner3d.m_RenderInstance != null)
        {
            if (m_waittingTime > 0)
            {
                return;
            }
            int viewRandIndex = UnityEngine.Random.Range(0, 2);
            if (viewRandIndex > 0)
            {
                modelAnimation = "daiji_yuyue_dianji1";
            }
            else
            {
                modelAnimation = "daiji_yuyue_dianji2";
            }

            //尝试播放动作
            m_partner3d.m_strAnimName = "daiji_yuyue";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = modelAnimation;
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
        }
        else if (times == timesMax && m_partner3d.m_RenderInstance != null)
        {

            m_partner3d.m_strAnimName = "daiji_jinxing";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = "daiji_guodu2";
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;
            AudioManager.Play(shinv.m_voice4);
        }
        else
        {
            if (m_waittingTime > 0)
            {
                return;
            }
            int viewRandIndex = UnityEngine.Random.Range(0, 2);
            if (viewRandIndex > 0)
            {
                modelAnimation = "daiji_jinxing_dianji1";
            }
            else
            {
                modelAnimation = "daiji_jinxing_dianji2";
            }

            //尝试播放动作
            m_partner3d.m_strAnimName = "daiji_jinxing";
            m_partner3d.m_strSpecialAnimName = "";
            m_partner3d.m_strInitAnimName = modelAnimation;
            m_partner3d.m_fBlendTime = 0.3f;//blend init anima
            m_partner3d.m_bChangeAnim = true;

        }

        // Both timers restart even when no voice played, so a model tap within two seconds is
        // ignored and the next action within one second skips voice2.
        m_waittingTime = 2;
        m_waittingPlayAudioTime = 1;
    }
}
