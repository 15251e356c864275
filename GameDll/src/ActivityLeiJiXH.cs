/*
 * Shows the player's cumulative-spending tiers and lets them claim finished ones. dealDataList
 * fills the header from the activity config entry whose defineid equals
 * ActivityButMain.m_Btn_ActivityId, then takes the LeiJiXF activity with that id from
 * ActivityManage's list and calls createList. createList reorders that activity's rows in place
 * and builds one list line per row through createItem. A claim button sends the row's no through
 * GetAward; the 5650 answer, handled by OnUpdateGetLeiJiXH, marks the row claimed, shows its
 * rewards, asks the server for fresh data and redraws. List lines and m_LJXH_Info.listitem must
 * stay in the same order, because buttons and row widgets are indexed by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cumulative-spending activity (累计消费, avttype 2024): a tier list like the cumulative recharge
/// screen (ActivityLCSL, whose layout it uses). show 1 in progress, 2 claimable, 3 claimed; a claim
/// sends CS_ActivityGetEnc and 5650 answers.
/// </summary>
class ActivityLeiJiXH : IGameUI<ActivityLeiJiXH>
{
    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy; every widget lookup in this class goes
    /// through it.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIList m_list_Award = null;
    /// <summary>
    /// The activity on screen, taken by reference from ActivityManage.m_ActivityDataList.
    /// createList reorders its listitem, and the claim answer changes a row's show.
    /// </summary>
    private ActivityOneItem m_LJXH_Info = null;
    /// <summary>
    /// Cleared at the start of createList and set by createItem when any row is claimable; it
    /// drives the red dot.
    /// </summary>
    private bool m_red_bool = false;
    /// <summary>
    /// Null until setRedImg hands one in; judgeRed does nothing while it is null.
    /// </summary>
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;

    protected override void OnCreate()
    {
        // The claim-answer handler is registered before the first draw, so an answer to a claim
        // from this screen always reaches it.
        Network.Register(5650, OnUpdateGetLeiJiXH);
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityLCSL.xml");
        // Draws at once from the data ActivityManage already holds.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        // Redraws with the current shared list when the activity id is given.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }

    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }
        m_red_Img.SetVisible(red_bool);
    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        // Registers this screen with ActivityManage on every draw; OnDestroy sets the registration
        // back to null.
        ActivityManage.setActivityDataLeiJiXH(this);
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        UIText text_Title = (UIText)m_uiPanel.GetObject("text_Title", UIObject.UIObjectType.Text);
        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);
        // The first config entry whose defineid matches sets the title image, title and
        // description. With no match, these widgets keep what the layout gives them.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title.Load(ActivityButMain.m_Activity_Config[i].title, false);
                text_Title.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].titlestrid.ToString()));
                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }

        // The whole list is scanned, so when several entries match both the type and the id, the
        // last one is kept.
        for (int i = 0; i < ActivityDataList.Count; i++)
        {
            if (ActivityDataList[i].avttype == (uint)Net.ActivityType.LeiJiXF &&
                ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_LJXH_Info = ActivityDataList[i];
            }
        }
        if (m_LJXH_Info == null)
        {
            // With no activity found, only the header is drawn and the list is left as it was.
            return;
        }

        UIText text_Time_1 = (UIText)m_uiPanel.GetObject("text_Time_1", UIObject.UIObjectType.Text);
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject("text_Time_2", UIObject.UIObjectType.Text);
        // endtime (end of the event) and encendtime (end of claiming) become TimeSpans through
        // RoleInfo.getServerTimeSpan, and their ticks become DateTimes for display.
        TimeSpan ts = RoleInfo.getServerTimeSpan(m_LJXH_Info.endtime);
        text_Time_1.SetText("#c49ec33" + GameCommon.ChangeDateTimeToString(new DateTime(ts.Ticks)));
        TimeSpan ts_Jieshu = RoleInfo.getServerTimeSpan(m_LJXH_Info.encendtime);
        text_Time_2.SetText("#cfef00d" + GameCommon.ChangeDateTimeToString(new DateTime(ts_Jieshu.Ticks)));

        createList();
    }

    /// <summary>
    /// Claimable tiers first, claimed ones last.
    /// </summary>
    private void createList()
    {
        // Reset here so the red dot reflects only the rows built in this pass.
        m_red_bool = false;
        List<ActivityListItem> listItem = m_LJXH_Info.listitem;
        List<ActivityListItem> listItem_1 = new List<ActivityListItem>();
        List<ActivityListItem> listItem_2 = new List<ActivityListItem>();
        List<ActivityListItem> listItem_3 = new List<ActivityListItem>();
        // A stable partition: shows [1, 3, 2, 2] on rows A, B, C, D become C, D (claimable), then
        // A (in progress or other), then B (claimed).
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].show == 2)
                listItem_1.Add(listItem[i]);
            else if (listItem[i].show == 3)
                listItem_3.Add(listItem[i]);
            else
                listItem_2.Add(listItem[i]);
        }
        // The shared row list is rewritten in place, so later indexing by position in createItem,
        // GetAward and the claim answer sees the same order as the UI.
        listItem.Clear();
        listItem.AddRange(listItem_1);
        listItem.AddRange(listItem_2);
        listItem.AddRange(listItem_3);

        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        // Old lines are removed before the rows are added again, so a redraw never duplicates
        // them.
        m_list_Award.Clear();
        for (int i = 0; i < listItem.Count; i++)
        {
            // The line template is chosen by reward count: 1 to 4 rewards give templates 0 to 3,
            // so 2 rewards use template 1. Any other count, such as 0 or 5, uses template 3.
            int template = listItem[i].reward.Count >= 1 && listItem[i].reward.Count <= 4 ? listItem[i].reward.Count - 1 : 3;
            UIList.Element element = m_list_Award.AddLine(template, false, true, -1);
            createItem(element, listItem[i].reward, i);
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000.0f, GameRoot.m_uGameFrame + 1);
        // The red dot is lit only when at least one row came out claimable.
        judgeRed(m_red_bool);
    }

    private void createItem(UIList.Element element, List<OneReward> reward, int index)
    {
        // Up to six reward slots per line. Slots past the reward count are hidden, and each widget
        // is null-checked because a template may have fewer slots.
        for (int j = 1; j <= 6; j++)
        {
            UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_Award_" + j, UIObject.UIObjectType.Icon);
            UIText num = (UIText)element.m_Collection.GetObject("text_Icon_Num_" + j, UIObject.UIObjectType.Text);
            UIText name = (UIText)element.m_Collection.GetObject("text_Icon_Name_" + j, UIObject.UIObjectType.Text);
            bool show = j <= reward.Count;
            if (show)
            {
                // rewardItem is declared inside the loop, so each icon's callback keeps its own
                // item. The name is set only when the lookup returns an item.
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)reward[j - 1].RewardType, reward[j - 1].defineid);
                if (icon != null)
                {
                    icon.LoadItem(rewardItem, true);
                    icon.m_pCallBack = () => { IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0); };
                }
                if (num != null)
                    num.SetText("x" + reward[j - 1].count.ToString());
                if (name != null && rewardItem != null)
                    name.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
            }
            // Visibility is set for every slot, shown or not, so a reused template never keeps
            // stale rewards.
            if (icon != null) icon.SetVisible(show);
            if (num != null) num.SetVisible(show);
            if (name != null) name.SetVisible(show);
        }

        // index is the row's position after createList's reordering, which matches the list line.
        ActivityListItem item = m_LJXH_Info.listitem[index];
        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_jindu = (UIText)element.m_Collection.GetObject("text_jindu", UIObject.UIObjectType.Text);
        // The row text formats the activity's liststrid string with the tier total. The progress
        // text reads left/total, e.g. "300/1000".
        text_Item_1.SetText("#cfef00d" + string.Format(StringManager.GetString(m_LJXH_Info.liststrid.ToString()), item.total));
        text_jindu.SetText(item.left + "/" + item.total);

        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);

        // A per-row copy of the index, so each claim button sends its own row.
        int index_Btn = index;
        button_Get.m_pCallBack = () => { GetAward(index_Btn); };
        // Nothing to go to for spending: the tier just fills as diamonds are spent.
        button_Go.SetVisible(false);
        image_Go.SetVisible(false);
        text_Go.SetVisible(false);
        // Claim widgets appear only in state 2 and the claimed mark only in state 3; state 1 shows
        // neither.
        button_Get.SetVisible(item.show == 2);
        image_Get.SetVisible(item.show == 2);
        text_Get.SetVisible(item.show == 2);
        text_Get.SetText(StringManager.GetString("GUILD_LQU"));
        image_Get_Over.SetVisible(item.show == 3);
        if (item.show == 2)
        {
            // Any claimable row lights the red dot after the list is built.
            m_red_bool = true;
        }
    }

    private void GetAward(int index_Btn)
    {
        CS_ActivityGetEnc message = new CS_ActivityGetEnc();
        message.avtid = m_LJXH_Info.id;
        // The row's no is sent, not its position, and the answer is matched back by no.
        message.no = m_LJXH_Info.listitem[index_Btn].no;
        Network.Send(message);
    }

    /// <summary>
    /// Claim answer: shows the tier's rewards and asks for the activity again.
    /// </summary>
    private void OnUpdateGetLeiJiXH(GaldevioPacket p)
    {
        SC_ActivityGetEncRet request = new SC_ActivityGetEncRet(p);
        // Answers for another activity, or arriving before any activity is shown, are ignored.
        if (m_LJXH_Info == null || request.avtid != m_LJXH_Info.id)
        {
            return;
        }
        List<UIGetRewards.RewardInfo> appendReward = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < m_LJXH_Info.listitem.Count; i++)
        {
            // The claimed row is found by no; only the first match is used.
            if (m_LJXH_Info.listitem[i].no != request.no)
            {
                continue;
            }
            List<OneReward> listOneReward = m_LJXH_Info.listitem[i].reward;
            for (int k = 0; k < listOneReward.Count; k++)
            {
                UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                rewardInfo.id = listOneReward[k].defineid;
                rewardInfo.itemtype = (byte)listOneReward[k].RewardType;
                rewardInfo.num = listOneReward[k].count;
                appendReward.Add(rewardInfo);
            }
            // Marked claimed locally, and m_LJXH_Info is the object held in ActivityManage's list,
            // so the redraw below already shows it claimed before fresh data arrives.
            m_LJXH_Info.listitem[i].show = 3;
            break;
        }
        // When no row matches, an empty reward list is shown.
        UIGetRewards.ShowResult(appendReward);

        // Asks the server for the activity again so progress and states are refreshed.
        CS_ActivityDataList msg = new CS_ActivityDataList();
        msg.avtid = request.avtid;
        Network.Send(msg);
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    protected override void OnDestroy()
    {
        // Drops this screen from ActivityManage before the panel is destroyed.
        ActivityManage.setActivityDataLeiJiXH(null);
        m_uiPanel.Destroy();
    }
}
