/*
 * Builds a sell screen that lists every partner not in use in a formation, four to a row. Taps on
 * a partner toggle it in m_SelectedPartner, and UpdateSelect refreshes the checkmarks, the count
 * and the total price. Selling sends CS_SoldItems with the selected uuids, but first asks for
 * confirmation if any selected partner has quality above 3. ShowAllPartner runs on creation and
 * again on every PartnerChange event, and each run rebuilds the grid and empties the selection.
 * Closing reopens the partner list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

class UIPartnerSell : IGameUI<UIPartnerSell>
{    
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartnersell.xml");
        UIButton btnex = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        // The close button is wired only if the layout provides it.
        if (btnex != null)
        {
            btnex.m_pCallBack = OnButtonClose;
        }
        m_listPartner = m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List) as UIList;

        m_btnOnKeySell = m_uiPanel.GetObject("btns_onekey_sell", UIObject.UIObjectType.Button) as UIButton;
        m_btnOnKeySell.m_pCallBack = OnClickOneKeySell;
        m_btnSell = m_uiPanel.GetObject("btn_sell", UIObject.UIObjectType.Button) as UIButton;
        m_btnSell.m_pCallBack = OnClickSell;

        m_txtSelectNum = m_uiPanel.GetObject("txt_sell_num", UIObject.UIObjectType.Text) as UIText;
        m_txtSelectMoney = m_uiPanel.GetObject("txt_sell_money", UIObject.UIObjectType.Text) as UIText;
        m_txtSelectNum.SetText("0");
        m_txtCapacity = m_uiPanel.GetObject("txt_capacity", UIObject.UIObjectType.Text) as UIText;

        // Fills the grid once here. The registered event then rebuilds it whenever partners
        // change.
        ShowAllPartner();

        RegEvent(EventManager.EventType.PartnerChange, ShowAllPartner);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    void OnButtonClose()
    {
        IGameUI<UIPartnerSell>.Close();
        IGameUI<UIPartnerList>.Instance().OnOpenPartnerList();
    }

    void OnClickOneKeySell()
    {
        // One-key sell is handed to the sell-by-type panel with the partner item type.
        IGameUI<UISellItemByType>.Instance().showSellUiByType(Item.ItemType.Partner);
    }

    void OnClickSell()
    {
        // With nothing selected, a tip is shown and no request is sent.
        if (m_SelectedPartner.Count == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("PARTNER_SELL_NOT_SEL"), 2.0f);
            return;
        }

        // The first selected partner with quality above 3 opens a confirmation, and sending then
        // waits for MessageBoxCallBack. For example, a selection with qualities 2 and 3 is sent at
        // once, while qualities 2 and 4 trigger the prompt. Uuids that no longer resolve are
        // skipped in this check.
        foreach (string strUUID in m_SelectedPartner)
        {
            RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(strUUID);
            if (pData != null && pData.m_Config.m_uQuality > 3)
            {
                string[] btn_threes = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                IGameUI<UIMessageBox>.Instance().ShowMessageBox(StringManager.GetString("SELL_PARTNER_TIPS"), btn_threes, MessageBoxCallBack);
                return;
            }
        }

        // The selection list object itself is assigned to soldlist.
        Network.Send(new CS_SoldItems { soldtype = 1, soldlist = this.m_SelectedPartner });
    }

    void MessageBoxCallBack(int btnIdnex)
    {
        // Index 0 is the OK entry, the first element of the button array passed to the message
        // box.
        if (btnIdnex == 0)
        {
            Network.Send(new CS_SoldItems { soldtype = 1, soldlist = m_SelectedPartner });
        }
    }

    /// <summary>
    /// Tapping a partner a second time removes it from the selection, so the list never holds
    /// duplicates and keeps the tap order.
    /// </summary>
    void OnSelectPartner(string strUUID)
    {
        if (!m_SelectedPartner.Contains(strUUID))
        {
            m_SelectedPartner.Add(strUUID);
        }
        else
        {
            m_SelectedPartner.Remove(strUUID);
        }

        UpdateSelect();
    }

    void UpdateSelect()
    {
        // Walks every row and its four slots, reading each uuid back from the head icon's
        // m_UserData. Hidden heads, which mark empty slots, are skipped.
        int nNum = m_listPartner.m_ListElement.Count;
        for (int i = 0; i < nNum; i++)
        {
            UIList.Element element = m_listPartner.m_ListElement[i];
            for (int j = 0; j < 4; j++)
            {
                UIObject uiobj = element.m_Collection.GetObject("head" + j, UIObject.UIObjectType.TypeMax);
                if (uiobj != null && uiobj.m_bVisible)
                {
                    string strUUID = (string)uiobj.m_UserData;
                    element.m_Collection.SetObjectVisible("chushou_gou" + j, m_SelectedPartner.Contains(strUUID));
                    element.m_Collection.SetObjectVisible("chushou_zhezhao" + j, m_SelectedPartner.Contains(strUUID));
                }
            }
        }

        // The total covers only the uuids that still resolve to partners, while the count covers
        // every selected uuid.
        int nMoney = 0;
        foreach (string strUUID in m_SelectedPartner)
        {
            RolePartner.PartnerItem pData = RolePartner.GetPlayerPartner(strUUID);
            if (pData != null)
            {
                nMoney += GetSellMoney(pData);
            }
        }

        m_txtSelectNum.SetText(m_SelectedPartner.Count.ToString());
        m_txtSelectMoney.SetText(nMoney.ToString());
    }

    internal void ShowAllPartner()
    {
        uint uCapacity = RoleInfo.m_Vip.m_uCapacity;
        // The count includes partners in use, although they are not listed. For example, 37
        // partners with a VIP capacity of 50 show 37/50 after the CAPACITY text.
        m_txtCapacity.SetText(StringManager.GetString("CAPACITY") + RolePartner.m_ListPartners.Count + "/" + uCapacity);

        List<RolePartner.PartnerItem> lower4 = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> fire = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> upper4 = new List<RolePartner.PartnerItem>();


        // Partners in use are left out. The three listed config ids form their own group, and the
        // rest are split at quality 4.
        foreach (RolePartner.PartnerItem pData in RolePartner.m_ListPartners)
        {
            RolePartner.PartnerItem pItem = pData;
            if (!FormationManager.IfPartnerOnUse(pItem.uuid))
            {
                if (pItem.m_Config.m_uID == 24511
                    || pItem.m_Config.m_uID == 24521
                    || pItem.m_Config.m_uID == 24531)
                {
                    fire.Add(pItem);
                    continue;
                }
                if (pItem.m_Config.m_uQuality < 4)
                    lower4.Add(pItem);
                else
                    upper4.Add(pItem);
            }
        }

        // Each group is sorted ascending with PartnerComparer, then the groups are joined so that
        // quality below 4 comes first, then the three special ids, then quality 4 and above.
        PartnerComparer comparer = new PartnerComparer();
        lower4.Sort(comparer);
        fire.Sort(comparer);
        upper4.Sort(comparer);

        allPartnerList.Clear();
        allPartnerList.AddRange(lower4);
        allPartnerList.AddRange(fire);
        allPartnerList.AddRange(upper4);

        // Every rebuild empties the selection, so uuids of partners that were removed cannot stay
        // selected.
        m_txtSelectNum.SetText("0");
        m_txtSelectMoney.SetText("0");
        m_SelectedPartner.Clear();
        m_listPartner.Clear();

        // This is ceiling division by four. For example, 9 partners give 3 rows, 8 give 2 and 0
        // give none.
        int nLine = allPartnerList.Count % 4 == 0 ? allPartnerList.Count / 4 : allPartnerList.Count / 4 + 1;

        for (int i = 0; i < nLine; i++)
        {
            UIList.Element element = m_listPartner.AddLine();
            for (int j = 0; j < 4; j++)
            {
                // Maps a row and slot to the flat index. Row 2, slot 1 gives index 9.
                int actual = i * 4 + j;
                if (actual < allPartnerList.Count)
                {
                    RolePartner.PartnerItem pData = allPartnerList[actual];
                    string strUUID = pData.uuid;

                    UIImage bg = element.m_Collection.GetObject("hbbg" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage imgCamp = element.m_Collection.GetObject("camp_type" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIIcon icon = element.m_Collection.GetObject("head" + j, UIObject.UIObjectType.Icon) as UIIcon;
                    UIImage chuShouGou = element.m_Collection.GetObject("chushou_gou" + j, UIObject.UIObjectType.Image) as UIImage;

                    UIImage imgChuShou = element.m_Collection.GetObject("chushou_zhezhao" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIText txtJobType = element.m_Collection.GetObject("role_type" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txtLevel = element.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txtName = element.m_Collection.GetObject("txt_name" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText txtSellMoney = element.m_Collection.GetObject("txt_price" + j, UIObject.UIObjectType.Text) as UIText;

                    UIText txtJiBan = element.m_Collection.GetObject("txt_jiban" + j, UIObject.UIObjectType.Text) as UIText;

                    imgCamp.Load(GetCamp(pData.m_Config.m_uCampType));
                    icon.Load(pData.m_Config.m_strHead);
                    // strUUID is declared inside the loop, so each slot's delegate captures its
                    // own uuid.
                    icon.m_pCallBack = delegate () { OnSelectPartner(strUUID); };
                    // UpdateSelect reads this value back to know which partner a slot holds.
                    icon.m_UserData = strUUID;
                    // The selection was just cleared, so in practice these start hidden.
                    chuShouGou.SetVisible(m_SelectedPartner.Contains(strUUID));
                    imgChuShou.SetVisible(m_SelectedPartner.Contains(strUUID));

                    // Quality 3 loads pl_hbbg2. Quality 0 is skipped, which also keeps the
                    // unsigned subtraction from wrapping.
                    if (pData.m_Config.m_uQuality != 0)
                        bg.Load("pl_hbbg" + (pData.m_Config.m_uQuality - 1));
                    bg.m_pCallBack = delegate () { OnSelectPartner(strUUID); };
                    txtJobType.SetText(GameCommon.GetJobName(pData.m_Config.m_uJobType));
                    txtLevel.SetText("LV" + pData.m_nLevel);
                    txtName.SetText(pData.GetName());
                    txtSellMoney.SetText(GetSellMoney(pData).ToString());

                    txtJiBan.SetText(GetJiBan(pData));
                }
                else
                {
                    // Hides the unused slots of the last row. With 9 partners, slots 1 to 3 of row
                    // 2 are hidden.
                    element.m_Collection.SetObjectVisible("hbbg" + j, false);
                    element.m_Collection.SetObjectVisible("chushou_zhezhao" + j, false);
                    element.m_Collection.SetObjectVisible("camp_type" + j, false);
                    element.m_Collection.SetObjectVisible("role_type" + j, false);
                    element.m_Collection.SetObjectVisible("head" + j, false);
                    element.m_Collection.SetObjectVisible("chushou_lvbg" + j, false);
                    element.m_Collection.SetObjectVisible("txtlevel" + j, false);
                    element.m_Collection.SetObjectVisible("txt_name" + j, false);
                    element.m_Collection.SetObjectVisible("jinbi" + j, false);
                    element.m_Collection.SetObjectVisible("txt_price" + j, false);
                    element.m_Collection.SetObjectVisible("txt_jiban" + j, false);
                    element.m_Collection.SetObjectVisible("chushou_gou" + j, false);
                    element.m_Collection.SetObjectVisible("image_jinbi_bg" + j, false);
                }
            }
        }

        m_listPartner.AdjustSize();
        // The empty tip shows only when the grid has no rows.
        m_uiPanel.SetObjectVisible("txt_null_tips", m_listPartner.m_ListElement.Count == 0);
    }

    /// <summary>
    /// The price is curexp plus baseExp plus LevelExp for each level from 1 to m_nLevel at the
    /// partner's quality. At level 3 that is curexp + baseExp + L(1) + L(2) + L(3). At level 0 the
    /// loop adds nothing.
    /// </summary>
    int GetSellMoney(RolePartner.PartnerItem pData)
    {
        if (pData == null)
        {
            return 0;
        }

        int nSum = (int)(pData.curexp + pData.m_Config.baseExp);
        for (uint i = 1; i <= pData.m_nLevel; i++)
        {
            nSum += LevelExp.GetLevelExp((int)i, (int)pData.m_Config.m_uQuality);
        }

        return nSum;
    }

    /// <summary>
    /// Maps job types 1 to 4 to image names. Any other value yields "".
    /// </summary>
    string GetJobBg(uint uJob)
    {
        string strJobBg = "";

        uint job = uJob;
        switch (job)
        {
            case 1:
                strJobBg = "hb_jobtype_zi";
                break;
            case 2:
                strJobBg = "hb_jobtype_hong";
                break;
            case 3:
                strJobBg = "hb_jobtype_lv";
                break;
            case 4:
                strJobBg = "hb_jobtype_lan";
                break;
            default:
                break;
        }
        return strJobBg;
    }

    /// <summary>
    /// Maps camp types 0 to 4 to image names. Any other value yields "", which is what GetCamp
    /// passes to imgCamp.Load.
    /// </summary>
    string GetCamp(uint uCamp)
    {
        string strCampBg = "";

        switch (uCamp)
        {
            case 0:
                strCampBg = "hb_formation_zhujiao";
                break;
            case 1:
                strCampBg = "hb_formation_bei";
                break;
            case 2:
                strCampBg = "hb_formation_xi";
                break;
            case 3:
                strCampBg = "hb_formation_hua";
                break;
            case 4:
                strCampBg = "hb_formation_san";
                break;
            default:
                break;
        }
        return strCampBg;
    }

    /// <summary>
    /// The lookup is ordered. If the partner's HeJi list is not "0", the first id in it found on a
    /// formation gives the HEJI_WITH text. Otherwise the text comes from a formation partner whose
    /// HeJi list names this one. Failing both, it shows the number of active bonds, or "" when that
    /// number is zero.
    /// </summary>
    string GetJiBan(RolePartner.PartnerItem data)
    {
        string strJiBan = "";

        if (data.m_Config.m_strHeJi != "0")
        {
            string[] idarr = data.m_Config.m_strHeJi.Split('-');

            for (int i = 0; i < idarr.Length; ++i)
            {
                // Every '-' entry is passed to Convert.ToUInt32, so each must be an unsigned
                // number.
                uint id = System.Convert.ToUInt32(idarr[i]);
                if (FormationManager.IfPartnerOnFormation(id))
                {
                    Partner.Config p = Partner.GetPartnerItem(id);
                    strJiBan = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(p.m_strName, p.m_uQuality));
                    return strJiBan;
                }
            }
        }
        else
        {
            Partner.Config p = GetHeJiPartner(data.m_Config.m_uID);
            if (p != null)
            {
                strJiBan = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(p.m_strName, p.m_uQuality));
                return strJiBan;
            }
        }

        // This is also reached when no id in the partner's own HeJi list is on a formation.
        int num = GetPartnerJiBanNum(data.m_Config);
        if (num > 0)
        {
            strJiBan = StringManager.GetString("JIBAN_CAN_NUM") + ":" + num.ToString();
        }

        return strJiBan;
    }

    /// <summary>
    /// Checks the partner slot of each formation in order and returns the config of the first
    /// matching partner, or null.
    /// </summary>
    Partner.Config GetHeJiPartner(uint nPID)
    {
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; ++i)
        {
            RolePartner.PartnerItem p = RolePartner.GetPlayerPartner(FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner));
            // Each '-' entry is compared whole with the id text, so an id inside a longer id does
            // not match.
            if (p != null && System.Array.IndexOf(p.m_Config.m_strHeJi.Split('-'), nPID.ToString()) >= 0)
            {
                return p.m_Config;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts the bonds that are active. Each bond id in m_strJiBan is looked up, and a bond of
    /// type "partner" counts when any id in its list is on a formation. For example, "101-102",
    /// where 101 is a partner bond listing "5-6" with 6 on a formation and 102 has another type,
    /// gives 1.
    /// </summary>
    int GetPartnerJiBanNum(Partner.Config pdata)
    {
        int num = 0;

        if (pdata != null)
        {
            string[] idarr = pdata.m_strJiBan.Split('-');
            foreach (string pstr in idarr)
            {
                // Entries after "none" are ignored.
                if (pstr == "none") break;

                uint id = System.Convert.ToUInt32(pstr);

                
                JiBan.JiBanItem jiban = JiBan.GetPartnerJiBan(id);
                if (jiban != null && jiban.m_strType == "partner")
                {
                    bool bRes = false;

                    string[] param_idarr = jiban.m_strIdList.Split('-');
                    foreach (string param_pid in param_idarr)
                    {
                        uint param_id = System.Convert.ToUInt32(param_pid);

                        if (FormationManager.IfPartnerOnFormation(param_id))
                        {
                            bRes = true;
                            break;
                        }
                    }

                    if (bRes)
                    {
                        num++;
                    }
                }
            }
        }

        return num;
    }

    /// <summary>
    /// Orders ascending by quality, then tplevel, level, tmlevel, jxlevel and finally config id.
    /// Two partners that match in every one of these compare equal.
    /// </summary>
    internal class PartnerComparer : IComparer<RolePartner.PartnerItem>
    {
        public int Compare(RolePartner.PartnerItem a, RolePartner.PartnerItem b)
        {
            int n = a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (n == 0)
            {
                n = a.tplevel.CompareTo(b.tplevel);
                if (n == 0)
                {
                    n = a.m_nLevel.CompareTo(b.m_nLevel);
                    if (n == 0)
                    {
                        n = a.tmlevel.CompareTo(b.tmlevel);
                        if (n == 0)
                        {
                            n = a.jxlevel.CompareTo(b.jxlevel);
                            if (n == 0)
                            {
                                n = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                            }
                        }
                    }
                }
            }

            return n;
        }
    }

    private UIPanel m_uiPanel = null;
    private UIList m_listPartner = null;
    private UIButton m_btnOnKeySell = null;
    private UIButton m_btnSell = null;
    private UIText m_txtSelectNum = null;
    private UIText m_txtSelectMoney = null;
    private UIText m_txtCapacity = null;

    /// <summary>
    /// Holds the sorted order that backs the grid. Slot (row, column) shows index row * 4 + column.
    /// </summary>
    private List<RolePartner.PartnerItem> allPartnerList = new List<RolePartner.PartnerItem>();
    /// <summary>
    /// Holds the selected uuids in tap order, with no duplicates. It is sent directly as the sold
    /// list.
    /// </summary>
    private List<string> m_SelectedPartner = new List<string>();
}
