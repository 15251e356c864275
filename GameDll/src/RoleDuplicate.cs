/*
 * Keeps the client's cache of dungeon progress: stars and box flags for each chapter and stage,
 * challenge counters, and per-chapter red-dot flags. All of it is filled from server packets whose
 * handlers Init registers. Chapter records are created lazily by CreateChapterInfo, and stage
 * records are then found by ID. The battle-result handler raises stars, rebuilds chapter totals,
 * adds next-point markers and opens the win or loss screen. Query methods read the same static
 * lists to decide whether stages are open or fightable and whether a red dot shows, and
 * UpdateGuideList picks one tutorial list from the role level, which guides still exist and stage
 * progress. Handlers only receive packets after Init has registered them, and Clear empties the
 * per-session progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state is static, so every packet handler and every query method shares one set of lists for
/// the whole session.
/// </summary>
internal static class RoleDuplicate
{
    /// <summary>
    /// Pairs a node with a point index. AddNextPoint always creates entries at index 0 and keeps
    /// each node in the list at most once.
    /// </summary>
    internal class NextPointInfo
    {
        internal int m_nPointIndex;
        internal Duplicate.Node m_Node;
    }

    /// <summary>
    /// Chapter ID the client is waiting on. OnPlayerDuplicateData opens a page only when an
    /// incoming chapter ID equals it. It is reset to 0 on the normal navigation path and by Init
    /// and Clear.
    /// </summary>
    internal static uint m_uRequestChapter;
    /// <summary>
    /// When set, the stage page opens on this stage's parent chapter instead of the packet's
    /// chapter. Opening the page does not clear it; only Init and Clear reset it.
    /// </summary>
    internal static Duplicate.Stage m_RequestStage;

    /// <summary>
    /// Counters shared by the challenge (Tiaozhan) chapters rather than stored per stage. Only
    /// share-time packets of type 4 write them.
    /// </summary>
    internal class ShareTime
    {
        internal uint m_UsedBuyCount;
        internal uint m_UsedCountLimit;
        internal uint m_ExtraCount;
    }
    /// <summary>
    /// RedPointVeryHardChapter compares the used count here against the VIP-based start count to
    /// decide whether challenges remain.
    /// </summary>
    internal static ShareTime m_TiaozhanTime = new ShareTime();

    /// <summary>
    /// One cached chapter. CreateChapterInfo builds it once per chapter ID, and the chapter, stage
    /// and box packets then update it in place.
    /// </summary>
    internal class ChapterInfo
    {
        internal Duplicate.Chapter m_Chapter;
        /// <summary>
        /// True once per-stage data has arrived for this chapter. OnDupDataNeedUpdate clears it for
        /// every chapter. While it is false, results do not rebuild this chapter's totals, except
        /// for Zhuanji chapters.
        /// </summary>
        internal bool m_bRequested = false;
        /// <summary>
        /// One flag per star-reward box, indexed by position in the chapter's star-reward list. The
        /// red-dot checks read all three only when that list has exactly three entries.
        /// </summary>
        internal bool[] m_bBoxOpened = new bool[3];
        /// <summary>
        /// Number of stages with at least one star. It is either copied from a chapter packet or
        /// rebuilt from the stage stars after a battle result.
        /// </summary>
        internal uint m_TotalPassCount = 0;
        /// <summary>
        /// Sum of the stage stars. It is compared against each star-reward threshold to decide
        /// whether a box can be claimed.
        /// </summary>
        internal uint m_ReceivedStar = 0;
        /// <summary>
        /// Holds only StageNormal stages, in configuration order, so positions here can differ from
        /// positions in the chapter's full stage list.
        /// </summary>
        internal List<StageInfo> m_Stage = new List<StageInfo>();
    }

    /// <summary>
    /// Progress of one stage: stars, box flag and the three counters the server sends for it.
    /// </summary>
    internal class StageInfo
    {
        internal Duplicate.Stage m_Stage;
        /// <summary>
        /// 0 means not cleared. Every check in this class treats any nonzero value as passed.
        /// </summary>
        internal uint m_uStar = 0;
        /// <summary>
        /// Whether the stage's item box was claimed. Stage packets set it, and so does
        /// OnGetCheckPointBox.
        /// </summary>
        internal bool m_bItemboxOpened = false;
        internal uint m_uUsedBuyCount = 0;
        internal uint m_uUsedCountLimit = 0;
        internal uint m_uExtraCount = 0;
    }

    /// <summary>
    /// Chapter records in arrival order. Lookups scan it linearly; GetStageInfo by ID scans from
    /// the end, so the last added chapter wins for a repeated stage ID.
    /// </summary>
    internal static List<ChapterInfo> m_ListChapter = new List<ChapterInfo>();
    /// <summary>
    /// Map markers for nodes. Nothing in this class removes single entries; only Clear empties the
    /// list.
    /// </summary>
    internal static List<NextPointInfo> m_ListNextPoint = new List<NextPointInfo>();
    internal static uint m_uCurFightStage = 0;

    /// <summary>
    /// Registers one handler per message ID and loads the checkpoint table. The table rows are
    /// appended to m_redBoxCheck, which is not cleared here, so each call adds the rows again.
    /// </summary>
    internal static void Init()
    {
        // The handlers cover, in order: stage data, battle result, per-stage counts, shared
        // counts, chapter list, single chapter, star box, checkpoint box, data invalidation and
        // challenge times.
        Network.Register(1539, new Network.NetworkMessageCallBack(OnPlayerDuplicateData));
        Network.Register(1543, new Network.NetworkMessageCallBack(OnDuplicateResult));
        Network.Register(1550, new Network.NetworkMessageCallBack(OnDupUpdatePointTime));
        Network.Register(1551, new Network.NetworkMessageCallBack(OnDupUpdateShareTime));
        Network.Register(1537, new Network.NetworkMessageCallBack(OnGetChapterInfo));
        Network.Register(1554, new Network.NetworkMessageCallBack(OnChapterInfo));
        Network.Register(1547, new Network.NetworkMessageCallBack(OnGetStarBox));
        Network.Register(1556, new Network.NetworkMessageCallBack(OnGetCheckPointBox));
        Network.Register(1561, new Network.NetworkMessageCallBack(OnDupDataNeedUpdate));
        Network.Register(1565, new Network.NetworkMessageCallBack(OnDupStageTime));
        // The pending navigation state is reset, so the first stage packet cannot trigger a page
        // from an earlier request.
        m_uRequestChapter = 0;
        m_RequestStage = null;
        // Only rows of the checkpoint table with a non-empty last column are kept; these rows are
        // the ones used for the reward-box red-dot check.
        CSVReader reader = new CSVReader("config/dup_check_point.csv");
        while (reader.NextLine())
        {
            // A fresh row object is built for every line and is kept only when the row qualifies,
            // so no two entries share an object.
            redBoxCheck tmp = new redBoxCheck();
            tmp.uStateuID = reader.NextUInt();
            tmp.uParentChapterID = reader.NextUInt();
            // The table columns must be read in order even when unused, because the reader is
            // positional.
            string str = reader.NextString();
            int n = reader.NextInt();
            string box = reader.NextString();
            string reward_id = reader.NextString();
            uint ratio = reader.NextUInt();
            string icon_bg = reader.NextString();
            if (icon_bg != "" )
            {
                // The stored reward string is the last column, not the box column read a few lines
                // earlier.
                tmp.boxreward = icon_bg;
                m_redBoxCheck.Add(tmp);
            }
            tmp = null;        
        }
    }
    
    /// <summary>
    /// Point-box red-dot flag per chapter. Entries come from chapter packets through SetChapterInfo
    /// and from first-star battle results, and OnGetCheckPointBox recomputes them.
    /// </summary>
    internal class ChapterRedInfo
    {
        internal uint m_chapterID = 0;
        internal bool CanGetPointBox = false;
    }
    internal static List<stChapterInfo> m_stChapterInfo = new List<stChapterInfo>();
    internal static List <ChapterRedInfo> m_ChapterRedInfo = new List<ChapterRedInfo>();

    /// <summary>
    /// One checkpoint-table row: the stage, its parent chapter and the non-empty last column.
    /// OnGetCheckPointBox compares rows of the same chapter against each other.
    /// </summary>
    internal class redBoxCheck
    {
        internal uint uStateuID = 0;
        internal uint uParentChapterID = 0;
        internal string boxreward = null;
    }

    /// <summary>
    /// Filled only by Init. OnGetCheckPointBox scans it pairwise to decide whether a chapter's dot
    /// stays on after a box is claimed.
    /// </summary>
    internal static List<redBoxCheck> m_redBoxCheck = new List<redBoxCheck>() ;

    /// <summary>
    /// Resets session progress. The checkpoint rows loaded by Init and the chapter dot list are
    /// kept.
    /// </summary>
    internal static void Clear()
    {
        m_TiaozhanTime.m_UsedCountLimit = 0;
        m_TiaozhanTime.m_UsedBuyCount = 0;
        m_TiaozhanTime.m_ExtraCount = 0;
        // Clearing the chapter list drops every stage record as well, so lookups by ID return null
        // until fresh packets rebuild the chapters.
        m_ListChapter.Clear();
        m_ListNextPoint.Clear();
        m_uRequestChapter = 0;
        m_RequestStage = null;
    }

    /// <summary>
    /// Adds the node once, at point index 0. Nodes already in the list, or with a null or empty
    /// point array, are skipped.
    /// </summary>
    internal static void AddNextPoint(Duplicate.Node node)
    {
        // The duplicate check runs first, so a node already in the list returns before its point
        // array is looked at.
        for (int i = m_ListNextPoint.Count - 1; i >= 0; i--)
        {
            if (m_ListNextPoint[i].m_Node == node)
            {
                return;
            }
        }
        if (node.m_vPoint == null || node.m_vPoint.Length == 0)
        {
            return;
        }
        NextPointInfo info = new NextPointInfo();
        info.m_Node = node;
        info.m_nPointIndex = 0;
        m_ListNextPoint.Add(info);
    }

    /// <summary>
    /// Handles one chapter's stage list. It creates or reuses the chapter record, copies each
    /// stage's stars, box flag and counts, and refreshes the fight page. When this is the chapter
    /// the client requested, it then opens the matching page.
    /// </summary>
    private static void OnPlayerDuplicateData(GaldevioPacket packet)
    {
        SC_GetCheckPoints msg = new SC_GetCheckPoints(packet);
        ChapterInfo chapter = CreateChapterInfo(msg.ChapterID);

        // This remembers the highest normal chapter ID seen. Hard and daily chapters simply take
        // whichever chapter arrived last.
        if( chapter.m_Chapter.m_NodeType == Duplicate.NodeType.ChapterNormal )
        {
            // For example, receiving normal chapters 11003 and then 11002 leaves 11003 stored.
            // CheckStageCanFight then treats every stage of 11002 as fightable.
            if( m_normalLastChapter == null || m_normalLastChapter.m_uID < chapter.m_Chapter.m_uID )
            {
                m_normalLastChapter = chapter.m_Chapter;
            }
        }
        else if( chapter.m_Chapter.m_NodeType == Duplicate.NodeType.ChapterHard )
        {
            m_hardLastChapter = chapter.m_Chapter;
        }
        else if( chapter.m_Chapter.m_NodeType == Duplicate.NodeType.ChapterRichang )
        {
            m_dailyChapter = chapter.m_Chapter;
        }

        // Setting this flag makes OnDuplicateResult recount this chapter's totals from its stages
        // from now on.
        chapter.m_bRequested = true;
        // Only stages that already exist as records can be filled, so this loop depends on
        // CreateChapterInfo having built a record for every StageNormal stage.
        for (int i = 0; i < msg.Container.Count; i++)
        {
            stGetCheckPointInfo info = msg.Container[i];
            StageInfo stage = GetStageInfo(chapter, info.DefineID);
            // Stages the server reports that are not StageNormal entries of this chapter are
            // ignored.
            if (stage == null)
            {
                continue;
            }
            // This packet carries no extra count, so m_uExtraCount keeps whatever value
            // OnDupUpdatePointTime last wrote.
            stage.m_uStar = info.Star;
            stage.m_bItemboxOpened = info.TakeBoxReward;
            stage.m_uUsedBuyCount = info.UsedBuyCount;
            stage.m_uUsedCountLimit = info.UsedCountLimit;
        }

        // The fight page refreshes for every chapter packet, before the navigation decision, so it
        // shows the new data even when no page is opened.
        if (IGameUI<FubenFight>.Instance(false) != null)
        {
            IGameUI<FubenFight>.Instance(false).RefreshPage();
        }

        // Only the chapter the client asked for triggers navigation. Other chapters' data just
        // refreshes the fight page.
        if (m_uRequestChapter == msg.ChapterID)
        {
            // While the jump panel is open, the pending request is left set and no page is shown.
            if (IGameUI<FubenFightJump>.Instance(false) != null)
            {
                return;
            }
            // In one-key-get mode the chapter goes to that panel along with the chapter page's
            // current box effect. The return comes before the pending request is cleared, so the
            // request stays set.
            if (FubenOneKeyGet.IS_ONEKEY_GET)
            {
                IGameUI<FubenOneKeyGet>.Instance().ShowUI(chapter.m_Chapter,IGameUI<FubenChapter>.Instance(false).m_curBoxEfc);
                return;
            }
            // In auto-battle (Guaji) mode control passes to GuajiManager.GotoStage instead of the
            // stage page, and the pending request is not cleared on this path.
            if (GuajiManager.m_isGuajiIng == true)
            {
                GuajiManager.GotoStage();
            }
            else
            {
                // The pending request is cleared before the stage page opens, so a later packet
                // for the same chapter will not open it again.
                m_uRequestChapter = 0;
                if (m_RequestStage != null)
                {
                    // If a specific stage was requested, its parent chapter is shown rather than
                    // the chapter in this message.
                    IGameUI<FubenMain>.Instance().ShowStage(m_RequestStage.m_Parent);
                }
                else
                {
                    IGameUI<FubenMain>.Instance().ShowStage(chapter.m_Chapter);
                }
            }
        }
        return;
    }

    /// <summary>
    /// Applies a battle result. It raises the stage's stars, sets the dots and next-point markers
    /// on a first clear, and rebuilds the chapter totals. It then opens the win or loss screen by
    /// battle type and chapter type, and finally re-evaluates the guides. All state changes happen
    /// before any screen opens, so the screens and guide checks see the new stars.
    /// </summary>
    private static void OnDuplicateResult(GaldevioPacket packet)
    {
        // During a replay the result packet is queued on the battle message list, so none of the
        // star, reward-box or guide state below changes until the replay hands it back.
        if (AIReplayManager.m_bReplaying)
        {
            BattleManager.m_ListMessage.Add(packet);
            return;
        }

        SC_DupResult dupResult = new SC_DupResult(packet);

        // Looked up by ID across every cached chapter. It is null when the stage's chapter was
        // never cached or was removed by Clear.
        StageInfo stageInfo = GetStageInfo(dupResult.DefineID);
        // A stage whose chapter is not cached has no record; the daily and loss screens need none.
        if (stageInfo == null && dupResult.WinFlag && BattleManager.m_BattleType != BattleManager.EBattleType.DupDaily)
        {
            return;
        }

        // The pre-result star count goes into the static m_OldStarCount for other code to read,
        // and is also copied locally for the new-chapter checks further down.
        m_OldStarCount = stageInfo != null ? stageInfo.m_uStar : 0;

        //save old star count
        uint oldStarCount = m_OldStarCount;

        // Stars only ever rise: a result with the same or fewer stars than already stored leaves
        // the record, the dots and the next-point list untouched.
        if (stageInfo != null && dupResult.Star > stageInfo.m_uStar )
        {
            if( stageInfo.m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal ||
                stageInfo.m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
            {
                // Only normal and hard chapters record the star gain for the star animation; for
                // example, going from 1 to 3 stars stores 2 here along with the stage.
                m_moveStarNum = dupResult.Star - stageInfo.m_uStar;
                m_moveStarStageInfo = stageInfo;
            }

            // The two branches differ in what a first clear adds. A stage going from 0 to any
            // stars also turns on a chapter dot and adds next-point markers for the stage's owner
            // node and for the next stage.
            if (stageInfo.m_uStar != 0)
            {
                if (stageInfo.m_uStar < dupResult.Star)
                {
                    stageInfo.m_uStar = dupResult.Star;
                }
            }
            else
            {
                stageInfo.m_uStar = dupResult.Star;
                if (stageInfo.m_uStar != 0)
                {
                    // The owner's parent chapter is the one whose point-box dot is set, and the
                    // owner node itself is then added as a next point.
                    Duplicate.StageItem stageItem = Duplicate.GetStageItem(stageInfo.m_Stage);
                    if (stageItem != null)
                    {
                        bool setdata = false;
                        // Every existing entry for the owner's parent chapter has its point-box
                        // flag turned on.
                        for (int i = 0; i < m_ChapterRedInfo.Count; ++i)
                        {
                            if (m_ChapterRedInfo[i].m_chapterID == stageItem.m_Owner.m_Parent.m_uID)
                            {
                                m_ChapterRedInfo[i].CanGetPointBox = true;
                            }
                            else
                            {
                                setdata = true;
                            }
                        }


                        if (setdata)
                        {
                            ChapterRedInfo rInfo = new ChapterRedInfo();
                            rInfo.m_chapterID = stageItem.m_Owner.m_Parent.m_uID;
                            rInfo.CanGetPointBox = true;
                            m_ChapterRedInfo.Add(rInfo);
                        }

                        AddNextPoint(stageItem.m_Owner);
                    }

                    // The next stage gets a marker only if it has no stars yet, so replaying an
                    // old stage never adds a marker for a stage that is already cleared.
                    Duplicate.Stage next = Duplicate.GetNextStage(stageInfo.m_Stage);
                    if (next != null)
                    {
                        StageInfo stageNext = GetStageInfo(next);
                        if (stageNext != null && stageNext.m_uStar == 0)
                        {
                            AddNextPoint(next);
                        }
                    }
                }
            }
        }

        // The totals are rebuilt from the per-stage stars, not adjusted by a delta. For example,
        // stages with 3, 2 and 0 stars give a received-star count of 5 and a pass count of 2.
        ChapterInfo chapter = stageInfo != null ? GetChapterInfo(stageInfo.m_Stage.m_Parent.m_uID) : null;
        // Chapters whose stage data was never requested keep the totals the server sent, except
        // Zhuanji chapters, which are always rebuilt here.
        if (chapter != null && (chapter.m_bRequested || chapter.m_Chapter.m_NodeType == Duplicate.NodeType.ChapterZhuanji))
        {
            // Both totals are zeroed first because the loop adds every stage's stars; without the
            // reset the stars would be counted twice.
            chapter.m_TotalPassCount = 0;
            chapter.m_ReceivedStar = 0;

            for (int i = chapter.m_Stage.Count - 1; i >= 0; i--)
            {
                chapter.m_ReceivedStar += chapter.m_Stage[i].m_uStar;
                if (chapter.m_Stage[i].m_uStar != 0)
                {
                    chapter.m_TotalPassCount++;
                }
            }
        }


        // m_bWin is set for both outcomes before any result screen opens.
        BattleManager.m_bWin = dupResult.WinFlag;
        if (dupResult.WinFlag)
        {
            // The daily screen is chosen by battle type, not chapter type, so a daily win is shown
            // even when the stage has no cached record.
            if (BattleManager.m_BattleType == BattleManager.EBattleType.DupDaily)
            {
                IGameUI<BattleWinDailyDup>.Instance().ShowBattleResult(dupResult.Star, dupResult.Exp, dupResult.Coins
                    , dupResult.Items, dupResult.FacSkillAddExp);
            }
            else if (stageInfo.m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterTiaozhan ||
            stageInfo.m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterZhuanji)
            {
                IGameUI<BattleWinDuplicate>.Instance().ShowBattleResult(stageInfo.m_Stage, dupResult.Star, dupResult.Exp,
                    dupResult.Coins, dupResult.Items, stageInfo.m_Stage.m_Parent.m_NodeType, dupResult.FacSkillAddExp);
                // A reward rate of exactly 2 sets the double-reward flag; any other rate clears
                // it, so the flag always reflects only the latest result.
                if (dupResult.RewardRate == 2)
                {
                    ActivityManage.m_DupFanBei = true;
                }
                else
                {
                    ActivityManage.m_DupFanBei = false;
                }
                // Guide triggers are tied to fixed stage IDs. Stage 102 completes guides 4 and 51
                // and stage 105 completes guide 15, and both then restart list 0; each fires only
                // while its guide still exists.
                if (stageInfo.m_Stage.m_uID == 102 && GuideManager.GuideExist(4))
                {
                    GuideManager.CompleteGuide(4);
                    GuideManager.CompleteGuide(51);
                    GuideManager.StartGuideList(0, false);
                }
                else
                    if (stageInfo.m_Stage.m_uID == 105 && GuideManager.GuideExist(15))
                    {
                        GuideManager.CompleteGuide(15);
                        GuideManager.StartGuideList(0, false);
                    }

                // A first clear of the last stage in the chapter's stage list sets the new-chapter
                // tag. The check compares against the stars saved before this result was applied.
                if (oldStarCount == 0 && stageInfo.m_Stage.m_uID == stageInfo.m_Stage.m_Parent.m_ListStage[stageInfo.m_Stage.m_Parent.m_ListStage.Count - 1].m_uID)
                {
                    m_newChapterTag = true;
                }
            }
            else
            {
                IGameUI<BattleWinDuplicate>.Instance().ShowBattleResult(stageInfo.m_Stage, dupResult.Star, dupResult.Exp, dupResult.Coins,
                                     dupResult.Items, stageInfo.m_Stage.m_NodeType, dupResult.FacSkillAddExp);
                if (dupResult.RewardRate == 2)
                {
                    ActivityManage.m_DupFanBei = true;
                }
                else
                {
                    ActivityManage.m_DupFanBei = false;
                }
                if (stageInfo.m_Stage.m_uID == 102 && GuideManager.GuideExist(4))
                {
                    GuideManager.CompleteGuide(4);
                    GuideManager.CompleteGuide(51);
                    GuideManager.StartGuideList(0, false);
                }
                else
                    if (stageInfo.m_Stage.m_uID == 105 && GuideManager.GuideExist(15))
                    {
                        GuideManager.CompleteGuide(15);
                        GuideManager.StartGuideList(0, false);
                    }
                    else
                        if( stageInfo.m_Stage.m_uID == 201 && GuideManager.GuideExist(161) )
                        {
                            GuideManager.CompleteGuide(161);
                            GuideManager.StartGuideList(0, false);
                        }


                // Same first-clear check as the challenge branch. The chapter's full stage list is
                // used, so the stage must be the last configured node, not merely the last
                // StageNormal record.
                if (oldStarCount == 0 && stageInfo.m_Stage.m_uID == stageInfo.m_Stage.m_Parent.m_ListStage[stageInfo.m_Stage.m_Parent.m_ListStage.Count - 1].m_uID)
                {
                    m_newChapterTag = true;
                }
            }
        }
        else
        {
            // A loss picks the loss-screen type only from whether the battle was a daily one, and
            // the star value is passed through unchanged.
            if (BattleManager.m_BattleType == BattleManager.EBattleType.DupDaily)
            {
                IGameUI<BattleAllLose>.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_1, dupResult.Star);
            }
            else
            {
                IGameUI<BattleAllLose>.Instance().ShowBattleResultByType(BATTLEALLLOSE_TYPE.BATTLEALLLOSE_TYPE_2, dupResult.Star);
            }
        }
        // The guide list is re-evaluated after every result, whether won or lost, and after the
        // result screen has been opened.
        UpdateGuideList();
    }

    /// <summary>
    /// Overwrites one stage's counters with the server's values. Packets for stages that are not
    /// cached are dropped without refreshing any page.
    /// </summary>
    private static void OnDupUpdatePointTime(GaldevioPacket packet)
    {
        SC_DupUpdatePointTime response = new SC_DupUpdatePointTime(packet);

        StageInfo stageInfo = GetStageInfo(response.DefineID);
        if (stageInfo != null)
        {
            stageInfo.m_uUsedBuyCount = response.UsedBuyCount;
            stageInfo.m_uUsedCountLimit = response.UsedCountLimit;
            stageInfo.m_uExtraCount = response.ExtraCount;
            // The purchase tip shows only when the packet's isBuyTime flag is set. A plain count
            // update changes the numbers silently.
            if (response.isBuyTime)
            {
                TipsManage.ShowTips(string.Format(StringManager.GetString("CHONGZHIFUBEN")), 2.0f);
            }
            if (IGameUI<FubenFightJump>.Instance(false) != null)
            {
                CS_GetOneDupPointTime request = new CS_GetOneDupPointTime();
                request.DefineID = IGameUI<FubenFightJump>.Instance(false).m_Config.m_uID;
                // After a count change, if the jump panel is open, the client re-requests that
                // panel's stage so its counts match.
                request.Type = (byte)IGameUI<FubenFightJump>.Instance(false).m_Config.m_Parent.m_NodeType;
                Network.Send(request);
            }
            if (IGameUI<FubenFight>.Instance(false) != null)
            {
                IGameUI<FubenFight>.Instance(false).RefreshPage();
            }
        }
    }
    private static void OnDupUpdateShareTime(GaldevioPacket packet)
    {
        SC_DupUpdateShareTime response = new SC_DupUpdateShareTime(packet);

        // Only shared type 4 updates the challenge counters; other types only show the purchase
        // tip.
        if (response.Type == 4)
        {
            m_TiaozhanTime.m_UsedBuyCount = response.UsedBuyCount;
            m_TiaozhanTime.m_UsedCountLimit = response.UsedCountLimit;
            m_TiaozhanTime.m_ExtraCount = response.ExtraCount;
        }
        if (response.isBuyTime)
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("CHONGZHIFUBEN")), 2.0f);
        }
    }

    /// <summary>
    /// Returns the existing record when there is one, so server updates never duplicate a chapter.
    /// Returns null when the chapter is not in the configuration.
    /// </summary>
    private static ChapterInfo CreateChapterInfo(uint uID)
    {
        ChapterInfo chapter = GetChapterInfo(uID);
        if (chapter != null)
        {
            return chapter;
        }

        Duplicate.Chapter dupChapter = Duplicate.GetChapter(uID);
        if (dupChapter == null)
        {
            return null;
        }
        chapter = new ChapterInfo();
        chapter.m_Chapter = dupChapter;

        // All three box flags start closed; SetChapterInfo and OnGetStarBox later mark the claimed
        // ones.
        chapter.m_bBoxOpened[0] = chapter.m_bBoxOpened[1] = chapter.m_bBoxOpened[2] = false;

        //加入普通stage
        int nStageCount = dupChapter.m_ListStage.Count;
        // Only StageNormal nodes become StageInfo records, so stage indexes here can differ from
        // indexes in the configuration's stage list.
        for (int i = 0; i < nStageCount; ++i)
        {
            if (dupChapter.m_ListStage[i].m_NodeType == Duplicate.NodeType.StageNormal)
            {
                StageInfo info = new StageInfo();
                info.m_Stage = (Duplicate.Stage)dupChapter.m_ListStage[i];
                chapter.m_Stage.Add(info);
            }
        }
        // The record joins the shared list before it is returned, so the next GetChapterInfo for
        // this ID finds it instead of building a second one.
        m_ListChapter.Add(chapter);

        return chapter;
    }

    /// <summary>
    /// Replaces the dot entry for this chapter in place, or appends it when it is missing, so there
    /// is at most one entry per chapter from this path.
    /// </summary>
    private static ChapterInfo SetChapterInfo(stChapterInfo stInfo)
    {
        ChapterRedInfo tmp = new ChapterRedInfo();
        tmp.m_chapterID = stInfo.DefineID;
        tmp.CanGetPointBox = stInfo.CanGetPointBox;

        // The empty-list branch and the not-found branch both append, so the result is the same as
        // one search followed by an append.
        if (m_ChapterRedInfo.Count != 0)
        {
            bool binitinfo = false;
            for (int i = 0; i < m_ChapterRedInfo.Count; ++i)
            {
                if (m_ChapterRedInfo[i].m_chapterID == stInfo.DefineID)
                {
                    m_ChapterRedInfo[i] = tmp;
                    binitinfo = true;
                }
            }
            if (!binitinfo)
            {
                m_ChapterRedInfo.Add(tmp);
            }
        }
        else
        {
            m_ChapterRedInfo.Add(tmp);
        }
        // Server totals overwrite any totals OnDuplicateResult rebuilt earlier. They stay in place
        // until the next result recounts the chapter.
        ChapterInfo chapter = CreateChapterInfo(stInfo.DefineID);
        chapter.m_ReceivedStar = stInfo.ReceivedStar;
        chapter.m_TotalPassCount = stInfo.TotalPassCount;
        // Each opened-box flag is matched by its star threshold, not by its position. Thresholds
        // the chapter does not define are skipped.
        for (int i = stInfo.StarEncList.Count - 1; i >= 0; i--)
        {
            DupStarEncInfo enc = stInfo.StarEncList[i];
            for (int j = chapter.m_Chapter.m_ListStarReward.Count - 1; j >= 0; j--)
            {
                if (chapter.m_Chapter.m_ListStarReward[j].m_uStar == enc.StarLimit)
                {
                    // The box index is the index in the star-reward list, so the list must hold no
                    // more than the three slots in m_bBoxOpened.
                    chapter.m_bBoxOpened[j] = enc.Received;
                    break;
                }
            }
        }
        return chapter;
    }

    /// <summary>
    /// Applies every chapter entry through SetChapterInfo in packet order. The first loop only
    /// writes a debug log and changes no state.
    /// </summary>
    private static void OnGetChapterInfo(GaldevioPacket packet)
    {
        SC_GetChapters msg = new SC_GetChapters(packet);
        int count = msg.Container.Count;
        for (int j = 0; j < msg.Container.Count; j++)
        {
            if (msg.Container[j].DefineID == 14008)
            {
                Debug.Log("赫拉的消息");
            }
        }
        for (int i = 0; i < count; i++)
        {
            SetChapterInfo(msg.Container[i]);
        }
    }

    /// <summary>
    /// Single-chapter form of the chapter-list packet. Besides updating the chapter, it adds the
    /// chapter node as a next point.
    /// </summary>
    private static void OnChapterInfo(GaldevioPacket packet)
    {
        SC_ChapterInfo msg = new SC_ChapterInfo(packet);
        ChapterInfo chapter = SetChapterInfo(msg.data);
        // The chapter node itself is added as a next point; AddNextPoint ignores it if it has no
        // points or is already listed.
        AddNextPoint(chapter.m_Chapter);
    }

    /// <summary>
    /// Shows the claimed star-box rewards, marks the box whose threshold equals the claimed star
    /// count, and refreshes the open chapter panels and the guides. It then rechecks the
    /// chapter-list dot.
    /// </summary>
    private static void OnGetStarBox(GaldevioPacket packet)
    {
        SC_DupStarEnc response = new SC_DupStarEnc(packet);
        // The chapter is looked up before the rewards are shown, but the box is marked opened only
        // when the chapter record exists.
        ChapterInfo chapter = GetChapterInfo(response.DefineID);
        if (response != null)
        {
            // The same rewards are built twice, once for each display. One-key-get mode uses the
            // static UIGetRewards display, and normal mode uses the action panel.
            List<UIGetRewardsForAction.RewardInfo> list = new List<UIGetRewardsForAction.RewardInfo>();
            List<UIGetRewards.RewardInfo> listrewards = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < response.List.Count; i++)
            {
                UIGetRewardsForAction.RewardInfo info = new UIGetRewardsForAction.RewardInfo();
                UIGetRewards.RewardInfo infos = new UIGetRewards.RewardInfo();

                info.id = response.List[i].DefineID;
                info.num = response.List[i].Count;
                info.itemtype = (byte)response.List[i].RewardType;
                list.Add(info);

                infos.id = response.List[i].DefineID;
                infos.num = response.List[i].Count;
                infos.itemtype = (byte)response.List[i].RewardType;
                listrewards.Add(infos);
            }
            if (FubenOneKeyGet.IS_ONEKEY_GET)
            {
                UIGetRewards.ShowResult(listrewards);
                if (IGameUI<FubenOneKeyGet>.Instance(false) != null)
                {
                    IGameUI<FubenOneKeyGet>.Instance(false).CheckRewards();
                }
            }
            else
            {
                IGameUI<UIGetRewardsForAction>.Instance().ShowResult(list);
            }

        }
        if (chapter != null)
        {
            for (int i = 0; i < chapter.m_Chapter.m_ListStarReward.Count; i++)
            {
                // The opened box is found by matching the claimed star threshold against the
                // chapter's star-reward list.
                if (chapter.m_Chapter.m_ListStarReward[i].m_uStar == response.Star)
                {
                    chapter.m_bBoxOpened[i] = true;
                    break;
                }
            }
            // Each panel is refreshed only when Instance(false) returns one.
            if (IGameUI<FubenItem>.Instance(false) != null)
            {
                IGameUI<FubenItem>.Instance(false).UpdateStarItem(chapter, response.Star);
            }
        
            if (IGameUI<FubenStageBottom>.Instance(false) != null)
            {
                IGameUI<FubenStageBottom>.Instance(false).UpdateState(chapter);
            }
            // Claiming the 5-star box of chapter 11001 completes guide 12, then starts lists 0 and
            // 13, and returns before the dot refresh below.
            if (chapter.m_Chapter.m_uID == 11001 && response.Star == 5)
            {
                GuideManager.CompleteGuide(12);
                GuideManager.StartGuideList(0, false);
                GuideManager.StartGuideList(13, false);
                return;
            }
            else
            {
                UpdateGuideList();
            }
        }
        // Reached when the chapter is not cached and after UpdateGuideList, so the chapter-list
        // dot is rechecked in both cases. Only the chapter 11001 guide path returns early.
        if (IGameUI<FubenBottomChapter>.Instance(false) != null)
        {
            IGameUI<FubenBottomChapter>.Instance(false).checkRedPoint();
        }
    }
    /// <summary>
    /// Writes each entry's challenge time into m_uUsedCountLimit of every matching stage. The work
    /// grows with entries times cached stages, and no page is refreshed afterwards.
    /// </summary>
    private static void OnDupStageTime(GaldevioPacket packet)
    {
        SC_PointsTime response = new SC_PointsTime(packet);
        if (response != null)
        {
            List<stDupsChallengeTime> t = response.challengeTimes;
            for (int i = 0; i < t.Count; ++i)
            {
                // Each challenge-time entry is matched to every stage with the same ID across all
                // cached chapters. IDs with no match are ignored.
                for (int j = 0; j < m_ListChapter.Count; ++j)
                {
                    for (int k = 0; k < m_ListChapter[j].m_Stage.Count; ++k)
                    {
                        if (t[i].dupID == m_ListChapter[j].m_Stage[k].m_Stage.m_uID)
                        {
                            m_ListChapter[j].m_Stage[k].m_uUsedCountLimit = t[i].challengeTime;
                            
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raises m_DupDataUpdate, clears every chapter's requested flag and refreshes the fight page.
    /// Chapter records and stars stay cached, so lookups keep working with the old values.
    /// </summary>
    private static void OnDupDataNeedUpdate(GaldevioPacket packet)
    {
        SC_DupDataNeedUpdate response = new SC_DupDataNeedUpdate(packet);

        if (response != null)
        {
            // Marking every chapter as not requested stops result handling from recounting stale
            // stage data until fresh stage data arrives.
            m_DupDataUpdate = true;
            for (int i = 0; i < m_ListChapter.Count; i++)
            {
                m_ListChapter[i].m_bRequested = false;
            }
            if (IGameUI<FubenFight>.Instance(false) != null)
            {
                IGameUI<FubenFight>.Instance(false).RefreshPage();
            }
        }

        // This sits outside the null check, so an open jump panel has dealPage called for every
        // such packet.
        if (IGameUI<FubenFightJump>.Instance(false) != null)
        {
            IGameUI<FubenFightJump>.Instance(false).dealPage();
        }
    }
    /// <summary>
    /// Shows a stage's item-box rewards, marks the box as opened, and recomputes the parent
    /// chapter's point-box dot from the checkpoint table.
    /// </summary>
    private static void OnGetCheckPointBox(GaldevioPacket packet)
    {
        SC_GetCheckPointBox response = new SC_GetCheckPointBox(packet);
        if (response != null)
        {
            List<UIGetRewardsForAction.RewardInfo> list = new List<UIGetRewardsForAction.RewardInfo>();
            List<UIGetRewards.RewardInfo> listrewards = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < response.List.Count; i++)
            {
                UIGetRewardsForAction.RewardInfo info = new UIGetRewardsForAction.RewardInfo();
                UIGetRewards.RewardInfo infos = new UIGetRewards.RewardInfo();

                info.id = response.List[i].DefineID;
                info.num = response.List[i].Count;
                info.itemtype = (byte)response.List[i].RewardType;
                list.Add(info);
                infos.id = response.List[i].DefineID;
                infos.num = response.List[i].Count;
                infos.itemtype = (byte)response.List[i].RewardType;
                listrewards.Add(infos);
            }
            if (FubenOneKeyGet.IS_ONEKEY_GET)
            {
                UIGetRewards.ShowResult(listrewards);
                if (IGameUI<FubenOneKeyGet>.Instance(false) != null)
                {
                    IGameUI<FubenOneKeyGet>.Instance(false).CheckRewards();
                }
            }
            else
            {
                IGameUI<UIGetRewardsForAction>.Instance().ShowResult(list);
            }
        }

        // The box flag is set before the red-dot recheck below, so the stage just claimed is seen
        // as opened.
        StageInfo stageTem = GetStageInfo(response.DefineID);
        if (stageTem != null)
        {
            stageTem.m_bItemboxOpened = true;

            if (IGameUI<FubenStage>.Instance(false) != null)
            {
                IGameUI<FubenStage>.Instance(true).OnStageItemBoxOpened(stageTem);
            }
        }
        //领取完宝箱，是否需要小红点恢复
        bool canGetReward = false;
        // The dot stays on only if another box stage in the same chapter has stars while its
        // owner's box is still unopened; otherwise it turns off.
        for (int j = 0; stageTem != null && j < m_redBoxCheck.Count; ++j)
        {
            // The claimed stage must itself be a table row. If it is not, canGetReward stays false
            // and the chapter's dot is switched off below.
            if (stageTem.m_Stage.m_uID == m_redBoxCheck[j].uStateuID)
            {      
                for (int k = 0; k < m_redBoxCheck.Count; ++k)
                {
                    if (stageTem.m_Stage.m_uID != m_redBoxCheck[k].uStateuID && stageTem.m_Stage.m_Parent.m_uID == m_redBoxCheck[k].uParentChapterID )
                    {
                        Duplicate.StageItem stageItem = Duplicate.GetStageItem(Duplicate.GetChapterStage(m_redBoxCheck[k].uStateuID));
                        StageInfo ownerInfo = GetStageInfo(stageItem.m_Owner);
                        if (ownerInfo != null)
                        {
                            StageInfo boxStage = GetStageInfo(m_redBoxCheck[k].uStateuID);
                            if (!ownerInfo.m_bItemboxOpened && boxStage.m_uStar != 0)
                            {
                                canGetReward = true;
                            }
                        }
                    }
                }
            }           
        }
        // With no cached stage both loops are skipped, so the chapter dots keep their values and
        // only the chapter-list panel is rechecked.
        for (int i = 0; stageTem != null && i < m_ChapterRedInfo.Count; ++i)
        {
            if (m_ChapterRedInfo[i].m_chapterID == stageTem.m_Stage.m_Parent.m_uID)
            {
                m_ChapterRedInfo[i].CanGetPointBox = canGetReward;
            }
          
        }
        if (IGameUI<FubenBottomChapter>.Instance(false) != null)
        {
            IGameUI<FubenBottomChapter>.Instance(false).checkRedPoint();
        }
    }

    /// <summary>
    /// Linear search by chapter ID that returns the first matching record. It returns null when the
    /// chapter was never cached or Clear has run since.
    /// </summary>
    internal static ChapterInfo GetChapterInfo(uint uID)
    {
        for (int i = 0; i < m_ListChapter.Count; i++)
        {
            if (m_ListChapter[i].m_Chapter.m_uID == uID)
            {
                return m_ListChapter[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Searches one chapter only. It returns null when the stage is not a StageNormal entry there.
    /// </summary>
    internal static StageInfo GetStageInfo(ChapterInfo chapter, uint uStage)
    {
        for (int i = chapter.m_Stage.Count - 1; i >= 0; i--)
        {
            if (chapter.m_Stage[i].m_Stage.m_uID == uStage)
            {
                return chapter.m_Stage[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Looks only inside the stage's parent chapter and returns null when that chapter is not
    /// cached.
    /// </summary>
    internal static StageInfo GetStageInfo(Duplicate.Stage stage)
    {
        ChapterInfo chapter = GetChapterInfo(stage.m_Parent.m_uID);

        if (chapter != null)
        {
            return GetStageInfo(chapter, stage.m_uID);
        }

        return null;
    }
    /// <summary>
    /// Searches every cached chapter from last to first. The first match wins if an ID repeats.
    /// </summary>
    internal static StageInfo GetStageInfo(uint uID)
    {
        for (int i = m_ListChapter.Count - 1; i >= 0; i--)
        {
            ChapterInfo chapter = m_ListChapter[i];

            for (int j = chapter.m_Stage.Count - 1; j >= 0; j--)
            {
                if (chapter.m_Stage[j].m_Stage.m_uID == uID)
                {
                    return chapter.m_Stage[j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first stage without stars. It falls back to the first configured stage when the
    /// chapter is not cached, and returns null when every stage has stars.
    /// </summary>
    internal static Duplicate.Stage GetLastValidStage(Duplicate.Chapter chapter)
    {
        // For an uncached chapter the first configured node is cast to Stage, so that node must be
        // a stage.
        ChapterInfo dupChapter = GetChapterInfo(chapter.m_uID);
        if (dupChapter == null)
        {
            return (Duplicate.Stage)chapter.m_ListStage[0];
        }
        int nStageCount = dupChapter.m_Stage.Count;
        // Scanning in order means that for stars 3, 0, 2 the second stage is returned, even though
        // the third has stars.
        for (int i = 0; i < nStageCount; ++i)
        {
            if (dupChapter.m_Stage[i].m_uStar == 0)
            {
                return dupChapter.m_Stage[i].m_Stage;
            }
        }
        return null;
    }

    /// <summary>
    /// A stage is open if it has stars or the previous stage has stars. The first stage is open
    /// only if the previous chapter is complete.
    /// </summary>
    internal static bool StageValid(Duplicate.Stage stage)
    {
        ChapterInfo chapter = GetChapterInfo(stage.m_Parent.m_uID);
        if (chapter == null)
        {
            return false;
        }
        int nStageCount = chapter.m_Stage.Count;
        // For example, with stars 3, 0, 0 the first stage is open because it has stars and the
        // second because its predecessor has stars. The third is closed.
        for (int i = 0; i < nStageCount; ++i)
        {
            if (chapter.m_Stage[i].m_Stage.m_uID == stage.m_uID)
            {
                if (chapter.m_Stage[i].m_uStar != 0)
                {
                    return true;
                }
                if (i > 0 && chapter.m_Stage[i - 1].m_uStar != 0)
                {
                    return true;
                }
                // Only index 0 reaches the chapter check. Any other stage whose predecessor has no
                // stars is closed.
                if (i == 0 && PreviousComplte(stage.m_Parent) == true)
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the highest chapter ID of the given type among cached chapters, or null when none is
    /// cached.
    /// </summary>
    internal static Duplicate.Chapter GetCurrentChapter(Duplicate.NodeType nodeType)
    {
        // For example, cached normal chapters 11002 and 11004 give 11004 whatever order they
        // arrived in.
        Duplicate.Chapter result = null;
        for (int i = m_ListChapter.Count - 1; i >= 0; i--)
        {
            ChapterInfo chapter = m_ListChapter[i];
            if (chapter.m_Chapter.m_NodeType == nodeType)
            {
                if (result == null || chapter.m_Chapter.m_uID > result.m_uID)
                {
                    result = chapter.m_Chapter;
                }
            }
        }

        return result;
    }

    internal static Duplicate.Chapter GetPreChapterNotComplete(Duplicate.Chapter chapter)
    {
        // Returns the previous chapter when it is uncached or short of full stars, and null
        // otherwise. For example, a chapter with 8 children needs 24 stars in its pre-chapter. A
        // chapter with no configured pre-chapter returns null.
        Duplicate.Chapter pre = Duplicate.GetChapter(chapter.m_uPreChapter);
        if (pre != null)
        {
            ChapterInfo entity = GetChapterInfo(pre.m_uID);
            // The threshold is three stars per child of the chapter passed in, compared against
            // the received stars of the previous chapter.
            if (entity == null || entity.m_ReceivedStar < Duplicate.GetChapterChildCount(chapter) * 3)
            {
                return pre;
            }
        }
        return null;
    }

    /// <summary>
    /// Tiaozhan chapters also need every stage of their linked pre-chapter passed. Every chapter
    /// needs its previous chapter complete.
    /// </summary>
    internal static bool PreviousComplte(Duplicate.Chapter chapter)
    {
        if (chapter.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            Duplicate.Chapter hardChapter = Duplicate.GetChapter(chapter.m_uPreChapter);
            if (hardChapter != null)
            {
                ChapterInfo entity = GetChapterInfo(hardChapter.m_uID);
                if (entity == null)
                {
                    return false;
                }
                // For example, a linked chapter with 10 configured nodes and a pass count of 9
                // keeps the challenge chapter locked.
                if (entity.m_TotalPassCount < entity.m_Chapter.m_ListStage.Count)
                {
                    return false;
                }
            }
        }
        // The general check uses GetPreviousChapter, separately from the m_uPreChapter link
        // checked above. A chapter with no previous chapter passes this check.
        Duplicate.Chapter pre = Duplicate.GetPreviousChapter(chapter);
        if (pre != null && !ChapterComplete(pre))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Delegates to the record overload, so an uncached chapter counts as incomplete.
    /// </summary>
    internal static bool ChapterComplete(Duplicate.Chapter chapter)
    {
        ChapterInfo entity = GetChapterInfo(chapter.m_uID);
        return ChapterComplete(entity);
    }

    /// <summary>
    /// An uncached chapter counts as incomplete. A chapter is complete once its pass count reaches
    /// its StageNormal count.
    /// </summary>
    internal static bool ChapterComplete(ChapterInfo chapter)
    {
        // For example, a chapter with 5 StageNormal records needs a pass count of at least 5.
        if (chapter != null && chapter.m_TotalPassCount >= chapter.m_Stage.Count)
        {
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Hard and Tiaozhan chapters depend on the role level against their open limits; every other
    /// type is always enabled.
    /// </summary>
    internal static bool ChapterEnabled(Duplicate.NodeType nodeType)
    {
        // The level comparison is inclusive, so a role exactly at the open level is enabled.
        if (nodeType == Duplicate.NodeType.ChapterHard)
        {
            OpenLimit.LimitItem limitHard = OpenLimit.GetOpenLimit(27);
            return RoleInfo.m_uLevel >= limitHard.m_nOpenLevel;
        }
        else if (nodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            OpenLimit.LimitItem limitZhanling = OpenLimit.GetOpenLimit(17);
            return RoleInfo.m_uLevel >= limitZhanling.m_nOpenLevel;
        }
        return true;
    }

    /// <summary>
    /// Shows the dot if a reached but unopened star box exists, or if a chapter with stars has its
    /// point-box flag set. Only chapters with exactly three star rewards are checked.
    /// </summary>
    internal static bool RedPointNormalChapter()
    {
        // Scans normal chapters from the last cached to the first and returns at the first reason
        // to show the dot.
        for (int i = m_ListChapter.Count - 1; i >= 0; i--)
        {
            if (m_ListChapter[i].m_Chapter.m_NodeType == Duplicate.NodeType.ChapterNormal)
            {
                ChapterInfo chapter = m_ListChapter[i];
                if (chapter.m_Chapter.m_ListStarReward.Count == 3)
                {
                    // A box lights as soon as the received stars reach its threshold, for example
                    // exactly 10 stars for a 10-star box.
                    for (int j = 0; j < 3; ++j)
                    {
                        // For example, with 7 received stars and thresholds of 5, 10 and 15, only
                        // the first box can light the dot.
                        if (!chapter.m_bBoxOpened[j]
                            && chapter.m_ReceivedStar >= chapter.m_Chapter.m_ListStarReward[j].m_uStar)
                        {         
                            return true;                      
                        }
                    }
                    if (chapter.m_ReceivedStar != 0)
                    {
                        for (int version = 0, cnt = m_ListChapter[i].m_Chapter.m_ListStage.Count; version < cnt; version++)
                        {
                            for (int k = 0; k < m_ChapterRedInfo.Count; ++k)
                            {

                                if (m_ListChapter[i].m_Chapter.m_uID == m_ChapterRedInfo[k].m_chapterID)
                                {
                                    if (m_ChapterRedInfo[k].CanGetPointBox)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }                

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the same star-box and point-box checks as RedPointNormalChapter on hard chapters. No
    /// level gate is applied before the scan.
    /// </summary>
    internal static bool RedPointHardChapter()
    {
        for (int i = m_ListChapter.Count - 1; i >= 0; i--)
        {
            if (m_ListChapter[i].m_Chapter.m_NodeType == Duplicate.NodeType.ChapterHard)
            {
                ChapterInfo chapter = m_ListChapter[i];
                if (chapter.m_Chapter.m_ListStarReward.Count == 3)
                {
                    for (int j = 0; j < 3; ++j)
                    {
                        if (!chapter.m_bBoxOpened[j]
                            && chapter.m_ReceivedStar >= chapter.m_Chapter.m_ListStarReward[j].m_uStar)
                        {                                
                            return true;
                                                       
                        }
                    }
                    if (chapter.m_ReceivedStar != 0)
                    {
                        for (int version = 0, cnt = m_ListChapter[i].m_Chapter.m_ListStage.Count; version < cnt; version++)
                        {
                            for (int k = 0; k < m_ChapterRedInfo.Count; ++k)
                            {
                                if (m_ListChapter[i].m_Chapter.m_uID == m_ChapterRedInfo[k].m_chapterID )
                                {                                
                                    if (m_ChapterRedInfo[k].CanGetPointBox)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (!ChapterEnabled(Duplicate.NodeType.ChapterHard))
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Challenge chapters have no star-box test here. Only the point-box flag and the remaining
    /// challenge count can light this dot.
    /// </summary>
    internal static bool RedPointVeryHardChapter()
    {
        // Tiaozhan dots stay off below the open level, even if boxes are pending.
        if (!ChapterEnabled(Duplicate.NodeType.ChapterTiaozhan))
        {
            return false;
        }
        //稀有挑战
        for (int i = m_ListChapter.Count - 1; i >= 0; i--)
        {
            if (m_ListChapter[i].m_Chapter.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
            {
                ChapterInfo chapter = m_ListChapter[i];
                if (chapter.m_ReceivedStar != 0)
                {
                    for (int version = 0, cnt = m_ListChapter[i].m_Chapter.m_ListStage.Count; version < cnt; version++)
                    {
                        for (int k = 0; k < m_ChapterRedInfo.Count; ++k)
                        {
                            if (m_ListChapter[i].m_Chapter.m_uID == m_ChapterRedInfo[k].m_chapterID)
                            {
                                if (m_ChapterRedInfo[k].CanGetPointBox)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The start count comes from the challenge type's time settings, looked up by VIP level.
        // For example, a start count of 5 with 3 used shows the dot, and with 5 used it does not.
        DuplicateTime.TimeCtrl time = DuplicateTime.GetTime(Duplicate.NodeType.ChapterTiaozhan);
        uint limit = DuplicateTime.GetValue(time.m_uStartCount, RoleInfo.m_uVipLevel);
        // The dot also shows while the VIP-based start count is above the used challenge count.
        if (limit > m_TiaozhanTime.m_UsedCountLimit )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tiaozhan chapters check their point-box flag first, then all chapters fall through to the
    /// same three-box check.
    /// </summary>
    internal static bool RedPointChapterName(Duplicate.Chapter chapter)
    {
        if (chapter.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            for (int j = 0; j < m_ChapterRedInfo.Count; ++j)
            {
                if (chapter.m_uID == m_ChapterRedInfo[j].m_chapterID)
                {
                    if (m_ChapterRedInfo[j].CanGetPointBox)
                    {
                        return true;
                    }
                }
            }
        }
        // The chapter is looked up on each call, and an uncached chapter shows no star-box dot.
        if (chapter.m_ListStarReward.Count == 3)
        {
            ChapterInfo info = GetChapterInfo(chapter.m_uID);
            if (info != null)
            {
                for (int j = 0; j < 3; ++j)
                {
                    if (!info.m_bBoxOpened[j]
                        && info.m_ReceivedStar >= info.m_Chapter.m_ListStarReward[j].m_uStar)
                    {
                        return true;
                    }
                }
                if (info.m_ReceivedStar != 0)
                {
                    for (int k = 0; k < m_ChapterRedInfo.Count; ++k)
                    {
                        if (chapter.m_uID == m_ChapterRedInfo[k].m_chapterID )
                        {

                            if (m_ChapterRedInfo[k].CanGetPointBox)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Closes the switch guide, completes guide 59, then re-runs guide selection.
    /// </summary>
    private static void GuideClickCallBack(GuideManager.GuideStepData guide)
    {
        GuideManager.CloseGuide("fubenqiehuan");

        GuideManager.CompleteGuide(59);

        GuideManager.StartGuideList(0, false);
        // UpdateGuideList runs after list 0 has been started, so its choice is the last start call
        // made here.
        UpdateGuideList();
    }


    /// <summary>
    /// Set on a first clear of a chapter's last stage. This class only ever sets it to true.
    /// </summary>
    internal static bool m_newChapterTag = false;

    /// <summary>
    /// Exactly one guide list starts per call; branches are ordered by priority and each returns
    /// after starting its list.
    /// </summary>
    internal static void UpdateGuideList()
    {
        // When the main-city tips hide guides, only list 0 starts, except at level 3.
        if (MainCityManage.JudgeMainCityTIpsHideGuide() && RoleInfo.m_uLevel != 3)
        {
            GuideManager.StartGuideList(0, false);
            return;
        }

        // At level 30 with story task 22, list 50 starts only while neither the level-up page nor
        // the sweep page is open.
        if( MissionManager.m_nStoryTaskID != 0 )
        {
            if( RoleInfo.m_uLevel == 30 && MissionManager.m_nStoryTaskID == 22 )
            {
                if( IGameUI<UILevelUp>.Instance(false) == null && IGameUI<FubenSaodang>.Instance(false) == null )
                {
                    if( GuideManager.GuideExist( 50 ) )
                    {
                        GuideManager.StartGuideList( 50, false );
                        return;
                    }
                }
            }
        }
        
        // The current task ID minus 1 is checked. Only task 19 of the partner-advance type starts
        // list 61 together with the named guide step.
        if (GuideManager.GuideExist(61))
        {
            uint taskID = MissionManager.m_nCurTaskID - 1;
            if (taskID == 19)
            {
                TaskConfig.TaskItem task = TaskConfig.GetTask(taskID);
                if (task != null)
                {
                    if (task.m_uTaskType == EStudyTaskType.partnerjj)
                    {
                        GuideManager.StartGuideList(61, false);
                        GuideManager.StartGuide("renwujinjie02", null);
                        return;
                    }
                }
            }
        }


        // Guide 68 takes priority unless guide 680 is present. A normal-duplicate loss screen, or
        // an active list of 58 or 37, picks list 58 up to level 15 and list 37 above it.
        if (GuideManager.GuideExist(68) && !GuideManager.GuideExist(680))
        {
            // These three branches do not return, but because the rest of the method sits in the
            // else below, taking any of them ends the call without starting list 0.
            GuideManager.StartGuideList(68, false);
        }
        else
        if ( ( IGameUI<BattleAllLose>.Instance(false) != null && BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal) ||
            GuideManager.GetGuideListID() == 58 || GuideManager.GetGuideListID() == 37)
        {
            if (RoleInfo.m_uLevel <= 15)
            {
                if (GuideManager.GuideExist(58))
                {
                    GuideManager.StartGuideList(58, false);
                    
                }
            }
            else
            {
                if (GuideManager.GuideExist(37))
                {
                    GuideManager.StartGuideList(37, false);
                }
            }
        }     
        else
        {

            // A cleared stage 206 starts list 59 while that guide exists; GuideClickCallBack later
            // completes guide 59.
            StageInfo stinfo = GetStageInfo(206);
            if (stinfo != null)
            {
                if (stinfo.m_uStar != 0)
                {
                    if (GuideManager.GuideExist(59))
                    {
                        GuideManager.StartGuideList(59, false);
                        return;
                    }
                }
            }
          
            // Below level 3 the early lists follow the progress of stages 101 and 102, and the
            // skip prompt may pre-empt them.
            if (RoleInfo.m_uLevel < 3)
            {
                StageInfo stage01 = GetStageInfo(101);
                StageInfo stage02 = GetStageInfo(102);                
                if (stage01 != null && stage02 != null)
                {
                    // For example, a new role with 0 stars on stage 101 gets list 1. After
                    // clearing 101 but before claiming its box it gets list 2, and after claiming
                    // the box it gets list 3 or 4 while stage 102 is still uncleared.
                    if (stage01.m_uStar == 0)
                    {
                        if (ShowSkipGuideUI())
                        {
                            return;
                        }
                        GuideManager.StartGuideList(1, false);
                        return;
                    }
                    else if (!stage01.m_bItemboxOpened && stage02.m_uStar == 0)
                    {
                        if (ShowSkipGuideUI())
                        {
                            return;
                        }
                        GuideManager.StartGuideList(2, false);
                        return;
                    }
                    else if (stage01.m_bItemboxOpened && stage02.m_uStar == 0)
                    {
                       
                        // A single formation entry selects list 3. Otherwise list 4 starts if that
                        // guide still exists, and the branch returns either way.
                        if (FormationManager.m_FormationDataList.Count == 1)
                        {

                            GuideManager.StartGuideList(3, false);
                            return;
                        }
                       
                        if (GuideManager.GuideExist(4))
                        {
                            GuideManager.StartGuideList(4, false);
                        }
                        return;
                    }
                }
            }
            // At level 3 the choice depends first on owning partner 24171 and the number of
            // formation entries, then on guides 9 and 7, and finally on stage 103 being uncleared.
            if (RoleInfo.m_uLevel == 3)
            {
                if (RolePartner.GetPartner(24171) == null)
                {
                    GuideManager.StartGuideList(5, false);
                    return;
                }
                else if (FormationManager.m_FormationDataList.Count == 2 && RolePartner.GetPartner(24171) != null )
                {                  
                    GuideManager.StartGuideList(7, false);
                    return;
                }
                else if (GuideManager.GuideExist(9) && !GuideManager.GuideExist(7) )
                {
                    GuideManager.StartGuideList(9, false);
                    return;
                }
                StageInfo stage = GetStageInfo(103);
                if (stage != null && stage.m_uStar == 0 && !GuideManager.GuideExist(9) )
                {
                    GuideManager.StartGuideList(8, false);
                    return;
                }
            }
            if (RoleInfo.m_uLevel == 4)
            {
                // Owning partner 22161 starts list 10 at partner level 1 and list 11 otherwise.
                // Without that partner the level-4 rules start nothing and evaluation continues.
                RolePartner.PartnerItem partner = RolePartner.GetPartner(22161);
                if (partner != null)
                {
                    if (partner.m_nLevel == 1)
                    {
                        GuideManager.StartGuideList(10, false);
                    }
                    else
                    {
                        GuideManager.StartGuideList(11, false);
                    }
                    return;
                }
            }

            if (RoleInfo.m_uLevel == 5)
            {
                // An unclaimed first star box (index 0) of chapter 11001 starts list 12. Otherwise
                // a partner with tplevel 0 starts list 13, and an uncached chapter 11002 starts
                // list 15.
                ChapterInfo dupChapter01 = GetChapterInfo(11001);
                if (dupChapter01 != null)
                {
                    if (!dupChapter01.m_bBoxOpened[0])
                    {
                        GuideManager.StartGuideList(12, false);
                        return;
                    }
                    RolePartner.PartnerItem partnerItem = RolePartner.GetRolePartner();
                    if (partnerItem != null)
                    {
                        if (partnerItem.tplevel == 0)
                        {                            
                            GuideManager.StartGuideList(13, false);
                            return;
                        }
                        else if (GetChapterInfo(11002) == null)
                        {
                            GuideManager.StartGuideList(15, false);
                            return;
                        }
                    }
                }
            }

            if (RoleInfo.m_uLevel == 6)
            {
                if (GuideManager.GuideExist(69))
                {
                    GuideManager.StartGuideList(69, false);
                    return;
                }
                if( GuideManager.GuideExist(161) )
                {
                    GuideManager.StartGuideList(161, false);
                    return;                    
                }
            }

            if (RoleInfo.m_uLevel == 7)
            {
                // Level 7 checks the weapon slot of formation 0. An empty slot starts list 18, and
                // a weapon below level 5 starts list 19 while that guide exists.
                FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(0);
                if (data != null)
                {
                    string uweaponid = data.GetPosData(FormationManager.FormationPosType.weapon);
                    if (uweaponid.Length == 0)
                    {
                        GuideManager.StartGuideList(18, false);
                        return;
                    }
                    RoleItem.EquipItem equipitem = RoleItem.GetPlayerEquip(uweaponid);
                    if (equipitem != null && equipitem.m_uLevel < 5 && GuideManager.GuideExist(19))
                    {
                        GuideManager.StartGuideList(19, false);
                        return;
                    }
                }
            }

            if (RoleInfo.m_uLevel == 10)
            {
                if (GuideManager.GuideExist(21))
                {
                    GuideManager.StartGuideList(21, false);
                    return;
                }
                else if (GuideManager.GuideExist(91))
                {
                    //姜子牙
                    if (ShopManager.m_XBList != null && ShopManager.m_XBList.Count >= 2)
                    {
                        // List 91 needs at least two shop entries and starts only while the second
                        // entry's num10 value is below 1.
                        if (ShopManager.m_XBList[1].num10 < 1)
                        {
                            GuideManager.StartGuideList(91, false);
                            return;
                        }
                    }
                }
            }
            if (RoleInfo.m_uLevel == 11 )
            {
                if (GuideManager.GuideExist(43))
                {
                    GuideManager.StartGuideList(43, false);
                    return;
                }
            }
            if (RoleInfo.m_uLevel == 14)
            {
                // From level 14 on, most steps are skipped while IS_UILVUP_EXIST is set, and
                // evaluation then moves on to later rules.
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(75))
                    {
                        GuideManager.StartGuideList(75, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 15)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    // Level 15 tries 27, then 28, then 29, which needs at least one fabao item and
                    // an empty attack-fabao slot in formation 0, and then 90.
                    if (GuideManager.GuideExist(27))
                    {
                        GuideManager.StartGuideList(27, false);
                        return;
                    }
                    else if (GuideManager.GuideExist(28))
                    {
                        GuideManager.StartGuideList(28, false);
                        return;
                    }
                    else if (GuideManager.GuideExist(29) && RoleItem.m_ListFabaoItem != null && RoleItem.m_ListFabaoItem.Count > 0)
                    {
                        FormationManager.PlayerFormationData data = FormationManager.GetFormationPosData(0);
                        if (data != null)
                        {
                            string ufabaoid = data.GetPosData(FormationManager.FormationPosType.atkfabao);
                            if (ufabaoid.Length == 0)
                            {
                                GuideManager.StartGuideList(29, false);
                                return;
                            }
                        }
                    }
                    if (GuideManager.GuideExist(90))
                    {
                        GuideManager.StartGuideList(90, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 18)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(44))
                    {
                        GuideManager.StartGuideList(44, false);
                        return;
                    }
                }
            }
            // Level 20 tries 74, 72, 71 and 77 in that fixed order and starts the first one that
            // exists.
            if (RoleInfo.m_uLevel == 20)
            {
                if (GuideManager.GuideExist(74))
                {
                    GuideManager.StartGuideList(74, false);
                    return;
                }
                else if (GuideManager.GuideExist(72))
                {
                    GuideManager.StartGuideList(72, false);
                    return;
                }
                else if (GuideManager.GuideExist(71))
                {
                    GuideManager.StartGuideList(71, false);
                    return;
                }
                else if (GuideManager.GuideExist(77))
                {
                    GuideManager.StartGuideList(77, false);
                    return;
                }
            }
            if (RoleInfo.m_uLevel == 22)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(30))
                    {
                        GuideManager.StartGuideList(30, false);
                        return;
                    }
                    else if (GuideManager.GuideExist(31))
                    {
                        GuideManager.StartGuideList(31, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 25)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(45))
                    {
                        GuideManager.StartGuideList(45, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 26)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(32))
                    {
                        GuideManager.StartGuideList(32, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 28)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(78))
                    {

                        GuideManager.StartGuideList(78, false);
                        return;
                    }
                }

                // Both level-28 checks test the same flag, so 78 always takes priority over 46.
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(46))
                    {
                        GuideManager.StartGuideList(46, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 30)
            {
                if (GuideManager.GuideExist(70))
                {
                    GuideManager.StartGuideList(70, false);
                    return;
                }
            }
            // At level 30 this list runs only once guide 33 no longer exists.
            if (RoleInfo.m_uLevel == 30 && !GuideManager.GuideExist(33))
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(40))
                    {
                        GuideManager.StartGuideList(40, false);
                        return;
                    }
                }
            }

            if (RoleInfo.m_uLevel == 32)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(39))
                    {
                        GuideManager.StartGuideList(39, false);
                        return;
                    }
                }
            }

            if (RoleInfo.m_uLevel == 35)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(83))
                    {
                        GuideManager.StartGuideList(83, false);
                        return;
                    }
                }
            }

            // At level 36 with guide 33 present the method returns even when the level-up flag
            // blocks the start, so no other list starts on that call.
            if (RoleInfo.m_uLevel == 36 && GuideManager.GuideExist(33))
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    GuideManager.StartGuideList(33, false);
                }
                return;
            }
            else if (RoleInfo.m_uLevel == 38)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(41))
                    {
                        GuideManager.StartGuideList(41, false);
                        return;
                    }
                }
            }

            if (RoleInfo.m_uLevel == 44)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(85))
                    {
                        GuideManager.StartGuideList(85, false);
                        return;
                    }

                }
            }
            if (RoleInfo.m_uLevel == 50)
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(38))
                    {
                        GuideManager.StartGuideList(38, false);
                        return;
                    }
                }
            }
            // At level 50, list 47 is reachable only once guide 38 no longer exists; the block
            // above handles 38 while it does.
            if (RoleInfo.m_uLevel == 50 && !GuideManager.GuideExist(38))
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(47))
                    {
                        GuideManager.StartGuideList(47, false);
                        return;
                    }
                }
            }
            // The level-60 lists depend on module states. ZhenFa gates 79 and then 80, and KFJF
            // gates 81, which also ignores the level-up flag.
            if( RoleInfo.m_uLevel == 60 && ModuleManager.GetModuleState(EModule.ZhenFa) )
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(79))
                    {
                        GuideManager.StartGuideList(79, false);
                        return;
                    }
                    else if (GuideManager.GuideExist(80))
                    {
                        GuideManager.StartGuideList(80, false);
                        return;
                    }
                }
            }
            if (RoleInfo.m_uLevel == 60 && GuideManager.GuideExist(81) && ModuleManager.GetModuleState(EModule.KFJF))
            {
                GuideManager.StartGuideList(81, false);
                return;
            }

            // List 84 also needs the partnerupcolor module to be on.
            if (RoleInfo.m_uLevel == 65 && ModuleManager.GetModuleState(EModule.partnerupcolor))
            {
                if (!GuideManager.IS_UILVUP_EXIST)
                {
                    if (GuideManager.GuideExist(84))
                    {
                        GuideManager.StartGuideList(84, false);
                        return;
                    }
                }
            }

            //最后一关战斗完成消除三界您所向无敌引导
            ChapterInfo dupChapter04 = GetChapterInfo(11004);
            // Lists 24 and 25 are tried only once chapter 11004 is cached and its stage data has
            // arrived. They require stage 407 to have stars.
            if (dupChapter04 != null && dupChapter04.m_bRequested)
            {
                StageInfo stageZhu = GetStageInfo(407);
                if (stageZhu.m_uStar > 0 && GuideManager.GuideExist(24))
                {
                    GuideManager.StartGuideList(24, false);
                    return;
                }
                else if (stageZhu.m_uStar > 0 && GuideManager.GuideExist(25))
                {
                    GuideManager.StartGuideList(25, false);
                    return;
                }
            }

            StageInfo stinfoleiguizhu = GetStageInfo(303);
            // A cleared stage 303 whose box is still unclaimed starts list 87 while that guide
            // exists.
            if (stinfoleiguizhu != null && stinfoleiguizhu.m_uStar > 0 && !stinfoleiguizhu.m_bItemboxOpened && GuideManager.GuideExist(87))
            {
                GuideManager.StartGuideList(87, false);
                return;
            }

            // List 0 starts when no earlier rule applied.
            GuideManager.StartGuideList(0, false);
        }
    }

    /// <summary>
    /// Returns true when guides were skipped or the skip prompt was opened, so the caller must not
    /// start a list itself.
    /// </summary>
    private static bool ShowSkipGuideUI()
    {
        // When the GUIDEOPEN module is on, every guide is completed at once and the caller stops.
        if (ModuleManager.GetModuleState(EModule.GUIDEOPEN))
        {
            GuideManager.CompleteAllGuide();
            return true;
        }
        else
        {
            //最近更新，帐号下每个服的人物数量
            ServerListParser serverList = ISingleton<ServerListParser>.Instance(false);
            List<ServerListParser.ServerInfo> servs = serverList.m_ServerInfoList;
            bool HaveRol = false;
            for (int i = 0; i < servs.Count; i++)
            {
                // A role of level 30 or higher on any listed server is what allows the skip
                // prompt.
                if (servs[i].m_nLevel >= 30)
                {
                    HaveRol = true;
                    break;
                }
            }
            if( HaveRol )
            {
                // The prompt needs the stage page open and guide 900 present. Otherwise false is
                // returned and the caller starts its own list.
                if( IGameUI<FubenStage>.Instance(false) != null && GuideManager.GuideExist( 900 ) )                    
                {
                    IGameUI<UIGuideSkip>.Instance();
                    return true;
                }               
            }
            return false;
        }
    }

    /// <summary>
    /// Earlier normal or hard chapters than the last one the server reported are always fightable.
    /// Otherwise the previous stage must have stars; the first stage is always open.
    /// </summary>
    internal static bool CheckStageCanFight(Duplicate.Stage stage)
    {
        // For example, with 11003 as the last normal chapter, any stage of 11002 returns true at
        // once. Stages of 11003 itself need the previous StageNormal record to have stars.
        Duplicate.Chapter chapter = stage.m_Parent;
        if (chapter.m_NodeType == Duplicate.NodeType.ChapterNormal)
        {
            if (m_normalLastChapter != null && chapter.m_uID < m_normalLastChapter.m_uID)
            {
                return true;
            }
        }
        else if (chapter.m_NodeType == Duplicate.NodeType.ChapterHard)
        {
            if (m_hardLastChapter != null && chapter.m_uID < m_hardLastChapter.m_uID)
            {
                return true;
            }
        }

        ChapterInfo info = GetChapterInfo(chapter.m_uID);
        if (info == null)
        {
            return false;
        }

        List<StageInfo> stageList = info.m_Stage;
        bool canFight = false;
        for (int i = 0; i < stageList.Count; ++i)
        {
            
            // Index 0 is open here without any previous-chapter check, and a stage's own stars do
            // not count.
            if (stageList[i].m_Stage.m_uID == stage.m_uID)
            {
                if (i == 0)
                {
                    canFight = true;
                }
                else if(stageList[i-1].m_uStar!=0)
                {
                    canFight = true;
                }

                break;
            }
        }
        return canFight;
    }

    /// <summary>
    /// Clear does not reset these three chapter references; only stage packets overwrite them.
    /// </summary>
    internal static Duplicate.Chapter m_normalLastChapter = null;
    internal static Duplicate.Chapter m_hardLastChapter = null;
    internal static Duplicate.Chapter m_dailyChapter = null;
    internal static List<Duplicate.Chapter> m_CantFight_Chapter_Normal;
    internal static List<Duplicate.Chapter> m_CantFight_Chapter_Hard;
    internal static List<Duplicate.Chapter> m_CantFight_Chapter_Tiaozhan;
    internal static List<Duplicate.Chapter> m_CantFight_Chapter_Zhuanji;
    /// <summary>
    /// Raised by OnDupDataNeedUpdate. This class never lowers it.
    /// </summary>
    internal static bool m_DupDataUpdate = false;
    internal static List<stDupsChallengeTime> m_challengeTimes;
    internal static int duplicateTmpBool=0;
    /// <summary>
    /// Star gain of the last result that raised stars in a normal or hard chapter, paired with
    /// m_moveStarStageInfo.
    /// </summary>
    internal static uint m_moveStarNum = 0;
    internal static StageInfo m_moveStarStageInfo = null;
    /// <summary>
    /// Stars the stage had before the last applied result, or 0 when the stage had no record.
    /// </summary>
    internal static uint m_OldStarCount = 0;
}
