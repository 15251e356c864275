/*
 * Shows a read-only formation of up to six partners passed to ShowFormation. It has a row of six
 * head slots and, for the selected partner, a 3D model, titled name, level, stars, camp and job
 * images, four stats, bond entries, six equipment slots and an awakening line. ShowFormation
 * stores its inputs, rebuilds the heads, then reselects m_curSelIndex, which starts at 0. Every
 * selection goes through OnSelectPartner, which refreshes info, equipment and highlight together.
 * Buttons open attribute, bond, equipment and qiling views, and OnDestroy runs m_CloseCallBack
 * before destroying the panel.
 */
using System.Collections.Generic;

/// <summary>
/// All widgets are fetched once in OnCreate, so ShowFormation and the selection methods must run
/// after it.
/// </summary>
internal class UIPlayerFormation : IGameUI<UIPlayerFormation>
{
        /// <summary>
        /// The six head slots, six equipment slots and six bond lines all use this count. Stats and
        /// stars use their own sizes of 4 and 5.
        /// </summary>
        private const int MAX_EQUIP_COUNT = 6;

        protected override void OnCreate()
        {
                m_uiPanel = UIManager.CreatePanel("ui/uiplayer_formation.xml");
                m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnClickClose));
                m_uiPanel.SetCallBack("image_view_shuxing", new UIManager.UICallBackDelegate(OnClickViewAttr));
                m_uiPanel.SetCallBack("image_view_jiban", new UIManager.UICallBackDelegate(OnClickViewJiBan));
                m_uiPanel.SetCallBack("btnqllook", new UIManager.UICallBackDelegate(OnClickLookQl));

                m_listPartner = m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List) as UIList;
                m_listPartner.m_pCallBack = OnButtonPartnerList;
                m_curSelPartner3DObj = m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D;
                m_txtName = (UIText)m_uiPanel.GetObject("role_name", UIObject.UIObjectType.Text);
                m_txtLevel = (UIText)m_uiPanel.GetObject("role_level", UIObject.UIObjectType.Text);
                m_txtRoleType = (UIText)m_uiPanel.GetObject("role_type", UIObject.UIObjectType.Text);
                m_imageCampType = m_uiPanel.GetObject("camp_type", UIObject.UIObjectType.Image) as UIImage;
                m_imageJobTypeBG = m_uiPanel.GetObject("job_type_bg", UIObject.UIObjectType.Image) as UIImage;
                m_txtAwakeLevel = (UIText)m_uiPanel.GetObject("txt_awake_level", UIObject.UIObjectType.Text);
                 m_imgLevelBG = m_uiPanel.GetObject("img_level_bg", UIObject.UIObjectType.Image) as UIImage;
                
                // One loop fills arrays of different lengths: txt_attr only for indices 0–3 and
                // star only for 0–4, matching the sizes of m_txtAttr and m_imageStars. Icons, item
                // names, levels and bond texts use all six indices.
                for (int i = 0; i < MAX_EQUIP_COUNT; i++)
                {
                        if (i < 4)
                        {
                                m_txtAttr[i] = m_uiPanel.GetObject("txt_attr" + i, UIObject.UIObjectType.Text) as UIText;
                        }

                        if (i < 5)
                        {
                                m_imageStars[i] = m_uiPanel.GetObject("star" + i, UIObject.UIObjectType.Image) as UIImage;
                        }

                        m_items[i] = m_uiPanel.GetObject("item" + i, UIObject.UIObjectType.Icon) as UIIcon;
                        m_itemNames[i] = m_uiPanel.GetObject("itemname" + i, UIObject.UIObjectType.Text) as UIText;
                        m_itemLevels[i] = m_uiPanel.GetObject("itemlevel" + i, UIObject.UIObjectType.Text) as UIText;
                        
                        m_txtJiBan[i] = m_uiPanel.GetObject("txt_jiban" + i, UIObject.UIObjectType.Text) as UIText;
                }
        }

        protected override void OnDestroy()
        {
                // The optional callback runs before the panel is destroyed, so the owner is
                // notified while the panel still exists.
                if (m_CloseCallBack != null)
                {
                        m_CloseCallBack();
                }
                m_uiPanel.Destroy();
        }

        internal override void OnUpdate()
        {

        }

        private void OnClickClose()
        {
                UIPlayerFormation.Close(false);
        }

        private void OnClickViewAttr()
        {
                // Guards against a selected index past the end, which can happen when a shorter
                // list was shown after a longer one.
                if (m_listPartners.Count > m_curSelIndex)
                {
                        UIPlayerAttr.Instance(true).ShowPlayerAttr(m_listPartners[m_curSelIndex]);
                }
        }

        private void OnClickViewJiBan()
        {
                if (m_listPartners.Count > m_curSelIndex)
                {
                        UIPlayerJiBan.Instance(true).ShowPlayerJiBan(m_listPartners[m_curSelIndex]);
                }
        }

        private void OnButtonPartnerList()
        {
                // m_UserData is the slot index stored by UpdateHeadList. Picking an empty slot
                // past the end of the list is ignored by OnSelectPartner.
                int index = (int)m_listPartner.m_pSelectElement.m_UserData;
                OnSelectPartner(index);
        }

        internal void ShowFormation(List<OnePartner> listPartners, string name, uint dressID, bool isRobot, List<OneQiling> qilinglist)
        {
                m_listPartners = listPartners;
                m_strName = name;
                m_unDressID = dressID;
                m_bIsRobot = isRobot;
                m_qilinglist = qilinglist;
                UpdateHeadList();
                // Keeps the previous selection. With a shorter list than before, that index may be
                // out of range, and then nothing on the info side changes.
                OnSelectPartner(m_curSelIndex);
        }

        void UpdateHeadList()
        {
                UIList.Element element = null;
                UIIcon pPartnerObj = null;

                m_listPartner.Clear();

                // Always builds six slots, each first given the "formation_role_add" placeholder.
                // Slots past the list's end, null partners and IDs without a config keep the
                // placeholder; the others load the partner's icon.
                for (int i = 0; i < MAX_EQUIP_COUNT; i++)
                {
                        element = m_listPartner.AddLine();
                        element.m_UserData = i;
                        pPartnerObj = element.m_Collection.GetObject("partnericon", UIObject.UIObjectType.Icon) as UIIcon;
                        pPartnerObj.Load("formation_role_add");

                        if (m_listPartners.Count > i)
                        {
                                OnePartner pPartner = m_listPartners[i];
                                if (pPartner != null)
                                {
                                        uint nPartnerId = pPartner.defineid;
                                        Partner.Config pConfig = Partner.GetPartnerItem(nPartnerId);
                                        if (pConfig != null)
                                        {
                                                pPartnerObj = element.m_Collection.GetObject("partnericon", UIObject.UIObjectType.Icon) as UIIcon;
                                                pPartnerObj.LoadItem(pConfig,false);
                                                
                                        }
                                }
                        }
                }

                m_listPartner.AdjustSize();
        }

        internal void OnSelectPartner(int partnerIndex)
        {
                // Only an in-range index changes the selection. m_curSelIndex is set before the
                // three refreshes that read it.
                if (m_listPartners.Count > partnerIndex)
                {
                        m_curSelIndex = partnerIndex;
                        ShowPartnerInfo(m_curSelIndex);
                        ShowEquips(m_curSelIndex);
                        UpdateHeadSelectedState(m_curSelIndex);
                }
        }

        private void UpdateHeadSelectedState(int newIndex)
        {
                int nCount = m_listPartner.m_ListElement.Count;
                // Called after m_curSelIndex has been set to newIndex, so both checks test the
                // same value. The "image_select" mark is shown on the chosen slot and hidden on
                // all others.
                if (m_curSelIndex < nCount && newIndex < nCount)
                {
                        for (int i = 0; i < nCount; i++)
                        {
                                m_listPartner.m_ListElement[i].m_Collection.SetObjectVisible("image_select", i == newIndex);
                        }
                }
        }

        private void ShowEquips(int partnerIndex)
        {
                if (m_listPartners.Count > partnerIndex)
                {
                        Item.Config pEquipConfig = null;
                        OnePartner pPartner = m_listPartners[partnerIndex];

                        // Every slot is cleared first, so a slot the new partner leaves empty
                        // doesn't keep the previous partner's icon, text or click handler.
                        for (int i = 0; i < MAX_EQUIP_COUNT; i++)
                        {
                                m_items[i].UnLoad();
                                m_items[i].m_pCallBack = null;
                                m_itemNames[i].SetText("");
                                m_itemLevels[i].SetText("");
                        }
                        
                        int equipPos;
                        UIManager.UICallBackDelegate pclick;
                        foreach (OneEquip pEquip in pPartner.equiplist)
                        {
                                if (pEquip != null)
                                {
                                        pclick = null;
                                        pEquipConfig = Item.GetItem(pEquip.defineid);
                                        if (pEquipConfig != null)
                                        {
                                                // -1 marks items that are neither Equip nor Fabao.
                                                // They fail the range check below and are not shown.
                                                equipPos = -1;
                                                if (pEquipConfig.m_Type == Item.ItemType.Equip)
                                                {
                                                        equipPos = GetEquipPos(((ItemEquip.Config)pEquipConfig).m_strEquipPos);
                                                }
                                                else if (pEquipConfig.m_Type == Item.ItemType.Fabao)
                                                {
                                                        equipPos = GetEquipPos(((ItemFabao.Config)pEquipConfig).m_strEquipPos);
                                                }

                                                // 0 to 5 matches the six-slot arrays. If two items
                                                // resolve to the same slot, the later one overwrites
                                                // the earlier.
                                                if (equipPos >= 0 && equipPos <= 5)
                                                {
                                                        m_items[equipPos].LoadItem(pEquipConfig);
                                                        OneEquip pClickEquip = pEquip;
                                                        // pclick is reset to null for every item, so each
                                                        // shown slot gets its own handler. The handler
                                                        // captures the local pClickEquip, so a click opens
                                                        // that slot's item.
                                                        if (pclick == null) pclick = () => OnClickEquip(pClickEquip);
                                                        m_items[equipPos].m_pCallBack = pclick;
                                                        
                                                        m_itemNames[equipPos].SetText(GameCommon.GetQualityColor(pEquipConfig.m_strName, pEquipConfig.m_uQuality));
                                                        m_itemLevels[equipPos].SetText(pEquip.level.ToString());
                                                }
                                        }
                                }
                        }
                }
        }


        private void OnClickEquip(OneEquip equipInfo)
        {
                if (equipInfo != null)
                {
                        UIPlayerEquip.Instance(true).ShowPlayerEquip(equipInfo);
                }
        }

        /// <summary>
        /// Maps a position name to a slot index. Any other name, including null, falls back to 0,
        /// the weapon slot.
        /// </summary>
        private int GetEquipPos(string strPos)
        {
                switch (strPos)
                {
                        case "weapon":
                                return 0;
                        case "body":
                                return 1;
                        case "head":
                                return 2;
                        case "gridle":
                                return 3;
                        case "atkfabao":
                                return 4;
                        case "deffabao":
                                return 5;
                        default:
                                return 0;
                }
        }

        void ShowPartnerInfo(int partnerIndex)
        {
                if (m_listPartners.Count > partnerIndex)
                {
                        OnePartner pPartner = m_listPartners[partnerIndex];
                        uint nPartnerId = pPartner.defineid;
                        Partner.Config pConfig = Partner.GetPartnerItem(nPartnerId);
                        if (pConfig != null)
                        {
                                m_curSelPartner3DObj.Load(pConfig.m_uModelID, false);
                                m_curSelPartner3DObj.UpdateEquipEffect(Partner.GetChengHaoEffectLevel(pPartner.tplevel, nPartnerId));
                                // A partner whose config position is "first" shows the name given
                                // to ShowFormation; others use their config name. A tplevel of 3
                                // appends "+3", and 0 or less appends nothing.
                                string name = pConfig.m_strPos == "first" ? m_strName : pConfig.m_strName;
                                string plus = pPartner.tplevel > 0 ? "+" + pPartner.tplevel : "";
                                name += plus;
                        
                                // The title from GetPartnerChengHao for tplevel goes in front, and
                                // the whole string is colored by quality.
                                m_txtName.SetText(GameCommon.GetQualityColor(Partner.GetPartnerChengHao((uint)pPartner.tplevel) + name, pConfig.m_uQuality));
                                m_txtLevel.SetText(pPartner.level.ToString());
                                // Integer division: jxlevel 37 gives 3 stars, and 9 gives none.
                                ShowStars(pPartner.jxlevel / 10, (uint)pPartner.level,pConfig);
                                m_imageCampType.Load(GetCamp(pConfig.m_uCampType));
                                m_imageJobTypeBG.Load(GetJobBg(pConfig.m_uJobType));
                                m_txtRoleType.SetText(GameCommon.GetJobName(pConfig.m_uJobType));
                                m_txtAttr[0].SetText(GameCommon.changeWan(pPartner.maxhp,100));
                                m_txtAttr[1].SetText(GameCommon.changeWan(pPartner.atk,100));
                                m_txtAttr[2].SetText(GameCommon.changeWan(pPartner.def,100));
                                m_txtAttr[3].SetText(GameCommon.changeWan(pPartner.mdef,100));
                                
                                List<string> jihuoList = new List<string>();
                                List<string> unjihuoList = new List<string>();

                                // Bond IDs are '-'-separated, and reading stops at the first
                                // "none" piece. Convert.ToUInt32 throws on any other non-numeric
                                // piece.
                                string[] pJiBanIDList = pConfig.m_strJiBan.Split('-');
                                for (int i = 0; i < pJiBanIDList.Length; i++)
                                {
                                        if (pJiBanIDList[i] == "none")
                                        {
                                                break;
                                        }

                                        uint uJiBanId = System.Convert.ToUInt32(pJiBanIDList[i]);
                                        string info = GetJiBanName(pPartner, uJiBanId);
                                        
                                        // An entry counts as activated when its text contains the
                                        // color prefix from GetJiHuoColor(true). Activated entries
                                        // go first, and each group keeps its config order.
                                        if(info.Contains(GameCommon.GetJiHuoColor(true)))                                                
                                                jihuoList.Add(info);                                        
                                        else
                                                unjihuoList.Add(info);                                        
                                }
                                jihuoList.AddRange(unjihuoList);
                                // Only the first six entries are shown and the rest of the lines
                                // are cleared. The tip text appears only when the partner has no
                                // bond entries at all.
                                for(int i = 0; i < 6; i++)
                                {
                                        if(i < jihuoList.Count)
                                                m_txtJiBan[i].SetText(jihuoList[i]);
                                        else
                                                m_txtJiBan[i].SetText("");
                                }
                                m_uiPanel.SetObjectVisible("txt_jiban_tips",jihuoList.Count == 0);
                                // Quality 5 picks "plp_pinzhi0", and every other quality picks
                                // "plp_pinzhi1".
                                m_imgLevelBG.Load(pConfig.m_uQuality == 5 ? "plp_pinzhi0" :"plp_pinzhi1");
                                //升阶等级
                                uint stage = pPartner.upcolorlevel / 6;
                                uint level = pPartner.upcolorlevel % 6;
                                string stageandlevel =string.Format(StringManager.GetString("STAGE_AND_LEVEL"),stage,level);
                                // The quality-specific string is looked up by appending m_uQuality
                                // to the key, and it is put in front of the formatted stage text.
                                stageandlevel = StringManager.GetString("PARTNER_QUALITY" + pConfig.m_uQuality) + stageandlevel;
                                m_txtAwakeLevel.SetText(stageandlevel);
                                // The awakening line and its background are shown only for quality
                                // 5 or above. The text is set either way.
                                if(pConfig.m_uQuality < 5)
                                {
                                    m_txtAwakeLevel.SetVisible(false);
                                    m_imgLevelBG.SetVisible(false);
                                }
                                else
                                {
                                    m_txtAwakeLevel.SetVisible(true);
                                    m_imgLevelBG.SetVisible(true);
                                }   
                        }
                }
        }

        /// <summary>
        /// Camp values 0 to 4 choose an image name, and any other value returns an empty string.
        /// </summary>
        string GetCamp(uint uCamp)
        {
                string pcampName = "";

                switch (uCamp)
                {
                        case 0:
                                pcampName = "zrck_formation_zhujiao";
                                break;
                        case 1:
                                pcampName = "zrck_formation_bei";
                                break;
                        case 2:
                                pcampName = "zrck_formation_xi";
                                break;
                        case 3:
                                pcampName = "zrck_formation_hua";
                                break;
                        case 4:
                                pcampName = "zrck_formation_san";
                                break;
                        default:
                                break;
                }

                return pcampName;
        }

        /// <summary>
        /// Job values 1 to 4 choose a background name, and 0 or any other value returns an empty
        /// string.
        /// </summary>
        string GetJobBg(uint uJob)
        {
                string pJobBgName = "";

                switch (uJob)
                {
                        case 1:
                                pJobBgName = "zrck_jobtype_zi";
                                break;
                        case 2:
                                pJobBgName = "zrck_jobtype_hong";
                                break;
                        case 3:
                                pJobBgName = "zrck_jobtype_lv";
                                break;
                        case 4:
                                pJobBgName = "zrck_jobtype_lan";
                                break;
                }

                return pJobBgName;
        }


        /// <summary>
        /// The star frame and star backgrounds show only when m_nOpenUse[5] is 1 and nLevel reaches
        /// the open level of limit entry 26. Star i is lit when starlevel &gt; i, so 3 lights stars
        /// 0–2 and 5 or more lights all five. Visibility is set by object name on the panel.
        /// </summary>
        void ShowStars(int starlevel,uint nLevel, Partner.Config pInfo)
        {
                OpenLimit.LimitItem openItem = OpenLimit.GetOpenLimit(26);
                bool bShow = pInfo.m_nOpenUse[5] == 1 && openItem.m_nOpenLevel <= nLevel;
                m_uiPanel.SetObjectVisible("role_guwucase", bShow);
                for (int i = 0; i < 5; i++)
                {
                        m_uiPanel.SetObjectVisible("star" + i, bShow && starlevel > i);
                        m_uiPanel.SetObjectVisible("starbg" + i, bShow);
                }
        }

        /// <summary>
        /// Maps four define IDs to model IDs, and the first two use m_unDressID when it is nonzero.
        /// For example, 200001 with dress 0 gives 20103, and with dress 5000 gives 5000. Any other
        /// ID gives 0.
        /// </summary>
        uint GetRobotID(uint uDefineID)
        {
                //1 张君宝20103
                //2 林思宇20003
                //3 余小钩21131
                //4 王语嫣21171
                uint uResult = 0;

                if (uDefineID == 200001)
                        uResult = m_unDressID == 0 ? 20103 : m_unDressID;
                else if (uDefineID == 200002)
                        uResult = m_unDressID == 0 ? 20003 : m_unDressID;
                else if (uDefineID == 200003)
                        uResult = 21131;
                else if (uDefineID == 200004)
                        uResult = 21171;

                return uResult;
        }

        /// <summary>
        /// Returns the bond's name behind an activation color. An "equip" bond is active only if
        /// every '-'-separated item ID is on the partner, and the check stops at the first missing
        /// one. A "partner" bond is active when yflist contains the bond ID. Any other type returns
        /// an empty string.
        /// </summary>
        string GetJiBanName(OnePartner playerInfo, uint uJiBanId)
        {
                 string pJiBanInfo = "";

                 JiBan.JiBanItem pItem = JiBan.GetPartnerJiBan(uJiBanId);
                        
                if (pItem.m_strType == "equip")
                {
                       
                        bool bIsJiHuo = true;

                        string[] idList = pItem.m_strIdList.Split('-');
                        for (int i = 0; i < idList.Length; i++)
                        {
                                uint equipid = System.Convert.ToUInt32(idList[i]);
                                if (!CheckEquipOnPartner(playerInfo, equipid))
                                {
                                        bIsJiHuo = false;
                                        break;
                                }
                        }

                        return GameCommon.GetJiHuoColor(bIsJiHuo) + pItem.m_strName;
                }
                else if (pItem.m_strType == "partner")
                {
                        string temp = "";
                        string[] addValueList = pItem.m_strAddValue.Split('|');
                        for (int i = 0; i < addValueList.Length; i++)
                        {
                                temp += GameCommon.ChangePercentValue(addValueList[i]) + ",";
                        }
                        temp = temp.TrimEnd(',');
                        return GameCommon.GetJiHuoColor(playerInfo.yflist.Contains(uJiBanId)) + pItem.m_strName;
                }

                return pJiBanInfo;
        }

        /// <summary>
        /// Linear scan of the partner's equiplist by defineid that returns true at the first match.
        /// </summary>
        bool CheckEquipOnPartner(OnePartner playerInfo, uint uEquipID)
        {
                for (int k = 0; k < playerInfo.equiplist.Count; k++)
                {
                        if (playerInfo.equiplist[k].defineid == uEquipID)
                        {
                                return true;
                        }
                }

                return false;
        }
       /// <summary>
       /// Acts as a toggle: closes the view if it is open, otherwise opens it with the qiling list
       /// and the level of the first partner. An empty partner list opens nothing.
       /// </summary>
       private void OnClickLookQl()
        {
            if (UIQlLook.Instance(false) != null)
            {
                UIQlLook.Close(false);
            }
            else
            {
                if (m_listPartners.Count > 0)
                {
                    UIQlLook.Instance(true).ShowUI(m_qilinglist, m_listPartners[0].level);
                }
            }
        }

        internal UIPanel m_uiPanel = null;

        UIList m_listPartner = null;
        UIObject3D m_curSelPartner3DObj = null;
        UIText m_txtName = null;
        UIText m_txtLevel = null;
        UIText m_txtRoleType = null;
        UIImage[] m_imageStars = new UIImage[5];
        UIImage m_imageCampType = null;
        UIImage m_imageJobTypeBG = null;
        UIIcon[] m_items = new UIIcon[MAX_EQUIP_COUNT];
        UIText[] m_itemNames = new UIText[MAX_EQUIP_COUNT];
        UIText[] m_itemLevels = new UIText[MAX_EQUIP_COUNT];
        UIText[] m_txtJiBan = new UIText[MAX_EQUIP_COUNT];
        UIText[] m_txtAttr = new UIText[4];

        internal bool m_bIsRobot = false;
        internal uint m_unDressID = 0;

        internal string m_strName = "";
        /// <summary>
        /// Partners in slot order. Index i matches head slot i and that slot's m_UserData.
        /// </summary>
        internal List<OnePartner> m_listPartners = new List<OnePartner>();
        /// <summary>
        /// The selected slot. It is kept across ShowFormation calls on the same instance.
        /// </summary>
        int m_curSelIndex = 0;

        /// <summary>
        /// Set by the caller and run once from OnDestroy when not null.
        /// </summary>
        internal UIManager.UICallBackDelegate m_CloseCallBack = null;
        List<OneQiling> m_qilinglist = new List<OneQiling>();
       private UIImage m_imgLevelBG = null;
       private UIText m_txtAwakeLevel = null;
}
