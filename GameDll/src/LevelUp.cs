/// <summary>
/// Called by Partner.Init with the other partner subsystems. No code in the client reads a
/// level-up table of its own (partner experience is LevelExp), so there is nothing to load.
/// </summary>
class LevelUp
{
    internal static void Init()
    {
    }
}
