/*
 * Lets a guild pick an emblem made of one of five icons and one of three frames, then sends that
 * choice to the server. OnCreate binds the panel widgets and click handlers. ShowUI then locks
 * frames by guild level and preselects the current emblem, decoded from GuildManager.m_uIcon.
 * Clicks only move the check marks through m_curIconIdx and m_curKuangIdx, and OnClickSave encodes
 * those two indices into one number and sends it.
 */
using UnityEngine;

internal class GuildChangeMark : IGameUI<GuildChangeMark>
{
	private UIPanel m_uiPanel;

	private UIIcon[] m_icons = new UIIcon[5];

	private UIImage[] m_iconGous = new UIImage[5];

	private UIIcon[] m_kuangs = new UIIcon[3];

	private UIImage[] m_kuangGous = new UIImage[3];

	private UIImage[] m_kuangLocks = new UIImage[2];

	/// <summary>
	/// Selected icon index, 0 to 4. It is -1 until ShowUI or a click sets it, so the first
	/// OnClickIcon call is never skipped.
	/// </summary>
	private int m_curIconIdx = -1;

	private int m_curKuangIdx = -1;

	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/guild_changemark.xml");
		for (int i = 0; i < 5; i++)
		{
			this.m_icons[i] = (UIIcon)this.m_uiPanel.GetObject("icon" + i.ToString(), UIObject.UIObjectType.Icon);
			this.m_iconGous[i] = (UIImage)this.m_uiPanel.GetObject("icongou" + i.ToString(), UIObject.UIObjectType.Image);
			this.m_iconGous[i].SetVisible(false);
			// Copy of i for the closure. A for loop shares one variable, so capturing i directly
			// would make every delegate see 5 once the loop ends.
			int idx = i;
			this.m_icons[i].m_pCallBack = delegate
			{
				this.OnClickIcon(idx);
			};
		}
		for (int i = 0; i < 3; i++)
		{
			this.m_kuangs[i] = (UIIcon)this.m_uiPanel.GetObject("kuang" + i.ToString(), UIObject.UIObjectType.Icon);
			this.m_kuangGous[i] = (UIImage)this.m_uiPanel.GetObject("kuanggou" + i.ToString(), UIObject.UIObjectType.Image);
			this.m_kuangGous[i].SetVisible(false);
			int idx = i;
			this.m_kuangs[i].m_pCallBack = delegate
			{
				this.OnClickKuang(idx);
			};
		}
		this.m_kuangLocks[0] = (UIImage)this.m_uiPanel.GetObject("suo1", UIObject.UIObjectType.Image);
		this.m_kuangLocks[1] = (UIImage)this.m_uiPanel.GetObject("suo2", UIObject.UIObjectType.Image);
		this.m_kuangLocks[0].SetVisible(false);
		this.m_kuangLocks[1].SetVisible(false);
		this.m_uiPanel.SetCallBack("quxiaobtn", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax);
		this.m_uiPanel.SetCallBack("closebtn", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax);
		this.m_uiPanel.SetCallBack("querenbtn", new UIManager.UICallBackDelegate(this.OnClickSave), UIObject.UIObjectType.TypeMax);
		// Runs after the click handlers above are set, so ShowUI can overwrite the handlers of
		// locked frames.
		this.ShowUI();
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	private void ShowUI()
	{
		// Below level 3, frames 1 and 2 are locked; at levels 3 and 4, only frame 2 is. A click on
		// a locked frame shows the needed level instead of selecting it, and frame 0 is never
		// locked.
		if (GuildManager.m_uLevel < 3u)
		{
			this.m_kuangLocks[0].SetVisible(true);
			this.m_kuangLocks[1].SetVisible(true);
			this.m_kuangs[1].m_pCallBack = delegate
			{
				this.OnClickKuangNeedLv(3);
			};
			this.m_kuangs[2].m_pCallBack = delegate
			{
				this.OnClickKuangNeedLv(5);
			};
		}
		else if (GuildManager.m_uLevel < 5u)
		{
			this.m_kuangLocks[1].SetVisible(true);
			this.m_kuangs[2].m_pCallBack = delegate
			{
				this.OnClickKuangNeedLv(5);
			};
		}
		// m_uIcon holds icon*100 + frame, both 1-based. For example, 302 gives 302 % 100 = 2,
		// which is frame index 1, and 302 / 100 = 3, which is icon index 2. A value outside the
		// cases leaves that part unselected.
		switch (GuildManager.m_uIcon % 100u)
		{
		case 1u:
			this.OnClickKuang(0);
			break;
		case 2u:
			this.OnClickKuang(1);
			break;
		case 3u:
			this.OnClickKuang(2);
			break;
		}
		switch (GuildManager.m_uIcon / 100u)
		{
		case 1u:
			this.OnClickIcon(0);
			break;
		case 2u:
			this.OnClickIcon(1);
			break;
		case 3u:
			this.OnClickIcon(2);
			break;
		case 4u:
			this.OnClickIcon(3);
			break;
		case 5u:
			this.OnClickIcon(4);
			break;
		}
	}

	private void OnClickIcon(int idx)
	{
		// Clicking the selected icon again changes nothing; otherwise exactly one icon check mark
		// stays visible.
		if (this.m_curIconIdx == idx)
		{
			return;
		}
		this.m_curIconIdx = idx;
		for (int i = 0; i < 5; i++)
		{
			if (idx == i)
			{
				this.m_iconGous[i].SetVisible(true);
			}
			else
			{
				this.m_iconGous[i].SetVisible(false);
			}
		}
	}

	private void OnClickKuang(int idx)
	{
		if (this.m_curKuangIdx == idx)
		{
			return;
		}
		this.m_curKuangIdx = idx;
		for (int i = 0; i < 3; i++)
		{
			if (idx == i)
			{
				this.m_kuangGous[i].SetVisible(true);
			}
			else
			{
				this.m_kuangGous[i].SetVisible(false);
			}
		}
	}

	/// <summary>
	/// The number passed in is placed between two localized strings to form the required-level tip.
	/// </summary>
	private void OnClickKuangNeedLv(int idx)
	{
		TipsManage.ShowTips(StringManager.GetString("GUILD_JTDJDD1") + idx.ToString() + StringManager.GetString("GUILD_JTDJDD2"), 2f, false);
	}

	private void OnClickSave()
	{
		// Only the master and vice master may save; anyone else gets a tip and nothing is sent.
		if (GuildManager.m_Position != GuildManager.PositionType.Master && GuildManager.m_Position != GuildManager.PositionType.ViceMaster)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILD_CHANGECON"), 2f, false);
			return;
		}
		CS_FactionIconChange cS_FactionIconChange = new CS_FactionIconChange();
		// Inverse of the decoding in ShowUI: icon index 2 and frame index 1 give 3*100 + 2 = 302.
		// An index still at -1 contributes 0 to its part.
		uint icon = (uint)((this.m_curIconIdx + 1) * 100 + (this.m_curKuangIdx + 1));
		cS_FactionIconChange.icon = icon;
		Network.Send(cS_FactionIconChange);
	}

	private void OnClickClose()
	{
		IGameUI<GuildChangeMark>.Close(false);
	}
}
