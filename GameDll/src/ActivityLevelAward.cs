/*
 * Lists the level-up gifts from ActivityManage.m_PlayerlvGiftAward, one row per gift: claimable
 * rows first, unreached rows next and claimed rows last. createList reorders that shared list in
 * place and builds the rows from it, so a row's index is also the index GetAward sends from.
 * Claiming sends a request; the reply (message 848) shows the rewards, records the gift id in
 * m_PlayerGetList, refreshes the red dots of other open panels and rebuilds the list. OnUpdate
 * keeps the scroll arrows in step with the list and drives the idle animation of an optional 3D
 * model.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class ActivityLevelAward : IGameUI<ActivityLevelAward>
{
    protected override void OnCreate()
    {
        // Replies to claim requests (message 848) are routed to OnUpdateGetLevelAward.
        Network.Register(848, new Network.NetworkMessageCallBack(OnUpdateGetLevelAward));
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityLevelAward.xml");
        m_uiPanel.SetCallBack("btnclose", OnClose);
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111,0f);
        m_ListShangObj.LoadUIEffect(112,0f);
        // Both scroll arrows start hidden; judgeArrowShow decides each frame whether to show them.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);
        UIObject3D objUiEffectTitle = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        objUiEffectTitle.LoadUIEffect(71, 0);
        dealDataList();
    }

    private void OnClose()
    {
        Close(false);
    }

    internal void setActivityId(uint activityId)
    {
        // The list is rebuilt from ActivityManage data; the id itself does not enter createList.
        m_Record_ActivityId = activityId;
        dealDataList();
    }

    internal void setRedImg(UIImage red_Img)
    {
        this.m_red_Img = red_Img;
    }

    internal void judgeRed(bool red_bool)
    {
        // Does nothing until setRedImg has supplied an image.
        if (m_red_Img == null)
        {
            return;
        }
        m_red_Img.SetVisible(red_bool);
    }

    internal void dealDataList()
    {
        createList();
    }

    private void createList()
    {
        // Reset so the red dot reflects only gifts found claimable in this pass.
        m_red_bool = false;
        ///  排序   可领取， 未达到， 已领取
        List<PlayerlvGift> listCanGet = new List<PlayerlvGift>();
        List<PlayerlvGift> listCanNotGet = new List<PlayerlvGift>();
        List<PlayerlvGift> listHasGot = new List<PlayerlvGift>();

        // Each gift goes to one group: claimed if its id is in m_PlayerGetList, otherwise
        // unreached if the role level is below its lv, otherwise claimable. Example: gifts id1
        // lv10, id2 lv20, id3 lv30, level 25, claimed [1] gives claimable [id2], unreached [id3],
        // claimed [id1].
        for (int i = 0; i < ActivityManage.m_PlayerlvGiftAward.Count; i++)
        {
            bool canGetItem = true;
            for (int j = 0; j < ActivityManage.m_PlayerGetList.Count; j++)
            {
                if (ActivityManage.m_PlayerlvGiftAward[i].id == ActivityManage.m_PlayerGetList[j])
                {
                    listHasGot.Add(ActivityManage.m_PlayerlvGiftAward[i]);
                    canGetItem = false;
                    break;
                }
            }

            if (canGetItem)
            {
                if (RoleInfo.m_uLevel < ActivityManage.m_PlayerlvGiftAward[i].lv)
                {
                    listCanNotGet.Add(ActivityManage.m_PlayerlvGiftAward[i]);
                }
                else
                {
                    listCanGet.Add(ActivityManage.m_PlayerlvGiftAward[i]);
                    m_red_bool = true;
                }
            }
        }

        // Only the claimed group is re-sorted, by ascending id; the other two groups keep their
        // existing order.
        listHasGot.Sort((a, b) => {
            if (a.id < b.id)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });

        // The shared list is rewritten in display order, so the later index lookups in createItem
        // and GetAward see this order; with the example above it becomes id2, id3, id1.
        ActivityManage.m_PlayerlvGiftAward.Clear();
        ActivityManage.m_PlayerlvGiftAward.AddRange(listCanGet);
        ActivityManage.m_PlayerlvGiftAward.AddRange(listCanNotGet);
        ActivityManage.m_PlayerlvGiftAward.AddRange(listHasGot);

        ////按照领取状态进行排序  已领奖在最下
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        m_list_Award.Clear();
        UIList.Element line = null;
        for (int i = 0; i < ActivityManage.m_PlayerlvGiftAward.Count; i++)
        {
            // One row per gift, built from the reordered list so row i and gift i match.
            line = m_list_Award.AddLine(0, false);
            List<OneReward> m_oneReward = ActivityManage.m_PlayerlvGiftAward[i].reward;
            createItem(line, m_oneReward,i);
        }
        m_list_Award.AdjustSize();
        // Restarts the list animation from the next frame.
        m_list_Award.ResetAnim(5000f, GameRoot.m_uGameFrame + 1);
        
        // Shows the red dot when at least one gift was found claimable.
        judgeRed(m_red_bool);
    }

    private void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        ///  单行
        List<UIIcon> itemIcon = setItemIcon(element);
        // All six icon and count slots come back hidden; only slots filled by a reward are shown
        // again, so a gift with two rewards shows slots 1 and 2.
        List<UIText> itemIconNum = setItemIconNum(element);
        for (int i = 0; i < reward.Count; i++)
        {
            // pCallback stays null, so the ?? below installs the lambda that opens the item
            // details for that reward.
            UIManager.UICallBackDelegate pCallback =null;

            uint type = reward[i].RewardType;
            uint id = reward[i].defineid;
            uint count = reward[i].count;

            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

            // A reward whose item config is not found leaves its slot hidden.
            if (rewardItem != null)
            {
                itemIcon[i].LoadItem(rewardItem);
                itemIcon[i].m_pCallBack = pCallback ?? (() =>
                    {
                        showAwardsInfo(rewardItem);
                    });
                itemIconNum[i].SetText("X" + count.ToString());
                itemIcon[i].SetVisible(true);
                itemIconNum[i].SetVisible(true);
            }
        }
        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Item_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);

        // Unreached gifts use the LEVELAWARD_4 and _3 texts, reached ones _0 and _1; the second
        // text gets the current level and the required level, e.g. 18 and 20.
        if (RoleInfo.m_uLevel < ActivityManage.m_PlayerlvGiftAward[index].lv)
        {
            text_Item_1.SetText(string.Format(StringManager.GetString("LEVELAWARD_4"), ActivityManage.m_PlayerlvGiftAward[index].lv));
            text_Item_2.SetText(string.Format(StringManager.GetString("LEVELAWARD_3"), RoleInfo.m_uLevel, ActivityManage.m_PlayerlvGiftAward[index].lv));
        }
        else
        {
            text_Item_1.SetText(string.Format(StringManager.GetString("LEVELAWARD_0"), ActivityManage.m_PlayerlvGiftAward[index].lv));
            text_Item_2.SetText(string.Format(StringManager.GetString("LEVELAWARD_1"), RoleInfo.m_uLevel, ActivityManage.m_PlayerlvGiftAward[index].lv));
        }

        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        // Copied into a local so the button callback keeps this row's index.
        int index_Btn = index;
        button_Get.m_pCallBack = () => { GetAward(index_Btn); };

        button_Go.m_pCallBack = () => { OnBtnGoRob(); };
        button_Go.SetState(2);
        // Three states: below the level only the Go button shows, which just shows a tip; reached
        // and already claimed only the claimed image shows; reached and unclaimed only the Get
        // button shows, in state 0.
        if (RoleInfo.m_uLevel < ActivityManage.m_PlayerlvGiftAward[index].lv)
        {
            button_Go.SetVisible(true);
            text_Go.SetVisible(true);
            button_Go.SetState(0);
            button_Get.SetVisible(false);
            text_Get.SetVisible(false);
            button_Get.SetState(2);
            image_Get_Over.SetVisible(false);
        }
        else
        {
            bool Is_Get_Award = true;
            for (int j = 0; j < ActivityManage.m_PlayerGetList.Count; j++) 
            {
                if (ActivityManage.m_PlayerGetList[j] == ActivityManage.m_PlayerlvGiftAward[index].id)/////已领取
                {
                    button_Go.SetVisible(false);
                    text_Go.SetVisible(false);
                    button_Go.SetState(2);
                    button_Get.SetVisible(false);
                    text_Get.SetVisible(false);
                    button_Get.SetState(2);
                    image_Get_Over.SetVisible(true);
                    Is_Get_Award = false;
                    break;
                }
            }
            if (Is_Get_Award)
            {
                button_Go.SetVisible(false);
                text_Go.SetVisible(false);
                button_Go.SetState(2);
                button_Get.SetVisible(true);
                text_Get.SetVisible(true);
                button_Get.SetState(0);
                image_Get_Over.SetVisible(false);
            }
        }
    }

    private void OnBtnGoRob()
    {
        TipsManage.ShowTips(StringManager.GetString("LEVELAWARD_2"), 2f, false);
    }

    /// <summary>
    /// index_Btn indexes the list in the order of the last createList, the same order the rows were
    /// built in; the reply arrives as message 848.
    /// </summary>
    private void GetAward(int index_Btn)
    {
        CS_GetPlayerLevelUpGigt getAward = new CS_GetPlayerLevelUpGigt();
        getAward.defineid = ActivityManage.m_PlayerlvGiftAward[index_Btn].id;
        Network.Send(getAward);
    }

    private void createChooseView(List<ActivityListItem> listitem, int noBtn)
    {
        UIList.Element line = null;
        List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();

        // Rewards before index exchange are skipped; with exchange 2 and five rewards, entries 2
        // to 4 are offered in the choose view.
        for (int i = listitem[noBtn].exchange; i < listitem[noBtn].reward.Count; i++)
        {
            uint type = listitem[noBtn].reward[i].RewardType;
            uint id = listitem[noBtn].reward[i].defineid;
            uint count = listitem[noBtn].reward[i].count;

            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();

            rewardInfo.id = id;
            rewardInfo.num = count;
            rewardInfo.itemtype = (byte)type;

            rewardInfos.Add(rewardInfo);
        }
        IGameUI<UISelectOneFromALL>.Instance().createChooseView(rewardInfos, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_HUODONGLJDL, null);
    }

    internal void chooseItem(uint choose_Num)
    {
        // Requests one unit of choice choose_Num for the activity and number held in m_LCSL_Info
        // and m_msg_no.
        CS_ActivityGetEnc encItem = new CS_ActivityGetEnc();
        encItem.avtid = m_LCSL_Info.id;
        encItem.no = m_msg_no;
        encItem.encno = choose_Num;
        encItem.num = 1;
        Network.Send(encItem);
    }

    private List<UIIcon> setItemIcon(UIList.Element element)
    {
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);
        List<UIIcon> itemIcon = new List<UIIcon>();
        itemIcon.Add(icon_Award_1);
        itemIcon.Add(icon_Award_2);
        itemIcon.Add(icon_Award_3);
        itemIcon.Add(icon_Award_4);
        itemIcon.Add(icon_Award_5);
        itemIcon.Add(icon_Award_6);

        // Hiding every slot here lets createItem reveal only the ones a reward fills.
        for (int i = 0; i < 6; i++)
        {
            itemIcon[i].SetVisible(false);
        }

        return itemIcon;
    }

    private List<UIText> setItemIconNum(UIList.Element element)
    {
        UIText text_Icon_Num_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText text_Icon_Num_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);

        List<UIText> itemIconNum = new List<UIText>();
        itemIconNum.Add(text_Icon_Num_1);
        itemIconNum.Add(text_Icon_Num_2);
        itemIconNum.Add(text_Icon_Num_3);
        itemIconNum.Add(text_Icon_Num_4);
        itemIconNum.Add(text_Icon_Num_5);
        itemIconNum.Add(text_Icon_Num_6);

        for (int i = 0; i < 6; i++)
        {
            itemIconNum[i].SetVisible(false);
        }

        return itemIconNum;
    }


    private void OnUpdateGetLevelAward(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        SC_GetPlayerLevelUpGigtRet back = new SC_GetPlayerLevelUpGigtRet(p);
        // A non-zero error code ends the handler with no feedback and no list refresh.
        if (back.errorcode != 0)
        {
            return;
        }
        ////领取成功 发放奖励
        List<OneReward> oneRewards = null;
        // The gift is looked up by id, independent of the current row order.
        for (int i = 0; i < ActivityManage.m_PlayerlvGiftAward.Count; i++)
        {
            if (ActivityManage.m_PlayerlvGiftAward[i].id == back.id)
            {
                oneRewards = ActivityManage.m_PlayerlvGiftAward[i].reward;
                break;
            }
        }

        List<UIGetRewards.RewardInfo> rewardsInfo = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < oneRewards.Count; i++)
        {
            UIGetRewards.RewardInfo backInfo = new UIGetRewards.RewardInfo();
            backInfo.id = oneRewards[i].defineid;
            backInfo.itemtype =(byte) oneRewards[i].RewardType;
            backInfo.num = oneRewards[i].count;

            rewardsInfo.Add(backInfo);
        }

        UIGetRewards.ShowResult(rewardsInfo);

        // The claimed id is recorded locally and the list kept in ascending order, so the next
        // createList files this gift under claimed.
        ActivityManage.m_PlayerGetList.Add(back.id);
        ActivityManage.m_PlayerGetList.Sort((a,b)=>{
            if (a < b)
            {
                return -1;
            }
            return 1;
        });

        ///// 刷新提示
        if (IGameUI<MainTop>.Instance(false) != null)
        {
            // Other panels, when open, recompute their level-award red dot from the updated claim
            // list.
            IGameUI<MainTop>.Instance(false).setlevelAwardRed(ActivityManage.judgeLevelAwardRed());
        }
        if (IGameUI<FubenStage>.Instance(false) != null)
        {
            IGameUI<FubenStage>.Instance(false).setlevelAwardRed(ActivityManage.judgeLevelAwardRed());
        }
        if (IGameUI<FubenChapter>.Instance(false) != null)
        {
            IGameUI<FubenChapter>.Instance(false).setlevelAwardRed(ActivityManage.judgeLevelAwardRed());
        }

        // Rebuilds the rows so the claimed gift moves to the bottom group and its Get button
        // disappears.
        dealDataList();
    }

    internal override void OnUpdate()
    {
        judgeArrowShow();

        // The model animation runs only after its render instance has finished loading.
        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float fOffTime = GameRoot.m_fTimeSinceGameStart - m_fActionTime;
            if (fOffTime > 0)
            {
                // Alternates idle and special: idle action 0 holds for a random 4 to 6 seconds,
                // then one of actions 1 to 4 plays for its own length (Range with int bounds
                // excludes 5). Example: idle chosen at 10.0 s with 4.7 sets the next switch to
                // 14.7 s.
                if (m_bNextSpecial)
                {
                    int nIndex = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[nIndex], 0.0f, 0.0f);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[nIndex]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0.0f, 0.0f);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                    m_bNextSpecial = true;
                }
            }
        }
    }

    private void OnClickShowGirl()
    {
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            // The tip index cycles 1, 2, 3: once it passes 3 it is reset to 1 before use.
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance().ShowTips(StringManager.GetString("LJDL_SHOW_GRIL_TIPS" + m_nShowWordIndex), m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;
            // Setting the action time to now with m_bNextSpecial true makes the next OnUpdate play
            // a special action right away.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }
  
    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }

    private void judgeArrowShow()
    {
        // Both arrows hide while the list is scrolling.
        if (m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            // The up arrow appears once the list has scrolled at least 1 unit from the top.
            if (m_list_Award.m_Scroll.m_fSlider < 1)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }
            // The down arrow appears while at least 10 units of content remain below the view.
            // With element size 800 and list size 400, slider 300 gives 410 <= 500 (shown), and
            // slider 395 gives 410 <= 405 (hidden).
            if (m_list_Award.m_fListSize + 10 <= m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider)
            {
                m_ListArrowObj.SetVisible(true);
            }
            else
            {
                m_ListArrowObj.SetVisible(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        // Clears the LJDL activity data held by ActivityManage before the panel goes away.
        ActivityManage.setActivityDataLJDL(null);
        m_uiPanel.Destroy();
    }

    private UIPanel m_uiPanel = null;
    private UIList m_list_Award = null;
    private List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();
    private ActivityOneItem m_LCSL_Info = null;

    /// <summary>
    /// Set by createList when any gift is claimable.
    /// </summary>
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;

    /// <summary>
    /// Index of the next show-model tip, kept in 1 to 3 by OnClickShowGirl.
    /// </summary>
    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0.0f;
    private bool m_bNextSpecial = false;
    /// <summary>
    /// Entry 0 is the idle action; entries 1 to 4 are the special actions OnUpdate picks from.
    /// </summary>
    private string[] m_strActions = new string[] { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    private UIObject3D m_objShowGirl = null;
    private uint m_msg_no = 0;
    internal UIObject3D m_ListArrowObj = null; 
    internal UIObject3D m_ListShangObj = null; 
}
