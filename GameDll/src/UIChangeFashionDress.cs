/*
 * Drives a panel for choosing which fashion dress the player's character wears, built from the
 * shared FashionDress configs and the player's owned fashion items in RoleItem. OnCreate binds
 * widgets and calls OnRefreshDressUI, which reorders the configs (owned first) and rebuilds the
 * list. Row 0 is the character's base model and row i shows config i-1, so every handler subtracts
 * one to reach the config. OnChooseDress is the single place that fills the detail side, the 3D
 * model and the save/get button for the selected row. OnSaveBtn sends the chosen dress id to the
 * server, and OnGetDress opens the item get-way panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIChangeFashionDress : IGameUI<UIChangeFashionDress>
{
	private UIPanel m_uiPanel = null;

	// left side
	private UIList m_dressList = null;
	private UIButton m_leftArrow = null;
	private UIButton m_rightArrow = null;
	private UIText m_ratioText = null;
	// right side
	private UIButton m_saveBtn = null;
	private UIText m_saveText = null;
	private UIButton m_saveBtn2 = null;
	private UIText m_saveText2 = null;
	private UIText m_qianghuaTitle = null;
	/// <summary>
	/// Exactly four enhancement lines, filled in order attack, HP and the two defences; OnCreate
	/// looks them up as qianghua_desc0..qianghua_desc3.
	/// </summary>
	private UIText[] m_qianghuaDesc = new UIText[4];
	private UIText m_jichuTitle = null;
	private UIText m_jichuDesc = null;
	private UIText m_skillTitle = null;
	private UIIcon m_skillPu = null;
	private UIIcon m_skillNu = null;
	private UIIcon m_skillHe = null;
	private UIImage m_bgPu = null;
	private UIImage m_bgNu = null;
	private UIImage m_bgHu = null;
	private UIImage m_yuanKuangPu = null;
	private UIImage m_yuanKuangNu = null;
	private UIImage m_yuanKuangHu = null;
	private UIImage m_diban = null;
	private UIImage m_dibandown = null;
	private UIImage m_xian = null;
	private UIIcon m_skillPu2 = null;
	private UIIcon m_skillNu2 = null;
	private UIIcon m_skillHe2 = null;
	private UIImage m_bgPu2 = null;
	private UIImage m_bgNu2 = null;
	private UIImage m_bgHu2 = null;
	private UIImage m_yuanKuangPu2 = null;
	private UIImage m_yuanKuangNu2 = null;
	private UIImage m_yuanKuangHu2 = null;
	private UIImage m_diban2 = null;
	private UIImage m_dibandown2 = null;
	/// <summary>
	/// One entry per list row, in row order, so an index here equals a row index and equals a
	/// config index plus one for rows after the first.
	/// </summary>
	private List<DressListBtn> m_dressListBtn = new List<DressListBtn>();

	/// <summary>
	/// Starts as a reference to FashionDress.m_dressConfig; sortDressConfig then replaces it with a
	/// new reordered list, so the shared list keeps its own order.
	/// </summary>
	private List<FashionDress.DressConfig> m_dressConfig ;
	private UIObject3D m_dressModel = null;
	private UIObject3D m_diPan = null;
	/// <summary>
	/// Row index of the selected row, or -1 when nothing is selected yet; OnChooseDress uses it to
	/// skip redrawing the same row.
	/// </summary>
	internal int m_curDressIdx = -1;

	private float dressCellSize = 0;
	/// <summary>
	/// World position of the info title as laid out in the panel, captured once so the base-model
	/// row can offset it without drift.
	/// </summary>
	private float m_TitlePosx = 0;
	private float m_TitlePosy = 0;
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/fashiondress.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/fashiondress.xml is error");
			return;
		}

		m_diPan = (UIObject3D)m_uiPanel.GetObject("renwudipan", UIObject.UIObjectType.Object3D);
		m_dressList = (UIList)m_uiPanel.GetObject("dress_list", UIObject.UIObjectType.List);
		m_leftArrow = (UIButton)m_uiPanel.GetObject("left_btn", UIObject.UIObjectType.Button);
		m_rightArrow = (UIButton)m_uiPanel.GetObject("right_btn", UIObject.UIObjectType.Button);
		m_ratioText = (UIText)m_uiPanel.GetObject("ratio_text", UIObject.UIObjectType.Text);

		m_saveBtn = (UIButton)m_uiPanel.GetObject("savebtn", UIObject.UIObjectType.Button);
		m_saveText = (UIText)m_uiPanel.GetObject("save_text", UIObject.UIObjectType.Text);
		m_saveBtn2 = (UIButton)m_uiPanel.GetObject ("savebtn2", UIObject.UIObjectType.Button);
		m_saveText2 = (UIText)m_uiPanel.GetObject ("save_text2", UIObject.UIObjectType.Text);
		m_qianghuaTitle = (UIText)m_uiPanel.GetObject ("title_qianghua", UIObject.UIObjectType.Text);
		for (int i = 0; i < m_qianghuaDesc.Length; i++) {
			m_qianghuaDesc [i] = (UIText)m_uiPanel.GetObject ("qianghua_desc" + i, UIObject.UIObjectType.Text);
		}
		m_jichuDesc = (UIText)m_uiPanel.GetObject ("desc_jichu", UIObject.UIObjectType.Text);
		m_jichuTitle = (UIText)m_uiPanel.GetObject ("title_jichu", UIObject.UIObjectType.Text);
		m_skillTitle = (UIText)m_uiPanel.GetObject ("title_skill", UIObject.UIObjectType.Text);
		m_skillPu = (UIIcon)m_uiPanel.GetObject ("skill_pu", UIObject.UIObjectType.Icon);
		m_skillNu = (UIIcon)m_uiPanel.GetObject ("skill_nu", UIObject.UIObjectType.Icon);
		m_skillHe = (UIIcon)m_uiPanel.GetObject ("skill_he", UIObject.UIObjectType.Icon);
		m_bgPu = (UIImage)m_uiPanel.GetObject ("bg_pu", UIObject.UIObjectType.Image);
		m_bgNu = (UIImage)m_uiPanel.GetObject ("bg_nu", UIObject.UIObjectType.Image);
		m_bgHu = (UIImage)m_uiPanel.GetObject ("bg_he", UIObject.UIObjectType.Image);
		m_yuanKuangPu = (UIImage)m_uiPanel.GetObject ("yuanxingkuang0_1", UIObject.UIObjectType.Image);
		m_yuanKuangNu = (UIImage)m_uiPanel.GetObject ("yuanxingkuang0_2", UIObject.UIObjectType.Image);
		m_yuanKuangHu = (UIImage)m_uiPanel.GetObject ("yuanxingkuang0_3", UIObject.UIObjectType.Image);
		m_diban = (UIImage)m_uiPanel.GetObject ("uisz_xinxikuang1", UIObject.UIObjectType.Image);
		m_dibandown = (UIImage)m_uiPanel.GetObject ("uisz_xinxikuang2", UIObject.UIObjectType.Image);
		m_yuanKuangPu2 = (UIImage)m_uiPanel.GetObject ("yuanxingkuang1_1", UIObject.UIObjectType.Image);
		m_yuanKuangNu2 = (UIImage)m_uiPanel.GetObject ("yuanxingkuang1_2", UIObject.UIObjectType.Image);
		m_yuanKuangHu2 = (UIImage)m_uiPanel.GetObject ("yuanxingkuang1_3", UIObject.UIObjectType.Image);
		m_xian = (UIImage)m_uiPanel.GetObject ("uisz_fengexian1", UIObject.UIObjectType.Image);
		m_skillPu2 = (UIIcon)m_uiPanel.GetObject ("skill_pu2", UIObject.UIObjectType.Icon);
		m_skillNu2 = (UIIcon)m_uiPanel.GetObject ("skill_nu2", UIObject.UIObjectType.Icon);
		m_skillHe2 = (UIIcon)m_uiPanel.GetObject ("skill_he2", UIObject.UIObjectType.Icon);
		m_bgPu2 = (UIImage)m_uiPanel.GetObject ("bg_pu2", UIObject.UIObjectType.Image);
		m_bgNu2 = (UIImage)m_uiPanel.GetObject ("bg_nu2", UIObject.UIObjectType.Image);
		m_bgHu2 = (UIImage)m_uiPanel.GetObject ("bg_he2", UIObject.UIObjectType.Image);
		m_diban2 = (UIImage)m_uiPanel.GetObject ("uisz_xinxikuang3", UIObject.UIObjectType.Image);
		m_dibandown2 = (UIImage)m_uiPanel.GetObject ("uisz_xinxikuang4", UIObject.UIObjectType.Image);

		m_dressModel = (UIObject3D)m_uiPanel.GetObject("dress_model", UIObject.UIObjectType.Object3D);

		// The reference is always replaced in the next step.
		m_dressConfig = new List<FashionDress.DressConfig> ();
		m_dressConfig = FashionDress.m_dressConfig;

		m_leftArrow.m_pCallBack = this.OnLeftBtn;
		m_rightArrow.m_pCallBack = this.OnRightBtn;

		m_diPan.LoadUIEffect(49, 0f);

		// Must run before OnRefreshDressUI, because OnChooseDress moves this title and later
		// selections restore it from the saved position.
		m_jichuTitle.GetWorldPosition (out m_TitlePosx, out m_TitlePosy);
		// Needs every widget above bound, since it selects a row and fills the detail side.
		OnRefreshDressUI ();
	}
		
	/// <summary>
	/// Rebuilds all rows and then selects the row of the dress whose model matches the current
	/// render id, or row 0 when none matches.
	/// </summary>
	private void showDressList(){
		// Reset so the following OnChooseDress never hits its same-index early return and always
		// redraws.
		m_curDressIdx = -1;
		m_dressList.Clear ();
		m_dressListBtn.Clear();

		int choose = -1;
		// Count + 1 rows: one extra for the base model at row 0.
		for (int i = 0; i < m_dressConfig.Count + 1; i++) {
			UIObjectCollection dressObj = m_dressList.AddLine(0, false,true,-1).m_Collection;
			DressListBtn dressListBtn = new DressListBtn ();
			dressListBtn.bgRing = (UIImage)dressObj.GetObject ("chosenRing", UIObject.UIObjectType.Image);
			dressListBtn.dressIcon = (UIIcon)dressObj.GetObject ("dress_icon", UIObject.UIObjectType.Icon);
			dressListBtn.level = (UIText)dressObj.GetObject ("dress_level", UIObject.UIObjectType.Text);
			UIImage liankuang = (UIImage)dressObj.GetObject ("uisz_dengjikuang", UIObject.UIObjectType.Image);
			dressListBtn.name = (UIText)dressObj.GetObject ("dressName_text", UIObject.UIObjectType.Text);
			dressListBtn.inEquip = (UIText)dressObj.GetObject ("inEquip_text", UIObject.UIObjectType.Text);
			UIImage qianghuaRum = (UIImage)dressObj.GetObject ("uisz_yishangzhen", UIObject.UIObjectType.Image);
			m_dressListBtn.Add (dressListBtn);

			// Copied per iteration so each click handler captures its own row index instead of the
			// shared loop variable.
			int tempIdx = i;
			dressListBtn.dressIcon.m_pCallBack = delegate {
				OnChooseDress(tempIdx);
			};

			if(i == 0){
				dressListBtn.name.SetVisible( false) ;
				dressListBtn.level.SetVisible( false) ;
				liankuang.SetVisible( false) ;
				// On the base row the marker is shown only while the render id is 20001 or 20101,
				// the two ids that row loads by job.
				if (RoleInfo.m_uRenderID == 20001 || RoleInfo.m_uRenderID == 20101) {
					qianghuaRum.SetVisible (true);
				} else {
					qianghuaRum.SetVisible (false);
				}
				if (RoleInfo.m_uJob == 1) {
					dressListBtn.dressIcon.Load ("20001");
				} else {
					dressListBtn.dressIcon.Load ("20101");
				}

			}else{
				int tempDressConfigId = i - 1;
				dressListBtn.name.SetText (GameCommon.GetQualityColor (m_dressConfig [tempDressConfigId].m_color) + m_dressConfig [tempDressConfigId].m_name);
				ItemCommodity.Config comCfg = ItemCommodity.GetCommodity (m_dressConfig [tempDressConfigId].m_comid);
				dressListBtn.dressIcon.Load (comCfg.m_strIcon);
					
				// Unowned dresses get a disabled icon and no level badge; owned ones show the
				// item's level, e.g. "lv:3".
				if(!CheckIsHaveDress(m_dressConfig[tempDressConfigId])){
					dressListBtn.dressIcon.SetEnable(false);
					liankuang.SetVisible( false) ;
					dressListBtn.level.SetVisible( false) ;
				}else{
					RoleItem.ShizhuangItem shizhuangItem = GetShizhuangItem (m_dressConfig [tempDressConfigId]);
					dressListBtn.dressIcon.SetEnable(true);
					dressListBtn.level.SetVisible( true) ;
					liankuang.SetVisible( true) ;
					dressListBtn.level.SetText ("lv:"+shizhuangItem.m_level.ToString());
				}

				//make in equip rum visible
				bool b = false;
				// Job 1 compares against m_modelId1, any other job against m_modelId0; a match
				// marks the row and records it for the initial selection.
				if(RoleInfo.m_uJob ==1){
					b = ((RoleInfo.m_uRenderID == m_dressConfig [tempDressConfigId].m_modelId1));
				}else{
					b = ((RoleInfo.m_uRenderID == m_dressConfig [tempDressConfigId].m_modelId0));
				}
				if(b){
					choose = tempDressConfigId;
					qianghuaRum.SetVisible(true);
				}else{
					qianghuaRum.SetVisible (false);
				}
			}
		}

		// Float arithmetic, e.g. row size 100 with 9 configs gives 100 * 4 / 8 = 50; with five or
		// fewer configs the result is zero or negative and clamped to 0.
		dressCellSize = m_dressList.m_ListElement [0].m_fSize * (m_dressConfig.Count - 5) / (m_dressConfig.Count - 1);
		if (dressCellSize < 0) {
			dressCellSize = 0;
		}
		m_dressList .AdjustSize ();

		// Converts config index to row index; choose = -1 lands on row 0.
		OnChooseDress (choose + 1);
	}

	/// <summary>
	/// Selects a row: clamps the index into range, moves the highlight ring, then, only if the row
	/// changed, refreshes the counter, skill icons, stats, model and buttons.
	/// </summary>
	internal void OnChooseDress(int idx){
		if (idx > m_dressListBtn.Count - 1) {
			idx = m_dressListBtn.Count - 1;
		} else if (idx < 0) {
			idx = 0;
		}
		// Ring update happens before the early return, so a repeated click still keeps exactly one
		// ring visible.
		for (int i = 0; i < m_dressListBtn.Count; i++) {
			if (idx == i) {
				m_dressListBtn [i].bgRing.SetVisible (true);
			} else {
				m_dressListBtn [i].bgRing.SetVisible (false);
			}
		}
			
		if (m_curDressIdx == idx) {
			return;
		}
		m_curDressIdx = idx;
		// One-based counter, e.g. row 2 of 6 rows shows "3/6".
		m_ratioText.SetText ((m_curDressIdx+1) +"/"+ m_dressListBtn.Count);
		// Base-model row: uses the second widget set, shows two skills with the third slot hidden,
		// and has no model click handler.
		if (idx == 0) {//model
			m_jichuDesc.SetVisible (false);
			m_jichuTitle.SetText (StringManager.GetString("DRESS_SHIZHUANGJINENG"));
			// Shifted 20 units from the saved title position because the info text below is hidden
			// for this row.
			m_jichuTitle.SetWorldPosition (m_TitlePosx, m_TitlePosy+20);
			ShowUITab (true);
			string[] skillStr0;
			if (RoleInfo.m_uJob == 1) {
				skillStr0 = "120001-220001".Split ('-');
				m_dressModel.Load (20001, false, 0);
			} else {
				m_dressModel.Load (20101, false, 0);
				skillStr0 = "120101-220101".Split ('-');
			}
			SkillConfig.Skill attSkCfg = SkillConfig.GetSkill (Convert.ToUInt32(skillStr0[0]));
			SkillConfig.Skill heaSkCfg = SkillConfig.GetSkill (Convert.ToUInt32(skillStr0[1]));
			m_skillPu2.Load (attSkCfg.m_strIcon);
			m_skillNu2.Load (heaSkCfg.m_strIcon);
			m_skillHe2.SetVisible (false);
			m_bgHu2.SetVisible (false);
			m_yuanKuangHu2.SetVisible (false);
				m_skillPu2.m_pCallBack = delegate {
					ShowSkillInfoBox(SkillConfig.GetSkillDesc(Convert.ToInt32(skillStr0[0]), 1),0);
				};
				m_skillNu2.m_pCallBack = delegate {
					ShowSkillInfoBox(SkillConfig.GetSkillDesc(Convert.ToInt32(skillStr0[1]), 1),1);
				}; 
			m_dressModel.m_pCallBack = null;
			// The save button appears only when the character is not already rendered as one of
			// the two base models.
			if(RoleInfo.m_uRenderID == 20001 || RoleInfo.m_uRenderID == 20101){
				m_saveText2.SetVisible (false);
				m_saveBtn2.SetVisible (false);
			}else{
				m_saveText2.SetVisible (true);
				m_saveBtn2.SetVisible (true);
				m_saveText2.SetText (StringManager.GetString("DRESSUI_BAOCUN"));

				m_saveBtn2.m_pCallBack = OnSaveBtn;
			}
		} else {
			// Owned dresses show the enhancement layout (first widget set); unowned ones show the
			// second set with a button that opens the get-way panel.
			int tempDressConfigId = idx - 1;
			UIIcon skillPu, skillNu, skillHe;
			UIImage bgHu, yuanKuangHu;
			if(CheckIsHaveDress(m_dressConfig[tempDressConfigId])){
				//qh ui
				ShowUITab (false);
				// Uses the part after the first '|' and expects four '-' separated numbers.
				string qianghuaStr = m_dressConfig [tempDressConfigId].m_qhAttr.Split ('|') [1];
				string[] qianghuaStrAttr = qianghuaStr.Split ('-');
				RoleItem.ShizhuangItem shizhuangItem = GetShizhuangItem (m_dressConfig [tempDressConfigId]);
				// Each bonus is per-level value times (level - 1), e.g. "10" at level 3 shows 20
				// and at level 1 shows 0.
				m_qianghuaDesc [0].SetText (StringManager.GetString ("DRESS_GONGJI") + (Convert.ToInt32 (qianghuaStrAttr [0]) * (shizhuangItem.m_level - 1)).ToString());
				m_qianghuaDesc [1].SetText (StringManager.GetString ("DRESS_SHENGMING") + (Convert.ToInt32 (qianghuaStrAttr [1]) * (shizhuangItem.m_level - 1)).ToString());
				m_qianghuaDesc [2].SetText (StringManager.GetString ("DRESS_WUFANG") + (Convert.ToInt32 (qianghuaStrAttr [2]) * (shizhuangItem.m_level - 1)).ToString());
				m_qianghuaDesc [3].SetText (StringManager.GetString ("DRESS_FAFANG") + (Convert.ToInt32 (qianghuaStrAttr [3]) * (shizhuangItem.m_level - 1)).ToString());

				skillPu=m_skillPu;
				skillNu=m_skillNu;
				skillHe=m_skillHe;
				bgHu=m_bgHu;
				yuanKuangHu=m_yuanKuangHu;

				// Either model id matching the render id counts as already worn, so the save
				// button is hidden.
				if(RoleInfo.m_uRenderID == m_dressConfig [tempDressConfigId].m_modelId1 || RoleInfo.m_uRenderID == m_dressConfig [tempDressConfigId].m_modelId0){
					m_saveText.SetVisible (false);
					m_saveBtn.SetVisible (false);
				}else{
					m_saveText.SetVisible (true);
					m_saveBtn.SetVisible (true);
					m_saveBtn.m_pCallBack = OnSaveBtn;
				}
			}else{
				ShowUITab (true);

				skillPu=m_skillPu2;
				skillNu=m_skillNu2;
				skillHe=m_skillHe2;
				bgHu=m_bgHu2;
				yuanKuangHu=m_yuanKuangHu2;

				// ShowUITab(true) made the second button visible; here it is relabelled and
				// rewired to open the get-way panel instead of saving.
				m_saveText2.SetText (StringManager.GetString("DRESSUI_HUOQU"));
				m_saveBtn2.m_pCallBack = OnGetDress;
			}
			m_jichuDesc.SetVisible (true);
			m_jichuTitle.SetText (StringManager.GetString("DRESS_JICHUXINXI"));
			m_jichuTitle.SetWorldPosition (m_TitlePosx, m_TitlePosy);
			// skill is two or three '-' separated skill ids; skillPu, skillNu and skillHe point at
			// whichever widget set the branch above chose.
			string[] skillStr = m_dressConfig [tempDressConfigId].m_skill.Split ('-');
			// Two ids hide the third slot, three ids load it, any other count only logs an error
			// and the first two are still loaded below.
			switch (skillStr.Length) {
			case 2:
				skillHe.SetVisible (false);
				bgHu.SetVisible(false);
				yuanKuangHu.SetVisible(false);
				break;
			case 3:
				SkillConfig.Skill heaSkCfg = SkillConfig.GetSkill (Convert.ToUInt32(skillStr[2]));
				skillHe.SetVisible (true);
				skillHe.Load (heaSkCfg.m_strIcon);
				skillHe.m_pCallBack = delegate {
					ShowSkillInfoBox(SkillConfig.GetSkillDesc(Convert.ToInt32(skillStr[2]), 1),2);
				};
				break;
			default:
				Debug.LogError ("wrong skill!");
				break;
			}
			SkillConfig.Skill attSkCfg = SkillConfig.GetSkill (Convert.ToUInt32(skillStr[0]));
			SkillConfig.Skill norSkCfg = SkillConfig.GetSkill (Convert.ToUInt32(skillStr[1]));
			skillPu.Load (attSkCfg.m_strIcon);
			skillNu.Load (norSkCfg.m_strIcon);
			skillPu.m_pCallBack = delegate {
				ShowSkillInfoBox(SkillConfig.GetSkillDesc(Convert.ToInt32(skillStr[0]), 1),0);
			};
			skillNu.m_pCallBack = delegate {
				ShowSkillInfoBox(SkillConfig.GetSkillDesc(Convert.ToInt32(skillStr[1]), 1),1);
			};

			// Entries are "key+value" joined by '|'; each is turned into a localized line and all
			// are concatenated.
			string addValue = m_dressConfig [tempDressConfigId].m_addValue;
			string[] addValues = addValue.Split ('|');
			string jichuDescStr = "";
			for (int i = 0; i < addValues.Length; i++) {
				string[] addValue0 = addValues [i].Split ('+');

				string addValueStr = "";
				switch (addValue0 [0]) {
				// Percent keys scale the fraction by 100, e.g. "damadd+0.05" becomes the
				// damage-bonus label followed by "5%"; flat keys append the raw value.
				case "damadd":addValueStr = StringManager.GetString ("DRESSUI_DAMADD") + (Single.Parse (addValue0 [1]) * 100f).ToString () + "%";break;
				case "hurtsub":addValueStr = StringManager.GetString ("DRESSUI_DAMSUB") + (Single.Parse (addValue0 [1]) * 100f).ToString () + "%";break;
				case "atk":addValueStr = StringManager.GetString ("DRESSUI_ATK") + addValue0 [1];break;
				case "hitpercent":addValueStr = StringManager.GetString ("DRESSUI_HITPERCENT") + (Single.Parse (addValue0 [1]) * 100f).ToString () + "%";break;
				case "crichancepercent":addValueStr = StringManager.GetString ("DRESSUI_CRICHANCEPER") + (Single.Parse (addValue0 [1]) * 100f).ToString () + "%";break;
				case "anticrichancepercent":addValueStr = StringManager.GetString ("DRESSUI_ANTICRICHANCEPER") + (Single.Parse (addValue0 [1]) * 100f).ToString () + "%";break;
				case "dodgepercent":addValueStr = StringManager.GetString ("DRESSUI_DODGEPER") + (Single.Parse (addValue0 [1]) * 100f).ToString () + "%";break;
				case "def":addValueStr = StringManager.GetString ("DRESSUI_DEF") + addValue0 [1];break;
				case "mdef":addValueStr = StringManager.GetString ("DRESSUI_MDEF") + addValue0 [1];break;
				case "hp":addValueStr = StringManager.GetString ("DRESSUI_HP") + addValue0 [1];break;
				case "addanger":addValueStr = StringManager.GetString ("DRESSUI_ADDANGER") + addValue0 [1];break;
				// Unknown keys show only the raw value with no label.
				default:
					addValueStr = addValue0 [1]; 
					break;
				}
				// Only the final entry gets two trailing spaces.
				if (i == addValues.Length - 1) {
					addValueStr += "  ";
				}
				jichuDescStr += addValueStr;
			}
			m_jichuDesc.SetText (jichuDescStr);

			// The previous model is destroyed before loading; a sex other than 0 or 1 leaves the
			// slot empty.
			m_dressModel.Destroy ();
			if (RoleInfo.m_uSex == 0) {
				m_dressModel.Load (m_dressConfig [tempDressConfigId].m_modelId0, false, 0);
			} else if (RoleInfo.m_uSex == 1) {
				m_dressModel.Load (m_dressConfig [tempDressConfigId].m_modelId1, false, 0);
			}
			// Scales the loaded model by 230 times the UI-to-pixel factor and the model's own
			// scale, and turns it 180 degrees to face the viewer.
			Vector3 tempA = Vector3.one * 230 * UIManager.m_fUIToPixel * m_dressModel.m_fObjectScale;
			m_dressModel.m_RenderInstance.SetScale (tempA);
			m_dressModel.m_initRotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
			// Clicking a dress model opens its detail panel; the base row clears this callback, so
			// ShowDressInfo never sees row 0.
			m_dressModel.m_pCallBack = delegate {
				ShowDressInfo();
			};
		}
	}
	/// <summary>
	/// Linear search of owned fashion items by define id; returns null when the dress is not owned,
	/// so callers check CheckIsHaveDress first.
	/// </summary>
	RoleItem.ShizhuangItem GetShizhuangItem(FashionDress.DressConfig dress){
		for (int j = 0; j < RoleItem.m_ListShizhuangItem.Count; j++) {
			if(RoleItem.m_ListShizhuangItem[j].m_Config.m_defineid == dress.m_defineid){
				return RoleItem.m_ListShizhuangItem[j];
			}
		}
		return null;
	}

	/// <summary>
	/// Widgets of one list row, collected so OnChooseDress can toggle the selection ring by index.
	/// </summary>
	struct DressListBtn{
		internal UIImage bgRing;
		internal UIIcon dressIcon;
		internal UIText level;
		internal UIText name;
		internal UIText inEquip;
	}

	/// <summary>
	/// Stable partition: owned dresses first, unowned after, each group keeping its config order.
	/// </summary>
	void sortDressConfig(){
		List<FashionDress.DressConfig> tempConfig1 = new List<FashionDress.DressConfig>();
		List<FashionDress.DressConfig> tempConfig2 = new List<FashionDress.DressConfig>();
		for (int i = 0; i < m_dressConfig.Count; i++) {
			if(CheckIsHaveDress(m_dressConfig[i])){
				tempConfig1.Add(m_dressConfig[i]);
			}else{
				tempConfig2.Add(m_dressConfig[i]);
			}
		}
		List<FashionDress.DressConfig> tempConfig = new List<FashionDress.DressConfig>();
		for (int i = 0; i < tempConfig1.Count; i++) {
			tempConfig.Add(tempConfig1[i]);
		}
		for (int i = 0; i < tempConfig2.Count; i++) {
			tempConfig.Add(tempConfig2[i]);
		}
		m_dressConfig = tempConfig;
	}

	/// <summary>
	/// Same define-id match as GetShizhuangItem, returning only whether any owned item matched.
	/// </summary>
	bool CheckIsHaveDress(FashionDress.DressConfig dress){
		for (int j = 0; j < RoleItem.m_ListShizhuangItem.Count; j++) {
			if(RoleItem.m_ListShizhuangItem[j].m_Config.m_defineid == dress.m_defineid){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Row index minus one gives the config index; reached only from dress rows via the model
	/// callback.
	/// </summary>
	private void ShowDressInfo()
	{
		IGameUI<UIDressInfo>.Instance(true) ;
		IGameUI<UIDressInfo>.Instance(false).SetDressData(m_dressConfig[m_curDressIdx-1]);
		IGameUI<UIDressInfo>.Instance(false).ShowDressInfo();
	}
	private void ShowSkillInfoBox(SkillConfig.SkillDesc skillDesc, int type){
		IGameUI<UISkillInfo>.Instance(true) ;
		IGameUI<UISkillInfo>.Instance(false).ShowSkillInfo(skillDesc,type);
	}
	/// <summary>
	/// Off-range indices from the arrows are clamped by OnChooseDress, so the first and last rows
	/// simply stay selected.
	/// </summary>
	private void OnLeftBtn(){
		int tempDressIdx = m_curDressIdx;
		tempDressIdx --;
		OnChooseDress (tempDressIdx);
	}
	private void OnRightBtn(){
		int tempDressIdx = m_curDressIdx;
		tempDressIdx ++;
		OnChooseDress (tempDressIdx);
	}
	/// <summary>
	/// Sends the selected dress to the server, or does nothing when the character already renders
	/// as that choice.
	/// </summary>
	private void OnSaveBtn(){
		CS_FormationUpDressPacket cs = null;
		// Row 0 sends dress id 0; other rows send the config's define id.
		if(m_curDressIdx == 0){
			if(RoleInfo.m_uJob ==1){
				if(RoleInfo.m_uRenderID == 20001){return;}
			}else{
				if(RoleInfo.m_uRenderID == 20101){return;}
			}
			cs = new CS_FormationUpDressPacket();
			cs.dressid=0;
			Network.Send(cs);
		}else{
			if(RoleInfo.m_uJob ==1){
				if(RoleInfo.m_uRenderID == m_dressConfig [m_curDressIdx-1].m_modelId1){return;}
			}else{
				if(RoleInfo.m_uRenderID == m_dressConfig [m_curDressIdx-1].m_modelId0){return;}
			}
			cs = new CS_FormationUpDressPacket();
			cs.dressid=m_dressConfig [m_curDressIdx-1].m_defineid;
			Network.Send(cs);
		}
	}

	/// <summary>
	/// Wired only for unowned dress rows, so the current index is at least 1 here.
	/// </summary>
	private void OnGetDress(){
		ItemCommodity.Config comCfg = ItemCommodity.GetCommodity (m_dressConfig [m_curDressIdx - 1].m_comid);
		IGameUI<ItemGetWay>.Instance(true).ShowGetway(comCfg);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	/// <summary>
	/// Reorders and redraws the whole list; callers can use it after the owned-item list changes.
	/// </summary>
	internal void OnRefreshDressUI(){
		sortDressConfig ();
		showDressList ();
	}

	/// <summary>
	/// A true value shows the second widget set (base model or unowned dress) and hides the first
	/// set with the enhancement lines; false does the reverse.
	/// </summary>
	void ShowUITab(bool isHave){
		m_skillPu2.SetVisible(isHave);
		m_skillNu2.SetVisible(isHave);
		m_skillHe2.SetVisible(isHave);
		m_yuanKuangPu2.SetVisible(isHave);
		m_yuanKuangNu2.SetVisible(isHave);
		m_yuanKuangHu2.SetVisible(isHave);
		m_bgPu2.SetVisible(isHave);
		m_bgNu2.SetVisible(isHave);
		m_bgHu2.SetVisible(isHave);
		m_saveText2.SetVisible (isHave);
		m_saveBtn2.SetVisible(isHave);
		m_diban2.SetVisible(isHave);
		m_dibandown2.SetVisible(isHave);

		// The divider line belongs with the first set and follows its visibility.
		m_xian.SetVisible(!isHave);
		m_skillPu.SetVisible(!isHave);
		m_skillNu.SetVisible(!isHave);
		m_skillHe.SetVisible(!isHave);
		m_yuanKuangPu.SetVisible(!isHave);
		m_yuanKuangNu.SetVisible(!isHave);
		m_yuanKuangHu.SetVisible(!isHave);
		m_bgPu.SetVisible(!isHave);
		m_bgNu.SetVisible(!isHave);
		m_bgHu.SetVisible(!isHave);
		m_saveText.SetVisible (!isHave);
		m_saveBtn.SetVisible(!isHave);
		m_diban.SetVisible(!isHave);
		m_dibandown.SetVisible(!isHave);
		m_qianghuaTitle.SetVisible(!isHave);
		for (int i = 0; i < m_qianghuaDesc.Length; i++) {
			m_qianghuaDesc[i].SetVisible (!isHave);
		}
	}


}
