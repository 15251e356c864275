/*
 * Shows the player's partners or partner chips in a four-column scrolling grid, with two tab
 * buttons switching between them. OnCreate builds the panel, hooks compose-result packets and the
 * partner and commodity change events, then opens the partner tab. ShowAllPartner and
 * ShowAllPartnerChips each clear and refill the same UIList and record which tab is current, so
 * each event handler rebuilds only when its own tab is showing. Opening a partner closes this
 * screen and reopens it from UIPartnerMain's close callback. The static m_bBackView and
 * m_fPreSlider carry the scroll position across that reopen.
 */
using System;
using System.Collections.Generic;
//伙伴
class UIPartnerList : IGameUI<UIPartnerList>
{
    UIPanel m_uiPanel = null;
    internal UIList m_listPartner = null;
    UIButton m_btnPartner = null;
    UIButton m_btnChips = null;
    UIButton m_btnSellPartner = null;
    UIButton m_btnAddCapacity = null;
    UIText m_txtCapacity = null;
    UIText m_txtPartner = null;
    UIText m_txtChip = null;
    private UIImage m_emptyBagImage0 = null;
    private UIImage m_emptyBagImage1 = null;
    private UIImage m_imageRed0 = null;
    private UIImage m_imageRed1 = null;
    List<RolePartner.PartnerItem> allPartnerList = new List<RolePartner.PartnerItem>();
    /// <summary>
    /// Starts at E_NULL so the tab guard in OnOpenPartnerList does not stop the first fill made
    /// from OnCreate.
    /// </summary>
    ShowType m_curShowType = ShowType.E_NULL;
	/// <summary>
	/// False while OnCreate opens the first tab, so that fill is silent. Each OnOpen call then sets
	/// it true, so later tab switches play the page sound.
	/// </summary>
	bool m_bTableSound = false;
    internal enum ShowType
    {
        E_NULL, E_PARTNER, E_CHIPS
    }
	/// <summary>
	/// Static, so it outlives the instance. The UIPartnerMain close callback sets it to true just
	/// before reopening this screen. ShowAllPartner then restores m_fPreSlider instead of replaying
	/// the entry animation. The close button, the chip tab and OnDestroy reset it.
	/// </summary>
	internal static bool m_bBackView = false;
	/// <summary>
	/// Scroll value of the partner list, saved in OnClickPartner when a partner is opened.
	/// </summary>
	private static float m_fPreSlider = 0f;

    protected override void OnCreate()
    {
		m_bTableSound = false;
        // Packets registered under 6150 are parsed as SC_InventoryItemSPCompose by
        // OnGetComposeResult. These are the replies to requests sent by OnClickCompose.
        Register(6150, OnGetComposeResult);
        m_uiPanel = UIManager.CreatePanel("ui/uipartnerlist.xml");
        // init events
        m_uiPanel.SetCallBack("btnclose", OnButtonClose);
        m_uiPanel.SetCallBack("btnpartnerlist", OnOpenPartnerList);
        m_uiPanel.SetCallBack("btnpartnerchips", OnOpenPartnerChips);

        m_listPartner = m_uiPanel.GetObject("listpartner") as UIList;
        m_btnPartner = m_uiPanel.GetObject("btnpartnerlist") as UIButton;
        m_btnChips = m_uiPanel.GetObject("btnpartnerchips") as UIButton;
        m_btnSellPartner = m_uiPanel.GetObject("btnsell") as UIButton;
        // Sell and add-capacity are wired through m_pCallBack on the looked-up buttons rather than
        // through SetCallBack by name.
        m_btnSellPartner.m_pCallBack = OnOpenSell;
        m_btnAddCapacity = m_uiPanel.GetObject("btn_add_capacity") as UIButton;
        m_btnAddCapacity.m_pCallBack = OnClickAddCapacity;
        m_txtCapacity = m_uiPanel.GetObject("txtcapacity") as UIText;
        m_txtPartner = m_uiPanel.GetObject("txtpartnerhb") as UIText;
        m_txtChip = m_uiPanel.GetObject("txtpartnerhbsp") as UIText;
        m_emptyBagImage0 = m_uiPanel.GetObject("bag_kongbg") as UIImage;
		m_emptyBagImage1 = m_uiPanel.GetObject("meirongshi") as UIImage;
		m_emptyBagImage0.SetVisible(false);
		m_emptyBagImage1.SetVisible(false);

        m_imageRed0 = m_uiPanel.GetObject("image_red0") as UIImage;
        m_imageRed1 = m_uiPanel.GetObject("image_red1") as UIImage;
        m_imageRed0.SetVisible(false);
        // The chip-tab red point starts from the flag as it stands now. OnUpdateChip recomputes
        // and reapplies it later.
        m_imageRed1.SetVisible(RoleItem.m_bPartnerSpEnough);
        m_btnAddCapacity.SetVisible(false);
		// Must run after every lookup above, because ShowAllPartner uses all of these fields. With
		// m_curShowType still E_NULL and m_bTableSound false, it fills the partner tab silently.
		OnOpenPartnerList();
        // The events are hooked only after the initial fill. Each handler checks m_curShowType
        // before rebuilding.
        RegEvent(EventManager.EventType.PartnerChange, OnUpdatePartner);
        RegEvent(EventManager.EventType.RefreshCommodity, OnUpdateChip);

        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        // Shows the money bar with level, combat power, money and diamond entries. The next line
        // attaches that bar to this panel through Instance(false).
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(types, 200, 0, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }
    protected override void OnDestroy()
    {
		// Only the back-view flag is cleared here; m_fPreSlider keeps its value until the close
		// button or the chip tab resets it.
		m_bBackView = false;
        m_uiPanel.Destroy();
    }

    void OnUpdatePartner()
    {
        // Partner changes are ignored while the chip tab is showing; the partner grid is rebuilt
        // when its tab is next opened.
        if (m_curShowType == ShowType.E_PARTNER)
        {
            ShowAllPartner();
        }
    }

    internal override void OnUpdate()
    {
        // Runs every update, but only the chip tab's red point is repositioned; m_imageRed0 stays
        // hidden from OnCreate on.
        UpdateButtonRedPoint(m_btnChips, m_imageRed1);
    }
    /// <summary>
    /// Places the red point at its initial coordinates, shifted 10 to the right whenever the button
    /// state is nonzero. Example: initial (100, 20) with the chip tab selected (state 2) gives
    /// (110, 20). SetPosition is called only when the current rect differs, so an unchanged frame
    /// does no work.
    /// </summary>
    void UpdateButtonRedPoint(UIButton btn, UIObject red)
    {
        float x = red.m_fInitX;
        float y = red.m_fInitY;
        if (btn.m_nState != 0)
        {
            x += 10;
        }
        if (x != red.m_Rect.m_fLeft || y != red.m_Rect.m_fTop)
        {
            red.SetPosition(x, y);
        }
    }

    /// <summary>
    /// Rebuilds the chip grid only if it is showing. The composable flag and the red point are
    /// refreshed on every commodity change, whichever tab is open.
    /// </summary>
    private void OnUpdateChip()
    {
        if (m_curShowType == ShowType.E_CHIPS)
        {
            ShowAllPartnerChips();
        }
        RoleItem.CheckPartnerSp();
        m_uiPanel.SetObjectVisible("image_red1", RoleItem.m_bPartnerSpEnough);
    }

    /// <summary>
    /// Clears both statics so the next time this screen opens, it starts at the top with the entry
    /// animation.
    /// </summary>
    void OnButtonClose()
    {
		m_bBackView = false;
		m_fPreSlider = 0f;
        GameUIManager.skipBackExcludeMain();
        IGameUI<UIPartnerList>.Close();
    }

    void OnClickAddCapacity()
    {
        // Looks up the config of the next VIP level. If none exists, the click does nothing.
        VipLevel.Config cfg = VipLevel.GetVipLevel(RoleInfo.m_uVipLevel+1);
        if (cfg != null)
        {
            // The localized format receives that level and its capacity as arguments 0 and 1.
            string str = string.Format(StringManager.GetString("VIP_ADD_CAPACITY"), cfg.m_uLevel, cfg.m_uCapacity);
            string[] key = { StringManager.GetString("OK"),     StringManager.GetString("CANCEL")};
            IGameUI<UIMessageBox>.Instance().ShowMessageBox(str, key, AddCapacityCallBack);
        }
    }

    /// <summary>
    /// Index 0 is the first key in the message box, "OK", which opens the VIP screen and closes
    /// this list. Any other index does nothing.
    /// </summary>
    void AddCapacityCallBack(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            IGameUI<UIVip>.Instance();
            IGameUI<UIPartnerList>.Close();
        }
    }

    void OnOpenSell()
    {
        IGameUI<UIPartnerList>.Close();
        IGameUI<UIPartnerSell>.Instance();
    }
    
    /// <summary>
    /// Clicking the tab that is already showing returns at once, with no sound and no rebuild.
    /// </summary>
    internal void OnOpenPartnerList()
    {
        if (m_curShowType == ShowType.E_PARTNER) return;
        if (m_bTableSound)
        {
			AudioManager.Play("audio/anchu_fanye.wav.audio");
        }
        m_bTableSound = true;
        ShowAllPartner();
    }
    internal void OnOpenPartnerChips()
    {
        if (m_curShowType == ShowType.E_CHIPS) return;
        if (m_bTableSound)
        {
			AudioManager.Play("audio/anchu_fanye.wav.audio");
        }
        m_bTableSound = true;
		// Leaving the partner tab drops any saved scroll position, so a later reopen does not
		// apply a stale partner-list slider.
		m_bBackView = false;
		m_fPreSlider = 0f;
        ShowAllPartnerChips();
    }

    /// <summary>
    /// Per-row data for the partner grid. ShowAllPartner stores each occupied cell's uuid in
    /// _listUUID at that column; cells past the end of the list stay null.
    /// </summary>
    class ListUserData
    {
        internal string[] _listUUID = new string[4];
        internal bool[] _listHasShow = new bool[4];
    }
    /// <summary>
    /// Saves the slider before closing and passes the sorted allPartnerList with the chosen uuid,
    /// so UIPartnerMain works from the same order as the grid. Its close callback marks back-view
    /// and reopens this screen, which then restores the saved scroll.
    /// </summary>
    void OnClickPartner(string strUUID)
    {
        m_fPreSlider = m_listPartner.m_fSliderValue;
        IGameUI<UIPartnerList>.Close();
        IGameUI<UIPartnerMain>.Instance().ShowPartner(allPartnerList, strUUID);
        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () =>
        {
		    m_bBackView = true;
            IGameUI<UIPartnerList>.Instance();
        };
    }

    void OnClickChip(uint uID)
    {
        IGameUI<UIPartnerChipInfo1>.Instance().ShowInfo(uID);
    }

    void OnClickUpLevel()
    {
        // Reads the selected element's user data as a PartnerItem. At or above
        // LevelExp.m_nMaxLevel it only shows the level-top tip and stays on this screen.
        RolePartner.PartnerItem item = (RolePartner.PartnerItem)m_listPartner.m_pSelectElement.m_UserData;
        if (item.m_nLevel >= LevelExp.m_nMaxLevel)
        {
            TipsManage.ShowTips(StringManager.GetString("LEVEL_TOP"));
            return;
        }
        IGameUI<UIPartnerMain>.Instance().ShowPartner(allPartnerList, item.uuid, UIPartnerMain.PageType.E_LEVEL_UP);
        // Unlike OnClickPartner, the close callback here does not set m_bBackView; the reopened
        // list follows whatever value the flag holds at that moment.
        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () =>
        {
            IGameUI<UIPartnerList>.Instance();
        };
        IGameUI<UIPartnerList>.Close();
    }

    void OnClickFashion()
    {
        IGameUI<UIDressBtnTab>.Instance();
        IGameUI<UIDressBtnTab>.Instance(false).m_pCloseCallback = () =>
        {
            IGameUI<UIPartnerList>.Instance();
        };
        IGameUI<UIPartnerList>.Close();
    }

	void OnClickPractice() 
	{
		// Proceeds only when the open-limit check for id 7 returns true.
		bool ret = OpenLimit.TipsLevelOrVipInsufficient(7);
		if (!ret) return;
		RolePartner.PartnerItem item = (RolePartner.PartnerItem)m_listPartner.m_pSelectElement.m_UserData;
        IGameUI<UIPartnerMain>.Instance().ShowPartner(allPartnerList, item.uuid, UIPartnerMain.PageType.E_PRACTICE);
        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = () =>
        {
            IGameUI<UIPartnerList>.Instance();
        };
        IGameUI<UIPartnerList>.Close();
	}

    void OnClickCompose(uint uTargetID)
    {
        // When CheckpPartnerCapacity returns true, no compose request is sent.
        if (RolePartner.CheckpPartnerCapacity())
            return;
        CS_InventoryItemSPCompose send = new CS_InventoryItemSPCompose();
        send.defineid = uTargetID;
        Network.Send(send);
    }

    void OnGetComposeResult(GaldevioPacket p)
    {
        // The sound plays for every result. The show screen opens only when the returned defineid
        // resolves to a partner config.
        SC_InventoryItemSPCompose result = new SC_InventoryItemSPCompose(p);
		AudioManager.Play("audio/yinxiao_huodewuping.wav.audio");
        if (Partner.GetPartnerItem(result.defineid) != null)
            IGameUI<UIShopPartnerShow>.Instance().ShowPartnerCompose(result.defineid);
    }

    void OnClickToGet()
    {
        // Reads the selected element's user data as a commodity item and opens its get-way screen
        // from that item's config.
        RoleItem.CommodityItem item = (RoleItem.CommodityItem)m_listPartner.m_pSelectElement.m_UserData;
        IGameUI<ItemGetWay>.Instance().ShowGetway(item.m_Config);
    }


    /// <summary>
    /// Rebuilds the partner tab. It styles the tabs, groups and sorts RolePartner.m_ListPartners
    /// into allPartnerList, and lays that list out four cells per row. Cell i*4+j holds
    /// allPartnerList[i*4+j]. Each cell's icon opens OnClickPartner with that cell's uuid. When
    /// there are no partners, an empty-bag row is shown instead.
    /// </summary>
    void ShowAllPartner()
    {
        m_btnPartner.SetState(2);
        m_btnChips.SetState(0);
        // The same two color values and font scales are swapped in ShowAllPartnerChips to mark
        // which tab is selected.
        m_txtPartner.SetDefaultColor(4294898658u);
        m_txtChip.SetDefaultColor(4292004802u);
        m_txtPartner.SetFontScale(1.1f);
        m_txtChip.SetFontScale(1.0f);
        m_curShowType = ShowType.E_PARTNER;
        // The slider is reset before clearing; back-view restores the saved value only after
        // AdjustSize below.
        m_listPartner.m_Scroll.SetSlider(0);
        m_listPartner.Clear();
        allPartnerList.Clear();
        m_uiPanel.SetObjectVisible("image_capacity_bg0", true);
        m_uiPanel.SetObjectVisible("image_capacity_bg1", true);
        m_uiPanel.SetObjectVisible("image_capacity_bg2", true);
        m_emptyBagImage0.SetVisible(false);
        m_emptyBagImage1.SetVisible(false);
        List<RolePartner.PartnerItem> formationList = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> helperList = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> freeList = new List<RolePartner.PartnerItem>();
        // Items whose position is "first" are appended directly, so they come before every sorted
        // group in source order. Formation is checked before help, so a partner matching both
        // counts as formation.
        foreach (RolePartner.PartnerItem item in RolePartner.m_ListPartners)
        {
            //第一位主角不参于排序、其它根据上阵/支援/备战 分为3组，每组分别排序
            if (item.m_Config.m_strPos == "first") allPartnerList.Add(item);
            else if (FormationManager.IfPartnerOnFormation(item.uuid)) formationList.Add(item);
            else if (FormationManager.IfPartnerOnHelp(item.uuid)) helperList.Add(item);
            else freeList.Add(item);
        }
        PartnerComparer pc = new PartnerComparer();
        formationList.Sort(pc);
        helperList.Sort(pc);
        freeList.Sort(pc);
        allPartnerList.AddRange(formationList);
        allPartnerList.AddRange(helperList);
        allPartnerList.AddRange(freeList);
        OpenLimit.LimitItem openLimit = OpenLimit.GetOpenLimit(26);
        int len = allPartnerList.Count;
        // Rounds up to whole rows: 8 partners give 2 rows, 9 give 3, and 0 gives none, which leads
        // to the empty-bag branch.
        int lineCnt = len % 4 == 0 ? len / 4 : len / 4 + 1;
        m_listPartner.Clear();
        for (int i = 0; i < lineCnt; ++i)
        {
            UIList.Element e = m_listPartner.AddLine(0);
            ListUserData data = new ListUserData();
            e.m_UserData = data;
            for (int j = 0; j < 4; ++j)
            {
                int index = j + i * 4;
                if (index < len)
                {
                    RolePartner.PartnerItem item = allPartnerList[j + i * 4];
                    // Copied into a local inside the loop so that each icon's closure captures its
                    // own uuid, not a shared variable.
                    string uuid = item.uuid;
                    data._listUUID[j] = uuid;
                    UIImage imagebg = e.m_Collection.GetObject("hbbg" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIIcon icon = e.m_Collection.GetObject("hb_head" + j, UIObject.UIObjectType.Icon) as UIIcon;
                    UIImage imageJobBg = e.m_Collection.GetObject("job_type_bg" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage imageCamp = e.m_Collection.GetObject("camp_type" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage imageFormation = e.m_Collection.GetObject("image_yishangzhen" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIText textName = e.m_Collection.GetObject("txtname" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText textLevel = e.m_Collection.GetObject("txtlevel" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText textRole = e.m_Collection.GetObject("role_type" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText textAwake = e.m_Collection.GetObject("txt_awake" + j, UIObject.UIObjectType.Text) as UIText;
                    imagebg.Load(GetPartnerBg(item.m_Config.m_uQuality));
                    icon.Load(item.m_Config.m_strHead);
                    icon.m_pCallBack = () =>
                    {
                        OnClickPartner(uuid);
                    };
					imageJobBg.Load(GetJobBg(item.m_Config.m_uJobType));
                    imageCamp.Load(GetCamp(item.m_Config.m_uCampType));
                    // Uses the same formation-before-help precedence as the grouping, so the
                    // marker agrees with the group the partner was sorted into.
                    if (FormationManager.IfPartnerOnFormation(item.uuid))
                        imageFormation.Load("shangzhen");
                    else if (FormationManager.IfPartnerOnHelp(item.uuid))
                        imageFormation.Load("yuanzhu");
                    else imageFormation.SetVisible(false);
                    textName.SetText(item.GetNameWithoutCH());
                    textLevel.SetText("LV" + item.m_nLevel);
                    textRole.SetText(GameCommon.GetJobName(item.m_Config.m_uJobType));
                    // Awakening text appears only for quality 5 or higher and when open id 92 is
                    // open. Example: awake_level 14 gives stage 14/6 = 2 and level 14%6 = 2,
                    // prefixed by the quality name.
                    if (item.m_Config.m_uQuality >= 5 && OpenLimit.GetOpen(92))
                    {
                        uint stage = item.awake_level / 6;
                        uint level = item.awake_level % 6;
                        string str = string.Format(StringManager.GetString("STAGE_AND_LEVEL"), stage, level);
                        str = StringManager.GetString("PARTNER_QUALITY" + item.m_Config.m_uQuality) + str;
                        textAwake.SetText(str);
                    }
                    else
                    {
                        textAwake.SetText("");
                    }
                    // star
                    bool starVisible = openLimit.m_nOpenLevel <= item.m_nLevel && item.m_Config.m_nOpenUse[5] == 1;
                    int curStarIndex = item.jxlevel / 10;
                    for (int index1 = 0; index1 < 5; ++index1)
                    {
                        e.m_Collection.SetObjectVisible("star" + j + "_" + index1, starVisible && curStarIndex > index1);
                        e.m_Collection.SetObjectVisible("starbg" + j + "_" + index1, starVisible);
                    }
                    // The per-cell red point is always hidden on the partner tab.
                    e.m_Collection.SetObjectVisible("hb_red" + j, false);
                }
                else
                {
                    // Trailing cells of the last row are hidden object by object. Example: 10
                    // partners fill row 2 only at j = 0 and 1, so j = 2 and 3 take this branch.
                    e.m_Collection.SetObjectVisible("hbbg" + j, false);
                    e.m_Collection.SetObjectVisible("hb_head" + j, false);
                    e.m_Collection.SetObjectVisible("job_type_bg" + j, false);
                    e.m_Collection.SetObjectVisible("camp_type" + j, false);
                    e.m_Collection.SetObjectVisible("role_type" + j, false);
                    e.m_Collection.SetObjectVisible("image_yishangzhen" + j, false);
                    e.m_Collection.SetObjectVisible("starbg" + j + "_0", false);
                    e.m_Collection.SetObjectVisible("starbg" + j + "_1", false);
                    e.m_Collection.SetObjectVisible("starbg" + j + "_2", false);
                    e.m_Collection.SetObjectVisible("starbg" + j + "_3", false);
                    e.m_Collection.SetObjectVisible("starbg" + j + "_4", false);
                    e.m_Collection.SetObjectVisible("star" + j + "_0", false);
                    e.m_Collection.SetObjectVisible("star" + j + "_1", false);
                    e.m_Collection.SetObjectVisible("star" + j + "_2", false);
                    e.m_Collection.SetObjectVisible("star" + j + "_3", false);
                    e.m_Collection.SetObjectVisible("star" + j + "_4", false);
                    e.m_Collection.SetObjectVisible("txtname" + j, false);
                    e.m_Collection.SetObjectVisible("txtlevel" + j, false);
                    e.m_Collection.SetObjectVisible("hb_red" + j, false);
                    e.m_Collection.SetObjectVisible("txt_awake" + j, false);
                }
            }
            // Scrolling is enabled once any row exists; the empty-bag branch below turns it off
            // again.
            m_listPartner.m_bRollEnable = true;
        }
        if (m_listPartner.m_ListElement.Count == 0)
        {
            UIList.Element e = m_listPartner.AddLine(3);
            m_emptyBagImage0.SetVisible(true);
            m_emptyBagImage1.SetVisible(true);

            UIObjectMove.reMoveObject(m_uiPanel);
            UIObjectMove.addMoveObject(m_uiPanel, m_emptyBagImage1, MoveObjectType.MoveObjectType_right, 0.3f, true);

            UIButton btnGet0 = e.m_Collection.GetObject("btnget0", UIObject.UIObjectType.Button) as UIButton;
            UIButton btnGet1 = e.m_Collection.GetObject("btnget1", UIObject.UIObjectType.Button) as UIButton;
            UIText tips = e.m_Collection.GetObject("tips", UIObject.UIObjectType.Text) as UIText;
            btnGet0.Load("bag_qushangcheng", "bag_qushangcheng", "bag_qushangcheng");
            btnGet0.m_pCallBack = GotoPartnerShop;
            btnGet1.SetVisible(false);
            tips.SetText(StringManager.GetString("BAG_EMPTY_5"));
            m_listPartner.m_bRollEnable = false;
        }
        m_listPartner.AdjustSize();
		// Coming back from UIPartnerMain restores the saved scroll. Any other fill replays the
		// list animation, starting on the next game frame.
		if (m_bBackView) m_listPartner.m_Scroll.SetSlider(m_fPreSlider);
        else m_listPartner.ResetAnim(3000, GameRoot.m_uGameFrame + 1);
        uint capacity = RoleInfo.m_Vip.m_uCapacity;
        m_txtCapacity.SetVisible(true);
        // The count includes the "first" partner. Example: 23 partners with VIP capacity 50 shows
        // the capacity label followed by 23/50.
        m_txtCapacity.SetText(StringManager.GetString("CAPACITY") + allPartnerList.Count + "/" + capacity);
        m_btnSellPartner.SetVisible(true);
    }

	/// <summary>
	/// Maps quality 1 to 7 onto six partner backgrounds, with qualities 6 and 7 sharing the last
	/// one. Any other quality yields an empty image name.
	/// </summary>
	string GetPartnerBg(uint uQuality)
	{
		string str = "";
        switch (uQuality)
        {
            case 1: str = "pl_hbbg0"; break;
            case 2: str = "pl_hbbg1"; break;
            case 3: str = "pl_hbbg2"; break;
            case 4: str = "pl_hbbg3"; break;
            case 5: str = "pl_hbbg4"; break;
            case 6: str = "pl_hbbg5"; break;
            case 7: str = "pl_hbbg5"; break;
        }
		return str;
	}
	
	/// <summary>
	/// Same mapping as GetPartnerBg, but for the chip backgrounds. Qualities 6 and 7 share one
	/// image, and out-of-range values give an empty name.
	/// </summary>
	string GetChipBg(uint uQuality)
	{
		string str = "";
        switch (uQuality)
        {
            case 1: str = "pl_hbspbg0"; break;
            case 2: str = "pl_hbspbg1"; break;
            case 3: str = "pl_hbspbg2"; break;
            case 4: str = "pl_hbspbg3"; break;
            case 5: str = "pl_hbspbg4"; break;
            case 6: str = "pl_hbspbg5"; break;
            case 7: str = "pl_hbspbg5"; break;
        }
		return str;
	}
	
	/// <summary>
	/// Job types 1 to 4 each have a background. Any other value yields an empty image name.
	/// </summary>
	string GetJobBg(uint uJob)
	{
		string str = "";
        switch (uJob)
        {
            case 1: str = "hb_jobtype_zi"; break;
            case 2: str = "hb_jobtype_hong"; break;
            case 3: str = "hb_jobtype_lv"; break;
            case 4: str = "hb_jobtype_lan"; break;
        }
		return str;
	}
	
	/// <summary>
	/// Camp types 0 to 4 map to camp icons. Other values yield an empty image name.
	/// </summary>
	string GetCamp(uint uCamp)
	{
		string str = "";
        switch (uCamp)
        {
            case 0: str = "hb_formation_zhujiao"; break;
            case 1: str = "hb_formation_bei";     break;
            case 2: str = "hb_formation_xi";      break;
            case 3: str = "hb_formation_hua";        break;
            case 4: str = "hb_formation_san";       break;
        }
		return str;
	}
    /// <summary>
    /// Each key is compared with its sign negated so that higher values sort first. The config ID
    /// is the only key kept ascending. Example: two quality-5 partners equal on every other key are
    /// ordered by the smaller ID first.
    /// </summary>
    internal class PartnerComparer : IComparer<RolePartner.PartnerItem>
    {
        public int Compare(RolePartner.PartnerItem a, RolePartner.PartnerItem b)
        {
            //按照 品阶 > 突破 > 等级 > 培养 > 皮肤 >ID 的顺序排，ID是为了保持排序的稳定性
            int temp = -a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (temp == 0)
            {
                temp = -a.tplevel.CompareTo(b.tplevel);
                if (temp == 0)
                {
                    temp = -a.m_nLevel.CompareTo(b.m_nLevel);
                    if (temp == 0)
                    {
                        temp = -a.tmlevel.CompareTo(b.tmlevel);
                        if (temp == 0)
                        {
                            temp = -a.jxlevel.CompareTo(b.jxlevel);
                            if (temp == 0)
                            {
                                temp = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
                            }
                        }
                    }
                }
            }
            return temp;
        }
    }

    /// <summary>
    /// Sorts higher quality first, then larger count first. Chips equal on both keys compare as 0,
    /// and List.Sort does not keep their input order.
    /// </summary>
    private class ChipCompare : IComparer<RoleItem.CommodityItem>
    {
        public int Compare(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
        {
            int temp = 0;
            temp = -a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
            if (temp == 0)
            {
                temp = -a.m_uCount.CompareTo(b.m_uCount);
            }
            return temp;
        }
    }

    /// <summary>
    /// Rebuilds the chip tab from every commodity whose ComPos is "partnersp". It hides the
    /// capacity, sell and add-capacity controls, which only the partner tab uses.
    /// RoleItem.m_bPartnerSpEnough is recomputed from false on every call, but the red point image
    /// is updated only by OnUpdateChip.
    /// </summary>
    void ShowAllPartnerChips()
    {
        m_btnPartner.SetState(0);
        m_btnChips.SetState(2);
        m_txtPartner.SetDefaultColor(4292004802u);
        m_txtPartner.SetFontScale(1f);
        m_txtChip.SetDefaultColor(4294898658u);
        m_txtChip.SetFontScale(1.1f);
        m_curShowType = ShowType.E_CHIPS;
        m_listPartner.m_Scroll.SetSlider(0);
        m_listPartner.Clear();
        m_txtCapacity.SetVisible(false);
        m_btnAddCapacity.SetVisible(false);
        m_btnSellPartner.SetVisible(false);
        m_uiPanel.SetObjectVisible("image_capacity_bg0", false);
        m_uiPanel.SetObjectVisible("image_capacity_bg1", false);
        m_uiPanel.SetObjectVisible("image_capacity_bg2", false);
        m_emptyBagImage0.SetVisible(false);
        m_emptyBagImage1.SetVisible(false);

        List<RoleItem.CommodityItem> chips = new List<RoleItem.CommodityItem>();
        List<RoleItem.CommodityItem> completeList = new List<RoleItem.CommodityItem>();
        List<RoleItem.CommodityItem> formationList = new List<RoleItem.CommodityItem>();
        List<RoleItem.CommodityItem> freeList = new List<RoleItem.CommodityItem>();
        RoleItem.m_bPartnerSpEnough = false;
        foreach (RoleItem.CommodityItem item in RoleItem.m_ListCommodityItem)
        {
            if (item.m_Config.m_ComPos == "partnersp")
            {
                // A chip with enough count to compose goes to the first group, even if its target
                // partner is in formation. Only formation decides the middle group; help targets
                // fall through to the free group.
                if (item.m_uCount >= item.m_Config.m_uNeedComposeNum)
                {
                    RoleItem.m_bPartnerSpEnough = true;
                    completeList.Add(item);
                }
                else if (FormationManager.IfPartnerOnFormation(item.m_Config.m_uComposeTarget))
                {
                    formationList.Add(item);
                }
                else freeList.Add(item);
            }
        }

        ChipCompare pc = new ChipCompare();
        completeList.Sort(pc);
        formationList.Sort(pc);
        freeList.Sort(pc);
        chips.AddRange(completeList);
        chips.AddRange(formationList);
        chips.AddRange(freeList);
        int len = chips.Count;
        int lineCnt = len % 4 == 0 ? len / 4 : len / 4 + 1;
        m_listPartner.Clear();
        for (int i = 0; i < lineCnt; ++i)
        {
            UIList.Element e = m_listPartner.AddLine(1);
            for (int j = 0; j < 4; ++j)
            {
                int index = j + i * 4;
                if (index < len)
                {
                    RoleItem.CommodityItem item = chips[j + i * 4];
                    // Job, camp, name color and the compose target ID all come from the config of
                    // the partner this chip composes into.
                    Partner.Config cfg = Partner.GetPartnerItem(item.m_Config.m_uComposeTarget);
                    uint id = item.m_Config.m_uID;
                    uint uTargetID = cfg.m_uID;
                    UIImage imagebg = e.m_Collection.GetObject("hbbg" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIIcon icon = e.m_Collection.GetObject("head" + j, UIObject.UIObjectType.Icon) as UIIcon;
                    UIImage imageJobBg = e.m_Collection.GetObject("job_type_bg" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage imageCamp = e.m_Collection.GetObject("camp_type" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage imageFormation = e.m_Collection.GetObject("image_yishangzhen" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIImage imageKehecheng = e.m_Collection.GetObject("hb_spkehecheng" + j, UIObject.UIObjectType.Image) as UIImage;
                    UIText textName = e.m_Collection.GetObject("txt_name" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText textRole = e.m_Collection.GetObject("role_type" + j, UIObject.UIObjectType.Text) as UIText;
                    UIText textNum = e.m_Collection.GetObject("txt_num" + j, UIObject.UIObjectType.Text) as UIText;
                    UIProgress progress = e.m_Collection.GetObject("hb_spjindu" + j, UIObject.UIObjectType.Progress) as UIProgress;
                    imagebg.Load(GetChipBg(item.m_Config.m_uQuality));
                    icon.LoadItem(item.m_Config);
                    icon.m_pCallBack = () => { OnClickChip(id); };
                    imageJobBg.Load(GetJobBg(cfg.m_uJobType));
                    imageCamp.Load(GetCamp(cfg.m_uCampType));
                    if (FormationManager.IfPartnerOnFormation(item.m_Config.m_uComposeTarget))
                        imageFormation.Load("shangzhen");
                    else if (FormationManager.IfPartnerOnHelp(item.m_Config.m_uComposeTarget))
                        imageFormation.Load("yuanzhu");
                    else imageFormation.SetVisible(false);
                    textName.SetText(GameCommon.GetQualityColor(cfg.m_strName, cfg.m_uQuality));
                    textRole.SetText(GameCommon.GetJobName(cfg.m_uJobType));
                    textNum.SetText(item.m_uCount + "/" + item.m_Config.m_uNeedComposeNum);
                    // Float ratio of the owned count to the count needed. For example, 30/50 gives
                    // 0.6, which draws the bar at 60% with no composable mark. 60/50 gives 1.2,
                    // which counts as composable.
                    float pro = (float)item.m_uCount / item.m_Config.m_uNeedComposeNum;
					imageKehecheng.SetVisible(pro>=1);
                    progress.SetValue(pro);
                    if (pro >= 1)
                    {
                        // When the chip is composable, both the background and the icon send a
                        // compose request for the target. Otherwise the background opens the chip
                        // info, which the icon already does from above.
                        imagebg.m_pCallBack = () => { OnClickCompose(uTargetID); };
                        icon.m_pCallBack = imagebg.m_pCallBack;
                    }
                    else
                    {
                        imagebg.m_pCallBack = () => { OnClickChip(id); };
                    }

                    e.m_Collection.SetObjectVisible("hb_red" + j, pro >= 1);
                    // The bond marker shows only when the player does not own the target partner
                    // and CheckCanJiBan returns a positive value for it.
                    e.m_Collection.SetObjectVisible("img_jiban_state" + j, RolePartner.GetPartner(uTargetID) == null && FormationManager.CheckCanJiBan(uTargetID) > 0);
                }
                else
                {
                    e.m_Collection.SetObjectVisible("hbbg" + j, false);
                    e.m_Collection.SetObjectVisible("job_type_bg" + j, false);
                    e.m_Collection.SetObjectVisible("camp_type" + j, false);
                    e.m_Collection.SetObjectVisible("role_type" + j, false);
                    e.m_Collection.SetObjectVisible("head" + j, false);
                    e.m_Collection.SetObjectVisible("image_yishangzhen" + j, false);
                    e.m_Collection.SetObjectVisible("hb_spkehecheng" + j, false);
                    e.m_Collection.SetObjectVisible("hb_red" + j, false);
                    e.m_Collection.SetObjectVisible("txt_name" + j, false);
                    e.m_Collection.SetObjectVisible("hb_spjindu_bg" + j + "_0", false);
                    e.m_Collection.SetObjectVisible("hb_spjindu_bg" + j + "_1", false);
                    e.m_Collection.SetObjectVisible("hb_spjindu_bg" + j + "_2", false);
                    e.m_Collection.SetObjectVisible("hb_spjindu" + j, false);
                    e.m_Collection.SetObjectVisible("txt_num" + j, false);
                    e.m_Collection.SetObjectVisible("img_jiban_state" + j, false);
                }
            }
            m_listPartner.m_bRollEnable = true;
        }
        if (m_listPartner.m_ListElement.Count == 0)
        {
            UIList.Element e = m_listPartner.AddLine(2);
            m_emptyBagImage0.SetVisible(true);
            m_emptyBagImage1.SetVisible(true);

            UIObjectMove.reMoveObject(m_uiPanel);
            UIObjectMove.addMoveObject(m_uiPanel, m_emptyBagImage1, MoveObjectType.MoveObjectType_right, 0.3f, true);

            UIButton btnGet0 = e.m_Collection.GetObject("btnget0", UIObject.UIObjectType.Button) as UIButton;
            UIButton btnGet1 = e.m_Collection.GetObject("btnget1", UIObject.UIObjectType.Button) as UIButton;
            UIText tips = e.m_Collection.GetObject("tips", UIObject.UIObjectType.Text) as UIText;
            btnGet0.Load("bag_qushangdian", "bag_qushangdian", "bag_qushangdian");
            btnGet0.m_pCallBack = GotoPartnerShop;
            btnGet1.Load("bag_qufuben", "bag_qufuben", "bag_qufuben");
            btnGet1.m_pCallBack = GotoDuplicate;
            tips.SetText(StringManager.GetString("BAG_EMPTY_6"));
            m_listPartner.m_bRollEnable = false;
        }
        m_listPartner.AdjustSize();
        // The chip tab always replays the list animation; it never restores a saved slider.
        m_listPartner.ResetAnim(3000, GameRoot.m_uGameFrame + 1);
    }

    /// <summary>
    /// Shared by both empty-bag rows. It runs the skip and clears the UI manager before opening the
    /// partner shop.
    /// </summary>
    void GotoPartnerShop()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        GameUIManager.Clear();
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_PARTNER);
    }

    void GotoDuplicate()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        GameUIManager.Clear();
        IGameUI<FubenMain>.Instance().ShowChapter(Duplicate.NodeType.ChapterNormal);
    }

    /// <summary>
    /// For outside callers: moves the scroll to fSlider over fTime, then resizes the list.
    /// </summary>
    internal void SetListSlider(float fSlider, float fTime)
    {
        m_listPartner.m_Scroll.SetSlider(fSlider, fTime);
        m_listPartner.AdjustSize();
    }
}
