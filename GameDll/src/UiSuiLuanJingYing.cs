/*
 * Shows a list of bosses from SuiLuan.m_SLJYConfig, each linked to a partner config. The player
 * can pick one, see its rewards, buy extra fight attempts and start a fight. OnCreate registers
 * the purchase-result handler, builds the panel, shows the remaining attempts and fills the list.
 * RefreshBossList decides for each boss whether it is locked or selectable, using the
 * SuiLuanManager progress values. BossIconOnClick fills the detail area and records the choice in
 * m_select_idx. The selected id and the list scroll position are static, so they survive reopening
 * until the close button clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

class UiSuiLuanJingYing : IGameUI<UiSuiLuanJingYing>
{
    protected override void OnCreate()
    {
        // The result handler is registered for message 6415 before the panel is created.
        Network.Register(6415, OnUpdateSjzdJingYingCountBuyResult);
        m_uiPanel = UIManager.CreatePanel("ui/suiluanjingying.xml");
        if(m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/suiluanjingying.xml is error");
            return;
        } 
        m_closeBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_closeBtn.m_pCallBack = OnClickClose;
        m_listBoss = (UIList)m_uiPanel.GetObject("boss_list", UIObject.UIObjectType.List);
        m_bossObj = (UIObject3D)m_uiPanel.GetObject("boss", UIObject.UIObjectType.Object3D);
        m_bossName = (UIText)m_uiPanel.GetObject("boss_name", UIObject.UIObjectType.Text);
        m_firstAwardsIcon = (UIIcon)m_uiPanel.GetObject("firstItem", UIObject.UIObjectType.Icon);
        m_firstAwardsNum = (UIText)m_uiPanel.GetObject("first_winawards", UIObject.UIObjectType.Text);
        m_awardsNum = (UIText)m_uiPanel.GetObject("winawardsnum", UIObject.UIObjectType.Text);
        m_awardsIcon = (UIIcon)m_uiPanel.GetObject("item", UIObject.UIObjectType.Icon);
        m_leftFightTimes = (UIText)m_uiPanel.GetObject("leftFightTimes", UIObject.UIObjectType.Text);
        m_buyFightTimes = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);
        m_fightBtn = (UIButton)m_uiPanel.GetObject("challenge_button", UIObject.UIObjectType.Button);
        m_buZhen = (UIButton)m_uiPanel.GetObject("btn_buzhen", UIObject.UIObjectType.Button);
        m_buyFightTimes.m_pCallBack = BuyFightTimes;
        m_buZhen.m_pCallBack = BuZhen;
        m_fightBtn.m_pCallBack = OnClickChallenge;
        setBaseData();
        RefreshBossList();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    private UIPanel m_uiPanel = null;
    private UIButton m_closeBtn = null;
    private UIList m_listBoss = null;
    private UIObject3D m_bossObj = null;
    private UIText m_bossName = null;
    private UIIcon m_firstAwardsIcon = null;
    private UIText m_firstAwardsNum = null;
    private UIText m_awardsNum = null;
    private UIIcon m_awardsIcon = null;
    private UIText m_leftFightTimes = null;
    private UIButton m_buyFightTimes = null;
    private UIButton m_fightBtn = null;
    /// <summary>
    /// The config id of the selected boss; 0 means nothing is chosen yet, which lets
    /// RefreshBossList pick a default.
    /// </summary>
    internal static uint m_select_idx = 0;
    /// <summary>
    /// The list scroll value saved by BuZhen. RefreshBossList restores it when it has no row to
    /// jump to.
    /// </summary>
    internal static float m_partnerListSdiler = 0f;
    private UIButton m_buZhen = null;

    /// <summary>
    /// Clearing both statics makes the next open start with a default selection and an unscrolled
    /// list.
    /// </summary>
    void OnClickClose()
    {
        m_select_idx = 0;
        m_partnerListSdiler = 0;
        Close();
    }

    /// <summary>
    /// Stops locally when no attempts remain. Otherwise it sends the selected boss id as the level.
    /// </summary>
    void OnClickChallenge()
    {
        if (SuiLuanManager.m_jyfightcount <= 0)
        {
            TipsManage.ShowTips(StringManager.GetString("DUP_COUNT_NOTENOUGH"), 2.0f, false);
            return;
        }
        CS_SjzdJingYingFight cs = new CS_SjzdJingYingFight();
        cs.level = m_select_idx;
        Network.Send(cs);
    }

    /// <summary>
    /// Remaining purchases are the VIP cap minus the purchases made so far. Each purchase costs 30
    /// diamonds plus 10 per earlier one: 0 bought costs 30, 2 bought costs 50. Too few diamonds
    /// opens the payment item list instead of the confirmation box.
    /// </summary>
    private void BuyFightTimes()
    {
        uint countMax = 0;
        VipLevel.Config vipConfig = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel);
        if (vipConfig == null) return;
        countMax = vipConfig.m_slbuycount;
        uint times = countMax - SuiLuanManager.m_jybuycount;
        if (times < 1)
        {
            TipsManage.ShowTips(StringManager.GetString("BUY_ITEM_BUZU"), 2.0f, false);
            return;
        }
        int commit_diamond = 30 + SuiLuanManager.m_jybuycount * 10;
        if (RoleInfo.m_uDiamond < commit_diamond) { PayManager.RequestItemList(); return; }
        string msgStr = string.Format(StringManager.GetString("SUILUANJINGYING_1"), commit_diamond.ToString(), times.ToString());
        string[] btn = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(msgStr, btn, CostCallBack);
    }

    /// <summary>
    /// Only button 0, "OK", sends the request. The reply arrives in
    /// OnUpdateSjzdJingYingCountBuyResult.
    /// </summary>
    private void CostCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            CS_SjzdJingYingCountBuy cs = new CS_SjzdJingYingCountBuy();
            Network.Send(cs);
        }
    }

    /// <summary>
    /// The scroll position is saved before the UI is cleared, so reopening the screen returns to
    /// the same place in the list.
    /// </summary>
    void BuZhen()
    {
        m_partnerListSdiler = m_listBoss.m_fSliderValue;
        GameUIManager.Clear(null);
    }

    /// <summary>
    /// Ids are sorted ascending, so rows follow id order and nextPname always holds the previous
    /// row's boss name.
    /// </summary>
    void RefreshBossList()
    {
        ArrayList idarray = new ArrayList(SuiLuan.m_SLJYConfig.Keys);
        idarray.Sort();
        if (idarray.Count <= 0) return;
        bool isLvLock = false;
        string nextPname = "";
        int current_idx = 0;
        int jump_idx = 0;
        foreach (uint bagId in idarray)
        {
            SuiLuan.SuiLuanJingYingConfig config = (SuiLuan.SuiLuanJingYingConfig)(SuiLuan.m_SLJYConfig[bagId]);
            if (config == null) continue;
            // The row is added and counted before the partner check, so a boss without a partner
            // config still takes a row and an index.
            UIObjectCollection pObjC = m_listBoss.AddLine(0, false, true).m_Collection;
            current_idx++;
            UIText levelStr = (UIText)pObjC.GetObject("level", UIObject.UIObjectType.Text);
            if (levelStr != null)
            {
                string strId = string.Format(StringManager.GetString("SUILUANJINGYING_0"), config.m_openlevel);
                levelStr.SetText(strId);
            }
            Partner.Config pConfig = Partner.GetPartnerItem(config.m_partnerId);
            if (pConfig == null) continue;
            UIText bossName = (UIText)pObjC.GetObject("bossName", UIObject.UIObjectType.Text);
            if (bossName != null)
            {
                bossName.SetText(GameCommon.GetQualityColor(pConfig.m_uQuality) + pConfig.m_strName);
            }
            UIIcon bossIcon = (UIIcon)pObjC.GetObject("bossIcon", UIObject.UIObjectType.Icon);
            if (bossIcon != null)
            {
                bossIcon.LoadItem(pConfig);
                bossIcon.m_UserData = pConfig;
            }
            // A boss whose open level is above m_nHighPass is disabled and shows its level
            // requirement in quality-6 color.
            if (SuiLuanManager.m_nHighPass < config.m_openlevel)
            {
                bossIcon.SetEnable(false);
                string strId1 = string.Format(StringManager.GetString("SUILUANJINGYING_0"), config.m_openlevel);
                levelStr.SetText(GameCommon.GetQualityColor(6) + strId1);
            }
            else
            {
                // The first boss above m_jytotallevel becomes the current challenge. Each later
                // one is disabled and shows a message built from the previous boss's name.
                if (SuiLuanManager.m_jytotallevel < config.m_id)
                {
                    if (isLvLock)
                    {
                        bossIcon.SetEnable(false);
                        string strId2 = string.Format(StringManager.GetString("SUILUANJINGYING_2"), nextPname);
                        levelStr.SetText(GameCommon.GetQualityColor(6) + strId2);
                    }
                    else
                    {
                        isLvLock = true;
                        levelStr.SetText("");
                        // config and pConfig are declared inside the loop body, so each callback
                        // keeps its own boss.
                        bossIcon.m_pCallBack = delegate()
                        {
                            BossIconOnClick(config, pConfig);
                        };
                        // With no saved choice, the current challenge becomes the default
                        // selection and the row to scroll to. Passing true forces the details to
                        // load.
                        if (m_select_idx == 0)
                        {
                            jump_idx = current_idx;
                            BossIconOnClick(config, pConfig, true);
                        }
                        else if (m_select_idx == bagId)
                        {
                            BossIconOnClick(config, pConfig, true);
                        }
                    }
                }
                else
                {
                    levelStr.SetText("");
                    bossIcon.m_pCallBack = delegate()
                    {
                        BossIconOnClick(config, pConfig);
                    };
                    if (m_select_idx != 0)
                    {
                        if (m_select_idx == bagId)
                        {
                            BossIconOnClick(config, pConfig, true);
                        }

                    }
                    else if (m_select_idx == 0)
                    {
                        // A boss that is already cleared becomes the default only when its id
                        // equals both m_jytotallevel and m_nHighPass.
                        if (SuiLuanManager.m_jytotallevel == config.m_id && SuiLuanManager.m_nHighPass == SuiLuanManager.m_jytotallevel)
                        {
                            jump_idx = current_idx;
                            BossIconOnClick(config, pConfig, false);
                        }
                    }
                }
            }
            nextPname = pConfig.m_strName;
        }
        m_listBoss.AdjustSize();
        if (jump_idx > 0)
        {
            // The row height is the total element size divided by the row count. The scroll target
            // puts the bottom of row jump_idx at the bottom of the view: rows 100 high, jump_idx 5
            // and a view of 300 give 500 - 300 = 200. A negative target means the row is already
            // visible, and the saved scroll is not restored.
            int len = (int)m_listBoss.m_fListSize;
            int cpos = (int)m_listBoss.m_Scroll.m_fSlider;
            int hight = (int)((m_listBoss.m_fElementSize / m_listBoss.m_ListElement.Count));
            if (hight * jump_idx - len < 0) return;
            m_listBoss.m_Scroll.SetSlider(hight * jump_idx - len, 0);
            return;
        }
        m_listBoss.m_Scroll.SetSlider(m_partnerListSdiler, 0);
    }

    /// <summary>
    /// A repeat click on the selected boss is ignored unless isFirstClick forces a refresh. Reward
    /// strings split on '-': "3-1001-5" gives reward type 3, id 1001 and count 5, and the count
    /// shows as "X5".
    /// </summary>
    void BossIconOnClick(SuiLuan.SuiLuanJingYingConfig config, Partner.Config pConfig, bool isFirstClick = false)
    {
        if (config == null || pConfig == null) return;
        if (m_select_idx == config.m_id && !isFirstClick) return;
        m_select_idx = config.m_id;
        m_bossObj.Load(pConfig.m_uModelID);
        m_bossName.SetText(GameCommon.GetQualityColor(pConfig.m_uQuality) + pConfig.m_strName);

        string[] strSub = config.m_firstreward.Split('-');
        m_firstAwardsNum.SetText("X" + strSub[2]);

        strSub = config.m_passreward.Split('-');
        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)System.Convert.ToInt32(strSub[0]), System.Convert.ToUInt32(strSub[1]));
        if (rewardItem != null)
        {
            m_awardsIcon.LoadItem(rewardItem);
            // strSub is not reassigned after this point, so the callback reads the pass-reward
            // count.
            m_awardsIcon.m_pCallBack = delegate()
            {
                AwardsIconOnClick(rewardItem, System.Convert.ToInt32(strSub[2]));
            };
            m_awardsNum.SetText("X" + strSub[2]);
        }
    }

    void AwardsIconOnClick(Item.Config rewardItem, int count)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, count);
    }

    /// <summary>
    /// Called from OnCreate and after each successful purchase.
    /// </summary>
    internal void setBaseData()
    {
        m_leftFightTimes.SetText(SuiLuanManager.m_jyfightcount.ToString());
    }

    /// <summary>
    /// On err 0, the server's purchase count replaces the local one and the local fight count goes
    /// up by one. Any other error shows a tip.
    /// </summary>
    private void OnUpdateSjzdJingYingCountBuyResult(GaldevioPacket p)
    {
        SC_SjzdJingYingCountBuyResult result = new SC_SjzdJingYingCountBuyResult(p);
        if (result != null && result.err == 0)
        {
            SuiLuanManager.m_jybuycount = result.buycount;
            SuiLuanManager.m_jyfightcount++;
            setBaseData();
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("SUILUANJINGYING_3"), 2.0f, false);
        }
    }
}
