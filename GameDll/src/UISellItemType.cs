/// <summary>
/// Numbering starts at 1, so the default value 0 matches no member.
/// </summary>
internal enum UISellItemType { UISellItemType_1 = 1, UISellItemType_2, UISellItemType_3 }
