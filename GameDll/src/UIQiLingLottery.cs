/*
 * Drives a lottery screen whose state comes entirely from server replies. OnCreate registers
 * handlers for messages 1313, 1315 and 1317, builds the panel and two effects, and requests
 * initial data; GetInitMsg then fills free-draw, cost, discount, use-count and box-record state
 * and redraws labels. The draw buttons send CS_QLCJGetEnc with 1 or 10 and grey both buttons.
 * GetResultMsg collects the rewards, swaps in a draw effect and starts the EFFECT_TIME countdown.
 * OnUpdate speeds the effect up during the countdown and, when it expires, opens the result screen
 * and restores the buttons. Four reward-box slots reflect the use count against each box's
 * threshold.
 */
using System.Collections.Generic;
using UnityEngine;

// 启灵扭蛋界面
class UIQiLingLottery : IGameUI<UIQiLingLottery>
{
	/// <summary>
	/// Countdown length set in GetResultMsg and reduced by frame time in OnUpdate.
	/// </summary>
	const float EFFECT_TIME = 2.0f;	// 播放特效时间
	const uint m_uQLB = 40160;		// 启灵币才抽卡物品
	/// <summary>
	/// Divisor for the progress bar: 20 uses gives 20/50 = 0.4.
	/// </summary>
	const uint m_uMaxTimes = 50;	// 奖励宝箱次数

	UIPanel m_uiPanel = null;
	UIProgress m_proTimes = null;	// 使用的次数进度条
	UIText m_txtCostOne = null;		// 单抽消耗的钻石
	UIText m_txtCostTen = null;		// 十连抽消耗的钻石
	UIText m_txtFreeOne = null;		// 单抽免费剩余
	UIText m_txtCurTimes = null;	// 当前次数
	UIText m_txtTips = null;		// 奖励提示
	UIText m_txtMoney1 = null;		// 启灵精华数量
	UIText m_txtMoney2 = null;		// 启灵币数量
	UIText m_txtMoney3 = null;		// 钻石数量
	UIImage m_dazeOne = null;      // 单抽打折
    UIImage m_dazeTen = null;      // 十连打折
	UIImage m_imgCostOne = null;	// 单抽消耗
	UIImage m_imgCostTen = null;	// 十连抽消耗
	/// <summary>
	/// Four slots indexed 0..3; ShowRewardBox maps slot i to reward id i+1.
	/// </summary>
	UIImage[] m_imgRewardBox = new UIImage[4];	// 奖励宝箱
	UIButton m_btnGetOne = null;    // 抽卡按钮
	UIButton m_btnGetTen = null;    // 抽卡按钮
	UIObject3D[] m_effectCanGet = new UIObject3D[4]; 	// 可以领取的特效引用
	IRenderInstance         m_objEffect1 = null;        // 特效对象
	IRenderInstance         m_objEffect2 = null;        // 特效对象
	bool                    m_bSetBGScene = false;		// 是否设置过场景

	/// <summary>
	/// Counted down in OnUpdate; zero with a nonzero free count means a free draw is available now.
	/// </summary>
	float           m_fFreeCDTime = 0;				// 多久免费抽取
	float           m_fDelayEffectTime = 0;			// 延迟播放特效时间
	float			m_fAnimSpeed = 1.0f;			// 动画速度
	uint            m_uFreeTimes = 0;				// 剩余免费次数
	uint            m_uCostOne = 0;					// 单抽钻石消耗
	uint            m_uCostTen = 0;					// 十连钻石消耗
	uint            m_uZheKou = 0;					// 折扣
	uint            m_uUseTimes = 0;				// 使用次数
	List<uint>      m_RewardBoxRecord = new List<uint>();	// 宝箱领取记录
	List<OneReward> m_EncList = new List<OneReward>();		// 抽到的奖励列表

	protected override void OnCreate()
	{
		// Each id is paired with the handler that parses its reply; replies arrive later, after
		// the matching Send.
		Register(1313, GetInitMsg);         //界面数据返回
        Register(1315, GetResultMsg);         //抽取返回
        Register(1317, GetRewardBoxMsg);         //领取宝箱返回

		m_uiPanel = UIManager.CreatePanel("ui/uiqiling_lottery.xml");
		m_uiPanel.SetCallBack("btn_close", OnClickClose);
		m_uiPanel.SetCallBack("btn_get_one", OnClickGetOne);
		m_uiPanel.SetCallBack("btn_get_ten", OnClickGetTen);
		m_uiPanel.SetCallBack("btn_shop", OnClickShop);
		m_uiPanel.SetCallBack("btn_activity", OnClickActivity);

		m_proTimes = m_uiPanel.GetObject("progress_times", UIObject.UIObjectType.Progress) as UIProgress;
		m_txtCostOne = m_uiPanel.GetObject("txt_cost_one", UIObject.UIObjectType.Text) as UIText;
		m_txtCostTen = m_uiPanel.GetObject("txt_cost_ten", UIObject.UIObjectType.Text) as UIText;
		m_txtFreeOne = m_uiPanel.GetObject("txt_free_one", UIObject.UIObjectType.Text) as UIText;
		m_txtCurTimes = m_uiPanel.GetObject("txt_cur_times", UIObject.UIObjectType.Text) as UIText;
		m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
		m_txtMoney1 = m_uiPanel.GetObject("txt_qiling_jinghua", UIObject.UIObjectType.Text) as UIText;
		m_txtMoney2 = m_uiPanel.GetObject("txt_qiling_money", UIObject.UIObjectType.Text) as UIText;
		m_txtMoney3 = m_uiPanel.GetObject("txt_zuanshi", UIObject.UIObjectType.Text) as UIText;
		m_imgCostOne = m_uiPanel.GetObject("image_cost_one", UIObject.UIObjectType.Image) as UIImage;
		m_imgCostTen = m_uiPanel.GetObject("image_cost_ten", UIObject.UIObjectType.Image) as UIImage;
		m_btnGetOne = m_uiPanel.GetObject("btn_get_one", UIObject.UIObjectType.Button) as UIButton;
		m_btnGetTen = m_uiPanel.GetObject("btn_get_ten", UIObject.UIObjectType.Button) as UIButton;
		m_dazeOne = m_uiPanel.GetObject("img_daze_one", UIObject.UIObjectType.Image) as UIImage;
		m_dazeTen = m_uiPanel.GetObject("img_daze_ten", UIObject.UIObjectType.Image) as UIImage;

		// Discount markers and the free-draw mark start hidden; GetInitMsg shows them when the
		// data calls for it.
		m_dazeOne.SetVisible(false);
		m_dazeTen.SetVisible(false);
		m_uiPanel.SetObjectVisible("img_daze_one",false);
		m_uiPanel.SetObjectVisible("image_dazhe_1_2",false);
		m_uiPanel.SetObjectVisible("img_daze_ten",false);
		m_uiPanel.SetObjectVisible("image_dazhe_2_2",false);
		m_uiPanel.SetObjectVisible("dazhe_bg2",false);
		m_uiPanel.SetObjectVisible("dazhe_bg1",false);
		m_uiPanel.SetObjectVisible("img_red_one",false);

		// Objects are looked up by suffix, e.g. "image_reward0" through "image_reward3".
		for (int i = 0; i < 4; ++i)
		{
			m_imgRewardBox[i] = (UIImage)m_uiPanel.GetObject("image_reward" + i, UIObject.UIObjectType.Image);
			m_effectCanGet[i] = (UIObject3D)m_uiPanel.GetObject("effect_can_get" + i, UIObject.UIObjectType.Object3D);
		}

		// 抽卡特效
		m_objEffect1 = ResourceManager.CreateInstance("prefab/ui/ef_ql_jitan_ceshi_02.prefab.fab", 
			ResourceManager.EParentType.Effect, false, false ,true, 0.0f, true);
		// 抽白卡特效
		m_objEffect2 = ResourceManager.CreateInstance("prefab/ui/ef_ql_jitan_ceshi.prefab.fab",
			ResourceManager.EParentType.Effect, false, false, true, 0.0f, true);
		m_objEffect1.SetPosition(Vector3.zero);
        m_objEffect2.SetPosition(new Vector3(0.0f, -1.0f, 0.0f));
		m_objEffect1.SetRotation(Quaternion.Euler(new Vector3(0.0f, 208.0f, 0.0f)));
		m_objEffect2.SetRotation(Quaternion.Euler(new Vector3(0.0f, 208.0f, 0.0f)));

		UpdateActivityState();
		// 请求界面数据
		SendInitMsg();
		// 刷新钱
		ShowMoney();

		RegEvent(EventManager.EventType.MoneyChange, ShowMoney);
		RegEvent(EventManager.EventType.RefreshCommodity, ShowMoney);
	}

	protected override void OnDestroy()
	{
		m_objEffect1.Destroy();
		m_objEffect2.Destroy();
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// 更新免费cd
		if (m_fFreeCDTime > 0 && m_uFreeTimes != 0)
		{
			m_fFreeCDTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_fFreeCDTime > 0)
				m_txtFreeOne.SetText(string.Format(StringManager.GetString("SHOP_LATER_FREE"),
					GameCommon.GetTimeStringByNum((int)m_fFreeCDTime)) + "(" + m_uFreeTimes + "/3)");
			else
			{
				m_txtFreeOne.SetText(StringManager.GetString("FREE_USE"));
				// On expiry, data is re-requested so the free state comes from the server, not
				// from the local timer.
				SendInitMsg();		// 再次请求界面数据
			}
		}

		// During the countdown, animation speed grows by 1 each frame (1, 2, 3, ...), so the
		// effect accelerates until the result appears.
		if (m_fDelayEffectTime > 0)
		{
			m_fDelayEffectTime -= GameRoot.m_fTimeSinceLastFrame;
			m_fAnimSpeed++;
			m_objEffect1.SetAnimSpeed(m_fAnimSpeed);
			if (m_fDelayEffectTime <= 0)
			{
				// Undoes state 2 set when the request was sent.
				m_btnGetOne.SetState(0);
				m_btnGetTen.SetState(0);
				IGameUI<UIQiLingLotteryResult>.Instance().ShowResult(m_EncList);
				//播放动画速度恢复
				m_fAnimSpeed = 1.0f;
				m_objEffect1.SetAnimSpeed(m_fAnimSpeed);
				// Replaces the draw effect created in GetResultMsg with the idle prefab used at
				// creation.
				m_objEffect2.Destroy();
				// 抽白卡特效
				m_objEffect2 = ResourceManager.CreateInstance("prefab/ui/ef_ql_jitan_ceshi.prefab.fab",
					ResourceManager.EParentType.Effect, false, false, true, 0.0f, true);
				m_objEffect2.SetPosition(new Vector3(0.0f, -1.0f, 0.0f));
				m_objEffect2.SetRotation(Quaternion.Euler(new Vector3(0.0f, 208.0f, 0.0f)));
			}
		}

		SetBGScene();
	}

	// 显示货币信息
	void ShowMoney()
	{
		m_txtMoney1.SetText(GameCommon.changeWan(RoleInfo.m_uQLJH));
		m_txtMoney2.SetText(GameCommon.changeWan(Item.GetItemCount(m_uQLB)));
		m_txtMoney3.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));
	}

	// 设置背景
	void SetBGScene()
	{
		// Runs every frame until the first background object has loaded and returns a render
		// object; the flag then stops further passes.
		if (!m_bSetBGScene && m_uiPanel.m_ListBGObject.Count > 0 && m_uiPanel.m_ListBGObject[0].m_bComplete)
		{
			GameObject go = m_uiPanel.m_ListBGObject[0].GetRenderObject();
			if (go != null)
			{
				// 隐藏建筑
				Transform build = go.transform.Find("build");
				// 找到要改的特效
				Transform effectRoot = go.transform.Find("effect/map_zreff");
				if (build != null)
				{
					build.gameObject.SetActive(false);
				}
				
				if (effectRoot != null)
				{
					// 找到要改的特效
					for (int i = 0; i < effectRoot.childCount; ++i)
					{
						Transform effectTransform = effectRoot.GetChild(i);
						if (effectTransform != null && effectTransform.name == "zhenrong")
						{
							// 隐藏阵容标号
							effectTransform.gameObject.SetActive(false);
						}
					}
				}

				m_bSetBGScene = true;
			}
		}
	}

	// 关闭
	void OnClickClose()
	{
		// If skip-back data is stacked, navigate back before closing this panel.
		if (GameUIManager.m_kipUiData.Count > 0)
		{
			GameUIManager.skipBackExcludeMain();
		}
		Close(true);
	}

	// 抽取1个
	void OnClickGetOne()
	{
		// Paid path: no free draws left or the cooldown is still running. The charge box opens
		// only when fewer than 1 m_uQLB item is held and diamonds are also below the single cost.
		// Otherwise the free path sends the same request.
		if (m_uFreeTimes == 0 || m_fFreeCDTime > 0)
		{
			if (Item.GetItemCount(m_uQLB) < 1 && RoleInfo.m_uDiamond < m_uCostOne)
			{
				PayManager.ShowChargeBox();
			}
			else
			{
				CS_QLCJGetEnc req = new CS_QLCJGetEnc();
				req.num = 1;
				Network.Send(req);

				m_btnGetOne.SetState(2);
				m_btnGetTen.SetState(2);
			}
		}
		else
		{
			CS_QLCJGetEnc req = new CS_QLCJGetEnc();
			req.num = 1;
			Network.Send(req);

			m_btnGetOne.SetState(2);
			m_btnGetTen.SetState(2);
		}

	}

	// 抽取10个
	void OnClickGetTen()
	{
		// Ten draws need at least 10 items or enough diamonds for the ten cost.
		if (Item.GetItemCount(m_uQLB) < 10 && RoleInfo.m_uDiamond < m_uCostTen)
		{
			PayManager.ShowChargeBox();
		}
		else
		{
			CS_QLCJGetEnc req = new CS_QLCJGetEnc();
			req.num = 10;
			Network.Send(req);

			m_btnGetOne.SetState(2);
			m_btnGetTen.SetState(2);
		}
	}

	// 神秘商店
	void OnClickShop()
	{
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
		GameUIManager.Clear();
		IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_QILING);
	}

	// 限时活动
	void OnClickActivity()
	{
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
		GameUIManager.Clear();
		// Opens the activity screen and selects the tab whose position matches the lottery
		// activity id.
		for (int i = 0; i < ActivityManage.m_activitySort_list.Count; i++)
		{
			if (ActivityManage.m_activitySort_list[i].m_ActivityId == ActivityManage.m_nQiLingActivityID)
			{
				IGameUI<ActivityMain>.Instance();
				IGameUI<ActivityButMain>.Instance().onBtnOnClick(i,true);
			}
		}
	}

	// 奖励宝箱
	void OnClickRewardBox(uint uRewardID)
	{
		// A box already in the record counts as received even if its threshold is met, so bGet and
		// bReceived are never both true.
		bool bGet = false;
		bool bReceived = false;
		QiLingConfig.RewardBox box = QiLingConfig.GetRewardBox(uRewardID);
		if (box != null)
		{
			if (m_RewardBoxRecord.Contains(uRewardID))
			{
				bReceived = true;
			}
			else if (box.m_uTimes <= m_uUseTimes)
			{
				bGet = true;
			}
		}
		IGameUI<UIQiLingLotteryBox>.Instance().ShowRewardBox(uRewardID, bGet, bReceived);
	}

	/// <summary>
	/// Maps a slot index to the UI effect id that ShowRewardBox loads; -1 for any other index skips
	/// loading.
	/// </summary>
	int GetBoxGetEffect(int nIdnex)
	{
		switch (nIdnex)
		{
		case 0:
			return 78;
		case 1:
			return 79;
		case 2:
			return 80;
		case 3:
			return 90;
		default:
			return -1;
		}
	}

	void SendInitMsg()
	{
		CS_QLCJSendData req = new CS_QLCJSendData();
		Network.Send(req);
	}

	void GetInitMsg(GaldevioPacket p)
	{
		SC_QLCJSendData data = new SC_QLCJSendData(p);
		m_fFreeCDTime = data.freeCD;
		m_uFreeTimes = data.freeNum;
		m_uCostOne = data.use;
		m_uCostTen = data.use10;
		m_uZheKou = data.zhekou;
		m_uUseTimes = data.totalToday;

		m_RewardBoxRecord.Clear();
		m_RewardBoxRecord.AddRange(data.alreadyGetBox);

		QlManager.m_nQLFreeTimes = m_uFreeTimes;
		// Stores an absolute time: at game time 100 with a 30 CD, the next free draw is at 130.
		QlManager.m_fGetFreeTime = GameRoot.m_fTimeSinceGameStart + m_fFreeCDTime;

		uint uColor1 = 0xFF66CD00;
		uint uColor2 = 0xFFDC4242;
		uint uQLBCount = Item.GetItemCount(m_uQLB);
		// 更新进度
		m_txtCurTimes.SetText(StringManager.GetString("QLCJ_CUR_TIMES") + ":" + m_uUseTimes);
		m_dazeOne.SetVisible(false);
		m_uiPanel.SetObjectVisible("img_daze_one",false);
		m_uiPanel.SetObjectVisible("image_dazhe_1_2",false);
		m_uiPanel.SetObjectVisible("dazhe_bg2",false);
		m_uiPanel.SetObjectVisible("dazhe_bg1",false);
		// Free draw is shown only when the CD is exactly 0 and free draws remain; the cost is
		// hidden and the mark "img_red_one" is shown.
		if (m_fFreeCDTime == 0 && m_uFreeTimes != 0)
		{
			m_txtFreeOne.SetVisible(true);
			m_imgCostOne.SetVisible(false);
			m_txtCostOne.SetVisible(false);
			m_txtFreeOne.SetText(StringManager.GetString("FREE_USE"));
			m_uiPanel.SetObjectVisible("img_red_one",true);
		}
		else
		{
			m_txtFreeOne.SetVisible(m_uFreeTimes != 0);
			m_imgCostOne.SetVisible(true);
			m_txtCostOne.SetVisible(true);
			m_uiPanel.SetObjectVisible("img_red_one",false);
			if (m_uFreeTimes == 0)
			{
				// With no free draws left, the CD is zeroed so OnUpdate stops counting.
				m_fFreeCDTime = 0;
			}
			// 单抽消耗
			if (uQLBCount != 0)
			{
				m_imgCostOne.Load(m_uQLB.ToString(), false);
				m_txtCostOne.SetText("x1");
			}
			else
			{
				m_imgCostOne.Load("zuanshi", false);
				m_txtCostOne.SetText("x" + m_uCostOne);
				m_txtCostOne.SetDefaultColor(m_uCostOne >= RoleInfo.m_uDiamond ? uColor2 : uColor1);
				// Any value other than 100 shows a discount image chosen by integer division: 80
				// loads "nc_shopnum8", and 85 also loads "nc_shopnum8".
				if (m_uZheKou != 100)
				{
					// 打折 
					m_dazeOne.SetVisible(true);
					m_uiPanel.SetObjectVisible("img_daze_one",true);
					m_uiPanel.SetObjectVisible("image_dazhe_1_2",true);
					m_uiPanel.SetObjectVisible("dazhe_bg1",true);
					m_dazeOne.Load("nc_shopnum" + (int)(m_uZheKou/10), false);
				}
			}
		}
		// 十连消耗
		m_dazeTen.SetVisible(false);
		m_uiPanel.SetObjectVisible("img_daze_ten",false);
		m_uiPanel.SetObjectVisible("image_dazhe_2_2",false);
		// Ten draws show the item cost only when at least 10 are held, otherwise diamonds, using
		// the same color and discount rules.
		if (uQLBCount >= 10)
		{
			m_imgCostTen.Load(m_uQLB.ToString(), false);
			m_txtCostTen.SetText("x10");
		}
		else
		{
			m_imgCostTen.Load("zuanshi", false);
			m_txtCostTen.SetText("x" + m_uCostTen);
			m_txtCostTen.SetDefaultColor(m_uCostTen >= RoleInfo.m_uDiamond ? uColor2 : uColor1);
			if (m_uZheKou != 100)
			{
				m_dazeTen.SetVisible(true);
				m_uiPanel.SetObjectVisible("img_daze_ten",true);
				m_uiPanel.SetObjectVisible("image_dazhe_2_2",true);
				m_uiPanel.SetObjectVisible("dazhe_bg2",true);
				m_dazeTen.Load("nc_shopnum" + (int)(m_uZheKou/10), false);
			}
		}

		// 奖励提示
		Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)data.nextEnc.RewardType, data.nextEnc.defineid);
		if (itemConfig != null)
		{
			string tempTxt = "";
			// A count of 1 uses the "QLCJ_MUST_GET" text; any other count is formatted into
			// "QLCJ_NEXT_GET".
			if (data.nextEncCount == 1)
				tempTxt = StringManager.GetString("QLCJ_MUST_GET");
			else
				tempTxt = string.Format(StringManager.GetString("QLCJ_NEXT_GET"),data.nextEncCount);
			m_txtTips.SetText(tempTxt + ":" +
				GameCommon.GetQualityColor(itemConfig.m_strName + "x" + data.nextEnc.count, itemConfig.m_uQuality));
		}
		else
		{
			// Unknown reward config clears the tip instead of keeping old text.
			m_txtTips.SetText("");
		}

		// 显示宝箱
		m_proTimes.SetValue((float)m_uUseTimes / m_uMaxTimes);
		ShowRewardBox();
	}

	// 显示宝箱
	void ShowRewardBox()
	{
		for (int i = 0; i < 4; ++i)
		{
			// The local copy is captured per iteration, so each slot's click passes its own id.
			uint uRewardID = (uint)(i + 1);
			QiLingConfig.RewardBox box = QiLingConfig.GetRewardBox(uRewardID);
			if (box != null)
			{
				m_imgRewardBox[i].m_pCallBack = () => { OnClickRewardBox(uRewardID); };
				if (m_RewardBoxRecord.Contains(uRewardID))
				{
					m_effectCanGet[i].Destroy();
					m_imgRewardBox[i].SetVisible(true);
					// 开的状态
					m_imgRewardBox[i].m_Render = UIManager.GetRenderConfig("achievement_baoxiang_kai" + i);
				}
				else
				{	
					// Threshold met but not yet received: the image hides and the effect takes its
					// place.
					if (box.m_uTimes <= m_uUseTimes)
					{
						// 可以领取
						m_imgRewardBox[i].SetVisible(false);
						int nGetEffect = GetBoxGetEffect(i);
						// Loads only when the render id differs, so repeated refreshes do not
						// restart the effect; the effect reuses the box's click callback.
						if (nGetEffect != -1 && m_effectCanGet[i].m_uRenderID != nGetEffect)
						{
							m_effectCanGet[i].LoadUIEffect((uint)nGetEffect, 0);
							m_effectCanGet[i].m_pCallBack = m_imgRewardBox[i].m_pCallBack;
						}
					}
					else
					{
						m_effectCanGet[i].Destroy();
						m_imgRewardBox[i].SetVisible(true);
						// 关的状态
						m_imgRewardBox[i].m_Render = UIManager.GetRenderConfig("achievement_baoxiang_guan" + i);
					}
				}
			}
		}
	}

	void GetResultMsg(GaldevioPacket p)
	{
		// 针对新手引导
		if (GuideManager.IsCurrentGuide("qilinghuoqu02"))
		{
			GuideManager.CompleteGuide(74);
			GuideManager.StartGuideList();
		}

		SC_QLCJGetEnc encResult = new SC_QLCJGetEnc(p);

		// 多个结果信息的拼接，用于抽取结果界面展示
		m_EncList.Clear();
		m_EncList.AddRange(encResult.enclist);
		// nextEnc is appended only when both its type and id are nonzero.
		if (encResult.nextEnc != null && encResult.nextEnc.RewardType != 0 && encResult.nextEnc.defineid != 0)
		{
			m_EncList.Add(encResult.nextEnc);
		}

		// 抽白卡特效(原来那个白色光)
		m_objEffect2.Destroy();
		m_objEffect2 = ResourceManager.CreateInstance("prefab/ui/ef_ql_jitan_01_ceshi.prefab.fab",
			ResourceManager.EParentType.Effect, false, false, true, 0.0f, true);
		m_objEffect2.SetPosition(new Vector3(0.0f, -1.0f, 0.0f));
		m_objEffect2.SetRotation(Quaternion.Euler(new Vector3(0.0f, 208.0f, 0.0f)));
		// Clicks are disabled as the countdown starts; OnUpdate shows the results when EFFECT_TIME
		// runs out.
		UIManager.m_bUIClickEnable = false;
		m_fDelayEffectTime = EFFECT_TIME;
		AudioManager.Play("audio/yinxiao_ui_chouql.wav.audio");
	}

	void GetRewardBoxMsg(GaldevioPacket p)
	{
		SC_QLCJGetBox data = new SC_QLCJGetBox(p);
		// Guards against a duplicate id when the same reply is handled twice.
		if (!m_RewardBoxRecord.Contains(data.id))
		{
			m_RewardBoxRecord.Add(data.id);
		}
		// Redraws slots first, so the received box switches to its open image before the rewards
		// pop up.
		ShowRewardBox();

		// 把宝箱的奖励显示出来
		List<UIGetRewards.RewardInfo> infocur = new List<UIGetRewards.RewardInfo>();
		QiLingConfig.RewardBox box = QiLingConfig.GetRewardBox(data.id);
		if (box != null)
		{
		    for (int i = 0; i < box.m_strReward.Length; i++)
		    { 
			    // Each reward string is "type-id-count" split on '-', e.g. "1-2001-5" gives
			    // itemtype 1, id 2001, num 5.
			    string[] temps = box.m_strReward[i].Split('-');
			    UIGetRewards.RewardInfo te = new UIGetRewards.RewardInfo();
			    te.itemtype = System.Convert.ToByte(temps[0]);
			    te.id = System.Convert.ToUInt32(temps[1]);
			    te.num = System.Convert.ToUInt32(temps[2]);
			    infocur.Add(te);
		    }
		    UIGetRewards.ShowResult(infocur);
		}
	}

	// 更新活动状态
	internal void UpdateActivityState()
	{
		// A nonzero activity id shows the button and its effect; the red mark follows
		// ActivityManage.judgeQiLingLotteryRed().
		if (ActivityManage.m_nQiLingActivityID != 0)
		{
			m_uiPanel.SetObjectVisible("btn_activity", true);
			m_uiPanel.SetObjectVisible("effect_activity", true);
			m_uiPanel.SetObjectVisible("img_activity_red", ActivityManage.judgeQiLingLotteryRed());
		}
		else
		{
			m_uiPanel.SetObjectVisible("btn_activity", false);
			m_uiPanel.SetObjectVisible("img_activity_red", false);
			m_uiPanel.SetObjectVisible("effect_activity", false);
		}
	}
}
