/*
 * Builds a read-only activity panel. OnCreate loads the layout, wires the close button, writes a
 * start-to-end server-time range into the time text and then fills the list, while OnDestroy
 * releases the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIActivityFZDH : IGameUI<UIActivityFZDH>
{

        protected override void OnCreate()
        {
            m_uiPanel =  UIManager.CreatePanel("ui/uifzdhactivity.xml");
            m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(OnClickClose), UIObject.UIObjectType.TypeMax, null);
            
            // m_list must be assigned before ShowUI runs below, because ShowUI adds its rows to
            // it.
            m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);

            UIText text = (UIText)m_uiPanel.GetObject("huodongtime", UIObject.UIObjectType.Text);
            // Start and end times are fixed offsets turned into server time, and each is given a
            // colour tag before the date text.
            double htime = 18000000;
            string str = "";
            TimeSpan t3 = RoleInfo.getServerTimeSpan(htime);
            // The span's ticks are counted from DateTime's minimum value, so the date shown is the
            // server span measured from that point.
            DateTime Dhtiems = new DateTime(t3.Ticks);
            string stime = GameCommon.ChangeDateTimeToString(Dhtiems);
            str += "#c49ec33" + stime;

            htime = 19000000;
            t3 = RoleInfo.getServerTimeSpan(htime);
            Dhtiems = new DateTime(t3.Ticks);
            stime = GameCommon.ChangeDateTimeToString(Dhtiems);
            // A dash joins start and end, and the colour tag is repeated so the end time gets its
            // own colour.
            str += "—#c49ec33" + stime;

            text.SetText(str);
            ShowUI();
            
        }
        protected override void OnDestroy()
        {
            m_uiPanel.Destroy();
        }
        internal override void OnUpdate()
        {
        }

        /// <summary>
        /// Always five blank rows; no data is bound to them.
        /// </summary>
        void ShowUI()
        {
            UIList.Element le = null;
            for (int i = 0; i < 5; i++)
            {
                le = m_list.AddLine(0, false);              
            }
            // Resizing follows all five rows, and the entry animation starts on the next frame.
            m_list.AdjustSize();
            m_list.ResetAnim(5000.0f, GameRoot.m_uGameFrame + 1);
        }

        void OnClickClose()
        {
            IGameUI<UIActivityFZDH>.Close(true);
        }

        UIPanel m_uiPanel = null;
        UIList m_list = null;
}
