/// <summary>
/// Partner camp ids (Partner.Config.m_uCampType). Combo skills of a Star-camp partner hide the
/// third skill row.
/// </summary>
enum CAMP_TYPE
{
    CAMP_Star = 4,
}
