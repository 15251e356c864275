using UnityEngine;

/// <summary>
/// Cutscene subtitle screen: CGManager's "subtitle"/"tips" commands add lines of text to it, "black"
/// turns its mask fully black (m_fMaskColor is the mask's alpha), "hide" closes it. While it is open
/// CGSkip ignores the skip button.
/// </summary>
internal class CGSubTitle : IGameUI<CGSubTitle>
{
    internal UIPanel m_uiPanel = null;
    private UIText m_Text = null;
    internal float m_fMaskColor = 0f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/cgsubtitle.xml");
        // Marks this panel as cutscene UI, like CGSkip.
        m_uiPanel.m_bCGUI = true;
        m_Text = (UIText)m_uiPanel.GetObject("text_subtitle", UIObject.UIObjectType.Text);
        m_Text.SetText("");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        m_uiPanel.m_MaskColor.a = m_fMaskColor;
    }

    /// <summary>
    /// Appends one subtitle line below the lines already shown.
    /// </summary>
    internal void AddText(string str)
    {
        if (string.IsNullOrEmpty(m_Text.m_strText))
            m_Text.SetText(str);
        else
            m_Text.SetText(m_Text.m_strText + "\n" + str);
    }
}
