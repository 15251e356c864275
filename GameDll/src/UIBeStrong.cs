/*
 * Two panels live here. UIBeStrong builds a left-hand column of category buttons from
 * StrengthConfig. A click on a category opens one of three detail panels and closes the other two:
 * UIIWillBeStrong for type 1, UIStrongEquip for type 2, and UIOtherBeStrong for every other type.
 * Closing UIBeStrong closes all three. ItemFabaoConfigDetail fills a list with a fabao item's
 * attribute rows and description, and it can grow its panel from zero scale over a given time in
 * OnUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 ** 主页面
 */
internal class UIBeStrong : IGameUI<UIBeStrong> {
    /// <summary>
    /// Holds the m_type of the last StrengthConfig entry, so ShowUI considers types 1 through this
    /// value.
    /// </summary>
    private uint m_btnCount = 0;
    private UIPanel m_uiPanel = null;
    internal UIList m_btnList = null;

    private UIText m_curZDL = null;
    private UIText m_tjZDL = null;
    private UIText m_evaluate = null;
    internal int m_roleIdx = -1;

    /// <summary>
    /// Holds the currently selected type. It starts at 0 and types start at 1, so the first click
    /// on any button is never ignored.
    /// </summary>
    internal uint m_lastIdx = 0;
    /// <summary>
    /// m_btns, m_icons and m_types are parallel lists with one entry per created button row, all
    /// filled together in ShowUI.
    /// </summary>
    List<UIButton> m_btns = new List<UIButton>();
    List<UIImage> m_icons = new List<UIImage>();
    List<uint> m_types = new List<uint>();
    /// <summary>
    /// Only x is used. It is the first icon's initial x, and UpdateBtnState places every icon
    /// relative to it.
    /// </summary>
    Vector2 m_baseVec = new Vector2();


    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uibestrong.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_btnList = m_uiPanel.GetObject("btnlist") as UIList;

        m_curZDL = m_uiPanel.GetObject("mypower") as UIText;
        m_tjZDL = m_uiPanel.GetObject("despower") as UIText;
        m_evaluate = m_uiPanel.GetObject("evaluate") as UIText;

        // ShowUI reads the last entry's m_type as the number of types, so it depends on the list
        // order that SortList sets.
        StrengthConfig.SortList();
        ShowUI();
        // This needs ShowUI to have created at least one icon first.
        m_baseVec.x = m_icons[0].m_fInitX;
        //主角战斗力
        BeStrongManager.SendApplyZDLList();

        List<UIMoneyInfoList.MoneyType> lstMoneyType = new List<UIMoneyInfoList.MoneyType>();
        lstMoneyType.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        lstMoneyType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        lstMoneyType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        lstMoneyType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Shows a money bar with level, combat power, money and diamonds, attached to this panel.
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(lstMoneyType, 200f, 0f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        if (SceneManager.m_CurMapConfig.m_uMapID != 120) {
            AudioManager.SetMusic("audio/yinyue_zhucheng.wav.audio");
        }
    }

    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() {
    }

    void ShowUI() {
        // For example, if the last entry's m_type is 15, types 1 to 15 are checked, and only 14
        // buttons are made if type 14 is skipped.
        m_btnCount = StrengthConfig.m_StrengthList[StrengthConfig.m_StrengthList.Count - 1].m_type;
        for (int i = 0; i < (int)m_btnCount; i++) {
            // type is declared inside the loop, so each delegate below captures its own value.
            // Capturing the shared loop variable i would give every button the value i has after
            // the loop ends.
            int type = i + 1;
            // Type 14 is skipped while the ZhenFa module is off. m_types keeps each button's
            // type, since after a skip the list position no longer lines up with type - 1.
            if (type == 14
                 && ModuleManager.GetModuleState(EModule.ZhenFa) == false)
                continue;

            UIList.Element element = m_btnList.AddLine(0, false);
            UIButton btn = element.m_Collection.GetObject("leftbtn") as UIButton;
            UIText text = element.m_Collection.GetObject("lefttext") as UIText;
            UIImage image = element.m_Collection.GetObject("lefticon") as UIImage;

            m_btns.Add(btn);
            m_icons.Add(image);
            m_types.Add((uint)type);

            StrengthConfig.NameAndIconStr name = StrengthConfig.GetNameByTpye((uint)type);
            text.SetText(name.m_name);
            image.Load(name.m_iconStr);

            // The icon and the button both select the same type.
            image.m_pCallBack = delegate() {
                OnClickLeftBtn((uint)type);
            };

            btn.m_pCallBack = delegate() {
                OnClickLeftBtn((uint)type);
            };
        }
        // This runs once, after every line has been added, so the list is measured with all rows
        // in place.
        m_btnList.AdjustSize();
    }

    /// <summary>
    /// idx is a type number, not a list position.
    /// </summary>
    void UpdateBtnState(int idx) {
        for (int i = 0; i < m_btns.Count; i++) {
            float x, y;
            m_icons[i].GetWorldPosition(out x, out y);
            // Buttons are matched by the type recorded for each list position, so skipped types
            // do not shift the match.
            if (m_types[i] == (uint)idx) {
                // The selected row gets the zuobutton0 image for all three states, and its icon
                // sits 10 units to the right of the base x. Other rows get zuobutton1 and the base
                // x.
                m_btns[i].Load("nbq_zuobutton0", "nbq_zuobutton0", "nbq_zuobutton0");
                m_icons[i].SetPosition(m_baseVec.x + 10, m_icons[i].m_fInitY);
            } else {
                m_btns[i].Load("nbq_zuobutton1", "nbq_zuobutton1", "nbq_zuobutton1");
                m_icons[i].SetPosition(m_baseVec.x, m_icons[i].m_fInitY);
            }
            m_icons[i].InitPosition();
        }
        m_btnList.AdjustSize();
    }

    /// <summary>
    /// idx is a category type and defaults to 1. Asking again for the type already shown returns at
    /// once, so the slider is not applied either.
    /// </summary>
    internal void OnClickLeftBtn(uint idx = 1, float slider = 0f) {
        if (m_lastIdx == idx) {
            return;
        }
        UpdateBtnState((int)idx);
        m_lastIdx = idx;
        if (idx == 1) {
            if (IGameUI<UIOtherBeStrong>.Instance(false) != null) {
                IGameUI<UIOtherBeStrong>.Close(false);
            }
            if (IGameUI<UIStrongEquip>.Instance(false) != null) {
                IGameUI<UIStrongEquip>.Close(false);
            }
            // Type 1 opens UIIWillBeStrong and selects head 0.
            IGameUI<UIIWillBeStrong>.Instance().OnClickHead(0);
        } else if (idx == 2) {
            if (IGameUI<UIIWillBeStrong>.Instance(false) != null) {
                IGameUI<UIIWillBeStrong>.Close(false);
            }
            if (IGameUI<UIOtherBeStrong>.Instance(false) != null) {
                IGameUI<UIOtherBeStrong>.Close(false);
            }
            IGameUI<UIStrongEquip>.Instance().ShowList(idx);
        } else {
            if (IGameUI<UIIWillBeStrong>.Instance(false) != null) {
                IGameUI<UIIWillBeStrong>.Close(false);
            }
            if (IGameUI<UIStrongEquip>.Instance(false) != null) {
                IGameUI<UIStrongEquip>.Close(false);
            }

            // Reuses an open UIOtherBeStrong so ShowList only switches its content. Otherwise
            // Instance() is called to get one.
            if (IGameUI<UIOtherBeStrong>.Instance(false) != null) {
                IGameUI<UIOtherBeStrong>.Instance(false).ShowList(idx);
            } else {
                IGameUI<UIOtherBeStrong>.Instance().ShowList(idx);
            }
        }

        // A slider of 0 means the scroll position is left as it is, so this call cannot scroll to
        // exactly 0.
        if (slider != 0.0f) {
            m_btnList.m_Scroll.SetSlider(slider, 0f, false);
        }
    }

    /// <summary>
    /// Closes this panel, then whichever of the three detail panels are open.
    /// </summary>
    internal void OnClickClose() {
        IGameUI<UIBeStrong>.Close();
        if (IGameUI<UIIWillBeStrong>.Instance(false) != null) {
            IGameUI<UIIWillBeStrong>.Close(false);
        }
        if (IGameUI<UIOtherBeStrong>.Instance(false) != null) {
            IGameUI<UIOtherBeStrong>.Close(false);
        }
        if (IGameUI<UIStrongEquip>.Instance(false) != null) {
            IGameUI<UIStrongEquip>.Close(false);
        }
    }
}

/*
 ** 点击图标展示页面的配置详细信息
 */
class ItemFabaoConfigDetail : IGameUI<ItemFabaoConfigDetail> {
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// m_Item is the fabao on display. m_ItemSp is the commodity that composes into it and is set
    /// only by the commodity overload of SetFabao.
    /// </summary>
    private ItemFabao.Config m_Item = null;
    private ItemCommodity.Config m_ItemSp = null;
    private UIObject3D m_EquipModel = null;
    private UIList m_List = null;
    private UIImage m_ShuXing = null;

    /// <summary>
    /// m_scaleLeftTime counts down from m_totaleTime while the panel grows in. Both are 0 when no
    /// animation runs.
    /// </summary>
    private float m_scaleLeftTime = 0f;
    private float m_totaleTime = 0f;

    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uifabaoconfigdetail.xml");
        UIButton btnClose = m_uiPanel.GetObject("btnclose") as UIButton;
        if (btnClose != null)
            btnClose.m_pCallBack = OnButtonClose;
        m_uiPanel.SetCallBack("btnclose1", OnButtonClose);
        m_EquipModel = m_uiPanel.GetObject("equip3d") as UIObject3D;
        m_List = m_uiPanel.GetObject("listright") as UIList;
        m_ShuXing = m_uiPanel.GetObject("zhuangbei_type") as UIImage;

        m_uiPanel.SetCallBack("btngetway", OnGetWay);
    }

    protected override void OnDestroy() {
        m_ItemSp = null;
        m_Item = null;
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() {
        // Scale is elapsed time over total time. For example, with a total of 0.5 and 0.4 left,
        // the scale is 0.2. Clamping the time left to 0 ends the animation at exactly scale 1.
        // m_scaleLeftTime is positive only when m_totaleTime was set positive, so the division is
        // never by zero.
        if (m_scaleLeftTime > 0) {
            m_scaleLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_scaleLeftTime <= 0) {
                m_scaleLeftTime = 0;
            }
            float fScalef = (m_totaleTime - m_scaleLeftTime) / m_totaleTime;
            m_uiPanel.m_vScale = new Vector3(fScalef, fScalef, fScalef);
        }
    }

    /// <summary>
    /// Closes the main detail panel through ItemFabaoConfigDetailMain, then this panel.
    /// </summary>
    void OnButtonClose() {
        IGameUI<ItemFabaoConfigDetailMain>.Instance(false).OnClickClose();
        IGameUI<ItemFabaoConfigDetail>.Close(false);
    }

    /// <summary>
    /// m_Item is handed to the get-way panel before this panel is closed.
    /// </summary>
    void OnGetWay() {
        IGameUI<ItemGetWay>.Instance().ShowGetway(m_Item);
        OnButtonClose();
    }

    /// <summary>
    /// Looks up the fabao through m_uComposeTarget. If none is found, only m_ItemSp changes and the
    /// shown content stays as it was. This overload never passes a time, so there is no scale
    /// animation.
    /// </summary>
    internal void SetFabao(ItemCommodity.Config item) {
        m_ItemSp = item;
        ItemFabao.Config fabao = ItemFabao.GetFabao(item.m_uComposeTarget);
        if (fabao != null) {
            SetFabao(fabao);
        }
    }

    internal void SetFabao(ItemFabao.Config item, float time = 0f) {
        m_Item = item;
        // A null item is stored and nothing else changes, so the previous display remains.
        if (m_Item == null) {
            return;
        }

        m_uiPanel.SetText("txttitle", GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        string typeStr = "";
        // Picks the slot-type image. expfabao, and any value not listed, loads an empty name.
        switch(item.m_strEquipPos)
        {
            case "atkfabao":
                typeStr = "nc_gongjibz";
                break;
            case "deffabao":
                typeStr = "nc_fangyubz";
                break;
            case "expfabao":
            {
                typeStr = "";
                break;
            }
        }
        m_ShuXing.Load(typeStr);
        // Clearing first keeps repeated calls from stacking rows.
        m_List.Clear();

        UIList.Element element = m_List.AddLine(0, false);
        // Row template 0 shows up to two base attributes. The names are uppercased to form
        // StringManager keys. With no attributes, it shows the DAZAOLEVEL label with 0 over the
        // maximum refining level.
        List<Item.AttrTemp> attem = Item.GetAttributeListDesc(item.m_AttrBase, m_Item.m_AttrQH, 0, null);
        if (attem.Count >= 2)
        {
            typeStr = "txtgongjuTips0";
            element.m_Collection.SetText(typeStr, StringManager.GetString(attem[0].m_strAttrName.ToUpper()) + ":");
            typeStr = "txtgongju0";
            element.m_Collection.SetText(typeStr, " +" + GameCommon.changeShuXin(attem[0].m_fValue));
            typeStr = "txtgongjuTips1";
            element.m_Collection.SetText(typeStr, StringManager.GetString(attem[1].m_strAttrName.ToUpper()) + ":");
            typeStr = "txtgongju1";
            element.m_Collection.SetText(typeStr, " +" + GameCommon.changeShuXin(attem[1].m_fValue));
        }
        else if (attem.Count >= 1)
        {
            typeStr = "txtgongjuTips0";
            element.m_Collection.SetText(typeStr, StringManager.GetString(attem[0].m_strAttrName.ToUpper()) + ":");
            typeStr = "txtgongju0";
            element.m_Collection.SetText(typeStr, " +" + GameCommon.changeShuXin(attem[0].m_fValue));
        }
        else
        {
            element.m_Collection.SetText("txtgongjuTips0", StringManager.GetString("DAZAOLEVEL") + ": " + 0 + "/" + ItemFabaoJLExp.GetJLMaxLevel());
        }

        element = m_List.AddLine(1, false);
        // Row template 1 repeats the same layout for the m_AttrQH attributes with argument 1. When
        // that list is empty, it falls back to the JINGLIANLEVEL label.
        List<Item.AttrTemp> attem1 = Item.GetAttributeListDesc(null, m_Item.m_AttrQH, 1);
        if (attem1.Count >= 2)
        {
            typeStr = "txtgongjuTips0";
            element.m_Collection.SetText(typeStr, StringManager.GetString(attem1[0].m_strAttrName.ToUpper()) + ":");
            typeStr = "txtgongju0";
            element.m_Collection.SetText(typeStr, " +" + GameCommon.changeShuXin(attem1[0].m_fValue));
            typeStr = "txtgongjuTips1";
            element.m_Collection.SetText(typeStr, StringManager.GetString(attem1[1].m_strAttrName.ToUpper()) + ":");
            typeStr = "txtgongju1";
            element.m_Collection.SetText(typeStr, " +" + GameCommon.changeShuXin(attem1[1].m_fValue));
        }
        else if (attem1.Count >= 1)
        {
            typeStr = "txtgongjuTips0";
            element.m_Collection.SetText(typeStr, StringManager.GetString(attem1[0].m_strAttrName.ToUpper()) + ":");
            typeStr = "txtgongju0";
            element.m_Collection.SetText(typeStr, " +" + GameCommon.changeShuXin(attem1[0].m_fValue));
        }
        else
        {
            element.m_Collection.SetText("txtgongjuTips0", StringManager.GetString("JINGLIANLEVEL") + ": " + 0 + "/" + ItemFabaoJLExp.GetJLMaxLevel());
        }

        UIIcon icon = m_uiPanel.GetObject("icon") as UIIcon;
        if (icon != null) {
            // Loads the large version of the item icon, and clicking it closes the panels the same
            // way the close buttons do.
            string str = item.m_strIcon + "_Big";
            icon.Load(str);
            icon.m_pCallBack = OnButtonClose;
        }

        // Row template 3 holds the item description.
        UIList.Element elementDesc = m_List.AddLine(3, false);
        elementDesc.m_Collection.SetText("txtdesc", item.m_strDesc);
        m_List.AdjustSize();
        //设置缩放功能
        m_scaleLeftTime = time;
        m_totaleTime = time;
        // A positive time starts the panel at zero scale so that OnUpdate can grow it. A time of 0
        // leaves the scale untouched.
        if (m_totaleTime > 0f) {
            m_uiPanel.m_vScale = new Vector3(0, 0, 0);
            m_uiPanel.AdjustForRotationCenter();
        }

        m_List.AdjustSize();
    }
}
