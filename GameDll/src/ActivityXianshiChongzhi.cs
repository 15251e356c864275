/*
 * Drives one page of a three-tab panel built from "ui/uiXianshiChongzhi.xml" and filled from
 * static state in XianshiManage. OnCreate looks up the widgets, wires the two other tab buttons
 * and calls refreshPage. refreshPage picks texts and the center button action from m_BuyProgress,
 * and from ChargeValue against ChargeLimit in m_ChargeData. The center button then opens another
 * tab, starts payment, or sends a claim whose reply (message 8452) shows the rewards, zeroes the
 * progress, redraws and requests fresh data. OnUpdate keeps the countdown text in step with
 * ChargeEndTime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class ActivityXianshiChongzhi : IGameUI<ActivityXianshiChongzhi>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_buttonDaoju = null;
    private UIButton m_buttonChongzhi = null;
    private UIButton m_buttonFuli = null;
    private UIText m_text_girlWords = null;
    private UIText m_text_Center = null;
    private UIText m_text_Button = null;
    private UIButton m_button_CenterBtn = null;

    private UIProgress m_youhuiProgress = null;
    private UIText m_text_Progress = null;
    private UIText m_text_LimitTime = null;
    private float m_add_time = 0;

    private UIImage image_DaojuRed = null;
    private UIImage image_ChongzhiRed = null;
    private UIImage image_FuliRed = null;

    protected override void OnCreate()
    {
        // Message 8452 is parsed as S2C_GetTimeLimitPreferentialChargeReward in
        // onChongzhiLingquRec, the counterpart of the request sent by lingquChongzhi.
        Network.Register(8452, new Network.NetworkMessageCallBack(onChongzhiLingquRec));

        m_uiPanel = UIManager.CreatePanel("ui/uiXianshiChongzhi.xml");
        UIButton button_Close = (UIButton)m_uiPanel.GetObject("button_CloseDaoju", UIObject.UIObjectType.Button);
        button_Close.m_pCallBack = OnClickClose;
        m_buttonDaoju = (UIButton)m_uiPanel.GetObject("button_Daoju", UIObject.UIObjectType.Button);
        m_buttonChongzhi = (UIButton)m_uiPanel.GetObject("button_Chongzhi", UIObject.UIObjectType.Button);
        m_buttonFuli = (UIButton)m_uiPanel.GetObject("button_Fuli", UIObject.UIObjectType.Button);
        // This page's own tab button gets state 2 and the other two get 0; the center button is
        // also put in state 2 after a successful claim.
        m_buttonDaoju.SetState(0);
        m_buttonChongzhi.SetState(2);
        m_buttonFuli.SetState(0);
        // The charge tab button is left without a callback; only the other two tabs switch pages.
        m_buttonDaoju.m_pCallBack = () => { chooseDaoju(); };
        m_buttonFuli.m_pCallBack = () => { chooseFuli(); };

        m_text_girlWords                = (UIText)  m_uiPanel.GetObject("text_girlWords", UIObject.UIObjectType.Text);
        m_text_Center                   = (UIText)  m_uiPanel.GetObject("text_Center", UIObject.UIObjectType.Text);
        m_text_Button                   = (UIText) m_uiPanel.GetObject("text_Button", UIObject.UIObjectType.Text);
        m_button_CenterBtn              = (UIButton)m_uiPanel.GetObject("button_CenterBtn", UIObject.UIObjectType.Button);
        m_youhuiProgress                = (UIProgress) m_uiPanel.GetObject("youhuiProgress", UIObject.UIObjectType.Progress);
        m_text_Progress                 = (UIText) m_uiPanel.GetObject("text_Progress", UIObject.UIObjectType.Text);
        m_text_LimitTime                = (UIText)m_uiPanel.GetObject("text_LimitTime", UIObject.UIObjectType.Text);
        // Hidden at start; refreshPage shows it in the goal-not-met branch, and OnUpdate shows or
        // hides it on its own from ChargeEndTime.
        m_text_LimitTime.SetVisible(false);

        image_DaojuRed = (UIImage)m_uiPanel.GetObject("image_DaojuRed", UIObject.UIObjectType.Image);
        image_ChongzhiRed = (UIImage)m_uiPanel.GetObject("image_ChongzhiRed", UIObject.UIObjectType.Image);
        image_FuliRed = (UIImage)m_uiPanel.GetObject("image_FuliRed", UIObject.UIObjectType.Image);

        // All three dots start hidden; refreshPage then sets the charge and Fuli dots from
        // XianshiManage flags, while the Daoju dot is not touched again in this class.
        image_DaojuRed.SetVisible(false);
        image_ChongzhiRed.SetVisible(false);
        image_FuliRed.SetVisible(false);

        refreshPage();
    }

    //OnClickDaoju
    void chooseDaoju()
    {
        // Brings up the ActivityXianshiDaoju page and parks this panel at 10000,10000 instead of
        // closing it, so its widgets and handlers stay alive; refreshPage moves it back to
        // ActivityXianshiDaoju.m_fx, m_fy.
        IGameUI<ActivityXianshiDaoju>.Instance(true).refreshPage();
        m_uiPanel.SetPosition(10000,10000);
    }

    //OnClickFuli
    void chooseFuli()
    {

            // Same switch as chooseDaoju, toward the ActivityXianshiFuli page.
            IGameUI<ActivityXianshiFuli>.Instance(true).refreshPage();
            m_uiPanel.SetPosition(10000,10000);
    }

    /// <summary>
    /// Redraws the whole page from XianshiManage and can be called again at any time; it also
    /// restores the on-screen position that chooseDaoju and chooseFuli moved away.
    /// </summary>
    internal void refreshPage()
    {
        if (XianshiManage.xianshiChongzhi_Red)
        {
            image_ChongzhiRed.SetVisible(true);
        }
        else {
            image_ChongzhiRed.SetVisible(false);
        }
        if (XianshiManage.xianshiFuli_Red)
        {
            image_FuliRed.SetVisible(true);
        }
        else {
            image_FuliRed.SetVisible(false);
        }
        XianshiManage.judgeMainTopRed();
        m_uiPanel.SetPosition(ActivityXianshiDaoju.m_fx,ActivityXianshiDaoju.m_fy);
        ActivityXianshiMain.m_xianshiType = 2;

        // Progress is a percentage: m_BuyProgress 45 gives a bar value of 0.45 and the text 45;
        // above 100 the text is capped at 100 while the bar value is passed uncapped.
        m_youhuiProgress.SetValue((float)XianshiManage.m_BuyProgress / 100);
        if (XianshiManage.m_BuyProgress > 100)
        {
            m_text_Progress.SetText(string.Format(StringManager.GetString("ZHEKOUDAOJU_2"), 100));
        }
        else {
            m_text_Progress.SetText(string.Format(StringManager.GetString("ZHEKOUDAOJU_2"), XianshiManage.m_BuyProgress));

        }
        // Below 100 the center button opens the Daoju page; from 100 on, the charge goal decides
        // between paying (gotoChongzhi) and claiming (lingquChongzhi).
        if (XianshiManage.m_BuyProgress < 100)
        {
            m_text_girlWords.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_0")));
            m_text_Center.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_3")));
            m_text_Button.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_6")));
            m_button_CenterBtn.m_pCallBack = () => { chooseDaoju();};
        }
        else if (XianshiManage.m_BuyProgress >= 100)
        {
            // Example: ChargeLimit 300 and ChargeValue 120 put 180 into m_text_girlWords. Both
            // branches read ExtraReward[0], so that list needs at least one entry once progress
            // reaches 100.
            if (XianshiManage.m_ChargeData.ChargeValue < XianshiManage.m_ChargeData.ChargeLimit)
            {
                m_text_girlWords.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_1"),XianshiManage.m_ChargeData.ChargeLimit - XianshiManage.m_ChargeData.ChargeValue));
                m_text_Center.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_4"), XianshiManage.m_ChargeData.ChargeValue, XianshiManage.m_ChargeData.ExtraReward[0].Count));
                m_text_Button.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_7")));
                m_button_CenterBtn.m_pCallBack = () => { gotoChongzhi(); };
                m_text_LimitTime.SetVisible(true);
            }
            else if (XianshiManage.m_ChargeData.ChargeValue >= XianshiManage.m_ChargeData.ChargeLimit)
            {
                m_text_girlWords.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_2")));
                m_text_Center.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_5"), XianshiManage.m_ChargeData.ExtraReward[0].Count));
                m_text_Button.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_8")));
                m_button_CenterBtn.m_pCallBack = lingquChongzhi;
            }
        }


    }

    private void gotoChongzhi()
    {
        // Below level 60 only a tip is shown; otherwise the payment item list is requested.
        // lingquChongzhi uses the same gate.
        if (RoleInfo.m_uLevel < 60)
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("XIANSHI_LIMIT")), 2, false);
        }
        else
        {
            PayManager.RequestItemList();
        }
    }

    private void OnClickClose()
    {
        // Closes this page, then calls OnClickClose on the ActivityXianshiMain instance.
        IGameUI<ActivityXianshiChongzhi>.Close(false);
        IGameUI<ActivityXianshiMain>.Instance(false).OnClickClose();
    }



    internal override void OnUpdate()
    {
        {
            // ChargeEndTime is compared with RoleInfo.getServerTimeNow(), so it is a point on the
            // server clock; 0 or less writes a zero text and hides the countdown.
            if ((int)XianshiManage.m_ChargeData.ChargeEndTime <= 0)
            {
                string ag = "0" + StringManager.GetString("TIME_HOUR") + "0" + StringManager.GetString("TIME_MINUTE") + "0" + StringManager.GetString("TIME_SECOND");
                m_text_LimitTime.SetText(ag);
                m_text_LimitTime.SetVisible(false);
            }
            else
            {
                m_text_LimitTime.SetVisible(true);
                int remainTime = (int)XianshiManage.m_ChargeData.ChargeEndTime - (int)RoleInfo.getServerTimeNow();
                // Once the end time passes, remainTime is 0 or less and the text keeps its last
                // value while staying visible.
                if (remainTime > 0)
                {
                    string restime = GetOnlineStringByNum(remainTime);
                    m_text_LimitTime.SetText(string.Format(StringManager.GetString("CHONGZHIYOUHUI_9"), restime));
                }
            }
        }
    }

    /// <summary>
    /// Formats a count of seconds as hours, minutes and seconds with localized unit strings;
    /// example: 3725 gives 1, 2 and 5.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string strTime = "";

        int month = timeNum / (86400 * 28);
        int week = timeNum / 604800;
        int day = timeNum / 86400;
        int hour = (timeNum / 3600) % 24;
        int min = (timeNum % 3600) / 60;
        int sec = timeNum % 60;

        strTime = hour.ToString() + StringManager.GetString("TIME_HOUR") +
                    min.ToString() + StringManager.GetString("TIME_MINUTE") +
                    sec.ToString() + StringManager.GetString("TIME_SECOND");
        return strTime;
    }

    private void lingquChongzhi()
    {
        if (RoleInfo.m_uLevel < 60)
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("XIANSHI_LIMIT")), 2, false);
        }
        else
        {
            // The request carries no fields; the result comes back through onChongzhiLingquRec.
            C2S_GetTimeLimitPreferentialChargeReward gift = new C2S_GetTimeLimitPreferentialChargeReward();
            Network.Send(gift);
        }
    }

    private void onChongzhiLingquRec(GaldevioPacket p)
    {
        Debug.Log("onChongzhiLingquRec");
        S2C_GetTimeLimitPreferentialChargeReward s2cGift = new S2C_GetTimeLimitPreferentialChargeReward(p);
 
 
        if (s2cGift != null)
        {
            if (s2cGift.SucessFlag)
            {
                List<UIGetRewards.RewardInfo> infoList = new List<UIGetRewards.RewardInfo>();
                // Each returned ExtraReward entry becomes one row of the reward popup, keeping its
                // type, definition id and count.
                for (int i = 0; i < s2cGift.ChargeData.ExtraReward.Count; i++)
                {
                    UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                    rewardInfo.itemtype = s2cGift.ChargeData.ExtraReward[i].RewardType;
                    rewardInfo.id = s2cGift.ChargeData.ExtraReward[i].DefineID;
                    rewardInfo.num = s2cGift.ChargeData.ExtraReward[i].Count;
                    infoList.Add(rewardInfo);
                }
                UIGetRewards.ShowResult(infoList);
                m_button_CenterBtn.SetState(2);
                // Progress is zeroed before refreshPage so the redraw takes the below-100 branch
                // and the center button goes back to opening the Daoju page.
                XianshiManage.m_BuyProgress = 0;
                refreshPage();
                // Hidden after refreshPage, which would show it again from
                // XianshiManage.xianshiChongzhi_Red; this handler does not clear that flag.
                image_ChongzhiRed.SetVisible(false);
                
                // 自动请求时间限购的数据
                C2S_GetTimeLimitPreferentialData cs_request_data = new C2S_GetTimeLimitPreferentialData();
                Network.Send(cs_request_data);
            }
        }
    }


    protected override void OnDestroy()
    {
        // Destroys the panel along with every widget looked up in OnCreate.
        m_uiPanel.Destroy();
    }



}
