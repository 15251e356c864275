/// <summary>
/// Button states normal and pressed (UIButton.SetState).
/// </summary>
internal enum ButtonState
{
    E_BUTTON_NORMAL = UIButton.BSNormal,
    E_BUTTON_DOWN = UIButton.BSPush
}
