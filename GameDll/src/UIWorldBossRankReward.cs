/*
 * Shows the world boss rank reward table, one list row per entry of
 * WorldBossConfig.m_listRankReward in ascending key order. Each row has a rank badge or rank text,
 * a background and up to three reward icons. The row whose rank range holds
 * AnimalsKuaFuBossManage.m_nMyRank gets a highlight background. Its reward string is then parsed
 * again to fill the player's own rank and reward slots. Everything is built once from OnCreate.
 */
using UnityEngine;
using System.Collections;
using System;

////////////////////////////////////////////////////////////////////////////////////////////
class UIWorldBossRankReward : IGameUI<UIWorldBossRankReward>
{
    UIPanel m_uiPanel = null;
    UIList m_listRank = null;
    UIText m_txtMyRank = null;
    /// <summary>
    /// Three own-reward slots. They start hidden and are shown only for rewards that resolve to an
    /// item.
    /// </summary>
    UIText[] m_txtMyRewards = new UIText[3];
    UIImage[] m_imgMyRewards = new UIImage[3];

    //--------------------------------------------------------------
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiworld_boss_rank_reward.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose);

        m_listRank = (UIList)m_uiPanel.GetObject("list_rank");
        m_txtMyRank = (UIText)m_uiPanel.GetObject("txt_my_rank");

        for (int i = 0; i < 3; i++)
        {
            m_txtMyRewards[i] = (UIText)m_uiPanel.GetObject("txt_my_reward" + i);
            m_imgMyRewards[i] = (UIImage)m_uiPanel.GetObject("img_my_reward" + i);
            m_txtMyRewards[i].SetVisible(false);
            m_imgMyRewards[i].SetVisible(false);
        }

        ShowRankReward();
    }

    //-------------------------------------------------------
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //-------------------------------------------------------
    internal override void OnUpdate()
    {
       
    }

    // 关闭界面
    private void OnClickClose()
    {
        IGameUI<UIWorldBossRankReward>.Close();
    }

    void ShowRankReward()
    {
        // Clearing first keeps a repeated call from appending a second copy of the rows.
        m_listRank.Clear();
        string strMyReward = "";
        // The keys are copied and sorted so rows appear in ascending key order. ArrayList.Sort
        // needs all keys to be mutually comparable, or it throws.
        ArrayList arrRank = new ArrayList(WorldBossConfig.m_listRankReward.Keys);
        arrRank.Sort();
        for (int i = 0; i < arrRank.Count; ++i)
        {
            WorldBossConfig.CRankReward rank = (WorldBossConfig.CRankReward)WorldBossConfig.m_listRankReward[arrRank[i]];

            UIList.Element li = m_listRank.AddLine(0);
            UIText txtRank = (UIText)li.m_Collection.GetObject("txt_rank");
            UIImage imgRank = (UIImage)li.m_Collection.GetObject("img_rank");
            UIImage imgBg = (UIImage)li.m_Collection.GetObject("img_bg");

            // m_nMaxRank is the smaller rank number of a range, as the own-rank test below shows.
            // A single rank up to 3 gets its badge and background; for example, rank 2 loads
            // rank_02 and paihangdi02 with empty text. A single rank above 3 gets the plain
            // background and formatted text. A range from 4 to 10 shows the text with 4-10.
            if (rank.m_nMaxRank == rank.m_nMinRank)
            {
                if (rank.m_nMaxRank <= 3)
                {
                    imgRank.Load("rank_0" + rank.m_nMaxRank);
                    imgBg.Load("paihangdi0" + rank.m_nMaxRank);
                    txtRank.SetText("");
                }
                else
                {
                    imgRank.SetVisible(false);
                    imgBg.Load("paihangdi05");
                    txtRank.SetText(string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), rank.m_nMaxRank));  //排名
                }
            }
            else
            {
                imgRank.SetVisible(false);
                imgBg.Load("paihangdi05");
                txtRank.SetText(string.Format(StringManager.GetString("ANIMALSINCOMMING_20"), (rank.m_nMaxRank + "-" + rank.m_nMinRank)));  //排名
            }

            // The reward string holds up to three entries separated by ';', each written as
            // type-id-count separated by '-'. For example, 1-1001-50000 asks RewardManager for
            // type 1, id 1001 and shows 50000 through changeWan. Convert.ToUInt32 throws on a
            // non-numeric or negative field.
            string[] strReward = rank.m_strReward.Split(';');
            for (int j = 0; j < 3; ++j)
            {
                UIImage img = (UIImage)li.m_Collection.GetObject("img_reward" + j);
                UIText txt = (UIText)li.m_Collection.GetObject("txt_reward" + j);
                if (strReward.Length > j)
                {
                    string[] reward = strReward[j].Split('-');
                    if (reward.Length >= 3)
                    {
                        uint nRewardType = Convert.ToUInt32(reward[0]);
                        uint nID = Convert.ToUInt32(reward[1]);
                        uint nCount = Convert.ToUInt32(reward[2]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)nRewardType, nID);
                        if (rewardItem != null)
                        {
                            img.Load(Item.GetMoneyIcon(rewardItem));
                            txt.SetText(GameCommon.changeWan(nCount));
                            // continue skips the hiding below. A slot is therefore hidden when its
                            // entry is missing, has fewer than three fields, or names no known
                            // item.
                            continue;
                        }
                    }
                }
                img.SetVisible(false);
                txt.SetVisible(false);
            }

            // The row is highlighted when the own rank lies in the closed range from m_nMaxRank to
            // m_nMinRank. This load replaces the background set above. If several ranges match,
            // the last one in key order sets strMyReward.
            if (AnimalsKuaFuBossManage.m_nMyRank >= rank.m_nMaxRank && AnimalsKuaFuBossManage.m_nMyRank <= rank.m_nMinRank)
            {
                imgBg.Load("paihangdi04");
                strMyReward = rank.m_strReward;
            }
        }
        m_listRank.AdjustSize();

        // A matched range with an empty reward string is shown the same as no match: the
        // ANIMALSINCOMMING_14 text and a hidden reward title.
        if (strMyReward != "")
        {
            m_txtMyRank.SetText(AnimalsKuaFuBossManage.m_nMyRank.ToString());
            m_uiPanel.SetObjectVisible("txt_my_reward_title", true);

            string[] strReward = strMyReward.Split(';');
            for (int j = 0; j < 3; ++j)
            {
                if (strReward.Length > j)
                {
                    string[] reward = strReward[j].Split('-');
                    if (reward.Length >= 3)
                    {
                        uint nRewardType = Convert.ToUInt32(reward[0]);
                        uint nID = Convert.ToUInt32(reward[1]);
                        uint nCount = Convert.ToUInt32(reward[2]);
                        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)nRewardType, nID);
                        if (rewardItem != null)
                        {
                            // Slots become visible only here, so unresolved entries keep the
                            // hidden state set in OnCreate.
                            m_imgMyRewards[j].SetVisible(true);
                            m_txtMyRewards[j].SetVisible(true);
                            m_imgMyRewards[j].Load(Item.GetMoneyIcon(rewardItem));
                            m_txtMyRewards[j].SetText(GameCommon.changeWan(nCount));
                        }
                    }
                }
            }
        }
        else
        {
            m_txtMyRank.SetText(StringManager.GetString("ANIMALSINCOMMING_14"));
            m_uiPanel.SetObjectVisible("txt_my_reward_title", false);
        }


    }
}
