/*
 * Runs the explore screen: it lays out reward ("enc") and battle event icons inside a circular
 * background and draws dotted lines from each reward to the battles that lock it. ShowEvent
 * rebuilds every icon, line and effect clone from SuiLuanManager's event lists; with a scan it
 * hides them while OnUpdate plays the scan, then a pop effect, then reveals them. Icon positions
 * are kept in a static table keyed by event kind and id, so unchanged events keep their place
 * between refreshes. Clones are found again only by name prefix, so those prefixes tie creation,
 * reveal and cleanup together.
 */
using UnityEngine;
using System.Collections.Generic;

class UISuiLuanExplore : IGameUI<UISuiLuanExplore>
{
    /// <summary>
    /// Seconds the scan runs; clicks are disabled for this whole time.
    /// </summary>
    const float SCAN_TIME_INTERVAL = 4f;
    /// <summary>
    /// Seconds the pop effect is shown before the hidden icons appear.
    /// </summary>
    const float POP_TIME_INTERVAL = 0.4f;

    UIPanel m_uiPanel = null;

    UIImage m_imgBanYuan = null;
    UIImage m_imgBaseLine = null;
    UIImage m_imgBaseEvent = null;
    UIObject3D m_effectEvent = null;
    UIObject3D m_effectScan = null;
    UIImage m_imgCostDiamond = null;
    UIText m_txtBtnExplore = null;
    UIText m_txtHasTimes = null;
    UIText m_txtCostDiamond = null;
    List<UIImage> m_imgLines = new List<UIImage>();
    List<UIImage> m_imgEvents = new List<UIImage>();
    /// <summary>
    /// Static, so it outlives this panel and keeps positions when the screen is closed and
    /// reopened; keys are "e_"+id for rewards and "f_"+id for battles so equal ids of the two kinds
    /// cannot collide.
    /// </summary>
    static System.Collections.Hashtable m_listEventPos = new System.Collections.Hashtable();

    float m_fRadius = 1f;
    float m_fEventWidth = 1f;
    float m_fScanTime = 0;
    float m_fPopTime = 0f;
    UIRect m_LinePreUVRect = new UIRect();

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_explore.xml");
        m_uiPanel.SetCallBack("btn_close", OnClickClose, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_explore", OnClickExplore, UIObject.UIObjectType.TypeMax, null);
        m_uiPanel.SetCallBack("btn_help", OnClickHelp, UIObject.UIObjectType.TypeMax, null);

        m_imgBanYuan = (UIImage)m_uiPanel.GetObject("img_bg_yuan", UIObject.UIObjectType.Image);
        m_imgBaseLine = (UIImage)m_uiPanel.GetObject("img_line", UIObject.UIObjectType.Image);
        m_imgBaseEvent = (UIImage)m_uiPanel.GetObject("img_event", UIObject.UIObjectType.Image);

        // These are clone templates only; each clone is made visible or hidden on its own.
        m_imgBaseLine.SetVisible(false);
        m_imgBaseEvent.SetVisible(false);

        m_effectEvent = (UIObject3D)m_uiPanel.GetObject("effect_event", UIObject.UIObjectType.Object3D);
        m_effectScan = (UIObject3D)m_uiPanel.GetObject("effect_scan", UIObject.UIObjectType.Object3D);

        // Placement radius is 35% of the background width, e.g. a width of 600 gives icons within
        // 210 of the centre.
        m_fRadius = (m_imgBanYuan.m_fInitWidth * 0.35f);
        m_fEventWidth = m_imgBaseEvent.m_fInitWidth;
        m_LinePreUVRect.SetRect(m_imgBaseLine.m_Render.m_rcUV);

        m_imgCostDiamond = (UIImage)m_uiPanel.GetObject("img_diamond", UIObject.UIObjectType.Image);
        m_txtBtnExplore = (UIText)m_uiPanel.GetObject("txt_explore", UIObject.UIObjectType.Text);
        m_txtHasTimes = (UIText)m_uiPanel.GetObject("txt_has_times", UIObject.UIObjectType.Text);
        m_txtCostDiamond = (UIText)m_uiPanel.GetObject("txt_diamond", UIObject.UIObjectType.Text);


        List<UIMoneyInfoList.MoneyType> types = new List<UIMoneyInfoList.MoneyType>();
        types.Add(UIMoneyInfoList.MoneyType.E_VIPNAME);
        types.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        types.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        types.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(types, 200);

        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // Sends the initial request; OnVipChange sends the same request again.
        SuiLuanManager.SendTSXYMsg();

        RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);
        RegEvent(EventManager.EventType.VIP, OnVipChange);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();

        //返回的时候更新 能量和金钱
        if (IGameUI<UISuiLuan>.Instance(false) != null)
        {
            // Hands the shared money bar back to the parent screen, since OnCreate re-parented it
            // to this panel.
            IGameUI<UISuiLuan>.Instance(false).OpenMoneyList();
        }
    }

    internal override void OnUpdate()
    {
        if (m_fScanTime > 0f)
        {
            m_fScanTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fScanTime < 0f)
            {
                m_effectScan.Destroy();
            }
            // The m_fPopTime check makes this fire once per scan: the pop timer is set to 0.4 here
            // and has run out only after the scan timer has dropped below zero, when this block no
            // longer runs.
            if (m_fScanTime < 0.3f && m_fPopTime <= 0)
            {
                m_fPopTime = POP_TIME_INTERVAL;
                for (int iobj = 0; iobj < m_imgEvents.Count; iobj++)
                {
                    UIObject3D ob = (UIObject3D)m_uiPanel.m_ObjectCollection.CloneObject(m_effectEvent, "effect_event_" + iobj);
                    ob.SetPosition(m_imgEvents[iobj].m_Rect.m_fLeft, m_imgEvents[iobj].m_Rect.m_fTop);
                    ob.LoadUIEffect(275, 0);
                }
            }
        }

        // Input stays blocked until the scan countdown has reached zero.
        UIManager.m_bUIClickEnable = (m_fScanTime <= 0);

        if (m_fPopTime > 0f)
        {
            m_fPopTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fPopTime < 0)
            {
                AudioManager.Play("audio/yinxiao_wupin.wav.audio");
                // Walks backwards so RemoveAt does not skip the next entry.
                for (int iobj = m_uiPanel.m_ObjectCollection.m_ListObject.Count-1; iobj >= 0; iobj--)
                {
                    UIObject ob = m_uiPanel.m_ObjectCollection.m_ListObject[iobj];
                    if (ob.m_strName.Contains("effect_event_"))
                    {
                        ob.Destroy();
                        m_uiPanel.m_ObjectCollection.m_ListObject.RemoveAt(iobj);
                    }
                    if (ob.m_strName.Contains("img_event_enc_") || ob.m_strName.Contains("img_event_battle_") || ob.m_strName.Contains("img_line_"))
                    {
                        ob.SetVisible(true);
                    }
                }
                // Adds the state effects only now, because ShowEvent skips them during a scan.
                AddEventState();
            }

        }
    }

    void OnMoneyChange()
    {
        ShowCost();
    }

    void OnVipChange()
    {
        SuiLuanManager.SendTSXYMsg();
    }

    void OnClickClose()
    {
        IGameUI<UISuiLuanExplore>.Close(false);
    }

    void OnClickExplore()
    {
        AudioManager.Play("audio/yinxiao_xuli_qiang.wav.audio");
        // With no tries left: too few diamonds opens the item list, zero purchases left shows the
        // VIP message, otherwise a try is bought.
        if (SuiLuanManager.m_nTSXYCount == 0)
        {
            if (SuiLuanManager.m_nTSXYBuyCost > RoleInfo.m_uDiamond)
            {
               PayManager.RequestItemList();
               return;
            }
            if (SuiLuanManager.m_nTSXYBuyCount == 0)
            {
                PayManager.ShowChargeBox(StringManager.GetString("VIPLEVEL_BUZU"));
                return;
            }
            SuiLuanManager.SendTSXYBuyCountMsg();
        }
        else
            SuiLuanManager.SendTSXYExploreMsg();
    }

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.SUILUAN_EXPLORE);
    }

    /// <summary>
    /// The sender's m_UserData holds the event id that ShowEvent stored on the clicked icon.
    /// </summary>
    void OnClickFight()
    {
        if (UIManager.m_pSender != null)
        {
            uint id = (uint)UIManager.m_pSender.m_UserData;
            IGameUI<UISuiLuanExploreFight>.Instance(true).ShowFight(id);
        }
    }

    void OnClickEnc()
    {
        if (UIManager.m_pSender != null)
        {
            uint id = (uint)UIManager.m_pSender.m_UserData;
            TSXYEncEvent Data = SuiLuanManager.GetTSXYEncEvent(id);
            if (Data != null)
            {
                // Rewards still locked by an unclaimed battle only show a tip.
                if (CheckCanGetReward(Data))
                {
					IGameUI<UISuiLuanExploreReward>.Instance(true).ShowReward(id);
                }
                else
                {
                    TipsManage.ShowTips(StringManager.GetString("TSXY_GET_ENC_LIMIT"));
                }
            }
        }
    }

    internal void ShowEvent(bool bScan = false)
    {
        if (bScan)
        {
            // A scan discards all saved positions so every icon is rolled again.
            m_listEventPos.Clear();
            m_effectScan.LoadUIEffect(276, 0);
            m_fScanTime = SCAN_TIME_INTERVAL;
        }

        ShowCost();

        // Removes the clones of the previous pass by name prefix, backwards so RemoveAt does not
        // skip entries; m_imgEvents is cleared after it so RandEventPos only checks icons from
        // this pass.
        for (int iobj = m_uiPanel.m_ObjectCollection.m_ListObject.Count - 1; iobj >= 0; iobj--)
        {
            UIObject ob = m_uiPanel.m_ObjectCollection.m_ListObject[iobj];
            if (ob.m_strName.Contains("img_event_enc_") || ob.m_strName.Contains("img_event_battle_") || ob.m_strName.Contains("img_line_") || ob.m_strName.Contains("effect_event_"))
            {
                ob.Destroy();
                m_uiPanel.m_ObjectCollection.m_ListObject.RemoveAt(iobj);
            }
        }
        m_imgEvents.Clear();

        for (int ish = 0; ish < SuiLuanManager.m_TSXYEncEvent.Count; ish++)
        {
            TSXYEncEvent data = SuiLuanManager.m_TSXYEncEvent[ish];
            if (data.AlreadyGet == false)
            {
                Vector2 pos = GetPrePos("e_" + data.id);
                // A zero vector means no saved position, so the icon gets a random spot that is
                // stored for later passes.
                if (bScan || pos == Vector2.zero)
                {
                    pos = RandEventPos();
                    m_listEventPos.Add("e_" + data.id, pos);
                }
                UIImage img = (UIImage)m_uiPanel.m_ObjectCollection.CloneObject(m_imgBaseEvent, "img_event_enc_" + ish);
                img.SetPosition(pos.x, pos.y);
                img.Load(GetEventIcon(2, data.Type, CheckCanGetReward(data)));
                img.m_pCallBack = OnClickEnc;
                img.m_UserData = data.id;
                // During a scan icons stay hidden until OnUpdate reveals all clones whose names
                // start with these prefixes.
                img.SetVisible(!bScan);
                m_imgEvents.Add(img);
            }
        }

        for (int ish = 0; ish < SuiLuanManager.m_TSXYBattleEvent.Count; ish++)
        {
            TSXYfightEvent data = SuiLuanManager.m_TSXYBattleEvent[ish];
            if (data.AlreadyGet == false)
            {
                Vector2 pos = GetPrePos("f_" + data.id);
                if (bScan || pos == Vector2.zero)
                {
                    pos = RandEventPos();
                    m_listEventPos.Add("f_" + data.id, pos);
                }
                UIImage img = (UIImage)m_uiPanel.m_ObjectCollection.CloneObject(m_imgBaseEvent, "img_event_battle_" + ish);
                img.SetPosition(pos.x, pos.y);
                img.Load(GetEventIcon(1, data.Type, false));
                img.m_pCallBack = OnClickFight;
                img.m_UserData = data.id;
                img.SetVisible(!bScan);
                m_imgEvents.Add(img);
            }
        }

        // For each reward icon, every id in its locklist that matches a shown battle icon gets a
        // line from the reward to that battle; claimed battles have no icon and get no line.
        for (int ish = 0; ish < m_imgEvents.Count; ish++)
        {
            if (m_imgEvents[ish].m_strName.Contains("img_event_enc_"))
            {
                uint encid = (uint)m_imgEvents[ish].m_UserData;
                TSXYEncEvent data = SuiLuanManager.GetTSXYEncEvent(encid);
                if (data != null)
                {
                    for (int ilock = 0; ilock < data.locklist.Count; ilock++)
                    {
                        for (int iv = 0; iv < m_imgEvents.Count; iv++)
                        {
                            if (m_imgEvents[iv].m_strName.Contains("img_event_battle_"))
                            {
                                uint bid = (uint)m_imgEvents[iv].m_UserData;
                                if (bid == data.locklist[ilock])
                                {
                                    AddLine(m_imgEvents[ish], m_imgEvents[iv], bScan);
                                }
                            }
                        }
                    }
                }
            }
        }

        if (!bScan)
        {
            AddEventState();
        }

        // Sorts so the new clones draw in the right order, then the panel mesh is rebuilt.
        m_uiPanel.m_ObjectCollection.SortObject();
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void ShowCost()
    {
        m_txtHasTimes.SetText(string.Format(StringManager.GetString("TSXY_HAS_TIMES"), SuiLuanManager.m_nTSXYCount));
        if (SuiLuanManager.m_nTSXYCount != 0)
        {
            m_txtCostDiamond.SetVisible(false);
            m_imgCostDiamond.SetVisible(false);
            m_txtBtnExplore.SetText(StringManager.GetString("TSXY_SCAN"));
        }
        else
        {
            m_txtCostDiamond.SetVisible(true);
            m_imgCostDiamond.SetVisible(true);
            // One colour prefix marks a cost higher than the player's diamonds, the other an
            // affordable one.
            string strcolor = SuiLuanManager.m_nTSXYBuyCost > RoleInfo.m_uDiamond ? "#cdc4242" : "#c66cd00";
            m_txtCostDiamond.SetText(strcolor + SuiLuanManager.m_nTSXYBuyCost);
            m_txtBtnExplore.SetText(StringManager.GetString("TSXY_BUY_TIMES"));
        }
    }

    /// <summary>
    /// Picks a random point in the circle around the background centre. It rolls again whenever the
    /// point lies within one event width of an icon already placed in this pass, up to 50 times;
    /// after that the last point is kept even if it overlaps. The distance is measured between
    /// top-left corners, since icons are positioned by their corner.
    /// </summary>
    Vector2 RandEventPos(int nTry = 0)
    {
        Vector2 v = Random.insideUnitCircle * m_fRadius;
        // Moves the point from a circle around the origin to one around the background's centre.
        v.x += m_imgBanYuan.m_Rect.m_fLeft + m_imgBanYuan.m_fInitWidth * 0.5f;
        v.y += m_imgBanYuan.m_Rect.m_fTop + m_imgBanYuan.m_fInitHeight * 0.5f;
        for (int iobj = 0; iobj < m_imgEvents.Count; iobj++)
        {
            Vector2 v1 = new Vector2(m_imgEvents[iobj].m_Rect.m_fLeft, m_imgEvents[iobj].m_Rect.m_fTop);
            if (Vector2.Distance(v, v1) < m_fEventWidth && nTry < 50)
            {
                return RandEventPos(nTry + 1);
            }
        }
        return v;
    }

    /// <summary>
    /// Tiles clones of the base line image between the two icon centres, each rotated to the slope;
    /// with a length of 250 and a base width of 100, scale is 2.5, so three pieces are centred at
    /// 0.2, 0.6 and 1.0 of the length (50, 150, 250).
    /// </summary>
    void AddLine(UIImage imgStart, UIImage imgEnd, bool bScan)
    {
        Vector2 vs = new Vector2(imgStart.m_Rect.m_fLeft + imgStart.m_fInitWidth * 0.5f, imgStart.m_Rect.m_fTop + imgStart.m_fInitHeight * 0.5f);
        Vector2 ve = new Vector2(imgEnd.m_Rect.m_fLeft + imgEnd.m_fInitWidth * 0.5f, imgEnd.m_Rect.m_fTop + imgEnd.m_fInitHeight * 0.5f);
        Vector2 v = (ve - vs).normalized;
        // Converts the arctangent from radians to degrees; Atan gives the same angle for opposite
        // directions, which a straight tiled line does not need to tell apart.
        float angle = 57.29578f * Mathf.Atan((ve.y - vs.y) / (ve.x - vs.x));
        float lenth = Vector2.Distance(vs, ve);
        float scale = lenth / m_imgBaseLine.m_fInitWidth;
        float isize = scale;

        while (isize > 0f)
        {
            // Names use the running count of m_imgLines, which only grows, so each line piece gets
            // a new index.
            UIImage img = (UIImage)m_uiPanel.m_ObjectCollection.CloneObject(m_imgBaseLine, "img_line_" + m_imgLines.Count);
            m_imgLines.Add(img);
            float ipos = (scale - isize + 0.5f) / scale;
            Vector2 vpos = vs + ipos * lenth * v;
            img.SetPosition(vpos.x - img.m_fInitWidth * 0.5f, vpos.y - img.m_fInitHeight * 0.5f);
            img.SetMatrix(angle, 1f, 1f, 0, 0, 0, 0);
            img.SetVisible(!bScan);
            isize -= 1;
        }
    }

    Vector2 GetPrePos(string strKey)
    {
        if (m_listEventPos.ContainsKey(strKey))
        {
            return (Vector2)m_listEventPos[strKey];
        }
        return Vector2.zero;
    }

    /// <summary>
    /// Callers pass 1 for battles and 2 for rewards; an unknown kind or type keeps the default
    /// icon, and the suffix "1" or "0" marks whether the reward can be taken, e.g. (2, 1, true)
    /// gives "slts_yuzhoulaji1"; battles always get "0".
    /// </summary>
    string GetEventIcon(uint nEventType, uint nType, bool bCanGet)
    {
        string strIcon = "slts_wenhao";
        if (1 == nEventType)
        {
            if (1 == nType)
                strIcon = "slts_maoxianzhe";
            else if (2 == nType)
                strIcon = "slts_haidao";
            else if (3 == nType)
                strIcon = "slts_toumu";
        }
        else if (2 == nEventType)
        {
            if (1 == nType)
                strIcon = "slts_yuzhoulaji";
            else if (2 == nType)
                strIcon = "slts_gudaiyiwu";
        }
        if (bCanGet == true)
            strIcon += "1";
        else
            strIcon += "0";
        return strIcon;
    }

    /// <summary>
    /// True when every battle in the locklist is either unknown to SuiLuanManager or already
    /// claimed; an empty locklist gives true.
    /// </summary>
    bool CheckCanGetReward(TSXYEncEvent eventData)
    {
        bool bcanget = true;
        for (int ilock = 0; ilock < eventData.locklist.Count; ilock++)
        {
            TSXYfightEvent fightData = SuiLuanManager.GetTSXYBattleEvent(eventData.locklist[ilock]);
            if (fightData != null && fightData.AlreadyGet == false)
            {
                bcanget = false;
                break;
            }
        }
        return bcanget;
    }

    /// <summary>
    /// Battle icons always get a highlight effect, reward icons only once they can be claimed; the
    /// "effect_event_" names let the next ShowEvent remove them.
    /// </summary>
    void AddEventState()
    {
        for (int ish = 0; ish < m_imgEvents.Count; ish++)
        {
            bool bshow = false;
            if (m_imgEvents[ish].m_strName.Contains("img_event_enc_"))
            {
                uint id = (uint)m_imgEvents[ish].m_UserData;
                TSXYEncEvent eventdata = SuiLuanManager.GetTSXYEncEvent(id);
                if (eventdata != null && CheckCanGetReward(eventdata))
                {
                    bshow = true;
                }
            }
            else if (m_imgEvents[ish].m_strName.Contains("img_event_battle_"))
            {
                bshow = true;
            }

            if (bshow)
            {
                UIObject3D ob = (UIObject3D)m_uiPanel.m_ObjectCollection.CloneObject(m_effectEvent, "effect_event_" + ish);
                ob.SetPosition(m_imgEvents[ish].m_Rect.m_fLeft, m_imgEvents[ish].m_Rect.m_fTop);
                ob.LoadUIEffect(277, 0);
            }
        }

    }
}
