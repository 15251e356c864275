/*
 * Loads ui/uiangerstar/uiangerStarphb.xml, wires its close button to Close(false), and keeps the
 * "phsite_test" image list. QueryRankingInfo is then called whether or not the panel loaded.
 */
using UnityEngine;

internal class UIAngelStarPaiHang : IGameUI<UIAngelStarPaiHang>
{
	private UIPanel m_uiPanel = null;

	private UIButton m_close = null;

    private UIAsynchImageList m_imageList = null;

	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/uiangerstar/uiangerStarphb.xml");
		if (this.m_uiPanel == null)
		{
			Debug.Log("ui/uiangerstar/uiangerStarphb.xml is error");
		}
		else
		{
			this.m_close = (UIButton)this.m_uiPanel.GetObject("close");
            this.m_close.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);

            // The image list is only stored here; nothing else in this class reads it.
            this.m_imageList = (UIAsynchImageList)this.m_uiPanel.GetObject("phsite_test");
		}

        // This call sits after the if/else, so it runs even when the panel is null.
        this.QueryRankingInfo();
	}

    private void QueryRankingInfo()
    {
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
        IGameUI<UIAngelStarPaiHang>.Close(false);
    }
}
