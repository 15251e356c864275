/// <summary>
/// Button states by enabled/disabled (UIButton.SetState).
/// </summary>
internal enum UIStateType
{
    ENABLE = UIButton.BSNormal,
    DISABLE = UIButton.BSDisable
}
