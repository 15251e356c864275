/*
 * Shows the partner recruit shop: a list of recruit rows, each with a countdown, a cost and
 * optional discount badges, plus a money bar parented to this panel. ShowPartnerShop rebuilds the
 * list from ShopManager.m_XBList and caches each row's widgets. ShowItems fills those widgets and
 * stores each row's remaining cooldown in m_cdTime. OnUpdate counts those cooldowns down every
 * frame, rewrites the labels, and asks ShopManager.UpdateStore for fresh data when one ends.
 * OnSelectItem opens the follow-up screen for a tapped row and closes this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

internal class UIShopPartner : IGameUI<UIShopPartner>
{
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uishop_partner.xml");
		m_uiPanel.SetCallBack("btnclose", OnClickClose);
		m_uiPanel.SetCallBack("btn_view", OnClickView);
		m_listZhaoMu = (UIList)m_uiPanel.GetObject("list_zhaomu", UIObject.UIObjectType.List);
		m_listZhaoMu.m_bRollEnable = false;
		// Store data is requested on creation; the rows read it later through m_XBList.
		ShopManager.UpdateStore();
		List<UIMoneyInfoList.MoneyType> ListMoney = new List<UIMoneyInfoList.MoneyType>();
		ListMoney.Add(UIMoneyInfoList.MoneyType.E_PUTONG_ZHAOMU);
		ListMoney.Add(UIMoneyInfoList.MoneyType.E_SHENGJI_ZHAOMU);
		ListMoney.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		ListMoney.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(ListMoney, 200f, 0f);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	private void OnClickClose()
	{
        GameUIManager.skipBackExcludeMain();
		Close();
	}

	private void OnClickView()
	{
		// The gallery gets CloseCallBack, so closing it re-creates this shop through Instance().
		UIPartnerTuJian.Instance(true, CloseCallBack);
		Close();
	}

	private void CloseCallBack()
	{
		Instance();
	}

	internal override void OnUpdate()
	{
		// A row ticks only while its stored time is above zero, so rows that were free when drawn
		// cost nothing here.
		for (int i = 0; i < 4; i++)
		{
			if (m_cdTime[i] > 0.0)
			{
				m_cdTime[i] -= GameRoot.m_fTimeSinceLastFrame;
				// Still counting: refresh the label. Just expired: for rows other than 1,
				// UpdateStore is requested once, because the time is no longer positive on the
				// next frame.
				if (m_cdTime[i] > 0.0)
				{
					string strText = "";
					if (2 == i)
					{
                        // Row 2 shows its reset countdown only once the role reaches
                        // m_ZhanBuLimit.m_nOpenLevel.
                        if (m_ZhanBuLimit == null || (m_ZhanBuLimit.m_nOpenLevel > RoleInfo.m_uLevel))
                        {
                            continue;
                        }
                        m_txtTimes[i].SetText(GameCommon.GetTimeStringByNum((int)m_cdTime[i]) + StringManager.GetString("SHOP_ZHANBU_LATER_RESET"));
						continue;
					}
					strText = string.Format(StringManager.GetString("SHOP_LATER_FREE"), GameCommon.GetTimeStringByNum((int)m_cdTime[i]));
					if (0 == i)
					{
						// Row 0 appends the remaining free uses; for example, maxcnt 5 and curcnt
						// 2 gives "(3/5)", while none left replaces the text with the used-up
						// message.
						int nFree = ShopManager.m_XBList[i].maxcnt - ShopManager.m_XBList[i].curcnt;
						if (nFree > 0)
						{
							strText = strText + "(" + (ShopManager.m_XBList[i].maxcnt - ShopManager.m_XBList[i].curcnt) + "/" + ShopManager.m_XBList[i].maxcnt + ")";
						}
						else
						{
							strText = StringManager.GetString("SHOP_XB_FREE_OVER");
						}
					}
					m_txtTimes[i].SetText(strText);
				}
				else if (1 != i)
				{
					ShopManager.UpdateStore();
				}
			}
		}
	}

	internal void ShowPartnerShop()
	{
		m_listZhaoMu.Clear();
		for (int nXBType2 = 0; nXBType2 < 4; nXBType2++)
		{
			// nSelect is declared inside the loop body, so each click delegate captures its own
			// value; capturing the shared loop variable would make every row report 4.
			int nXBType = nXBType2;
			int nSelect = nXBType2 + 1;
			if (nXBType2 != 2)
			{
				if (3 == nXBType2 && !OpenLimit.GetOpen(83u))
				{
					nXBType = 4;
				}
				UIList.Element element = m_listZhaoMu.AddLine(nXBType);
				if (nXBType != 4)
				{
					m_txtTimes[nXBType2] = (UIText)element.m_Collection.GetObject("txt_times", UIObject.UIObjectType.Text);
					m_txtCost[nXBType2] = (UIText)element.m_Collection.GetObject("txt_cost", UIObject.UIObjectType.Text);
					m_imageMoney[nXBType2] = (UIImage)element.m_Collection.GetObject("image_money", UIObject.UIObjectType.Image);
					element.m_Collection.SetObjectVisible("image_type_red", ShopManager.GetXBState((uint)nXBType2));
					ShowItems(nXBType2, element);
				}
				UIImage image = (UIImage)element.m_Collection.GetObject("image_bg", UIObject.UIObjectType.Image);
				image.m_bClickScale = true;
				image.m_pCallBack = delegate
				{
					OnSelectItem(nSelect);
				};
			}
		}
		m_listZhaoMu.AdjustSize();
	}

	private void ShowItems(int nIndex, UIList.Element element)
	{
		// The guard keeps ShowItems from indexing past the server list or past the four cached
		// widget slots.
		if (ShopManager.m_XBList.Count <= nIndex || nIndex >= 4)
		{
			return;
		}
		XBBaseInfo ins = ShopManager.m_XBList[nIndex];
		// A cooldown of zero means the row is usable now and nothing ticks. Otherwise the
		// remaining time is cooldown minus server time; for example, 1000 − 940 gives 60.
		if (ins.cd == 0)
		{
			if (0 == nIndex)
			{
				uint nNumber = (uint)ins.maxcnt - (uint)ins.curcnt;
				if (nNumber != 0)
				{
					m_txtTimes[nIndex].SetText(StringManager.GetString("SHOP_XB_FREE") + "(" + nNumber + "/" + ins.maxcnt + ")");
				}
				else
				{
					m_txtTimes[nIndex].SetText(StringManager.GetString("SHOP_XB_FREE_OVER"));
				}
			}
			else if (1 == nIndex)
			{
				m_txtTimes[nIndex].SetText(StringManager.GetString("SHOP_XB_FREE"));
			}
			else if (2 == nIndex)
			{
				m_txtTimes[nIndex].SetText("");
			}
			else if (3 == nIndex)
			{
				if (ins.curcnt > 0)
				{
					m_txtTimes[nIndex].SetText(StringManager.GetString("SHOP_XB_FREE"));
				}
				else
				{
					m_txtTimes[nIndex].SetText(string.Format(StringManager.GetString("LEFT_LOTTERY_TIMES"), ins.maxcnt));
				}
			}
			m_cdTime[nIndex] = 0.0;
		}
		else
		{
			m_cdTime[nIndex] = ins.cd - RoleInfo.getServerTimeNow();
		}
		string strRight = "";
		// Row 2's cost area hides the currency icon and title, then shows the free count, the
		// price with its icon, or the required level in colour when the role is too low.
		if (2 == nIndex && m_ZhanBuLimit != null)
		{
			m_imageMoney[nIndex].SetVisible(false);
			element.m_Collection.SetObjectVisible("txt_cost_title", false);
			if (!(m_ZhanBuLimit.m_nOpenLevel > RoleInfo.m_uLevel))
			{
				if (ins.curcnt > 0)
				{
					strRight = StringManager.GetString("SHOP_XB_FREE") + string.Format(StringManager.GetString("SHOP_LEFT_FREE"), ins.maxcnt);
				}
				else
				{
					strRight = "   " + ins.num1 + string.Format(StringManager.GetString("SHOP_LEFT_FREE"), ins.maxcnt);
					m_imageMoney[nIndex].SetVisible(true);
					element.m_Collection.SetObjectVisible("txt_cost_title", true);
				}
			}
			else
			{
				strRight = "  #cff0000" + m_ZhanBuLimit.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL");
			}
		}
		if (2 == nIndex)
		{
			UIImage imgBg = (UIImage)element.m_Collection.GetObject("image_zy", UIObject.UIObjectType.Image);
			UIImage imgZhenyingWz = (UIImage)element.m_Collection.GetObject("zhaomu_wz_zheny", UIObject.UIObjectType.Image);
			imgBg.Load("zhaomu_diban_" + ins.pooltype);
			imgZhenyingWz.Load("zhaomu_zywz" + ins.pooltype);
		}
		if (2 != nIndex)
		{
			m_txtCost[nIndex].SetText(ins.num1.ToString());
		}
		else
		{
			// The row 2 text is pinned to a fixed left edge of 80, keeping its original width.
			m_txtCost[nIndex].m_Rect.m_fLeft = 80f;
			m_txtCost[nIndex].m_Rect.m_fRight = 80f + m_txtCost[nIndex].m_fInitWidth;
			m_txtCost[nIndex].SetText(strRight);
		}
		if (0 == nIndex)
		{
			m_imageMoney[nIndex].Load("shop2_putongzhaomu");
		}
		else
		{
			m_imageMoney[nIndex].Load("shop2_zuanshi");
		}
		if (1 == nIndex)
		{
			// Owning item 40007 turns row 1's cost into one of that item, shown with its own icon.
			if (RoleItem.GetPlayerCommodityCount(40007u) != 0)
			{
				m_txtCost[nIndex].SetText("1");
				m_imageMoney[nIndex].Load("shop2_shenjizhaomu");
			}
			bool activity = ActivityManage.SuperDiscountActivity();
			UIImage imgNum = (UIImage)element.m_Collection.GetObject("zhaomu_zhekou_num", UIObject.UIObjectType.Image);
			if (ins.num1 < ShopManager.m_fOneZhaoMuCost && !activity)
			{
				// Discount digit is price ÷ full price × 10, truncated; for example, 80 ÷ 100 × 10
				// = 8 loads "zhaomu_zhekou_num8". The badge is hidden when the price is not lower
				// or the super discount activity is running.
				int numNum = (int)(ins.num1 / ShopManager.m_fOneZhaoMuCost * 10f);
				imgNum.Load("zhaomu_zhekou_num" + numNum);
			}
			else
			{
				element.m_Collection.SetObjectVisible("zhaomu_zhekoudi", false);
				element.m_Collection.SetObjectVisible("zhaomu_zhekou_num", false);
				element.m_Collection.SetObjectVisible("zhaomu_zhekou_zhe", false);
			}
            element.m_Collection.SetObjectVisible("zm_chaojizhekou", activity);
		}
		else if (3 == nIndex)
		{
			bool bShow = false;
			ActivityOneItem act = ActivityManage.GetCampShopActivity();
			if (act != null && act.desc != "")
			{
				// The activity description is read as a fraction; for example, "0.7" becomes 7.
				// Only digits 1 to 9 show the badge.
				float f = float.Parse(act.desc, System.Globalization.CultureInfo.InvariantCulture) * 10f;
				int discount = (int)f;
				UIImage imgNum = (UIImage)element.m_Collection.GetObject("zhaomu_zhekou_num", UIObject.UIObjectType.Image);
				if (discount > 0 && discount < 10)
				{
					imgNum.Load("zhaomu_zhekou_num" + discount);
					bShow = true;
				}
			}
			element.m_Collection.SetObjectVisible("zhaomu_zhekoudi", bShow);
			element.m_Collection.SetObjectVisible("zhaomu_zhekou_num", bShow);
			element.m_Collection.SetObjectVisible("zhaomu_zhekou_zhe", bShow);
		}
	}

	internal void OnSelectItem(int index)
	{
		// Rows 1 and 2 share one detail screen keyed by index. Row 3 is level-gated. Row 4 opens
		// the camp shop, whose close callback reopens this shop. Every early return leaves this
		// panel open.
		if (index == 1 || index == 2)
		{
			UIShopPartnerGet1.Instance().ShowInfo(index);
		}
		else if (index == 3)
		{
            if (m_ZhanBuLimit == null)
            {
                return;
            }
            if ((m_ZhanBuLimit.m_nOpenLevel > RoleInfo.m_uLevel))
            {
                OpenLimit.TipsLevelOrVipInsufficient(m_ZhanBuLimit.m_nDefineID);
                return;
            }
            UIShopPartnerGet2.Instance();
		}
		else if (index == 4)
		{
			if (!OpenLimit.TipsLevelOrVipInsufficient(83u))
			{
				return;
			}
			UIShopCamp.Instance().m_pCloseCallback = delegate
			{
				UIShopPartner.Instance();
			};
		}
		Close();
	}

	private UIPanel m_uiPanel = null;

	private UIList m_listZhaoMu = null;

	private UIText[] m_txtTimes = new UIText[4];

	private UIText[] m_txtCost = new UIText[4];

	private UIImage[] m_imageMoney = new UIImage[4];

	/// <summary>
	/// Looked up once at construction; a null entry keeps row 2 locked and untappable.
	/// </summary>
	private OpenLimit.LimitItem m_ZhanBuLimit = OpenLimit.GetOpenLimit(42u);

	private double[] m_cdTime = new double[4];
}
