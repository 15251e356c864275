/*
 * Shows a partner's awake result as pages that the player steps through with the panel's space
 * callback. ShowResult or ViewResult loads the partner's model and queues page types, then calls
 * OnClickContinue. OnClickContinue pops each page into UpdateResult, or closes the panel when no
 * pages remain. UpdateResult fills the shared title, level, seal and attribute rows for that page
 * and makes the panel visible. Outside view mode it also starts the scale animation, which
 * OnUpdate runs before revealing the title effect and the model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class UIPartnerAwakeResult : IGameUI<UIPartnerAwakeResult>
{
    /// <summary>
    /// Row count. The three arrays and the txt_pre_attr, txt_cur_attr and effect_state_up controls
    /// all use indexes 0 to 11 in parallel.
    /// </summary>
    private const int MaxAttrNum = 12;
    /// <summary>
    /// Awake levels are shown as a stage plus a level within it: level 14 shows as stage 2, level
    /// 2.
    /// </summary>
    private const int MaxAwakeLevelPerStage = 6;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uipartner_awake_result.xml");
        m_uiPanel.m_SpaceCallBack = OnClickContinue;
        m_uiPanel.AdjustForRotationCenter();
        // Stays hidden until UpdateResult has filled the first page.
        m_uiPanel.m_bVisible = false;

        m_txtLevelPre = (UIText)m_uiPanel.GetObject("txt_pre_level", UIObject.UIObjectType.Text);
        m_txtLevelCur = (UIText)m_uiPanel.GetObject("txt_cur_level", UIObject.UIObjectType.Text);
        m_txtSealOpen = (UIText)m_uiPanel.GetObject("txt_seal_open", UIObject.UIObjectType.Text);
        m_txtSealPre = (UIText)m_uiPanel.GetObject("txt_seal_pre", UIObject.UIObjectType.Text);
        m_txtSealCur = (UIText)m_uiPanel.GetObject("txt_seal_cur", UIObject.UIObjectType.Text);
        m_imgTitle = (UIImage)m_uiPanel.GetObject("image_title", UIObject.UIObjectType.Image);
        m_effectTitle = (UIObject3D)m_uiPanel.GetObject("effect_title", UIObject.UIObjectType.Object3D);
        m_objPartner = (UIObject3D)m_uiPanel.GetObject("obj_partner", UIObject.UIObjectType.Object3D);
        for (int i = 0; i < MaxAttrNum; i++)
        {
            m_txtAttrPre[i] = (UIText)m_uiPanel.GetObject("txt_pre_attr" + i, UIObject.UIObjectType.Text);
            m_txtAttrCur[i] = (UIText)m_uiPanel.GetObject("txt_cur_attr" + i, UIObject.UIObjectType.Text);
            m_effectUp[i] = (UIObject3D)m_uiPanel.GetObject("effect_state_up" + i, UIObject.UIObjectType.Object3D);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStartAnim)
        {
            m_fAnimTime += Time.deltaTime;
            float fScale = 1.0f;
            // Scale runs over 0.5 s. It grows linearly to 1.0 at 0.3 s, rises as 0.7 + t to 1.1 at
            // 0.4 s, then falls as 1.5 - t back to 1.0 at 0.5 s. At t = 0.35 the scale is 1.05.
            if (m_fAnimTime < 0.3f)
                fScale = m_fAnimTime / 0.3f;
            else if (m_fAnimTime < 0.4f)
                fScale = 0.7f + m_fAnimTime;
            else if (m_fAnimTime < 0.5f)
                fScale = 1.5f - m_fAnimTime;
            else
            {
                // At 0.5 s or later the scale ends at 1.0. The title effect and model, which
                // OnClickContinue hid, are shown now.
                m_bStartAnim = false;
                m_fAnimTime = 0.0f;

                m_uiPanel.SetObjectVisible("effect_title", true);
                m_uiPanel.SetObjectVisible("obj_partner", true);
            }

            m_uiPanel.m_vScale = Vector3.one * fScale;
        }
    }

    void OnClickContinue()
    {
        if (m_listShowType.Count > 0)
        {
            // Outside view mode the model stays hidden until the animation ends. In view mode no
            // animation runs, so the model is shown at once.
            m_uiPanel.SetObjectVisible("effect_title", false);
            m_uiPanel.SetObjectVisible("obj_partner", m_bView);
            UpdateResult(m_listShowType[0]);
            // Pages come out in the order they were queued, and each is removed after it is drawn.
            m_listShowType.RemoveAt(0);
        }
        else
        {
            IGameUI<UIPartnerAwakeResult>.Close(false);
        }
    }

    internal void ShowResult(string strUUID, bool bQualityChange = false)
    {
        // If no partner is found, the queue is left as it was, so the call below shows whatever
        // remains or closes the panel.
        m_pInfo = RolePartner.GetPlayerPartner(strUUID);
        if (m_pInfo != null)
        {
            m_objPartner.Load(m_pInfo.m_Config.m_uModelID);

            m_listShowType.Clear();
            m_listShowType.Add(AwakeResultType.E_LEVEL);
            // A quality change adds the TianFu and JiBan comparison pages after the level page.
            if (bQualityChange)
            {
                m_listShowType.Add(AwakeResultType.E_TIANFU);
                m_listShowType.Add(AwakeResultType.E_JIBAN);
            }
        }
        OnClickContinue();
    }

    internal void ViewResult(string strUUID)
    {
        // View mode skips the level page, hides the title image and effect, keeps the model
        // visible and suppresses the animation.
        m_bView = true;
        m_pInfo = RolePartner.GetPlayerPartner(strUUID);
        if (m_pInfo != null)
        {
            m_objPartner.Load(m_pInfo.m_Config.m_uModelID);

            m_listShowType.Clear();
            m_listShowType.Add(AwakeResultType.E_TIANFU);
            m_listShowType.Add(AwakeResultType.E_JIBAN);
        }
        OnClickContinue();
    }

    private void UpdateResult(AwakeResultType type)
    {
        // Seal texts start hidden on every page; only a level page whose step has a seal shows
        // them again.
        m_txtSealOpen.SetVisible(false);
        m_txtSealPre.SetVisible(false);
        m_txtSealCur.SetVisible(false);

        if (type == AwakeResultType.E_LEVEL)
        {
            m_effectTitle.LoadUIEffect(175u);
            m_imgTitle.Load("plp_juexingchenggong");

            AwakeConfig.AwakeParam paramCur = AwakeConfig.GetAwakeParam(m_pInfo.m_Config.m_uID, m_pInfo.awake_level);

            if (paramCur != null)
            {
                // The previous awake step is taken as the entry whose ID is one below the current
                // entry's. If either lookup fails, the level and attribute rows keep their earlier
                // text.
                AwakeConfig.AwakeParam param = AwakeConfig.GetAwakeParamByID(paramCur.m_nID - 1);
                if (param != null)
                {
                    // Integer division and remainder split the level: m_nLevel 8 gives stage 1,
                    // level 2.
                    uint nStageValue = param.m_nLevel / MaxAwakeLevelPerStage;
                    uint nLevelValue = param.m_nLevel % MaxAwakeLevelPerStage;
                    string strLV = string.Format(StringManager.GetString("STAGE_AND_LEVEL"), nStageValue, nLevelValue);
                    Partner.Config configPre = Partner.GetPartnerItem(param.m_nDefinID);
                    if (configPre != null)
                        strLV = StringManager.GetString("PARTNER_QUALITY" + configPre.m_uQuality) + strLV;
                    m_txtLevelPre.SetText(strLV);

                    nStageValue = paramCur.m_nLevel / MaxAwakeLevelPerStage;
                    nLevelValue = paramCur.m_nLevel % MaxAwakeLevelPerStage;
                    strLV = string.Format(StringManager.GetString("STAGE_AND_LEVEL"), nStageValue, nLevelValue);
                    configPre = Partner.GetPartnerItem(paramCur.m_nDefinID);
                    if (configPre != null)
                        strLV = StringManager.GetString("PARTNER_QUALITY" + configPre.m_uQuality) + strLV;
                    m_txtLevelCur.SetText(strLV);

                    // Only four rows get values: the atk, maxhp, def and mdef stats, in that
                    // order. Rows 4 to 11 are always cleared.
                    string[] strAttrName = new string[4];
                    uint[] nAttrValue = new uint[4];
                    nAttrValue[0] = m_pInfo.atk;
                    nAttrValue[1] = m_pInfo.maxhp;
                    nAttrValue[2] = m_pInfo.def;
                    nAttrValue[3] = m_pInfo.mdef;

                    strAttrName[0] = StringManager.GetString("ATK") + ":" + "#cffffff";
                    strAttrName[1] = StringManager.GetString("MAXHP") + ":" + "#cffffff";
                    strAttrName[2] = StringManager.GetString("DEF") + ":" + "#cffffff";
                    strAttrName[3] = StringManager.GetString("MDEF") + ":" + "#cffffff";

                    // Each ';' entry is read as name+value, for the previous step and the current
                    // step. Indexes missing or empty in either list are cleared.
                    string[] afterStr = param.m_strAttrBase.Split(';');
                    string[] strAttr = paramCur.m_strAttrBase.Split(';');
                    for (int i = 0; i < MaxAttrNum; i++)
                    {
                        if (afterStr.Length > i && afterStr[i] != "" && strAttr.Length > i && strAttr[i] != "" && i < strAttrName.Length)
                        {
                            string strUpValue = "";
                            string strOrginValue = "";
                            string[] sinAfterStr = afterStr[i].Split('+');
                            string[] sinStr = strAttr[i].Split('+');
                            if (sinAfterStr.Length == 2 && sinStr.Length == 2)
                            {
                                uint uprevValue = uint.Parse(sinAfterStr[1]);
                                uint uupdatedValue = uint.Parse(sinStr[1]);
                                // For previous "atk+100" and current "atk+150" the increase is 50.
                                // With atk at 1200, the Pre row shows 1200 - 50 = 1150, and the
                                // Cur row adds +50 after it.
                                uint uupValue = uupdatedValue - uprevValue;
                                strOrginValue = strAttrName[i] + GameCommon.changeWan(nAttrValue[i] - uupValue);
                                strUpValue = " #c00ff00+" + uupValue;
                            }
                                                     
                            m_txtAttrPre[i].SetText(strOrginValue);
                            m_txtAttrCur[i].SetText(strOrginValue + strUpValue);
                            m_effectUp[i].LoadUIEffect(120u);
                        }
                        else
                        {
                            m_txtAttrPre[i].SetText("");
                            m_txtAttrCur[i].SetText("");
                            // Unused rows lose their up effect as well as their text.
                            m_effectUp[i].Destroy();
                        }
                    }
                }
            }

            // An m_strAttrOther of "maxhp+0" marks a step without a seal, and GetSeal skips such
            // steps too. An empty seal description leaves the seal texts hidden.
            if (paramCur != null && paramCur.m_strAttrOther != "maxhp+0")
            {
                string strSeal = GetSeal(paramCur);
                if (strSeal != "")
                {
                    m_txtSealOpen.SetVisible(true);
                    m_txtSealPre.SetVisible(true);
                    m_txtSealCur.SetVisible(true);

                    m_txtSealOpen.SetText(StringManager.GetString("AWAKE_SEAL_OPEN"));
                    // Both columns show the same seal text and differ only in their prefix.
                    m_txtSealPre.SetText("#ccfcfcf" + strSeal);
                    m_txtSealCur.SetText("#c7ef44c" + strSeal);
                }
            }
        }
        else if (type == AwakeResultType.E_TIANFU)
        {
            if (m_bView)
            {
                m_uiPanel.SetObjectVisible("effect_title", false);
                m_uiPanel.SetObjectVisible("image_title", false);
                m_txtLevelPre.SetText(StringManager.GetString("AWAKE_TIANFU_TITLE0"));
                m_txtLevelCur.SetText(StringManager.GetString("AWAKE_TIANFU_TITLE1"));
            }
            else
            {
                m_effectTitle.LoadUIEffect(175u);
                m_imgTitle.Load("plp_tianfujuexing");
                m_txtLevelPre.SetText("");
                m_txtLevelCur.SetText("");
            }
            
            Partner.Config configBefore = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID);
            // Pre shows the config whose ID is one below the partner's, and Cur shows the
            // partner's own config. If no lower config exists, the pair shifts up to the partner's
            // config and the one above it.
            Partner.Config configAfter = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID - 1);
            if (configAfter == null)
            {
                configBefore = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID + 1);
                configAfter = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID);
            }
            if (configBefore != null && configAfter != null)
            {
                string[] strBefore = GetTianFuDes(configBefore.m_strTianFu);
                string[] strAfter = GetTianFuDes(configAfter.m_strTianFu);
                for (int i = 0; i < MaxAttrNum; i++)
                {
                    if (strBefore.Length > i && strBefore[i] != "" && strAfter.Length > i && strAfter[i] != "")
                    {
                        // strAfter comes from the lower-ID config and goes to Pre; strBefore comes
                        // from the higher ID and goes to Cur.
                        m_txtAttrPre[i].SetText(strAfter[i]);
                        m_txtAttrCur[i].SetText(strBefore[i]);
                    }
                    else
                    {
                        m_txtAttrPre[i].SetText("");
                        m_txtAttrCur[i].SetText("");
                    }
                    // The TianFu and JiBan pages never show up effects.
                    m_effectUp[i].Destroy();
                }
            }
        }
        else if (type == AwakeResultType.E_JIBAN)
        {
            if (m_bView)
            {
                m_uiPanel.SetObjectVisible("effect_title", false);
                m_uiPanel.SetObjectVisible("image_title", false);
                m_txtLevelPre.SetText(StringManager.GetString("AWAKE_JIBAN_TITLE0"));
                m_txtLevelCur.SetText(StringManager.GetString("AWAKE_JIBAN_TITLE1"));
            }
            else
            {
                m_effectTitle.LoadUIEffect(175u);
                m_imgTitle.Load("plp_jibanjuexing");
                m_txtLevelPre.SetText("");
                m_txtLevelCur.SetText("");
            }
            Partner.Config configBefore = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID);
            Partner.Config configAfter = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID - 1);
            if (configAfter == null)
            {
                configBefore = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID + 1);
                configAfter = Partner.GetPartnerItem(m_pInfo.m_Config.m_uID);
            }
            if (configBefore != null && configAfter != null)
            {
                string[] strBefore = new string[MaxAttrNum];
                string[] strAfter = new string[MaxAttrNum];
                string[] strJiBanAfter = configBefore.m_strJiBan.Split('-');
                // strJiBanAfter holds the list of configBefore, the higher ID, and ends up in Cur.
                // strJiBanBefore holds the list of configAfter and ends up in Pre.
                string[] strJiBanBefore = configAfter.m_strJiBan.Split('-');
                // Pairs are read together until either list ends or twelve have been read. A
                // "none" in either list stops the scan.
                for (int i = 0; i < strJiBanAfter.Length && i < strJiBanBefore.Length && i < MaxAttrNum; ++i)
                {
                    if (strJiBanAfter[i] == "none" || strJiBanBefore[i] == "none")
                    {
                        break;
                    }

                    uint jibanId_after = System.Convert.ToUInt32(strJiBanAfter[i]);
                    bool jiBanState_after = false;
                    JiBan.JiBanItem jibanData_after = JiBan.GetPartnerJiBan(jibanId_after);
                    if (jibanData_after != null)
                    {
                        string attrValue_after = "";

                        // Each '|' value is formatted by GameCommon.ChangeValue and joined with
                        // commas, and TrimEnd drops the final comma.
                        string[] attr_after = jibanData_after.m_strAddValue.Split('|');
                        for (int j = 0; j < attr_after.Length; ++j)
                        {
                            attrValue_after = attrValue_after + GameCommon.ChangeValue(attr_after[j]) + ",";
                        }
                        attrValue_after = attrValue_after.TrimEnd(',');

                        // An equip entry is active when all of its items are on this partner. A
                        // partner entry is active when its id is in yflist. Other types stay
                        // inactive.
                        if (jibanData_after.m_strType == "equip")
                        {
                            jiBanState_after = GetEquipJiBanState(jibanData_after);
                        }
                        else if (jibanData_after.m_strType == "partner")
                        {
                            jiBanState_after = m_pInfo.yflist.Contains(jibanId_after);
                        }
                        strAfter[i] = GameCommon.GetJiHuoColor(jiBanState_after) + "[" + jibanData_after.m_strName + "]:" + attrValue_after;

                    }

                    uint jibanId_before = System.Convert.ToUInt32(strJiBanBefore[i]);
                    bool jiBanState_before = false;
                    JiBan.JiBanItem jibanData_before = JiBan.GetPartnerJiBan(jibanId_before);
                    if (jibanData_before != null)
                    {
                        string attrValue_before = "";

                        string[] attr_before = jibanData_before.m_strAddValue.Split('|');
                        for (int j = 0; j < attr_before.Length; ++j)
                        {
                            attrValue_before = attrValue_before + GameCommon.ChangeValue(attr_before[j]) + ",";
                        }
                        attrValue_before = attrValue_before.TrimEnd(',');

                        if (jibanData_before.m_strType == "equip")
                        {
                            jiBanState_before = GetEquipJiBanState(jibanData_before);
                        }
                        else if ((jibanData_before.m_strType == "partner" && m_pInfo.yflist.Contains(jibanId_before)) ||
                            jiBanState_after == true)
                        {
                            jiBanState_before = true;
                        }
                        strBefore[i] = GameCommon.GetJiHuoColor(jiBanState_before) + "[" + jibanData_before.m_strName + "]:" + attrValue_before;
                    }

                }

                for (int i = 0; i < MaxAttrNum; i++)
                {
                    // Rows without a filled pair are cleared.
                    if (strAfter.Length > i && strAfter[i] != "" && strBefore.Length > i && strBefore[i] != "")
                    {
                        m_txtAttrPre[i].SetText(strBefore[i]);
                        m_txtAttrCur[i].SetText(strAfter[i]);
                    }
                    else
                    {
                        m_txtAttrPre[i].SetText("");
                        m_txtAttrCur[i].SetText("");
                    }
                    m_effectUp[i].Destroy();
                }
            }
        }

        /// <PLAY_EFFECT>                                                                                                   
        AudioManager.Play("audio/yinxiao_tishi2.wav.audio");
        
        // The panel becomes visible only here, after the page has been filled. The animation
        // restarts for each page outside view mode.
        m_uiPanel.m_bVisible = true;
        m_bStartAnim = !m_bView;
    }

    /// <summary>
    /// Returns true only when every dash-separated id in m_strIdList is on this partner according
    /// to FormationManager.IfEquipOnPartner. The first id that is not on the partner ends the scan.
    /// Entries that are not of type equip give false.
    /// </summary>
    bool GetEquipJiBanState(JiBan.JiBanItem jibanData)
    {
        if (jibanData.m_strType == "equip")
        {
            string[] equipid = jibanData.m_strIdList.Split('-');
            bool equipState = equipid.Length > 0;
            
            for (int i = 0; i < equipid.Length; ++i)
            {
                uint equipUid = System.Convert.ToUInt32(equipid[i]);
                if (FormationManager.IfEquipOnPartner(m_pInfo.uuid, equipUid) == false)
                {
                    equipState = false;
                    break;
                }
            }
            return equipState;
        }
        return false;
    }

    /// <summary>
    /// Splits a dash-separated TianFu id list and describes each id in order. The scan stops at the
    /// first "none" or empty id, and the slots after it are left unset.
    /// </summary>
    string[] GetTianFuDes(string idList)
    {
        string[] strTianFu = idList.Split('-');
        string[] strResult = new string[strTianFu.Length];
        for (int i = 0; i < strTianFu.Length; ++i)
        {
            if (strTianFu[i] == "none" || strTianFu[i] == "")
            {
                break;
            }
            int nTianFuId = System.Convert.ToInt32(strTianFu[i]);
            strResult[i] = GetOneTianFuDes(nTianFuId);
        }

        return strResult;
    }

    string GetOneTianFuDes(int nTianFuId)
    {
        TianFu.TianFuItem item = TianFu.GetPartnerTianFu(nTianFuId);
        if (m_pInfo != null && item != null)
        {
            // The required level is the id's last digit, with 0 meaning 10: id 123 needs level 3
            // and id 130 needs level 10. The prefix from GameCommon.GetJiHuoColor depends on
            // tplevel reaching it.
            int lvlNecessary = item.m_id % 10 == 0 ? 10 : item.m_id % 10;
            string strdesc = item.m_desc;
            // Text from the last '(' onward is dropped, unless that '(' is the first character or
            // there is none.
            int lastindex = strdesc.LastIndexOf('(');
            if (lastindex > 0)
            {
                strdesc = strdesc.Substring(0, lastindex);
            }
            return GameCommon.GetJiHuoColor(m_pInfo.tplevel >= lvlNecessary) + "[" + item.m_name + "]:" + strdesc;
        }
        // If there is no partner or no TianFu item, an empty string is returned and the caller
        // clears that row.
        return "";
    }

    /// <summary>
    /// Walks every awake entry in ascending ID order and skips the "maxhp+0" ones. It counts those
    /// whose m_nDefinID / 10 equals the current entry's, and when it reaches the entry with the
    /// current m_nDefinID and level, the count so far becomes the seal number. Matching entries at
    /// IDs 4, 7 and 9, with the current entry at 7, give seal 2. No match returns an empty string.
    /// </summary>
    string GetSeal(AwakeConfig.AwakeParam awakeCur)
    {
        string strDes = "";
        Hashtable nSearchedList = new Hashtable();
        uint nSealNum = 0;
        
        // Hashtable keys have no set order, so they are sorted to make the numbering follow the
        // IDs.
        ArrayList listID = new ArrayList(AwakeConfig.m_AwakeParamList.Keys);
        listID.Sort();
        foreach (uint nId in listID)
        {
            AwakeConfig.AwakeParam param = (AwakeConfig.AwakeParam)AwakeConfig.m_AwakeParamList[nId];
            if (param.m_strAttrOther == "maxhp+0")
                continue;

            if (param.m_nDefinID / 10 == awakeCur.m_nDefinID / 10) // 算一个印
            {
                nSealNum++;
                if (param.m_nDefinID == awakeCur.m_nDefinID && param.m_nLevel == awakeCur.m_nLevel)
                {
                    strDes = StringManager.GetString("AWAKE_SEAL") + nSealNum + ":" + awakeCur.m_strAttrOtherDesc;
                }
            }
        }
        return strDes;
    }

    private UIPanel m_uiPanel = null;
    private UIText m_txtLevelPre = null;
    private UIText m_txtLevelCur = null;
    private UIText m_txtSealOpen = null;
    private UIText m_txtSealPre = null;
    private UIText m_txtSealCur = null;
    private UIImage m_imgTitle = null;
    private UIObject3D m_effectTitle = null;
    private UIText[] m_txtAttrPre = new UIText[MaxAttrNum];
    private UIText[] m_txtAttrCur = new UIText[MaxAttrNum];
    private UIObject3D[] m_effectUp = new UIObject3D[MaxAttrNum];
    private UIObject3D m_objPartner = null;
    private RolePartner.PartnerItem m_pInfo = null;
    /// <summary>
    /// Pages still to show; OnClickContinue takes them from the front.
    /// </summary>
    private List<AwakeResultType> m_listShowType = new List<AwakeResultType>();
    /// <summary>
    /// Time since the animation started. It is reset to zero when the animation ends.
    /// </summary>
    float m_fAnimTime = 0.0f;
    bool m_bStartAnim = false;
    /// <summary>
    /// Set by ViewResult. It chooses the view-only titles and turns off the animation.
    /// </summary>
    bool m_bView = false;
    enum AwakeResultType
    {
        E_LEVEL,
        E_TIANFU,
        E_JIBAN,
    };
};
