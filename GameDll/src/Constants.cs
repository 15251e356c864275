/// <summary>
/// Shared game constants: item qualities by colour (1 is white, as in GameCommon.GetQualityColor).
/// </summary>
internal static class Constants
{
    internal enum ITEM_QUALITY
    {
        WHITE = 1
    }
}
