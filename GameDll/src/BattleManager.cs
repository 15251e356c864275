using System.Collections.Generic;
using UnityEngine;
using Message.Data.AI;

/// <summary>
/// Runs a battle from its Batlle_SC_BattleInfo to the way back to the city. The battle map is
/// loaded, then (OnEnterScene) the first wave of each side is created and AIManager plays the
/// fight: it replays the server's record when one came with the battle, otherwise it computes it.
/// Each further enemy wave enters when the last one falls. When the fight is over the end CG
/// plays; a computed fight then reports to the server (CS_EndBattle), whose mode-specific result
/// packet opens the result screen; during a replay those result packets wait in m_ListMessage
/// and are handed to their handlers here once the replay has ended. The result screens leave the
/// battle with Stop.
/// </summary>
static class BattleManager
{
    internal enum EBattleType
    {
        GuideFight = 0,         // 新手战斗
        DupNormal,              // 副本 战役
        DupElite,               // 副本 精英
        DupGeneral,             // 副本
        DupDaily,               // 日常副本
        Arena,                  // 竞技场
        FriendFight,            // 好友切磋
        MonsterUprising,        // 异兽来袭
        FactionDup,             // 军团副本
        SGWX,                   // 试炼
        XiuLian,                // 修炼
        GongLueShow,            // 攻略演示
        StarPublic,             // 星域争夺
        KFFight,                // 跨服战
        KFJFFight,              // 跨服积分战
    }

    internal enum EBattleState
    {
        None,
        Loading,                // 等待战斗场景加载
        Fighting,
        WaitingEndCG,           // 等待结束CG
        WaitingEnd,             // 等待战斗结果
        WaitingEndCamera,       // 结果界面已显示
    }

    internal enum EBattleWinType
    {
        None = 0,
        MaxRound = 1,           // 回合数
        HpLeft = 2,             // 剩余血量
        FighterLeft = 3,        // 阵亡人数
    }

    internal enum EBattleDropItemType
    {
        Box = 0,
        Common = 1,
        Suipian = 2,
    }

    /// <summary>
    /// Where a lost battle sends the player once the city is back.
    /// </summary>
    internal enum EBattleLoseChoose
    {
        LoseChooseNone,
        PartnerZhanmu,
        PartnerYangcheng,
        EquipYangcheng,
        ZhenRongTuiJian,
        ArenaSkip,
        StarSkip,
        AnimalsInComingSkip,
    }

    internal static EBattleType m_BattleType = EBattleType.GuideFight;
    internal static EBattleState m_State = EBattleState.None;
    internal static string m_BattleID = "";
    internal static bool m_bOnBattle = false;
    internal static bool m_bWin = false;
    internal static bool m_bIsBoss = false;
    internal static bool m_bQLEnable = false;
    internal static bool m_bAutoEnable = false;
    internal static bool m_bSkipEnable = false;
    internal static bool m_bForceUseSkill = false;
    internal static byte m_byteFirstAttacker = 0;
    /// <summary>
    /// Battle clock; it runs at the battle speed (BattleAction.m_fSpeed).
    /// </summary>
    internal static float m_fBattleTime = 0.0f;
    /// <summary>
    /// The wave being fought, from 1.
    /// </summary>
    internal static int m_nBattleRound = 1;
    internal static uint m_uMaxRound = 0;
    internal static EBattleWinType m_WinType = EBattleWinType.None;
    internal static uint m_uWinParmeter = 0;
    internal static uint m_uEnemyZFID = 0;
    internal static uint m_uEnemyZFLevel = 0;
    internal static long m_uEnemyTotalHpNum = 0;
    /// <summary>
    /// The stage (or other config) the battle was started for; set by the screen that starts it.
    /// </summary>
    internal static uint m_stateDefineID = 0;

    internal static uint[] m_uDropCount = new uint[3];
    internal static float m_fPerEnemyDrop = 0.0f;
    internal static float m_fCurrentDrop = 0.0f;

    /// <summary>
    /// Waves not yet in the fight; the first of each list is the next to enter.
    /// </summary>
    internal static List<StBatchData> m_ListTeamData = new List<StBatchData>();
    internal static List<StBatchData> m_ListEnemyData = new List<StBatchData>();

    /// <summary>
    /// Result packets that came during a replay, handed to their handlers when it ends.
    /// </summary>
    internal static List<GaldevioPacket> m_ListMessage = new List<GaldevioPacket>();

    internal static EBattleLoseChoose m_LoseChooseType = EBattleLoseChoose.LoseChooseNone;
    internal static UIManager.UICallBackDelegate m_LeaveSceneCallBack = null;

    internal static void Init()
    {
        Network.Register((int)Net.Batlle_GaldevioPackt.Batlle_SC_BattleInfo, OnBattleInfo);
        EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
    }

    /// <summary>
    /// Forgets any battle (at logout) without touching the scene.
    /// </summary>
    internal static void Clear()
    {
        if (m_bOnBattle)
        {
            AIManager.Clear();
        }
        m_bOnBattle = false;
        m_State = EBattleState.None;
        m_ListTeamData.Clear();
        m_ListEnemyData.Clear();
        m_ListMessage.Clear();
        AIReplayManager.m_bReplaying = false;
        m_LoseChooseType = EBattleLoseChoose.LoseChooseNone;
        m_LeaveSceneCallBack = null;
    }

    internal static bool IsBattleing()
    {
        return m_bOnBattle && m_State != EBattleState.None && m_State != EBattleState.Loading;
    }

    private static void OnBattleInfo(GaldevioPacket p)
    {
        SC_BattleInfo info = new SC_BattleInfo(p);

        m_BattleType = (EBattleType)info.battletype;
        m_BattleID = info.battleid;
        m_bIsBoss = info.isboss;
        m_bQLEnable = info.qlenable;
        m_bAutoEnable = info.autoenable;
        m_bSkipEnable = info.skipenable;
        m_bForceUseSkill = info.forceuseskill;
        m_byteFirstAttacker = info.firstattacker;
        m_WinType = (EBattleWinType)info.wintype;
        m_uWinParmeter = info.winparam;
        m_uMaxRound = info.maxround;
        m_uEnemyZFID = info.enemyzfid;
        m_uEnemyZFLevel = info.enemyzflevel;

        m_ListTeamData.Clear();
        m_ListEnemyData.Clear();
        int nEnemyCount = 0;
        m_uEnemyTotalHpNum = 0;
        for (int i = 0; i < info.info.batchData.Count; i++)
        {
            StBatchData batch = info.info.batchData[i];
            if (batch.camp == 0)
            {
                m_ListTeamData.Add(batch);
                continue;
            }
            m_ListEnemyData.Add(batch);
            nEnemyCount += batch.fighterData.Count;
            for (int j = 0; j < batch.fighterData.Count; j++)
            {
                m_uEnemyTotalHpNum += batch.fighterData[j].maxhp;
            }
        }

        // The drops are spread over the enemies: each fall adds m_fPerEnemyDrop and a whole unit
        // drops one item; the last enemy drops what is left.
        m_uDropCount[(int)EBattleDropItemType.Box] = info.dropbox;
        m_uDropCount[(int)EBattleDropItemType.Common] = info.dropcommon;
        m_uDropCount[(int)EBattleDropItemType.Suipian] = info.dropsuipian;
        uint uDropAll = info.dropbox + info.dropcommon + info.dropsuipian;
        m_fPerEnemyDrop = nEnemyCount > 0 ? (float)uDropAll / nEnemyCount : 0.0f;
        m_fCurrentDrop = 0.0f;

        m_ListMessage.Clear();
        m_bWin = false;
        m_nBattleRound = 1;
        m_fBattleTime = 0.0f;
        m_LoseChooseType = EBattleLoseChoose.LoseChooseNone;
        AIReplayManager.Clear();
        AIReplayManager.AddReplay(info.replay);
        AIResult.ClearTotalHurt();

        BattleConfig.LoadConfig(info.config, !ConfigManager.m_UserData.m_bEnableSkipCG || m_BattleType == EBattleType.GuideFight);
        if (BattleConfig.m_strCGBegin != null && BattleConfig.m_strCGBegin.Length > 0)
        {
            CGManager.CacheCG(BattleConfig.m_strCGBegin);
        }
        else
        {
            CGManager.Clear();
        }
        CGManager.CacheFighter(info.info);

        m_bOnBattle = true;
        m_State = EBattleState.Loading;
        uint uMapID = BattleConfig.m_uMapID != 0 ? BattleConfig.m_uMapID : info.mapid;
        if (SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID == uMapID)
        {
            // The same battle map is still loaded: no scene change will come.
            OnEnterScene();
        }
        else
        {
            SceneManager.LoadMap(uMapID);
        }
    }

    /// <summary>
    /// The battle map is ready: the fighters of the first waves take their places and the fight
    /// (after the begin CG, if any) starts.
    /// </summary>
    internal static void OnEnterScene()
    {
        if (m_State != EBattleState.Loading)
        {
            return;
        }
        AIManager.Reset();
        BattleAction.SetSpeed(float.MaxValue, float.MaxValue);

        // Round 1 is set before the fighters enter, so that they act in it.
        AIManager.SetRound(1);
        CreateWave(m_ListTeamData, 0);
        CreateWave(m_ListEnemyData, AIManager.SIDE_COUNT);
        AIManager.UpdateRoundAddQLSP();
        if (!AIReplayManager.m_bReplaying)
        {
            AIManager.ApplyPropertySkill();
        }

        m_State = EBattleState.Fighting;
        SceneManager.ResetMusic();
        GameUIManager.ShowMainUI();
        if (IGameUI<BattleTop>.Instance(false) != null)
        {
            IGameUI<BattleTop>.Instance(false).UpdateBoShu();
        }
        BattleConfig.ShowNextTalk();

        if (BattleConfig.m_strCGBegin != null && BattleConfig.m_strCGBegin.Length > 0)
        {
            CGManager.Init(BattleConfig.m_strCGBegin, m_BattleType != EBattleType.GuideFight);
        }
    }

    /// <summary>
    /// Puts the first wave of a side into its six slots (offset 0 for the team, 6 for the enemy)
    /// and its spirits into that side's three spirit slots; the wave leaves the list.
    /// </summary>
    private static void CreateWave(List<StBatchData> listData, int nOffset)
    {
        if (listData.Count == 0)
        {
            return;
        }
        StBatchData batch = listData[0];
        listData.RemoveAt(0);
        for (int i = 0; i < batch.fighterData.Count; i++)
        {
            StOneFighterData data = batch.fighterData[i];
            int nSlot = data.pos - 1 + nOffset;
            if (nSlot < nOffset || nSlot >= nOffset + AIManager.SIDE_COUNT)
            {
                continue;
            }
            AIFightObject obj = AIManager.m_FightObject[nSlot];
            obj.SetData(data);
            obj.PrepairSkills();
            obj.InitPosition(false);
        }
        int nQLOffset = nOffset == 0 ? 0 : AIManager.QL_SIDECOUNT;
        for (int i = 0; i < batch.qlData.qldata.Count && i < AIManager.QL_SIDECOUNT; i++)
        {
            AIFightObject ql = AIManager.m_QLObject[nQLOffset + i];
            ql.SetQL(batch.qlData.qldata[i]);
            ql.PrepairSkills();
            // A spirit shows only while it acts.
            ql.SetVisible(false);
        }
        // As CGManager's createfighter does, every slot starts the wave unattacked and facing its
        // new target.
        for (int i = 0; i < AIManager.m_FightObject.Length; i++)
        {
            AIManager.m_FightObject[i].m_nAttackRound = 0;
            AIManager.m_FightObject[i].AdjustRotate(0.0f);
        }
    }

    /// <summary>
    /// True when the player's side has no fighter left standing.
    /// </summary>
    internal static bool Losed()
    {
        for (int i = 0; i < AIManager.SIDE_COUNT; i++)
        {
            AIFightObject obj = AIManager.m_FightObject[i];
            if (obj != null && obj.m_Guid != null && obj.m_nHP > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Called when a wave is decided. If enemies have a further wave and the player still
    /// stands, that wave enters and false is returned; otherwise the battle ends (true).
    /// </summary>
    internal static bool Complete()
    {
        if (m_State != EBattleState.Fighting)
        {
            return m_State != EBattleState.None && m_State != EBattleState.Loading;
        }

        // A skipped replay has already applied the whole record, so no further wave enters.
        if (!Losed() && m_ListEnemyData.Count > 0 && !(AIManager.m_bSkipScript && AIReplayManager.m_bReplaying))
        {
            m_nBattleRound++;
            AIManager.SetRound(1);
            CreateWave(m_ListEnemyData, AIManager.SIDE_COUNT);
            if (IGameUI<BattleTop>.Instance(false) != null)
            {
                IGameUI<BattleTop>.Instance(false).UpdateBoShu();
            }
            BattleConfig.ShowNextTalk();
            return false;
        }

        if (!AIReplayManager.m_bReplaying)
        {
            // A replay's outcome came with its result packet; a computed one is ours to report.
            m_bWin = !Losed();
            CS_EndBattle end = new CS_EndBattle();
            end.battleid = m_BattleID;
            end.win = m_bWin;
            end.battleround = m_nBattleRound;
            end.round = AIManager.m_nRound;
            for (int i = 0; i < AIReplayManager.m_ListVerifyReplay.Count; i++)
            {
                AIReplayManager.VerifyReplay v = AIReplayManager.m_ListVerifyReplay[i];
                CS_EndBattle.VerifyOne one = new CS_EndBattle.VerifyOne();
                one.battleround = v.m_nBattleRound;
                one.round = v.m_nRound;
                one.pos = v.m_nPos;
                one.skillid = v.m_uSkillID;
                end.verifylist.Add(one);
            }
            Network.Send(end);
        }

        if (m_bWin && BattleConfig.m_strCGEnd != null && BattleConfig.m_strCGEnd.Length > 0)
        {
            m_State = EBattleState.WaitingEndCG;
            CGManager.Init(BattleConfig.m_strCGEnd, m_BattleType != EBattleType.GuideFight);
        }
        else
        {
            m_State = EBattleState.WaitingEnd;
        }
        return true;
    }

    private static void OnUpdate()
    {
        if (!m_bOnBattle)
        {
            return;
        }
        m_fBattleTime += GameRoot.m_fTimeSinceLastFrame * BattleAction.m_fSpeed;

        switch (m_State)
        {
            case EBattleState.Fighting:
                if (!CGManager.m_bPlaying)
                {
                    AIManager.OnUpdate();
                }
                break;
            case EBattleState.WaitingEndCG:
                if (!CGManager.m_bPlaying)
                {
                    m_State = EBattleState.WaitingEnd;
                }
                break;
            case EBattleState.WaitingEnd:
                if (AIReplayManager.m_bReplaying)
                {
                    // The replay is over: the result packets held back meanwhile go to their
                    // handlers now, which open the result screens.
                    AIReplayManager.m_bReplaying = false;
                    List<GaldevioPacket> listMessage = new List<GaldevioPacket>(m_ListMessage);
                    m_ListMessage.Clear();
                    m_State = EBattleState.WaitingEndCamera;
                    for (int i = 0; i < listMessage.Count; i++)
                    {
                        Network.NetworkMessageCallBack callback = (Network.NetworkMessageCallBack)Network.m_MessageCallback[(int)listMessage[i].m_nType];
                        if (callback != null)
                        {
                            callback(listMessage[i]);
                        }
                    }
                    // A demo fight has no result: once played, it goes back to the city, which
                    // reopens the screen that asked for it.
                    if (m_BattleType == EBattleType.GongLueShow)
                    {
                        Stop();
                    }
                }
                else
                {
                    m_State = EBattleState.WaitingEndCamera;
                }
                break;
            default:
                break;
        }

        DamageNumber.Update();
    }

    /// <summary>
    /// Leaves the battle for the main city, then goes where the player asked: the leave-scene
    /// callback, a lose-screen choice, or back to the campaign screen after a campaign fight.
    /// </summary>
    internal static void Stop()
    {
        if (!m_bOnBattle)
        {
            return;
        }
        EBattleType battleType = m_BattleType;
        Time.timeScale = 1.0f;
        AudioManager.StopAllAudio();
        CGManager.Clear();
        AIManager.Clear();
        BattleAction.SetSpeed(1.0f, float.MaxValue);

        m_bOnBattle = false;
        m_State = EBattleState.None;
        m_ListTeamData.Clear();
        m_ListEnemyData.Clear();
        m_ListMessage.Clear();
        AIReplayManager.m_bReplaying = false;

        SceneManager.LoadMap(SceneManager.MAPID_MAIN);

        UIManager.UICallBackDelegate callback = m_LeaveSceneCallBack;
        EBattleLoseChoose choose = m_LoseChooseType;
        m_LeaveSceneCallBack = null;
        m_LoseChooseType = EBattleLoseChoose.LoseChooseNone;
        if (callback != null)
        {
            callback();
            return;
        }
        switch (choose)
        {
            case EBattleLoseChoose.PartnerZhanmu:
                IGameUI<UIShopPartner>.Instance().ShowPartnerShop();
                break;
            case EBattleLoseChoose.PartnerYangcheng:
                IGameUI<UIPartnerMain>.Instance();
                break;
            case EBattleLoseChoose.EquipYangcheng:
                IGameUI<UIPlayerEquip>.Instance();
                break;
            case EBattleLoseChoose.ZhenRongTuiJian:
                IGameUI<UITuiJian>.Instance();
                break;
            case EBattleLoseChoose.ArenaSkip:
                IGameUI<UIArena>.Instance();
                break;
            case EBattleLoseChoose.StarSkip:
                IGameUI<UIStarMenu>.Instance();
                break;
            case EBattleLoseChoose.AnimalsInComingSkip:
                IGameUI<UIAnimalsInComing>.Instance();
                break;
            default:
                if (battleType == EBattleType.DupNormal || battleType == EBattleType.DupElite || battleType == EBattleType.DupGeneral)
                {
                    IGameUI<FubenMain>.Instance().ShowAuto();
                }
                break;
        }
    }
}
