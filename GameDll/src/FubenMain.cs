/*
 * Runs the dungeon (副本) screen. It switches between a chapter list and the stage view of one
 * chapter by opening and closing the FubenChapter, FubenStage and related top and bottom bars.
 * Static fields keep the last chapter page or stage across instances, so ShowAuto can reopen that
 * view. Before a stage view is shown, RequestChapter checks that the earlier chapter is complete.
 * It also checks that this chapter's checkpoints were already requested, and sends
 * CS_GetCheckPoints if they were not.
 */
using System;
using UnityEngine;

/// <summary>
/// 副本主界面
/// </summary>
class FubenMain : IGameUI<FubenMain>
{
    /// <summary>
    /// Static, so these outlive one FubenMain instance. ShowStage writes m_LastStage and clears
    /// m_LastChapter, and ShowAuto reads m_LastChapter, m_LastChapterType and m_LastStage to pick
    /// the view to reopen.
    /// </summary>
    internal static Duplicate.Chapter m_LastStage = null;
    internal static int m_LastChapter = -1;
    internal static Duplicate.NodeType m_LastChapterType = Duplicate.NodeType.ChapterNormal;

    internal static int m_nTargetStageID = -1;

    protected override void OnCreate()
    {
        GameUIManager.Clear(null);

        AudioManager.SetMusic("audio/yinyue_fubenrukou.wav.audio");

        RoleDuplicate.UpdateGuideList();
    }
    protected override void OnDestroy()
    {
        // Closes every sub-window the Show methods can open, so none is left open after the main
        // screen goes.
        IGameUI<FubenZJTop>.Close(false);
        IGameUI<FubenZJBottom>.Close(false);
        IGameUI<FubenStage>.Close(false);
        IGameUI<FubenChapter>.Close(false);
        IGameUI<FubenStageBottom>.Close(false);
        IGameUI<FubenStageTop>.Close(false);
        IGameUI<FubenBottomChapter>.Close(false);
    }
    internal override void OnUpdate()
    {
	}

    //显示普通副本与精英副本章节信息
    internal void ShowChapter(Duplicate.NodeType nodeType, int nPage = -1)//普通 精英
    {
        // Closes the stage view and its bars before the chapter page is shown; nPage, -1 by
        // default, is passed unchanged to FubenChapter.ShowPage.
        IGameUI<FubenStage>.Close(false);
        IGameUI<FubenStageBottom>.Close(false);
        IGameUI<FubenStageTop>.Close(false);
        IGameUI<FubenZJTop>.Close(false);
        IGameUI<FubenZJBottom>.Close(false);
        
        FubenChapter ui = IGameUI<FubenChapter>.Instance();
        ui.ShowPage(nodeType, nPage);

        IGameUI<FubenBottomChapter>.Instance().SetButtonState(nodeType);
    }

    //请求 章节信息
    internal bool RequestChapter(Duplicate.Chapter chapter)
    {
        // Returns false without sending anything when RoleDuplicate.PreviousComplte rejects the
        // chapter.
        if (!RoleDuplicate.PreviousComplte(chapter))
        {
            return false;
        }
        RoleDuplicate.ChapterInfo chapterInfo = RoleDuplicate.GetChapterInfo(chapter.m_uID);
        // Checkpoints are requested once per chapter. When there is no info, or it is not marked
        // requested, CS_GetCheckPoints is sent with the node type cast to a byte. The chapter id
        // is kept in RoleDuplicate.m_uRequestChapter, and false makes ShowStage stop here.
        if (chapterInfo == null || !chapterInfo.m_bRequested)
        {
            CS_GetCheckPoints netCommand = new CS_GetCheckPoints();
            netCommand.Type = (byte)chapter.m_NodeType;
            netCommand.ChapterID = chapter.m_uID;
            Network.Send(netCommand);

            RoleDuplicate.m_uRequestChapter = chapter.m_uID;
            return false;
        }

        return true;
    }

    //某章节的 c
    internal void ShowStage(Duplicate.Chapter chapter)
    {
        // A null chapter falls back to m_LastStage. If that is also null, it falls back to the
        // last ChapterNormal entry in RoleDuplicate.m_ListChapter, scanning from the end.
        if (chapter == null)
        {
            chapter = m_LastStage;
            if (m_LastStage == null)
            {
                for (int i = RoleDuplicate.m_ListChapter.Count - 1; i >= 0; i--)
                {
                    if (RoleDuplicate.m_ListChapter[i].m_Chapter.m_NodeType == Duplicate.NodeType.ChapterNormal)
                    {
                        chapter = RoleDuplicate.m_ListChapter[i].m_Chapter;
                        break;
                    }
                }
            }


        }


        // Stored before the request check, so ShowAuto returns to this chapter even while its
        // checkpoints are still being requested. Clearing m_LastChapter makes ShowAuto prefer this
        // stage over a chapter page.
        m_LastStage = chapter;
        m_LastChapter = -1;

        if(!RequestChapter(chapter))
        {
            return;
        }

        // Read before Instance() creates the window, so it is true only when the stage view did
        // not exist before this call.
        bool firstShow = IGameUI<FubenStage>.Instance(false) == null;
        FubenStage stage = IGameUI<FubenStage>.Instance();
        stage.ShowStage(chapter, firstShow);

        // Normal and hard chapters set the stage top bar to their type; ChapterTiaozhan chapters
        // open FubenZJBottom instead.
        if (chapter.m_NodeType == Duplicate.NodeType.ChapterNormal ||
            chapter.m_NodeType == Duplicate.NodeType.ChapterHard)
        {

            FubenStageTop ui = IGameUI<FubenStageTop>.Instance();
            ui.SetType(chapter.m_NodeType);
        }
        else if (chapter.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
        {
            IGameUI<FubenZJBottom>.Instance();
        }

        IGameUI<FubenChapter>.Close(false);
        IGameUI<FubenBottomChapter>.Close(false);
    }

    /// <summary>
    /// Shows the last chapter of the given type in RoleDuplicate.m_ListChapter, and does nothing
    /// when no chapter matches.
    /// </summary>
    internal void ShowStage(Duplicate.NodeType nodeType)
    {
        Duplicate.Chapter chapter = null;
        for (int i = RoleDuplicate.m_ListChapter.Count - 1; i >= 0; i--)
        {
            RoleDuplicate.ChapterInfo chapterInfo = RoleDuplicate.m_ListChapter[i];
            if (chapterInfo.m_Chapter.m_NodeType == nodeType)
            {
                chapter = chapterInfo.m_Chapter;
                break;
            }
        }

        if (chapter != null)
        {
            ShowStage(chapter);
        }
    }

    internal void ShowAuto()
    {
        // Priority order: a remembered chapter page, then the remembered stage, then the first
        // page of normal chapters.
        if (m_LastChapter >= 0)
        {
            ShowChapter(m_LastChapterType, m_LastChapter);
        }
        else if (m_LastStage != null)
        {
            ShowStage(m_LastStage);
            return;
        }
        else
        {
            ShowChapter(Duplicate.NodeType.ChapterNormal);
        }
    }
}
