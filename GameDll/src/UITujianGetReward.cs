/*
 * Shows the rewards of one box as "type-id-count" entries separated by ';' in a single list line,
 * and sets the claim button according to whether the box is already claimed, claimable or locked.
 * A click on the claim button sends CS_GetHandBookBoxBox. When the reply arrives, OnGetRewardBack
 * parses the saved string again into reward results and closes the panel.
 */
using System;

internal class UITujianGetReward : IGameUI<UITujianGetReward>
{
	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uitujiangetreward.xml");
		this.m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax, null);
		this.m_listRewards = (UIList)this.m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List);
		this.m_listRewards.m_bRollEnable = false;
		this.m_btnGet = (UIButton)this.m_uiPanel.GetObject("btn_get", UIObject.UIObjectType.Button);
		this.m_txtGet = (UIText)this.m_uiPanel.GetObject("txt_get", UIObject.UIObjectType.Text);
		this.m_uiPanel.SetObjectVisible("yilingqu", false);
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal void ShowUI(string rewardStr, bool isHadGet, bool canGet, uint idex, uint numb)
	{
		// Saved so that OnGetRewardBack can rebuild the reward list after the server replies.
		this.m_rewardStr = rewardStr;
		if (isHadGet)
		{
			this.m_uiPanel.SetObjectVisible("btn_get", false);
			this.m_uiPanel.SetObjectVisible("txt_get", false);
			this.m_uiPanel.SetObjectVisible("yilingqu", true);
		}
		else if (canGet)
		{
			UIButton btnGet = this.m_btnGet;
			// The captured idex and numb are sent unchanged as the request's index and numb.
			btnGet.m_pCallBack = delegate()
			{
				this.OnGetBoxReward(idex, numb);
			};
		}
		else
		{
			// When the box cannot be claimed, no callback is set and the button is put in state 2.
			this.m_btnGet.SetState(2);
		}
		string[] entries = rewardStr.Split(new char[]
		{
			';'
		});
		// The line template is chosen by entry count minus one; for example, three rewards use
		// template 2. If no line comes back, nothing is filled.
		UIList.Element element = this.m_listRewards.AddLine(entries.Length - 1, false, true, -1);
		if (element == null)
		{
			return;
		}
		for (int i = 0; i < entries.Length; i++)
		{
			UIImage uiimage = (UIImage)element.m_Collection.GetObject("icondi" + i, UIObject.UIObjectType.Image);
			UIIcon uiicon = (UIIcon)element.m_Collection.GetObject("iconitem" + i, UIObject.UIObjectType.Icon);
			UIText uitext = (UIText)element.m_Collection.GetObject("txtnum" + i, UIObject.UIObjectType.Text);
			UIText uitext2 = (UIText)element.m_Collection.GetObject("txtname" + i, UIObject.UIObjectType.Text);
			UIObject3D uiobject3D = (UIObject3D)element.m_Collection.GetObject("effect_item" + i, UIObject.UIObjectType.Object3D);
			string[] parts = entries[i].Split(new char[]
			{
				'-'
			});
			// Each entry must have at least three numeric '-'-separated parts, or the index or
			// conversion throws.
			uint itemType = Convert.ToUInt32(parts[0]);
			uint id = Convert.ToUInt32(parts[1]);
			uint count = Convert.ToUInt32(parts[2]);
			Item.Config reward = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, id);
			uiicon.LoadItem(reward, true);
			uitext2.SetText(GameCommon.GetQualityColor(reward.m_strName, reward.m_uQuality));
			uitext.SetText("x" + count);
			uiicon.m_pCallBack = delegate()
			{
				this.ShowItemInfo(reward);
			};
		}
		this.m_listRewards.AdjustSize();
	}

	private void ShowItemInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
	}

	private void OnGetBoxReward(uint idx, uint numb)
	{
		Network.Send(new CS_GetHandBookBoxBox
		{
			index = idx,
			numb = numb
		});
	}

	internal void OnGetRewardBack()
	{
		System.Collections.Generic.List<UIGetRewards.RewardInfo> list = new System.Collections.Generic.List<UIGetRewards.RewardInfo>();
		string[] entries = this.m_rewardStr.Split(new char[]
		{
			';'
		});
		for (int i = 0; i < entries.Length; i++)
		{
			string[] parts = entries[i].Split(new char[]
			{
				'-'
			});
			UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
			// The type is converted to uint and then cast to byte, so only its low eight bits are
			// kept.
			rewardInfo.itemtype = (byte)Convert.ToUInt32(parts[0]);
			rewardInfo.id = Convert.ToUInt32(parts[1]);
			rewardInfo.num = Convert.ToUInt32(parts[2]);
			list.Add(rewardInfo);
		}
		UIGetRewards.ShowResult(list);
		IGameUI<UITujianGetReward>.Close(false);
	}

	private void OnClickClose()
	{
		IGameUI<UITujianGetReward>.Close(false);
	}

	private UIPanel m_uiPanel = null;

	private UIList m_listRewards;

	private UIButton m_btnGet;

	private UIText m_txtGet;

	private string m_rewardStr = "";
}
