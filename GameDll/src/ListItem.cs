/// <summary>
/// Base of a list row object: the row's controls (a UIList line's collection).
/// </summary>
internal class ListItem
{
    internal UIObjectCollection m_Collection = null;
}
