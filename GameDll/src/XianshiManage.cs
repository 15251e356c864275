/*
 * Holds the client state of a time-limited offer activity: shop, charge and rebate data, purchase
 * totals and red-dot flags. Full data arrives on message 8458; it is stored first, then the
 * red-dot checks run and the open sub-page refreshes. Message 8450 carries only a new charge value
 * and triggers a fresh full-data request. Helper methods count the charge end time down once per
 * second and format second counts as time strings.
 */
using UnityEngine;

internal static class XianshiManage
{
    /// 商店
    internal static TimeLimitPreferentialShop m_ShopData = null;
    //充值
    internal static TimeLimitPreferentialCharge m_ChargeData = null;
    //福利
    internal static TimeLimitPreferentialRebate m_RebateData = null;

    internal static uint m_TotalBuyTime = 0;
    internal static uint m_BuyProgress = 0;

    internal static bool xianshiChongzhi_Red = false;
    internal static bool xianshiFuli_Red = false;
    internal static bool xianshiTop_Red = false;

    /// <summary>
    /// Carries the fractional part of a second between chongzhiLeftTime calls.
    /// </summary>
    static float m_add_time = 0.0f;

    internal static   void  Init()
    {
        Network. Register(8458, onXianshiRec);
        Network.Register(8450, onChargeValueRec);
    }

    internal static  void  Clear()
    {

    }

    internal static void OnUpdate()
    {
    }

    /// <summary>
    /// 计时器，每秒从m_ChargeData中减一
    /// </summary>
    static void chongzhiLeftTime()//充值限时倒计时
    {
        // There is nothing to count down until the first full data has arrived.
        if (m_ChargeData == null)
        {
            return;
        }
        // The end time is compared as an int, so a value at or below zero stops the countdown.
        if ((int)m_ChargeData.ChargeEndTime<=0)
        {
            string time = "0" + StringManager.GetString("TIME_HOUR") + "0" + StringManager.GetString("TIME_MINUTE") + "0" + StringManager.GetString("TIME_SECOND");
        }
        else
        {
            string time = GetOnlineStringByNum2((int)m_ChargeData.ChargeEndTime);
            // Frame time accumulates until a full second has passed. Then ChargeEndTime drops by
            // one and one second is removed, keeping the remainder. For example, frames of 0.4 s
            // trigger a decrement on the third frame and carry 0.2 s.
            m_add_time += GameRoot.m_fTimeSinceLastFrame;
            if (m_add_time < 1.0f)
            {
                return ;
            }
            int time1 = (int)m_ChargeData.ChargeEndTime;
            m_ChargeData.ChargeEndTime = (uint)(time1 - 1);
            m_add_time -= 1.0f;
        }
    }

    /// <summary>
    /// 充值金额增加
    /// </summary>
    /// <param name="p"></param>
    internal static void onChargeValueRec(GaldevioPacket p)
    {
        Debug.Log("onChargeValueRec");
        S2C_TimeLimitPreferentialChargeValue getData = new S2C_TimeLimitPreferentialChargeValue(p);
        if (getData != null)
        {
            // The charge value is applied only once full data exists. The full data is then
            // requested again, and its reply on 8458 reruns the red-dot checks.
            if (m_ChargeData != null)
            {
                m_ChargeData.ChargeValue = getData.ChargeValue;
                C2S_GetTimeLimitPreferentialData reqData = new C2S_GetTimeLimitPreferentialData();
                Network.Send(reqData);
            }
        }
    }

    /// <summary>
    /// 限时活动数据
    /// </summary>
    /// <param name="p"></param>
    internal static void onXianshiRec(GaldevioPacket p)
    {
        Debug.Log("onUpdateWaidiInfo");
        S2C_GetTimeLimitPreferentialData getData = new S2C_GetTimeLimitPreferentialData(p);
        if (getData != null)
        {
            m_TotalBuyTime = getData.TotalBuyTime;
            m_BuyProgress = getData.BuyProgress;
            m_ShopData = getData.ShopData;
            m_ChargeData = getData.ChargeData;
            m_RebateData = getData.RebateData;

            // The top flag is reset before the checks, which only ever set it to true. The checks
            // must run after the new data is stored and before judgeMainTopRed reads their flags.
            xianshiTop_Red = false;
            judgeChongzhiRed();
            judgeFuliRed();
            judgeMainTopRed();


            // Refreshes only the sub-page currently shown, chosen by
            // ActivityXianshiMain.m_xianshiType; a value of 0 refreshes nothing. Instance(false)
            // is used, so the chosen page is expected to be open already.
            if (ActivityXianshiMain.m_xianshiType != 0)
            {
                if (ActivityXianshiMain.m_xianshiType == 1)//商店
                {
                    IGameUI<ActivityXianshiDaoju>.Instance(false).refreshPage();
                }
                if (ActivityXianshiMain.m_xianshiType == 2)//充值
                {
                    IGameUI<ActivityXianshiChongzhi>.Instance(false).refreshPage();
                }
                if (ActivityXianshiMain.m_xianshiType == 3)//福利
                {
                    IGameUI<ActivityXianshiFuli>.Instance(false).refreshPage();
                }
            }
        }
    }

    /// <summary>
    /// The main-top red dot is on when either the charge flag or the rebate flag is set. It is
    /// pushed only if a MainTop instance exists.
    /// </summary>
    internal static void judgeMainTopRed()
    {
        bool red = false;
        if (xianshiChongzhi_Red)
        {
            red = true;
        }
        if (xianshiFuli_Red)
        {
            red = true;
        }

        //主界面顶部图标限时
        if (IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).setXianshiRed(red);
        }
    }

    /// <summary>
    /// 判断充值的红点值
    /// </summary>
    internal static void judgeChongzhiRed()
    {
        xianshiChongzhi_Red = false;
        // The dot is red when purchase progress is at least 100 and the charged value has reached
        // its limit. This reads m_ChargeData, so it must run after full data is stored.
        if ((m_BuyProgress >= 100) && m_ChargeData.ChargeValue >= m_ChargeData.ChargeLimit)
        {
            xianshiChongzhi_Red = true;
            xianshiTop_Red = true;
        }
    }

    /// <summary>
    /// 判断福利的红点值
    /// </summary>
    internal static void judgeFuliRed()
    {
        xianshiFuli_Red = false;
        // The dot is red when any rebate is unclaimed and the total buy count has reached that
        // rebate's BuyTime. For example, a total of 5 marks a rebate that needs 3 but not one that
        // needs 6.
        for (int i = 0; i < m_RebateData.Rebates.Count; i++)
        {
            if (m_RebateData.Rebates[i].ReceiveFlag == false && m_TotalBuyTime >= m_RebateData.Rebates[i].BuyTime)
            {
                xianshiFuli_Red = true;
                xianshiTop_Red = true;
            }
        }
    }


    /// <summary>
    /// Formats seconds as hours, minutes and seconds with localized units. Hours wrap at 24, so
    /// 90061 gives 1 hour, 1 minute and 1 second.
    /// </summary>
    internal static string GetOnlineStringByNum2(int timeNum)
    {
        string resultStr = "";
        int month = timeNum / 2419200;
        int week = timeNum / 604800;
        int day = timeNum / 86400;
        int hour = (timeNum / 3600) % 24;
        int minute = (timeNum % 3600) / 60;
        int second = timeNum % 60;
        resultStr = hour.ToString() + StringManager.GetString("TIME_HOUR") + minute.ToString() + StringManager.GetString("TIME_MINUTE") + second.ToString() + StringManager.GetString("TIME_SECOND");

        return resultStr;
    }


    /// <summary>
    /// Formats seconds as 00:mm:ss with two-digit minutes and seconds. Hours are not shown, so 3725
    /// gives 00:02:05.
    /// </summary>
    internal static string GetOnlineStringByNum(int timeNum)
    {
        string resultStr = "";
        int month = timeNum / 2419200;
        int week = timeNum / 604800;
        int day = timeNum / 86400;
        int hour = (timeNum / 3600) % 24;
        int minute = (timeNum % 3600) / 60;
        int second = timeNum % 60;

        string m = minute.ToString() + ":";
        string s = second.ToString();

        if (minute < 10)
        {
            m = "0" + minute.ToString() + ":";
        }
        if (second < 10)
        {
            s = "0" + second.ToString();
        }
        resultStr = "00:" + m+s;
        return resultStr;
    }
}
