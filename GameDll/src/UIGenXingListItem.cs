/*
 * One entry in a party-room list. SetTeam binds the row's widgets to a GenxingData, fills in the
 * level, name and portrait (frame layout chosen by VIP level and sex), and sets m_isEquals by
 * comparing with the map's ceremony info. Clicking the button or the portrait sends a join request
 * for that entry's uuid.
 */
using UnityEngine;
class UIGenXingListItem : ListItem
{
    public void SetTeam(GenxingData teamData)
    {
        m_teamData = teamData;
        m_pTable = m_Collection.GetObject("roomtable", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_pLevel = m_Collection.GetObject("text1", UIObject.UIObjectType.Text) as UIText;
        m_pBtn = m_Collection.GetObject("btnenter", UIObject.UIObjectType.Button) as UIButton;
        m_pCell = m_Collection.GetObject("userheadicon", UIObject.UIObjectType.Icon) as UIIcon;
        m_pNameLabel = m_Collection.GetObject("isselfroom", UIObject.UIObjectType.Text) as UIText;
        m_vipImage = m_Collection.GetObject("vip", UIObject.UIObjectType.Image) as UIImage;


        string sLevel = m_teamData.level + StringManager.GetString("LEVEL");
        m_pLevel.SetText(sLevel);

        // The enter button and the portrait share the same click handler.
        UICallBackThreeDelegate clickButton = ClickButton;
        m_pBtn.SetCallBackThree(clickButton, this);
        m_pCell.SetCallBackThree(clickButton, this);

        string infoPanelName = "";

        // VIP 9 and above uses a separate info-card layout per sex.
        if (m_teamData.vipLevel >= 9)
        {
            if (m_teamData.sex == (int)MemberInfoCard.InfoCardSex.E_SEX_FEMALE)
                infoPanelName = "ui/uiinfocardmeiyuan.xml";
            else
                infoPanelName = "ui/uiinfocardhaizi.xml";
        }
        else
        {
            if (m_teamData.sex == (int)MemberInfoCard.InfoCardSex.E_SEX_FEMALE)
                infoPanelName = "ui/uiinfocardgirl.xml";
            else
                infoPanelName = "ui/uiinfocardnan.xml";
        }
        m_pCell.SetRes(infoPanelName);

        ItemReward.PhotoIconName photoIconName = ItemReward.GetPhotoIconName(m_teamData.icon);
        if (photoIconName != null)
        {
            m_pCell.Load(photoIconName.m_strIconRelativelyPath + "_M");
        }

        // Icon ids between 1 and 89999 also get a frame background from the head-icon form table.
        if (m_teamData.icon > 0 && m_teamData.icon < 90000)
        {
            GenXingRoomInfo.HeadIconForm info = GenXingRoomInfo.GetHeadIconFormInfo(m_teamData.icon);
            if (info != null)
            {
                m_pCell.m_pBackGround.spriteName = info.iconBg;
            }
        }
 
		// m_isEquals is true only when the ceremony info has a higher VIP level with the same sex
		// and icon. Without ceremony info the flag keeps its previous value.
		CeremonyMapInfoMation ceremonyMapInfo = UIGenxingMap.m_CeremonyMapInfo;
		if(ceremonyMapInfo!= null)
		{
			if(ceremonyMapInfo.m_vipLevel > m_teamData.vipLevel && 
				ceremonyMapInfo.m_sex == m_teamData.sex &&
				ceremonyMapInfo.m_iconUrl == m_teamData.icon)
			{
				m_isEquals = true;
			}
			else
			{
				m_isEquals = false;
			}
		}
		
        m_pNameLabel.SetText(m_teamData.name);
    }

    /// <summary>
    /// Ignores its arguments and sends a join-party request with this entry's uuid and a value of
    /// 1.
    /// </summary>
    private void ClickButton(object cb1, object cb2)
    {
        //点击按钮

        //点击直接进入聚会
        CS_CSEPRJoinParty ct = new CS_CSEPRJoinParty();
        ct.uuid = m_teamData.uuid;
		ct.uValue = 1;
        Network.Send(ct);
    }

    #region 成员属性（状态）
    internal UIObject3D m_pTable = null;
    internal UIText m_pLevel = null;
    internal UIButton m_pBtn = null;
    internal UIIcon m_pCell = null;
    internal GenxingData m_teamData = null;
    internal UIText m_pNameLabel = null;
    internal UIImage m_vipImage = null;
	internal bool m_isEquals = false;
    #endregion
}
