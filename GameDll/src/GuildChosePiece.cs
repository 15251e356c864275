/*
 * Shows the guild piece-request window, which has three camp tabs. Each tab lists that camp's
 * orange-quality partners followed by its purple ones, with the player's current piece count and
 * progress for each. OnCreate binds the tabs to OnClickType, which calls ShowInfo to rebuild the
 * list through ShowPartnerByQuality. Clicking a partner icon runs OpenPartnerInfo, which stores
 * the chosen config and opens a confirm box; OnMessageBox then sends a CS_FactionDonateApply
 * request for that partner's piece item. The selected tab lives in a static field, so all
 * instances share it, and closing the window resets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class GuildChosePiece : IGameUI<GuildChosePiece>
{
    private UIPanel m_uiPanel = null;
    private UIList m_PartnerList = null;

    /// <summary>
    /// Values 1 to 3 match cfg.m_uCampType and map to tab index value minus 1, so E_XIMENG is the
    /// second tab.
    /// </summary>
    internal enum PageType
    {
        E_BEIMENG = 1,
        E_XIMENG = 2,
        E_HUAMENG = 3
    }

    /// <summary>
    /// Tab buttons and labels, indexed 0 to 2 in PageType order.
    /// </summary>
    private UIButton[] m_btnTypes = new UIButton[3];
    private UIText[] m_txtTypes = new UIText[3];

    private Partner.Config m_curChosenCfg;

    /// <summary>
    /// False until the first tab click, so the page-turn sound plays only from the second click on;
    /// the first page shown by OnCreate does not count.
    /// </summary>
    private bool m_bTableSound = false;

    private class PartnerCompare : IComparer<Partner.Config>
    {
        public int Compare(Partner.Config a, Partner.Config b)
        {
            // Negated so that higher m_nZiZhi sorts first.
            return -a.m_nZiZhi.CompareTo(b.m_nZiZhi);
        }
    }

    private static PageType m_curSelType = PageType.E_BEIMENG;

    protected override void OnCreate()
    {
        m_bTableSound = false;

        //2.读取布局	
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_chosepiece.xml");

        //3.获取控件
        UIButton btnClose = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (btnClose != null)
        {
            btnClose.m_pCallBack = OnButtonClose;
        }

        m_PartnerList = (UIList)m_uiPanel.GetObject("listinformation", UIObject.UIObjectType.List);

        for (int i = 0; i < 3; i++)
        {
            // 类型
            int index = i;
            m_btnTypes[i] = new UIButton();
            m_btnTypes[i] = (UIButton)m_uiPanel.GetObject("btn_type" + i, UIObject.UIObjectType.Button); // 按钮
            // Each delegate captures its own copy of the loop index, so tab i reports i, and
            // OnClickType turns that into PageType i + 1.
            m_btnTypes[i].m_pCallBack = delegate () { OnClickType(index); };
            m_txtTypes[i] = (UIText)m_uiPanel.GetObject("txt_type" + i, UIObject.UIObjectType.Text);
        }
		// 更新
		ShowInfo(PageType.E_BEIMENG);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
    }

    /// <summary>
    /// Resets the shared tab choice to the first camp before closing.
    /// </summary>
    internal void OnButtonClose()
    {
        m_curSelType = PageType.E_BEIMENG;
        IGameUI<GuildChosePiece>.Close(true);
    }

    private void OnClickType(int index)
    {
        if (m_bTableSound)
        {
            AudioManager.Play("audio/anchu_fanye.wav.audio", false);
        }
        m_bTableSound = true;

        ShowInfo((PageType)(index + 1));
    }

    /// <summary>
    /// Maps a page type to its title resource key; any other value gives an empty string.
    /// </summary>
    private string GetTitleName(PageType type)
    {
        switch (type)
        {
            case PageType.E_BEIMENG:
                return "tk_wz_beimengjd";
            case PageType.E_HUAMENG:
                return "tk_wz_huamengjd";
            case PageType.E_XIMENG:
                return "tk_wz_ximengjd";
        }
        return "";
    }

    /// <summary>
    /// Same mapping, for the camp formation key.
    /// </summary>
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
        }
        return "";
    }

    /// <summary>
    /// Highlights the chosen tab with the pressed state, the lighter label colour and a 1.2 font
    /// scale. It then collects this camp's partners from the global table and refills the list.
    /// </summary>
    internal void ShowInfo(PageType type = PageType.E_BEIMENG)
    {
        m_curSelType = type;

        for (int i = 0; i < 3; i++)
        {
            m_btnTypes[i].SetState((int)m_curSelType - 1 == i ? (int)ButtonState.E_BUTTON_DOWN : (int)ButtonState.E_BUTTON_NORMAL);
            m_txtTypes[i].SetDefaultColor((int)m_curSelType - 1 == i ? 0xFFFFF5DB : 0xFFD6D1CB);
            m_txtTypes[i].SetFontScale((int)m_curSelType - 1 == i ? 1.2f : 1f);
        }

        // 遍历全局
        List<Partner.Config> fourConfigList = new List<Partner.Config>();
        List<Partner.Config> fiveConfigList = new List<Partner.Config>();
        int fourHaveNum = 0, fiveHaveNum = 0;
        Partner.Config cfg = null;
        // Keys are copied into an ArrayList and converted back to uint one by one. Configs that
        // are missing, flagged m_bExpType, or from another camp are skipped.
        ArrayList keys = new ArrayList(Partner.m_PartnerItem.Keys);
        for (int i = 0; i < keys.Count; ++i)
        {
            uint uKey = Convert.ToUInt32(keys[i]);
            cfg = Partner.GetPartnerItem(uKey);

            // 不是同一阵营
            if (cfg == null || cfg.m_bExpType || cfg.m_uCampType != (uint)m_curSelType)
            {
                continue;
            }

            // Only purple and orange partners are listed; other qualities fall through the switch.
            // The counters track how many of each the player has in RolePartner.m_listRecord.
            switch (cfg.m_uQuality)
            {
                case (uint)ITEM_COLOR.E_PURPLE:
                    fourConfigList.Add(cfg);
                    if (RolePartner.m_listRecord.Contains(uKey)) ++fourHaveNum;
                    break;
                case (uint)ITEM_COLOR.E_ORANGE:
                    fiveConfigList.Add(cfg);
                    if (RolePartner.m_listRecord.Contains(uKey)) ++fiveHaveNum;
                    break;
            }
        }

        m_PartnerList.Clear();

        // 新的排序算法
        PartnerCompare x = new PartnerCompare();
        // Each group is sorted by the comparer, then the purple group is appended after the orange
        // one, so oranges always lead.
        fiveConfigList.Sort(x);
        fourConfigList.Sort(x);

        fiveConfigList.AddRange(fourConfigList);
        ShowPartnerByQuality(
            fiveConfigList, fiveHaveNum
        );

        m_PartnerList.AdjustSize();
    }

    // 根据品质排列伙伴
    void ShowPartnerByQuality(List<Partner.Config> listPartner, int nHasNum)
    {
        // Four slots per line, rounded up: 9 partners give 9 / 4 + 1 = 3 lines, and the last line
        // has one filled slot and three hidden ones.
        int nLines = listPartner.Count % 4 == 0 ? listPartner.Count / 4 : listPartner.Count / 4 + 1; 
        for (int j = 0; j < nLines; ++j)
        {
            UIList.Element han = m_PartnerList.AddLine(0);
            for (int i = 0; i < 4; ++i)
            {
                var icon = han.m_Collection.GetObject("icon_partner" + i, UIObject.UIObjectType.Icon) as UIIcon;
                var txtName = han.m_Collection.GetObject("txt_name" + i, UIObject.UIObjectType.Text) as UIText;
                var haveBg = han.m_Collection.GetObject("hbbg" + i, UIObject.UIObjectType.Image) as UIImage;
                var txtNum = han.m_Collection.GetObject("txt_num" + i, UIObject.UIObjectType.Text) as UIText;
                var progress = han.m_Collection.GetObject("hb_spjindu" + i, UIObject.UIObjectType.Progress) as UIProgress;

                // Slot j*4+i walks the flat list row by row.
                if (j*4 + i < listPartner.Count)
                {
                    var pInfo = listPartner[j*4 + i];
                    uint uID = pInfo.m_uID;
                    // pInfo is declared inside the loop, so each icon's callback opens its own
                    // partner.
                    icon.m_pCallBack = delegate()
                    {
                        OpenPartnerInfo(pInfo);
                    };
                    txtName.SetText(GameCommon.GetQualityColor(pInfo.m_strName, pInfo.m_uQuality));
                    icon.LoadItem(pInfo);
                    // The background variant is chosen by quality minus 1.
                    haveBg.Load(string.Format("pl_hbspbg{0}", pInfo.m_uQuality -1), false);

                    // Piece counts come from the piece commodity of the base partner ID. When the
                    // player holds none of it, the needed amount comes from the commodity config
                    // and progress is 0.
                    uint uBasePid = Partner.GetBasePartnerID(pInfo.m_uID);
                    var cfg = ItemCommodity.GetCommoditySpByTarget(uBasePid);
                    var spState = RoleItem.GetPlayerCommodity(cfg.m_uID);
                    if (spState == null)
                    {
                        // 没有item，显示0/需求伙伴碎片数
                        var itemCfg = ItemCommodity.GetCommodity(cfg.m_uID);
                        txtNum.SetText("0/" + itemCfg.m_uNeedComposeNum);
                        progress.SetValue(0);
                    }
                    else
                    {
                        txtNum.SetText(spState.m_uCount + "/" + spState.m_Config.m_uNeedComposeNum);
                        // Cast to float before dividing, so 3 of 10 pieces gives 0.3 rather than
                        // integer 0.
                        progress.SetValue((float)spState.m_uCount / spState.m_Config.m_uNeedComposeNum);
                    }
                }
                else
                {
                    icon.SetVisible(false);
                    txtName.SetVisible(false);
                    haveBg.SetVisible(false);
                }
            }
        }
    }

    /// <summary>
    /// Stores the partner for OnMessageBox and builds the confirm text. The text holds the request
    /// slogan, the partner name with the piece amount, and a skill note when the guild skill adds
    /// pieces.
    /// </summary>
    void OpenPartnerInfo(Partner.Config pInfo)
    {
        m_curChosenCfg = pInfo;
        uint pieceNum = 0;
        // The piece amount comes from the donate config by quality; any other quality leaves it at
        // 0.
        switch (m_curChosenCfg.m_uQuality)
        {
            case (uint)ITEM_COLOR.E_PURPLE:
                pieceNum = GuildManager.m_DonateCfg.requesttime4;
                break;

            case (uint)ITEM_COLOR.E_ORANGE:
                pieceNum = GuildManager.m_DonateCfg.requesttime5;
                break;
        }

        string shownApplyText = IGameUI<GuildDonate>.Instance(false).GetApplyEditText();
        string strApplyText = "";
        // An empty slogan from the donate window falls back to the default applying text.
        if (shownApplyText == "") 
        {
            shownApplyText = StringManager.GetString("GUILD_APPLYING");
        }
        strApplyText = string.Format(StringManager.GetString("GUILD_ISUSEKOUHAO"), shownApplyText);

        // 计算减免碎片
        OneFactionSkill skillInfo = GuildManager.GetOneFactionSkill(2);
        string decPieceNum = "";
        if (skillInfo != null)
        {
            // Skill data is keyed by skillID * 1000 + skillLevel, so skill 3 at level 5 reads
            // entry 3005. Its m_attr is split into ';'-separated name+value pairs, and the value
            // after "donatenum" is taken.
            GuildNewSkillCfg.SkillSjData SjInfo = GuildNewSkillCfg.GetSJData(skillInfo.skillID * 1000 + skillInfo.skillLevel);
            string[] sDoubleBack = SjInfo.m_attr.Split(';');
            for (int i = 0; i < sDoubleBack.Length; ++i)
            {
                string[] strSk = sDoubleBack[i].Split('+');
                if (strSk[0] == "donatenum")
                {
                    decPieceNum = strSk[1];
                    break;
                }
            }
        }

        string strPieceTip = "";
        // A present, non-zero value is added to the piece amount and appends a tip to the text; 5
        // pieces with donatenum+2 shows x7.
        if (decPieceNum != "" && decPieceNum != "0")
        {
            strPieceTip = string.Format(StringManager.GetString("GUILD_SKILLADDPIECETIP"), decPieceNum);
            pieceNum += Convert.ToUInt32(decPieceNum);
        }

        string str = strApplyText + StringManager.GetString("GUILD_APPLYTIP") 
            + GameCommon.GetQualityColor(
                pInfo.m_strName + StringManager.GetString("GUILD_APPLYPIECE") + "x" + pieceNum, 
                pInfo.m_uQuality
            ) + strPieceTip;
        string[] contents = new string[2] 
        {
            StringManager.GetString("OK"), 
            StringManager.GetString("CANCEL")
        };
        // Button 0 is OK and 1 is Cancel, matching the check in OnMessageBox.
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(str, contents, OnMessageBox, "");
    }

    /// <summary>
    /// OK with a chosen partner sends the apply request for its piece item. The request carries the
    /// slogan from the donate window, or the default text when that is empty. OK with no chosen
    /// partner closes this window, and Cancel does nothing.
    /// </summary>
    void OnMessageBox(int buttonIndex)
    {
        //选择了确定，进行碎片申请
        if (buttonIndex == 0)
        {
            if (m_curChosenCfg != null)
            {
                uint uBasePid = Partner.GetBasePartnerID(m_curChosenCfg.m_uID);
                var spCfg = ItemCommodity.GetCommoditySpByTarget(uBasePid);
                CS_FactionDonateApply req = new CS_FactionDonateApply();
                req.spid = spCfg.m_uID;
                if (IGameUI<GuildDonate>.Instance(false) != null)
                {
                    req.applydec = IGameUI<GuildDonate>.Instance(false).GetApplyEditText();
                }

                if (req.applydec == "")
                {
                    req.applydec = StringManager.GetString("GUILD_APPLYING");
                }
                Network.Send(req);
            }
            else
            {
                OnButtonClose();
            }
        }
            //选择了取消，则什么都不做
        else
        {

        }
    }
}
