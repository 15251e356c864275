/// <summary>
/// Members reuse UIEnergyType_ names but belong to this separate type, numbered 0 to 2.
/// </summary>
internal enum UIStarXunLuoType { UIEnergyType_1, UIEnergyType_2, UIEnergyType_3 }
