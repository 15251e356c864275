/*
 * Shows a new-scene panel that closes itself once more than two seconds of frame time have passed,
 * or on the space callback, and in both cases opens UISuiLuan's ShowSuiLuan first.
 */
using UnityEngine;

class UISuiLuanNewScene : IGameUI<UISuiLuanNewScene>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_new_scene.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_imgNewScene = (UIImage)m_uiPanel.GetObject("img_new_scene", UIObject.UIObjectType.Image);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnClickClose()
    { 
        IGameUI<UISuiLuan>.Instance(true).ShowSuiLuan();
        IGameUI<UISuiLuanNewScene>.Close(false);
    }

    internal override void OnUpdate()
    {
        // Adds up frame time from creation.
        m_fTime += GameRoot.m_fTimeSinceLastFrame;

        if (m_fTime > 2)
        {
            OnClickClose();
        }
    }





    private UIPanel m_uiPanel = null;
    private UIImage m_imgNewScene = null;
    private float m_fTime = 0;
}
