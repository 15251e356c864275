/*
 * Draws one page of chapters for a chapter type and handles page turning and chapter and box
 * clicks. ShowPage filters Duplicate.m_ListChapter by type and the player's level to find the last
 * page and the default page. It records the page and type in FubenMain, then DrawPage places
 * buttons, name plates, box effects and one arrow by reusing panel objects through running
 * indices. The arrow buttons call ShowPage again with the page one lower or higher.
 */
using UnityEngine;

/// <summary>
/// Chapter pages of one chapter type (normal, hard, challenge...): the page background, a picture
/// and title plate for each chapter the player can see, an arrow on the newest open chapter and a
/// box effect on chapters whose rewards wait. A chapter click opens its stages; a box click opens
/// the one-key collection.
/// </summary>
class FubenChapter : IGameUI<FubenChapter>
{
    UIPanel m_uiPanel = null;
    UIImage m_imageBG = null;
    Duplicate.NodeType m_NodeType = Duplicate.NodeType.ChapterNormal;
    int m_nPage = 0;
    int m_nMaxPage = 0;
    /// <summary>
    /// The box effect last clicked (or drawn); FubenOneKeyGet flies the rewards from it.
    /// </summary>
    internal UIObject3D m_curBoxEfc = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/fuben_chapter.xml");
        m_imageBG = (UIImage)m_uiPanel.GetObject("image_bg", UIObject.UIObjectType.Image);
        m_uiPanel.SetCallBack("button_left", OnButtonLeft);
        m_uiPanel.SetCallBack("button_right", OnButtonRight);
        setlevelAwardRed(ActivityManage.judgeLevelAwardRed());
    }

    protected override void OnDestroy()
    {
        m_curBoxEfc = null;
        m_uiPanel.Destroy();
        // The invader panel that ShowPage may open is closed together with the chapter page.
        IGameUI<FubenWaidiruqin>.Close(false);
    }

    /// <summary>
    /// nPage below 0 shows the page of the newest chapter whose previous chapter is complete.
    /// </summary>
    internal void ShowPage(Duplicate.NodeType nodeType, int nPage)
    {
        m_NodeType = nodeType;
        m_nMaxPage = 0;
        int nOpenPage = 0;
        // The last page and the default page both count only chapters of this type that the
        // player's level may view.
        for (int i = 0; i < Duplicate.m_ListChapter.Count; i++)
        {
            Duplicate.Chapter chapter = (Duplicate.Chapter)Duplicate.m_ListChapter[i];
            if (chapter.m_NodeType != nodeType || chapter.m_uViewLevel > RoleInfo.m_uLevel)
            {
                continue;
            }
            if (chapter.m_nPage > m_nMaxPage)
            {
                m_nMaxPage = chapter.m_nPage;
            }
            if (RoleDuplicate.PreviousComplte(chapter))
            {
                // This is overwritten on each match, so the page of the last qualifying chapter in
                // list order wins.
                nOpenPage = chapter.m_nPage;
            }
        }
        // With m_nMaxPage 3, nPage 5 gives 3 and nPage 2 gives 2, while nPage -1 gives nOpenPage.
        m_nPage = nPage < 0 ? nOpenPage : Mathf.Min(nPage, m_nMaxPage);
        FubenMain.m_LastChapter = m_nPage;
        FubenMain.m_LastChapterType = nodeType;
        DrawPage();

        // The foreign invaders reported by the server wait on the hard chapters.
        WaidiruqinManage.m_stageBool = false;
        // The invader panel opens only on hard chapters with at least one reported foe; every
        // other call closes it, so each page turn decides again.
        if (nodeType == Duplicate.NodeType.ChapterHard && WaidiruqinManage.m_FoeInfoData != null && WaidiruqinManage.m_FoeInfoData.Count > 0)
        {
            IGameUI<FubenWaidiruqin>.Instance();
        }
        else
        {
            IGameUI<FubenWaidiruqin>.Close(false);
        }
    }

    void DrawPage()
    {
        Duplicate.ChapterPage page = Duplicate.GetPage((uint)m_nPage);
        // A missing page entry leaves the previous background in place.
        if (page != null && m_imageBG != null)
        {
            m_imageBG.Load(page.m_strBG);
        }
        // The left arrow is hidden on page 0 and the right arrow on the last page; the click
        // handlers repeat these checks.
        m_uiPanel.SetObjectVisible("button_left", m_nPage > 0);
        m_uiPanel.SetObjectVisible("button_right", m_nPage < m_nMaxPage);

        // Running counts of the panel objects used, per kind. The FubenNode helpers advance them
        // by ref, and HideUnused hides every object past them, so objects not reused on this page
        // are hidden.
        int nButtonIndex = 0;
        int nImageIndex = 0;
        int nTextIndex = 0;
        int nObject3DIndex = 0;
        UIObjectCollection collection = m_uiPanel.m_ObjectCollection;
        UIButton newest = null;
        Duplicate.Chapter newestChapter = null;
        for (int i = 0; i < Duplicate.m_ListChapter.Count; i++)
        {
            Duplicate.Chapter chapter = (Duplicate.Chapter)Duplicate.m_ListChapter[i];
            if (chapter.m_NodeType != m_NodeType || chapter.m_nPage != m_nPage || chapter.m_uViewLevel > RoleInfo.m_uLevel)
            {
                continue;
            }
            UIButton button = FubenNode.AddButton(chapter.m_vUI, chapter.m_strTex, 1f, m_uiPanel, collection, ref nButtonIndex);
            if (button == null)
            {
                // Without a button the chapter gets no name, box or arrow, and it cannot become
                // the newest chapter.
                continue;
            }
            button.m_UserData = chapter;
            button.m_pCallBack = OnClickChapter;

            RoleDuplicate.ChapterInfo info = RoleDuplicate.GetChapterInfo(chapter.m_uID);
            if (chapter.m_NodeType == Duplicate.NodeType.ChapterTiaozhan)
            {
                FubenNode.AddTiaozhanName(chapter, info, m_uiPanel, collection, ref nImageIndex, ref nTextIndex);
            }
            else
            {
                FubenNode.AddChapterName(chapter, info, m_uiPanel, collection, ref nImageIndex, ref nTextIndex);
            }

            // As in ShowPage, the last qualifying chapter on this page becomes the newest one.
            if (RoleDuplicate.PreviousComplte(chapter))
            {
                newest = button;
                newestChapter = chapter;
            }

            for (int j = 0; j < RoleDuplicate.m_ChapterRedInfo.Count; j++)
            {
                // Only the first matching red entry counts, so each chapter gets at most one box,
                // and m_curBoxEfc ends up as the last box drawn.
                if (RoleDuplicate.m_ChapterRedInfo[j].m_chapterID == chapter.m_uID && RoleDuplicate.m_ChapterRedInfo[j].CanGetPointBox)
                {
                    m_curBoxEfc = FubenNode.AddBoxEfc(button.m_Rect, m_uiPanel, collection, ref nObject3DIndex, chapter);
                    m_curBoxEfc.m_pCallBack = OnClickBox;
                    break;
                }
            }
        }
        // The arrow is left out once the newest chapter is complete.
        if (newest != null && !RoleDuplicate.ChapterComplete(newestChapter))
        {
            FubenNode.AddArrow(newestChapter, newest.m_Rect, m_uiPanel, collection, ref nObject3DIndex);
        }
        FubenNode.HideUnused(collection, nButtonIndex, nImageIndex, nTextIndex, nObject3DIndex);
    }

    void OnClickChapter()
    {
        Duplicate.Chapter chapter = UIManager.m_pSender.m_UserData as Duplicate.Chapter;
        if (chapter == null)
        {
            return;
        }
        // A chapter can be visible by its view level yet closed by its enter level; in that case a
        // level tip is shown instead of the stages.
        if (chapter.m_uEnterLevel > RoleInfo.m_uLevel)
        {
            TipsManage.ShowTips(string.Format(StringManager.GetString("LEVEL_JI"), chapter.m_uEnterLevel));
            return;
        }
        IGameUI<FubenMain>.Instance().ShowStage(chapter);
    }

    /// <summary>
    /// Opens the one-key collection; when the chapter's stages are not loaded yet, the reply to
    /// the request fills it (RoleDuplicate, FubenOneKeyGet.IS_ONEKEY_GET).
    /// </summary>
    void OnClickBox()
    {
        Duplicate.Chapter chapter = UIManager.m_pSender.m_UserData as Duplicate.Chapter;
        if (chapter == null)
        {
            return;
        }
        m_curBoxEfc = UIManager.m_pSender as UIObject3D;
        FubenOneKeyGet ui = IGameUI<FubenOneKeyGet>.Instance();
        // When RequestChapter returns false, the one-key window is opened here but not filled.
        if (IGameUI<FubenMain>.Instance().RequestChapter(chapter))
        {
            ui.ShowUI(chapter, m_curBoxEfc);
        }
    }

    void OnButtonLeft()
    {
        if (m_nPage > 0)
        {
            ShowPage(m_NodeType, m_nPage - 1);
        }
    }

    void OnButtonRight()
    {
        if (m_nPage < m_nMaxPage)
        {
            ShowPage(m_NodeType, m_nPage + 1);
        }
    }

    internal void setlevelAwardRed(bool bRed)
    {
        m_uiPanel.SetObjectVisible("levelaward_red", bRed);
    }
}
