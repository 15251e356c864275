/*
 * Runs a group-buy activity window. It reads tiered price rows from config/GroupBuy.csv and fills
 * a horizontally scrolling list with one row per configured product, plus two hidden padding rows
 * at each end. It then shows the price, discount and buyer progress of whichever product sits at
 * the list centre. OnCreate registers two network handlers, requests buyer counts, loads the CSV
 * and then calls refreshPage, which builds the list through creatList. Each frame, OnUpdate maps
 * the scroll position to a row index held in m_Cur_idx; the tier helpers and showPruductInfo all
 * read the config row at m_Cur_idx - 2. The buy button sends that row's id, and a successful
 * purchase reply triggers a new buyer-count request, whose reply redraws the centre.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityTuangou : IGameUI<ActivityTuangou>
{
    private UIPanel m_uiPanel = null;

	/// <summary>
	/// Config rows in CSV order; list row i shows entry i - 2.
	/// </summary>
	private List<TuangouBuyConfig> m_TuangouBuyConfig = null;

	private UIText m_text_Jifen = null;
	private UIText m_text_Tuangouquan = null;
	private UIText m_text_Time_1 = null;
	private UIText m_text_Time_2 = null;
	private UIText m_text_Info = null;
	private UIIcon m_icon_Center = null;
	private UIText m_text_CenterNum = null;
	private UIText m_text_BuyerNum = null;
	private UIText m_text_OldPrice_Num = null;
	private UIText m_text_NewPrice_Num = null;
	private UIImage m_image_ZhekouNum = null;
	private UIImage m_image_ZhekouNum_2 = null;
	private UIText m_text_TuangouShowNum = null;
	private UIText m_text_CanbuyNum = null;

	private UIProgress m_youhuiProgress = null;

	private UIButton m_button_Buy = null;
	private UIButton m_button_Award = null;
	private UIImage m_image_Tuangou_red = null;

	private UIList m_list_Buy = null;
	/// <summary>
	/// One entry per list row, padding rows included, so it holds Count + 4 entries; this lets
	/// changeListPosition touch idx - 2 through idx + 2 for any idx from 2 to Count + 1 without
	/// leaving the list.
	/// </summary>
	private List<Product> m_Product = new List<Product>();
	/// <summary>
	/// Row spacing in slider units; changeListPosition divides the slider value by it to find the
	/// centred row.
	/// </summary>
	private float m_CellLenght = 110f;

	/// <summary>
	/// List row index of the centred product, so the config index is m_Cur_idx - 2; the starting
	/// value 2 matches the first product, which creatList places in the centre.
	/// </summary>
	private int m_Cur_idx = 2;

	/// <summary>
	/// Buyer counts from the last count reply; null until that reply arrives, which showPruductInfo
	/// handles the same way as an empty list.
	/// </summary>
	List<stGroupBuyItem> m_BuyerNum_List = null;

	/// <summary>
	/// One CSV row: five buyer-count limits, each paired with the discount multiplier that applies
	/// below it. Tiers are checked in order 1 to 5, so the limits are read as ascending.
	/// </summary>
	internal class TuangouBuyConfig
	{
		internal uint m_defineid;
		/// <summary>
		/// Text of the form type-id-amount split on '-'; a value with fewer than three parts leaves
		/// its row's icon empty.
		/// </summary>
		internal string m_Product;
		internal uint m_BuyCount;
		internal uint m_OrgPrice;
		internal uint m_Limit1;
		internal float m_DisCount1;
		internal uint m_Limit2;
		internal float m_DisCount2;
		internal uint m_Limit3;
		internal float m_DisCount3;
		internal uint m_Limit4;
		internal float m_DisCount4;
		internal uint m_Limit5;
		internal float m_DisCount5;
	}

	/// <summary>
	/// Icon and amount text of one list row, kept so scrolling can move them and read their stored
	/// data.
	/// </summary>
	internal class Product
	{
		internal UIIcon m_icon_Buy;
		internal UIText m_text_BuyNum;
	}

	protected override void OnCreate()
	{
		// Both handlers are registered before the count request is sent below, so its reply
		// reaches OnUpdateTuangouBuyNum.
		Network.Register(2070, new Network.NetworkMessageCallBack(OnUpdateTuangouBuyNum));
		Network.Register(2074, new Network.NetworkMessageCallBack(OnUpdateBuyProduct));

		CS_GetGroupBuyNum vCS_GetGroupBuyNum = new CS_GetGroupBuyNum();
		Network.Send(vCS_GetGroupBuyNum);

		m_uiPanel = UIManager.CreatePanel("ui/uiActivityTuangou.xml");

		UIButton Button_Close = (UIButton)m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button);
		Button_Close.m_pCallBack = OnClickClose;

		m_text_Jifen = (UIText)m_uiPanel.GetObject("text_Jifen", UIObject.UIObjectType.Text);
		m_text_Tuangouquan = (UIText)m_uiPanel.GetObject("text_Tuangouquan", UIObject.UIObjectType.Text);
		m_text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
		m_text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);
		m_text_Info = (UIText)m_uiPanel.GetObject("text_Info", UIObject.UIObjectType.Text);
		m_icon_Center = (UIIcon)m_uiPanel.GetObject("icon_Center", UIObject.UIObjectType.Icon);
		m_text_CenterNum = (UIText)m_uiPanel.GetObject("text_CenterNum", UIObject.UIObjectType.Text);
		m_text_BuyerNum = (UIText)m_uiPanel.GetObject("text_BuyerNum", UIObject.UIObjectType.Text);
		m_list_Buy = (UIList)m_uiPanel.GetObject("list_Buy", UIObject.UIObjectType.List);
		m_text_OldPrice_Num = (UIText)m_uiPanel.GetObject("text_OldPrice_Num", UIObject.UIObjectType.Text);
		m_text_NewPrice_Num = (UIText)m_uiPanel.GetObject("text_NewPrice_Num", UIObject.UIObjectType.Text);
		m_image_ZhekouNum = (UIImage)m_uiPanel.GetObject("image_ZhekouNum", UIObject.UIObjectType.Image);
		m_image_ZhekouNum_2 = (UIImage)m_uiPanel.GetObject("image_ZhekouNum_2", UIObject.UIObjectType.Image);

		m_text_TuangouShowNum = (UIText)m_uiPanel.GetObject("text_TuangouShowNum", UIObject.UIObjectType.Text);
		m_text_CanbuyNum = (UIText)m_uiPanel.GetObject("text_CanbuyNum", UIObject.UIObjectType.Text);

		m_youhuiProgress = (UIProgress)m_uiPanel.GetObject("youhuiProgress", UIObject.UIObjectType.Progress);

		m_image_Tuangou_red = (UIImage)m_uiPanel.GetObject("image_Tuangou_red", UIObject.UIObjectType.Image);

		m_button_Award = (UIButton)m_uiPanel.GetObject("button_Award", UIObject.UIObjectType.Button);
		m_button_Award.m_pCallBack = delegate()
		{
			OnButtonJumpAward();
		};

		m_button_Buy = (UIButton)m_uiPanel.GetObject("button_Buy", UIObject.UIObjectType.Button);
		m_button_Buy.m_pCallBack = delegate()
		{
			OnButtonBuy();
		};
		// creatList and showPruductInfo later set state 2 once the recorded count reaches
		// m_BuyCount, and 0 otherwise.
		m_button_Buy.SetState(0);

		// Fields are read in the file's exact column order; the list must be filled before
		// refreshPage, since creatList indexes it.
		CSVReader groupBuyCsv = new CSVReader("config/GroupBuy.csv");
		m_TuangouBuyConfig = new List<TuangouBuyConfig>();
		while (groupBuyCsv.NextLine())
		{
			TuangouBuyConfig tmpTuangou = new TuangouBuyConfig();
			tmpTuangou.m_defineid = groupBuyCsv.NextUInt();
			tmpTuangou.m_Product = groupBuyCsv.NextString();
			tmpTuangou.m_BuyCount = groupBuyCsv.NextUInt();
			tmpTuangou.m_OrgPrice = groupBuyCsv.NextUInt();
			tmpTuangou.m_Limit1 = groupBuyCsv.NextUInt();
			tmpTuangou.m_DisCount1 = groupBuyCsv.NextFloat();
			tmpTuangou.m_Limit2 = groupBuyCsv.NextUInt();
			tmpTuangou.m_DisCount2 = groupBuyCsv.NextFloat();
			tmpTuangou.m_Limit3 = groupBuyCsv.NextUInt();
			tmpTuangou.m_DisCount3 = groupBuyCsv.NextFloat();
			tmpTuangou.m_Limit4 = groupBuyCsv.NextUInt();
			tmpTuangou.m_DisCount4 = groupBuyCsv.NextFloat();
			tmpTuangou.m_Limit5 = groupBuyCsv.NextUInt();
			tmpTuangou.m_DisCount5 = groupBuyCsv.NextFloat();
			m_TuangouBuyConfig.Add(tmpTuangou);
		}

		refreshPage();
	}	

	internal void refreshPage()
	{
		setTuangouRed(ActivityManage.m_showTuangouRed);

		// These balances come from RoleInfo; after a purchase, OnUpdateBuyProduct overwrites them
		// with the totals from the reply.
		m_text_Jifen.SetText(string.Format(StringManager.GetString("TUANGOU_0"),RoleInfo.m_uTuangouJifen));
		m_text_Tuangouquan.SetText(string.Format(StringManager.GetString("TUANGOU_1"), RoleInfo.m_uTuangouJuan));
		m_text_Info.SetText(string.Format(StringManager.GetString("TUANGOU_2")));
		m_text_TuangouShowNum.SetText(string.Format(StringManager.GetString("TUANGOU_4"),RoleInfo.m_uTuangouJuan));

		// The activity end time is turned into a span by RoleInfo.getServerTimeSpan, then into a
		// DateTime from its ticks, and formatted by GameCommon for both time labels.
		TimeSpan cha1 = RoleInfo.getServerTimeSpan((int)ActivityManage.m_GroupBuyData.EndTime);
		DateTime end1 = new DateTime(cha1.Ticks);
		string endTime1 = GameCommon.ChangeDateTimeToString(end1);
		if (end1.ToString("HH") == "00")
		{
			cha1 = RoleInfo.getServerTimeSpan((int)ActivityManage.m_GroupBuyData.EndTime);
			end1 = new DateTime(cha1.Ticks);
			endTime1 = GameCommon.ChangeDateTimeToString(end1);
		}
		m_text_Time_1.SetText(endTime1);

		TimeSpan cha2 = RoleInfo.getServerTimeSpan((int)ActivityManage.m_GroupBuyData.EndTime);
		DateTime end2 = new DateTime(cha2.Ticks);
		string endTime2 = GameCommon.ChangeDateTimeToString(end2);
		if (end2.ToString("HH") == "00")
		{
			cha2 = RoleInfo.getServerTimeSpan((int)ActivityManage.m_GroupBuyData.EndTime);
			end2 = new DateTime(cha2.Ticks);
			endTime2 = GameCommon.ChangeDateTimeToString(end2);
		}
		m_text_Time_2.SetText(endTime2);

		creatList();
	}

	/// <summary>
	/// Adds Count + 4 rows: rows 0-1 and the last two stay hidden as padding so the first and last
	/// products can reach the centre. With 3 config rows there are 7 rows, and rows 2, 3 and 4 show
	/// config entries 0, 1 and 2. At least one config row is expected, since entry 0 fills the
	/// centre afterward.
	/// </summary>
	internal void creatList()
	{
		UIList.Element tmpBuyElement = null;
		for(int i=0;i< m_TuangouBuyConfig.Count+4;i++)
		{
			tmpBuyElement = m_list_Buy.AddLine(0,false,true,-1);

			UIIcon tmp_icon_Buy = (UIIcon)tmpBuyElement.m_Collection.GetObject("icon_Buy", UIObject.UIObjectType.Icon);
			UIText tmp_text_BuyNum = (UIText)tmpBuyElement.m_Collection.GetObject("text_BuyNum", UIObject.UIObjectType.Text);
			if(i<2)
			{
				tmp_icon_Buy.SetVisible(false);
				tmp_text_BuyNum.SetVisible(false);
			}
			else if(i>= m_TuangouBuyConfig.Count + 2)
			{
				tmp_icon_Buy.SetVisible(false);
				tmp_text_BuyNum.SetVisible(false);
			}
			else
			{
				// The item config is kept in the icon's m_UserData and the amount in the text's
				// m_UserData, so changeListPosition can later load them into the centre.
				string tmpStr = m_TuangouBuyConfig[i - 2].m_Product;
				string[] tmps = tmpStr.Split(new char[] { '-'});
				if (tmps.Length >= 3)
				{
					uint id = System.Convert.ToUInt32(tmps[1]);
					uint buyNum = System.Convert.ToUInt32(tmps[2]);
					uint type = System.Convert.ToUInt32(tmps[0]);
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
					tmp_icon_Buy.LoadItem(rewardItem);
					tmp_icon_Buy.m_UserData = rewardItem;
					tmp_text_BuyNum.SetText("X"+ buyNum);
					tmp_text_BuyNum.m_UserData = buyNum;
				}
			}
			
			// Row 2 is the initial centre, so it gets the 200 offset and its neighbour row 3 gets
			// 100, the same pattern changeListPosition applies around the centred row.
			if(i==2)
			{
				tmp_icon_Buy.m_fInitX = tmp_icon_Buy.m_fInitX + 200f;
				tmp_text_BuyNum.m_fInitX = tmp_text_BuyNum.m_fInitX + 200f;
			}
			else if(i == 3)
			{
				tmp_icon_Buy.m_fInitX = tmp_icon_Buy.m_fInitX + 100f;
				tmp_text_BuyNum.m_fInitX = tmp_text_BuyNum.m_fInitX + 100f;
			}

			Product tmpProduct = new Product();
			tmpProduct.m_icon_Buy = tmp_icon_Buy;
			tmpProduct.m_text_BuyNum = tmp_text_BuyNum;


			m_Product.Add(tmpProduct);
		}

		m_list_Buy.AdjustSize();

		// The centre starts on config entry 0, in step with m_Cur_idx = 2.
		string tmpStr2 = m_TuangouBuyConfig[0].m_Product;
		string[] tmps2 = tmpStr2.Split(new char[] { '-' });
		if (tmps2.Length >= 3)
		{
			uint id = System.Convert.ToUInt32(tmps2[1]);
			uint buyNum = System.Convert.ToUInt32(tmps2[2]);
			uint type = System.Convert.ToUInt32(tmps2[0]);
			Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
			m_icon_Center.LoadItem(rewardItem);
			m_text_CenterNum.SetText("X"+buyNum);
			m_icon_Center.m_pCallBack = delegate () {
				showAwardsInfo(rewardItem);
			};
		}


		// Looks up entry 0 in ActivityManage's count list; the label shows m_BuyCount minus that
		// count, and the button switches to state 2 once the count reaches m_BuyCount. With no
		// matching entry, neither the label nor the button changes here.
		for(int j=0;j< ActivityManage.m_GroupBuyData.CountList.Count;j++)
		{
			if(ActivityManage.m_GroupBuyData.CountList[j].ProductID == m_TuangouBuyConfig[0].m_defineid)
			{
				m_text_CanbuyNum.SetText(string.Format(StringManager.GetString("TUANGOU_5"), m_TuangouBuyConfig[0].m_BuyCount - ActivityManage.m_GroupBuyData.CountList[j].Count));
				if(ActivityManage.m_GroupBuyData.CountList[j].Count >= m_TuangouBuyConfig[0].m_BuyCount)
				{
					m_button_Buy.SetState(2);
				}
				else
				{
					m_button_Buy.SetState(0);
				}
			}
		}
	}
	internal void OnClickClose()
	{
		Close(false);
	}

	/// <summary>
	/// Runs every frame; changeListPosition does nothing unless the list is scrolling.
	/// </summary>
	internal override void OnUpdate()
	{

		changeListPosition();
	}

	/// <summary>
	/// Maps the slider value to the nearest row: adding 55, half of m_CellLenght, rounds to the
	/// closest cell. With at least two products, a slider value of 160 gives (160 + 55) / 110 = 1,
	/// plus 2 for the padding rows, so row 3 (config entry 1) becomes the centre.
	/// </summary>
	private void changeListPosition()
	{
		float tmp = m_list_Buy.m_fSliderValue;
		if (m_list_Buy.m_Scroll.m_bRolling)
		{
			if(tmp < (m_Product.Count - 1) * m_CellLenght)
			{
				int idx = (int)((tmp + 55) / m_CellLenght) + 2;
				// Past the last product row there is nothing to centre, so the method stops before
				// touching any offsets.
				if (idx >= m_TuangouBuyConfig.Count + 2)
				{
					return;
				}
				Debug.Log("idx:" + idx);
				if (idx < 2)
				{
					idx = 2;
				}

				// Offsets 0, 100, 200, 100, 0 across the five rows around idx push the centred row
				// furthest out and taper its neighbours.
				m_Product[idx - 2].m_icon_Buy.m_fInitX = 0;
				m_Product[idx - 2].m_text_BuyNum.m_fInitX = 0;

				m_Product[idx - 1].m_icon_Buy.m_fInitX = 100;
				m_Product[idx - 1].m_text_BuyNum.m_fInitX = 100;

				m_Product[idx].m_icon_Buy.m_fInitX = 200;
				m_Product[idx].m_text_BuyNum.m_fInitX = 200;

				m_Product[idx + 1].m_icon_Buy.m_fInitX = 100;
				m_Product[idx + 1].m_text_BuyNum.m_fInitX = 100;

				m_Product[idx + 2].m_icon_Buy.m_fInitX = 0;
				m_Product[idx + 2].m_text_BuyNum.m_fInitX = 0;

				// Offsets are rewritten on every rolling frame, but the centre content and price
				// only reload when the centred row changes.
				if(m_Cur_idx == idx)
				{
					return;
				}
				m_Cur_idx = idx;

				// Reads back the data creatList stored in the row's m_UserData.
				Item.Config rewardItem = (Item.Config)m_Product[m_Cur_idx].m_icon_Buy.m_UserData;
				if(rewardItem != null)
				{
					m_icon_Center.LoadItem(rewardItem);
					m_icon_Center.m_pCallBack = delegate () {
						showAwardsInfo(rewardItem);
					};
				}
				uint num = (uint)m_Product[m_Cur_idx].m_text_BuyNum.m_UserData;
				m_text_CenterNum.SetText("X" + num);
				

				showPruductInfo();

				UIMeshBuilder.AddBuildMesh(m_uiPanel);
			}
		}
	}
	/// <summary>
	/// Fills the price, discount and buyer-count widgets for config entry m_Cur_idx - 2. With no
	/// count data, or no entry for this product, it shows 0 buyers and tier 1; otherwise the tier
	/// is chosen from the reported count. Price is m_OrgPrice times the discount in whole percent:
	/// an m_OrgPrice of 300 with discount 0.5 gives 50, so 300 * 50 / 100 = 150, and the first
	/// image suffix is 50 / 10 = 5.
	/// </summary>
	private void showPruductInfo()
	{
		if(m_BuyerNum_List == null || m_BuyerNum_List.Count == 0)
		{
			int maxNum_1 = getNextLimitNum(0);
			m_text_BuyerNum.SetText(string.Format(StringManager.GetString("TUANGOU_3"), 0.ToString(), maxNum_1.ToString()));
			m_text_BuyerNum.SetVisible(true);

			float discout_1 = m_TuangouBuyConfig[m_Cur_idx-2].m_DisCount1;

			float f_1 = discout_1 * 100;
			uint zheKou_1 = (uint)f_1;
			uint newPrice_1 = m_TuangouBuyConfig[m_Cur_idx - 2].m_OrgPrice * zheKou_1 / 100;
			m_text_OldPrice_Num.SetText(m_TuangouBuyConfig[m_Cur_idx - 2].m_OrgPrice.ToString());
			m_text_NewPrice_Num.SetText(newPrice_1.ToString());
			m_image_ZhekouNum.Load("nh_" + (zheKou_1 / 10),false);

			// The second image uses the next tier's multiplier times 10, so a next discount of 0.5
			// loads suffix 5.
			float nextdiscount_1 = getNextDisCount(discout_1);
			float f_2 = nextdiscount_1 * 10;
			uint zheKou_2 = (uint)f_2;
			m_image_ZhekouNum_2.Load("nh_" + zheKou_2, false);
			m_image_ZhekouNum_2.SetVisible(true);


			m_button_Buy.SetState(0);
		}
		else
		{
			bool isFind = false;
			for (int i = 0; i < m_BuyerNum_List.Count; i++)
			{
				if(m_TuangouBuyConfig[m_Cur_idx - 2].m_defineid == m_BuyerNum_List[i].ProductID)
				{
					// Shows the reported count and how many more are needed to reach the next
					// limit: with limits 10, 20, 30, 40, 50 and a count of 25, the next limit is
					// 30 and the remainder is 5.
					int maxNum = getNextLimitNum(m_BuyerNum_List[i].Count);
					m_text_BuyerNum.SetText(string.Format(StringManager.GetString("TUANGOU_3"), m_BuyerNum_List[i].Count.ToString(), (maxNum - m_BuyerNum_List[i].Count).ToString()));
					m_text_BuyerNum.SetVisible(true);

					// A count at or past m_Limit5 yields -1, and the last tier's discount is used
					// instead.
					float discout = getDisCount(m_BuyerNum_List[i].Count);
					if (discout == -1)
					{
						discout = m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount5;
					}

					float f = discout * 100;
					uint zheKou = (uint)f;
					uint newPrice = m_TuangouBuyConfig[m_Cur_idx - 2].m_OrgPrice* zheKou / 100;
					m_text_OldPrice_Num.SetText(m_TuangouBuyConfig[m_Cur_idx - 2].m_OrgPrice.ToString());
					m_text_NewPrice_Num.SetText(newPrice.ToString());
					// The image index is derived the same way as in the zero-buyer
					// branches.
					m_image_ZhekouNum.Load("nh_" + (zheKou / 10), false);

					float nextdiscount = getNextDisCount(discout);

					float f_2 = nextdiscount * 10;
					uint zheKou_2 = (uint)f_2;
					m_image_ZhekouNum_2.Load("nh_" + zheKou_2, false);
					m_image_ZhekouNum_2.SetVisible(true);
					// When there is no next tier, the remaining-count text and the next-discount
					// image are hidden, overriding the visibility set just above.
					if(nextdiscount == -1)
					{
						m_text_BuyerNum.SetVisible(false);
						m_image_ZhekouNum_2.SetVisible(false);
					}
					else
					{
						m_text_BuyerNum.SetVisible(true);
						m_image_ZhekouNum_2.SetVisible(true);
					}

					// Progress is the count as a fraction of the next limit, so 25 of 30 fills
					// about 0.83.
					m_youhuiProgress.SetValue((float)(m_BuyerNum_List[i].Count/ (float)maxNum));

					// Same per-product count check as in creatList, applied to the centred
					// product.
					for (int j = 0; j < ActivityManage.m_GroupBuyData.CountList.Count; j++)
					{
						if (ActivityManage.m_GroupBuyData.CountList[j].ProductID == m_TuangouBuyConfig[m_Cur_idx - 2].m_defineid)
						{
							m_text_CanbuyNum.SetText(string.Format(StringManager.GetString("TUANGOU_5"), m_TuangouBuyConfig[m_Cur_idx - 2].m_BuyCount - ActivityManage.m_GroupBuyData.CountList[j].Count));
							if (ActivityManage.m_GroupBuyData.CountList[j].Count >= m_TuangouBuyConfig[m_Cur_idx - 2].m_BuyCount)
							{
								m_button_Buy.SetState(2);
							}
							else
							{
								m_button_Buy.SetState(0);
							}
						}
					}

					isFind = true;
					break;
				}
			}
			if(!isFind)
			{
				int maxNum = getNextLimitNum(0);
				m_text_BuyerNum.SetText(string.Format(StringManager.GetString("TUANGOU_3"), 0.ToString(), maxNum.ToString()));
				m_text_BuyerNum.SetVisible(true);

				float discout = m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount1;

				float f = discout * 100;
				uint zheKou = (uint)f;
				uint newPrice = m_TuangouBuyConfig[m_Cur_idx - 2].m_OrgPrice * zheKou / 100;
				m_text_OldPrice_Num.SetText(m_TuangouBuyConfig[m_Cur_idx - 2].m_OrgPrice.ToString());
				m_text_NewPrice_Num.SetText(newPrice.ToString());
				m_image_ZhekouNum.Load("nh_" + (zheKou / 10), false);

				float nextdiscount = getNextDisCount(discout);
				float f_2 = nextdiscount * 10;
				uint zheKou_2 = (uint)f_2;
				m_image_ZhekouNum_2.Load("nh_" + zheKou_2, false);
				m_image_ZhekouNum_2.SetVisible(true);

				// Without count data for this product, the label shows the full m_BuyCount.
				m_text_CanbuyNum.SetText(string.Format(StringManager.GetString("TUANGOU_5"), m_TuangouBuyConfig[m_Cur_idx - 2].m_BuyCount));
				m_button_Buy.SetState(0);
			}
		}
		
		
	}

	private void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
	}

	/// <summary>
	/// Handler for message 2070: stores the reported per-product counts and redraws the centre for
	/// the currently centred product.
	/// </summary>
	internal void OnUpdateTuangouBuyNum(GaldevioPacket p)
	{
		Debug.Log("OnUpdateTuangouBuyNum");
		SC_GetGroupBuyNum vSC_GetGroupBuyNum = new SC_GetGroupBuyNum(p);
		if(vSC_GetGroupBuyNum != null)
		{
			m_BuyerNum_List = vSC_GetGroupBuyNum.List;
			showPruductInfo();
		}
	}

	/// <summary>
	/// Returns the first limit strictly greater than num, checking tiers 1 to 5 in order, or -1
	/// once num reaches every limit.
	/// </summary>
	private int getNextLimitNum(uint num)
	{
		if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit1)
		{
			return (int)m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit1;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit2)
		{
			return (int)m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit2;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit3)
		{
			return (int)m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit3;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit4)
		{
			return (int)m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit4;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit5)
		{
			return (int)m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit5;
		}
		return -1;
	}

	/// <summary>
	/// Uses the same tier test as getNextLimitNum, so the discount returned belongs to the first
	/// tier whose limit is not yet reached; -1 at or past m_Limit5.
	/// </summary>
	private float getDisCount(uint num)
	{
		if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit1)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount1;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit2)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount2;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit3)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount3;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit4)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount4;
		}
		else if (num < m_TuangouBuyConfig[m_Cur_idx - 2].m_Limit5)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount5;
		}
		return -1;
	}

	/// <summary>
	/// Finds the tier whose discount equals the given value by exact float comparison and returns
	/// the following tier's discount. The last tier, or a value matching none, gives -1; if two
	/// tiers share a value, the earlier one is matched first.
	/// </summary>
	private float getNextDisCount(float discout)
	{
		if (discout == m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount1)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount2;
		}
		else if (discout == m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount2)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount3;
		} 
		else if (discout == m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount3)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount4;
		} 
		else if (discout == m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount4)
		{
			return m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount5;
		} 
		else if (discout == m_TuangouBuyConfig[m_Cur_idx - 2].m_DisCount5)
		{
			return -1;
		}
		return -1;
	}

	/// <summary>
	/// Sends the id of the centred product; the reply arrives in OnUpdateBuyProduct.
	/// </summary>
	void OnButtonBuy()
	{
		CS_GroupBuyProduct vCS_GroupBuyProduct = new CS_GroupBuyProduct();
		vCS_GroupBuyProduct.ProductID = m_TuangouBuyConfig[m_Cur_idx - 2].m_defineid;
		Network.Send(vCS_GroupBuyProduct);
	}

	/// <summary>
	/// Handler for message 2074. On failure nothing changes; on success the two balance labels take
	/// the totals from the reply and a fresh count request is sent, whose reply redraws the centre
	/// through OnUpdateTuangouBuyNum.
	/// </summary>
	void OnUpdateBuyProduct(GaldevioPacket p)
	{
		Debug.Log("OnUpdateBuyProduct");
		SC_GroupBuyProduct vSC_GroupBuyProduct = new SC_GroupBuyProduct(p);
		if(vSC_GroupBuyProduct != null)
		{
			if(!vSC_GroupBuyProduct.Success)
			{
				return;
			}
			m_text_Jifen.SetText(string.Format(StringManager.GetString("TUANGOU_0"), vSC_GroupBuyProduct.TotalTGJF));
			m_text_Tuangouquan.SetText(string.Format(StringManager.GetString("TUANGOU_1"), vSC_GroupBuyProduct.TotalTGJ));
			CS_GetGroupBuyNum vCS_GetGroupBuyNum = new CS_GetGroupBuyNum();
			Network.Send(vCS_GetGroupBuyNum);
		}
	}

	/// <summary>
	/// Only fetches the ActivityTuangouAward instance; no other call is made on it here.
	/// </summary>
	void OnButtonJumpAward()
	{
		IGameUI<ActivityTuangouAward>.Instance();
	}

	/// <summary>
	/// refreshPage calls this with ActivityManage.m_showTuangouRed; being internal, it can also be
	/// called from outside to toggle the marker image.
	/// </summary>
	internal void setTuangouRed(bool redBool)
	{
		m_image_Tuangou_red.SetVisible(redBool);
	}

	/// <summary>
	/// Releases the panel created in OnCreate.
	/// </summary>
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

}
