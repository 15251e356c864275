/*
 * Shows a partner collection panel with four camp tabs; each tab lists that camp's partners
 * grouped by quality, an owned/total progress bar, and reward boxes placed along that bar.
 * ShowInfo builds a page: it filters Partner.m_PartnerItem by camp, counts the ids found in
 * RolePartner.m_listRecord, adds one list section per quality through ShowPartnerByQuality (which
 * grows extra rows with AddNewLine), then passes the totals to ShowRewardBox. ShowRewardBox stores
 * those totals so UpdateRewardBox can redraw the boxes later without rebuilding the list. The
 * static tab, scroll position and hidden-quality list outlive the instance; closing resets the
 * first two and OnDestroy clears the third.
 */
using System;
using System.Collections.Generic;
using System.Text;

class UIPartnerTuJian : IGameUI<UIPartnerTuJian>
{
    /// <summary>
    /// Orders partner configs by m_nZiZhi from highest to lowest, because the result of CompareTo
    /// is negated; ShowInfo sorts each quality group with it before display.
    /// </summary>
    class PartnerCompare : IComparer<Partner.Config>
    {
        public int Compare(Partner.Config a, Partner.Config b)
        {
            return -a.m_nZiZhi.CompareTo(b.m_nZiZhi);
        }
    }

    #region 变量

	private UIPanel            m_uiPanel        = null;
    private UIList             m_PartnerList    = null;		    // 伙伴列表
    /// <summary>
    /// Tab buttons and labels, indexed 0 to 3, which matches PageType value minus one.
    /// </summary>
    private UIButton[]         m_btnTypes       = new UIButton[4];
    private UIText[]           m_txtTypes       = new UIText[4];
	
    /// <summary>
    /// Only three tab red dots exist, for the first three camps; the fourth tab has none.
    /// </summary>
    private UIImage[]          m_redImgs        = new UIImage[3];

    private UIProgress         m_proHas         = null;         // 进度条
    private UIText             m_txtHas         = null;
    private UIImage            m_imageCamp      = null;

    /// <summary>
    /// Starts false so the first tab click after the panel is created plays no page-turn sound;
    /// every later click does.
    /// </summary>
    private bool               m_bTableSound    = false;

    /// <summary>
    /// Up to ten reward box slots, each with a matching claim effect and threshold label at the
    /// same index.
    /// </summary>
    private UIButton[]                m_RewardBox     = new UIButton[10];
    private UIObject3D[]             m_effectCanGet   = new UIObject3D[10];
    private UIText[]                 m_getNums       = new UIText[10];
	
    /// <summary>
    /// Static, so the selected tab and list scroll position survive the panel being rebuilt;
    /// OnButtonClose resets both.
    /// </summary>
    private static PageType            m_curSelType     = PageType.E_BEIMENG;
    private static float               m_fListSlider    = 0;
    /// <summary>
    /// Quality values whose list sections ShowPartnerByQuality skips.
    /// </summary>
    private static List<uint>          m_HideQuality    = new List<uint>();
    /// <summary>
    /// Last arguments given to ShowRewardBox, replayed by UpdateRewardBox.
    /// </summary>
    private int					   m_nCampCount = 0;
	private int					   n_nHas = 0;
	private PageType				   m_type = 0;

    internal enum PageType
    {
        E_BEIMENG   = 1,
        E_XIMENG    = 2,
        E_HUAMENG   = 3,
        E_SANMENG   = 4,
    }
    #endregion
	
	#region 初始化
    /// <summary>
    /// 创建
    /// </summary>
    protected override void OnCreate()
    {
        m_bTableSound = false;
        m_uiPanel = UIManager.CreatePanel("ui/uipartnertujian.xml");
        UIButton pBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        if (pBtn != null)
        {
            pBtn.m_pCallBack = OnButtonClose;
        }
        m_PartnerList = (UIList)m_uiPanel.GetObject("listinformation", UIObject.UIObjectType.List);
        m_proHas = (UIProgress)m_uiPanel.GetObject("progress_has", UIObject.UIObjectType.Progress);
        m_txtHas = (UIText)m_uiPanel.GetObject("txt_has", UIObject.UIObjectType.Text);
        m_imageCamp = (UIImage)m_uiPanel.GetObject("image_camp", UIObject.UIObjectType.Image);

        // The loop index is declared outside the loop, so each tab callback captures its own copy
        // in temp; capturing i would make every tab report the final value, 4.
        int i = 0;
        for (; i < 4; ++i)
        {
            int temp = i;
            m_btnTypes[i] = new UIButton();
            m_btnTypes[i] = (UIButton)m_uiPanel.GetObject("btn_type" + i, UIObject.UIObjectType.Button);
            m_btnTypes[i].m_pCallBack = delegate { OnClickType(temp); };
            m_txtTypes[i] = (UIText)m_uiPanel.GetObject("txt_type" + i, UIObject.UIObjectType.Text);

            // Guards the three-element red dot array during the four-tab loop.
            if (i < m_redImgs.Length)
            {
                m_redImgs[i] = (UIImage)m_uiPanel.GetObject("image_red" + i, UIObject.UIObjectType.Image);
            }
        }


        for (i = 0; i < 10; i++)
        {
            m_RewardBox[i] = (UIButton)m_uiPanel.GetObject("image_reward" + i, UIObject.UIObjectType.Button);
            m_effectCanGet[i] = (UIObject3D)m_uiPanel.GetObject("effect_can_get" + i, UIObject.UIObjectType.Object3D);
            m_getNums[i] = (UIText)m_uiPanel.GetObject("txt_getnum" + i, UIObject.UIObjectType.Text);
        }

        // Always opens on the first camp, regardless of the static m_curSelType.
        ShowInfo(PageType.E_BEIMENG);
        ShowRedImg();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {
        m_HideQuality.Clear();
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 帧更新
    /// </summary>
    internal override void OnUpdate()
    {
    }
    #endregion

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    private void OnButtonClose()
    {
        // Reset here, not in OnDestroy, so the next open starts at the first tab and the top of
        // the list.
        m_curSelType = PageType.E_BEIMENG;
        m_fListSlider = 0;
        IGameUI<UIPartnerTuJian>.Close();

        // Refreshes the external menu red dot after closing, since rewards may have been claimed
        // while the panel was open.
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.ePartnerTujian, TujianManager.CheckRed());
    }

    /// <summary>
    /// 点击页卡按钮
    /// </summary>
    private void OnClickType(int index)
    {
        if (m_bTableSound)
        {
            AudioManager.Play("audio/anchu_fanye.wav.audio");
        }
        m_bTableSound = true;
        // Tab index 0..3 maps to PageType 1..4.
        ShowInfo((PageType)(index + 1));
    }

    /// <summary>
    /// Returns an empty string for any value outside the four pages; GetCampName below does the
    /// same.
    /// </summary>
    private string GetTitleName(PageType type)
    {
        switch (type)
        {
            case PageType.E_BEIMENG:
                return "tk_wz_beimengjd";
            case PageType.E_HUAMENG :
                return "tk_wz_huamengjd";
            case PageType.E_XIMENG :
                return "tk_wz_ximengjd";
            case PageType.E_SANMENG :
                return "tk_wz_sanmengjd";
        }
        return "";
    }

    private string GetCampName(PageType type)
    {
        switch (type)
        {
            case PageType.E_BEIMENG:
                return "formation_bei";
            case PageType.E_HUAMENG:
                return "formation_hua";
            case PageType.E_XIMENG:
                return "formation_xi";
            case PageType.E_SANMENG:
                return "formation_san";
        }
        return "";
    }

	/// <summary>
	/// Redraws the boxes with the totals from the last ShowInfo, so it must not run before one has
	/// happened.
	/// </summary>
	internal void UpdateRewardBox()
	{
		ShowRewardBox(m_nCampCount, n_nHas, m_type);
	}

    /// <summary>
    /// Chooses how many boxes to show, places each at its threshold's share of the progress bar,
    /// and sets it to claimed, claimable or locked. nCampCount is the camp's partner total and nHas
    /// the owned count.
    /// </summary>
    private void ShowRewardBox(int nCampCount, int nHas, PageType type)
	{
		m_nCampCount = nCampCount;
		n_nHas = nHas;
		m_type = type;
		
		// The default branch also covers E_SANMENG, so that page uses camp 1's config and claimed
		// list.
		uint camp = 1;
		if (TujianManager.m_BoxData == null){
			return;
		}

        List<uint> list;
	    switch (type)
        {
            case PageType.E_BEIMENG:
                camp = 1;
                list = TujianManager.m_BoxData.list1;
                break;
            case PageType.E_XIMENG:
                camp = 2;
                list = TujianManager.m_BoxData.list2;
                break;
            case PageType.E_HUAMENG :
                camp = 3;
                list = TujianManager.m_BoxData.list3;
                break;
		    default:
                list = TujianManager.m_BoxData.list1;
                break;
        }

		BookBoxConfig.Config config = BookBoxConfig.GetConfig(camp);
		if (config == null)
		{
			return;
		}
		
		// Entries in m_tuufangLvStr are "count-threshold" pairs separated by ';'. The count from
		// the last entry whose threshold nCampCount reaches wins, and the scan stops at the first
		// threshold that is too high. For example, "3-0;5-20" gives 5 boxes when the camp holds 25
		// partners and 3 when it holds 10; 3 is also the result if no entry qualifies.
		int nodeNumb = 3;
		
		string[] nodesNumbArr = config.m_tuufangLvStr.Split(';');
		
		for (int i = 0; i < nodesNumbArr.Length; i++)
		{
			string nodeStr = nodesNumbArr[i];
			
			string[] nums = nodeStr.Split('-');
			
			int jindu = Convert.ToInt32(nums[1]);
			int num = Convert.ToInt32(nums[0]);
			
			if (nCampCount < jindu)
			{
				break;
			}
			nodeNumb = num;
			
		}
		
		// m_awardPoint lists the owned counts needed for each box, separated by '-'; it must hold
		// at least nodeNumb values.
		string[] rewardLvs = config.m_awardPoint.Split('-');
		int[] rewardLvNums = new int[rewardLvs.Length];
		
		for (int i = 0; i < rewardLvs.Length; i++)
		{
			rewardLvNums[i] = Convert.ToInt32(rewardLvs[i]);
		}
		
		// One reward description per box, separated by '&', passed unchanged to the reward popup.
		string[] allRewards = config.m_reward.Split('&');
		
		
		// Hides the unused slots beyond nodeNumb; slots below it are set in the next loop.
		for (int i = nodeNumb; i < m_RewardBox.Length; i++ )
		{
			m_RewardBox[i].SetVisible(false);
			m_effectCanGet[i].SetVisible(false);
            m_getNums[i].SetVisible(false);
		}
		
		
		// Box x positions are measured from the bar's left edge across its initial width. For
		// example, bar x 100, width 400 and threshold 10 of 40 partners give 100 + 0.25 * 400 =
		// 200.
		UnityEngine.Vector2 xy = m_proHas.GetWorldPosition();
		float maxWidth = m_proHas.m_fInitWidth;
		
		for (int i = 0; i < nodeNumb; i++)
		{
			int index = i;
			
			int gotNumb = rewardLvNums[i];
			float percentage = (float)gotNumb / nCampCount;
		
			float nodePosX = xy.x + percentage * maxWidth;
			
			// Box and effect are shifted left by half their width to center them on the threshold;
			// the label is placed at the point itself.
			m_RewardBox[i].SetWorldPosition(nodePosX - m_RewardBox[i].m_fInitWidth / 2, m_RewardBox[i].GetWorldPosition().y);
			m_effectCanGet[i].SetWorldPosition(nodePosX - m_effectCanGet[i].m_fInitWidth / 2, m_effectCanGet[i].GetWorldPosition().y);
			m_getNums[i].SetWorldPosition(nodePosX, m_getNums[i].GetWorldPosition().y);
			
			m_getNums[i].SetText(gotNumb + "/" + nCampCount);
			
			// Claimed takes priority over claimable, and claimable over locked.
			bool isHadGet = IsHadGet(index, list);
			bool canGet1 = nHas >= rewardLvNums[i];
			
			if (isHadGet)
			{
				m_RewardBox[i].SetVisible(true);
				m_effectCanGet[i].SetVisible(false);
				// Index is capped at 3, so boxes from the fourth on share the fourth render name
				// and the fourth reward entry.
				if (index > 3)
				{
					index = 3;
				}
				UIRender rc = UIManager.GetRenderConfig("achievement_baoxiang_kai" + index);
				m_RewardBox[i].SetVisible(true);
				m_RewardBox[i].m_pRender[0] = rc;
				m_RewardBox[i].m_pRender[1] = rc;
				m_RewardBox[i].m_pRender[2] = rc;
				// Claimed and locked boxes pass camp 0 and number 0 to the popup; only the
				// claimable branch passes the real camp and 1-based box number.
				m_RewardBox[i].m_pCallBack = delegate { OnClickRewardBox(allRewards[index], isHadGet, canGet1, 0, 0); };
			}
			else if (canGet1)
			{
				
				int boxEffect = GetBoxGetEffect(i);
				
				// Reloads the effect only when a different one is loaded, so redraws keep the
				// running effect.
				if (m_effectCanGet[i].m_uRenderID != boxEffect)
				{
					m_effectCanGet[i].LoadUIEffect((uint)boxEffect, 0.0f);
				}
				if (index > 3)
				{
					index = 3;
				}
				uint numb = (uint)(i + 1);
				m_effectCanGet[i].m_pCallBack = delegate { OnClickRewardBox(allRewards[index], isHadGet, canGet1, camp, numb); };
				
				// A claimable box is shown only by its effect, which takes the click.
				m_RewardBox[i].SetVisible(false);
				m_effectCanGet[i].SetVisible(true);
			}
			else
			{
				m_effectCanGet[i].SetVisible(false);
				if (index > 3)
				{
					index = 3;
				}
				UIRender rc = UIManager.GetRenderConfig("achievement_baoxiang_guan" + index);
				m_RewardBox[i].SetVisible(true);
				m_RewardBox[i].m_pRender[0] = rc;
				m_RewardBox[i].m_pRender[1] = rc;
				m_RewardBox[i].m_pRender[2] = rc;
				m_RewardBox[i].m_pCallBack = delegate { OnClickRewardBox(allRewards[index], isHadGet, canGet1, 0, 0); };
			}
		}
	}
	
	/// <summary>
	/// The server list holds 1-based box numbers, so box index 0 matches a stored 1.
	/// </summary>
	private bool IsHadGet(int idx, List<uint> severData)
	{
		for (int i = 0; i < severData.Count; ++i)
		{
			if (severData[i] == idx + 1)
			{
				return true;
			}
		}
		return false;
	}
	
	private void OnClickRewardBox(string rewardStr, bool isHadGet, bool canGet, uint idex, uint numb)
	{
		IGameUI<UITujianGetReward>.Instance().ShowUI(rewardStr, isHadGet, canGet, idex, numb);
	}

    internal void ShowInfo(PageType type = PageType.E_BEIMENG)
	{
        // Stored in the static field so the tab survives the panel being rebuilt.
        m_curSelType = type;
        m_imageCamp.Load(GetCampName(m_curSelType), false);
		for (int i = 0; i < 4; ++i)
        {
            // Highlights the selected tab with button state 1, a lighter label color and a 1.2
            // font scale.
            m_btnTypes[i].SetState(((int)m_curSelType - 1) == i ? 1 : 0);
            m_txtTypes[i].SetDefaultColor(((int)m_curSelType - 1) == i ? 0xfffff5db : 0xffd6d1cb);
            m_txtTypes[i].SetFontScale(((int)m_curSelType - 1) == i ? 1.2f : 1.0f);
        }
		
		List<Partner.Config> white = new List<Partner.Config>();
		List<Partner.Config> green = new List<Partner.Config>();
		List<Partner.Config> blue  = new List<Partner.Config>();
		List<Partner.Config> purple= new List<Partner.Config>();
		
		int nWhiteNum = 0;
		int nGreenNum = 0;
		int nBlueNum = 0;
		int nPurpleNum = 0;
		
		Partner.Config pInfo = null;
		// Copies the keys before looping, so the loop does not read the dictionary's keys directly
		// while it fetches items.
		System.Collections.ArrayList keys = new System.Collections.ArrayList(Partner.m_PartnerItem.Keys);
		int n = keys.Count;
		for (int i = 0; i < n; ++i)
		{
			uint uID = Convert.ToUInt32(keys[i]);
			pInfo = Partner.GetPartnerItem(uID);
			// Skips missing configs, exp-type entries and partners from other camps.
			if (pInfo==null || pInfo.m_bExpType || pInfo.m_uCampType != (uint)m_curSelType)
			{
				continue;
			}
			// Only qualities 2 to 5 are grouped; any other quality is excluded from both the list
			// and the totals.
			switch (pInfo.m_uQuality)
			{
				case 2: 
				white.Add(pInfo);
				if (RolePartner.m_listRecord.Contains(uID)) ++nWhiteNum;
				break;
				case 3:
				green.Add(pInfo);
				if (RolePartner.m_listRecord.Contains(uID)) ++nGreenNum;
				break;
				case 4:
				blue.Add(pInfo);
				if (RolePartner.m_listRecord.Contains(uID)) ++nBlueNum;
				break;
			    case 5:
				purple.Add(pInfo);
				if (RolePartner.m_listRecord.Contains(uID)) ++nPurpleNum;
				break;
			}
		}
		
		int nAll = white.Count + green.Count + blue.Count + purple.Count;
		int nHas = nWhiteNum + nGreenNum + nBlueNum + nPurpleNum;
		// The fraction owned, shown both on the progress bar and as "owned/total" text.
		float percent = (float)nHas / nAll;
		m_proHas.SetValue(percent);
		m_txtHas.SetText(nHas + "/" + nAll);

		m_PartnerList.Clear();
		PartnerCompare ppcmp = new PartnerCompare();
		// Sections are added from highest quality (5) down to lowest (2), each sorted with
		// PartnerCompare.
		purple.Sort(ppcmp);
		blue.Sort(ppcmp);
		green.Sort(ppcmp);
		white.Sort(ppcmp);
        ShowPartnerByQuality(purple, 5, nPurpleNum);
        ShowPartnerByQuality(blue, 4, nBlueNum);
        ShowPartnerByQuality(green, 3, nGreenNum);
        ShowPartnerByQuality(white, 2, nWhiteNum);
		m_PartnerList.AdjustSize();
		// Restores the scroll position that OpenPartnerInfo saved.
		m_PartnerList.m_Scroll.SetSlider(m_fListSlider);
	
		// Reward boxes use the camp totals counted above.
		ShowRewardBox(nAll, nHas, type);
	}

    /// <summary>
    /// 显示页卡红点
    /// </summary>
    internal void ShowRedImg()
	{
		m_redImgs[0].SetVisible(TujianManager.CheckSingleRed(PageType.E_BEIMENG));
        m_redImgs[1].SetVisible(TujianManager.CheckSingleRed(PageType.E_XIMENG));
        m_redImgs[2].SetVisible(TujianManager.CheckSingleRed(PageType.E_HUAMENG));
    }

    /// <summary>
    /// 显示某品质英雄
    /// </summary>
    private void ShowPartnerByQuality(List<Partner.Config> listPartner, uint nQuality, int nHasNum)
    {
        // A hidden quality adds no list element at all.
        if (m_HideQuality.Contains(nQuality))
            return;
        UIList.Element e = m_PartnerList.AddLine();
        UIText txtTitle = (UIText)e.m_Collection.GetObject("txt_title", UIObject.UIObjectType.Text);
        txtTitle.SetText(GameCommon.GetQualityColor(StringManager.GetString("PARTNER_QUALITY" + nQuality), nQuality));
		UIText nNum = (UIText)e.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text);
		nNum.SetText("(" + StringManager.GetString("HAS_WORD") + ": " + nHasNum + "/" + listPartner.Count + ")");
		
        // Six icons per row, rounded up: 13 partners need 3 rows and 12 need 2.
        int nLines = listPartner.Count % 6 == 0 ? listPartner.Count / 6 : listPartner.Count / 6 + 1;
        for (int i = 0; i < nLines; ++i )
        {
            // Row 0 comes from the element template; each later row is cloned from the one before
            // it, so rows must be added in order.
            if (i > 0) AddNewLine(e, i);
            for (int j = 0; j < 6; ++j)
            {
                UIIcon iconIcon = (UIIcon)e.m_Collection.GetObject("icon_partner" + (j+i*6), UIObject.UIObjectType.Icon);
                UIText txtName = (UIText)e.m_Collection.GetObject("txt_name" + (j + i * 6), UIObject.UIObjectType.Text);

                // Slots past the end of the list in the last row are hidden.
                if (i*6+j < listPartner.Count)
                {
                    Partner.Config pInfo = listPartner[i * 6 + j];
                    uint uID = pInfo.m_uID;
                    // The callback is attached whether the partner is owned or not, so either kind
                    // can open the info panel.
                    iconIcon.m_pCallBack = delegate { OpenPartnerInfo(pInfo); };
                    // Owned partners get a quality-colored name and an enabled item icon; others
                    // get a grey name and a disabled icon.
                    if (true == RolePartner.m_listRecord.Contains(uID))
                    {
                        txtName.SetText(GameCommon.GetQualityColor(pInfo.m_strName, pInfo.m_uQuality));
                        iconIcon.LoadItem(pInfo, true);
                        iconIcon.SetEnable(true);
                    }
                    else
                    {
                        txtName.SetText("#cababab" + pInfo.m_strName);
                        iconIcon.Load(pInfo.m_strIcon, 1, Item.ItemType.Partner, 0);
                        iconIcon.SetEnable(false);
                    }
                }
                else
                {
                    iconIcon.SetVisible(false);
                    txtName.SetVisible(false);
                }
            }
        }
        // Adds a fixed 70 to the element height after its rows are built.
        e.m_fSize += 70;
    }

    /// <summary>
    /// 添加一行
    /// </summary>
    private void AddNewLine(UIList.Element element, int nLines)
    {
        // Copies the six controls of row nLines-1 into new controls named for row nLines and moves
        // them down by one row height. The offset is taken from the text's bottom edge to the
        // icon's top edge plus a 10 gap; the value from the last column is the one used below.
        if(nLines<1) return;
        float fAddY = 0f;
        for (int j = 0; j < 6; ++j)
        {
            UIIcon iconIcon = (UIIcon)element.m_Collection.GetObject("icon_partner" + (j + (nLines - 1) * 6), UIObject.UIObjectType.Icon);
            UIText txtName2 = (UIText)element.m_Collection.GetObject("txt_name" + (j + (nLines - 1) * 6), UIObject.UIObjectType.Text);
            fAddY = txtName2.m_Rect.m_fBottom - iconIcon.m_Rect.m_fTop + 10;
            UIIcon iconObj = (UIIcon)element.m_Collection.AddObject(iconIcon.m_eType, "icon_partner" + (j + nLines * 6), iconIcon.m_pOwner, iconIcon.m_fDepth, -1);
            UIText txtObj = (UIText)element.m_Collection.AddObject(txtName2.m_eType, "txt_name" + (j + nLines * 6), txtName2.m_pOwner, txtName2.m_fDepth, -1);
            iconObj.m_fInitX = iconIcon.m_fInitX;
            iconObj.m_fInitY = iconIcon.m_fInitY + fAddY;
            iconObj.m_fWidth = iconIcon.m_fWidth;
            iconObj.m_fHeight = iconIcon.m_fHeight;
            iconObj.m_fDepth = iconIcon.m_fDepth;
            iconObj.m_fAnimLength = iconIcon.m_fAnimLength;
            iconObj.m_fAnimAccel = iconIcon.m_fAnimAccel;
            iconObj.m_fAnimX = iconIcon.m_fAnimX;
            iconObj.m_fAnimY = iconIcon.m_fAnimY;
            iconObj.m_Rect.SetRect(iconIcon.m_Rect);
            // Position, size and animation fields are copied before CloneFrom and Initialize are
            // called on the new control.
            iconObj.CloneFrom(iconIcon);
            iconObj.Initialize();
            txtObj.m_fInitX = txtName2.m_fInitX;
            txtObj.m_fInitY = txtName2.m_fInitY + fAddY;
            txtObj.m_fWidth = txtName2.m_fWidth;
            txtObj.m_fHeight = txtName2.m_fHeight;
            txtObj.m_fDepth = txtName2.m_fDepth;
            txtObj.m_fAnimLength = txtName2.m_fAnimLength;
            txtObj.m_fAnimAccel = txtName2.m_fAnimAccel;
            txtObj.m_fAnimX = txtName2.m_fAnimX;
            txtObj.m_fAnimY = txtName2.m_fAnimY;
            txtObj.m_Rect.SetRect(txtName2.m_Rect);
            txtObj.CloneFrom(txtName2);
            txtObj.Initialize();
        }
        // Moves the two background images down and grows the element, so each added row enlarges
        // the section by one row height.
        element.m_Collection.GetObject("nc_tankuangneitop0", UIObject.UIObjectType.Image).m_fInitY += fAddY;
        element.m_Collection.GetObject("nc_tankuangneitop1", UIObject.UIObjectType.Image).m_fInitY += fAddY;
        element.m_fSize += fAddY;
    }
    /// <summary>
    /// 打开人物信息
    /// </summary>
    private void OpenPartnerInfo(Partner.Config pInfo)
    {
        IGameUI<UIPartnerChipInfo2>.Instance().ShowPartnerInfo(pInfo.m_uID);
        // Saves the scroll position so the next ShowInfo can restore it.
        m_fListSlider = m_PartnerList.m_Scroll.m_fSlider;
    }

    /// <summary>
    /// 设置不显示的品质标签
    /// </summary>
    internal static void SetHideQuality(List<uint> listQuality)
    {
        m_HideQuality.Clear();
        m_HideQuality.AddRange(listQuality);
    }
	
	
	/// <summary>
	/// Indices 0 to 2 each get their own effect id; index 3 and every higher index get the same
	/// one.
	/// </summary>
	private int GetBoxGetEffect(int nIdnex)
	{
		switch (nIdnex)
        {
            case 0:
                return 78;
            case 1:
                return 79;
            case 2:
                return 80;

            case 3:
                return 90;
        }
		return 90;
	}
}
