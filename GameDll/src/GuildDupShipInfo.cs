/*
 * Shows the attack panel for one ship of a guild dungeon. After creation, ShowCurInfo must be
 * called with the dungeon id, the ship index and the server's ship list. It stores these, fills in
 * the HP totals, reward texts and per-ship labels, and records the position and define id that the
 * challenge button sends. Challenging is refused outside server hours 10 to 22, and with no
 * attacks left it refuses, opens the charge box or opens GuildDupBuyAtkTime. Lineup opens
 * UIBuZhen, and when that closes the dungeon panels and this one are filled in again from
 * GuildManager state and the stored ship info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class GuildDupShipInfo : IGameUI<GuildDupShipInfo>
{
    UIPanel                     m_uiPanel;
    UIText                      m_shipName;
    UIText                      m_kezhiTip;
    UIProgress                  m_hpBar;
    UIText                      m_hpTxt;
    internal UIText                     m_curTimes;

    UIText                      m_killerRewNum;
    UIText                      m_jingyanZhi;
    UIText                      m_gongxianZhi;
    UIText[]                    m_jiangli = new UIText[2];
    UIImage                     m_kezhiImg;

    class ShipInfo
    {
        internal uint curDupId;
        internal int shipIdx;
        internal List<OneDupStruct> shiplist;
    }
    /// <summary>
    /// Keeps the arguments of the last ShowCurInfo call so OnBuZhenBack can call ShowCurInfo again
    /// with the same values after GameUIManager.Clear.
    /// </summary>
    ShipInfo                     m_shipInfo = new ShipInfo();

    /// <summary>
    /// Both are 0 until ShowCurInfo runs, and OnClickTiaozhan sends them truncated to bytes.
    /// </summary>
    int                         m_atkDupPos = 0;
    int                         m_atkDupId = 0;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guildshipinfo.xml");
        m_shipName = (UIText)m_uiPanel.GetObject("shipname", UIObject.UIObjectType.Text);
        m_kezhiTip = (UIText)m_uiPanel.GetObject("kezhitxt", UIObject.UIObjectType.Text);
        m_hpBar = (UIProgress)m_uiPanel.GetObject("hp_probar", UIObject.UIObjectType.Progress);
        m_hpTxt = (UIText)m_uiPanel.GetObject("hp_txt", UIObject.UIObjectType.Text);

        m_killerRewNum = (UIText)m_uiPanel.GetObject("endkillertip0", UIObject.UIObjectType.Text);
        m_jingyanZhi = (UIText)m_uiPanel.GetObject("jingyanzhi", UIObject.UIObjectType.Text);
        m_gongxianZhi = (UIText)m_uiPanel.GetObject("gongxianzhi", UIObject.UIObjectType.Text);
        m_kezhiImg = (UIImage)m_uiPanel.GetObject("kezhiimg", UIObject.UIObjectType.Image);
        for (int i = 0; i < 2; ++i)
        {
            m_jiangli[i] = (UIText)m_uiPanel.GetObject("jiangli" + i.ToString(), UIObject.UIObjectType.Text);
        }

        m_curTimes = (UIText)m_uiPanel.GetObject("cur_times", UIObject.UIObjectType.Text);

        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        m_uiPanel.SetCallBack("tiaozhanbtn", OnClickTiaozhan);
        m_uiPanel.SetCallBack("buzhenbtn", OnClickBuZhen);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowCurInfo(uint curDupId, int shipIdx, List<OneDupStruct> shiplist)
    {
        m_shipInfo.curDupId = curDupId;
        m_shipInfo.shipIdx = shipIdx;
        m_shipInfo.shiplist = shiplist;
        GuildConfig.GuildDupData dupData = GuildConfig.GetDupData(curDupId);
        // shipIdx must be a valid index into shiplist.
        OneDupStruct serverData = shiplist[shipIdx];
        // The server position is one-based, so shipIdx 0 is sent as duppos 1.
        m_atkDupPos = shipIdx + 1;
        m_atkDupId = (int)dupData.m_defineid;
        // Sums the current and maximum HP of all six positions into one bar for the whole ship.
        float curHp = 0;
        float totalHp = 0;
        curHp += serverData.pos1hp;
        curHp += serverData.pos2hp;
        curHp += serverData.pos3hp;
        curHp += serverData.pos4hp;
        curHp += serverData.pos5hp;
        curHp += serverData.pos6hp;

        totalHp += serverData.pos1maxhp;
        totalHp += serverData.pos2maxhp;
        totalHp += serverData.pos3maxhp;
        totalHp += serverData.pos4maxhp;
        totalHp += serverData.pos5maxhp;
        totalHp += serverData.pos6maxhp;


        // m_atkgetgx must hold at least three hyphen-separated parts. For "10-20-50", the
        // contribution shows "10-20", the kill tip ends with "50)", and BASE_DUP_CONTRIBUTE
        // becomes 10.
        string[] gx = dupData.m_atkgetgx.Split('-');
        uint jyNum = dupData.m_wingetfacexp;
        m_jingyanZhi.SetText(jyNum.ToString());
        m_gongxianZhi.SetText(gx[0] + "-" + gx[1]);
        m_killerRewNum.SetText(StringManager.GetString("GUILDSHIP_KILLTIP") + "  " + gx[2].ToString() + ")");
        GuildManager.BASE_DUP_CONTRIBUTE = int.Parse(gx[0]);
        

        

        // With a current total of 300 and a maximum of 1200, the bar is set to 0.25 and the text
        // reads "300/1200".
        m_hpBar.SetValue(curHp / totalHp);
        m_hpTxt.SetText(((int)curHp).ToString() + "/" + ((int)totalHp).ToString());
        m_curTimes.SetText(StringManager.GetString("GUILD_LESSATKNUM") + GuildManager.GetRoleAtkDupTime().ToString());

        // The team string key uses the zero-based index, while the ship-name key uses the
        // one-based one.
        string kezhi = StringManager.GetString("GUILD_SHIP_TEAM" + shipIdx.ToString()); ;
        m_kezhiTip.SetText(StringManager.GetString("GUILD_SHANGZHEN") + kezhi + StringManager.GetString("GUILD_DAMTIP"));
        m_shipName.SetText(StringManager.GetString("GUILDPOS_NAME" + (shipIdx + 1).ToString()));

        // Only indices 0 to 3 load an image, so any other index leaves the previous image in
        // place.
        switch (shipIdx)
        {
            case 0:
                m_kezhiImg.Load("jf_bei");
                break;
            case 1:
                m_kezhiImg.Load("jf_xi");
                break;
            case 2:
                m_kezhiImg.Load("jf_hua");
                break;
            case 3:
                m_kezhiImg.Load("jf_san");
                break;
        }
    }

    void OnClickClose()
    {
        IGameUI<GuildDupShipInfo>.Close();
    }

    void OnClickTiaozhan()
    {
        System.DateTime serverTm = RoleInfo.getServerDateTimeNow();
        // Hours 10 to 21 pass, so a server hour of 9 or 22 shows the tip and returns.
        if (serverTm.Hour < 10 || serverTm.Hour >= 22)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_10TO22"), 2);
            return;
        }
        // When the player has no attacks left, this branch checks the purchase limit and then the
        // price.
        if (GuildManager.GetRoleAtkDupTime() <= 0)//不够
        {
            // Remaining purchases are the VIP level's allowance minus those already bought. A
            // result of zero or less means the limit is reached.
            if (VipLevel.GetVipLevel(RoleInfo.m_uVipLevel).m_facbuyatk - GuildManager.m_alreadyBuyTime <= 0)
            {
                TipsManage.ShowTips(StringManager.GetString("GUILD_MAXNUM"), 2);
                return;
            }
            // The count already bought indexes the price table, so after two purchases the next
            // one costs BUY_ATK_UNBIND[2]. The diamond check runs before the buy panel opens.
            int sortedIdx = (int)GuildManager.m_alreadyBuyTime;
            if (RoleInfo.m_uDiamond < GuildDupBuyAtkTime.BUY_ATK_UNBIND[sortedIdx])
            {
                PayManager.ShowChargeBox();
                return;
            }

            IGameUI<GuildDupBuyAtkTime>.Instance().InitDataAndShowUI();
            return;
        }

      
        CS_FactionDupStartAtk send = new CS_FactionDupStartAtk();
        send.duppos = (byte)(m_atkDupPos);
        send.dupid = (byte)(m_atkDupId);
        Network.Send(send);
    }

    void OnClickBuZhen()
    {
        // All game UI is cleared before UIBuZhen opens, and the close callback is attached to that
        // new instance.
        GameUIManager.Clear();
        UIBuZhen bz = IGameUI<UIBuZhen>.Instance();
        bz.m_pCloseCallback = () =>
        {
            OnBuZhenBack();
        };
    }

    void OnBuZhenBack()
    {
       
        // Reopens the dungeon overview and stage detail first, then this panel last, from
        // GuildManager's cached data and the stored ship info.
        IGameUI<GuildDupAroundUI>.Instance().ShowCurDupInfo(GuildManager.m_dupBaseInfo, true);
        IGameUI<GuildStageDetail>.Instance().ShowStageDetailInfo(GuildManager.m_stageDetail);
        IGameUI<GuildDupShipInfo>.Instance().ShowCurInfo(m_shipInfo.curDupId, m_shipInfo.shipIdx, m_shipInfo.shiplist);


    }
}
