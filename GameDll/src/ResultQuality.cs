/// <summary>
/// Quality colour (GameCommon.GetQualityColor) of a gained value in a result text: the "+n" of
/// a rise is shown green.
/// </summary>
internal enum ResultQuality
{
    RESULTQUALITY_HIGH = Item.ColorType.Green,
}
