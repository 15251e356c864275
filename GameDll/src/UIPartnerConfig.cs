/*
 * Runs the player's own lineup screen. OnCreate binds the widgets, takes its starting slot from
 * the static m_uCurSelPartnerIndex and builds the head list. A list click or OnSelectPartner then
 * moves m_curSelIndex, and ShowPartnerInfo and ShowEquips redraw from FormationManager data for
 * that slot. The static fields outlive the panel, so a reopened screen keeps its slot and its stat
 * comparison. The help, partner info and outfit screens close this one on the way out; the partner
 * info and outfit screens also set close callbacks that reopen it.
 */
using System.Collections.Generic;

/// <summary>
/// The player's own lineup (阵容, MainBottom zhenrong): one head per lineup slot, and for the
/// selected slot its partner's model, stats and the six worn pieces (weapon, body, head, girdle,
/// attack and defence treasure). The own-player counterpart of UIPlayerFormation; changes go out
/// through UIChangePartner / UIChangeEquip as CS_FormationOperatePacket, and FormationManager calls
/// UpdateHeadList / OnSelectPartner when the lineup changes.
/// </summary>
internal class UIPartnerConfig : IGameUI<UIPartnerConfig>
{
    /// <summary>
    /// Bounds the slot indexes 0 to 5 that the head list, OnSelectPartner and ShowTaskPartner use.
    /// </summary>
    private const int MAX_PARTNER_COUNT = 6;
    /// <summary>
    /// Indexes 0 to 3 are equipment and 4 to 5 are treasures, split by the i &lt; 4 tests in
    /// ShowEquips and OnClickEquip.
    /// </summary>
    private const int MAX_EQUIP_COUNT = 6;

    /// <summary>
    /// Slot (0-based) to select when the screen opens; -1 selects the first slot.
    /// </summary>
    internal static int m_uCurSelPartnerIndex = -1;

    /// <summary>
    /// Stats of the partner shown last (hp, atk, def, mdef); a change against them is shown as a
    /// message when the same partner is shown again. ClearAllAttr forgets them.
    /// </summary>
    private static uint[] m_uLastAttr = new uint[4];
    /// <summary>
    /// UUID of the partner whose stats are in m_uLastAttr; a change message is only built when the
    /// same UUID is shown again.
    /// </summary>
    private static string m_strLastAttrUUID = "";

    /// <summary>
    /// The order matters: index i matches the widgets item{i}, itemname{i} and itemlevel{i}.
    /// Indexes 0 to 3 are looked up with GetPlayerEquip and 4 to 5 with GetPlayerFaBao.
    /// </summary>
    private static readonly FormationManager.FormationPosType[] m_EquipPosTypes =
    {
        FormationManager.FormationPosType.weapon,
        FormationManager.FormationPosType.body,
        FormationManager.FormationPosType.head,
        FormationManager.FormationPosType.gridle,
        FormationManager.FormationPosType.atkfabao,
        FormationManager.FormationPosType.deffabao,
    };

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerconfig.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("btnchange", OnClickChange);
        m_uiPanel.SetCallBack("btnhelp", OnClickHelp);
        m_uiPanel.SetCallBack("btnbuzhen", OnClickBuZhen);
        m_uiPanel.SetCallBack("btnfashion", OnClickFashion);
        m_uiPanel.SetCallBack("partner3d", OnClickPartnerInfo);

        m_listPartner = m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List) as UIList;
        m_listPartner.m_pCallBack = OnButtonPartnerList;
        m_curSelPartner3DObj = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_txtName = m_uiPanel.GetObject("role_name", UIObject.UIObjectType.Text) as UIText;
        m_txtLevel = m_uiPanel.GetObject("role_level", UIObject.UIObjectType.Text) as UIText;
        m_txtZDL = m_uiPanel.GetObject("txt_zdl", UIObject.UIObjectType.Text) as UIText;
        // One loop binds the six piece widgets; i < 4 also binds the four stat texts, since
        // m_txtAttr holds only four.
        for (int i = 0; i < MAX_EQUIP_COUNT; i++)
        {
            if (i < 4)
            {
                m_txtAttr[i] = m_uiPanel.GetObject("txt_attr" + i, UIObject.UIObjectType.Text) as UIText;
            }
            m_items[i] = m_uiPanel.GetObject("item" + i, UIObject.UIObjectType.Icon) as UIIcon;
            m_itemNames[i] = m_uiPanel.GetObject("itemname" + i, UIObject.UIObjectType.Text) as UIText;
            m_itemLevels[i] = m_uiPanel.GetObject("itemlevel" + i, UIObject.UIObjectType.Text) as UIText;
        }

        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);

        // The slot must be set before UpdateHeadList, which uses it to draw the highlight and pick
        // the partner shown. A stored value is taken as is.
        m_curSelIndex = m_uCurSelPartnerIndex < 0 ? 0 : m_uCurSelPartnerIndex;
        UpdateHeadList();
        // Shows the player's overall fight value from RoleInfo, not the selected partner's.
        ShowZDL();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// A partner's level or stats changed (e.g. after new gear): redraw the selected slot.
    /// </summary>
    private void OnPartnerChange()
    {
        ShowPartnerInfo();
    }

    internal static void ClearAllAttr()
    {
        m_strLastAttrUUID = "";
        for (int i = 0; i < m_uLastAttr.Length; i++)
        {
            m_uLastAttr[i] = 0;
        }
    }

    private void OnClickClose()
    {
        // Only an explicit close forgets the slot, so the next open starts at slot 0; the help and
        // partner info exits keep it.
        m_uCurSelPartnerIndex = -1;
        IGameUI<UIPartnerConfig>.Close();
    }

    private void OnButtonPartnerList()
    {
        // m_UserData holds the slot index stored by UpdateHeadList.
        int index = (int)m_listPartner.m_pSelectElement.m_UserData;
        // Clicking an empty slot opens the picker with "up" instead of selecting it.
        if (GetSlotPartner(index) == null)
        {
            ChangePartner(index, "up");
            return;
        }
        OnSelectPartner(index);
    }

    private void OnClickChange()
    {
        // An occupied slot asks for "change" and an empty one for "up".
        ChangePartner(m_curSelIndex, GetSlotPartner(m_curSelIndex) == null ? "up" : "change");
    }

    /// <summary>
    /// Opens the partner picker for a slot (1-based position on the wire).
    /// </summary>
    private void ChangePartner(int index, string strOperation)
    {
        IGameUI<UIChangePartner>.Instance(true);
        // Slot indexes are 0-based here but 1-based on the wire, so slot 0 goes out as position 1.
        IGameUI<UIChangePartner>.Instance(false).m_curChangePartnerPos = (uint)(index + 1);
        IGameUI<UIChangePartner>.Instance(false).m_strOperation = strOperation;
        IGameUI<UIChangePartner>.Instance(false).OpenUI(0, "UIPartnerConfig");
    }

    private void OnClickHelp()
    {
        // UIPartnerHelp opens this screen again when it closes.
        IGameUI<UIPartnerHelp>.Instance(true);
        IGameUI<UIPartnerConfig>.Close();
    }

    private void OnClickBuZhen()
    {
        IGameUI<UIBuZhen>.Instance(true);
    }

    private void OnClickFashion()
    {
        FashionManager.OnOpenFashion();
    }

    /// <summary>
    /// The outfit list arrived and the outfit screen is open: leave it to that screen and come back
    /// when it closes.
    /// </summary>
    internal void OnOpenFashionBack()
    {
        // The outfit screen's close callback reopens this screen; it is only attached when that
        // screen's instance exists.
        IGameUI<UIPartnerConfig>.Close(false);
        if (IGameUI<UIFashionMainOther>.Instance(false) != null)
        {
            IGameUI<UIFashionMainOther>.Instance(false).m_pCloseCallback = () =>
            {
                IGameUI<UIPartnerConfig>.Instance();
            };
        }
    }

    private void OnClickPartnerInfo()
    {
        RolePartner.PartnerItem partner = GetSlotPartner(m_curSelIndex);
        if (partner == null)
        {
            return;
        }
        List<RolePartner.PartnerItem> partnerList = new List<RolePartner.PartnerItem>();
        // Collects the occupied slots in slot order so the info screen can page through the whole
        // lineup.
        for (int i = 0; i < MAX_PARTNER_COUNT; i++)
        {
            RolePartner.PartnerItem item = GetSlotPartner(i);
            if (item != null)
            {
                partnerList.Add(item);
            }
        }
        // Stored so that the reopened screen selects the same partner again.
        m_uCurSelPartnerIndex = m_curSelIndex;
        IGameUI<UIPartnerMain>.Instance(true).ShowPartner(partnerList, partner.uuid, UIPartnerMain.PageType.E_INFO);
        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = delegate()
        {
            IGameUI<UIPartnerConfig>.Instance();
        };
        IGameUI<UIPartnerConfig>.Close();
    }

    /// <summary>
    /// The partner in a slot (0-based), or null for an empty slot.
    /// </summary>
    private RolePartner.PartnerItem GetSlotPartner(int index)
    {
        // Returns null when the slot has no formation data; otherwise the partner is looked up by
        // the UUID in its partner position.
        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(index);
        if (data == null)
        {
            return null;
        }
        return RolePartner.GetPlayerPartner(data.GetPosData(FormationManager.FormationPosType.partner));
    }

    /// <summary>
    /// Six heads, each the "add" placeholder until a partner stands in that slot; the selected
    /// slot is redrawn too.
    /// </summary>
    internal void UpdateHeadList()
    {
        m_listPartner.Clear();
        for (int i = 0; i < MAX_PARTNER_COUNT; i++)
        {
            UIList.Element element = m_listPartner.AddLine();
            element.m_UserData = i;
            UIIcon icon = element.m_Collection.GetObject("partnericon", UIObject.UIObjectType.Icon) as UIIcon;
            RolePartner.PartnerItem partner = GetSlotPartner(i);
            // A partner without a config also gets the "add" placeholder.
            if (partner != null && partner.m_Config != null)
            {
                icon.LoadItem(partner.m_Config, false);
            }
            else
            {
                icon.Load("formation_role_add");
            }
            element.m_Collection.SetObjectVisible("image_select", i == m_curSelIndex);
        }
        m_listPartner.AdjustSize();
        // Redraws the detail area for m_curSelIndex, which may have changed since the last draw.
        ShowPartnerInfo();
        ShowEquips();
    }

    internal void OnSelectPartner(int partnerIndex)
    {
        // An out-of-range index leaves the selection unchanged.
        if (partnerIndex < 0 || partnerIndex >= MAX_PARTNER_COUNT)
        {
            return;
        }
        m_curSelIndex = partnerIndex;
        // Also stored statically so a reopened screen restores this slot.
        m_uCurSelPartnerIndex = partnerIndex;
        // Only the highlights are toggled, so the list is not rebuilt.
        for (int i = 0; i < m_listPartner.m_ListElement.Count; i++)
        {
            m_listPartner.m_ListElement[i].m_Collection.SetObjectVisible("image_select", i == partnerIndex);
        }
        ShowPartnerInfo();
        ShowEquips();
    }

    /// <summary>
    /// Puts a partner just sent up into slot nPos (0-based) selected, so the screen shows it when
    /// the server's answer refreshes the lineup.
    /// </summary>
    internal void SetFirstUpPartner(string strUUID, int nPos)
    {
        // Nothing is redrawn here; the next UpdateHeadList shows the slot.
        m_uCurSelPartnerIndex = nPos;
        m_curSelIndex = nPos;
    }

    /// <summary>
    /// For the "equipment quality" task: selects the slot wearing the lowest-quality equipment.
    /// </summary>
    internal void ShowTaskPartner(uint uTaskID)
    {
        int index = -1;
        // Strict "<" keeps the earlier slot on ties. Example: slot 0 wears quality 3 and slot 2
        // quality 2, so index ends as 2. If nothing is worn, slot 0 is selected.
        uint minQuality = uint.MaxValue;
        for (int i = 0; i < MAX_PARTNER_COUNT; i++)
        {
            FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(i);
            if (data == null)
            {
                continue;
            }
            // Only weapon, body, head and girdle are scanned; the two treasures are left out.
            for (int j = 0; j < 4; j++)
            {
                RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(data.GetPosData(m_EquipPosTypes[j]));
                if (equip != null && equip.m_Config != null && equip.m_Config.m_uQuality < minQuality)
                {
                    minQuality = equip.m_Config.m_uQuality;
                    index = i;
                }
            }
        }
        OnSelectPartner(index < 0 ? 0 : index);
    }

    internal void ShowZDL()
    {
        m_txtZDL.SetText(RoleInfo.m_uFight.ToString());
    }

    private void ShowPartnerInfo()
    {
        RolePartner.PartnerItem partner = GetSlotPartner(m_curSelIndex);
        // Returns before the stored stats are touched, so showing an empty slot keeps the last
        // partner remembered.
        if (partner == null || partner.m_Config == null)
        {
            m_curSelPartner3DObj.SetVisible(false);
            m_txtName.SetText("");
            m_txtLevel.SetText("");
            for (int i = 0; i < 4; i++)
            {
                m_txtAttr[i].SetText("");
            }
            return;
        }
        m_curSelPartner3DObj.SetVisible(true);
        m_curSelPartner3DObj.Load(partner.m_Config.m_uModelID, false);
        // The title effect level comes from the partner's tplevel and config ID.
        m_curSelPartner3DObj.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
        m_txtName.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));
        m_txtLevel.SetText(partner.m_nLevel.ToString());

        uint[] attr = { partner.maxhp, partner.atk, partner.def, partner.mdef };
        for (int i = 0; i < 4; i++)
        {
            m_txtAttr[i].SetText(GameCommon.changeWan(attr[i], 100));
        }
        // RolePartner shows no stat messages while this screen is open; it shows them itself.
        if (m_strLastAttrUUID == partner.uuid)
        {
            List<string> list = new List<string>();
            string[] names = { "MAXHP", "ATK", "DEF", "MDEF" };
            for (int i = 0; i < 4; i++)
            {
                // The uint subtraction wraps and the int cast restores the sign. Example: atk 1250
                // then 1200 gives -50; 1200 then 1250 gives +50.
                int num = (int)(attr[i] - m_uLastAttr[i]);
                if (num != 0)
                {
                    // A gain gets the first colour prefix and an explicit "+". A loss gets the
                    // second prefix, and its "-" comes from the number itself.
                    list.Add((num > 0 ? "#c66cd00+" : "#cff0000") + StringManager.GetString(names[i]) + num);
                }
            }
            if (list.Count > 0)
            {
                IGameUI<UIMessageList>.Instance(true).ShowList(list, null, null);
            }
        }
        // Recorded after the comparison so the next redraw compares against these values.
        m_strLastAttrUUID = partner.uuid;
        attr.CopyTo(m_uLastAttr, 0);
    }

    private void ShowEquips()
    {
        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_curSelIndex);
        for (int i = 0; i < MAX_EQUIP_COUNT; i++)
        {
            // Every widget is cleared first, so an empty slot or an unresolved piece shows blank.
            m_items[i].UnLoad();
            m_itemNames[i].SetText("");
            m_itemLevels[i].SetText("");
            // A per-iteration copy lets each closure keep its own index instead of the loop
            // variable's final value.
            int nPos = i;
            // The callback is set even without slot data; OnClickEquip then returns early.
            m_items[i].m_pCallBack = () => OnClickEquip(nPos);
            if (data == null)
            {
                continue;
            }
            string uuid = data.GetPosData(m_EquipPosTypes[i]);
            if (i < 4)
            {
                RoleItem.EquipItem equip = RoleItem.GetPlayerEquip(uuid);
                if (equip != null && equip.m_Config != null)
                {
                    m_items[i].LoadItem(equip.m_Config);
                    m_itemNames[i].SetText(GameCommon.GetQualityColor(equip.m_Config.m_strName, equip.m_Config.m_uQuality));
                    m_itemLevels[i].SetText(equip.m_uLevel.ToString());
                }
            }
            else
            {
                RoleItem.FabaoItem fabao = RoleItem.GetPlayerFaBao(uuid);
                if (fabao != null && fabao.m_Config != null)
                {
                    m_items[i].LoadItem(fabao.m_Config);
                    m_itemNames[i].SetText(GameCommon.GetQualityColor(fabao.m_Config.m_strName, fabao.m_Config.m_uQuality));
                    m_itemLevels[i].SetText(fabao.m_uLevel.ToString());
                }
            }
        }
    }

    /// <summary>
    /// A worn piece opens its detail (strengthen, refine, change, take off); an empty slot opens
    /// the picker of pieces for it.
    /// </summary>
    private void OnClickEquip(int nPos)
    {
        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(m_curSelIndex);
        // Pieces can only be changed on an occupied slot.
        if (data == null || GetSlotPartner(m_curSelIndex) == null)
        {
            return;
        }
        FormationManager.FormationPosType type = m_EquipPosTypes[nPos];
        string uuid = data.GetPosData(type);
        uint partnerPos = (uint)(m_curSelIndex + 1);
        // The index decides whether the UUID is read as equipment or treasure; the other lookup
        // stays null.
        RoleItem.EquipItem equip = nPos < 4 ? RoleItem.GetPlayerEquip(uuid) : null;
        RoleItem.FabaoItem fabao = nPos >= 4 ? RoleItem.GetPlayerFaBao(uuid) : null;
        if (equip != null)
        {
            IGameUI<ItemEquipDetail>.Instance(true).ShowFomationEquip(equip, (uint)type, partnerPos);
        }
        else if (fabao != null)
        {
            IGameUI<ItemFabaoDetail>.Instance(true).ShowFomationFaBao(fabao, (uint)type, partnerPos);
        }
        else
        {
            FormationManager.FormationPosData posData = null;
            // The loop does not stop at a match, so the last entry of this type wins.
            for (int i = 0; i < data.m_PosDataList.Count; i++)
            {
                if (data.m_PosDataList[i].m_type == type)
                {
                    posData = data.m_PosDataList[i];
                }
            }
            if (posData == null)
            {
                // With no entry of this type, a new one carrying only the type is built so the
                // picker still knows which kind of piece to list.
                posData = new FormationManager.FormationPosData();
                posData.m_type = type;
            }
            IGameUI<UIChangeEquip>.Instance(true).ShowEquipList(posData, partnerPos, "up", 0);
        }
    }

    private UIPanel m_uiPanel = null;
    private UIList m_listPartner = null;
    private UIObject3D m_curSelPartner3DObj = null;
    private UIText m_txtName = null;
    private UIText m_txtLevel = null;
    private UIText m_txtZDL = null;
    /// <summary>
    /// Order is hp, atk, def, mdef, matching the attr array in ShowPartnerInfo.
    /// </summary>
    private UIText[] m_txtAttr = new UIText[4];
    private UIIcon[] m_items = new UIIcon[MAX_EQUIP_COUNT];
    private UIText[] m_itemNames = new UIText[MAX_EQUIP_COUNT];
    private UIText[] m_itemLevels = new UIText[MAX_EQUIP_COUNT];
    /// <summary>
    /// Slot shown now; OnCreate, OnSelectPartner and SetFirstUpPartner set it.
    /// </summary>
    private int m_curSelIndex = 0;
}
