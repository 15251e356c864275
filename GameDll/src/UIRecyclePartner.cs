/*
 * Runs the partner recycling panel. Five slots each show one partner picked for recycling, and the
 * picked uuids kept in m_curSelPartner are sent by OnClickOK as a recycle request of type 1. Slots
 * get filled in three ways: ShowRecyclePartner lays out a given uuid list, OnClickAutoAdd picks
 * low-quality partners for the empty slots, and OnClickPartner passes the list to the partner
 * selection window and closes this panel. A slot's _StrUUID is the empty string while the slot is
 * empty, and CheckOnSelect compares against these strings so that one partner cannot sit in two
 * slots.
 */
#region

using System.Collections.Generic;

#endregion

internal class UIRecyclePartner : IGameUI<UIRecyclePartner>
{
    #region private member
    private UIPanel m_uiPanel = null;
    private UIButton m_btnOk = null;
    /// <summary>
    /// One entry per slot; the count 5 is also written into the loops of OnCreate, OnClickAutoAdd,
    /// ShowRecyclePartner and CheckOnSelect and into the full check of OnClickAutoAdd.
    /// </summary>
    private PartnrItem[] m_RecyclePartners = new PartnrItem[5];
    /// <summary>
    /// Picked uuids in order. Nothing here limits it to five; ShowRecyclePartner shows only the
    /// first five, and OnClickCancel brings later ones into a freed slot.
    /// </summary>
    private List<string> m_curSelPartner = new List<string>();
    #endregion

    #region override method

    override protected void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uirecyclepartner.xml");

        m_uiPanel.m_bEventInRect = false;
        m_uiPanel.SetCallBack("btnOK", OnClickOK);
        m_uiPanel.SetCallBack("btn_autoadd", OnClickAutoAdd);
        m_uiPanel.SetCallBack("btn_select_type", OnClickSelectType);
        m_btnOk = (UIButton)m_uiPanel.GetObject("btnOK", UIObject.UIObjectType.Button);
        // Slot i's widgets are found by the names txt_item, 3d_item, btn_add_item and btn_cancel
        // with i appended; both the model and the add button run OnClickPartner.
        for (int i = 0; i < 5; i++)
        {
            m_RecyclePartners[i] = new PartnrItem();
            m_RecyclePartners[i]._txtName = (UIText)m_uiPanel.GetObject("txt_item" + i, UIObject.UIObjectType.Text);
            m_RecyclePartners[i]._3DPartner = (UIObject3D)m_uiPanel.GetObject("3d_item" + i, UIObject.UIObjectType.Object3D);
            m_RecyclePartners[i]._3DPartner.m_pCallBack = OnClickPartner;
            m_RecyclePartners[i]._btnAdd = (UIButton)m_uiPanel.GetObject("btn_add_item" + i, UIObject.UIObjectType.Button);
            m_RecyclePartners[i]._btnAdd.m_pCallBack = OnClickPartner;
            m_RecyclePartners[i]._btnCancel = (UIButton)m_uiPanel.GetObject("btn_cancel" + i, UIObject.UIObjectType.Button);
            m_RecyclePartners[i]._btnCancel.SetVisible(false);
            // The copy gives each cancel lambda its own slot index; capturing the loop variable i
            // itself would leave every lambda reading its final value 5.
            int index = i;
            m_RecyclePartners[i]._btnCancel.m_pCallBack = () => OnClickCancel(index);
        }
        m_bInitRed = true;
        // If the recycle container window does not exist yet, it is created and shown with the
        // partner recycle type.
        if (IGameUI<UIRecycle>.Instance(false) == null)
        {
            IGameUI<UIRecycle>.Instance(true).ShowRecycle(ERecycleType.E_RECYCLE_PARTNER);
        }
    }

    override protected void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    #endregion

    #region event

    void OnClickOK()
    {
        // During guide list 24 a press completes it and starts list 25, before the empty-selection
        // check and whether or not anything is picked.
        if (GuideManager.GetGuideListID() == 24)
        {
            GuideManager.CompleteGuide(24);
            GuideManager.StartGuideList(25);
        }
        if (m_curSelPartner.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_NOT_SELECT_PARTNER"));
            return;
        }

        // The OK button goes to state 2 before the request is sent; MakeSureRecycle puts it back
        // to state 0.
        m_btnOk.SetState(2);
        Network.Send(new CS_Recycle { recycletype = 1, guidlist = m_curSelPartner }); // 请求回收
    }

    //一键自动添加
    void OnClickAutoAdd()
    {
        int count = 0;
        foreach (var item in m_RecyclePartners)
        {
            if (item._StrUUID != "")
            {
                count++;
            }
        }

        if (count == 5)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_SEL_PARTNER_ENOUGH"));
            return;
        }
        List<RolePartner.PartnerItem> canRecycle = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> lowQuality = new List<RolePartner.PartnerItem>();
        //第一步获取能回收的队员
        foreach (var partnerItem in RolePartner.m_ListPartners)
        {
            var partner = partnerItem;
            // A partner is a candidate only if it is not in a formation, not an exp-type partner,
            // not already in a slot, and above quality 1.
            if (FormationManager.IfPartnerOnUse(partner.uuid) || partner.m_Config.m_bExpType || CheckOnSelect(partner.uuid) || partner.m_Config.m_uQuality <= 1) //无法回收或已在回收列表中的队员
            {
                continue;
            }
            canRecycle.Add(partner);
        }
        if (canRecycle.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_PARTNER"));
            return;
        }
        //第二步，再获取4级以下的能回收的队员
        foreach (RolePartner.PartnerItem item in canRecycle)
        {
            var partner = item;
            // Of the candidates only qualities 2 and 3 are added. Separate tips tell apart having
            // no candidate at all and having no low-quality one.
            if (partner.m_Config.m_uQuality < 4)
            {
                lowQuality.Add(partner);
            }
        }
        if (lowQuality.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_LOW_PARTNER"));
            return;
        }
        //将队员列表按照品阶、成长等级、ID从小到大排序
        lowQuality.Sort((a, b) => 
        {
            // Ascending by quality, then level, then config ID, so the lowest partners fill the
            // first free slots.
            int result = a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if(result == 0)
            {
                result = a.m_nLevel.CompareTo(b.m_nLevel);
                if (result == 0)
                {
                    result = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                }
            }
            return result;
        });

        // used walks the sorted list while empty slots are filled in index order and occupied
        // slots are skipped. With slots 0 and 2 occupied and two candidates, the first goes to
        // slot 1, the second to slot 3, and slot 4 is reset to the empty look.
        int used = 0;
        for (int slot = 0; slot < 5; ++slot)
        {
            if (m_RecyclePartners[slot]._StrUUID == "")
            {
                if (lowQuality.Count > used)
                {
                    RolePartner.PartnerItem partner = lowQuality[used];
                    m_RecyclePartners[slot]._btnAdd.SetVisible(false);
                    m_RecyclePartners[slot]._3DPartner.Load(partner.m_Config.m_uModelID);
                    m_RecyclePartners[slot]._3DPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
                    m_RecyclePartners[slot]._txtName.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));
                    m_RecyclePartners[slot]._btnCancel.SetVisible(true);
                    m_RecyclePartners[slot]._StrUUID = partner.uuid;
                    used++;
                    if (!m_curSelPartner.Contains(partner.uuid))
                        m_curSelPartner.Add(partner.uuid);
                }
                else
                {
                    m_RecyclePartners[slot]._btnAdd.SetVisible(true);
                    m_RecyclePartners[slot]._3DPartner.Destroy();
                    m_RecyclePartners[slot]._txtName.SetText("");
                    m_RecyclePartners[slot]._btnCancel.SetVisible(false);
                    m_RecyclePartners[slot]._StrUUID = "";
                }
            }
        }
    }

    void OnClickSelectType()
    {
        // Opens the type selection only if some partner of quality 2 to 4 is outside formations
        // and not exp-type. This range reaches quality 4, unlike auto-add, and partners already in
        // slots still count.
        if(CheckHasQuality())
            IGameUI<UIRecycleByType>.Instance(true).SelectQuality(Item.ItemType.Partner);
        else
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_LOW_PARTNER"));
            return;
        }
    }

    void OnClickPartner()
    {
        int count = 0;
        // Counts the same candidates as the first step of OnClickAutoAdd; with none, the selection
        // window is not opened.
        foreach (var partner in RolePartner.m_ListPartners)
        {
            if (!FormationManager.IfPartnerOnUse(partner.uuid) && !partner.m_Config.m_bExpType && !CheckOnSelect(partner.uuid) && partner.m_Config.m_uQuality > 1)  //可以回收
            {
                count++;
            }
        }

        if (count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("RECYCLE_HAS_NO_PARTNER"));
            return;
        }

        IGameUI<UIPartnerSelect>.Instance(true).SetCurUUIDs(m_curSelPartner, UIPartnerSelect.uiType.E_FOR_RECYCLE);

        IGameUI<UIRecyclePartner>.Close(false);
    }

    private void OnClickCancel(int nIndex)
    {
        if (nIndex < m_RecyclePartners.Length)
        {
            // The cancelled uuid leaves the selection, then GetNextOtherPartner looks for a picked
            // uuid that no slot holds. With a-g picked and a-e in slots, cancelling slot 2 removes
            // c, and f, the first uuid not in a slot, moves into slot 2. With five or fewer picked
            // nothing qualifies and the slot is emptied.
            m_curSelPartner.Remove(m_RecyclePartners[nIndex]._StrUUID);
            string next = GetNextOtherPartner();
            if (next != "")
            {
                RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(next);
                m_RecyclePartners[nIndex]._btnAdd.SetVisible(false);
                m_RecyclePartners[nIndex]._3DPartner.Load(partner.m_Config.m_uModelID);
                m_RecyclePartners[nIndex]._3DPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
                m_RecyclePartners[nIndex]._txtName.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));
                m_RecyclePartners[nIndex]._btnCancel.SetVisible(true);
                m_RecyclePartners[nIndex]._StrUUID = partner.uuid;
            }
            else
            {
                m_RecyclePartners[nIndex]._btnAdd.SetVisible(true);
                m_RecyclePartners[nIndex]._3DPartner.Destroy();
                m_RecyclePartners[nIndex]._txtName.SetText("");
                m_RecyclePartners[nIndex]._btnCancel.SetVisible(false);
                m_RecyclePartners[nIndex]._StrUUID = "";
            }

        }
    }
    #endregion

    #region private method
    /// <summary>
    /// Returns the first picked uuid that no slot holds, or an empty string when every picked uuid
    /// is already in a slot.
    /// </summary>
    private string GetNextOtherPartner()
    {
        for (int i = 0; i < m_curSelPartner.Count; i++)
        {
            if (!CheckOnSelect(m_curSelPartner[i]))
            {
                return m_curSelPartner[i];
            }
        }
        return "";
    }

    /// <summary>
    /// Replaces the selection with the entries of listUUID, or leaves it empty when null, and shows
    /// the first five in slots 0-4. Slots past the list's length are reset to empty. Under guide
    /// list 24 a non-empty selection starts the guide step huishou06.
    /// </summary>
    internal void ShowRecyclePartner(List<string> listUUID = null)
    {
        m_curSelPartner.Clear();
        if (listUUID != null) m_curSelPartner.AddRange(listUUID);
        if (GuideManager.GetGuideListID() == 24 && m_curSelPartner != null && m_curSelPartner.Count > 0)
        {
            GuideManager.StartGuide("huishou06");
        }
        for (int i = 0; i < 5; i++)
        {
            if (m_curSelPartner != null && m_curSelPartner.Count > i)
            {
                RolePartner.PartnerItem partner = RolePartner.GetPlayerPartner(m_curSelPartner[i]);
                if (partner != null)
                {
                    m_RecyclePartners[i]._btnAdd.SetVisible(false);
                    m_RecyclePartners[i]._3DPartner.Load(partner.m_Config.m_uModelID);
                    m_RecyclePartners[i]._3DPartner.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(partner.tplevel, partner.m_Config.m_uID));
                    m_RecyclePartners[i]._txtName.SetText(GameCommon.GetQualityColor(partner.GetName(), partner.m_Config.m_uQuality));
                    m_RecyclePartners[i]._btnCancel.SetVisible(true);
                    m_RecyclePartners[i]._StrUUID = partner.uuid;
                }
            }
            else
            {
                m_RecyclePartners[i]._btnAdd.SetVisible(true);
                m_RecyclePartners[i]._3DPartner.Destroy();
                m_RecyclePartners[i]._txtName.SetText("");
                m_RecyclePartners[i]._btnCancel.SetVisible(false);
                m_RecyclePartners[i]._StrUUID = "";
            }
        }
    }

    //检查队员是否在列表内
    private bool CheckOnSelect(string uuid)
    {
        // All five slots are compared, empty ones too, so an empty uuid matches whenever any slot
        // is empty.
        for (int nIndex = 0; nIndex < 5; nIndex++)
        {
            if (m_RecyclePartners[nIndex]._StrUUID == uuid) // 已经选择的
            {
                return true;
            }
        }
        return false;
    }

    internal void MakeSureRecycle()
    {
        // The null check covers a call made before OnCreate has looked up the button.
        if (m_btnOk != null)
            m_btnOk.SetState(0);
    }

    bool CheckHasQuality()
    {
        for (int i = 0; i < RolePartner.m_ListPartners.Count; ++i )
        {
             RolePartner.PartnerItem partner = RolePartner.m_ListPartners[i];
            // Quality must be above 1 and below 5, so 2, 3 or 4.
            if (partner.m_Config.m_uQuality < 5 && partner.m_Config.m_uQuality > 1 && !FormationManager.IfPartnerOnUse(partner.uuid) && !partner.m_Config.m_bExpType)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Widgets of one slot and the uuid it shows; _StrUUID stays empty while the slot shows its add
    /// button.
    /// </summary>
    private class PartnrItem
    {
        public UIText _txtName;
        public UIButton _btnAdd;
        public UIObject3D _3DPartner;
        public UIButton _btnCancel;

        public string _StrUUID = "";
    }
    
    // 记录可以点击的按钮是否已经出现
    internal static bool m_bInitRed = false; 
}
