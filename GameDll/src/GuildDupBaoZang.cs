/*
 * Displays a guild dungeon's three stages with either their remaining HP or their box-claim state,
 * a list of players who opened boxes in the selected stage, and a box button. ShowUI must receive
 * the dungeon info before any click, because ShowBaoZangList, CheckIsPass and the callbacks all
 * read m_oneFactionDupInfo. Control flows from ShowUI into ShowBaoZangList(0, true); clicking a
 * stage icon reselects a stage; the box button calls OnClickGetBaoZang, which sends
 * CS_FactionDupOpenBox; OnGetBackRet then appends the local player's entry, shows the reward and
 * redraws. The m_isIGot and m_canGet flags are shared with OnUpdate, which stops rewriting the tip
 * once either is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class GuildDupBaoZang : IGameUI<GuildDupBaoZang>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Arrays hold four slots, but BindListWidget fills only indices 0 to 2, so index 3 stays null.
    /// </summary>
    UIImage[] m_normalBtns = new UIImage[4];
    UIImage[] m_choseBtns = new UIImage[4];
    UIImage[] m_choseSanjiao = new UIImage[4];
    UIIcon[] m_shipImgBtns = new UIIcon[4];
    UIProgress[] m_progresses = new UIProgress[4];
    UIText[] m_progressesTxt = new UIText[4];
    UIImage[] m_canGetImgs = new UIImage[4];
    UIImage[] m_ylqImgs = new UIImage[4];
    UIImage[] m_shipNames = new UIImage[4];
    UIIcon[] m_itemIcons = new UIIcon[4];
    UIImage[] m_xuanzhongKuang = new UIImage[4];
    UIList m_baozangList = null;
    UIText m_title = null;
    UIText m_getTip = null;
    UIList m_typeList = null;
    /// <summary>
    /// Null until ShowUI stores it; duplist and openboxlist inside are indexed by stage 0 to 2.
    /// </summary>
    internal OneFactionDupInfo m_oneFactionDupInfo = null;
    /// <summary>
    /// True when the local player's name appears in the selected stage's open-box list; set per
    /// selection by ShowBaoZangList and by OnGetBackRet.
    /// </summary>
    bool m_isIGot = false;
    /// <summary>
    /// True only when the selected stage is passed and the player has not opened a box there yet.
    /// </summary>
    bool m_canGet = false;
    /// <summary>
    /// Starts at -1, so the first ShowBaoZangList call proceeds for any index even without
    /// forceUpdate.
    /// </summary>
    int m_curIdxMark = -1;
    UIText m_nobodyTip = null;
    UIList m_getInfoList = null;
    UIText m_hadPeopleTip = null;
    UIButton m_banzangbtn = null;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guildbaozang.xml");
        m_baozangList = (UIList)m_uiPanel.GetObject("baozhanglist", UIObject.UIObjectType.List);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);
        m_getTip = (UIText)m_uiPanel.GetObject("gettip", UIObject.UIObjectType.Text);
        m_typeList = (UIList)m_uiPanel.GetObject("typelist", UIObject.UIObjectType.List);
        m_typeList.m_bRollEnable = false;
        m_getInfoList = (UIList)m_uiPanel.GetObject("peoplelist", UIObject.UIObjectType.List);
        m_nobodyTip = (UIText)m_uiPanel.GetObject("nobodytip", UIObject.UIObjectType.Text);
        m_hadPeopleTip = (UIText)m_uiPanel.GetObject("hadbodytip", UIObject.UIObjectType.Text);
        m_banzangbtn = (UIButton)m_uiPanel.GetObject("banzangbtn", UIObject.UIObjectType.Button);
        // Must follow the lookup of m_typeList above, since BindListWidget adds its lines to that
        // list.
        BindListWidget();
        m_uiPanel.SetCallBack("closebtn", OnClickClose);
        m_uiPanel.SetCallBack("previewbtn", OnClickPreview);
        // OnUpdate runs on every Update event to refresh the countdown tip.
        RegEvent(EventManager.EventType.Update, OnUpdate);
    }
    private void BindListWidget()
    {
        UIObjectCollection tempCollection = null;
        for (int i = 0; i < 3; ++i)
        {
            // A per-iteration copy is needed because a for loop variable is shared across
            // iterations, and the delegate below would otherwise see its final value.
            int idx = i;
            tempCollection = m_typeList.AddLine(0, false, true, -1).m_Collection;
            //--设置按钮点击事件--
            m_shipImgBtns[i] = (UIIcon)tempCollection.GetObject("tubiaotype", UIObject.UIObjectType.Icon);
            m_progresses[i] = (UIProgress)tempCollection.GetObject("xuetiao", UIObject.UIObjectType.Progress);
            m_shipNames[i] = (UIImage)tempCollection.GetObject("typename", UIObject.UIObjectType.Image);
            m_itemIcons[i] = (UIIcon)tempCollection.GetObject("tubiaotype", UIObject.UIObjectType.Icon);
            m_canGetImgs[i] = (UIImage)tempCollection.GetObject("congetimg", UIObject.UIObjectType.Image);
            m_progressesTxt[i] = (UIText)tempCollection.GetObject("baifenbi", UIObject.UIObjectType.Text);
            m_normalBtns[i] = (UIImage)tempCollection.GetObject("tiekuang", UIObject.UIObjectType.Image);
            m_choseBtns[i] = (UIImage)tempCollection.GetObject("waikuang", UIObject.UIObjectType.Image);
            m_choseSanjiao[i] = (UIImage)tempCollection.GetObject("sanjiao", UIObject.UIObjectType.Image);
            m_ylqImgs[i] = (UIImage)tempCollection.GetObject("yilingqu", UIObject.UIObjectType.Image);
            m_xuanzhongKuang[i] = (UIImage)tempCollection.GetObject("typenamebg", UIObject.UIObjectType.Image);
            switch (i)
            {
                case 0:
                    m_itemIcons[i].Load("njt_bz_sheng");
                    m_shipNames[i].Load("njt_bz_zhinengzj", false);
                    break;
                case 1:
                    m_itemIcons[i].Load("njt_bz_ling");
                    m_shipNames[i].Load("njt_bz_shengguangzj", false);
                    break;
                case 2:
                    m_itemIcons[i].Load("njt_bz_mo");
                    m_shipNames[i].Load("njt_bz_tianhuozj", false);
                    break;
            }
            // Clicking a stage icon selects that stage; a repeat click on the current stage
            // returns early in ShowBaoZangList.
            m_shipImgBtns[i].m_pCallBack = delegate() { ShowBaoZangList(idx); };
        }
        // Called once after all three lines are added so the list sizes to them.
        m_typeList.AdjustSize();
    }
    private void OnUpdate()
    {
        // Once the player has opened or can open a box, the tip set by ShowBaoZangList is left
        // alone.
        if (m_isIGot || m_canGet)
            return;
        System.TimeSpan ts = RoleInfo.getServerTimeSpanNow();
        // Outside server hours 10 to 21 the opening-condition text replaces the countdown.
        if (ts.Hours < 10 || ts.Hours >= 22)
        {
            m_getTip.SetText(StringManager.GetString("GUILD_OPENCON"));
            return;
        }
        // Seconds since midnight; e.g. 15:30:00 gives 55800, so endTime is 86400 - 55800 = 30600
        // seconds left until 24:00.
        int time = ts.Seconds + ts.Minutes * 60 + ts.Hours * 60 * 60;
        int endTime = (24*60 * 60) - time;
        m_getTip.SetText("#c00ff00" + GameCommon.GetTimeStringByNum(endTime, 0, true) + "#C" + StringManager.GetString(StringManager.GetString("GUILD_XIAOMIETIP0")));
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    //--获取开宝箱得到的信息--
    OneOpenBoxInfo GetOpenBoxInfo(List<OneOpenBoxInfo> openBoxList, int pos)
    {
        // Linear search that returns the first entry whose boxid equals pos, or null when none
        // matches.
        for (int i = 0; i < openBoxList.Count; ++i)
        {
            if (openBoxList[i].boxid == pos)
            {
                return openBoxList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Expects at least three entries in both duplist and openboxlist, indexed by stage 0 to 2;
    /// stores the info, then selects stage 0 and forces its refresh.
    /// </summary>
    internal void ShowUI(OneFactionDupInfo oneFactionDupInfo)
    {
        m_oneFactionDupInfo = oneFactionDupInfo;
        List<OneDupStruct> duplist = oneFactionDupInfo.duplist;
        for (int i = 0; i < 3; ++i)
        {
            // Current and maximum HP are summed over the six positions; a stage counts as passed
            // when the summed current HP is 0 or less.
            float curHp = 0.0f;
            float totalHp = 0.0f;
            curHp += duplist[i].pos1hp;
            curHp += duplist[i].pos2hp;
            curHp += duplist[i].pos3hp;
            curHp += duplist[i].pos4hp;
            curHp += duplist[i].pos5hp;
            curHp += duplist[i].pos6hp;
            totalHp += duplist[i].pos1maxhp;
            totalHp += duplist[i].pos2maxhp;
            totalHp += duplist[i].pos3maxhp;
            totalHp += duplist[i].pos4maxhp;
            totalHp += duplist[i].pos5maxhp;
            totalHp += duplist[i].pos6maxhp;
            if (curHp <= 0.0f)
            {
                //--已经闯关--
                List<OneOpenBoxInfo> list = m_oneFactionDupInfo.openboxlist[i].list;
                // The player has claimed this stage if any entry's playername equals
                // RoleInfo.m_strName.
                bool isIGetIt = false;
                for (int k = 0; k < list.Count; ++k)
                {
                    if (list[k].playername == RoleInfo.m_strName)
                    {
                        isIGetIt = true;
                        break;
                    }
                }
                if (isIGetIt)
                {
                    GuildConfig.GuildDupData dupData = GuildConfig.GetDupData(m_oneFactionDupInfo.dupid);
                    string awardStr = "";
                    // Chooses this stage's award string from the dungeon config by stage index.
                    switch (i)
                    {
                        case 0:
                            awardStr = dupData.m_item1;
                            break;
                        case 1:
                            awardStr = dupData.m_item2;
                            break;
                        case 2:
                            awardStr = dupData.m_item3;
                            break;
                        case 3:
                            awardStr = dupData.m_item4;
                            break;
                    }
                    //--设置领取奖励的图片--
                    string[] awardArr = awardStr.Split(new char[] { ';' });
                    Item.Config rewardItem = getRewardItemAndSetNum(awardArr[0]);
                    int idx = i;
                    // Rebinds the same stage-selection callback that BindListWidget set, again
                    // with a per-iteration copy of the index.
                    m_itemIcons[i].m_pCallBack = delegate() { ShowBaoZangList(idx); };
                    m_canGetImgs[i].SetVisible(false);
                    m_ylqImgs[i].SetVisible(true);
                }
                else
                {
                    //--设置可领取--
                    m_canGetImgs[i].SetVisible(true);
                    m_ylqImgs[i].SetVisible(false);
                }
                // Passed stages hide the HP bar and its percentage text, because the claim images
                // take their place.
                m_progresses[i].SetVisible(false);
                m_progressesTxt[i].SetVisible(false);
            }
            else
            {
                //--未闯关--
                m_progresses[i].SetValue(curHp / totalHp);
                // Ratio is rounded to two places before scaling, e.g. 1234 / 5000 = 0.2468 gives
                // 0.25, shown as "25%".
                m_progressesTxt[i].SetText((Math.Round(curHp / totalHp, 2) * 100).ToString() + "%");
                m_canGetImgs[i].SetVisible(false);
                m_ylqImgs[i].SetVisible(false);
            }
        }
        // Forced so stage 0 redraws with the new data even when it was already selected.
        ShowBaoZangList(0, true);
    }
    private void ShowBaoZangList(int baozangIdx, bool forceUpdate=false)
    {
        if (m_curIdxMark == baozangIdx && !forceUpdate)
            return;
        // Only the selected stage shows its frame, triangle and name background; the other stages
        // have all three hidden.
        for (int i = 0; i < 3; ++i)
        {
            if (i == baozangIdx)
            {
                m_choseBtns[i].SetVisible(true);
                m_choseSanjiao[i].SetVisible(true);
                m_xuanzhongKuang[i].SetVisible(true);
            }
            else
            {
                m_choseBtns[i].SetVisible(false);
                m_choseSanjiao[i].SetVisible(false);
                m_xuanzhongKuang[i].SetVisible(false);
            }
        }
        m_curIdxMark = baozangIdx;
        m_baozangList.Clear();
        List<OneOpenBoxInfo> list = m_oneFactionDupInfo.openboxlist[baozangIdx].list;
        // Reset on every selection, so the flags always describe the newly selected stage.
        m_isIGot = false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].playername == RoleInfo.m_strName)
            {
                m_getTip.SetText(StringManager.GetString("GUILD_YILINGQUBZ"));
                m_isIGot = true;
                break;
            }
        }
        m_canGet = false;
        //--设置按钮的显示状态--
        if (CheckIsPass(baozangIdx+1) && !m_isIGot)
        {
            m_getTip.SetText(StringManager.GetString("GUILD_KELINGQUBZ"));
            m_canGet = true;
            m_banzangbtn.Load("zjt_baoxiang_guan","zjt_baoxiang_guan","zjt_baoxiang_guan");
            List<int> lessBosIds = new List<int>();
            // Collects the box ids from 1 to 48 that no entry in this stage's list uses; e.g. with
            // boxes 1 and 5 taken, 46 ids remain.
            for (int i = 0; i < 48; ++i)
            {
                int id = i + 1;
                bool isIGot = false;
                for (int j = 0; j < list.Count; ++j)
                {
                    if (list[j].boxid == id)
                    {
                        isIGot = true;
                        break;
                    }
                }
                if (!isIGot)
                {
                    lessBosIds.Add(id);
                }
            }
            System.Random rnd = new System.Random();
            // Next(0, n) returns a value from 0 to n - 1; the box is picked once here, at
            // selection time, not when the button is clicked.
            int ranIdx = rnd.Next(0, lessBosIds.Count);
            // The delegate captures the chosen id and the 1-based stage position and sends them as
            // a claim request, type 1.
            m_banzangbtn.m_pCallBack = delegate() { OnClickGetBaoZang(1,lessBosIds[ranIdx],baozangIdx + 1); };
        }
        else
        {
            //--设置默认灰色 点击弹提示只是看看--
            if (!CheckIsPass(baozangIdx + 1))
            {
                m_banzangbtn.Load("zjt_baoxiang_guan", "zjt_baoxiang_guan", "zjt_baoxiang_guan");
                m_banzangbtn.m_pCallBack = delegate() { OnClickGetBaoZang(2); };
            }
            else if (m_isIGot)
            {
                //--调用打开按钮加载--
                m_banzangbtn.Load("zjt_baoxiang_kai","zjt_baoxiang_kai","zjt_baoxiang_kai");
                m_banzangbtn.m_pCallBack = delegate() { OnClickGetBaoZang(3); };
            }
        }
        m_getInfoList.Clear();
        // With no entries, only the nobody tip shows and the method returns before any line is
        // added.
        if (list.Count == 0)
        {
            m_nobodyTip.SetVisible(true);
            m_getInfoList.SetVisible(false);
            m_hadPeopleTip.SetVisible(false);
            return;
        }
        //--顶部提示--
        m_getInfoList.Clear();
        m_nobodyTip.SetVisible(false);
        m_hadPeopleTip.SetVisible(true);
        // The count is wrapped in "#cff0000" and "#C" color markup between the two localized
        // strings.
        m_hadPeopleTip.SetText(StringManager.GetString("GUILD_YYOU") + "#cff0000" + list.Count + "#C" + StringManager.GetString("GUILD_RLQBZ"));
        m_getInfoList.SetVisible(true);
        for (int i = 0; i < list.Count; ++i)
        {
            UIObjectCollection tempCollection = null;
            tempCollection = m_getInfoList.AddLine(0, false, true, -1).m_Collection;
            UIText btnText = (UIText)tempCollection.GetObject("name0", UIObject.UIObjectType.Text);
            OneOpenBoxInfo info = list[i];
            GuildConfig.GuildDupData dupData = GuildConfig.GetDupData(m_oneFactionDupInfo.dupid);
            string awardStr = "";
            switch (baozangIdx)
            {
                case 0:
                    awardStr = dupData.m_item1;
                    break;
                case 1:
                    awardStr = dupData.m_item2;
                    break;
                case 2:
                    awardStr = dupData.m_item3;
                    break;
                case 3:
                    awardStr = dupData.m_item4;
                    break;
            }
            string[] awardArr = awardStr.Split(new char[] { ';' });
            // boxgetid is a 1-based index into the ';'-separated entries, e.g. boxgetid 2 reads
            // awardArr[1].
            string rewardMsg = awardArr[info.boxgetid - 1];
            string[] oneAward = rewardMsg.Split(new char[] { '-' });
            UInt32 rewardType = Convert.ToUInt32(oneAward[0]);
            UInt32 id = Convert.ToUInt32(oneAward[1]);
            string num = "x" + oneAward[2];
            Item.Config rewardItem = getRewardItemAndSetNum(rewardMsg);
            // The item name is wrapped in its quality color and closed with "#C", then appended
            // after the player's colored name.
            string zhongxu = GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName + "#C";
            string text = GameCommon.GetQualityColor(list[i].playername, list[i].color) + StringManager.GetString("GUILD_BZTIP") + zhongxu + num;
            btnText.SetText(text);
        }
        // Adjusted after all entries are added so the list fits them.
        m_getInfoList.AdjustSize();
    }
    //--1可以领取,2显示不可领取,3显示已经领取--
    private void OnClickGetBaoZang(int type, int boxid = 0, int duppos = 0)
    {
        // boxid and duppos keep their default 0 for types 2 and 3, which only show tips; type 1
        // casts both to byte for the request.
        if (type == 2)
        {
            //--这不可领取 快去闯关--
            TipsManage.ShowTips(StringManager.GetString("GUILD_LINGQUTIP"));
        }
        else if (type == 3)
        {
            //--你已经领取了--
            TipsManage.ShowTips(StringManager.GetString("GUILD_YICANYU"));
        }
        else
        {
            Network.Send(new CS_FactionDupOpenBox()
            {
                boxid = (byte)boxid,
                dupid = m_oneFactionDupInfo.dupid,
                duppos = (byte)duppos,
            });
        }
    }
    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// Splits a "type-id-count" entry, writes "x" plus the count into text when one is given, and
    /// resolves the item through RewardManager; e.g. "2-1001-3" gives type 2, id 1001, "x3".
    /// </summary>
    private Item.Config getRewardItemAndSetNum(string awards, UIText text = null)
    {
        Item.Config rewardItem = null;
        string[] rewardInfo = awards.Split(new char[] { '-' });
        UInt32 rewardType = Convert.ToUInt32(rewardInfo[0]);
        UInt32 id = Convert.ToUInt32(rewardInfo[1]);
        if (text != null)
        {
            text.SetText("x" + rewardInfo[2]);
        }
        rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, id);
        return rewardItem;
    }
    /// <summary>
    /// duppos is 1-based, so position 1 reads duplist[0]; only current HP of the six positions is
    /// summed, and 0 or less means passed.
    /// </summary>
    private bool CheckIsPass(int duppos)
    {
        List<OneDupStruct> duplist = m_oneFactionDupInfo.duplist;
        float curHp = 0.0f;
        curHp += duplist[duppos - 1].pos1hp;
        curHp += duplist[duppos - 1].pos2hp;
        curHp += duplist[duppos - 1].pos3hp;
        curHp += duplist[duppos - 1].pos4hp;
        curHp += duplist[duppos - 1].pos5hp;
        curHp += duplist[duppos - 1].pos6hp;
        return curHp <= 0f;
    }
    private void OnGetBaoZang(int boxid , int dupid,int duppos)
    {
        // Checks the pass state first, then the claimed flag, and sends the request with dupid
        // cast to byte only when both checks allow it.
        if (!CheckIsPass(duppos))
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_LINGQUTIP"));
            return;
        }
        if (m_isIGot)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_YICANYU"));
            return;
        }
        Network.Send(new CS_FactionDupOpenBox() { boxid = (byte)boxid, dupid = (byte)dupid, duppos = (byte)duppos});
    }
    internal void OnGetBackRet(SC_FactionDupOpenBoxRet msg)
    {
        // Replies for a different dungeon id are logged and dropped without changing state.
        if (msg.dupid != m_oneFactionDupInfo.dupid)
        {
            Debug.LogError("param err!");
            return;
        }
        OneOpenBoxInfo info = new OneOpenBoxInfo();
        info.boxgetid = msg.boxgetid;
        info.boxid = msg.boxid;
        info.playername = RoleInfo.m_strName;
        info.color = RoleInfo.m_uQuality;
        // Appending the local player's entry to the stage's list makes later ShowBaoZangList calls
        // treat that stage as claimed.
        m_oneFactionDupInfo.openboxlist[msg.duppos - 1].list.Add(info);
        int boRewardId = msg.boxid - 1;
        GuildConfig.GuildDupData dupData = GuildConfig.GetDupData(msg.dupid);
        string awardStr = "";
        switch (msg.duppos - 1)
        {
            case 0:
                awardStr = dupData.m_item1;
                break;
            case 1:
                awardStr = dupData.m_item2;
                break;
            case 2:
                awardStr = dupData.m_item3;
                break;
            case 3:
                awardStr = dupData.m_item4;
                break;
        }
        string[] awardArr = awardStr.Split(new char[] { ';' });
        List<UIGetRewards.RewardInfo> result = new List<UIGetRewards.RewardInfo>();
        UIGetRewards.RewardInfo curRewardInfo = new UIGetRewards.RewardInfo();
        // The reward shown comes from the server's 1-based boxgetid, indexed into this stage's
        // award entries.
        string rewardMsg = awardArr[info.boxgetid - 1];
        string[] oneAward = rewardMsg.Split(new char[] { '-' });
        curRewardInfo.itemtype = (byte)Convert.ToUInt32(oneAward[0]);
        curRewardInfo.id = Convert.ToUInt32(oneAward[1]);
        curRewardInfo.num = Convert.ToUInt32(oneAward[2]);
        result.Add(curRewardInfo);
        UIGetRewards.ShowResult(result);
        //--刷新开宝箱信息--
        m_canGetImgs[msg.duppos - 1].SetVisible(false);
        m_ylqImgs[msg.duppos - 1].SetVisible(true);
        m_getTip.SetText(StringManager.GetString("GUILD_YILINGQUBZ"));
        m_isIGot = true;
        m_canGet = false;
        ShowBaoZangList(m_curIdxMark,true);
    }
    void OnClickClose()
    {
        Close(false);
    }
    void OnClickPreview()
    {
        // The preview window receives the same dungeon info that ShowUI stored.
        IGameUI<GuildDupPreview>.Instance().ShowUI(m_oneFactionDupInfo);
    }
}
