/// <summary>
/// Names the guild war's base-info encType values (SC_FB_GetBaseInfo.encType) that the fighting
/// screen checks. 2 (nobody invaded) is compared as a number in GuildFightMain.
/// </summary>
internal class GuildMian
{
	internal enum EncironmentType
	{
		XuePoDiHun = 1,
	}
}
