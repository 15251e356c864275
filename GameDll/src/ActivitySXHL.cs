/*
 * Builds a seven-day reward panel from ActivityManage.m_ActivitySXHLData. dealDataList draws the
 * unbind total as digit images and then calls createList, which fills seven rows ordered from the
 * current day onward. Each row's state comes from its per-day list entry compared with indexDay.
 * judgeRed drives an external red-dot image that is passed in through setRedImg, and the static
 * m_ShowShangXianHLRed, shared by all instances, is cleared once the panel has been created.
 * dealDataList and setActivityId need the panel that OnCreate builds.
 */
using System.Collections.Generic;

internal class ActivitySXHL : IGameUI<ActivitySXHL>
{

    /// <summary>
    /// Starts true and is set false at the end of OnCreate. judgeRed applies it last, so this flag
    /// decides whether the dot ends up visible.
    /// </summary>
    internal static bool m_ShowShangXianHLRed = true;
	protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiActivityshangxianhongli.xml");

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);

        // Both arrow effects are loaded hidden, and judgeArrowShow shows them according to the
        // scroll position.
        m_ListArrowObj.LoadUIEffect(111);
        m_ListShangObj.LoadUIEffect(112);

        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        // 特效
        UIObject3D titleEffect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        titleEffect.LoadUIEffect(71);


        // Runs before m_ShowShangXianHLRed is cleared, so the judgeRed call inside createList
        // still sees the earlier flag value.
        dealDataList();

        m_ShowShangXianHLRed = false;
    }
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        // Rebuilds the whole panel, including the row list, which createList clears first.
        dealDataList();
    }

    // 红点
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        // Applies the current shared flag straight away, so the dot matches the present state as
        // soon as the image is handed in.
        judgeRed(m_ShowShangXianHLRed);
    }

    // 判断红点
    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
            return;

        // indexDay is 1-based, so day 3 reads list[2]. indexDay must be at least 1 and must fall
        // within the list.
        int index_Day = (int)(ActivityManage.m_ActivitySXHLData.indexDay - 1);

        if (ActivityManage.m_ActivitySXHLData.list[index_Day] == 0)
            red_bool = true;
        else
            red_bool = false;

        // The second SetVisible call overrides this one, so the shown state follows
        // m_ShowShangXianHLRed rather than red_bool.
        m_red_Img.SetVisible(red_bool);
        m_red_Img.SetVisible(m_ShowShangXianHLRed);
    }



    internal void dealDataList()
    {

        // 标题
        UIImage Image_Title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // 时间
        int day_All = 0;
        // Only the unbind value feeds the digit images. The title image fetched above is not
        // changed here.
        day_All = (int)ActivityManage.m_ActivitySXHLData.unbind;



        UIImage Image_Dat_Ge = (UIImage)m_uiPanel.GetObject("sxhl_sz_ge", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Shi = (UIImage)m_uiPanel.GetObject("sxhl_sz_shi", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Bai = (UIImage)m_uiPanel.GetObject("sxhl_sz_bai", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Qian = (UIImage)m_uiPanel.GetObject("sxhl_sz_qian", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Wan = (UIImage)m_uiPanel.GetObject("sxhl_sz_wan", UIObject.UIObjectType.Image);

        UIImage Image_Dat_Ge_1 = (UIImage)m_uiPanel.GetObject("sxhl_sz_ge1", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Shi_1 = (UIImage)m_uiPanel.GetObject("sxhl_sz_shi1", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Bai_1 = (UIImage)m_uiPanel.GetObject("sxhl_sz_bai1", UIObject.UIObjectType.Image);
        UIImage Image_Dat_Qian_1 = (UIImage)m_uiPanel.GetObject("sxhl_sz_qian1", UIObject.UIObjectType.Image);
        // Below 10000, the four-digit image set and backgrounds 5 to 8 are shown. From 10000 up,
        // the five-digit set and backgrounds 0 to 4 replace them.
        if (day_All < 10000)
        {
            Image_Dat_Ge.SetVisible(false);
            Image_Dat_Shi.SetVisible(false);
            Image_Dat_Bai.SetVisible(false);
            Image_Dat_Qian.SetVisible(false);
            Image_Dat_Wan.SetVisible(false);

            m_uiPanel.SetObjectVisible("sxhl_sz_beijing0", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing1", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing2", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing3", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing4", false);

            Image_Dat_Ge_1.SetVisible(true);
            Image_Dat_Shi_1.SetVisible(true);
            Image_Dat_Bai_1.SetVisible(true);
            Image_Dat_Qian_1.SetVisible(true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing5", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing6", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing7", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing8", true);

        }
        else
        {
            Image_Dat_Ge.SetVisible(true);
            Image_Dat_Shi.SetVisible(true);
            Image_Dat_Bai.SetVisible(true);
            Image_Dat_Qian.SetVisible(true);
            Image_Dat_Wan.SetVisible(true);

            m_uiPanel.SetObjectVisible("sxhl_sz_beijing0", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing1", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing2", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing3", true);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing4", true);

            Image_Dat_Ge_1.SetVisible(false);
            Image_Dat_Shi_1.SetVisible(false);
            Image_Dat_Bai_1.SetVisible(false);
            Image_Dat_Qian_1.SetVisible(false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing5", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing6", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing7", false);
            m_uiPanel.SetObjectVisible("sxhl_sz_beijing8", false);
        }

        // Each digit is found by integer division and remainder and loaded as "hd_Num" plus that
        // digit, while unused high places get "hd_Num0". For 357, Bai gets 357/100 = 3, Shi gets
        // 357%100/10 = 5, Ge gets 7 and Qian gets 0, so the display reads 0357.
        if (day_All < 10)
        {
            Image_Dat_Ge_1.Load("hd_Num" + day_All);
            Image_Dat_Shi_1.Load("hd_Num0");
            Image_Dat_Bai_1.Load("hd_Num0");
            Image_Dat_Qian_1.Load("hd_Num0");
        }
        else if (day_All >= 10 && day_All < 100)
        {
            Image_Dat_Shi_1.Load("hd_Num" + day_All / 10);
            Image_Dat_Ge_1.Load("hd_Num" + day_All % 10);
            Image_Dat_Bai_1.Load("hd_Num0");
            Image_Dat_Qian_1.Load("hd_Num0");
        }
        else if (day_All >= 100 && day_All < 1000)
        {
            Image_Dat_Bai_1.Load("hd_Num" + day_All / 100);
            Image_Dat_Shi_1.Load("hd_Num" + day_All % 100 / 10);
            Image_Dat_Ge_1.Load("hd_Num" + day_All % 100 % 10);
            Image_Dat_Qian_1.Load("hd_Num0");
        }
        else if (day_All >= 1000 && day_All < 10000)
        {
            Image_Dat_Qian_1.Load("hd_Num" + day_All / 1000);
            Image_Dat_Bai_1.Load("hd_Num" + day_All % 1000 / 100);
            Image_Dat_Shi_1.Load("hd_Num" + day_All % 1000 % 100 / 10);
            Image_Dat_Ge_1.Load("hd_Num" + day_All % 1000 % 100 % 10);
        }
        else if (day_All >= 10000 && day_All < 100000)
        {
            // For 42815, Wan gets 4, Qian gets 2815/1000 = 2, Bai gets 815/100 = 8, Shi gets 15/10
            // = 1 and Ge gets 5.
            Image_Dat_Wan.Load("hd_Num" + day_All / 10000);
            Image_Dat_Qian.Load("hd_Num" + day_All % 10000 / 1000);
            Image_Dat_Bai.Load("hd_Num" + day_All % 10000 % 1000 / 100);
            Image_Dat_Shi.Load("hd_Num" + day_All % 10000 % 1000 % 100 / 10);
            Image_Dat_Ge.Load("hd_Num" + day_All % 10000 % 1000 % 100 % 10);
        }


        createList();
    }
    void createList()
    {
        // Reset on every rebuild and passed to judgeRed, which replaces it with its own per-day
        // check.
        m_red_bool = false;
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        m_list_Award.Clear();

        // 排序
        List<int> sort_All = new List<int>();
        List<int> sort_High = new List<int>();
        List<int> sort_Low = new List<int>();

        // Days before the current one go last. With indexDay 3, days 0 and 1 are earlier, so the
        // rows are ordered 2, 3, 4, 5, 6, 0, 1.
        for (int i = 0; i < 7; i++)
        {
            if (i < ActivityManage.m_ActivitySXHLData.indexDay - 1)
            {
                sort_High.Add(i);
            }
            else
            {
                sort_Low.Add(i);
            }
        }

        sort_All.AddRange(sort_Low);
        sort_All.AddRange(sort_High);


        UIList.Element element;
        for (int i = 0; i < sort_All.Count; i++)
        {
            // Each row is added from template 0 and filled for its day index, not for its position
            // in the list.
            element = m_list_Award.AddLine(0);


            createItem(element, sort_All[i]);
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000);
        judgeRed(m_red_bool);
    }

    void createItem(UIList.Element element, int index)
    {

        UIText Text_Item_Dec_1;
        UIText Text_Item_Dec_2;
        UIIcon Icon_Item;
        UIText Text_Item_Num;
        uint itemTypeID;
        uint itemID;
        uint num;

        Text_Item_Dec_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        Text_Item_Dec_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);

        // Day labels are 1-based, so index 0 reads as day 1. The second text, filled with the
        // mission score, shows only on the current day's row.
        Text_Item_Dec_1.SetText(string.Format(StringManager.GetString("SHANGXIANHONGLI_1"), index + 1));
        Text_Item_Dec_2.SetText(string.Format(StringManager.GetString("SHANGXIANHONGLI_2"), MissionManager.m_MissionData.Score));

        if (ActivityManage.m_ActivitySXHLData.indexDay == index + 1)
        {
            Text_Item_Dec_2.SetVisible(true);
        }
        else
        {
            Text_Item_Dec_2.SetVisible(false);
        }
        Icon_Item = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        Text_Item_Num = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        // Every row shows the same reward, looked up as type 51 with item id 0. Only the displayed
        // amount changes from day to day.
        itemTypeID = 51;
        itemID = 0;
        num = 0;

        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemTypeID, itemID);

        Icon_Item.LoadItem(rewardItem);
        Icon_Item.m_pCallBack = delegate ()
        {
            showAwardsInfo(rewardItem);
        };

        // The amount is 100 times the 1-based day, from 100 on day 1 to 700 on day 7. Any other
        // index leaves it at 0.
        switch (index)
        {
            case 0:
                num = 100;
                break;
            case 1:
                num = 200;
                break;
            case 2:
                num = 300;
                break;
            case 3:
                num = 400;
                break;
            case 4:
                num = 500;
                break;
            case 5:
                num = 600;
                break;
            case 6:
                num = 700;
                break;
        }
        Text_Item_Num.SetText("x" + num);



        UIButton Button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIText Text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        Text_Go.SetVisible(false);
        UIImage Image_Get_Not = (UIImage)element.m_Collection.GetObject("image_Get_Not", UIObject.UIObjectType.Image);
        UIImage Image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIImage Image_Not_Open = (UIImage)element.m_Collection.GetObject("image_Not_Open", UIObject.UIObjectType.Image);

        // All state images and the button start hidden, so at most one state shows per row below.
        // An entry other than 0 or 1 leaves them all hidden.
        Image_Get_Not.SetVisible(false);
        Image_Get_Over.SetVisible(false);
        Image_Not_Open.SetVisible(false);

        int index_Btn = index;
        Button_Go.m_pCallBack = delegate ()
        {
            GotoMission(index_Btn);
        };
        Button_Go.SetVisible(false);

        // An unclaimed entry (0) splits three ways by comparing the 1-based day with indexDay. A
        // later day shows the not-open image, the current day shows the go button and its text,
        // and an earlier day shows image_Get_Not.
        if (ActivityManage.m_ActivitySXHLData.list[index] == 0)
        {
            if (ActivityManage.m_ActivitySXHLData.indexDay < index + 1)//当前时间小于
            {
                Image_Not_Open.SetVisible(true);
            }
            else if (ActivityManage.m_ActivitySXHLData.indexDay == index + 1)//当前天数
            {
                Text_Go.SetVisible(true);
                Text_Go.SetText(string.Format(StringManager.GetString("SHANGXIANHONGLI_4")));
                Button_Go.SetVisible(true);
            }
            else
            {
                Image_Get_Not.SetVisible(true);
            }
        }
        else if (ActivityManage.m_ActivitySXHLData.list[index] == 1)//已领取
        {
            Image_Get_Over.SetVisible(true);
        }
    }

    void GotoMission(int index_Btn)
    {

        // Opens the mission list first, then closes ActivityButMainBack through its own
        // OnClickClose.
        IGameUI<UIMission>.Instance().ShowMissions();
        IGameUI<ActivityButMainBack>.Instance(false).OnClickClose();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickShowGirl()
    {
        // Only one tip shows at a time, so a click while a UITalkTips instance exists does
        // nothing.
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            // Cycles the tip key through 1, 2 and 3. After key 3 the index becomes 4, and the next
            // click resets it to 1.
            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1 : m_nShowWordIndex;
            IGameUI<UITalkTips>.Instance().ShowTips(
                StringManager.GetString("LJDL_SHOW_GRIL_TIPS" + m_nShowWordIndex),
                m_objShowGirl.m_fAnimX + 320,
                m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;

            // Records the click time and marks the next action as special.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }

    // 判断滚轮上下按钮显示与否
    void judgeArrowShow()
    {
        // While the list is scrolling, both arrows are hidden. At rest, the up arrow shows once
        // the slider is at 1 or more, and the down arrow shows while at least 10 units of content
        // remain past the visible size.
        if (m_list_Award.m_Scroll.m_bRolling)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            if (m_list_Award.m_Scroll.m_fSlider < 1)
            {
                m_ListShangObj.SetVisible(false);
            }
            else
            {
                m_ListShangObj.SetVisible(true);
            }

            // For example, with list size 400, content size 600 and slider 150, 410 <= 450, so the
            // down arrow shows. At slider 200, 410 > 400 and the arrow hides.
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
        // Clears the activity data through setActivityDataLJDL before the panel is destroyed.
        ActivityManage.setActivityDataLJDL(null);
        m_uiPanel.Destroy();
    }
    UIPanel m_uiPanel = null;
    UIList m_list_Award = null;

    // 红点
    bool m_red_bool = false;
    UIImage m_red_Img = null;

    List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();
    ActivityOneItem m_LCSL_Info = null;


    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    uint m_Record_ActivityId = 0;

    uint m_nShowWordIndex = 1;

    #region 女孩对象相关
    float m_fActionTime = 0;
    bool m_bNextSpecial = false;
    string[] m_strActions = { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };
    #endregion


    UIObject3D m_objShowGirl = null;

    uint m_msg_no = 0;
}
