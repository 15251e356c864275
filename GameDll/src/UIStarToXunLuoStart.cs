/*
 * Confirmation dialog for a XunLuo on a star land. OnCreate loads the layout, looks up the widgets
 * and wires the close, cancel and sure buttons. The caller then passes the land, exploit info,
 * type, VIP type and a uuid through setNeedData, which picks the cost icon and builds the tip
 * text. Confirming sends the stored values through StarManage.addPartnerXunLuo and closes the
 * dialog.
 */
using UnityEngine;

class UIStarToXunLuoStart : IGameUI<UIStarToXunLuoStart>
{
	UIPanel m_uiPanel = null;
	
	private UIButton m_closeUi = null;
	private UIText m_title = null;
	private UIText m_castTips = null;
	private UIButton m_sure = null;
	private UIText m_sureText = null;

	private UIButton m_cancel = null;
	private UIText m_cancelText = null;
	private UIImage m_jinglibackimage = null;

	private UIStarXunLuoType m_type = UIStarXunLuoType.UIEnergyType_1;
	private UIEStarXunLuoVipType m_vipType = UIEStarXunLuoVipType.UIStarXunLuoVipType_1;
	private StarLandInfo m_landInfo = null;
	private StarExploitInfo m_starExploitInfo = null;
	private string m_wjUUid = "";

	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uistartoxunluostart.xml");
		if(m_uiPanel == null){
			Debug.Log("ui/uistartoxunluostart.xml is error");
            return;
        }
		m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose");
		m_title = (UIText)m_uiPanel.GetObject("titleImage");
		m_castTips = (UIText)m_uiPanel.GetObject("sureCast");
		m_sure = (UIButton)m_uiPanel.GetObject("sureBtn");
		m_cancel = (UIButton)m_uiPanel.GetObject("cancelBtn");
		m_sureText = (UIText)m_uiPanel.GetObject("sureBtnText");
		m_cancelText = (UIText)m_uiPanel.GetObject("cancelBtnText");
		m_jinglibackimage = (UIImage)m_uiPanel.GetObject("jingli");
		// If any widget is missing, setup stops here, so no texts or callbacks are assigned.
		if(m_closeUi == null || m_title == null 
			|| m_castTips == null || m_sure == null
			|| m_cancel == null || m_sureText == null
			|| m_cancelText == null || m_jinglibackimage == null)
        {
			Debug.Log("ui/uistartoxunluostart.xml is error");          
			return;
		}
		m_closeUi.m_pCallBack = OnClickClose;
		m_sureText.SetText(StringManager.GetString("OK"));
		m_cancelText.SetText(StringManager.GetString("CANCEL"));
		m_title.SetText(StringManager.GetString("SYSTEM_TIPS"));
		m_sure.m_pCallBack = sureOnClick;
		m_cancel.m_pCallBack = OnClickClose;
	}

    protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
	}

    void OnClickClose()
    {
		UIStarToXunLuoStart.Close();
    }

	void sureOnClick()
	{
		// Both enums are sent as their numeric value plus one; for example, a type of 0 goes out
		// as 1.
		StarManage.addPartnerXunLuo(m_landInfo.m_landid, (byte)(m_type + 1), (byte)(m_vipType + 1),m_wjUUid);
		UIStarToXunLuoStart.Close();
	}

	internal void setNeedData(StarLandInfo landInfo,StarExploitInfo starExploitInfo,UIStarXunLuoType type,UIEStarXunLuoVipType vipType,string wjUuid)
	{
		m_type = type;
		m_vipType = vipType;
		m_landInfo = landInfo;
		m_wjUUid = wjUuid;
		m_starExploitInfo = starExploitInfo;
		// The fields are stored before this check, so confirming uses them even when setup exits
		// early. Type or VIP values of 3 or more are rejected before they index the cost tables.
		if(m_starExploitInfo == null || m_landInfo == null	
			|| (int)m_type >= 3 || (int)m_vipType >= 3)
		{
			return;
		}

		StarXunLuoCast xunLuoCast = StarManage.m_castXunLuo[(int)m_type];
		if(xunLuoCast == null)
		{
			return;
		}
		// The cost type and amount come from the row chosen by type, at the column chosen by VIP
		// value.
		uint castType = xunLuoCast.castType[(int)m_vipType];
		uint castNum = xunLuoCast.castNum[(int)m_vipType];

		if(castType == (uint)ConstInfo.ResourceType.ERTypePower)
		{
			m_jinglibackimage.Load("jingli");
		}else
		{
			m_jinglibackimage.Load("zuanshi");
		}

		// castNum fills the hour slot of the tip and the minutes come from UIStarXunLuo.m_EXLTime
		// for the same type. The VIP tip key ends with the VIP value, e.g. STAR_VIPXUNLUOTIPS_1
		// for value 1.
		uint hour = castNum; //hour
		uint minite = UIStarXunLuo.m_EXLTime[(int)m_type];
		string vipTipsTemp = StringManager.GetString("STAR_VIPXUNLUOTIPS_" + (uint)m_vipType);
		string str = string.Format(StringManager.GetString("STAR_CASTTIPS"), hour,minite,vipTipsTemp);
		m_castTips.SetText(str);
	}
}
