/// <summary>
/// Lets the player pick one of four sides for the animals world boss and sends the choice on
/// confirm. OnCreate finds four role models and four clickable background images by index and loads
/// a fixed model into each. If an object is missing, it logs and stops at that point, leaving the
/// later callbacks unwired. Clicking background n records n in m_select and moves a highlight
/// effect to selectTips_n. The confirm button passes the index to AnimalsWorldBossManage, and
/// closing also closes the parent world boss window.
/// </summary>
internal class UIAnimalsWorldBossSelectZhenYing : IGameUI<UIAnimalsWorldBossSelectZhenYing>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Highlight effect objects per slot; after a click only the slot of the current pick holds
    /// one.
    /// </summary>
    private UIObject3D[] m_selectType = new UIObject3D[4];
    private UIButton m_queRen = null;
    private UIButton m_closeUi = null;
    private UIObject3D[] m_role = new UIObject3D[4];
    private UIImage[] m_BackImage = new UIImage[4];
    /// <summary>
    /// -1 until the player picks a side, then 0 to 3.
    /// </summary>
    private int m_select = -1;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uianimalsworldbossselectzhengying.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uianimalsworldbossselectzhengying.xml is error");
            return;
        }
        m_queRen = (UIButton)m_uiPanel.GetObject("queren", UIObject.UIObjectType.Button);
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        if (m_queRen == null || m_closeUi == null)
        {
            UnityEngine.Debug.Log("ui/uianimalsworldbossselectzhengying.xml is error");
            return;
        }

        string str = "";
        for (var i = 0; i < 4; i++)
        {
            // A copy per iteration is needed because the lambda would otherwise capture the shared
            // loop variable, and every callback would see 4.
            var idx = i;
            str = "role_" + i;
            m_role[i] = (UIObject3D)m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D);
            str = "select_" + i;
            m_BackImage[i] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            if (m_role[i] == null || m_BackImage[i] == null)
            {
                UnityEngine.Debug.Log("ui/uianimalsworldbossselectzhengying.xml is error");
                return;
            }
            m_BackImage[i].m_pCallBack = ()=>backImageOnClick(idx);
        }
        
        m_role[0].Load(24011 , false, 0);
        m_role[1].Load(21001, false, 0);
        m_role[2].Load(23001 , false, 0);
        m_role[3].Load(22011 , false, 0);

        m_closeUi.m_pCallBack = OnClickClose;
        m_queRen.m_pCallBack = OnSure;
    }
    
    protected override void OnDestroy ()
    {
        m_uiPanel.Destroy();
    }
    
    override internal void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        // Close only acts while the parent world boss window exists; otherwise the click does
        // nothing.
        if(IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIAnimalsWorldBossSelectZhenYing>.Close();
            IGameUI<UIAnimalsWorldBoss>.Instance(false).OnClickClose();
        }
    }

    private void backImageOnClick(int idx)
    {
        if (m_select == idx)
        {
            return;
        }
        var old = m_select;
        m_select = idx;
        if (old != m_select)
        {
            for (var i = 0; i < 4; i++)
            {
                // Effects on every slot are destroyed first so only the new pick stays
                // highlighted.
                if (m_selectType[i] != null)
                {
                    m_selectType[i].Destroy();
                    m_selectType[i] = null;
                }
            }

            var str = "selectTips_" + m_select;
            m_selectType[m_select] = (UIObject3D)m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D);
            m_selectType[m_select].LoadUIEffect(93, 0);

        }
    }

    private void OnSure()
    {
        // Without a pick, a localized tip is shown and nothing is sent.
        if (m_select >= 0)
        {
            AnimalsWorldBossManage.SelectWorldBossZhenYing(m_select);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("WORLDBOSS_10"));
        }
    }
}
