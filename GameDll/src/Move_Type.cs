/// <summary>
/// Four move kinds: nomal is 0, and Move_Type_1 to Move_Type_3 take 1 to 3.
/// </summary>
internal enum Move_Type { Move_Type_nomal, Move_Type_1, Move_Type_2, Move_Type_3 }
