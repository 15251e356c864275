/*
 * Shows a detail panel for one fabao item and routes the player from it to related screens.
 * OnCreate builds the panel, wires the button callbacks and attaches a money bar. SetFabao or
 * ShowFomationFaBao then fill the title, type image and attribute rows, and load a large icon.
 * judgeShowBtn sets the side-button looks and, when the item sits in a formation slot, stores that
 * slot's equip type and partner position for the change and get-down buttons. OnUpdate blinks a
 * text label and bobs the icon every frame, and most buttons open another screen and close this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reached through IGameUI&lt;ItemFabaoDetail&gt;.Instance() and Close(); all state below lives
/// until the panel is closed and is reset only by the show methods.
/// </summary>
class ItemFabaoDetail : IGameUI<ItemFabaoDetail>
{
    internal UIPanel m_uiPanel = null;
    UIObject3D m_EquipModel = null;
    UIObject3D m_effecrChange = null;
    UIList m_List = null;
    UIButton m_btnChange = null;
    UIButton m_btnGetDown = null;
    UIImage m_imageType = null;
    /// <summary>
    /// Set by ShowFomationFaBao or found by judgeShowBtn; OnButtonGetDown sends it and
    /// OnButtonChange matches it against formation slot types.
    /// </summary>
    uint m_curEquipType = 0;
    /// <summary>
    /// Treated as one-based: OnButtonChange and judgeShowBtn both subtract 1 before using it as a
    /// formation index.
    /// </summary>
    uint m_curChangePartnerPos = 0;
    internal RoleItem.FabaoItem m_Item = null;
    /// <summary>
    /// SetFabao resets this to true, and judgeShowBtn only ever sets it to false, so it holds only
    /// for the current item.
    /// </summary>
    bool m_can_showQHJL = true;
    UIImage[] m_backImage = new UIImage[9];
    UIText m_anyWhere = null;
    /// <summary>
    /// Countdown for the blinking "anywhere" text; continueUi reloads it with 1.2 or 1.5 depending
    /// on the phase just entered.
    /// </summary>
    float m_leftTime = 1.2f;
    bool m_isShowAnyWhere = true;
    UIButton m_qianHua = null;
    UIButton m_jiangLian = null;
    UIButton m_jingHua = null;
    UIButton m_shuXing = null;
    UIButton m_daiDing = null;
    UIText m_qianHuaText = null;
    UIText m_jiangLianText = null;
    UIText m_jingHuaText = null;
    UIText m_shuXingText = null;
    UIText m_daiDingText = null;
    UIImage m_jingLianRed = null;

    UIIcon m_moveIcon = null;
    UIRect m_rectIcon = null;
    /// <summary>
    /// Bob amplitude in rect units; m_TotalTime is the length of one half-swing and m_isUp picks
    /// its direction.
    /// </summary>
    float m_moveDIr = 15f;
    float m_addTime = 0f;
    float m_TotalTime = 2.5f;
    bool m_isUp = true;

    protected override void OnCreate()
    {
        GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2, true);

        m_uiPanel = UIManager.CreatePanel("ui/uifabaodetail.xml");

        UIButton closebtn = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if(closebtn != null)
        {
            closebtn.m_pCallBack = OnButtonClose;
        }
        

        m_uiPanel.SetCallBack("btngetdown", OnButtonGetDown, UIObject.UIObjectType.Button);
        m_uiPanel.SetCallBack("btnchange", OnButtonChange, UIObject.UIObjectType.Button);
        m_EquipModel = m_uiPanel.GetObject("equip3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_effecrChange = m_uiPanel.GetObject("effect_change", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_List = m_uiPanel.GetObject("listright", UIObject.UIObjectType.List) as UIList;
        m_imageType = m_uiPanel.GetObject("zhuangbei_type", UIObject.UIObjectType.Image) as UIImage;
        m_anyWhere = m_uiPanel.GetObject("anywhere", UIObject.UIObjectType.Text) as UIText;
        string strpaty = "";
        m_btnChange = m_uiPanel.GetObject("btnchange", UIObject.UIObjectType.Button) as UIButton;
        m_btnGetDown = m_uiPanel.GetObject("btngetdown", UIObject.UIObjectType.Button) as UIButton;

        // Both buttons start hidden and are shown only once the item is known to be equipped; see
        // judgeShowBtn and ShowFomationFaBao.
        m_btnChange.SetVisible(false);
        m_btnGetDown.SetVisible(false);
        m_uiPanel.SetCallBack("btngetway",OnGetWay,UIObject.UIObjectType.TypeMax);

        m_qianHua = m_uiPanel.SetCallBack("btnpartnerlist", OnButtonQianghuaUi, UIObject.UIObjectType.Button) as UIButton;
        m_jiangLian = m_uiPanel.SetCallBack("btnpartnerchips", OnButtonJingLianUi, UIObject.UIObjectType.Button) as UIButton;
        m_jingHua = m_uiPanel.SetCallBack("btnpartnerjinghua", OnButtonAdvance, UIObject.UIObjectType.Button) as UIButton;
        m_shuXing = m_uiPanel.SetCallBack("btn_shuxing", OnButtonShuXing, UIObject.UIObjectType.Button) as UIButton;
        m_daiDing = m_uiPanel.SetCallBack("btn_daiding0", OnButtonDaiDing, UIObject.UIObjectType.Button) as UIButton;

        m_qianHuaText = m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text) as UIText;
        m_jiangLianText = m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text) as UIText;
        m_jingHuaText = m_uiPanel.GetObject("txtpartnerhbjh", UIObject.UIObjectType.Text) as UIText;
        m_shuXingText = m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text) as UIText;
        m_daiDingText = m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text) as UIText;

        m_jingLianRed = m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image) as UIImage;

        // This button gets the same image for all three states, is set to state 2 and loses its
        // label; its handler OnButtonDaiDing is empty.
        m_daiDing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
        m_daiDing.SetState(2);
        m_daiDingText.SetVisible(false);

        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain, UIObject.UIObjectType.TypeMax);

        List<UIMoneyInfoList.MoneyType> l_list = new List<UIMoneyInfoList.MoneyType>();
        l_list.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        l_list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        l_list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        l_list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Instance() creates the money bar with these four entries; the Instance(false) form on
        // the next line reaches the bar just shown so it can be parented to this panel.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(l_list, 250f, -5);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        // Both animations are driven only from here, by the frame time in
        // GameRoot.m_fTimeSinceLastFrame.
        continueUi();
        iconMoveScale();
    }
    /// <summary>
    /// Toggles the label between shown and hidden. Starting shown with 1.2 s left, it hides after
    /// 1.2 s and stays hidden for 1.2 s, then shows for 1.5 s, and so on.
    /// </summary>
    void continueUi()
    {
        m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_leftTime <= 0f)
        {
            if (m_isShowAnyWhere)
            {
                m_isShowAnyWhere = false;
                m_leftTime = 1.2f;
            }
            else
            {
                m_isShowAnyWhere = true;
                m_leftTime = 1.5f;
            }
            m_anyWhere.SetVisible(m_isShowAnyWhere);
        }
    }
    void nothingDoIt() { }
    /// <summary>
    /// Does nothing while no item is set.
    /// </summary>
    void OnGetWay()
    {
        if (m_Item != null)
        {
            IGameUI<ItemGetWay>.Instance().ShowGetway(m_Item);
        }
    }
    void OnButtonClose()
    {
        // Pops the saved skip state before closing, so the previous screen can be restored.
        GameUIManager.skipBackExcludeMain();
        IGameUI<ItemFabaoDetail>.Close();
    }
    /// <summary>
    /// Needs m_Item set, because its uuid is read without a check. The slot type and partner
    /// position come from the stored fields, and the panel closes right after sending, without
    /// waiting for a reply.
    /// </summary>
    void OnButtonGetDown()
    {
        CS_FormationOperatePacket operatePacket = new CS_FormationOperatePacket();
        operatePacket.operate = "down";
        operatePacket.mtype = m_curEquipType;
        operatePacket.partnerpos = m_curChangePartnerPos;
        operatePacket.uuid = m_Item.m_uuid;
        Network.Send(operatePacket);
        GameUIManager.skipBackExcludeMain();
        IGameUI<ItemFabaoDetail>.Close();
    }
    //装备界面
    void OnButtonChange()
    {
        int index = 0;
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            List<List<System.Object>> previousData = GameUIManager.m_kipUiData[GameUIManager.m_kipUiData.Count - 1];
            for (int i = 0; i < previousData.Count; i++)
            {
                List<System.Object> archive = previousData[i];
                if (archive.Count < 1)
                {
                    continue;
                }
                string uiName = (string)archive[0];
                switch (uiName)
                {
                    case "UIPartnerConfig":
                        index = 0;
                        break;
                    case "BagMain":
                        index = 3;
                        break;
                }
            }

        }
        // With m_curChangePartnerPos 0, the unsigned subtraction wraps and the int cast yields -1.
        FormationManager.PlayerFormationData l_Data = FormationManager.GetFormationPosData((int)(m_curChangePartnerPos - 1));
        FormationManager.FormationPosData l_posData = null;
        // The last slot whose type equals m_curEquipType is used; if none matches, null is passed
        // on to ShowEquipList.
        foreach(FormationManager.FormationPosData posData in l_Data.m_PosDataList)
        {
            if(posData.m_type == (FormationManager.FormationPosType)m_curEquipType)
            {
                l_posData = posData;
            }
        }
        
        IGameUI<UIChangeEquip>.Instance().ShowEquipList(l_posData, m_curChangePartnerPos,"change",index);
        // When the change list closes it also closes this panel, so the two leave together.
        IGameUI<UIChangeEquip>.Instance(false).m_pCloseCallback = delegate { IGameUI<ItemFabaoDetail>.Close(); };
    }

    internal void SetFabao(RoleItem.FabaoItem item)
    {
        // Resets the flag because judgeShowBtn can only clear it; otherwise one "expfabao" item
        // would keep the side buttons disabled for every item shown after it.
        m_can_showQHJL = true;
        ShowSetFabao(item);
    }
    /// <summary>
    /// Stores the item first; a null item returns at once and leaves the previous rows, title and
    /// icon on screen.
    /// </summary>
    void ShowSetFabao(RoleItem.FabaoItem item)
    {
        m_Item = item;

        if (m_Item == null)
        {
            return;
        }

        m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);

        string strpaty = "";
        // "expfabao" and any position not listed here load an empty image name.
        switch (item.m_Config.m_strEquipPos)
        {
            case "atkfabao":
                strpaty = "nc_gongjibz";
                break;
            case "deffabao":
                strpaty = "nc_fangyubz";
                break;
            case "expfabao":
                strpaty = "";
                break;
        }
        m_imageType.Load(strpaty, false);

        // Clearing first lets repeated calls rebuild the rows instead of stacking them.
        m_List.Clear();
        UIList.Element l_Element = m_List.AddLine(UIList.EElementType.E_FABAO_NAME, false, true);
        l_Element.m_Collection.SetText("txtdesc", item.m_Config.m_strDesc);

        UIList.Element l_1Element = m_List.AddLine(UIList.EElementType.E_FABAO_QIANGHUA, false, true);
        l_1Element.m_Collection.SetText("txtlevel", "#ce8e4bc" + StringManager.GetString("DAZAOLEVEL") + ": #cffe53a" + item.m_uLevel + "/" + ItemFabaoQHExp.GetQHMaxLevel());
        // Only the first two returned attributes fill the row's two label pairs; any more are
        // dropped, and an empty list leaves the template labels as they are.
        List<Item.AttrTemp> a1 = Item.GetAttributeListDesc(item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, m_Item.m_uLevel - 1, null);
        if (a1.Count >= 2)
        {
            strpaty = "txtgongjuTips0";
            UIText l_tipsText = l_1Element.m_Collection.GetObject(strpaty, UIObject.UIObjectType.Text) as UIText;
            if (l_tipsText != null)
            {
                l_tipsText.SetText("asdgag");
            }
            l_1Element.m_Collection.SetText(strpaty, "#ce8e4bc" + StringManager.GetString(a1[0].m_strAttrName.ToUpper()) + ":");
            strpaty = "txtgongju0";
            l_1Element.m_Collection.SetText(strpaty, " +" + GameCommon.changeShuXin(a1[0].m_fValue));

            strpaty = "txtgongjuTips1";
            l_1Element.m_Collection.SetText(strpaty, "#ce8e4bc" + StringManager.GetString(a1[1].m_strAttrName.ToUpper()) + ":");
            strpaty = "txtgongju1";
            l_1Element.m_Collection.SetText(strpaty, " +" + GameCommon.changeShuXin(a1[1].m_fValue));
        }
        else if (a1.Count >= 1)
        {
            strpaty = "txtgongjuTips0";
            l_1Element.m_Collection.SetText(strpaty, "#ce8e4bc" + StringManager.GetString(a1[0].m_strAttrName.ToUpper()) + ":");
            strpaty = "txtgongju0";
            l_1Element.m_Collection.SetText(strpaty, " +" + GameCommon.changeShuXin(a1[0].m_fValue));
        }

        // This row passes no base attributes and uses m_uJLlevel as it is, while the row above
        // passes base attributes and level minus one.
        UIList.Element l_2Element = m_List.AddLine(UIList.EElementType.E_FABAO_JINGLIAN, false, true);
        l_2Element.m_Collection.SetText("txtlevel", "#ce8e4bc" + StringManager.GetString("JINGLIANLEVEL") + ": #cffe53a" + item.m_uJLlevel + "/" + ItemFabaoJLExp.GetJLMaxLevel());
        List<Item.AttrTemp> a2 = Item.GetAttributeListDesc(null, m_Item.m_Config.m_AttrJL, m_Item.m_uJLlevel);
        if (a2.Count >= 2)
        {
            strpaty = "txtgongjuTips0";
            l_2Element.m_Collection.SetText(strpaty, "#ce8e4bc" + StringManager.GetString(a2[0].m_strAttrName.ToUpper()) + ":");
            strpaty = "txtgongju0";
            l_2Element.m_Collection.SetText(strpaty, " +" + GameCommon.changeShuXin(a2[0].m_fValue));

            strpaty = "txtgongjuTips1";
            l_2Element.m_Collection.SetText(strpaty, "#ce8e4bc" + StringManager.GetString(a2[1].m_strAttrName.ToUpper()) + ":");
            strpaty = "txtgongju1";
            l_2Element.m_Collection.SetText(strpaty, " +" + GameCommon.changeShuXin(a2[1].m_fValue));
        }
        else if (a2.Count >= 1)
        {
            strpaty = "txtgongjuTips0";
            l_2Element.m_Collection.SetText(strpaty, "#ce8e4bc" + StringManager.GetString(a2[0].m_strAttrName.ToUpper()) + ":");
            strpaty = "txtgongju0";
            l_2Element.m_Collection.SetText(strpaty, " +" + GameCommon.changeShuXin(a2[0].m_fValue));
        }

        m_jingLianRed.SetVisible(false);
        // The extra row needs a positive red level and both module checks, the same pair
        // judgeShowBtn uses for m_jingHua.
        if (item.m_uRedlv > 0 && OpenLimit.GetOpen((int)EModule.fabaored) && ModuleManager.GetModuleState(EModule.fabaored))
        {
            // Every 25 red levels make one stage and every 5 within a stage make one level:
            // m_uRedlv 63 gives stage 2 and level 63 % 25 / 5 = 2.
            uint l_stage = item.m_uRedlv / 25;
            uint l_lv = item.m_uRedlv % 25 / 5;
            //神铸
            UIList.Element l_3Element = m_List.AddLine(UIList.EElementType.E_FABAO_JINGLIAN, false, true);
            l_3Element.m_Collection.SetText("txtskillinfo", StringManager.GetString("SHENZHU_TITLE"));
            l_3Element.m_Collection.SetText("txtlevel", "#ce8e4bc" + StringManager.GetString("SHENZHU_LEVEL") + ": #cffe53a" + string.Format(StringManager.GetString("STAGE_AND_LEVEL"), l_stage, l_lv));

            // Uses m_uRedlv - 1; the check above guarantees it is at least 1, so this never wraps.
            var l_config = ShenZhu.GetShenZhu(item.m_Config.m_uID, item.m_uRedlv - 1);
            if (l_config != null)
            {
                string[] l_strMemory = l_config.m_strAttr.Split(';');
                // Two attributes per row, rounded up: 5 entries give 3 rows and 6 label slots.
                int l_size = l_strMemory.Length % 2 == 0 ? l_strMemory.Length / 2 : l_strMemory.Length / 2 + 1;
                if (l_size > 1)
                {
                    // Row 0 already exists in the template. Each extra row clones its two labels
                    // as slots 2i and 2i + 1, moves both clones down 35 * i, and grows the
                    // element by 35 so AdjustSize leaves room for them.
                    for (int i = 1; i < l_size; ++i)
                    {
                        UIObject l_objLeft = l_3Element.m_Collection.CloneObject(l_3Element.m_Collection.GetObject("txtgongjuTips0", UIObject.UIObjectType.TypeMax), "txtgongjuTips" + i * 2);
                        UIObject l_objRight = l_3Element.m_Collection.CloneObject(l_3Element.m_Collection.GetObject("txtgongjuTips1", UIObject.UIObjectType.TypeMax), "txtgongjuTips" + (i * 2 + 1));
                        l_objLeft.m_fInitY = l_objLeft.m_fInitY + 35 * i;
                        l_objRight.m_fInitY = l_objRight.m_fInitY + 35 * i;
                        l_3Element.m_fSize += 35f;
                    }
                }
                // Slot i takes entry i, so with 5 entries slots 0 to 4 are filled and slot 5 is
                // hidden.
                for (int i = 0; i < l_size * 2; ++i)
                {
                    if (l_strMemory.Length > i)
                    {
                        string l_attrDesc = GameCommon.ChangeValue(l_strMemory[i]);
                        // The converted text is split at '+', the first piece used as the name and
                        // the second as the value; an entry with no '+' blanks its slot.
                        string[] l_attr = l_attrDesc.Split('+');
                        if (l_attr.Length > 1)
                        {
                            l_3Element.m_Collection.SetText("txtgongjuTips" + i, "#ce8e4bc" + l_attr[0] + ":#C" + " +" + l_attr[1]);
                        }
                        else
                        {
                            l_3Element.m_Collection.SetText("txtgongjuTips" + i, "");
                        }
                    }
                    else
                    {
                        l_3Element.m_Collection.SetObjectVisible("txtgongjuTips" + i, false);
                    }
                }
            }
        }

        UIIcon l_icon = m_uiPanel.GetObject("icon", UIObject.UIObjectType.Icon) as UIIcon;
        if (l_icon != null)
        {
            // Loads the "_Big" variant of the item icon.
            string l_str = m_Item.m_Config.m_strIcon + "_Big";
            l_icon.Load(l_str);
            m_moveIcon = l_icon;
            // Copies the rect field by field into a separate base, so iconMoveScale offsets from a
            // fixed position and does not drift. m_addTime and m_isUp are not reset, so the bob
            // continues in its current phase.
            m_rectIcon = new UIRect();
            m_rectIcon.m_fLeft = m_moveIcon.m_Rect.m_fLeft;
            m_rectIcon.m_fRight = m_moveIcon.m_Rect.m_fRight;
            m_rectIcon.m_fTop = m_moveIcon.m_Rect.m_fTop;
            m_rectIcon.m_fBottom = m_moveIcon.m_Rect.m_fBottom;
        }

        // The buttons are set before AdjustSize. The state 2 set afterwards overrides the state 0
        // that judgeShowBtn gives m_shuXing when an item is present.
        judgeShowBtn();
        m_List.AdjustSize();
        m_shuXing.SetState(2);
    }

    //判断是否显示各按钮  等级，锻造等级
    internal void judgeShowBtn()
    {
        if (m_Item != null && m_Item.m_Config.m_strEquipPos == "expfabao")
        {
            m_can_showQHJL = false;
        }

        if (m_Item == null)
        {
            m_shuXing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_shuXing.SetState(2);
        }
        else
        {
            m_shuXing.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
            m_shuXing.SetState(0);
        }

        //是否显示强化
        if (m_can_showQHJL)
        {
            m_qianHua.SetVisible(true);
            m_qianHuaText.SetVisible(true);
        }
        else
        {
            // A blocked button is not hidden but reloaded with one image for all states and set to
            // state 2, and its label is hidden.
            m_qianHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_qianHua.SetState(2);
            m_qianHuaText.SetVisible(false);
        }

        m_jiangLianText.SetVisible(true);
        if (m_can_showQHJL)
        {
            // A locked module only greys the images and text; the button keeps its callback, and
            // OnButtonJingLianUi performs the level or VIP check itself.
            if (OpenLimit.GetOpen((int)EModule.item_jinglian))
            {
                m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
                m_jiangLianText.SetDefaultColor(0xffffffff);
                if (m_Item != null && RoleItem.CheckEnergyJingLian(m_Item.m_uuid))
                {
                    // This method only ever turns the red dot on; ShowSetFabao hides it before
                    // calling here.
                    m_jingLianRed.SetVisible(true);
                }
            }
            else
            {
                m_jiangLian.Load("new_hs_youcebutton3", "new_hs_youcebutton3", "new_hs_youcebutton3");
                m_jiangLianText.SetDefaultColor(0xff979797);
            }
        }
        else
        {
            m_jiangLian.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_jiangLian.SetState(2);
            m_jiangLianText.SetVisible(false);
        }

        if (OpenLimit.GetOpen((int)EModule.fabaored) && ModuleManager.GetModuleState(EModule.fabaored))
        {
            m_jingHuaText.SetVisible(true);
            m_jingHua.SetState(0);
        }
        else
        {
            m_jingHuaText.SetVisible(false);
            m_jingHua.SetState(2);
        }
        // Hidden first, so the buttons end up visible only when the loop below finds the item in a
        // formation slot.
        setChangeOrGetDownVisible(false);

        if (m_Item != null)
        {
            FormationManager.PlayerFormationData l_data = FormationManager.GetEquipPlayerFormationData(m_Item.m_uuid);
            if (l_data != null)
            {
                for (int i = 0; i < l_data.m_PosDataList.Count; i++)
                {
                    // The formation is matched by the item's uuid and the slot inside it is
                    // matched by uuid again; the first matching slot wins.
                    if (l_data.m_PosDataList[i].m_uuid == m_Item.m_uuid)
                    {
                        m_curEquipType = (uint)l_data.m_PosDataList[i].m_type;
                        m_curChangePartnerPos = l_data.m_nIndex;

                        // Loads the same effect that ShowFomationFaBao loads when its caller
                        // passes bHasBetter.
                        if (RoleItem.HasHighQuality((FormationManager.FormationPosType)m_curEquipType, m_Item.m_Config.m_uQuality, ""))
							m_effecrChange.LoadUIEffect(144u,0f);
                        
                        setChangeOrGetDownVisible(true);
                        if (IGameUI<UIPartnerConfig>.Instance(false) != null)
                        {
                            // The stored index is one-based, hence the minus one for the partner
                            // list.
                            IGameUI<UIPartnerConfig>.Instance(false).OnSelectPartner((int)l_data.m_nIndex - 1);
                        }
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The slot fields are set before SetFabao, but judgeShowBtn inside it overwrites them when a
    /// formation slot is found and hides both buttons when none is. The final call shows both
    /// buttons again either way, so the caller's values are used for get-down and change if no slot
    /// matches.
    /// </summary>
    internal void ShowFomationFaBao(RoleItem.FabaoItem item, uint equipType, uint partnerPos, bool bHasBetter = false)
    {
        m_curEquipType = equipType;
        m_curChangePartnerPos = partnerPos;
        SetFabao(item);
        if (bHasBetter)
			m_effecrChange.LoadUIEffect(144u, 0f);
        setChangeOrGetDownVisible(true);
    }

    void OnButtonQianghuaUi()
    {
        // Records the item uuid on an open bag screen before switching, when an item is set.
        BagMain l_bag = IGameUI<BagMain>.Instance(false);
        if(l_bag != null && m_Item != null)
        {
            l_bag.m_itemUuid = m_Item.m_uuid;
        }

        // These states are set just before this panel closes.
        m_shuXing.SetState(0);
        m_qianHua.SetState(2);
        m_jiangLian.SetState(0);
        m_jingHua.SetState(0);

        if (m_Item != null)
        {
            IGameUI<ItemFabaoQianghua>.Instance().setData(m_Item);
        }
        else
        {
            IGameUI<ItemFabaoQianghua>.Instance().showEmptyItemInfo();
        }
        IGameUI<ItemFabaoDetail>.Close();
    }

    //进入进阶
    void OnButtonAdvance()
    {
        // Hands over the item, which may be null, together with the icon's current animation time
        // and direction.
        IGameUI<UIFaBaoAdvance>.Instance().setData(m_Item, m_addTime, m_isUp);
        IGameUI<ItemFabaoDetail>.Close();
    }

    void OnButtonJingHua()
    {
        if (!OpenLimit.TipsLevelOrVipInsufficient((int)EModule.kaiguangbaowu))
            return;

        if(m_Item != null && m_Item.m_Config.m_uQuality != (uint)EItemQuality.EIQ_RED)
        {
            TipsManage.ShowTips(StringManager.GetString("UIENERGYGAIZAO_NOTJINHUA"), 2);
            return;
        }

        BagMain l_bag = IGameUI<BagMain>.Instance(false);
        if (l_bag != null && m_Item != null)
        {
            l_bag.m_itemUuid = m_Item.m_uuid;
        }
        m_shuXing.SetState(0);
        m_qianHua.SetState(0);
        m_jiangLian.SetState(0);
        m_jingHua.SetState(2);

        if (m_Item != null)
        {
            IGameUI<ItemFaoBaoJingHua>.Instance().setData(m_Item);
        }
        else
        {
            IGameUI<ItemFaoBaoJingHua>.Instance().showEmptyItemInfo();
        }
        IGameUI<ItemFabaoDetail>.Close();
    }

    void OnButtonJingLianUi()
    {
        // A false result stops here; TipsLevelOrVipInsufficient is the only gate on this button,
        // whatever look judgeShowBtn gave it.
        if (!OpenLimit.TipsLevelOrVipInsufficient((int)EModule.item_jinglian))
        {
            return;
        }

        BagMain l_bag = IGameUI<BagMain>.Instance(false);
        if (l_bag != null && m_Item != null)
        {
            l_bag.m_itemUuid = m_Item.m_uuid;
        }

        m_qianHua.SetState(0);
        m_jiangLian.SetState(2);
        m_jingHua.SetState(0);
        m_shuXing.SetState(0);

        if (m_Item != null)
        {
            IGameUI<ItemFabaoJinglian>.Instance().setData(m_Item);
        }
        else
        {
            IGameUI<ItemFabaoJinglian>.Instance().showEmptyItemInfo();
        }
        IGameUI<ItemFabaoDetail>.Close();
    }

    void OnButtonDaiDing()
    {
    }
    void OnButtonShuXing()
    {
    }

    void OnButtonMain()
    {
        // Skip data is cleared first, so closing this panel cannot restore a previous screen; then
        // every other UI except the main one is cleared.
        GameUIManager.ClearAllSkipData();
        IGameUI<ItemFabaoDetail>.Close();
        GameUIManager.ClearExcludeMain();
    }

    void setChangeOrGetDownVisible(bool visible)
    {
        // The two buttons are always shown or hidden together.
        m_btnChange.SetVisible(visible);
        m_btnGetDown.SetVisible(visible);
    }

    /// <summary>
    /// Eases the icon between its base rect and a rect offset by m_moveDIr, one half-swing per
    /// m_TotalTime. The up swing subtracts y, the down swing adds y minus the amplitude, so the two
    /// meet at each turn.
    /// </summary>
    void iconMoveScale()
    {
        if (m_moveIcon == null)
        {
            return;
        }
        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        // Clamped so the last frame of a swing lands exactly on the end position before the
        // direction flips below.
        if (m_addTime >= m_TotalTime)
        {
            m_addTime = m_TotalTime;
        }
        // y = 15 * (1 - cos(pi * t / 2.5)) / 2, which is 0 at t = 0, 7.5 at t = 1.25 and 15 at t =
        // 2.5, easing in and out at both ends.
        float y = m_moveDIr * (-0.5f * ((float)System.Math.Cos((double)(Mathf.PI * m_addTime / m_TotalTime)) - 1));
        UIRect l_newRect = new UIRect();
        if (m_isUp)
        {
            l_newRect.m_fLeft = m_rectIcon.m_fLeft;
            l_newRect.m_fRight = m_rectIcon.m_fRight;
            l_newRect.m_fTop = m_rectIcon.m_fTop - y;
            l_newRect.m_fBottom = m_rectIcon.m_fBottom - y;
        }
        else
        {
            l_newRect.m_fLeft = m_rectIcon.m_fLeft;
            l_newRect.m_fRight = m_rectIcon.m_fRight;
            // At the start of the down swing y is 0, so the rect sits 15 above base, where the up
            // swing ended, and it returns to base as y reaches 15.
            l_newRect.m_fTop = m_rectIcon.m_fTop + y - m_moveDIr;
            l_newRect.m_fBottom = m_rectIcon.m_fBottom + y - m_moveDIr;
        }
        if (m_addTime >= m_TotalTime)
        {
            if (m_isUp)
            {
                m_isUp = false;
            }
            else
            {
                m_isUp = true;
            }
            m_addTime = 0f;
        }
        m_moveIcon.m_Rect.SetRect(l_newRect);
        // The panel mesh is rebuilt every frame so the moved rect is drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }


}
