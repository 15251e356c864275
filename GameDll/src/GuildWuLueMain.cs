/*
 * Drives the guild boss panel: it builds the panel and a clickable boss model, then shows boss HP,
 * a countdown and the attack-boost purchase state from server data. OnUpdate counts down against
 * server time and sends a CS_WenWuBoss_Update request about every 5 seconds. The server replies
 * arrive in OnBossDataUpdate and OnBuyAtkBack, which patch the shared m_curBossData and redraw it
 * through ShowUIInfo. ShowUIInfo must have stored a non-null message before those handlers or
 * OnClickGuwu run, because they read m_curBossData without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 文韬武略 BOSS；
/// </summary>
internal class GuildWuLueMain : IGameUI<GuildWuLueMain>
{
	private UIPanel m_uiPanel = null;
	private UIObject3D m_bossModel = null;
	private UIProgress m_hpPro = null;
	private UIText m_hpText = null;
	private UIText m_timeText = null;
	private UIText m_zsNum = null;
	private UIImage m_zsImg = null;
	private UIText m_gwNum = null;
	private UIText m_singleAdd = null;
	private UIText m_totalAdd = null;
	private UIButton m_guwuBtn = null;
	/// <summary>
	/// Seconds left before the next boss-info request; OnUpdate lowers it by frame time and resets
	/// it to 5.
	/// </summary>
	private float m_updateBossTime = 5f;
	internal SC_WenWuBossSendData m_curBossData;
	
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_wulue.xml");
		m_bossModel = (UIObject3D)m_uiPanel.GetObject("bossmodel", UIObject.UIObjectType.Object3D);
		m_hpPro = (UIProgress)m_uiPanel.GetObject("hp_pro", UIObject.UIObjectType.Progress);
		m_bossModel.Load(50009, false);
		m_hpText = (UIText)m_uiPanel.GetObject("hp_text", UIObject.UIObjectType.Text);
		m_timeText = (UIText)m_uiPanel.GetObject("time_text", UIObject.UIObjectType.Text);
		
		m_zsNum = (UIText)m_uiPanel.GetObject("zuanshi_num", UIObject.UIObjectType.Text);
		m_zsImg = (UIImage)m_uiPanel.GetObject("eimage", UIObject.UIObjectType.Image);
		m_gwNum = (UIText)m_uiPanel.GetObject("guwu_num", UIObject.UIObjectType.Text);
		m_singleAdd = (UIText)m_uiPanel.GetObject("single_atkadd", UIObject.UIObjectType.Text);
		m_totalAdd = (UIText)m_uiPanel.GetObject("total_addatk", UIObject.UIObjectType.Text);
		m_guwuBtn = (UIButton)m_uiPanel.GetObject("gw_btn", UIObject.UIObjectType.Button);
		
		// Clicking the boss model calls OnClickAtk, which sends the battle request.
		m_bossModel.m_pCallBack = OnClickAtk;
		
		m_bossModel.m_strInitAnimName = "daiji_zhandou";
		m_bossModel.m_strSpecialAnimName = ""; 
		m_bossModel.m_fBlendTime = 0;
		m_bossModel.m_bChangeAnim = false;
		
		m_uiPanel.SetCallBack("btnclose", OnClickClose);
		m_uiPanel.SetCallBack("helpbtn", OnClickHelp);
		m_uiPanel.SetCallBack("rankbtn", OnClickRank);
		m_uiPanel.SetCallBack("gw_btn", OnClickGuwu);
		
		m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain);
		
		List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
		types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		types.Add(UIMoneyInfoList.MoneyType.E_WENWUPAI);
		types.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
		types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// The currency bar shows these four money types and is then attached to this panel.
		IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(types, 320, 0, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}
	
	
	void OnButtonBackMain()
	{
		GameUIManager.Clear();
		GameUIManager.ShowMainUI();
	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	internal override void OnUpdate()
	{
		double dSec = RoleInfo.getServerTimeNow();
		// Remaining seconds are taken from int-truncated values, e.g. end 1000 and now 990.7 give
		// 1000 - 990 = 10.
		int count = (int)GuildManager.m_wwEndTime - (int)dSec;
		if (count < 0) {
			// After expiry only type 3 switches to GuildDatiUnOpen and closes this panel; for
			// other types the countdown label simply stops updating.
			if (GuildManager.m_wwType == 3)
			{
				IGameUI<GuildDatiUnOpen>.Instance(true,GuildHappyMain.OnCloseOther).ShowUI(1);
				IGameUI<GuildWuLueMain>.Close(false);
			}
		} else {
			//倒计时时间
			m_timeText.SetText(StringManager.GetString("GUILD_BOSSOVER") + "#C#c00ff00" + GameCommon.GetTimeStringByNum(count,0,true));
		}
		// The timer counts down each frame; once it reaches zero or below, one update request is
		// sent and the timer restarts at 5 seconds.
		if (m_updateBossTime > 0) {
			m_updateBossTime -= GameRoot.m_fTimeSinceLastFrame;
		} else {
			m_updateBossTime = 5f;
			//周期拉取boss信息
			CS_WenWuBoss_Update msg = new CS_WenWuBoss_Update();
			Network.Send(msg);
		}
	}
	
	/// <summary>
	/// Stores the message even when it is null, so a null clears m_curBossData before returning.
	/// </summary>
	internal void ShowUIInfo(SC_WenWuBossSendData msg)
	{
		m_curBossData = msg;
		if (m_curBossData == null) {
			return;
		}
		uint hpnum = m_curBossData.BossHP;
		// BossHP is read in ten-thousandths: 4567 gives a bar value of 0.4567 and the text "45%".
		float hppro = hpnum / 10000f;
		// The bar takes the unclamped value; only the percentage text uses the clamp below.
		m_hpPro.SetValue(hppro);
		// The clamp keeps a living boss off "0%" and a damaged one off "100%": 50 gives 0.005,
		// raised to 0.01 and shown as "1%"; 9995 gives 0.9995, lowered to 0.99 and shown as "99%".
		if (0 < hppro && hppro < 0.01) {
			hppro = 0.01f;
		} else if (0.99f < hppro && hppro < 1) {
			hppro = 0.99f;
		}        
		hppro = hppro * 100;
		m_hpText.SetText(System.Math.Floor((double)hppro) + "%");
		m_zsNum.SetText(m_curBossData.BuyAttrCost.ToString());
		m_gwNum.SetText(m_curBossData.BuyAttrCount + "/" + m_curBossData.BuyAttrMax);
		m_totalAdd.SetText(m_curBossData.addAttr + "%");
		m_singleAdd.SetText(m_curBossData.attrUp + "%");
		// At the purchase cap the button switches to the wtwl_guwu2 image and the cost is hidden;
		// no branch here restores them.
		if (m_curBossData.BuyAttrCount >= m_curBossData.BuyAttrMax) {
			m_guwuBtn.Load("wtwl_guwu2", "wtwl_guwu2", "wtwl_guwu2");
			m_zsNum.SetVisible(false);
			m_zsImg.SetVisible(false);
		}
	}
	
	void OnClickClose()
	{
		// When skip-back history exists, the panel closes with false and the previous screen is
		// restored. Otherwise it uses the default Close.
		if (GameUIManager.m_kipUiData.Count > 0) {
			IGameUI<GuildWuLueMain>.Close(false);
			GameUIManager.skipBackExcludeMain();
		} else {
			IGameUI<GuildWuLueMain>.Close();
		}
	}
	
	internal void OnBuyAtkBack(SC_WenWuBoss_BuyAttr msg)
	{
		// Only the purchase count, cost and total boost come from this reply; the other fields
		// keep their last values.
		m_curBossData.BuyAttrCount = msg.BuyAttrCount;
		m_curBossData.BuyAttrCost = msg.BuyAttrCost;
		m_curBossData.addAttr = msg.addAttr;
		ShowUIInfo(m_curBossData);
		TipsManage.ShowTips(StringManager.GetString("GUILD_GUWUSUCCESS"));
	}
	
	internal void OnBossDataUpdate(SC_WenWuBoss_Update msg)
	{
		m_curBossData.addAttr = msg.addAttr;
		m_curBossData.attrUp = msg.attrUp;
		m_curBossData.BossHP = msg.BossHP;
		m_curBossData.BossLevel = msg.BossLevel;
		m_curBossData.BuyAttrCost = msg.BuyAttrCost;
		m_curBossData.BuyAttrCount = msg.BuyAttrCount;
		m_curBossData.BuyAttrMax = msg.BuyAttrMax;
		ShowUIInfo(m_curBossData);
	}
	
	void OnClickHelp()
	{
		IGameUI<UIHelp>.Instance().showType(HELP_TYPE.WENTAOWULUE);
	}
	
	void OnClickRank()
	{
		GuildManager.OpenRankUI();
	}
	
	void OnClickGuwu()
	{
		// Diamonds are checked before the count, so a player short of diamonds sees the charge box
		// even at the cap.
		if (RoleInfo.m_uDiamond < m_curBossData.BuyAttrCost) {
			PayManager.ShowChargeBox();
			return;
		}
		if (m_curBossData.BuyAttrCount >= m_curBossData.BuyAttrMax) {
			TipsManage.ShowTips(StringManager.GetString("GUWUNUM_MAXTIP"));
			return;
		}
		CS_WenWuBoss_BuyAttr msg = new CS_WenWuBoss_BuyAttr();
		Network.Send(msg);
	}
	
	void OnClickAtk()
	{
		// The attack is refused unless the player holds at least one of item 40172.
		if (RoleItem.GetPlayerCommodityCount(40172) == 0) {
			TipsManage.ShowTips(StringManager.GetString("WENWUPAI_NOTENOUGH"));
			return;
		}
		CS_WenWuBoss_Battle msg = new CS_WenWuBoss_Battle();
		Network.Send(msg);
	}
}
