/*
 * Shows a four-per-row grid of partners to pick from and acts on the pick according to the calling
 * page stored in the static m_nUiFrom. OpenUI takes the caller's list for page 3 and otherwise
 * builds one with UpdatePartnerList, then ShowPartnerList adds rows whose head and quality-frame
 * clicks call OnSelectPartner. Callers must set m_curChangePartnerPos and m_strOperation before
 * OpenUI, because list ordering, the fate labels and the sent packet all read them. GetFate,
 * GetHeJiPartner and GetPartnerJiBanNum judge each partner against the formation slot at
 * m_curChangePartnerPos, and PartnerComparer orders every group.
 */
using System;
using System.Collections.Generic;
using System.Text;

// 选择武将界面

// 界面调用分四种情况：
// 1 阵图：选择武将，选择普通武将、羁绊武将
// 2 太学院：同上
// 3 初始界面：选择武将，选择可吞噬武将
// 4 回收武将：选择武将，选择未上阵武将


class UIChangePartner: IGameUI<UIChangePartner>
{
    /// <summary>
    /// Callers of OpenUI by page (m_nUiFrom): 3 is the bloodline screen, which passes its own list.
    /// </summary>
    internal enum PartnerPageType
    {
        Partner_XUEMAI = 3,
    }
    /// <summary>
    /// Static, so the value outlives the window; UpdatePartnerList, ShowPartnerList and
    /// OnSelectPartner read it to pick the list rules, the fate label and the click action.
    /// </summary>
    static int m_nUiFrom = -1;  // 上级界面

    UIPanel m_uiPanel = null;
    UIList m_listPartner = null;

    /// <summary>
    /// Slots below 7 turn on the heji checks; the up operation passes it to SetFirstUpPartner minus
    /// 1, e.g. slot 3 becomes index 2.
    /// </summary>
    internal uint m_curChangePartnerPos = 0;       // 当前选择的布阵位
    /// <summary>
    /// Sent as the packet's operate field; the value up also triggers the SetFirstUpPartner call.
    /// </summary>
    internal string m_strOperation = "";            // 操作
    string m_strSelPartnerUUID = "";

    string m_strUi = "";
    /// <summary>
    /// Ordered data behind the grid: entry N is drawn in row N/4, column N%4.
    /// </summary>
    private List<RolePartner.PartnerItem> m_PartnerListData = new List<RolePartner.PartnerItem>();

    // ==================================

    // 界面入口
    internal void OpenUI(int uiCode = -1, string strUi = "", List<RolePartner.PartnerItem> partnerlist = null)
    {
        // Stored before the list is built because UpdatePartnerList branches on it.
        m_nUiFrom = uiCode;
        m_strUi = strUi;

        // Page 3 uses the passed list as given, with no filtering or sorting here.
        if (m_nUiFrom == 3)
            m_PartnerListData = partnerlist;
        else
            UpdatePartnerList();

        ShowPartnerList();
    }

    #region override

    // 界面创建
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uichangepartner.xml"); // 此UI暂定写死，无其他界面调用

        #region 获取IU组件，设置事件绑定

        UIButton btnclose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnclose != null)
        {
            btnclose.m_pCallBack = this.OnButtonClose;
        }

        m_listPartner = (UIList)m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List);

        #endregion
    }

    // 界面销毁
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    // 帧更新
    internal override void OnUpdate()
    {
    }

    #endregion

    #region Onxxx

    // 关闭界面
    void OnButtonClose()
    {
        Close();
    }

    // 选择武将
    void OnSelectPartner(string strUUID)
    {
        // Completes guide step 43 when the matching guide is active, before the selection itself
        // is handled.
        if (GuideManager.IsCurrentGuide("shangzhengfour05"))
        {
            GuideManager.CompleteGuide(43);
            RoleDuplicate.UpdateGuideList();
        }

        m_strSelPartnerUUID = strUUID;

        // Pages 0 and 1 change the formation and page 2 hands the UUID to the init screen; any
        // other page only records the UUID and closes.
        if (m_nUiFrom == 0 || m_nUiFrom == 1)   // 阵图、太学院 选择武将
        {
            #region cs_formation_operate
            if (m_strOperation == "up"     // 上阵操作
                && m_curChangePartnerPos < 7)
            {
                // Reaches UIPartnerConfig only when Instance(false) returns one.
                if (IGameUI<UIPartnerConfig>.Instance(false) != null)
                {
                    IGameUI<UIPartnerConfig>.Instance(false).SetFirstUpPartner(m_strSelPartnerUUID, (int)m_curChangePartnerPos - 1);
                }
            }

            // 武将上阵、下阵
            Network.Send(new CS_FormationOperatePacket()
            {
                operate = m_strOperation,
                mtype = 1,
                partnerpos = m_curChangePartnerPos,
                uuid = m_strSelPartnerUUID
            });

            RolePartner.PartnerItem pd = RolePartner.GetPlayerPartner(m_strSelPartnerUUID);
            // Plays the partner's first voice line unless guide list 3, 7, 18, 29, 43, 44 or 45 is
            // current; a partner with an empty sounds array stays silent.
            if (pd != null && pd.m_Config.sounds.Length > 0)
            {
                switch (GuideManager.GetGuideListID())
                {
                    case 3:
                    case 7:
                    case 18:
                    case 29:
                    case 43:
                    case 44:
                    case 45:
                        break;
                    default:
                        AudioManager.Play("audio/" + pd.m_Config.sounds[0] + ".wav.audio", true);
                        break;
                }
            }

            #endregion
        }
        else if (m_nUiFrom == 2)        // 初始界面界面 分解武将
        {
            UIInitPartner.Instance(true).ShowRecyclePartner(m_strSelPartnerUUID);
        }

        Close(true);
    }

    // 生成武将列表数据
    void UpdatePartnerList()
    {
        // Rebuilt from RolePartner.m_ListPartners on each call.
        m_PartnerListData.Clear();
        PartnerComparer comparer = new PartnerComparer();

        // Page 2 keeps partners of quality above 1 that are not in use and show any growth, e.g. a
        // level 1 partner with tplevel 1 qualifies, while one at level 1 with tplevel 0, jxlevel
        // and tmlevel at most 1 and every bonus 0 does not.
        if (m_nUiFrom == 2)     // 初始界面：可吞噬的武将
        {
            foreach (RolePartner.PartnerItem item in RolePartner.m_ListPartners)
            {
                RolePartner.PartnerItem partner = item;
                if (partner.m_Config.m_uQuality > 1             // 品质白色以上
                    && !FormationManager.IfPartnerOnUse(partner.uuid)    // 未上阵
                    && (partner.m_nLevel > 1                    // 等级大于1
                        || partner.tplevel > 0                  // 或太平经等级大于0
                        || partner.jxlevel > 1                  // 武学等级大于1
                        || partner.tmlevel > 1                  // 天命等级大于1
                        || partner.addatk > 0                   // 额外攻击大于0
                        || partner.addhp > 0                    // 额外生命大于0
                        || partner.addmagicdef > 0              // 额外法防大于0
                        || partner.addphydef > 0                // 额外物防大于0
                        || partner.cacheAddatk > 0              // 战斗缓存额外攻击大于0
                        || partner.cacheAddhp > 0               // 战斗缓存额外生命大于0
                        || partner.cacheAddmagicdef > 0         // 战斗缓存额外法防大于0
                        || partner.cacheAddphydef > 0))         // 战斗缓存额外物防大于0
                {
                    m_PartnerListData.Add(partner);
                }
            }
            m_PartnerListData.Sort(comparer);
        }
        else if(m_nUiFrom == 3)
        {
            // Page 3 order: in-use partners sorted, then the rest sorted and appended after them.
            List<RolePartner.PartnerItem> tempList = new List<RolePartner.PartnerItem>();
            foreach (RolePartner.PartnerItem item in RolePartner.m_ListPartners)
            {
                RolePartner.PartnerItem partner = item;
                if (FormationManager.IfPartnerOnUse(partner.m_Config.m_uID))
                    m_PartnerListData.Add(partner);
                else
                    tempList.Add(partner);
            }
            m_PartnerListData.Sort(comparer);
            tempList.Sort(comparer);
            m_PartnerListData.AddRange(tempList); // 回收武将直接放在列表的最后
        }
        else//阵图上阵武将
        {
            // Every other page, including the default -1, starts from partners not in use and not
            // one of the three excluded config IDs, then regroups them as guide partner, heji
            // group, jiban group and the rest.
            List<RolePartner.PartnerItem> preList = new List<RolePartner.PartnerItem>();
            List<RolePartner.PartnerItem> laterList = new List<RolePartner.PartnerItem>();
            List<RolePartner.PartnerItem> currentList = new List<RolePartner.PartnerItem>();
            foreach (RolePartner.PartnerItem item in RolePartner.m_ListPartners)
            {
                RolePartner.PartnerItem partner = item;
                if (!FormationManager.IfPartnerOnUse(partner.m_Config.m_uID)
                    && partner.m_Config.m_uID != 24511
                    && partner.m_Config.m_uID != 24521
                    &&partner.m_Config.m_uID!=24531)
                {
                    m_PartnerListData.Add(partner);
                }
            }

            //新手引导需要添加的武将
            RolePartner.PartnerItem guidePartner = null;
            // During guide list 43, the first partner able to activate a partner jiban is pulled
            // out and placed at the very top.
            if (GuideManager.GetGuideListID() == 43)
            {
                guidePartner = GetCanActiveJiBanPartner(m_PartnerListData);
            }


            // Heji grouping applies only for slots below 7, the same condition GetFate uses.
            if (m_curChangePartnerPos < 7)
            {
                foreach (RolePartner.PartnerItem item in m_PartnerListData)
                {
                    RolePartner.PartnerItem partner = item;
                    if (preList.Contains(partner) || partner == guidePartner)
                        continue;
                    //检查合计
                    if (partner.m_Config.m_strHeJi != "0")
                    {
                        string[] heji = partner.m_Config.m_strHeJi.Split(new char[] { '-' });
                        foreach (string str in heji)
                        {
                            uint id = Convert.ToUInt32(str);
                            if (FormationManager.IfPartnerOnFormation(id)
                                && !FormationManager.IfParterOnPos((int)m_curChangePartnerPos, id))
                            {
                                preList.Add(partner);
                                break;
                            }
                        }
                    }
                    else
                    {
                        Partner.Config heji = GetHeJiPartner(partner.m_Config.m_uID);
                        if (heji != null)
                        {
                            preList.Add(partner);
                        }
                    }
                }
                preList.Sort(comparer);
            }

            //检测羁绊
            foreach (RolePartner.PartnerItem item in m_PartnerListData)
            {
                RolePartner.PartnerItem partner = item;
                if (preList.Contains(partner) || partner == guidePartner)
                    continue;
                // Partners with at least one equipment jiban satisfied on the current slot form
                // the second group.
                int num = GetPartnerJiBanNum(partner.m_Config);
                if (num > 0)
                {
                    laterList.Add(partner);
                }
            }
            laterList.Sort(comparer);

            //普通武将
            foreach (RolePartner.PartnerItem item in m_PartnerListData)
            {
                RolePartner.PartnerItem partner = item;
                if (preList.Contains(partner) || laterList.Contains(partner) || partner == guidePartner)
                    continue;
                else
                {
                    currentList.Add(partner);
                }
            }
            currentList.Sort(comparer);

            //将武将存放到列表
            m_PartnerListData.Clear();
            if (guidePartner != null)
            {
                m_PartnerListData.Add(guidePartner);
            }
            m_PartnerListData.AddRange(preList);
            m_PartnerListData.AddRange(laterList);
            m_PartnerListData.AddRange(currentList);
        }
        
    }

    /// <summary>
    /// Returns the first partner, in list order, whose m_strPos is first or whose quality is at
    /// least 4 and that has a partner-type jiban for which CheckJiBanState returns 1; returns null
    /// when open limit 87 is closed or nothing matches. Every entry before none must parse as uint,
    /// since uint.Parse throws otherwise.
    /// </summary>
    RolePartner.PartnerItem GetCanActiveJiBanPartner(List<RolePartner.PartnerItem> listPartner)
    {
        if (OpenLimit.GetOpen(87))
        {
            uint jbid;
            JiBan.JiBanItem jiban;
            //武将
            foreach (RolePartner.PartnerItem partner in listPartner)
            {
                if (partner != null && (partner.m_Config.m_strPos == "first" || partner.m_Config.m_uQuality >= 4))
                {
                    string[] strJiBan = partner.m_Config.m_strJiBan.Split(new char[] { '-' });
                    foreach (string strRelation in strJiBan)
                    {
                        // "none" ends the list, as in GetPartnerJiBanNum.
                        if (strRelation == "none")
                            break;
                        jbid = uint.Parse(strRelation);
                        jiban = JiBan.GetPartnerJiBan(jbid);
                        if (jiban != null && jiban.m_strType == "partner")
                        {
                            if (FormationManager.CheckJiBanState(partner, jiban) == 1)
                                return partner;
                        }
                    }
                }
            }
        }
        return null;
    }

    // 显示武将列表，每行显示4个武将头像
    void ShowPartnerList()
    {

        // 获取未开放武将数量
        OpenLimit.LimitItem limit = OpenLimit.GetOpenLimit(26);
        int limitPartnerCount = limit.m_nOpenPartnerLimitCount;

        // Ceiling of count/4: 10 partners give 10/4+1 = 3 rows, the last holding two; 8 give 2; an
        // empty list adds no rows.
        int lineCount = (m_PartnerListData.Count % 4 == 0) ? m_PartnerListData.Count / 4 : m_PartnerListData.Count / 4 + 1;
        for (int iLine = 0; iLine < lineCount; iLine++)
        {
            UIList.Element element = m_listPartner.AddLine(0, false, true);
            for (int index = 0; index < 4; index++)
            {
                // Index into m_PartnerListData; slots past the end hide their widgets in the else
                // branch.
                int iPartner = iLine * 4 + index;

                if (iPartner < m_PartnerListData.Count)
                {
                    #region 获取武将数据
                    RolePartner.PartnerItem pt = m_PartnerListData[iPartner];
                    // Copied into a local declared inside the loop, so each delegate captures its
                    // own UUID rather than the last one.
                    string strUUID = pt.uuid;
                    #endregion

                    #region 获取IU组件
                    UIImage hbbg = (UIImage)element.m_Collection.GetObject("hbbg" + index, UIObject.UIObjectType.Image);   //品质背景框
                    UIImage jobbg = (UIImage)element.m_Collection.GetObject("job_type_bg" + index, UIObject.UIObjectType.Image); //职业背景框
                    UIImage camp = (UIImage)element.m_Collection.GetObject("camp_type" + index, UIObject.UIObjectType.Image);//势力类型图标
                    UIIcon head = (UIIcon)element.m_Collection.GetObject("head" + index, UIObject.UIObjectType.Icon);//武将图像
                    UIText rolepos = (UIText)element.m_Collection.GetObject("role_type" + index, UIObject.UIObjectType.Text);//武将位置
                    UIText txtLv = (UIText)element.m_Collection.GetObject("txtlevel" + index, UIObject.UIObjectType.Text);
                    UIText txtname = (UIText)element.m_Collection.GetObject("txt_name" + index, UIObject.UIObjectType.Text);
                    UIText txtfate = (UIText)element.m_Collection.GetObject("txt_jiban" + index, UIObject.UIObjectType.Text);
                    #endregion

                    #region 修改IU
                    // Quality q loads frame pl_hbbg(q-1), e.g. quality 3 loads pl_hbbg2; quality 0
                    // keeps the template frame.
                    if (pt.m_Config.m_uQuality != 0)
                        hbbg.Load("pl_hbbg" + (pt.m_Config.m_uQuality - 1), false);   // 设置品质框

                    jobbg.Load(GameCommon.GetJobBg(pt.m_Config.m_uJobType), false);//设置职业背景框
                    camp.Load(GameCommon.GetCamp(pt.m_Config.m_uCampType), false);

                    head.Load(pt.m_Config.m_strHead);              // 设置头像
                    head.m_pCallBack = delegate(){
                        this.OnSelectPartner(strUUID);
                    };
                    // The quality frame shares the head's callback, so clicking either selects the
                    // partner.
                    hbbg.m_pCallBack = head.m_pCallBack;

                    rolepos.SetText(GameCommon.GetJobName(pt.m_Config.m_uJobType));
                    txtLv.SetText("LV" + pt.m_nLevel.ToString());
                    txtname.SetText(pt.GetName());
                    if (m_nUiFrom == 0 || m_nUiFrom == 1)
                    {
                        txtfate.SetText(GetFate(pt));         // 设置羁绊
                    }
                    element.m_Collection.SetObjectVisible("chushou_lvbg" + index, txtfate.m_strText != null);
                    #endregion

                    #region  设置星级
                    // Stars show only when the partner's level reaches the limit's open level and
                    // config switch 5 is 1; lit stars are jxlevel/10, e.g. jxlevel 27 lights 2 of
                    // the 5.
                    bool isOpen = limit.m_nOpenLevel <= pt.m_nLevel
                        && pt.m_Config.m_nOpenUse[5] == 1;//第6项表示判断info配置开关情况

                    int nStarLvl = pt.jxlevel / 10;
                    for (int i = 0; i < 5; i++)
                    {
                        element.m_Collection.SetObjectVisible("star" + index + "_" + i, isOpen && nStarLvl > i);
                        element.m_Collection.SetObjectVisible("starbg" + index + "_" + i, isOpen);
                    }
                    #endregion

                }
                else
                {
                    // 隐藏其它多余列
                    element.m_Collection.SetObjectVisible("hbbg" + index, false);
                    element.m_Collection.SetObjectVisible("job_type_bg" + index, false);
                    element.m_Collection.SetObjectVisible("camp_type" + index, false);
                    element.m_Collection.SetObjectVisible("role_type" + index, false);
                    element.m_Collection.SetObjectVisible("head" + index, false);
                    element.m_Collection.SetObjectVisible("head_kuang" + index, false);
                    element.m_Collection.SetObjectVisible("chushou_lvbg" + index, false);
                    element.m_Collection.SetObjectVisible("txtlevel" + index, false);
                    element.m_Collection.SetObjectVisible("txt_name" + index, false);
                    element.m_Collection.SetObjectVisible("txt_jiban" + index, false);

                    for (int i = 0; i < 5; i++)
                    {
                        element.m_Collection.SetObjectVisible("star" + index + "_" + i, false);
                        element.m_Collection.SetObjectVisible("starbg" + index + "_" + i, false);
                    }
                }
            }
        }
        m_listPartner.AdjustSize();
    }

    // 获取羁绊
    string GetFate(RolePartner.PartnerItem data)
    {
        // Heji text wins over the jiban count: for slots below 7 the first heji match returns
        // HEJI_WITH with the quality-coloured partner name, otherwise the count of satisfied
        // equipment jibans is shown, and an empty string means neither.
        string strFate = "";
        if (m_curChangePartnerPos < 7)
        {
            if (data.m_Config.m_strHeJi != "0")
            {
                string[] heji = data.m_Config.m_strHeJi.Split(new char[] { '-' });
                for (int i = 0; i < heji.Length; i++)
                {
                    uint id = Convert.ToUInt32(heji[i]);
                    if (FormationManager.IfPartnerOnFormation(id)
                        && !FormationManager.IfParterOnPos((int)m_curChangePartnerPos, id))
                    {
                        // Config looked up from the heji ID; its name and quality feed the
                        // colouring.
                        Partner.Config partnerConfig = Partner.GetPartnerItem(id);
                        strFate = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(partnerConfig.m_strName, partnerConfig.m_uQuality));
                        return strFate;
                    }
                }
            }
            else
            {
                Partner.Config heji = GetHeJiPartner(data.m_Config.m_uID);
                if (heji != null)
                {
                    strFate = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(heji.m_strName, heji.m_uQuality));
                    return strFate;
                }
            }
        }
        int jibanCount = GetPartnerJiBanNum(data.m_Config);
        if (jibanCount > 0)
        {
            strFate = StringManager.GetString("JIBAN_CAN_NUM") + ":" + jibanCount;
        }
        return strFate;
    }

    // 获取武将合计
    Partner.Config GetHeJiPartner(uint nPID)
    {
        // Scans formation slots in list order and returns the first partner whose heji string
        // contains nPID/10 as text, e.g. nPID 1203 gives 120, which matches 120-305 and also any
        // string holding 120 inside a longer number such as 1205; returns null when none matches.
        for (int i = 0; i < FormationManager.m_FormationDataList.Count; i++)
        {
            // The current slot is skipped because its partner is the one being replaced.
            if (FormationManager.m_FormationDataList[i].m_nIndex == m_curChangePartnerPos)
                continue;

            RolePartner.PartnerItem temppd = RolePartner.GetPlayerPartner(FormationManager.m_FormationDataList[i].GetPosData(FormationManager.FormationPosType.partner));
            if (temppd != null && temppd.m_Config.m_strHeJi.Contains((nPID / 10).ToString()))
            {
                return temppd.m_Config;
            }
        }
        return null;
    }

    // 获取武将羁绊
    int GetPartnerJiBanNum(Partner.Config pdata)
    {

        // Counts equip-type jibans whose listed items are all on the current slot and none of
        // quality 6 or higher; other jiban types are ignored, a null config gives 0, and the list
        // stops at none.
        int nJIBANNum = 0;
        if (pdata != null)
        {
            string[] strJiBan = pdata.m_strJiBan.Split(new char[] { '-' });
            foreach (string strRelation in strJiBan) // 羁绊列表
            {
                if (strRelation == "none")
                    break;

                uint jbid = Convert.ToUInt32(strRelation);
                JiBan.JiBanItem jiban = JiBan.GetPartnerJiBan(jbid);
                if (jiban != null && jiban.m_strType == "equip")
                {
                    bool OK = true;
                    string[] parts = jiban.m_strIdList.Split(new char[] { '-' });
                    foreach (string strIndex in parts)
                    {
                        uint index = Convert.ToUInt32(strIndex);
                        Item.Config item = Item.GetItem(index);
                        // One item of quality 6 or above disqualifies the whole jiban even if it
                        // is equipped.
                        if (item != null && item.m_uQuality >= 6)
                        {
                            OK = false;
                            break;
                        }
                        if (!FormationManager.IfEquipOnPos((int)m_curChangePartnerPos, index))//当前武将身上没有那个装备
                        {
                            OK = false;
                            break;
                        }
                    }
                    if (OK)
                    {
                        nJIBANNum++;
                    }
                }
            }
        }
        return nJIBANNum;
    }


    #endregion

    // 武将排序：品质降序，等级降序，ID升序
    class PartnerComparer : IComparer<RolePartner.PartnerItem>
    {
        public int Compare(RolePartner.PartnerItem a, RolePartner.PartnerItem b)
        {
            // Negating CompareTo turns ascending into descending: quality 5 sorts before 4, then
            // level 30 before 20, and only the last key, ID, is ascending, so ID 100 sorts before
            // 200.
            int result = -a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (result == 0)
            {
                result = -a.m_nLevel.CompareTo(b.m_nLevel);
                if (result == 0)
                {
                    result = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                }
            }
            return result;
        }
    }
}
