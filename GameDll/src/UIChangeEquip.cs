/*
 * Shows the player's equipment or magic-treasure items in a four-per-row grid so one can be picked
 * for a formation slot. ShowEquipList or OpenUI first stores the caller's mode, target slot,
 * partner position and operation string in fields, then filters, sorts and draws the items. Each
 * icon's callback passes the item's uuid to OnButtonSelect. That method reads the same fields to
 * choose which packet to send and which screen comes next. GetEquipJiBanNum and
 * GetPartnerNameByEquip are shared helpers used both for ordering and for the labels on each cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIChangeEquip : IGameUI<UIChangeEquip>
{

    #region define
    private UIPanel m_uiPanel = null;
    private UIList m_listEquip = null;
    /// <summary>
    /// Selects the branch in OnButtonSelect: 0 through 4 each have their own handling, and any
    /// other value (the initial -1) only closes the panel.
    /// </summary>
    private int m_nUiFrom = -1;  //打开从哪里打开
    private FormationManager.FormationPosData m_PosData = null;   //要设置的阵型
    private uint m_curChangePartnerPos = 0;   //要设置伙伴的位置
    /// <summary>
    /// Operation string copied unchanged into every packet OnButtonSelect sends.
    /// </summary>
    private string m_strOperation = "";

    #endregion
    // Use this for initialization
	protected override void OnCreate() 
    {
        // The close button and the list are looked up by name in this layout, so these names must
        // stay in sync with the XML.
        m_uiPanel = UIManager.CreatePanel("ui/uichangeequip.xml");

        UIButton pButtonClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (pButtonClose != null)
        {
            pButtonClose.m_pCallBack = OnButtonClose;
        }

        m_listEquip = (UIList)m_uiPanel.GetObject("listequip", UIObject.UIObjectType.List);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    // Update is called once per frame
	internal override void OnUpdate() 
    {
	
	}

    /// UI回调
    private void OnButtonClose()
    {
        // The close button passes false, while a completed selection passes true to the same Close
        // call.
        IGameUI<UIChangeEquip>.Close(false);
    }
    /// <summary>
    /// Called from an icon's callback with that item's uuid, so ShowEquipList or OpenUI must
    /// already have set the mode and target fields. Paths that send a packet finish with
    /// Close(true). The early returns in modes 0, 2 and 3 leave the panel open.
    /// </summary>
    private void OnButtonSelect(string uuid)
    {
        // Mode 0 may take an item off another partner. Modes 2 and 3 refuse an item that is
        // already worn, and mode 4 sends without checking.
        if (m_nUiFrom == 0)
        {
            //玩家要穿的法宝处理
            //判断要穿的装备是否在阵型中
            if (FormationManager.IfEquipOnFormation(uuid) || FormationManager.IfFaBaoOnFormation(uuid))
            {
                //从阵型中脱下
                FormationManager.PlayerFormationData fPlayerFormationData = FormationManager.GetEquipPlayerFormationData(uuid);
                // If the lookup returns null, no packet is sent, but the guide, post and
                // navigation steps below still run.
                if (fPlayerFormationData != null)
                {
                    //解决法宝不能在相同伙伴身上的问题
                    if (fPlayerFormationData.m_nIndex == m_curChangePartnerPos)
                    {
                        // Returns without closing, so picking an item the target partner already
                        // wears changes nothing.
                        return;
                    }
                    // CS_ChargeEquip names both positions: partnerposUp gets the item and
                    // partnerposDown is the partner currently wearing it.
                    CS_ChargeEquip pChargeEquip = new CS_ChargeEquip();
                    pChargeEquip.operate = m_strOperation;
                    pChargeEquip.mtype = (uint)m_PosData.m_type;
                    pChargeEquip.partnerposUp = m_curChangePartnerPos;
                    pChargeEquip.partnerposDown = fPlayerFormationData.m_nIndex;
                    pChargeEquip.uuid = uuid;

                    Network.Send(pChargeEquip);
                }
            }
            else
            {
                // An item not on any formation needs only the target position and the uuid.
                CS_FormationOperatePacket pFormationOperatePacket = new CS_FormationOperatePacket();
                pFormationOperatePacket.operate = m_strOperation;
                pFormationOperatePacket.mtype = (uint)m_PosData.m_type;
                pFormationOperatePacket.partnerpos = m_curChangePartnerPos;
                pFormationOperatePacket.uuid = uuid;

                Network.Send(pFormationOperatePacket);
            }
            
            // Only the first guide ID that matches is completed, so at most one guide step
            // finishes per selection.
            if (GuideManager.GetGuideListID() == 29)//主角武器强化完毕
            {
                GuideManager.CompleteGuide(29);
                RoleDuplicate.UpdateGuideList();
            }
            else if (GuideManager.GetGuideListID() == 18)//第一个伙伴穿戴武器
            {
                GuideManager.CompleteGuide(18);
                RoleDuplicate.UpdateGuideList();
            }
            else if (GuideManager.GetGuideListID() == 62)//2个伙伴武器佩戴之后
            {
                GuideManager.CompleteGuide(62);
                RoleDuplicate.UpdateGuideList();
            }
            else if (GuideManager.GetGuideListID() == 63)//3个伙伴武器佩戴之后
            {
                GuideManager.CompleteGuide(63);
                RoleDuplicate.UpdateGuideList();
            }
            // WEAR_EQUIP is posted on every selection that reaches here. FIRST_WEAR_EQUIP is gated
            // by the static m_bPost.
            PostInfo.Post(PostInfo.EPostType.WEAR_EQUIP);  // 限时礼包首次穿戴装备触发
            if (!m_bPost)
            {
                m_bPost = true;
                PostInfo.Post(PostInfo.EPostType.FIRST_WEAR_EQUIP);  // 强化神兵首次穿戴满级装备触发
            }
            // With no saved UI history, the partner config screen is opened. Otherwise, navigation
            // only steps back when that screen is not already open.
            if (GameUIManager.m_kipUiData.Count < 1)
            {
                IGameUI<UIPartnerConfig>.Instance(true);
            }
            else
            {
                if (IGameUI<UIPartnerConfig>.Instance(false) == null)
                {
                    GameUIManager.skipBackExcludeMain();
                }
            }
            

        }
        else if(m_nUiFrom == 1)
        {
            // Mode 1 passes only the uuid on and never reads m_PosData, which is why OpenUI can
            // use it without calling ShowEquipList.
            IGameUI<UIInitEnergy>.Instance(true).ShowRecycleEquip(uuid);
        }
        else if (m_nUiFrom == 2)
        {
            //玩家要穿的装备是否被已经穿在了别人身上
            if (FormationManager.IfEquipOnFormation(uuid) || FormationManager.IfFaBaoOnFormation(uuid))
            {
                // The partner name from GetPartnerNameByEquip is put in front of the localized "in
                // use" text.
                TipsManage.ShowTips(GetPartnerNameByEquip(uuid)+StringManager.GetString("EQUIPUSING"), 2.0f);
                return;
            }
            else
            {
                // This flag on RolePartner is set before sending in modes 2 and 3, but not in
                // modes 0 and 4.
                RolePartner.m_wearEquipUi = true;
                CS_FormationOperatePacket pFormationOperatePacket = new CS_FormationOperatePacket();
                pFormationOperatePacket.operate = m_strOperation;
                pFormationOperatePacket.mtype = (uint)m_PosData.m_type;
                pFormationOperatePacket.partnerpos = m_curChangePartnerPos;
                pFormationOperatePacket.uuid = uuid;

                Network.Send(pFormationOperatePacket);

                // Mode 2 checks only two of the guide IDs that mode 0 checks.
                if (GuideManager.GetGuideListID() == 29)//主角武器强化完毕
                {
                    GuideManager.CompleteGuide(29);
                    RoleDuplicate.UpdateGuideList();
                }
                else if (GuideManager.GetGuideListID() == 18)//第一个伙伴穿戴武器
                {
                    GuideManager.CompleteGuide(18);
                    RoleDuplicate.UpdateGuideList();
                }

                PostInfo.Post(PostInfo.EPostType.WEAR_EQUIP);  // 限时礼包首次穿戴装备触发
                if (!m_bPost)
                {
                    m_bPost = true;
                    PostInfo.Post(PostInfo.EPostType.FIRST_WEAR_EQUIP);  // 强化神兵首次穿戴满级装备触发
                }
            }
        }
        else if (m_nUiFrom == 3)//从伙伴矩阵界面中的穿法宝
        {
            //玩家要穿的装备是否被已经穿在了别人身上
            if (FormationManager.IfEquipOnFormation(uuid) || FormationManager.IfFaBaoOnFormation(uuid))
            {
                TipsManage.ShowTips(GetPartnerNameByEquip(uuid) + StringManager.GetString("EQUIPUSING"), 2.0f);
                return;
            }
            else
            {
                // Mode 3 clears the partner config attributes before sending and steps back in the
                // UI history afterwards.
                UIPartnerConfig.ClearAllAttr();
                RolePartner.m_wearEquipUi = true;
                CS_FormationOperatePacket pFormationOperatePacket = new CS_FormationOperatePacket();
                pFormationOperatePacket.operate = m_strOperation;
                pFormationOperatePacket.mtype = (uint)m_PosData.m_type;
                pFormationOperatePacket.partnerpos = m_curChangePartnerPos;
                pFormationOperatePacket.uuid = uuid;

                Network.Send(pFormationOperatePacket);

                PostInfo.Post(PostInfo.EPostType.WEAR_EQUIP);  // 限时礼包首次穿戴装备触发
                if (!m_bPost)
                {
                    m_bPost = true;
                    PostInfo.Post(PostInfo.EPostType.FIRST_WEAR_EQUIP);  // 强化神兵首次穿戴满级装备触发
                }
                GameUIManager.skipBackExcludeMain();
            }
        }
        else if (m_nUiFrom == 4)
        {
            // Mode 4 performs no formation check and does not post FIRST_WEAR_EQUIP.
            CS_FormationOperatePacket pFormationOperatePacket = new CS_FormationOperatePacket();
            pFormationOperatePacket.operate = m_strOperation;
            pFormationOperatePacket.mtype = (uint)m_PosData.m_type;
            pFormationOperatePacket.partnerpos = m_curChangePartnerPos;
            pFormationOperatePacket.uuid = uuid;

            Network.Send(pFormationOperatePacket);

            PostInfo.Post(PostInfo.EPostType.WEAR_EQUIP);  // 限时礼包首次穿戴装备触发

            // Instance(false) returns null when that screen is not open, so the uuid is handed
            // over only to an open instance.
            if (IGameUI<UIIWillBeStrong>.Instance(false) != null)
            {
                IGameUI<UIIWillBeStrong>.Instance(false).SetWearUUID(uuid);
            }
        }
        IGameUI<UIChangeEquip>.Close(true);
    }

    /// <summary>
    /// Stores the selection context that OnButtonSelect reads later, then builds the list for this
    /// slot type. nUiFrom defaults to 0.
    /// </summary>
    internal void ShowEquipList(FormationManager.FormationPosData pdata,uint nChangePos,string strOperation,int nUiFrom = 0)
    {
        m_nUiFrom = nUiFrom;
        m_PosData = pdata;
        m_curChangePartnerPos = nChangePos;
        m_strOperation = strOperation;

        // Slot types ordered before atkfabao are treated as equipment, and the rest as magic
        // treasures, so this depends on the enum's declaration order.
        if (m_PosData.m_type < FormationManager.FormationPosType.atkfabao)//显示装备
        {
            // Items go into three buckets: unworn items with bonds to the target partner, unworn
            // items without bonds, and items worn by someone else. Each bucket is sorted on its
            // own, then appended in that order.
            List<RoleItem.EquipItem> EquiplistMax = new List<RoleItem.EquipItem>();
            List<RoleItem.EquipItem> EquiplistOn = new List<RoleItem.EquipItem>();
            List<RoleItem.EquipItem> EquiplistMin = new List<RoleItem.EquipItem>();
            foreach (RoleItem.EquipItem item in RoleItem.m_ListEquipItem)
            {
                //判断要显示的装备是否在伙伴身上已经穿着了;如果已经穿着则不显示
                FormationManager.PlayerFormationData pPlayerFormationData = FormationManager.GetEquipPlayerFormationData(item.m_uuid);
                // Items already worn by the target partner are left out completely.
                if(pPlayerFormationData != null && pPlayerFormationData.m_nIndex == m_curChangePartnerPos)
                {
                    continue;
                }
                // An item matches the slot only when its config position string equals the enum
                // member's name.
                if (item.m_Config.m_strEquipPos == m_PosData.m_type.ToString())
                {
                    if (!FormationManager.IfEquipOnFormation(item.m_uuid))
                    {
                        // A nonzero bond count moves the item into the first bucket. For example,
                        // an unworn item with two bonds is listed before every unworn item with
                        // none.
                        if(GetEquipJiBanNum(item.m_Config.m_uID) != 0) EquiplistMax.Add(item); else EquiplistMin.Add(item);
                    }
                    else
                    {
                        EquiplistOn.Add(item);
                    }
                }
            }

            EquiplistMax.Sort(GameCommon.SortFunction);
            EquiplistMin.Sort(GameCommon.SortFunction);
            EquiplistOn.Sort(GameCommon.SortFunction);

            // Concatenating into EquiplistMax keeps the bucket order while preserving the sorted
            // order inside each bucket.
            EquiplistMax.AddRange(EquiplistMin);
            EquiplistMax.AddRange(EquiplistOn);

            ShowEquipList(EquiplistMax);
        }
        else//显示法宝
        {
            // The treasure branch works like the equipment branch, but checks IfFaBaoOnFormation
            // when choosing between the worn and unworn buckets.
            List<RoleItem.FabaoItem> FabaolistMax = new List<RoleItem.FabaoItem>();
            List<RoleItem.FabaoItem> FabaolistOn = new List<RoleItem.FabaoItem>();
            List<RoleItem.FabaoItem> FabaolistMin = new List<RoleItem.FabaoItem>();
            foreach (RoleItem.FabaoItem item in RoleItem.m_ListFabaoItem)
            {
                //判断要显示的法宝是否在伙伴身上已经穿着了;如果已经穿着则不显示
                FormationManager.PlayerFormationData pPlayerFormationData = FormationManager.GetEquipPlayerFormationData(item.m_uuid);
                if (pPlayerFormationData != null && pPlayerFormationData.m_nIndex == m_curChangePartnerPos)
                {
                    continue;
                }
                if (item.m_Config.m_strEquipPos == m_PosData.m_type.ToString())
                {
                    if (!FormationManager.IfFaBaoOnFormation(item.m_uuid))
                    {
                        if (GetEquipJiBanNum(item.m_Config.m_uID) != 0) FabaolistMax.Add(item); else FabaolistMin.Add(item);
                    }
                    else
                    {
                        FabaolistOn.Add(item);
                    }
                }
            }

            FabaolistMax.Sort(GameCommon.SortFunction);
            FabaolistMin.Sort(GameCommon.SortFunction);
            FabaolistOn.Sort(GameCommon.SortFunction);

            FabaolistMax.AddRange(FabaolistMin);
            FabaolistMax.AddRange(FabaolistOn);

            ShowFaBaoList(FabaolistMax);
        }
    }
    /// <summary>
    /// Appends one list line per four items. Slot j of a line uses the widgets named with suffix j,
    /// and unused slots in the last line are hidden.
    /// </summary>
    private void ShowEquipList(List<RoleItem.EquipItem> equiplist)
    {
        int count = equiplist.Count;
        if (count == 0)
        {
            // An empty list returns before AdjustSize is called.
            return;
        }
        // Rounds the row count up: 9 items gives 9/4 = 2 plus 1 = 3 rows, and the third row shows
        // only slot 0.
        int n = count % 4 == 0 ? count / 4 : count / 4 + 1;
        UIList.Element element = null;
        for (int i = 0; i < n; ++i)
        {
            element = m_listEquip.AddLine(0, false);

            for (int j = 0; j < 4; j++)
            {
                if (i * 4 + j < count)
                {
                    // equipData is declared inside the loop body, so each callback captures its
                    // own item. Reading the list by i and j inside the delegate would instead see
                    // the final loop values.
                    RoleItem.EquipItem equipData = equiplist[i * 4 + j];
                    UIIcon uIcon = (UIIcon)element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon);
                    uIcon.Load(equipData.m_Config.m_strIcon, equipData.m_Config.m_uQuality, equipData.m_Config.m_Type);
                    uIcon.m_pCallBack = delegate() { OnButtonSelect(equipData.m_uuid); };
                    UIText uTextName = (UIText)element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text);
                    UIText txtlevel = (UIText)element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text);
                    UIText txtproperty = (UIText)element.m_Collection.GetObject("txtproperty" + j, UIObject.UIObjectType.Text);
                    UIText usingZhuangtai = (UIText)element.m_Collection.GetObject("using_zhuangtai" + j, UIObject.UIObjectType.Text);
                    UIText equip_fit_partner = (UIText)element.m_Collection.GetObject("uibag_jiban_level" + j, UIObject.UIObjectType.Text);
                    UIText txtJinglian = (UIText)element.m_Collection.GetObject("uibag_jinglian_lv" + j, UIObject.UIObjectType.Text);

                    uTextName.SetText(GameCommon.GetQualityColor(equipData.m_Config.m_strName, equipData.m_Config.m_uQuality));
                    txtlevel.SetText(equipData.m_uLevel.ToString());//装备的等级

                    string strJinglian = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), equipData.m_uJLlevel);
                    strJinglian = "#cffff00" + strJinglian;
                    txtJinglian.SetText(strJinglian);


                    // The count is formatted into the same localized text either way. Only the
                    // markup prefix differs between having bonds and having none.
                    int nJibanNum = GetEquipJiBanNum(equipData.m_Config.m_uID);
                    if (nJibanNum > 0)
                    {
                        equip_fit_partner.SetText("#cffc619" + string.Format(StringManager.GetString("JIBAN_CAN"), nJibanNum) + "#C");
                    }
                    else
                    {
                        equip_fit_partner.SetText("#ce9e6bb" + string.Format(StringManager.GetString("JIBAN_CAN"), nJibanNum) + "#C");
                    }

                    // Drives both the "in use by" label and the override of the attribute text
                    // below.
                    bool bIfFabaoOnformation = FormationManager.IfEquipOnFormation(equipData.m_uuid);

                    if (bIfFabaoOnformation) usingZhuangtai.SetText("#cffd200" + GetPartnerNameByEquip(equipData.m_uuid) + StringManager.GetString("EQUIPUSING")+"#C");
                    else usingZhuangtai.SetText("#C"+StringManager.GetString("EQUIP_NOT")+"#C");

                    // Passes the item's level minus one together with its base and enhancement
                    // attributes. The equipment cell shows only the first resulting attribute.
                    List<Item.AttrTemp> m_ltTemp = Item.GetAttributeListDesc(equipData.m_Config.m_AttrBase, equipData.m_Config.m_AttrQH, equipData.m_uLevel - 1, null, 0);
                    string strAddAttr = "#C";
                    if (m_ltTemp.Count >= 1)
                    {
                        strAddAttr += "#ce9e6bb"+StringManager.GetString(m_ltTemp[0].m_strAttrName.ToUpper());
                        strAddAttr += ("#C+" + GameCommon.changeShuXin(m_ltTemp[0].m_fValue));
                    }

                    txtproperty.SetText(strAddAttr);

                    FormationManager.PlayerFormationData pPlayerFormationData = FormationManager.GetEquipPlayerFormationData(equipData.m_uuid);

                    // When another partner wears this item and it is on a formation, the attribute
                    // text is replaced with a localized string. The continue skips that
                    // replacement when the wearer is the target partner or the item is not on a
                    // formation.
                    if (pPlayerFormationData != null)
                    {
                        if (pPlayerFormationData.m_nIndex == m_curChangePartnerPos || !bIfFabaoOnformation)
                        {
                            continue;
                        }
                        txtproperty.SetText(StringManager.GetString("QIANGLAICHUAN"));
                    }
                    
                }
                else
                {
                    // Hides every widget of an unused slot so the last row shows only the filled
                    // cells.
                    element.m_Collection.GetObject("partnerbg" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon).SetVisible(false);
                    element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("txtproperty" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("using_zhuangtai" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("uibag_jiban_level" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("daxinxikuang" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    element.m_Collection.GetObject("zhongxinxikuang" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    element.m_Collection.GetObject("xiaoxinxikuang" + j, UIObject.UIObjectType.Image).SetVisible(false);
                }
            }
        }
        m_listEquip.AdjustSize();
    }

    /// <summary>
    /// Uses the same four-per-row layout as ShowEquipList, but the worn state comes from
    /// IfFaBaoOnFormation and up to two attributes are shown.
    /// </summary>
    private void ShowFaBaoList(List<RoleItem.FabaoItem> fabaolist)
    {
        int count = fabaolist.Count;
        if (count == 0)
        {
            return;
        }
        int n = count % 4 == 0 ? count / 4 : count / 4 + 1;
        UIList.Element element = null;
        for (int i = 0; i < n; ++i)
        {
            element = m_listEquip.AddLine(0, false);

            for (int j = 0; j < 4; j++)
            {
                if (i * 4 + j < count)
                {
                    RoleItem.FabaoItem equipData = fabaolist[i * 4 + j];               
                    UIIcon uIcon = (UIIcon)element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon);
                    uIcon.Load(equipData.m_Config.m_strIcon, equipData.m_Config.m_uQuality, equipData.m_Config.m_Type);
                    uIcon.m_pCallBack = delegate() { OnButtonSelect(equipData.m_uuid); };
                    UIText uTextName = (UIText)element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text);
                    UIText txtlevel = (UIText)element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text);
                    UIText txtproperty = (UIText)element.m_Collection.GetObject("txtproperty" + j, UIObject.UIObjectType.Text);
                    UIText using_zhuangtai = (UIText)element.m_Collection.GetObject("using_zhuangtai" + j, UIObject.UIObjectType.Text);
                    UIText equip_fit_partner = (UIText)element.m_Collection.GetObject("uibag_jiban_level" + j, UIObject.UIObjectType.Text);
                    UIText txtJinglian = (UIText)element.m_Collection.GetObject("uibag_jinglian_lv" + j, UIObject.UIObjectType.Text);

                    uTextName.SetText(GameCommon.GetQualityColor(equipData.m_Config.m_strName, equipData.m_Config.m_uQuality));
                    txtlevel.SetText(equipData.m_uLevel.ToString());//装备的等级

                    string strJinglian = string.Format(StringManager.GetString("BAG_JINGLIAN_LEVEL"), equipData.m_uJLlevel);
                    strJinglian = "#cffff00" + strJinglian;
                    txtJinglian.SetText(strJinglian);

                    int nJibanNum = GetEquipJiBanNum(equipData.m_Config.m_uID);
                    if (nJibanNum > 0)
                    {
                        equip_fit_partner.SetText("#cffc619" + string.Format(StringManager.GetString("JIBAN_CAN"), nJibanNum) + "#C");
                    }
                    else
                    {
                        equip_fit_partner.SetText("#ce9e6bb" + string.Format(StringManager.GetString("JIBAN_CAN"), nJibanNum) + "#C");
                    }
                    bool bIfFabaoOnformation = FormationManager.IfFaBaoOnFormation(equipData.m_uuid);
                    if (bIfFabaoOnformation) using_zhuangtai.SetText("#cffd200" + GetPartnerNameByEquip(equipData.m_uuid) + StringManager.GetString("EQUIPUSING")+"#C");
                    else using_zhuangtai.SetText("#C"+StringManager.GetString("EQUIP_NOT")+"#C");

                    string strAddAttr = "#C";
                    List<Item.AttrTemp> m_ltTemp = Item.GetAttributeListDesc(equipData.m_Config.m_AttrBase, equipData.m_Config.m_AttrQH, equipData.m_uLevel - 1, null, 0);

                    // With two or more attributes, the first two are joined by a space. With
                    // exactly one, only that attribute is shown. With none, the text is just the
                    // reset tag.
                    if (m_ltTemp.Count >= 2)
                    {
                        strAddAttr += "#ce9e6bb"+StringManager.GetString(m_ltTemp[0].m_strAttrName.ToUpper());
                        strAddAttr += "#C+" + GameCommon.changeShuXin(m_ltTemp[0].m_fValue);
                        strAddAttr += " ";
                        strAddAttr += "#ce9e6bb"+StringManager.GetString(m_ltTemp[1].m_strAttrName.ToUpper());
                        strAddAttr += "#C+" + GameCommon.changeShuXin(m_ltTemp[1].m_fValue);
                    }
                    else if (m_ltTemp.Count >= 1)
                    {
                        strAddAttr += "#ce9e6bb"+StringManager.GetString(m_ltTemp[0].m_strAttrName.ToUpper());
                        strAddAttr += "#C+" + GameCommon.changeShuXin(m_ltTemp[0].m_fValue);
                    }

                    txtproperty.SetText(strAddAttr);

                    FormationManager.PlayerFormationData pPlayerFormationData = FormationManager.GetEquipPlayerFormationData(equipData.m_uuid);

                    if (pPlayerFormationData != null)
                    {
                        if (pPlayerFormationData.m_nIndex == m_curChangePartnerPos || !bIfFabaoOnformation)
                        {
                            continue;
                        }
                        txtproperty.SetText(StringManager.GetString("QIANGLAICHUAN"));
                    }
                }
                else
                {
                    element.m_Collection.GetObject("partnerbg" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon).SetVisible(false);
                    element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("txtproperty" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("using_zhuangtai" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("uibag_jiban_level" + j, UIObject.UIObjectType.Text).SetVisible(false);
                    element.m_Collection.GetObject("daxinxikuang" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    element.m_Collection.GetObject("zhongxinxikuang" + j, UIObject.UIObjectType.Image).SetVisible(false);
                    element.m_Collection.GetObject("xiaoxinxikuang" + j, UIObject.UIObjectType.Image).SetVisible(false);
                }
            }
        }
        m_listEquip.AdjustSize();
    }


    /// <summary>
    /// Counts how many of the target partner's equipment bonds list this item's config ID.
    /// ShowEquipList uses the count for bucket order, and the cells use it for the bond label.
    /// </summary>
    private int GetEquipJiBanNum(uint defindID)
    {
        Item.Config pConfig = Item.GetItem(defindID);
        if (pConfig != null)
        {
            // Items of quality 6 or higher always count as zero bonds.
            if (pConfig.m_uQuality >= 6)
            {
                return 0;
            }
        }
        //遍历所有伙伴的缘分
        int nNum = 0;
        //获取m_curChangePartnerPos伙伴数据
        FormationManager.PlayerFormationData pPlayerFormationData = FormationManager.GetFormationPosData((int)m_curChangePartnerPos - 1);
        if (pPlayerFormationData != null)
        {
            RolePartner.PartnerItem pPartnerItem = RolePartner.GetPlayerPartner(pPlayerFormationData.GetPosData(FormationManager.FormationPosType.partner));
            // The bond field is a dash-separated list of bond IDs. For example, "3-7" is checked
            // as bond 3, then bond 7.
            string[] strJiBanID = pPartnerItem.m_Config.m_strJiBan.Split('-');
            for (int i = 0; i < strJiBanID.Length; ++i)
            {
                // Reaching "none" returns 0 straight away, discarding anything already counted.
                if(strJiBanID[i] == "none")
                {
                    return 0;
                }
                uint nJiBanID = Convert.ToUInt32(strJiBanID[i]);

                JiBan.JiBanItem ppJiBanItem = JiBan.GetPartnerJiBan(nJiBanID);
                // Only bonds of type "equip" are counted. An item matching two such bonds counts
                // as 2.
                if (ppJiBanItem.m_strType == "equip")
                {
                    if (ppJiBanItem.m_strIdList.Contains(defindID.ToString()))
                    {
                        nNum++;
                    }
                }
            }
        }
        return nNum;
    }

    /// <summary>
    /// Sets only the mode. Only the treasure type builds a list, and any other type shows nothing.
    /// </summary>
    internal void OpenUI(Item.ItemType type,int uiCode)
    {
        m_nUiFrom = uiCode;
        if (type == Item.ItemType.Fabao)
        {
            List<RoleItem.FabaoItem> equiplist = new List<RoleItem.FabaoItem>();
            foreach (RoleItem.FabaoItem item in RoleItem.m_ListFabaoItem)
            {
                if (item.m_Config.m_Type == type && FormationManager.IfFaBaoOnFormation(item.m_uuid) == false)
                {
                    //从精炼弹出来的突破框，最低升级、强化均不消耗
                    if ((m_nUiFrom == 1) && (item.m_uLevel < 2) && (item.m_uJLlevel == 0))
                    {
                        continue;
                    }
                    equiplist.Add(item);
                }
            }
            // Negating CompareTo sorts by quality from highest to lowest.
            equiplist.Sort(delegate(RoleItem.FabaoItem a, RoleItem.FabaoItem b)
            {
                return -(a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality));
            });
            ShowFaBaoList(equiplist);
        }
    }

    /// <summary>
    /// Scans every formation's non-partner slots for the uuid and returns the owning partner's
    /// name. A partner whose config position is "first" takes the player's name. Returns an empty
    /// string when no slot matches.
    /// </summary>
    internal string GetPartnerNameByEquip(string uuid)
    {
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
        {
            FormationManager.PlayerFormationData pPlayerFormationData = FormationManager.m_FormationDataList[i];
            for (int j = 0; j < pPlayerFormationData.m_PosDataList.Count; j++)
            {
                if (pPlayerFormationData.m_PosDataList[j].m_type == FormationManager.FormationPosType.partner)
                {
                    continue;
                }
                if (pPlayerFormationData.m_PosDataList[j].m_uuid == uuid)
                {
                    string partnerID = pPlayerFormationData.GetPosData(FormationManager.FormationPosType.partner);
                    RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(partnerID);
                    // If the partner lookup fails, the scan continues with the remaining slots
                    // instead of returning.
                    if (partner != null)
                    {
                        string partenerName = partner.m_Config.m_strPos == "first" ? RoleInfo.m_strName : partner.m_Config.m_strName;
                        return partenerName;
                    }
                }
            }
        }
        return "";
    }
    /// <summary>
    /// Static, so FIRST_WEAR_EQUIP is posted at most once for as long as this class stays loaded,
    /// across panel instances.
    /// </summary>
    private static bool m_bPost = false;
}
