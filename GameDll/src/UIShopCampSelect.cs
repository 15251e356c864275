/*
 * Lets the player pick one of three camps and sends the choice to the server. OnCreate resets
 * every row to the unselected background with its check mark hidden, and maps the buttons type_0
 * to type_2 onto camp values 1 to 3. OnClickSelect stores the camp and highlights only its row.
 * OnClickOk sends the stored camp and closes, but refuses while nothing has been picked.
 */
using UnityEngine;
using System.Text;

internal class UIShopCampSelect : IGameUI<UIShopCampSelect>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uishop_camp_select.xml");
        for (int i = 0; i < 3; i++)
        {
            m_imgTypeBg[i] = (UIImage)m_uiPanel.GetObject("image_select" + i, UIObject.UIObjectType.Image);
            m_imgTypeBg[i].Load("zy_bg0");
            m_uiPanel.SetObjectVisible("zy_gou" + i, false);
        }

        m_uiPanel.SetCallBack("btn_ok", OnClickOk);
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        // Button index and camp value are offset by one, so camp 0 stays free to mean "no
        // selection".
        m_uiPanel.SetCallBack("type_0", () => OnClickSelect(1));
        m_uiPanel.SetCallBack("type_1", () => OnClickSelect(2));
        m_uiPanel.SetCallBack("type_2", () => OnClickSelect(3));
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    private void OnClickClose()
    {
        Close();
        // Closing here also closes the UIShopCamp panel, passing true.
        UIShopCamp.Close(true);
    }

    private void OnClickSelect(byte sCamp)
    {
        m_sSelCamp = sCamp;
        for (int i = 0; i < 3; i++)
        {
            // Row i stands for camp i+1, so picking camp 2 highlights and ticks row 1 only.
            m_imgTypeBg[i].Load(((i+1) == m_sSelCamp ? "zy_bg1" : "zy_bg0"));
            m_uiPanel.SetObjectVisible("zy_gou" + i, (i + 1) == m_sSelCamp);
        }
    }

    private void OnClickOk()
    {
        // Zero is the initial value and no button produces it, so it means no camp has been
        // chosen.
        if (m_sSelCamp == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("CAMP_NOT_SELECT"));
            return;
        }
        
        CS_ZhaoJiangZhenYingChooseCamp Cmd = new CS_ZhaoJiangZhenYingChooseCamp();
        Cmd.camp = m_sSelCamp;
        Network.Send(Cmd);
        Close();
    }

    private UIPanel m_uiPanel = null;
    private UIImage[] m_imgTypeBg = new UIImage[3];

    private byte m_sSelCamp = 0;
}
