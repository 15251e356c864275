/*
 * Shows one boss monster's details and lets the player attack it or buy tokens. OnCreate looks up
 * the widgets. setBossInfo stores an AnimalsMonsterInfo and calls showBossInfo, which fills the
 * texts, the HP bar, the 3D model and up to six formation partners. It also computes how many
 * seconds the boss has left, and OnUpdate counts that number down once per second, disabling both
 * attack buttons at zero. The two attack buttons compare RoleInfo.m_uZTLing with the cost of the
 * attack. They either open the buy-item panel or forward the attack to the UIAnimalsInComing
 * instance. showBossInfo reads m_bossInfo without a null check, so it only runs after setBossInfo
 * has stored a boss.
 */
using System;
using UnityEngine;

class UIAnimalsBossInfo : IGameUI<UIAnimalsBossInfo>
{
    UIPanel m_uiPanel = null;

    UIButton m_closeUi = null;

    UIText m_tips1    = null;
    UIText m_tips2 = null;
    UIText m_bossName = null;
    UIText m_bossLevel = null;
    UIText m_bossLeaveTips = null;
    UIText m_bossLeaveTime = null;
    UIText m_hpText = null;
    UIProgress m_hpProgress = null;
    UIButton m_buZen = null;
    UIText m_zhengTaoLingTips = null;
    UIText m_zhengTaoLingCount = null;
    UIButton m_addZhengTaoLing = null;
    UIText m_time1 = null;
    UIText m_time2= null;
    UIText m_time1Tips = null;
    UIText m_time2Tips= null;
    UIButton m_fire1    = null;
    UIButton m_fire2 = null;
    UIText m_fire1Text = null;
    UIText m_fire2Text = null;
    UIText m_castTips_0 = null;
    UIText m_castTips_1 = null;
    UIText m_castNum_0 = null;
    UIText m_castNum_1 = null;
    UIObject3D m_monster = null;
    UIText m_faXianZhe = null;
    AnimalsMonsterInfo m_bossInfo = null;
    /// <summary>
    /// Remaining seconds shown in the leave-time text. checkLeaveTime lowers it by one for each
    /// whole second that builds up, and a value of 0 stops the countdown.
    /// </summary>
    int m_left_time = 0;
    /// <summary>
    /// Fractional seconds carried between frames until a full second has built up. showBossInfo
    /// resets it to 0.
    /// </summary>
    float m_addTime = 0;
    /// <summary>
    /// Six slots, filled from index 0 upward by showBossInfo with the partners found in the six
    /// formation positions. Slots that are not filled keep the hidden state set in OnCreate.
    /// </summary>
    UIIcon[] m_partnerIcon = new UIIcon[6];
    UIText[] m_partnerTP = new UIText[6];
    UIImage[] m_partnerBack = new UIImage[6];


    /// <summary>
    /// Boss lifetime in seconds, indexed by AnimalsBossInfo.m_color, so a colour must be in 0..6.
    /// Entries of 0 make the boss expire at once. For example, colour 4 gives 7200 seconds.
    /// </summary>
    internal static int[] m_bossLeaveTimeCount = new int[] { 0, 0, 1800, 3600, 7200, 0, 0 };

    /// <summary>
    /// 创建总界面
    /// </summary>

    protected override void OnCreate()
    {
        // If the panel cannot be created, OnCreate returns and every widget field stays null.
        m_uiPanel = UIManager.CreatePanel("ui/uianimalsBossInfo.xml");
        if (null == m_uiPanel)
        {
            Debug.Log("ui/uianimalsBossInfo.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);


        m_tips1 = (UIText)m_uiPanel.GetObject("titleTips1", UIObject.UIObjectType.Text);
        m_tips2 = (UIText)m_uiPanel.GetObject("titleTips2", UIObject.UIObjectType.Text);
        m_bossName = (UIText)m_uiPanel.GetObject("bossName", UIObject.UIObjectType.Text);
        m_bossLevel = (UIText)m_uiPanel.GetObject("bossLevel", UIObject.UIObjectType.Text);
        m_bossLeaveTips = (UIText)m_uiPanel.GetObject("leaveTips", UIObject.UIObjectType.Text);
        m_bossLeaveTime = (UIText)m_uiPanel.GetObject("leaveTime", UIObject.UIObjectType.Text);
        m_hpText = (UIText)m_uiPanel.GetObject("hpprogressNum", UIObject.UIObjectType.Text);
        m_hpProgress = (UIProgress)m_uiPanel.GetObject("hpprogress", UIObject.UIObjectType.Progress);
        m_buZen = (UIButton)m_uiPanel.GetObject("buzhen", UIObject.UIObjectType.Button);
        m_zhengTaoLingTips = (UIText)m_uiPanel.GetObject("zhengtaolingtips", UIObject.UIObjectType.Text);
        m_zhengTaoLingCount = (UIText)m_uiPanel.GetObject("zhengtaolingtipsNum", UIObject.UIObjectType.Text);
        m_addZhengTaoLing = (UIButton)m_uiPanel.GetObject("addzhengtaoling", UIObject.UIObjectType.Button);
        m_time1 = (UIText)m_uiPanel.GetObject("time1", UIObject.UIObjectType.Text);
        m_time2 = (UIText)m_uiPanel.GetObject("time2", UIObject.UIObjectType.Text);
        m_time1Tips = (UIText)m_uiPanel.GetObject("time1tips", UIObject.UIObjectType.Text);
        m_time2Tips = (UIText)m_uiPanel.GetObject("time2tips", UIObject.UIObjectType.Text);
        m_fire1 = (UIButton)m_uiPanel.GetObject("gongjie1", UIObject.UIObjectType.Button);
        m_fire2 = (UIButton)m_uiPanel.GetObject("gongjie2", UIObject.UIObjectType.Button);
        m_fire1Text = (UIText)m_uiPanel.GetObject("gongjie1text", UIObject.UIObjectType.Text);
        m_fire2Text = (UIText)m_uiPanel.GetObject("gongjie2text", UIObject.UIObjectType.Text);
        m_castTips_0 = (UIText)m_uiPanel.GetObject("cast_0", UIObject.UIObjectType.Text);
        m_castTips_1 = (UIText)m_uiPanel.GetObject("cast_1", UIObject.UIObjectType.Text);
        m_castNum_0 = (UIText)m_uiPanel.GetObject("castnum_0", UIObject.UIObjectType.Text);
        m_castNum_1 = (UIText)m_uiPanel.GetObject("castnum_1", UIObject.UIObjectType.Text);
        m_monster = (UIObject3D)m_uiPanel.GetObject("hallo", UIObject.UIObjectType.Object3D);
        m_faXianZhe = (UIText)m_uiPanel.GetObject("faxianzhe", UIObject.UIObjectType.Text);
        // If any of these widgets is missing, no callbacks, texts or partner slots are set up.
        if (null == m_closeUi || null == m_castTips_0 || null == m_castTips_1 || null == m_castNum_0 || null == m_castNum_1 ||
            null == m_tips1 || null == m_tips2 || null == m_bossName || null == m_bossLevel || null == m_bossLeaveTips ||
            null == m_bossLeaveTime || null == m_hpText || null == m_hpProgress || null == m_buZen || null == m_zhengTaoLingTips ||
            null == m_zhengTaoLingCount || null == m_addZhengTaoLing || null == m_time1 || null == m_time2 ||
            null == m_time1Tips || null == m_time2Tips || null == m_fire1 || null == m_fire2 || null == m_fire1Text ||
            null == m_fire2Text || null == m_monster)
        {
            Debug.Log("ui/uianimalsBossInfo.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_addZhengTaoLing.m_pCallBack = OnZhengTaoLingClick;
        m_fire1.m_pCallBack = onPuTongClick;
        m_fire2.m_pCallBack = onQuanLiYiJiClick;
        m_buZen.m_pCallBack = buzen;

        m_tips1.SetText(StringManager.GetString("ANIMALSINCOMMING_32"));
        m_tips2.SetText(StringManager.GetString("ANIMALSINCOMMING_33"));
        m_bossLeaveTips.SetText(StringManager.GetString("ANIMALSINCOMMING_34"));
        m_zhengTaoLingTips.SetText(StringManager.GetString("ANIMALSINCOMMING_36"));
        m_fire1Text.SetText(StringManager.GetString("ANIMALSINCOMMING_41"));
        m_fire2Text.SetText(StringManager.GetString("ANIMALSINCOMMING_42"));

        m_castTips_0.SetText(StringManager.GetString("XIAOHAO") + ":");
        m_castTips_1.SetText(StringManager.GetString("XIAOHAO") + ":");
        // The first attack always costs one token. The second attack's cost label depends on the
        // hour, so showBossInfo sets it on each refresh.
        m_castNum_0.SetText("X1");

        for (int i = 0; i < 6; i++)
        {
            m_partnerIcon[i] = (UIIcon)m_uiPanel.GetObject("touxiangicon" + i, UIObject.UIObjectType.Icon);
            m_partnerTP[i] = (UIText)m_uiPanel.GetObject("zhanlijiacheng" + i, UIObject.UIObjectType.Text);
            m_partnerBack[i] = (UIImage)m_uiPanel.GetObject("txbgimg" + i, UIObject.UIObjectType.Image);
            m_partnerIcon[i].SetVisible(false);
            m_partnerTP[i].SetVisible(false);
            m_partnerBack[i].SetVisible(false);
        }



    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        // Runs every frame while the panel exists, which drives the lifetime countdown.
        checkLeaveTime();
    }
    void OnClickClose()
    {
        // The null check shows Instance(false) can return null. The other panel only drops its
        // boss info when it exists, and this panel closes in either case.
        if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            IGameUI<UIAnimalsInComing>.Instance(false).setPKBossInfoNull();
        }
        IGameUI<UIAnimalsBossInfo>.Close(false);
    }
    void checkLeaveTime()
    {
        // Each frame adds its time to m_addTime. Once at least one second has built up, one second
        // is removed and the rest is kept. For example, 0.7 s plus 0.6 s gives 1.3 s, leaving 0.3
        // s and taking one second off the countdown. At most one second is taken per frame.
        if(m_left_time>0){
            m_addTime += GameRoot.m_fTimeSinceLastFrame;
            if(m_addTime<1.0f){
                return;
            }
            m_addTime -= 1.0f;
            m_left_time--;
            string timerStr = GameCommon.GetTimeStringByNum(m_left_time);
            m_bossLeaveTime.SetText(timerStr);
            // At zero both attack buttons get state 2, the same state showBossInfo sets for a boss
            // that has already expired.
            if(m_left_time==0){
                m_fire1.SetState(2);
                m_fire2.SetState(2);
            }
        }
    }
	void OnZhengTaoLingClick()
	{
        // Opens the buy panel for tokens. It then sets the buy panel's static back callback, which
        // refreshes this panel's token count through useZhengZhanLing.
        IGameUI<UIBuyItem>.Instance(true).showPanelInfo(EItemBuyType.EItemBuyType_AVOIDWAR_ZTL);
        UIBuyItem.m_BackToLastUI = () =>
        {
            IGameUI<UIAnimalsBossInfo>.Instance(false).useZhengZhanLing();
        };
	}
    void onPuTongClick()
    {
        // The normal attack needs at least one token. With none, the buy panel opens instead of
        // attacking.
        if (RoleInfo.m_uZTLing < 1)
        {
            OnZhengTaoLingClick();
        }
        else
        {
            IGameUI<UIAnimalsInComing>.Instance(false).puTongPKBoss();
        }
    }
    void onQuanLiYiJiClick()
    {
        // If guide step "yishou03" is the current one, it is completed and guide list 0 starts.
        // The attack check below still runs afterwards.
        if (GuideManager.IsCurrentGuide("yishou03"))//新手引导，不能做怪兽引导
        {
            GuideManager.CompleteGuide(49);
            GuideManager.StartGuideList(0);
        }
        uint zt = 1;
        DateTime dtn = RoleInfo.getServerDateTimeNow();//加载服务器时间
        // Takes the hour from server time by formatting "H:m:s" and keeping the text before the
        // first colon. "H" is an unpadded hour from 0 to 23, so 13:05:09 gives "13:5:9" and the
        // hour 13.
        string timeText = dtn.ToString("H:m:s");
        string[] timeParts = timeText.Split(new char[] { ':' });
        int time = Convert.ToInt32(timeParts[0]);
        // In hours 12–13, 18–21 and 0–1 the full attack costs one token, at other hours two.
        // showBossInfo uses the same windows to show X1 or X2, so both places must change
        // together.
        if ( (12 <= time && time < 14 ) || ( 18 <= time && time < 22 ) || ( 0 <= time && time < 2 ) )
        {
            zt = 1;
        }
        else
        {
            zt = 2;
        }
        // If the role has fewer tokens than the cost for this hour, the buy panel opens instead of
        // attacking.
        if (RoleInfo.m_uZTLing < zt)
        {
            OnZhengTaoLingClick();
        }
        else
        {
            IGameUI<UIAnimalsInComing>.Instance(false).quanLiYiJiPKBoss();
        }
    }

    void useZhengZhanLing()
    {
        // Set as the buy panel's back callback in OnZhengTaoLingClick.
        m_zhengTaoLingCount.SetText(RoleInfo.m_uZTLing.ToString()+ "/10");//最大杀伐令10个
    }

    void showBossInfo()
    {
        // The cost window, name, model and remaining time update only when UIAnimalsInComing
        // exists. Level, HP, token count and partners below update either way, and the leave-time
        // text then shows whatever m_left_time already held.
        if (IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            #region 显示时间双倍时间，根据系统时间显示
            DateTime dtn = RoleInfo.getServerDateTimeNow();//加载服务器时间
            string timeText = dtn.ToString("H:m:s");
            string[] timeParts = timeText.Split(new char[] { ':' });
            int time = Convert.ToInt32(timeParts[0]);
            if ( (12 <= time && time < 14) || (18 <= time && time < 22) || (0 <= time && time < 2))
            {
                m_castNum_1.SetText("X1");
                // During the one-token hours both window texts get a colour prefix. At other hours
                // they use their default colour.
                m_time1Tips.SetText("#cffe53a" + StringManager.GetString("ANIMALSINCOMMING_38"));
                m_time1.SetText("#cffe53a" + StringManager.GetString("ANIMALSINCOMMING_37"));
            }
            else
            {
                m_castNum_1.SetText("X2");
                m_time1Tips.SetText(StringManager.GetString("ANIMALSINCOMMING_38"));
                m_time1.SetText(StringManager.GetString("ANIMALSINCOMMING_37"));
            }
            #endregion

            #region 显示怪兽配图，根据升级的怪兽标记确定
            // The boss config is looked up by m_upid. If it is missing, the name falls back to
            // "BOSS", no model loads, the finder text is not set, and the remaining time becomes 0
            // without the buttons being disabled.
            AnimalsBossInfo animals = UIAnimalsBattleManager.getBossInfo(m_bossInfo.m_upid);
            if (animals != null)
            {
                m_bossName.SetText(GameCommon.GetQualityColor(animals.m_color) + animals.m_name);
                m_faXianZhe.SetText(StringManager.GetString("ANIMALSINCOMMING_31") + m_bossInfo.m_ownername);
            }
            else
            {
                m_bossName.SetText("BOSS");
            }
            // The model comes from the partner config named by the boss config's m_modelId. If
            // either config is missing, the previously loaded model stays.
            Partner.Config partner = animals != null ? Partner.GetPartnerItem(animals.m_modelId) : null;
            if (partner != null)
            {
                m_monster.Load(partner.m_uModelID, true);
            }
            #endregion

            // Seconds since the boss was created, clamped to at least 0, then taken away from the
            // lifetime for its colour. Example: colour 3, lifetime 3600, created 600 s ago, leaves
            // 3000. A result at or below 0 is shown as 0 and the attack buttons are disabled.
            m_left_time = (int)RoleInfo.getServerTimeNow() - (int)m_bossInfo.m_cretime;
            if (m_left_time < 0)
            {
                m_left_time = 0;
            }

            m_left_time = animals != null ? m_bossLeaveTimeCount[(int)animals.m_color] - m_left_time : 0;
            if (animals != null && m_left_time <= 0)
            {
                m_left_time = 0;
                m_fire1.SetState(2);
                m_fire2.SetState(2);
            }
        }
        m_bossLevel.SetText(string.Format(StringManager.GetString("LEVEL_JI"), m_bossInfo.m_monsterlevel));
        string timeString = GameCommon.GetTimeStringByNum(m_left_time);
        m_bossLeaveTime.SetText(timeString);
        m_hpText.SetText(m_bossInfo.m_curhp.ToString() + "/" + m_bossInfo.m_maxhp.ToString());
        // HP fraction for the progress bar. Results below 0.000001 are shown as exactly 0.
        float progress = (float)m_bossInfo.m_curhp / m_bossInfo.m_maxhp;
        if (progress < 0.000001f)
        {
            progress = 0f;
        }
        m_hpProgress.SetValue(progress);
        m_zhengTaoLingCount.SetText(RoleInfo.m_uZTLing.ToString()+"/10");//最大杀伐令10个
        // Restarts the countdown from a whole second after each refresh.
        m_addTime = 0;

        int partnerIndex = 0;
        // Checks the six formation positions in order and skips a position with no data, an empty
        // partner key or an unknown partner. partnerIndex only grows for partners that are shown,
        // so they fill the first slots without gaps.
        for (int i = 0; i < 6; ++i)
        {
            FormationManager.PlayerFormationData FormationData = FormationManager.GetFormationPosData(i);
            if (null == FormationData)
            {
                continue;
            }
            string strData = FormationData.GetPosData(FormationManager.FormationPosType.partner);
            if (strData != "")
            {
                RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(strData);
                if (item == null)
                {
                    continue;
                }

                m_partnerBack[partnerIndex].SetVisible(true);
                m_partnerTP[partnerIndex].SetVisible(true);
                m_partnerIcon[partnerIndex].SetVisible(true);
                m_partnerIcon[partnerIndex].LoadItem(item.m_Config);
                long tp = item.tplevel;
                // A tplevel of 0 or below is shown as 1, so a partner with level 0 shows the ATK
                // text followed by "x1".
                if (tp <= 0)
                {
                    tp = 1;
                }
                string str = tp.ToString();
                m_partnerTP[partnerIndex].SetText(StringManager.GetString("ATK") + "x" + str);
                partnerIndex++;
            }
        }
    }
    internal void setBossInfo(AnimalsMonsterInfo bossInfo)
    {
        // A null argument is ignored, and the boss already shown stays on screen.
        if (bossInfo == null)
        {
            return;
        }
        m_bossInfo = bossInfo;
        showBossInfo();
        // Starts guide list 49 if it exists. onQuanLiYiJiClick completes step 49 when the full
        // attack is clicked during that guide.
        if (GuideManager.GuideExist(49))
        {
            GuideManager.StartGuideList(49);
        }
    }

    void buzen()
    {
        // Clears the UI and opens the formation panel. When that panel closes, its callback
        // reopens UIAnimalsInComing and, if UIAnimalsBattleManager still holds a boss, reopens
        // this panel with it.
        GameUIManager.Clear(null);
        IGameUI<UIBuZhen>.Instance().m_pCloseCallback = () =>
        {
            IGameUI<UIAnimalsInComing>.Instance();
            if (UIAnimalsBattleManager.m_showPKBossInfo != null)
            {
                IGameUI<UIAnimalsBossInfo>.Instance().setBossInfo(UIAnimalsBattleManager.m_showPKBossInfo);
            }
        };

    }
}
