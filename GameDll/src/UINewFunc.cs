/*
 * Shows a feature-unlock detail panel. OnCreate loads the layout and caches its image and text
 * controls. ShowUIInfo fills them from a NewFuncConfig.NewFuncData. The OK button or the space key
 * closes it and then refreshes the guide list.
 */
using UnityEngine;

/// <summary>
/// 功能开放通用界面
/// </summary>
class UINewFunc : IGameUI<UINewFunc>
{
    private UIPanel m_uiPanel = null; 
    UIImage m_funcImg = null; 
    UIText m_funcName = null; 
    UIImage m_flag = null; 
    UIText m_desc = null; 
    UIText m_lockTxt = null;

	protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui_newfuncdetail.xml");
        m_uiPanel.SetCallBack("okbutton", OnClickClose, UIObject.UIObjectType.TypeMax);
        m_uiPanel.m_SpaceCallBack = OnClickClose;

        m_funcImg = (UIImage)m_uiPanel.GetObject("funcimage", UIObject.UIObjectType.Image);
        m_funcName = (UIText)m_uiPanel.GetObject("name_text", UIObject.UIObjectType.Text);
        m_flag = (UIImage)m_uiPanel.GetObject("tuijian_flag", UIObject.UIObjectType.Image);
        m_desc = (UIText)m_uiPanel.GetObject("desc", UIObject.UIObjectType.Text);
        m_lockTxt = (UIText)m_uiPanel.GetObject("unlock_text", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        
    }

    internal void ShowUIInfo(NewFuncConfig.NewFuncData data)
    {
        m_funcImg.Load(data.m_pic);
        m_funcName.SetText(data.m_title);
        // m_backFlag 0 hides the flag; values 1 to 3 each load a flag image, and other nonzero
        // values show the flag without loading one.
        m_flag.SetVisible(data.m_backFlag != 0);
        if (data.m_backFlag != 0)
        {
            switch (data.m_backFlag)
            {
                case 1:
                    m_flag.Load("open_bianjie1");
                    break;
                case 2:
                    m_flag.Load("open_tisheng1");
                    break;
                case 3:
                    m_flag.Load("open_hexin1");
                    break;
            }
        }
        m_desc.SetText(data.m_desc);
        // The unlock level sits between two localized strings, wrapped in the markup tokens
        // #cfd0002 and #C; level 20 yields #cfd000220#C in the middle.
        m_lockTxt.SetText(StringManager.GetString("FUNCOPENTIP3")+ "#cfd0002"+data.m_openLv.ToString()+"#C"+StringManager.GetString("FUNCOPENTIP"));
    }

    void OnClickClose()
    {
        // This view closes before RoleDuplicate.UpdateGuideList is asked to refresh the guide
        // list.
        IGameUI<UINewFunc>.Close(false);
        RoleDuplicate.UpdateGuideList();
    }
}
