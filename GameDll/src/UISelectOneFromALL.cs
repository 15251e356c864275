/*
 * Shows a list of rewards from which the user picks exactly one; OK then passes the pick,
 * according to m_selectType, to a network request or to an open activity panel. createChooseView
 * lays out the options, and setListCellData wires each cell and appends its choose button to
 * m_selectButton in option order, so a button's index is the option index. chooseAward moves the
 * check image between those buttons, and ChooseOK sends the pick as a one-based position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UISelectOneFromALL : IGameUI<UISelectOneFromALL>
{
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiSelectOneFromALL.xml");
		// On failure the method returns with m_awardList unset.
		if (m_uiPanel is null)
		{
			Debug.Log("ui/uiSelectOneFromALL.xml is error");
			return;
		}
		UIButton btnClose = m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button) as UIButton;
		btnClose.m_pCallBack = delegate() {
			OnClickClose();
		};
		
		UIButton btnOK = m_uiPanel.GetObject("button_OK", UIObject.UIObjectType.Button) as UIButton;
		btnOK.m_pCallBack = delegate() {
			ChooseOK();
		};
		
		m_awardList = m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List) as UIList;
	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	internal override void OnUpdate()
	{
		
	}

	void OnClickClose()
	{
		Close();
	}	

	internal void createChooseView(List<UIGetRewards.RewardInfo> listitem, UISelectOneFromALLTYPE selectType
        , List<System.Object> data = null)
	{
		if (listitem is null)
			return;
			
		m_selectType = selectType;
		m_listItem = listitem;
		m_data = data;	
		// Two or three options share one line from template 0 or 1, whose controls carry the
		// suffixes "0" to "2"; any other count gets one line per option from template 2, with
		// unsuffixed names.
		if (listitem.Count == 2 || listitem.Count == 3)
		{
			int idx = 0;
			if (listitem.Count == 2)
				idx = 0;
			else
				idx = 1;
				
			UIList.Element element = m_awardList.AddLine(idx, false);
			for (int j=0; j<listitem.Count; ++j)
			{				
				setListCellData(element, j, j.ToString(), listitem[j]);
			}
			
			m_awardList.m_bRollEnable = false;
		}
		else
		{
			for (int j=0; j<listitem.Count; ++j)
			{
				UIList.Element element = m_awardList.AddLine(2, false);
				
				setListCellData(element, j, "", listitem[j]);
			}
			
			// One or four options also turn off scrolling; other counts leave it as it was.
			if (listitem.Count == 4 || listitem.Count == 1)
			{
				m_awardList.m_bRollEnable = false;
			}
		}
		
		m_awardList.AdjustSize();
	}
	
	void setListCellData(UIList.Element element, int idx, string idxStr, UIGetRewards.RewardInfo rewardInfo)
	{
		UIIcon awardIcon = element.m_Collection.GetObject("icon_Award" + idxStr, UIObject.UIObjectType.Icon) as UIIcon;
		UIText awardNumText = element.m_Collection.GetObject("text_Icon_Num" + idxStr, UIObject.UIObjectType.Text) as UIText;
		UIText awardNameText = element.m_Collection.GetObject("text_Award_Name" + idxStr, UIObject.UIObjectType.Text) as UIText;
		UIImage itempgb = element.m_Collection.GetObject("image_Item_BG" + idxStr, UIObject.UIObjectType.Image) as UIImage;
		UIImage itempgb1 = element.m_Collection.GetObject("image_Item_BG1" + idxStr, UIObject.UIObjectType.Image) as UIImage;
		uint itemType = rewardInfo.itemtype;
		uint awardId = rewardInfo.id;
		uint awardNum = rewardInfo.num;		
		
		// The item config is looked up from the reward's itemtype, cast to ERewardType, and its
		// id.
		Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, awardId);
		awardIcon.LoadItem(rewardItem, true);
		awardIcon.m_pCallBack = delegate() {
			showAwardsInfo(rewardItem);
		};
		awardNumText.SetText("X" + awardNum.ToString());
		awardNameText.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName );
		
		UIButton chooseButton = element.m_Collection.GetObject("button_Choose" + idxStr, UIObject.UIObjectType.Button) as UIButton;
		
		int idxPos = idx;
		// The button and both background images all choose the same option.
		chooseButton.m_pCallBack = delegate() {
			chooseAward(idxPos);
		};
		
		itempgb.m_pCallBack = delegate() {
			chooseAward(idxPos);
		};
		
		itempgb1.m_pCallBack = delegate() {
			chooseAward(idxPos);
		};
		
		chooseButton.m_UserData = element;
		
		m_selectButton.Add(chooseButton);
	}

    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
    }

    void chooseAward(int index)
    {
		// Clicking the chosen option again keeps it chosen.
		if (m_selectIdx == index)
			return;
			
		// The earlier pick gets back the set_kuang image before the new one gets set_gou.
		if (m_selectIdx >= 0)
			m_selectButton[m_selectIdx].Load("set_kuang", "set_kuang", "set_kuang");
			
        m_selectButton[index].Load("set_gou", "set_gou", "set_gou");
        m_selectIdx = index;
    }
	
	void ChooseOK()
	{
		// Without a pick, the tip is shown and the panel stays open.
		if (m_selectIdx < 0)
		{
			TipsManage.ShowTips(StringManager.GetString("SELECTFORONE"));
			return;
		}
		
		switch (m_selectType)
		{
			// NOMAL and CRY only close the panel.
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_NOMAL:
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_BAG:
				// The first data entry is taken as the gift bag whose item is used; selectpos is
				// one-based, so the third option sends 3.
				if (m_data.Count > 0)
				{
					GiftBagInfo giftBag = (GiftBagInfo)m_data[0];
					
        		    if (giftBag != null)
					{
						CS_InventoryUseItem inventoryUseItem = new CS_InventoryUseItem();
						inventoryUseItem.defineid = giftBag.m_id;
						inventoryUseItem.selectpos = Convert.ToUInt32(m_selectIdx + 1);
						Network.Send(inventoryUseItem);
					}
				}				
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_CRY:
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_DAY7:
				// These activity panels are fetched with Instance(false) and receive the same
				// one-based position.
				IGameUI<Activity7DayHuodong>.Instance(false).chooseItem( (uint)m_selectIdx+1 );
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_DAY7_2:
				IGameUI<Activity7_2DayHuodong>.Instance(false).chooseItem( (uint)m_selectIdx+1 );
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGDAOJU:
				IGameUI<ActivityDaoju>.Instance(false).chooseItem( (uint)m_selectIdx+1 );
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGJIERI:
				IGameUI<ActivityJieRiDH>.Instance(false).chooseItem( (uint)m_selectIdx+1 );
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGFUZI:
				IGameUI<ActivityFuZiDH>.Instance(false).chooseItem((uint)m_selectIdx + 1);
				break;
			case UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGLJDL:
				IGameUI<ActivityLJDL>.Instance(false).chooseItem((uint)m_selectIdx + 1);
				break;
			default:
				break;
		}
		
		Close();
	}

	private UIPanel m_uiPanel = null;
	private UIList m_awardList = null;
	private List<object> m_data = new List<object>();
	private List<UIGetRewards.RewardInfo> m_listItem = new List<UIGetRewards.RewardInfo>();
	private List<UIButton> m_selectButton = new List<UIButton>();
	/// <summary>
	/// -1 means nothing is chosen yet.
	/// </summary>
	private int m_selectIdx = -1;
	private UISelectOneFromALLTYPE m_selectType = UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_NOMAL;
}
