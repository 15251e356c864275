/// <summary>
/// State of the guild quiz / WenWu boss activity (GuildManager.m_wwType).
/// </summary>
internal enum WWType
{
	DEFAULT,
	ATTRBOSS,
	NOOPEN,
	CLOSED,
}
