/*
 * Shows an activity panel built around a selected partner. OnCreate registers three network
 * handlers, loads config/xuemaiguwu.csv into a list and builds the page from that list plus the
 * shared ActivityManage.m_ActivityXueMaiData state. refreshPage draws the partner head, the reward
 * for the current level, a claim button whose behaviour depends on encShowType, and one
 * purchasable row per config entry whose button state comes from typelist11. Button presses send
 * requests, and the reply handlers look up the matching config row and show the parsed reward
 * through UIGetRewards. OnUpdate counts the shared end time down once per accumulated second.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityXMGW : IGameUI<ActivityXMGW>
{
    
    /// <summary>
    /// One CSV row; both item strings are "type-id-count" triples split on '-', and m_level is the
    /// key that every reward lookup matches on.
    /// </summary>
    internal class XMGWConfig
    {
        /// <summary>
        /// Compared against curLevel in refreshPage, against ret.level on claim replies and against
        /// ret.id on purchase replies.
        /// </summary>
        internal uint m_level; 
        /// <summary>
        /// Level reward as "type-id-count"; shown in icon_getAward and again in the popup after a
        /// successful claim.
        /// </summary>
        internal string m_item;
        /// <summary>
        /// Purchasable bundle as "type-id-count"; drawn in each list row and shown in the popup
        /// after a successful purchase.
        /// </summary>
        internal string m_itembuy;
        internal uint m_priceNow;
        internal uint m_priceOld;

    }

    private UIPanel m_uiPanel = null;
    private List<ActivityOneItem> m_LCSL_List = new List<ActivityOneItem>();
    private ActivityOneItem m_LCSL_Info = null;

    //红点相关
    //是否有红点
    private bool m_red_bool = false;
    //红点image
    private UIImage m_red_Img = null;

    //逻辑相关
    private uint m_Record_ActivityId = 0;

    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    private string[] m_strActions = { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };


    //美女展示
    private UIObject3D m_objShowGirl = null;

    private uint m_msg_no = 0;


    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    private CSVReader m_csv = null;

    /// <summary>
    /// Static, so it outlives a panel instance; OnCreate reseeds it from secDefid, and zero means
    /// no partner is chosen, which makes the head image clickable.
    /// </summary>
    internal static uint m_selectPartnerID = 0;
    /// <summary>
    /// Sent by OnSelectPartnerSend; OnButtonJumpXueMai does nothing while it is null.
    /// </summary>
    internal static string m_selectPartnerUUID = null;

    /// <summary>
    /// Filled once in OnCreate in CSV order; the list row index, the typelist11 index and the
    /// purchase id (index + 1) all depend on this order.
    /// </summary>
    List<XMGWConfig> m_listXMGWConfig = null;

    private UIList m_list_Libao = null;
    private UIButton m_button_Get = null;

    private UIImage m_image_head = null;
    private UIText m_text_GetInfo = null;
    private UIIcon m_icon_getAward = null;
    private UIText m_text_Get = null;

    private UIText m_text_Go = null;

    private UIText m_text_LastTime = null;
    /// <summary>
    /// Accumulates frame time so CountDownTime ticks once per second; whatever exceeds one second
    /// is carried into the next tick.
    /// </summary>
    private float m_add_time = 0;

    protected override void OnCreate()
    {
        // Replies are routed to OnUpdateSelect, OnUpdateLingqu and OnUpdateBuy, which parse them
        // and refresh or show rewards.
        Network.Register(5679, new Network.NetworkMessageCallBack(OnUpdateSelect));
        Network.Register(5683, new Network.NetworkMessageCallBack(OnUpdateLingqu));
        Network.Register(5681, new Network.NetworkMessageCallBack(OnUpdateBuy));

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityXMGW.xml");

        UIButton close_Btn = m_uiPanel.GetObject("button_close", UIObject.UIObjectType.Button) as UIButton;
        close_Btn.m_pCallBack = onClose;

        m_text_Get = m_uiPanel.GetObject("text_Get", UIObject.UIObjectType.Text) as UIText;
        m_text_Go = m_uiPanel.GetObject("text_Go", UIObject.UIObjectType.Text) as UIText;

        m_text_LastTime = m_uiPanel.GetObject("text_LastTime", UIObject.UIObjectType.Text) as UIText;

        // Columns are read in this order per line: level, reward string, purchase string, current
        // price, old price.
        m_csv = new CSVReader("config/xuemaiguwu.csv");
        m_listXMGWConfig = new List<XMGWConfig>();
        while (m_csv.NextLine())
        {
            XMGWConfig config = new XMGWConfig();
            config.m_level = m_csv.NextUInt();
            config.m_item = m_csv.NextString();
            config.m_itembuy = m_csv.NextString();
            config.m_priceNow = m_csv.NextUInt();
            config.m_priceOld = m_csv.NextUInt();

            m_listXMGWConfig.Add(config);
        }

        // Seeded from shared data before refreshPage so the head image and its click behaviour
        // match the server state.
        m_selectPartnerID = ActivityManage.m_ActivityXueMaiData.secDefid;

        refreshPage();
    }

    //关闭界面
    internal void onClose()
    {
        IGameUI<ActivityXMGW>.Close(false);
    }

    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
    }
    /// <summary>
    /// Until this is called judgeRed returns early, so the dot is only computed once an image is
    /// attached.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }

    /// <summary>
    /// Visibility depends only on the shared data, not on the argument: the dot shows when no
    /// partner is selected (secDefid 0) or encShowType is 2, the same state in which refreshPage
    /// wires the claim button.
    /// </summary>
    internal void judgeRed(bool red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }
        if (ActivityManage.m_ActivityXueMaiData.secDefid == 0 || ActivityManage.m_ActivityXueMaiData.encShowType == 2)
        {
            m_red_bool = true;
        }
        else
        {
            m_red_bool = false;
        }

        m_red_Img.SetVisible(m_red_bool);
    }

    internal void refreshPage()
    {
        judgeRed(m_red_bool);

        // Both labels start hidden; only the matching encShowType branch below shows one again.
        m_text_Get.SetVisible(false);
        m_text_Go.SetVisible(false);

        m_list_Libao = m_uiPanel.GetObject("list_Libao", UIObject.UIObjectType.List) as UIList;
        // Cleared before rows are re-added so repeated refreshes, such as after a select reply, do
        // not duplicate entries.
        m_list_Libao.Clear();

        m_image_head = m_uiPanel.GetObject("image_head", UIObject.UIObjectType.Image) as UIImage;
        // With no partner the head opens the selection UI; once one is chosen the callback is
        // removed and that partner's head art is loaded instead.
        if (m_selectPartnerID == 0)
        {
            m_image_head.m_pCallBack = () =>
            {
                OnButtonSelectXuMaiPartner();
            };
        }
        else
        {
            m_image_head.m_pCallBack = null;
            RolePartner.PartnerItem partner = RolePartner.GetPartner(m_selectPartnerID);
            if (partner != null)
            {
                m_image_head.Load(partner.m_Config.m_strHead, false);
            }
        }   

        m_icon_getAward = m_uiPanel.GetObject("icon_getAward", UIObject.UIObjectType.Icon) as UIIcon;

        string CurLevelItem = null;
 
        // Takes the first config row whose level equals curLevel.
        for (int i = 0; i < m_listXMGWConfig.Count; i++)
        {
            if (m_listXMGWConfig[i].m_level == ActivityManage.m_ActivityXueMaiData.curLevel)
            {
                CurLevelItem = m_listXMGWConfig[i].m_item;

                break;
            }
        }

        Item.Config rewardItem = null;
        // Example: "2-1001-5" yields type 2, id 1001 and count 5, and the icon is loaded from type
        // and id.
        string[] items = CurLevelItem.Split('-'); ;
        if (items.Length >= 3)
        {
            uint itemid = System.Convert.ToUInt32(items[1]);
            uint itemcount = System.Convert.ToUInt32(items[2]);
            uint itemtype = System.Convert.ToUInt32(items[0]);

            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, itemid);

            m_icon_getAward.LoadItem(rewardItem, true);
        }

        m_text_GetInfo = m_uiPanel.GetObject("text_GetInfo", UIObject.UIObjectType.Text) as UIText;
        m_text_GetInfo.SetText(string.Format(StringManager.GetString("XUEMAIGUWU_1"), ActivityManage.m_ActivityXueMaiData.curLevel));

        m_button_Get = m_uiPanel.GetObject("button_Get", UIObject.UIObjectType.Button) as UIButton;
        // encShowType picks the button: 5 is disabled with text_Get, 2 is enabled with text_Get
        // and sends the claim request, 3 hides the button, 1 is enabled with text_Go and jumps to
        // the partner screen; any other value leaves the button as it was.
        if (ActivityManage.m_ActivityXueMaiData.encShowType == 5)
        {
            m_button_Get.SetState(UIButton.State.Invalid);
            m_text_Get.SetVisible(true);
            
        }
        else if (ActivityManage.m_ActivityXueMaiData.encShowType == 2)
        {
            m_button_Get.SetState(UIButton.State.Normal);
            m_text_Get.SetVisible(true);
            m_button_Get.m_pCallBack = () =>
            {
                OnButtonLingquXueMai();
            };
        }
        else if (ActivityManage.m_ActivityXueMaiData.encShowType == 3)
        {
            m_button_Get.SetVisible(false);
        }
        else if (ActivityManage.m_ActivityXueMaiData.encShowType == 1)
        {
            m_button_Get.SetState(UIButton.State.Normal);
            m_text_Go.SetVisible(true);
            m_button_Get.m_pCallBack = () =>
            {
                OnButtonJumpXueMai();
            };

        }

        UIList.Element element = null;
        // One row per config entry in list order, so row i pairs with typelist11[i] and purchase
        // id i + 1.
        for (int i = 0; i < m_listXMGWConfig.Count; i++)
        {
            element = m_list_Libao.AddLine(0, false, true, -1);
            OneReward oreward = new OneReward();

            string Useitem = m_listXMGWConfig[i].m_itembuy;

            string[] itemsg = Useitem.Split('-'); ;
            // With fewer than three parts the row is still created, using a default OneReward.
            if (itemsg.Length >= 3)
            {
                uint itemidg = System.Convert.ToUInt32(itemsg[1]);
                uint itemcountg = System.Convert.ToUInt32(itemsg[2]);
                uint itemtypeg = System.Convert.ToUInt32(itemsg[0]);

                rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtypeg, itemidg);

                // An unknown reward returns from refreshPage at once, so later rows are not added
                // and AdjustSize and ResetAnim are not reached.
                if (rewardItem == null)
                {
                    return;
                }
                oreward.count = itemcountg;
                oreward.defineid = itemidg;
                oreward.RewardType = itemtypeg;
            }

            createItem(element, oreward, i);
        }
        m_list_Libao.AdjustSize();
        m_list_Libao.ResetAnim(5000f, GameRoot.m_uGameFrame + 1u);
    }

    /// <summary>
    /// The reply arrives in OnUpdateSelect, which redraws the page when errorcode is 0.
    /// </summary>
    internal void OnSelectPartnerSend()
    {
        CS_XueMaiActSeclect req = new CS_XueMaiActSeclect();
        req.uuid = m_selectPartnerUUID;
        Network.Send(req);
    }

    private void OnUpdateSelect(GaldevioPacket p)
    {
        Debug.Log("OnUpdateSelect");
        SC_XueMaiActSeclect ret = new SC_XueMaiActSeclect(p);
        if (ret == null)
        {
            return;
        }

        // Only success redraws; on an error the page stays as it was drawn.
        if (ret.errorcode == 0)
        {
            refreshPage();
        }


    }

    internal void OnButtonSelectXuMaiPartner()
    {
        IGameUI<ActivitySelectXueMai>.Instance(true);
        IGameUI<ActivitySelectXueMai>.Instance(false).OpenUI(3, "", null);
    }

    internal void OnButtonJumpXueMai()
    {
        if (m_selectPartnerUUID == null)
        {
            return;
        }
        // Opens the partner screen for the selected partner and closes the activity main window
        // behind it.
        IGameUI<UIPartnerXueMai>.Instance(true).ShowBaseInfo(m_selectPartnerUUID);
        IGameUI<ActivityButMainBack>.Instance(false).OnClickClose();
    }


    /// <summary>
    /// The request carries no fields; the server reply goes to OnUpdateLingqu.
    /// </summary>
    internal void OnButtonLingquXueMai()
    {
        CS_XueMaiActGetEnc req = new CS_XueMaiActGetEnc();
        Network.Send(req);
    }

    private void OnUpdateLingqu(GaldevioPacket p)
    {
        Debug.Log("OnUpdateSelect");
        SC_XueMaiActGetEnc ret = new SC_XueMaiActGetEnc(p);
        if (ret == null)
        {
            return;
        }
        
        if (ret.errorcode == 0)
        {
            string Useitem = null;
            // The reply's level, not curLevel, picks the reward, so the popup shows the level the
            // server reports.
            for (int i = 0; i < m_listXMGWConfig.Count; i++)
            {
                if (m_listXMGWConfig[i].m_level == ret.level)
                {
                    Useitem = m_listXMGWConfig[i].m_item;

                    break;

                }
            }
            string[] items= Useitem.Split('-');

            if (items.Length >= 3)
            {
                uint itemid = System.Convert.ToUInt32(items[1]);
                uint itemcount = System.Convert.ToUInt32(items[2]);
                uint itemtype = System.Convert.ToUInt32(items[0]);

                // 获得界面
                List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();
                UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
                rewardInfo.id = itemid;
                // Narrowed to byte for RewardInfo, so only types 0 to 255 keep their value.
                rewardInfo.itemtype = (byte)itemtype;
                rewardInfo.num = itemcount;
                rewardInfos.Add(rewardInfo);

                UIGetRewards.ShowResult(rewardInfos);
            }

            // Recomputes the dot from shared data; the page itself is not redrawn here.
            judgeRed(m_red_bool);
        }
       
    }

    /// <summary>
    /// Fills one row: a name numbered from 1, the bundle icon, current and old prices from the same
    /// config index, and a buy button whose state comes from typelist11[index].
    /// </summary>
    private void createItem(UIList.Element element, OneReward reward, int index)
    {
      

        UIText name = element.m_Collection.GetObject("text_BagName", UIObject.UIObjectType.Text) as UIText;
        name.SetText(string.Format(StringManager.GetString("XUEMAIGUWU_2"), index + 1));
        UIIcon item_Icon = element.m_Collection.GetObject("icon_bag", UIObject.UIObjectType.Icon) as UIIcon;

        uint rewardType = reward.RewardType;
        uint rewardid = reward.defineid;
        uint rewardcount = reward.count;

        //create item icon,类型不一定是道具
        Item.Config rewardItemicon = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardid);
        item_Icon.LoadItem(rewardItemicon, true);

        uint priceNow = m_listXMGWConfig[index].m_priceNow;
        uint priceOld = m_listXMGWConfig[index].m_priceOld;

        UIText priceNo = element.m_Collection.GetObject("text_price_Now", UIObject.UIObjectType.Text) as UIText;
        UIText priceO = element.m_Collection.GetObject("text_price_Old", UIObject.UIObjectType.Text) as UIText;

        priceNo.SetText(string.Format(StringManager.GetString("XMGW_1"), priceNow));
        priceO.SetText(string.Format(StringManager.GetString("XMGW_2"), priceOld));

        UIText buy_Text = element.m_Collection.GetObject("text_Buy", UIObject.UIObjectType.Text) as UIText;
        UIText buyOver_Text = element.m_Collection.GetObject("text_BuyOver", UIObject.UIObjectType.Text) as UIText;

        buy_Text.SetVisible(false);
        buyOver_Text.SetVisible(false);

        UIButton buy_Btn = element.m_Collection.GetObject("button_Buy", UIObject.UIObjectType.Button) as UIButton;

        // The delegate captures this per-call copy, so each row's button sends its own index.
        int index_Btn = index;
        buy_Btn.m_pCallBack = delegate()
        {
            buyLibao(index_Btn);
        };

        // 4 enables the button with text_Buy, 3 disables it with text_BuyOver, 5 disables it with
        // text_Buy; other values keep the default state with neither label visible.
        if (ActivityManage.m_ActivityXueMaiData.typelist11[index] == 4)
        {
            buy_Btn.SetState(UIButton.State.Normal);
            buy_Text.SetVisible(true);
        }

        else if (ActivityManage.m_ActivityXueMaiData.typelist11[index] == 3)
        {

            buy_Btn.SetState(UIButton.State.Invalid);
            buyOver_Text.SetVisible(true);
        }
        else if (ActivityManage.m_ActivityXueMaiData.typelist11[index] == 5)
        {
            buy_Btn.SetState(UIButton.State.Invalid);
            buy_Text.SetVisible(true);
        }

    }

    /// <summary>
    /// Purchase ids are 1-based, so row 0 sends id 1; OnUpdateBuy matches the reply id against
    /// m_level, which lines up only when levels run 1, 2, 3 in row order.
    /// </summary>
    private void buyLibao(int index)
    {
        CS_XueMaiActBuy req = new CS_XueMaiActBuy();
        req.id = (uint)(index + 1);
        Network.Send(req);
    }

    private void OnUpdateBuy(GaldevioPacket p)
    {
        Debug.Log("OnUpdateBuy");
        SC_XueMaiActBuy ret = new SC_XueMaiActBuy(p);
        if (ret == null)
        {
            return;
        }

        if (ret.errorcode == 0)
        {
            string Useitem = null;
            for (int i = 0; i < m_listXMGWConfig.Count; i++)
            {
                if (m_listXMGWConfig[i].m_level == ret.id)
                {
                    Useitem = m_listXMGWConfig[i].m_itembuy;

                    break;

                }
            }
            string[] items = Useitem.Split('-');

            // A purchase string with fewer than three parts shows no popup.
            if (items.Length < 3)
            {
                return;
            }
            uint itemid = System.Convert.ToUInt32(items[1]);
            uint itemcount = System.Convert.ToUInt32(items[2]);
            uint itemtype = System.Convert.ToUInt32(items[0]);
            
            
            // 获得界面
            List<UIGetRewards.RewardInfo> rewardInfos = new List<UIGetRewards.RewardInfo>();
            UIGetRewards.RewardInfo rewardInfo = new UIGetRewards.RewardInfo();
            rewardInfo.id = itemid;
            rewardInfo.itemtype = (byte)itemtype;
            rewardInfo.num = itemcount;
            rewardInfos.Add(rewardInfo);

            UIGetRewards.ShowResult(rewardInfos);

        }

        
    }

    internal override void OnUpdate()
    {

        
        CountDownTime();
    }



    /// <summary>
    /// Example: frames of 0.4 s bring the total to 1.2, one tick runs and 0.2 carries over. Each
    /// tick shows encendtime and decrements it in the shared data, and at zero the over text is
    /// shown instead.
    /// </summary>
    private void CountDownTime()
    {
        m_add_time += GameRoot.m_fTimeSinceLastFrame;

        if (m_add_time < 1)
        {
            return;
        }

        int timenum = (int)ActivityManage.m_ActivityXueMaiData.encendtime;

        if (timenum > 0)
        {
            string lasttimeString = GetOnlineStringByNum((int)ActivityManage.m_ActivityXueMaiData.encendtime);
            
            m_text_LastTime.SetText("#cfef00d" + lasttimeString);

            // Writes straight into the shared data, so other readers of encendtime see the same
            // countdown.
            ActivityManage.m_ActivityXueMaiData.encendtime = (uint)timenum - 1;
        }
        else
        {
            m_text_LastTime.SetText("#cfef00d" + StringManager.GetString("ACTIVITY_OVER"));
        }

        m_add_time -= 1;
    }


    /// <summary>
    /// Example: 90061 gives 90061 / 86400 = 1 day, 90061 / 3600 % 24 = 1 hour, 90061 % 3600 / 60 =
    /// 1 minute and 90061 % 60 = 1 second.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string time = "";

        int day = timeNum / (24 * 3600);
        int hour = timeNum / 3600 % 24;
        int min = timeNum % 3600 / 60;
        int sec = timeNum % 60;

        time = day.ToString() + StringManager.GetString("TIME_DAY") + hour + StringManager.GetString("TIME_HOUR") + min + StringManager.GetString("TIME_MINUTE") + sec + StringManager.GetString("TIME_SECOND");

        return time;
    }

    private void showAwardsInfo(Item.Config rewardItem, int count)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, count, 0);
    }

    /// <summary>
    /// Clears the activity data held by ActivityManage before destroying the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        ActivityManage.setActivityDataXMGW(null);
        m_uiPanel.Destroy();
    }
}
