/// <summary>
/// Shows a challenge page for one chapter. ShowFight stores the chapter, and RefreshPage fills the
/// page from the chapter's first stage: its head icon, name, text and reward icons. The stage's
/// base rewards are always listed; its first-clear rewards follow them only while the chapter info
/// is missing or reports no received star. Clicking a reward opens the item info layer with that
/// slot's counts, and the fight button sends an enter request for the first stage. The lineup
/// button clears the UI and opens the lineup page, whose close callback rebuilds the main, chapter
/// and fight pages from the static chapter copy.
/// </summary>
class FubenFightZhuanji:IGameUI<FubenFightZhuanji>
{
	UIPanel m_uiPanel = null;
	Duplicate.Chapter m_Chapter = null;
	static Duplicate.Chapter m_static_Chapter = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/instance_fight_zhangpeng.xml");
		m_uiPanel.SetCallBack("common_x",OnButtonClose,UIObject.UIObjectType.TypeMax);
	}
	internal void ShowFight(Duplicate.Chapter chapter)
	{
		m_Chapter = chapter;
		// The lineup close callback runs later and reads this static copy, not the instance field.
		m_static_Chapter = chapter;
		RefreshPage();
	}

	internal void RefreshPage()
	{
		m_uiPanel.SetCallBack("common_buzhen",OnButtonBuzhen,UIObject.UIObjectType.TypeMax);
		UIButton button = (UIButton)m_uiPanel.SetCallBack("common_button_blue",OnButtonFight,UIObject.UIObjectType.TypeMax);

		RoleDuplicate.ChapterInfo info = RoleDuplicate.GetChapterInfo(m_Chapter.m_uID);
		// Once a star has been received, the fight button and "txt_challenge" are hidden.
		// Otherwise only "common_challenge" is hidden.
		if ( info != null && info.m_ReceivedStar != 0 )
		{
			button.SetVisible(false);
			m_uiPanel.SetObjectVisible("txt_challenge",false);
		}
		else
		{
			m_uiPanel.SetObjectVisible("common_challenge",false);
		}


		UIImage img = (UIImage)m_uiPanel.GetObject("fb_yeqian_bg0", UIObject.UIObjectType.Image);
		UIText txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
		UIText txtTalk = (UIText)m_uiPanel.GetObject("txt_talk", UIObject.UIObjectType.Text);

		// The chapter must hold at least one stage, because both the header and the rewards come
		// only from index 0.
		Duplicate.Stage stage = (Duplicate.Stage)m_Chapter.m_ListStage[0];
		
		img.m_Render = UIManager.GetRenderConfig(stage.m_strHeadIcon);
		txtName.SetText(stage.m_strName);
		txtTalk.SetText(stage.m_strDesc);

		// Slot count example: 3 base items and 2 first-clear items, with no star received, gives
		// 5. After a star is received it gives 3.
		int nItemCount = 0;
		if ( info != null && info.m_ReceivedStar != 0 )
		{
			//已领取基础奖励
			nItemCount = stage.m_uItem.Length;
		}
		else if( stage.m_uFirstItem != null )
		{
			//基础奖励和 首通奖励
			nItemCount = stage.m_uItem.Length + stage.m_uFirstItem.Length;
		}
		else
		{
			//只有基础奖励
			nItemCount = stage.m_uItem.Length;
		}


		UIImage icon;

		//清空表格
		for (int i=0; i<6; i++)
		{
			icon = (UIImage)m_uiPanel.GetObject("instance_first" + (i+1), UIObject.UIObjectType.Image);
			icon.SetVisible(false);
		}

		for (int i=0; i<nItemCount; i++)
		{
			icon = (UIImage)m_uiPanel.GetObject("instance_first" + (i+1), UIObject.UIObjectType.Image);
			icon.SetVisible(false);

			uint uID = 0;
			uint count = 0;
			uint type = 0;
			uint uCountMax = 0;
			if(i < stage.m_uItem.Length)
			{
				uID = System.Convert.ToUInt32(stage.m_uItem[i].m_uID);
				count = System.Convert.ToUInt32(stage.m_uItem[i].m_uCount);
				type = System.Convert.ToUInt32(stage.m_uItem[i].m_uType);
				uCountMax = System.Convert.ToUInt32(stage.m_uItem[i].m_uCountMax);
			}
			else
			{
				if ( info != null && info.m_ReceivedStar != 0 ) break;			
				uID = System.Convert.ToUInt32(stage.m_uFirstItem[i - stage.m_uItem.Length].m_uID);
				count = System.Convert.ToUInt32(stage.m_uFirstItem[i - stage.m_uItem.Length].m_uCount);
				type = System.Convert.ToUInt32(stage.m_uFirstItem[i - stage.m_uItem.Length].m_uType);
				uCountMax = System.Convert.ToUInt32(stage.m_uFirstItem[i - stage.m_uItem.Length].m_uCountMax);
				icon.SetVisible(true);
			}



			//获取物品类别
			Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)type,uID);
			if(item != null)
			{
				//道具图标	
				UIIcon iconItems = (UIIcon)m_uiPanel.GetObject("itemicon" + (i+1), UIObject.UIObjectType.Icon);
				if(iconItems != null)
				{
					// count and uCountMax are declared inside the loop body, so each icon's
					// delegate keeps the values for its own slot.
					iconItems.m_pCallBack = delegate
					{
						OnIconItem(count,uCountMax);
					};
					iconItems.m_UserData = item;
					iconItems.LoadItem(item);
				}
			}

			UIText itemCount;
			itemCount = (UIText)m_uiPanel.GetObject("itemiconcount" + (i+1), UIObject.UIObjectType.Text);
			if(itemCount != null)
			{
				if(i < stage.m_uItem.Length)
				{
					// A fixed drop shows as "x2". A ranged drop with count 2 and max 5 shows as
					// "x2", then the FUBEN_DROP_RANDOM string, then "5".
					if(stage.m_uItem[i].m_uCount == stage.m_uItem[i].m_uCountMax)
					{
						itemCount.SetText("x" + stage.m_uItem[i].m_uCount.ToString());
					}
					else
					{
						itemCount.SetText("x" + stage.m_uItem[i].m_uCount.ToString() + StringManager.GetString("FUBEN_DROP_RANDOM") + stage.m_uItem[i].m_uCountMax.ToString());
					}
				}
				else
				{
					itemCount.SetText("x" + stage.m_uFirstItem[i - stage.m_uItem.Length].m_uCount.ToString());
				}
			}
		}

		// Hides the leftover reward slots from nItemCount upward. The loop stops at the first
		// index where one of the three objects is not found and the call returns null.
		for(int i=nItemCount; ; i++)
		{
			if(m_uiPanel.SetObjectVisible("itemicon" + (i+1), false) == null)break;			
			if(m_uiPanel.SetObjectVisible("image_item" + (i+1), false) == null)break;
			if(m_uiPanel.SetObjectVisible("itemiconcount" + (i+1), false) == null)break;			
		}
	}//RefreshPage


	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	//打开物品详细信息界面
	void OnIconItem(uint count,uint countMax = 0)
	{
		// The sender is the clicked icon, and its m_UserData holds the Item.Config stored when the
		// slot was filled.
		UIIcon senderIcon = (UIIcon)UIManager.m_pSender;
		Item.Config item = (Item.Config)senderIcon.m_UserData;
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer( item, (int)count, (int)countMax );
	}

	void OnButtonClose()
	{
		IGameUI<FubenFightZhuanji>.Close( false );
	}

	void OnButtonBuzhen()
	{
		// The flag is set after the UI clear and before the lineup page opens.
		GameUIManager.Clear(null);
		RoleDuplicate.duplicateTmpBool = 1;
		
		IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate
		{
			IGameUI<FubenMain>.Instance(true);
			IGameUI<FubenChapter>.Instance(true).ShowPage( Duplicate.NodeType.ChapterTiaozhan , FubenMain.m_LastChapter );			
			IGameUI<FubenFightZhuanji>.Instance(true).ShowFight( m_static_Chapter );
			
		};
	}

	internal void OnButtonFight()
	{
		CS_EnterDup enterDup = new CS_EnterDup();
		enterDup.Type = (byte)m_Chapter.m_NodeType;
		// Only the first stage's ID is sent, matching the stage shown on the page.
		enterDup.DefineID = m_Chapter.m_ListStage[0].m_uID;
		Network.Send(enterDup);
	}//OnButtonFight

}
