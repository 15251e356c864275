/// <summary>
/// Three robot kinds, chat, friends and paiHang, with the default values 0, 1 and 2.
/// </summary>
internal enum Robot_Type { Robot_Type_chat, Robot_Type_friends, Robot_Type_paiHang }
