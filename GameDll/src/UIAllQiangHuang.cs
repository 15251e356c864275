/*
 * Runs a hub panel of upgrade shortcuts for the formation slot the player selects. The panel has a
 * ring of six formation heads, five partner-upgrade buttons, four equipment and faBao upgrade
 * buttons, a 3D model of the selected character and a timed chat bubble. OnCreate fetches and
 * wires the controls, then calls ShowPartnerList, which fills the ring and selects slot 0 through
 * UpdateHeadSelectedState. That selection sets m_uCurSelPartnerIndex, which both button handlers
 * read to find the slot's partner, equipment or faBao before opening the matching panel. OnUpdate
 * drives the per-frame timers: the delayed row-by-row slide-in of the buttons, the model fade and
 * the chat bubble cycle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Each value is both an index into the four m_zhuangBei arrays and the argument
/// OnButtonZhuangBeiType switches on. Values 0 and 1 route to equipment panels and values 2 and 3
/// to faBao panels. The last value plus one sizes the arrays, so adding a value grows them, but the
/// 4 hard-coded in OnCreate and OnUpdate must change with it.
/// </summary>
enum ALLQIANGHUANGMOVETYPE_ZHUANGBEI
{
    ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0,
    ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1,
    ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2,
    ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3,
};

/// <summary>
/// Each value is both an index into the five m_huoBan arrays and the page selector in
/// OnButtoHuoBanType. The last value plus one sizes the arrays, so the loop bound of 5 in OnCreate
/// and OnUpdate must stay in step with it.
/// </summary>
enum ALLQIANGHUANGMOVETYPE_HUOBAN
{
    ALLQIANGHUANGMOVETYPE_HUOBAN_0,
    ALLQIANGHUANGMOVETYPE_HUOBAN_1,
    ALLQIANGHUANGMOVETYPE_HUOBAN_2,
    ALLQIANGHUANGMOVETYPE_HUOBAN_3,
    ALLQIANGHUANGMOVETYPE_HUOBAN_4,
};

class UIAllQiangHuang : IGameUI<UIAllQiangHuang>
{
    UIPanel m_uiPanel = null;
    UIButton m_close = null;
    UIObject3D m_role;
    /// <summary>
    /// Four equipment button groups, one slot per ZHUANGBEI value. Each index has a button, a head
    /// icon, a name and a level text, and OnCreate and OnUpdate always treat the four arrays of an
    /// index together.
    /// </summary>
    UIButton[] m_zhuangBeiAll = new UIButton[(int)ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3 + 1];
    UIIcon[] m_zhuangBeiAllHead = new UIIcon[(int)ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3 + 1];
    UIText[] m_zhuangBeiAllName = new UIText[(int)ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3 + 1];
    UIText[] m_zhuangBeiAllLevel = new UIText[(int)ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3 + 1];

    /// <summary>
    /// Five partner button groups, one slot per HUOBAN value. They are filled in the same loop as
    /// the equipment groups, which covers index 4 only for these arrays.
    /// </summary>
    UIButton[] m_huoBanAll = new UIButton[(int)ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4 + 1];
    UIIcon[] m_huoBanAllHead = new UIIcon[(int)ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4 + 1];
    UIText[] m_huoBanAllName = new UIText[(int)ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4 + 1];
    UIText[] m_huoBanAllLevel = new UIText[(int)ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4 + 1];

    internal float[] m_waitTime = { 0, 0.1f, 0.2f, 0.1f, 0 };
    internal float[] m_waitTime1 = { 0, 0.1f, 0.1f, 0 };
    /// <summary>
    /// Fade progress of the role model, in seconds from 0 to 2. OnUpdate only advances it while it
    /// is below 2, so the starting value of 2 means no fade is running.
    /// </summary>
    float m_leftTime = 2f;
    bool m_startMove = false;
    List<AllQiangHuangMoveData> m_moveObjec = new List<AllQiangHuangMoveData>();
    float m_moveTime = 0.6f;
    List<string> m_list_string = new List<string>();
    UIImage m_chatBack = null;
    UIImage m_chatBack1 = null;
    UIImage m_chatBack2 = null;
    UIText m_chatText = null;
    /// <summary>
    /// Set only when the fade in OnUpdate reaches 2 seconds. From then on messageTextShow1 runs
    /// every frame.
    /// </summary>
    bool m_canShowChat = false;
    /// <summary>
    /// Countdown for the current chat bubble. It is reset to m_showSwapTime each time a new message
    /// is shown.
    /// </summary>
    float m_showChatLeftTime = 0f;
    /// <summary>
    /// Length of one chat cycle in seconds. The visibility thresholds in messageTextShow and
    /// messageTextShow1 are measured back from this value.
    /// </summary>
    float m_showSwapTime = 7.0f;
    /// <summary>
    /// Full size of the chat background, captured once in OnCreate. The grow animation rebuilds the
    /// rect from these values each frame, so the scale does not compound.
    /// </summary>
    float m_width = 0f;
    float m_hight = 0f;
    uint m_fontSize = 0;
    /// <summary>
    /// Guards the hide step so the bubble is hidden only once per cycle. showChatText and
    /// showChatText1 clear it.
    /// </summary>
    bool m_isMove = false;
    /// <summary>
    /// Time accumulated toward the next row of the slide-in. It carries over leftover time between
    /// rows.
    /// </summary>
    float m_StartAddMoveTime = 0.0f;
    bool m_icon_start = false;
    /// <summary>
    /// Base gap before each slide-in row. OnUpdate adds 0.04 s per row index on top of it.
    /// </summary>
    float m_moveTotalTime = 0.05f;
    /// <summary>
    /// Next row index to slide in. Rows 0 to 4 hold partner buttons and rows 0 to 3 also hold
    /// equipment buttons.
    /// </summary>
    int m_currIdxMove = 0;

    UIList m_listPartner = null;
    /// <summary>
    /// Formation slot shown in the model and used by both button handlers. It stays -1 until
    /// ShowPartnerList's UpdateHeadSelectedState(0) finds formation data for slot 0.
    /// </summary>
    internal int m_uCurSelPartnerIndex = -1;
    private UIText m_partnerName = null;
	/// <summary>
	/// Delay in seconds before the slide-in starts. OnUpdate counts it down to 0 and then sets
	/// m_icon_start.
	/// </summary>
	float m_waitTimeForMove = 0.2f;
	
	/// <summary>
	/// Builds the panel from its layout file and fetches the controls by name. Every button group
	/// starts hidden so OnUpdate can reveal it during the slide-in. Setup stops at the first
	/// missing control, leaving everything after that point unwired.
	/// </summary>
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiAllQingHuang.xml");
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uiAllQingHuang.xml is error");
			return;
		}
		
		m_close					= (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
		m_role					= (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        m_chatBack  = (UIImage)m_uiPanel.GetObject("messageBack", UIObject.UIObjectType.Image);
        m_chatBack1 = (UIImage)m_uiPanel.GetObject("messageBack1", UIObject.UIObjectType.Image);
        m_chatBack2 = (UIImage)m_uiPanel.GetObject("messageBack2", UIObject.UIObjectType.Image);
        m_chatText  = (UIText)m_uiPanel.GetObject("messageText", UIObject.UIObjectType.Text);
        m_partnerName = (UIText)m_uiPanel.GetObject("partner_name", UIObject.UIObjectType.Text);
        // m_chatBack1 and m_chatBack2 are not part of this check, although both are used further
        // down and in the chat methods.
        if(m_close == null || m_role == null || m_chatBack == null || m_chatText == null)
        {
            Debug.Log("ui/uiAllQingHuang.xml is error");
            return;
        }

        m_close.m_pCallBack = OnClickClose;

        // The partner ring is laid out as a circular list with a radius of 380 and a circle
        // percent of 0.4. These values are set before ShowPartnerList adds the lines.
        m_listPartner           = (UIList)m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List);
        m_listPartner.m_fRadius          = 380;
        m_listPartner.m_bCircle          = true;
        m_listPartner.m_bCircleRightBottom = false;
        m_listPartner.m_fCirclePercent = 0.4f;
        m_listPartner.m_bClipOut         = false;
        string strButtonName = "";
        // One loop covers both groups. Index 0 to 3 fetches an equipment group and a partner
        // group, and index 4 fetches only a partner group. The same pass also loads the four chat
        // strings ALLQIANGHUANG_0 to ALLQIANGHUANG_3 into m_list_string.
        for(int i = 0;i < 5;i++)
        {
            if(i < 4)
            {
                strButtonName = "zhuangBei_" + i.ToString();
                m_zhuangBeiAll[i] = (UIButton)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Button);

                strButtonName = "zhuangBei_item" + i.ToString();
                m_zhuangBeiAllHead[i] = (UIIcon)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Icon);
                strButtonName = "zhuangBei_wz" + i.ToString();
                m_zhuangBeiAllName[i] = (UIText)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Text);
                strButtonName = "zhuangBei_level" + i.ToString();
                m_zhuangBeiAllLevel[i] = (UIText)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Text);
                if (m_zhuangBeiAllName[i] == null || m_zhuangBeiAllHead[i] == null || m_zhuangBeiAll[i] == null || m_zhuangBeiAllLevel[i] == null)
                {
                    Debug.Log("ui/uiAllQingHuang.xml is error");
                    return;
                }

                m_zhuangBeiAll[i].SetVisible(false);
                m_zhuangBeiAllName[i].SetVisible(false);
                m_zhuangBeiAllHead[i].SetVisible(false);
                m_zhuangBeiAllLevel[i].SetVisible(false);
            }

            strButtonName = "huoban_" + i.ToString();
            m_huoBanAll[i] = (UIButton)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Button);

            strButtonName = "icon_head" + i.ToString();
            m_huoBanAllHead[i] = (UIIcon)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Icon);
            strButtonName = "icon_wz" + i.ToString();
            m_huoBanAllName[i] = (UIText)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Text);
            strButtonName = "icon_level" + i.ToString();
            m_huoBanAllLevel[i] = (UIText)m_uiPanel.GetObject(strButtonName, UIObject.UIObjectType.Text);

            if (m_huoBanAll[i] == null || m_huoBanAllHead[i] == null || m_huoBanAllName[i] == null || m_huoBanAllLevel[i] == null)
            {
                Debug.Log("ui/uiAllQingHuang.xml is error");
                return;
            }

            m_huoBanAll[i].SetVisible(false);
            m_huoBanAllName[i].SetVisible(false);
            m_huoBanAllHead[i].SetVisible(false);
            m_huoBanAllLevel[i].SetVisible(false);

            if (i < 4)
            {
                m_list_string.Add(StringManager.GetString("ALLQIANGHUANG_" + i.ToString()));
            }        
        }

        m_chatBack.SetVisible(false);
        m_chatText.SetVisible(false);
        m_chatBack2.SetVisible(false);
        m_chatBack1.SetVisible(false);

        // The chat background's size and the text's font size are stored before any scaling, so
        // later frames can scale from the original size.
        m_width = m_chatBack.m_fWidth;
        m_hight = m_chatBack.m_fHeight;
        m_fontSize = m_chatText.m_uFontSize;

        // Each partner button has its own OpenLimit id. If the required level is above
        // RoleInfo.m_uLevel, the button gets the required-level text, state 2, a disabled head and
        // a grey name, and no callback. Otherwise the button, head and name all route to
        // OnButtoHuoBanType with that button's value. A null limit item counts as unlocked.
        OpenLimit.LimitItem item = OpenLimit.GetOpenLimit(3);
        if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
        {
            m_huoBanAllLevel[0].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
            m_huoBanAll[0].SetState(2);
            m_huoBanAllHead[0].SetEnable(false);
            m_huoBanAllName[0].SetDefaultColor(0xFF979797);
            m_huoBanAllLevel[0].m_UserData = 0;
        }
        else
        {
            m_huoBanAll[0].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_0);
            m_huoBanAllHead[0].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_0);
            m_huoBanAllName[0].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_0);
            m_huoBanAllName[0].SetDefaultColor(0xffffffff);
            m_huoBanAll[0].SetState(0);
        }

        item = OpenLimit.GetOpenLimit(5);
        if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
        {
            m_huoBanAllLevel[1].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
            m_huoBanAll[1].SetState(2);
            m_huoBanAllHead[1].SetEnable(false);
            m_huoBanAllName[1].SetDefaultColor(0xFF979797);
        }
        else
        {
            m_huoBanAll[1].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_1);
            m_huoBanAllHead[1].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_1);
            m_huoBanAllName[1].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_1);
            m_huoBanAllName[1].SetDefaultColor(0xffffffff);
            m_huoBanAll[1].SetState(0);
        }

        item = OpenLimit.GetOpenLimit(7);
        if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
        {
            m_huoBanAllLevel[2].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
            m_huoBanAll[2].SetState(2);
            m_huoBanAllHead[2].SetEnable(false);
            m_huoBanAllName[2].SetDefaultColor(0xFF979797);
        }
        else
        {
            m_huoBanAll[2].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_2);
            m_huoBanAllHead[2].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_2);
            m_huoBanAllName[2].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_2);
            m_huoBanAllName[2].SetDefaultColor(0xffffffff);
            m_huoBanAll[2].SetState(0);
        }

        item = OpenLimit.GetOpenLimit(22);
        if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
        {
            m_huoBanAllLevel[3].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
            m_huoBanAll[3].SetState(2);
            m_huoBanAllHead[3].SetEnable(false);
            m_huoBanAllName[3].SetDefaultColor(0xFF979797);
        }
        else
        {
            m_huoBanAll[3].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_3);
            m_huoBanAllHead[3].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_3);
            m_huoBanAllName[3].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_3);
            m_huoBanAllName[3].SetDefaultColor(0xffffffff);
            m_huoBanAll[3].SetState(0);
        }

        item = OpenLimit.GetOpenLimit(26);
        if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
        {
            m_huoBanAllLevel[4].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
            m_huoBanAll[4].SetState(2);
            m_huoBanAllHead[4].SetEnable(false);
            m_huoBanAllName[4].SetDefaultColor(0xFF979797);
        }
        else
        {
            m_huoBanAll[4].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4);
            m_huoBanAllHead[4].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4);
            m_huoBanAllName[4].m_pCallBack = () => OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4);
            m_huoBanAllName[4].SetDefaultColor(0xffffffff);
            m_huoBanAll[4].SetState(0);
        }

        {
            m_zhuangBeiAll[0].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0);
            m_zhuangBeiAllHead[0].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0);
            m_zhuangBeiAllName[0].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0);
            m_zhuangBeiAllName[0].SetDefaultColor(0xffffffff);
            m_zhuangBeiAll[0].SetState(0);

            item = OpenLimit.GetOpenLimit(18);
            if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
            {
                m_zhuangBeiAllLevel[1].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
                m_zhuangBeiAll[1].SetState(2);
                m_zhuangBeiAllHead[1].SetEnable(false);
                m_zhuangBeiAllName[1].SetDefaultColor(0xFF979797);
            }
            else
            {
                m_zhuangBeiAll[1].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1);
                m_zhuangBeiAllHead[1].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1);
                m_zhuangBeiAllName[1].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1);
                m_zhuangBeiAllName[1].SetDefaultColor(0xffffffff);
                m_zhuangBeiAll[1].SetState(0);
            }

            m_zhuangBeiAll[2].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2);
            m_zhuangBeiAllHead[2].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2);
            m_zhuangBeiAllName[2].SetDefaultColor(0xffffffff);
            m_zhuangBeiAll[2].SetState(0);

            item = OpenLimit.GetOpenLimit(33);
            if (item != null && item.m_nOpenLevel > RoleInfo.m_uLevel)
            {
                m_zhuangBeiAllLevel[3].SetText(item.m_nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
                m_zhuangBeiAll[3].SetState(2);
                m_zhuangBeiAllHead[3].SetEnable(false);
                m_zhuangBeiAllName[3].SetDefaultColor(0xFF979797);
            }
            else
            {
                m_zhuangBeiAll[3].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3);
                m_zhuangBeiAllHead[3].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3);
                m_zhuangBeiAllName[3].m_pCallBack = () => OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3);
                m_zhuangBeiAllName[3].SetDefaultColor(0xffffffff);
                m_zhuangBeiAll[3].SetState(0);
            }

            // The ring is filled only after the buttons are wired, because ShowPartnerList ends by
            // selecting slot 0, which sets the state of partner button 0.
            ShowPartnerList();
        }

        {
            // The currency bar is asked for four entries: level, combat power, money and diamonds.
            // It is then attached to this panel through SetParentPanel.
            List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
            list.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
            list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
            list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
            list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
            IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200f);
            IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        }
    }

    /// <summary>
    /// Destroys the panel that OnCreate created.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Per-frame driver with three timers. First comes the model fade, which ends by starting the
    /// chat cycle. Next comes the slide-in of the button rows, then the chat bubble update. The
    /// delay countdown runs last, so m_icon_start switches on at the end of a frame and the first
    /// row is added on a later frame.
    /// </summary>
    internal override void OnUpdate()
    {        
        if (m_leftTime < 2f)
        {
            m_leftTime = m_leftTime + GameRoot.m_fTimeSinceLastFrame;
            if(m_leftTime > 2f)
            {
                m_leftTime = 2f;
                // When the fade finishes, the first message is shown (isFirst uses
                // ALLQIANGHUANG_3) and the chat cycle is enabled.
                showChatText1(true);
                m_canShowChat = true;
            }

            // The curve is -0.5 * (cos(pi * t / 2) - 1) with t from 0 to 2. At t = 0 it gives 0,
            // at t = 1 it gives 0.5 and at t = 2 it gives 1. The same percent is used for the
            // colour blend and for the alpha.
            float percent = (-0.5f) * ((float)Math.Cos(Math.PI * m_leftTime / 2.0f) - 1);
            m_role.m_RenderInstance.SetColorPercent(percent, new Color(1.0f, 1.0f, 1.0f, percent));
        }

        if (m_icon_start)
        {
            
            m_StartAddMoveTime += GameRoot.m_fTimeSinceLastFrame;
            // Each row waits m_moveTotalTime + index * 0.04 s, but only m_moveTotalTime is
            // subtracted, so the rest carries over. Traced with no frame overshoot: row 0 fires at
            // 0.05 and leaves 0. Row 1 needs 0.09 and leaves 0.04. Row 2 needs 0.13 and leaves
            // 0.08. After the first row, rows therefore arrive about 0.09 s apart.
            if (m_StartAddMoveTime >= m_moveTotalTime + (m_currIdxMove * 0.04))
            {
                m_StartAddMoveTime -= m_moveTotalTime;
                if (m_currIdxMove < 5)
                {
                    if (m_currIdxMove == 0)
                    {
                        // Partner button 0 is queued with 0.1, while every other part of the rows
                        // is queued with 0.9.
                        UIObjectMove.addMoveObject(m_uiPanel, m_huoBanAll[m_currIdxMove], MoveObjectType.MoveObjectType_top, 0.1f);
                    }
                    else
                    {
                        UIObjectMove.addMoveObject(m_uiPanel, m_huoBanAll[m_currIdxMove], MoveObjectType.MoveObjectType_top, 0.9f);
                    }
                    UIObjectMove.addMoveObject(m_uiPanel, m_huoBanAllHead[m_currIdxMove], MoveObjectType.MoveObjectType_top, 0.9f);
                    UIObjectMove.addMoveObject(m_uiPanel, m_huoBanAllName[m_currIdxMove], MoveObjectType.MoveObjectType_top, 0.9f);
                    UIObjectMove.addMoveObject(m_uiPanel, m_huoBanAllLevel[m_currIdxMove], MoveObjectType.MoveObjectType_top, 0.9f);

                    m_huoBanAll[m_currIdxMove].SetVisible(true);
                    m_huoBanAllHead[m_currIdxMove].SetVisible(true);
                    m_huoBanAllName[m_currIdxMove].SetVisible(true);
                    m_huoBanAllLevel[m_currIdxMove].SetVisible(true);
                }
                
                // Equipment rows stop at index 3, so the fifth step reveals only partner row 4.
                if (m_currIdxMove < 4)
                {
                    UIObjectMove.addMoveObject(m_uiPanel,  m_zhuangBeiAll[m_currIdxMove], MoveObjectType.MoveObjectType_left, 0.9f);
                    UIObjectMove.addMoveObject(m_uiPanel, m_zhuangBeiAllHead[m_currIdxMove], MoveObjectType.MoveObjectType_left, 0.9f);
                    UIObjectMove.addMoveObject(m_uiPanel, m_zhuangBeiAllName[m_currIdxMove], MoveObjectType.MoveObjectType_left, 0.9f);
                    UIObjectMove.addMoveObject(m_uiPanel, m_zhuangBeiAllLevel[m_currIdxMove], MoveObjectType.MoveObjectType_left, 0.9f);

                    m_zhuangBeiAll[m_currIdxMove].SetVisible(true);
                    m_zhuangBeiAllHead[m_currIdxMove].SetVisible(true);
                    m_zhuangBeiAllName[m_currIdxMove].SetVisible(true);
                    m_zhuangBeiAllLevel[m_currIdxMove].SetVisible(true);
                }

                m_currIdxMove++;
                // After index 4 the slide-in turns itself off and does not restart, because
                // nothing here sets m_icon_start again.
                if(m_currIdxMove >= 5)
                {
                    m_icon_start = false;
                }
            }
        }

        {
            if (m_canShowChat)
            {
                messageTextShow1();
            }
        }
        if(m_waitTimeForMove > 0f)
        {
			m_waitTimeForMove-=GameRoot.m_fTimeSinceLastFrame;
			if(m_waitTimeForMove <= 0f)
			{
				m_waitTimeForMove = 0f;
				m_icon_start = true;
			}
        }
    }

    /// <summary>
    /// Chat cycle using all three background images. It counts down m_showChatLeftTime each frame.
    /// Once three seconds of the cycle have passed (left &lt;= m_showSwapTime - 3, which is 4 s),
    /// the bubble is hidden once. When the countdown reaches zero, showChatText1 shows a new
    /// message and restarts the cycle. With m_showSwapTime at 7 this gives 3 s visible and 4 s
    /// hidden.
    /// </summary>
    void messageTextShow1()
    {
        m_showChatLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_showChatLeftTime > 0)
        {
            if (m_showChatLeftTime <= m_showSwapTime - 3 && !m_isMove)
            {
               m_chatBack.SetVisible(false);
               m_chatBack1.SetVisible(false);
               m_chatBack2.SetVisible(false);
               m_chatText.SetVisible(false);

                m_isMove = true;
            }
        }
        else
        {
            showChatText1();
        }
    }

    /// <summary>
    /// Chat cycle variant that uses only m_chatBack and grows it in. During the first second, while
    /// left &gt;= m_showSwapTime - 1, the scale radio = m_showSwapTime - left rises from 0 to 1.
    /// The background rect is rebuilt around its current centre from the stored m_width and
    /// m_hight, and the font scale is set to the same value. Hiding after three seconds and
    /// restarting at zero work as in messageTextShow1.
    /// </summary>
    void messageTextShow()
    {
        m_showChatLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_showChatLeftTime > 0)
        {
            if (m_showChatLeftTime >= m_showSwapTime - 1)
            {
                float radio = m_showSwapTime - m_showChatLeftTime;

                // The centre is read from the rect as it is now, so scaling keeps the bubble
                // centred wherever it was placed. For example, a 200 by 80 background at radio 0.5
                // becomes 100 by 40 around the same centre.
                float centx = (m_chatBack.m_Rect.m_fRight + m_chatBack.m_Rect.m_fLeft) / 2;
                float centy = (m_chatBack.m_Rect.m_fBottom + m_chatBack.m_Rect.m_fTop) / 2;

                UIRect rct = new UIRect();
                rct.m_fLeft = centx - radio * m_width / 2;
                rct.m_fBottom = centy + radio * m_hight / 2;
                rct.m_fTop = centy - radio * m_hight / 2;
                rct.m_fRight = centx + radio * m_width / 2;

                m_chatBack.m_Rect.SetRect(rct);
                m_chatText.SetFontScale(radio);
                // Called after the rect and font scale change so the panel picks up the new
                // geometry.
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
            else if (m_showChatLeftTime <= m_showSwapTime - 3 && !m_isMove)
            {
                m_chatBack.SetVisible(false);
                m_chatText.SetVisible(false);
                m_isMove = true;
            }
        }
        else
        {
            showChatText();
        }
    }

    /// <summary>
    /// Goes back through GameUIManager, excluding the main UI, and then closes this panel.
    /// </summary>
    void OnClickClose()
    {
        GameUIManager.skipBackExcludeMain();
        IGameUI<UIAllQiangHuang>.Close(false);
    }

    void OnButtonZhuangBei()
    {
    }

    void OnButtonHuoBan()
    {
    }

    /// <summary>
    /// GameUIManager.skipExcludeMain runs first on every call. Types 0 and 1 search the selected
    /// slot for equipment and open the strengthen or refine equipment panel. Types 2 and 3 search
    /// for faBao and open the faBao strengthen or refine panel. Only the first matching item is
    /// used, and with no match the target panel is told to show its empty state. If the slot has no
    /// formation data, no panel is opened, and this panel stays open.
    /// </summary>
    void OnButtonZhuangBeiType(ALLQIANGHUANGMOVETYPE_ZHUANGBEI type)
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, false);
        if (ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0 == type || type == ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1)
        {
            FormationManager.PlayerFormationData fData = FormationManager.GetFormationPosData(m_uCurSelPartnerIndex);
            if (fData != null)
            {
                bool bSuccess = false;
                for (int i = 0; i < fData.m_PosDataList.Count; i++)
                {
                    // Only formation slots whose type runs from weapon to just before faBao are
                    // considered. The first one that resolves to an owned equipment item is opened
                    // on the upgrade or refine page.
                    if (fData.m_PosDataList[i] != null && (int)fData.m_PosDataList[i].m_type < (int)FormationManager.FormationPosType.atkfabao && (int)fData.m_PosDataList[i].m_type >= (int)FormationManager.FormationPosType.weapon)
                    {
                        RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(fData.m_PosDataList[i].m_uuid);
                        if (equip != null)
                        {
                            switch (type)
                            {
                                case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0:
                                    {
                                        IGameUI<ItemEquiQianghua>.Instance().SetEquip(equip);
                                    }
                                    break;
                                case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1:
                                    {
                                        IGameUI<ItemEquipJinglian>.Instance().SetEquip(equip);
                                    }
                                    break;
                            }

                            bSuccess = true;
                            break;
                        }
                    }
                }

                if (!bSuccess)
                {
                    switch (type)
                    {
                        case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0:
                            {
                                IGameUI<ItemEquiQianghua>.Instance().showEmptyItemInfo(false);
                            }
                            break;
                        case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1:
                            {
                                IGameUI<ItemEquipJinglian>.Instance().showEmptyItemInfo(false);
                            }
                            break;
                    }
                }
            }
        }

        if (type == ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2 || type == ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3)
        {
            FormationManager.PlayerFormationData fData = FormationManager.GetFormationPosData(m_uCurSelPartnerIndex);
            if (fData != null)
            {
                bool bSuccess = false;
                for (int i = 0; i < fData.m_PosDataList.Count; i++)
                {
                    // Every slot type from atkfabao upward counts as faBao. This is the complement
                    // of the equipment range checked above.
                    if (fData.m_PosDataList[i] != null && (int)fData.m_PosDataList[i].m_type >= (int)FormationManager.FormationPosType.atkfabao)
                    {
                        RoleItem.FabaoItem equip = RoleItem.GetPlayerFaBao(fData.m_PosDataList[i].m_uuid);
                        if (equip != null)
                        {
                            switch (type)
                            {
                                case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2:
                                    {
                                        IGameUI<ItemFabaoQianghua>.Instance().SetFabao(equip);
                                    }
                                    break;
                                case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3:
                                    {
                                        IGameUI<ItemFabaoJinglian>.Instance().SetFabao(equip);
                                    }
                                    break;
                            }

                            bSuccess = true;
                            break;
                        }
                    }
                }

                // Unlike the equipment branch, showEmptyItemInfo is called here with no argument.
                if (!bSuccess)
                {
                    switch (type)
                    {
                        case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2:
                            {
                                IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
                            }
                            break;
                        case ALLQIANGHUANGMOVETYPE_ZHUANGBEI.ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3:
                            {
                                IGameUI<ItemFabaoJinglian>.Instance().showEmptyItemInfo();
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the partner panel on the page chosen by the button, for the partner in the selected
    /// formation slot. The partner list passed on is ordered in four groups: partners whose config
    /// position is "first" keep their m_ListPartners order, then partners on the formation, then
    /// helpers, then all others. The last three groups are each sorted with
    /// UIPartnerList.PartnerComparer.
    /// </summary>
    void OnButtoHuoBanType(ALLQIANGHUANGMOVETYPE_HUOBAN type)
    {
        List<RolePartner.PartnerItem> orderedPartners = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> formationPartners = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> helperPartners = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> otherPartners = new List<RolePartner.PartnerItem>();
        foreach (RolePartner.PartnerItem listedPartner in RolePartner.m_ListPartners)
        {
            RolePartner.PartnerItem partner = listedPartner;
            // The checks run in order, so a partner whose position is "first" never lands in the
            // formation or helper group, even if it is on the formation.
            if (partner.m_Config.m_strPos == "first")
            {
                orderedPartners.Add(partner);
            }
            else if (FormationManager.IfPartnerOnFormation(partner.uuid))
            {
                formationPartners.Add(partner);
            }
            else if (FormationManager.IfPartnerOnHelp(partner.uuid))
            {
                helperPartners.Add(partner);
            }
            else
                otherPartners.Add(partner);
        }
        UIPartnerList.PartnerComparer comparer = new UIPartnerList.PartnerComparer();
        formationPartners.Sort(comparer);
        helperPartners.Sort(comparer);
        otherPartners.Sort(comparer);		
        orderedPartners.AddRange(formationPartners);
        orderedPartners.AddRange(helperPartners);
        orderedPartners.AddRange(otherPartners);
        string strPartner = "";
        FormationManager.PlayerFormationData fData = FormationManager.GetFormationPosData(m_uCurSelPartnerIndex);
        if (fData != null)
        {
            // Button 0 with slot 0 selected leaves strPartner empty, and missing formation data
            // does the same. Both cases return below without closing this panel.
            if (type == ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_0 && m_uCurSelPartnerIndex == 0)
            {
                strPartner = "";
            }
            else
                strPartner = fData.GetPosData(FormationManager.FormationPosType.partner);
        }

        if (strPartner == "")
            return;

        // This panel is closed before the switch. The selected index is copied to a local so the
        // close callback can restore the same slot on whatever instance IGameUI returns when
        // UIPartnerMain closes.
        IGameUI<UIAllQiangHuang>.Close(false);
        int nCurSelIndex = m_uCurSelPartnerIndex;
        switch (type)
        {
            case ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_0:
                {	
                    if (strPartner != "")
                    {
                        IGameUI<UIPartnerMain>.Instance().ShowPartner(orderedPartners, strPartner, UIPartnerMain.PageType.E_LEVEL_UP);
                        // When the partner panel closes, this panel is reopened through IGameUI
                        // and the saved slot is selected again.
                        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () => IGameUI<UIAllQiangHuang>.Instance().UpdateHeadSelectedState(nCurSelIndex);
                    }
                }
                break;
            case ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_1:
                {					
                    if (strPartner != "")
                    {
                        IGameUI<UIPartnerMain>.Instance().ShowPartner(orderedPartners, strPartner, UIPartnerMain.PageType.E_ADVANCE);
                        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () => IGameUI<UIAllQiangHuang>.Instance().UpdateHeadSelectedState(nCurSelIndex);
                    }
                }
                break;
            case ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_2:
                {					
                    if (strPartner != "")
                    {
                        IGameUI<UIPartnerMain>.Instance().ShowPartner(orderedPartners, strPartner, UIPartnerMain.PageType.E_PRACTICE);
                        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () => IGameUI<UIAllQiangHuang>.Instance().UpdateHeadSelectedState(nCurSelIndex);
                    }
                }
                break;
            case ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_3:
                {	
                    if (strPartner != "")
                    {
                        IGameUI<UIPartnerMain>.Instance().ShowPartner(orderedPartners, strPartner, UIPartnerMain.PageType.E_XUEMAI);
                        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () => IGameUI<UIAllQiangHuang>.Instance().UpdateHeadSelectedState(nCurSelIndex);
                    }
                }
                break;
            case ALLQIANGHUANGMOVETYPE_HUOBAN.ALLQIANGHUANGMOVETYPE_HUOBAN_4:
                {
                    if (strPartner != "")
                    {
                        // The GUWU page is guarded twice for the selected partner. It is refused
                        // when entry 5 of the partner's m_nOpenUse is 0, or when the partner's own
                        // level is below the level of OpenLimit 26. Either refusal shows a tip and
                        // breaks out of the switch. Because this panel was already closed above, a
                        // refusal leaves only the tip on screen. If the partner cannot be found,
                        // both checks are skipped and the page opens.
                        RolePartner.PartnerItem selectedPartner = RolePartner.GetPlayerPartner(strPartner);
                        if (selectedPartner != null)
                        {
                            if (selectedPartner.m_Config.m_nOpenUse[5] == 0)
                            {
                                TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"), 2);
                                break;
                            }

                            OpenLimit.LimitItem limitItem = OpenLimit.GetOpenLimit(26);
                            if (limitItem != null && limitItem.m_nOpenLevel > selectedPartner.m_nLevel)
                            {
                                TipsManage.ShowTips(string.Format(StringManager.GetString("PARTNER_LEVEL_LIMIT"), limitItem.m_nOpenLevel), 2);
                                break;
                            }
                        }
                        IGameUI<UIPartnerMain>.Instance().ShowPartner(orderedPartners, strPartner, UIPartnerMain.PageType.E_GUWU);
                        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () => IGameUI<UIAllQiangHuang>.Instance().UpdateHeadSelectedState(nCurSelIndex);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows all three background images and the text, and restarts the countdown at
    /// m_showSwapTime. With isFirst set it always shows ALLQIANGHUANG_3.
    /// </summary>
    void showChatText1(bool isFirst = false)
    {
        m_chatBack.SetVisible(true);
        m_chatBack1.SetVisible(true);
        m_chatBack2.SetVisible(true);
        m_chatText.SetVisible(true);
        m_isMove = false;
        // Unity's integer Random.Range excludes its upper bound. With the four strings loaded in
        // OnCreate this picks index 0 to 2, so the last string appears only through the isFirst
        // path.
        int nCount = UnityEngine.Random.Range(0,m_list_string.Count - 1);
        if (isFirst)
        {
            m_chatText.SetText(StringManager.GetString("ALLQIANGHUANG_3"));
        }
        else
        {
            m_chatText.SetText(m_list_string[nCount]);
        }
        m_showChatLeftTime = m_showSwapTime;
    }

    /// <summary>
    /// Starts a grow-in cycle for messageTextShow. A random message is shown and the countdown is
    /// reset. Because radio is computed right after the reset it is 0, so the background rect
    /// collapses to its centre and the font scale is 0, which is the starting point for the growth
    /// in messageTextShow.
    /// </summary>
    void showChatText()
    {
        m_chatBack.SetVisible(true);
        m_chatText.SetVisible(true);

        m_isMove = false;
        int nCount = UnityEngine.Random.Range(0, m_list_string.Count - 1);
        m_chatText.SetText(m_list_string[nCount]);

        m_showChatLeftTime = m_showSwapTime;
        float radio = m_showSwapTime - m_showChatLeftTime;

        float centx = (m_chatBack.m_Rect.m_fRight + m_chatBack.m_Rect.m_fLeft) / 2;
        float centy = (m_chatBack.m_Rect.m_fBottom + m_chatBack.m_Rect.m_fTop) / 2;

        UIRect rct = new UIRect();
        rct.m_fLeft = centx - radio * m_width / 2;
        rct.m_fBottom = centy + radio * m_hight / 2;
        rct.m_fTop = centy - radio * m_hight / 2;
        rct.m_fRight = centx + radio * m_width / 2;

        m_chatBack.m_Rect.SetRect(rct);
        m_chatText.SetFontScale(radio);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void moveOverCallBack()
    {
    }

    /// <summary>
    /// Fills the ring with six lines, one per formation slot, and stores the slot index in each
    /// line's m_UserData for OnButtonPartnerList. A slot locked by GameCommon.GetPosOpenLevel shows
    /// the required level and a locked frame with no callback. An open slot shows the partner's
    /// quality frame and icon only when a partner is found. Empty open slots keep the default frame
    /// and stay clickable. Slot 0 is then selected.
    /// </summary>
    internal void ShowPartnerList()
    {
        //!! 添加头像列表//
        m_listPartner.Clear();
		
        UIList.Element ele = null;
        UIImage headIcon = null;
        UIImage imageColor = null;
        for (int i = 0; i < 6; ++i)
        {
            ele = m_listPartner.AddLine(0, false, true);
            ele.m_UserData = i;
            headIcon = (UIImage)ele.m_Collection.GetObject("image_head", UIObject.UIObjectType.Image);
            headIcon.SetVisible(false);
			
            imageColor = (UIImage)ele.m_Collection.GetObject("image_color", UIObject.UIObjectType.Image);
            imageColor.m_pCallBack = OnButtonPartnerList;
            imageColor.Load("zhenrong_headkuang0", false);
            UIText text = (UIText)ele.m_Collection.GetObject("txt_level_limit", UIObject.UIObjectType.Text);
            text.SetText("");
            uint nOpenLevel = GameCommon.GetPosOpenLevel(i);
			
            if (nOpenLevel > RoleInfo.m_uLevel)
            {
                // The level text is given a colour prefix before the level number. This locked
                // branch also clears the callback that was assigned above.
                text.SetText("#c979797" + nOpenLevel + StringManager.GetString("OPEN_LEVEL"));
                imageColor.Load("zhenrong_weikaiqi", false);
                imageColor.m_pCallBack = null;
            }
            else
            {
                FormationManager.PlayerFormationData fData = FormationManager.GetFormationPosData(i);
                if (fData != null)
                {
                    string strUuid = fData.GetPosData(FormationManager.FormationPosType.partner);
                    if (strUuid != "")
                    {
                        RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(strUuid);
						
                        if (partner != null)
                        {
                            imageColor.Load("zhenrong_headkuang" + partner.m_Config.m_uQuality, false);
                            headIcon.SetVisible(true);
                            headIcon.Load(partner.m_Config.m_strIcon, false);
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }
        }
		
        // AdjustSize runs before the selection so that UpdateHeadSelectedState sees the final
        // element sizes when it computes the scroll range.
        m_listPartner.AdjustSize();
        UpdateHeadSelectedState(0);
    }
	
    /// <summary>
    /// Ring click handler. It reads the slot index from the selected element's m_UserData and
    /// ignores clicks on the slot that is already selected.
    /// </summary>
    void OnButtonPartnerList()
    {
        int nIndex = (int)m_listPartner.m_pSelectElement.m_UserData;
		
        if (m_uCurSelPartnerIndex == nIndex)
        {
        }
        else
            UpdateHeadSelectedState(nIndex);
    }
	
    /// <summary>
    /// Selects a formation slot. For an index below 6 with no formation data it returns and changes
    /// nothing. If a partner is found, the model is reloaded and the name line is set. A character
    /// whose position is "first" shows the player's render id, level, quality and name and puts
    /// partner button 0 in state 2. Any other character shows the partner's model, level and name
    /// and puts that button in state 0. An empty slot keeps the previous model but still becomes
    /// the selection.
    /// </summary>
    internal void UpdateHeadSelectedState(int newIndex)
    {
        if (newIndex < 6)
        {
            FormationManager.PlayerFormationData fData = FormationManager.GetFormationPosData(newIndex);
            if (fData != null)
            {
                string strUuid = fData.GetPosData(FormationManager.FormationPosType.partner);
                RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(strUuid);
                if (partner != null)
                {
                    m_role.Destroy();

                    if (partner.m_Config.m_strPos == "first")
                    {
                        m_huoBanAll[0].SetState(2);
                        m_role.Load(RoleInfo.m_uRenderID);
                        m_partnerName.SetText("LV" + RoleInfo.m_uLevel + " " + GameCommon.GetQualityColor(RoleInfo.m_uQuality) + RoleInfo.m_strName);
                    }
                    else
                    {
                        m_huoBanAll[0].SetState(0);
                        m_role.Load(partner.m_Config.m_uModelID);
                        m_partnerName.SetText("LV" + partner.m_nLevel + " " + GameCommon.GetQualityColor(partner.m_Config.m_uQuality) + partner.GetName());
                    }
					
                    // The effect level passed to the model comes from
                    // Partner.GetChengHaoEffectLevel, using the partner's tplevel and config id.
                    m_role.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
					
                    UIRoleSound.OnStart(partner);
                }
            }
            else
            {
                return;
            }
        }
        m_uCurSelPartnerIndex = newIndex;
        float fAdjustScrollPos = 0;
        float fmaxScrollPos = 0;
        float fTotalSize = 0;
        bool bCurFinded = false;
        // The selected head is scaled to 1.1 and gets its marker image, and all others go back to
        // 1.0. fmaxScrollPos sums the scaled sizes of the heads before the selected one, plus half
        // of the selected head's extra size. fTotalSize sums all scaled sizes.
        if (newIndex < 6)
        {
            for (int i = 0; i < m_listPartner.m_ListElement.Count; ++i)
            {
                UIList.Element element = m_listPartner.m_ListElement[i];
                element.m_Collection.GetObject("partnerstate", UIObject.UIObjectType.Image).SetVisible(i == newIndex);
                element.SetScale(i == newIndex ? 1.1f : 1.0f);
                fTotalSize += element.m_fScale * element.m_fSize;
				
                if (!bCurFinded)
                {
                    bCurFinded = i == newIndex;
                    if (!bCurFinded)
                        fmaxScrollPos += element.m_fSize * element.m_fScale;
                    else
                        fmaxScrollPos += element.m_fSize * (element.m_fScale - 1) * 0.5f;
                }
            }
        }
        // The slider target is the selected head's offset minus half the visible range, which
        // scrolls the head towards the middle. For example, six heads of size 100 with slot 2
        // selected give fmaxScrollPos = 200 + 5 = 205 and fTotalSize = 610. With a slider range of
        // 300 this gives a target of 55 and a maximum of 310. For an index of 6 or more both sums
        // stay 0, so the target is minus half the range.
        fAdjustScrollPos = fmaxScrollPos - m_listPartner.m_Scroll.m_fSliderRange / 2;
        m_listPartner.m_Scroll.m_fElementRange = fTotalSize;
        m_listPartner.m_Scroll.m_fSliderMax = m_listPartner.m_Scroll.m_fElementRange - m_listPartner.m_Scroll.m_fSliderRange;
        m_listPartner.m_Scroll.SetSlider(fAdjustScrollPos, 0.5f);
    }
}
