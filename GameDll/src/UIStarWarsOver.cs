/*
 * Shows the end screen of the StarWars event: the player's own rank and score from
 * StarWarsManager, the top three entries of ranking list 7, a countdown to the end of the server
 * day, and a reward button whose state follows m_uRewardState. OnCreate registers the ranking
 * reply handler first, builds the panel, fills in the local info, then asks for the ranking and
 * the full event data. OnGetRankMsg fills the top three when the reply arrives. ShowBaseInfo reads
 * only StarWarsManager fields, so calling it again redisplays their current values.
 */
using UnityEngine;

class UIStarWarsOver : IGameUI<UIStarWarsOver>
{
    //UI资源
    UIPanel m_uiPanel = null;
    UIText m_txtLastGetRewardTime = null;
    UIText m_txtMyRank = null;
    UIText m_txtMyScore = null;
    UIText m_txtTalkTips = null;
    UIText m_txtGetReward = null;
    UIButton m_btnGetReward = null;
    UIButton m_btnMyScore = null;
    UIObject3D m_objShowGirl = null;
    //UI资源
    UIText[] m_txtPlayerRank = new UIText[3];
    UIText[] m_txtPlayerScore = new UIText[3];
    UIText[] m_txtPlayerName = new UIText[3];

    //领奖剩余时间
    float m_fLastGetRewardTime = 0.0f;

    //加载UI
    protected override void OnCreate()
    {
        // The handler is registered before SendGetRankMsg runs at the end of OnCreate, so the
        // reply has a handler when it arrives.
        Register(775, OnGetRankMsg);//取得排行榜

        //主面板
        m_uiPanel = UIManager.CreatePanel("ui/uistar_wars_over.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_help", OnClickHelp);
        m_uiPanel.SetCallBack("btn_achieve", OnClickAchieve);
        m_uiPanel.SetCallBack("btn_rank", OnClickRank);
        m_uiPanel.SetCallBack("btn_get_reward", OnClickGetReward);
        m_txtLastGetRewardTime = (UIText)m_uiPanel.GetObject("txt_last_time", UIObject.UIObjectType.Text);
        m_txtMyRank = (UIText)m_uiPanel.GetObject("txt_my_rank", UIObject.UIObjectType.Text);
        m_txtMyScore = (UIText)m_uiPanel.GetObject("txt_my_score", UIObject.UIObjectType.Text);
        m_txtTalkTips = (UIText)m_uiPanel.GetObject("txt_talk_tips", UIObject.UIObjectType.Text);
        m_txtGetReward = (UIText)m_uiPanel.GetObject("txt_get_reward", UIObject.UIObjectType.Text);
        m_btnGetReward = (UIButton)m_uiPanel.GetObject("btn_get_reward", UIObject.UIObjectType.Button);
        m_btnMyScore = (UIButton)m_uiPanel.GetObject("btn_score", UIObject.UIObjectType.Button);
        m_btnMyScore.SetState(2);
        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("3d_show_girl", UIObject.UIObjectType.Object3D);
        m_objShowGirl.Load(24171, false, 0);
        for (int i = 0; i < 3; ++i)
        {
            m_txtPlayerRank[i] = (UIText)m_uiPanel.GetObject("txt_rank_" + i.ToString(), UIObject.UIObjectType.Text);
            m_txtPlayerScore[i] = (UIText)m_uiPanel.GetObject("txt_score_" + i.ToString(), UIObject.UIObjectType.Text);
            m_txtPlayerName[i] = (UIText)m_uiPanel.GetObject("txt_name_" + i.ToString(), UIObject.UIObjectType.Text);
        }

        //显示基础信息
        ShowBaseInfo();

        //初始化数据
        SendGetRankMsg();
        StarWarsManager.SendGetAllDataMsg();
    }

    //释放UI
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //更新活动
    internal override void OnUpdate()
    {
        // The countdown stops updating once it reaches zero or below, and the last text set stays
        // on screen; the cast drops the fraction, so 90.7 seconds shows as 90.
        if (m_fLastGetRewardTime > 0.0f)
        {
            m_fLastGetRewardTime -= Time.deltaTime;
            m_txtLastGetRewardTime.SetText(StringManager.GetString("STAR_WARS_ACTIVITY_OVER") + ": " + GameCommon.ChangeTime((uint)m_fLastGetRewardTime));
        }
    }

    //关闭button
    void OnClickClose()
    {
        IGameUI<UIStarWarsOver>.Close();
    }

    //帮助button
    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.HELP_TYPE_3);
    }

    //成就button
    void OnClickAchieve()
    {
        IGameUI<UIStarWarsAchieve>.Instance();
    }

    //排行榜button
    void OnClickRank()
    {
        IGameUI<UIStarWarsRank>.Instance();
    }

    //领取奖励button
    void OnClickGetReward()
    {
        C2S_GetSubmitRankEnc GetSubmitRankEnc = new C2S_GetSubmitRankEnc();
        Network.Send(GetSubmitRankEnc);
    }

    //取得排行榜
    void SendGetRankMsg()
    {
        CS_GetSortData GetSortDataMsg = new CS_GetSortData();
        // Index 7 must match the check in OnGetRankMsg; replies for any other index are ignored
        // there.
        GetSortDataMsg.index = 7;
        Network.Send(GetSortDataMsg);
    }

    //取得排行榜
    void OnGetRankMsg(GaldevioPacket p)
    {
        SC_GetSortData info = new SC_GetSortData(p);
        if (info.index == 7)
        {
            // Up to three rows are filled. Rows past the end of the list are blanked, while a null
            // entry leaves its row as it was.
            for (int i = 0; i < 3; ++i)
            {
                if (i < info.sortlist.Count)
                {
                    SortData data = info.sortlist[i];
                    if (data != null)
                    {
                        // The displayed rank is 1-based, so row 0 shows rank 1.
                        m_txtPlayerRank[i].SetText(string.Format(StringManager.GetString("STAR_WARS_RANK_INDEX"), (i + 1).ToString()));
                        m_txtPlayerScore[i].SetText(StringManager.GetString("STAR_WARS_TOTLAL_SCORE") + ": " + data.value);
                        m_txtPlayerName[i].SetText(GameCommon.GetQualityColor(data.name, data.color));
                    }
                }
                else
                {
                    m_txtPlayerRank[i].SetText("");
                    m_txtPlayerScore[i].SetText("");
                    m_txtPlayerName[i].SetText("");
                }
            }
        }
    }

    //显示排名和积分
    internal void ShowBaseInfo()
    {
        //更新排名和积分
        m_txtMyRank.SetText(StringManager.GetString("SUILUAN_RANK_SELF")+ ": " + StarWarsManager.m_Rank);
        // The shown score is the sum of the fixed and mobile bounties.
        m_txtMyScore.SetText(StringManager.GetString("STAR_WARS_MY_SCORE") + ": " + (StarWarsManager.m_FixBounty + StarWarsManager.m_MobileBounty));

        m_txtTalkTips.SetText(string.Format(StringManager.GetString("STAR_WARS_GET_RANK_REWARD_TIPS"), (StarWarsManager.m_FixBounty + StarWarsManager.m_MobileBounty), StarWarsManager.m_Rank));

        //是否领取达成奖励
        System.DateTime dt = RoleInfo.getServerDateTimeNow();
        // Seconds left until 23:59:59 of the server's current date; for example, a server time of
        // 23:00:00 gives 3599.
        m_fLastGetRewardTime = (float)(new System.DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59) - dt).TotalSeconds;
        // Reward states 0 and 2 both set button state 2, and state 2 also changes the label; state
        // 1 sets state 0, and any other value leaves the button as it is.
        if (StarWarsManager.m_uRewardState == 0)
            m_btnGetReward.SetState(2);
        else if (StarWarsManager.m_uRewardState == 1)
            m_btnGetReward.SetState(0);
        else if (StarWarsManager.m_uRewardState == 2)
        {
            m_btnGetReward.SetState(2);
            m_txtGetReward.SetText(StringManager.GetString("MISSION_GET3"));
        }
    }
}
