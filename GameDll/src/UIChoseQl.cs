/*
 * Shows a picker panel that lays out the passed QiLingInfo entries four per list row and hands the
 * clicked id to the UIQilingInit window before closing itself. ShowUI takes only the id from each
 * passed entry; it reads icon, name and color from QiLingSystemConfig and star and level values
 * from QlManager. OnCreate builds the panel and list, so ShowUI must run after it.
 */
using System.Collections.Generic;
using UnityEngine;
internal class UIChoseQl
	:IGameUI <UIChoseQl>
{
    private UIPanel m_uiPanel = null;
    private UIList m_list = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uichoseql.xml");
		m_uiPanel.SetCallBack("btnclose", OnClickClose);
		// Each line of this list holds four slots, whose controls are named with a 0-3 suffix.
		m_list = (UIList)m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List);
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
    }
    
    internal void ShowUI(List<QiLingInfo> qlList)
    {
        int rowNum = 4;
        int count = qlList.Count;
        // Rows are the ceiling of count / 4: for example 6 entries give 6 / 4 = 1, plus 1 for the
        // remainder, so 2 rows, with two slots of the second row hidden.
        int row = count / rowNum;
        if (count % rowNum != 0)
        {
            row = row + 1;
        }
        // index runs across all rows and advances only when a slot is filled, so it always points
        // at the next entry of qlList.
        int index = 0;

        for (int i = 0; i < row; ++i)
        {
            // Rows are appended to whatever the list already holds; nothing here removes earlier
            // lines.
            UIList.Element element = m_list.AddLine(0, false);
            
            UIIcon[] head = new UIIcon[rowNum];
            UIImage[] starColor = new UIImage[rowNum];
            UIText[] starNum = new UIText[rowNum];
            UIImage[] stars = new UIImage[rowNum];
            UIText[] level = new UIText[rowNum];
            UIText[] name = new UIText[rowNum];

            for (int j = 0; j < rowNum; ++j)
			{
				head[j] = (UIIcon)element.m_Collection.GetObject("head" + j, UIObject.UIObjectType.Icon);
				starColor[j] = (UIImage)element.m_Collection.GetObject("hbbg" + j, UIObject.UIObjectType.Image);
				starNum[j] = (UIText)element.m_Collection.GetObject("text_star" + j, UIObject.UIObjectType.Text);
				stars[j] = (UIImage)element.m_Collection.GetObject("star_" + j, UIObject.UIObjectType.Image);
				level[j] = (UIText)element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text);
				name[j] = (UIText)element.m_Collection.GetObject("txt_name" + j, UIObject.UIObjectType.Text);

                // Once every entry is placed, the remaining slots of the last row have all six of
                // their controls hidden.
                if (index > (count - 1))
                {
                    head[j].SetVisible(false);
                    starColor[j].SetVisible(false);
                    starNum[j].SetVisible(false);
                    stars[j].SetVisible(false);
                    level[j].SetVisible(false);
                    name[j].SetVisible(false);
                }
                else
                {
                    //赋值操作
                    uint qlId = qlList[index].qlid;
                    QiLingSystemConfig.QlBase qlConfig = QiLingSystemConfig.GetQlBase(qlId);
                    QiLingInfo qlInfo = QlManager.GetQiLingInfo(qlId);

                    head[j].Load("icon_" + qlConfig.m_icon);
					// qlId is declared inside the loop body, so each icon's delegate captures its
					// own id rather than the last one.
					head[j].m_pCallBack = delegate(){OnChoseQl(qlId);};
					name[j].SetText(qlConfig.m_name);
					starNum[j].SetText(qlInfo.cllevel.ToString());
                    level[j].SetText("lv."+qlInfo.level.ToString());
                    // Only colors 3, 4 and 5 load a frame; any other color leaves the slot's frame
                    // image as the template set it.
                    switch (qlConfig.m_color)
                    {
                        case 3:
                            starColor[j].Load("ui_ql_pzk1",false);
                            break;
                        case 4:
                            starColor[j].Load("ui_ql_pzk2", false);
                            break;
                        case 5:
                            starColor[j].Load("ui_ql_pzk3", false);
                            break;
                        default:
                            break;
                    }

                    ++index;
                }
			}
		}
        m_list.AdjustSize();
    }
    
    private void OnChoseQl(uint qlId)
	{
        // The id is forwarded only if UIQilingInit is already open, but this window closes in
        // either case.
        if (IGameUI<UIQilingInit>.Instance(false) != null) 
        {
            IGameUI<UIQilingInit>.Instance(false).ShowFenjiQlUI(qlId);
        }
        
        IGameUI<UIChoseQl>.Close(true);
	}
    
    private void OnClickClose()
    {
        IGameUI<UIChoseQl>.Close(true);
    }
}
