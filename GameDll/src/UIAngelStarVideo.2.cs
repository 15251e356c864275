/// <summary>
/// Loads ui/uiangerstar/uiangerStarvideo.xml, looks up its close button and its "phsite_test" image
/// list, and calls setDate before wiring the close callback. If CreatePanel returns null, only a
/// log line is written and none of these steps run.
/// </summary>
internal class UIAngelStarVideo : IGameUI<UIAngelStarVideo>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    private UIAsynchImageList m_imageList = null;

    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uiangerstar/uiangerStarvideo.xml");
        if (this.m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uiangerstar/uiangerStarvideo.xml is error");
        }
        else
        {
            this.m_close = (UIButton)this.m_uiPanel.GetObject("close");
            this.m_imageList = (UIAsynchImageList)this.m_uiPanel.GetObject("phsite_test");
            // setDate runs after m_imageList is assigned and before the close callback is
            // attached, so it can read the image list.
            this.setDate();

            this.m_close.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
        }
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        IGameUI<UIAngelStarVideo>.Close(false);
    }
    private void setDate()
    {
    }
}
