/*
 * Lets the player pick one of three time types and hands the choice back to UIStarOneKeyKaiCai.
 * Each type is shown as a clickable background with a title and an award text. showTimeType
 * preselects a slot and records a star index, clicking a background moves the highlight effect,
 * and the confirm button sends the slot and that star index, then closes the panel. m_select
 * carries the chosen slot through all three steps.
 */
using System.Text;
using UnityEngine;

internal class UIStarXunLuoTimeType : IGameUI<UIStarXunLuoTimeType>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_title = null;
    /// <summary>
    /// Each array holds one entry per slot, indexed 0 to 2. m_selectType holds the highlight effect
    /// object loaded for the selected slot.
    /// </summary>
    private UIImage[] m_vipBackImage = new UIImage[3];
    private UIText[] m_vipTitle = new UIText[3];
    private UIText[] m_vipAwardsDes = new UIText[3];
    private UIObject3D[] m_selectType = new UIObject3D[3];
    private UIButton m_queRen = null;
    private uint m_vipLevel = 0;
    private int m_select = 0;
    private int m_selectStarIdx = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistarxunluotimetype.xml");
        // Without the panel nothing else can be found, so setup stops after logging.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarxunluotimetype.xml is error");
            return;
        }

        // 关闭按钮
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);

        // 标题
        m_title = (UIText)m_uiPanel.GetObject("txt_hela_title", UIObject.UIObjectType.Text);

        // 确认按钮
        m_queRen = (UIButton)m_uiPanel.GetObject("queren", UIObject.UIObjectType.Button);

        // A missing close button or title also stops setup, and no callbacks are bound.
        if (m_closeUi == null 
            || m_title == null)
        {
            Debug.Log("ui/uistarxunluotimetype.xml is error");
            return;
        }

        string tmp = "";
        for (int i = 0; i < 3; ++i)
        {
            tmp = "vipback_" + i.ToString();
            m_vipBackImage[i] = (UIImage)m_uiPanel.GetObject(tmp, UIObject.UIObjectType.Image);

            tmp = "vipTitleText_" + i.ToString();
            m_vipTitle[i] = (UIText)m_uiPanel.GetObject(tmp, UIObject.UIObjectType.Text);

            tmp = "vipAwardsText_" + i.ToString();
            m_vipAwardsDes[i] = (UIText)m_uiPanel.GetObject(tmp, UIObject.UIObjectType.Text);

            tmp = "vipTipsText_" + i.ToString();
            // If any slot's controls are missing, setup stops here, so later slots and the close
            // and confirm callbacks are never bound.
            if (m_vipBackImage[i] == null
                || m_vipTitle[i] == null
                || m_vipAwardsDes[i] == null
                )
            {
                Debug.Log("ui/uistarxunluotimetype.xml is error");
                return;
            }

            tmp = "STAR_XUNLUOTIPS_" + i.ToString();
            m_vipTitle[i].SetText(StringManager.GetString(tmp));

            tmp = "STARONEKEYKAICAI_0";
            // Every slot shows the same award text.
            m_vipAwardsDes[i].SetText(StringManager.GetString(tmp));

            // A fresh local is made on each pass so that each click handler passes its own slot
            // number.
            int idx = i;
            m_vipBackImage[i].m_pCallBack = delegate(){
                backImageOnClick(idx);
            };
        }

        // 绑定
        m_closeUi.m_pCallBack = OnClickClose;


        m_title.SetText(StringManager.GetString("STAR_VIPXUNLUOTITLE"));

        // 确认
        m_queRen.m_pCallBack = OnSure;
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }
    void OnClickClose()
    {
        IGameUI<UIStarXunLuoTimeType>.Close(false);
    }
    /** @brief      选择
     */
    void backImageOnClick(int idx)
    {
        // Clicking the slot that is already selected does nothing, so its effect is not reloaded.
        if(m_select == idx)
        {
            return;
        }

        m_select = idx;

        // All effects are destroyed before the new one is loaded, so only one slot is highlighted.
        for (int i = 0; i < 3; ++i)
        {
            if (m_selectType[i] != null)
            {
                m_selectType[i].Destroy();
                m_selectType[i] = null;
            }
        }

        {
            string strEffectObj = "kc_weixuanzhong_" + m_select.ToString();
            m_selectType[m_select] = (UIObject3D)m_uiPanel.GetObject(strEffectObj, UIObject.UIObjectType.Object3D);
            m_selectType[m_select].LoadUIEffect(93, 0);
        }
    }
    internal void showTimeType(UIEStarXunLuoTimeType type, int idx = 0)
    {
        // The enum's integer value is used directly as the slot index, so it must be 0, 1 or 2 to
        // fit the three-entry arrays. Unlike backImageOnClick, this does not clear effects on
        // other slots.
        int index = (int)type;
        m_select = index;
        // Stored only so that OnSure can pass it back unchanged.
        m_selectStarIdx = idx;

        {
            string strEffectObj = "kc_weixuanzhong_" + m_select.ToString();
            m_selectType[m_select] = (UIObject3D)m_uiPanel.GetObject(strEffectObj, UIObject.UIObjectType.Object3D);
            m_selectType[m_select].LoadUIEffect(93, 0);
        }
    }
    private void OnSure()
    {
        // Slots 0, 1 and 2 map to _1, _2 and _3 (values 0, 1 and 2). Any other m_select sends
        // nothing, but the panel still closes.
        switch (m_select)
        {
            case 0:
                IGameUI<UIStarOneKeyKaiCai>.Instance(false).setTimeType(UIEStarXunLuoTimeType.UIEStarXunLuoTimeType_1 , m_selectStarIdx);
                break;
            case 1:
                IGameUI<UIStarOneKeyKaiCai>.Instance(false).setTimeType(UIEStarXunLuoTimeType.UIEStarXunLuoTimeType_2 , m_selectStarIdx);
                break;
            case 2:
                IGameUI<UIStarOneKeyKaiCai>.Instance(false).setTimeType(UIEStarXunLuoTimeType.UIEStarXunLuoTimeType_3 , m_selectStarIdx);
                break;
        }

        IGameUI<UIStarXunLuoTimeType>.Close(false);
    }
}
