/// <summary>
/// Plain fields for an attacking team: icon, name, color, zdl and level.
/// </summary>
internal class AtkTeamInfo
{
	internal int icon;
	internal string name = "";
	internal uint color;
	internal uint zdl;
	internal uint level;
}
