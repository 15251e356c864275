/*
 * Runs the guild piece-donation panel: a list of members' open donation requests, a bottom area
 * where the player applies for a request or claims its reward, and a today/history donation
 * ranking. OnCreate builds the panel and looks up its widgets. ShowUIInfo then copies the open
 * data from GuildManager and fills the list, the bottom area and the ranking, in that order.
 * UpdateDonateList applies single-row changes and refreshes the bottom area. OnUpdate runs every
 * frame: it trims the input text, shows or hides the scroll arrows, counts down the player's own
 * request and drops rows that are full or have expired. m_OpenDataMsg must be set before
 * UpdateDownUI, SetToApply or ShowRank run, because they read it without a null check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Protocol;

class GuildDonate : IGameUI<GuildDonate>
{
    /// <summary>
    /// None is the enum default, so m_rankType starts as None and the first ShowRank(Today) is not
    /// skipped by the same-tab check.
    /// </summary>
    private enum RankType
    {
        None,
        Today,
        History,
    }
    /// <summary>
    /// Which ranking tab is shown. It is assigned in ShowRank before SortList is called, because
    /// SortList picks its sort key from it.
    /// </summary>
    RankType m_rankType;

    private UIPanel m_uiPanel = null;
    private UIList m_donateList = null;
    private UIList m_rankList = null;
    private UIButton m_todayBtn = null;
    private UIButton m_historyBtn = null;

    private UIText m_myrankTxt = null;
    private UIText m_myName = null;
    private UIText m_myNum = null;

    private UIEdit m_EditName = null;
    private UIText m_shuruText = null;
    private UIText m_editZishu = null;
    private UIText m_timeTxt = null;
    private UIButton m_donateBtn = null;
    private UIText m_donateBtnTxt = null;

    private UIObject3D m_upEfc = null;
    private UIObject3D m_downEfc = null;


    private UIText m_norankTip = null;
    private UIText m_curapplyText = null;
    private UIText m_myVipText = null;

    private UIImage m_rankImg = null;
    private UIImage m_redImg = null;

    /// <summary>
    /// Copied from GuildManager.m_factionDonateOpenRet in ShowUIInfo. It is null until then, and
    /// ShowUIInfo stops early if the copied value is null.
    /// </summary>
    internal SC_FactionDonateOpenRet m_OpenDataMsg;

   
    /// <summary>
    /// True once the player's own request can be claimed: its close time has passed and it holds at
    /// least one piece, or it has reached its needed count. OnClickGetReward checks this flag, and
    /// OnUpdate stops the countdown once it is set.
    /// </summary>
    private bool m_isCanGetReward = false;
    /// <summary>
    /// The player's own request from GuildManager.GetMineDonateItem. Null means the player has no
    /// active request and the bottom button is in apply mode.
    /// </summary>
    private DonateItem m_mineDonateItem;

    protected override void OnCreate()
    {
        // The panel must exist before any GetObject lookup below, since every widget is read from
        // it.
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_donate.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_uiPanel.SetCallBack("today_btn", OnClickTodayRank);
        m_uiPanel.SetCallBack("history_btn", OnClickHistoryRank);
        
        
        m_upEfc = (UIObject3D)m_uiPanel.GetObject("imgjiantoushang1", UIObject.UIObjectType.Object3D);
        m_downEfc = (UIObject3D)m_uiPanel.GetObject("imgjiantouxia1", UIObject.UIObjectType.Object3D);
        m_donateList = (UIList)m_uiPanel.GetObject("donate_list", UIObject.UIObjectType.List);
        m_rankList = (UIList)m_uiPanel.GetObject("paihang_list", UIObject.UIObjectType.List);
        m_todayBtn = (UIButton)m_uiPanel.GetObject("today_btn", UIObject.UIObjectType.Button);
        m_historyBtn=(UIButton)m_uiPanel.GetObject("history_btn",UIObject.UIObjectType.Button);
        m_myrankTxt = (UIText)m_uiPanel.GetObject("my_rank_txt", UIObject.UIObjectType.Text);
        m_myName = (UIText)m_uiPanel.GetObject("my_name", UIObject.UIObjectType.Text);
        m_myNum = (UIText)m_uiPanel.GetObject("my_donate_num", UIObject.UIObjectType.Text);
        m_EditName = (UIEdit)m_uiPanel.GetObject("shuru", UIObject.UIObjectType.Edit);
        m_editZishu = (UIText)m_uiPanel.GetObject("zishu_text", UIObject.UIObjectType.Text);
        m_timeTxt = (UIText)m_uiPanel.GetObject("time_text", UIObject.UIObjectType.Text);
        m_donateBtn = (UIButton)m_uiPanel.GetObject("donate_btn", UIObject.UIObjectType.Button);
        m_donateBtnTxt = (UIText)m_uiPanel.GetObject("qqjz_text", UIObject.UIObjectType.Text);
        
        m_norankTip = (UIText)m_uiPanel.GetObject("norank_tip", UIObject.UIObjectType.Text);
        m_curapplyText = (UIText)m_uiPanel.GetObject("curapply_text", UIObject.UIObjectType.Text);
        m_shuruText = (UIText)m_uiPanel.GetObject("shuru_text",UIObject.UIObjectType.Text);
        m_myVipText = (UIText)m_uiPanel.GetObject("text_vipzi", UIObject.UIObjectType.Text);
        m_rankImg = (UIImage)m_uiPanel.GetObject("my_rankimg", UIObject.UIObjectType.Image);
        m_redImg = (UIImage)m_uiPanel.GetObject("jz_hongdian", UIObject.UIObjectType.Image);
        // The currency bar is given four money kinds and then parented to this panel.
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        list.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(list, 200);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        // Only the panel is destroyed here; the currency bar is not touched in this method.
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Caps the request text at 20 characters and pushes the cut text back into the visible
        // label. For example, 23 typed characters keep the first 20 and the counter reads "20/20".
        if (m_EditName.m_strInput.Length > 20)
        {
            m_EditName.m_strInput = m_EditName.m_strInput.Substring(0, 20);
            m_shuruText.SetText(m_EditName.m_strInput);
        }


        m_editZishu.SetText(m_EditName.m_strInput.Length + "/20");

        // The arrow effects appear only when the list has more than two rows. At the slider
        // maximum only the down-named effect shows, at zero only the up-named one, and in between
        // both show.
        if (m_donateList.m_ListElement.Count > 2)
        {
            if (m_donateList.m_Scroll.m_fSlider >= m_donateList.m_Scroll.m_fSliderMax)
            {
                m_upEfc.SetVisible(false);
                m_downEfc.SetVisible(true);
			}
            else if (m_donateList.m_Scroll.m_fSlider <= 0)
            {
                m_upEfc.SetVisible(true);
                m_downEfc.SetVisible(false);
			}
            else
            {
                m_upEfc.SetVisible(true);
                m_downEfc.SetVisible(true);
            }
        }
        else
        {
            m_upEfc.SetVisible(false);
            m_downEfc.SetVisible(false);
        }

        // Counts down the player's own request only while it is not yet claimable. Both times are
        // truncated to Int32 before subtracting: a closetime of 1000 and a server time of 940.6
        // give 60 seconds.
        if (m_mineDonateItem != null && !m_isCanGetReward)
        {
            double timeNow = RoleInfo.getServerTimeNow();
            int remindTime = (Int32)m_mineDonateItem.closetime - (Int32)timeNow;
            if (remindTime < 0)
            {
                // The request expired with no pieces received. The player gets a tip, the server
                // is asked to delete it, the local copy is dropped, and the button returns to
                // apply mode. SetToApply nulls m_mineDonateItem, so this branch runs only once.
                if (m_mineDonateItem.curnum <= 0)
                {
                    TipsManage.ShowTips(StringManager.GetString("NOONE_DONATETOU"), 3.5f);
                    CS_FactionDonateCheckDelete req = new CS_FactionDonateCheckDelete();
                    Network.Send(req);
                    GuildManager.DeleteMineDonateData();
                    SetToApply();
                }
                else
                {
                    // The request expired holding pieces, so it becomes claimable and the button
                    // gets its active skin. The label and callback were already set to claim mode
                    // by UpdateDownUI.
                    m_isCanGetReward = true;
                    m_timeTxt.SetVisible(false);
                    m_donateBtn.Load("lvup_button0", "lvup_button1", "lvup_button0");
                }
            }
            else
            {
                m_timeTxt.SetText(StringManager.GetString("GUILD_GETTIMETIP") + GameCommon.GetTimeStringByNum(remindTime));
            }
        }


        // Walks the rows backwards. A row is removed once it is full or its time has run out. The
        // break removes at most one row per frame, so other stale rows are removed on later
        // frames, and rows before a removed one miss their time update for that frame.
        for (int i = m_donateList.m_ListElement.Count - 1; i >= 0; i--)
        {
            double timeNow = RoleInfo.getServerTimeNow();
            DonateItem itemConfig = (DonateItem)m_donateList.m_ListElement[i].m_UserData;
            int remindTime = (Int32)itemConfig.closetime - (Int32)timeNow;
            UIText timeTxt = (UIText)m_donateList.m_ListElement[i].m_Collection.GetObject("time_text", UIObject.UIObjectType.Text);
            if (itemConfig.curnum >= itemConfig.neednum)
            {
                m_donateList.RemoveLine(m_donateList.m_ListElement[i]);
                break;
            }
            else if (remindTime < 0)
            {
                m_donateList.RemoveLine(m_donateList.m_ListElement[i]);
                break;
            }
            timeTxt.SetText(StringManager.GetString("GUILD_APPLYLESSTIME") + GameCommon.GetTimeStringByNum(remindTime));
        }

        // The red dot shows whenever m_redpointDonate is non-zero. OnClickApplyDonate and
        // OnClickClose reset the value 2 back to 0.
        if (GuildManager.m_redpointDonate == 0)
            m_redImg.SetVisible(false);
        else
            m_redImg.SetVisible(true);
    }

    /// <summary>
    /// Clears the claim flag before UpdateDownUI sets it again. If GuildManager holds no data, it
    /// returns and the widgets keep their previous content.
    /// </summary>
    internal void ShowUIInfo()
    {
        m_isCanGetReward = false;
        m_OpenDataMsg = GuildManager.m_factionDonateOpenRet;
        if (m_OpenDataMsg == null)
            return;


        ShowDonateList();
        UpdateDownUI();
        // ShowRank returns at once when the Today tab is already selected, so on a later call of
        // ShowUIInfo the ranking rows stay as they were.
        OnClickTodayRank();
    }


    /// <summary>
    /// Puts the bottom button into apply mode. When today's application count has reached its
    /// maximum, only the skin turns grey; the callback is still OnClickApplyDonate, which then
    /// shows the limit tip.
    /// </summary>
    void SetToApply()
    {
        m_donateBtnTxt.SetText(StringManager.GetString("GUILD_QQZY"));
        m_timeTxt.SetVisible(false);
        m_donateBtn.m_pCallBack = OnClickApplyDonate;
        m_mineDonateItem = null;
        if (m_OpenDataMsg.curApplyNum >= m_OpenDataMsg.maxApplyNum)
        {
            m_donateBtn.Load("lvup_button2", "lvup_button2", "lvup_button2");
        }
        else
        {
            m_donateBtn.Load("lvup_button0", "lvup_button1", "lvup_button0");
        }
    }

    /// <summary>
    /// Shows the applications left over the maximum: a max of 3 with 1 used reads "2/3". With no
    /// own request it switches to apply mode. Otherwise it decides between claimable and pending,
    /// and in both cases wires the button to OnClickGetReward.
    /// </summary>
    internal void UpdateDownUI()
    {
        m_mineDonateItem = GuildManager.GetMineDonateItem();
        m_curapplyText.SetText((m_OpenDataMsg.maxApplyNum - m_OpenDataMsg.curApplyNum) + "/" + m_OpenDataMsg.maxApplyNum);
        if (m_mineDonateItem == null)
        {
            SetToApply();
        }
        else
        {
            // Grey skin by default; the claimable branches below replace it with the active skin.
            m_donateBtn.Load("lvup_button2", "lvup_button2", "lvup_button2");
            double timeNow = RoleInfo.getServerTimeNow();
            int remindTime = (Int32)m_mineDonateItem.closetime - (Int32)timeNow;
            if (remindTime < 0)
            {
                if (m_mineDonateItem.curnum <= 0)
                {
                    TipsManage.ShowTips(StringManager.GetString("NOONE_DONATETOU"), 3.5f);
                    CS_FactionDonateCheckDelete req = new CS_FactionDonateCheckDelete();
                    Network.Send(req);
                    GuildManager.DeleteMineDonateData();
                    SetToApply();
                    // Returning here skips the claim label and callback below, since SetToApply
                    // has already set up apply mode.
                    return;
                }
                m_timeTxt.SetVisible(false);
                m_isCanGetReward = true;
                m_donateBtn.Load("lvup_button0", "lvup_button1", "lvup_button0");
            }
            else
            {
                // A request that is not yet expired but already holds its needed count can be
                // claimed at once. A pending request keeps the countdown visible, and a click
                // shows the error tip.
                if (m_mineDonateItem.curnum >= m_mineDonateItem.neednum)
                {
                    m_timeTxt.SetVisible(false);
                    m_isCanGetReward = true;
                    m_donateBtn.Load("lvup_button0", "lvup_button1", "lvup_button0");
                }
                else
                {
                    m_timeTxt.SetVisible(true);
                    m_isCanGetReward = false;
                }
            }
            m_donateBtnTxt.SetText(StringManager.GetString("GUILD_LQJL"));
            m_donateBtn.m_pCallBack = OnClickGetReward;
        }
    }

    /// <summary>
    /// updateType 0 replaces the row with the same ownerid and removes it if it is now full. Type 1
    /// adds a new row. Type 2 removes the matching row. Any other value only refreshes the bottom
    /// area. m_mineDonateItem is read again first because the change may concern the player's own
    /// request.
    /// </summary>
    internal void UpdateDonateList(int updateType, DonateItem donateitem)
    {
        m_mineDonateItem = GuildManager.GetMineDonateItem();
        if (updateType == 0)
        {
            for (int i = 0; i < m_donateList.m_ListElement.Count; i++)
            {
                DonateItem itemConfig = (DonateItem)m_donateList.m_ListElement[i].m_UserData;
                // Rows are matched by ownerid, and only the first match is changed before the loop
                // breaks.
                if (itemConfig.ownerid == donateitem.ownerid)
                {
                    m_donateList.m_ListElement[i].m_UserData = donateitem;
                    itemConfig = (DonateItem)m_donateList.m_ListElement[i].m_UserData;
                    if (itemConfig.curnum >= itemConfig.neednum)
                    {
                        m_donateList.RemoveLine(m_donateList.m_ListElement[i]);
                    }
                    else
                    {
                        ShowSingleElement(m_donateList.m_ListElement[i]);
                    }
                    break;
                }
            }
        }
        else if (updateType == 1)
        {
            UIList.Element eMeber = m_donateList.AddLine(0, true, true, 0);
            eMeber.m_UserData = donateitem;
            ShowSingleElement(eMeber);
            // Resizes the list after the single added row so that scrolling covers it.
            m_donateList.AdjustSize();
        }
        else if (updateType == 2)
        {
            for (int i = 0; i < m_donateList.m_ListElement.Count; i++)
            {
                DonateItem itemConfig = (DonateItem)m_donateList.m_ListElement[i].m_UserData;
                if (itemConfig.ownerid == donateitem.ownerid)
                {
                    m_donateList.RemoveLine(m_donateList.m_ListElement[i]);
                    break;
                }
            }
        }
        UpdateDownUI();
    }

    /// <summary>
    /// Rebuilds every row from the open data's donatelist and resizes the list once after all rows
    /// are added.
    /// </summary>
    void ShowDonateList()
    {
        m_donateList.Clear();
        for (int i = 0; i < m_OpenDataMsg.donatelist.Count; i++)
        {
            DonateItem itemConfig = m_OpenDataMsg.donatelist[i];
            UIList.Element eMeber = m_donateList.AddLine(0, false, true, -1);
            eMeber.m_UserData = itemConfig;
            ShowSingleElement(eMeber);
        }
        m_donateList.AdjustSize();
    }

    /// <summary>
    /// Fills one row from the DonateItem in its m_UserData and rebinds its three callbacks. It is
    /// called on first build and again when a row's data is replaced, so a row's callbacks always
    /// hold the data from its latest bind.
    /// </summary>
    void ShowSingleElement(UIList.Element elememt)
    {
        DonateItem donateItem = (DonateItem)elememt.m_UserData;
        UIObjectCollection eCollect = elememt.m_Collection;
        UIIcon cardIcon = (UIIcon)eCollect.GetObject("cardicon",UIObject.UIObjectType.Icon);
        UIText requesterName = (UIText)eCollect.GetObject("requester_name", UIObject.UIObjectType.Text);
        UIText requesterWord = (UIText)eCollect.GetObject("requester_word", UIObject.UIObjectType.Text);
        UIButton infoBtn = (UIButton)eCollect.GetObject("info_btn", UIObject.UIObjectType.Button);
        UIProgress progress = (UIProgress)eCollect.GetObject("eprogress", UIObject.UIObjectType.Progress);
        UIText curPieceNum = (UIText)eCollect.GetObject("curpiece_num", UIObject.UIObjectType.Text);

        UIText niyouTxt = (UIText)eCollect.GetObject("niyou_txt", UIObject.UIObjectType.Text);
        UIText niAlreadyJuanTxt = (UIText)eCollect.GetObject("niyijz_txt", UIObject.UIObjectType.Text);
        UIButton donateBtn = (UIButton)eCollect.GetObject("btn_donate", UIObject.UIObjectType.Button);
        UIText donateTxt = (UIText)eCollect.GetObject("jz_text", UIObject.UIObjectType.Text);
        UIText timeTxt = (UIText)eCollect.GetObject("time_text", UIObject.UIObjectType.Text);
        UIImage posImg = (UIImage)eCollect.GetObject("tuanyuanjieji", UIObject.UIObjectType.Image);
        UIImage[] infoImg = new UIImage[3];
        for (int i = 0; i < infoImg.Length; i++)
        {
            infoImg[i] = (UIImage)eCollect.GetObject("my_xinxibg" + i, UIObject.UIObjectType.Image);
        }
        // The player's own request loads a different set of background images, hides the donate
        // button and its text, and shows a localized label in place of the owner name.
        if (donateItem.ownerid == RoleInfo.m_strGuid)
        {
            for (int i = 0; i < infoImg.Length; i++)
                infoImg[i].Load("jz_landi" + i, false);
            donateBtn.SetVisible(false);
            donateTxt.SetVisible(false);
            requesterName.SetText(GameCommon.GetQualityColor(StringManager.GetString("GUILD_APPLYMYNAME"), donateItem.ownercolor));
        }
        else
        {

            for (int i = 0; i < infoImg.Length; i++)
                infoImg[i].Load("jz_huidi" + i, false);
            requesterName.SetText(GameCommon.GetQualityColor(donateItem.ownername, donateItem.ownercolor));
        }

        // facpos values 1 to 3 choose the position badge; any other value loads nothing.
        switch (donateItem.facpos)
        {
            case 1:
                posImg.Load("jz_wz_tuanzhang", false);
                break;
            case 2:
                posImg.Load("jz_wz_futuanzhang", false);
                break;
            case 3:
                posImg.Load("jz_wz_chengyuan", false);
                break;
        }
        // The per-player donation limit depends on the piece's quality. Quality 4 or 5 reads its
        // limit from the config. Any other quality leaves the limit at 0, which makes isTodayFull
        // true because 0 >= 0.
        Item.Config spconfig = Item.GetItem(donateItem.spid);
        uint maxDonateTime = 0;
        switch (spconfig.m_uQuality)
        {
            case 4:
                maxDonateTime = GuildManager.m_DonateCfg.donatetime4;
                break;
            case 5:
                maxDonateTime = GuildManager.m_DonateCfg.donatetime5;
                break;
        }
        uint curDonateTime = 0;
        // Adds up the spnum of every entry that this player has donated to this request. With a
        // limit of 3 and two entries of 1, the row shows "2/3" and is not full.
        for (int i = 0; i < donateItem.donateridlist.Count; i++)
        {
            if (donateItem.donateridlist[i].donaterid == RoleInfo.m_strGuid)
            {
                curDonateTime += donateItem.donateridlist[i].spnum;
            }
        }
        niAlreadyJuanTxt.SetText(StringManager.GetString("GUILD_JUANZENG") + curDonateTime + "/" + maxDonateTime);
        bool isTodayFull = curDonateTime >= maxDonateTime;
        

        requesterWord.SetText(donateItem.applydec);
        // Float division gives the fill ratio: 3 of 10 pieces sets 0.3.
        progress.SetValue((float)donateItem.curnum / donateItem.neednum);
        curPieceNum.SetText(donateItem.curnum + "/" + donateItem.neednum);
        RoleItem.CommodityItem commondity = RoleItem.GetPlayerCommodity(donateItem.spid);
        cardIcon.LoadItem(spconfig);
        if (commondity == null)
        {
            niyouTxt.SetText(StringManager.GetString("GUILD_YONGYOU")+"0");
        }
        else
        {
            niyouTxt.SetText(StringManager.GetString("GUILD_YONGYOU") + commondity.m_uCount);
        }
        // A full row only gets a grey skin. The click still reaches OnClickDonate, which shows the
        // limit tip through isFull.
        if (isTodayFull)
        {
            donateBtn.Load("nc_button2", "nc_button2", "nc_button2");
        }
        // The closures capture donateItem, spconfig and isTodayFull as they are at bind time.
        cardIcon.m_pCallBack = delegate()
        {
            ShowItemInfo(spconfig);
        };
        donateBtn.m_pCallBack = delegate()
        {
            OnClickDonate(donateItem, isTodayFull);
        };
        infoBtn.m_pCallBack = delegate()
        {
            OnClickShowInfo(donateItem);
        };
    }

    /// <summary>
    /// Checks run in order: the player's own request, the per-request limit, then whether the
    /// player owns none of the piece. Only when all three pass is a request sent with the piece id
    /// and the owner id. The UI is not changed here.
    /// </summary>
    void OnClickDonate(DonateItem donateItem,bool isFull)
    {
        if (donateItem.ownerid == RoleInfo.m_strGuid)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILDDONATE_ERR0"), 2f);
            return;
        }
        if (isFull)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILDDONATE_ERR1"), 2f);
            return;
        }
        if (RoleItem.GetPlayerCommodityCount(donateItem.spid) == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILDDONATE_ERR2"), 2f);
            return;
        }
        CS_FactionDonateOther req = new CS_FactionDonateOther();
        req.spid = donateItem.spid;
        req.targetid = donateItem.ownerid;
        Network.Send(req);
    }
    /// <summary>
    /// Asks the server for the donation log of this request's owner.
    /// </summary>
    void OnClickShowInfo(DonateItem donateItem)
    {
        CS_FactionDonateLog req = new CS_FactionDonateLog();
        req.targetid = donateItem.ownerid;
        Network.Send(req);
    }

    /// <summary>
    /// Blocks the action at the daily application limit. A red-dot value of 2 is cleared, then the
    /// piece-choosing panel is opened.
    /// </summary>
    void OnClickApplyDonate()
    {
        if (m_OpenDataMsg.curApplyNum >= m_OpenDataMsg.maxApplyNum)
        {
            TipsManage.ShowTips(StringManager.GetString("TODAYAPPLY_MAXTIP"), 2f);
            return;
        }
        if (GuildManager.m_redpointDonate == 2)
            GuildManager.m_redpointDonate = 0;
        IGameUI<GuildChosePiece>.Instance();
    }

    /// <summary>
    /// A pending request is refused locally with a tip. Otherwise a receive request is sent with no
    /// fields set.
    /// </summary>
    void OnClickGetReward()
    {
        if (!m_isCanGetReward)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILDGETDONATE_ERR0"), 2f);
            return;
        }
        CS_FactionDonateReceive req = new CS_FactionDonateReceive();
        Network.Send(req);
    }

    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem,0,0);
    }

    /// <summary>
    /// Returns the input text as trimmed by the most recent OnUpdate.
    /// </summary>
    internal string GetApplyEditText()
    {
        return m_EditName.m_strInput;
    }

    void OnClickTodayRank()
    {
        ShowRank(RankType.Today);
    }

    void OnClickHistoryRank()
    {
        ShowRank(RankType.History);
    }

    /// <summary>
    /// Switches the ranking tab and rebuilds its rows. Picking the tab already shown does nothing.
    /// </summary>
    void ShowRank(RankType type)
    {
        if (m_rankType == type)
            return;
        // The tab skins are chosen from the previous m_rankType, before it is assigned below. On
        // the first call the value is None, so the else branch runs.
        if (m_rankType == RankType.Today)
        {
            m_todayBtn.Load("jz_biaoqian0", "jz_biaoqian0", "jz_biaoqian0");
            m_historyBtn.Load("jz_biaoqian1", "jz_biaoqian1", "jz_biaoqian1");
        }
        else 
        {
            m_todayBtn.Load("jz_biaoqian1", "jz_biaoqian1", "jz_biaoqian1");
            m_historyBtn.Load("jz_biaoqian0", "jz_biaoqian0", "jz_biaoqian0");
        }
        m_rankType = type;
        m_rankList.Clear();
        // SortList reorders this list in place and returns the same list, so the order stored in
        // m_OpenDataMsg changes too.
        List<DonateSort> sortlist = m_OpenDataMsg.sortlist;
        sortlist = SortList(sortlist);
        // With an empty ranking, only the no-rank tip is shown and the player's own rank fields
        // keep their old values.
        if (sortlist.Count == 0)
        {
            m_norankTip.SetVisible(true);
            return;
        }
        else
        {
            m_norankTip.SetVisible(false);
        }

        DonateSort my = null;
        int index = 0;
        UIObjectCollection eCollect = null;
        for (int i = 0; i < sortlist.Count; i++)
        {
            eCollect = m_rankList.AddLine(0, false, true, -1).m_Collection;
            UIText rankText = (UIText)eCollect.GetObject("rank_num", UIObject.UIObjectType.Text);
            UIImage rankImg = (UIImage)eCollect.GetObject("rank_img", UIObject.UIObjectType.Image);
            UIText name = (UIText)eCollect.GetObject("name_text", UIObject.UIObjectType.Text);
            UIText num = (UIText)eCollect.GetObject("card_num", UIObject.UIObjectType.Text);
            UIText vip = (UIText)eCollect.GetObject("vipshuzi", UIObject.UIObjectType.Text);
            // The first three rows load the images rank_01 to rank_03 and hide the number. Later
            // rows load rank_04 and show the 1-based rank, so i = 4 shows "5".
            if (i <= 2)
            {
                rankImg.Load("rank_0" + (i + 1).ToString(), false);
                rankText.SetVisible(false);
            }
            else
            {
                rankImg.Load("rank_04", false);
                rankText.SetText((i + 1).ToString());
            }
            // The name colour comes from the quality of the partner config looked up by defineid.
            Partner.Config cInfo = Partner.GetPartnerItem(sortlist[i].defineid);
            name.SetText(GameCommon.GetQualityColor(sortlist[i].memname, cInfo.m_uQuality));
            vip.SetText(sortlist[i].vip.ToString());
            if(m_rankType == RankType.Today)
                num.SetText(sortlist[i].curdonate.ToString());   
            else if(m_rankType == RankType.History)
                    num.SetText(sortlist[i].totaldonate.ToString());
            // The player's own entry is matched by name, not by guid. The rank index is kept
            // 1-based.
            if (sortlist[i].memname == RoleInfo.m_strName)
            {
                my = sortlist[i];
                index = i + 1;
            }
        }
        m_rankList.AdjustSize();
        // If the player is not in the list, the own-rank fields keep whatever they showed before.
        if (my != null)
        {
            if (m_rankType == RankType.Today)
                m_myNum.SetText(my.curdonate.ToString());
            else if (m_rankType == RankType.History)
                    m_myNum.SetText(my.totaldonate.ToString());

            m_myName.SetText(GameCommon.GetQualityColor(RoleInfo.m_strName,RoleInfo.m_uQuality));
            m_myVipText.SetText(my.vip.ToString());
            // Ranks above 3 show the number with the generic image. Ranks 1 to 3 load rank_01 to
            // rank_03 and hide the number.
            if (index > 3)
            {
                m_myrankTxt.SetVisible(true);
                m_myrankTxt.SetText(index.ToString());
                m_rankImg.Load("rank_04", false);
            }
            else
            {
                m_myrankTxt.SetVisible(false);
                m_rankImg.Load("rank_0" + index, false);
            }
        }
    }

    /// <summary>
    /// Two exchange-sort passes run for the current tab. The first orders entries by donation
    /// count, descending: curdonate for Today, totaldonate for History. The second swaps only pairs
    /// with equal counts when the earlier one has the lower vip, so ties end in descending vip
    /// order. For example, (5,vip1),(8,vip0),(5,vip3) becomes 8/vip0, 5/vip1, 5/vip3 after the
    /// first pass, then 8/vip0, 5/vip3, 5/vip1 after the second. With RankType.None the list is
    /// returned unchanged.
    /// </summary>
    private List<DonateSort> SortList(List<DonateSort> sortlist)
    {
        if (m_rankType == RankType.Today)
        {
            for (int i = 0; i < sortlist.Count; i++)
            {
                for (int j = i + 1; j < sortlist.Count; j++)
                {
                    if (sortlist[i].curdonate < sortlist[j].curdonate)
                    {
                        DonateSort temp = sortlist[i];
                        sortlist[i] = sortlist[j];
                        sortlist[j] = temp;
                    }
                }
            }
            for (int i = 0; i < sortlist.Count; i++)
            {
                for (int j = i + 1; j < sortlist.Count; j++)
                {
                    if (sortlist[i].curdonate == sortlist[j].curdonate && sortlist[i].vip < sortlist[j].vip)
                    {
                        DonateSort temp = sortlist[i];
                        sortlist[i] = sortlist[j];
                        sortlist[j] = temp;
                    }
                }
            }
        }
        else if (m_rankType == RankType.History)
        {
            for (int i = 0; i < sortlist.Count; i++)
            {
                for (int j = i + 1; j < sortlist.Count; j++)
                {
                    if (sortlist[i].totaldonate < sortlist[j].totaldonate)
                    {
                        DonateSort temp = sortlist[i];
                        sortlist[i] = sortlist[j];
                        sortlist[j] = temp;
                    }
                }
            }
            for (int i = 0; i < sortlist.Count; i++)
            {
                for (int j = i + 1; j < sortlist.Count; j++)
                {
                    if (sortlist[i].totaldonate == sortlist[j].totaldonate && sortlist[i].vip < sortlist[j].vip)
                    {
                        DonateSort temp = sortlist[i];
                        sortlist[i] = sortlist[j];
                        sortlist[j] = temp;
                    }
                }
            }
        }
        return sortlist;
    }

    /// <summary>
    /// Closes the panel first, then clears a red-dot value of 2, as the apply button does.
    /// </summary>
    void OnClickClose()
    {
        IGameUI<GuildDonate>.Close();
        if (GuildManager.m_redpointDonate == 2)
            GuildManager.m_redpointDonate = 0;
    }
}
