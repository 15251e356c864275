/*
 * Runs a daily sign-in calendar panel: it reads per-day rewards from a CSV config, draws them in a
 * grid, sends sign-in and make-up requests, and redraws when the server replies. OnCreate
 * registers packet handlers 797 and 799, looks up the widgets, loads the config into m_signInlist,
 * copies the normal and high records out of ActivityManage.m_signInlist, and then draws the normal
 * grid. Clicking a claimable day sends CS_SignUp, while the make-up buttons first build a reward
 * list into m_listReward_All_Buqian and then send CS_SignUpBuqian. The reply handlers update the
 * ActivityManage counters, refresh the local records, redraw while keeping the scroll position,
 * and show a reward popup. The state shared across these steps is the ActivityManage counters,
 * m_signInType and the cached reward lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reached through the IGameUI base, whose static Close is used to shut it. Its widgets live from
/// OnCreate until OnDestroy destroys the panel.
/// </summary>
internal class ActivitySignIn : IGameUI<ActivitySignIn>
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
    /// Holds one config row per CSV line, in file order, and is only appended to, in OnCreate. Grid
    /// cells index it by position, while the claim and reward logic finds rows by matching m_id
    /// against the counters.
    /// </summary>
    internal List<SignInInfo> m_signInlist = new List<SignInInfo>();

    //当前签到类型
    private ESignInType m_signInType = ESignInType.ESignInType_no;
    //普通，高级签到数据
    private SignOneData m_nomalSignOneData = new SignOneData();
    /// <summary>
    /// Both records start as fresh objects, so their counters can be read even when ActivityManage
    /// has no record of that type. setSignInData replaces them after every server update.
    /// </summary>
    private SignOneData m_higheSignOneData = new SignOneData();

    /// <summary>
    /// Starts false so the first draw in OnCreate is silent. Each normal draw sets it true, so
    /// later redraws from tab clicks or packet replies play the page-turn sound.
    /// </summary>
    private bool m_bTableSound = false;
    /// <summary>
    /// Set on each normal draw: true when curtimes differs from alreaydtimes, meaning some
    /// reachable day is still unclaimed. judgeRed copies it onto the external indicator.
    /// </summary>
    private bool m_red_bool = false;
    /// <summary>
    /// An indicator image that lives outside this panel and is supplied through setRedImg. It stays
    /// null until then, and judgeRed ignores calls while it is null.
    /// </summary>
    private UIImage m_red_Img = null;

    /// <summary>
    /// Rebuilt on every normal draw with the first reward of each claimable day. showAwardsInfo
    /// passes it to the bag check before sending a sign-in.
    /// </summary>
    private List<UIGetRewards.RewardInfo> m_rewardInfo1 = new List<UIGetRewards.RewardInfo>();
    private List<UIGetRewards.RewardInfo> m_rewardInfo2 = new List<UIGetRewards.RewardInfo>();

    /// <summary>
    /// Order matters here: the config must be loaded before showSignInUiByNomal builds the grid
    /// from m_signInlist, and setSignInData must run before it because each day's state is compared
    /// against the normal record's counters.
    /// </summary>
    protected override void OnCreate()
    {
        m_bTableSound = false;
        // Packet 797 (sign-in success) goes to onUpdateSignInDataChange and packet 799 (make-up
        // reply) goes to onUpdateSignInBuqian. Both handlers redraw this panel.
        Network.Register(797, onUpdateSignInDataChange);
        Network.Register(799, onUpdateSignInBuqian);
        m_uiPanel = UIManager.CreatePanel("ui/uiactivesignin.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uiactivesignin.xml is error");
            return;
        }
        m_uiList = m_uiPanel.GetObject("paiHangList", UIObject.UIObjectType.List) as UIList;
        m_nomalBtn = m_uiPanel.GetObject("btnnomal", UIObject.UIObjectType.Button) as UIButton;
        m_higheBtn = m_uiPanel.GetObject("btnhighe", UIObject.UIObjectType.Button) as UIButton;
        m_nomalBtnText = m_uiPanel.GetObject("btnnomaltext", UIObject.UIObjectType.Text) as UIText;
        m_hightBtnText = m_uiPanel.GetObject("btnhighetext", UIObject.UIObjectType.Text) as UIText;
        m_des = m_uiPanel.GetObject("des", UIObject.UIObjectType.Text)as UIText;
        m_nomalRed = m_uiPanel.GetObject("btnnomal_red", UIObject.UIObjectType.Image)as UIImage;
        m_hightRed = m_uiPanel.GetObject("btnhighe_red", UIObject.UIObjectType.Image)as UIImage;
        m_button_Patch_One = m_uiPanel.GetObject("button_Patch_One", UIObject.UIObjectType.Button)as UIButton;
        m_button_Patch_All =m_uiPanel.GetObject("button_Patch_All", UIObject.UIObjectType.Button)as UIButton;
        // The single and all make-up buttons are routed to onButtonBuqianOne and
        // onButtonBuqianAll.
        m_button_Patch_One.m_pCallBack= onButtonBuqianOne;
        m_button_Patch_All.m_pCallBack = onButtonBuqianAll;
        //补签信息（一次：x次/t钻石  进度：x/7）
        text_Patch_One_Count = m_uiPanel.GetObject("text_Patch_One_Count", UIObject.UIObjectType.Text) as UIText;
        text_Patch_All_Count = m_uiPanel.GetObject("text_Patch_All_Count", UIObject.UIObjectType.Text) as UIText;
        m_text_Patch_One = m_uiPanel.GetObject("text_Patch_One", UIObject.UIObjectType.Text) as UIText;
        // SINGIN_10 is formatted with the number of pending make-up days. showSignInUiByNomal sets
        // the same text again on every redraw.
        m_text_Patch_One.SetText(string.Format(StringManager.GetString("SINGIN_10"), ActivityManage.m_signInBuqianNum));

        UIObject3D o3D = m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D) as UIObject3D;
        o3D.LoadUIEffect(71);
        // If any core widget is missing, the method logs and stops before the tab callbacks are
        // attached and before the first draw, so the panel stays unfilled.
        if (m_uiList == null || m_nomalBtn == null || m_higheBtn == null || m_nomalBtnText == null || m_hightBtnText == null || m_des == null ||
            m_nomalRed == null || m_hightRed == null)
        {
            UnityEngine.Debug.Log("ui/uiactivesignin.xml is error");
            return;
        }
        m_nomalBtnText.SetText(StringManager.GetString("SINGIN_0"));
        m_hightBtnText.SetText(StringManager.GetString("SINGIN_1"));
        m_nomalBtn.m_pCallBack = showSignInUiByNomal;
        m_higheBtn.m_pCallBack = showSignInUiByHighe;
        // Only the normal tab is usable, so the high tab's button, red dot and label are hidden.
        // Its callback, showSignInUiByHighe, only shows a tip.
        m_higheBtn.SetVisible(false);
        m_hightRed.SetVisible(false);
        m_hightBtnText.SetVisible(false);
        getSignInDataFormConfig();
        setSignInData();
        showSignInUiByNomal();

    }
    /// <summary>
    /// Stores the external indicator and syncs it at once with the last computed state, so this
    /// works whether it is called before or after a draw.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }
    internal void judgeRed(bool red_Bool)
    {
        if (m_red_Img == null)
            return;
        m_red_Img.SetVisible((red_Bool));
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnClickClose()
    {
        ActivitySignIn.Close();
    }
    //读每日的签到奖励
    private void getSignInDataFormConfig()
    {
        // Reads every CSV line into a new SignInInfo row. Calling it twice would append the whole
        // table a second time.
        CSVReader reader = new CSVReader("config/signenc.csv");

        while (reader.NextLine())
        {
            SignInInfo info = new SignInInfo();
            info.m_id = reader.NextUInt();
            info.m_vipLevel = reader.NextUInt();
            // An award string is a dash-separated list of type-id-count triples. For example,
            // "1-1001-5" splits into type 1, id 1001 and count 5.
            info.m_nomalAwards = reader.NextString();
            info.m_higheAwards = reader.NextString();
            m_signInlist.Add(info);
        }
    }
    //读普通高级签到数据
    private void setSignInData()
    {
        // A signtype of 1 goes to the normal record and any other value goes to the high record.
        // If two records share a type, the later one wins. The reply handlers call this after
        // changing ActivityManage so the local records pick up the new counters.
        for (int i = 0; i < ActivityManage.m_signInlist.Count; i++)
        {
            if (ActivityManage.m_signInlist[i].signtype == 1)//普通
            {
                m_nomalSignOneData = ActivityManage.m_signInlist[i];
            }
            else //高级
            {
                m_higheSignOneData = ActivityManage.m_signInlist[i];
            }
        }
    }
    //单次补签
    void onButtonBuqianOne()
    {
        // Nothing happens when there are no pending make-up days. The button is also hidden in
        // that case.
        if (ActivityManage.m_signInBuqianNum == 0)
        {
            return;
        }
        // A single make-up costs 50 diamonds, the same figure shown in text_Patch_One_Count. If
        // the player has fewer, a charge box opens and no request is sent.
        if (RoleInfo.m_uDiamond < 50)
        {
            PayManager.ShowChargeBox(StringManager.GetString("BUQIANONE_DIAMONDS_LIMIT"));
            return;
        }

        // Looks for the config row whose m_id equals alreaydtimes + 1, which is the first
        // unclaimed day. For example, alreaydtimes 3 selects the row with m_id 4. The inner j loop
        // runs exactly once.
        for (int i = 0; i < m_signInlist.Count; i++)
        {
            SignInInfo sif = m_signInlist[i];
            if (sif == null) continue;
            
            if (m_signInType == ESignInType.ESignInType_nomal)
            {
                if (sif.m_id == m_nomalSignOneData.alreaydtimes + 1)
                {
                    List<UIGetRewards.RewardInfo> listReward = new List<UIGetRewards.RewardInfo>();
                    for (int j = 0; j < 1; j++)
                    {
                        string[] strArry = null;
                        strArry = m_signInlist[i + j].m_nomalAwards.Split('-');
                        // Integer division by 3 drops an incomplete trailing group. For example, 7
                        // parts give 2 triples and the 7th part is ignored.
                        for (int k = 0; k < strArry.Length / 3; k++)
                        {
                            uint numId = Convert.ToUInt32(strArry[k * 3 + 1]);
                            uint count = Convert.ToUInt32(strArry[k * 3 + 2]);
                            uint type = Convert.ToUInt32(strArry[k * 3]);
                            // A full bag for any one item shows a tip and returns before anything
                            // is sent to the server.
                            if (GameCommon.checkBagFull((Item.ItemType)type, count))
                            {
                                TipsManage.ShowTips(StringManager.GetString("BUQIAN_BEIBAO_FULL"), 2, false);
                                return;
                            }
                            UIGetRewards.RewardInfo rInfo = new UIGetRewards.RewardInfo();
                            rInfo.id = numId;
                            rInfo.itemtype = System.Convert.ToByte(type);
                            rInfo.num = count;
                            listReward.Add(rInfo);
                            // When the row has a VIP requirement and the player's VIP level meets
                            // it, the same item is added a second time, which doubles that reward
                            // in the popup.
                            if (sif.m_vipLevel > 0)
                            {//VIP等级奖励
                                if (RoleInfo.m_uVipLevel >= sif.m_vipLevel)
                                {
                                    UIGetRewards.RewardInfo rInfo1 = new UIGetRewards.RewardInfo();
                                    rInfo1.id = numId;
                                    rInfo1.itemtype = System.Convert.ToByte(type);
                                    rInfo1.num = count;
                                    listReward.Add(rInfo1);
                                }
                            }
                        }
                    }
                    // The list is only set when normal mode finds the matching row. Otherwise the
                    // list from an earlier click is kept. onUpdateSignInBuqian shows it once the
                    // reply arrives.
                    m_listReward_All_Buqian = listReward;
                }
            }
        }
        CS_SignUpBuqian signUp = new CS_SignUpBuqian();
        // all = 0 asks the server for a single make-up day. The reply handler uses the echoed
        // value to decide how far to move the counters.
        signUp.all = 0;
        Network.Send(signUp);
    }
    //全部补签
    void onButtonBuqianAll()
    {
        if (ActivityManage.m_signInBuqianNum == 0)
        {
            return;
        }
        // The cost is 50 per pending day. For example, 3 pending days need 150 diamonds, and that
        // amount is formatted into the charge prompt.
        int dimaonds = 50 * ActivityManage.m_signInBuqianNum;
        if (RoleInfo.m_uDiamond < dimaonds)
        {
            string content = string.Format(StringManager.GetString("BUQIANALL_DIAMONDS_LIMIT"), dimaonds);
            PayManager.ShowChargeBox(content);
            return;
        }
        for (int i = 0; i < m_signInlist.Count; i++)
        {
            SignInInfo sif = m_signInlist[i];
            if (sif == null) continue;

            if (m_signInType == ESignInType.ESignInType_nomal)
            {
                if (sif.m_id == m_nomalSignOneData.alreaydtimes + 1)
                {
                    List<UIGetRewards.RewardInfo> listReward = new List<UIGetRewards.RewardInfo>();
                    //多倍数
                    for (int j = 0; j < ActivityManage.m_signInBuqianNum; j++)
                    {
                        string[] strArry = null;
                        if (ActivityManage.m_signInBuqianNum == 1)
                            strArry = m_signInlist[i + j].m_nomalAwards.Split('-');
                        else
                            strArry = m_signInlist[i + j].m_nomalAwards.Split('-');

                        for (int k = 0; k < strArry.Length / 3; k++)
                        {
                            uint numId = Convert.ToUInt32(strArry[k * 3 + 1]);
                            uint count = Convert.ToUInt32(strArry[k * 3 + 2]);
                            uint type = Convert.ToUInt32(strArry[k * 3]);
                            if (GameCommon.checkBagFull((Item.ItemType)type, count))
                            {
                                TipsManage.ShowTips(StringManager.GetString("BUQIAN_BEIBAO_FULL"), 2, false);
                                return;
                            }
                            UIGetRewards.RewardInfo rInfo = new UIGetRewards.RewardInfo();
                            rInfo.id = numId;
                            rInfo.itemtype = System.Convert.ToByte(type);
                            rInfo.num = count;
                            listReward.Add(rInfo);
                            // Unlike the single make-up, the VIP requirement is checked against
                            // each day's own row, so only those days that qualify get the doubled
                            // item.
                            if (m_signInlist[i + j].m_vipLevel > 0)
                            {//VIP等级奖励
                                if (RoleInfo.m_uVipLevel >= m_signInlist[i + j].m_vipLevel)
                                {
                                    UIGetRewards.RewardInfo rInfo1 = new UIGetRewards.RewardInfo();
                                    rInfo1.id = numId;
                                    rInfo1.itemtype = System.Convert.ToByte(type);
                                    rInfo1.num = count;
                                    listReward.Add(rInfo1);
                                }
                            }
                        }
                    }
                    m_listReward_All_Buqian = listReward;
                }
            }
        }
        CS_SignUpBuqian signUp = new CS_SignUpBuqian();
        // all = 1 asks the server to make up every pending day at once.
        signUp.all = 1;
        Network.Send(signUp);
    }
    //普通签到
    private void showSignInUiByNomal()
    {
        // Redraws the whole normal grid from scratch, and the reply handlers also call it to
        // refresh. The page-turn sound is skipped only on the first draw.
        if (m_bTableSound)
        {
            AudioManager.Play("audio/anchu_fanye.wav.audio");
        }
        UIText m_text_Patch_All = m_uiPanel.GetObject("text_Patch_All", UIObject.UIObjectType.Text) as UIText;
        UIImage image_Patch_One_Gem = m_uiPanel.GetObject("img_zuanshi_1", UIObject.UIObjectType.Image) as UIImage;
        UIImage image_Patch_All_Gem = m_uiPanel.GetObject("img_zuanshi_2", UIObject.UIObjectType.Image) as UIImage;
        // The make-up buttons, texts and diamond icons are shown only while at least one make-up
        // day is pending.
        if (ActivityManage.m_signInBuqianNum == 0)
        {
            m_button_Patch_All.SetVisible(false);
            m_button_Patch_One.SetVisible(false);
            text_Patch_One_Count.SetVisible(false);
            text_Patch_All_Count.SetVisible(false);
            m_text_Patch_One.SetVisible(false);
            m_text_Patch_All.SetVisible(false);
            image_Patch_One_Gem.SetVisible(false);
            image_Patch_All_Gem.SetVisible(false);
        }
        else
        {
            m_button_Patch_All.SetVisible(true);
            m_button_Patch_One.SetVisible(true);
            text_Patch_One_Count.SetVisible(true);
            text_Patch_All_Count.SetVisible(true);
            m_text_Patch_One.SetVisible(true);
            m_text_Patch_All.SetVisible(true);
            image_Patch_One_Gem.SetVisible(true);
            image_Patch_All_Gem.SetVisible(true);
        }
        //补签数
        m_text_Patch_One.SetText(string.Format(StringManager.GetString("SINGIN_10"), ActivityManage.m_signInBuqianNum));
        // These cost labels match the diamond checks: 50 for one day and 50 times the pending
        // count for all. For example, 4 pending days show "200".
        text_Patch_One_Count.SetText( "50");
        text_Patch_All_Count.SetText((ActivityManage.m_signInBuqianNum * 50).ToString());

        m_bTableSound = true;
        // Records normal mode so the reply handlers redraw this view and build popups from normal
        // awards.
        m_signInType = ESignInType.ESignInType_nomal;
        m_nomalBtn.SetState(2);
        m_higheBtn.SetState(0);
        m_des.SetText(StringManager.GetString("SINGIN_2"));
        // For example, with curtimes 5 and alreaydtimes 4, day 5 is reachable but unclaimed, so
        // the red dot is shown. When the two counters are equal it is hidden.
        if (m_nomalSignOneData.curtimes == m_nomalSignOneData.alreaydtimes)
        {
            m_nomalRed.SetVisible(false);
            m_red_bool = false;
        }
        else
        {
            m_nomalRed.SetVisible(true);
            m_red_bool = true;
        }

        string id = "";
        m_uiList.Clear();
        m_rewardInfo1.Clear();
        // Each row holds 5 cells and the row count is rounded up. For example, 12 config rows give
        // 3 rows, with only 2 cells used in the last one.
        int len = m_signInlist.Count % 5 == 0 ? m_signInlist.Count / 5 : m_signInlist.Count / 5 + 1;
        for (int i = 0; i < len; i++)
        {
            UIList.Element pItem = m_uiList.AddLine();
            for (int j = 0; j < 5; j++)
            {
                // Maps a cell to its config row. For example, row 2, column 3 maps to index 13.
                int idx = i * 5 + j;

                id = "tianshu_" + j;
                UIText dayText = (UIText)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Text);
                id = "iconkuang_" + j;
                UIImage imageBox = (UIImage)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Image);

                id = "icon_" + j;
                UIIcon icon = (UIIcon)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Icon);

                id = "num_" + j;
                UIText countText = (UIText)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Text);

                id = "vipTipsBack_" + j;
                UIImage vipTipsBack = (UIImage)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Image);

                id = "qiandao_" + j;
                UIObject3D qiandao = (UIObject3D)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Object3D);


                id = "iconkuang_Black_" + j;
                UIImage iconkuang_Black_ = (UIImage)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Image);
                id = "iconkuang_yiqiandao_" + j;
                UIImage iconkuang_yiqiandao_ = (UIImage)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Image);
                id = "vipTipsBackdiban_" + j;
                UIImage vipTipsBackdiban_ = (UIImage)pItem.m_Collection.GetObject(id, UIObject.UIObjectType.Image);
                // A cell missing any of its widgets is skipped entirely and keeps whatever the
                // list template holds.
                if (dayText == null || icon == null || countText == null || vipTipsBack == null || qiandao == null || imageBox == null ||
                    vipTipsBackdiban_==null ||iconkuang_Black_==null ||iconkuang_yiqiandao_==null )
                    continue;
                qiandao.m_nClickType = 0;

                if (idx < m_signInlist.Count)
                {
                    SignInInfo sif = m_signInlist[idx];
                    if (sif == null) continue;

                    string t = string.Format(StringManager.GetString("SINGIN_4"), sif.m_id);
                    dayText.SetText(t);
                    // Day state comes from the counters. For example, with alreaydtimes 3 and
                    // curtimes 5, days 1–3 are claimed (1), days 4–5 are claimable (0) and days 6
                    // and later are locked (2).
                    int isSign = 0;//0可签到 1已签到 2不可签到
                    if (sif.m_id <= m_nomalSignOneData.alreaydtimes)
                    {
                        isSign = 1;
                        dayText.SetText("#c676363" + t);
                    }
                    else if (sif.m_id > m_nomalSignOneData.alreaydtimes && sif.m_id <= m_nomalSignOneData.curtimes)
                    {
                        isSign = 0;
                        dayText.SetText("#cad2b11" + t);
                    }
                    else
                    {
                        isSign = 2;
                        dayText.SetText("#c5f3c5e" + t);
                    }

                    // The cell shows only the first triple of the award string, although the
                    // reward popups include every triple.
                    string[] strArry = sif.m_nomalAwards.Split('-');
                    if (strArry.Length >= 3)
                    {
                        uint numId = Convert.ToUInt32(strArry[1]);
                        uint itemCount = Convert.ToUInt32(strArry[2]);
                        uint type = Convert.ToUInt32(strArry[0]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, numId);
                        if (rewardItem != null)
                        {
                            // isSign and rewardItem are declared inside the loop body, so each
                            // cell's click handler captures its own values rather than the last
                            // cell's.
                            icon.m_pCallBack = () => { showAwardsInfo(isSign, rewardItem); };
                            icon.LoadItem(rewardItem);
                            countText.SetText("X" + itemCount);
                        }

                        // A nonzero VIP level shows a badge whose image name ends with that level.
                        if (sif.m_vipLevel != 0)
                        {
                            vipTipsBack.SetVisible(true);
                            vipTipsBackdiban_.SetVisible(true);
                            t = string.Format(StringManager.GetString("SINGIN_5"), sif.m_vipLevel);
                            vipTipsBack.Load("hd_shuangbei" + sif.m_vipLevel);
                        }
                        else
                        {
                            vipTipsBack.SetVisible(false);
                            vipTipsBackdiban_.SetVisible(false);
                        }
                    }

                    // Only claimable days add their first reward to m_rewardInfo1, load the
                    // highlight effect and use the active frame. The bag check in showAwardsInfo
                    // therefore covers every claimable day.
                    if (isSign == 0)
                    {//普通签到
                        if (strArry.Length >= 3)
                        {
                            uint numId = Convert.ToUInt32(strArry[1]);
                            uint itemCount = Convert.ToUInt32(strArry[2]);
                            uint type = Convert.ToUInt32(strArry[0]);
                            UIGetRewards.RewardInfo rInfo = new UIGetRewards.RewardInfo();
                            rInfo.id = numId;
                            rInfo.itemtype = (byte)type;
                            rInfo.num = itemCount;
                            m_rewardInfo1.Add(rInfo);
                        }
                        qiandao.SetVisible(true);
                        qiandao.LoadUIEffect(45);
                        imageBox.Load("hd_qiandaokuang_2");

                        iconkuang_Black_.SetVisible(false);
                        iconkuang_yiqiandao_.SetVisible(false);
                    }
                    else if (isSign == 1)
                    {//已签到
                        // The effect object is destroyed for claimed, locked and empty cells, so
                        // only claimable cells keep it.
                        qiandao.Destroy();
                        iconkuang_Black_.SetVisible(true);
                        iconkuang_yiqiandao_.SetVisible(true);
                    }
                    else
                    {//不可签到
                        qiandao.Destroy();
                        imageBox.Load("hd_qiandaokuang_1");

                        iconkuang_Black_.SetVisible(false);
                        iconkuang_yiqiandao_.SetVisible(false);
                    }
                }
                else
                {
                    // Cells past the end of the config, in the last partial row, have all their
                    // widgets hidden.
                    iconkuang_Black_.SetVisible(false);
                    iconkuang_yiqiandao_.SetVisible(false);
                    imageBox.SetVisible(false);
                    dayText.SetVisible(false);
                    icon.SetVisible(false);
                    countText.SetVisible(false);
                    vipTipsBack.SetVisible(false);
                    vipTipsBackdiban_.SetVisible(false);
                    qiandao.Destroy();
                }
            }
        }
        // itemWidth is the size of one row, found by dividing the total element size by the row
        // count. The target row is curtimes grouped in sevens, rounded up, minus one. For example,
        // curtimes 10 gives count 2, so the list slides by one row width.
        m_uiList.AdjustSize();
        float itemWidth = m_uiList.m_fElementSize / len;
        float mListWidth = m_uiList.m_fListSize;
        float slideLength = 0;
        int yiQianDaoCount = m_nomalSignOneData.curtimes;

        int count = yiQianDaoCount % 7 == 0 ? yiQianDaoCount / 7 : yiQianDaoCount / 7 + 1;
        if ((count - 1) > 0)
        {
            slideLength = (count - 1) * itemWidth;
        }
        else
        {
            slideLength = 0;
        }
        float length = m_uiList.m_fElementSize - slideLength;
        // Keeps the view from sliding past the end. For example, with element size 1000, list size
        // 400 and a slide of 700, only 300 remains, so the list slides to 1000 - 400 = 600
        // instead.
        if (length >= mListWidth)
        {
            m_uiList.m_Scroll.SetSlider(slideLength, 0f);
        }
        else
        {
            m_uiList.m_Scroll.SetSlider((m_uiList.m_fElementSize - mListWidth), 0f);
        }
        m_uiList.m_bRollEnable = true;
        // Pushes the state computed above onto the external indicator, if one has been set.
        judgeRed(m_red_bool);
    }
    //高级签到
    private void showSignInUiByHighe()
    {
        // Only shows a not-open tip and leaves m_signInType unchanged, so the panel stays in
        // normal mode.
        TipsManage.ShowTips(StringManager.GetString("GONGNENG_NOTOPEN"),2,false);
    }

    private void sortBySing()
    {
    }
    //touch
    private void showAwardsInfo(int isSign, Item.Config rewardItem)
    {
        // A claimable cell sends CS_SignUp with type 1 and the current counters, but only if the
        // bag check on m_rewardInfo1 returns true. Any other cell opens the item info popup for
        // its reward.
        if (isSign == 0)
        {
            if (!ActivityManage.JudgeRewardBagFull(m_rewardInfo1))
            {
                return;
            }
            CS_SignUp signUp = new CS_SignUp();
            signUp.signtype = 1;
            signUp.curtimes = m_nomalSignOneData.curtimes;
            signUp.alreaydtimes = m_nomalSignOneData.alreaydtimes;
            Network.Send(signUp);
        }
        else
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
        }
    }
    private void higheQianDao()
    {
        // The high sign-in needs m_signInCharge above zero. Otherwise it requests the payment item
        // list instead of sending CS_SignUp type 2.
        if (ActivityManage.m_signInCharge > 0)
        {
            if (!ActivityManage.JudgeRewardBagFull(m_rewardInfo2))
            {
                return;
            }
            CS_SignUp signUp = new CS_SignUp();
            signUp.signtype = 2;
            signUp.curtimes = m_higheSignOneData.curtimes;
            signUp.alreaydtimes = m_higheSignOneData.alreaydtimes;
            Network.Send(signUp);
        }
        else
        {
            PayManager.RequestItemList();
        }
    }
    //补签返包
    internal void onUpdateSignInBuqian(GaldevioPacket p)
    {
        // With all == 0, the first normal record advances alreaydtimes and curtimes by 1 and the
        // pending count drops by 1. Otherwise both counters advance by the whole pending count,
        // which is then zeroed. For example, alreaydtimes 2, curtimes 5 and pending 3 become 5, 8
        // and 0. The values are cast to byte, so they wrap past 255.
        SC_SignUpBuqian buqian = new SC_SignUpBuqian(p);
        if (buqian != null)
        {
            int buQianNum = 0;
            if (buqian.all == 0)
            {
                for (int i = 0; i < ActivityManage.m_signInlist.Count; i++)
                {
                    if (ActivityManage.m_signInlist[i].signtype == 1)//普通
                    {
                        ActivityManage.m_signInlist[i].alreaydtimes = (byte)(ActivityManage.m_signInlist[i].alreaydtimes + 1);
                        ActivityManage.m_signInBuqianNum = (byte)(ActivityManage.m_signInBuqianNum - 1);
                        ActivityManage.m_signInlist[i].curtimes = (byte)(ActivityManage.m_signInlist[i].curtimes + 1);
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < ActivityManage.m_signInlist.Count; i++)
                {
                    if (ActivityManage.m_signInlist[i].signtype == 1)//普通
                    {
                        ActivityManage.m_signInlist[i].alreaydtimes = (byte)(ActivityManage.m_signInlist[i].alreaydtimes + ActivityManage.m_signInBuqianNum);
                        ActivityManage.m_signInlist[i].curtimes = (byte)(ActivityManage.m_signInlist[i].curtimes + ActivityManage.m_signInBuqianNum);
                        buQianNum = ActivityManage.m_signInBuqianNum;
                        ActivityManage.m_signInBuqianNum = 0;
                        break;
                    }
                }
            }
            setSignInData();
            // The slider position is saved because showSignInUiByNomal moves the scroll to the
            // current row. It is restored afterwards so the view does not jump.
            float scrollSlider = m_uiList.m_Scroll.m_fSlider;
            if (m_signInType == ESignInType.ESignInType_nomal)
            {
                showSignInUiByNomal();
            }
            else
            {
                showSignInUiByHighe();
            }
            m_uiList.m_Scroll.SetSlider(scrollSlider);
            // Shows the list that the click handler stored, but only if a config row has m_id
            // equal to the new alreaydtimes + 1. Once every configured day is claimed, no popup
            // appears. Both buqian branches show the same list.
            for (int i = 0; i < m_signInlist.Count; i++)
            {
                SignInInfo sif = m_signInlist[i];
                if (sif == null) continue;
                if (m_signInType == ESignInType.ESignInType_nomal)
                {
                    if (sif.m_id == m_nomalSignOneData.alreaydtimes + 1)
                    {
                        if (buQianNum != 0)
                        {
                            UIGetRewards.ShowResult(m_listReward_All_Buqian);
                        }
                        else
                        {
                            UIGetRewards.ShowResult(m_listReward_All_Buqian);
                        }
                        break;
                    }
                }
                else
                {//服务器每次领取都会更新数据 高级返包只有领取1次 
                    // In high mode, the popup is built from the high awards of the row matching
                    // curtimes, with no VIP doubling.
                    if (sif.m_id == m_higheSignOneData.curtimes)
                    {
                        List<UIGetRewards.RewardInfo> listReward = new List<UIGetRewards.RewardInfo>();
                        string[] strArry = sif.m_higheAwards.Split('-');
                        for (int k = 0; k < strArry.Length / 3; k++)
                        {
                            uint numId = Convert.ToUInt32(strArry[k * 3 + 1]);
                            uint count = Convert.ToUInt32(strArry[k * 3 + 2]);
                            uint type = Convert.ToUInt32(strArry[k * 3]);
                            UIGetRewards.RewardInfo rInfo = new UIGetRewards.RewardInfo();
                            rInfo.id = numId;
                            rInfo.itemtype = System.Convert.ToByte(type);
                            rInfo.num = count;
                            listReward.Add(rInfo);
                        }
                        UIGetRewards.ShowResult(listReward);
                        break;
                    }
                }
            }
        }

    }
    //普通，高级签到
    internal void onUpdateSignInDataChange(GaldevioPacket p)
    {
        // ActivityManage.onSignInDataChange updates the counters for the echoed sign type. The
        // same refresh as the make-up reply then follows: reload the records, redraw, and restore
        // the scroll position.
        SC_SignUpOk nomalSign = new SC_SignUpOk(p);
        if (nomalSign != null)
        {
            ActivityManage.onSignInDataChange(nomalSign.signtype);
            setSignInData();
            float scrollSlider = m_uiList.m_Scroll.m_fSlider;
            if (m_signInType == ESignInType.ESignInType_nomal)
            {
                showSignInUiByNomal();
            }
            else
            {
                showSignInUiByHighe();
            }
            m_uiList.m_Scroll.SetSlider(scrollSlider);
            for (int i = 0; i < m_signInlist.Count; i++)
            {
                SignInInfo sif = m_signInlist[i];
                if (sif == null) continue;
                if (m_signInType == ESignInType.ESignInType_nomal)
                {
                    // Matches the row whose m_id equals the updated curtimes. For example,
                    // curtimes 6 after the update selects day 6. The popup lists every triple of
                    // its normal awards, with the same VIP doubling as the make-up handlers.
                    if (sif.m_id == m_nomalSignOneData.curtimes)
                    {
                        List<UIGetRewards.RewardInfo> listReward = new List<UIGetRewards.RewardInfo>();
                        string[] strArry = sif.m_nomalAwards.Split('-');
                        {
                            for (int k = 0; k < strArry.Length / 3; k++)
                            {
                                uint numId = Convert.ToUInt32(strArry[k * 3 + 1]);
                                uint count = Convert.ToUInt32(strArry[k * 3 + 2]);
                                uint type = Convert.ToUInt32(strArry[k * 3]);
                                UIGetRewards.RewardInfo rInfo = new UIGetRewards.RewardInfo();
                                rInfo.id = numId;
                                rInfo.itemtype = System.Convert.ToByte(type);
                                rInfo.num = count;
                                listReward.Add(rInfo);
                                if (sif.m_vipLevel > 0)
                                {//VIP等级奖励
                                    if (RoleInfo.m_uVipLevel >= sif.m_vipLevel)
                                    {
                                        UIGetRewards.RewardInfo rInfo1 = new UIGetRewards.RewardInfo();
                                        rInfo1.id = numId;
                                        rInfo1.itemtype = System.Convert.ToByte(type);
                                        rInfo1.num = count;
                                        listReward.Add(rInfo1);
                                    }
                                }
                            }
                        }
                        UIGetRewards.ShowResult(listReward);
                        break;
                    }
                }
                else
                {//服务器每次领取都会更新数据 高级签到只有领取1次 
                    if (sif.m_id == m_higheSignOneData.curtimes)
                    {
                        List<UIGetRewards.RewardInfo> listReward = new List<UIGetRewards.RewardInfo>();
                        string[] strArry = sif.m_higheAwards.Split('-');
                        for (int k = 0; k < strArry.Length / 3; k++)
                        {
                            uint numId = Convert.ToUInt32(strArry[k * 3 + 1]);
                            uint count = Convert.ToUInt32(strArry[k * 3 + 2]);
                            uint type = Convert.ToUInt32(strArry[k * 3]);
                            UIGetRewards.RewardInfo rInfo = new UIGetRewards.RewardInfo();
                            rInfo.id = numId;
                            rInfo.itemtype = System.Convert.ToByte(type);
                            rInfo.num = count;
                            listReward.Add(rInfo);
                        }
                        UIGetRewards.ShowResult(listReward);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Written only by the two make-up click handlers and read by onUpdateSignInBuqian. It is null
    /// until the first make-up click.
    /// </summary>
    List<UIGetRewards.RewardInfo> m_listReward_All_Buqian = null;
    UIButton m_button_Patch_One = null;
    UIButton m_button_Patch_All = null;
    UIText text_Patch_One_Count = null;
    UIText text_Patch_All_Count = null;
    //补签信息（一次：x次/t钻石  进度：x/7）
    UIText m_text_Patch_One = null;
}
