/// <summary>
/// Button states pushed and released (UIButton.SetState).
/// </summary>
internal enum UIStateButton
{
    UISTATE_BUTTON_RELEASING = UIButton.BSNormal,
    UISTATE_BUTTON_PUSH = UIButton.BSPush
}
