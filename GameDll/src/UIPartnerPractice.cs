/*
 * Drives a partner practice panel: it shows four stats of the selected partner with their caps and
 * progress bars, lets the player pick a practice type and a repeat count, and sends practice
 * requests to the server. Practice takes two steps: OnClickPractice sends a roll request, whose
 * reply OnMessageRandomValue caches on the partner and shows as pending deltas, and OnClickChange
 * sends a confirm, whose reply OnMessagePracticeResult commits the new values and animates them.
 * Until ShowPartner sets m_strCurPartnerUUID, no request is sent. OnUpdate runs the timers these
 * handlers share: effect hiding, per-stat scale animations and the practice button's re-enable
 * delay. Every four-slot stat array uses index 0 for max HP, 1 for magic defence, 2 for attack and
 * 3 for defence.
 */
using System.Collections.Generic;
using UnityEngine;
class UIPartnerPractice : IGameUI<UIPartnerPractice>
{
    private UIPanel		m_uiPanel					= null;
    private UIImage[]	m_imageStars				= new UIImage[6];
    private UIButton[]	m_btnPracticeTypes			= new UIButton[3];
    private UIButton	m_btnPractice				= null;
    private UIText		m_txtWordPractice			= null;
    private UIButton	m_btnChange					= null;
    private UIText		m_txtWordChange				= null;
    /// <summary>
    /// Per-stat effects turned on when a confirm result arrives; OnUpdate hides each one about a
    /// second after the time stored in m_fEffectTime.
    /// </summary>
    private UIObject3D[] m_effects					= new UIObject3D[4];
    /// <summary>
    /// Per-stat markers for a pending roll. ShowRandomAddValue loads the up one for a positive
    /// delta and the down one for a negative delta, and clears both on zero.
    /// </summary>
    private UIObject3D[] m_effectUp					= new UIObject3D[4];
    private UIObject3D[] m_effectDown				= new UIObject3D[4];
    private UIText		m_txtName					= null;
    private UIText		m_txtHasItemNum				= null;
    private UIText		m_txtPracticeTimes			= null;
    private UIText[]	m_txtBaseValue				= new UIText[4];
    private UIText[]	m_txtMaxBaseValue			= new UIText[4];
    private UIText[]	m_txtAddValue				= new UIText[4];
    private UIText[]	m_txtCostItemNum			= new UIText[3];
    private UIText[]	m_txtCostMoneyNum			= new UIText[3];
    /// <summary>
    /// True for a stat whose committed value equals its computed cap. ShowRandomAddValue reads
    /// these flags, so they must be filled before it runs.
    /// </summary>
    private bool[]		m_bMaxBaseValue				= new bool[4];
    private JinDu[]     m_JinDu                     = new JinDu[4];
    private UIObject3D  m_objPartner                = null;
    private UIPanel     m_uiPanelTimes              = null;
    private UIButton[]  m_btnPracticeTimes          = new UIButton[3];
    private UIText[]    m_txtOpenVips				= new UIText[3];
    /// <summary>
    /// Repeat count sent with each roll. The selector only produces 1, 5 or 10.
    /// </summary>
    private int			m_nPracticeTimes			= 1;
    /// <summary>
    /// Count in use when the selector panel opened, so closing it without OK can put the count
    /// back.
    /// </summary>
    private int			m_nPrevPracticeTimes		= 1;
    /// <summary>
    /// Practice type, 1 to 3. The value minus one indexes the type buttons and m_nCostItemNum.
    /// </summary>
    private int			m_nCuSelPracticetype		= 1;
    private int			m_nCostMoney				= 3000;
    private int			m_nCostDiamond				= 5;
    /// <summary>
    /// Items needed per repetition for each practice type, indexed by type minus one.
    /// </summary>
    private int[]		m_nCostItemNum				= new int[3]{ 5, 4, 3 };
    /// <summary>
    /// VIP level needed for each repeat option in the selector: index 0 means 1 time, 1 means 5 and
    /// 2 means 10.
    /// </summary>
    private int[]		m_nNeedVip					= new int[3]{ 0, 4, 5 };
    /// <summary>
    /// Committed stat values after the last confirm. ScaleAttrTips counts from m_uOldAttrs up or
    /// down to these.
    /// </summary>
    private uint[]		m_uNewAttrs					= new uint[4];
    private uint[]		m_uOldAttrs					= new uint[4];
    private uint[]		m_uMaxAttrs					= new uint[4];
    private float[]     m_fEffectTime               = new float[4];
    /// <summary>
    /// Pending scale animations, one per stat tip, each counting down from 0.6 s in OnUpdate.
    /// </summary>
    private List<ChangeAttr>		m_listAttrChange	= new List<ChangeAttr>(); 
    /// <summary>
    /// True only when all four stats are at their caps. It keeps the practice button disabled and
    /// shows the max label.
    /// </summary>
    private bool		m_bMaxValue					= false;
    private bool		m_bCanPractice				= true;
    /// <summary>
    /// Original spots of the change and practice buttons, captured in OnCreate. ShowRandomAddValue
    /// moves the change button between them.
    /// </summary>
    private UIRect		m_rectBtnChange				= new UIRect();
    private UIRect      m_rectBtnPractice           = new UIRect();
    /// <summary>
    /// Time the practice button has been disabled since the last confirm result. It is reset to
    /// zero on re-enable and on each result.
    /// </summary>
    private float       m_fDelayTime                = 0.0f;
    private string		m_strCurPartnerUUID			= "";

    /// <summary>
    /// Registers the two server replies, builds the panel, and binds every control by name. It
    /// captures the initial button rectangles and progress-bar UVs that later code moves and
    /// restores.
    /// </summary>
    protected override void OnCreate()
    {
		Register(6169, OnMessageRandomValue);
		Register(6171, OnMessagePracticeResult);

        m_uiPanel					= UIManager.CreatePanel("ui/uipartnerpractice.xml");
        m_uiPanel.m_bEventInRect	= false;

        m_uiPanel.SetCallBack("btnchange",			OnClickChange);
		m_uiPanel.SetCallBack("btnpractice",		OnClickPractice);
		m_uiPanel.SetCallBack("btn_select_times",	OnClickSelectTimes);

		m_btnPractice	= m_uiPanel.GetObject("btnpractice")	as UIButton;
		m_btnChange		= m_uiPanel.GetObject("btnchange")		as UIButton;
        // Stored before any layout change so ShowRandomAddValue can always move the buttons back
        // to these coordinates.
        m_rectBtnChange.SetRect(m_btnChange.m_Rect);
        m_rectBtnPractice.SetRect(m_btnPractice.m_Rect);
		for (int i = 0; i < 3; ++i)
		{
			// Copied into a loop-local variable so each delegate captures its own type, 1 to 3,
			// rather than the shared loop counter.
			int nType					= i + 1;
			m_btnPracticeTypes[i]		= m_uiPanel.GetObject("btn_type" + i)		as UIButton;
			m_btnPracticeTypes[i].m_pCallBack = delegate(){ OnClickPracticeType(nType); };
			UIText text					= m_uiPanel.GetObject("txt_type" + i)		as UIText;
			text.SetText(StringManager.GetString("PRACTICE_TYPE" + i));
			m_txtCostItemNum[i]			= m_uiPanel.GetObject("txt_item_num" + i)	as UIText;
			m_txtCostItemNum[i].SetText("");
            m_txtCostMoneyNum[i] = m_uiPanel.GetObject("txt_money_num" + i) as UIText;
			m_txtCostMoneyNum[i].SetText("");
		}

		m_txtWordPractice = m_uiPanel.GetObject("txtpractice")		as UIText;
		m_txtWordChange   = m_uiPanel.GetObject("txtchange")		as UIText;
		m_txtName				= m_uiPanel.GetObject("txtname")			as UIText;
		m_txtHasItemNum			= m_uiPanel.GetObject("has_item_num")		as UIText;
		m_txtPracticeTimes		= m_uiPanel.GetObject("txt_select_times")	as UIText;

		m_txtPracticeTimes.SetText(string.Format(StringManager.GetString("PRACTICE_TIMES"), m_nPracticeTimes));

		for (int i = 0; i < 4; ++i)
		{
			UIText	text		= m_uiPanel.GetObject("txt_info_type" + i)	as UIText;
			string	strType;
			switch(i)
			{
			case 0:
				strType = "MAXHP";
				break;
			case 1:
				strType = "MDEF";
				break;
			case 2:
				strType = "ATK";
				break;
			case 3:
				strType = "DEF";
				break;
			default:
				strType = "MAXHP";
				break;
			}
			text.SetText(StringManager.GetString(strType));

			m_txtBaseValue[i]		= m_uiPanel.GetObject("txt_num" + i)		as UIText;
			m_txtMaxBaseValue[i]	= m_uiPanel.GetObject("txt_max_num" + i)	as UIText;
			m_txtAddValue[i]		= m_uiPanel.GetObject("txt_random_num" + i)	as UIText;
            m_effects[i]            = m_uiPanel.GetObject("effect_" + i) as UIObject3D;
            m_effectUp[i]           = m_uiPanel.GetObject("effect_state_up" + i) as UIObject3D;
            m_effectDown[i]         = m_uiPanel.GetObject("effect_state_down" + i) as UIObject3D;
            m_JinDu[i]              = new JinDu();
            m_JinDu[i]._imageJinDu  = m_uiPanel.GetObject("jinduqiu" + i) as UIImage;
            // The starting UV rectangle is the reference for every later SetValue and SetWave
            // computation, so it must be captured before either runs.
            m_JinDu[i]._rectInitUv.SetRect(m_JinDu[i]._imageJinDu.m_Render.m_rcUV);
		}

        for (int i = 0; i < 6; i++) m_imageStars[i] = (UIImage)m_uiPanel.GetObject("star" + i);
        m_objPartner = (UIObject3D)m_uiPanel.GetObject("partner3d");
        m_objPartner.m_pMoveCallBack = OnTurnParter;
        RegEvent(EventManager.EventType.RefreshCommodity, OnItemChange);
    }

    /// <summary>
    /// Puts back the UV rect captured in OnCreate for each progress bar, undoing the edits from
    /// SetValue and SetWave, then closes the message list and destroys the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        for (int i = 0; i < 4; i++)
        {
            m_JinDu[i]._imageJinDu.m_Render.m_rcUV.SetRect(m_JinDu[i]._rectInitUv);
        }
        IGameUI<UIMessageList>.Close(false);
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// Runs once per frame. It advances the progress-bar wave, hides confirm effects about a second
    /// after they were shown, steps the scale animations, and re-enables the practice button after
    /// its delay.
    /// </summary>
    internal override void OnUpdate()
    { 
        for (int nIndex = 0; nIndex < 4; nIndex++)
        {
            m_JinDu[nIndex].SetWave(Time.time);
            if (m_effects[nIndex].m_RenderInstance != null)
            {
                GameObject renderObj = m_effects[nIndex].m_RenderInstance.GetRenderObject();
                if (renderObj != null && renderObj.activeSelf && GameRoot.m_fTimeSinceGameStart - m_fEffectTime[nIndex] > 1.0f)
                {
                    renderObj.SetActive(false);
                }
            }
        }
        if (m_listAttrChange.Count > 0)
        {
            // Walks the list backwards so RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = m_listAttrChange.Count - 1; i >= 0; i--)
            {
                ChangeAttr changeAttr = m_listAttrChange[i];
                changeAttr.m_fTime -= Time.deltaTime;
                ScaleAttrTips(changeAttr.m_fTime, changeAttr.m_nIndex);
                if (changeAttr.m_fTime < 0)
                {
                    m_listAttrChange.RemoveAt(i);
                }
            }
        }
        // The button is re-enabled only when the partner can still practice and is not at every
        // cap. Otherwise the disabled state set by ShowAttrValue or ShowBaseInfo stays.
        if (!m_bMaxValue && m_bCanPractice)
        {
            if (m_btnPractice.m_nState == UIButton.ButtonState.BS_DISABLE)
            {
                m_fDelayTime += Time.deltaTime;
                // After a confirm result disables the button, it comes back about 1.1 s later,
                // since m_fDelayTime is reset to zero there.
                if (m_fDelayTime > 1.1f)
                {
                    m_btnPractice.SetState(UIButton.ButtonState.BS_NORMAL);
                    m_fDelayTime = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Animates one stat label over a tip's 0.6 s lifetime. The font scale rises to about 1.5 and
    /// falls back, while the shown number moves from the old value to the new one. At or above 0.6
    /// nothing changes. Below zero it sets the final text, scale 1 and the progress bar.
    /// </summary>
    private void ScaleAttrTips(float fTime, int nIndex)
    {
        float fScale = 1.0f;
        if (fTime < 0.6f && fTime > 0.3f)
        {
            // Rising half. For example, fTime 0.45 gives 1 + 0.15 / 0.3 * 0.5 = 1.25.
            fScale = 1.0f + (0.6f - fTime) / 0.3f * 0.5f;
        }
        else if (fTime < 0.3f && fTime > 0.0f)
        {
            // Falling half. For example, fTime 0.15 gives 1 + 0.15 / 0.3 * 0.5 = 1.25 again.
            fScale = 1.0f + fTime / 0.3f * 0.5f;
        }
        else if (fTime < 0.0f)
        {
            fScale = 1.0f;
            m_txtBaseValue[nIndex].SetFontScale(fScale);
            m_txtBaseValue[nIndex].SetText(GameCommon.changeWan(m_uNewAttrs[nIndex]));
            m_JinDu[nIndex].SetValue((float)m_uNewAttrs[nIndex] / m_uMaxAttrs[nIndex]);
        }
        if (fScale > 1.0f)
        {
            // Linear count from old to new. For example, old 100, new 160 and fTime 0.3 give 100 +
            // 0.5 * 60 = 130. The uint difference cast to int turns a drop into a negative step.
            uint curValue = (uint)(m_uOldAttrs[nIndex] + (1.0f - fTime / 0.6f) * (int)(m_uNewAttrs[nIndex] - m_uOldAttrs[nIndex]));
            m_txtBaseValue[nIndex].SetFontScale(fScale);
            m_txtBaseValue[nIndex].SetText(GameCommon.changeWan(curValue));
        }
    }

    /// <summary>
    /// Refreshes the owned count of commodity 40004 whenever the commodity event fires, showing "x
    /// 0" when the player has none.
    /// </summary>
    private void OnItemChange()
    {
        RoleItem.CommodityItem Item = RoleItem.GetPlayerCommodity(40004);
        if (Item != null) m_txtHasItemNum.SetText("x" + Item.m_uCount);
        else m_txtHasItemNum.SetText("x 0");
    }

    /// <summary>
    /// Handles a drag on the 3D model by asking the main partner UI, if open, to turn. A drag to
    /// the right calls TurnLeft. Open tips and pending scale animations are dropped so they do not
    /// play over the next partner.
    /// </summary>
    private void OnTurnParter(bool bRight)
    {
        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            if (bRight) IGameUI<UIPartnerMain>.Instance(false).TurnLeft();
            else IGameUI<UIPartnerMain>.Instance(false).TurnRight();
        }
        IGameUI<UIMessageList>.Instance().StopMoveTips();
        m_listAttrChange.Clear();
    }
	//----------------------------------------------------------控件回调
	private void OnClickPracticeType(int nType)
	{
		for (int i = 0; i < 3; ++i)
		{
			if (i == nType - 1)
			{
				if (m_btnPracticeTypes[i].GetState() == UIButton.ButtonState.BS_DISABLE)
				{
					return;
				}
				m_btnPracticeTypes[i].SetState(UIButton.ButtonState.BS_DISABLE);
			}
			else
			{
				m_btnPracticeTypes[i].SetState(UIButton.ButtonState.BS_NORMAL);
			}
		}
		m_nCuSelPracticetype = nType;
	}

	/// <summary>
	/// Applies a repeat option by index, re-checking its VIP level. Index 0 becomes 1 time, 1
	/// becomes 5 and 2 becomes 10. The selection images follow the index.
	/// </summary>
	private void OnClickTimes(int nTimes)
	{
		if (m_nNeedVip[nTimes] > RoleInfo.m_uVipLevel)
		{
			PayManager.ShowChargeBox(StringManager.GetString("VIPLEVEL_BUZU"));
		}
		else
		{
			for (int i = 0; i < 3; ++i)
			{
				m_uiPanelTimes.SetObjectVisible("image_select" + i, i == nTimes);
			}
			m_nPracticeTimes = nTimes * 5 > 0 ? nTimes * 5 : 1;
		}
    }

    /// <summary>
    /// Opens the repeat selector. Options above the player's VIP level are disabled and get no
    /// callback. The highlighted option is found by m_nPracticeTimes / 5: 1 maps to 0, 5 to 1 and
    /// 10 to 2.
    /// </summary>
    private void OnClickSelectTimes()
    {
        m_uiPanelTimes = UIManager.CreatePanel("ui/uipartnerpracticetimes.xml");
        m_nPrevPracticeTimes = m_nPracticeTimes;
        m_uiPanelTimes.SetCallBack("btn_ok", OnClickSeletTimesOK);
        m_uiPanelTimes.SetCallBack("btn_close", OnCloseSeletTimes);
        for (int i = 0; i < 3; ++i)
        {
            bool bOpen = !(m_nNeedVip[i] > RoleInfo.m_uVipLevel);
            int nTimes = i;
            m_btnPracticeTimes[i] = m_uiPanelTimes.GetObject("btn_time" + i) as UIButton;
            // nTimes is a per-iteration copy, so each lambda keeps its own option index.
            if (bOpen) m_btnPracticeTimes[i].m_pCallBack = ()=> { OnClickTimes(nTimes); };
            else m_btnPracticeTimes[i].SetState(UIButton.ButtonState.BS_DISABLE);
            m_uiPanelTimes.SetObjectVisible("image_select" + i, m_nPracticeTimes / 5 == i);
            m_uiPanelTimes.SetObjectVisible("image_vipkaiqi" + i, !bOpen);
        }
    }
    private void OnCloseSeletTimes()
    {
        m_nPracticeTimes = m_nPrevPracticeTimes;
        m_uiPanelTimes.Destroy();
    }
    private void OnClickSeletTimesOK()
    {
        m_uiPanelTimes.Destroy();
        m_txtPracticeTimes.SetText(string.Format(StringManager.GetString("PRACTICE_TIMES"), m_nPracticeTimes));
        // Cost labels are refreshed only on OK. Closing the panel instead puts back the count
        // that was in use when it opened.
        SetCostNum(m_nPracticeTimes);
	}

	/// <summary>
	/// Sends the confirm for the current partner's pending roll. Its reply is handled by
	/// OnMessagePracticeResult. It also advances the tutorial if that step is active.
	/// </summary>
	private void OnClickChange()
	{
		if (m_strCurPartnerUUID == "")
		{
			return;
		}
		CS_PartnerPeiyangMakesure	sMsg = new CS_PartnerPeiyangMakesure();
		sMsg.uuid = m_strCurPartnerUUID;
		Network.Send(sMsg);
        if (GuideManager.IsCurrentGuide("xiulian05"))
        {
            GuideManager.CompleteGuide(42);
            GuideManager.StartGuideList(0);
        }
	}

	private void OnClickPractice()
	{
        // The tutorial check runs before the partner and cost checks, so it advances even when no
        // roll is sent.
        if (GuideManager.IsCurrentGuide("xiulian04"))
        {
             GuideManager.StartGuide("xiulian05");
        }
        if (m_strCurPartnerUUID == "")
        {
			return;
		}

		if(!CheckCondition())
        {
            return;
        }
        // The roll request carries the partner, the repeat count and the type. Its reply is
        // handled by OnMessageRandomValue.
        CS_PartnerPeiyangRandom sMsg = new CS_PartnerPeiyangRandom();
		sMsg.uuid		= m_strCurPartnerUUID;
		sMsg.pytimes	= (uint)m_nPracticeTimes;
		sMsg.pytype		= (byte)m_nCuSelPracticetype;
		Network.Send(sMsg);
	}

	/// <summary>
	/// Checks the player's stock against the cost scaled by the repeat count. Every type needs
	/// items; type 2 also needs money and type 3 diamonds. For example, type 3 at 10 times needs 30
	/// items and 50 diamonds. On the first shortage it shows a two-second tip and returns false.
	/// </summary>
	private bool CheckCondition()
	{
		RoleItem.CommodityItem itemCommodity = RoleItem.GetPlayerCommodity(40004);
		if (itemCommodity == null || itemCommodity.m_uCount < m_nPracticeTimes * m_nCostItemNum[m_nCuSelPracticetype - 1])
        {
            // Only an item shortage also opens the window showing where to get the item.
            ItemCommodity.Config config = ItemCommodity.GetCommodity(40004);
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(config);
            string strMsg =  string.Format(StringManager.GetString("PRACTICE_LIMIT"),
			                               GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
            TipsManage.ShowTips(strMsg,2.0f,false);
            return false;
		}

        if (m_nCuSelPracticetype == 2 && RoleInfo.m_uMoney < m_nCostMoney * m_nPracticeTimes)
        {
            string strMsg = string.Format(StringManager.GetString("PRACTICE_LIMIT"),
			                              GameCommon.GetQualityColor(StringManager.GetString("NEW_MONEY"), 5));
            TipsManage.ShowTips(strMsg, 2.0f, false);
			return false;
		}
		
		if (m_nCuSelPracticetype == 3 && RoleInfo.m_uDiamond < m_nCostDiamond * m_nPracticeTimes)
		{
            string strMsg = string.Format(StringManager.GetString("PRACTICE_LIMIT"),
			                              GameCommon.GetQualityColor(StringManager.GetString("DIAMOND"), 5));
            TipsManage.ShowTips(strMsg, 2.0f, false);
			return false;
		}
        return true;
	}

	//----------------------------------------------协议
    private void OnMessageRandomValue(GaldevioPacket p)
	{
		SC_PartnerPeiyangRandom sMsg = new SC_PartnerPeiyangRandom(p);
		if (sMsg.uuid == m_strCurPartnerUUID)
		{
			RolePartner.PartnerItem	pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
			if (pData != null)
			{
				// Casting to sbyte keeps only the range -128 to 127 for each cached delta.
				pData.cacheAddatk		= (sbyte)sMsg.atk;
				pData.cacheAddhp		= (sbyte)sMsg.hp;
				pData.cacheAddmagicdef	= (sbyte)sMsg.mdef;
				pData.cacheAddphydef	= (sbyte)sMsg.def;
			}
			ShowRandomAddValue(sMsg.hp, sMsg.mdef, sMsg.atk, sMsg.def);
		}
	}

    /// <summary>
    /// Handles a confirm reply for the current partner. It saves the old values, writes the new
    /// ones, clears the cached roll, recomputes caps, fires change tips and effects, and disables
    /// the practice button until OnUpdate's delay ends.
    /// </summary>
    private void OnMessagePracticeResult(GaldevioPacket p)
	{
        SC_PartnerPeiyangMakesure sMsg = new SC_PartnerPeiyangMakesure(p);
		if (sMsg.uuid == m_strCurPartnerUUID)
		{
			RolePartner.PartnerItem	pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
			if (pData != null)
			{
				// Saved before the overwrite below. These old values are the starting point of
				// each tip and scale animation.
				m_uOldAttrs[0] = pData.addhp;
				m_uOldAttrs[1] = pData.addmagicdef;
				m_uOldAttrs[2] = pData.addatk;
				m_uOldAttrs[3] = pData.addphydef;
				pData.addatk		= (uint)sMsg.addatk;
				pData.addhp			= (uint)sMsg.addhp;
				pData.addmagicdef	= (uint)sMsg.addmdef;
				pData.addphydef		= (uint)sMsg.adddef;
				pData.cacheAddatk	= 0;
				pData.cacheAddhp	= 0;
				pData.cacheAddmagicdef = 0;
				pData.cacheAddphydef = 0;
                RoleItem.CommodityItem Item = RoleItem.GetPlayerCommodity(40004);
                if (Item != null) m_txtHasItemNum.SetText("x" + Item.m_uCount);
                else m_txtHasItemNum.SetText("x 0");

                m_uNewAttrs[0] = pData.addhp;
				m_uNewAttrs[1] = pData.addmagicdef;
				m_uNewAttrs[2] = pData.addatk;
				m_uNewAttrs[3] = pData.addphydef;

                // Label text is not set here. It is updated later through the tip callback and
                // ScaleAttrTips.
                ShowMessageTips(m_uNewAttrs[0], m_uOldAttrs[0], 0);
                ShowMessageTips(m_uNewAttrs[1], m_uOldAttrs[1], 1);
                ShowMessageTips(m_uNewAttrs[2], m_uOldAttrs[2], 2);
                ShowMessageTips(m_uNewAttrs[3], m_uOldAttrs[3], 3);
                // Same cap formula as ShowAttrValue: growth id is growth type * 10 + 1, so growth
                // type 3 gives 31. Each cap is the stat base times the level's factor for the
                // partner's quality, treated as 1-based.
                int nGrowthId = (int)pData.m_Config.m_uGrowthType * 10 + 1;
                PartnerGrowth.GrowthParameter growthBase		= PartnerGrowth.GetPartnerGrowth(nGrowthId);
                Practice.PracticeItem practiceData  = Practice.GetPracticeByLevel((int)pData.m_nLevel);
                if (growthBase != null && practiceData != null)
                {
                    int nHp = (int)(growthBase.m_nHpBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                    m_bMaxBaseValue[0] = pData.addhp == nHp;
                    int nMDef = (int)(growthBase.m_nMDefBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                    m_bMaxBaseValue[1] = pData.addmagicdef == nMDef;
                    int nAtk = (int)(growthBase.m_nAtkBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                    m_bMaxBaseValue[2] = pData.addatk == nAtk;
                    int nDef = (int)(growthBase.m_nDefBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                    m_bMaxBaseValue[3] = pData.addphydef == nDef;

                    m_txtMaxBaseValue[0].SetText("/" + nHp);
                    m_txtMaxBaseValue[1].SetText("/" + nMDef);
                    m_txtMaxBaseValue[2].SetText("/" + nAtk);
                    m_txtMaxBaseValue[3].SetText("/" + nDef);

                    m_uMaxAttrs[0] = (uint)nHp;
                    m_uMaxAttrs[1] = (uint)nMDef;
                    m_uMaxAttrs[2] = (uint)nAtk;
                    m_uMaxAttrs[3] = (uint)nDef;
                    m_bMaxValue = m_bMaxBaseValue[0] && m_bMaxBaseValue[1] && m_bMaxBaseValue[2] && m_bMaxBaseValue[3];
                }
				
				// The cache was just zeroed, so this clears the pending deltas and puts the
				// practice button back in place of the change button.
				ShowRandomAddValue(pData.cacheAddhp, pData.cacheAddmagicdef, pData.cacheAddatk, pData.cacheAddphydef);
			}
			SetCostNum(m_nPracticeTimes);

			m_uiPanel.SetObjectVisible("txt_max_value", m_bMaxValue);
			m_btnPractice.SetState(UIButton.ButtonState.BS_DISABLE);
            m_fDelayTime = 0.0f;
            for (int i = 0; i < 4; i++)
			{
                if (m_effects[i].m_RenderInstance != null)
                {
                    GameObject renderObj = m_effects[i].m_RenderInstance.GetRenderObject();
                    if (renderObj != null)
                    {
                        renderObj.SetActive(true);
                    }
                }
                else
                {
                    m_effects[i].LoadUIEffect((uint)(121 + i));
                }
                // Start time for OnUpdate's one-second hiding of this effect.
                m_fEffectTime[i] = GameRoot.m_fTimeSinceGameStart;
            }
		}
    }

    /// <summary>
    /// Shows the first starlevel star images and hides the rest. Slots that were not found are
    /// skipped.
    /// </summary>
    private void ShowStars(int starlevel)
    {
        for (int i = 0; i < 6; i++)
        {
            if (m_imageStars[i] != null)
            {
                if (i < starlevel) m_imageStars[i].SetVisible(true);
                else m_imageStars[i].SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Entry point used to choose which partner the panel shows.
    /// </summary>
    internal void ShowPartner(string uuid)
    {
        ShowBaseInfo(uuid);
    }

    /// <summary>
    /// Loads the 3D view for a partner and skips the load when it is already the current one. For
    /// that reason ShowBaseInfo calls this before it updates m_strCurPartnerUUID. Three specific
    /// config IDs load a UI effect with Y alignment 1; every other partner loads its model with
    /// alignment 2.
    /// </summary>
    private void ShowPartnerModel(RolePartner.PartnerItem pData)
    {
        if (pData.uuid == m_strCurPartnerUUID)
        {
            return;
        }
        if (pData.m_Config.m_uID == 24511)
        {
            m_objPartner.LoadUIEffect(85);
            m_objPartner.m_nAlignY = 1;
        }
        else if (pData.m_Config.m_uID == 24521)
        {
            m_objPartner.LoadUIEffect(86);
            m_objPartner.m_nAlignY = 1;
        }
        else if (pData.m_Config.m_uID == 24531)
        {
            m_objPartner.LoadUIEffect(87);
            m_objPartner.m_nAlignY = 1;
        }
        else
        {
            m_objPartner.Load(pData.m_Config.m_uModelID);
            m_objPartner.m_nAlignY = 2;
        }
        m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pData.tplevel, pData.m_Config.m_uID));
    }

    /// <summary>
    /// Fills the panel for a partner. An empty uuid does nothing. An unknown uuid still refreshes
    /// counts and stats, but for the previous partner.
    /// </summary>
    private void ShowBaseInfo(string uuid)
    {
        if (uuid != "")
        {
            RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(uuid);
            if (pData != null)
            {
                // The partner's config decides whether practice is open. When it is not, both
                // buttons are disabled.
                m_bCanPractice  = pData.m_Config.m_nOpenUse[3] == 1;
                m_btnPractice.SetState(m_bCanPractice ? UIButton.ButtonState.BS_NORMAL : UIButton.ButtonState.BS_DISABLE);
                m_btnChange.SetState(m_bCanPractice ? UIButton.ButtonState.BS_NORMAL : UIButton.ButtonState.BS_DISABLE);
                m_txtName.SetText(GameCommon.GetQualityColor(pData.GetName(), pData.m_Config.m_uQuality));
                ShowStars((int)pData.m_Config.m_uQuality);
                ShowPartnerModel(pData);
                // Set only after ShowPartnerModel, and before ShowAttrValue, which looks up the
                // partner through this field.
                m_strCurPartnerUUID = uuid;
            }

            RoleItem.CommodityItem Item = RoleItem.GetPlayerCommodity(40004);
            if (Item != null) m_txtHasItemNum.SetText("x" + Item.m_uCount);
            else m_txtHasItemNum.SetText("x 0");

            ShowAttrValue();
            if (pData != null)
            {
                ShowRandomAddValue(pData.cacheAddhp, pData.cacheAddmagicdef, pData.cacheAddatk, pData.cacheAddphydef);
            }
            SetCostNum(m_nPracticeTimes);
            // Re-applies the stored type. If its button is already disabled this returns early, so
            // on later calls it changes nothing.
            OnClickPracticeType(m_nCuSelPracticetype);
        }
    }

    /// <summary>
    /// Recomputes the four caps, max flags, labels and progress fractions from the partner's
    /// committed values. For example, addhp 300 against a cap of 1200 sets the bar to 0.25. It then
    /// sets the practice button and max label from m_bMaxValue and m_bCanPractice.
    /// </summary>
    private void ShowAttrValue()
	{
		RolePartner.PartnerItem	pData = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
		if (pData != null)
		{
			int nGrowthId = (int)pData.m_Config.m_uGrowthType * 10 + 1;
			PartnerGrowth.GrowthParameter growthBase	= PartnerGrowth.GetPartnerGrowth(nGrowthId);
			Practice.PracticeItem practiceData			= Practice.GetPracticeByLevel((int)pData.m_nLevel);
			if (growthBase != null && practiceData != null)
			{
				int nHp = (int)(growthBase.m_nHpBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                m_bMaxBaseValue[0] = pData.addhp == nHp;
				int nMDef = (int)(growthBase.m_nMDefBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                m_bMaxBaseValue[1] = pData.addmagicdef == nMDef;
				int nAtk = (int)(growthBase.m_nAtkBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                m_bMaxBaseValue[2] = pData.addatk == nAtk;
				int nDef = (int)(growthBase.m_nDefBase * practiceData.m_fBase[pData.m_Config.m_uQuality - 1]);
                m_bMaxBaseValue[3] = pData.addphydef == nDef;

				m_txtBaseValue[0].SetText(pData.addhp.ToString());
				m_txtBaseValue[1].SetText(pData.addmagicdef.ToString());
				m_txtBaseValue[2].SetText(pData.addatk.ToString());
				m_txtBaseValue[3].SetText(pData.addphydef.ToString());

				m_txtMaxBaseValue[0].SetText("/" + nHp);
				m_txtMaxBaseValue[1].SetText("/" + nMDef);
				m_txtMaxBaseValue[2].SetText("/" + nAtk);
				m_txtMaxBaseValue[3].SetText("/" + nDef);

				m_uMaxAttrs[0] = (uint)nHp;
				m_uMaxAttrs[1] = (uint)nMDef;
				m_uMaxAttrs[2] = (uint)nAtk;
				m_uMaxAttrs[3] = (uint)nDef;

				m_JinDu[0].SetValue((float)pData.addhp / nHp);
				m_JinDu[1].SetValue((float)pData.addmagicdef / nMDef);
				m_JinDu[2].SetValue((float)pData.addatk / nAtk);
				m_JinDu[3].SetValue((float)pData.addphydef / nDef);

                m_bMaxValue = m_bMaxBaseValue[0] && m_bMaxBaseValue[1] && m_bMaxBaseValue[2] && m_bMaxBaseValue[3];
			}
		}
		m_btnPractice.SetState(m_bMaxValue || !m_bCanPractice ? UIButton.ButtonState.BS_DISABLE : UIButton.ButtonState.BS_NORMAL);
		m_uiPanel.SetObjectVisible("txt_max_value", m_bMaxValue);
	}
    /// <summary>
    /// Shows pending roll deltas. Positive values get a colour prefix and a plus sign, zero shows
    /// "+0", and negatives get another prefix. The max text is appended for capped stats. It also
    /// loads the up and down markers and chooses which buttons show.
    /// </summary>
    private void ShowRandomAddValue(int nHp, int nMDef, int nAtk, int nDef)
	{
		string	strValue;
		strValue = nHp > 0 ? "#c66cd00" + "+" + nHp : nHp == 0 ? "+0" : "#cff0000" + nHp;
		strValue = m_bMaxBaseValue[0] ? strValue + "\n" + StringManager.GetString("SHOP_FREE_MAX") : strValue;
		m_txtAddValue[0].SetText(strValue);
		strValue = nMDef > 0 ? "#c66cd00" + "+" + nMDef : nMDef == 0 ? "+0" : "#cff0000" + nMDef;
        strValue = m_bMaxBaseValue[1] ? strValue + "\n" + StringManager.GetString("SHOP_FREE_MAX") : strValue;
		m_txtAddValue[1].SetText(strValue);
		strValue = nAtk > 0 ? "#c66cd00" + "+" + nAtk : nAtk == 0 ? "+0" : "#cff0000" + nAtk;
		strValue = m_bMaxBaseValue[2] ? strValue + "\n" + StringManager.GetString("SHOP_FREE_MAX") : strValue;
		m_txtAddValue[2].SetText(strValue);
		strValue = nDef > 0 ? "#c66cd00" + "+" + nDef : nDef == 0 ? "+0" : "#cff0000" + nDef;
		strValue = m_bMaxBaseValue[3] ? strValue + "\n" + StringManager.GetString("SHOP_FREE_MAX") : strValue;
		m_txtAddValue[3].SetText(strValue);

		if (nHp == 0)
		{
            m_effectUp[0].Destroy();
            m_effectDown[0].Destroy();
		}
		else if (nHp > 0)
		{
            m_effectUp[0].LoadUIEffect(120);
            m_effectDown[0].Destroy();
		}
		else
		{
            m_effectUp[0].Destroy();
            m_effectDown[0].LoadUIEffect(128);
		}
		
		if (nMDef == 0)
		{
            m_effectUp[1].Destroy();
            m_effectDown[1].Destroy();
		}
		else if (nMDef > 0)
		{
            m_effectUp[1].LoadUIEffect(120);
            m_effectDown[1].Destroy();
		}
		else
		{
            m_effectUp[1].Destroy();
            m_effectDown[1].LoadUIEffect(128);
		}
		
		if (nAtk == 0)
		{
            m_effectUp[2].Destroy();
            m_effectDown[2].Destroy();
		}
		else if (nAtk > 0)
		{
            m_effectUp[2].LoadUIEffect(120);
            m_effectDown[2].Destroy();
		}
		else
		{
            m_effectUp[2].Destroy();
            m_effectDown[2].LoadUIEffect(128);
		}
		
		if (nDef == 0)
		{
            m_effectUp[3].Destroy();
            m_effectDown[3].Destroy();
		}
		else if (nDef > 0)
		{
            m_effectUp[3].LoadUIEffect(120);
            m_effectDown[3].Destroy();
		}
		else
		{
            m_effectUp[3].Destroy();
            m_effectDown[3].LoadUIEffect(128);
		}

		// A roll with no drops and some gain hides the practice button and moves the change button
		// into its place. Any other roll restores both to their original spots.
		if (nHp >= 0 && nMDef >= 0 && nAtk >= 0 && nDef >= 0 && (nHp + nMDef + nAtk + nDef) != 0)
		{
            m_txtWordPractice.SetVisible(false);
            m_btnPractice.SetVisible(false);
            m_btnChange.SetPosition(m_rectBtnPractice.m_fLeft, m_rectBtnPractice.m_fTop);
            m_txtWordChange.SetPosition(m_rectBtnPractice.m_fLeft, m_rectBtnPractice.m_fTop);
		}
		else
		{
            m_txtWordPractice.SetVisible(true);
            m_btnPractice.SetVisible(true);
            m_btnChange.SetPosition(m_rectBtnChange.m_fLeft, m_rectBtnChange.m_fTop);
            m_txtWordChange.SetPosition(m_rectBtnChange.m_fLeft, m_rectBtnChange.m_fTop);
        }
        m_txtWordChange.SetVisible(false);
        m_btnChange.SetVisible(false);
        // The change button shows only when at least one delta is positive. A mixed roll therefore
        // shows both buttons, and an all-negative or all-zero roll shows only practice.
        if (nHp > 0 || nMDef > 0 || nAtk > 0 || nDef > 0)
		{
            m_txtWordChange.SetVisible(true);
            m_btnChange.SetVisible(true);
		}
	}

	/// <summary>
	/// Writes per-type cost labels for the given repeat count. For example, 5 times shows items
	/// x25, x20 and x15, money x15000 for type 2, and diamonds x25 for type 3. Type 1 shows no
	/// money cost.
	/// </summary>
	private void SetCostNum(int nPracticTimes)
	{
		m_txtCostItemNum[0].SetText("x" + (m_nCostItemNum[0] * nPracticTimes));
		m_txtCostItemNum[1].SetText("x" + (m_nCostItemNum[1] * nPracticTimes));
		m_txtCostItemNum[2].SetText("x" + (m_nCostItemNum[2] * nPracticTimes));

        m_txtCostMoneyNum[0].SetText("");
        m_txtCostMoneyNum[1].SetText("x" + m_nCostMoney * nPracticTimes);
        m_txtCostMoneyNum[2].SetText("x" + m_nCostDiamond * nPracticTimes);
    }

    /// <summary>
    /// Sends one floating tip for a stat to the message list, anchored at that stat's value label.
    /// The callback queues a scale animation for the row. When the value did not change, the name
    /// list is empty while the position and callback lists still hold one entry.
    /// </summary>
    private void ShowMessageTips(uint uCurValue, uint uPreVAlue, uint uType)
    {
        string  strEnd = "";
        string  strStart = "";
        string  strType = "";
        List<string> NameList = new List<string>();
        List<Vector2> PosList = new List<Vector2>();
        List<UIManager.UICallBackDelegate> CallList = new List<UIManager.UICallBackDelegate>();
        
        int nIndex = (int)uType;
        PosList.Add(GameCommon.GetTextPos(m_txtBaseValue[uType]));
        CallList.Add(()=> { AddChangeTips(nIndex); });
        switch (uType)
        {
            case 0:
                    strType = StringManager.GetString("MAXHP");
                break;
            case 1:
                    strType = StringManager.GetString("MDEF");
                break;
            case 2:
                    strType = StringManager.GetString("ATK");
                break;
            case 3:
                    strType = StringManager.GetString("DEF");
                break;
        }
        // uint difference cast to int gives the signed change: 100 to 90 gives -10.
        int nValue = (int)(uCurValue - uPreVAlue);
        if (nValue != 0)
        {
            strStart = nValue > 0 ? "#c66cd00" : "#cff0000";
            strEnd = nValue > 0 ? "+":"";
            // Produces the colour prefix, the stat name, a plus sign for gains, then the change,
            // for example a prefix, the name, "+" and 12.
            NameList.Add(string.Format("{0}"+ strType + "{1}" + nValue, strStart, strEnd));
        }
        IGameUI<UIMessageList>.Instance().ShowList(NameList, PosList, CallList);
    }

    /// <summary>
    /// Queues a 0.6 s animation for one stat row, which OnUpdate steps through ScaleAttrTips.
    /// </summary>
    private void AddChangeTips(int nIndex)
    {
        ChangeAttr attr = new ChangeAttr();
        attr.m_nIndex = nIndex;
        attr.m_fTime = 0.6f;
        m_listAttrChange.Add(attr);
    }
    class ChangeAttr
    {
        internal float m_fTime;
        internal int m_nIndex;
    }
    /// <summary>
    /// Progress bar drawn by moving the UV window of an image. The vertical offset shows the fill
    /// and a horizontal slide makes a wave. Both are computed from the UV rectangle captured in
    /// OnCreate.
    /// </summary>
    class JinDu
    {
        internal UIImage _imageJinDu;
        internal UIRect _rectInitUv = new UIRect();
        internal float _fValue = 0.0f;
        /// <summary>
        /// Shifts the UV window up by the unfilled part of its height while keeping the height. For
        /// example, an initial top of 0.5, a height of 0.5 and a value of 0.25 give a top of 0.125
        /// and a bottom of 0.625. A value of 1 restores the initial top.
        /// </summary>
        internal void SetValue(float fValue)
        {
            if (_imageJinDu != null)
            {
                _fValue = fValue;
                _imageJinDu.m_Render.m_rcUV.m_fTop = _rectInitUv.m_fTop - _rectInitUv.GetHeight() * (1.0f - _fValue);
                _imageJinDu.m_Render.m_rcUV.m_fBottom = _imageJinDu.m_Render.m_rcUV.m_fTop + _rectInitUv.GetHeight();
                UIMeshBuilder.AddBuildMesh(_imageJinDu.m_pOwner);
            }
        }

        /// <summary>
        /// Slides a window one third of the initial width across the remaining two thirds, looping
        /// every range * 20 seconds. For example, a width of 0.9 from left 0 gives an offset of 0.3
        /// at 6 s, wrapping to 0 at 12 s.
        /// </summary>
        internal void SetWave(float fTime)
        {
            if (_imageJinDu != null)
            {
                float fWave = Mathf.Repeat(fTime / 20.0f, _rectInitUv.m_fRight - _rectInitUv.GetWidth() / 3 - _rectInitUv.m_fLeft);
                _imageJinDu.m_Render.m_rcUV.m_fLeft = _rectInitUv.m_fLeft + fWave;
                _imageJinDu.m_Render.m_rcUV.m_fRight = _imageJinDu.m_Render.m_rcUV.m_fLeft + _rectInitUv.GetWidth() / 3;
                UIMeshBuilder.AddBuildMesh(_imageJinDu.m_pOwner);
            }
        }
    }
}
