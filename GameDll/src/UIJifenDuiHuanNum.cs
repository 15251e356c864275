/*
 * Exchange-quantity dialog for the activity's points shop. OnCreate shows the current points from
 * ActivityManage and wires close, OK and four step buttons. setInfo fills the item icon, name,
 * description, count and config cost for one reward. The step buttons change m_selectNum, which
 * starts at 1 and is capped by the player's diamonds at ten per unit. OK sends the chosen quantity
 * to the server and closes the dialog.
 */
using System.Text;
using UnityEngine;
class UIJifenDuiHuanNum : IGameUI<UIJifenDuiHuanNum>
{
    private UIPanel m_uiPanel = null;

    private UIIcon m_iconItem = null;
    private UIText m_txtName = null;
    private UIText m_txtDesc = null;
    private UIText m_txtitemCount = null;
    private UIText m_txtNum = null;
    private UIText m_txtHasNum = null;
    private UIText m_txtLeftTimes = null;
    private UIText m_txtCostMoney1 = null;
    private UIText m_txtCostMoney2 = null;
    private UIImage m_imageMoney1 = null;
    private UIImage m_imageMoney2 = null;
    /// <summary>
    /// Set by setInfo, but not sent by OnClickOK.
    /// </summary>
    private int m_index = 0;
    private uint m_lastNum = 0;
    /// <summary>
    /// Chosen quantity, shown in txt_num and multiplied by 10 for the displayed cost.
    /// </summary>
    private uint m_selectNum = 1;
    private uint m_cost_Item = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiJifenDuiHuanNum.xml");
        UIButton cancel = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (null != cancel)
        {
            cancel.m_pCallBack = OnClickClose;
        }
        m_uiPanel.SetCallBack("btn_cancel", OnClickClose);
        m_uiPanel.SetCallBack("btn_ok", OnClickOK);

        UIText txt_jf = (UIText)m_uiPanel.GetObject("DangQianJF",UIObject.UIObjectType.Text);
        txt_jf.SetText(string.Format(StringManager.GetString("FULILAIXI_6"), ActivityManage.m_ActivityFuLiLXData.count));

        m_iconItem = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtDesc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        m_txtitemCount = (UIText)m_uiPanel.GetObject("txt_itemCount", UIObject.UIObjectType.Text);
        m_txtNum = (UIText)m_uiPanel.GetObject("txt_num", UIObject.UIObjectType.Text);
        m_txtHasNum = (UIText)m_uiPanel.GetObject("txt_has_num", UIObject.UIObjectType.Text);
        m_txtLeftTimes = (UIText)m_uiPanel.GetObject("txt_left_times", UIObject.UIObjectType.Text);
        m_txtCostMoney1 = (UIText)m_uiPanel.GetObject("txt_cost_money1", UIObject.UIObjectType.Text);
        m_txtCostMoney2 = (UIText)m_uiPanel.GetObject("txt_cost_money2", UIObject.UIObjectType.Text);

        m_txtCostMoney1.SetDefaultColor(0xffffe400);
        m_txtCostMoney2.SetDefaultColor(0xffffe400);

        m_imageMoney1 = (UIImage)m_uiPanel.GetObject("image_money1", UIObject.UIObjectType.Image);
        m_imageMoney2 = (UIImage)m_uiPanel.GetObject("image_money2", UIObject.UIObjectType.Image);
        // Only the first cost line is used; the second image and text stay hidden.
        m_imageMoney2.SetVisible(false);
        m_txtCostMoney2.SetVisible(false);

        UIButton btnCutTen = (UIButton)m_uiPanel.GetObject("btn_cut_ten", UIObject.UIObjectType.Button);
        UIButton btnAddTen = (UIButton)m_uiPanel.GetObject("btn_add_ten", UIObject.UIObjectType.Button);
        UIButton btnCutOne = (UIButton)m_uiPanel.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        UIButton btnAddOne = (UIButton)m_uiPanel.GetObject("btn_add_one", UIObject.UIObjectType.Button);

        // Each step button passes a fixed offset to OnClickChange: -10, +10, -1 or +1.
        btnCutTen.m_pCallBack = delegate()
        {
            OnClickChange(-10);
        };
        btnAddTen.m_pCallBack = delegate()
        {
            OnClickChange(10);
        };
        btnCutOne.m_pCallBack = delegate()
        {
            OnClickChange(-1);
        };
        btnAddOne.m_pCallBack = delegate()
        {
            OnClickChange(1);
        };

    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    private void OnClickClose()
    {
        IGameUI<UIJifenDuiHuanNum>.Close();
    }

    internal delegate void SelectNumDelegate(uint id, uint selNum);

    private void OnClickChange(int offset)
    {
        // Both flags are computed on the signed sum, so a step below zero makes both false and
        // falls to the last branch.
        bool NumX10MoreThanHad = ((int)m_selectNum + offset) > 0 ? (((int)m_selectNum + offset) * 10 >= RoleInfo.m_uDiamond ? true : false) : false;
        bool NumX10LessThanHad = ((int)m_selectNum + offset) > 0 ? (((int)m_selectNum + offset) * 10 < RoleInfo.m_uDiamond ? true : false) : false;
        // Too many: clamp to diamonds/10. For example, 55 diamonds with 3 selected and +10 gives
        // 130 ≥ 55, so 5. Fewer than 10 diamonds yields 0.
        if (NumX10MoreThanHad)
        {
            m_selectNum = RoleInfo.m_uDiamond / 10;
        }
        else if (NumX10LessThanHad)
        {
            m_selectNum = m_selectNum + (uint)offset;
        }
        else if (!(m_selectNum + offset > 0))
        {
            m_selectNum = 1;
        }

        m_txtNum.SetText(m_selectNum.ToString());
        // Cost uses the same ten-per-unit rate as the clamp above, not m_cost_Item from setInfo.
        uint cost = m_selectNum * 10;
        m_txtCostMoney1.SetText(cost.ToString());
    }


    private void OnClickOK()
    {
        // Only the quantity goes to the server; the slot index and the reward are not part of the
        // message.
        Network.Send(new CS_FuLiLaiXiChange() { unbindNum = m_selectNum });

        IGameUI<UIJifenDuiHuanNum>.Close();
    }
    internal void setInfo(int index, OneReward reward)
    {
        m_index = index;

        // If the reward type and defineid resolve to no item config, the dialog keeps its layout
        // defaults.
        Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)reward.RewardType, reward.defineid);
        if (itemConfig != null)
        {
            m_iconItem.Load(itemConfig.m_strIcon, itemConfig.m_uQuality, itemConfig.m_Type);
            m_txtName.SetText(GameCommon.GetQualityColor(itemConfig.m_strName, itemConfig.m_uQuality));
            m_txtDesc.SetText(itemConfig.m_strDesc);
            m_txtitemCount.SetText("x" + reward.count.ToString());
            // m_lastNum is wrapped in the text's colour markup and inserted into the localized
            // remaining-purchases format.
            m_txtLeftTimes.SetText(string.Format(
                StringManager.GetString("SHOP_LEFT_DAY_BUY"),
                "#cffe400" + m_lastNum + "#C"
                ));
            m_txtNum.SetText("1");
            // index must be valid for ActivityFuLiLX's config list, because it is read straight
            // from that window's instance.
            m_cost_Item = IGameUI<ActivityFuLiLX>.Instance().m_listFuLiLXConfig[index].m_cost;
            m_txtCostMoney1.SetText(m_cost_Item.ToString());


        }
    }
}
