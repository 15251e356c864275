/// <summary>
/// Three sign-in states, no, nomal and highe, numbered 0 to 2 in that order.
/// </summary>
internal enum YueESignInType { ESignInType_no, ESignInType_nomal, ESignInType_highe }
