/*
 * Clickable element with three states, normal, pushed and disabled, each drawn with its own entry
 * of m_pRender. LoadConfig reads the renders, audio and flags from the layout node. The input
 * handlers switch state and queue a mesh rebuild of the owner when the state changes; a release
 * inside the button posts m_pCallBack through UIManager. The static m_bSending flag makes buttons
 * marked "sending" ignore input while it is set. The nested classes only give extra names to the
 * same three values.
 */
using UnityEngine;
using System.Security;
using System;

class UIButton : UIObject
{
    /// <summary>
    /// State values double as indices into m_pRender, and BSTypeMax is its length.
    /// </summary>
    internal const int BSNormal = 0;
    internal const int BSPush = 1;
    internal const int BSDisable = 2;
    internal const int BSTypeMax = 3;

    // The screens name the three states under several names; each name is one of BSNormal,
    // BSPush or BSDisable.
    internal static class ButtonState
    {
        internal const int BS_NORMAL = BSNormal;
        internal const int BS_DISABLE = BSDisable;
        internal const int BUTTON_NORMAL = BSNormal;
        internal const int BUTTON_CURRENT = BSPush;
        internal const int BUTTON_STATE_NORMAL = BSNormal;
        internal const int BUTTON_STATE_PRESSED = BSPush;
        internal const int BUTTON_STATE_DISABLE = BSDisable;
        internal const int BUTTON_STATE_GRAY = BSDisable;
        internal const int Normal = BSNormal;
        internal const int Disable = BSDisable;
        internal const int Disabled = BSDisable;
    }
    internal static class State
    {
        internal const int Normal = BSNormal;
        internal const int NORMAL = BSNormal;
        internal const int PRESSED = BSPush;
        internal const int Disable = BSDisable;
        internal const int Disabled = BSDisable;
        internal const int DISABLE = BSDisable;
        internal const int Invalid = BSDisable;
        internal const int Hide = BSDisable;
        internal const int Eraseticket = BSDisable;
    }
    internal static class BtnState
    {
        internal const int BS_NORMAL = BSNormal;
        internal const int BS_CHECK = BSPush;
        internal const int BTN_NORMAL = BSNormal;
        internal const int BTN_GREY = BSDisable;
        internal const int BTN_ST_NORMAL = BSNormal;
        internal const int BTN_ST_FOCUS = BSPush;
        internal const int Active = BSNormal;
        internal const int Disabled = BSDisable;
    }
    internal static class STATE
    {
        internal const int ENABLE = BSNormal;
        internal const int DISABLE = BSDisable;
    }
    internal static class BUTTON_STATE
    {
        internal const int NORMAL = BSNormal;
        internal const int DISABLE = BSDisable;
        internal const int STATE_NORMAL = BSNormal;
        internal const int STATE_DISABLE = BSDisable;
        internal const int BUTTON_STATE_NORMAL = BSNormal;
        internal const int BUTTON_STATE_PRESSED = BSPush;
    }
    internal static class ENUM_BUTTON_STATE
    {
        internal const int FOCUSED = BSNormal;
        internal const int DISABLED = BSDisable;
    }
    internal static class UIButtonState
    {
        internal const int BUTTON_STATE_NORMAL = BSNormal;
        internal const int BUTTON_STATE_DISABLE = BSDisable;
    }
    internal static class eState
    {
        internal const int Normal_Float = BSNormal;
        internal const int Disable_Float = BSDisable;
    }
    internal static class ButtonStatus
    {
        internal const int Enable = BSNormal;
        internal const int Press = BSPush;
    }

    // ←状态改变回调函数(改变Button样式)
    internal UIManager.UICallBackDelegate m_pChangeStateCallBack = null;

    // ←按下回调函数
    internal UIManager.UICallBackDelegate m_pCallBack = null;

    /// <summary>
    /// Default click sound. LoadConfig swaps it for the normal render's audio when the node gives
    /// no audio or gives this same path.
    /// </summary>
    static string DEFAULT_AUDIO = "audio/anchu_anjian.wav.audio";

    /// <summary>audio/anchu_anjian.wav.audio;audio/anchu_queding.wav.audio;audio/anchu_wuqi_buttmp3.audio;audio/anchu_zhuageng_xuanzhongmp3.audio;audio/anchu_huode_jiangpinmp3.audio;</summary>
    internal string m_strAudio = DEFAULT_AUDIO;

	internal static bool m_bSending = false; // ←在m_bSendingMarker=true的情况下,m_bSending = false才有作用

    /// <summary>
    /// Read from the "loading" attribute. On a click it sets UIManager.m_uWaitFrame to the next
    /// game frame instead of 0.
    /// </summary>
    internal bool m_bDelayCallBack = false;
	internal bool m_bSendingMarker = false; //←按钮是否在m_bSending为true时被屏蔽
    internal int m_nState = BSNormal;

    internal UIRender[] m_pRender = new UIRender[BSTypeMax];

    internal UIButton() { m_eType = UIObjectType.Button; }
    internal override void Destroy()
    {
    }
    internal override void CloneFrom(UIObject obj)
    {
        // Copies only the renders and m_uOppositeType; callbacks, audio, flags and state keep
        // their own values.
        UIButton _b = (UIButton)obj;
        m_pRender[0] = _b.m_pRender[0];
        m_pRender[1] = _b.m_pRender[1];
        m_pRender[2] = _b.m_pRender[2];
        m_uOppositeType = _b.m_uOppositeType;
    }
    internal override void LoadConfig(SecurityElement node, ref float fPositionZ)
    {
        m_uOppositeType = GameFile.GetXMLUIntValue(node, "oppositetype", 0, UInt32.MaxValue);

        UIManager.GetRenderConfig(GameFile.GetXMLString(node, "render", ""), m_pRender);

        m_bDelayCallBack = GameFile.GetXMLBoolValue(node, "loading", false);
		m_bSendingMarker = GameFile.GetXMLBoolValue(node, "sending", false);

        m_strAudio = GameFile.GetXMLString(node, "audio", DEFAULT_AUDIO);
        if (m_strAudio == DEFAULT_AUDIO)
        {
            if (m_pRender[0] != null && m_pRender[0].m_audio != "")
            {
                m_strAudio = m_pRender[0].m_audio;
            }
        }
    }
    internal override void Initialize()
    {
    }
    internal override void CollectMesh()
    {
        // Only the render for the current state is drawn; a null entry draws nothing.
        if (m_pRender[m_nState] != null)
        {
            UIMeshBuilder.UIBuildingRenderRect rt = UIMeshBuilder.AddBuildingRenderRect(this);
            rt.m_pRender = m_pRender[m_nState];
            rt.m_rc.SetRect(m_Rect);
            // When the pushed state reuses the normal render, the rectangle grows by 5 on each
            // side; for example, a 100x40 button is drawn at 110x50.
            if (m_nState == BSPush && m_pRender[m_nState] == m_pRender[0])
            {
                //←由于使用了蒙板，所以不能取边界
                rt.m_rc.m_fLeft -= 5;
                rt.m_rc.m_fTop -= 5;
                rt.m_rc.m_fRight += 5;
                rt.m_rc.m_fBottom += 5;
            }
        }
    }
    internal override void OnMouseDown(InputManager.InputState state)
    {
        // Disabled or hidden buttons ignore presses, and so do sending-marked buttons while the
        // global flag is set.
        if (m_nState == BSDisable || m_bVisible == false) return;

		if (m_bSendingMarker && m_bSending)
			return;

        // The sound and rebuild happen only on the change into pushed, so repeated down events
        // don't replay audio; the state callback still runs each time.
        if (m_nState != BSPush)
        {
            // ←改变按钮状态, 需要重建Mesh
            UIMeshBuilder.AddBuildMesh(m_pOwner);
            if (m_strAudio != null)
            {
                AudioManager.PlayUIAudio(m_strAudio);
            }
        }
        m_nState = BSPush;
        if (m_pChangeStateCallBack != null)
        {
            m_pChangeStateCallBack();
        }
    }
    internal override void OnMouseUP(InputManager.InputState state)
    {
        // Release resets the state to normal and runs the state callback before the sending check,
        // so a blocked button still pops back up.
        if (m_nState == BSDisable) return;
        if (m_nState != BSNormal)
        {
            // ←改变按钮状态, 需要重建Mesh
            UIMeshBuilder.AddBuildMesh(m_pOwner);
        }
        m_nState = BSNormal;
        if (m_pChangeStateCallBack != null)
        {
            m_pChangeStateCallBack();
        }

		if (m_bSendingMarker && m_bSending)
			return;

        // The click fires only if the release point is still inside the button, so dragging off
        // before release cancels it.
        if (PointInObject(state.m_fX, state.m_fY))
        {
            // ←触发Button事件
            UIManager.SetUIEvent(this, m_pCallBack);
            UIManager.m_uWaitFrame = m_bDelayCallBack ? (GameRoot.m_uGameFrame + 1) : 0;
        }
    }
    internal override void OnMouseMove(InputManager.InputState state)
    {
        if (m_nState == BSDisable) return;
    }
    internal override bool PointInObject(float fX, float fY)
    {
        if (m_bVisible == false) return false;
        if (m_Rect.PointInRect(fX, fY) == false) return false;
        // The click mask applies only in the normal state and only when the normal render's owner
        // has one; otherwise the rectangle test alone decides.
        if (m_nState == 0 && m_pRender[0] != null && m_pRender[0].m_pOwner.m_ClickMask != null)
        {
            if (m_pRender[0].m_pOwner.PointValid(m_pRender[0], m_Rect, fX, fY) == false)
            {
                return false;
            }
        }
        return true;
    }
    internal void SetEnable(bool bEnable)
    {
        SetState(bEnable ? BSNormal : BSDisable);
    }
    internal bool IsEnable()
    {
        return m_nState != BSDisable;
    }
    internal void SetState(int nState)
    {
        // Always queues a rebuild and runs the state callback, even when the state is unchanged.
        // m_nState indexes m_pRender in CollectMesh, so only 0 to 2 are valid.
        UIMeshBuilder.AddBuildMesh(m_pOwner);
        m_nState = nState;
        if (m_pChangeStateCallBack != null)
        {
            m_pChangeStateCallBack();
        }
    }
    internal int GetState()
    {
        return m_nState;
    }
    /// <summary>
    /// Replaces all three renders by name, in normal, pushed and disabled order, and queues a
    /// rebuild.
    /// </summary>
    internal void Load(string strTexture1, string strTexture2, string strTexture3)
    {
        m_pRender[0] = UIManager.GetRenderConfig(strTexture1);
        m_pRender[1] = UIManager.GetRenderConfig(strTexture2);
        m_pRender[2] = UIManager.GetRenderConfig(strTexture3);
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
    // The click callback gets this button and the user data.
    internal void SetCallBackThree(UICallBackThreeDelegate pCallBack, object pUserData)
    {
        // Stores the user data and replaces any earlier click callback.
        m_UserData = pUserData;
        m_pCallBack = delegate() { pCallBack(this, pUserData); };
    }
}
