/*
 * Runs automatic repeated stage fighting. GotoStage checks the running flag, partner capacity and
 * strength, then asks InitAutoFightList for stages in the first suitable chapter. It sends an
 * enter request for the first queued stage and records its id in m_alreadyFightIds.
 * InitAutoFightList picks, in RoleDuplicate.m_ListChapter order, the first normal chapter at or
 * after FubenStage.m_Chapter that still has an unfought stage under three stars, and
 * RequestChapter makes it fetch stage data first. All state lives in static fields shared by every
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;


internal static class GuajiManager
{
    internal static bool m_isFromGuaJiUI = false;
    internal static bool m_isGuajiIng = false;
    internal static bool m_isAutoUseTili = false;
    internal static List<RoleDuplicate.StageInfo> m_autoFightStage = new List<RoleDuplicate.StageInfo>();
    /// <summary>
    /// Stage ids entered during the current run; InitAutoFightList skips them so each call moves
    /// on, and only ClearAlreadyFightIds empties it.
    /// </summary>
    internal static List<uint> m_alreadyFightIds = new List<uint>();
    internal static void InitAutoFightList()
    {
        m_autoFightStage.Clear();
        List<RoleDuplicate.ChapterInfo> mChapter = RoleDuplicate.m_ListChapter;
        RoleDuplicate.ChapterInfo m1 = null;
        // If no chapter breaks this loop, m1 stays at the last normal chapter examined, or null
        // when none qualified, which returns with an empty list.
        for (int i = 0; i < mChapter.Count; i++)
        {
            if (mChapter[i].m_Chapter.m_NodeType != Duplicate.NodeType.ChapterNormal)
                continue;
            if (null != FubenStage.m_Chapter && mChapter[i].m_Chapter.m_uID < FubenStage.m_Chapter.m_uID)
                continue;
            m1 = mChapter[i];
            List<uint> m2 = new List<uint>();
            for (int j = 0; j < m1.m_Stage.Count; j++)
            {
                if (m1.m_Stage[j].m_uStar < 3)
                    m2.Add(m1.m_Stage[j].m_Stage.m_uID);
            }
            // The chapter is chosen only if at least one of its stages below three stars is
            // missing from m_alreadyFightIds.
            bool isGoOn = false;
            for (int j = 0; j < m2.Count; j++)
            {
                if (!m_alreadyFightIds.Contains(m2[j]))
                {
                    isGoOn = true;
                    break;
                }
            }
            if (isGoOn)
                break;


        }
        if (null == m1)
            return;
        // When stage data has not been requested yet, RequestChapter sends the request and returns
        // false, so this round ends with the list empty.
        if (!RequestChapter(m1.m_Chapter))
            return;
        for (int i = 0; i < m1.m_Stage.Count; i++)
        {
            if (m_alreadyFightIds.Contains(m1.m_Stage[i].m_Stage.m_uID))
                continue;
            // Stages with one or two stars are all queued, the first zero-star stage is queued and
            // ends the scan, and three-star stages are skipped. Example: stars 3,2,0,0 with
            // nothing fought queue the second and third stages.
            if (m1.m_Stage[i].m_uStar < 3 && m1.m_Stage[i].m_uStar != 0)
            {
                m_autoFightStage.Add(m1.m_Stage[i]);
                continue;
            }
            else if (m1.m_Stage[i].m_uStar == 0)
            {
                m_autoFightStage.Add(m1.m_Stage[i]);
                break;
            }
        }
    }
    internal static void ClearAlreadyFightIds()
    {
        m_alreadyFightIds.Clear();
    }
    internal static void GotoStage()
    {
        if (!m_isGuajiIng)
            return;
        if (!CheckBag())
            return;
        InitAutoFightList();
        if (m_autoFightStage.Count == 0)
        {
            return;
        }
        Duplicate.Stage stage = m_autoFightStage[0].m_Stage;

        if (!CheckTili(stage))
        {//体力买或没的时候直接停止吧
            Debug.LogWarning("MARK04！！！！！！！！！！！");
            return;
        }
        RoleDuplicate.duplicateTmpBool = 0;
        Network.Send(new CS_EnterDup()
        {
            Type = (byte)stage.m_Parent.m_NodeType,
            DefineID = stage.m_uID
        });
        AudioManager.Play("audio/yinxiao_feichuanqifei.wav.audio");
        BattleManager.m_stateDefineID = stage.m_uID;
        if (stage.m_uID == 101u)
        {
            PostInfo.Post(PostInfo.EPostType.FIRST_FIGHT);
        }
        // Recording the id after sending makes the next InitAutoFightList pick a later stage.
        m_alreadyFightIds.Add(stage.m_uID);
    }

    /// <summary>
    /// Returns true only when current strength covers the stage's m_nTili; every shortage path
    /// returns false. With m_isAutoUseTili set and item 40003 held, one is used by request and this
    /// call does not enter the stage. With none held, an open battle window is exited and auto
    /// fighting stops, or the buy panel opens when no such window exists.
    /// </summary>
    private static bool CheckTili(Duplicate.Stage stage)
    {
        if (RoleInfo.m_uStrength >= stage.m_nTili)
            return true;
        else
        {//不够的
            if (m_isAutoUseTili) 
            {
                if (RoleItem.GetPlayerCommodityCount(40003) == 0)
                {
                    if (IGameUI<BattleWinDuplicate>.Instance(false) != null)
                    {
                        TipsManage.ShowTips(StringManager.GetString("DUP_TILIDAN_NOTENOUGH"), 2f);
                        IGameUI<BattleWinDuplicate>.Instance(false).m_guajiMark = false;
                        IGameUI<BattleWinDuplicate>.Instance(false).OnClickExit();

                        StopGuaji();
                    }
                    else
                    {
                        BuyTili();
                    }
                    return false;
                }
                else
                {
                    Network.Send(new CS_InventoryUseItem() { defineid = 40003, selectpos = 0, usenum = 1 });
                    return false;
                }

            }
            else 
            {
                // Without auto use, the buy panel is opened, and any open battle window is exited
                // with auto fighting stopped.
                BuyTili();
                if (IGameUI<BattleWinDuplicate>.Instance(false) != null)
                {
                    IGameUI<BattleWinDuplicate>.Instance(false).m_guajiMark = false;
                    IGameUI<BattleWinDuplicate>.Instance(false).OnClickExit();

                    StopGuaji();
                }
                
                return false;
            }
        }
    }
    private static void BuyTili() {

        // The buy panel opens only when the shop has goods info for item 40003.
        StoreItem pStoreItem = ShopManager.GetGoodsInfo(40003);
        if (pStoreItem == null)
            return;

        IGameUI<global::UIBuyItem>.Instance().showPanelInfo(global::EItemBuyType.EItemBuyType_TILI);
    }

    internal static void StopGuaji()
    {
        m_isGuajiIng = false;
        // m_isFromGuaJiUI is left unchanged.
        m_isAutoUseTili = false;
    }
    private static bool CheckBag()
    {
        // Full means capacity is at most the partner count: capacity 50 with 50 partners blocks a
        // new fight.
        if (RoleInfo.m_Vip.m_uCapacity <= (uint)RolePartner.m_ListPartners.Count)
        {//满了的
            return false;
        }
        return true;
    }
    private static bool RequestChapter(Duplicate.Chapter chapter)
    {
        // Returns false without sending anything while the previous chapter is not complete.
        if (!RoleDuplicate.PreviousComplte(chapter))
            return false;
        RoleDuplicate.ChapterInfo chapterinfo = RoleDuplicate.GetChapterInfo(chapter.m_uID);
        if (chapterinfo == null || !chapterinfo.m_bRequested)
        {
            Network.Send(new CS_GetCheckPoints()
            {
                Type = (byte)(chapter.m_NodeType),
                ChapterID = chapter.m_uID
            });
            RoleDuplicate.m_uRequestChapter = chapter.m_uID;
            return false;
        }
        return true;
    }
}//end of guajimanager.
