/*
 * Shows a sequence of login pictures, one at a time. OnCreate reads a CSV that maps define ids to
 * picture names, builds the panel and shows the picture for the first id in
 * ActivityManage.m_LoginShowData.list. The close button, a click on the picture and the space key
 * each advance through OnNextPage. After the last id the shared data is cleared, the static
 * callback runs and the window closes.
 */
using System.Collections.Generic;

internal class ActivityLoginShow : IGameUI<ActivityLoginShow>
{

 
    protected override void OnCreate()
    {

        CSVReader reader = new CSVReader("config/LoginShow.csv");
        while (reader.NextLine())
        {
            LoginShowConfig item = new LoginShowConfig();

            // Each CSV row gives a define id and then a picture name, read in that column order.
            item.m_uDefineid = reader.NextUInt();
            item.m_uShowPic = reader.NextString();

            m_LoginShowConfig_List.Add(item);
        }

        m_uiPanel = UIManager.CreatePanel("ui/uiLoginShow.xml");
        m_button_Close = (UIButton)m_uiPanel.GetObject("button_Close", UIObject.UIObjectType.Button);
        m_image_LoginShow = (UIImage)m_uiPanel.GetObject("image_LoginShow", UIObject.UIObjectType.Image);

        m_button_Close.m_pCallBack = delegate ()
        {
            OnNextPage();
        };

        m_image_LoginShow.m_pCallBack = delegate ()
        {
            OnNextPage();
        };

        m_uiPanel.m_SpaceCallBack = delegate ()
        {
            OnNextPage();
        };


        dealDataList();
    }

    internal void dealDataList()
    {
        for(int i=0; i < m_LoginShowConfig_List.Count; i++)
        {
            // Assumes the login data holds at least one id. Every matching row loads its picture,
            // so with duplicate define ids the last row's picture wins.
            if (ActivityManage.m_LoginShowData.list[0] == m_LoginShowConfig_List[i].m_uDefineid)
            {
                m_image_LoginShow.Load(m_LoginShowConfig_List[i].m_uShowPic);
            }
        }
    }

    void OnNextPage()
    {
        // m_index counts the ids already passed. With three ids, the third advance makes it 3,
        // which equals the count and ends the sequence.
        m_index += 1;
        if(m_index == ActivityManage.m_LoginShowData.list.Count)
        {
            // Cleared before the callback runs, so the callback sees no pending login pictures.
            ActivityManage.m_LoginShowData = null;
            if (m_pCallBack != null)
                m_pCallBack.Invoke();

            Close(false);

        }
        else
        {
            // Loads the first matching row only. If no row matches, the previous picture stays on
            // screen.
            for (int i = 0; i < m_LoginShowConfig_List.Count; i++)
            {
                if (ActivityManage.m_LoginShowData.list[m_index] == m_LoginShowConfig_List[i].m_uDefineid)
                {
                    m_image_LoginShow.Load(m_LoginShowConfig_List[i].m_uShowPic);
                    return;
                }
            }
        }
    }

    internal override void OnUpdate()
    {
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void SetPanelData(UIManager.UICallBackDelegate callBack = null)
    {
        m_pCallBack = callBack;
    }
    /// <summary>
    /// Static, so the callback stored by SetPanelData is shared by every instance.
    /// </summary>
    internal static UIManager.UICallBackDelegate m_pCallBack = null;

    UIPanel m_uiPanel = null;
    UIButton m_button_Close = null;
    UIImage m_image_LoginShow = null;

    List<LoginShowConfig> m_LoginShowConfig_List = new List<LoginShowConfig>();
    internal class LoginShowConfig
    {
        internal uint m_uDefineid;
        internal string m_uShowPic;
    }

    int m_index = 0;
}
