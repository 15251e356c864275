/*
 * Runs the arena ranking screen. On creation it registers two server reply handlers, builds the
 * panel and asks the server for the player list; the reply rebuilds a scrolling list with a
 * three-slot first row and six-slot rows after it, scrolls to the local player and fills the rank
 * and reward texts. Each frame OnUpdate moves the background with the scroll, loads or destroys 3D
 * models as rows enter or leave the view, and animates message bubbles. ShowOnePalyer refills
 * m_MessageList on every list rebuild, and UpdateMessageTalk reads it. Click handlers read the
 * ArenaPlayerInfo stored as user data on the clicked object.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIArena : IGameUI<UIArena> 
{
	/// <summary>
	/// Total life in seconds of one message bubble; UpdateMessageTalk splits it into a grow, a hold
	/// and a shrink phase.
	/// </summary>
	const float MSG_TALK_INTERVAL = 2.0f;
	/// <summary>
	/// One player's message bubble: the slot's background image and text, and the seconds left to
	/// show it. Zero or less means hidden and free to be picked again.
	/// </summary>
	class MessageTalk
	{
		public UIImage 		_imgBG = null;
		public UIText 		_txtMessage = null;
		public float 		_fTime = 0.0f;
	}
	
	UIPanel 			m_uiPanel 			= null;					//主界面	
	UIList				m_listPlayers		= null;					//玩家列表
	UIText				m_txtCurRank		= null;					//当前排名
	UIText				m_txtRankReward0	= null;					//当前排名奖励
	UIText				m_txtRankReward1	= null;					//当前排名奖励
	UIText				m_txtRewardTips		= null;					//当前排名奖励
	UIEdit	 			m_editMessage 		= null;					//留言编辑框
	UIImage	 			m_imageBG 			= null;					//整个界面的背景
	//---列表
	List<ArenaPlayerInfo> ListPlayers		= new List<ArenaPlayerInfo>();
	/// <summary>
	/// Set by ShowOnePalyer when an entry's PlayerID equals the local guid; stays null if the
	/// player is not in the list.
	/// </summary>
	ArenaPlayerInfo		m_pMyInfo			= null;					//自己的数据
	/// <summary>
	/// Set in OnCreate only when the last fight was won and the rank number went down.
	/// </summary>
	bool				m_bRankChange		= false;				//是否需要显示上升窗口
	uint				m_unCurRank			= 0;					//当前排名
	List<MessageTalk>	m_MessageList		= new List<MessageTalk>();
	/// <summary>
	/// Countdown to the next random bubble. It starts at 0, so the first frame with messages picks
	/// one at once.
	/// </summary>
	float				m_fRefreshTime		= 0.0f;
	//---留言
	string				m_strMyMessage	= "";
	protected override void OnCreate()
	{
		Register((int)MSG_ID.MSG_ARENA_PLAYER_LIST, OnGetPlayerListMsg);
		Register((int)MSG_ID.MSG_ARENA_SET_MSG, OnGetSetMessageResult);
		m_uiPanel = UIManager.CreatePanel("ui/uiarena.xml");
		m_uiPanel.SetCallBack("btnclose",				OnClickClose);
		m_uiPanel.SetCallBack("btn_buzhen",				OnClickBuZhen);
		m_uiPanel.SetCallBack("btn_rank",				OnClickRank);
		m_uiPanel.SetCallBack("btn_shop",				OnClickShop);
		m_uiPanel.SetCallBack("btn_backmain",			OnButtonBackMain);
		m_uiPanel.SetCallBack("btnliuyan",				OnButtonMessage);
		//---列表
		m_listPlayers = (UIList)m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List);
		// The list is stretched to the full screen height before Initialize, so its scroll is set
		// up with that height.
		m_listPlayers.m_Rect.m_fTop = 0.0f;
		m_listPlayers.m_Rect.m_fBottom = UIManager.m_fScreenHeight;
		m_listPlayers.m_fHeight = m_listPlayers.m_Rect.GetHeight();
		m_listPlayers.Initialize();
		m_listPlayers.m_Scroll.m_bCanOverMove = false;
		m_txtCurRank		= (UIText)m_uiPanel.GetObject("txt_cur_rank", 		UIObject.UIObjectType.Text);
		m_txtRankReward0	= (UIText)m_uiPanel.GetObject("txt_rank_reward0", 	UIObject.UIObjectType.Text);
		m_txtRankReward1	= (UIText)m_uiPanel.GetObject("txt_rank_reward1", 	UIObject.UIObjectType.Text);
		m_txtRewardTips		= (UIText)m_uiPanel.GetObject("txt_reward_tips", 	UIObject.UIObjectType.Text);
		//---留言
		m_editMessage = (UIEdit)m_uiPanel.GetObject("editLiuYan", UIObject.UIObjectType.Edit);
		
		//--背景
		m_imageBG			= (UIImage)m_uiPanel.GetObject("arena_bg",				UIObject.UIObjectType.Image);
		//---商店红点
		m_uiPanel.SetObjectVisible("reddot_shop", ShopManager.CheckShopReward(UIShopExchange.ShopType.Arena));
		ArenaManager.UpdateArenaShopState();
		// A smaller rank number is a better place, e.g. a move from 15 to 8 passes this test. The
		// win flag is cleared so that reopening the screen does not show the popup again.
		if(ArenaManager.m_nWinFlag > 0 && ArenaManager.m_nCurRank < ArenaManager.m_nOldRank)
		{
			m_bRankChange = true;
			ArenaManager.m_nWinFlag = 0;
		}
		SetMessageVisible(false);
		
		ShowMoney();
		// The reply arrives in OnGetPlayerListMsg, which rebuilds the list.
		SendGetPlayerListMsg();
		// Runs before the list reply arrives, so it uses only ArenaManager's ranks and RoleInfo.
		ShowRankUpResult();
		List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
		list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		list.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
		list.Add(UIMoneyInfoList.MoneyType.E_MENGWANG);
		list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// Instance(true) creates the money bar for these four currencies; the next two calls use
		// Instance(false) to get that same bar, attach it to this panel and set its depth from the
		// panel's depth.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(list, 200, 0, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
		IGameUI<UIMoneyInfoList>.Instance(false).SetDepth(m_uiPanel.m_fDepth - 3000);
		
		// The handler only refreshes the shop red dot.
		RegEvent(EventManager.EventType.MoneyChange, ShowMoney);
		AudioManager.SetMusic("audio/yinyue_xinzhanrukou.wav.audio");
	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	internal override void OnUpdate()
	{
		// While a guide is running and the rank-change popup is open, guide list 0 is started
		// again on every frame.
		if(GuideManager.m_Guide != null)
		{
			if(IGameUI<UIArenaRankChange>.Instance(false) != null)
			{
				GuideManager.StartGuideList(0, false);
			}
		}
		if(m_listPlayers != null)
		{
			if(m_listPlayers.m_Scroll.m_bRolling)
			{
				if(m_imageBG != null)
				{
					// Scroll position divided by element size gives the value SetArenaBGSlider
					// expects.
					float fSlider = m_listPlayers.m_fSliderValue / m_listPlayers.m_fElementSize;
					SetArenaBGSlider(fSlider);
				}
				// Models are only loaded or freed while the list scrolls; when it is still,
				// nothing changes.
				HideInvisiblePartner();
			}
		}
		UpdateMessageTalk();
	}
	/// <summary>
	/// Moves the background against the scroll. Example: image height 2000, screen height 1000,
	/// fSlider 0.5 gives offset -500 and top = initial Y - 500. The move is applied only if the
	/// image would still cover the whole screen; otherwise it keeps its last position.
	/// </summary>
	void SetArenaBGSlider(float fSlider)
	{
		float fOffset = -fSlider * ((float)m_imageBG.m_Rect.GetHeight() - UIManager.GetUIScreenHeight());
		float fTop = m_imageBG.m_fInitY + fOffset;
		float fBottom = fTop + m_imageBG.m_fInitHeight;
		if(fTop <= 0 && fBottom >= UIManager.GetUIScreenHeight())
		{
			m_imageBG.m_Rect.m_fTop = m_imageBG.m_fInitY + fOffset;
			m_imageBG.m_Rect.m_fBottom = m_imageBG.m_Rect.m_fTop + m_imageBG.m_fInitHeight;
		}
	}
	/// <summary>
	/// Rows inside the view get their 3D objects initialized again, with the special animation name
	/// reset. Rows outside have them destroyed, so only models in view stay loaded.
	/// </summary>
	void HideInvisiblePartner()
	{
		if(m_listPlayers != null)
		{
			int nCount = m_listPlayers.m_ListElement.Count;
			for(int i = 0; i < nCount; ++i)
			{
				UIList.Element e = m_listPlayers.m_ListElement[i];
				// A row counts as in view when it overlaps 0..m_fListSize. Example: offset -100
				// and size 300 reach down to 200, so the row is in view.
				if(e.m_fOffset + e.m_fSize >= 0 && e.m_fOffset < m_listPlayers.m_fListSize)
				{
					UIObjectCollection collection = e.m_Collection;
					int nCountj = collection.m_ListObject.Count;
					for(int j = 0; j < nCountj; ++j)
					{
						if(collection.m_ListObject[j].m_bVisible && collection.m_ListObject[j].m_eType == UIObject.UIObjectType.Object3D)
						{
							collection.m_ListObject[j].Initialize();
							UIObject3D obj = (UIObject3D)collection.m_ListObject[j];
							if(obj != null)
							{
								obj.m_strSpecialAnimName = "jjc";
							}
						}
					}
				}
				else
				{
					UIObjectCollection collection = e.m_Collection;
					int nCountj = collection.m_ListObject.Count;
					for(int j = 0; j < nCountj; ++j)
					{
						if(collection.m_ListObject[j].m_bVisible && collection.m_ListObject[j].m_eType == UIObject.UIObjectType.Object3D)
						{
							collection.m_ListObject[j].Destroy();
						}
					}
				}
			}
		}
	}
	//点击关闭界面
	void OnClickClose()
	{
		// If skip data is stored, go back through it; otherwise open the star menu on the arena
		// type.
		IGameUI<UIArena>.Close(false);
		if(GameUIManager.m_kipUiData.Count>0){
			GameUIManager.skipBackExcludeMain();
		}else{
			IGameUI<UIStarMenu>.Instance(true).showTypeBtn(UIStarMenu.MenuType.eJingji,0f);
		}
	}
	//点击布阵界面
	void OnClickBuZhen()
	{
		IGameUI<UIArena>.Close(false);
		// The arena reopens when the formation window closes.
		IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate()
		{
			IGameUI<UIArena>.Instance(true);
		};
	}
	//点击排行榜界面
	void OnClickRank()
	{
		IGameUI<UIArenaRank>.Instance(true);
	}
	//点击商店界面
	void OnClickShop()
	{
		// Records a skip entry so the shop can return here, then clears the open UIs before
		// showing the arena shop.
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1,true);
		GameUIManager.Clear();
	
		IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_ARENA);
	}
	
	
	void ShopCallBack()
	{
		IGameUI<UIArena>.Instance(true);
	}
	//点击回到主城
	void OnButtonBackMain()
	{
		GameUIManager.ClearAllSkipData();
		GameUIManager.Clear();
		GameUIManager.ShowMainUI();
		AudioManager.SetMusic("audio/yinyue_zhucheng.wav.audio");
	}
	//点击发送留言按钮
	void OnButtonMessage()
	{
		// An empty or null input shows a tip and sends nothing. The server result comes back in
		// OnGetSetMessageResult.
		if( m_editMessage.m_strInput == null || m_editMessage.m_strInput == "")
		{
			TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR"), 2);
		}
		else
		{			
			m_strMyMessage = m_editMessage.m_strInput;
			Network.Send(new CS_ArenaSetMsg{Msg = m_strMyMessage});
		}
	}
	//点击玩家按钮
	void OnClickPlayer()
	{
		// m_pSender is the clicked object; ShowOnePalyer stored the slot's ArenaPlayerInfo in its
		// user data.
		if(UIManager.m_pSender == null) return;
		ArenaPlayerInfo info = (ArenaPlayerInfo)UIManager.m_pSender.m_UserData;
		if(info != null)
		{
			//---如果自身不在前20名，则不能挑战前10名
			if(m_pMyInfo != null && m_pMyInfo.Rank > 20 && info.Rank <= 10)
			{
				TipsManage.ShowTips(StringManager.GetString("ARENA_NO_SELECT_TOP"), 2);
				return;
			}
			if(info.PlayerID == RoleInfo.m_strGuid)
			{
				TipsManage.ShowTips(StringManager.GetString("ARENA_NO_SELECT_SELF"), 2);
				return;
			}
			else if(RoleInfo.m_uEnergy < 2)
			{
				TipsManage.ShowTips(StringManager.GetString("ARENA_NO_ENERGY"), 2);
				IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
			}
			else
			{
				Network.Send(new CS_ArenaEnterBattle{ TargetID = info.PlayerID, Robot = info.Robot, TargetRank=info.Rank, CleanUp = false});
				PostInfo.Post(PostInfo.EPostType.ARENA_FIGHT);
				// Kept so ShowRankUpResult can show this opponent after a win.
				ArenaManager.m_CurTarget = info;
				
			}
		}
	}
	//点击扫荡按钮
	void OnClickSaoDang()
	{
		if(UIManager.m_pSender == null) return;
		ArenaPlayerInfo info = (ArenaPlayerInfo)UIManager.m_pSender.m_UserData;
		if(info != null)
		{
			// Uses the same 2-energy threshold as a challenge before opening the sweep window.
			if(RoleInfo.m_uEnergy >= 2)
				IGameUI<UIArenaSaoDang>.Instance(true).SetSaodangInfo(info.PlayerID,info.Robot,info.Rank);
			else
			{
				TipsManage.ShowTips(StringManager.GetString("ARENA_NO_ENERGY"), 2);
				IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
			}
		}
		
	}
	//发送请求排行列表信息
	void SendGetPlayerListMsg()
	{
		CS_ArenaPlayerList msg = new CS_ArenaPlayerList{};
		Network.Send(msg);
	}
	//返回排行列表信息
	void OnGetPlayerListMsg(GaldevioPacket p)
	{
		SC_ArenaPlayerList info = new SC_ArenaPlayerList(p);
		// Replaces the whole list and rebuilds the view from it.
		ListPlayers = info.List;
		ShowPlayers();
	}
	//返回留言信息
	void OnGetSetMessageResult(GaldevioPacket p)
	{
		SC_ArenaSetMsg info = new SC_ArenaSetMsg(p);
		// Zero means success: the editor is hidden and the list is requested again so the new
		// message appears.
		if(info.errorcode == 0)
		{
			TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_10"), 2);
			SetMessageVisible(false);
			SendGetPlayerListMsg();
		}
		else
		{
			TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_11"), 2);
		}
		
	}
	//显示排行榜
	void ShowPlayers()
	{
		// fTotal adds up the height down to the local player's slot, and the scroll is set from it
		// afterwards.
		m_listPlayers.Clear();
		m_MessageList.Clear();
		float fTotal = 0;
		// Row template 0 has three slots; rows from template 1 have six.
		UIList.Element elment = m_listPlayers.AddLine(0, false);
		fTotal = elment.m_fSize;
		bool myhero= false;
		bool myhero2= false;
		// All three slots of the first row are filled, and slots past the list end are hidden.
		for(int i = 0; i < 3; i++)
		{ 
			if(i < ListPlayers.Count)
			{
				ArenaPlayerInfo info = ListPlayers[i];
				ShowOnePalyer(elment, info, i);
				if(info.PlayerID == RoleInfo.m_strGuid)
				{
					myhero = true;
				}
			}
			else
			{
				ShowOnePalyer(elment, null, i);
			}
		}
		if(ListPlayers.Count>3)
		{
			int moreP = ListPlayers.Count -3;
			// Number of rows, rounded up: 10 players leave 7 after the first three, which gives 2
			// rows.
			int lineT = (moreP%6==0)?moreP/6:moreP/6+1;
			for(int j = 0;j < lineT;j++)
			{	
				 	elment = m_listPlayers.AddLine(1, false);
				bool empty=false;	
				for(int i = 0; i < 6; i++)
				{
					int en =3+j*6+i;
					if(3+j*6+i < ListPlayers.Count)
					{
						ArenaPlayerInfo info = ListPlayers[en];
						ShowOnePalyer(elment, info, i);
						if(info.PlayerID == RoleInfo.m_strGuid)
						{						
							// Only the part of the row up to the player's slot is added. Example:
							// slot i=2 adds 3/6 of the row size.
							fTotal += elment.m_fSize*(((float)i+1)/6.0f);
							myhero = true;
							myhero2 = (info.Msg != ""&& info.Msg !=null);
						}
					}
					else
					{						
						ShowOnePalyer(elment, null, i);
						// At the first empty slot of the last row, the row size is set to a fixed
						// height chosen by how many slots are filled.
						if(!empty)
						{
							if(i==1)
								elment.m_fSize = 190;
							else if(i==2)
								elment.m_fSize = 350;
							else if(i==3)
								elment.m_fSize = 540;
							else if(i==4)
								elment.m_fSize = 710;
							else if(i==5)
								elment.m_fSize = 860;
							empty  =true;
						}
					}
				}
				// Full rows before the local player's row add their whole size; once the player is
				// found, no more rows are added.
				if(!myhero && !empty)
				{
					fTotal+=elment.m_fSize;
				}
			}
		}
		
		m_listPlayers.AdjustSize();
		// During the "jjc04" guide the scroll target is the whole element range instead of the
		// player's row.
		if(GuideManager.IsCurrentGuide("jjc04"))
		{
			fTotal =m_listPlayers.m_Scroll.m_fElementRange;
		}
		// Scrolls so that fTotal ends at the bottom of the view. Example: fTotal 2400 and list
		// size 1000 give 1400.
		float slider = fTotal - m_listPlayers.m_fListSize;
		m_listPlayers.m_Scroll.SetSlider(slider, 0, false);
		if(m_imageBG != null)
		{
			float fSlider = slider / m_listPlayers.m_fElementSize;
			SetArenaBGSlider(fSlider);
		}
		//---列表显示完后显示自己的排名，需要在显示完后显示
		m_txtCurRank.SetText(m_unCurRank.ToString());
		//---奖励
		ArenaConfig.ArenaReward reward = ArenaConfig.GetArenaReward(m_unCurRank);
		if(reward != null)
		{
			// Each reward string is split on '-', and its third field is shown; this needs two
			// entries with at least three fields each.
			string[] tmp = reward.m_strReward[0].Split('-');
			m_txtRankReward0.SetText(tmp[2]);
			tmp = reward.m_strReward[1].Split('-');
			m_txtRankReward1.SetText(tmp[2]);
			m_txtRewardTips.SetText("");
			m_uiPanel.SetObjectVisible("image_reward1", true);
			m_uiPanel.SetObjectVisible("image_reward2", true);
		}
		else
		{
			m_txtRankReward0.SetText("");
			m_txtRankReward1.SetText("");
			m_txtRewardTips.SetText(StringManager.GetString("ARENA_REWARD_TIPS"));
			m_uiPanel.SetObjectVisible("image_reward1", false);
			m_uiPanel.SetObjectVisible("image_reward2", false);
		}
		//---更新扫荡界面
		UpdateSaoDang();
		
	}
	/// <summary>
	/// Fills slot nIndex of a row. Every control is found by its name plus the slot index, and a
	/// null pInfo hides the whole slot.
	/// </summary>
	void ShowOnePalyer(UIList.Element element, ArenaPlayerInfo pInfo, int nIndex)
	{

		if(pInfo != null)
		{
			//-----头像模型
			UIObject3D obj = (UIObject3D)element.m_Collection.GetObject("partner3d_" + nIndex, UIObject.UIObjectType.Object3D);
			obj.Load(pInfo.Model, true,0);
			// The model and the sweep button carry pInfo as user data for OnClickPlayer,
			// OnClickSaoDang and UpdateSaoDang.
			obj.m_pCallBack = OnClickPlayer;
			obj.m_UserData = pInfo;
			obj.m_strSpecialAnimName = "jjc";
			//----扫荡按钮
			UIButton objBtn = (UIButton)element.m_Collection.GetObject("btn_saodang_" + nIndex, UIObject.UIObjectType.Button);
			objBtn.m_pCallBack = OnClickSaoDang;
			objBtn.m_UserData = pInfo;
			//----名字
			UIText	objName = (UIText)element.m_Collection.GetObject("txt_name_" + nIndex, UIObject.UIObjectType.Text);
			objName.SetText(pInfo.Name);
			//----排名
			UIText objRank = (UIText)element.m_Collection.GetObject("txt_rank_" + nIndex, UIObject.UIObjectType.Text);
			//----战斗力
			UIText objAtk = (UIText)element.m_Collection.GetObject("txt_atk_" + nIndex, UIObject.UIObjectType.Text);
			//----背景
			UIImage objImgBg0 = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "0", UIObject.UIObjectType.Image);
			UIImage objImgBg1 = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "1", UIObject.UIObjectType.Image);
			UIImage objImgBg2 = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "2", UIObject.UIObjectType.Image);
			UIImage objImgBg3 = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "3", UIObject.UIObjectType.Image);
			UIImage objImgBg4 = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "4", UIObject.UIObjectType.Image);
			UIImage objImgBg5 = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "5", UIObject.UIObjectType.Image);
			// The local player's slot keeps only background 0. Other slots keep 1, 4 and 5, with
			// other images for ranks up to 10. UpdateSaoDang may change these backgrounds again.
			if(pInfo.PlayerID == RoleInfo.m_strGuid)
			{
				objImgBg1.SetVisible(false);
				objImgBg2.SetVisible(false);
				objImgBg3.SetVisible(false);
				objImgBg4.SetVisible(false);
				objImgBg5.SetVisible(false);
			}
			else
			{
				objImgBg0.SetVisible(false);
				objImgBg2.SetVisible(false);
				objImgBg3.SetVisible(false);
				if(pInfo.Rank <= 10)
				{
					objImgBg1.Load("zjjc_kaoqiandiban",false);
					objImgBg4.Load("zjjc_kaoqiandibanzhong",false);
					objImgBg5.Load("zjjc_kaoqiandibanxia",false);
				}
			}
			UIImage objHuangguan	=	(UIImage)element.m_Collection.GetObject("item_huangguan_" + nIndex, UIObject.UIObjectType.Image);
			UIImage objMingci		=	(UIImage)element.m_Collection.GetObject("item_paimingdiban_" + nIndex, UIObject.UIObjectType.Image);
			// Ranks 1 to 3 get a crown and a place badge, and their rank item is hidden. Other
			// ranks show the number as text.
			if(pInfo.Rank == 1)
			{
				objHuangguan.Load("zjjc_jinguan",false);
				objMingci.Load("zjjc_diyiming",false);
				element.m_Collection.SetObjectVisible("item_rank_" + nIndex, false);
			}
			else if(pInfo.Rank == 2)
			{
				objHuangguan.Load("zjjc_yinguan",false);
				objMingci.Load("zjjc_dierming",false);
				element.m_Collection.SetObjectVisible("item_rank_" + nIndex, false);
			}
			else if(pInfo.Rank == 3)
			{
				objHuangguan.Load("zjjc_tongguan",false);
				objMingci.Load("zjjc_disanming",false);
				element.m_Collection.SetObjectVisible("item_rank_" + nIndex, false);
			}
			else
			{
				objHuangguan.SetVisible(false);
				objMingci.SetVisible(false);
				objRank.SetText(pInfo.Rank.ToString());
			}
			objAtk.SetText(GameCommon.changeWan(pInfo.Power,100));
			// Records the local player's entry and rank, also in ArenaManager, for gating, rewards
			// and UpdateSaoDang.
			if(pInfo.PlayerID == RoleInfo.m_strGuid)
			{
				m_pMyInfo = pInfo;
				m_unCurRank = pInfo.Rank;
				ArenaManager.m_nCurRank = m_unCurRank;
			}
			
			//---留言
			if(pInfo.Msg != "" && pInfo.Msg != null)
			{
				MessageTalk message = new MessageTalk();
				message._imgBG = (UIImage)element.m_Collection.GetObject("img_message_bg_" + nIndex, UIObject.UIObjectType.Image);
				message._txtMessage = (UIText)element.m_Collection.GetObject("txt_message_" + nIndex, UIObject.UIObjectType.Text);
				message._txtMessage.SetText(pInfo.Msg);	
				message._fTime = 0.0f;
				m_MessageList.Add(message);
			}
			
		}
		else
		{
			element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "0", false);
			element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "1", false);
			element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "2", false);
			element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "3", false);
			element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "4", false);
			element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "5", false);
			element.m_Collection.SetObjectVisible("item_huangguan_" + nIndex, false);
			element.m_Collection.SetObjectVisible("item_paimingdiban_" + nIndex, false);
			element.m_Collection.SetObjectVisible("partner3d_" + nIndex, false);
			element.m_Collection.SetObjectVisible("txt_name_" + nIndex, false);
			element.m_Collection.SetObjectVisible("item_rank_" + nIndex, false);
			element.m_Collection.SetObjectVisible("txt_rank_" + nIndex, false);
			element.m_Collection.SetObjectVisible("img_zhanli_" + nIndex, false);
			element.m_Collection.SetObjectVisible("txt_atk_" + nIndex, false);
			element.m_Collection.SetObjectVisible("btn_saodang_" + nIndex, false);
			element.m_Collection.SetObjectVisible("txt_saodang_" + nIndex, false);
		}
		// Bubbles start hidden for every slot, filled or empty.
		element.m_Collection.SetObjectVisible("img_message_bg_" + nIndex, false);
		element.m_Collection.SetObjectVisible("txt_message_" + nIndex, false);
		
	}
	//更新扫荡界面
	void UpdateSaoDang()
	{
		// Walks each row's slots in order and stops at the first slot whose model has no user
		// data, because filled slots come before empty ones. Sweep is hidden for ranks equal to or
		// better than the player's own, or while the feature is locked. Example: at own rank 12,
		// ranks 1 to 12 have no sweep and 13 and below do.
		bool bSelfOpenSaodang = OpenLimit.GetOpen((int)FunOpenLimitIndex.FUNC_ARENA_SAODANG);
		for(int i = 0; i < m_listPlayers.m_ListElement.Count; ++i)
		{
			UIList.Element element = m_listPlayers.m_ListElement[i];
			for(int j = 0; j < 6; ++j)
			{
				//----头像模型
				UIObject obj = element.m_Collection.GetObject("partner3d_" + j, UIObject.UIObjectType.Object3D);
				if(obj != null && obj.m_UserData != null)
				{
					ArenaPlayerInfo info = (ArenaPlayerInfo)obj.m_UserData;
					if(info != null && (info.Rank <= ArenaManager.m_nCurRank || !bSelfOpenSaodang))
					{
						element.m_Collection.SetObjectVisible("btn_saodang_" + j, false);
						element.m_Collection.SetObjectVisible("txt_saodang_" + j, false);
					}
					else
					{
						//----背景
						UIImage objImgBg0 = (UIImage)element.m_Collection.GetObject("item_bg_" + j + "0", UIObject.UIObjectType.Image);
						UIImage objImgBg1 = (UIImage)element.m_Collection.GetObject("item_bg_" + j + "1", UIObject.UIObjectType.Image);
						UIImage objImgBg2 = (UIImage)element.m_Collection.GetObject("item_bg_" + j + "2", UIObject.UIObjectType.Image);
						UIImage objImgBg3 = (UIImage)element.m_Collection.GetObject("item_bg_" + j + "3", UIObject.UIObjectType.Image);
						UIImage objImgBg4 = (UIImage)element.m_Collection.GetObject("item_bg_" + j + "4", UIObject.UIObjectType.Image);
						UIImage objImgBg5 = (UIImage)element.m_Collection.GetObject("item_bg_" + j + "5", UIObject.UIObjectType.Image);
						objImgBg0.SetVisible(false);
						objImgBg4.SetVisible(false);
						objImgBg5.SetVisible(false);
						objImgBg1.SetVisible(true);
						objImgBg2.SetVisible(true);
						objImgBg3.SetVisible(true);
						if(info.Rank <= 10)
						{
							objImgBg1.Load("zjjc_kaoqiandiban",false);
							objImgBg2.Load("zjjc_kaoqiandibanzhong",false);
							objImgBg3.Load("zjjc_kaoqiandibanxia",false);
						}
					}
				}
				else
				{
					break;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Only refreshes the shop red dot, on creation and on each MoneyChange event.
	/// </summary>
	void ShowMoney()
	{
		m_uiPanel.SetObjectVisible("reddot_shop", ShopManager.CheckShopReward(UIShopExchange.ShopType.Arena));
	}
	//显示排名情况窗口
	void ShowRankUpResult()
	{
		// The player's info is built from RoleInfo with the new rank, and the stored target gets
		// the old rank, so the popup shows both sides after the swap.
		if(m_bRankChange)
		{
			ArenaPlayerInfo pMyInfo = new ArenaPlayerInfo();
			pMyInfo.Name = RoleInfo.m_strName;
			pMyInfo.Level = RoleInfo.m_uLevel;
			pMyInfo.Power = RoleInfo.m_uFight;
			pMyInfo.Rank = ArenaManager.m_nCurRank;
			pMyInfo.Color = RoleInfo.m_uQuality;
			pMyInfo.Model = RoleInfo.m_uRenderID;
			ArenaManager.m_CurTarget.Rank = ArenaManager.m_nOldRank;
			
			
			
			IGameUI<UIArenaRankChange>.Instance(true).ShowResult(pMyInfo, ArenaManager.m_CurTarget);
		}
	}
	void SetMessageVisible(bool bVisible)
	{
		m_uiPanel.SetObjectVisible("btnliuyan", bVisible);
		m_uiPanel.SetObjectVisible("btnliuyanText", bVisible);
		m_uiPanel.SetObjectVisible("editLiuYan", bVisible);
		m_uiPanel.SetObjectVisible("editLiuYan_text", bVisible);
		// Nine numbered background pieces are toggled together with the edit controls.
		for(int i =0;i<9;i++)
		{
			m_uiPanel.SetObjectVisible("mingrentang_liuyanbg"+i, bVisible);
		}
	}
	//更新飘字
	void UpdateMessageTalk()
	{
		// With a life of 2.0 s: from 2.0 to 1.6 the scale grows 0 to 1, from 1.6 to 0.4 it stays
		// 1, and from 0.4 to 0 it shrinks. Example: at 1.8 the scale is (2.0 - 1.8) / 0.4 = 0.5.
		if(m_MessageList.Count > 0)
		{
			for(int i = 0; i < m_MessageList.Count; ++i)
			{
				MessageTalk message = m_MessageList[i];
				if(message._fTime > 0)
				{
					message._fTime -= GameRoot.m_fTimeSinceLastFrame;
					float fScale = 0.0f;
					const float fTime = 1.6f;
					const float fConstTime = 0.4f;
					if(message._fTime > fTime)
					{
						fScale = Mathf.Lerp(0.0f, 1.0f, (MSG_TALK_INTERVAL - message._fTime) / fConstTime);
					}
					else if(message._fTime > fConstTime)
					{
						fScale = 1.0f;
					}
					else if(message._fTime <= fConstTime)
					{
						fScale = Mathf.Lerp(0.0f, 1.0f, message._fTime / fConstTime);
					}
					message._imgBG.m_bVisible = true;
					message._txtMessage.m_bVisible = true;
					message._imgBG.SetScale(fScale);
					message._txtMessage.SetFontScale(fScale);
				}
				else
				{
					message._imgBG.SetVisible(false);
					message._txtMessage.SetVisible(false);
				}
			}
			// Every 1 to 3 seconds one bubble is picked at random. If it is already showing, that
			// turn passes with no retry.
			m_fRefreshTime -= GameRoot.m_fTimeSinceLastFrame;
			if(m_fRefreshTime < 0)
			{
				m_fRefreshTime = UnityEngine.Random.Range(1.0f, 3.0f);
				// The int overload of Random.Range excludes its upper bound, so the index is
				// always below Count.
				int nRandom = UnityEngine.Random.Range(0, m_MessageList.Count);
				if(nRandom < m_MessageList.Count && m_MessageList[nRandom]._fTime <= 0)
				{
					m_MessageList[nRandom]._fTime = MSG_TALK_INTERVAL;
				}
			}
		}
	}
}
