/*
 * Builds a fixed battle-rules panel: one header row, then six rows whose title and description
 * come from string keys numbered 0 to 5. Its close button reopens the strategy main panel before
 * closing this one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

class UIBattleRule : IGameUI<UIBattleRule>
{
    UIPanel m_uiPanel = null;
    UIList m_list = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uibattlerule.xml");
        m_list = (UIList)m_uiPanel.GetObject("guize", UIObject.UIObjectType.List);
        UIObjectCollection uc = null;
        m_list.AddLine(0);
        // Row i reads the keys GUIZE_TITLE{i} and GUIZE_DESC{i}, so i = 2 yields GUIZE_TITLE2 and
        // GUIZE_DESC2.
        for (int i = 0; i < 6; i++)
        {
            uc = m_list.AddLine(1).m_Collection;
            UIText txt = (UIText)uc.GetObject("txt_title1", UIObject.UIObjectType.Text);
            UIText txt2 = (UIText)uc.GetObject("txt_desc1", UIObject.UIObjectType.Text);
            txt.SetText(StringManager.GetString("GUIZE_TITLE" + (i)));
            txt2.SetText(StringManager.GetString("GUIZE_DESC" + (i)));
        }
        m_list.AdjustSize();
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    void OnClickClose()
    {
        IGameUI<UIStrategyMain>.Instance(true);
        IGameUI<UIBattleRule>.Close();
    }
}
