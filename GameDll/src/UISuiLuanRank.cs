/*
 * A ranking panel. It registers a handler for packet 775, asks the server for sort list 4 and,
 * when a reply for list 4 arrives, sorts the entries and fills one list line per player. Until
 * then the player's own row shows a placeholder string, the role name and the locally known best
 * pass count. If the player appears in the reply, that row is overwritten with the rank and value
 * from it. Clicking a line opens that player's formation, using the id stored on the line.
 */
using System;
using System.Collections.Generic;
using System.Text;

class UISuiLuanRank : IGameUI<UISuiLuanRank>
{
    private UIPanel m_uiPanel = null;
    private UIList m_listPlayers = null;
    private UIText m_txtMyRank, m_txtMyName, m_txtMyStar;

    private List<SortData> m_RankPlayers = new List<SortData>(); 
    protected override void OnCreate()
    {
        Register(775, OnGetRankMsg);
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluanrank.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        m_txtMyRank = (UIText)m_uiPanel.GetObject("txt_my_rank", UIObject.UIObjectType.Text);
        m_txtMyName = (UIText)m_uiPanel.GetObject("txt_my_name", UIObject.UIObjectType.Text);
        m_txtMyStar = (UIText)m_uiPanel.GetObject("txt_my_star", UIObject.UIObjectType.Text);

        m_txtMyRank.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
        m_txtMyName.SetText(GameCommon.GetQualityColor(RoleInfo.m_strName, RoleInfo.m_uQuality));
        m_txtMyStar.SetText(SuiLuanManager.m_nHighPass + StringManager.GetString("SUILUAN_PASS"));

        m_listPlayers = (UIList)m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List);

        SendGetRankMsg();
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    private void OnClickClose()
    {
        IGameUI<UISuiLuanRank>.Close(false);
    }

    private void SendGetRankMsg()
    {
        CS_GetSortData kneed = new CS_GetSortData();
        kneed.index = 4;
        Network.Send(kneed);
    }
    //接收
    private void OnGetRankMsg(GaldevioPacket p)
    {
        SC_GetSortData msg = new SC_GetSortData(p);
        // Replies for other list indexes share this packet and are ignored.
        if (msg.index == 4)
        {
            m_RankPlayers = msg.sortlist;
            ShowPlayers();
        }
    }

    private void ShowPlayers()
    {
        // Orders by value, then level, then power, all descending: a value of 10 comes before 8,
        // and ties fall through to the next key.
        m_RankPlayers.Sort(delegate(SortData a, SortData b)
        {
            int value = -(a.value.CompareTo(b.value));
            if (value == 0)
            {
                value = -(a.level.CompareTo(b.level));
                if (value == 0)
                {
                    value = -(a.power.CompareTo(b.power));
                }
            }
            return value;
        });

        UIList.Element uiaddE = null;
        UIText uiR = null;
        SortData sd = null;
        for (int i = 0; i < m_RankPlayers.Count; ++i)
        {
            sd = m_RankPlayers[i];
            uiaddE = m_listPlayers.AddLine(0);
            // OnClickPlayer reads this player id back from the selected line.
            uiaddE.m_UserData = sd.playerid;
            
            UIImage uiSort = (UIImage)uiaddE.m_Collection.GetObject("rank_sort", UIObject.UIObjectType.Image);
            UIImage uiBack = (UIImage)uiaddE.m_Collection.GetObject("backImge", UIObject.UIObjectType.Image);
            uiBack.m_pCallBack = OnClickPlayer;

            // The top three lines get medal and background images instead of a number. Lines from
            // the fourth on show i + 1, and the player's own line among them uses a separate
            // background.
            if (i == 0)
            {
                uiSort.Load("rank_01");
                uiBack.Load("paihangdi01");
            }
            else if (i == 1)
            {
                uiSort.Load("rank_02");
                uiBack.Load("paihangdi02");
            }
            else if (i == 2)
            {
                uiSort.Load("rank_03");
                uiBack.Load("paihangdi03");
            }
            else
            {
                uiBack.Load("paihangdi05");
                if (sd.playerid == RoleInfo.m_strGuid)
                {
                    uiBack.Load("paihangdi04");
                }
                uiaddE.m_Collection.SetText("index", (i + 1).ToString());
            }

            uiR = (UIText)uiaddE.m_Collection.GetObject("playername", UIObject.UIObjectType.Text);
            uiR.SetText(GameCommon.GetQualityColor(sd.name, sd.color));
            
            uiR = (UIText)uiaddE.m_Collection.GetObject("txt_vip", UIObject.UIObjectType.Text);
            uiR.SetText(sd.vip.ToString());

            // When the player's own entry is found, the summary at the top shows its position in
            // this sorted list.
            if (sd.playerid == RoleInfo.m_strGuid)
            {
                m_txtMyRank.SetText((i + 1).ToString());
                m_txtMyName.SetText(GameCommon.GetQualityColor(sd.name, sd.color));
                m_txtMyStar.SetText(sd.value + StringManager.GetString("SUILUAN_PASS"));
            }

            uiR = (UIText)uiaddE.m_Collection.GetObject("starcount", UIObject.UIObjectType.Text);
            uiR.SetText(sd.value + StringManager.GetString("SUILUAN_PASS"));
        }

        m_listPlayers.AdjustSize();
    }
    private void OnClickPlayer()
    {
        // m_UserData was set to the player id in ShowPlayers.
        string strGuid = (string)m_listPlayers.m_pSelectElement.m_UserData;
        FormationManager.OpenPlayerFormation(strGuid);
    }
}
