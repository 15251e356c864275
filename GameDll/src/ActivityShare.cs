/*
 * Shows a share-activity panel. OnCreate registers the reply handler for packet 5650, loads the
 * share rows from config/fenxiang.csv, builds the panel and arrow effects, and then calls
 * dealDataList. dealDataList takes the title and description from the activity config matching
 * ActivityButMain.m_Btn_ActivityId, stores the matching server entry in m_Rob_Info and rebuilds
 * one reward row per share row. A claim button sends CS_ActivityGetEnc; its reply shows the reward
 * and asks the server for fresh activity data. OnUpdate keeps the scroll arrows in step with the
 * list and cycles the animations of m_objShowGirl while it is loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityShare : IGameUI<ActivityShare>
{
    protected override void OnCreate()
    {
        Network.Register(5650, OnUpdateGetRob);
        if (null != m_FenxiangConfig)
        {
            m_FenxiangConfig = null;
        }
        
        CSVReader csv = new CSVReader("config/fenxiang.csv");
        // The share rows are reloaded from file each time the panel is created; their order sets
        // the row order in the list and the index each claim button sends.
        m_FenxiangConfig = new List<FenxiangConfig>();
        while (csv.NextLine())
        {
            FenxiangConfig config = new FenxiangConfig();
            config.m_defineid = csv.NextUInt();
            config.m_name = csv.NextString();
            config.m_condition = csv.NextString();
            config.m_reward = csv.NextString();
            config.m_info = csv.NextString();
            config.m_share = csv.NextString();
            config.m_sharelink = csv.NextString();
            m_FenxiangConfig.Add(config);
        }
        

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityShare.xml");
        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0f);

        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_ListArrowObj.LoadUIEffect(111, 0f);
        m_ListShangObj.LoadUIEffect(112, 0f);
        // Both arrows start hidden; judgeArrowShow sets them again every frame.
        m_ListArrowObj.SetVisible(false);
        m_ListShangObj.SetVisible(false);

        //放在最后的原因是：把需要的东西都加载好，再调用该函数创建活动
       dealDataList(ActivityManage.m_ActivityDataList);
      
    }
    /// <summary>
    /// 设置活动ID
    /// </summary>
    /// <param name="activityId"></param>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        // Rebuilds the title, description, m_Rob_Info and the list from the current ActivityManage
        // data, so each call redraws the whole panel.
        dealDataList(ActivityManage.m_ActivityDataList);
        
    }
    /// <summary>
    /// 设置红点提示
    /// </summary>
    /// <param name="red_Img"></param>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
    }
    internal void judgeRed(bool red_bool)
    {
        // Does nothing until setRedImg has supplied an image.
        if (null == m_red_Img)
        {
            return;
        }
        m_red_Img.SetVisible(red_bool);
    }

    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        UIImage title_img = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // This loop has no break, so if several config rows share the selected id, the last one
        // sets the title and m_Activity_Type.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                title_img.Load(ActivityButMain.m_Activity_Config[i].title, false);
                m_Activity_Type = ActivityButMain.m_Activity_Config[i].activitytype;
            }
        }

        // Registers this panel with ActivityManage; OnDestroy clears it again by passing null.
        ActivityManage.setActivityDataShare(this);

        UIText text_Top_1 = (UIText)m_uiPanel.GetObject("text_Top_1", UIObject.UIObjectType.Text);


        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {

            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                text_Top_1.SetText(StringManager.GetString(ActivityButMain.m_Activity_Config[i].descstrid.ToString()));
                break;
            }
        }

        // Only entries of type 500, 600, 700, 800, 900 or 1000 whose id is the selected activity
        // are taken, and a later match replaces an earlier one. With no match, m_Rob_Info keeps
        // its previous value, which is null on first use.
        for (int i = 0; i < ActivityDataList.Count; i ++)
        {
            if(ActivityDataList[i].avttype == 500 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)//抢礼包
            {
                m_Rob_Info = ActivityDataList[i];
            }
            else if (ActivityDataList[i].avttype == 600 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)//抽奖
            {
                m_Rob_Info = ActivityDataList[i];
            }
            else if (ActivityDataList[i].avttype == 700 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
            }
            else if (ActivityDataList[i].avttype == 800 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
            }
            else if (ActivityDataList[i].avttype == 900 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)//坐骑抽奖
            {
                m_Rob_Info = ActivityDataList[i];
            }
            else if (ActivityDataList[i].avttype == 1000 && ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId)
            {
                m_Rob_Info = ActivityDataList[i];
            }
        }

        createList();
    }

    /// <summary>
    /// 创建列表
    /// </summary>
    private void createList()
    {
        // Clears rows left by an earlier call so a refresh does not append duplicate lines.
        if (null != m_list_Award)
        {
            m_list_Award.Clear();
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        
        UIList.Element element = null;

        for (int i = 0; i < m_FenxiangConfig.Count; i++)
        {
            element = m_list_Award.AddLine(0, false, true, -1);
            String rewardStr = m_FenxiangConfig[i].m_reward;
            OneReward reward = changeToReward(rewardStr);
            createItem(element, reward, i);
        }
        
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000.0f, GameRoot.m_uGameFrame + 1);
    }

    /// <summary>
    /// Parses a reward string of the form type-defineid-count: "1-2001-5" gives RewardType 1,
    /// defineid 2001 and count 5. Parts after the third are ignored, fewer than three parts give
    /// null, and a non-numeric part makes Convert.ToUInt32 throw a FormatException.
    /// </summary>
    internal OneReward changeToReward(String rewardStr)
    {
        string[] strShow = rewardStr.Split('-');
        if (strShow.Length < 3)
        {
            return null;
        }

        OneReward oneReward = new OneReward();

        oneReward.defineid = Convert.ToUInt32(strShow[1]);
        oneReward.count = Convert.ToUInt32(strShow[2]);
        oneReward.RewardType = Convert.ToUInt32(strShow[0]);

        return oneReward;
    }

    /// <summary>
    /// Fills one list row with the reward icon and "X" plus the count, the row name from the share
    /// config, and two buttons. The index is both the config row and the position in
    /// m_Rob_Info.listitem that GetAward sends, so the two lists must be in the same order.
    /// </summary>
    private void createItem(UIList.Element element, OneReward reward, int index)
    {
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIText text_Icon_Num_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);

        uint type = reward.RewardType;
        uint defineId = reward.defineid;
        uint num = reward.count;
        var rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, defineId);
        icon_Award_1.LoadItem(rewardItem, true);
        icon_Award_1.m_pCallBack = delegate() {
            showAwardsInfo(rewardItem);
        };
        text_Icon_Num_1.SetText("X" + num.ToString());
        icon_Award_1.SetVisible(true);
        text_Icon_Num_1.SetVisible(true);

        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Item_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
        text_Item_1.SetText(m_FenxiangConfig[index].m_name);
        text_Item_2.SetText(String.Format(StringManager.GetString("FENXIANG_0")
            , num));

        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);

        

        int index_Btn = index;
        button_Get.m_pCallBack = delegate()
        {
            GetAward(index_Btn);
        };

        button_Go.m_pCallBack = () =>
        {
            OnBtnGoRob();
        };
    }
    /// <summary>
    /// 跳转
    /// </summary>
    private void OnBtnGoRob()
    {
        // Every config row that matches the selected activity triggers a jump; a jump id with no
        // Getway entry is skipped.
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++)
        {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId)
            {
                Getway.Config config = Getway.GetWay(ActivityButMain.m_Activity_Config[i].jump);
                if (null != config)
                {
                    Getway.GoTo(config, null, true);
                }
            }
        }
    }

    private void GetAward(int index_Btn)
    {
        // Sends the activity id with the item number found at the same index in
        // m_Rob_Info.listitem; the server's answer is handled in OnUpdateGetRob.
        CS_ActivityGetEnc enc = new CS_ActivityGetEnc();

        enc.avtid = m_Rob_Info.id;
        enc.no = m_Rob_Info.listitem[index_Btn].no;
        Network.Send(enc);
    }

    /// <summary>
    /// 抽取成功
    /// </summary>
    /// <param name="p"></param>
    private void OnUpdateGetRob(GaldevioPacket p)
    {
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet data = new SC_ActivityGetEncRet(p);
        // An encno above 10 ends handling without showing anything.
        if (data.encno > 10)
        {//达到领取上限
            return;
        }
        else if (data == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }
        uint activityId = data.avtid;
        uint index = data.no;

        List<OneReward> reward = null;
        // The reward is found by item number, not by list position, so this lookup does not depend
        // on the order of the server list.
        for (int i = 0; i < m_Rob_Info.listitem.Count; i++)
        {
            if (m_Rob_Info.listitem[i].no == index)
            {
                reward = m_Rob_Info.listitem[i].reward;
                break;
            }
        }

        List<UIGetRewards.RewardInfo> m_Porps = new List<UIGetRewards.RewardInfo>();

        for (int i = 0; i < reward.Count; i++)
        {
            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
            rewardInfo.id = reward[i].defineid;
            rewardInfo.itemtype = (byte)reward[i].RewardType;
            rewardInfo.num = reward[i].count;
            m_Porps.Add(rewardInfo);
        }
        UIGetRewards.ShowResult(m_Porps);

        // After the rewards are shown, the activity's data is requested again for the returned
        // activity id.
        CS_ActivityDataList msg = new CS_ActivityDataList();
        msg.avtid = activityId;
        Network.Send(msg);
        
    }


    internal override void OnUpdate()
    {
        judgeArrowShow();

        //人物动作处理
        if (null != m_objShowGirl && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            // m_fActionTime is the game time at which the current clip ends; nothing new is played
            // until it has passed.
            if (GameRoot.m_fTimeSinceGameStart - m_fActionTime > 0)
            {
                if (m_bNextSpecial)
                {
                    // Random.Range with int bounds excludes the upper bound, so this picks one of
                    // the special clips at indices 1 to 4.
                    int iRandomIndex = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[iRandomIndex], 0f, 0f, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[iRandomIndex]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0f, 0f, false);
                    // The idle clip stays for a random 4 to 6 seconds before the next special
                    // clip, so idle and special clips alternate.
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4f, 6f);
                    m_bNextSpecial = true;
                }
            }
        }
    }

    /// <summary>
    /// 判断下拉箭头是否需要显示
    /// </summary>
    private void judgeArrowShow()
    {
        // Both arrows are hidden while the list is scrolling.
        if (m_list_Award.m_Scroll.m_bRolling == true)
        {
            m_ListArrowObj.SetVisible(false);
            m_ListShangObj.SetVisible(false);
        }
        else
        {
            // m_ListShangObj shows once the slider has moved at least 1 from the top.
            if (m_list_Award.m_Scroll.m_fSlider < 1)
            {
                m_ListShangObj.SetVisible(false);
            }

            else
            {
                m_ListShangObj.SetVisible(true);
            }

            // m_ListArrowObj shows while more than 10 units of content lie below the view. With
            // m_fListSize 400 and m_fElementSize 600, a slider of 150 gives 410 <= 450 and shows
            // it. A slider of 200 gives 410 <= 400 and hides it.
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


    void OnClickShowGirl()
    {
        // Opens a talk tip only when none is open. The tip key cycles SHARE_SHOW_GRIL_TIPS1, 2, 3
        // and back to 1, because the index is reset once it passes 3.
        if (null == IGameUI<UITalkTips>.Instance(false))
        {

            m_nShowWordIndex = m_nShowWordIndex > 3 ? 1 : m_nShowWordIndex;

            IGameUI<UITalkTips>.Instance(true).ShowTips(StringManager.GetString("SHARE_SHOW_GRIL_TIPS" + m_nShowWordIndex),m_objShowGirl.m_fAnimX + 320, m_objShowGirl.m_fAnimY + 340);
            m_nShowWordIndex++;
            // Setting the action time to now and m_bNextSpecial to true makes the next OnUpdate
            // start a special clip at once.
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    private void showAwardsInfo(Item.Config rewardItem)
    {
       
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }
    
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataShare(null);
        m_uiPanel.Destroy();
    }

    UIPanel m_uiPanel = null;

    UIList m_list_Award = null;

    List<ActivityOneItem> m_Rob_List = new List<ActivityOneItem>();
    private ActivityOneItem m_Rob_Info = null;


    bool m_red_bool = false;    // 用于判断是否需要显示红点,默认是false
    UIImage m_red_Img = null;


    //记录之前的id防止，触发GM不能刷新问题
    uint m_Record_ActivityId = 0;

    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0f;
    private bool m_bNextSpecial = false;
    /// <summary>
    /// Index 0 is the idle clip played between specials; indices 1 to 4 are the special clips
    /// OnUpdate chooses from.
    /// </summary>
    private string[] m_strActions = new string[] {
        "daiji_zhanli",  // 0
        "daiji_zhanli_teshu",   // 1
        "shop_daiji1",  // 2
        "shop_daiji2",  // 3
        "shop_daiji3",  // 4
    };

    private UIObject3D m_objShowGirl = null;

    //  活动类型
    internal uint m_Activity_Type = 0;

    //定义分享按钮
    internal List<FenxiangConfig> m_FenxiangConfig = null;
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    /// <summary>
    /// One row of config/fenxiang.csv; fields are read in declaration order, so the file's columns
    /// must follow the same order.
    /// </summary>
    internal class FenxiangConfig
    {
        internal uint m_defineid;
        internal string m_name;
        internal string m_condition;
        internal string m_reward;
        internal string m_info;
        internal string m_share;
        internal string m_sharelink;

    };
}
