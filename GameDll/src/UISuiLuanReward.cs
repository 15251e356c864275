/*
 * Lists the rewards of one SuiLuan pass box. ShowRewardBox reads the box for a pass, turns each
 * dash-separated reward into a list row with icon, name and count, and shows the target pass next
 * to the current pass. Clicking a reward icon opens the item info layer for that item.
 */
using UnityEngine;

class UISuiLuanReward : IGameUI<UISuiLuanReward>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluanreward.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_listReward = (UIList)m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List);
        m_listReward.m_bRollEnable = false;
        m_txtTargetPass = (UIText)m_uiPanel.GetObject("txt_target_pass", UIObject.UIObjectType.Text);
        m_txtCurPass = (UIText)m_uiPanel.GetObject("txt_cur_pass", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    void OnClickClose()
    {
        Close(false);
    }

    internal void ShowRewardBox(uint uPass)
    {
        SuiLuan.SuiLuanBox box = SuiLuan.GetSuiLuanBox(uPass);
        // The list is cleared first, so repeated calls show only the newest box.
        m_listReward.Clear();
        if (box != null)
        {
            for (int i = 0; i < box.m_strReward.Length; ++i)
            {
                // Each reward string is type-id-count, and all three fields must parse as uint. A
                // reward whose item cannot be resolved adds no row.
                string[] rewards = box.m_strReward[i].Split('-');
                uint uType = System.Convert.ToUInt32(rewards[0]);
                uint uId = System.Convert.ToUInt32(rewards[1]);
                uint uCount = System.Convert.ToUInt32(rewards[2]);

                Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)uType, uId);
                if (item != null)
                {
                    UIList.Element element = m_listReward.AddLine(0,false,true);
                    UIIcon icon_item= (UIIcon)element.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                    UIText txt_name = (UIText)element.m_Collection.GetObject("txt_name", UIObject.UIObjectType.Text);
                    UIText txt_num = (UIText)element.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text);

                    icon_item.LoadItem(item);
                    // item is declared inside the loop, so each icon's callback captures its own
                    // reward item.
                    icon_item.m_pCallBack = delegate() { OnClickItem(item); };
                    txt_num.SetText("x" + uCount);
                    txt_name.SetText(GameCommon.GetQualityColor(item.m_strName, item.m_uQuality));
                }
            }
            m_txtTargetPass.SetText(string.Format(StringManager.GetString("SUILUAN_BOX_TARGET"), uPass));
            m_txtCurPass.SetText(string.Format(StringManager.GetString("SUILUAN_CUR_PASS_PRO"), SuiLuanManager.m_nCurPass));
        }
        else
        {
            // With no box for the pass, both pass texts are hidden and the list stays empty.
            m_txtTargetPass.SetVisible(false);
            m_txtCurPass.SetVisible(false);
        }
        m_listReward.AdjustSize();
    }

    void OnClickItem(Item.Config item)
    {
        UIItemInfo.Instance().showItemInfoLayer(item, 0, 0);
    }


    private UIPanel m_uiPanel = null;
    private UIList m_listReward = null;
    private UIText m_txtTargetPass = null;
    private UIText m_txtCurPass = null;
}
