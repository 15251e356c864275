/*
 * Shows a two-tab ranking panel, one tab ranked by power and one by level, built from SortData
 * lists the server sends. Opening the panel registers OnGetRankMsg for message 775 and requests
 * list index 2. A reply with index 1 is stored as the level list, and a reply with any other index
 * as the power list, after which the matching tab handler runs. The two tab handlers set the tab
 * styling and m_type, then pass their list to showHallOfFamePaiHangUi, which rebuilds the rows and
 * the player's own rank line. The level tab requests its list only on its first click. Clicking a
 * row or an icon opens that player's formation.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;
class UIValentineDayPaiHangBang : IGameUI<UIValentineDayPaiHangBang>
{
    internal UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIButton m_btnMeiLi = null;
    private UIText m_btnMeiLiText = null;
    private UIButton m_btnZengSong = null;
    private UIText m_btnZengSongText = null;
    /// <summary>
    /// Tips text that stays hidden except when the active tab's list is empty.
    /// </summary>
    private UIText m_paiHangTips = null;
    /// <summary>
    /// The player's own rank text, which showHallOfFamePaiHangUi sets whether or not the player is
    /// in the list.
    /// </summary>
    private UIText m_myPaiMing = null;
    /// <summary>
    /// The player's own value for the stat of the active tab.
    /// </summary>
    private UIText m_num = null;
    private UIList m_paiHangList = null;
    /// <summary>
    /// Power ranking, replaced by every reply whose index is not 1; its order is the rank order
    /// shown.
    /// </summary>
    internal List<SortData> m_PowerList = new List<SortData>();
    /// <summary>
    /// Level ranking, replaced by every reply with index 1.
    /// </summary>
    internal List<SortData> m_LevelList = new List<SortData>();
    /// <summary>
    /// Set once a level reply arrives, so an empty level list is not requested again on every
    /// click.
    /// </summary>
    private bool m_LevelReceived = false;
    /// <summary>
    /// The active tab. It starts as HallOfFameType_nomal, so neither tab handler's same-tab check
    /// skips the first reply.
    /// </summary>
    private HallOfFameType m_type = HallOfFameType.HallOfFameType_nomal;
    protected override void OnCreate()
    {
        // Replies to message 775 fill both ranking lists through OnGetRankMsg.
        Register(775, OnGetRankMsg);
        m_uiPanel = UIManager.CreatePanel("ui/uihalloffamePaihangbang.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uihalloffamePaihangbang.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_btnMeiLi = (UIButton)m_uiPanel.GetObject("btnfire", UIObject.UIObjectType.Button);
        m_btnZengSong = (UIButton)m_uiPanel.GetObject("btnlevel", UIObject.UIObjectType.Button);
        m_btnMeiLiText = (UIText)m_uiPanel.GetObject("btnfireText", UIObject.UIObjectType.Text);
        m_btnZengSongText = (UIText)m_uiPanel.GetObject("btnlevelText", UIObject.UIObjectType.Text);
        m_paiHangTips = (UIText)m_uiPanel.GetObject("paihangbangtips", UIObject.UIObjectType.Text);
        m_myPaiMing = (UIText)m_uiPanel.GetObject("mypaihang", UIObject.UIObjectType.Text);
        m_num = (UIText)m_uiPanel.GetObject("num", UIObject.UIObjectType.Text);
        m_paiHangList = (UIList)m_uiPanel.GetObject("paiHangList", UIObject.UIObjectType.List);
        // Any missing element stops setup here, before callbacks are wired and the first request
        // is sent.
        if (m_closeUi == null || m_btnMeiLi == null || m_btnMeiLiText == null || m_btnZengSong == null || m_btnZengSongText == null|| m_paiHangTips == null || m_myPaiMing == null || m_num == null || m_paiHangList == null)
        {
            Debug.Log("ui/uihalloffamePaihangbang.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_btnMeiLi.m_pCallBack = btnFireOnClick;
        m_btnZengSong.m_pCallBack = btnLevelOnClick;
        m_btnMeiLiText.SetText(StringManager.GetString("REDENVELOPE_5"));
        m_btnZengSongText.SetText(StringManager.GetString("REDENVELOPE_6"));
        m_paiHangTips.SetText(StringManager.GetString("HALLOFFAME_3"));
        m_paiHangTips.SetVisible(false);
        CS_GetSortData send = new CS_GetSortData();
        // Index 2 is requested on open. OnGetRankMsg treats every index other than 1 as the power
        // list, so this reply fills m_PowerList and opens the power tab.
        send.index = 2;
        Network.Send(send);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    void OnClickClose()
    {
        IGameUI<UIValentineDayPaiHangBang>.Close();
    }

    void btnFireOnClick()
    {
        // Clicking the tab that is already active does nothing. A later power reply while this tab
        // is open likewise updates m_PowerList without a redraw.
        if (m_type == HallOfFameType.HallOfFameType_0)
            return;

        // The active tab button gets state 2, scale 1.2 text and the 0xFFFFF5DB color, and the
        // other tab is reset to state 0, scale 1.0 and 0xFFD6D1CB. btnLevelOnClick applies the
        // mirror image.
        m_btnMeiLi.SetState(2);
        m_btnZengSong.SetState(0);
        m_btnZengSongText.SetFontScale(1.0f);
        m_btnZengSongText.SetDefaultColor(0xFFD6D1CB);
        m_btnMeiLiText.SetFontScale(1.2f);
        m_btnMeiLiText.SetDefaultColor(0xFFFFF5DB);
        m_type = HallOfFameType.HallOfFameType_0;
        // With no rows, the list is not cleared; only the tips text is shown over whatever rows
        // were built before.
        if (m_PowerList.Count > 0)
        {
            m_paiHangTips.SetVisible(false);
            showHallOfFamePaiHangUi(m_PowerList);
        }
        else
        {
            m_paiHangTips.SetVisible(true);
        }
    }

    void btnLevelOnClick()
    {
        if (m_type == HallOfFameType.HallOfFameType_1)
            return;

        // Only the first click sends the request; after a reply, even an empty one, the tab
        // switches.
        if (m_LevelList.Count <= 0 && !m_LevelReceived)
        {
            // The tab does not switch yet. OnGetRankMsg sets m_LevelReceived and calls this method
            // again, which then takes the else branch.
            CS_GetSortData send = new CS_GetSortData();
            send.index = 1;
            Network.Send(send);
        }
        else
        {
            m_btnMeiLi.SetState(0);
            m_btnZengSong.SetState(2);
            m_btnZengSongText.SetFontScale(1.2f);
            m_btnZengSongText.SetDefaultColor(0xFFFFF5DB);
            m_btnMeiLiText.SetFontScale(1.0f);
            m_btnMeiLiText.SetDefaultColor(0xFFD6D1CB);
            m_type = HallOfFameType.HallOfFameType_1;
            // An empty level list from the server shows the tips text instead of rebuilding the
            // rows.
            if (m_LevelList.Count > 0)
            {
                m_paiHangTips.SetVisible(false);
                showHallOfFamePaiHangUi(m_LevelList);
            }
            else
            {
                m_paiHangTips.SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds every row from list, which arrives in rank order. Entries 0 to 2 use template 0
    /// with a rank badge, and later entries use template 1 with the number i + 1. Null entries are
    /// skipped but still use up a rank position.
    /// </summary>
    void showHallOfFamePaiHangUi(List<SortData> list)
    {
        // The list is cleared and rebuilt on every call, so switching tabs redraws from the stored
        // list without a new request.
        m_paiHangList.Clear();
        string str = "";
        bool isInRank = false;
        for (int i = 0; i < list.Count; i++)
        {
            SortData p = list[i];
            if (p == null)
            {
                continue;
            }
            // When the player's own guid is found, the rank text uses position i + 1 (index 4
            // shows rank 5).
            if (p.playerid == RoleInfo.m_strGuid)
            {
                isInRank = true;
                str = string.Format(StringManager.GetString("HALLOFFAME_6"), (i + 1).ToString());
                m_myPaiMing.SetText(str);
                // On the power tab the own-stat line shows power via GameCommon.changeWan; on the
                // level tab it shows the level.
                if (m_type == HallOfFameType.HallOfFameType_0)
                    str = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(p.power, 100);
                else
                    str = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + p.level.ToString();
                m_num.SetText(str);
            }
            // The first three positions get the podium template.
            if (i < 3)
            {
                UIList.Element element = m_paiHangList.AddLine(0);
                if (element != null)
                {
                    element.m_UserData = p.playerid;
                    // All three background areas of a row send clicks to OnClickPlayer.
                    element.m_Collection.SetCallBack("nc_tankuangxinxibg0", OnClickPlayer);
                    element.m_Collection.SetCallBack("nc_tankuangxinxibg1", OnClickPlayer);
                    element.m_Collection.SetCallBack("nc_tankuangxinxibg2", OnClickPlayer);

                    {
                        //排行榜
                        str = "level_image";
                        UIImage paiHangImage = (UIImage)element.m_Collection.GetObject(str, UIObject.UIObjectType.Image);
                        if (paiHangImage != null)
                        {
                            // Badges rank_01 to rank_03 mark positions 1 to 3.
                            if (i == 0)
                            {
                                paiHangImage.Load("rank_01");
                            }
                            else if (i == 1)
                            {
                                paiHangImage.Load("rank_02");
                            }
                            else if (i == 2)
                            {
                                paiHangImage.Load("rank_03");
                            }
                            else
                            {
                                paiHangImage.SetVisible(false);
                            }
                        }
                    }
                    {
                        //玩家名字
                        str = "name";
                        UIText nameText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (nameText != null)
                        {
                            // Names are prefixed with the quality color code for p.color.
                            nameText.SetText(GameCommon.GetQualityColor(p.color) + p.name);
                        }
                    }
                    {
                        //vip
                        str = "txt_vip";
                        UIText vipText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (vipText != null)
                        {
                            vipText.SetText(p.vip.ToString());
                        }
                    }
                    {
                        //玩家头像
                        str = "icon";
                        UIIcon icon = (UIIcon)element.m_Collection.GetObject(str, UIObject.UIObjectType.Icon);
                        if (icon != null)
                        {
                            // The portrait is loaded from p.icon's number as a Partner item, with
                            // p.color as its quality.
                            icon.Load(p.icon.ToString(), p.color, Item.ItemType.Partner, 0);
                            icon.m_UserData = p.playerid;
                            // A click on the icon also goes to OnClickPlayer, which reads the guid
                            // from the list's selected row.
                            icon.m_pCallBack = OnClickPlayer;
                        }
                    }
                    {
                        //玩家战力/等级
                        str = "data";
                        UIText powerText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (powerText != null)
                        {
                            // The data field shows the stat that is not ranked: level on the power
                            // tab and power on the level tab. The data2 field below shows the
                            // ranked stat as a bare value.
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                str = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + p.level.ToString();
                            else
                                str = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(p.power, 100);
                            powerText.SetText(str);
                        }
                    }
                    {
                        //玩家军团
                        str = "juntuan";
                        UIText juntuanText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (juntuanText != null)
                        {
                            // An empty faction string falls back to the HALLOFFAME_8 text.
                            if (p.faction.Length > 0)
                                str = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + p.faction;
                            else
                                str = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + StringManager.GetString("HALLOFFAME_8");
                            juntuanText.SetText(str);
                        }
                    }
                    {

                        //玩家战力/等级
                        str = "data2";
                        UIText powerText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (powerText != null)
                        {
                            // The ranked stat: power through GameCommon.changeWan on the power
                            // tab, the plain level otherwise.
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                str = GameCommon.changeWan(p.power, 100);
                            else
                                str = p.level.ToString();
                            powerText.SetText(str);
                        }
                    }
                    {
                        //战力/等级
                        str = "mingrentang_level_bg0";
                        UIImage levelBg = (UIImage)element.m_Collection.GetObject(str, UIObject.UIObjectType.Image);
                        if (levelBg != null)
                        {
                            // The background and label images switch between the zhanli and level
                            // variants to match the tab.
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                levelBg.Load("mingrentang_zhanli_bg0");
                            else
                                levelBg.Load("mingrentang_level_bg0");
                        }
                    }
                    {
                        //战力/等级
                        str = "mingrentang_level";
                        UIImage levelImage = (UIImage)element.m_Collection.GetObject(str, UIObject.UIObjectType.Image);
                        if (levelImage != null)
                        {
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                levelImage.Load("paihang_zhandouli");
                            else
                                levelImage.Load("paihang_jiaosedengji");
                        }
                    }
                }
            }
            else
            {
                // Positions from the fourth on use template 1, whose badge is hidden and whose
                // rank is printed as a number instead.
                UIList.Element element = m_paiHangList.AddLine(1);
                if (element != null)
                {
                    element.m_UserData = p.playerid;
                    element.m_Collection.SetCallBack("nc_tankuangxinxibg0", OnClickPlayer);
                    element.m_Collection.SetCallBack("nc_tankuangxinxibg1", OnClickPlayer);
                    element.m_Collection.SetCallBack("nc_tankuangxinxibg2", OnClickPlayer);
                    {
                        //排行榜
                        str = "level_image";
                        UIImage paiHangImage = (UIImage)element.m_Collection.GetObject(str, UIObject.UIObjectType.Image);
                        if (paiHangImage != null)
                        {
                            paiHangImage.SetVisible(false);
                        }
                    }
                    {
                        //玩家名次
                        str = "paihang";
                        UIText paiHangText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (paiHangText != null)
                        {
                            // The printed rank is one-based, so index 3 prints 4.
                            int n = i + 1;
                            paiHangText.SetText(n.ToString());
                        }
                    }
                    {
                        //玩家名字
                        str = "name";
                        UIText nameText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (nameText != null)
                        {
                            nameText.SetText(GameCommon.GetQualityColor(p.color) + p.name);
                        }
                    }
                    {
                        //vip
                        str = "txt_vip";
                        UIText vipText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (vipText != null)
                        {
                            vipText.SetText(p.vip.ToString());
                        }
                    }
                    {
                        //玩家头像
                        str = "icon";
                        UIIcon icon = (UIIcon)element.m_Collection.GetObject(str, UIObject.UIObjectType.Icon);
                        if (icon != null)
                        {
                            icon.Load(p.icon.ToString(), p.color, Item.ItemType.Partner, 0);
                            // Unlike the podium rows, this icon gets no guid of its own; its click
                            // still reads the selected row's guid.
                            icon.m_pCallBack = OnClickPlayer;
                        }
                    }
                    {
                        //玩家战力/等级
                        str = "data";
                        UIText powerText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (powerText != null)
                        {
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                str = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + p.level.ToString();
                            else
                                str = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(p.power, 100);
                            powerText.SetText(str);
                        }
                    }
                    {
                        //玩家军团
                        str = "juntuan";
                        UIText juntuanText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (juntuanText != null)
                        {
                            if (p.faction.Length > 0)
                                str = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + p.faction;
                            else
                                str = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + StringManager.GetString("HALLOFFAME_8");
                            juntuanText.SetText(str);
                        }
                    }
                    {

                        //玩家战力/等级
                        str = "data2";
                        UIText powerText = (UIText)element.m_Collection.GetObject(str, UIObject.UIObjectType.Text);
                        if (powerText != null)
                        {
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                str = GameCommon.changeWan(p.power, 100);
                            else
                                str = p.level.ToString();
                            powerText.SetText(str);
                        }
                    }
                    {
                        //战力/等级
                        str = "mingrentang_level_bg0";
                        UIImage levelBg = (UIImage)element.m_Collection.GetObject(str, UIObject.UIObjectType.Image);
                        if (levelBg != null)
                        {
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                levelBg.Load("mingrentang_zhanli_bg0");
                            else
                                levelBg.Load("mingrentang_level_bg0");
                        }
                    }
                    {
                        //战力/等级
                        str = "mingrentang_level";
                        UIImage levelImage = (UIImage)element.m_Collection.GetObject(str, UIObject.UIObjectType.Image);
                        if (levelImage != null)
                        {
                            if (m_type == HallOfFameType.HallOfFameType_0)
                                levelImage.Load("paihang_zhandouli");
                            else
                                levelImage.Load("paihang_jiaosedengji");
                        }
                    }
                }
            }
        }


        // When the player's guid is not in the list, the rank line uses the HALLOFFAME_7 text, and
        // the stat comes from RoleInfo.m_uFight or RoleInfo.m_uLevel.
        if (!isInRank)
        {
            str = string.Format(StringManager.GetString("HALLOFFAME_6"), StringManager.GetString("HALLOFFAME_7"));
            m_myPaiMing.SetText(str);
            if (m_type == HallOfFameType.HallOfFameType_0)
                str = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(RoleInfo.m_uFight, 100);
            else
                str = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + RoleInfo.m_uLevel.ToString();
            m_num.SetText(str);
        }
        m_paiHangList.AdjustSize();
        // Row animations restart from the frame after the current one.
        m_paiHangList.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
    }

    void OnGetRankMsg(GaldevioPacket p)
    {
        SC_GetSortData rankFightNum = new SC_GetSortData(p);
        // An index 1 reply fills the level list and marks it received; every other index replaces
        // the power list. The tab handler is called either way, so a reply for the tab already
        // open returns early without a redraw.
        if (rankFightNum.index == 1)
        {
            m_LevelList = rankFightNum.sortlist;
            m_LevelReceived = true;
            btnLevelOnClick();
        }
        else
        {
            m_PowerList = rankFightNum.sortlist;
            btnFireOnClick();
        }
    }
    void OnClickPlayer()
    {
        // The guid comes from the selected row's m_UserData, which is set on every row as it is
        // built.
        string guid = (string)m_paiHangList.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(guid);
    }
}
