/*
 * Shows a partner upgrade result: a title, the partner model, and five rows comparing current and
 * next values. One of four Show methods (GuWu, advance, XueMai, role advance) fills the rows and
 * picks the title image. OnCreate caches the controls and hides every animated object. OnUpdate
 * then plays an intro: first the title shrinks from 6× to 1× over 0.2 s, then the two background
 * images grow from zero to full height, and finally the panel's own object animation starts and
 * the model and arrow appear. Closing stops the battle only when ShowRoleAdvanceResult was used.
 */
using System;
using UnityEngine;
class UIPartnerLevelUpResult : IGameUI<UIPartnerLevelUpResult>
{
	/// <summary>
	/// Row controls are looked up as txt_cur_info0..4 and txt_next_info0..4 to fill the two
	/// five-entry arrays.
	/// </summary>
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uipartnerlevelupresult.xml");
		m_uiPanel.m_SpaceCallBack = OnButtonClose;
		for (int i = 0; i < 5; ++i)
		{
			m_txtCurInfo[i] = (UIText)m_uiPanel.GetObject("txt_cur_info"+i, UIObject.UIObjectType.Text);
			m_txtNextInfo[i] = (UIText)m_uiPanel.GetObject("txt_next_info"+i, UIObject.UIObjectType.Text);
		}
		
		m_objPartner = (UIObject3D)m_uiPanel.GetObject("obj_partner", UIObject.UIObjectType.Object3D);
		m_objPartner.SetVisible(false);
		
		m_txtResult = (UIText)m_uiPanel.GetObject("txt_role_advance", UIObject.UIObjectType.Text);
		m_imageTitle = (UIImage)m_uiPanel.GetObject("image_title", UIObject.UIObjectType.Image);
		m_imageJianTou = (UIImage)m_uiPanel.GetObject("image_jiantou", UIObject.UIObjectType.Image);
		m_imageJianTou.SetVisible(false);
		m_imageBG0 = (UIImage)m_uiPanel.GetObject("image_bg0", UIObject.UIObjectType.Image);
		m_imageBG1 = (UIImage)m_uiPanel.GetObject("image_bg1", UIObject.UIObjectType.Image);
		// Collapses both backgrounds to zero height; the ANIM_BG step grows them back.
		m_imageBG0.m_Rect.m_fBottom = m_imageBG0.m_Rect.m_fTop;
		m_imageBG1.m_Rect.m_fBottom = m_imageBG1.m_Rect.m_fTop;
		
		m_txtTianFuTitle = (UIText)m_uiPanel.GetObject("txt_tianfu_title", UIObject.UIObjectType.Text);
		m_txtTianFu = (UIText)m_uiPanel.GetObject("txt_tianfu", UIObject.UIObjectType.Text);
		m_txtTianFuBuff = (UIText)m_uiPanel.GetObject("txt_tianfu_buff", UIObject.UIObjectType.Text);
		
		// Every object with an animation length is hidden, placed at its animation offset and
		// marked complete. The panel animation is also switched off, so nothing plays until the
		// ANIM_BG step turns it back on.
		for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
		{
			UIObject uiObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
			if (uiObject.m_fAnimLength 	> 0)
			{
				uiObject.m_bVisible = false;
				uiObject.SetPosition(uiObject.m_fInitX + uiObject.m_fAnimX, uiObject.m_fInitY + uiObject.m_fAnimY);
				uiObject.m_bAnimComplete = true;
			}
		}
		m_uiPanel.m_bAnimEnable = false;
		m_uAnimState = ANIM_TITLE;
	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	/// <summary>
	/// Runs the intro steps. ANIM_NUM equals 0, the field's initial value, so once the background
	/// step ends, this does nothing.
	/// </summary>
	internal override void OnUpdate()
	{
		if (m_uAnimState == ANIM_TITLE)
		{
			m_fAnimTime += GameRoot.m_fTimeSinceLastFrame;
			// Scale falls linearly from 6 to 1: at t = 0 it is 6, at 0.1 it is 3.5, at 0.2 it is
			// 1. Once time passes 0.2, it is set to exactly 1, so frame overshoot cannot shrink
			// the title below 1.
			float fScale = (1 - m_fAnimTime / ANIM_TIME) * 5 + 1;
			if (m_fAnimTime > ANIM_TIME)
			{
				m_uAnimState = ANIM_BG;
				m_fAnimTime = 0;
				fScale = 1.0f;
			}
			m_imageTitle.SetScale(fScale);
		}
		else if (m_uAnimState == ANIM_BG)
		{
			m_fAnimTime += GameRoot.m_fTimeSinceLastFrame;
			// Lerp clamps its fraction to 1, so an overshooting last frame still gives exactly the
			// initial height. The rects are edited directly, so the panel mesh must be rebuilt
			// each frame.
			float fDelta = Mathf.Lerp(0.0f, m_imageBG0.m_fInitHeight, m_fAnimTime / ANIM_TIME);
			m_imageBG0.m_Rect.m_fBottom = m_imageBG0.m_Rect.m_fTop + fDelta;
			m_imageBG1.m_Rect.m_fBottom = m_imageBG1.m_Rect.m_fTop + fDelta;
			UIMeshBuilder.AddBuildMesh(m_uiPanel);
			
			if (m_fAnimTime > ANIM_TIME)
			{
				m_uAnimState = ANIM_NUM;
				m_fAnimTime = 0;
				m_objPartner.SetVisible(true);
				
				// The animated objects become visible again at their offset positions, with
				// m_bAnimComplete false, so the panel's animation plays them once it is enabled
				// below.
				for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
				{
					UIObject uiObject = m_uiPanel.m_ObjectCollection.m_ListObject[i];
					if (uiObject.m_fAnimLength > 0)
					{
						uiObject.m_bVisible = true;
						uiObject.SetPosition(uiObject.m_fInitX + uiObject.m_fAnimX, uiObject.m_fInitY + uiObject.m_fAnimY);
						uiObject.m_bAnimComplete = false;
					}
				}
				m_uiPanel.m_fAnimStartTime = 0.0f;
				m_uiPanel.m_bAnimEnable = true;
				// The panel animation starts from the next frame.
				m_uiPanel.m_uAnimStartFrame = GameRoot.m_uGameFrame + 1;
				m_imageJianTou.SetVisible(true);
			}
		}
	}
	
	/// <summary>
	/// BattleManager.Stop runs only after ShowRoleAdvanceResult. The guide list is refreshed after
	/// closing.
	/// </summary>
	private void OnButtonClose()
	{
		if (isFirstPartner)
		{
			BattleManager.Stop();
		}
		Close();
		RoleDuplicate.UpdateGuideList();
	}

	/// <summary>
	/// The rows show jxlevel split into tens and units: the current row uses jxlevel − 1, the next
	/// row jxlevel. For jxlevel 23, the rows read 2,2 and 2,3. For jxlevel 10, they read 0,9 and
	/// 1,0. If no partner is found, only the title is set.
	/// </summary>
	internal void ShowGuWuResult(string uuid, GuWu.AttrItem newAttr, GuWu.AttrItem oldAttr)
	{
		RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(uuid);
		if (pData != null)
		{
			AudioManager.Play("audio/yinxiao_xuemai.wav.audio");
			ShowPartnerModel(pData);
			int nGuWuLevel = (pData.jxlevel - 1) / 10;
			int nGuWuLevelJi = (pData.jxlevel - 1) % 10;
			m_txtCurInfo[0].SetText(string.Format(StringManager.GetString("GUWU_LEVEL"), nGuWuLevel, nGuWuLevelJi));
			m_txtCurInfo[1].SetText(oldAttr.m_unHp.ToString());
			m_txtCurInfo[2].SetText(oldAttr.m_unAtk.ToString());
			m_txtCurInfo[3].SetText(oldAttr.m_unDef.ToString());
			m_txtCurInfo[4].SetText(oldAttr.m_unMDef.ToString());
			nGuWuLevel = pData.jxlevel / 10;
			nGuWuLevelJi = pData.jxlevel % 10;
			m_txtNextInfo[0].SetText(string.Format(StringManager.GetString("GUWU_LEVEL"), nGuWuLevel, nGuWuLevelJi));
			m_txtNextInfo[1].SetText(newAttr.m_unHp.ToString());
			m_txtNextInfo[2].SetText(newAttr.m_unAtk.ToString());
			m_txtNextInfo[3].SetText(newAttr.m_unDef.ToString());
			m_txtNextInfo[4].SetText(newAttr.m_unMDef.ToString());
		}
		m_imageTitle.Load("level_up_title0");
	}
	
	internal void ShowAdvanceResult(string uuid, int oldTPLevel)
	{
		RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(uuid);
		if (pData != null)
		{
			AudioManager.Play("audio/yinxiao_uitexiao1.wav.audio");
			ShowPartnerModel(pData);
			
			// The growth key is growth type × 10 + 1 + tplevel; type 3 with tplevel 2 gives key
			// 33. Each stat is perLevel × (level − 1) + base, truncated to int. For example, HP 50
			// per level, base 1000 at level 11 gives 1500, and level 1 gives just the base. A
			// missing key leaves that row unchanged.
			int nKey = (int)pData.m_Config.m_uGrowthType * 10 + 1 + pData.tplevel;
			PartnerGrowth.GrowthParameter pGrowthParameter = PartnerGrowth.GetPartnerGrowth(nKey);
			string str;
			if (pGrowthParameter != null)
			{
				// The next row shows the word alone at tplevel 0. The current row below always
				// appends "+" and the number, even when it is 0.
				str = pData.tplevel > 0 ? StringManager.GetString("YINENG_WORD") + "+" + pData.tplevel : StringManager.GetString("YINENG_WORD");
				int nHp = (int)(pGrowthParameter.m_nHpLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nHpBase);
				int nAtk = (int)(pGrowthParameter.m_nAtkLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nAtkBase);
				int nDef = (int)(pGrowthParameter.m_nDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nDefBase);
				int nMDef = (int)(pGrowthParameter.m_nMDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nMDefBase);
				m_txtNextInfo[0].SetText(str);
				m_txtNextInfo[1].SetText(nHp.ToString());
				m_txtNextInfo[2].SetText(nAtk.ToString());
				m_txtNextInfo[3].SetText(nDef.ToString());
				m_txtNextInfo[4].SetText(nMDef.ToString());
			}
			
			nKey = (int)pData.m_Config.m_uGrowthType * 10 + 1 + oldTPLevel;
			pGrowthParameter = PartnerGrowth.GetPartnerGrowth(nKey);
			if (pGrowthParameter != null)
			{
				str = StringManager.GetString("YINENG_WORD") + "+" + oldTPLevel;
				int nHp = (int)(pGrowthParameter.m_nHpLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nHpBase);
				int nAtk = (int)(pGrowthParameter.m_nAtkLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nAtkBase);
				int nDef = (int)(pGrowthParameter.m_nDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nDefBase);
				int nMDef = (int)(pGrowthParameter.m_nMDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nMDefBase);
				m_txtCurInfo[0].SetText(str);
				m_txtCurInfo[1].SetText(nHp.ToString());
				m_txtCurInfo[2].SetText(nAtk.ToString());
				m_txtCurInfo[3].SetText(nDef.ToString());
				m_txtCurInfo[4].SetText(nMDef.ToString());
			}
			
			// m_strTianFu is a dash-separated list of ids, and tplevel n picks the n-th entry.
			// With "101-102-103" and tplevel 2, id 102 is used. tplevel 0 shows nothing. The
			// description up to its first "(" is shown inside parentheses.
			string[] strArray = pData.m_Config.m_strTianFu.Split('-');
			if (strArray.Length > pData.tplevel - 1 && pData.tplevel > 0)
			{
				int nTianFuId = Convert.ToInt32(strArray[pData.tplevel - 1]);
				TianFu.TianFuItem kItem = TianFu.GetPartnerTianFu(nTianFuId);
				if (kItem != null)
				{
					int nSepPos = kItem.m_desc.IndexOf("(");
					string strContext = kItem.m_desc.Substring(0, nSepPos);
					m_txtTianFuBuff.SetText("(" + strContext + ")");
					m_txtTianFuTitle.SetText(StringManager.GetString("OEPN_TIANFU") + ":");
					m_txtTianFu.SetText(kItem.m_name);
				}
			}
		}
		
		m_imageTitle.Load("level_up_title1");
	}
	
	/// <summary>
	/// Each level above 1 adds 6%. For tmlevel 3, the rows read level 2 +6% and level 3 +12%. For
	/// tmlevel 2, they read level 1 +0% and level 2 +6%. For tmlevel 1, the current row shows level
	/// 1 +0% and the next row is blank.
	/// </summary>
	internal void ShowXueMaiResult(string uuid)
	{
		RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(uuid);
		if (pData != null)
		{
			AudioManager.Play("audio/yinxiao_xuemai.wav.audio");
			ShowPartnerModel(pData);
			int nDeltaValue = (pData.tmlevel - 2) * 6;
			if (nDeltaValue > 0)
			{
				m_txtCurInfo[0].SetText(StringManager.GetString("XUEMAI_WORD") + string.Format(StringManager.GetString("LEVEL_JI"), pData.tmlevel - 1));
				m_txtCurInfo[1].SetText("+" + nDeltaValue + "%");
				m_txtCurInfo[2].SetText("+" + nDeltaValue + "%");
				m_txtCurInfo[3].SetText("+" + nDeltaValue + "%");
				m_txtCurInfo[4].SetText("+" + nDeltaValue + "%");
			}
			else
			{
				m_txtCurInfo[0].SetText(StringManager.GetString("XUEMAI_WORD") + string.Format(StringManager.GetString("LEVEL_JI"), 1));
				m_txtCurInfo[1].SetText("+0%");
				m_txtCurInfo[2].SetText("+0%");
				m_txtCurInfo[3].SetText("+0%");
				m_txtCurInfo[4].SetText("+0%");
			}
			nDeltaValue = (pData.tmlevel - 1) * 6;
			if (nDeltaValue > 0)
			{
				m_txtNextInfo[0].SetText(StringManager.GetString("XUEMAI_WORD") + string.Format(StringManager.GetString("LEVEL_JI"), pData.tmlevel));
				m_txtNextInfo[1].SetText("+" + nDeltaValue + "%");
				m_txtNextInfo[2].SetText("+" + nDeltaValue + "%");
				m_txtNextInfo[3].SetText("+" + nDeltaValue + "%");
				m_txtNextInfo[4].SetText("+" + nDeltaValue + "%");
			}
			else
			{
				m_txtNextInfo[0].SetText("");
				m_txtNextInfo[1].SetText("");
				m_txtNextInfo[2].SetText("");
				m_txtNextInfo[3].SetText("");
				m_txtNextInfo[4].SetText("");
			}
		}
		m_imageTitle.Load("level_up_title2");
	}

	/// <summary>
	/// The next row uses the partner's current config. The current row uses the config for
	/// uPreDefineID, with the same tplevel and level. Both name cells show RoleInfo.m_strName,
	/// colored by each config's quality. This method also sets isFirstPartner, so closing stops the
	/// battle.
	/// </summary>
	internal void ShowRoleAdvanceResult(string uuid, uint uPreDefineID)
	{
		RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(uuid);
		if (pData != null)
		{
			isFirstPartner = true;
			AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio");
			ShowPartnerModel(pData);
			m_txtResult.SetText(StringManager.GetString("ROLE_ADVANCE_TO") + GameCommon.GetQualityColor(StringManager.GetString("ROLE_ADVANCE_" + pData.m_Config.m_uQuality), pData.m_Config.m_uQuality));
			
			int nKey = (int)pData.m_Config.m_uGrowthType * 10 + 1 + pData.tplevel;
			PartnerGrowth.GrowthParameter pGrowthParameter = PartnerGrowth.GetPartnerGrowth(nKey);
			if (pGrowthParameter != null)
			{
				int nHp = (int)(pGrowthParameter.m_nHpLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nHpBase);
				int nAtk = (int)(pGrowthParameter.m_nAtkLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nAtkBase);
				int nDef = (int)(pGrowthParameter.m_nDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nDefBase);
				int nMDef = (int)(pGrowthParameter.m_nMDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nMDefBase);
				m_txtNextInfo[0].SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, pData.m_Config.m_uQuality));
				m_txtNextInfo[1].SetText("#c66cd00" + nHp);
				m_txtNextInfo[2].SetText("#c66cd00" + nAtk);
				m_txtNextInfo[3].SetText("#c66cd00" + nDef);
				m_txtNextInfo[4].SetText("#c66cd00" + nMDef);
			}
			
			Partner.Config kPartner = Partner.GetPartnerItem(uPreDefineID);
			nKey = (int)kPartner.m_uGrowthType * 10 + 1 + pData.tplevel;
			pGrowthParameter = PartnerGrowth.GetPartnerGrowth(nKey);
			if (pGrowthParameter != null)
			{
				int nHp = (int)(pGrowthParameter.m_nHpLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nHpBase);
				int nAtk = (int)(pGrowthParameter.m_nAtkLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nAtkBase);
				int nDef = (int)(pGrowthParameter.m_nDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nDefBase);
				int nMDef = (int)(pGrowthParameter.m_nMDefLevel * (pData.m_nLevel - 1) + pGrowthParameter.m_nMDefBase);
				m_txtCurInfo[0].SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, kPartner.m_uQuality));
				m_txtCurInfo[1].SetText(nHp.ToString());
				m_txtCurInfo[2].SetText(nAtk.ToString());
				m_txtCurInfo[3].SetText(nDef.ToString());
				m_txtCurInfo[4].SetText(nMDef.ToString());
			}
		}
		m_imageTitle.Load("lvts_pztscg");
	}

	/// <summary>
	/// Config ids 24511, 24521 and 24531 load UI effects 85, 86 and 87 instead of a model. Every
	/// other partner loads its model id.
	/// </summary>
	private void ShowPartnerModel(RolePartner.PartnerItem pData)
	{
		uint uEffect = 0;
		if (pData.m_Config.m_uID == 24511)
		{
			uEffect = 85;
		}
		else if (pData.m_Config.m_uID == 24521)
		{
			uEffect = 86;
		}
		else if (pData.m_Config.m_uID == 24531)
		{
			uEffect = 87;
		}
		if (uEffect != 0)
		{
			m_objPartner.LoadUIEffect(uEffect);
		}
		else
		{
			m_objPartner.Load(pData.m_Config.m_uModelID);
		}
	}
	
	private UIPanel m_uiPanel = null;

	/// <summary>
	/// Index 0 is the label row; indexes 1 to 4 hold HP, attack, defense and magic defense, in the
	/// order the Show methods fill them.
	/// </summary>
	private UIText[] m_txtCurInfo = new UIText[5];
	private UIText[] m_txtNextInfo = new UIText[5];
	
	private UIText m_txtTianFuTitle = null;
	private UIText m_txtTianFu = null;
	private UIText m_txtTianFuBuff = null;
	
	private UIText m_txtResult = null;
	private UIImage m_imageTitle = null;
	private UIImage m_imageJianTou = null;
	private UIImage m_imageBG0 = null;
	private UIImage m_imageBG1 = null;
	private UIObject3D m_objPartner = null;
	
	private float m_fAnimTime = 0;
	/// <summary>
	/// Current intro step; OnCreate sets it to ANIM_TITLE.
	/// </summary>
	private uint m_uAnimState = 0;
	private const uint ANIM_TITLE = 1;
	private const uint ANIM_BG = 2;
	private const uint ANIM_NUM = 0;
	private const float ANIM_TIME = 0.2f;

	/// <summary>
	/// Set only in ShowRoleAdvanceResult.
	/// </summary>
	private bool isFirstPartner = false;
}
