/*
 * Shows a recommended six-slot formation as 3D partner models on fixed ground positions. Each slot
 * shows an owned mark or, when the player lacks the partner, a button for how to obtain it. ShowUI
 * takes the formation string from a strategy chapter, and ShowFormation parses six ids and reuses
 * cached models. OnUpdate raycasts on press to pick a model and, on release, opens
 * UIPartnerChipInfo2 for the matching slot. It only does so when no chip info or detail panel is
 * open and no wait is pending. Closing returns to UITuijianZrDetail with the same index and page.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class UITuijianYz : IGameUI<UITuijianYz>
{ 
	private UIPanel			m_uiPanel			= null ;
	private SceneObject     m_curSelPartner     = null;
	/// <summary>
	/// Model per slot, used for raycast picking. It is null when the slot's id has no partner
	/// config.
	/// </summary>
	private SceneObject[]  m_objPartner        = new SceneObject[6];
	/// <summary>
	/// Every model created so far. Models are reused by id across formations and destroyed in
	/// OnDestroy.
	/// </summary>
	private List<SceneObject> m_listAllModel   = new List<SceneObject>(); 
	/// <summary>
	/// Ground positions for the six slots: the top row at z about 1.46, the bottom row at z about
	/// -1.7, and columns at x about -2.7, 0 and 2.7.
	/// </summary>
	private Vector3[]      m_vPos              = new Vector3[6]; 
	private Vector3        m_vOffSet           = Vector3.zero;
	private IRenderInstance m_objEffect        = null;
	/// <summary>
	/// Holds one id per slot, read by slot index in OnSelect. ShowFormation clears it and then
	/// appends, so it holds only the ids of the current formation.
	/// </summary>
	private List<uint>      m_roleId          = new List<uint>(); 
	/// <summary>
	/// Stored by ShowUI so OnClickClose can reopen the detail view at the same chapter and page.
	/// </summary>
	internal int            m_curPage         = -1;
	internal int            m_markIdx         = -1;
	/// <summary>
	/// Seconds during which OnUpdate ignores input. SetWaitTime sets it to 0.2.
	/// </summary>
	internal float          m_waitting        = 0f;

	private List<UIButton> m_btn        = new List<UIButton>();
	private UIImage[]       m_hadImgs   = new UIImage[6];
	private UIButton[]      m_getWayBtn = new UIButton[6];
	
	
	/// <summary>
	/// 创建
	/// </summary>
	protected override void OnCreate()
	{
		//创建界面
		m_uiPanel = UIManager.CreatePanel( "ui/uibuzhen_yz.xml" );
		m_uiPanel.SetCallBack("btnclose" , OnClickClose, UIObject.UIObjectType.TypeMax, null);
		
		m_vPos[0] = new Vector3(-2.714f, 0, 1.472f);
		m_vPos[1] = new Vector3(0, 0, 1.464f);
		m_vPos[2] = new Vector3(2.702f, 0, 1.464f);
		m_vPos[3] = new Vector3(-2.69f, 0, -1.704f);
		m_vPos[4] = new Vector3(0, 0, -1.71f);
		m_vPos[5] = new Vector3(2.704f, 0, -1.694f);
		
		for (int i = 0; i < 6; ++i)
		{
			m_hadImgs[i] = m_uiPanel.GetObject("hadimg" + i, UIObject.UIObjectType.Image) as UIImage;
			m_getWayBtn[i] = m_uiPanel.GetObject("getbtn"+i, UIObject.UIObjectType.Button) as UIButton;
			m_btn.Add(m_getWayBtn[i]);
		}
	}
		
	/// <summary>
	/// 销毁
	/// </summary>
	protected override void OnDestroy()
	{
		//删除界面
		m_uiPanel.Destroy();
		
		for (int i = 0; i < m_listAllModel.Count; i++)
		{
			if (m_listAllModel[i] != null)
				m_listAllModel[i].Destroy();
		}
		m_listAllModel.Clear();
		
		if (m_objEffect != null)
		{
			m_objEffect.Destroy();
			m_objEffect = null;
		}
	}
	
 
 	
	/// <summary>
	/// 更新
	/// </summary>
	internal override void OnUpdate()
	{
		// Model picking stops while any chip info panel is open.
		if(IGameUI<UIPartnerChipInfo1>.Instance(false) != null || IGameUI<UIPartnerChipInfo2>.Instance(false) != null
            || IGameUI<UIPartnerChipInfo3>.Instance(false) != null || IGameUI<UIPartnerChipInfo4>.Instance(false) != null)
		{
			return;
		}
        
        if (IGameUI<UITuiJianXq>.Instance(false) != null)
        {
            return;
        }
        
        // Input is also ignored on the frame in which the wait reaches zero.
        if (m_waitting > 0) {
			m_waitting -= GameRoot.m_fTimeSinceLastFrame;
			if (m_waitting <= 0) {
				m_waitting = 0;
			}
			return;
		}
		
		
		bool touch = false;
		// Only pointer 0 is tested against the get-way buttons. Its position is made panel-local
		// by subtracting the panel origin, so a click on a button is not also taken as a model
		// pick.
		if (InputManager.m_InputState[0].m_bClicked) {  
			foreach (UIButton btn in m_btn) {
				float uiX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
				float uiY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
				if (btn.PointInObject(uiX, uiY)) {
					touch = true;
					break;
				}
			}
		}
		if (touch) {
			return;
		}
		// For each pointer state, a release edge finishes a selection and a press edge starts one.
		for (int i = 0; i < InputManager.m_InputState.Length; i++)
		{
			InputManager.InputState state = InputManager.m_InputState[i];
			if (!state.m_bClicked && state.m_bClickedLast)
			{				
				OnMouseUp(state);
			}
			else if (state.m_bClicked && !state.m_bClickedLast)
			{			
				//射线
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(state.m_fPixelX, Screen.height - state.m_fPixelY, 0));
				// A press on empty space sets the selection to null, so the following release does
				// nothing.
				m_curSelPartner = GetClickPartner(ray);
				if (m_curSelPartner != null)
				{					
					OnMouseDown(state);
				}
			}
		}
	}
	
	private SceneObject GetClickPartner(Ray ray)
	{

		RaycastHit hit = new RaycastHit();
		SceneObject select = null;
		float dist = float.MaxValue;
		int index = -1;
		
		// The nearest hit wins. Because the strict comparison keeps the first hit found and the
		// scan runs from slot 5 down to slot 0, the higher slot wins a tie.
		for (int i = m_objPartner.Length - 1; i >= 0 ; i--)
		{
			SceneObject obj = m_objPartner[i];
			if (obj == null || obj.m_Type != ObjectManager.ObjectType.Player) continue;
			
			if (obj.m_ObjectRender.Raycast(ray, ref hit))
			{
				if (hit.distance < dist)
				{
					dist = hit.distance;
					select = obj;
					index = i;
				}
			}
		}
		
		if (dist < float.MaxValue)
		{
			return select;
		}
		return null;
	}
   
	private void OnMouseDown( InputManager.InputState state )
	{
		Vector3 vScreenCoord = Camera.main.WorldToScreenPoint(m_curSelPartner.m_Position);
		m_vOffSet = m_curSelPartner.m_Position - Camera.main.ScreenToWorldPoint(new Vector3(state.m_fPixelX, Screen.height - state.m_fPixelY, vScreenCoord.z));
	} 
      
    private void OnMouseUp( InputManager.InputState state )
    {        
        if (m_curSelPartner != null) 
        {
			// Models are placed from m_vPos in ShowFormation, so the model's position maps back to
			// the first slot within 1.2 units of it.
			int selIdx = GetSelectPos(m_curSelPartner.m_Position);
			if (selIdx != -1)
			{
				OnSelect(selIdx);
			}
        }
        
        if (m_objEffect != null)
        {
            m_objEffect.Destroy();
            m_objEffect = null;
        }
    }
    
	private int GetSelectPos(Vector3 vPos)
	{
		for (int i = 0; i < m_vPos.Length; ++i)
		{
			// Slots are about 2.7 apart across and about 3.2 apart deep, so the 1.2 radii do not
			// overlap.
			if (Vector3.Distance(m_vPos[i], vPos) < 1.2f)
			{
				return i;
			}
		}	
		return -1;
	}
    
    private void OnSelect(int index)
    {
        // While a guide is active, selecting a slot opens nothing.
        if(GuideManager.ExistGuide())
            return;

        if(IGameUI<UIPartnerChipInfo1>.Instance(false) != null || IGameUI<UIPartnerChipInfo2>.Instance(false) != null
            || IGameUI<UIPartnerChipInfo3>.Instance(false) != null || IGameUI<UIPartnerChipInfo4>.Instance(false) != null)
        {
            return;
        }
        
        if (IGameUI<UITuiJianXq>.Instance(false) != null)
        {
            return;
        }

		UIPartnerChipInfo2 info2=IGameUI<UIPartnerChipInfo2>.Instance(true);
		// Indexed by slot, which relies on ShowFormation adding one id for every one of the six
		// slots.
		info2.ShowPartnerInfo(m_roleId[index]);
		// Clearing the selection means a later release without a new press does not reopen the
		// panel.
		m_curSelPartner=null;
	}
	
	internal void ShowUI(int idx, int page)
	{
		m_curPage = page;
		m_markIdx = idx;

		// idx is 0-based but chapter lookup uses idx + 1. Page 0, 1 or 2 picks that chapter
		// entry's m_help string, and any other page leaves the string empty.
		List<StrategyConfig.GonglueChapter> ft = StrategyConfig.GetComTypeChapter((uint)(idx+1));
		string yzFormation = "";
		switch(page)
		{
		case 0:
			yzFormation = ft[0].m_help;
			break;
		case 1:
			yzFormation = ft[1].m_help;
			break;
		case 2:
			yzFormation = ft[2].m_help;
			break;	
		}

		ShowFormation(yzFormation);
	}

	private void ShowFormation(string yzFormation)
	{		 
		// Expects six dash-separated ids. Convert.ToUInt32 throws on any part that is not a
		// number.
		string[] arrPart = yzFormation.Split('-');
		m_roleId.Clear();
		// Every cached model is hidden first, so only the current formation's models show.
		for (int j = 0; j < m_listAllModel.Count; ++j)
		{
			if (m_listAllModel[j] != null)
				m_listAllModel[j].SetVisible(false);
		}
		for (int i = 0; i < 6; ++i)
		{
			uint uId = Convert.ToUInt32(arrPart[i]);
			RolePartner.PartnerItem rp = RolePartner.GetPartner(uId);
			if (rp == null)
			{
				m_hadImgs[i].SetVisible(false);
				// For a partner the player does not own, type -1 hides the get-way button, 0 wires
				// the charge handler and 1 wires the login handler.
				int methodType = TuijianGetWayConfig.GetType(uId);
				if (methodType == -1) {
					m_getWayBtn[i].SetVisible(false);
				} else {
					int index = i;
					m_getWayBtn[index].SetVisible(true);
					if (methodType == 0) {
						m_getWayBtn[index].Load("zr_chongzhizs", "zr_chongzhizs", "zr_chongzhizs");
						m_getWayBtn[index].m_pCallBack = OnOpenChargeSend;
					} else if (methodType == 1) {					
						m_getWayBtn[index].Load("zr_dengluzs", "zr_dengluzs", "zr_dengluzs");
						m_getWayBtn[index].m_pCallBack = OnOpenLoginSend;
					}
				}		
			}
			else
			{
				m_getWayBtn[i].SetVisible(false);
				m_hadImgs[i].SetVisible(true);
			}
			// The id is added for every slot, owned or not, so m_roleId lines up with the slot
			// indices.
			m_roleId.Add(uId);
			Partner.Config p = Partner.GetPartnerItem(uId);
			if (p != null)
			{
				// Models are cached under the object id "BUZHEN_" plus the partner id, the same
				// key GetPartnerModel searches for.
				SceneObject obj = GetPartnerModel(p.m_uID);
				if (obj == null)
				{
					// Euler(Vector3.forward) is a rotation of one degree about the z axis.
					Quaternion m_qRotate = Quaternion.Euler(Vector3.forward);
					string colorName = GameCommon.GetQualityColor(p.m_strName, p.m_uQuality);

					//创建模型
					obj = new SceneObject();
					obj.m_Type = ObjectManager.ObjectType.Player;
					obj.m_ObjectID = "BUZHEN_" + p.m_uID;
					obj.m_strObjectName = colorName;
					obj.m_uQuality = 1;
					obj.Init();
					obj.m_ObjectRender.m_uForceRenderer = p.m_uModelID;
					obj.m_ObjectRender.UpdateRenderInstance();
					obj.SetRotation(m_qRotate);
					obj.SetVisible(true);
					obj.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0.0f, false);

					m_listAllModel.Add(obj);
				}
				obj.SetPosition(m_vPos[i], false);				
				obj.SetVisible(true);
				m_objPartner[i] = obj;
			}
			else
			{ 
				m_objPartner[i] = null;
			}		
		}		
	}
	
	
	/// <summary>
	/// Linear search of the cache by object id. It returns null when the partner has no model yet.
	/// </summary>
	private SceneObject GetPartnerModel(uint uDefineID)
	{
		for (int i = 0; i < m_listAllModel.Count; ++i)
		{
			if (m_listAllModel[i].m_ObjectID == "BUZHEN_" + uDefineID)
			{
				return m_listAllModel[i];
			}
		}
		return null;
	}
	
	private void OnClickClose()
	{
		IGameUI<UITuijianYz>.Close(false);
		// Reopens the detail page using the index and page that ShowUI stored.
		IGameUI<UITuijianZrDetail>.Instance(true).ShowPage(m_markIdx, m_curPage);
	}
	
	internal void SetWaitTime()
	{
		// Blocks input for 0.2 seconds, counted down in OnUpdate.
		m_waitting = 0.2f;
	} 
	
	private void OnOpenChargeSend() {
    }
	
	private void OnOpenLoginSend() {
		// Switches to the seven-day activity panel and selects day 7.
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
		IGameUI<Activity7DayHuodong>.Instance(true);
		IGameUI<Activity7DayHuodong>.Instance(false).OnButtonDay(7);
    }
}
