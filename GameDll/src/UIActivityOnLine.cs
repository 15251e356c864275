/*
 * Runs an eight-slot prize wheel. OnCreate builds the panel, caches each slot's icon, count text,
 * background and effect, and fills them from OnLineLotteryManage. A click on dj_zhizhenpan sends
 * CS_NewOnlineGiftGet once the server time has reached m_nextime. StartTurn later supplies the
 * winning slot and reward, and OnUpdate eases the arrow through three full turns plus the offset
 * to that slot over three seconds. When the spin ends, the reward popup opens, and half a second
 * later the slots and counters are redrawn. m_rolling blocks UpdateUiInfo and UpdateLeftTime
 * during a spin, and m_canStartMark blocks new clicks until the spin has finished.
 */
using System.Collections.Generic;
using UnityEngine;

///<summary>
///在线有奖
/// </summary>
class UIActivityOnLine : IGameUI<UIActivityOnLine>
{
    UIPanel m_uiPanel = null;
    UIImage m_arrow = null;
    /// <summary>
    /// These four arrays are indexed 0–7 in the same order as OnLineLotteryManage.m_ItemList, which
    /// UpdateUiInfo walks with the same index.
    /// </summary>
    UIIcon[] m_jlImgs = new UIIcon[8];
    UIText[] m_nums = new UIText[8];
    UIImage[] m_itemBgs = new UIImage[8];
    UIObject3D[] m_itemEfcs = new UIObject3D[8];

    /// <summary>
    /// Spin duration in seconds; it is both the easing duration and the limit that m_t is compared
    /// against.
    /// </summary>
    const float m_times = 3f;

    const float m_d = 3;
    /// <summary>
    /// Easing state: m_t is the elapsed spin time, m_b the start angle (the previous resting angle,
    /// 0 before the first spin) and m_c the total change in degrees for the current spin.
    /// </summary>
    float m_t;
    float m_b;
    float m_c;

    float m_disY = 92f;
    float m_destAngle = 0f;

    /// <summary>
    /// m_funcMark lets the end-of-spin work run once per spin. m_rollMark stays true after the
    /// first spin, so OnUpdate keeps pinning the arrow at m_destAngle. m_rolling is true only while
    /// the easing is still advancing.
    /// </summary>
    bool m_funcMark = true;
    bool m_rollMark = false;
    bool m_rolling = false;
    /// <summary>
    /// Cleared when the draw request is sent and set again only when a spin finishes, so repeated
    /// clicks send a single request.
    /// </summary>
    internal  bool m_canStartMark = true;


    OneReward m_oneReward = null;

    UIText m_leftTime = null;

    UIText m_currTimes = null;

    float m_refreshUi = 0f;//每次抽奖完后时间置为正数0.5f，在设置为负数，等到小于0时，再更新ui一次

    protected override void OnCreate()
    {

        m_uiPanel = UIManager.CreatePanel("ui/uiactivityonline.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);
        m_uiPanel.SetCallBack("dj_zhizhenpan", OnClickBegin);
        m_arrow = (UIImage)m_uiPanel.GetObject("arrow_img");
        m_currTimes = (UIText)m_uiPanel.GetObject("currtimes");
        m_leftTime = (UIText)m_uiPanel.GetObject("lifttime");

        for (int i = 0; i < 8; ++i)
        {
            m_jlImgs[i] = (UIIcon)m_uiPanel.GetObject("jlimg" + i);
            m_nums[i] = (UIText)m_uiPanel.GetObject("num" + i);
            m_itemBgs[i] = (UIImage)m_uiPanel.GetObject("image_pansuipian_" + i);
            m_itemEfcs[i] = (UIObject3D)m_uiPanel.GetObject("iconeffect" + i);
        }
        UpdateUiInfo();
    }


    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_rollMark)
        {
            if (m_t < m_times)
            {
                m_rolling = true;
                m_t += GameRoot.m_fTimeSinceLastFrame;
                float angle = Tween.Cubic.easeInOut(m_t, m_b, m_c, m_times);
                // Angles past 1080 + m_destAngle are snapped to m_destAngle, which points the same
                // way because 1080 degrees is exactly three whole turns.
                if (angle > 1080 + m_destAngle)
                {
                    angle = m_destAngle;
                }
                m_arrow.SetMatrix(angle, 1f, 1f, 0, 0, 0, m_disY);
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
            else
            {
                // Once the duration has passed, the arrow is placed exactly on m_destAngle on
                // every frame.
                m_rolling = false;
                m_arrow.SetMatrix(m_destAngle, 1f, 1f, 0, 0, 0, m_disY);
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
                // Runs once per spin: the resting angle becomes the next spin's start, clicks are
                // re-enabled, and the reward popup opens.
                if (m_funcMark)
                {
                     m_b = m_destAngle;

                     m_funcMark = false;
                     m_canStartMark = true;
                     ShowReward();
                }

            }
        }
        // This is the countdown armed by ShowReward. It subtracts frame time from 0.5 s and
        // redraws the slots and counters once it reaches zero.
        if(m_refreshUi>0)
        {
            m_refreshUi -= GameRoot.m_fTimeSinceLastFrame;
            if(m_refreshUi <=0)
            {
                m_refreshUi = 0;
                UpdateUiInfo();
            }
        }
    }

    internal void UpdateUiInfo(bool isUpdateCircle = true)
    {
        // Returns early during a spin so the slot contents and counters do not change under the
        // moving arrow; ShowReward's delayed refresh brings them up to date afterwards.
        if(m_rolling)
        {
            return;
        }
        // Slots are filled only when the list holds exactly eight entries, and only when
        // isUpdateCircle is true; otherwise only the counters are updated.
        if (isUpdateCircle && OnLineLotteryManage.m_ItemList.Count == m_jlImgs.Length)
        {
            for (int i = 0; i < OnLineLotteryManage.m_ItemList.Count; i++)
            {
                OneReward oneReward = OnLineLotteryManage.m_ItemList[i];
                if (oneReward == null)
                {
                    Debug.Log(OnLineLotteryManage.m_ItemList[i]);
                    continue;
                }
                uint type = oneReward.RewardType;
                uint id = oneReward.defineid;

                m_nums[i].SetText("x" + oneReward.count);
                Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);

                // A quality of 5 or above turns on the slot's effect; a missing config turns it
                // off.
                if (rewardItem != null && rewardItem.m_uQuality >= 5)
                {
                    m_itemEfcs[i].SetVisible(true);
                }
                else
                {
                    m_itemEfcs[i].SetVisible(false);
                }

                int tempindex = 0;
                // Quality maps to background index 0–4, and a missing config or an unlisted
                // quality uses 0. Example: a purple item in slot 3 loads "pansuipian_2_3".
                switch (rewardItem != null ? rewardItem.m_uQuality : 0)
                {
                    case (uint)Common.COLOR.COLOR_WHITE:
                        tempindex = 0;
                        break;
                    case (uint)Common.COLOR.COLOR_BULE:
                        tempindex = 1;
                        break;
                    case (uint)Common.COLOR.COLOR_PURPLE:
                        tempindex = 2;
                        break;
                    case (uint)Common.COLOR.COLOR_ORANGE:
                        tempindex = 3;
                        break;
                    case (uint)Common.COLOR.COLOR_RED:
                        tempindex = 4;
                        break;
                    default:
                        tempindex = 0;
                        break;
                }

                string quality = "pansuipian_" + tempindex + "_" + i;

                m_itemBgs[i].Load(quality);

                if (rewardItem != null)
                {
                    m_jlImgs[i].LoadItem(rewardItem, true);
                    // rewardItem is declared inside the loop, so each slot's click callback shows
                    // its own item rather than the last one.
                    m_jlImgs[i].m_pCallBack = delegate { ShowItemInfo(rewardItem); };
                }
                else
                {
                    Debug.Log("" + i);
                    Debug.Log(oneReward);
                }
            }
        }
        UpdateLeftTime();
    }

    void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem);
    }
    void ShowReward()
    {
        // Builds a one-entry reward list from the reward stored by StartTurn, shows it, and arms
        // the 0.5 s refresh that OnUpdate counts down.
        List<UIGetRewards.RewardInfo> tempList = new List<UIGetRewards.RewardInfo>();
        UIGetRewards.RewardInfo rewaredInfoTemp = new UIGetRewards.RewardInfo();
        rewaredInfoTemp.itemtype = (byte)m_oneReward.RewardType;
        rewaredInfoTemp.id = m_oneReward.defineid;
        rewaredInfoTemp.num = m_oneReward.count;
        tempList.Add(rewaredInfoTemp);

        UIGetRewards.ShowResult(tempList);

        m_refreshUi = 0.5f;
    }

    /// <summary>
    /// 开始点击抽奖
    /// </summary>
    void OnClickBegin()
    {
        // CanStartTurn is 0 when m_curnum is negative, 1 when the server time has reached
        // m_nextime, and 2 while still waiting; only state 1 sends the request.
        if (m_canStartMark)
        {
            int CanStartTurn = 2;
            if (OnLineLotteryManage.m_curnum >= 0)
            {
                uint currTime =(uint)RoleInfo.getServerTimeNow();

                if (currTime >= OnLineLotteryManage.m_nextime)
                {
                    CanStartTurn = 1;
                }
            }
            else
            {
                CanStartTurn = 0;
            }
            switch (CanStartTurn)
            {
                case 0:
                    break;
                case 1:
                    CS_NewOnlineGiftGet data = new CS_NewOnlineGiftGet();
                    Network.Send(data);
                    // Further clicks are ignored until OnUpdate finishes the spin that StartTurn
                    // starts.
                    m_canStartMark = false;
                    m_leftTime.SetText("");
                    break;
                case 2:
                    break;
            }
        }
    }

    void BeginLottery()
    {
        if (m_rolling)
        {
            return;
        }
        m_t = 0;
        // The change is three turns plus the target minus the current rest angle within one turn,
        // so the arrow ends at 1080 + m_destAngle when m_b is below 360. Example: from a rest of
        // 112.5 to slot 5 (247.5), m_c = 1080 + 247.5 − 112.5 = 1215, ending at 1327.5, which is
        // 247.5 after three turns.
        m_c = 1080 + m_destAngle - (m_b % 360);
        m_rollMark = true;
        m_funcMark = true;
    }

    /// <summary>
    /// 结束转盘后，显示具体奖励
    /// </summary>
    /// <param name="id"></param>
    internal void StartTurn(int id, OneReward reward)
    {
        m_oneReward = reward;
        // The slot id maps to the centre of its 45-degree sector: id 0 gives 22.5, id 2 gives
        // 112.5 and id 7 gives 337.5.
        m_destAngle = 22.5f + 45 * id;
        BeginLottery();
    }

    void OnClickClose()
    {
        IGameUI<UIActivityOnLine>.Close();
    }

    internal void UpdateLeftTime()
    {
        if(m_rolling)
        {
            return;
        }
        // Uses the same three-state test as OnClickBegin. State 0 shows TIMES_OVER and the count
        // as m_mxanum/m_mxanum. State 1 shows the DIANJIECHOUJIANG prompt with m_curnum/m_mxanum.
        // State 2 shows that count and the countdown text built from m_totalTime.
        int beginshow = 2;
        if (OnLineLotteryManage.m_curnum >= 0)
        {
            uint currTime = (uint)RoleInfo.getServerTimeNow();
            if (currTime >= OnLineLotteryManage.m_nextime)
            {
                beginshow = 1;
            }
        }
        else
        {
            beginshow = 0;
        }


        switch (beginshow)
        {
            case 0:
                m_leftTime.SetText(StringManager.GetString("TIMES_OVER"));
                m_currTimes.SetText(StringManager.GetString("QLCJ_CUR_TIMES") + ":" + OnLineLotteryManage.m_mxanum + "/"+ OnLineLotteryManage.m_mxanum);
                break;
            case 1:
                m_leftTime.SetText(StringManager.GetString("DIANJIECHOUJIANG"));
                m_currTimes.SetText(StringManager.GetString("QLCJ_CUR_TIMES") + ":" + OnLineLotteryManage.m_curnum + "/" + OnLineLotteryManage.m_mxanum);
                break;
            case 2:
                m_currTimes.SetText(StringManager.GetString("QLCJ_CUR_TIMES") + ":" + OnLineLotteryManage.m_curnum + "/" + OnLineLotteryManage.m_mxanum);
                m_leftTime.SetText(ActivityOnLineGift.GetOnlineStringByNum((int)OnLineLotteryManage.m_totalTime));
                break;
            default:
                break;
        }
    }

   
}
