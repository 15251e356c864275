using UnityEngine;

/// <summary>
/// The pointer (mouse, or the first touch as Unity reports it through the mouse) read once a
/// frame: its position in pixels (y down from the top) and in UI units, whether it is pressed this
/// frame and was last frame, and which system has taken the current press.
/// </summary>
static class InputManager
{
	internal enum FingerType
	{
		mouse0 = 0,
	}

	internal enum MouseOption
	{
		MouseOption_LeftButton = 0,
	}

	/// <summary>
	/// Who has taken the current press; it goes back to None once the pointer has been up for a
	/// frame.
	/// </summary>
	internal enum InputUsingType
	{
		None,
		GUI,
	}

	internal class InputState
	{
		internal float m_fPixelX;
		internal float m_fPixelY;
		internal float m_fX;
		internal float m_fY;
		internal float m_fXLast;
		internal float m_fYLast;
		internal float m_fXClick;
		internal float m_fYClick;
		internal bool m_bClicked;
		internal bool m_bClickedLast;
		internal InputUsingType m_UsingType = InputUsingType.None;
	}

	internal static InputState[] m_InputState = new InputState[] { new InputState() };

	/// <summary>
	/// False while a screen waits for the server; presses are then not reported.
	/// </summary>
	internal static bool INPUT_SWITCH_STATE = true;

	internal static void Initialize()
	{
		INPUT_SWITCH_STATE = true;
	}

	internal static void Update()
	{
		InputState state = m_InputState[(int)FingerType.mouse0];
		state.m_bClickedLast = state.m_bClicked;
		state.m_fXLast = state.m_fX;
		state.m_fYLast = state.m_fY;
		if (state.m_bClickedLast == false)
		{
			state.m_UsingType = InputUsingType.None;
		}

		Vector3 vMouse = Input.mousePosition;
		state.m_fPixelX = vMouse.x;
		state.m_fPixelY = Screen.height - vMouse.y;
		float fUIToPixel = UIManager.m_fUIToPixel > 0f ? UIManager.m_fUIToPixel : 1f;
		state.m_fX = state.m_fPixelX / fUIToPixel;
		state.m_fY = state.m_fPixelY / fUIToPixel;
		state.m_bClicked = INPUT_SWITCH_STATE && Input.GetMouseButton((int)MouseOption.MouseOption_LeftButton);

		if (state.m_bClicked && !state.m_bClickedLast)
		{
			state.m_fXClick = state.m_fX;
			state.m_fYClick = state.m_fY;
		}
	}
}
