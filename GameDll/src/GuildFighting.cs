/*
 * Runs the guild match screen, which has a waiting phase and a fight phase. In the waiting phase
 * it shows a countdown, both sign-up lists and a join button; in the fight phase two 3D fighters
 * act out each server duel result. ShowUI stores the server's SC_FB_GetFightInfo message and
 * rebuilds every view from it, while OnJoinBack, OnBattleBack and AddAllFightInfo apply later
 * messages to that stored copy in place. Each nested Fighter runs its own state machine off the
 * Update event and drives the other through the static m_ourFighter and m_enemyFighter. Static
 * fields carry the duel result, the floating damage tween and the flags a Fighter leaves for the
 * panel's OnUpdate to act on one frame later. OnCreate must run before ShowUI, and ShowFightUI
 * must create both fighters before RefreshFihgtUI reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// The panel is a singleton reached through IGameUI&lt;GuildFighting&gt;.Instance(). The nested
/// Fighter class uses that route to call ShowFinalUI, and it reaches the rest of the panel's state
/// through the static fields below.
/// </summary>
class GuildFighting : IGameUI<GuildFighting>
{
    #region UI
    /// <summary>
    /// The first duel result after opening only refreshes the data. Drop-in animations start from
    /// the second result on.
    /// </summary>
    private bool m_isFirstBattleSeverBack = true;

    /// <summary>
    /// Set true right after GuildFightManager.OpenFightUI is called, either by a winning Fighter or
    /// by the TimeEnd branch of OnUpdate. ShowUI clears it, so one request can go out per shown
    /// message.
    /// </summary>
    private static bool m_isSendFightMsg = false;
    /// <summary>
    /// Copied from msg.lastBattle in OnBattleBack and cleared in OnCreate. When a fighter enters
    /// Win while this is set, the final screen for that side is shown.
    /// </summary>
    private static bool m_IsLastBattle = false;
    /// <summary>
    /// The latest duel result from our side's view. It is None until a result arrives, Win when the
    /// server reports leftwin and Lose otherwise. It decides which fighter strikes first and which
    /// damage formula each side uses.
    /// </summary>
    internal enum WinState
    {
        None,
        Win,
        Lose,
    }
    /// <summary>
    /// Each value is entered through Fighter.SetState, which plays a clip and sets a timer.
    /// Fighter.OnUpdate picks the next state when that timer runs out. LuoDi lasts a fixed 1 s and
    /// shows the side's landing effect.
    /// </summary>
    private enum BattleState
    {
        None,
        LuoDi,
        BattleIdle,
        Idle,
        IdleSpecial,
        Attack,
        BeBeat,
        Dead,
        Win,
    }
    /// <summary>
    /// Static, so both fighters and the panel read the same result. ShowUI resets it to None and
    /// OnBattleBack sets it.
    /// </summary>
    private static WinState m_WinState = WinState.None;
    /// <summary>
    /// Hits per duel. It must be at least 2, because the damage split divides by (hits - 1).
    /// </summary>
    private static uint m_TotalHitNum = 2;
    /// <summary>
    /// Length of the floating damage number animation, in seconds.
    /// </summary>
    private static float m_d = 0.5f;
    /// <summary>
    /// Seconds elapsed in the current damage-number tween. InitTrueMarkImgData resets it to 0 and
    /// the panel's OnUpdate advances it by the frame time.
    /// </summary>
    private static float m_t = 0;
    /// <summary>
    /// True while a damage number is animating. OnUpdate hides the text and clears this once m_t
    /// reaches m_d.
    /// </summary>
    private static bool m_moveMark = false;
    /// <summary>
    /// Set by a Fighter entering Win. On the next frame the panel's OnUpdate calls UpdateRankUI and
    /// then clears it, so each win counts once.
    /// </summary>
    private static bool m_isAddBattleInfo = false;
    /// <summary>
    /// Tells UpdateRankUI which side's current fighter gets the extra win. It is true when our
    /// fighter was the winner.
    /// </summary>
    private static bool m_isAddOurInfo = false;
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Used in three places: as the models' animation speed, as the divider that turns clip lengths
    /// into wall-clock timers, and as the divider for the pop-in time of the damage number.
    /// </summary>
    private const float m_fAnimSpeed = 1.5f;
    /// <summary>
    /// Row height in list units. UpdatePeopleUIList multiplies it by (pos - 2) to get a scroll
    /// offset.
    /// </summary>
    private const float m_fElementSize = 135f;
    /// <summary>
    /// The whole match state. OnJoinBack, OnBattleBack and UpdateRankUI change its lists and fields
    /// in place, so ShowUI(null) redraws with those changes kept.
    /// </summary>
    private SC_FB_GetFightInfo m_FightInfoMsg = null;
    /// <summary>
    /// The list that ShowPeopleList fills with one PeopleKuang row per leftList entry.
    /// </summary>
    private UIList m_myList;
    /// <summary>
    /// The list that ShowPeopleList fills with one row per RightList entry.
    /// </summary>
    private UIList m_enemyList;
    /// <summary>
    /// Holds exactly one line at a time: layout 0 for the waiting view or layout 1 for the duel
    /// view.
    /// </summary>
    private UIList m_centerList;
    private UIText m_ourLess;
    private UIText m_enemyLess;
    /// <summary>
    /// Looked up in OnCreate. No other code in this class uses it.
    /// </summary>
    private UIObject3D m_beginEfc;

    /// <summary>
    /// Set once the countdown effect has loaded, so later frames inside the 4 to 5 second window do
    /// not load it again.
    /// </summary>
    private bool m_isLoadedEfc = false;

    /// <summary>
    /// The ranking list of win counts that ShowCurRankUI rebuilds.
    /// </summary>
    private UIList m_ourInfoList;
    private UIText m_noRankTip;
    /// <summary>
    /// Shows the current player's rank. ShowCurRankUI first writes "0" and overwrites it only when
    /// the player is found.
    /// </summary>
    private UIText m_myRankNum;

    private UIList m_allFightList;
    private UIText m_myFightRank;
    /// <summary>
    /// Shows the current player's 1-based sign-up order, or the GUILD_WU text when the player is
    /// not in leftList.
    /// </summary>
    private UIText m_myFightRankNum;

    private UIButton m_joinBtn;
    private UIText m_joinBtnTxt;

    private UIImage m_yujiImg;

    /// <summary>
    /// Both models are handed to the fighters in ShowFightUI. RefreshFihgtUI reloads them when the
    /// fighter at a position changes.
    /// </summary>
    private UIObject3D m_myModel;
    private UIObject3D m_enemyModel;
    /// <summary>
    /// Static so that Fighter.SetState can load the landing effect on the matching side.
    /// </summary>
    private static UIObject3D m_myModelLuoDiEfc;
    private static UIObject3D m_enemyModelLuoDiEfc;

    /// <summary>
    /// The countdown-end effect. It is loaded in the waiting phase and hidden again when the duel
    /// view is built.
    /// </summary>
    private UIObject3D m_timeEndEfc;
    private UIObject3D m_endEfc;

    /// <summary>
    /// The center line built last. ShowZbUI and ShowFightUI return early when it is null.
    /// </summary>
    private UIObjectCollection m_curCenterCollection = null;
    /// <summary>
    /// OnUpdate runs its duel-start checks only while this is set. ShowFightUI creates it.
    /// </summary>
    private CenterFightUI m_CenterFightUI = null;
    /// <summary>
    /// OnUpdate writes the countdown text, and the TimeEnd request code runs, only while this is
    /// set.
    /// </summary>
    private CenterZbUI m_CenterZbUI = null;
    /// <summary>
    /// Rows in the same order as leftList, so index i matches position i + 1. UpdateRankUI finds
    /// rows by m_peopleId instead.
    /// </summary>
    private List<PeopleKuang> m_myPeopleList = new List<PeopleKuang>();
    private List<PeopleKuang> m_enemyPeopleList = new List<PeopleKuang>();
    /// <summary>
    /// Keeps one entry per shown battle report, so AddAllFightInfo can update a report that is
    /// already listed.
    /// </summary>
    private List<AllFightUI> m_allFightUIList = new List<AllFightUI>();

    /// <summary>
    /// Created in ShowFightUI and destroyed and nulled in OnDestroy. Both fighters' OnUpdate
    /// handlers do nothing while either of them is null.
    /// </summary>
    private static Fighter m_ourFighter;
    private static Fighter m_enemyFighter;

    /// <summary>
    /// Font size of the damage text as laid out. The pop-in scale multiplies this value.
    /// </summary>
    private static uint m_damageFontInitSize = 0;
    /// <summary>
    /// A single text object shared by every hit, so a new hit restarts the tween on it.
    /// </summary>
    private static UIText m_damageTxt = null;
    /// <summary>
    /// Set when the opening attack of a duel is triggered. ShowUI and OnBattleBack clear it so the
    /// next duel can start.
    /// </summary>
    private bool m_isBegin = false;

    /// <summary>
    /// Start and end points of the running tween, copied from one of the two marker pairs.
    /// </summary>
    private static Vector2 m_orPos;
    private static Vector2 m_destPos;
    private static Vector2 m_orPosMark0;
    private static Vector2 m_destPosMark0;
    private static Vector2 m_orPosMark1;
    private static Vector2 m_destPosMark1;
    /// <summary>
    /// Tween inputs in begin/change form: m_pbx and m_pby are the start, m_pcx and m_pcy are the
    /// end minus the start. m_sb and m_sc are the font scale's start and change.
    /// </summary>
    private static float m_pbx;
    private static float m_pby;
    private static float m_pcx;
    private static float m_pcy;
    private static float m_sb;
    private static float m_sc;


    /// <summary>
    /// One side of the duel. It holds the model, the HP bar (0..1 fraction) and a small state
    /// machine driven by the Update event. Fighters reach each other through the static
    /// m_ourFighter and m_enemyFighter.
    /// </summary>
    private class Fighter
    {
        /// <summary>
        /// Set by ShowFightUI right after construction. SetState and PlayAnim use it, so no state
        /// can be set before it is assigned.
        /// </summary>
        internal UIObject3D m_model;
        /// <summary>
        /// HP bar of this side. Its value is a 0..1 fraction.
        /// </summary>
        internal UIProgress m_hpPro;
        /// <summary>
        /// Real maximum HP from the message. It is used only to turn 0..1 damage into displayed
        /// points.
        /// </summary>
        private float m_hpMax;
        private bool m_isOur;
        /// <summary>
        /// Seconds left before the current state ends. OnUpdate counts it down and picks the next
        /// state once it reaches 0 or below.
        /// </summary>
        private float m_fChangeAnimTime = 0;
        /// <summary>
        /// HP fraction at the start of the duel. The proportional damage formula measures from it.
        /// </summary>
        private float m_curHp = 0;
        /// <summary>
        /// Target HP fraction that the server reports for the end of the duel.
        /// </summary>
        private float m_FinalHp = 0;
        private BattleState m_State = BattleState.None;
        /// <summary>
        /// Hits taken in the current duel. InitData resets it.
        /// </summary>
        private uint m_curhitNum = 0;
        /// <summary>
        /// Copied from the static m_TotalHitNum at construction and in InitData, so a change to the
        /// static value takes effect from the next duel.
        /// </summary>
        private uint m_totalhitNum = m_TotalHitNum;
        /// <summary>
        /// Set on entering Win and cleared by BattleIdle and InitData. After a timeout it sends the
        /// fighter to standing Idle instead of BattleIdle.
        /// </summary>
        private bool m_isWin = false;
        /// <summary>
        /// Set when this fighter's attack has triggered the opponent's hit reaction. It is cleared
        /// whenever a timed state ends.
        /// </summary>
        private bool m_attackMark = false;
        private float m_firstDamage = -1.0f;
        /// <summary>
        /// HP fraction saved at the first hit of a losing duel. Both hits of that duel measure from
        /// it.
        /// </summary>
        private float m_fakeCurHp = 0;

        /// <summary>
        /// Builds a fighter with its HP bar only. The caller must assign m_model before any
        /// SetState call.
        /// </summary>
        public Fighter(bool isOur, UIProgress hpPro)
        {
            m_hpPro = hpPro;
            m_isOur = isOur;
            // The Update event is registered here and removed in OnDestory. Each Fighter must be
            // destroyed, or its handler stays registered.
            EventManager.RegisterEvent(EventManager.EventType.Update, new EventManager.EventCallBackDelegate(OnUpdate));
        }

        /// <summary>
        /// Sets the base HP fraction and moves the bar to it. RefreshFihgtUI calls this on the
        /// first pass so the bars start at the server's values.
        /// </summary>
        public void InitHpPro(float hpValue)
        {
            m_curHp = hpValue;
            m_hpPro.SetValue(hpValue);
        }

        /// <summary>
        /// Stores only the target. The bar moves to it later, one BeBeat hit at a time.
        /// </summary>
        public void SetFinalHp(float finalHp)
        {
            m_FinalHp = finalHp;
        }

        /// <summary>
        /// Same effect as InitHpPro. OnBattleBack calls it with 1 to refill the side that lands a
        /// new fighter.
        /// </summary>
        public void SetCurHp(float curHp)
        {
            m_curHp = curHp;
            m_hpPro.SetValue(curHp);
        }

        /// <summary>
        /// Called by RefreshFihgtUI with leftMAXHp or rightMAXHp.
        /// </summary>
        public void SetMaxHp(float maxHp)
        {
            m_hpMax = maxHp;
        }

        /// <summary>
        /// Resets the per-duel counters and the first-hit sentinel. It keeps m_curHp and m_FinalHp,
        /// so HP carries over into the next duel.
        /// </summary>
        private void InitData()
        {
            m_curhitNum = 0;
            m_totalhitNum = m_TotalHitNum;
            m_isWin = false;
            m_attackMark = false;
            m_firstDamage = -1.0f;
        }

        /// <summary>
        /// Called by the panel's OnDestroy for each fighter. It removes the Update handler and
        /// destroys the model this fighter was given.
        /// </summary>
        public void OnDestory()
        {
            EventManager.UnregisterEvent(EventManager.EventType.Update, new EventManager.EventCallBackDelegate(OnUpdate));
            m_model.Destroy();
        }

        /// <summary>
        /// Called every frame. While a timer is running it only watches for the hit moment of an
        /// attack; once the timer has run out it moves to the next state for the one that finished.
        /// </summary>
        private void OnUpdate()
        {
            // Both fighters are static and each one drives the other, so nothing is updated until
            // both exist.
            if (m_enemyFighter == null || m_ourFighter == null)
                return;
            // The counter may end below zero, because the else branch checks only for "not above
            // zero".
            if (m_fChangeAnimTime > 0)
            {
                m_fChangeAnimTime -= Time.deltaTime;
                // The opponent starts its hit reaction once two thirds of the attack clip has
                // played. The remaining time is compared with a third of the raw clip length.
                // m_attackMark makes sure this fires only once per attack.
                if (m_State == BattleState.Attack && m_fChangeAnimTime < (m_model.m_RenderInstance.GetAnimLength("gongji") / 3) && !m_attackMark)
                {
                    m_attackMark = true;
                    // The attacker puts the other side into BeBeat. That call counts the hit and
                    // shows the damage number.
                    if (m_isOur)
                    {
                        m_enemyFighter.SetState(BattleState.BeBeat);
                    }
                    else
                    {
                        m_ourFighter.SetState(BattleState.BeBeat);
                    }                   
                }
            }
            else
            {
                // This is the end of a timed animation, so it is time for the next state. The
                // attack mark is cleared so the next attack can trigger a hit again.
                this.m_attackMark = false;
                if (this.m_State == BattleState.BeBeat)
                {
                    // A hit fighter strikes back when its reaction ends. Attack and BeBeat keep
                    // alternating between the two fighters until one reaches the hit count.
                    this.SetState(BattleState.Attack);
                }
                else if (this.m_State == BattleState.Dead)
                {
                    // The dead fighter is hidden and its counters are reset. OnBattleBack checks
                    // this hidden flag to decide which side must drop in next.
                    InitData();
                    this.m_model.SetVisible(false);
                    return;
                }
                else if (this.m_State == BattleState.Idle)
                {
                    // Standing idle alternates between the plain clip and the special clip each
                    // time one of them ends.
                    this.SetState(BattleState.IdleSpecial);
                }
                else if (this.m_State == BattleState.IdleSpecial)
                {
                    this.SetState(BattleState.Idle);
                }
                else
                {
                    // When Win, LuoDi or BattleIdle finishes, it ends here. A winner goes back to
                    // standing idle, asks for the next fight once, and clears m_IsCanRequest so
                    // the request is not sent again.
                    if (m_isWin)
                    {
                        this.SetState(BattleState.Idle);
                        if (!GuildFighting.m_isSendFightMsg && GuildFightManager.m_IsCanRequest)
                        {
                            GuildFightManager.OpenFightUI();
                            GuildFighting.m_isSendFightMsg = true;
                            GuildFightManager.m_IsCanRequest = false;
                        }
                    }
                    else
                    {
                        // A non-winner coming out of LuoDi goes into BattleIdle. When BattleIdle
                        // itself ends, SetState(BattleIdle) returns at once, so the fighter holds
                        // that state until the panel or OnBattleBack sets another one.
                        this.SetState(BattleState.BattleIdle);
                    }
                }
            }
        }

        /// <summary>
        /// Switches to a new state, shows the model and starts the state's clip and timer. BeBeat
        /// also applies damage, and Win records the result for the panel.
        /// </summary>
        public void SetState(BattleState state)
        {
            // Setting the same state again does nothing. Callers can repeat a state without
            // restarting its animation or counting a hit twice.
            if (this.m_State == state)
                return;
            // Any new state shows the model, so a fighter hidden after death appears again when
            // its next state is set, for example LuoDi.
            this.m_model.SetVisible(true);
            this.m_State = state;
            switch (this.m_State)
            {
                case BattleState.LuoDi:
                    if (m_isOur)
                    {
                        m_myModelLuoDiEfc.LoadUIEffect(264, 0);
                    }
                    else
                    {
                        m_enemyModelLuoDiEfc.LoadUIEffect(265, 0);
                    }
                    PlayAnim("luodi");
                    break;

                case BattleState.Idle:
                    this.PlayAnim("daiji_zhanli");
                    break;

                // Clearing m_isWin here makes the timeout after BattleIdle land back in BattleIdle
                // rather than Idle.
                case BattleState.BattleIdle:
                    this.m_isWin = false;
                    this.PlayAnim("daiji_zhandou");
                    break;

                case BattleState.IdleSpecial:
                    this.PlayAnim("daiji_zhanli_teshu");
                    break;

                // Only the clip starts here. OnUpdate puts the other fighter into BeBeat once the
                // remaining time drops below a third of the clip length.
                case BattleState.Attack:
                    this.PlayAnim("gongji");
                    break;

                case BattleState.BeBeat:
                    // With the default of 2 hits, the first attacker wins. Trace: the enemy is hit
                    // (1) and strikes back, we are hit (1) and strike back, the enemy is hit (2)
                    // and dies. The winner takes one hit and the loser takes two.
                    this.m_curhitNum++;
                    // Hits are counted per duel. Once the count reaches m_totalhitNum, this
                    // fighter dies and the other one is switched to Win in the same call. The HP
                    // and damage code below still runs for this last hit.
                    if (this.m_curhitNum >= m_totalhitNum)
                    {
                        this.SetState(BattleState.Dead);
                        if (m_isOur)
                        {
                            m_enemyFighter.SetState(BattleState.Win);
                        }
                        else
                        {
                            m_ourFighter.SetState(BattleState.Win);
                        }
                    }
                    else
                    {
                        this.PlayAnim("beigongji");
                    }

                    // The side that won uses the proportional formula and the side that lost uses
                    // the random-first formula. Which one applies depends on m_WinState and on
                    // whose bar this is.
                    float damageRealValue = 0;
                    float hpValue = 0;
                    // Win means our side won, so our bar takes proportional damage and the enemy
                    // bar takes the two-step fake damage.
                    if (m_WinState == WinState.Win)
                    {
                        if (m_isOur)
                        {
                            // Winner-side damage is spread over the hits: hit k of N takes k/(N-1)
                            // of the gap between current and final HP. With N=2, curHp 0.8 and
                            // finalHp 0.5, hit 1 shows 0.8-0.3=0.5, already the final value. N=1
                            // would divide by zero, so m_TotalHitNum must stay at 2 or more.
                            hpValue = this.m_curHp - ((this.m_curHp - this.m_FinalHp) * ((float)this.m_curhitNum / (m_totalhitNum - 1)));
                            // HP here is a 0..1 fraction, so the floating number is scaled back to
                            // real points with m_hpMax. Example: a gap of 0.3 with m_hpMax 20000
                            // shows 6000.
                            damageRealValue = ((this.m_curHp - this.m_FinalHp) * ((float)this.m_curhitNum / (m_totalhitNum - 1))) * m_hpMax;
                        }
                        else
                        {
                            //^-^内容：第一次打击模拟一个伤害输出第二次直接信服务器
                            //^-^原因：为了不让最初的伤害飘字和结算伤害一至
                            float damage = 0;
                            // m_firstDamage of -1 marks "no hit yet this duel". InitData puts it
                            // back to -1, so every new duel rolls a fresh first hit.
                            if (m_firstDamage == -1)
                            {
                                m_fakeCurHp = m_curHp;
                                // A new Random object is made for each first hit, and each roll
                                // draws from it.
                                System.Random rand = new System.Random();
                                // Next(30, 70) excludes 70, so the first hit takes 30% to 69% of
                                // the gap. Example: fake HP 1.0, final 0 and num 45 give a first
                                // hit of 0.45.
                                int num = rand.Next(30, 70);
                                m_firstDamage = (m_fakeCurHp - m_FinalHp) * ((float)num / 100);
                                damage = m_firstDamage;
                                damageRealValue = m_firstDamage * m_hpMax;
                            }
                            else
                            {
                                // On the second hit the whole fake HP is taken as damage, so the
                                // bar lands on 0. The floating number shows the rest of the HP
                                // after the random first hit, so the two numbers add up to the
                                // starting HP.
                                damage = m_fakeCurHp;
                                damageRealValue = (m_fakeCurHp - m_firstDamage) * m_hpMax;
                            }
                            // After the first hit the bar shows fake minus the random share. After
                            // the second hit it shows fake minus fake, which is 0. Example: fake
                            // 1.0 with a first hit of 0.45 shows 0.55 and then 0.
                            hpValue = m_fakeCurHp - damage;
                            
                        }
                    }
                    else
                    {
                        // This else branch covers Lose, and also None, which has no duel running.
                        if (m_isOur)
                        {
                            //^-^内容：第一次打击模拟一个伤害输出第二次直接信服务器
                            //^-^原因：为了不让最初的伤害飘字和结算伤害一至
                            float damage = 0;
                            // This mirrors the loser branch above with the sides swapped. When our
                            // side loses, our bar takes the random first hit and the enemy takes
                            // the proportional damage.
                            if (m_firstDamage == -1)
                            {
                                m_fakeCurHp = m_curHp;
                                System.Random rand = new System.Random();
                                int num = rand.Next(30, 70);
                                m_firstDamage = (m_fakeCurHp - m_FinalHp) * ((float)num / 100);
                                damage = m_firstDamage;
                                damageRealValue = m_firstDamage * m_hpMax;
                            }
                            else
                            {
                                damage = m_fakeCurHp;
                                damageRealValue = (m_fakeCurHp - m_firstDamage) * m_hpMax;
                            }
                            hpValue = m_fakeCurHp - damage;
                        }
                        else
                        {
                            // The enemy won this duel, so its bar uses the same proportional split
                            // as our winning bar above.
                            hpValue = this.m_curHp - ((this.m_curHp - this.m_FinalHp) * ((float)this.m_curhitNum / (m_totalhitNum - 1)));
                            damageRealValue = ((this.m_curHp - this.m_FinalHp) * ((float)this.m_curhitNum / (m_totalhitNum - 1))) * m_hpMax;
                        }
                    }
                    // A zero or negative result still shows a 1, so a hit never floats "-0". This
                    // also keeps the later cast to uint from going negative.
                    if (damageRealValue <= 0)
                    {
                        damageRealValue = 1;
                    }
                    // A hit on our side starts the number at our marker pair. A hit on the enemy
                    // starts it at the enemy pair.
                    if (m_isOur)
                    {
                        GuildFighting.InitTrueMarkImgData(true, (uint)damageRealValue);
                    }
                    else
                    {
                        GuildFighting.InitTrueMarkImgData(false, (uint)damageRealValue);
                    }
                    m_hpPro.SetValue(hpValue);
                    break;

                // Death uses a fixed 1.6666666 s timer. OnUpdate then hides the model and resets
                // its counters.
                case BattleState.Dead:
                    m_hpPro.SetValue(0);
                    this.PlayAnim("siwang");
                    break;

                // Ends the duel for the winner: fixes its HP at the final value, clears per-duel
                // counters and plays the 2-second win clip.
                case BattleState.Win:
                    // The winner's current HP takes the server's final value, so the next duel's
                    // damage is measured from where this duel ended.
                    m_curHp = m_FinalHp;
                    this.InitData();
                    this.PlayAnim("win");
                    this.m_isWin = true;

                    // The final screen gets true when our fighter is the last winner and false
                    // when the enemy is.
                    if (GuildFighting.m_IsLastBattle)
                    {
                        if (m_isOur)
                        {
                            IGameUI<GuildFighting>.Instance().ShowFinalUI(true);
                        }
                        else
                        {
                            IGameUI<GuildFighting>.Instance().ShowFinalUI(false);
                        }
                    }
                    // These flags hand over to the panel's OnUpdate, which raises the winner's
                    // streak once on the next frame.
                    GuildFighting.m_isAddOurInfo = m_isOur;
                    GuildFighting.m_isAddBattleInfo = true;
                    break;

                default:
                    this.PlayAnim("daiji_zhanli");
                    break;
            }
        }

        /// <summary>
        /// The panel reads this to wait until neither side is in LuoDi and the attacker has reached
        /// BattleIdle.
        /// </summary>
        public BattleState GetState()
        {
            return this.m_State;
        }

        /// <summary>
        /// Sets the timer that ends the current state and starts the clip. Timer lengths: LuoDi 1
        /// s, siwang 1.6666666 s, win 2 s, and any other clip its length divided by m_fAnimSpeed.
        /// </summary>
        private void PlayAnim(string animStr)
        {
            if (animStr != "luodi")
            {
                m_model.m_bChangeAnim = false;
                if (animStr == "siwang")
                {
                    // Death and win use fixed times instead of clip lengths. The fighter's
                    // OnUpdate waits this long before moving to its next state.
                    this.m_fChangeAnimTime = 1.6666666f;
                }
                else if (animStr == "win")
                {
                    this.m_fChangeAnimTime = 2.0f;
                }
                else
                {
                    // Clips play at m_fAnimSpeed, so the wall-clock time is the clip length
                    // divided by 1.5.
                    this.m_fChangeAnimTime = m_model.m_RenderInstance.GetAnimLength(animStr) / m_fAnimSpeed;
                }
            }
            else
            {
                m_model.m_bChangeAnim = false;
                this.m_fChangeAnimTime = 1.0f;
            }
            this.m_model.m_RenderInstance.PlayAnim(animStr, 0.3f, 0, false);
        }
    }

    /// <summary>
    /// Handles in the duel layout (layout 1) of the center list, filled by ShowFightUI.
    /// </summary>
    private class CenterFightUI
    {
        public UIProgress m_myhpPro;
        public UIProgress m_enemyhpPro;
        public UIText m_myvipNum;
        public UIText m_enemyvipNum;
        public UIText m_myName;
        public UIText m_enemyName;
        public UIText m_myPower;
        public UIText m_enemyPower;
    }
     
    /// <summary>
    /// Handles in the waiting layout (layout 0) of the center list, filled by ShowZbUI.
    /// </summary>
    private class CenterZbUI
    {
        public UIText m_timeCountTxt;
        public UIText m_enemyGuildNum;
        public UIText m_myGuildNum;
        public UIIcon m_enemyIcon;
        public UIIcon m_myIcon;
        public UIText m_enemyGuildName;
        public UIText m_myGuildName;
    }

    /// <summary>
    /// One row in a side list. m_peopleId links the row to its player so UpdateRankUI can find it.
    /// </summary>
    private class PeopleKuang
    {
        public UIImage m_bgImg;
        public UIIcon m_headIcon;
        public UIText m_rankNum;
        public UIText m_stateTxt;
        public UIText m_killNum;
        public UIText m_name;
        public UIImage m_failImg;
        public string m_peopleId;
    }

    /// <summary>
    /// One row in the battle-report list. m_data keeps the last report so a repeat can be matched
    /// by guild names and gsid.
    /// </summary>
    private class AllFightUI
    {
        public UIText m_leftJtName;
        public UIImage m_leftWinImg;
        public UIText m_RightJtName;
        public UIImage m_RightWinImg;
        public ZhanBaoInfo m_data;
    }

    /// <summary>
    /// Builds the panel from its layout, caches handles, saves the marker and digit-row start
    /// points and resets the static match state. It must run before ShowUI.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui_jtfightmain.xml");
        // OnUpdate and Fighter request the fight screen only while this is true. It starts false
        // on create.
        GuildFightManager.m_IsCanRequest = false;
        UIText damageUI0 = (UIText)m_uiPanel.GetObject("damage0", UIObject.UIObjectType.Text);
        UIText damageUI1 = (UIText)m_uiPanel.GetObject("damage00", UIObject.UIObjectType.Text);
        // Each pair of hidden text markers sets the start and end points of the floating damage
        // number: 0 for our side, 1 for the enemy side.
        m_orPosMark0 = damageUI0.GetWorldPosition();
        m_destPosMark0 = damageUI1.GetWorldPosition();
        damageUI0.SetVisible(false);
        damageUI1.SetVisible(false);

        UIText damageUI2 = (UIText)m_uiPanel.GetObject("damage1", UIObject.UIObjectType.Text);
        UIText damageUI3 = (UIText)m_uiPanel.GetObject("damage11", UIObject.UIObjectType.Text);
        m_orPosMark1 = damageUI2.GetWorldPosition();
        // World positions are saved once here, and InitTrueMarkImgData reads them on every hit.
        m_destPosMark1 = damageUI3.GetWorldPosition();
        damageUI2.SetVisible(false);
        damageUI3.SetVisible(false);

        m_damageTxt = (UIText)m_uiPanel.GetObject("damage", UIObject.UIObjectType.Text);
        // The font size from the layout is kept as the base for the pop-in scale of the damage
        // number.
        m_damageFontInitSize = m_damageTxt.m_uFontSize;
        m_damageTxt.SetVisible(false);
       
        m_myList = (UIList)m_uiPanel.GetObject("my_list", UIObject.UIObjectType.List);
        m_enemyList = (UIList)m_uiPanel.GetObject("enemy_list", UIObject.UIObjectType.List);
        m_centerList = (UIList)m_uiPanel.GetObject("center_list", UIObject.UIObjectType.List);
        m_ourLess = (UIText)m_uiPanel.GetObject("ourless_num", UIObject.UIObjectType.Text);
        m_enemyLess = (UIText)m_uiPanel.GetObject("enemy_lessnum", UIObject.UIObjectType.Text);
        m_beginEfc = (UIObject3D)m_uiPanel.GetObject("begin_efc", UIObject.UIObjectType.Object3D);

        m_ourInfoList = (UIList)m_uiPanel.GetObject("ourinfo_list", UIObject.UIObjectType.List);
        m_noRankTip = (UIText)m_uiPanel.GetObject("no_ranktip", UIObject.UIObjectType.Text);
        m_myRankNum = (UIText)m_uiPanel.GetObject("my_ranknum", UIObject.UIObjectType.Text);

        m_allFightList = (UIList)m_uiPanel.GetObject("allfight_list", UIObject.UIObjectType.List);
        m_myFightRank = (UIText)m_uiPanel.GetObject("my_fightrank", UIObject.UIObjectType.Text);
        m_myFightRankNum = (UIText)m_uiPanel.GetObject("my_fightranknum", UIObject.UIObjectType.Text);

        m_joinBtn = (UIButton)m_uiPanel.GetObject("join_btn", UIObject.UIObjectType.Button);
        m_joinBtnTxt = (UIText)m_uiPanel.GetObject("join_txt", UIObject.UIObjectType.Text);

        m_yujiImg = (UIImage)m_uiPanel.GetObject("yuji_timeimg", UIObject.UIObjectType.Image);

        m_myModel = (UIObject3D)m_uiPanel.GetObject("my_model", UIObject.UIObjectType.Object3D);
        m_enemyModel = (UIObject3D)m_uiPanel.GetObject("enemy_model", UIObject.UIObjectType.Object3D);
        m_myModelLuoDiEfc = (UIObject3D)m_uiPanel.GetObject("leftluodiefc", UIObject.UIObjectType.Object3D);
        m_enemyModelLuoDiEfc = (UIObject3D)m_uiPanel.GetObject("rightluodiefc", UIObject.UIObjectType.Object3D);
        m_timeEndEfc = (UIObject3D)m_uiPanel.GetObject("timeendefc", UIObject.UIObjectType.Object3D);
        m_endEfc = (UIObject3D)m_uiPanel.GetObject("end_efc", UIObject.UIObjectType.Object3D);
        // Scrolling is turned off, so the single center line stays in place.
        m_centerList.m_bRollEnable = false;

        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);

        // These statics outlive any one panel, so they are reset each time the panel is created.
        m_IsLastBattle = false;
        m_WinState = WinState.None;

        // The first layout image is the template for the power digits. Its position sets where the
        // number row starts.
        m_listImageNum.Add((UIImage)m_uiPanel.GetObject("zhanli_num0", UIObject.UIObjectType.Image));
        // If the template is missing, the start fields keep float.MinValue.
        if (m_listImageNum.Count > 0 && m_listImageNum[0] != null)
        {
            m_fZDLInitPosX = m_listImageNum[0].m_fInitX;
            // The Y start is the template's top plus its height, which is its bottom edge. AddNum
            // takes this as m_fBottom and puts each glyph's top a height above it.
            m_fZDLInitPosY = m_listImageNum[0].m_fInitY + m_listImageNum[0].m_fHeight;
        }

        // The same setup for the enemy's digit row, with its own template and start point.
        m_listImageNum1.Add((UIImage)m_uiPanel.GetObject("zhanli_num1", UIObject.UIObjectType.Image));
        if (m_listImageNum1.Count > 0 && m_listImageNum1[0] != null)
        {
            m_fZDLInitPosX1 = m_listImageNum1[0].m_fInitX;
            m_fZDLInitPosY1 = m_listImageNum1[0].m_fInitY + m_listImageNum1[0].m_fHeight;
        }
    }

    /// <summary>
    /// Starts a floating damage number. isLeft picks our markers, otherwise the enemy ones. The
    /// tween starts at the origin with scale factor m_sb = 2.2 and change m_sc = -1.2.
    /// </summary>
    private static void InitTrueMarkImgData(bool isLeft, uint damage)
    {       
        m_damageTxt.SetVisible(true);
        // The amount follows a minus sign after the same #c markup that this file uses for colored
        // text, and is formatted by GameCommon.changeWan.
        m_damageTxt.SetText("#cff0000-" + (GameCommon.changeWan(damage)));
        if (isLeft)
        {
            m_orPos = m_orPosMark0;
            m_destPos = m_destPosMark0;
        }
        else
        {
            m_orPos = m_orPosMark1;
            m_destPos = m_destPosMark1;
        }      
        m_damageTxt.SetWorldPosition(m_orPos.x, m_orPos.y);
        m_pbx = m_orPos.x;
        m_pby = m_orPos.y;
        m_pcx = m_destPos.x - m_pbx;
        m_pcy = m_destPos.y - m_pby;
        m_sb = 2.2f;
        // m_sc = 1 - 2.2 = -1.2, so the font scale eases from 2.2 down to 1.0 of the base size.
        m_sc = 1 - m_sb;
        m_t = 0;
        m_moveMark = true;
    }

    /// <summary>
    /// Runs every frame in this order: apply a pending win, animate the damage number, start a
    /// duel, then the phase-specific countdown or fight-screen request.
    /// </summary>
    internal override void OnUpdate()
    {
        // The flag is consumed here one frame after the Fighter set it, so the rank update runs
        // from the panel's own update.
        if (m_isAddBattleInfo)
        {
            UpdateRankUI();
            m_isAddBattleInfo = false;
        }

        if ( m_moveMark)
        {
            // The first m_d/1.5 seconds (about 0.33 s) shrink the number back toward its base font
            // size. The remaining time moves it toward the target with a Quad ease-out.
            if (m_t < m_d)
            {
                // Time advances before it is used. The frame that pushes m_t past m_d still draws,
                // and the next frame hides the text.
                m_t += GameRoot.m_fTimeSinceLastFrame;
                // 0.5 / 1.5 ≈ 0.333 s for the pop-in. The move phase fills the rest of the 0.5 s.
                float timeAnimBig = m_d / m_fAnimSpeed;
                if (m_t <= timeAnimBig)
                {
                    float fontValue = Tween.Back.easeIn(m_t, m_sb, m_sc, m_d / m_fAnimSpeed);
                    // The Back ease overshoots below the target, so the scale is held at 1 or more
                    // to keep the number from getting smaller than its base font size.
                    if (fontValue < 1)
                    {
                        fontValue = 1;
                    }
                    // Example: a base font of 30 at scale 2.2 gives 66, which settles to 30 at
                    // scale 1.
                    m_damageTxt.SetFontSize((uint)(fontValue * m_damageFontInitSize));
                }
                else
                {
                    // Elapsed time for the move phase counts from the end of the pop-in. The ease
                    // uses m_d as its duration.
                    float nowx = Tween.Quad.easeOut(m_t - timeAnimBig, m_pbx, m_pcx, m_d);
                    float nowy = Tween.Quad.easeOut(m_t - timeAnimBig, m_pby, m_pcy, m_d);
                    // The position is clamped so the ease-out does not go past the end marker.
                    // This is checked only for rightward x and upward (negative) y movement.
                    if (m_pcx > 0 && nowx > m_pbx + m_pcx)
                    {
                        nowx = m_pbx + m_pcx;
                    }
                    if (m_pcy < 0 && nowy < m_pby + m_pcy)
                    {
                        nowy = m_pby + m_pcy;
                    }
                    m_damageTxt.SetWorldPosition(nowx, nowy);
                }
            }
            else
            {
                m_damageTxt.SetVisible(false);
                m_moveMark = false;
            }
        }

        // A duel is started from here only while the duel view exists and both fighters have been
        // made.
        if (this.m_CenterFightUI != null)
        {
            if (m_ourFighter != null && m_enemyFighter != null)
            {
                if (m_ourFighter.GetState() != BattleState.LuoDi && m_enemyFighter.GetState() != BattleState.LuoDi)
                {
                    // Once both landings are done, the side the server says won strikes first.
                    // m_isBegin makes sure the duel is started only once per result.
                    if (m_WinState == WinState.Win)
                    {
                        if (!m_isBegin)
                        {
                            if (m_ourFighter.GetState() == BattleState.BattleIdle)
                            {
                                m_isBegin = true;
                                m_ourFighter.SetState(BattleState.Attack);
                            }
                        }
                    }
                    else if (m_WinState == WinState.Lose)
                    {
                        if (!m_isBegin)
                        {
                            if (m_enemyFighter.GetState() == BattleState.BattleIdle)
                            {
                                m_isBegin = true;
                                m_enemyFighter.SetState(BattleState.Attack);
                            }
                        }
                    }
                }
            }
        }
        // In the waiting phase the countdown is shown, along with the one-time effect near its
        // end.
        if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.ZhanBao)
        {
            if (this.m_CenterZbUI != null)
            {
                double nowTime = RoleInfo.getServerTimeNow();
                // nextTime and the server time are both cut to int seconds. A negative value means
                // the countdown has passed, and the rest of this frame's update is skipped.
                int leftTime = (int)GuildFightManager.m_FbBaseInfo.nextTime - (int)nowTime;
                if (leftTime < 0)
                {
                    return;
                }
                // The label text and a green-coded time string made by
                // GameCommon.GetTimeStringByNum2.
                this.m_CenterZbUI.m_timeCountTxt.SetText(StringManager.GetString("GUILD_BEGAINTIME") + "#C#c00ff00" + GameCommon.GetTimeStringByNum2(leftTime));
                // The countdown effect loads only while between 4 and 5 seconds are left, and only
                // if an opponent guild exists.
                if (!m_isLoadedEfc && (leftTime <= 5) && (leftTime > 4))
                {
                    if (m_FightInfoMsg != null && m_FightInfoMsg.RightList.Count > 0)
                    {
                        m_timeEndEfc.LoadUIEffect(269, 0);
                        m_isLoadedEfc = true;
                    }
                }
            }
        }
        else if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.TimeEnd)
        {
            if (this.m_CenterZbUI != null)
            {
                this.m_CenterZbUI.m_timeCountTxt.SetVisible(false);
                // When the match time ends, the fight screen is requested once. m_isSendFightMsg
                // and m_IsCanRequest keep this from repeating every frame.
                if (!m_isSendFightMsg && GuildFightManager.m_IsCanRequest)
                {
                    GuildFightManager.OpenFightUI();
                    m_isSendFightMsg = true;
                    GuildFightManager.m_IsCanRequest = false;
                }
            }
        }
    }

    /// <summary>
    /// Destroys both fighters before the panel. Setting the statics to null also stops any leftover
    /// fighter's OnUpdate, because that handler needs both to be set.
    /// </summary>
    protected override void OnDestroy()
    {
        if(m_ourFighter != null)
        {
            m_ourFighter.OnDestory();
            m_ourFighter = null;
        }
        if (m_enemyFighter != null)
        {
            m_enemyFighter.OnDestory();
            m_enemyFighter = null;
        }        
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// With a null msg, the last stored message is shown again. If none was ever received, nothing
    /// is shown. Match state is reset before the views are rebuilt.
    /// </summary>
    internal void ShowUI(SC_FB_GetFightInfo  msg = null)
    {
        if(msg != null)
        {
            this.m_FightInfoMsg = msg;
        }
        if (m_FightInfoMsg == null)
        {
            return;
        }
        m_isSendFightMsg = false;
        m_WinState = WinState.None;
        // Every shown message resets the hit count to 2. The damage split divides by (hits - 1),
        // so this keeps it valid.
        m_TotalHitNum = 2;
        m_isBegin = false;
        // Only the ZhanBao and TimeEnd phases draw a center view. Any other battleType leaves the
        // center list as it was.
        if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.ZhanBao)
        {
            ShowZbUI();
        }
        else if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.TimeEnd)
        {
            ShowFightUI();
        }
        // These four views are rebuilt in every phase from the stored message.
        ShowPeopleList();
        ShowCurRankUI();
        ShowAllFightUI();
        ShowBottomUI();
    }

    /// <summary>
    /// Finds the current player in leftList by guid, shows that order or GUILD_WU, and loads the
    /// matching button images and click behavior.
    /// </summary>
    internal void ShowBottomUI()
    {
        int i;
        bool isAlreadyJoin = false;
        i = 0;
        // After the match, i is bumped so the shown sign-up order counts from 1.
        for ( ;  i < m_FightInfoMsg.leftList.Count; i++)
        {
            if(m_FightInfoMsg.leftList[i].playerId == RoleInfo.m_strGuid)
            {
                isAlreadyJoin = true;
                i++;
                break;
            }
        }
        if (isAlreadyJoin)
        {
            // Example: a player at index 2 is shown as 3.
            m_myFightRankNum.SetText(i.ToString());
            m_joinBtn.Load("hd_yjj_anniu0", "hd_yjj_anniu0", "hd_yjj_anniu0");
        }
        else
        {
            m_myFightRankNum.SetText(StringManager.GetString("GUILD_WU"));
            m_joinBtn.Load("hd_yjj_anniu2", "hd_yjj_anniu1", "hd_yjj_anniu1");
        }
        // The click handler keeps the join state from the time it was built. ShowBottomUI must run
        // again after the lists change.
        m_joinBtn.m_pCallBack = delegate ()
        {
            OnClickJoin(isAlreadyJoin);
        };

    }
    /// <summary>
    /// Shows or hides both digit rows and their two background images together.
    /// </summary>
    private void VisibleFightImg(bool visible)
    {
        int i = 0;
        for(; i < m_listImageNum.Count; i++)
        {
            m_listImageNum[i].SetVisible(visible);
        }
        i = 0;
        for (; i < m_listImageNum1.Count; i++)
        {
            m_listImageNum1[i].SetVisible(visible);
        }
        m_uiPanel.SetObjectVisible("image_zdl_bg", visible);
        m_uiPanel.SetObjectVisible("image_zdl_bg0", visible);
    }
    /// <summary>
    /// Builds the waiting view: guild names, emblems and sign-up counts for both sides, with the
    /// enemy side hidden when there is no opponent.
    /// </summary>
    private void ShowZbUI()
    {
        m_centerList.Clear();
        VisibleFightImg(false);
        m_yujiImg.SetVisible(false);
        m_centerList.Clear();
        // Layout 0 is the waiting layout that CenterZbUI reads.
        UIObjectCollection centerCollection = m_centerList.AddLine(0, false).m_Collection;
        m_curCenterCollection = centerCollection;
        if (m_curCenterCollection == null)
        {
            return;
        }
        // New handle objects are made on every call and point into the fresh center line.
        m_CenterZbUI = new CenterZbUI();
        m_CenterZbUI.m_timeCountTxt = (UIText)m_curCenterCollection.GetObject("time_count", UIObject.UIObjectType.Text);
        m_CenterZbUI.m_enemyGuildNum = (UIText)m_curCenterCollection.GetObject("enemy_guildnum", UIObject.UIObjectType.Text);
        m_CenterZbUI.m_myGuildNum = (UIText)m_curCenterCollection.GetObject("my_guildnum", UIObject.UIObjectType.Text);
        m_CenterZbUI.m_enemyIcon = (UIIcon)m_curCenterCollection.GetObject("enemy_icon", UIObject.UIObjectType.Icon);
        m_CenterZbUI.m_myIcon = (UIIcon)m_curCenterCollection.GetObject("my_icon", UIObject.UIObjectType.Icon);
        m_CenterZbUI.m_enemyGuildName = (UIText)m_curCenterCollection.GetObject("enemy_guildname", UIObject.UIObjectType.Text);
        m_CenterZbUI.m_myGuildName = (UIText)m_curCenterCollection.GetObject("my_guildname", UIObject.UIObjectType.Text);
        // The server prefix is read from leftList[0] when our side has at least one sign-up.
        m_CenterZbUI.m_myGuildName.SetText((m_FightInfoMsg.leftList.Count > 0 ? ServiceWarManager.GetServerName(m_FightInfoMsg.leftList[0].gsid) + "-" : "") + m_FightInfoMsg.leftfacName);
        m_CenterZbUI.m_myGuildNum.SetText(StringManager.GetString("GUILD_JOINNUM") + m_FightInfoMsg.leftList.Count.ToString());
        // The icon id divided by 100 picks the emblem. Ids outside 100..599 keep the current icon.
        switch (m_FightInfoMsg.leftfaciconid / 100)
        {
            // Example: icon id 250 gives 2, which loads zjt_biaozhi1.
            case 1:
                m_CenterZbUI.m_myIcon.Load("zjt_biaozhi0");
                break;
            case 2:
                m_CenterZbUI.m_myIcon.Load("zjt_biaozhi1");
                break;
            case 3:
                m_CenterZbUI.m_myIcon.Load("zjt_biaozhi2");
                break;
            case 4:
                m_CenterZbUI.m_myIcon.Load("zjt_biaozhi3");
                break;
            case 5:
                m_CenterZbUI.m_myIcon.Load("zjt_biaozhi4");
                break;
            default:
                break;
        }
        // An empty opponent name means there is no opponent yet. The enemy header is hidden and
        // RightList is not read.
        if(m_FightInfoMsg.rightfacName == "")
        {
            m_CenterZbUI.m_enemyGuildName.SetVisible(false);
            m_CenterZbUI.m_enemyGuildNum.SetVisible(false);
            m_CenterZbUI.m_enemyIcon.SetVisible(false);
            return;
        }
        else
        {
            m_CenterZbUI.m_enemyGuildName.SetVisible(true);
            m_CenterZbUI.m_enemyGuildNum.SetVisible(true);
            m_CenterZbUI.m_enemyIcon.SetVisible(true);
            // This branch reads RightList[0], so it expects at least one opponent sign-up whenever
            // an opponent name is present.
            m_CenterZbUI.m_enemyGuildName.SetText(ServiceWarManager.GetServerName(m_FightInfoMsg.RightList[0].gsid) + "-" + m_FightInfoMsg.rightfacName);
            switch (m_FightInfoMsg.rightfaciconid / 100)
            {
                case 1:
                    m_CenterZbUI.m_enemyIcon.Load("zjt_biaozhi0");
                    break;
                case 2:
                    m_CenterZbUI.m_enemyIcon.Load("zjt_biaozhi1");
                    break;
                case 3:
                    m_CenterZbUI.m_enemyIcon.Load("zjt_biaozhi2");
                    break;
                case 4:
                    m_CenterZbUI.m_enemyIcon.Load("zjt_biaozhi3");
                    break;
                case 5:
                    m_CenterZbUI.m_enemyIcon.Load("zjt_biaozhi4");
                    break;
                default:
                    break;
            }
            m_CenterZbUI.m_enemyGuildNum.SetText(StringManager.GetString("GUILD_JOINNUM") + m_FightInfoMsg.RightList.Count.ToString());
        }
    }

    /// <summary>
    /// Builds the duel view, creates both fighters and sets their starting poses from m_WinState.
    /// Without an opponent it shows the waiting view instead.
    /// </summary>
    private void ShowFightUI()
    {
        m_centerList.Clear();
        // Without an opponent, the fight phase falls back to the waiting view and shows the bye
        // image.
        if (m_FightInfoMsg.RightList.Count <= 0)
        {
            ShowZbUI();
            m_yujiImg.SetVisible(true);
            return;
        }
        m_yujiImg.SetVisible(false);
        m_timeEndEfc.SetVisible(false);
        VisibleFightImg(true);
        m_centerList.Clear();
        // Layout 1 is the duel layout that CenterFightUI reads.
        UIObjectCollection centerCollection = m_centerList.AddLine(1, false).m_Collection;
        m_curCenterCollection = centerCollection;
        if (m_curCenterCollection == null)
        {
            return;
        }
        m_CenterFightUI = new CenterFightUI();
        m_CenterFightUI.m_myhpPro = (UIProgress)m_curCenterCollection.GetObject("myhp_pro", UIObject.UIObjectType.Progress);
        m_CenterFightUI.m_enemyhpPro = (UIProgress)m_curCenterCollection.GetObject("enemy_pro", UIObject.UIObjectType.Progress);
        m_CenterFightUI.m_myvipNum = (UIText)m_curCenterCollection.GetObject("myvip_num", UIObject.UIObjectType.Text);
        m_CenterFightUI.m_enemyvipNum = (UIText)m_curCenterCollection.GetObject("enemyvip_num", UIObject.UIObjectType.Text);
        m_CenterFightUI.m_myName = (UIText)m_curCenterCollection.GetObject("my_name", UIObject.UIObjectType.Text);
        m_CenterFightUI.m_enemyName = (UIText)m_curCenterCollection.GetObject("enemy_name", UIObject.UIObjectType.Text);
        m_CenterFightUI.m_myPower = (UIText)m_curCenterCollection.GetObject("my_power", UIObject.UIObjectType.Text);
        m_CenterFightUI.m_enemyPower = (UIText)m_curCenterCollection.GetObject("enemy_power", UIObject.UIObjectType.Text);
        m_centerList.AdjustSize();

        // The fighters must exist before RefreshFihgtUI, which sets their max HP and HP bars.
        m_ourFighter = new Fighter(true, m_CenterFightUI.m_myhpPro);
        m_ourFighter.m_model = m_myModel;
        m_enemyFighter = new Fighter(false, m_CenterFightUI.m_enemyhpPro);
        m_enemyFighter.m_model = m_enemyModel;
        m_enemyFighter.m_model.SetVisible(true);
        // All three flags are true: both models load and the bars start at the server's HP
        // fractions.
        RefreshFihgtUI(true, true, true);
        // A fresh open plays the landing. A screen rebuilt after a result shows the winner and
        // loser at once.
        if (m_WinState == WinState.None)
        {
            m_ourFighter.SetState(BattleState.LuoDi);
            m_enemyFighter.SetState(BattleState.LuoDi);
        }
        else if (m_WinState == WinState.Win)
        {
            m_ourFighter.SetState(BattleState.Win);
            m_enemyFighter.SetState(BattleState.Dead);
        }
        else if (m_WinState == WinState.Lose)
        {
            m_ourFighter.SetState(BattleState.Dead);
            m_enemyFighter.SetState(BattleState.Win); 
        }
    }

    /// <summary>
    /// Loads the models and name, VIP and power for the current fighters by pos. HP from the server
    /// is out of 10000. It starts the bars on the first pass and only sets the target HP after
    /// that.
    /// </summary>
    private void RefreshFihgtUI(bool isLeftReloadModel = true, bool isRightReloadModel = true, bool isFirstIn = true)
    {
        System.Collections.Generic.List<FB_PlayerBattleInfo> lefts = m_FightInfoMsg.leftList;
        System.Collections.Generic.List<FB_PlayerBattleInfo> rights = m_FightInfoMsg.RightList;
        // The current fighters are found by pos, not by index. If no entry has that pos the result
        // is null, and that side's model, texts and max HP stay unchanged while its bar is still
        // set below.
        FB_PlayerBattleInfo leftInfo = GetPlayerBattleInfo(m_FightInfoMsg.leftPos, lefts);
        FB_PlayerBattleInfo rightInfo = GetPlayerBattleInfo(m_FightInfoMsg.rightPos, rights);
        Debug.Log("rightInfo : " + (rightInfo != null ? rightInfo.name : ""));
        if (isLeftReloadModel && leftInfo != null)
        {
            m_myModel.Load(leftInfo.model, true, 0);
            this.m_myModel.m_RenderInstance.SetAnimSpeed(m_fAnimSpeed);
            this.m_myModel.m_bChangeAnim = false;
            this.m_myModel.m_fObjectRotate = 270f;
        }
        if (isRightReloadModel && rightInfo != null)
        {
            m_enemyModel.Load(rightInfo.model, true, 0);
            this.m_enemyModel.m_bChangeAnim = false;
            this.m_enemyModel.m_RenderInstance.SetAnimSpeed(m_fAnimSpeed);
            m_enemyModel.m_fObjectRotate = -270f;
        }
        if (leftInfo != null)
        {
            m_CenterFightUI.m_myvipNum.SetText(leftInfo.viplevel.ToString());
            m_CenterFightUI.m_myPower.SetText(leftInfo.zdl.ToString());
            // The name line is server name, "-", player name, then the position number right after
            // it, colored by quality.
            m_CenterFightUI.m_myName.SetText(GameCommon.GetQualityColor(ServiceWarManager.GetServerName(leftInfo.gsid) + "-" + leftInfo.name + m_FightInfoMsg.leftPos, leftInfo.color));
            ShowFightImage(leftInfo.zdl);
            m_ourFighter.SetMaxHp(m_FightInfoMsg.leftMAXHp);
        }
        if (rightInfo != null)
        {
            m_CenterFightUI.m_enemyvipNum.SetText(rightInfo.viplevel.ToString());
            m_CenterFightUI.m_enemyPower.SetText(rightInfo.zdl.ToString());
            m_CenterFightUI.m_enemyName.SetText(GameCommon.GetQualityColor(ServiceWarManager.GetServerName(rightInfo.gsid) + "-" + rightInfo.name + m_FightInfoMsg.rightPos, rightInfo.color));
            ShowFightImage1(rightInfo.zdl);
            m_enemyFighter.SetMaxHp(m_FightInfoMsg.rightMAXHp);
        }
        if (isFirstIn)
        {
            // HP comes in units of 10000. Example: leftHp 7500 starts the bar at 0.75.
            m_ourFighter.InitHpPro((float)m_FightInfoMsg.leftHp / 10000);
            m_enemyFighter.InitHpPro((float)m_FightInfoMsg.rightHp / 10000);
        }
        else
        {
            // After a result the bars are not moved here. The BeBeat hits move them toward these
            // targets.
            m_ourFighter.SetFinalHp((float)m_FightInfoMsg.leftHp / 10000);
            m_enemyFighter.SetFinalHp((float)m_FightInfoMsg.rightHp / 10000);
        }
    }

    /// <summary>
    /// Rebuilds both side lists from the stored message, sets each row's status for the phase and
    /// updates the remaining-player counts.
    /// </summary>
    private void ShowPeopleList()
    {
        m_myPeopleList.Clear();
        m_myList.Clear();
        System.Collections.Generic.List<FB_PlayerBattleInfo> leftList = m_FightInfoMsg.leftList;
        for(int i = 0; i < leftList.Count; i++)
        {
            UIObjectCollection tmpCollection = m_myList.AddLine(0, false).m_Collection;
            FB_PlayerBattleInfo ourInfo = leftList[i];
            PeopleKuang peopleKuang = new PeopleKuang();
            peopleKuang.m_bgImg = (UIImage)tmpCollection.GetObject("jtz_duizhantouxangdi", UIObject.UIObjectType.Image);
            peopleKuang.m_headIcon = (UIIcon)tmpCollection.GetObject("head_icon", UIObject.UIObjectType.Icon);
            peopleKuang.m_rankNum = (UIText)tmpCollection.GetObject("paiwei_num", UIObject.UIObjectType.Text);
            peopleKuang.m_name = (UIText)tmpCollection.GetObject("name_text", UIObject.UIObjectType.Text);
            peopleKuang.m_stateTxt = (UIText)tmpCollection.GetObject("state_text", UIObject.UIObjectType.Text);
            peopleKuang.m_killNum = (UIText)tmpCollection.GetObject("liansha_text", UIObject.UIObjectType.Text);
            peopleKuang.m_failImg = (UIImage)tmpCollection.GetObject("state_image", UIObject.UIObjectType.Image);
            peopleKuang.m_peopleId = ourInfo.playerId;
            peopleKuang.m_failImg.SetVisible(false);
            peopleKuang.m_killNum.SetVisible(false);
            // Default background for our side. The row now fighting gets the variant ending in 1.
            peopleKuang.m_bgImg.Load("jtz_duizhantouxangdizuo0", false);
            peopleKuang.m_headIcon.Load(ourInfo.icon.ToString(), ourInfo.color, Item.ItemType.Partner);
            peopleKuang.m_rankNum.SetText(ourInfo.pos.ToString());
            peopleKuang.m_name.SetText(GameCommon.GetQualityColor(ServiceWarManager.GetServerName(ourInfo.gsid) + "-" + ourInfo.name, ourInfo.color));
            if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.ZhanBao)
            {
                peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_ZBING"));
            }
            else if ((GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.TimeEnd) && m_FightInfoMsg.RightList.Count > 0)
            {
                FB_winSortData sortData = GetWinSortData(ourInfo.playerId);
                // Positions count from 1, so rows before leftPos-1 are players already beaten and
                // row leftPos-1 is the one fighting.
                if (i < (m_FightInfoMsg.leftPos - 1))
                {
                    peopleKuang.m_killNum.SetVisible(false);
                    if (sortData != null)
                    {
                        peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                    }
                    else
                    {
                        peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                    }
                    peopleKuang.m_failImg.SetVisible(true);
                }
                else if (i == (m_FightInfoMsg.leftPos - 1))
                {
                    peopleKuang.m_killNum.SetVisible(true);
                    if (sortData != null)
                    {
                        peopleKuang.m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                    }
                    else
                    {
                        peopleKuang.m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                    }
                    peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_FIGHTING"));
                    peopleKuang.m_bgImg.Load("jtz_duizhantouxangdizuo1", false);
                }
                else
                {
                    peopleKuang.m_killNum.SetVisible(false);
                    peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_ZBINGNODOT"));
                }
            }
            m_myPeopleList.Add(peopleKuang);
        }
        m_myList.AdjustSize();


        // The enemy list mirrors ours. Its TimeEnd branch does not check the opponent count, and
        // an empty RightList adds no rows.
        m_enemyPeopleList.Clear();
        m_enemyList.Clear();
        System.Collections.Generic.List<FB_PlayerBattleInfo> rightList = m_FightInfoMsg.RightList;
        for (int i = 0; i < rightList.Count; i++)
        {
            UIObjectCollection tmpCollection = m_enemyList.AddLine(0, false).m_Collection;
            FB_PlayerBattleInfo enemyInfo = rightList[i];
            PeopleKuang peopleKuang = new PeopleKuang();
            peopleKuang.m_bgImg = (UIImage)tmpCollection.GetObject("jtz_duizhantouxangdi", UIObject.UIObjectType.Image);
            peopleKuang.m_headIcon = (UIIcon)tmpCollection.GetObject("head_icon", UIObject.UIObjectType.Icon);
            peopleKuang.m_rankNum = (UIText)tmpCollection.GetObject("paiwei_num", UIObject.UIObjectType.Text);
            peopleKuang.m_name = (UIText)tmpCollection.GetObject("name_text", UIObject.UIObjectType.Text);
            peopleKuang.m_stateTxt = (UIText)tmpCollection.GetObject("state_text", UIObject.UIObjectType.Text);
            peopleKuang.m_killNum = (UIText)tmpCollection.GetObject("liansha_text", UIObject.UIObjectType.Text);
            peopleKuang.m_failImg = (UIImage)tmpCollection.GetObject("state_image", UIObject.UIObjectType.Image);
            peopleKuang.m_peopleId = enemyInfo.playerId;
            peopleKuang.m_failImg.SetVisible(false);
            peopleKuang.m_killNum.SetVisible(false);
            peopleKuang.m_bgImg.Load("jtz_duizhantouxangdiyou0", false);
            peopleKuang.m_headIcon.Load(enemyInfo.icon.ToString(), enemyInfo.color, Item.ItemType.Partner);
            peopleKuang.m_rankNum.SetText(enemyInfo.pos.ToString());
            peopleKuang.m_name.SetText(GameCommon.GetQualityColor(ServiceWarManager.GetServerName(enemyInfo.gsid) + "-" + enemyInfo.name, enemyInfo.color));
            if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.ZhanBao)
            {
                peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_ZBING"));
            }
            else if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.TimeEnd)
            {
                FB_winSortData sortData = GetWinSortData(enemyInfo.playerId);
                if (i < (m_FightInfoMsg.rightPos - 1))
                {
                    peopleKuang.m_killNum.SetVisible(false);
                    if (sortData != null)
                    {
                        peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                    }
                    else
                    {
                        peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                    }
                    peopleKuang.m_failImg.SetVisible(true);
                }
                else if (i == (m_FightInfoMsg.rightPos - 1))
                {
                    peopleKuang.m_killNum.SetVisible(true);
                    if (sortData != null)
                    {
                        peopleKuang.m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                    }
                    else
                    {
                        peopleKuang.m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                    }
                    peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_FIGHTING"));
                    peopleKuang.m_bgImg.Load("jtz_duizhantouxangdiyou1", false);
                }
                else
                {
                    peopleKuang.m_killNum.SetVisible(false);
                    peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_ZBINGNODOT"));
                }
            }
            m_enemyPeopleList.Add(peopleKuang);
        }
        m_enemyList.AdjustSize();
        // In the fight phase both lists jump at once (time 0) to the rows now fighting.
        if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.TimeEnd)
        {
            UpdatePeopleUIList(0f);
        }      
        ShowLessPeople();
    }

    /// <summary>
    /// Adds one win to the last duel's winner in winSort, creating an entry at 1 if there is none.
    /// It then updates that player's row and the ranking.
    /// </summary>
    private void UpdateRankUI()
    {
        bool isExisted = false;
        FB_PlayerBattleInfo fightInfo = null;
        int i = 0;
        if (m_isAddOurInfo)
        {
            fightInfo = GetPlayerBattleInfo(m_FightInfoMsg.leftPos, m_FightInfoMsg.leftList);
        }
        else
        {
            fightInfo = GetPlayerBattleInfo(m_FightInfoMsg.rightPos, m_FightInfoMsg.RightList);
        }
        if (fightInfo == null)
        {          
            return;
        }
        uint killNum = 0;
        int count = m_FightInfoMsg.winSort.Count;
        for (i = 0; i < count; i++)
        {
            if (m_FightInfoMsg.winSort[i].playerId == fightInfo.playerId)
            {
                // winSort inside the stored message is changed in place, so later redraws from
                // m_FightInfoMsg keep this count.
                m_FightInfoMsg.winSort[i].num++;
                killNum = m_FightInfoMsg.winSort[i].num;
                isExisted = true;
                break;
            }
        }
        if (!isExisted)
        {
            FB_winSortData sortData = new FB_winSortData();
            sortData.gsid = fightInfo.gsid;
            sortData.playerId = fightInfo.playerId;
            sortData.num = 1;
            killNum = 1;
            m_FightInfoMsg.winSort.Add(sortData);
        }

        // Our rows are searched first. The enemy rows are searched only when no row of ours
        // matches.
        PeopleKuang peopleKuang = null;
        for (i = 0; i < m_myPeopleList.Count; i++)
        {
            if (m_myPeopleList[i].m_peopleId == fightInfo.playerId)
            {
                peopleKuang = m_myPeopleList[i];
                break;
            }
        }
        if (peopleKuang == null)
        {
            for (i = 0; i < m_enemyPeopleList.Count; i++)
            {
                if (m_enemyPeopleList[i].m_peopleId == fightInfo.playerId)
                {
                    peopleKuang = m_enemyPeopleList[i];
                    break;
                }
            }
        }
        if (peopleKuang != null)
        {
            peopleKuang.m_stateTxt.SetText(StringManager.GetString("GUILD_FIGHTING"));
            peopleKuang.m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + killNum.ToString());
        }
        // The ranking is sorted again and rebuilt so it reflects the new count.
        ShowCurRankUI();
    }

    /// <summary>
    /// Sorts winSort in place by wins, highest first, and rebuilds the ranking list, including the
    /// current player's rank.
    /// </summary>
    private void ShowCurRankUI()
    {
        m_ourInfoList.Clear();
        int count = m_FightInfoMsg.winSort.Count;
        m_FightInfoMsg.winSort.Sort(delegate (FB_winSortData a, FB_winSortData b) {
            // Sorts by wins, highest first. Ties keep no guaranteed order.
            return -a.num.CompareTo(b.num);
        });
        m_myRankNum.SetText("0");
        if (count == 0)
        {
            m_ourInfoList.Clear();
            m_noRankTip.SetVisible(true);
        }
        else
        {
            m_noRankTip.SetVisible(false);
            // Rank numbers come from the sorted index i, so an entry skipped below still takes up
            // its number.
            for (int i = 0; i < count; i++)
            {
                FB_PlayerBattleInfo player = null;
                int j = 0;
                for(; j < m_FightInfoMsg.leftList.Count; j++)
                {
                    if (m_FightInfoMsg.leftList[j].playerId == m_FightInfoMsg.winSort[i].playerId)
                    {
                        player = m_FightInfoMsg.leftList[j];
                        break;
                    }
                }
                // A player found in RightList overrides a match from leftList.
                for (j = 0; j < m_FightInfoMsg.RightList.Count; j++)
                {
                    if (m_FightInfoMsg.RightList[j].playerId == m_FightInfoMsg.winSort[i].playerId)
                    {
                        player = m_FightInfoMsg.RightList[j];
                        break;
                    }
                }
                if (player == null)
                {
                    continue;
                }
                bool isMVP = false;
                if (i == 0)
                {
                    isMVP = true;
                }
                else 
                {
                    // Every entry that ties the top count is marked MVP.
                    isMVP = m_FightInfoMsg.winSort[i].num == m_FightInfoMsg.winSort[0].num;
                }
                UIObjectCollection tmpCollection = m_ourInfoList.AddLine(0, false).m_Collection;
                UIText rankNumText = (UIText)tmpCollection.GetObject("ranknum", UIObject.UIObjectType.Text);
                UIText infoText = (UIText)tmpCollection.GetObject("info_text", UIObject.UIObjectType.Text);
                UIImage flagImg = (UIImage)tmpCollection.GetObject("jtz_wz_mvp", UIObject.UIObjectType.Image);
                UIImage rankImg = (UIImage)tmpCollection.GetObject("jtz_paiming", UIObject.UIObjectType.Image);
                flagImg.SetVisible(isMVP);
                // The first three ranks use medal images and the rest show the number.
                if ((i + 1) <= 3)
                {
                    rankImg.SetVisible(true);
                    rankNumText.SetVisible(false);
                    rankImg.Load("jtz_paiming" + (i + 1), false);

                }
                else
                {
                    rankImg.SetVisible(false);
                    rankNumText.SetVisible(true);
                    rankNumText.SetText((i + 1).ToString());
                }
                if(player.playerId == RoleInfo.m_strGuid)
                {
                    m_myRankNum.SetText((i + 1).ToString());
                }
                // GUILD_OURFIGHTINFO is filled with two arguments: the colored server-and-name
                // string, then the win count.
                string tmpStr = string.Format(StringManager.GetString("GUILD_OURFIGHTINFO"), GameCommon.GetQualityColor(ServiceWarManager.GetServerName(player.gsid) + "-" + player.name, player.color), m_FightInfoMsg.winSort[i].num);
                infoText.SetText(tmpStr);
            }
            m_ourInfoList.AdjustSize();
        }
    }

    /// <summary>
    /// Clears the report rows and adds each report from the message through AddAllFightInfo, which
    /// merges entries that match.
    /// </summary>
    private void ShowAllFightUI()
    {
        m_allFightUIList.Clear();
        m_allFightList.Clear();
        for(int i = 0; i < m_FightInfoMsg.zhaobaoList.Count; i++)
        {
            AddAllFightInfo(m_FightInfoMsg.zhaobaoList[i]);
        }
    }

    /// <summary>
    /// Adds a report row or updates the matching one. A Type outside 0..2 leaves the win images as
    /// they were on update, or at their layout default on a new row.
    /// </summary>
    internal void AddAllFightInfo(ZhanBaoInfo zInfo)
    {
        bool isExisted = false;
        for (int i = 0; i < m_allFightUIList.Count; i++)
        {
            // A report matches on both guild names plus gsid. A match has its result updated in
            // place, otherwise a new row is added. Type 0 means no winner shown, 1 the left side
            // won and 2 the right side won.
            if ((m_allFightUIList[i].m_data.leftFactionName == zInfo.leftFactionName)
                && (m_allFightUIList[i].m_data.RightFactionName == zInfo.RightFactionName)
                && (m_allFightUIList[i].m_data.gsid == zInfo.gsid))
            {
                m_allFightUIList[i].m_data = zInfo;
                if(zInfo.Type == 0)
                {
                    m_allFightUIList[i].m_leftWinImg.SetVisible(false);
                    m_allFightUIList[i].m_RightWinImg.SetVisible(false);
                }
                else if(zInfo.Type == 1)
                {
                    m_allFightUIList[i].m_leftWinImg.SetVisible(true);
                    m_allFightUIList[i].m_RightWinImg.SetVisible(false);
                }
                else if(zInfo.Type == 2)
                {
                    m_allFightUIList[i].m_leftWinImg.SetVisible(false);
                    m_allFightUIList[i].m_RightWinImg.SetVisible(true);
                }
                isExisted = true;
                break;
            }
        }
        if (!isExisted)
        {
            UIObjectCollection tmpCollection = m_allFightList.AddLine(0, false).m_Collection;
            AllFightUI allUI = new AllFightUI();
            allUI.m_leftJtName = (UIText)tmpCollection.GetObject("left_jtname", UIObject.UIObjectType.Text);
            allUI.m_leftWinImg = (UIImage)tmpCollection.GetObject("left_win", UIObject.UIObjectType.Image);
            allUI.m_RightJtName = (UIText)tmpCollection.GetObject("right_jtname", UIObject.UIObjectType.Text);
            allUI.m_RightWinImg = (UIImage)tmpCollection.GetObject("right_win", UIObject.UIObjectType.Image);
            allUI.m_data = zInfo;
            allUI.m_leftJtName.SetText(zInfo.leftFactionName);
            allUI.m_RightJtName.SetText(zInfo.RightFactionName);
            if(zInfo.Type == 0)
            {
                allUI.m_leftWinImg.SetVisible(false);
                allUI.m_RightWinImg.SetVisible(false);
            }
            else if(zInfo.Type == 1)
            {
                allUI.m_leftWinImg.SetVisible(true);
                allUI.m_RightWinImg.SetVisible(false);
            }
            else if(zInfo.Type == 2)
            {
                allUI.m_leftWinImg.SetVisible(false);
                allUI.m_RightWinImg.SetVisible(true);
            }
            m_allFightUIList.Add(allUI);
            // The list is resized only when a row is added. Updates in place do not change its
            // size.
            m_allFightList.AdjustSize();
        }
    }

    /// <summary>
    /// An already joined player gets a tip. Otherwise an empty ready request is sent, and nothing
    /// changes locally until a join message is handled.
    /// </summary>
    private void OnClickJoin(bool isAlreadyJoin)
    {
        if (isAlreadyJoin)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_ALREADYJOIN"), 2f);
        }
        else
        {
            CS_FB_PlayerReady signUpMsg = new CS_FB_PlayerReady();
            Network.Send(signUpMsg);
        }
    }

    /// <summary>
    /// Adds the player from msg.data to the side given by beLeft, unless that pos is already
    /// listed, then rebuilds both lists.
    /// </summary>
    internal void OnJoinBack(SC_FB_AddOnePlayer msg)
    {
        int i;
        if (msg.beLeft)
        {
            i = 0;
            for (; i < this.m_FightInfoMsg.leftList.Count; i++)
            {
                // A join for a pos that is already listed is ignored, so repeats do not add the
                // same player twice.
                if (this.m_FightInfoMsg.leftList[i].pos == msg.pos)
                {
                    return;
                }
            }
            // New entries are appended at the end, so list order follows arrival order rather than
            // pos.
            this.m_FightInfoMsg.leftList.Add(msg.data);
        }
        else
        {
            i = 0;
            for (; i < this.m_FightInfoMsg.RightList.Count; i++)
            {
                if (this.m_FightInfoMsg.RightList[i].pos == msg.pos)
                {
                    return;
                }
            }
            this.m_FightInfoMsg.RightList.Add(msg.data);
        }
        this.ShowPeopleList();
    }

    /// <summary>
    /// Applies one duel result in this order: stores positions and HP targets, updates row
    /// statuses, scrolls, refreshes the fighters, and then queues the landing and idle states.
    /// </summary>
    internal void OnBattleBack(SC_FB_UpdateOneBattle msg)
    {
        // A model is reloaded only for a side whose fighter changed.
        bool isLeftReloadModel = !(m_FightInfoMsg.leftPos == msg.leftPos);
        bool isRightReloadModel = !(m_FightInfoMsg.rightPos == msg.RightPos);
        m_IsLastBattle = msg.lastBattle;
        m_FightInfoMsg.leftPos = msg.leftPos;
        m_FightInfoMsg.rightPos = msg.RightPos;
        // The winner's HP becomes winhp, out of 10000, and the loser's becomes 0.
        if (msg.leftwin)
        {
            m_FightInfoMsg.leftHp = msg.winhp;
            m_FightInfoMsg.rightHp = 0;
            m_WinState = WinState.Win;
        }
        else
        {
            m_FightInfoMsg.leftHp = 0;
            m_FightInfoMsg.rightHp = msg.winhp;
            m_WinState = WinState.Lose;
        }
        int i = 0;
        for (; i < this.m_myPeopleList.Count; i++)
        {
            // Every row is reset to the plain background first, so only the row now fighting gets
            // the highlighted one.
            m_myPeopleList[i].m_bgImg.Load("jtz_duizhantouxangdizuo0", false);
            FB_winSortData sortData = GetWinSortData(this.m_myPeopleList[i].m_peopleId);
            if (i < (m_FightInfoMsg.leftPos - 1))
            {
                this.m_myPeopleList[i].m_failImg.SetVisible(true);
                this.m_myPeopleList[i].m_killNum.SetVisible(false);
                if (sortData != null)
                {
                    this.m_myPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                }
                else
                {
                    this.m_myPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                }
            }
            else if (i == (m_FightInfoMsg.leftPos - 1))
            {
                this.m_myPeopleList[i].m_killNum.SetVisible(true);
                if (sortData != null)
                {
                    this.m_myPeopleList[i].m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                }
                else
                {
                    this.m_myPeopleList[i].m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                }
                this.m_myPeopleList[i].m_bgImg.Load("jtz_duizhantouxangdizuo1", false);
                this.m_myPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_FIGHTING"));
            }
            else
            {
                this.m_myPeopleList[i].m_killNum.SetVisible(false);
                this.m_myPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_ZBINGNODOT"));
            }
        }
        i = 0;
        for (; i < this.m_enemyPeopleList.Count; i++)
        {
            this.m_enemyPeopleList[i].m_bgImg.Load("jtz_duizhantouxangdiyou0", false);
            FB_winSortData sortData = GetWinSortData(this.m_enemyPeopleList[i].m_peopleId);
            if (i < (m_FightInfoMsg.rightPos - 1))
            {
                this.m_enemyPeopleList[i].m_failImg.SetVisible(true);
                this.m_enemyPeopleList[i].m_killNum.SetVisible(false);
                if (sortData != null)
                {
                    this.m_enemyPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                }
                else
                {
                    this.m_enemyPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                }
            }
            else if (i == (m_FightInfoMsg.rightPos - 1))
            {
                this.m_enemyPeopleList[i].m_killNum.SetVisible(true);
                if (sortData != null)
                {
                    this.m_enemyPeopleList[i].m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + sortData.num.ToString());
                }
                else
                {
                    this.m_enemyPeopleList[i].m_killNum.SetText(StringManager.GetString("GUILD_LIANSHA") + "0");
                }
                this.m_enemyPeopleList[i].m_bgImg.Load("jtz_duizhantouxangdiyou1", false);
                this.m_enemyPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_FIGHTING"));
            }
            else
            {
                this.m_enemyPeopleList[i].m_killNum.SetVisible(false);
                this.m_enemyPeopleList[i].m_stateTxt.SetText(StringManager.GetString("GUILD_ZBINGNODOT"));
            }
        }
        // Scrolls smoothly over 0.5 s to the new fighters.
        this.UpdatePeopleUIList(0.5f);
        // isFirstIn false only sets the HP targets, so the hits move the bars.
        RefreshFihgtUI(isLeftReloadModel, isRightReloadModel, false);       
        // The first result after opening keeps the poses that ShowFightUI set and only refreshes
        // the data.
        if (!m_isFirstBattleSeverBack)
        {
            if (m_WinState == WinState.Win)
            {
                // Whoever lost the last duel is hidden by now. That side lands the new fighter
                // with the bar full, while the survivor waits in battle idle.
                if (!m_enemyFighter.m_model.m_bVisible)
                {
                    m_enemyFighter.SetState(BattleState.LuoDi);
                    m_ourFighter.SetState(BattleState.BattleIdle);
                    // A full bar also resets m_curHp to 1, so the next duel's damage for this side
                    // is measured from full HP.
                    m_enemyFighter.SetCurHp(1);
                }
                else
                {
                    m_ourFighter.SetState(BattleState.LuoDi);
                    m_enemyFighter.SetState(BattleState.BattleIdle);
                    m_ourFighter.SetCurHp(1);
                }
            }
            else if (m_WinState == WinState.Lose)
            {
                if (!m_ourFighter.m_model.m_bVisible)
                {
                    m_ourFighter.SetState(BattleState.LuoDi);
                    m_enemyFighter.SetState(BattleState.BattleIdle);
                    m_ourFighter.SetCurHp(1);
                }
                else
                {
                    m_enemyFighter.SetState(BattleState.LuoDi);
                    m_ourFighter.SetState(BattleState.BattleIdle);
                    m_enemyFighter.SetCurHp(1);
                }
            }
            // Lets OnUpdate start the next duel once the landing ends and the attacker is in
            // BattleIdle.
            m_isBegin = false;
        }
        m_isFirstBattleSeverBack = false;
        ShowLessPeople();
    }

    /// <summary>
    /// Writes the remaining-player counts. The waiting phase shows count/count and also refreshes
    /// the sign-up numbers in the center view.
    /// </summary>
    private void ShowLessPeople()
    {
        if (GuildFightManager.m_FbBaseInfo.battleType == (uint)GuildFightManager.GuildFightState.ZhanBao)
        {
            m_ourLess.SetText(StringManager.GetString("GUILD_WFSHENGYU") + m_FightInfoMsg.leftList.Count + "/" + m_FightInfoMsg.leftList.Count);
            m_enemyLess.SetText(StringManager.GetString("GUILD_DFSHENGYU") + m_FightInfoMsg.RightList.Count + "/" + m_FightInfoMsg.RightList.Count);
            if (m_CenterZbUI != null)
            {
                this.m_CenterZbUI.m_myGuildNum.SetText(StringManager.GetString("GUILD_JOINNUM") + m_FightInfoMsg.leftList.Count.ToString());
                this.m_CenterZbUI.m_enemyGuildNum.SetText(StringManager.GetString("GUILD_JOINNUM") + m_FightInfoMsg.RightList.Count.ToString());
            }
        }
        else
        {
            if (m_FightInfoMsg.RightList.Count > 0)
            {
                // Remaining players = count - pos + 1. Example: 10 players with pos 3 shows 8/10.
                this.m_ourLess.SetText(StringManager.GetString("GUILD_WFSHENGYU") + (m_FightInfoMsg.leftList.Count - m_FightInfoMsg.leftPos + 1) + "/" + m_FightInfoMsg.leftList.Count);
                this.m_enemyLess.SetText(StringManager.GetString("GUILD_DFSHENGYU") + (m_FightInfoMsg.RightList.Count - m_FightInfoMsg.rightPos + 1) + "/" + m_FightInfoMsg.RightList.Count);
            }
            else
            {
                this.m_ourLess.SetText(StringManager.GetString("GUILD_WFSHENGYU") + (m_FightInfoMsg.leftList.Count - m_FightInfoMsg.leftPos + 1) + "/" + m_FightInfoMsg.leftList.Count);
                this.m_enemyLess.SetText(StringManager.GetString("GUILD_DFSHENGYU") + m_FightInfoMsg.RightList.Count + "/" + m_FightInfoMsg.RightList.Count);
            }
        }
    }

    /// <summary>
    /// Shows the end of the match for the given winner: an end effect and the loser's remaining
    /// count set to 0. Our win loads its effect only in one environment type.
    /// </summary>
    private void ShowFinalUI(bool isOurWin)
    {
        if (isOurWin)
        {
            if (GuildFightManager.m_FbBaseInfo != null && GuildFightManager.m_FbBaseInfo.encType == (uint)GuildMian.EncironmentType.XuePoDiHun)
            {
                m_endEfc.LoadUIEffect(271, 0);
            }
            string leftLessStr = StringManager.GetString("GUILD_DFSHENGYU") + ("0" + "/" + m_FightInfoMsg.RightList.Count);
            m_enemyLess.SetText(leftLessStr);
            // The last row is marked beaten because no further result follows the final duel. This
            // needs a non-empty list.
            m_enemyPeopleList[m_enemyPeopleList.Count - 1].m_failImg.SetVisible(true);
        }
        else
        {
            m_endEfc.LoadUIEffect(272, 0);
            string LessStr = StringManager.GetString("GUILD_WFSHENGYU") + ("0" + "/" + m_FightInfoMsg.leftList.Count);
            m_ourLess.SetText(LessStr);
            m_myPeopleList[m_myPeopleList.Count - 1].m_failImg.SetVisible(true);
        }      
    }

    /// <summary>
    /// Scrolls both lists over time seconds so the current fighter shows as the third row. Example:
    /// leftPos 5 with 20 rows gives 135 × 3 = 405.
    /// </summary>
    private void UpdatePeopleUIList(float time)
    {
        float sliderPos;
        // The list scrolls so the current fighter sits as the third row, using 135 units per row.
        // Positions near either end stick to the top or the bottom.
        if (m_FightInfoMsg.leftPos > 2 && m_FightInfoMsg.leftPos < m_myList.m_ListElement.Count - 2)
        {
            sliderPos = m_fElementSize * (m_FightInfoMsg.leftPos - 2);
            m_myList.m_Scroll.SetSlider(sliderPos, time, false);
        }
        else if(m_FightInfoMsg.leftPos <= 2)
        {
            m_myList.m_Scroll.SetSlider(0, time, false);

        }
        else if(m_FightInfoMsg.leftPos >= m_myList.m_ListElement.Count - 2)
        {
            m_myList.m_Scroll.SetSlider(m_myList.m_Scroll.m_fSliderMax, time, false);

        }
        if (m_FightInfoMsg.rightPos > 2 && m_FightInfoMsg.rightPos < m_enemyList.m_ListElement.Count - 2)
        {
            sliderPos = m_fElementSize * (m_FightInfoMsg.rightPos - 2);
            m_enemyList.m_Scroll.SetSlider(sliderPos, time, false);
        }
        else if(m_FightInfoMsg.rightPos < 2)
        {
            m_enemyList.m_Scroll.SetSlider(0, time, false);
        }else if(m_FightInfoMsg.rightPos >= m_enemyList.m_ListElement.Count - 2)
        {
            m_enemyList.m_Scroll.SetSlider(m_enemyList.m_Scroll.m_fSliderMax, time, false);
        }
    }
    /// <summary>
    /// Closing this screen goes back to the guild screen through GuildFightManager.OpenGuildFb.
    /// </summary>
    private void OnClickClose()
    {
        GuildFightManager.OpenGuildFb();
    }

    /// <summary>
    /// Digit images for our power row. Index 0 is the layout template, and more are added as longer
    /// numbers need them.
    /// </summary>
    private List<UIImage> m_listImageNum = new List<UIImage>();
    /// <summary>
    /// Glyph resource names. A digit glyph is m_strNum followed by the digit character, and 'w' and
    /// 'y' map to their own names.
    /// </summary>
    static string m_strWan = "zhenrong_zhanli_wan";
    static string m_strYi = "zhenrong_zhanli_yi";
    static string m_strNum = "zhenrong_zhanli_yi";
    /// <summary>
    /// float.MinValue means "not set yet". OnCreate fills the start point from the template.
    /// </summary>
    private float m_fZDLInitPosX = float.MinValue;
    private float m_fZDLInitPosY = float.MinValue;
    /// <summary>
    /// Reference width of the row, taken from the first number shown. SetZDLScale centers scaled
    /// rows on it.
    /// </summary>
    private float m_fZDLInitWidth = float.MinValue;

    private List<UIImage> m_listImageNum1 = new List<UIImage>();
    private float m_fZDLInitPosX1 = float.MinValue;
    private float m_fZDLInitPosY1 = float.MinValue;
    private float m_fZDLInitWidth1 = float.MinValue;

    /// <summary>
    /// Turns a power value into glyph images placed left to right, hides leftover images and, when
    /// fScale is given, scales the row about its reference width.
    /// </summary>
    void ShowFightImage(uint uPower, float fScale = float.MinValue)
    {
        m_uiPanel.SetObjectVisible("image_zdl_bg", true);
        uint uPowerCur = uPower;
        string strPower = uPower.ToString();
        // Power from 1,000,000 up is shown in 万 units, and from 100,000,000 up as 亿 plus 万.
        // Example: 123,456,789 gives "1y2345w".
        if (uPower >= 1000000 && uPower < 100000000)
        {
            // Example: 2,500,000 / 10000 = 250, which gives "250w". Values below 1,000,000 are
            // shown as plain digits, such as 987654.
            uPowerCur = uPower / 10000;
            strPower = uPowerCur.ToString() + "w";
        }
        else if (uPower >= 100000000)
        {
            uPowerCur = uPower / 100000000;
            strPower = uPowerCur.ToString() + "y";
            uPowerCur = (uPower % 100000000) / 10000;
            strPower += uPowerCur.ToString() + "w";
        }

        for (int i = 0; i < strPower.Length; i++)
        {
            if (i >= m_listImageNum.Count)
            {
                // Extra digit images are copied from the first template when the string is longer
                // than the images made so far.
                UIImage imgZDLNum = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum[0].m_eType, "zj_vip_num" + i, m_listImageNum[0].m_pOwner, m_listImageNum[0].m_fDepth);
                imgZDLNum.m_Rect.SetRect(m_listImageNum[0].m_Rect);
                m_listImageNum.Add(imgZDLNum);
            }
            UIImage imgLastNum = i > 0 ? m_listImageNum[i - 1] : null;
            string strRes = "";
            if (strPower[i] == 'w')
                strRes = m_strWan;
            else if (strPower[i] == 'y')
                strRes = m_strYi;
            else
                strRes = m_strNum + strPower[i];

            AddNum(m_listImageNum[i], imgLastNum, strRes);
        }

        // Leftover images from a longer earlier number are hidden from the end down.
        if (m_listImageNum.Count > strPower.Length)
        {
            // Walks from the end and hides each image until the index falls inside the new string.
            for (int i = m_listImageNum.Count - 1; i >= 0; i--)
            {
                if (i < strPower.Length)
                    break;
                m_listImageNum[i].SetVisible(false);
            }
        }

        // The first width shown is kept as the reference that later scaling is centered on.
        if (m_fZDLInitWidth == float.MinValue)
        {
            // 保存初始宽度
            m_fZDLInitWidth = 0;
            for (int i = 0; i < m_listImageNum.Count; i++)
            {
                if (m_listImageNum[i].m_bVisible)
                    m_fZDLInitWidth += m_listImageNum[i].m_fWidth;
            }
        }

        // The default float.MinValue means "no scaling". The calls in this class pass no scale.
        if (fScale != float.MinValue)
        {
            SetZDLScale(fScale);
        }
    }

    /// <summary>
    /// Places one glyph image right after the previous one on the row's baseline, sizes it to its
    /// resource and loads it.
    /// </summary>
    void AddNum(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        // Each glyph starts at the right edge of the one before it. The size comes from the atlas
        // UV rect, with the template size as fallback.
        float fStartX = imageLastNum != null ? imageLastNum.m_Rect.m_fRight : m_fZDLInitPosX;
        float fStartY = m_fZDLInitPosY;
        float fResWidth = m_listImageNum[0].m_fInitWidth;
        float fResHeight = m_listImageNum[0].m_fInitHeight;
        UIRender resRender = UIManager.GetRenderConfig(strResName);
        if (resRender != null)
        {
            fResWidth = resRender.m_rcUV.GetWidth() * resRender.m_pOwner.m_nWidth;
            fResHeight = resRender.m_rcUV.GetHeight() * resRender.m_pOwner.m_nHeight;
        }
        imageCurNum.m_Rect.m_fLeft = fStartX;
        imageCurNum.m_Rect.m_fBottom = fStartY;
        imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + fResWidth;
        // Top is bottom minus height, so in these rects a smaller y is higher up.
        imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - fResHeight;
        imageCurNum.InitPosition();
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName, false);
    }

    /// <summary>
    /// Rescales every visible glyph by fScale, centers the row on the reference width and asks for
    /// the panel mesh to be rebuilt.
    /// </summary>
    void SetZDLScale(float fScale)
    {
        float fWidth = 0;
        for (int i = 0; i < m_listImageNum.Count; i++)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fTmpWidth = m_listImageNum[i].m_fWidth * fScale;
                fWidth += fTmpWidth;
            }
        }

        // The scaled row is centered on the reference width. Each glyph is shrunk toward its
        // vertical middle.
        float fWidthOffset = m_fZDLInitWidth - fWidth;
        float fTotalOffset = 0;
        for (int i = 0; i < m_listImageNum.Count; i++)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fTmpWidth = m_listImageNum[i].m_fWidth * fScale;
                float fTmpHeight = m_listImageNum[i].m_fHeight * fScale;
                float fHeightOffset = (m_listImageNum[i].m_fHeight - fTmpHeight) / 2;

                m_listImageNum[i].m_Rect.m_fLeft = m_fZDLInitPosX + fWidthOffset / 2 + fTotalOffset;
                m_listImageNum[i].m_Rect.m_fRight = m_listImageNum[i].m_Rect.m_fLeft + fTmpWidth;
                m_listImageNum[i].m_Rect.m_fTop = m_listImageNum[i].m_fInitY + fHeightOffset;
                m_listImageNum[i].m_Rect.m_fBottom = m_listImageNum[i].m_Rect.m_fTop + fTmpHeight;
                fTotalOffset += fTmpWidth;
            }
        }
        // Editing the rects alone does not redraw them, so the panel's mesh is queued for a
        // rebuild.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// The enemy-side copy of ShowFightImage, with its own template list, start point and reference
    /// width.
    /// </summary>
    void ShowFightImage1(uint uPower, float fScale = float.MinValue)
    {
        m_uiPanel.SetObjectVisible("image_zdl_bg0", true);
        uint uPowerCur = uPower;
        string strPower = uPower.ToString();
        if (uPower >= 1000000 && uPower < 100000000)
        {
            uPowerCur = uPower / 10000;
            strPower = uPowerCur.ToString() + "w";
        }
        else if (uPower >= 100000000)
        {
            uPowerCur = uPower / 100000000;
            strPower = uPowerCur.ToString() + "y";
            uPowerCur = (uPower % 100000000) / 10000;
            strPower += uPowerCur.ToString() + "w";
        }

        for (int i = 0; i < strPower.Length; i++)
        {
            if (i >= m_listImageNum1.Count)
            {
                UIImage imgZDLNum = (UIImage)m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum1[0].m_eType, "zj_vip_num" + i, m_listImageNum1[0].m_pOwner, m_listImageNum1[0].m_fDepth);
                imgZDLNum.m_Rect.SetRect(m_listImageNum1[0].m_Rect);
                m_listImageNum1.Add(imgZDLNum);
            }
            UIImage imgLastNum = i > 0 ? m_listImageNum1[i - 1] : null;
            string strRes = "";
            if (strPower[i] == 'w')
                strRes = m_strWan;
            else if (strPower[i] == 'y')
                strRes = m_strYi;
            else
                strRes = m_strNum + strPower[i];

            AddNum1(m_listImageNum1[i], imgLastNum, strRes);
        }

        if (m_listImageNum1.Count > strPower.Length)
        {
            for (int i = m_listImageNum1.Count - 1; i >= 0; i--)
            {
                if (i < strPower.Length)
                    break;
                m_listImageNum1[i].SetVisible(false);
            }
        }

        if (m_fZDLInitWidth1 == float.MinValue)
        {
            // 保存初始宽度
            m_fZDLInitWidth1 = 0;
            for (int i = 0; i < m_listImageNum1.Count; i++)
            {
                if (m_listImageNum1[i].m_bVisible)
                    m_fZDLInitWidth1 += m_listImageNum1[i].m_fWidth;
            }
        }

        if (fScale != float.MinValue)
        {
            SetZDLScale1(fScale);
        }
    }

    /// <summary>
    /// The enemy-side copy of AddNum. Its row starts from m_fZDLInitPosX1 and m_fZDLInitPosY1.
    /// </summary>
    void AddNum1(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        float fStartX = imageLastNum != null ? imageLastNum.m_Rect.m_fRight : m_fZDLInitPosX1;
        float fStartY = m_fZDLInitPosY1;
        float fResWidth = m_listImageNum1[0].m_fInitWidth;
        float fResHeight = m_listImageNum1[0].m_fInitHeight;
        UIRender resRender = UIManager.GetRenderConfig(strResName);
        if (resRender != null)
        {
            fResWidth = resRender.m_rcUV.GetWidth() * resRender.m_pOwner.m_nWidth;
            fResHeight = resRender.m_rcUV.GetHeight() * resRender.m_pOwner.m_nHeight;
        }
        imageCurNum.m_Rect.m_fLeft = fStartX;
        imageCurNum.m_Rect.m_fBottom = fStartY;
        imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + fResWidth;
        imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - fResHeight;
        imageCurNum.InitPosition();
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName, false);
    }

    /// <summary>
    /// The enemy-side copy of SetZDLScale, centered on m_fZDLInitWidth1.
    /// </summary>
    void SetZDLScale1(float fScale)
    {
        float fWidth = 0;
        for (int i = 0; i < m_listImageNum1.Count; i++)
        {
            if (m_listImageNum1[i].m_bVisible)
            {
                float fTmpWidth = m_listImageNum1[i].m_fWidth * fScale;
                fWidth += fTmpWidth;
            }
        }

        float fWidthOffset = m_fZDLInitWidth1 - fWidth;
        float fTotalOffset = 0;
        for (int i = 0; i < m_listImageNum1.Count; i++)
        {
            if (m_listImageNum1[i].m_bVisible)
            {
                float fTmpWidth = m_listImageNum1[i].m_fWidth * fScale;
                float fTmpHeight = m_listImageNum1[i].m_fHeight * fScale;
                float fHeightOffset = (m_listImageNum1[i].m_fHeight - fTmpHeight) / 2;

                m_listImageNum1[i].m_Rect.m_fLeft = m_fZDLInitPosX1 + fWidthOffset / 2 + fTotalOffset;
                m_listImageNum1[i].m_Rect.m_fRight = m_listImageNum1[i].m_Rect.m_fLeft + fTmpWidth;
                m_listImageNum1[i].m_Rect.m_fTop = m_listImageNum1[i].m_fInitY + fHeightOffset;
                m_listImageNum1[i].m_Rect.m_fBottom = m_listImageNum1[i].m_Rect.m_fTop + fTmpHeight;
                fTotalOffset += fTmpWidth;
            }
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    
    /// <summary>
    /// Returns the first winSort entry for the player, or null. Callers show a count of 0 for null.
    /// </summary>
    private FB_winSortData  GetWinSortData (string id)
    {

        for (int i = 0; i < m_FightInfoMsg.winSort.Count; i++)
        {
            if (m_FightInfoMsg.winSort[i].playerId == id)
            {
                return m_FightInfoMsg.winSort[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first entry with the given pos, or null when none matches. An empty list returns
    /// null.
    /// </summary>
    private FB_PlayerBattleInfo GetPlayerBattleInfo(uint pos, System.Collections.Generic.List<FB_PlayerBattleInfo> infoList)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].pos == pos)
            {
                return infoList[i];
            }
        }
        return null;
    } 
    #endregion
}
