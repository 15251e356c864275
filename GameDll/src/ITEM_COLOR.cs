/// <summary>
/// Item quality values (Item.Config.m_uQuality) that GuildChosePiece sorts pieces by; the same
/// numbers as Item.ColorType.
/// </summary>
internal enum ITEM_COLOR
{
    E_PURPLE = Item.ColorType.Purple,
    E_ORANGE = Item.ColorType.Orange,
}
