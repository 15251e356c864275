/*
 * Builds a two-button prompt from ui/uianimalstips.xml. OnCreate looks up the title text, both
 * buttons and their captions. ShowMessageBox must run afterwards: it fills those widgets and
 * points each button at the caller's callback.
 */
using UnityEngine;

class UIAnimalsBoxTips: IGameUI<UIAnimalsBoxTips>
{
    internal delegate void MESSAGEBOXCALLBACK(int buttonIndex);
    /// <summary>
    /// Two-button prompt. The sure button reports 0 and cancel reports 1, and either one closes the
    /// prompt after the callback. strButtonTitles needs at least two entries.
    /// </summary>
    internal void ShowMessageBox(string strTips, string[] strButtonTitles, MESSAGEBOXCALLBACK callBack, UIANIMALSBOXTIPS_TYPE type = UIANIMALSBOXTIPS_TYPE.UIANIMALSBOXTIPS_TYPE_QIANWANG)
    {
        int index = 0;
        // The callback runs before Close(false), so whatever it does happens while this prompt is
        // still open.
        m_sure.m_pCallBack = () => { callBack(index); IGameUI<UIAnimalsBoxTips>.Close(false); };


        int index1 = 1;
        m_cancel.m_pCallBack = () => { callBack(index1); IGameUI<UIAnimalsBoxTips>.Close(false); };

        m_title.SetText(strTips);
        // Entry 0 captions the sure button and entry 1 the cancel button, matching the indexes the
        // callbacks report.
        m_sureTitle.SetText(strButtonTitles[0]);
        m_cancelTitle.SetText(strButtonTitles[1]);
        // Only the default type may start tutorial step 49, and only if that guide exists.
        if (type == UIANIMALSBOXTIPS_TYPE.UIANIMALSBOXTIPS_TYPE_QIANWANG)
        {
            if (GuideManager.GuideExist(49))
            {
                GuideManager.StartGuideList(49, false);
            }
        }
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uianimalstips.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uianimalstips.xml is error");
            return;
        }

        m_title = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_cancel = (UIButton)m_uiPanel.GetObject("btn_0", UIObject.UIObjectType.Button);
        // The sure button is btn_1 and cancel is btn_0, so the widget name's digit is the reverse
        // of the index passed to the callback.
        m_sure = (UIButton)m_uiPanel.GetObject("btn_1", UIObject.UIObjectType.Button);
        m_cancelTitle = (UIText)m_uiPanel.GetObject("txt_0", UIObject.UIObjectType.Text);
        m_sureTitle = (UIText)m_uiPanel.GetObject("txt_1", UIObject.UIObjectType.Text);

        // A missing widget is only logged; the remaining fields stay null.
        if (m_title == null || m_cancel == null || m_sure == null || m_cancelTitle == null ||
            m_sureTitle == null)
        {
            Debug.Log("ui/uianimalstips.xml is error");
            return;
        }
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }

    UIPanel m_uiPanel = null;
    UIText m_title = null;
    UIButton m_cancel = null;
    UIText m_cancelTitle = null;
    UIButton m_sure = null;
    UIText m_sureTitle = null;
}
