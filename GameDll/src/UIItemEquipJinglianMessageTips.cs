/*
 * Shows short floating messages from a fixed pool of 40 text objects reused in turn. ShowTips
 * writes a message into the next slot and records it in m_showText keyed by slot index. OnUpdate
 * drives moveText, which every 0.08 s ages each recorded tip, shrinks and stretches its text, and
 * resets and drops tips past their lifetime.
 */
using System;
using System.Collections;


class UIItemEquipJinglianMessageTips : IGameUI<UIItemEquipJinglianMessageTips>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/UIItemEquipJinglianMessageTips.xml");
        if (m_uiPanel == null)
        {
            UnityEngine.Debug.Log("UIItemEquipJinglianMessageTips.xml");            
        }
        else
        {
            m_uiPanel.m_bProcessEvent = false;

            String textName = "";
            for (int i = 0; i < m_totalCount; i++)
            {
                textName = "txt_list_tips" + i.ToString();
                // Slots txt_list_tips0 to txt_list_tips39 are cached, and the rect of slot 0
                // becomes the start rect for every tip. A missing slot stops the loop and leaves
                // later entries null, which ShowTips checks for.
                m_tipsTest[i] = (UIText)m_uiPanel.GetObject(textName, UIObject.UIObjectType.Text);
                if (m_tipsTest[i] == null)
                {
                    UnityEngine.Debug.Log("UIItemEquipJinglianMessageTips.xml");
                    return;
                }
                if (i == 0)
                {
                    m_textRect = m_tipsTest[i].m_Rect;
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }


    internal override void OnUpdate()
    {
        moveText();
    }

    private void moveText()
    {
        if (m_showText.Count > 0 )
        {
            // Time accumulates across frames and tips advance only in whole steps of
            // m_addMoveTime, so their pace is set by this step rather than by the frame rate.
            m_addTime += GameRoot.m_fTimeSinceLastFrame;
            
            if (m_addTime < m_addMoveTime)
            {
                return;
            }
            m_addTime = 0;


            // Keys are copied before the loop so entries can be removed from m_showText while
            // iterating.
            ArrayList countArr = new ArrayList(m_showText.Keys);
            countArr.Sort();

            for (int i = 0; i < countArr.Count;i++ )
            {
                UIItemEquipJinglianTips tip = (UIItemEquipJinglianTips)m_showText[countArr[i]];
                if (tip == null)
                {
                    continue;
                }
                
                tip.m_leftTime += m_addMoveTime;

                // leftTime is 1.0 minus the tip's age; once it falls to 0.5 the slot is reset and
                // dropped. Ages go 0.08, 0.16 and so on, so a tip is drawn for six steps (age
                // 0.48, left 0.52) and removed at age 0.56.
                float leftTime = m_moveTotalTime - tip.m_leftTime;

                if (leftTime <= 0.5)
                {
                    tip.m_text.m_Rect = m_textRect;
                    tip.m_text.SetText("");
                    tip.m_text.SetFontScale(1.0f);
                    m_showText.Remove(countArr[i]);

                    continue;
                }
                
                // The font scale follows leftTime, shrinking from 0.92 to 0.52 over a tip's life.
                tip.m_text.SetFontScale(leftTime);

                // moveAdd eases from 0 toward m_moveTotal as age goes from 0 to 1:
                // 30*(1-cos(pi*age)), about 0.9 at age 0.08 and 28 at 0.48. It is applied to the
                // current rect, so each step's change adds to the previous ones.
                float moveAdd = -0.5f*((float)Math.Cos((float)Math.PI*tip.m_leftTime) - 1.0f)*m_moveTotal;

                UIRect rect = new UIRect();
                
                rect.m_fLeft = tip.m_text.m_Rect.m_fLeft;
                rect.m_fRight = tip.m_text.m_Rect.m_fRight;
                rect.m_fTop = tip.m_text.m_Rect.m_fTop - moveAdd;
                rect.m_fBottom = tip.m_text.m_Rect.m_fBottom + moveAdd;

                
                tip.m_text.SetRect(rect);

                if (tip.m_leftTime >= m_moveTotalTime)
                {
                    tip.m_text.m_Rect = m_textRect;
                    tip.m_text.SetText("");
                    tip.m_text.SetFontScale(1.0f);
                    m_showText.Remove(countArr[i]);
                }
            }


            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
    }

    internal void ShowTips(string strTips)
    {
        // After 40 messages the index wraps to 0, so message 41 reuses slot 0 and restarts it even
        // if it is still moving.
        if (m_currTextIdx >= m_totalCount)
        {
            m_currTextIdx = m_currTextIdx%m_totalCount;
        }


        UIItemEquipJinglianTips tip = (UIItemEquipJinglianTips)m_showText[m_currTextIdx];
        UIText text;

        // An existing record for the slot is restarted in place; otherwise a new one is created
        // and added.
        if (tip != null)
        {
            text = m_tipsTest[m_currTextIdx];
            if (text != null)
            {
                tip.m_leftTime = 0;
                text.SetRect(m_textRect);
                text.SetText(strTips);
                text.SetFontScale(1.0f);
            }
        }
        else
        {
            text = m_tipsTest[m_currTextIdx];
            if (text != null)
            {
                tip = new UIItemEquipJinglianTips();
                if (tip != null)
                {
                    tip.m_idx = m_currTextIdx;
                    tip.m_text = text;
                    tip.m_leftTime = 0;
                    text.SetRect(m_textRect);
                    text.SetText(strTips);
                    text.SetFontScale(1.0f);
                    m_showText.Add(m_currTextIdx,tip);
                }
            }
        }
        
        m_currTextIdx++;
    }


    private UIPanel		m_uiPanel = null;

    private UIText[] m_tipsTest = new UIText[40];
    uint m_totalCount = 40;

    private uint m_currTextIdx = 0;

    private Hashtable m_showText = new Hashtable();

    private UIRect m_textRect = new UIRect();

    float m_addTime = 0;
    float m_addMoveTime = 0.08f;

    float m_moveTotalTime = 1.0f;
    float m_moveTotal = 60;

    internal class UIItemEquipJinglianTips
    {
        internal uint m_idx;
        internal UIText m_text;
        internal float m_leftTime;
    }
}
