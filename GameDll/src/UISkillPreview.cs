/*
 * Runs a full-screen skill preview. OnCreate saves the main camera pose and FOV, turns off GUI
 * rendering, loads the damage-number texture and clears the music. ShowSkill hides the
 * UITuijianZrDetail scene if that UI exists and starts SkillPreview; OnUpdate advances it each
 * frame. OnDestroy undoes these steps and restores the saved camera through
 * CameraManager.SetPosition.
 */
using UnityEngine;

class UISkillPreview : IGameUI<UISkillPreview>
{
    internal UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/skillpreview.xml");
		m_uiPanel.m_bCGUI = true;
        m_uiPanel.SetCallBack("btn_pass", OnClickClose);
        UIObjectRender.m_bRenderGUI = false;

        DamageNumber.LoadTexture();

        // Captured before the preview runs so that OnDestroy can put the camera back.
        m_vPrePos = Camera.main.transform.position;
        m_qPreRot = Camera.main.transform.rotation;
        m_fPreFov = CameraManager.m_fFov;

        AudioManager.SetMusic(null);
    }

    protected override void OnDestroy()
    {
        SceneManager.ResetMusic();
        UIObjectRender.m_bRenderGUI = true;
        DamageNumber.Destroy();
        m_uiPanel.Destroy();
        SkillPreview.Clear();
        CameraManager.SetPosition(m_vPrePos, m_qPreRot, m_fPreFov);

        // The detail scene is re-shown only if that UI still exists.
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
        {
            IGameUI<UITuijianZrDetail>.Instance(false).SetSceneVisible(true);
        }
    }

    void OnClickClose()
    {
        IGameUI<UISkillPreview>.Close(false);
    }

    /// <summary>
    /// Processes preview actions within one frame until one reports TimeLimit; Sucess keeps the
    /// loop going. End at any point closes the UI and returns without calling UpdateAnim.
    /// </summary>
    internal override void OnUpdate()
    {
        SkillPreview.ActionResult result;

        bool bContinue = true;

        while (bContinue)
        {
            if (SkillPreview.ProcessAction() == SkillPreview.ActionResult.End)
            {
                IGameUI<UISkillPreview>.Close(false);
                return;
            }

            result = SkillPreview.ProcessAction();
            switch (result)
            {
                case SkillPreview.ActionResult.Sucess:
                    break;
                case SkillPreview.ActionResult.End:
                    IGameUI<UISkillPreview>.Close(false);
                    return;
                case SkillPreview.ActionResult.TimeLimit:
                    bContinue = false;
                    break;
            }
        }

        SkillPreview.UpdateAnim();
    }

    internal void ShowSkill(uint uSkillID, uint uRenderID, uint uRenderIDTeam1, uint uRenderIDTeam2)
    {
        if (IGameUI<UITuijianZrDetail>.Instance(false) != null)
        {
            IGameUI<UITuijianZrDetail>.Instance(false).SetSceneVisible(false);
        }

        SkillPreview.Start(uSkillID, uRenderID, uRenderIDTeam1, uRenderIDTeam2);
    }

    /// <summary>
    /// Camera state saved in OnCreate and restored in OnDestroy.
    /// </summary>
    private Vector3 m_vPrePos = Vector3.zero;
    private Quaternion m_qPreRot = Quaternion.identity;
    private float m_fPreFov = 0;
}
