/*
 * Lets the player pick one of three VIP tiers for a star action and hands that choice to whichever
 * star screen is found. OnCreate binds three sets of tier widgets, gives each background a click
 * handler carrying its index, and styles each tier as open or locked from the current VIP level.
 * showVipType sets the starting selection and star index. backImageOnClick moves the selection
 * only to tiers the level allows, and OnSure forwards the selection and closes the popup.
 */
using System.Text;
using UnityEngine;

internal class UIStarXunLuoVipType : IGameUI<UIStarXunLuoVipType>
{
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistarxunluotype.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uistarXunLuo.xml is error");
			return;
		}

		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_title = (UIText)m_uiPanel.GetObject("txt_hela_title", UIObject.UIObjectType.Text);
		m_queRen = (UIButton)m_uiPanel.GetObject("queren", UIObject.UIObjectType.Button);
		if (null == m_closeUi || null == m_title)
		{
			Debug.Log("ui/uistarxunluotype.xml is error");
			return;
		}

		string path = "";
		for (int i = 0; i < 3; ++i)
		{
			// The loop variable is copied so that each background's lambda captures its own index
			// 0, 1 or 2 instead of the final value of i.
			int idx = i;
			path = "vipback_" + idx;
			m_vipBackImage[idx] = (UIImage)m_uiPanel.GetObject(path, UIObject.UIObjectType.Image);
			path = "vipAwardsText_" + idx;
			m_vipAwardsDes[idx] = (UIText)m_uiPanel.GetObject(path, UIObject.UIObjectType.Text);
			path = "vipTipsText_" + idx;
			m_vipOpen[idx] = (UIText)m_uiPanel.GetObject(path, UIObject.UIObjectType.Text);
			path = "image_select" + idx;
			m_selectImage[idx] = (UIImage)m_uiPanel.GetObject(path, UIObject.UIObjectType.Image);
			path = "image_fangshi" + idx;
			m_titleImage[idx] = (UIImage)m_uiPanel.GetObject(path, UIObject.UIObjectType.Image);
			// A missing widget stops setup at that tier, leaving later tiers, the close handler
			// and the confirm handler unbound.
			if (null == m_vipBackImage[idx] || null == m_vipAwardsDes[idx] || null == m_vipOpen[idx] || null == m_selectImage[idx])
			{
				Debug.Log("ui/uistarxunluotype.xml is error");
				return;
			}
			path = "STAR_VIPXUNLUOVIPTIPS_" + idx;
			m_vipOpen[idx].SetText(StringManager.GetString(path));
			m_vipBackImage[idx].m_pCallBack = () => backImageOnClick(idx);
		}
		m_closeUi.m_pCallBack = OnClickClose;

		m_title.SetText(StringManager.GetString("STAR_VIPXUNLUOTITLE"));
		m_queRen.m_pCallBack = OnSure;

		// Tiers unlock in order: tier 0 at any level, tier 1 from level 5 and tier 2 from level 8.
		// An open tier hides its lock tip, loads the images ending in 0 and gets the first colour
		// prefix. A locked tier keeps its tip, loads the images ending in 1 and gets the other
		// prefix. At level 6, tiers 0 and 1 are open and tier 2 is locked.
		m_vipLevel = RoleInfo.m_uVipLevel;
		if (m_vipLevel >= 0)
		{
			m_vipOpen[0].SetVisible(false);
			m_titleImage[0].Load("xiulian_putongkaicai0");
			path = "STAR_VIPXUNLUOAWARDSTIPS_" + 0;
			m_vipAwardsDes[0].SetText("#cfcff00" + StringManager.GetString(path));

			if (m_vipLevel >= 5)
			{
				m_vipOpen[1].SetVisible(false);
				m_vipBackImage[1].Load("xiuliancishubglan0");
				m_titleImage[1].Load("xiulian_zhongjikaicai0");
				path = "STAR_VIPXUNLUOAWARDSTIPS_" + 1;
				m_vipAwardsDes[1].SetText("#cfcff00" + StringManager.GetString(path));

				if (m_vipLevel >= 8)
				{
					m_vipOpen[2].SetVisible(false);
					m_vipBackImage[2].Load("xiuliancishubghuang0");
					m_titleImage[2].Load("xiulian_gaojikaicai0");
					path = "STAR_VIPXUNLUOAWARDSTIPS_" + 2;
					m_vipAwardsDes[2].SetText("#cfcff00" + StringManager.GetString(path));
				}
				else
				{
					m_vipBackImage[2].Load("xiuliancishubghuang1");
					m_titleImage[2].Load("xiulian_gaojikaicai1");
					path = "STAR_VIPXUNLUOAWARDSTIPS_" + 2;
					m_vipAwardsDes[2].SetText("#c777777" + StringManager.GetString(path));
				}
			}
			else
			{
				m_titleImage[1].Load("xiulian_zhongjikaicai1");
				m_vipBackImage[1].Load("xiuliancishubglan1");
				path = "STAR_VIPXUNLUOAWARDSTIPS_" + 1;
				m_vipAwardsDes[1].SetText("#c777777" + StringManager.GetString(path));
				m_vipBackImage[2].Load("xiuliancishubghuang1");
				m_titleImage[2].Load("xiulian_gaojikaicai1");
				path = "STAR_VIPXUNLUOAWARDSTIPS_" + 2;
				m_vipAwardsDes[2].SetText("#c777777" + StringManager.GetString(path));
			}
		}
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	private void OnClickClose()
	{
		IGameUI<UIStarXunLuoVipType>.Close();
	}

	/// <summary>
	/// Clicking the tier that is already selected does nothing. Tiers 1 and 2 check the same level
	/// thresholds as OnCreate; below them a charge box opens and the current selection is kept.
	/// </summary>
	private void backImageOnClick(int idx)
	{
		if (m_select == idx)
			return;

		int tmp = m_select;
		switch (idx)
		{
			case 0:
				m_select = idx;
				break;
			case 1:
				if (m_vipLevel < 5)
				{
					PayManager.ShowChargeBox(StringManager.GetString("VIPLEVEL_BUZU"));
					return;
				}
				m_select = idx;
				break;
			case 2:
				if (m_vipLevel < 8)
				{
					PayManager.ShowChargeBox(StringManager.GetString("VIPLEVEL_BUZU"));
					return;
				}
				m_select = idx;
				break;
			// Only reached for an index outside 0 to 2, which the callbacks set in OnCreate never
			// pass.
			default:
				IGameUI<UIStarXunLuoVipType>.Close();
				break;
		}
		// Clears every marker and destroys any 3D object held in m_selectType before showing the
		// new tier's marker, so only one marker is visible.
		if (tmp != m_select)
		{
			for (int i = 0; i < 3; ++i)
			{
				if (m_selectType[i] != null)
				{
					m_selectType[i].Destroy();
					m_selectType[i] = null;
				}
				if (m_selectImage[i] != null)
				{
					m_selectImage[i].SetVisible(false);
				}
			}

			m_selectImage[m_select].SetVisible(true);
		}
	}

	/// <summary>
	/// (int)type must be 0, 1 or 2 to index the three-slot arrays. idx is only stored so that
	/// OnSure can pass it to UIStarOneKeyKaiCai. The VIP level is not checked here, so the caller
	/// decides the starting tier.
	/// </summary>
	internal void showVipType(UIEStarXunLuoVipType type, int idx = 0)
	{
		int index = (int)type;
		m_select = index;
		m_selectStarIdx = idx;
		int n = 3;
		for (int i = 0; i < n; ++i)
		{
			if (m_selectType[i] != null)
			{
				m_selectType[i].Destroy();
				m_selectType[i] = null;
			}
			if (m_selectImage[i] != null)
			{
				m_selectImage[i].SetVisible(false);
			}
		}
		if (m_selectImage[m_select] != null)
		{
			m_selectImage[m_select].SetVisible(true);
		}
	}

	private void OnSure()
	{
		// Selections 0, 1 and 2 map to vip types _1, _2 and _3. UIStarXunLuo gets the type when
		// Instance(false) returns it; otherwise UIStarOneKeyKaiCai gets the type together with the
		// stored star index. The popup closes in every case.
		switch (m_select)
		{
			case 0:
				if (null != IGameUI<UIStarXunLuo>.Instance(false))
				{
					IGameUI<UIStarXunLuo>.Instance().setVipType(UIEStarXunLuoVipType.UIStarXunLuoVipType_1);
				}
				else if (null != IGameUI<UIStarOneKeyKaiCai>.Instance())
				{
					IGameUI<UIStarOneKeyKaiCai>.Instance().setVipType(UIEStarXunLuoVipType.UIStarXunLuoVipType_1, m_selectStarIdx);
				}
				break;
			case 1:
				if (null != IGameUI<UIStarXunLuo>.Instance(false))
				{
					IGameUI<UIStarXunLuo>.Instance().setVipType(UIEStarXunLuoVipType.UIStarXunLuoVipType_2);
				}
				else if (null != IGameUI<UIStarOneKeyKaiCai>.Instance())
				{
					IGameUI<UIStarOneKeyKaiCai>.Instance().setVipType(UIEStarXunLuoVipType.UIStarXunLuoVipType_2, m_selectStarIdx);
				}
				break;
			case 2:
				if (null != IGameUI<UIStarXunLuo>.Instance(false))
				{
					IGameUI<UIStarXunLuo>.Instance().setVipType(UIEStarXunLuoVipType.UIStarXunLuoVipType_3);
				}
				else if (null != IGameUI<UIStarOneKeyKaiCai>.Instance())
				{
					IGameUI<UIStarOneKeyKaiCai>.Instance().setVipType(UIEStarXunLuoVipType.UIStarXunLuoVipType_3, m_selectStarIdx);
				}
				break;
			default:
				break;
		}
		IGameUI<UIStarXunLuoVipType>.Close();
	}

	UIPanel m_uiPanel = null;
	UIButton m_closeUi = null;
	UIText m_title = null;
	UIImage[] m_vipBackImage = new UIImage[3];
	UIText[] m_vipAwardsDes = new UIText[3];
	UIText[] m_vipOpen = new UIText[3];
	UIObject3D[] m_selectType = new UIObject3D[3];
	UIImage[] m_selectImage = new UIImage[3];
	UIImage[] m_titleImage = new UIImage[3];
	UIButton m_queRen = null;
	uint m_vipLevel = 0;
	/// <summary>
	/// Index 0 to 2 of the chosen tier; it stays 0 until showVipType or a click changes it.
	/// </summary>
	int m_select = 0;
	int m_selectStarIdx = 0;

}
