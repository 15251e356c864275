/*
 * Builds and drives a panel drawn in the scene above a SceneObject. For a Fighter it holds an HP
 * bar, rage backgrounds, twelve animation frames and a count text; for a Player it holds VIP and
 * title images; and unless hidden it adds a name text. The constructor creates these children by
 * string name and registers the panel with UIManager, and every later setter finds its children
 * again by those same names, skipping any that are absent. UpdatePosition projects the owner's
 * position to screen each call. SetSP and UpdateSPState share m_nSPIndex and m_fSPTime to cycle
 * the animation frames.
 */
using System;
using UnityEngine;
class ObjectNameRender
{
	/// <summary>
	/// Runs once the name text has been measured, because its placement depends on m_fRenderWidth
	/// and m_fRenderHeight. Players and NPCs are centred horizontally on the anchor, and players
	/// also realign their VIP images to the new width.
	/// </summary>
	private static void NameTextParseCompleteCallBack(UIText pSender)
	{
		// UIText pSender 回调过来的text
		ObjectNameRender.SceneObjectAndPanel puidata = (ObjectNameRender.SceneObjectAndPanel)pSender.m_UserData;
		// m_UserData is set by the constructor; text without it is left where it is.
		if (puidata == null) return;
		SceneObject pOwner = puidata.m_Owner;
		// npc 和 主角 调整在上方
		if (pOwner != null && pOwner.m_Type == ObjectManager.ObjectType.Player) 
		{
			pSender.SetPosition(-pSender.m_fRenderWidth/2, -pSender.m_fRenderHeight+22);
			changeVipPos(pOwner, puidata.m_uiPanel, pSender.m_fRenderWidth);
		}
		else if (pOwner != null && pOwner.m_Type == ObjectManager.ObjectType.NPC) 
		{
			pSender.SetPosition(-pSender.m_fRenderWidth/2, -pSender.m_fRenderHeight+22);
		}
		else
		{
			int charCount = pSender.m_nRenderCount;
			
			// Names longer than 4 characters keep their left edge fixed at -25.
			if(charCount > 4)
			{
				pSender.SetPosition(-25,-pSender.m_fRenderHeight - 25);
			}
			else{
				// Shorter names are centred inside a box 4.5 font sizes wide; for example, 3
				// characters at size 18 give charLen 54, area 81, offset 13.5 and x -11.5.
				float charLen = charCount * pSender.m_uFontSize;
				float area  = 4.5f*pSender.m_uFontSize;
				float offset = area/2 - charLen/2;
				
				pSender.SetPosition(-25 + offset,-pSender.m_fRenderHeight - 25);
			}
		}
	}
	
	/// <summary>
	/// Carries owner and panel through UIText.m_UserData, since the static parse callback has no
	/// instance to read them from.
	/// </summary>
	internal class SceneObjectAndPanel 
	{
		internal SceneObject m_Owner = null;
		
		internal UIPanel m_uiPanel = null;
	}

	internal ObjectNameRender(SceneObject owner)
	{
		m_Owner = owner;
		
		m_uiPanel = new UIPanel();
		// 设置为不进行事件处理
		m_uiPanel.m_bProcessEvent = false;
		m_uiPanel.m_bRenderInScene = true;
		m_uiPanel.m_strFileName = "namerender";
		
		// 创建HP
		AIFightObject pFightObject = null;
		if(m_Owner.m_Type == ObjectManager.ObjectType.Fighter)
		{
			// Image size is the UV rectangle's fraction times the texture's pixel size. fx and fy
			// centre the background on the anchor, shift it by -20 in y, and serve as the
			// reference corner for the rage and animation images.
			UIImage uiImageHP = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "hpbg", m_uiPanel, 0);
			// 设置render
			uiImageHP.m_Render = UIManager.GetRenderConfig("nb_xuetiao_bg");
			uiImageHP.m_fWidth = uiImageHP.m_Render.m_rcUV.GetWidth()*uiImageHP.m_Render.m_pOwner.m_nWidth;
			uiImageHP.m_fHeight = uiImageHP.m_Render.m_rcUV.GetHeight()*uiImageHP.m_Render.m_pOwner.m_nHeight;
			float fx = -uiImageHP.m_fWidth/2;
			float fy = -uiImageHP.m_fHeight/2 - 20;
			uiImageHP.SetPosition(fx, fy);
			
			// Separate render configs are set for the normal fill, the increasing part and the
			// decreasing part of the bar.
			UIProgress uiProgress = (UIProgress)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Progress, "hp", m_uiPanel, 0);
			uiProgress.m_RenderProgress = UIManager.GetRenderConfig("nb_xuetiao");
			uiProgress.m_RenderIncrease = UIManager.GetRenderConfig("nb_xuetiao_y");
			uiProgress.m_RenderDecrease = UIManager.GetRenderConfig("nb_xuetiao_red");
			// Only the first entry whose m_Guid matches is used. Camp 1 gets the red fill and is
			// remembered in pFightObject for the name rule below; other camps keep the default
			// fill.
			for(int miLoop=0; miLoop<AIManager.m_FightObject.Length; ++miLoop)
			{
				if (AIManager.m_FightObject[miLoop] == null) continue;
				if(AIManager.m_FightObject[miLoop].m_Guid == m_Owner.m_ObjectID)
				{
					if(AIManager.m_FightObject[miLoop].m_nCamp == 1)
					{
						pFightObject = AIManager.m_FightObject[miLoop];
						uiProgress.m_RenderProgress = UIManager.GetRenderConfig("nb_xuetiao_red");
					}
					
					break;
				}
			}
			// The bar starts full, with value and anim value both 1, and animates changes over
			// 0.5.
			uiProgress.m_fAnimTime = 0.5f;
			uiProgress.m_fValue = 1.0f;
			uiProgress.m_fAnimValue = 1.0f;
			uiProgress.m_fWidth = uiProgress.m_RenderProgress.GetUVWidth();
			uiProgress.m_fHeight = uiProgress.m_RenderProgress.GetUVHeight();
			uiProgress.SetPosition(-26, -24);
						
			// 创建nuqi 3格背景
			for(int miLoop=0; miLoop<3; ++miLoop)
			{
				// sp0 to sp2 share one position; SetSP shows at most one of them at a time.
				UIImage uiNuqi = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "sp"+miLoop, m_uiPanel, 0);
				uiNuqi.m_Render  = UIManager.GetRenderConfig("nb_nuqi_"+miLoop);
				uiNuqi.m_fWidth = uiNuqi.m_Render.GetUVWidth();
				uiNuqi.m_fHeight = uiNuqi.m_Render.GetUVHeight();
				uiNuqi.SetPosition(fx-4,fy-4);
			}
			for(int miLoop=0; miLoop<12; ++miLoop)
			{
				// anim0 to anim11 are frames cycled by UpdateSPState. They start hidden, and a
				// frame whose config is missing is left unsized.
				UIImage uiAnimation = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "anim"+miLoop, m_uiPanel, 0);
				uiAnimation.m_Render  = UIManager.GetRenderConfig("battle_cartoon"+miLoop);
				if (uiAnimation.m_Render != null)
				{
					uiAnimation.m_fWidth = uiAnimation.m_Render.m_rcUV.GetWidth()*uiAnimation.m_Render.m_pOwner.m_nWidth;
					uiAnimation.m_fHeight = uiAnimation.m_Render.m_rcUV.GetHeight()*uiAnimation.m_Render.m_pOwner.m_nHeight;
					uiAnimation.SetPosition(fx-11,fy-12);
					uiAnimation.SetVisible(false);
				}
			}
			// spcount displays the number passed to SetSP.
			UIText uiText = (UIText)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Text, "spcount", m_uiPanel, 0);
			uiText.m_uFontSize = 16;
			uiText.m_uAlign = 448;
			uiText.m_fWidth = 64;
			uiText.m_fHeight = 22;
			uiText.m_uColor = 0xffffffff;
			uiText.SetPosition(fx - 19, fy);
		}
		else if(m_Owner.m_Type == ObjectManager.ObjectType.Player)
		{
			// Player images start without a render. UpdataeVipAndChengHao assigns their images and
			// changeVipPos moves them beside the name. VipLevel0 holds a single digit, and
			// VipLevel1 and VipLevel2 hold tens and units.
			UIImage uiImageVip = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "Vip", m_uiPanel, 0);
			uiImageVip.m_fWidth = 49;
			uiImageVip.m_fHeight = 43;
			uiImageVip.m_Render = null;
			uiImageVip.SetPosition(-60, -10);
			
			UIImage uiImageLevel1 = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "VipLevel0", m_uiPanel, 0);
			uiImageLevel1.m_fWidth = 22;
			uiImageLevel1.m_fHeight = 26;
			uiImageLevel1.m_Render = null;
			uiImageLevel1.SetPosition(-45, 0);
			
			UIImage uiImageLevel2 = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "VipLevel1", m_uiPanel, 0);
			uiImageLevel2.m_fWidth = 22;
			uiImageLevel2.m_fHeight = 26;
			uiImageLevel2.m_Render = null;
			uiImageLevel2.SetPosition(-52, 0);
			
			UIImage uiImageLevel3 = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "VipLevel2", m_uiPanel, 0);
			uiImageLevel3.m_fWidth = 22;
			uiImageLevel3.m_fHeight = 26;
			uiImageLevel3.m_Render = null;
			uiImageLevel3.SetPosition(-42, 0);
			
			UIImage uiImageTittle = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Image, "title", m_uiPanel, 0);
			uiImageTittle.m_fWidth = 204;
			uiImageTittle.m_fHeight = 86;
			uiImageTittle.m_Render = null;
			uiImageTittle.SetPosition(-100, -98);
		}
		
		
		// The name is hidden only for a camp-1, non-boss fighter in the three Dup battle types.
		// pFightObject is null for everything else, so the name is shown.
		bool cameBool = true;
		// 三国战 野怪 不显示名字
		if(pFightObject != null 
		   && pFightObject.m_nCamp == 1
		   && pFightObject.m_nIsBoss == 0)
		{
			switch( BattleManager.m_BattleType ) 
			{
			case BattleManager.EBattleType.DupNormal:
			case BattleManager.EBattleType.DupElite:
			case BattleManager.EBattleType.DupGeneral:
				cameBool = false;
				break;
			}
		}
		
		
		if(cameBool)
		{
		
			// 渲染名字
			UIText uiTextName = (UIText)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Text, "objectname", m_uiPanel, 0);
			uiTextName.m_uAlign = 256;
			
			
			// The owner and the panel travel with the text so the static callback can place it.
			ObjectNameRender.SceneObjectAndPanel sceneObjectAndPanel = new ObjectNameRender.SceneObjectAndPanel();
			sceneObjectAndPanel.m_Owner = m_Owner;
			sceneObjectAndPanel.m_uiPanel = m_uiPanel;
			
			uiTextName.m_UserData = sceneObjectAndPanel;
			uiTextName.m_pParseCallBack = new UIText.UITextParseCompleteCallBackDelegate(ObjectNameRender.NameTextParseCompleteCallBack);
			// The text box is the whole screen, so later placement follows the measured render
			// width rather than this box.
			uiTextName.m_fWidth = UIManager.m_fScreenWidth;
			uiTextName.m_fHeight = UIManager.m_fScreenHeight;
			
			uiTextName.SetPosition(-50, 10);
			// owner is the same object as m_Owner: fighters use font size 18, all others 22.
			if(owner!=null && owner.m_Type == ObjectManager.ObjectType.Fighter)
			{
				uiTextName.m_uFontSize = 18;
			}
			else
			{
				uiTextName.m_uFontSize = 22;
			}
			uiTextName.SetText(GameCommon.GetQualityColor(m_Owner.m_strObjectName,m_Owner.m_uQuality));	
			
			
		}

		// 关联到渲染中
		m_uiPanel.m_ObjectCollection.Initialize();
  		// The collection is initialised before the panel is handed to UIManager.
  		UIManager.AddPanel(m_uiPanel);
	}
	
	/// <summary>
	/// Places the VIP icon just left of the centred name at x = -(nameWidth/2 + icon width). With
	/// nameWidth 100 and icon width 49 that is -99, giving digits at -91 and -81 for two digits or
	/// -84 for one. Level 0 leaves everything in place. For a non-zero level it assumes the VIP
	/// images exist.
	/// </summary>
	internal static void changeVipPos(SceneObject owner,UIPanel uiPanel,float nameWidth)
	{
		if(uiPanel != null)
		{
			UIImage imageVip = (UIImage)uiPanel.GetObject("Vip", UIObject.UIObjectType.Image);
			UIImage imageLv1 = (UIImage)uiPanel.GetObject("VipLevel1", UIObject.UIObjectType.Image);
			UIImage imageLv2 = (UIImage)uiPanel.GetObject("VipLevel2", UIObject.UIObjectType.Image);
			UIImage imageLv0 = (UIImage)uiPanel.GetObject("VipLevel0", UIObject.UIObjectType.Image);
			if(owner.m_vipLevel != 0)
			{
				float imageXpos = -(nameWidth/2 + imageVip.m_fWidth);
				imageVip.SetPosition(imageXpos,-10);
				if(owner.m_vipLevel >= 10)
				{
					imageLv1.SetPosition(imageXpos+8,0);
					imageLv2.SetPosition(imageXpos+18,0);
				}
				else
				{
					imageLv0.SetPosition(imageXpos + 15,0);
				}
			}
		}
	}
	
	/// <summary>
	/// Every VIP and title render is cleared first, so a lower level or a removed title leaves no
	/// stale image. Level 23 then gives main_vipnum2 in VipLevel1 and main_vipnum3 in VipLevel2,
	/// while level 7 gives main_vipnum7 in VipLevel0. The title comes from m_chengHaoId through
	/// TitleManager.
	/// </summary>
	internal void UpdataeVipAndChengHao()
	{
		//消息提升可能会时立即获得名字和vip以及称号，所以取出来及时生成，防止延迟刷新
		if(m_Owner.m_Type == ObjectManager.ObjectType.Player)
		{
			UIImage imageVip = (UIImage)m_uiPanel.GetObject("Vip", UIObject.UIObjectType.Image);
			UIImage imageLv1 = (UIImage)m_uiPanel.GetObject("VipLevel1", UIObject.UIObjectType.Image);
			UIImage imageLv2 = (UIImage)m_uiPanel.GetObject("VipLevel2", UIObject.UIObjectType.Image);
			UIImage imageLv0 = (UIImage)m_uiPanel.GetObject("VipLevel0", UIObject.UIObjectType.Image);
			UIImage imageTitle = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
			if(imageVip != null)
			{
				imageVip.m_Render = null;
			}
			if(imageLv1 != null)
			{
				imageLv1.m_Render = null;
			}
			if(imageLv0 != null)
			{
				imageLv0.m_Render = null;
			}
			if(imageLv2 != null)
			{
				imageLv2.m_Render = null;
			}
			if(imageTitle != null)
			{
				imageTitle.m_Render = null;
			}
			
			// Level 0 keeps the VIP images empty after the clearing above.
			if(m_Owner.m_vipLevel != 0)
			{
				imageVip.m_Render = UIManager.GetRenderConfig("r_vip");
				if(m_Owner.m_vipLevel >= 10)
				{
					imageLv1.m_Render = UIManager.GetRenderConfig("main_vipnum"+(m_Owner.m_vipLevel/10));
					imageLv2.m_Render = UIManager.GetRenderConfig("main_vipnum"+(m_Owner.m_vipLevel%10));
				}
				else
				{
					imageLv0.m_Render = UIManager.GetRenderConfig("main_vipnum"+m_Owner.m_vipLevel);
				}
			}
			
			TitleInfo titleInfo = TitleManager.getTitleInfoById(m_Owner.m_chengHaoId);
			if( titleInfo != null )
			{
				imageTitle.m_Render = UIManager.GetRenderConfig(titleInfo.m_Icon);
			}
		}
		
		UIText uiText = (UIText)m_uiPanel.GetObject("objectname", UIObject.UIObjectType.Text);
		if(uiText!=null)
		{
			// This writes the quality colour prefix followed by the name.
			uiText.SetText(GameCommon.GetQualityColor(m_Owner.m_uQuality)+m_Owner.m_strObjectName);	
			//解决名字长度，大于当前长度情况下，vip的位置发生错位
			if(uiText.m_fRenderWidth != 0)
			{
				changeVipPos(m_Owner,m_uiPanel,uiText.m_fRenderWidth);
			}
		}
		// Render changes are submitted to UIMeshBuilder for this panel.
		UIMeshBuilder.AddBuildMesh(m_uiPanel);
	}

	/// <summary>
	/// The anchor is the owner's position raised by the render config's name height. Fighters are
	/// then lowered by 0.3.
	/// </summary>
	internal void UpdatePosition()
	{
		Vector3 vPosition = m_Owner.m_Position;
		if (m_Owner.m_ObjectRender != null 
			&& m_Owner.m_ObjectRender.m_RenderConfig != null)
			vPosition.y += m_Owner.m_ObjectRender.m_RenderConfig.m_fNameHeight;

		// 检查模型高度
		if(m_Owner.m_Type == ObjectManager.ObjectType.Fighter)
		{
			vPosition.y -= 0.3f;
			// With the slide camera, scale runs from 0.7 at slider 1 to 1.0 at slider 0, with the
			// slider inverted for camp 1. At slider 0.25, camp 0 gets 0.925 and camp 1 gets 0.775.
			// Other camera types keep the last scale.
			if (CameraManager.m_CameraType == CameraManager.CameraType.Slide)
			{
				float fSlider = CameraManager.m_fSlider;
				for (int miLoop=0; miLoop<AIManager.m_FightObject.Length; ++miLoop)
				{
					if(AIManager.m_FightObject[miLoop] == null) continue;
					if (AIManager.m_FightObject[miLoop].m_Guid == m_Owner.m_ObjectID && AIManager.m_FightObject[miLoop].m_nCamp == 1)
					{
						fSlider = 1 - fSlider;
						break;
					}
				}				

				float fScale = (1-fSlider)*0.3f + 0.7f;
				m_uiPanel.m_vScale = new Vector3(fScale, fScale, fScale);
			}
			
			
		}
		
		// MultiplyPoint applies the view-projection matrix with the perspective divide, so the
		// panel takes normalised device coordinates.
		vPosition = CameraManager.m_MatrixVP.MultiplyPoint(vPosition);
		m_uiPanel.m_vPosition.x = vPosition.x;
		m_uiPanel.m_vPosition.y = vPosition.y;
		m_uiPanel.m_vPosition.z = vPosition.z;
	}
	
	internal void Destroy()
	{
		// m_uiPanel is created in the constructor and torn down here.
		m_uiPanel.Destroy();
	}
	
	internal void SetVisible( bool bVisible )
	{
		m_uiPanel.m_bVisible = bVisible;
	}

	internal void SetHP(float fPercent)
	{
		// This is a no-op for owners without the fighter's hp bar.
		UIProgress prog = (UIProgress)m_uiPanel.GetObject("hp", UIObject.UIObjectType.Progress);
		if (prog != null)
			prog.SetValue(fPercent);		
	}
	
	/// <summary>
	/// Only sp(nSP-1) is shown: nSP 2 shows sp1, and 0 hides all of them. The loop checks sp0 to
	/// sp3 and skips missing names.
	/// </summary>
	internal void SetSP(long nSP)
	{
		// 设置nuqi状态
		UIImage uiAnimation;
		for(int miLoop=0; miLoop<4; ++miLoop)
		{
			uiAnimation = (UIImage)m_uiPanel.m_ObjectCollection.GetObject("sp"+miLoop, UIObject.UIObjectType.Image);
			if(uiAnimation != null)
			{
				uiAnimation.SetVisible(miLoop == nSP -1);
			}
		}
		UIText uiText = (UIText)m_uiPanel.m_ObjectCollection.GetObject("spcount", UIObject.UIObjectType.Text);
		if (uiText != null)
			uiText.SetText(nSP.ToString());
		// Below 4 the running frame is hidden and m_nSPIndex reset to -1. At 4 or more, animation
		// starts at frame 0 only if it is not already running, so repeated calls do not restart
		// it.
		if (nSP < 4)
		{
			// 隐藏动画
			if (m_nSPIndex >= 0)
			{
				uiAnimation = (UIImage)m_uiPanel.m_ObjectCollection.GetObject("anim"+m_nSPIndex, UIObject.UIObjectType.Image);
				if(uiAnimation != null)
				{
					uiAnimation.SetVisible(false);
				}
				m_nSPIndex = -1;
			}
		}
		else
		{
			// 显示动画
			if (m_nSPIndex == -1)
			{
				m_nSPIndex = 0;
				uiAnimation = (UIImage)m_uiPanel.m_ObjectCollection.GetObject("anim"+m_nSPIndex, UIObject.UIObjectType.Image);
				if(uiAnimation != null)
				{
					uiAnimation.SetVisible(true);
				}				
			}
		}
	}
	
	/// <summary>
	/// Steps the frame every 0.05, a 12-frame loop of 0.6: hide the current frame, advance with
	/// wrap from 11 to 0, show the next. At m_nSPIndex -1 the first lookup finds nothing and the
	/// frame becomes 0.
	/// </summary>
	internal void UpdateSPState()
	{
		if (m_fSPTime < GameRoot.m_fTimeSinceGameStart)
		{
			m_fSPTime = GameRoot.m_fTimeSinceGameStart+0.05f;
			UIImage uiAnimation = (UIImage)m_uiPanel.m_ObjectCollection.GetObject("anim"+m_nSPIndex, UIObject.UIObjectType.Image);
			if(uiAnimation != null)
			{
				uiAnimation.SetVisible(false);
			}
			m_nSPIndex ++;
			if (m_nSPIndex == 12)
				m_nSPIndex = 0;
			uiAnimation = (UIImage)m_uiPanel.m_ObjectCollection.GetObject("anim"+m_nSPIndex, UIObject.UIObjectType.Image);
			if(uiAnimation != null)
			{
				uiAnimation.SetVisible(true);
			}	
		}
	}
	// buff显示
	internal void UpdateBuffState(AIFightObject obj)
	{
		// 找到可用的upbuff和downbuff
		int nIndex = 0;
		// Buffs are walked from last to first, and each effect type maps to an icon key. Paired
		// types share one key, such as DecAddHurt and IncSubHurt, and unmapped types are skipped.
		for (int miLoop=obj.m_ListBuff.Count-1; miLoop>=0; miLoop--)
		{
			AIResult.AIBuff pBuff = obj.m_ListBuff[miLoop];
			string pFilename = null;
			switch(pBuff.m_Result.m_ResultType)
			{
			case SkillConfig.ResultType.DecCrtical:
				pFilename = "baoji_down";
				break;
			case SkillConfig.ResultType.IncCrtical:
				pFilename = "baoji_up";
				break;
			case SkillConfig.ResultType.DecDef:
				pFilename = "fangyu_down";
				break;
			case SkillConfig.ResultType.IncDef:
				pFilename = "fangyu_up";
				break;
			case SkillConfig.ResultType.DecAttack:
				pFilename = "gongji_down";
				break;
			case SkillConfig.ResultType.IncAttack:
				pFilename = "gongji_up";
				break;
			case SkillConfig.ResultType.DecAddDamage:
				pFilename = "shanghai_down";
				break;
			case SkillConfig.ResultType.IncAddDamage:
				pFilename = "shanghai_up";
				break;
			case SkillConfig.ResultType.DecResilience:
				pFilename = "kangbao_down";
				break;
			case SkillConfig.ResultType.IncResilience:
				pFilename = "kangbao_up";
				break;
			case SkillConfig.ResultType.IncDodge:
				pFilename = "shanbi_up";
				break;
			case SkillConfig.ResultType.DecDodge:
				pFilename = "shanbi_down";
				break;
			case SkillConfig.ResultType.DecSubDamage:
				pFilename = "nb_jiagong";
				break;
			case SkillConfig.ResultType.DecAddHurt:
			case SkillConfig.ResultType.IncSubHurt:
				pFilename = "shoushang_down";
				break;
			case SkillConfig.ResultType.DecSubHurt:
			case SkillConfig.ResultType.IncAddHurt:
				pFilename = "shoushang_up";
				break;
			default:
				break;
			}
			if (pFilename != null)
			{
				// 检查是否已经添加
				bool bFound = false;
				// Filled slots are compared by render key, so buffs [IncDef, DecAttack, IncDef]
				// fill slot 0 with fangyu_up and slot 1 with gongji_down, and the repeat is
				// dropped.
				for (int miIndex=0; miIndex<nIndex; ++miIndex)
				{
					UIImage pImage = (UIImage)m_uiPanel.GetObject("buffimage"+miIndex, UIObject.UIObjectType.Image);
					if (pImage.m_Render.m_strKey == pFilename)
					{
						bFound = true;
						break;
					}
				}
				if (!bFound)
				{
					// 添加
					UIImage pImage = (UIImage)m_uiPanel.GetObject("buffimage"+nIndex, UIObject.UIObjectType.Image);
					// The first missing slot ends the whole scan. A config that is not found
					// leaves nIndex unchanged, so the next icon reuses that slot.
					if (pImage == null)
						break;
					pImage.m_Render = UIManager.GetRenderConfig(pFilename);
					if (pImage.m_Render != null)
						nIndex ++;
				}
			}
		}
		
		// 隐藏不可用的upbuff和downbuff
		for (int miLoop=nIndex; true; ++miLoop)
		{
			// Every slot after the last filled one loses its render; the loop stops at the first
			// missing name.
			UIImage pImage = (UIImage)m_uiPanel.GetObject("buffimage"+miLoop, UIObject.UIObjectType.Image);
			if (pImage == null) break;
			pImage.m_Render = null;
		}
		UIMeshBuilder.AddBuildMesh(m_uiPanel);
	}
	
	internal void SetGuWu(uint uGuWuLevel)
	{
		// Level 0 changes nothing and does not clear earlier stars.
		if(uGuWuLevel != 0)
		{
			for(int i = 0;i<3;++i)
			{
				UIImage pImage = (UIImage)m_uiPanel.GetObject("buffimage" + i,UIObject.UIObjectType.Image);
				// The first three buff slots move to x 26, 48 and 70 at y -15.
				if(pImage != null) pImage.SetPosition(26 + i * 22,-15);
			}
			UIImage pImageGuWu = (UIImage)m_uiPanel.GetObject("image_guwu_bg",UIObject.UIObjectType.Image);
			if(pImageGuWu != null)
			{
				pImageGuWu.m_Render = UIManager.GetRenderConfig("nb_star_bg");
			}
			for(int j = 0;j < 5;++j)
			{
				UIImage pGuWu = (UIImage)m_uiPanel.GetObject("image_guwu_star" + j,UIObject.UIObjectType.Image);
				// Stars 0 to level-1 get the star image, capped at five; level 3 lights star0 to
				// star2.
				if(pGuWu != null && j < uGuWuLevel) pGuWu.m_Render = UIManager.GetRenderConfig("nb_star");
			}
			UIMeshBuilder.AddBuildMesh(m_uiPanel);
		}
	}

	internal SceneObject m_Owner = null;
	
	internal UIPanel m_uiPanel = null;
	
	/// <summary>
	/// -1 means no rage animation is running; otherwise this is the visible anim frame.
	/// </summary>
	internal int m_nSPIndex = -1;
	
	/// <summary>
	/// This is the game time after which UpdateSPState advances the next frame.
	/// </summary>
	internal float m_fSPTime = 0;

	internal float m_fAlpha = 1;
}
