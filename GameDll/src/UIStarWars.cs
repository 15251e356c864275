/*
 * Drives a lobby panel for a challenge event: it shows the player's rank, score and remaining
 * attempts, and fills four rival slots from a server reply. OnCreate builds the panel, registers
 * the reply handler, shows cached values from StarWarsManager and then asks the server for targets
 * and attempt data. OnUpdate runs three independent countdowns from the frame delta: the refresh
 * cooldown, the attempt refill timer and the event end. Clicking a filled rival slot sends a
 * challenge request with that rival's ID.
 */
using UnityEngine;

/// <summary>
/// Event lobby: up to four rival players to challenge, with countdowns for event end, attempt
/// refill and the refresh button.
/// </summary>
internal class UIStarWars : IGameUI<UIStarWars> {
    UIPanel m_uiPanel = null;

    UIText m_txtLastTime = null;
    UIText m_txtMyRank = null;
    UIText m_txtMyScore = null;
    UIText m_txtMyRobScore = null;
    UIText m_txtRobTimes = null;
    UIText m_txtAddTimesTips = null;
    UIText m_txtRefresh = null;
    UIButton m_btnRefresh = null;
    UIObject3D[] m_objPlayerModel = new UIObject3D[4];
    UIText[] m_txtPlayerScore = new UIText[4];
    UIText[] m_txtPlayerName = new UIText[4];
    UIText[] m_txtPlayerPower = new UIText[4];

    /// <summary>
    /// Seconds left in the event, copied from StarWarsManager.m_LeftTime by ShowTimesInfo and
    /// counted down per frame in OnUpdate.
    /// </summary>
    float m_fLastActivityTime = 0;
    /// <summary>
    /// Seconds until the next attempt refill, counted down only while m_bAddTimes is set.
    /// </summary>
    float m_fLastAddTime = 0;
    /// <summary>
    /// Refresh cooldown in seconds; reset to 3 each time it runs out.
    /// </summary>
    float m_fRefreshTime = 3;
    /// <summary>
    /// Set by ShowTimesInfo when attempts are below 10, and cleared once the refill countdown
    /// passes zero.
    /// </summary>
    bool m_bAddTimes = false;
    /// <summary>
    /// Set by a refresh click and cleared when m_fRefreshTime drops below zero, so the cooldown
    /// runs once per click.
    /// </summary>
    bool m_bRefresh = false;
    protected override void OnCreate() {
        // Handler for message id 8710 fills the target slots; it is registered before the request
        // is sent below.
        Register(8710, OnGetTargetListData);
        m_uiPanel = UIManager.CreatePanel("ui/uistar_wars.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_help", OnClickHelp);
        m_uiPanel.SetCallBack("btn_achieve", OnClickAchieve);
        m_uiPanel.SetCallBack("btn_rank", OnClickRank);
        m_uiPanel.SetCallBack("btn_score", OnClickMyScore);
        m_uiPanel.SetCallBack("btn_refresh", OnClickRefresh);
        m_uiPanel.SetCallBack("btn_add_times", OnClickAddTimes);
        m_txtLastTime = (UIText)m_uiPanel.GetObject("txt_last_time", UIObject.UIObjectType.Text);        
        m_txtLastTime.SetText(StringManager.GetString("STAR_WARS_ACTIVITY_OVER") + ":");
        m_txtMyRank = (UIText)m_uiPanel.GetObject("txt_my_rank", UIObject.UIObjectType.Text);
        m_txtMyScore = (UIText)m_uiPanel.GetObject("txt_my_score", UIObject.UIObjectType.Text);
        m_txtMyRobScore = (UIText)m_uiPanel.GetObject("txt_rob_score", UIObject.UIObjectType.Text);
        m_txtRobTimes = (UIText)m_uiPanel.GetObject("txt_rob_times", UIObject.UIObjectType.Text);
        m_txtAddTimesTips = (UIText)m_uiPanel.GetObject("txt_get_time", UIObject.UIObjectType.Text);
        m_txtAddTimesTips.SetText("");
        m_txtRefresh = (UIText)m_uiPanel.GetObject("txt_refresh", UIObject.UIObjectType.Text);
        m_txtRefresh.SetText(StringManager.GetString("STAR_WARS_REFRESH_PLAYER"));
        m_btnRefresh = (UIButton)m_uiPanel.GetObject("btn_refresh", UIObject.UIObjectType.Button);
        // The four slots line up with the four-element arrays and with widgets named with suffixes
        // 0 to 3 in the panel layout.
        for (int i = 0; i < 4; i++){
            m_objPlayerModel[i] = (UIObject3D)m_uiPanel.GetObject("3d_target" + i, UIObject.UIObjectType.Object3D);
            m_txtPlayerScore[i] = (UIText)m_uiPanel.GetObject("txt_target_score" + i, UIObject.UIObjectType.Text);
            m_txtPlayerName[i] = (UIText)m_uiPanel.GetObject("txt_target_name" + i, UIObject.UIObjectType.Text);
            m_txtPlayerPower[i] = (UIText)m_uiPanel.GetObject("txt_target_power" + i, UIObject.UIObjectType.Text);
        }
        // These first displays use whatever StarWarsManager holds right now, before either request
        // below gets an answer.
        ShowBaseInfo();
        ShowTimesInfo();
        SendGetTargetListMsg();
        StarWarsManager.SendGetTimesMsg();
    }
    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate() {
        if (m_bRefresh){
            // For example, 3 minus frame steps reaches 0.4 and reads "1", then -0.01 ends the
            // cooldown and restores the label text.
            m_fRefreshTime -= Time.deltaTime;
            // Shows whole seconds rounded up, e.g. 2.3s left reads "3".
            m_txtRefresh.SetText(((int)(m_fRefreshTime) + 1).ToString());
            if (m_fRefreshTime < 0){
                m_txtRefresh.SetText(StringManager.GetString("STAR_WARS_REFRESH_PLAYER"));
                m_bRefresh = false;
                // State 0 is restored here, ending the state 2 set in OnClickRefresh.
                m_btnRefresh.SetState(0);
                m_fRefreshTime = 3;
            }
        }
        if (m_bAddTimes){
            m_fLastAddTime -= Time.deltaTime;
            // The cast drops the fraction, so 59.7 seconds is formatted as 59.
            m_txtAddTimesTips.SetText(string.Format(StringManager.GetString("STAR_WARS_ADD_TIMES"), GameCommon.ChangeTime((uint)m_fLastAddTime)));
            if (m_fLastAddTime < 0){
                m_txtAddTimesTips.SetText("");
                m_bAddTimes = false;
            }
        }
        // A zero or negative event time skips this block, so the lobby is not auto-closed.
        if (m_fLastActivityTime > 0){
            m_fLastActivityTime -= Time.deltaTime;
            m_txtLastTime.SetText(StringManager.GetString("STAR_WARS_ACTIVITY_OVER") + ": " + GameCommon.ChangeTime((uint)m_fLastActivityTime));
            // When the event time runs out the lobby closes and the event-over screen opens in its
            // place.
            if (m_fLastActivityTime < 0){
                IGameUI<UIStarWars>.Close();
                IGameUI<UIStarWarsOver>.Instance();
            }
        }
    }
    void OnClickClose() {
        IGameUI<UIStarWars>.Close();
    }
    void OnClickHelp(){
        IGameUI<UIStarWars>.Close();
        IGameUI<UIStarWarsOver>.Instance();
    }
    void OnClickAchieve(){
        IGameUI<UIStarWarsAchieve>.Instance();
    }
    void OnClickRank(){
        IGameUI<UIStarWarsRank>.Instance();
    }
    void OnClickMyScore(){
        IGameUI<UIStarWarsMyScore>.Instance();
        // The score screen is opened before this lobby is closed.
        IGameUI<UIStarWars>.Close();
    }
    void OnClickRefresh(){
        SendGetTargetListMsg();
        m_bRefresh = true;
        // The button stays in state 2 until OnUpdate's cooldown runs out three seconds later.
        m_btnRefresh.SetState(2);
    }
    void OnClickAddTimes(){
        IGameUI<UIStarWarsBuyTimes>.Instance().ShowBuyTimes(0);
    }
    void ShowBaseInfo() {
        m_txtMyRank.SetText(StringManager.GetString("SUILUAN_RANK_SELF") + ": " + StarWarsManager.m_Rank);
        // The shown score is the sum of the two bounties, e.g. 120 fixed plus 30 mobile shows 150.
        m_txtMyScore.SetText(StringManager.GetString("STAR_WARS_MY_SCORE") + ": " + (StarWarsManager.m_FixBounty + StarWarsManager.m_MobileBounty));
        m_txtMyRobScore.SetText(StringManager.GetString("STAR_WARS_CUR_LOSS_BOUNTY") + ": " + (StarWarsManager.m_LossMobileBounty));
    }
    /// <summary>
    /// Being internal, this can be run again from outside this class to reload attempts and timers,
    /// which also restarts the event and refill countdowns from the manager's current values.
    /// </summary>
    internal void ShowTimesInfo(){
        m_txtRobTimes.SetText(StringManager.GetString("STAR_WARS_ROB_TIMES") + ": " + StarWarsManager.m_AttackTime);
        m_fLastActivityTime = StarWarsManager.m_LeftTime;
        // Refill countdown shows only while attempts are below 10.
        m_bAddTimes = (StarWarsManager.m_AttackTime < 10);
        // The refill time is copied even when m_bAddTimes is false, but OnUpdate then ignores it.
        m_fLastAddTime = StarWarsManager.m_AttackResumeTime;
    }
    void SendGetTargetListMsg() {
        C2S_GetSubmitArenaPlayer req = new C2S_GetSubmitArenaPlayer();
        // The reply arrives as message 8710 and is handled by OnGetTargetListData. Each refresh
        // click sends another request.
        Network.Send(req);
    }
    void OnGetTargetListData(GaldevioPacket p) {
        // The packet is parsed into msg.List, and at most its first four entries are used.
        S2C_GetSubmitArenaPlayer msg = new S2C_GetSubmitArenaPlayer(p);
        // Slots beyond the returned list are hidden; filled slots are made visible again here,
        // so a slot hidden by a shorter list shows again on later refreshes.
        for (int i = 0; i < 4; i++) {
            if (i < msg.List.Count) {
                SubmitArenaPlayerItem oneData = msg.List[i];
                // The ID is copied into a local so each click closure challenges its own player,
                // not the last one in the loop.
                string strPlayerID = oneData.PlayerID;
                m_objPlayerModel[i].SetVisible(true);
                m_txtPlayerScore[i].SetVisible(true);
                m_txtPlayerName[i].SetVisible(true);
                m_txtPlayerPower[i].SetVisible(true);
                m_objPlayerModel[i].Load(oneData.Model, false, 0);
                // Each reply replaces the slot's callback, so a click only ever challenges the
                // player most recently shown in that slot.
                m_objPlayerModel[i].m_pCallBack = () => { OnClickPlayer(strPlayerID); };
                m_txtPlayerScore[i].SetText(StringManager.GetString("STAR_WARS_CAN_ROB") + ": " + oneData.MobileBounty);
                m_txtPlayerName[i].SetText(GameCommon.GetQualityColor(oneData.Name, oneData.Color));                
                m_txtPlayerPower[i].SetText(StringManager.GetString("ARENA_POWER") + ": " + oneData.BattleVar);
            }
            else {
                m_objPlayerModel[i].SetVisible(false);
                m_txtPlayerScore[i].SetVisible(false);
                m_txtPlayerName[i].SetVisible(false);
                m_txtPlayerPower[i].SetVisible(false);
            }
        }
    }
    void OnClickPlayer(string PlayerID) {
        C2S_SubmitArenaChallenge req = new C2S_SubmitArenaChallenge() {
            TargetID = PlayerID
        };
        // The challenge request carries only the target ID.
        Network.Send(req);
    }
}
