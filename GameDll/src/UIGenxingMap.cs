/// <summary>
/// The party map's selection: the owner of the selected map, or null when none is selected.
/// </summary>
internal class UIGenxingMap
{
    internal static CeremonyMapInfoMation m_CeremonyMapInfo = null;
}
