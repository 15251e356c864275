/*
 * Two dress-system panels. UIDressCZJL fills three icon/text slots from a server reply, keeps the
 * reply's dress id, and sends that id back with operate 1 when confirmed. UIDressBtnTab is a tab
 * bar over four sub-panels; m_curUI records which one it opened, and each switch closes that one,
 * re-skins the four buttons and opens the chosen one. Closing the bar closes the current
 * sub-panel, then the background panel, then itself.
 */
using UnityEngine;

internal class UIDressCZJL : IGameUI<UIDressCZJL>
{
	protected override void OnCreate()
	{
		// The panel comes from its xml layout, and each button is wired to a handler by its name
		// in that layout.
		m_uiPanel = UIManager.CreatePanel("ui/dressczjl.xml");
		m_uiPanel.SetCallBack("btnno", OnClickClose);
		m_uiPanel.SetCallBack("btnok", OnClickOk);
		// The bound of 3 matches both array sizes. The names are built as "eicon0".."eicon2" and
		// "etext0".."etext2".
		for (int i = 0; i < 3; i++)
		{
			m_jlIcon[i] = (UIIcon)m_uiPanel.GetObject("eicon" + i, UIObject.UIObjectType.Icon);
			m_jlTxt[i] = (UIText)m_uiPanel.GetObject("etext" + i, UIObject.UIObjectType.Text);
		}
	}
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal void ShowInfo(SC_FormationHyDressRet msg)
	{
		// Slot 0's text is always "1". Slots 1 and 2 show the two counts carried in the message.
		m_jlTxt[0].SetText("1");
		m_jlTxt[1].SetText("" + msg.getitem);
		m_jlTxt[2].SetText("" + msg.getbind);
		FashionDress.DressConfig dressData = FashionDress.GetDressData(msg.dressid);
		// A role with job 1 shows m_faceID1; any other job shows m_faceID0. Both use the dress's
		// colour.
		if (RoleInfo.m_uJob == 1)
		{
			m_jlIcon[0].Load(dressData.m_faceID1, dressData.m_color);
		}
		else
		{
			m_jlIcon[0].Load(dressData.m_faceID0, dressData.m_color);
		}
		// Stored for OnClickOk. It stays 0 until ShowInfo has run.
		m_QHDressId = msg.dressid;
	}

	private void OnClickOk()
	{
		CS_FormationHyDress cS_FormationHyDress = new CS_FormationHyDress();
		cS_FormationHyDress.dressid = m_QHDressId;
		// The request carries the id from the last ShowInfo call. This handler does not close the
		// panel.
		cS_FormationHyDress.operate = 1;
		Network.Send(cS_FormationHyDress);
	}

	private void OnClickClose()
	{
		IGameUI<UIDressCZJL>.Close();
	}

	private UIPanel m_uiPanel = null;

	private UIIcon[] m_jlIcon = new UIIcon[3];

	private UIText[] m_jlTxt = new UIText[3];

	private uint m_QHDressId = 0u;
}
internal class UIDressBtnTab : IGameUI<UIDressBtnTab>
{
	internal enum DressUI
	{
		Nothing = -1,
		ChangeFashionDress = 0,
		DressBook = 1,
		DressQianghua = 2,
		DressChongzhu = 3
	}

	private UIPanel m_uiPanel = null;

	private UIButton m_closeBtn = null;

	private UIButton m_shizhuangBtn = null;

	private UIButton m_tujianBtn = null;

	private UIButton m_qianghua = null;

	private UIButton m_chongzhu = null;

	/// <summary>
	/// This is the sub-panel this bar last opened. It is Nothing only between OnCreate's reset and
	/// the first switch.
	/// </summary>
	private DressUI m_curUI;

	protected override void OnCreate()
	{
		// The background panel is created before this bar's own panel, and CloseAllUI closes it
		// again.
		IGameUI<UIDressBtnTabBg>.Instance();
		m_uiPanel = UIManager.CreatePanel("ui/uidresstab.xml");
		// On a failed load the method returns before any button is wired, so no sub-panel is
		// opened.
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uidresstab.xml is error");
			return;
		}
		m_uiPanel.m_bEventInRect = false;
		m_closeBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_shizhuangBtn = (UIButton)m_uiPanel.GetObject("btn_shizhuang", UIObject.UIObjectType.Button);
		m_tujianBtn = (UIButton)m_uiPanel.GetObject("btn_tujian", UIObject.UIObjectType.Button);
		m_qianghua = (UIButton)m_uiPanel.GetObject("btn_qianghua", UIObject.UIObjectType.Button);
		m_chongzhu = (UIButton)m_uiPanel.GetObject("btn_chongzhu", UIObject.UIObjectType.Button);
		m_shizhuangBtn.m_pCallBack = delegate
		{
			OnOpenUI(DressUI.ChangeFashionDress);
		};
		m_tujianBtn.m_pCallBack = delegate
		{
			OnOpenUI(DressUI.DressBook);
		};
		m_qianghua.m_pCallBack = delegate
		{
			OnOpenUI(DressUI.DressQianghua);
		};
		m_chongzhu.m_pCallBack = delegate
		{
			OnOpenUI(DressUI.DressChongzhu);
		};
		m_closeBtn.m_pCallBack = OnClickClose;
		// Without this reset the field would hold its default 0, ChangeFashionDress. The next call
		// would then match the early return and open nothing.
		m_curUI = DressUI.Nothing;
		OnOpenUI(DressUI.ChangeFashionDress);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal void OnOpenUI(DressUI ui)
	{
		// Clicking the tab that is already active does nothing, so its sub-panel is not closed and
		// reopened.
		if (m_curUI == ui)
		{
			return;
		}
		// This closes the previous sub-panel if it still exists. Nothing matches no case, so the
		// first switch closes nothing.
		switch (m_curUI)
		{
		case DressUI.ChangeFashionDress:
			if (IGameUI<UIChangeFashionDress>.Instance(false) != null)
			{
				IGameUI<UIChangeFashionDress>.Close();
			}
			break;
		case DressUI.DressBook:
			if (IGameUI<UIDressBook>.Instance(false) != null)
			{
				IGameUI<UIDressBook>.Close();
			}
			break;
		case DressUI.DressQianghua:
			if (IGameUI<UIDressQiangHua>.Instance(false) != null)
			{
				IGameUI<UIDressQiangHua>.Close();
			}
			break;
		case DressUI.DressChongzhu:
			if (IGameUI<UIDressChongZhu>.Instance(false) != null)
			{
				IGameUI<UIDressChongZhu>.Close();
			}
			break;
		}
		m_curUI = ui;
		// The chosen button gets "nc_youcebutton1" for all three states and the others get
		// "nc_youcebutton0". For example, going from DressBook to DressQianghua closes
		// UIDressBook, highlights m_qianghua and creates UIDressQiangHua. Instance(false) checks
		// first so an existing panel is not created twice.
		switch (m_curUI)
		{
		case DressUI.ChangeFashionDress:
			m_shizhuangBtn.Load("nc_youcebutton1", "nc_youcebutton1", "nc_youcebutton1");
			m_tujianBtn.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_qianghua.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_chongzhu.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			if (IGameUI<UIChangeFashionDress>.Instance(false) == null)
			{
				IGameUI<UIChangeFashionDress>.Instance();
			}
			break;
		case DressUI.DressBook:
			m_shizhuangBtn.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_tujianBtn.Load("nc_youcebutton1", "nc_youcebutton1", "nc_youcebutton1");
			m_qianghua.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_chongzhu.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			if (IGameUI<UIDressBook>.Instance(false) == null)
			{
				IGameUI<UIDressBook>.Instance();
			}
			break;
		case DressUI.DressQianghua:
			m_shizhuangBtn.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_tujianBtn.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_qianghua.Load("nc_youcebutton1", "nc_youcebutton1", "nc_youcebutton1");
			m_chongzhu.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			if (IGameUI<UIDressQiangHua>.Instance(false) == null)
			{
				IGameUI<UIDressQiangHua>.Instance();
			}
			break;
		case DressUI.DressChongzhu:
			m_shizhuangBtn.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_tujianBtn.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_qianghua.Load("nc_youcebutton0", "nc_youcebutton0", "nc_youcebutton0");
			m_chongzhu.Load("nc_youcebutton1", "nc_youcebutton1", "nc_youcebutton1");
			if (IGameUI<UIDressChongZhu>.Instance(false) == null)
			{
				IGameUI<UIDressChongZhu>.Instance();
			}
			break;
		}
	}

	private void OnClickClose()
	{
		CloseAllUI();
	}

	internal void CloseAllUI()
	{
		// Only the sub-panel recorded in m_curUI is closed. One opened by other code under a
		// different tab would stay open.
		switch (m_curUI)
		{
		case DressUI.ChangeFashionDress:
			if (IGameUI<UIChangeFashionDress>.Instance(false) != null)
			{
				IGameUI<UIChangeFashionDress>.Close();
			}
			break;
		case DressUI.DressBook:
			if (IGameUI<UIDressBook>.Instance(false) != null)
			{
				IGameUI<UIDressBook>.Close();
			}
			break;
		case DressUI.DressQianghua:
			if (IGameUI<UIDressQiangHua>.Instance(false) != null)
			{
				IGameUI<UIDressQiangHua>.Close();
			}
			break;
		case DressUI.DressChongzhu:
			if (IGameUI<UIDressChongZhu>.Instance(false) != null)
			{
				IGameUI<UIDressChongZhu>.Close();
			}
			break;
		}
		// The background is closed before the bar itself, the reverse of the order OnCreate made
		// them in.
		IGameUI<UIDressBtnTabBg>.Close();
		IGameUI<UIDressBtnTab>.Close();
	}
}
