/// <summary>
/// Four side values, left, top, right and bottom, numbered 0 to 3 in that order.
/// </summary>
internal enum MoveObjectType { MoveObjectType_left, MoveObjectType_top, MoveObjectType_right, MoveObjectType_bottom }
