/*
 * Shows one equipped item. The defineid is looked up first as an ItemEquip config, and only when
 * that returns null as an ItemFabao config; both branches fill the same fields in the same way.
 * Each branch shows the quality-coloured name, the two levels from OneEquip, and two attribute
 * lines: one from m_AttrQH at level and one from m_AttrJL at jllevel. If neither lookup finds the
 * id, the panel keeps its previous contents. OnCreate must run before ShowPlayerEquip because it
 * caches the objects written here.
 */
using System;
using System.Collections.Generic;

#region UIPlayerEquip
internal class UIPlayerEquip : IGameUI<UIPlayerEquip>{

    private UIPanel m_uiPanel = null;
    private UIIcon  m_iconEquip = null;
    private UIText m_txtName = null;
    private UIText m_txtQHLevel = null;
    private UIText m_txtQHAttr = null;
    private UIText m_txtJLLevel = null;
    private UIText m_txtJLAttr = null;
    #region IGameUI
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiplayer_equip.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_iconEquip = m_uiPanel.GetObject("icon_equip",UIObject.UIObjectType.Icon) as UIIcon;
        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;
        m_txtQHLevel = m_uiPanel.GetObject("txt_qhlevel", UIObject.UIObjectType.Text) as UIText;
        m_txtQHAttr = m_uiPanel.GetObject("txt_qh_attr", UIObject.UIObjectType.Text) as UIText;
        m_txtJLLevel = m_uiPanel.GetObject("txt_jllevel", UIObject.UIObjectType.Text) as UIText;
        m_txtJLAttr = m_uiPanel.GetObject("txt_jl_attr", UIObject.UIObjectType.Text) as UIText;
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }
    #endregion
    private void OnClickClose()
    {
        Close();
    }


    internal void ShowPlayerEquip(OneEquip equipInfo)
    {
        ItemEquip.Config config = ItemEquip.GetEquip(equipInfo.defineid);
        if (config != null)
        {
            m_iconEquip.LoadItem(config);
            m_txtName.SetText(GameCommon.GetQualityColor(config.m_strName,config.m_uQuality));
            m_txtQHLevel.SetText(StringManager.GetString("DAZAOLEVEL") + ":" + equipInfo.level);
            m_txtJLLevel.SetText(StringManager.GetString("JINGLIANLEVEL") + ":" + equipInfo.jllevel);
            string qhAttr = "";
            // Each attribute adds the #ce8e4bc prefix, the localised name looked up by its
            // upper-cased attribute name, a colon, " +" and the value from changeShuXin, then a
            // comma. The trailing comma is trimmed, so two attributes give prefix, name, colon,
            // plus and value twice with one comma between them. An empty list gives an empty line.
            List<Item.AttrTemp> attrList = Item.GetAttributeListDesc(null, config.m_AttrQH, equipInfo.level);
            for (int i = 0; i < attrList.Count; i++)
            {
                qhAttr += "#ce8e4bc" + StringManager.GetString(attrList[i].m_strAttrName.ToUpper()) + ":";
                qhAttr += (" +" + GameCommon.changeShuXin(attrList[i].m_fValue));
                qhAttr += ",";
            }
            qhAttr = qhAttr.TrimEnd(',');
            m_txtQHAttr.SetText(qhAttr);
            string jlAttr = "";
            // Same format as the line above, but built from m_AttrJL at jllevel, so the two lines
            // can reflect different levels.
            List<Item.AttrTemp> attr = Item.GetAttributeListDesc(null, config.m_AttrJL, equipInfo.jllevel);
            for (int i = 0; i < attr.Count; i++)
            {
                jlAttr += "#ce8e4bc" + StringManager.GetString(attr[i].m_strAttrName.ToUpper()) + ":";
                jlAttr += (" +" + GameCommon.changeShuXin(attr[i].m_fValue));
                jlAttr += ",";
            }
            jlAttr = jlAttr.TrimEnd(',');
            m_txtJLAttr.SetText(jlAttr);
        }
        else
        {
            // Reached only when ItemEquip.GetEquip returns null for the defineid.
            ItemFabao.Config fabao = ItemFabao.GetFabao(equipInfo.defineid);
            if (fabao != null)
            {
                m_iconEquip.LoadItem(fabao);
                m_txtName.SetText(GameCommon.GetQualityColor(fabao.m_strName, fabao.m_uQuality));
                m_txtQHLevel.SetText(StringManager.GetString("DAZAOLEVEL") + ":" + equipInfo.level);
                m_txtJLLevel.SetText(StringManager.GetString("JINGLIANLEVEL") + ":" + equipInfo.jllevel);
                string qhAttr = "";
                // Same attribute formatting as the equipment branch, using the fabao config's
                // m_AttrQH at level and m_AttrJL at jllevel.
                List<Item.AttrTemp> attrList = Item.GetAttributeListDesc(null, fabao.m_AttrQH, equipInfo.level);
                for (int i = 0; i < attrList.Count; i++)
                {
                    qhAttr += "#ce8e4bc" + StringManager.GetString(attrList[i].m_strAttrName.ToUpper()) + ":";
                    qhAttr += (" +" + GameCommon.changeShuXin(attrList[i].m_fValue));
                    qhAttr += ",";
                }
                qhAttr = qhAttr.TrimEnd(',');
                m_txtQHAttr.SetText(qhAttr);
                string jlAttr = "";
                List<Item.AttrTemp> attr = Item.GetAttributeListDesc(null, fabao.m_AttrJL, equipInfo.jllevel);
                for (int i = 0; i < attr.Count; i++)
                {
                    jlAttr += "#ce8e4bc" + StringManager.GetString(attr[i].m_strAttrName.ToUpper()) + ":";
                    jlAttr += (" +" + GameCommon.changeShuXin(attr[i].m_fValue));
                    jlAttr += ",";
                }
                jlAttr = jlAttr.TrimEnd(',');
                m_txtJLAttr.SetText(jlAttr);
            }
        }
    }
}
#endregion
