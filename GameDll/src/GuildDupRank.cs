/*
 * Shows the guild dungeon damage ranking popup. OnCreate loads the panel and caches the header
 * texts and the list. ShowList fills the header from the player's own rank and damage in the
 * server reply, then adds one line per entry of HurtRankOnOne, in the order received. The close
 * button shuts the panel.
 */
using System.Collections.Generic;
class GuildDupRank : IGameUI<GuildDupRank>
{
    UIPanel m_uiPanel = null;
    UIList m_rankList;
    UIText m_myRank;
    UIText m_myNum;
    UIText m_atkNum;
    UIText m_nobodyTip;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guildpaihang.xml");
        m_rankList = m_uiPanel.GetObject("zhanjilist", UIObject.UIObjectType.List) as UIList;
        m_myRank = m_uiPanel.GetObject("myhighestatk", UIObject.UIObjectType.Text) as UIText;
        m_myNum = m_uiPanel.GetObject("mynum", UIObject.UIObjectType.Text) as UIText;
        m_atkNum = m_uiPanel.GetObject("myatknum", UIObject.UIObjectType.Text) as UIText;
        m_nobodyTip = m_uiPanel.GetObject("nobodytip", UIObject.UIObjectType.Text) as UIText;
        // Hidden until ShowList receives an empty ranking.
        m_nobodyTip.SetVisible(false);
        m_uiPanel.SetCallBack("closebtn", OnClickClose);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowList(SC_FactionGetHurtRankRet msg)
    {
        var playerlist = msg.HurtRankOnOne;
        // A rank of 0 shows the not-ranked text instead of a number.
        if (msg.myHurtRankOnOne == 0)
            m_myRank.SetText(StringManager.GetString("GUILD_ZUIGAOATKRANK") + StringManager.GetString("GUILD_WEISHANGBANG"));
        else
            m_myRank.SetText(StringManager.GetString("GUILD_ZUIGAOATKRANK") + "" + msg.myHurtRankOnOne);
        // Today's attack count defaults to 0 and is overwritten only if the player's name appears
        // in the list below.
        m_myNum.SetText(StringManager.GetString("GUILD_TODAYATKNUM") + "0");
        m_atkNum.SetText(StringManager.GetString("GUILD_TODAYHIGHESTATK") + GameCommon.changeWan(msg.myHurtOnOne, 100));

        // With no entries the tip is shown and the method returns before any line is added or
        // AdjustSize runs.
        if (playerlist.Count == 0)
        {
            m_nobodyTip.SetVisible(true);
            return;
        }
        UIObjectCollection obj = null;
        for (var i = 0; i < playerlist.Count; i++)
        {
            // Lines are appended to whatever the list already holds; ShowList does not clear it.
            obj = m_rankList.AddLine(0, false).m_Collection;
            // The player's own entry is found by name comparison.
            if (playerlist[i].playerName == RoleInfo.m_strName)
            {
                m_myNum.SetText(StringManager.GetString("GUILD_TODAYATKNUM") + playerlist[i].atktimes);
            }
            var rank = (UIText)obj.GetObject("rank", UIObject.UIObjectType.Text);
            var atkNum = (UIText)obj.GetObject("atknum", UIObject.UIObjectType.Text);
            var highestpower = (UIText)obj.GetObject("highestpower", UIObject.UIObjectType.Text);
            var name = (UIText)obj.GetObject("name", UIObject.UIObjectType.Text);
            var rankicon = (UIIcon)obj.GetObject("rankicon", UIObject.UIObjectType.Icon);
            var vipicon = (UIIcon)obj.GetObject("vipicon", UIObject.UIObjectType.Icon);
            var headicon = (UIIcon)obj.GetObject("headicon", UIObject.UIObjectType.Icon);
            var waikuang = (UIIcon)obj.GetObject("waikuang", UIObject.UIObjectType.Icon);
            var vipLevel = (UIText)obj.GetObject("vip_level", UIObject.UIObjectType.Text);
            name.SetText(playerlist[i].playerName);
            atkNum.SetText(StringManager.GetString("GUILD_TODAYATKNUM") + playerlist[i].atktimes);
            highestpower.SetText(StringManager.GetString("GUILD_TODAYHIGHESTATK") + GameCommon.changeWan(playerlist[i].hurt, 100));
            // Any VIP level above 0 uses the first frame pair, level 0 the second.
            if (playerlist[i].playerVipLevel > 0)
            {
                vipicon.Load("nc_vipkuang1");
                waikuang.Load("nc_vipheadkuang1");
            }
            else
            {
                vipicon.Load("nc_vipkuang0");
                waikuang.Load("nc_vipheadkuang0");
            }
            vipLevel.SetText(playerlist[i].playerVipLevel.ToString());
            var conf = Partner.GetPartnerItem(playerlist[i].playerDefineId);
            headicon.Load(conf.m_strHead, conf.m_uQuality, Item.ItemType.Partner);
            // The rank is the list index plus one, so it depends on server order. Indexes 0 to 2
            // show the medal icons rank_01 to rank_03 and hide the number; index 3 onward shows
            // text, e.g. index 3 shows "4".
            if (i > 2)
            {
                rankicon.SetVisible(false);
                rank.SetText((i + 1).ToString());
            }
            else
            {
                rank.SetVisible(false);
                rankicon.Load("rank_0" + (i + 1));
            }
        }
        // Resizes the list once, after all lines are added.
        m_rankList.AdjustSize();
    }

    List<OnePlayerStruct> SortPlayerList(List<OnePlayerStruct> playerlist)
    {
        for (int i = 0; i < playerlist.Count; i++)
        {
            int nextIndex = i + 1;
            while (nextIndex < playerlist.Count)
            {
                nextIndex++;
            }
        }
        return playerlist;
    }

    void OnClickClose()
    {
        Close(true);
    }
}
