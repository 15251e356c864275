/*
 * Shows a speech bubble at a point in the 3D world and closes it on the first click release from
 * any input. SetText keeps only the background and text objects for the given type, fills in the
 * text and moves the panel to the point's screen position.
 */
using UnityEngine;
using System.Collections.Generic;

internal class HeadTalk : IGameUI<HeadTalk>
{
    private UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/headtalk.xml");
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
        for (int i = 0; i < InputManager.m_InputState.Length; ++i)
        {
            InputManager.InputState state = InputManager.m_InputState[i];
            if (state.m_bClickedLast == true && state.m_bClicked == false)
            {
                IGameUI<HeadTalk>.Close(false);
                break;
            }
        }
    }
    /// <summary>
    /// For strType "a" it keeps "bg_a" and "text_a" and hides every other object. Nothing here
    /// makes objects visible again, so hidden ones stay hidden on later calls to the same instance.
    /// </summary>
    internal void SetText(Vector3 vWorldPosition, string strType, string str)
    {
        string bgFlag = "bg_" + strType;
        string textFlag = "text_" + strType;
        List<UIObject> pList = m_uiPanel.m_ObjectCollection.m_ListObject;
        for (int i = pList.Count - 1; i >= 0; --i)
        {
            UIObject pObj = pList[i];
            if (pObj.m_strName == textFlag)
            {
                (pObj as UIText).SetText(str);
                continue;
            }
            else if (pObj.m_strName == bgFlag)
            {
                continue;
            }
            pObj.SetVisible(false);
        }
        Vector2 vPos = UIObjectRender.WorldToScreen(vWorldPosition);
        m_uiPanel.SetPosition(vPos.x, vPos.y);
    }
}
