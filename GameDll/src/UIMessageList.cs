/*
 * Shows up to ten floating tip texts that pop in, pause, then move away or fly to a given point.
 * ShowList binds each message to the next numbered text slot on the panel and queues an item.
 * OnUpdate advances every item each frame, first through a delay phase that scales the font, then
 * a 0.4 second move phase, and runs the item's callback when it ends. The view closes itself once
 * no items remain, or when a map config is loaded whose id is not 120.
 */
using System.Collections.Generic;
using UnityEngine;

class UIMessageList : IGameUI<UIMessageList>
{
    UIPanel m_uiPanel = null;
    private List<ListTipsItem> m_listTips = new List<ListTipsItem>();
    /// <summary>
    /// Window during which new tips join the current batch; it counts down in OnUpdate and
    /// StopMoveTips resets it to 0.3, and once it is below zero the next ShowList clears the old
    /// tips first.
    /// </summary>
    private float m_ftime = 0.3f;
    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uimessagelist.xml");
        m_uiPanel.m_bProcessEvent = false;
    }

    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate() {
        if (SceneManager.m_CurMapConfig == null || SceneManager.m_CurMapConfig.m_uMapID == 120)
        {
            m_ftime -= Time.deltaTime;
            // Iterates backwards so RemoveAt does not shift items still to be visited.
            for (int i = m_listTips.Count - 1; i >= 0; i--)
            {
                ListTipsItem item = m_listTips[i];
                if (item.m_txtTips == null)
                {
                    if (item.m_OverCallBack != null)
                    {
                        item.m_OverCallBack();
                        item.m_OverCallBack = null;
                    }
                    m_listTips.RemoveAt(i);
                    continue;
                }
                if (item.m_bMove)
                {
                    item.m_fMoveTime -= Time.deltaTime;
                    // m_fMoveTime starts at 0.4, so progress 1 - m_fMoveTime / 0.4 runs from 0 to
                    // 1 over the phase; with 0.1 left it is 0.75.
                    if (item.m_fMoveTime < 0f)
                    {
                        if (item.m_OverCallBack != null)
                        {
                            item.m_OverCallBack();
                        }
                        m_listTips.RemoveAt(i);
                    }
                    else if (item.m_fMoveTime < 0.4f)
                    {
                        Vector2 tarPos;
                        // Targeted tips lerp from the text's centre to the target, are offset by
                        // half their size to stay centred, and shrink to no less than 0.2; other
                        // tips head for their initial y minus 100 and fade out.
                        if (item.m_bTargetMove)
                        {
                            tarPos = Vector2.Lerp(item.m_vStartPos, item.m_vTargetPos, 1 - item.m_fMoveTime / 0.4f);
                            item.m_txtTips.SetWorldPosition(tarPos.x - item.m_txtTips.m_fWidth / 2, tarPos.y - item.m_txtTips.m_fHeight / 2);
                            item.m_txtTips.SetFontScale(Mathf.Max(item.m_fMoveTime / 0.4f, 0.2f));
                        }
                        else
                        {
                            float scale = 1 - item.m_fMoveTime / 0.4f;
                            tarPos = Vector2.Lerp(item.m_vStartPos, item.m_vTargetPos, scale);
                            item.m_txtTips.SetWorldPosition(tarPos.x, tarPos.y);
                            item.m_txtTips.SetAlpha(1 - scale);
                        }
                    }
                }
                else
                {
                    item.m_fDelayTime -= Time.deltaTime;
                    // The move phase starts on the frame the delay drops below zero, so each tip
                    // lives about 1 + 0.4 seconds.
                    item.m_bMove = item.m_fDelayTime < 0;
                    float fontscale = 1;
                    // Pop-in curve over the 1 second delay: at 0.7 left the scale is 0.5, it
                    // reaches 1 at 0.5, peaks at 1.1 at 0.4, and is 1 below 0.3.
                    if (item.m_fDelayTime>0.5f)
                        fontscale = 1 - (item.m_fDelayTime - 0.5f) / 0.4f;
                    else if (item.m_fDelayTime > 0.4f)
                        fontscale = 1.5f - item.m_fDelayTime;
                    else if (item.m_fDelayTime > 0.3f)
                        fontscale = 0.7f + item.m_fDelayTime;
                    else if (item.m_fDelayTime < 0.3f)
                        fontscale = 1;
                    else
                        fontscale = 0;
                    item.m_txtTips.SetFontScale(fontscale);
                }
            }
            if (m_listTips.Count == 0)
            {
                Close(false);
            }
        }
        else
        {
            Close(false);
        }
    }

    internal void ShowList(List<string> strTips, List<Vector2> listPos = null, List<UIManager.UICallBackDelegate> listCallBack = null)
    {
        if (strTips.Count < 1) return;
        if (m_ftime < 0)
        {
            StopMoveTips();
        }
        for (int i = 0; i < strTips.Count; i++)
        {
            int index = m_listTips.Count;
            // Slots are picked by the current count, txt_list_tips0 to txt_list_tips9; once ten
            // items are active the rest of this call's messages are dropped.
            if (index >= 10)
            {
                return;
            }
            UIText txtInfo = (UIText)m_uiPanel.GetObject("txt_list_tips" + index, UIObject.UIObjectType.Text);
            txtInfo.SetText(strTips[i]);
            txtInfo.m_bAlphaComplete = false;
            ListTipsItem item = new ListTipsItem();
            item.m_txtTips = txtInfo;
            item.m_txtTips.GetWorldPosition(out item.m_vStartPos.x, out item.m_vStartPos.y);
            // A zero vector, or a missing or short position list, means no target for that
            // message.
            if (listPos != null && listPos.Count > i && listPos[i] != Vector2.zero)
            {
                item.m_bTargetMove = true;
                //获得txtinfo的绝对坐标
                item.m_vStartPos.x += item.m_txtTips.m_Rect.GetWidth() / 2;
                item.m_vStartPos.y += item.m_txtTips.m_Rect.GetHeight() / 2 ;
                item.m_vTargetPos = listPos[i];
            }
            else
            {
                item.m_bTargetMove = false;
                item.m_vTargetPos = new Vector2(txtInfo.m_fInitX, txtInfo.m_fInitY - 100);
            }
            // Callbacks pair with messages by index; extra callbacks are ignored.
            if (listCallBack !=null && listCallBack.Count > i)
            {
                item.m_OverCallBack = listCallBack[i];
            }
            m_listTips.Add(item);
        }
    }

    internal void ShowList(string strMsg)
    {
        List<string> StrList = new List<string>();
        StrList.Add(strMsg);
        ShowList(StrList);
    }

    /// <summary>
    /// Ends every active tip at once: its callback runs, its text is blanked and the batch timer
    /// restarts at 0.3.
    /// </summary>
    internal void StopMoveTips()
    {
        //停止上一次的移动
        for (int i = 0; i < m_listTips.Count; i++)
        {
            if (m_listTips[i].m_OverCallBack != null)
            {
                m_listTips[i].m_OverCallBack();
                m_listTips[i].m_OverCallBack = null;
            }
            m_listTips[i].m_txtTips.SetText("");

        }
        m_listTips.Clear();
        m_ftime = 0.3f;
    }

    private class ListTipsItem
    {
        internal UIText m_txtTips;
        internal bool m_bMove = false;
        internal bool m_bTargetMove = false;
        internal float m_fDelayTime = 1f;
        internal float m_fMoveTime = 0.4f;
        internal Vector2 m_vStartPos = Vector2.zero;
        internal Vector2 m_vTargetPos = Vector2.zero;
        internal UIManager.UICallBackDelegate m_OverCallBack = null;
    }
}
