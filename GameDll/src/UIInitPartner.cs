/*
 * Shows a panel where the player picks one partner to recycle with the E_INIT_PARTNER recycle
 * type, previews it, and sends the request. OnCreate loads the layout, wires the buttons, hides
 * every detail widget through ShowInfo(false) and opens the recycle panel if none exists. The add
 * button and the 3D model both open the change-partner picker in mode 2. ShowRecyclePartner fills
 * the preview for a uuid and stores that uuid in m_strPartnerUUID, which OnClickOK sends in a
 * CS_Recycle request. Cancel resets the preview and the stored uuid.
 */
using System.Collections.Generic;

class UIInitPartner : IGameUI<UIInitPartner>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiinitpartner.xml");
        m_uiPanel.m_bEventInRect = false;

        m_uiPanel.SetCallBack("btnOK", OnClickOK);
        m_uiPanel.SetCallBack("partner3d", OnClickPartner);
        m_uiPanel.SetCallBack("btn_cancel", OnClickCancel);
        m_uiPanel.SetCallBack("btn_add", OnClickAdd);
        // The 3D preview stays hidden until ShowRecyclePartner shows a partner through
        // ShowInfo(true).
        m_objPartner = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
        m_objPartner.SetVisible(false);

        m_txtName = m_uiPanel.GetObject("txt_name", UIObject.UIObjectType.Text) as UIText;

        m_btnCancel = m_uiPanel.GetObject("btn_cancel", UIObject.UIObjectType.Button) as UIButton;
        m_btnCancel.SetVisible(false);
        m_txtCancel = m_uiPanel.GetObject("txtcancel", UIObject.UIObjectType.Text) as UIText;
        m_txtCancel.SetVisible(false);

        m_btnAdd = m_uiPanel.GetObject("btn_add", UIObject.UIObjectType.Button) as UIButton;        

        m_btnOK = m_uiPanel.GetObject("btnOK", UIObject.UIObjectType.Button) as UIButton;
        m_btnOK.SetVisible(false);
        m_txtOK = m_uiPanel.GetObject("txtOK", UIObject.UIObjectType.Text) as UIText;
        m_txtOK.SetVisible(false);

        // The four info texts txt_info0 to txt_info3 are filled by ShowRecyclePartner in this
        // order: level, tplevel, jxlevel and tmlevel.
        for (int i = 0; i < 4; ++i)
        {
            m_txtInfos[i] = m_uiPanel.GetObject("txt_info" + i, UIObject.UIObjectType.Text) as UIText;
        }

        // Hides the name, model, cancel and OK widgets and shows the add button, so the panel
        // opens in its empty state.
        ShowInfo(false);

        // Instance(false) is checked first and Instance(true) is only called when it yields null,
        // so an existing recycle panel is not asked to show the recycle type again.
        if (IGameUI<UIRecycle>.Instance(false) == null)
        {
            IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_INIT_PARTNER, true);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// The order of checks matters. The capacity check runs first, then the diamond balance, and
    /// only after both pass is a one-element uuid list sent with recycletype 3.
    /// </summary>
    void OnClickOK()
    {
        // When CheckpPartnerCapacity returns true, the method returns and nothing is sent.
        if (RolePartner.CheckpPartnerCapacity())
        {
            return;
        }

        // With 49 diamonds the charge box opens instead. With 50 or more, the request is sent.
        if (RoleInfo.m_uDiamond < 50)
        {
            PayManager.ShowChargeBox();
            return;
        }

        List<string> list = new List<string>();
        list.Add(m_strPartnerUUID);
        Network.Send(new CS_Recycle { recycletype = 3, guidlist = list });
    }

    void OnClickPartner()
    {
        // After a cancel the uuid is "", so tapping the model does nothing until another partner
        // is shown.
        if (m_strPartnerUUID != "")
        {
            IGameUI<UIChangePartner>.Instance(true).OpenUI(2, "");
        }
    }

    void OnClickCancel()
    {
        // Clearing m_strPartnerUUID also stops OnClickPartner from opening the picker.
        ShowInfo(false);
        m_strPartnerUUID = "";

        for (int i = 0; i < 4; ++i)
        {
            m_txtInfos[i].SetText("");
            m_uiPanel.SetObjectVisible("txt_title" + i, false);
        }
    }

    /// <summary>
    /// Searches for at least one partner worth offering. It must have quality above 1, must not be
    /// in use in a formation, and must differ from its base state in some way: level above 1,
    /// tplevel above 0, jxlevel above 1, tmlevel above 0, or any positive add or cacheAdd stat. For
    /// example, a quality 2 partner at level 1 with addhp 5 qualifies.
    /// </summary>
    void OnClickAdd()
    {   
        bool bRey = false;
        foreach (RolePartner.PartnerItem ptitem in RolePartner.m_ListPartners)
        {
            if (ptitem.m_Config.m_uQuality > 1 
                && !FormationManager.IfPartnerOnUse(ptitem.uuid) 
                && ( 
                ptitem.m_nLevel > 1
                || ptitem.tplevel > 0 
                || ptitem.jxlevel > 1
                || ptitem.tmlevel > 0 

                || ptitem.addatk>0
                || ptitem.addhp>0
                || ptitem.addmagicdef>0
                || ptitem.addphydef>0 

                || ptitem.cacheAddatk>0
                || ptitem.cacheAddhp>0
                || ptitem.cacheAddmagicdef>0
                || ptitem.cacheAddphydef>0 
                ))
            {
                // Only whether such a partner exists matters, so the scan stops at the first
                // match.
                bRey = true;
                break;
            }
        }

        if (!bRey)
        {           
            // When no partner qualifies, a tip is shown for 2 seconds and the picker is not
            // opened.
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_INIT_PARTNER"), 2.0f);
            return;
        }
        IGameUI<UIChangePartner>.Instance(true).OpenUI(2, "");
    }

    /// <summary>
    /// When uuid is null, the details are hidden and the add button is hidden as well. When the
    /// uuid matches no partner, the panel is left unchanged.
    /// </summary>
    internal void ShowRecyclePartner(string uuid = null)
    {
        if (uuid != null)
        {
            RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(uuid);
            if (partner != null)
            {
                // Stores the config id, not the uuid. GetCurInitPartnerID returns this value.
                m_uCurInitPartner = partner.m_Config.m_uID;
                ShowInfo(true);

                // These three config ids are shown as UI effects at scale 1 with m_nAlignY 1.
                // Every other partner loads its m_uModelID model with m_nAlignY 2.
                if (partner.m_Config.m_uID == 24511)
                {
                    m_objPartner.SetScale(1.0F);
                    m_objPartner.LoadUIEffect(85, 0);
                    m_objPartner.m_nAlignY = 1;

                }
                else if (partner.m_Config.m_uID == 24521)
                {
                    m_objPartner.SetScale(1.0F);
                    m_objPartner.LoadUIEffect(86, 0);
                    m_objPartner.m_nAlignY = 1;

                }
                else if (partner.m_Config.m_uID == 24531)
                {
                    m_objPartner.SetScale(1.0F);
                    m_objPartner.LoadUIEffect(87, 0);
                    m_objPartner.m_nAlignY = 1;

                }
                else
                {
                    m_objPartner.Load(partner.m_Config.m_uModelID, false);
                    m_objPartner.m_nAlignY = 2;
                }

                // The equip effect level comes from the partner's tplevel together with its config
                // id.
                m_objPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
                
                m_txtName.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));
                // This uuid is what OnClickOK sends and what OnClickPartner checks against "".
                m_strPartnerUUID = partner.uuid;

                // The array order must match txt_info0 to txt_info3, which ShowInfo has just
                // cleared.
                string[] stringarr = new string[4];
                stringarr[0] = partner.m_nLevel.ToString();
                stringarr[1] = partner.tplevel.ToString();
                stringarr[2] = partner.jxlevel.ToString();
                stringarr[3] = partner.tmlevel.ToString();

                for (int i = 0; i < 4; ++i)
                {                    
                    m_txtInfos[i].SetText(stringarr[i]);
                }
            }
        }
        else
        {
            ShowInfo(false);
            m_btnAdd.SetVisible(false);
        }
    }

    /// <summary>
    /// The add button is always shown in the opposite state to the details, so the panel has either
    /// the add button or a preview, never both.
    /// </summary>
    void ShowInfo(bool bShow)
    {
        m_btnAdd.SetVisible(!bShow);

        m_objPartner.SetVisible(bShow);
        //显示的时候不要将其清空,避免卡顿在清空的时候才显示
        if (!bShow)  m_objPartner.Destroy();
        m_txtName.SetVisible(bShow);

        m_btnCancel.SetVisible(bShow);
        m_txtCancel.SetVisible(bShow);

        m_btnOK.SetVisible(bShow);
        m_txtOK.SetVisible(bShow);

        m_uiPanel.SetObjectVisible("hs_xinxibg", bShow);
        m_uiPanel.SetObjectVisible("hs_xinxibgzs", bShow);      
        m_uiPanel.SetObjectVisible("image_diamond", bShow);
        m_uiPanel.SetObjectVisible("txt_cost_diamond", bShow);

        // The info texts are cleared whether showing or hiding, so callers must set them after
        // ShowInfo(true), as ShowRecyclePartner does.
        for (int i = 0; i < 4; ++i)
        {
            m_txtInfos[i].SetText("");
            m_uiPanel.SetObjectVisible("txt_title" + i, bShow);
        }

        m_uiPanel.SetObjectVisible("image_diamond", bShow);
        m_uiPanel.SetObjectVisible("txt_cost_diamond", bShow);
    }

    /// <summary>
    /// Returns 0 until a partner has been shown.
    /// </summary>
    internal uint GetCurInitPartnerID()
    {
        return m_uCurInitPartner;
    }

    /// <summary>
    /// Toggles btn_add by name, apart from the visibility that ShowInfo gives it.
    /// </summary>
    internal void SetAddVisible(bool bShow)
    {
        m_uiPanel.SetObjectVisible("btn_add", bShow);
    }

    private UIPanel m_uiPanel = null;
    private UIObject3D m_objPartner = null;
    private UIText m_txtName = null;
    private UIText[] m_txtInfos = new UIText[4];
    private UIText m_txtOK = null;

    private UIButton m_btnCancel = null;
    private UIText m_txtCancel = null;
    private UIButton m_btnAdd = null;
    private UIButton m_btnOK = null;

    /// <summary>
    /// An empty string means no partner is chosen.
    /// </summary>
    private string m_strPartnerUUID = "";
    private uint m_uCurInitPartner = 0;
}
