/*
 * Lets a guild leader choose how the guild dungeon resets: the normal mode (0) or going back one
 * stage (1). The server keeps this value as setdupid in GuildManager.m_dupBaseInfo. ShowUIInfo
 * draws the current mode's check marks and the target stages from that data. OnReset only changes
 * the local selection in m_resetType. OnClickQueRen checks that selection against the server value
 * and asks for confirmation, gotoChongzhi sends it, and OnSeverBack redraws the marks from the
 * value it is given.
 */
using UnityEngine;

internal class GuildDupReset : IGameUI<GuildDupReset>
{
	/// <summary>
	/// NONE and NORMAL_RESET share the value 0, so NONE also means the normal mode; the numbers
	/// match setdupid.
	/// </summary>
	private enum RESET_TYPE
	{
		NONE = 0,
		NORMAL_RESET = 0,
		BACK_RESET = 1
	}

	private UIPanel m_uiPanel = null;

	private UIText m_normaltoText = null;

	private UIText m_backtoText = null;

	private UIText m_highestText = null;

	/// <summary>
	/// Check marks for the two modes: the picked one loads nc_lvdian and the other loads
	/// nc_lvdianbg.
	/// </summary>
	private UIImage[] m_gouImg = new UIImage[2];

	private UIButton m_normalBtn = null;

	private UIButton m_backBtn = null;

	private UIButton m_queren = null;

	private GuildDupReset.RESET_TYPE m_resetType = GuildDupReset.RESET_TYPE.NONE;

	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/guilddupreset.xml");
		this.m_normaltoText = (UIText)this.m_uiPanel.GetObject("normaltotxt", UIObject.UIObjectType.Text);
		this.m_backtoText = (UIText)this.m_uiPanel.GetObject("backtotxt", UIObject.UIObjectType.Text);
		this.m_highestText = (UIText)this.m_uiPanel.GetObject("highestdup", UIObject.UIObjectType.Text);
		this.m_normalBtn = (UIButton)this.m_uiPanel.GetObject("normalbtn", UIObject.UIObjectType.Button);
		this.m_backBtn = (UIButton)this.m_uiPanel.GetObject("backbtn", UIObject.UIObjectType.Button);
		this.m_queren = (UIButton)this.m_uiPanel.GetObject("queren", UIObject.UIObjectType.Button);
		this.m_queren.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickQueRen);
		this.m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax);
		for (int i = 0; i < 2; i++)
		{
			this.m_gouImg[i] = (UIImage)this.m_uiPanel.GetObject("gou_img" + i.ToString(), UIObject.UIObjectType.Image);
		}
		this.m_normalBtn.m_pCallBack = delegate
		{
			this.OnReset(0u);
		};
		this.m_backBtn.m_pCallBack = delegate
		{
			this.OnReset(1u);
		};
		this.ShowUIInfo();
		// Set after ShowUIInfo, so opening the panel starts with the server's current mode.
		this.m_resetType = (GuildManager.m_dupBaseInfo.setdupid == 1) ? GuildDupReset.RESET_TYPE.BACK_RESET : GuildDupReset.RESET_TYPE.NONE;
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	private void ShowUIInfo()
	{
		SC_FactionGetDupBaseInfoRet guildDupBaseInfo = GuildManager.m_dupBaseInfo;
		if (guildDupBaseInfo.setdupid == 0)
		{
			this.m_gouImg[0].Load("nc_lvdian", false);
			this.m_gouImg[1].Load("nc_lvdianbg", false);
		}
		else if (guildDupBaseInfo.setdupid == 1)
		{
			this.m_gouImg[0].Load("nc_lvdianbg", false);
			this.m_gouImg[1].Load("nc_lvdian", false);
		}
		// Looks up the stage after the highest finished one (findupid). If that stage doesn't
		// exist or needs a higher guild level, normal reset stays at findupid and back reset goes
		// one lower; otherwise both move up by one. Example: findupid 4, with stage 5 needing
		// level 6 and the guild at level 5, gives normal 4 and back 3.
		GuildConfig.GuildDupData dupData = GuildConfig.GetDupData((uint)(guildDupBaseInfo.findupid + 1));
		int normalToId;
		int backToId;
		if (dupData == null || dupData.m_faclevel > GuildManager.m_uLevel)
		{
			normalToId = guildDupBaseInfo.findupid;
			backToId = guildDupBaseInfo.findupid - 1;
		}
		else
		{
			normalToId = guildDupBaseInfo.findupid + 1;
			backToId = guildDupBaseInfo.findupid;
		}
		this.m_normaltoText.SetText(StringManager.GetString("GUILD_RESETTO") + normalToId.ToString() + StringManager.GetString("GUILD_ZANG"));
		this.m_backtoText.SetText(StringManager.GetString("GUILD_RESETTO") + backToId.ToString() + StringManager.GetString("GUILD_ZANG"));
		// The highest stage shown is the same number as the normal reset target.
		this.m_highestText.SetText(StringManager.GetString("GUILD_HIGHESTZANG") + normalToId.ToString() + StringManager.GetString("GUILD_ZANG"));
	}

	private void OnReset(uint idx)
	{
		if (GuildManager.m_Position != GuildManager.PositionType.ViceMaster && GuildManager.m_Position != GuildManager.PositionType.Master)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILD_RESETCON"), 2f, false);
			return;
		}
		SC_FactionGetDupBaseInfoRet guildDupBaseInfo = GuildManager.m_dupBaseInfo;
		// With no finished stage there is nothing to go back from, so back mode is refused with a
		// tip.
		if (guildDupBaseInfo.findupid == 0 && idx == 1u)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILD_RESETCON2"), 2f, false);
			return;
		}
		// Only the local choice and its marks change here; nothing is sent until the player
		// confirms.
		if (idx == 0u)
		{
			this.m_resetType = GuildDupReset.RESET_TYPE.NONE;
			this.m_gouImg[0].Load("nc_lvdian", false);
			this.m_gouImg[1].Load("nc_lvdianbg", false);
		}
		else
		{
			this.m_resetType = GuildDupReset.RESET_TYPE.BACK_RESET;
			this.m_gouImg[0].Load("nc_lvdianbg", false);
			this.m_gouImg[1].Load("nc_lvdian", false);
		}
	}

	private void OnClickQueRen()
	{
		SC_FactionGetDupBaseInfoRet guildDupBaseInfo = GuildManager.m_dupBaseInfo;
		// Picking the mode the server already has is refused with a tip, so a request goes out
		// only for an actual change.
		if (this.m_resetType == GuildDupReset.RESET_TYPE.NONE && guildDupBaseInfo.setdupid == 0)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILDRESET_TIP0"), 2f, false);
			return;
		}
		if (this.m_resetType == GuildDupReset.RESET_TYPE.BACK_RESET && guildDupBaseInfo.setdupid == 1)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILDRESET_TIP1"), 2f, false);
			return;
		}
		string confirmMsg = StringManager.GetString("GUILD_KICKOUT_TIP");
		string[] items = new string[]
		{
			StringManager.GetString("OK"),
			StringManager.GetString("CANCEL")
		};
		// gotoChongzhi receives the index of the pressed button; 0 is the first item, OK, and any
		// other index sends nothing.
		IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("GUILDRESET_QUEREN"), items, new UIMessageBox.MESSAGEBOXCALLBACK(this.gotoChongzhi), "", false, true, true);
	}

	private void gotoChongzhi(int index)
	{
		if (index == 0)
		{
			uint setdupid = 0u;
			if (this.m_resetType == GuildDupReset.RESET_TYPE.NONE)
			{
				setdupid = 0u;
			}
			else if (this.m_resetType == GuildDupReset.RESET_TYPE.BACK_RESET)
			{
				setdupid = 1u;
			}
			CS_FactionDupSetDupId cS_FactionDupSetDupId = new CS_FactionDupSetDupId();
			// Sends 0 for normal and 1 for back, the same values OnClickQueRen compares against
			// setdupid.
			cS_FactionDupSetDupId.setdupid = (byte)setdupid;
			Network.Send(cS_FactionDupSetDupId);
		}
	}

	/// <summary>
	/// Redraws the marks from the value passed in and shows a success tip. Values other than 0 and
	/// 1 leave the marks unchanged but still show the tip.
	/// </summary>
	internal void OnSeverBack(byte setdupid)
	{
		if (setdupid == 0)
		{
			this.m_gouImg[0].Load("nc_lvdian", false);
			this.m_gouImg[1].Load("nc_lvdianbg", false);
		}
		else if (setdupid == 1)
		{
			this.m_gouImg[0].Load("nc_lvdianbg", false);
			this.m_gouImg[1].Load("nc_lvdian", false);
		}
		TipsManage.ShowTips(StringManager.GetString("GUILD_RESETCG"), 2f, false);
	}

	private void OnClickClose()
	{
		IGameUI<GuildDupReset>.Close(false);
	}
}
