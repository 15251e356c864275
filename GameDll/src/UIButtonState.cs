/// <summary>
/// Button states as passed to UIButton.SetState.
/// </summary>
internal static class UIButtonState
{
    internal const int UIButtonState_Disable = UIButton.BSDisable;
}
