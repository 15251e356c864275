/*
 * Runs a formation screen that places up to six partner models on fixed ground slots and lets the
 * player drag one model onto another slot. A drop sends a swap request, and the reply handler
 * swaps the two entries in FormationManager.m_PartnerBuZhen and redraws. A second mode lists the
 * formation configs, enabled ones first. It hosts one of three detail pages in a child UI and
 * marks slots without an unlocked position with a lock effect. OnButtonSwitch toggles between the
 * modes, and OnUpdate animates that toggle over half a second by moving the camera and sliding
 * widgets. OnDestroy releases the models, locks and effects that this class creates and caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lifecycle comes from IGameUI: OnCreate builds the panel and scene, OnUpdate runs each frame for
/// dragging and the switch animation, and OnDestroy frees what OnCreate and later calls created.
/// </summary>
internal class UIBuZhen:IGameUI<UIBuZhen>
{
    /// <summary>
    /// Length of the mode-switch animation in seconds. OnUpdate divides elapsed time by it to get
    /// progress, so 0.25 s after the switch the progress is 0.5.
    /// </summary>
    private const float m_fSwitchInterval = 0.5f;

    protected override void OnCreate()
    {
        // Replies with this message id are routed to OnGetBuZhenResult, which reads them as the
        // answer to the swap request sent by OnSelect.
        Network.Register(1810, OnGetBuZhenResult);

        m_uiPanel = UIManager.CreatePanel("ui/uibuzhen.xml");
        m_uiPanel.SetCallBack("btn_close",OnButtonClose);
        m_uiPanel.SetCallBack("btn_switch", OnButtonSwitch);
        m_uiPanel.SetCallBack("btn_help", OnButtonHelp);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain);
        // Each page button passes its PageType. ShowPageInfo ignores a click on the page that is
        // already current.
        m_uiPanel.SetCallBack("btn_attr",()=>{ShowPageInfo(PageType.E_ATTR);});
        m_uiPanel.SetCallBack("btn_levelup",()=>{ShowPageInfo(PageType.E_LEVELUP);});
        m_uiPanel.SetCallBack("btn_special",()=>{ShowPageInfo(PageType.E_SPECIAL);});

        m_listZhenFa = (UIList)m_uiPanel.GetObject("list_zhenfa",UIObject.UIObjectType.List);
        // A click on a row is handled by OnClickZhenFaList, which reads the config id that
        // ShowZhenFaList stored in the row's m_UserData.
        m_listZhenFa.m_pCallBack = OnClickZhenFaList;

        m_btnAttr = (UIButton)m_uiPanel.GetObject("btn_attr",UIObject.UIObjectType.Button);
        m_btnLevelUp = (UIButton)m_uiPanel.GetObject("btn_levelup", UIObject.UIObjectType.Button);
        m_btnSpecial = (UIButton)m_uiPanel.GetObject("btn_special", UIObject.UIObjectType.Button);
        m_btnUp = (UIButton)m_uiPanel.GetObject("btn_list_zf_up", UIObject.UIObjectType.Button);
        m_btnDown = (UIButton)m_uiPanel.GetObject("btn_list_zf_down", UIObject.UIObjectType.Button);
        m_imageTitle = (UIImage)m_uiPanel.GetObject("image_title", UIObject.UIObjectType.Image);
        m_imageZhenFaType = (UIImage)m_uiPanel.GetObject("image_zhenfa_type", UIObject.UIObjectType.Image);
        m_imageBg0 = (UIImage)m_uiPanel.GetObject("zhenfa_bg0", UIObject.UIObjectType.Image);
        m_imageBg1 = (UIImage)m_uiPanel.GetObject("zhenfa_bg1", UIObject.UIObjectType.Image);
        m_imageBg2 = (UIImage)m_uiPanel.GetObject("zhenfa_bg2", UIObject.UIObjectType.Image);
        m_qiLing = (UIButton)m_uiPanel.GetObject("btn_qlcall", UIObject.UIObjectType.Button);
        m_effectBG = (UIObject3D) m_uiPanel.GetObject("effect_bg", UIObject.UIObjectType.Object3D);

        // Stretches the middle background by however much the screen height exceeds 720 and
        // centres it vertically. Example: init height 500 and m_fScreenHeight 800 give fHeight
        // 580; if GetUIScreenHeight() also returns 800, the top is 110 and the bottom is 690.
        float fHeight = m_imageBg1.m_fInitHeight + (UIManager.m_fScreenHeight - 720);
        float fTop = (UIManager.GetUIScreenHeight() - fHeight) / 2f;
        m_imageBg1.m_Rect.m_fTop = fTop;
        m_imageBg1.m_Rect.m_fBottom = fTop + fHeight;
        m_imageBg1.InitPosition();

        // World positions of the six slots, two rows of three at z of about 1.47 and -1.70. Index
        // i here is slot i, while the server numbers slots from 1. Picking, drop detection, lock
        // effects and activation effects all use these positions.
        m_vPos[0] = new Vector3(-2.714f, 0f, 1.472f);
        m_vPos[1] = new Vector3(0, 0f, 1.464f);
        m_vPos[2] = new Vector3(2.702f, 0f, 1.464f);
        m_vPos[3] = new Vector3(-2.690f, 0f, -1.704f);
        m_vPos[4] = new Vector3(0f, 0f, -1.710f);
        m_vPos[5] = new Vector3(2.704f, 0f, -1.694f);

        // Models are placed before ShowZhenFa runs, and ShowZhenFa then picks the starting mode
        // from the module state and open check 77.
        ShowFormation();
        ShowZhenFa(ModuleManager.GetModuleState(EModule.ZhenFa)&&OpenLimit.GetOpen(77));

        m_qiLing.m_pCallBack = OnQiLingClick;
        // The click callback is assigned either way; the button is only hidden when open check 79
        // fails.
        if (!OpenLimit.GetOpen(79))
        {
            m_qiLing.SetVisible(false);
        }
    }

    protected override void OnDestroy()
    {
        // Models in m_listAllModel are owned by this UI. m_objPartner only holds references to the
        // same objects, so it needs no separate cleanup.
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
        // The fixed count of 6 matches the sizes of m_listLock and m_listActiveEffect.
        for (int i = 0; i < 6; i++)
        {
            if (m_listLock[i] != null)
            {
                m_listLock[i].Destroy();
                m_listLock[i] = null;
            }
            if (m_listActiveEffect[i] != null)
            {
                m_listActiveEffect[i].Destroy();
                m_listActiveEffect[i] = null;
            }
        }
    }

    /// <summary>
    /// Drives dragging from each input state by comparing this frame's press with last frame's.
    /// Held on both frames means move, released means drop, and newly pressed means pick a model.
    /// Input is skipped on the special page, where SetModelVisible hides the models. When no input
    /// was handled, ShowFormation snaps every model back to its slot, which is what returns a
    /// dropped or cancelled model to place.
    /// </summary>
    internal override void OnUpdate()
    {
        bool bInput = false;
        if (m_curPageType != PageType.E_SPECIAL)
        {
            for (int i = 0; i < InputManager.m_InputState.Length; i++)
            {
                InputManager.InputState state = InputManager.m_InputState[i];
                // Held on both frames: the drag continues.
                if (state.m_bClicked && state.m_bClickedLast)
                {
                    bInput = true;
                    OnMove(state);
                }
                else if (!state.m_bClicked && state.m_bClickedLast)
                {
                    bInput = true;
                    OnMouseUp(state);
                }
                else if (state.m_bClicked && !state.m_bClickedLast)
                {
                    // The pointer Y is flipped by Screen.height before building the ray, so this
                    // input's Y grows downward while Unity's screen Y grows upward.
                    Ray ray = Camera.main.ScreenPointToRay(new Vector3(state.m_fPixelX, Screen.height - state.m_fPixelY, 0));
                    // Overwritten on every new press and null when nothing is hit, so a press on
                    // empty ground ends the earlier selection and OnMove then does nothing.
                    m_curSelPartner = GetClickPartner(ray);
                    if (m_curSelPartner != null)
                    {
                        bInput = true;
                        OnMouseDown(state);
                    }
                }
            }
        }
        
        // Skipping this while dragging is what keeps the dragged model under the pointer instead
        // of back on its slot.
        if (!bInput)
        {
            ShowFormation();
        }

        // fT is the hidden fraction of the mode-switch animation. Entering config mode runs fT
        // from 1 to 0, moving the camera from m_vCameraPos1 to m_vCameraPos2. Leaving runs it from
        // 0 to 1 and moves the camera back. Example: 0.125 s after entering, progress is 0.25, so
        // fT is 0.75 and the camera sits three quarters of the way toward m_vCameraPos1.
        if (m_bSwitchAnim)
        {
            float fT = 0f;
            if (m_bShowZhenFa)
                fT = 1f - (GameRoot.m_fTimeSinceGameStart - m_fSwitchAnimTime) / m_fSwitchInterval;
            else
                fT = (GameRoot.m_fTimeSinceGameStart - m_fSwitchAnimTime) / m_fSwitchInterval;
            // Clamping keeps frames after the interval from overshooting past fully shown or fully
            // hidden.
            fT = Mathf.Clamp01(fT);
            Vector3 vPos = Vector3.Lerp(m_vCameraPos2, m_vCameraPos1, fT);
            CameraManager.SetPosition(vPos, Quaternion.Euler(22, 208, 1), 30);

            // Widgets are matched by name and shifted from their initial positions in proportion
            // to fT. Example: at fT 0.75 the backgrounds move 600 units in Y and the list moves
            // 150 units in X.
            for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (obj.m_strName == "zhenfa_bg0" || obj.m_strName == "zhenfa_bg1" || obj.m_strName == "image_zhenfa_type" || obj.m_strName == "image_title" || obj.m_strName == "btn_help")
                {
                    float fOffset = 800f * fT;
                    obj.SetPosition(obj.m_fInitX, obj.m_fInitY - fOffset);
                }
                if (obj.m_strName == "zhenfa_bg2")
                {
                    float fOffset = 400f * fT;
                    obj.SetPosition(obj.m_fInitX, obj.m_fInitY + fOffset);
                }
                if (obj.m_strName == "btn_switch")
                {
                    float fOffsetX = 120f * fT;
                    float fOffsetY = 200f * fT;
                    obj.SetPosition(obj.m_fInitX + fOffsetX,obj.m_fInitY + fOffsetY);
                }
                if (obj.m_strName == "btn_qlcall")
                {
                    float fOffsetX = 120f * fT;
                    float fOffsetY = 200f * fT;
                    obj.SetPosition(obj.m_fInitX + fOffsetX, obj.m_fInitY + fOffsetY);
                }
                if (obj.m_strName == "image_list_zf_bg" || obj.m_strName == "list_zhenfa" || obj.m_strName == "btn_list_zf_up" || obj.m_strName == "btn_list_zf_down")
                {
                    float fOffset = 200f * fT;
                    obj.SetPosition(obj.m_fInitX - fOffset,obj.m_fInitY);
                    if (obj.m_eType == UIObject.UIObjectType.List)
                    {
                        UIList list = (UIList) obj;
                        list.AdjustSize();
                    }
                }
                if (obj.m_strName == "btn_attr" || obj.m_strName == "txt_attr" || obj.m_strName == "btn_levelup" || obj.m_strName == "txt_levelup" || obj.m_strName == "btn_special" || obj.m_strName == "txt_special" || obj.m_strName == "img_level_up_red")
                {
                    float fOffset = 200f * fT;
                    obj.SetPosition(obj.m_fInitX + fOffset, obj.m_fInitY);
                }
                // The first open page UI, checked in the order Attr, LevelUp, Special, gets the
                // same fT so its panel slides with these widgets.
                if (IGameUI<UIZhenFaAttr>.Instance(false) != null)
                {
                    IGameUI<UIZhenFaAttr>.Instance(false).SetPanelPos(fT);
                }
                else if(IGameUI<UIZhenFaLevelUp>.Instance(false) != null)
                {
                    IGameUI<UIZhenFaLevelUp>.Instance(false).SetPanelPos(fT);
                }
                else if(IGameUI<UIZhenFaSpecial>.Instance(false) != null)
                {
                    IGameUI<UIZhenFaSpecial>.Instance(false).SetPanelPos(fT);
                }
            }
            // After the interval the animation stops. The lock effects that OnButtonSwitch hid are
            // only shown again when the switch went into config mode, once the slide has finished.
            if (GameRoot.m_fTimeSinceGameStart>m_fSwitchAnimTime+m_fSwitchInterval)
            {
                m_bSwitchAnim = false;
                if (m_bShowZhenFa)
                {
                    for(int i=0;i<6;i++)
                    {
                        if (m_listLock[i] != null)
                        {
                            m_listLock[i].SetVisible(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Casts the ray against the model of every non-null Player slot, scanning from the last slot
    /// down. It keeps the nearest hit, and because of the strict comparison a tie keeps the higher
    /// slot index. m_nSelPos is only updated when a model is returned.
    /// </summary>
    private SceneObject GetClickPartner(Ray ray)
    {
        RaycastHit hit = new RaycastHit();
        SceneObject objSelPartner = null;
        // Staying at float.MaxValue means no model was hit.
        float fMinDis = float.MaxValue;
        int nSelPos = -1;
        for (int i = m_objPartner.Length - 1; i >= 0; i--)
        {
            SceneObject obj = m_objPartner[i];
            if (obj != null && obj.m_Type == ObjectManager.ObjectType.Player && obj.m_ObjectRender.Raycast(ray, ref hit)
                && hit.distance < fMinDis)
            {
                fMinDis = hit.distance;
                objSelPartner = obj;
                nSelPos = i;
            }
        }
        // While the named guide is current only slot index 2 can be picked. With no hit, nSelPos
        // is -1, so this also returns null.
        if (GuideManager.IsCurrentGuide("newshangzhen08") && nSelPos!=2)
        {
            return null;
        }
        if (fMinDis < float.MaxValue)
        {
            m_nSelPos = nSelPos;
            return objSelPartner;
        }
        return null;
    }

    /// <summary>
    /// Moves the picked model to the point under the pointer. It unprojects the pointer at the
    /// model's own screen depth, adds the grab offset from OnMouseDown so the model does not jump,
    /// then flattens Y onto the ground.
    /// </summary>
    private void OnMove(InputManager.InputState state)
    {
        if (m_curSelPartner != null)
        {
            Vector3 vPos = Camera.main.WorldToScreenPoint(m_curSelPartner.m_Position);
            Vector3 vWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(state.m_fPixelX, Screen.height - state.m_fPixelY, vPos.z))+m_vOffSet;
            vWorldPos.y = 0;
            // While any guide panel is open, dragging is blocked, except during the named guide.
            // There X is pinned to the model's current X, so the model only slides along Z.
            if (GuideManager.m_uiPanel != null)
            {
                if(GuideManager.IsCurrentGuide("newshangzhen08"))
                    vWorldPos.x = m_curSelPartner.m_Position.x; 
                else
                    return;
            }
            m_curSelPartner.SetPosition(vWorldPos);
            ShowSelectEffect(vWorldPos);
        }
    }

    /// <summary>
    /// Stores the model position minus the pointer's world point at the model's depth, which OnMove
    /// adds back each frame. Example: model at (0,0,1.464) and pointer at (0.3,0,1.2) give an
    /// offset of (-0.3,0,0.264).
    /// </summary>
    private void OnMouseDown(InputManager.InputState state)
    {
        Vector3 vPos = Camera.main.WorldToScreenPoint(m_curSelPartner.m_Position);
        m_vOffSet = m_curSelPartner.m_Position - Camera.main.ScreenToWorldPoint(new Vector3(state.m_fPixelX,Screen.height-state.m_fPixelY,vPos.z));
    }

    /// <summary>
    /// A drop within range of a different slot sends a swap request through OnSelect; otherwise the
    /// model returns to its own slot at once. Even after a request, the next idle frame's
    /// ShowFormation keeps the model on its recorded slot until the reply swaps the data. The
    /// highlight effect is removed on every release.
    /// </summary>
    private void OnMouseUp(InputManager.InputState state)
    {
        // m_nSelPos is -1 once a request has been sent or a reply handled, which stops a later
        // release from acting on a stale pick.
        if (m_curSelPartner != null && m_nSelPos != -1 && m_nSelPos < 6)
        {
            int nCurPos = GetSelectPos(m_curSelPartner.m_Position);
            if (m_nSelPos != nCurPos && nCurPos != -1)
                OnSelect(nCurPos);
            else
                m_curSelPartner.SetPosition(m_vPos[m_nSelPos]);
        }
        if (m_objEffect != null)
        {
            m_objEffect.Destroy();
            m_objEffect = null;
        }
    }

    /// <summary>
    /// Returns the first slot whose centre lies within 1.2 units, or -1. Slots are at least about
    /// 2.7 apart, so at most one can match. Example: (2.2,0,1.4) is about 0.5 from slot 2, so the
    /// result is 2.
    /// </summary>
    private int GetSelectPos(Vector3 vPos)
    {
        for (int i = 0; i < m_vPos.Length; i++)
        {
            if (Vector3.Distance(m_vPos[i], vPos) < 1.2f)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Uses the same 1.2 radius as GetSelectPos, so the highlight shows exactly where a drop would
    /// land. The effect is created once and moved. Away from every slot it stays at its last spot
    /// until OnMouseUp destroys it.
    /// </summary>
    private void ShowSelectEffect(Vector3 vPos)
    {
        for (int i = 0; i < m_vPos.Length; i++)
        {
            if (Vector3.Distance(m_vPos[i], vPos) < 1.2f)
            {
                if (m_objEffect == null)
                    m_objEffect = ResourceManager.CreateInstance("prefab/effect/scenes/effect_common_xuanzhong.prefab.fab", ResourceManager.EParentType.Effect, false, false, true);
                // The highlight is lifted 0.07 above the slot's ground height.
                m_objEffect.SetPosition(m_vPos[i] + new Vector3(0, 0.07f, 0));
                return;
            }
        }
    }
    /// <summary>
    /// With a close callback set, the panel closes through Close(true). Otherwise, pending
    /// skip-back data is first returned to with skipBackExcludeMain, then the panel closes.
    /// </summary>
    private void OnButtonClose()
    {
        RoleDuplicate.duplicateTmpBool = 0;
        if (m_pCloseCallback != null)
        {
            Close(true);
        }
        else
        { 
            if (GameUIManager.m_kipUiData.Count > 0)
            {
                GameUIManager.skipBackExcludeMain();
            }
            Close();
        }
    }

    /// <summary>
    /// Only flips the mode flag and starts the timer; OnUpdate reads m_bShowZhenFa to choose the
    /// direction of the slide. The lock effects are hidden at once when leaving config mode, and
    /// are shown again only at the end of an entering animation.
    /// </summary>
    private void OnButtonSwitch()
    {
        m_bShowZhenFa = !m_bShowZhenFa;
        m_fSwitchAnimTime = GameRoot.m_fTimeSinceGameStart;
        m_bSwitchAnim = true;
        if (m_bShowZhenFa==false)
        {
            for (int i = 0; i < 6; i++)
            {
                if (m_listLock[i] != null)
                {
                    m_listLock[i].SetVisible(false);
                }
            }
        }
    }

    private void OnButtonHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.ZHEN_FA);
    }

    /// <summary>
    /// Clears every open UI, shows the main one, and resets the partner config's selected index to
    /// -1.
    /// </summary>
    private void OnButtonBackMain()
    {
        GameUIManager.Clear();
        GameUIManager.ShowMainUI();

        UIPartnerConfig.m_uCurSelPartnerIndex=-1;
    }

    /// <summary>
    /// Server slot numbers are 1-based. Example: dragging from index 1 to index 4 sends curpos 2
    /// and targetpos 5. m_nSelPos is cleared so the same pick cannot send twice.
    /// </summary>
    private void OnSelect(int index)
    {
        if (m_nSelPos != index)
        {
            Network.Send(new CS_FormationAskBuzhen() {curpos = (byte) (m_nSelPos + 1),targetpos = (byte) (index + 1)});
            m_nSelPos = -1;
        }
    }
    
    /// <summary>
    /// isok 0 is the success branch. The two 1-based positions echoed in the reply swap their
    /// entries in m_PartnerBuZhen, then the scene is redrawn. Example: curpos 2 and targetpos 5
    /// swap entries [1] and [4]. m_nSelPos is cleared on both outcomes.
    /// </summary>
    private void OnGetBuZhenResult(GaldevioPacket p)
    {
        SC_FormationAskBuzhenRet msg = new SC_FormationAskBuzhenRet(p);
        if (msg.isok == 0)
        {
            uint a = FormationManager.m_PartnerBuZhen[msg.curpos - 1];
            uint b = FormationManager.m_PartnerBuZhen[msg.targetpos - 1];
            FormationManager.m_PartnerBuZhen[msg.curpos - 1] = b;
            FormationManager.m_PartnerBuZhen[msg.targetpos - 1] = a;
            ShowFormation();
            TipsManage.ShowTips(StringManager.GetString("BUZHEN_SUCCESED"), 2);
            AudioManager.Play("audio/anchu_anjian.wav.audio");
            // A successful swap during the named guide completes that guide step and starts the
            // next guide list.
            if (GuideManager.IsCurrentGuide("newshangzhen08"))
            {
                GuideManager.CompleteGuide(9);
                GuideManager.StartGuideList(8, false);
            }
        }       
        else
        {
            TipsManage.ShowTips(StringManager.GetString("BUZHEN_FAILED"), 2);    
        }
        m_nSelPos = -1;
    }

    /// <summary>
    /// For slot i, m_PartnerBuZhen[i] holds a 1-based formation position, and GetFormationPosData
    /// takes it 0-based. The partner uuid at that position picks a cached model or builds a new
    /// one, which is then placed on the slot. Slots past the list's count, or whose position data
    /// is null, get null in m_objPartner, which also removes them from picking. This runs every
    /// idle frame, so it mostly costs lookups.
    /// </summary>
    private void ShowFormation()
    { 
        for (int i = 0; i < 6; i++)
        {
            if (i < FormationManager.m_PartnerBuZhen.Count)
            {
                FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData((int) FormationManager.m_PartnerBuZhen[i] - 1);
                if (data != null)
                {
                    string strUUID = data.GetPosData(FormationManager.FormationPosType.partner);
                    RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(strUUID);
                    if (item != null)
                    {
                        // Looking up by uuid keeps one model per partner however often this runs.
                        SceneObject obj = GetPartnerModel(strUUID);
                        if (obj == null)
                        {
                            Quaternion rotate = Quaternion.Euler(Vector3.forward) ;
                            string strQualityColor = GameCommon.GetQualityColor(item.GetName(), item.m_Config.m_uQuality);

                            obj = new SceneObject();
                            obj.m_Type = ObjectManager.ObjectType.Player;
                            obj.m_ObjectID = strUUID;
                            // The displayed name is the partner name wrapped by GetQualityColor
                            // using the partner's quality.
                            obj.m_strObjectName = strQualityColor;
                            obj.m_uQuality = 1;
                            obj.Init();
                            // Effect level and forced model id are set before
                            // UpdateRenderInstance, which runs right after them.
                            obj.m_ObjectRender.m_nEffectLevel = Partner.GetChengHaoEffectLevel(item.tplevel,item.m_Config.m_uID);
                            obj.m_ObjectRender.m_uForceRenderer = item.m_Config.m_uModelID;
                            obj.m_ObjectRender.UpdateRenderInstance();
                            obj.SetRotation(rotate);
                            obj.SetVisible(true);
                            obj.m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0f, false);
                            m_listAllModel.Add(obj);
                        }
                        obj.SetPosition(m_vPos[i]);
                        m_objPartner[i] = obj;
                    }
                }
                else
                {
                    m_objPartner[i] = null;
                }
            }
            else
            {
                m_objPartner[i] = null;
            }
        }
    }

    /// <summary>
    /// Linear search by m_ObjectID over every model created so far by this UI.
    /// </summary>
    private SceneObject GetPartnerModel(string strUUID)
    {
        for (int i = 0; i < m_listAllModel.Count; i++)
        {
            if (m_listAllModel[i].m_ObjectID == strUUID)
            {
                return m_listAllModel[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the starting mode without animation. Config mode moves the camera far, fills the list
    /// and selects the current config. Formation-only mode moves the camera near and hides every
    /// config widget and lock effect. It also closes the three page UIs and shifts the QiLing
    /// button by (220,200), the same offset SetModelVisible uses when models are hidden.
    /// </summary>
    private void ShowZhenFa(bool bShow)
    {
        m_bShowZhenFa = bShow;
        if (m_bShowZhenFa)
        {
            // Both modes share this camera rotation and third argument; only the position differs.
            CameraManager.SetPosition(m_vCameraPos2, Quaternion.Euler(22, 208, 1), 30);
            ShowZhenFaList();
            SelectZhenFa(m_uCurShowZhenFa);
        }
        else
        {
            CameraManager.SetPosition(m_vCameraPos1, Quaternion.Euler(22, 208, 1), 30);
           
            m_uiPanel.SetObjectVisible("image_list_zf_bg", false);
            m_uiPanel.SetObjectVisible("list_zhenfa", false);
            m_uiPanel.SetObjectVisible("btn_list_zf_up", false);
            m_uiPanel.SetObjectVisible("btn_list_zf_down", false);
            m_uiPanel.SetObjectVisible("btn_attr", false);
            m_uiPanel.SetObjectVisible("txt_attr", false);
            m_uiPanel.SetObjectVisible("btn_levelup", false);
            m_uiPanel.SetObjectVisible("txt_levelup", false);
            m_uiPanel.SetObjectVisible("img_level_up_red", false);
            m_uiPanel.SetObjectVisible("btn_special", false);
            m_uiPanel.SetObjectVisible("txt_special", false);
            m_uiPanel.SetObjectVisible("btn_switch", false);
            m_uiPanel.SetObjectVisible("zhenfa_bg0", false);
            m_uiPanel.SetObjectVisible("zhenfa_bg1", false);
            m_uiPanel.SetObjectVisible("zhenfa_bg2", false);
            m_uiPanel.SetObjectVisible("image_zhenfa_type", false);
            m_uiPanel.SetObjectVisible("image_title", false);
            m_uiPanel.SetObjectVisible("btn_help", false);
            
            for (int i = 0; i < 6; i++)
            {
                if (m_listLock[i] != null)
                {
                    m_listLock[i].SetVisible(false);
                }
            }

            IGameUI<UIZhenFaAttr>.Close(false);
            IGameUI<UIZhenFaLevelUp>.Close(false);
            IGameUI<UIZhenFaSpecial>.Close(false);

            float fOffsetX = 220.0f;
            float fOffsetY = 200f ;
            m_qiLing.SetPosition(m_qiLing.m_fInitX + fOffsetX, m_qiLing.m_fInitY + fOffsetY);
        }
    }

    /// <summary>
    /// Splits every configured id into enabled (GetEnableZhenFa non-null) and not enabled. Each
    /// group is sorted by m_uColor ascending, with the enabled group first. Example: enabled
    /// colours [3,1] and a disabled colour [2] give the order 1, 3, 2. The list is cleared and
    /// rebuilt from scratch.
    /// </summary>
    private void ShowZhenFaList()
    {
        List<ZhenFaConfig.ZhenFaBase> listZhenFaEnable = new List<ZhenFaConfig.ZhenFaBase>();
        List<ZhenFaConfig.ZhenFaBase> listZhenFaUnEnable = new List<ZhenFaConfig.ZhenFaBase>();
        
        foreach (uint uZhenFaID in ZhenFaConfig.m_listZhenFaBase.Keys)
        {
            if (ZhenFaManager.GetEnableZhenFa(uZhenFaID) != null)
            {
                listZhenFaEnable.Add((ZhenFaConfig.ZhenFaBase) ZhenFaConfig.m_listZhenFaBase[uZhenFaID]);
            }
            else
            {
                listZhenFaUnEnable.Add((ZhenFaConfig.ZhenFaBase) ZhenFaConfig.m_listZhenFaBase[uZhenFaID]);
            }
        }
        // List.Sort is not stable, so configs with equal m_uColor have no fixed order within their
        // group.
        listZhenFaEnable.Sort((a, b) => { return a.m_uColor.CompareTo(b.m_uColor); });
        listZhenFaUnEnable.Sort((a, b) => { return a.m_uColor.CompareTo(b.m_uColor); });
        listZhenFaEnable.AddRange(listZhenFaUnEnable);
        
        // m_uCurShowZhenFa starts as the in-use id from the field initializer. When that is 0, the
        // first listed entry becomes the current one.
        if (m_uCurShowZhenFa == 0)
        {
            if(listZhenFaEnable.Count>0)
                m_uCurShowZhenFa = listZhenFaEnable[0].m_uDefineID;
        }
        m_listZhenFa.Clear();
     
        for (int i = 0; i < listZhenFaEnable.Count; i++)
        {
            if (listZhenFaEnable[i] != null)
            {
                UIList.Element element = m_listZhenFa.AddLine();
                UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_zhenfa", UIObject.UIObjectType.Icon);
                UIImage bg = (UIImage)element.m_Collection.GetObject("image_bg", UIObject.UIObjectType.Image);
                UIImage quality = (UIImage)element.m_Collection.GetObject("img_quality", UIObject.UIObjectType.Image);
                UIText level = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
                UIText name = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                icon.Load(listZhenFaEnable[i].m_strIcon);
                quality.Load("zhenrong_headkuang" + listZhenFaEnable[i].m_uColor,false);
                ZhenFaInfo enableInfo = ZhenFaManager.GetEnableZhenFa(listZhenFaEnable[i].m_uDefineID);
                // Activation is only checked for locked entries and level-up only for enabled
                // ones. The red dot shows when either check passes.
                bool bCanActive = enableInfo == null ? ZhenFaManager.CheckZhenFaCanActive(listZhenFaEnable[i].m_uDefineID) : false;
                bool bCanLevelUp = enableInfo != null ? ZhenFaManager.CheckZhenFaCanLevelUp(enableInfo) : false;
                if (enableInfo != null)
                {
                    level.SetText("Lv." + enableInfo.zflevel);
                    name.SetText(GameCommon.GetQualityColor(listZhenFaEnable[i].m_strName,listZhenFaEnable[i].m_uColor));
                    // Enabled rows hide img_lock; locked rows leave it as the layout sets it,
                    // while UpdateZhenFaList sets it explicitly.
                    element.m_Collection.SetObjectVisible("img_lock", false);
                    bg.Load("zhenfa_kuang0",false);
                }
                else
                {
                    element.m_Collection.SetObjectVisible("icon_zhenfa", false);
                    element.m_Collection.SetObjectVisible("img_quality", false);
                    element.m_Collection.SetObjectVisible("lv_bg", false);
                    bg.Load("zhenfa_kuang1", false);
                    if (bCanActive)
                        level.SetText(StringManager.GetString("CAN_ACTIVE"));
                    else
                        level.SetText(StringManager.GetString("UNACTIVED"));
                }
                element.m_Collection.SetObjectVisible("use_state", listZhenFaEnable[i].m_uDefineID == ZhenFaManager.m_uUseZhenFaID);
                element.m_Collection.SetObjectVisible("image_select", listZhenFaEnable[i].m_uDefineID == m_uCurShowZhenFa);
                element.m_Collection.SetObjectVisible("img_red", bCanActive?true:bCanLevelUp);
                // The id is stored boxed as uint. OnClickZhenFaList, UpdateZhenFaList and
                // SelectZhenFa unbox it with (uint), so it must stay a uint.
                element.m_UserData = listZhenFaEnable[i].m_uDefineID;
            }
        }
        m_listZhenFa.AdjustSize();
    }

    /// <summary>
    /// Refreshes the existing rows in place without rebuilding or reordering them, so a config
    /// enabled since ShowZhenFaList keeps its old row position. Both branches set every visibility
    /// explicitly because a row can change from locked to enabled.
    /// </summary>
    internal void UpdateZhenFaList()
    {
        for (int i = 0; i < m_listZhenFa.m_ListElement.Count; i++)
        {
            UIList.Element element = m_listZhenFa.m_ListElement[i];
            uint uID = (uint)element.m_UserData;
            ZhenFaInfo enableInfo = ZhenFaManager.GetEnableZhenFa(uID);
            bool bCanActive = enableInfo == null ? ZhenFaManager.CheckZhenFaCanActive(uID) : false;
            bool bCanLevelUp = enableInfo != null ? ZhenFaManager.CheckZhenFaCanLevelUp(enableInfo) : false;
            element.m_Collection.SetObjectVisible("use_state", uID == ZhenFaManager.m_uUseZhenFaID);
            element.m_Collection.SetObjectVisible("image_select", uID == m_uCurShowZhenFa);
            element.m_Collection.SetObjectVisible("img_red", bCanActive ? true : bCanLevelUp);
            UIText name = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            UIText level = (UIText)element.m_Collection.GetObject("txt_level", UIObject.UIObjectType.Text);
            UIImage bg = (UIImage)element.m_Collection.GetObject("image_bg", UIObject.UIObjectType.Image);
            if (enableInfo != null)
            {
                level.SetText("Lv." + enableInfo.zflevel);
                element.m_Collection.SetObjectVisible("img_lock", false);
                element.m_Collection.SetObjectVisible("icon_zhenfa", true);
                element.m_Collection.SetObjectVisible("img_quality", true);
                element.m_Collection.SetObjectVisible("lv_bg", true);
                bg.Load("zhenfa_kuang0", false);

                // The name comes from the config found through enableInfo.zfid. A missing config
                // gives empty text.
                ZhenFaConfig.ZhenFaBase baseInfo = ZhenFaConfig.GetZhenFa(enableInfo.zfid);
                if(baseInfo != null)
                    name.SetText(GameCommon.GetQualityColor(baseInfo.m_strName, baseInfo.m_uColor)); 
                else
                    name.SetText("");
            }
            else
            {
                element.m_Collection.SetObjectVisible("img_lock", true);
                element.m_Collection.SetObjectVisible("icon_zhenfa", false);
                element.m_Collection.SetObjectVisible("img_quality", false);
                element.m_Collection.SetObjectVisible("lv_bg", false);
                bg.Load("zhenfa_kuang1", false);
                if (bCanActive)
                    level.SetText(StringManager.GetString("CAN_ACTIVE"));
                else
                    level.SetText(StringManager.GetString("UNACTIVED"));
            }
        }
    }

    private void OnClickZhenFaList()
    {
        uint uID = (uint) m_listZhenFa.m_pSelectElement.m_UserData;
        SelectZhenFa(uID);
    }

    /// <summary>
    /// Moves the highlight to the row with this id, stores it as current, then refreshes the detail
    /// page and title. It is internal so other UIs can switch the selection.
    /// </summary>
    internal void SelectZhenFa(uint uID)
    {
        for (int i = 0; i < m_listZhenFa.m_ListElement.Count; i++)
        {
            uint id = (uint) m_listZhenFa.m_ListElement[i].m_UserData;
            m_listZhenFa.m_ListElement[i].m_Collection.SetObjectVisible("image_select", id == uID);

        }
        m_uCurShowZhenFa = uID;
        UpdatePageInfo();
        UpdateZhenFaTitle();
    }

    /// <summary>
    /// Only ids 1 to 4 have a title image here; any other id leaves the previous title loaded. The
    /// type image comes from the config's m_uType, which covers types 1 to 3.
    /// </summary>
    private void UpdateZhenFaTitle()
    {
        switch (m_uCurShowZhenFa)
        {
            case 1:
                    m_imageTitle.Load("zhenfa0",false);
                break;
            case 2:
                    m_imageTitle.Load("zhenfa1", false);
                break;
            case 3:
                    m_imageTitle.Load("zhenfa3", false);
                break;
            case 4:
                    m_imageTitle.Load("zhenfa2", false);
                break;
        }
        string strType = "";
        ZhenFaConfig.ZhenFaBase z = ZhenFaConfig.GetZhenFa(m_uCurShowZhenFa);
        if (z != null)
        {
            if (z.m_uType == 1)
                strType = "zhenfa_type1";
            else if (z.m_uType == 2)
                strType = "zhenfa_type2";
            else if (z.m_uType == 3)
                strType = "zhenfa_type3";
        }
        m_imageZhenFaType.Load(strType,false);
    }

    /// <summary>
    /// Works only while the module is on, open check 77 passes and the page actually changes. Pages
    /// other than Attr need the current config to be enabled, or a tip is shown instead. All three
    /// page UIs are closed before switching so that only one is open.
    /// </summary>
    internal void ShowPageInfo(PageType type)
    {
        if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77) && m_curPageType != type)
        {
            if (type != PageType.E_ATTR && ZhenFaManager.GetEnableZhenFa(m_uCurShowZhenFa) == null)
            {
                TipsManage.ShowTips(StringManager.GetString("ZHENFA_UN_ENABLE"),2); 
                return;
            }
            IGameUI<UIZhenFaAttr>.Close(false);
            IGameUI<UIZhenFaLevelUp>.Close(false);
            IGameUI<UIZhenFaSpecial>.Close(false);
            m_curPageType = type;
            UpdatePageInfo();
        }
    }

    /// <summary>
    /// Models are hidden on the special page. For an enabled current config, the button of the
    /// active page gets state 2 and the others 0. Lock effects come from the unlocked positions of
    /// the lowest condition, and are only updated while models are shown. A config that is not
    /// enabled forces the Attr page: every page is closed, then the Attr branch below reopens it.
    /// An id of 0 puts all three buttons in state 2 and locks every slot.
    /// </summary>
    internal void UpdatePageInfo()
    {
        SetModelVisible(m_curPageType != PageType.E_SPECIAL);
        if (m_uCurShowZhenFa != 0)
        {
            ZhenFaInfo info = ZhenFaManager.GetEnableZhenFa(m_uCurShowZhenFa);
            if (info != null)
            {
                m_btnAttr.SetState(m_curPageType == PageType.E_ATTR ? 2 : 0);
                m_btnLevelUp.SetState(m_curPageType == PageType.E_LEVELUP ? 2 : 0);
                m_btnSpecial.SetState(m_curPageType == PageType.E_SPECIAL ? 2 : 0);
                m_uiPanel.SetObjectVisible("img_level_up_red", ZhenFaManager.CheckZhenFaCanLevelUp(info));
                ZhenFaConfig.ZhenFaSpecial specialInfo = ZhenFaManager.GetConditionSpecial(m_uCurShowZhenFa, ZhenFaManager.GetLowestCondition(), true);
                if (specialInfo != null && m_bShowModel)
                {
                    List<int> listPos = new List<int>();
                    for (int i = 0; i < specialInfo.m_strPos.Length; i++)
                    {
                        // Entries are 1-based slot numbers as text, and int.Parse throws on any
                        // that are not numeric. Example: ["1","3"] unlocks slot indexes 0 and 2
                        // and locks the other four.
                        listPos.Add(int.Parse(specialInfo.m_strPos[i]));
                    }
                    UpdateEnablePos(listPos);
                }
                else if (m_bShowModel)
                {
                    UpdateEnablePos(null);
                }
            }
            else
            {
                m_curPageType = PageType.E_ATTR;
                m_btnAttr.SetState(2);
                m_btnLevelUp.SetState(0);
                m_btnSpecial.SetState(0);
                m_uiPanel.SetObjectVisible("img_level_up_red", false);
                UpdateEnablePos(null);
                IGameUI<UIZhenFaAttr>.Close(false);
                IGameUI<UIZhenFaLevelUp>.Close(false);
                IGameUI<UIZhenFaSpecial>.Close(false);
            }
            if (m_curPageType == PageType.E_SPECIAL)
            {
                // The background effect is loaded once while on the special page and destroyed on
                // the other pages.
                if (m_effectBG.m_RenderInstance == null) m_effectBG.LoadUIEffect(129u, 0f);
            }
            else
            {
                m_effectBG.Destroy();
            }
            if (m_curPageType == PageType.E_ATTR)
            {
                // Instance() creates the page UI if needed; Instance(false) then only fetches it.
                IGameUI<UIZhenFaAttr>.Instance().SetParentPanel(m_uiPanel);
                IGameUI<UIZhenFaAttr>.Instance(false).ShowZhenFa(m_uCurShowZhenFa);
            }
            else if (m_curPageType == PageType.E_LEVELUP)
            {
                IGameUI<UIZhenFaLevelUp>.Instance().SetParentPanel(m_uiPanel);
                IGameUI<UIZhenFaLevelUp>.Instance(false).ShowZhenFa(m_uCurShowZhenFa);
            }
            else if (m_curPageType == PageType.E_SPECIAL)
            {
                IGameUI<UIZhenFaSpecial>.Instance().SetParentPanel(m_uiPanel);
                IGameUI<UIZhenFaSpecial>.Instance(false).ShowZhenFa(m_uCurShowZhenFa);
            }
        }
        else
        {
            m_btnAttr.SetState(2);
            m_btnLevelUp.SetState(2);
            m_btnSpecial.SetState(2);
            UpdateEnablePos(null);
        }
    }

    /// <summary>
    /// Slots whose 1-based number is in listPos lose their lock effect, and all other slots get
    /// one, created only if missing. A null list locks all six slots. After a level-up, each
    /// unlocked slot missing from the SavePreOpenPos snapshot shows a tip with its number.
    /// m_bLevelUp is cleared at the end so those tips appear only once.
    /// </summary>
    internal void UpdateEnablePos(List<int> listPos)
    {
        for (int i = 0; i < 6; i++)
        {
            if (listPos != null && listPos.Contains(i + 1) )
            {
                if (m_listLock[i] != null)
                {
                    m_listLock[i].Destroy();
                    m_listLock[i] = null;
                }
                if (ZhenFaManager.m_bLevelUp && !m_PreOpenPos.Contains(i + 1))
                {
                    TipsManage.ShowTips(string.Format(StringManager.GetString("ZHENFA_ENABLE_POS"), (i + 1)),2);
                }
            }
            else
            {
                if (m_listLock[i] == null)
                {
                    m_listLock[i] = ResourceManager.CreateInstance("prefab/ui/effect_zhenfa_suozhu.prefab.fab", ResourceManager.EParentType.Effect, false, false, true);
                    m_listLock[i].SetPosition(m_vPos[i] + new Vector3(0, 0.02f, 0));
                }
            }
        }
        ZhenFaManager.m_bLevelUp = false;
    }

    /// <summary>
    /// Does nothing when the state is unchanged. Otherwise it toggles every model's render, effect,
    /// shadow, name and dialog, plus the lock effects and three buttons.
    /// </summary>
    private void SetModelVisible(bool bVisible)
    {
        if (m_bShowModel == bVisible)
            return;
        m_bShowModel = bVisible;
        for (int i = 0; i < m_listAllModel.Count; i++)
        {
            if (m_listAllModel[i] != null)
            {
                if (m_listAllModel[i].m_ObjectRender.m_RenderInstance != null)
                {
                    m_listAllModel[i].m_ObjectRender.m_RenderInstance.SetVisible(bVisible);
                }
                if (m_listAllModel[i].m_ObjectRender.m_EffectInstance != null)
                {
                    m_listAllModel[i].m_ObjectRender.m_EffectInstance.SetVisible(bVisible);
                }

                if (m_listAllModel[i].m_ObjectRender.m_ShadowRenderer != null)
                {
                    m_listAllModel[i].m_ObjectRender.m_ShadowRenderer.SetVisible(bVisible);
                }
                m_listAllModel[i].m_NameRender.SetVisible(bVisible);
                m_listAllModel[i].m_DialogRender.SetVisible(bVisible);
            }
        }
        for (int i = 0; i < 6; i++)
        {
            if (m_listLock[i] != null)
            {
                m_listLock[i].SetVisible(bVisible);
            }
        }
        m_uiPanel.SetObjectVisible("btn_switch", bVisible);
        m_uiPanel.SetObjectVisible("btn_qlcall", bVisible);
        m_uiPanel.SetObjectVisible("btn_help", bVisible);

        // Hidden gives an X offset of 120 + 100 = 220 and a Y offset of 200; visible returns the
        // button to its initial position.
        int nOffsetX = bVisible == true ? 0 : 1;
        int nOffsetY = bVisible == true ? 0 : 1;
        float fOffsetX = 120 * nOffsetX + nOffsetY*100f;
        float fOffsetY = 200 * nOffsetY;
        m_qiLing.SetPosition(m_qiLing.m_fInitX + fOffsetX, m_qiLing.m_fInitY + fOffsetY);
    }

    private void OnQiLingClick()
    {
        // Instance() opens the UIQlCallSet UI.
        IGameUI<UIQlCallSet>.Instance();
    }

    /// <summary>
    /// Returns the current page as its PageType value, 1 to 3, or 0 when the module is off or open
    /// check 77 fails.
    /// </summary>
    internal int GetCurZhenFaPage()
    {
        if (ModuleManager.GetModuleState(EModule.ZhenFa) && OpenLimit.GetOpen(77))
            return (int) m_curPageType;
        return 0;
    }
    
    /// <summary>
    /// Snapshots the current config's unlocked slot numbers so UpdateEnablePos can tell which slots
    /// a later level-up newly opened. When the config is not enabled, or has no special entry, the
    /// earlier snapshot is kept.
    /// </summary>
    internal void SavePreOpenPos()
    {
        ZhenFaInfo info = ZhenFaManager.GetEnableZhenFa(m_uCurShowZhenFa);
        if (info != null)
        {
            ZhenFaConfig.ZhenFaSpecial specialInfo = ZhenFaManager.GetConditionSpecial(m_uCurShowZhenFa, ZhenFaManager.GetLowestCondition(), true);
            if (specialInfo != null)
            {
                m_PreOpenPos.Clear();
                for (int i = 0; i < specialInfo.m_strPos.Length; i++)
                {
                    m_PreOpenPos.Add(int.Parse(specialInfo.m_strPos[i]));
                }
            }
        }
    }

    /// <summary>
    /// Replaces the activation effect on all six slots. The effects stay until the next call or
    /// OnDestroy.
    /// </summary>
    internal void ShowActiveEffect()
    {
        for (int i = 0; i < 6; i++)
        {
            if(m_listActiveEffect[i] != null)
            {
                m_listActiveEffect[i].Destroy();
                m_listActiveEffect[i] = null;
            }
            m_listActiveEffect[i] = ResourceManager.CreateInstance("prefab/ui/ef_zhengfajihuo.prefab.fab", ResourceManager.EParentType.Effect, false, false, true);
            m_listActiveEffect[i].SetPosition(m_vPos[i] + new Vector3(0, 0.02f, 0));
        }
    }
    
    UIPanel             m_uiPanel = null;
    UIList              m_listZhenFa = null;
    UIButton            m_btnAttr = null;
    UIButton            m_btnLevelUp = null;
    UIButton            m_btnSpecial = null;
    UIButton            m_btnUp = null;
    UIButton            m_btnDown = null;
    UIImage             m_imageTitle = null;
    UIImage             m_imageZhenFaType = null;
    UIImage             m_imageBg0 = null;
    UIImage             m_imageBg1 = null;
    UIImage             m_imageBg2 = null;
    UIButton            m_qiLing = null;
    UIObject3D          m_effectBG = null;

    /// <summary>
    /// The model picked by the latest press, or null. OnMove and OnMouseUp act on it.
    /// </summary>
    SceneObject         m_curSelPartner = null;
    /// <summary>
    /// Slot index to the model standing there, or null. It is refilled by ShowFormation and read by
    /// GetClickPartner.
    /// </summary>
    SceneObject[]       m_objPartner = new SceneObject[6];
    /// <summary>
    /// Every model this UI has built, one per partner uuid. It is the cache used by
    /// GetPartnerModel, and OnDestroy destroys its entries.
    /// </summary>
    List<SceneObject>   m_listAllModel = new List<SceneObject>();
    /// <summary>
    /// Per-slot lock effect, or null where the slot is unlocked.
    /// </summary>
    IRenderInstance[]   m_listLock = new IRenderInstance[6];
    IRenderInstance[]   m_listActiveEffect = new IRenderInstance[6];

    Vector3[]           m_vPos = new Vector3[6];
    /// <summary>
    /// Grab offset from OnMouseDown, added by OnMove so a dragged model keeps its distance from the
    /// pointer.
    /// </summary>
    Vector3             m_vOffSet = Vector3.zero;
    /// <summary>
    /// Near camera position for formation-only mode; m_vCameraPos2 is the far position for config
    /// mode. OnUpdate blends between the two.
    /// </summary>
    Vector3             m_vCameraPos1 = new Vector3(4.0f, 4.0f, 7.2f);
    Vector3             m_vCameraPos2 = new Vector3(6.5f, 4.7f, 12f);

    /// <summary>
    /// Slot index of the picked model, or -1 when none is picked or a request has already been
    /// sent.
    /// </summary>
    int                 m_nSelPos = -1;
    IRenderInstance     m_objEffect = null;
    /// <summary>
    /// Slot numbers unlocked at the last SavePreOpenPos call, compared by UpdateEnablePos after a
    /// level-up.
    /// </summary>
    List<int>           m_PreOpenPos = new List<int>();

    PageType            m_curPageType = PageType.E_ATTR;
    /// <summary>
    /// Evaluated when the instance is constructed, so it takes the in-use id at that moment.
    /// </summary>
    uint                m_uCurShowZhenFa = ZhenFaManager.m_uUseZhenFaID;
    bool                m_bSwitchAnim = false;
    bool                m_bShowZhenFa = false;
    /// <summary>
    /// Tracked so SetModelVisible can skip repeat calls; UpdatePageInfo also reads it to decide
    /// whether lock effects are updated.
    /// </summary>
    bool                m_bShowModel = true;
    float               m_fSwitchAnimTime = 0f;

    /// <summary>
    /// Values run 1 to 3, so GetCurZhenFaPage can use 0 to mean no page is available.
    /// </summary>
    internal enum PageType
    {
        E_ATTR=1,
        E_LEVELUP,
        E_SPECIAL,
    }
}
