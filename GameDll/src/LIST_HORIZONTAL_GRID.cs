/// <summary>
/// Line templates of the sell lists (the same as BagProcessSellEquip's literals): 0 a grid line
/// of four items, 1 the empty-bag line with the shortcut buttons and the tip.
/// </summary>
internal static class LIST_HORIZONTAL_GRID
{
    internal const int DEFAULT_COLUNM = 0;
    internal const int ZERO_COLUNM = 1;
}
