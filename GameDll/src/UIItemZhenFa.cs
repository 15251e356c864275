/*
 * Detail panel for a formation item. ShowZhenFa looks up the formation's item and base config,
 * then fills one list line with level, rank and four attribute texts. It uses the player's level
 * if the formation is enabled and level 1 otherwise. For an enabled formation, a second line shows
 * the special bonus that GetConditionSpecial picks. The get-way button opens the item's source
 * panel and closes UIItemZhenFaMain.
 */
using System;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// 道具阵法UI
/// </summary>
class UIItemZhenFa : IGameUI<UIItemZhenFa>
{
    /// <summary>
    /// UI面板
    /// </summary>
    UIPanel m_uiPanel = null;

    /// <summary>
    /// UI列表
    /// </summary>
    UIList m_List = null;

    /// <summary>
    /// 阵法道具Icon
    /// </summary>
    UIIcon m_iconItem = null;

    /// <summary>
    /// 阵法名称
    /// </summary>
    UIText m_txtName = null;

    /// <summary>
    /// 阵法ID
    /// </summary>
    uint m_uZhenFa = 0;

    /// <summary>
    /// 阵法道具ID
    /// </summary>
    uint m_uZhenFaItem = 0;

    /// <summary>
    /// UI创建
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_item.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btn_getway", OnGetWay);

        m_List = (UIList)m_uiPanel.GetObject("list_info");
        m_iconItem = (UIIcon)m_uiPanel.GetObject("icon_item");
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name");
    }

    /// <summary>
    /// 获取道具途径
    /// </summary>
    void OnGetWay()
    {
        Item.Config item;
        item = Item.GetItem(m_uZhenFaItem);

        if (item != null)
        {
            IGameUI<ItemGetWay>.Instance().ShowGetway(item);
        }

        // Runs even when the item lookup fails.
        IGameUI<UIItemZhenFaMain>.Close(false);
    }

    /// <summary>
    /// UI销毁 释放资源
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// UI更新 用于处理异步消息
    /// </summary>
    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// 显示阵法道具属性
    /// </summary>
    internal void ShowZhenFa(uint uZhenFa)
    {
        // OnGetWay reads the stored item id later, so ShowZhenFa has to run before the button is
        // used.
        m_uZhenFa = uZhenFa;

        // 阵法道具ID
        m_uZhenFaItem = ZhenFaConfig.GetZhenFaItem(m_uZhenFa);

        // 阵法道具基础配置
        ZhenFaConfig.ZhenFaBase zhenFaBase = ZhenFaConfig.GetZhenFa(m_uZhenFa);

        // Without a base config the panel keeps whatever it showed before.
        if (zhenFaBase != null)
        {
            // 阵法道具
            Item.Config item = Item.GetItem(m_uZhenFaItem);

            if (item != null)
            {
                // 阵法道具Icon
                m_iconItem.Load("icon_" + item.m_strIcon);
            }

            // 阵法名称
            m_txtName.SetText(GameCommon.GetQualityColor(zhenFaBase.m_strName, zhenFaBase.m_uColor));

            // 清空阵法属性
            m_List.Clear();
            // 添加阵法属性
            UIList.Element element = m_List.AddLine(0, false, true);
            UIText txt_lv = (UIText)element.m_Collection.GetObject("txt_lv");
            UIText txt_jinjie = (UIText)element.m_Collection.GetObject("txt_jinjie");
            // The list line template is expected to contain txt_attr0 through txt_attr3.
            UIText[] txt_attr = new UIText[4];
            for (int i = 0; i < 4; ++i)
            {
                txt_attr[i] = (UIText)element.m_Collection.GetObject("txt_attr" + i);
            }

            // 判断阵法是否已激活
            ZhenFaInfo zhenfaInfo = ZhenFaManager.GetEnableZhenFa(m_uZhenFa);
            // For an enabled formation, rank is level divided by ten and capped at 6: level 37
            // shows 3, and level 75 shows 6.
            if (zhenfaInfo != null)
            {
                // 阵法等级
                txt_lv.SetText("#cfffee9" + StringManager.GetString("LEVEL") + ":#C " + zhenfaInfo.zflevel);

                // 阵法阶级
                txt_jinjie.SetText("#cfffee9" + StringManager.GetString("JINJIE") + ":#C " + Math.Min(6, zhenfaInfo.zflevel / 10));

                // 阵法增加的属性
                ZhenFaConfig.ZhenFaLevelUp m_zfLevelUp = ZhenFaConfig.GetZhenFaLevelUp(zhenFaBase.m_uDefineID * 1000 + zhenfaInfo.zflevel);
                // Level-up rows are keyed as defineID * 1000 + level, so formation 12 at level 37
                // uses 12037.
                if (m_zfLevelUp != null)
                {
                    string[] attrStr = ZhenFaManager.ChangeAttrValue_1(m_zfLevelUp.m_strAttr);

                    // Writes the first four converted attribute strings, adding a space after each
                    // colon.
                    for (int i = 0; i < 4; ++i)
                    {
                        attrStr[i] = attrStr[i].Replace(":", ": ");
                        txt_attr[i].SetText(attrStr[i]);
                    }
                }

                // 阵法特殊属性
                uint[] curCondition = ZhenFaManager.GetLowestCondition();
                // The bonus depends on the lowest condition values returned by GetLowestCondition,
                // not on this formation's level alone.
                ZhenFaConfig.ZhenFaSpecial special = GetConditionSpecial(m_uZhenFa, curCondition);
                if (special != null)
                {
                    element = m_List.AddLine(1, false, true);
                    UIText txt_desc = (UIText)element.m_Collection.GetObject("txt_desc");

                    string color = "#cf1b627";
                    // The last three digits of the special's id are shown as its number, so 12003
                    // shows 3.
                    uint number = special.m_uDefineID % 1000;
                    string str = "#ce9e6bb" + string.Format(StringManager.GetString("ZHENFA_ATTR_NAME"), "#C: " + number) + "\n";
                    for (int i = 0; i < special.m_strAttr.Length; ++i)
                    {
                        string strAttr = StringManager.GetString("ZHENFA_ALL_ENABLE") + "," +
                            ZhenFaManager.ChangeAttrValue_2(special.m_strAttr[i]);
                        str += color + strAttr + "#C\n";
                    }
                    txt_desc.SetText(str);
                }
            }
            else
            {
                txt_lv.SetText("#cfffee9" + StringManager.GetString("LEVEL") + ":#C" + 1);    // 阵法等级
                txt_jinjie.SetText("#cfffee9" + StringManager.GetString("JINJIE") + ":#C" + 0);

                // 阵法增加的属性
                ZhenFaConfig.ZhenFaLevelUp m_zfLevelUp = ZhenFaConfig.GetZhenFaLevelUp(zhenFaBase.m_uDefineID * 1000 + 1);
                // Formations that are not enabled preview the level-1 row (defineID * 1000 + 1)
                // with level 1 and rank 0, without the colon spacing.
                if (m_zfLevelUp != null)
                {
                    string[] attrStr = ZhenFaManager.ChangeAttrValue_1(m_zfLevelUp.m_strAttr);

                    for (int i = 0; i < 4; ++i)
                    {
                        txt_attr[i].SetText(attrStr[i]);
                    }
                }
            }

            // Resizes after all lines are added, so an optional second line is included.
            m_List.AdjustSize();
        }
    }

    private ZhenFaConfig.ZhenFaSpecial GetConditionSpecial(uint uID,uint[] curCondition)
    {
        ZhenFaConfig.ZhenFaSpecial special = null;
        List<ZhenFaConfig.ZhenFaSpecial> list = new List<ZhenFaConfig.ZhenFaSpecial>();

        // The list is sorted in place by ascending id and filtered by CheckSpecialCondition, and
        // the last survivor is taken, so the matching special with the highest id wins.
        List<ZhenFaConfig.ZhenFaSpecial> listAll = ZhenFaConfig.GetZhenFaAllSpecial(uID);

        // 排序
        listAll.Sort(delegate(ZhenFaConfig.ZhenFaSpecial a, ZhenFaConfig.ZhenFaSpecial b)
        {
            return a.m_uDefineID.CompareTo(b.m_uDefineID);
        });

        for (int i = 0; i < listAll.Count; ++i)
        {
            // 判断是否符合条件
            if (ZhenFaManager.CheckSpecialCondition(listAll[i].m_strCondition,curCondition))
            {
                list.Add(listAll[i]);
            }
        }

        // Returns null when no special meets the condition, and the caller then adds no second
        // line.
        if(list.Count > 0)
        {
            special = list[list.Count - 1];
        }

        return special;
    }
}
