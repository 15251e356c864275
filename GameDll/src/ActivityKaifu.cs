/*
 * Runs a two-page activity window: a fund page, where the player buys the fund once and then
 * claims diamonds at level thresholds, and a welfare page, whose rewards unlock as the
 * server-reported total purchase count rises. OnCreate loads three CSV tables into config lists,
 * builds the main panel and opens the fund page. Each tab switch destroys the current sub-panel
 * and rebuilds the other one from the config lists and from the claimed-id lists in RoleInfo.
 * Claim and buy buttons send requests, and the three registered packet handlers record the result,
 * show the reward, and then rebuild the open page or only refresh the red dots. OnUpdate drives
 * the scroll arrows and cycles the 3D girl between idle and special animations.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityKaifu : IGameUI<ActivityKaifu> {
    protected override void OnCreate() {
        // Handlers are keyed by message id: 801 is the buy result, 805 the welfare claim result
        // and 803 the fund claim result.
        Network.Register(801, OnUpdateJijinBuyRet);
        Network.Register(805, OnUpdateFuliGetRet);
        Network.Register(803, OnUpdateJijinBackGetRet);

        // 读取基金领取配置
        m_Jijin_Csv = new CSVReader("config/fundback.csv");
        // Each row is read column by column in a fixed order: defineid, required level, then
        // diamond amount. Changing the file's column order breaks these reads.
        while (m_Jijin_Csv.NextLine()) {
            JijinConfig cfg = new JijinConfig();
            cfg.m_defineid = m_Jijin_Csv.NextUInt();
            cfg.m_needlevel = m_Jijin_Csv.NextUInt();
            cfg.m_backunbind = m_Jijin_Csv.NextUInt();
            m_Jijin_Config.Add(cfg);
        }

        // 读取老的基金配置
        CSVReader m_Jijin_Csv_Old = new CSVReader("config/fundback.csv");
        while (m_Jijin_Csv_Old.NextLine()) {
            JijinConfig cfg = new JijinConfig();
            cfg.m_defineid = m_Jijin_Csv_Old.NextUInt();
            cfg.m_needlevel = m_Jijin_Csv_Old.NextUInt();
            cfg.m_backunbind = m_Jijin_Csv_Old.NextUInt();
            m_Jijin_Config_Old.Add(cfg);
        }

        // 读取福利领取配置
        m_Fuli_Csv = new CSVReader("config/fundreward.csv");
        while (m_Fuli_Csv.NextLine()) {
            // The columns are defineid, required purchase count, reward string in the form
            // type-id-count, and minimum level.
            FuliConfig cfg = new FuliConfig();
            cfg.m_defineid = m_Fuli_Csv.NextUInt();
            cfg.m_neednum = m_Fuli_Csv.NextUInt();
            cfg.m_rewarditem = m_Fuli_Csv.NextString();
            cfg.m_levellimit = m_Fuli_Csv.NextUInt();
            m_Fuli_Config.Add(cfg);
        }

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityKaiFuMain.xml");

        UIObject3D effectUI = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        effectUI.LoadUIEffect(71, 0);

        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("girl_Effect", UIObject.UIObjectType.Object3D);
        m_objShowGirl.Load(22161, false, 0);
        // Clicking the girl shows a talk bubble and queues a special animation (see
        // OnClickShowGirl).
        m_objShowGirl.m_pCallBack = OnClickShowGirl;
        // Starts on the plain idle action, index 0. OnUpdate takes over once this clip completes.
        m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.3f, 0.0f, false);
        m_objShowGirl.m_bChangeAnim = false;  // 只播放不维持
        // Turns the model 170 degrees around the Y axis.
        m_objShowGirl.m_initRotation = Quaternion.Euler(new Vector3(0f, 170f, 0f));

        // 两个页页签按钮状态
        m_button_Top_1 = (UIButton)m_uiPanel.GetObject("button_Top_1", UIObject.UIObjectType.Button);
        m_button_Top_2 = (UIButton)m_uiPanel.GetObject("button_Top_2", UIObject.UIObjectType.Button);
        m_button_Top_1.m_pCallBack = () => GotoJijin();
        m_button_Top_2.m_pCallBack = () => { GotoFuli(); };

        // 红点初始化
        UIImage tmpImage = (UIImage)m_uiPanel.GetObject("image_red_1", UIObject.UIObjectType.Image);
        UIImage tmpImageJiJin = (UIImage)m_uiPanel.GetObject("image_red_2", UIObject.UIObjectType.Image);
        tmpImage.SetVisible(false);
        tmpImageJiJin.SetVisible(false);

        // 关闭按钮
        UIButton tmpButton = (UIButton)m_uiPanel.SetCallBack("btn_close", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        if (tmpButton != null) {
            // The close button stays visible only when the language string contains "CNN". For
            // every other language, it is hidden.
            if (!RoleInfo.m_language.Contains("CNN")) {
                tmpButton.SetVisible(false);
            }
        }

        // Opening the fund page first also sets m_buy_or_not from the hadfund record, and the
        // welfare page reads that flag later.
        GotoJijin();
    }

    void OnClickClose() {
        Close(false);
    }
    void OnClickShowGirl() {
        // Acts only when no talk bubble is open, so clicks while a bubble is showing neither stack
        // bubbles nor advance the line counter.
        if (IGameUI<UITalkTips>.Instance(false) == null) {
            // Cycles through tip keys 1 to 5. After key 5 is shown, the counter becomes 6, and the
            // next click resets it to 1.
            m_nShowWordIndex = ((m_nShowWordIndex > 5) ? 1u : m_nShowWordIndex);
            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("SHOP_SHOW_GRIL_TIPS" + m_nShowWordIndex), 300.0f, 100.0f);
            ++m_nShowWordIndex;
            // Setting the time to now, with m_bNextSpecial true, makes OnUpdate start a special
            // action as soon as the current clip completes.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

        /// <summary>
        /// Each frame, this refreshes the scroll arrows of both pages. Then, once the girl's
        /// current clip has completed and m_fActionTime has passed, it alternates between a random
        /// special action and the idle action.
        /// </summary>
        internal override void OnUpdate() {
        judgeDayArrowShow();
        judgeWeekArrowShow();

        // 女孩动作
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete) {
            float spaceTime = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (spaceTime > 0) {
                if (m_bNextSpecial) {
                    // Random.Range with int bounds excludes the maximum, so this picks an index
                    // from 1 to 4, one of the four non-idle entries of m_strActions.
                    int index = Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[index], 0.0f, 0.0f, false);
                    // The next switch waits until the special clip's full length has elapsed.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[index]);
                    m_bNextSpecial = false;
                } else {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.0f, 0.0f, false);
                    // The idle action holds for 4 to 6 seconds before the next special action is
                    // chosen.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + Random.Range(4.0f, 6.0f);
                    m_bNextSpecial = true;
                }
            }
        }
    }

    // 页面的箭头 隐藏 和显示
    // 每日基金箭头 1上 2下
    void judgeDayArrowShow() {
        // The arrow objects exist only after the fund page has been built at least once.
        if (m_ListArrowObj_Day == null || m_ListShangObj_Day == null) {
            return;
        }
        // Both arrows are hidden while the list is rolling and are re-evaluated once it stops.
        if (m_Jijin_List.m_Scroll.m_bRolling) {
            // 隐藏
            m_ListArrowObj_Day.SetVisible(false);
            m_ListShangObj_Day.SetVisible(false);
        } else {
            // The up arrow appears once the list has scrolled at least 1 unit away from the top.
            if (m_Jijin_List.m_Scroll.m_fSlider < 1) {
                m_ListShangObj_Day.SetVisible(false);
            } else {
                m_ListShangObj_Day.SetVisible(true);
            }

            // The down arrow shows while at least 10 units of content remain below the view.
            // Example: with list size 400, content size 600 and slider 150, 410 <= 450, so it
            // shows. At slider 195, 410 <= 405 fails, so it hides.
            if ((m_Jijin_List.m_fListSize + 10) <= (m_Jijin_List.m_fElementSize - m_Jijin_List.m_Scroll.m_fSlider)) {
                m_ListArrowObj_Day.SetVisible(true);
            } else {
                m_ListArrowObj_Day.SetVisible(false);
            }
        }
    }

    // 每周划算箭头 1上 2下
    void judgeWeekArrowShow() {
        // Mirrors judgeDayArrowShow for the welfare list, using the same 1-unit and 10-unit
        // thresholds.
        if (m_ListArrowObj_Week == null || m_ListShangObj_Week == null) {
            return;
        }
        if (m_list_Fuli.m_Scroll.m_bRolling) {
            // 隐藏
            m_ListArrowObj_Week.SetVisible(false);
            m_ListShangObj_Week.SetVisible(false);
        } else {
            if (m_list_Fuli.m_Scroll.m_fSlider < 1) {
                m_ListShangObj_Week.SetVisible(false);
            } else {
                m_ListShangObj_Week.SetVisible(true);
            }

            if ((m_list_Fuli.m_fListSize + 10) <= (m_list_Fuli.m_fElementSize - m_list_Fuli.m_Scroll.m_fSlider)) {
                m_ListArrowObj_Week.SetVisible(true);
            } else {
                m_ListArrowObj_Week.SetVisible(false);
            }
        }
    }

//更新顶部按钮红点标记
    internal void setRedImg(UIImage red_Img)
    {
        // Keeps the external marker so that every later judgeRed call updates it too, and
        // refreshes it immediately.
        m_red_Img = red_Img;
        judgeRed();
    }

    /// <summary>
    /// Recomputes both tab red dots from the claimed-id lists in RoleInfo and the activity data,
    /// then passes the combined result to the MainTop bar and to m_red_Img.
    /// </summary>
    internal void judgeRed()
    {
        // Resetting both flags first lets a dot clear once its last claimable entry has been
        // claimed.
        m_red_jijin_bool = false;
        m_red_fuli_bool = false;

        //今日购买
        OneComData comdata = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.hadfund);
        bool isBuyed = false;
        if (comdata != null && comdata.dnumber == 1)
        {
            isBuyed = true;
        }

        // 基金红点 
        for (int i = 0; i < m_Jijin_Config_Old.Count; i++)
        {
            if (isBuyed == true)
            {
                bool isGet = false;
                for (int j = 0; j < RoleInfo.m_fundbacklist.Count; j++)
                {
                    if (m_Jijin_Config_Old[i].m_defineid == RoleInfo.m_fundbacklist[j])
                    {
                        isGet = true;
                        break;
                    }
                }

                if (isGet)
                {
                    continue;
                }

                if (RoleInfo.m_uLevel < m_Jijin_Config_Old[i].m_needlevel)
                {
                    continue;
                }

                // While the server reports canbuy as 1, no entry lights the fund dot.
                if (ActivityManage.m_Jijin_Data.canbuy == 1)
                {
                    continue;
                }

                m_red_jijin_bool = true;
            }
        }
        // image_red_1 belongs to the fund tab and image_red_2 to the welfare tab, matching the
        // hiding order in OnCreate.
        UIImage tmpImageJiJin = (UIImage)m_uiPanel.GetObject("image_red_1", UIObject.UIObjectType.Image);
        if (m_red_jijin_bool)
        {
            tmpImageJiJin.SetVisible(true);
        }
        else
        {
            tmpImageJiJin.SetVisible(false);
        }

        // 福利红点 
        for (int i = 0; i < m_Fuli_Config.Count; i++)
        {
            bool isNotGet = true;
            for (int j = 0; j < RoleInfo.m_fundrewardlist.Count; j++)
            {
                if (RoleInfo.m_fundrewardlist[j] == m_Fuli_Config[i].m_defineid)
                {
                    isNotGet = false;
                    break;
                }
            }

            if (ActivityManage.m_Jijin_Data.buycount < m_Fuli_Config[i].m_neednum)
            {
                continue;
            }

            if (isNotGet == false)
            {
                continue;
            }

            if (RoleInfo.m_uLevel < m_Fuli_Config[i].m_levellimit)
            {
                continue;
            }

            m_red_fuli_bool = true;
        }
        UIImage tmpImage = (UIImage)m_uiPanel.GetObject("image_red_2", UIObject.UIObjectType.Image);
        if (m_red_fuli_bool)
        {
            tmpImage.SetVisible(true);
        }
        else
        {
            tmpImage.SetVisible(false);
        }

        // 福利和基金红点 位置
        bool flag = false;
        if (m_red_jijin_bool || m_red_fuli_bool)
        {
            flag = true;
        }

        // MainTop is only updated when Instance(false) returns an existing instance.
        if (IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).JudgeKaiFuJiJinRed(flag);
        }

        // 福利和基金红点 标记
        if (m_red_Img != null)
        {
            if (m_red_jijin_bool || m_red_fuli_bool)
            {
                m_red_Img.SetVisible(true);
            }
            else
            {
                m_red_Img.SetVisible(false);
            }
        }
    }

    // 基金
    void GotoJijin()
    {
        // The selected tab gets state 2 and the other tab state 0. GotoFuli does the reverse.
        m_button_Top_1.SetState(2);
        m_button_Top_2.SetState(0);

        // Both sub-panels are destroyed before one is created, so only one page exists at a time,
        // and clicking the active tab rebuilds it.
        if (m_uiPanel_Fuli != null)
        {
            m_uiPanel_Fuli.Destroy();
            m_uiPanel_Fuli = null;
        }

        if (m_uiPanel_Jijin != null)
        {
            m_uiPanel_Jijin.Destroy();
            m_uiPanel_Jijin = null;
        }

        m_uiPanel_Jijin = UIManager.CreatePanel("ui/uiActivityJijin.xml");

        // 左右滑动特效
        m_ListArrowObj_Day = (UIObject3D)m_uiPanel_Jijin.GetObject("imgjiantouxia1_Day", UIObject.UIObjectType.Object3D);
        m_ListShangObj_Day = (UIObject3D)m_uiPanel_Jijin.GetObject("imgjiantoushang1_Day", UIObject.UIObjectType.Object3D);
        m_ListArrowObj_Day.LoadUIEffect(111, 0);
        m_ListShangObj_Day.LoadUIEffect(112, 0);
        m_ListArrowObj_Day.SetVisible(false);
        m_ListShangObj_Day.SetVisible(false);

        // createJijinList also sets m_Jijin_List, which judgeDayArrowShow reads every frame.
        createJijinList();
    }

    // 福利 
    void GotoFuli()
    {
        m_button_Top_1.SetState(0);
        m_button_Top_2.SetState(2);

        if (m_uiPanel_Jijin != null)
        {
            m_uiPanel_Jijin.Destroy();
            m_uiPanel_Jijin = null;
        }

        if (m_uiPanel_Fuli != null)
        {
            m_uiPanel_Fuli.Destroy();
            m_uiPanel_Fuli = null;
        }

        // Built from scratch on each visit, so it always reflects the current buycount and
        // m_fundrewardlist.
        m_uiPanel_Fuli = UIManager.CreatePanel("ui/uiActivityFuli.xml");

        // 左右滑动特效
        m_ListArrowObj_Week = (UIObject3D)m_uiPanel_Fuli.GetObject("imgjiantouxia1_Week", UIObject.UIObjectType.Object3D);
        m_ListShangObj_Week = (UIObject3D)m_uiPanel_Fuli.GetObject("imgjiantoushang1_Week", UIObject.UIObjectType.Object3D);
        m_ListArrowObj_Week.LoadUIEffect(111, 0);
        m_ListShangObj_Week.LoadUIEffect(112, 0);
        m_ListArrowObj_Week.SetVisible(false);
        m_ListShangObj_Week.SetVisible(false);

        createFuliList();
    }

    // 创造福利领取 界面
    void createFuliList()
    {
        // Red dots are refreshed on every rebuild, including the rebuilds triggered by claim
        // responses.
        judgeRed();

        UIButton tmpButton = (UIButton)m_uiPanel_Fuli.GetObject("button_GoTo_Jijin", UIObject.UIObjectType.Button);
        UIImage tmpImage = (UIImage)m_uiPanel_Fuli.GetObject("image_Buy_Over", UIObject.UIObjectType.Image);
        // This button opens the same buy flow as the fund page. It is hidden once m_buy_or_not is
        // true, a flag updated only by createJijinList and the buy response.
        tmpButton.m_pCallBack = () => { buyJijin(); };
        if (m_buy_or_not)
        {
            tmpButton.SetVisible(false);
            tmpImage.SetVisible(true);
        }
        else
        {
            tmpButton.SetVisible(true);
            tmpImage.SetVisible(false);
        }

        // 当前领取人数
        UIText tmpText = (UIText)m_uiPanel_Fuli.GetObject("text_Buy_Num", UIObject.UIObjectType.Text);
        UIText tmpText1 = (UIText)m_uiPanel_Fuli.GetObject("text_Buy_Num1", UIObject.UIObjectType.Text);
        UIText tmpText2 = (UIText)m_uiPanel_Fuli.GetObject("text_Buy_Num2", UIObject.UIObjectType.Text);
        UIText tmpText3 = (UIText)m_uiPanel_Fuli.GetObject("text_Buy_Num3", UIObject.UIObjectType.Text);

        UIImage tmpImage1 = (UIImage)m_uiPanel_Fuli.GetObject("image_Buy_Num", UIObject.UIObjectType.Image);
        UIImage tmpImage2 = (UIImage)m_uiPanel_Fuli.GetObject("image_Buy_Num1", UIObject.UIObjectType.Image);
        UIImage tmpImage3 = (UIImage)m_uiPanel_Fuli.GetObject("image_Buy_Num2", UIObject.UIObjectType.Image);
        UIImage tmpImage4 = (UIImage)m_uiPanel_Fuli.GetObject("image_Buy_Num3", UIObject.UIObjectType.Image);

        // Splits buycount into decimal digits: image1 and tmpText hold the ones, image2 and
        // tmpText1 the tens, image3 and tmpText2 the hundreds, image4 and tmpText3 the thousands.
        // For 347: 347/100 = 3, (347%100)/10 = 4, 347%100%10 = 7, and the thousands image gets
        // hd_Num0. A count of 10000 or more matches no branch and leaves every digit as it was.
        if (ActivityManage.m_Jijin_Data.buycount < 10)
        {
            tmpImage1.Load("hd_Num" + ActivityManage.m_Jijin_Data.buycount.ToString(), false);
            tmpImage2.Load("hd_Num0", false);
            tmpImage3.Load("hd_Num0", false);
            tmpImage4.Load("hd_Num0", false);

            tmpText.SetText(ActivityManage.m_Jijin_Data.buycount.ToString());
        }
        else if (ActivityManage.m_Jijin_Data.buycount >= 10 && ActivityManage.m_Jijin_Data.buycount < 100)
        {
            tmpImage2.Load("hd_Num" + (ActivityManage.m_Jijin_Data.buycount / 10).ToString(), false);
            tmpImage1.Load("hd_Num" + (ActivityManage.m_Jijin_Data.buycount % 10).ToString(), false);
            tmpImage3.Load("hd_Num0", false);
            tmpImage4.Load("hd_Num0", false);

            tmpText1.SetText((ActivityManage.m_Jijin_Data.buycount / 10).ToString());
            tmpText.SetText((ActivityManage.m_Jijin_Data.buycount % 10).ToString());
        }
        else if(ActivityManage.m_Jijin_Data.buycount >= 100 && ActivityManage.m_Jijin_Data.buycount < 1000)
        {
            tmpImage3.Load("hd_Num" + (ActivityManage.m_Jijin_Data.buycount / 100).ToString(), false);
            tmpImage2.Load("hd_Num" + ((ActivityManage.m_Jijin_Data.buycount % 100) / 10).ToString(), false);
            tmpImage1.Load("hd_Num" + ((ActivityManage.m_Jijin_Data.buycount % 100) % 10).ToString(), false);
            tmpImage4.Load("hd_Num0", false);

            tmpText2.SetText((ActivityManage.m_Jijin_Data.buycount / 100).ToString());
            tmpText1.SetText(((ActivityManage.m_Jijin_Data.buycount % 100) / 10).ToString());
            tmpText.SetText(((ActivityManage.m_Jijin_Data.buycount % 100) % 10).ToString());
        }
        else if (ActivityManage.m_Jijin_Data.buycount >= 1000 && ActivityManage.m_Jijin_Data.buycount < 10000)
        { 
            tmpImage4.Load("hd_Num" + (ActivityManage.m_Jijin_Data.buycount / 1000).ToString(), false);
            tmpImage3.Load("hd_Num" + ((ActivityManage.m_Jijin_Data.buycount % 1000) / 100).ToString(), false);
            tmpImage2.Load("hd_Num" + (((ActivityManage.m_Jijin_Data.buycount % 1000) % 100) / 10).ToString(), false);
            tmpImage1.Load("hd_Num" + (((ActivityManage.m_Jijin_Data.buycount % 1000) % 100) % 10).ToString(), false);

            tmpText3.SetText((ActivityManage.m_Jijin_Data.buycount / 1000).ToString());
            tmpText2.SetText(((ActivityManage.m_Jijin_Data.buycount % 1000) / 100).ToString());
            tmpText1.SetText((((ActivityManage.m_Jijin_Data.buycount % 1000) % 100) / 10).ToString());
            tmpText.SetText((((ActivityManage.m_Jijin_Data.buycount % 1000) % 100) % 10).ToString());
        }
        else { }

        // 重新构建福利领取列表，按照未领取在上，按照顺序
        List<FuliConfig> getConfig = new List<FuliConfig>();
        // Unclaimed entries keep their current relative order and come first. Claimed entries
        // follow, sorted by ascending defineid.
        List<FuliConfig> notGetConfig = new List<FuliConfig>();
        for (int i = 0; i < m_Fuli_Config.Count; i++)
        {
            bool isNotGet = false;
            // There is no break here, so an id that appears twice in m_fundrewardlist adds its
            // entry to getConfig twice.
            for (int j = 0; j < RoleInfo.m_fundrewardlist.Count; j++)
            {
                if (m_Fuli_Config[i].m_defineid == RoleInfo.m_fundrewardlist[j])
                {
                    getConfig.Add(m_Fuli_Config[i]);
                    isNotGet = true;
                }
            }

            if (isNotGet)
            {
                continue;
            }
            else
            {
                notGetConfig.Add(m_Fuli_Config[i]);
            }
        }
        if (getConfig.Count != 0)
        {
            getConfig.Sort((FuliConfig a, FuliConfig b) =>
            {
                if (a.m_defineid < b.m_defineid)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            });
        }

        // The reordered result replaces m_Fuli_Config in place. The order therefore persists
        // between rebuilds, and both createFuliItem and OnUpdateFuliGetRet index into this
        // reordered list.
        m_Fuli_Config.Clear();
        m_Fuli_Config.AddRange(notGetConfig);
        m_Fuli_Config.AddRange(getConfig);

        // Clears the rows left from the previous build before the list of the new panel is looked
        // up.
        if (m_list_Fuli != null)
        {
            m_list_Fuli.Clear();
        }
        m_list_Fuli = (UIList)m_uiPanel_Fuli.GetObject("list_Fuli", UIObject.UIObjectType.List);
        UIList.Element ele = null;
        for (int i = 0; i < m_Fuli_Config.Count; i++)
        {
            // Row i is filled from m_Fuli_Config[i], so rows follow the reordered list.
            ele = m_list_Fuli.AddLine(0, false, true);
            createFuliItem(ele, i);
        }
        m_list_Fuli.AdjustSize();

        //! 归位到开始显示的地方
        m_list_Fuli.ResetAnim(5000f, GameRoot.m_uGameFrame + 1);
    }

    // 坑  赋值
    void createFuliItem(UIList.Element element, int index)
    {
        // 领取人数
        UIText tmpText = (UIText)element.m_Collection.GetObject("text_Buyer_Num", UIObject.UIObjectType.Text);
        // The header shows the required purchase count through the KAIFUJIJIN_7 format string.
        tmpText.SetText(string.Format(StringManager.GetString("KAIFUJIJIN_7"), m_Fuli_Config[index].m_neednum));

        // 奖励文字
        UIText tmpText1 = (UIText)element.m_Collection.GetObject("text_Award_Info", UIObject.UIObjectType.Text);

        // 奖励图片
        UIIcon tmpIcon = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        string tmpstring = m_Fuli_Config[index].m_rewarditem;
        // The reward string has the form type-id-count. For example, "3-1001-5" gives type 3, id
        // 1001 and count 5. Fewer than three parts makes the indexing throw, and a non-numeric
        // part makes Convert.ToUInt32 throw.
        string[] tmpRewardType = tmpstring.Split('-');
        uint tmpRewardId = System.Convert.ToUInt32(tmpRewardType[1]);
        uint tmpRewardNum = System.Convert.ToUInt32(tmpRewardType[2]);
        uint tmpnumber = System.Convert.ToUInt32(tmpRewardType[0]);
        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)tmpnumber, tmpRewardId);
        tmpIcon.LoadItem(rewardItem);
        // The lambda captures this row's rewardItem, so each icon opens its own item info.
        tmpIcon.m_pCallBack = () => { showAwardsInfo(rewardItem); };
        string tmpName = rewardItem.m_strName;
        tmpText1.SetText("x" + tmpRewardNum.ToString());

        // 等级
        UIText tmpText2 = (UIText)element.m_Collection.GetObject("text_NeedLv", UIObject.UIObjectType.Text);

        // 领取按钮  已领取   不可领取 领取
        UIButton tmpButton = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText tmpText3 = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage tmpImage = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);

        UIImage tmpImage1 = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        UIImage tmpImage2 = (UIImage)element.m_Collection.GetObject("image_Get1", UIObject.UIObjectType.Image);
        // Both state images start hidden, and the purchase-count branch below shows exactly one of
        // them.
        tmpImage1.SetVisible(false);
        tmpImage2.SetVisible(false);

        // The row starts with the unclaimed look. The loop below switches it to the claimed look
        // if the id is found.
        tmpButton.SetVisible(true);
        tmpText3.SetVisible(true);
        tmpImage.SetVisible(false);

        // 是否已领取
        for (int j = 0; j < RoleInfo.m_fundrewardlist.Count; j++)
        {
            if (RoleInfo.m_fundrewardlist[j] == m_Fuli_Config[index].m_defineid)
            {
                tmpButton.SetVisible(false);
                tmpText3.SetVisible(true);
                tmpText3.SetText(string.Format(StringManager.GetString("MISSION_GET3"), new object[] { }));
                tmpImage.SetVisible(true);

                break;
            }
        }

        // 别人购买
        uint tmpBuyerNum = ActivityManage.m_Jijin_Data.buycount;
        // Once buycount reaches neednum, the button gets state 0 and image_Get. The level check
        // only picks the button skin and the colour prefix of the level text.
        if (tmpBuyerNum >= m_Fuli_Config[index].m_neednum)
        {   // 人数已达到 => 可领取

            // 等级是否满足 描述变色
            if (m_Fuli_Config[index].m_levellimit <= RoleInfo.m_uLevel)
            {
                tmpButton.Load("hd2_chenganniu1", "hd2_chenganniu0", "hd2_chenganniu2");
                tmpText2.SetText("#c66cd00" + string.Format(StringManager.GetString("KAIFUJIJIN_10"), RoleInfo.m_uLevel, m_Fuli_Config[index].m_levellimit));
            }
            else
            {
                tmpButton.Load("hd2_chenganniu2", "hd2_chenganniu2", "hd2_chenganniu2");
                tmpText2.SetText("#cdb4242" + string.Format(StringManager.GetString("KAIFUJIJIN_10"), RoleInfo.m_uLevel, m_Fuli_Config[index].m_levellimit));
            }

            tmpButton.SetState(0);
            tmpImage1.SetVisible(true);
            tmpImage2.SetVisible(false);
        }
        else
        {   // 人数不足 => 不可领取
            // Below neednum, the button gets state 2 and image_Get1. The skin is greyed here only
            // when the level is also too low.
            if (m_Fuli_Config[index].m_levellimit <= RoleInfo.m_uLevel)
            {
                tmpText2.SetText("#c66cd00" + string.Format(StringManager.GetString("KAIFUJIJIN_10"), RoleInfo.m_uLevel, m_Fuli_Config[index].m_levellimit));
            }
            else
            {
                tmpButton.Load("hd2_chenganniu2", "hd2_chenganniu2", "hd2_chenganniu2");
                tmpText2.SetText("#cdb4242" + string.Format(StringManager.GetString("KAIFUJIJIN_10"), RoleInfo.m_uLevel, m_Fuli_Config[index].m_levellimit));
            }

            tmpButton.SetState(2);
            tmpImage1.SetVisible(false);
            tmpImage2.SetVisible(true);
        }

        // 领取逻辑
        uint tmpDefineId = m_Fuli_Config[index].m_defineid;
        // The callback depends on level alone. If the level is too low, the KAIFUJIJIN_11 tip is
        // shown. Otherwise a claim is sent, even when buycount is below neednum, and the outcome
        // arrives in OnUpdateFuliGetRet.
        if (m_Fuli_Config[index].m_levellimit > RoleInfo.m_uLevel)
        {
            tmpButton.m_pCallBack = () => { onBtnShowLimit(); };
        }
        else
        {
            // tmpDefineId is copied into a local, so the lambda sends this row's id even after
            // m_Fuli_Config is reordered.
            tmpButton.m_pCallBack = () => { onBtnGetFuli(tmpDefineId); };
        }
    }

    // 显示未达到等级提示
    void onBtnShowLimit()
    {
        TipsManage.ShowTips(StringManager.GetString("KAIFUJIJIN_11"), 2, false);
    }

    // 领取福利
    void onBtnGetFuli(uint defineid)
    {
        // Only sends the request. The reward popup and the m_fundrewardlist update happen when
        // message 805 arrives with errorcode 0.
        CS_FundReward cmd = new CS_FundReward();
        cmd.defineid = defineid;
        Network.Send(cmd);
    }

    // 创造基金界面
    void createJijinList()
    {
        // Refreshes the red dots on every rebuild, including the rebuilds after claim and buy
        // responses.
        judgeRed();

        UIText tmpText = (UIText)m_uiPanel_Jijin.GetObject("text_Vip_Lv", UIObject.UIObjectType.Text);
        tmpText.SetText(RoleInfo.m_uVipLevel.ToString());

        //今日购买
        OneComData comdata = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.hadfund);
        m_buy_or_not = false;
        if (comdata != null && comdata.dnumber == 1)
        {
            m_buy_or_not = true;
        }

        // 重新构建列表，按照未领取在上，按照顺序
        List<JijinConfig> getConfig = new List<JijinConfig>();
        // Uses the same reordering as the welfare list: unclaimed entries in their current order,
        // then claimed entries by ascending defineid.
        List<JijinConfig> notGetConfig = new List<JijinConfig>();
        for (int i = 0; i < m_Jijin_Config.Count; i++)
        {
            bool isNotGet = false;
            for (int j = 0; j < RoleInfo.m_fundbacklist.Count; j++)
            {
                if (m_Jijin_Config[i].m_defineid == RoleInfo.m_fundbacklist[j])
                {
                    getConfig.Add(m_Jijin_Config[i]);
                    isNotGet = true;
                }
            }

            if (isNotGet)
            {
                continue;
            }
            else
            {
                notGetConfig.Add(m_Jijin_Config[i]);
            }
        }
        if (getConfig.Count != 0)
        {
            getConfig.Sort((JijinConfig a, JijinConfig b) =>
            {
                if (a.m_defineid < b.m_defineid)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }

            });
        }

        // Replaces m_Jijin_Config in place, so createJijinItem and the claim-response lookup use
        // the reordered list.
        m_Jijin_Config.Clear();
        m_Jijin_Config.AddRange(notGetConfig);
        m_Jijin_Config.AddRange(getConfig);

        // 购买按钮
        UIButton tmpButton = (UIButton)m_uiPanel_Jijin.GetObject("button_buy_Jijin", UIObject.UIObjectType.Button);
        UIText tmpText1 = (UIText)m_uiPanel_Jijin.GetObject("text_Buy", UIObject.UIObjectType.Text);
        UIImage tmpImage = (UIImage)m_uiPanel_Jijin.GetObject("hd_zuanshi0", UIObject.UIObjectType.Image);
        UIText tmpTextPrice = (UIText)m_uiPanel_Jijin.GetObject("text_jige", UIObject.UIObjectType.Text);

        UIImage tmpImage1 = (UIImage)m_uiPanel_Jijin.GetObject("image_Buy_Over", UIObject.UIObjectType.Image);
        tmpImage1.SetVisible(false);

        tmpText1.SetText(string.Format(StringManager.GetString("SHOP_BUY"), new object[] { }));
        tmpButton.m_pCallBack = () => { buyJijin(); };
        // When canbuy is not 1, the button gets state 0. Its callback still calls buyJijin, which
        // runs its own checks.
        if (ActivityManage.m_Jijin_Data.canbuy != 1)
        {   // [0:不可购买 1可购买]
            tmpButton.SetState(0);
        }

        UIText tmpText2 = (UIText)m_uiPanel_Jijin.GetObject("text_Top_4", UIObject.UIObjectType.Text);
        UIText tmpText3 = (UIText)m_uiPanel_Jijin.GetObject("text_Top_5", UIObject.UIObjectType.Text);
        UIText tmpText4 = (UIText)m_uiPanel_Jijin.GetObject("text_Top_6", UIObject.UIObjectType.Text);
        UIText tmpText5 = (UIText)m_uiPanel_Jijin.GetObject("text_Top_7", UIObject.UIObjectType.Text);
        tmpText4.SetText(string.Format(StringManager.GetString("KAIFUJIJIN_4"), ActivityManage.m_Jijin_Data.buycount));

        // Sums the diamonds of every claimed id by indexing the file-order list at id minus 1, so
        // row n of fundback.csv must carry defineid n. Example: claimed ids 1 and 3 worth 100 and
        // 300 give 400, and the second text shows 10000 - 400 = 9600.
        int tmpCountDia = 0;
        for (int i = 0; i < RoleInfo.m_fundbacklist.Count; i++)
        {
            tmpCountDia += (int)m_Jijin_Config_Old[(int)RoleInfo.m_fundbacklist[i]-1].m_backunbind;
        }

        // Once bought, the buy button, its icon and its price are hidden, and the claimed and
        // remaining totals are shown. Before that, the reverse applies.
        if (m_buy_or_not)
        {
            tmpImage1.SetVisible(true);
            tmpText1.SetText(string.Format(StringManager.GetString("SHOP_HAS_BUY"), new object[] { }));
            tmpButton.SetVisible(false);
            tmpImage.SetVisible(false);
            tmpTextPrice.SetVisible(false);
            tmpText2.SetVisible(true);
            tmpText3.SetVisible(true);
            tmpText2.SetText(string.Format(StringManager.GetString("KAIFUJIJIN_5"), tmpCountDia));
            tmpText3.SetText(string.Format(StringManager.GetString("KAIFUJIJIN_6"), 10000 - tmpCountDia));
            
            tmpText5.SetVisible(false);
        }
        else
        {
            tmpImage1.SetVisible(false);
            tmpButton.SetVisible(true);
            tmpImage.SetVisible(true);
            tmpTextPrice.SetVisible(true);
            tmpText1.SetText(string.Format(StringManager.GetString("SHOP_BUY"), new object[] { }));
            tmpText2.SetVisible(false);
            tmpText3.SetVisible(false);
            tmpText5.SetVisible(true);
        }

        // 领取列表
        if (m_Jijin_List != null)
        {
            // Clears the old list's rows before the new panel's list is looked up. This matters
            // when a claim or buy response rebuilds the page while it is open.
            m_Jijin_List.Clear();
            m_Jijin_List = null;
        }

        m_Jijin_List = (UIList)m_uiPanel_Jijin.GetObject("list_Jijin", UIObject.UIObjectType.List);
        UIList.Element ele = null;
        for (int i = 0; i < m_Jijin_Config.Count; i++)
        {
            // Row i is filled from m_Jijin_Config[index], so rows follow the reordered list.
            ele = m_Jijin_List.AddLine(0, false, true);
            createJijinItem(ele, i);
        }
        m_Jijin_List.AdjustSize();
        m_Jijin_List.ResetAnim(5000f, GameRoot.m_uGameFrame + 1);
    }

    void createJijinItem(UIList.Element element, int index)
    {
        // 等级
        UIText tmpText = (UIText)element.m_Collection.GetObject("text_Lv_Num", UIObject.UIObjectType.Text);
        tmpText.SetText(string.Format(StringManager.GetString("KAIFUJIJIN_1"), m_Jijin_Config[index].m_needlevel));

        // 等级进度
        UIText tmpText8 = (UIText)element.m_Collection.GetObject("jindu", UIObject.UIObjectType.Text);
        // Shows the current level against the entry's required level through the KAIFUJIJIN_9
        // format string.
        tmpText8.SetText(string.Format(StringManager.GetString("KAIFUJIJIN_9"), RoleInfo.m_uLevel, m_Jijin_Config[index].m_needlevel));

        // 钻石数量
        UIText tmpText1 = (UIText)element.m_Collection.GetObject("text_Diamonds_Num", UIObject.UIObjectType.Text);
        tmpText1.SetText("x" + m_Jijin_Config[index].m_backunbind);

        // 领取按钮
        UIButton tmpButton = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIImage tmpImage = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        UIImage tmpImage1 = (UIImage)element.m_Collection.GetObject("image_Get1", UIObject.UIObjectType.Image);
        tmpImage.SetVisible(false);
        tmpImage1.SetVisible(false);

        UIText tmpText2 = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage tmpImage2 = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);

        // 奖励描述
        UIIcon tmpIcon = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);

        // The icon always loads reward type 51 with id 0, the same for every entry. The amount
        // comes from m_backunbind above.
        uint tmpnumber = 51;
        uint tmpRewardId = 0;//钻石物品id
        uint tmpRewardNum = 0;
        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)tmpnumber, tmpRewardId);
        tmpIcon.LoadItem(rewardItem);

        // 是否已领取
        bool isGot = false;
        // Stops at the first match, so one matching id is enough to mark the entry as claimed.
        for (int j = 0; j < RoleInfo.m_fundbacklist.Count; j++)
        {
            if (m_Jijin_Config[index].m_defineid == RoleInfo.m_fundbacklist[j])
            {
                isGot = true;
                break;
            }
        }

        if (isGot)
        {   // 已领取
            tmpButton.SetVisible(false);

            tmpText2.SetVisible(true);
            tmpText2.SetText(string.Format(StringManager.GetString("MISSION_GET3"), new object[] { }));
            tmpImage2.SetVisible(true);
        }
        else
        {   // 未领取
            tmpButton.SetVisible(true);
            tmpText2.SetVisible(true);
            tmpImage2.SetVisible(false);

            tmpButton.SetState(0);
            tmpImage.SetVisible(true);
            tmpImage1.SetVisible(false);

            // An unclaimed entry gets state 2 and image_Get1 when the level is too low or the fund
            // is not bought. Otherwise it keeps state 0 and image_Get.
            if (RoleInfo.m_uLevel < m_Jijin_Config[index].m_needlevel || m_buy_or_not == false)
            {   // 条件不够 => 购买基金
                tmpButton.SetState(2);
                tmpImage.SetVisible(false);
                tmpImage1.SetVisible(true);
            }
            else
            {   // 条件足够 => 领取
            }

            // The lambda reads m_Jijin_Config[index] when clicked, not when the row is built.
            tmpButton.m_pCallBack = () => { onBtnGetAward(m_Jijin_Config[index].m_defineid); };
        }
    }

    // 领取
    void onBtnGetAward(uint defineid)
    {
        // Only sends the request. The reward popup and the m_fundbacklist update happen when
        // message 803 arrives with errorcode 0.
        CS_FundBack cmd = new CS_FundBack();
        cmd.defineid = defineid;
        Network.Send(cmd);
    }

    /// <summary>
    /// On errorcode 0, this shows a diamond popup for the matching entry, appends the id to
    /// m_fundbacklist, and then rebuilds the fund page or refreshes only the red dots. Any other
    /// errorcode changes nothing.
    /// </summary>
    void OnUpdateJijinBackGetRet(GaldevioPacket p)
    {
        Debug.Log("OnUpdateJijinGetRet");

        SC_FundBackRet msg = new SC_FundBackRet(p);
        if (msg != null)
        {
            uint errorcode = msg.errorcode;
            uint tmpdefineid = msg.defineid;

            if (errorcode == 0)
            {
                for (int i = 0; i < m_Jijin_Config.Count; i++)
                {
                    if (m_Jijin_Config[i].m_defineid == tmpdefineid)
                    {
                        // 钻石数量
                        uint tmpDiamondNum = m_Jijin_Config[i].m_backunbind;

                        // 展示 物品/个数
                        uint tmpRewardId = 50002;//钻石物品id
                        uint tmpnumber = 51;//51不绑定钻石
                        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                        info.id = tmpRewardId;
                        info.num = tmpDiamondNum;
                        info.itemtype = (byte)tmpnumber;

                        List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
                        rewardList.Add(info);
                        UIGetRewards.ShowResult(rewardList);
                    }
                    else { }
                }
                // The id is appended locally so the rebuilt page and judgeRed treat the entry as
                // claimed at once.
                RoleInfo.m_fundbacklist.Add(tmpdefineid);

                // When the welfare page is open instead, only the red dots are refreshed.
                if (m_uiPanel_Jijin != null)
                {
                    createJijinList();  // 更新按钮
                }
                else
                {
                    judgeRed();
                }
            }
        }
    }

    // 福利的回包
    void OnUpdateFuliGetRet(GaldevioPacket p)
    {
        Debug.Log("OnUpdateJijinGetRet");

        SC_FundRewardRet msg = new SC_FundRewardRet(p);
        if (msg != null)
        {
            uint errorcode = msg.errorcode;
            uint tmpdefineid = msg.defineid;

            if (errorcode == 0)
            {
                // Collects a popup entry for every config row whose id matches. ShowResult is
                // called even when the list stays empty.
                List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
                for (int i = 0; i < m_Fuli_Config.Count; i++)
                {
                    if (m_Fuli_Config[i].m_defineid == tmpdefineid)
                    {
                        string tmpstring = m_Fuli_Config[i].m_rewarditem;
                        string[] tmpRewardType = tmpstring.Split('-');
                        uint tmpRewardId = System.Convert.ToUInt32(tmpRewardType[1]);
                        uint tmpRewardNum = System.Convert.ToUInt32(tmpRewardType[2]);
                        uint tmpnumber = System.Convert.ToUInt32(tmpRewardType[0]);
                        // 展示
                        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                        info.id = tmpRewardId;
                        info.num = tmpRewardNum;
                        info.itemtype = (byte)tmpnumber;
                        rewardList.Add(info);
                    }
                }
                UIGetRewards.ShowResult(rewardList);
                // Appended locally so createFuliList moves the entry below the unclaimed ones and
                // shows it as claimed.
                RoleInfo.m_fundrewardlist.Add(tmpdefineid);

                if (m_uiPanel_Fuli != null)
                {
                    createFuliList();   // 更新按钮
                }
                else
                {
                    judgeRed();
                }
            }
        }
    }

    // 购买基金的回包
    void OnUpdateJijinBuyRet(GaldevioPacket p)
    {
        Debug.Log("OnUpdateJijinBuyRet");

        SC_FundBuyRet msg = new SC_FundBuyRet(p);
        if (msg != null)
        {
            uint errorcode = msg.errorcode;
            if (errorcode == 0)
            {
                // The flag is set first because both createJijinList's rows and the welfare page's
                // go-to-fund button read it.
                m_buy_or_not = true;

                // 基金购买界面
                if (m_uiPanel_Jijin != null)
                {
                    // Hides the buy button and shows the bought image directly, then redraws the
                    // rows.
                    UIButton tmpButton = (UIButton)m_uiPanel_Jijin.GetObject("button_buy_Jijin", UIObject.UIObjectType.Button);
                    tmpButton.SetVisible(false);

                    UIImage tmpImage = (UIImage)m_uiPanel_Jijin.GetObject("image_Buy_Over", UIObject.UIObjectType.Image);
                    tmpImage.SetVisible(true);

                    UIText tmpText = (UIText)m_uiPanel_Jijin.GetObject("text_Buy", UIObject.UIObjectType.Text);
                    tmpText.SetText(string.Format(StringManager.GetString("SHOP_HAS_BUY"), new object[] { }));

                    // 基金领取界面更新按钮
                    createJijinList();
                }
                else if (m_uiPanel_Fuli != null)
                {
                    // On the welfare page, the whole page is rebuilt so the go-to-fund button is
                    // replaced by the bought image.
                    GotoFuli();
                }
            }
        }
    }

    // 购买基金  /////////////////////////////////////////////////
    void buyJijin()
    {
        // Applies only when the language string is exactly "CN". Example: VIP 1 with 1500 diamonds
        // gets the VIP-limit box. VIP 1 with 500 diamonds skips the first check, because diamonds
        // are under 1000, and gets the diamond box.
        if (RoleInfo.m_language == "CN")
        {
            if (RoleInfo.m_uVipLevel < 2 && RoleInfo.m_uDiamond >= 1000)
            {   // VIP等级不足
                PayManager.ShowChargeBox(StringManager.GetString("KAIFUJIJIN_VIPLEVEL_LIMIT"));
                return;
            }
            else if (RoleInfo.m_uDiamond < 1000)
            {   // 钻石不足
                PayManager.ShowChargeBox(StringManager.GetString("KAIFUJIJIN_DIAMONDS_LIMIT"));
                return;
            }
        }
        else
        {   // 其他语言，提高要求
            // For any other language, the VIP threshold is 3 instead of 2, with the same
            // 1000-diamond requirement and the same check order.
            if (RoleInfo.m_uVipLevel < 3 && RoleInfo.m_uDiamond >= 1000)
            {   // VIP等级不足
                PayManager.ShowChargeBox(StringManager.GetString("KAIFUJIJIN_VIPLEVEL_LIMIT_1"));
                return;
            }
            else if (RoleInfo.m_uDiamond < 1000)
            {   // 钻石不足
                PayManager.ShowChargeBox(StringManager.GetString("KAIFUJIJIN_DIAMONDS_LIMIT"));
                return;
            }
        }

        // Opens a confirmation panel. OK sends the buy request and closes it, while Cancel or the
        // space callback only closes it.
        m_uiPanel_BuyJijin_Tips = UIManager.CreatePanel("ui/uiActivityJijinTips.xml");
        m_uiPanel_BuyJijin_Tips.m_SpaceCallBack = OnClickCloseJijinTips;

        UIButton tmpButton = (UIButton)m_uiPanel_BuyJijin_Tips.GetObject("button_OK", UIObject.UIObjectType.Button);
        tmpButton.m_pCallBack = () => { onBtnBuyOK(); };

        UIButton tmpButton1 = (UIButton)m_uiPanel_BuyJijin_Tips.GetObject("button_Cancel", UIObject.UIObjectType.Button);
        tmpButton1.m_pCallBack = () => { OnClickCloseJijinTips(); };
    }

    // 具体确认购买操作
    void onBtnBuyOK()
    {
        // The panel closes right after sending. The result is handled in OnUpdateJijinBuyRet.
        CS_FundBuy cmd = new CS_FundBuy();
        Network.Send(cmd);

        OnClickCloseJijinTips();
    }

    // 关闭购买基金的提示框
    void OnClickCloseJijinTips()
    {
        // The null check and reset make repeated calls from OK, Cancel and OnDestroy do nothing
        // after the first.
        if (m_uiPanel_BuyJijin_Tips != null)
        {
            m_uiPanel_BuyJijin_Tips.Destroy();
            m_uiPanel_BuyJijin_Tips = null;
        }
    }

    // 探测物品属性
    void showAwardsInfo(Item.Config rewardItem)
    {
        // 显示物品属性
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Destroys the main panel and whichever sub-panel and tip panel are still open.
    /// </summary>
    protected override void OnDestroy() {
        m_uiPanel.Destroy();
        if (m_uiPanel_Jijin != null)
        {
            m_uiPanel_Jijin.Destroy();
            m_uiPanel_Jijin = null;
        }

        if (m_uiPanel_BuyJijin_Tips != null)
        {
            m_uiPanel_BuyJijin_Tips.Destroy();
            m_uiPanel_BuyJijin_Tips = null;
        }

        if (m_uiPanel_Fuli != null)
        {
            m_uiPanel_Fuli.Destroy();
            m_uiPanel_Fuli = null;
        }
    }

    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy. At most one of the two page sub-panels is
    /// non-null at a time.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIPanel m_uiPanel_Jijin = null;
    private UIPanel m_uiPanel_Fuli = null;
    private UIPanel m_uiPanel_BuyJijin_Tips = null;

    /// <summary>
    /// Used only while OnCreate fills the config lists.
    /// </summary>
    private CSVReader m_Jijin_Csv = null;
    private CSVReader m_Fuli_Csv = null;

    // 两个页顶部按钮
    private UIButton m_button_Top_1 = null;
    private UIButton m_button_Top_2 = null;

    // 领取基金界面
    private UIList m_Jijin_List = null;
    // 领取福利界面
    private UIList m_list_Fuli = null;
    

    // 基金领取配置
    private List<JijinConfig> m_Jijin_Config = new List<JijinConfig>();
    /// <summary>
    /// Kept in file order and indexed by defineid minus 1 in createJijinList.
    /// </summary>
    private List<JijinConfig> m_Jijin_Config_Old = new List<JijinConfig>();

    // 福利领取配置
    private List<FuliConfig> m_Fuli_Config = new List<FuliConfig>();

    // 购买基金状态
    bool m_buy_or_not = false;

    //红点状态
    private UIImage m_red_Img = null;
    bool m_red_bool = false;
    /// <summary>
    /// Results of the last judgeRed call. OR-ed together, they drive the MainTop bar and m_red_Img.
    /// </summary>
    bool m_red_jijin_bool = false;
    bool m_red_fuli_bool = false;

    // 两个页的上下箭头
    internal UIObject3D m_ListArrowObj_Day = null;
    /// <summary>
    /// The Shang objects are the up arrows and the Arrow objects the down arrows, as
    /// judgeDayArrowShow and judgeWeekArrowShow treat them.
    /// </summary>
    internal UIObject3D m_ListShangObj_Day = null;

    internal UIObject3D m_ListArrowObj_Week = null;
    internal UIObject3D m_ListShangObj_Week = null;

    /// <summary>
    /// One row of fundback.csv.
    /// </summary>
    internal class JijinConfig
    {
        internal uint m_defineid;
        /// <summary>
        /// Player level needed before this entry can be claimed.
        /// </summary>
        internal uint m_needlevel;
        /// <summary>
        /// Diamond amount shown on the row, summed for the claimed total and used as the popup
        /// amount.
        /// </summary>
        internal uint m_backunbind;
    }

    /// <summary>
    /// One row of fundreward.csv.
    /// </summary>
    internal class FuliConfig
    {
        internal uint m_defineid;
        /// <summary>
        /// Server-wide purchase count that must be reached before this reward unlocks.
        /// </summary>
        internal uint m_neednum;
        /// <summary>
        /// Parsed on '-' into reward type, item id and count.
        /// </summary>
        internal string m_rewarditem;
        /// <summary>
        /// Player level needed for the claim button to send a request.
        /// </summary>
        internal uint m_levellimit;
    }

    //女孩交互
    uint m_nShowWordIndex = 1;
    /// <summary>
    /// Game time after which OnUpdate may switch the girl's animation.
    /// </summary>
    private float m_fActionTime = 0.0f;
    /// <summary>
    /// When true, the next switch plays a random special action. When false, it returns to idle.
    /// </summary>
    private bool m_bNextSpecial = false;
    /// <summary>
    /// Index 0 is the idle action. Indexes 1 to 4 are picked at random for special actions.
    /// </summary>
    private string[] m_strActions = {"daiji_zhanli", "daiji_zhanli_teshu",
                                        "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    private UIObject3D m_objShowGirl = null;
};
