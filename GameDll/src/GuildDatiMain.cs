/*
 * Drives a timed question panel built on the shared GuildManager.m_wenWuQuesion. OnCreate cuts the
 * answer area into a 3x3 grid and clones a hidden template into nine clickable bubbles.
 * UpdateAnswer then fills the question, answers and reward lines, and assigns bubble effects and
 * handlers through SetRandImg. Each frame OnUpdate refreshes the countdown, drifts the bubbles and
 * advances the true/false mark animation. Clicking the true or a wrong bubble while Type is not 1
 * sends CS_WenWuQuesionRe, and OnAnswerBack applies the reply to Type, shows rewards and starts
 * the mark animation; other clicks send CS_WenWuQuesionAddGX up to the configured click count.
 */
using System;
using System.Collections.Generic;

internal class GuildDatiMain : IGameUI<GuildDatiMain>
{
    private UIPanel m_uiPanel = null;
    private UIRect m_answerArea = new UIRect();
    private UIImage m_answerBgImg = null;
    /// <summary>
    /// Answer rows A, B and C, filled by UpdateAnswer from rightlist in order.
    /// </summary>
    private UIText[] m_answers = new UIText[m_hangNum];

    private UIImage m_chatbg = null;

    private UIText m_wrongTipTxt = null;
    private UIImage m_wrongBg = null;
    private UIText m_timendTxt = null;
    private UIList m_rewardList = null;
    private UIText m_question = null;

    /// <summary>
    /// Bounds and rate of the scale pulse in UpdateScale; m_maxScale also sets m_maxWidth and
    /// m_maxHeight, the room each cell keeps free for a bubble at its largest.
    /// </summary>
    private float m_minScale = 0.8f;
    private float m_maxScale = 1.2f;
    private float m_changeScale = 0.1f;

    /// <summary>
    /// Nine grid cells in row-major order: index = row * 3 + column.
    /// </summary>
    private UIRect[] m_singleArea = new UIRect[m_hangNum * m_lieNum];

    private const int m_hangNum = 3;
    private const int m_lieNum = 3;

    /// <summary>
    /// Effect ids set by SetImgStr from each answer's position; m_answerZangId is the effect played
    /// when the mark animation ends.
    /// </summary>
    private uint m_truePaopaoId;
    private uint m_wrongOneId;
    private uint m_wrongTwoId;
    private uint m_answerZangId;

    private UIObject3D m_sprite;
    private UIObject3D m_answerEndefc;
    /// <summary>
    /// Last clicked bubble, read by OnAnswerBack to pop it once the server confirms a right answer.
    /// </summary>
    private int m_clickAnswerIdx = 0;
    
    private float m_maxWidth;
    private float m_maxHeight;

    private UIImage m_boolImg = null;
    private UIImage m_tempBoolImg = null;
    /// <summary>
    /// Start and end world positions of the mark animation, taken in OnCreate from the hidden temp
    /// image and from boolimg.
    /// </summary>
    private UnityEngine.Vector2 m_orPos;
    private UnityEngine.Vector2 m_destPos;

    /// <summary>
    /// Mark animation state set by InitTrueMarkImgData: m_d is the 0.4 s duration, m_t the elapsed
    /// time, pb/pc the start and change of x and y, sb/sc the start and change of scale.
    /// </summary>
    internal float m_d = 0.4f;
    internal float m_t = 0.0f;
    internal float m_pbx;
    internal float m_pby;
    internal float m_pcx;
    internal float m_pcy;
    internal float m_sb;
    internal float m_sc;

    private GuildHappyGuConfig.QuestionBase m_curQuestionBase = null;
    private float m_changeImgTime = 5.0f;

    internal bool m_moveTrueImg = false;
    private List<UIObject3D> m_btnPaopao = new List<UIObject3D>();

    /// <summary>
    /// Same object as GuildManager.m_wenWuQuesion, so the Type and dianjiNum changes made here are
    /// made on that object.
    /// </summary>
    private SC_WenWuQuesion m_wenWuQuesion;
    private int m_curGetGx = 0;
    /// <summary>
    /// Per-bubble state kept in m_UserData: its cell, the area its targets are drawn from, and a
    /// linear move of m_d = 2 s per leg.
    /// </summary>
    private class BtnData // 每一个按钮
    {
        internal UIRect m_actRange;
        internal bool m_becomeBig;

        internal UIRect m_moveArea;
        internal float m_destPosx;      // dest pos for MainRect
        internal float m_destPosy;      // dest pos for MainRect
        /// <summary>
        /// Starts true so the first UpdatePosition call picks a target.
        /// </summary>
        internal bool m_isInDestPos = true;

        internal float m_bx;
        internal float m_cx;
        internal float m_by;
        internal float m_cy;
        internal float m_d = 2.0f;
        internal float m_t = 0.0f;
    }

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uijuntuan_datimain.xml");
        m_uiPanel.SetCallBack("btnclose", OnClickClose);

        AudioManager.SetMusic("audio/yinxiao_cg_qings.wav.audio");

        m_chatbg = (UIImage)m_uiPanel.GetObject("chatbg");
        m_chatbg.SetVisible(false);
        m_boolImg = (UIImage)m_uiPanel.GetObject("boolimg");
        m_tempBoolImg = (UIImage)m_uiPanel.GetObject("boolimg_temp");
        m_wrongTipTxt = (UIText)m_uiPanel.GetObject("wrongtip");
        m_timendTxt = (UIText)m_uiPanel.GetObject("timend_txt");
        m_rewardList = (UIList)m_uiPanel.GetObject("rewardlist");
        m_rewardList.m_bRollEnable = false;
        m_question = (UIText)m_uiPanel.GetObject("question");
        m_wrongBg = (UIImage)m_uiPanel.GetObject("dt_falsebg");
        for (int i = 0; i < m_hangNum; ++i)
        {
            m_answers[i] = (UIText)m_uiPanel.GetObject("answer" + i.ToString());
        }

        // Both positions are read before the temp image is hidden.
        m_orPos = m_tempBoolImg.GetWorldPosition();
        m_destPos = m_boolImg.GetWorldPosition();
        m_tempBoolImg.SetVisible(false);

        m_answerBgImg = (UIImage)m_uiPanel.GetObject("answer_bg");
        m_answerBgImg.SetVisible(false);
        m_answerArea.SetRect(m_answerBgImg.m_Rect);

        m_answerEndefc = (UIObject3D)m_uiPanel.GetObject("answer_endefc");
        m_sprite = (UIObject3D)m_uiPanel.GetObject("paopaotemp");
        // Hidden template; every bubble and every pop effect is cloned from it.
        m_sprite.SetVisible(false);

        m_maxWidth = m_sprite.m_fWidth * m_maxScale;
        m_maxHeight = m_sprite.m_fHeight * m_maxScale;

        int num = 0;
        System.Random ran = new System.Random();

        for (int i = 0; i < m_hangNum; ++i)
        {
            for (int j = 0; j < m_lieNum; ++j)
            {
                // Each cell is a third of the area's width and height. Example: area left 0, top
                // 0, width 300, height 150 gives cell i=1, j=2 the edges left 200, right 300, top
                // 50, bottom 100, stored at num 5.
                float leftXPos = m_answerArea.m_fLeft + m_answerArea.GetWidth() / m_hangNum * j;
                float rightXPos = leftXPos + m_answerArea.GetWidth() / m_hangNum;
                float topYPos = m_answerArea.m_fTop + m_answerArea.GetHeight() / m_hangNum * i;
                float bottomYPos = topYPos + m_answerArea.GetHeight() / m_hangNum;

                m_singleArea[num] = new UIRect();
                m_singleArea[num].m_fLeft = leftXPos;
                m_singleArea[num].m_fRight = rightXPos;
                m_singleArea[num].m_fTop = topYPos;
                m_singleArea[num].m_fBottom = bottomYPos;
                
                // Each bubble copies the template's layout fields and clones it before Initialize,
                // then starts at (leftXPos, topYPos) of its cell.
                UIObject3D Obj3D = (UIObject3D)(m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Object3D, "paopao" + i,
                    m_sprite.m_pOwner, m_sprite.m_fDepth, -1));
                Obj3D.m_fInitX = m_sprite.m_fInitX;
                Obj3D.m_fInitY = m_sprite.m_fInitY;
                Obj3D.m_fWidth = m_sprite.m_fWidth;
                Obj3D.m_fHeight = m_sprite.m_fHeight;
                Obj3D.m_fDepth = m_sprite.m_fDepth;
                Obj3D.m_fAnimLength = m_sprite.m_fAnimLength;
                Obj3D.m_fAnimAccel = m_sprite.m_fAnimAccel;
                Obj3D.m_fAnimX = m_sprite.m_fAnimX;
                Obj3D.m_fAnimY = m_sprite.m_fAnimY;
                Obj3D.m_Rect.SetRect(m_sprite.m_Rect);
                Obj3D.CloneFrom(m_sprite);
                Obj3D.Initialize();
                Obj3D.SetWorldPosition(leftXPos, topYPos);
                BtnData btnData = new BtnData();

                btnData.m_actRange = m_singleArea[num];
                btnData.m_moveArea = new UIRect();
                btnData.m_moveArea.m_fLeft = btnData.m_actRange.m_fLeft;
                btnData.m_moveArea.m_fTop = btnData.m_actRange.m_fTop;
                // The cell loses the template's largest scaled size on the right and bottom.
                // Example: template width 50 gives m_maxWidth 60, so a cell spanning x 200 to 300
                // allows targets from 200 to 240.
                btnData.m_moveArea.m_fRight = btnData.m_actRange.m_fRight - m_maxWidth;
                btnData.m_moveArea.m_fBottom = btnData.m_actRange.m_fBottom - m_maxHeight;

                Obj3D.m_UserData = btnData;
                m_btnPaopao.Add(Obj3D);

                ++num;
            }
        }

        // Must follow bubble creation, since SetRandImg and ShowWrongUI walk m_btnPaopao.
        UpdateAnswer();

        // money
        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_WENWUPAI);
        types.Add(UIMoneyInfoList.MoneyType.E_JUNTUAN);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(types, 320, 0);
        IGameUI<UIMoneyInfoList>.Instance().SetParentPanel(m_uiPanel);
        IGameUI<UICommonChat>.Instance().SetScaleRect(m_chatbg.m_fInitX, m_chatbg.m_fInitY, 0.8f, "3");
    }

    /// <summary>
    /// Maps answer position 1 to 3 to effect id 254, 255 or 256 and stores it in the true, first
    /// wrong or second wrong slot chosen by imgIdx; any other idx stores 0. Example: rightlist [3,
    /// 1, 2] gives m_wrongTwoId 254, m_truePaopaoId 255, m_wrongOneId 256.
    /// </summary>
    private void SetImgStr(int idx, int imgIdx)
    {
        uint tpaopaoid = 0;
        switch (idx)
        {
            case 1:
                {
                    tpaopaoid = 254;
                    break;
                }
            case 2:
                {
                    tpaopaoid = 255;
                    break;
                }
            case 3:
                {
                    tpaopaoid = 256;
                    break;
                }
        }
        switch (imgIdx)
        {
            case 0:
                {
                    m_truePaopaoId = tpaopaoid;
                    break;
                }
            case 1:
                {
                    m_wrongOneId = tpaopaoid;
                    break;
                }
            case 2:
                {
                    m_wrongTwoId = tpaopaoid;
                    break;
                }
        }
    }

    /// <summary>
    /// Loads the true or false image, picks the end effect, and sets up a move from m_orPos to
    /// m_destPos with scale going from 3 down to 1 (change -2); UpdateTrueMarkPos runs it from the
    /// next frame.
    /// </summary>
    private void InitTrueMarkImgData(bool isTrue)
    {
        string imgName;
        if (isTrue)
        {
            imgName = "dt_true";
            m_answerZangId = 259;
        }
        else
        {
            imgName = "dt_false";
            m_answerZangId = 260;
        }

        m_boolImg.Load(imgName, false);
        m_boolImg.SetVisible(true);

        m_pbx = m_orPos.x;
        m_pby = m_orPos.y;
        m_pcx = m_destPos.x - m_pbx;
        m_pcy = m_destPos.y - m_pby;
        m_sb = 3.0f;
        m_sc = 1.0f - m_sb;
        m_t = 0.0f;

        m_moveTrueImg = true;
    }

    private void UpdateTrueMarkPos()
    {
        if (m_moveTrueImg)
        {
            if (m_t < m_d)
            {
                m_t += GameRoot.m_fTimeSinceLastFrame;

                // Back ease-in with start m_pbx and change m_pcx, reaching m_destPos.x when m_t
                // equals m_d.
                float temp = (float)Tween.Back.easeIn(m_t, m_pbx, m_pcx, m_d, 1.70158f);
                float temp_1 = (float)Tween.Back.easeIn(m_t, m_pby, m_pcy, m_d, 1.70158f);

                // m_t can pass m_d on the last frame, and the ease-in then runs past its end
                // value, so the position is held at the destination; this is done only for a
                // positive x change and a negative y change.
                if(m_pcx > 0f)
                {
                    if(temp > (m_pbx + m_pcx))
                    {
                        temp = (m_pbx + m_pcx);
                    }
                }

                if(m_pcy < 0f)
                {
                    if(temp_1 < (m_pby + m_pcy))
                    {
                        temp_1 = (m_pby + m_pcy);
                    }
                }
                m_boolImg.SetWorldPosition(temp, temp_1);

                // Scale eases from 3 toward 1 and is held at 1 when the last frame runs past the
                // end.
                float temp_2 = (float)Tween.Back.easeIn(m_t, m_sb, m_sc, m_d, 1.70158f);

                if (temp_2 < 1.0f)
                {
                    temp_2 = 1.0f;
                }

                m_boolImg.SetScale(temp_2);
            }
            else
            {
                // Runs once: clearing the flag stops further updates before the end effect and
                // sound play.
                m_moveTrueImg = false;
                m_answerEndefc.LoadUIEffect(m_answerZangId, 0);
                AudioManager.Play("audio/yinxiao_beiji_dunqi.wav.audio", false);
            }
        }
    }

    internal override void OnUpdate()
    {
        if (m_wenWuQuesion != null)
        {
            double curTimeS = RoleInfo.getServerTimeNow();
            // Whole seconds left, truncating both times to int. Example: endTime 1000 and server
            // time 975.4 give 25, shown with the second prefix since it is 30 or less; a negative
            // result leaves the text unchanged.
            int temp = ((int)m_wenWuQuesion.endTime - (int)curTimeS);
            if (temp >= 0)
            {
                string tempStr = "#c22f400";
                if (temp <= 30)
                {
                    tempStr = "#cdf4044";
                }
                m_timendTxt.SetText(StringManager.GetString("GUILDDATI_TIMELESS") + tempStr + GameCommon.GetTimeStringByNum(temp));
            }
        }

        // Once Type is 2, bubbles stop drifting and are no longer restored every 5 seconds.
        if (m_wenWuQuesion != null && m_wenWuQuesion.Type != 2)
        {
            UpdatePosition();
            ChangeAnswerPos();
        }
        // The mark animation advances even with no question loaded.
        UpdateTrueMarkPos();
    }
    
    /// <summary>
    /// Every 5 seconds calls SetRandImg without reshuffling, which only brings popped bubbles back
    /// as plain ones.
    /// </summary>
    private void ChangeAnswerPos()
    {
        if (m_changeImgTime > 0)
        {
            m_changeImgTime -= GameRoot.m_fTimeSinceLastFrame;
        }
        else 
        {
            m_changeImgTime = 5;
            SetRandImg(true, false);
        }
    }

    /// <summary>
    /// Shows all bubbles, turning hidden ones into plain bubbles; with needRand it reassigns roles
    /// at random: for an unanswered question one true, two wrong and six plain, otherwise two wrong
    /// and seven plain. It reads ids set by SetImgStr, so UpdateAnswer must run first.
    /// </summary>
    private void SetRandImg(bool isNewQuestion, bool needRand = true)
    {
        if (isNewQuestion)
        {
            m_changeImgTime = 5;
        }
        for (int i = 0; i < m_btnPaopao.Count; ++i)
        {
            if (!m_btnPaopao[i].m_bVisible)
            {
                m_btnPaopao[i].LoadUIEffect(257, 0);
                // Copied into a local so each lambda keeps its own index; capturing the loop
                // variable i would give every handler its final value.
                int tidx = i;
                m_btnPaopao[i].m_pCallBack = () => { OnClickAnswer(2, tidx); }; // default paopao no meaning.
            }
            m_btnPaopao[i].SetVisible(true);
        }
        if (!needRand) { return; }

        // Pool of unassigned indices; each pick removes its entry, so no bubble gets two roles.
        List<int> clickList = new List<int>();

        for (int i = 0; i < m_btnPaopao.Count; ++i)
        {
            int temp = i;
            clickList.Add(temp);
        }
        
        System.Random ran = new System.Random();

        // true answer 
        if (m_wenWuQuesion.Type == 0)
        {
            int num = ran.Next(0, clickList.Count);
            int idx0 = clickList[num];
            m_btnPaopao[idx0].LoadUIEffect(m_truePaopaoId, 0);
            m_btnPaopao[idx0].m_pCallBack = () => { OnClickAnswer(1, idx0); };
            clickList.RemoveAt(num);
        }
        
        for (int i = 0; i < 2; ++i)
        {
            int num = ran.Next(0, clickList.Count);
            uint wrongId;
            if (i == 0)
            {
                wrongId = m_wrongOneId;
            }
            else
            {
                wrongId = m_wrongTwoId;
            }
            int idx1 = clickList[num];
            m_btnPaopao[idx1].LoadUIEffect(wrongId, 0);
            m_btnPaopao[idx1].m_pCallBack = () => { OnClickAnswer(0, idx1); };
            clickList.RemoveAt(num);
        }

        for (int i = 0; i < clickList.Count; ++i)
        {
            int idx2 = clickList[i];
            m_btnPaopao[idx2].LoadUIEffect(257, 0);
            m_btnPaopao[idx2].m_pCallBack = () => { OnClickAnswer(2, idx2); }; // default paopao no meaning.
        }
    }

    /// <summary>
    /// Moves each bubble in legs: on arrival a random target in its move area is picked and the
    /// start and change recorded; otherwise the position is interpolated over m_d, and once m_t
    /// reaches m_d the bubble counts as arrived, so a new leg starts next frame.
    /// </summary>
    private void UpdatePosition()
    {
        System.Random ran = new System.Random();
        for (int i = 0; i < m_btnPaopao.Count; ++i)
        {
            BtnData num = (BtnData)m_btnPaopao[i].m_UserData;

            if (num.m_isInDestPos)
            {
                // set dest pos
                // random
                UIRect moveArea = num.m_moveArea;
                float a = (float)ran.NextDouble();
                float b = (float)ran.NextDouble();
                float c = a * (moveArea.m_fRight - moveArea.m_fLeft) + moveArea.m_fLeft;
                float d = b * (moveArea.m_fBottom - moveArea.m_fTop) + moveArea.m_fTop;
                num.m_destPosx = c;
                num.m_destPosy = d;

                // set dest pos
                num.m_bx = m_btnPaopao[i].GetWorldPosition().x;
                num.m_by = m_btnPaopao[i].GetWorldPosition().y;
                num.m_cx = c - num.m_bx;
                num.m_cy = d - num.m_by;
                num.m_t = 0.0f;
                num.m_isInDestPos = false;
            }
            else
            {
                if (num.m_t < num.m_d)
                {
                    num.m_t += GameRoot.m_fTimeSinceLastFrame;
                    // Example: start x 100, target 160, so m_cx is 60; at m_t 1.0 the x is 100 +
                    // 60 × 1.0 / 2.0 = 130.
                    float temp = (float)Tween.Linear.linear(num.m_t, num.m_bx, num.m_cx, num.m_d);
                    float temp_1 = (float)Tween.Linear.linear(num.m_t, num.m_by, num.m_cy, num.m_d);
                    m_btnPaopao[i].SetWorldPosition(temp, temp_1);
                }
                else
                {
                    num.m_isInDestPos = true;
                }
            }
        }
    }

    /// <summary>
    /// Pulses each bubble's scale between m_minScale and m_maxScale at 0.1 per second, reversing at
    /// each bound; a full swing from 0.8 to 1.2 takes 4 s.
    /// </summary>
    private void UpdateScale()
    {
        for (int i = 0; i < m_btnPaopao.Count; ++i)
        {
            float tempScale = m_btnPaopao[i].m_fObjectScale;
            BtnData num = (BtnData)m_btnPaopao[i].m_UserData;
            if (tempScale < m_minScale)
            {
                // Below the minimum it grows 30 times faster, 3 per second, without changing
                // direction.
                tempScale += m_changeScale * GameRoot.m_fTimeSinceLastFrame * 30;
                m_btnPaopao[i].SetScale(tempScale);
            }
            else if (num.m_becomeBig)
            {
                tempScale += m_changeScale * GameRoot.m_fTimeSinceLastFrame;
                if (tempScale > m_maxScale)
                {
                    tempScale = m_maxScale;
                    num.m_becomeBig = !num.m_becomeBig;
                }
                m_btnPaopao[i].SetScale(tempScale);
            }
            else
            {
                tempScale -= m_changeScale * GameRoot.m_fTimeSinceLastFrame;
                if (tempScale < m_minScale)
                {
                    tempScale = m_minScale;
                    num.m_becomeBig = !num.m_becomeBig;
                }
                m_btnPaopao[i].SetScale(tempScale);
            }
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        // Closes the chat UI only when Instance(false) returns one.
        if (IGameUI<UICommonChat>.Instance(false) != null)
        {
            IGameUI<UICommonChat>.Close(false);
        }
    }

    /// <summary>
    /// Reloads the panel from GuildManager.m_wenWuQuesion, returning early and keeping what was
    /// shown when there is none. Otherwise it fetches the config by defineid, writes question and
    /// answers, rebuilds both reward lines, reshuffles bubbles and sets the wrong tip and mark from
    /// Type.
    /// </summary>
    internal void UpdateAnswer()
    {
        m_wenWuQuesion = GuildManager.m_wenWuQuesion;
        if (m_wenWuQuesion == null)
        { // error.
            return;
        }
        m_curQuestionBase = GuildHappyGuConfig.GetQuestionBase(m_wenWuQuesion.defineid);
        string temp = "#cfff600"+ StringManager.GetString("GUILD_DI") + m_wenWuQuesion.index + StringManager.GetString("GUILD_TI") + "：#C"+ m_wenWuQuesion.question;
        m_question.SetText(temp);
        for (int i = 0; i < m_wenWuQuesion.rightlist.Count; ++i)
        {
            int num = i + 1;
            string tempAnswer;
            // Index 0 is labeled A, 1 is B and anything higher C.
            if (i == 0)
            {
                tempAnswer = "#cfff600A.#C";
            }
            else if (i == 1)
            {
                tempAnswer = "#cfff600B.#C";
            }
            else
            {
                tempAnswer = "#cfff600C.#C";
            }
            // Codes 1, 2 and 3 pick the right, first wrong or second wrong text and record this
            // position's effect id; any other code leaves only the label.
            if (m_wenWuQuesion.rightlist[i] == 1)
            {
                tempAnswer += m_wenWuQuesion.right;
                SetImgStr(num, 0);
            }
            else if (m_wenWuQuesion.rightlist[i] == 2)
            {
                tempAnswer += m_wenWuQuesion.wrong1;
                SetImgStr(num, 1);
            }
            else if (m_wenWuQuesion.rightlist[i] == 3)
            {
                tempAnswer += m_wenWuQuesion.wrong2;
                SetImgStr(num, 2);
            }
            m_answers[i].SetText(tempAnswer);
        }

        // Reward strings hold ';'-separated entries of the form itemtype-id-num, as ShowReward
        // parses them.
        m_rewardList.Clear();
        UIObjectCollection isAdd = null;
        for (int i = 0; i < 2; ++i)
        {
            isAdd = m_rewardList.AddLine(0, false, true).m_Collection;
            UIIcon icon = (UIIcon)isAdd.GetObject("eicon");
            UIText text = (UIText)isAdd.GetObject("etext");
            string tempReward;
            string strReward;
            if (i == 0)
            {
                // Example: m_gxMin 5, m_gxMax 10, m_clickCount 3 shows 15~30, the total range over
                // all counted clicks.
                strReward = m_curQuestionBase.m_paopaoReward;
                string[] split = strReward.Split('-');
                Item.Config rewardItem = Item.GetItem(Convert.ToUInt32(split[1]));
                tempReward = m_curQuestionBase.m_gxMin * m_curQuestionBase.m_clickCount + "~" + m_curQuestionBase.m_gxMax * m_curQuestionBase.m_clickCount;
                icon.Load(rewardItem.m_strIcon);
                text.SetText(tempReward);
                icon.m_pCallBack =()=>{ ShowItemInfo(rewardItem); };
            }
            else
            {
                // Icon from the wrong reward's first entry; the range runs from its num to the
                // right reward's first num. Example: wrong 1-1001-20 and right 1-1001-50 show
                // 20~50.
                Item.Config rewardItem = null;
                strReward = m_curQuestionBase.m_wrongReward;
                rewardItem = Item.GetItem(Convert.ToUInt32(strReward.Split(';')[0].Split('-')[1]));
                tempReward = strReward.Split(';')[0].Split('-')[2] + "~";
                strReward = m_curQuestionBase.m_rightReward;
                tempReward += strReward.Split(';')[0].Split('-')[2];
                
                icon.Load(rewardItem.m_strIcon);                
                text.SetText(tempReward);
                icon.m_pCallBack = () => { ShowItemInfo(rewardItem); };
            }
        }
        m_rewardList.AdjustSize();
        // SetRandImg makes every bubble visible, so ShowWrongUI must follow it to hide them again
        // after a wrong answer.
        SetRandImg(true);
        // update show
        ShowWrongUI();
        // Types 1 and 2 show the matching mark at once without animation; Type 0 hides it until an
        // answer comes back.
        if(m_wenWuQuesion.Type == 0)
        {
            m_boolImg.SetVisible(false);
        }
        else if(m_wenWuQuesion.Type == 1)
        {
            m_boolImg.SetVisible(true);
            m_boolImg.Load("dt_true");
        }
        else if(m_wenWuQuesion.Type == 2)
        {
            m_boolImg.SetVisible(true);
            m_boolImg.Load("dt_false");

        }
    }
    private void OnClickAnswer(uint type, int imgIdx)
    {
        m_clickAnswerIdx = imgIdx;
        // 0 wrong, 1 true , 2 plain bubble
        // Type 0: 未知，1：回答正确，2回答错误
        if (type != 2 && m_wenWuQuesion.Type != 1)
        {
            CS_WenWuQuesionRe ret = new CS_WenWuQuesionRe();
            ret.Type = type;
            Network.Send(ret);
        }
        else
        {
            AudioManager.Play("audio/yinxiao_wupin.wav.audio", false);
            ++m_wenWuQuesion.dianjiNum;
            // dianjiNum is counted on the question object, not on this panel; clicks past
            // m_clickCount still pop the bubble but send nothing. Example: m_clickCount 3 lets
            // only the first three clicks send gx.
            if (m_wenWuQuesion.dianjiNum <= m_curQuestionBase.m_clickCount)
            {
                System.Random ran = new System.Random();
                // Next excludes its upper bound, hence the +1: m_gxMin 5 and m_gxMax 10 give 5 to
                // 10 inclusive.
                int num = ran.Next((int)m_curQuestionBase.m_gxMin, (int)m_curQuestionBase.m_gxMax + 1);
                m_curGetGx += num;
                CS_WenWuQuesionAddGX addGx = new CS_WenWuQuesionAddGX();
                addGx.num = (uint)num;
                Network.Send(addGx);
                ShowReward(0, 2, (uint)num);
            }
            m_btnPaopao[imgIdx].SetVisible(false);
            ShowBoomEfc(imgIdx);
        }
    }

    /// <summary>
    /// Type 2 hides every bubble and shows the wrong tip and its background; any other Type does
    /// the reverse.
    /// </summary>
    private void ShowWrongUI()
    {
        bool bl;
        if (m_wenWuQuesion.Type == 2)
        {
            bl = true;
        }
        else
        {
            bl = false;
        }
        for (int i = 0; i < m_btnPaopao.Count; ++i)
        {
            m_btnPaopao[i].SetVisible(!bl);
        }
        m_wrongTipTxt.SetVisible(bl);
        m_wrongBg.SetVisible(bl);
    }

    internal void OnAnswerBack(SC_WenWuQuesionRe msg)
    {
        // The reward popup appears only for a first answer, checked before Type is overwritten
        // below; closing it calls OnCloseRewardCallBack, which starts the mark animation.
        if (m_wenWuQuesion.Type == 0)
        {
            ShowReward(msg.defineid, msg.Type);
            if (msg.Type == 0)
            {
                AudioManager.Play("audio/yinxiao_zhandoushibai.wav.audio", false);
            }
        }
        if (msg.Type == 0)
        {
            // A wrong reply after a right answer gets no popup, so the false mark animation starts
            // here instead.
            if(m_wenWuQuesion.Type == 1)
            {
                InitTrueMarkImgData(false);
            }
            m_wenWuQuesion.Type = 2;
            ShowWrongUI();
        }
        else if (msg.Type == 1)
        {
            m_wenWuQuesion.Type = 1;
            m_btnPaopao[m_clickAnswerIdx].SetVisible(false);
            ShowBoomEfc(m_clickAnswerIdx);
        }
    }

    /// <summary>
    /// Clones the template as OnCreate does, places it on bubble idx and plays effect 258 there.
    /// </summary>
    private void ShowBoomEfc(int idx)
    {
        UIObject3D Obj3D = (UIObject3D)(m_uiPanel.m_ObjectCollection.AddObject(UIObject.UIObjectType.Object3D, "paopaoboom",
            m_sprite.m_pOwner, m_sprite.m_fDepth, -1));
        Obj3D.m_fInitX = m_sprite.m_fInitX;
        Obj3D.m_fInitY = m_sprite.m_fInitY;
        Obj3D.m_fWidth = m_sprite.m_fWidth;
        Obj3D.m_fHeight = m_sprite.m_fHeight;
        Obj3D.m_fDepth = m_sprite.m_fDepth;
        Obj3D.m_fAnimLength = m_sprite.m_fAnimLength;
        Obj3D.m_fAnimAccel = m_sprite.m_fAnimAccel;
        Obj3D.m_fAnimX = m_sprite.m_fAnimX;
        Obj3D.m_fAnimY = m_sprite.m_fAnimY;
        Obj3D.m_Rect.SetRect(m_sprite.m_Rect);
        Obj3D.CloneFrom(m_sprite);
        Obj3D.Initialize();

        Obj3D.SetWorldPosition(m_btnPaopao[idx].GetWorldPosition().x, m_btnPaopao[idx].GetWorldPosition().y);
        Obj3D.LoadUIEffect(258, 0);

        // No reference to the clone is kept; its removal rests on m_bSuicide with m_fSuicideLife
        // 1.
        Obj3D.m_bSuicide = true;
        Obj3D.m_fSuicideLife = 1;
    }
    
    /// <summary>
    /// Type 2 shows one bubble reward whose amount is the gx just rolled; types 0 and 1 show every
    /// entry of the wrong or right reward and call OnCloseRewardCallBack when closed.
    /// </summary>
    private void ShowReward(uint uid, uint type, uint dxNum = 0)
    {
        if (type == 2)
        {
            List<UIGetRewards.RewardInfo> itemInfo = new List<UIGetRewards.RewardInfo>();
            UIGetRewards.RewardInfo info1 = new UIGetRewards.RewardInfo();
            // Only item type and id come from m_paopaoReward; the count is replaced by dxNum.
            string strReward = m_curQuestionBase.m_paopaoReward;
            string[] split = strReward.Split('-');
            info1.id = Convert.ToUInt32(split[1]);
            info1.itemtype = (byte)Convert.ToUInt32(split[0]);
            info1.num = dxNum;
            itemInfo.Add(info1);            
            UIGetRewards.ShowResult(itemInfo);
        }
        else
        {
            List<UIGetRewardsForAction.RewardInfo> itemInfo = new List<UIGetRewardsForAction.RewardInfo>();
            string strReward;
            if (type == 1)
            {
                strReward = m_curQuestionBase.m_rightReward;
            }
            else {
                strReward = m_curQuestionBase.m_wrongReward;
            }
            string[] split = strReward.Split(';');
            for (int i = 0; i < split.Length; ++i)
            {
                // An entry with fewer than three '-' fields throws IndexOutOfRangeException.
                string[] split1 = split[i].Split('-');
                var info1 = new UIGetRewardsForAction.RewardInfo();
                info1.itemtype = (byte)Convert.ToUInt32(split1[0]);
                info1.id = Convert.ToUInt32(split1[1]);
                info1.num = Convert.ToUInt32(split1[2]);
                itemInfo.Add(info1);
            }
            IGameUI<UIGetRewardsForAction>.Instance(true, OnCloseRewardCallBack).ShowResult(itemInfo);
        }
    }
    private void ShowItemInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0, 0);
    }
    private void OnCloseRewardCallBack()
    {
        // By the time the popup closes, OnAnswerBack has set Type to 1 or 2, which picks the true
        // or false mark.
        if (m_wenWuQuesion.Type == 0)
            return;
        InitTrueMarkImgData(m_wenWuQuesion.Type == 1);
    }

    private void OnClickClose()
    {
        IGameUI<GuildDatiMain>.Close();
    }
}
