/*
 * Builds the scrolling map of guild dungeon stages. OnCreate sets up an off-screen panel, loads
 * template widgets into m_ObjectSource and creates the scroll view. ShowDupStage must run after
 * OnCreate, because CloneObject copies those templates into that panel at each stage's configured
 * spot. ShowDupStage walks the stage config up to the next locked stage and, using the server's
 * dungeon data, marks each stage as in progress, passed or locked. Each stage also gets a 3D model
 * whose user data decides what a click does, and OnClickScrollScene reads that data to show a tip
 * or open GuildStageDetail and close this view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class GuildDupStageMain : IGameUI<GuildDupStageMain>
{
	internal UIPanel m_uiPanel;

	internal UIScrollScene m_Scroll;

	/// <summary>
	/// Off-screen panel that holds every cloned widget. It takes no events and isn't rendered in
	/// the scene; the scroll view gets it through m_ExternPanel.
	/// </summary>
	internal UIPanel m_uiPanelScroll = null;

	/// <summary>
	/// Template widgets loaded from instance_entry_dup.xml; they are only copied, never shown
	/// directly.
	/// </summary>
	internal UIObjectCollection m_ObjectSource = new UIObjectCollection();

	internal float m_fShowNextPointTime = 0f;

	private UIObject CloneObject(string strObjectName, UIObject.UIObjectType eType, GuildConfig.GuildDupData dupData)
	{
		// m_UIZuoBiao holds an offset as "x;y". float.Parse throws on a malformed part.
		string[] coords = dupData.m_UIZuoBiao.Split(new char[]
		{
			';'
		});
		Vector2 vector = default(Vector2);
		vector.x = float.Parse(coords[0]);
		vector.y = float.Parse(coords[1]);
		UIObjectCollection objectSource = this.m_ObjectSource;
		UIPanel externPanel = this.m_uiPanelScroll;
		UIObject @object = objectSource.GetObject(strObjectName, eType);
		UIObject result;
		if (@object != null)
		{
			UIObject uIObject = externPanel.m_ObjectCollection.CloneObject(@object, null);
			// Position = template's initial position + offset + half the screen size, so offsets
			// count from the screen centre. Example: initial (0,0), offset "120;-40" and a
			// 1280x720 screen give (760, 320).
			uIObject.SetPosition(uIObject.m_fInitX + vector.x + UIManager.m_fScreenWidth / 2f, uIObject.m_fInitY + vector.y + UIManager.m_fScreenHeight / 2f);
			result = uIObject;
		}
		else
		{
			// A template name missing from m_ObjectSource gives null.
			result = null;
		}
		return result;
	}

	protected override void OnCreate()
	{
		this.m_uiPanelScroll = new UIPanel();
		this.m_uiPanelScroll.m_bProcessEvent = false;
		this.m_uiPanelScroll.m_bRenderInScene = false;
		this.m_uiPanelScroll.m_strFileName = "guilddupscroll";
		UIManager.AddPanel(this.m_uiPanelScroll);
		System.Security.SecurityElement xML = GameFile.GetXML("ui/instance_entry_dup.xml");
		float nCurrObjectCount = 20000f;
		this.m_ObjectSource.LoadConfig(xML, ref nCurrObjectCount, this.m_uiPanelScroll);
		xML = null;
		this.m_uiPanel = UIManager.CreatePanel("ui/instance_entry_scrolldup.xml");
		this.m_Scroll = (UIScrollScene)this.m_uiPanel.GetObject("huadong", UIObject.UIObjectType.ScrollScene);
		this.m_Scroll.Initialize();
		// The scroll view draws the cloned widgets through this panel.
		this.m_Scroll.m_ExternPanel = this.m_uiPanelScroll;
		this.m_Scroll.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickScrollScene);
		AudioManager.SetMusic("audio/yinyue_fubenrukou.wav.audio");
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
		if (this.m_uiPanelScroll != null)
		{
			this.m_uiPanelScroll.Destroy();
			this.m_uiPanelScroll = null;
		}
	}

	private bool CheckDupIsInAtk(List<OneFactionDupInfo> duplist, uint defineid)
	{
		for (int i = 0; i < duplist.Count; i++)
		{
			// Matches a listed stage that is not finished yet. dupid is a byte, so defineid is
			// compared by its low 8 bits only.
			if (duplist[i].dupid == (byte)defineid && !duplist[i].finished)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first listed entry for the stage, finished or not, or null if the stage isn't
	/// listed.
	/// </summary>
	private OneFactionDupInfo GetOneFactionDupInfo(List<OneFactionDupInfo> duplist, uint defineid)
	{
		for (int i = 0; i < duplist.Count; i++)
		{
			if (duplist[i].dupid == (byte)defineid)
			{
				return duplist[i];
			}
		}
		return null;
	}

	internal void ShowDupStage(SC_FactionGetDupBaseInfoRet dupBaseData)
	{
		// findupid is the highest finished stage. lastStage becomes findupid+1 when any listed stage is
		// beyond it, which makes the loop below also draw the next, locked stage.
		int findupid = dupBaseData.findupid;
		List<OneFactionDupInfo> duplist = dupBaseData.duplist;
		int lastStage = 0;
		lastStage = findupid;
		if (duplist.Count != 0)
		{
			for (int i = 0; i < duplist.Count; i++)
			{
				if (duplist[i].dupid > findupid)
				{
					lastStage++;
					break;
				}
			}
		}
		float nOffsetX = 0f;
		// Visits config entries 0 to lastStage and stops early if the config has fewer entries.
		// Example: findupid 3 with a listed stage 4 gives lastStage 4, so entries 0 to 4 are
		// visited.
		for (int i = 0; i < lastStage + 1; i++)
		{
			if (i > GuildConfig.m_guildDupConfig.Count - 1)
			{
				break;
			}
			GuildConfig.GuildDupData guildDupData = GuildConfig.m_guildDupConfig[i];
			MeshConfig.Render config = MeshConfig.GetConfig(guildDupData.m_meshid);
			// Every visited stage gets the name background, the stage-number title and the city
			// name; the branches below add widgets for each state.
			this.CloneObject("jf_mingzibeijing0", UIObject.UIObjectType.Image, guildDupData);
			UIText titleText = (UIText)this.CloneObject("text_title", UIObject.UIObjectType.Text, guildDupData);
			titleText.SetText(string.Concat(new string[]
			{
				"#cffb821",
				StringManager.GetString("GUILD_DI"),
				guildDupData.m_defineid.ToString(),
				StringManager.GetString("GUILD_ZANG")
			}));
			UIText cityNameText = (UIText)this.CloneObject("text_title0", UIObject.UIObjectType.Text, guildDupData);
			cityNameText.SetText("#cffb821" + guildDupData.m_cityname);
			// In progress means listed and unfinished. Such a stage shows a red point when a
			// reward box is waiting, a progress bar of damage dealt and the attack marker.
			if (this.CheckDupIsInAtk(duplist, guildDupData.m_defineid))
			{
				OneFactionDupInfo oneFactionDupInfo = this.GetOneFactionDupInfo(dupBaseData.duplist, guildDupData.m_defineid);
				if (this.CheckIsHavePiece(oneFactionDupInfo))
				{
					UIImage redPointImage = (UIImage)this.CloneObject("redpoint", UIObject.UIObjectType.Image, guildDupData);
				}
				UIProgress uIProgress = (UIProgress)this.CloneObject("progress_bar", UIObject.UIObjectType.Progress, guildDupData);
				UIText progressText = (UIText)this.CloneObject("progress_txt", UIObject.UIObjectType.Text, guildDupData);
				float hp = 0f;
				float maxHp = 0f;
				OneFactionDupInfo oneFactionDupInfo2 = null;
				for (int j = 0; j < duplist.Count; j++)
				{
					if (duplist[j].dupid == (byte)guildDupData.m_defineid && !duplist[j].finished)
					{
						oneFactionDupInfo2 = duplist[j];
						break;
					}
				}
				if (oneFactionDupInfo2 != null)
				{
					for (int j = 0; j < oneFactionDupInfo2.duplist.Count; j++)
					{
						hp += oneFactionDupInfo2.duplist[j].pos1hp;
						hp += oneFactionDupInfo2.duplist[j].pos2hp;
						hp += oneFactionDupInfo2.duplist[j].pos3hp;
						hp += oneFactionDupInfo2.duplist[j].pos4hp;
						hp += oneFactionDupInfo2.duplist[j].pos5hp;
						hp += oneFactionDupInfo2.duplist[j].pos6hp;
						maxHp += oneFactionDupInfo2.duplist[j].pos1maxhp;
						maxHp += oneFactionDupInfo2.duplist[j].pos2maxhp;
						maxHp += oneFactionDupInfo2.duplist[j].pos3maxhp;
						maxHp += oneFactionDupInfo2.duplist[j].pos4maxhp;
						maxHp += oneFactionDupInfo2.duplist[j].pos5maxhp;
						maxHp += oneFactionDupInfo2.duplist[j].pos6maxhp;
					}
					// Progress is the share of total HP removed across all fights of the stage.
					// Example: hp 300 of 1000 gives round(0.7, 2) * 100 = 70%.
					double percent = Math.Round((double)(1f - hp / maxHp), 2) * 100.0;
					progressText.SetText(percent.ToString() + "%");
					uIProgress.SetValue(1f - hp / maxHp);
				}
				UIImage atkImage = (UIImage)this.CloneObject("atk_image", UIObject.UIObjectType.Image, guildDupData);
				UIText atkTipText = (UIText)this.CloneObject("atk_tip", UIObject.UIObjectType.Text, guildDupData);
				UIObject3D uIObject3D = (UIObject3D)this.CloneObject("image_tzunlock", UIObject.UIObjectType.Object3D, guildDupData);
				uIObject3D.LoadUIEffect(24u, 0f);
				GuildStageDetail.StageDetail userData = new GuildStageDetail.StageDetail
				{
					oneFactionDupInfo = oneFactionDupInfo,
					dupid = guildDupData.m_defineid
				};
				// Clicks open the stage detail only between 10:00 and 22:00 server time. Outside
				// that window the model carries true, which OnClickScrollScene turns into the
				// opening-hours tip.
				DateTime dateTimeNow = RoleInfo.getServerDateTimeNow();
				Debug.Log(dateTimeNow);
				bool isOpenTime = false;
				if (dateTimeNow.Hour >= 10 && dateTimeNow.Hour < 22)
				{
					isOpenTime = true;
				}
				if (isOpenTime)
				{
					this.m_Scroll.AddObject(null, config.m_strFileName, config.m_vPosition, config.m_vRotate, config.m_vScale, userData, 1.1f, 0f);
				}
				else
				{
					this.m_Scroll.AddObject(null, config.m_strFileName, config.m_vPosition, config.m_vRotate, config.m_vScale, true, 1f, 0f);
				}
			}
			else if (i < findupid)
			{
				// Passed means an index below findupid that is not in progress.
				UIImage passImage = (UIImage)this.CloneObject("pass_image", UIObject.UIObjectType.Image, guildDupData);
				UIText passTipText = (UIText)this.CloneObject("text_tzlocktips", UIObject.UIObjectType.Text, guildDupData);
				passTipText.SetText(string.Concat(new string[]
				{
					StringManager.GetString("GUILD_YTG"),
					StringManager.GetString("GUILD_DI"),
					guildDupData.m_defineid.ToString(),
					StringManager.GetString("GUILD_ZANG"),
					" ",
					guildDupData.m_cityname
				}));
				OneFactionDupInfo oneFactionDupInfo3 = this.GetOneFactionDupInfo(dupBaseData.duplist, guildDupData.m_defineid);
				if (this.CheckIsHavePiece(oneFactionDupInfo3))
				{
					UIImage passRedPointImage = (UIImage)this.CloneObject("redpoint", UIObject.UIObjectType.Image, guildDupData);
				}
				// A passed stage the server still lists opens its detail. One no longer listed
				// carries false, which gives the already-passed tip.
				if (oneFactionDupInfo3 != null)
				{
					GuildStageDetail.StageDetail userData2 = new GuildStageDetail.StageDetail
					{
						oneFactionDupInfo = oneFactionDupInfo3,
						dupid = guildDupData.m_defineid
					};
					this.m_Scroll.AddObject(null, config.m_strFileName, config.m_vPosition, config.m_vRotate, config.m_vScale, userData2, 1.1f, 0f);
				}
				else
				{
					this.m_Scroll.AddObject(null, config.m_strFileName, config.m_vPosition, config.m_vRotate, config.m_vScale, false, 1f, 0f);
				}
			}
			else if (i == lastStage)
			{
				// Locked means the last visited index. Its mesh x becomes the slider target, so
				// the view starts at the next stage to unlock.
				nOffsetX = MeshConfig.GetConfig(guildDupData.m_meshid).m_vPosition.x;
				UIText lockTipText = (UIText)this.CloneObject("text_tzlocktips", UIObject.UIObjectType.Text, guildDupData);
				// The tip names the guild level needed; if the level is already enough, it names
				// the previous stage's city, which must be passed first.
				if (GuildConfig.m_guildDupConfig[i].m_faclevel > GuildManager.m_uLevel)
				{
					lockTipText.SetText(StringManager.GetString("GUILD_NEEDLEVELTO") + string.Format(StringManager.GetString("LEVEL_JI"), GuildConfig.m_guildDupConfig[i].m_faclevel.ToString()));
				}
				else
				{
					lockTipText.SetText(StringManager.GetString("GUILD_NEEDPASS") + GuildConfig.m_guildDupConfig[i - 1].m_cityname);
				}
				// Null user data means OnClickScrollScene ignores clicks on this model.
				IRenderInstance renderInstance = this.m_Scroll.AddObject(null, config.m_strFileName, config.m_vPosition, config.m_vRotate, config.m_vScale, null, 1f, 0f);
				renderInstance.SetColorPercent(0f, new Color(0f, 0f, 0f));
			}
		}
		// nOffsetX stays 0 when no locked stage was visited, which leaves the slider at the start.
		this.m_Scroll.m_Scroll.SetSlider(nOffsetX, 0f, false);
	}

	private void OnClickScrollScene()
	{
		// User data decides the reaction: false is a passed stage no longer listed, true is an
		// in-progress stage outside opening hours, and a StageDetail opens the detail view.
		// Anything else, including null, is ignored.
		if (this.m_Scroll.m_PushObject != null && this.m_Scroll.m_PushObject.m_UserData is bool)
		{
			if (!(bool)this.m_Scroll.m_PushObject.m_UserData)
			{
				TipsManage.ShowTips(StringManager.GetString("GUILD_YIPASS"), 2f, false);
			}
			else
			{
				TipsManage.ShowTips(StringManager.GetString("GUILD_10TO22"), 2f, false);
			}
		}
		else if (this.m_Scroll.m_PushObject != null && this.m_Scroll.m_PushObject.m_UserData is GuildStageDetail.StageDetail)
		{
			// Records the detail view as the open one before showing it, then closes this view.
			GuildDupAroundUI.CUR_OPENUI = GuildDupAroundUI.CurOpenUI.GuildStageDetail;
			IGameUI<GuildStageDetail>.Instance(true).ShowStageDetailInfo((GuildStageDetail.StageDetail)this.m_Scroll.m_PushObject.m_UserData);
			IGameUI<GuildDupStageMain>.Close(false);
		}
	}

	/// <summary>
	/// True when a defeated fight (all HP at zero) still has a reward box this player hasn't
	/// opened. It reads the three camps of duplist and openboxlist (as GuildStageDetail shows them).
	/// </summary>
	private bool CheckIsHavePiece(OneFactionDupInfo oneFactionDupInfo)
	{
		if (oneFactionDupInfo == null)
		{
			return false;
		}
		List<OneDupStruct> duplist = oneFactionDupInfo.duplist;
		// Only the first three entries of duplist and openboxlist are read. A fight counts as
		// defeated once its six positions' HP sum to zero or less.
		for (int i = 0; i < 3; i++)
		{
			float hp = 0f;
			float maxHp = 0f;
			hp += duplist[i].pos1hp;
			hp += duplist[i].pos2hp;
			hp += duplist[i].pos3hp;
			hp += duplist[i].pos4hp;
			hp += duplist[i].pos5hp;
			hp += duplist[i].pos6hp;
			maxHp += duplist[i].pos1maxhp;
			maxHp += duplist[i].pos2maxhp;
			maxHp += duplist[i].pos3maxhp;
			maxHp += duplist[i].pos4maxhp;
			maxHp += duplist[i].pos5maxhp;
			maxHp += duplist[i].pos6maxhp;
			if (hp <= 0f)
			{
				List<OneOpenBoxInfo> list = oneFactionDupInfo.openboxlist[i].list;
				bool isOpened = false;
				// A box counts as opened by this player when their name appears in that fight's
				// list; the first defeated fight without the name returns true.
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].playername == RoleInfo.m_strName)
					{
						isOpened = true;
						break;
					}
				}
				if (!isOpened)
				{
					return true;
				}
			}
		}
		return false;
	}
}
