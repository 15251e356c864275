
/// <summary>
/// Drives the bottom bar of the battle screen: a speed button, an auto-battle toggle, a skip
/// button, chat and bullet-chat buttons, and three slots with a shared power bar. OnCreate loads
/// the panel and sets what each control shows from the battle type, open limits and saved user
/// data. It also binds each slot's widgets by name suffix. OnUpdate runs every frame: it starts
/// guide lists for certain battle states, refreshes every slot through UpdateQL and redraws the
/// power bar when AIManager.m_nLLLeft changes. Clicks on a slot write a 1-based slot number to
/// AIManager.m_nQLRequestLeft, and UpdateQL reads it back to show that slot as Using.
/// </summary>
internal class BattleBottom : IGameUI<BattleBottom>
{
	/// <summary>
	/// Speed multipliers indexed by m_nSpeedIndex; index 0 uses icon "zhandou_x1", index 2 uses
	/// "zhandou_x3", and the chosen value goes to BattleAction.SetSpeed.
	/// </summary>
	internal static float[] BattleSpeed = new float[]
	{
		1f,
		1.5f,
		1.8f
	};

	private UIPanel m_uiPanel = null;

	private UIButton m_btnSpeed = null;

	private UIButton m_btnAuto = null;

	private UIImage m_chatRed = null;

	/// <summary>
	/// Index i matches AIManager.m_QLObject[i] and the widget names ending in i; every entry is
	/// created in OnCreate before any UpdateQL call.
	/// </summary>
	private BattleBottom.QLData[] m_QL = new BattleBottom.QLData[3];

	private UIProgress m_QiLingPower = null;

	private UIText m_TextProgress = null;

	private UIText[] m_TextQLCost = new UIText[3];

	/// <summary>
	/// Last power value drawn; it starts at 0 to match the initial "0/100", so OnUpdate redraws
	/// only when AIManager.m_nLLLeft differs.
	/// </summary>
	private int m_nCurLL = 0;

	/// <summary>
	/// Cycles through 0..BattleSpeed.Length-1 and is not clamped to the max level in OnButtonSpeed;
	/// only the applied value is clamped.
	/// </summary>
	private int m_nSpeedIndex;

	protected override void OnCreate()
	{
        this.m_uiPanel = UIManager.CreatePanel("ui/battle_bottom.xml");
        this.m_uiPanel.m_bEventInRect = false;
        // The saved speed can be above the current max level, so it is lowered both here and in
        // user data, but not written to disk.
        this.m_nSpeedIndex = ConfigManager.m_UserData.m_nBattleSpeed;
        int maxSpeedLevel = BattleAction.GetMaxSpeedLevel();
        if (this.m_nSpeedIndex > maxSpeedLevel)
        {
            ConfigManager.m_UserData.m_nBattleSpeed = maxSpeedLevel;
            this.m_nSpeedIndex = maxSpeedLevel;
        }
        // Restored from user data; forced off below when the battle disallows auto.
        AIManager.m_bAutoTeamSkill = ConfigManager.m_UserData.m_bBattleAuto;
        string strIcon = "zhandou_x" + (this.m_nSpeedIndex + 1);
        this.m_btnSpeed = (this.m_uiPanel.SetCallBack("sudu", new UIManager.UICallBackDelegate(this.OnButtonSpeed), UIObject.UIObjectType.TypeMax, null) as UIButton);
        // All three render states get the same config, so the button looks the same in each state.
        this.m_btnSpeed.m_pRender[0] = UIManager.GetRenderConfig(strIcon);
        this.m_btnSpeed.m_pRender[1] = UIManager.GetRenderConfig(strIcon);
        this.m_btnSpeed.m_pRender[2] = UIManager.GetRenderConfig(strIcon);
        // "nb_button_tiao" marks auto on, "nb_button_tiao1" auto off, the same rule as in
        // OnButtonAuto.
        strIcon = ((!AIManager.m_bAutoTeamSkill) ? "nb_button_tiao1" : "nb_button_tiao");
        this.m_btnAuto = (this.m_uiPanel.SetCallBack("zidong", new UIManager.UICallBackDelegate(this.OnButtonAuto), UIObject.UIObjectType.TypeMax, null) as UIButton);
        this.m_btnAuto.m_pRender[0] = UIManager.GetRenderConfig(strIcon);
        this.m_btnAuto.m_pRender[1] = UIManager.GetRenderConfig(strIcon);
        this.m_btnAuto.m_pRender[2] = UIManager.GetRenderConfig(strIcon);
        UIButton skipButton = this.m_uiPanel.SetCallBack("tiaoguo", new UIManager.UICallBackDelegate(this.OnButtonSkip), UIObject.UIObjectType.TypeMax, null) as UIButton;
        // The lock overlay is hidden unless auto is disabled in one of the three battle types
        // checked below.
        this.m_uiPanel.SetObjectVisible("zidong_suo",false);
        if (!BattleManager.m_bAutoEnable)
        {
            // In these types the button stays visible with a lock and the "on" icon, and
            // OnButtonAuto answers clicks with a tip; in other types it is hidden. Either way auto
            // is turned off without saving.
            if (BattleManager.m_BattleType == BattleManager.EBattleType.Arena || BattleManager.m_BattleType == BattleManager.EBattleType.MonsterUprising|| BattleManager.m_BattleType == BattleManager.EBattleType.FriendFight)
            {
                this.m_uiPanel.SetObjectVisible("zidong_suo", true);
                this.m_btnAuto.m_pRender[0] = UIManager.GetRenderConfig("nb_button_tiao");
                this.m_btnAuto.m_pRender[1] = UIManager.GetRenderConfig("nb_button_tiao");
                this.m_btnAuto.m_pRender[2] = UIManager.GetRenderConfig("nb_button_tiao");
            }
            else
                this.m_btnAuto.SetVisible(false);
            AIManager.m_bAutoTeamSkill = false;
        }
        if (!BattleManager.m_bSkipEnable)
        {
            // For MonsterUprising the skip button stays visible, but its callback is swapped so a
            // click shows a tip instead of skipping.
            if (BattleManager.m_BattleType != BattleManager.EBattleType.MonsterUprising)
            {
                skipButton.SetVisible(false);
            }
            else
            {
                skipButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnButtonSkipTips);
            }
        }
        // A max level of 0 leaves only the 1x speed, so the button is hidden.
        if (maxSpeedLevel == 0)
        {
            this.m_btnSpeed.SetVisible(false);
        }

        var btnChat = this.m_uiPanel.SetCallBack("chat", new UIManager.UICallBackDelegate(this.OnChatClick), UIObject.UIObjectType.TypeMax, null) as UIButton;
        if (btnChat != null)
        {
            // Hidden first, then shown only in the three dungeon types when OpenLimit.GetOpen(41u)
            // is true; the same check gates the red dot in ShowChatRedVisible.
            btnChat.SetVisible(false);
            if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal ||//副本 战役
                BattleManager.m_BattleType == BattleManager.EBattleType.DupElite || //副本 精英
                BattleManager.m_BattleType == BattleManager.EBattleType.DupGeneral) //副本
            {

                btnChat.SetVisible(OpenLimit.GetOpen(41u));
            }
        }

        var btnDanMu = this.m_uiPanel.SetCallBack("danmu", new UIManager.UICallBackDelegate(this.OnDanMuClick), UIObject.UIObjectType.TypeMax, null) as UIButton;
        if (btnDanMu != null)
        {
            btnDanMu.SetVisible(false);
            if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal ||//副本 战役
                BattleManager.m_BattleType == BattleManager.EBattleType.DupElite || //副本 精英
                BattleManager.m_BattleType == BattleManager.EBattleType.DupGeneral) //副本
            {

                btnDanMu.SetVisible(OpenLimit.GetOpen(66u));
            }
        }

        // The red dot starts hidden; ShowChatRedVisible turns it on later.
        m_chatRed = this.m_uiPanel.GetObject("chated", UIObject.UIObjectType.Image) as UIImage;
        if (m_chatRed != null)
        {
            m_chatRed.SetVisible(false);
        }

       ChatManage.judgeMainRed();
        
        // Every slot starts as Disable; the loop below moves slots that have an item, or are
        // unlocked, to other states.
        int i = 0;
		while (i < this.m_QL.Length)
		{
			this.m_QL[i] = new BattleBottom.QLData();
			this.m_QL[i].m_State = BattleBottom.QLState.Disable;
			i++;
		}
		// The power bar is shown when open limit 79 is open or when any slot already holds a
		// QiLing.
		bool bQLShowEnable = OpenLimit.GetOpen(79u);
		if (!bQLShowEnable)
		{
			i = 0;
			while (i < 3)
			{
				if (AIManager.m_QLObject[i] != null && AIManager.m_QLObject[i].m_QiLing != null)
				{
					bQLShowEnable = true;
					break;
				}
				i++;
			}
		}
		i = 0;
		while (i < 3)
		{
			AIFightObject aIFightObject = AIManager.m_QLObject[i];
			BattleBottom.QLData qLData = this.m_QL[i];
			qLData.m_Button = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_",
				i
			}), UIObject.UIObjectType.Button) as UIButton);
			qLData.m_Lock = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_lock",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			qLData.m_Lock2 = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_locktip",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			qLData.m_Icon = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_icon",
				i
			}), UIObject.UIObjectType.Icon) as UIIcon);
			qLData.m_LvBG = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_lvbg",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			qLData.m_LV = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_lv",
				i
			}), UIObject.UIObjectType.Text) as UIText);
			qLData.m_Selectable = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_selectable",
				i
			}), UIObject.UIObjectType.Object3D) as UIObject3D);
			qLData.m_Using = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_using",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			qLData.m_Disable = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_disable",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			qLData.m_DaiChuJi = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_daichuji",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			qLData.m_Cover = (this.m_uiPanel.GetObject(string.Concat(new object[]
			{
				"ql_cover",
				i
			}), UIObject.UIObjectType.Image) as UIImage);
			// The icon does not take clicks itself; its click flag is turned off.
			qLData.m_Icon.m_bClickeEnable = false;
			qLData.m_Button.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickQiLing);
			// Stored 1-based so OnClickQiLing can write it straight to AIManager.m_nQLRequestLeft,
			// and OnClickQiLingTips subtracts 1 to get the array index.
			qLData.m_Button.m_UserData = 1 + i;
			// The Using, Disable and Lock images route clicks to OnClickQiLingTips, which picks a
			// tip from the slot state.
			qLData.m_Using.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickQiLingTips);
			qLData.m_Using.m_UserData = 1 + i;
			qLData.m_Disable.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickQiLingTips);
			qLData.m_Disable.m_UserData = 1 + i;
			qLData.m_Lock.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickQiLingTips);
			qLData.m_Lock.m_UserData = 1 + i;
            if (aIFightObject != null && aIFightObject.m_QiLing != null)
			{
				// None is a placeholder; the UpdateQL pass at the end of OnCreate replaces it with
				// a computed state. The level text shows the power this slot needs.
				this.m_QL[i].m_State = BattleBottom.QLState.None;
				qLData.m_Lock.SetVisible(false);
				qLData.m_Lock2.SetVisible(false);
				qLData.m_Cover.SetVisible(false);
				qLData.m_LV.SetText(aIFightObject.m_nQiLingUseablePower.ToString());
				qLData.m_Icon.Load(aIFightObject.m_QiLing.m_strIcon);
			}
                else
                {
                    qLData.m_Icon.SetVisible(false);
                    qLData.m_LvBG.SetVisible(false);
                    qLData.m_LV.SetVisible(false);
                    qLData.m_Button.SetVisible(false);
                    qLData.m_Using.SetVisible(false);
                    qLData.m_DaiChuJi.SetVisible(false);
                    qLData.m_Cover.SetVisible(false);
                    // Each slot has its own open limit: slot 0 checks 79, slot 1 checks 80, slot 2
                    // checks 81. Unlocked slots become Empty with locks hidden; locked ones stay
                    // Disable with the lock visible.
                    if (OpenLimit.GetOpen((uint)(79 + i)))
                    {
                        qLData.m_State = BattleBottom.QLState.Empty;
                        qLData.m_Lock.SetVisible(false);
                        qLData.m_Lock2.SetVisible(false);
                    }
                    else
                    {
                        // UpdateQL skips Disable slots, so this state and its lock visuals stay
                        // for the rest of the battle.
                        qLData.m_State = BattleBottom.QLState.Disable;
                        qLData.m_Disable.SetVisible(false);
                    }
                }
                i++;
		}
		this.m_TextProgress = (this.m_uiPanel.GetObject("ql_txt_jindu", UIObject.UIObjectType.Text) as UIText);
		this.m_TextProgress.SetText("0/100");
		this.m_QiLingPower = (this.m_uiPanel.GetObject("ql_power", UIObject.UIObjectType.Progress) as UIProgress);
		this.m_QiLingPower.SetValue(0f);
		i = 0;
		while (i < 3)
		{
			// First pass sets each slot's visuals before the first frame update.
			this.UpdateQL(i);
			i++;
		}
		// With no QiLing and the feature closed, the whole power bar is hidden; the slots still
		// keep their own visibility.
		if (!bQLShowEnable)
		{
			this.m_uiPanel.SetObjectVisible("ql_power",false);
			this.m_uiPanel.SetObjectVisible("ql_txt_jindu",false);
			this.m_uiPanel.SetObjectVisible("ql_nengliangzhi",false);
			this.m_uiPanel.SetObjectVisible("ql_jindubg0", false);
			this.m_uiPanel.SetObjectVisible("ql_jindubg1", false);
			this.m_uiPanel.SetObjectVisible("ql_jindubg2", false);
		}
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// Starts guide list 76 once: DupNormal with QL enabled, level 20 or higher, slot 0 not
		// NotEnough, replay waiting for the next script, attacker position above 6 and no guide
		// running. If auto is on, OnButtonAuto is called to switch it off, unless that method
		// returns early.
		if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal && BattleManager.m_bQLEnable && RoleInfo.m_uLevel >= 20u && this.m_QL.Length > 0 && this.m_QL[0] != null && this.m_QL[0].m_State != BattleBottom.QLState.NotEnough && AIManager.GetReplayState() == AIManager.EReplayState.WaitingNextScript && AIManager.m_Attacker != null && AIManager.m_Attacker.m_nPos > 6 && GuideManager.m_Guide == null && GuideManager.GuideExist(76u))
		{
			GuideManager.StartGuideList(76u, false);
			if (AIManager.m_bAutoTeamSkill)
			{
				this.OnButtonAuto();
			}
		}

        //战斗中，遇到需要引导的情况
        if (BattleManager.m_stateDefineID == 404u)
        {
            // Each listed battle state starts its guide list only while that guide still exists,
            // so it does not repeat once completed.
            if (GuideManager.GuideExist(88u))
            {
                GuideManager.StartGuideList(88u, false);
            }
        }
        else if (BattleManager.m_stateDefineID == 502u)
        {
            if (GuideManager.GuideExist(89u))
            {
                GuideManager.StartGuideList(89u, false);
            }
        }
        else if (BattleManager.m_stateDefineID == 104u)
        {
            if (GuideManager.GuideExist(92u))
            {
                GuideManager.StartGuideList(92u, false);
            }
        }
        else if (BattleManager.m_stateDefineID == 205u)
        {
            if (GuideManager.GuideExist(93u))
            {
                GuideManager.StartGuideList(93u, false);
            }
        }
        
        // Slot states depend on power, cooldown and requests that change during the battle, so
        // they are refreshed every frame.
        this.UpdateQL(0);
		this.UpdateQL(1);
		this.UpdateQL(2);
		// Power is on a scale of 100: m_nLLLeft 45 gives bar value 0.45 and text "45/100".
		if (this.m_nCurLL != AIManager.m_nLLLeft && this.m_QiLingPower != null && this.m_TextProgress != null)
		{
			this.m_nCurLL = AIManager.m_nLLLeft;
			this.m_QiLingPower.SetValue(this.m_nCurLL / 100f);
			this.m_TextProgress.SetText(this.m_nCurLL.ToString() + "/100");
		}
	}

	internal void UpdateQL(int nIndex)
	{
		BattleBottom.QLData qLData = this.m_QL[nIndex];
		// Disable slots are never updated; a slot with no QiLing ends up Empty.
		if (qLData.m_State != BattleBottom.QLState.Disable)
		{
			BattleBottom.QLState qLState = BattleBottom.QLState.Empty;
			AIFightObject aIFightObject = AIManager.m_QLObject[nIndex];
			if (aIFightObject != null && aIFightObject.m_QiLing != null)
			{
				// Idle or Using needs both enough power and no cooldown rounds left; otherwise the
				// slot is NotEnough. For example, power 30 against a cost of 40 gives NotEnough.
				if (AIManager.m_nLLLeft >= aIFightObject.m_nQiLingUseablePower && aIFightObject.m_nQLRoundLeft == 0)
				{
					if (aIFightObject.m_nQLRoundLeft == 0)
					{
						// A manual request is compared 1-based (nIndex + 1). The auto request is
						// used only when no manual request is pending, and it is compared to
						// nIndex directly. Neither counts during a replay.
						if (!AIReplayManager.m_bReplaying && AIManager.m_nQLRequestLeft == nIndex + 1)
						{
							qLState = BattleBottom.QLState.Using;
						}
						else if (!AIReplayManager.m_bReplaying && AIManager.m_bAutoTeamSkill && AIManager.m_nQLRequestLeft == 0 && AIManager.m_nQLRequestLeftAuto == nIndex)
						{
							qLState = BattleBottom.QLState.Using;
						}
						else
						{
							qLState = BattleBottom.QLState.Idle;
						}
					}
					else
					{
						qLState = BattleBottom.QLState.Idle;
					}
				}
				else
				{
					qLState = BattleBottom.QLState.NotEnough;
				}
			}
			qLData.m_State = qLState;
			// Empty has no case here, so those slots keep the visibility set in OnCreate.
			switch (qLState)
			{
			case BattleBottom.QLState.Idle:
				qLData.m_Button.SetVisible(true);
				qLData.m_Using.SetVisible(false);
				qLData.m_Disable.SetVisible(false);
				qLData.m_DaiChuJi.SetVisible(false);
				break;
			case BattleBottom.QLState.NotEnough:
				qLData.m_Button.SetVisible(false);
				qLData.m_Using.SetVisible(false);
				qLData.m_Disable.SetVisible(true);
				qLData.m_DaiChuJi.SetVisible(false);
				qLData.m_Cover.SetVisible(false);
				break;
			case BattleBottom.QLState.Using:
				qLData.m_Button.SetVisible(false);
				qLData.m_Using.SetVisible(true);
				qLData.m_Disable.SetVisible(false);
				qLData.m_DaiChuJi.SetVisible(true);
				qLData.m_Cover.SetVisible(false);
				break;
			}
			// The cover shows the cooldown as rounds left over rounds waited: 2 of 4 gives 0.5. A
			// higher target jumps at once; a lower one drains by frame time each frame, such as
			// 0.75 to 0.734 at 0.016 s, and is never allowed to drop below the target.
			if (qLState == BattleBottom.QLState.NotEnough)
			{
				if (aIFightObject.m_nQLRoundLeft > 0 && aIFightObject.m_nQLRoundWait > 0)
				{
					qLData.m_Cover.SetVisible(true);
					float num = (float)aIFightObject.m_nQLRoundLeft / aIFightObject.m_nQLRoundWait;
					if (qLData.m_Cover.m_fPercent != num)
					{
						if (qLData.m_Cover.m_fPercent < num)
						{
							qLData.m_Cover.m_fPercent = num;
						}
						else
						{
							qLData.m_Cover.m_fPercent -= GameRoot.m_fTimeSinceLastFrame;
							if (qLData.m_Cover.m_fPercent < num)
							{
								qLData.m_Cover.m_fPercent = num;
							}
						}
						// The panel mesh is rebuilt only when the cover fraction changed.
						UIMeshBuilder.AddBuildMesh(this.m_uiPanel);
					}
				}
				else
				{
					qLData.m_Cover.SetVisible(false);
				}
			}
			else
			{
				qLData.m_Cover.SetVisible(false);
			}
			// The effect is loaded only when the slot is clickable, meaning Idle or Using, and the
			// player is choosing manually outside a replay. It is loaded only if absent and
			// destroyed otherwise, so it is not reloaded every frame.
			if (qLState != BattleBottom.QLState.NotEnough && qLState != BattleBottom.QLState.Empty && !AIReplayManager.m_bReplaying && !AIManager.m_bAutoTeamSkill)
			{
				if (qLData.m_Selectable.m_RenderInstance == null)
				{
					qLData.m_Selectable.LoadUIEffect(199u, 0f);
				}
			}
			else if (qLData.m_Selectable.m_RenderInstance != null)
			{
				qLData.m_Selectable.Destroy();
			}
		}
	}

	private void OnClickQiLing()
	{
        // When QL is disabled for this battle, the click only shows a tip and no request is made.
        if (!BattleManager.m_bQLEnable)
        {
            TipsManage.ShowTips(StringManager.GetString("QL_COMPOSE_DISABLED"), 2f, false);
            return;
        }
        // Finishing the "qilingchufa" step completes guide 76, so the check below lets this click
        // through.
        if (GuideManager.IsCurrentGuide("qilingchufa"))
		{
			GuideManager.CompleteGuide(76u);
			GuideManager.StartGuideList(0u, false);
		}
		// While guide 76 still exists in DupNormal, the click is ignored so the guide controls
		// when the slot is used.
		if (GuideManager.GuideExist(76u) && BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal)
		{
			return;
		}
		int num = (int)UIManager.m_pSender.m_UserData;
		// The 1-based slot number read back in UpdateQL; OnButtonAuto resets it to 0.
		AIManager.m_nQLRequestLeft = num;
	}

	private void OnClickQiLingTips()
	{
		// UserData is 1-based, so subtracting 1 gives the m_QL index.
		int num = (int)UIManager.m_pSender.m_UserData - 1;
		BattleBottom.QLData qLData = this.m_QL[num];
		OpenLimit.LimitItem openLimit;
		switch (qLData.m_State)
		{
		case BattleBottom.QLState.NotEnough:
			TipsManage.ShowTips(StringManager.GetString("QLBATTLE_NOTENOUGH"), 2f, false);
			break;
		case BattleBottom.QLState.Empty:
			TipsManage.ShowTips(StringManager.GetString("QLBATTLE_EMPTY"), 2f, false);
			break;
		// Shows the level from the slot's open limit (79 + index); nothing is shown if that limit
		// is not found. Idle, Using and None show no tip.
		case BattleBottom.QLState.Disable:
			openLimit = OpenLimit.GetOpenLimit((uint)(79 + num));
			if (openLimit != null)
			{
				TipsManage.ShowTips(string.Format(StringManager.GetString("QLBATTLE_DISABLE"), openLimit.m_nOpenLevel.ToString()), 2f, false);
			}
			break;
		}
	}

	private void OnButtonSpeed()
	{
		// Pressing speed completes whichever speed guide is current.
		if (GuideManager.IsCurrentGuide("beishu01"))
		{
			GuideManager.CompleteGuide(36u);
			GuideManager.CloseGuide(null);
		}
		else if (GuideManager.IsCurrentGuide("3beishu01"))
		{
			GuideManager.CompleteGuide(52u);
			GuideManager.CloseGuide(null);
		}
		this.m_nSpeedIndex++;
		if (this.m_nSpeedIndex >= BattleBottom.BattleSpeed.Length)
		{
			this.m_nSpeedIndex = 0;
		}
		// Example with max level 1: index 1 becomes 2, which is clamped to 1 with a tip; the next
		// press makes 3, which wraps to 0.
		int num = this.m_nSpeedIndex;
		int maxSpeedLevel = BattleAction.GetMaxSpeedLevel();
		if (num > maxSpeedLevel)
		{
			TipsManage.ShowTips(StringManager.GetString("BATTLE_SPEED_LEVELLIMIT"), 2f, false);
			num = maxSpeedLevel;
		}
		string strIcon = "zhandou_x" + (num + 1);
		this.m_btnSpeed.m_pRender[0] = UIManager.GetRenderConfig(strIcon);
		this.m_btnSpeed.m_pRender[1] = UIManager.GetRenderConfig(strIcon);
		this.m_btnSpeed.m_pRender[2] = UIManager.GetRenderConfig(strIcon);
		BattleAction.SetSpeed(BattleBottom.BattleSpeed[num], 3.40282347E+38f);
		// The clamped value is saved, not m_nSpeedIndex, so after a restart OnCreate starts from
		// the speed actually applied.
		ConfigManager.m_UserData.m_nBattleSpeed = num;
		ConfigManager.WriteUserData();
	}

	private void OnButtonAuto()
	{
		// These three types never allow auto; the check runs even when the button is shown with a
		// lock.
		if (BattleManager.m_BattleType == BattleManager.EBattleType.Arena ||
            BattleManager.m_BattleType == BattleManager.EBattleType.MonsterUprising || BattleManager.m_BattleType == BattleManager.EBattleType.FriendFight)
		{
			TipsManage.ShowTips(StringManager.GetString("NOT_AUTO_BATTLE"), 2f, false);
			return;
		}
		if (GuideManager.IsCurrentGuide("zidongzhandou01"))
		{
			GuideManager.CloseGuide(null);
			GuideManager.CompleteGuide(35u);
			GuideManager.StartGuideList(0u, false);
		}
		// While guide 35 still exists the toggle is ignored, leaving the guide to drive it.
		if (GuideManager.GuideExist(35u))
		{
			return;
		}
		AIManager.m_bAutoTeamSkill = !AIManager.m_bAutoTeamSkill;
		// Clearing the manual request stops a slot from staying in Using after the mode changes.
		AIManager.m_nQLRequestLeft = 0;
		string strIcon = (!AIManager.m_bAutoTeamSkill) ? "nb_button_tiao1" : "nb_button_tiao";
		this.m_btnAuto.m_pRender[0] = UIManager.GetRenderConfig(strIcon);
		this.m_btnAuto.m_pRender[1] = UIManager.GetRenderConfig(strIcon);
		this.m_btnAuto.m_pRender[2] = UIManager.GetRenderConfig(strIcon);
		// Saved so OnCreate restores the choice in the next battle.
		ConfigManager.m_UserData.m_bBattleAuto = AIManager.m_bAutoTeamSkill;
		ConfigManager.WriteUserData();
	}

	private void OnButtonSkipTips()
	{
		if (BattleManager.m_BattleType == BattleManager.EBattleType.MonsterUprising)
		{
			TipsManage.ShowTips(StringManager.GetString("BATTLE_SPEED_LEVELLIMIT_YISHOU"), 2f, false);
		}
		else
		{
			TipsManage.ShowTips(StringManager.GetString("BATTLE_SPEED_LEVELLIMIT_FUBEN"), 2f, false);
		}
	}

	private void OnButtonSkip()
	{
		if (GuideManager.IsCurrentGuide("tiaoguo01"))
		{
			GuideManager.CompleteGuide(66u);
			GuideManager.CloseGuide("tiaoguo01");
			GuideManager.StartGuideList(0u, false);
		}
		// After skipping the action script, pending battle actions, damage numbers and UI effects
		// are cleared so nothing from the skipped part stays on screen.
		AIManager.SkipActionScript();
		BattleAction.Clear();
		DamageNumber.Destroy();
		UIEffectManager.Clear(true);
	}

	private void OnChatClick()
	{
		IGameUI<UINewChat>.Instance(true);
	}

	private void OnDanMuClick()
	{
		IGameUI<UIChatDanMu>.Instance(true);
	}

	internal void ShowChatRedVisible(bool visible)
	{
		// Always hidden first, then shown only when visible is true in a dungeon battle type with
		// open limit 41 open.
		m_chatRed.SetVisible(false);
		if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal ||//副本 战役
            BattleManager.m_BattleType == BattleManager.EBattleType.DupElite || //副本 精英
            BattleManager.m_BattleType == BattleManager.EBattleType.DupGeneral) //副本
        {
            if (OpenLimit.GetOpen(41u)&&visible)
			{
				m_chatRed.SetVisible(true);
			}
		}
	}

    /// <summary>
    /// None appears only between slot setup and the first UpdateQL. Disable is permanent. Empty,
    /// Idle, NotEnough and Using are recomputed every frame.
    /// </summary>
    private enum QLState : int
    {
        None = 0,
        Disable = 1,
        Empty = 2,
        Idle = 3,
        NotEnough = 4,
        Using = 5,
    }

    /// <summary>
    /// Widgets for one slot, bound in OnCreate by names suffixed with the slot index. m_Cover's
    /// m_fPercent holds the cooldown sweep that UpdateQL animates.
    /// </summary>
    private class QLData
    {
        internal BattleBottom.QLState m_State;

        internal UIButton m_Button;

        internal UIImage m_Lock;

        internal UIImage m_Lock2;

        internal UIImage m_LvBG;

        internal UIIcon m_Icon;

        internal UIObject3D m_Selectable;

        internal UIImage m_Using;

        internal UIImage m_Disable;

        internal UIText m_LV;

        internal UIImage m_DaiChuJi;

        internal UIImage m_Cover;
    }
}
