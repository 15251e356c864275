/// <summary>
/// Tab button states on the cross-server rank screen: the chosen tab shows pressed
/// (UIButton.BSPush), the other one normal (UIButton.BSNormal).
/// </summary>
internal enum BoxStates
{
	UnHighLight = 0,
	Over = 1,
}
