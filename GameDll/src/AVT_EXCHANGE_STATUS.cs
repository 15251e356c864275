/// <summary>
/// The show value of an exchange/discount activity row (ActivityListItem.show): 3 sold out, 4 can be
/// bought (the same numbers ActivityJieRiDH compares directly).
/// </summary>
internal enum AVT_EXCHANGE_STATUS
{
	AVT_EXCHANGE_OUT = 3,
	AVT_EXCHANGE_HASEXCHANGE = 4,
}
