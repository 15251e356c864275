/*
 * Implements an on-screen direction stick that steers the player role. The panel starts hidden and
 * ignores panel events. Instead, OnUpdate polls every InputManager state each frame and treats
 * each one as a new press, a held press or a release. A press inside the background image claims
 * that input and sets m_bDirection. While held, the input moves the knob and the role; on release,
 * the role goes idle and the panel hides again.
 */
using UnityEngine;

internal class MainDirectionBar : IGameUI<MainDirectionBar>
{
    private UIPanel m_uiPanel = null;
    private UIImage m_imageDirectionBG = null;
    private UIImage m_imageDirection = null;
    private Vector2 m_vInitPos = new Vector2();
    private float m_fTouthRadius = 0.0f;
    private bool m_bDirection = false;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/main_direction_bar.xml");
        m_uiPanel.m_bVisible = false;
        m_uiPanel.m_bProcessEvent = false;

        m_imageDirectionBG = m_uiPanel.GetObject("image_direction_bg", UIObject.UIObjectType.Image) as UIImage;
        m_imageDirection = m_uiPanel.GetObject("image_direction", UIObject.UIObjectType.Image) as UIImage;

        // The stick centre is the background's world position plus half its size, and its reach is
        // half its width. Both are fixed at creation.
        m_imageDirectionBG.GetWorldPosition(out m_vInitPos.x, out m_vInitPos.y);
        m_vInitPos.x += m_imageDirectionBG.m_fInitWidth * 0.5f;
        m_vInitPos.y += m_imageDirectionBG.m_fInitHeight * 0.5f;
        m_fTouthRadius = m_imageDirectionBG.m_fInitWidth * 0.5f;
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
			if (state.m_bClicked && state.m_bClickedLast)
			{
				OnMove(state);
			}
			else if (!state.m_bClicked && state.m_bClickedLast)
			{
				OnMouseUp(state);
			}
			else if (state.m_bClicked && !state.m_bClickedLast)
			{
				OnMouseDown(state);
			}
		}
	}

    void OnMove(InputManager.InputState state)
    {
        if (m_bDirection)
        {
            Vector2 vVector = new Vector2(state.m_fX - m_vInitPos.x, state.m_fY - m_vInitPos.y);
            float fRadius = Mathf.Sqrt(vVector.x * vVector.x + vVector.y * vVector.y);
            // The knob's distance from the centre is capped at the reach. For example, a touch 80
            // units away with a reach of 50 places the knob 50 units out in the same direction.
            if (fRadius > m_fTouthRadius)
            {
                fRadius = m_fTouthRadius;
            }
            vVector.Normalize();
            float fX = m_vInitPos.x + vVector.x * fRadius - m_imageDirection.m_fInitWidth * 0.5f;
            float fY = m_vInitPos.y + vVector.y * fRadius - m_imageDirection.m_fInitHeight * 0.5f;
            m_imageDirection.SetWorldPosition(fX, fY);

            // The screen offset becomes the ground vector (x, 0, -y), which is rotated by the
            // camera, flattened and normalised. The role therefore targets a point one unit away
            // in that direction; a zero offset normalises to zero and leaves the target on the
            // role itself.
            Vector3 vDirect = Camera.main.transform.rotation * new Vector3(vVector.x, 0.0f, -vVector.y);
            vDirect.y = 0.0f;
            vDirect.Normalize();
            if (ObjectManager.m_RoleObject != null)
            {
                ActionMovingDirect action = ObjectManager.m_RoleObject.SetAction<ActionMovingDirect>();
                action.SetTarget(ObjectManager.m_RoleObject.m_Position + vDirect);
            }
        }
    }

    void OnMouseUp(InputManager.InputState state)
    {
        if (m_bDirection)
        {
            if (ObjectManager.m_RoleObject != null)
            {
                ObjectManager.m_RoleObject.SetAction<ActionIdle>();
            }
            if (IGameUI<MainBottom>.Instance(false) != null)
            {
                IGameUI<MainBottom>.Instance(false).HideUnderDirection(false);
            }
            m_bDirection = false;
            m_uiPanel.m_bVisible = false;
        }
    }

    void OnMouseDown(InputManager.InputState state)
    {
        // Only input that no other consumer has claimed can start steering. The hit test uses
        // coordinates relative to the panel origin.
        if (state.m_UsingType == InputManager.InputUsingType.None)
        {
            if (m_imageDirectionBG.m_Rect.PointInRect(state.m_fX - m_uiPanel.m_fX, state.m_fY - m_uiPanel.m_fY))
            {
                state.m_UsingType = InputManager.InputUsingType.GUI;

                m_bDirection = true;
                m_uiPanel.m_bVisible = true;
                if (IGameUI<MainBottom>.Instance(false) != null)
                {
                    IGameUI<MainBottom>.Instance(false).HideUnderDirection(true);
                }
            }
        }
    }
}
