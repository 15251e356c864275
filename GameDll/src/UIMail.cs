/*
 * Runs the mail window: it builds the panel, lists one tab's mails in sorted order, and shows the
 * selected mail's details on the right with actions that depend on the mail type. Tab clicks and
 * MailChange events call ShowMail, which sorts the tab's mails and rebuilds the rows. Opening the
 * first row (or a clicked one) goes through ShowLeftMailUI. Button actions send requests to the
 * server. The server's replies come back through OnOneKeyGetBack, ShowGetItem and OnDeleteMail,
 * which patch the rows, the right panel and the tab red dots in place. m_ShowMails, m_MailBtns,
 * m_readImgs and m_getImgs hold one entry per visible row and must stay in step.
 */
using System.Collections.Generic;
using System;

internal class UIMail : IGameUI<UIMail>
{
    /// <summary>
    /// Both delete buttons share OnClickDelete, so whichever one a mail type shows, it deletes
    /// m_curEmailid.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uimail.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
		m_uiPanel.SetCallBack("btn_delete", OnClickDelete);
		m_uiPanel.SetCallBack("btn_delete1", OnClickDelete);
        m_uiPanel.SetCallBack("btn_huifu", OnClickHuiFu);

        MailManager.m_IsOpenMailUI = true;

        m_listMails = (UIList)(m_uiPanel.GetObject("list_mails", UIObject.UIObjectType.List));
        m_listMails.m_pRequestMore = OnClickMore;

        m_listItems = (UIList)(m_uiPanel.GetObject("list_items", UIObject.UIObjectType.List));

        m_txtTitle = (UIText)(m_uiPanel.GetObject("txt_title", UIObject.UIObjectType.Text));
        m_txtLife = (UIText)(m_uiPanel.GetObject("txt_mail_life", UIObject.UIObjectType.Text));
        m_txtDesc = (UIText)(m_uiPanel.GetObject("txt_mail_desc", UIObject.UIObjectType.Text));
        m_tiquTxt = (UIText)(m_uiPanel.GetObject("txt_tiqu", UIObject.UIObjectType.Text));
        m_togoTxt = (UIText)(m_uiPanel.GetObject("txt_goto", UIObject.UIObjectType.Text));

        m_btnTiqu = (UIButton)(m_uiPanel.GetObject("btn_tiqu", UIObject.UIObjectType.Button));
        m_btnTogo = (UIButton)(m_uiPanel.GetObject("btn_goto", UIObject.UIObjectType.Button));

        m_nomailTxt = (UIText)(m_uiPanel.GetObject("txt_nomail_tip", UIObject.UIObjectType.Text));

        m_getMark = (UIImage)(m_uiPanel.GetObject("img_getmark", UIObject.UIObjectType.Image));
        m_fuJian = (UIText)(m_uiPanel.GetObject("txt_fujian", UIObject.UIObjectType.Text));
        m_jtYes = (UIButton)(m_uiPanel.GetObject("btn_yes", UIObject.UIObjectType.Button));
        m_jtNo = (UIButton)(m_uiPanel.GetObject("btn_no", UIObject.UIObjectType.Button));
        m_jtYesTxt = (UIText)(m_uiPanel.GetObject("txt_yes", UIObject.UIObjectType.Text));
        m_jtNoTxt = (UIText)(m_uiPanel.GetObject("txt_no", UIObject.UIObjectType.Text));

        m_deleteBtn = (UIButton)(m_uiPanel.GetObject("btn_delete", UIObject.UIObjectType.Button));
        m_deleteTxt = (UIText)(m_uiPanel.GetObject("txt_delete", UIObject.UIObjectType.Text));
        m_deleteBtn1 = (UIButton)(m_uiPanel.GetObject("btn_delete1", UIObject.UIObjectType.Button));
        m_deleteTxt1 = (UIText)(m_uiPanel.GetObject("txt_delete1", UIObject.UIObjectType.Text));

        m_huifuBtn = (UIButton)(m_uiPanel.GetObject("btn_huifu", UIObject.UIObjectType.Button));
        m_huifuTxt = (UIText)(m_uiPanel.GetObject("txt_huifu", UIObject.UIObjectType.Text));

        m_onekeydelBtn = (UIButton)(m_uiPanel.GetObject("btn_onekeydel", UIObject.UIObjectType.Button));
        m_onekeydelTxt = (UIText)(m_uiPanel.GetObject("txt_onekeydel", UIObject.UIObjectType.Text));
        m_onekeygetBtn = (UIButton)(m_uiPanel.GetObject("btn_onekeyget", UIObject.UIObjectType.Button));
        m_onekeygetTxt = (UIText)(m_uiPanel.GetObject("txt_onekeyget", UIObject.UIObjectType.Text));
        m_onekeygetBtn.m_pCallBack = OnOneKeyGet;
        m_onekeydelBtn.m_pCallBack = OnOneKeyDel;

        // Tab button i maps straight to MailType i, so the button order in the layout must match
        // the enum's first four values.
        for (int i = 0; i < 4; i++)
        {
            // Copied into a per-iteration local so each lambda keeps its own tab; capturing the
            // for-loop variable i directly would make every button see its final value of 4.
            MailManager.MailType type = (MailManager.MailType)i;
            m_btnType[i] = (UIButton)(m_uiPanel.GetObject("btn_shop_type" + i, UIObject.UIObjectType.Button));
            m_btnType[i].m_pCallBack = () => {
                ShowMail(type);
            };

            m_txtType[i] = (UIText)(m_uiPanel.GetObject("txt_shop_type" + i, UIObject.UIObjectType.Text));
            m_btnRed[i] = (UIImage)(m_uiPanel.GetObject("nc_red" + i, UIObject.UIObjectType.Image));
        }

        // Mails are refreshed before the first ShowMail so the default E_ALL tab lists current
        // data, and the event is registered afterwards so later changes redraw whichever tab is
        // selected.
        MailManager.UpdateMails();
        ShowMail();
        RegEvent(EventManager.EventType.MailChange, MailChange);
        UpdateUpRed();
    }

    /// <summary>
    /// Only the panel is destroyed here; the MailManager flag set in OnCreate is left as it is.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Polled every frame: the "more" tip shows only when over 4 mails are listed and the scroll
    /// slider has not reached its maximum, e.g. 6 mails with the list scrolled halfway shows it,
    /// and scrolling to the end hides it.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_ShowMails.Count > 0)
        {
            if (m_ShowMails.Count > 4 && m_listMails.m_Scroll.m_fSlider < m_listMails.m_Scroll.m_fSliderMax)
            {
                m_uiPanel.SetObjectVisible("txt_more_tips", true);
            }
            else
            {
                m_uiPanel.SetObjectVisible("txt_more_tips", false);
            }
        }
        else
        {
            m_uiPanel.SetObjectVisible("txt_more_tips", false);
        }
    }

	/// <summary>
	/// Sends a request with no mail id, covering all mails; the server's reply is handled by
	/// OnOneKeyGetBack.
	/// </summary>
	void OnOneKeyGet()
	{
		CS_OneKeyGetEmailItem EmailItem = new CS_OneKeyGetEmailItem();
		Network.Send(EmailItem);
	}

	void OnOneKeyDel()
	{
		CS_OneKeyDelEmail EmailItem = new CS_OneKeyDelEmail();
		Network.Send(EmailItem);
	}
		
    /// <summary>
    /// After closing, the red dot in the pop menu and the MainTop mail indicator are recomputed
    /// from MailManager, so they reflect mails read or claimed while the window was open;
    /// Instance(false) is checked for null before use.
    /// </summary>
    void OnClickClose()
    {
        Close();
        UIPopOtherMenu.ShowRedDot(UIPopOtherMenu.MenuType.eEmail, MailManager.CheckUnReadMail());
        MailManager.CheckHaveItem();
        if (IGameUI<MainTop>.Instance(false) != null)
        {
            IGameUI<MainTop>.Instance(false).HideMail(MailManager.m_HaveItem);
        }
    }
	void OnClickDelete()
	{
		CS_DelEmail DelEmail = new CS_DelEmail();
		DelEmail.emailid = m_curEmailid;
        Network.Send(DelEmail);
	}
    /// <summary>
    /// If no mail has been selected, the SuggistOne is sent with its default playerid.
    /// </summary>
    void OnClickHuiFu()
    {
        SuggistOne suggist = new SuggistOne();
        if (m_curEmail != null)
        {
            suggist.playerid = m_curEmail.senderguid;
        }
        IGameUI<UIChatPlayerEmail>.Instance().SendEmailInfo(suggist, TIAOZHAN_TYPE.TIAOZHAN_TYPE_NOMAL);
    }
    void OnClickMore()
    {
    }
    /// <summary>
    /// Only mailtype 6 and 7 open another window; any other type just closes the mail window.
    /// </summary>
    void OnClickGoTo(EmailOneItem data)
    {
        if (data.mailtype == 6)
        {
            IGameUI<UIArena>.Instance();
        }
        else if (data.mailtype == 7)
        {
            IGameUI<UIEnergy>.Instance();
        }
        Close();
    }

    /// <summary>
    /// Event handler: redrawing the current tab resets the selection to the first sorted mail,
    /// because ShowMail clears m_curEmailid.
    /// </summary>
    void MailChange()
    {
        ShowMail(m_type);
        UpdateUpRed();
    }
    /// <summary>
    /// Splits mails into those with a reward whose gettype is not 3, which go first, and all
    /// others, which go after. The first group is ordered newest-first and then rearranged so lower
    /// gettype values come before higher ones, e.g. gettypes 2,1,2 become 1,2,2. The second group's
    /// final Sort orders it by ascending gettype.
    /// </summary>
    List<EmailOneItem> SortMail(List<EmailOneItem> showMails)
    {
        List<EmailOneItem> WeiJieShou = new List<EmailOneItem>();
        List<EmailOneItem> YiJieShou = new List<EmailOneItem>();
        for (int i = 0; i < showMails.Count; i++)
        {
            if (showMails[i].reward.Count > 0 && showMails[i].gettype != 3)
            {
                WeiJieShou.Add(showMails[i]);
            }
            else
            {
                YiJieShou.Add(showMails[i]);
            }
        }
        YiJieShou.Sort((EmailOneItem a, EmailOneItem b) => { return -a.sendtime.CompareTo(b.sendtime); });
        // This comparison equals a.gettype.CompareTo(b.gettype), so this sort is by ascending
        // gettype and it sets the final order of this group.
        YiJieShou.Sort((EmailOneItem a, EmailOneItem b) => { return -b.gettype.CompareTo(a.gettype); });
        WeiJieShou.Sort((EmailOneItem a, EmailOneItem b) => { return -a.sendtime.CompareTo(b.sendtime); });
        // Swaps whenever an earlier entry has a larger gettype than a later one, so after each
        // pass position i holds the smallest gettype among the rest.
        for (int i = 0; i < WeiJieShou.Count; i++)
        {
            for (int j = i; j < WeiJieShou.Count; j++)
            {
                if (WeiJieShou[i].gettype > WeiJieShou[j].gettype)
                {
                    EmailOneItem temp = WeiJieShou[i];
                    WeiJieShou[i] = WeiJieShou[j];
                    WeiJieShou[j] = temp;
                }
            }
        }
        for (int i = 0; i < WeiJieShou.Count; i++)
        {
            if (WeiJieShou[i].gettype == 3)
            {
                continue;
            }
            for (int j = i; j < WeiJieShou.Count; j++)
            {
                if (WeiJieShou[j].gettype == 3)
                {
                    continue;
                }
                if (WeiJieShou[i].gettype > WeiJieShou[j].gettype)
                {
                    EmailOneItem temp = WeiJieShou[i];
                    WeiJieShou[i] = WeiJieShou[j];
                    WeiJieShou[j] = temp;
                }
            }
        }
        // Mails with unclaimed rewards are listed above all other mails.
        WeiJieShou.AddRange(YiJieShou);
        return WeiJieShou;
    }
    /// <summary>
    /// Rebuilds the left list for one tab and, through ShowMailItem, opens its first mail. The
    /// previous row buttons and mark images are dropped before new rows are added, so the parallel
    /// lists match the new rows.
    /// </summary>
    internal void ShowMail(MailManager.MailType type = MailManager.MailType.E_ALL)
    {
        m_MailBtns.Clear();
		// Cleared so the ShowLeftMailUI call for the first row does not hit its same-mail early
		// return and skip refreshing the right panel.
		m_curEmailid = "";
        m_type = type;
        for (int i = 0; i < 4; i++)
        {
            // The selected tab gets state 1, the first text colour and a 1.2 font scale; the other
            // tabs get state 0, the second colour and scale 1.
            m_btnType[i].SetState((i == (int)m_type) ? 1 : 0);

            m_txtType[i].SetDefaultColor((i == (int)m_type) ? 0xfffff5db : 0xffd6d1cb);
            m_txtType[i].SetFontScale((i == (int)m_type) ? 1.2f : 1f);
        }

        // The sorted result replaces m_ShowMails, and later lookups by index (OnDeleteMail's
        // showIndex) rely on this sorted order.
        m_ShowMails = MailManager.GetMailsByType(m_type);
        m_ShowMails = SortMail(m_ShowMails);

		m_readImgs.Clear();
		m_getImgs.Clear();

        m_listMails.Clear();

        // Called before the rows are added, so the per-mail visibility set by the first row's
        // ShowLeftMailUI overrides this blanket setting.
        VisibleLeftUI(m_ShowMails.Count <= 0);

		for (int i = 0; i < m_ShowMails.Count; i++)
		{
			m_nShowIndex = i;
            // Guild invite mails use row template 1 and all others template 0.
            int element = m_ShowMails[i].mailtype == (uint)MailManager.MailType.E_INVITE_JUNTUAN ? 1 : 0;
			UIList.Element Element = m_listMails.AddLine(element);
            // The row keeps the email id so OnDeleteMail can find and remove this line later.
            Element.m_UserData = m_ShowMails[i].emailid;
            bool needShow = (i == 0 ? true : false);
            ShowMailItem(Element, m_ShowMails[i], needShow);
		}


        m_listMails.AdjustSize();
        m_listMails.ResetAnim(3000.0f, GameRoot.m_uGameFrame + 1);
        bool bmore = m_nShowIndex < m_ShowMails.Count-1;
        m_uiPanel.SetObjectVisible("txt_more_tips", bmore);
    }
    /// <summary>
    /// Fills one row and records its background button in m_MailBtns and its two mark images in
    /// m_readImgs and m_getImgs. The button's m_UserData holds the email id string, while the
    /// images' m_UserData holds the whole mail object, and the lookups elsewhere cast each one
    /// accordingly.
    /// </summary>
    void ShowMailItem(UIList.Element  element,EmailOneItem mail,bool needShow = false)
    {
        UIText txt_title = (UIText)(element.m_Collection.GetObject("txt_title", UIObject.UIObjectType.Text));
        UIText txt_desc = (UIText)(element.m_Collection.GetObject("txt_desc", UIObject.UIObjectType.Text));
        UIText txt_time = (UIText)(element.m_Collection.GetObject("txt_time", UIObject.UIObjectType.Text));
        UIButton btn_bg = (UIButton)(element.m_Collection.GetObject("btn_bg", UIObject.UIObjectType.Button));
        // The lambda captures this row's mail, so clicking the row opens that mail even after the
        // list is re-sorted.
        btn_bg.m_pCallBack = () => { ShowLeftMailUI(mail); };
        btn_bg.m_UserData = mail.emailid;
        m_MailBtns.Add(btn_bg);

        txt_title.SetText(mail.title);
        txt_time.SetText(GameCommon.ChangeYearMonthDay((int)mail.sendtime));
        txt_desc.SetText(StringManager.GetString("MAIL_SENDER") + mail.sender);

        UIImage readMark = (UIImage)(element.m_Collection.GetObject("img_readmark", UIObject.UIObjectType.Image));
        UIImage getMark = (UIImage)(element.m_Collection.GetObject("img_getmark", UIObject.UIObjectType.Image));
        readMark.m_UserData = mail;
        getMark.m_UserData = mail;
        m_readImgs.Add(readMark);
        m_getImgs.Add(getMark);
        // Hidden first so that mails without rewards, or with a gettype outside 1 to 3, never show
        // the get mark.
        getMark.SetVisible(false);

        readMark.Load("ac_youjian1");
        // gettype 1 gets the other read-mark image; gettype 1 or 2 with rewards shows the get
        // mark, and gettype 3 always hides it.
        switch (mail.gettype)
        {
            case 1:
                readMark.Load("ac_youjian0");
                if (mail.reward.Count > 0)
                {
                    getMark.SetVisible(true);
                }
                break;
            case 2:
                readMark.Load("ac_youjian1");
                if (mail.reward.Count > 0)
                {
                    getMark.SetVisible(true);
                }
                break;
            case 3:
                readMark.Load("ac_youjian1");
                getMark.SetVisible(false);
                break;
            default:
                break;
        }

        if (needShow)
        {
            ShowLeftMailUI(mail);
        }
    }
    /// <summary>
    /// Finds the row marks for the mail by email id and re-applies the same gettype rules as
    /// ShowMailItem. It does nothing if either mark is missing, for example when the mail is not in
    /// the current tab. Unlike ShowMailItem, it does not hide the get mark first, so in the gettype
    /// 1 and 2 cases a mark stays as it was when there is no reward.
    /// </summary>
    void UpdateReadAndGetMark(EmailOneItem mail)
    {
        UIImage readMark = null;
        UIImage getMark = null;
        for (int i = 0; i < m_getImgs.Count; i++)
        {
            EmailOneItem temp = (EmailOneItem)m_getImgs[i].m_UserData;
            string str = temp.emailid;
            if (str == mail.emailid)
            {
                getMark = m_getImgs[i];
                break;
            }
        }
        for (int i = 0; i < m_readImgs.Count; i++)
        {
			EmailOneItem temp = (EmailOneItem)m_readImgs[i].m_UserData;
            string str = temp.emailid;
            if (str == mail.emailid)
            {
                readMark = m_readImgs[i];
                break;
            }
        }
        if (readMark == null || getMark == null)
        {
            return;
        }
        switch (mail.gettype)
        {
            case 1:
                readMark.Load("ac_youjian0");
                if (mail.reward.Count > 0)
                {
                    getMark.SetVisible(true);
                }
                break;
            case 2:
                readMark.Load("ac_youjian1");
                if (mail.reward.Count > 0)
                {
                    getMark.SetVisible(true);
                }
                break;
            case 3:
                readMark.Load("ac_youjian1");
                getMark.SetVisible(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Recomputes the four tab red dots from MailManager's full list, not just the shown tab. A
    /// mail counts when its gettype is 1, or 2 with at least one reward. Each flag, once set, stops
    /// its range from being checked again. Dot 0 lights if any range has one, dot 1 covers
    /// E_PUBLIC..E_NEW_OPEN, dot 2 the fight range, and dot 3 E_LEAGUETASK..E_SPORTS_LIVE.
    /// </summary>
    internal void UpdateUpRed()
    {
        List<EmailOneItem> ShowMails = MailManager.m_MailList;
        bool ishaveunread1 = false;

        bool ishaveunread2 = false;
        bool ishaveunread3 = false;
        bool ishaveunread5 = false;
        for (int i = 0; i < ShowMails.Count; i++)
        {
            uint type = ShowMails[i].mailtype;
            if (!ishaveunread3 && (type >= (uint)MailManager.MailType.E_PUBLIC && type <= (uint)MailManager.MailType.E_NEW_OPEN))
            {
                if (ShowMails[i].gettype==1|| (ShowMails[i].gettype==2 && ShowMails[i].reward.Count>0))
                {
                    ishaveunread3 = true;
                }
            }
            else if (!ishaveunread5 && (type >= (uint)MailManager.MailType.E_FIGHT_ZHANBAO && type <= (uint)MailManager.MailType.E_FIGHT_NVWANG))
            {
                if (ShowMails[i].gettype == 1 || (ShowMails[i].gettype == 2 && ShowMails[i].reward.Count > 0))
                {
                    ishaveunread5 = true;
                }
            }
            else if (!ishaveunread2 && (type >= (uint)MailManager.MailType.E_LEAGUETASK && type <= (uint)MailManager.MailType.E_SPORTS_LIVE))
            {
                if (ShowMails[i].gettype == 1 || (ShowMails[i].gettype == 2 && ShowMails[i].reward.Count > 0))
                {
                    ishaveunread2 = true;
                }
            }
        }
        if (ishaveunread2 || ishaveunread3 ||ishaveunread5)
        {
            ishaveunread1 = true;
        }
        m_btnRed[0].SetVisible(ishaveunread1);
        m_btnRed[1].SetVisible(ishaveunread3);
        m_btnRed[2].SetVisible(ishaveunread5);
        m_btnRed[3].SetVisible(ishaveunread2);
    }
    /// <summary>
    /// Shows one mail in the right panel. Row highlighting is always refreshed, even when the same
    /// mail is clicked again. After that, a repeat click returns early. Otherwise the mail becomes
    /// current, and if its gettype is 1 it is switched to 2 locally with a CS_ReadEmail sent. Every
    /// right-side control is then reset to a default before the mail-type branches show their own
    /// controls.
    /// </summary>
    void ShowLeftMailUI(EmailOneItem mail)
    {
        if (mail == null)
        {
            return;
        }
        for (int j = 0; j < m_MailBtns.Count; j++)
        {
            string emailid = (string)m_MailBtns[j].m_UserData;
            if (emailid == mail.emailid)
            {
                m_MailBtns[j].Load("ac_youanniu1", "ac_youanniu1", "ac_youanniu1");
            }
            else
            {
                m_MailBtns[j].Load("ac_youanniu0", "ac_youanniu0", "ac_youanniu0");
            }
        }


        // Reached after the highlight loop so a repeat click keeps the highlight, but skips the
        // read request and panel rebuild.
        if (m_curEmailid == mail.emailid)
        {
            return;
        }
        m_curEmailid = mail.emailid;
        m_curEmail = mail;
        if (mail.gettype == 1)
        {
            // Changed locally before the server answers, so UpdateReadAndGetMark and UpdateUpRed
            // below already see the mail as gettype 2.
            mail.gettype = 2;
            CS_ReadEmail read = new CS_ReadEmail();
            read.emailid = mail.emailid;
            Network.Send(read);
        }

        UpdateReadAndGetMark(mail);

        m_togoTxt.SetVisible(false);
        m_btnTogo.SetVisible(false);

        m_jtYes.SetVisible(false);
        m_jtNo.SetVisible(false);
        m_jtYesTxt.SetVisible(false);
        m_jtNoTxt.SetVisible(false);

        m_listItems.SetVisible(false);
        m_getMark.SetVisible(false);
        m_fuJian.SetVisible(false);
        m_btnTiqu.SetVisible(false);
        m_tiquTxt.SetVisible(false);
        // Default: the first delete button is visible and every action control is hidden; the
        // fight-range and E_SHIELD_PLAYER branches keep this delete button.
        m_deleteBtn.SetVisible(true);
        m_deleteTxt.SetVisible(true);
        m_deleteBtn1.SetVisible(false);
        m_deleteTxt1.SetVisible(false);
        m_huifuBtn.SetVisible(false);
        m_huifuTxt.SetVisible(false);
        m_txtTitle.SetText(mail.title);
        m_txtDesc.SetText(mail.desc);
        // The time shown is endtime minus sendtime, an unsigned difference, formatted by
        // GetMailTime.
        m_txtLife.SetText(GetMailTime(mail.endtime - mail.sendtime));

        if (mail.mailtype >= (uint)MailManager.MailType.E_PUBLIC && mail.mailtype <= (uint)MailManager.MailType.E_NEW_OPEN)
        {
            // Only an unclaimed reward (rewards present and gettype not 3) shows the reward list
            // and claim button; in that state neither delete button is shown.
            if (mail.reward.Count > 0 && mail.gettype != 3)
            {
                m_deleteBtn.SetVisible(false);
                m_deleteTxt.SetVisible(false);
                m_deleteBtn1.SetVisible(false);
                m_deleteTxt1.SetVisible(false);

                m_btnTiqu.SetVisible(true);
                m_tiquTxt.SetVisible(true);
                m_listItems.SetVisible(true);
                m_getMark.SetVisible(true);
                m_fuJian.SetVisible(true);
                m_listItems.Clear();
                for (int i = 0; i < mail.reward.Count; i++)
                {
                    UIList.Element Element = m_listItems.AddLine(0);
                    UIText txt = (UIText)(Element.m_Collection.GetObject("icon_itemnum", UIObject.UIObjectType.Text));
                    UIIcon icon = (UIIcon)(Element.m_Collection.GetObject("icon_itemicon", UIObject.UIObjectType.Icon));
                    txt.SetText("x" + mail.reward[i].count);
					// Rewards whose config is not found still get a row with the count, but no
					// icon or click callback.
					Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)mail.reward[i].RewardType,mail.reward[i].defineid);
                    if (rewardItem != null)
                    {
                        icon.LoadItem(rewardItem);
                        // rewardItem is declared inside the loop, so each icon's lambda keeps its
                        // own item.
                        icon.m_pCallBack = () =>
                        {
							ShowItemInfo(rewardItem);
                        };
                    }
                }
                // Reassigned on every open; OnClickTiqu reads m_curEmailid at click time rather
                // than capturing this mail.
                m_btnTiqu.m_pCallBack = () =>
                {
                    OnClickTiqu();
                };
                m_listItems.AdjustSize();
            }
            else
            {
                m_deleteBtn.SetVisible(false);
                m_deleteTxt.SetVisible(false);
                m_deleteBtn1.SetVisible(true);
                m_deleteTxt1.SetVisible(true);
            }
        }
        else if (mail.mailtype >= (uint)MailManager.MailType.E_FIGHT_ZHANBAO && mail.mailtype <= (uint)MailManager.MailType.E_FIGHT_NVWANG)
        {
            m_togoTxt.SetVisible(true);
            m_btnTogo.SetVisible(true);
            m_btnTogo.m_pCallBack = () => { OnClickGoTo(mail); };
            if (mail.mailtype == 6)
            {
                m_togoTxt.SetText(StringManager.GetString("ARENA"));
            }
            else if (mail.mailtype == 7)
            {
                m_togoTxt.SetText(StringManager.GetString("ENERGY_ROB"));
            }
        }
        else if (mail.mailtype == (uint)MailManager.MailType.E_SHIELD_PLAYER)
        {
            m_huifuBtn.SetVisible(true);
            m_huifuTxt.SetVisible(true);
        }
        else if (mail.mailtype == (uint)MailManager.MailType.E_INVITE_JUNTUAN)
        {
            m_jtYes.SetVisible(true);
            m_jtNo.SetVisible(true);
            m_jtYesTxt.SetVisible(true);
            m_jtNoTxt.SetVisible(true);

            if (m_jtYes!=null && m_jtNo!=null)
            {
                // Reply code 1 is sent for the no button and 0 for the yes button.
                m_jtNo.m_pCallBack = () =>
                {
                    GuildManager.ReplyInvite(mail.emailid, 1);
                };
                m_jtYes.m_pCallBack = () =>
                {
                    GuildManager.ReplyInvite(mail.emailid, 0);
                };
            }
            // Only the part of desc before the first '-' is shown, formatted with the sender into
            // the INVITE_JUNTUAN string.
            string[] titles = mail.desc.Split(new char[] {'-'});
            if (titles.Length>0)
            {
                m_txtDesc.SetText(string.Format(StringManager.GetString("INVITE_JUNTUAN"), mail.sender, titles[0]));
            }
            m_deleteBtn.SetVisible(false);
            m_deleteTxt.SetVisible(false);
            m_deleteBtn1.SetVisible(false);
            m_deleteTxt1.SetVisible(false);
        }
        else
        {
            m_deleteBtn.SetVisible(false);
            m_deleteTxt.SetVisible(false);
            m_deleteBtn1.SetVisible(true);
            m_deleteTxt1.SetVisible(true);
        }
        UpdateUpRed();
    }
    /// <summary>
    /// Toggles the right-panel controls as a block: with no mails, all are hidden and the no-mail
    /// tip is shown. Otherwise all are made visible and the tip is hidden, and callers then rely on
    /// ShowLeftMailUI to hide what the selected mail does not use.
    /// </summary>
    void VisibleLeftUI(bool noMails)
    {
        if (noMails)
        {
            m_jtYes.SetVisible(false);
            m_jtNo.SetVisible(false);
            m_jtYesTxt.SetVisible(false);


            m_getMark.SetVisible(false);
            m_fuJian.SetVisible(false);
            m_jtNoTxt.SetVisible(false);
            m_listItems.SetVisible(false);
            m_txtTitle.SetVisible(false);
            m_txtLife.SetVisible(false);
            m_txtDesc.SetVisible(false);
            m_btnTiqu.SetVisible(false);
            m_tiquTxt.SetVisible(false);
            m_btnTogo.SetVisible(false);
            m_togoTxt.SetVisible(false);

            m_deleteBtn.SetVisible(false);
            m_deleteTxt.SetVisible(false);
            m_deleteBtn1.SetVisible(false);
            m_deleteTxt1.SetVisible(false);
            m_huifuBtn.SetVisible(false);
            m_huifuTxt.SetVisible(false);

            m_onekeydelBtn.SetVisible(false);
            m_onekeydelTxt.SetVisible(false);
            m_onekeygetBtn.SetVisible(false);
            m_onekeygetTxt.SetVisible(false);

            m_nomailTxt.SetVisible(true);
        }
        else
        {
            m_jtYes.SetVisible(true);
            m_jtNo.SetVisible(true);
            m_jtYesTxt.SetVisible(true);
            m_jtNoTxt.SetVisible(true);

            m_listItems.SetVisible(true);
            m_getMark.SetVisible(true);
            m_fuJian.SetVisible(true);
            m_txtTitle.SetVisible(true);
            m_txtLife.SetVisible(true);
            m_txtDesc.SetVisible(true);
            m_btnTiqu.SetVisible(true);
            m_tiquTxt.SetVisible(true);
            m_btnTogo.SetVisible(true);
            m_togoTxt.SetVisible(true);

            m_deleteBtn.SetVisible(true);
            m_deleteTxt.SetVisible(true);
            m_deleteBtn1.SetVisible(true);
            m_deleteTxt1.SetVisible(true);
            m_huifuBtn.SetVisible(true);
            m_huifuTxt.SetVisible(true);

            m_onekeydelBtn.SetVisible(true);
            m_onekeydelTxt.SetVisible(true);
            m_onekeygetBtn.SetVisible(true);
            m_onekeygetTxt.SetVisible(true);

            m_nomailTxt.SetVisible(false);
        }
    }
    string GetMailTime(uint time)
    {
        // The seconds value is cast to int for the formatter and prefixed with the MAIL_TIMETIP
        // string.
        string str_time = GameCommon.GetTimeStringByNumWithDay((int)time);
        return StringManager.GetString("MAIL_TIMETIP") + str_time;
    }
    internal void RemoveMail(string strID)
    {
    }
    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// The server's reply is handled by ShowGetItem.
    /// </summary>
    void OnClickTiqu()
    {
        CS_GetEmailItem EmailItem = new CS_GetEmailItem();
        EmailItem.emailid = m_curEmailid;
        Network.Send(EmailItem);
    }
    /// <summary>
    /// Server reply to the one-key claim: collects the rewards of every returned id that is in the
    /// current tab and shows them together; ids not in m_ShowMails are skipped. The right panel is
    /// switched to the claimed layout whatever mail is selected. The row marks are then redrawn
    /// from each mail's current gettype, so they change only if that field has already been
    /// updated.
    /// </summary>
    internal void OnOneKeyGetBack(List<string> idlist)
    {
        List<OneReward> alllist = new List<OneReward>();
        List<EmailOneItem> reallist = new List<EmailOneItem>();
		
        for (int i = 0; i < idlist.Count; i++)
        {
            for (int j = 0; j < m_ShowMails.Count; j++)
            {
                if (m_ShowMails[j].emailid == idlist[i])
                {
                    reallist.Add(m_ShowMails[j]);
                    for (int k = 0; k < m_ShowMails[j].reward.Count; k++)
                    {
                        alllist.Add(m_ShowMails[j].reward[k]);
                    }
                    // Email ids are treated as unique, so the search stops at the first match.
                    break;
                }
            }

        }
        IGameUI<UIMailOneKeyGet>.Instance().ShowRewards(alllist);
        m_btnTiqu.SetVisible(false);
        m_tiquTxt.SetVisible(false);
        m_listItems.SetVisible(false);
        m_getMark.SetVisible(false);
        m_fuJian.SetVisible(false);
        m_deleteBtn.SetVisible(false);
        m_deleteTxt.SetVisible(false);
        m_deleteBtn1.SetVisible(true);
        m_deleteTxt1.SetVisible(true);

        if (reallist.Count>0)
        {
            for (int i = 0; i < reallist.Count; i++)
            {
                UpdateReadAndGetMark(reallist[i]);
            }
        }
        UpdateUpRed();
    }
    /// <summary>
    /// Shows the current mail's rewards in the UIGetRewards popup and switches the panel to the
    /// claimed layout. If m_curEmailid is not in the shown list, the popup gets an empty list and
    /// no row marks change.
    /// </summary>
    internal void ShowGetItem()
    {
        List<OneReward> items = new List<OneReward>();
        EmailOneItem realmail = null;
        for (int i = 0; i < m_ShowMails.Count; i++)
        {
            if (m_ShowMails[i].emailid == m_curEmailid)
            {
                realmail = m_ShowMails[i];
                items = m_ShowMails[i].reward;
                break;
            }
        }
        List<UIGetRewards.RewardInfo> rewardUI = new List<UIGetRewards.RewardInfo>();
        for (int i = 0; i < items.Count; i++)
        {
            UIGetRewards.RewardInfo tempItem = new UIGetRewards.RewardInfo();
            tempItem.id = items[i].defineid;
            tempItem.num = items[i].count;
            // The reward type is narrowed to a byte for RewardInfo.
            tempItem.itemtype = (byte)items[i].RewardType;
			rewardUI.Add(tempItem);
        }
        UIGetRewards.ShowResult(rewardUI);

        m_btnTiqu.SetVisible(false);
        m_tiquTxt.SetVisible(false);
        m_listItems.SetVisible(false);
        m_getMark.SetVisible(false);
        m_fuJian.SetVisible(false);
        m_deleteBtn.SetVisible(false);
        m_deleteTxt.SetVisible(false);
        m_deleteBtn1.SetVisible(true);
        m_deleteTxt1.SetVisible(true);

        if (realmail!=null)
        {
            UpdateReadAndGetMark(realmail);
        }
        UpdateUpRed();
    }
    /// <summary>
    /// Removes a deleted mail from m_ShowMails, from the three parallel lists and from the list
    /// widget, then opens a neighbour. The neighbour is the mail that slides into the same index,
    /// or the previous one when the last mail went. For example, with 5 mails, deleting index 2
    /// opens what was index 3, and deleting index 4 opens index 3. With one mail, showIndex becomes
    /// -1 and nothing is opened.
    /// </summary>
    internal void OnDeleteMail(string mailId)
    {
        int MailsIndex = -1;
        int showIndex = 0;
        for (int i = 0; i < m_ShowMails.Count; i++)
        {
            if (m_ShowMails[i].emailid == mailId)
            {
                MailsIndex = i;
                break;
            }
        }
        // Ids not in the current tab are ignored, so the rows of other tabs are untouched.
        if (MailsIndex==-1)
        {
            return;
        }
        if (MailsIndex==m_ShowMails.Count-1)
        {
            showIndex = m_ShowMails.Count - 2;
        }
        else
        {
            showIndex = MailsIndex;
        }
        if (m_ShowMails.Count>0 && MailsIndex <= m_ShowMails.Count - 1)
        {
            m_ShowMails.RemoveAt(MailsIndex);
        }

        for (int i = 0; i < m_MailBtns.Count; i++)
        {
            string emailid = (string)m_MailBtns[i].m_UserData;
            if (emailid == mailId)
            {
                m_MailBtns.RemoveAt(i);
                break;
            }
        }
        for (int i = 0; i < m_readImgs.Count; i++)
        {
			EmailOneItem item = (EmailOneItem)m_readImgs[i].m_UserData;
            string emailid = item.emailid;
            if (emailid == mailId)
            {
                m_readImgs.RemoveAt(i);
                break;
            }
        }
        for (int i = 0; i < m_getImgs.Count; i++)
        {
            EmailOneItem item = (EmailOneItem)m_getImgs[i].m_UserData;
            string emailid = item.emailid;
            if (emailid == mailId)
            {
                m_getImgs.RemoveAt(i);
                break;
            }
        }

        //删除左边列表对应的条目
        VisibleLeftUI(m_ShowMails.Count <= 0);
        // The list line is matched through the email id stored in its m_UserData by ShowMail.
        for (int i = 0; i < m_listMails.m_ListElement.Count; i++)
        {
            string emailid = (string)m_listMails.m_ListElement[i].m_UserData;
            if (emailid == mailId)
            {
                m_listMails.RemoveLine(m_listMails.m_ListElement[i]);
                break;
            }
        }

        // Runs after VisibleLeftUI so the neighbour's per-type visibility is applied last.
        if (m_ShowMails.Count>0 && showIndex <= m_ShowMails.Count - 1)
        {
            ShowLeftMailUI(m_ShowMails[showIndex]);
        }
    }

    private UIPanel m_uiPanel = null;
    private UIList m_listMails = null;

    /// <summary>
    /// Indexed by tab 0 to 3, in the same order as the tab loop in OnCreate.
    /// </summary>
    private UIButton[] m_btnType = new UIButton[4];
    private UIText[] m_txtType = new UIText[4];
    private UIImage[] m_btnRed = new UIImage[4];

    /// <summary>
    /// Ends each ShowMail at the last row index and keeps its old value when the tab is empty.
    /// </summary>
    int m_nShowIndex = 0;
    private MailManager.MailType m_type = MailManager.MailType.E_ALL;
    /// <summary>
    /// The current tab's mails in sorted display order; it is the same list object returned by
    /// SortMail.
    /// </summary>
    private List<EmailOneItem> m_ShowMails = new List<EmailOneItem>();

    private UIList m_listItems = null;
    private UIText m_txtTitle = null;
    private UIText m_txtLife = null;
    private UIText m_txtDesc = null;
    private UIButton m_btnTiqu = null;
    private UIText m_tiquTxt = null;
    private UIButton m_btnTogo = null;
    private UIText m_togoTxt = null;
    private UIText m_nomailTxt = null;

    private UIButton m_jtYes = null;
    private UIButton m_jtNo = null;
    private UIText m_jtYesTxt = null;
    private UIText m_jtNoTxt = null;

    private UIButton m_deleteBtn = null;
    private UIText m_deleteTxt = null;
    private UIButton m_deleteBtn1 = null;
    private UIText m_deleteTxt1 = null;
    private UIButton m_huifuBtn = null;
    private UIText m_huifuTxt = null;

    private UIButton m_onekeydelBtn = null;
    private UIText m_onekeydelTxt = null;
    private UIButton m_onekeygetBtn = null;
    private UIText m_onekeygetTxt = null;

    private UIImage m_getMark = null;
    private UIText m_fuJian = null;
    /// <summary>
    /// One entry per visible row, with m_UserData holding the mail object; kept in step with the
    /// rows by ShowMail and OnDeleteMail.
    /// </summary>
    private List<UIImage> m_readImgs = new List<UIImage>();
    private List<UIImage> m_getImgs = new List<UIImage>();
    /// <summary>
    /// An empty string means no mail is selected, which lets the next ShowLeftMailUI call redraw
    /// the panel.
    /// </summary>
    private string m_curEmailid = "";
    private EmailOneItem m_curEmail = null;
	
	/// <summary>
	/// One background button per visible row, with m_UserData holding the email id; used for
	/// highlighting and removed on delete.
	/// </summary>
	private List<UIButton> m_MailBtns = new List<UIButton>();
}
