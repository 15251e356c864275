/*
 * Shows the raid panel for one guild star base: the owning guild, its combat power and level, the
 * base's reward list, today's raid count and the next raid hour. OnCreate builds the panel and
 * caches its widgets. ShowUI then fills them and stores the two base records that OnClickRuQin
 * reads when the raid button is pressed. Raid data looked up by the base's define ID decides two
 * things: whether reward counts are shown and whether a new raid request is allowed.
 */
using System;

/// <summary>
/// Ui入侵总界面
/// </summary>
class GuildRuqin : IGameUI<GuildRuqin>
{
    private UIPanel m_uiPanel = null;

    private UIText m_guildName = null;

    private UIText m_zdlNum = null;
    private UIText m_zhianNum = null;

    private UIList m_rewardList = null;

    private UIText m_ruqinNum = null;

    private UIButton m_ruqinBtn = null;

    private UIText m_ruqinTxt = null;

    private UIText m_ruqinTime = null;

    private UIText m_techanText = null;

    /// <summary>
    /// These two fields are set only by ShowUI, and OnClickRuQin dereferences both, so the raid
    /// button relies on ShowUI having run first.
    /// </summary>
    private GuildFightConfig.StarBase m_starBase = null;
    private FB_StarBase m_fbStarBase = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/ui_jtruqin.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("helpbtn", OnClickHelp);

        m_guildName = (UIText)m_uiPanel.GetObject("guildname", UIObject.UIObjectType.Text);
        m_zdlNum = (UIText)m_uiPanel.GetObject("zdl_num", UIObject.UIObjectType.Text);
        m_zhianNum = (UIText)m_uiPanel.GetObject("zhiannum", UIObject.UIObjectType.Text);
        m_rewardList = (UIList)m_uiPanel.GetObject("rewardlist", UIObject.UIObjectType.List);
        m_ruqinNum = (UIText)m_uiPanel.GetObject("ruqinnum", UIObject.UIObjectType.Text);
        m_ruqinBtn = (UIButton)m_uiPanel.GetObject("ruqinbtn", UIObject.UIObjectType.Button);
        m_ruqinTxt = (UIText)m_uiPanel.GetObject("ruqintxt", UIObject.UIObjectType.Text);
        m_ruqinTime = (UIText)m_uiPanel.GetObject("ruqintime", UIObject.UIObjectType.Text);
        m_techanText = (UIText)m_uiPanel.GetObject("techan_name", UIObject.UIObjectType.Text);

        m_ruqinBtn.m_pCallBack = OnClickRuQin;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowUI(GuildFightConfig.StarBase starBase, FB_StarBase fbStarBase)
    {
        string nextHour = "";
        // Pads the hour to two digits, e.g. 7 becomes "07".
        if (GuildFightManager.m_FbBaseInfo.nextHour < 10)
        {
            nextHour = "0" + GuildFightManager.m_FbBaseInfo.nextHour;
        	
        	
        }
        else
        {
            nextHour = GuildFightManager.m_FbBaseInfo.nextHour.ToString();
        	
            }

        // The padded hour is passed as the only format argument to the localized GUILD_QUQINTIME
        // string.
        m_ruqinTime.SetText(string.Format(StringManager.GetString("GUILD_QUQINTIME"), nextHour));

        this.m_starBase = starBase;
        this.m_fbStarBase = fbStarBase;

        // An empty owner name means nobody holds this base; a placeholder is shown and raiding is
        // refused.
        if(fbStarBase.ZhanlingfacName=="")
            m_guildName.SetText(StringManager.GetString("GUILD_WU"));
        else
            m_guildName.SetText(fbStarBase.ZhanlingfacName);
        // Reward string format is entries separated by ';', each "type-itemID-base"; a malformed
        // entry throws on conversion.
        m_zdlNum.SetText(GameCommon.changeSmallWan(fbStarBase.ZhanlingFacZdl));
        m_zhianNum.SetText(fbStarBase.ZhanlingFacLevel.ToString());



        // Non-null raid data means this player already has a raid on this base. It switches the
        // heading to GUILD_MYENC and turns on the per-reward counts below.
        FB_Ruqing ruqingdata = GuildFightManager.GetRuQinData(m_starBase.m_defineid);
        bool isRu = false;
        if(ruqingdata!=null)
        {
            isRu = true;
            m_techanText.SetText(StringManager.GetString("GUILD_MYENC"));
        }

        string enc = starBase.m_encStr;
        // Each ';'-separated entry becomes one list line. An empty m_encStr still yields one empty
        // entry, and converting its empty first part throws.
        string[] rewards = enc.Split(';');
        for (int i = 0; i < rewards.Length; i++)
        {
            // Every row uses template 0. Its count text starts hidden and is revealed only in the
            // raided case.
            UIList.Element ele = m_rewardList.AddLine(0);

            UIIcon rewardIcon = (UIIcon)ele.m_Collection.GetObject("eicon", UIObject.UIObjectType.Icon);
            UIText rewardName = (UIText)ele.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
            UIText rewardNum = (UIText)ele.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
            rewardNum.SetVisible(false);
            string[] reward = rewards[i].Split('-');
            // The parts are read as type, item ID and base amount, in that order. The type is cast
            // to RewardManager.ERewardType to resolve the item config.
            UInt32 rewardType = Convert.ToUInt32(reward[0]);
            UInt32 rewardItemID = Convert.ToUInt32(reward[1]);
            UInt32 rewardItemBase = Convert.ToUInt32(reward[2]);

            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, rewardItemID);

            rewardIcon.LoadItem(rewardItem, true);
            rewardName.SetText(GameCommon.GetQualityColor(rewardItem.m_strName, rewardItem.m_uQuality));

            // The delegate captures rewardItem, which is declared inside the loop, so each icon
            // opens its own item's info.
            rewardIcon.m_pCallBack = delegate()
            {
                ShowItemInfo(rewardItem);
            };

            // Counts appear only when the player already has raid data for this base; shown count
            // is encNum times the base amount, e.g. 3 * 20 = "x60".
            if (isRu)
            {
                rewardNum.SetVisible(true);
                rewardNum.SetText("x" + (ruqingdata.encNum * rewardItemBase));
            	
            	}
            

            
        }

        m_rewardList.AdjustSize();

        // Shows today's raid count over the maximum, e.g. "2/3". The same two values drive the
        // daily-limit check in OnClickRuQin.
        m_ruqinNum.SetText(GuildFightManager.m_FbBaseInfo.todayRuqin + "/" + GuildFightManager.m_FbBaseInfo.MaxRuqin);
    }

    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    void OnClickRuQin()
    {

        // Checks run in order: unowned base, daily limit reached, already raided; the request is
        // sent only if all pass.
        if (m_fbStarBase.ZhanlingfacName == "")
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_STARCANTRUQIN"));
            return;
        }
        else if (GuildFightManager.m_FbBaseInfo.todayRuqin >= GuildFightManager.m_FbBaseInfo.MaxRuqin)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_RUQINMAXTIP"));
            return;
        }

        // The raid data is looked up again here rather than reusing ShowUI's result, so a raid
        // recorded after the panel was filled is still caught.
        FB_Ruqing ruqingdata = GuildFightManager.GetRuQinData(m_starBase.m_defineid);
        if (ruqingdata != null)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_ALREADYRUQIN"));
            return;
        }

        // Only the base's define ID is sent. This handler neither updates the shown raid count nor
        // closes the panel.
        Network.Send(new CS_FB_Ruqin()
        {
            defineid = m_starBase.m_defineid
        });

    }

    void OnClickClose()
    {
        IGameUI<GuildRuqin>.Close(false);
    }

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.GUILDRUQIN);
    }
}
