/*
 * Runs an eight-slot lottery wheel with a row of three progress chests. OnClickBegin sends a draw
 * request and blocks further clicks. StartTurn, which is called from outside this class with the
 * winning id, sets the target angle and starts the spin. OnUpdate eases the arrow through three
 * full turns onto that slot over m_times seconds, then calls ShowReward once. ShowReward pops up
 * the prize and calls UpdateUiInfo, which refreshes the currency counts, the cost display, the
 * wheel slots and the chest states. At that point clicks are accepted again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UILottery : IGameUI<UILottery>
{
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// Spin duration in seconds, used both as the easing duration and as the end test in OnUpdate.
    /// </summary>
    private const float m_times = 3.0f;
    private const float m_d = 3.0f;
    private UIImage m_arrow;
    /// <summary>
    /// m_t is the elapsed spin time, m_b the angle the spin starts from, and m_c the total degrees
    /// it turns.
    /// </summary>
    private float m_t;
    private float m_b;
    private float m_c;
    private UIIcon[] m_jlImgs = new UIIcon[8];
    private UIText[] m_nums = new UIText[8];

    private UIImage[] m_itemBgs = new UIImage[8];
    private UIObject3D[] m_itemEfcs = new UIObject3D[8];
    private UIText m_freeTip = null;
    private UIImage m_zuanshiImg = null;
    private UIText m_zuanshiCost = null;
    private UIImage m_zsImg = null;
    private UIText m_zsNum = null;
    private UIProgress m_timesPro = null;

    private UIButton[] m_extraRewards = new UIButton[3];
    private UIText[] m_extraRewardNum = new UIText[3];
    private UIObject3D[] m_canGetEfcs = new UIObject3D[3];

    private UIText m_daojuNum = null;
    private UIText m_zslTip = null;
    private UIImage m_dipan = null;
    private UIText m_bottomTip = null;

    private UIText m_zuanshiNum = null;
    private UIText m_zslNum = null;

    private float m_disY = 92.0f;
    /// <summary>
    /// m_rollMark is set when the first spin begins and is never cleared here. m_rolling is true
    /// mid-spin and blocks a new BeginLottery. m_funcMark makes ShowReward fire once per spin.
    /// </summary>
    private float m_destAngle = 0.0f;
    private bool m_funcMark = true;
    private bool m_rollMark = false;
    private bool m_rolling = false;
    //for 动画
    private string m_awardsIdInfo = null;
    /// <summary>
    /// False from the moment a request is sent until the spin finishes.
    /// </summary>
    internal bool m_canStartMark = true;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiqimencj.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        // The wheel base image doubles as the start button.
        m_uiPanel.SetCallBack("dj_zhizhenpan", OnClickBegin);
        //大抽奖
        m_arrow = (UIImage)m_uiPanel.GetObject("arrow_img", UIObject.UIObjectType.Image);
        m_freeTip = (UIText)m_uiPanel.GetObject("free_tip", UIObject.UIObjectType.Text);
        m_zuanshiImg = (UIImage)m_uiPanel.GetObject("zuanshi_img", UIObject.UIObjectType.Image);
        m_zuanshiCost = (UIText)m_uiPanel.GetObject("zs_need", UIObject.UIObjectType.Text);
        m_zsImg = (UIImage)m_uiPanel.GetObject("zhenshoul_img", UIObject.UIObjectType.Image);
        m_zsNum = (UIText)m_uiPanel.GetObject("zhenshoul_num", UIObject.UIObjectType.Text);
        m_daojuNum = (UIText)m_uiPanel.GetObject("zsl_num", UIObject.UIObjectType.Text);
        m_zslTip = (UIText)m_uiPanel.GetObject("zsl_tip", UIObject.UIObjectType.Text);
        m_dipan = (UIImage)m_uiPanel.GetObject("dj_zhizhenpan", UIObject.UIObjectType.Image);
        m_bottomTip = (UIText)m_uiPanel.GetObject("bottom_tip", UIObject.UIObjectType.Text);
        m_zuanshiNum = (UIText)m_uiPanel.GetObject("txt_qiling_jinghua", UIObject.UIObjectType.Text);
        m_zslNum = (UIText)m_uiPanel.GetObject("txt_qiling_money", UIObject.UIObjectType.Text);
        for (int i = 0; i < 8; i++)
        {
            m_jlImgs[i] = (UIIcon)m_uiPanel.GetObject("jlimg" + i, UIObject.UIObjectType.Icon);
            m_nums[i] = (UIText)m_uiPanel.GetObject("num" + i, UIObject.UIObjectType.Text);

            //颜色背景和特效
            m_itemBgs[i] = (UIImage)m_uiPanel.GetObject("image_pansuipian_" + i, UIObject.UIObjectType.Image);
            m_itemEfcs[i] = (UIObject3D)m_uiPanel.GetObject("iconeffect" + i, UIObject.UIObjectType.Object3D);

        }
        m_timesPro = (UIProgress)m_uiPanel.GetObject("cj_pro", UIObject.UIObjectType.Progress);
        for (int i = 0; i < m_extraRewards.Length; i++)
        {
            m_extraRewards[i] = (UIButton)m_uiPanel.GetObject("box" + i, UIObject.UIObjectType.Button);
            // "num0" + i gives num00 to num02, which keeps these names distinct from the slot
            // labels num0 to num7.
            m_extraRewardNum[i] = (UIText)m_uiPanel.GetObject("num0" + i, UIObject.UIObjectType.Text);
            m_canGetEfcs[i] = (UIObject3D)m_uiPanel.GetObject("effect_can_get" + i, UIObject.UIObjectType.Object3D);
        }
        UpdateUiInfo();
    }

    void UpdateBottomTip()
    {
        String strContext = "";
        strContext = StringManager.GetString("QMDJ_CJTIP0") +
                   QmdjManager.m_luckyTimes + StringManager.GetString("QMDJ_CJTIP1");
        m_bottomTip.SetText(strContext);
    }
    /// <summary>
    /// With isUpdateCircle false the wheel slots are left untouched, and only the counts, cost
    /// display, tip and chests refresh.
    /// </summary>
    internal void UpdateUiInfo(bool isUpdateCircle = true)
    {
        m_zuanshiNum.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond));
        // Commodity 40066 is shown as a count and also acts as the second free-draw source below.
        RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(40066);
        if (item != null)
        {
            m_zslNum.SetText(item.m_uCount.ToString());
        }
        else
        {
            m_zslNum.SetText("0");
        }
        // The display follows a priority order: remaining free times first, then owning at least
        // one 40066 item (shown as costing one), and otherwise the diamond price.
        if (QmdjManager.m_luckyFreeTimes != 0)
        {
            //显示今天免费次数
            //"今日免费次数：";
            m_freeTip.SetVisible(true);
            m_freeTip.SetText(StringManager.GetString("FREE_TIMES")+ "：" + QmdjManager.m_luckyFreeTimes);
            m_zuanshiImg.SetVisible(false);
            m_zuanshiCost.SetVisible(false);
            m_zsImg.SetVisible(false);
            m_zsNum.SetVisible(false);
            m_zslTip.SetVisible(false);
        }
        else if (item != null && item.m_uCount != 0)
        {
            m_zslTip.SetVisible(true);
            m_freeTip.SetVisible(false);
            m_zuanshiImg.SetVisible(false);
            m_zuanshiCost.SetVisible(false);
            m_zsImg.SetVisible(true);
            m_zsNum.SetVisible(true);
            m_zsNum.SetText("x 1");
        }
        else//以上两个免费抽取次数都用完了就显示真实花费
        {
            m_zsImg.SetVisible(false);
            m_zsNum.SetVisible(false);
            m_zslTip.SetVisible(false);
            m_freeTip.SetVisible(false);
            m_zuanshiImg.SetVisible(true);
            m_zuanshiCost.SetVisible(true);
            // The +1 asks for the price of the next draw; after 4 draws today it shows the cost of
            // the 5th.
            uint curCost = FormationActConfig.GetLucyCostNum(QmdjManager.m_luckyTodayTimes + 1);
            m_zuanshiCost.SetText("x" + curCost);
        }

        // Rebuilt only when the server list has exactly eight entries, one per slot; otherwise the
        // slots keep their old contents.
        if (isUpdateCircle && QmdjManager.m_luckyItemList.Count == m_jlImgs.Length)
        {
            //刷新转盘上面的 
            for (int i = 0; i < QmdjManager.m_luckyItemList.Count; i++ )
            {
                FormationActConfig.LucyData fromatData = FormationActConfig.GetLucyData(QmdjManager.m_luckyItemList[i]);
                if (fromatData == null)
                {
                    Debug.Log(QmdjManager.m_luckyItemList[i]);
                }
                // Each reward string has the form type-id-count, and the count part is shown as
                // text without being parsed.
                String[] sArray = fromatData.m_reward.Split('-');
                uint rewardtype = Convert.ToUInt32(sArray[0]);
                uint itemId = Convert.ToUInt32(sArray[1]);
                m_nums[i].SetText("x" + sArray[2]);

               Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardtype, itemId);
               if (rewardItem != null)
               {
                   m_jlImgs[i].LoadItem(rewardItem);
                   // rewardItem is declared inside the loop, so each slot's click handler captures
                   // its own item.
                   m_jlImgs[i].m_pCallBack = delegate(){ ShowItemInfo(rewardItem); };

                   int colorType = 0;
                   // Items of quality 5 or higher get the glow effect.
                   if (rewardItem.m_uQuality < 5)
                   {
                       m_itemEfcs[i].SetVisible(false);
                   }
                   else
                   {
                       m_itemEfcs[i].SetVisible(true);
                   }

                   // Qualities 3 to 7 map to background colours 0 to 4, and any other quality
                   // stays at 0. For example, quality 6 in slot 2 loads "pansuipian_3_2".
                   switch (rewardItem.m_uQuality)
                   {
                       case 3: colorType = 0; break;
                       case 4: colorType = 1; break;
                       case 5: colorType = 2; break;
                       case 6: colorType = 3; break;
                       case 7: colorType = 4; break;
                   }
                   String name = "pansuipian_" + colorType + "_" + i;
                   m_itemBgs[i].Load(name,false);
               }
               else
               {
                   Debug.Log(i);
                   Debug.Log(fromatData.m_reward);
               }
            }
        }
        UpdateBottomTip();
        UpdateProBox();
    }

    internal void UpdateProBox()
    {
        // The third chest's threshold counts as a full bar, so with 15 draws and a threshold of 30
        // the bar reads 0.5. The float cast avoids integer division.
        uint nCircleCount = FormationActConfig.m_LuckyChestList[2].m_nTimes;//第三个宝箱是一次活动最大可领取次数
        m_timesPro.SetValue((float)QmdjManager.m_luckyTimes / nCircleCount);

        for (int i = 0; i < 3; i++)
        {
            // A per-iteration copy, because every closure created in a for loop shares the loop
            // variable; without it every box would report index 3.
            int idx = i;
            m_extraRewardNum[i].SetText(FormationActConfig.m_LuckyChestList[i].m_nTimes.ToString());

            // Below its threshold a chest shows the closed image, and any pending effect is
            // destroyed. A click on it only previews, with both flags false.
            if (QmdjManager.m_luckyTimes < FormationActConfig.m_LuckyChestList[i].m_nTimes)
            {
                string sName = "dj_bxclose" + (i + 1);
                m_extraRewards[i].Load(sName, sName, sName);
                m_extraRewards[i].SetVisible(true);
                if (m_canGetEfcs[i] != null)
                {
                    m_canGetEfcs[i].Destroy();
                }
                m_extraRewards[i].m_pCallBack = delegate() { OnClickBaoXiang(idx, false, false); };
            }

            else
            {
                // Status 2 shows the opened image, and a click passes the already-claimed flag.
                // Status 1 hides the button and shows a clickable effect that passes the claimable
                // flag. Any other status leaves the box as it was.
                if (QmdjManager.m_luckyChestStatus[i] == 2)
                {
                    string sName = "dj_bxopen" + (i + 1);
                    m_extraRewards[i].Load(sName, sName, sName);
                    m_extraRewards[i].SetVisible(true);
                    if (m_canGetEfcs[i] != null)
                    {
                        m_canGetEfcs[i].Destroy();
                    }
                    m_extraRewards[i].m_pCallBack = delegate() { OnClickBaoXiang(idx, false, true); };
                }
                else if (QmdjManager.m_luckyChestStatus[i] == 1)
                {
                    m_extraRewards[i].SetVisible(false);
                    int effectId = GetBoxGetEffect(i);
                    m_canGetEfcs[i].LoadUIEffect((uint)effectId, 0);
                    m_canGetEfcs[i].m_pCallBack = delegate() { OnClickBaoXiang(idx, true, false); };
                }
            }
        }
    }

    void OnClickBaoXiang(int idx, bool canLingqu, bool yiLinqu)
    {
        // Chest config ids are 1-based while the UI indexes are 0-based.
        FormationActConfig.LuckyChestData nowData = FormationActConfig.GetLucyChestData((uint)idx+1);
        IGameUI<ExtraRewardBox>.Instance().ShowReward(nowData, canLingqu, yiLinqu, idx + 1);
    }

    void ShowItemInfo(Item.Config rewardItem)
    {
        // The int literal 0 selects the count overload, so the popup shows no amount line.
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    //输入时间，公式计算
    internal override void OnUpdate()
    {
        if (m_rollMark)
        {
            if (m_t < m_times)
            {
                m_rolling = true;
                // Advances by the frame time, so the spin lasts m_times seconds whatever the frame
                // rate.
                m_t += GameRoot.m_fTimeSinceLastFrame;

                // An ease-in-out curve from m_b toward m_b + m_c over m_times.
                float newAngle = Tween.Cubic.easeInOut(m_t, m_b, m_c, m_times);

                // Any angle past three turns plus the target wraps to the bare target angle, which
                // points the arrow the same way.
                if (newAngle > 3 * 360 + m_destAngle)
                {
                    newAngle = m_destAngle;
                }
                m_arrow.SetMatrix(newAngle, 1.0f, 1.0f, 0, 0, 0, m_disY);
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
            else
            {
                // Because m_rollMark stays set, this branch reapplies the final angle every frame
                // after a spin, and m_funcMark limits the reward popup to once.
                m_rolling = false;
                m_arrow.SetMatrix(m_destAngle, 1.0f, 1.0f, 0, 0, 0, m_disY);
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
                if (m_funcMark)
                {
                    // The next spin starts from the resting angle.
                    m_b = m_destAngle;
                    m_funcMark = false;
                    m_canStartMark = true;
                    ShowReward();
                }
            }
            return;
        }
    }

    void ShowReward()
    {
        List<UIGetRewards.RewardInfo> rewardList = new List<UIGetRewards.RewardInfo>();
        UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo();
        String[] sArray = m_awardsIdInfo.Split('-');
        info.itemtype = (byte)Convert.ToUInt32(sArray[0]);
        info.id = Convert.ToUInt32(sArray[1]);
        info.num = Convert.ToUInt32(sArray[2]);
        rewardList.Add(info);

        UIGetRewards.ShowResult(rewardList);
        // Refreshes counts, costs and chest progress after the draw.
        UpdateUiInfo();
    }

//发送请求
    void OnClickBegin()
    {
        if (m_canStartMark)
        {
            CS_FormationActLucky nmsg = new CS_FormationActLucky();
            Network.Send(nmsg);
            // Blocks repeat requests until the spin ends and OnUpdate sets the flag back.
            m_canStartMark = false;
        }
    }
    //开始变速转动转盘
    void BeginLottery()
    {
        if (m_rolling)
        {
            return;
        }
        m_t = 0;
        // Subtracting m_b % 360 makes the spin end at three turns plus the target. For example,
        // m_b 112.5 and target 22.5 give m_c = 1080 + 22.5 - 112.5 = 990, ending at 1102.5.
        m_c = 3 * 360 + m_destAngle - m_b % 360;
        m_rollMark = true;
        m_funcMark = true;
    }

    internal void StartTurn(byte rewardId)
    {
        int index = 0;
        // If no slot matches, index stays 0 and m_awardsIdInfo keeps its previous value.
        for (int i = 0; i < QmdjManager.m_luckyItemList.Count; i++)
        {
            if (QmdjManager.m_luckyItemList[i] == rewardId)
            {
                index = i;
                m_awardsIdInfo = FormationActConfig.GetLucyData(rewardId).m_reward;
                break;
            }
        }
        // Slots are 45 degrees apart, and 22.5 aims at the slot's centre; index 2 gives 112.5.
        m_destAngle = 22.5f + 45.0f * index;
        BeginLottery();
    }

    void OnClickClose()
    {
        // Returns along the recorded skip path when there is one; otherwise it reshows the main
        // Qimen UI if that screen exists.
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            if (IGameUI<UIQimenmain>.Instance(false) != null)
                IGameUI<UIQimenmain>.Instance(false).ShowUI();
        }
        Close();
    }

    /// <summary>
    /// Maps a chest index to its claimable effect id, and returns -1 for any other index.
    /// </summary>
    private int GetBoxGetEffect(int nIdnex)
    {
        switch (nIdnex)
        {
            case 0:
                return 78;
            case 1:
                return 79;
            case 2:
                return 80;
            case 3://有一个奇异宝箱是90的特效
                return 90;
            default:
                return -1;
        }
    }
}
