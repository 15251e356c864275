/// <summary>
/// Indexes of UIButton.m_pRender: normal, pushed, and the third (disabled) render.
/// </summary>
internal enum BUTTON_S_STATE
{
    BUTTON_STATE_NOR = UIButton.BSNormal,
    BUTTON_STATE_PUSH = UIButton.BSPush,
    BUTTON_STATE_FOCUS = UIButton.BSDisable
}
