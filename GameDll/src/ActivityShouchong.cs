/*
 * Builds a panel listing the reward tiers held in ActivityManage and sorts each tier by whether it
 * can be claimed now, still needs more charge, or was already claimed. OnCreate looks up the panel
 * widgets, hides the top-level buttons, calls ActivityManage.judgeShouChong, wires callbacks and
 * then fills the list through refreshPage. Row buttons either send a claim message with a 1-based
 * tier id or request the pay item list. showRewards later shows one tier's rewards in a popup,
 * resets ActivityManage.m_getAwardNo and rebuilds the list. A red indicator image is supplied from
 * outside through setRedImg and toggled by changeBtnState.
 */
using System.Collections.Generic;

class ActivityShouchong
    : IGameUI<ActivityShouchong>
{
    /// <summary>
    /// Static flags shared by every instance; OnCreate clears m_redFirst_bool each time the panel
    /// is built.
    /// </summary>
    static public bool m_redFirst_bool = true;
    static public bool m_redAfter_bool = true;
    UIPanel m_uiPanel = null;

    UIButton m_button_Get = null;
    UIText m_text_Get = null;
    UIButton m_button_Go = null;
    UIText m_text_Go = null;
    UIImage m_image_GetOver = null;
    UIText m_text_GetOver = null;
    UIList m_list_Award = null;
    CSVReader m_csv = null;

    bool m_red_bool = false;
    /// <summary>
    /// Supplied by setRedImg rather than found on this panel; while it is null, judgeRed does
    /// nothing.
    /// </summary>
    UIImage m_red_Img =null;

    /// <summary>
    /// Per-row view model, rebuilt on each refreshPage; m_id is the tier index used for
    /// m_Shouchong_Data.get and m_listShouchongConfig, and a nonzero m_ShouchongGet marks the tier
    /// as claimed.
    /// </summary>
    internal class ShouShouchongData
    {
        internal uint m_id;
        internal uint m_ShouchongGet;
        internal uint m_buttonType;   // 0 领取  1 充值 2 领取过
    }

    protected override void OnCreate()
    {
        m_redFirst_bool = false;
        m_uiPanel = UIManager.CreatePanel("ui/uiShouchong.xml");
        
        UIObject3D titaleEffect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        titaleEffect.LoadUIEffect(185, 0f);

        m_button_Get = (UIButton)m_uiPanel.GetObject("button_Get", UIObject.UIObjectType.Button);
        m_text_Get = (UIText)m_uiPanel.GetObject("text_Get", UIObject.UIObjectType.Text);
        m_button_Go = (UIButton)m_uiPanel.GetObject("button_Go", UIObject.UIObjectType.Button);
        m_text_Go = (UIText)m_uiPanel.GetObject("text_Go", UIObject.UIObjectType.Text);
        m_image_GetOver = (UIImage)m_uiPanel.GetObject("image_GetOver", UIObject.UIObjectType.Image);
        m_text_GetOver = (UIText)m_uiPanel.GetObject("text_GetOver", UIObject.UIObjectType.Text);
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);

        UIText text_Top_2 = (UIText)m_uiPanel.GetObject("text_Top_2", UIObject.UIObjectType.Text);
        UIText text_Top_3 = (UIText)m_uiPanel.GetObject("text_Top_3", UIObject.UIObjectType.Text);
        text_Top_2.SetText("#ca020f0" + StringManager.GetString("SHOUCHONG_1"));
        text_Top_3.SetText("#ceeee00" + StringManager.GetString("SHOUCHONG_2"));

        // The panel-level claim, charge and claimed controls start hidden; changeBtnState hides
        // them the same way.
        setAllBtnFalse();
        ActivityManage.judgeShouChong(false);

        m_button_Get.m_pCallBack = () => { OnBtnShouchongGet(); };
        m_button_Go.m_pCallBack = () => { OnBtnShouchongGo(); };

        m_uiPanel.SetCallBack("btnclose", OnButtonClose, UIObject.UIObjectType.TypeMax);

        // Must run after m_uiPanel is created, because refreshPage looks up the list on it.
        refreshPage();
    }

    internal void refreshPage()
    {
        // Clearing the old rows first keeps a repeated refresh from appending duplicate rows.
        if (m_list_Award != null)
        {
            m_list_Award.Clear();
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element ele = null;

        List<ShouShouchongData> m_showConfig = new List<ShouShouchongData>();

        // The count comes from m_Shouchong_GetList but values are read from m_Shouchong_Data.get,
        // so get must hold at least that many entries or the indexer throws.
        for (uint i = 0; i < ActivityManage.m_Shouchong_GetList.Count; i++)
        {
            ShouShouchongData temp = new ShouShouchongData();
            temp.m_id = i;
            temp.m_ShouchongGet = ActivityManage.m_Shouchong_Data.get[(int)i];
            m_showConfig.Add(temp);
        }

        List<ShouShouchongData> showConfig_1 = new List<ShouShouchongData>();
        List<ShouShouchongData> showConfig_2 = new List<ShouShouchongData>();
        List<ShouShouchongData> showConfig_3 = new List<ShouShouchongData>();
        // Example: with charge 100, an unclaimed tier costing 50 becomes type 0 (claim), an
        // unclaimed tier costing 300 becomes type 1 (charge), and any claimed tier becomes type 2
        // whatever the charge.
        for (int i = 0; i < m_showConfig.Count; i++)
        {
            if (m_showConfig[i].m_ShouchongGet == 0 && ActivityManage.m_Shouchong_Data.charge >= ActivityManage.m_listShouchongConfig[(int)m_showConfig[i].m_id].money)
            {
                m_showConfig[i].m_buttonType = 0;
                showConfig_1.Add(m_showConfig[i]);
            }
            else if (m_showConfig[i].m_ShouchongGet == 0 && ActivityManage.m_Shouchong_Data.charge < ActivityManage.m_listShouchongConfig[(int)m_showConfig[i].m_id].money)
            {
                m_showConfig[i].m_buttonType = 1;
                showConfig_2.Add(m_showConfig[i]);
            }
            else if (m_showConfig[i].m_ShouchongGet != 0)
            {
                m_showConfig[i].m_buttonType = 2;
                showConfig_3.Add(m_showConfig[i]);
            }
        }
        // Rebuilds the list as claimable tiers, then tiers needing more charge, then claimed
        // tiers; each group keeps the original index order because tiers were appended in index
        // order.
        m_showConfig.Clear();
        m_showConfig.AddRange(showConfig_1);
        m_showConfig.AddRange(showConfig_2);
        m_showConfig.AddRange(showConfig_3);

        for (int i = 0; i < m_showConfig.Count; i++)
        {
            // Adds one row per tier, in the sorted order.
            ele = m_list_Award.AddLine(0, false, true,-1);
            UIIcon icon_Award_1 = (UIIcon)ele.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
            UIIcon icon_Award_2 = (UIIcon)ele.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
            UIIcon icon_Award_3 = (UIIcon)ele.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
            UIObject3D iconEffect1 = (UIObject3D)ele.m_Collection.GetObject("iconEffect1", UIObject.UIObjectType.Object3D);
            UIObject3D iconEffect2 = (UIObject3D)ele.m_Collection.GetObject("iconEffect2", UIObject.UIObjectType.Object3D);
            UIObject3D iconEffect3 = (UIObject3D)ele.m_Collection.GetObject("iconEffect3", UIObject.UIObjectType.Object3D);
            UIText text_Award_1 = (UIText)ele.m_Collection.GetObject("text_Award_1", UIObject.UIObjectType.Text);
            UIText text_Award_2 = (UIText)ele.m_Collection.GetObject("text_Award_2", UIObject.UIObjectType.Text);
            UIText text_Award_3 = (UIText)ele.m_Collection.GetObject("text_Award_3", UIObject.UIObjectType.Text);

            List<UIIcon> list_Icon = new List<UIIcon>();
            list_Icon.Add(icon_Award_1);
            list_Icon.Add(icon_Award_2);
            list_Icon.Add(icon_Award_3);

            List<UIText> list_Text = new List<UIText>();
            list_Text.Add(text_Award_1);
            list_Text.Add(text_Award_2);
            list_Text.Add(text_Award_3);

            List<UIObject3D> list_Texiao = new List<UIObject3D>();
            list_Texiao.Add(iconEffect1);
            list_Texiao.Add(iconEffect2);
            list_Texiao.Add(iconEffect3);

            // All three reward slots start hidden, so a tier with fewer rewards leaves the unused
            // slots empty.
            for (int j = 0; j < list_Icon.Count; j++)
            {
                list_Icon[j].SetVisible(false);
                list_Text[j].SetVisible(false);
                list_Texiao[j].SetVisible(false);
            }

            UIText text_Icon_Num = (UIText)ele.m_Collection.GetObject("text_Icon_Num", UIObject.UIObjectType.Text);
            UIImage image_info = (UIImage)ele.m_Collection.GetObject("image_info", UIObject.UIObjectType.Image);
            image_info.Load(ActivityManage.m_listShouchongConfig[(int)m_showConfig[i].m_id].info);


            UIObject3D texiao_Effect = (UIObject3D)ele.m_Collection.GetObject("texiao_Effect", UIObject.UIObjectType.Object3D);
            texiao_Effect.LoadUIEffect(185, 0f);
            texiao_Effect.SetVisible(false);
            // Enc holds entries separated by ';', each as type-id-count; for example "1-2001-5"
            // gives reward type 1, item 2001 and the text "x5". Each entry needs all three parts,
            // and a tier can fill at most three slots.
            string[] allAwardsInfo = ActivityManage.m_listShouchongConfig[(int)m_showConfig[i].m_id].Enc.Split(';');
            for (int j = 0; j < allAwardsInfo.Length; j++)
            {
                string[] temparr = allAwardsInfo[j].Split('-');
                uint type11 = System.Convert.ToUInt32(temparr[1]);
                uint count = System.Convert.ToUInt32(temparr[2]);
                uint type22 = System.Convert.ToUInt32(temparr[0]);
                Item.Config reward = RewardManager.GetRewardItem((RewardManager.ERewardType)type22, type11);
                list_Icon[j].LoadItem(reward, true);
                list_Text[j].SetText("x" + count);
                list_Icon[j].SetVisible(true);
                list_Text[j].SetVisible(true);
                // reward is declared inside the loop, so each icon's closure opens the info layer
                // for its own item.
                list_Icon[j].m_pCallBack = () => { showAwardsInfo(reward); };

                // Listed item ids get an extra effect on their slot.
                if (reward.m_uID == 40370 || reward.m_uID == 40356 || reward.m_uID == 40311 || reward.m_uID == 40326 || reward.m_uID == 40011)
                {
                    list_Texiao[j].LoadUIEffect(45, 0f);
                    list_Texiao[j].SetVisible(true);
                    if (reward.m_uID == 43008)
                    {
                        texiao_Effect.SetVisible(true);
                    }
                }
            }

            UIButton button_Goto = (UIButton)ele.m_Collection.GetObject("button_Goto", UIObject.UIObjectType.Button);
            UIButton button_Get = (UIButton)ele.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
            UIText text_Goto = (UIText)ele.m_Collection.GetObject("text_Goto", UIObject.UIObjectType.Text);
            UIText text_Get = (UIText)ele.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
            UIImage image_GetOver = (UIImage)ele.m_Collection.GetObject("image_GetOver", UIObject.UIObjectType.Image);

            button_Goto.SetVisible(false);
            button_Get.SetVisible(false);
            text_Goto.SetVisible(false);
            text_Get.SetVisible(false);
            image_GetOver.SetVisible(false);


            // Copying the id into a fresh local makes each row's closure send its own tier;
            // capturing the shared loop variable i would give every button the value i has after
            // the loop ends.
            int idx = (int)m_showConfig[i].m_id;
            button_Goto.m_pCallBack = () => { OnBtnGotoCharge(); };
            button_Get.m_pCallBack = () => { OnBtnGetAward(idx); };




            // The tier type picks the one control that is shown: a claim button, a charge button,
            // or the claimed image.
            if (m_showConfig[i].m_buttonType == 0)
            {
                button_Get.SetVisible(true);
                text_Get.SetVisible(true);
            }
            else if (m_showConfig[i].m_buttonType == 1)
            {
                button_Goto.SetVisible(true);
                text_Goto.SetVisible(true);
            }
            else
            {
                image_GetOver.SetVisible(true);
            }
        }

        // Resized once, after all rows are added.
        m_list_Award.AdjustSize();
    }

    /// <summary>
    /// 领取首充奖励
    /// </summary>
    private void OnBtnGetAward(int idx)
    {
        // Row indexes are 0-based and the message id is 1-based, so the tier at index 0 sends id
        // 1.
        Network.Send(new CS_ShouChongGetEnc { id = (uint)(idx + 1) });
    }

    /// <summary>
    /// 去充值
    /// </summary>
    private void OnBtnGotoCharge()
    {
        // Requests the purchasable item list from PayManager; the same call backs
        // OnBtnShouchongGo.
        PayManager.RequestItemList();
    }

    private void OnButtonClose()
    {
        // Closes this panel first, then navigates back through GameUIManager.
        Close();
        GameUIManager.skipBackExcludeMain();
    }

    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }
    /// <summary>
    /// Shows or hides the external indicator; this is a no-op until setRedImg has supplied an
    /// image.
    /// </summary>
    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }
        m_red_Img.SetVisible(red_bool);
    }

    private void setAllBtnFalse()
    {
        m_button_Get.SetVisible(false);
        m_text_Get.SetVisible(false);
        m_button_Go.SetVisible(false);
        m_text_Go.SetVisible(false);
        m_image_GetOver.SetVisible(false);
        m_text_GetOver.SetVisible(false);
    }

    /// <summary>
    /// Always hides the panel-level buttons. State 1 turns the indicator on, states 0 and 2 turn it
    /// off, and any other value keeps the previous m_red_bool but still reapplies it.
    /// </summary>
    internal void changeBtnState(int btnState, bool open = false)
    {
        setAllBtnFalse();

        switch (btnState)
        {
            case 0:
                m_red_bool = false;
                break;
            case 1:
                m_red_bool = true;
                break;
            case 2:
                m_red_bool = false;
                break;
            default:
                break;
        }

        judgeRed(m_red_bool);
    }

    #region 奖励界面

    /// <summary>
    /// showNum is a 0-based tier index; -1 skips the popup and only resets and refreshes. An index
    /// at or beyond get.Count matches no iteration, so the popup opens with an empty list.
    /// </summary>
    internal void showRewards(int showNum)
    {
        if (showNum != -1)
        {
            List<UIGetRewards.RewardInfo> rewardInfo = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < ActivityManage.m_Shouchong_Data.get.Count; ++i)
            {

                if (i == showNum)
                {
                    // Parses Enc with the same type-id-count layout as refreshPage, but builds
                    // popup entries instead of icons.
                    string[] allAwardsInfo = ActivityManage.m_listShouchongConfig[i].Enc.Split(';');
                    for (int j = 0; j < allAwardsInfo.Length; j++)
                    {
                        string[] temparr = allAwardsInfo[j].Split('-');
                        uint type11 = System.Convert.ToUInt32(temparr[1]);
                        uint count = System.Convert.ToUInt32(temparr[2]);
                        uint type22 = System.Convert.ToUInt32(temparr[0]);
                        Item.Config reward = RewardManager.GetRewardItem((RewardManager.ERewardType)type22, type11);

                        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                        info.id = System.Convert.ToUInt32(type11);
                        info.num = System.Convert.ToUInt32(count);
                        info.itemtype = System.Convert.ToByte(type22);
                        rewardInfo.Add(info);
                    }
                }
            }
            UIGetRewards.ShowResult(rewardInfo);
        }
        // Clears the pending award number and rebuilds the rows so they reflect the current
        // ActivityManage data.
        ActivityManage.m_getAwardNo = -1;
        refreshPage();
    }
    #endregion


    #region 按钮事件
    /// <summary>
    /// Sends a claim message without setting id, unlike OnBtnGetAward, which fills in the tier id.
    /// </summary>
    private void OnBtnShouchongGet()
    {
        CS_ShouChongGetEnc sc = new CS_ShouChongGetEnc();
        Network.Send(sc);
    }

    private void OnBtnShouchongGo()
    {
        PayManager.RequestItemList();
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
        // Opens the shared item info layer for the clicked reward icon.
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }

    #endregion

    protected override void OnDestroy()
    {
        // Destroys the panel created in OnCreate.
        m_uiPanel.Destroy();
    }
}
