/*
 * Drives the lottery activity panel: a ring of twelve reward cells, single and ten-draw buttons, a
 * next-target reward, and local and cross-server ranking tabs. OnCreate builds the panel and
 * caches widgets, then refreshPage fills it from the shared ActivityManage.m_DaLeTouData. A draw
 * button sends a request. The response handler writes the new data into that shared object and
 * sets flags that OnUpdate polls each frame, animating either a spinning highlight or ten star
 * jumps. When an animation ends, the rewards are shown, the buttons are re-enabled, and the detail
 * view and active rank tab are rebuilt from the updated data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
// 狂欢夺宝(大乐透活动)

class ActivityDaLeTou : IGameUI<ActivityDaLeTou>
{

    private UIPanel m_uiPanel = null;
    private UIList m_list_Award = null;

    /// <summary>
    /// Last red-dot state computed by judgeRed, recomputed from freeCount on every call.
    /// </summary>
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;
    private uint m_Record_ActivityId = 0;
    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;
    /// <summary>
    /// Set by the response handler for a single draw and cleared by initLottery; while true,
    /// drawLotteryAction runs each frame.
    /// </summary>
    bool m_drawLotteryBool = false;                                     //一次抽奖判断
    /// <summary>
    /// Set when the response carries several positions; draw10LotteryAction clears it itself after
    /// the tenth jump.
    /// </summary>
    bool m_draw10LotteryBool = false;                                   //多次抽奖判断
    /// <summary>
    /// Ring positions from the last ten-draw response. They are 1-based, so each is reduced by one
    /// to index the effect list.
    /// </summary>
    List<uint> m_poslist = null;
    /// <summary>
    /// Twelve ring cells in index order 0 to 11; the highlight moves through them by index and
    /// wraps from 11 back to 0.
    /// </summary>
    List<LotteryConfig> m_LotteryList = null;                           //显示轮盘list
    UIImage m_image_Award_Now = null;                                   //抽奖时显示高亮
    /// <summary>
    /// 0-based index into m_LotteryList. It must stay within 0 to 11, since refreshDetailPage and
    /// every spin step index with it.
    /// </summary>
    int m_NowPoint = 0;                                                 //当前高亮位置表示
    /// <summary>
    /// Effect shown on the winning cell when a spin stops; while spinning it is hidden and the flat
    /// highlight image shows instead. It is always placed 2 units left of the cell's X.
    /// </summary>
    UIObject m_obj3d_Award_Now = null;
    List<UIAwardConfig> m_UiAwardConfigList = new List<UIAwardConfig>();        //底部奖励list
    UIButton m_button_Lottory = null;
    UIButton m_button_Lottory10 = null;
    float m_MoveTime = 3f;                                              //单次转动时间
    /// <summary>
    /// Counts frames toward m_StartLimit while accelerating. Once middleStep has taken over,
    /// m_StartLimit is held at m_MiddleLimit, so it counts toward 3.
    /// </summary>
    uint m_addFirFrame = 0;                                             //从开始到第一次减速用的帧数
    uint m_addMidFrame = 0;                                             //匀速转动的帧数
    uint m_addEndFrame = 0;                                             //从匀速变为减速再到停止的帧数
    /// <summary>
    /// Frames per step while accelerating: 17, 15, 13, 11, 9, 7, then the 5-frame wait hands over
    /// to middleStep. Starting odd and dropping by 2, it lands exactly on 3, so the unsigned value
    /// never wraps.
    /// </summary>
    uint m_StartLimit = 17;                                             //第一次变速 判断
    uint m_MiddleLimit = 3;                                             //第二次变速 判断
    /// <summary>
    /// A slowing step happens when the counter exceeds this value, which then grows by 2, giving
    /// waits of 3, 5, 7, 9, 11 and 13 frames.
    /// </summary>
    uint m_EndLimit = 2;                                                //第三次变速 判断
    /// <summary>
    /// Counts constant-speed steps; the stop distance is checked only after the 37th, and the count
    /// is then held at 36.
    /// </summary>
    uint m_midAddNumRecode = 0;                                         //匀速转动记录
    /// <summary>
    /// 0-based cell the spin must stop on, set from the response's pos minus 1 and reset to 0 by
    /// initLottery.
    /// </summary>
    uint m_endPoint = 11;                                                //最终摆动的位置判断
    bool m_firstMoveBool = false;
    bool m_endMoveBool = false;
    UIText m_TextNextJifen = null;
    UIText m_text_Award_End = null;
    /// <summary>
    /// Rewards of the last draw, normal ones followed by target ones, shown when the animation
    /// ends.
    /// </summary>
    List<OneReward> m_getReward = null;
    UIText m_text_cishu = null;
    UIText m_text_zuanshi = null;
    UIText m_text_zuanshiOne = null;
    UIImage m_image_zuanshiOne = null;
    /// <summary>
    /// One effect per ring cell in the same index order. The ten-draw lights them as stars land,
    /// and they stay lit until the next draw response hides them.
    /// </summary>
    List<UIObject> m_image_10effect_List = new List<UIObject>();
    /// <summary>
    /// Jumps completed in the current ten-draw, from 0 to 10.
    /// </summary>
    int m_add10Times = 0;
    UIImage m_image_10Award_Now = null;
    /// <summary>
    /// Start point of every ten-draw jump, read from image_MoveStar_Pos.
    /// </summary>
    float m_image_10Award_Pos_X = 0f;
    float m_image_10Award_Pos_Y = 0f;
    /// <summary>
    /// Current star position, advanced by one fifteenth of the jump's offset each frame and reset
    /// to the start point after each landing.
    /// </summary>
    float m_add_Move_left = 0f;
    float m_add_Move_top = 0f;
    /// <summary>
    /// Frames spent in the current jump; the landing happens on the call where it exceeds 15.
    /// </summary>
    int m_add_MoveFrame = 0;
    UIButton m_button_BenFuRank = null;
    UIButton m_button_KuaFuRank = null;
    UIList m_list_BenFu = null;
    UIList m_list_KuaFu = null;
    UIObject m_movestars = null;
    UIText m_text_paimingshu = null;
    UIText m_text_jifen = null;

    /// <summary>
    /// 记录列表 需要高亮
    /// </summary>
    internal List<uint> m_IdRecordList = null;
    /// <summary>
    /// 特效播放标记
    /// </summary>
    bool m_startAudioBool = true;
    /// <summary>
    /// Each audio flag lets its sound start once per spin. firstStep, middleStep and endStep clear
    /// or set them, and the stop in endStep re-arms the start and middle ones.
    /// </summary>
    bool m_midAudioBool = true;
    bool m_endAudioBool = false;
    /// <summary>
    /// 文字变大标记
    /// </summary>
    bool m_StartTextChangeBool = false;
    /// <summary>
    /// Two halves of the score text pulse: lottoryEndDeal sets the start flag, textChangeStart
    /// hands over to the end flag, and textChangeEnd clears both.
    /// </summary>
    bool m_EndTextChangeBool = false;
    /// <summary>
    /// Gates the count-up of the score text in changeNum; UpdateAnimText clears it once the 0.7
    /// second window has passed.
    /// </summary>
    bool m_upNumTextChangeBool = false;
    internal static float m_addTime = 0f;
    /// <summary>
    /// Frame counter shared by both pulse halves; being static it is also shared across instances,
    /// and each half resets it to 0 when finishing.
    /// </summary>
    internal static uint m_addTextTime = 0;
    /// <summary>
    /// Time the count-up began; 0 means not yet started, so changeNum takes the current time on its
    /// first frame.
    /// </summary>
    float m_fStartTime = 0f;
    /// <summary>
    /// Score from the last draw response, used as the end value of the count-up.
    /// </summary>
    uint m_jifen = 0;
    protected override void OnCreate()
    {
        // Responses to the draw request and to the score-ladder request arrive through these two
        // handlers.
        Network.Register(5728, onUpdateSupperLottoGetEnc); //兑换
        Network.Register(5732, onUpdateOpenRankEncShow);//积分排名展示

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityDaLeTou.xml");

        UIObject3D obj3d_title_Effect = m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D) as UIObject3D;
        obj3d_title_Effect.LoadUIEffect(71, 0);

        UIButton button_Help = m_uiPanel.GetObject("button_Help", UIObject.UIObjectType.Button) as UIButton;
        button_Help.m_pCallBack = OnBtnHelp;//帮助事件

        UIButton button_ShowAward = m_uiPanel.GetObject("button_ShowAward", UIObject.UIObjectType.Button) as UIButton;
        button_ShowAward.m_pCallBack = showAwardRank;//显示当前奖池

        UIButton button_Rank = m_uiPanel.GetObject("button_Rank", UIObject.UIObjectType.Button) as UIButton;
        button_Rank.m_pCallBack = showRank;//显示排行榜

        UIButton button_Preview = m_uiPanel.GetObject("button_Preview", UIObject.UIObjectType.Button) as UIButton;
        button_Preview.m_pCallBack = showTargetPreview;//跳转到奖励预览界面

        m_button_BenFuRank = m_uiPanel.GetObject("button_BenFuRank", UIObject.UIObjectType.Button) as UIButton;
        m_button_BenFuRank.m_pCallBack = showBenFuRank;//显示本服排行榜

        m_button_KuaFuRank = m_uiPanel.GetObject("button_KuaFuRank", UIObject.UIObjectType.Button) as UIButton;
        m_button_KuaFuRank.m_pCallBack = showKuaFuRank;//显示跨服排行榜


        // Cell i takes the widgets named with suffix i, so m_No equals the list index.
        m_LotteryList = new List<LotteryConfig>();
        for (int i = 0; i < 12; i++)
        {
            UIIcon icon_Award = m_uiPanel.GetObject("icon_Award_" + i, UIObject.UIObjectType.Icon) as UIIcon;
            UIImage image_fangkuai = m_uiPanel.GetObject("image_fangkuai" + i, UIObject.UIObjectType.Image) as UIImage;
            LotteryConfig lotteryConfig1 = new LotteryConfig();
            lotteryConfig1.m_icon_Award = icon_Award;
            lotteryConfig1.m_No = i;
            lotteryConfig1.m_image_fangkuai = image_fangkuai;
            m_LotteryList.Add(lotteryConfig1);
        }

        m_image_Award_Now = m_uiPanel.GetObject("image_Award_Now", UIObject.UIObjectType.Image) as UIImage;         //高亮方块
        m_image_Award_Now.SetVisible(false);
        UIObject3D obj3d_Award_Now = m_uiPanel.GetObject("obj3d_Award_Now", UIObject.UIObjectType.Object3D) as UIObject3D;
        obj3d_Award_Now.LoadUIEffect(240, 0);
        m_obj3d_Award_Now = obj3d_Award_Now;
        m_obj3d_Award_Now.SetVisible(true);

        m_button_Lottory = m_uiPanel.GetObject("button_Lottory", UIObject.UIObjectType.Button) as UIButton;         //抽奖按钮1
        m_button_Lottory10 = m_uiPanel.GetObject("button_Lottory10", UIObject.UIObjectType.Button) as UIButton;     //抽奖按钮10
        // One effect per cell, hidden until a ten-draw star lands on that cell.
        for (int i = 0; i < 12; i++)
        {
            UIObject3D uiobject = m_uiPanel.GetObject("image_10effect" + i, UIObject.UIObjectType.Object3D) as UIObject3D;
            uiobject.LoadUIEffect(240, 0);
            m_image_10effect_List.Add(uiobject);
            uiobject.SetVisible(false);
        }
        m_image_10Award_Now = m_uiPanel.GetObject("image_10Award_Now", UIObject.UIObjectType.Image) as UIImage;      //多次抽奖时显示的跳跃动画
        UIImage star_ImagePos = m_uiPanel.GetObject("image_MoveStar_Pos", UIObject.UIObjectType.Image) as UIImage;  //多次抽奖时的跳跃动画起点

        // The marker's initial position is the origin every ten-draw jump starts from and returns
        // to.
        m_image_10Award_Pos_X = star_ImagePos.m_fInitX;
        m_image_10Award_Pos_Y = star_ImagePos.m_fInitY;
        m_image_10Award_Now.SetVisible(false);

        UIObject3D uiMove = m_uiPanel.GetObject("movestars", UIObject.UIObjectType.Object3D) as UIObject3D;
        uiMove.LoadUIEffect(245, 0);
        m_movestars = uiMove;
        m_movestars.SetVisible(false);
        m_movestars.SetPosition(m_image_10Award_Pos_X, m_image_10Award_Pos_Y);
        m_add_Move_left = m_image_10Award_Pos_X;
        m_add_Move_top = m_image_10Award_Pos_Y;
        // Server pos is 1-based. It must be 1 to 12, or the indexing in refreshDetailPage below
        // fails.
        m_NowPoint = (int)ActivityManage.m_DaLeTouData.pos - 1;
        // Runs after the ring list and highlight objects above exist, since refreshDetailPage
        // moves the highlight onto m_LotteryList[m_NowPoint].
        refreshPage();//刷新页面

        // Must follow refreshPage, which fetches the m_text_paimingshu that showBenFuRank writes
        // into; the panel therefore opens on the local rank tab.
        showBenFuRank();
    }
    /// <summary>
    /// 打开帮助界面
    /// </summary>
    void OnBtnHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.DALETOU);
    }
    /// <summary>
    /// 关闭大厅活动界面
    /// </summary>
    internal void onClose()
    {
        IGameUI<ActivityDaLeTou>.Close();
    }
    /// <summary>
    /// 大厅界面传入的活动ID
    /// </summary>
    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
    }
    internal void setRedImg(UIImage red_Img)
    {
        // Stores the dot image and applies the current free-draw state at once.
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }
    internal void judgeRed(bool red_bool)
    {
        // Does nothing until setRedImg has supplied the image; after that the dot is visible
        // exactly when free draws remain.
        if (m_red_Img == null)
        {
            return;
        }
        m_red_bool = false;
        if (ActivityManage.m_DaLeTouData.freeCount != 0)
        {
            //发红点协议数
            m_red_bool = true;
        }
        m_red_Img.SetVisible(m_red_bool);
    }
    /// <summary>
    /// 刷新界面数据
    /// </summary>

    internal void refreshPage()
    {
        // Rebuilds the cell bindings from m_DaLeTouData; normalReward must hold at least twelve
        // entries, one per ring cell in order.
        if (m_IdRecordList != null)
        {
            m_IdRecordList.Clear();
        }
        m_IdRecordList = new List<uint>();
        // Callbacks are reassigned on each refresh: the single button sends the default buyNum of
        // 1, the other sends 10.
        m_button_Lottory.m_pCallBack = () =>
        {
            startLottery();
        };
        m_button_Lottory10.m_pCallBack = () =>
        {
            startLottery(10);
        };
        if (m_UiAwardConfigList != null || m_UiAwardConfigList.Count > 0)
        {
            m_UiAwardConfigList.Clear();
            m_UiAwardConfigList = new List<UIAwardConfig>();
        }

        // Cell i shows normalReward[i]; each tap handler captures that cell's own rewardItem,
        // declared inside the loop.
        for (int i = 0; i < 12; i++)
        {
            UIIcon m_AwardIcon = m_uiPanel.GetObject("icon_Award_" + i, UIObject.UIObjectType.Icon) as UIIcon;
            UIText m_AwardCountText = m_uiPanel.GetObject("text_Award_" + i, UIObject.UIObjectType.Text) as UIText;
            //配置
            UIAwardConfig uiAwardConfig = new UIAwardConfig();
            uiAwardConfig.m_AwardIcon = m_AwardIcon;
            uiAwardConfig.m_AwardCountText = m_AwardCountText;
            m_UiAwardConfigList.Add(uiAwardConfig);

            uint itemtype = ActivityManage.m_DaLeTouData.normalReward[i].RewardType;
            uint defineid = ActivityManage.m_DaLeTouData.normalReward[i].defineid;
            uint count = ActivityManage.m_DaLeTouData.normalReward[i].count;
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, defineid);

            Debug.Log("print:" + i);
            if (rewardItem != null)
            {
                m_AwardIcon.LoadItem(rewardItem);
                m_AwardIcon.m_pCallBack = () =>
                {
                    showAwardsInfo(rewardItem);
                };
            }

            // The count text is set even when the reward lookup returns null; only the icon and
            // its tap handler are skipped then.
            m_AwardCountText.SetText("x" + count);

            // Cells 0, 3, 6 and 9, one every three cells around the ring, have their defineids
            // recorded in m_IdRecordList.
            if (i == 0 || i == 3 || i == 6 || i == 9)
            {
                m_IdRecordList.Add(defineid);
            }
        }
        UIText m_TextEndTime = m_uiPanel.GetObject("text_shixian", UIObject.UIObjectType.Text) as UIText;
        uint m_EndTime = ActivityManage.m_DaLeTouData.endTime;

        // The end time goes through RoleInfo.getServerTimeSpan, and the span's ticks become a
        // DateTime for GameCommon.ChangeDateTimeToString.
        TimeSpan span = RoleInfo.getServerTimeSpan(m_EndTime);
        DateTime dt = new DateTime(span.Ticks);
        string hourDate = GameCommon.ChangeDateTimeToString(dt);
        if (dt.ToString("HH") == "00")
        {
            span = RoleInfo.getServerTimeSpan(m_EndTime);
            dt = new DateTime(span.Ticks);
            hourDate = GameCommon.ChangeDateTimeToString(dt);
        }
        m_TextEndTime.SetText(hourDate);

        // refreshDetailPage fills the parts that change after each draw, so lottoryEndDeal can
        // refresh them without rebuilding the ring.
        refreshDetailPage();
    }

    /// <summary>
    /// 单独刷新界面
    /// </summary>
    internal void refreshDetailPage()
    {
        // Reads next-target reward, free count, costs and score from m_DaLeTouData; the widgets
        // are looked up again on every call.
        UIIcon m_AwardEndIcon = m_uiPanel.GetObject("icon_Award_End", UIObject.UIObjectType.Icon) as UIIcon;


        uint itemtype = ActivityManage.m_DaLeTouData.nextTargetReward.RewardType;
        uint defineid = ActivityManage.m_DaLeTouData.nextTargetReward.defineid;
        uint count = ActivityManage.m_DaLeTouData.nextTargetReward.count;
        Item.Config rewardEndItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, defineid);

        if (rewardEndItem != null)
        {
            m_AwardEndIcon.LoadItem(rewardEndItem);
            m_AwardEndIcon.m_pCallBack = () =>
            {
                showAwardsInfo(rewardEndItem);
            };
        }
        m_text_Award_End = m_uiPanel.GetObject("text_Award_End", UIObject.UIObjectType.Text) as UIText;
        m_text_Award_End.SetText("x" + count);
        m_TextNextJifen = m_uiPanel.GetObject("text_Lottery", UIObject.UIObjectType.Text) as UIText;                    //下次奖励积分
        m_TextNextJifen.SetText(ActivityManage.m_DaLeTouData.NextJifen + "");

        // Puts the highlight on m_NowPoint, with the effect 2 units left of the cell's X, as every
        // other highlight move does.
        m_image_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
        m_obj3d_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX - 2f, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);

        m_text_cishu = m_uiPanel.GetObject("text_cishu", UIObject.UIObjectType.Text) as UIText;                           //免费次数

        m_text_cishu.SetText(ActivityManage.m_DaLeTouData.freeCount + "");

        m_text_zuanshiOne = m_uiPanel.GetObject("text_zuanshiOne", UIObject.UIObjectType.Text) as UIText;                 //单次钻石需求
        m_image_zuanshiOne = m_uiPanel.GetObject("image_zuanshiOne", UIObject.UIObjectType.Image) as UIImage;
        // With no free draws, the single-draw cost replaces the free-count text; otherwise the
        // cost is hidden and the free count shown.
        if (ActivityManage.m_DaLeTouData.freeCount == 0)
        {
            m_text_zuanshiOne.SetVisible(true);
            m_image_zuanshiOne.SetVisible(true);
            m_uiPanel.SetObjectVisible("text_mianfei", false);
            m_uiPanel.SetObjectVisible("text_cishu", false);
            // A cost the diamonds can't cover is prefixed with #cff0000, while an affordable one
            // is shown plain.
            if (RoleInfo.m_uDiamond < ActivityManage.m_DaLeTouData.useUnBind)
            {
                m_text_zuanshiOne.SetText("#cff0000" + ActivityManage.m_DaLeTouData.useUnBind + "");
            }
            else
            {
                m_text_zuanshiOne.SetText(ActivityManage.m_DaLeTouData.useUnBind + "");
            }
        }
        else
        {
            m_text_zuanshiOne.SetVisible(false);
            m_image_zuanshiOne.SetVisible(false);
            m_uiPanel.SetObjectVisible("text_mianfei", true);
            m_uiPanel.SetObjectVisible("text_cishu", true);
        }

        m_text_zuanshi = m_uiPanel.GetObject("text_zuanshi", UIObject.UIObjectType.Text) as UIText;                       //十次钻石需求
        // The ten-draw cost is shown in every state, marked the same way when diamonds fall short.
        if (RoleInfo.m_uDiamond < ActivityManage.m_DaLeTouData.useUnBindTen)
        {
            m_text_zuanshi.SetText("#cff0000" + ActivityManage.m_DaLeTouData.useUnBindTen + "");
        }
        else
        {
            m_text_zuanshi.SetText(ActivityManage.m_DaLeTouData.useUnBindTen + "");
        }
        m_text_paimingshu = m_uiPanel.GetObject("text_paimingshu", UIObject.UIObjectType.Text) as UIText;                 //排名数(未打开显示未上榜)
        m_text_jifen = m_uiPanel.GetObject("text_jifen", UIObject.UIObjectType.Text) as UIText;                           //我的积分

        m_text_jifen.SetText(string.Format(StringManager.GetString("DALETOU_0"), ActivityManage.m_DaLeTouData.MyJifen));


        // text_end starts hidden on each call and is shown only in the NextJifen 0 case below.
        m_uiPanel.SetObjectVisible("text_end", false);

        // NextJifen 0 is treated as no further target: the target reward widgets are hidden and
        // text_end is shown instead.
        if (ActivityManage.m_DaLeTouData.NextJifen == 0)
        {
            m_uiPanel.SetObjectVisible("text_end", true);
            m_AwardEndIcon.SetVisible(false);
            m_uiPanel.SetObjectVisible("image_jifenzi", false);
            m_TextNextJifen.SetVisible(false);
            m_text_Award_End.SetVisible(false);
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);

        // Keeps the red dot in step with the freeCount just displayed.
        judgeRed(m_red_bool);
    }
    /// <summary>
    /// 处理大厅红点协议数据
    /// </summary>
    internal void dealDrawData()
    {
        judgeRed(m_red_bool);
    }
    /// <summary>
    /// 更新抽奖
    /// </summary>
    private void onUpdateSupperLottoGetEnc(GaldevioPacket p)
    {
        // Writes the response into the shared m_DaLeTouData before any animation runs, so the
        // refreshes at animation end show the new values; the view itself is not refreshed here.
        Debug.Log("onUpdateSupperLottoGetEnc");
        SC_SupperLotto_GetEnc data = new SC_SupperLotto_GetEnc(p);
        if (data == null) {
            return;
        }
        m_jifen = data.MyJifen;   
        ActivityManage.m_DaLeTouData.MyJifen = data.MyJifen;
        ActivityManage.m_DaLeTouData.NextJifen = data.NextJifen;
        ActivityManage.m_DaLeTouData.freeCount = data.freeCount;
        ActivityManage.m_DaLeTouData.MyRank = data.MyRank;
        ActivityManage.m_DaLeTouData.pos = data.pos;
        ActivityManage.m_DaLeTouData.MyKFRank = data.MyKFRank;
        ActivityManage.m_DaLeTouData.KFRankShow = data.KFRankShow;
        ActivityManage.m_DaLeTouData.nextTargetReward = data.nextTargetReward;
        ActivityManage.m_DaLeTouData.RankShow = data.RankShow;
        // Normal rewards come first and target rewards are appended after them.
        m_getReward = data.normalReward ;
        if (data.targetReward != null)
        {
            m_getReward.AddRange(data.targetReward);
        }
        ActivityManage.m_DaLeTouData.NextJifen = data.NextJifen;
        // Converted to the 0-based index the single spin stops on.
        m_endPoint = data.pos - 1;
        // Clears the lit cells of any previous ten-draw before the new animation starts.
        setDraw10EffectVisible(false);
        // More than one position means a ten-draw, whose star jumps replace the spin; otherwise
        // the spin starts in its accelerating phase.
        if (data.poslist != null && data.poslist.Count > 1)
        {
            m_draw10LotteryBool = true;
            m_poslist = data.poslist;
            for (int j = 0; j < 10; j++)
            {
                Debug.Log("data.poslist[" + j + "]: " + data.poslist[j]);
            }
        }
        else
        {
            m_drawLotteryBool = true;
            m_firstMoveBool = true;
            m_endMoveBool = false;
        }
    }
    /// <summary>
    /// 发协议 开始抽奖
    /// </summary>
    internal void startLottery(uint buyNum=1)
    {
        // Opens the charge box instead of sending when the draw can't be paid. A single draw needs
        // a free draw or enough diamonds, and a ten-draw needs diamonds for useUnBindTen; other
        // buyNum values skip both checks.
        if (buyNum == 1)
        {
            if ((RoleInfo.m_uDiamond < ActivityManage.m_DaLeTouData.useUnBind) && (ActivityManage.m_DaLeTouData.freeCount == 0))
            {
                PayManager.ShowChargeBox();
                return;
            }
        }
        else if (buyNum == 10)
        {
            if (RoleInfo.m_uDiamond < ActivityManage.m_DaLeTouData.useUnBindTen)
            {
                PayManager.ShowChargeBox();
                return;
            }
        }
        CS_SupperLotto_GetEnc packet = new CS_SupperLotto_GetEnc();
        // buyNum is sent narrowed to a byte.
        packet.num = (byte)buyNum;//一次
        Network.Send(packet);
        // Both buttons stay in state 2 until the end of the animation sets them back to 0.
        m_button_Lottory.SetState(2);
        m_button_Lottory10.SetState(2);
    }
    /// <summary>
    /// 积分排名（积分阶梯）界面
    /// </summary>
    void onUpdateOpenRankEncShow(GaldevioPacket p)
    {
        Debug.Log("onUpdateSupperLottoGetEnc");
        SC_SupperLotto_OpenRankEncShow data = new SC_SupperLotto_OpenRankEncShow(p);
        if (data == null)
        {
            return;
        }
        // Response to showAwardRank; the parsed data is handed to ActivityDaLeTouAwardRank to
        // display.
        IGameUI<ActivityDaLeTouAwardRank>.Instance().dealData(data);   //前十名玩家信息
    }
    /// <summary>
    /// 发协议 查看积分排名（积分阶梯）
    /// </summary>
    void showAwardRank()
    {
        // The result of this request arrives in onUpdateOpenRankEncShow.
        CS_SupperLotto_OpenRankEncShow packet = new CS_SupperLotto_OpenRankEncShow();

        Network.Send(packet);
    }
    /// <summary>
    /// 跳转到积分排名（积分阶梯）界面
    /// </summary>
    internal void showJifenRank()
    {
        // Only obtains the ActivityDaLeTouJifenRank instance; nothing is passed to it.
        IGameUI<ActivityDaLeTouJifenRank>.Instance();
    }
    /// <summary>
    /// 发协议 查看排行榜
    /// </summary>
    void showRank()
    {
        CS_SupperLotto_OpenRank packet = new CS_SupperLotto_OpenRank();
        packet.Type = 1;                                               //类型 1 本服 2 跨服
        Network.Send(packet);
    }
    /// <summary>
    /// 本服排行榜界面
    /// </summary>
    void showBenFuRank()
    {
        // Clears rows from an earlier build before filling the list again, since this runs after
        // every draw as well as on tab clicks.
        if (m_list_BenFu != null)
        {
            m_list_BenFu.Clear();
        }
        m_list_BenFu = m_uiPanel.GetObject("list_BenFu", UIObject.UIObjectType.List) as UIList;
        m_list_BenFu.m_bRollEnable = false;
        // text_tips is shown only when there is nothing to list.
        m_uiPanel.SetObjectVisible("text_tips", false);

        if (ActivityManage.m_DaLeTouData.RankShow == null || ActivityManage.m_DaLeTouData.RankShow.Count == 0)
        {
            m_uiPanel.SetObjectVisible("text_tips", true);
        }
        for (int i = 0; i < ActivityManage.m_DaLeTouData.RankShow.Count; i++)   //ui加载
        {
            UIList.Element element = m_list_BenFu.AddLine(0, false, true, -1);
            UIText uiName = element.m_Collection.GetObject("text_PlayerName", UIObject.UIObjectType.Text) as UIText;
            uiName.SetText(ActivityManage.m_DaLeTouData.RankShow[i].name);
            UIText uiScore = element.m_Collection.GetObject("text_Score", UIObject.UIObjectType.Text) as UIText;
            uiScore.SetText(string.Format(StringManager.GetString("DALETOU_0"),ActivityManage.m_DaLeTouData.RankShow[i].Jifen));
            UIIcon uiIco = element.m_Collection.GetObject("image_PlayerHead", UIObject.UIObjectType.Icon) as UIIcon;
            uiIco.Load(ActivityManage.m_DaLeTouData.RankShow[i].icon.ToString(), ActivityManage.m_DaLeTouData.RankShow[i].color, Item.ItemType.Partner);
            UIImage uiRank = element.m_Collection.GetObject("image_Rank", UIObject.UIObjectType.Image) as UIImage;
            // Only the first three rows get medal images; lower rows load no rank image here.
            if (i == 0)
            {
                uiRank.Load("cjdlt_paiming1", false);
            }
            else if (i == 1)
            {
                uiRank.Load("cjdlt_paiming2", false);
            }
            else if (i == 2)
            {
                uiRank.Load("cjdlt_paiming3", false);
            }
            UIText uiVip = element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text) as UIText;
            uiVip.SetText(ActivityManage.m_DaLeTouData.RankShow[i].viplevel + "");


        }
        m_list_BenFu.AdjustSize();
        // MyRank 0 means unranked and shows the HALLOFFAME_7 string instead of a number.
        if (ActivityManage.m_DaLeTouData.MyRank == 0)
        {
            m_text_paimingshu.SetText(string.Format(StringManager.GetString("HALLOFFAME_7"), new object[0]));
        }
        else
        {
            m_text_paimingshu.SetText(ActivityManage.m_DaLeTouData.MyRank + "");
        }
        // Button states mark the active tab; lottoryEndDeal reads state 1 to know which tab to
        // rebuild.
        m_button_BenFuRank.SetState(1);
        m_button_KuaFuRank.SetState(0);
        if (m_list_KuaFu != null)
        {
            m_list_KuaFu.SetVisible(false);
        }
        if (m_list_BenFu != null)
        {
            m_list_BenFu.SetVisible(true);
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// 跨服排行榜界面
    /// </summary>
    void showKuaFuRank()
    {
        // Mirrors showBenFuRank over KFRankShow and MyKFRank, with the tab states swapped.
        m_button_BenFuRank.SetState(0);
        m_button_KuaFuRank.SetState(1);
        if (m_list_KuaFu != null)
        {
            m_list_KuaFu.Clear();
        }
        m_list_KuaFu = m_uiPanel.GetObject("list_KuaFu", UIObject.UIObjectType.List) as UIList;
        m_list_KuaFu.m_bRollEnable = false;
        m_uiPanel.SetObjectVisible("text_tips", false);
        if (ActivityManage.m_DaLeTouData.KFRankShow == null || ActivityManage.m_DaLeTouData.KFRankShow.Count == 0)
        {
            m_uiPanel.SetObjectVisible("text_tips", true);
        }
        for (int i = 0; i < ActivityManage.m_DaLeTouData.KFRankShow.Count; i++)             //ui加载
        {
            UIList.Element element = m_list_KuaFu.AddLine(0, false, true, -1);
            UIText uiName = element.m_Collection.GetObject("text_PlayerName", UIObject.UIObjectType.Text) as UIText;
            uiName.SetText(ActivityManage.m_DaLeTouData.KFRankShow[i].name);
            UIText uiScore = element.m_Collection.GetObject("text_Score", UIObject.UIObjectType.Text) as UIText;
            uiScore.SetText(string.Format(StringManager.GetString("DALETOU_0"), ActivityManage.m_DaLeTouData.KFRankShow[i].Jifen));
            UIIcon uiIco = element.m_Collection.GetObject("image_PlayerHead", UIObject.UIObjectType.Icon) as UIIcon;
            uiIco.Load(ActivityManage.m_DaLeTouData.KFRankShow[i].icon.ToString(), ActivityManage.m_DaLeTouData.KFRankShow[i].color, Item.ItemType.Partner);
            UIImage uiRank = element.m_Collection.GetObject("image_Rank", UIObject.UIObjectType.Image) as UIImage;
            if (i == 0)
            {
                uiRank.Load("cjdlt_paiming1", false);
            }
            else if (i == 1)
            {
                uiRank.Load("cjdlt_paiming2", false);
            }
            else if (i == 2)
            {
                uiRank.Load("cjdlt_paiming3", false);
            }
            UIText uiVip = element.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text) as UIText;
            uiVip.SetText(ActivityManage.m_DaLeTouData.KFRankShow[i].viplevel + "");

        }
        m_list_KuaFu.AdjustSize();
        if (ActivityManage.m_DaLeTouData.MyKFRank == 0)
        {
            m_text_paimingshu.SetText(string.Format(StringManager.GetString("HALLOFFAME_7"), new object[0]));
        }
        else
        {
            m_text_paimingshu.SetText(ActivityManage.m_DaLeTouData.MyKFRank + "");
        }
        if (m_list_BenFu != null)
        {
            m_list_BenFu.SetVisible(false);
            m_list_BenFu.AdjustSize();
        }
        if (m_list_KuaFu != null)
        {
            m_list_KuaFu.SetVisible(true);
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// 发协议 查看目标奖励
    /// </summary>
    void showTargetPreview()
    {
        // The target reward list is cached in ActivityManage: it is requested from the server only
        // while nothing is cached, otherwise the view opens at once with the cached list.
        if (ActivityManage.m_DaLeTouTargetReward == null)
        {
            CS_SupperLotto_ShowTargetEnc packet = new CS_SupperLotto_ShowTargetEnc();

            Network.Send(packet);
        }
        else
        {
            IGameUI<ActivityDaLeTouTargetView>.Instance().ShowTargetView(ActivityManage.m_DaLeTouTargetReward);
        }
    }
    /// <summary>
    /// 显示抽奖物品信息界面
    /// </summary>
    void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }
    /// <summary>
    /// 抽奖特效播放
    /// </summary>
    void setDraw10EffectVisible(bool showBool)
    {
        // Applies the visibility to every cell effect at once.
        for (int i = 0; i < m_image_10effect_List.Count; i++)
        {
            m_image_10effect_List[i].SetVisible(showBool);
        }
    }
    /// <summary>
    /// OnUpdate
    /// </summary>
    internal override void OnUpdate()
    {
        // Each step returns at once unless its flag is set, and textChangeEnd runs after
        // textChangeStart so a hand-over between them takes effect in the same frame.
        drawLotteryAction();
        draw10LotteryAction();
        textChangeStart();
        textChangeEnd();
        changeNum();
    }

    private void changeNum()
    {
        if (!m_upNumTextChangeBool)
        {
            return;
        }
        // Takes the start time on the first active frame, so later frames measure elapsed time
        // from it.
        if (m_fStartTime == 0f)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }
        float fAnimateTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
        UpdateAnimText(fAnimateTime);
    }
    private void UpdateAnimText(float fTime)
    {
        // Outside 0 to 0.7 seconds the count-up ends, and its start time is cleared for the next
        // run.
        if (fTime < 0 || fTime > 0.7f)
        {
            m_upNumTextChangeBool = false;
            m_fStartTime = 0f;
            return;
        }
        // Dividing by 0.5 makes the text reach m_jifen at 0.5 seconds, then the clamp holds it
        // until 0.7; for example, m_jifen 200 at 0.25 seconds shows 100.
        fTime = fTime / 0.5f;
        // With a score of 0 the text is left unchanged.
        if (m_jifen != 0)
        {
            uint num = (uint)(m_jifen * fTime);
            if (num >= m_jifen)
            {
                num = m_jifen;
            }
            m_text_jifen.SetText(string.Format(StringManager.GetString("DALETOU_0"), num));
        }
    }
    //10次转物品跳跃
    private void draw10LotteryAction()
    {
        if (!m_draw10LotteryBool)
        {
            return;
        }
        // After the tenth landing, parks the highlight on the final server position (pos minus 1),
        // hides it and resets state. It then shows the ten results, re-enables the buttons and
        // refreshes the view.
        if (m_add10Times >= 10)
        {
            m_draw10LotteryBool = false;
            m_image_Award_Now.SetPosition(m_LotteryList[(int)ActivityManage.m_DaLeTouData.pos - 1].m_image_fangkuai.m_fInitX, m_LotteryList[(int)ActivityManage.m_DaLeTouData.pos - 1].m_image_fangkuai.m_fInitY);
            m_image_Award_Now.SetVisible(false);
            m_obj3d_Award_Now.SetPosition(m_LotteryList[(int)ActivityManage.m_DaLeTouData.pos - 1].m_image_fangkuai.m_fInitX - 2f, m_LotteryList[(int)ActivityManage.m_DaLeTouData.pos - 1].m_image_fangkuai.m_fInitY);
            m_obj3d_Award_Now.SetVisible(false);
            initLottery();
            showTenGetAward();
            m_button_Lottory.SetState(0);
            m_button_Lottory10.SetState(0);
            lottoryEndDeal();
            return;
        }
        m_image_Award_Now.SetVisible(false);
        m_obj3d_Award_Now.SetVisible(false);
        Debug.Log("m_add10Times:" + m_add10Times);
        // Full offset from the start point to the target cell; the poslist entry is 1-based.
        float AddMoveX = (m_image_10effect_List[(int)m_poslist[m_add10Times] - 1].m_fInitX - m_image_10Award_Pos_X);
        float AddMoveY = (m_image_10effect_List[(int)m_poslist[m_add10Times] - 1].m_fInitY - m_image_10Award_Pos_Y);

        // Each frame moves one fifteenth of that offset, so the star reaches the cell after 15
        // moving frames.
        float AddMoveframeX = AddMoveX / 15f;
        float AddMoveframeY = AddMoveY / 15f;
        m_add_Move_left = m_add_Move_left + AddMoveframeX;
        m_add_Move_top = m_add_Move_top + AddMoveframeY;
        // Landing plays the cue, lights the target cell, returns star and marker to the start
        // point and moves to the next position. With 16 moving calls and one landing call per
        // jump, ten jumps take 170 frames, and the finish runs on the 171st call.
        if (m_add_MoveFrame > 15)
        {
            AudioManager.Play("audio/yinxiao_tishi1.wav.audio");
            m_image_10effect_List[(int)m_poslist[m_add10Times] - 1].SetVisible(true);
            m_add_Move_left = m_image_10Award_Pos_X;
            m_add_Move_top = m_image_10Award_Pos_Y;
            m_image_10Award_Now.SetPosition(m_image_10Award_Pos_X, m_image_10Award_Pos_Y);
            m_movestars.SetPosition(m_image_10Award_Pos_X, m_image_10Award_Pos_Y);
            m_add10Times++;
            m_add_MoveFrame = 0;
        }
        else
        {
            m_image_10Award_Now.SetPosition(m_add_Move_left, m_add_Move_top);
            m_movestars.SetPosition(m_add_Move_left, m_add_Move_top);
            m_movestars.SetVisible(true);
            m_add_MoveFrame++;
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    //单次抽奖动作
    private void drawLotteryAction()
    {
        if (!m_drawLotteryBool)
        {
            return;
        }
        // firstStep runs before endStep, so when middleStep switches to slowing, endStep already
        // counts its first frame in the same update.
        firstStep();            //第一阶段为变速
        endStep();              //第三阶段为变速
    }
    /// <summary>
    /// 开始变速转动
    /// </summary>
    private void firstStep()
    {
        // The highlight moves one cell each time the counter hits m_StartLimit, which shrinks by 2
        // per move: after 17, 15, 13, 11, 9 and 7 frames, 72 frames for six cells. At the next
        // threshold of 5 the limit reaches m_MiddleLimit, and every later 3-frame hit calls
        // middleStep instead.
        if (!m_firstMoveBool)
        {
            return;
        }
        else
        {
            m_addFirFrame++;
            if (m_addFirFrame >= m_StartLimit)
            {
                m_StartLimit = m_StartLimit - 2;

                if (m_StartLimit <= m_MiddleLimit)
                {
                    m_StartLimit = m_MiddleLimit;
                    m_addFirFrame = 0;
                    middleStep();

                }
                else
                {

                    m_NowPoint++;
                    if (m_NowPoint == 12)
                    {
                        m_NowPoint = 0;
                    }

                    m_image_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
                    m_obj3d_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX - 2f, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
                    // While moving, the flat highlight is shown and the effect hidden; the effect
                    // returns only when the spin stops.
                    m_obj3d_Award_Now.SetVisible(false);
                    m_image_Award_Now.SetVisible(true);
                    m_addFirFrame = 0;
                    UIMeshBuilder.AddBuildMesh(m_uiPanel);
                    // The accelerating sound starts on the first move only.
                    if (m_startAudioBool)
                    {
                        AudioManager.Play("audio/daletou1.wav.audio");
                        m_startAudioBool = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 开始匀速转动
    /// </summary>
    private void middleStep()
    {
        // The constant-speed sound replaces the accelerating one once, on the first middle step.
        if (m_midAudioBool)
        {
            AudioManager.Play("audio/daletou2.wav.audio");
            m_midAudioBool = false;
            AudioManager.Stop("audio/daletou1.wav.audio");
        }
        m_NowPoint++;
        if (m_NowPoint == 12)
        {
            m_NowPoint = 0;
        }
        m_midAddNumRecode++;
        // Only after 37 constant-speed steps, three full turns plus one cell, may the spin start
        // slowing.
        if (m_midAddNumRecode > 36)
        {
            m_midAddNumRecode = 36;
            // Slowing starts when the target is exactly 6 cells away; on a ring of 12, both signs
            // mean 6 steps ahead, and endStep then takes exactly those 6 steps. uint and int
            // promote to long here, so neither difference wraps.
            if (m_endPoint - m_NowPoint == 6 || m_NowPoint - m_endPoint == 6)
            {
                m_firstMoveBool = false;
                m_endMoveBool = true;
                m_endAudioBool = true;
                m_image_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
                m_obj3d_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX - 2f, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
                m_addMidFrame = 0;//用作缓冲步骤记录帧数
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
                return;
            }
        }
        m_image_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
        m_obj3d_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX - 2f, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
        m_addMidFrame = 0;//用作缓冲步骤记录帧数

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// 开始减速转动
    /// </summary>
    private void endStep()
    {
        if (!m_endMoveBool)
        {
            return;
        }
        // Swaps the constant-speed sound for the slowing one on the first slowing frame.
        if (m_endAudioBool)
        {
            AudioManager.Play("audio/daletou3.wav.audio");
            m_endAudioBool = false;
            AudioManager.Stop("audio/daletou2.wav.audio");
        }
        m_addEndFrame++;
        // A move happens when the counter exceeds m_EndLimit, which then grows by 2: waits of 3,
        // 5, 7, 9, 11 and 13 frames for the six final cells, 48 frames in all.
        if (m_addEndFrame > m_EndLimit)
        {
            m_EndLimit = m_EndLimit + 2;
            m_NowPoint++;
            if (m_NowPoint == 12)
            {
                m_NowPoint = 0;
            }

            m_image_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
            m_obj3d_Award_Now.SetPosition(m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitX - 2f, m_LotteryList[m_NowPoint].m_image_fangkuai.m_fInitY);
            m_addEndFrame = 0;
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
            // On reaching the target, re-arms the start and middle sounds and shows the effect
            // instead of the flat highlight. It resets the spin state, shows the reward and
            // re-enables the buttons before the view refresh.
            if (m_NowPoint == m_endPoint)
            {
                AudioManager.Stop("audio/daletou3.wav.audio");
                m_midAudioBool = true;
                m_startAudioBool = true;
                m_firstMoveBool = false;
                m_endMoveBool = false;
                m_obj3d_Award_Now.SetVisible(true);
                m_image_Award_Now.SetVisible(false);
                initLottery();
                showGetAward();
                m_button_Lottory.SetState(0);
                m_button_Lottory10.SetState(0);
                lottoryEndDeal();
            }
        }
    }
    //抽奖结束的处理
    private void lottoryEndDeal()
    {
        // Rebuilds whichever rank tab is active, so it shows the ranks from the latest response.
        if (m_button_BenFuRank.m_nState == 1)
        {
            showBenFuRank();
        }
        else if (m_button_KuaFuRank.m_nState == 1)
        {
            showKuaFuRank();
        }
        // Starts the score text pulse driven from OnUpdate.
        m_StartTextChangeBool = true;
        m_EndTextChangeBool = false;
        m_TextNextJifen.SetText(ActivityManage.m_DaLeTouData.NextJifen + "");
        refreshDetailPage();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private void textChangeStart()
    {
        if (!m_StartTextChangeBool)
        {
            return;
        }
        // Grows the score text by 1/75 per frame. On frame 15 the counter resets and textChangeEnd
        // takes over in the same update, setting 1 + 14/75, so the scale peaks near 1.19 before
        // shrinking.
        m_addTextTime++;
        if (m_addTextTime >= 15)
        {
            m_EndTextChangeBool = true;
            m_StartTextChangeBool = false;
            m_text_jifen.SetFontScale(1f + m_addTextTime / 75f);
            m_addTextTime = 0;
        }
        m_text_jifen.SetFontScale(1f + m_addTextTime / 75f);
    }

    private void textChangeEnd()
    {
        if (!m_EndTextChangeBool)
        {
            return;
        }
        // Shrinks by 1/75 per frame from 1 + 14/75 back to exactly 1 at frame 15, then clears both
        // flags.
        m_addTextTime++;
        if (m_addTextTime >= 15)
        {
            m_EndTextChangeBool = false;
            m_StartTextChangeBool = false;
            m_text_jifen.SetFontScale(1f + (15f - m_addTextTime) / 75f);
            m_addTextTime = 0;
        }
        else
            m_text_jifen.SetFontScale(1f + (15f - m_addTextTime) / 75f);
    }
    /// <summary>
    /// 重置
    /// </summary>
    private void initLottery()
    {
        // Restores the spin counters and limits to the same values as the field initializers, so
        // each spin has the same timing; the audio flags and lit cell effects are left alone.
        m_MoveTime = 3f;
        m_addFirFrame = 0;
        m_addMidFrame = 0;
        m_addEndFrame = 0;
        m_StartLimit = 17;
        m_MiddleLimit = 3;
        m_EndLimit = 2;
        m_midAddNumRecode = 0;
        // The target is cleared here; the next draw response sets it again.
        m_endPoint = 0;
        m_firstMoveBool = false;
        m_endMoveBool = false;
        m_drawLotteryBool = false;
        m_add10Times = 0;
        m_image_10Award_Now.SetVisible(false);
        m_movestars.SetVisible(false);
    }
    /// <summary>
    /// 单次抽奖奖励
    /// </summary>
    private void showGetAward()
    {
        // Converts each reward to a RewardInfo for UIGetRewardsForDaLeTou.ShowResult, narrowing
        // the reward type to a byte.
        List<UIGetRewardsForDaLeTou.RewardInfo> itemList = new List<UIGetRewardsForDaLeTou.RewardInfo>();
        for (int i = 0; i < m_getReward.Count; i++)
        {
            UIGetRewardsForDaLeTou.RewardInfo rewardInfo = new UIGetRewardsForDaLeTou.RewardInfo();
            rewardInfo.id = m_getReward[i].defineid;
            rewardInfo.itemtype = (byte)m_getReward[i].RewardType;
            rewardInfo.num = m_getReward[i].count;
            rewardInfo.extinfo = m_getReward[i].extinfo;
            itemList.Add(rewardInfo);
        }
        UIGetRewardsForDaLeTou.ShowResult(itemList);
    }
    /// <summary>
    /// 10次抽奖奖励
    /// </summary>
    private void showTenGetAward()
    {
        // The ten-draw results are passed on as the reward list itself.
        IGameUI<ActivityDaLeTouDrawTen>.Instance().ShowTenResult(m_getReward);
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");
    }
    /// <summary>
    /// 剩余时间转倒计时
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string timeStr = "";
        int MonthValue = (timeNum / (3600 * 24 * 4 * 7));            //月值
        int WeekValue = (timeNum / (3600 * 24 * 7));                 //周值

        // Days are not capped at any larger unit: 90061 seconds gives 1 day, 1 hour, 1 minute and
        // 1 second, each followed by its localized unit.
        int DayValue = (timeNum / (3600 * 24));                      //日值
        int HourValue = ((timeNum / 3600) % 24);                     //时值
        int MinuteValue = ((timeNum % 3600) / 60);                   //分值
        int SecondValue = (timeNum % 60);                            //秒值

        timeStr = DayValue.ToString() + StringManager.GetString("TIME_DAY") + HourValue.ToString() + StringManager.GetString("TIME_HOUR") + MinuteValue.ToString() + StringManager.GetString("TIME_MINUTE") + SecondValue.ToString() + StringManager.GetString("TIME_SECOND");
        return timeStr;
    }
    /// <summary>
    /// 配置表过来的itemconfig转抽奖物品
    /// </summary>
    void showAwardsInfo(Item.Config rewardItem, int count)
    {
        // Overload that passes a count to the item info layer, where the one-argument version
        // passes 0.
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, count, 0);
    }
    /// <summary>
    /// Values run from 1: Jump 1, GetEnc 2, Already 3, Exchange 4, UnVisible 5.
    /// </summary>
    internal enum EncTabShowType
    {
        Jump = 1,          //跳转
        GetEnc,            //有蜜可兑换
        Already,           //兑换已经完成
        Exchange,          //无蜜完成
        UnVisible          //不可见
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// One ring cell: its index, its reward icon, and the square whose initial position every
    /// highlight move uses.
    /// </summary>
    internal class LotteryConfig
    {
        internal int m_No;
        internal UIIcon m_icon_Award;
        internal UIImage m_image_fangkuai; 
    }
    /// <summary>
    /// Icon and count text of one ring cell, rebuilt by refreshPage.
    /// </summary>
    internal class UIAwardConfig
    {
        internal UIIcon m_AwardIcon;
        internal UIText m_AwardCountText;
    }
}
