/*
 * Builds the main screen from ui/uiangerStar.xml, fills its role display from the static RoleInfo
 * fields, and routes each button to another IGameUI screen. OnCreate looks up every widget by name
 * and assigns the button callbacks. It then calls showPlayerInfo, which reads the 3D and text
 * fields that were just set. Most handlers only call Instance(true) on another screen and leave
 * this one open. OnClickClose and createOnClick also call Close(false) on this screen after
 * opening the next one. When CreatePanel returns null, the only effect is a log line, and every
 * widget field stays null.
 */
using UnityEngine;

internal class UIAngelStar : IGameUI<UIAngelStar>
{
	private UIPanel m_uiPanel = null;

	private UIButton m_closeUi = null;

	private UIButton m_help = null;

	private UIButton m_yaoQingHan = null;

	private UIButton m_paiHang = null;

	private UIButton m_shop = null;

	private UIText m_jifen_num = null;

	private UIText m_rongyuzhi_num = null;

	private UIText m_zuduijiacheng_num = null;

	private UIObject3D m_jueseDipan = null;

	private UIObject3D m_juese = null;

	private UIText m_juese_name = null;

	private UIText m_juese_vip = null;

	private UIText m_juese_rongyu = null;

	private UIText m_juese_zhanlizhi = null;

	private UIButton m_luXiang = null;

	private UIButton m_auto = null;

	private UIButton m_create = null;

	private UIText m_leftTime = null;

	private UIButton m_addTimes = null;

	protected override void OnCreate()
	{
		// The remaining lookups, the callback wiring and showPlayerInfo all sit in the else
		// branch, so they only run when this call returns a panel.
		this.m_uiPanel = UIManager.CreatePanel("ui/uiangerStar.xml");
		if (this.m_uiPanel == null)
		{
			Debug.Log("ui/uiangerStar.xml is error");
		}
		else
		{
			// Each lookup pairs an element name from the XML with the widget type it expects. If
			// GetObject returns some other UIObject subtype, the direct cast throws
			// InvalidCastException.
			this.m_closeUi = (UIButton)this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
			this.m_help = (UIButton)this.m_uiPanel.GetObject("help", UIObject.UIObjectType.Button);
			this.m_yaoQingHan = (UIButton)this.m_uiPanel.GetObject("yaoqinghan", UIObject.UIObjectType.Button);
			this.m_paiHang = (UIButton)this.m_uiPanel.GetObject("paihang", UIObject.UIObjectType.Button);
			this.m_shop = (UIButton)this.m_uiPanel.GetObject("shop", UIObject.UIObjectType.Button);
			this.m_jifen_num = (UIText)this.m_uiPanel.GetObject("jifen_num", UIObject.UIObjectType.Text);
			this.m_rongyuzhi_num = (UIText)this.m_uiPanel.GetObject("rongyuzhi_num", UIObject.UIObjectType.Text);
			this.m_zuduijiacheng_num = (UIText)this.m_uiPanel.GetObject("zuduijiacheng_num", UIObject.UIObjectType.Text);
			this.m_jueseDipan = (UIObject3D)this.m_uiPanel.GetObject("juese_dipan", UIObject.UIObjectType.Object3D);
			this.m_juese = (UIObject3D)this.m_uiPanel.GetObject("juese_object3d", UIObject.UIObjectType.Object3D);
			this.m_juese_name = (UIText)this.m_uiPanel.GetObject("juese_name", UIObject.UIObjectType.Text);
			this.m_juese_vip = (UIText)this.m_uiPanel.GetObject("juese_vip", UIObject.UIObjectType.Text);
			this.m_juese_rongyu = (UIText)this.m_uiPanel.GetObject("juese_rongyu", UIObject.UIObjectType.Text);
			this.m_juese_zhanlizhi = (UIText)this.m_uiPanel.GetObject("juese_zhanlizhi", UIObject.UIObjectType.Text);
			this.m_luXiang = (UIButton)this.m_uiPanel.GetObject("luxiang", UIObject.UIObjectType.Button);
			this.m_auto = (UIButton)this.m_uiPanel.GetObject("imageauto", UIObject.UIObjectType.Button);
			this.m_create = (UIButton)this.m_uiPanel.GetObject("imagecreat", UIObject.UIObjectType.Button);
			this.m_leftTime = (UIText)this.m_uiPanel.GetObject("lefttimes", UIObject.UIObjectType.Text);
			this.m_addTimes = (UIButton)this.m_uiPanel.GetObject("addtimes", UIObject.UIObjectType.Button);
			// Each callback is assigned straight onto the looked-up button, so a name missing from
			// the XML leaves that field null and the assignment fails.
			this.m_closeUi.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
			this.m_help.m_pCallBack = new UIManager.UICallBackDelegate(this.helpOnClick);
			this.m_yaoQingHan.m_pCallBack = new UIManager.UICallBackDelegate(this.yaoQingHanOnClick);
			this.m_paiHang.m_pCallBack = new UIManager.UICallBackDelegate(this.paiHangOnClick);
			this.m_shop.m_pCallBack = new UIManager.UICallBackDelegate(this.shop);
			this.m_luXiang.m_pCallBack = new UIManager.UICallBackDelegate(this.luXiangOnClick);
			this.m_create.m_pCallBack = new UIManager.UICallBackDelegate(this.createOnClick);
			this.m_auto.m_pCallBack = new UIManager.UICallBackDelegate(this.autoOnClick);
			this.m_addTimes.m_pCallBack = new UIManager.UICallBackDelegate(this.addTimesOnClick);
			// The back-to-main button is wired by name through SetCallBack with TypeMax and is
			// never kept in a field.
			this.m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(this.OnButtonMain), 
                UIObject.UIObjectType.TypeMax, null);
			// This call comes last because it writes into m_jueseDipan, m_juese and the juese and
			// lefttimes text fields assigned above.
			this.showPlayerInfo();
		}
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	private void OnClickClose()
	{
		// If GameUIManager.m_kipUiData holds any entries, the close button steps back through them
		// with skipBackExcludeMain; otherwise it opens UIStarMenu.
		if (GameUIManager.m_kipUiData.Count > 0)
		{
			GameUIManager.skipBackExcludeMain();
		}
		else
        {
            IGameUI<UIStarMenu>.Instance(true);
		}
        // This screen closes in both branches, after the navigation step.
        IGameUI<UIAngelStar>.Close(false);
	}
	private void helpOnClick()
	{
        IGameUI<UIAngelStarHelp>.Instance(true);
	}
	private void yaoQingHanOnClick()
	{
        IGameUI<UIAngelStarInvitation>.Instance(true);
    }
	private void shop()
	{
	}
	private void paiHangOnClick()
	{
        IGameUI<UIAngelStarPaiHang>.Instance(true);
	}
	private void OnButtonMain()
    {
		// Skip data is cleared, then Clear(null) runs, and only then is the main UI shown.
		GameUIManager.ClearAllSkipData();
		GameUIManager.Clear(null);
		GameUIManager.ShowMainUI();
	}

	private void showPlayerInfo()
	{
		this.m_jueseDipan.LoadUIEffect(49u, 0f);
		this.m_juese.Load(RoleInfo.m_uRenderID, false, 0);
		// The quality colour prefix is concatenated directly in front of the name, with no
		// separator.
		this.m_juese_name.SetText(GameCommon.GetQualityColor(RoleInfo.m_uQuality) + RoleInfo.m_strName);
		// The VIP level is appended to a literal, so level 3 shows as "VIP3".
		this.m_juese_vip.SetText("VIP" + RoleInfo.m_uVipLevel);
		// The fight value is passed through GameCommon.changeWan with 100u before display.
		this.m_juese_zhanlizhi.SetText(GameCommon.changeWan(RoleInfo.m_uFight, 100u));
		// The rongyu and lefttimes texts are literals and are not read from RoleInfo.
		this.m_juese_rongyu.SetText("一介武夫");
		this.m_leftTime.SetText("2");
	}
	private void luXiangOnClick()
	{
        IGameUI<UIAngelStarVideo>.Instance(true);
	}
	private void createOnClick()
    {
        // Unlike the other handlers, this one opens the next screen and then closes this one.
        IGameUI<UIAngelFightStar>.Instance(true);
        IGameUI<UIAngelStar>.Close(false);
	}
	private void autoOnClick()
    {
        IGameUI<UIAngelStarAutoFindTeam>.Instance(true);
	}
	private void addTimesOnClick()
	{
		// The value returned by Instance(true) is used at once, so ShowBuyType receives
		// BUYATTCKTIMES_TYPE_1 on that same screen object.
		IGameUI<UIAllBuyAttckTimes>.Instance(true).ShowBuyType(BUYATTCKTIMES_TYPE.BUYATTCKTIMES_TYPE_1);
	}
}
