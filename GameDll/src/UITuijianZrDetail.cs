/*
 * Shows a recommended six-slot lineup for one chapter entry, on one of three tab pages. Each slot
 * gets a 3D partner model at a fixed scene spot, plus either an "owned" image or a button showing
 * where to obtain the partner. ShowPage restyles the tabs, reads the chapter config for idx + 1,
 * picks the entry for the page and passes its dash-separated formation string to ShowFormation,
 * which builds or reuses the models. OnUpdate ignores input while certain other windows are open,
 * while a short wait set by SetWaitTime runs, or when a click lands on a listed button. Otherwise
 * it raycasts presses to pick a model, and on release opens partner info for the slot nearest that
 * model. The battle button saves the index, page and a battled flag in static fields before
 * sending the battle request.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class UITuijianZrDetail : IGameUI<UITuijianZrDetail>
{	
    /// <summary>
    /// Static so other code can read them after this window closes. OnClickZhandou writes the
    /// chapter index and page here, and OnCreate resets M_ISBATTLED.
    /// </summary>
    internal static int M_IDX = 0;
    internal static int M_PAGE = 0;
    internal static bool M_ISBATTLED = false;

    /// <summary>
    /// Holds the strings copied from the chosen chapter entry. ShowFormation parses m_formation,
    /// and the instance is kept so SetSceneVisible can rebuild the same lineup.
    /// </summary>
    class StrategyTuijian
    {
        public string m_formation;
        public string m_help;
        public string m_desc;
    }


    protected override void OnCreate()
	{
		// Cleared on every creation; only OnClickZhandou sets it back to true.
		M_ISBATTLED = false;

        m_uiPanel = UIManager.CreatePanel("ui/uibuzhen_tjzr.xml");
        m_uiPanel.SetCallBack("btnclose",    OnClickClose);
		m_uiPanel.SetCallBack("page_0",      OnClickPage0);
        m_uiPanel.SetCallBack("page_1",      OnClickPage1);
        m_uiPanel.SetCallBack("page_2",      OnClickPage2);
        m_uiPanel.SetCallBack("btnyz",       OnClickYuanzhu);
		m_uiPanel.SetCallBack("btnzd",       OnClickZhandou);

		m_title = (UIText)m_uiPanel.GetObject( "txt_hela_title", UIObject.UIObjectType.Text );

		m_descText = (UIText)m_uiPanel.GetObject( "txt_desc", UIObject.UIObjectType.Text );
		
		// Every button added to m_btn is hit-tested in OnUpdate. A click on any of them is treated
		// as UI input and not as a model pick, so a new button must be added here too.
		UIButton yzBtn = (UIButton)m_uiPanel.GetObject( "btnyz", UIObject.UIObjectType.Button );
		m_btn.Add( yzBtn );
		UIButton zdBtn = (UIButton)m_uiPanel.GetObject( "btnzd", UIObject.UIObjectType.Button );
		m_btn.Add( zdBtn );
		m_btnPage0 = (UIButton)m_uiPanel.GetObject( "page_0", UIObject.UIObjectType.Button );
		m_btn.Add( m_btnPage0 );
		m_btnPage1 = (UIButton)m_uiPanel.GetObject( "page_1", UIObject.UIObjectType.Button );
		m_btn.Add( m_btnPage1 );
        m_btnPage2 = (UIButton)m_uiPanel.GetObject( "page_2", UIObject.UIObjectType.Button );
		m_btn.Add( m_btnPage2 );
		UIButton closeBtn = (UIButton)m_uiPanel.GetObject( "btnclose", UIObject.UIObjectType.Button );
		m_btn.Add( closeBtn );
		m_text0 = (UIText)m_uiPanel.GetObject( "txt_page_0", UIObject.UIObjectType.Text );
		m_text1 = (UIText)m_uiPanel.GetObject( "txt_page_1", UIObject.UIObjectType.Text );
		m_text2 = (UIText)m_uiPanel.GetObject( "txt_page_2", UIObject.UIObjectType.Text );
		// Baseline left edge shared by all three tab labels. ShowPage shifts the selected label 10
		// units left of it.
		m_posx_0 = m_text0.m_Rect.m_fLeft;

		// Six slots, indexed 0 to 5 in the same order as the formation values, m_vPos and
		// m_objPartner.
		for( int i = 0; i < 6; ++i )
		{
			m_hadImgs[i] = (UIImage)m_uiPanel.GetObject( "hadimg" + i.ToString(), UIObject.UIObjectType.Image );
			m_getWayBtn[i] = (UIButton)m_uiPanel.GetObject( "getbtn" + i.ToString(), UIObject.UIObjectType.Button );
			m_btn.Add( m_getWayBtn[i] );
		}

		// Slot positions in world space, as two rows of three. ShowFormation places model i at
		// m_vPos[i], and GetSelectPos matches a model back to its slot within 1.2 units.
		m_vPos[0] = new Vector3( -2.714f, 0f, 1.472f );
		m_vPos[1] = new Vector3( 0f, 0f, 1.464f );
		m_vPos[2] = new Vector3( 2.702f, 0f, 1.464f );

		m_vPos[3] = new Vector3( -2.69f, 0f, -1.704f );
		m_vPos[4] = new Vector3( 0f, 0f, -1.71f );
		m_vPos[5] = new Vector3( 2.704f, 0f, -1.694f );
    }

	protected override void OnDestroy()
	{
        m_uiPanel.Destroy();
        
        // The models are kept in m_listAllModel, apart from the panel, so they are destroyed here
        // one by one.
        for( int i = 0; i < m_listAllModel.Count; ++i )
        {
            if( m_listAllModel[i] != null ) m_listAllModel[i].Destroy();
        }
        m_listAllModel.Clear();

        if( m_objEffect != null )
        {
            m_objEffect.Destroy();
            m_objEffect = null;
        }
	}

    internal override void OnUpdate()
    {
		// While any of these windows is open, no clicks or drags are handled, so presses on them
		// do not pick models behind them.
		if( IGameUI<UIPartnerChipInfo1>.Instance(false) != null ||
			IGameUI<UIPartnerChipInfo2>.Instance(false) != null ||
			IGameUI<UIPartnerChipInfo3>.Instance(false) != null ||
			IGameUI<UIPartnerChipInfo4>.Instance(false) != null ||
            IGameUI<UITuiJianXq>.Instance(false) != null )
		{
			return;
		}

		// SetWaitTime sets 0.2, which counts down by frame time. At 60 fps that is about 12 frames
		// of ignored input, and the frame on which it reaches zero also returns.
		if( m_waitting > 0f )
		{
			m_waitting -= GameRoot.m_fTimeSinceLastFrame;
			if( m_waitting <= 0f )
			{
				m_waitting = 0;
			}

			return;
		}

		// Only pointer 0 is hit-tested against the buttons, in panel-local coordinates found by
		// subtracting the panel's offset.
		bool bOnBtn = false;
		if( InputManager.m_InputState[0].m_bClicked )
		{
			foreach( UIButton btn in m_btn )
			{
				float fPosX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
				float fPosY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
				if( btn.PointInObject(fPosX, fPosY) )
				{
					bOnBtn = true;
					break;
				}
			}
		}

		if( !bOnBtn )
		{
			// Each input state is checked for edges. A release (clicked now, not clicked last
			// frame is the press; the reverse is the release) goes to OnMouseUp, and a press
			// raycasts for a model.
			for( int i = 0; i < InputManager.m_InputState.Length; ++i )
			{
				InputManager.InputState state = InputManager.m_InputState[i];
				if( !state.m_bClicked && state.m_bClickedLast )
				{
					//鼠标左键放开
					OnMouseUp( state );
				}
				else if( state.m_bClicked && !state.m_bClickedLast )
				{
					//鼠标左键按下
					Ray ray = Camera.main.ScreenPointToRay( new Vector3( state.m_fPixelX, Screen.height - state.m_fPixelY, 0f ) );
					// Replaced on every press; it becomes null when the ray hits no model.
					m_curSelPartner = GetClickPartner( ray );
					if( m_curSelPartner != null )
					{
						OnMouseDown( state );
					}
				}
			}
		}
    }

	/// <summary>
	/// Walks the slots from last to first and keeps the nearest hit among Player-type models.
	/// Because the comparison is strict, equal distances keep the higher slot index. Returns null
	/// when nothing is hit.
	/// </summary>
	SceneObject GetClickPartner(Ray ray)
	{
		RaycastHit hitInfo = new RaycastHit();
		SceneObject closeTarget = null;
		float fCloseDist = float.MaxValue;
		int index = -1;
		for( int i = m_objPartner.Length - 1; i >= 0; --i )
		{
			SceneObject obj = m_objPartner[i];
			if( obj != null &&
				obj.m_Type == ObjectManager.ObjectType.Player &&
				obj.m_ObjectRender.Raycast( ray, ref hitInfo) )
			{
				if( hitInfo.distance < fCloseDist )
				{
					fCloseDist = hitInfo.distance;
					closeTarget = obj;
					index = i;
				}
			}
		}

		// fCloseDist drops below MaxValue only once a hit has been recorded.
		if( fCloseDist < float.MaxValue )
		{
			return closeTarget;
		}
		return null;
	}

	/// <summary>
	/// 鼠标按下
	/// </summary>
	private void OnMouseDown(InputManager.InputState state)
	{
		// Projects the model to screen space to get its depth, then unprojects the pointer at that
		// same depth. The difference is the model's offset from the pointer in world space.
		Vector3 vScreenPos = Camera.main.WorldToScreenPoint( m_curSelPartner.m_Position );
		m_vOffSet = m_curSelPartner.m_Position - Camera.main.ScreenToWorldPoint( new Vector3(state.m_fPixelX, Screen.height - state.m_fPixelY, vScreenPos.z) );
	}

	/// <summary>
	/// 鼠标放开
	/// </summary>
	void OnMouseUp(InputManager.InputState state)
	{
		// The slot is found from the model's current position, not from where the pointer was
		// released. A press on a model followed by a release anywhere therefore opens info for
		// that model's slot.
		if( m_curSelPartner != null )
		{
			int select = GetSelectPos( m_curSelPartner.m_Position );
			if( select != -1 )
			{
				OnSelect( select );
			}
		}

		if( m_objEffect != null )
		{
			m_objEffect.Destroy();
			m_objEffect = null;
		}
	}

	/// <summary>
	/// 区域判定
	/// </summary>
	private int GetSelectPos( Vector3 vPos )
	{
		// Returns the first slot within 1.2 units, or -1. The slots are at least about 2.7 apart,
		// so the circles cannot overlap. For example, a model at (0, 0, 1.464) is at distance 0
		// from slot 1, so 1 is returned.
		for( int i = 0; i < m_vPos.Length; ++i )
		{
			if( Vector3.Distance(m_vPos[i], vPos) < 1.2f )
			{
				return i;
			}
		}
		return -1;
	}
    void OnSelect( int index )
	{
		// While a guide is active nothing opens and m_curSelPartner stays set. A role ID of 0
		// marks the player's own model, which opens no info.
		if( GuideManager.ExistGuide() ){ return; }
		if( m_roleId[index] == 0 ){ return; }

		// m_roleId is filled by ShowFormation in slot order, so index maps directly to the
		// formation entry.
		IGameUI<UIPartnerChipInfo2>.Instance(true).ShowPartnerInfo( m_roleId[index] );

		m_curSelPartner = null;
	}

    /// <summary>
    /// The tab styling is always reapplied, but the slots are rebuilt only when page differs from
    /// m_curPage. m_curPage starts at -1, so the first call always builds. Whether to rebuild
    /// depends on the page alone.
    /// </summary>
    internal void ShowPage( int idx, int page = 0 )
    {
		string normalImg = "zr_youcebutton0";
		string selectImg = "zr_youcebutton1";
		switch( page )
		{
		case 0:
			m_btnPage0.Load( selectImg, selectImg, selectImg );
			m_btnPage1.Load( normalImg, normalImg, normalImg );
			m_btnPage2.Load( normalImg, normalImg, normalImg );
			m_text0.SetFontScale( 1.1f );
			m_text1.SetFontScale( 1.0f );
			m_text2.SetFontScale( 1.0f );
            m_text0.SetDefaultColor(0xfffef3e2);
			m_text1.SetDefaultColor(0xffd2cbc2);
			m_text2.SetDefaultColor(0xffd2cbc2);
			// The selected label is scaled to 1.1, colored brighter and nudged 10 units left. The
			// other labels return to the baseline.
			m_text0.m_Rect.m_fLeft = m_posx_0 - 10;
			m_text1.m_Rect.m_fLeft = m_posx_0;
			m_text2.m_Rect.m_fLeft = m_posx_0;
			break;
		case 1:
			m_btnPage0.Load( normalImg, normalImg, normalImg );
			m_btnPage1.Load( selectImg, selectImg, selectImg );
			m_btnPage2.Load( normalImg, normalImg, normalImg );
			m_text0.SetFontScale( 1.0f );
			m_text1.SetFontScale( 1.1f );
			m_text2.SetFontScale( 1.0f );
			m_text0.SetDefaultColor(0xffd2cbc2);
            m_text1.SetDefaultColor(0xfffef3e2);
			m_text2.SetDefaultColor(0xffd2cbc2);
			m_text0.m_Rect.m_fLeft = m_posx_0;
			m_text1.m_Rect.m_fLeft = m_posx_0 - 10;
			m_text2.m_Rect.m_fLeft = m_posx_0;
			break;
		case 2:
			m_btnPage0.Load( normalImg, normalImg, normalImg );
			m_btnPage1.Load( normalImg, normalImg, normalImg );
			m_btnPage2.Load( selectImg, selectImg, selectImg );
			m_text0.SetFontScale( 1 );
			m_text1.SetFontScale( 1 );
			m_text2.SetFontScale( 1.1f );
			m_text0.SetDefaultColor(0xffd2cbc2);
			m_text1.SetDefaultColor(0xffd2cbc2);
            m_text2.SetDefaultColor(0xfffef3e2);
			m_text0.m_Rect.m_fLeft = m_posx_0;
			m_text1.m_Rect.m_fLeft = m_posx_0;
			m_text2.m_Rect.m_fLeft = m_posx_0 - 10;
			break;
		}

        if (m_curPage == page) return;

		// All slot markers are hidden first; ShowFormation then shows only the ones each slot
		// needs.
		for( int idxx = 0; idxx < m_hadImgs.Length; ++idxx )
		{
			m_hadImgs[idxx].SetVisible( false );
			m_getWayBtn[idxx].SetVisible( false );
		}

		m_curPage = page;
		m_markIdx = idx;
		// All models are destroyed on a page change, so GetPartnerModel can reuse a model only
		// within a single formation.
		for( int i = 0; i < m_listAllModel.Count; ++i )
		{
			if( m_listAllModel[i] != null ) m_listAllModel[i].Destroy();
		}
		m_listAllModel.Clear();

		if( m_objEffect != null )
		{
			m_objEffect.Destroy();
			m_objEffect = null;
		}

		// Cleared here so that ShowFormation's six appends line up with slot indexes 0 to 5.
		m_roleId.Clear();
		// The config is keyed by the one-based chapter number idx + 1. Pages 0 to 2 read entries 0
		// to 2, so the list needs at least page + 1 entries.
		List<StrategyConfig.GonglueChapter> pChapter = StrategyConfig.GetComTypeChapter( (uint)(idx + 1) );
		StrategyTuijian tj = new StrategyTuijian();
		switch( page )
		{
		case 0:
			tj.m_formation = pChapter[0].m_formation;
			tj.m_help = pChapter[0].m_help;
			tj.m_desc = pChapter[0].m_desc;
            m_title.SetText(pChapter[0].m_title);
			m_desc = pChapter[0].m_desc;
            // This entry's define ID is the battle ID that OnClickZhandou sends.
            m_battleType = pChapter[0].m_nDefineID;
			break;
		case 1:
            tj.m_formation = pChapter[1].m_formation;
            tj.m_help = pChapter[1].m_help;
            tj.m_desc = pChapter[1].m_desc;
            m_title.SetText(pChapter[1].m_title);
			m_desc = pChapter[1].m_desc;
            m_battleType = pChapter[1].m_nDefineID;
			break;
		case 2:
            tj.m_formation = pChapter[2].m_formation;
            tj.m_help = pChapter[2].m_help;
            tj.m_desc = pChapter[2].m_desc;
            m_title.SetText(pChapter[2].m_title);
			m_desc = pChapter[2].m_desc;
            m_battleType = pChapter[2].m_nDefineID;
			break;
		}

		m_descText.SetText( m_desc );
        ShowFormation( tj );
	}

    /// <summary>
    /// Splits m_formation on '-' and reads the first six values as uint, for example
    /// "0-1001-0-0-1002-0". Fewer than six parts throws an index exception, and a non-numeric part
    /// makes Convert.ToUInt32 throw. A value of 0 shows the player's own render model; any other
    /// value shows that partner.
    /// </summary>
    private void ShowFormation( StrategyTuijian data )
    {
		// Kept so that SetSceneVisible(true) can rebuild the models without rereading the config.
		m_TuiJianData = data;
		string[] str = data.m_formation.Split(new char[]{ '-' });
		for( int i = 0; i < 6; ++i )
        {
			uint uRoleID = Convert.ToUInt32( str[i] );
			m_roleId.Add( uRoleID );
			if( uRoleID == 0 )
			{
				m_hadImgs[i].SetVisible( false );
				m_getWayBtn[i].SetVisible( false );
				uint uForceRenderID = 0;
				
				// Empty slots use the player's render ID to look up a partner config, and the
				// model is forced to render with that ID.
				uForceRenderID = RoleInfo.m_uRenderID;
				Partner.Config pItemZZ = Partner.GetPartnerItem( uForceRenderID );
				if( pItemZZ != null )
				{
					SceneObject obj = GetPartnerModel( pItemZZ.m_uID );
					if( obj == null )
					{
						// Quaternion.Euler(Vector3.forward) is a rotation of 1 degree about Z.
						Quaternion q = Quaternion.Euler( Vector3.forward );
						string name = GameCommon.GetQualityColor( RoleInfo.m_strName, RoleInfo.m_uQuality );
						obj = new SceneObject();
						obj.m_Type = ObjectManager.ObjectType.Player;
						// "BUZHEN_" plus the config ID is the key that GetPartnerModel searches
						// for.
						obj.m_ObjectID = "BUZHEN_" + pItemZZ.m_uID;
						obj.m_strObjectName = name;
						obj.m_uQuality = 1;
						obj.Init();
                        obj.m_ObjectRender.m_nEffectLevel = Partner.GetChengHaoEffectLevel(pItemZZ.tplevel, pItemZZ.m_uID);
						obj.m_ObjectRender.m_uForceRenderer = uForceRenderID;
						obj.m_ObjectRender.UpdateRenderInstance();
						obj.SetRotation( q );
						obj.SetVisible( true );
						obj.m_ObjectRender.PlayAnim( "daiji_zhanli", 0.3f, 0, false );
						m_listAllModel.Add( obj );
					}
					// The position is set whether the model is new or reused. When an ID repeats
					// within one formation, the shared model ends up at the later slot.
					obj.SetPosition( m_vPos[i], false );
					m_objPartner[i] = obj;
				}
				else
				{
					// A null slot has no model, so GetClickPartner can never pick it.
					m_objPartner[i] = null;
				}
			}
			else
			{
				RolePartner.PartnerItem item = RolePartner.GetPartner( uRoleID );
				if( item == null )
				{
					m_hadImgs[i].SetVisible( false );
					// The get-way type selects the button: -1 hides it; 0 is charging; 1 and 2
					// open the seven-day activity at day 7 or day 5; 3 and 4 open it at day 1 or
					// day 6 with a resized height; 5 is first recharge; 6 is the new seven-day
					// activity. Types 1 to 4 show only when IS_7DAY_OPEN is set.
					int getType = TuijianGetWayConfig.GetType( uRoleID );
					if( getType == -1 )
					{
						m_getWayBtn[i].SetVisible( false );
					}
					else
					{
						int lol = i;

						m_getWayBtn[lol].SetVisible( true );
						// The rect is reset to its initial Y and height every time, so a resize
						// made for types 3 to 6 does not carry over to a slot that later shows
						// another type.
						m_getWayBtn[lol].m_Rect.m_fTop = m_getWayBtn[lol].m_fInitY;
						m_getWayBtn[lol].m_Rect.m_fBottom = m_getWayBtn[lol].m_Rect.m_fTop + m_getWayBtn[lol].m_fInitHeight;
						if( getType == 0 )
						{
							m_getWayBtn[lol].Load( "zr_chongzhizs", "zr_chongzhizs", "zr_chongzhizs" );
							m_getWayBtn[lol].m_pCallBack = OnOpenChargeSend;
						}
						else if( getType == 1 )
						{
							if( UITuijianZr.IS_7DAY_OPEN )
							{
								m_getWayBtn[lol].Load( "zr_7tiansong", "zr_7tiansong", "zr_7tiansong" );
								m_getWayBtn[lol].m_pCallBack = () => { OnOpenLoginSend(7); };
							}
							else
							{
								m_getWayBtn[lol].SetVisible( false );
							}
						}
						else if( getType == 2 )
						{
							if( UITuijianZr.IS_7DAY_OPEN )
							{
								m_getWayBtn[lol].Load( "zr_5tiansong", "zr_5tiansong", "zr_5tiansong" );
								m_getWayBtn[lol].m_pCallBack = () => { OnOpenLoginSend(5); };
							}
							else
							{
								m_getWayBtn[lol].SetVisible( false );
							}
						}
						else if( getType == 3 )
						{
							if( UITuijianZr.IS_7DAY_OPEN )
							{
								m_getWayBtn[lol].Load( "zr_leichonghd", "zr_leichonghd", "zr_leichonghd" );
								m_getWayBtn[lol].m_pCallBack = () => { OnOpenLoginSend(1); };
						
								// The height follows the texture's UV aspect at the initial width,
								// and the button stays centered on its original position. For
								// example, a UV height/width of 0.5 at width 100 gives 50. With an
								// initial height of 40, the button grows 5 above and 5 below.
								float dwFactexH = m_getWayBtn[lol].m_pRender[0].GetUVHeight() / m_getWayBtn[lol].m_pRender[0].GetUVWidth() * m_getWayBtn[lol].m_fInitWidth;
								float dwAddHeight = ( dwFactexH - m_getWayBtn[lol].m_fInitHeight ) * 0.5f;
								m_getWayBtn[lol].m_Rect.m_fTop = m_getWayBtn[lol].m_fInitY - dwAddHeight;
								m_getWayBtn[lol].m_Rect.m_fBottom = m_getWayBtn[lol].m_Rect.m_fTop + dwFactexH;
							}
							else
							{
								m_getWayBtn[lol].SetVisible( false );
							}
						}
						else if( getType == 4 )
						{
							if( UITuijianZr.IS_7DAY_OPEN )
							{
								m_getWayBtn[lol].Load( "zr_leichonghd", "zr_leichonghd", "zr_leichonghd" );
								m_getWayBtn[lol].m_pCallBack = () => { OnOpenLoginSend(6); };
								
								float dwFactexH = m_getWayBtn[lol].m_pRender[0].GetUVHeight() / m_getWayBtn[lol].m_pRender[0].GetUVWidth() * m_getWayBtn[lol].m_fInitWidth;
								float dwAddHeight = ( dwFactexH - m_getWayBtn[lol].m_fInitHeight ) * 0.5f;
								m_getWayBtn[lol].m_Rect.m_fTop = m_getWayBtn[lol].m_fInitY - dwAddHeight;
								m_getWayBtn[lol].m_Rect.m_fBottom = m_getWayBtn[lol].m_Rect.m_fTop + dwFactexH;
							}
							else
							{
								m_getWayBtn[lol].SetVisible( false );
							}
						}
						else if( getType == 5 )
						{
							//前三次礼包是否已领
							bool bCanGet = true;
							// The type 5 button is hidden when the list is null, or when the first
							// three entries are all 1 and the charge value is nonzero.
							if( ActivityManage.m_Shouchong_GetList != null )
							{
								if( ActivityManage.m_Shouchong_GetList[0] == 1 &&
									ActivityManage.m_Shouchong_GetList[1] == 1 &&
									ActivityManage.m_Shouchong_GetList[2] == 1 &&
									ActivityManage.m_Shouchong_Charge != 0 )
								{
									bCanGet = false;
								}							
							}
							else
							{
								bCanGet = false;
							}

							if( bCanGet )
							{
								m_getWayBtn[lol].Load( "zr_shouchonghd", "zr_shouchonghd", "zr_shouchonghd" );
								m_getWayBtn[lol].m_pCallBack = OnOpenFirstRecharge;
								float dwFactexH = m_getWayBtn[lol].m_pRender[0].GetUVHeight() / m_getWayBtn[lol].m_pRender[0].GetUVWidth() * m_getWayBtn[lol].m_fInitWidth;
								float dwAddHeight = ( dwFactexH - m_getWayBtn[lol].m_fInitHeight ) * 0.5f;
								m_getWayBtn[lol].m_Rect.m_fTop = m_getWayBtn[lol].m_fInitY - dwAddHeight;
								m_getWayBtn[lol].m_Rect.m_fBottom = m_getWayBtn[lol].m_Rect.m_fTop + dwFactexH;
							}
							else
							{
								m_getWayBtn[lol].SetVisible( false );
							}
						}
						else if( getType == 6 )
						{
							// The type 6 image always shows, but the click callback is set only
							// when IS_NEW7DAY_OPEN is set and is cleared otherwise.
							m_getWayBtn[lol].Load( "zr_leichonghd2", "zr_leichonghd2", "zr_leichonghd2" );
							if( UITuijianZr.IS_NEW7DAY_OPEN )
							{
								m_getWayBtn[lol].m_pCallBack = () => { OnOpenNew7Send(); };
							}
							else
							{
								m_getWayBtn[lol].m_pCallBack = null;
							}
							float dwFactexH = m_getWayBtn[lol].m_pRender[0].GetUVHeight() / m_getWayBtn[lol].m_pRender[0].GetUVWidth() * m_getWayBtn[lol].m_fInitWidth;
							float dwAddHeight = ( dwFactexH - m_getWayBtn[lol].m_fInitHeight ) * 0.5f;
							m_getWayBtn[lol].m_Rect.m_fTop = m_getWayBtn[lol].m_fInitY - dwAddHeight;
							m_getWayBtn[lol].m_Rect.m_fBottom = m_getWayBtn[lol].m_Rect.m_fTop + dwFactexH;
						}
					}
				}
				else
				{
					// An owned partner shows the owned image instead of a get-way button.
					m_getWayBtn[i].SetVisible( false );
					m_hadImgs[i].SetVisible( true );
				}

				// The model is built whether or not the partner is owned, using the config's model
				// ID.
				Partner.Config pItem = Partner.GetPartnerItem( uRoleID );
				if( pItem != null )
				{
					SceneObject obj = GetPartnerModel( pItem.m_uID );
					if( obj == null )
					{
						Quaternion q = Quaternion.Euler( Vector3.forward );
						string name = GameCommon.GetQualityColor( pItem.m_strName, pItem.m_uQuality );
						obj = new SceneObject();
						obj.m_Type = ObjectManager.ObjectType.Player;
						obj.m_ObjectID = "BUZHEN_" + pItem.m_uID;
						obj.m_strObjectName = name;
						obj.m_uQuality = 1;
						obj.Init();

						obj.m_ObjectRender.m_uForceRenderer = pItem.m_uModelID;
						obj.m_ObjectRender.UpdateRenderInstance();
						obj.SetRotation( q );
						obj.SetVisible( true );
						obj.m_ObjectRender.PlayAnim( "daiji_zhanli", 0.3f, 0, false );
						m_listAllModel.Add( obj );
					}
					obj.SetPosition( m_vPos[i], false );
					m_objPartner[i] = obj;
				}
				else
				{
					m_objPartner[i] = null;
				}
			}
		}
	}

	/// <summary>
	/// Linear search by object ID; returns the first match, or null.
	/// </summary>
	private SceneObject GetPartnerModel( uint uDefineID )
	{
		for( int i = 0; i < m_listAllModel.Count; ++i )
		{
			if( m_listAllModel[i].m_ObjectID == "BUZHEN_" + uDefineID )
			{
				return m_listAllModel[i];
			}
		}
		return null;
	}

    void OnClickClose()
    {
        // Closes this window and reopens the parent list.
        IGameUI<UITuijianZrDetail>.Close();
		IGameUI<UITuijianZr>.Instance(true);
    }

    void OnClickXq()
    {
        IGameUI<UITuiJianXq>.Instance(true).ShowUI(m_desc);
    }

    void OnClickPage0()
    {
        ShowPage(m_markIdx, 0);
    }
    void OnClickPage1()
    {
        ShowPage(m_markIdx, 1);
    }
    void OnClickPage2()
    {
        ShowPage(m_markIdx, 2);
    }


	void OnClickYuanzhu()
	{
		IGameUI<UITuijianZrDetail>.Close();
		// Passes the current chapter index and page so the next window shows the same entry.
		IGameUI<UITuijianYz>.Instance(true).ShowUI( m_markIdx, m_curPage );
	}

	void OnClickZhandou()
    {
        // When this guide step is current, two guides are completed and guide list 0 is started
        // before the battle request.
        if (GuideManager.IsCurrentGuide("shibai02_03"))
        {
            GuideManager.CompleteGuide(37);
            GuideManager.CompleteGuide(58);
            GuideManager.StartGuideList(0);
        }
        // Recorded before the request is sent.
        M_IDX = m_markIdx;
        M_PAGE = m_curPage;
        M_ISBATTLED = true;
        Network.Send(new CS_BattleShow { id = m_battleType, showtype = 1 });
    }


	/// <summary>
	/// Called from outside to pause input handling in OnUpdate for 0.2 seconds.
	/// </summary>
	internal void SetWaitTime()
	{
		m_waitting = 0.2f;
	}

	void OnOpenChargeSend()
	{
	}

	void OnOpenLoginSend( int nDay )
	{
		// Switches screens first, then opens the activity. The second Instance(false) fetches the
		// instance just created so it can select the day.
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
		IGameUI<Activity7DayHuodong>.Instance(true);
		IGameUI<Activity7DayHuodong>.Instance(false).OnButtonDay( nDay );
	}

	void OnOpenNew7Send()
	{
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
		IGameUI<Activity7_2DayHuodong>.Instance(true);
	}

	void OnOpenFirstRecharge()
	{		
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
		IGameUI<ActivityShouchong>.Instance(true);
	}

	/// <summary>
	/// Shows or hides the panel's background renders. Showing rebuilds the models from
	/// m_TuiJianData, so ShowPage must have run first; hiding destroys them.
	/// </summary>
	internal void SetSceneVisible( bool bVisible )
	{
		if( m_uiPanel != null ){
			for( int i = 0; i < m_uiPanel.m_ListBGObject.Count; ++i )
			{
				IRenderInstance r = m_uiPanel.m_ListBGObject[i];
				if( r != null )
				{
					r.SetVisible( bVisible );
				}
			}
		}

		if( bVisible )
		{
			ShowFormation( m_TuiJianData );
		}
		else
		{
			for( int i = 0; i < m_listAllModel.Count; ++i )
			{
				if( m_listAllModel[i] != null )
				{
					m_listAllModel[i].Destroy();
				}
			}
			m_listAllModel.Clear();
		}
	}

	//--------------------------------------------------
	//信息
	//--------------------------------------------------
	UIPanel m_uiPanel = null;

	SceneObject m_curSelPartner = null;
    /// <summary>
    /// Slot-indexed models that GetClickPartner raycasts against. The entries also point into
    /// m_listAllModel.
    /// </summary>
    SceneObject[] m_objPartner = new SceneObject[6];
	/// <summary>
	/// Every model this window created, destroyed on a page change, on hide and on destroy.
	/// </summary>
	List<SceneObject> m_listAllModel = new List<SceneObject>();
	Vector3[] m_vPos = new Vector3[6];
	Vector3 m_vOffSet = Vector3.zero;
	IRenderInstance m_objEffect = null;
	/// <summary>
	/// Role IDs by slot, with 0 marking the player's own model.
	/// </summary>
	List<uint> m_roleId = new List<uint>();
	UIText m_title = null;
	string m_desc = "";
	/// <summary>
	/// A starting value of -1 makes the first ShowPage call always build.
	/// </summary>
	internal int m_curPage = -1;
	/// <summary>
	/// Zero-based chapter index; the config lookup adds 1.
	/// </summary>
	internal int m_markIdx = -1;
	
	List<UIButton> m_btn = new List<UIButton> ();
	UIImage[] m_hadImgs = new UIImage[6];
	UIButton[] m_getWayBtn = new UIButton[6];
	UIButton m_btnPage0 = null;
	UIButton m_btnPage1 = null;
	UIButton m_btnPage2 = null;
	UIText m_text0 = null;
	UIText m_text1 = null;
	UIText m_text2 = null;
	float m_posx_0 = 0f;
	UIText m_descText = null;

	uint m_battleType = 0;
	/// <summary>
	/// Input pause in seconds, counted down in OnUpdate.
	/// </summary>
	internal float m_waitting = 0f;

	StrategyTuijian m_TuiJianData = null;
}
