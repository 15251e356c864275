/*
 * A popup for a camp box reward. ShowBox fills in the icon, the camp name and the button states.
 * The get button sends a chest request, and the handler registered in OnCreate turns the server
 * reply into a reward display, then closes the popup. ShowBox relies on the widgets that OnCreate
 * looks up, so OnCreate must run first.
 */
using System.Collections.Generic;

class UIShopCampBox : IGameUI<UIShopCampBox>
{
    protected override void OnCreate()
    {
        // Any packet with id 1325 is routed to GetCampBoxResult, which decodes it and closes this
        // popup.
        Register(1325, GetCampBoxResult);

        m_uiPanel = UIManager.CreatePanel("ui/uishop_camp_box.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_get", OnClickGet);

        m_btnGet = (UIButton)m_uiPanel.GetObject("btn_get", UIObject.UIObjectType.Button);
        m_iconHead = (UIIcon)m_uiPanel.GetObject("icon_head", UIObject.UIObjectType.Icon);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text);
        m_txtTips = (UIText)m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }


    void OnClickClose()
    {
        Close();
    }

    void OnClickGet()
    {
        // When the partner capacity check returns true, the request is not sent.
        if (RolePartner.CheckpPartnerCapacity())
        {
            return;
        }

        CS_ZhaoJiangZhenYingChest csPacket = new CS_ZhaoJiangZhenYingChest();
        Network.Send(csPacket);
    }

    void GetCampBoxResult(GaldevioPacket p)
    {
        SC_ZhaoJiangZhenYingChest scPacket = new SC_ZhaoJiangZhenYingChest(p);

        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();

        // The reply yields exactly one reward entry, built from the returned id with a fixed type
        // and a count of 1.
        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
        info.id = scPacket.id;
        info.itemtype = 1;
        info.num = 1;
        rewards.Add(info);


        UIGetRewards.ShowResult(rewards);

        // The partner showcase only opens when the returned id also resolves to a partner config.
        if (Partner.GetPartnerItem(scPacket.id) != null)
            IGameUI<UIShopPartnerShow>.Instance().ShowPartner(scPacket.id, true);

        Close();
    }

    internal void ShowBox(bool bCanGet, uint uRewardID, uint uCamp)
    {
        m_uRewardID = uRewardID;
        m_uCamp = uCamp;
        Item.Config itemInfo = Item.GetItem(uRewardID);

        if (itemInfo != null)
        {
            m_iconHead.LoadItem(itemInfo);
            m_iconHead.SetVisible(true);
            // The click callback captures this itemInfo, so clicking the icon shows details for
            // the item loaded here.
            m_iconHead.m_pCallBack = delegate() { OnClickHead(itemInfo); };
        }
        else
        {
            m_iconHead.SetVisible(false);
            ShopConfig.CampBoxReward campItem = ShopConfig.GetCampBoxReward(m_uCamp);
            if (campItem != null)
            {
                Partner.Config bestReward = null;

                // Entries are ';'-separated "id-…" pairs. Empty entries and entries without '-'
                // are skipped, and uint.Parse throws if the id part is not numeric.
                string[] rewards = campItem.m_strReward.Split(";".ToCharArray());

                for (int i = 0; i < rewards.Length; ++i)
                {
                    if (rewards[i] != "" && rewards[i].Contains("-"))
                    {
                        string[] reward = rewards[i].Split("-".ToCharArray());
                        uint itemId = uint.Parse(reward[0]);

                        Partner.Config partnerInfo = Partner.GetPartnerItem(itemId);
                        if (partnerInfo != null)
                        {
                            // The strict comparison keeps the earliest partner when qualities tie.
                            if (bestReward == null || partnerInfo.m_uQuality > bestReward.m_uQuality)
                            {
                                bestReward = partnerInfo;
                            }
                        }
                    }
                }


                // The icon appears only if the split gives one entry. For example, "5-1" has one
                // entry, but "5-1;" splits into two, so the icon stays hidden.
                if (bestReward != null && rewards.Length == 1)
                {
                    m_iconHead.LoadItem(bestReward);
                    m_iconHead.SetVisible(true);
                    m_iconHead.m_pCallBack = delegate() { OnClickHead(bestReward); };
                }
            }

        }

        m_btnGet.SetState(bCanGet ? UIButton.State.Normal : UIButton.State.Disable);
        m_txtName.SetText(GetCampName(m_uCamp));
        // A reward id of 0 shows the get controls. Any other id hides them and shows "yilingqu"
        // instead.
        m_uiPanel.SetObjectVisible("btn_get", uRewardID == 0);
        m_uiPanel.SetObjectVisible("txt_get", uRewardID == 0);
        m_uiPanel.SetObjectVisible("txt_tips", uRewardID == 0);
        m_uiPanel.SetObjectVisible("yilingqu", uRewardID != 0);
    }

    void OnClickHead(Item.Config itemInfo)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(itemInfo);
    }

    string GetCampName(uint uCamp)
    {
        // Only camps 1 to 3 get a name, and any other value yields an empty string.
        if (1u == uCamp)
            return StringManager.GetString( "CAMP_TYPE_1") + StringManager.GetString("CAMP_PARTNER");
        else if (2u == uCamp)
            return StringManager.GetString( "CAMP_TYPE_2") + StringManager.GetString("CAMP_PARTNER");
        else if (3u == uCamp)
            return StringManager.GetString( "CAMP_TYPE_3") + StringManager.GetString("CAMP_PARTNER");

        return "";
    }

    UIPanel m_uiPanel = null;
    UIButton m_btnGet = null;
    UIIcon m_iconHead = null;
    UIText m_txtName = null;
    UIText m_txtTips = null;

    /// <summary>
    /// Set by ShowBox. m_uCamp is then read to find the camp reward config and the camp name.
    /// </summary>
    uint m_uRewardID = 0;
    uint m_uCamp = 0;
}
