/// <summary>
/// Lists an item's attribute tiers, one line per 25 levels of nMax, closing when the panel's space
/// callback fires. ShowAttr clears the list and, for line i, looks up the ShenZhu entry at level
/// (i+1)*25-1. With nMax 100, that gives four lines at levels 24, 49, 74 and 99. Lines whose level
/// is below nShenZhuLevel take the first colour code, the rest the second. A missing entry leaves
/// its line empty.
/// </summary>
internal class UIEquipAdvanceAttr : IGameUI<UIEquipAdvanceAttr>
{
    private UIPanel m_uiPanel = null;             //panel

    private UIList m_listAttr = null;

    //OUI主入口，OnCreate函数

    protected override void OnCreate()
    {
        //2.读取布局	
        m_uiPanel = UIManager.CreatePanel("ui/uiequip_advance_attr.xml");

        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_listAttr = (UIList)m_uiPanel.GetObject("list_attr", UIObject.UIObjectType.List);
    }

    //释放内存
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        IGameUI<UIEquipAdvanceAttr>.Close(false);
    }

    internal void ShowAttr(uint nItemID, uint nShenZhuLevel, uint nMax)
    {
        m_listAttr.Clear();

        uint nLines = nMax / 25;

        for (int i = 0; i < nLines; ++i)
        {
            UIList.Element kLine = m_listAttr.AddLine(0);
            UIText txtAttr = (UIText)kLine.m_Collection.GetObject("txt_attr", UIObject.UIObjectType.Text);

            // 获取等级以上属性
            string strAttr = "";
            ShenZhu.ShenZhuItem item = ShenZhu.GetShenZhu(nItemID, (uint)((i + 1) * 25 - 1));
            if (item != null)
            {
                string strLevelFlag = (nShenZhuLevel > item.m_nLevel) ? "#c2ae626" : "#cb4b2b3";
                strAttr = strLevelFlag + string.Format(StringManager.GetString("SHENZHU_SKILL_DESC"), item.m_strTitle, item.m_strDesc, i + 1);
            }

            txtAttr.SetText(strAttr);
        }

        m_listAttr.AdjustSize();
    }
}
