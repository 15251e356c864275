/*
 * Drives a limited-time discount shop tab: it builds a panel with six purchase slots, fills them
 * from XianshiManage.m_ShopData, and sends a buy request when a slot's button passes the level and
 * money checks. OnCreate gathers the widgets, registers onBuyRec for packet 8449, then calls
 * refreshPage. refreshPage is also called from outside to bring the panel back after the other two
 * tabs hid it by moving it to (10000,10000). A purchase runs OnBtnBuy, then sendBuyMsg, then the
 * server reply to onBuyRec, with the chosen slot kept in m_Btn_Num, m_Record_Button and
 * m_Record_Product between those calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class ActivityXianshiDaoju : IGameUI<ActivityXianshiDaoju>
{
	/// <summary>
	/// Panel position taken at creation; refreshPage moves the panel back here after a tab switch
	/// parked it off-screen. Static and internal, so it is shared across instances.
	/// </summary>
	internal static float m_fx = 0;
	internal static float m_fy = 0;
	private UIPanel m_uiPanel = null;
	private UIButton m_buttonDaoju = null;
	private UIButton m_buttonChongzhi = null;
	private UIButton m_buttonFuli = null;
	/// <summary>
	/// These parallel lists hold one entry per slot, index 0 to 5, filled in the same order by
	/// OnCreate, so index i in each list refers to the same shop slot.
	/// </summary>
	private List<UIIcon> m_List_Icon = new List<UIIcon>();
	private List<UIText> m_List_Text_IconNum =new List<UIText>();
	private List<UIText> m_List_Text_Name = new List<UIText>();
	private List<UIText> m_List_Text_Yuanjian = new List<UIText>();
	private List<UIText> m_List_Text_Money = new List<UIText>();
	private List<UIImage> m_List_Image_Zhekou = new List<UIImage>();
	private List<UIImage> m_List_Image_Cost = new List<UIImage>();
	private List<UIImage> m_List_Image_Btn_Cost = new List<UIImage>();
	private List<UIButton> m_List_Btn_Buy = new List<UIButton>();

	private UIProgress m_youhuiProgress = null;
	private UIText m_text_Progress = null;
	private UIButton m_button_Chongzhiyouhui = null;

	/// <summary>
	/// Product and button of the slot being bought; they are set by sendBuyMsg and OnBtnBuy before
	/// the request goes out and read by onBuyRec when the reply arrives.
	/// </summary>
	private TimeLimitPreferentialItem m_Record_Product = null;
	private UIButton m_Record_Button = null;
	/// <summary>
	/// Slot index chosen in OnBtnBuy; sendBuyMsg reads it, possibly later, from the message box
	/// callback.
	/// </summary>
	private int m_Btn_Num = 0;

	private UIImage image_DaojuRed = null;
	private UIImage image_ChongzhiRed = null;
	private UIImage image_FuliRed = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiXianshiDaoju.xml");

		// Remembered so refreshPage can restore the position after chooseChongzhi or chooseFuli
		// moved the panel away.
		m_fx = m_uiPanel.m_fX;
		m_fy = m_uiPanel.m_fY;

		// onBuyRec parses packets with code 8449 as S2C_TimeLimitPreferentialBuyProduct.
		Network.Register(8449,onBuyRec);	
		
		UIButton closeButton = (UIButton)m_uiPanel.GetObject("button_CloseDaoju",UIObject.UIObjectType.Button);
		closeButton.m_pCallBack = OnClickClose;
		
		// 新增限时相关菜单
		m_buttonDaoju = (UIButton)m_uiPanel.GetObject("button_Daoju",UIObject.UIObjectType.Button);
		m_buttonChongzhi = (UIButton)m_uiPanel.GetObject("button_Chongzhi",UIObject.UIObjectType.Button);		
		m_buttonFuli = (UIButton)m_uiPanel.GetObject("button_Fuli",UIObject.UIObjectType.Button);

		// This tab starts in state 2 and the other two tab buttons in state 0; the buy buttons use
		// the same state 2 for slots already bought.
		m_buttonDaoju.SetState(2);
		m_buttonChongzhi.SetState(0);
		m_buttonFuli.SetState(0);

		m_buttonChongzhi.m_pCallBack = delegate()
		{
			chooseChongzhi();
		};
		
		m_buttonFuli.m_pCallBack = delegate()
		{
			chooseFuli();
		};

		m_button_Chongzhiyouhui = (UIButton)m_uiPanel.GetObject("button_Chongzhiyouhui",UIObject.UIObjectType.Button);
		
		m_button_Chongzhiyouhui.m_pCallBack = delegate()
		{
			chongzhiyouhuiBtn();
		};
		
		m_youhuiProgress = (UIProgress)m_uiPanel.GetObject("youhuiProgress",UIObject.UIObjectType.Progress);
		m_text_Progress = (UIText)m_uiPanel.GetObject("text_Progress",UIObject.UIObjectType.Text);

		// Widget names are 1-based (icon_Buy_1 to icon_Buy_6) while the list indices are 0-based.
		for(int i=0; i<6; i++)
		{
			UIIcon iconTemp = (UIIcon)m_uiPanel.GetObject("icon_Buy_"+(i+1),UIObject.UIObjectType.Icon);
			m_List_Icon.Add(iconTemp);
			
			UIText textIconNumTemp = (UIText)m_uiPanel.GetObject("text_IconNum_"+(i+1),UIObject.UIObjectType.Text);
			m_List_Text_IconNum.Add(textIconNumTemp);

			UIText textNameTemp = (UIText)m_uiPanel.GetObject("text_Name_"+(i+1),UIObject.UIObjectType.Text);
			m_List_Text_Name.Add(textNameTemp);
			
			UIText textYuanjianTemp = (UIText)m_uiPanel.GetObject("text_Yuanjian_"+(i+1),UIObject.UIObjectType.Text);
			m_List_Text_Yuanjian.Add(textYuanjianTemp);
			
			UIText textMoneyTemp = (UIText)m_uiPanel.GetObject("text_Money_"+(i+1),UIObject.UIObjectType.Text);
			m_List_Text_Money.Add(textMoneyTemp);
		
			UIImage imageZhekouTemp = (UIImage)m_uiPanel.GetObject("image_Zhekou_"+(i+1),UIObject.UIObjectType.Image);
			m_List_Image_Zhekou.Add(imageZhekouTemp);
			
			UIButton btnBuyTemp = (UIButton)m_uiPanel.GetObject("button_Buy_"+(i+1),UIObject.UIObjectType.Button);
			m_List_Btn_Buy.Add(btnBuyTemp);

			UIImage imageBuyCostTemp = (UIImage)m_uiPanel.GetObject("image_cost_"+(i+1),UIObject.UIObjectType.Image);
			m_List_Image_Cost.Add(imageBuyCostTemp);

			UIImage imageBtnCostTemp = (UIImage)m_uiPanel.GetObject("image_Btn_cost_"+(i+1),UIObject.UIObjectType.Image);
			m_List_Image_Btn_Cost.Add(imageBtnCostTemp);
		}

		// 红点提示

		image_DaojuRed = (UIImage)m_uiPanel.GetObject("image_DaojuRed",UIObject.UIObjectType.Image);
		image_ChongzhiRed = (UIImage)m_uiPanel.GetObject("image_ChongzhiRed",UIObject.UIObjectType.Image);
		image_FuliRed = (UIImage)m_uiPanel.GetObject("image_FuliRed",UIObject.UIObjectType.Image);

		// All three dots start hidden; refreshPage, which runs next, shows the recharge and
		// welfare dots from XianshiManage flags, and this class only ever hides the item dot.
		image_DaojuRed.SetVisible(false);
		image_ChongzhiRed.SetVisible(false);
		image_FuliRed.SetVisible(false);

		refreshPage();
	}

	/// <summary>
	/// Hides this panel by moving it off-screen instead of closing it, so its widgets and callbacks
	/// stay in place; refreshPage moves it back.
	/// </summary>
	void chooseChongzhi()
	{
		IGameUI<ActivityXianshiChongzhi>.Instance(true).refreshPage();

		m_uiPanel.SetPosition(10000,10000);
	}

	void chooseFuli()
	{
		IGameUI<ActivityXianshiFuli>.Instance(true).refreshPage();

		m_uiPanel.SetPosition(10000,10000);
	}

	/// <summary>
	/// Re-applies all state from XianshiManage: red dots, panel position, the main window's current
	/// tab (1), every slot and the progress bar. It can be called repeatedly, because callbacks are
	/// assigned with =, so each call replaces the previous delegate instead of adding another.
	/// </summary>
	internal void refreshPage()
	{
		if(XianshiManage.xianshiChongzhi_Red)
		{
			image_ChongzhiRed.SetVisible(true);
		}
		else
		{
			image_ChongzhiRed.SetVisible(false);
		}
		
		if(XianshiManage.xianshiFuli_Red)
		{
			image_FuliRed.SetVisible(true);
		}
		else
		{
			image_FuliRed.SetVisible(false);
		}
		
		XianshiManage.judgeMainTopRed();

		m_uiPanel.SetPosition(m_fx,m_fy);
				
		ActivityXianshiMain.m_xianshiType = 1;

		// Goods are drawn by index into slots 0 to Count-1, and only Product[0] and Price[0] of
		// each good are shown.
		for(int i=0; i<XianshiManage.m_ShopData.Goods.Count; i++)
		{

			uint rewardType = XianshiManage.m_ShopData.Goods[i].Product[0].RewardType;
			uint defindeID = XianshiManage.m_ShopData.Goods[i].Product[0].DefineID;

			Item.Config rewardItemIcon = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType,defindeID);
			m_List_Icon[i].LoadItem(rewardItemIcon,true);

			// rewardItemIcon is declared inside the loop, so each slot's delegate captures its own
			// item.
			m_List_Icon[i].m_pCallBack = delegate()
			{
				showAwardsInfo(rewardItemIcon);
			};


			uint num = XianshiManage.m_ShopData.Goods[i].Product[0].Count;

			// Counts of 100000 or more are shown in units of 10000 with the WAN string appended,
			// truncating: 123456 becomes x12 followed by that string.
			if(num >= 100000)
			{
				num = num/10000;

				string strTemp = String.Format(StringManager.GetString("WAN"));

				m_List_Text_IconNum[i].SetText("x"+num+strTemp);
			}
			else
			{
				m_List_Text_IconNum[i].SetText("x"+num);
			}

			m_List_Text_Name[i].SetText(GameCommon.GetQualityColor(rewardItemIcon.m_uQuality) + rewardItemIcon.m_strName);

			uint yuanjianTemp = 0;
			// Original price is recovered from the discounted price and DisCount as a percentage:
			// a price of 160 with DisCount 80 gives 160*100/80 = 200, with integer division
			// truncating. DisCount also picks the badge image by its tens, so 80 loads
			// nc_shopnum8.
			yuanjianTemp = XianshiManage.m_ShopData.Goods[i].Price[0].Count * 100/XianshiManage.m_ShopData.Goods[i].DisCount;

			if(yuanjianTemp >= 100000)
			{
				uint yxjcountTemp = yuanjianTemp/10000;

				string strTemp = String.Format(StringManager.GetString("WAN"));

				m_List_Text_Yuanjian[i].SetText(yxjcountTemp.ToString()+strTemp);
			}
			else
			{
				m_List_Text_Yuanjian[i].SetText(yuanjianTemp.ToString());
			}


			// 折扣
			m_List_Image_Zhekou[i].Load("nc_shopnum" + (XianshiManage.m_ShopData.Goods[i].DisCount/10).ToString(),false);

			// Reset to 0 first because the slot widgets are reused across refreshes; goods already
			// bought (BuyFlag) get state 2, the same state onBuyRec sets after a purchase.
			m_List_Btn_Buy[i].SetState(0);

			if(XianshiManage.m_ShopData.Goods[i].BuyFlag)
			{
				m_List_Btn_Buy[i].SetState(2);
			}

			// The price icon and the button icon both use the currency sprite chosen from
			// Price[0].RewardType.
			string costIcon = GetCostMoneyIcon(XianshiManage.m_ShopData.Goods[i].Price[0].RewardType);
			m_List_Image_Cost[i].Load(costIcon,false);
			m_List_Image_Btn_Cost[i].Load(costIcon,false);

			if(XianshiManage.m_ShopData.Goods[i].Price[0].Count >= 100000)
			{
				uint costTemp = XianshiManage.m_ShopData.Goods[i].Price[0].Count/10000;
				
				string strTemp = String.Format(StringManager.GetString("WAN"));
				
				m_List_Text_Money[i].SetText(costTemp.ToString()+strTemp);
			}
			else
			{
				m_List_Text_Money[i].SetText(XianshiManage.m_ShopData.Goods[i].Price[0].Count.ToString());
			}

			// Copied into locals because the for loop's i is one variable shared by all
			// iterations; capturing i directly would make every button use its final value.
			int noBtn= i;
			uint moneyNum =XianshiManage.m_ShopData.Goods[i].Price[0].Count; 
			uint moneyType = XianshiManage.m_ShopData.Goods[i].Price[0].RewardType;

			m_List_Btn_Buy[i].m_pCallBack = delegate()
			{
				OnBtnBuy(noBtn,moneyNum,moneyType);
			};

		}

		// m_BuyProgress is treated as a percentage: 150 passes 1.5 to the bar, while the text is
		// capped at 100.
		m_youhuiProgress.SetValue((float)XianshiManage.m_BuyProgress/100);
		
		if(XianshiManage.m_BuyProgress <= 100)
		{
			m_text_Progress.SetText(String.Format(StringManager.GetString("ZHEKOUDAOJU_2"), XianshiManage.m_BuyProgress));
		}
		else
		{
			m_text_Progress.SetText(String.Format(StringManager.GetString("ZHEKOUDAOJU_2"), 100));
		}
	}
	
	
	/// <summary>
	/// Guards run in order: a role level below 60 shows a tip, then too little of the price
	/// currency shows the shortage tip, and only then is the slot recorded. Once progress has
	/// reached 100, a confirmation box comes first and sendBuyMsg becomes its callback.
	/// </summary>
	void OnBtnBuy(int noBtn,uint moneyNum,uint moneyType)
	{
		if(RoleInfo.m_uLevel < 60)
		{
			TipsManage.ShowTips(String.Format(StringManager.GetString("XIANSHI_LIMIT")),2.0f);
		}	
		else
		{
			uint EnoughNum = RoleInfo.GetMoneyCount((RewardManager.ERewardType)moneyType);
			
			if(EnoughNum < moneyNum)
			{
				TipsManage.UnEnoughTips((RewardManager.ERewardType)moneyType);
			}
			else
			{
				m_Btn_Num = noBtn;
				m_Record_Button = m_List_Btn_Buy[noBtn];
				
				if(XianshiManage.m_BuyProgress >= 100)
				{
					string[] strMessage = new string[] {StringManager.GetString("OK"),StringManager.GetString("CANCEL")};
					
					IGameUI<UIMessageBox>.Instance(true).ShowMessageBox (StringManager.GetString("ZHEKOUDAOJU_4"),strMessage, sendBuyMsg, "",true, false, true);
				}
				else
					sendBuyMsg(0);

			}

		}
	}
	
	/// <summary>
	/// Only i == 0 sends: the direct path passes 0, and OK is the first label given to the message
	/// box. The product is recorded here so onBuyRec can show what was bought.
	/// </summary>
	void sendBuyMsg(int i)
	{
		if(i == 0)
		{
			m_Record_Product = XianshiManage.m_ShopData.Goods[m_Btn_Num].Product[0];
			Network.Send (new C2S_TimeLimitPreferentialBuyProduct(){ DefineID = XianshiManage.m_ShopData.Goods[m_Btn_Num].DefineID});	
		}
	}
	
	/// <summary>
	/// On success, stores the new progress, updates the bar and text the same way refreshPage does,
	/// re-requests the shop data with C2S_GetTimeLimitPreferentialData, shows the recorded product
	/// as a reward and sets the bought slot's button to state 2. A reply without SucessFlag changes
	/// nothing.
	/// </summary>
	void onBuyRec(GaldevioPacket p)
	{
		Debug.Log("onBuyRec");
		
		S2C_TimeLimitPreferentialBuyProduct info =  new S2C_TimeLimitPreferentialBuyProduct(p);
		if(info != null)
		{
			if(info.SucessFlag)
			{
				XianshiManage.m_BuyProgress = info.BuyProgress;
				
				m_youhuiProgress.SetValue((float)XianshiManage.m_BuyProgress/100);
				
				if(XianshiManage.m_BuyProgress <= 100)
				{
					m_text_Progress.SetText(String.Format(StringManager.GetString("ZHEKOUDAOJU_2"), XianshiManage.m_BuyProgress));
				}
				else
				{
					m_text_Progress.SetText(String.Format(StringManager.GetString("ZHEKOUDAOJU_2"), 100));
				}

				C2S_GetTimeLimitPreferentialData xsMsg = new C2S_GetTimeLimitPreferentialData();
				Network.Send(xsMsg);

				List<UIGetRewards.RewardInfo> infos = new List<UIGetRewards.RewardInfo>();
				UIGetRewards.RewardInfo rinfo = new UIGetRewards.RewardInfo();
				rinfo.id = m_Record_Product.DefineID;
				rinfo.num = m_Record_Product.Count;
				rinfo.itemtype = m_Record_Product.RewardType;
				infos.Add(rinfo);
				
				UIGetRewards.ShowResult (infos);

				m_Record_Button.SetState(2);
			}
		}
	}

	/// <summary>
	/// Switches to the recharge tab only when the level is at least 60 and progress has reached
	/// 100; otherwise it shows the matching tip.
	/// </summary>
	void chongzhiyouhuiBtn()
	{
		if(RoleInfo.m_uLevel < 60)
		{
			TipsManage.ShowTips(String.Format(StringManager.GetString("XIANSHI_LIMIT")),2.0f);
		}	
		else
		{
			if(XianshiManage.m_BuyProgress >= 100)
			chooseChongzhi();
			else		
			TipsManage.ShowTips(StringManager.GetString("ZHEKOUDAOJU_3"),2.0f);
		}
	}	

	/// <summary>
	/// Maps a price RewardType to a currency sprite name; codes outside the switch fall back to
	/// zuanshi, the same result as 51.
	/// </summary>
	string GetCostMoneyIcon(uint type)
	{
		string strRet = "zuanshi";
		
		switch (type) {
		case 51:
			strRet = "zuanshi";
			break;
		case 52:
			strRet = "jinbi";
			break;
		case 57:
			strRet = "juntuangongxian";
			break;
		case 58:
			strRet = "canjuan";
			break;
		case 59:
			strRet = "mengwangbi";
			break;
		case 60:
			strRet = "jungong";
			break;
		case 61:
			strRet = "yongjin";
			break;
		case 62:
			strRet = "weiming";
			break;
		}
		return strRet;
	}
	
	void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem,0,0);
	}
	
	/// <summary>
	/// Closing this tab also closes the main activity window, reached through
	/// IGameUI&lt;ActivityXianshiMain&gt;.Instance(false).
	/// </summary>
	void OnClickClose()
	{
		Close(false);

		ActivityXianshiMain activityTemp = IGameUI<ActivityXianshiMain>.Instance(false);
		activityTemp.OnClickClose();
	}
	
	internal override void OnUpdate()
	{	
	
	}

	protected override void OnDestroy() 
	{	
		m_uiPanel.Destroy();
	}
}
