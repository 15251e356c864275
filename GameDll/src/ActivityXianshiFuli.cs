/*
 * Shows one tab of a timed window that lists rebate rewards by purchase count and lets the player
 * request them. OnCreate registers the server reply handler, reads threshold and award rows from
 * config/TimeLimitPreferentialRebate.csv, builds the panel and calls refreshPage. refreshPage
 * joins those rows with the shared rebate state in XianshiManage, puts unreceived rows before
 * received ones, draws the purchase count and rebuilds the list. Tab switches move this panel off
 * screen instead of closing it, and refreshPage moves it back. A request goes out through
 * GetAward, which stores the pressed button and its award in fields that onLingquRec reads when
 * the reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class ActivityXianshiFuli : IGameUI<ActivityXianshiFuli>
{
    /// <summary>
    /// One CSV row. m_defineid is the purchase-count threshold, matched against TLPRebate.BuyTime
    /// and compared with XianshiManage.m_TotalBuyTime. m_Award is the raw award text that
    /// getAwardInfo parses.
    /// </summary>
    internal class XianshiFuliConfig
    {
        internal uint m_defineid;
        internal string m_Award;
    }
    /// <summary>
    /// A config row joined with its server state; m_ReceiveFlag is copied from the matching
    /// TLPRebate.
    /// </summary>
    internal class XianshiFuliData
    {
        internal uint m_defineid;
        internal bool m_ReceiveFlag;
        internal string m_Award;
    }
    internal class AwardInfo
    {
        internal uint id;
        internal uint count;
        internal uint type;
    }
    UIPanel m_uiPanel = null;
    UIButton m_buttonDaoju = null;
    UIButton m_buttonChongzhi = null;
    UIButton m_buttonFuli = null;
    UIButton m_button_Chongzhiyouhui = null;
    /// <summary>
    /// Rebuilt by every refreshPage. List row i and the index captured by that row's button both
    /// point at entry i.
    /// </summary>
    internal List<XianshiFuliData> m_Rebates_Data = null;
    internal List<XianshiFuliConfig> m_XianshiFuliConfig = null;
    UIList m_list_Award = null;
    UIProgress m_youhuiProgress = null;
    UIText m_text_Progress = null;
    /// <summary>
    /// Set by GetAward and read by onLingquRec. Together with m_awardinfo it holds only the most
    /// recent request, so a reply is matched to whichever button was pressed last.
    /// </summary>
    UIButton m_button_Choose = null;
    AwardInfo m_awardinfo = null;
    UIImage image_DaojuRed = null;
    UIImage image_ChongzhiRed = null;
    UIImage image_FuliRed = null;
    protected override void OnCreate()
    {
        // onLingquRec reads m_awardinfo and m_button_Choose, and only GetAward sets those fields.
        Network.Register((int)eGaldevioGameSrvPacketDefine.FSPKG_GET_LIMITED_TIME_REEBATE_REWARD, onLingquRec);
        CSVReader mCSVReader = new CSVReader("config/TimeLimitPreferentialRebate.csv");
        m_XianshiFuliConfig = new List<XianshiFuliConfig>();
        XianshiFuliConfig mConfig;
        // Each line gives a uint threshold followed by the award string. Rows keep file order,
        // which later sets the order within each group of the list.
        while (mCSVReader.NextLine())
        {
            mConfig = new XianshiFuliConfig();
            mConfig.m_defineid = mCSVReader.NextUInt();
            mConfig.m_Award = mCSVReader.NextString();
            m_XianshiFuliConfig.Add(mConfig);
        }
        m_uiPanel = UIManager.CreatePanel("ui/uiXianshiFuli.xml");
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIButton mButtonClose = (UIButton)m_uiPanel.GetObject("button_CloseDaoju", UIObject.UIObjectType.Button);
        mButtonClose.m_pCallBack = OnClickClose;
        m_buttonDaoju = (UIButton)m_uiPanel.GetObject("button_Daoju", UIObject.UIObjectType.Button);
        m_buttonChongzhi = (UIButton)m_uiPanel.GetObject("button_Chongzhi", UIObject.UIObjectType.Button);
        m_buttonFuli = (UIButton)m_uiPanel.GetObject("button_Fuli", UIObject.UIObjectType.Button);
        // The Fuli tab button stays disabled and gets no callback, while the other two tab buttons
        // switch to their panels.
        m_buttonDaoju.SetState(UIButton.BtnState.Active);
        m_buttonChongzhi.SetState(UIButton.BtnState.Active);
        m_buttonFuli.SetState(UIButton.BtnState.Disabled);
        m_buttonDaoju.m_pCallBack = () =>
        {
            chooseDaoju();
        };
        m_buttonChongzhi.m_pCallBack = () =>
        {
            chooseChongzhi();
        };
        m_youhuiProgress = (UIProgress)m_uiPanel.GetObject("youhuiProgress", UIObject.UIObjectType.Progress);
        m_text_Progress = (UIText)m_uiPanel.GetObject("text_Progress", UIObject.UIObjectType.Text);
        m_button_Chongzhiyouhui = (UIButton)m_uiPanel.GetObject("button_Chongzhiyouhui", UIObject.UIObjectType.Button);
        // Leads to the same ActivityXianshiChongzhi switch as button_Chongzhi.
        m_button_Chongzhiyouhui.m_pCallBack = delegate { chooseChongzhi(); };
        image_DaojuRed = (UIImage)m_uiPanel.GetObject("image_DaojuRed", UIObject.UIObjectType.Image);
        image_ChongzhiRed = (UIImage)m_uiPanel.GetObject("image_ChongzhiRed", UIObject.UIObjectType.Image);
        image_FuliRed = (UIImage)m_uiPanel.GetObject("image_FuliRed", UIObject.UIObjectType.Image);
        // All three dots start hidden. Later code sets only the Chongzhi and Fuli dots; nothing in
        // this class shows the Daoju dot.
        image_DaojuRed.SetVisible(false);
        image_ChongzhiRed.SetVisible(false);
        image_FuliRed.SetVisible(false);
        refreshPage();
    }
    void chooseDaoju()
    {
        IGameUI<ActivityXianshiDaoju>.Instance().refreshPage();
        // The panel is moved far off screen rather than closed, so it and its list stay alive.
        // refreshPage restores the position from ActivityXianshiDaoju.m_fx and m_fy.
        m_uiPanel.SetPosition(10000, 10000);
    }
    void chooseChongzhi()
    {
        IGameUI<ActivityXianshiChongzhi>.Instance().refreshPage();
        m_uiPanel.SetPosition(10000, 10000);
    }
    internal void refreshPage()
    {
        if (XianshiManage.xianshiChongzhi_Red == true)
        {
            image_ChongzhiRed.SetVisible(true);
        }
        else
        {
            image_ChongzhiRed.SetVisible(false);
        }
        if (XianshiManage.xianshiFuli_Red == true)
        {
            image_FuliRed.SetVisible(true);
        }
        else
        {
            image_FuliRed.SetVisible(false);
        }
        XianshiManage.judgeMainTopRed();
        m_uiPanel.SetPosition(ActivityXianshiDaoju.m_fx, ActivityXianshiDaoju.m_fy);
        ActivityXianshiMain.m_xianshiType = 3;
        // m_BuyProgress is treated as a percentage, so 45 gives a bar value of 0.45. The bar gets
        // the raw value while the text is capped at 100: for 130 the bar value is 1.3 and the text
        // shows 100.
        m_youhuiProgress.SetValue(XianshiManage.m_BuyProgress / 100f);
        if (XianshiManage.m_BuyProgress <= 100)
        {
            m_text_Progress.SetText(string.Format(StringManager.GetString("ZHEKOUDAOJU_2"), XianshiManage.m_BuyProgress));
        }
        else
        {
            m_text_Progress.SetText(string.Format(StringManager.GetString("ZHEKOUDAOJU_2"), 100));
        }
        List<TLPRebate> mRebates = XianshiManage.m_RebateData.Rebates;
        List<XianshiFuliData> mWeilingqu_Data = new List<XianshiFuliData>();
        List<XianshiFuliData> mYilingqu_Data = new List<XianshiFuliData>();
        // The previous list is dropped and rebuilt from scratch, so entries never carry over
        // between refreshes.
        if (m_Rebates_Data != null)
        {
            m_Rebates_Data.Clear();
            m_Rebates_Data = null;
        }
        m_Rebates_Data = new List<XianshiFuliData>();
        // Each config row is paired with each rebate whose BuyTime equals its threshold. A config
        // row with no matching rebate is left out, and so is a rebate with no config row. Two
        // rebates with the same BuyTime produce two rows.
        for (int i = 0; i < m_XianshiFuliConfig.Count; i++)
        {
            for (int j = 0; j < mRebates.Count; j++)
            {
                if (m_XianshiFuliConfig[i].m_defineid == mRebates[j].BuyTime)
                {
                    if (mRebates[j].ReceiveFlag == true)//已领取
                    {
                        XianshiFuliData bfxData = new XianshiFuliData();
                        bfxData.m_defineid = m_XianshiFuliConfig[i].m_defineid;
                        bfxData.m_ReceiveFlag = mRebates[j].ReceiveFlag;
                        bfxData.m_Award = m_XianshiFuliConfig[i].m_Award;
                        mYilingqu_Data.Add(bfxData);
                    }
                    else//未领取
                    {
                        XianshiFuliData bfxData = new XianshiFuliData();
                        bfxData.m_defineid = m_XianshiFuliConfig[i].m_defineid;
                        bfxData.m_ReceiveFlag = mRebates[j].ReceiveFlag;
                        bfxData.m_Award = m_XianshiFuliConfig[i].m_Award;
                        mWeilingqu_Data.Add(bfxData);
                    }
                }
            }
        }

        // Unreceived rows come first and received rows after, each group in config order.
        m_Rebates_Data.AddRange(mWeilingqu_Data);
        m_Rebates_Data.AddRange(mYilingqu_Data);

        UIImage Num1 = (UIImage)m_uiPanel.GetObject("image_Buy_Num", UIObject.UIObjectType.Image);
        UIImage Num2 = (UIImage)m_uiPanel.GetObject("image_Buy_Num1", UIObject.UIObjectType.Image);
        UIImage Num3 = (UIImage)m_uiPanel.GetObject("image_Buy_Num2", UIObject.UIObjectType.Image);
        UIImage Num4 = (UIImage)m_uiPanel.GetObject("image_Buy_Num3", UIObject.UIObjectType.Image);
        // Num1 holds the ones digit, Num2 the tens, Num3 the hundreds and Num4 the thousands, and
        // unused places are loaded as 0. For 347, Num3 gets 3, Num2 gets 4, Num1 gets 7 and Num4
        // gets 0. A count of 10000 or more matches no branch and leaves the images unchanged.
        if (XianshiManage.m_TotalBuyTime < 10)
        {
            Num1.Load("xsfl_num" + XianshiManage.m_TotalBuyTime.ToString());
            Num2.Load("xsfl_num" + 0);
            Num3.Load("xsfl_num" + 0);
            Num4.Load("xsfl_num" + 0);
        }
        else if (XianshiManage.m_TotalBuyTime >= 10 && XianshiManage.m_TotalBuyTime < 100)
        {
            Num2.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime / 10).ToString());
            Num1.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime % 10).ToString());
            Num3.Load("xsfl_num" + 0);
            Num4.Load("xsfl_num" + 0);
        }
        else if (XianshiManage.m_TotalBuyTime >= 100 && XianshiManage.m_TotalBuyTime < 1000)
        {
            Num3.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime / 100).ToString());
            Num2.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime % 100 / 10).ToString());
            Num1.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime % 100 % 10).ToString());
            Num4.Load("xsfl_num" + 0);
        }
        else if (XianshiManage.m_TotalBuyTime >= 1000 && XianshiManage.m_TotalBuyTime < 10000)
        {
            Num4.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime / 1000).ToString());
            Num3.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime % 1000 / 100).ToString());
            Num2.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime % 1000 % 100 / 10).ToString());
            Num1.Load("xsfl_num" + (XianshiManage.m_TotalBuyTime % 1000 % 100 % 10).ToString());
        }
        creatAwardList();
    }
    void creatAwardList()
    {
        // The old rows are cleared before the widget is fetched again, so a refresh does not
        // append to earlier rows.
        if (m_list_Award != null)
        {
            m_list_Award.Clear();
            m_list_Award = null;
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element mElement = null;
        for (int i = 0; i < m_Rebates_Data.Count; i++)
        {
            AwardInfo awardinfo = getAwardInfo(m_Rebates_Data[i].m_Award);
            mElement = m_list_Award.AddLine(0);
            UIIcon mIcon_Award = (UIIcon)mElement.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon);
            UIText mText_Num = (UIText)mElement.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text);
            UIText mText_Name = (UIText)mElement.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text);
            UIText mText_Info = (UIText)mElement.m_Collection.GetObject("text_Item_Info", UIObject.UIObjectType.Text);
            UIText mText_Weilingqu = (UIText)mElement.m_Collection.GetObject("text_Btn_Award", UIObject.UIObjectType.Text);
            UIButton mButton_Lingqu = (UIButton)mElement.m_Collection.GetObject("button_Lingqu", UIObject.UIObjectType.Button);
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)awardinfo.type, awardinfo.id);
            mIcon_Award.LoadItem(rewardItem, true);
            mIcon_Award.m_pCallBack = () =>
            {
                showAwardsInfo(rewardItem);
            };
            mText_Num.SetText("X" + awardinfo.count);
            mText_Name.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
            mText_Info.SetText(string.Format(StringManager.GetString("XIANSHIFULI_0"), m_Rebates_Data[i].m_defineid));
            // A row can be requested only when the total purchase count reaches its threshold and
            // the row is not yet received. With threshold 5 and 3 purchases, the button is
            // disabled.
            if (XianshiManage.m_TotalBuyTime >= m_Rebates_Data[i].m_defineid)
            {
                if (m_Rebates_Data[i].m_ReceiveFlag == true)//已领取
                {
                    mButton_Lingqu.SetState(UIButton.BtnState.Disabled);

                }
                else//未领取
                {
                    // A for loop's variable is shared by all its iterations, so these per-row
                    // copies let each callback keep its own index and button.
                    int index_Btn = i;
                    UIButton choose_LingquBtn = mButton_Lingqu;
                    mButton_Lingqu.m_pCallBack = () =>
                    {
                        GetAward(index_Btn, choose_LingquBtn, awardinfo);
                    };
                    // Shows the Fuli dot whenever a requestable row exists, even if refreshPage
                    // just hid it because of the shared flag.
                    image_FuliRed.SetVisible(true);
                }
            }
            else
            {
                mButton_Lingqu.SetState(UIButton.BtnState.Disabled);
            }
        }
        m_list_Award.AdjustSize();
    }

    /// <summary>
    /// The index refers to m_Rebates_Data as it was when the rows were built. The server request
    /// identifies the reward only by its threshold, sent as BuyTime.
    /// </summary>
    void GetAward(int index_Btn, UIButton choose_LingquBtn, AwardInfo awardinfo)
    {

        m_button_Choose = choose_LingquBtn;
        m_awardinfo = awardinfo;
        C2S_GetTimeLimitPreferentialRebateReward bfxData = new C2S_GetTimeLimitPreferentialRebateReward();
        bfxData.BuyTime = m_Rebates_Data[index_Btn].m_defineid;
        Network.Send(bfxData);
    }
    void onLingquRec(GaldevioPacket p)
    {
        Debug.Log("onLingquRec");
        S2C_GetTimeLimitPreferentialRebateReward mLingquRec_Data = new S2C_GetTimeLimitPreferentialRebateReward(p);
        if (mLingquRec_Data != null)
        {
            uint BuyTime = mLingquRec_Data.BuyTime;
            bool SucessFlag = mLingquRec_Data.SucessFlag;

            // A failed reply changes nothing here, so the button stays enabled.
            if (SucessFlag == true)
            {
                List<UIGetRewards.RewardInfo> mRewardInfoList = new List<UIGetRewards.RewardInfo>();
                UIGetRewards.RewardInfo iteminfo = new UIGetRewards.RewardInfo();
                // The reward shown comes from the award stored by GetAward, not from the reply.
                iteminfo.itemtype = (byte)m_awardinfo.type;
                iteminfo.id = m_awardinfo.id;
                iteminfo.num = m_awardinfo.count;
                mRewardInfoList.Add(iteminfo);
                UIGetRewards.ShowResult(mRewardInfoList);
                // Shared rebate entries with the replied BuyTime are marked received, so later
                // refreshes list them in the received group.
                for (int i = 0; i < XianshiManage.m_RebateData.Rebates.Count; i++)
                {
                    if (XianshiManage.m_RebateData.Rebates[i].BuyTime == mLingquRec_Data.BuyTime)
                    {
                        XianshiManage.m_RebateData.Rebates[i].ReceiveFlag = mLingquRec_Data.SucessFlag;
                    }
                }
                // The Fuli dot is recomputed from all shared rebates. It stays on if any
                // unreceived rebate has a threshold at or below the total purchase count.
                bool have = false;
                for (int i = 0; i < XianshiManage.m_RebateData.Rebates.Count; i++)
                {
                    if (XianshiManage.m_RebateData.Rebates[i].ReceiveFlag == false)
                    {
                        if (XianshiManage.m_TotalBuyTime >= XianshiManage.m_RebateData.Rebates[i].BuyTime)
                        {
                            image_FuliRed.SetVisible(true);
                            have = true;
                        }
                    }
                }
                if (have == false)
                {
                    image_FuliRed.SetVisible(false);
                }
                // Only the stored button is disabled; the list rows are not rebuilt here before
                // the fresh data request is sent.
                m_button_Choose.SetState(UIButton.BtnState.Disabled);
                C2S_GetTimeLimitPreferentialData bfxData = new C2S_GetTimeLimitPreferentialData();
                Network.Send(bfxData);
            }
        }

    }
    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// Splits the text on '-' into type, id and count, so "2-1001-5" gives type 2, id 1001, count
    /// 5. Parts beyond the third are ignored, and fewer than three parts leave all fields at 0. A
    /// non-numeric or negative part makes Convert.ToUInt32 throw.
    /// </summary>
    internal AwardInfo getAwardInfo(string awardStr)
    {
        AwardInfo awardinfo = new AwardInfo();
        string[] awardInfo = awardStr.Split('-');
        if (awardInfo.Length >= 3)
        {
            uint id = Convert.ToUInt32(awardInfo[1]);
            uint count = Convert.ToUInt32(awardInfo[2]);
            uint type = Convert.ToUInt32(awardInfo[0]);

            awardinfo.id = id;
            awardinfo.count = count;
            awardinfo.type = type;
        }
        return awardinfo;
    }
    private void OnClickClose()
    {
        // Closes this tab first, then the main window.
        IGameUI<ActivityXianshiFuli>.Close(false);
        IGameUI<ActivityXianshiMain>.Instance(false).OnClickClose();
    }
    internal override void OnUpdate()
    {
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
