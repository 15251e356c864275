using UnityEngine;

/// <summary>
/// Stage map of one chapter: the chapter's stage background, a disc with stars for each stage at
/// its configured position joined by the path dots, an arrow over the next stage to fight (or the
/// mission's target stage) and the star-reward bar below. A click on a stage opens FubenFight.
/// </summary>
class FubenStage : IGameUI<FubenStage>
{
    /// <summary>
    /// The chapter shown last; GuajiManager reads it to skip earlier chapters.
    /// </summary>
    internal static Duplicate.Chapter m_Chapter = null;

    internal UIPanel m_uiPanel = null;
    private UIImage m_imageBG = null;
    private UIObject3D m_EffectTarget = null;
    private UIObject3D m_EffectSelect = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/fuben_stage.xml");
        m_imageBG = (UIImage)m_uiPanel.GetObject("image_bg", UIObject.UIObjectType.Image);
        setlevelAwardRed(ActivityManage.judgeLevelAwardRed());
    }

    protected override void OnDestroy()
    {
        m_EffectTarget = null;
        m_EffectSelect = null;
        m_uiPanel.Destroy();
        IGameUI<FubenStageBottom>.Close(false);
    }

    /// <summary>
    /// Draws the chapter's stages. Only stages already reachable (RoleDuplicate.StageValid) and the
    /// first locked one are drawn, so the map grows as the chapter is cleared.
    /// </summary>
    internal void ShowStage(Duplicate.Chapter chapter, bool bFirstShow)
    {
        m_Chapter = chapter;
        WaidiruqinManage.m_stageBool = true;
        if (m_imageBG != null && chapter.m_strStageBG != null && chapter.m_strStageBG.Length > 0)
        {
            m_imageBG.Load(chapter.m_strStageBG);
        }

        int nButtonIndex = 0;
        int nImageIndex = 0;
        int nTextIndex = 0;
        int nObject3DIndex = 0;
        m_EffectTarget = null;
        m_EffectSelect = null;
        UIObjectCollection collection = m_uiPanel.m_ObjectCollection;

        Duplicate.Stage next = null;
        int nStageIndex = 0;
        for (int i = 0; i < chapter.m_ListStage.Count; i++)
        {
            Duplicate.Stage stage = chapter.m_ListStage[i] as Duplicate.Stage;
            if (stage == null)
            {
                continue;
            }
            nStageIndex++;
            bool bValid = RoleDuplicate.StageValid(stage);
            RoleDuplicate.StageInfo info = RoleDuplicate.GetStageInfo(stage);

            FubenNode.AddPoint(stage.m_vPoint, m_uiPanel, collection, "ni_lujingdian", ref nImageIndex);
            UIButton button = FubenNode.AddStageNameStar(stage, nStageIndex.ToString(), m_uiPanel, collection,
                ref nButtonIndex, ref nImageIndex, ref nTextIndex, OnClickStage);

            // The first valid stage without stars is the next one to fight; the mission's target
            // stage takes the target arrow instead when it is on this map.
            bool bTarget = FubenMain.m_nTargetStageID == (int)stage.m_uID;
            if (button != null && (bTarget || (next == null && bValid && (info == null || info.m_uStar == 0))))
            {
                if (!bTarget)
                {
                    next = stage;
                }
                FubenNode.AddArrow(stage, button.m_Rect, m_uiPanel, collection, ref nObject3DIndex, bTarget);
            }
            if (!bValid)
            {
                break;
            }
        }
        FubenNode.HideUnused(collection, nButtonIndex, nImageIndex, nTextIndex, nObject3DIndex);

        if (chapter.m_NodeType == Duplicate.NodeType.ChapterNormal ||
            chapter.m_NodeType == Duplicate.NodeType.ChapterHard)
        {
            IGameUI<FubenStageBottom>.Instance().SetInfo(chapter);
        }
        else
        {
            IGameUI<FubenStageBottom>.Close(false);
        }

        if (bFirstShow)
        {
            RoleDuplicate.UpdateGuideList();
        }
    }

    void OnClickStage()
    {
        Duplicate.Stage stage = UIManager.m_pSender.m_UserData as Duplicate.Stage;
        if (stage == null)
        {
            return;
        }
        if (!RoleDuplicate.StageValid(stage))
        {
            return;
        }
        IGameUI<FubenFight>.Instance().ShowFight(stage);
    }

    /// <summary>
    /// The stage's item box was opened; the map is redrawn with its new state.
    /// </summary>
    internal void OnStageItemBoxOpened(RoleDuplicate.StageInfo info)
    {
        if (m_Chapter != null)
        {
            ShowStage(m_Chapter, false);
        }
    }

    internal void setlevelAwardRed(bool bRed)
    {
        m_uiPanel.SetObjectVisible("levelaward_red", bRed);
    }

    /// <summary>
    /// FubenNode.AddArrow reports the arrow it placed over the mission's target stage.
    /// </summary>
    internal void EffectTargte(UIObject3D effect)
    {
        m_EffectTarget = effect;
    }

    /// <summary>
    /// FubenNode.AddArrow reports the arrow it placed over the next stage to fight.
    /// </summary>
    internal void EffectSelect(UIObject3D effect)
    {
        m_EffectSelect = effect;
    }

    /// <summary>
    /// FubenMain.m_nTargetStageID changed; the arrows are placed again.
    /// </summary>
    internal void UpdateEffectTarget()
    {
        if (m_Chapter != null)
        {
            ShowStage(m_Chapter, false);
        }
    }
}
