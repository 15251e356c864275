/*
 * Shows a popup listing four stat values, each prefixed with "+", which either of two buttons
 * closes. OnCreate builds the panel and finds the four text fields and two buttons. showShuXing
 * then writes the values into those texts, so it needs a panel whose texts were found.
 */
using UnityEngine;

class UICrystalShuXingTips : IGameUI<UICrystalShuXingTips>
{
    private UIPanel m_uiPanel = null;
    private UIText m_wuFang = null;
    private UIText m_faFang = null;
    private UIText m_shengMing = null;
    private UIText m_gongJie = null;
    private UIButton m_close1 = null;
    private UIButton m_close2 = null;


    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uicrystalshuxingtips.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uicrystalshuxingtips.xml is error");
            return;
        }

        m_wuFang = (UIText)m_uiPanel.GetObject("wufang");
        m_faFang = (UIText)m_uiPanel.GetObject("fafang");
        m_shengMing = (UIText)m_uiPanel.GetObject("shengming");
        m_gongJie = (UIText)m_uiPanel.GetObject("gongjie");
        m_close1 = (UIButton)m_uiPanel.GetObject("btnclose");
        m_close2 = (UIButton)m_uiPanel.GetObject("btn_auto_levelup");

        // If any of the four texts is missing, the method returns before the close callbacks are
        // set, so both buttons are left without one.
        if (m_wuFang == null || m_faFang == null || m_shengMing == null || m_gongJie == null )
        {
            UnityEngine.Debug.Log("ui/uicrystalshuxingtips.xml is error");
            return;
        }
        m_close1.m_pCallBack = OnClickClose;
        m_close2.m_pCallBack = OnClickClose;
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
        Close();
    }

    internal void showShuXing(uint wuFang, uint faFang, uint shengMing, uint gongJie)
    {
        // Each value is written as "+" followed by its decimal form. For example, 120 shows as
        // "+120" and 0 shows as "+0".
        m_wuFang.SetText("+" + wuFang.ToString());
        m_faFang.SetText("+" + faFang.ToString());
        m_shengMing.SetText("+" + shengMing.ToString());
        m_gongJie.SetText("+" + gongJie.ToString());


    }
}
