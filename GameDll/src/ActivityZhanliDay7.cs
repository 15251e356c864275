/*
 * Shows the seven-day combat-power ranking activity. It has a main panel with the player's power,
 * rank, two countdowns and a claim button, plus one of two child panels: a fixed 50-row reward
 * table built from config/day7zdl.csv, or the ranking rows from the reply held in
 * ActivityManage.m_GetList. OnCreate sends the list request, reads the config and builds the main
 * panel; once a list is stored, it also opens the reward tab. OnUpdate runs every frame to toggle
 * scroll arrows and to tick both countdowns, which decrement ActivityManage's shared counters once
 * per second. Claiming sends a request, and its reply shows the rewards and marks the button as
 * claimed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class ActivityZhanliDay7:IGameUI<ActivityZhanliDay7>
{
	private UIPanel m_uiPanel = null;
	/// <summary>
	/// The two child panels swap: each Goto method destroys the other one before creating its own,
	/// so after any tab switch at most one of these two fields is non-null.
	/// </summary>
	private UIPanel m_uiPanel_Day7ZhanliAward = null;
	private UIPanel m_uiPanel_Day7ZhanliPaihang = null;

	private UIButton button_GetAward = null;
	private UIButton m_button_Top_1 = null;
	private UIButton m_button_Top_2 = null;
	private UIButton m_button_JiangLi_Wenzi = null;
	private UIButton m_button_PaiMing_Wenzi = null;

	/// <summary>
	/// Points at the ranking reply stored in ActivityManage; the ranking tab, the rank text and the
	/// claim checks all read rows from it.
	/// </summary>
	private SC_Day7ZdlGetListRet m_GetList = null;

	/// <summary>
	/// Accumulates frame time so that CountDownTime ticks whole seconds; any fraction left over
	/// carries into the next second.
	/// </summary>
	private float m_add_time = 0f;
	private UIText m_text_EndTime_1 = null;
	private UIText m_text_EndTime_2 = null;

	private UInt32 m_nShowWordIndex = 1;
	private float m_fActionTime = 0f;
	private bool m_bNextSpecial = false;
	private string[] m_strActions = new string[]{"daiji_zhanli","daiji_zhanli_teshu","shop_daiji1","shop_daiji2","shop_daiji3"};

	internal UInt32 m_Activity_Type = 0;

	internal class ZhanliAwardConfig
	{
		internal UInt32 m_defineid;
		internal UInt32 m_nextdefineid;
		internal string m_rewards;
	}
	/// <summary>
	/// Rows are kept in file order, and the reward-table lookup takes the first row that fits, so
	/// the file must list rows by ascending next id.
	/// </summary>
	List<ZhanliAwardConfig> m_ZhanliAward_Config = new List<ZhanliAwardConfig>();
	
	private bool m_red_bool = false;
	/// <summary>
	/// Supplied from outside through setRedImg; until then judgeRed does nothing.
	/// </summary>
	private UIImage m_red_Img = null;

	/// <summary>
	/// These point into whichever child panel was last created. The panel-null checks in the
	/// judge*ArrowShow methods are what stop them from being used after that panel is destroyed.
	/// </summary>
	internal UIObject3D m_ListArrowObj_Day = null;
	internal UIObject3D m_ListShangObj_Day = null;

	internal UIObject3D m_ListArrowObj_Week = null;
	internal UIObject3D m_ListShangObj_Week = null;

	// Use this for initialization
	protected override void OnCreate () 
	{
		// Only the reward-claim reply is registered here. The list reply to the request below is
		// stored by ActivityManage, which hands it on to this screen while it is open.
		Network.Register(5672, onUpdateGetPaihangAward);

		CS_Day7ZdlGetList packet = new CS_Day7ZdlGetList();
		Network.Send(packet);

		// Each CSV line holds, in order, a define id, a next define id and a reward string.
		CSVReader validReader = new CSVReader("config/day7zdl.csv");
		while(validReader.NextLine())
		{
			ZhanliAwardConfig config = new ZhanliAwardConfig();
			config.m_defineid = validReader.NextUInt();
			config.m_nextdefineid = validReader.NextUInt();
			config.m_rewards = validReader.NextString();
			m_ZhanliAward_Config.Add(config);
		}

		m_uiPanel = UIManager.CreatePanel("ui/uiActivityDay7ZhanliMain.xml");

		m_uiPanel.SetObjectVisible("image_yilingqu",false);
		m_uiPanel.SetObjectVisible("image_weishangbang",false);
		m_uiPanel.SetObjectVisible("text_BtnGet",false);
		m_uiPanel.SetObjectVisible("button_GetAward",false);
		button_GetAward = (UIButton)m_uiPanel.GetObject("button_GetAward", UIObject.UIObjectType.Button);
		// The claim button starts hidden in state 2 and is switched to state 0 only when the claim
		// conditions further down hold.
		button_GetAward.SetState(2);
		button_GetAward.m_pCallBack = () => this.getPaihangAward();
		UIText nTextMine = (UIText)m_uiPanel.GetObject("text_MyZhanli", UIObject.UIObjectType.Text);
		nTextMine.SetText(RoleInfo.m_uFight.ToString());

		m_text_EndTime_1 = (UIText)m_uiPanel.GetObject("text_EndTime_1", UIObject.UIObjectType.Text);
		m_text_EndTime_2 = (UIText)m_uiPanel.GetObject("text_EndTime_2", UIObject.UIObjectType.Text);

		// The countdowns are drawn once here so the texts are not blank until the first one-second
		// tick. Each drawn value is also decremented, just as in CountDownTime.
		int zdl_Time = (int)ActivityManage.m_endtime;
		int zhanli_Time = (int)ActivityManage.m_encendtime;
		if( zdl_Time > 0)
		{
			string TimeShow =  GetOnlineStringByNum((int)ActivityManage.m_endtime);
			m_text_EndTime_1.SetText(TimeShow);
			ActivityManage.m_endtime -= 1;
		}
		else
		{
			m_text_EndTime_1.SetText(StringManager.GetString("ACTIVITY_OVER"));
		}
		
		if( zhanli_Time > 0)
		{
			string TimeShow =  GetOnlineStringByNum((int)ActivityManage.m_encendtime);
			m_text_EndTime_2.SetText(TimeShow);
			ActivityManage.m_encendtime -= 1;
		}
		else
		{
			m_text_EndTime_2.SetText(StringManager.GetString("ACTIVITY_OVER"));
		}

		m_button_Top_1 = (UIButton)m_uiPanel.GetObject("button_Top_1", UIObject.UIObjectType.Button);
		m_button_Top_2 = (UIButton)m_uiPanel.GetObject("button_Top_2", UIObject.UIObjectType.Button);
		m_button_JiangLi_Wenzi =(UIButton)m_uiPanel.GetObject("button_JiangLi_Wenzi", UIObject.UIObjectType.Button);
		m_button_PaiMing_Wenzi = (UIButton)m_uiPanel.GetObject("button_PaiMing_Wenzi", UIObject.UIObjectType.Button);

		m_button_Top_1.m_pCallBack = () =>
		{			
			GotoAwardView();
		};

		m_button_Top_2.m_pCallBack = () =>
		{			
			GotoPaihang();
		};
		
		m_button_JiangLi_Wenzi.m_pCallBack = () =>
		{			
			GotoAwardView();
		};

		m_button_PaiMing_Wenzi.m_pCallBack = () =>
		{			
			GotoPaihang();
		};

		// With no stored list, setup stops here: the rank text and claim button stay hidden, and
		// no child panel exists until a tab button is pressed.
		m_GetList = ActivityManage.m_GetList;

		if( m_GetList == null )
			return;

		bool is_GetMyPaihang = false;

		// Scans the whole list without breaking, so if the player's guid appeared twice, the later
		// row's rank would be shown.
		for(int i = 0 ; i< m_GetList.list.Count;i++)
		{
			if( RoleInfo.m_strGuid == m_GetList.list[i].playerId )
			{
				UIText nTextMine_Paihang = (UIText)m_uiPanel.GetObject("text_MyPaihang", UIObject.UIObjectType.Text);
				nTextMine_Paihang.SetText(m_GetList.list[i].rank.ToString());
				is_GetMyPaihang = true;
			}
		}

		OneComData data = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.topzdl_get);

		if( is_GetMyPaihang )
		{
			// Claiming is offered only when the first countdown is exactly zero, the second is
			// still running and the topzdl_get counter is 0.
			if(ActivityManage.m_endtime == 0 && ActivityManage.m_encendtime > 0 && data.dnumber == 0 )
			{
				button_GetAward.SetState(0);
				m_uiPanel.SetObjectVisible("button_GetAward",true);
				m_uiPanel.SetObjectVisible("text_BtnGet",true);
			}

			// A counter of 1 gets the same look as a successful claim reply: the claimed text plus
			// image_yilingqu.
			if( data.dnumber == 1)
			{
				UIText text_getAward = (UIText)m_uiPanel.GetObject("text_BtnGet", UIObject.UIObjectType.Text);
				text_getAward.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
				text_getAward.SetVisible(false);
				m_uiPanel.SetObjectVisible("image_yilingqu",true);
			}

			// While the first countdown is still running, the claim text and button are hidden no
			// matter what the checks above did.
			if(ActivityManage.m_endtime != 0)
			{
				UIText text_getAward = (UIText)m_uiPanel.GetObject("text_BtnGet", UIObject.UIObjectType.Text);
				text_getAward.SetVisible(false);
				button_GetAward.SetVisible(false);
			}
		}
		else
		{
			UIText nTextMine_Paihang = (UIText)m_uiPanel.GetObject("text_MyPaihang", UIObject.UIObjectType.Text);
			nTextMine_Paihang.SetText(string.Format(StringManager.GetString("HALLOFFAME_7")));

			UIText text_getAward = (UIText)m_uiPanel.GetObject("text_BtnGet", UIObject.UIObjectType.Text);
			text_getAward.SetText(string.Format(StringManager.GetString("HALLOFFAME_7")));
			m_uiPanel.SetObjectVisible("image_weishangbang",true);
		}
		
		GotoAwardView();

		UIObject3D obj = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
		obj.LoadUIEffect(71, 0 );
	}

	internal void setActivityId(UInt32 activityId)
	{

	}

	internal void setRedImg(UIImage red_Img)
	{
		m_red_Img = red_Img;
	}

	internal void judgeRed(bool red_bool)
	{
		if( m_red_Img == null)
			return;

		m_red_Img.SetVisible(red_bool);
	}

	/// <summary>
	/// Builds a packet from p, but the rows are read from ActivityManage.m_GetList. It then repeats
	/// OnCreate's rank and claim-button logic, without hiding the claimed text and without the
	/// first-countdown check.
	/// </summary>
	internal void onUpdateGetListRet(GaldevioPacket p)
	{
		Debug.Log("onUpdateGetListRet");
		var packet = new SC_Day7ZdlGetListRet(p);
		if( packet != null )
		{
			m_GetList = ActivityManage.m_GetList;

			bool is_GetMyPaihang = false;

			for(int i = 0 ; i< m_GetList.list.Count;i++)
			{
				if( RoleInfo.m_strGuid == m_GetList.list[i].playerId )
				{
					UIText nTextMine_Paihang = (UIText)m_uiPanel.GetObject("text_MyPaihang", UIObject.UIObjectType.Text);
					nTextMine_Paihang.SetText(m_GetList.list[i].rank.ToString());
					is_GetMyPaihang = true;
				}
			}

			OneComData data = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.topzdl_get);
			if( is_GetMyPaihang )
			{
				if(ActivityManage.m_endtime == 0 && ActivityManage.m_encendtime > 0 && data.dnumber == 0 )
				{
					button_GetAward.SetState(0);
					m_uiPanel.SetObjectVisible("button_GetAward",true);
					m_uiPanel.SetObjectVisible("text_BtnGet",true);
				}
				
				if( data.dnumber == 1)
				{
					UIText text_getAward = (UIText)m_uiPanel.GetObject("text_BtnGet", UIObject.UIObjectType.Text);
					text_getAward.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
				}
			}
			else
			{
				UIText nTextMine_Paihang = (UIText)m_uiPanel.GetObject("text_MyPaihang", UIObject.UIObjectType.Text);
				nTextMine_Paihang.SetText(string.Format(StringManager.GetString("HALLOFFAME_7")));
			}
		}
	}

	/// <summary>
	/// The ranking tab needs m_GetList, so the press is ignored until a list has been stored.
	/// Button states are set in the opposite pattern to GotoAwardView.
	/// </summary>
	void GotoPaihang()
	{
		if( m_GetList == null )
			return;

		m_button_Top_1.SetState(0);
		m_button_Top_2.SetState(2);

		m_button_JiangLi_Wenzi.SetState(0);
		m_button_PaiMing_Wenzi.SetState(2);

		if( m_uiPanel_Day7ZhanliAward != null)
		{
			m_uiPanel_Day7ZhanliAward.Destroy();
			m_uiPanel_Day7ZhanliAward = null;
		}

		m_uiPanel_Day7ZhanliPaihang = UIManager.CreatePanel("ui/uiActivityDay7ZhanliPaihang.xml");

		m_ListArrowObj_Week = (UIObject3D)m_uiPanel_Day7ZhanliPaihang.GetObject("imgjiantouxia1_Week", UIObject.UIObjectType.Object3D);
		m_ListShangObj_Week = (UIObject3D)m_uiPanel_Day7ZhanliPaihang.GetObject("imgjiantoushang1_Week", UIObject.UIObjectType.Object3D);

		m_ListArrowObj_Week.LoadUIEffect(111, 0 );
		m_ListShangObj_Week.LoadUIEffect(112, 0 );

		m_ListArrowObj_Week.SetVisible(false);
		m_ListShangObj_Week.SetVisible(false);

		createPaihangList();
	}

	/// <summary>
	/// Creates a fresh award panel on every call. Only the ranking panel is destroyed first.
	/// </summary>
	void GotoAwardView()
	{
		m_button_Top_1.SetState(2);
		m_button_Top_2.SetState(0);
		
		m_button_JiangLi_Wenzi.SetState(2);
		m_button_PaiMing_Wenzi.SetState(0);

		if( m_uiPanel_Day7ZhanliPaihang != null)
		{
			m_uiPanel_Day7ZhanliPaihang.Destroy();
			m_uiPanel_Day7ZhanliPaihang = null;
		}

		m_uiPanel_Day7ZhanliAward = UIManager.CreatePanel("ui/uiActivityDay7ZhanliAward.xml");

		m_ListArrowObj_Day = (UIObject3D)m_uiPanel_Day7ZhanliAward.GetObject("imgjiantouxia1_Day", UIObject.UIObjectType.Object3D);
		m_ListShangObj_Day = (UIObject3D)m_uiPanel_Day7ZhanliAward.GetObject("imgjiantoushang1_Day", UIObject.UIObjectType.Object3D);

		m_ListArrowObj_Day.LoadUIEffect(111, 0 );
		m_ListShangObj_Day.LoadUIEffect(112, 0 );

		m_ListArrowObj_Day.SetVisible(false);
		m_ListShangObj_Day.SetVisible(false);

		createAwardViewList();
	}

	/// <summary>
	/// Always builds 50 rows for ranks 1 to 50, whatever the config holds.
	/// </summary>
	internal void createAwardViewList()
	{
		UIList aLIst =  (UIList)m_uiPanel_Day7ZhanliAward.GetObject("list_ZhanliAward", UIObject.UIObjectType.List);
		UIList.Element e = null;
		for (int i = 0;i < 50 ; i++)
		{
			e = aLIst.AddLine(0,false,true);

			UIImage ranking_Num_Img = (UIImage)e.m_Collection.GetObject("image_Num_RankAward", UIObject.UIObjectType.Image);
			UIText ranking_Num_Text = (UIText)e.m_Collection.GetObject("text_Num_RankAward", UIObject.UIObjectType.Text);
			ranking_Num_Img.SetVisible(false);
			ranking_Num_Text.SetVisible(false);

			int nlistNum = i+1;
			// Ranks 1 to 3 get their own numbered image, for example hd_7rzlb_mingci2 for rank 2.
			// Ranks 4 and up share mingci4 and show the number as text.
			if( nlistNum < 4)
			{
				ranking_Num_Img.Load("hd_7rzlb_mingci"+nlistNum,false);
				ranking_Num_Img.SetVisible(true);
			}
			else
			{
				ranking_Num_Img.Load("hd_7rzlb_mingci4",false);
				ranking_Num_Text.SetText(nlistNum.ToString());
				ranking_Num_Img.SetVisible(true);
				ranking_Num_Text.SetVisible(true);
			}

			List<UIText> RewardNumL = new List<UIText>();
			List<UIIcon> RewardIconL = new List<UIIcon>();
			// Each row has four reward slots, all hidden here; a slot is shown again only if a
			// reward entry fills it.
			for( int j =0 ;j<4;j++)
			{
				UIText reward_text = (UIText)e.m_Collection.GetObject("text_AwardNum_"+(j+1), UIObject.UIObjectType.Text);
				UIIcon reward_Icon = (UIIcon)e.m_Collection.GetObject("icon_Award_"+(j+1), UIObject.UIObjectType.Icon);
				reward_text.SetVisible(false);
				reward_Icon.SetVisible(false);
				
				RewardNumL.Add(reward_text);
				RewardIconL.Add(reward_Icon);
			}

			List<UIGetRewards.RewardInfo>	rewards = new List<UIGetRewards.RewardInfo>();
			string itemss = null;
			// Both branches amount to taking the first row with i <= m_nextdefineid - 1. For
			// example, with rows whose next ids are 3 and 10, rows i 0 to 2 get the first row's
			// rewards and i 3 to 9 get the second's. The subtraction is unsigned, so a next id of
			// 0 wraps to UInt32.MaxValue and matches any row index.
			for(int k = 0 ; k < m_ZhanliAward_Config.Count ; k++)
			{
				if( i == m_ZhanliAward_Config[k].m_nextdefineid-1)
				{
					itemss = m_ZhanliAward_Config[k].m_rewards;
					break;
				}else if(i <= m_ZhanliAward_Config[k].m_nextdefineid-1)
				{
					itemss = m_ZhanliAward_Config[k].m_rewards;
					break;
				}
			}
			// A reward string is a list of "type-id-count" entries separated by ';'. Any entry
			// that does not split into exactly three parts is skipped, but its slot index is still
			// used up.
			string[] rewardEntries = itemss.Split(';');
			for ( int j  = 0; j < rewardEntries.Length ; j ++ )
			{
				string pak = rewardEntries[j];
				string[] pak2 = pak.Split('-');
				if( pak2.Length == 3 )
				{
					UInt32	rewardId = Convert.ToUInt32(pak2[1]);
					UInt32	num = Convert.ToUInt32(pak2[2]);
					UInt32	itemType = Convert.ToUInt32(pak2[0]);
					Item.Config rewardItem = null;
					rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType,rewardId);

					// Entry j fills slot j. rewardItem is declared inside the loop, so each icon's
					// callback captures its own item.
					RewardIconL[j].LoadItem(rewardItem);
					RewardIconL[j].m_pCallBack = () => showAwardsInfo (rewardItem);
					RewardIconL[j].SetVisible(true);
					RewardNumL[j].SetText("X"+num);
					RewardNumL[j].SetVisible(true);
				}
			}
		}

		aLIst.AdjustSize();
	}

	internal void createPaihangList()
	{
		UIList paihangLIst =  (UIList)m_uiPanel_Day7ZhanliPaihang.GetObject("list_Paihang", UIObject.UIObjectType.List);
		UIList.Element e = null;
		// Builds one row per entry of the ranking reply, in reply order.
		for (int i = 0;i < m_GetList.list.Count ; i++)
		{
			e = paihangLIst.AddLine(0,false,true);

			UIText name_Text = (UIText)e.m_Collection.GetObject("text_name", UIObject.UIObjectType.Text);
			name_Text.SetText(m_GetList.list[i].name);

			UIText dengji_Text = (UIText)e.m_Collection.GetObject("text_dengji", UIObject.UIObjectType.Text);
			dengji_Text.SetText(string.Format(StringManager.GetString("DAY7ZHANLI_0"),m_GetList.list[i].level));
			
			UIText zhandouli_Text = (UIText)e.m_Collection.GetObject("text_Zhandouli", UIObject.UIObjectType.Text);
			zhandouli_Text.SetText(string.Format(StringManager.GetString("DAY7ZHANLI_2"),m_GetList.list[i].zdl));

			UIText juntuan_Text = (UIText)e.m_Collection.GetObject("text_Juntuan", UIObject.UIObjectType.Text);
			// For an empty faction, the label template is formatted with an empty value, and the
			// JUNTUAN_NO text is appended after a "#cffffff" colour code.
			if( m_GetList.list[i].faction != "" )
			{
				juntuan_Text.SetText(string.Format(StringManager.GetString("DAY7ZHANLI_1"),m_GetList.list[i].faction));
			}else
			{
				string yesStr = string.Format(StringManager.GetString("DAY7ZHANLI_1"),"");
				string noStr = string.Format(StringManager.GetString("JUNTUAN_NO"));
				juntuan_Text.SetText(yesStr+"#cffffff"+noStr);
			}
			
			UIImage ranking_Num_Img = (UIImage)e.m_Collection.GetObject("image_Num_Rank", UIObject.UIObjectType.Image);
			UIText ranking_Num_Text = (UIText)e.m_Collection.GetObject("text_Num_Rank", UIObject.UIObjectType.Text);
			ranking_Num_Text.SetVisible(false);
			// Uses the rank field from the reply rather than the row index to pick the rank image.
			if( m_GetList.list[i].rank < 4)
			{
				ranking_Num_Img.Load("hd_7rzlb_mingci"+m_GetList.list[i].rank,false);
				ranking_Num_Text.SetVisible(false);
			}
			else
			{
				ranking_Num_Img.Load("hd_7rzlb_mingci4",false);
				ranking_Num_Text.SetVisible(true);
				ranking_Num_Text.SetText(m_GetList.list[i].rank.ToString());
			}

			UIIcon head_Icon = (UIIcon)e.m_Collection.GetObject("icon_PlayHead", UIObject.UIObjectType.Icon);

			// Every head icon is loaded with the local player's quality, not a value from the row.
			head_Icon.Load(m_GetList.list[i].icon.ToString(),RoleInfo.m_uQuality,Item.ItemType.Partner,0);

			UIButton otherZhenrong_Btn = (UIButton)e.m_Collection.GetObject("button_ShowZhenrong", UIObject.UIObjectType.Button);
			// Copies i into idx, because a C# for-loop variable is shared across iterations;
			// capturing i directly would make every button use the final count.
			int idx = i;
			otherZhenrong_Btn.m_pCallBack = () => getOtherZhenrong(idx);
		}

		paihangLIst.AdjustSize();
	}

	void getOtherZhenrong(int idx)
	{
		FormationManager.OpenPlayerFormation(m_GetList.list[idx].playerId);
	}

	/// <summary>
	/// Sends the claim request only; all UI changes wait for the reply in onUpdateGetPaihangAward.
	/// </summary>
	void getPaihangAward()
	{
		CS_Day7ZdlGetRewards packet = new CS_Day7ZdlGetRewards();
		Network.Send(packet);
	}

	void onUpdateGetPaihangAward(GaldevioPacket p)
	{
		Debug.Log("onUpdateGetPaihangAward");
		SC_Day7ZdlGetRewardsRet packet = new SC_Day7ZdlGetRewardsRet(p);
		if( packet != null )
		{
			// A non-zero error code, or a getid matching no config row, leaves the screen
			// unchanged.
			if(packet.errorcode == 0)
			{
				for( int i = 0 ; i< m_ZhanliAward_Config.Count ; i ++ )
				{
					if( packet.getid == m_ZhanliAward_Config[i].m_defineid )
					{
						//领奖提示框---------------------------
						List<UIGetRewards.RewardInfo>	rewards = new List<UIGetRewards.RewardInfo>();
						// Parses the same "type-id-count" format as createAwardViewList, but
						// builds RewardInfo entries for the result popup instead of filling slots.
						string itemss = m_ZhanliAward_Config[i].m_rewards;
						string[] aa = itemss.Split(';');
						for ( int j  = 0; j < aa.Length ; j ++ )
						{
							string pak = aa[j];
							string[] pak2 = pak.Split('-');
							if( pak2.Length == 3 )
							{
								UInt32	rewardId = Convert.ToUInt32(pak2[1]);
								UInt32	num = Convert.ToUInt32(pak2[2]);
								UInt32	itemType = Convert.ToUInt32(pak2[0]);
								Item.Config rewardItem = null;
								rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType,rewardId);

								UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
								info.id = rewardId;
								info.num = num;
								info.itemtype = (byte)itemType;
								rewards.Add(info);
							}
						}
						UIGetRewards.ShowResult(rewards);
						//--------------------------------------
						button_GetAward.SetState(2);
						UIText text_getAward = (UIText)m_uiPanel.GetObject("text_BtnGet", UIObject.UIObjectType.Text);
						text_getAward.SetText(string.Format(StringManager.GetString("GUILD_UYILINGQ")));
						m_uiPanel.SetObjectVisible("button_GetAward",false);
						m_uiPanel.SetObjectVisible("text_BtnGet",false);
						m_uiPanel.SetObjectVisible("image_yilingqu",true);
						m_red_bool = false;
						judgeRed(m_red_bool);
					}
				}
			}
		}
	}
	
	void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
	}

	/// <summary>
	/// Both arrow checks run every frame, but each one returns early unless its own child panel
	/// currently exists.
	/// </summary>
	internal override void OnUpdate()
	{
		judgeDayArrowShow();
		judgeWeekArrowShow();
		CountDownTime();
	}
	void judgeDayArrowShow()
	{
		// The arrow objects are not nulled when their panel is destroyed, so the panel check below
		// is the real guard.
		if(m_ListArrowObj_Day == null || m_ListShangObj_Day == null )
			return;
		if( m_uiPanel_Day7ZhanliAward == null)
			return;

		UIList aLIst =  (UIList)m_uiPanel_Day7ZhanliAward.GetObject("list_ZhanliAward", UIObject.UIObjectType.List);
				
		// Both arrows stay hidden while the list is still moving.
		if( aLIst.m_Scroll.m_bRolling )
		{
			m_ListArrowObj_Day.SetVisible(false);
			m_ListShangObj_Day.SetVisible(false);
			return;
		}

		// The up arrow appears once the list has scrolled at least one unit from the top.
		if( aLIst.m_Scroll.m_fSlider < 1f )
		{
			m_ListShangObj_Day.SetVisible(false);
		}
		else
		{
			m_ListShangObj_Day.SetVisible(true);
		}
		
		// The down arrow needs more than 10 units of content left below the view. For example,
		// with element size 1000 and list size 400, a slider at 500 gives 410 <= 500, so it is
		// shown; at 600 it gives 410 <= 400, so it is hidden.
		if( aLIst.m_fListSize + 10 <= aLIst.m_fElementSize - aLIst.m_Scroll.m_fSlider )
		{
			m_ListArrowObj_Day.SetVisible(true);
		}
		else
		{
			m_ListArrowObj_Day.SetVisible(false);
		}
	}

	/// <summary>
	/// Same rules as judgeDayArrowShow, applied to the ranking panel's list and arrows.
	/// </summary>
	void judgeWeekArrowShow()
	{
		if(m_ListArrowObj_Week == null || m_ListShangObj_Week == null )
			return;
		
		if( m_uiPanel_Day7ZhanliPaihang == null)
			return;

		UIList aLIst =  (UIList)m_uiPanel_Day7ZhanliPaihang.GetObject("list_Paihang", UIObject.UIObjectType.List);

		if( aLIst.m_Scroll.m_bRolling )
		{
			m_ListArrowObj_Week.SetVisible(false);
			m_ListShangObj_Week.SetVisible(false);
			return;
		}

		if( aLIst.m_Scroll.m_fSlider < 1f )
		{
			m_ListShangObj_Week.SetVisible(false);
		}
		else
		{
			m_ListShangObj_Week.SetVisible(true);
		}
		
		if( aLIst.m_fListSize + 10 <= aLIst.m_fElementSize - aLIst.m_Scroll.m_fSlider )
		{
			m_ListArrowObj_Week.SetVisible(true);
		}
		else
		{
			m_ListArrowObj_Week.SetVisible(false);
		}
	}

	/// <summary>
	/// At most one second is ticked per frame, even after a long frame; any extra time remains in
	/// m_add_time and is worked off over the following frames.
	/// </summary>
	void CountDownTime()
	{
		m_add_time += GameRoot.m_fTimeSinceLastFrame;

		if( m_add_time < 1 )
			return;

		// The value shown is the one before the decrement. A counter of 1 shows one second on this
		// tick and "over" on the next.
		int zdl_Time = (int)ActivityManage.m_endtime;
		int zhanli_Time = (int)ActivityManage.m_encendtime;
		if( zdl_Time > 0)
		{
			string TimeShow =  GetOnlineStringByNum((int)ActivityManage.m_endtime);
			m_text_EndTime_1.SetText(TimeShow);
			ActivityManage.m_endtime -= 1;
		}
		else
		{
			m_text_EndTime_1.SetText(StringManager.GetString("ACTIVITY_OVER"));
		}
		
		if( zhanli_Time > 0)
		{
			string TimeShow =  GetOnlineStringByNum((int)ActivityManage.m_encendtime);
			m_text_EndTime_2.SetText(TimeShow);
			ActivityManage.m_encendtime -= 1;
		}
		else
		{
			m_text_EndTime_2.SetText(StringManager.GetString("ACTIVITY_OVER"));
		}
		
		// Subtracting 1 instead of zeroing keeps the fraction. For example, 1.25 leaves 0.25
		// toward the next tick.
		m_add_time -= 1;
	}
	
	//活动日期
	internal string GetOnlineStringByNum(int timeNum)
	{
		// Formats seconds as days, hours, minutes and seconds with localized unit words. For
		// example, 90061 gives 1 day, 1 hour, 1 minute and 1 second.
		string mstr = "";
		int month = timeNum/(86400*4*7);
		int week = timeNum/(86400*7);
		// Days are not wrapped at weeks or months, so a count of 8 days prints as 8.
		int day = timeNum/(24*60*60);
		int hour = (timeNum/3600)%24;
		int minute = (timeNum%3600)/60;
		int second = timeNum%60;
		mstr = day.ToString()+StringManager.GetString("TIME_DAY")+hour.ToString()+StringManager.GetString("TIME_HOUR")+minute.ToString()+StringManager.GetString("TIME_MINUTE")+second.ToString()+StringManager.GetString("TIME_SECOND");
		
		return mstr;
	}

	protected override void OnDestroy()
	{
		// The main panel is destroyed unconditionally; the child panels are destroyed only if they
		// exist, then nulled.
		m_uiPanel.Destroy();
		if( m_uiPanel_Day7ZhanliAward != null)
		{
			m_uiPanel_Day7ZhanliAward.Destroy();
			m_uiPanel_Day7ZhanliAward = null;
		}
		if( m_uiPanel_Day7ZhanliPaihang != null)
		{
			m_uiPanel_Day7ZhanliPaihang.Destroy();
			m_uiPanel_Day7ZhanliPaihang = null;
		}
	}
}
