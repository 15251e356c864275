/*
 * Runs a panel for composing Awakening items from recipe strings of the form
 * "id|coin-materialId|count-...". ShowCompose parses the recipe of the shown item, adds it to a
 * breadcrumb list (m_listTarget) and fills one row with the result and its materials. Clicking a
 * material drills into its own recipe, or into ShowGetway when it has none. Compose sends a
 * request for m_uEquipID, and one-key compose queues every needed sub-composition and sends them
 * one reply at a time. A successful reply for the shown item starts a timed effect that OnUpdate
 * plays in three phases, then trims the breadcrumb back to m_uTargetEquipID and redisplays it or
 * closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIPartnerGuWuCompose : IGameUI<UIPartnerGuWuCompose>
{
    private UIPanel m_uiPanel;
    private UIText m_txtCostMoney;
    private UIList m_listTarget;
    private UIList m_listCompose;
    private UIList m_lisetGetWay;

    protected override void OnCreate()
    {
        // Compose replies arrive here whether they came from a single compose or from a one-key
        // chain.
        base.Register(6152, new Network.NetworkMessageCallBack(this.OnMessageComposeResult));

        m_uiPanel = UIManager.CreatePanel("ui/uipartnerguwuequipcompose.xml");
        m_uiPanel.SetCallBack("btn_close", new UIManager.UICallBackDelegate(this.OnButtonClose), UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_ok", new UIManager.UICallBackDelegate(this.OnClickCompoeOk), UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_one_key", new UIManager.UICallBackDelegate(this.OnClickOneKeyCompoe), UIObject.UIObjectType.TypeMax, null);
        m_txtCostMoney = (UIText)m_uiPanel.GetObject("txt_money", UIObject.UIObjectType.Text);
        m_listTarget = (UIList)m_uiPanel.GetObject("list_target", UIObject.UIObjectType.List);
        m_listCompose = (UIList)m_uiPanel.GetObject("list_compose", UIObject.UIObjectType.List);
        // OnCliclTarget reads m_pSelectElement, so it relies on the list having set the selection
        // before it calls back.
        m_listTarget.m_pCallBack = new UIManager.UICallBackDelegate(this.OnCliclTarget);

        m_lisetGetWay = (UIList)m_uiPanel.GetObject("list_getway", UIObject.UIObjectType.List);

        m_iconItem = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_item_name", UIObject.UIObjectType.Text);
        m_txtNum = (UIText)m_uiPanel.GetObject("txt_item_num", UIObject.UIObjectType.Text);
        m_txtInfo = (UIText)m_uiPanel.GetObject("txt_item_info", UIObject.UIObjectType.Text);
        m_txtHP = (UIText)m_uiPanel.GetObject("txt_item_hp", UIObject.UIObjectType.Text);
        m_txtATK = (UIText)m_uiPanel.GetObject("txt_item_atk", UIObject.UIObjectType.Text);
        m_txtDef = (UIText)m_uiPanel.GetObject("txt_item_def", UIObject.UIObjectType.Text);
        m_txtMDef = (UIText)m_uiPanel.GetObject("txt_item_mdef", UIObject.UIObjectType.Text);

        // Only ShowGetway turns these on, and ShowCompose turns them off again.
        m_uiPanel.SetObjectVisible("image_jiantou_left", false);
        m_uiPanel.SetObjectVisible("image_jiantou_right", false);
        m_uiPanel.SetObjectVisible("txt_getway_title", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Does nothing unless ShowComposeEffect has set m_bUpdateCompsoeEffect. The timeline runs on
    /// GameRoot.m_fTimeSinceGameStart against m_fEffectStartTime0 and m_fEffectStartTime1.
    /// </summary>
    internal override void OnUpdate()
    {
        //刷新装备合成特效            
        if (m_bUpdateCompsoeEffect)
        {
            //特效刷新，延迟时间到了后开始
            if (m_effectCompose.Count > 1)
            {
                //第一个阶段，飞向碎片特效
                if (GameRoot.m_fTimeSinceGameStart < m_fEffectStartTime0)
                {
                    // Elapsed fraction of the first phase. With delay 1, start0 11 and the clock
                    // at 10.5, curLerpTime = 1 - (11 - 10.5) = 0.5, so each material effect sits
                    // halfway to the target effect.
                    float curLerpTime = m_fEffectDelayTime - (m_fEffectStartTime0 - GameRoot.m_fTimeSinceGameStart);
                    Vector2 pos = new Vector2();
                    Vector2 pos1 = new Vector2();
                    Vector2 lerpPos = new Vector2();
                    // Positions are the effects' initial offsets plus the list's current left/top,
                    // so the flight follows the list's placement.
                    pos.x = m_effectCompose[0].m_fInitX + m_listCompose.m_Rect.m_fLeft;
                    pos.y = m_effectCompose[0].m_fInitY + m_listCompose.m_Rect.m_fTop;
                    for (int i = 1; i < m_effectCompose.Count; ++i)
                    {
                        pos1.x = m_effectCompose[i].m_fInitX + m_listCompose.m_Rect.m_fLeft;
                        pos1.y = m_effectCompose[i].m_fInitY + m_listCompose.m_Rect.m_fTop;
                        lerpPos = Vector2.Lerp(pos1, pos, curLerpTime / m_fEffectDelayTime);
                        m_effectCompose[i].SetPosition(lerpPos.x, lerpPos.y);
                    }
                }
                else if (GameRoot.m_fTimeSinceGameStart > m_fEffectStartTime0 && GameRoot.m_fTimeSinceGameStart < m_fEffectStartTime1)
                {
                    //第2个阶段，合成特效
                    m_effectCompose[0].LoadUIEffect(16, 0);
                    // Moving the phase boundary to start1 makes this branch's condition false on
                    // the following frames.
                    m_fEffectStartTime0 = m_fEffectStartTime1;
                }
                else if (GameRoot.m_fTimeSinceGameStart > m_fEffectStartTime1)
                {
                    //第3个阶段，刷新合成序列
                    AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
                    // Releases the message hold set in OnMessageComposeResult, so the panel takes
                    // input again.
                    m_uiPanel.m_bHoldPanelMessage = false;
                    m_bUpdateCompsoeEffect = false;

                    // The effect objects belong to the compose row. They are destroyed here and
                    // the list is emptied so the next ShowCompose starts from index 0.
                    for (int i = 0; i < m_effectCompose.Count; ++i)
                    {
                        if (m_effectCompose[i] != null)
                            m_effectCompose[i].Destroy();
                    }
                    m_fEffectStartTime0 = 0;
                    m_fEffectStartTime1 = 0;
                    m_effectCompose.Clear();

                    // m_uTargetEquipID stays 0 until a compose or one-key click records one. With
                    // nothing to return to, the panel just closes.
                    if (m_uTargetEquipID == 0)
                    {
                        Close(false);
                        return;
                    }
                    // The target equals the shown item only when that item is the first breadcrumb
                    // entry, so the whole chain is done. The owner panel is told and this one
                    // closes.
                    if (UIPartnerGuWu.Instance(false) != null && m_uTargetEquipID == m_uEquipID)
                    {
                        UIPartnerGuWu.Instance(false).ComposeSuccesed(m_uEquipID);
                        Close(false);
                        return;
                    }
                    // Pops entries from the end down to and including the target, and ShowCompose
                    // appends it again with fresh counts. With [A,B,C] and target B, C and B are
                    // removed and ShowCompose(B) gives [A,B].
                    for (int i = m_listTarget.m_ListElement.Count - 1; i >= 0; --i)
                    {
                        uint id = (uint)m_listTarget.m_ListElement[i].m_UserData;
                        m_listTarget.RemoveLine(m_listTarget.m_ListElement[i], true);
                        if (id == m_uTargetEquipID)
                            break;
                    }
                    this.ShowCompose(m_uTargetEquipID);
                }
            }
        }

    }

    private void OnButtonClose()
    {
        Close(false);
    }

    /// <summary>
    /// Index 0 is the result's effect and index i+1 is material slot i's effect. OnUpdate and
    /// ShowComposeEffect depend on this order.
    /// </summary>
    List<UIObject3D> m_effectCompose = new List<UIObject3D>();
    UIIcon m_iconItem = null;
    UIText m_txtName = null;
    UIText m_txtNum = null;
    UIText m_txtInfo = null;
    UIText m_txtHP = null;
    UIText m_txtATK = null;
    UIText m_txtDef = null;
    UIText m_txtMDef = null;
    bool m_bUpdateCompsoeEffect = false;
    /// <summary>
    /// Both flags are recomputed by each ShowCompose and gate OnClickCompoeOk.
    /// </summary>
    bool m_bMaterialEnough = true;
    bool m_bMoneyEnough = true;
    float m_fEffectDelayTime = 1.0f;    //每个特效流转时间
    float m_fEffectStartTime0 = 0;      //下个特效开始时间
    float m_fEffectStartTime1 = 0;      //下下个开始时间
    /// <summary>
    /// Target-list element size at the previous show. It tells whether the list grew, which decides
    /// whether the scroll animates.
    /// </summary>
    float m_fLastTargetListValue = 0;
    /// <summary>
    /// Used for a one-second guard against repeated compose clicks.
    /// </summary>
    float m_fClickComposeTime = 0; //最后一次点击时间
    /// <summary>
    /// Item currently shown. While it is 0 (first show only), ShowCompose also fills the header
    /// icon and stats.
    /// </summary>
    uint m_uEquipID = 0;
    /// <summary>
    /// Breadcrumb entry to return to after a successful compose. It is set by both compose buttons.
    /// </summary>
    uint m_uTargetEquipID = 0;
    uint m_wayCount = 0;
    Item.Config m_config = null;

    /// <summary>
    /// Rebuilds the compose view for uID. It undoes the 50-unit shift and the hidden buttons that
    /// ShowGetway applies.
    /// </summary>
    internal void ShowCompose(uint uID)
    {
        m_listCompose.Clear();
        m_effectCompose.Clear();
        m_lisetGetWay.Clear();
        m_lisetGetWay.SetVisible(false);
        m_listCompose.m_bRollEnable = false;
        m_listCompose.m_Rect.m_fTop = m_listCompose.m_fInitY;
        m_listCompose.m_Rect.m_fBottom = m_listCompose.m_fInitY + m_listCompose.m_fInitHeight;
        m_uiPanel.SetObjectVisible("image_jiantou_left", false);
        m_uiPanel.SetObjectVisible("image_jiantou_right", false);
        m_uiPanel.SetObjectVisible("txt_getway_title", false);
        m_uiPanel.SetObjectVisible("btn_ok", true);
        m_uiPanel.SetObjectVisible("txt_ok", true);
        m_uiPanel.SetObjectVisible("imageMoney", true);
        m_uiPanel.SetObjectVisible("txt_money", true);
        m_uiPanel.SetObjectVisible("btn_one_key", true);
        m_uiPanel.SetObjectVisible("txt_one_key", true);

        //step.1 show target
        ItemCommodity.Config targetData = ItemCommodity.GetCommodity(uID);
        // Only Awakening items are displayed. Any other or unknown id leaves just the cleared
        // lists and reset buttons.
        if (targetData != null && targetData.m_Type == Item.ItemType.Awakening)
        {
            if (m_uEquipID == 0)
            {
                m_iconItem.LoadItem(targetData);
                m_txtName.SetText(GameCommon.GetQualityColor(targetData.m_strName, targetData.m_uQuality));
                m_txtNum.SetText(StringManager.GetString("HAS_WORD") + ":" + GameCommon.changeWan(RoleItem.GetPlayerCommodityCount(targetData.m_uID)));
                m_txtInfo.SetText(targetData.m_strDesc);

                //format：HP; ATK; PDEF; MDEF
                if (targetData.m_strAttr != "none")
                {
                    // Attributes are four '-'-separated numbers in HP, attack, physical-defence
                    // and magic-defence order. "120-30-10-10" shows HP +120. Any other count
                    // leaves the texts unchanged.
                    string[] attrs = targetData.m_strAttr.Split('-');
                    if (attrs.Length == 4)
                    {
                        UInt32 num = Convert.ToUInt32(attrs[0]);
                        m_txtHP.SetText("#ce9e6bb" + StringManager.GetString("CUR_HP") + ": #c00f02a+" + num);
                        num = Convert.ToUInt32(attrs[1]);
                        m_txtATK.SetText("#ce9e6bb" + StringManager.GetString("CUR_ATTC") + ": #c00f02a+" + num);
                        num = Convert.ToUInt32(attrs[2]);
                        m_txtDef.SetText("#ce9e6bb" + StringManager.GetString("CUR_PDEF") + ": #c00f02a+" + num);
                        num = Convert.ToUInt32(attrs[3]);
                        m_txtMDef.SetText("#ce9e6bb" + StringManager.GetString("CUR_MDEF") + ": #c00f02a+" + num);
                    }
                }
            }
            // Set before the recipe check, so ShowGetway and the click handlers also see uID as
            // the shown item.
            m_uEquipID = uID;

            if (targetData.m_strMakeID == "none")
            {
                this.ShowGetway(m_uEquipID);
                return;
            }

            //目标列表
            if (m_listTarget.m_ListElement.Count > 0)
            {
                // The former last entry gets an arrow pointing onward and loses its selection
                // mark.
                int size = m_listTarget.m_ListElement.Count - 1;
                m_listTarget.m_ListElement[size].m_Collection.SetObjectVisible("image_jiantou", true);
                m_listTarget.m_ListElement[size].m_Collection.SetObjectVisible("image_select", false);
            }

            //是否登记过
            bool bReg = false;
            // Prevents duplicate entries when an item already on the trail is shown again, for
            // example after OnCliclTarget has popped entries back to it.
            for (int i = 0; i < m_listTarget.m_ListElement.Count; ++i)
            {
                uint id = (uint)m_listTarget.m_ListElement[i].m_UserData;
                if (id == targetData.m_uID)
                {
                    bReg = true;
                    break;
                }
            }
            if (!bReg)
            {
                UIList.Element item = m_listTarget.AddLine(0);
                UIIcon icon = (UIIcon)item.m_Collection.GetObject("item", UIObject.UIObjectType.Icon);
                icon.LoadItem(targetData);
                item.m_UserData = targetData.m_uID;
                item.m_Collection.SetObjectVisible("image_jiantou", false);
            }
            // Scrolling is enabled past three entries. When the content overflows, the slider
            // animates to the end if the list grew since the last show, otherwise it jumps.
            m_listTarget.m_bRollEnable = m_listTarget.m_ListElement.Count > 3;
            if (m_listTarget.m_fElementSize > m_listTarget.m_fListSize)
            {
                if (m_fLastTargetListValue < m_listTarget.m_fElementSize)
                    m_listTarget.m_Scroll.SetSlider(m_listTarget.m_fElementSize - m_listTarget.m_fListSize, 0.3f);
                else
                    m_listTarget.m_Scroll.SetSlider(m_fLastTargetListValue - m_listTarget.m_fListSize, 0f);
            }
            m_fLastTargetListValue = m_listTarget.m_fElementSize;

            m_bMaterialEnough = true;
            m_bMoneyEnough = true;
            //图谱数据            
            string[] elements = targetData.m_strMakeID.Split('-');
            // The first segment is "resultId|coin". For "9001|500-2001|3-2002|1", the cost is 500
            // and there are two materials.
            string[] info = elements[0].Split('|');

            UInt32 targetId = Convert.ToUInt32(info[0]);
            UInt32 costMoney = Convert.ToUInt32(info[1]);

            string strCostMoney = "#c00f02ax" + costMoney;
            if (costMoney > RoleInfo.m_uMoney)
            {
                m_bMoneyEnough = false;
                strCostMoney = "#cff0000x" + costMoney;
            }
            m_txtCostMoney.SetText(strCostMoney);

            int maxCompose = 0;
            // Picks the row template by material count: 4 gives 0, 3 gives 1, 2 gives 2, and any
            // other count gives 0. The two-material example above gets template 2.
            if (elements.Length - 1 == 4)
                maxCompose = 0;
            else if (elements.Length - 1 == 3)
                maxCompose = 1;
            else if (elements.Length - 1 == 2)
                maxCompose = 2;
            else
                maxCompose = 0;

            UIList.Element ele = m_listCompose.AddLine(maxCompose);


            //Target Item
            UIIcon iconTarget = (UIIcon)ele.m_Collection.GetObject("item", UIObject.UIObjectType.Icon);
            UIText txtTargetName = (UIText)ele.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
            iconTarget.LoadItem(targetData);
            // Clicking the result calls OnCliclGuWuItem with the shown id, which opens the item
            // info popup.
            iconTarget.m_pCallBack = new UIManager.UICallBackDelegate(() => { this.OnCliclGuWuItem(targetData.m_uID); });
            txtTargetName.SetText(GameCommon.GetQualityColor(targetData.m_strName, targetData.m_uQuality));
            UIObject3D effectTarget = (UIObject3D)ele.m_Collection.GetObject("effect", UIObject.UIObjectType.Object3D);
            m_effectCompose.Add(effectTarget);

            // Material slot i uses the controls "item"+i, "itemnum"+i, "txt_name"+i and
            // "effect"+i. This assumes the template has a slot for every material in the recipe.
            for (int i = 0; i < elements.Length - 1; ++i)
            {
                UIIcon icon = (UIIcon)ele.m_Collection.GetObject("item" + i, UIObject.UIObjectType.Icon);
                UIText txtNum = (UIText)ele.m_Collection.GetObject("itemnum" + i, UIObject.UIObjectType.Text);
                UIText txtName = (UIText)ele.m_Collection.GetObject("txt_name" + i, UIObject.UIObjectType.Text);
                string[] element = elements[i + 1].Split('|');

                UInt32 id = Convert.ToUInt32(element[0]);
                UInt32 num = Convert.ToUInt32(element[1]);

                ItemCommodity.Config materialConfig = ItemCommodity.GetCommodity(id);
                icon.LoadItem(materialConfig);
                txtName.SetText(GameCommon.GetQualityColor(materialConfig.m_strName, materialConfig.m_uQuality));
                effectTarget = (UIObject3D)ele.m_Collection.GetObject("effect" + i, UIObject.UIObjectType.Object3D);
                m_effectCompose.Add(effectTarget);

                // Shows "owned/needed", in red when short. Short materials clear
                // m_bMaterialEnough, and every icon drills into its material either way.
                UInt32 uHackNum = RoleItem.GetPlayerCommodityCount(id);
                if (num > uHackNum)
                {
                    txtNum.SetText("#cff0000" + uHackNum + "/" + num);
                    icon.m_pCallBack = new UIManager.UICallBackDelegate(() => { this.OnCliclGuWuItem(materialConfig.m_uID); });
                    m_bMaterialEnough = false;
                }
                else
                {
                    txtNum.SetText("#c00f02a" + uHackNum + "/" + num);
                    icon.m_pCallBack = new UIManager.UICallBackDelegate(() => { this.OnCliclGuWuItem(materialConfig.m_uID); });
                }
            }
        }
    }

    /// <summary>
    /// Starts the material effects and schedules phase 2 at now+delay and phase 3 at now+2×delay.
    /// Called at 10 with delay 1, the times are 11 and 12.
    /// </summary>
    private void ShowComposeEffect()
    {
        for (int i = 1; i < m_effectCompose.Count; ++i)
        {
            m_effectCompose[i].LoadUIEffect(15, 0);
        }
        m_fEffectStartTime0 = GameRoot.m_fTimeSinceGameStart + m_fEffectDelayTime;
        m_fEffectStartTime1 = GameRoot.m_fTimeSinceGameStart + m_fEffectDelayTime * 2;
        m_bUpdateCompsoeEffect = true;

    }

    /// <summary>
    /// Clicking the shown item opens its info popup. An Awakening item without a recipe opens the
    /// acquisition view. Everything else goes to ShowCompose, which appends it to the breadcrumb.
    /// </summary>
    private void OnCliclGuWuItem(uint nDefineID)
    {
        //选中是获取途径处理
        ItemCommodity.Config dataConfig = ItemCommodity.GetCommodity(nDefineID);
        if (dataConfig != null && dataConfig.m_Type == Item.ItemType.Awakening)
        {
            if (m_uEquipID == nDefineID)
            {
                UIItemInfo.Instance().showItemInfoLayer(dataConfig);
                return;
            }
            else
            {
                if (dataConfig.m_strMakeID == "none")
                {
                    this.ShowGetway(nDefineID);
                    return;
                }
            }
        }

        //step.4 Show new compose..      
        this.ShowCompose(nDefineID);
    }

    #region event
    /// <summary>
    /// Clicking the current item does nothing. Otherwise every entry from the end down to the
    /// clicked one is removed and ShowCompose re-adds it. Clicking A in [A,B,C] leaves [A].
    /// </summary>
    private void OnCliclTarget()
    {
        UInt32 compoeID = (UInt32)m_listTarget.m_pSelectElement.m_UserData;
        if (m_uEquipID == compoeID)
            return;
        //刷新目标序列
        for (int i = m_listTarget.m_ListElement.Count - 1; i >= 0; --i)
        {
            uint id = (uint)m_listTarget.m_ListElement[i].m_UserData;
            m_listTarget.RemoveLine(m_listTarget.m_ListElement[i], true);
            if (id == compoeID)
                break;
        }
        //ShowCompose
        this.ShowCompose(compoeID);
    }

    #endregion
    #region button

    void OnClickCompoeOk()
    {
        // Clicks less than one second after the previous accepted one are ignored.
        float delteTime = GameRoot.m_fTimeSinceGameStart - m_fClickComposeTime;
        if (delteTime < 1)
            return;
        m_fClickComposeTime = GameRoot.m_fTimeSinceGameStart;
        if (!m_bMoneyEnough)
        {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_TIPS_MONEY_LIMIT"));
            // A coin shortfall opens the acquisition guide for this fixed commodity instead of
            // sending a request.
            ItemCommodity.Config moneyConfig = ItemCommodity.GetCommodity(50001);
            ItemGetWay.Instance().ShowGetway(moneyConfig);
            return;
        }
        if (!m_bMaterialEnough)
        {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_NOT_CONDITION"));
            return;
        }

        // Finds the entry just before the shown item. With [A,B,C] and C shown, the loop leaves B.
        // When the shown item is first, it stays itself, which OnUpdate treats as chain finished.
        UInt32 targetId = m_uEquipID;
        for (int i = 0; i < m_listTarget.m_ListElement.Count; ++i)
        {
            UInt32 id = (UInt32)m_listTarget.m_ListElement[i].m_UserData;
            if (id == m_uEquipID)
                break;
            targetId = id;
        }
        m_uTargetEquipID = targetId;

        CS_JxItemCOmpose req = new CS_JxItemCOmpose();

        req.defineid = m_uEquipID;	    //请求合成物品的defineid

        Network.Send(req);

    }

    /// <summary>
    /// Only a reply naming the shown item counts as final. It plays the effect, holds panel
    /// messages until OnUpdate releases them, and drops any remaining one-key queue.
    /// </summary>
    private void OnMessageComposeResult(GaldevioPacket p)
    {
        SC_JxItemCOmposeRet msg = new SC_JxItemCOmposeRet(p);
        if (msg.defineid == m_uEquipID)
        {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_SUCCESED"));
            this.ShowComposeEffect();
            m_uiPanel.m_bHoldPanelMessage = true;
            m_bOneKeyCompose = false;
            this.m_listComposeTarget.Clear();
        }
        else
        {
            // Any other id is an intermediate one-key step, so the next queued request goes out.
            ComposeTargetList();
        }
    }

    /// <summary>
    /// Sends the head of the queue and removes it, so requests go out one per reply in queue order.
    /// </summary>
    private void ComposeTargetList()
    {
        if (m_bOneKeyCompose && m_listComposeTarget.Count > 0)
        {
            UInt32 id = m_listComposeTarget[0];
            CS_JxItemCOmpose req = new CS_JxItemCOmpose();
            req.defineid = id;	    //请求合成物品的defineid
            Network.Send(req);
            m_listComposeTarget.RemoveAt(0);
        }
    }

    /// <summary>
    /// The cost map starts empty each time, so stock is read fresh and then drawn down across every
    /// branch of the recipe tree.
    /// </summary>
    private void OnClickOneKeyCompoe()
    {
        this.m_listComposeTarget.Clear();
        Dictionary<uint, uint> listCost = new Dictionary<uint, uint>();
        // On success the queue holds every composition needed, with sub-items before the items
        // that consume them and the shown item last.
        if (this.CheckComposeCondition(m_uEquipID, 1, ref this.m_listComposeTarget, ref listCost))
        {
            UInt32 targetId = m_uEquipID;
            for (int i = 0; i < m_listTarget.m_ListElement.Count; ++i)
            {
                UInt32 id = (UInt32)m_listTarget.m_ListElement[i].m_UserData;
                if (id == m_uEquipID)
                    break;
                targetId = id;
            }
            m_uTargetEquipID = targetId;
            m_bOneKeyCompose = true;
            this.ComposeTargetList();
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("COMPOSE_NOT_CONDITION"));
            this.m_listComposeTarget.Clear();
        }
    }

    /// <summary>
    /// Recursively checks whether uNeedNum of uItemID can be made or taken from stock. listCostItem
    /// carries stock left after earlier claims, and listCompose receives the compositions in
    /// dependency order.
    /// </summary>
    private bool CheckComposeCondition(UInt32 uItemID, UInt32 uNeedNum, ref List<UInt32> listCompose, ref Dictionary<uint, uint> listCostItem)
    {
        ItemCommodity.Config compose_config = ItemCommodity.GetCommodity(uItemID);
        if (compose_config != null)
        {
            if (compose_config.m_strMakeID != "none")
            {
                //图谱数据            
                string[] elements = compose_config.m_strMakeID.Split('-');
                // A recipe with only the result/coin segment and no materials is treated as not
                // composable.
                if (elements.Length > 1)
                {
                    string[] element0 = elements[0].Split('|');
                    UInt32 needCoin = Convert.ToUInt32(element0[1]);

                    // Compares one recipe's coin cost with the player's current money.
                    if (needCoin > RoleInfo.m_uMoney)
                        return false;
                    for (int i = 1; i < elements.Length; ++i)
                    {
                        string[] element = elements[i].Split('|');
                        UInt32 id = Convert.ToUInt32(element[0]);
                        UInt32 needNum = Convert.ToUInt32(element[1]);
                        // Need scales with the requested count, so 2 of an item whose recipe needs
                        // 3 of Y asks for 6 Y.
                        needNum = (needNum) * uNeedNum;
                        UInt32 uHaveNum = Item.GetItemCount(id);
                        // Stock is read from inventory only on the first visit to an id. Later
                        // visits use what earlier branches left, and the stored remainder is
                        // clamped at 0.
                        if (listCostItem.ContainsKey(id))
                            uHaveNum = listCostItem[id];
                        else
                            listCostItem.Add(id, uHaveNum);
                        listCostItem[id] = listCostItem[id] > needNum ? listCostItem[id] - needNum : 0;
                        // A shortfall is composed recursively. If X needs 3 Y, 1 Y is owned and Y
                        // needs 2 Z with 5 Z owned, the result is Y, Y, then X, leaving 1 Z
                        // recorded.
                        if (uHaveNum < needNum)
                        {
                            if (!this.CheckComposeCondition(id, needNum - uHaveNum, ref listCompose, ref listCostItem))
                                return false;
                        }

                    }
                    // Added after its materials' own compositions, so dependencies are sent first.
                    for (int i = 0; i < uNeedNum; ++i)
                    {
                        //以下是合成
                        listCompose.Add(uItemID);
                    }
                    return true;
                }
                return false;
            }
            else
            {
                // An item without a recipe can only come from stock, and its remaining count is
                // drawn down the same way.
                UInt32 uHaveNum = Item.GetItemCount(uItemID);
                if (listCostItem.ContainsKey(uItemID))
                    uHaveNum = listCostItem[uItemID];
                else
                    listCostItem.Add(uItemID, uHaveNum);
                listCostItem[uItemID] = listCostItem[uItemID] > uNeedNum ? listCostItem[uItemID] - uNeedNum : 0;
                return uHaveNum >= uNeedNum;
            }
        }
        return false;
    }

    /// <summary>
    /// Pending one-key compositions, consumed from the front by ComposeTargetList.
    /// </summary>
    private List<UInt32> m_listComposeTarget = new List<UInt32>();
    /// <summary>
    /// True only while a one-key chain is running. A final reply clears it.
    /// </summary>
    private bool m_bOneKeyCompose = false;


    /// <summary>
    /// Shows acquisition sources for an item that has no recipe. It moves the compose list down by
    /// 50, shows the arrows and title, and hides the compose and one-key controls.
    /// </summary>
    private void ShowGetway(uint uDefineID)
    {
        m_uEquipID = uDefineID;
        m_listCompose.Clear();
        m_lisetGetWay.Clear();
        m_lisetGetWay.SetVisible(true);
        m_listCompose.m_bRollEnable = true;
        m_listCompose.m_Rect.m_fTop = m_listCompose.m_fInitY + 50;
        m_listCompose.m_Rect.m_fBottom = m_listCompose.m_fInitY + m_listCompose.m_fInitHeight + 50;
        m_uiPanel.SetObjectVisible("image_jiantou_left", true);
        m_uiPanel.SetObjectVisible("image_jiantou_right", true);
        m_uiPanel.SetObjectVisible("txt_getway_title", true);
        m_config = Item.GetItem(m_uEquipID);
        m_uiPanel.SetObjectVisible("btn_ok", false);
        m_uiPanel.SetObjectVisible("txt_ok", false);
        m_uiPanel.SetObjectVisible("imageMoney", false);
        m_uiPanel.SetObjectVisible("txt_money", false);
        m_uiPanel.SetObjectVisible("btn_one_key", false);
        m_uiPanel.SetObjectVisible("txt_one_key", false);

        // Without an item config, nothing is added to the breadcrumb, but the buttons stay hidden.
        if (m_config == null)
        {
            return;
        }

        //目标列表
        if (m_listTarget.m_ListElement.Count > 0)
        {
            int size = m_listTarget.m_ListElement.Count - 1;
            m_listTarget.m_ListElement[size].m_Collection.SetObjectVisible("image_jiantou", true);
            m_listTarget.m_ListElement[size].m_Collection.SetObjectVisible("image_select", false);
        }

        // Appended without the duplicate check that ShowCompose performs.
        UIList.Element item = m_listTarget.AddLine(0);
        UIIcon icon = (UIIcon)item.m_Collection.GetObject("item", UIObject.UIObjectType.Icon);
        icon.LoadItem(m_config);
        item.m_UserData = m_config.m_uID;
        item.m_Collection.SetObjectVisible("image_jiantou", false);

        m_listTarget.m_bRollEnable = m_listTarget.m_ListElement.Count > 3;
        if (m_listTarget.m_fElementSize > m_listTarget.m_fListSize)
        {
            if (m_fLastTargetListValue < m_listTarget.m_fElementSize)
                m_listTarget.m_Scroll.SetSlider(m_listTarget.m_fElementSize - m_listTarget.m_fListSize, 0.3f);
            else
                m_listTarget.m_Scroll.SetSlider(m_fLastTargetListValue - m_listTarget.m_fListSize, 0f);
        }
        m_fLastTargetListValue = m_listTarget.m_fElementSize;

        if (m_config.m_Getway != null)
        {
            // Acquisition entries are filled into m_lisetGetWay only when the item lists any.
            UInt32 wayCount = ItemGetWayManage.ShowGetway(m_config, m_lisetGetWay);
        }
    }
    #endregion


}
