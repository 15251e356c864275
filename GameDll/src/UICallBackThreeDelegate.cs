/// <summary>
/// Click callback that gets the control clicked and its user data (UIButton.SetCallBackThree,
/// UIIcon.SetCallBackThree).
/// </summary>
internal delegate void UICallBackThreeDelegate(object pSender, object pUserData);
