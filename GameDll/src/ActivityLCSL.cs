/*
 * Shows the tiered reward rows of the type-300 activity whose id equals
 * ActivityButMain.m_Btn_ActivityId. Each row lists its rewards and its progress, plus a go, claim
 * or claimed state. dealDataList picks the activity entry from ActivityManage.m_ActivityDataList
 * and fills the title and times, then createList reorders the entry's rows and builds one list
 * line per row through createItem. A claim button sends CS_ActivityGetEnc. The reply, handled by
 * OnUpdateGetLeiChnong, shows the rewards, asks the server for fresh data, lowers the local left
 * count in the shared list and rebuilds the panel. OnCreate must run first, because OnUpdate reads
 * the list that createList assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ActivityLCSL:IGameUI<ActivityLCSL> {
    private UIPanel m_uiPanel = null;
    private UIList m_list_Award = null;
    private List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();
    private ActivityOneItem m_LCSL_Info = null;
    private bool m_red_bool = false;

    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;

    private uint m_nShowWordIndex = 1; /// 表白文字
    /// 看板娘
    private UIObject3D m_objShowGirl = null;
    /// 看板娘动作
    private string[] m_strActions = {"daiji_zhanli","daiji_zhanli_teshu","shop_daiji1","shop_daiji2","shop_daiji3"};
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;

    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    
    /// <summary>
    /// Order matters here: the reply handler is registered before any claim can be sent, the panel
    /// is created before anything is looked up in it, and dealDataList runs last because it fills
    /// controls of this panel.
    /// </summary>
    protected override void OnCreate() {
        // Replies to the claim request sent by GetAward arrive here, in OnUpdateGetLeiChnong.
        Network.Register(5650,OnUpdateGetLeiChnong);
        
        m_uiPanel = UIManager.CreatePanel( "ui/uiActivityLCSL.xml" );

        UIObject3D titleEffect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        titleEffect.LoadUIEffect(71, 0);
        
        m_ListArrowObj = (UIObject3D)m_uiPanel.GetObject( "imgjiantouxia1", UIObject.UIObjectType.Object3D );
        m_ListShangObj = (UIObject3D)m_uiPanel.GetObject( "imgjiantoushang1", UIObject.UIObjectType.Object3D );
        m_ListArrowObj.LoadUIEffect( 111, 0f );
        m_ListShangObj.LoadUIEffect( 112, 0f );
        // Both arrow effects start hidden; judgeArrowShow decides their visibility on every later
        // frame.
        m_ListArrowObj.SetVisible( false );
        m_ListShangObj.SetVisible( false );
        
        dealDataList (ActivityManage.m_ActivityDataList);
        
    }
    /// <summary>
    /// Stores the id and rebuilds the whole panel; the rebuild still selects the activity by
    /// ActivityButMain.m_Btn_ActivityId.
    /// </summary>
    internal void setActivityId (uint activityId) {
        m_Record_ActivityId = activityId;
        dealDataList (ActivityManage.m_ActivityDataList);
    }
    
    internal void setRedImg(UIImage red_Img){
        m_red_Img = red_Img;
    }
    
    /// <summary>
    /// Does nothing until setRedImg has supplied an image, so the badge can be set safely before it
    /// is wired.
    /// </summary>
    internal void judgeRed(bool red_bool){
        if (m_red_Img == null) {
            return;
        }
        m_red_Img.SetVisible( red_bool );
    }
    
    /// <summary>
    /// Rebuilds the whole panel from the given activity list: title image, texts, both end times
    /// and every reward row. It registers this instance with ActivityManage on each call.
    /// </summary>
    internal void dealDataList (List<ActivityOneItem> ActivityDataList) {

        /// 图片
        UIImage title = (UIImage)m_uiPanel.GetObject("title", UIObject.UIObjectType.Image);
        // This loop has no break, so if several config entries share the id, the title of the last
        // one is loaded; the text loop below stops at the first match.
        for( int i=0; i<ActivityButMain.m_Activity_Config.Count; i++ )
        {
            if( ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId )
            {
                title.Load(ActivityButMain.m_Activity_Config[i].title,false);
            }
        }
        
        ActivityManage.setActivityDataLCSL(this);
        UIText text_Title = (UIText)m_uiPanel.GetObject( "text_Title", UIObject.UIObjectType.Text );
        UIText text_Top_1 = (UIText)m_uiPanel.GetObject( "text_Top_1", UIObject.UIObjectType.Text );
        for (int i = 0; i < ActivityButMain.m_Activity_Config.Count; i++) {
            if (ActivityButMain.m_Activity_Config[i].defineid == ActivityButMain.m_Btn_ActivityId) {
                text_Title.SetText (StringManager.GetString (ActivityButMain.m_Activity_Config[i].titlestrid.ToString ()));
                text_Top_1.SetText (StringManager.GetString (ActivityButMain.m_Activity_Config[i].descstrid.ToString ()));
                break;
            }
        }
        
        // Only an entry with avttype 300 and the selected id is taken, and a later match
        // overwrites an earlier one. If nothing matches, m_LCSL_Info keeps its previous value, and
        // it must be non-null for the time code below.
        for (int i = 0; i < ActivityDataList.Count; i++) {         
            if (ActivityDataList[i].avttype == 300u &&
                ActivityDataList[i].id == ActivityButMain.m_Btn_ActivityId) {
                m_LCSL_Info = ActivityDataList[i];
            }
        }
        
          /// 时间
        UIText text_Time_1 = (UIText)m_uiPanel.GetObject( "text_Time_1", UIObject.UIObjectType.Text );
        UIText text_Time_2 = (UIText)m_uiPanel.GetObject( "text_Time_2", UIObject.UIObjectType.Text );
        TimeSpan ts = RoleInfo.getServerTimeSpan(m_LCSL_Info.endtime);
        // The span's ticks are used as absolute DateTime ticks, counting from year 1, before
        // formatting.
        System.DateTime dt = new System.DateTime(ts.Ticks);
        string str = GameCommon.ChangeDateTimeToString(dt);
        if (dt.ToString("HH") == "00") {
            ts = RoleInfo.getServerTimeSpan(m_LCSL_Info.endtime);
            dt = new System.DateTime(ts.Ticks);
            str = GameCommon.ChangeDateTimeToString(dt);
        }
        // The leading tag sets the text colour; the second time, from encendtime, uses another
        // tag.
        text_Time_1.SetText("#c49ec33" + str);
        
        TimeSpan ts_Jieshu = RoleInfo.getServerTimeSpan(m_LCSL_Info.encendtime);
        System.DateTime dt_Jieshu = new System.DateTime(ts_Jieshu.Ticks);
        string str_Jieshu = GameCommon.ChangeDateTimeToString(dt_Jieshu);
        if (dt_Jieshu.ToString("HH") == "00") {
            ts_Jieshu = RoleInfo.getServerTimeSpan(m_LCSL_Info.encendtime);
            dt_Jieshu = new System.DateTime(ts_Jieshu.Ticks);
            str_Jieshu = GameCommon.ChangeDateTimeToString(dt_Jieshu);
        }
        text_Time_2.SetText("#cfef00d" + str_Jieshu);
        
        createList ();
    }
    
    /// 制作列表
    private void createList () {
        // Reset so that the badge reflects only the rows built in this pass; createItem sets it
        // when a row is claimable.
        m_red_bool = false;
        /// 把领取奖励的放在最上面，已领取完的放在最下面
        List<ActivityListItem> listItem = m_LCSL_Info.listitem;
        List<ActivityListItem> listItem_1 = new List<ActivityListItem>();
        List<ActivityListItem> listItem_2 = new List<ActivityListItem>();
        List<ActivityListItem> listItem_3 = new List<ActivityListItem>();
        // Stable three-way split by show: 2 goes first, 3 goes last and any other value stays in
        // the middle. For example, shows [1,3,2,1] become [2,1,1,3].
        for( int i=0; i<listItem.Count; i++ ){
            if (listItem[i].show == 2)
            {
                listItem_1.Add (listItem[i]);
            }
            else if (listItem[i].show == 3)
            {
                listItem_3.Add (listItem[i]);
            }
            else
            {
                listItem_2.Add (listItem[i]);
            }
        }
        // The reorder happens in place on the entry's own list, which is shared with
        // ActivityManage. List line i therefore matches listitem[i], the index that createItem and
        // GetAward use.
        listItem.Clear ();
        listItem.AddRange (listItem_1);
        listItem.AddRange (listItem_2);
        listItem.AddRange (listItem_3);
        m_LCSL_Info.listitem = listItem;
        /// 礼包
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);   
        m_list_Award.Clear();
        UIList.Element element = null;//点击addLine返回的Element,用来做相应的操作
        // The line template follows the reward count: 1 to 4 rewards use templates 0 to 3, and 0
        // or more than 4 rewards also use template 3.
        for (int i = 0; i < listItem.Count; i++) {
            if (listItem[i].reward.Count == 1) {
                element = m_list_Award.AddLine (0, false, true, -1);//添加成功后返回UIList.Element
            } else if (listItem[i].reward.Count == 2) {
                element = m_list_Award.AddLine (1, false, true, -1);
            } else if (listItem[i].reward.Count == 3) {
                element = m_list_Award.AddLine (2, false, true, -1);
            } else if (listItem[i].reward.Count == 4) {
                element = m_list_Award.AddLine (3, false, true, -1);
            } else {
                element = m_list_Award.AddLine (3, false, true, -1);
            }
            List<OneReward> reward = listItem[i].reward;
            createItem (element, reward, i);
        }
        m_list_Award.AdjustSize ();
        // Restarts the list animation from the next game frame, after all lines have been added
        // and sized.
        m_list_Award.ResetAnim (5000.0f, GameRoot.m_uGameFrame + 1);
        judgeRed (m_red_bool);
    }
    
    /// <summary>
    /// Fills one list line. It shows up to six reward slots, sets the progress texts, wires the
    /// buttons and switches the controls to match the row's show state.
    /// </summary>
    private void createItem (UIList.Element element, List<OneReward> reward, int index) {
        
        /// 创建奖励物品
        List<UIIcon> icon_Award = setItemIcon (element);
        List<UIText> text_Icon_Num = setItemIconNum (element);
        List<UIText> text_Icon_Name = setItemIconName (element);
        // reward.Count must not exceed six, and each slot used must exist in the chosen template.
        // The slot lists always hold six entries and contain null where the template lacks a
        // control.
        for( int j = 0; j < reward.Count; j++ ){
            uint RewardType = reward[j].RewardType;
            uint defineid = reward[j].defineid;
            uint count = reward[j].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineid );
            icon_Award[j].LoadItem( rewardItem, true );
            // rewardItem is declared inside the loop, so each icon's callback opens the details of
            // its own reward.
            icon_Award[j].m_pCallBack = () => {
                showAwardsInfo (rewardItem);
            };
            // Counts above one million are shown in units of ten thousand with a localized suffix,
            // using integer division. For example, 2,500,000 shows as x250 plus the suffix, while
            // exactly 1,000,000 is shown in full.
            if (count > 1000000) {
                count /= 10000;
                string str_Wan = string.Format(StringManager.GetString("WAN"));
                text_Icon_Num[j].SetText ("x" + count.ToString() + str_Wan);
            } else {
                text_Icon_Num[j].SetText ("x" + count.ToString());
            }
            text_Icon_Name[j].SetText (GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
            icon_Award[j].SetVisible (true);
            text_Icon_Num[j].SetVisible(true);
            text_Icon_Name[j].SetVisible(true);
        }
        
        UIText text_Item_1 = (UIText)element.m_Collection.GetObject("text_Item_1", UIObject.UIObjectType.Text);
        UIText text_Item_2 = (UIText)element.m_Collection.GetObject("text_Item_2", UIObject.UIObjectType.Text);
        text_Item_1.SetText ("#cfef00d" + string.Format(StringManager.GetString("LEIJICHONGZHI_1"), m_LCSL_Info.listitem[index].total));
        // left and total of the row are formatted into the localized pattern as its first and
        // second arguments.
        text_Item_2.SetText (string.Format(StringManager.GetString("LEIJICHONGZHI_2"), m_LCSL_Info.listitem[index].left, m_LCSL_Info.listitem[index].total));
        
        UIButton button_Go = (UIButton)element.m_Collection.GetObject("button_Go", UIObject.UIObjectType.Button);
        UIImage image_Go = (UIImage)element.m_Collection.GetObject("image_Go", UIObject.UIObjectType.Image);
        UIButton button_Get = (UIButton)element.m_Collection.GetObject("button_Get", UIObject.UIObjectType.Button);
        UIText text_Get = (UIText)element.m_Collection.GetObject("text_Get", UIObject.UIObjectType.Text);
        UIImage image_Get_Over = (UIImage)element.m_Collection.GetObject("image_Get_Over", UIObject.UIObjectType.Image);
        UIText text_Go = (UIText)element.m_Collection.GetObject("text_Go", UIObject.UIObjectType.Text);
        UIImage image_Get = (UIImage)element.m_Collection.GetObject("image_Get", UIObject.UIObjectType.Image);

        int index_Btn = index;
        // The captured index points into the reordered listitem, so the claim request carries the
        // no of the row that was clicked.
        button_Get.m_pCallBack = () => {
            GetAward (index_Btn);
        };
        button_Go.m_pCallBack = () => {
            OnBtnGoRob();
        };

        UIText text_jindu = (UIText)element.m_Collection.GetObject("text_jindu", UIObject.UIObjectType.Text);
        text_jindu.SetText (string.Format(StringManager.GetString("LEICHONGSONGLI_1"), m_LCSL_Info.listitem[index_Btn].left, m_LCSL_Info.listitem[index_Btn].total));
        // show 1 displays the go button, which opens the pay item list. Show 2 displays the claim
        // button and marks the badge. Show 3 displays only the claimed image. Any other value
        // leaves the template's default visibility.
        if (m_LCSL_Info.listitem[index_Btn].show == 1) {
            button_Go.SetVisible (true);
            image_Go.SetVisible (true);
            button_Get.SetVisible (false);
            image_Get.SetVisible (false);
            text_Get.SetVisible (false);
            image_Get_Over.SetVisible (false);
            text_Go.SetText (string.Format (StringManager.GetString ("LEICHONGSONGLI_0")));
            text_Go.SetVisible (true);
        } else if (m_LCSL_Info.listitem[index_Btn].show == 2) {
            button_Go.SetVisible (false);
            image_Go.SetVisible (false);
            button_Get.SetVisible (true);
            image_Get.SetVisible (true);
            text_Get.SetVisible (true);
            text_Get.SetText (string.Format (StringManager.GetString ("GUILD_LQU")));
            image_Get_Over.SetVisible (false);
            text_Go.SetVisible (false);
            m_red_bool = true;
        } else if (m_LCSL_Info.listitem[index_Btn].show == 3) {
            button_Go.SetVisible (false);
            image_Go.SetVisible (false);
            button_Get.SetVisible (false);
            image_Get.SetVisible (false);
            image_Get_Over.SetVisible (true);
            text_Get.SetVisible (false);
            text_Go.SetText (string.Format (StringManager.GetString ("GUILD_UYILINGQ")));
            text_Go.SetVisible (false);
        }

    }
    
    /// 前往充值
    private void OnBtnGoRob () {
        // Asks PayManager for the item list; nothing in this class waits for the answer.
        PayManager.RequestItemList ();
    }
    private void GetAward (int index_Btn) {
        // Sends the activity id and the row's no. The reply comes back through the handler
        // registered for 5650 in OnCreate.
        CS_ActivityGetEnc message = new CS_ActivityGetEnc ();
        message.avtid = m_LCSL_Info.id;
        message.no = m_LCSL_Info.listitem[index_Btn].no;
        Network.Send (message);
    }
    
    /// <summary>
    /// Returns all six icon slots in order and hides every one of them first, so slots that no
    /// reward fills stay hidden.
    /// </summary>
    private List<UIIcon> setItemIcon (UIList.Element element) {
        UIIcon icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_4 = (UIIcon)element.m_Collection.GetObject("icon_Award_4", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_5 = (UIIcon)element.m_Collection.GetObject("icon_Award_5", UIObject.UIObjectType.Icon);
        UIIcon icon_Award_6 = (UIIcon)element.m_Collection.GetObject("icon_Award_6", UIObject.UIObjectType.Icon);
        List<UIIcon> icon_Awards = new List<UIIcon> ();
        icon_Awards.Add(icon_Award_1);
        icon_Awards.Add(icon_Award_2);
        icon_Awards.Add(icon_Award_3);
        icon_Awards.Add(icon_Award_4);
        icon_Awards.Add(icon_Award_5);
        icon_Awards.Add(icon_Award_6);
        for (int i = 0; i < 6; i++) {
            if (icon_Awards[i] != null) {
                icon_Awards[i].SetVisible (false);
            }
        }
        return icon_Awards;
    }
    
    /// <summary>
    /// Returns the six count texts in slot order, all hidden, matching the icon list index for
    /// index.
    /// </summary>
    private List<UIText> setItemIconNum (UIList.Element element) {
        UIText num_Award_1 = (UIText)element.m_Collection.GetObject("text_Icon_Num_1", UIObject.UIObjectType.Text);
        UIText num_Award_2 = (UIText)element.m_Collection.GetObject("text_Icon_Num_2", UIObject.UIObjectType.Text);
        UIText num_Award_3 = (UIText)element.m_Collection.GetObject("text_Icon_Num_3", UIObject.UIObjectType.Text);
        UIText num_Award_4 = (UIText)element.m_Collection.GetObject("text_Icon_Num_4", UIObject.UIObjectType.Text);
        UIText num_Award_5 = (UIText)element.m_Collection.GetObject("text_Icon_Num_5", UIObject.UIObjectType.Text);
        UIText num_Award_6 = (UIText)element.m_Collection.GetObject("text_Icon_Num_6", UIObject.UIObjectType.Text);
        List<UIText> num_Awards = new List<UIText> ();
        num_Awards.Add(num_Award_1);
        num_Awards.Add(num_Award_2);
        num_Awards.Add(num_Award_3);
        num_Awards.Add(num_Award_4);
        num_Awards.Add(num_Award_5);
        num_Awards.Add(num_Award_6);
        for (int i = 0; i < 6; i++) {
            if (num_Awards[i] != null) {
                num_Awards[i].SetVisible (false);
            }
        }
        return num_Awards;
    }
    
    /// <summary>
    /// Returns the six name texts in slot order, all hidden, matching the icon list index for
    /// index.
    /// </summary>
    private List<UIText> setItemIconName (UIList.Element element) {
        UIText name_Award_1 = (UIText)element.m_Collection.GetObject("text_Icon_Name_1", UIObject.UIObjectType.Text);
        UIText name_Award_2 = (UIText)element.m_Collection.GetObject("text_Icon_Name_2", UIObject.UIObjectType.Text);
        UIText name_Award_3 = (UIText)element.m_Collection.GetObject("text_Icon_Name_3", UIObject.UIObjectType.Text);
        UIText name_Award_4 = (UIText)element.m_Collection.GetObject("text_Icon_Name_4", UIObject.UIObjectType.Text);
        UIText name_Award_5 = (UIText)element.m_Collection.GetObject("text_Icon_Name_5", UIObject.UIObjectType.Text);
        UIText name_Award_6 = (UIText)element.m_Collection.GetObject("text_Icon_Name_6", UIObject.UIObjectType.Text);
        List<UIText> name_Awards = new List<UIText> ();
        name_Awards.Add(name_Award_1);
        name_Awards.Add(name_Award_2);
        name_Awards.Add(name_Award_3);
        name_Awards.Add(name_Award_4);
        name_Awards.Add(name_Award_5);
        name_Awards.Add(name_Award_6);
        for (int i = 0; i < 6; i++) {
            if (name_Awards[i] != null) {
                name_Awards[i].SetVisible (false);
            }
        }
        return name_Awards;
    }
    
    /// 发来消息通知领取累充成功
    private void OnUpdateGetLeiChnong( GaldevioPacket p ) {
        
        Debug.Log("OnUpdateDuihuan");
        SC_ActivityGetEncRet request = new SC_ActivityGetEncRet( p );
        // Replies with encno above 10 are ignored before any lookup is done.
        if (request.encno > 10) {
            return;
        }
        if (request == null)
        {
            Debug.Log("OnUpdateGetRob data == null");
            return;
        }
        uint avtid = request.avtid;
        uint no = request.no;
        List<OneReward> listOneReward = null;
        // The reward list is found by the reply's no in the current m_LCSL_Info, so the row must
        // still be present there.
        for( int i=0; i<m_LCSL_Info.listitem.Count; i++ )
        {
            if( m_LCSL_Info.listitem[i].no == no ) {
                listOneReward = m_LCSL_Info.listitem[i].reward;
                break;
            }
        }
        // Copies each reward's defineid, type (narrowed to a byte) and count into the format that
        // the result popup takes.
        List<UIGetRewards.RewardInfo> appendReward = new List<UIGetRewards.RewardInfo>();
        for (int k = 0; k < listOneReward.Count; k++) {
            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
            rewardInfo.id = listOneReward[k].defineid;
            rewardInfo.itemtype = (byte)listOneReward[k].RewardType;
            rewardInfo.num = listOneReward[k].count;
            appendReward.Add(rewardInfo);
        }
        
        UIGetRewards.ShowResult(appendReward);
        
        // Requests fresh data for the activity from the server, while the local count is also
        // changed right away below.
        CS_ActivityDataList msg = new CS_ActivityDataList();
        msg.avtid = avtid;
        Network.Send (msg);
        // Lowers left of the matching row in the shared data and rebuilds the panel at once.
        // Because the rebuild follows each match, it runs once for every activity entry that has
        // this id and a row with this no.
        for (int i = 0; i < ActivityManage.m_ActivityDataList.Count; i++) {
            if (ActivityManage.m_ActivityDataList[i].id == avtid) {
                
                for (int j = 0; j < ActivityManage.m_ActivityDataList[i].listitem.Count; j++) {
                    if (ActivityManage.m_ActivityDataList[i].listitem[j].no == no) {
                        ActivityManage.m_ActivityDataList[i].listitem[j].left -= 1;
                        dealDataList (ActivityManage.m_ActivityDataList);
                        break;
                    }
                }
                
            }
        }
    }
    
    /// <summary>
    /// Runs every frame; judgeArrowShow relies on m_list_Award, which createList assigns during
    /// OnCreate.
    /// </summary>
    internal override void OnUpdate()
    {
        judgeArrowShow ();

        if (m_objShowGirl != null && m_objShowGirl.m_RenderInstance.m_bComplete)
        {
            float delta = (GameRoot.m_fTimeSinceGameStart - m_fActionTime);
            if (delta > 0.0f)
            {
                if (m_bNextSpecial)
                {
                    int index = UnityEngine.Random.Range(1, 5);
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[index], 0, 0, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart +
                                    m_objShowGirl.m_RenderInstance.GetAnimLength(m_strActions[index]);
                    m_bNextSpecial = false;
                }
                else
                {
                    m_objShowGirl.m_RenderInstance.PlayAnim(m_strActions[0], 0, 0, false);
                    m_fActionTime = GameRoot.m_fTimeSinceGameStart + UnityEngine.Random.Range(4.0f, 6.0f);
                    m_bNextSpecial = true;
                }
            }
        }
     }
    
    /// <summary>
    /// The two arrow effects are hidden while the list scrolls. When it stops, m_ListShangObj shows
    /// once the slider has moved at least 1 from the top, and m_ListArrowObj shows while more than
    /// 10 units of content remain below the view.
    /// </summary>
    private void judgeArrowShow() {
        if (m_list_Award.m_Scroll.m_bRolling) {
            m_ListArrowObj.SetVisible( false );
            m_ListShangObj.SetVisible( false );
        } else {
            if (m_list_Award.m_Scroll.m_fSlider < 1) {
                m_ListShangObj.SetVisible (false);
            } else {
                m_ListShangObj.SetVisible (true);
            }
            // Example: with an element size of 800, a list size of 400 and a slider of 300, the
            // check is 410 <= 500, so the arrow shows. With a slider of 395, the check is 410 <=
            // 405, so it hides.
            if (m_list_Award.m_fListSize + 10 <= m_list_Award.m_fElementSize - m_list_Award.m_Scroll.m_fSlider) {
                m_ListArrowObj.SetVisible( true );
            } else {
                m_ListArrowObj.SetVisible( false );
            }
        }
    }
    
    private void OnClickShowGirl()
    {
        if( IGameUI<UITalkTips>.Instance( false ) != null )
            return;
        
        m_nShowWordIndex = (m_nShowWordIndex > 5) ? 1 : m_nShowWordIndex;
        IGameUI<UITalkTips>.Instance( true ).ShowTips( StringManager.GetString( "SHOP_SHOW_GRIL_TIPS" + m_nShowWordIndex ),
                                                       m_objShowGirl.m_fAnimX + 320,m_objShowGirl.m_fAnimY + 340);
        m_nShowWordIndex++;
        m_fActionTime = GameRoot.m_fTimeSinceGameStart;
        m_bNextSpecial = true;
    }
    
    /// 点击查看物品详情
    private void showAwardsInfo (Item.Config rewardItem) {
        // Opens the item info layer for the reward tied to the clicked icon, with both extra
        // arguments set to 0.
        IGameUI<UIItemInfo>.Instance (true).showItemInfoLayer (rewardItem, 0, 0);
    }
    
    protected override void OnDestroy()
    {
        // Clears ActivityManage's reference to this instance before the panel and its controls are
        // destroyed.
        ActivityManage.setActivityDataLCSL (null);
        m_uiPanel.Destroy();
    }
}
