/*
 * Shows a world-boss reward panel with three tabs chosen by the buttons boss0 to boss2. OnCreate
 * wires the tab and close buttons and opens tab 0 through BtnOnClick, which rebuilds the list for
 * the chosen tab. Tabs other than WORLDBOSSAWARD_TYPE_2 list rows from m_WorldBossAwardsEXInfo,
 * each marked claimed, claimable or not reached by comparing the player's progress with the row's
 * requirement. Clicking a claimable row passes the current tab and row id to
 * AnimalsWorldBossManage.getWorldBossAwards. When a reply arrives, getWorldBossAwards shows the
 * reward, records the id in RoleInfo and redraws the current tab without animation. The
 * WORLDBOSSAWARD_TYPE_2 tab lists guild reward items from m_WorldBossAwardsInfo for display only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIAnimalsWorldBossAwards:IGameUI<UIAnimalsWorldBossAwards>
{
    /// <summary>
    /// Clears and rebuilds m_awrdsList for one tab; isActive decides whether the list's entry
    /// animation is replayed afterwards.
    /// </summary>
    void showAwardListInfo(WORLDBOSSAWARD_TYPE award_type,bool isActive = true)
    {
        if (award_type != WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_2)
        {
            string strName = "";
            m_awrdsList.Clear();
            // The tab's numeric value indexes m_award, m_awardNeed and m_GetAwards, so every
            // per-row array needs an entry for it.
            uint d = (uint)award_type;
            uint uMyMaxLayer = 0;
            
            // Progress for tab 0 comes from ryvalue; other tabs use level minus one, clamped so
            // that level 0 gives 0 instead of wrapping the unsigned value (level 5 gives progress
            // 4).
            if (award_type == WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_0)
            {
                uMyMaxLayer = AnimalsWorldBossManage.m_myinfoexlist[0].ryvalue;
            }else
            {
                if (AnimalsWorldBossManage.m_upinfolist[0].level != 0)
                {
                    uMyMaxLayer = AnimalsWorldBossManage.m_upinfolist[0].level - 1;
                }else
                {
                    uMyMaxLayer = 0;
                }
            }
            List<WorldBossAwardsEXInfo> yilinqu = new List<WorldBossAwardsEXInfo>();
            List<WorldBossAwardsEXInfo> huodeqQu = new List<WorldBossAwardsEXInfo>();
            List<WorldBossAwardsEXInfo> meidaoqu = new List<WorldBossAwardsEXInfo>();
            List<WorldBossAwardsEXInfo> ptlist = new List<WorldBossAwardsEXInfo>();

            for (int i = 0; i < AnimalsWorldBossManage.m_WorldBossAwardsEXInfo.Count; i++)
            {

                var info = AnimalsWorldBossManage.m_WorldBossAwardsEXInfo[i];
                if (info == null)
                {
                    continue;
                }
                // Rows with no award string or a zero requirement for this tab are left out of the
                // list.
                if (info != null && info.m_award[d].Length > 0 && info.m_awardNeed[d] != 0)
                {
                    // 1000 marks "not yet claimed"; the value becomes 0 when the row id appears in
                    // the tab's m_GetAwards list.
                    uint btype = 1000;
                    for (int j = 0; j < AnimalsWorldBossManage.m_GetAwards[d].Count; j++)
                    {
                        if (info.m_id == AnimalsWorldBossManage.m_GetAwards[d][j])
                        {
                            btype = 0;
                            break;
                        }
                    }

                    if (btype == 0)
                    {
                        yilinqu.Add(info);
                        continue;
                    }
                    // With progress 4, a row needing 3 goes to the claimable bucket and a row
                    // needing 5 goes to the not-reached bucket.
                    if (uMyMaxLayer >= info.m_awardNeed[d])
                    {
                        huodeqQu.Add(info);
                        continue;
                    }
                    meidaoqu.Add(info);
                }
            }
            // Display order is claimable, then not reached, then claimed; within each bucket the
            // config order is kept.
            ptlist.AddRange(huodeqQu);
            ptlist.AddRange(meidaoqu);
            ptlist.AddRange(yilinqu);
            for (int i = 0; i < ptlist.Count; i++)
            {
                var info = ptlist[i];
                if (info == null)
                {
                    continue;
                }
                // The buckets do not store each row's state, so it is worked out again here: 0
                // claimed, 1 claimable, 2 not reached.
                if (info != null && info.m_award[d].Length > 0 && info.m_awardNeed[d] != 0)
                {
                    uint btype = 1000;
                    for (int j = 0; j < AnimalsWorldBossManage.m_GetAwards[d].Count; j++)
                    {
                        if (info.m_id == AnimalsWorldBossManage.m_GetAwards[d][j])
                        {
                            btype = 0;
                            break;
                        }
                    }

                    if (btype != 0)
                    {
                        if (uMyMaxLayer >= info.m_awardNeed[d])
                        {
                            btype = 1;
                        }
                        else
                        {
                            btype = 2;
                        }
                    }

                    UIList.Element element = m_awrdsList.AddLine(0, false);
                    if (element != null)
                    {
                        // The award string is expected as rewardtype-itemid-count; with fewer than
                        // three parts the added line stays empty, and a non-numeric part makes
                        // Convert.ToUInt32 throw.
                        string[] items = info.m_award[d].Split('-');
                        if (items.Length >= 3)
                        {
                            Item.Config rewardItem;
                            uint itemtype = Convert.ToUInt32(items[1]);
                            uint num = Convert.ToUInt32(items[2]);
                            uint rewardtype = Convert.ToUInt32(items[0]);
                            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardtype, itemtype);
                           
                            if (rewardItem != null)
                            {
                                // Only claimable rows get a claim callback on the backgrounds
                                // common_message1_4 to common_message1_6; rows in other states
                                // cannot be clicked to claim.
                                for (int j = 4; j <= 6; j++)
                                {
                                    UIImage bg = (UIImage)element.m_Collection.GetObject("common_message1_" + j.ToString(), UIObject.UIObjectType.Image);
                                    if (bg != null)
                                    {
                                        if (btype == 1)
                                        {
                                            // info is declared inside the loop body, so each
                                            // closure keeps its own row.
                                            bg.m_pCallBack = () => { lingJiangOnClick(info); };
                                        }
                                    }
                                }

                                UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                                if (icon != null)
                                {
                                    icon.m_pCallBack = () => { showAwardsIcon(rewardItem); };
                                    icon.LoadItem(rewardItem);
                                }

                                UIText txt = (UIText)element.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
                                if (txt != null)
                                {
                                    strName = "X" + GameCommon.changeSmallWan(num);
                                    txt.SetText(strName);
                                }

                                txt = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                                if (txt != null)
                                {
                                    txt.SetText(rewardItem.m_strName);
                                }

                                txt = (UIText)element.m_Collection.GetObject("getTips", UIObject.UIObjectType.Text);
                                if (txt != null)
                                {
                                    string tips = (award_type == 0) ? StringManager.GetString("WORLDBOSS_16") : StringManager.GetString("WORLDBOSS_17");

                                    // The row's requirement fills the placeholder of the tab's tip
                                    // text; the tab whose value is 0 uses WORLDBOSS_16 and the
                                    // others use WORLDBOSS_17.
                                    strName = string.Format(tips, info.m_awardNeed[d]);
                                    txt.SetText(strName);
                                }

                                txt = (UIText)element.m_Collection.GetObject("process", UIObject.UIObjectType.Text);
                                if (txt != null)
                                {
                                    // Shows progress against the requirement, for example "4/5"
                                    // after the localized prefix.
                                    strName = StringManager.GetString("ANIMALSINCOMMING_5") + uMyMaxLayer.ToString() + "/" + info.m_awardNeed[d].ToString();
                                    txt.SetText(strName);
                                }

                                UIImage img = (UIImage)element.m_Collection.GetObject("ys_yilingqu", UIObject.UIObjectType.Image);
                                txt = (UIText)element.m_Collection.GetObject("getAwards", UIObject.UIObjectType.Text);
                                // A claimed row shows the ys_yilingqu image with empty text, a
                                // claimable row shows the ANIMALSINCOMMING_30 text, and a
                                // not-reached row shows neither; both controls must exist for any
                                // of this to apply.
                                if (txt != null && img != null)
                                {
                                    img.SetVisible(false);
                                    strName = "";
                                    
                                    if (btype == 0)
                                    {
                                        img.SetVisible(true);
                                    }else {
                                        if (btype == 1)
                                        {
                                            strName = StringManager.GetString("ANIMALSINCOMMING_30");
                                        }
                                    }
                                    
                                    txt.SetText(strName);
                                }
                            }
                        }
                    }
                }
            }
        }else {
            string strName = "";
            m_awrdsList.Clear();
            uint d = (uint)award_type;

            // The loop index i also picks the tip key, so entry 2 shows WORLDBOSS_JUNTUANAWARD_2
            // even when earlier entries were skipped.
            for (int i = 0; i < AnimalsWorldBossManage.m_WorldBossAwardsInfo.Count; i++)
            {
                var info = AnimalsWorldBossManage.m_WorldBossAwardsInfo[i];
                if (info == null || info.m_gongHuiAwardsItem.Length < 1)
                {
                    continue;
                }
                UIList.Element element = m_awrdsList.AddLine(0, false);

                if (element != null )
                {
                    string[] items = info.m_gongHuiAwardsItem.Split('-');
                    if (items.Length >= 3)
                    {
                        Item.Config rewardItem;
                        uint itemtype = Convert.ToUInt32(items[1]);
                        uint num = Convert.ToUInt32(items[2]);
                        uint rewardtype = Convert.ToUInt32(items[0]);
                        rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardtype, itemtype);

                        if (rewardItem != null)
                        {
                            for (int j = 4; j <= 6; j++)
                            {
                                UIImage bg = (UIImage)element.m_Collection.GetObject("common_message1_" + j.ToString(), UIObject.UIObjectType.Image);
                                if (bg != null)
                                {
                                    
                                }
                            }

                            // Guild rows reuse the same row template, but only the icon, count,
                            // name and tip are filled.
                            UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                            if (icon != null)
                            {
                                icon.m_pCallBack = () => { showAwardsIcon(rewardItem); };
                                icon.LoadItem(rewardItem);
                            }

                            UIText txt = (UIText)element.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
                            if (txt != null)
                            {
                                strName = "X" + GameCommon.changeSmallWan(num);
                                txt.SetText(strName);
                            }

                            txt = (UIText)element.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                            if (txt != null)
                            {
                                txt.SetText(rewardItem.m_strName);
                            }

                            txt = (UIText)element.m_Collection.GetObject("getTips", UIObject.UIObjectType.Text);
                            if (txt != null)
                            {
                                txt.SetText(StringManager.GetString("WORLDBOSS_JUNTUANAWARD_"+i.ToString()));
                            }

                            // Progress and the claim area are blanked because guild rows have no
                            // claim state here.
                            txt = (UIText)element.m_Collection.GetObject("process", UIObject.UIObjectType.Text);
                            if (txt != null)
                            {
                                txt.SetText("");
                            }

                            UIImage img = (UIImage)element.m_Collection.GetObject("ys_yilingqu", UIObject.UIObjectType.Image);
                            txt = (UIText)element.m_Collection.GetObject("getAwards", UIObject.UIObjectType.Text);
                            if (txt != null && img != null)
                            {
                                img.SetVisible(false);
                                strName = "";
                                txt.SetText(strName);
                            }
                        }
                    }
                }
            }
        }
        // Sizing runs once after all lines are added; the claim refresh passes isActive false, so
        // the list redraws in place without replaying its animation.
        m_awrdsList.AdjustSize();
        if (isActive)
        {
            m_awrdsList.ResetAnim(5000.0f, GameRoot.m_uGameFrame + 1);
        }
    }

    /// <summary>
    /// Uses the current tab rather than a per-row value; switching tabs rebuilds the list, so the
    /// callbacks always belong to m_type.
    /// </summary>
    void lingJiangOnClick(  WorldBossAwardsEXInfo info)
    {
        AnimalsWorldBossManage.getWorldBossAwards((uint)m_type, info.m_id);
    }

    /// <summary>
    /// Opens the shared item-info layer for the clicked reward icon.
    /// </summary>
    void showAwardsIcon(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }
    /// <summary>
    /// idx runs from 0 to 2 and maps directly onto the tab enum; the list is rebuilt with animation
    /// before the buttons change state.
    /// </summary>
    void BtnOnClick(int idx)
    {
        m_type = (WORLDBOSSAWARD_TYPE)idx;

        showAwardListInfo(m_type);

        for (int i=0;i< 3;i++)
        {
            if (i == idx)
            {
                // The chosen tab button gets state 2 and the other two get state 0.
                m_uiBtn[i].SetState(2);
            }else
            {
                m_uiBtn[i].SetState(0);
            }
        }
        // Queues the panel mesh to be rebuilt so the new list and button states are drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Handles a claim reply: finds the row by defineid with a linear search; a null reply or an
    /// unknown id does nothing.
    /// </summary>
    internal void getWorldBossAwards(SC_MBossGetRewardsRet resultData)
    {
        if (resultData != null)
        {
            WorldBossAwardsEXInfo find = null;
            for (int i = 0; i < AnimalsWorldBossManage.m_WorldBossAwardsEXInfo.Count; i++)
            {
                WorldBossAwardsEXInfo info = AnimalsWorldBossManage.m_WorldBossAwardsEXInfo[i];
                if (info != null)
                {
                    if (info.m_id == resultData.defineid)
                    {
                        find = info;
                        break;
                    }
                }
            }
            if (find != null)
            {
                // resultData.type counts from 1 while the award arrays count from 0, so type 1
                // reads m_award[0].
                string[] items = find.m_award[resultData.type - 1].Split('-');
                if (items.Length >= 3)
                {
                    uint itemtype = Convert.ToUInt32(items[1]);
                    uint num = Convert.ToUInt32(items[2]);
                    uint rewardtype = Convert.ToUInt32(items[0]);

                    Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardtype, itemtype);
                    if (rewardItem != null)
                    {
                        // Wraps the single parsed reward in a list for the shared reward popup;
                        // the popup is skipped if the string does not parse or the item does not
                        // resolve.
                        List<UIGetRewards.RewardInfo> _rewards = new List<UIGetRewards.RewardInfo>();
                        UIGetRewards.RewardInfo rewardinfo = new UIGetRewards.RewardInfo();
                        rewardinfo.id = itemtype;
                        rewardinfo.itemtype =Convert.ToByte( rewardtype);
                        rewardinfo.num = num;
                        _rewards.Add(rewardinfo);
                        UIGetRewards.ShowResult(_rewards);
                    }
                }
                // The id is recorded and the list redrawn even when no popup was shown; type 1
                // goes to m_boss_ryrewards and any other type to m_boss_jsrewards, stored as a
                // byte.
                if (resultData.type == 1)
                {
                    RoleInfo.m_boss_ryrewards.Add((byte)resultData.defineid);
                }else
                {
                    RoleInfo.m_boss_jsrewards.Add((byte)resultData.defineid);
                }
                
                
                 // Redraws the tab that is currently open, which may differ from the tab the claim
                 // came from.
                 showAwardListInfo(m_type,false);
            }
       }
    }

    /// <summary>
    /// Loads the panel and looks up its controls; if the panel or any required control is missing,
    /// it logs and returns before any buttons are wired.
    /// </summary>
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uianimalsworldbossawads.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uianimalsworldbossawads.xml is error");
            return;
        }
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_awrdsList = (UIList)m_uiPanel.GetObject("awrdsList", UIObject.UIObjectType.List);
        m_title = (UIText)m_uiPanel.GetObject("titleText", UIObject.UIObjectType.Text);
        if (m_closeUi == null || m_awrdsList == null || m_title == null)
        {
            Debug.Log("ui/uianimalsworldbossawads.xml is error");
            return;
        }
        string name = "";

        // Tab buttons are found by name, boss0 to boss2, and stored by index; a missing button
        // would fail when its callback is assigned.
        for (int i=0;i<3; i++)
        {
            name = "boss" + i.ToString();
            m_uiBtn[i] = (UIButton)m_uiPanel.GetObject(name, UIObject.UIObjectType.Button);
            // A copy is taken because the for-loop variable is shared by every closure; without
            // it, each button would call BtnOnClick(3).
            int idx = i;
            m_uiBtn[i].m_pCallBack = () => { BtnOnClick(idx); };
        }

        m_closeUi.m_pCallBack = OnClickClose;
        m_title.SetText(StringManager.GetString("WORLDBOSS_15"));
        // Opening tab 0 fills the list and sets the initial button states.
        BtnOnClick(0);
    }
    protected override void OnDestroy()
    {
        // Calls JudgeBossAwardRed on the world-boss UI only when Instance(false) returns one.
        if (IGameUI<UIAnimalsWorldBoss>.Instance(false) != null)
        {
            IGameUI<UIAnimalsWorldBoss>.Instance(false).JudgeBossAwardRed();
        }
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {
    }

    void OnClickClose()
    {
        IGameUI<UIAnimalsWorldBossAwards>.Close(false);
    }

    /// <summary>
    /// The open tab; claim callbacks and the post-claim refresh both read it.
    /// </summary>
    WORLDBOSSAWARD_TYPE m_type = WORLDBOSSAWARD_TYPE.WORLDBOSSAWARD_TYPE_0;
    UIPanel m_uiPanel = null;
    UIButton m_closeUi = null;

    UIText m_title = null;
    UIList m_awrdsList = null;
    /// <summary>
    /// Tab buttons indexed the same way as the tab enum values, 0 to 2.
    /// </summary>
    UIButton[] m_uiBtn = new UIButton[3];
}
