/*
 * Loads a UI layout from "ui/<name>.xml" as the only live game UI and plays back its key-frame
 * animations. Load destroys every other registered UI, builds the panel, fills its lists and
 * collects the objects that have key frames. OnUpdate then calls UpdateTime each frame with the
 * seconds since playback began. Load must run before OnUpdate, because the panel and the key-frame
 * list are only created there.
 */
using System.Collections.Generic;
internal class GameUIPreview : IGameUI<GameUIPreview>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Game frame from which playback time counts. Before it, the pose at time 0 is shown.
    /// </summary>
    uint m_uStartFrame;
    /// <summary>
    /// float.MaxValue means the clock has not started. The first update at or after m_uStartFrame
    /// stores the current time here.
    /// </summary>
    float m_fStartTime;

    /// <summary>
    /// Longest key-frame length among the collected objects, set by Load.
    /// </summary>
    float m_fKeyLength = 0f;
    List<UIObject> m_ListKeyFrame;

    protected override void OnCreate()
    {
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        m_uiPanel = null;
    }

    internal override void OnUpdate()
    {
        // Example: a Load at frame 10 sets the start frame to 11. The update at frame 10 shows
        // time 0, and frame 11 starts the clock, so its elapsed time is also 0.
        if (m_uStartFrame > GameRoot.m_uGameFrame)
        {
            UpdateTime(0f);
        }
        else
        {
            if (m_fStartTime == float.MaxValue)
            {
                m_fStartTime = GameRoot.m_fTimeSinceGameStart;
            }
            float fDiff = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
            UpdateTime(GameRoot.m_fTimeSinceGameStart - m_fStartTime);
        }
    }

    private void UpdateTime(float fTime)
    {
        float fAlpha = 1f;
        float fPositionX = 0;
        float fPositionY = 0;
        float fScaleX = 1;
        float fScaleY = 1;
        float fRotation = 0;
        // The pose values are not reset inside the loop. Each object's GetFrame first resets them
        // to the defaults, so nothing carries over from the previous object.
        for (int i = m_ListKeyFrame.Count - 1; i >= 0; --i)
        {
            UIObject obj = m_ListKeyFrame[i];
            obj.m_KeyFrame.GetFrame(fTime, ref fAlpha, ref fPositionX, ref fPositionY, ref fScaleX, ref fScaleY, ref fRotation);
            obj.SetAlpha(fAlpha);

            // Rotation, scale and position come from the key frame, and the last two arguments are
            // always 0.
            obj.SetMatrix(fRotation, fScaleX, fScaleY, fPositionX, fPositionY, 0f, 0f);
        }
        // The panel mesh is queued once per update, after every animated object has its new pose.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    internal void Load(string strFileName)
    {
        if (m_uiPanel != null)
        {
            m_uiPanel.Destroy();
        }

        // This preview is removed first, so the loop below does not destroy it.
        GameUIManager.m_ListGameUI.Remove(this);

        // The loop only ends if DestroyController takes each controller out of m_ListGameUI.
        while (GameUIManager.m_ListGameUI.Count > 0)
        {
            GameUIManager.m_ListGameUI[0].DestroyController();
        }
        GameUIManager.m_ListGameUI.Add(this);

        // Key-frame config is set up before the panel is created from the XML file.
        KeyFrameConfig.Init();
        m_uiPanel = UIManager.CreatePanel("ui/"+strFileName+".xml");

        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
        {
            UIObject Object = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (Object.m_eType == UIObject.UIObjectType.List)
            {
                UIList pcList = (UIList)Object;
                for (int j = 0; j < pcList.m_ListType.Count; ++j)
                {
                    // One line is added for each list type, so the preview shows every line layout
                    // the list defines.
                    pcList.AddLine(j, false, true, -1);
                }
                pcList.AdjustSize();
            }
        }

        // Playback starts on the next frame, so the time spent loading is not counted as elapsed
        // time.
        m_uStartFrame = GameRoot.m_uGameFrame + 1;
        m_fStartTime = float.MaxValue;
        m_ListKeyFrame = new List<UIObject>();
        m_fKeyLength = 0f;
        for (int i = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; --i)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_KeyFrame != null)
            {
                float fLength = obj.m_KeyFrame.GetLength();
                if (fLength > m_fKeyLength)
                {
                    m_fKeyLength = fLength;
                }
                m_ListKeyFrame.Add(obj);
            }
        }

       
    }

}
