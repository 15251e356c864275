/*
 * Runs a timed panel that shows a six-digit rolling counter of the count held in
 * RedEnvelopeManage.m_curRedPacketNum. It also sends loot requests and shows the replies. The
 * server clock, turned into an HHMM integer, is matched against the opentime/closetime of each
 * entry in RedEnvelopeManage.m_RedPacketData to choose which widgets are visible. OnUpdate runs
 * every frame: it advances the grow and shrink animations and the countdown timers, and steps the
 * displayed m_curNum toward the manager's count by rolling the digit lists. The rob button sends
 * CS_RedPacketLoot, and OnUpdateRedPacketLootRet writes the reply back into RedEnvelopeManage
 * fields that RefreshUiTips and OnUpdate then read. ShowPanelScale and HidePanelScale use
 * m_uiPanel, so they need OnCreate to have built it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Panel singleton reached through IGameUI&lt;UIRedEnvelope&gt;. Its state is split between its own
/// fields, which hold the displayed digits, timers and animation positions, and the static
/// RedEnvelopeManage fields, which hold the authoritative counts and schedule.
/// </summary>
class UIRedEnvelope : IGameUI<UIRedEnvelope>
{
    protected override void OnCreate()
    {
        // Registers OnUpdateRedPacketLootRet for packet id 5718, the reply handler for the
        // CS_RedPacketLoot requests sent from OnRobClick.
        Network.Register(5718, OnUpdateRedPacketLootRet); 

        m_uiPanel = UIManager.CreatePanel("ui/uiredenvelope.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uiredenvelope.xml is error");
            return;
        }
        m_uiPanel.m_bExcluive = true;
        
        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_huoDongDes = (UIText)m_uiPanel.GetObject("huodongtips", UIObject.UIObjectType.Text);
        m_tips = (UIText)m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text);
        m_rob = (UIButton)m_uiPanel.GetObject("rob", UIObject.UIObjectType.Button);
        m_qiangDuoZhong = (UIImage)m_uiPanel.GetObject("qiangduozhong", UIObject.UIObjectType.Image);
        m_qiangDuoOver = (UIImage)m_uiPanel.GetObject("qiangduojiesu", UIObject.UIObjectType.Image);
        m_robEffect = (UIObject3D)m_uiPanel.GetObject("robeffect", UIObject.UIObjectType.Object3D);
        m_yiQiangWan = (UIImage)m_uiPanel.GetObject("yiqiangwan", UIObject.UIObjectType.Image);
        m_hongBaoWuGe = (UIText)m_uiPanel.GetObject("wugetips", UIObject.UIObjectType.Text);
        m_robTips = (UIList)m_uiPanel.GetObject("tipslist", UIObject.UIObjectType.List);
        m_canRobCount = (UIText)m_uiPanel.GetObject("canrob", UIObject.UIObjectType.Text);
        m_bigGiftCount = (UIText)m_uiPanel.GetObject("liftgift", UIObject.UIObjectType.Text);
        m_robNoTips = (UIText)m_uiPanel.GetObject("notips", UIObject.UIObjectType.Text);
        m_backImge = (UIImage)m_uiPanel.GetObject("zuobackimage", UIObject.UIObjectType.Image);
        // Six digit lists, time0 to time5. Index 0 is the leftmost digit, because SetOldTimeNum
        // and SetNewTimeNum fill the arrays from index 5 down. Their rolling is turned off, so
        // they move only through SetSlider in ShowMoveNum.
        for (int i = 0; i < 6; i++)
        {
            m_timeLeftList[i] = (UIList)m_uiPanel.GetObject("time" + i.ToString(), UIObject.UIObjectType.List);
            m_timeLeftList[i].m_bRollEnable = false;
        }
        
        m_close.m_pCallBack = OnClickClose;
        m_rob.m_pCallBack = OnRobClick;

        // Fills slots 0 to 9 of m_changeTips. Slot 10 is written later by ShowTimeTips with an
        // entry's description. The Random.Range(0, 10) picks in OnRobClick and the reply handler
        // only reach indices 0 to 9.
        for (int i = 0; i < 10; i++)
        {
            m_changeTips[i] = StringManager.GetString("REDENVELOPECHANGE_" + i.ToString());
        }
        m_hongBaoWuGe.SetText(StringManager.GetString("REDHONGBAOTIPS"));
        
        // ShowPanel sets m_curNum and draws the digits before RefreshUiTips reads the manager's
        // rob counts. When the next window has not opened yet, ShowTimeTips also resets those
        // counts.
        ShowPanel();
        RefreshUiTips();

        // Only sets the text. RefreshUiTips has already decided whether m_robNoTips is visible.
        m_robNoTips.SetText(StringManager.GetString("REDROBLEFTROBTIPSTOROB"));
    }

    protected override void OnDestroy()
    {         
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Grow animation started by ShowPanelScale. block rises from 0 to 1 over m_scaleTotalTime.
        // Example: 0.15 s into a 0.3 s run, block = (0.3 - 0.15) / 0.3 = 0.5, so scale and alpha
        // are 0.5 and the panel sits halfway between m_startPos and m_endPos.
        if (m_scaleTime > 0)
        {
            m_scaleTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_scaleTime <= 0)
            {
                m_scaleTime = 0f;
            }
            float block = (m_scaleTotalTime - m_scaleTime) / m_scaleTotalTime;
            m_uiPanel.m_vScale = new Vector3(block, block, block);
            Vector2 frontPos = Vector2.zero;
            // Both branches on each axis work out the same linear interpolation, start + (end -
            // start) * block. When block is 1 the panel lands exactly on m_endPos.
            if (m_startPos.x >= m_endPos.x)
            {
                frontPos.x = m_startPos.x - (m_startPos.x - m_endPos.x) * block;
            }
            else
            {
                frontPos.x = m_startPos.x + (m_endPos.x - m_startPos.x) * block;
            }
            if (m_startPos.y >= m_endPos.y)
            {
                frontPos.y = m_startPos.y - (m_startPos.y - m_endPos.y) * block;
            }
            else 
            {
                frontPos.y = m_startPos.y + (m_endPos.y - m_startPos.y) * block;
            }
            m_uiPanel.SetPosition(frontPos.x, frontPos.y);
            for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                if (obj != null)
                {
                    obj.SetAlpha(block);
                }
            }
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }

        // Shrink animation started by HidePanelScale, with m_startPos and m_endPos already
        // swapped. When the timer hits zero the panel is closed and ShowRedEnvelope(1) is called.
        // The rest of this block still runs this frame with block = 1, which gives scale 0.
        if (m_scaleDownTime > 0)
        {
            m_scaleDownTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_scaleDownTime <= 0)
            {
                m_scaleDownTime = 0f;
                IGameUI<UIRedEnvelope>.Close();
                RedEnvelopeManage.ShowRedEnvelope(1);
            }
            float block = (m_scaleDownTotalTime - m_scaleDownTime) / m_scaleDownTotalTime;
            m_uiPanel.m_vScale = new Vector3(1 - block, 1 - block, 1 - block);
            Vector2 frontPos = Vector2.zero;
            if (m_startPos.x >= m_endPos.x)
            {
                frontPos.x = m_startPos.x - (m_startPos.x - m_endPos.x) * block;
            }
            else
            {
                frontPos.x = m_startPos.x + (m_endPos.x - m_startPos.x) * block;
            }
            if (m_startPos.y >= m_endPos.y)
            {
                frontPos.y = m_startPos.y - (m_startPos.y - m_endPos.y) * block;
            }
            else
            {
                frontPos.y = m_startPos.y + (m_endPos.y - m_startPos.y) * block;
            }
            m_uiPanel.SetPosition(frontPos.x, frontPos.y);
            for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
            {
                UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                // Object3D entries are not faded. Each one that is still visible is hidden
                // instead, and every other object fades to 1 - block.
                if (obj != null && obj.m_eType != UIObject.UIObjectType.Object3D)
                {
                    obj.SetAlpha(1 - block);
                }
                else if (obj != null && obj.m_bVisible == true)
                {
                    obj.SetVisible(false);
                }
            }
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }


        // Runs every frame. HidePanelScale returns early while m_scaleDownTime > 0, so calling it
        // again each frame while a guide exists does not restart the shrink.
        JudGuide();
        // Cooldown in seconds. OnRobClick sends a loot request only once this has reached 0.
        if (m_nextLootTime > 0)
        {
            m_nextLootTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_nextLootTime <= 0)
            {
                m_nextLootTime = 0f;
            }
        }

        // m_leftTime covers the current digit roll, which ShowMoveNum sets to m_moveTime + 0.2.
        // m_changeTime only starts counting once that has run out. Together they space out the
        // count steps below.
        if (m_leftTime > 0)
        {
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftTime <= 0)
            {
                m_leftTime = 0;
            }
        }

        if (m_changeTime > 0 && m_leftTime <= 0)
        {
            m_changeTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_changeTime <= 0)
            {
                m_changeTime = 0;
            }
        }

        // Steps the displayed count toward the manager count by a random 10 to 29 percent of the
        // gap. Example: m_curNum 1000 and target 900 give changeCount 100. A random value of 20
        // gives randNum 20 and temp 980, and since 980 >= 905, m_curNum becomes 980. Once temp
        // would fall below target + 5, it snaps to the target. If the target is higher, the
        // unsigned difference cast to int comes out negative or zero, so it also snaps directly.
        if (m_curNum != RedEnvelopeManage.m_curRedPacketNum && m_leftTime <= 0 && m_changeTime <= 0)
        {
            int changeCount = (int)(m_curNum - RedEnvelopeManage.m_curRedPacketNum);
            int randNum = UnityEngine.Random.Range(10, 30);
            randNum = changeCount * randNum / 100;
            int temp = (int)(m_curNum - randNum);
            if (temp < (int)(RedEnvelopeManage.m_curRedPacketNum + 5) || changeCount <= 0)
            {
                m_curNum = RedEnvelopeManage.m_curRedPacketNum;
            }
            else
            {
                m_curNum = (uint)temp;
            }
            // A displayed count of 0 swaps the in-progress widgets for m_yiQiangWan. This mirrors
            // the same choice made in ShowTimeTips.
            if (m_curNum == 0)
            {
                m_huoDongDes.SetVisible(false);
                m_yiQiangWan.SetVisible(true);
                m_qiangDuoZhong.SetVisible(false);
                m_hongBaoWuGe.SetVisible(false);
            }
            else
            {
                m_yiQiangWan.SetVisible(false);
                m_qiangDuoZhong.SetVisible(true);
                m_hongBaoWuGe.SetVisible(true);
            }
            // m_oldTimeNum still holds the digits shown before this step, so ShowMoveNum rolls
            // only the positions that differ.
            SetNewTimeNum(m_curNum);
            ShowMoveNum();
        }
    }

    /// <summary>
    /// For each changed digit, appends a line with the new digit image to that list and scrolls
    /// down one cell over m_moveTime. The lists keep growing with each change until
    /// RefreshListTimeNomal clears them. m_listCellSize must already have been filled by
    /// RefreshListTimeNomal.
    /// </summary>
    private void ShowMoveNum()
    {
        UIList.Element e = null;
        for (int i = 0; i < 6; i++)
        {
            if (m_oldTimeNum[i] == m_newTimeNum[i])
            {
                continue;
            }
            // The slider position is read before AddLine and AdjustSize, so the scroll target is
            // one cell past where the list was showing.
            float oldSlider = m_timeLeftList[i].m_Scroll.m_fSlider;
            e = m_timeLeftList[i].AddLine(0, false, true, -1);
            if (e != null)
            {
                UIImage timeImage = (UIImage)e.m_Collection.GetObject("timeimage", UIObject.UIObjectType.Image);
                if (timeImage != null)
                {
                    int num = m_newTimeNum[i];
                    timeImage.Load("hongbao_shuzi" + num, false);
                }
            }
            m_timeLeftList[i].AdjustSize();
            m_timeLeftList[i].m_Scroll.SetSlider(oldSlider + m_listCellSize[i], m_moveTime, false);
            // Any changed digit holds off the next count step in OnUpdate. The roll takes 0.2 s
            // plus a 0.2 s margin, and then m_changeTime adds another m_changeTotalTime.
            m_leftTime = m_moveTime + 0.2f;

            m_changeTime = m_changeTotalTime;
        }

        // Copies the new digits into m_oldTimeNum, so the next call compares against what is now
        // on screen.
        for (int i = 0; i < 6; i++)
        {
            m_oldTimeNum[i] = m_newTimeNum[i];
        }
    }

    /// <summary>
    /// Starts the close path whenever GuideManager reports an existing guide.
    /// </summary>
    private void JudGuide()
    {
        if (GuideManager.ExistGuide())
            OnClickClose();
    }

    void OnClickClose()
    {           
        HidePanelScale();
    }

    internal void RefreshByDay()
    {

    }

    /// <summary>
    /// ShowTimeTips(true) settles m_curNum. The digit lists are then rebuilt from scratch without
    /// animation, which clears any lines ShowTimeTips may have rolled in.
    /// </summary>
    private void ShowPanel()
    {
        ShowTimeTips(true); 
        SetOldTimeNum(m_curNum);
        RefreshListTimeNomal();
    }


    /// <summary>
    /// Rebuilds each digit list with one line showing m_oldTimeNum[i]. It records that line's size
    /// in m_listCellSize[i], and ShowMoveNum uses that size as its scroll step.
    /// </summary>
    private void RefreshListTimeNomal()
    {
        UIList.Element e = null;

        for (int i = 0; i < 6; i++)
        {
            m_timeLeftList[i].Clear();
            e = m_timeLeftList[i].AddLine(0, false, true, -1);
            if (e != null)
            {
                UIImage timeImage = (UIImage)e.m_Collection.GetObject("timeimage", UIObject.UIObjectType.Image);
                if (timeImage != null)
                {
                    int num = m_oldTimeNum[i];
                    timeImage.Load("hongbao_shuzi" + num, false);
                }
                m_listCellSize[i] = e.m_fSize;
            }
            m_timeLeftList[i].AdjustSize();
        }
    }

    /// <summary>
    /// Writes the decimal digits of num right-aligned into m_oldTimeNum, padding with zeros on the
    /// left. Example: 1234 becomes [0,0,1,2,3,4]. Only the last six digits fit, so 1234567 becomes
    /// [2,3,4,5,6,7].
    /// </summary>
    private void SetOldTimeNum(uint num = 0)
    {
        string numString = num.ToString();
        int length = numString.Length;
        for (int i = 5; i >= 0; i--)
        {
            if (length > 0)
            {
                length--;
                string temp = numString[length].ToString();
                m_oldTimeNum[i] = System.Convert.ToInt32(temp);
            }
            else
            {
                m_oldTimeNum[i] = 0; 
            }
        }
    }

    /// <summary>
    /// Same digit split as SetOldTimeNum, but into m_newTimeNum. Example: 50 becomes [0,0,0,0,5,0].
    /// </summary>
    private void SetNewTimeNum(uint num = 0) 
    {
        string numString = num.ToString();
        int length = numString.Length;
        for (int i = 5; i >= 0; i--)
        {
            if (length > 0)
            {
                length--;
                string temp = numString[length].ToString();
                m_newTimeNum[i] = System.Convert.ToInt32(temp);
            }
            else
            {
                m_newTimeNum[i] = 0;
            }
        }
    }

    /// <summary>
    /// Chooses the panel state from the server time as HHMM, for example 14:05 becomes 1405. The
    /// last entry's closetime counts as the end of all windows, and the loop stops at the first
    /// entry not yet opened, so m_RedPacketData is expected in ascending time order. The hour
    /// parsed from the "H" format equals serverTime.Hour.
    /// </summary>
    internal void ShowTimeTips(bool first = false)
    {
        System.DateTime serverTime = RoleInfo.getServerDateTimeNow();
        string time = serverTime.ToString("H:m:s");
        string[] timeList = time.Split(':');
        int hour = System.Convert.ToInt32(timeList[0]);
        int triangle = hour * 100 + serverTime.Minute;
        int minute = serverTime.Minute;
        int second = serverTime.Second;
        // Past the last window: shows m_qiangDuoOver, sets the manager count and m_curNum to 0,
        // and rolls the digits to zeros.
        if (RedEnvelopeManage.m_RedPacketData.Count > 0 && triangle > RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].closetime)
        {
            m_qiangDuoOver.SetVisible(true);
            m_qiangDuoZhong.SetVisible(false);
            m_yiQiangWan.SetVisible(false);
            m_tips.SetVisible(false);
            m_hongBaoWuGe.SetVisible(false);
            m_huoDongDes.SetText(RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].describe);
            m_huoDongDes.SetVisible(false);
            RedEnvelopeManage.m_curRedPacketNum = 0;
            m_curNum = RedEnvelopeManage.m_curRedPacketNum;

            m_changeTips[10] = RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].describe;
            SetNewTimeNum(m_curNum);
            ShowMoveNum();
            RefreshUiTips();
        }
        else
        {
            // Entries whose window has already closed fall through both tests, so the loop moves
            // on to the next entry. Between windows it ends up on the upcoming one.
            for (int i = 0; i < RedEnvelopeManage.m_RedPacketData.Count; i++)
            {
                if (RedEnvelopeManage.m_RedPacketData[i].opentime <= triangle && RedEnvelopeManage.m_RedPacketData[i].closetime >= triangle)
                {
                    // The description is replaced only while m_qiangDuoZhong is hidden. On later
                    // calls during the same window, m_huoDongDes keeps whatever text it already
                    // holds.
                    if (!m_qiangDuoZhong.m_bVisible)
                    {
                        m_huoDongDes.SetText(RedEnvelopeManage.m_RedPacketData[i].describeing);
                    }
                    m_qiangDuoOver.SetVisible(false);
                    m_qiangDuoZhong.SetVisible(false);
                    m_yiQiangWan.SetVisible(false);
                    m_tips.SetVisible(false);
                    m_huoDongDes.SetVisible(true);
                    // On the first call the displayed count is taken straight from the manager and
                    // the digits are redrawn with no roll.
                    if (first)
                    {
                        m_curNum = RedEnvelopeManage.m_curRedPacketNum;
                        m_changeTips[10] = RedEnvelopeManage.m_RedPacketData[i].describeing;
                        m_huoDongDes.SetText(RedEnvelopeManage.m_RedPacketData[i].describeing);
                        SetOldTimeNum(m_curNum);
                        RefreshListTimeNomal();
                    }
                    if (m_curNum == 0)
                    {
                        m_huoDongDes.SetVisible(false);
                        m_yiQiangWan.SetVisible(true);
                        m_qiangDuoZhong.SetVisible(false);
                        m_hongBaoWuGe.SetVisible(false);
                    }
                    else
                    {
                        m_yiQiangWan.SetVisible(false);
                        m_qiangDuoZhong.SetVisible(true);
                        m_hongBaoWuGe.SetVisible(true);
                    }
                    break;
                }
                else
                {
                    if (triangle < RedEnvelopeManage.m_RedPacketData[i].opentime)
                    {
                        m_qiangDuoOver.SetVisible(false);
                        m_qiangDuoZhong.SetVisible(false);
                        m_yiQiangWan.SetVisible(false);
                        m_tips.SetVisible(true);
                        m_huoDongDes.SetVisible(true);
                        m_hongBaoWuGe.SetVisible(false);
                        // opentime is decoded as HHMM for the tip. Example: 905 gives hour 9 and
                        // minute 5, shown as "9:05". 1230 gives "12:30".
                        uint hourOpen = RedEnvelopeManage.m_RedPacketData[i].opentime / 100;
                        uint minuteOpen = RedEnvelopeManage.m_RedPacketData[i].opentime % 100;
                        string minuteOpenStr = "";
                        if (minuteOpen == 0)
                        {
                            minuteOpenStr = "00";
                        }
                        else if (minuteOpen < 10)
                        {
                            minuteOpenStr = "0" + minuteOpen;
                        }
                        else
                        {
                            minuteOpenStr = minuteOpen.ToString();
                        }
                        m_tips.SetText(hourOpen + ":" + minuteOpenStr + StringManager.GetString("REDENVELOPE_11"));
                        m_huoDongDes.SetText(RedEnvelopeManage.m_RedPacketData[i].describe);
                        // Before a window opens, the count is reset to that entry's maxnum, the
                        // top tips are cleared, and the per-player counts go back to singlenum and
                        // TopEncNum.
                        RedEnvelopeManage.m_curRedPacketNum = RedEnvelopeManage.m_RedPacketData[i].maxnum;
                        m_curNum = RedEnvelopeManage.m_RedPacketData[i].maxnum;
                        m_changeTips[10] = RedEnvelopeManage.m_RedPacketData[i].describe;
                        SetNewTimeNum(m_curNum);
                        ShowMoveNum();

                        RedEnvelopeManage.m_tipsStr.Clear();
                        RedEnvelopeManage.m_leftRobCount = RedEnvelopeManage.m_RedPacketData[i].singlenum;
                        RedEnvelopeManage.m_leftRobGiftCount = RedEnvelopeManage.m_RedPacketData[i].TopEncNum;
                        RefreshUiTips();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requires RedEnvelopeManage.m_activityTime, then repeats the HHMM schedule match used in
    /// ShowTimeTips to decide whether to send a request or just show a tip.
    /// </summary>
    private void OnRobClick()
    {
        if (RedEnvelopeManage.m_activityTime)
        {
            System.DateTime serverTime = RoleInfo.getServerDateTimeNow();
            string time = serverTime.ToString("H:m:s");
            string[] timeList = time.Split(':');
            int hour = System.Convert.ToInt32(timeList[0]);
            int triangle = hour * 100 + serverTime.Minute;
            int minute = serverTime.Minute;
            int second = serverTime.Second;
            if (RedEnvelopeManage.m_RedPacketData.Count > 0 && triangle > RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].closetime)
            {
                TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_10"), 2f);
            }
            else
            {
                for (int i = 0; i < RedEnvelopeManage.m_RedPacketData.Count; i++)
                {
                    if (RedEnvelopeManage.m_RedPacketData[i].opentime <= triangle && RedEnvelopeManage.m_RedPacketData[i].closetime >= triangle)
                    {
                        // Sending needs a nonzero manager count, no prior errcode 4 reply, and a
                        // finished cooldown. The local 10 s cooldown is set right away, so further
                        // clicks do not resend before the reply arrives. The reply then replaces
                        // it with the server's nextLootTime.
                        if (RedEnvelopeManage.m_curRedPacketNum > 0 && !m_getMax && m_nextLootTime <= 0)
                        {
                            m_nextLootTime = 10;
                            AddRobEffect();
                            CS_RedPacketLoot data = new CS_RedPacketLoot();
                            data.id = RedEnvelopeManage.m_RedPacketData[i].id;
                            Network.Send(data);
                        }
                        else if (m_curNum == 0)
                        {
                            TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_13"), 2f);
                        }
                        else
                        {
                            // Without sending anything, shows a random tip from slots 0 to 9 and
                            // plays the effect.
                            int randNum = UnityEngine.Random.Range(0, 10);
                            if (randNum < m_changeTips.Length)
                            {
                                m_huoDongDes.SetText(m_changeTips[randNum]);
                            }
                            AddRobEffect();
                            TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_12"), 2f);
                        }
                        break;
                    }
                    else
                    {
                        if (triangle < RedEnvelopeManage.m_RedPacketData[i].opentime)
                        {
                            m_qiangDuoOver.SetVisible(false);
                            m_qiangDuoZhong.SetVisible(false);
                            m_tips.SetVisible(true);
                            uint hourOpen = RedEnvelopeManage.m_RedPacketData[i].opentime / 100;
                            uint minuteOpen = RedEnvelopeManage.m_RedPacketData[i].opentime % 100;
                            string minuteOpenStr = "";
                            if (minuteOpen == 0)
                            {
                                minuteOpenStr = "00";
                            }
                            else if (minuteOpen < 10)
                            {
                                minuteOpenStr = "0" + minuteOpen;
                            }
                            else
                            {
                                minuteOpenStr = minuteOpen.ToString();
                            }
                            TipsManage.ShowTips(hourOpen + ":" + minuteOpenStr + StringManager.GetString("REDENVELOPE_11"), 2f);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_0"), 2f);
        }
    }

    /// <summary>
    /// Adds a new 168 by 168 Object3D to the panel at m_robEffect's initial position and depth. Its
    /// name is "robEffect" followed by m_countRob.
    /// </summary>
    private void AddRobEffect()
    {
        UIObject3D effect = (UIObject3D)m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Object3D, "robEffect" + m_countRob, m_uiPanel);
        effect.m_fWidth = 168;
        effect.m_fHeight = 168;
        effect.LoadUIEffect(232, 0);
        effect.m_nAlignX = 1;
        effect.m_nAlignY = 1;
        effect.SetPosition(m_robEffect.m_fInitX, m_robEffect.m_fInitY);
        effect.m_fObjectDepth = m_robEffect.m_fObjectDepth;
        effect.m_nForceLayer = 0;
    }

    /// <summary>
    /// Handles the reply to CS_RedPacketLoot. On errcode 0 it shows the rewards, or a random tip if
    /// there are none. It then copies the remaining count, top info list, remaining rob count and
    /// gift count into RedEnvelopeManage. The displayed digits catch up later in OnUpdate.
    /// </summary>
    internal void OnUpdateRedPacketLootRet(GaldevioPacket p)
    {
        SC_RedPacketLootRet msg = new SC_RedPacketLootRet(p);
        if (msg == null)
            return;
        
        if (msg.errcode == 0)
        {
            if (msg.success == true && msg.reward.Count > 0)
            {
                IGameUI<UIOpenRedEnvelope>.Instance().ShowReward(msg.reward);
            }
            else
            {
                int randNum = UnityEngine.Random.Range(0, 10);
                if (randNum < m_changeTips.Length)
                {
                    m_huoDongDes.SetText(m_changeTips[randNum]);
                }
                TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_12"), 2f);
            }
            RedEnvelopeManage.m_curRedPacketNum = msg.curRedPacketNum;

            RedEnvelopeManage.m_tipsStr = msg.topinfolist;
            RedEnvelopeManage.m_leftRobCount = msg.left;
            RedEnvelopeManage.m_leftRobGiftCount = msg.curTopEncNum;
            UnityEngine.Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxx: " + msg.left + " *** " + msg.curTopEncNum);
        }
        else 
        {
            // Codes 2 and 4 also carry an updated count. Code 4 sets m_getMax, which stops
            // OnRobClick from sending, and nothing in this class sets it back to false.
            switch (msg.errcode)
            {
                case 1:
                    TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_12"), 2f);
                    break;
                case 2:
                    RedEnvelopeManage.m_curRedPacketNum = msg.curRedPacketNum;
                    TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_12"), 2f);
                    break;
                case 3:
                    TipsManage.ShowTips(StringManager.GetString("REDENVELOPE_12"), 2f);
                    break;
                case 4:
                    RedEnvelopeManage.m_curRedPacketNum = msg.curRedPacketNum;
                    m_getMax = true;
                    break;
                default:
                    break;
            }
        }

        // nextLootTime is an absolute server time, so the difference is the wait in seconds.
        // Example: 1000 - 990 = 10. The subtraction is done in long, so a time already passed
        // comes out negative rather than wrapping, and it is then replaced by 10.
        uint serverTime = (uint)RoleInfo.getServerTimeNow();
        m_nextLootTime = (long)msg.nextLootTime - serverTime;
        if (m_nextLootTime < 0)
        {
            m_nextLootTime = 10;
        }
        RefreshUiTips();
        UnityEngine.Debug.Log("rob red next time: " + m_nextLootTime);
        UnityEngine.Debug.Log("sever left red count: " + RedEnvelopeManage.m_curRedPacketNum);
    }

    /// <summary>
    /// Does nothing if the manager has no m_redEnvelopeSuspend widget. Otherwise the grow starts at
    /// that widget's centre and ends at the panel's current position, with scale and alpha starting
    /// at 0.
    /// </summary>
    internal void ShowPanelScale()
    {
        if (RedEnvelopeManage.m_redEnvelopeSuspend == null)
        {
            return;
        }
        float tempX = 0f;
        float tempY = 0f;
        RedEnvelopeManage.m_redEnvelopeSuspend.GetWorldPosition(out tempX, out tempY);
        m_uiPanel.m_vScale = new Vector3(0f, 0f, 0f);
        m_startPos = new Vector2(tempX + RedEnvelopeManage.m_redEnvelopeSuspend.m_fWidth / 2f, tempY + RedEnvelopeManage.m_redEnvelopeSuspend.m_fHeight / 2f);
        m_endPos = new Vector2(m_uiPanel.m_fX, m_uiPanel.m_fY);
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj != null)
            {
                obj.SetAlpha(0f);
            }
        }
        m_scaleTime = m_scaleTotalTime;
    }

    /// <summary>
    /// Decides whether to shrink back toward the suspend widget or close at once. It ignores calls
    /// while a shrink is already running.
    /// </summary>
    internal void HidePanelScale()
    {
        if (m_scaleDownTime > 0)
        {
            return;
        }
        bool isRedPacketTime = false;
        System.DateTime serverTime = RoleInfo.getServerDateTimeNow();
        string time = serverTime.ToString("H:m:s");
        string[] timeList = time.Split(':');
        int hour = System.Convert.ToInt32(timeList[0]);
        int triangle = hour * 100 + serverTime.Minute;
        int minute = serverTime.Minute;
        int second = serverTime.Second;
        UnityEngine.Debug.Log("sever time:" + serverTime.ToString() + "  -- cure hour:" + hour.ToString());
        // isRedPacketTime is true when a window covers the current time and the count is nonzero,
        // or when a window covers the time five minutes ahead. Example: at 14:57, triangle is 1457
        // and futureTime is 1462. Because 62 >= 60, futureTime becomes (14 + 1) * 100 + 62 - 60 =
        // 1502.
        for (int i = 0; i < RedEnvelopeManage.m_RedPacketData.Count; i++)
        {
            if (RedEnvelopeManage.m_RedPacketData[i].opentime <= triangle && RedEnvelopeManage.m_RedPacketData[i].closetime >= triangle)
            {
                if (RedEnvelopeManage.m_curRedPacketNum == 0)
                {
                    isRedPacketTime = false;
                }
                else
                {
                    isRedPacketTime = true;
                }
                break;
            }
            int futureTime = triangle + 5;
            if (futureTime % 100 >= 60)
            {
                futureTime = (hour + 1) * 100 + futureTime % 100 - 60;
            }
            if (RedEnvelopeManage.m_RedPacketData[i].opentime <= futureTime && RedEnvelopeManage.m_RedPacketData[i].closetime >= futureTime)
            {
                isRedPacketTime = true;
                break;
            }
        }
        // Zero positions mean ShowPanelScale never set up the animation, so the panel closes at
        // once. Otherwise start and end are swapped, so the shrink runs from the panel back to the
        // suspend widget, and OnUpdate closes the panel when the shrink ends.
        if (m_startPos == Vector2.zero || m_endPos == Vector2.zero || !isRedPacketTime)
        {
            RedEnvelopeManage.ShowRedEnvelope(1);
            IGameUI<UIRedEnvelope>.Close();
        }
        else
        {
            m_uiPanel.m_vScale = new Vector3(1f, 1f, 1f);
            Vector2 temp = new Vector2(m_startPos.x, m_startPos.y);
            m_startPos = m_endPos;
            m_endPos = temp;
            m_scaleDownTime = m_scaleDownTotalTime;
        }
    }


    /// <summary>
    /// Rebuilds the top tip list from RedEnvelopeManage.m_tipsStr and shows the no-tips text only
    /// when that list is empty. It then sets the rob and gift counters from the schedule.
    /// </summary>
    internal void RefreshUiTips()
    {     
        m_robTips.Clear();
        m_backImge.SetVisible(true);
        m_robNoTips.SetVisible(true);
        m_robTips.SetVisible(true);
        m_canRobCount.SetVisible(true);
        m_bigGiftCount.SetVisible(true);
        UIList.Element e = null;
        for (int i = 0; i < RedEnvelopeManage.m_tipsStr.Count; i++)
        {
            e = m_robTips.AddLine(0, false, true, -1);
            UIText tips = (UIText)e.m_Collection.GetObject("tips", UIObject.UIObjectType.Text);
            if (tips != null)
            {
                tips.SetText(RedEnvelopeManage.m_tipsStr[i]);
            }           
        }
        if (m_robTips.m_fListSize < m_robTips.m_fElementSize)
        {
            m_robTips.m_bRollEnable = true;
        }
        else
        {
            m_robTips.m_bRollEnable = false;
        }        
        m_robTips.AdjustSize();
        if (RedEnvelopeManage.m_tipsStr.Count > 0)
        {
            m_robNoTips.SetVisible(false);
        }
        else
        {
            m_robNoTips.SetVisible(true);
        }

        System.DateTime serverTime = RoleInfo.getServerDateTimeNow();
        string time = serverTime.ToString("H:m:s");
        string[] timeList = time.Split(':');
        int hour = System.Convert.ToInt32(timeList[0]);
        int triangle = hour * 100 + serverTime.Minute;
        int minute = serverTime.Minute;
        int second = serverTime.Second;
        // Past the last window, the whole tip and counter area is hidden and the list is emptied.
        if (RedEnvelopeManage.m_RedPacketData.Count > 0 && triangle > RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].closetime)
        {
            m_backImge.SetVisible(false);
            m_robNoTips.SetVisible(false);
            m_robTips.Clear();
            m_robTips.SetVisible(false);
            m_canRobCount.SetVisible(false);
            m_bigGiftCount.SetVisible(false);
        }
        else 
        {
            for (int i = 0; i < RedEnvelopeManage.m_RedPacketData.Count; i++)
            {
                if (RedEnvelopeManage.m_RedPacketData[i].opentime <= triangle && RedEnvelopeManage.m_RedPacketData[i].closetime >= triangle)
                {
                    // Used over total. Example: singlenum 5 with m_leftRobCount 3 shows "2/5".
                    // Both totals are read from the last schedule entry.
                    m_canRobCount.SetText(string.Format(StringManager.GetString("REDROBLEFTROBCOUNT"), RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].singlenum - RedEnvelopeManage.m_leftRobCount + "/" + RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].singlenum));
                    m_bigGiftCount.SetText(string.Format(StringManager.GetString("REDROBLEFTGIFTCOUNT"),RedEnvelopeManage.m_leftRobGiftCount + "/" + RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].TopEncNum));
                    
                    break;
                }
                else
                {
                    if (triangle < RedEnvelopeManage.m_RedPacketData[i].opentime)
                    {
                        // Before a window opens, the manager's remaining counts are reset to the
                        // last entry's totals and shown full, for example "5/5".
                        RedEnvelopeManage.m_leftRobCount = RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].singlenum;
                        RedEnvelopeManage.m_leftRobGiftCount = RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].TopEncNum;
                        m_canRobCount.SetText(string.Format(StringManager.GetString("REDROBLEFTROBCOUNT"), RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].singlenum + "/" + RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].singlenum));
                        m_bigGiftCount.SetText(string.Format(StringManager.GetString("REDROBLEFTGIFTCOUNT"), RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].TopEncNum + "/" + RedEnvelopeManage.m_RedPacketData[RedEnvelopeManage.m_RedPacketData.Count - 1].TopEncNum ));
                        
                        break;
                    }
                }
            }
        }
    }


    internal UIPanel m_uiPanel = null;
    UIButton m_close = null;

    UIText m_huoDongDes = null;
    UIText m_tips = null;
    UIButton m_rob = null;
    UIObject3D m_robEffect = null;
    UIImage m_qiangDuoZhong = null;
    UIImage m_qiangDuoOver = null;
    UIImage m_yiQiangWan = null;
    UIText m_hongBaoWuGe = null;


    /// <summary>
    /// Seconds until OnRobClick may send again. It is set to 10 on send, then replaced by the
    /// server's value in the reply.
    /// </summary>
    float m_nextLootTime = 0f;
    bool m_getMax = false;

    /// <summary>
    /// Count currently shown by the digit lists. It moves toward
    /// RedEnvelopeManage.m_curRedPacketNum in steps in OnUpdate.
    /// </summary>
    internal uint m_curNum = 0;
    float m_changeTime = 0f;
    float m_changeTotalTime = 0.4f;
    /// <summary>
    /// One list per decimal digit. Index 0 is the most significant of the six.
    /// </summary>
    UIList[] m_timeLeftList = new UIList[6];

    float m_leftTime = 0f;
    float[] m_listCellSize = new float[6];
    float m_moveTime = 0.2f;
    /// <summary>
    /// Digits of the target and of the shown count. ShowMoveNum compares the two arrays position by
    /// position, then copies new into old.
    /// </summary>
    internal int[] m_newTimeNum = new int[6];
    internal int[] m_oldTimeNum = new int[6];
    /// <summary>
    /// Eleven slots: 0 to 9 hold localized strings loaded in OnCreate, and 10 holds the current
    /// schedule entry's description.
    /// </summary>
    string[] m_changeTips = new string[11];

    int m_countRob = 0;


    float m_scaleTime = 0f;
    float m_scaleTotalTime = 0.3f;
    float m_scaleDownTime = 0f;
    float m_scaleDownTotalTime = 0.3f;
    /// <summary>
    /// Zero in either position tells HidePanelScale that no grow animation was set up.
    /// </summary>
    Vector2 m_startPos = Vector2.zero;
    Vector2 m_endPos = Vector2.zero;


    UIList m_robTips = null;
    UIText m_canRobCount = null;
    UIText m_bigGiftCount = null;
    UIText m_robNoTips = null;
    UIImage m_backImge = null;

};
