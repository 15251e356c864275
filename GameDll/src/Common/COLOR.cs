namespace Common
{
    /// <summary>
    /// Item and partner quality (Item.Config.m_uQuality): 1 white, 2 green, 3 blue, 4 purple,
    /// 5 orange, 6 red, as GameCommon.GetNameBg numbers them.
    /// </summary>
    enum COLOR
    {
        COLOR_WHITE = 1,
        COLOR_BULE = 3,
        COLOR_PURPLE = 4,
        COLOR_ORANGE = 5,
        COLOR_RED = 6,
    }
}
