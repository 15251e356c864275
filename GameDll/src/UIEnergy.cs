/*
 * Drives a two-mode panel built around fragment sets. Each compose target (a fabao ID) owns a list
 * of fragment commodities, and their owned counts are compared with the counts each fragment
 * requires; a second smelting panel turns a quality-5 fabao into one of four fixed fragment
 * options. Configuration is grouped first, inventory counts are then merged into m_myselfEnergy,
 * and the left list is built from those keys in descending order; m_select_position indexes into
 * that same descending order in every handler. Server replies to compose and smelting requests set
 * timers and flags, which OnUpdate advances frame by frame through a shrink animation, a center
 * effect, a detail window and a full data reload. m_type chooses between the fragment view and the
 * smelting panel, and showPanelInfo rebuilds whichever one is current.
 */
using System.Collections.Generic;
using UnityEngine;

class UIEnergy : IGameUI<UIEnergy>
{
    /// <summary>
    /// Registers two packet handlers and two events before the panel exists, then fetches every
    /// control. If the panel or any checked control is missing, it logs and returns, leaving
    /// callbacks unbound and no data loaded.
    /// </summary>
    protected override void OnCreate()
    {
        // Compose replies go to OnUpdateSPComposeResult and smelting replies go to
        // OnUpdateSPRongLianResult.
        Network.Register(6150, OnUpdateSPComposeResult);
        Network.Register(5385, OnUpdateSPRongLianResult);

        // EnergyChange goes to OnRefreshJingLi. RefreshCommodity goes to OnUpdateFaBaoSp, which
        // reloads counts unless a compose is pending.
        RegEvent(EventManager.EventType.EnergyChange, OnRefreshJingLi);
        RegEvent(EventManager.EventType.RefreshCommodity, OnUpdateFaBaoSp);

        m_uiPanel = UIManager.CreatePanel("ui/uienergy.xml");

        if (m_uiPanel == null)
        {
            Debug.Log("ui/uienergy.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_selfDebris = (UIList)m_uiPanel.GetObject("mySelfSP", UIObject.UIObjectType.List);
        m_mySp = (UIList)m_uiPanel.GetObject("mySP", UIObject.UIObjectType.List);
        m_mySp.m_bRollEnable = false;

        m_buyItem = (UIButton)m_uiPanel.GetObject("btn_shop", UIObject.UIObjectType.Button);
        m_buyRed = (UIImage)m_uiPanel.GetObject("btn_shop_red", UIObject.UIObjectType.Image);

        m_AvoidWar = (UIButton)m_uiPanel.GetObject("mianzhan", UIObject.UIObjectType.Button);
        m_avoidWarTime = (UIText)m_uiPanel.GetObject("mianzhan_time", UIObject.UIObjectType.Text);
        m_avoidWarBackImage = (UIImage)m_uiPanel.GetObject("mianzhanbackImage", UIObject.UIObjectType.Image);
        m_smelting = (UIButton)m_uiPanel.GetObject("btnSmelting", UIObject.UIObjectType.Button);
        m_oneKeyRob = (UIButton)m_uiPanel.GetObject("btnKeyGet", UIObject.UIObjectType.Button);
        m_oneKeyRobLabel = (UIText)m_uiPanel.GetObject("txtKeyGet", UIObject.UIObjectType.Text);
        m_synthetic = (UIButton)m_uiPanel.GetObject("btnSynthetic", UIObject.UIObjectType.Button);
        m_sysLabel = (UIText)m_uiPanel.GetObject("txtSynthetic", UIObject.UIObjectType.Text);
        m_synthetic1 = (UIButton)m_uiPanel.GetObject("btnSynthetic1", UIObject.UIObjectType.Button);
        m_sysLabel1 = (UIText)m_uiPanel.GetObject("txtSynthetic1", UIObject.UIObjectType.Text);
        m_syntheticEffectTips = (UIObject3D)m_uiPanel.GetObject("smeltingTips", UIObject.UIObjectType.Object3D);
        m_syntheticEffectTips1 = (UIObject3D)m_uiPanel.GetObject("smeltingTips1", UIObject.UIObjectType.Object3D);
        m_up = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
        m_down = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
        m_energy_name = (UIText)m_uiPanel.GetObject("text_miaoshu_6", UIObject.UIObjectType.Text);
        m_energy_shuxing = (UIText)m_uiPanel.GetObject("text_leixing_6", UIObject.UIObjectType.Text);
        m_fangGongImagt = (UIImage)m_uiPanel.GetObject("shuxing", UIObject.UIObjectType.Image);

        //精力刷新星石
        string name = "energyAwards";
        m_energyAwards = (UIButton)m_uiPanel.GetObject(name, UIObject.UIObjectType.Button);
        //精力星石红点
        m_energyAwardsReddot = (UIImage)m_uiPanel.GetObject("energyAwardsreddot", UIObject.UIObjectType.Image);

        if (m_closeUi == null ||
            m_energy_name == null ||
            m_energy_shuxing == null ||
            m_selfDebris == null ||
            m_AvoidWar == null ||
            m_avoidWarTime == null ||
            m_smelting == null ||
            m_oneKeyRob == null ||
            m_oneKeyRobLabel == null ||
            m_sysLabel == null ||
            m_up == null ||
            m_down == null ||
            m_synthetic == null ||
            m_avoidWarBackImage == null ||
            m_fangGongImagt == null ||
            m_sysLabel1 == null ||
            m_synthetic1 == null ||
            m_energyAwards == null ||
            m_energyAwardsReddot == null
            )
        {
            Debug.Log("ui/uienergy.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;

        m_AvoidWar.m_pCallBack = avoidWar;
        m_smelting.m_pCallBack = onSmeltingClick;
        m_oneKeyRob.m_pCallBack = onOneKeyRobClick;
        m_up.m_pCallBack = upOnClick;
        m_down.m_pCallBack = downOnClick;
        m_synthetic.m_pCallBack = onSyntheticClick;
        m_synthetic1.m_pCallBack = onSyntheticClick;
        m_avoidWarBackImage.m_pCallBack = avoidWar;
        m_energyAwards.m_pCallBack = EnergyAwards;
        m_buyItem.m_pCallBack = OnBuyClick;
        // Buttons whose visibility depends on guide and open-level state start hidden;
        // showPanelInfo later decides which variant of the one-key and compose buttons appears.
        m_smelting.SetVisible(false);
        m_synthetic.SetVisible(false);
        m_synthetic1.SetVisible(false);
        m_oneKeyRob.SetVisible(false);
        m_oneKeyRobLabel.SetVisible(false);
        m_sysLabel.SetVisible(false);
        m_sysLabel1.SetVisible(false);
        // Both tip effects are loaded once here and are afterwards only toggled visible by
        // judgeCanSynthetic.
        m_syntheticEffectTips.LoadUIEffect(83);
        m_syntheticEffectTips1.LoadUIEffect(83);
        m_syntheticEffectTips.SetVisible(false);
        m_syntheticEffectTips1.SetVisible(false);
        m_energyAwardsReddot.SetVisible(false);
        m_oneKeyRobLabel.SetText(StringManager.GetString("ONE_KEY"));
        m_sysLabel.SetText(StringManager.GetString("ITEMUSETYPE2"));
        m_sysLabel1.SetText(StringManager.GetString("ITEMUSETYPE2"));
        // Starts in fragment view with no pending scroll restore.
        m_type = UIEnergyType.UIEnergyType_sp;
        m_isBackCome = 0;

        m_backMain = (UIButton)m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax, null);

        // The call order matters. The quality-to-slot layout and the grouped fragment
        // configuration must exist before getMySpDataFormSever seeds entries from them, and
        // getBackGameObject builds the list from all of that data.
        addMustNeedHidePos();
        getDataFormConfiguration();
        getBestSpDataFormConfiguration();
        getOrangeEnergyItem();
        getMySpDataFormSever();
        refreshAvoidWarTime();
        getBackGameObject();
        showTopMoney(true);
        //星石功能未开启
        if (!ModuleManager.GetModuleState(EModule.RobEnergyAchievement))
        {
            m_energyAwards.SetVisible(false);
        }
    }

    /// <summary>
    /// The smelting panel is a separate panel, so it is destroyed separately when it is open.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        if (m_uiPanel_smelting != null)
        {
            m_uiPanel_smelting.Destroy();
        }
    }

    /// <summary>
    /// Per-frame driver for all deferred work: the smelting-success delay, the avoid-war countdown,
    /// scroll snapping, deferred scroll restores and the compose animation chain, whose stages hand
    /// off through the timers below. A stage that ends this frame sets the next stage's timer or
    /// flag; checks placed later in this method pick it up in the same frame, and earlier ones pick
    /// it up on the next frame.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_isNeedRefresh)
        {
            m_isNeedRefresh = false;
        }

        // After a successful smelting reply sets 1.5 s, the refresh waits for this to run out.
        // Clamping to 0 makes the refresh fire once.
        if (m_closeRongLianLeftTime > 0)
        {
            m_closeRongLianLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_closeRongLianLeftTime <= 0)
            {
                m_closeRongLianLeftTime = 0;
                m_smeltingRefresh = true;
            }
        }

        checkAvoidWarLeftTime();
        checkListActive();

        if (m_isReturnBack)
        {
            m_isReturnBack = false;
            comBackSet();
        }

        if (m_isRefreshBuSynthetic)
        {
            m_isRefreshBuSynthetic = false;
            refreshBySynthetic();
        }

        if (m_smeltingRefresh)
        {
            m_smeltingRefresh = false;
            refreshBysmeltingSuccess();
        }

        if (m_leftRefreshBuSynthetic_time > 0)
        {
            playRefreshBuSyntheticAnim();
        }

        if (m_palyFirstAnimationTime > 0)
        {
            playBuSyntheticAnimFirst();
        }

        if (m_centerPalyFirstAnimationTime > 0)
        {
            centerPlayBuSyntheticAnimFirst();
        }
    }
    /// <summary>
    /// Second animation stage, 0.6 s, started by playBuSyntheticAnimFirst. When it runs out, the
    /// center slot effect (index 6) is destroyed and the composed fabao's detail is shown.
    /// </summary>
    private void centerPlayBuSyntheticAnimFirst()
    {
        m_centerPalyFirstAnimationTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_centerPalyFirstAnimationTime <= 0)
        {
            m_centerPalyFirstAnimationTime = 0;
            m_energyEeffect[6].Destroy();
            showBuSyntheticFabaoInfo();
        }
    }
    /// <summary>
    /// Starts the 0.3 s final stage (playRefreshBuSyntheticAnim, then refreshBySynthetic) and opens
    /// the detail window for the ID from the compose reply, passing the same 0.3 value. The window
    /// opens only when both the config and the player's item with the replied uuid are found, but
    /// the timer starts either way.
    /// </summary>
    private void showBuSyntheticFabaoInfo()
    {
        m_leftRefreshBuSynthetic_time = 0.3f;
        ItemFabao.Config data = ItemFabao.GetFabao(m_equipSyntheticId);
        if (data != null)
        {
            RoleItem.FabaoItem playerFaBao = RoleItem.GetPlayerFaBao(m_equipSyntheticUUid);
            if (playerFaBao != null)
            {
                IGameUI<ItemFabaoConfigDetailMain>.Instance().SetFabao(data, m_leftRefreshBuSynthetic_time);
            }
        }
    }
    /// <summary>
    /// First stage, 0.5 s, started by OnUpdateSPComposeResult. It shrinks every slot's icon, grey
    /// image and back image toward its own center while fading the count and name texts, using
    /// rects snapshotted in OnSelfSPClickIcon.
    /// </summary>
    private void playBuSyntheticAnimFirst()
    {
        m_palyFirstAnimationTime -= GameRoot.m_fTimeSinceLastFrame;

        // At the end the per-slot effects are destroyed and the center stage starts with a newly
        // loaded effect. The code below still runs once more with the remaining time at 0.
        if (m_palyFirstAnimationTime <= 0)
        {
            m_palyFirstAnimationTime = 0;
            for (int i = 0; i < m_playObject.Count; i++)
            {
                m_playObject[i].Destroy();
            }
            m_centerPalyFirstAnimationTime = m_centerPalyFirstAnimationTimeTotalTime;
            m_energyEeffect[6].LoadUIEffect(146);
        }

        // Cosine ease from 0 to 1. Elapsed time t = total - remaining gives juli = (1 -
        // cos(pi*t/total))/2, so t = 0 gives 0, t = 0.25 of a 0.5 total gives 0.5, and t = total
        // gives 1: fully collapsed rects and fully transparent texts.
        float juli = -0.5f * ((float)System.Math.Cos(3.1415927f * (m_palyFirstAnimationTimeTotalTime - m_palyFirstAnimationTime) / m_palyFirstAnimationTimeTotalTime) - 1);
        // All six slots are touched, hidden ones included, so every slot array entry must already
        // have been filled by OnSelfSPClickIcon.
        for (int i = 0; i < 6; i++)
        {
            m_energySp_NumText[i].SetAlpha(1 - juli);
            m_energySp_NameText[i].SetAlpha(1 - juli);

            m_energyEeffect[i].SetScale(1 - juli);
            float width = m_energyRect[i].m_fRight - m_energyRect[i].m_fLeft;
            float height = m_energyRect[i].m_fBottom - m_energyRect[i].m_fTop;
            UIRect rect = new UIRect();
            // Each edge moves inward by half the size times juli. A 100-wide icon from left 0 to
            // right 100 becomes 25 to 75 at juli 0.5, and at juli 1 it is a point at its center.
            rect.m_fLeft = m_energyRect[i].m_fLeft + width / 2 * juli;
            rect.m_fRight = m_energyRect[i].m_fRight - width / 2 * juli;
            rect.m_fTop = m_energyRect[i].m_fTop + height / 2 * juli;
            rect.m_fBottom = m_energyRect[i].m_fBottom - height / 2 * juli;
            m_energySpIcon[i].m_Rect.SetRect(rect);
            m_energySpIcon[i].InitPosition();

            width = m_energySpHuiImageRect[i].m_fRight - m_energySpHuiImageRect[i].m_fLeft;
            height = m_energySpHuiImageRect[i].m_fBottom - m_energySpHuiImageRect[i].m_fTop;
            rect = new UIRect();
            rect.m_fLeft = m_energySpHuiImageRect[i].m_fLeft + width / 2 * juli;
            rect.m_fRight = m_energySpHuiImageRect[i].m_fRight - width / 2 * juli;
            rect.m_fTop = m_energySpHuiImageRect[i].m_fTop + height / 2 * juli;
            rect.m_fBottom = m_energySpHuiImageRect[i].m_fBottom - height / 2 * juli;
            m_energySpHuiImage[i].m_Rect.SetRect(rect);
            m_energySpHuiImage[i].InitPosition();

            width = m_energySpBackImageRect[i].m_fRight - m_energySpBackImageRect[i].m_fLeft;
            height = m_energySpBackImageRect[i].m_fBottom - m_energySpBackImageRect[i].m_fTop;
            rect = new UIRect();
            rect.m_fLeft = m_energySpBackImageRect[i].m_fLeft + width / 2 * juli;
            rect.m_fRight = m_energySpBackImageRect[i].m_fRight - width / 2 * juli;
            rect.m_fTop = m_energySpBackImageRect[i].m_fTop + height / 2 * juli;
            rect.m_fBottom = m_energySpBackImageRect[i].m_fBottom - height / 2 * juli;
            m_energySpBackImage[i].m_Rect.SetRect(rect);
            m_energySpBackImage[i].InitPosition();
        }
        m_mySp.AdjustSize();
    }
    /// <summary>
    /// Final stage. When the 0.3 s runs out, it raises m_isRefreshBuSynthetic; that flag is checked
    /// earlier in OnUpdate, so refreshBySynthetic runs on the next frame.
    /// </summary>
    private void playRefreshBuSyntheticAnim()
    {
        m_leftRefreshBuSynthetic_time -= GameRoot.m_fTimeSinceLastFrame;

        if (m_leftRefreshBuSynthetic_time <= 0)
        {
            m_leftRefreshBuSynthetic_time = 0;
            m_isRefreshBuSynthetic = true;
        }
    }

    /// <summary>
    /// 获取后台游戏物体
    /// </summary>
    private void getBackGameObject()
    {
        // Acts only the first time it is called. A battle request flagged by
        // showSPbyRoleItemCommodityItem is consumed here, after the list exists, so that
        // showBattleSp can select inside it.
        if (!isGetBgGameObject)
        {
            refreshMyselfSp();
            isGetBgGameObject = true;
            if (m_isBattle)
            {
                m_isBattle = false;
                showBattleSp();
            }
        }
    }

    /// <summary>
    /// Runs after a successful smelting once the 1.5 s delay ends. It reloads data, restores the
    /// smelting panel with the same option selected, then shows a reward popup for that option's
    /// fragment.
    /// </summary>
    internal void refreshBysmeltingSuccess()
    {
        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();

        if (keys.Count <= 0)
        {
            return;
        }
        uint equipId = 0;
        if (m_select_position == -1)
        {
            equipId = (uint)keys[0];
        }
        else
        {
            equipId = (uint)keys[m_select_position];
        }
        // m_type is saved because refreshByPosition ends in OnSelfSPClickIcon, which switches to
        // fragment view and destroys the smelting panel. Restoring m_type lets showPanelInfo
        // rebuild the smelting panel.
        UIEnergyType finalBackTo = m_type;
        int sp_position = 0;

        // The selected option is read from the highlight images before showPanelInfo destroys and
        // recreates the panel. If no highlight is visible, sp_position stays 0.
        for (int i = 0; i < 4; i++)
        {
            if (m_SmeltingSp_itemSelect[i] == null)
            {
                return;
            }
            if (m_SmeltingSp_itemSelect[i].m_bVisible)
            {
                sp_position = i;
                break;
            }
        }

        ItemFabao.Config info1 = ItemFabao.GetFabao(equipId);
        if (info1 != null)
        {
            float juli = m_selfDebris.m_Scroll.m_fSlider;
            refreshByPosition(info1, juli);
        }

        m_type = finalBackTo;
        showPanelInfo();
        // In smelting mode, showPanelInfo selects option 0 and clears m_smeltingToSp. This call
        // reselects the remembered option, which also sets m_smeltingToSp again for the reward
        // below.
        onSmeltingSpClick(sp_position, (ItemCommodity.Config)m_smeltingSpData[sp_position]);
        // The popup lists one entry: the smelted option's commodity, count 1.
        List<UIGetRewards.RewardInfo> rewardInfoList = new List<UIGetRewards.RewardInfo>();
        UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
        rewardInfo.id = m_smeltingToSp.m_uID;
        rewardInfo.itemtype = System.Convert.ToByte(RewardManager.ERewardType.commodity);
        rewardInfo.num = 1;
        rewardInfoList.Add(rewardInfo);
        UIGetRewards.ShowResult(rewardInfoList);
    }

    /// <summary>
    /// Maps a target's quality to the slot positions (0 to 5) that receive fragments.
    /// OnSelfSPClickIcon puts fragment k of the target into slot list[k] and hides every slot not
    /// listed. Quality 3 uses 3 slots, 4 uses 4, 5 uses 5 and 6 uses all six; any other quality has
    /// no entry, which makes OnSelfSPClickIcon stop early. Example: at quality 4, fragment 0 goes
    /// to slot 1 and fragment 3 goes to slot 5.
    /// </summary>
    private void addMustNeedHidePos()
    {
        List<uint> renginEnergy = new List<uint>();
        renginEnergy.Add(0);
        renginEnergy.Add(2);
        renginEnergy.Add(4);
        m_mustHideSpIconPos.Add((uint)3, renginEnergy);

        renginEnergy = new List<uint>();
        renginEnergy.Add(1);
        renginEnergy.Add(2);
        renginEnergy.Add(4);
        renginEnergy.Add(5);
        m_mustHideSpIconPos.Add((uint)4, renginEnergy);

        renginEnergy = new List<uint>();
        renginEnergy.Add(0);
        renginEnergy.Add(1);
        renginEnergy.Add(2);
        renginEnergy.Add(4);
        renginEnergy.Add(5);
        m_mustHideSpIconPos.Add((uint)5, renginEnergy);

        renginEnergy = new List<uint>();
        renginEnergy.Add(0);
        renginEnergy.Add(1);
        renginEnergy.Add(2);
        renginEnergy.Add(3);
        renginEnergy.Add(4);
        renginEnergy.Add(5);
        m_mustHideSpIconPos.Add((uint)6, renginEnergy);
    }

    /// <summary>
    /// Groups every commodity whose trimmed m_ComPos is "fabaosp" by m_uComposeTarget into
    /// m_EnergyCompleteData, mapping target ID to a list of fragment IDs in configuration index
    /// order. A later config for the same target is appended to the existing list. Nothing is
    /// cleared first; OnCreate is its only caller here.
    /// </summary>
    private void getDataFormConfiguration()
    {
        int n = ItemCommodity.m_Commodity.Count;
        for (int i = 0; i < n; ++i)
        {
            ItemCommodity.Config info = ItemCommodity.GetCommodityByIndex((uint)i);
            if (info.m_ComPos.Trim() == "fabaosp")
            {
                uint m_uComposeTarget = info.m_uComposeTarget;
                bool isContain = m_EnergyCompleteData.ContainsKey(m_uComposeTarget);
                if (isContain == false)
                {
                    List<uint> spData = new List<uint>();
                    spData.Add(info.m_uID);
                    m_EnergyCompleteData.Add(m_uComposeTarget, spData);
                }
                else
                {
                    List<uint> spData = (List<uint>)m_EnergyCompleteData[m_uComposeTarget];
                    if (spData != null)
                    {
                        spData.Add(info.m_uID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the smelting candidates in inventory order: fabao items whose config quality is 5
    /// and that FormationManager reports as not on a formation. smeltingAutoAddSp takes the first
    /// of these.
    /// </summary>
    private void getOrangeEnergyItem()
    {
        m_orangeItemDatas.Clear();
        int count = RoleItem.m_ListFabaoItem.Count;
        for (int i = 0; i < count; i++)
        {
            RoleItem.FabaoItem info = RoleItem.m_ListFabaoItem[i];
            if (info != null && info.m_Config.m_uQuality == 5)
            {
                if (FormationManager.IfFaBaoOnFormation(info.m_uuid) == false)
                {//判断是否在阵法上
                    m_orangeItemDatas.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Stores four fixed smelting options, by commodity ID, in Hashtable keys 0 to 3. An ID with no
    /// config stores null, and createSmeltingPanel then leaves that option blank and without
    /// callbacks.
    /// </summary>
    private void getBestSpDataFormConfiguration()
    {
        ItemCommodity.Config info1 = ItemCommodity.GetCommodity(48049);
        m_smeltingSpData[0] = info1;
        ItemCommodity.Config info2 = ItemCommodity.GetCommodity(48055);
        m_smeltingSpData[1] = info2;
        ItemCommodity.Config info3 = ItemCommodity.GetCommodity(48080);
        m_smeltingSpData[2] = info3;
        ItemCommodity.Config info4 = ItemCommodity.GetCommodity(48086);
        m_smeltingSpData[3] = info4;
    }

    /// <summary>
    /// Rebuilds m_myselfEnergy. It seeds four fixed targets with zero-count placeholder entries,
    /// one per configured fragment, then adds every inventory commodity's count through pushSelfSP.
    /// If any fixed target has no fragment list, the method returns at once, leaving later targets
    /// unseeded and the inventory unmerged.
    /// </summary>
    private void getMySpDataFormSever()
    {
        m_myselfEnergy.Clear();
        uint[] idArray = new uint[4] { 11005, 11006, 11007, 11008 };
        for (int k = 0; k < 4; k++)
        {
            List<RoleItem.CommodityItem> mySPData = new List<RoleItem.CommodityItem>();
            // The Hashtable indexer returns null for a missing key, so an unconfigured target
            // gives a null list here.
            List<uint> mySPConfgData = (List<uint>)m_EnergyCompleteData[idArray[k]];
            if (mySPConfgData == null)
            {
                return;
            }

            for (int j = 0; j < mySPConfgData.Count; j++)
            {
                RoleItem.CommodityItem newData = new RoleItem.CommodityItem();
                newData.m_uCount = 0;
                newData.m_uCretime = 0;
                newData.m_Config = ItemCommodity.GetCommodity(mySPConfgData[j]);
                mySPData.Add(newData);
            }

            m_myselfEnergy.Add(idArray[k], mySPData);
        }

        // Every stack is passed on; stacks whose compose target has no fragment list in
        // m_EnergyCompleteData are dropped inside pushSelfSP.
        List<RoleItem.CommodityItem> items = RoleItem.m_ListCommodityItem;

        for (int i = 0; i < items.Count; i++)
        {
            RoleItem.CommodityItem info = items[i];
            if (info == null)
            {
                continue;
            }

            pushSelfSP(info);
        }
    }

    /// <summary>
    /// 打开熔炼界面
    /// </summary>
    private void createSmeltingPanel()
    {
        // Builds the smelting panel fresh; showPanelInfo destroys any previous one first. The four
        // option slots use name suffixes 1 to 4, and each is wired to onSmeltingSpClick with its
        // index. A missing slot object logs and returns, leaving the remaining controls null.
        m_uiPanel_smelting = UIManager.CreatePanel("ui/uismelting.xml");

        if (m_uiPanel_smelting == null)
        {
            Debug.Log("ui/uismelting.xml is error");
            return;
        }

        string name = "";
        for (int i = 0; i < 4; i++)
        {
            m_SmeltingSp_backImage[i] = null;
            m_SmeltingSp_itemImage[i] = null;
            m_SmeltingSp_itemSelect[i] = null;
            m_SmeltingSp_btn[i] = null;

            name = "sp_back_" + (i + 1).ToString();
            m_SmeltingSp_backImage[i] = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);
            name = "sp_" + (i + 1).ToString();
            m_SmeltingSp_itemImage[i] = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);
            name = "select_sp_" + (i + 1).ToString();
            m_SmeltingSp_itemSelect[i] = (UIImage)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Image);
            name = "sp_" + (i + 1).ToString();
            m_SmeltingSp_NM[i] = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);
            name = "nu_anniukuang_" + (i + 1).ToString();
            m_SmeltingSp_btn[i] = (UIButton)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Button);
            if (m_SmeltingSp_backImage[i] == null || m_SmeltingSp_itemImage[i] == null || m_SmeltingSp_itemSelect[i] == null || m_SmeltingSp_NM[i] == null || m_SmeltingSp_btn[i] == null)
            {
                Debug.Log("ui/uismelting.xml is error");
                return;
            }

            ItemCommodity.Config data = (ItemCommodity.Config)m_smeltingSpData[i];
            if (data != null)
            {
                // All closures created in a for loop share the single variable i, so its value is
                // copied into sp_position; otherwise every option would report index 4.
                int sp_position = i;
                m_SmeltingSp_itemImage[i].LoadItem(data);
                m_SmeltingSp_itemSelect[i].SetVisible(false);
                // Each option's label shows the name of the option's compose-target fabao.
                ItemFabao.Config info = ItemFabao.GetFabao(data.m_uComposeTarget);
                if (info != null)
                {
                    m_SmeltingSp_NM[i].SetText("#cff0000" + info.m_strName);
                }

                m_SmeltingSp_itemImage[i].m_pCallBack = delegate ()
                {
                    onSmeltingSpClick(sp_position, data);
                };

                m_SmeltingSp_btn[i].m_pCallBack = delegate ()
                {
                    onSmeltingSpClick(sp_position, data);
                };
            }
        }

        name = "item";
        m_SmeltingItme = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);

        name = "item_spName";
        m_SmeltingSp_name = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "item_name";
        m_SmeltingSp_item_name = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "item_effectDes";
        m_SmeltingSp_item_effectDes = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "item_tips";
        m_SmeltingSp_item_tips = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "item_smeltingSp_back";
        m_SmeltingItem_backImage = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);

        name = "item_smeltingSp";
        m_SmeltingItem_image = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);
        // Clicking the item image opens the fabao picker through addEnergyBySelf.
        if (m_SmeltingItem_image != null)
        {
            m_SmeltingItem_image.m_pCallBack = addEnergyBySelf;
        }

        name = "text_wuping0";
        m_add_name = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "text_wuping1";
        m_get_name = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "item_synthetic_back";
        m_SmeltingSpbackImage = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);

        name = "item_synthetic_sp";
        m_SmeltingSpImage = (UIIcon)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Icon);

        name = "synthetic_castImage";
        M_SmeltingCastImage = (UIImage)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Image);

        name = "synthetic_castLabel";
        m_SmeltingCastNum = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);

        name = "zidongtianjia";
        m_SmeltingZiDongTianJia = (UIButton)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Button);

        name = "zidongtianjia_label";
        m_SmeltingZiDongTianJiaLabel = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);
        if (m_SmeltingZiDongTianJiaLabel != null)
        {
            m_SmeltingZiDongTianJiaLabel.SetText(StringManager.GetString("SMELTING_AUTOADD"));
        }

        if (m_SmeltingZiDongTianJia != null)
        {
            m_SmeltingZiDongTianJia.m_pCallBack = smeltingAutoAddSp;
        }

        name = "btn_close";
        m_smelting_close = (UIButton)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Button);

        if (m_smelting_close != null)
        {
            m_smelting_close.m_pCallBack = onSmeltingClieckClose;
        }

        name = "ronglian";
        m_SmeltingRongLian = (UIButton)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Button);

        name = "ronglian_label";
        m_SmeltingRongLianLabel = (UIText)m_uiPanel_smelting.GetObject(name, UIObject.UIObjectType.Text);
        if (m_SmeltingRongLianLabel != null)
        {
            m_SmeltingRongLianLabel.SetText(StringManager.GetString("SMELTING_SYNTHETIC"));
        }

        if (m_SmeltingZiDongTianJia != null)
        {
            m_SmeltingRongLian.m_pCallBack = startSmelting;
        }
        // This effect marks the waiting state; onSmeltingSpClick and addSmeltingEnergy destroy it
        // once a fabao has been added.
        m_canSyntheticSP = (UIObject3D)m_uiPanel_smelting.GetObject("state_effect", UIObject.UIObjectType.Object3D);
        if (m_canSyntheticSP != null)
        {
            m_canSyntheticSP.LoadUIEffect(11);
        }
        m_effectSuccess = (UIObject3D)m_uiPanel_smelting.GetObject("effect_success", UIObject.UIObjectType.Object3D);

        m_add_name.SetVisible(false);
    }

    /// <summary>
    /// 刷新熔炼界面情况
    /// </summary>
    private void onSmeltingClickFirstOne()
    {
        // Selects option 0, using the config stored in m_smeltingSpData[0].
        onSmeltingSpClick(0, (ItemCommodity.Config)m_smeltingSpData[0]);
    }

    // 配置的检查,空位置的检查
    private void onSmeltingSpClick(int idx, ItemCommodity.Config data)
    {
        // Highlights option idx (select image on, button state 2) and resets the other three to
        // state 0, then fills the preview from the option's compose-target fabao. It returns
        // before any change when data or any preview control is missing, and stops right after the
        // highlight if the target fabao has no config. Its last effect is to make data the target
        // of startSmelting through m_smeltingToSp.
        if (data == null || m_SmeltingItme == null || m_SmeltingSp_name == null || m_SmeltingSp_item_name == null
           || m_SmeltingSp_item_effectDes == null || m_SmeltingSp_item_tips == null || m_SmeltingItem_backImage == null
           || m_SmeltingItem_image == null || m_SmeltingSpbackImage == null || m_SmeltingSpImage == null || m_SmeltingCastNum == null)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            if (m_SmeltingSp_itemSelect[i] == null)
            {
                return;
            }
            if (i == idx)
            {
                m_SmeltingSp_itemSelect[i].SetVisible(true);
                m_SmeltingSp_btn[i].SetState(2);
            }
            else
            {
                m_SmeltingSp_itemSelect[i].SetVisible(false);
                m_SmeltingSp_btn[i].SetState(0);
            }
        }

        ItemFabao.Config info = ItemFabao.GetFabao(data.m_uComposeTarget);
        if (info == null)
        {
            return;
        }
        m_SmeltingItme.Load(info.m_strIcon + "_Big");
        m_SmeltingSp_name.SetText(data.m_strName);
        m_get_name.SetText(GameCommon.GetQualityColor(data.m_uQuality) + data.m_strName);
        m_get_name.SetVisible(false);
        m_SmeltingSp_item_name.SetText(StringManager.GetString("SMELTING_SYNTHETICTIPS") + info.m_strName + ":");
        string strAttributeDes = "";
        strAttributeDes = Item.GetAttributeDesc(info.m_AttrBase, info.m_AttrQH, 0);
        // GetAttributeDesc separates attributes with '|'; spaces replace the separators so the
        // description shows on one line.
        string strTempAttributeDes = strAttributeDes.Replace("|", " ");
        m_SmeltingSp_item_effectDes.SetText("#c00ff00" + strTempAttributeDes);
        m_SmeltingSp_item_tips.SetText(StringManager.GetString("SMELTING_UPTIPS"));
        m_SmeltingSp_item_tips.SetVisible(false);
        // With a fabao already added, the waiting effect is removed and the added item is shown.
        // Otherwise the state_effect object is fetched again if it was destroyed, without
        // reloading its effect.
        if (m_addEquipData != null)//添加之后
        {
            if (m_canSyntheticSP != null)
            {
                m_canSyntheticSP.Destroy();
                m_canSyntheticSP = null;
            }
            m_SmeltingItem_image.LoadItem(m_addEquipData.m_Config);
            m_add_name.SetText(GameCommon.GetQualityColor(m_addEquipData.m_Config.m_uQuality) + m_addEquipData.m_Config.m_strName);
        }
        else
        {
            if (m_canSyntheticSP == null)
            {
                m_canSyntheticSP = (UIObject3D)m_uiPanel_smelting.GetObject("state_effect", UIObject.UIObjectType.Object3D);
            }
        }

        // The displayed cost is the constant 250; it is not read from config.
        int count = 250;
        m_SmeltingCastNum.SetText(count.ToString());

        m_smeltingToSp = data;

        m_add_name.SetVisible(false);
    }

    /// <summary>
    /// Stores the chosen fabao for startSmelting. m_addEquipData is set in both modes, but the
    /// preview updates only in smelting mode, and showPanelInfo clears the value whenever smelting
    /// mode is (re)entered.
    /// </summary>
    internal void addSmeltingEnergy(RoleItem.FabaoItem data)
    {
        if (data == null)
        {
            return;
        }

        m_addEquipData = data;
        if (m_type == UIEnergyType.UIEnergyType_rl)
        {
            if (m_addEquipData != null)//添加之后
            {
                if (m_canSyntheticSP != null)
                {
                    m_canSyntheticSP.Destroy();
                    m_canSyntheticSP = null;
                }
                m_SmeltingItem_image.LoadItem(m_addEquipData.m_Config);
                m_add_name.SetText(GameCommon.GetQualityColor(m_addEquipData.m_Config.m_uQuality) + m_addEquipData.m_Config.m_strName);
            }
        }
    }

    /// <summary>
    /// 开始熔炼
    /// </summary>
    private void startSmelting()
    {
        // Both an added fabao and a chosen option are required. The server's reply arrives in
        // OnUpdateSPRongLianResult.
        if (m_addEquipData == null || m_smeltingToSp == null)
        {
            TipsManage.ShowTips(StringManager.GetString("SMELTING_NOITEM"));
            return;
        }
        CS_FabaoMulctRongLian cs = new CS_FabaoMulctRongLian();
        cs.guid = m_addEquipData.m_uuid;
        cs.defineid = m_smeltingToSp.m_uID;
        Network.Send(cs);
    }

    /// <summary>
    /// Opens the picker with all candidates; with none, it only shows a tip.
    /// </summary>
    private void addEnergyBySelf()
    {
        if (m_orangeItemDatas.Count > 0)
        {
            IGameUI<UICheckEnergy>.Instance().setMyEnergyData(m_orangeItemDatas);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("SMELTING_NOTHINGADD"));
        }
    }

    //关闭熔炼界面 
    private void onSmeltingClieckClose()
    {
        // Destroying and nulling the panel lets later code test m_uiPanel_smelting for null. The
        // mode returns to fragment view without rebuilding that view.
        if (m_uiPanel_smelting != null)
        {
            m_uiPanel_smelting.Destroy();
            m_uiPanel_smelting = null;
        }
        m_type = UIEnergyType.UIEnergyType_sp;
    }

    /// <summary>
    /// Does nothing if a fabao is already added; otherwise it adds the first candidate from
    /// getOrangeEnergyItem.
    /// </summary>
    private void smeltingAutoAddSp()
    {
        if (m_addEquipData != null)
        {
            return;
        }

        if (m_orangeItemDatas.Count > 0)
        {
            addSmeltingEnergy(m_orangeItemDatas[0]);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("SMELTING_NOTHINGADD"));
        }
    }

    /// <summary>
    /// Rebuilds the list, then the current mode's view, then the awards dot. createSelfDebrisUI
    /// must run first because showPanelInfo selects by index into the list it creates.
    /// </summary>
    private void refreshMyselfSp()
    {
        createSelfDebrisUI();
        showPanelInfo();
        showAwardsRedImage();
    }

    /// <summary>
    /// 显示精力星石的红点
    /// </summary>
    internal void showAwardsRedImage()
    {
        // EnergyManage decides whether the awards dot shows.
        bool isShowRed = EnergyManage.CanGetRewardsByEnergy();
        m_energyAwardsReddot.SetVisible(isShowRed);
    }

    /// <summary>
    /// Redraws the view for m_type. Fragment view closes any smelting panel, reselects the current
    /// entry, updates the avoid-war label and picks which button variant shows. Smelting view
    /// clears the added fabao and the chosen option, rebuilds the smelting panel and selects option
    /// 0.
    /// </summary>
    internal void showPanelInfo()
    {
        switch (m_type)
        {
            case UIEnergyType.UIEnergyType_sp:
                {
                    if (m_uiPanel_smelting != null)
                    {
                        m_uiPanel_smelting.Destroy();
                        m_uiPanel_smelting = null;
                    }
                    selectSpOne();
                    if (m_left_time > 0)
                    {
                        string timeLeft = GameCommon.GetTimeStringByNum(m_left_time);
                        m_avoidWarTime.SetText(timeLeft);
                    }
                    else
                    {
                        m_avoidWarTime.SetText("");
                    }
                    OpenLimit.LimitItem remmber = OpenLimit.GetOpenLimit(10);
                    bool isShow = true;
                    // The alternate compose button (m_synthetic1) replaces the one-key and normal
                    // compose buttons when guide 28 exists and the open level of limit 10 is at or
                    // above the player's level. judgeCanSynthetic uses the same test to pick which
                    // tip effect shows.
                    if (isShow && GuideManager.GuideExist(28) && remmber != null && remmber.m_nOpenLevel >= RoleInfo.m_uLevel)
                    {
                        isShow = false;
                    }
                    m_oneKeyRob.SetVisible(isShow);
                    m_oneKeyRobLabel.SetVisible(isShow);
                    m_synthetic.SetVisible(isShow);
                    m_sysLabel.SetVisible(isShow);
                    m_synthetic1.SetVisible(!isShow);
                    m_sysLabel1.SetVisible(!isShow);

                    // The smelting button follows open state 43, the same ID that onSmeltingClick
                    // checks.
                    isShow = OpenLimit.GetOpen(43);
                    m_smelting.SetVisible(isShow);

                    judgeCanSynthetic();

                    // m_isBackCome holds a slider value to restore. It is applied once and then
                    // zeroed, so 0 means nothing to restore.
                    if (m_isBackCome > 0)
                    {
                        m_selfDebris.m_Scroll.SetSlider(m_isBackCome, 0, false);
                        m_isBackCome = 0;
                    }
                    break;
                }
            case UIEnergyType.UIEnergyType_rl:
                {
                    m_addEquipData = null;
                    m_smeltingToSp = null;
                    if (m_uiPanel_smelting == null)
                    { } else
                    {
                        m_uiPanel_smelting.Destroy();
                        m_uiPanel_smelting = null;
                    }
                    createSmeltingPanel();
                    onSmeltingClickFirstOne();
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the entry at m_select_position in descending key order; -1 or an index past the end
    /// falls back to index 0, the highest ID. Example: with keys 11008, 11007, 11006, 11005,
    /// position 2 selects 11006.
    /// </summary>
    internal void selectSpOne()
    {
        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();

        if (keys.Count <= 0)
        {
            return;
        }
        uint equipId = 0;
        if (m_select_position == -1 || m_select_position >= keys.Count)
        {
            equipId = (uint)keys[0];
        } else
        {
            equipId = (uint)keys[m_select_position];
        }

        ItemFabao.Config info = ItemFabao.GetFabao(equipId);
        if (info != null)
        {
            OnSelfSPClickIcon(info);
        }
    }

    /// <summary>
    /// Counts m_left_time down one whole second at a time. Frame time accumulates in m_add_time;
    /// once it reaches 1, one second is taken off and 1 is subtracted, keeping the remainder. With
    /// 0.4 s frames the accumulator runs 0.4, 0.8, 1.2, then a decrement leaves 0.2. At most one
    /// second is removed per frame.
    /// </summary>
    private void checkAvoidWarLeftTime()
    {
        if (m_left_time <= 0)
        {
            return;
        }
        m_add_time += GameRoot.m_fTimeSinceLastFrame;
        if (m_add_time < 1)
        {
            return;
        }
        m_left_time--;
        if (m_left_time > 0)
        {
            string timeLeft = GameCommon.GetTimeStringByNum(m_left_time);
            m_avoidWarTime.SetText(timeLeft);
        }
        else
        {
            m_avoidWarTime.SetText("");
        }
        m_add_time -= 1;
    }

    /// <summary>
    /// Rebuilds the left list, one line per target in descending ID order, so a line's index equals
    /// the m_select_position index used elsewhere. A line shows its red dot when every fragment
    /// count is at least its required count; a target with no fragments never shows it.
    /// </summary>
    private void createSelfDebrisUI()
    {
        m_selfDebris.Clear();
        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();

        if (keys.Count <= 0)
        {
            return;
        }

        int n = 0;
        bool isShouLing = false;
        // While guide list 27 is active, complete entries are not auto-selected; the entry with
        // quality 4 and ID 11009 is selected instead.
        if (GuideManager.GetGuideListID() == 27)
        {
            isShouLing = true;
        }

        foreach (uint key in keys)
        {
            ItemFabao.Config info1 = ItemFabao.GetFabao(key);

            UIList.Element e = m_selfDebris.AddLine(0);
            UIIcon myself = (UIIcon)e.m_Collection.GetObject("sp", UIObject.UIObjectType.Icon);
            UIImage select = (UIImage)e.m_Collection.GetObject("select_sp", UIObject.UIObjectType.Image);
            UIImage red = (UIImage)e.m_Collection.GetObject("red", UIObject.UIObjectType.Image);
            UIText spName = (UIText)e.m_Collection.GetObject("item_name", UIObject.UIObjectType.Text);
            if (myself != null)
            {
                myself.m_pCallBack = delegate ()
                {
                    OnSelfSPClickIcon(info1);
                };
                myself.LoadItem(info1);
            }

            if (select != null)
            {
                select.SetVisible(false);
            }

            spName.SetText(GameCommon.GetQualityColor(info1.m_uQuality) + info1.m_strName);

            List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[key];
            if (mySPData.Count > 0)
            {
                bool isRed = true;
                for (int i = 0; i < mySPData.Count; i++)
                {
                    if (mySPData[i].m_uCount < mySPData[i].m_Config.m_uNeedComposeNum)
                    {
                        isRed = false;
                        break;
                    }
                }

                if (isRed)
                {
                    red.SetVisible(true);
                    // Auto-selects a complete entry while m_isFirstShow is false,
                    // m_select_position is -1 or 0, and guide 27 is inactive. OnSelfSPClickIcon
                    // stores the entry's index, so once an entry at index 1 or more has been
                    // chosen, later lines no longer qualify.
                    if (!m_isFirstShow && m_select_position <= 0 && !isShouLing)
                    {
                        OnSelfSPClickIcon(info1);
                    }
                }
                else
                {
                    red.SetVisible(false);
                }
            }
            else
            {
                red.SetVisible(false);
            }

            if (isShouLing && info1.m_uQuality == 4 && info1.m_uID == 11009)
            {
                OnSelfSPClickIcon(info1);
            }

            n++;
        }
        m_isFirstShow = false;
        m_selfDebris.AdjustSize();
        // Refreshes the shop button's dot along with the list.
        JudgeOwnBox();
    }

    /// <summary>
    /// Shows one target in the center panel. It switches to fragment view, highlights the target's
    /// list line, picks a slot template by quality, fills its fragment slots, scrolls the list to
    /// show the line, may start guide 28, and snapshots slot rects for the compose animation. It
    /// returns early for a null config, an empty map, a quality without a slot layout, or a target
    /// with no fragments.
    /// </summary>
    private void OnSelfSPClickIcon(ItemFabao.Config data)
    {
        ItemFabao.Config info1 = data;
        if (info1 == null)
        {
            return;
        }

        if (m_uiPanel_smelting != null)
        {
            m_uiPanel_smelting.Destroy();
            m_uiPanel_smelting = null;
        }
        m_type = UIEnergyType.UIEnergyType_sp;
        int temp = 0;

        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();
        if (keys.Count <= 0)
        {
            return;
        }
        // temp ends as the entry's position in descending key order, or as the entry count if the
        // entry is absent.
        foreach (uint key in keys)
        {
            if (key == info1.m_uID)
            {
                break;
            }
            temp++;
        }

        List<UIList.Element> elementS = m_selfDebris.m_ListElement;
        for (int i = 0; i < elementS.Count; i++)
        {
            UIImage select = (UIImage)elementS[i].m_Collection.GetObject("select_sp", UIObject.UIObjectType.Image);
            if (select != null && temp == i)
            {
                select.SetVisible(true);
            }
            else if (select != null)
            {
                select.SetVisible(false);
            }
        }
        uint quality = info1.m_uQuality;
        List<uint> dentalData = (List<uint>)m_mustHideSpIconPos[quality];
        if (dentalData == null || dentalData.Count <= 0)
        {
            return;
        }
        List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[info1.m_uID];
        if (mySPData.Count <= 0)
        {
            return;
        }

        m_mySp.Clear();
        UIList.Element ele = m_mySp.AddLine((int)info1.m_uQuality - 3);
        if (ele != null)
        {
            string name = "image_icon_6";
            m_energySpIcon[6] = (UIIcon)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
            name = "obj_icon_" + 6.ToString();
            m_energyEeffect[6] = (UIObject3D)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Object3D);

            name = "";
            for (int i = 0; i < 6; i++)
            {
                name = "image_num_" + i.ToString();
                m_energySp_NumText[i] = (UIText)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
                name = "image_name_" + i.ToString();
                m_energySp_NameText[i] = (UIText)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
                name = "image_spicon_" + i.ToString();
                m_energySpHuiImage[i] = (UIIcon)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                name = "image_icon_" + i.ToString();
                m_energySpIcon[i] = (UIIcon)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                name = "image_icon_back" + i.ToString();
                m_energySpBackImage[i] = (UIIcon)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                name = "obj_icon_" + i.ToString();
                m_energyEeffect[i] = (UIObject3D)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Object3D);
                if (m_energySp_NumText[i] == null ||
                    m_energySpIcon[i] == null ||
                    m_energySpHuiImage[i] == null
                   )
                {
                    Debug.Log("ui/uienergy.xml is error");
                    return;
                }
            }
        }

        m_energySpIcon[6].Load(info1.m_strIcon + "_Big");

        // This flag gates OnCenterEnergyClickIcon; setAllBtnVisible clears it during the compose
        // animation.
        m_energySpIcon[6].m_UserData = true;

        m_energySpIcon[6].m_pCallBack = delegate ()
        {
            OnCenterEnergyClickIcon(info1);
        };

        m_energy_name.SetText(GameCommon.GetQualityColor(info1.m_uQuality) + info1.m_strName);
        string strAttributeDes = "";
        strAttributeDes = Item.GetAttributeDesc(info1.m_AttrBase, info1.m_AttrQH, 0);
        strAttributeDes = "";
        if (strAttributeDes.Length > 0)
        {
            m_energy_shuxing.SetText(GameCommon.GetQualityColor(info1.m_uQuality) + strAttributeDes);
        }
        else
        {
            m_energy_shuxing.SetText("");
        }

        // When m_strEquipPos is empty, the type image keeps whatever visibility it had.
        if (info1.m_strEquipPos.Length > 0)
        {
            m_fangGongImagt.SetVisible(true);
            if (info1.m_strEquipPos == "atkfabao")
            {
                m_fangGongImagt.Load("common_gong");
            }
            else if (info1.m_strEquipPos == "deffabao")
            {
                m_fangGongImagt.Load("common_fang");
            }
            else
            {
                m_fangGongImagt.SetVisible(false);
            }
        }

        // Effects of the previously shown target are destroyed, so m_playObject ends up holding
        // only this target's filled slots, which OnUpdateSPComposeResult animates.
        for (int i = 0; i < m_playObject.Count; i ++)
        {
            m_playObject[i].Destroy();
        }
        m_playObject.Clear();

        // Slot i is searched for in the layout list, and the slot at layout position k receives
        // fragment k. A listed slot whose k is past the fragment count is neither filled nor
        // hidden; an unlisted slot is hidden.
        for (int i = 0; i < 6; i++)
        {
            bool isVul = true;
            for (int k = 0; k < dentalData.Count; k++)
            {
                if (i == dentalData[k])
                {
                    isVul = false;
                    if (k >= mySPData.Count)
                    {
                        continue;
                    }
                    RoleItem.CommodityItem myInfo = mySPData[k];
                    if (myInfo == null)
                    {
                        break;
                    }

                    m_playObject.Add(m_energyEeffect[i]);
                    m_energySp_NumText[i].SetVisible(true);
                    m_energySpIcon[i].SetVisible(true);
                    m_energySpHuiImage[i].SetVisible(true);
                    m_energySp_NameText[i].SetVisible(true);

                    // myInfo and sp_count are declared inside the loop body, so each click closure
                    // keeps its own fragment and the count read now.
                    uint sp_count = myInfo.m_uCount;
                    m_energySpIcon[i].Load(myInfo.m_Config.m_strIcon, myInfo.m_Config.m_uQuality, Item.ItemType.Fabao, 0);
                    m_energySpIcon[i].m_pCallBack = delegate ()
                    {
                        OnSPClickIcon(myInfo, sp_count);
                    };
                    m_energySpIcon[i].m_RenderBG = null;

                    m_energySp_NameText[i].SetText(GameCommon.GetQualityColor(myInfo.m_Config.m_uQuality) + myInfo.m_Config.m_strName);
                    string strNum = "";
                    bool isCanSelect = false;
                    // Counts below the requirement show in red, others in green, as "count/need":
                    // 1/3 is red, 3/3 is green. m_UserData records whether the requirement is met;
                    // ShowTaskEnergy reads it.
                    if (myInfo.m_uCount < myInfo.m_Config.m_uNeedComposeNum)
                    {
                        strNum = "#cff0000" + myInfo.m_uCount + "#C/" + myInfo.m_Config.m_uNeedComposeNum;
                        isCanSelect = false;
                    }
                    else
                    {
                        strNum = "#c00ff00" + myInfo.m_uCount + "#C/" + myInfo.m_Config.m_uNeedComposeNum;
                        isCanSelect = true;
                    }
                    m_energySp_NumText[i].SetText(strNum);
                    m_energySp_NumText[i].m_UserData = isCanSelect;

                    m_energySpHuiImage[i].Load("new_lveduo_suipian" + i.ToString());
                    m_energySpHuiImage[i].m_pCallBack = delegate ()
                    {
                        OnSPClickIcon(myInfo, sp_count);
                    };

                    // The grey image is enabled only when at least one fragment is owned; the icon
                    // above stays clickable either way.
                    if (sp_count < 1)
                    {
                        m_energySpHuiImage[i].SetEnable(false);
                    }
                    else
                    {
                        m_energySpHuiImage[i].SetEnable(true);
                    }

                    break;
                }
            }

            if (isVul)
            {
                m_energySp_NumText[i].SetVisible(false);
                m_energySp_NumText[i].SetText("");
                m_energySp_NameText[i].SetVisible(false);
                m_energySp_NameText[i].SetText("");
                m_energySp_NumText[i].m_UserData = null;
                m_energySpIcon[i].SetVisible(false);
                m_energySpHuiImage[i].SetVisible(false);
            }
        }

        m_select_position = temp;
        
        // Row size is the list's m_fElementSize divided by the entry count. If the selected row's
        // bottom edge lies below the visible bottom, the slider moves just far enough to show it.
        // Example: with row 150, index 3 has its bottom at 600; slider 0 with list size 400 shows
        // up to 400, so the slider moves to 200. Rows above the view are not scrolled back into
        // it.
        float tempElementSize = m_selfDebris.m_fElementSize / m_myselfEnergy.Count;
        float juli = m_selfDebris.m_Scroll.m_fSlider;
        float listSize = m_selfDebris.m_fListSize;
        float selectDown = (m_select_position + 1) * tempElementSize;
        float temp2 = juli + listSize;
        if (temp2 < selectDown)
        {
            float juli2 = selectDown - listSize;
            
            m_selfDebris.m_Scroll.SetSlider(juli2, 0, false);
        }
        judgeCanSynthetic();
        // Guide 28 starts only if every filled slot's fragment count is nonzero and meets its
        // requirement.
        if (GuideManager.GetGuideListID() == 28)
        {
            bool isEnd = true;
            for (int i = 0; i < 6; i++)
            {
                for (int k = 0; k < dentalData.Count; k++)
                {
                    if (i == dentalData[k])
                    {
                        if (k < mySPData.Count)
                        {
                            RoleItem.CommodityItem info = mySPData[k];
                            if (info != null)
                            {
                                if (info.m_uCount == 0 || info.m_uCount < info.m_Config.m_uNeedComposeNum)
                                {
                                    isEnd = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (isEnd)
            {
                GuideManager.StartGuideList(28);
            }
        }
        PostInfo.Post(PostInfo.EPostType.SELECT_ROB_SP);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        // Rects of all seven icons and of the six back and grey images are copied as the full-size
        // baseline that playBuSyntheticAnimFirst shrinks from. They are retaken each time a target
        // is shown.
        for (int i = 0; i < 7; i++)
        {
            m_energyRect[i] = new UIRect();
            m_energyRect[i].m_fLeft = m_energySpIcon[i].m_Rect.m_fLeft;
            m_energyRect[i].m_fRight = m_energySpIcon[i].m_Rect.m_fRight;
            m_energyRect[i].m_fTop = m_energySpIcon[i].m_Rect.m_fTop;
            m_energyRect[i].m_fBottom = m_energySpIcon[i].m_Rect.m_fBottom;
            if (i < 6)
            {
                m_energySpBackImageRect[i] = new UIRect();
                m_energySpBackImageRect[i].m_fLeft = m_energySpBackImage[i].m_Rect.m_fLeft;
                m_energySpBackImageRect[i].m_fRight = m_energySpBackImage[i].m_Rect.m_fRight;
                m_energySpBackImageRect[i].m_fTop = m_energySpBackImage[i].m_Rect.m_fTop;
                m_energySpBackImageRect[i].m_fBottom = m_energySpBackImage[i].m_Rect.m_fBottom;

                m_energySpHuiImageRect[i] = new UIRect();
                m_energySpHuiImageRect[i].m_fLeft = m_energySpHuiImage[i].m_Rect.m_fLeft;
                m_energySpHuiImageRect[i].m_fRight = m_energySpHuiImage[i].m_Rect.m_fRight;
                m_energySpHuiImageRect[i].m_fTop = m_energySpHuiImage[i].m_Rect.m_fTop;
                m_energySpHuiImageRect[i].m_fBottom = m_energySpHuiImage[i].m_Rect.m_fBottom;
            }
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Ignored while the center icon's m_UserData is false. Otherwise any open detail window is
    /// closed before a fresh one shows this target.
    /// </summary>
    private void OnCenterEnergyClickIcon(ItemFabao.Config data)
    {
        bool canClick = (bool)m_energySpIcon[6].m_UserData;
        if (!canClick)
        {
            return;
        } else if (data != null)
        {
            if (IGameUI<ItemFabaoConfigDetailMain>.Instance(false) != null)
            {
                IGameUI<ItemFabaoConfigDetailMain>.Instance(false).OnClickClose();
            }

            IGameUI<ItemFabaoConfigDetailMain>.Instance().SetFabao(data);
        }
    }

    /// <summary>
    /// A fragment owned in at least the required amount, and at least once, opens its get-way
    /// detail; anything less opens the rob panel for it. While guide list 65 is active, it is
    /// completed here and guide list 0 is started.
    /// </summary>
    private void OnSPClickIcon(RoleItem.CommodityItem data, uint count)
    {
        if (GuideManager.GetGuideListID() == 65)
        {
            GuideManager.CompleteGuide(65);
            GuideManager.StartGuideList(0);
        }
        //需要判读够不够去抢
        if (count > 0 && data.m_Config.m_uNeedComposeNum <= count)
        {
            //弹出想获取的相印详细界面
            if (data != null)
            {
                IGameUI<ItemFabaoConfigDetailMain>.Instance().ShowGetway(data.m_Config);
            }
        }
        else//弹出抢相印的层
        {
            int temp = m_select_position;
            float juli2 = m_selfDebris.m_Scroll.m_fSlider;
            IGameUI<UIRobEnergySp>.Instance().showRobSp(data);
        }
    }
    /// <summary>
    /// Refreshes the red-dot state and closes this window. It then returns through the skip stack
    /// if that holds entries, otherwise it opens the star menu on its eLueduo tab.
    /// </summary>
    private void OnClickClose()
    {
        EnergyManage.judgeIsShowRed();
        IGameUI<UIEnergy>.Close();
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            IGameUI<UIStarMenu>.Instance().showTypeBtn(UIStarMenu.MenuType.eLueduo, 0);
        }
    }

    //把从服务器拿到的数据存在客服端
    private void pushSelfSP(RoleItem.CommodityItem data)
    {
        // Merges one inventory stack. The fragment's compose target becomes the key; a missing key
        // is seeded with zero-count placeholders from m_EnergyCompleteData, or the method returns
        // if the target has no fragment list. The stack's count is then added to the placeholder
        // with the same ID. Adding, rather than assigning, sums several stacks of one fragment; an
        // ID not in the list is ignored.
        uint key = data.m_Config.m_uComposeTarget;
        bool istrue = m_myselfEnergy.ContainsKey(key);

        if (!istrue)
        {
            List<RoleItem.CommodityItem> mySPData = new List<RoleItem.CommodityItem>();
            List<uint> mySPConfgData = (List<uint>)m_EnergyCompleteData[key];
            if (mySPConfgData == null)
            {
                return;
            }

            for (int j = 0; j < mySPConfgData.Count; j++)
            {
                RoleItem.CommodityItem newData = new RoleItem.CommodityItem();
                newData.m_uCount = 0;
                newData.m_uCretime = 0;
                newData.m_Config = ItemCommodity.GetCommodity(mySPConfgData[j]);
                mySPData.Add(newData);
            }
            m_myselfEnergy.Add(key, mySPData);
        }
        List<RoleItem.CommodityItem> mySPData1 = (List<RoleItem.CommodityItem>)m_myselfEnergy[key];
        if (mySPData1 != null)
        {
            for (int j = 0; j < mySPData1.Count; j++)
            {
                if (mySPData1[j].m_Config.m_uID == data.m_Config.m_uID)
                {
                    mySPData1[j].m_uCount = data.m_uCount + mySPData1[j].m_uCount;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Time accumulator for checkListActive's 0.01 s step.
    /// </summary>
    internal float m_Time = 0.0f;
    /// <summary>
    /// Set while the list scrolls, so that one snap happens after scrolling stops.
    /// </summary>
    private bool m_need_move = false;
    /// <summary>
    /// Runs in 0.01 s steps. While the list scrolls, both arrows hide. Once scrolling stops, the
    /// slider snaps to the nearest row once; after that, the up arrow shows when the slider is at 1
    /// or more, and the down arrow shows when at least 10 units of content remain below the view.
    /// Snap example: row size 150 and slider 200 give (200 + 75) / 150 = 1, so the slider goes to
    /// 150.
    /// </summary>
    private void checkListActive()
    {
        m_Time += GameRoot.m_fTimeSinceLastFrame;
        if (m_Time < 0.01)
        {
            return;
        }
        int tempElementSize = (int)(m_selfDebris.m_fElementSize / m_myselfEnergy.Count);
        int juli = (int)m_selfDebris.m_Scroll.m_fSlider;
        int suanchu = (int)((m_selfDebris.m_Scroll.m_fSlider + tempElementSize / 2) / tempElementSize);
        int juli2 = suanchu * tempElementSize;

        if (m_selfDebris.m_Scroll.m_bRolling == false)
        {
            if (m_need_move)
            {
                m_selfDebris.m_Scroll.SetSlider(juli2, 0.5f, false);
                m_need_move = false;
            }
            else
            {
                if (m_selfDebris.m_Scroll.m_fSlider < 1)
                {
                    m_up.SetVisible(false);
                }
                else
                {
                    m_up.SetVisible(true);
                }

                if (m_selfDebris.m_fListSize + 10 <= (m_selfDebris.m_fElementSize - m_selfDebris.m_Scroll.m_fSlider))
                {
                    m_down.SetVisible(true);
                }
                else
                {
                    m_down.SetVisible(false);
                }
            }
        }
        else
        {
            m_need_move = true;
            m_up.SetVisible(false);
            m_down.SetVisible(false);
        }
        // Only one step is subtracted per frame, whatever the frame length.
        m_Time -= 0.01f;
    }

    /// <summary>
    /// 点击免战棒Button
    /// </summary>
    private void avoidWar()
    {
        IGameUI<UIAvoidWar>.Instance();
    }

    /// <summary>
    /// 点击精力奖励星石
    /// </summary>
    private void EnergyAwards()
    {
        IGameUI<UIEnergyAwards>.Instance();
    }

    /// <summary>
    /// After open check 43 passes, switches to smelting mode and builds the smelting panel.
    /// </summary>
    private void onSmeltingClick()
    {
        if (!OpenLimit.TipsLevelOrVipInsufficient(43))
        {
            return;
        }
        m_type = UIEnergyType.UIEnergyType_rl;
        showPanelInfo();
    }

    /// <summary>
    /// Defers a selection and scroll restore to the next OnUpdate through m_isReturnBack. A
    /// negative slider value asks comBackSet to compute one from the position.
    /// </summary>
    private void returnBack(int select_position, float juli2)
    {
        m_backPosition = select_position;
        m_juli2 = juli2;
        m_isReturnBack = true;
    }

    /// <summary>
    /// Example with row size 150 and position 2: a negative m_juli2 becomes 2 * 150 = 300. The
    /// slider is set instantly, the stored line is highlighted, and selectSpOne redraws that entry.
    /// The computation uses m_select_position, which showSomeSpInfo has already set to the same
    /// value as m_backPosition.
    /// </summary>
    private void comBackSet()
    {
        if (m_juli2 < 0)
        {
            m_juli2 = m_select_position * m_selfDebris.m_fElementSize / m_myselfEnergy.Count;
        }
        m_selfDebris.m_Scroll.SetSlider(m_juli2, 0, false);
        List<UIList.Element> elementS1 = m_selfDebris.m_ListElement;
        for (int i = 0; i < elementS1.Count; i++)
        {
            UIImage select = (UIImage)elementS1[i].m_Collection.GetObject("select_sp", UIObject.UIObjectType.Image);
            if (select != null && m_backPosition == i)
            {
                select.SetVisible(true);
            }
            else if (select != null)
            {
                select.SetVisible(false);
            }
        }
        m_select_position = m_backPosition;
        selectSpOne();
    }

    /// <summary>
    /// 一键抢精力
    /// </summary>
    private void onOneKeyRobClick()
    {
        // Checks open limit 44, then looks at the selected entry. If any fragment is missing or
        // short, it opens the one-key rob tips for the target; otherwise it shows ROB_TIPS6. With
        // m_select_position at -1, no entry matches and nothing happens.
        if (!OpenLimit.TipsLevelOrVipInsufficient(44))
        {
            return;
        }
        int temp2 = 0;

        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();
        if (keys.Count <= 0)
        {
            return;
        }
        foreach (uint key in keys)
        {
            if (temp2 == m_select_position)
            {
                ItemFabao.Config data = ItemFabao.GetFabao(key);
                if (data == null)
                {
                    return;
                }
                
                bool isCanOneKeyRob = false;
                List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[data.m_uID];
                if (mySPData != null)
                {
                    for (int i = 0; i < mySPData.Count; i++)
                    {
                        if (mySPData[i].m_uCount <= 0 || mySPData[i].m_uCount < mySPData[i].m_Config.m_uNeedComposeNum)
                        {
                            isCanOneKeyRob = true;
                            break;
                        }
                    }
                }
                if (isCanOneKeyRob)
                {
                    IGameUI<UIOneKeyRobTips>.Instance().setItemInfo(data, 1);
                } else
                {
                    TipsManage.ShowTips(StringManager.GetString("ROB_TIPS6"), 2.0f, false);
                }
                
                break;
            }
            temp2++;
        }
    }
    /// <summary>
    /// Moves the slider up by rows. A slider between rows goes back to the start of its row; one on
    /// a row boundary goes up a whole row. Example with row 150: slider 200 has remainder 50 and
    /// targets 150, while slider 300 targets 150. The move is skipped when the between-rows target
    /// is below listSize or the boundary target is below 0.
    /// </summary>
    private void upOnClick()
    {
        int listSize = (int)m_selfDebris.m_fListSize;
        int juli = (int)m_selfDebris.m_Scroll.m_fSlider;
        int tempElementSize = (int)(m_selfDebris.m_fElementSize / m_myselfEnergy.Count);
        int yushu = juli % tempElementSize;

        if (yushu > 0)
        {
            int temp = juli - yushu;
            if (temp < listSize)
            {
                return;
            }
            m_selfDebris.m_Scroll.SetSlider(temp, 0.5f, false);
        }
        else
        {
            int temp = juli - tempElementSize;
            if (temp < 0)
            {
                return;
            }
            m_selfDebris.m_Scroll.SetSlider(temp, 0.5f, false);
        }
    }
    /// <summary>
    /// Moves the slider down to the next row boundary, allowing at most m_fElementSize minus
    /// listSize. Example with row 150, content 600 and list 400: slider 100 targets 150; slider 150
    /// targets 300, which is past 200, so the move is skipped.
    /// </summary>
    private void downOnClick()
    {
        int listSize = (int)m_selfDebris.m_fListSize;
        int juli = (int)m_selfDebris.m_Scroll.m_fSlider;
        int tempElementSize = (int)(m_selfDebris.m_fElementSize / m_myselfEnergy.Count);
        int yushu = juli % tempElementSize;

        if (yushu > 0)
        {
            int temp = juli + tempElementSize - yushu;
            if (temp > m_selfDebris.m_fElementSize - listSize)
            {
                return;
            }
            m_selfDebris.m_Scroll.SetSlider(temp, 0.5f, false);
        }
        else
        {
            int temp = juli + tempElementSize;
            if (temp > m_selfDebris.m_fElementSize - listSize)
            {
                return;
            }
            m_selfDebris.m_Scroll.SetSlider(temp, 0.5f, false);
        }
    }

    /// <summary>
    /// Finds the list index of the target this fragment composes into and selects it on the next
    /// frame through returnBack, with a computed scroll. If no target matches, the previous
    /// m_select_position is reused.
    /// </summary>
    internal void showSomeSpInfo(RoleItem.CommodityItem data)
    {
        int temp2 = 0;

        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();

        if (keys.Count <= 0)
        {
            return;
        }
        foreach (uint key in keys)
        {
            if (key == data.m_Config.m_uComposeTarget)
            {
                m_select_position = temp2;
                break;
            }
            temp2++;
        }

        returnBack(m_select_position, -1);
    }

    /// <summary>
    /// 熔炼模块点击合成按钮
    /// </summary>
    private void onSyntheticClick()
    {
        // Sends a compose request for the selected target after two checks. A full fabao bag opens
        // a two-button box handled by CostEnergyCallBack, and a target with any incomplete
        // fragment only gets a tip.
        if (GameCommon.checkBagFull(Item.ItemType.Fabao))
        {
            string[] btStr = { StringManager.GetString("GAIZAO_BAG"), StringManager.GetString("SELL") };
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), btStr, CostEnergyCallBack, "", true, false);
            return;
        }
        if (GuideManager.GetGuideListID() == 28)
        {
            GuideManager.CompleteGuide(28);
            GuideManager.StartGuideList(0);
        }

        int temp2 = 0;

        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();
        if (keys.Count <= 0)
        {
            return;
        }
        foreach (uint key in keys)
        {
            if (temp2 == m_select_position)
            {
                bool isCanSythetic = isOneKeyRobOverByALLid(key);
                if (!isCanSythetic)
                {
                    TipsManage.ShowTips(StringManager.GetString("HECHENG_ENERGY_TIPS"));
                    break;
                }

                // With m_isCanRefresh false, OnUpdateFaBaoSp ignores commodity events until
                // refreshBySynthetic sets it back after the animation, so the list is not rebuilt
                // mid-animation.
                m_isCanRefresh = false;
                CS_InventoryItemSPCompose cs = new CS_InventoryItemSPCompose();
                cs.defineid = key;
                Network.Send(cs);
                PostInfo.Post(PostInfo.EPostType.COMPOSE_SP);
                break;
            }
            temp2++;
        }
    }

    /// <summary>
    /// Shows a tip effect when the selected target is fully collected: the one matching the visible
    /// compose button variant, chosen by the same guide and level test as showPanelInfo. Both
    /// effects hide otherwise.
    /// </summary>
    private void judgeCanSynthetic()
    {
        int temp2 = 0;
        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();

        if (keys.Count <= 0)
        {
            return;
        }

        OpenLimit.LimitItem remmber = OpenLimit.GetOpenLimit(10);
        bool isShow = true;
        if (isShow && GuideManager.GuideExist(28) && remmber != null && remmber.m_nOpenLevel >= RoleInfo.m_uLevel)
        {
            isShow = false;
        }

        foreach (uint key in keys)
        {
            if (temp2 == m_select_position)
            {
                bool isCanSythetic = isOneKeyRobOverByALLid(key);
                if (!isCanSythetic)
                {
                    m_syntheticEffectTips.SetVisible(false);
                    m_syntheticEffectTips1.SetVisible(false);
                }
                else
                {
                    m_syntheticEffectTips.SetVisible(isShow);
                    m_syntheticEffectTips1.SetVisible(!isShow);
                }

                break;
            }
            temp2++;
        }
    }

    /// <summary>
    /// Returns the lowest-ID fragment of the target that is missing or short, or 0 when all are
    /// complete. The stored list is sorted by ID in place, so later slot layouts in
    /// OnSelfSPClickIcon place fragments in ID order.
    /// </summary>
    internal uint getCanRobSPid(uint equipId)
    {
        uint returnSPId = 0;
        List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[equipId];
        mySPData.Sort(delegate (RoleItem.CommodityItem a, RoleItem.CommodityItem b)
        {
            if (a.m_Config.m_uID < b.m_Config.m_uID)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
        if (mySPData != null)
        {
            for (int i = 0; i < mySPData.Count; i++)
            {
                if (mySPData[i].m_uCount <= 0 || mySPData[i].m_uCount < mySPData[i].m_Config.m_uNeedComposeNum)
                {
                    returnSPId = mySPData[i].m_Config.m_uID;
                    break;
                }
            }
        }
        return returnSPId;
    }

    /// <summary>
    /// 自己是否已经拿满ID对应的相印
    /// </summary>
    /// <param name="energyId"></param>
    /// <returns></returns>
    internal bool isOneKeyRobOverByALLid(uint energyId)
    {
        // True when each fragment count is above 0 and at least its requirement, so a fragment
        // with requirement 0 still needs one copy. An empty list gives true.
        List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[energyId];
        for (int i = 0; i < mySPData.Count; i++)
        {
            if (mySPData[i].m_uCount <= 0 || mySPData[i].m_uCount < mySPData[i].m_Config.m_uNeedComposeNum)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Given a fragment ID, returns the next missing or short fragment of the same target after it
    /// in ID order; returns 0 if there is none or the given fragment is last. If the player holds
    /// none of the given fragment, that same ID comes back. Example: with fragments A &lt; B &lt;
    /// C, B complete and C short, asking for A returns C. It also sorts the stored list in place.
    /// </summary>
    internal uint isOneKeyRobOver(uint energyId)
    {
        uint returnSPId = 0;

        RoleItem.CommodityItem info = RoleItem.GetPlayerCommodity(energyId);
        if (info == null)
        {
            return energyId;
        }
        List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[info.m_Config.m_uComposeTarget];
        mySPData.Sort(delegate (RoleItem.CommodityItem a, RoleItem.CommodityItem b)
        {
            if (a.m_Config.m_uID < b.m_Config.m_uID)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
        int k = 0;
        if (mySPData != null)
        {
            for (int i = 0; i < mySPData.Count; i++)
            {
                k++;
                if (mySPData[i].m_Config.m_uID == energyId)
                {
                    if (k == mySPData.Count)
                    {
                        returnSPId = 0;
                        break;
                    }
                    for (int j = i + 1; j < mySPData.Count; j++)
                    {
                        if (mySPData[j].m_uCount <= 0 || mySPData[j].m_uCount < mySPData[j].m_Config.m_uNeedComposeNum)
                        {
                            returnSPId = mySPData[j].m_Config.m_uID;
                            return returnSPId;
                        }
                    }
                    returnSPId = 0;
                    break;
                }
            }
        }
        return returnSPId;
    }

    /// <summary>
    /// Remaining avoid-war seconds are the stored end time minus server time, clamped at 0. An end
    /// time of 0 or missing data gives 0 and an empty label.
    /// </summary>
    internal void refreshAvoidWarTime()
    {
        OneComData data = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mz);
        if (data != null)
        {
            m_left_time = 0;
            uint endTime = data.dnumber;
            if (endTime != 0)
            {
                m_left_time = (int)(endTime - RoleInfo.getServerTimeNow());
            }
            if (m_left_time < 0)
            {
                m_left_time = 0;
            }
        }
        else
        {
            m_left_time = 0;
        }
        if (m_left_time > 0)
        {
            string timeLeft = GameCommon.GetTimeStringByNum(m_left_time);
            m_avoidWarTime.SetText(timeLeft);
        }
        else
        {
            m_avoidWarTime.SetText("");
        }
    }
 
    /// <summary>
    /// 一键抢精力返回
    /// </summary>
    internal void OnUpdateOneKeyRobResult(tMulctAllResult result)
    {
        // On a success ID with error code 0, the matching fragment's local count goes up by one
        // without re-reading inventory, and then the list and view are rebuilt.
        if (result.success > 0 && result.errorcode == 0)
        {
            ItemCommodity.Config info = ItemCommodity.GetCommodity(result.success);
            if (info != null)
            {
                List<RoleItem.CommodityItem> mySPData1 = (List<RoleItem.CommodityItem>)m_myselfEnergy[info.m_uComposeTarget];
                if (mySPData1 != null)
                {
                    for (int j = 0; j < mySPData1.Count; j++)
                    {
                        if (mySPData1[j].m_Config.m_uID == result.success)
                        {
                            mySPData1[j].m_uCount = mySPData1[j].m_uCount + 1;
                            break;
                        }
                    }
                }
            }
            refreshMyselfSp();
        }
    }

    /// <summary>
    /// Server返回抢精力信息
    /// </summary>
    /// <param name="p"></param>
    void OnUpdateSPComposeResult(GaldevioPacket p)
    {
        // A nonzero defineid records the composed ID and uuid, loads effect 145 on every filled
        // slot, starts the 0.5 s first animation stage and sets all buttons to state 2. A zero
        // defineid changes nothing.
        SC_InventoryItemSPCompose packet = new SC_InventoryItemSPCompose(p);
        if (packet == null)
        {
            return;

        }
        if (packet.defineid != 0)
        {
            AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");
            m_equipSyntheticId = packet.defineid;
            m_equipSyntheticUUid = packet.uuid;
            for (int i = 0; i < m_playObject.Count; i++)
            {
                m_playObject[i].LoadUIEffect(145);
            }
            //回收动画
            m_palyFirstAnimationTime = m_palyFirstAnimationTimeTotalTime;
            setAllBtnVisible(false);
            if (GuideManager.GetGuideListID() == 29)
            {
                GuideManager.StartGuideList(0);
            }
        }
    }

    /// <summary>
    /// Server返回熔炼信息
    /// </summary>
    /// <param name="p"></param>
    void OnUpdateSPRongLianResult(GaldevioPacket p)
    {
        // Error codes 1 to 5 map to tips; other codes stay silent. Success plays effect 30 and
        // starts the 1.5 s delay before refreshBysmeltingSuccess.
        SC_FabaoMulctRongLianRet packet = new SC_FabaoMulctRongLianRet(p);
        if (packet == null)
        {
            return;
        }
        if (packet.errorcode != 0)
        {
            switch (packet.errorcode)
            {
                case 1:
                    TipsManage.ShowTips(StringManager.GetString("ZHANSHIBUZU"));
                    break;
                case 2:
                    TipsManage.ShowTips(StringManager.GetString("SMELTING_TIPS1"));
                    break;
                case 3:
                    TipsManage.ShowTips(StringManager.GetString("SMELTING_TIPS2"));
                    break;
                case 4:
                    TipsManage.ShowTips(StringManager.GetString("SMELTING_TIPS3"));
                    break;
                case 5:
                    TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_LEVEL_LIMIT"));
                    break;
                default:
                    break;
            }
        } else
        {
            if (m_effectSuccess != null) m_effectSuccess.LoadUIEffect(30);
            m_closeRongLianLeftTime = 1.5f;
        }
    }

    /// <summary>
    /// 从动画还原出来
    /// </summary>
    private void refreshBySynthetic()
    {
        // End of the compose chain. It re-enables commodity refreshes, resets button states and
        // clears the selection so that createSelfDebrisUI may auto-select a complete entry. It
        // then reloads candidates and counts, rebuilds the view, and finally zeroes
        // m_equipSyntheticId, so a repeated flag does nothing.
        if (m_equipSyntheticId == 0)
        {
            return;
        }
        m_isCanRefresh = true;
        setAllBtnVisible(true);
        RoleDuplicate.UpdateGuideList();
        m_select_position = -1;
        getOrangeEnergyItem();
        getMySpDataFormSever();
        refreshMyselfSp();
        refreshAvoidWarTime();
        m_equipSyntheticId = 0;
    }

    /// <summary>
    /// Reloads everything and shows info1, then restores the slider to juli, since the reload and
    /// the selection may have moved it.
    /// </summary>
    internal void refreshByPosition(ItemFabao.Config info1, float juli)
    {
        getOrangeEnergyItem();
        getMySpDataFormSever();
        refreshMyselfSp();
        refreshAvoidWarTime();
        OnSelfSPClickIcon(info1);
        m_selfDebris.m_Scroll.SetSlider(juli, 0, false);
    }

    /// <summary>
    /// 精力和理个精通中正数更新
    /// </summary>
    private void OnRefreshJingLi()
    {
        PartnerAutoInc.AutoIncConfig info1 = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);
        string colorStr = RoleInfo.m_uStrength == 0 ? "#cff0000" : "#c00f02a";
    }

    /// <summary>
    /// In smelting mode it stops after rebuilding the list, because showPanelInfo would recreate
    /// the smelting panel there and drop the added fabao.
    /// </summary>
    private void OnUpdateFaBaoSp()
    {
        if (!m_isCanRefresh)
        {
            return;
        }

        getMySpDataFormSever();
        createSelfDebrisUI();

        if (m_type == UIEnergyType.UIEnergyType_rl)
        {
            return;
        }

        showPanelInfo();
    }

    /// <summary>
    /// Only sets a flag. getBackGameObject consumes it, and that method acts only on its first
    /// call.
    /// </summary>
    internal void showSPbyRoleItemCommodityItem()
    {
        m_isBattle = true;
    }

    /// <summary>
    /// Selects the target that contains fragment UIEnergyBattleManager.m_spDataID and, if the
    /// player holds none of that fragment, opens the rob panel for it. The break only leaves the
    /// inner loop; clearing the ID is what stops later targets from matching.
    /// </summary>
    private void showBattleSp()
    {
        if (UIEnergyBattleManager.m_spDataID == 0)
        {
            return;
        }
        if (UIEnergyBattleManager.m_spDataID != 0)
        {
            System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
            keys.Sort();
            keys.Reverse();

            if (keys.Count <= 0)
            {
                return;
            }

            foreach (uint key in keys)
            {
                ItemFabao.Config info1 = ItemFabao.GetFabao(key);
                if (info1 != null)
                {
                    List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[key];
                    for (int i = 0; i < mySPData.Count; i++)
                    {
                        if (mySPData[i].m_Config.m_uID == UIEnergyBattleManager.m_spDataID)
                        {
                            OnSelfSPClickIcon(info1);
                            uint count = RoleItem.GetPlayerCommodityCount(UIEnergyBattleManager.m_spDataID);
                            if(count == 0)
                            {
                                OnSPClickIcon(mySPData[i], 0);
                            }
                            
                            UIEnergyBattleManager.m_spDataID = 0;
                            
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets every button to state 0 when given true and to state 2 when given false. It also
    /// toggles the type image and the center icon's click flag, and tells the money bar to hold
    /// messages while given false.
    /// </summary>
    private void setAllBtnVisible(bool isVisible)
    {
        if (isVisible)
        {
            m_closeUi.SetState(0);
            m_AvoidWar.SetState(0);
            m_smelting.SetState(0);
            m_oneKeyRob.SetState(0);
            m_up.SetState(0);
            m_down.SetState(0);
            m_synthetic.SetState(0);
            m_synthetic1.SetState(0);
            m_energyAwards.SetState(0);
            m_backMain.SetState(0);
            m_energySpIcon[6].m_UserData = true;
            m_fangGongImagt.SetVisible(true);
        }
        else
        {
            m_closeUi.SetState(2);
            m_AvoidWar.SetState(2);
            m_smelting.SetState(2);
            m_oneKeyRob.SetState(2);
            m_up.SetState(2);
            m_down.SetState(2);
            m_synthetic.SetState(2);
            m_synthetic1.SetState(2);
            m_energyAwards.SetState(2);
            m_backMain.SetState(2);
            m_fangGongImagt.SetVisible(false);
            m_energySpIcon[6].m_UserData = false;
        }
        if (IGameUI<UIMoneyInfoList>.Instance(false) != null)
        {
            IGameUI<UIMoneyInfoList>.Instance(false).HoldPanelMsg(!isVisible);
        }
    }

    /// <summary>
    /// 背包已满回调
    /// </summary>
    private void CostEnergyCallBack(int btnIdnex)
    {
        // Button 0 (GAIZAO_BAG) closes this window and opens ItemFabaoQianghua. Button 1 (SELL)
        // closes it and opens the bag on its fabao tab. Any other index does nothing.
        if (btnIdnex == 0)
        {
            IGameUI<UIEnergy>.Close();
            IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
            //出售炼化
        }
        else if (btnIdnex == 1)
        {
            IGameUI<UIEnergy>.Close();
            IGameUI<BagMain>.Instance().switchBagType(Item.ItemType.Fabao);

        }
    }

    /// <summary>
    /// Clears skip history and all windows before showing the main UI.
    /// </summary>
    private void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }

    /// <summary>
    /// Shows four currency types on the shared money bar and parents the bar to this panel.
    /// </summary>
    internal void showTopMoney(bool isAnimation)
    {
        List<UIMoneyInfoList.MoneyType> temp = new List<UIMoneyInfoList.MoneyType>();
        temp.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        temp.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
        temp.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        temp.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(temp, 250f, -5f, isAnimation);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    /// <summary>
    /// Selects the first target, in descending ID order, that has a fragment the inventory holds
    /// none of; this uses RoleItem counts, not the local counts. The guide step renwulveduo01 is
    /// then moved over the first slot below its requirement, and guide list 65 starts.
    /// </summary>
    internal void ShowTaskEnergy()
    {
        System.Collections.ArrayList keys = new System.Collections.ArrayList(m_myselfEnergy.Keys);
        keys.Sort();
        keys.Reverse();
        if (keys.Count <= 0)
        {
            return;
        }
        bool isShow = false;
        foreach (uint key in keys)
        {
            ItemFabao.Config data = ItemFabao.GetFabao(key);
            if (data != null)
            {
                List<RoleItem.CommodityItem> mySPData = (List<RoleItem.CommodityItem>)m_myselfEnergy[key];
                for (int i = 0; i < mySPData.Count; i++)
                {
                    uint SP_COUNT = RoleItem.GetPlayerCommodityCount(mySPData[i].m_Config.m_uID);
                    if (SP_COUNT == 0)
                    {
                        OnSelfSPClickIcon(data);
                        isShow = true;
                        break;
                    }
                }
            }
            if (isShow)
            {
                break;
            }
        }
        if (isShow)
        {
            GuideManager.GuideStepData gsd = GuideManager.GetGuideStep("renwulveduo01");
            if (gsd != null)
            {
                UIIcon tempICON = null;
                for (int i = 0; i < m_energySp_NumText.Length; i++)
                {
                    if (m_energySp_NumText[i].m_UserData != null)
                    {
                        if ((bool)m_energySp_NumText[i].m_UserData == false)
                        {
                            if (i < m_energySpIcon.Length)
                            {
                                tempICON = m_energySpIcon[i];
                                break;
                            }
                        }
                    }
                }
                if (tempICON != null)
                {
                    float width = gsd.m_rcClick.GetWidth();
                    float heigth = gsd.m_rcClick.GetHeight();
                    UIRect uir = new UIRect();
                    // Example: icon init x 100 and width 80, list x 20, panel x 0 and click width
                    // 60 give left 100 + 20 + 0 + (80 - 60) * 0.5 = 130 and right 190. The click
                    // effect is then centered at x 160.
                    uir.m_fLeft = tempICON.m_fInitX + m_mySp.m_fInitX + m_uiPanel.m_fX + (tempICON.m_fInitWidth - width) * 0.5f;
                    uir.m_fTop = tempICON.m_fInitY + m_mySp.m_fInitY + m_uiPanel.m_fY + (tempICON.m_fInitHeight - heigth) * 0.5f;
                    uir.m_fRight = uir.m_fLeft + width;
                    uir.m_fBottom = uir.m_fTop + heigth;
                    gsd.m_rcClick = uir;
                    for (int i = 0; i < gsd.m_Render.Length; i++)
                    {
                        GuideManager.GuideRender gr = gsd.m_Render[i];
                        if (gr != null && gr.m_RenderType == GuideManager.GuideRenderType.Object3D)
                        {
                            GuideManager.GuideObject3D go = (GuideManager.GuideObject3D)gr;
                            if (go.m_strFileName.Contains("effect_guide_dianji"))
                            {
                                go.m_vPos.x = uir.m_fLeft + uir.GetWidth() * 0.5f;
                                go.m_vPos.y = uir.m_fTop + uir.GetHeight() * 0.5f;
                            }
                        }
                    }
                }
            }
            GuideManager.StartGuideList(65);
        }
    }

    /// <summary>
    /// With commodity 40019 in inventory, opens the use panel for it; otherwise opens the buy panel
    /// with the avoid-war box type.
    /// </summary>
    private void OnBuyClick()
    {
        RoleItem.CommodityItem info = RoleItem.GetPlayerCommodity(40019);
        if (info != null)
        {
            IGameUI<UIBuyItem>.Instance().showBagUsePanelInfo(info, EItemBuyType.EItemBuyType_0);
        }
        else
        {

            IGameUI<UIBuyItem>.Instance().showBagUsePanelInfo(null, EItemBuyType.EItemBuyType_AVOIDWAR_BOX);
        }
    }

    void BuyGoods(uint id, uint selNum)
    {
        if (selNum > 999)
            selNum = 999;
        Network.Send(new CS_StoreBuyGoods() { id = id, num = selNum });
    }

    /// <summary>
    /// The shop dot shows when a nonzero stack of 40019 is held.
    /// </summary>
    void JudgeOwnBox()
    {
        RoleItem.CommodityItem info = RoleItem.GetPlayerCommodity(40019);
        if (info != null && info.m_uCount != 0)
        {
            m_buyRed.SetVisible(true);
        }
        else
        {
            m_buyRed.SetVisible(false);
        }
    }

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIButton m_smelting = null;
    internal UIList m_selfDebris = null;
    internal UIEnergyType m_type = UIEnergyType.UIEnergyType_sp;
    private bool m_isNeedRefresh = false;
    private UIButton m_oneKeyRob = null;//一键抢精力
    private UIText m_oneKeyRobLabel = null;
    private UIText m_sysLabel = null;
    private UIText m_sysLabel1 = null;
    private UIButton m_up = null;
    private UIButton m_down = null;
    private bool m_isReturnBack = false;
    private float m_juli2 = 0;
    private int m_backPosition = 0;
    /// <summary>
    /// Index into the m_myselfEnergy keys sorted in descending order, matching list line order. -1
    /// means none chosen, and most readers then fall back to index 0.
    /// </summary>
    internal int m_select_position = -1;
    /// <summary>
    /// Maps target fabao ID to a List&lt;uint&gt; of fragment commodity IDs, built once from
    /// configuration.
    /// </summary>
    internal System.Collections.Hashtable m_EnergyCompleteData = new System.Collections.Hashtable();
    /// <summary>
    /// Maps target fabao ID to a List&lt;RoleItem.CommodityItem&gt; holding the local counts;
    /// getMySpDataFormSever rebuilds it.
    /// </summary>
    private System.Collections.Hashtable m_myselfEnergy = new System.Collections.Hashtable();
    /// <summary>
    /// Keys 0 to 3 hold the four smelting option configs.
    /// </summary>
    private System.Collections.Hashtable m_smeltingSpData = new System.Collections.Hashtable();
    /// <summary>
    /// Maps quality to a List&lt;uint&gt; of slot positions; see addMustNeedHidePos.
    /// </summary>
    private System.Collections.Hashtable m_mustHideSpIconPos = new System.Collections.Hashtable();
    private UIButton m_keyPlunder = null;
    private UIButton m_synthetic = null;
    private UIButton m_synthetic1 = null;
    private UIObject3D m_syntheticEffectTips = null;
    private UIObject3D m_syntheticEffectTips1 = null;
    private UIButton m_AvoidWar = null;
    private UIText m_avoidWarTime = null;
    private UIImage m_avoidWarBackImage = null;
    private UIText[] m_energySp_NumText = new UIText[6];
    /// <summary>
    /// Seven entries: 0 to 5 are fragment slots and 6 is the center target.
    /// </summary>
    private UIIcon[] m_energySpIcon = new UIIcon[7];
    private UIIcon[] m_energySpHuiImage = new UIIcon[6];
    private UIText[] m_energySp_NameText = new UIText[6];
    private UIIcon[] m_energySpBackImage = new UIIcon[6];
    private UIObject3D[] m_energyEeffect = new UIObject3D[7];
    /// <summary>
    /// Baseline rects taken in OnSelfSPClickIcon and read by playBuSyntheticAnimFirst.
    /// </summary>
    private UIRect[] m_energyRect = new UIRect[7];
    private UIRect[] m_energySpHuiImageRect = new UIRect[6];
    private UIRect[] m_energySpBackImageRect = new UIRect[6];
    private UIText m_energy_name = null;
    private UIText m_energy_shuxing = null;
    private int m_left_time = 0;//免战牌剩余时间
    /// <summary>
    /// Fraction of a second accumulated by checkAvoidWarLeftTime.
    /// </summary>
    private float m_add_time = 0.0f;//免战牌剩余时间
    private UIPanel m_uiPanel_smelting = null;
    private UIIcon[] m_SmeltingSp_backImage = new UIIcon[4];
    private UIButton[] m_SmeltingSp_btn = new UIButton[4];
    private UIIcon[] m_SmeltingSp_itemImage = new UIIcon[4];
    private UIImage[] m_SmeltingSp_itemSelect = new UIImage[4];
    private UIText[] m_SmeltingSp_NM = new UIText[4];
    private UIIcon m_SmeltingItme = null;
    private UIText m_SmeltingSp_name = null;
    private UIText m_SmeltingSp_item_name = null;
    private UIText m_SmeltingSp_item_effectDes = null;
    private UIText m_SmeltingSp_item_tips = null;
    private UIIcon m_SmeltingItem_backImage = null;
    private UIIcon m_SmeltingItem_image = null;
    private UIIcon m_SmeltingSpbackImage = null;
    private UIIcon m_SmeltingSpImage = null;
    private UIImage M_SmeltingCastImage = null;
    private UIText m_SmeltingCastNum = null;
    private UIButton m_SmeltingZiDongTianJia = null;
    private UIText m_SmeltingZiDongTianJiaLabel = null;
    private UIButton m_SmeltingRongLian = null;
    private UIText m_SmeltingRongLianLabel = null;
    private UIObject3D m_canSyntheticSP = null;
    private UIObject3D m_effectSuccess = null;
    private UIText m_add_name = null;
    private UIText m_get_name = null;
    private UIButton m_smelting_close = null;
    /// <summary>
    /// The fabao chosen for smelting; null until one is added, and reset whenever smelting mode is
    /// entered.
    /// </summary>
    private RoleItem.FabaoItem m_addEquipData = null;
    /// <summary>
    /// The chosen smelting option, sent as defineid.
    /// </summary>
    private ItemCommodity.Config m_smeltingToSp = null;
    private List<RoleItem.FabaoItem> m_orangeItemDatas = new List<RoleItem.FabaoItem>();
    private float m_closeRongLianLeftTime = 0;
    private bool m_isRefreshBuSynthetic = false;
    private float m_leftRefreshBuSynthetic_time = 0;
    /// <summary>
    /// Composed ID from the compose reply; refreshBySynthetic does nothing while it is 0.
    /// </summary>
    private uint m_equipSyntheticId = 0;
    private string m_equipSyntheticUUid = "";

    internal bool m_smeltingRefresh = false;
    private bool m_isFirstShow = false;
    private UIImage m_fangGongImagt = null;
    private bool isGetBgGameObject = false;//是否获取后台物体

    private float m_palyFirstAnimationTime = 0;//第一个播放动画
    /// <summary>
    /// Length of the first stage, also the denominator of its easing.
    /// </summary>
    private float m_palyFirstAnimationTimeTotalTime = 0.5f;//第一个播放动画

    private float m_centerPalyFirstAnimationTime = 0;//第一个播放动画
    /// <summary>
    /// Length of the center-effect stage.
    /// </summary>
    private float m_centerPalyFirstAnimationTimeTotalTime = 0.6f;//第一个播放动画
    private bool m_isAddTrue = false;
    private bool m_isBattle = false;
    //播放精力动画
    UnityEngine.Vector2[][] m_uv = new UnityEngine.Vector2[6][];
    UnityEngine.Vector2[][] m_uv1 = new UnityEngine.Vector2[1][];

    /// <summary>
    /// False from the compose request until refreshBySynthetic.
    /// </summary>
    private bool m_isCanRefresh = true;//是否刷新
    /// <summary>
    /// Used as a slider value, with 0 meaning nothing to restore.
    /// </summary>
    internal float m_isBackCome = 0;//是否从其他界面回来
    private UIButton m_energyAwards = null;//精力刷新星石
    private UIImage m_energyAwardsReddot = null;//精力刷新星石
    private UIList m_mySp = null;
    /// <summary>
    /// Filled slot effects of the shown target, animated on compose and destroyed when the first
    /// stage ends.
    /// </summary>
    private List<UIObject3D> m_playObject = new List<UIObject3D>();
    //返回主界面
    private UIButton m_backMain = null;

    //购买免战棒
    private UIButton m_buyItem = null;
    private UIImage m_buyRed = null;
}
