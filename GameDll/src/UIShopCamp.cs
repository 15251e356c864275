/*
 * Runs the camp shop window: on open it asks the server for the player's camp draw state, then
 * shows remaining draws, cost, discount, chest progress, odds text and a preview model, and it
 * sends single-draw requests. GetCampData stores each info reply in the m_u fields that the click
 * handlers, OnUpdate and GetCampResult read later. A draw click starts an effect and a 1.5 second
 * hold; OnUpdate counts it down, sends the request and removes the effect, and GetCampResult opens
 * the result window and clears m_bHoldPanelMessage. OnUpdate also shows a random camp tip every
 * six to nine seconds while the model is loaded and no overlay window is open.
 */
using System;
using UnityEngine;

// 阵营商店
internal class UIShopCamp : IGameUI<UIShopCamp>
{
	private UIPanel      m_uiPanel     = null;
	private UIObject3D   m_effectBG    = null;
    private UIObject3D   m_effectGet   = null;
	private UIObject3D   m_objShowGirl = null;
	private UIProgress   m_proTimes    = null;
	private UIText       m_txtProTimes = null;
	private UIImage      m_imgCamp     = null;
	private UIText       m_txtCamp     = null;
	private UIText       m_txtChance   = null;
	private UIText       m_txtTimes    = null;
	private UIText       m_txtCost     = null;
    private UIText       m_txtGet      = null;
	private UIText       m_txtHasDiamond = null;
	private UIButton     m_btnBox      = null;
  
	private UIImage      m_imgZheKouBg  = null;
	private UIImage      m_imgZheKouNum = null;
	private UIImage      m_imgZheKou    = null;

    /// <summary>
    /// 0 means no camp is chosen yet; GetCampData then opens the camp selection window.
    /// </summary>
    private uint m_uCamp          = 0;
    private uint m_uLeftTimes     = 0;
    private uint m_uFreeTimes     = 0;
    private uint m_uHasChestTimes = 0; // 已结符石宝箱次数
    private uint m_uChestRewardID = 0; // 可领取的宝箱奖励
    private uint m_uOneCost       = 0; // 单抽价格
    private uint m_uGaiLv         = 0; // 触发神符概率

    /// <summary>
    /// Used as the denominator both for the remaining-draw text and for the chest progress bar.
    /// </summary>
    private const uint m_uMaxTimes = 15; // 最大神符宝箱次数

    /// <summary>
    /// Positive while a draw is pending; set to 1.5 by OnClickGetOne and counted down each frame in
    /// OnUpdate.
    /// </summary>
    private float m_fHoldTime   = 0.0f;
    /// <summary>
    /// Absolute game time at which the next tip may appear; it starts at 0, so the first tip shows
    /// as soon as the conditions in OnUpdate are met.
    /// </summary>
    private float m_fActionTime = 0.0f;

	protected override void OnCreate()
	{
		// Both handlers are registered before SendInitMsg at the end of OnCreate, so the reply has
		// a handler when it arrives.
		Register((ushort)S2CMsgID.MsgID_ZhaoJiangZhenYingInfo, GetCampData);
        Register((ushort)S2CMsgID.MsgID_ZhaoJiangZhenYingResult, GetCampResult);

        m_uiPanel = UIManager.CreatePanel("ui/uishop_camp.xml");
		m_uiPanel.SetCallBack("btn_close",          OnClickClose);
		m_uiPanel.SetCallBack("btn_rule",           OnClickRule);
		m_uiPanel.SetCallBack("btn_box",            OnClickBox);
		// The box button and the effect_box object both open the chest window, because GetCampData
		// shows one or the other.
		m_uiPanel.SetCallBack("effect_box",         OnClickBox);
        
		m_uiPanel.SetCallBack("btn_get_one",        OnClickGetOne);
      
		m_effectBG       = (UIObject3D)   m_uiPanel.GetObject("effect_bg",          UIObject.UIObjectType.Object3D      );
		m_effectGet      = (UIObject3D)   m_uiPanel.GetObject("effect_get",         UIObject.UIObjectType.Object3D      );
		m_proTimes       = (UIProgress)   m_uiPanel.GetObject("progress_times",     UIObject.UIObjectType.Progress      );
		m_txtProTimes    = (UIText)       m_uiPanel.GetObject("txt_pro_times",      UIObject.UIObjectType.Text          );
		m_imgCamp        = (UIImage)      m_uiPanel.GetObject("image_camp",         UIObject.UIObjectType.Image         );
		m_txtCamp        = (UIText)       m_uiPanel.GetObject("txt_camp",           UIObject.UIObjectType.Text          );
		m_txtChance      = (UIText)       m_uiPanel.GetObject("txt_chance",         UIObject.UIObjectType.Text          );
		m_txtTimes       = (UIText)       m_uiPanel.GetObject("txt_left_times",     UIObject.UIObjectType.Text          );
		m_txtCost        = (UIText)       m_uiPanel.GetObject("txt_diamon_cost",    UIObject.UIObjectType.Text          );
		m_txtGet         = (UIText)       m_uiPanel.GetObject("txt_get_one",        UIObject.UIObjectType.Text          );
		m_txtHasDiamond  = (UIText)       m_uiPanel.GetObject("txt_has_diamond",    UIObject.UIObjectType.Text          );
		m_txtHasDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));
		m_btnBox         = (UIButton)     m_uiPanel.GetObject("btn_box",            UIObject.UIObjectType.Button        );
      
		m_imgZheKouBg    = (UIImage)      m_uiPanel.GetObject("zhaomu_zhekoudi",    UIObject.UIObjectType.Image         );
		m_imgZheKouNum   = (UIImage)      m_uiPanel.GetObject("zhaomu_zhekou_num",  UIObject.UIObjectType.Image         );
		m_imgZheKou      = (UIImage)      m_uiPanel.GetObject("zhaomu_zhekou_zhe",  UIObject.UIObjectType.Image         );

		// The discount images stay hidden until GetCampData finds a usable discount.
		m_imgZheKouBg.SetVisible(false);
		m_imgZheKouNum.SetVisible(false);
		m_imgZheKou.SetVisible(false);

        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D);
        m_objShowGirl.m_initRotation = Quaternion.Euler(new Vector3(0, 170, 0));

        m_uiPanel.SetObjectVisible("effect_box", false);

        SendInitMsg();
		RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
        if (m_fHoldTime > 0.0f)
        {
            m_fHoldTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fHoldTime <= 0.0f)
            {
                Network.Send(new CS_ZhaoJiangZhenYing() { num = 1 });
                m_effectGet.Destroy();
            }
            // Tips are closed on every frame of the hold, so none overlap the draw effect.
            IGameUI<UITalkTips>.Close(false);
        }
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            // While any of these windows is open, tips are closed and the timer is not advanced.
            if (IGameUI<UIMessageBox>.Instance(false) != null ||
                IGameUI<UIShopCampBox>.Instance(false) != null ||
                IGameUI<UIShopCampSelect>.Instance(false) != null ||
                IGameUI<UIShopCampResult>.Instance(false) != null ||
                IGameUI<UIHelp>.Instance(false) != null||
                 IGameUI<UIShopPartnerShow>.Instance(false) != null)
            {
                IGameUI<UITalkTips>.Close(false);
                return;
            }

            float fTime = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (fTime > 0.0f)
            {
                // The integer Random.Range excludes its upper bound, so the key ends in 1, 2 or 3,
                // for example CAMP_TIPS_2_3 for camp 2.
                IGameUI<UITalkTips>.Instance(true).ShowTips( StringManager.GetString("CAMP_TIPS_" + m_uCamp + "_" + UnityEngine.Random.Range(1, 4)) , 150, 490);
                m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(6f, 9f);
            }
        }
    }

	private void OnMoneyChange()
	{
		m_txtHasDiamond.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));
	}

	private void OnClickClose()
	{
	  // While draws remain, a confirmation box is shown; only button 0 closes the shop, and any
	  // other button leaves it open.
	  if (m_uLeftTimes != 0)
	    {
            string[] btnNames = new string[] { StringManager.GetString("OK"), StringManager.GetString("CONTINUE_CAMP") };
            string body = string.Format(StringManager.GetString("CAMP_CLOSE_TIPS"), m_uLeftTimes);
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(body, btnNames, CloseCallBack);
	    }
	  else
	    IGameUI<UIShopCamp>.Close(true);
	}
	
	private void CloseCallBack(int btnIdnex)
	{
	   if (btnIdnex == 0)
	   {
		  IGameUI<UIShopCamp>.Close(true);
	   }
	}
	
	private void OnClickRule()
	{
		IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.CAMP_SHOP);
	}

	private void OnClickBox()
	{
        // The chest counts as reached at 15 chest draws or more.
        bool bIsGet = (m_uHasChestTimes >= m_uMaxTimes);
        IGameUI<UIShopCampBox>.Instance(true).ShowBox(bIsGet, m_uChestRewardID, m_uCamp);
	}

	private void OnClickGetOne()
	{
        // The checks run in this order: the diamond check applies only when no free draw is left,
        // then the remaining-draw check, then the partner capacity check, where a true result
        // stops the draw.
        if (m_uFreeTimes == 0 && m_uOneCost > RoleInfo.m_uDiamond)
        {
            this.GoToPay();
            return;
        }
        if (m_uLeftTimes == 0)
        {
           TipsManage.ShowTips(StringManager.GetString("TODAY_TIMES_OVER"));
           return;
        }

        if (RolePartner.CheckpPartnerCapacity()) return;

		// The request itself is not sent here; OnUpdate sends it once m_fHoldTime runs out.
		m_effectGet.LoadUIEffect(208, 0);
		m_uiPanel.m_bHoldPanelMessage = true;
		m_fHoldTime = 1.5f;

        AudioManager.Play("audio/yinxiao_ui_4.wav.audio", false);
	}

    private void GoToPay()
    {
        PayManager.ShowChargeBox();
    }

	private void SendInitMsg()
	{
        CS_ZhaoJiangZhenYingInfo info = new CS_ZhaoJiangZhenYingInfo();
		Network.Send(info);
	}

	/// <summary>
	/// Each info reply overwrites all stored state and refreshes every widget, and also updates the
	/// result window if it is open.
	/// </summary>
	private void GetCampData(GaldevioPacket p)
	{
        SC_ZhaoJiangZhenYingInfo info = new SC_ZhaoJiangZhenYingInfo(p);
        m_uCamp = info.camp;
        m_uLeftTimes = info.lefttimes;
        m_uFreeTimes = info.freetimes;
        m_uHasChestTimes = info.chesttimes;
        m_uChestRewardID = info.chestitemid;
        m_uOneCost = info.oncecost;
        m_uGaiLv = info.zjrate;

        // There are three chest states: below 15 the closed-box art is used; at 15 or more with
        // reward id 0 the effect replaces the button; at 15 or more with a nonzero id the open-box
        // art is used.
        if (m_uHasChestTimes >= m_uMaxTimes)
        {
            if (m_uChestRewardID == 0)
            {
                m_btnBox.SetVisible(false);
                m_uiPanel.SetObjectVisible("effect_box", true);
            }
            else
            {
                m_btnBox.SetVisible(true);
                UIManager.GetRenderConfig("achievement_baoxiang_kai3", m_btnBox.m_pRender);
                m_uiPanel.SetObjectVisible("effect_box", false);
            }
        }
        else
        {
            m_btnBox.SetVisible(true);
            UIManager.GetRenderConfig("achievement_baoxiang_guan3", m_btnBox.m_pRender);
            m_uiPanel.SetObjectVisible("effect_box", false);
        }

        // Camp 0 opens the selection window, camps 1-3 load background effects 192-194, and any
        // other value loads nothing.
        if      (m_uCamp == 0) IGameUI<UIShopCampSelect>.Instance(true);
		else if (m_uCamp == 1) m_effectBG.LoadUIEffect(192, 0);
		else if (m_uCamp == 2) m_effectBG.LoadUIEffect(193, 0);
		else if (m_uCamp == 3) m_effectBG.LoadUIEffect(194, 0);

        // 显示最高颜色女将
        ShopConfig.CampBoxReward campBox = ShopConfig.GetCampBoxReward(m_uCamp);
        if (campBox != null) 
        {
            Partner.Config highestCol = null;
            // Entries are split on ';', and only those containing '-' are used, with the part
            // before the '-' parsed as an item id. For example "101-1;205-1" checks ids 101 and
            // 205. uint.Parse throws if that part is not a number.
            string[] strHighestQ = campBox.m_strReward.Split(';');
            for(int i=0; i<strHighestQ.Length; i++)
            {
                if (strHighestQ[i] == "") continue;
                if (strHighestQ[i].Contains("-"))
                {
                    string[] res = strHighestQ[i].Split('-');
                    var itemID = uint.Parse(res[0]);
                    Partner.Config partnerItemCfg = Partner.GetPartnerItem(itemID);
                    if (partnerItemCfg != null)
                    {
                        // The strict comparison keeps the first partner found among equal
                        // qualities.
                        if (highestCol == null || partnerItemCfg.m_uQuality > highestCol.m_uQuality)
                            highestCol = partnerItemCfg;
                    }
                }
            }
            if (highestCol != null)
                m_objShowGirl.Load(highestCol.m_uModelID, false, 0);
        }
		
        // The label priority is free draw, then paid draw, then no draws left.
        if (      m_uFreeTimes != 0) m_txtGet.SetText(StringManager.GetString("SHOP_XB_GET_FREE"));
        else if ( m_uLeftTimes != 0) m_txtGet.SetText(StringManager.GetString("SHOP_XB_GET_ONE"));
        else m_txtGet.SetText(StringManager.GetString("TIMES_OVER"));

        // The diamond cost is shown only when draws remain and none of them is free; the discount
        // is checked only in that case.
        var flag = (m_uLeftTimes > 0 && m_uFreeTimes == 0);
		m_uiPanel.SetObjectVisible("image_diamond", flag);
		m_uiPanel.SetObjectVisible("txt_diamon_cost", flag);


		// 折扣活动
		bool bIsZheKou = false;
		if (flag) 
		{
			ActivityOneItem campShopActivity = ActivityManage.GetCampShopActivity();
			if (campShopActivity != null && campShopActivity.desc != "")
			{
                // The description is parsed with the invariant culture, multiplied by 10 and
                // truncated: "0.8" gives 8 and loads zhaomu_zhekou_num8, while "1" gives 10 and
                // shows no discount. float.Parse throws on text that is not a number.
                float discont = (float.Parse(campShopActivity.desc, System.Globalization.CultureInfo.InvariantCulture) * 10);
                int discontNum = (int)discont;
                if (discontNum > 0 && discontNum < 10)//折扣1-9
                {
                    m_imgZheKouNum.Load("zhaomu_zhekou_num" + discontNum);
                    bIsZheKou = true;
                }
			}
		}
		// 折扣控件
		m_imgZheKouBg.SetVisible(bIsZheKou);
		m_imgZheKouNum.SetVisible(bIsZheKou);
		m_imgZheKou.SetVisible(bIsZheKou);

        m_txtTimes.SetText(m_uLeftTimes + "/" + m_uMaxTimes);
        m_txtCamp.SetText(GetCampName(m_uCamp));

        // The first color code is used only when the cost is strictly below the current diamonds,
        // so an equal amount takes the second code.
        string strTipsColor = (m_uOneCost < RoleInfo.m_uDiamond ? "#c66cd00" : "#cdc4242");
        m_txtCost.SetText(strTipsColor + m_uOneCost);
        
        m_txtProTimes.SetText(m_uHasChestTimes + "/" + m_uMaxTimes);
        // For example, 6 chest draws give 6 / 15 = 0.4 on the bar.
        m_proTimes.SetValue((float)m_uHasChestTimes / m_uMaxTimes);
        m_txtChance.SetText(GetGaiLv(m_uGaiLv));

        if (IGameUI<UIShopCampResult>.Instance(false) != null)
        {
            IGameUI<UIShopCampResult>.Instance(false).UpdateInfo(m_uLeftTimes, m_uOneCost, m_uHasChestTimes, m_uGaiLv);
        }
	}

    /// <summary>
    /// Maps the rate to one of four texts: up to 50, 51-100, 101-180, and above 180.
    /// </summary>
    private string GetGaiLv(uint uRate)
    {
        string strGaiLvTips = "";
        if (uRate <= 50) strGaiLvTips = StringManager.GetString("CAMP_GAILV0");
        else if (uRate > 50 && uRate <= 100) strGaiLvTips = StringManager.GetString("CAMP_GAILV1");
        else if (uRate > 100 && uRate <= 180) strGaiLvTips = StringManager.GetString("CAMP_GAILV2");
        else if (uRate > 180) strGaiLvTips = StringManager.GetString("CAMP_GAILV3");

        return strGaiLvTips;
    }

    private void GetCampResult(GaldevioPacket p)
    {
        SC_ZhaoJiangZhenYing info = new SC_ZhaoJiangZhenYing(p);
        // Passes the values stored from the last info reply, not values from this result packet.
        IGameUI<UIShopCampResult>.Instance(true).ShowResult(info.retlist, m_uLeftTimes, m_uOneCost, m_uHasChestTimes, m_uGaiLv);
        m_uiPanel.m_bHoldPanelMessage = false;
    }

    /// <summary>
    /// Camps 1-3 give the selection label joined by ':' to the camp type name; any other value
    /// returns an empty string.
    /// </summary>
    private string GetCampName(uint uCamp)
    {
        if (1 == uCamp) return StringManager.GetString("CAMP_SELECT") + ":" + StringManager.GetString("CAMP_TYPE_1");
        else if (2 == uCamp) return StringManager.GetString("CAMP_SELECT") + ":" + StringManager.GetString("CAMP_TYPE_2");
        else if (3 == uCamp) return StringManager.GetString("CAMP_SELECT") + ":" + StringManager.GetString("CAMP_TYPE_3");
        else return "";
    }
}
