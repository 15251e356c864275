/*
 * Builds a panel that resets one fabao: the player picks an eligible fabao, sees its level and JL
 * level, then pays diamonds to send a recycle request for it. OnCreate loads the layout, hides
 * every detail widget and opens UIRecycle in E_INIT_ENERGY mode if it is not already open. The add
 * button and the icon open UIChangeEquip on fabao items. ShowRecycleEquip fills the panel and
 * stores the chosen uuid in m_strEnergyUUID. OnClickOK sends that uuid, and OnClickCancel clears
 * it.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

class UIInitEnergy : IGameUI<UIInitEnergy>
{
    private UIPanel m_uiPanel = null;
    private UIIcon m_iconHead = null;
    private UIText m_txtName = null;
	/// <summary>
	/// Slot 0 shows the fabao level and slot 1 its JL level. Both are filled from the panel objects
	/// "txt_info0" and "txt_info1".
	/// </summary>
	private UIText[] m_txtInfos = new UIText[2];
    private UIText m_txtOK = null;
    private UIText m_txtDiamond = null;
    private UIImage m_imageDiamond = null;
    private UIButton m_btnCancel = null;
    private UIText m_txtCancel = null;
    private UIButton m_btnOK = null;
    private UIButton m_btnAdd = null;

    /// <summary>
    /// The uuid of the fabao on show, or "" when nothing is chosen. OnClickOK sends it, and
    /// OnClickEnergy uses it so the current item is not counted as a choice.
    /// </summary>
    private string m_strEnergyUUID = "";

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiinitenergy.xml");
        // Hide the detail widgets before ShowInfo(false) runs, so the panel first appears with
        // only the add button.
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btnOK", OnClickOK);
        m_uiPanel.SetCallBack("icon_item", OnClickEnergy);

        m_uiPanel.SetCallBack("btn_cancel", OnClickCancel);
        m_uiPanel.SetCallBack("btn_add", OnClickEnergy);

        m_iconHead = (UIIcon)m_uiPanel.GetObject("icon_item", UIObject.UIObjectType.Icon);
        m_iconHead.SetVisible(false);
        m_txtName = (UIText)m_uiPanel.GetObject("txt_item", UIObject.UIObjectType.Text);

        m_btnCancel = (UIButton)m_uiPanel.GetObject("btn_cancel", UIObject.UIObjectType.Button);
        m_btnCancel.SetVisible(false);
        m_txtCancel = (UIText)m_uiPanel.GetObject("txtcancel", UIObject.UIObjectType.Text);
        m_txtCancel.SetVisible(false);
        m_btnOK = (UIButton)m_uiPanel.GetObject("btnOK", UIObject.UIObjectType.Button);
        m_btnOK.SetVisible(false);
        m_btnAdd = (UIButton)m_uiPanel.GetObject("btn_add", UIObject.UIObjectType.Button);
        m_txtOK = (UIText)m_uiPanel.GetObject("txtOK", UIObject.UIObjectType.Text);
        m_txtOK.SetVisible(false);
        m_txtDiamond = (UIText)m_uiPanel.GetObject("txt_cost_diamond", UIObject.UIObjectType.Text);
        m_txtDiamond.SetVisible(false);
        m_imageDiamond = (UIImage)m_uiPanel.GetObject("image_diamond", UIObject.UIObjectType.Image);
        m_imageDiamond.SetVisible(false);


		for (int i = 0; i < 2 ; ++i)
		{
            m_txtInfos[i] = (UIText)m_uiPanel.GetObject("txt_info" + i, UIObject.UIObjectType.Text);			
		}
		ShowInfo(false);

		// Instance(false) only checks for an open UIRecycle, so an open one is left in its current
		// mode.
		if (null == IGameUI<UIRecycle>.Instance(false))
		{
			UIRecycle ui = IGameUI<UIRecycle>.Instance();
			ui.ShowRecycle(ERecycleType.E_INIT_ENERGY, true);
		}

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnClickOK()
    {  
        // Fewer than 50 diamonds opens the charge box, and nothing is sent. The OK button only
        // becomes visible through ShowRecycleEquip, after m_strEnergyUUID is set.
        if (RoleInfo.m_uDiamond < 50)
        {
            PayManager.ShowChargeBox();
        }
        else
        {
            List < string > uidList = new List<string>();
            uidList.Add(m_strEnergyUUID);
            Network.Send(new CS_Recycle() { recycletype = 4, guidlist =  uidList});
        }
    }

    void OnClickEnergy()
    {
        // A fabao counts if it has been raised (level above 1 or JL level above 0), is of Fabao
        // type, is not on the formation and is not the one already shown. For example, a level 1,
        // JL 0 fabao never counts.
        bool bExist = false;
        foreach (RoleItem.FabaoItem faoItem in RoleItem.m_ListFabaoItem)
        {
            if ((faoItem.m_uLevel > 1 || faoItem.m_uJLlevel > 0) 
                && faoItem.m_Config.m_Type == Item.ItemType.Fabao 
                && !FormationManager.IfFaBaoOnFormation(faoItem.m_uuid)
                && faoItem.m_uuid != m_strEnergyUUID)
            {
                bExist = true;
            }
        }

        if (!bExist)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_INIT_ENERGY"));
            return;
        }

        // The picker is opened only when at least one fabao qualifies. Otherwise the tip above is
        // shown instead.
        IGameUI<UIChangeEquip>.Instance().OpenUI(Item.ItemType.Fabao, 1);
    }

    void OnClickCancel()
    {
        ShowInfo(false);
        // Clearing the uuid along with the text means a later OK press cannot resend the old item.
        m_strEnergyUUID = "";

		for (int i = 0; i < 2 ; ++i)
		{
            m_txtInfos[i].SetText("");		
		}
    }

    /// <summary>
    /// A null uuid resets the panel to its empty state. A uuid that GetPlayerFaBao cannot find
    /// changes nothing, so the item shown before stays on screen.
    /// </summary>
    internal void ShowRecycleEquip(string uuid = null)
    {
        if (null != uuid)
        {
            RoleItem.FabaoItem fabaoItem = RoleItem.GetPlayerFaBao(uuid);
            if (null != fabaoItem)
            {
                ShowInfo(true);
                // Show
                string itemPath = fabaoItem.m_Config.m_strIcon + "_Big";
                m_iconHead.Load(itemPath);
                m_txtName.SetText(GameCommon.GetQualityColor(fabaoItem.m_Config.m_strName, fabaoItem.m_Config.m_uQuality));
                m_strEnergyUUID = fabaoItem.m_uuid;

				string[] temp = new string[2];
                temp[0] = fabaoItem.m_uLevel.ToString();
                temp[1] = fabaoItem.m_uJLlevel.ToString();

				for (int i = 0; i < 2; ++i)
				{
                    m_txtInfos[i].SetText(temp[i]);	
				}
            }
        }
        else
        {
            ShowInfo(false);

			for (int i = 0; i < 2; ++i)
			{
                m_txtInfos[i].SetText("");	
			}
         
        }
    }

    /// <summary>
    /// Toggles the add button against every detail widget. The add button shows only when no item
    /// is shown, and all the rest show only when one is.
    /// </summary>
    void ShowInfo(bool bShow)
    {
        m_btnAdd.SetVisible(!bShow);
        m_iconHead.SetVisible(bShow);
        m_txtName.SetVisible(bShow);
        m_btnCancel.SetVisible(bShow);
        m_txtCancel.SetVisible(bShow);
        m_txtDiamond.SetVisible(bShow);
        m_imageDiamond.SetVisible(bShow);
        m_btnOK.SetVisible(bShow);
        m_txtOK.SetVisible(bShow);
        m_uiPanel.SetObjectVisible("hs_xinxibg", bShow);
        m_uiPanel.SetObjectVisible("hs_xinxibgzs", bShow);
        m_uiPanel.SetObjectVisible("txt_title0", bShow);
        m_uiPanel.SetObjectVisible("txt_title1", bShow);
        m_uiPanel.SetObjectVisible("txt_info0", bShow);
        m_uiPanel.SetObjectVisible("txt_info1", bShow);
    }
}
