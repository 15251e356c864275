/*
 * Lets the player pick whole quality tiers of partners to recycle. The three tier buttons map to
 * qualities 2, 3 and 4. A tap toggles the tier in m_listType, adds or removes its partners in
 * m_listSelPartner and redraws the selection marks. Confirming sorts the chosen partners by
 * quality, passes their uuids to the recycle panel if it is open, and then closes. Selection and
 * checks act only while m_ItemType is Partner, the default, which SelectQuality can change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIRecycleByType 类
/// </summary>
internal class UIRecycleByType : IGameUI<UIRecycleByType>
{
    private UIPanel m_uiPanel = null;

    //区别
    uint[] m_listPartnerQuality = new uint[] {2, 3, 4};

    //类别
    Item.ItemType m_ItemType = Item.ItemType.Partner;

    //已选择的伙伴
    List<RolePartner.PartnerItem> m_listSelPartner = new List<RolePartner.PartnerItem>();
    List<int> m_listType = new List<int>();
    

    //创建UI
    protected override void OnCreate()
    {
        //创建面板
        m_uiPanel = UIManager.CreatePanel("ui/uirecycle_by_type.xml");

        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);
        for (int i = 0; i < 3; ++i)
        {
            int nType = i;
            // A tier with at least one eligible partner gets a toggle. A tier with none gets a
            // different icon and a click that only shows a tip naming that quality.
            if (nType < m_listPartnerQuality.Length && CheckHasQuality(m_listPartnerQuality[nType]))
            {
                m_uiPanel.SetCallBack("type_" + i, ()=>
                {
                    OnSelectType(nType);
                });
            }
            else
            {
                //没有，设置点击提
                UIIcon icon_type = (UIIcon)m_uiPanel.GetObject("type_" + i, UIObject.UIObjectType.Icon);
                icon_type.Load("xiuliancishubglan1");
                icon_type.m_pCallBack = ()=>
                {
                    OnNoTypePartner(nType);
                };
            }
        }

        //默认选中
        UpdateSelState();
    }

    //销毁UI
    protected override void OnDestroy()
    {
        //销毁面板
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    //事件
    void OnClickClose()
    {
        Close(false);
    }

    //无类型伙伴
    void OnNoTypePartner(int nType)
    {
        if (m_ItemType == Item.ItemType.Partner && nType < m_listPartnerQuality.Length)
        {
            uint uQuality = m_listPartnerQuality[nType];
            TipsManage.ShowTips(string.Format(StringManager.GetString("RECYCLE_HAS_NO_LOW"), 
                StringManager.GetString("PARTNER_QUALITY" + uQuality)), 2.0f);
        }
    }

    /// <summary>
    /// Works as a toggle. Tapping type_1 once adds tier 1 and every eligible quality-3 partner, and
    /// tapping it again removes tier 1 and every selected quality-3 partner.
    /// </summary>
    void OnSelectType(int nType)
    {
        if (m_listType.Contains(nType))
        {
            m_listType.Remove(nType);
            RemoveSelect(nType);
        }
        else
        {
            m_listType.Add(nType);
            AddSelect(nType);
        }
        

        UpdateSelState();
    }

    //界面状态
    void UpdateSelState()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_uiPanel.SetObjectVisible("image_select" + i, m_listType.Contains(i));
        } 
    }

    //增加选择
    void AddSelect(int nType)
    {
        if (m_ItemType == Item.ItemType.Partner && nType < m_listPartnerQuality.Length)
        {
            uint uSelQuality = m_listPartnerQuality[nType];
            for (int i = 0; i < RolePartner.m_ListPartners.Count; ++i)
            {
                RolePartner.PartnerItem pItem = RolePartner.m_ListPartners[i];
                // Uses the same eligibility as CheckHasQuality: matching quality, not used in a
                // formation, m_bExpType false and quality above 1. The Contains check keeps a
                // partner from being added twice.
                if (pItem.m_Config.m_uQuality == uSelQuality &&
                    m_listSelPartner.Contains(pItem) == false &&
                    FormationManager.IfPartnerOnUse(pItem.uuid) == false &&
                    pItem.m_Config.m_bExpType == false &&
                    pItem.m_Config.m_uQuality > 1)
                {
                    m_listSelPartner.Add(pItem);
                }
            }
        }
    }

    //扣除选择
    void RemoveSelect(int nType)
    {
        if (m_ItemType == Item.ItemType.Partner && nType < m_listPartnerQuality.Length)
        {
            uint uSelQuality = m_listPartnerQuality[nType];
            // Walks backwards, so removing an item doesn't shift the items not yet visited.
            for (int i = m_listSelPartner.Count - 1; i >= 0; --i)
            {
                RolePartner.PartnerItem pItem = m_listSelPartner[i];
                if (pItem.m_Config.m_uQuality == uSelQuality)
                {
                    m_listSelPartner.Remove(pItem);
                }
            } 
        }
    }

    /// <summary>
    /// 检查是否有该品质的伙伴
    /// </summary>
    bool CheckHasQuality(uint uQulity)
    {
        // Returns on the first match, so a tier counts as available with a single eligible
        // partner.
        if (m_ItemType == Item.ItemType.Partner)
        {
            for (int i = 0; i < RolePartner.m_ListPartners.Count; ++i)
            {
                RolePartner.PartnerItem pItem = RolePartner.m_ListPartners[i];
                if (pItem.m_Config.m_uQuality == uQulity &&
                    FormationManager.IfPartnerOnUse(pItem.uuid) == false &&
                    pItem.m_Config.m_bExpType == false &&
                    pItem.m_Config.m_uQuality > 1)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 点击回收
    /// </summary>
    void OnClickOK()
    {
        if (m_ItemType == Item.ItemType.Partner)
        {
            // Sorts by ascending quality, so quality-2 partners come first in the uuid list.
            m_listSelPartner.Sort((a, b) => { return a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);});

            List<string> vTempID = new List<string>();
            for (int i = 0; i < m_listSelPartner.Count; ++i)
            {
                vTempID.Add(m_listSelPartner[i].uuid);

            }

            // The ids go only to an already open recycle panel, and the window closes either way.
            if(IGameUI<UIRecyclePartner>.Instance(false) != null)
            {
                IGameUI<UIRecyclePartner>.Instance(false).ShowRecyclePartner(vTempID);
            }
        }

        Close(false);
    }

    internal void SelectQuality(Item.ItemType type)
    {
        m_ItemType = type;
    }
}
