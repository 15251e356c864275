/// <summary>
/// Item quality values (Item.Config.m_uQuality); the same numbers as Item.ColorType.
/// </summary>
internal enum EItemQuality
{
    EIQ_RED = Item.ColorType.Red,
}
