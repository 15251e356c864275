/// <summary>
/// Head photos: a player's head icon id is the define id of the partner whose icon is shown
/// (as RoleInfo.m_strHeadIcon is that partner's m_strIcon).
/// </summary>
internal class ItemReward
{
    internal class PhotoIconName
    {
        internal string m_strIconRelativelyPath = "";
    }

    /// <summary>
    /// Returns null for an id that is no partner.
    /// </summary>
    internal static PhotoIconName GetPhotoIconName(int nIconID)
    {
        if (nIconID <= 0)
        {
            return null;
        }
        Partner.Config config = Partner.GetPartnerItem((uint)nIconID);
        if (config == null)
        {
            return null;
        }
        PhotoIconName name = new PhotoIconName();
        name.m_strIconRelativelyPath = config.m_strIcon;
        return name;
    }
}
