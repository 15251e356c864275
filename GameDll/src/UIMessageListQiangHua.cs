/*
 * Animates floating upgrade tips using up to ten text slots named txt_list_tips0 to
 * txt_list_tips9. ShowList binds each string to the next free slot and records its start and
 * target positions. OnUpdate waits out each tip's delay, then moves it for 0.4 s, either flying to
 * a given point while shrinking or drifting to 100 below its initial y while fading. The last tip
 * of a batch can carry a callback, run when it finishes or is stopped. The panel closes itself
 * once no tips remain, or when the map check fails.
 */
using System.Collections.Generic;
using UnityEngine;

class UIMessageListQiangHua : IGameUI<UIMessageListQiangHua>
{
    class ListTipsItem
    {
        internal UIText m_txtTips = null;
        internal bool m_bMove = false;
        internal bool m_bTargetMove = false;
        /// <summary>
        /// Delay before moving, then move duration; 0.4 matches the divisor used in OnUpdate.
        /// </summary>
        internal float m_fDelayTime = 0.5f;
        internal float m_fMoveTime = 0.4f;
        internal Vector2 m_vStartPos = Vector2.zero;
        internal Vector2 m_vTargetPos = Vector2.zero;
        internal UIManager.UICallBackDelegate m_OverCallBack = null;
    }

    UIPanel m_uiPanel = null;
    List<ListTipsItem> m_listTips = new List<ListTipsItem>();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uimessagelistqianghua.xml");
        m_uiPanel.m_bProcessEvent = false;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // False when no map config is loaded or the map ID is 120; the panel then closes at once,
        // without running pending callbacks.
        bool curOnInLewd = SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID != 120;
        if (!curOnInLewd)
        {
            // Iterates backwards so RemoveAt does not skip items.
            for (int t = m_listTips.Count - 1; t >= 0; t--)
            {
                ListTipsItem ti = m_listTips[t];
                if (ti.m_txtTips == null) // 这个理论上不应该发生
                {
                    if (ti.m_OverCallBack != null)
                    {
                        ti.m_OverCallBack();
                        ti.m_OverCallBack = null;
                    }
                    m_listTips.RemoveAt(t);
                    continue;
                }

                if (ti.m_bMove)
                {
                    ti.m_fMoveTime -= Time.deltaTime;
                    if (ti.m_fMoveTime < 0)
                    {
                        if (ti.m_OverCallBack != null)
                        {
                            ti.m_OverCallBack();
                        }
                        m_listTips.RemoveAt(t);
                    }
                    else if (ti.m_fMoveTime < 0.4f)
                    {
                        if (ti.m_bTargetMove)
                        {
                            // Example: 0.1 s left gives 1 - 0.1/0.4 = 0.75 of the way. Half the
                            // size is subtracted because start and target are centres. Font scale
                            // falls from 1 toward a floor of 0.2, here 0.25.
                            Vector2 vecLerp = Vector2.Lerp(ti.m_vStartPos, ti.m_vTargetPos, 1.0f - ti.m_fMoveTime / 0.4f);
                            ti.m_txtTips.SetWorldPosition(vecLerp.x - ti.m_txtTips.m_fWidth / 2.0f, vecLerp.y - ti.m_txtTips.m_fHeight / 2.0f);

                            ti.m_txtTips.SetFontScale(Mathf.Max(ti.m_fMoveTime / 0.4f, 0.2f));
                        }
                        else
                        {
                            // Position and alpha share one factor, so the tip is fully transparent
                            // when it reaches the target.
                            float lerp = 1.0f - ti.m_fMoveTime / 0.4f;
                            Vector2 vecLerp = Vector2.Lerp(ti.m_vStartPos, ti.m_vTargetPos, lerp);
                            ti.m_txtTips.SetWorldPosition(vecLerp.x, vecLerp.y);
                            ti.m_txtTips.SetAlpha(1.0f - lerp);
                        }
                    }
                }
                else
                {
                    ti.m_fDelayTime -= Time.deltaTime;
                    // Movement begins on the frame after the delay goes negative.
                    ti.m_bMove = ti.m_fDelayTime < 0.0f;
                }
            }
            if (m_listTips.Count == 0)
            {
                IGameUI<UIMessageListQiangHua>.Close(false);
            }
        }
        else
        {
            IGameUI<UIMessageListQiangHua>.Close(false);
        }
    }

    internal void ShowList(List<string> strTips, List<Vector2> listPos = null,
        List<UIManager.UICallBackDelegate> listCallBack = null)
    {
        // An empty batch is ignored and existing tips are kept.
        if (strTips.Count < 1) return;

        // 检测
        bool bCheck = false;
        // If any current tip contains one of the four GAIZHAO strings, new tips are appended after
        // it. Otherwise current tips are stopped, running their callbacks, and the list is cleared
        // first.
        for (var i = 0; i < m_listTips.Count; i++)
        {
            if (m_listTips[i].m_txtTips.m_strText.Contains(StringManager.GetString("GAIZHAO_TIPS1"))
                || m_listTips[i].m_txtTips.m_strText.Contains(StringManager.GetString("GAIZHAO_TIPS2"))
            || m_listTips[i].m_txtTips.m_strText.Contains(StringManager.GetString("GAIZHAO_TIPS3"))
            || m_listTips[i].m_txtTips.m_strText.Contains(StringManager.GetString("GAIZHAO_TIPS4")))
            {
                bCheck = true;
                break;
            }
        }
        if (!bCheck)
        {
            StopMoveTips();
            m_listTips.Clear();
        }

        for (int i = 0; i < strTips.Count; i++)
        {
            // The slot index equals the current count; at 10 the remaining strings are dropped,
            // and the callback meant for the last string is never attached.
            int newIndex = m_listTips.Count;
            if (newIndex >= 10) return;

            UIText tip = (UIText)m_uiPanel.GetObject("txt_list_tips" + newIndex, UIObject.UIObjectType.Text);
            tip.SetText(strTips[i]);
            tip.m_bAlphaComplete = false;

            ListTipsItem item = new ListTipsItem();
            item.m_txtTips = tip;
            item.m_txtTips.GetWorldPosition(out item.m_vStartPos.x, out item.m_vStartPos.y);

            // A non-zero target switches to fly mode, and the start is shifted to the slot's
            // centre to match OnUpdate.
            if (listPos != null && listPos.Count > i && listPos[i] != Vector2.zero)
            {
                item.m_bTargetMove = true;
                item.m_vStartPos.x += item.m_txtTips.m_Rect.GetWidth() / 2.0f;
                item.m_vStartPos.y += item.m_txtTips.m_Rect.GetHeight() / 2.0f;
                item.m_vTargetPos = listPos[i];
            }
            else
            {
                item.m_bTargetMove = false;
                item.m_vTargetPos = new Vector2(tip.m_fInitX, tip.m_fInitY - 100.0f);
            }
            // Only the first callback is used, and it goes on the last tip of the batch.
            if (i == strTips.Count - 1 && listCallBack != null && listCallBack.Count > 0)
            {
                item.m_OverCallBack = listCallBack[0];
            }
            m_listTips.Add(item);
        }
    }

    internal void ShowList(string strMsg)
    {
        var l = new List<string>(){strMsg};
        ShowList(l, null, null);
    }

    /// <summary>
    /// Runs each callback once and nulls it, then blanks the text and restores alpha so the slot
    /// can be reused.
    /// </summary>
    internal void StopMoveTips()
    {
        for (int i = 0; i < m_listTips.Count; i++)
        {
            if (m_listTips[i].m_OverCallBack != null)
            {
                m_listTips[i].m_OverCallBack();
                m_listTips[i].m_OverCallBack = null;
            }
            m_listTips[i].m_txtTips.SetText("");
            m_listTips[i].m_txtTips.SetAlpha(1.0f);
        }
        m_listTips.Clear();
    }

}
