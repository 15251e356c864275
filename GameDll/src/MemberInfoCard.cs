/// <summary>
/// Info card of a party member; the room list picks the card layout by the member's sex
/// (sex 1 is male, as on the server-select screen, so female is 0).
/// </summary>
internal class MemberInfoCard
{
	internal enum InfoCardSex
	{
		E_SEX_FEMALE = 0,
	}
}
