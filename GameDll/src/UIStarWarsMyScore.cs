/*
 * Shows the player's star wars bounty scores and up to four challenge targets. Creation wires the
 * buttons, fills the bounty texts and starts two countdowns, then requests the record list and the
 * times data from the server. Records arrive through the handler registered under 8712, which
 * replaces m_listRecord and redraws the target slots. OnUpdate ticks both countdowns every frame,
 * and clicking a target model sends a challenge for that player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class UIStarWarsMyScore : IGameUI<UIStarWarsMyScore>
{
    protected override void OnCreate()
    {
        // Registered before the record request is sent at the end of OnCreate.
        Register(8712, OnGetRecordListData);

        m_uiPanel = UIManager.CreatePanel("ui/uistar_wars_score.xml");

        m_uiPanel.SetCallBack("btn_close", OnClickClose);
        m_uiPanel.SetCallBack("btn_record", OnClickRecord);
        m_uiPanel.SetCallBack("btn_add_times", OnClickAddTimes);

        m_txtFixBounty = (UIText)m_uiPanel.GetObject("txt_score_0", UIObject.UIObjectType.Text);
        m_txtMobileBounty = (UIText)m_uiPanel.GetObject("txt_score_1", UIObject.UIObjectType.Text);
        m_txtGetFixTime = (UIText)m_uiPanel.GetObject("txt_get_fix_time", UIObject.UIObjectType.Text);
        m_txtRevengeTimes = (UIText)m_uiPanel.GetObject("txt_rob_times", UIObject.UIObjectType.Text);
        m_txtGetTimes = (UIText)m_uiPanel.GetObject("txt_get_time", UIObject.UIObjectType.Text);

        m_txtGetTimes.SetText("");

        for(int i = 0; i < 4; i++)
        {
            m_objPlayerModel[i] = (UIObject3D)m_uiPanel.GetObject("3d_target" + i, UIObject.UIObjectType.Object3D);
            m_txtPlayerScore[i] = (UIText)m_uiPanel.GetObject("txt_target_score" + i, UIObject.UIObjectType.Text);
            m_txtPlayerName[i] = (UIText)m_uiPanel.GetObject("txt_target_name" + i, UIObject.UIObjectType.Text);
            m_txtPlayerPower[i] = (UIText)m_uiPanel.GetObject("txt_target_power" + i, UIObject.UIObjectType.Text);
        }

        ShowBaseInfo();

        SendGetRecordMsg();

        StarWarsManager.SendGetTimesMsg();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // The restore countdown runs only while m_bCanAddRevenge is set. Once it drops below zero
        // it stops and clears its text, and nothing here restarts it.
        if (m_bCanAddRevenge)
        {
            m_fAddRevengeTime -= Time.deltaTime;
            m_txtGetTimes.SetText(string.Format(StringManager.GetString("STAR_WARS_ADD_TIMES"), GameCommon.ChangeTime((uint)m_fAddRevengeTime)));
            
            if (m_fAddRevengeTime < 0)
            {
                m_txtGetTimes.SetText("");
                m_bCanAddRevenge = false;
            }
        }

        // The fixed-bounty countdown never stops: when it passes zero, it is reset to the seconds
        // left until the next full server hour.
        if (m_fGetFixTime > 0)
        {
            m_fGetFixTime -= Time.deltaTime;
            m_txtGetFixTime.SetText(string.Format(StringManager.GetString("STAR_WARS_GET_FIX"), GameCommon.ChangeTime((uint)m_fGetFixTime)));

            if (m_fGetFixTime < 0)
            {
                DateTime later = RoleInfo.getServerDateTimeNow();
                m_fGetFixTime = 3600 - later.Minute * 60 - later.Second;
            }
        }
    }

    void OnClickClose()
    {
        IGameUI<UIStarWars>.Instance();
        IGameUI<UIStarWarsMyScore>.Close();
    }

    void OnClickRecord()
    {
        IGameUI<UIStarWarsRecord>.Instance().ShowRecords(m_listRecord);
    }

    void OnClickAddTimes()
    {
        IGameUI<UIStarWarsBuyTimes>.Instance().ShowBuyTimes(1);
    }

    internal void ShowBaseInfo()
    {
        m_txtFixBounty.SetText(StringManager.GetString("STAR_WARS_FIX_BOUNTY") + ":" + StarWarsManager.m_FixBounty);
        m_txtMobileBounty.SetText(StringManager.GetString("STAR_WARS_MOBLIE_BOUNTY") + ":" + StarWarsManager.m_MobileBounty);
        m_txtRevengeTimes.SetText(StringManager.GetString("STAR_WARS_REVENGE_TIMES") + ":" + StarWarsManager.m_RevengeTime);

        // With fewer than five revenge times, the resume time from StarWarsManager starts the
        // restore countdown.
        if (StarWarsManager.m_RevengeTime < 5)
        {
            m_fAddRevengeTime = StarWarsManager.m_RevengeResumeTime;
            m_bCanAddRevenge = true;
        }

        // Seconds to the next full hour: at 14:25:10 this is 3600 - 1500 - 10 = 2090. Exactly on
        // the hour it is 3600, so the value is always positive and the countdown in OnUpdate
        // starts.
        DateTime later = RoleInfo.getServerDateTimeNow();
        m_fGetFixTime = 3600 - later.Minute * 60 - later.Second;
    }

    /// <summary>
    /// Keeps the first record for each TargetID and leaves out revenge records, so each target
    /// appears once. Each of the four slots is filled when m_nPage * 4 + i falls within the unique
    /// list and is hidden otherwise. Each filled model's click sends a challenge for its captured
    /// player id.
    /// </summary>
    void ShowPlayers()
    {
        List<string> listPlayersID = new List<string>();
        List<SubmitArenaRecordItem> listPlayers = new List<SubmitArenaRecordItem>();
        for(int i = 0; i < m_listRecord.Count; i++)
        {
            if (!listPlayersID.Contains(m_listRecord[i].TargetID) && !m_listRecord[i].Revenge)
            {
                listPlayersID.Add(m_listRecord[i].TargetID);
                listPlayers.Add(m_listRecord[i]);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            int nIndex = m_nPage * 4 + i;
            if (nIndex < listPlayers.Count)
            {
                SubmitArenaRecordItem item = listPlayers[i];
                string strPlayerID = item.TargetID;
                m_objPlayerModel[i].Load(item.Model);
                m_objPlayerModel[i].m_pCallBack = delegate()
                {
                    OnClickPlayer(strPlayerID);
                };
                m_txtPlayerScore[i].SetText(StringManager.GetString("STAR_WARS_CAN_ROB") + ":" + item.MobileBounty);
                m_txtPlayerName[i].SetText(GameCommon.GetQualityColor(item.TargetName, item.Color));
                m_txtPlayerPower[i].SetText(StringManager.GetString("ARENA_POWER") + ":" + item.BattleVar);
            }
            else
            {
                m_objPlayerModel[i].SetVisible(false);
                m_txtPlayerScore[i].SetVisible(false);
                m_txtPlayerName[i].SetVisible(false);
                m_txtPlayerPower[i].SetVisible(false);
            }
        }
    }

    void SendGetRecordMsg()
    {
        C2S_GetSubmitArenaRecord msg = new C2S_GetSubmitArenaRecord();

        Network.Send(msg);
    }

    /// <summary>
    /// Each reply replaces the whole record list before the slots are redrawn. The record window
    /// later receives this same list, revenge entries included.
    /// </summary>
    void OnGetRecordListData(GaldevioPacket p)
    {
        S2C_GetSubmitArenaRecord msg = new S2C_GetSubmitArenaRecord(p);
        m_listRecord.Clear();
        m_listRecord.AddRange(msg.List.ToArray());
        ShowPlayers();
    }

    void OnClickPlayer(string PlayerID)
    {
        C2S_SubmitArenaChallenge msg = new C2S_SubmitArenaChallenge();
        msg.TargetID = PlayerID;
        Network.Send(msg);
    }

    UIPanel m_uiPanel = null;
    UIText m_txtFixBounty = null;
    UIText m_txtMobileBounty = null;
    UIText m_txtGetFixTime = null;
    UIText m_txtRevengeTimes = null;
    UIText m_txtGetTimes = null;
    UIObject3D[] m_objPlayerModel = new UIObject3D[4];
    UIText[] m_txtPlayerScore = new UIText[4];
    UIText[] m_txtPlayerName = new UIText[4];
    UIText[] m_txtPlayerPower = new UIText[4];

    List<SubmitArenaRecordItem> m_listRecord = new List<SubmitArenaRecordItem>();
    int m_nPage = 0;
    /// <summary>
    /// Seconds left on each countdown, reduced by Time.deltaTime in OnUpdate.
    /// </summary>
    float m_fGetFixTime = 0;
    float m_fAddRevengeTime = 0;
    bool m_bCanAddRevenge = false;
}
