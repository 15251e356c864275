/*
 * Guild ranking screen with two tabs, by guild level and by dungeon progress. OnCreate sends
 * CS_FactionGetFacRank, and the reply is stored in m_RankInfo. UpdateRank rebuilds the list for
 * whichever tab button is disabled; OnClickRankType disables the pressed tab and enables the
 * other. AddGuildRank fills one row per entry and writes the player's own guild rank below the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 军团排行榜界面
/// </summary>
class GuildRank : IGameUI<GuildRank>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Tab buttons; the selected tab is the disabled one.
    /// </summary>
    UIButton[] m_Button = new UIButton[2];
    UIText[] m_txtTabs = new UIText[2];
    /// <summary>
    /// Last ranking reply; null until it arrives, then reused on tab switches without resending.
    /// </summary>
    SC_FactionGetFacRankRet m_RankInfo = null;
    UIList m_List;

    //---------------------------------------------------------------------------------
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_paihangbang.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);        

        m_Button[0] = (UIButton)m_uiPanel.SetCallBack("btn_paihang0", OnClickRankType);
        m_Button[1] = (UIButton)m_uiPanel.SetCallBack("btn_paihang1", OnClickRankType);
        m_Button[0].SetState(2);

        m_txtTabs[0] = (UIText)m_uiPanel.GetObject("txt_paihang0");
        m_txtTabs[1] = (UIText)m_uiPanel.GetObject("txt_paihang1");
        m_List = (UIList)m_uiPanel.GetObject("rivalList");

        CS_FactionGetFacRank msg = new CS_FactionGetFacRank();
        Network.Send(msg);
        Register(FactionNm.SC_FACTION_GETFACRANK_RET, OnFactionGetFacRankRet);
    }

    //---------------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //---------------------------------------------------------------------------------
    internal override void OnUpdate()
    {
    }

    //---------------------------------------------------------------------------------
    void OnFactionGetFacRankRet(GaldevioPacket p)
    {
        m_RankInfo = new SC_FactionGetFacRankRet(p);
        UpdateRank();
    }

    //---------------------------------------------------------------------------------
    void AddGuildRank(uint uMyRank, List<OneFacRank> listRank, bool isDup)
    {
        // Rows are added in list order, so position i is rank i + 1.
        int iCount = listRank.Count;
        for (int i = 0; i < iCount; ++i)
        {
            OneFacRank rank = listRank[i];
            UIList.Element element = m_List.AddLine(0);
            UIImage img = (UIImage)element.m_Collection.GetObject("jt_paihang");
            if (i < 3)
            {
                img.Load("rank_0" + (i + 1).ToString());
            }
            UIImage imgTag = (UIImage)element.m_Collection.GetObject("biaozhi");
            UIImage kuang = (UIImage)element.m_Collection.GetObject("jt_kuang");
            UIText txtNum = (UIText)element.m_Collection.GetObject("jt_paihangtxt");
            UIImage imgTitle = (UIImage)element.m_Collection.GetObject("jt_paihang");
            UIText txtLevel = (UIText)element.m_Collection.GetObject("level");
            UIImage imgNum = (UIImage)element.m_Collection.GetObject("njt_wz_fubensl");
            // The top three rows show medal images rank_01 to rank_03 and hide the number. From
            // the fourth row on, rank_04 is shown with the number; e.g. i = 4 shows 5.
            if (i <= 2)
            {
                imgTitle.Load("rank_0" + (i + 1).ToString());
                txtNum.SetVisible(false);
            }
            else
            {
                imgTitle.Load("rank_04");
                txtNum.SetText((i + 1).ToString());
            }

            // Same iconid packing as the guild list: the last two digits select the frame, the
            // hundreds select the emblem.
            switch (rank.iconid % 100)
            {
                case 1:
                    kuang.Load("zjt_juntuandj1");
                    break;
                case 2:
                    kuang.Load("zjt_juntuandj2");
                    break;
                case 3:
                    kuang.Load("zjt_juntuandj3");
                    break;
            }


            switch (rank.iconid / 100)
            {
                case 1:
                    imgTag.Load("zjt_biaozhi0");
                    break;
                case 2:
                    imgTag.Load("zjt_biaozhi1");
                    break;
                case 3:
                    imgTag.Load("zjt_biaozhi2");
                    break;
                case 4:
                    imgTag.Load("zjt_biaozhi3");
                    break;
                case 5:
                    imgTag.Load("zjt_biaozhi4");
                    break;
            }


            UIText txtDupProc = (UIText)element.m_Collection.GetObject("jt_jindu");
            UIText txtDupInfo = (UIText)element.m_Collection.GetObject("jt_jindu_0");
            // Level tab: hide the dungeon columns and show the level in ffdf00 colour.
            if (!isDup)
            {
                txtDupProc.SetVisible(false);
                txtDupInfo.SetVisible(false);

                element.m_Collection.SetText("level", "#cffdf00" + rank.facLevel.ToString()); //设置所有等级颜色为ffdf00

                imgNum.Load("paihang_juntuandengji");
            }
            else
            {
                txtDupProc.SetVisible(true);
                txtDupInfo.SetVisible(true);

                // Dungeon tab: show which dungeon the guild has reached; the label is hidden when
                // no config exists for findupid.
                GuildConfig.GuildDupData dupData = GuildConfig.GetDupData(rank.findupid);
                if (dupData != null)
                {
                    txtDupInfo.SetText("#cffdf00" + StringManager.GetString("GUILD_DI") + dupData.m_defineid + StringManager.GetString("GUILD_ZANG") + " "
                        + dupData.m_cityname);
                }
                else
                {
                    txtDupInfo.SetVisible(false);
                }

                txtLevel.SetVisible(false);

                imgNum.Load("paihang_fubenjindu");
            }

            element.m_Collection.SetText("jt_name", rank.facName);
            element.m_Collection.SetText("jt_juntuanzhang_0", rank.masName);
            element.m_Collection.SetText("jt_chengyuanshu_0", rank.facNums.ToString());

            //副本进度
            Duplicate.Stage detail = Duplicate.GetChapterStage(rank.findupid);
            // When a stage matches findupid, its name replaces the text in jt_jindu_0, overriding
            // the config text set above.
            if (detail != null)
            {
                element.m_Collection.SetText("jt_jindu_0", detail.m_strName);
            }
        }

        // The player's own guild rank for this tab.
        m_uiPanel.SetText("txt_num0", uMyRank.ToString());
    }

    //---------------------------------------------------------------------------------
    void UpdateRank()
    {
        // Clears and rebuilds the list for the tab whose button is disabled; if neither is
        // disabled, the list stays empty.
        m_List.Clear();
        if (!m_Button[0].IsEnable())
        {
            AddGuildRank(m_RankInfo.myFacRankByLevel, m_RankInfo.FacRankByLevel, false);
        }
        else if (!m_Button[1].IsEnable())
        {
            AddGuildRank(m_RankInfo.myFacRankByDup, m_RankInfo.FacRankByDup, true);
        }
        m_List.AdjustSize();
    }


    //---------------------------------------------------------------------------------
    private void OnClickClose()
    {
        Close(true);
    }

    //---------------------------------------------------------------------------------
    private void OnClickRankType()
    {
        for (int i = 0; i < m_Button.Length; ++i)
        {
            // The pressed button is disabled and its label gets colour 0xFFFFF5DB at size 32; the
            // other is enabled, with colour 0xFFD6D1CB at size 28.
            bool state = UIManager.m_pSender != m_Button[i];
            m_Button[i].SetEnable(state);
            m_txtTabs[i].SetDefaultColor(state ? 0xFFD6D1CB : 0xFFFFF5DB);
            m_txtTabs[i].SetFontSize(state ? (uint)28 : 32);
        }

        // Before the reply arrives there is nothing to draw; OnFactionGetFacRankRet draws the
        // chosen tab when the reply comes.
        if (m_RankInfo != null)
            UpdateRank();
    }
}
