/*
 * Draws the three fighting slots and the list of idle weapons from QlManager state, and sends up,
 * down and swap requests. Slots are 0-based in the arrays and 1-based in every request. The open
 * levels in m_nOpenPosLevel start as built-in defaults and are replaced from OpenLimit in OnCreate
 * before the first draw. The screen changes nothing locally; it only redraws when
 * SortListAndShowPet is called again.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Spirit weapon (器灵) call-up screen: the three fighting slots (QlManager.m_usedqlid, 0 for an
/// empty slot) and the owned weapons not in a slot. A weapon goes up into the first open empty
/// slot (QL_CS_UpQiLing), comes down (QL_CS_DownQiLing) or swaps with the next slot
/// (QL_CS_BuZhen); QlManager calls SortListAndShowPet after each reply.
/// </summary>
class UIQlCallSet : IGameUI<UIQlCallSet>
{
    const int SLOT_COUNT = 3;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqlcallset.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_list = m_uiPanel.GetObject("qllist", UIObject.UIObjectType.List) as UIList;

        for (int i = 0; i < SLOT_COUNT; ++i)
        {
            // Each iteration gets its own copy of the 1-based position. A lambda that captured i
            // would see the shared loop variable, which is 3 once the loop ends.
            int nPos = i + 1;
            m_slotIcons[i] = m_uiPanel.GetObject("pos_icon" + i, UIObject.UIObjectType.Icon) as UIIcon;
            m_slotNames[i] = m_uiPanel.GetObject("pos_name" + i, UIObject.UIObjectType.Text) as UIText;
            m_slotLocks[i] = m_uiPanel.GetObject("pos_lock" + i, UIObject.UIObjectType.Text) as UIText;
            // The down buttons are kept so SortListAndShowPet can hide them on empty slots.
            m_slotDowns[i] = m_uiPanel.SetCallBack("btn_down" + i, () => { OnClickDown(nPos); }, UIObject.UIObjectType.Button) as UIButton;
            // Switch buttons exist only between neighbouring slots, so there are two: 0 (slots 1
            // and 2) and 1 (slots 2 and 3).
            if (i < SLOT_COUNT - 1)
            {
                m_uiPanel.SetCallBack("btn_switch" + i, () => { OnClickSwitch(nPos); }, UIObject.UIObjectType.Button);
            }
        }

        // Slots open at the levels of open limits 79, 80 and 81 (as UIQlLook).
        for (int i = 0; i < SLOT_COUNT; ++i)
        {
            // If an open-limit entry is missing, that slot keeps its default from m_nOpenPosLevel.
            OpenLimit.LimitItem open = OpenLimit.GetOpenLimit((uint)(79 + i));
            if (open != null)
            {
                m_nOpenPosLevel[i] = open.m_nOpenLevel;
            }
        }

        SortListAndShowPet();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickClose()
    {
        IGameUI<UIQlCallSet>.Close();
    }

    /// <summary>
    /// Redraws the three slots and the list of weapons not in a slot (best colour first).
    /// </summary>
    internal void SortListAndShowPet()
    {
        for (int i = 0; i < SLOT_COUNT; ++i)
        {
            // m_usedqlid may hold fewer than three entries; missing entries count as empty slots.
            uint qlId = i < QlManager.m_usedqlid.Count ? QlManager.m_usedqlid[i] : 0;
            QiLingSystemConfig.QlBase baseData = qlId != 0 ? QiLingSystemConfig.GetQlBase(qlId) : null;
            m_slotDowns[i].SetVisible(baseData != null);
            if (baseData != null)
            {
                m_slotIcons[i].Load("icon_" + baseData.m_icon);
                m_slotNames[i].SetText(GameCommon.GetQualityColor(baseData.m_name, baseData.m_color));
                m_slotLocks[i].SetText("");
            }
            else
            {
                m_slotIcons[i].Load("");
                m_slotNames[i].SetText("");
                // A locked slot shows its level before the text, e.g. "35" followed by the
                // QL_JIOPEN string.
                m_slotLocks[i].SetText(IsPosOpen(i) ? StringManager.GetString("QL_CAN_UP") : m_nOpenPosLevel[i] + StringManager.GetString("QL_JIOPEN"));
            }
        }

        List<QiLingInfo> list = new List<QiLingInfo>();
        for (int i = 0; i < QlManager.m_qllist.Count; ++i)
        {
            // The config check matters: the sort below reads m_color from GetQlBase without a null
            // test.
            if (!QlManager.CheckIsUp(QlManager.m_qllist[i].qlid) && QiLingSystemConfig.GetQlBase(QlManager.m_qllist[i].qlid) != null)
            {
                list.Add(QlManager.m_qllist[i]);
            }
        }
        list.Sort((a, b) =>
        {
            uint colorA = QiLingSystemConfig.GetQlBase(a.qlid).m_color;
            uint colorB = QiLingSystemConfig.GetQlBase(b.qlid).m_color;
            // Higher colour comes first, and ties go by ascending id. For example, ids 7, 3 and 5
            // with colours 4, 2 and 4 sort as 5, 7, 3.
            return colorA != colorB ? colorB.CompareTo(colorA) : a.qlid.CompareTo(b.qlid);
        });

        m_list.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(list[i].qlid);
            // This is a local copy so each line's up button captures its own weapon id.
            uint qlId = list[i].qlid;
            UIList.Element element = m_list.AddLine(0);
            UIIcon icon = element.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon) as UIIcon;
            UIText name = element.m_Collection.GetObject("name", UIObject.UIObjectType.Text) as UIText;
            UIText level = element.m_Collection.GetObject("level", UIObject.UIObjectType.Text) as UIText;
            icon.Load("icon_" + baseData.m_icon);
            name.SetText(GameCommon.GetQualityColor(baseData.m_name, baseData.m_color));
            level.SetText("lv." + list[i].level);
            element.m_Collection.SetCallBack("btn_up", () => { OnClickUp(qlId); }, (int)UIObject.UIObjectType.Button, null);
        }
        m_list.AdjustSize();
    }

    internal void ShowAttrChange(uint newHP, uint newATK, uint newDef, uint newMDef, uint oldHP, uint oldATK, uint oldDef, uint oldMDef, int nCount)
    {
        // A non-positive count means nothing changed, so no message list is shown.
        if (nCount <= 0)
        {
            return;
        }
        List<string> list = new List<string>();
        AddAttrChange(list, "MAXHP", newHP, oldHP);
        AddAttrChange(list, "ATK", newATK, oldATK);
        AddAttrChange(list, "DEF", newDef, oldDef);
        AddAttrChange(list, "MDEF", newMDef, oldMDef);
        IGameUI<UIMessageList>.Instance(true).ShowList(list, null, null);
    }

    static void AddAttrChange(List<string> list, string strName, uint newValue, uint oldValue)
    {
        // The uint subtraction wraps, and the unchecked cast turns it back into the signed
        // difference. For new 90 and old 100 the result is -10.
        int num = (int)(newValue - oldValue);
        if (num != 0)
        {
            // A gain gets a "+" before the name. A loss carries its own minus sign through num.
            // Each case has a different colour prefix.
            list.Add((num > 0 ? "#c66cd00+" : "#cff0000") + StringManager.GetString(strName) + num);
        }
    }

    bool IsPosOpen(int nIndex)
    {
        // A slot opens once the role level is at least the slot's open level.
        return RoleInfo.m_uLevel >= m_nOpenPosLevel[nIndex];
    }

    /// <summary>
    /// Nothing happens while no open slot is empty.
    /// </summary>
    void OnClickUp(uint qlId)
    {
        // The first slot that is both empty and open wins. A locked empty slot before it is passed
        // over.
        for (int i = 0; i < SLOT_COUNT; ++i)
        {
            uint usedId = i < QlManager.m_usedqlid.Count ? QlManager.m_usedqlid[i] : 0;
            if (usedId == 0 && IsPosOpen(i))
            {
                QL_CS_UpQiLing cs = new QL_CS_UpQiLing();
                cs.qlid = qlId;
                cs.pos = (byte)(i + 1);
                Network.Send(cs);
                return;
            }
        }
    }

    void OnClickDown(int nPos)
    {
        QL_CS_DownQiLing cs = new QL_CS_DownQiLing();
        cs.pos = (byte)nPos;
        Network.Send(cs);
    }

    void OnClickSwitch(int nPos)
    {
        QL_CS_BuZhen cs = new QL_CS_BuZhen();
        cs.switchpos = (byte)nPos;
        // The request swaps slot nPos with slot nPos + 1, both 1-based.
        cs.switchpos1 = (byte)(nPos + 1);
        Network.Send(cs);
    }

    UIPanel m_uiPanel = null;
    UIList m_list = null;
    UIIcon[] m_slotIcons = new UIIcon[SLOT_COUNT];
    UIText[] m_slotNames = new UIText[SLOT_COUNT];
    UIText[] m_slotLocks = new UIText[SLOT_COUNT];
    UIButton[] m_slotDowns = new UIButton[SLOT_COUNT];
    /// <summary>
    /// These are fallback open levels, used only when OpenLimit has no entry.
    /// </summary>
    uint[] m_nOpenPosLevel = new uint[SLOT_COUNT] { 11, 35, 45 };
}
