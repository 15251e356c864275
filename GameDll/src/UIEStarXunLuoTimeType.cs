/// <summary>
/// Three time options whose default integer values, 0 to 2, run one below their suffixes.
/// </summary>
internal enum UIEStarXunLuoTimeType { UIEStarXunLuoTimeType_1, UIEStarXunLuoTimeType_2, UIEStarXunLuoTimeType_3 }
