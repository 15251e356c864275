namespace Common
{
    /// <summary>
    /// Partner camps as stored in Partner.Config.m_uCampType: 0 neutral (the leading role), then
    /// the four camps.
    /// </summary>
    enum CampType
    {
        NEUTRALITY = 0,
        BEI = 1,
        XI = 2,
        HUA = 3,
        SAN = 4,
    }
}
