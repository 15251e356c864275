/*
 * Shows a recharge-rebate page with one claimable reward whose amount is
 * ActivityManage.m_ChongZhiFL_Bindnum. dealDataList builds the panel from that value, and the
 * claim button sends CS_ChongZhiFLGet. onChongZhiFLData shows the reward, zeroes the shared amount
 * and switches the page to its claimed state. judgeRed shows the red dot while the amount is
 * non-zero.
 */
using UnityEngine;
using System.Collections.Generic;

class ActivityChongZhiFL : IGameUI<ActivityChongZhiFL>
{
    private UIPanel m_uiPanel = null;

    uint m_Record_ActivityId = 0;

    protected override void OnCreate()
    {
        Network.Register((int)ProtoIndex.SC_CHONGZHIFL_GET_RET, onChongZhiFLData);
        // The panel is created inside dealDataList, not here.
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setActivityId(uint activityId)
    {
        m_Record_ActivityId = activityId;
        dealDataList(ActivityManage.m_ActivityDataList);
    }

    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed();
    }

    internal void judgeRed()
    {
        if (m_red_Img == null)
        {
            return;
        }
        if (ActivityManage.m_ChongZhiFL_Bindnum != 0)
        {
            m_red_Img.SetVisible(true);
        }
        else
        {
            m_red_Img.SetVisible(false);
        }
    }

    private uint m_nShowWordIndex = 1;
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;
    private string[] m_strActions =
        {
            "daiji_zhanli",
            "daiji_zhanli_teshu",
            "shop_daiji1",
            "shop_daiji2",
            "shop_daiji3"
        };
    internal uint m_Activity_Type = 0;

    /// <summary>
    /// Creates the panel itself, so each call, including the one from setActivityId, creates a new
    /// panel and m_uiPanel keeps only the latest.
    /// </summary>
    internal void dealDataList(List<ActivityOneItem> ActivityDataList)
    {
        // m_showNum is static and updated only when the amount is non-zero, so after a claim it
        // keeps showing the last amount.
        if (ActivityManage.m_ChongZhiFL_Bindnum != 0)
        {
            m_showNum = ActivityManage.m_ChongZhiFL_Bindnum;
        }

        m_uiPanel = UIManager.CreatePanel("ui/uiActivityChongZhiFLReward.xml");

        UIObject3D title_Effect = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        title_Effect.LoadUIEffect(71, 0);

        UIText text_ChongzhiNum = (UIText)m_uiPanel.GetObject("text_ChongzhiNum");
        UIText text_FanliNum = (UIText)m_uiPanel.GetObject("text_FanliNum");

        // Integer division: an amount of 300 shows 100, and 10 shows 3.
        text_ChongzhiNum.SetText((m_showNum/3).ToString());
        text_FanliNum.SetText(m_showNum.ToString());

        UIButton button_Get = (UIButton)m_uiPanel.GetObject("button_Get");
                
        // State 2 when nothing is left to claim, 0 otherwise.
        if (ActivityManage.m_ChongZhiFL_Bindnum == 0)
        {
            button_Get.SetState(2);
        }
        else
        {
            button_Get.SetState(0);
        }

        button_Get.m_pCallBack = () =>
        {
            OnBtnGetChongzhiReaward();  
        };

        uint RewardType = 51;
        uint defineid = 0;
        uint count = m_showNum;
        Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)RewardType, defineid);
        UIIcon icon_Award = (UIIcon)m_uiPanel.GetObject("icon_Award");
        icon_Award.LoadItem(rewardItem, true);

        UIText text_AwardNum = (UIText)m_uiPanel.GetObject("text_AwardNum");
        text_AwardNum.SetText("X" + m_showNum.ToString());

        // Kept in a field so onChongZhiFLData can tell whether the page was built.
        m_text_Get = (UIText)m_uiPanel.GetObject("text_Get");
        UIImage image_YiLingqu = (UIImage)m_uiPanel.GetObject("image_YiLingqu");

        if (ActivityManage.m_ChongZhiFL_Bindnum == 0)
        {
            image_YiLingqu.SetVisible(true);
            m_text_Get.SetVisible(false);
        }
        else
        {
            image_YiLingqu.SetVisible(false);
        }
          
    }

    private void OnBtnGoChongzhi()
    {
        PayManager.RequestItemList();

    }
    UIText m_text_Get = null;
    UIImage m_red_Img = null;

    private void OnBtnGetChongzhiReaward()
    {
        // No request is sent while the amount is zero.
        if (ActivityManage.m_ChongZhiFL_Bindnum != 0)
        {
            CS_ChongZhiFLGet data = new CS_ChongZhiFLGet();
            Network.Send(data);
        }
    }

    static uint m_showNum=0;

    internal void onChongZhiFLData(GaldevioPacket p)
    {
        Debug.Log("onChongZhiFLData");

        SC_ChongZhiFLGetRet data = new SC_ChongZhiFLGetRet(p);
        if (data == null)
        {
            return;
        }
        // A non-zero errorcode leaves both the page and the amount unchanged.
        if (data.errorcode != 0)
        {
            return;
        }

        List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
        UIGetRewards.RewardInfo oneReward = new UIGetRewards.RewardInfo();
        oneReward.id = 0;
        oneReward.itemtype = 51;
        oneReward.num = data.bindnum;
        rewards.Add(oneReward);

        UIGetRewards.ShowResult(rewards);

        // Zeroed before judgeRed runs at the end, so the red dot turns off.
        ActivityManage.m_ChongZhiFL_Bindnum = 0;

        UIImage image_YiLingqu = (UIImage)m_uiPanel.GetObject("image_YiLingqu");
        if (m_text_Get != null)
        {
            m_text_Get.SetVisible(false);
            image_YiLingqu.SetVisible(true);
        }
        else
        {
            image_YiLingqu.SetVisible(false);
        }
        UIButton button_Get = (UIButton)m_uiPanel.GetObject("button_Get");
        button_Get.SetState(2);
        button_Get.SetVisible(false);
        judgeRed();
    }

    internal override void OnUpdate()
    {
       
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
