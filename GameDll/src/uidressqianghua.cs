/*
 * Drives the fashion-dress upgrade window. On creation it registers the handler for network
 * message 1804, builds the panel and fills a list with every dress config, owned dresses first.
 * Picking a row, by clicking its icon or with the arrow buttons, goes through OnChooseDress.
 * OnChooseDress highlights the row and shows the next bonus to unlock, the current and next stat
 * values and the money and material cost, then loads the dress model. The upgrade button either
 * sends CS_FormationQhDress or opens the get-way window for whatever is lacking, and the server
 * reply updates the cached level and redraws the selection. m_curDressIdx, m_QHDressId and the two
 * shortage flags carry state between selection, clicks and the reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIDressQiangHua : IGameUI<UIDressQiangHua>
{
    private UIPanel m_uiPanel = null;

    //---------------左右切换
    private UIButton m_leftArrow = null;
    private UIButton m_rightArrow = null;
    private UIList m_dressList = null;

    //---------------右边信息
    private UIObject3D m_dressModel = null;
    private UIText m_qianTxt = null;
    private UIText m_jinghuaTxt = null;
    private UIButton m_qianghuaBtn = null;
    private UIText m_qhBtnTxt = null;
    private UIButton m_yulanBtn = null;
    private UIText m_cailiaoName = null;

    private UIImage m_qianImg = null;
    private UIImage m_jinghuaBg = null;
    private UIIcon m_jinghuaIcon = null;

    /// <summary>
    /// Holds the m_defineid of the selected dress while it is owned and 0 otherwise;
    /// OnClickQianghua and OnClickYulan use 0 to mean the player does not have the dress.
    /// </summary>
    private uint m_QHDressId = 0;

    /// <summary>
    /// m_attrNow shows the stats at the dress's current level and m_attrNext the stats one upgrade
    /// later.
    /// </summary>
    private ShuXingList m_attrNow = new ShuXingList();
    private ShuXingList m_attrNext = new ShuXingList();

    //--------------
    private UIText m_jinghua = null;
    private UIText m_qinabi = null;
    private UIText m_tipsTxt = null;
    private UIText m_skillTip = null;

    private UIObject3D m_diPan = null;

    /// <summary>
    /// Widgets of one list row. m_dressListBtn keeps one entry per row in the same order as
    /// m_dressConfig, so a single index addresses both the row and its config.
    /// </summary>
    struct DressListBtn
    {
        public UIImage bgRing;
        public UIIcon dressIcon;
        public UIText level;
		public UIText name;
        public UIText inEquip;
    }
    List<DressListBtn> m_dressListBtn = new List<DressListBtn>();

    /// <summary>
    /// Labels for the level and four stat values: attack, the two defences and hp.
    /// </summary>
    struct ShuXingList
    {
        public UIText level;
        public UIText atk;
        public UIText wdef;
        public UIText fdef;
        public UIText hp;
    }

	//use to refresh
    List<FashionDress.DressConfig> m_dressConfig;
    override protected void OnCreate()
    {
        // Upgrade replies arrive as message 1804 and are routed to OnUpdateDressInfo.
        Network.Register(1804, OnUpdateDressInfo);

        m_uiPanel = UIManager.CreatePanel("ui/fashiondress_qianghua.xml");
		
		m_diPan=(UIObject3D)m_uiPanel.GetObject("renwudipan");
		m_dressList = (UIList)m_uiPanel.GetObject("dress_list");
		//--------------
        m_leftArrow = (UIButton)m_uiPanel.GetObject("left_btn");
        m_rightArrow = (UIButton)m_uiPanel.GetObject("right_btn");
        //--------------
        m_dressModel = (UIObject3D)m_uiPanel.GetObject("dress_model");
        //--------------
        m_jinghua = (UIText)m_uiPanel.GetObject("cailiao_text");
        m_qinabi = (UIText)m_uiPanel.GetObject("qian_txt");
        //------------
        m_attrNow.level = (UIText)m_uiPanel.GetObject("lv_num_now");
        m_attrNow.atk = (UIText)m_uiPanel.GetObject("gj_num_now");
        m_attrNow.wdef = (UIText)m_uiPanel.GetObject("wf_num_now");
        m_attrNow.fdef = (UIText)m_uiPanel.GetObject("ff_num_now");
        m_attrNow.hp = (UIText)m_uiPanel.GetObject("sm_num_now");
        //-------------
        m_attrNext.level = (UIText)m_uiPanel.GetObject("lv_num_after");
        m_attrNext.atk = (UIText)m_uiPanel.GetObject("gj_num_after");
        m_attrNext.wdef = (UIText)m_uiPanel.GetObject("wf_num_after");
        m_attrNext.fdef = (UIText)m_uiPanel.GetObject("ff_num_after");
        m_attrNext.hp = (UIText)m_uiPanel.GetObject("sm_num_after");
        //------------
        m_qianTxt = (UIText)m_uiPanel.GetObject("qian_txt");
        m_jinghuaTxt = (UIText)m_uiPanel.GetObject("cailiao_text");
        m_qianghuaBtn = (UIButton)m_uiPanel.GetObject("qianghua_btn");
        m_yulanBtn = (UIButton)m_uiPanel.GetObject("yulan_btn");
        m_qhBtnTxt = m_uiPanel.GetObject("qianghua_text") as UIText;
        m_tipsTxt = (UIText)m_uiPanel.GetObject("tips_txt");
        m_cailiaoName = (UIText)m_uiPanel.GetObject("cailiaoname_text");

        m_qianImg = m_uiPanel.GetObject("eimage") as UIImage;
        m_jinghuaBg = m_uiPanel.GetObject("yuanxingkuang0_1") as UIImage;
        m_jinghuaIcon = m_uiPanel.GetObject("cailiao_icon") as UIIcon;

        m_skillTip = (UIText)m_uiPanel.GetObject("skill_tip");
		//--------
		m_qianghuaBtn.m_pCallBack=OnClickQianghua;
        m_yulanBtn.m_pCallBack = OnClickYulan;

        //---------

        m_dressConfig = new List<FashionDress.DressConfig>();
        // Takes the shared config list. sortDressConfig later swaps in a reordered copy, so
        // FashionDress.m_dressConfig itself keeps its order.
        m_dressConfig = FashionDress.m_dressConfig;

        m_leftArrow.m_pCallBack = OnLeftBtn;
        m_rightArrow.m_pCallBack = OnRightBtn;

        // Must run after m_dressConfig and every widget above are assigned, because it builds the
        // list and selects a row straight away.
        OnRefreshDressUI();

		m_diPan.LoadUIEffect(49);
    }
    override protected void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Stable partition: owned dresses first, then unowned ones, each group in its previous order.
    /// Example: [A no, B yes, C no, D yes] becomes [B, D, A, C]. The result is a new list assigned
    /// to m_dressConfig.
    /// </summary>
    void sortDressConfig()
    {
        List<FashionDress.DressConfig> listYes = new List<FashionDress.DressConfig>();
        List<FashionDress.DressConfig> listNo = new List<FashionDress.DressConfig>();
        for (int i = 0; i < m_dressConfig.Count; ++i)
        {
            if (CheckIsHaveDress(m_dressConfig[i]))
            {
                listYes.Add(m_dressConfig[i]);
            }
            else
            {
                listNo.Add(m_dressConfig[i]);
            }
        }
        List<FashionDress.DressConfig> listNew = new List<FashionDress.DressConfig>();
        for (int i = 0; i < listYes.Count; ++i)
        {
            listNew.Add(listYes[i]);
        }
        for (int i = 0; i < listNo.Count; ++i)
        {
            listNew.Add(listNo[i]);
        }
        m_dressConfig = listNew;
    }

    void showDressList()
    {
        // Both the UI list and m_dressListBtn are cleared so that row indexes start again at 0 and
        // stay aligned with m_dressConfig.
        m_dressList.Clear();
        m_dressListBtn.Clear();
        UIObjectCollection listS1 = null;
        int defaultIdx = -1;
        for (int i = 0; i < m_dressConfig.Count; i++)
        {
            // Each config adds one line, and that line's widgets are found by name within its own
            // collection.
            listS1 = m_dressList.AddLine(0, false, true, -1).m_Collection;
            {//
                DressListBtn uidress = new DressListBtn();
                { //init
                    UIImage bgRing = (UIImage)listS1.GetObject("chosenRing");
                    UIIcon dressIcon = (UIIcon)listS1.GetObject("dress_icon");
                    UIText level = (UIText)listS1.GetObject("dress_level");
					UIText name = (UIText)listS1.GetObject("dressName_text");
                    UIText inEquip = (UIText)listS1.GetObject("inEquip_text");

                    UIImage bgYishangzhen = (UIImage)listS1.GetObject("uisz_yishangzhen");
                    UIImage bgDengjiKuang = (UIImage)listS1.GetObject("uisz_dengjikuang");

                    // The name is prefixed with the colour code for the dress quality.
                    name.SetText(GameCommon.GetQualityColor(m_dressConfig[i].m_color) + m_dressConfig[i].m_name);
                    ItemCommodity.Config item = ItemCommodity.GetCommodity(m_dressConfig[i].m_comid);
                    dressIcon.Load(item.m_strIcon);

                    // Unowned dresses get a disabled icon and no level badge; owned ones show
                    // "lv:" and the level from the player's item.
                    if (!CheckIsHaveDress(m_dressConfig[i]))
                    {
                        dressIcon.SetEnable(false);
                        level.SetVisible(false);
                        bgDengjiKuang.SetVisible(false);
                    }
                    else
                    {
                        RoleItem.ShizhuangItem shizhuangItem = GetShizhuangItem(m_dressConfig[i]);
                        dressIcon.SetEnable(true);
                        level.SetVisible(true);
                        bgDengjiKuang.SetVisible(true);
                        level.SetText("lv:" + shizhuangItem.m_level.ToString());
                    }


                    bool isInEquip = false;
                    // A row counts as worn when the role's render id equals the model id for its
                    // job: modelId1 for job 1, modelId0 otherwise. If several rows match, the last
                    // one becomes defaultIdx.
                    if (RoleInfo.m_uJob == 1)
                    {
                        isInEquip = RoleInfo.m_uRenderID == m_dressConfig[i].m_modelId1;
                    }else
                    {
                        isInEquip = RoleInfo.m_uRenderID == m_dressConfig[i].m_modelId0;
                    }
                    if (isInEquip)
                    {//defaultIdx //
                        defaultIdx = i;
                        bgYishangzhen.SetVisible(true);
                    }
                    else
                    {
                        bgYishangzhen.SetVisible(false);
                    }

                    //rope the data
                    int defIdx = i;
                    // defIdx is a fresh copy on each pass, so every callback keeps its own row
                    // index. A lambda capturing i directly would see the loop's final value.
                    dressIcon.m_pCallBack = delegate ()
                    {
                        OnChooseDress(defIdx);
                    };

                    uidress.bgRing = bgRing;
                    uidress.dressIcon = dressIcon;
                    uidress.level = level;
					uidress.name = name;
                    uidress.inEquip = inEquip;
                }
                m_dressListBtn.Add(uidress);
            }
        }

        //list the cell size
        dressCellSize = m_dressList.m_ListElement[0].m_fSize * (m_dressConfig.Count - 5) / (m_dressConfig.Count - 1);
        if (dressCellSize < 0)
        {
            dressCellSize = 0;
        }
        m_dressList.AdjustSize();

        // With no worn row defaultIdx is still -1, which OnChooseDress clamps to row 0.
        OnChooseDress(defaultIdx);
    }
    //-----------
    private void SetAttrInfo(string addValue,uint lv,string tfDesc)
    {
        // Builds the skill-tip line for one unlock stage. addValue holds entries separated by '|',
        // each written as key+value, and lv is the stage's threshold level.
        UIText tf = m_skillTip;
        string[] attrArr = addValue.Split('|');
        string addAttr = "";
        for (int i = 0; i < attrArr.Length; ++i)
        {
            string attrDesStr = "";
            string[] aArr = attrArr[i].Split('+');
            switch (aArr[0])
            {
                case "damadd":
                    // Percent keys multiply the value by 100 and append "%": for example
                    // "damadd+0.05" shows the DRESSUI_DAMADD text followed by 5%.
                    attrDesStr = StringManager.GetString("DRESSUI_DAMADD") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "hurtsub":
                    attrDesStr = StringManager.GetString("DRESSUI_DAMSUB") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "atk":
                    // Flat keys append the raw value string unchanged.
                    attrDesStr = StringManager.GetString("DRESSUI_ATK") + aArr[1];
                    break;
                case "hitpercent":
                    attrDesStr = StringManager.GetString("DRESSUI_HITPERCENT") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "crichancepercent":
                    attrDesStr = StringManager.GetString("DRESSUI_CRICHANCEPER") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "anticrichancepercent":
                    attrDesStr = StringManager.GetString("DRESSUI_ANTICRICHANCEPER") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "dodgepercent":
                    attrDesStr = StringManager.GetString("DRESSUI_DODGEPER") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "def":
                    attrDesStr = StringManager.GetString("DRESSUI_DEF") + aArr[1];
                    break;
                case "mdef":
                    attrDesStr = StringManager.GetString("DRESSUI_MDEF") + aArr[1];
                    break;
                case "hp":
                    attrDesStr = StringManager.GetString("DRESSUI_HP") + aArr[1];
                    break;
                case "addanger":
                    attrDesStr = StringManager.GetString("DRESSUI_ADDANGER") + aArr[1];
                    break;
                case "atkpercent":
                    attrDesStr = StringManager.GetString("DRESSUI_ATKPCT") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "maxhp":
                    attrDesStr = StringManager.GetString("DRESSUI_MAXHP") + aArr[1];
                    break;
                case "maxhppercent":
                    attrDesStr = StringManager.GetString("DRESSUI_MAXHPPCT") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "hurtsubpercent":
                    attrDesStr = StringManager.GetString("DRESSUI_HURTSUBPCT") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "damaddpercent":
                    attrDesStr = StringManager.GetString("DRESSUI_ATKPCT") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "hurtaddpercent":
                    attrDesStr = StringManager.GetString("DRESSUI_SHJC") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                case "damsubpercent":
                    attrDesStr = StringManager.GetString("DRESSUI_SHJM") + (float.Parse(aArr[1]) * 100).ToString() + "%";
                    break;
                default:
                    // An unknown key is shown as the key followed directly by its value.
                    attrDesStr = aArr[0] + aArr[1];
                    break;
            }

            // Entries are joined with no separator; only the last one gets a trailing space before
            // the level part.
            if (i == attrArr.Length - 1)
            {
                attrDesStr = attrDesStr + " ";
            }
            addAttr += attrDesStr;
        }
        // Final form: "[" + tfDesc + "]" + the entries + "(" + DRESS_INFO0 text + threshold level
        // + DRESS_INFO1 text + ")".
        tf.SetText("[" + tfDesc + "]" + addAttr + "(" + StringManager.GetString("DRESS_INFO0") + lv.ToString() + StringManager.GetString("DRESS_INFO1") + ")");
    }

	//-------------
    internal void OnChooseDress(int idx)
    {
        // The index is clamped into the list, so the arrow buttons stop at the first and last
        // rows.
        if (idx > m_dressListBtn.Count - 1)
        {
            idx = m_dressListBtn.Count - 1;
        }
        else if (idx < 0)
        {
            idx = 0;
        }
        // The highlight ring is refreshed before the early return, so clicking the selected row
        // still leaves exactly one ring shown.
        for (int i = 0; i < m_dressListBtn.Count; ++i)
        {
            if (idx == i)
            {
                m_dressListBtn[i].bgRing.SetVisible(true);
            }
            else
            {
                m_dressListBtn[i].bgRing.SetVisible(false);
            }
        }

        // Reselecting the current row does nothing more. To force a full redraw, a caller sets
        // m_curDressIdx to -1 first, as OnUpdateDressInfo does.
        if (m_curDressIdx == idx)
        {
            return;
        }
        m_curDressIdx = idx;

        //是否已经拥有该时装
        //role have this cloth
        RoleItem.ShizhuangItem player_dress = GetShizhuangItem(m_dressConfig[m_curDressIdx]);
        // An unowned dress reads its bonus row at level 1 and takes the unowned branch below.
        uint curLevel = player_dress != null ? player_dress.m_level : 1;

        //--------------
        List<uint> attrLv = new List<uint>();
        // The same '-' index links three fields: threshold levels in m_qhJiHuoLv, bonus entries in
        // m_qhJiHuoAttr and descriptions in m_tfDesc.
        string[] lvArr = m_dressConfig[m_curDressIdx].m_qhJiHuoLv.Split('-');//qhJiHuoLv= 1-20-30-40
        for (int i = 0; i < lvArr.Length; ++i)
        {
            attrLv.Add(uint.Parse(lvArr[i]));
        }
        int qhLv = 0;
        // qhLv is the first threshold above the current level. With 1-20-30-40: level 1 gives
        // index 1 (20), level 25 gives index 2 (30). At level 40 or more nothing is above, so qhLv
        // stays 0.
        for (int i = 0; i < attrLv.Count; ++i)
        {// get the attr and it's index in index
            if (attrLv[i] > curLevel)
            {
                qhLv = i;
                break;
            }
        }

        string[] attrArr = m_dressConfig[m_curDressIdx].m_qhJiHuoAttr.Split('-');
        string[] attrTfDescArr = m_dressConfig[m_curDressIdx].m_tfDesc.Split('-');
        SetAttrInfo(attrArr[qhLv], attrLv[qhLv], attrTfDescArr[qhLv]);

 
        //强化的level is cur lvl + 1
        if (CheckIsHaveDress(m_dressConfig[m_curDressIdx]))
        {
            // The second '|' part of m_qhAttr holds four per-level increments, in order
            // atk-wdef-fdef-hp.
            string[] pqArr = m_dressConfig[m_curDressIdx].m_qhAttr.Split('|')[1].Split('-');
            //normal
            m_attrNow.level.SetText(player_dress.m_level.ToString());
            // Level 1 adds nothing, so the current value is the increment times (level - 1) and
            // the next value is the increment times level. Example: atk increment 12 at level 3
            // shows 24 now and 36 next.
            m_attrNow.atk.SetText((Convert.ToInt32(pqArr[0]) * (player_dress.m_level-1)).ToString());
            m_attrNow.wdef.SetText((Convert.ToInt32(pqArr[1]) * (player_dress.m_level - 1)).ToString());
            m_attrNow.fdef.SetText((Convert.ToInt32(pqArr[2]) * (player_dress.m_level - 1)).ToString());
            m_attrNow.hp.SetText((Convert.ToInt32(pqArr[3]) * (player_dress.m_level - 1)).ToString());
            //new
            m_attrNext.level.SetText((player_dress.m_level+1).ToString());
            m_attrNext.atk.SetText((Convert.ToInt32(pqArr[0]) * (player_dress.m_level)).ToString());
            m_attrNext.wdef.SetText((Convert.ToInt32(pqArr[1]) * (player_dress.m_level)).ToString());
            m_attrNext.fdef.SetText((Convert.ToInt32(pqArr[2]) * (player_dress.m_level)).ToString());
            m_attrNext.hp.SetText((Convert.ToInt32(pqArr[3]) * (player_dress.m_level)).ToString());

            //不同的时装品质对应不同的钱和材料的计算公式
            //计算需求素材和钱币
            int needQianki = 0;
            int needJinghua = 0;
            // The cost depends on quality. m_color 4 uses the ZI factors and m_color 5 the CHEN
            // factors. Any other colour leaves both costs at 0.
            if (m_dressConfig[m_curDressIdx].m_color == 4)
            {
                // Money is factor0 * level^factor1, truncated to int. At level 1 this gives 300
                // for m_color 4 and 540 for m_color 5.
                needQianki = (int)(ZI_FACTOR_0 * System.Math.Pow(player_dress.m_level, ZI_FACTOR_1));//紫
                // The level is unsigned, so (level + 10) / 10 is integer division. Levels 1-9 need
                // 20, and levels 10-19 need 40, for m_color 4; m_color 5 multiplies by 30 instead.
                needJinghua = (int)((player_dress.m_level+10) / 10) * 20;
            }
            else if (m_dressConfig[m_curDressIdx].m_color == 5)
            {
                needQianki = (int)(CHEN_FACTOR_0 * System.Math.Pow(player_dress.m_level, CHEN_FACTOR_1));//橙
                needJinghua = (int)((player_dress.m_level + 10) / 10) * 30;
            }
            m_qianTxt.SetText(needQianki.ToString());
            // m_needQian is read by OnClickQianghua; it is set when the role's money is below the
            // cost.
            if (RoleInfo.m_uMoney < needQianki)
            {
                m_needQian = true;
            }
            else
            {
                m_needQian = false;
            }

            //src
            RoleItem.CommodityItem jinghuaItem = RoleItem.GetPlayerCommodity(40063);
            if (jinghuaItem == null)
            {
                m_jinghuaTxt.SetText("#cff00000/" + needJinghua.ToString());
                m_needJinghua = true;
            }
            else
            {
                // The text colour prefix differs depending on whether the owned count covers the
                // need. m_needJinghua records the same result for OnClickQianghua.
                if (needJinghua > jinghuaItem.m_uCount)
                {
                    m_jinghuaTxt.SetText("#cff0000" + jinghuaItem.m_uCount.ToString() + "/" + needJinghua.ToString());
                    m_needJinghua = true;
                }
                else
                {
                    m_jinghuaTxt.SetText("#c00ff00" + jinghuaItem.m_uCount.ToString() + "/" + needJinghua.ToString());
                    m_needJinghua = false;
                }
            }
            m_QHDressId = m_dressConfig[m_curDressIdx].m_defineid;

            //--------
            m_yulanBtn.SetVisible(true);
            m_qhBtnTxt.SetText(StringManager.GetString("DRESSUI_QIANGHUA"));
            m_cailiaoName.SetVisible(true);
            m_qianImg.SetVisible(true);
            m_jinghuaBg.SetVisible(true);
            m_jinghuaIcon.SetVisible(true);
            m_tipsTxt.SetVisible(false);
        }
        else
        {
            // For an unowned dress the preview is level 1 with zero stats against level 2 with one
            // increment of each stat. m_QHDressId is set to 0, and the button text switches to
            // DRESSUI_HUOQU so a click opens the get-way window.
            string[] qhAttrArr = m_dressConfig[m_curDressIdx].m_qhAttr.Split('|')[1].Split('-');
            m_attrNow.level.SetText("1");
            m_attrNow.atk.SetText("0");
            m_attrNow.wdef.SetText("0");
            m_attrNow.fdef.SetText("0");
            m_attrNow.hp.SetText("0");

            m_attrNext.level.SetText("2");
            m_attrNext.atk.SetText(Convert.ToInt32(qhAttrArr[0]).ToString());
            m_attrNext.wdef.SetText(Convert.ToInt32(qhAttrArr[1]).ToString());
            m_attrNext.fdef.SetText(Convert.ToInt32(qhAttrArr[2]).ToString());
            m_attrNext.hp.SetText(Convert.ToInt32(qhAttrArr[3]).ToString());

            //--------
            m_qianTxt.SetText("");
            m_jinghuaTxt.SetText("");
            m_QHDressId = 0;
            m_yulanBtn.SetVisible(false);
            m_qhBtnTxt.SetText(StringManager.GetString("DRESSUI_HUOQU"));
            m_cailiaoName.SetVisible(false);
            m_qianImg.SetVisible(false);
            m_jinghuaBg.SetVisible(false);
            m_jinghuaIcon.SetVisible(false);
            m_tipsTxt.SetVisible(true);
        }

        // The previous model is destroyed before loading the chosen dress: modelId0 for m_uSex 0,
        // modelId1 for m_uSex 1.
        m_dressModel.Destroy();
        if (RoleInfo.m_uSex == 0)
        {
            m_dressModel.Load(m_dressConfig[m_curDressIdx].m_modelId0, false);
        }
        else if (RoleInfo.m_uSex == 1)
        {
            m_dressModel.Load(m_dressConfig[m_curDressIdx].m_modelId1, false);
        }
    }

	internal void OnRefreshDressUI(){
           
        // Sorting must come before showDressList, because the rows and their captured indexes
        // follow m_dressConfig's order at build time.
        sortDressConfig();
		showDressList();
	}

    //--display uis
    void OnLeftBtn()
    {
        // Moves one row left. OnChooseDress clamps at the ends, and at an end the unchanged index
        // takes the early return.
        int idx = m_curDressIdx;
        idx--;
        OnChooseDress(idx);
    }
    void OnRightBtn()
    {
        int idx = m_curDressIdx;
        idx++;
        OnChooseDress(idx);
    }

    //--------
    bool CheckIsHaveDress(FashionDress.DressConfig dress)
    {
        // Ownership means some item in RoleItem.m_ListShizhuangItem has a config with the same
        // m_defineid.
        for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; ++i)
        {
            if (RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dress.m_defineid)
            {
                return true;
            }
        }
        return false;
    }
    RoleItem.ShizhuangItem GetShizhuangItem(FashionDress.DressConfig dress)
    {
        // Same match as CheckIsHaveDress, but returns the first matching item, or null when the
        // dress is not owned.
        for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; ++i)
        {
            if (RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dress.m_defineid)
            {
                return RoleItem.m_ListShizhuangItem[i];
            }
        }
        return null;
    }

    //--强化
    void OnClickQianghua()
    {

        // Checks in order: dress not owned, then material short, then money short. Each opens the
        // get-way window for what is missing (the dress's own commodity, 40063 or 50001) and sends
        // nothing.
        if (m_QHDressId == 0)
        {
            ItemCommodity.Config itemCom = ItemCommodity.GetCommodity(m_dressConfig[m_curDressIdx].m_comid);
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(itemCom);
            return;
        }
        else if (m_needJinghua)
        {
            ItemCommodity.Config itemCom = ItemCommodity.GetCommodity(40063);
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(itemCom);
            return;
        }
        else if (m_needQian)
        {
            ItemCommodity.Config itemCom = ItemCommodity.GetCommodity(50001);
            IGameUI<ItemGetWay>.Instance(true).ShowGetway(itemCom);
            return;
        }


        // The request sends only the dress's define id.
        CS_FormationQhDress qianghua = new CS_FormationQhDress();
        qianghua.dressid = m_QHDressId;
        Network.Send(qianghua);
    }
    void OnClickYulan()
    {
        // The preview window opens only for an owned dress, and it is given the player's item for
        // that dress.
        if (m_QHDressId == 0)
        {
            return;
        }
        FashionDress.DressConfig qianghua = FashionDress.GetDressData(m_QHDressId);
        RoleItem.ShizhuangItem player_dress = GetShizhuangItem(qianghua);
        IGameUI<UIDressYulan>.Instance(true).ShowInfo(player_dress);
    }

    //update
    void OnUpdateDressInfo(GaldevioPacket p)
    {
        SC_FormationQhDressRet receive1 = new SC_FormationQhDressRet(p);
        if (receive1 != null)
        {
            // Uses the row of the dress the reply names, whichever row is highlighted when it
            // arrives.
            int sentIdx = m_dressConfig.FindIndex(d => d.m_defineid == receive1.dressid);
            if (sentIdx >= 0)
            {
                RoleItem.ShizhuangItem player_dress = GetShizhuangItem(m_dressConfig[sentIdx]);
                // Writes the new level into the cached item, which GetShizhuangItem and later
                // OnChooseDress read.
                player_dress.m_level = receive1.level;

                m_dressListBtn[sentIdx].level.SetText("lv:" + player_dress.m_level.ToString());
            }
            //reflash the level
            int idx = m_curDressIdx;
            // Reset to -1 so the call below passes the early return in OnChooseDress and
            // recomputes stats and costs for the new level.
            m_curDressIdx = -1;
            OnChooseDress(idx);
        }
    }

    void OnClickClose()
    {
        // Closes this window through the shared IGameUI instance.
        IGameUI<UIDressQiangHua>.Close();
    }

    /// <summary>
    /// Exponential cost factors used by OnChooseDress: the ZI pair for m_color 4, the CHEN pair for
    /// m_color 5.
    /// </summary>
    static double ZI_FACTOR_0 = 300.08f;
    static double ZI_FACTOR_1 = 1.5999f;
    static double CHEN_FACTOR_0 = 540.02f;
    static double CHEN_FACTOR_1 = 1.6f;
    /// <summary>
    /// Starts at -1 so the first OnChooseDress call, even for row 0, does not take the early
    /// return.
    /// </summary>
    internal int m_curDressIdx = -1;

    /// <summary>
    /// Written by showDressList from the list's first element size and the row count, and never
    /// negative.
    /// </summary>
    float dressCellSize = 0;

    //src enough
    bool m_needJinghua = false;
    /// <summary>
    /// Like m_needJinghua above, this is set by OnChooseDress for owned dresses and decides which
    /// get-way window OnClickQianghua opens.
    /// </summary>
    bool m_needQian = false;
}
