/// <summary>
/// Goal condition types of day7.csv / day14 rows (m_condtype): 1 gain heroes, 3 gain a given hero
/// (the two whose progress the 7-day screen shows on tab 1).
/// </summary>
internal enum MissionConditionType
{
	Mct_GetHero = 1,
	Mct_GetFixHero = 3,
}
