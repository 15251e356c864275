/// <summary>
/// Three scale levels whose integer values, 0 to 2, match their suffixes.
/// </summary>
internal enum XiangQian_Scale { XiangQian_Scale_0, XiangQian_Scale_1, XiangQian_Scale_2 }
