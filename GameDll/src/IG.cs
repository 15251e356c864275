/// <summary>
/// Shared UI constants. UIStateConst names UIButton's states.
/// </summary>
internal static class IG
{
    internal static class UIStateConst
    {
        internal const int NORMAL = UIButton.BSNormal;
        internal const int DISABLE = UIButton.BSDisable;
    }
}
