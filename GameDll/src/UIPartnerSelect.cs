/*
 * Lets the player pick partners either as material to level up one partner or for recycling, then
 * hands the result on. SetCurUUIDs must run first: it stores the mode, keeps an untouched copy of
 * the incoming selection plus a working copy, and builds a grid of four tiles per row from
 * RolePartner.m_ListPartners. A tap on a tile goes to OnSelectPartner, which edits the working
 * copy, refreshes the marks through UpdateSelect and advances tutorial guides. OK, after an
 * optional confirmation for high-quality picks, sends the working copy to UIRecyclePartner. Close
 * sends the untouched copy instead. Neither sends anything in level-up mode while a
 * UIPartnerLevelUp exists.
 */
using Protocol;
using System;
using System.Collections;
using System.Collections.Generic;

class UIPartnerSelect : IGameUI<UIPartnerSelect>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listPartner = null;

    private UIText m_txtExpTips = null;
    private UIText m_txtCapacity = null;

    /// <summary>
    /// UUID of the partner being levelled; ShowAllPartner leaves it out of the grid and
    /// UpdateExpTips reads its level and experience.
    /// </summary>
    internal string m_strCurUUID = "";

    /// <summary>
    /// Selection as passed to SetCurUUIDs and never edited here, so closing can hand it back
    /// unchanged.
    /// </summary>
    private List<string> m_curUUIDs = null;
    /// <summary>
    /// Working selection edited by taps; both lists stay null until SetCurUUIDs runs, so OK and
    /// tile taps depend on it having been called.
    /// </summary>
    private List<string> m_newUUIDs = null;

    /// <summary>
    /// Mode chosen in SetCurUUIDs; it decides which partners are offered, the selection cap and
    /// which tip text is shown.
    /// </summary>
    private uiType m_UIType = uiType.E_FOR_LEVEL_UP;
    internal int m_nUiFrom = -1;
    internal uint m_curChangePartnerPos = 0;
    internal string m_strOperation = "";

    internal enum uiType
    {
        E_FOR_LEVEL_UP      = 0,
        E_FOR_RECYCLE       = 1,
    }
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerselect.xml");
        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;
        }
        m_uiPanel.SetCallBack("btnok", OnButtonOK);

        m_listPartner = m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List) as UIList;
        m_txtExpTips = m_uiPanel.GetObject("txt_exp_tips", UIObject.UIObjectType.Text) as UIText;
        m_txtCapacity = m_uiPanel.GetObject("txt_capacity", UIObject.UIObjectType.Text) as UIText;
        uint nCapacity = RoleInfo.m_Vip.m_uCapacity;
        // Shows owned partner count over the VIP capacity, e.g. 37 owned with capacity 50 gives
        // the CAPACITY text followed by 37/50.
        m_txtCapacity.SetText(StringManager.GetString("CAPACITY") + RolePartner.m_ListPartners.Count + "/" + nCapacity);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() { }

    void OnButtonClose()
    {
        // In level-up mode with a UIPartnerLevelUp present nothing is sent; otherwise the recycle
        // screen gets the original selection back, so edits made here are dropped.
        if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP && IGameUI<UIPartnerLevelUp>.Instance(false) != null)
        {
        }
        else
        {
            IGameUI<UIRecyclePartner>.Instance().ShowRecyclePartner(m_curUUIDs);
        }

        Close();
    }

    void OnButtonOK()
    {
        // Any selected partner with quality above 4 stops here and asks for confirmation, and the
        // hand-off then happens in CallBackSelect; one box is shown however many such partners are
        // picked.
        for (int i = 0; i < m_newUUIDs.Count; i++)
        {
            RolePartner.PartnerItem pdata = RolePartner.GetPlayerPartner(m_newUUIDs[i]);
            if (pdata != null && pdata.m_Config.m_uQuality > 4)
            {
                string[] btnTexts = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("SELECT_ITEM_MSGBOX_TIPS"), btnTexts, CallBackSelect, "", false);
                return;
            }
        }

        // Same hand-off as closing, but with the edited selection.
        if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP && IGameUI<UIPartnerLevelUp>.Instance(false) != null)
        {
        }
        else
        {
            IGameUI<UIRecyclePartner>.Instance().ShowRecyclePartner(m_newUUIDs);
        }
        Close();
    }

    void CallBackSelect(int btnIdnex)
    {
        // Index 0 is the first button, labelled OK in OnButtonOK; any other index leaves this
        // panel open with the selection intact.
        if(btnIdnex == 0)
        {
            if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP && IGameUI<UIPartnerLevelUp>.Instance(false) != null)
            {
            }
            else
            {
                IGameUI<UIRecyclePartner>.Instance().ShowRecyclePartner(m_newUUIDs);
            }
            Close();
        }
    }

    void OnSelectPartner(string strUUID)
    {
        AudioManager.Play("audio/anchu_anjian.wav.audio", false);

        // Tapping an already selected partner deselects it, except when
        // GuideManager.GetGuideListID() is 24, where the tap is ignored.
        if (m_newUUIDs.Contains(strUUID))
        {
            if (GuideManager.GetGuideListID() == 24)
            {
                return;
            }

            m_newUUIDs.Remove(strUUID);
            UpdateSelect();
        }
        else
        {
            // Caps before adding: level-up allows 5 picks below role level 65 and 10 from 65 on,
            // recycle allows 5. At the cap a tip shows for 2 seconds and nothing is added.
            if (m_UIType == uiType.E_FOR_LEVEL_UP)
            {
                if ((RoleInfo.m_uLevel < 65 && m_newUUIDs.Count >= 5) ||
                    (RoleInfo.m_uLevel >= 65 && m_newUUIDs.Count >= 10))
                {
                    TipsManage.ShowTips(StringManager.GetString("LEVEL_UP_ITEM_ENOUGH"), 2.0f);
                    return;
                }
            }
            else
            {
                if (m_newUUIDs.Count >= 5)
                {
                    TipsManage.ShowTips(StringManager.GetString("RECYCLE_SEL_PARTNER_ENOUGH"), 2.0f);
                    return;
                }
            }

            m_newUUIDs.Add(strUUID);
            UpdateSelect();
            // Each add during the matching tutorial step starts the next step; at shengji07 the
            // list's scrolling is also switched off and OnClickGuideCallBack carries the chain on.
            if (GuideManager.IsCurrentGuide("shengji05"))
            {
                GuideManager.StartGuide("shengji06");
            }
            else if (GuideManager.IsCurrentGuide("shengji06"))
            {
                GuideManager.StartGuide("shengji07");
            }
            else if (GuideManager.IsCurrentGuide("shengji07"))
            {
                GuideManager.StartGuide("shengji09", OnClickGuideCallBack);
                m_listPartner.m_bRollEnable = false;
            }
            else if (GuideManager.IsCurrentGuide("shengji8"))
            {
                GuideManager.StartGuide("shengji10");
            }
            else if (GuideManager.IsCurrentGuide("shengji10"))
            {
                GuideManager.StartGuide("shengji11");
            }
            else if (GuideManager.IsCurrentGuide("huishou04"))
            {
                GuideManager.StartGuide("huishou05");
            }
        }
    }

    void OnClickGuideCallBack(GuideManager.GuideStepData guide)
    {
        // Moves the scroll slider using the first row's size plus 250, so the list needs at least
        // one row here, then starts step shengji8.
        m_listPartner.m_Scroll.SetSlider(m_listPartner.m_ListElement[0].m_fSize + 250, 0.5f, false);
        GuideManager.StartGuide("shengji8");
    }

    void UpdateSelect()
    {
        // Only the marks are redrawn, not the grid. Each row has four slots, and a slot's UUID
        // comes from the m_UserData that ShowAllPartner put on its head icon; heads hidden as
        // empty slots are skipped.
        int count = m_listPartner.m_ListElement.Count;
        for (int i = 0; i < count; i++)
        {
            UIList.Element element = m_listPartner.m_ListElement[i];
            for (int j = 0; j < 4; ++j)
            {
                UIObject obj = element.m_Collection.GetObject("head" + j, UIObject.UIObjectType.TypeMax);
                if (obj != null && obj.m_bVisible == true )
                {
                    string strUUID = obj.m_UserData as string;
                    element.m_Collection.SetObjectVisible("chushou_gou" + j, m_newUUIDs.Contains(strUUID));
                    element.m_Collection.SetObjectVisible("chushou_zhezhao" + j, m_newUUIDs.Contains(strUUID));
                }
            }
        }

        if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP)
            UpdateExpTips();
        else if(m_UIType == UIPartnerSelect.uiType.E_FOR_RECYCLE)
            UpdateNumTips();
    }

    /// <summary>
    /// Orders by quality ascending, then level descending, then config ID ascending; e.g. quality 3
    /// level 20 comes before quality 3 level 10, and both come before any quality 4.
    /// </summary>
    class PartnerComparer : IComparer<RolePartner.PartnerItem>
    {
        public int Compare(RolePartner.PartnerItem a, RolePartner.PartnerItem b)
        {
            int iCompare = a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (iCompare == 0)
            {
                iCompare = -a.m_nLevel.CompareTo(b.m_nLevel);
                if (iCompare == 0)
                {
                    iCompare = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                }
            }

            return iCompare;
        }
    }

    void ShowAllPartner()
    {
        List<RolePartner.PartnerItem> tempList = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> selList = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> decList = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> heroList = new List<RolePartner.PartnerItem>();

        foreach (RolePartner.PartnerItem pdata in RolePartner.m_ListPartners)
        {
            // Selected partners are listed whatever their formation state, so they can always be
            // deselected.
            if (m_newUUIDs.Contains(pdata.uuid) == true)
            {
                selList.Add(pdata);
                continue;
            }
            else if(FormationManager.IfPartnerOnUse(pdata.uuid) == false && pdata.uuid != m_strCurUUID)
            {
                // Recycle mode hides exp-type partners and those below quality 2; level-up mode
                // puts exp-type partners in their own group, shown ahead of the rest.
                if (m_UIType == UIPartnerSelect.uiType.E_FOR_RECYCLE && 
                    (pdata.m_Config.m_bExpType == true || pdata.m_Config.m_uQuality < 2))
                {
                    continue;
                }
                if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP && pdata.m_Config.m_bExpType == true)
                {
                    heroList.Add(pdata);
                }
                else
                {
                    decList.Add(pdata);
                }
            }
        }

        PartnerComparer oComparer = new PartnerComparer();
        selList.Sort(oComparer);
        heroList.Sort(oComparer);
        decList.Sort(oComparer);
        // Final order: selected, then exp-type (level-up only), then the rest, each group sorted
        // by PartnerComparer.
        tempList.AddRange(selList);
        tempList.AddRange(heroList);
        tempList.AddRange(decList);

        // Ceiling division into rows of four, e.g. 9 partners: 9 % 4 is 1, so 9 / 4 + 1 gives 3
        // rows, and slots 9 to 11 of the last row are hidden below.
        int columns = tempList.Count % 4 == 0 ? tempList.Count / 4 : tempList.Count / 4 + 1;
        for (int i = 0; i < columns; i++)
        {
            UIList.Element element = m_listPartner.AddLine(0);
            for (int j = 0; j < 4; j++)
            {
                int index = i * 4 + j;
                if (index < tempList.Count)
                {
                    RolePartner.PartnerItem pdata = tempList[index];
                    // strUUID is declared per slot, so each tap lambda and the head's m_UserData
                    // keep their own partner's UUID.
                    string strUUID = pdata.uuid;


                    UIImage hbbg = element.m_Collection.GetObject("hbbg" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage camp_type = element.m_Collection.GetObject("camp_type" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIIcon head = element.m_Collection.GetObject("head" + j, UIObject.UIObjectType.Icon) as UIIcon;
                    UIImage chushou_zhezhao = element.m_Collection.GetObject("chushou_zhezhao" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage chushou_gou = element.m_Collection.GetObject("chushou_gou" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIText role_type = element.m_Collection.GetObject("role_type" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txtlevel = element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txt_name = element.m_Collection.GetObject("txt_name" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txtexp = element.m_Collection.GetObject("txtexp" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txt_jiban = element.m_Collection.GetObject("txt_jiban" + j, UIObject.UIObjectType.Text) as UIText;

                    camp_type.Load(GameCommon.GetCamp(pdata.m_Config.m_uCampType), false);

                    head.Load(pdata.m_Config.m_strHead);
                    head.m_pCallBack = () => { OnSelectPartner(strUUID); };
                    head.m_UserData = strUUID;
                    chushou_zhezhao.SetVisible(m_newUUIDs.Contains(strUUID));
                    chushou_gou.SetVisible(m_newUUIDs.Contains(strUUID));

                    // Quality 1 or below keeps the default background; otherwise, e.g., quality 3
                    // loads pl_hbbg2.
                    if (pdata.m_Config.m_uQuality > 1)
                        hbbg.Load("pl_hbbg" + (pdata.m_Config.m_uQuality - 1), false);
                    hbbg.m_pCallBack = () => { OnSelectPartner(strUUID); };
                    role_type.SetText(GameCommon.GetJobName(pdata.m_Config.m_uJobType));
                    txtlevel.SetText("LV" + pdata.m_nLevel);
                    txt_name.SetText(pdata.GetName());

                    if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP)
                    {
                        // Experience this partner gives as material: cost experience for its level
                        // and quality plus current and base experience. UpdateExpTips sums the
                        // same formula over the selection, so the tile numbers add up to its
                        // total.
                        int fCurExp = LevelExp.GetCostExp((int)pdata.m_nLevel, (int)pdata.m_Config.m_uQuality);
                        int fTotalExp = fCurExp + (int)pdata.curexp + (int)pdata.m_Config.baseExp;
                        txtexp.SetText(fTotalExp.ToString());
                    }
                    else
                    {
                        // Recycle mode blanks the experience number and shows the text from
                        // GetJiBan, with its background only when that text is non-empty.
                        txtexp.SetText("");
                        txt_jiban.SetText(GetJiBan(pdata));
                        element.m_Collection.SetObjectVisible("exp" + j, false);
                        element.m_Collection.SetObjectVisible("image_exp_bg" + j, (txt_jiban.m_strText != null && txt_jiban.m_strText != ""));
                    }
                }
                else
                {
                    // Slots past the last partner hide every part, so the last row shows only real
                    // tiles.
                    element.m_Collection.SetObjectVisible("hbbg" + j, false);
                    element.m_Collection.SetObjectVisible("chushou_zhezhao" + j, false);
                    element.m_Collection.SetObjectVisible("job_type_bg" + j, false);
                    element.m_Collection.SetObjectVisible("camp_type" + j, false);
                    element.m_Collection.SetObjectVisible("role_type" + j, false);
                    element.m_Collection.SetObjectVisible("head" + j, false);
                    element.m_Collection.SetObjectVisible("chushou_lvbg" + j, false);
                    element.m_Collection.SetObjectVisible("txtlevel" + j, false);
                    element.m_Collection.SetObjectVisible("txt_name" + j, false);
                    element.m_Collection.SetObjectVisible("exp" + j, false);
                    element.m_Collection.SetObjectVisible("txtexp" + j, false);
                    element.m_Collection.SetObjectVisible("txt_jiban" + j, false);
                    element.m_Collection.SetObjectVisible("chushou_gou" + j, false);
                    element.m_Collection.SetObjectVisible("image_exp_bg" + j, false);
                }
            }
        }

        m_listPartner.AdjustSize();
        if (m_UIType == UIPartnerSelect.uiType.E_FOR_LEVEL_UP)
        {
            UpdateExpTips();
        }
        else if(m_UIType == UIPartnerSelect.uiType.E_FOR_RECYCLE)
        {
            UpdateNumTips();
        }
    }

    internal void SetCurUUIDs(List<string> uuids, uiType type)
    {
        m_UIType = type;
        m_curUUIDs = new List<string>(uuids.ToArray());
        m_newUUIDs = new List<string>(uuids.ToArray());
        ShowAllPartner();
    }
    
    void UpdateExpTips()
    {
        int allexp = 0;
        int fExp = 0;

        RolePartner.PartnerItem data = null;
        // Total experience of the whole selection; UUIDs with no partner found are skipped.
        foreach (string uuid in m_newUUIDs)
        {
            data = RolePartner.GetPlayerPartner(uuid);
            if (data != null)
            {
                fExp = LevelExp.GetCostExp((int)data.m_nLevel, (int)data.m_Config.m_uQuality);
                allexp += fExp + (int)data.curexp + (int)data.m_Config.baseExp;
            }
        }

        // Needed amount is the next level's experience at the current partner's quality minus what
        // it already holds, e.g. 1200 for the next level with 300 held gives 900.
        data = RolePartner.GetPlayerPartner(m_strCurUUID);
        fExp = LevelExp.GetLevelExp((int)data.m_nLevel + 1, (int)data.m_Config.m_uQuality);
        int fNeedExp = fExp - (int)data.curexp;
        m_txtExpTips.SetText(string.Format(StringManager.GetString("NEED_EXP_TIPS"), allexp, fNeedExp));
    }

    void UpdateNumTips()
    {
        int count = 0;
        foreach (string uuid in m_newUUIDs)
        {
            // Empty strings are not counted as picks.
            if (uuid != "")
                count++;
        }
        m_txtExpTips.SetText(StringManager.GetString("RECYCLE_SELECTED") + ": " + count);
    }

    /// <summary>
    /// Tile text in recycle mode. If m_strHeJi lists IDs, the first listed partner found on a
    /// formation gives the HEJI_WITH text; if it is "0", a formation partner whose list names this
    /// one does. Failing both, it shows how many JiBan entries have a partner on a formation, or
    /// stays empty when that count is 0.
    /// </summary>
    string GetJiBan(RolePartner.PartnerItem data)
    {
        string text = "";
        if (data.m_Config.m_strHeJi != "0")
        {
            // Entries are separated by '-' and checked in order, e.g. "12-30" checks ID 12, then
            // 30.
            string[] strHeji = data.m_Config.m_strHeJi.Split(new char[] { '-' });
            for (int i = 0; i < strHeji.Length; ++i)
            {
                uint HeJiPID = Convert.ToUInt32(strHeji[i]);
                bool ifInFromation = FormationManager.IfPartnerOnFormation(HeJiPID);

                if (ifInFromation)
                {
                    Partner.Config temp = Partner.GetPartnerItem(HeJiPID);
                    text = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(temp.m_strName, temp.m_uQuality));
                    return text;
                }
            }
        }
        else
        {
            Partner.Config temp = GetHeJiPartner(data.m_Config.m_uID);

            if (temp != null)
            {
                text = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(temp.m_strName, temp.m_uQuality));
                return text;
            }
        }

        int nNum = GetPartnerJiBanNum(data.m_Config);
        if (nNum > 0)
        {
            text = StringManager.GetString("JIBAN_CAN_NUM") + ":" + nNum;
        }

        return text;
    }

    Partner.Config GetHeJiPartner(uint nPID)
    {
        // Checks the partner slot of each formation entry in list order and returns the first
        // whose list names nPID, or null when none does.
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
        {
            RolePartner.PartnerItem temp = RolePartner.GetPlayerPartner(FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner));
            // Each '-' entry is compared whole with the ID text, so ID 1 does not match 12.
            if (temp != null && Array.IndexOf(temp.m_Config.m_strHeJi.Split('-'), nPID.ToString()) >= 0)
            {
                return temp.m_Config;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts the JiBan entries of type partner that have at least one listed ID on a formation;
    /// each entry adds at most 1.
    /// </summary>
    int GetPartnerJiBanNum(Partner.Config pdata)
    {
        int num = 0;
        if (pdata != null)
        {
            string[] ids = pdata.m_strJiBan.Split(new char[] { '-' });
            foreach(string text in ids)
            {
                // A "none" entry ends the scan, so entries after it are never counted.
                if (text == "none")
                    break;
                uint textId = Convert.ToUInt32(text);
                JiBan.JiBanItem temp = JiBan.GetPartnerJiBan(textId);
                if (temp != null && temp.m_strType == "partner")
                {
                    bool flag = false;
                    string[] IdList = temp.m_strIdList.Split(new char[] { '-' });
                    for (int j = 0; j < IdList.Length; j++)
                    {
                        uint tempId = Convert.ToUInt32(IdList[j]);
                        if(FormationManager.IfPartnerOnFormation(tempId))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag)
                    {
                        num += 1;
                    }
                }
            }
        }
        return num;
    }
}
