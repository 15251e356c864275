/*
 * Runs the fortune cat draw panel: five digit reels and one multiplier reel built from scrolling
 * lists, blinking lamps, a countdown, cost and VIP text, and a result log. OnClickOK checks VIP
 * level, diamonds and the activity window before it sends the draw request. The registered reply
 * handler stores the result and activity totals in ActivityManage, sets each reel's target digit
 * and stop time, and blocks UI clicks. OnUpdate advances the rolling reels every frame. When the
 * multiplier reel stops, clicks come back and the info, the reward popup and the log are
 * refreshed.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityFortuneCat : IGameUI<ActivityFortuneCat>
{
    private UIPanel m_uiPanel = null;
    private UIText m_txtCost = null;
    private UIText m_txtAllGet = null;
    private UIText m_txtHighest = null;
    private UIText m_txtTime = null;
    private UIText m_txtTips = null;
    private UIButton m_btnOK = null;

    private UIImage[] m_imgLights = new UIImage[4];
    private UIList[] m_listNum = new UIList[5];
    private UIList m_listMultiple = null;
    private UIList m_listLog = null;

    //------------------------------------------------------------

    private uint m_nGetNumber = 24246;
    private uint m_nGetMultiple = 4;

    /// <summary>
    /// Lamp blink period in seconds: 1.0 when idle, 0.3 while a draw is rolling.
    /// </summary>
    private float m_fLightChangeSpeed = 1.0f;

    private List<CRollNumber> m_listRollNumber = new List<CRollNumber>();

    /// <summary>
    /// Roll state for one reel. _fRollValue is the scroll offset, and the reel moves while the game
    /// time is between _fBeginTime and _fEndTime, then settles on _nDestNumber.
    /// </summary>
    private class CRollNumber
    {
        public UIList _listNumber = null;
        public bool _bRoll = false;
        public uint _nDestNumber = 0;
        public float _fBeginTime = 0;
        public float _fEndTime = 0;
        public float _fRollValue = 0;
    }

    //------------------------------------------------------------

    protected override void OnCreate()
    {
        Register(5739, OnGetFortuneCatResultData);

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityFortuneCat.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);

        m_txtCost = (UIText)m_uiPanel.GetObject("txt_cost", UIObject.UIObjectType.Text);
        m_txtAllGet = (UIText)m_uiPanel.GetObject("txt_all_get", UIObject.UIObjectType.Text);
        m_txtHighest = (UIText)m_uiPanel.GetObject("txt_highest", UIObject.UIObjectType.Text);
        m_txtTime = (UIText)m_uiPanel.GetObject("txt_time", UIObject.UIObjectType.Text);
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_btnOK = (UIButton)m_uiPanel.GetObject("btn_ok", UIObject.UIObjectType.Button);

        // InitNumberList appends each reel to m_listRollNumber in creation order, so indexes 0–4
        // are the digit reels and the multiplier reel is last, which the reply handler relies on.
        for (int i = 0; i < 5; i++)
        {
            m_listNum[i] = (UIList)m_uiPanel.GetObject("list_get_num_" + i, UIObject.UIObjectType.List);
            InitNumberList(m_listNum[i]);

            if (i < 4)
            { 
                m_imgLights[i] = (UIImage)m_uiPanel.GetObject("img_deng" + i, UIObject.UIObjectType.Image);
            }
        }

        m_listMultiple = (UIList)m_uiPanel.GetObject("list_get_multiple", UIObject.UIObjectType.List);
        InitNumberList(m_listMultiple);

        m_listLog = (UIList)m_uiPanel.GetObject("list_log", UIObject.UIObjectType.List);

        ShowInfo();
        ShowLog();

        ActivityManage.m_bInitCat = true;
        if (IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).SetFortuneCatState();
        }

        RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //------------------------------------------------------------

    internal override void OnUpdate()
    {
        for (int i = 0; i < m_listRollNumber.Count; i++)
        {
            CRollNumber rNum = m_listRollNumber[i];

            if (rNum._listNumber != null &&
                rNum._bRoll)
            {
                RollNumberList(rNum);
            }
        }

        // Remaining seconds of the activity are shown as a countdown, and the text is cleared once
        // the end time has passed.
        double dSec = ActivityManage.m_fCatEndTime - RoleInfo.getServerTimeNow();
        if (dSec > 0)
        {
            m_txtTime.SetText(GameCommon.GetTimeStringByNumWithDay((int)dSec));
        }
        else
        {
            m_txtTime.SetText("");
        }

        // With period 1.0, time 3.7 gives remainder 0.7 > 0.5 and state 0, while time 3.2 gives
        // state 1, so the lamp image suffix alternates every half period.
        int nBState = GameRoot.m_fTimeSinceGameStart % m_fLightChangeSpeed > m_fLightChangeSpeed * 0.5f ? 0 : 1;
        for (int i = 0; i < 4; i++)
        {
            string strB = (i < 2) ? "hd_zcm_denghen" : "hd_zcm_dengshu";
            m_imgLights[i].Load(strB + nBState);
        }
    }

    private void OnMoneyChange()
    {
        // The cost is colored by whether current diamonds cover it, using the same text ShowInfo
        // builds.
        string strCost = (ActivityManage.m_nCatCost <= RoleInfo.m_uDiamond) ? "#c2ae626" : "#cdf4044";
        m_txtCost.SetText(StringManager.GetString("FORTUNE_CAT_COST") + ":" + strCost + GameCommon.changeWan(ActivityManage.m_nCatCost, 100));
    }

    private void InitNumberList(UIList listNum)
    {
        string strFontN = listNum.m_strName == "list_get_multiple" ? "hd_zcm_num" : "hd_Num";

        for (int i = 0; i < 10; i++)
        {
            UIList.Element eleN = listNum.AddLine();            
            UIImage imgN = (UIImage)eleN.m_Collection.GetObject("img_num", UIObject.UIObjectType.Image);
            imgN.Load(strFontN + i);
        }
        //---rotate list
        UIList.Element eleNR = listNum.AddLine();           
        UIImage imgNR = (UIImage)eleNR.m_Collection.GetObject("img_num", UIObject.UIObjectType.Image);
        imgNR.Load(strFontN + 0);

        listNum.AdjustSize();
        listNum.m_bRollEnable = false;

        CRollNumber rNum = new CRollNumber();
        rNum._listNumber = listNum;
        m_listRollNumber.Add(rNum);
    }

    private void RollNumberList(CRollNumber rNum)
    {
        float fTime = GameRoot.m_fTimeSinceGameStart;
        // Height of one digit line, used both as the wrap correction and to turn the target digit
        // into an offset.
        float fOne = rNum._listNumber.m_ListElement[0].m_fSize;

        if (fTime >= rNum._fBeginTime && fTime <= rNum._fEndTime)
        {
            // The offset grows by a fixed amount per frame, not per second, so the visible spin
            // speed follows the frame rate.
            float fRollSpeedF = (rNum._listNumber.m_strName == m_listMultiple.m_strName) ? 15 : 20;
            rNum._fRollValue += fRollSpeedF;
            // Past the trailing 0 the offset drops by the span from the first line to that 0: with
            // span 400 an offset of 410 becomes 10, and the spin continues from the leading 0.
            if (rNum._fRollValue >= rNum._listNumber.m_fElementSize - fOne)
            {
                rNum._fRollValue = rNum._fRollValue - (rNum._listNumber.m_fElementSize - fOne);
            }
        }
        else if (fTime > rNum._fEndTime)
        {            
            // The reel snaps to its target: digit 7 with line height 40 gives offset 280.
            rNum._fRollValue = rNum._nDestNumber * fOne;
            rNum._bRoll = false;

            // The ones reel stops first, at 2 s, which switches from the rolling sound to the
            // second sound.
            if (rNum._listNumber.m_strName == "list_get_num_0")
            {
                AudioManager.Stop("audio/daletou1.wav.audio");
                AudioManager.Play("audio/daletou2.wav.audio");
            }

            // The multiplier reel has the latest stop time, so the end of the whole draw is
            // handled here.
            if (rNum._listNumber.m_strName == m_listMultiple.m_strName)
            {
                AudioManager.Stop("audio/daletou2.wav.audio");
                m_fLightChangeSpeed = 1.0f;
                UIManager.m_bUIClickEnable = true;
                ShowInfo();
                ShowGet();
                ShowLog();
            }
        }

        rNum._listNumber.m_Scroll.SetSlider(rNum._fRollValue);
    }

    //------------------------------------------------------------

    private void OnClickClose()
    {
        IGameUI<ActivityFortuneCat>.Close();
    }

    private void OnClickOK()
    {
        // The checks run in order: VIP level, then diamonds, then the activity window, and only a
        // request that passes all three is sent.
        if (ActivityManage.m_nCatNeedVip > RoleInfo.m_uVipLevel)
        {
            PayManager.ShowChargeBox(StringManager.GetString("VIPLEVEL_BUZU"));
        }
        else if (RoleInfo.m_uDiamond < ActivityManage.m_nCatCost)
        {
            PayManager.ShowChargeBox();
        }
        else
        {
            double dCurTime = RoleInfo.getServerTimeNow();
            // The activity id must be positive and the server time must fall in [start, end).
            if (ActivityManage.m_nFortuneCatID > 0 &&                
                dCurTime >= ActivityManage.m_fCatStarTime &&
                dCurTime < ActivityManage.m_fCatEndTime )
            {
                CS_Zhaocaimao_Get cs = new CS_Zhaocaimao_Get();
                cs.actid = ActivityManage.m_nFortuneCatID;
                Network.Send(cs);
            }
            else
            {
                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_NOT_OPEN"));
            }
        }
    }

    private void OnGetFortuneCatResultData(GaldevioPacket p)
    {
        SC_Zhaocaimao_Get sc = new SC_Zhaocaimao_Get(p);

        // The reply replaces the result, the cost, the highest and total values, the VIP
        // requirement and the whole log.
        m_nGetNumber = sc.encnum;
        m_nGetMultiple = sc.beishu;
        ActivityManage.m_nCatCost = sc.demand;
        ActivityManage.m_nCatHighest = sc.maximum;
        ActivityManage.m_nCatTotal = sc.total;
        ActivityManage.m_nCatNeedVip = sc.viplv;
        ActivityManage.m_listCatLog.Clear();
        ActivityManage.m_listCatLog.AddRange(sc.List);

        AudioManager.Play("audio/daletou1.wav.audio");

        m_fLightChangeSpeed = 0.3f;

        // The digit reels show the base number before the multiplier: 2468 with multiplier 2 gives
        // 1234, and a multiplier of 0 gives 0.
        uint nNShow = m_nGetMultiple > 0 ? m_nGetNumber / m_nGetMultiple : 0;
        // Only values 1–99999 fit the five reels; otherwise the digit reels are left unchanged.
        if (nNShow > 0 && nNShow < 100000)
        {
            // The Count - 1 bound keeps the loop off the multiplier reel, which is last.
            for (int i = 0; i < 5 && i < m_listRollNumber.Count - 1; i++)
            {
                CRollNumber rNum = m_listRollNumber[i];

                // Digit i is (n mod 10^(i+1)) / 10^i truncated: for 1234 and i = 1 that is 34 / 10
                // = 3.4, giving 3.
                rNum._nDestNumber = (uint)(nNShow % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i));
                rNum._bRoll = true;
                rNum._fRollValue = 0;
                rNum._fBeginTime = GameRoot.m_fTimeSinceGameStart;
                // Stop times are staggered 2, 3, 4, 5 and 6 s after the reply, so the reels settle
                // from the ones digit upward.
                rNum._fEndTime = GameRoot.m_fTimeSinceGameStart + 2.0f + i * 1.0f;
            }
        }

        // Only a single-digit multiplier rolls. With six reels it stops at 2 + 5 = 7 s, after
        // every digit reel.
        if (m_nGetMultiple > 0 && m_nGetMultiple < 10)        
        {           
            CRollNumber rNum = m_listRollNumber[m_listRollNumber.Count - 1];

            rNum._nDestNumber = m_nGetMultiple;
            rNum._bRoll = true;
            rNum._fRollValue = 0;
            rNum._fBeginTime = GameRoot.m_fTimeSinceGameStart;
            rNum._fEndTime = GameRoot.m_fTimeSinceGameStart + 2.0f + (m_listRollNumber.Count - 1) * 1.0f;

            // Clicks are re-enabled only when this reel stops in RollNumberList.
            UIManager.m_bUIClickEnable = false;
        }
    }

    private void ShowInfo()
    {
        string strCost = (ActivityManage.m_nCatCost <= RoleInfo.m_uDiamond) ? "#c2ae626" : "#cdf4044";
        m_txtCost.SetText(StringManager.GetString("FORTUNE_CAT_COST") + ":" + strCost + GameCommon.changeWan(ActivityManage.m_nCatCost, 100));
        m_txtHighest.SetText(GameCommon.changeWan(ActivityManage.m_nCatHighest, 100));
        m_txtAllGet.SetText(StringManager.GetString("FORTUNE_CAT_GET") + ":" + GameCommon.changeWan(ActivityManage.m_nCatTotal, 100));

        // A cost and VIP requirement of both zero is shown as no draws left: the button is
        // disabled and the diamond cost elements are hidden.
        if (ActivityManage.m_nCatCost == 0 && ActivityManage.m_nCatNeedVip == 0)
        {
            m_txtTips.SetText(StringManager.GetString("FORTUNE_CAT_TIMES_OVER"));
            m_txtHighest.SetText("");
            m_btnOK.SetState(UIButton.State.Disabled);
            m_uiPanel.SetObjectVisible("img_highest_diamond", false);
            m_uiPanel.SetObjectVisible("hd_zcm_duihuakuang", false);
            m_uiPanel.SetObjectVisible("txt_xu", false);
            m_uiPanel.SetObjectVisible("txt_xuyaozuanshi", false);
        }
        else
        {
            strCost = (ActivityManage.m_nCatNeedVip <= RoleInfo.m_uVipLevel) ? "#c49ec33" : "#cdf4044";
            m_txtTips.SetText(strCost + "VIP" + ActivityManage.m_nCatNeedVip);
            m_btnOK.SetState(UIButton.State.Normal);
            m_uiPanel.SetObjectVisible("img_highest_diamond", true);
            m_uiPanel.SetObjectVisible("hd_zcm_duihuakuang", true);
            m_uiPanel.SetObjectVisible("txt_xu", true);
            m_uiPanel.SetObjectVisible("txt_xuyaozuanshi", true);
        }
    }

    private void ShowGet()
    {
        // A multiplier of 1 shows the amount directly through UIGetRewards as one reward entry;
        // any other multiplier opens ActivityFortuneCatGet with both the amount and the
        // multiplier.
        if (m_nGetMultiple == 1)
        {
            List<UIGetRewards.RewardInfo> listAwards = new List<UIGetRewards.RewardInfo>();
            
            UIGetRewards.RewardInfo stGR = new UIGetRewards.RewardInfo();
            stGR.itemtype = 51;
            stGR.id = 0;
            stGR.num = m_nGetNumber;
            listAwards.Add(stGR);

            UIGetRewards.ShowResult(listAwards);  
        }
        else
        {
            IGameUI<ActivityFortuneCatGet>.Instance().ShowGet(m_nGetNumber, m_nGetMultiple);
        }
    }

    private void ShowLog()
    {
        m_listLog.Clear();
        // Line heights are summed so the slider can be moved to the end of the rebuilt log.
        float fTotalV = 0;
        for (int i = 0; i < ActivityManage.m_listCatLog.Count; i++)
        {
            UIList.Element eleL = m_listLog.AddLine();
            UIText txtLog = (UIText)eleL.m_Collection.GetObject("txt_log", UIObject.UIObjectType.Text);
            txtLog.SetText(ActivityManage.m_listCatLog[i]);
            fTotalV += eleL.m_fSize;

            // The callback runs after the text is laid out, so a wrapped entry can correct its
            // element height.
            txtLog.m_pParseCallBack = TextRenderCallBack;
            txtLog.m_UserData = eleL;
        }
        m_listLog.AdjustSize();
        m_listLog.m_Scroll.SetSlider(fTotalV);
    }

    private void TextRenderCallBack(UIText txtInfo)
    {
        UIList.Element eleL = (UIList.Element)txtInfo.m_UserData;
        // The element grows by rendered height minus font size: font 20 rendered at 44 adds 24.
        float fChanged = txtInfo.m_fRenderHeight - txtInfo.m_uFontSize;
        eleL.m_fSize += fChanged;
        m_listLog.AdjustSize();

        // After a resize the total is summed again from every element, so the scroll stays at the
        // end.
        float fTotalV = 0;
        for (int i = 0; i < m_listLog.m_ListElement.Count; i++)
        {
            fTotalV += m_listLog.m_ListElement[i].m_fSize;
        }
        m_listLog.m_Scroll.SetSlider(fTotalV);

        // Clearing the callback makes each entry adjust its height only once.
        txtInfo.m_pParseCallBack = null;
    }
};
