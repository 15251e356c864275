/*
 * Lists reward tiers read from MonsterReward.csv for the slot picked by
 * UIAnimalsBattleManager.getShowAwardListLine, checks each against the role's mu_gx GongXun value
 * and the claimed ids in RoleInfo.m_mu_gxget, and draws them with a claimed/total progress bar.
 * Claiming one row or all claimable rows sends CS_MonsterUpGetGxRewards, and m_lingQuData holds
 * the tiers of that pending request. The reply handler turns those tiers into a merged rewards
 * popup, appends the returned ids to the claimed list and redraws. Closing asks
 * UIAnimalsBattleManager and any open UIAnimalsInComing window to refresh before the panel goes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIAnimalsInComingAwards : IGameUI<UIAnimalsInComingAwards>
{
    UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;
    UIText m_title = null;
    UIText m_updateTips = null;
    UIList m_awrdsList = null;
    UIText m_JunGong = null;
    /// <summary>
    /// One entry per CSV row, in file order; filled once by getAwardsConfig during OnCreate.
    /// </summary>
    List<animalsAwardsConfig> m_animalsAwardsConfig = new List<animalsAwardsConfig>();
    /// <summary>
    /// After OnCreate this refers to the same list object as RoleInfo.m_mu_gxget, so ids appended
    /// there are seen here.
    /// </summary>
    List<uint> m_mu_gxget = new List<uint>();
    uint m_roleGongXun = 0;
    /// <summary>
    /// Tiers of the request in flight; read by the reply handler to build the popup, then cleared.
    /// </summary>
    List<animalsAwardsInfo> m_lingQuData = new List<animalsAwardsInfo>();
    UIButton m_sure = null;
    UIText m_sureText = null;
    UIProgress m_progress = null;
    UIText m_progressText = null;
    /// <summary>
    /// Rebuilt on every showAwardListInfo call and used by OneKeyGet as the set of ids to request.
    /// </summary>
    List<animalsAwardsConfig> m_animalsAwardsConfigKeLingQu = new List<animalsAwardsConfig>();//可领取状态的列表
    protected override void OnCreate()
    {
        // Packets with id 5900 are parsed as SC_MonsterUpGetGxRewardsRet in
        // onUpdateMonsterUpGetGxRewards.
        Network.Register(5900, onUpdateMonsterUpGetGxRewards);
        m_uiPanel = UIManager.CreatePanel("ui/uianimalsawads.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uianimalsawads.xml is error");
            return;
        }
        this.m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        this.m_awrdsList = (UIList)m_uiPanel.GetObject("awrdsList", UIObject.UIObjectType.List);
        this.m_title = (UIText)m_uiPanel.GetObject("titleText", UIObject.UIObjectType.Text);
        this.m_updateTips = (UIText)m_uiPanel.GetObject("updateTips", UIObject.UIObjectType.Text);
        this.m_JunGong = (UIText)m_uiPanel.GetObject("gongxunzhi", UIObject.UIObjectType.Text);
        this.m_sure = (UIButton)m_uiPanel.GetObject("btn_refresh", UIObject.UIObjectType.Button);
        this.m_progress = (UIProgress)m_uiPanel.GetObject("renwujindu", UIObject.UIObjectType.Progress);
        this.m_progressText = (UIText)m_uiPanel.GetObject("text_jingdushu", UIObject.UIObjectType.Text);
        this.m_sureText = (UIText)m_uiPanel.GetObject("txt_refresh", UIObject.UIObjectType.Text);

        if (m_closeUi == null || m_awrdsList == null || m_title == null || m_updateTips == null || m_JunGong == null || m_progress == null)
        {
            Debug.Log("ui/uianimalsawads.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
        m_sure.m_pCallBack = OneKeyGet;
        m_title.SetText(StringManager.GetString("ANIMALSINCOMMING_3"));
        m_updateTips.SetText(StringManager.GetString("ANIMALSINCOMMING_4"));
        // Config, GongXun value and claimed ids must all be in place before showAwardListInfo,
        // which reads all three.
        getAwardsConfig();
        OneComData comdata = RoleInfo.getOneComDataByType(CommonEnum.COMDATA_ENUM.mu_gx);
        if (comdata != null)
        {
            // Stays 0 when the role has no mu_gx entry, so no unclaimed tier counts as claimable.
            m_roleGongXun = comdata.dnumber;
        }
        m_mu_gxget = RoleInfo.m_mu_gxget;
        m_JunGong.SetText(m_roleGongXun.ToString());
        showAwardListInfo();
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
        UIAnimalsBattleManager.canGetGXAwards();
        // The parent refresh is skipped when Instance(false) returns null.
        if(IGameUI<UIAnimalsInComing>.Instance(false) != null)
        {
            IGameUI<UIAnimalsInComing>.Instance(false).showAwardsRed();
        }
        Close(false);
    }
    /// <summary>
    /// Each CSV line is an id followed by four pairs of required GongXun and reward string; pair i
    /// becomes m_awardsConfig[i], the slot later chosen by getShowAwardListLine.
    /// </summary>
    void getAwardsConfig()
    {
        CSVReader reader = new CSVReader("config/MonsterReward.csv");
        while (reader.NextLine())
        {
            animalsAwardsConfig data = new animalsAwardsConfig();
            data.m_id = reader.NextUInt();
            data.m_awardsConfig = new animalsAwardsInfo[4];
            for (int i = 0; i < 4; i++)
            {
                uint needgongxun = reader.NextUInt();
                string itemid = reader.NextString();
                // A pair with zero requirement or an empty reward string leaves a null slot, which
                // display and claim code skip.
                if (needgongxun > 0 && itemid.Length > 0)
                {
                    animalsAwardsInfo newinfo = new animalsAwardsInfo();
                    newinfo.m_needGongXun = needgongxun;
                    newinfo.m_awardsItem = itemid;
                    data.m_awardsConfig[i] = newinfo;
                }
                else
                {
                    data.m_awardsConfig[i] = null;
                }

            }
            m_animalsAwardsConfig.Add(data);
        }
    }
    /// <summary>
    /// Sorts each row's tier at index level into claimed, claimable or locked, sets the progress
    /// bar, then draws the rows; isActive false redraws without replaying the list animation, as
    /// after a claim.
    /// </summary>
    internal void showAwardListInfo(bool isActive = true)
    {
        // level indexes the four-slot m_awardsConfig array, so it must be 0 to 3.
        int level = UIAnimalsBattleManager.getShowAwardListLine();
        String str = "";
        m_awrdsList.Clear();
        m_animalsAwardsConfigKeLingQu.Clear();
        List<animalsAwardsConfig> HaveRewards = new List<animalsAwardsConfig>();
        List<animalsAwardsConfig> NoHaveRewards = new List<animalsAwardsConfig>();
        List<animalsAwardsConfig> m_animalsAwardsConfigs = new List<animalsAwardsConfig>();

        uint HaveNum = 0;
        uint AllNum = 0;
        for (int i = 0; i < m_animalsAwardsConfig.Count; i++)
        {
            animalsAwardsConfig data = m_animalsAwardsConfig[i];
            if (data == null)
            {
                continue;
            }	
            animalsAwardsInfo[] matchdata = data.m_awardsConfig;
            if(matchdata == null){
                continue;
            }
            animalsAwardsInfo info = matchdata[level];
            // Rows with no tier at this level are left out of both the count and the list.
            if(info == null || info.m_awardsItem.Length == 0 || info.m_needGongXun == 0){
                continue;
            }
            AllNum++;
            // 1000 means the id was not found among claimed ids and 0 means claimed; the second
            // pass further turns not-found into 1 (claimable) or 2 (locked).
            uint isGetAwards = 1000;
            for (int j = 0; j < m_mu_gxget.Count; j++)
            {
                if (data.m_id == m_mu_gxget[j])
                {
                    isGetAwards = 0;
                    break;
                }
            }
            if (isGetAwards == 0)
            {
                HaveRewards.Add(data);
                HaveNum++;
            }
            else
            {
                if (m_roleGongXun >= info.m_needGongXun)
                {
                    m_animalsAwardsConfigKeLingQu.Add(data);
                }
                else
                {
                    NoHaveRewards.Add(data);
                }
            }
        }
        // Claimed over total: with 3 of 8 tiers claimed the bar is 0.375 and the label reads 3/8.
        float value = (float)HaveNum / AllNum;
        if (value > 1.0f)
        {
            value = 1.0f;
        }
        m_progress.SetValue(value);
        m_progressText.SetText(HaveNum.ToString() + "/" + AllNum.ToString());
        // This order fixes the screen order: claimable, then locked, then claimed, each group
        // keeping CSV order.
        m_animalsAwardsConfigs.AddRange(m_animalsAwardsConfigKeLingQu);
        m_animalsAwardsConfigs.AddRange(NoHaveRewards);
        m_animalsAwardsConfigs.AddRange(HaveRewards);
        // Repeats the first pass's filters and claimed-id check to pick each row's state.
        for (int i = 0; i < m_animalsAwardsConfigs.Count; i++)
        {
            animalsAwardsConfig data = m_animalsAwardsConfigs[i];
            if (data == null)
            {
                continue;
            }
            animalsAwardsInfo[] matchdata = data.m_awardsConfig;
            if(matchdata == null){
                continue;
            }
            animalsAwardsInfo info = matchdata[level];
            if(info == null || info.m_awardsItem.Length == 0 || info.m_needGongXun == 0){
                continue;
            }
            uint isGetAwards = 1000;
            for (int j = 0; j < m_mu_gxget.Count; j++)
            {
                if (data.m_id == m_mu_gxget[j])
                {
                    isGetAwards = 0;
                    break;
                }
            }
            if (isGetAwards != 0)
            {
                if (m_roleGongXun >= info.m_needGongXun)
                {
                    isGetAwards = 1;
                }
                else
                {
                    isGetAwards = 2;
                }
            }

            // The line is added before the reward string is parsed, so a row skipped below still
            // leaves a line in the list.
            UIList.Element element = m_awrdsList.AddLine(0);
            if (element == null)
            {
                continue;
            }

            // Reward string is type-itemID-count, e.g. 1-2001-5 gives type 1, item 2001, count 5;
            // Convert.ToUInt32 throws if a part is not an unsigned integer.
            string[] strs = info.m_awardsItem.Split('-');			 //awards:(ERewardType-itemID-num)
            if (strs.Length < 3){
                continue;
            }
            UIManager.UICallBackDelegate pIconCall = null;

            uint itemId = Convert.ToUInt32(strs[1]);
            uint itemNum = Convert.ToUInt32(strs[2]);
            uint type = Convert.ToUInt32(strs[0]);
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemId);
            if (rewardItem == null)
            {
                continue;
            }
            // rewardItem is declared inside the loop, so each icon's delegate opens its own item's
            // info.
            pIconCall = delegate{
                showAwardsIcon(rewardItem);
            };

            UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
            if (icon != null){
                icon.m_pCallBack = pIconCall;
                icon.LoadItem(rewardItem, true);
            }

            UIText num = (UIText)element.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
            if(num != null)
            {
                str = "x" + GameCommon.changeWan(itemNum, 100);
                num.SetText(str);
            }

            UIText name = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
            if (name != null){
                name.SetText(rewardItem.m_strName);
            }

            UIText getTips = (UIText)element.m_Collection.GetObject("getTips", UIObject.UIObjectType.Text);
            if(getTips != null)
            {
                str = string.Format(StringManager.GetString("ANIMALSINCOMMING_6"), info.m_needGongXun.ToString());
                getTips.SetText(str);
            }

            UIText process = (UIText)element.m_Collection.GetObject("process", UIObject.UIObjectType.Text);
            if (process != null)
            {
                // Shows current GongXun against this tier's requirement, e.g. 120/300.
                str = StringManager.GetString("ANIMALSINCOMMING_5") + " " + m_roleGongXun.ToString() + "/" + info.m_needGongXun.ToString();
                process.SetText(str);
            }

            UIButton lingqu = (UIButton)element.m_Collection.GetObject("nu_lingqu", UIObject.UIObjectType.Button); 
            UIText lingQu =(UIText)element.m_Collection.GetObject("txt_lingqu", UIObject.UIObjectType.Text);
            UIImage ylingqu = (UIImage)element.m_Collection.GetObject("nu_yilingqu", UIObject.UIObjectType.Image); 
            ylingqu.SetVisible(false);

            // State 0 swaps button and label for the claimed image; 1 enables the button with a
            // claim callback; 2 leaves the button visible in state 2 with no callback set.
            if (isGetAwards == 0)
            {
                ylingqu.SetVisible(true);
                lingqu.SetVisible(false);
                lingQu.SetVisible(false);
            }
            else if (isGetAwards == 1)
            {
                ylingqu.SetVisible(false);
                lingqu.SetVisible(true);
                lingQu.SetVisible(true);

                UIManager.UICallBackDelegate lingJiang = null;
                // data and info are per-iteration locals, so each button claims its own row;
                // lingJiangOnClick takes the config first and the tier second.
                lingJiang = delegate
                                        {
                    lingJiangOnClick(data, info);
                };
                lingqu.m_pCallBack = lingJiang;

                lingqu.SetState(0);
                lingQu.SetDefaultColor(0xfffef3e2);
            }
            else
            {
                ylingqu.SetVisible(false);
                lingqu.SetState(2);
                lingQu.SetDefaultColor(0xffd2cbc2);
            }
        }
        m_awrdsList.AdjustSize();
        if(isActive)
        {
            m_awrdsList.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        }

        // The one-key button is enabled only while at least one tier is claimable.
        if(m_animalsAwardsConfigKeLingQu.Count > 0)
        {
            checkOneKeyGet(true);
        }
        else
        {
            checkOneKeyGet(false);
        }
   
    }
    /// <summary>
    /// Resets m_lingQuData to just this tier so the reply shows only its reward.
    /// </summary>
    void lingJiangOnClick(animalsAwardsConfig info, animalsAwardsInfo data)
    {
        m_lingQuData.Clear();
        m_lingQuData.Add(data);
        CS_MonsterUpGetGxRewards send = new CS_MonsterUpGetGxRewards();
        send.defineids.Add(info.m_id);
        Network.Send(send);

    }
    /// <summary>
    /// A nonzero errorcode shows a tip for codes 1 to 4 only; other codes show nothing.
    /// </summary>
    void onUpdateMonsterUpGetGxRewards(GaldevioPacket p)
    {
        SC_MonsterUpGetGxRewardsRet back = new SC_MonsterUpGetGxRewardsRet(p);
        if(back != null)
        {
            if(back.errorcode == 0)
            {
                // With nothing pending, a success reply changes no state and triggers no redraw.
                if (m_lingQuData.Count > 0)
                {
                    List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
                    for (int i = 0; i < m_lingQuData.Count; i++)
                    {
                        string[] strs = m_lingQuData[i].m_awardsItem.Split('-');			 //awards:(ERewardType-itemID-num)
                        if (strs.Length < 3)
                        {
                            continue;
                        }
                        uint itemId = Convert.ToUInt32(strs[1]);
                        uint itemNum = Convert.ToUInt32(strs[2]);
                        uint type = Convert.ToUInt32(strs[0]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, itemId);
                        if (rewardItem == null)
                        {
                            continue;
                        }
                        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
                        info.id = itemId;
                        info.itemtype = Convert.ToByte(type);
                        info.num = itemNum;
                        rewards.Add(info);
                    }

                    // Merges by id only: tiers giving 5 and 3 of item 2001 become one entry of 8,
                    // keeping the first entry's type.
                    List<UIGetRewards.RewardInfo> rewardsInfo = new List<UIGetRewards.RewardInfo>();
                    for (int i = 0; i < rewards.Count; i++)
                    {
                        bool hasInList = false;
                        for (int j = 0; j <rewardsInfo.Count; j++)
                        {
                            if(rewardsInfo[j].id == rewards[i].id)
                            {
                                rewardsInfo[j].num += rewards[i].num;
                                hasInList = true;
                                break;
                            }
                        }
                        if (!hasInList)
                        {
                            rewardsInfo.Add(rewards[i]);
                        }
                    }
                    if (rewardsInfo.Count > 0)
                    {
                        UIGetRewards.ShowResult(rewardsInfo);
                    }
                    // Appends the ids the server returned and re-points m_mu_gxget at that list
                    // before the redraw reads it.
                    RoleInfo.m_mu_gxget.AddRange(back.defineids);
                    m_mu_gxget = RoleInfo.m_mu_gxget;
                    showAwardListInfo(false);
                    m_lingQuData.Clear();
                }
            }
            else
            {
                switch (back.errorcode)
                {
                    case 1: TipsManage.ShowTips(StringManager.GetString("ERRORTIPS_0"), 2);//"参数错误"
                        break;
                    case 2: TipsManage.ShowTips(StringManager.GetString("ERRORTIPS_1"), 2);//"已最后一击"
                        break;
                    case 3: TipsManage.ShowTips(StringManager.GetString("ERRORTIPS_2"), 2);//"奖励已领取"
                        break;
                    case 4: TipsManage.ShowTips(StringManager.GetString("ERRORTIPS_3"), 2);//"功勋只不足"
                        break;
                }
            }
        }
    }
    void showAwardsIcon(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }
    /// <summary>
    /// Hidden unless OpenLimit.GetOpen(69) is true; otherwise state 0 when something is claimable
    /// and state 2 when not.
    /// </summary>
    void checkOneKeyGet(bool canGet)
    {
        if (OpenLimit.GetOpen(69))
        {
            m_sure.SetVisible(true);
            m_sureText.SetVisible(true);
            if (canGet)
            {
                m_sure.SetState(0);
                m_sureText.SetDefaultColor(0xfffef3e2);
            }
            else
            {
                m_sure.SetState(2);
                m_sureText.SetDefaultColor(0xffd2cbc2);
            }
        }
        else
        {
            m_sure.SetVisible(false);
            m_sureText.SetVisible(false);
        }
    }
    /// <summary>
    /// Requests every row found claimable by the last showAwardListInfo; nothing is sent when none
    /// were found.
    /// </summary>
    void OneKeyGet()
    {
        m_lingQuData.Clear();
        int level = UIAnimalsBattleManager.getShowAwardListLine();
        CS_MonsterUpGetGxRewards send = new CS_MonsterUpGetGxRewards();
        for (int i = 0; i < m_animalsAwardsConfigKeLingQu.Count; i++)
        {
            animalsAwardsInfo[] matchdata = m_animalsAwardsConfigKeLingQu[i].m_awardsConfig;
            if(matchdata != null){
                animalsAwardsInfo info = matchdata[level];
                if(info != null && info.m_awardsItem.Length > 0 && info.m_needGongXun != 0){
                    m_lingQuData.Add(info);
                }
                // The id is sent whenever the row's slot array exists, while only tiers passing
                // the check above enter m_lingQuData.
                send.defineids.Add(m_animalsAwardsConfigKeLingQu[i].m_id);
            }
        }
        if(send.defineids.Count > 0)
        {
            Network.Send(send);
        }
    }
}
