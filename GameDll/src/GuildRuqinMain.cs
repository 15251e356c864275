/*
 * Drives a guild invasion screen and a guild donation log popup. GuildRuqinMain builds its panel
 * in OnCreate. ShowUI then fills the info panel from a SC_FB_OpenMyZhanling message and pages
 * through the enemy list, where clicking an enemy sends a battle request over the network. The
 * fold button starts a short vertical tween that OnUpdate advances each frame, alongside the left
 * and right page arrows. GuildDonateInfo lists one formatted line per DonateLog and, when opened
 * with its close flag, shows a reward popup on closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Invasion screen singleton; ShowUI must run after OnCreate because it reads widgets from
/// m_InfoUICollection, which OnCreate creates.
/// </summary>
class GuildRuqinMain : IGameUI<GuildRuqinMain>
{
    /// <summary>
    /// Binds one enemy slot's widgets to the entry it shows; m_idx is the running slot index and
    /// m_page the 1-based line number.
    /// </summary>
    internal class StarNode
    {
        internal string m_haidaoId;
        internal int m_idx;
        internal int m_page;
        internal UIIcon m_icon;
        internal UIText m_starName;
        internal UIText m_zdlText;
        internal UIImage m_zdlTextBg;
        internal UIObject3D m_fireEfc;
    }

    /// <summary>
    /// Receives only slots that hold an entry, not the hidden trailing slots.
    /// </summary>
    private List<StarNode> m_StarNodeList = new List<StarNode>();
    private SC_FB_OpenMyZhanling m_myZhanLMsg;

    private UIList m_enemyList;
    private UIText m_bottomTip;
    private UIText m_zhianNum;
    private UIText m_haidaoNum;
    private UIText m_shuaxinTxt;
    private UIText m_nextGetTxt;
    private UIImage m_zhianImg;
    private UIButton m_zheDieBtn;
    private UIList m_infoList;
    private UIImage m_leftImg = null;
    private UIImage m_rightImg = null;
    private bool m_isZheDie = false;

    /// <summary>
    /// Static, so the running-tween flag is shared at type level; while set, OnUpdate moves the
    /// info list and OnClickZD ignores clicks.
    /// </summary>
    static bool m_moveMark = false;
    /// <summary>
    /// Start and end of the current tween, taken from the two mark positions in the order
    /// InitTrueMarkImgData chooses.
    /// </summary>
    private Vector2 m_orPos;
    private Vector2 m_destPos;

    /// <summary>
    /// Unfolded (list's initial position) and folded (raised by the fold button's initial Y)
    /// positions, fixed in OnCreate.
    /// </summary>
    private Vector2 m_orPosMark;
    private Vector2 m_destPosMark;

    private float m_initWidth;
    private float m_initHeight;

    /// <summary>
    /// Tween begin values (m_pbx, m_pby) and total change (m_pcx, m_pcy) passed to the easing
    /// function.
    /// </summary>
    private float m_pbx;
    private float m_pby;
    private float m_pcx;
    private float m_pcy;

    private UIPanel m_uiPanel = null;
    private UIIcon[] m_nextIcon = new UIIcon[2];
    private UIText[] m_nextNum = new UIText[2];
    private UIIcon[] m_allIcon = new UIIcon[2];
    private UIText[] m_allNum = new UIText[2];
    private UIObjectCollection m_InfoUICollection = null;
    /// <summary>
    /// Tween duration in seconds (m_d) and elapsed time (m_t), reset to 0 at each fold toggle.
    /// </summary>
    private float m_d = 0.5f;
    private float m_t = 0f;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui_jtruqinmain.xml");

        // Page mode makes the enemy list scroll one line at a time.
        m_enemyList = (UIList)m_uiPanel.GetObject("enemy_list", UIObject.UIObjectType.List);
        m_enemyList.m_Scroll.m_bPageMode = true;
        m_bottomTip = (UIText)m_uiPanel.GetObject("bottom_text", UIObject.UIObjectType.Text);
        m_infoList = (UIList)m_uiPanel.GetObject("info_list", UIObject.UIObjectType.List);
        m_leftImg = (UIImage)m_uiPanel.GetObject("left_img", UIObject.UIObjectType.Image);
        m_rightImg = (UIImage)m_uiPanel.GetObject("right_img", UIObject.UIObjectType.Image);

        // The info list holds a single line whose collection provides every info widget that
        // ShowUI and the fold button use.
        m_InfoUICollection = m_infoList.AddLine(0, false, true, -1).m_Collection;

        m_zheDieBtn = (UIButton)m_InfoUICollection.GetObject("zhedie_btn", UIObject.UIObjectType.Button);

        m_orPosMark = new Vector2(m_infoList.m_fInitX, m_infoList.m_fInitY);
        // Folding shifts the list up by the button's initial Y offset and keeps X, so both marks
        // share the same x.
        m_destPosMark = new Vector2(m_orPosMark.x, m_orPosMark.y - m_zheDieBtn.m_fInitY);

        m_initWidth = m_infoList.m_fInitWidth;
        m_initHeight = m_infoList.m_fInitHeight;

        // Rolling and clipping are off so the list acts as a panel moved by setting its rect, not
        // by scrolling.
        m_infoList.m_bRollEnable = false;
        m_infoList.m_bClipOut = false;

        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_backmain", OnButtonBackMain, UIObject.UIObjectType.TypeMax, null);

        m_infoList.AdjustSize();

		List<UIMoneyInfoList.MoneyType> typeList = new List<UIMoneyInfoList.MoneyType>();
		typeList.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
		typeList.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		typeList.Add(UIMoneyInfoList.MoneyType.E_MONEY);
		typeList.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);

		// Shows a currency bar with these four types at the given offset and parents it to this
		// panel.
		IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(typeList, 320f, 0f, true);
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // Arrows show which way more pages exist: none for zero or one line, only left at the end,
        // only right at the start, both in between.
        if(m_enemyList.m_ListElement.Count <= 1)
        {
            m_leftImg.SetVisible(false);
            m_rightImg.SetVisible(false);
        }
        else if(m_enemyList.m_Scroll.m_fSlider >= m_enemyList.m_Scroll.m_fSliderMax)
        {
            m_leftImg.SetVisible(true);
            m_rightImg.SetVisible(false);
        }
        else if(m_enemyList.m_Scroll.m_fSlider <= 0)
        {
            m_leftImg.SetVisible(false);
            m_rightImg.SetVisible(true);
        }
        else
        {
            m_leftImg.SetVisible(true);
            m_rightImg.SetVisible(true);
        }

        // Back ease-in first moves slightly away from the target, then speeds toward it; the
        // clamps below stop the last frame from passing the end value in either direction.
        if(m_moveMark)
        {
            if(m_t < m_d)
            {
                m_t += GameRoot.m_fTimeSinceLastFrame;

                // E.g. moving from y=0 by -40 over 0.5s starts just above 0, then at t=0.5 reaches
                // -40.
                var pos = Tween.Back.easeIn(m_t, m_pby, m_pcy, m_d, 1.70158f);

                if(m_pcy < 0 && pos < m_pby + m_pcy)
                {
                    pos = m_pby + m_pcy;
                }

                if(m_pcy > 0 && pos > m_pby + m_pcy)
                {
                    pos = m_pby + m_pcy;
                }

                m_infoList.m_Rect.SetSize(m_destPos.x, pos, m_initWidth, m_initHeight);
            }
            else
            {
                m_infoList.m_Rect.SetSize(m_destPos.x, m_destPos.y, m_initWidth, m_initHeight);
                m_moveMark = false;
            }

            // Each frame's new rect only takes effect after AdjustSize.
            m_infoList.AdjustSize();
        }
    }

    /// <summary>
    /// Lines alternate between template 0 (odd pages) and template 1 (even pages). Each line keeps
    /// claiming slots star_icon0, star_icon1, … until a name is missing. The index i advances per
    /// slot, including hidden ones, so the outer loop ends once a line has run past the last entry.
    /// If each template held 3 slots and there were 5 entries, line one shows entries 0–2, line two
    /// shows 3–4 and hides its third slot. With no entries no line is added.
    /// </summary>
    private void ShowHaoDaoList()
    {
        m_enemyList.Clear();
        int count = m_myZhanLMsg.HaiDaoList.Count;
        int i = 0;
        int j = 0;
        while(i <= count - 1)
        {
            UIObjectCollection collection;
            int id;

            if(j % 2 == 0)
            {
                j++;
                collection = m_enemyList.AddLine(0, false, true, -1).m_Collection;
                id = 0;
                while(true)
                {
                    StarNode starNode = new StarNode();
                    starNode.m_icon = (UIIcon)collection.GetObject("star_icon" + id, UIObject.UIObjectType.Icon);
                    starNode.m_starName = (UIText)collection.GetObject("starname" + id, UIObject.UIObjectType.Text);
                    starNode.m_zdlText = (UIText)collection.GetObject("con_text" + id, UIObject.UIObjectType.Text);
                    starNode.m_zdlTextBg = (UIImage)collection.GetObject("zhanlibeijing" + id, UIObject.UIObjectType.Image);
                    starNode.m_fireEfc = (UIObject3D)collection.GetObject("3d_kuloutexiao" + id, UIObject.UIObjectType.Object3D);
                    starNode.m_idx = i;
                    starNode.m_page = j;

                    // A missing icon marks the end of this template's slots; i is not advanced, so
                    // the next line resumes at the same entry.
                    if(starNode.m_icon == null)
                    {
                        break;
                    }

                    // Only the last line can reach this case: slots past the data are hidden, not
                    // left with template contents.
                    if(i > (count - 1))
                    {
                        starNode.m_icon.SetVisible(false);
                        starNode.m_starName.SetVisible(false);
                        starNode.m_zdlText.SetVisible(false);
                        starNode.m_zdlTextBg.SetVisible(false);
                        starNode.m_fireEfc.SetVisible(false);
                    }
                    else
                    {
                        FB_HaiDao haiDao = m_myZhanLMsg.HaiDaoList[i];

                        if(haiDao.isPlayer)
                        {
                            // The icon choice depends on whether the entry is a player.
                            starNode.m_icon.Load("jtz_haidaokulou0");
                        }
                        else
                        {
                            starNode.m_icon.Load("jtz_haidaokulou1");
                        }

                        starNode.m_haidaoId = haiDao.haidaoId;
                        // Power is shortened by changeSmallWan; the name label reads server name,
                        // a dash, then the entry name.
                        starNode.m_zdlText.SetText(GameCommon.changeSmallWan(haiDao.zdl));
                        starNode.m_starName.SetText(ServiceWarManager.GetServerName(haiDao.gsid, "") + "-" + haiDao.name);

                        // starNode is declared inside the loop, so each delegate captures its own
                        // node and sends that slot's id.
                        starNode.m_icon.m_pCallBack = delegate()
                        {
                            this.OnClickFightHaiDao(starNode.m_haidaoId);
                        };

                        m_StarNodeList.Add(starNode);
                    }

                    id++;
                    i++;
                }
            }
            else
            {
                j++;
                // Same slot filling as the template 0 branch, applied to the alternate line
                // template.
                collection = m_enemyList.AddLine(1, false, true, -1).m_Collection;
                id = 0;
                while(true)
                {
                    StarNode starNode = new StarNode();
                    starNode.m_icon = (UIIcon)collection.GetObject("star_icon" + id, UIObject.UIObjectType.Icon);
                    starNode.m_starName = (UIText)collection.GetObject("starname" + id, UIObject.UIObjectType.Text);
                    starNode.m_zdlText = (UIText)collection.GetObject("con_text" + id, UIObject.UIObjectType.Text);
                    starNode.m_zdlTextBg = (UIImage)collection.GetObject("zhanlibeijing" + id, UIObject.UIObjectType.Image);
                    starNode.m_fireEfc = (UIObject3D)collection.GetObject("3d_kuloutexiao" + id, UIObject.UIObjectType.Object3D);
                    starNode.m_idx = i;
                    starNode.m_page = j;

                    if(starNode.m_icon == null)
                    {
                        break;
                    }

                    if(i > (count - 1))
                    {
                        starNode.m_icon.SetVisible(false);
                        starNode.m_starName.SetVisible(false);
                        starNode.m_zdlText.SetVisible(false);
                        starNode.m_zdlTextBg.SetVisible(false);
                        starNode.m_fireEfc.SetVisible(false);
                    }
                    else
                    {
                        FB_HaiDao haiDao = m_myZhanLMsg.HaiDaoList[i];

                        if(haiDao.isPlayer)
                        {
                            starNode.m_icon.Load("jtz_haidaokulou0");
                        }
                        else
                        {
                            starNode.m_icon.Load("jtz_haidaokulou1");
                        }

                        starNode.m_haidaoId = haiDao.haidaoId;
                        starNode.m_zdlText.SetText(GameCommon.changeSmallWan(haiDao.zdl));
                        starNode.m_starName.SetText(ServiceWarManager.GetServerName(haiDao.gsid, "") + "-" + haiDao.name);

                        starNode.m_icon.m_pCallBack = delegate()
                        {
                            this.OnClickFightHaiDao(starNode.m_haidaoId);
                        };

                        m_StarNodeList.Add(starNode);
                    }

                    id++;
                    i++;
                }
            }
        }

        m_enemyList.AdjustSize();
    }

    internal void ShowUI(SC_FB_OpenMyZhanling msg)
    {
        m_myZhanLMsg = msg;

        // The fold button and reward widgets are fetched again from the info line on every ShowUI
        // call.
        m_zhianNum = (UIText)m_InfoUICollection.GetObject("zhian_num", UIObject.UIObjectType.Text);
        m_haidaoNum = (UIText)m_InfoUICollection.GetObject("haidao_num", UIObject.UIObjectType.Text);
        m_shuaxinTxt = (UIText)m_InfoUICollection.GetObject("next_shuaxin", UIObject.UIObjectType.Text);
        m_nextGetTxt = (UIText)m_InfoUICollection.GetObject("next_get", UIObject.UIObjectType.Text);
        m_zhianImg = (UIImage)m_InfoUICollection.GetObject("zhianpinjia", UIObject.UIObjectType.Image);

        int i = 0;
        for(; i < 2; i++)
        {
            m_nextIcon[i] = (UIIcon)m_InfoUICollection.GetObject("nexticon" + i, UIObject.UIObjectType.Icon);
            m_nextNum[i] = (UIText)m_InfoUICollection.GetObject("nextnum" + i, UIObject.UIObjectType.Text);
            m_allIcon[i] = (UIIcon)m_InfoUICollection.GetObject("allicon" + i, UIObject.UIObjectType.Icon);
            m_allNum[i] = (UIText)m_InfoUICollection.GetObject("allnum" + i, UIObject.UIObjectType.Text);
        }

        m_zheDieBtn = (UIButton)m_InfoUICollection.GetObject("zhedie_btn", UIObject.UIObjectType.Button);
        m_zheDieBtn.m_pCallBack = OnClickZD;

        // The zhian value is on a 10000 scale: 8500 gives rate 0.85, shown as "85%" and graded
        // "jtz_wz_you" (at least 0.8). At least 0.6 gives "jtz_wz_liang"; anything lower gives
        // "jtz_wz_cha".
        float hpRate = m_myZhanLMsg.zhian / 10000f;

        m_zhianNum.SetText((hpRate * 100f).ToString() + "%");

        m_haidaoNum.SetText(m_myZhanLMsg.haidaoNum.ToString());

        string hour = "";

        // Pads the hour to two digits, e.g. 7 becomes "07", before inserting it into the localized
        // GUILD_NEXTGETTIME text.
        if(m_myZhanLMsg.nextHour < 10)
        {
            hour = "0" + m_myZhanLMsg.nextHour;
        }
        else
        {
            hour = m_myZhanLMsg.nextHour.ToString();
        }

        m_shuaxinTxt.SetText(string.Format(StringManager.GetString("GUILD_NEXTGETTIME"), hour));

        if(hpRate >= 0.8f)
        {
            m_zhianImg.Load("jtz_wz_you", false);
        }
        else if(hpRate >= 0.6f)
        {
            m_zhianImg.Load("jtz_wz_liang", false);
        }
        else
        {
            m_zhianImg.Load("jtz_wz_cha", false);
        }

        GuildFightConfig.StarBase dataBase = GuildFightConfig.GetBaseData(m_myZhanLMsg.defineid);

        // The config reward string holds ';'-separated entries of the form type-defineid-count.
        // Only the first two fit the two slots, and missing slots are hidden. Each entry must have
        // three numeric '-' parts or Convert throws.
        string[] encStr = dataBase.m_encStr.Split(';');

        i = 0;
        for(; i < 2; i++)
        {
            if(i > encStr.Length - 1)
            {
                m_nextIcon[i].SetVisible(false);
                m_nextNum[i].SetVisible(false);
            }
            else
            {
                string tmpInfo = encStr[i];
                string[] readInfo = tmpInfo.Split('-');
                uint RewardType = Convert.ToUInt32(readInfo[0]);
                uint defineID = Convert.ToUInt32(readInfo[1]);
                uint num = Convert.ToUInt32(readInfo[2]);

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineID);

				m_nextIcon[i].LoadItem(rewardItem, true);

                // rewardItem is local to this iteration, so each icon opens details for its own
                // item.
                m_nextIcon[i].m_pCallBack = delegate()
                {
                    this.ShowItemInfo(rewardItem);
                };

                // The next reward scales by the zhian rate and is truncated by the uint cast:
                // count 100 at rate 0.5 shows "x50".
                m_nextNum[i].SetText("x" + (uint)(num * hpRate));
            }
        }

        i = 0;
        for(; i < 2; i++)
        {
            // Accumulated rewards come straight from the message, unscaled, in up to two slots;
            // unused slots are hidden.
            if(i > m_myZhanLMsg.leijiReward.Count - 1)
            {
                m_allIcon[i].SetVisible(false);
                m_allNum[i].SetVisible(false);
            }
            else
            {
                OneReward rewardinfo = m_myZhanLMsg.leijiReward[i];
                uint RewardType = rewardinfo.RewardType;
                uint defineID = rewardinfo.defineid;
                uint num = rewardinfo.count;

                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineID);

				m_allIcon[i].LoadItem(rewardItem, true);

                m_allIcon[i].m_pCallBack = delegate()
                {
                    this.ShowItemInfo(rewardItem);
                };

                m_allNum[i].SetText("x" + num);
            }
        }

        // The enemy list is built last, from the message stored at the top.
        ShowHaoDaoList();
    }

    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// Closing returns to the guild fight main screen instead of just hiding this one.
    /// </summary>
    private void OnClickClose()
    {
        IGameUI<GuildRuqinMain>.Close(false);

        GuildFightManager.OpenMainUI();
    }

    /// <summary>
    /// Clicks during a running tween are dropped so the fold state and the list position cannot
    /// diverge.
    /// </summary>
    private void OnClickZD()
    {
        if(m_moveMark)
        {
            return;
        }

        m_isZheDie = !m_isZheDie;

        InitTrueMarkImgData();
    }

    private void OnClickFightHaiDao(string haiDaoId)
    {
        CS_FB_BattleHaiDao sendmsg = new CS_FB_BattleHaiDao();

        sendmsg.haidaoId = haiDaoId;
        Network.Send(sendmsg);
    }

    /// <summary>
    /// Folded means moving from the unfolded mark to the folded mark; unfolding runs in reverse.
    /// m_pcy is the signed distance, and OnUpdate's clamps rely on its sign.
    /// </summary>
    private void InitTrueMarkImgData()
    {
        if(m_isZheDie)
        {
            m_orPos = m_orPosMark;
            m_destPos = m_destPosMark;
        }
        else
        {
            m_orPos = m_destPosMark;
            m_destPos = m_orPosMark;
        }

        m_pbx = m_orPos.x;
        m_pby = m_orPos.y;
        m_pcx = m_destPos.x - m_pbx;
        m_pcy = m_destPos.y - m_pby;

        m_t = 0;

        m_moveMark = true;
    }
    /// <summary>
    /// Clears every open game UI before showing the main UI.
    /// </summary>
    private void OnButtonBackMain()
    {
		GameUIManager.Clear(null);
		GameUIManager.ShowMainUI();
    }
}

/// <summary>
/// Donation log popup; passing isCloseCall to ShowUI makes closing also show a reward result.
/// </summary>
class GuildDonateInfo : IGameUI<GuildDonateInfo>
{
    private UIList m_list;
    private UIText m_noInfoText;
    private bool m_isCloseCall;
    private List<DonateLog> m_donatelog;
    private UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_jzinfo.xml");

        m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
        m_noInfoText = (UIText)m_uiPanel.GetObject("no_info", UIObject.UIObjectType.Text);
        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax, null);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowUI(List<DonateLog> donatelog, bool isCloseCall = false)
    {
        m_isCloseCall = isCloseCall;
        m_donatelog = donatelog;

        // The "no info" text shows only for an empty log.
        if(donatelog.Count > 0)
        {
            m_noInfoText.SetVisible(false);
        }
        else
        {
            m_noInfoText.SetVisible(true);
        }

        int i = 0;
        for(; i < donatelog.Count; i++)
        {
            DonateLog log = donatelog[i];
            UIList.Element element = m_list.AddLine(0, false, true, -1);
            UIText etext = (UIText)element.m_Collection.GetObject("etext", UIObject.UIObjectType.Text);
            // Each line shows the donor's guild position and quality-colored name, then the item
            // name colored by its quality with "x" and the amount, inserted into the localized
            // GUILD_DONATE_LOG format.
            string forecolor = StringManager.GetString("GUILD_POSITION_" + log.facpos) + GameCommon.GetQualityColor(log.donatername, log.color);
            Item.Config tmpitem = Item.GetItem(log.spid);
            string backcolor = GameCommon.GetQualityColor(tmpitem.m_strName, tmpitem.m_uQuality) + "x" + log.spnum;
            etext.SetText(string.Format(StringManager.GetString("GUILD_DONATE_LOG"), forecolor, backcolor));
        }

        m_list.AdjustSize();
    }

    private void OnClickClose()
    {
        if(m_isCloseCall)
        {
            // One reward entry uses the first log's item id with a count equal to the number of
            // log entries; reading m_donatelog[0] requires at least one entry whenever the flag is
            // set.
            List<UIGetRewards.RewardInfo> ls = new List<UIGetRewards.RewardInfo>();
            UIGetRewards.RewardInfo tmpitem = new UIGetRewards.RewardInfo();
            tmpitem.id = m_donatelog[0].spid;
            tmpitem.itemtype = 4;
            tmpitem.num = (uint)m_donatelog.Count;
            ls.Add(tmpitem);
            UIGetRewards.ShowResult(ls);
        }

        IGameUI<GuildDonateInfo>.Close(true);
    }
}
