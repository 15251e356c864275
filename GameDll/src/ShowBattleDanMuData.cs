/// <summary>
/// One scrolling comment on the battle screen: its text object, how long it has been flying and the
/// row (height) it holds until it is gone.
/// </summary>
class ShowBattleDanMuData
{
	internal UIText m_obj;

	internal float m_addTime;

	internal int m_posy;
}
