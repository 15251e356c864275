/*
 * Shows a popup with the amount and multiplier of a reward. OnCreate builds the panel, routes its
 * space callback to close, finds the text, image and icon widgets, and loads the unbind reward
 * item with id 0 into the icon. Callers then call ShowGet to fill in the amount and the multiplier
 * image.
 */
using UnityEngine;
internal class ActivityFortuneCatGet : IGameUI<ActivityFortuneCatGet>
{
    private UIPanel m_uiPanel = null;

    private UIText m_txtGet = null;
    private UIImage m_imgMultiple = null;
    private UIIcon m_iconDiamond = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityFortuneCatGet.xml");
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_txtGet = (UIText)m_uiPanel.GetObject("txt_get", UIObject.UIObjectType.Text);
        m_imgMultiple = (UIImage)m_uiPanel.GetObject("img_multiple", UIObject.UIObjectType.Image);
        m_iconDiamond = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);

        Item.Config item = RewardManager.GetRewardItem(RewardManager.ERewardType.unbind, 0);
        m_iconDiamond.LoadItem(item);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    private void OnClickClose()
    {
        IGameUI<ActivityFortuneCatGet>.Close();
    }

    internal void ShowGet(uint nGetDiamond, uint nMultiple)
    {
        // Only a multiplier of exactly 2 picks the first image key; any other value, such as 3, 1
        // or 0, shows the second one.
        string get_multiple = nMultiple == 2 ? "hd_zcm_shuangbei" : "hd_zcm_sanbei";
        m_txtGet.SetText("x" + GameCommon.changeWan(nGetDiamond));
        m_imgMultiple.Load(get_multiple, false);
    }
}
