/*
 * Opens a panel with a list that has one line per entry in the selected fashion's m_szjj string.
 * ShowUI looks up the fashion at FashionManager.m_FashionIndex, splits m_szjj on '-', and turns
 * each piece into an id. Each id's data fills a bracketed title and an info line.
 */
using System;

internal class UIFashionPreview : IGameUI<UIFashionPreview>
{
	protected override void OnCreate()
	{
		this.m_uiPanel = UIManager.CreatePanel("ui/ui_fashionpreview.xml");
		this.m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.TypeMax, null);
		this.m_list = (UIList)this.m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
	}

	protected override void OnDestroy()
	{
		this.m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

	internal void ShowUI()
	{
		DressData dressData = FashionManager.m_FashionList[FashionManager.m_FashionIndex];
		NewFashionConfig.FashionBase baseData = NewFashionConfig.GetBaseData(dressData.defineid);
		string[] array = baseData.m_szjj.Split(new char[]
		{
			'-'
		});
		UIObjectCollection uiobjectCollection = null;
		for (int i = 0; i < array.Length; i++)
		{
			uiobjectCollection = this.m_list.AddLine(0, false, true, -1).m_Collection;
			// Convert.ToUInt32 throws on a piece that is not a number, so every '-'-separated part
			// must be numeric.
			uint nDefinID = Convert.ToUInt32(array[i]);
			NewFashionConfig.FashionJinJie jjdata = NewFashionConfig.GetJJData(nDefinID);
			UIText uitext = (UIText)uiobjectCollection.GetObject("biaoti", UIObject.UIObjectType.Text);
			UIText uitext2 = (UIText)uiobjectCollection.GetObject("etext", UIObject.UIObjectType.Text);
			uitext.SetText("[" + jjdata.m_nameStr + "]");
			// Only the last two decimal digits of the id appear in the text; for example, 10203 %
			// 100 gives 3.
			uint num = jjdata.m_nDefinID % 100u;
			uitext2.SetText(string.Concat(new object[]
			{
				jjdata.m_info,
				StringManager.GetString("SZ_SZJJZ"),
				num,
				StringManager.GetString("SZ_JJS")
			}));
		}
		this.m_list.AdjustSize();
	}

	private void OnClickClose()
	{
		IGameUI<UIFashionPreview>.Close(true);
	}

	private UIPanel m_uiPanel = null;

	private UIList m_list;
}
