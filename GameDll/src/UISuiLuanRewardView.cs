/*
 * Reward popup. ShowRewardList reads SuiLuan.m_SuiLuanBox, sorts its keys, and adds one list line
 * per box with up to five reward slots. Each slot shows an icon, a count and a quality-colored
 * name, and clicking an icon opens the item info layer.
 */
using System;
using UnityEngine;

class UISuiLuanRewardView : IGameUI<UISuiLuanRewardView>
{
	UIPanel m_uiPanel = null;
	UIList m_listRewards = null;

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uisuiluanrewardview.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_listRewards = (UIList)m_uiPanel.GetObject("list_reward");
	}
    protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
     void OnClickClose()
    {
        UISuiLuanRewardView.Close();
    }
    internal void ShowRewardList()
    {
		// The keys are copied and sorted so that lines appear in ascending key order whatever
		// order the table enumerates them in.
		System.Collections.ArrayList nSortedKeys = new System.Collections.ArrayList(SuiLuan.m_SuiLuanBox.Keys);
		nSortedKeys.Sort();
		foreach (uint key in nSortedKeys)
		{   
            SuiLuan.SuiLuanBox box = (SuiLuan.SuiLuanBox)SuiLuan.m_SuiLuanBox[key];
            if (box != null)
            {
                UIList.Element element = m_listRewards.AddLine(0, false, true);
                UIText title = (UIText)element.m_Collection.GetObject("txt_title");
                title.SetText(StringManager.GetString("SUILUAN_REWARD_AT") + ":" + box.m_nDefineID);
                // Each line has exactly five slots: rewards past the fifth are not shown, and
                // unused slots are hidden and cleared.
                for (int i = 0; i < 5; i++)
                {
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("iconitem" + i);
                    UIText txt_num = (UIText)element.m_Collection.GetObject("txtnum" + i);
                    UIText txt_name = (UIText)element.m_Collection.GetObject("txtname" + i);
                    if (i < box.m_strReward.Length)
                    {
                        // Each reward is "type-id-count"; for example, "1-2003-5" gives type 1, id
                        // 2003 and count 5, which is shown as x5.
                        string[] temp = box.m_strReward[i].Split('-');
                        UInt32 type = System.Convert.ToUInt32(temp[0]);
                        UInt32 id = System.Convert.ToUInt32(temp[1]);
                        UInt32 num = System.Convert.ToUInt32(temp[2]);
                        Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                        // If the item lookup returns null, the slot is left as it is rather than
                        // hidden.
                        if (item != null)
                        {
                            icon.LoadItem(item, true);
                            // The delegate captures this iteration's item local, so each icon
                            // opens its own item.
                            icon.m_pCallBack = delegate()
                            {
                                OnClickItem(item);
                            };
                            txt_num.SetText("x" + num);
                            txt_name.SetText(GameCommon.GetQualityColor(item.m_strName, item.m_uQuality));
                        }
                    }
                    else
                    {
                        icon.SetVisible(false);
                        txt_num.SetText("");
                        txt_name.SetText("");
                    }
                }
            }
        }
		
        m_listRewards.AdjustSize();
    }
    void OnClickItem(Item.Config item)
    {
        UIItemInfo.Instance().showItemInfoLayer(item, 0, 0);
    }
}
