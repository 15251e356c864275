/*
 * Builds and drives a window for one land id that shows a countdown, a scrolling event log, merged
 * reward icons and a 3D character model walking between fixed spots in a background scene.
 * showCheckStarInfo is the entry point for data: it stores the info, creates the model once and
 * rebuilds both lists. OnUpdate then runs a set of independent frame timers that share the fields
 * below: second-by-second countdowns that ask StarManage for fresh land data, a show/act/hide/wait
 * loop for the model that shrinks and regrows eight child objects of the background, an
 * idle-animation alternation, the delayed opening of another window, and the sliding
 * expand/collapse of the event panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
internal class UIStarXunLuoCheck : IGameUI<UIStarXunLuoCheck>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    private UIList m_awards = null;
    private UIList m_awardsTips = null;
    private UIText m_xunLuoTips = null;
    private UIText m_xunLuoTime = null;
    private UIButton m_lingQu = null;
    private UIText m_lingQuText = null;
    private UIButton m_baoDong = null;
    private UIText m_baoDongText = null;
    private UIButton m_shangBut = null;
    private UIButton m_keJi = null;
    private UIText m_keJiText = null;


    private UIStarXunLuoCheckInfo m_checkInfo = new UIStarXunLuoCheckInfo();
    private StarExploitInfo m_starExploitInfo = null;

    /// <summary>
    /// Merged reward icons for the current event list, one entry per distinct m_uID and m_Type
    /// pair; showEvent clears and refills it.
    /// </summary>
    List<Item.Config> m_awrdsAll = new List<Item.Config>();
    private Partner.Config m_partnerConfig = null;
    /// <summary>
    /// Frame time gathered by checkNextEvent. A whole second is taken off per countdown tick, and
    /// the fraction is kept for the next tick.
    /// </summary>
    private float m_add_time = 0.0f;
    private UIText m_nextTime = null;
    /// <summary>
    /// Delay in seconds before one extra land-data request; the value stays at or below zero when
    /// no request is pending.
    /// </summary>
    private float m_getNextTimeAgain = -1.0f;
    /// <summary>
    /// Rewards merged by id and item type. lingQu sends them, and showCheckStarInfo shows them when
    /// lefttime is negative.
    /// </summary>
    private List<UIGetRewards.RewardInfo> m_listReward = new List<UIGetRewards.RewardInfo>();
    /// <summary>
    /// Delay before IGameUI&lt;UIStarBaoDongAwards&gt; is opened; zhengYaBaoDong sets it to 0.1 s.
    /// </summary>
    private float m_playBaoDongAction = 0.0f;

    internal IRenderInstance m_ObjectRender = null;
    /// <summary>
    /// The model cycle uses four timers. The show timer runs 1 s, the m_caiKuangTime timer 5 s, the
    /// hide timer 1 s and the wait timer 1 s. When one reaches zero it starts the next, and the
    /// wait timer calls showObjectRender again, so the loop repeats until the data says time is up.
    /// </summary>
    private float m_showObjectRenderLeftTime = 0.0f;
    private float m_showObjectRenderTotalTime = 1.0f;
    private float m_hideObjectRenderLeftTime = 0.0f;
    private float m_hideObjectRenderTotalTime = 1.0f;
    private float m_caiKuangTime = 0.0f;
    private float m_caiKuangTotalTime = 5.0f;
    private float m_waittingTime = 0.0f;
    private float m_waittingTotalTime = 1.0f;

    /// <summary>
    /// Each entry is "x/y/z/rx/ry/rz", a position and Euler angles in degrees for the model. Random
    /// picks only reach indices 0 to 7, which match the eight m_kuangObject entries. Index 8 is the
    /// fixed spot used once lefttime is below 1.
    /// </summary>
    internal string[] m_objectRederPosRot = { "-19.76/0/-3.51/0/110/0", "-13.3/0/1.49/0/0/0", "-4/0/5.8/0/170/0", "-8/0/13.5/0/340/0", "8.36/0/13.8/0/160/0",
        "12/0/20/0/120/0", "13/0/23/0/353/0", "6/0/16/0/320/0", "12/0/21.5/0/75/0", "0/0/0/0/0/0"  };

    /// <summary>
    /// Positions "x/y/z" for the six effects that ShowBaoDongTeXiao spawns. getBaoDongPos draws
    /// only from indices 0 to 13.
    /// </summary>
    internal string[] m_objectBaoLuanRederPosRot = { "12.23/0/15.38/", "-7.88/0/18.19", "-23.3/0/-0.01", "-13.69/0/-7.09", "-10.59/0/-0.27", "-5.54/0/-1.22",
        "-12.15/0/9.68", "-2.2/0/9.68", "0.41/0/13.81", "4.29/0/8.81", "4.29/0/22.81", "9.64/0/17.59", "4.64/0/22.99", "6.38/0/27.3", "14.12/0/16.79", "0/0/0" }; 

    /// <summary>
    /// Spot whose child object regrows after the model leaves it. The value -1 means no spot has
    /// been used yet.
    /// </summary>
    private int m_lastPos = -1;
    private float m_kuangZhangTime = 0.0f;
    private float m_kuangZhangTotalTime = 2.0f;
    private int m_currPos = 0;
    private bool m_canShowObjectRender = true;
    private bool m_canEnterObjectRender = false;
    /// <summary>
    /// The eight "other/kuang_N" children of the panel's first background object, filled by
    /// getKuangModel once that object reports m_bComplete.
    /// </summary>
    private GameObject[] m_kuangObject = new GameObject[8];
    private Vector3[] m_kuangScale = new Vector3[8];
    private bool isGetKuangObject = false;
    /// <summary>
    /// Extra seconds added to the plain idle clip's length before the other idle clip is played.
    /// </summary>
    private float m_totalTSDJ = 4.0f;
    private float m_changeAnimation = 0.0f;
    private bool m_teShuAnimation = false;
    private bool m_getAnimationTime = true;

    /// <summary>
    /// Six effect handles from EffectManager. An entry of 0 marks an empty slot, so
    /// ShowBaoDongTeXiao fills only empty slots and HideBaoDongTeXiao resets them to 0 after
    /// removal.
    /// </summary>
    internal uint[] m_BaoDongEeffectID = { 0,0,0,0,0,0 };

    private bool m_isBig = false;
    private float m_timeZhanKai = 0.0f;
    private float m_timeTotalZhanKai = 0.2f;
    /// <summary>
    /// Distance the panel parts move when fully expanded, reached over m_timeTotalZhanKai seconds.
    /// </summary>
    private float m_dirTotalZhanKai = 192.0f;
    /// <summary>
    /// Scroll slider value saved when the panel expands or after the user scrolls, and put back
    /// while it collapses.
    /// </summary>
    private float m_listDir = 0.0f;
    private float m_addTime = 0.0f;
    private UIImage[] m_backImage = new UIImage[4];
    private UIRect[] m_rectBackImage = new UIRect[4];
    private UIRect m_rectList = null;
    private UIRect m_rectShangBut = null;

    /// <summary>
    /// Set while the event list is being scrolled, so checkListActive saves the slider once
    /// scrolling stops.
    /// </summary>
    private bool m_need_move = false;


    protected override void OnCreate()
    {
        // Any failed lookup below returns early and leaves the remaining fields null.
        m_uiPanel = UIManager.CreatePanel("ui/uistarXunLuoCheck.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarXunLuoCheck.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);
        m_awards = (UIList)m_uiPanel.GetObject("awardsList", UIObject.UIObjectType.List);
        m_awardsTips = (UIList)m_uiPanel.GetObject("awardsTipsList", UIObject.UIObjectType.List);
        m_xunLuoTips = (UIText)m_uiPanel.GetObject("xunluozhong", UIObject.UIObjectType.Text);
        m_xunLuoTime = (UIText)m_uiPanel.GetObject("xunluozhongtime", UIObject.UIObjectType.Text);
        m_lingQu = (UIButton)m_uiPanel.GetObject("lingqu", UIObject.UIObjectType.Button);
        m_baoDong = (UIButton)m_uiPanel.GetObject("baodong", UIObject.UIObjectType.Button);
        m_baoDongText = (UIText)m_uiPanel.GetObject("txt_baodong", UIObject.UIObjectType.Text);
        m_lingQuText = (UIText)m_uiPanel.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
        m_shangBut = (UIButton)m_uiPanel.GetObject("zhankai", UIObject.UIObjectType.Button);
        m_keJi = (UIButton)m_uiPanel.GetObject("star_keji", UIObject.UIObjectType.Button);
        m_keJiText = (UIText)m_uiPanel.GetObject("kejitxt", UIObject.UIObjectType.Text);
        if (m_closeUi == null ||
            m_title == null ||
            m_awardsTips == null ||
            m_awards == null ||
            m_xunLuoTips == null ||
            m_xunLuoTime == null ||
            m_lingQu == null ||
            m_baoDong == null || 
            m_baoDongText == null || 
            m_lingQuText == null)
        {
            Debug.Log("ui/uistarXunLuoCheck.xml is error");
            return;
        }


        m_closeUi.m_pCallBack = OnClickClose;


        // When the view type is not UIStarShowType_self, the claim and m_keJi controls are hidden;
        // for the self view the claim button starts in state 2, and showUiInfo changes it later.
        if (StarManage.m_showUiByType != UIStarShowType.UIStarShowType_self)
        {
            m_lingQu.SetVisible(false);
            m_lingQuText.SetVisible(false);
            m_keJiText.SetVisible(false);
            m_keJi.SetVisible(false);

        }
        else{
            m_lingQu.SetState(2);
            m_lingQuText.SetVisible(true);
            m_keJiText.SetVisible(true);
            m_keJi.SetVisible(true);
        }

        m_lingQu.m_pCallBack = lingQu;
        m_baoDong.m_pCallBack = zhengBao;
        m_baoDong.SetVisible(false);
        m_baoDongText.SetVisible(false);
        m_shangBut.m_pCallBack = zhanKai;
        m_keJi.m_pCallBack = OnKeJiClick;


        // The untouched rects of the background images, the event list and the expand button are
        // saved here. moveListTips rebuilds each frame's layout from these copies, so offsets
        // never build up.
        for (int i = 0; i < 4; ++i)
        {
            m_BaoDongEeffectID[i] = 0;
            m_backImage[i] = (UIImage)m_uiPanel.GetObject("xinxi_bg" + i, UIObject.UIObjectType.Image);

            if (m_backImage[i] != null)
            {
                m_rectBackImage[i] = new UIRect();
                m_rectBackImage[i].m_fLeft = m_backImage[i].m_Rect.m_fLeft;
                m_rectBackImage[i].m_fRight = m_backImage[i].m_Rect.m_fRight;
                m_rectBackImage[i].m_fTop = m_backImage[i].m_Rect.m_fTop;
                m_rectBackImage[i].m_fBottom = m_backImage[i].m_Rect.m_fBottom;
            }

        }


        m_rectList = new UIRect();
        m_rectList.m_fLeft = m_awardsTips.m_Rect.m_fLeft;
        m_rectList.m_fRight = m_awardsTips.m_Rect.m_fRight;
        m_rectList.m_fTop = m_awardsTips.m_Rect.m_fTop;
        m_rectList.m_fBottom = m_awardsTips.m_Rect.m_fBottom;

        m_rectShangBut = new UIRect();
        m_rectShangBut.m_fLeft = m_shangBut.m_Rect.m_fLeft;
        m_rectShangBut.m_fRight = m_shangBut.m_Rect.m_fRight;
        m_rectShangBut.m_fTop = m_shangBut.m_Rect.m_fTop;
        m_rectShangBut.m_fBottom = m_shangBut.m_Rect.m_fBottom;

        // Paired with showOrHideStarMain(true) in OnDestroy.
        StarManage.showOrHideStarMain(false);

        HideBaoDongTeXiao();
    }
	
	
	protected override void OnDestroy()
	{
        // Effects and the main star view are restored before the panel and the model are released.
        HideBaoDongTeXiao();
        StarManage.showOrHideStarMain(true);
		m_uiPanel.Destroy();
		if(m_ObjectRender != null)
		{
			m_ObjectRender.Destroy();
		}
	}
	
	
	internal override void OnUpdate()
	{
        // The model cycle starts only after showCheckStarInfo has set a partner config and
        // getKuangModel has found the child objects. Because getKuangObject runs later in this
        // method, the cycle starts one frame after the objects are found.
        if (!m_canEnterObjectRender && m_partnerConfig != null && isGetKuangObject)
        {
            m_canEnterObjectRender = true;
            showObjectRender();
        }
        getTime();
        kuangZhangChuang();
        getKuangObject();
        showObgectRendOp();
        hideObgectRendOp();
        checkCaiKuang();
        checkWaitTime();
        checkNextTimeIsNull();
        checkNextEvent();
        checkPlayBaoDongAction();

		playAnimation();

        moveListTips();
        checkListActive();
	}

    /// <summary>
    /// Reads the length of whichever idle clip is marked as playing and retries every frame until
    /// the length is positive. The plain clip gets m_totalTSDJ added. For example, a 2 s
    /// daiji_zhanli gives 6 s before playAnimation switches clips.
    /// </summary>
    void getTime()
    {
        if(m_getAnimationTime)
        {
            if (m_teShuAnimation)
            {
                m_changeAnimation = m_ObjectRender.GetAnimLength("daiji_zhanli_teshu");
            }
            else
            {
                m_changeAnimation = m_ObjectRender.GetAnimLength("daiji_zhanli");
            }

            if (m_changeAnimation > 0.0f)
            {
                m_getAnimationTime = false;
                if(!m_teShuAnimation)
                {
                    m_changeAnimation += m_totalTSDJ;
                }
            }
        }
    }

	void playAnimation()
	{
		// Counts down the time set by getTime, then switches to the other idle clip with a 0.3
		// blend. It also sets m_getAnimationTime so the new clip's length is read on the next
		// frame.
		if (m_changeAnimation > 0.0f)
		{
			m_changeAnimation -= GameRoot.m_fTimeSinceLastFrame;
			if (m_changeAnimation <= 0.0f)
			{
                m_changeAnimation = 0.0f;
                if (m_teShuAnimation)
				{
					m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0, true);
					m_teShuAnimation = false;
                    m_getAnimationTime = true;
                }
				else
				{
					m_ObjectRender.PlayAnim("daiji_zhanli_teshu", 0.3f, 0, true);
					m_teShuAnimation = true;
                    m_getAnimationTime = true;
                }

			}
		}
	}

    /// <summary>
    /// Regrows the spot the model left, over m_kuangZhangTotalTime seconds. The scale is
    /// -0.5*(cos(pi*t)-1) with t as the elapsed fraction, an ease from 0 to 1. For example, 1 s
    /// into 2 s gives cos(pi/2)=0, so the scale is 0.5.
    /// </summary>
    void kuangZhangChuang()
    {
        if (m_kuangZhangTime > 0.0f && m_lastPos >= 0)
        {
            m_kuangZhangTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_kuangZhangTime <= 0.0f)
            {
                m_kuangZhangTime = 0.0f;
            }

            float tempScaleValue = -0.5f * ((float)Math.Cos(Mathf.PI * (m_kuangZhangTotalTime - m_kuangZhangTime) / m_kuangZhangTotalTime) - 1);
            if (m_lastPos < m_kuangObject.Length)
            {
                m_kuangObject[m_lastPos].transform.localScale = new Vector3(tempScaleValue, tempScaleValue, tempScaleValue);
            }
        }
    }

    void getKuangObject()
    {
        // Fetches the child objects once, the first frame the background instance reports it has
        // finished loading.
        if (m_uiPanel.m_ListBGObject != null && m_uiPanel.m_ListBGObject[0].m_bComplete && !isGetKuangObject)
        {
            isGetKuangObject = true;
            getKuangModel();
        }
    }

    void getKuangModel()
    {
        if (m_uiPanel.m_ListBGObject != null)
        {
            IRenderInstance ms = m_uiPanel.m_ListBGObject[0];
            string temp = "";
            for (int i = 0; i < 8; ++i)
            {
                temp = "other/kuang_" + i;
                // FindChild is used on each of the eight paths; each is expected to exist under
                // the background's render object.
                m_kuangObject[i] = ms.GetRenderObject().transform.FindChild(temp).gameObject;
                m_kuangScale[i] = m_kuangObject[i].transform.localScale;
            }
        }
    }
	
	void checkWaitTime()
	{
		// The last step of the model loop: after the wait the model is placed at a new spot and
		// shown again.
		if (m_waittingTime > 0.0f)
		{
			m_waittingTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_waittingTime <= 0.0f)
			{
				m_waittingTime = 0.0f;
                showObjectRender();
			}
		}
	}

    void checkCaiKuang()
    {
        // Shrinks the current spot from scale 1 to 0 over 5 s using the reversed ease. At the end
        // it returns to the idle clip, starts the hide timer and records the spot in m_lastPos.
        // Index 8, the finished spot, is skipped by the length check.
        if (m_caiKuangTime > 0.0f)
        {
            m_caiKuangTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_caiKuangTime <= 0.0f)
            {
                m_caiKuangTime = 0.0f;
                m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0, true);
                m_hideObjectRenderLeftTime = m_hideObjectRenderTotalTime;
                m_lastPos = m_currPos;
            }

            float tempScaleValue = -0.5f * ((float)Math.Cos(Mathf.PI * (m_caiKuangTotalTime - m_caiKuangTime) / m_caiKuangTotalTime) - 1);
            tempScaleValue = 1.0f - tempScaleValue;
            if (m_currPos < m_kuangObject.Length)
            {
                m_kuangObject[m_currPos].transform.localScale = new Vector3(tempScaleValue, tempScaleValue, tempScaleValue);
            }
        }
    }

    void hideObgectRendOp()
    {
        // The model is hidden from 0.5 s before the hide timer ends. When the timer runs out, the
        // wait timer starts.
        if (m_hideObjectRenderLeftTime > 0.0f)
        {
            m_hideObjectRenderLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_hideObjectRenderLeftTime <= 0.0f)
            {
                m_hideObjectRenderLeftTime = 0.0f;
                m_waittingTime = m_waittingTotalTime;
            }
            else if(m_hideObjectRenderLeftTime <= 0.5f &&
                m_hideObjectRenderLeftTime <= 0.5f)
            {
                m_ObjectRender.SetVisible(false);
            }
        }
    }

    void showObgectRendOp()
    {
        // The model becomes visible during the 0.8 to 0.7 s window of the 1 s show timer. When the
        // timer runs out, daiji_zhandou plays and the shrink timer starts.
        if (m_showObjectRenderLeftTime > 0.0f)
        {
            m_showObjectRenderLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_showObjectRenderLeftTime <= 0.0f)
            {
                m_showObjectRenderLeftTime = 0.0f;
                m_ObjectRender.PlayAnim("daiji_zhandou", 0.3f, 0, true);
                m_caiKuangTime = m_caiKuangTotalTime;
                // Only when the model moves to a new spot does the spot it left regrow. The initial
                // -1 is left out by the ">= 0" test.
                if (m_lastPos != m_currPos && m_lastPos >= 0)
                {
                    m_kuangZhangTime = m_kuangZhangTotalTime;
                }
            }
            else if (m_showObjectRenderLeftTime <= 0.8 && 
                        m_showObjectRenderLeftTime >= 0.7)
            {
                m_ObjectRender.SetVisible(true);
            }
        }
    }

    void checkPlayBaoDongAction()
    {
        // Opens IGameUI<UIStarBaoDongAwards> once this delay, set by zhengYaBaoDong, runs out.
        if (m_playBaoDongAction > 0.0f)
        {
            m_playBaoDongAction -= GameRoot.m_fTimeSinceLastFrame;
            if (m_playBaoDongAction <= 0.0f)
            {
                m_playBaoDongAction = 0.0f;

                IGameUI<UIStarBaoDongAwards>.Instance(true);
            }
        }
    }
	
	void checkNextEvent()
	{
		m_add_time += GameRoot.m_fTimeSinceLastFrame;
		// At most one countdown tick happens per frame, and none happens once lefttime is below 1.
		// For example, 0.98 s plus a 0.05 s frame gives a tick and leaves 0.03.
		if (m_checkInfo.m_lefttime < 1 || m_add_time < 1)
		{
			return;
		}

		m_add_time --;

		m_checkInfo.m_lefttime --;
		if (m_xunLuoTime != null)
		{
			if (m_checkInfo.m_lefttime >= 1)
			{
				m_xunLuoTime.SetText(GameCommon.GetTimeStringByNum(m_checkInfo.m_lefttime));
			}
			else
			{
				m_xunLuoTime.SetText("");
			}
		}

		// m_nexttime counts down only while lefttime was running before this tick. When it reaches
		// 0, fresh data for the land is requested.
		if (m_checkInfo.m_nexttime < 1)
		{
			return;
		}
		m_checkInfo.m_nexttime --;

		if(m_nextTime != null)
		{
			m_nextTime.SetText(GameCommon.GetTimeStringByNum(m_checkInfo.m_nexttime));
		}

		if (m_checkInfo.m_nexttime < 1)
		{ 
			StarManage.getStarJdxlLand(m_checkInfo.m_landid, StarManage.getLandPlayerUUID());
		}
	}

    /// <summary>
    /// Requests the land data again for the land player's id.
    /// </summary>
    internal void RefreshLandBuKeJi()
    {
        StarManage.getStarJdxlLand(m_checkInfo.m_landid, StarManage.getLandPlayerUUID());	    
	}
		
	internal void checkNextTimeIsNull()
	{
		// A one-shot retry that showPublicInfo arms when the next-event time is already 0 while
		// lefttime is still running.
		if (m_getNextTimeAgain > 0.0f)
		{
			m_getNextTimeAgain -= GameRoot.m_fTimeSinceLastFrame;
			if(m_getNextTimeAgain <= 0.0f)
			{ 
				StarManage.getStarJdxlLand(m_checkInfo.m_landid, StarManage.getLandPlayerUUID());
			}
		}
	}
	
	
	void OnClickClose()
	{
		IGameUI<UIStarXunLuoCheck>.Close();
	}
	
	internal void showCheckStarInfo(UIStarXunLuoCheckInfo checkInfo)
	{
        // A negative lefttime shows the rewards gathered by the previous showEvent call and
        // removes the one-key-get controller. It then closes this window and opens UIStarAddKaiCai
        // for the same land. The land id is copied before Close runs.
        if (checkInfo.m_lefttime < 0)
        {
            
            UIGetRewards.ShowResult(m_listReward);
            if(IGameUI<UIStarOneKeyGet>.Instance(false) != null)
            {
                IGameUI<UIStarOneKeyGet>.Instance(false).DestroyController();
            }
            uint landid = checkInfo.m_landid;
            IGameUI<UIStarXunLuoCheck>.Close();
            IGameUI<UIStarAddKaiCai>.Instance(true).showAddXunLuoInfo(StarManage.getStarLandInfoByLandID(landid));
        }

        // Resetting the accumulator makes the first countdown tick come a full second after new
        // data arrives.
        m_add_time = 0;
		m_checkInfo = checkInfo;
        m_starExploitInfo = StarManage.getStarExploitInfoByIdx(m_checkInfo.m_landid);
        if(m_starExploitInfo == null || m_checkInfo == null)
        {
            return;
        }

		m_partnerConfig = Partner.GetPartnerItem(m_checkInfo.m_wjdefineid);
		if (m_partnerConfig == null)
		{
			return;
		}
		
		// 显示小人
		if(m_ObjectRender == null)
		{
			// The model is created only once per window, from the partner's model id, with its
			// optional skin and a scale of 2.
			RenderConfig.Render pRenderConfig = RenderConfig.GetConfig(m_partnerConfig.m_uModelID);
			if (pRenderConfig != null)
			{
				m_ObjectRender = ResourceManager.CreateInstance(pRenderConfig.m_strFileName, ResourceManager.EParentType.PlayerNPC);
				if (pRenderConfig.m_strSkin != null && pRenderConfig.m_strSkin.Length > 0 && m_ObjectRender is InstanceSkeleton)
				{
					(m_ObjectRender as InstanceSkeleton).SetSkin(pRenderConfig.m_strSkin);
				}
				
				m_ObjectRender.SetScale(new Vector3(2,2,2));
			}
		}

        showUiInfo();
        showPublicInfo();
    }

    void showUiInfo()
    {
        // The title comes from the string key "STAR_NAME_" plus the land id.
        m_title.SetText(StringManager.GetString("STAR_NAME_" + m_checkInfo.m_landid));
        if (m_checkInfo.m_lefttime < 1)
        {
            if (StarManage.m_showUiByType != UIStarShowType.UIStarShowType_self)
            {
                m_lingQu.SetVisible(false);
                m_lingQuText.SetVisible(false);
            }
            else{
                m_lingQu.SetState(0);
                m_lingQuText.SetVisible(true);
            }
            m_xunLuoTips.SetText(StringManager.GetString("STAR_XUNLUOWANCHENG"));
        }
        else
        {
            m_xunLuoTips.SetText(StringManager.GetString("STAR_XUNLUOZHONG"));
        }

	if (m_checkInfo.m_lefttime >= 1)
        {
            m_xunLuoTime.SetText(GameCommon.GetTimeStringByNum(m_checkInfo.m_lefttime));
        }
        else
        {
            m_xunLuoTime.SetText("");
        }

        if (m_nextTime != null)
        {
            m_nextTime.SetText(GameCommon.GetTimeStringByNum(m_checkInfo.m_nexttime));
        }
    }

    void showPublicInfo()
    {
        // The data is still running but has no time left until the next event, so one more request
        // is made after 1 s.
        if (m_checkInfo.m_lefttime > 0 && m_checkInfo.m_nexttime < 1)
        {
            m_getNextTimeAgain = 1.0f;
        }
        showEvent();
    }

    void showEvent()
    {
		// 更新事件
        m_awrdsAll.Clear();
        // Both reward collections are rebuilt from scratch, so calling showEvent again never
        // doubles the counts.
        m_awardsTips.Clear();
        m_listReward.Clear();

        bool hasBaoDong = false;
		List<UIStarXunLuoCheckEventInfo> list = m_checkInfo.m_eventlist;
		for (int c = 0; c < list.Count; ++c)
		{
			UIStarXunLuoCheckEventInfo info = list[c];
			if (info == null)
			{
				continue;
			}

			StarEventInfo eventPublicInfo = StarManage.getStarEventInfoByIdx(info.m_id);
			if (eventPublicInfo == null)
			{
				continue;
			}
			
			string desc = StringManager.GetString("STAR_JIANJIE_" + eventPublicInfo.m_desc);
			if (desc.Length <= 0)
			{
				TipsManage.ShowTips("not find the event des");
				continue;
			}

			// An empty player name falls back to the partner's name, coloured by its quality.
			string playerName =  "";
			if (info.m_playername.Length < 1)
			{
				playerName = GameCommon.GetQualityColor(m_partnerConfig.m_uQuality) + m_partnerConfig.m_strName;
			}
			else
			{
				playerName = info.m_playername;
			}

			// Type 1 descriptions are format strings. {0} is m_timetype*4, so 3 gives 12. {1} is
			// the coloured partner name, {2} is the coloured item name and {3} is the count. When
			// viewed as a friend, a type 1 event shows a tip, closes the window and stops building
			// the lists.
			if (eventPublicInfo.m_EventType == 1)
			{
				ItemCommodity.Config pConfig = ItemCommodity.GetCommodity(info.m_defineid);
				if (pConfig != null)
				{
                    uint time_Def = m_checkInfo.m_timetype * 4;
					string itemName = "";
					if (pConfig != null)
					{
						itemName = pConfig.m_strName;
					}

                    
					desc = string.Format(desc, time_Def, GameCommon.GetQualityColor(m_partnerConfig.m_uQuality) + m_partnerConfig.m_strName + "#cffd700", GameCommon.GetQualityColor(pConfig.m_uQuality) + itemName + "#cffd700", info.m_num);

					
				}
				if(StarManage.m_showUiByType == UIStarShowType.UIStarShowType_friend)
				{
					TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_7"));
					IGameUI<UIStarXunLuoCheck>.Close();
					return;
				}
			}
			else if (eventPublicInfo.m_EventType == 3)// 暴动
			{
                    // Type 3 shows the suppress button only outside the self view and only when
                    // the language is neither THAI nor contains CNN. A later type 4 event in the
                    // same list hides the button again, so the last matching event decides.
                    if (StarManage.m_showUiByType != UIStarShowType.UIStarShowType_self)
                    {
                        if(RoleInfo.m_language != "THAI" && !RoleInfo.m_language.Contains("CNN"))
                        {
                            hasBaoDong = true;
                            m_baoDong.SetVisible(true);
                            m_baoDongText.SetVisible(true);
                        }
                        else
                        {
                            hasBaoDong = false;
                            m_baoDong.SetVisible(false);
                            m_baoDongText.SetVisible(false);
						}

                    }
			}
			else if (eventPublicInfo.m_EventType == 4)
			{
				hasBaoDong = false;
				m_baoDong.SetVisible(false);
				m_baoDongText.SetVisible(false);
			}
			
			// Other event types only get {0} replaced with the player name, through Replace
			// instead of Format, so any other braces in the text stay as they are.
			if(eventPublicInfo.m_EventType != 1)
			{
				desc = desc.Replace("{0}", playerName);
			}

			TimeSpan elapse = RoleInfo.getServerTimeSpan(info.m_time);
            Debug.Log(elapse + "dddddddd" + info.m_time);
			// Only hours, minutes and seconds are kept, so an elapsed 1 day 2 h 3 min 4 s shows as
			// "[02:03:04]".
			TimeSpan utcSpan = new TimeSpan(0, elapse.Hours, elapse.Minutes, elapse.Seconds, 0);

			string dateTimeString = "#cffff00[" + utcSpan.ToString() + "]";
			UIList.Element pData = m_awardsTips.AddLine(0, false, true);
			if (pData != null)
			{
				UIText time = (UIText)pData.m_Collection.GetObject("time", UIObject.UIObjectType.Text);
				if (time != null)
				{
					time.SetText(dateTimeString);
				}

				UIText p = (UIText)pData.m_Collection.GetObject("tips", UIObject.UIObjectType.Text);
				if (p != null)
				{
					// The row is resized once the text has been parsed, through
					// calculateCharAreaContentHight, which reads the row back from m_UserData.
					p.m_pParseCallBack = calculateCharAreaContentHight;
					p.m_UserData = pData;
					p.SetText(desc);
				}
			}
		}


		// 下一事件
		if (m_checkInfo.m_lefttime > 0)
		{
			// Row template 1 holds the next-event countdown. m_nextTime keeps a reference to its
			// text so checkNextEvent can update it every second.
			UIList.Element pData = m_awardsTips.AddLine(1, false, true);
			if (pData != null)
			{
				m_nextTime = (UIText)pData.m_Collection.GetObject("tips", UIObject.UIObjectType.Text);
				if (m_nextTime != null)
				{
					m_nextTime.SetText(GameCommon.GetTimeStringByNum(m_checkInfo.m_nexttime));
				}
			}
		}
		else
		{
            // Finished data never shows the effects, even if a type 3 event was seen.
            hasBaoDong = false;
		}

        if (hasBaoDong)
        {
            ShowBaoDongTeXiao();
        }

        // When the content is taller than the view, the slider is set to the overflow so the
        // newest rows are shown. For example, 500 of content in a 300 list gives a slider of 200.
        m_awardsTips.AdjustSize();
        float pfSize = m_awardsTips.m_fElementSize;
        float listSize = m_awardsTips.m_fListSize;
		if (pfSize > listSize)
		{
			float sl = pfSize - listSize;
			m_awardsTips.m_Scroll.SetSlider(sl);
		}


        // 奖品
		m_awards.Clear();
		for (int m = 0; m < m_checkInfo.m_enclist.Count; ++m)
		{
            // Rewards with the same id and type are merged by pushAwards before any icon row is
            // added.
            pushAwards(m_checkInfo.m_enclist[m].defineid, m_checkInfo.m_enclist[m].RewardType, m_checkInfo.m_enclist[m].count);
		}
		

		for (int n = 0; n < m_awrdsAll.Count; ++n)
		{
			UIList.Element pData = m_awards.AddLine(0, false, true);
            Item.Config rewardItem = m_awrdsAll[n];
            if (rewardItem == null)
            {
                continue;
            }

			UIIcon pIcon = (UIIcon)pData.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
			if (pIcon != null)
			{
				pIcon.LoadItem(rewardItem);
				// rewardItem is declared inside the loop, so each click delegate keeps its own
				// item.
				pIcon.m_pCallBack = delegate ()
				{
					onAwardClick(rewardItem);
				};
			}

			UIText num = (UIText)pData.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
			if (num != null)
			{
				num.SetText(("X" + rewardItem.m_uCount));
			}
		}
		
		m_awards.AdjustSize();
	}
	

	void pushAwards(uint id, uint type, uint num)
	{
        // Zero counts are dropped before either collection is touched.
        if (num < 1)
        {
            return;
        }


        // The icon list merges on the item's m_uID and m_Type and adds to m_uCount. A first match
        // has its count set to num.
        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)(int)type, id);
        if (rewardItem != null)
        {
            bool isFind = false;
            for (int j = 0; j < m_awrdsAll.Count; ++j)
            {
                if (m_awrdsAll[j].m_uID == rewardItem.m_uID && m_awrdsAll[j].m_Type == rewardItem.m_Type)
                {
                    isFind = true;
                    m_awrdsAll[j].m_uCount += num;
                    break;
                }
            }

            if (!isFind)
            {
                rewardItem.m_uCount = num;
                m_awrdsAll.Add(rewardItem);
            }
        }

        // The claim list is filled even when GetRewardItem returns null. Convert.ToByte throws
        // OverflowException for a type above 255.
        UIGetRewards.RewardInfo pRewardInfo = new UIGetRewards.RewardInfo();
        pRewardInfo.id = id;
        pRewardInfo.itemtype = Convert.ToByte(type);
        pRewardInfo.num = num;


        if (pRewardInfo != null)
        {
            bool nIsFind = false;
            for (int j = 0; j < m_listReward.Count; ++j)
            {
                if (m_listReward[j].id == pRewardInfo.id && m_listReward[j].itemtype == pRewardInfo.itemtype)
                {
                    nIsFind = true;
                    m_listReward[j].num += num;
                    break;
                }
            }

            if (!nIsFind)
            {
                m_listReward.Add(pRewardInfo);
            }
        }
			
	}
	
	void calculateCharAreaContentHight(UIText pSender)
	{
		UIList.Element pData = (UIList.Element)pSender.m_UserData;
        if (pData == null)
        {
            return;
        }

		// A row grows to the rendered text height plus 10 only when the text is taller. For
		// example, 46 over a 40 row gives 56. Then the list is resized and scrolled to the bottom
		// again.
		float fHeigh = pSender.m_fRenderHeight;
		if (fHeigh > pData.m_fSize)
		{
			pData.m_fSize = fHeigh + 10;
		}
		m_awardsTips.AdjustSize();
		float pfSize = m_awardsTips.m_fElementSize;
        float listSize = m_awardsTips.m_fListSize;
		if (pfSize > listSize)
		{
			float sl = pfSize - listSize;
			m_awardsTips.m_Scroll.SetSlider(sl);
		}
	}
	
	void onAwardClick(Item.Config rewardItem)
	{
        if(rewardItem == null)
        {
            return;
        }
		
		// The detail window gets the merged count shown on the icon.
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, (int)(rewardItem.m_uCount));

	}
	
	
	void lingQu()
	{
		string str = "";
		// Builds "type-id-num" entries joined by ";". For example, (1,100,5) and (2,7,1) become
		// "1-100-5;2-7-1". An empty reward list opens nothing.
		for (int i = 0; i < m_listReward.Count; ++i)
		{
			str += m_listReward[i].itemtype;
			str += "-";
			str += m_listReward[i].id;
			str += "-";
			str += m_listReward[i].num;
			if (i != m_listReward.Count - 1)
			{
				str += ";";
			}
		}
		if (str.Length > 0)
		{
			IGameUI<UIStarOneKeyGet>.Instance(true).showAwardsInfo(str, false, m_checkInfo.m_landid);
		}

	}
	
	void zhengBao()
	{
        // The request is sent only while getBaoDongZhengYaTimes reports at least one use left;
        // otherwise a tip is shown.
        if (StarManage.getBaoDongZhengYaTimes() < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_4"));
            return;
        }
        StarManage.zhengYaBaoDong(StarManage.getLandPlayerUUID(), m_checkInfo.m_landid);
	}

	internal void zhengYaBaoDongVisible()
	{
		// Hides the suppress button and its label.
		m_baoDong.SetVisible(false);
		m_baoDongText.SetVisible(false);
	}
	
	internal void zhengYaBaoDong(uint unbind)
	{
		// Hides the button and the effects, then arms the 0.1 s delay that checkPlayBaoDongAction
		// uses to open the awards window.
		m_baoDong.SetVisible(false);
		m_baoDongText.SetVisible(false);
        HideBaoDongTeXiao();
        string str = string.Format(StringManager.GetString("STAR_FRIEND_CHECK_6"), unbind);
        m_playBaoDongAction = 0.1f;
	}
	
	
	string getObjectRenderPos()
	{
        int nIndex = 0;
        while (true)
        {
            // Random.Range with ints excludes its upper bound, so Length - 2 gives indices 0 to 7.
            // The loop redraws until the index differs from the current spot.
            nIndex = UnityEngine.Random.Range(0, m_objectRederPosRot.Length - 2);
            if (m_currPos != nIndex)
            {
                break;
            }
        }
        m_currPos = nIndex;

		// When the countdown has finished, the pick is replaced by index 8.
		if (m_checkInfo.m_lefttime < 1)
		{
			m_currPos = m_objectRederPosRot.Length - 2;
		}

		return m_objectRederPosRot[m_currPos];
	}

    void showObjectPlayAnimation()
    {
    }
	
	void showObjectRender()
	{
		string values = getObjectRenderPos();
		string[] valuesPos = values.Split('/');
        // The string is split on '/' into three position values followed by three Euler angles in
        // degrees.
        float px = (float)Convert.ToDouble(valuesPos[0]);
        float py = (float)Convert.ToDouble(valuesPos[1]);
        float pz = (float)Convert.ToDouble(valuesPos[2]);
        Vector3 pos = new Vector3(px, py, pz);

        float rx = (float)Convert.ToDouble(valuesPos[3]);
        float ry = (float)Convert.ToDouble(valuesPos[4]);
        float rz = (float)Convert.ToDouble(valuesPos[5]);
        Vector3 rota = new Vector3(rx, ry, rz);
        Quaternion quaternion = Quaternion.Euler(rota);

        m_ObjectRender.SetPosition(pos);
        m_ObjectRender.SetRotation(quaternion);


        // When time is up, the model stays visible at index 8 and plays daiji_zhanli_teshu. No
        // show timer is set, so the loop stops there.
        if (m_checkInfo.m_lefttime < 1)
        {
            m_showObjectRenderLeftTime = 0.0f;
            m_ObjectRender.PlayAnim("daiji_zhanli_teshu", 0.3f, 0, true);
            m_ObjectRender.SetVisible(true);
            m_getAnimationTime = true;
            m_teShuAnimation = true;
            return;
        }


        // Otherwise the 1 s show timer starts and showObgectRendOp carries on the loop.
        m_showObjectRenderLeftTime = m_showObjectRenderTotalTime;
        m_ObjectRender.PlayAnim("daiji_zhanli", 0.3f, 0, true);
    }

    List<string> getBaoDongPos()
    {
        List<string> tempArray = new List<string>();
        int nIndex = 0;
        while(true)
        {
            // Draws indices 0 to 13 until six distinct strings are collected, one for each slot in
            // m_BaoDongEeffectID.
            nIndex = UnityEngine.Random.Range(0, m_objectBaoLuanRederPosRot.Length - 2);
            bool isFind = false;
            for(int i = 0; i < tempArray.Count;++i)
            {
                if(tempArray[i] == m_objectBaoLuanRederPosRot[nIndex])
                {
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            { 
                tempArray.Add(m_objectBaoLuanRederPosRot[nIndex]);
                if (tempArray.Count >= 6)
                {
                    break;
                }
            }
        }
        return tempArray;
    }

    void ShowBaoDongTeXiao()
    {

        List<string> tempList = getBaoDongPos();
        for(int i = 0; i < m_BaoDongEeffectID.Length;++i)
        {
            // Only empty slots are filled, so calling showEvent again keeps existing effects.
            if (m_BaoDongEeffectID[i] == 0)
            {
                string[] valuesPos = tempList[i].Split('/');
                float px = (float)Convert.ToDouble(valuesPos[0]);
                float py = (float)Convert.ToDouble(valuesPos[1]);
                float pz = (float)Convert.ToDouble(valuesPos[2]);
                Vector3 pos = new Vector3(px, py, pz);


                // The effect id is 36 or 37, since the upper bound is excluded.
                uint eId = (uint)UnityEngine.Random.Range(36, 38);
                m_BaoDongEeffectID[i] = EffectManager.PlayEffect(eId, pos, pos, null, null, 0, 1);
            }
        }
    }



    void HideBaoDongTeXiao()
    {
        // Removes each live effect and zeroes its slot, so a later ShowBaoDongTeXiao fills every
        // slot again.
        for (int i = 0; i < m_BaoDongEeffectID.Length; ++i )
        {
            if (m_BaoDongEeffectID[i] != 0)
            {
                 EffectManager.RemoveEffect(m_BaoDongEeffectID[i]);
                 m_BaoDongEeffectID[i] = 0;
            }
        }
    }




    void zhanKai()
    { 
        // Each click flips the target state.
        if(!m_isBig)
        {
            m_isBig = true;
        }
        else
        {
            m_isBig = false;
        }

        // An idle animation gets the full 0.2 s. A click during an animation mirrors the remaining
        // time so the panel turns back from where it is. For example, 0.05 s left while expanding
        // gives an offset of 192*0.75=144, and collapsing with 0.15 s also starts at 144.
        if (m_timeZhanKai <= 0.0f)
        {
            m_timeZhanKai = m_timeTotalZhanKai;
        }
        else
        {
            m_timeZhanKai = m_timeTotalZhanKai - m_timeZhanKai;
        }

        // Expanding saves the scroll position so the collapse can put it back; the button image
        // changes to match.
        if (m_isBig)
        {
            m_listDir = m_awardsTips.m_Scroll.m_fSlider;
            m_shangBut.Load("kc_down", "kc_down", "kc_down");
        }
        else
        {
            m_shangBut.Load("kc_up", "kc_up", "kc_up");
        }

        // The panel is passed to UIMeshBuilder.AddBuildMesh after its button image changes.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        m_addTime = 0;

    
    }

    void moveListTips()
    {
        // The animation advances in fixed 0.01 s steps, at most one per frame. At 60 fps, 0.2 s
        // therefore takes 20 frames, or about 0.33 s.
        if (m_timeZhanKai > 0.0f)
        {
            m_addTime += GameRoot.m_fTimeSinceLastFrame;
            if (m_addTime < 0.01f)
            {
                return;
            }

            m_addTime -= 0.01f;

            m_timeZhanKai -= 0.01f;
            if (m_timeZhanKai <= 0.0f)
            {
                m_timeZhanKai = 0.0f;
            }

            float addDir = 0.0f;
            if (!m_isBig)
            {
                addDir = m_dirTotalZhanKai * (m_timeZhanKai / m_timeTotalZhanKai);
            }
            else
            {
                addDir = m_dirTotalZhanKai * ((m_timeTotalZhanKai - m_timeZhanKai) / m_timeTotalZhanKai);
            }

            // Images 0 and 1 move up by the offset.
            for (int i = 0; i < 2; ++i)
            {
                m_backImage[i].m_Rect.m_fLeft = m_rectBackImage[i].m_fLeft;
                m_backImage[i].m_Rect.m_fRight = m_rectBackImage[i].m_fRight;
                m_backImage[i].m_Rect.m_fTop = m_rectBackImage[i].m_fTop - addDir;
                m_backImage[i].m_Rect.m_fBottom = m_rectBackImage[i].m_fBottom - addDir;
                m_backImage[i].InitPosition();
            }


            // Images 2 and 3 stretch from image 0's moved bottom down to its original bottom,
            // filling the gap.
            for (int i = 2; i < 4; ++i)
            {
                m_backImage[i].m_Rect.m_fLeft = m_rectBackImage[i].m_fLeft;
                m_backImage[i].m_Rect.m_fRight = m_rectBackImage[i].m_fRight;
                m_backImage[i].m_Rect.m_fTop = m_backImage[0].m_Rect.m_fBottom;
                m_backImage[i].m_Rect.m_fBottom = m_rectBackImage[0].m_fBottom;
                m_backImage[i].InitPosition();
            }


            // The list's top moves up while its bottom stays fixed, so the list grows by the
            // offset.
            m_awardsTips.m_Rect.m_fLeft = m_rectList.m_fLeft;
            m_awardsTips.m_Rect.m_fRight = m_rectList.m_fRight;
            m_awardsTips.m_Rect.m_fTop = m_rectList.m_fTop - addDir;
            m_awardsTips.m_Rect.m_fBottom = m_rectList.m_fBottom;
            m_awardsTips.InitPosition();
            m_awardsTips.Initialize();


            m_shangBut.m_Rect.m_fLeft = m_rectShangBut.m_fLeft;
            m_shangBut.m_Rect.m_fRight = m_rectShangBut.m_fRight;
            m_shangBut.m_Rect.m_fTop = m_rectShangBut.m_fTop - addDir;
            m_shangBut.m_Rect.m_fBottom = m_rectShangBut.m_fBottom - addDir;
            m_shangBut.InitPosition();


            // During a collapse the saved scroll position is applied every step. Once the panel is
            // fully collapsed, the saved value is reset to 0.
            if (!m_isBig)
            {
                m_awardsTips.m_Scroll.SetSlider(m_listDir);
            }

            if (m_timeZhanKai <= 0.0f)
            {
                if (!m_isBig)
                {
                    m_listDir = 0.0f;
                }
            }
            m_awardsTips.AdjustSize();
        }
    }


    void checkListActive()
    {
        // Once the user stops scrolling, the slider value is saved so the next collapse puts back
        // the latest position.
        if(!m_awardsTips.m_Scroll.m_bRolling)
        {
            if (m_need_move)
            {
                m_need_move = false;
                m_listDir = m_awardsTips.m_Scroll.m_fSlider;
            }
        }
        else
        {
            m_need_move = true;
        }
    }

    void OnKeJiClick()
    {
        // Opens UIStarKeJi with the exploit info found by showCheckStarInfo.
        IGameUI<UIStarKeJi>.Instance(true).ShowKeJiInfo(m_starExploitInfo);
    }




}
