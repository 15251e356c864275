/// <summary>
/// Shows a two-slot panel driven by ActivityManage.m_nLoginDays and the flags m_bEncState1 and
/// m_bEncState2. OnCreate builds the panel from its layout and wires the close button and two get
/// buttons. It then caches the widgets ShowInfo needs and calls ShowInfo, so the call must stay
/// after the caching. The get buttons only send CS_FuLiYueKa_Get, with Type 1 for the left slot or
/// Type 2 for the right slot, and change nothing locally. The panel shows new shared state only
/// when ShowInfo, which is internal, is called again.
/// </summary>
internal class ActivityFuLiYueKa : IGameUI<ActivityFuLiYueKa>
{
    /// <summary>
    /// ALL_DAY equals REGISTER_DAY plus ACTIVITY_DAY (7 + 30). ShowInfo counts remaining days as
    /// ALL_DAY minus the login days and handles anything above ALL_DAY as a separate end state.
    /// </summary>
    private const uint REGISTER_DAY = 7, ACTIVITY_DAY = 30, ALL_DAY = 37;

    private UIPanel m_uiPanel = null;

    /// <summary>
    /// The left slot shows remaining days as two digits: num0 holds the tens digit and num1 the
    /// ones digit. The right slot repeats this with m_imgDayRight0 and m_imgDayRight1.
    /// </summary>
    private UIImage m_imgDayLeft0 = null, m_imgDayLeft1 = null;
    private UIButton m_btnGetLeft = null;
    private UIText m_txtGetLeft = null;
    private UIImage m_imgRedLeft = null, m_imgStateLeft = null;
    private UIProgress m_proLeft = null;

    private UIImage m_imgDayRight0 = null, m_imgDayRight1 = null;
    private UIButton m_btnGetRight = null;
    private UIText m_txtGetRight = null;
    private UIImage m_imgRedRight = null, m_imgStateRight = null;
    private UIProgress m_proRight = null;

    private UIText m_txtLoginDays = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityFuLiYueKa.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_lingqu_left", OnClickGetLeft);
        m_uiPanel.SetCallBack("btn_lingqu_right", OnClickGetRight);

        m_imgDayLeft0 = (UIImage)m_uiPanel.GetObject("flyk_da_left_num0", UIObject.UIObjectType.Image);
        m_imgDayLeft1 = (UIImage)m_uiPanel.GetObject("flyk_da_left_num1", UIObject.UIObjectType.Image);
        m_btnGetLeft = (UIButton)m_uiPanel.GetObject("btn_lingqu_left", UIObject.UIObjectType.Button);
        m_txtGetLeft = (UIText)m_uiPanel.GetObject("txt_lingqu_left", UIObject.UIObjectType.Text);
        m_imgRedLeft = (UIImage)m_uiPanel.GetObject("img_red_left", UIObject.UIObjectType.Image);
        m_imgStateLeft = (UIImage)m_uiPanel.GetObject("img_yilingqu_left", UIObject.UIObjectType.Image);
        m_proLeft = (UIProgress)m_uiPanel.GetObject("jindu_left", UIObject.UIObjectType.Progress);

        m_imgDayRight0 = (UIImage)m_uiPanel.GetObject("flyk_da_right_num0", UIObject.UIObjectType.Image);
        m_imgDayRight1 = (UIImage)m_uiPanel.GetObject("flyk_da_right_num1", UIObject.UIObjectType.Image);
        m_btnGetRight = (UIButton)m_uiPanel.GetObject("btn_lingqu_right", UIObject.UIObjectType.Button);
        m_txtGetRight = (UIText)m_uiPanel.GetObject("txt_lingqu_right", UIObject.UIObjectType.Text);
        m_imgRedRight = (UIImage)m_uiPanel.GetObject("right_red", UIObject.UIObjectType.Image);
        m_imgStateRight = (UIImage)m_uiPanel.GetObject("img_yilingqu_right", UIObject.UIObjectType.Image);
        m_proRight = (UIProgress)m_uiPanel.GetObject("jindu_right", UIObject.UIObjectType.Progress);

        m_txtLoginDays = (UIText)m_uiPanel.GetObject("txt_login_days", UIObject.UIObjectType.Text);

        ShowInfo();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnClickClose()
    {
        Close();
    }

    private void OnClickGetLeft()
    {
        // Type 1 selects the left slot; the send alone does not refresh anything on the panel.
        CS_FuLiYueKa_Get packet = new CS_FuLiYueKa_Get();
        packet.Type = 1;
        Network.Send(packet);
    }

    private void OnClickGetRight()
    {
        // Type 2 selects the right slot; its button is visible only from 14 login days on and
        // while m_bEncState2 is false.
        CS_FuLiYueKa_Get packet = new CS_FuLiYueKa_Get();
        packet.Type = 2;
        Network.Send(packet);
    }

    internal void ShowInfo()
    {
        // Up to 37 login days, each slot shows either a progress bar or a remaining-days
        // countdown. Above 37, the else branch shows a zero countdown with every button, red dot
        // and mark hidden.
        if (ActivityManage.m_nLoginDays <= ALL_DAY)
        {
            // From 7 login days on, the left slot swaps its progress bar and six day widgets for
            // the countdown digits.
            bool bRegisterLogin = ActivityManage.m_nLoginDays >= REGISTER_DAY;
            m_uiPanel.SetObjectVisible("flyk_shengyu_left", bRegisterLogin);
            m_uiPanel.SetObjectVisible("flyk_da_left_num0", bRegisterLogin);
            m_uiPanel.SetObjectVisible("flyk_da_left_num1", bRegisterLogin);
            m_uiPanel.SetObjectVisible("flyk_tian_left", bRegisterLogin);
            m_uiPanel.SetObjectVisible("jindu_left", !bRegisterLogin);
            // The left button, label and red dot depend only on m_bEncState1, so they are also
            // visible below 7 days; only the label text changes with the day threshold.
            m_uiPanel.SetObjectVisible("btn_lingqu_left", !ActivityManage.m_bEncState1);
            m_uiPanel.SetObjectVisible("txt_lingqu_left", !ActivityManage.m_bEncState1);
            m_uiPanel.SetObjectVisible("img_red_left", !ActivityManage.m_bEncState1);
            m_uiPanel.SetObjectVisible("img_yilingqu_left", ActivityManage.m_bEncState1);
            for (int i = 0; i < 6; ++i)
            {
                m_uiPanel.SetObjectVisible("flyk_day_left_num" + i.ToString(), !bRegisterLogin);
            }
            if (bRegisterLogin)
            {
                // This cannot underflow because the branch requires at most 37 days. For 10 days
                // the result is 27, so flyk_da2 goes into the tens image and flyk_da7 into the
                // ones image. For 30 days the result is 7, a single character, so the tens image
                // is hidden and the ones image shows flyk_da7.
                uint nDayLeft = ALL_DAY - ActivityManage.m_nLoginDays;
                string strDayLeft = nDayLeft.ToString();
                if (strDayLeft.Length > 1)
                {
                    m_imgDayLeft0.Load("flyk_da" + strDayLeft[0]);
                    m_imgDayLeft1.Load("flyk_da" + strDayLeft[1]);
                }
                else
                {
                    m_imgDayLeft0.SetVisible(false);
                    m_imgDayLeft1.Load("flyk_da" + strDayLeft[0]);
                }
            }
            else
            {
                // The 1.0f factor forces float division: 3 login days give 3/7, about 0.43, and 0
                // days give an empty bar.
                m_proLeft.SetValue(ActivityManage.m_nLoginDays * 1.0f / REGISTER_DAY);
            }
            // The label switches between the two strings at the same 7-day threshold as the
            // countdown.
            m_txtGetLeft.SetText(bRegisterLogin ? StringManager.GetString("MISSION_GET2") : StringManager.GetString("SINGIN_6"));

            // The right slot uses a literal 14, twice REGISTER_DAY, as its threshold for both the
            // countdown and the get button.
            bool bActivityLogin = ActivityManage.m_nLoginDays >= 14;
            m_uiPanel.SetObjectVisible("flyk_shengyu_right", bActivityLogin);
            m_uiPanel.SetObjectVisible("flyk_da_right_num0", bActivityLogin);
            m_uiPanel.SetObjectVisible("flyk_da_right_num1", bActivityLogin);
            m_uiPanel.SetObjectVisible("flyk_tian_right", bActivityLogin);
            m_uiPanel.SetObjectVisible("jindu_right", !bActivityLogin);
            m_uiPanel.SetObjectVisible("btn_lingqu_right", bActivityLogin && !ActivityManage.m_bEncState2);
            m_uiPanel.SetObjectVisible("txt_lingqu_right", bActivityLogin && !ActivityManage.m_bEncState2);
            m_uiPanel.SetObjectVisible("right_red", bActivityLogin && !ActivityManage.m_bEncState2);
            // The mark's visibility follows m_bEncState2 alone. The image loaded into it further
            // down depends on the 14-day threshold, so this one widget can show either of two
            // images.
            m_uiPanel.SetObjectVisible("img_yilingqu_right", ActivityManage.m_bEncState2);
            for (int i = 0; i < 6; ++i)
            {
                m_uiPanel.SetObjectVisible("flyk_day_right_num" + i.ToString(), !bActivityLogin);
            }
            if (bActivityLogin)
            {
                uint nDayLeft = ALL_DAY - ActivityManage.m_nLoginDays;
                string strDayLeft = nDayLeft.ToString();
                if (strDayLeft.Length > 1)
                {
                    m_imgDayRight0.Load("flyk_da" + strDayLeft[0]);
                    m_imgDayRight1.Load("flyk_da" + strDayLeft[1]);
                }
                else
                {
                    m_imgDayRight0.SetVisible(false);
                    m_imgDayRight1.Load("flyk_da" + strDayLeft[0]);
                }
            }
            else
            {
                // The right bar fills over the second week only. Below 7 days it stays at 0. From
                // 7 to 13 days it is the remainder of days over 7, divided by 7, so 7 days give 0
                // and 10 days give 3/7, about 0.43.
                float fProgressRight = bRegisterLogin ? (ActivityManage.m_nLoginDays % REGISTER_DAY) * 1.0f / REGISTER_DAY : 0.0f;
                m_proRight.SetValue(fProgressRight);
            }
            m_imgStateRight.Load(bActivityLogin ? "flyk_yilingqu" : "flyk_weijihuo");
        }
        else
        {
            // Past 37 days, both slots show a countdown of zero: the tens digit is hidden and the
            // ones digit is loaded with flyk_da0. Progress bars, buttons, red dots and marks are
            // all hidden.
            m_uiPanel.SetObjectVisible("flyk_shengyu_left", true);
            m_uiPanel.SetObjectVisible("flyk_da_left_num0", false);
            m_uiPanel.SetObjectVisible("flyk_da_left_num1", true);
            m_uiPanel.SetObjectVisible("flyk_tian_left", true);
            m_uiPanel.SetObjectVisible("jindu_left", false);
            m_uiPanel.SetObjectVisible("btn_lingqu_left", false);
            m_uiPanel.SetObjectVisible("txt_lingqu_left", false);
            m_uiPanel.SetObjectVisible("img_red_left", false);
            m_uiPanel.SetObjectVisible("img_yilingqu_left", false);
            for (int i = 0; i < 6; ++i)
            {
                m_uiPanel.SetObjectVisible("flyk_day_left_num" + i.ToString(), false);
            }
            m_imgDayLeft1.Load("flyk_da0");

            m_uiPanel.SetObjectVisible("flyk_shengyu_right", true);
            m_uiPanel.SetObjectVisible("flyk_da_right_num0", false);
            m_uiPanel.SetObjectVisible("flyk_da_right_num1", true);
            m_uiPanel.SetObjectVisible("flyk_tian_right", true);
            m_uiPanel.SetObjectVisible("jindu_right", false);
            m_uiPanel.SetObjectVisible("btn_lingqu_right", false);
            m_uiPanel.SetObjectVisible("txt_lingqu_right", false);
            m_uiPanel.SetObjectVisible("right_red", false);
            m_uiPanel.SetObjectVisible("img_yilingqu_right", false);
            for (int i = 0; i < 6; ++i)
            {
                m_uiPanel.SetObjectVisible("flyk_day_right_num" + i.ToString(), false);
            }
            m_imgDayRight1.Load("flyk_da0");
        }

        // The description background and login-day text are shown only below 14 login days. The
        // text is still formatted with the day count on every call, whichever branch ran above.
        bool bHasLoginDays = ActivityManage.m_nLoginDays < 14;
        m_uiPanel.SetObjectVisible("flyk_miaoshubg", bHasLoginDays);
        m_uiPanel.SetObjectVisible("txt_login_days", bHasLoginDays);
        m_txtLoginDays.SetText(string.Format(StringManager.GetString("LOGIN_DASY"), ActivityManage.m_nLoginDays));
    }
}
