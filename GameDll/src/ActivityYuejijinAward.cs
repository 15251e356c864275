/*
 * Builds and runs a two-tab reward grid for a monthly fund activity. One tab shows the normal
 * rewards and the other the higher-tier rewards; both come from config/MonthFund.csv and are laid
 * out five cells per row. OnCreate loads the panel, reads the CSV into m_signInlist, splits
 * ActivityManage.m_signInlist into normal and high sign-in records, then shows the normal tab.
 * Each cell's state comes from ActivityManage.m_MonthFundData.typelist1 or typelist2 at the same
 * index, and clicking a claimable cell sends a CS_MonthFundGetEnc. The reply handler marks that
 * index claimed, redraws the active tab at its old scroll position and shows the rewards. OnUpdate
 * counts encendtime down once per second and blocks claims once it reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityYuejijinAward : IGameUI<ActivityYuejijinAward>
{
    private UIPanel m_uiPanel = null;
    private UIList m_uiList = null;
    private UIButton m_nomalBtn = null;
    private UIButton m_higheBtn = null;
    private UIText m_nomalBtnText = null;
    private UIText m_hightBtnText = null;
    private UIText m_des = null;
    private UIImage m_nomalRed = null;
    private UIImage m_hightRed = null;


    /// <summary>
    /// Rows of config/MonthFund.csv in file order. Index i is day cell i on both tabs, and it is
    /// also the index into typelist1 and typelist2.
    /// </summary>
    internal List<MonthFundConfig> m_signInlist = new List<MonthFundConfig>();
    /// <summary>
    /// The tab now showing. The claim reply uses it to pick which status list to update and which
    /// tab to redraw.
    /// </summary>
    private ESignInType m_signInType = ESignInType.ESignInType_no;
    /// <summary>
    /// Sign-in records picked out of ActivityManage.m_signInlist by setSignInData. Their curtimes
    /// decides how far each tab scrolls.
    /// </summary>
    private SignOneData m_nomalSignOneData = new SignOneData();
    private SignOneData m_higheSignOneData = new SignOneData();

    /// <summary>
    /// Stays false until the first tab is shown, so opening the panel is silent and only later tab
    /// switches play the page sound.
    /// </summary>
    private bool m_bTableSound = false;
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;

    /// <summary>
    /// Rewards of status-2 cells, appended on each grid build. This list is handed to
    /// ActivityManage.JudgeRewardBagFull before a claim is sent.
    /// </summary>
    private List<UIGetRewards.RewardInfo> m_rewardInfo1 = new List<UIGetRewards.RewardInfo>();
    private List<UIGetRewards.RewardInfo> m_rewardInfo2 = new List<UIGetRewards.RewardInfo>();
    /// <summary>
    /// Index of the last clicked cell. Both click handlers set it, and the claim reply reads it on
    /// the normal tab.
    /// </summary>
    private uint m_nomal_Idx = 0;
    /// <summary>
    /// Seconds accumulated since the last countdown tick.
    /// </summary>
    private float m_add_time = 0f;
    /// <summary>
    /// Set by CountDownTime once encendtime reaches zero. While it is true, both click handlers
    /// show a tip instead of claiming.
    /// </summary>
    private bool m_Activity_Over = false;


 
    /// <summary>
    /// One CSV row: a day id shown as the cell label, then the normal and high reward strings, each
    /// in hyphen-separated type-id-count form.
    /// </summary>
    internal class MonthFundConfig
    {
        internal uint m_id;
        internal string m_enclist1;
        internal string m_enclist2;
        
    }

    /// <summary>
    /// Registers the claim reply handler first, then loads the panel and its widgets. The CSV must
    /// be read and the sign-in records split before showSignInUiByNomal runs, because it lays out
    /// m_signInlist and scrolls by m_nomalSignOneData.curtimes.
    /// </summary>
    protected override void OnCreate()
    {
        m_bTableSound = false;

        Network.Register(5676, new Network.NetworkMessageCallBack(onUpdateMonthFundGetEnc));
        m_uiPanel = UIManager.CreatePanel("ui/uiactivityYuejijinAward.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiactivityYuejijinAward.xml is error");
            return;
        }

        m_uiList = (UIList)m_uiPanel.GetObject("paiHangList", UIObject.UIObjectType.List);
        m_nomalBtn = (UIButton)m_uiPanel.GetObject("btnnomal", UIObject.UIObjectType.Button);
        m_higheBtn = (UIButton)m_uiPanel.GetObject("btnhighe", UIObject.UIObjectType.Button);
        m_nomalBtnText = (UIText)m_uiPanel.GetObject("btnnomaltext", UIObject.UIObjectType.Text);
        m_hightBtnText = (UIText)m_uiPanel.GetObject("btnhighetext", UIObject.UIObjectType.Text);
        m_des = (UIText)m_uiPanel.GetObject("des", UIObject.UIObjectType.Text);
        m_nomalRed = (UIImage)m_uiPanel.GetObject("btnnomal_red", UIObject.UIObjectType.Image);
        m_hightRed = (UIImage)m_uiPanel.GetObject("btnhighe_red", UIObject.UIObjectType.Image);
        m_nomalRed.SetVisible(false);
        m_hightRed.SetVisible(false);

        UIButton closebtn = (UIButton)m_uiPanel.GetObject("button_close", UIObject.UIObjectType.Button);
        closebtn.m_pCallBack = OnClickClose;
        // While the fund data has isOpen1 equal to 1, the close button is hidden, so the panel
        // cannot be closed from here.
        if (ActivityManage.m_MonthFundData != null && ActivityManage.m_MonthFundData.isOpen1 == 1)
        {
            closebtn.SetVisible(false);
        }

        //  标题 特效
        UIObject3D uio = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        uio.LoadUIEffect(71, 0);



        if (m_uiList == null
            || m_nomalBtn == null
            || m_higheBtn == null
            || m_nomalBtnText == null
            || m_hightBtnText == null
            || m_des == null
            || m_nomalRed == null
            || m_hightRed == null)
        {
            Debug.Log("ui/uiactivesignin.xml is error");
            return;
        }
        // Hides the outer red dot until setRedForAward runs during the first grid build.
        judgeRed(false);
        m_nomalBtnText.SetText(StringManager.GetString("MonthFund_0"));
        m_hightBtnText.SetText(StringManager.GetString("MonthFund_1"));

        m_nomalBtn.m_pCallBack = showSignInUiByNomal;
        m_higheBtn.m_pCallBack = showSignInUiByHighe;

        // Order matters: the grid needs the CSV rows, and the scroll needs the split sign-in
        // records.
        getSignInDataFormConfig();
        setSignInData();
        showSignInUiByNomal();
    }
    /// <summary>
    /// Stores the given image and applies the current m_red_bool through judgeRed.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;

        judgeRed(m_red_bool);
    }

    /// <summary>
    /// Shows or hides the red dot held by ActivityYuejijin. Nothing happens when it has none.
    /// </summary>
    internal void judgeRed(bool red_Bool)
    {
        if (ActivityYuejijin.m_red_Img == null)
            return;
        ActivityYuejijin.m_red_Img.SetVisible(red_Bool);
    }

    // 判断领取奖励界面中的红点
    internal void setRedForAward()
    {
        // A tab's red dot shows when any entry in its status list equals 2, and the outer dot
        // shows if either tab's does. With no fund data, both tab dots stay hidden.
        bool redBool = false;
        m_nomalRed.SetVisible(false);
        if (ActivityManage.m_MonthFundData == null)
        {
            judgeRed(redBool);
            return;
        }
        for (int i = 0; i < ActivityManage.m_MonthFundData.typelist1.Count; i++)
        {
            if (ActivityManage.m_MonthFundData.typelist1[i] == 2)
            {
                m_nomalRed.SetVisible(true);
                redBool = true;
                break;
            }
        }

        m_hightRed.SetVisible(false);
        for (int i = 0; i < ActivityManage.m_MonthFundData.typelist2.Count; i++)
        {
            if (ActivityManage.m_MonthFundData.typelist2[i] == 2)
            {
                m_hightRed.SetVisible(true);
                redBool = true;
                break;
            }
        }
        judgeRed(redBool);
    }
    /// <summary>
    /// Destroys the panel built in OnCreate.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal void OnClickClose()
    {  
        Close(false);
    }

    /// <summary>
    /// Reads each CSV line as id, normal reward string and high reward string, then appends it. A
    /// second call would append a second copy of every row.
    /// </summary>
    private void getSignInDataFormConfig()
    {
        CSVReader cr = new CSVReader("config/MonthFund.csv");
        while (cr.NextLine())
        {
            MonthFundConfig mc = new MonthFundConfig();
            mc.m_id = cr.NextUInt();
            mc.m_enclist1 = cr.NextString();
            mc.m_enclist2 = cr.NextString();
            m_signInlist.Add(mc);
        }
    }

    /// <summary>
    /// A record with signtype 1 becomes the normal record and any other value the high record. When
    /// several records match, the last one wins; with an empty list, both keep their earlier
    /// values.
    /// </summary>
    private void setSignInData()
    {
        for (int i = 0; i < ActivityManage.m_signInlist.Count; i++)
        {
            if (ActivityManage.m_signInlist[i].signtype == 1)
            {
                m_nomalSignOneData = ActivityManage.m_signInlist[i];
            }
            else
            {
                m_higheSignOneData = ActivityManage.m_signInlist[i];
            }
        }
    }


    /// <summary>
    /// Rebuilds the normal tab from scratch. It clears the list, adds one row per five config
    /// entries, fills each cell from m_enclist1 and typelist1, then scrolls to the current sign-in
    /// row.
    /// </summary>
    private void showSignInUiByNomal()
    {
        // Every call after the first plays the page-turn sound.
        if (m_bTableSound)
        {
            AudioManager.Play("audio/anchu_fanye.wav.audio");
        }
        m_bTableSound = true;

        m_signInType = ESignInType.ESignInType_nomal;

        m_nomalBtn.SetState(UIButton.State.PRESSED);
        m_higheBtn.SetState(UIButton.State.NORMAL);

        m_des.SetText(StringManager.GetString("SINGIN_2"));

        if (m_red_bool == false)
        {
            if (m_higheSignOneData.curtimes == m_higheSignOneData.alreaydtimes)
            {
                m_red_bool = false;
            }
            else
            {
            }
        }


        string name = "";
        m_uiList.Clear();
        // Rows needed at five cells each, rounded up. With 12 entries, 12 % 5 = 2, so 12 / 5 + 1 =
        // 3 rows; with 10 entries, exactly 2.
        int count = (m_signInlist.Count % 5 == 0) ? (m_signInlist.Count / 5) : (m_signInlist.Count / 5 + 1);
        for (int i = 0; i < count; ++i)
        {
            UIList.Element e = m_uiList.AddLine(0, false, true, -1);
            for (int j = 0; j < 5; j++)
            {
                // Flat index of this cell into m_signInlist and typelist1. For example, row 2,
                // column 3 gives 2 * 5 + 3 = 13.
                uint dayindex = (uint)(i * 5 + j);

                //天数
                name = "tianshu_" + j.ToString();
                UIText tsText = (UIText)e.m_Collection.GetObject(name, UIObject.UIObjectType.Text);

                name = "iconkuang_" + j.ToString();
                UIImage iconkuangImg = (UIImage)e.m_Collection.GetObject(name, UIObject.UIObjectType.Image);

                name = "icon_" + j.ToString();
                UIIcon icon = (UIIcon)e.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);

                name = "num_" + j.ToString();
                UIText iconText = (UIText)e.m_Collection.GetObject(name, UIObject.UIObjectType.Text);

                name = "qiandao_" + j.ToString();
                UIObject3D qiandaoEffID = (UIObject3D)e.m_Collection.GetObject(name, UIObject.UIObjectType.Object3D);

                name = "iconkuang_Black_" + j.ToString();
                UIImage blackIcon = (UIImage)e.m_Collection.GetObject(name, UIObject.UIObjectType.Image);

                name = "iconkuang_yiqiandao_" + j.ToString();
                UIImage yiqiandoIcon = (UIImage)e.m_Collection.GetObject(name, UIObject.UIObjectType.Image);

                // When any of the seven widgets is missing from the row template, that cell is
                // left untouched.
                if (tsText == null || icon == null || iconText == null || qiandaoEffID == null || iconkuangImg == null || blackIcon == null || yiqiandoIcon == null)
                {

                }
                else
                {
                    qiandaoEffID.m_nClickType = (int)UIObject3D.ClickType.NONE;
                    // Cells past the end of the config in the last row are hidden and lose their
                    // effect. A 12-entry list therefore shows only two cells in row 3.
                    if (dayindex < m_signInlist.Count)
                    {
                        int isSign = 0;
                        MonthFundConfig ofConfig = m_signInlist[(int)dayindex];
                        if (ofConfig == null)
                            continue;

                        if (ActivityManage.m_MonthFundData != null)
                        {
                            // This day's status is read from typelist1 at the same index, so
                            // typelist1 needs at least as many entries as the CSV has rows. With
                            // no fund data, every cell is treated as status 0.
                            isSign = (int)ActivityManage.m_MonthFundData.typelist1[(int)dayindex];

                        }
                        else
                        {
                            isSign = 0;
                        }
                        name = string.Format(StringManager.GetString("SINGIN_4"), ofConfig.m_id);
                        tsText.SetText(name);

                        // The reward string is split on hyphens as type-id-count, so "1-1001-5"
                        // gives type 1, item 1001 and count 5. With fewer than three parts, the
                        // icon and count text are not set.
                        string[] strlst = ofConfig.m_enclist1.Split('-');
                        if (strlst.Length >= 3)
                        {
                            uint itemID = Convert.ToUInt32(strlst[1]);
                            uint itemnum = Convert.ToUInt32(strlst[2]);
                            uint itemtype = Convert.ToUInt32(strlst[0]);


                            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, itemID);
                            if (rewardItem != null)
                            {
                                // The lambda captures this cell's isSign, item and dayindex.
                                // dayindex is declared inside the loop body, so each cell gets its
                                // own copy and reports its own day when clicked.
                                UIManager.UICallBackDelegate call = () =>
                                {
                                    showAwardsInfo(isSign, rewardItem, dayindex);
                                };

                                icon.m_pCallBack = call;
                                icon.LoadItem(rewardItem, true);
                                iconText.SetText("X" + itemnum.ToString());

                            }
                        }

                        // Status 2 cells get the highlighted frame and the effect, and their
                        // reward is appended to m_rewardInfo1 for the bag check made before
                        // claiming.
                        if (isSign == 2)
                        {
                            if (strlst.Length >= 3)
                            {
                                uint itemID = Convert.ToUInt32(strlst[1]);
                                uint itemnum = Convert.ToUInt32(strlst[2]);
                                uint itemtype = Convert.ToUInt32(strlst[0]);

                                UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();

                                info.id = itemID;
                                info.itemtype = (byte)itemtype;
                                info.num = itemnum;
                                m_rewardInfo1.Add(info);
                            }
                            qiandaoEffID.SetVisible(true);
                            qiandaoEffID.LoadUIEffect(45, 0);
                            iconkuangImg.Load("hd_qiandaokuang_2");
                            blackIcon.SetVisible(false);
                            yiqiandoIcon.SetVisible(false);


                        }
                        else if (isSign == 3)
                        {
                            // Status 3 is the value the claim reply writes back. The effect is
                            // removed, the icon is disabled, and both overlay images are shown.
                            qiandaoEffID.Destroy();
                            icon.SetEnable(false);
                            blackIcon.SetVisible(true);
                            yiqiandoIcon.SetVisible(true);

                        }
                        else
                        {
                            // Any other status shows the plain frame with no effect; clicking such
                            // a cell opens the item info layer.
                            qiandaoEffID.Destroy();
                            iconkuangImg.Load("hd_qiandaokuang_1");
                            blackIcon.SetVisible(false);
                            yiqiandoIcon.SetVisible(false);
                        }

                    }
                    else
                    {
                        blackIcon.SetVisible(false);
                        yiqiandoIcon.SetVisible(false);
                        iconkuangImg.SetVisible(false);
                        tsText.SetVisible(false);
                        icon.SetVisible(false);
                        iconText.SetVisible(false);
                        qiandaoEffID.Destroy();
                    }
                }
            }

            // Red dots are refreshed from the fund data after each row is filled.
            setRedForAward();

               
        }
        // AdjustSize runs before the scroll maths below, which divides m_fElementSize by the row
        // count to get one row's length.
        m_uiList.AdjustSize();

        float unitLenth = m_uiList.m_fElementSize / count;
        float showLenth = m_uiList.m_fListSize;
        float movedLenth = 0f;
        int movedLine = 0;
        // Scrolls so the row holding the current sign-in count sits at the top. For example,
        // curtimes 12 gives movedLine 3, so the list moves two rows; curtimes 0 to 5 keep it at 0.
        movedLine = (m_nomalSignOneData.curtimes % 5 == 0) ? (m_nomalSignOneData.curtimes / 5) : (m_nomalSignOneData.curtimes / 5 + 1);
        if ((movedLine - 1) > 0)
        {
            movedLenth = (movedLine - 1) * unitLenth;
        }
        else
        {
            movedLenth = 0f;
        }

        float leftLenth = m_uiList.m_fElementSize - movedLenth;

        // If scrolling that far would leave less than one view of content, the slider is clamped
        // to the end instead. Element size 600 over 3 rows, moving 400, leaves 200; with a 300
        // view the slider is set to 600 - 300 = 300.
        if (leftLenth >= showLenth)
        {
            m_uiList.m_Scroll.SetSlider(movedLenth, 0, false);
        }
        else
        {
            m_uiList.m_Scroll.SetSlider(m_uiList.m_fElementSize - showLenth, 0, false);
        }

        m_uiList.m_bRollEnable = true;
    }
    /// <summary>
    /// Same layout as showSignInUiByNomal, but it reads typelist2 and m_enclist2 and scrolls by
    /// m_higheSignOneData.curtimes. Clicks go to showHighAwardsInfo, and the red dots are refreshed
    /// once after the grid rather than per row.
    /// </summary>
    private void showSignInUiByHighe()
    {
        if (m_bTableSound)
        {
            AudioManager.Play("audio/anchu_fanye.wav.audio");
        }
        m_bTableSound = true;

        m_signInType = ESignInType.ESignInType_highe;

        m_nomalBtn.SetState(UIButton.State.NORMAL);
        m_higheBtn.SetState(UIButton.State.PRESSED);

        m_des.SetText(StringManager.GetString("SINGIN_2"));

        if (m_red_bool == false)
        {
            if (m_higheSignOneData.curtimes == m_higheSignOneData.alreaydtimes)
            {
                m_red_bool = false;
            }
            else
            {
            }
        }


        string name = "";
        m_uiList.Clear();
        int count = (m_signInlist.Count % 5 == 0) ? (m_signInlist.Count / 5) : (m_signInlist.Count / 5 + 1);
        for (int i = 0; i < count; ++i)
        {
            UIList.Element e = m_uiList.AddLine(0, false, true, -1);
            for (int j = 0; j < 5; j++)
            {
                uint dayindex = (uint)(i * 5 + j);

                name = "tianshu_" + j.ToString();
                UIText tsText = (UIText)e.m_Collection.GetObject(name, UIObject.UIObjectType.Text);

                name = "iconkuang_" + j.ToString();
                UIImage iconkuangImg = (UIImage)e.m_Collection.GetObject(name, UIObject.UIObjectType.Image);

                name = "icon_" + j.ToString();
                UIIcon icon = (UIIcon)e.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);

                name = "num_" + j.ToString();
                UIText iconText = (UIText)e.m_Collection.GetObject(name, UIObject.UIObjectType.Text);

                name = "qiandao_" + j.ToString();
                UIObject3D qiandaoEffID = (UIObject3D)e.m_Collection.GetObject(name, UIObject.UIObjectType.Object3D);

                name = "iconkuang_Black_" + j.ToString();
                UIImage blackIcon = (UIImage)e.m_Collection.GetObject(name, UIObject.UIObjectType.Image);

                name = "iconkuang_yiqiandao_" + j.ToString();
                UIImage yiqiandoIcon = (UIImage)e.m_Collection.GetObject(name, UIObject.UIObjectType.Image);


                if (tsText == null || icon == null || iconText == null || qiandaoEffID == null || iconkuangImg == null || blackIcon == null || yiqiandoIcon == null)
                {

                }
                else
                {
                    qiandaoEffID.m_nClickType = (int)UIObject3D.ClickType.NONE;
                    if (dayindex < m_signInlist.Count)
                    {
                        int isSign = 0;
                        MonthFundConfig ofConfig = m_signInlist[(int)dayindex];
                        if (ofConfig == null)
                            continue;

                        if (ActivityManage.m_MonthFundData != null)
                        {
                            // The high tab reads its status from typelist2, which needs at least
                            // as many entries as the CSV has rows.
                            isSign = (int)ActivityManage.m_MonthFundData.typelist2[(int)dayindex];
                        }
                        else
                        {
                            isSign = 0;
                        }
                        name = string.Format(StringManager.GetString("SINGIN_4"), ofConfig.m_id);
                        tsText.SetText(name);



                        // The high-tier reward uses the same type-id-count form as the normal one.
                        string[] strlst = ofConfig.m_enclist2.Split('-');
                        if (strlst.Length >= 3)
                        {
                            uint itemID = Convert.ToUInt32(strlst[1]);
                            uint itemnum = Convert.ToUInt32(strlst[2]);
                            uint itemtype = Convert.ToUInt32(strlst[0]);


                            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, itemID);
                            if (rewardItem != null)
                            {
                                UIManager.UICallBackDelegate call = () =>
                                {
                                    showHighAwardsInfo(isSign, rewardItem, dayindex);
                                };

                                icon.m_pCallBack = call;
                                icon.LoadItem(rewardItem, true);
                                iconText.SetText("X" + itemnum.ToString());

                            }
                        }
                        // As on the normal tab, claimable rewards are appended to m_rewardInfo1,
                        // the list that showHighAwardsInfo checks for bag space.
                        if (isSign == 2)
                        {
                            if (strlst.Length >= 3)
                            {
                                uint itemID = Convert.ToUInt32(strlst[1]);
                                uint itemnum = Convert.ToUInt32(strlst[2]);
                                uint itemtype = Convert.ToUInt32(strlst[0]);

                                UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();

                                info.id = itemID;
                                info.itemtype = (byte)itemtype;
                                info.num = itemnum;
                                m_rewardInfo1.Add(info);
                            }
                            qiandaoEffID.SetVisible(true);
                            qiandaoEffID.LoadUIEffect(45, 0);
                            iconkuangImg.Load("hd_qiandaokuang_2");
                            blackIcon.SetVisible(false);
                            yiqiandoIcon.SetVisible(false);


                        }
                        else if (isSign == 3)
                        {
                            qiandaoEffID.Destroy();
                            icon.SetEnable(false);
                            blackIcon.SetVisible(true);
                            yiqiandoIcon.SetVisible(true);

                        }
                        else
                        {
                            qiandaoEffID.Destroy();
                            iconkuangImg.Load("hd_qiandaokuang_1");
                            blackIcon.SetVisible(false);
                            yiqiandoIcon.SetVisible(false);
                        }

                    }
                    else
                    {
                        blackIcon.SetVisible(false);
                        yiqiandoIcon.SetVisible(false);
                        iconkuangImg.SetVisible(false);
                        tsText.SetVisible(false);
                        icon.SetVisible(false);
                        iconText.SetVisible(false);
                        qiandaoEffID.Destroy();
                    }
                }

            }
        }
        m_uiList.AdjustSize();

        float unitLenth = m_uiList.m_fElementSize / count;
        float showLenth = m_uiList.m_fListSize;
        float movedLenth = 0f;
        int movedLine = 0;
        movedLine = (m_higheSignOneData.curtimes % 5 == 0) ? (m_higheSignOneData.curtimes / 5) : (m_higheSignOneData.curtimes / 5 + 1);
        if ((movedLine - 1) > 0)
        {
            movedLenth = (movedLine - 1) * unitLenth;
        }
        else
        {
            movedLenth = 0f;
        }

        float leftLenth = m_uiList.m_fElementSize - movedLenth;

        if (leftLenth >= showLenth)
        {
            m_uiList.m_Scroll.SetSlider(movedLenth, 0, false);
        }
        else
        {
            m_uiList.m_Scroll.SetSlider(m_uiList.m_fElementSize - showLenth, 0, false);
        }

        m_uiList.m_bRollEnable = true;

        setRedForAward();
    }

    void sortBySing()
    {
    }

    /// <summary>
    /// Click handler for normal-tab cells. It records the clicked index for the reply handler;
    /// status 2 sends a claim, and any other status opens the item info layer.
    /// </summary>
    void showAwardsInfo(int isSign, Item.Config rewardItem, uint dayindex)
    {
        m_nomal_Idx = dayindex;
        if (isSign == 2)
        {
            // Once CountDownTime has run the end time down to zero, a tip is shown and no request
            // is sent.
            if (m_Activity_Over)
            {
                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_OVER"), 2f, false);
                return;
            }
            CS_MonthFundGetEnc info = new CS_MonthFundGetEnc();
            // If JudgeRewardBagFull returns false, the claim stops here. It is given every reward
            // collected in m_rewardInfo1 during the grid build.
            if (ActivityManage.JudgeRewardBagFull(m_rewardInfo1) == false)
                return;
            info.Type = 1;
            // The day index sent is one-based: cell 0 is sent as 1, and the reply's dayindex minus
            // one indexes the status list again.
            info.dayindex = dayindex + 1;
            Network.Send(info);
         
        }
        else
        // 物品信息
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Mirrors showAwardsInfo for the high tab, but sends request Type 2; it sets m_nomal_Idx as
    /// well.
    /// </summary>
    void showHighAwardsInfo(int isSign, Item.Config rewardItem, uint dayindex)
    {
        m_nomal_Idx = dayindex;
        if (isSign == 2)
        {
            if (m_Activity_Over)
            {
                TipsManage.ShowTips(StringManager.GetString("ACTIVITY_OVER"), 2f, false);
                return;
            }
            CS_MonthFundGetEnc info = new CS_MonthFundGetEnc();
            if (ActivityManage.JudgeRewardBagFull(m_rewardInfo1) == false)
                return;
            info.Type = 2;
            info.dayindex = dayindex + 1;
            Network.Send(info);
           
        }
        else // 物品信息
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Sends a high-tier sign-up with the stored curtimes and alreaydtimes when
    /// ActivityManage.m_signInCharge is positive and the bag check on m_rewardInfo2 passes.
    /// Otherwise it asks PayManager for the item list.
    /// </summary>
    void higheQianDao()
    {
        CS_SignUp info = new CS_SignUp();
        // 进行签到
        if (ActivityManage.m_signInCharge > 0)
        {
            if (ActivityManage.JudgeRewardBagFull(m_rewardInfo2) == false)
                return;
            info.signtype = (int)(ESignInType.ESignInType_highe);
            info.curtimes = m_higheSignOneData.curtimes;
            info.alreaydtimes = m_higheSignOneData.alreaydtimes;

            Network.Send(info);

        }
        else
        {
            PayManager.RequestItemList();
        }
    }

    /// <summary>
    /// Handles the claim reply. It refreshes the fund data and sign-in records, marks the day
    /// claimed, redraws the active tab, then shows the claimed rewards.
    /// </summary>
    internal void onUpdateMonthFundGetEnc(GaldevioPacket p)
    {
        SC_MonthFundGetEnc info = new SC_MonthFundGetEnc(p);
        if (info != null)
        {
           
            // Lets ActivityManage update its data for the reply's Type, then re-splits the sign-in
            // records so the redraw uses fresh curtimes.
            ActivityManage.onSignInDataChange(info.Type);
            setSignInData();
            // The redraw resets the slider to the curtimes row. The position is saved here and
            // restored afterwards, so the view stays where the player clicked.
            float pos = m_uiList.m_Scroll.m_fSlider;
            // The tab on screen, not the reply's Type, decides which status list is updated.
            if (m_signInType == ESignInType.ESignInType_nomal)
            {
                // Marks the claimed day as status 3 before redrawing, so the cell is drawn greyed
                // and disabled.
                ActivityManage.m_MonthFundData.typelist1[(int)info.dayindex - 1] = 3;
                showSignInUiByNomal();
            }
            else
            {
                ActivityManage.m_MonthFundData.typelist2[(int)info.dayindex - 1] = 3;
                showSignInUiByHighe();
            }
            m_uiList.m_Scroll.SetSlider(pos, 0, false);

            for (int i = 0; i < m_signInlist.Count; i++)
            {
                MonthFundConfig ofc = m_signInlist[i];
                
                if (ofc == null)
                    continue;
                if (m_signInType == ESignInType.ESignInType_nomal)
                {
                    // Finds the config entry whose id matches the clicked cell's. Each full hyphen
                    // triple in its reward string becomes one reward, so "1-1001-5-2-2002-1" gives
                    // two; leftover parts short of a triple are ignored.
                    if (ofc.m_id == m_signInlist[(int)m_nomal_Idx].m_id)
                    {
                        List<UIGetRewards.RewardInfo> info1 = new List<UIGetRewards.RewardInfo>();
                        string[] strlst = ofc.m_enclist1.Split('-');
                        for (int j = 0; j < strlst.Length / 3; j++)
                        {
                            uint itemId = Convert.ToUInt32(strlst[j * 3 + 1]);
                            uint itemNum = Convert.ToUInt32(strlst[j * 3 + 2]);
                            uint itemtype = Convert.ToUInt32(strlst[j * 3]);
                            UIGetRewards.RewardInfo n = new UIGetRewards.RewardInfo();
                            n.id = itemId;
                            n.itemtype = Convert.ToByte(itemtype);
                            n.num = itemNum;
                            info1.Add(n);
                        }
                        UIGetRewards.ShowResult(info1);
                        break;
                    }
                }
                else
                {
                    // On the high tab, the entry is matched by m_id against
                    // m_higheSignOneData.curtimes, refreshed above, rather than by the clicked
                    // index.
                    if (ofc.m_id == m_higheSignOneData.curtimes)
                    {
                        List<UIGetRewards.RewardInfo> info1 = new List<UIGetRewards.RewardInfo>();
                        string[] strlst = ofc.m_enclist2.Split('-');
                        for (int j = 0; j < strlst.Length / 3; j++)
                        {
                            uint itemId = Convert.ToUInt32(strlst[j * 3 + 1]);
                            uint itemNum = Convert.ToUInt32(strlst[j * 3 + 2]);
                            uint itemtype = Convert.ToUInt32(strlst[j * 3]);
                            UIGetRewards.RewardInfo n = new UIGetRewards.RewardInfo();
                            n.id = itemId;
                            n.itemtype = Convert.ToByte(itemtype);
                            n.num = itemNum;
                            info1.Add(n);
                        }
                        UIGetRewards.ShowResult(info1);
                        break;

                    }
                }
            }
        }
    }
    /// <summary>
    /// Called every frame; all timing is left to CountDownTime.
    /// </summary>
    internal override void OnUpdate()
    {
        CountDownTime();
    }

    void CountDownTime()
    {
        // Frame times build up until a full second has passed. Subtracting 1 instead of resetting
        // keeps leftover time: 0.98 + 0.05 gives one tick and keeps 0.03.
        m_add_time += GameRoot.m_fTimeSinceLastFrame;
        if (m_add_time < 1f)
        {
            return;
        }

        // encendtime is treated as whole seconds remaining and decremented in place on
        // ActivityManage.m_MonthFundData. At zero or below, the activity counts as over.
        int time = (int)ActivityManage.m_MonthFundData.encendtime;
        if (time > 0)
        {
            m_Activity_Over = false;

            ActivityManage.m_MonthFundData.encendtime = (uint)(time - 1);
        }
        else
            m_Activity_Over = true;

        // Only one second is taken per frame, so a long frame drains its surplus over the
        // following frames.
        m_add_time -= 1f;
    }
}
