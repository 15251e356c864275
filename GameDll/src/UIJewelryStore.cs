/*
 * Builds the jewelry store hub panel, which has four feature buttons, a 3D model and a money bar.
 * Each feature button opens its sub-page and closes this panel, but only when the OpenLimit tip
 * check for that feature returns true. Both the model and the "check" button open the hall page
 * for the model ID held by JewelryStoreManage. JudgeShowOpen picks a locked or unlocked picture
 * and caption for each feature. JudgeShowRed shows a red dot only for features that are open and
 * that the manager flags. OnCreate must fetch every widget field before ShowUiPanel runs, because
 * both checks dereference those fields.
 */
using System.Collections.Generic;

class UIJewelryStore:IGameUI<UIJewelryStore>
{
	private UIPanel m_uiPanel = null;
	private UIButton m_close = null;

	private UIButton m_btnxiulian  = null;
	private UIImage m_reddot_xiulian  = null;
	private UIImage m_imageXiuLian  = null;
	private UIText m_txtXiuLian  = null;

	private UIButton m_btnsongli  = null;
	private UIImage m_reddot_songli  = null;
	private UIImage m_imageSongLi  = null;
	private UIText m_txtSongLi  = null;

	private UIButton m_btnshuangxiu  = null;
	private UIImage m_reddot_shuangxiu  = null;
	private UIImage m_imageShuangXiu  = null;
	private UIText m_txtShuangXiu  = null;

	private UIButton m_btanmo  = null;
	private UIImage m_reddot_nanmo  = null;
	private UIImage m_imageAnMo  = null;
	private UIText m_txtAnMo  = null;

	private UIObject3D m_shiNv  = null;
	private UIButton m_check = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijewelrystore.xml");

        // SetCallBack returns the bound object, so one call both binds the click and keeps the
        // widget.
        m_close = (UIButton)m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.Button);
        //修炼
		m_btnxiulian = (UIButton)m_uiPanel.SetCallBack("btnxiulian", OnXiuLianClick, UIObject.UIObjectType.Button);
		m_reddot_xiulian = (UIImage)m_uiPanel.GetObject("reddot_xiulian", UIObject.UIObjectType.Image );
		m_imageXiuLian = (UIImage)m_uiPanel.GetObject("imgxiulian", UIObject.UIObjectType.Image );
		m_txtXiuLian = (UIText)m_uiPanel.GetObject("txt_xiulian", UIObject.UIObjectType.Text );
		//送礼
		m_btnsongli = (UIButton)m_uiPanel.SetCallBack("btnsongli", OnSongLiClick, UIObject.UIObjectType.Button );
		m_reddot_songli = (UIImage)m_uiPanel.GetObject("reddot_songli", UIObject.UIObjectType.Image );
		m_imageSongLi = (UIImage)m_uiPanel.GetObject("imgsongli", UIObject.UIObjectType.Image );
		m_txtSongLi = (UIText)m_uiPanel.GetObject("txt_songli", UIObject.UIObjectType.Text );
		//双修
		m_btnshuangxiu = (UIButton)m_uiPanel.SetCallBack("btnshuangxiu", OnShuangXiuClick, UIObject.UIObjectType.Button );
		m_reddot_shuangxiu = (UIImage)m_uiPanel.GetObject("reddot_shuangxiu", UIObject.UIObjectType.Image );
		m_imageShuangXiu = (UIImage)m_uiPanel.GetObject("imgshuangxiu", UIObject.UIObjectType.Image );
		m_txtShuangXiu = (UIText)m_uiPanel.GetObject("txt_shuangxiu", UIObject.UIObjectType.Text );
		//暗墨
		m_btanmo = (UIButton)m_uiPanel.SetCallBack("btanmo", OnAnMoClick, UIObject.UIObjectType.Button );
		m_reddot_nanmo = (UIImage)m_uiPanel.GetObject("reddot_nanmo", UIObject.UIObjectType.Image );
		m_imageAnMo = (UIImage)m_uiPanel.GetObject("imganmo", UIObject.UIObjectType.Image );
		m_txtAnMo = (UIText)m_uiPanel.GetObject("txt_anmo", UIObject.UIObjectType.Text );
		//摸摸
		m_shiNv = (UIObject3D)m_uiPanel.SetCallBack("shinv", OnShiNvClick, UIObject.UIObjectType.Object3D );
		m_check = (UIButton)m_uiPanel.SetCallBack("check", OnShiNvClick, UIObject.UIObjectType.Button );
		
		// The same m_showShiNvID is passed to the hall page in OnShiNvClick, so the model shown
		// matches the one opened.
		JewelryStoreManage.ShowShiNvModelAnimation( m_shiNv, JewelryStoreManage.m_showShiNvID );
		
		List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
		list.Add ( UIMoneyInfoList.MoneyType.E_ZDL );
		list.Add ( UIMoneyInfoList.MoneyType.E_LEVEL );
		list.Add ( UIMoneyInfoList.MoneyType.E_MONEY );
		list.Add ( UIMoneyInfoList.MoneyType.E_DIAMOND );
		// The money bar shows, in this order, the ZDL, level, money and diamond entries.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo( list, 250.0f, -5.0f, true );
		// The money bar is parented to this panel.
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel( m_uiPanel );
        
		// Must stay last in OnCreate, since JudgeShowOpen and JudgeShowRed use the fields assigned
		// above.
		ShowUiPanel();
    }
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	void OnClickClose()
	{
		IGameUI<UIJewelryStore>.Close( false );
	}

	internal override void OnUpdate()
	{
	}
	
	void OnXiuLianClick()
	{
		// The sub-page opens and this panel closes only when the check returns true. On false this
		// panel stays open.
		if ( OpenLimit.TipsLevelOrVipInsufficient( (uint)OPEN_ELEMENT.O_FUDI ) )
		{
			IGameUI<UIJewelryXiuLian>.Instance(true);
			IGameUI<UIJewelryStore>.Close( false );
		}
	}

	void OnShuangXiuClick()
	{
		if ( OpenLimit.TipsLevelOrVipInsufficient( (uint)OPEN_ELEMENT.O_JUBAO_SHUANGXIU ) )
		{
			IGameUI<UIJewelryShuangXiu>.Instance(true);
			IGameUI<UIJewelryStore>.Close( false );
		}
	}
	
	void OnSongLiClick()
	{
		if ( OpenLimit.TipsLevelOrVipInsufficient( (uint)OPEN_ELEMENT.O_FUDI_SONGLI ) )
		{
			IGameUI<UIJewelrySongLi>.Instance(true);
			IGameUI<UIJewelryStore>.Close( false );
		}
	}

	void OnAnMoClick()
	{
		if ( OpenLimit.TipsLevelOrVipInsufficient( (uint)OPEN_ELEMENT.O_JUBAO_AN_MO ) )
		{
			IGameUI<UIJewelryAnMo>.Instance(true);
			IGameUI<UIJewelryStore>.Close( false );
		}
	}

	void OnShiNvClick()
	{
		IGameUI<UIJewelryDaTing>.Instance(true).OnButtonShiNvClick( JewelryStoreManage.m_showShiNvID );
		IGameUI<UIJewelryStore>.Close( false );
	
	}
	
	void ShowUiPanel()
	{
		JudgeShowOpen();
		JudgeShowRed();
	}

	/// <summary>
	/// Unlocked features load the picture with suffix "0" and hide the caption. Locked ones load
	/// suffix "1" and show the caption. For example, with O_FUDI_SONGLI locked the gift button
	/// shows "jiuba_songli1" with its text visible. The method is internal, so it can be called
	/// again to refresh the panel after unlock state changes.
	/// </summary>
	internal void JudgeShowOpen()
	{
		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_FUDI_SONGLI ) )
		{
			m_imageSongLi.Load("jiuba_songli0"); 
			m_txtSongLi.SetVisible(false);
		}
		else
		{
			m_imageSongLi.Load("jiuba_songli1"); 
			m_txtSongLi.SetVisible(true);
		}

		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_JUBAO_SHUANGXIU ) )
		{
			m_imageShuangXiu.Load("jiuba_shuangxiu0"); 
			m_txtShuangXiu.SetVisible(false);
		}
		else
		{
			m_imageShuangXiu.Load("jiuba_shuangxiu1"); 
			m_txtShuangXiu.SetVisible(true);
		}

		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_JUBAO_AN_MO ) )
		{
			m_imageAnMo.Load("jiuba_tiaodou0"); 
			m_txtAnMo.SetVisible(false);
		}
		else
		{
			m_imageAnMo.Load("jiuba_tiaodou1"); 
			m_txtAnMo.SetVisible(true);
		}

		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_FUDI ) )
		{
			m_imageXiuLian.Load("jiuba_xiulian0"); 
			m_txtXiuLian.SetVisible(false);
		}
		else
		{
			m_imageXiuLian.Load("jiuba_xiulian1"); 
			m_txtXiuLian.SetVisible(true);
		}
	}
	
	/// <summary>
	/// Each dot needs the feature to be open and the manager check to pass. Because of the
	/// &amp;&amp; short-circuit, the manager check is not called for a locked feature, and that
	/// feature's dot is hidden.
	/// </summary>
	internal void JudgeShowRed()
	{
		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_FUDI ) && JewelryStoreManage.OnJudgeXiuLianRed() )
		{
			m_reddot_xiulian.SetVisible ( true );
		}
		else
		{
			m_reddot_xiulian.SetVisible ( false );
		}
		
		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_FUDI_SONGLI ) && JewelryStoreManage.OnJudgeSongLiRed() )
		{
			m_reddot_songli.SetVisible ( true );
		}
		else
		{
			m_reddot_songli.SetVisible ( false );
		}

		// The "nanmo" red dot belongs to the AnMo button bound above, and it is gated by
		// O_JUBAO_AN_MO.
		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_JUBAO_AN_MO ) && JewelryStoreManage.OnJudgeAnMoRed() )
		{
			m_reddot_nanmo.SetVisible ( true );
		}
		else
		{
			m_reddot_nanmo.SetVisible ( false );
		}

		if ( OpenLimit.GetOpen( (uint)OPEN_ELEMENT.O_JUBAO_SHUANGXIU ) && JewelryStoreManage.OnJudgeShuangXiuRed() )
		{
			m_reddot_shuangxiu.SetVisible ( true );
		}
		else
		{
			m_reddot_shuangxiu.SetVisible ( false );
		}
	}
}
