/*
 * Lists the reward tiers of the limited-time activity next to the player's total points, showing
 * for each row its claim state and up to three reward icons. showAwardListInfo splits
 * ActivityLimitTimeToBuyManage.m_listReawardData into three groups: type-0 entries whose need is
 * met, type-0 entries not yet met, and entries of any other type. It sorts each group with the
 * manager's comparator and joins them in that order, then builds one list line per entry. A claim
 * button passes the entry id to the manager, and closing refreshes the manager's top panel.
 */
using UnityEngine;


using System.Collections.Generic;

internal class UIActivityLimitTimeAward : IGameUI<UIActivityLimitTimeAward>{

	UIPanel m_uiPanel = null;

	UIButton m_closeUi = null;
	UIList m_awrdsList = null;
	UIText m_jiFen = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel(@"ui/uiactivitylimittimeaward.xml");

		// On a missing panel or control the method logs and returns early, leaving the callbacks
		// and list unset.
		if (m_uiPanel == null)
		{
			Debug.Log(@"ui/uiactivitylimittimeaward.xml is error");
			return;
		}

		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_awrdsList = (UIList)m_uiPanel.GetObject("awrdsList", UIObject.UIObjectType.List);
		m_jiFen = (UIText)m_uiPanel.GetObject("jifen", UIObject.UIObjectType.Text);

		if (m_closeUi == null || m_awrdsList == null || m_jiFen == null)
		{
			Debug.Log(@"ui/uiactivitylimittimeaward.xml is error");
			return;
		}

		m_closeUi.m_pCallBack = OnClickClose;
		// The points label is set only here, not when the list is rebuilt.
		m_jiFen.SetText(ActivityLimitTimeToBuyManage.m_totalJiFen.ToString());
		showAwardListInfo();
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
		ActivityLimitTimeToBuyManage.RefreshMianTopPanel();
		IGameUI<UIActivityLimitTimeAward>.Close(false);
	}

	/// <summary>
	/// Clears the list first, so calling it again rebuilds every row; isActive only controls
	/// whether the entry animation replays.
	/// </summary>
	internal void showAwardListInfo( bool isActive=true)
	{
		string txt="";
		m_awrdsList.Clear();
		List<LimitTimeReawardData> mirrorData = new List<LimitTimeReawardData>();
		List<LimitTimeReawardData> kelingquData = new List<LimitTimeReawardData>();
		List<LimitTimeReawardData> wufaliqudData = new List<LimitTimeReawardData>();
		uint viewState = (int)LimitTimeRewardState.UNOPENVIEW;
		for(int i =0;i<ActivityLimitTimeToBuyManage.m_listReawardData.Count;i++)
		{
			LimitTimeReawardData configData = ActivityLimitTimeToBuyManage.m_listReawardData[i];
			if( configData == null)
				continue;

			viewState = (int)LimitTimeRewardState.UNOPENVIEW ;
			// Any non-zero m_Type goes to the last group whatever the points.
			if(configData.m_Type!=0)
			{
				mirrorData.Add(configData);
				continue;
			}
			// With 300 points, a need of 200 joins wufaliqudData (shown first) and a need of 500
			// joins kelingquData.
			if(ActivityLimitTimeToBuyManage.m_totalJiFen >= configData.m_needCount)
			{
				//kelingqu
				wufaliqudData.Add(configData);
			}else{
				kelingquData.Add(configData);
			}
		}
		wufaliqudData.Sort(ActivityLimitTimeToBuyManage.LimitTimeReawardSortFunction);
		kelingquData.Sort(ActivityLimitTimeToBuyManage.LimitTimeReawardSortFunction);
		mirrorData.Sort(ActivityLimitTimeToBuyManage.LimitTimeReawardSortFunction);

		// Final order is: met tiers, then unmet tiers, then other types, each group in comparator
		// order.
		wufaliqudData.AddRange(kelingquData);
		wufaliqudData.AddRange(mirrorData);

		for(int i=0;i<wufaliqudData.Count;i++)
		{
			
			LimitTimeReawardData configData = wufaliqudData[i];


			if(configData==null){
				continue;
			}
			// Entries with a need count of 0 are skipped in every group, so they never get a row.
			if(configData!=null && configData.m_needCount==0)
			{
				continue;
			}
			viewState = (int)LimitTimeRewardState.UNOPENVIEW;

			// The row state is recomputed with the same rule as the split, so it matches the
			// entry's group.
			if(configData.m_Type!=0)
			{
				viewState = (byte)LimitTimeRewardState.MIRROROPEN;
			}else{
				if(ActivityLimitTimeToBuyManage.m_totalJiFen<configData.m_needCount){
					viewState = (byte)LimitTimeRewardState.UNGETABLE ;
				}else{
					viewState = (byte)LimitTimeRewardState.OPEN;
				}
			}

			UIList.Element listObj = m_awrdsList.AddLine(0);

			if(listObj == null){
				continue;
			}
			UIButton btnLqu =(UIButton)listObj.m_Collection.GetObject("nu_lingqu", UIObject.UIObjectType.Button);
			if(btnLqu==null)
				continue;
			UIText txtLqu =(UIText)listObj.m_Collection.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
			if(txtLqu==null)
				continue;
		
			UIImage imgYilanqu  =(UIImage)listObj.m_Collection.GetObject("nu_yilingqu", UIObject.UIObjectType.Image);
			imgYilanqu.SetVisible(false);
			
			UIText txtGecartTips = (UIText)listObj.m_Collection.GetObject("getTips", UIObject.UIObjectType.Text);
			if(txtGecartTips!=null){
				// The tip text fills the LIMITBUYITEM0 format with the current total and this
				// entry's need.
				txt = string.Format(StringManager.GetString("LIMITBUYITEM0"),ActivityLimitTimeToBuyManage.m_totalJiFen, configData.m_needCount);
				txtGecartTips.SetText(txt);
			}

			// Other types show only the image; met tiers get an active button (state 0) that
			// claims this entry. Unmet tiers keep the button visible but in state 2 with a greyer
			// text colour.
			if(viewState == (uint)LimitTimeRewardState.MIRROROPEN){
				imgYilanqu.SetVisible(true);
				btnLqu.SetVisible(false);
				txtLqu.SetVisible(false);
			}else if(viewState == (byte)LimitTimeRewardState.OPEN)
			{
				imgYilanqu.SetVisible(false);
				btnLqu.SetVisible(true);
				txtLqu.SetVisible(true);
				// configData is declared inside the loop, so each closure keeps its own entry.
				btnLqu.m_pCallBack = delegate () { this.lingJiangOnClick(configData); };
				btnLqu.SetState(0);
				txtLqu.SetDefaultColor(0xfffef3e2);
			}
			else{
				imgYilanqu.SetVisible(false);
				btnLqu.SetState(2);
				txtLqu.SetDefaultColor(0xffd2cbc2);
			}

			// Slots icon0 to icon2 are shown only for existing awards, e.g. two awards hide slot
			// 2. A slot missing its icon, count or name object is left untouched.
			for ( int n = 0; n < 3 ; n++)
			{
				UIIcon iconAward =(UIIcon)listObj.m_Collection.GetObject(string.Format("icon{0}", n ), UIObject.UIObjectType.Icon);
				if(iconAward==null)
					continue;
				
				UIText num =(UIText)listObj.m_Collection.GetObject(string.Format("num{0}", n), UIObject.UIObjectType.Text);
				if(num==null)
					continue;
				
				UIText name =(UIText)listObj.m_Collection.GetObject(string.Format("name{0}", n), UIObject.UIObjectType.Text);
				if(name==null)
					continue;

				if(n+1 > configData.m_award.Count)
				{
					name.SetVisible(false);
					num.SetVisible(false);
					iconAward.SetVisible(false);
					continue;

				}

				uint defineSys = configData.m_award[n].defineid;
				uint countSys = configData.m_award[n].count;

				Item.Config rewardItem = null;
				
				uint type = configData.m_award[n].RewardType;
				// Awards that do not resolve to an item config hide their whole slot.
				rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, defineSys);
				if(rewardItem!=null){
					iconAward.m_pCallBack = delegate() { showAwardsIcon(rewardItem); };
					iconAward.LoadItem(rewardItem, true);
					
					txt = "x"+ GameCommon.changeWan(countSys, 100);
					num.SetText(txt);
					name.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality)+rewardItem.m_strName);
				}else{
					name.SetVisible(false);
					num.SetVisible(false);
					iconAward.SetVisible(false);
				}
			}
		}
		m_awrdsList.AdjustSize();
		// When isActive is true, the list's entry animation replays starting on the next frame.
		if (isActive)
			m_awrdsList.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
	}


	private void lingJiangOnClick( LimitTimeReawardData info ){


		// 是否在活动期间；
		if ( ActivityLimitTimeToBuyManage.m_opentype >=ActivityLimitTimeToBuyManage.m_openCloseType) {
			// Claims are refused once m_opentype reaches m_openCloseType; a tip shows for 2
			// seconds and nothing is sent.
			TipsManage.ShowTips(StringManager.GetString("#cfef00dACTIVITY_OVER"),2.0f);
			return;
		}

		ActivityLimitTimeToBuyManage.CS_XSTG_GetEnc(info.m_defindeid);
	}

	void showAwardsIcon(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
	}
}
