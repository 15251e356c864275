/*
 * Runs the post-battle card-flip reward panel. Three cards slide in showing rewards, are gathered
 * face down and shuffled, then dealt back out. The player, or a two-second auto timer, then picks
 * one; the picked card shows the reward passed to settCardReward, and the other two show random
 * filler entries. settCardReward starts the sequence by arming the first timer, and OnUpdate then
 * drives a chain of timed phases in which each phase, when its countdown runs out, arms the next
 * one's timer. All phases share per-slot arrays of cards, reward texts, effect objects and
 * recorded layout positions, indexed 0 left, 1 center, 2 right. Once the picked card has risen,
 * m_over is set, and the next card click or space callback stops the battle and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIBattleAllFanPai : IGameUI<UIBattleAllFanPai>
{
    UIPanel m_uiPanel = null;
    /// <summary>
    /// Set by settCardReward and read only when showOnlyOneCardInfo has to derive a fallback count.
    /// </summary>
    UIBATTLE_TYPE m_battle_type = UIBATTLE_TYPE.UIBATTLE_TYPE_1;
    /// <summary>
    /// Two configs drawn in OnCreate; settCardReward takes one filler entry from each of the first
    /// two.
    /// </summary>
    List<CardReward.Config> m_random_cardReward = new List<CardReward.Config>();
    UIImage m_title = null;
    UIText m_tips = null;
    /// <summary>
    /// Set once a card has been picked, so later clicks are ignored until m_over takes over.
    /// </summary>
    bool m_isFanPai = false;
    /// <summary>
    /// Becomes true only when dealing finishes, so clicks during the intro animations do nothing.
    /// </summary>
    bool m_canFanPai = false;
    /// <summary>
    /// Seconds left before a random card is picked for the player; zero means the countdown is not
    /// running.
    /// </summary>
    float m_autoFanPai = 0;
    /// <summary>
    /// Slot holding the real reward: random in settCardReward, then replaced by the clicked slot in
    /// OnCardClick.
    /// </summary>
    int m_idx_select = 0;

    UIImage m_bag_0 = null;
    UIImage m_bag_1 = null;
    /// <summary>
    /// Untouched copies of the background rects; playBackImageAction overwrites m_Rect every frame
    /// and must always scale from the original size.
    /// </summary>
    UIRect m_bag_rect0 = null;
    UIRect m_bag_rect1 = null;
    /// <summary>
    /// Every timer below follows one rule: a value above zero means its phase is running, and
    /// OnUpdate calls that phase's method.
    /// </summary>
    float m_backImgeLeftTime = 0;
    float m_backImgeTotalTime = 0.2f;

    float m_waittingTime = 0;
    bool m_moveCardIcon = false;
    float m_moveCardTime = 0;
    float m_moveCardTotalTime = 0.2f;

    UIIcon[] m_card_icon = new UIIcon[3];//Use for move card animation
    tCardReward m_tcardReward = null;
    UIIcon[] m_reward_icon = new UIIcon[3];
    UIText[] m_reward_title = new UIText[3];
    UIText[] m_reward_num = new UIText[3];
    /// <summary>
    /// Layout positions recorded in OnCreate; they are the slide-in targets and the start points of
    /// the selected card's rise.
    /// </summary>
    Vector2[] m_rewardicon_pos = new Vector2[3];
    Vector2[] m_reward_title_Pos = new Vector2[3];
    Vector2[] m_reward_num_pos = new Vector2[3];

    /// <summary>
    /// Card layout positions; other parts are offset against these, and slot 1's entry is where all
    /// cards stack during the shuffle.
    /// </summary>
    Vector2[] m_reward_icon_pos0 = new Vector2[3];
    UIObject3D[] m_object_fanPai0 = new UIObject3D[3];
    Vector2[] m_reward_icon_animPos0 = new Vector2[3];
    UIObject3D[] m_object_fanPai1 = new UIObject3D[3];
    /// <summary>
    /// Layout position of each selection effect; only the selected slot's entry is used, as the
    /// start of its rise.
    /// </summary>
    Vector2[] m_reward_icon_animPos1 = new Vector2[3];

    /// <summary>
    /// Horizontal gap between the left and center cards, used to keep the slots spaced while off
    /// screen.
    /// </summary>
    float m_bubleDir = 0;
    /// <summary>
    /// Once-only flags so each slot's reward info is filled a single time during the slide-in.
    /// </summary>
    bool[] m_isShow = new bool[3];
    bool m_isPlayShowAnim = false;

    /// <summary>
    /// Per-slot reward entries in the form type-tableid-number.
    /// </summary>
    string[] m_awardString = new string[3];
    //xipai
    float m_waittingXiPaiTime = 0;
    float m_XiPaiLeftTime = 0;
    float m_XiPaiTotalTime = 0.6f;
    UIObject3D m_xiPaiObj = null;

    /// <summary>
    /// The center card hides after 0.16 s and the side cards after 0.17 s, both counted from the
    /// start of the shuffle.
    /// </summary>
    float m_waittingYinCangCard1 = 0;
    float m_waittingYinCangCard1TotalTime = 0.16f;
    float m_waittingYinCangCard2 = 0;
    float m_waittingYinCangCard2TotalTime = 0.17f;

    //fapai
    float m_waittingFaPaiTime = 0;
    float m_faPaiLeftTime = 0;
    float m_faPaiTotalTime = 0.1f;

    float m_yiPaiLeftTime = 0;
    float m_yiPaiTotalTime = 0.2f;

    /// <summary>
    /// Text announcing the selected reward, built in showOnlyOneCardInfo and shown when the rise
    /// ends.
    /// </summary>
    string m_tipsStr = "";

    bool m_over = false;


    protected override void OnCreate()
    {
        // If the panel fails to load, nothing else is built, and every later method that touches
        // these objects would fail.
        m_uiPanel = UIManager.CreatePanel("ui/uibattleallfanpai.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uibattleallfanpai.xml is error");
        }
        else
        {
            // The space callback closes the panel only once m_over is set.
            m_uiPanel.m_SpaceCallBack = OnClickClose;
            m_card_icon[0] = m_uiPanel.GetObject("card_left_0", UIObject.UIObjectType.Icon) as UIIcon;
            m_card_icon[2] = m_uiPanel.GetObject("card_right_0", UIObject.UIObjectType.Icon) as UIIcon;
            m_card_icon[1] = m_uiPanel.GetObject("cardcenter", UIObject.UIObjectType.Icon) as UIIcon;

            m_title = m_uiPanel.GetObject("title", UIObject.UIObjectType.Image) as UIImage;
            m_title.SetVisible(false);
            m_tips = m_uiPanel.GetObject("tips", UIObject.UIObjectType.Text) as UIText;

            //xipaiobj
            m_xiPaiObj = m_uiPanel.GetObject("xipai", UIObject.UIObjectType.Object3D) as UIObject3D;
            // Reward icon, title, count and both effect objects are looked up by name plus slot
            // index, then hidden until their phase shows them.
            string str = "";

            int i = 0;
            for (; i < 3; ++i)
            {
                //quan
                str = "rewards" + i;
                m_reward_icon[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Icon) as UIIcon;
                m_reward_icon[i].SetVisible(false);
                str = "txttitle" + i;
                m_reward_title[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
                m_reward_title[i].SetVisible(false);

                str = "num" + i;
                m_reward_num[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Text) as UIText;
                m_reward_num[i].SetVisible(false);

                str = "object_" + i;
                m_object_fanPai0[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D) as UIObject3D;
                m_object_fanPai0[i].SetVisible(false);

                str = "object_select_" + i;
                m_object_fanPai1[i] = m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D) as UIObject3D;
                m_object_fanPai1[i].SetVisible(false);
            }

            float width = UIManager.m_fScreenWidth;
            // Card spacing is measured from the layout before the cards are moved away.
            m_bubleDir = m_card_icon[1].m_Rect.m_fLeft - m_card_icon[0].m_Rect.m_fLeft;

            i = 0;
            for (; i < 3; ++i)
            {
                // i is declared outside the loop, so each lambda would otherwise see its final
                // value 3; copying to idx gives each callback its own slot.
                int idx = i;
                m_card_icon[i].m_pCallBack = () => { OnCardClick(idx); };
                m_reward_icon_pos0[i] = new Vector2(m_card_icon[i].m_fInitX, m_card_icon[i].m_fInitY);
                // Parks the cards in a row at and beyond the screen's right edge, e.g. width 1280
                // and gap 200 give x 1280, 1480 and 1680.
                m_card_icon[i].SetPosition(width + i * m_bubleDir, m_card_icon[i].m_fInitY);

                m_rewardicon_pos[i] = new Vector2(m_reward_icon[i].m_fInitX, m_reward_icon[i].m_fInitY);
                // Each attached part is parked at the card's parked x plus (card x − part x);
                // playMoveCardIconAction starts from the same expression, so nothing jumps on its
                // first frame.
                float ff = m_reward_icon_pos0[i].x - m_rewardicon_pos[i].x;
                m_reward_icon[i].SetPosition(width + i * m_bubleDir + ff, m_reward_icon[i].m_fInitY);

                m_reward_title_Pos[i] = new Vector2(m_reward_title[i].m_fInitX, m_reward_title[i].m_fInitY);
                ff = m_reward_icon_pos0[i].x - m_reward_title_Pos[i].x;
                m_reward_title[i].SetPosition(width + i * m_bubleDir + ff, m_reward_title[i].m_fInitY);

                m_reward_num_pos[i] = new Vector2(m_reward_num[i].m_fInitX, m_reward_num[i].m_fInitY);
                ff = m_reward_icon_pos0[i].x - m_reward_num_pos[i].x;
                m_reward_num[i].SetPosition(width + i * m_bubleDir + ff, m_reward_num[i].m_fInitY);

                m_reward_icon_animPos0[i] = new Vector2(m_object_fanPai0[i].m_fInitX, m_object_fanPai0[i].m_fInitY);
                ff = m_reward_icon_animPos0[i].x - m_reward_icon_pos0[i].x;
                m_object_fanPai0[i].SetPosition(width + i * m_bubleDir + ff, m_object_fanPai0[i].m_fInitY);


                m_reward_icon_animPos1[i] = new Vector2(m_object_fanPai1[i].m_fInitX, m_object_fanPai1[i].m_fInitY);

            }


            //random cardReward
            m_random_cardReward = CardReward.getRandConfigTwo();
            // The background images are copied field by field, so later SetRect calls on m_Rect
            // leave the saved originals intact.
            m_bag_0 = m_uiPanel.GetObject("end_bg0", UIObject.UIObjectType.Image) as UIImage;
            m_bag_1 = m_uiPanel.GetObject("end_bg1", UIObject.UIObjectType.Image) as UIImage;
            m_bag_rect0 = new UIRect();
            m_bag_rect0.m_fLeft = m_bag_0.m_Rect.m_fLeft;
            m_bag_rect0.m_fRight = m_bag_0.m_Rect.m_fRight;
            m_bag_rect0.m_fTop = m_bag_0.m_Rect.m_fTop;
            m_bag_rect0.m_fBottom = m_bag_0.m_Rect.m_fBottom;
            m_bag_rect1 = new UIRect();
            m_bag_rect1.m_fLeft = m_bag_1.m_Rect.m_fLeft;
            m_bag_rect1.m_fRight = m_bag_1.m_Rect.m_fRight;
            m_bag_rect1.m_fTop = m_bag_1.m_Rect.m_fTop;
            m_bag_rect1.m_fBottom = m_bag_1.m_Rect.m_fBottom;

            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// Phases are checked in chain order. A phase that finishes arms the next timer, and because
    /// the next check runs later in this same call, the next phase starts on the same frame. For
    /// example, the shuffle wait finishing sets the shuffle timer, which playXiPaiAction then
    /// decrements immediately.
    /// </summary>
    internal override void OnUpdate()
    {

        if (m_backImgeLeftTime > 0)
        {
            playBackImageAction();
        }

        if (m_waittingTime > 0)
        {
            waittingMoveTime();
        }

        if (m_moveCardIcon && m_moveCardTime > 0)
        {
            playMoveCardIconAction();
        }

        if (m_waittingXiPaiTime > 0)
        {
            waittingXiPaiTime();
        }
        if (m_XiPaiLeftTime > 0)
        {
            playXiPaiAction();
        }

        if (m_waittingFaPaiTime > 0)
        {
            waittingFaPaiTime();
        }
        if (m_faPaiLeftTime > 0)
        {
            playFaPaiAction();
        }
        if (m_yiPaiLeftTime > 0)
        {
            playMoveSelectActio();
        }
        //yiCang
        if (m_waittingYinCangCard1 > 0)
        {
            yiCangCard1();
        }
        if (m_waittingYinCangCard2 > 0)
        {
            yiCangCard2();
        }
        if (m_autoFanPai > 0)
        {
            AutoFanPai();
        }
    }

    /// <summary>
    /// Counts the two-second pick timer down and, at zero, picks a card for the player.
    /// </summary>
    void AutoFanPai()
    {
        m_autoFanPai -= GameRoot.m_fTimeSinceLastFrame;
        if (m_autoFanPai <= 0)
        {
            m_autoFanPai = 0;
            // The integer Range excludes its upper bound, so the slot is 0, 1 or 2.
            int rand = UnityEngine.Random.Range(0, 3);
            OnCardClick(rand);
        }
        // The displayed seconds round up: 1.3 s left shows 2, and 0.4 s left shows 1.
        int timeShow = (int)m_autoFanPai + 1;
        m_tips.SetText(String.Format(StringManager.GetString("AUTOFANPAILEFTTIME"), timeShow));
    }

    /// <summary>
    /// Unrolls both backgrounds downward from their top edges over 0.2 s. The height factor is
    /// 1000^(t−1), so t = 0 gives 0.001, t = 0.5 about 0.032 and t = 1 full height.
    /// </summary>
    void playBackImageAction()
    {
        m_backImgeLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_backImgeLeftTime <= 0)
        {
            m_backImgeLeftTime = 0;

            // Starts the 0.1 s pause before the cards slide in.
            m_waittingTime = 0.1f;
        }
        float time = (m_backImgeTotalTime - m_backImgeLeftTime) / m_backImgeTotalTime;
        float func = (float)Math.Pow(1000, time) / (float)Math.Pow(1000, 1);

        float dis1 = m_bag_rect0.m_fBottom - m_bag_rect0.m_fTop;
        UIRect rect1 = new UIRect();
        rect1.m_fLeft = m_bag_rect0.m_fLeft;
        rect1.m_fBottom = m_bag_rect0.m_fTop + dis1 * func;
        rect1.m_fTop = m_bag_rect0.m_fTop;
        rect1.m_fRight = m_bag_rect0.m_fRight;
        m_bag_0.m_Rect.SetRect(rect1);

        dis1 = m_bag_rect1.m_fBottom - m_bag_rect1.m_fTop;
        rect1 = new UIRect();
        rect1.m_fLeft = m_bag_rect1.m_fLeft;
        rect1.m_fBottom = m_bag_rect1.m_fTop + dis1 * func;
        rect1.m_fTop = m_bag_rect1.m_fTop;
        rect1.m_fRight = m_bag_rect1.m_fRight;
        m_bag_1.m_Rect.SetRect(rect1);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// m_waittingTime is not clamped, so it goes negative on expiry, and that is what stops
    /// OnUpdate calling this again.
    /// </summary>
    void waittingMoveTime()
    {
        m_waittingTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_waittingTime <= 0)
        {
            m_moveCardIcon = true;
            m_moveCardTime = m_moveCardTotalTime;
        }
        // The first call already sees less than 0.1 s left, so the slot glow effects load at once,
        // guarded by m_isPlayShowAnim.
        if (m_waittingTime < 0.1f && !m_isPlayShowAnim)
        {
            m_isPlayShowAnim = true;
            for (int i = 0; i < 3; ++i)
            {
                m_object_fanPai0[i].LoadUIEffect(62);
                m_object_fanPai0[i].SetVisible(true);
            }
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// Slides every slot's card, reward icon, title, count and glow effect from the parked row to
    /// its layout position over 0.2 s.
    /// </summary>
    void playMoveCardIconAction()
    {
        m_moveCardTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_moveCardTime <= 0)
        {
            m_moveCardTime = 0;
            // Arms the 0.4 s wait before the shuffle.
            m_waittingXiPaiTime = 0.4f;
        }


        float func = (float)Math.Cos(1.5707964f * m_moveCardTime / m_moveCardTotalTime);


        // These two steps cancel, so func2 equals func: cos(π/2 · left/total), rising from about 0
        // to 1 and slowing near the end; with 0.1 s of 0.2 s left it is about 0.707.
        float func2 = -1f * func + 1f;
        func2 = 1.0f - func2;

        float width = UIManager.m_fScreenWidth;


        for (int i = 0; i < 3; ++i)
        {

            //card
            float dis = (width + i * m_bubleDir - m_reward_icon_pos0[i].x);
            // x = start − func2 · (start − target), so func2 = 0 keeps the parked x and func2 = 1
            // lands exactly on the layout x.
            m_card_icon[i].SetPosition(width + i * m_bubleDir - func2 * dis, m_card_icon[i].m_fInitY);

            //quan
            float dis1 = m_reward_icon_pos0[i].x - m_rewardicon_pos[i].x;
            dis = width + i * m_bubleDir + dis1 - m_rewardicon_pos[i].x;
            m_reward_icon[i].SetPosition(width + i * m_bubleDir - func2 * dis + dis1, m_reward_icon[i].m_fInitY);


            dis1 = m_reward_icon_pos0[i].x - m_reward_title_Pos[i].x;
            dis = width + i * m_bubleDir + dis1 - m_reward_title_Pos[i].x;
            m_reward_title[i].SetPosition(width + i * m_bubleDir - func2 * dis + dis1, m_reward_title[i].m_fInitY);


            dis1 = m_reward_icon_pos0[i].x - m_reward_num_pos[i].x;
            dis = width + i * m_bubleDir + dis1 - m_reward_num_pos[i].x;
            m_reward_num[i].SetPosition(width + i * m_bubleDir - func2 * dis + dis1, m_reward_num[i].m_fInitY);

            //anim
            dis1 = m_reward_icon_animPos0[i].x - m_reward_icon_pos0[i].x;
            dis = width + i * m_bubleDir + dis1 - m_reward_icon_animPos0[i].x;
            m_object_fanPai0[i].SetPosition(width + i * m_bubleDir - func2 * dis + dis1, m_object_fanPai0[i].m_fInitY);

        }

        //card show
        if (func2 > 0 && !m_isShow[0])
        {
            m_isShow[0] = true;
            showOnlyOneCardInfo(0);
        }

        if (func2 > 0 && !m_isShow[1])
        {
            m_isShow[1] = true;
            showOnlyOneCardInfo(1);
        }

        if (func2 > 0 && !m_isShow[2])
        {
            m_isShow[2] = true;
            showOnlyOneCardInfo(2);
        }

        // When no time is left, cos(0) gives exactly 1, and the glow effects are removed as the
        // cards settle.
        if (func2 >= 1)
        {

            for (int i = 0; i < 3; ++i)
            {
                //设置特效消失
                m_object_fanPai0[i].Destroy();

                m_object_fanPai0[i].SetVisible(false);

            }
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// After the 0.4 s pause, this starts the shuffle effect and sound, the 0.6 s shuffle timer and
    /// both hide timers.
    /// </summary>
    void waittingXiPaiTime()
    {
        m_waittingXiPaiTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_waittingXiPaiTime <= 0)
        {
            m_waittingXiPaiTime = 0;
            m_XiPaiLeftTime = m_XiPaiTotalTime;



            AudioManager.Play("audio/yinxiao_jjcfanpai.wav.audio", false);
            m_xiPaiObj.LoadUIEffect(64);
            m_waittingYinCangCard1 = m_waittingYinCangCard1TotalTime;
            m_waittingYinCangCard2 = m_waittingYinCangCard2TotalTime;
        }
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// When the shuffle ends, both effects are placed on the center slot, where the hidden cards
    /// are stacked, and the 0.7 s deal wait is armed.
    /// </summary>
    void playXiPaiAction()
    {
        m_XiPaiLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_XiPaiLeftTime <= 0)
        {
            m_XiPaiLeftTime = 0;

            m_object_fanPai0[1].LoadUIEffect(62);
            m_object_fanPai0[1].SetVisible(true);


            m_object_fanPai1[1].LoadUIEffect(63);
            m_object_fanPai1[1].SetVisible(true);

            m_waittingFaPaiTime = 0.7f;
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }
    /// <summary>
    /// Clears the shuffle effects and shows all three cards, still stacked at the center with their
    /// back image, before the 0.1 s deal.
    /// </summary>
    void waittingFaPaiTime()
    {
        m_waittingFaPaiTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_waittingFaPaiTime <= 0)
        {
            m_waittingFaPaiTime = 0;

            m_object_fanPai0[1].Destroy();
            m_object_fanPai0[1].SetVisible(false);
            m_object_fanPai1[1].Destroy();
            m_object_fanPai1[1].SetVisible(false);

            m_xiPaiObj.Destroy();

            for (int i = 0; i < 3; ++i)
            {
                m_card_icon[i].SetVisible(true);
            }
            m_faPaiLeftTime = m_faPaiTotalTime;
        }

    }
    /// <summary>
    /// Deals the left and right cards from the center slot back to their own positions, while the
    /// center card stays put.
    /// </summary>
    void playFaPaiAction()
    {
        m_faPaiLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_faPaiLeftTime <= 0)
        {
            m_faPaiLeftTime = 0;
            m_title.SetVisible(true);
            for (int i = 0; i < 3; ++i)
            {
                m_object_fanPai0[i].LoadUIEffect(62);
                m_object_fanPai0[i].SetVisible(true);
            }

            // Picking is allowed only from here, with the auto-pick countdown starting at 2 s.
            m_canFanPai = true;
            m_autoFanPai = 2;

            m_tips.SetText(String.Format(StringManager.GetString("AUTOFANPAILEFTTIME"), (int)m_autoFanPai));
        }
        // Movement factor 5000^(t−1): at t = 0.5 it is about 0.014, so the cards barely leave the
        // center until the last moment. Each branch below reduces to start + (end − start) ·
        // factor.
        float time = (m_faPaiTotalTime - m_faPaiLeftTime) / m_faPaiTotalTime;
        float func = (float)Math.Pow(5000, time) / (float)Math.Pow(5000, 1);

        for (int i = 0; i < 3; ++i)
        {
            if (i != 1)
            {
                Vector2 posStart = m_reward_icon_pos0[1];
                Vector2 posEnd = m_reward_icon_pos0[i];

                Vector2 posCurrnet;
                posCurrnet = new Vector2();


                if (posStart.x >= posEnd.x)
                {

                    float disx = posStart.x - posEnd.x;
                    float xx = disx * func;
                    posCurrnet.x = posStart.x - xx;

                }
                else
                {
                    float disx = posEnd.x - posStart.x;
                    float xx = disx * func;
                    posCurrnet.x = posStart.x + xx;
                }

                if (posStart.y >= posEnd.y)
                {
                    float disy = posStart.y - posEnd.y;
                    float yy = disy * func;
                    posCurrnet.y = posStart.y - yy;
                }
                else
                {
                    float disx = posEnd.y - posStart.y;
                    float xx = disx * func;
                    posCurrnet.y = posStart.y + xx;
                }

                m_card_icon[i].SetPosition(posCurrnet.x, posCurrnet.y);
            }
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Lifts the selected slot's card, icon, title, count and selection effect by 35 units toward
    /// smaller y over 0.2 s, using the same 5000^(t−1) factor as the deal.
    /// </summary>
    void playMoveSelectActio()
    {
        m_yiPaiLeftTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_yiPaiLeftTime <= 0)
        {
            m_yiPaiLeftTime = 0;

            // Only after the rise does a click or space close the panel, and the tip switches to
            // the reward text.
            m_over = true;
            m_tips.SetText(m_tipsStr);
        }

        float time = (m_yiPaiTotalTime - m_yiPaiLeftTime) / m_yiPaiTotalTime;
        float func = (float)Math.Pow(5000, time) / (float)Math.Pow(5000, 1);

        // Index k pairs the start and end positions of one part, and the switch below maps each k
        // to the object it moves.
        Vector2[] posStart = new Vector2[5];
        Vector2[] posEnd = new Vector2[5];
        posStart[0] = m_reward_icon_pos0[m_idx_select];
        posEnd[0] = new Vector2(m_reward_icon_pos0[m_idx_select].x, m_reward_icon_pos0[m_idx_select].y - 35);

        posStart[1] = m_rewardicon_pos[m_idx_select];
        posEnd[1] = new Vector2(m_rewardicon_pos[m_idx_select].x, m_rewardicon_pos[m_idx_select].y - 35);

        posStart[2] = m_reward_title_Pos[m_idx_select];
        posEnd[2] = new Vector2(m_reward_title_Pos[m_idx_select].x, m_reward_title_Pos[m_idx_select].y - 35);

        posStart[3] = m_reward_num_pos[m_idx_select];
        posEnd[3] = new Vector2(m_reward_num_pos[m_idx_select].x, m_reward_num_pos[m_idx_select].y - 35);

        posStart[4] = m_reward_icon_animPos1[m_idx_select];
        posEnd[4] = new Vector2(m_reward_icon_animPos1[m_idx_select].x, m_reward_icon_animPos1[m_idx_select].y - 35);

        for (int i = 0; i < 5; ++i)
        {
            Vector2 posCurrnet;
            posCurrnet = new Vector2();

            if (posStart[i].x >= posEnd[i].x)
            {
                float disx = posStart[i].x - posEnd[i].x;
                float xx = disx * func;
                posCurrnet.x = posStart[i].x - xx;
            }
            else
            {
                float disx = posEnd[i].x - posStart[i].x;
                float xx = disx * func;
                posCurrnet.x = posStart[i].x + xx;
            }

            if (posStart[i].y >= posEnd[i].y)
            {
                float disy = posStart[i].y - posEnd[i].y;
                float yy = disy * func;
                posCurrnet.y = posStart[i].y - yy;
            }
            else
            {
                float disx = posEnd[i].y - posStart[i].y;
                float xx = disx * func;
                posCurrnet.y = posStart[i].y + xx;
            }

            switch (i)
            {
                case 0: m_card_icon[m_idx_select].SetPosition(posCurrnet.x, posCurrnet.y); break;
                case 1: m_reward_icon[m_idx_select].SetPosition(posCurrnet.x, posCurrnet.y); break;
                case 2: m_reward_title[m_idx_select].SetPosition(posCurrnet.x, posCurrnet.y); break;
                case 3: m_reward_num[m_idx_select].SetPosition(posCurrnet.x, posCurrnet.y); break;
                case 4: m_object_fanPai1[m_idx_select].SetPosition(posCurrnet.x, posCurrnet.y); break;
            }
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    /// <summary>
    /// Hides the center slot 0.16 s into the shuffle.
    /// </summary>
    void yiCangCard1()
    {
        m_waittingYinCangCard1 -= GameRoot.m_fTimeSinceLastFrame;
        if (m_waittingYinCangCard1 <= 0)
        {
            m_waittingYinCangCard1 = 0;
            //top&left
            setAllInfoVisible(1, false);
        }
    }

    /// <summary>
    /// Hides both side slots 0.17 s into the shuffle, just after the center one.
    /// </summary>
    void yiCangCard2()
    {
        m_waittingYinCangCard2 -= GameRoot.m_fTimeSinceLastFrame;
        if (m_waittingYinCangCard2 <= 0)
        {
            m_waittingYinCangCard2 = 0;

            //top&right
            setAllInfoVisible(0, false);
            setAllInfoVisible(2, false);
        }
    }

    /// <summary>
    /// Besides setting visibility, this always turns the card to its back image and moves it to the
    /// center slot, so calling it with true would also stack the card there. The shuffle relies on
    /// this to gather the cards.
    /// </summary>
    void setAllInfoVisible(int idx, bool visible)
    {
        m_reward_icon[idx].SetVisible(visible);
        m_reward_title[idx].SetVisible(visible);
        m_reward_num[idx].SetVisible(visible);
        m_card_icon[idx].SetVisible(visible);

        m_card_icon[idx].Load("battle_fanpai0");
        m_card_icon[idx].SetPosition(m_reward_icon_pos0[1].x, m_reward_icon_pos0[1].y);
    }

    void OnClickClose()
    {
        // Ignored until the selected card has finished rising.
        if (!m_over) return;
        BattleManager.Stop();

        Close(false);
    }

    /// <summary>
    /// Fills one slot's icon, name and count from its reward entry, then always shows the slot face
    /// up, even when the entry is empty or unparsed.
    /// </summary>
    void showOnlyOneCardInfo(int idx)
    {
        string str = m_awardString[idx];
        if (str.Length > 0)
        {
            // Parts are ordered type, table id, count; Convert.ToUInt32 throws on a non-numeric
            // part.
            string[] temp = str.Split('-');
            if (temp.Length >= 3)
            {
                //table
                uint tableid = System.Convert.ToUInt32(temp[1]);
                //number
                uint number = System.Convert.ToUInt32(temp[2]);
                //type
                uint type = System.Convert.ToUInt32(temp[0]);

                // The selected slot shows the count from the reward object, not the count in its
                // entry.
                if (idx == m_idx_select)
                {
                    number = m_tcardReward.count;
                }

                if (number == 0)
                {
                    uint basenuber;
                    if (m_battle_type == UIBATTLE_TYPE.UIBATTLE_TYPE_1)
                    {
                        // The base is the role level rounded down to a multiple of ten, e.g. level
                        // 37 gives 30; below level 10 it is 0, and the formula then yields 0.
                        basenuber = RoleInfo.m_uLevel - RoleInfo.m_uLevel % 10;
                    }
                    else
                    {
                        basenuber = RoleInfo.m_uLevel - RoleInfo.m_uLevel % 10;
                    }
                    // The integer Range excludes 15000, so the factor runs from 0.8 to 1.4999.
                    float floatBaifenbi = UnityEngine.Random.Range(8000, 15000) / 10000f;

                    // For base 30 and factor 1.0: 30^0.95 ≈ 25.31, × 28 ≈ 708.7, plus 150 gives
                    // 858.
                    number = (uint)((Math.Pow(basenuber, 0.95d)) * 28d * (floatBaifenbi) + ((double)basenuber) * 5);
                }

                Item.Config itemconfig = RewardManager.GetRewardItem((RewardManager.ERewardType)type, tableid);
                // Icon and texts change only when the reward lookup finds an item; otherwise the
                // slot keeps its previous content.
                if (itemconfig != null)
                {
                    m_reward_icon[idx].LoadItem(itemconfig, true);
                    m_reward_title[idx].SetText(GameCommon.GetQualityColor(itemconfig.m_uQuality) + itemconfig.m_strName);
                    m_reward_num[idx].SetText("x" + number);

                    if (idx == m_idx_select)
                    {
                        // A count below 2 is left out of the tip, so only the item name follows
                        // the prefix.
                        if (number < 2)
                        {
                            m_tipsStr = StringManager.GetString("SHOP_ZHANBU_GET") + GameCommon.GetQualityColor(itemconfig.m_uQuality) + itemconfig.m_strName;
                        }
                        else
                        {
                            m_tipsStr = StringManager.GetString("SHOP_ZHANBU_GET") + GameCommon.GetQualityColor(itemconfig.m_uQuality) + number.ToString() + itemconfig.m_strName;
                        }
                    }
                }
            }
        }

        m_reward_icon[idx].SetVisible(true);
        m_reward_title[idx].SetVisible(true);
        m_reward_num[idx].SetVisible(true);
        m_card_icon[idx].Load("battle_fanpai1");
    }

    /// <summary>
    /// Moves the real reward to the clicked slot, shuffles the two fillers into the other slots,
    /// reveals all three and starts the selected card's rise.
    /// </summary>
    void OnCardClick(int idx)
    {
        // After the rise, clicking any card closes the panel.
        if (m_over)
        {
            OnClickClose();
            return;
        }

        if (m_isFanPai || !m_canFanPai) return;
        m_autoFanPai = 0;

        m_isFanPai = true;


        string[] tempAward = new string[3];
        tempAward[idx] = m_awardString[m_idx_select];//赋值给指选中的宝箱
        // The real reward's old slot is emptied first, so the random draw below can only return
        // fillers. For example, with the real reward in slot 2 and slot 0 clicked, slot 0 gets the
        // real reward and slots 1 and 2 get the two fillers in random order.
        m_awardString[m_idx_select] = "";//设置占位
        for (int i = 0; i < 3; ++i)//占位
        {
            if (idx != i)
            {
                string strAward = "";
                // Draws random slots until it hits a non-empty entry and empties it, so each
                // filler is used exactly once; this depends on settCardReward storing fillers
                // longer than one character.
                while (strAward.Length < 1)
                {
                    int ncd = UnityEngine.Random.Range(0, 3);
                    if (m_awardString[ncd].Length > 1)
                    {
                        strAward = m_awardString[ncd];
                        m_awardString[ncd] = "";
                    }
                }

                tempAward[i] = strAward;
            }
        }

        m_awardString = tempAward;

        // Updated before the reveal, so showOnlyOneCardInfo applies the reward count and builds
        // the tip for the clicked slot.
        m_idx_select = idx;


        showOnlyOneCardInfo(0);
        showOnlyOneCardInfo(1);
        showOnlyOneCardInfo(2);
        for (int i = 0; i < 3; ++i)
        {
            m_card_icon[i].SetVisible(true);
            m_card_icon[i].Load("battle_fanpai1");
            m_reward_title[i].SetVisible(true);
            m_reward_num[i].SetVisible(true);

            // Every glow effect is cleared; the chosen slot gets the selection effect, and the
            // others get their glow reloaded.
            m_object_fanPai0[i].Destroy();

            if (i == m_idx_select)
            {
                m_object_fanPai1[i].LoadUIEffect(63);
                m_object_fanPai1[i].SetVisible(true);
            }
            else
            {
                m_object_fanPai0[i].LoadUIEffect(62);
            }
        }

        m_yiPaiLeftTime = m_yiPaiTotalTime;

        m_title.SetVisible(false);
    }

    /// <summary>
    /// Must be called after OnCreate, which fills m_random_cardReward. Arming the background timer
    /// here is what starts the whole animation chain.
    /// </summary>
    internal void settCardReward(tCardReward tcardReward, UIBATTLE_TYPE battle_type = UIBATTLE_TYPE.UIBATTLE_TYPE_1)
    {
        m_battle_type = battle_type;
        m_tcardReward = tcardReward;
        m_backImgeLeftTime = m_backImgeTotalTime;


        string[] temTable = new string[2];

        for (int i = 0; i < 2; ++i)
        {
            int ncd = 0;
            while (true)
            {
                // Range excludes its upper bound, so the index is always valid. The loop retries
                // until it draws an entry longer than one character, so each of the two configs
                // must hold at least one such entry.
                ncd = UnityEngine.Random.Range(0, m_random_cardReward[i].m_item.Length);
                if (ncd < m_random_cardReward[i].m_item.Length)
                {
                    temTable[i] = m_random_cardReward[i].m_item[ncd];
                    if (temTable[i].Length > 1) break;
                }
            }
        }

        int k = 0;
        // The real reward goes to a random slot, and k hands the two fillers to the remaining
        // slots from left to right.
        m_idx_select = UnityEngine.Random.Range(0, 3);
        for (int b = 0; b < 3; ++b)
        {
            if (b == m_idx_select)
            {
                m_awardString[b] = CardReward.GetCardRewardItemInfo(m_tcardReward.defineid, m_tcardReward.random);
            }
            else
            {
                m_awardString[b] = temTable[k];
                k++;
            }
        }
    }

    float bounceTime(float time)
    {
        if (time < 4.0 / 11.0)
        {
            return (121.0f / 16.0f) * time * time;
        }
        else if (time < 8.0 / 11.0)
        {
            time -= 6.0f / 11.0f;
            return (121.0f / 16.0f) * time * time + 0.75f;
        }
        else if (time < 10.0 / 11.0)
        {
            time -= 9.0f / 11.0f;
            return (121.0f / 16.0f) * time * time + 0.9375f;
        }
        else
        {
            time -= 21.0f / 22.0f;
            return (121.0f / 16.0f) * time * time + 0.984375f;
        }
    }
}
