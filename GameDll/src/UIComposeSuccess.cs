/*
 * Short success panel shown after an array stone is composed. OnCreate turns UI clicks off
 * globally and OnDestroy turns them back on, so other UI is blocked only while this panel exists.
 * ShowZhenFaCompose stores the stone id and plays the effect. OnUpdate counts m_fCloseTime down,
 * then plays a sound, opens the matching array in UIItemZhenFaMain, shows a tip and closes. The
 * space callback closes the panel early and skips those steps.
 */
using UnityEngine;

/// <summary>
/// 锻造合成界面
/// </summary>
class UIComposeSuccess : IGameUI<UIComposeSuccess>
{
    /// <summary>
    /// 面板
    /// </summary>
    UIPanel m_uiPanel = null;

    private UIObject3D m_effectCompose = null;

    /// <summary>
    /// 合成的阵法石ID
    /// </summary>
    uint m_nZhenFaStoneID = 0;

    /// <summary>
    /// 多久后关闭
    /// </summary>
    float m_fCloseTime = 1.5f;

    /// <summary>
    /// 放缩比例
    /// </summary>
    float m_fScale = 100;

    bool m_bHasScale = false;

    /// <summary>
    /// 创建
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uicompose_success.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        UIManager.m_bUIClickEnable = false;

        m_effectCompose = (UIObject3D)m_uiPanel.GetObject("effect_compose", UIObject.UIObjectType.Object3D);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {
        UIManager.m_bUIClickEnable = true;
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 更新
    /// </summary>
    internal override void OnUpdate()
    {
        // Counts frame time down from 1.5 seconds; once below zero, the result is shown and the
        // panel closes itself.
        m_fCloseTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_fCloseTime < 0)
        {
            AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);

            // The array is looked up by the stone id; when no array matches, only the sound and
            // the tip are given.
            ZhenFaConfig.ZhenFaBase config = ZhenFaConfig.GetZhenFaByCondition(m_nZhenFaStoneID);
            if (config != null)
            {
                IGameUI<UIItemZhenFaMain>.Instance().ShowZhenFa(config.m_uDefineID);
            }

            Item.Config itemconfig = Item.GetItem(m_nZhenFaStoneID);
            // When the item config exists, its name is colored by quality in front of the success
            // text; otherwise only the plain text is shown.
            if (itemconfig != null)
                TipsManage.ShowTips(GameCommon.GetQualityColor(itemconfig.m_strName, itemconfig.m_uQuality) + StringManager.GetString("COMPOSE_SUCCESED"));
            else
                TipsManage.ShowTips(StringManager.GetString("COMPOSE_SUCCESED"));

            IGameUI<UIComposeSuccess>.Close();
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    void OnClickClose()
    {
        IGameUI<UIComposeSuccess>.Close();
    }

    /// <summary>
    /// 显示阵法合成成功界面
    /// </summary>
    /// <param name="nZhenFaStoneID">阵法石</param>
    internal void ShowZhenFaCompose(uint nZhenFaStoneID)
    {
        // The id must be set here before the timer runs out, because OnUpdate reads it then.
        m_nZhenFaStoneID = nZhenFaStoneID;

        m_effectCompose.LoadUIEffect(200,0.0f);
    }
}
