/*
 * Shows the special attribute of a formation: the level of the next stage, the conditions needed
 * to reach it, and six partner slots with gear, stars and attribute bonuses. ShowZhenFa is the
 * entry point; it records the formation id, fills the condition list through GetCondition, then
 * calls ShowPatrnerInfo, which builds the slot rows using GetCurJingLian, GetAddValue and
 * GetOpenLevel per slot. m_uCurShowZhenFa and m_uCurShowSpecial, set by ShowZhenFa, are what the
 * view button passes on. SetParentPanel ties this panel's lifetime and depth to another panel, and
 * SetPanelPos shifts it vertically from the Y captured at creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


internal class UIZhenFaSpecial : IGameUI<UIZhenFaSpecial>
{
    #region override
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uizhenfa_special.xml");
        // The handlers use the ids stored by ShowZhenFa, so a click before ShowZhenFa runs passes
        // 0 for both.
        m_uiPanel.SetCallBack("btn_view", OnClickView);
        m_uiPanel.SetCallBack("btn_goto", OnClickGoTo);

        // The starting Y is kept so SetPanelPos offsets from it instead of accumulating moves.
        m_fInitPosY = m_uiPanel.m_fY;

        m_listCondition = (UIList)m_uiPanel.GetObject("list_condition", UIObject.UIObjectType.List);
        // Scrolling is turned off on both lists; their height is set with AdjustSize after they
        // are filled.
        m_listCondition.m_bRollEnable = false;

        m_listPartnerInfo = (UIList)m_uiPanel.GetObject("list_partner_info", UIObject.UIObjectType.List);
        m_listPartnerInfo.m_bRollEnable = false;

        m_txtAttrLevel = (UIText)m_uiPanel.GetObject("txt_special_level", UIObject.UIObjectType.Text);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    
    internal override void OnUpdate()
    {
    }
    #endregion

    /// <summary>
    /// Any earlier parent's destroy callback is cleared first, so a parent replaced here can no
    /// longer close this panel when it is destroyed. Passing null only detaches.
    /// </summary>
    internal void SetParentPanel(UIPanel parentPanel)
    {
        //清空之前的顶部UI
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = null;
            m_uiParent = null;
        }

        m_uiParent = parentPanel;
        if (m_uiParent != null)
        {
            m_uiParent.m_DestroyCallBack = OnParentDestroy;

            // The depth is set 900 below the parent's depth, for example a parent at 1000 gives
            // 100.
            m_uiPanel.SetDepth(m_uiParent.m_fDepth - 900f);
        }
    }

    /// <summary>
    /// Called when the parent is destroyed; the reference is dropped before Close so this panel
    /// keeps no destroyed parent.
    /// </summary>
    private void OnParentDestroy()
    {
        m_uiParent = null;

        Close();
    }

    #region 事件
    private void OnClickView()
    {
        // Opens the view panel with the formation and stage ids recorded by the last ShowZhenFa
        // call.
        UIZhenFaSpecialView uiZhenFaSpecial = UIZhenFaSpecialView.Instance();
        
        uiZhenFaSpecial.ShowSpecial(m_uCurShowZhenFa, m_uCurShowSpecial);
    }

    private void OnClickGoTo()
    {        
        // Opens the partner configuration panel, then closes UIBuZhen.
        UIPartnerConfig.Instance();
        UIBuZhen.Close();
    }
    #endregion
    #region 领悟属性
    internal void ShowZhenFa(uint uID)
    {
        // Stored before any check, so the view button and ShowPatrnerInfo use this id even when
        // the formation is not found or not enabled.
        m_uCurShowZhenFa = uID;

        ZhenFaConfig.ZhenFaBase zhenFa = ZhenFaConfig.GetZhenFa(uID);
        ZhenFaInfo enableZF = ZhenFaManager.GetEnableZhenFa(uID);

        // Both stages are looked up with the same lowest current condition: true gives the stage
        // in effect in battle, false the next stage to reach.
        uint[] curCondition = ZhenFaManager.GetLowestCondition();
        ZhenFaConfig.ZhenFaSpecial lowestSpecial = ZhenFaManager.GetConditionSpecial(uID, curCondition, true);//战斗阶段
        ZhenFaConfig.ZhenFaSpecial nextSpecial = ZhenFaManager.GetConditionSpecial(uID, curCondition, false);//下个特殊属性阶段

        // If either the config or the enabled entry is missing, the level text, condition list and
        // m_uCurShowSpecial keep their previous values; only the slot list is rebuilt below.
        if (zhenFa != null && enableZF != null)
        {
            // A formation with no special stages has no battle stage; then no stage is shown.
            m_uCurShowSpecial = lowestSpecial != null ? lowestSpecial.m_uDefineID : 0;

            if (nextSpecial != null)
            {
                
                // The stage level is the define id modulo 1000, for example 5003 gives level 3.
                uint level = nextSpecial.m_uDefineID % 1000;
                
                m_txtAttrLevel.SetText(string.Format(StringManager.GetString("ZHENFA_ATTR_NAME"),level));

                //计算人数
                uint[] enableCount = ZhenFaManager.GetEnableCount(nextSpecial.m_strCondition);

                // Entries left empty by GetCondition are skipped, so the list holds only the
                // conditions that apply, already numbered in order.
                string[] conditions = GetCondition(lowestSpecial, nextSpecial, curCondition, enableCount);
                // Clearing first means a repeat call to ShowZhenFa replaces the rows rather than
                // appending to them.
                m_listCondition.Clear();
                for (int i = 0; i < conditions.Length; i++)
                {
                    if (conditions[i] != null && conditions[i] != "")
                    {
                        UIList.Element eLine = m_listCondition.AddLine(0, false, true, -1);
                        UIText txtCondition = (UIText)eLine.m_Collection.GetObject("txt_condition", UIObject.UIObjectType.Text);
                        txtCondition.SetText(conditions[i]);
                    }
                }                
                m_listCondition.AdjustSize();
            }
            else
            {
                // With no next stage, the level shown is that of the stage in effect, or blank
                // when there is none, and no conditions are listed.
                if (lowestSpecial != null)
                {
                    uint level = lowestSpecial.m_uDefineID % 1000;
                    m_txtAttrLevel.SetText(string.Format(StringManager.GetString("ZHENFA_ATTR_NAME"), level));
                }
                else
                    m_txtAttrLevel.SetText("");

                m_listCondition.Clear();
            }

        }
        // Runs whether or not the formation was found; it clears and rebuilds the slot list on its
        // own.
        ShowPatrnerInfo(nextSpecial);

    }

    /// <summary>
    /// Returns five strings, one per position of the stage's condition array, each empty unless
    /// that position is shown. A position is shown when its requirement is above 0 and either the
    /// two stages are the same or the requirement differs between them. Numbering counts only shown
    /// entries: with needA 0 and needB 4 the second entry gets "1)". The colour prefix depends on
    /// whether curCondition at that position meets the requirement, and the brackets show
    /// enableCount out of 6. If either array is not exactly five long, all five stay empty.
    /// </summary>
    private string[] GetCondition(ZhenFaConfig.ZhenFaSpecial specialCur, ZhenFaConfig.ZhenFaSpecial specialNext, uint[] curCondition, uint[] enableCount)
    {
        string[] conds = new string[5];
        for (int i = 0; i < 5; i++)
        {
            conds[i] = "";
        }

        // When the lowest and next stages are the same stage, every non-zero requirement is
        // listed, not only those that change.
        bool isInBattle = (specialCur.m_uDefineID == specialNext.m_uDefineID);//是否特殊属性未生效到战斗阶段

        uint index = 0;

        if (specialNext.m_strCondition.Length == 5 && curCondition.Length == 5)
        {
            // uint.Parse throws if a condition entry is not a non-negative integer.
            uint needA = uint.Parse(specialNext.m_strCondition[0]);
            uint needB = uint.Parse(specialNext.m_strCondition[1]);
            uint needC = uint.Parse(specialNext.m_strCondition[2]);
            uint needD = uint.Parse(specialNext.m_strCondition[3]);
            uint needE = uint.Parse(specialNext.m_strCondition[4]);
            
            if (needA > 0 && (isInBattle || specialCur.m_strCondition[0] != specialNext.m_strCondition[0]))
            {
                index += 1;
                string c = curCondition[0] >= needA ? "#c2ae626" : "#cffffff";
                // The first requirement packs two numbers as tens and units, for example needA 23
                // gives 2 and 3 for the GUWU_LEVEL text.
                uint guWuLv = needA / 10;
                uint guWuJi = needA % 10;
                conds[0] = index + ") " + c +
                    string.Format(StringManager.GetString("ZHENFA_ALL_GUWU"),string.Format(StringManager.GetString("GUWU_LEVEL"),guWuLv,guWuJi))
                    + "(" + enableCount[0] + "/6)";
            }



            if (needB > 0 && (isInBattle || specialCur.m_strCondition[1] != specialNext.m_strCondition[1]))
            {
                index += 1;
                string c = curCondition[1] >= needB ? "#c2ae626" : "#cffffff";
                conds[1] = index + ") " + c +
                    string.Format(StringManager.GetString("ZHENFA_ALL_XUEMAI"), string.Format(StringManager.GetString("LEVEL_JI"),needB.ToString()))
                    + "(" + enableCount[1] + "/6)";;
            }

            if (needC > 0 && (isInBattle || specialCur.m_strCondition[2] != specialNext.m_strCondition[2]))
            {
                index += 1;
                string c = curCondition[2] >= needC ? "#c2ae626" : "#cffffff";
                conds[2] = index + ") " + c
                    + string.Format(StringManager.GetString("ZHENFA_ALL_ADVANCE"), needC + StringManager.GetString("JINGLIANJIE"))
                    + "(" + enableCount[2] + "/6)";
            }

            if (needD > 0 && (isInBattle || specialCur.m_strCondition[3] != specialNext.m_strCondition[3]))
            {
                index += 1;
                string c = curCondition[3] >= needD ? "#c2ae626" : "#cffffff";
                conds[3] = index + ") " + c
                    + string.Format(StringManager.GetString("ZHENFA_ALL_EQUIP"),string.Format(StringManager.GetString("LEVEL_JI"),needD)) 
                    + "(" + enableCount[3] + "/6)";
            }

            if (needE > 0 && (isInBattle || specialCur.m_strCondition[4]!=specialNext.m_strCondition[4]))
            {
                index += 1;
                string c = curCondition[4] >= needE ? "#c2ae626" : "#cffffff";
                conds[4] = index + ") " + c
                    + string.Format(StringManager.GetString("ZHENFA_ALL_FABAO"), string.Format(StringManager.GetString("LEVEL_JI"), needE))
                    + "(" + enableCount[4] + "/6)";
            }
        }

        return conds;
    }

    internal string[] GetCurAllAttr()
    {
        return m_AllAttr;
    }
    #endregion
    
    /// <summary>
    /// Moves the panel 300 units per unit of fValue from the creation Y, for example 0.5 gives +150
    /// and 0 returns it to the start; X is unchanged.
    /// </summary>
    internal void SetPanelPos(float fValue)
    {
        if (m_uiPanel != null)
        {
            float fOff = 300f * fValue;
            m_uiPanel.SetPosition(m_uiPanel.m_fX, m_fInitPosY + fOff);
        }
    }
    
    #region 配合效果
    /// <summary>
    /// Rebuilds six slots laid out three per list line. The stage in effect is looked up again
    /// here; its position list marks which 1-based slots get the active styling and attribute
    /// bonuses. When the formation is not enabled or has no stage in effect, nothing is added and
    /// the list stays empty after Clear.
    /// </summary>
    private void ShowPatrnerInfo(ZhenFaConfig.ZhenFaSpecial nextSpecial)
    {
        m_listPartnerInfo.Clear();

        ZhenFaConfig.ZhenFaSpecial curSpecial = ZhenFaManager.GetConditionSpecial(m_uCurShowZhenFa, ZhenFaManager.GetLowestCondition(), true);//获得战斗阶段的特殊属性
        ZhenFaInfo enableZF = ZhenFaManager.GetEnableZhenFa(m_uCurShowZhenFa);
        if (enableZF != null)
        {
            if (curSpecial != null)
            {
                List<int> weihaoList = new List<int>();
                for (int i = 0; i < curSpecial.m_strPos.Length; i++)
                {
                    weihaoList.Add(int.Parse(curSpecial.m_strPos[i]));//生效的窝位
                }

                UIList.Element eLine = null;
                for (int i = 0; i < 6; i++)
                {
                    // Slot i goes to column i % 3, which also suffixes every control name; a new
                    // line is added at slots 0 and 3 and reused for the next two.
                    int nLineID = i % 3;//每一行3个人
                    if (nLineID == 0)
                    {
                        eLine = m_listPartnerInfo.AddLine(0, false, true, -1);
                    }

                    UIIcon iconHead = (UIIcon)eLine.m_Collection.GetObject("icon_head_" + nLineID, UIObject.UIObjectType.Icon);
                    UIImage imgWeiHaoBG = (UIImage)eLine.m_Collection.GetObject("image_weihaobg" + nLineID, UIObject.UIObjectType.Image);
                    UIText txtWeiHao = (UIText)eLine.m_Collection.GetObject("txt_weihao" + nLineID, UIObject.UIObjectType.Text);
                    UIText txtName = (UIText)eLine.m_Collection.GetObject("txt_name_" + nLineID, UIObject.UIObjectType.Text);
                    UIText txtXueMai = (UIText)eLine.m_Collection.GetObject("txt_xuemai" + nLineID, UIObject.UIObjectType.Text);
                    UIText txtLevel = (UIText)eLine.m_Collection.GetObject("txt_open_level" + nLineID, UIObject.UIObjectType.Text);
                    UIText txtFaBaoJingLian = (UIText)eLine.m_Collection.GetObject("txt_jinglian" + nLineID, UIObject.UIObjectType.Text);
                    UIImage imgBGGray = (UIImage)eLine.m_Collection.GetObject("image_suo" + nLineID, UIObject.UIObjectType.Image);

                    UIText[] txtAttrs = new UIText[4];
                    UIObject3D[] effectUps = new UIObject3D[4];
                    UIImage[] effectStars = new UIImage[5];
                    // All five stars are hidden first; the partner branch may show them again
                    // below.
                    for (int j = 0; j < 5; j++)
                    {
                        effectStars[j] = (UIImage)eLine.m_Collection.GetObject("star" + nLineID + "_" + j, UIObject.UIObjectType.Image);
                        effectStars[j].SetVisible(false);
                        if (j < 4)
                        {
                            txtAttrs[j] = (UIText)eLine.m_Collection.GetObject("txt_attr_" + nLineID + j, UIObject.UIObjectType.Text);
                            effectUps[j] = (UIObject3D)eLine.m_Collection.GetObject("effect_up_" + nLineID + j, UIObject.UIObjectType.Object3D);
                        }
                    }

                    txtWeiHao.SetText((i + 1).ToString());
                    // The value stored for slot i in FormationManager.m_PartnerBuZhen is reduced
                    // by 1 before it is used to fetch that slot's formation data.
                    FormationManager.PlayerFormationData pData = FormationManager.GetFormationPosData((int)FormationManager.m_PartnerBuZhen[i] - 1);//第n个伙伴布阵上的伙伴         

                    if (pData != null)
                    {
                        RolePartner.PartnerItem pInfo = RolePartner.GetPlayerPartner(pData.GetPosData(FormationManager.FormationPosType.partner));
                        if (pInfo != null)
                        {

                            iconHead.LoadItem(pInfo.m_Config);

                            txtName.SetText(GameCommon.GetQualityColor(pInfo.GetName(), pInfo.m_Config.m_uQuality));
                            txtXueMai.SetText("#ce8e4bc" + StringManager.GetString("XUEMAI_WORD") + ":#C" + string.Format(StringManager.GetString("LEVEL_JI"), pInfo.tmlevel));

                            // The refinement note is set only when both stages exist.
                            if (nextSpecial != null && curSpecial != null)
                            {
                                txtFaBaoJingLian.SetText(GetCurJingLian(pData, nextSpecial.m_strCondition, curSpecial.m_strCondition));
                            }

                            OpenLimit.LimitItem limitItem = OpenLimit.GetOpenLimit(26u);
                            // Stars show only when the partner's level reaches the open level of
                            // limit entry 26u and m_nOpenUse[5] equals 1.
                            bool isOpen = ((limitItem.m_nOpenLevel <= pInfo.m_nLevel)
                                && (pInfo.m_Config.m_nOpenUse[5] == 1)); //判断是否开启

                            // jxlevel / 10 stars out of five use the lit render; for example
                            // jxlevel 34 lights the first three and the other two use
                            // zhenfa_star0.
                            int raningNum = pInfo.jxlevel / 10;
                            
                            for (int j = 0; j < 5; j++)
                            {
                                effectStars[j].SetVisible(isOpen);
                                if (isOpen)
                                {
                                    //星星显示
                                    if (j < raningNum)
                                    {
                                        effectStars[j].m_Render = UIManager.GetRenderConfig("zhenfa_star1");
                                    }
                                    else
                                    {
                                        effectStars[j].m_Render = UIManager.GetRenderConfig("zhenfa_star0");
                                    }
                                }

                            }

                            // The position list numbers slots from 1, so slot i is checked as i +
                            // 1. A matching slot gets the active look and bonuses, and continue
                            // skips the locked styling at the end of the loop.
                            if (weihaoList.Contains(i + 1))
                            {
                                txtLevel.SetText("");//开启等级覆盖

                                imgBGGray.SetVisible(false);
                                imgWeiHaoBG.Load("zhenfa_weihaobg0");
                                txtWeiHao.SetDefaultColor(0xfffed201);
                                txtWeiHao.SetFontSize(26);

                                // At most four bonus lines are shown; further entries from
                                // GetAddValue are dropped, and unused columns are emptied with
                                // their effect destroyed.
                                List<string> addValues = GetAddValue(nextSpecial, pInfo);
                                for (int j = 0; j < 4; j++)
                                {
                                    if (j < addValues.Count)
                                    {
                                        txtAttrs[j].SetText(addValues[j]);
                                        effectUps[j].LoadUIEffect(120);
                                    }
                                    else
                                    {

                                        txtAttrs[j].SetText("");
                                        effectUps[j].Destroy();
                                    }
                                }

                                continue;
                            }//生效结束

                        }

                    }
                    else
                    {
                        //清空此行
                        iconHead.UnLoad();
                        txtName.SetText("");
                        txtXueMai.SetText("");
                        txtFaBaoJingLian.SetText("");
                        for (int j = 0; j < 5; j++)
                        {
                            effectStars[j].SetVisible(false);
                        }
                    }

                    // Reached by every slot not in the position list, including empty slots and
                    // slots whose partner is not found; it shows the level at which that slot
                    // opens for this formation.
                    txtLevel.SetText(string.Format(StringManager.GetString("ZHENFA_ACTIVE"), GetOpenLevel(enableZF.zfid, (uint)(i + 1))));//开启等级

                    imgBGGray.SetVisible(true);
                    imgWeiHaoBG.Load("zhenfa_weihaobg1");
                    txtWeiHao.SetDefaultColor(0xff28292d);
                    txtWeiHao.SetFontSize(20);

                    for (int j = 0; j < 4; j++)
                    {
                        txtAttrs[j].SetText("");
                        effectUps[j].Destroy();
                    }
                }

            }
        }
        m_listPartnerInfo.AdjustSize();
    }

    /// <summary>
    /// Builds one note about the lowest refinement among a group of the partner's items. Fabao
    /// slots are used when the fifth next-stage requirement is not "0" and either the fourth is "0"
    /// or the fifth rises from the current stage. In every other case, including arrays not five
    /// long, the equipment slots are used.
    /// </summary>
    private string GetCurJingLian(FormationManager.PlayerFormationData dataPos, string[] strNextCondition, string[] strCurCondition)
    {
        string note = "";
        bool isGuWu = true;
        int cur, next;
        if (strNextCondition.Length == 5 && strCurCondition.Length == 5)
        {
            if (strNextCondition[4] != "0")
            {
                if (strNextCondition[3] == "0")
                {
                    isGuWu = false;
                }
                else
                {
                    cur = int.Parse(strCurCondition[4]);
                    next = int.Parse(strNextCondition[4]);
                    if (next > cur)
                    {
                        isGuWu = false;
                    }
                }
            }
        }

        if (isGuWu)
        {
            // Takes the lowest refinement across the slot types weapon through gridle. Any empty
            // slot forces 0. MaxValue means no slot was checked.
            uint bestJingLian = uint.MaxValue;
            // The loop walks FormationPosType from weapon to gridle inclusive, so it relies on
            // those enum values being contiguous.
            for (FormationManager.FormationPosType posType = FormationManager.FormationPosType.weapon; posType <= FormationManager.FormationPosType.gridle; posType++)
            {
                RoleItem.EquipItem equipItem = RoleItem.GetPlayerEquip(dataPos.GetPosData(posType));
                if (equipItem != null)
                {
                    bestJingLian = Math.Min(bestJingLian, equipItem.m_uJLlevel);
                }
                else
                {
                    bestJingLian = 0;
                }
            }

            if (bestJingLian == uint.MaxValue) bestJingLian = 0;

            // The minimum refinement is mapped through the "equipJL" GaiZhao table; with no match
            // the note shows 0.
            GaiZhao.GaiZhaoItem gaiZhaoItem = GaiZhao.GetGaiZhaoByItemLevel("equipJL", bestJingLian);
            if (gaiZhaoItem != null)
            {
                note = string.Format(StringManager.GetString("GAIZHAO_TIPS2"), gaiZhaoItem.m_uGaiZhaoLevel);
            }
            else
                note = string.Format(StringManager.GetString("GAIZHAO_TIPS2"), 0);
        }
        else
        {
            uint bestJingLian = uint.MaxValue;
            // Same minimum as above, over the slots from atkfabao to deffabao, again relying on
            // contiguous enum values.
            for (FormationManager.FormationPosType posType = FormationManager.FormationPosType.atkfabao; posType <= FormationManager.FormationPosType.deffabao; posType++)
            {
                RoleItem.FabaoItem fabaoItem = RoleItem.GetPlayerFaBao(dataPos.GetPosData(posType));
                if (fabaoItem != null)
                {
                    bestJingLian = Math.Min(bestJingLian, fabaoItem.m_uJLlevel);
                }
                else
                {
                    bestJingLian = 0;
                }
            }

            if (bestJingLian == uint.MaxValue) bestJingLian = 0;

            // Looked up in the "fabaoJL" table instead, with 0 shown when nothing matches.
            GaiZhao.GaiZhaoItem gaiZhaoItem = GaiZhao.GetGaiZhaoByItemLevel("fabaoJL", bestJingLian);
            if (gaiZhaoItem != null)
            {
                note = string.Format(StringManager.GetString("GAIZHAO_TIPS4"), gaiZhaoItem.m_uGaiZhaoLevel);
            }
            else
                note = string.Format(StringManager.GetString("GAIZHAO_TIPS4"), 0);
        }

        return note;
    }
    /// <summary>
    /// Each attribute entry is split on '+' into a key and a fraction, shown as a percentage after
    /// the partner's current value. For example "hit+0.05" becomes the HIT label, the partner's hit
    /// value with %, then +5%. Entries without '+' are skipped, unknown keys keep only the
    /// percentage text, and a null stage gives an empty list.
    /// </summary>
    private List<string> GetAddValue(ZhenFaConfig.ZhenFaSpecial Special, RolePartner.PartnerItem pInfo)
    {
        List<string> strList = new List<string>();
        

        if (Special != null)
        {
            for (int i = 0; i < Special.m_strAttr.Length; i++)
            {
                string[] strTmp = Special.m_strAttr[i].Split('+');
                if (strTmp.Length < 2)
                    continue;

                string strAdd = "#c2ae626+" + (float.Parse(strTmp[1]) * 100) + "%";
                if (strTmp[0] == "atkpercent")
                    strAdd = (StringManager.GetString("ATK") + ":" + GameCommon.changeWan(pInfo.atk)) + strAdd;
                else if (strTmp[0] == "maxhppercent")
                    strAdd = (StringManager.GetString("CUR_HP") + ":" + GameCommon.changeWan(pInfo.maxhp)) + strAdd;
                else if (strTmp[0] == "hit") strAdd = StringManager.GetString("HIT") + ":" + pInfo.hit + "%" + strAdd;
                else if (strTmp[0] == "crichance") strAdd = StringManager.GetString("CRICHANCE") + ":" + pInfo.crichance + "%" + strAdd;
                else if (strTmp[0] == "anticrichance") strAdd = StringManager.GetString("ANTICRICHANCE") + ":" + pInfo.anticrichance + "%" + strAdd;
                else if (strTmp[0] == "damadd") strAdd = StringManager.GetString("DAMADD") + ":" + pInfo.hurtadd + "%" + strAdd;
                else if (strTmp[0] == "damsub") strAdd = StringManager.GetString("BUFF_DAMSUB") + ":" + pInfo.hurtsub + "%" + strAdd;
                else if (strTmp[0] == "dodge") strAdd = StringManager.GetString("DODGE") + ":" + pInfo.dodge + "%" + strAdd;
                else if (strTmp[0] == "hurtsub") strAdd = StringManager.GetString("HURTSUB") + ":" + pInfo.hurtsub + "%" + strAdd;

                strList.Add(strAdd);
            }
        }

        return strList;
    }

    /// <summary>
    /// Sorts every special-stage id in ascending order and returns the level (id % 1000) of the
    /// first stage whose id / 1000 equals uZhenFaID and one of whose position strings contains the
    /// decimal text of nPos; 0 when none does. For example, with ids 5001 and 5002 for formation 5,
    /// the slot opens at level 1 if 5001 lists it.
    /// </summary>
    private uint GetOpenLevel(uint uZhenFaID, uint nPos)
    {
        ArrayList ZhenFaSpecialList = new ArrayList(ZhenFaConfig.m_listZhenFaSpecial.Keys);
        ZhenFaSpecialList.Sort();

        foreach (uint id in ZhenFaSpecialList)
        {
            ZhenFaConfig.ZhenFaSpecial zfs = (ZhenFaConfig.ZhenFaSpecial)ZhenFaConfig.m_listZhenFaSpecial[id];
            //判断属性开启
            if (zfs.m_uDefineID / 1000 == uZhenFaID)
            {
                for (int i = 0; i < zfs.m_strPos.Length; i++)
                {
                    if (zfs.m_strPos[i].Contains(nPos.ToString()))
                    {
                        return zfs.m_uDefineID % 1000;
                    }
                }
            }
        }
        return 0;
    }
    #endregion

    #region 成员
    private UIPanel m_uiPanel = null;

    /// <summary>
    /// Panel this one follows; while set, its destroy callback points at OnParentDestroy.
    /// </summary>
    private UIPanel m_uiParent = null;

    private UIList m_listCondition = null;
    private UIList m_listPartnerInfo = null;
    private UIText m_txtAttrLevel = null;

    private float m_fInitPosY = 0f;

    /// <summary>
    /// Define id of the stage in effect, 0 when there is none; passed to the view panel.
    /// </summary>
    private uint m_uCurShowSpecial = 0;
    private uint m_uCurShowZhenFa = 0;

    private string[] m_AllAttr = null;
    #endregion
}
