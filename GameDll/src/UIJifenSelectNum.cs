/*
 * Dialog for picking how many of a points-shop reward to buy, bounded by the remaining purchase
 * count and by the points in ActivityManage.m_ActivityFuLiLXData.count. setInfo has to run before
 * use: it stores the config index, looks up the remaining count in typelist11 and the unit cost in
 * ActivityFuLiLX's config, and fills the item widgets. The plus and minus one and ten buttons go
 * through OnClickChange, and OK sends CS_FuLiLaiXiBuy with the config id and the chosen number,
 * then closes the dialog.
 */
using System;
using UnityEngine;

class UIJifenSelectNum : IGameUI<UIJifenSelectNum>
{
	UIPanel m_uiPanel = null;
	UIIcon m_iconItem = null;
	UIText m_txtName = null;
	UIText m_txtDesc = null;
	UIText m_txtitemCount = null;
	UIText m_txtNum = null;
	UIText m_txtHasNum = null;
	UIText m_txtLeftTimes = null;

	UIText m_txtCostMoney1 = null;
	UIText m_txtCostMoney2 = null;
	UIImage m_imageMoney1 = null;
	UIImage m_imageMoney2 = null;

	/// <summary>
	/// m_lastNum is the remaining purchase count for the item and m_cost_Item the points cost of
	/// one; setInfo sets both.
	/// </summary>
	int m_index = 0;
	uint m_lastNum = 0;

	uint m_selectNum = 1;
	uint m_cost_Item = 0;

	internal delegate void SelectNumDelegate (uint id, uint selNum);

	protected override void OnCreate ()
	{
		m_uiPanel = UIManager.CreatePanel ("ui/uiJifenselectnum.xml");

		UIButton panelBtnClose = m_uiPanel.GetObject ("btnclose", UIObject.UIObjectType.Button) as UIButton;

		if (panelBtnClose != null) {
			panelBtnClose.m_pCallBack = OnClickClose;
		}

		m_uiPanel.SetCallBack ("btn_cancel",OnClickClose);
		m_uiPanel.SetCallBack ("btn_ok",OnClickOK);

		m_iconItem = m_uiPanel.GetObject ("icon_item", UIObject.UIObjectType.Icon) as UIIcon;
		m_txtName = m_uiPanel.GetObject ("txt_name", UIObject.UIObjectType.Text) as UIText;
		m_txtDesc = m_uiPanel.GetObject ("txt_desc", UIObject.UIObjectType.Text) as UIText;
		m_txtitemCount = m_uiPanel.GetObject ("txt_itemCount", UIObject.UIObjectType.Text) as UIText;
		m_txtNum = m_uiPanel.GetObject ("txt_num", UIObject.UIObjectType.Text) as UIText;
		m_txtHasNum = m_uiPanel.GetObject ("txt_has_num", UIObject.UIObjectType.Text) as UIText;
		m_txtLeftTimes = m_uiPanel.GetObject ("txt_left_times", UIObject.UIObjectType.Text) as UIText;

		m_txtCostMoney1 = m_uiPanel.GetObject ("txt_cost_money1", UIObject.UIObjectType.Text) as UIText;
		m_txtCostMoney2 = m_uiPanel.GetObject ("txt_cost_money2", UIObject.UIObjectType.Text) as UIText;
		m_txtCostMoney1.SetDefaultColor (0xffffe400);
		m_txtCostMoney2.SetDefaultColor (0xffffe400);
		m_imageMoney1 = m_uiPanel.GetObject ("image_money1", UIObject.UIObjectType.Image) as UIImage;
		m_imageMoney2 = m_uiPanel.GetObject ("image_money2", UIObject.UIObjectType.Image) as UIImage;

		// Only the first cost line is used; the second currency pair stays hidden.
		m_imageMoney2.SetVisible (false);
		m_txtCostMoney2.SetVisible (false);

		UIButton btnCutTen = m_uiPanel.GetObject ("btn_cut_ten", UIObject.UIObjectType.Button) as UIButton;
		UIButton btnAddTen = m_uiPanel.GetObject ("btn_add_ten", UIObject.UIObjectType.Button) as UIButton;

		UIButton btnCutOne = m_uiPanel.GetObject ("btn_cut_one", UIObject.UIObjectType.Button) as UIButton;
		UIButton btnAddOne = m_uiPanel.GetObject ("btn_add_one", UIObject.UIObjectType.Button) as UIButton;

		btnCutTen.m_pCallBack = delegate() {
			OnClickChange (-10);
		};

		btnAddTen.m_pCallBack = delegate() {
			OnClickChange (10);
		};

		btnCutOne.m_pCallBack = delegate() {
			OnClickChange (-1);
		};

		btnAddOne.m_pCallBack = delegate() {
			OnClickChange (1);
		};

	}

	protected override void OnDestroy ()
	{
		m_uiPanel.Destroy ();
	}

	void OnClickClose ()
	{
		Close (false);
	}

	/// <summary>
	/// Clamps the selection. The sum of a uint and an int is evaluated as long, so a negative
	/// result is seen as negative. Reaching or passing m_lastNum jumps to m_lastNum, or to the most
	/// affordable count if the points don't cover it. A smaller positive value is kept if
	/// affordable and otherwise cut to the affordable count. A result of 0 or below becomes 1.
	/// Example: selection 1, offset +10, remaining 5, cost 20, points 60: 11 &gt;= 5, and 20*5 =
	/// 100 &gt; 60, so the selection becomes 60/20 = 3.
	/// </summary>
	void OnClickChange (int offset)
	{
		uint newVal = 0;
		if (m_selectNum + offset > 0 && (m_selectNum + offset) >= m_lastNum) {
			if (m_cost_Item * m_lastNum  <= ActivityManage.m_ActivityFuLiLXData.count
			    )
				newVal = m_lastNum;
			else {
				uint limitNum = ActivityManage.m_ActivityFuLiLXData.count / m_cost_Item;
				newVal = limitNum;
			}
		} else if (m_selectNum + offset > 0 && m_selectNum + offset < m_lastNum) {
			if (m_cost_Item * (m_selectNum + offset) <= ActivityManage.m_ActivityFuLiLXData.count
			                         )
				newVal = m_selectNum + (uint)offset;
			else {
				uint limitNum = ActivityManage.m_ActivityFuLiLXData.count / m_cost_Item;
				newVal = limitNum;
			}
		} else if (m_selectNum + offset <= 0) {
			newVal = 1;
		}
		m_selectNum = newVal;

		m_txtNum.SetText (m_selectNum.ToString ());
		// The shown total is recomputed from the clamped count: 3 * 20 = 60 in the example above.
		uint cost = m_selectNum * m_cost_Item;
		m_txtCostMoney1.SetText (cost.ToString ());
	}

	void OnClickOK ()
	{	

		// m_index, set by setInfo, picks the config entry whose id is sent; m_selectNum is sent as
		// is.
		Network.Send (new CS_FuLiLaiXiBuy () {
			id = ActivityFuLiLX.Instance (false).m_listFuLiLXConfig [m_index].m_id,
			num =  m_selectNum
		}); 

		IGameUI<UIJifenSelectNum>.Close (false);
	}

	internal void setInfo(int index,OneReward reward,uint id)
	{
		m_index = index;
		// Finds the remaining count for id; if no entry in typelist11 matches, m_lastNum keeps its
		// earlier value.
		for (int i = 0; i < ActivityManage.m_ActivityFuLiLXData.typelist11.Count; i++) {
			if (id == ActivityManage.m_ActivityFuLiLXData.typelist11[i].id) {
				m_lastNum = ActivityManage.m_ActivityFuLiLXData.typelist11[i].num;
				break;
			}
		}
		
		Item.Config itemConfig = Item.GetItem(reward.defineid);
		
		// When the item config is missing, neither the widgets nor m_cost_Item are updated.
		if (itemConfig != null)
		{
			m_iconItem.Load(itemConfig.m_strIcon,itemConfig.m_uQuality,itemConfig.m_Type);
			m_txtName.SetText(GameCommon.GetQualityColor(itemConfig.m_strName,itemConfig.m_uQuality));
			m_txtDesc.SetText(itemConfig.m_strDesc);
			m_txtitemCount.SetText("x"+ reward.count.ToString());
			m_txtLeftTimes.SetText(String.Format (StringManager.GetString("SHOP_LEFT_DAY_BUY"), "#cffe400" + m_lastNum + "#C"));
			m_txtNum.SetText("1");

			m_cost_Item =  ActivityFuLiLX.Instance(false).m_listFuLiLXConfig[index].m_cost;
			m_txtCostMoney1.SetText(m_cost_Item.ToString());
			
		}
	}
}
