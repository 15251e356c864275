/*
 * Runs the red packet activity's floating icon and countdown from static state. Init registers
 * three network handlers; once the activity is flagged active, OnUpdate drags the icon, ticks the
 * countdown and, about once a second, polls the server and redraws the icon.
 * GetRedEnvelopeDataFormSever and OnUpdateRedPacketActiveList pick the active activity and filter
 * the full packet list into the day's time windows. Each window is encoded as an hour*100+minute
 * integer such as 1430. ShowRedEnvelope, CalculateLeftTime, GetRedEnvelopeCount and the count
 * reply handler each compare server time with those windows, walking them in list order. Clicking
 * the icon opens the UIRedEnvelope panel and destroys the icon, whose position is kept so it can
 * be restored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

internal static class RedEnvelopeManage
{
    /// <summary>
    /// Master switch, set only in GetRedEnvelopeDataFormSever and OnUpdateRedPacketActiveList;
    /// while false OnUpdate does nothing and ShowRedEnvelope resets the icon and its data.
    /// </summary>
    internal static bool m_activityTime = false;

    /// <summary>
    /// Floating icon panel, null whenever the icon is not shown; HideRedEnvelope nulls every widget
    /// field below together with it.
    /// </summary>
    internal static UIPanel m_uiPanel = null;
    internal static UIIcon m_redEnvelopeSuspend = null;
    internal static UIImage m_redEnvelopeSuspendTimeBack = null;
    internal static UIImage m_redEnvelopeSuspendTime = null;
    internal static UIImage m_redEnvelopeSuspendRob = null;
    /// <summary>
    /// Its m_UserData records which effect is loaded: 0 after creation, -1 after effect 228, -2
    /// after effect 229. ShowRedEnvelope reloads only when the state changes.
    /// </summary>
    internal static UIObject3D m_effect = null;

    // 拖动控制
    internal static bool m_isClickedredIcon = false;
    /// <summary>
    /// Pointer position at press, taken as pointer minus half the panel size; on release it is
    /// compared with m_EndPos to tell a click from a drag.
    /// </summary>
    internal static Vector2 m_startPos = Vector2.zero;
    internal static Vector2 m_EndPos = Vector2.zero;
    /// <summary>
    /// Grab offset between that pointer-derived point and the panel origin, kept fixed while
    /// dragging so the panel does not jump under the pointer.
    /// </summary>
    internal static Vector2 m_panelPianLiang = Vector2.zero;
    /// <summary>
    /// Panel position saved when the icon is clicked; ShowRedEnvelope(1) recreates the icon there
    /// and then zeroes this.
    /// </summary>
    internal static Vector2 m_ClosePanelPos = Vector2.zero;

    /// <summary>
    /// Seconds until the next window opens, set by CalculateLeftTime and lowered by one each second
    /// in LeftTimeJudge.
    /// </summary>
    internal static float m_leftTime = 0;
    /// <summary>
    /// Per-second accumulator for that countdown; zero means the countdown is stopped.
    /// </summary>
    internal static float m_addLeftTime = 0;
    /// <summary>
    /// Order is hour tens, hour units, minute tens, minute units, second tens, second units, as
    /// filled by CalculateNum.
    /// </summary>
    internal static uint[] m_newTimeNum = new uint[6];		//用于计算新的倒计时间
    /// <summary>
    /// LeftTimeJudge copies the new digits here only after the activity panel refresh, so the two
    /// arrays differ only during that refresh.
    /// </summary>
    internal static uint[] m_oldTimeNum = new uint[6];	
    internal static List<RedPacketInfo> m_RedPacketData = new List<RedPacketInfo>();			//从消息中拷贝的活动信息  每天能领取的红包信息
    internal static List<RedPacketInfo> m_RedPacketAllData = new List<RedPacketInfo>();		//从消息中拷贝的活动信息  包含被限制的活动信息  全部的信息
    internal static float m_getCountTotalTime = 5f;
    /// <summary>
    /// Throttle for count requests: GetRedEnvelopeCount sends only once this reaches zero, and both
    /// it and the reply handler reset it to 5 seconds.
    /// </summary>
    internal static float m_getCountLeftTime = 0;

    /// <summary>
    /// Zero makes ShowRedEnvelope hide the icon during an open window and stops GetRedEnvelopeCount
    /// from asking again until something resets it to 1.
    /// </summary>
    internal static uint m_curRedPacketNum = 1;			//当前红包数目
    internal static float m_nextLootTime = 0f;
    /// <summary>
    /// Starts just above zero so AddGameTime fires within the first frames after activation, then
    /// on a one-second period.
    /// </summary>
    internal static float m_addGameTime = 0.01f;
    /// <summary>
    /// Stays -1 until ShowRedEnvelope gets openType 1 or 2; while -1 ShowRedEnvelope returns at
    /// once. LoginClearRedEnvelope sets it back to -1.
    /// </summary>
    internal static int m_mapType = -1;
    /// <summary>
    /// Lines from the latest count reply; cleared when ShowRedEnvelope passes a window still ahead.
    /// </summary>
    internal static List<string> m_tipsStr = new List<string>();
    /// <summary>
    /// Remaining grabs and top prize count: taken from the count reply inside a window, from the
    /// window's configuration before it, and zero after the last window.
    /// </summary>
    internal static uint m_leftRobCount = 0;
    internal static uint m_leftRobGiftCount = 0;

    //初始化
    internal static void Init()
    {
        // Each message id maps to one handler below; the handler for 5718 only parses its packet.
        Network.Register(5714, OnUpdateRedPacketActiveList);
        Network.Register(5718, OnUpdateRedPacketLootRet);
        Network.Register(5716, OnUpdateRedPacketCurNumRet);
    }

    /// <summary>
    /// Per-frame driver. The guide check runs after AddGameTime, so an icon created by that frame's
    /// redraw is hidden at once while a guide runs.
    /// </summary>
    internal static void OnUpdate()
    {
        if (!m_activityTime)
            return;
        MoveRedEnvelope();

        //显示或隐藏红包图标
        LeftTimeJudge();

        // Runs down the count request throttle and clamps it at zero for GetRedEnvelopeCount's <=
        // 0 test.
        if (m_getCountLeftTime > 0)
        {
            m_getCountLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_getCountLeftTime <= 0)
            {
                m_getCountLeftTime = 0;
            }
        }

        AddGameTime();

        // While a guide exists the icon is hidden, which also makes MoveRedEnvelope ignore input;
        // once the guide ends, the icon is shown and rebuilt.
        if (GuideManager.ExistGuide())
        {
            if (m_uiPanel != null)
            {
                m_uiPanel.m_bVisible = false;
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
        }
        else
        {
            if (m_uiPanel != null && m_uiPanel.m_bVisible == false)
            {
                m_uiPanel.m_bVisible = true;
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
        }
    }

    /// <summary>
    /// Subtracting frame time and adding back 1 keeps the leftover fraction, so ticks do not drift.
    /// Each tick polls the count, redraws the icon and refreshes open panels. SetPanelTimeOrTips is
    /// called only when m_leftTime is zero.
    /// </summary>
    internal static void AddGameTime()
    {
        if (m_addGameTime > 0)
        {
            m_addGameTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_addGameTime <= 0)
            {
                m_addGameTime += 1f;

                GetRedEnvelopeCount();
                ShowRedEnvelope();
                if (IGameUI<ActivityRedEnvelope>.Instance(false) != null)
                    IGameUI<ActivityRedEnvelope>.Instance(false).RefreshListByTime();
                if (IGameUI<ActivityRedEnvelope>.Instance(false) != null && m_leftTime == 0)
                    IGameUI<ActivityRedEnvelope>.Instance(false).SetPanelTimeOrTips();
                if (IGameUI<UIRedEnvelope>.Instance(false) != null)
                    IGameUI<UIRedEnvelope>.Instance(false).ShowTimeTips(false);
            }
        }
    }

    //剩余时间判断 只要剩余时间大于0              
    internal static void LeftTimeJudge()
    {
        // Lowers m_leftTime by one whole second per tick; once it is zero or below, the
        // accumulator is left at 0 instead of re-armed.
        if (m_addLeftTime > 0)
        {
            m_addLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_addLeftTime <= 0)
            {
                m_leftTime -= 1f;
                if (m_leftTime > 0)
                {
                    m_addLeftTime += 1f;
                }
                else
                {
                    m_addLeftTime = 0;
                }

                // New digits are written first and the old ones overwritten only after
                // RefreshLeftTime, so both sets exist during that refresh.
                CalculateNum(true);

                if (IGameUI<ActivityRedEnvelope>.Instance(false) != null)
                    IGameUI<ActivityRedEnvelope>.Instance(false).RefreshLeftTime();

                for (int i = 0; i < 6; i++)
                {
                    m_oldTimeNum[i] = m_newTimeNum[i];
                }
            }
        }
    }

    /// <summary>
    /// Drag-or-click handling for the floating icon; input is ignored when the icon is missing or
    /// hidden, or another panel is on top.
    /// </summary>
    internal static void MoveRedEnvelope()
    {
        if ((m_uiPanel == null || m_uiPanel.m_bVisible == false) || //有不显示的情况下
            (m_redEnvelopeSuspend == null || m_redEnvelopeSuspendTimeBack == null) ||          //检测值为空的情况下
            (UIManager.m_ActivePanel != null && UIManager.m_ActivePanel != m_uiPanel))                             //检测Panel最上层对象是否存在
        //Panel存在的情况下且隐藏了 或者 检测值为空， 以及最上层对像存在且不是操作的对象的情况下
        {
            return;
        }
        // A drag starts only when the icon reports a click and the pointer, in panel-local
        // coordinates, is over the icon, the visible countdown backing or the visible grab image.
        if (InputManager.m_InputState[0].m_bClicked && m_isClickedredIcon == false)
        {
            float fMouseX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
            float fMouseY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;

            bool spPoint = m_redEnvelopeSuspend.PointInObject(fMouseX, fMouseY);
            bool bPoint = m_redEnvelopeSuspendTimeBack.m_bVisible && m_redEnvelopeSuspendTimeBack.PointInObject(fMouseX, fMouseY);
            bool bPointAnother = m_redEnvelopeSuspendRob.m_bVisible && m_redEnvelopeSuspendRob.PointInObject(fMouseX, fMouseY);
            bool IsContorl = m_redEnvelopeSuspend.m_bClicked;

            if ((spPoint || bPoint || bPointAnother) && IsContorl)
            {
                m_isClickedredIcon = true;
                // Example: pointer at (400,300) on a 100x80 panel at (350,0) gives start (350,260)
                // and offset (0,260).
                float temX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fWidth / 2;
                float temY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fHeight / 2;
                m_startPos.x = temX;
                m_startPos.y = temY;
                m_panelPianLiang.x = temX - m_uiPanel.m_fX;
                m_panelPianLiang.y = temY - m_uiPanel.m_fY;
            }
        }
        else if (InputManager.m_InputState[0].m_bClicked && m_isClickedredIcon)
        {
            // While held, the new origin is the pointer-derived point minus the stored offset;
            // continuing the example, moving to (500,310) gives (450,10).
            float temX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fWidth / 2;
            float temY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fHeight / 2;

            float endPosX = temX - m_panelPianLiang.x;
            float endPosy = temY - m_panelPianLiang.y;

            // Clamps so the whole panel stays on screen: on a 1280-wide screen, a 100-wide panel
            // at x 1250 is pulled back to 1180.
            if (endPosX < 0)
            {
                endPosX = 0;
            }
            else if (endPosX + m_uiPanel.m_fWidth > UIManager.m_fScreenWidth)
            {
                endPosX = UIManager.m_fScreenWidth - m_uiPanel.m_fWidth;
            }
            if (endPosy < 0)
            {
                endPosy = 0;
            }
            else if (endPosy + m_uiPanel.m_fHeight > UIManager.m_fScreenHeight)
            {
                endPosy = UIManager.m_fScreenHeight - m_uiPanel.m_fHeight;
            }

            m_uiPanel.SetPosition(endPosX, endPosy);
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
        else
        {
            // On release, a move under 10 units on both axes counts as a click and opens the
            // packet panel; a larger move was only a drag.
            if (m_isClickedredIcon)
            {
                float temX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fWidth / 2;
                float temY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fHeight / 2;
                m_EndPos.x = temX;
                m_EndPos.y = temY;
                if (Math.Abs(m_startPos.x - m_EndPos.x) < 10f && Math.Abs(m_startPos.y - m_EndPos.y) < 10f)
                {
                    OnRedEnvelopeClick();
                }
            }
            // Drag state is reset on every frame without a press, not only on release.
            m_isClickedredIcon = false;
            m_startPos = Vector3.zero;
            m_EndPos = Vector3.zero;
            m_panelPianLiang = Vector3.zero;
        }
    }

    /// <summary>
    /// 0 initRedEnvelope 1 normal cloese 2 first game login come in game 
    /// </summary>
    /// <param name="openType"></param>
    internal static void ShowRedEnvelope(int openType = 0)
    {
        // openType 0 keeps the stored m_mapType, so the per-second redraw does nothing until some
        // caller has passed 1 or 2.
        if (openType == 2 || openType == 1)
        {
            m_mapType = openType;
        }
        if (m_mapType == -1) return;
        // -2 hides the icon. -1 shows the grab image inside an open window with packets left. 0 to
        // 5 is the minutes until a window opening within five minutes, shown as a countdown image.
        int redState = -2;
        if (m_activityTime)
        {
            DateTime nowTime = RoleInfo.getServerDateTimeNow();

            // The hour token of "H:m:s" is the unpadded hour, so curTime is the hour and timeHour
            // the HHMM value; 14:07 gives 1407.
            string[] sArray = nowTime.ToString("H:m:s").Split(':');
            int curTime = Convert.ToInt32(sArray[0]);

            int timeHour = curTime * 100 + nowTime.Minute;
            int Minute = nowTime.Minute;
            int Second = nowTime.Second;

            // Windows are walked in list order and the first match ends the loop; if none matches,
            // redState stays -2.
            for (int i = 0; i < m_RedPacketData.Count; i++)
            {
                //正常的状态下面
                if (m_RedPacketData[i].opentime <= timeHour && m_RedPacketData[i].closetime >= timeHour)
                {
                    // Inside a window where the server reported zero packets left, the icon is
                    // hidden.
                    if (m_curRedPacketNum == 0)
                    {
                        redState = -2;
                    }
                    else
                    {
                        redState = -1;
                    }
                    break;
                }
                else
                {
                    // For a window still ahead, the tips are cleared and the grab counts taken
                    // from its configuration. The loop does not break here, so each later window
                    // still ahead overwrites them unless a match ends the loop first.
                    if (timeHour < m_RedPacketData[i].opentime)
                    {
                        m_tipsStr.Clear();
                        m_leftRobCount = m_RedPacketData[i].singlenum;
                        m_leftRobGiftCount = m_RedPacketData[i].TopEncNum;
                    }
                }
                //处理临近特殊的状态下面
                int closeToTime = timeHour + 5;
                // Looks five minutes ahead, carrying minutes past 59 into the next hour: 14:57
                // gives 1462, rewritten to 1502.
                if (closeToTime % 100 >= 60)
                {
                    closeToTime = (curTime + 1) * 100 + closeToTime % 100 - 60;
                }
                if (m_RedPacketData[i].opentime <= closeToTime && m_RedPacketData[i].closetime >= closeToTime)
                {
                    // Minutes until opening: for an opening at 1500 checked at 14:57 this is
                    // (15-14)*60 - 57 + 0 = 3.
                    int redTime1 = (int)m_RedPacketData[i].opentime / 100;
                    int redTime2 = (int)m_RedPacketData[i].opentime % 100;
                    redState = (redTime1 - curTime) * 60 - Minute + redTime2;
                    break;
                }

            }

            if (redState > -2)
            {
                // The icon is created only when none exists and the packet panel is not open, so
                // it stays away while UIRedEnvelope is showing.
                if (m_uiPanel == null && m_mapType != -1 && IGameUI<UIRedEnvelope>.Instance(false) == null)
                {
                    m_uiPanel = UIManager.CreatePanel("ui/uiredenvelopesuspend.xml");

                    if (m_uiPanel == null)
                    {
                        Debug.Log("ui/uiredenvelopesuspend.xml is error");
                        return;
                    }
                    m_redEnvelopeSuspend = (UIIcon)m_uiPanel.GetObject("redenvelope", UIObject.UIObjectType.Icon);

                    m_effect = (UIObject3D)m_uiPanel.GetObject("effect", UIObject.UIObjectType.Object3D);
                    m_effect.m_UserData = 0;
                    m_redEnvelopeSuspendTimeBack = (UIImage)m_uiPanel.GetObject("hongbao_main3", UIObject.UIObjectType.Image);
                    m_redEnvelopeSuspendTime = (UIImage)m_uiPanel.GetObject("hongbao_fenzhong", UIObject.UIObjectType.Image);
                    m_redEnvelopeSuspendRob = (UIImage)m_uiPanel.GetObject("hongbao_mainkaiqiang", UIObject.UIObjectType.Image);

                    // openType 1 restores the position saved by OnRedEnvelopeClick and then clears
                    // it; any other type places the icon at (350,0).
                    if (openType == 1)
                    {
                        m_uiPanel.SetPosition(m_ClosePanelPos.x, m_ClosePanelPos.y);
                        m_ClosePanelPos = Vector2.zero;
                    }
                    else
                    {
                        m_uiPanel.SetPosition(350f, 0f);
                    }
                }
                if (m_uiPanel != null)
                {
                    // All three images are hidden first so only the set for the current state ends
                    // up visible.
                    m_redEnvelopeSuspendTimeBack.SetVisible(false);
                    m_redEnvelopeSuspendTime.SetVisible(false);
                    m_redEnvelopeSuspendRob.SetVisible(false);
                    int effectIndex = (int)m_effect.m_UserData;
                    if (redState == -1)
                    {
                        m_redEnvelopeSuspendRob.SetVisible(true);
                        if (effectIndex != -1)
                        {
                            m_effect.LoadUIEffect(228, 0f);
                            m_effect.m_UserData = -1;
                        }
                    }
                    else
                    {
                        m_redEnvelopeSuspendTimeBack.SetVisible(true);
                        m_redEnvelopeSuspendTime.SetVisible(true);
                        // The image name is built from the minute count; redState 3 loads
                        // "hongbao_mainfenz3".
                        m_redEnvelopeSuspendTime.Load("hongbao_mainfenz" + redState, false);
                        if (effectIndex != -2)
                        {
                            m_effect.LoadUIEffect(229, 0f);
                            m_effect.m_UserData = -2;
                        }
                    }
                }
            }
            else
            {
                // No window is open or near, so the icon is destroyed but the countdown data are
                // kept.
                HideRedEnvelope();
            }
        }
        else
        {
            // Activity off, so the icon and all countdown and count state are reset.
            ClearRedEnvelope();
        }
    }

    /// <summary>
    /// Also resets m_mapType, so the icon stays away until ShowRedEnvelope is called with 1 or 2
    /// again.
    /// </summary>
    internal static void LoginClearRedEnvelope()
    {
        m_mapType = -1;
        ClearRedEnvelope();
    }

    internal static void ClearRedEnvelope()
    {
        HideRedEnvelope();
        ClearRedEnvelopeData();
    }

    /// <summary>
    /// Restores countdown, digits, tips and display counts to their starting values.
    /// m_curRedPacketNum goes back to 1 so count requests can resume; the icon itself is left to
    /// HideRedEnvelope.
    /// </summary>
    internal static void ClearRedEnvelopeData()
    {
        m_addLeftTime = 0;
        m_leftTime = 0;
        m_ClosePanelPos = Vector2.zero;
        m_addLeftTime = 0;
        for (int i = 0; i < 6; i++)
        {
            m_newTimeNum[i] = 0;
            m_oldTimeNum[i] = 0;
        }
        m_getCountTotalTime = 5f;
        m_curRedPacketNum = 1;
        m_nextLootTime = 0;
        m_tipsStr.Clear();
        m_leftRobCount = 0;
        m_leftRobGiftCount = 0;
    }

    /// <summary>
    /// Does nothing if no icon exists. It keeps m_mapType, so the per-second redraw can recreate
    /// the icon once the packet panel is gone.
    /// </summary>
    internal static void HideRedEnvelope()
    {
        if (m_uiPanel != null)
        {
            m_uiPanel.Destroy();
            m_uiPanel = null;
            m_redEnvelopeSuspend = null;
            m_redEnvelopeSuspendTimeBack = null;
            m_redEnvelopeSuspendTime = null;
            m_redEnvelopeSuspendRob = null;
            m_effect = null;
            m_startPos = Vector3.zero;
            m_EndPos = Vector3.zero;
            m_isClickedredIcon = false;
            m_panelPianLiang = Vector3.zero;
        }
    }

    /// <summary>
    /// Saves the icon position for ShowRedEnvelope(1), opens the packet panel and destroys the
    /// icon; outside the activity only a tip is shown.
    /// </summary>
    internal static void OnRedEnvelopeClick()
    {
        if (m_activityTime)
        {
            if (m_uiPanel != null)
            {
                m_ClosePanelPos.x = m_uiPanel.m_fX ;
                m_ClosePanelPos.y = m_uiPanel.m_fY ;
            }
            IGameUI<UIRedEnvelope>.Instance(true).ShowPanelScale();
            HideRedEnvelope();
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_0"), 2.0f, false);
        }

    }

    /// <summary>
    /// Returns 2 when the activity is off, the list is empty or the last entry's window has closed.
    /// Returns 1 inside a window, clearing the countdown, and 0 before a window, starting a
    /// countdown to its opening.
    /// </summary>
    internal static uint CalculateLeftTime()
    {
        uint state = 2;

        if (m_activityTime == false) return state;

        DateTime nowTime = RoleInfo.getServerDateTimeNow();

        string[] sArray = nowTime.ToString("H:m:s").Split(':');
        int curTime = Convert.ToInt32(sArray[0]);

        int timeHour = curTime * 100 + nowTime.Minute;
        int Minute = nowTime.Minute;
        int Second = nowTime.Second;

        if (m_RedPacketData.Count > 0)
        {
            if (timeHour > m_RedPacketData[m_RedPacketData.Count - 1].closetime)
            {
                state = 2;
                return state;
            }

            for (int i = 0; i < m_RedPacketData.Count; i++)
            {
                //正常情况下进行如下处理  
                if (m_RedPacketData[i].opentime <= timeHour && m_RedPacketData[i].closetime >= timeHour)
                {
                    state = 1;
                    m_leftTime = 0;
                    m_addLeftTime = 0;
                    break;
                }
                //处理红包将要出现的情况
                else
                {
                    if (timeHour < m_RedPacketData[i].opentime)
                    {
                        state = 0;
                        int redTime1 = (int)m_RedPacketData[i].opentime / 100;
                        int redTime2 = (int)m_RedPacketData[i].opentime % 100;
                        // Seconds to opening: at 13:45:20 with opentime 1500, (15-13)*60 - 45 + 0
                        // = 75 minutes, so 75*60 - 20 = 4480.
                        m_leftTime = ((redTime1 - curTime) * 60 - Minute + redTime2) * 60 - Second;
                        // The first digits go to the old array, and m_addLeftTime = 1 arms
                        // LeftTimeJudge, whose first tick lands one second later.
                        CalculateNum(false);
                        m_addLeftTime = 1;
                        break;
                    }
                }
            }
        }
        return state;
    }

    internal static void CalculateNum(bool oldOrNew = true)
    {
        // For non-negative values, m_leftTime*10 % 10 is non-zero exactly when there is a
        // fractional part, so partial seconds round up: 4479.5 becomes 4480.
        uint temRealTime = 0;
        if ((m_leftTime * 10 % 10) > 0)
        {
            temRealTime = (uint)m_leftTime + 1;
        }
        else
        {
            temRealTime = (uint)m_leftTime;
        }
        // Example: 4480 seconds gives 1 h, 14 min, 40 s, stored as digits 0,1,1,4,4,0.
        uint timeH = temRealTime / 3600;
        uint timeM = (temRealTime % 3600) / 60;
        uint timeS = temRealTime % 60;
        // true writes m_newTimeNum, false writes m_oldTimeNum.
        if (oldOrNew)        //false 是oldNum  
        {
            m_newTimeNum[0] = timeH / 10;       //小时十位
            m_newTimeNum[1] = timeH % 10;       //小时个位
            m_newTimeNum[2] = timeM / 10;       //分钟十位
            m_newTimeNum[3] = timeM % 10;       //分钟个位
            m_newTimeNum[4] = timeS / 10;       //秒十位
            m_newTimeNum[5] = timeS % 10;       //秒个位
        }
        else
        {
            m_oldTimeNum[0] = timeH / 10;       //小时十位
            m_oldTimeNum[1] = timeH % 10;       //小时个位
            m_oldTimeNum[2] = timeM / 10;       //分钟十位
            m_oldTimeNum[3] = timeM % 10;       //分钟个位
            m_oldTimeNum[4] = timeS / 10;       //秒十位
            m_oldTimeNum[5] = timeS % 10;       //秒个位
        }
    }
    //根据活动列表判断是否有红包活动
    internal static void GetRedEnvelopeDataFormSever()
    {
        // The first activity list entry of type 10000 supplies the id, and OpenLimit.GetOpen(91)
        // must also pass for the activity to stay on.
        m_activityTime = false;
        uint acticeID = 0;

        if (ActivityManage.m_ActivityDataList != null)
        {
            for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
            {
                if (ActivityManage.m_ActivityDataList[i].avttype == 10000)
                {
                    acticeID = ActivityManage.m_ActivityDataList[i].id;
                    m_activityTime = true;
                    break;
                }
            }
        }

        if (m_activityTime)
        {
            if (!OpenLimit.GetOpen(91))
            {
                m_activityTime = false;
            }
        }

        // The day's windows are the full list entries whose actid matches that id, kept in the
        // full list's order.
        m_RedPacketData.Clear();
        if (m_activityTime && acticeID != 0)
        {
            for (int i = 0; i < m_RedPacketAllData.Count; i++)
            {
                if (m_RedPacketAllData[i].actid == acticeID)
                {
                    m_RedPacketData.Add(m_RedPacketAllData[i]);
                }
            }
        }

        // Turning off resets the icon and data; open panels are refreshed either way.
        if (!m_activityTime)
        {
            RedEnvelopeManage.ClearRedEnvelope();
        }

        if (IGameUI<ActivityRedEnvelope>.Instance(false) != null)
            IGameUI<ActivityRedEnvelope>.Instance(false).RefreshByDay();

        if (IGameUI<UIRedEnvelope>.Instance(false) != null)
            IGameUI<UIRedEnvelope>.Instance(false).RefreshByDay();

        if (IGameUI<ActivityRedEnvelope>.Instance(false) != null && m_leftTime == 0)
            IGameUI<ActivityRedEnvelope>.Instance(false).SetPanelTimeOrTips();
        if (IGameUI<UIRedEnvelope>.Instance(false) != null)
            IGameUI<UIRedEnvelope>.Instance(false).ShowTimeTips(false);
    }


    //返回是否有红包活动
    internal static void OnUpdateRedPacketActiveList(GaldevioPacket p)
    {
        SC_RedPacketActiveList msg = new SC_RedPacketActiveList(p);
        if (msg != null)
        {
            // The message's list is stored even when the activity is off, so a later
            // GetRedEnvelopeDataFormSever can filter it; the filtering is repeated here only when
            // already active.
            m_RedPacketAllData = msg.redPacketList;
            if (!m_activityTime)
                return;
            uint acticeID = 0;

            if (ActivityManage.m_ActivityDataList != null)
            {
                for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
                {
                    if (ActivityManage.m_ActivityDataList[i].avttype == 10000)
                    {
                        acticeID = ActivityManage.m_ActivityDataList[i].id;
                        m_activityTime = true;
                        break;
                    }
                }
            }

            if (m_activityTime)
            {
                if (!OpenLimit.GetOpen(91))
                {
                    m_activityTime = false;
                }
            }

            m_RedPacketData.Clear();
            if (m_activityTime && acticeID != 0)
            {
                for (int i = 0; i < m_RedPacketAllData.Count; i++)
                {
                    if (m_RedPacketAllData[i].actid == acticeID)
                    {
                        m_RedPacketData.Add(m_RedPacketAllData[i]);
                    }
                }
            }
        }
    }

    //请求红包数量
    //Activity.CS_REDPACKET_CURNUM
    internal static void GetRedEnvelopeCount()
    {
        // Called each second from AddGameTime. After the last window, or before an upcoming one,
        // the count is reset to 1. Inside a window, a request for that window's id goes out at
        // most every 5 seconds, and none once the count is 0.
        DateTime nowTime = RoleInfo.getServerDateTimeNow();

        string[] sArray = nowTime.ToString("H:m:s").Split(':');
        int curTime = Convert.ToInt32(sArray[0]);

        int timeHour = curTime * 100 + nowTime.Minute;
        int Minute = nowTime.Minute;
        int Second = nowTime.Second;
        if (m_RedPacketData.Count > 0)
        {
            if (timeHour > m_RedPacketData[m_RedPacketData.Count - 1].closetime)
            {
                m_curRedPacketNum = 1;
                return;
            }
            for (int i = 0; i < m_RedPacketData.Count; i++)
            {
                if (m_RedPacketData[i].opentime <= timeHour && m_RedPacketData[i].closetime >= timeHour)
                {
                    if (m_RedPacketData != null && m_RedPacketData.Count > 0 && m_getCountLeftTime <= 0 && m_curRedPacketNum != 0)
                    {
                        Network.Send(new CS_RedPacketCurNum() { id = m_RedPacketData[i].id });
                        m_getCountLeftTime = 5f;
                    }
                    break;
                }
                else if (timeHour < m_RedPacketData[i].opentime)
                {
                    m_curRedPacketNum = 1;
                    break;
                }
            }
        }
    }

    //Activity.SC_REDPACKET_LOOTRET
    internal static void OnUpdateRedPacketLootRet(GaldevioPacket p)
    {
        // The reply is parsed but nothing from it is used.
        SC_RedPacketLootRet msgVO = new SC_RedPacketLootRet(p);
        if (msgVO == null) return;
    }

    //Activity.SC_REDPACKET_CURNUMRET
    internal static void OnUpdateRedPacketCurNumRet(GaldevioPacket p)
    {
        SC_RedPacketCurNumRet msg = new SC_RedPacketCurNumRet(p);
        if (msg != null)
        {
            // Only a zero errcode changes state; the count, throttle and tips are stored before
            // the time check picks the grab counts.
            if (msg.errcode == 0)
            {
                m_curRedPacketNum = msg.curRedPacketNum;
                m_getCountLeftTime = 5f;
                Debug.Log("sever left red count: " + m_curRedPacketNum);
                m_tipsStr = msg.topinfolist;
                DateTime nowTime = RoleInfo.getServerDateTimeNow();

                string[] sArray = nowTime.ToString("H:m:s").Split(':');
                int curTime = Convert.ToInt32(sArray[0]);

                int timeHour = curTime * 100 + nowTime.Minute;
                int Minute = nowTime.Minute;
                int Second = nowTime.Second;
                if (m_RedPacketData.Count > 0)
                {
                    // Past the last window, both display counts are zeroed and the tips refresh
                    // below is skipped.
                    if (timeHour > m_RedPacketData[m_RedPacketData.Count - 1].closetime)
                    {
                        m_leftRobCount = 0;
                        m_leftRobGiftCount = 0;
                        return;
                    }
                    for (int i = 0; i < m_RedPacketData.Count; i++)
                    {
                        if (m_RedPacketData[i].opentime <= timeHour && m_RedPacketData[i].closetime >= timeHour)
                        {
                            // Inside a window the live numbers come from the reply; before the
                            // next window they come from its configuration.
                            m_leftRobCount = msg.left;
                            m_leftRobGiftCount = msg.curTopEncNum;
                            break;
                        }
                        else if (timeHour < m_RedPacketData[i].opentime)
                        {
                            m_leftRobCount = m_RedPacketData[i].singlenum;
                            m_leftRobGiftCount = m_RedPacketData[i].TopEncNum;
                            break;
                        }
                    }
                }

                // The packet panel's tips are refreshed only when that panel is open.
                if (IGameUI<UIRedEnvelope>.Instance(false) != null)
                    IGameUI<UIRedEnvelope>.Instance(false).RefreshUiTips();
            }
        }
    }
}
