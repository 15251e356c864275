/*
 * Shows the hall-of-fame ranking with two tabs, power and level, each filled from message 775.
 * OnCreate fetches the controls, wires the buttons and asks for list 2. The reply lands in
 * OnGetRankMsg, which stores index 1 as the level list and any other index as the power list, then
 * calls the matching tab handler to switch to it. The level list is requested only on the first
 * click of its tab. showHallOfFamePaiHangUi rebuilds the rows for whichever tab m_type names and
 * fills in the player's own rank and value lines.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// m_type starts at HallOfFameType_nomal, which neither tab handler treats as its own tab, so the
/// first switch to either tab is never ignored as already active.
/// </summary>
class UIHallOfFamePaiHangBang : IGameUI<UIHallOfFamePaiHangBang>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;    
    private UIButton m_btnFire = null;
    private UIText m_btnFireText = null;
    private UIButton m_btnlevel = null;
    private UIText m_btnlevelText = null;

    private UIText m_paiHangTips = null;
    private UIText m_myPaiMing = null;
    private UIText m_num = null;
    private UIList m_paiHangList = null;
    /// <summary>
    /// Power ranking, replaced by every 775 reply whose index is not 1.
    /// </summary>
    internal List<SortData> m_PowerList = new List<SortData>();
    internal List<SortData> m_LevelList = new List<SortData>();
    /// <summary>
    /// Set once a level reply arrives, even an empty one, so later clicks show the tips text
    /// instead of asking again.
    /// </summary>
    private bool m_LevelReceived = false;
    private HallOfFameType m_type = HallOfFameType.HallOfFameType_nomal;
    protected override void OnCreate()
    {        
        // The handler is registered before the panel is built. If the panel or a control fails to
        // load, OnCreate logs and returns early, leaving the handler in place, the buttons unwired
        // and no request sent.
        Register(775, OnGetRankMsg);
        m_uiPanel = UIManager.CreatePanel("ui/uihalloffamePaihangbang.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uihalloffamePaihangbang.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_btnFire = (UIButton)m_uiPanel.GetObject("btnfire", UIObject.UIObjectType.Button);
        m_btnlevel = (UIButton)m_uiPanel.GetObject("btnlevel", UIObject.UIObjectType.Button);
        m_btnFireText = (UIText)m_uiPanel.GetObject("btnfireText", UIObject.UIObjectType.Text);
        m_btnlevelText = (UIText)m_uiPanel.GetObject("btnlevelText", UIObject.UIObjectType.Text);
        m_paiHangTips = (UIText)m_uiPanel.GetObject("paihangbangtips", UIObject.UIObjectType.Text);
        m_myPaiMing = (UIText)m_uiPanel.GetObject("mypaihang", UIObject.UIObjectType.Text);
        m_num = (UIText)m_uiPanel.GetObject("num", UIObject.UIObjectType.Text);
        m_paiHangList = (UIList)m_uiPanel.GetObject("paiHangList", UIObject.UIObjectType.List);

        if (m_closeUi == null || m_btnFire == null || m_btnFireText == null || m_btnlevel == null || m_btnlevelText == null || m_paiHangTips == null
            || m_myPaiMing == null || m_num == null || m_paiHangList == null)
        {
            Debug.Log("ui/uihalloffamePaihangbang.xml is error");
            return;
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_btnFire.m_pCallBack = btnFireOnClick;
        m_btnlevel.m_pCallBack = btnLevelOnClick;
        m_btnFireText.SetText(StringManager.GetString("HALLOFFAME_1"));
        m_btnlevelText.SetText(StringManager.GetString("HALLOFFAME_2"));
        m_paiHangTips.SetText(StringManager.GetString("HALLOFFAME_3"));
        // The tips text shows only when the active tab's list is empty, so it starts hidden.
        m_paiHangTips.SetVisible(false);
        CS_GetSortData msg = new CS_GetSortData();
        // Only the power list (index 2) is requested on open; its reply switches to the power tab
        // through btnFireOnClick.
        msg.index = 2;
        Network.Send(msg);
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
        Close();
    }

    void btnFireOnClick()
    {
        // Clicking the tab already shown does nothing, so repeated clicks don't rebuild the rows.
        if (m_type == HallOfFameType.HallOfFameType_0)
        {
            return;
        }
        // State 2 marks the active tab and 0 the other. The active label is drawn at 1.2 scale in
        // the lighter colour, and the other label goes back to scale 1.
        m_btnFire.SetState(2);
        m_btnlevel.SetState(0);
        m_btnlevelText.SetFontScale(1);
        m_btnlevelText.SetDefaultColor(0xFFD6D1CB);
        m_btnFireText.SetFontScale(1.2f);
        m_btnFireText.SetDefaultColor(0xFFFFF5DB);
        m_type = HallOfFameType.HallOfFameType_0;

        // An empty power list only shows the tips text; the list control keeps whatever rows it
        // had.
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
        {
            return;
        }
        // On the first click with no level data, this sends request index 1 and returns without
        // switching. The reply sets m_LevelReceived and calls this method again, and the switch
        // happens then.
        if (m_LevelList.Count <= 0 && !m_LevelReceived)
        {
            CS_GetSortData msg = new CS_GetSortData();
            msg.index = 1;
            Network.Send(msg);
            return;
        }        
        m_btnFire.SetState(0);
        m_btnlevel.SetState(2);
        m_btnlevelText.SetFontScale(1.2f);
        m_btnlevelText.SetDefaultColor(0xFFFFF5DB);
        m_btnFireText.SetFontScale(1);
        m_btnFireText.SetDefaultColor(0xFFD6D1CB);
        m_type = HallOfFameType.HallOfFameType_1;
        // An empty level list from the server shows the tips text instead of rebuilding the rows.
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

    void showHallOfFamePaiHangUi(List<SortData> list)
    {
        // Rows are rebuilt from scratch on every call, for whichever tab m_type names.
        m_paiHangList.Clear();
        string text = "";
        // Records whether the player was found in the list; if not, the block after the loop fills
        // the own-rank lines.
        bool mimg = false;
        for (int i = 0; i < list.Count; ++i)
        {
            SortData data = list[i];
            // Null entries are skipped but still use up their index, so later rows keep their list
            // positions as ranks.
            if (data == null)
            {
                continue;
            }
            // The player is found by comparing playerid with RoleInfo.m_strGuid. The rank shown is
            // the index plus one, so index 0 reads as rank 1.
            if (data.playerid == RoleInfo.m_strGuid)
            {
                mimg = true;
                text = string.Format(StringManager.GetString("HALLOFFAME_6"), (i + 1).ToString());
                m_myPaiMing.SetText(text);
                // The own-value line shows the ranked figure: power on the power tab, level on the
                // level tab.
                if (m_type == HallOfFameType.HallOfFameType_0)
                {
                    text = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(data.power);
                }
                else
                {
                    text = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + data.level.ToString();
                }
                m_num.SetText(text);
            }
            // The first three entries use line template 0 with medal images; the rest use template
            // 1 with a numeric rank.
            if (i < 3)
            {
                UIList.Element element = m_paiHangList.AddLine(0);
                // If AddLine fails, the row is skipped, but the own-rank check above has already
                // run for this entry.
                if (element == null)
                {
                    continue;
                }
                // The row carries the player id, which OnClickPlayer reads back from the selected
                // element.
                element.m_UserData = data.playerid;
                element.m_Collection.SetCallBack("nc_tankuangxinxibg0", OnClickPlayer);
                element.m_Collection.SetCallBack("nc_tankuangxinxibg1", OnClickPlayer);
                element.m_Collection.SetCallBack("nc_tankuangxinxibg2", OnClickPlayer);
                text = "level_image";
                UIImage img = (UIImage)element.m_Collection.GetObject(text, UIObject.UIObjectType.Image);
                if (img != null)
                {
                    // Indexes 0, 1 and 2 load rank_01, rank_02 and rank_03.
                    if (i == 0)
                    {
                        img.Load("rank_01");
                    }
                    else if (i == 1)
                    {
                        img.Load("rank_02");
                    }
                    else if (i == 2)
                    {
                        img.Load("rank_03");
                    }
                    else 
                    {
                        img.SetVisible(false);
                    }
                }
                text = "name";
                UIText txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    txt.SetText(GameCommon.GetQualityColor(data.color) + data.name);
                }
                text = "txt_vip";
                UIText vip = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (vip != null)
                {
                    vip.SetText(data.vip.ToString());
                }
                text = "icon";
                UIIcon icon = (UIIcon)element.m_Collection.GetObject(text, UIObject.UIObjectType.Icon);
                if (icon != null)
                {
                    icon.Load(data.icon.ToString(), data.color, Item.ItemType.Partner);
                    // OnClickPlayer reads the selected list element's m_UserData, not the icon's.
                    icon.m_UserData = data.playerid;
                    icon.m_pCallBack = OnClickPlayer;
                }
                text = "data";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    // The data line shows the figure that is not being ranked (level on the power
                    // tab, power on the level tab), while data2 below shows the ranked one.
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        text = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + data.level.ToString();
                    }
                    else
                    {
                        text = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(data.power);
                    }
                    txt.SetText(text);
                }
                text = "juntuan";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    // An empty faction name is replaced by the HALLOFFAME_8 text.
                    if (data.faction.Length > 0 )
                        text = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + data.faction;
                    else
                        text = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + StringManager.GetString("HALLOFFAME_8");

                    txt.SetText(text );
                }
                text = "data2";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        text = GameCommon.changeWan(data.power);
                    }
                    else
                    {
                        text = data.level.ToString();
                    }
                    txt.SetText(text);
                }
                text = "mingrentang_level_bg0";
                img = (UIImage)element.m_Collection.GetObject(text, UIObject.UIObjectType.Image);
                if (img != null)
                {
                    // The background and label images switch between the power and level artwork
                    // to match the tab.
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                       img.Load("mingrentang_zhanli_bg0");
                    }
                    else
                    {
                        img.Load("mingrentang_level_bg0");
                    }
                }
                text = "mingrentang_level";
                img = (UIImage)element.m_Collection.GetObject(text, UIObject.UIObjectType.Image);
                if (img != null)
                {
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        img.Load("paihang_zhandouli");
                    }
                    else
                    {
                        img.Load("paihang_jiaosedengji");
                    }                    
                }
            }
            else
            {
                // Rows from index 3 on use template 1. The medal image is hidden and the rank text
                // shows i + 1, so index 3 shows 4.
                UIList.Element element = m_paiHangList.AddLine(1);
                if (element == null)
                {
                    continue;
                }
                element.m_UserData = data.playerid;
                element.m_Collection.SetCallBack("nc_tankuangxinxibg0", OnClickPlayer);
                element.m_Collection.SetCallBack("nc_tankuangxinxibg1", OnClickPlayer);
                element.m_Collection.SetCallBack("nc_tankuangxinxibg2", OnClickPlayer);
                text = "level_image";
                UIImage img = (UIImage)element.m_Collection.GetObject(text, UIObject.UIObjectType.Image);
                if (img != null)
                {
                    img.SetVisible(false);
                }
                text = "paihang";
                UIText txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    txt.SetText((i + 1).ToString());
                }                
                text = "name";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    txt.SetText(GameCommon.GetQualityColor(data.color) + data.name);
                }
                text = "txt_vip";
                UIText vip = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (vip != null)
                {
                    vip.SetText(data.vip.ToString());
                }
                text = "icon";
                UIIcon icon = (UIIcon)element.m_Collection.GetObject(text, UIObject.UIObjectType.Icon);
                if (icon != null)
                {
                    icon.Load(data.icon.ToString(), data.color, Item.ItemType.Partner);
                    icon.m_pCallBack = OnClickPlayer;
                }
                text = "data";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        text = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + data.level.ToString();
                    }
                    else
                    {
                        text = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(data.power);
                    }
                    txt.SetText(text);
                }
                text = "juntuan";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    if (data.faction.Length > 0)
                        text = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + data.faction;
                    else
                        text = "#ce8e4bc" + StringManager.GetString("JUNTUAN") + ":#C " + StringManager.GetString("HALLOFFAME_8");

                    txt.SetText(text);
                }
                text = "data2";
                txt = (UIText)element.m_Collection.GetObject(text, UIObject.UIObjectType.Text);
                if (txt != null)
                {
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        text = GameCommon.changeWan(data.power);
                    }
                    else
                    {
                        text = data.level.ToString();
                    }
                    txt.SetText(text);
                }
                text = "mingrentang_level_bg0";
                img = (UIImage)element.m_Collection.GetObject(text, UIObject.UIObjectType.Image);
                if (img != null)
                {
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        img.Load("mingrentang_zhanli_bg0");
                    }
                    else
                    {
                        img.Load("mingrentang_level_bg0");
                    }
                }
                text = "mingrentang_level";
                img = (UIImage)element.m_Collection.GetObject(text, UIObject.UIObjectType.Image);
                if (img != null)
                {
                    if (m_type == HallOfFameType.HallOfFameType_0)
                    {
                        img.Load("paihang_zhandouli");
                    }
                    else
                    {
                        img.Load("paihang_jiaosedengji");
                    }
                }
            }
        }
        // When the player is not in the list, the rank text uses HALLOFFAME_7, and the value line
        // falls back to the player's own power (RoleInfo.m_uFight) or level (RoleInfo.m_uLevel).
        if (!mimg)
        {
            text = string.Format(StringManager.GetString("HALLOFFAME_6"), StringManager.GetString("HALLOFFAME_7"));
            m_myPaiMing.SetText(text);
            if (m_type == HallOfFameType.HallOfFameType_0)
            {
                text = "#ce8e4bc" + StringManager.GetString("HALLOFFAME_4") + ":#C " + GameCommon.changeWan(RoleInfo.m_uFight);
            }
            else
            {
                text = "#ce8e4bc" + StringManager.GetString("LEVEL") + ":#C " + RoleInfo.m_uLevel.ToString();
            }
            m_num.SetText(text);
        }
        // Resizes the list to fit the rows just added, then restarts its animation, passing the
        // next game frame.
        m_paiHangList.AdjustSize();		
        m_paiHangList.ResetAnim(5000.0f, GameRoot.m_uGameFrame + 1);
    }

    void OnGetRankMsg(GaldevioPacket p)
    {
        SC_GetSortData msg = new SC_GetSortData(p);
        // Index 1 is the level list; every other index is taken as the power list.
        if (msg.index == 1)
        {
            m_LevelList = msg.sortlist;
            m_LevelReceived = true;
            // Calling the tab handler switches to the list just received. If that tab is already
            // active, the handler returns at once, so a repeated reply for the shown tab stores
            // the data without redrawing.
            btnLevelOnClick();
        }
        else
        {
            m_PowerList = msg.sortlist;
            btnFireOnClick();
        }
        
    }
    void OnClickPlayer()
    {
        // The selected row's m_UserData holds the playerid set when the row was built; it is cast
        // back to string and passed on.
        string name = (string)m_paiHangList.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(name);
    }

}
/// <summary>
/// Plain field holder with no methods of its own.
/// </summary>
class ChangeTextNum
{
    internal string m_idx;
    internal uint m_num;
    internal UIText m_text;
    internal float m_leftTime;
    internal uint m_fontSize;
}
class MessageText
{
    internal uint m_id;
    internal UIText m_text;
    internal float m_leftTime;
    internal bool m_isRemove;
    internal uint m_isVisible;
    /// <summary>
    /// Each instance gets a new array of nine slots, all null until filled.
    /// </summary>
    internal UIImage[] m_image = new UIImage[9];

}
