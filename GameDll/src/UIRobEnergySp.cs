/*
 * Runs a panel that lists rivals to rob for a chosen item, with per-row rob buttons, a refresh
 * button on a cooldown and a countdown of the mz time. showRobSp stores the item and sends
 * CS_FabaoMulctRequestList. OnUpdateRobPlayerData rebuilds m_rivalInfo from the reply with non-NPC
 * rivals first, then NPCs, each sorted by descending level. It sets a flag so OnUpdate redraws the
 * list on the next frame. Rob buttons check energy (and for players, the mz time) before sending
 * CS_FabaoMulctStartPk with the rival's reply index plus one. Opening a partner icon closes the
 * panel; its callback reopens it with the saved list, item and scroll position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the rival list, built from a tOneMulct entry. m_pos keeps the entry's index in the
/// server reply so it survives sorting, and m_rival_partner holds partner config IDs.
/// </summary>
internal class rivalInfo
{
    internal string m_rival_name;
    internal uint m_rival_level;
    internal bool m_isNpc = false;
    internal List<uint> m_rival_partner;
    internal int m_pos = 0;
}
internal class UIRobEnergySp : IGameUI<UIRobEnergySp>
{
    protected override void OnCreate()
    {
        // The reply handler and energy event are registered before the layout loads.
        Network.Register((int)PROTOCAL4FABAO.SC_FabaoMulctRequestList, OnUpdateRobPlayerData);

        RegEvent(EventManager.EventType.EnergyChange, OnRefreshJingLi);

        m_uiPanel = UIManager.CreatePanel("ui/uirobenergysp.xml");
        // If the layout or any required widget is missing, creation stops early: the callbacks,
        // the mz text and the money bar are not set up.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uirobenergysp.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_rivalList = (UIList)m_uiPanel.GetObject("rivalList", UIObject.UIObjectType.List);
        m_leftTimeText = (UIText)m_uiPanel.GetObject("leftTime", UIObject.UIObjectType.Text);
        m_huanyipei = (UIButton)m_uiPanel.GetObject("instance_lveduo", UIObject.UIObjectType.Button);
        m_mianZhanTime = (UIText)m_uiPanel.GetObject("mainzhan", UIObject.UIObjectType.Text);

        if (m_closeUi == null || m_huanyipei == null || m_rivalList == null || m_leftTimeText == null || m_mianZhanTime == null)
        {
            Debug.Log("ui/uirobenergysp.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_huanyipei.m_pCallBack = OnClickCharge;

        PartnerAutoInc.AutoIncConfig config = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);
        string tColor = (RoleInfo.m_uStrength == 0 ? "#cff0000" : "#c00f02a");
        string str;
        // With no cooldown pending the refresh label shows and the button is set to state 0;
        // otherwise the seconds left show, for example "5s".
        if (m_leftTimeCount == 0)
        {
            m_leftTimeText.SetText(StringManager.GetString("ROBHUANYIPI"));
            m_huanyipei.SetState(0);
        }
        else
        {
            m_leftTimeText.SetVisible(true);
            str = m_leftTimeCount.ToString();
            m_leftTimeText.SetText(str + "s");
        }


		// Computes and shows the mz time once here; checkAvoidWarLeftTime then counts it down.
		refreshAvoidWarTime();

		List<UIMoneyInfoList.MoneyType> moneyInfoType = new List<UIMoneyInfoList.MoneyType>();
		moneyInfoType.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		moneyInfoType.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
		moneyInfoType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		moneyInfoType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		// Shows the money bar with these four currency types and attaches it to this panel.
		IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(moneyInfoType, 250f, -5f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
		checkAvoidWarLeftTime();
		// m_isRreshList defers drawing to the frame after a reply or a reopen; a nonzero m_dir
		// restores the saved scroll slider.
		if (m_isRreshList)
        {
            m_isRreshList = false;
            showRivalInfo();
            if (m_dir != 0)
            {
                m_rivalList.m_Scroll.SetSlider(m_dir, 0, false);
            }
        }

        // m_addtime collects frame time, and each time it passes one second a whole second is
        // taken from both counters. So a count of 5 reaches 0 in about five seconds even with
        // uneven frames. At 0 the refresh label replaces the seconds and the button returns to
        // state 0.
        m_addtime += GameRoot.m_fTimeSinceLastFrame;

        if (m_addtime > 1 && m_leftTimeCount != 0)
        {
            m_leftTimeCount--;
            m_addtime--;
            if (m_leftTimeCount == 0)
            {
                m_leftTimeText.SetText(StringManager.GetString("ROBHUANYIPI"));
                m_huanyipei.SetState(0);
            }
            else
            {
                m_leftTimeText.SetVisible(true);
                string str = m_leftTimeCount.ToString();
                m_leftTimeText.SetText(str + "s");
            }
        }
    }

	/// <summary>
	/// Treats the mz entry's dnumber as an end time and subtracts the server's current time,
	/// clamped at 0; for example, end 1000 and now 940 give 60. A missing entry or a zero dnumber
	/// gives 0. A positive result shows the localized prefix plus the formatted time; otherwise the
	/// text is cleared.
	/// </summary>
	internal void refreshAvoidWarTime()
	{
		OneComData tOneData = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mz);
		if (tOneData != null)
		{
			m_left_time = 0;
			uint endTime = tOneData.dnumber;

			if (endTime != 0)
			{
				m_left_time = (int)endTime - (int)RoleInfo.getServerTimeNow();
			}
			if (m_left_time < 0)
			{
				m_left_time = 0;
			}
		}
		else
		{
			m_left_time = 0;
		}

		if (m_left_time <= 0)
		{
			m_mianZhanTime.SetText("");
		}
		else
		{
			string time_String = GameCommon.GetTimeStringByNum(m_left_time);
			m_mianZhanTime.SetText(StringManager.GetString("MIANZHANSHENGYUSHIJIAN") +time_String );
		}
		
	}

	/// <summary>
	/// Takes one from m_left_time per accumulated second, using the same carry scheme as the
	/// refresh cooldown. m_addLefttime only advances while time remains, and once the count reaches
	/// 0 the text is cleared and ticking stops.
	/// </summary>
	private void checkAvoidWarLeftTime()
	{
		if (m_left_time <= 0)
		{
			return; 
		}

		m_addLefttime += GameRoot.m_fTimeSinceLastFrame;
		if (m_addLefttime < 1f)
		{
			return;
		}

		m_left_time--;
		if (m_left_time <= 0)
		{
			m_mianZhanTime.SetText("");
		}
		else
		{
			string time_String = GameCommon.GetTimeStringByNum(m_left_time);
			m_mianZhanTime.SetText(StringManager.GetString("MIANZHANSHENGYUSHIJIAN") + time_String);
		}
		m_addLefttime--;

	}

    /// <summary>
    /// During the cooldown a tip is shown instead. Otherwise the list is requested again for the
    /// item stored by showRobSp or CallBackOpen, whose m_spData must be set. The button stays in
    /// state 2 until OnUpdate's cooldown next reaches 0.
    /// </summary>
    private void OnClickCharge()
    {
        if (m_leftTimeCount != 0)
        {
            TipsManage.ShowTips(StringManager.GetString("ROBTIPS_ZHAOJIE"), 2f);
            return;
        }
        Network.Send(new CS_FabaoMulctRequestList() { fabaospid = m_spData.m_Config.m_uID });
        m_huanyipei.SetState(2);
    }

    /// <summary>
    /// If UIEnergy exists, its top money bar is turned off and its red image refreshed. The
    /// one-shot m_BackToLastUI runs and is cleared so it fires once, then this panel closes.
    /// </summary>
    private void OnClickClose()
    {
        if (IGameUI<UIEnergy>.Instance(false) != null)
        {
            IGameUI<UIEnergy>.Instance(false).showTopMoney(false);
            IGameUI<UIEnergy>.Instance(false).showAwardsRedImage();
        }

        if (m_BackToLastUI != null)
        {
            m_BackToLastUI();
            m_BackToLastUI = null;
        }

        IGameUI<UIRobEnergySp>.Close(false);
    }

    internal delegate void BACKTOLASTUI();
    /// <summary>
    /// Static, so it outlives any one instance of this panel; OnClickClose runs it and clears it.
    /// </summary>
    internal static BACKTOLASTUI m_BackToLastUI = null;

    /// <summary>
    /// Stores the item, whose m_Config.m_uID identifies the request, and asks the server for
    /// rivals. The list appears only after OnUpdateRobPlayerData handles the reply. A null item is
    /// ignored.
    /// </summary>
    internal void showRobSp(RoleItem.CommodityItem data)
    {
        if (data == null)
        {
            return;
        }
        m_spData = data;
        Network.Send(new CS_FabaoMulctRequestList() { fabaospid = data.m_Config.m_uID });
    }

    void getrivalInfoFromServer()
    {
    }

    /// <summary>
    /// Rebuilds the list from m_rivalInfo with one template-0 line per rival. data is declared
    /// inside the loop, so each row's delegates capture their own rival and send its m_pos.
    /// </summary>
    void showRivalInfo()
    {
        m_rivalList.Clear();
        for (int i = 0; i < m_rivalInfo.Count; i++)
        {
            rivalInfo data = m_rivalInfo[i];
            UIList.Element element = m_rivalList.AddLine(0);

            string name = "rival_name";
            UIText tName = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
            if (tName != null)
            {
            }

            name = "rival_level";
            UIText level = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
            if (level != null)
            {
                level.SetText(string.Format(StringManager.GetString("LEVEL_JI"), data.m_rival_level.ToString()));
            }

            UIImage gailvimage = (UIImage)element.m_Collection.GetObject("common_message_zs2", UIObject.UIObjectType.Image);

            name = "rival_gailv";
            var gailvText = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
            if (gailvText != null)
            {
                // Non-NPC rivals get HIGH at or above the player's level and HIGHER below it, both
                // with image gailv0. NPCs at or above the player's level get NOMAL with gailv1.
                // NPCs more than 5 levels below get LOW and those within 5 get LOWER, both with
                // gailv2. For a player at level 30, an NPC at 24 gives 29 < 30, so LOW; an NPC at
                // 25 gives 30 >= 30, so LOWER.
                if (!data.m_isNpc)
                {
                    if (data.m_rival_level >= RoleInfo.m_uLevel)
                    {
                        name = StringManager.GetString("HIGH_PROBABILITY");
                        gailvimage.Load("new_lveduo_gailv0", false);
                    }
                    else
                    {
                        name = StringManager.GetString("HIGHER_PROBABILITY");
                        gailvimage.Load("new_lveduo_gailv0", false);
                    }
                }
                else
                {
                    if (data.m_rival_level >= RoleInfo.m_uLevel)
                    {
                        name = StringManager.GetString("NOMAL_PROBABILITY");
                        gailvimage.Load("new_lveduo_gailv1", false);
                    }
                    else if (data.m_rival_level + 5 < RoleInfo.m_uLevel)
                    {
                        name = StringManager.GetString("LOW_PROBABILITY");
                        gailvimage.Load("new_lveduo_gailv2", false);
                    }
                    else if (data.m_rival_level + 5 >= RoleInfo.m_uLevel)
                    {
                        name = StringManager.GetString("LOWER_PROBABILITY");
                        gailvimage.Load("new_lveduo_gailv2", false);
                    }
                }
                gailvText.SetText(name);
            }
            name = "txt_saodang5";
            UIText saodang5 = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
            name = "txt_saodang1";
            UIText saodang1 = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
            //打人按钮
            name = "rob1";
            var btnrob1 = (UIButton)element.m_Collection.GetObject(name, UIObject.UIObjectType.Button);
            if (btnrob1 != null)
            {
                btnrob1.m_pCallBack = delegate()
                {
                    onRobClick(data, (uint)data.m_pos);
                };
            }
            name = "txt_saodang";
            UIText txt_saodang = (UIText)element.m_Collection.GetObject(name, UIObject.UIObjectType.Text);
            name = "rob";
            var btnrob = (UIButton)element.m_Collection.GetObject(name, UIObject.UIObjectType.Button);
            if (btnrob != null)
            {
                btnrob.m_pCallBack = delegate()
                {
                    onRobClick(data, (uint)data.m_pos);
                };
            }
            name = "rob5";

            var btnrob5 = (UIButton)element.m_Collection.GetObject(name, UIObject.UIObjectType.Button);
            if (btnrob5 != null)
            {
                btnrob5.m_pCallBack = delegate()
                {
                    onRob5Click(data, (uint)data.m_pos);
                };
                // rob5 and its text show only for NPC rivals; while guide list 27 or 65 is
                // current, the first row is excluded too. When rob5 shows, rob and txt_saodang
                // also show and rob1 and txt_saodang1 hide; otherwise the reverse.
                bool show = false;
                if (GuideManager.GetGuideListID() == 27 || GuideManager.GetGuideListID() == 65)
                {
                    show = false;
                    if (i != 0)
                    {
                        if (data.m_isNpc)
                        {
                            show = true;
                        }
                        else
                        {
                            show = false;
                        }
                    }
                }
                else
                {
                    if (data.m_isNpc)
                    {
                        show = true;
                    }
                    else
                    {
                        show = false;
                    }
                }
                btnrob5.SetVisible(show);
                if (saodang5 != null)
                {
                    saodang5.SetVisible(show);
                }
                saodang1.SetVisible(!show);
                btnrob1.SetVisible(!show);
                txt_saodang.SetVisible(show);
                btnrob.SetVisible(show);
            }

            // Each partner ID fills the jiangN icon of the same index, and a slot missing from the
            // layout skips that partner. The rival name is written only when filling jiang0,
            // prefixed with that partner's quality color, or with no prefix if the config is
            // missing.
            for (int j = 0; j < data.m_rival_partner.Count; ++j)
            {
                name = "jiang" + j.ToString();
                UIIcon icon = (UIIcon)element.m_Collection.GetObject(name, UIObject.UIObjectType.Icon);
                if (icon != null)
                {
                    Partner.Config pInfo;
                    uint strLevel = data.m_rival_partner[j];
                    uint partnerID = System.Convert.ToUInt32(data.m_rival_partner[j]);
                    pInfo = Partner.GetPartnerItem(partnerID);
                    if (pInfo != null)
                    {
                        icon.Load(pInfo.m_strIcon, pInfo.m_uQuality, Item.ItemType.Partner, 0);
                    }
                    icon.m_pCallBack = delegate()
                    {
                        onIconClick(pInfo);
                    };
                    if (j == 0)
                    {
                        tName.SetText((pInfo != null ? GameCommon.GetQualityColor(pInfo.m_uQuality) : "") + data.m_rival_name);
                    }
                }
            }
        }
        // Refits the list to its new lines and replays the row animation from the next frame.
        m_rivalList.AdjustSize();
        m_rivalList.ResetAnim(5000f, GameRoot.m_uGameFrame + 1);
    }
    /// <summary>
    /// Stops if OpenLimit reports ENUM_OPEN_MYSTERYRIVAL as not open. With under 2 energy the
    /// energy purchase panel opens in both branches and nothing is sent. Otherwise this panel
    /// closes and UIRobEnergySpResult receives the rival's position and the item.
    /// </summary>
    private void onRob5Click(rivalInfo data, uint pos)
    {
        bool isOpen = OpenLimit.TipsLevelOrVipInsufficient((uint)OpenLimit.ENUM_OPEN.ENUM_OPEN_MYSTERYRIVAL);
        if (!isOpen)
        {
            return;
        }
        int Energy = (int)RoleInfo.m_uEnergy;

        if (Energy < 2)
        {
            RoleItem.CommodityItem commodity = RoleItem.GetPlayerCommodity(40002);
            if (commodity != null)
            {
                RoleItem.CommodityItem CurData = m_spData;
                List<rivalInfo> CurrRivalInfo = m_rivalInfo;
                int CurrentListDir = (int)m_rivalList.m_Scroll.m_fSlider;

                IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
                UIBuyItem.m_BackToLastUI = delegate()
                {
                };
            }
            else
            {
                IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
            }
            return;
        }
        IGameUI<UIRobEnergySp>.Close(false);
        IGameUI<UIRobEnergySpResult>.Instance().getRobResultFormServer(pos, m_spData);
    }


    /// <summary>
    /// If guide step renwulveduo02 is current it is finished first, completing guide 65 and
    /// starting list 0, even when data is null.
    /// </summary>
    private void onRobClick(rivalInfo data, uint pos)
    {
        if (GuideManager.IsCurrentGuide("renwulveduo02"))
        {
            GuideManager.CompleteGuide(65);
            GuideManager.StartGuideList(0);
        }
        if (data == null)
        {
            return;
        }
        
        if (RoleInfo.m_uEnergy < 2)
        {
            IGameUI<UIBuyItem>.Instance().showPanelInfo(EItemBuyType.EItemBuyType_ENERGY);
            return;
        }
        // Stored before branching so rob1, either here or later from the confirm callback, sends
        // this position.
        m_robPos = pos;
        if (data.m_isNpc)
        {
            rob1();
        }
        else
        {
            // For player rivals the mz time is recomputed the same way as in refreshAvoidWarTime.
            // If any remains, a two-button confirm is shown and the rob waits for CallBackUse1.
            int tLeftTime = 0;
            OneComData tOneData = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mz);
            if (tOneData != null)
            {
                tLeftTime = 0;
                uint endTime = tOneData.dnumber;

                if (endTime != 0)
                {
                    tLeftTime = (int)endTime - (int)RoleInfo.getServerTimeNow();
                }
                if (tLeftTime < 0)
                {
                    tLeftTime = 0;
                }
            }
            else
            {
                tLeftTime = 0;
            }

            if (tLeftTime > 0)
            {
                string OpenConfirm = string.Format(StringManager.GetString("ROB_AVOID_TIPS"));
                string[] mLeftRightButtonName = { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
                IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(OpenConfirm, mLeftRightButtonName, CallBackUse1, "", false, false, true);
                return;
            }
            rob1();
        }
    }

    /// <summary>
    /// Index 0 is the first listed button, OK, which robs using the stored m_robPos; any other
    /// choice only clears it.
    /// </summary>
    private void CallBackUse1(int btnIdnex)
    {
        if (btnIdnex == 0)
        {
            rob1();
        }
        m_robPos = 0;
    }

    /// <summary>
    /// Records the item ID in UIEnergyBattleManager and sends a one-based position, so rival index
    /// 0 sends pos 1. m_robPos is reset after sending.
    /// </summary>
    private void rob1()
    {
        UIEnergyBattleManager.m_spDataID = m_spData.m_Config.m_uID;
        Network.Send(new CS_FabaoMulctStartPk() { pos = m_robPos + 1 });
        m_robPos = 0;
    }

    /// <summary>
    /// Opens partner info and closes this panel. The item, rival list, scroll slider and m_isFirst
    /// are copied into locals first, so the partner panel's callback can rebuild this panel through
    /// CallBackOpen without a new request.
    /// </summary>
    private void onIconClick(Partner.Config pInfo)
    {
        uint id;
        if (pInfo == null)
        {
            return;
        }
        id = pInfo.m_uID;
        IGameUI<UIPartnerChipInfo2>.Instance(true).ShowPartnerInfo(id);
        var Data = m_spData;
        var rivalInfo = m_rivalInfo;
        var currSelf = (int)m_rivalList.m_Scroll.m_fSlider;
        var first = m_isFirst;
        IGameUI<UIPartnerChipInfo2>.Instance(false).m_pCallBack = delegate()
        {
            CallBackOpen(Data, rivalInfo, currSelf, first);
        };
        IGameUI<UIRobEnergySp>.Close(false);
        
    }

    /// <summary>
    /// Goes through the static Instance, so the state lands on the newly created panel rather than
    /// on this closed one. m_isRreshList makes that panel's next OnUpdate draw the list and apply
    /// m_dir.
    /// </summary>
    void CallBackOpen(RoleItem.CommodityItem Data, List<rivalInfo> rivalInfo, int dir, bool first)
    {
        IGameUI<UIRobEnergySp>.Instance(true);
        IGameUI<UIRobEnergySp>.Instance(false).m_spData = Data;
        IGameUI<UIRobEnergySp>.Instance(false).m_rivalInfo = rivalInfo;
        IGameUI<UIRobEnergySp>.Instance(false).m_dir = dir;
        IGameUI<UIRobEnergySp>.Instance(false).m_isRreshList = true;
        IGameUI<UIRobEnergySp>.Instance(false).m_isFirst = first;
    }

    private void OnUpdateRobPlayerData(GaldevioPacket p)
    {
        SC_FabaoMulctRequestList rPacket = new SC_FabaoMulctRequestList(p);
        if (rPacket != null)
        {
            // Codes 1 to 4 each show their own tip and leave the current list as it was; any other
            // nonzero code shows nothing.
            if (rPacket.errorcode != 0)
            {
                switch (rPacket.errorcode)
                {
                    case 1:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS7"), 2f);
                        break;
                    case 2:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS8"), 2f);
                        break;
                    case 3:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS9"), 2f);
                        break;
                    case 4:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS10"), 2f);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                m_rivalInfo.Clear();
                List<rivalInfo> NormalOfRivals = new List<rivalInfo>();
                List<rivalInfo> NoPublishOfRivals = new List<rivalInfo>();
                for (int i = 0; i < rPacket.mulctlist.Count; i++)
                {
                    tOneMulct mulctDatei = rPacket.mulctlist[i];
                    rivalInfo newRivalInfo = new rivalInfo();
                    newRivalInfo.m_rival_level = mulctDatei.mlevel;
                    newRivalInfo.m_rival_name = mulctDatei.mname;
                    newRivalInfo.m_rival_partner = new List<uint>();
                    newRivalInfo.m_pos = i;
                    for (int j = 0; j < mulctDatei.mpartners.Count; j++)
                    {
                        newRivalInfo.m_rival_partner.Add(mulctDatei.mpartners[j]);
                    }
                    // An mtype above 1 marks an NPC, which goes to NormalOfRivals; anything else
                    // goes to NoPublishOfRivals.
                    if (mulctDatei.mtype > 1)
                    {
                        newRivalInfo.m_isNpc = true;
                        NormalOfRivals.Add(newRivalInfo);
                    }
                    else
                    {
                        newRivalInfo.m_isNpc = false; 
                        NoPublishOfRivals.Add(newRivalInfo);
                    }
                }
                // Non-NPC rivals come first, then NPCs, each sorted by level from high to low. For
                // example, a reply of NPC level 10, player level 20 and NPC level 30 becomes
                // player 20 (pos 1), NPC 30 (pos 2), NPC 10 (pos 0).
                NoPublishOfRivals.Sort(SortFunction);
                m_rivalInfo.AddRange(NoPublishOfRivals);
                NormalOfRivals.Sort(SortFunction);
                m_rivalInfo.AddRange(NormalOfRivals);

                m_isRreshList = true;

                // The first reply after creation only sets m_isFirst; every later reply, such as
                // one from the refresh button, starts a 5-second cooldown and shows "5s". A
                // reopened panel keeps m_isFirst, so its replies start the cooldown.
                if (m_isFirst)
                {
                    m_leftTimeCount = 5;
                    m_addtime = 0;

                    if (m_leftTimeCount == 0)
                    {
                        m_leftTimeText.SetText(StringManager.GetString("ROBHUANYIPI"));
                        m_huanyipei.SetState(0);
                    }
                    else
                    {
                        m_leftTimeText.SetVisible(true);
                        string str = m_leftTimeCount.ToString();
                        m_leftTimeText.SetText(str + "s");
                    }
                }
                else
                {
                    m_isFirst = true;
                }
            }
        }
    }
    /// <summary>
    /// Compares b to a so higher levels sort first. Equal levels return 0, and List.Sort is not
    /// stable, so their relative order may change.
    /// </summary>
    internal int SortFunction(rivalInfo a, rivalInfo b)
    {
        int temp;
        temp = b.m_rival_level.CompareTo(a.m_rival_level);
        return temp;
    }
    private void OnRefreshJingLi()
    {
		PartnerAutoInc.AutoIncConfig config = PartnerAutoInc.GetPartnerAutoInc(PartnerAutoInc.EAutoIncType.eEnergy);
		string tColor = (RoleInfo.m_uStrength == 0 ? "#cff0000" : "#c00f02a");
    }

	private UIPanel m_uiPanel = null;
	private UIButton m_closeUi = null;
	internal UIList m_rivalList = null;
	private UIText m_mianZhanTime = null;

    private UIText m_leftTimeText = null;
    private UIButton m_huanyipei = null;

    private List<rivalInfo> m_rivalInfo = new List<rivalInfo>();

    /// <summary>
    /// Set by a reply or a reopen; OnUpdate clears it and redraws the list.
    /// </summary>
    private bool m_isRreshList = false;
    private RoleItem.CommodityItem m_spData = null;
    /// <summary>
    /// Scroll slider saved before a close and restored after a reopen; 0 leaves the scroll as it
    /// is.
    /// </summary>
    private int m_dir = 0;
    /// <summary>
    /// Refresh cooldown in whole seconds; 0 means the refresh button may be used.
    /// </summary>
    private uint m_leftTimeCount = 0;
    private float m_addtime = 0;
    /// <summary>
    /// False until the first list reply after creation; afterwards replies start the cooldown.
    /// </summary>
    private bool m_isFirst = false;
    /// <summary>
    /// Reply index of the rival being robbed, held from onRobClick until rob1 or CallBackUse1
    /// clears it.
    /// </summary>
    private uint m_robPos = 0;
	/// <summary>
	/// Whole seconds of mz time left, counted down by checkAvoidWarLeftTime.
	/// </summary>
	private int m_left_time = 0;
	private float m_addLefttime = 0f;
}
