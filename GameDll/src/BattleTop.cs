/*
 * Builds and runs the top bar of the battle screen. It holds the exit button, the round and wave
 * counters, two info lines whose content depends on the battle type, formation icons and scene
 * effects for both sides, and three drop counters. When an enemy dies, OnDropItem spends the
 * accumulated drop fraction and queues DropingItem entries through AddDrop. OnUpdate then plays
 * each entry over about three seconds of battle time and bumps the matching counter, while
 * CompleteDrop credits whatever is still queued. OnCreate must run first, because it fetches every
 * widget the other methods write to; most other state is static BattleManager, AIManager and
 * AIResult fields.
 */
using UnityEngine;
using System.Collections.Generic;


class BattleTop : IGameUI<BattleTop>
{
    /// <summary>
    /// Scene effect id that OnDropItem passes to AddDrop; it plays at the drop's world position
    /// during the first two seconds of its timeline.
    /// </summary>
    internal const int DROPITEM_EFFECT = 32;
    /// <summary>
    /// UI effect id that OnUpdate spawns once a drop is two seconds old, flying from the drop's
    /// screen position to its counter icon.
    /// </summary>
    internal const int DROPITEM_UIEFFECT = 19;
    internal const int DROPITEM_LIFE_STONE = 33;

    /// <summary>
    /// One drop in flight. m_uType indexes m_DropItemInfo, so it must stay within 0 to 2.
    /// </summary>
    class DropingItem
    {
        /// <summary>
        /// AddDrop sets this, but the first OnUpdate pass resets it to the current battle time, so
        /// the timeline starts when the bar first processes the drop.
        /// </summary>
        internal float m_fStartTime;
        internal uint m_uType;
        /// <summary>
        /// Cleared to 0 after removal between two and three seconds, so the removal is done only
        /// once; 0 and uint.MaxValue both count as no effect.
        /// </summary>
        internal uint m_uEffectID;
        /// <summary>
        /// Fighter slot taken from obj.m_nPos; OnUpdate finds the dummy "player-" + (index + 1), so
        /// slot 7 reads "player-8".
        /// </summary>
        internal uint m_uPosIndex;
        /// <summary>
        /// Set once in the two-to-three-second window; the null check keeps a new UI effect from
        /// being spawned on every frame.
        /// </summary>
        internal UIEffectManager.UIEffectRender m_UIEffect;
        /// <summary>
        /// Starts as the position given to AddDrop and is replaced by the dummy's position on the
        /// first pass when that dummy exists.
        /// </summary>
        internal Vector3 m_vStartWorldPos;
        internal bool m_bHasShowEffect;
    }

    /// <summary>
    /// Widgets and running tally for one of the three drop counters, filled in OnCreate by slot 0
    /// to 2.
    /// </summary>
    class DropItemDisplay
    {
        internal UIImage m_Image;
        internal UIText m_TextCount;
        /// <summary>
        /// Incremented when a drop finishes its timeline or is settled by CompleteDrop, then
        /// written to m_TextCount.
        /// </summary>
        internal uint m_uItemCount;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_top.xml");
        m_uiPanel.m_bEventInRect = false;

        // The do/while(false) lets one break skip the rest: exit is allowed only when the battle
        // type lies in the enum range StarPublic to KFJFFight and OpenLimit.GetOpen(90) is true.
        bool activeExit = true;
        do
        {
            if (BattleManager.m_BattleType < BattleManager.EBattleType.StarPublic ||
                BattleManager.m_BattleType > BattleManager.EBattleType.KFJFFight ||
                !OpenLimit.GetOpen(90))
            {
                activeExit = false;
                break;
            }

        } while (false);

        // XiuLian battles get the exit button whatever the range check decided.
        if (BattleManager.m_BattleType == BattleManager.EBattleType.XiuLian)
        {
            activeExit = true;
        }

        if (activeExit)
        {
            m_uiPanel.SetCallBack("tuichu", OnButtonExit);
        }
        else 
        {
            m_uiPanel.SetObjectVisible("tuichu", false);
        }

        // Hidden here; OnUpdate shows it only while the battle state is Fighting.
        m_TextRound = (UIText)(m_uiPanel.GetObject("huiheshu", UIObject.UIObjectType.Text));
        m_TextRound.SetVisible(false);

        m_TextInfo1 = (UIText)(m_uiPanel.GetObject("txt_info0", UIObject.UIObjectType.Text));
        m_TextInfo2 = (UIText)(m_uiPanel.GetObject("txt_info1", UIObject.UIObjectType.Text));
        
        // The condition background starts hidden, and only SGWX and DupElite turn it back on
        // below.
        m_uiPanel.SetObjectVisible("nb_tiaojianbg", false);
        m_TextInfo1.SetText("");
        m_TextInfo2.SetText("");

        m_TextBoShu = (UIText)(m_uiPanel.GetObject("txt_boshu", UIObject.UIObjectType.Text));

        m_iconZFLeft = (UIIcon)(m_uiPanel.GetObject("icon_zhenfa_left", UIObject.UIObjectType.Icon));
        m_iconZFRight = (UIIcon)(m_uiPanel.GetObject("icon_zhenfa_right", UIObject.UIObjectType.Icon));
        m_imgZFQualityLeft = (UIImage)(m_uiPanel.GetObject("img_quality_left", UIObject.UIObjectType.Image));
        m_imgZFQualityRight = (UIImage)(m_uiPanel.GetObject("img_quality_right", UIObject.UIObjectType.Image));
        m_txtZFLevelLeft = (UIText)(m_uiPanel.GetObject("txt_level_left", UIObject.UIObjectType.Text));
        m_txtZFLevelRight = (UIText)(m_uiPanel.GetObject("txt_level_right", UIObject.UIObjectType.Text));
        m_txtZFNameLeft = (UIText)(m_uiPanel.GetObject("txt_name_left", UIObject.UIObjectType.Text));
        m_txtZFNameRight = (UIText)(m_uiPanel.GetObject("txt_name_right", UIObject.UIObjectType.Text));
        // Must come after the formation widgets are fetched, since ShowZFInfo loads and hides
        // them.
        ShowZFInfo();

        //随乱有额外信息
        if (BattleManager.m_BattleType == BattleManager.EBattleType.SGWX)
        {
            m_uiPanel.SetObjectVisible("nb_tiaojianbg", true);
            // The string key is "SUILUAN_CONDITION" followed by the numeric win type, and
            // m_uWinParmeter fills its placeholder.
            m_TextInfo1.SetText("#cf5cc83" + string.Format(StringManager.GetString("SUILUAN_CONDITION" + (uint)BattleManager.m_WinType), BattleManager.m_uWinParmeter));
        }
        else if (BattleManager.m_BattleType == BattleManager.EBattleType.DupElite)
        {
            m_uiPanel.SetObjectVisible("nb_tiaojianbg", true);
        }

        m_nAllMonster = BattleManager.m_ListEnemyData.Count + 1;
        UpdateMonster();
        UpdateRound();
        UpdateBoShu();

        // All three slots must exist before OnUpdate or CompleteDrop index them by m_uType.
        m_DropItemInfo[0] = new DropItemDisplay();
        m_DropItemInfo[1] = new DropItemDisplay();
        m_DropItemInfo[2] = new DropItemDisplay();

        m_DropItemInfo[0].m_Image = (UIImage)(m_uiPanel.GetObject("baoxiang", UIObject.UIObjectType.Image));
        m_DropItemInfo[1].m_Image = (UIImage)(m_uiPanel.GetObject("wupin", UIObject.UIObjectType.Image));
        m_DropItemInfo[2].m_Image = (UIImage)(m_uiPanel.GetObject("suipian", UIObject.UIObjectType.Image));

        m_DropItemInfo[0].m_TextCount = (UIText)(m_uiPanel.GetObject("numberbaoxiang", UIObject.UIObjectType.Text));
        m_DropItemInfo[1].m_TextCount = (UIText)(m_uiPanel.GetObject("numberwupin", UIObject.UIObjectType.Text));
        m_DropItemInfo[2].m_TextCount = (UIText)(m_uiPanel.GetObject("numbersuipian", UIObject.UIObjectType.Text));

        // Counters start at zero, so each new panel begins an empty tally.
        for (int i = 0; i < m_DropItemInfo.Length; ++i)
        {
            m_DropItemInfo[i].m_uItemCount = 0;
            m_DropItemInfo[i].m_TextCount.SetText("0");
        }
    }

    protected override void OnDestroy()
    {
        // Both formation effects are destroyed and nulled before the panel is destroyed.
        if (m_EffectZFLeft != null)
        {
            m_EffectZFLeft.Destroy();
            m_EffectZFLeft = null;
        }

        if (m_EffectZFRight != null)
        {
            m_EffectZFRight.Destroy();
            m_EffectZFRight = null;
        }

        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // While GUI rendering is off, the whole update is skipped: drops stop advancing, the round
        // text keeps its visibility and the info lines are not refreshed.
        if (UIObjectRender.m_bRenderGUI == false)
        {
            return;
        }

        // Walks backwards so RemoveAt does not shift an entry past the loop.
        for (int i = m_ListDroping.Count - 1; i >= 0; --i)
        {
            DropingItem tDropingItem = m_ListDroping[i];
            DropItemDisplay userDropItem = m_DropItemInfo[tDropingItem.m_uType];

            // First pass for this drop: the clock restarts and the start position snaps to the
            // fighter's dummy, so fTime below is 0 and the else branch plays the scene effect.
            if (!tDropingItem.m_bHasShowEffect)
            {
                tDropingItem.m_fStartTime = BattleManager.m_fBattleTime;

                SceneManager.Dummy tDummy = SceneManager.GetDummy("player-" + (tDropingItem.m_uPosIndex + 1));
                if (tDummy != null)
                {
                    tDropingItem.m_vStartWorldPos = tDummy.m_vPos;
                }
            }

            // Timeline in battle time. From 0 to 2 s the scene effect plays once, from 2 to 3 s it
            // is removed and the UI effect flies, and after 3 s the drop is counted. For example,
            // a drop first processed at 10.5 starts flying at 12.5 and is counted on the first
            // frame after 13.5. A frame gap that skips past 3 s counts the drop without the
            // flight.
            float fTime = BattleManager.m_fBattleTime - tDropingItem.m_fStartTime;
            if (fTime > 3)
            {
                m_ListDroping.RemoveAt(i);
                userDropItem.m_uItemCount++;
                userDropItem.m_TextCount.SetText(userDropItem.m_uItemCount.ToString());
            }
            else if (fTime > 2)
            {
                if (tDropingItem.m_uEffectID > 0 &&
                    tDropingItem.m_uEffectID < uint.MaxValue)
                {
                    EffectManager.RemoveEffect(tDropingItem.m_uEffectID);
                    tDropingItem.m_uEffectID = 0;
                }

                if (tDropingItem.m_UIEffect == null)
                {
                    Vector2 vStartScreenPos = UIObjectRender.WorldToScreen(tDropingItem.m_vStartWorldPos);
                    // The target is the centre of the counter image's rect.
                    Vector2 vEndPos = new Vector2(userDropItem.m_Image.m_Rect.m_fLeft + userDropItem.m_Image.m_Rect.GetWidth() / 2,
                        userDropItem.m_Image.m_Rect.m_fTop + userDropItem.m_Image.m_Rect.GetHeight() / 2);


                    tDropingItem.m_UIEffect = UIEffectManager.AddEffect(BattleTop.DROPITEM_UIEFFECT,
                        vStartScreenPos.x, vStartScreenPos.y,
                        vEndPos.x, vEndPos.y, 0, false, false, 4.0f);
                }
            }
            else
            {
                // Reached on the first pass, when fTime is 0, and the flag keeps the scene effect
                // and sound from repeating.
                if (!tDropingItem.m_bHasShowEffect)
                {
                    tDropingItem.m_bHasShowEffect = true;
                    EffectManager.PlayEffect(tDropingItem.m_uEffectID,
                        tDropingItem.m_vStartWorldPos,
                        tDropingItem.m_vStartWorldPos);
                    AudioManager.Play("audio/yinxiao_tishi1.wav.audio", false);
                }
            }
        }

        // Re-evaluated every frame, so the round text appears only during Fighting.
        m_TextRound.SetVisible(BattleManager.m_State == BattleManager.EBattleState.Fighting);

        UpdateGuild();
        UpdateWinInfo();
    }

    /// <summary>
    /// Credits every queued drop to its counter at once, skipping what remains of each timeline.
    /// </summary>
    internal void CompleteDrop()
    {
        for (int i = m_ListDroping.Count - 1; i >= 0; --i)
        {
            DropingItem tDropingItem = m_ListDroping[i];
            DropItemDisplay userDropItem = m_DropItemInfo[tDropingItem.m_uType];

            m_ListDroping.RemoveAt(i);
            userDropItem.m_uItemCount++;
            userDropItem.m_TextCount.SetText(userDropItem.m_uItemCount.ToString());
        }

        m_ListDroping.Clear();
    }

    private void UpdateGuild()
    {
        // For FactionDup the running hurt is refreshed every frame until WaitingEnd, so a
        // battle-end call to SetGuildHurtInfo with isBattleEnd is not overwritten afterwards.
        if (BattleManager.m_BattleType == BattleManager.EBattleType.FactionDup &&
            BattleManager.m_State != BattleManager.EBattleState.WaitingEnd)
        {
            SetGuildHurtInfo(AIResult.m_nTotalHurt);
        }
        else if(BattleManager.m_BattleType == BattleManager.EBattleType.MonsterUprising)
        {
            string strHurt = AIResult.m_nTotalHurt.ToString();
            m_TextInfo1.SetText("#cf5cc83" + StringManager.GetString("GUILD_DUPTIP0") + " " + strHurt);

            // Merit is total hurt divided by 1000 in integer division, so 25,400 shows 25.
            strHurt = (AIResult.m_nTotalHurt / 1000).ToString();
            m_TextInfo2.SetText("#cf5cc83" + StringManager.GetString("GONGXUN") + ": " + strHurt);
        }
    }

    /*异兽家园本轮总伤害结算*/
    internal void SetAnimalsHurtInfo(long allHurt, bool isBattleEnd = false)
    { 
        AIResult.m_nTotalHurt = allHurt;
        string strHurt = AIResult.m_nTotalHurt.ToString();
        m_TextInfo1.SetText("#cf5cc83" + StringManager.GetString("GUILD_DUPTIP0") + " " + strHurt);

        strHurt = (AIResult.m_nTotalHurt / 1000).ToString();
        m_TextInfo2.SetText("#cf5cc83" + StringManager.GetString("GONGXUN") + ": " + strHurt);
    }

    internal void SetGuildHurtInfo(long allHurt, bool isBattleEnd = false, uint gxNum = 0)
    {
        string str = allHurt.ToString();
        m_TextInfo1.SetText("#cf5cc83" + StringManager.GetString("GUILD_DUPTIP0") + " " + str);

        // At battle end the given gxNum is shown as is; otherwise an estimate is computed.
        if (isBattleEnd)
        {
            m_TextInfo2.SetText("#cf5cc83" + StringManager.GetString("GUILD_DUPTIP1") + " " + gxNum.ToString());
        }
        else
        {
            // Estimate: each member's share is enemy total HP divided by max member count, and the
            // bonus is hurt over that share times 20, capped at 20 and added to
            // BASE_DUP_CONTRIBUTE. With 1,000,000 HP and 50 members the share is 20,000, so 5,000
            // hurt gives base + 5 and 30,000 hurt gives base + 20.
            float fCount = BattleManager.m_uEnemyTotalHpNum / (float)GuildManager.m_uMaxMemberCount;
            float fOver = allHurt / fCount * 20.0f;
            int nOver = (int)fOver;


            int num = GuildManager.BASE_DUP_CONTRIBUTE + System.Math.Min(20, nOver);
            m_TextInfo2.SetText("#cf5cc83" + StringManager.GetString("GUILD_DUPTIP1") + " " + num.ToString());
        }
    }

    private void UpdateWinInfo()
    {
        if (BattleManager.m_BattleType == BattleManager.EBattleType.SGWX)
        {
            // Cleared first, so a win type not listed below leaves the line empty.
            m_TextInfo2.SetText("");
            switch (BattleManager.m_WinType)
            {
                case BattleManager.EBattleWinType.MaxRound:
                    m_TextInfo2.SetText("#cf5cc83" + string.Format(StringManager.GetString("BATTLE_ROUND_COUNT1"), AIManager.m_nRound));
                    break;
                case BattleManager.EBattleWinType.HpLeft:
                    {
                        uint uCurrentHp = 0;
                        uint uAllHp = 0;
                        // Scans slots 0 to 5, the other side from the 6 to 11 that OnDropItem
                        // treats as enemies. A slot counts when it holds an object with a
                        // non-empty guid.
                        for (int i = 0; i < 6; ++i)
                        {
                            if (AIManager.m_FightObject[i] != null &&
                                AIManager.m_FightObject[i].m_Guid != null &&
                                AIManager.m_FightObject[i].m_Guid != "")
                            {
                                uAllHp += (uint)AIManager.m_FightObject[i].m_ValueResult.m_nHPMax;
                                uCurrentHp += (uint)AIManager.m_FightObject[i].m_nHP;
                            }
                        }

                        // The first total seen is latched as the maximum, so the percentage stays
                        // relative to the starting HP; for example, 4,500 left of 6,000 shows 75%.
                        if (m_uMaxHp == 0)
                        {
                            m_uMaxHp = uAllHp;
                        }

                        uint uPercent = (uint)((float)uCurrentHp / m_uMaxHp * 100.0f);
                        m_TextInfo2.SetText("#cf5cc83" + StringManager.GetString("BATTLE_HP") + ":" + uPercent + "%");
                    }
                    break;
                case BattleManager.EBattleWinType.FighterLeft:
                    {
                        // Counts occupied slots whose HP is exactly 0.
                        uint uDead = 0;
                        for (int i = 0; i < 6; ++i)
                        {
                            if (AIManager.m_FightObject[i] != null &&
                                AIManager.m_FightObject[i].m_Guid != null &&
                                AIManager.m_FightObject[i].m_Guid != "" &&
                                AIManager.m_FightObject[i].m_nHP == 0)
                            {
                                uDead++;
                            }
                        }
                        m_TextInfo2.SetText("#cf5cc83" + StringManager.GetString("BATTLE_DEAD_NUM") + ":" + uDead);
                    }
                    break;
            }
        }
        else if (BattleManager.m_BattleType == BattleManager.EBattleType.DupElite)
        {
            string strInfo = string.Format(StringManager.GetString("BATTLE_ROUND_COUNT1"),
                AIManager.m_nRound) + "【";
            // Star text by round: rounds up to 4 show STARDESC3, rounds 5 and 6 show STARDESC2,
            // later rounds STARDESC1.
            if (AIManager.m_nRound <= 4)
            {
                strInfo += StringManager.GetString("BATTLE_STARDESC3");
            }
            else if (AIManager.m_nRound <= 6)
            {
                strInfo += StringManager.GetString("BATTLE_STARDESC2");
            }
            else
            {
                strInfo += StringManager.GetString("BATTLE_STARDESC1");
            }
            m_TextInfo1.SetText("#cf5cc83" + strInfo + "】");
        }
    }

    internal bool ItemDroping()
    {
        // True while any drop is still in its timeline.
        return m_ListDroping.Count > 0;
    }

    internal void OnDropItem(AIFightObject obj)
    {
        // Objects in camp 0 never drop.
        if (obj == null ||
            obj.m_nCamp == 0)
        {
            return;
        }

        // 只剩一个单位
        bool isLastOne = true;
        // isLastOne is true when no other living object remains in slots 6 to 11.
        for (int i = 6; i < 12; ++i)
        {
            if (AIManager.m_FightObject[i] != null &&
                AIManager.m_FightObject[i].Alive() &&
                AIManager.m_FightObject[i] != obj)
            {
                isLastOne = false;
                break;
            }
        }

        int nDropTypeCount = BattleManager.m_uDropCount.Length;
        // Fractional drops add up across deaths. With 0.4 per enemy, the accumulator goes 0.4,
        // 0.8, then 1.2, which releases one drop and leaves 0.2.
        BattleManager.m_fCurrentDrop += BattleManager.m_fPerEnemyDrop;
        // For the last unit the loop ignores the accumulator, which can go negative, and keeps
        // dropping until the three counts are zero, so every remaining drop falls from it.
        while (BattleManager.m_fCurrentDrop >= 1.0f || isLastOne)
        {
            BattleManager.m_fCurrentDrop--;

            if (BattleManager.m_uDropCount[(int)BattleManager.EBattleDropItemType.Box] == 0 &&
                BattleManager.m_uDropCount[(int)BattleManager.EBattleDropItemType.Common] == 0 &&
                BattleManager.m_uDropCount[(int)BattleManager.EBattleDropItemType.Suipian] == 0)
            {
                return;
            }

            // Picks a random starting type and scans forward cyclically to the first with stock
            // left. With three types and 500 drawn, it tries 2, then 0, then 1.
            int nRandom = UnityEngine.Random.Range(0, 1000);
            for (int i = 0; i < nDropTypeCount; ++i)
            {
                int nIndex = (nRandom + i) % nDropTypeCount;
                if (BattleManager.m_uDropCount[nIndex] != 0)
                {
                    AddDrop(obj.GetPosition(),
                        (uint)obj.m_nPos,
                        BattleTop.DROPITEM_EFFECT,
                        (uint)nIndex);

                    BattleManager.m_uDropCount[nIndex]--;
                    break;
                }
            }
        }
    }

    internal void AddDrop(Vector3 vPos, uint uPosIndex, uint eEffectID, uint uType)
    {
        DropingItem t = new DropingItem();
        // Provisional; the first OnUpdate pass resets the start time.
        t.m_fStartTime = BattleManager.m_fBattleTime;
        t.m_uType = uType;
        t.m_uPosIndex = uPosIndex;
        t.m_uEffectID = eEffectID;
        t.m_vStartWorldPos = vPos;
        t.m_bHasShowEffect = false;

        m_ListDroping.Add(t);
    }

    internal void UpdateMonster()
    {
    }

    internal void UpdateRound()
    {
        // Shows the current round against BattleManager.m_uMaxRound through a two-placeholder
        // format.
        m_TextRound.SetText(string.Format(StringManager.GetString("BATTLE_ROUND_COUNT2"),
            AIManager.m_nRound.ToString(), BattleManager.m_uMaxRound.ToString()));
    }

    internal void UpdateBoShu()
    {
        m_TextBoShu.SetText(string.Format(StringManager.GetString("BATTLE_BO_NUM"),
            BattleManager.m_nBattleRound));
    }

    private void OnExitMessageBox(int nIndex)
    {
        // The time scale set to zero by OnButtonExit is restored whichever button was picked.
        Time.timeScale = 1.0f;
        // Button 0 is the first entry, "YES", which stops the battle and the guaji mode.
        if (nIndex == 0)
        {
            BattleManager.Stop();
            GuajiManager.StopGuaji();
            GuajiManager.m_isFromGuaJiUI = false;
        }
    }

    private void OnButtonExit()
    {
        string strTips = StringManager.GetString("BATTLE_EXITTIPS");
        string[] strMsg = { StringManager.GetString("YES"), StringManager.GetString("NO") };
        IGameUI<UIMessageBox>.Instance().ShowMessageBox(strTips, strMsg, OnExitMessageBox);
        // Pauses the game while the confirmation box is open; OnExitMessageBox undoes it.
        Time.timeScale = 0.00f;
    }


    internal void ShowZFInfo()
    {
        //左边我方阵法
        ZhenFaConfig.ZhenFaBase zf = ZhenFaConfig.GetZhenFa(ZhenFaManager.m_uUseZhenFaID);
        // Left side: the player's own formation. Without a config, its widgets are hidden and
        // ShowZFEffect gets 0, which destroys any effect on that side.
        if (zf != null)
        {
            ShowZFEffect(true, zf.m_uDefineID);
            m_iconZFLeft.Load(zf.m_strIcon);
            m_imgZFQualityLeft.Load("zhenrong_headkuang" + zf.m_uColor);
            m_txtZFNameLeft.SetText(GameCommon.GetQualityColor(zf.m_strName, zf.m_uColor));
            ZhenFaInfo zfinfo = ZhenFaManager.GetEnableZhenFa(zf.m_uDefineID);
            // Falls back to "Lv.1" when no enabled formation record exists.
            if (zfinfo != null)
                m_txtZFLevelLeft.SetText("Lv." + zfinfo.zflevel);
            else
                m_txtZFLevelLeft.SetText("Lv.1");
        }
        else
        {
            ShowZFEffect(true, 0);
            m_uiPanel.SetObjectVisible("img_zhenfa_bg_left", false);
            m_uiPanel.SetObjectVisible("icon_zhenfa_left", false);
            m_uiPanel.SetObjectVisible("img_quality_left", false);
            m_uiPanel.SetObjectVisible("lv_bg_left", false);
            m_uiPanel.SetObjectVisible("txt_level_left", false);
            m_uiPanel.SetObjectVisible("txt_name_left", false);
        }

        //右侧
        ZhenFaConfig.ZhenFaBase zfright = ZhenFaConfig.GetZhenFa(BattleManager.m_uEnemyZFID);
        // The enemy formation is shown only for these five battle types and only when its config
        // exists; a level of 0 shows as "Lv.1".
        if ((BattleManager.m_BattleType == BattleManager.EBattleType.Arena ||
            BattleManager.m_BattleType == BattleManager.EBattleType.FriendFight ||
            BattleManager.m_BattleType == BattleManager.EBattleType.StarPublic ||
            BattleManager.m_BattleType == BattleManager.EBattleType.KFFight ||
            BattleManager.m_BattleType == BattleManager.EBattleType.KFJFFight) &&
            zfright != null)
        {
            ShowZFEffect(false, zfright.m_uDefineID);
            m_iconZFRight.Load(zfright.m_strIcon);
            m_imgZFQualityRight.Load("zhenrong_headkuang" + zfright.m_uColor);
            m_txtZFNameRight.SetText(GameCommon.GetQualityColor(zfright.m_strName, zfright.m_uColor));
            if (BattleManager.m_uEnemyZFLevel != 0)
                m_txtZFLevelRight.SetText("Lv." + BattleManager.m_uEnemyZFLevel);
            else
                m_txtZFLevelRight.SetText("Lv.1");
        }
        else
        {
            ShowZFEffect(false, 0);
            m_uiPanel.SetObjectVisible("img_zhenfa_bg_right", false);
            m_uiPanel.SetObjectVisible("icon_zhenfa_right", false);
            m_uiPanel.SetObjectVisible("img_quality_right", false);
            m_uiPanel.SetObjectVisible("lv_bg_right", false);
            m_uiPanel.SetObjectVisible("txt_level_right", false);
            m_uiPanel.SetObjectVisible("txt_name_right", false);
        }
    }

    private void ShowZFEffect(bool bLeft, uint nZFID)
    {
        // Formation IDs 1 to 4 map to effect prefabs; any other ID leaves the path empty, which
        // makes CreateZFEffect destroy that side's effect.
        string strResouce = "";
        if (nZFID == 1)
            strResouce = "prefab/ui/effect_zhenfa_scz.prefab.fab";
        else if (nZFID == 2)
            strResouce = "prefab/ui/effect_zhenfa_sxz.prefab.fab";
        else if (nZFID == 3)
            strResouce = "prefab/ui/effect_zhenfa_fxbg.prefab.fab";
        else if (nZFID == 4)
            strResouce = "prefab/ui/effect_zhenfa_mtjx.prefab.fab";

        if (bLeft)
        {
            SceneManager.Dummy d1 = SceneManager.GetDummy("player-2");
            SceneManager.Dummy d2 = SceneManager.GetDummy("player-5");
            // The effect sits at the midpoint of two side dummies, lifted 0.05 units: player-2 and
            // player-5 on the left, player-8 and player-11 on the right.
            Vector3 vPos = Vector3.Lerp(d1.m_vPos, d2.m_vPos, 0.5f) + Vector3.up * 0.05f;
            CreateZFEffect(ref m_EffectZFLeft, nZFID, vPos, strResouce);
        }
        else
        {
            SceneManager.Dummy d1 = SceneManager.GetDummy("player-8");
            SceneManager.Dummy d2 = SceneManager.GetDummy("player-11");
            Vector3 vPos = Vector3.Lerp(d1.m_vPos, d2.m_vPos, 0.5f) + Vector3.up * 0.05f;
            CreateZFEffect(ref m_EffectZFRight, nZFID, vPos, strResouce);
        }
    }

    /// <summary>
    /// m_UserData holds the formation ID. A new instance is created only when the ID changes, so a
    /// repeat call with the same ID keeps the old one where it is. An empty path destroys and nulls
    /// the reference, which ref writes back to the field.
    /// </summary>
    private void CreateZFEffect(ref IRenderInstance objEffect, uint nZFID, Vector3 vPos, string strResouce)
    {
        if (strResouce != "")
        {
            if (objEffect != null)
            {
                uint nOldID = (uint)objEffect.m_UserData;
                if (nOldID != nZFID)
                {
                    objEffect.Destroy();
                    objEffect = ResourceManager.CreateInstance(strResouce,
                        ResourceManager.EParentType.Effect, false, true, true);
                    objEffect.m_UserData = nZFID;
                    objEffect.SetPosition(vPos);
                }
            }
            else
            {
                objEffect = ResourceManager.CreateInstance(strResouce,
                        ResourceManager.EParentType.Effect, false, true, true);
                objEffect.m_UserData = nZFID;
                objEffect.SetPosition(vPos);
            }
        }
        else if (objEffect != null)
        {
            objEffect.Destroy();
            objEffect = null;
        }
    }





    private UIPanel m_uiPanel = null;
    private UIText m_TextMonster = null;

    private UIText m_TextRound = null;
    private UIText m_TextBoShu = null;

    private UIText m_TextInfo1 = null;
    private UIText m_TextInfo2 = null;

    private UIIcon m_iconZFLeft = null;
    private UIIcon m_iconZFRight = null;
    private UIImage m_imgZFQualityLeft = null;
    private UIImage m_imgZFQualityRight = null;
    private UIText m_txtZFLevelLeft = null;
    private UIText m_txtZFLevelRight = null;
    private UIText m_txtZFNameLeft = null;
    private UIText m_txtZFNameRight = null;
    internal IRenderInstance m_EffectZFLeft = null;
    internal IRenderInstance m_EffectZFRight = null;

    private int m_nAllMonster = 1;
    /// <summary>
    /// Latched by UpdateWinInfo on the first HpLeft pass.
    /// </summary>
    private uint m_uMaxHp = 0;

    /// <summary>
    /// Drops in flight, added by AddDrop and removed by OnUpdate or CompleteDrop.
    /// </summary>
    List<DropingItem> m_ListDroping = new List<DropingItem>();

    DropItemDisplay[] m_DropItemInfo = new DropItemDisplay[3];
}
