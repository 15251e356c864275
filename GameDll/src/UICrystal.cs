/*
 * Drives a twelve-stage crystal-lighting panel. A left list names the stages, and a right list
 * shows each stage's five cells with their config text, icons and effects. Each cell has one
 * config id, 10000 + (stage - 1) * 5 + cell, with cells numbered 1 to 5, so the player's last lit
 * id fixes the current stage, what is lit and what the next cell costs. OnCreate reads the
 * player's level and material count, then enterTheCrytalToMove shows a short slide-in view and
 * raises flags that OnUpdate later turns into the full lists. Clicks, arrows and list scrolling
 * all route through setCryStalSelectImageVisible, and the light button's request is answered in
 * OnUpdateShengJi, which shows rewards and rebuilds both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class UICrystal : IGameUI<UICrystal>
{
    /// <summary>
    /// Per-stage icon sprite names for the stage list, indexed by stage number minus one; both list
    /// builders load an entry only for stages below the current one or when no next config exists,
    /// and skip a stage whose entry is empty.
    /// </summary>
    internal string[] m_ECryStalType_Path =  {"sj_di_hong","sj_di_hong","sj_di_hong","sj_di_hong","sj_di_hong","sj_di_hong",
                                        "sj_di_hong","sj_di_hong","sj_di_hong","sj_di_hong","sj_di_hong","sj_di_hong" };
    /// <summary>
    /// Per-stage sprite names loaded into the icons of already lit cells (config id at or below
    /// m_playerGetSgz), indexed by stage minus one.
    /// </summary>
    internal string[] m_ECryStalType2_Path = { "sj_di_lan","sj_di_zi","sj_di_huang","sj_di_zihong","sj_di_hong","sj_di_lan",
                                         "sj_di_zi","sj_di_huang","sj_di_zihong","sj_di_hong","sj_di_lan","sj_di_zi"};
    /// <summary>
    /// Per-stage sprite names for the one cell that is next to light (config id m_playerGetSgz +
    /// 1).
    /// </summary>
    internal string[] m_ECryStalType3_Path = { "sj_not4","sj_not3","sj_not2","sj_not1","sj_not0","sj_not4",
                                         "sj_not3","sj_not2","sj_not1","sj_not0", "sj_not4", "sj_not3" };
    /// <summary>
    /// Row template index passed to AddLine for each stage's cell row, indexed by stage minus one;
    /// the twelve entries must stay in step with the twelve stages the loops assume.
    /// </summary>
    internal int[] m_ECryStal_cellType = { 4,1,2,0,3, 4,1,2,0,3, 4,1};

    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    /// <summary>
    /// Left list of stage names; all scroll math here treats its m_fElementSize / 12 as one row's
    /// height, so offsets are row index times that value.
    /// </summary>
    private UIList m_ListCryStalInfo = null;
    /// <summary>
    /// Right list with one row per stage, each holding five cells; its offsets are also row index
    /// times m_fElementSize / 12.
    /// </summary>
    private UIList m_ListCryStalCellInfo = null;
    private UIButton m_up = null;
    private UIButton m_down = null;
    private UIButton m_zou = null;
    private UIButton m_you = null;
    private UIButton m_shuxing = null;
    private UIButton m_dianLiang = null;
    /// <summary>
    /// The three tip texts under the light button; index 1 shows owned/needed material and index 2
    /// carries the status message chosen in setCryStalSelectImageVisible.
    /// </summary>
    private UIText[] m_dianLiangTips = new UIText[3];
    /// <summary>
    /// Crystal configs shared from UICryManager, keyed by config id, scanned for the entry whose
    /// m_level matches the player's level.
    /// </summary>
    internal Hashtable m_CryStalData = new Hashtable();
    /// <summary>
    /// Running text-pop animations keyed by the cell's config id as a boxed uint; lookups must also
    /// use uint, since a boxed int of the same value is a different Hashtable key.
    /// </summary>
    internal Hashtable m_CryStalImageMove = new Hashtable();
    /// <summary>
    /// Highlight images of the stage list keyed by stage number 1 to 12 as boxed int, rebuilt each
    /// time showCryStalList runs.
    /// </summary>
    internal Hashtable m_CryStalImageSelect = new Hashtable();
    /// <summary>
    /// Stage number (1 to 12) currently selected in both lists.
    /// </summary>
    private int m_curr_celect = -1;
    /// <summary>
    /// Stage holding the next cell to light, derived from m_playerGetSgz and capped at 12.
    /// </summary>
    private int m_sgz_CurrGet = -1;
    /// <summary>
    /// Accumulator that lets checkListActive run in 0.01 second steps.
    /// </summary>
    internal float m_Time = 0.0f;
    /// <summary>
    /// Config id of the player's last lit cell, or 10000 when no config matches the player's level,
    /// which makes 10001 the next cell.
    /// </summary>
    private UInt32 m_playerGetSgz = 0;
    /// <summary>
    /// Set while the cell list is rolling so that checkListActive snaps and reselects once it
    /// stops.
    /// </summary>
    private Boolean m_need_move = false;
    /// <summary>
    /// These flag and delay pairs hold back the full list builds until 0.6 seconds after
    /// enterTheCrytalToMove starts its slide-in; OnUpdate counts the delays down and clears the
    /// flags.
    /// </summary>
    private Boolean m_isRefresh_CryStal = false;
    private Boolean m_isRefresh_CryStalCell = false;
    private float m_isRefresh_CryStal_time = 0.6f;
    private float m_isRefresh_CryStalCell_time = 0.6f;
    private float m_width = 0.0f;
    private float m_hight = 0.0f;
    /// <summary>
    /// Totals of the def, mdef, maxhp and atk bonuses respectively, summed over lit cells, shown in
    /// the panel texts and passed to the stats popup.
    /// </summary>
    private UInt32 m_wuFang = 0;
    private UInt32 m_faFang = 0;
    private UInt32 m_shengMing = 0;
    private UInt32 m_gongJie = 0;

    /// <summary>
    /// Count the player holds of commodity 40001, compared against m_castCanJuan before lighting.
    /// </summary>
    private UInt32 m_canjuan = 0;
    /// <summary>
    /// Material cost of the next cell from its config m_need; 0 when no next config exists, so the
    /// cost check then never blocks.
    /// </summary>
    private UInt32 m_castCanJuan = 0;
    /// <summary>
    /// The player's level value, sent as sgzlevel in the light request.
    /// </summary>
    private UInt32 m_needPlayerLevel = 0;
    /// <summary>
    /// Reward string of the next cell's config: entries separated by ';', each written as
    /// type-id-count.
    /// </summary>
    private string m_awards = "";
    /// <summary>
    /// Config of the next cell, kept so its m_info can be shown when the lit reply has no item
    /// reward to display.
    /// </summary>
    private UICryManager.ConfigCrystal m_dianLiangCry = null;
    /// <summary>
    /// Zero-based reward pick awaiting the server reply; 10000 means no pick is pending.
    /// </summary>
    private UInt32 m_selectIdx = 10000;

	/// <summary>
	/// One text-pop animation: the cell id it belongs to, the text (and optional image) it scales,
	/// and the seconds left, starting at 1.25.
	/// </summary>
	internal class ConfigCrystalCell_ToMove
	{
        internal UInt32 m_id = 0;
		internal UIImage m_image = null;
		internal UIText m_text = null;
		internal float m_leftTime;
	}
    /// <summary>
    /// Twelve stage values plus a count, matching the twelve stages the lists build.
    /// </summary>
    internal enum ECryStalType
    {
        ECryStalType_0,ECryStalType_1,ECryStalType_2,ECryStalType_3,ECryStalType_4,
        ECryStalType_5,ECryStalType_6,ECryStalType_7,ECryStalType_8,ECryStalType_9,
        ECryStalType_10,ECryStalType_11,
        ECryStalType_Max
    };
    /// <summary>
    /// Seconds until a freshly lit cell's effect is swapped for the usual lit-cell effect; set to 1
    /// by showCryStalCellList(true).
    /// </summary>
    private float m_teXiaoLeftTime = 0.0f;
    /// <summary>
    /// Effect object of the cell just lit; cleared on each cell-list rebuild.
    /// </summary>
    private UIObject3D m_dianLianObj = null;
	/// <summary>
	/// Builds the panel, wires the buttons, derives the player's progress and starts the slide-in
	/// view. The packet handler is registered before the panel loads, so it stays registered even
	/// when a missing widget makes the method log and return early.
	/// </summary>
	protected override void OnCreate()
	{
        Network.Register(1798, OnUpdateShengJi);

		m_uiPanel = UIManager.CreatePanel("ui/uicrystal.xml");
		if( m_uiPanel == null )
		{
			Debug.Log("ui/uicrystal.xml is error");
			return;
		}
		m_close = (UIButton)m_uiPanel.GetObject("btnclose",UIObject.UIObjectType.Button);
        m_ListCryStalInfo = (UIList)m_uiPanel.GetObject("crystalList", UIObject.UIObjectType.List);
        m_ListCryStalCellInfo = (UIList)m_uiPanel.GetObject("crystalCellList", UIObject.UIObjectType.List);
        m_up = (UIButton)m_uiPanel.GetObject("btnUp", UIObject.UIObjectType.Button);
        m_down = (UIButton)m_uiPanel.GetObject("btnDown", UIObject.UIObjectType.Button);
        m_zou = (UIButton)m_uiPanel.GetObject("zou", UIObject.UIObjectType.Button);
        m_you = (UIButton)m_uiPanel.GetObject("you", UIObject.UIObjectType.Button);
        m_shuxing = (UIButton)m_uiPanel.GetObject("shuxingjiacheng", UIObject.UIObjectType.Button);
        m_dianLiang = (UIButton)m_uiPanel.GetObject("dianliang", UIObject.UIObjectType.Button);
        // Any missing widget aborts the rest of setup after logging, leaving progress fields at
        // their defaults.
        if (m_close == null || m_ListCryStalInfo == null || m_ListCryStalCellInfo == null
            || m_up == null || m_down == null || m_zou == null || m_you == null
            || m_shuxing == null || m_dianLiang == null)
        {
            Debug.Log("ui/uicrystal.xml is error");
            return;
        }
        string name = "";
        // The three tips are named dianliang_tips0 to dianliang_tips2 and start hidden, as does
        // the light button, until a stage is selected.
        for (int i = 0; i < 3; i++)
        {
            name = "dianliang_tips" + i;
            m_dianLiangTips[i] = (UIText)m_uiPanel.GetObject(name, UIObject.UIObjectType.Text);
            if (m_dianLiangTips[i] == null)
            {
                Debug.Log("ui/uicrystal.xml is error");
                return;
            }
            m_dianLiangTips[i].SetVisible(false);
        }
        m_dianLiang.SetVisible(false);

		// Each widget invokes its parameterless m_pCallBack when clicked.
		m_close.m_pCallBack = OnClickClose;
        m_up.m_pCallBack = upOnClick;
        m_down.m_pCallBack = downOnClick;
        m_zou.m_pCallBack = zouOnClick;
        m_you.m_pCallBack = youOnClick;
        m_shuxing.m_pCallBack = shuXingOnClick;
        m_dianLiang.m_pCallBack = dianLiangOnClick;


        // Progress is derived in a set order: material count, then the config matching the
        // player's level, then the next config, because the cost, rewards and tip text come from
        // that next config.
        m_CryStalData = UICryManager.m_CryStalData;
        m_playerGetSgz = RoleInfo.m_sgz;
        // A player holding none of the item has no commodity entry, so the count falls back to 0.
        RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40001);
        if (item == null)
        {
            m_canjuan = 0;
        }
        else
        {
            m_canjuan = item.m_uCount;
        }
        m_needPlayerLevel = RoleInfo.m_sgz;
        // 10000 is the fallback when no config has a matching level; Hashtable key order is
        // unspecified, so if two configs share a level, either one may be picked.
        m_playerGetSgz = 10000;
        ArrayList key = new ArrayList(m_CryStalData.Keys);
        UICryManager.ConfigCrystal ConfigCrystal1 = null;
        foreach (UInt32 _k in key)
        {
            ConfigCrystal1 = (UICryManager.ConfigCrystal)m_CryStalData[_k];
            if (ConfigCrystal1.m_level == m_needPlayerLevel)
            {
                m_playerGetSgz = ConfigCrystal1.m_id;
                break;
            }
        }
        // The next cell to light is the found id plus one; with no such config the cost becomes 0,
        // and the rewards and tip text keep their previous values.
        ConfigCrystal1 = UICryManager.getCrystalDataById(m_playerGetSgz + 1);
        if (ConfigCrystal1 != null)
        {
            m_castCanJuan = ConfigCrystal1.m_need;
            m_awards = ConfigCrystal1.m_item;
            m_dianLiangCry = ConfigCrystal1;
			// Tip 1 shows owned/needed material, with one colour prefix when owned is short of the
			// cost and another otherwise.
			if( m_castCanJuan > m_canjuan )
				m_dianLiangTips[1].SetText( "#cff0000" + m_canjuan.ToString() + "/" + m_castCanJuan );
			else
				m_dianLiangTips[1].SetText( "#cffff00" + m_canjuan.ToString() + "/" + m_castCanJuan );
        }
        else
        {
            m_castCanJuan = 0;
        }
        // Five cells per stage: id 10007 gives 7 / 5 + 1 = stage 2, the fallback 10000 gives stage
        // 1, and 10060 gives 13, which is capped to 12 below.
        m_sgz_CurrGet = (int)(m_playerGetSgz % 10000) / 5 + 1;
        if (m_sgz_CurrGet > 12)
        {
            m_sgz_CurrGet = 12;
        }
        // Selection starts on the current stage before enterTheCrytalToMove uses it to pick the
        // single cell row it shows.
        m_curr_celect = m_sgz_CurrGet;
        enterTheCrytalToMove();

        // Shows the shared currency bar for these three money types and parents it to this panel.
        List<UIMoneyInfoList.MoneyType> l_money = new List<UIMoneyInfoList.MoneyType>();
        l_money.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        l_money.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        l_money.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(l_money, 250f, -5f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
	}

	/// <summary>
	/// Destroys the panel made in OnCreate.
	/// </summary>
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy( );
       
	}

	/// <summary>
	/// Per-frame work, in this order: scroll snapping, the deferred full-list builds, text-pop
	/// animations and the delayed lit-effect swap.
	/// </summary>
	internal override void OnUpdate()
	{
        checkListActive();
        if (m_isRefresh_CryStal)
        {
            m_isRefresh_CryStal_time -= GameRoot.m_fTimeSinceLastFrame;
            if (m_isRefresh_CryStal_time <= 0)
            {
                // The full list is built once the delay has passed and the slide-in has brought
                // the slider to 0 or below; otherwise the check repeats next frame.
                int currvalue = (int)m_ListCryStalInfo.m_Scroll.m_fSlider;
                if (currvalue <= 0)
                {
                    m_isRefresh_CryStal = false;
                    showCryStalList();
                    // Past stage 5 the list scrolls so stage current - 4 sits at the top: rows 100
                    // high and stage 8 give (8 - 5) * 100 = 300, putting stage 4 first.
                    if (m_curr_celect > 5)
                    {
                        int listElementSize = (int)(m_ListCryStalInfo.m_fElementSize / 12);
                        int changeTo = (m_curr_celect - 5) * listElementSize;
                        m_ListCryStalInfo.m_Scroll.SetSlider(changeTo, 0, false);
                    }
                }
            }
        }
        // Same deferral for the cell list, which also waits until its slider is at 0 or below.
        if (m_isRefresh_CryStalCell)
        {
            m_isRefresh_CryStalCell_time -= GameRoot.m_fTimeSinceLastFrame;
            if (m_isRefresh_CryStalCell_time <= 0)
            {
                int currvalue = (int)m_ListCryStalCellInfo.m_Scroll.m_fSlider;
                if (currvalue <= 0)
                {
                    m_isRefresh_CryStalCell = false;
                    showCryStalCellList();
                    // Jumps the rebuilt cell list to the selected stage's row: stage 3 with rows
                    // 100 high gives offset 200.
                    int listElementSize = (int)(m_ListCryStalCellInfo.m_fElementSize / 12);
                    int changeTo = (m_curr_celect - 1) * listElementSize;
                    m_ListCryStalCellInfo.m_Scroll.SetSlider(changeTo, 0, false);
                }
            }
        }
        // Each pop entry scales its text up during its first quarter second, holds until its time
        // runs out, then is removed.
        if (m_CryStalImageMove.Count > 0)
        {
            // Keys are copied first because entries are removed from the Hashtable inside the
            // loop.
            ArrayList key = new ArrayList(m_CryStalImageMove.Keys);
            ConfigCrystalCell_ToMove changeInfo = null;
            foreach (UInt32 _k in key)
            { 
				changeInfo = (ConfigCrystalCell_ToMove)m_CryStalImageMove[_k];
                if (changeInfo == null)
                {
                    continue;
                }
                changeInfo.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
                if (changeInfo.m_leftTime <= 0.0f)
                {
                    // On expiry, an entry whose id is not a multiple of 5 (not a stage's fifth
                    // cell) hides its image and leaves its text showing; in both cases the entry
                    // is dropped.
                    if (changeInfo.m_id % 5 != 0)
                    {
                        if (changeInfo.m_image != null)
                        {
                            changeInfo.m_image.SetVisible(false);
                        }
                        changeInfo.m_text.SetVisible(true);
                    }
					m_CryStalImageMove.Remove(_k);
                    continue;
                }
                // Below 1 second left the scale is left where it was, so only the span from 1.25
                // down to 1.0 animates.
                if (changeInfo.m_leftTime < 1.0f)
                    continue;
                // seconds runs from 0 to 0.25 and valueMove from 0 to 1: with 1.15 seconds left,
                // seconds is 0.1 and the scale is 0.4.
                float seconds = 1.25f - changeInfo.m_leftTime;
                float valueMove = seconds * 4;
                // The image rect is rebuilt around its horizontal centre, keeping its bottom edge
                // and growing upward with valueMove.
                if (changeInfo.m_image != null)
                {
                    float x = (changeInfo.m_image.m_Rect.m_fRight + changeInfo.m_image.m_Rect.m_fLeft) / 2;
                    float y = (changeInfo.m_image.m_Rect.m_fBottom + changeInfo.m_image.m_Rect.m_fTop) / 2;
                    UIRect r = new UIRect();
                    r.m_fLeft = x - valueMove * m_width / 2;
                    r.m_fBottom = changeInfo.m_image.m_Rect.m_fBottom;
                    r.m_fTop = changeInfo.m_image.m_Rect.m_fBottom - valueMove * m_hight;
                    r.m_fRight = x + valueMove * m_width / 2;
                    changeInfo.m_image.m_Rect.SetRect(r);
                }
                changeInfo.m_text.SetFontScale(valueMove);
            }
            // Queues a panel mesh rebuild so the new sizes are drawn.
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }

        // After a cell is lit its special effect runs for 1 second; then the cell gets effect 139,
        // the one other lit cells load, and the list is resized.
        if (m_teXiaoLeftTime > 0)
        {
            m_teXiaoLeftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_teXiaoLeftTime <= 0 && m_dianLianObj != null)
            {
                m_teXiaoLeftTime = 0;
                m_dianLianObj.LoadUIEffect(139, 0);
                m_ListCryStalCellInfo.AdjustSize();
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
        }
	}

	/// <summary>
	/// Steps back through the UI stack, excluding the main view, then closes this panel.
	/// </summary>
	private void OnClickClose()
	{
        GameUIManager.skipBackExcludeMain();
		IGameUI<UICrystal>.Close( false );
	}

	/// <summary>
	/// Rebuilds all twelve stage rows, records each row's highlight image by stage number, and
	/// wires icon and highlight clicks to onCryStalClick. It then reselects the current stage,
	/// replacing any earlier selection.
	/// </summary>
	private void showCryStalList()
	{
        m_ListCryStalInfo.Clear( );
        m_CryStalImageSelect.Clear();
        for (int i = 0; i < 12; i++)
		{
			UIList.Element ele = m_ListCryStalInfo.AddLine( 0, false, true, -1 );
			if( ele == null )
				continue;
            UIText cryName = (UIText)ele.m_Collection.GetObject("cryName", UIObject.UIObjectType.Text);
            if (cryName != null)
            {
                cryName.SetText(StringManager.GetString("ECryStalType_" + i));
            }
            UIImage select_sp = (UIImage)ele.m_Collection.GetObject("select_sp", UIObject.UIObjectType.Image);
            if (select_sp != null)
            {
                // Keys are boxed ints 1 to 12, matching the int foreach in
                // setCryStalSelectImageVisible.
                m_CryStalImageSelect.Add((i+1), select_sp);
            }
            UIImage select = (UIImage)ele.m_Collection.GetObject("select", UIObject.UIObjectType.Image);
			UIIcon icon = (UIIcon)ele.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
            if (icon != null)
            {
                // The stage sprite is loaded for stages below the current one, and for every stage
                // once no next config exists; otherwise no sprite is loaded here.
                if (m_ECryStalType_Path[i].Length > 0)
                {
                    int idx = i + 1;
                    if (idx < m_sgz_CurrGet)
                    {
                        icon.Load(m_ECryStalType_Path[i]);
                    }
                    UICryManager.ConfigCrystal Crystal = UICryManager.getCrystalDataById(m_playerGetSgz + 1);
                    if (Crystal== null)
                    {
                        icon.Load(m_ECryStalType_Path[i]);
                    }
                    // idx is declared inside the loop body, so each delegate captures its own
                    // stage number rather than a shared loop value.
                    icon.m_pCallBack = delegate()
                    {
                        onCryStalClick(idx);
                    };
                    if(select != null)
                        select.m_pCallBack = delegate()
                    {
                        onCryStalClick(idx);
                    };
                }
            }
		}
        // Resetting to the current stage also refreshes the tips and arrows for it.
        m_curr_celect = m_sgz_CurrGet;
        setCryStalSelectImageVisible(m_curr_celect);
        m_ListCryStalInfo.AdjustSize();
	}
    /// <summary>
    /// Makes stage idx the selection. It shows only that stage's highlight, scrolls the stage list
    /// to reveal it, and sets the tips, light button and arrows. The callers are checkListActive,
    /// onCryStalClick and the rebuild paths.
    /// </summary>
    private void setCryStalSelectImageVisible(int idx)
    {
        m_curr_celect = idx;
        ArrayList key = new ArrayList(m_CryStalImageSelect.Keys);
        UIImage image = null;
        foreach (int _k in key)
        {
            image = (UIImage)m_CryStalImageSelect[_k];
            if (image == null)
            {
                continue;
            }
            if(idx == _k)
                image.SetVisible(true);
            else
                image.SetVisible(false);
        }
        // Visible rows run from fromIdx to toIdx: rows 100 high, a 400 view and slider 200 give 2
        // to 6, so stage 2 scrolls to 100 (top) and stage 7 scrolls to 300 (stages 4 to 7 in
        // view).
        int listSize = (int)m_ListCryStalInfo.m_fListSize;
        int currValue = (int)m_ListCryStalInfo.m_Scroll.m_fSlider;
        int listElementSize = (int)(m_ListCryStalInfo.m_fElementSize / 12);
        int currvalue = 0;
        int fromIdx = currValue / listElementSize;
        int toIdx = (currValue + listSize) / listElementSize;
        if (idx <= fromIdx)
        {
           currvalue = (idx - 1) * listElementSize;
           m_ListCryStalInfo.m_Scroll.SetSlider(currvalue, 0.2f, false);
        }
        else if (idx > toIdx)
        {
            currvalue = (idx - 4) * listElementSize;
            m_ListCryStalInfo.m_Scroll.SetSlider(currvalue, 0.2f, false);
        }

        // The light button shows only for the current stage while a next config exists; all three
        // tips then show, with tip 2 set to CRYSTAL_TIPS_1.
        if (idx == m_sgz_CurrGet)
        {
            UICryManager.ConfigCrystal Crystal = UICryManager.getCrystalDataById(m_playerGetSgz + 1);
            if (Crystal != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == 2)
                    {
                        m_dianLiangTips[i].SetText(StringManager.GetString("CRYSTAL_TIPS_1"));
                    }
                    m_dianLiangTips[i].SetVisible(true);
                }
                m_dianLiang.SetVisible(true);

                
            }
            else
            {
                // With no next config left, only tip 2 shows (CRYSTAL_TIPS_5 at stage 12,
                // CRYSTAL_TIPS_2 otherwise) and the light button hides.
                for (int i = 0; i < 3; i++)
                {
                    if (i == 2)
                    {
                        if (idx > m_sgz_CurrGet)
                        {
                            m_dianLiangTips[i].SetText(StringManager.GetString("CRYSTAL_TIPS_3"));
                        }
                        else
                        {
							if( idx == 12 )
							{
								m_dianLiangTips[i].SetText( StringManager.GetString( "CRYSTAL_TIPS_5" ) );
							}
							else
							{
								m_dianLiangTips[i].SetText(StringManager.GetString("CRYSTAL_TIPS_2"));
							}
                        }
                        m_dianLiangTips[i].SetVisible(true);
                    }
                    else
                    {
                        m_dianLiangTips[i].SetVisible(false);
                    }
                }
                m_dianLiang.SetVisible(false);
            }
        }
        else 
        {
            // Any other stage shows only tip 2: CRYSTAL_TIPS_3 beyond the current stage,
            // CRYSTAL_TIPS_5 at stage 12, and CRYSTAL_TIPS_2 for earlier stages.
            for (int i = 0; i < 3; i++)
            {
                if (i == 2)
                {
                    if (idx > m_sgz_CurrGet)
                    {
                        m_dianLiangTips[i].SetText(StringManager.GetString("CRYSTAL_TIPS_3"));
                    }
                    else
                    {
						if( idx == 12 )
						{
							m_dianLiangTips[ i ].SetText( StringManager.GetString( "CRYSTAL_TIPS_5" ) );
						}
						else
						{
							m_dianLiangTips[i].SetText(StringManager.GetString("CRYSTAL_TIPS_2"));
						}
                    }
                    m_dianLiangTips[i].SetVisible(true);
                }
                else
                {
                    m_dianLiangTips[i].SetVisible(false);
                }
            }
            m_dianLiang.SetVisible(false);
        }
        // Stage 1 hides the you arrow and stage 12 hides the zou arrow; zou steps the cell list
        // forward and you steps it back.
        if (m_curr_celect == 1)
        {
            m_you.SetVisible(false);
            m_zou.SetVisible(true);
        }
        else if (m_curr_celect == 12)
        {
            m_you.SetVisible(true);
            m_zou.SetVisible(false);
        }
        else
        {
            m_you.SetVisible(true);
            m_zou.SetVisible(true);
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// Ignores a click on the selected stage. Otherwise it moves the cell list to that stage's row,
    /// jumping when the target is more than one stage away and sliding over 0.5 seconds for a
    /// neighbour, then updates the selection.
    /// </summary>
    private void onCryStalClick(int idx)
    {
        if (idx == m_curr_celect)
        {
            return;
        }
        else
        {
            // Offset is row height times stage index: stage 4 with rows 100 high gives 300.
            int listElementSize = (int)(m_ListCryStalCellInfo.m_fElementSize / 12);
            int currvalue = listElementSize * (idx - 1);
            if (Math.Abs(m_curr_celect - idx) > 1)
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(currvalue, 0, false);
            }
            else
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(currvalue, 0.5f, false);
            }
            setCryStalSelectImageVisible(idx);
        }
    }
    /// <summary>
    /// Rebuilds all twelve cell rows and recomputes the four attribute totals from zero while doing
    /// so. With isDianZhan true, the cell equal to m_playerGetSgz gets the just-lit effect and
    /// starts the timer OnUpdate uses to swap it.
    /// </summary>
    private void showCryStalCellList(bool isDianZhan = false)
    {
        m_ListCryStalCellInfo.Clear();
        m_wuFang = 0;
        m_faFang = 0;
        m_shengMing = 0;
        m_gongJie = 0;
        // Totals and the just-lit reference are reset because every row is rebuilt below.
        m_dianLianObj = null;
        for (int idx = 0; idx < 12; idx++)
        {
            // Each stage row uses its own template from m_ECryStal_cellType.
            int Idx = m_ECryStal_cellType[idx];
            UIList.Element ele = m_ListCryStalCellInfo.AddLine(Idx, false, true, -1);
            if (ele == null)
                continue;
            for (int i = 0; i < 5; i++)
            {
                string name = "";
                string info = "";
                // Cell id example: stage index 2 (third stage) and i = 3 give 10000 + 10 + 3 + 1 =
                // 10014.
                int pickId = 10000 + idx * 5 + i + 1;
                UICryManager.ConfigCrystal Crystal = UICryManager.getCrystalDataById((UInt32)pickId);
                if (Crystal != null)
                {
                    info = Crystal.m_info;
                    // Each '+' in the config text starts a new line, so each bonus reads on its
                    // own line.
                    info = info.Replace("+", "\n+");
                }
                // A cell adds to the totals only if its stage is below m_sgz_CurrGet and its id is
                // at or below the last lit id.
                if (idx < m_sgz_CurrGet && pickId <= m_playerGetSgz)
                {
                    string shuxing = "";
                    UInt32 val = 0;
                    // mdef is tested before def because 'mdef' also contains 'def'; after the
                    // prefix is stripped the rest must parse as an unsigned number, or
                    // Convert.ToUInt32 throws.
                    if (Crystal.m_shuxing.Contains("mdef"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("mdef+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_faFang = m_faFang + val;
                    }
                    else if (Crystal.m_shuxing.Contains("def"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("def+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_wuFang = m_wuFang + val;
                    }
                    else if (Crystal.m_shuxing.Contains("maxhp"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("maxhp+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_shengMing = m_shengMing + val;
                    }
                    else if (Crystal.m_shuxing.Contains("atk"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("atk+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_gongJie = m_gongJie + val;
                    }
                }

                // Widgets in a row are named by cell number 0 to 4: shuxing_i, effect_i and
                // icon_i.
                name = "shuxing_" + i.ToString();
                UIText text = (UIText)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
                if (text != null)
                {
                    text.SetText(info);
                }
                name = "effect_" + i.ToString();
                UIObject3D object3d = (UIObject3D)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Object3D);
                if (object3d != null)
                {
                    // The cell's effect object is cleared first; only lit cells load an effect
                    // onto it again below.
                    object3d.Destroy();
                }
                name = "icon_" + i.ToString();
                UIIcon icon = (UIIcon)ele.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                if (icon != null)
                {
                    if (m_ECryStalType2_Path[idx].Length > 0)
                    {
                        // Clicking a cell icon pops that cell's text through onCryStalClickSp.
                        UIText _text = text;
                        icon.m_pCallBack = delegate()
                        {
                            onCryStalClickSp(_text, pickId);
                        };
						// Lit cells load the stage's lit sprite and an effect. The next cell loads
						// the next-cell sprite, and its effect object also triggers the text pop.
						// Later cells keep whatever the template gives them.
						if (pickId <= (int)m_playerGetSgz)
						{
							icon.Load(m_ECryStalType2_Path[idx]);
							// Only during a rebuild after a lit reply does the newest lit cell get
							// effect 156 and the 1 second timer.
							if (pickId == m_playerGetSgz && isDianZhan)
							{
								object3d.LoadUIEffect(156, 0);
								m_dianLianObj = object3d;
								m_teXiaoLeftTime = 1.0f;
							}
							else
								object3d.LoadUIEffect(139, 0);
						}
                        else if (pickId == (int)(m_playerGetSgz + 1))
                        {
                            icon.Load(m_ECryStalType3_Path[idx]);
							object3d.m_pCallBack = delegate()
							{
								onCryStalClickSp(_text, pickId);
							};     
                        }
                    }
                }
            }
            // Each row's stage label image is sj_jie followed by the zero-based stage index.
            UIImage image = (UIImage)ele.m_Collection.GetObject("dijijie", UIObject.UIObjectType.Image);
            image.Load("sj_jie" + idx, false);
        }
        // Every row's own text_shuxing0 to 3 fields get the same plain totals; the panel-level
        // texts below get coloured ones.
        for (int i = 0; i < m_ListCryStalCellInfo.m_ListElement.Count; i++)
        {
            UIList.Element ele = m_ListCryStalCellInfo.m_ListElement[i];
            if (ele == null)
                continue;
            UIText[] shuxing_texts = new UIText[4];
            for (int j = 0; j < 4; j++)
            {
                shuxing_texts[j] = (UIText)ele.m_Collection.GetObject("text_shuxing" + j.ToString(), UIObject.UIObjectType.Text);
            }
            shuxing_texts[0].SetText(StringManager.GetString("DEF") + ": " + m_wuFang.ToString());
            shuxing_texts[1].SetText(StringManager.GetString("MDEF") + ": " + m_faFang.ToString());
            shuxing_texts[2].SetText(StringManager.GetString("MAXHP") + ": " + m_shengMing.ToString());
            shuxing_texts[3].SetText(StringManager.GetString("ATK") + ": " + m_gongJie.ToString());
        }
        UIText[] shuxing_texts_1 = new UIText[4];
        for (int j = 0; j < 4; j++)
        {
            shuxing_texts_1[j] = (UIText)m_uiPanel.GetObject("text_shuxing" + j.ToString(), UIObject.UIObjectType.Text);
        }
        if (shuxing_texts_1[0] != null)
        {
            shuxing_texts_1[0].SetText("#ce9e6bb" + StringManager.GetString("DEF") + ": #C" + m_wuFang.ToString());
        }
        if (shuxing_texts_1[1] != null)
        {
            shuxing_texts_1[1].SetText("#ce9e6bb" + StringManager.GetString("MDEF") + ": #C" + m_faFang.ToString());
        }
        if (shuxing_texts_1[2] != null)
        {
            shuxing_texts_1[2].SetText("#ce9e6bb" + StringManager.GetString("MAXHP") + ": #C" + m_shengMing.ToString());
        }
        if (shuxing_texts_1[3] != null)
        {
            shuxing_texts_1[3].SetText("#ce9e6bb" + StringManager.GetString("ATK") + ": #C" + m_gongJie.ToString());
        }
        m_ListCryStalCellInfo.AdjustSize();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

	/// <summary>
	/// Shows the cell's text and starts a 1.25 second pop for it. If that cell's pop is already
	/// running, the timer restarts instead, so repeated clicks never add a second entry.
	/// </summary>
	private void onCryStalClickSp( UIText text, int idx )
	{
		text.SetVisible( true );
		Boolean find = m_CryStalImageMove.ContainsKey((uint)idx);
		if( find == false )
		{
            ConfigCrystalCell_ToMove cg = new ConfigCrystalCell_ToMove();
			cg.m_image = null;
            cg.m_text = text;
			cg.m_leftTime = 1.25f;
            cg.m_id = (uint)idx;
            m_CryStalImageMove.Add((uint)idx, cg);

		}
		else
		{
			ConfigCrystalCell_ToMove cg = (ConfigCrystalCell_ToMove)m_CryStalImageMove[(uint)idx];
			if( cg != null)
			{
				cg.m_leftTime = 1.25f;
			}
		}
	}

    /// <summary>
    /// Moves the stage list forward one row. A part-scrolled slider goes to the next row boundary,
    /// else one full row on, clamped at the end (m_fElementSize minus view size). With rows 100
    /// high, 130 goes to 200 and 200 goes to 300.
    /// </summary>
    private void  upOnClick()
	{
		int listSize =(int) m_ListCryStalInfo.m_fListSize;
		int currValue = (int)m_ListCryStalInfo.m_Scroll.m_fSlider;
		int listElementSize = (int)(m_ListCryStalInfo.m_fElementSize / 12);
		int mode = currValue % listElementSize;
		if( mode > 0 )
		{
			int changeTo = currValue + listElementSize - mode;
			if( changeTo > m_ListCryStalInfo.m_fElementSize - listSize )
			{
				m_ListCryStalInfo.m_Scroll.SetSlider(m_ListCryStalInfo.m_fElementSize - listSize, 0.2f, false );
			}
			else
			{
				m_ListCryStalInfo.m_Scroll.SetSlider( changeTo, 0.2f, false );
			}
		}
		else
		{
			int changeTo = currValue + listElementSize;
			if( changeTo > m_ListCryStalInfo.m_fElementSize - listSize )
			{
				m_ListCryStalInfo.m_Scroll.SetSlider(m_ListCryStalInfo.m_fElementSize - listSize, 0.2f, false );
			}
			else
			{	
				m_ListCryStalInfo.m_Scroll.SetSlider( changeTo, 0.2f, false );
			}
		}
	}

    /// <summary>
    /// Moves the stage list back. A part-scrolled slider snaps to its row start, else one full row
    /// back, never below 0. With rows 100 high, 130 goes to 100 and 100 goes to 0.
    /// </summary>
    private void downOnClick()
	{
		int listSize =(int) m_ListCryStalInfo.m_fListSize;
		int currValue = (int)m_ListCryStalInfo.m_Scroll.m_fSlider;
		int listElementSize = (int)(m_ListCryStalInfo.m_fElementSize / 12);
		int mode = currValue % listElementSize;
		if( mode > 0 )
		{
			int changeTo = currValue - mode;
			if( changeTo < 0 )
			{
				m_ListCryStalInfo.m_Scroll.SetSlider( 0, 0.2f, false );
			}
			else
			{
				m_ListCryStalInfo.m_Scroll.SetSlider( changeTo, 0.2f, false );
			}
		}
		else
		{
			int changeTo = currValue - listElementSize;
			if( changeTo < 0 )
			{
				m_ListCryStalInfo.m_Scroll.SetSlider( 0, 0.2f, false );
			}
			else
			{	
				m_ListCryStalInfo.m_Scroll.SetSlider( changeTo, 0.2f, false );
			}
		}
	}
    /// <summary>
    /// Same stepping as upOnClick but on the cell list; a step that would pass the end does nothing
    /// instead of clamping.
    /// </summary>
    private void  zouOnClick()
    {
        int listSize = (int)m_ListCryStalCellInfo.m_fListSize;
        int currValue = (int)m_ListCryStalCellInfo.m_Scroll.m_fSlider;
        int listElementSize = (int)(m_ListCryStalCellInfo.m_fElementSize / 12);
        int mode = currValue % listElementSize;
        if (mode > 0)
        {
            int changeTo = currValue + listElementSize - mode;
            if (changeTo > m_ListCryStalCellInfo.m_fElementSize - listSize)
            {
                return;
            }
            else
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(changeTo, 0.2f, false);
            }
        }
        else
        {
            int changeTo = currValue + listElementSize;
            if (changeTo > m_ListCryStalCellInfo.m_fElementSize - listSize)
            {
                return;
            }
            else
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(changeTo, 0.2f, false);
            }
        }
    }
    /// <summary>
    /// Steps the cell list back like downOnClick; a part-scrolled slider clamps at 0, while a full
    /// step below 0 does nothing.
    /// </summary>
    private void youOnClick()
    {
        int listSize = (int)m_ListCryStalCellInfo.m_fListSize;
        int currValue = (int)m_ListCryStalCellInfo.m_Scroll.m_fSlider;
        int listElementSize = (int)(m_ListCryStalCellInfo.m_fElementSize / 12);
        int mode = currValue % listElementSize;
        if (mode > 0)
        {
            int changeTo = currValue - mode;
            if (changeTo < 0)
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(0, 0.2f, false);
            }
            else
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(changeTo, 0.2f, false);
            }
        }
        else
        {
            int changeTo = currValue - listElementSize;
            if (changeTo < 0)
            {
                return;
            }
            else
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(changeTo, 0.2f, false);
            }

        }
    }

    /// <summary>
    /// Runs in 0.01 second steps of accumulated frame time. While the cell list rolls it only marks
    /// a pending move; on the first step after rolling stops it snaps to the nearest row and
    /// selects that stage.
    /// </summary>
    private void checkListActive()
    {
        m_Time += GameRoot.m_fTimeSinceLastFrame;
        if (m_Time < 0.01)
            return;
        int listElementSize = (int)(m_ListCryStalCellInfo.m_fElementSize / 12);
        int currvalue = (int)m_ListCryStalCellInfo.m_Scroll.m_fSlider;
        if (currvalue < 0)
        {
            currvalue = 0;
        }
        // Rounds to the nearest row: rows 100 high and slider 260 give (260 + 50) / 100 = 3, so
        // offset 300 and stage 4.
        int changeTo = ((currvalue + listElementSize/2) / listElementSize) * listElementSize;
        if (!m_ListCryStalCellInfo.m_Scroll.m_bRolling)
        {
            if (m_need_move)
            {
                m_ListCryStalCellInfo.m_Scroll.SetSlider(changeTo, 0.2f, false);
                m_need_move = false;
                int idx = (currvalue + listElementSize / 2) / listElementSize + 1;
                setCryStalSelectImageVisible(idx);
            }
            
        }
        else
        {
            m_need_move = true;
        }
        // Only 0.01 is removed per call, so time left over from a long frame keeps the check
        // running on the following frames.
        m_Time -= 0.01f;
    }


    /// <summary>
    /// Opening view. It builds five stage rows ending at the current stage and a single cell row
    /// for the selected stage, then slides both lists in over 0.5 seconds. Last, it sets the flags
    /// that make OnUpdate build the full lists afterwards.
    /// </summary>
    private void enterTheCrytalToMove()
    {

        m_you.SetVisible(false);
        m_zou.SetVisible(false);
        m_ListCryStalInfo.Clear();
        int from = 0;
        int end = 0;
        // Past stage 5 the window is the five stages ending at the current one: stage 8 gives
        // indexes 3 to 7 (stages 4 to 8); otherwise stages 1 to 5.
        if (m_sgz_CurrGet > 5)
        {
            end = m_sgz_CurrGet;
            from = m_sgz_CurrGet - 5;
        }
        else
        {
            from = 0;
            end = 5;
        }
        for (int i = from; i < end; i++)
        {
            UIList.Element ele = m_ListCryStalInfo.AddLine(0, false, true, -1);
            if (ele == null)
                continue;
            UIText cryName = (UIText)ele.m_Collection.GetObject("cryName", UIObject.UIObjectType.Text);
            if (cryName != null)
            {
                cryName.SetText(StringManager.GetString("ECryStalType_" + i));
            }
            UIImage select = (UIImage)ele.m_Collection.GetObject("select_sp", UIObject.UIObjectType.Image);
            if (select != null)
            {
                // Only the current stage's row shows its highlight; these rows are not recorded in
                // m_CryStalImageSelect.
                if (m_sgz_CurrGet - 1 == i)
                {
                    select.SetVisible(true);
                }
                else
                {
                    select.SetVisible(false);
                }
            }
            UIIcon icon = (UIIcon)ele.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
            if (icon != null)
            {
                if (m_ECryStalType_Path[i].Length > 0)
                {
                    int idx = i + 1;
                    if (idx < m_sgz_CurrGet)
                    {
                        icon.Load(m_ECryStalType_Path[i]);
                    }
                    UICryManager.ConfigCrystal Crystal = UICryManager.getCrystalDataById(m_playerGetSgz + 1);
                    if (Crystal == null)
                    {
                        icon.Load(m_ECryStalType_Path[i]);
                    }
                    icon.m_pCallBack = delegate()
                    {
                        onCryStalClick(idx);
                    };

                }
            }
        }
        m_ListCryStalInfo.AdjustSize();
        int listSize = (int)m_ListCryStalInfo.m_fListSize;
        int currValue = (int)m_ListCryStalInfo.m_Scroll.m_fSlider;
        // Setting the slider one view height back and then animating to the old value makes the
        // list slide in over 0.5 seconds.
        m_ListCryStalInfo.m_Scroll.m_fSlider = currValue - listSize;
        m_ListCryStalInfo.m_Scroll.m_fDestSlider = currValue - listSize;
        m_ListCryStalInfo.m_Scroll.SetSlider(currValue, 0.5f, false);

        m_isRefresh_CryStal = true;

        m_ListCryStalCellInfo.Clear();
 
        // Only the selected stage's row is built; its zero-based index picks the template, sprites
        // and cell ids.
        end = m_curr_celect - 1;
        string name1 = "";
        int Idx1 = m_ECryStal_cellType[end];
        UIList.Element ele1 = m_ListCryStalCellInfo.AddLine(Idx1, false, true, -1);
        if (ele1 != null)
        {
            for (int i = 0; i < 5; i++)
            {
                string info = "";
                // Cell ids for the selected stage: stage 3 (index 2) gives 10011 to 10015.
                int pickId = 10000 + end * 5 + i + 1;
                UICryManager.ConfigCrystal Crystal = UICryManager.getCrystalDataById((UInt32)pickId);
                if (Crystal != null)
                {
                    info = Crystal.m_info;
                    info = info.Replace("+", "\n+");
                }
                name1 = "shuxing_" + i.ToString();
                UIText text = (UIText)ele1.m_Collection.GetObject(name1, UIObject.UIObjectType.Text);
                if (text != null)
                {
                    text.SetText(info);
                }
                name1 = "effect_" + i.ToString();
                UIObject3D object3d = (UIObject3D)ele1.m_Collection.GetObject(name1, UIObject.UIObjectType.Object3D);
                if (object3d != null)
                {
                    object3d.Destroy();
                }
                name1 = "icon_" + i.ToString();
                UIIcon icon = (UIIcon)ele1.m_Collection.GetObject(name1, UIObject.UIObjectType.Icon);
                if (icon != null)
                {
                    if (m_ECryStalType2_Path[end].Length > 0)
                    {
                        UIText _text = text;
                        // Lit cells here get effect 139; the just-lit effect appears only through
                        // showCryStalCellList(true).
                        if (pickId <= (int)m_playerGetSgz)
                        {
                            icon.Load(m_ECryStalType2_Path[end]);
                            object3d.LoadUIEffect(139, 0);
                        }
                        else if (pickId == (int)(m_playerGetSgz + 1))
                        {
                            icon.Load(m_ECryStalType3_Path[end]);
                            object3d.m_pCallBack = delegate()
                            {
                                onCryStalClickSp(_text, pickId);
                            };
                        }
                    }
                }
            }
            UIImage image = (UIImage)ele1.m_Collection.GetObject("dijijie", UIObject.UIObjectType.Image);
            image.Load("sj_jie" + end, false);
            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
        // The single row cannot cover all stages, so FightJiSuan walks every config to fill the
        // totals and the panel texts.
        FightJiSuan();
        for (int i = 0; i < m_ListCryStalCellInfo.m_ListElement.Count; i++)
        {
            UIList.Element ele = m_ListCryStalCellInfo.m_ListElement[i];
            if (ele == null)
                continue;
            UIText[] shuxing_texts = new UIText[4];
            for (int j = 0; j < 4; j++)
            {
                shuxing_texts[j] = (UIText)ele.m_Collection.GetObject("text_shuxing" + j.ToString(), UIObject.UIObjectType.Text);
            }
            shuxing_texts[0].SetText(StringManager.GetString("DEF") + ": " + m_wuFang.ToString());
            shuxing_texts[1].SetText(StringManager.GetString("MDEF") + ": " + m_faFang.ToString());
            shuxing_texts[2].SetText(StringManager.GetString("MAXHP") + ": " + m_shengMing.ToString());
            shuxing_texts[3].SetText(StringManager.GetString("ATK") + ": " + m_gongJie.ToString());
        }
        // Same slide-in for the cell list; its deferred full build is then flagged.
        m_ListCryStalCellInfo.AdjustSize();
        listSize = (int)m_ListCryStalCellInfo.m_fListSize;
        currValue = (int)m_ListCryStalCellInfo.m_Scroll.m_fSlider;
        m_ListCryStalCellInfo.m_Scroll.m_fSlider = currValue - listSize;
        m_ListCryStalCellInfo.m_Scroll.m_fDestSlider = currValue - listSize;
        m_ListCryStalCellInfo.m_Scroll.SetSlider(currValue, 0.5f, false);

        m_isRefresh_CryStalCell = true;
    }

	/// <summary>
	/// Opens the stats popup with the four current totals.
	/// </summary>
	private void shuXingOnClick()
	{
        IGameUI<UICrystalShuXingTips>.Instance(true).showShuXing(m_wuFang, m_faFang, m_shengMing, m_gongJie);
	}

	/// <summary>
	/// Completes guide step 26 when it is the active one, then checks the cost. With more than one
	/// reward entry a chooser opens and no request is sent from here; otherwise the light request
	/// goes out at once.
	/// </summary>
	private void dianLiangOnClick()
	{
        if (GuideManager.GetGuideListID() == 26)
        {
            GuideManager.CompleteGuide(26);
            RoleDuplicate.UpdateGuideList();//完成后续引导
        }
       
		if( m_castCanJuan > m_canjuan )
		{
			TipsManage.ShowTips(StringManager.GetString("CRYSTAL_TIPS_4"),2.0f,false);
			return;
		}
        // Reward entries are type-id-count split on ';'; entries with fewer than three fields are
        // skipped.
        string[] temp = m_awards.Split(';');
        if (temp.Length > 1)
        {
            List<UIGetRewards.RewardInfo> l_data = new List<UIGetRewards.RewardInfo>();
            for (int i = 0; i < temp.Length; i++)
            {
                string[] getInfo = temp[i].Split('-');
                if(getInfo.Length < 3)
                {
                    continue;
                }
                UIGetRewards.RewardInfo getReward = new UIGetRewards.RewardInfo();
                getReward.id = Convert.ToUInt32(getInfo[1]);
                getReward.num = Convert.ToUInt32(getInfo[2]);
                getReward.itemtype = Convert.ToByte(getInfo[0]);
                l_data.Add(getReward);
            }
            List<object> l_data1 = new List<object>();
            // The chooser receives the parsed rewards and an empty second list.
            IGameUI<UISelectOneFromALL>.Instance(true).createChooseView(l_data, UISelectOneFromALLTYPE.UISelectOneFromALLTYPE_CRY, l_data1);
        }
        else
        {
            // Single reward: the request carries the player's level as sgzlevel.
            CS_ForamtionUpSGZPacket up = new CS_ForamtionUpSGZPacket();
            up.sgzlevel = m_needPlayerLevel;
            string[] getInfo1 = temp[0].Split('-');
            // selectpos is 1 when the single entry has all three fields and 0 otherwise.
            if (getInfo1.Length >= 3)
            {
                up.selectpos = 1;
            }
            else
            {
                up.selectpos = 0;
            }
            Network.Send(up);
        } 
	}

	/// <summary>
	/// Handles the lit reply. It first shows the reward, while m_awards and m_dianLiangCry still
	/// describe the cell just lit. It then recomputes progress from the reply's level, as OnCreate
	/// does, and rebuilds both lists.
	/// </summary>
	private void OnUpdateShengJi( GaldevioPacket p )
	{
        SC_PlayerFormationSgzLevel pack = new SC_PlayerFormationSgzLevel(p);
        if (pack != null)
        {
            AudioManager.Play("audio/yinxiao_wupinhecheng.wav.audio", false);
            // A pending chooser pick (from chooseItem) shows only the entry at that index and
            // resets the pick to 10000.
            if (m_selectIdx >= 0 && m_selectIdx != 10000)
            {
                string[] temp = m_awards.Split(';');
                List<UIGetRewards.RewardInfo> l_data = new List<UIGetRewards.RewardInfo>();
                for (int i = 0; i < temp.Length; i++)
                {
                    if (i == m_selectIdx)
                    {
                        string[] getInfo = temp[i].Split('-');
                        if (getInfo.Length < 3)
                        {
                            continue;
                        }
                        UInt32 nId = Convert.ToUInt32(getInfo[1]);
                        UInt32 nNum = Convert.ToUInt32(getInfo[2]);
                        UInt32 itemType = Convert.ToUInt32(getInfo[0]);
                        UIGetRewards.RewardInfo getReward = new UIGetRewards.RewardInfo();
                        getReward.id = nId;
                        getReward.itemtype = Convert.ToByte(itemType);
                        getReward.num = nNum;
                        l_data.Add(getReward);
                    }
                }
                UIGetRewards.ShowResult(l_data);
                m_selectIdx = 10000;
            }
            else
            {
                // With no pick pending, the whole reward string is split on '-' as one
                // type-id-count entry; a partner item opens the partner showcase instead of the
                // reward list.
                string[] getInfo = m_awards.Split('-');
                if (getInfo.Length >= 3)
                {
                    UInt32 nId = Convert.ToUInt32(getInfo[1]);
                    UInt32 nNum = Convert.ToUInt32(getInfo[2]);
                    UInt32 itemType = Convert.ToUInt32(getInfo[0]);
                    Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType, nId);
                    if (pItem != null)
                    {
                        if (pItem.m_Type == Item.ItemType.Partner)
                        {
                            IGameUI<UIShopPartnerShow>.Instance(true).ShowPartner(pItem.m_uID, false);
                        }
                        else
                        {
                            List<UIGetRewards.RewardInfo> l_data = new List<UIGetRewards.RewardInfo>();
                            UIGetRewards.RewardInfo getReward = new UIGetRewards.RewardInfo();
                            getReward.id = nId;
                            getReward.itemtype = Convert.ToByte(itemType);
                            getReward.num = nNum;
                            l_data.Add(getReward);
                            UIGetRewards.ShowResult(l_data);
                        }
                    }
                }
                else
                {
                    // With no parsable reward, the lit cell's config text is shown as a tip with a
                    // space before each '+'.
                    if (m_dianLiangCry != null)
                    {
                        string info = m_dianLiangCry.m_info;
                        info = info.Replace("+", " +");
                        TipsManage.ShowTips(info, 2, false);
                    }
                }
            }
                // Same level lookup as OnCreate, now keyed on the level in the reply.
                m_playerGetSgz = 10000;
                ArrayList key = new ArrayList(m_CryStalData.Keys);
                UICryManager.ConfigCrystal ConfigCrystal1 = null;
                foreach (UInt32 _k in key)
                {
                    ConfigCrystal1 = (UICryManager.ConfigCrystal)m_CryStalData[_k];
                    if (ConfigCrystal1.m_level == pack.sgzlevel)
                    {
                        m_playerGetSgz = ConfigCrystal1.m_id;
                        break;
                    }
                }

                m_needPlayerLevel = pack.sgzlevel;
                // The new level is written back to RoleInfo, so the next OnCreate starts from it.
                RoleInfo.m_sgz = pack.sgzlevel;
                RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40001);
                if (item == null)
                {
                    m_canjuan = 0;
                }
                else
                {
                    m_canjuan = item.m_uCount;
                }
                UICryManager.ConfigCrystal ConfigCrystal2 = UICryManager.getCrystalDataById(m_playerGetSgz + 1);
                if (ConfigCrystal2 != null)
                {
                    m_castCanJuan = ConfigCrystal2.m_need;
                    m_awards = ConfigCrystal2.m_item;
                    m_dianLiangCry = ConfigCrystal2;
					if( m_castCanJuan > m_canjuan )
						m_dianLiangTips[1].SetText( "#cff0000" + m_canjuan.ToString() + "/" + m_castCanJuan );
					else
						m_dianLiangTips[1].SetText( "#cffff00" + m_canjuan.ToString() + "/" + m_castCanJuan );
                }
                else
                {
                    m_castCanJuan = 0;
                }
                // Same stage derivation as OnCreate: id 10012 gives 12 / 5 + 1 = stage 3.
                m_sgz_CurrGet = (int)(m_playerGetSgz % 10000) / 5 + 1;
                if (m_sgz_CurrGet > 12)
                {
                    m_sgz_CurrGet = 12;
                }
                m_curr_celect = m_sgz_CurrGet;
                // Slider positions are saved before each rebuild and restored right after, so the
                // lists do not jump.
                int curr = 0;
                curr = (int)m_ListCryStalInfo.m_Scroll.m_fSlider;
                showCryStalList();
                m_ListCryStalInfo.m_Scroll.SetSlider(curr, 0.0f, false);
                setCryStalSelectImageVisible(m_curr_celect);

                curr = (int)m_ListCryStalCellInfo.m_Scroll.m_fSlider;
                // true marks the newest lit cell for the just-lit effect.
                showCryStalCellList(true);
                m_ListCryStalCellInfo.m_Scroll.SetSlider(curr, 0.0f, false);
                // Returns early when the restored offset already equals the current stage's row;
                // otherwise slides there over 0.2 seconds.
                int listElementSize = (int)(m_ListCryStalCellInfo.m_fElementSize / 12);
                int to = (m_curr_celect - 1) * listElementSize;
                if (curr == to)
                {
                    return;
                }
                m_ListCryStalCellInfo.m_Scroll.SetSlider(to, 0.2f, false);
        }
	}
    /// <summary>
    /// Sends the light request with the 1-based chooser pick as selectpos and keeps it 0-based for
    /// the reply: pick 2 stores 1, so the reply shows entry index 1 of m_awards.
    /// </summary>
    internal void chooseItem(UInt32 idx)
    {
        m_selectIdx = idx - 1;
        CS_ForamtionUpSGZPacket up = new CS_ForamtionUpSGZPacket();
        up.sgzlevel = m_needPlayerLevel;
        up.selectpos = idx;
        Network.Send(up);
    }
    /// <summary>
    /// Adds every lit cell's bonus to the four totals, using the same id scheme and tests as
    /// showCryStalCellList. It then writes the coloured totals to the panel's text_shuxing0 to 3.
    /// </summary>
    internal void FightJiSuan()
    {
        for (int idx = 0; idx < 12; idx++)
        {
            for (int i = 0; i < 5; i++)
            {
                string info = "";
                int pickId = 10000 + idx * 5 + i + 1;
                UICryManager.ConfigCrystal Crystal = UICryManager.getCrystalDataById((UInt32)pickId);
                if (Crystal != null)
                {
                    info = Crystal.m_info;
                    info = info.Replace("+", "\n+");
                }
                if (idx < m_sgz_CurrGet && pickId <= m_playerGetSgz)
                {
                    string shuxing = "";
                    UInt32 val = 0;
                    if (Crystal.m_shuxing.Contains("mdef"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("mdef+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_faFang = m_faFang + val;
                    }
                    else if (Crystal.m_shuxing.Contains("def"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("def+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_wuFang = m_wuFang + val;
                    }
                    else if (Crystal.m_shuxing.Contains("maxhp"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("maxhp+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_shengMing = m_shengMing + val;
                    }
                    else if (Crystal.m_shuxing.Contains("atk"))
                    {
                        shuxing = Crystal.m_shuxing.Replace("atk+", "");
                        val = Convert.ToUInt32(shuxing);
                        m_gongJie = m_gongJie + val;
                    }
                }
            }
        }
		UIText[] shuxing_texts = new UIText[4];
		for( int j = 0 ; j < 4 ; j++ )
		{
			shuxing_texts[j] = (UIText)m_uiPanel.GetObject( "text_shuxing" + j.ToString() , UIObject.UIObjectType.Text );
		}
		shuxing_texts[0].SetText("#ce9e6bb" + StringManager.GetString("DEF") + ": #C" + m_wuFang.ToString());
		shuxing_texts[1].SetText("#ce9e6bb" + StringManager.GetString("MDEF") + ": #C" + m_faFang.ToString());
		shuxing_texts[2].SetText("#ce9e6bb" + StringManager.GetString("MAXHP") + ": #C" + m_shengMing.ToString());
		shuxing_texts[3].SetText("#ce9e6bb" + StringManager.GetString("ATK") + ": #C" + m_gongJie.ToString());
    }
}
