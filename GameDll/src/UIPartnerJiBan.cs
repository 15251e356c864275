/*
 * Lists the JiBan entries of one partner, shows the item conditions, level and diamond
 * requirements of the selected entry, and sends an activation request after a one-second effect.
 * ShowPartner is the entry point: it resolves the partner record from its UUID, then calls
 * ShowJiBanList, which may choose a default selection, and then ShowJiBanContent, which draws that
 * selection and recomputes three limit flags. OnClickActive reads those flags to redirect to
 * levelling, a shop or the charge box, or else starts the effect; OnUpdate counts the delay down
 * and SendActiveMsg sends CS_PartnerYuanfen. OnActiveJiBan redraws everything and announces the
 * entry. Shared state is the partner UUID, its record m_pInfo and the selected ID m_uCurShowJiBan,
 * where 0 means nothing is selected.
 */
using UnityEngine;
using System.Collections.Generic;

class UIPartnerJiBan : IGameUI<UIPartnerJiBan>
{
    UIPanel m_uiPanel = null;
    UIList m_listJiBan = null;
    UIList m_listCondition = null;
    UIText m_txtTitle = null;
    UIText m_txtTips = null;
    UIText m_txtAttr = null;
    UIText m_txtNeedLevel = null;
    UIText m_txtNeedDiamond = null;
    UIText m_txtName = null;
    UIButton m_btnActive = null;
    UIText m_txtActive = null;

    UIObject3D m_effectActive = null;
    UIObject3D m_objPartner = null;

    /// <summary>
    /// One text per JiBan effect type, indexed by the enum value and bound in OnCreate to
    /// "txt_attr0", "txt_attr1" and so on; ShowAllAttr writes every slot, so each index needs a
    /// matching panel object.
    /// </summary>
    UIText[] m_txtAllAttr = new UIText[(int)JiBan.JibanEffectType.Max];

    /// <summary>
    /// UUID of the partner being shown; it goes into the activation message and into formation and
    /// equipment lookups.
    /// </summary>
    string m_strCurPartnerUUID = "";
    /// <summary>
    /// Selected JiBan define ID, with 0 meaning none; ShowJiBanList picks a default only while it
    /// is 0, and the arrow buttons reset it so the next partner gets a fresh default.
    /// </summary>
    uint m_uCurShowJiBan = 0;

    /// <summary>
    /// Recomputed from scratch by every ShowJiBanContent call and read by OnClickActive, which
    /// tests them in the order level, condition, cost.
    /// </summary>
    bool m_bLevelLimit = false;
    bool m_bCostLimit = false;
    bool m_bConditionLimit = false;

    /// <summary>
    /// True while the activation effect plays; OnUpdate then counts m_fDelayTime down and sends the
    /// message when it drops below zero.
    /// </summary>
    bool m_bActiveAnim = false;
    /// <summary>
    /// Scroll value of the JiBan list, saved when activation starts so that the rebuild in
    /// ShowJiBanList restores the same position; it stays 0 until the first activation.
    /// </summary>
    float m_fListSlider = 0f;
    float m_fDelayTime = 0f;

    /// <summary>
    /// Record of the shown partner, or null when the UUID lookup fails; ShowJiBanContent clears the
    /// panel in that case.
    /// </summary>
    RolePartner.PartnerItem m_pInfo = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_jiban.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btn_active", OnClickActive);
        m_uiPanel.SetCallBack("btn_goto", OnClickGoTo);

        m_uiPanel.SetCallBack("arrow_left", OnButtonLeft);
        m_uiPanel.SetCallBack("arrow_right", OnButtonRight);

        m_listJiBan = m_uiPanel.GetObject("list_jiban", UIObject.UIObjectType.List) as UIList;
        m_listCondition = m_uiPanel.GetObject("list_condition", UIObject.UIObjectType.List) as UIList;

        m_txtTitle = m_uiPanel.GetObject("txt_title", UIObject.UIObjectType.Text) as UIText;
        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
        m_txtAttr = m_uiPanel.GetObject("txt_attr", UIObject.UIObjectType.Text) as UIText;
        m_txtNeedLevel = m_uiPanel.GetObject("txt_need_level", UIObject.UIObjectType.Text) as UIText;
        m_txtNeedDiamond = m_uiPanel.GetObject("txt_cost_diamond", UIObject.UIObjectType.Text) as UIText;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;

        m_btnActive = m_uiPanel.GetObject("btn_active", UIObject.UIObjectType.Button) as UIButton;
        m_txtActive = m_uiPanel.GetObject("txt_active", UIObject.UIObjectType.Text) as UIText;

        m_effectActive = m_uiPanel.GetObject("effect_active", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_objPartner = m_uiPanel.GetObject("obj_partner", UIObject.UIObjectType.Object3D) as UIObject3D;

        // Binds txt_attr0 up to txt_attr(Max-1); the unnumbered "txt_attr" is the separate
        // m_txtAttr line for the selected entry.
        for (int i = 0; i < (int)JiBan.JibanEffectType.Max; ++i)
        {
            m_txtAllAttr[i] = m_uiPanel.GetObject("txt_attr" + i, UIObject.UIObjectType.Text) as UIText;
        }

        // The selected element's user data is the JiBan define ID stored in ShowJiBanList, which
        // OnSelectJiBan passes on to ShowJiBanContent.
        m_listJiBan.m_pCallBack = OnSelectJiBan;
        m_listCondition.m_bRollEnable = false;

        // Both status markers start hidden and are switched only by ShowJiBanContent.
        m_uiPanel.SetObjectVisible("jiban_yijihuo", false);
        m_uiPanel.SetObjectVisible("jiban_weijihuo", false);
    }

    // Release is used for releasing this gameui
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bActiveAnim)
        {
            // Counts down from the 1 second set in OnClickActive; at about 0.016 s per frame the
            // message goes out roughly 61 frames after the click, because the test below is
            // strictly less than zero.
            m_fDelayTime -= GameRoot.m_fTimeSinceLastFrame;

            if (m_fDelayTime < 0)
            {
                // 发送服务器数据
                SendActiveMsg();

                m_bActiveAnim = false;
                m_fDelayTime = 0;

                // The effect is removed and the button set back to state 0 only after the send,
                // which has already released the input hold.
                m_effectActive.Destroy();

                m_btnActive.SetState(0);
            }
        }
    }

    void OnButtonLeft()
    {
        // Clearing the selection lets ShowJiBanList choose a default for whichever partner is
        // shown next.
        m_uCurShowJiBan = 0;
        IGameUI<UIPartnerMain>.Instance().TurnLeft();
    }

    void OnButtonRight()
    {
        m_uCurShowJiBan = 0;
        IGameUI<UIPartnerMain>.Instance().TurnRight();
    }

    void OnClickActive()
    {
        // Nothing happens when no entry is selected or the partner record is missing.
        JiBan.JiBanItem jbInfo = JiBan.GetPartnerJiBan(m_uCurShowJiBan);

        if (jbInfo != null && m_pInfo != null)
        {
            // Priority is level, then unmet conditions, then cost; a partner short of both level
            // and diamonds is sent to the level-up page, not the charge box, and activation starts
            // only when all three flags are false.
            if (m_bLevelLimit)
            {
                if (IGameUI<UIPartnerMain>.Instance(false) != null)
                    IGameUI<UIPartnerMain>.Instance(false).UpdatePage(UIPartnerMain.PageType.E_LEVEL_UP);
            }
            else if (m_bConditionLimit)
            {
                // The shop page depends on the JiBan type: partner entries open the partner shop
                // and all other types open the item shop; the partner main UI is closed
                // afterwards.
                if (jbInfo.m_strType == "partner")
                    IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_PARTNER);
                else
                    IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_ITEM);

                IGameUI<UIPartnerMain>.Close();
            }
            else if (m_bCostLimit)
            {
                GoToPay();
            }
            else
            {
                // Starts a one-second delay instead of sending at once: the effect, button state 2
                // and sound play first, input is held, and OnUpdate sends the message when the
                // delay has run out.
                m_fDelayTime = 1f;
                m_bActiveAnim = true;

                m_effectActive.LoadUIEffect(50, 0f);
                m_btnActive.SetState(2);

                AudioManager.Play("audio/yinxiao_uitexiao2.wav.audio");

                SetHold(true);

                // Saved so that the list rebuild after activation keeps its scroll position.
                m_fListSlider = m_listJiBan.m_fSliderValue;
            }
        }
    }

    void SendActiveMsg()
    {
        // The server request carries only the partner UUID and the JiBan ID.
        CS_PartnerYuanfen msg = new CS_PartnerYuanfen();
        msg.uuid = m_strCurPartnerUUID;
        msg.yfid = m_uCurShowJiBan;

        Network.Send(msg);

        // Input is released here, right after the send, and before OnUpdate removes the effect.
        SetHold(false);
    }

    void SetHold(bool bHold)
    {
        // The hold flag is set on this panel and mirrored on UIPartnerMain when that UI exists;
        // Instance(false) is null-checked so the main UI is not required.
        m_uiPanel.m_bHoldPanelMessage = bHold;

        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            IGameUI<UIPartnerMain>.Instance(false).HoldMain(bHold);
        }
    }

    void OnClickGoTo()
    {
        // Only formation positions 1 to 6 are accepted, converted to a 0-based index; position 3
        // calls OnSelectPartner(2), while 0 or 7 and above do nothing and leave both panels open.
        int nPos = (int)FormationManager.GetPartnerPos(m_strCurPartnerUUID);

        if (nPos > 0 && nPos < 7)
        {
            IGameUI<UIPartnerJiBan>.Close();
            IGameUI<UIPartnerMain>.Close();
            IGameUI<UIPartnerConfig>.Instance().OnSelectPartner(nPos - 1);
        }
    }

    void OnSelectJiBan()
    {
        // The user data was set from m_uDefineID in ShowJiBanList, so it converts back to the same
        // ID.
        uint uJib = (uint)m_listJiBan.m_pSelectElement.m_UserData;
        ShowJiBanContent(uJib);
    }

    void OnClickItem(Item.Config itemData)
    {
        if (itemData != null)
        {
            IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemData, 0, 0);
        }
    }

    void OnClickItemToGet(Item.Config itemData)
    {
        if (itemData != null)
        {
            // Partner-type items are swapped for the commodity returned by GetCommoditySpByTarget
            // for that ID before the get-way panel is shown.
            if (itemData.m_Type == Item.ItemType.Partner)
            {
                itemData = ItemCommodity.GetCommoditySpByTarget(itemData.m_uID);
            }

            IGameUI<ItemGetWay>.Instance().ShowGetway(itemData);
        }
    }

    void GoToPay()
    {
        PayManager.ShowChargeBox();
    }

    /// <summary>
    /// The arrow flags only set visibility; the partner model, its title effect level and the
    /// quality-coloured name are loaded only when the record is found.
    /// </summary>
    internal void ShowPartner(string strUUID, bool bTutnLeft, bool bTutnRight)
    {
        m_strCurPartnerUUID = strUUID;

        m_uiPanel.SetObjectVisible("arrow_left", bTutnLeft);
        m_uiPanel.SetObjectVisible("arrow_right", bTutnRight);

        m_pInfo = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);

        if (m_pInfo != null)
        {
            m_objPartner.Load(m_pInfo.m_Config.m_uModelID, false, 0);
            m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(m_pInfo.tplevel, m_pInfo.m_Config.m_uID));

            m_txtName.SetText(GameCommon.GetQualityColor(m_pInfo.GetName(), m_pInfo.m_Config.m_uQuality));
        }

        // Order matters: ShowJiBanList may set m_uCurShowJiBan to a default, which
        // ShowJiBanContent then draws.
        ShowJiBanList();
        ShowJiBanContent(m_uCurShowJiBan);
    }

    void ShowJiBanList()
    {
        // The list is always cleared, so an unknown partner or the "none" config leaves it empty.
        m_listJiBan.Clear();

        if (m_pInfo == null)
        {
            m_pInfo = RolePartner.GetPlayerPartner(m_strCurPartnerUUID);
        }

        // "none" marks a partner without JiBan; otherwise the config is a '-'-separated list of
        // IDs, such as "103-205-101", and uint.Parse throws on any non-numeric part; IDs with no
        // JiBan record are skipped.
        if (m_pInfo != null && m_pInfo.m_Config.m_strJiBan != "none")
        {
            List<JiBan.JiBanItem> listPartnerItem = new List<JiBan.JiBanItem>();
            List<JiBan.JiBanItem> listEquipItem = new List<JiBan.JiBanItem>();

            string[] strJbs = m_pInfo.m_Config.m_strJiBan.Split('-');

            for (int i = 0; i < strJbs.Length; i++)
            {
                uint uJbID = uint.Parse(strJbs[i]);

                JiBan.JiBanItem jbItem = JiBan.GetPartnerJiBan(uJbID);

                if (jbItem != null)
                {
                    if (jbItem.m_strType == "partner")
                        listPartnerItem.Add(jbItem);
                    else
                        listEquipItem.Add(jbItem);
                }
            }

            // Partner-type entries come first and all other types after them, each group sorted by
            // define ID; partner IDs 103 and 101 with equip ID 205 give the order 101, 103, 205.
            listPartnerItem.Sort(delegate(JiBan.JiBanItem a, JiBan.JiBanItem b)
            {
                return a.m_uDefineID.CompareTo(b.m_uDefineID);
            }
            );

            listEquipItem.Sort(delegate(JiBan.JiBanItem a, JiBan.JiBanItem b)
            {
                return a.m_uDefineID.CompareTo(b.m_uDefineID);
            }
            );

            listPartnerItem.AddRange(listEquipItem);

            for (int i = 0; i < listPartnerItem.Count; i++)
            {
                JiBan.JiBanItem bjItem = listPartnerItem[i];

                UIList.Element element = m_listJiBan.AddLine(0, false);
                element.m_UserData = bjItem.m_uDefineID;

                UIButton btnSelect = element.m_Collection.GetObject("btn_select", UIObject.UIObjectType.Button) as UIButton;
                UIImage imgState = element.m_Collection.GetObject("img_state", UIObject.UIObjectType.Image) as UIImage;
                UIText txtName = element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
                UIText txtDesc = element.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text) as UIText;

                txtName.SetText(bjItem.m_strName);

                // One state value from FormationManager drives the default selection, the colours,
                // the state icon and the tab render config of this row.
                int nCheckState = FormationManager.CheckJiBanState(m_pInfo, bjItem);

                // The level note appears only for partner-type entries whose level limit is above
                // the partner's level.
                if (bjItem.m_strType == "partner" && bjItem.m_uLevelLimit > m_pInfo.m_nLevel)
                {
                    txtDesc.SetText("(" + StringManager.GetString("JIBAN_OPEN_LEVEL") + ":" + bjItem.m_uLevelLimit + ")");
                }

                // With nothing selected, the first state-1 entry in sorted order becomes the
                // selection.
                if (m_uCurShowJiBan == 0 && nCheckState == 1)
                {
                    m_uCurShowJiBan = bjItem.m_uDefineID;
                }

                // States 0, 1, 2 and 4 count as open; any other state gets the second text colour
                // and the second render config.
                bool bOpen = nCheckState == 0 || nCheckState == 1 || nCheckState == 2 || nCheckState == 4;

                txtName.SetDefaultColor(bOpen ? 0xFFFFF600u : 0xFFB4B2B3u);
                txtDesc.SetDefaultColor(bOpen ? 0xFFFFF600u : 0xFFB4B2B3u);

                // Only states 0 and 1 show an icon; the image is hidden for every other state.
                if (nCheckState == 0)
                    imgState.Load("jiban_bqyjh");
                else if (nCheckState == 1)
                    imgState.Load("jiban_kejihuo");
                else
                    imgState.SetVisible(false);

                if (bOpen)
                    UIManager.GetRenderConfig("jiban_biaoqian_0,jiban_biaoqian_0,jiban_biaoqian_1", btnSelect.m_pRender);
                else
                    UIManager.GetRenderConfig("jiban_biaoqian_2,jiban_biaoqian_2,jiban_biaoqian_1", btnSelect.m_pRender);
            }
        }

        // The size is adjusted before the saved slider value is restored; that value is 0 until an
        // activation saves one.
        m_listJiBan.AdjustSize();
        m_listJiBan.m_Scroll.SetSlider(m_fListSlider, 0, false);

        // Fallback when no entry is in state 1: the first row is selected; with an empty list the
        // selection stays 0.
        if (m_uCurShowJiBan == 0 && m_listJiBan.m_ListElement.Count > 0)
        {
            uint uID = (uint)m_listJiBan.m_ListElement[0].m_UserData;
            m_uCurShowJiBan = uID;
        }
    }

    void ShowJiBanContent(uint uJiBanID)
    {
        // The three limit flags and the go-to button are reset here, so values from a previously
        // shown entry never remain.
        m_uCurShowJiBan = uJiBanID;

        m_bLevelLimit = false;
        m_bCostLimit = false;
        m_bConditionLimit = false;

        m_uiPanel.SetObjectVisible("btn_goto", false);
        m_uiPanel.SetObjectVisible("txt_goto", false);

        JiBan.JiBanItem jbInfo = JiBan.GetPartnerJiBan(m_uCurShowJiBan);

        if (jbInfo != null && m_pInfo != null)
        {
            m_txtTitle.SetText(jbInfo.m_strName);

            // The add-value field is '|'-separated; each part goes through ChangePercentValue and
            // the results are joined with commas, the trailing comma being trimmed.
            string strAddValues = "";
            string[] vals = jbInfo.m_strAddValue.Split('|');
            for (int i = 0; i < vals.Length; ++i)
            {
                strAddValues += (GameCommon.ChangePercentValue(vals[i]) + ",");
            }
            strAddValues = strAddValues.TrimEnd(',');
            m_txtAttr.SetText(strAddValues);

            // Row size used for centring; 128 stays in effect only when no condition row is added,
            // otherwise it takes the last row's size.
            float fCondSize = 128.0f;
            Item.ItemType typeCheck = Item.ItemType.None;

            // True when the partner's yflist already holds this JiBan; owned entries show every
            // condition icon enabled.
            bool bGeted = m_pInfo.yflist.Contains(m_uCurShowJiBan);

            m_listCondition.Clear();

            // The ID list is '-'-separated item IDs, one condition row each; equip entries check
            // that the item is equipped on this partner, partner entries check the partner record
            // list, and any other type leaves the condition unmet.
            string[] strs = jbInfo.m_strIdList.Split('-');
            for (int i = 0; i < strs.Length; ++i)
            {
                uint uItemIdCheck = uint.Parse(strs[i]);
                Item.Config checkItem = Item.GetItem(uItemIdCheck);

                if (checkItem != null)
                {
                    typeCheck = checkItem.m_Type;

                    bool bCheckCond = false;

                    if (jbInfo.m_strType == "equip")
                    {
                        bCheckCond = FormationManager.IfEquipOnPartner(m_strCurPartnerUUID, uItemIdCheck);
                    }
                    else if (jbInfo.m_strType == "partner")
                    {
                        bCheckCond = RolePartner.m_listRecord.Contains(uItemIdCheck);
                    }

                    UIList.Element ele = m_listCondition.AddLine(0, false);
                    fCondSize = ele.m_fSize;

                    UIIcon itemHead = ele.m_Collection.GetObject("icon_head", UIObject.UIObjectType.Icon) as UIIcon;
                    UIText txtItemName = ele.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;

                    itemHead.LoadItem(checkItem, true);
                    // Met conditions open item info on click; unmet ones open the get-way panel.
                    itemHead.SetEnable(bCheckCond || bGeted);

                    if (bCheckCond)
                        itemHead.m_pCallBack = delegate() { OnClickItem(checkItem); };
                    else
                        itemHead.m_pCallBack = delegate() { OnClickItemToGet(checkItem); };

                    txtItemName.SetText(GameCommon.GetQualityColor(checkItem.m_strName, checkItem.m_uQuality));

                    // Any unmet item sets the condition flag, which nothing in this method clears
                    // again.
                    if (!bCheckCond && !m_bConditionLimit)
                    {
                        m_bConditionLimit = true;
                    }
                }
            }

            m_listCondition.AdjustSize();

            // Centres up to four rows: with 2 rows of 128, (4 - 2) / 2 * 128 shifts every object
            // right by 128; with 4 rows the shift is 0, and more than 4 gives a negative shift.
            float fBegin = (4.0f - m_listCondition.m_ListElement.Count) / 2.0f * fCondSize;

            for (int i = 0; i < m_listCondition.m_ListElement.Count; ++i)
            {
                UIList.Element ele = m_listCondition.m_ListElement[i];

                for (int j = 0; j < ele.m_Collection.m_ListObject.Count; ++j)
                {
                    UIObject obj = ele.m_Collection.m_ListObject[j];
                    if (obj != null)
                    {
                        obj.SetPosition(obj.m_Rect.m_fLeft + fBegin, obj.m_Rect.m_fTop);
                    }
                }
            }

            // Owned branch: no button or costs, the attribute line moves up to the tips' initial Y
            // and both tips and level text are emptied.
            if (m_pInfo.yflist.Contains(m_uCurShowJiBan))
            {
                // alreay geted
                m_txtTips.SetText("");
                m_txtNeedLevel.SetText("");

                m_btnActive.SetVisible(false);
                m_txtActive.SetVisible(false);

                m_txtAttr.SetPosition(m_txtAttr.m_fInitX, m_txtTips.m_fInitY);
                m_txtAttr.SetDefaultColor(0xFF66CD00u);

                m_uiPanel.SetObjectVisible("jiban_yijihuo", true);
                m_uiPanel.SetObjectVisible("jiban_weijihuo", false);
                m_uiPanel.SetObjectVisible("image_cost_diamond", false);
                m_uiPanel.SetObjectVisible("txt_cost_diamond", false);
            }
            else
            {
                m_uiPanel.SetObjectVisible("jiban_yijihuo", false);
                m_uiPanel.SetObjectVisible("jiban_weijihuo", false);
                // Not owned: the attribute line returns to its own initial position and colour,
                // which the owned branch may have changed.
                m_txtAttr.SetPosition(m_txtAttr.m_fInitX, m_txtAttr.m_fInitY);
                m_txtAttr.SetDefaultColor(0xFFFFEC81u);

                // lock
                if (jbInfo.m_strType == "partner")
                {
                    m_txtTips.SetText(StringManager.GetString("JIBAN_ACTIVE_TIPS0"));
                    m_txtActive.SetText(StringManager.GetString("JIBAN_ACTIVE"));
                    // The level text has the form "<colour prefix>current/limit#C", the prefix
                    // chosen by whether the level limit is reached.
                    m_bLevelLimit = jbInfo.m_uLevelLimit > m_pInfo.m_nLevel;
                    string strLevelColor = m_bLevelLimit ? "#cdc4242" : "#c66cd00";
                    m_txtNeedLevel.SetText(string.Format(StringManager.GetString("NEED_LEVEL"), strLevelColor + m_pInfo.m_nLevel + "/" + jbInfo.m_uLevelLimit + "#C"));

                    // The cost field is '|'-separated; only the first entry is used, split on '-',
                    // and its third part is the diamond amount, so "a-b-50" costs 50 and fewer
                    // than three parts throws.
                    string strCosts = jbInfo.m_strCost;
                    string[] costs = strCosts.Split('|');
                    if (costs.Length > 0)
                    {
                        string strCost = costs[0];
                        string[] cost = strCost.Split('-');
                        uint uCost = uint.Parse(cost[2]);

                        m_uiPanel.SetObjectVisible("image_cost_diamond", true);
                        m_uiPanel.SetObjectVisible("txt_cost_diamond", true);

                        // The cost limit compares that amount against the player's current
                        // diamonds in RoleInfo.m_uDiamond.
                        m_bCostLimit = uCost > RoleInfo.m_uDiamond;

                        if (m_bCostLimit)
                        {
                            m_txtNeedDiamond.SetText("#cdc4242" + uCost);
                            m_txtActive.SetText(StringManager.GetString("GOTO_PAY"));
                        }
                        else
                            m_txtNeedDiamond.SetText("#c66cd00" + uCost);
                    }

                    m_btnActive.SetVisible(true);
                    m_txtActive.SetVisible(true);
                    
                    if (m_bConditionLimit)
                    {
                        m_txtActive.SetText(StringManager.GetString("GOTO_COLLECT"));
                    }

                    if (m_bLevelLimit)
                    {
                        m_txtActive.SetText(StringManager.GetString("GOTO_LEVEL_UP"));
                    }
                }
                else
                {
                    // Entries of other types never show the activation button; when every
                    // condition is met they are shown with the activated marker.
                    if (!m_bConditionLimit)
                    {
                        m_txtTips.SetText("");
                        m_txtAttr.SetPosition(m_txtAttr.m_fInitX, m_txtTips.m_fInitY);
                        m_txtAttr.SetDefaultColor(0xFF66CD00u);
                        m_uiPanel.SetObjectVisible("jiban_yijihuo", true);
                        m_uiPanel.SetObjectVisible("jiban_weijihuo", false);
                    }
                    else
                    {
                        // The tip comes from the type of the last item row checked, not from the
                        // unmet item.
                        if (typeCheck == Item.ItemType.Equip)
                            m_txtTips.SetText(StringManager.GetString("JIBAN_ACTIVE_TIPS1"));
                        else if (typeCheck == Item.ItemType.Fabao)
                            m_txtTips.SetText(StringManager.GetString("JIBAN_ACTIVE_TIPS2"));

                        // In state 1 the go-to button is offered, leading through OnClickGoTo to
                        // the formation config for this partner.
                        if (FormationManager.CheckJiBanState(m_pInfo, jbInfo) == 1)
                        {
                            m_uiPanel.SetObjectVisible("btn_goto", true);
                            m_uiPanel.SetObjectVisible("txt_goto", true);

                            m_uiPanel.SetObjectVisible("jiban_yijihuo", false);
                            m_uiPanel.SetObjectVisible("jiban_weijihuo", false);
                        }
                        else
                        {
                            m_uiPanel.SetObjectVisible("jiban_yijihuo", false);
                            m_uiPanel.SetObjectVisible("jiban_weijihuo", true);
                        }
                    }

                    m_txtNeedLevel.SetText("");

                    m_btnActive.SetVisible(false);
                    m_txtActive.SetVisible(false);

                    m_uiPanel.SetObjectVisible("image_cost_diamond", false);
                    m_uiPanel.SetObjectVisible("txt_cost_diamond", false);
                }
            }
        }
        else
        {
            // No JiBan or no partner record: condition rows, texts, button and cost are cleared;
            // the name and model are not touched.
            m_listCondition.Clear();

            m_txtTitle.SetText("");
            m_txtTips.SetText("");
            m_txtAttr.SetText("");
            m_txtNeedLevel.SetText("");

            m_btnActive.SetVisible(false);
            m_txtActive.SetVisible(false);

            m_uiPanel.SetObjectVisible("jiban_yijihuo", false);
            m_uiPanel.SetObjectVisible("jiban_weijihuo", false);
            m_uiPanel.SetObjectVisible("image_cost_diamond", false);
            m_uiPanel.SetObjectVisible("txt_cost_diamond", false);
        }

        // The totals and the list tab states are refreshed in every branch.
        ShowAllAttr();
        UpdateJiBanList();
    }

    /// <summary>
    /// Re-applies each row's render config from its current state and gives the selected row button
    /// state 2 and all others 0.
    /// </summary>
    void UpdateJiBanList()
    {
        for (int i = 0; i < m_listJiBan.m_ListElement.Count; ++i)
        {
            uint uID = (uint)m_listJiBan.m_ListElement[i].m_UserData;
            JiBan.JiBanItem jbItem = JiBan.GetPartnerJiBan(uID);

            UIButton btnSelect = m_listJiBan.m_ListElement[i].m_Collection.GetObject("btn_select", UIObject.UIObjectType.Button) as UIButton;
            if (btnSelect != null && jbItem != null)
            {
                int nCheckState = FormationManager.CheckJiBanState(m_pInfo, jbItem);

                bool bOpen = nCheckState == 0 || nCheckState == 1 || nCheckState == 2 || nCheckState == 4;

                if (bOpen)
                    UIManager.GetRenderConfig("jiban_biaoqian_0,jiban_biaoqian_0,jiban_biaoqian_1", btnSelect.m_pRender);
                else
                    UIManager.GetRenderConfig("jiban_biaoqian_2,jiban_biaoqian_2,jiban_biaoqian_1", btnSelect.m_pRender);

                btnSelect.SetState(uID == m_uCurShowJiBan ? 2 : 0);
            }
        }
    }

    internal void OnActiveJiBan()
    {
        // m_uCurShowJiBan is non-zero here, so ShowJiBanList keeps it instead of choosing a
        // default, and the content is redrawn for the same entry.
        ShowJiBanList();
        ShowJiBanContent(m_uCurShowJiBan);

        if (IGameUI<UIPartnerMain>.Instance(false) != null)
        {
            IGameUI<UIPartnerMain>.Instance(false).UpdateRedPoint();
        }

        JiBan.JiBanItem jbItem = JiBan.GetPartnerJiBan(m_uCurShowJiBan);

        // The tip text is the JIBAN_TISHI string followed by the entry's name.
        string strTips = StringManager.GetString("JIBAN_TISHI") + " #c00ff00" + jbItem.m_strName;

        TipsManage.ShowTips(strTips, 2.0f, false);

        IGameUI<UIPartnerJiBanShow>.Instance().ShowJiBan(m_uCurShowJiBan);
    }

    void ShowAllAttr()
    {
        // Each effect-type text gets the matching string from GetAllAttr.
        string[] strAttr = GetAllAttr();

        for (int i = 0; i < (int)JiBan.JibanEffectType.Max; ++i)
        {
            m_txtAllAttr[i].SetText(strAttr[i]);
        }
    }

    string[] GetAllAttr()
    {
        // Sums the add-values of state-0 entries only; each '|' part must be "key+value" with
        // exactly one '+', so "atkpercent+0.05" adds 0.05 to attack, and unknown keys or other
        // shapes are ignored.
        float[] jibans = new float[(int)JiBan.JibanEffectType.Max];
        string[] strAttr = new string[(int)JiBan.JibanEffectType.Max];

        string[] jbids = (m_pInfo == null || m_pInfo.m_Config.m_strJiBan == "none") ? new string[0] : m_pInfo.m_Config.m_strJiBan.Split('-');

        for (int i = 0; i < jbids.Length; ++i)
        {
            uint uID = uint.Parse(jbids[i]);

            JiBan.JiBanItem jbInfo = JiBan.GetPartnerJiBan(uID);

            if (jbInfo != null)
            {
                int nCheckState = FormationManager.CheckJiBanState(m_pInfo, jbInfo);
                if (0 == nCheckState)
                {
                    string[] props = jbInfo.m_strAddValue.Split('|');
                    for (int j = 0; j < props.Length; ++j)
                    {
                        string[] keyvalue = props[j].Split('+');
                        if (keyvalue.Length == 2)
                        {
                            // float.Parse throws when the value part is not a number.
                            float fValue = float.Parse(keyvalue[1]);

                            if (keyvalue[0].CompareTo("maxhppercent") == 0)
                            {
                                jibans[(int)JiBan.JibanEffectType.HpPercent] += fValue;
                            }
                            else if (keyvalue[0].CompareTo("atkpercent") == 0)
                            {
                                jibans[(int)JiBan.JibanEffectType.AtkPercnet] += fValue;
                            }
                            else if (keyvalue[0].CompareTo("defpercent") == 0)
                            {
                                jibans[(int)JiBan.JibanEffectType.PDefPercent] += fValue;
                            }
                            else if (keyvalue[0].CompareTo("mdefpercent") == 0)
                            {
                                jibans[(int)JiBan.JibanEffectType.MDefPercent] += fValue;
                            }
                        }
                    }
                }
            }
        }

        // Sums are fractions shown as percentages with two decimals, so 0.05 displays as "+5.00%";
        // only these four indexes are filled.
        strAttr[(int)JiBan.JibanEffectType.HpPercent] = StringManager.GetString("CUR_HP") + ": #c66cd00+" + (jibans[(int)JiBan.JibanEffectType.HpPercent] * 100.0f).ToString("f2") + "%";
        strAttr[(int)JiBan.JibanEffectType.AtkPercnet] = StringManager.GetString("CUR_ATTC") + ": #c66cd00+" + (jibans[(int)JiBan.JibanEffectType.AtkPercnet] * 100.0f).ToString("f2") + "%";
        strAttr[(int)JiBan.JibanEffectType.PDefPercent] = StringManager.GetString("CUR_PDEF") + ": #c66cd00+" + (jibans[(int)JiBan.JibanEffectType.PDefPercent] * 100.0f).ToString("f2") + "%";
        strAttr[(int)JiBan.JibanEffectType.MDefPercent] = StringManager.GetString("CUR_MDEF") + ": #c66cd00+" + (jibans[(int)JiBan.JibanEffectType.MDefPercent] * 100.0f).ToString("f2") + "%";

        return strAttr;
    }

    internal void ShowTargetJiBan(uint nJiBanID)
    {
        m_uCurShowJiBan = nJiBanID;

        // ShowJiBanContent runs first so the limits and the highlight match the target before the
        // list is scrolled.
        ShowJiBanContent(m_uCurShowJiBan);

        UpdateJiBanList();

        float fSlider = 0;
        bool bHasFind = false;
        bool bNeedChange = false;

        // fSlider adds up the sizes of the rows before the target; with rows of 80 and the target
        // third, it is 160.
        for (int i = 0; i < m_listJiBan.m_ListElement.Count; ++i)
        {
            UIList.Element ele = m_listJiBan.m_ListElement[i];
            uint uID = (uint)ele.m_UserData;

            if (!bHasFind)
            {
                bHasFind = uID == m_uCurShowJiBan ? true : false;
                if (!bHasFind)
                    fSlider += ele.m_fSize;
                else if (ele.m_fOffset + ele.m_fSize < 0 || ele.m_fOffset > m_listJiBan.m_fListSize)
                    bNeedChange = true;
            }
        }

        if (bNeedChange)
        {
            // The clamp keeps the slider within the total element size minus the visible list
            // size.
            fSlider = Mathf.Min(m_listJiBan.m_fElementSize - m_listJiBan.m_fListSize, fSlider);
            m_listJiBan.m_Scroll.SetSlider(fSlider, 0, false);
        }
    }
}
