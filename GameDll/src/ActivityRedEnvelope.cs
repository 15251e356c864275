/*
 * Drives a panel that lists red envelope time slots and shows a six-position number display,
 * reading all schedule and time values from RedEnvelopeManage. OnCreate looks up the widgets and
 * calls ShowPanelInfo, which picks a display mode, rebuilds the number lists, builds one row per
 * slot and fills in the activity end time. Each number position is a single-line list:
 * RefreshLeftTime appends a changed value and scrolls that list by one line, and OnUpdate rebuilds
 * all six from m_oldTimeNum once the scroll time has passed. RefreshListByTime compares the server
 * clock with each slot's open and close times to restyle its row.
 */
using System;
using UnityEngine;

class ActivityRedEnvelope : IGameUI<ActivityRedEnvelope>
{
    internal UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    private UIText m_des0 = null;
    private UIText m_time = null;
    private UIButton m_enter = null;

    private UIList m_timeList = null;
    /// <summary>
    /// Four tip images; each mode in SetPanelTimeOrTips shows its own combination of them.
    /// </summary>
    private UIImage[] m_typeImage = new UIImage[4];

    /// <summary>
    /// Six lists, one per position of RedEnvelopeManage.m_oldTimeNum and m_newTimeNum. Each holds
    /// one line normally and a second line while a changed value scrolls in.
    /// </summary>
    private UIList[] m_timeLeftList = new UIList[6];

    private UIImage m_leftTimeImageTips = null;
    private UIImage m_leftTimeImageBackTips = null;
    /// <summary>
    /// Seconds left before the number lists are reset. OnUpdate counts it down, and 0 means no
    /// reset is pending.
    /// </summary>
    private float m_leftTime = 0f;
    /// <summary>
    /// Line size of each number list. RefreshListTimeNomal records it, and RefreshLeftTime uses it
    /// as the scroll step for one value.
    /// </summary>
    private float[] m_listCellSize = new float[6];
    /// <summary>
    /// Scroll duration in seconds. The reset waits this plus 0.2, so 0.4 seconds with the default.
    /// </summary>
    private float m_moveTime = 0.2f;

    /// <summary>
    /// Mode chosen by SetPanelTimeOrTips: 0 shows the number display, while 1 and 2 hide it and
    /// show a single tip image.
    /// </summary>
    private UInt32 m_showType = 2;

    private UInt32 m_Record_ActivityId = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/activityredenvelope.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/activityredenvelope.xml is error");
        }
        else
        {
            m_close = (UIButton)m_uiPanel.GetObject("btnclose");
            m_time = (UIText)m_uiPanel.GetObject("time");
            m_des0 = (UIText)m_uiPanel.GetObject("des0");
            m_enter = (UIButton)m_uiPanel.GetObject("enter");
            m_timeList = (UIList)m_uiPanel.GetObject("list_time");
            m_leftTimeImageTips = (UIImage)this.m_uiPanel.GetObject("hongbao_xiayibo");
            m_leftTimeImageBackTips = (UIImage)m_uiPanel.GetObject("hongbao_shuzibg");

            // Only indices 0 to 3 have a tip image, so the loop fills m_typeImage for i < 4
            // alongside the six number lists.
            for (int i = 0; i < 6; i++)
            {
                this.m_timeLeftList[i] = (UIList)this.m_uiPanel.GetObject("time" + i.ToString());
                this.m_timeLeftList[i].m_bRollEnable = false;
                if (i < 4)
                {
                    this.m_typeImage[i] = (UIImage)this.m_uiPanel.GetObject("qiangduotips" + i.ToString());
                }
            }

            m_close.m_pCallBack = OnClickClose;
            m_enter.m_pCallBack = OnEnterClick;

            // The first render runs only after every widget and callback above is in place.
            this.ShowPanelInfo();
        }
    }




    internal void setActivityId(UInt32 activityId)
    {
        // Stores the id and then re-renders the whole panel from the current RedEnvelopeManage
        // state.
        m_Record_ActivityId = activityId;
        ShowPanelInfo();
    }

    internal void setRedImg(UIImage red_Img)
    {

    }

    internal override void OnUpdate()
    {
        // RefreshLeftTime arms the timer. Once it runs out it is clamped to 0 so this block stops,
        // and each list is rebuilt with one line, dropping the extra line that was scrolled in.
        // Example: 0.4 seconds at 60 frames lasts about 24 frames.
        if (this.m_leftTime > 0f)
        {
            this.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (this.m_leftTime <= 0f)
            {
                this.m_leftTime = 0f;
                this.RefreshListTimeNomal();
            }
        }
    }
    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    private void OnClickClose()
    {
        IGameUI<ActivityRedEnvelope>.Close();
    }

    private void OnEnterClick()
    {
        // Entry is gated on the activity time flag; outside it, only the tip text is shown.
        if (RedEnvelopeManage.m_activityTime)
        {
            RedEnvelopeManage.OnRedEnvelopeClick();
        }
        else
        {
            String stringinfo = StringManager.GetString("REDENVELOPE_0");
            TipsManage.ShowTips(stringinfo);
        }
    }


    private void ShowPanelInfo()
    {
        // Order matters here: the mode sets visibility and may start a scroll, then the number
        // lists and slot rows are rebuilt, and the end time is written last.
        this.SetPanelTimeOrTips();
        this.RefreshListTimeNomal();
        this.ShowTimeList();
        this.ShowPanelTips();
    }

    internal void SetPanelTimeOrTips()
    {
        // When the activity time flag is off, mode 2 replaces whatever CalculateLeftTime returned.
        m_showType = RedEnvelopeManage.CalculateLeftTime();
        if (!RedEnvelopeManage.m_activityTime)
        {
            m_showType = 2;
        }
        // Values other than 0, 1 or 2 match no case and leave every visibility as it was.
        switch (m_showType)
        {
            // Mode 0 shows tip images 2 and 3 and the six number lists, then animates any position
            // whose value changed.
            case 0:
                {
                    this.m_typeImage[0].SetVisible(false);
                    this.m_typeImage[1].SetVisible(false);
                    this.m_typeImage[2].SetVisible(true);
                    this.m_typeImage[3].SetVisible(true);
                    m_leftTimeImageTips.SetVisible(true);
                    m_leftTimeImageBackTips.SetVisible(true);
                    for (int i = 0; i < 6; i++)
                    {
                        this.m_timeLeftList[i].SetVisible(true);
                    }
                    //clock
                    RefreshLeftTime();
                }
                break;
            case 1:
                {
                    this.m_typeImage[0].SetVisible(true);
                    this.m_typeImage[1].SetVisible(false);
                    this.m_typeImage[2].SetVisible(false);
                    this.m_typeImage[3].SetVisible(false);
                    m_leftTimeImageTips.SetVisible(false);
                    m_leftTimeImageBackTips.SetVisible(false);
                    for (int i = 0; i < 6; i++)
                    {
                        this.m_timeLeftList[i].SetVisible(false);
                    }
                }
                break;
            case 2:
                {
                    this.m_typeImage[0].SetVisible(false);
                    this.m_typeImage[1].SetVisible(true);
                    this.m_typeImage[2].SetVisible(false);
                    this.m_typeImage[3].SetVisible(false);
                    m_leftTimeImageTips.SetVisible(false);
                    m_leftTimeImageBackTips.SetVisible(false);
                    for (int i = 0; i < 6; i++)
                    {
                        this.m_timeLeftList[i].SetVisible(false);
                    }
                }
                break;
        }
    }


    //要显示的时间栏
    private void ShowTimeList()
    {
        // Adds one row per entry in m_RedPacketData, in the same order, so RefreshListByTime can
        // pair row i with entry i. m_UserData starts at 0, which is not one of the states 1 to 3,
        // so the first RefreshListByTime pass draws every row.
        m_timeList.Clear();
        UIList.Element _element_time = null;
        for (int i = 0; i < RedEnvelopeManage.m_RedPacketData.Count; i++)
        {
            _element_time = m_timeList.AddLine(0, false, true);
            _element_time.m_UserData = 0;
        }

        m_timeList.AdjustSize();
        m_timeList.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        this.RefreshListByTime();
    }

    /// <summary>
    /// 初始时索引list
    /// </summary>
    private void RefreshListTimeNomal()
    {
        UIList.Element _element_time = null;
        // Each list is cleared and given one line showing m_oldTimeNum[i], which drops any second
        // line added by RefreshLeftTime. The line's size is stored for the next scroll step.
        for (int i = 0; i < 6; i++)
        {
            this.m_timeLeftList[i].Clear();
            _element_time = this.m_timeLeftList[i].AddLine(0, false, true);
            if (_element_time != null)
            {
                UIImage _time_image = (UIImage)_element_time.m_Collection.GetObject("timeimage");
                if (_time_image != null)
                {
                    UInt32 num = RedEnvelopeManage.m_oldTimeNum[i];
                    _time_image.Load("hongbao_shuzi" + num, false);
                }
                m_listCellSize[i] = _element_time.m_fSize;
            }
            this.m_timeLeftList[i].AdjustSize();
        }
    }

    internal void RefreshLeftTime()
    {
        UIList.Element _element_time = null;
        for (int i = 0; i < 6; i++)
        {
            // Only changed positions move. The new value is appended as a second line, and the
            // slider is animated from its current value x by one line size over m_moveTime.
            // Example: x 0 and size 40 moves the slider to 40 in 0.2 seconds. Until
            // RefreshListTimeNomal has stored the sizes they are 0, and the slider keeps its
            // position.
            if (RedEnvelopeManage.m_oldTimeNum[i] != RedEnvelopeManage.m_newTimeNum[i])
            {
                float x = this.m_timeLeftList[i].m_Scroll.m_fSlider;
                _element_time = this.m_timeLeftList[i].AddLine(0, false, true);
                if (_element_time != null)
                {
                    UIImage _time_image = (UIImage)_element_time.m_Collection.GetObject("timeimage");
                    if (_time_image != null)
                    {
                        UInt32 num = RedEnvelopeManage.m_newTimeNum[i];
                        _time_image.Load("hongbao_shuzi" + num, false);
                    }
                }
                this.m_timeLeftList[i].AdjustSize();
                this.m_timeLeftList[i].m_Scroll.SetSlider(x + m_listCellSize[i], this.m_moveTime, false);
                // Every change re-arms the reset timer, and OnUpdate later rebuilds the lists from
                // m_oldTimeNum.
                this.m_leftTime = this.m_moveTime + 0.2f;
            }
        }
    }

    /// <summary>
    /// 由后台调用而刷新
    /// </summary>
    internal void RefreshByDay()
    {
        // Only the slot rows are restyled; the mode and the number display keep their current
        // state.
        RefreshListByTime();
    }


    internal void RefreshListByTime()
    {
        // Times are compared as hour*100+minute integers, the same form as opentime and closetime,
        // and seconds are ignored. Example: 14:05 gives 1405.
        DateTime _now = RoleInfo.getServerDateTimeNow();
        String _strTimeNow = _now.ToString("H:m:s");
        String[] _strNum = _strTimeNow.Split(':');
        Int32 _hourDeal = Convert.ToInt32(_strNum[0]);
        Int32 _timeNow = _hourDeal * 100 + _now.Minute;

        // Counts the rows, up to and including the current one, that are open or not yet open. It
        // equals 1 at the first such row.
        Int32 _timeSon = 0;
        UIList.Element _element_time;
        //列表元素更改执行的操作
        for (int i = 0; i < m_timeList.m_ListElement.Count; i++)
        {
            _element_time = this.m_timeList.m_ListElement[i];
            Int32 _oldType = (Int32)_element_time.m_UserData;
            Int32 _newType = 0;
            // Example with opentime 1200 and closetime 1330: at 1331 the row gets state 1
            // (closed), at 1245 it gets 2 (open, with both bounds inclusive), and at 1130 it gets
            // 3 (not yet open).
            if (_timeNow > RedEnvelopeManage.m_RedPacketData[i].closetime)
            {
                _newType = 1;
            }
            else if (RedEnvelopeManage.m_RedPacketData[i].opentime <= _timeNow && RedEnvelopeManage.m_RedPacketData[i].closetime >= _timeNow)
            {
                _newType = 2;
                _timeSon++;
            }
            else
            {
                _newType = 3;
                _timeSon++;
            }

            // A row is restyled only when its computed state differs from the value stored in
            // m_UserData.
            if (_oldType != _newType)
            {
                _oldType = _newType;
                UIImage _getoverimage = _element_time.m_Collection.GetObject("getover") as UIImage;
                UIImage _dropimage = _element_time.m_Collection.GetObject("qingduozhong") as UIImage;
                UIImage _beginimage = _element_time.m_Collection.GetObject("jijiangkaiqi") as UIImage;
                _getoverimage.SetVisible(false);
                _beginimage.SetVisible(false);
                _dropimage.SetVisible(false);

                UIText _cellText = _element_time.m_Collection.GetObject("celltime") as UIText;
                UIImage _TypeIamge = _element_time.m_Collection.GetObject("hongbao_zhuanchang") as UIImage;
                _TypeIamge.Load(RedEnvelopeManage.m_RedPacketData[i].name, false);

                // Splits the HHMM values, so 1330 gives hour 13 and minute 30. Minutes are
                // zero-padded to two digits but hours are not, so 905 prints as 9:05.
                UInt32 hourBegin = RedEnvelopeManage.m_RedPacketData[i].opentime / 100;
                UInt32 hourEnd = RedEnvelopeManage.m_RedPacketData[i].closetime / 100;
                UInt32 minBegin = RedEnvelopeManage.m_RedPacketData[i].opentime % 100;
                UInt32 minEnd = RedEnvelopeManage.m_RedPacketData[i].closetime % 100;
                string minBeginString = "";
                string minEndString = "";
                if (minBegin == 0) { minBeginString = "00"; }
                else if (minBegin < 10) { minBeginString = "0" + minBegin; }
                else { minBeginString = minBegin.ToString(); }
                if (minEnd == 0) { minEndString = "00"; }
                else if (minEnd < 10) { minEndString = "0" + minEnd; }
                else { minEndString = minEnd.ToString(); }
                // Closed and open rows each get their own text prefix. A not-yet-open row takes
                // the open row's prefix only when it is the first row that has not closed, and the
                // plain prefix otherwise.
                switch (_oldType)
                {
                    case 1:
                        _getoverimage.SetVisible(true);
                        _cellText.SetText("" + "#cd2cbc2" + hourBegin + ":" + minBeginString + "-" + hourEnd + ":" + minEndString);
                        break;
                    case 2:
                        _dropimage.SetVisible(true);
                        _cellText.SetText("" + "#cfff600" + hourBegin + ":" + minBeginString + "-" + hourEnd + ":" + minEndString);
                        break;
                    case 3:
                        _beginimage.SetVisible(true);
                        if (_timeSon == 1)
                        {
                            _cellText.SetText("" + "#cfff600" + hourBegin + ":" + minBeginString + "-" + hourEnd + ":" + minEndString);
                        }
                        else
                        {
                            _cellText.SetText("" + "#C" + hourBegin + ":" + minBeginString + "-" + hourEnd + ":" + minEndString);
                        }
                        break;
                }
            }
        }
        this.m_timeList.AdjustSize();
    }

    private void ShowPanelTips()
    {
        // Only the first activity with avttype 10000 is used, and the method returns once its
        // texts are filled. If no activity matches, both texts stay unchanged.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++)
        {
            if (ActivityManage.m_ActivityDataList[i].avttype == 10000)
            {
                m_des0.SetText(StringManager.GetString(StringManager.GetString("7531")));
                DateTime _endtime = RoleInfo.getServerTimeDateTime(ActivityManage.m_ActivityDataList[i].endtime);
                String string_endTime = GameCommon.ChangeDateTimeToString(_endtime);
                if ((_endtime.ToString("HH")) == "00")
                {
                    _endtime = RoleInfo.getServerTimeDateTime(ActivityManage.m_ActivityDataList[i].endtime);
                    string_endTime = GameCommon.ChangeDateTimeToString(_endtime);
                }
                this.m_time.SetText("#cfef00d" + string_endTime);
                return;
            }
        }
    }


    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
