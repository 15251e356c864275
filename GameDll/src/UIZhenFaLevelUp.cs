/*
 * Drives a panel that shows one formation's current and next level attributes, the item and money
 * costs of the next step, and a level-up button. ShowZhenFa fills the panel from two sources: the
 * config row keyed by id times 1000 plus level, and the player's owned data. It also records the
 * first cost item the player lacks. While that item is set, the button opens the ItemGetWay window
 * for it instead of requesting the level-up. Before a request the old level is kept in
 * m_uPreLevel, so OnLevelUp can later diff the old and new level attributes into a message list.
 * The panel can be tied to a parent whose destruction closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIZhenFaLevelUp : IGameUI<UIZhenFaLevelUp>
{
    private UIPanel m_uiPanel = null;
    private UIPanel m_uiParent = null;
    private UIImage m_imgLevel = null;
    private UIText m_txtLevel = null;
    /// <summary>
    /// Each column (current, next, max) has four attribute rows, and there are two cost slots.
    /// OnCreate fills all of these from indexed widget names.
    /// </summary>
    private UIText[] m_txtAttr = new UIText[4];
    private UIImage m_imgNextLevel = null;
    private UIText m_txtNextLevel = null;
    private UIText[] m_txtNextAttr = new UIText[4];
    private UIText m_txtMaxLevel = null;
    private UIText[] m_txtMaxAttr = new UIText[4];
    private UIIcon[] m_iconCost = new UIIcon[2];
    private UIText[] m_txtName = new UIText[2];
    private UIText[] m_txtNum = new UIText[2];
    private UIText m_txtCostMoney = null;
    private UIText m_txtCostTitle = null;
    private UIText m_txtLevelUp = null;

    /// <summary>
    /// Holds the first cost item that ShowZhenFa found short. While it is set, the level-up button
    /// opens ItemGetWay for it and sends no level-up.
    /// </summary>
    private Item.Config m_uNeedItem = null;
    private uint m_uCurShowZhenFaID = 0;
    /// <summary>
    /// Holds the level before the last level-up request. OnLevelUp reads it to find the old config
    /// row.
    /// </summary>
    private uint m_uPreLevel = 0;
    /// <summary>
    /// Panel Y captured at creation. SetPanelPos offsets from this value rather than from the
    /// current position, so repeated calls do not accumulate.
    /// </summary>
    private float m_fInitPosY = 0.0f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_levelup.xml");
        m_uiPanel.SetCallBack("btn_levelup", OnClickLevelUp);
        m_fInitPosY = m_uiPanel.m_fY;

        m_txtLevel = (UIText)m_uiPanel.GetObject("txt_cur_attr_level");
        m_txtNextLevel = (UIText)m_uiPanel.GetObject("txt_next_attr_level");
        m_txtMaxLevel = (UIText)m_uiPanel.GetObject("txt_max_level");
        m_txtLevelUp = (UIText)m_uiPanel.GetObject("txt_levelup");
        m_txtCostMoney = (UIText)m_uiPanel.GetObject("txt_cost_money");
        m_txtCostTitle = (UIText)m_uiPanel.GetObject("txt_cost_title");
        m_imgLevel = (UIImage)m_uiPanel.GetObject("zhenfa_cur_lv");
        m_imgNextLevel = (UIImage)m_uiPanel.GetObject("zhenfa_next_lv");

        // Cost widgets exist only for indices 0 and 1, matching the two-element cost arrays.
        for (int nIndex = 0; nIndex < 4; nIndex++)
        {
            m_txtAttr[nIndex] = (UIText)m_uiPanel.GetObject("txt_cur_attr" + nIndex);
            m_txtNextAttr[nIndex] = (UIText)m_uiPanel.GetObject("txt_next_attr" + nIndex);
            m_txtMaxAttr[nIndex] = (UIText)m_uiPanel.GetObject("txt_max_attr" + nIndex);

            if (nIndex < 2)
            {
                m_iconCost[nIndex] = (UIIcon)m_uiPanel.GetObject("icon_cost" + nIndex);
                m_txtName[nIndex] = (UIText)m_uiPanel.GetObject("txt_cost_name" + nIndex);
                m_txtNum[nIndex] = (UIText)m_uiPanel.GetObject("txt_cost_num" + nIndex);
            }
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    /// <summary>
    /// First detaches the previous parent's destroy callback, so that parent can no longer close
    /// this panel. Then it hooks the new parent and sets this panel's depth to the parent's depth
    /// minus 900. Passing null only detaches.
    /// </summary>
    internal void SetParentPanel(UIPanel parentPanel)
    {      
        if (null != m_uiParent)
        {
            m_uiParent.m_DestroyCallBack = null;
            m_uiParent = null;
        }
        m_uiParent = parentPanel;
        if (null != m_uiParent)
        {
            m_uiParent.m_DestroyCallBack = OnParentDestroy;
            m_uiPanel.SetDepth(m_uiParent.m_fDepth - 900);
        }
    }

    /// <summary>
    /// Clears the parent reference before Close, so the closed panel keeps no link to the destroyed
    /// parent.
    /// </summary>
    private void OnParentDestroy()
    {
        m_uiParent = null;
        Close(false);
    }

    /// <summary>
    /// If a cost item is missing, the click only opens its acquisition window. Otherwise it saves
    /// the current level for OnLevelUp and asks the manager to level up the shown formation.
    /// </summary>
    private void OnClickLevelUp()
    {
        if (null != m_uNeedItem)
        {
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(m_uNeedItem);
        }
        else
        {
            ZhenFaInfo zhenfaData = ZhenFaManager.GetEnableZhenFa(m_uCurShowZhenFaID);
            if (zhenfaData != null)
            {
                m_uPreLevel = zhenfaData.zflevel;
                ZhenFaManager.LevelUpZhenFa(m_uCurShowZhenFaID);
            }
        }
    }

    /// <summary>
    /// The needed item and the money display are reset first, because each call recomputes them
    /// from the costs. If either the config entry or the owned data is missing, nothing else
    /// changes and the previously shown formation id stays current.
    /// </summary>
    internal void ShowZhenFa(uint uID)
    {
        m_uNeedItem = null;
        m_txtCostMoney.SetText("");
        m_uiPanel.SetObjectVisible("image_cost_money", false);

        ZhenFaConfig.ZhenFaBase zhenfaBase = ZhenFaConfig.GetZhenFa(uID);
        ZhenFaInfo zhenfaData = ZhenFaManager.GetEnableZhenFa(uID);

        if (zhenfaBase != null && zhenfaData != null)
        {
            m_uCurShowZhenFaID = uID;

            // Level rows are keyed by id * 1000 + level. For example, formation 3 at level 12
            // reads row 3012 for the current level and 3013 for the next.
            ZhenFaConfig.ZhenFaLevelUp curLevelBase = ZhenFaConfig.GetZhenFaLevelUp(uID * 1000 + zhenfaData.zflevel);
            ZhenFaConfig.ZhenFaLevelUp nextLevelBase = ZhenFaConfig.GetZhenFaLevelUp(uID * 1000 + zhenfaData.zflevel + 1);

            // A missing next row means the formation is at its top level; the else branch shows
            // the max-level layout.
            if (nextLevelBase != null)
            {
                string[] lastStr = ZhenFaManager.ChangeAttrValue_1(curLevelBase.m_strAttr);
                string[] nowStr = ZhenFaManager.ChangeAttrValue_1(nextLevelBase.m_strAttr);

                for (int i = 0; i < 4; i++)
                {
                    uint lastValue = 0;
                    uint nowValue = 0;

                    // Each attribute string splits into label:value, and "#C" is removed before
                    // the value is parsed. The next-level text gets the increase appended: a value
                    // going from 120 to 150 shows +30.
                    string[] last = lastStr[i].Split(':');
                    if (last.Length > 0) lastValue = uint.Parse(last[1].Replace("#C", ""));

                    string[] now = nowStr[i].Split(':');
                    if (now.Length > 0) nowValue = uint.Parse(now[1].Replace("#C", ""));

                    m_txtAttr[i].SetText(lastStr[i]);
                    m_txtNextAttr[i].SetText(nowStr[i] + "#c2ae626+" + (nowValue - lastValue).ToString());
                    m_uiPanel.SetObjectVisible("img_cur_attr" + i, true);
                }          

                for (int i = 0; i < 2; i++)
                {
                    if (i < curLevelBase.m_strCost.Length)
                    {
                        // Each cost entry splits on '-' into three parts: reward type, reward id
                        // and required amount. Costs are read from the current level's row, not
                        // the next one.
                        string[] costInfo = curLevelBase.m_strCost[i].Split('-');
                        uint costType = uint.Parse(costInfo[0]);
                        uint costID = uint.Parse(costInfo[1]);
                        uint costNum = uint.Parse(costInfo[2]);

                        Item.Config cfg = RewardManager.GetRewardItem((RewardManager.ERewardType)costType, costID);
                        if (cfg != null)
                        {
                            uint haveNum = Item.GetItemCount(cfg);
                            // The amount text takes one color tag when the held count covers the
                            // cost and another when it falls short.
                            string strColor = (haveNum >= costNum) ? "#c2ae626" : "#cdf4044";

                            m_iconCost[i].LoadItem(cfg);
                            // The delegate captures this iteration's cfg, so each slot opens info
                            // for its own item.
                            m_iconCost[i].m_pCallBack = delegate()
                            {
                                OnClickItem(cfg);
                            };						
                            m_txtName[i].SetText(GameCommon.GetQualityColor(cfg.m_strName, cfg.m_uQuality));

                            // A money cost is shown in the shared money text, and its item slot is
                            // hidden.
                            if (costType == (uint)RewardManager.ERewardType.ERT_MONEY)
                            {
                                m_txtCostMoney.SetText(strColor + GameCommon.changeWan(costNum));
                                m_iconCost[i].SetVisible(false);
                                m_txtName[i].SetVisible(false);
                                m_txtNum[i].SetVisible(false);
                                m_uiPanel.SetObjectVisible("image_cost_money", true);
                            }
                            else
                            {
                                m_txtNum[i].SetText(strColor + GameCommon.changeWan(haveNum) + "/" + GameCommon.changeWan(costNum));
                                m_iconCost[i].SetVisible(true);
                                m_txtName[i].SetVisible(true);
                                m_txtNum[i].SetVisible(true);
                            }

                            // Only the first short cost is kept, so the button leads to that one
                            // item.
                            if (null == m_uNeedItem && haveNum < costNum)
                            {
                                m_uNeedItem = cfg;
                            }
                        }
                    }
                    else
                    {
                        m_iconCost[i].SetVisible(false);
                        m_txtName[i].SetVisible(false);
                        m_txtNum[i].SetVisible(false);
                    }
                }

                // Levels ending in 9 are advancement steps. For these, the level texts move to the
                // level images' left edges and show the name with a tier suffix instead of plain
                // numbers.
                bool bChangeName = ((zhenfaData.zflevel % 10) == 9);
                m_txtLevel.m_Rect.m_fLeft = bChangeName ? m_imgLevel.m_Rect.m_fLeft : m_txtLevel.m_fInitX;
                m_txtNextLevel.m_Rect.m_fLeft = bChangeName ? m_imgNextLevel.m_Rect.m_fLeft : m_txtNextLevel.m_fInitX;

                if (bChangeName)
                {
                    // The tier is the tens digit of the level. Level 19 gives 1, shown as name+1
                    // with next name+2. Level 9 gives 0, shown as the bare name with next name+1.
                    // Level 109 also gives (109 % 100) / 10 = 0.
                    int curS = (zhenfaData.zflevel % 100) / 10;
                    if(curS == 0)
                        m_txtLevel.SetText(GameCommon.GetQualityColor(zhenfaBase.m_uColor) + zhenfaBase.m_strName);
                    else
                        m_txtLevel.SetText(GameCommon.GetQualityColor(zhenfaBase.m_uColor) + zhenfaBase.m_strName + "+" + curS);
    
                    int nextS = curS + 1;
                    m_txtNextLevel.SetText(GameCommon.GetQualityColor(zhenfaBase.m_uColor) + zhenfaBase.m_strName + "+" + nextS);
                    m_txtLevelUp.SetText(StringManager.GetString("JINJIE"));
                    m_txtCostTitle.SetText(StringManager.GetString("ADVANCE_COST") + ":");
                }
                else
                {
                    m_txtLevel.SetText(zhenfaData.zflevel.ToString());
                    m_txtNextLevel.SetText((zhenfaData.zflevel + 1).ToString());
                    m_txtLevelUp.SetText(StringManager.GetString("LEVEL_UP"));
                    m_txtCostTitle.SetText(StringManager.GetString("LEVEL_COST") + ":");
                }

                // Level images show only for ordinary levels, because advancement steps put the
                // name text in their place.
                m_uiPanel.SetObjectVisible("zhenfa_cur_lv", !bChangeName);
                m_uiPanel.SetObjectVisible("zhenfa_next_lv", !bChangeName);

                m_uiPanel.SetObjectVisible("zhenfa_youjiantou", true);
                m_uiPanel.SetObjectVisible("zhenfa_shufengexian", true);
                m_uiPanel.SetObjectVisible("image_cost1", true);
                m_uiPanel.SetObjectVisible("txt_cost_title", true);
                m_uiPanel.SetObjectVisible("btn_levelup", true);
                m_uiPanel.SetObjectVisible("txt_levelup", true);
                m_uiPanel.SetObjectVisible("txt_max_tips", false);

                // The nine background images switch between their normal and max-level variants.
                for (int i = 0; i < 9; i++)
                {
                    m_uiPanel.SetObjectVisible("img_bg" + i, true);
                    m_uiPanel.SetObjectVisible("img_bg_max" + i, false);
                }
       
                for (int i = 0; i < 4; i++)
                {
                    m_txtMaxAttr[i].SetText("");
                    m_uiPanel.SetObjectVisible("img_max_attr" + i, false);
                    m_uiPanel.SetObjectVisible("effect_up" + i, true);
                }
                m_txtMaxLevel.SetText("");
            }
            else
            {
                // The max-level layout clears the current and next columns, the costs and the
                // level texts, hides the button and shows the max tip.
                for (int i = 0; i < 4; i++)
                {
                    m_txtAttr[i].SetText("");
                    m_txtNextAttr[i].SetText("");
                    m_txtMaxAttr[i].SetText("");
                    m_uiPanel.SetObjectVisible("img_cur_attr" + i, false);
                    m_uiPanel.SetObjectVisible("img_max_attr" + i, true);
                    m_uiPanel.SetObjectVisible("effect_up" + i, false);

                    if (i < 2)
                    {
                        m_iconCost[i].UnLoad();
                        m_txtName[i].SetText("");
                        m_txtNum[i].SetText("");
                    }
                }
              
                m_txtLevel.SetText("");
                m_txtNextLevel.SetText("");
                m_txtCostMoney.SetText("");
                m_uiPanel.SetObjectVisible("zhenfa_cur_lv", false);
                m_uiPanel.SetObjectVisible("zhenfa_next_lv", false);
                m_uiPanel.SetObjectVisible("zhenfa_youjiantou", false);
                m_uiPanel.SetObjectVisible("zhenfa_shufengexian", false);
                m_uiPanel.SetObjectVisible("image_cost_money", false);
                m_uiPanel.SetObjectVisible("txt_cost_title", false);
                m_uiPanel.SetObjectVisible("btn_levelup", false);
                m_uiPanel.SetObjectVisible("txt_levelup", false);
                m_uiPanel.SetObjectVisible("txt_max_tips", true);

                for (int i = 0; i < 9; i++)
                {
                    m_uiPanel.SetObjectVisible("img_bg" + i, false);
                    m_uiPanel.SetObjectVisible("img_bg_max" + i, true);
                }

                // The max column shows the current row's attributes and the name followed by Lv.
                // and the level.
                if (curLevelBase != null)
                {
                    string[] attrStr = ZhenFaManager.ChangeAttrValue_1(curLevelBase.m_strAttr);
                    for (int i = 0; i < 4; i++)
                    {
                        m_txtMaxAttr[i].SetText(attrStr[i]);
                    }
                    m_txtMaxLevel.SetText(GameCommon.GetQualityColor(zhenfaBase.m_uColor) + zhenfaBase.m_strName + "Lv." + zhenfaData.zflevel);
                }
            }
        }
    }

    private void OnClickItem(Item.Config item)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(item);
    }

    /// <summary>
    /// Moves the panel vertically by 300 units per unit of fValue from the Y stored at creation,
    /// keeping X; a value of 0.5 shifts it by 150. Does nothing until OnCreate has made the panel.
    /// </summary>
    internal void SetPanelPos(float fValue)
    {
        if (null != m_uiPanel)
        {
            float fNewPosX = 300.0f * fValue;
            m_uiPanel.SetPosition(m_uiPanel.m_fX, m_fInitPosY + fNewPosX);
        }
    }

    /// <summary>
    /// Compares the row for m_uPreLevel with the row for the present level and lists each
    /// attribute's gain. It then stores the present level, so a second call diffs from there. If
    /// either row is missing, nothing is shown.
    /// </summary>
    internal void OnLevelUp()
    {
        ZhenFaInfo zhenfaData = ZhenFaManager.GetEnableZhenFa(m_uCurShowZhenFaID);
        if (zhenfaData != null)
        {
            ZhenFaConfig.ZhenFaLevelUp lastLevelBase = ZhenFaConfig.GetZhenFaLevelUp(m_uCurShowZhenFaID * 1000 + m_uPreLevel);
            ZhenFaConfig.ZhenFaLevelUp curLevelBase = ZhenFaConfig.GetZhenFaLevelUp(m_uCurShowZhenFaID * 1000 + zhenfaData.zflevel);
            m_uPreLevel = zhenfaData.zflevel;
            if (lastLevelBase != null && curLevelBase != null)
            {
                List<string> strList = new List<string>();
                string[] lastStr = ZhenFaManager.ChangeAttrValue_1(lastLevelBase.m_strAttr);
                string[] curStr = ZhenFaManager.ChangeAttrValue_1(curLevelBase.m_strAttr);

                for (int i = 0; i < 4; i++)
                {
                    uint lastValue = 0;
                    uint nowValue = 0;

                    string[] last = lastStr[i].Split(':');
                    if (last.Length > 0) lastValue = uint.Parse(last[1].Replace("#C", ""));

                    // Color tags are stripped from the new value so that the label in now[0] can
                    // be recolored with the gain appended.
                    curStr[i] = GameCommon.ClearColor(curStr[i]);
                    string[] now = curStr[i].Split(':');
                    if (now.Length > 0) nowValue = uint.Parse(now[1].Replace("#C", ""));

                    strList.Add("#c2ae626" + now[0] + "+" + (nowValue - lastValue).ToString());
                }
                
                if (strList.Count > 0)
                {
                    IGameUI<UIMessageList>.Instance(true).ShowList(strList);
                }
            }
        }
    }
}
