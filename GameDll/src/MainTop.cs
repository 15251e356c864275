/*
 * Builds and drives the top strip of the main screen: it loads the panel, binds each entry button
 * and its caption to a handler that opens another view or sends a request, and sets indicator
 * visibility from static manager state. The function entries are kept in m_listFunc as FuncItem
 * records; code sets an entry's _bShow and then calls UpdateFuncItem, which packs the shown
 * entries leftward from the right screen edge in list order and hides the rest. The strip also
 * shows the current guided task, and when that task is flagged it lays a dimming cover panel with
 * skip controls over the screen. RemoveTaskCover tears that cover down on skip, on a task change
 * and in OnDestroy. The internal setters let other code toggle single red dots and effects by
 * object name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class MainTop : IGameUI<MainTop>
{
	/// <summary>
	/// Static so any code can set it without an instance; OnUpdate copies it into the panel's
	/// m_bHoldPanelMessage whenever the two differ, and OnDestroy resets it to false.
	/// </summary>
	internal static bool m_bHoldMessage = false;

	private UIPanel m_uiPanel = null;

	private UIImage m_zrtjImg = null;
	private UIButton m_zrtjBtn = null;
	private UIImage m_zrtjRed = null;

	/// <summary>
	/// List order is display order: the first shown entry sits nearest the right edge. Entries are
	/// found by _typeFunc with a linear scan, and the first match wins, so each FuncType should
	/// appear at most once.
	/// </summary>
	internal List<FuncItem> m_listFunc = new List<FuncItem>();

	private UIButton m_BtnSuipian = null;
	private UIButton m_BtnRichang = null;
	private UIButton m_BtnHuodong = null;
	private UIButton m_BtnShangcheng = null;

	private UIButton m_BtnShopMenu = null;
	private UIButton m_BtnFashion = null;
	private UIImage m_imageShopMenuRed = null;

    /// <summary>
    /// Internal so other code can re-toggle the daily red dot after OnCreate has set its first
    /// state.
    /// </summary>
    internal UIImage m_imageRiChangeState;
    internal UIImage m_imageNormalShopState;

    private UIImage m_imageTaskBG = null;
    private UIText m_txtTaskName = null;
    private UIText m_txtTaskDesc = null;
    private UIText m_txtTaskReward = null;

    private UIObject3D m_effectTask0 = null;
    private UIObject3D m_effectTask1 = null;
    private UIObject3D m_effectTask2 = null;

    private UIPanel m_uiPanelCover = null;

    /// <summary>
    /// Set by ShowTask and null when there is no current task; OnClickTask, OnClickCover and
    /// OnClickSkip all read it, and OnClickSkip and the equipqh branch write its m_uFlag.
    /// </summary>
    private TaskConfig.TaskItem m_CurTaskData = null;
    /// <summary>
    /// Counts cover clicks while the current task holds the player; at 2 or more the skip controls
    /// appear. SkipMessageBox resets it to 0, so two more clicks are needed to show them again.
    /// </summary>
    private uint m_uClickCount = 0;

    private UIText m_text_OnLineGiftTime_new = null;
    /// <summary>
    /// Last online-gift type (0, 1 or 2) that showOnlineGiftLeftTime applied, so that it only
    /// relays the strip when the type changes rather than on every call.
    /// </summary>
    private int m_OnlineGiftState_Old = 0;

    //在线活动
    public static bool m_OnButton_Huodong_Bool = false;
    public static bool m_OnButton_ShangXianHL_Bool = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/main_top.xml");
        m_uiPanel.m_bEventInRect = false;

        // Kept as a field because ShowOnlineGiftNewLeftTime writes the countdown into it; the same
        // object is also the _textLeftTime of the new online-gift entry below.
        m_text_OnLineGiftTime_new = (UIText)m_uiPanel.GetObject("text_OnLineGiftTime_new", UIObject.UIObjectType.Text);

        // SetCallBack returns the bound object, cast here to a button; the caption images bound
        // further down route to the same handlers, so a tap on an icon or on its caption does the
        // same thing.
        m_BtnSuipian = (UIButton)m_uiPanel.SetCallBack("btnsuipian", OnButtonSuipian, UIObject.UIObjectType.Button);
        m_BtnRichang = (UIButton)m_uiPanel.SetCallBack("btnrichang", OnButtonRichang, UIObject.UIObjectType.Button);
        m_BtnHuodong = (UIButton)m_uiPanel.SetCallBack("btnhuodong", OnButtonHuodong, UIObject.UIObjectType.Button);
        m_BtnHuodong.m_bSendingMarker = true;

        m_BtnShangcheng = (UIButton)m_uiPanel.SetCallBack("btnshangcheng", OnButtonShangcheng, UIObject.UIObjectType.Button);
        m_BtnShopMenu = (UIButton)m_uiPanel.SetCallBack("btn_shop_menu", OnButtonShopMenu, UIObject.UIObjectType.Button);

        UIObject3D effectGuan0 = (UIObject3D)m_uiPanel.GetObject("guan111", UIObject.UIObjectType.Object3D);
        UIObject3D effectGuan1 = (UIObject3D)m_uiPanel.GetObject("guan111", UIObject.UIObjectType.Object3D);
        effectGuan0.LoadUIEffect(214, 0);
        effectGuan1.LoadUIEffect(213, 0);

        //需要进行点击的词条
        m_uiPanel.SetCallBack("new_main_wenzi_guyong", OnButtonSuipian, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_renwu", OnButtonRichang, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_huodong", OnButtonHuodong, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_shangcheng", OnButtonShangcheng, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_qirilibao", OnButton7Day, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_qirilibao2", OnButton7_2Day, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_levelAward", OnButtonlevelAward, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_ShouChong", OnButtonShouChong, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_OnLineGift", OnButtonOnLineGift, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_OnLineGift_new", OnButtonOnLineNewGift, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_SXHL", OnButtonSXHL, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("image_reward_wenzi", OnButtonReward, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_chongzhi", OnButtonPay, UIObject.UIObjectType.TypeMax);

        m_uiPanel.SetCallBack("btn7day", OnButton7Day, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn7_2day", OnButton7_2Day, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnlevelAward", OnButtonlevelAward, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnShouChong", OnButtonShouChong, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnOnLineGift", OnButtonOnLineGift, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnOnLineGift_new", OnButtonOnLineNewGift, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnSXHL", OnButtonSXHL, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnXianshi", OnButtonXianshi, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnTuangou", OnButtonTuangou, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("new_main_wenzi_qingrenjie", OnQingRenJieClick, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnhuisu", OnBackBuyClick, UIObject.UIObjectType.TypeMax);
        //其他功能入口
        m_uiPanel.SetCallBack("btn_reward", OnButtonReward, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_reward", OnButtonReward, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnpay", OnButtonPay, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_qiling_lottery", OnButtonQiLingLottery, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_offline_exp", OnButtonShoOffline, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnqingrenjie", OnQingRenJieClick, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_mail", OnClickMail, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_fuli_yueka", OnClickFuLiYueKa, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btnOnzhaocaimao", OnClickFortuneCat, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_kaifujijin", OnClickKaiFuJiJin, UIObject.UIObjectType.TypeMax);

        //更换骑灵抽奖图，并调整位置
        bool bOpenQiLing_Lottery = OpenLimit.GetOpen(82);
        // The lottery button and its background follow the open check alone; its red dot also
        // needs the game clock past the free-draw time and a nonzero free count. OnUpdate
        // recomputes that red dot every frame with a "> 0" count test.
        m_uiPanel.SetObjectVisible("btn_qiling_lottery", bOpenQiLing_Lottery);
        m_uiPanel.SetObjectVisible("img_qiling_lottery_bg", bOpenQiLing_Lottery);
        m_uiPanel.SetObjectVisible("image_qiling_lottery_red", bOpenQiLing_Lottery && GameRoot.m_fTimeSinceGameStart >= QlManager.m_fGetFreeTime && QlManager.m_nQLFreeTimes != 0);

        // With the lottery closed, the shop caption, button and red dot are moved to the lottery
        // background, button and red dot's initial coordinates, so the shop takes the slot the
        // hidden lottery entry would have used.
        if (bOpenQiLing_Lottery == false)
        {
            //商城入口
            UIObject objShop = m_uiPanel.m_ObjectCollection.GetObject("new_main_wenzi_shangcheng", UIObject.UIObjectType.TypeMax);
            //商城按钮
            UIObject objShopBtn = m_uiPanel.m_ObjectCollection.GetObject("btnshangcheng", UIObject.UIObjectType.TypeMax);
            //商城红点
            UIObject objShopRed = m_uiPanel.m_ObjectCollection.GetObject("image_shangcheng_red", UIObject.UIObjectType.TypeMax);
            UIObject objBg = m_uiPanel.m_ObjectCollection.GetObject("img_qiling_lottery_bg", UIObject.UIObjectType.TypeMax);
            UIObject objButton = m_uiPanel.m_ObjectCollection.GetObject("btn_qiling_lottery", UIObject.UIObjectType.TypeMax);
            UIObject objRed = m_uiPanel.m_ObjectCollection.GetObject("image_qiling_lottery_red", UIObject.UIObjectType.TypeMax);

            objShop.SetPosition(objBg.m_fInitX, objBg.m_fInitY);
            objShopBtn.SetPosition(objButton.m_fInitX, objButton.m_fInitY);
            objShopRed.SetPosition(objRed.m_fInitX, objRed.m_fInitY);
        }
 
        // From here each FuncItem is added in display order; UpdateFuncItem later places shown
        // entries at screen width - 110 - n*106, so with a 1280-wide screen the first shown entry
        // lands at x 1170 and the third at 958.
        FuncItem newBtn = null;
        //reward
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        // The reward entry has no red point; its _bShow keeps the default true until
        // RefreshRewardState near the end of OnCreate sets it from the reward list.
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn_reward", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("image_reward_wenzi", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_reward", UIObject.UIObjectType.Object3D);
        newBtn._typeFunc = FuncItem.FuncType.E_RWARD_LISET;

        //7day
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn7day", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_qirilibao", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_7day", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_day7_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_7DAY;
        // The entry shows only for a nonzero end time no greater than 4294800000; an end time of
        // 0, or for example 4294900000, hides it.
        if (ActivityManage.m_encendtime == 0 || ActivityManage.m_encendtime > 4294800000) newBtn._bShow = false;
        else newBtn._bShow = true;
        //7day2
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn7_2day", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_qirilibao2", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_7_2day", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_day7_2_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_7_2DAY;
        // Same end-time rule as the first seven-day entry, applied to the second one's end time.
        if (ActivityManage.m_7_2encendtime == 0 || ActivityManage.m_7_2encendtime > 4294800000) newBtn._bShow = false;
        else newBtn._bShow = true;

        //levelAward
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnlevelAward", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_levelAward", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_levelAward", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_levelAward_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_LevelAward;
        // Hidden once the id of the last entry in the shown award list equals the number of
        // claimed awards, e.g. last id 10 with 10 claims hides it. Reading index Count - 1
        // requires the shown list to be non-empty here.
        if (ActivityManage.m_PlayerlvGiftAwardShow[ActivityManage.m_PlayerlvGiftAwardShow.Count - 1].id
            == ActivityManage.m_PlayerGetList.Count) newBtn._bShow = false;
        else newBtn._bShow = true;


        //shouchong
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnShouChong", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_shouchonglibao", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_ShouChong", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_ShouChong_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_ShouChong;
        bool shouchongShow = true;
        // A null claim list hides the entry; otherwise it hides only when the first three claim
        // flags are all 1 and the charge value is nonzero, so the list must hold at least three
        // elements.
        if (ActivityManage.m_Shouchong_GetList != null)
        {
            if (ActivityManage.m_Shouchong_GetList[0] == 1 && ActivityManage.m_Shouchong_GetList[1] == 1
                && ActivityManage.m_Shouchong_GetList[2] == 1 && ActivityManage.m_Shouchong_Charge != 0)
            {
                shouchongShow = false;
            }
        }
        else
        {
            shouchongShow = false;
        }

        newBtn._bShow = shouchongShow;

        //onlineGift_new 
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnOnLineGift_new", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_OnLineGift_new", UIObject.UIObjectType.Image);				
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_OnLineGift_red_new", UIObject.UIObjectType.Image);
        // The countdown text is positioned with this entry by UpdateFuncItem, but its visibility
        // is left to ShowOnlineGiftNewLeftTime; it starts hidden on the next line.
        newBtn._textLeftTime = (UIText)m_uiPanel.GetObject("text_OnLineGiftTime_new", UIObject.UIObjectType.Text);
		
        newBtn._typeFunc = FuncItem.FuncType.E_OnLineGift_new;
        // Shown only when the lottery number is non-negative and the OnLineLunPan module is on;
        // ShowOnlineGiftNewLeftTime, called near the end of OnCreate, recomputes this from the
        // server time.
        newBtn._bShow = OnLineLotteryManage.m_curnum < 0 || !ModuleManager.GetModuleState(EModule.OnLineLunPan) ? false : true ;
        m_text_OnLineGiftTime_new.SetVisible(false);
		
		

        //sxhl
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnSXHL", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_SXHL", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_SXHL", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_SXHL_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_SXHL;
        if (ActivityManage.m_ActivitySXHLData == null || ActivityManage.m_ActivitySXHLData.indexDay > 7)
            newBtn._bShow = false;
        else
            newBtn._bShow = false;
        //xianshi
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnXianshi", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_Xianshi", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_Xianshi", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_Xianshi_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_TIME_ACTIVITY;
        if (XianshiManage.m_ShopData == null)
            newBtn._bShow = false;
        else
            newBtn._bShow = false;

        //限时秘宝
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnXJMX", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_XJMX", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_XJMX", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_XJMX_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_XJMX;
        newBtn._bShow = false;

        //限时团构
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnTuangou", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_Tuangou", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_Tuangou", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_Tuangou_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_TUANGOU;
        // Initial state only; UpdateLimitBuyUi can later switch this entry and its red dot from
        // outside.
        if (ActivityLimitTimeToBuyManage.JudgeOpenActivity())
            newBtn._bShow = true;
        else
            newBtn._bShow = false;
 

        //离线修炼
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn_offline_exp", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_offlineexp", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_offline_exp", UIObject.UIObjectType.Object3D);
        newBtn._typeFunc = FuncItem.FuncType.E_OFFLINE_EXP;
        newBtn._bShow = false;
        // Shown when open-limit 78 passes and there is nonzero offline experience;
        // ShowOutLineOrGuid tests the same condition to hide it again.
        if (OpenLimit.GetOpen(78) && OffLineExpManage.m_offlineExp != 0)
        {
            newBtn._bShow = true;
        }

        //邮件
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn_mail", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("image_mail_wenzi", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_mial", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_mial_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_Mail;
        newBtn._bShow = false;
        // Starts hidden and shows only when the mail manager reports an item; HideMail later
        // writes its argument straight into _bShow.
        if (MailManager.m_HaveItem)
        {
            newBtn._bShow = true;
        }

        //招财猫
        double nowTime = RoleInfo.getServerTimeNow();
        // Open when the cat id is positive and server time lies in the half-open range from start
        // to end; with start 1000 and end 2000, a time of 1999 is open and 2000 is closed.
        bool zhaocMaoIsOpen = (ActivityManage.m_nFortuneCatID > 0) 
            && (nowTime >= ActivityManage.m_fCatStarTime)
            && (nowTime < ActivityManage.m_fCatEndTime);
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnOnzhaocaimao", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_zhaocaimao", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_zhaocaimao", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_zhaocaimao_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_FortuneCat;
        newBtn._bShow = zhaocMaoIsOpen;
        // The red point shows until the cat is initialised; SetFortuneCatState reapplies the same
        // rule by object name.
        newBtn._imageRedPoint.SetVisible(!ActivityManage.m_bInitCat);

        //福利月卡
        bool flyk_state = ActivityManage.m_bOpenFLYK;
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn_fuli_yueka", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("img_fuli_yueka_bg", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_fuli_yueka", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_fuli_yueka_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_FuLiYueKa;
        newBtn._bShow = flyk_state;
        // Red point when the card is open and at least one of the two claim states is false;
        // UpdateFiliYueKaState later applies only the claim-state half.
        newBtn._imageRedPoint.SetVisible(flyk_state && (!ActivityManage.m_bEncState1 || !ActivityManage.m_bEncState2));

        //开服基金
        bool kfjj_state = !(ActivityManage.m_Jijin_Data == null);
        newBtn = new FuncItem();
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btn_kaifujijin", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("img_kaifujijin_bg", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_kaifujijin", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_kaifujijin_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_KaiFuJiJin;
        // analyseKaifu(false) decides the red point at creation; JudgeKaiFuJiJinRed can set it
        // again later.
        newBtn._imageRedPoint.SetVisible(ActivityManage.analyseKaifu(false));
        if (RoleInfo.m_language.Contains("CNN"))
        {
            newBtn._bShow = kfjj_state;
        } else
            newBtn._bShow = false;
        m_listFunc.Add(newBtn);


        //任务引导
        m_imageTaskBG = (UIImage)m_uiPanel.GetObject("image_task_bg", UIObject.UIObjectType.Image);
        // The task background itself is the click target for running the current task.
        m_imageTaskBG.m_pCallBack = OnClickTask;
        m_txtTaskName = (UIText)m_uiPanel.GetObject("txt_task_name", UIObject.UIObjectType.Text);
        m_txtTaskDesc = (UIText)m_uiPanel.GetObject("txt_task_desc", UIObject.UIObjectType.Text);
        m_txtTaskReward = (UIText)m_uiPanel.GetObject("txt_task_reward", UIObject.UIObjectType.Text);

        m_effectTask0 = (UIObject3D)m_uiPanel.GetObject("effect_task0", UIObject.UIObjectType.Object3D);
        m_effectTask1 = (UIObject3D)m_uiPanel.GetObject("effect_task1", UIObject.UIObjectType.Object3D);
        m_effectTask2 = (UIObject3D)m_uiPanel.GetObject("effect_task2", UIObject.UIObjectType.Object3D);

        //情人节
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnqingrenjie", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_qingrenjie", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_qingrenjie", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_qrj_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_QingRenJie;
        // Called after the Add so that GetFuncItem can find the entry; called earlier it would
        // return without setting anything.
        ShowQingRenJieInfo();

        //回眸请购
        newBtn = new FuncItem();
        m_listFunc.Add(newBtn);
        newBtn._btnFuc = (UIButton)m_uiPanel.GetObject("btnhuisu", UIObject.UIObjectType.Button);
        newBtn._imageWenZi = (UIImage)m_uiPanel.GetObject("new_main_wenzi_huisu", UIObject.UIObjectType.Image);
        newBtn._effect = (UIObject3D)m_uiPanel.GetObject("effect_huisu", UIObject.UIObjectType.Object3D);
        newBtn._imageRedPoint = (UIImage)m_uiPanel.GetObject("image_huisu_red", UIObject.UIObjectType.Image);
        newBtn._typeFunc = FuncItem.FuncType.E_BackBuy;
        // BackBuyManage.JudgeCanBuy is also the rule UpdateBackBuyUi reapplies later.
        newBtn._bShow = BackBuyManage.JudgeCanBuy();


        bool isRed =false;
        // The daily red dot shows if any of the three completion checks or the bounty red flag is
        // true.
        if (MissionManager.GetCompleteState(1) || MissionManager.GetCompleteState(2) || MissionManager.GetCompleteState(3) || MissionManager.m_XuanShangRed_Bool)
            isRed = true;
        m_imageRiChangeState = (UIImage)m_uiPanel.GetObject("image_richang_red", UIObject.UIObjectType.Image);
        m_imageRiChangeState.SetVisible(isRed);

        //商店红点状态
        m_uiPanel.SetObjectVisible("image_shangcheng_red", ShopManager.GetPartnerShopState());
        m_imageNormalShopState = (UIImage)m_uiPanel.GetObject("image_normal_shop_red", UIObject.UIObjectType.Image);
        m_imageNormalShopState.SetVisible(ShopManager.GetNormalShopState(1) || ShopManager.GetNormalShopState(2));
        // When open-limit 65 fails, the shop-menu button, icon and red dot are all hidden and
        // m_imageShopMenuRed stays null.
        if (OpenLimit.GetOpen(65))
        {
            m_imageShopMenuRed = (UIImage)m_uiPanel.GetObject("image_shop_menu_red", UIObject.UIObjectType.Image);
            m_imageShopMenuRed.SetVisible(CheckShopRed());
        }
        else
        {
            m_uiPanel.SetObjectVisible("image_shop_menu_red", false);
            m_uiPanel.SetObjectVisible("image_shop_menu", false);
            m_uiPanel.SetObjectVisible("btn_shop_menu", false);
        }

        // Initial red-dot and effect states; each setter works by object name, and the
        // UpdateFuncItem at the end of OnCreate reshows the effects of shown entries.
        setActivityRed(ActivityManage.analyseData());
        setDay7Red(ActivityManage.judgeDay7Red());
        setDay7_2Red(ActivityManage.judgeDay7_2Red());
        setlevelAwardRed(ActivityManage.judgeLevelAwardRed());
        setShouChongRed();
        // Passes refreshBtn as true, so this call also relays the strip.
        ShowOnlineGiftNewLeftTime();
        setShangXianHLRed(ActivitySXHL.m_ShowShangXianHLRed);

        setXianshiRed(XianshiManage.xianshiTop_Red);
        setTuangouRed(ActivityManage.m_showTuangouRed);

        // Also calls UpdateFuncItem, so the strip is laid out at least once before the final call
        // below.
        RefreshRewardState();

        // Opening the main top resets RoleDuplicate's move-star count and stage info.
        RoleDuplicate.m_moveStarNum = 0;
        RoleDuplicate.m_moveStarStageInfo = null;

        MainCityManage.JudgeMainCityTips(MAINCITYMANAGE.MAINCITYMANAGE_TYPE1);
        ActivityLimitTimeToBuyManage.RefreshMianTopPanel();
        // Final layout after every _bShow value has been set.
        UpdateFuncItem();
    }

	/// <summary>
	/// Hides the offline entry when open-limit 78 fails or there is no offline experience;
	/// otherwise it opens the offline view once, only when no guide exists and no login-show data
	/// is pending. ShowTask runs at the end either way.
	/// </summary>
	internal void ShowOutLineOrGuid()
	{
		if (!OpenLimit.GetOpen(78) || OffLineExpManage.m_offlineExp == 0)
		{
			HideOffLine();
		}
		else
		{
			if (UIofflineExp.IS_SHOWED == false &&
				GuideManager.ExistGuide() == false &&
				ActivityManage.m_LoginShowData == null//新手引导完成了,offline_exp应该显示在奖励比较之后,避免一定会挡住其他活动.
				)
			{
				// Set before opening so later calls do not open the view again while IS_SHOWED
				// stays true.
				UIofflineExp.IS_SHOWED = true;
				OnButtonShoOffline();
			}
		}
		ShowTask();
	}

	/// <summary>
	/// The cover is its own panel added to UIManager, so it is removed separately after the main
	/// panel is destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
        m_bHoldMessage = false;
		m_uiPanel.Destroy();
		RemoveTaskCover();
	}

	/// <summary>
	/// Runs every frame: syncs the hold flag, shows the task effects only while no guide panel
	/// exists, and recomputes the lottery red dot.
	/// </summary>
	internal override void OnUpdate()
	{
		if (m_uiPanel != null && m_uiPanel.m_bHoldPanelMessage != m_bHoldMessage) 
		{
			m_uiPanel.m_bHoldPanelMessage = m_bHoldMessage;
		}

        //任务引导
        if (m_effectTask0 != null)
        {
            m_effectTask0.m_bVisible = GuideManager.m_uiPanel == null;
        }
        if (m_effectTask1 != null)
        {
            m_effectTask1.m_bVisible = GuideManager.m_uiPanel == null;
        }
        if (m_effectTask2 != null)
        {
            m_effectTask2.m_bVisible = GuideManager.m_uiPanel == null;
        }
   
        m_uiPanel.SetObjectVisible("image_qiling_lottery_red", GameRoot.m_fTimeSinceGameStart >= QlManager.m_fGetFreeTime &&
				QlManager.m_nQLFreeTimes > 0 && OpenLimit.GetOpen(82));
	}

	/// <summary>
	/// Maps the online-gift type onto the E_OnLineGift entry: 0 hides it, 1 shows it with its red
	/// dot, 2 shows it without, any other value changes nothing. The strip is only relaid when the
	/// stored old state changes.
	/// </summary>
	private void showOnlineGiftLeftTime()
	{
        if (ActivityManage.m_onlineGift_Type == 0)
		{
			//隐藏按钮
			if (ActivityManage.m_MainTopOnlineGift_Bool == true)
			{
				for (int i = 0; i < m_listFunc.Count; i++)
				{
					if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_OnLineGift)
					{
						ActivityManage.m_MainTopOnlineGift_Bool = false;
                        m_listFunc[i]._bShow = false;
						break;
					}
				}
				// Relays only on a change from a nonzero state, so repeated type-0 calls are
				// cheap.
				if (m_OnlineGiftState_Old != 0)
				{
					m_OnlineGiftState_Old = 0;
					UpdateFuncItem();
				}
			}
        }
        else if (ActivityManage.m_onlineGift_Type == 1)
		{
			//显示倒计时按钮
			ActivityManage.m_MainTopOnlineGift_Bool = true;
			if (m_OnlineGiftState_Old != 1)
			{
				m_OnlineGiftState_Old = 1;
				for (int i = 0; i < m_listFunc.Count; i++)
				{
					if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_OnLineGift)
					{
						ActivityManage.m_MainTopOnlineGift_Bool = true;
						m_listFunc[i]._bShow = true;
						UpdateFuncItem();
						break;
					}
				}
			}
        }
        else if (ActivityManage.m_onlineGift_Type == 2)
		{
            // Unlike type 1, the old state and the relay happen even when no matching entry is
            // found.
            if (m_OnlineGiftState_Old != 2)
			{
				for (int i = 0; i < m_listFunc.Count; i++)
				{
					if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_OnLineGift)
					{
						ActivityManage.m_MainTopOnlineGift_Bool = true;
						m_listFunc[i]._bShow = true;
						break;
					}
				}
				m_OnlineGiftState_Old = 2;
				UpdateFuncItem();
			}
		}
        else //在线送礼结束
		{
		}
        // The red dot is on only for type 1 with the shown flag set; type 2, for example, always
        // turns it off.
        setOnLineGiftRed(ActivityManage.m_MainTopOnlineGift_Bool && ActivityManage.m_onlineGift_Type == 1);
	}

    /// <summary>
    /// Refreshes the partner-shop red dot from the shop manager.
    /// </summary>
    private void OnCommodityChange()
    {
        m_uiPanel.SetObjectVisible("image_shangcheng_red", ShopManager.GetPartnerShopState());
    }

    //开启骑装抽奖的特效和入口
    private void OnButtonQiLingLottery()
    {
        IGameUI<UIQiLingLottery>.Instance();
    }
    private void OnClickHead()
    {
        IGameUI<UIRoleInformation>.Instance();
    }
	private void OnButtonPay()
	{
		PayManager.RequestItemList();
	}
	private void OnButtonSuipian()
	{
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_PARTNER);
	}
    private void OnButtonRichang()
	{
		IGameUI<UIMission>.Instance().ShowMissions();
	}

	private void OnButtonTuangou()
	{
		ActivityLimitTimeToBuyManage.GetBuyLimitItemList(1);
	}

    private void OnBackBuyClick()
    {
        IGameUI<UIBackBuy>.Instance();
    }
	private void OnButtonMRT()
	{
		IGameUI<ActivityXJMX>.Instance();
	}

	private void OnButtonXianshi()
	{
		IGameUI<ActivityXianshiMain>.Instance();
	}

	private void OnButtonHuodong()
	{
		Debug.Log("click huodong button");
		// Opens no view directly; it sends an activity-list request with id 0 and sets the static
		// click flag.
		Network.Send(new CS_ActivityDataList { avtid = 0 });
		m_OnButton_Huodong_Bool = true;
	}
    private void OnButtonShouChong()
	{
		IGameUI<ActivityShouchong>.Instance();
	}
	private void OnButtonOnLineGift()
	{
		IGameUI<ActivityOnLineGift>.Instance();
	}

    private void OnButtonOnLineNewGift()
    {
        IGameUI<UIActivityOnLine>.Instance();
    }
    private void OnButtonSXHL()
	{
		Network.Send(new CS_ActivityDataList { avtid = 0 });
		m_OnButton_ShangXianHL_Bool = true;
	}
	private void OnButton7Day()
	{
		IGameUI<Activity7DayHuodong>.Instance();
	}

	private void OnButton7_2Day()
	{
		IGameUI<Activity7_2DayHuodong>.Instance();
	}
	private void OnButtonlevelAward()
	{
		IGameUI<ActivityLevelAward>.Instance();
	}
	private void OnButtonShangcheng()
	{
		// Clicks are ignored while the current guide list id is 4, 7, 8 or 26; otherwise the
		// partner shop opens.
		if (GuideManager.GetGuideListID() == 4 || GuideManager.GetGuideListID() == 7 || GuideManager.GetGuideListID() == 8 || GuideManager.GetGuideListID() == 26)
		{
		}
		else IGameUI<UIShopPartner>.Instance();
	}
	private void OnButtonReward()
	{
		IGameUI<UIRewardList>.Instance();
	}

	private void OnButtonShoOffline()
	{
		// With no offline experience the click does nothing.
		if (OffLineExpManage.m_offlineExp == 0)
			return;
		IGameUI<UIofflineExp>.Instance();
	}
	private void OnButtonShopMenu()
	{
		IGameUI<UIShopMain>.Instance();
	}

	/// <summary>
	/// Hit test on the shop-menu button; returns false when the button was never bound.
	/// </summary>
	internal bool PointShopMenu(Vector2 vPos)
	{
		if (m_BtnShopMenu != null && m_BtnShopMenu.PointInObject(vPos.x, vPos.y))
		{
			return true;
		}
		return false;
	}
 	internal void RefreshRewardState()
	{
		// The reward entry is shown exactly when the reward manager's list is non-empty; the strip
		// is relaid even if no reward entry exists.
		bool bShow = RewardManager.m_AllEncList.Count == 0 ? false : true;
		
		FuncItem item = GetFuncItem(FuncItem.FuncType.E_RWARD_LISET);
		if (item != null)
		{
			item._bShow = bShow;
		}

		UpdateFuncItem();
	}

	internal void setActivityRed(bool red_Activity)
	{
		m_uiPanel.SetObjectVisible("image_activity_red", red_Activity);
	}
	/// <summary>
	/// effect_7day is also this entry's _effect, which UpdateFuncItem makes visible for any shown
	/// entry, so the later of the two calls decides whether the effect shows.
	/// </summary>
	internal void setDay7Red(bool red_Day7)
	{
		m_uiPanel.SetObjectVisible("image_day7_red", red_Day7);
		m_uiPanel.SetObjectVisible("effect_7day", red_Day7);
    }
    internal void setDay7_2Red(bool red_Day7)
    {
        m_uiPanel.SetObjectVisible("image_day7_2_red", red_Day7);
        m_uiPanel.SetObjectVisible("effect_7_2day", red_Day7);
    }
	internal void setlevelAwardRed(bool redBool)
	{
		m_uiPanel.SetObjectVisible("image_levelAward_red", redBool);
		m_uiPanel.SetObjectVisible("effect_levelAward", redBool);
	}
	/// <summary>
	/// When the first-charge red flag is true both objects show; otherwise they follow the
	/// after-charge flag.
	/// </summary>
	internal void setShouChongRed()
	{
		if (ActivityShouchong.m_redFirst_bool)
		{
			m_uiPanel.SetObjectVisible("image_ShouChong_red", ActivityShouchong.m_redFirst_bool);
			m_uiPanel.SetObjectVisible("effect_ShouChong", ActivityShouchong.m_redFirst_bool);
		}
		else
		{
			m_uiPanel.SetObjectVisible("image_ShouChong_red", ActivityShouchong.m_redAfter_bool);
			m_uiPanel.SetObjectVisible("effect_ShouChong", ActivityShouchong.m_redAfter_bool);
		}
	}	
	internal void setOnLineGiftRed(bool red_OnLineGift)
	{
		m_uiPanel.SetObjectVisible("image_OnLineGift_red", red_OnLineGift);
		m_uiPanel.SetObjectVisible("effect_OnLineGift", red_OnLineGift);
	}

    internal void setOnLineGiftRedNew(bool red_OnLineGift)
    {
        // Forced off whenever the OnLineLunPan module is off, whatever the caller passed.
        red_OnLineGift = ModuleManager.GetModuleState(EModule.OnLineLunPan) ? red_OnLineGift : false;
        m_uiPanel.SetObjectVisible("image_OnLineGift_red_new", red_OnLineGift);
    }

	internal void setShangXianHLRed(bool red_ShangXianHL)
	{
		m_uiPanel.SetObjectVisible("image_SXHL_red", red_ShangXianHL);
		m_uiPanel.SetObjectVisible("effect_SXHL", red_ShangXianHL);
	}	
	//new 
	internal void setXianshiRed(bool red_Xianshi)
	{
		m_uiPanel.SetObjectVisible("image_Xianshi_red", red_Xianshi);
	}
	internal void setTuangouRed(bool red_Tuangou)
	{
		m_uiPanel.SetObjectVisible("image_Tuangou_red", red_Tuangou);
	}

    internal void SetFortuneCatState()
    {
        m_uiPanel.SetObjectVisible("image_zhaocaimao_red", !ActivityManage.m_bInitCat);
    }

	/// <summary>
	/// Linear scan; returns the first entry with the type, or null when none matches.
	/// </summary>
	private FuncItem GetFuncItem(FuncItem.FuncType typeFunc)
	{
		for (int i = 0; i < m_listFunc.Count; i++)
		{
            if (m_listFunc[i]._typeFunc == typeFunc)
            {
                return m_listFunc[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Walks m_listFunc in order, counting only shown entries, so a hidden entry leaves no gap: the
	/// next shown one takes its slot.
	/// </summary>
	internal void UpdateFuncItem()
	{
		uint uShowCount = 0;
		for (int i = 0; i < m_listFunc.Count; i++)
		{
            FuncItem item = m_listFunc[i];
			if (item._bShow)
			{
				// Slot x from the right edge: with width 1280 and two entries already shown, 1280
				// - 110 - 2*106 = 958.
				float fPosX = UIManager.m_fScreenWidth - 110 - uShowCount * 106;
				
				//btn
				item._btnFuc.SetPosition(fPosX, item._btnFuc.m_Rect.m_fTop);
				item._btnFuc.SetVisible(true);

				float fDistance = 0;
				//redpoint
				if (item._imageRedPoint != null)
				{
					// Keeps the red point's initial horizontal distance from the button; initial x
					// 1100 and 1140 give 40, so it goes to fPosX + 40.
					fDistance = item._imageRedPoint.m_fInitX - item._btnFuc.m_fInitX;
					item._imageRedPoint.SetPosition(fPosX + fDistance, item._imageRedPoint.m_Rect.m_fTop);
				}
                //lefttime
                if (item._textLeftTime != null)
                {
                    fDistance = item._textLeftTime.m_fInitX - item._btnFuc.m_fInitX;
                    item._textLeftTime.SetPosition(fPosX + fDistance, item._textLeftTime.m_Rect.m_fTop);
                }
				

				//wenzi
				if (item._imageWenZi != null)
				{
					fDistance = item._imageWenZi.m_fInitX - item._btnFuc.m_fInitX;
					// The caption's x is set to the button's new x.
					item._imageWenZi.SetPosition(fPosX, item._imageWenZi.m_Rect.m_fTop);
					item._imageWenZi.SetVisible(true);
				}

				//effect
				if (item._effect != null)
				{
					// Shown entries reload effect 82 on every layout, while hidden entries have
					// their effect destroyed below, so a reshown entry gets a fresh effect.
					item._effect.LoadUIEffect(82, 0);
					fDistance = item._effect.m_fInitX - item._btnFuc.m_fInitX;
					item._effect.SetPosition(fPosX + fDistance, item._effect.m_Rect.m_fTop);
					item._effect.SetVisible(true);
				}

				uShowCount++;
			}
			else
			{
				// The countdown text is not hidden here; its visibility belongs to
				// ShowOnlineGiftNewLeftTime.
				item._btnFuc.SetVisible(false);
				if (item._imageRedPoint != null)
				{
					item._imageRedPoint.SetVisible(false);
				}
				if (item._imageWenZi != null)
				{
					item._imageWenZi.SetVisible(false);
				}
				if (item._effect != null)
				{
					item._effect.Destroy();
					item._effect.SetVisible(false);
				}
            }
		}
	}

    internal void ShowTask()
    {
        // The current task is looked up by id; a null result hides the task widgets and removes
        // any cover.
        m_CurTaskData = TaskConfig.GetTask(MissionManager.m_nCurTaskID);

        m_imageTaskBG.SetVisible(m_CurTaskData != null);
        m_txtTaskName.SetVisible(m_CurTaskData != null);
        m_txtTaskDesc.SetVisible(m_CurTaskData != null);
        m_txtTaskReward.SetVisible(m_CurTaskData != null);

        if (m_CurTaskData != null)
        {
            // Task effects load only when a task exists; otherwise all three are destroyed,
            // including the cover effect.
            m_effectTask0.LoadUIEffect(160);
            m_effectTask2.LoadUIEffect(159);
        }
        else
        {
            m_effectTask0.Destroy();
            m_effectTask1.Destroy();
            m_effectTask2.Destroy();
        }

        if (m_CurTaskData != null)
        {
            string strName = m_CurTaskData.m_strName;
            // For types other than direct and passdup the target is the last '-' field of the
            // parameter: parameter "3-5" with progress 2 gives "(2/5)". direct and passdup always
            // show "(0/1)".
            if (m_CurTaskData.m_uTaskType != EStudyTaskType.direct && m_CurTaskData.m_uTaskType != EStudyTaskType.passdup)
            {
                string[] arrParam = m_CurTaskData.m_strParam.Split(new char[] { '-' });
                strName = strName + "#cffffff（" + MissionManager.m_nTaskProgress + "/" + arrParam[arrParam.Length - 1] + "）";
            }
            else
            {
                strName = strName + "#cffffff（0/1）";
            }

            //奖励
            string strReward = "";
            // Rewards are ';'-separated "type-id-count" triples and at most the first two are
            // shown; a part without exactly three fields or with an unknown item is skipped, and a
            // non-numeric field makes uint.Parse throw.
            string[] arrRewardList = m_CurTaskData.m_strReward.Split(new char[] { ';' });
            if (arrRewardList.Length > 0)
            {
                for (int i = 0; i < arrRewardList.Length && i < 2; i++)
                {
                    string strOne = arrRewardList[i];
                    string[] arrOne = strOne.Split(new char[] { '-' });
                    if (arrOne.Length == 3)
                    {
                        uint uRewardType = uint.Parse(arrOne[0]);
                        uint uID = uint.Parse(arrOne[1]);
                        uint uCount = uint.Parse(arrOne[2]);

                        Item.Config configItem = RewardManager.GetRewardItem((RewardManager.ERewardType)uRewardType, uID);
                        if (configItem != null)
                        {
                            strReward = strReward + GameCommon.GetQualityColor(configItem.m_strName, configItem.m_uQuality) + "x" + uCount + ",";
                        }
                    }
                }
            }

            // Strips the trailing comma: "A x5,B x100," becomes "A x5,B x100"; with no rewards the
            // string stays empty.
            int iEndIndex = strReward.LastIndexOf(',');
            if (iEndIndex > -1 && iEndIndex < strReward.Length)
            {
                strReward = strReward.Remove(iEndIndex);
            }

            m_txtTaskName.SetText(strName);
            m_txtTaskDesc.SetText(m_CurTaskData.m_strDesc);
            m_txtTaskReward.SetText(StringManager.GetString("TASK_REWARD") + ": #cffffff" + strReward);

            // Flag 1 puts the cover up, starts guide list 0 and stops the guide audio; any other
            // value removes the cover and updates the guide list.
            if (m_CurTaskData.m_uFlag == 1)
            {
                AddStoryCover();
                GuideManager.StartGuideList(0);
                AudioManager.Stop(GuideManager.m_strAudio);
            }
            else
            {
                RemoveTaskCover();
                RoleDuplicate.UpdateGuideList();
            }
        }
        else
        {
            RemoveTaskCover();
            RoleDuplicate.UpdateGuideList();
        }
    }
    /// <summary>
    /// Builds the cover panel once and reuses it; later calls only reload the cover effect and hide
    /// other effects.
    /// </summary>
    private void AddStoryCover()
    {
        if (m_uiPanelCover == null)
        {
            m_uiPanelCover = new UIPanel();
            m_uiPanelCover.m_bEventInRect = false;
            m_uiPanelCover.m_strFileName = "TaskCover";
            m_uiPanelCover.SetPosition(0, 0);
            m_uiPanelCover.m_fDepth = UIManager.GetLayerDepth(8);
            m_uiPanelCover.m_SpaceCallBack = OnClickCover;
            UIManager.AddPanel(m_uiPanelCover);

            UIRect rectTask = m_imageTaskBG.m_Rect;

            m_uiPanelCover.m_MaskColor = new Color(0, 0, 0, 0.5f);
            // The unmasked hole is the task background widened by 50 and heightened by 25 on each
            // side: a 300x80 rect at (400, 20) gives a hole at (350, -5) sized 400x130.
            m_uiPanelCover.SetMask(rectTask.m_fLeft - 50, rectTask.m_fTop - 25, rectTask.GetWidth() + 100, rectTask.GetHeight() + 50);

            float fDepth = UIObjectRender.GetUICameraDepth(m_uiPanelCover.m_fDepth);
            // The arrow, skip and bubble images and the text all call SkipMessageBox and stay
            // hidden until OnClickCover reveals them.
            UIImage imageArrow = (UIImage)m_uiPanelCover.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "guideimage0", m_uiPanel, fDepth);
            imageArrow.m_fWidth = 100;
            imageArrow.m_fHeight = 100;
            imageArrow.m_Render = UIManager.GetRenderConfig("talk_tgjiantou");
            imageArrow.SetPosition(1000, 40 + 30);
            imageArrow.m_pCallBack = SkipMessageBox;

            UIImage imageSkip = (UIImage)m_uiPanelCover.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "guideimage1", m_uiPanel, fDepth);
            imageSkip.m_fWidth = 100;
            imageSkip.m_fHeight = 70;
            imageSkip.m_Render = UIManager.GetRenderConfig("talk_tiaoguo00");
            imageSkip.SetPosition(1000, 50 * 0);
            imageSkip.m_pCallBack = SkipMessageBox;

            UIImage imageText = (UIImage)m_uiPanelCover.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "guideimage2", m_uiPanel, fDepth);
            imageText.m_fWidth = 250;
            imageText.m_fHeight = 140;
            imageText.m_Render = UIManager.GetRenderConfig("talk_tgqipao");
            imageText.SetPosition(925, 150 + 5);
            imageText.m_pCallBack = SkipMessageBox;

            UIText textText = (UIText)m_uiPanelCover.m_ObjectCollection.AddObject(UIObject.UIObjectType.Text, "guidetext", m_uiPanel, fDepth);
            textText.m_uFontSize = UITextGenerator.m_uFontSize;
            textText.SetAlign((int)FontAlign.FontAlignLeft, 0, false);
            textText.m_fWidth = 220;
            textText.m_fHeight = 150;
            textText.SetPosition(945 + 8, 110 + 80 + 8);
            textText.m_uFontSize = 24;
            textText.SetText(StringManager.GetString("GUIDE_BUGTIP"));                    

            m_uiPanelCover.SetObjectVisible("guideimage0", false);
            m_uiPanelCover.SetObjectVisible("guideimage1", false);
            m_uiPanelCover.SetObjectVisible("guideimage2", false);
            m_uiPanelCover.SetObjectVisible("guidetext", false);

            // Called after all objects are added to the cover's collection.
            m_uiPanelCover.m_ObjectCollection.Initialize();
        }

        // Runs on every call: loads the cover effect and hides the effects of shown entries and
        // the head panel's power effect.
        m_effectTask1.LoadUIEffect(36);
        for (int i = 0; i < m_listFunc.Count; i++)
		{
            if (m_listFunc[i]._bShow && m_listFunc[i]._effect != null)
            {
                m_listFunc[i]._effect.SetVisible(false);
            }
		}

		if (IGameUI<MainHead>.Instance(false) != null)
			IGameUI<MainHead>.Instance(false).SetZDLEffectVisible(false);
    }
    private void OnClickCover()
    {
        // Clicks count only when the current task holds the player; the second such click reveals
        // the skip controls.
        if (m_CurTaskData != null && m_CurTaskData.m_bHoldDup)
        {
            m_uClickCount++;
            if (m_uClickCount >= 2 && m_uiPanelCover != null)
            {
                m_uiPanelCover.SetObjectVisible("guideimage0", true);
                m_uiPanelCover.SetObjectVisible("guideimage1", true);
                m_uiPanelCover.SetObjectVisible("guideimage2", true);
                m_uiPanelCover.SetObjectVisible("guidetext", true);

                // Called after the visibility change, as OnClickSkip also does.
                UIMeshBuilder.AddBuildMesh(m_uiPanelCover);
            }
        }
    }
    private void SkipMessageBox()
    {
        // Button 0 is OK and button 1 is Cancel; OnClickSkip receives that index.
        string[] arrTemp = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
        IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("GUIDE_SKIPTIP"), arrTemp, OnClickSkip, "", true);
        m_uClickCount = 0;
    }
    private void OnClickSkip(int index)
    {
        // OK removes the cover and clears the task's flag; Cancel hides the skip controls again
        // and leaves the cover.
        if (index == 0)
        {
            RemoveTaskCover();
            if (m_CurTaskData != null)
            {
                m_CurTaskData.m_uFlag = 0;
            }
        }
        else
        {
            if (m_uiPanelCover != null)
            {
                m_uiPanelCover.SetObjectVisible("guideimage0", false);
                m_uiPanelCover.SetObjectVisible("guideimage1", false);
                m_uiPanelCover.SetObjectVisible("guideimage2", false);
                m_uiPanelCover.SetObjectVisible("guidetext", false);

                UIMeshBuilder.AddBuildMesh(m_uiPanelCover);
            }
        }
    }
    /// <summary>
    /// Safe to call with no cover present; it also destroys the cover effect and reshows the
    /// effects of shown entries.
    /// </summary>
    private void RemoveTaskCover()
    {
        if (m_uiPanelCover != null)
        {
            m_uiPanelCover.Destroy();
            m_uiPanelCover = null;
        }

        if (m_effectTask1 != null)
        {
            m_effectTask1.Destroy();
        }
        for (int i = 0; i < m_listFunc.Count; i++)
        {
            if (m_listFunc[i]._bShow && m_listFunc[i]._effect != null)
            {
                m_listFunc[i]._effect.SetVisible(true);
            }
        }
        if (IGameUI<MainHead>.Instance(false) != null)
            IGameUI<MainHead>.Instance(false).SetZDLEffectVisible(false);
    }
    private void OnClickTask()
    {
        // The task is reported complete once while the logged id is 0, then the click is routed by
        // task type.
        if (m_CurTaskData != null)
        {
            if (MissionManager.m_nLogedTaskID == 0)
            {
                MissionManager.SendCompleteTask(m_CurTaskData.m_uTaskID, true);
                MissionManager.m_nLogedTaskID = m_CurTaskData.m_uTaskID;
            }
            //剧情
            //0-fightID：开始战斗
            //1-uiname-x-y-width-height：UI遮罩
            if (m_CurTaskData.m_uTaskType == EStudyTaskType.direct)
            {
                // Parameter "0" starts the story task with guide list 0; otherwise the first '-'
                // field is the guide list id, e.g. "12-..." starts list 12.
                if (m_CurTaskData.m_strParam == "0")
                {
                    MissionManager.BeginStoryTask();
                    GuideManager.StartGuideList(0);
                }
                else
                {
                    string[] arrAry = m_CurTaskData.m_strParam.Split(new char[] { '-' });
                    uint uListID = uint.Parse(arrAry[0]);
                    GuideManager.StartGuideList(uListID);
                }
            }
            //副本
            //副本类型-副本关卡
            //副本类型：1普通副本，2困难副本
            //副本关卡：关卡ID
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.passdup)
            {
                // The first field is the stage id; the stage's chapter opens only when both the
                // stage and its chapter info exist, otherwise the normal chapter list shows.
                string[] arrAry = m_CurTaskData.m_strParam.Split(new char[] { '-' });
                uint uStageID = uint.Parse(arrAry[0]);
                Duplicate.Stage stage = Duplicate.GetChapterStage(uStageID);
                if (stage != null && RoleDuplicate.GetChapterInfo(stage.m_Parent.m_uID) != null)
                {
                    IGameUI<FubenMain>.Instance().ShowStage(stage.m_Parent);
                }
                else
                {
                    IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterNormal, -1);
                }
            }
            //三星通关
            //副本类型-副本关卡
            //副本类型：1普通副本，2困难副本
            //副本关卡：关卡ID
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.dupstar)
            {
                string[] arrAry = m_CurTaskData.m_strParam.Split(new char[] { '-' });
                // 1 opens normal chapters, 2 hard chapters; any other value does nothing.
                uint uDupType = uint.Parse(arrAry[0]);
                if (uDupType == 1)
                {
                    IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterNormal, -1);
                }
                else if (uDupType == 2)
                {
                    IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterHard, -1);
                }
            }
            //装备升品
            //装备品质
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.equipcolor)
            {
                IGameUI<UIPartnerConfig>.Instance().ShowTaskPartner(m_CurTaskData.m_uTaskID);
            }
            //装备强化
            //装备等级
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.equipqh)
            {
                // Guide list 64 starts first; then the first formation with four filled slots is
                // selected. When none exists, the config view opens, the task flag is cleared and
                // the cover removed.
                GuideManager.StartGuideList(64);
                string[] arrAry = m_CurTaskData.m_strParam.Split(new char[] { '-' });
                if (arrAry.Length > 0)
                {
                    uint uTargetLevel = uint.Parse(arrAry[0]);

                    // The returned index depends only on slot counts, not on the target level.
                    int iIndex = GetQHPartner(uTargetLevel);
                    if (iIndex != -1)
                        IGameUI<UIPartnerConfig>.Instance().OnSelectPartner(iIndex);
                    else
                    {
                        IGameUI<UIPartnerConfig>.Instance();
                        m_CurTaskData.m_uFlag = 0;
                        RemoveTaskCover();
                    }
                }
            }
            //强化，副本，精练
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.equipfb || m_CurTaskData.m_uTaskType == EStudyTaskType.equipjl
                || m_CurTaskData.m_uTaskType == EStudyTaskType.partnerlv || m_CurTaskData.m_uTaskType == EStudyTaskType.partnerxm || m_CurTaskData.m_uTaskType == EStudyTaskType.partnergw)
            {
                IGameUI<UIPartnerConfig>.Instance();
            }
            //武将进阶
            //武将品质
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.partnerjj)
            {
                if (CheckOpenFun(5))
                {
                    IGameUI<UIPartnerMain>.Instance().ShowTaskAdvance();
                    // Closing the advance view clears the UI stack and shows the main UI again.
                    IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = delegate()
                    {
                        GameUIManager.Clear();
                        GameUIManager.ShowMainUI();
                    };
                }
            }
            //参与竞技
            //"arena"			"参与竞技场"
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.arena)
            {
                if (CheckOpenFun(8))
                {
                    IGameUI<UIArena>.Instance();
                }
            }
            //抢夺
            //"qiangduo"		"抢夺军饷"
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.qiangduo)
            {
                if (CheckOpenFun(10))
                {
                    IGameUI<UIEnergy>.Instance().ShowTaskEnergy();
                }
            }
            //沙漏探险
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.slstar)
            {
                if (CheckOpenFun(14))
                {
                    SuiLuanManager.EnterSuiLuan();                 
                }
            }
            //异兽
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.yishou)
            {
                if (CheckOpenFun(21))
                {
                    IGameUI<UIAnimalsInComing>.Instance();
                }
            }
            //星路助力时
            //星路收益
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.xltime
                || m_CurTaskData.m_uTaskType == EStudyTaskType.xlgain)
            {
                if (CheckOpenFun(20))
                    IGameUI<UIStar>.Instance();
            }
            //扫荡
            //副本关卡
            else if (m_CurTaskData.m_uTaskType == EStudyTaskType.dupclean)
            {
                // The target stage comes from the mission manager's clean-dup id; an unknown stage
                // falls back to the normal chapter stage view.
                FubenMain.m_nTargetStageID = (int)MissionManager.m_nCleanDup;
                Duplicate.Stage stage = Duplicate.GetChapterStage((uint)FubenMain.m_nTargetStageID);
                if (stage != null)
                {
                    IGameUI<FubenMain>.Instance().ShowStage(stage.m_Parent);
                }
                else
                {
                    IGameUI<FubenMain>.Instance().ShowStage(Duplicate.NodeType.ChapterNormal);
                }
            }
        }
    }
    private bool CheckOpenFun(uint uLimitID)
    {
        // The result is returned as is; callers open their view only when it is true.
        bool bOpen = OpenLimit.TipsLevelOrVipInsufficient(uLimitID);

        return bOpen;
    }
    internal bool CheckCoverPanel()
    {
        // True while a task cover exists.
        return m_uiPanelCover != null;
    }
    //检测商店相应的图标来显示红点状态
    private bool CheckShopRed()
    {
        // Returns true at the first satisfied check; the arena, SJZD, JTSD and second normal-shop
        // checks each also need their open limit.
        if (ShopManager.GetNormalShopState(1)) return true;
        if (OpenLimit.GetOpen(8) && ShopManager.CheckShopReward(UIShopExchange.ShopType.Arena)) return true;
        if (OpenLimit.GetOpen(14) && ShopManager.CheckShopReward(UIShopExchange.ShopType.SJZD)) return true;
        if (OpenLimit.GetOpen(24) && (ShopManager.CheckShopReward(UIShopExchange.ShopType.JTSD) || GuildManager.m_redpointShop == 1)) return true;
        if (OpenLimit.GetOpen(26) && ShopManager.GetNormalShopState(2)) return true;
        if (ShopManager.GetVipShopState()) return true;
        return false;
    }

    //通用升级
    //通过强化目标等级找到要强化的装备
    private RoleItem.EquipItem GetQHEquip(uint uTargetLevel)
    {
        // For each formation, keeps the last slot in enum order whose equipment level is below the
        // target, and returns it only if that formation has exactly four filled slots; otherwise
        // it moves on and finally returns null.
        RoleItem.EquipItem configItem = null;

        for (int iFrom = 0; iFrom < FormationManager.m_FormationDataList.Count; iFrom++)
        {
            uint uEquipCount = 0;

            RoleItem.EquipItem qhItem = null;
            // This walks the formation positions from weapon to gridle in enum order. An
            // empty guid string means an empty slot.
            for (FormationManager.FormationPosType formType = FormationManager.FormationPosType.weapon; formType <= FormationManager.FormationPosType.gridle; formType++)
            {
                string strGuid = FormationManager.m_FormationDataList[iFrom].GetPosData(formType);
                if (strGuid != "")
                {
                    uEquipCount++;
                    RoleItem.EquipItem item = RoleItem.GetPlayerEquip(FormationManager.m_FormationDataList[iFrom].GetPosData(formType));
                    // A later slot overwrites an earlier one: levels 5, 3, 8, 2 with target 6 pick
                    // the level-2 item.
                    if (item.m_uLevel < uTargetLevel)
                    {
                        qhItem = item;
                    }
                }
            }

            if (uEquipCount == 4 && qhItem != null)
            {
                configItem = qhItem;
                break;
            }
        }

        return configItem;
    }
    private int GetQHPartner(uint uTargetLevel)
    {
        // Returns the index of the first formation with exactly four non-empty slots, or -1 if
        // none.
        int iIndex = -1;

        for (int iFrom = 0; iFrom < FormationManager.m_FormationDataList.Count; iFrom++)
        {
            uint uEquipCount = 0;

            for (FormationManager.FormationPosType formType = FormationManager.FormationPosType.weapon; formType <= FormationManager.FormationPosType.gridle; formType++)
            {
                string strGuid = FormationManager.m_FormationDataList[iFrom].GetPosData(formType);
                if (strGuid != "")
                {
                    uEquipCount++;
                }
            }

            if (uEquipCount == 4)
            {
                iIndex = iFrom;
                break;
            }
        }

        return iIndex;
    }
    internal void HideOffLine()
	{
		// Hides the offline entry if present and always relays the strip.
		FuncItem item = GetFuncItem(FuncItem.FuncType.E_OFFLINE_EXP);
		if (item != null)
		{
			item._bShow = false;
		}

		UpdateFuncItem();
	}

	internal void HideMail(bool isHide)
	{
		FuncItem item = GetFuncItem(FuncItem.FuncType.E_Mail);
		if (item != null)
		{
			// The argument is written straight into _bShow, so passing true shows the mail entry.
			item._bShow = isHide;
		}

		UpdateFuncItem();
	}
	internal void ShowQingRenJieInfo()
	{
		// Does not relay the strip; callers need UpdateFuncItem afterwards, as OnCreate does at
		// its end.
		FuncItem item = GetFuncItem(FuncItem.FuncType.E_QingRenJie);
		if (item == null)
			return;

		bool showResult = ValentineDayManage.JudgeValentineDayOpen();
		if (showResult)
		{
			item._bShow = true;
		}
		else
		{
			item._bShow = false;
		}

		// The red point follows its own check, independent of whether the entry is shown.
		showResult = ValentineDayManage.JudgeValentineDayRed();
		if (showResult)
		{
			item._imageRedPoint.SetVisible(true);
		}
		else
		{
			item._imageRedPoint.SetVisible(false);
		}
	}
	private void OnQingRenJieClick()
	{
		IGameUI<UIValentineDay>.Instance();

	}

	private void OnClickMail()
	{
		IGameUI<UIMail>.Instance();
	}

	private void OnClickFuLiYueKa()
	{
		IGameUI<ActivityFuLiYueKa>.Instance();
	}
    private void OnClickFortuneCat()
    {
        IGameUI<ActivityFortuneCat>.Instance();
    }

    internal void ShowOnlineGiftNewLeftTime(bool refreshBtn = true)
    {
        // Type 0 when the lottery number is negative, type 1 when server time has reached the next
        // time, else type 2: next time 5000 at time 4990 gives type 2 and a countdown.
        int type = 2;
        if (OnLineLotteryManage.m_curnum < 0) // -1代表无配置
        {
            //隐藏btn
            type = 0;
        }
        else
        {
            uint now_time = (uint)RoleInfo.getServerTimeNow();
            if (now_time >= OnLineLotteryManage.m_nextime)
            {
                //显示btn
                type = 1;
            }
            else
            {
                //显示倒计时btn
                type = 2;
            }
        }
        FuncItem funcItem = null;
        for (int i = 0; i < m_listFunc.Count; i++)
        {
            if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_OnLineGift_new)
            {
                funcItem = m_listFunc[i];
                break;
            }
        }
        // Without the entry nothing changes, not even the red-dot check below.
        if (funcItem == null)
            return;
        switch (type)
        {
            case 0:
                m_text_OnLineGiftTime_new.SetVisible(false);
                funcItem._bShow = false;
                break;
            case 1:
                m_text_OnLineGiftTime_new.SetVisible(false);
                funcItem._bShow = ModuleManager.GetModuleState(EModule.OnLineLunPan);
                break;
            case 2:
                // The countdown text comes from the total time, and both it and the entry show
                // only with the OnLineLunPan module on.
                m_text_OnLineGiftTime_new.SetText(ActivityOnLineGift.GetOnlineStringByNum((int)OnLineLotteryManage.m_totalTime));
                m_text_OnLineGiftTime_new.SetVisible(ModuleManager.GetModuleState(EModule.OnLineLunPan));
                funcItem._bShow = ModuleManager.GetModuleState(EModule.OnLineLunPan);
                break;
        }
        // Passing false updates state and text without relaying the strip.
        if (refreshBtn)
        {
            UpdateFuncItem();
        }
        // The lottery manager's red-dot check runs after every refresh.
        OnLineLotteryManage.JudgeOnlineRed();
    }

	internal void UpdateFiliYueKaState()
	{
		// Red when either claim state is false, without checking whether the card is open.
		m_uiPanel.SetObjectVisible("image_fuli_yueka_red", !ActivityManage.m_bEncState1 || !ActivityManage.m_bEncState2);
	}

    internal void UpdateLimitBuyUi(bool show,bool red)
    {
        // Sets the group-buy entry's visibility from the caller, relays the strip, then sets the
        // red dot by name.
        for (int i = 0; i < m_listFunc.Count; i++)
        {
            if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_TUANGOU)
            {
                m_listFunc[i]._bShow = show;
                break;
            }
        }
        UpdateFuncItem();
        m_uiPanel.SetObjectVisible("image_Tuangou_red", red);
    }

    internal void UpdateBackBuyUi()
    {
        for (int i = 0; i < m_listFunc.Count; i++)
        {
            if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_BackBuy)
            {
                // Reapplies the buy-back rule from OnCreate, then relays.
                m_listFunc[i]._bShow = BackBuyManage.JudgeCanBuy();
                break;
            }
        }
        UpdateFuncItem();
    }

	private void OnClickKaiFuJiJin()
	{
		IGameUI<ActivityKaifu>.Instance();
	}

	internal void JudgeKaiFuJiJinRed(bool visible)
	{
		// Does nothing unless the language string contains "CNN"; then visibility follows whether
		// fund data exists and the red point follows the argument.
		if (RoleInfo.m_language.Contains("CNN"))
		{
			UIImage imageNode = null;
			for (int i = 0; i < m_listFunc.Count; i++)
			{
				if (m_listFunc[i]._typeFunc == FuncItem.FuncType.E_KaiFuJiJin)
				{
					m_listFunc[i]._bShow = !(ActivityManage.m_Jijin_Data == null);
					imageNode = m_listFunc[i]._imageRedPoint;
					break;
				}
			}
			UpdateFuncItem();
			if (imageNode != null)
			{
				imageNode.SetVisible(visible);
			}
		}
	}

    /// <summary>
    /// One strip entry: its button, caption, red point, effect and optional countdown text, plus
    /// the type used for lookup and the visibility flag that UpdateFuncItem reads.
    /// </summary>
    internal class FuncItem
    {
        internal UIButton _btnFuc = null;
        internal UIImage _imageWenZi = null;
        internal UIImage _imageRedPoint = null;
        internal UIObject3D _effect = null;

        internal FuncType _typeFunc = FuncType.E_NULL;
        /// <summary>
        /// Defaults to shown, so an entry whose visibility is never set still occupies a slot.
        /// </summary>
        internal bool _bShow = true;
        internal UIText _textLeftTime = null;

        /// <summary>
        /// Lookup keys for m_listFunc; E_NULL is the default of a new FuncItem.
        /// </summary>
        internal enum FuncType
        {
            E_NULL,
            E_RWARD_LISET,
            E_7DAY,
            E_7_2DAY,
            E_LevelAward,
            E_TIME_ACTIVITY,
            E_XJMX,
            E_TUANGOU,
            E_PAY,
            E_SXHL,
            E_ShouChong,
            E_OnLineGift,

            E_OFFLINE_EXP,
            E_QingRenJie,
            E_Mail,
            E_OnLineGift_new,
            E_FortuneCat,

            E_FuLiYueKa,
            E_KaiFuJiJin,
            E_BackBuy
        };
    }
}
