/// <summary>
/// Horizontal text alignment for UIText.SetAlign (0 left, 1 centre, 2 right).
/// </summary>
internal enum FontAlign
{
    FontAlignLeft = 0
}
