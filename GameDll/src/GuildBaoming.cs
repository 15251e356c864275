/*
 * Shows one star entry from an SC_FB_GetOneStarInfo message and lets a guild Master or ViceMaster
 * enroll the guild in it. ShowUI stores the message and the GuildFightConfig.StarBase found by
 * msg.define in fields. It then builds a reward grid with two rewards per row from that config,
 * sets up the enroll button and lists the guilds already entered. OnClickBaoMing reads both stored
 * fields, so ShowUI has to run first. After its checks it either sends CS_FB_Enroll directly or,
 * when the guild is already enrolled on another star, opens a confirmation whose OK goes through
 * GotoCharge's diamond check.
 */
using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

internal class GuildBaoming : IGameUI<GuildBaoming>
{
	private UIPanel m_uiPanel = null;
	private UIList m_jtList = null;
	private UIList m_djList = null;
	private UIButton m_baomingBtn;
	private UIText m_bmText;
	private UIText m_noFacTip;
	private UIText m_curNum;
	private SC_FB_GetOneStarInfo m_msg;
	private GuildFightConfig.StarBase m_starBase;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/ui_jtbaoming.xml");
		m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax, null);
		m_jtList = (UIList)m_uiPanel.GetObject("jt_list", UIObject.UIObjectType.List);
		m_djList = (UIList)m_uiPanel.GetObject("dj_list", UIObject.UIObjectType.List);
		m_baomingBtn = (UIButton)m_uiPanel.GetObject("baomingbtn", UIObject.UIObjectType.Button);
		m_bmText = (UIText)m_uiPanel.GetObject("bm_txt", UIObject.UIObjectType.Text);
		m_noFacTip = (UIText)m_uiPanel.GetObject("nofactip", UIObject.UIObjectType.Text);
		m_curNum = (UIText)m_uiPanel.GetObject("cur_num", UIObject.UIObjectType.Text);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal void ShowUI(SC_FB_GetOneStarInfo msg)
	{
		m_msg = msg;
		m_starBase = GuildFightConfig.GetBaseData(msg.define);
		if (m_starBase != null)
		{
			m_curNum.SetText(StringManager.GetString("GUILD_CURBMNUM") + m_msg.list.Count + "/" + m_starBase.m_maxbmNum);
			// Entries are separated by ';' and each one is type-defineID-count, split on '-'. The
			// row count rounds up: 5 entries at 2 per row give 5 / 2 = 2 rows, plus 1 for the
			// remainder, so 3 rows.
			string[] rewardEntries = m_starBase.m_encStr.Split(';');
			int perRow = 2;
			int entryCount = rewardEntries.Length;
			int rowCount = entryCount / perRow;
			if (entryCount % perRow != 0)
			{
				rowCount++;
			}
			int entryIndex = 0;
			for (int i = 0; i < rowCount; i++)
			{
				UIList.Element element = m_djList.AddLine(0, false, true, -1);
				UIIcon[] icons = new UIIcon[perRow];
				UIText[] nameTexts = new UIText[perRow];
				UIText[] countTexts = new UIText[perRow];
				for (int j = 0; j < perRow; j++)
				{
					icons[j] = (UIIcon)element.m_Collection.GetObject("baoshiicon" + j, UIObject.UIObjectType.Icon);
					nameTexts[j] = (UIText)element.m_Collection.GetObject("dj_name" + j, UIObject.UIObjectType.Text);
					countTexts[j] = (UIText)element.m_Collection.GetObject("baoshinum" + j, UIObject.UIObjectType.Text);
					// Slots past the last entry are hidden. With 5 entries only the second slot of
					// the third row is hidden. The continue skips the increment, so entryIndex
					// stays at the end.
					if (entryIndex > entryCount - 1)
					{
						icons[j].SetVisible(false);
						nameTexts[j].SetVisible(false);
						countTexts[j].SetVisible(false);
						continue;
					}
					string[] parts = rewardEntries[entryIndex].Split('-');
					uint type = Convert.ToUInt32(parts[0]);
					uint defineID = Convert.ToUInt32(parts[1]);
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, defineID);
					icons[j].LoadItem(rewardItem, true);
					nameTexts[j].SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));
					countTexts[j].SetText("x" + parts[2]);
					// rewardItem is declared inside the loop body, so each icon's callback
					// captures its own item.
					icons[j].m_pCallBack = delegate
					{
						ShowItemInfo(rewardItem);
					};
					entryIndex++;
				}
			}
			m_djList.AdjustSize();
		}

		// The button gets its callback only for battleType 1 and a Master or ViceMaster. Every
		// other case hides both the button and bm_txt.
		if (GuildFightManager.m_FbBaseInfo.battleType == 1)
		{
			if (GuildManager.m_Position != GuildManager.PositionType.Master && GuildManager.m_Position != GuildManager.PositionType.ViceMaster)
			{
				m_baomingBtn.SetVisible(false);
				m_bmText.SetVisible(false);
			}
			else
			{
				m_baomingBtn.m_pCallBack = OnClickBaoMing;
			}
		}
		else
		{
			m_baomingBtn.SetVisible(false);
			m_bmText.SetVisible(false);
		}

		// This runs after the role checks and overrides them. When the guild's enrolled define
		// matches this star, the button is hidden and bm_txt shows the already-enrolled string,
		// even for members who are not officers.
		if (GuildFightManager.m_FbBaseInfo.Enroll_defineid > 0 && GuildFightManager.m_FbBaseInfo.Enroll_defineid == msg.define)
		{
			m_baomingBtn.SetVisible(false);
			m_bmText.SetVisible(true);
			m_bmText.SetText(StringManager.GetString("GUILD_YIBAOMING"));
		}
		if (msg.list.Count > 0)
		{
			m_noFacTip.SetVisible(false);
			UIObjectCollection uIObjectCollection = null;
			for (int k = 0; k < msg.list.Count; k++)
			{
				uIObjectCollection = m_jtList.AddLine(0, false, true, -1).m_Collection;
				UIText nameText = (UIText)uIObjectCollection.GetObject("jt_name", UIObject.UIObjectType.Text);
				UIText powerText = (UIText)uIObjectCollection.GetObject("jt_zdltext", UIObject.UIObjectType.Text);
				UIText levelText = (UIText)uIObjectCollection.GetObject("jt_lvtext", UIObject.UIObjectType.Text);
				nameText.SetText(msg.list[k].facName);
				powerText.SetText(msg.list[k].facZdl.ToString());
				levelText.SetText(msg.list[k].facLevel.ToString());
			}
			m_jtList.AdjustSize();
		}
		else
		{
			m_noFacTip.SetVisible(true);
			m_jtList.SetVisible(false);
		}
	}

	private void OnClickBaoMing()
	{
		// The checks run in order: entrant cap, then guild level, then existing enrollment. The
		// first one that fails shows its tip and nothing is sent.
		if (m_msg.list.Count >= m_starBase.m_maxbmNum)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILD_BAOMINGMAXTIP"));
		}
		else if (GuildManager.m_uLevel < m_starBase.m_lvlimit)
		{
			TipsManage.ShowTips(StringManager.GetString("GUILD_BAOMINGLVLIMIT"));
		}
		else if (GuildFightManager.m_FbBaseInfo.Enroll_defineid != 0)
		{
			GuildFightConfig.StarBase baseData = GuildFightConfig.GetBaseData(GuildFightManager.m_FbBaseInfo.Enroll_defineid);
			// The message names the currently enrolled star, taken from its own config entry, and
			// the m_changeUnbind cost of this star. The box passes the index of the pressed button
			// to GotoCharge.
			string message = string.Format(StringManager.GetString("GUILD_ISSURECHANGE"), baseData.m_name, m_starBase.m_changeUnbind);
			string[] bts = new string[2]
			{
				StringManager.GetString("OK"),
				StringManager.GetString("CANCEL")
			};
			IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(message, bts, GotoCharge, "", true, false, true);
		}
		else
		{
			CS_FB_Enroll cS_FB_Enroll = new CS_FB_Enroll();
			cS_FB_Enroll.define = m_msg.define;
			Network.Send(cS_FB_Enroll);
		}
	}

	internal void GotoCharge(int index)
	{
		// Index 0 is the first entry in the button array, OK, and any other index does nothing.
		// With fewer diamonds than m_changeUnbind the charge box opens instead of sending the
		// request.
		if (index == 0)
		{
			if (RoleInfo.m_uDiamond < m_starBase.m_changeUnbind)
			{
				PayManager.ShowChargeBox();
			}
			else
			{
				CS_FB_Enroll cS_FB_Enroll = new CS_FB_Enroll();
				cS_FB_Enroll.define = m_msg.define;
				Network.Send(cS_FB_Enroll);
			}
		}
	}

	private void ShowItemInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
	}

	private void OnClickClose()
	{
		Close(true);
	}
}
