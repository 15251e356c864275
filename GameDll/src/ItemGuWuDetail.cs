/*
 * Shows a detail panel for one commodity identified by its define ID. ShowGuWu stores the ID and
 * fills in the icon, name, description, owned count and, when present, four stat lines. The get
 * and compose buttons pass the stored ID to ItemGetWay or UIPartnerGuWuCompose, then close this
 * panel.
 */
using System;

internal class ItemGuWuDetail : IGameUI<ItemGuWuDetail>
{
	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uiguwu.xml");
		UIButton closeButton = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
		if (closeButton != null)
		{
			closeButton.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
		}
		this.m_uiPanel.SetCallBack("btn_get", new UIManager.UICallBackDelegate(this.OnClickGet), UIObject.UIObjectType.TypeMax, null);
		this.m_uiPanel.SetCallBack("btn_compose", new UIManager.UICallBackDelegate(this.OnClickCompose), UIObject.UIObjectType.TypeMax, null);
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	private void OnClickClose()
	{
		IGameUI<ItemGuWuDetail>.Close(false);
	}

	/// <summary>
	/// Closes only when the commodity lookup succeeds; otherwise the click does nothing.
	/// </summary>
	private void OnClickGet()
	{
		ItemCommodity.Config commodity = ItemCommodity.GetCommodity(this.m_nDefineID);
		if (commodity != null)
		{
			IGameUI<ItemGetWay>.Instance(true).ShowGetway(commodity);
			IGameUI<ItemGuWuDetail>.Close(false);
		}
	}

	/// <summary>
	/// Uses m_nDefineID as set by ShowGuWu, even if that ID had no commodity config.
	/// </summary>
	private void OnClickCompose()
	{
		IGameUI<UIPartnerGuWuCompose>.Instance(true).ShowCompose(this.m_nDefineID);
		IGameUI<ItemGuWuDetail>.Close(false);
	}

	internal void ShowGuWu(uint nDefineID)
	{
		// The ID is stored before the lookup, so both buttons act on it even when no config is
		// found and nothing is shown.
		this.m_nDefineID = nDefineID;
		ItemCommodity.Config commodity = ItemCommodity.GetCommodity(this.m_nDefineID);
		if (commodity != null)
		{
			UIIcon uIIcon = (UIIcon)this.m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
			uIIcon.LoadItem(commodity, true);
			UIText itemText = (UIText)this.m_uiPanel.GetObject("txt_item_name", UIObject.UIObjectType.Text);
			itemText.SetText(GameCommon.GetQualityColor(commodity.m_strName, commodity.m_uQuality));
			itemText = (UIText)this.m_uiPanel.GetObject("txt_item_info", UIObject.UIObjectType.Text);
			itemText.SetText(commodity.m_strDesc);
			itemText = (UIText)this.m_uiPanel.GetObject("txt_item_num", UIObject.UIObjectType.Text);
			itemText.SetText(StringManager.GetString("HAS_WORD") + ":" + GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(commodity.m_uID), 100u));
			UIText hpText = (UIText)this.m_uiPanel.GetObject("txt_item_hp", UIObject.UIObjectType.Text);
			UIText atkText = (UIText)this.m_uiPanel.GetObject("txt_item_atk", UIObject.UIObjectType.Text);
			UIText defText = (UIText)this.m_uiPanel.GetObject("txt_item_def", UIObject.UIObjectType.Text);
			UIText mdefText = (UIText)this.m_uiPanel.GetObject("txt_item_mdef", UIObject.UIObjectType.Text);
			// "none" marks a commodity without stats. Otherwise the string must split on '-' into
			// exactly four numbers, in the order hp, attack, physical defence and magic defence.
			// For example, "120-30-10-8" gives +120, +30, +10 and +8. Any other part count leaves
			// all four texts unchanged.
			if (commodity.m_strAttr != "none")
			{
				string[] array = commodity.m_strAttr.Split(new char[]
				{
					'-'
				});
				if (array.Length == 4)
				{
					uint num = Convert.ToUInt32(array[0]);
					hpText.SetText(string.Concat(new object[]
					{
						"#ce9e6bb",
						StringManager.GetString("CUR_HP"),
						": #c00f02a+",
						num
					}));
					num = Convert.ToUInt32(array[1]);
					atkText.SetText(string.Concat(new object[]
					{
						"#ce9e6bb",
						StringManager.GetString("CUR_ATTC"),
						": #c00f02a+",
						num
					}));
					num = Convert.ToUInt32(array[2]);
					defText.SetText(string.Concat(new object[]
					{
						"#ce9e6bb",
						StringManager.GetString("CUR_PDEF"),
						": #c00f02a+",
						num
					}));
					num = Convert.ToUInt32(array[3]);
					mdefText.SetText(string.Concat(new object[]
					{
						"#ce9e6bb",
						StringManager.GetString("CUR_MDEF"),
						": #c00f02a+",
						num
					}));
				}
			}
			// A make ID of "none" hides both the compose button and its caption.
			if (commodity.m_strMakeID == "none")
			{
				this.m_uiPanel.SetObjectVisible("btn_compose", false);
				this.m_uiPanel.SetObjectVisible("txt_compose", false);
			}
		}
	}

	private UIPanel m_uiPanel = null;

	private uint m_nDefineID = 0u;
}
