/// <summary>
/// State of the guild quiz / WenWu boss activity (GuildManager.m_wwType), the numbers the callers
/// also test as literals: 0 not started, 1 the quiz, 2 the boss battle, 3 over for today.
/// </summary>
internal enum WWType
{
	DEFAULT = 0,
	NOOPEN = 1,
	ATTRBOSS = 2,
	CLOSED = 3,
}
