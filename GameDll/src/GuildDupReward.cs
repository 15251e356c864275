/*
 * Shows the guild dungeon clear rewards window. OnCreate builds the panel and calls ShowUiInfo,
 * which reads GuildManager.m_dupBaseInfo and writes the progress line. ShowUiInfo then sorts each
 * configured dungeon into claimable, not reached and claimed groups, and AddListLine renders them
 * in that order. Each config reward string is parsed as three semicolon-separated entries of type,
 * id and count. Claim buttons send CS_FactionDupGetTGJL, and OnGetRewardRet turns a reply's
 * dungeon config into the reward popup.
 */
using UnityEngine;
using System.Collections.Generic;

class GuildDupReward : IGameUI<GuildDupReward>
{
    UIPanel m_uiPanel;
    UIText m_curJindu;
    UIList m_rewardList;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guildtongguanreward.xml");

        m_curJindu = m_uiPanel.GetObject("curjindu") as UIText;
        m_rewardList = m_uiPanel.GetObject("reward_list") as UIList;
        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        ShowUiInfo();
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// True when the dungeon id, cast to byte, equals any entry of RoleInfo.m_fac_tgjl; an empty
    /// list means nothing counts as claimed.
    /// </summary>
    private bool CheckIsAlreadyGet(uint dupId)
    {
        for (int i = 0; i < RoleInfo.m_fac_tgjl.Count; i++)
        {
            if ((byte)dupId == RoleInfo.m_fac_tgjl[i])
            {
                return true;
            }
        }
        return false;
    }
    internal void ShowUiInfo()
    {
        SC_FactionGetDupBaseInfoRet dupBaseInfo = GuildManager.m_dupBaseInfo;
        m_rewardList.Clear();

        // findupid decides which rewards are reached. curdupid is used only for the progress line:
        // it moves to the first unfinished entry of duplist and falls back to findupid when all
        // are finished or the list is empty.
        int currentDupId = dupBaseInfo.findupid;
        int curdupid = currentDupId;
        if (dupBaseInfo.duplist.Count != 0)
        {
            for (int i = 0; i < dupBaseInfo.duplist.Count; i++)
            {
                if (!dupBaseInfo.duplist[i].finished)
                {
                    curdupid = dupBaseInfo.duplist[i].dupid;
                    break;
                }
            }
        }
        GuildConfig.GuildDupData curDupData = GuildConfig.GetDupData((uint)curdupid);
        m_curJindu.SetText(StringManager.GetString("GUILD_CURJINDU") + StringManager.GetString("GUILD_CURJINDU_DI") + curdupid.ToString() + StringManager.GetString("GUILD_ZANG") + curDupData.m_cityname);
        List<GuildConfig.GuildDupData> beforeList = new List<GuildConfig.GuildDupData>();
        List<GuildConfig.GuildDupData> afterList = new List<GuildConfig.GuildDupData>();
        List<GuildConfig.GuildDupData> alreadyGetList = new List<GuildConfig.GuildDupData>();
        // Entries with m_defineid up to findupid are claimable or claimed depending on
        // CheckIsAlreadyGet; larger ids are not reached. Example: with findupid 3 and id 2
        // claimed, ids 1 and 3 are claimable, 2 is claimed, and 4 onward is not reached.
        for (int i = 0; i < GuildConfig.m_guildDupConfig.Count; i++)
        {
            if (GuildConfig.m_guildDupConfig[i].m_defineid <= currentDupId && !CheckIsAlreadyGet(GuildConfig.m_guildDupConfig[i].m_defineid))
            {
                beforeList.Add(GuildConfig.m_guildDupConfig[i]);
            }
            else if (GuildConfig.m_guildDupConfig[i].m_defineid <= currentDupId && CheckIsAlreadyGet(GuildConfig.m_guildDupConfig[i].m_defineid))
            {
                alreadyGetList.Add(GuildConfig.m_guildDupConfig[i]);
            }
            else
            {
                afterList.Add(GuildConfig.m_guildDupConfig[i]);
            }
        }

        // The type argument selects the row state: 0 claimable, 1 not reached, 2 claimed.
        AddListLine(beforeList, 0);
        AddListLine(afterList, 1);
        AddListLine(alreadyGetList, 2);

        m_rewardList.AdjustSize();
    }

    void AddListLine(List<GuildConfig.GuildDupData> mlist, int type)
    {
        UIObjectCollection collection = null;
        for (int i = 0; i < mlist.Count; i++)
        {
            collection = m_rewardList.AddLine().m_Collection;
            UIText contxt = collection.GetObject("contxt") as UIText;
            UIButton lingqubtn = collection.GetObject("lingqubtn") as UIButton;
            UIText lingqutext = collection.GetObject("lingqutext") as UIText;
            UIImage yilingqu = collection.GetObject("yilingqu") as UIImage;
            // The claimed image is hidden by default and shown only for type 2.
            yilingqu.SetVisible(false);
            UIText[] etext = new UIText[3];
            UIIcon[] eicon = new UIIcon[3];
            contxt.SetText(StringManager.GetString("GUILD_TGD") + mlist[i].m_defineid.ToString() + StringManager.GetString("GUILD_ZANG"));

            GuildConfig.GuildDupData tmpData = mlist[i];
            // m_windup must hold at least three ';'-separated parts, since exactly three are read;
            // extra parts are ignored.
            string[] tmpStr = tmpData.m_windup.Split(';');
            for (int j = 0; j < 3; ++j)
            {
                // index and rewardItem are declared inside the loop, so each icon's callback keeps
                // its own item.
                int index = j;
                etext[j] = collection.GetObject("etext" + index.ToString()) as UIText;
                eicon[j] = collection.GetObject("eicon" + index.ToString()) as UIIcon;
                Item.Config rewardItem = getRewardItemAndSetNum(tmpStr[index], etext[j]);
                eicon[j].LoadItem(rewardItem, true);
                eicon[j].m_pCallBack = delegate ()
                {
                    ShowItemInfo(rewardItem);
                };
            }

            switch (type)
            {
                case 0:
                    {
                        // temp is a per-row copy, so each claim button sends its own dungeon id
                        // rather than the last row's.
                        uint temp = mlist[i].m_defineid;
                        lingqubtn.m_pCallBack = delegate ()
                        {
                            OnClickGetRew(temp);
                        };
                        lingqutext.SetText(StringManager.GetString("GUILD_LQU"));
                    }
                    break;
                case 1:
                    {
                        // The not-reached state gets button state 2 and the unfinished label.
                        lingqubtn.SetState(2);
                        lingqutext.SetText(StringManager.GetString("GUILD_UNDACHENG"));
                    }
                    break;
                case 2:
                    {
                        lingqubtn.SetVisible(false);
                        yilingqu.SetVisible(true);
                        lingqutext.SetVisible(false);
                    }
                    break;
            }
        }

    }

    void SortList()
    {
        SC_FactionGetDupBaseInfoRet dupBaseInfo = GuildManager.m_dupBaseInfo;

        int currentDupId = dupBaseInfo.findupid;
        List<GuildConfig.GuildDupData> beforeList = new List<GuildConfig.GuildDupData>();
        List<GuildConfig.GuildDupData> afterList = new List<GuildConfig.GuildDupData>();
        List<GuildConfig.GuildDupData> alreadyGetList = new List<GuildConfig.GuildDupData>();
        for (int i = 0; i < GuildConfig.m_guildDupConfig.Count; i++)
        {
            if (GuildConfig.m_guildDupConfig[i].m_defineid <= currentDupId && !CheckIsAlreadyGet(GuildConfig.m_guildDupConfig[i].m_defineid))
            {
                beforeList.Add(GuildConfig.m_guildDupConfig[i]);
            }
            else if (GuildConfig.m_guildDupConfig[i].m_defineid <= currentDupId && CheckIsAlreadyGet(GuildConfig.m_guildDupConfig[i].m_defineid))
            {
                alreadyGetList.Add(GuildConfig.m_guildDupConfig[i]);
            }
            else
            {
                afterList.Add(GuildConfig.m_guildDupConfig[i]);
            }
        }
    }

    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }


    /// <summary>
    /// Parses one entry of the form type-id-count. Example: 1-2001-5 gives type 1, id 2001 and
    /// label x5. Convert.ToUInt32 throws on non-numeric parts, and fewer than three parts throw an
    /// index error.
    /// </summary>
    Item.Config getRewardItemAndSetNum(string awards, UIText text)
    {
        Item.Config rewarditem = null;
        string[] tmpstr = awards.Split('-');
        uint type = System.Convert.ToUInt32(tmpstr[0]);
        uint id = System.Convert.ToUInt32(tmpstr[1]);
        text.SetText("x" + tmpstr[2]);
        rewarditem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
        return rewarditem;
    }

    /// <summary>
    /// Rebuilds all three rewards of msg.dupid from config rather than from the reply, and shows
    /// them through UIGetRewards.ShowResult.
    /// </summary>
    internal void OnGetRewardRet(SC_FactionDupGetTGJLRet msg)
    {

        List<UIGetRewards.RewardInfo> itemRewards = new List<UIGetRewards.RewardInfo>();
        GuildConfig.GuildDupData tmpData = GuildConfig.GetDupData(msg.dupid);
        string[] tmpStr = tmpData.m_windup.Split(';');
        for (int i = 0; i < 3; i++)
        {
            UIGetRewards.RewardInfo itemReward = new UIGetRewards.RewardInfo();
            string[] tmp = tmpStr[i].Split('-');
            itemReward.itemtype = (byte)System.Convert.ToUInt32(tmp[0]);
            itemReward.id = System.Convert.ToUInt32(tmp[1]);
            itemReward.num = System.Convert.ToUInt32(tmp[2]);

            itemRewards.Add(itemReward);
        }
        UIGetRewards.ShowResult(itemRewards);
    }


    /// <summary>
    /// Only sends the claim request; the list rows are not changed here.
    /// </summary>
    void OnClickGetRew(uint dupid)
    {
        CS_FactionDupGetTGJL msg = new CS_FactionDupGetTGJL();
        msg.dupid = dupid;
        Network.Send(msg);
    }
    void OnClickClose()
    {
        IGameUI<GuildDupReward>.Close();
    }
}
