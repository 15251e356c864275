/*
 * Drives the character-creation screen. OnCreate loads the panel, wires its buttons, registers
 * handlers for messages 518 and 523, places the camera and selects the first role, which also asks
 * the server for a random name. m_uSelSex is the shared state: it picks which scene model OnUpdate
 * keeps active, which highlight, info image, sound and effect OnChangeSelect shows, and the job
 * and sex sent with the create request. Each frame OnUpdate lifts the black cover one second after
 * its first run and spins the camera around the origin unless a pointer is held. Server replies
 * come back through MessageRandomNameResult, which fills the name box, and
 * MessageCreateRoleResult, which closes the screen on success or shows a tip for some error codes.
 */
using System;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;

class LoginCreateRole : IGameUI<LoginCreateRole>
{
    /// <summary>
    /// Result codes the server returns in Packet_CreatePlayerResult.m_Result;
    /// MessageCreateRoleResult casts the raw value to this type.
    /// </summary>
    private enum ENewCharResult
    {
        ECreateRole_Ret_Succ         = 1,  //创建成功
        ECreateRole_Ret_HasChar      = 2,  //已经拥有该角色
        ECreateRole_Ret_NameExists   = 3,  //名字已存在
        ECreateRole_Ret_NameError    = 4,  //名字格式非法
        ECreateRole_Ret_DataError    = 5,  //数据被非法修改
        ECreateRole_Ret_NoLogin      = 6,  //未登录
        ECreateRole_Ret_SystemError  = 7,  //系统出错
        ECreateRole_Ret_NameLen      = 8,  //名字长度不合法
    }

    private UIPanel                 m_uiPanel       = null!;
    private UIEdit                  m_EditName      = null!;
    private UIImage                 m_imageSelected0 = null!;
    private UIImage                 m_imageSelected1 = null!;
    private UIImage                 m_imgRoleInfo = null!;

    private IRenderInstance?        m_objEffect     = null;
    private GameObject?             m_objMan        = null;
    private GameObject?             m_objWoman      = null;

    /// <summary>
    /// 1 selects role0 (m_objMan and select0) and 0 selects role1 (m_objWoman and select1). It
    /// starts at 0 so the OnSelectRole0 call in OnCreate gets past its early-return guard.
    /// </summary>
    private uint                    m_uSelSex           = 0;
    /// <summary>
    /// Cleared when a pointer goes down and set again when it is released; while true, OnUpdate
    /// turns the camera a little each frame.
    /// </summary>
    bool m_bAutoMoveCamera = true;
    /// <summary>
    /// Time at which the black cover is lifted; 0 means not yet set, so OnUpdate fills it on its
    /// first run.
    /// </summary>
    float m_fCoverBlackEnd = 0f;
    protected override void OnCreate()
    {
        Register(518, MessageCreateRoleResult);
        Register(523, MessageRandomNameResult);
        m_uiPanel = UIManager.CreatePanel("ui/login_createrole.xml");
        m_uiPanel.SetCallBack("btnrandname", OnButtonRandomName);
        m_uiPanel.SetCallBack("btnentergame", OnButtonCreateRole);
        m_uiPanel.SetCallBack("role0", OnSelectRole0);
        m_uiPanel.SetCallBack("role1", OnSelectRole1);
        m_EditName = (UIEdit)m_uiPanel.GetObject("editname", UIObject.UIObjectType.Edit);
        m_imageSelected0 = (UIImage)m_uiPanel.GetObject("select0", UIObject.UIObjectType.Image);
        m_imageSelected1 = (UIImage)m_uiPanel.GetObject("select1", UIObject.UIObjectType.Image);
        m_imgRoleInfo = (UIImage)m_uiPanel.GetObject("image_role_info", UIObject.UIObjectType.Image);

        Camera.main.transform.position = new Vector3(0.0f, 1.0f, 2.2f);
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(12f, 180f, 0f)); ;
        Camera.main.fieldOfView = 50;

        // Must come after the UI objects above are fetched, because OnChangeSelect writes to the
        // select images and the role info image.
        OnSelectRole0();
        AudioManager.SetMusic("audio/yinyue_zhandou1.wav.audio");

        UIObjectRender.m_bCoverBlack = true;
        // Resetting to 0 makes the one-second countdown start from the first update rather than
        // from creation.
        m_fCoverBlackEnd = 0f;
    }

    protected override void OnDestroy()
    {
        // The selection effect is destroyed before the panel so it does not outlive the screen.
        if (m_objEffect != null)
        {
            m_objEffect.Destroy();
            m_objEffect = null;
        }
        m_uiPanel.Destroy();
        
    }

    internal override void OnUpdate()
    {
        // Example: if the first update runs at 10.0 s the cover ends at 11.0 s, and the first
        // frame after that clears it.
        if (m_fCoverBlackEnd == 0f)
        {
            m_fCoverBlackEnd = GameRoot.m_fTimeSinceGameStart + 1f;
        }
        if (m_fCoverBlackEnd < GameRoot.m_fTimeSinceGameStart)
        {
            UIObjectRender.m_bCoverBlack = false;
        }
        // The scene models are looked up by path every frame until found, then cached; until both
        // exist, only the one already found is toggled.
        GameObject? go;
        if (m_objMan == null)
        {
            go = GameObject.Find("RenderRoot/MapObject/nanzhu(Clone)");
            if (go != null)
            {
                m_objMan = go;
            }
        }
        if (m_objWoman == null)
        {
            go = GameObject.Find("RenderRoot/MapObject/nvzhu(Clone)");
            if (go != null)
            {
                m_objWoman = go;
            }
        }
        if (m_objMan != null)m_objMan.SetActive(m_uSelSex == 1 ? true : false);
        if (m_objWoman != null) m_objWoman.SetActive(m_uSelSex == 0 ? true : false);
        // Per input state: held across two frames drags the camera, a release resumes
        // auto-rotation, and a new press stops it. A state with neither flag set changes nothing.
        for (int i = 0; i < InputManager.m_InputState.Length; i++)
        {
            InputManager.InputState state = InputManager.m_InputState[i];
            if (state.m_bClicked && state.m_bClickedLast)
            {
                OnMove(state);
            }
            else if (!state.m_bClicked && state.m_bClickedLast)
            {
                m_bAutoMoveCamera = true;
            }
            else if (state.m_bClicked && !state.m_bClickedLast)
            {
                m_bAutoMoveCamera = false;
            }
        }
        if (m_bAutoMoveCamera)
        {
            // Turns 0.1 degrees per frame about the world Y axis through the origin, so the speed
            // depends on the frame rate.
            Camera.main.transform.RotateAround(Vector3.zero, Vector3.up, 0.1f);
        }
    }
    void OnMove(InputManager.InputState state)
    {
        // The horizontal change since the last frame is used directly as degrees; for example m_fX
        // 105 and m_fXLast 100 turn the camera 5 degrees.
        float moveX = state.m_fX - state.m_fXLast;
        Camera.main.transform.RotateAround(Vector3.zero, Vector3.up, moveX);
    }
    void OnButtonRandomName()
    {
        // The reply arrives through MessageRandomNameResult and overwrites whatever is in the name
        // box.
        Network.Send(new CS_RandomName() { job = m_uSelSex });
        PostInfo.Post(PostInfo.EPostType.CREATE_NAME);
    }
    void OnButtonCreateRole()
    {
        if(m_EditName.m_strInput == null || m_EditName.m_strInput.Trim() == "")
        {
            TipsManage.ShowTips(StringManager.GetString("CREATE_ERROR0"), 2.0f);
            return;
        }

        // The length check uses the untrimmed input, so leading or trailing spaces count toward
        // the 12 characters, while the name sent is trimmed.
        if(m_EditName.m_strInput.Length > 12)
        {
            TipsManage.ShowTips(StringManager.GetString("CREATE_ERROR1"), 2.0f);
            return;
        }

        // A non-blank name whose rendered width is below 3 is refused with the CREATE_FEIFAZIFU
        // tip.
        if (m_EditName.m_Text.m_fRenderWidth < 3 && m_EditName.m_strInput.Trim().Length > 0)
        {
            TipsManage.ShowTips(StringManager.GetString("CREATE_FEIFAZIFU"), 2f);
            return;
        }

        Packet_CreatePlayer p = new Packet_CreatePlayer();
		p.m_PlayerName	   = m_EditName.m_strInput.Trim();
		// Job and sex both carry m_uSelSex.
		p.m_Job			   = m_uSelSex;
		p.m_Sex			   = m_uSelSex;
		Network.Send(p);
    }
    void OnSelectRole0()
    {
        // Returning early when this role is already selected avoids another random-name request
        // and a recreated effect on repeated clicks.
        if (m_uSelSex == 1) return;
        m_uSelSex = 1;
        OnButtonRandomName();
        OnChangeSelect();
		PostInfo.Post(PostInfo.EPostType.SELECT_ROLE);
    }
    void OnSelectRole1()
    {
        if (m_uSelSex == 0) return;
        m_uSelSex = 0;
        OnButtonRandomName();
        OnChangeSelect();
		PostInfo.Post(PostInfo.EPostType.SELECT_ROLE);
    }
    void OnChangeSelect()
    {
        m_imageSelected0.SetVisible(m_uSelSex == 1);
        m_imageSelected1.SetVisible(m_uSelSex == 0);
        m_imgRoleInfo.Load(m_uSelSex == 0 ? "cr_nvkuang" : "cr_nankuang", false);
        uint uPartnerKindID = (uint)(m_uSelSex == 0 ? 20101 : 20001);
        Partner.Config partnerItem = Partner.GetPartnerItem(uPartnerKindID);
        if (partnerItem != null && partnerItem.sounds.Length > 0)
        {
            string strAudio = "audio/" + partnerItem.sounds[0] + ".wav.audio";
            AudioManager.Play(strAudio, true);
        }
        // Only one selection effect exists at a time: the previous one is destroyed before the new
        // one is created.
        if (m_objEffect != null)
        {
            m_objEffect.Destroy();
            m_objEffect = null;
        }
        string strPath = m_uSelSex == 0 ? "prefab/effect/ui/ef_nvzhu_xuanjiao.prefab.fab" : "prefab/effect/ui/ef_nanzu_xuanjiao.prefab.fab";
        m_objEffect = ResourceManager.CreateInstance(strPath, ResourceManager.EParentType.Effect, false, false, true, 0f, true);
		m_objEffect.SetPosition(Vector3.zero);
    }

	void MessageCreateRoleResult(GaldevioPacket p)
    {
		Packet_CreatePlayerResult packetResult = new Packet_CreatePlayerResult(p);
        MainLoop.Log("创建结果："+ packetResult.m_Result);
		// Codes 5 to 7 only log. ECreateRole_Ret_NameLen has no case of its own and ends in the
		// default branch, as do unknown codes.
		switch ((ENewCharResult)packetResult.m_Result)
		{
            case ENewCharResult.ECreateRole_Ret_Succ:
				// On success the screen closes, auto battle is turned off and battle speed set to
				// 0, then the default config is read and user data written, and finally the
				// creation time is stored and a CreateRole post is sent.
				IGameUI<LoginCreateRole>.Close(false);
                ConfigManager.m_UserData.m_bBattleAuto = false;
                ConfigManager.m_UserData.m_nBattleSpeed = 0;
                ConfigManager.ReadDefaultConfig();
                ConfigManager.WriteUserData();
                RoleInfo.m_createtime = packetResult.m_CreateTime;
                PostInfo.PostRoleInfo("CreateRole", packetResult.m_PlayerId, packetResult.m_PlayerName, 1);
				break;
            case ENewCharResult.ECreateRole_Ret_HasChar:
                TipsManage.ShowTips(StringManager.GetString("CREATE_ROLE_RESULT0"), 2.0f);
				MainLoop.LogError("已经创建了该角色");
				break;
            case ENewCharResult.ECreateRole_Ret_NameExists:
                TipsManage.ShowTips(StringManager.GetString("CREATE_ROLE_RESULT1"), 2.0f);
				MainLoop.LogError("玩家名字已存在");
				break;
            case ENewCharResult.ECreateRole_Ret_NameError:
                TipsManage.ShowTips(StringManager.GetString("CREATE_ROLE_RESULT2"), 2.0f);
				MainLoop.LogError("名字格式错误");
				break;
            case ENewCharResult.ECreateRole_Ret_DataError:
				MainLoop.LogError("TODO:创建角色失败4");
				break;
            case ENewCharResult.ECreateRole_Ret_NoLogin:
				MainLoop.LogError("TODO:创建角色失败5");
				break;
            case ENewCharResult.ECreateRole_Ret_SystemError:
				MainLoop.LogError("TODO:创建角色失败6");
				break;
			default:
				MainLoop.LogError("TODO:创建角色失败default");
				break;
		}
	}

    void MessageRandomNameResult(GaldevioPacket p)
    {
        SC_RandomName packetResult = new SC_RandomName(p);
        m_EditName.SetText(packetResult.name);
    }
}
