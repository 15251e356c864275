/*
 * Lets the player pick auto-buff and auto-box options before a sweep and shows the diamond cost
 * they imply. OnCreate copies the current flags from SuiLuanManager into local fields and the
 * toggles change only these copies; OnClickOk writes them back and starts the sweep, while cancel
 * discards them.
 */
using UnityEngine;

class UISuiLuanSaoDangSet : IGameUI<UISuiLuanSaoDangSet>
{
    private UIPanel m_uiPanel = null;
    private UIImage m_imgSelAutoBuff = null;
    private UIImage m_imgSelAutoBox = null;
    private UIText m_txtCost = null;
    private UIText m_txtTargetPass = null;
    private uint m_uCost = 0;

    private bool m_bAutoBuff = false;
    private bool m_bAutoBox = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_saodang_set.xml");
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOk);
        m_uiPanel.SetCallBack("img_buff_sel", OnClickAutoBuff);
        m_uiPanel.SetCallBack("img_box_sel", OnClickAutoBox);

        m_imgSelAutoBuff = (UIImage)m_uiPanel.GetObject("img_buff_sel", UIObject.UIObjectType.Image);
        m_imgSelAutoBox = (UIImage)m_uiPanel.GetObject("img_box_sel", UIObject.UIObjectType.Image);
        m_txtCost = (UIText)m_uiPanel.GetObject("txt_cost", UIObject.UIObjectType.Text);
        m_txtTargetPass = (UIText)m_uiPanel.GetObject("txt_target", UIObject.UIObjectType.Text);

        m_bAutoBuff = SuiLuanManager.m_bAutoBuff;
        m_bAutoBox = SuiLuanManager.m_bAutoBox;

        // set_gou marks an option as on and set_kuang as off; the toggle handlers use the same
        // pair.
        m_imgSelAutoBuff.Load( m_bAutoBuff ? "set_gou" : "set_kuang", false );
        m_imgSelAutoBox.Load( m_bAutoBox ? "set_gou" : "set_kuang", false );

        m_txtTargetPass.SetText(string.Format(StringManager.GetString("SUILUAN_SAODANG_TO"), SuiLuanManager.m_nHighPass));

        ShowCost();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Close();
    }

    void OnClickOk()
    {
        // Compares against m_uCost from the last ShowCost; when diamonds are short the charge box
        // opens and the window stays open with settings unchanged.
        if (m_uCost > RoleInfo.m_uDiamond)
            GoToPay();

        else
        {
            SuiLuanManager.m_bAutoBuff = m_bAutoBuff;
            SuiLuanManager.m_bAutoBox = m_bAutoBox;

            IGameUI<UISuiLuanSaoDang>.Instance(true).StartSaoDang();
            Close();
        }
    }

    void GoToPay()
    {
        PayManager.ShowChargeBox();
    }

    /// <summary>
    /// Only the box option adds cost, so this toggle does not call ShowCost.
    /// </summary>
    void OnClickAutoBuff()
    {
        m_bAutoBuff = !m_bAutoBuff;
        m_imgSelAutoBuff.Load(m_bAutoBuff ? "set_gou" : "set_kuang", false);
    }

    void OnClickAutoBox()
    {
        m_bAutoBox = !m_bAutoBox;
        m_imgSelAutoBox.Load(m_bAutoBox ? "set_gou" : "set_kuang", false);

        ShowCost();
    }

    void ShowCost()
    {
        m_uCost = 0;

        // Cost sums, for each box whose m_nDefineID lies in [m_nCurPass, m_nHighPass), the first
        // m_nAutoBoxTimes entries of its dash-separated cost. Example: cost "10-20-40" with
        // m_nAutoBoxTimes 2 adds 30. Each used entry must parse as a uint.
        if (m_bAutoBox)
        {
            foreach (uint nID in SuiLuan.m_SuiLuanBox.Keys)
            {
                SuiLuan.SuiLuanBox cfg = (SuiLuan.SuiLuanBox)SuiLuan.m_SuiLuanBox[nID];

                if (cfg.m_nDefineID >= SuiLuanManager.m_nCurPass && cfg.m_nDefineID < SuiLuanManager.m_nHighPass)
                {
                    string[] costs = cfg.m_strCost.Split('-');

                    for (int i = 0; i < costs.Length; ++i)
                    {
                        if ( i < SuiLuanManager.m_nAutoBoxTimes )
                            m_uCost += uint.Parse(costs[i]);
                    }
 
                }
            }
        }

        // The colour prefix depends on whether the player's diamonds cover the cost.
        string col = m_uCost <= RoleInfo.m_uDiamond ? "#c00f02a" : "#cff0000";
        m_txtCost.SetText(col + m_uCost);
    }
}
