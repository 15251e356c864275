/*
 * Drives an item detail window with two tabs: one for an equipment item's own details and one for
 * its related commodity, each shown by a separate child UI. SetEquip or ShowGetway stores the item
 * data and selects the opening tab. The tab buttons call onBtnOnClick, which restyles both labels,
 * passes the data to an ItemEquipConfigDetail2 or ItemEquipSpDetail instance, and records that
 * instance through addDetailUI. m_ListGameUI holds the child controllers by tab type; selecting a
 * new tab destroys the previous child, and closing the window destroys it too.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// onBtnOnClick handles only EEquipType_ALL and EEquipType_SP. EEquipType_Nomal is the starting
/// m_showType, so the first tab selection is never skipped.
/// </summary>
enum EEquipType
{
    EEquipType_Nomal,    //默认
    EEquipType_AL,       //代表所有未区分部位 比如 头部 右手 等
    EEquipType_Head,     //头部
    EEquipType_RightHand,//右手
    EEquipType_LeftHand, //左手
    EEquipType_Shoulder, //肩部
    EEquipType_UpBody,   //上身
    EEquipType_Ring,     //戒指

    EEquipType_ALL,      //代表所有
    EEquipType_SP        //代表时装
}

enum ESubEquipType
{
    ESubEquipType_Nomal,    //默认
    ESubEquipType_RightHand,
    ESubEquipType_LeftHand
}

class ItemEquipDetailMain
		: IGameUI<ItemEquipDetailMain> {
	UIPanel m_uiPanel = null;  //面板
    UIButton m_btnEquip = null;
    UIText m_btnEquipText = null;
    UIButton m_btnEquipSp = null;
    UIText m_btnEquipSpText = null;
    UIButton m_close = null;
    /// <summary>
    /// The tab currently shown. onBtnOnClick ignores a request for this same value.
    /// </summary>
    EEquipType m_showType = EEquipType.EEquipType_Nomal;

    /// <summary>
    /// Child controllers keyed by EEquipType. removeOtherDetailUI empties it before each Add,
    /// because Hashtable.Add throws on a key that is already present.
    /// </summary>
    internal Hashtable m_ListGameUI = new Hashtable();
    /// <summary>
    /// m_itemEquip and m_itemEquip1 feed the ALL tab, with m_itemEquip checked first. m_itemEuipSp
    /// and m_itemEuipSp1 feed the SP tab, with m_itemEuipSp checked first.
    /// </summary>
    RoleItem.EquipItem m_itemEquip = null;
    ItemCommodity.Config m_itemEuipSp = null;

    ItemEquip.Config m_itemEquip1 = null;
    RoleItem.CommodityItem m_itemEuipSp1 = null;
    uint m_curEquipType = 0;
	uint m_curChangePartnerPos = 0;
	uint m_EquipShowType = 0;
    
    /// <summary>
    /// False only while an entry method selects the opening tab; true otherwise.
    /// </summary>
    bool m_bTableSound = false;

    /// <summary>
    /// Plain label texts captured in OnCreate. Each restyle prepends its prefix to the original
    /// text rather than to text that already carries a prefix.
    /// </summary>
    string m_btn_name1 = "";
    string m_btn_name2 = "";

    protected override void OnCreate() {
		m_uiPanel = UIManager.CreatePanel("ui/ItemEquipDetailMain.xml");

		// If the panel or any control is missing, OnCreate logs and returns before the button
		// callbacks are set.
		if (m_uiPanel == null)
		{
			Debug.Log("ui/ItemEquipDetailMain.xml is error");
			return;
		}
        m_btnEquip = (UIButton)m_uiPanel.GetObject("Equip", UIObject.UIObjectType.Button);
        m_btnEquipSp = (UIButton)m_uiPanel.GetObject("btnEquipSp", UIObject.UIObjectType.Button);

        m_btnEquipText = (UIText)m_uiPanel.GetObject("EquipText", UIObject.UIObjectType.Text);
        m_btnEquipSpText = (UIText)m_uiPanel.GetObject("btnEquipSpText", UIObject.UIObjectType.Text);

        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);

		if ( m_btnEquip == null || m_btnEquipSp == null || m_btnEquipText == null || m_btnEquipSpText == null || m_close == null )
        {
			Debug.Log("ui/ItemEquipDetailMain.xml is error");
			return;
        }
        m_btnEquip.m_pCallBack = ()=>{onBtnOnClick(EEquipType.EEquipType_ALL);};
        m_btnEquipSp.m_pCallBack = ()=>{onBtnOnClick(EEquipType.EEquipType_SP);};
        m_close.m_pCallBack = OnClickClose;
        m_btn_name1 = m_btnEquipText.m_strText;
        m_btn_name2 = m_btnEquipSpText.m_strText;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    // 关闭
    internal void OnClickClose()
    {
        // Child detail UIs are destroyed before this window closes.
        removeOtherDetailUI();
        Close(false);
    }

    void nothingDoIt()
    {
    }

    internal void SetEquip(RoleItem.EquipItem item)
    {
        m_itemEquip = item;
        // Looks up the commodity whose target is this equipment's id, so the SP tab has data. If
        // this is null and m_itemEuipSp1 is also null, the SP tab shows only the EQUIPNOSP tip.
        m_itemEuipSp = ItemCommodity.GetCommoditySpByTarget(m_itemEquip.m_Config.m_uID);
        m_bTableSound = false;
        // Once the ALL tab is shown, a later SetEquip on the same window returns at the m_showType
        // check and leaves the existing child UI in place.
        onBtnOnClick(EEquipType.EEquipType_ALL);
        m_bTableSound = true;
    }

    internal void SetEquip(ItemEquip.Config item)
    {
        m_itemEquip1 = item;
        m_itemEuipSp = ItemCommodity.GetCommoditySpByTarget(m_itemEquip1.m_uID);
        
        m_bTableSound = false;
        onBtnOnClick(EEquipType.EEquipType_ALL);
        m_bTableSound = true;
    }

    internal void ShowGetway(ItemCommodity.Config item)
    {
        m_itemEuipSp = item;
        uint target = m_itemEuipSp.m_uComposeTarget;

        // The commodity's m_uComposeTarget id is resolved with ItemEquip.GetEquip, and the result
        // backs the ALL tab.
        m_itemEquip1 = ItemEquip.GetEquip(target);

        m_bTableSound = false;
        onBtnOnClick(EEquipType.EEquipType_SP);
        m_bTableSound = true;
    }

    internal void ShowGetway(RoleItem.CommodityItem itemSp)
    {
        // onBtnOnClick checks m_itemEuipSp first, so a config set by an earlier call takes
        // precedence over this item.
        m_itemEuipSp1 = itemSp;
        uint target = m_itemEuipSp1.m_Config.m_uComposeTarget;

        m_itemEquip1 = ItemEquip.GetEquip(target);

        m_bTableSound = false;
        onBtnOnClick(EEquipType.EEquipType_SP);
        m_bTableSound = true;
    }


    void onBtnOnClick(EEquipType type)
    {
        if(m_showType == type) return ;
        IGameUIController pController;
        switch (type)
        {
            case EEquipType.EEquipType_ALL:
                m_btnEquipText.SetFontScale(1.1f);
                // The selected tab's label gets font scale 1.1 and the #cfef3e2 prefix; the other
                // label gets scale 1 and #cd2cbc2.
                m_btnEquipText.SetText("#cfef3e2"+m_btn_name1);
                m_btnEquipSpText.SetFontScale(1f);
                m_btnEquipSpText.SetText("#cd2cbc2"+m_btn_name2);
                pController = null;
                if (m_itemEquip != null)
                {
                    pController = IGameUI<ItemEquipConfigDetail2>.Instance(true);
                    if (pController != null)
                    {
                        ItemEquipConfigDetail2 pItemUI = (ItemEquipConfigDetail2) pController;
                        if (pItemUI != null)
                        {
                            pItemUI.SetEquip(m_itemEquip.m_Config);
                        }
                    }
                }
                else if (m_itemEquip1 != null)
                {
                    pController = IGameUI<ItemEquipConfigDetail2>.Instance(true);
                    if (pController != null)
                    {
                        ItemEquipConfigDetail2 pItemUI = (ItemEquipConfigDetail2) pController;
                        if (pItemUI != null)
                        {
                            pItemUI.SetEquip(m_itemEquip1);
                        }
                    }
                }
                else
                {
                    // With no equipment data, the labels are already restyled, but the method
                    // returns before the child UI, the button states and m_showType change.
                    return;
                }
                addDetailUI(type, pController);

                m_btnEquip.SetState(2);
                m_btnEquipSp.SetState(0);
                break;
            case EEquipType.EEquipType_SP:
                pController = null;
                if (m_itemEuipSp != null)
                {
                    pController = IGameUI<ItemEquipSpDetail>.Instance(true);
                    if (pController != null)
                    {
                        ItemEquipSpDetail pItemUI = (ItemEquipSpDetail) pController;
                        if (pItemUI != null)
                        {
                            pItemUI.ShowGetway(m_itemEuipSp);
                        }
                    }
                }
                else
                {
                    if (m_itemEuipSp1 != null)
                    {
                        pController = IGameUI<ItemEquipSpDetail>.Instance(true);
                        if (pController != null)
                        {
                            ItemEquipSpDetail pItemUI = (ItemEquipSpDetail) pController;
                            if (pItemUI != null)
                            {
                                pItemUI.ShowGetway(m_itemEuipSp1);
                            }
                        }
                    }
                    else
                    {
                        // With no commodity data, only a tip is shown and pController stays null.
                        // Nothing below changes except m_showType, which is still set to SP at the
                        // end, so a second SP click returns at the first check.
                        TipsManage.ShowTips(StringManager.GetString("EQUIPNOSP"), 2f, false);
                    }
                }

                if (pController != null)
                {
                    addDetailUI(type, pController);
                    m_btnEquipSp.SetState(2);
                    m_btnEquip.SetState(0);
                    m_btnEquipSpText.SetFontScale(1.1f);
                    m_btnEquipSpText.SetText("#cfef3e2"+m_btn_name2);
                    m_btnEquipText.SetFontScale(1f);
                    m_btnEquipText.SetText("#cd2cbc2"+m_btn_name1);
                }
                break;
            default:
                return;
        }

        m_showType = type;
    }

    internal void addDetailUI(EEquipType type, IGameUIController pUI)
    {
        removeOtherDetailUI();
        m_ListGameUI.Add(type, pUI);
    }

    internal void removeOtherDetailUI()
    {
        // Copies the keys first, because removing entries from a Hashtable while enumerating its
        // Keys would throw.
        ArrayList pList = new ArrayList(m_ListGameUI.Keys);
        if (pList.Count <= 0)
        {
            return;
        }
        EEquipType eType;
        IGameUIController pController;
        foreach (var t in pList)
        {
            eType = (EEquipType) t;
            pController = (IGameUIController)m_ListGameUI[eType];
            // Only entries that hold a controller are destroyed and removed.
            if (pController != null)
            {
                pController.DestroyController();
                m_ListGameUI.Remove(eType);
            }
        }
    }
}
