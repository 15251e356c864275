/*
 * Shows a two-sided versus banner comparing the player's team with a target team, then closes
 * itself after a short countdown. OnCreate builds the panel and caches every label and image, so
 * ShowVS must be called only after creation. ShowVS fills the left side from the first team and
 * the right side from the second. OnUpdate counts m_fCloseTime down by frame time and closes with
 * Close(false) once it drops below zero, while the space callback closes early with Close(true).
 */
using UnityEngine;

class BattleVS : IGameUI<BattleVS>
{
    private UIPanel m_uiPanel = null;

    private UIImage m_imageLeftBG = null;
    private UIImage m_imageLeftHead = null;
    private UIText m_txtLeftZDL = null;
    private UIText m_txtLeftName = null;
    private UIText m_txtLeftLevel = null;


    private UIImage m_imageRightBG = null;
    private UIImage m_imageRightHead = null;
    private UIText m_txtRightZDL = null;
    private UIText m_txtRightName = null;
    private UIText m_txtRightLevel = null;

    private UIImage m_imageState = null;
    private UIRect m_rectState = new UIRect();

    /// <summary>
    /// Seconds the banner stays up. OnUpdate subtracts Time.deltaTime each frame, so at 60 fps it
    /// closes after about 90 frames.
    /// </summary>
    private float m_fCloseTime = 1.5f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_vs.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = this.OnClickClose;

        m_imageLeftBG = (UIImage)m_uiPanel.GetObject("image_left_0", UIObject.UIObjectType.Image);
        m_imageLeftHead = (UIImage)m_uiPanel.GetObject("image_left_1", UIObject.UIObjectType.Image);
        m_txtLeftName = (UIText)m_uiPanel.GetObject("txt_left_name", UIObject.UIObjectType.Text);
        m_txtLeftZDL = (UIText)m_uiPanel.GetObject("txt_left_3", UIObject.UIObjectType.Text);
        m_txtLeftLevel = (UIText)m_uiPanel.GetObject("txt_left_lv", UIObject.UIObjectType.Text);

        m_imageRightBG = (UIImage)m_uiPanel.GetObject("image_right_0", UIObject.UIObjectType.Image);
        m_imageRightHead = (UIImage)m_uiPanel.GetObject("image_right_1", UIObject.UIObjectType.Image);
        m_txtRightName = (UIText)m_uiPanel.GetObject("txt_right_name", UIObject.UIObjectType.Text);
        m_txtRightZDL = (UIText)m_uiPanel.GetObject("txt_right_3", UIObject.UIObjectType.Text);
        m_txtRightLevel = (UIText)m_uiPanel.GetObject("txt_right_lv", UIObject.UIObjectType.Text);
        m_imageState = (UIImage)m_uiPanel.GetObject("image_state", UIObject.UIObjectType.Image);
        m_rectState.SetRect(m_imageState.m_Rect);
        AudioManager.Play("audio/yinxiao_xuemai.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        m_fCloseTime -= Time.deltaTime;
        if (m_fCloseTime < 0.0)
        {
            IGameUI<BattleVS>.Close(false);
        }
    }

    void OnClickClose()
    {
        IGameUI<BattleVS>.Close(true);
    }


    internal void ShowVS(AtkTeamInfo slefInfo, AtkTeamInfo targetInfo)
    {
        // Icons below 20101 pick the blue and nan art set, and all others pick the purple and nv
        // set; for example, 20100 gives blue and 20101 gives purple. The flag is recomputed for
        // the right side before its art is loaded.
        bool isBaseRight = true;
        if (slefInfo.icon < 20101)
        {
            isBaseRight = true;
        }
        else
        {
            isBaseRight = false;
        }

        m_txtLeftName.SetText(GameCommon.GetQualityColor(slefInfo.name, slefInfo.color));
        // The suffixes are mirrored between the two sides: the left uses 0 for blue and 1 for
        // purple, and the right uses 1 for blue and 0 for purple.
        m_imageLeftBG.Load(isBaseRight ? "vs_blue_bg0" : "vs_purple_bg1");
        m_imageLeftHead.Load(isBaseRight ? "vs_nan0" : "vs_nv1");
        m_txtLeftZDL.SetText(GameCommon.changeWan(slefInfo.zdl, 100));
        m_txtLeftLevel.SetText(slefInfo.level.ToString());


        if (targetInfo.icon < 20101)
        {
            isBaseRight = true;
        }
        else
        {
            isBaseRight = false;
        }

        m_txtRightName.SetText(GameCommon.GetQualityColor(targetInfo.name, targetInfo.color));
        m_imageRightBG.Load(isBaseRight ? "vs_blue_bg1" : "vs_purple_bg0");
        m_imageRightHead.Load(isBaseRight ? "vs_nan1" : "vs_nv0");
        m_txtRightZDL.SetText(GameCommon.changeWan(targetInfo.zdl, 100));
        m_txtRightLevel.SetText(targetInfo.level.ToString());
        // The comparison is strict, so equal zdl values load vs_houshou.
        m_imageState.Load(slefInfo.zdl > targetInfo.zdl ? "vs_xianshou" : "vs_houshou");
    }
}
