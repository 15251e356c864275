/*
 * Shows a preview of the rewards a recycle will give, sends the confirmation, and when the server
 * answers, routes the outcome back to the screen that started it. A caller fills the window
 * through ShowResult, which stores the reward list, recycle type and item ids. OnClickOK sends
 * those stored values, and RecycleResult, registered for message 1027, reads them again to build
 * the reward popup and pick which screen to refresh. ShowResult therefore has to run before the
 * player can confirm.
 */
using System;
using System.Text;
using System.Collections.Generic;

class UIRecycleItems : IGameUI<UIRecycleItems>
{
	UIPanel m_uiPanel = null;
	UIList m_listItems = null;
    UIText m_txtTips = null;
    UIText m_txtDiamond = null;
    UIImage m_imageDiamond = null;
    /// <summary>
    /// Recycle kind chosen by the caller. ShowResult uses it for diamond visibility and tips, and
    /// RecycleResult uses it to pick the screen to refresh. It stays 0 until ShowResult runs.
    /// </summary>
    byte m_sRecycleType = 0;

    /// <summary>
    /// Ids of the things being recycled. They are sent in the confirm packet and, for type 1,
    /// checked for partner warnings.
    /// </summary>
    List<string> m_listUUIDs = new List<string>();

    /// <summary>
    /// Preview rewards kept so RecycleResult can show them after the server confirms. The reply's
    /// own contents are never read for rewards.
    /// </summary>
    private List<RecycleItem> m_listRewardItems = new List<RecycleItem>();

    protected override void OnCreate()
    {
        // Server reply 1027 marks the recycle as done and is handled by RecycleResult.
        Register(1027, RecycleResult);
        m_uiPanel = UIManager.CreatePanel("ui/uirecycleitems.xml");
        m_uiPanel.SetCallBack("btn_ok", OnClickOK, UIObject.UIObjectType.TypeMax, null);
		UIButton button = m_uiPanel.GetObject("btn_cancel", UIObject.UIObjectType.Button) as UIButton;
		if (button != null)
		{
			button.m_pCallBack = OnClickClose;
			button.m_strAudio = null;
		}
		m_listItems = (UIList)m_uiPanel.GetObject("listresult", UIObject.UIObjectType.List);

        UIText txtTitle = (UIText)m_uiPanel.GetObject("txt_title", UIObject.UIObjectType.Text);
        txtTitle.SetText(StringManager.GetString("RECYCLE_WILL_GET") + ":");
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
        m_txtTips.SetText("");
        m_txtDiamond = (UIText)m_uiPanel.GetObject("txt_diamond_num", UIObject.UIObjectType.Text);
        // Diamond text and icon start hidden, and ShowResult shows them only for types 3 and 4.
        m_txtDiamond.SetVisible(false);
        m_imageDiamond = (UIImage)m_uiPanel.GetObject("image_diamond", UIObject.UIObjectType.Image);
        m_imageDiamond.SetVisible(false);
    }

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	void OnClickClose()
	{
		IGameUI<UIRecycleItems>.Close(true);
	}

    void OnClickOK()
    {
        CS_RecycleConfirm recycle = new CS_RecycleConfirm();
        recycle.recycletype = m_sRecycleType;
        // Sends the list reference stored by ShowResult. Without an earlier ShowResult call, this
        // is the empty list created with the field.
        recycle.guidlist = m_listUUIDs;
        Network.Send(recycle);
    }

	internal void ShowResult(List<RecycleItem> listItems ,byte type, List<string> uuids)
	{
        m_listRewardItems = listItems;
        m_sRecycleType = type;
        m_listUUIDs = uuids;

        // Types 1 and 2 hide the diamond row and types 3 and 4 show it. Any other type leaves
        // whatever visibility the row already had.
        if (m_sRecycleType == 1 || m_sRecycleType == 2)
        {
            m_txtDiamond.SetVisible(false);
            m_imageDiamond.SetVisible(false);
        }
        else if (m_sRecycleType == 3 || m_sRecycleType == 4)
        {
            m_txtDiamond.SetVisible(true);
            m_imageDiamond.SetVisible(true);
        }
        // Rows needed at four slots per row, rounded up. With 10 items, 10 % 4 = 2, so 10 / 4 + 1
        // = 3 rows; with 8 items it is exactly 2.
        int nLine = listItems.Count % 4 == 0 ? listItems.Count / 4 : listItems.Count / 4 + 1 ;

        for (int i=0; i<nLine; i++)
        {
            UIList.Element element = m_listItems.AddLine(0, false, true);
            for(int j=0;j<4;j++)
            {
                UIIcon icon = (UIIcon)element.m_Collection.GetObject("iconitem" + j, UIObject.UIObjectType.Icon);
                UIText txtNum = (UIText)element.m_Collection.GetObject("txtnum" + j, UIObject.UIObjectType.Text);
                UIText txtName = (UIText)element.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text);

                // Flat slot index. With 10 items, the third row's slots 2 and 3 map to 10 and 11,
                // past the end, so their icons are hidden and counts cleared.
                if (i * 4 + j < listItems.Count)
                {
                    RecycleItem rewardItem = listItems[i * 4 + j];
                    Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardItem.itemtype, rewardItem.id);
                    icon.LoadItem(config);
                    txtNum.SetText("x" + GameCommon.changeWan(rewardItem.num));
                    txtName.SetText(GameCommon.GetQualityColor(config.m_strName , config.m_uQuality));
                }
                else
                {
                    icon.SetVisible(false);
                    txtNum.SetText("");
                }
            }
        }
		m_listItems.AdjustSize();
        // For partner recycles, the first partner that hits a warning sets the tip and stops the
        // scan. The checks run in priority order: CheckCanJiBan above 0, then on formation, then
        // quality above 3, so at most one tip is shown. If no partner matches, the tip keeps its
        // earlier text.
        if (m_sRecycleType == 1)
        {
            foreach (string id in m_listUUIDs)
            {
                RolePartner.PartnerItem pInfo = RolePartner.GetPlayerPartner(id);
                if (pInfo != null)
                {
                    if (FormationManager.CheckCanJiBan(pInfo.m_Config.m_uID) > 0)
                    {
                        m_txtTips.SetText(StringManager.GetString("RECYCLE_ITEM_TIPS3"));
                        break;
                    }
                    if (FormationManager.IfPartnerOnFormation(pInfo.m_Config.m_uID))
                    {
                        m_txtTips.SetText(StringManager.GetString("RECYCLE_ITEM_TIPS1"));
                        break;
                    }
                    if (pInfo.m_Config.m_uQuality > 3)
                    {
                        m_txtTips.SetText(StringManager.GetString("RECYCLE_ITEM_TIPS2"));
                        break;
                    }
                }
            }
        }
    }

    private void RecycleResult(GaldevioPacket p)
    {
        SC_RecycleOk msg = new SC_RecycleOk(p);

        // Rewards come from the preview list stored by ShowResult and are copied field by field
        // into the popup's format.
        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        foreach (RecycleItem item in m_listRewardItems)
        {
            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.id = item.id;
            reward.itemtype = item.itemtype;
            reward.num = item.num;
            rewards.Add(reward);
        }
        if (m_sRecycleType == 1)
        {
            IGameUI<UIRecyclePartner>.Instance().ShowRecyclePartner();
        }
        else if (m_sRecycleType == 2)
        {
            IGameUI<UIRecycleEquip>.Instance().ShowRecycleEquip();
        }
        else if (m_sRecycleType == 3)
        {
            // Type 3 turns off UI clicks before opening the reset screens, and passes the result
            // screen the same preview rewards and the current partner id.
            UIManager.m_bUIClickEnable = false;
            IGameUI<UIInitPartner>.Instance().ShowRecyclePartner();
            IGameUI<UIInitPartnerResult>.Instance().ShowResult(m_listRewardItems, IGameUI<UIInitPartner>.Instance(false).GetCurInitPartnerID());
        }
        else if (m_sRecycleType == 4)
        {
            IGameUI<UIInitEnergy>.Instance().ShowRecycleEquip();
        }
        else if (m_sRecycleType == 7)
        {
            IGameUI<UIRecycleZhenFa>.Instance().UpdateRecycleZhenFa();
        }
        else if (m_sRecycleType == 8)  //回收奇灵，多个dsID
        {
            // Type 8 takes the ids from the server reply rather than m_listUUIDs. Each must parse
            // as an unsigned integer, since Convert.ToUInt32 throws on text that is not a number
            // or is out of range.
            List<string> dsIdlist = msg.guidlist;
            for (int i = 0; i < dsIdlist.Count; i++)
            {
                uint dsID = Convert.ToUInt32(dsIdlist[i]);
                QlManager.DeleteQiLing(dsID);
            }
            IGameUI<UIQilingInit>.Instance().OnFenjieBack();
        }
        // The reward popup and the close happen for every type, including types with no branch
        // above.
        UIGetRewards.ShowResult(rewards);
        IGameUI<UIRecycleItems>.Close(true);
	}
}
