/*
 * Shows one ZhenFa's details next to a parent panel: its level attributes, the special attribute
 * tier that fits the current condition, and either the enable cost or a use button. ShowZhenFa
 * fills everything in and records the shown ID and the first cost item the player lacks. The
 * enable and use buttons act on those through ZhenFaManager or ItemGetWay. SetParentPanel ties
 * this panel's life and depth to its parent, and SetPanelPos slides it vertically from the Y it
 * had when created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 阵法
class UIZhenFaAttr : IGameUI<UIZhenFaAttr>
{
    private UIPanel m_uiPanel = null;
    private UIPanel m_uiParent = null;
    private UIImage m_imgCost = null;
    private UIText m_txtCost = null;
    private UIText m_txtSpecialTitle = null;
    private UIList m_listAttr = null;
    private UIList m_listSpecial = null;

    /// <summary>
    /// First cost item the player holds too few of, set by ShowZhenFa; while it is set, the enable
    /// button opens that item's get-way screen instead of enabling.
    /// </summary>
    private Item.Config m_itemDataShort = null;
    private uint m_uCurShowZhenFaID = 0;
    /// <summary>
    /// Panel Y at creation, the base for SetPanelPos offsets.
    /// </summary>
    private float m_fInitPosY = 0.0f;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_attr.xml");

        m_uiPanel.SetCallBack("btn_enable", OnClickEnable);
        m_uiPanel.SetCallBack("btn_use", OnClickUse);

        m_fInitPosY = m_uiPanel.m_fY;
        m_imgCost = m_uiPanel.GetObject("img_cailiao", UIObject.UIObjectType.Image) as UIImage;
        m_txtCost = m_uiPanel.GetObject("txt_enable_cost", UIObject.UIObjectType.Text) as UIText;

        m_txtSpecialTitle = m_uiPanel.GetObject("txt_special_title", UIObject.UIObjectType.Text) as UIText;
        m_listAttr = m_uiPanel.GetObject("list_shuxing", UIObject.UIObjectType.List) as UIList;
        m_listAttr.m_bRollEnable = false;
        m_listSpecial = m_uiPanel.GetObject("list_special_attr", UIObject.UIObjectType.List) as UIList;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() { }

    internal void SetParentPanel(UIPanel parentPanel)
    {
        // Clears the old parent's destroy callback first, so a panel that is no longer the parent
        // cannot close this one.
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = null;
            m_uiParent = null;
        }
        
        m_uiParent = parentPanel;
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = OnParentDestroy;
            // Depth is the parent's minus 900, e.g. parent depth 1000 gives 100.
            m_uiPanel.SetDepth(m_uiParent.m_fDepth - 900);
        }
    }

    void OnParentDestroy()
    {
        m_uiParent = null;
        Close();
    }

    void OnClickEnable()
    {
        if (m_itemDataShort != null)
        {
            IGameUI<ItemGetWay>.Instance().ShowGetway(m_itemDataShort);
        }
        else
            ZhenFaManager.EnableZhenFa(m_uCurShowZhenFaID);
    }

    void OnClickUse()
    {
        ZhenFaManager.UseZhenFa(m_uCurShowZhenFaID);
    }

    internal void ShowZhenFa(uint uID)
    {
        ZhenFaConfig.ZhenFaBase baseZF = ZhenFaConfig.GetZhenFa(uID);
        ZhenFaInfo enableZFdata = ZhenFaManager.GetEnableZhenFa(uID);
        // Reset on every call so a shortage from the previously shown ID does not carry over; if
        // the config is missing, nothing else changes.
        m_itemDataShort = null;
        if (baseZF != null)
        {
            m_uCurShowZhenFaID = uID;
            
            // 显示属性
            ZhenFaConfig.ZhenFaLevelUp zfLevelUP = null;
            if (enableZFdata != null)
            {
                // Level rows are keyed by define ID times 1000 plus level, e.g. define ID 3 at
                // level 12 reads row 3012.
                zfLevelUP = ZhenFaConfig.GetZhenFaLevelUp(baseZF.m_uDefineID * 1000 + enableZFdata.zflevel);
                if (zfLevelUP != null)
                {
                    m_listAttr.Clear();
                    // Row template 1 adds the level and JINJIE texts; the four attribute texts
                    // take the first four strings from ChangeAttrValue_1.
                    UIList.Element element = m_listAttr.AddLine(1, true);
                    string[] userData = ZhenFaManager.ChangeAttrValue_1(zfLevelUP.m_strAttr);
                    for (int j = 0; j < 4; j++)
                    {
                        UIText txt = element.m_Collection.GetObject("txt_attr" + j, 
                            UIObject.UIObjectType.Text) as UIText;
                        txt.SetText(userData[j]);
                    }

                    UIText txtLv = element.m_Collection.GetObject("txt_lv", 
                        UIObject.UIObjectType.Text) as UIText;
                    UIText txtJinjie = element.m_Collection.GetObject("txt_jinjie", 
                        UIObject.UIObjectType.Text) as UIText;
                    txtLv.SetText("#cfffee9" + StringManager.GetString("LEVEL") + ":#C" + enableZFdata.zflevel);
                    // JINJIE is the level divided by 10, capped at 6: level 47 shows 4, level 75
                    // shows 6.
                    txtJinjie.SetText("#cfffee9" + StringManager.GetString("JINJIE") + ":#C" + Math.Min(6, enableZFdata.zflevel / 10));
                }
            }
            else
            {
                // Not yet enabled: shows level-1 attributes in row template 0, which has no level
                // texts.
                zfLevelUP = ZhenFaConfig.GetZhenFaLevelUp(baseZF.m_uDefineID * 1000 + 1);
                if (zfLevelUP != null)
                {
                    m_listAttr.Clear();
                    UIList.Element element = m_listAttr.AddLine(0, true);
                    string[] userData = ZhenFaManager.ChangeAttrValue_1(zfLevelUP.m_strAttr);
                    for (int j = 0; j < 4; j++)
                    {
                        UIText txt = element.m_Collection.GetObject("txt_attr" + j,
                           UIObject.UIObjectType.Text) as UIText;
                        txt.SetText(userData[j]);
                    }
                }
            }
            
            // 显示特殊
            uint[] curCondition = ZhenFaManager.GetLowestCondition();
            ZhenFaConfig.ZhenFaSpecial specialData = GetConditionSpecial(uID, curCondition);
            m_listSpecial.Clear();
            if (specialData != null)
            {
                // Special lines keep uint.MaxValue as color unless the current condition meets
                // this tier, when they take the other color.
                uint specailColor = uint.MaxValue;
                if (ZhenFaManager.CheckSpecialCondition(specialData.m_strCondition, curCondition))
                {
                    specailColor = 0xFF2AE626u;
                }

                // Title shows the define ID modulo 1000, e.g. 2005 shows 5.
                uint attrDefineID = specialData.m_uDefineID % 1000;
                m_txtSpecialTitle.SetText(string.Format(StringManager.GetString("ZHENFA_ATTR_NAME"), attrDefineID));
                
                for (int i = 0; i < specialData.m_strAttr.Length; i++)
                {
                    string attrString = StringManager.GetString("ZHENFA_ALL_ENABLE") + ","
                        + ZhenFaManager.ChangeAttrValue_2(specialData.m_strAttr[i]);
                    UIList.Element element = m_listSpecial.AddLine(0);
                    UIText txt = element.m_Collection.GetObject("txt_attr", UIObject.UIObjectType.Text) as UIText;
                    txt.SetText(attrString);
                    txt.SetDefaultColor(specailColor);
                }
                m_listSpecial.AdjustSize();
            }
            else
            {
                m_txtSpecialTitle.SetText("");
            }
            
            // 显示消耗
            bool isEnable = (enableZFdata != null);
            m_uiPanel.SetObjectVisible("txt_enable_cost_title", isEnable == false);
            m_uiPanel.SetObjectVisible("img_cailiao", isEnable == false);
            m_uiPanel.SetObjectVisible("txt_enable_cost", isEnable == false);
            m_uiPanel.SetObjectVisible("btn_enable", isEnable == false);
            m_uiPanel.SetObjectVisible("txt_enable", isEnable == false);
            
            m_uiPanel.SetObjectVisible("btn_use", isEnable);
            m_uiPanel.SetObjectVisible("txt_use", isEnable);
            // Cost entries are "type-defineID-count" strings. Each found item adds a
            // name-and-count line, colored by whether the player holds enough, and loads its icon,
            // so the image ends up showing the last found item.
            if (isEnable == false)
            {
                string strCostItem = "";
                for (int i = 0; i < baseZF.m_uCostItems.Length; i++)
                {
                    string strItem = baseZF.m_uCostItems[i];
                    string[] costItems = strItem.Split(new char[]{ '-' });
                    uint rewardType = uint.Parse(costItems[0]);
                    uint costDefineID = uint.Parse(costItems[1]);
                    uint costCount = uint.Parse(costItems[2]);
                    Item.Config cItem = RewardManager.GetRewardItem(
                        (RewardManager.ERewardType)rewardType, costDefineID);
                    if (cItem != null)
                    {
                        uint iCount = Item.GetItemCount(cItem);
                        string strColor = (iCount >= costCount) ? "#c2ae626" : "#cdf4044";
                        strCostItem += strColor + cItem.m_strName + "x" + strColor + GameCommon.changeWan(costCount, 100) + "#C\n";
                        if (m_itemDataShort == null && iCount < costCount)
                        {
                            m_itemDataShort = cItem;
                        }
                        m_imgCost.Load(cItem.m_strIcon, false);
                    }
                }
                // Drops the newline left after the last line.
                strCostItem = strCostItem.TrimEnd(new char[] { '\n' });
                m_txtCost.SetText(strCostItem);
            }
            else if (uID == ZhenFaManager.m_uUseZhenFaID)
            {
                m_uiPanel.SetObjectVisible("txt_enable_cost_title", false);
                m_uiPanel.SetObjectVisible("img_cailiao", false);
                m_uiPanel.SetObjectVisible("txt_enable_cost", false);
                m_uiPanel.SetObjectVisible("btn_enable", false);
                m_uiPanel.SetObjectVisible("txt_enable", false);
                m_uiPanel.SetObjectVisible("btn_use", false);
                m_uiPanel.SetObjectVisible("txt_use", false);
            }
        }
    }

    internal void SetPanelPos(float fValue)
    {
        if (m_uiPanel != null)
        {
            // Offset is 300 per unit, e.g. 0.5 sets Y to the initial Y plus 150.
            float offset = 300 * fValue;
            m_uiPanel.SetPosition(m_uiPanel.m_fX, m_fInitPosY + offset);
        }
    }

    /// <summary>
    /// Sorts the specials by define ID and walks them while each passes CheckSpecialCondition. It
    /// returns the last passing one, or the first one if none passes, or null for an empty list;
    /// e.g. with A and B passing and C failing it returns B, and with A failing it returns A.
    /// </summary>
    ZhenFaConfig.ZhenFaSpecial GetConditionSpecial(uint uID, uint[] curCondition)
    {
        ZhenFaConfig.ZhenFaSpecial retValue = null;
        List<ZhenFaConfig.ZhenFaSpecial> templist = new List<ZhenFaConfig.ZhenFaSpecial>();
        List<ZhenFaConfig.ZhenFaSpecial> specialList = ZhenFaConfig.GetZhenFaAllSpecial(uID);
        specialList.Sort(delegate(ZhenFaConfig.ZhenFaSpecial a, ZhenFaConfig.ZhenFaSpecial b)
        {
            return a.m_uDefineID.CompareTo(b.m_uDefineID);
        });
        
        for (int i = 0; i < specialList.Count; i++)
        {
            if (ZhenFaManager.CheckSpecialCondition(specialList[i].m_strCondition, curCondition))
            {
                templist.Add(specialList[i]);
            }
            else
            {
                retValue = specialList[i];
                break;
            }
        }
        if (templist.Count > 0)
        {
            retValue = templist[templist.Count - 1];
        }
        return retValue;
    }

}
