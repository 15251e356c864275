/*
 * Builds a popup listing the difficulty levels of the current daily battle. OnCreate reads the
 * battle type from the BattleDaily window and takes the shared daily config list. It keeps only
 * entries whose type matches that battle in its last two decimal digits, sorts them by define id
 * and fills one list row per entry. Rows above the role's level show the unlock level and hide the
 * challenge controls. Reached rows get a challenge button that sends an enter request after a
 * capacity check, and a reward icon that opens the item info window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹出挑战界面
/// </summary>
internal class ChoseDailyDifficult : IGameUI<ChoseDailyDifficult>
{
    private UIPanel m_uiPanel = null;
    private uint m_battleId_mark = 0;
    private UIButton m_closeBtn = null;
    private UIList m_choseList = null;
    /// <summary>
    /// Difficulty entries for this battle after filtering and sorting; a row's index in the UI list
    /// equals its index here, which checkLevel relies on.
    /// </summary>
    private List<DailyConfigData.DailyConfig> m_lisDailyConfig;

    protected override void OnCreate()
    {
        m_battleId_mark = IGameUI<BattleDaily>.Instance(false).getBattleType();
        // A zero battle type stops creation before the panel is created, so no rows are built.
        if (m_battleId_mark == 0)
        {
            UnityEngine.Debug.LogError("mBattleId_mark is error！！！");
            return;
        }
        m_uiPanel = UIManager.CreatePanel("ui/difficult_chose.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/difficult_chose.xml is error");
            return;
        }
        m_choseList = (UIList)m_uiPanel.GetObject("diffChose_list", UIObject.UIObjectType.List);
        m_closeBtn = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        if (m_closeBtn == null || m_choseList == null)
        {
            Debug.Log("ui/difficult_chose.xml is error");
            return;
        }
        m_closeBtn.m_pCallBack = OnClickClose;

        m_lisDailyConfig = new List<DailyConfigData.DailyConfig>();
        m_lisDailyConfig = DailyConfigData.m_lisDailyConfig;

        // Filtering runs first because it builds a new list, so the sort below swaps only within
        // that copy; sorting first would reorder the shared DailyConfigData list in place.
        RemoveUnuseConfigData();
        m_lisDailyConfig = SortListByID(m_lisDailyConfig);
        ShowDiffTab();
    }


    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnClickClose()
    {
        IGameUI<ChoseDailyDifficult>.Close(false);
    }

    /// <summary>
    /// 移除和日常副本种类不同的难度配置
    /// </summary>
    private void RemoveUnuseConfigData()
    {
        List<DailyConfigData.DailyConfig> list = new List<DailyConfigData.DailyConfig>();


        // Matching uses only the last two decimal digits: battle type 1203 gives 3, so config
        // types 503 and 3 are kept and 504 is dropped.
        int BattleID = (int)m_battleId_mark % 100;
        for (int i = 0; i < m_lisDailyConfig.Count; i++)
        {
            uint configType = m_lisDailyConfig[i].m_type;


            if (configType % 100 == BattleID)
            {
                list.Add(m_lisDailyConfig[i]);
            }
        }
        // The field now refers to the new list, and the shared static list is left as it was.
        m_lisDailyConfig = list;

    }

    /// <summary>
    /// 显示整理后的试炼塔难度列表
    /// </summary>
    private void ShowDiffTab()
    {
        //生成界面跳转列表
        UIObjectCollection objectCollection = null;
        for (int idx = 0; idx < m_lisDailyConfig.Count; idx++)
        {

            objectCollection = m_choseList.AddLine(0, false, true, -1).m_Collection;
            UIImage tab_bg = (UIImage)objectCollection.GetObject("tab_bg", UIObject.UIObjectType.Image); //任务条
            UIText unlockCon_text = (UIText)objectCollection.GetObject("unlockCon_text", UIObject.UIObjectType.Text);  //解锁条件
            UIImage recommend_img = (UIImage)objectCollection.GetObject("richang_tuijianzhanli", UIObject.UIObjectType.Image);  //推荐战力图片
            UIIcon levelIcon = (UIIcon)objectCollection.GetObject("level_image", UIObject.UIObjectType.Icon);  //等级时间图片
            UIIcon rewardItemIcon = (UIIcon)objectCollection.GetObject("item_icon", UIObject.UIObjectType.Icon);  //物品Icon
            UIText power_Value = (UIText)objectCollection.GetObject("power_num", UIObject.UIObjectType.Text);  //推荐战力值
            UIText rewardItem_text = (UIText)objectCollection.GetObject("item_num", UIObject.UIObjectType.Text);  //物品数量
            UIButton challenge_btn = (UIButton)objectCollection.GetObject("challenge_btn", UIObject.UIObjectType.Button);  //挑战按钮
            UIImage weikaiqi_image = (UIImage)objectCollection.GetObject("richang_weikaiqi_bg", UIObject.UIObjectType.Image);  //未开启
            UIText btn_text = (UIText)objectCollection.GetObject("btn_text", UIObject.UIObjectType.Text);  //按钮文字

            UIImage icon_img = (UIImage)objectCollection.GetObject("richang_xinxibg0", UIObject.UIObjectType.Image);  //同2bg0
            UIImage icon_monster_img = (UIImage)objectCollection.GetObject("richang_xinxibg1", UIObject.UIObjectType.Image);  //同2bg1
            UIImage icon_item_img = (UIImage)objectCollection.GetObject("richang_xinxibg2", UIObject.UIObjectType.Image);  //同2bg2
            UIImage icon_iconbg = (UIImage)objectCollection.GetObject("richang_wenzi_bg", UIObject.UIObjectType.Image);  //icon backgrand

            //设置配置信息
            uint battleId = m_lisDailyConfig[idx].m_defineid;

            // battleId is declared inside the loop body, so each row's button lambda captures its
            // own row's define id rather than the last one.
            challenge_btn.m_pCallBack = () => OnChallengeBtn(battleId);

            DailyConfigData.DailyConfig config = m_lisDailyConfig[idx];

            // Also writes the row's count text; rewardItem is a loop-local too, so each icon's
            // click lambda opens its own row's reward.
            Item.Config rewardItem = getRewardItemAndSetNum(m_lisDailyConfig[idx].m_rewardPrefix, rewardItem_text);
            rewardItemIcon.LoadItem(rewardItem, true);

            rewardItemIcon.m_pCallBack = () => ShowItemInfo(rewardItem);

            levelIcon.Load(m_lisDailyConfig[idx].m_diffIcon);   //获取难度名称



            // Locked rows keep their slot in the list but hide the challenge button, power value
            // and icon background, and disable the level and reward icons.
            if (checkLevel(idx)) //判断是否开启
            {
                unlockCon_text.SetVisible(false);
                power_Value.SetText(GameCommon.changeWan(config.m_ZDL, 100));
                weikaiqi_image.SetVisible(false);
            }
            else
            {
                string level = m_lisDailyConfig[idx].m_enterLevel.ToString() + StringManager.GetString("BATTLEDAILY_LEVELUNLOCK");
                unlockCon_text.SetText("#c929292" + level);
                challenge_btn.SetVisible(false);
                btn_text.SetVisible(false);
                power_Value.SetVisible(false);
                recommend_img.SetVisible(false);
                levelIcon.SetEnable(false);
                rewardItemIcon.SetEnable(false);
                icon_iconbg.SetVisible(false);
            }
        }
        m_choseList.AdjustSize();
    }

    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, 0, 0);
    }

    /// <summary>
    /// 获取 awards 字符串中对应奖励物品，并显示奖励物品的数量
    /// </summary>
    private Item.Config getRewardItemAndSetNum(string awards, UIText numText)
    {
        // Awards are ';'-separated entries of type-defineid-count, and each one is parsed, but
        // only the last entry's item and count are kept: "2-1001-5;1-7-3" returns the item for
        // type 1, id 7 and shows "x3".
        Item.Config rewardItem = null;

        string loot = awards;

        string[] arrayAwards = loot.Split(';');

        uint reward_num = 0;
        for (var i = 0; i < arrayAwards.Length; ++i)
        {
            var temp = arrayAwards[i];

            var strings = temp.Split('-');

            // Each entry needs three numeric fields; an empty string, a non-number or fewer than
            // three parts makes Convert or the array index throw, so a trailing ';' fails here.
            uint type = Convert.ToUInt32(strings[0]);
            uint defineid = Convert.ToUInt32(strings[1]);

            reward_num = Convert.ToUInt32(strings[2]);

            rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, defineid);
        }
        numText.SetText("x" + reward_num.ToString());
        return rewardItem; //获取奖励物品
    }

    /// <summary>
    /// 检查是否达到开启等级
    /// </summary>
    private bool checkLevel(int idx)
    {
        bool enable = false;

        uint roleLev = RoleInfo.m_uLevel;

        // Equal levels unlock: role level 30 against enter level 30 returns true.
        if (roleLev >= m_lisDailyConfig[idx].m_enterLevel)  // 角色等级 >= 试炼当前难度等级
        {
            enable = true;
        }

        return enable;
    }

    /// <summary>
    /// 根据defineid序号排序
    /// </summary>
    private List<DailyConfigData.DailyConfig> SortListByID(List<DailyConfigData.DailyConfig> list)
    {
        // In-place exchange sort, ascending by define id, with O(n²) comparisons: [3,1,2] becomes
        // [1,3,2] at i = 0, then [1,2,3] at i = 1. It returns the same list instance it was given.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i; j < list.Count; j++)
            {
                if (Convert.ToInt32(list[i].m_defineid) > Convert.ToInt32(list[j].m_defineid))
                {
                    DailyConfigData.DailyConfig temp = list[i];
                    list[i] = list[j];
                    list[j] = temp;
                }
            }
        }

        return list;
    }

    private void OnChallengeBtn(uint battleId)
    {
        //进入副本先检测 背包数量
        if (!CheckBag())
        {
            return;
        }

        //请求进入副本
        CS_EnterDup info = new CS_EnterDup();
        info.DefineID = battleId;
        info.Type = 3;
        // Only sends the request; this window stays open and nothing here waits for a reply.
        Network.Send(info);
        Debug.Log("battleId:" + battleId);

    }


    /// <summary>
    /// 进入前检测背包剩余空间是否足够
    /// </summary>
    /// <returns></returns>
    private bool CheckBag()
    {
        // Returns false, which blocks the enter request, whenever
        // RolePartner.CheckpPartnerCapacity reports true.
        if (RolePartner.CheckpPartnerCapacity())
            return false;
        return true;
    }
}
