/*
 * Shows a six-slot team screen that rates the whole team against a level-based table value and,
 * for the selected slot, lists improvement entries with progress bars and go-to buttons. OnCreate
 * caches the widgets and calls BindUI, which reads the formation into m_partnerlist by slot index
 * and wires the click delegates. OnClickHead then fills the name, power and bar, and calls
 * ShowList, which refreshes m_roleEquipInfo through UpdateEquipInfo before ShowProgress computes
 * each entry from m_curIdx and that shared equipment state. Go-to clicks pass through OnToJump to
 * partner, equipment, fabao or qiling screens. Some of those call back into this screen through
 * OnShangzZhenBack, OnClickHead, or SetWearUUID followed by OnPartnerChange, while OnUpdate runs
 * every frame to enlarge a pressed head frame.
 */
using UnityEngine;
using System.Collections.Generic;
internal class UIIWillBeStrong : IGameUI<UIIWillBeStrong>
{
    /// <summary>
    /// Set only when OnButtonZhuangBeiType sends the player to the equip screen, and read by
    /// OnPartnerChange to pick the upgrade screen. Until the first assignment it holds the enum's
    /// zero member, STRONG_ZHUANGBEI_ZHUANGBEI_0.
    /// </summary>
    private STRONG_ZHUANGBEI m_equipOperateType;
    /// <summary>
    /// Number of recommend markers shown in the current ShowList rebuild. ShowProgress raises it
    /// only while it is below 2, and ShowList resets it to 0 before each rebuild.
    /// </summary>
    private int m_curTjImgNum = 0;
    /// <summary>
    /// Slot to reselect after returning from the join-formation screen.
    /// </summary>
    private int m_szBackIdx = 0; //神装返回后，自动定位当前上装的人
    /// <summary>
    /// Created from the layout in OnCreate. Every widget field below is fetched from it, and
    /// OnDestroy destroys it.
    /// </summary>
    private UIPanel m_uiPanel = null;
    /// <summary>
    /// The six per-slot arrays are indexed by slot 0 to 5 and filled in OnCreate from widgets named
    /// with the slot digit as a suffix, e.g. headimg3 and kuangimg3 for slot 3.
    /// </summary>
    private UIIcon[] m_headIcons = new UIIcon[6];
    private UIImage[] m_headKuangs = new UIImage[6];
    private UIImage[] m_bgImgs = new UIImage[6];
    private UIObject3D[] m_addEfcs = new UIObject3D[6];
    private UIRect[] m_headImgRects = new UIRect[6];
    private UIText m_roleName = null;
    private UIText m_curPower = null;
    private UIText m_tjPower = null;
    private UIProgress m_zlPro = null;
    private UIList m_list = null;
    private UIImage m_pingjiadengji = null;
    /// <summary>
    /// Uuid of the partner whose list OnClickHead built most recently.
    /// </summary>
    private string m_strCurPartnerUUID = "";

    /// <summary>
    /// BindUI rebuilds this list with one entry per slot up to the last filled slot. Empty slots in
    /// between are null, and trailing empty slots add nothing, so Count can be below 6. For
    /// example, slots 0 and 2 filled gives [p0, null, p2] with Count 3.
    /// </summary>
    internal List<RolePartner.PartnerItem> m_partnerlist = new List<RolePartner.PartnerItem>();
    /// <summary>
    /// Starts at -1 so the first OnClickHead is never skipped as a repeat.
    /// </summary>
    internal int m_curIdx = -1;    //当前选择第几位的logo
    /// <summary>
    /// Kept between selections. UpdateEquipInfo overwrites only the position types present in the
    /// current slot's formation data.
    /// </summary>
    RoleEquipInfo m_roleEquipInfo = new RoleEquipInfo();

    /// <summary>
    /// Registers the PartnerChange handler, loads the panel, caches the widgets, binds the slots
    /// and finally sets the team grade. BindUI has to run before the grade loop because that loop
    /// reads the m_partnerlist that BindUI fills.
    /// </summary>
    protected override void OnCreate()
    {
        //装备刷新事件
        RegEvent(EventManager.EventType.PartnerChange, OnPartnerChange);

        m_uiPanel = UIManager.CreatePanel("ui/iwillbestrong.xml");
        m_uiPanel.m_bEventInRect = false;

        // Each widget is looked up by its layout name and cast to the expected class.
        m_roleName = (UIText)m_uiPanel.GetObject("nametxt", UIObject.UIObjectType.Text);
        m_curPower = (UIText)m_uiPanel.GetObject("curpower", UIObject.UIObjectType.Text);
        m_tjPower = (UIText)m_uiPanel.GetObject("tjzltext", UIObject.UIObjectType.Text);
        m_zlPro = (UIProgress)m_uiPanel.GetObject("zlprogress", UIObject.UIObjectType.Progress);
        m_list = (UIList)m_uiPanel.GetObject("elist", UIObject.UIObjectType.List);
        m_pingjiadengji = (UIImage)m_uiPanel.GetObject("pingjiadengji", UIObject.UIObjectType.Image);
        // Fetches the per-slot widgets by name, so the layout has to provide every suffix from 0
        // to 5.
        for (int i = 0; i < 6; ++i)
        {
            m_headIcons[i] = (UIIcon)m_uiPanel.GetObject("headimg" + i.ToString(), UIObject.UIObjectType.Icon);
            m_headKuangs[i] = (UIImage)m_uiPanel.GetObject("kuangimg" + i.ToString(), UIObject.UIObjectType.Image);
            // Keeps a copy of the frame's original bounds. OnUpdate rebuilds the rect from this
            // copy every frame, so the 5-pixel enlargement never piles up.
            m_headImgRects[i] = new UIRect();
            // The rect is copied field by field into a new UIRect, not held by reference.
            m_headImgRects[i].m_fBottom = m_headKuangs[i].m_Rect.m_fBottom;
            m_headImgRects[i].m_fLeft = m_headKuangs[i].m_Rect.m_fLeft;
            m_headImgRects[i].m_fRight = m_headKuangs[i].m_Rect.m_fRight;
            m_headImgRects[i].m_fTop = m_headKuangs[i].m_Rect.m_fTop;
            m_bgImgs[i] = (UIImage)m_uiPanel.GetObject("bgimg" + i.ToString(), UIObject.UIObjectType.Image);
            m_addEfcs[i] = (UIObject3D)m_uiPanel.GetObject("effect_add" + i.ToString(), UIObject.UIObjectType.Object3D);
            // The add effect starts destroyed; BindUI reloads it only for open, empty slots.
            m_addEfcs[i].Destroy();
        }
        // Runs after the loop because BindUI reads every slot widget and destroys each add effect
        // again.
        BindUI();

        //评价等级
        float teamPower = RoleInfo.m_uFight;
        float dengjiPower = 0;
        // Every filled slot adds the same table value looked up by the player's level, so the
        // total is slot count times one value. E.g. 3 members at 10000 each gives 30000; a team
        // fight of 24000 then yields 0.8.
        for (int i = 0; i < m_partnerlist.Count; i++)
        {
            // Skips the null padding BindUI inserts, so only filled slots add to the target.
            if (m_partnerlist[i] == null) continue;
            //这里上的人一定有等级表的，算过了,主角的等级根据人物等级
            float zdl = StrengthConfig.GetTjZDL((int)RoleInfo.m_uLevel);
            dengjiPower += zdl;
        }
        // This ratio only picks a grade band in SetPJDJImg; it is never shown as a number.
        float teamBili = teamPower / dengjiPower;
        SetPJDJImg(teamBili);
    }

    /// <summary>
    /// Registered for the Update event by BindUI. Each frame it rebuilds each frame rect from the
    /// saved bounds, grown by 5 on every side while the head icon reports m_bClicked. For example,
    /// saved left 100 and top 50 become 95 and 45 while pressed and return to 100 and 50
    /// afterwards.
    /// </summary>
    void OnUpdate()
    {
        for (int i = 0; i < 6; i++)
        {
            // A fresh rect for each slot keeps m_headImgRects unmodified, so the bounds never
            // drift.
            UIRect newRect = new UIRect();
            if (m_headIcons[i].m_bClicked)
            {
                newRect.m_fLeft = m_headImgRects[i].m_fLeft - 5;
                newRect.m_fTop = m_headImgRects[i].m_fTop - 5;
                newRect.m_fRight = m_headImgRects[i].m_fRight + 5;
                newRect.m_fBottom = m_headImgRects[i].m_fBottom + 5;
            }
            else
            {
                newRect.m_fLeft = m_headImgRects[i].m_fLeft;
                newRect.m_fTop = m_headImgRects[i].m_fTop;
                newRect.m_fRight = m_headImgRects[i].m_fRight;
                newRect.m_fBottom = m_headImgRects[i].m_fBottom;
            }
            // Applied every frame for all six slots, including hidden or locked ones.
            m_headKuangs[i].m_Rect.SetRect(newRect);
        }
    }

    /// <summary>
    /// Rebuilds every slot from the formation data. It clears m_partnerlist, hides all heads and
    /// frames, then shows each slot as a filled head, a locked icon with its open level, or an open
    /// empty frame with the add effect. Called from OnCreate and OnShangzZhenBack. Because all
    /// callbacks are reset first, a slot that changed state keeps no handler from its earlier
    /// state.
    /// </summary>
    void BindUI()
    {
        m_partnerlist.Clear();
        for (int i = 0; i < 6; ++i)
        {
            //先disable一下，这样刷新的部分就能显示，不需要刷新的就不显示了
            m_headIcons[i].SetVisible(false);
            // Both handlers are cleared first, so only the branch taken below decides which widget
            // of the slot reacts to clicks.
            m_headIcons[i].m_pCallBack = null;
            m_headKuangs[i].SetVisible(false);
            m_headKuangs[i].m_pCallBack = null;
            m_addEfcs[i].Destroy();

            // A per-iteration copy; capturing i itself would give every delegate the final loop
            // value.
            int idx = i;
            // Every slot gets the head handler here; the locked branch clears it again later.
            m_headIcons[i].m_pCallBack = delegate ()
            {
                OnClickHead(idx);
            };

            // Each slot has its own limit text, which is shown only for locked slots.
            UIText limitTxt = (UIText)m_uiPanel.GetObject("limittxt" + i.ToString(), UIObject.UIObjectType.Text);

            // A null result means no formation entry for the slot: either locked by level or open
            // and empty.
            FormationManager.PlayerFormationData posdata = FormationManager.GetFormationPosData(i);
            // A non-null entry counts as open. Its text is hidden even when no partner is placed
            // there.
            if (posdata != null)
            {
                string uuid_other = posdata.GetPosData(FormationManager.FormationPosType.partner);
                // With formation data but no partner uuid, the slot stays fully hidden, gets no
                // add effect and no list entry, so m_partnerlist may end before this index.
                if (uuid_other != "")
                {
                    RolePartner.PartnerItem job_other = RolePartner.GetPlayerPartner(uuid_other);
                    // Empty slots before this one are padded with null, so the list index matches
                    // the slot index.
                    while (m_partnerlist.Count < i) m_partnerlist.Add(null);
                    m_partnerlist.Add(job_other);
                    // The frame image is chosen by partner quality, e.g. quality 3 loads
                    // zhenrong_headkuang3.
                    m_headKuangs[i].Load("zhenrong_headkuang" + job_other.m_Config.m_uQuality, false);
                    m_headIcons[i].Load(job_other.m_Config.m_strIcon);
                    m_headIcons[i].SetVisible(true);
                    m_headKuangs[i].SetVisible(true);
                }

                //有人的时候就隐藏框框内部的文字了
                limitTxt.SetVisible(false);
            }
            else
            {
                // Open level for the slot position, compared with the player's level just below.
                uint openLimit = GameCommon.GetPosOpenLevel(i);
                // Strictly greater means locked, so reaching the open level exactly opens the
                // slot. For example, open level 30 at player level 29 shows the locked icon, and
                // at level 30 it shows the empty frame.
                if (openLimit > RoleInfo.m_uLevel)
                {
                    m_headKuangs[i].SetVisible(false);
                    // The text joins the literal prefix, the open level and the localized
                    // OPEN_LEVEL string in that order.
                    limitTxt.SetText("#cd4cebe" + openLimit.ToString() + StringManager.GetString("OPEN_LEVEL"));
                    m_headIcons[i].Load("zhenrong_weikaiqi");
                    // A locked slot has its click handler removed, so tapping it does nothing.
                    m_headIcons[i].m_pCallBack = null;
                    m_headIcons[i].SetVisible(true);
                    limitTxt.SetVisible(true);
                }
                else
                {
                    limitTxt.SetVisible(false);
                    // An open empty slot hides its head icon, so only the frame and the add effect
                    // are visible and clickable.
                    m_headIcons[i].SetVisible(false);
                    m_addEfcs[i].LoadUIEffect(11, 0);
                    // Empty open slots always use the quality-0 frame image, whatever partner
                    // joins later.
                    m_headKuangs[i].Load("zhenrong_headkuang0", false);
                    // An open empty slot responds on its frame instead of its icon, which leads to
                    // the join-formation flow.
                    m_headKuangs[i].m_pCallBack = delegate ()
                    {
                        OnClickShangZhen(idx);
                    };
                    m_headKuangs[i].SetVisible(true);
                }
            }

        }
        // Unregistering first means a repeated BindUI call does not leave OnUpdate registered
        // twice for the Update event.
        EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
        RegEvent(EventManager.EventType.Update, OnUpdate);
    }

    /// <summary>
    /// Runs when the join-formation flow returns. It rebinds the slots and reselects the slot
    /// remembered in OnClickShangZhen. If m_curIdx already equals that slot, OnClickHead returns at
    /// once and the right side keeps its earlier content.
    /// </summary>
    internal void OnShangzZhenBack()
    {
        BindUI();
        OnClickHead(m_szBackIdx);

        //刷新战力值列表
        BeStrongManager.SendApplyZDLList();
    }

    /// <summary>
    /// Click handler on the frame of an open empty slot. It opens the change-partner screen only
    /// when some owned partner is not already in use, and otherwise shows a tip.
    /// </summary>
    void OnClickShangZhen(int idx)
    {
        if (CheckHasOtherPartner())
        {
            // The first call passes true; the calls after it pass false and set fields on that
            // same screen before OpenUI.
            IGameUI<UIChangePartner>.Instance(true); ;
            // The change screen takes a 1-based position.
            IGameUI<UIChangePartner>.Instance(false).m_curChangePartnerPos = (uint)(idx + 1);
            // The "up" operation asks the change screen to place a partner rather than swap one.
            IGameUI<UIChangePartner>.Instance(false).m_strOperation = "up";
            IGameUI<UIChangePartner>.Instance(false).OpenUI(0);
            PostInfo.Post(PostInfo.EPostType.HUOBAN_SHANGZHEN);

            // Remembered so OnShangzZhenBack can reselect this slot.
            m_szBackIdx = idx;
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("HAVE_NO_PARTNER"), 2, false);
        }
    }

    /// <summary>
    /// Scans every owned partner and asks FormationManager by config id whether it is in use.
    /// </summary>
    bool CheckHasOtherPartner()
    {
        foreach (RolePartner.PartnerItem partner in RolePartner.m_ListPartners)
        {
            // True as soon as any owned partner is not in use; an empty partner list gives false.
            if (!FormationManager.IfPartnerOnUse(partner.m_Config.m_uID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Loads nbq_headbg1 behind the selected slot and nbq_headbg0 behind the other five. An index
    /// outside 0 to 5 leaves all six on nbq_headbg0.
    /// </summary>
    void UpdateBtnState(int idx)
    {
        for (int i = 0; i < 6; ++i)
        {
            if (i == idx)
            {
                m_bgImgs[i].Load("nbq_headbg1", false);
            }
            else
            {
                m_bgImgs[i].Load("nbq_headbg0", false);
            }
        }
    }

    /// <summary>
    /// Only the panel is destroyed here.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// The selection entry point. Clicks call it, and so do OnShangzZhenBack and the close callback
    /// set in OnButtoHuoBanType. It moves the highlight and stores the index first, then fills the
    /// name, power, bar and entry list only for a filled slot.
    /// </summary>
    internal void OnClickHead(int idx)
    {
        //点击张三，点击另一个张三的时候，不做处理
        if (m_curIdx == idx)
        {
            return;
        }

        UpdateBtnState(idx);
        // Must be set before ShowList, because UpdateEquipInfo and ShowProgress read m_curIdx
        // rather than taking the index as an argument.
        m_curIdx = idx;
        // The parent screen's index is updated even for empty slots.
        IGameUI<UIBeStrong>.Instance(false).m_roleIdx = m_curIdx;

        // Empty slots only move the highlight.
        if (idx >= m_partnerlist.Count || m_partnerlist[idx] == null)
        {
            return;
        }
        else
        {
            // A partner whose uuid is empty also stops here, after the highlight has moved.
            string uuid_other = m_partnerlist[idx].uuid;
            if (uuid_other == "")
            {
                return;
            }

            // The partner is looked up again by uuid instead of using the list entry directly.
            RolePartner.PartnerItem job_other = RolePartner.GetPlayerPartner(uuid_other);
            // The name is prefixed with the color string for the partner's quality.
            m_roleName.SetText(GameCommon.GetQualityColor(job_other.m_Config.m_uQuality) + job_other.GetName());
            //把战斗力和等级加到最下面

            uint zhangliZhi = 0;
            //战力信息以及请求
            if (idx < BeStrongManager.m_zdllist.Count)
            {
                // The power list is indexed by slot; a slot past its end shows 0.
                zhangliZhi = BeStrongManager.m_zdllist[idx];
            }
            m_curPower.SetText(GameCommon.changeWan(zhangliZhi, 100));

            //查表把标准战力算出来
            uint tijiao_zhandouli = StrengthConfig.GetTjZDL((int)RoleInfo.m_uLevel - 1);//这个-1是为了跟人物等级想对应
            m_tjPower.SetText(GameCommon.changeWan(tijiao_zhandouli, 100));
            // E.g. 45000 against a recommended 60000 puts the bar at 0.75.
            float proNum = (float)zhangliZhi / tijiao_zhandouli;

            m_zlPro.SetValue(proNum);

            //神装开启判断
            bool isGuwuOpen = job_other.m_Config.m_uQuality >= 5;

            ShowList(uuid_other, isGuwuOpen);
            // Recorded only after the list is built; the early returns above leave the previous
            // value.
            m_strCurPartnerUUID = uuid_other;
        }
    }

    //刷新基础项的值
    internal void UpdateProInfo()
    {
        // Expects m_curIdx to point into m_partnerlist, as set by an earlier OnClickHead.
        if (m_partnerlist[m_curIdx] == null)
        {
            return;
        }
        string uuid_other = m_partnerlist[m_curIdx].uuid;
        if (uuid_other == "")
        {
            return;
        }

        RolePartner.PartnerItem job_other = RolePartner.GetPlayerPartner(uuid_other);
        uint zhangliZhi = 0;
        //战力信息以及请求
        if (m_curIdx < BeStrongManager.m_zdllist.Count)
        {
            zhangliZhi = BeStrongManager.m_zdllist[m_curIdx];
        }
        m_curPower.SetText(GameCommon.changeWan(zhangliZhi, 100));

        //查表把标准战力算出来
        uint tijiao_zhandouli = StrengthConfig.GetTjZDL((int)RoleInfo.m_uLevel - 1);//这个-1是为了跟人物等级想对应
        m_tjPower.SetText(GameCommon.changeWan(tijiao_zhandouli, 100));
        // Unclamped ratio of actual to recommended power.
        float proNum = (float)zhangliZhi / tijiao_zhandouli;

        m_zlPro.SetValue(proNum);
    }

    /// <summary>
    /// Maps the team-to-recommended ratio onto a grade image; a lower ratio loads a higher-numbered
    /// image. Each bound is inclusive, e.g. 0.8 falls in the &lt;= 0.85 band (nbq_dengji4), and
    /// anything above 2.99 gets nbq_dengji0.
    /// </summary>
    void SetPJDJImg(float num)
    {
        // The bands are tested from the lowest up, so the first bound that the value does not
        // exceed decides the image. For example, 1.5 skips the first three tests and loads
        // nbq_dengji2.
        if (num <= 0.5f)
        {
            m_pingjiadengji.Load("nbq_dengji5", false);
        }
        else if (num <= 0.85f)
        {
            m_pingjiadengji.Load("nbq_dengji4", false);
        }
        else if (num <= 0.99f)
        {
            m_pingjiadengji.Load("nbq_dengji3", false);
        }
        else if (num <= 1.99f)
        {
            m_pingjiadengji.Load("nbq_dengji2", false);
        }
        else if (num <= 2.99f)
        {
            m_pingjiadengji.Load("nbq_dengji1", false);
        }
        else
        {
            m_pingjiadengji.Load("nbq_dengji0", false);
        }
    }
    //未开启的放在后面
    List<StrengthConfig.StrengthData> SortOpenStrengthData(List<StrengthConfig.StrengthData> openStrengthData)
    {
        for (int i = openStrengthData.Count - 1; i >= 0; i--)
        {
            // No marker image is passed, so this call does not touch m_curTjImgNum. It reads
            // m_roleEquipInfo, so UpdateEquipInfo must have run first.
            float fNum = ShowProgress(openStrengthData[i].m_gotoId);
            if (fNum >= 1)
            {
                // Inserting at Count appends. The append happens before the removal so index i
                // still names the entry being moved. Entries with index below i keep their
                // positions, and those above i have already been visited.
                openStrengthData.Insert(openStrengthData.Count, openStrengthData[i]);
                openStrengthData.RemoveAt(i);
            }
        }
        return openStrengthData;
    }
    /// <summary>
    /// Rebuilds the entry list for a partner. It filters configured entries by quality and open
    /// limit, sorts finished ones last, then lays them out two per row, filling each cell with
    /// icon, title, go-to handlers and progress. The uuid argument only decides the slot-0
    /// exclusion; all progress values come from m_curIdx.
    /// </summary>
    void ShowList(string uuid, bool isGuwuOpen = true)
    {
        m_list.Clear();
        // Reset so each rebuild can again mark two unfinished entries.
        m_curTjImgNum = 0;

        // Must run before the sort below, because the equipment and fabao progress values read
        // m_roleEquipInfo.
        UpdateEquipInfo();
        List<StrengthConfig.StrengthData> sdlist = StrengthConfig.GetCommonIdList(1);
        List<StrengthConfig.StrengthData> openSDList = new List<StrengthConfig.StrengthData>();
        for (int i = 0; i < sdlist.Count; i++)
        {
            // Entries with define id 4 are only listed when OnClickHead found quality 5 or above.
            if (!isGuwuOpen && sdlist[i].m_defineid == 4) { continue; }

            // Entries whose limit id is not open are left out of both the sort and the layout.
            bool bIfOpen = OpenLimit.GetOpen(sdlist[i].m_limitId);
            if (bIfOpen)
            {
                //主角伙伴的第一页面是名人传，这里把它删掉
                if (uuid == m_partnerlist[0].uuid && sdlist[i].m_limitId == 3) { continue; }
                openSDList.Add(sdlist[i]);
            }
        }

        // After the sort, the unfinished entries come first. That order decides which two receive
        // the recommend marker.
        openSDList = SortOpenStrengthData(openSDList);
        int openCount = openSDList.Count;
        // Two entries per row. An odd count adds one row whose right half is hidden, e.g. 5
        // entries give 3 rows with 1 empty cell.
        int allCount = openCount / 2;
        bool needAddOtherList = false;
        if (openCount % 2 != 0)
        {
            needAddOtherList = true;
            allCount += 1;
        }
        // Runs through openSDList across both columns: the left cell takes the entry at endIdx,
        // the right cell the next one.
        int endIdx = 0;
        for (int i = 0; i < allCount; ++i)
        {
            //两个一起放进去
            UIList.Element element = m_list.AddLine(0, false, true);
            UIButton gotoButton0 = (UIButton)element.m_Collection.GetObject("gotobutton0");
            UIIcon icon0 = (UIIcon)element.m_Collection.GetObject("eicon0");
            UIText info0 = (UIText)element.m_Collection.GetObject("etext0");
            UIImage tjImg = (UIImage)element.m_Collection.GetObject("tuijian0");
            UIProgress pro0 = (UIProgress)element.m_Collection.GetObject("eprogress0");
            UIText proText0 = (UIText)element.m_Collection.GetObject("jdtext0");
            // Each cell carries four per-piece widgets for equipment and two for fabao. The switch
            // below hides the groups the entry does not use.
            UIImage[] jijia0 = new UIImage[4];
            UIText[] jijia0Text = new UIText[4];
            for (int k = 0; k < 4; k++)
            {
                jijia0[k] = (UIImage)element.m_Collection.GetObject("jijia0_" + k.ToString());
                jijia0Text[k] = (UIText)element.m_Collection.GetObject("jijia_jindu0_" + k.ToString());
            }
            UIImage[] nengyuan0 = new UIImage[2];
            UIText[] nengyuan0Text = new UIText[2];
            for (int k = 0; k < 2; k++)
            {
                nengyuan0[k] = (UIImage)element.m_Collection.GetObject("nengyuan0_" + k.ToString());
                nengyuan0Text[k] = (UIText)element.m_Collection.GetObject("ny_jindu0_" + k.ToString());
            }
            // The left cell always has an entry because each row starts at an entry that has not
            // been read yet.
            uint gotoIdx0 = openSDList[endIdx].m_gotoId;
            UIText[] tempProTexts0 = null;
            // Go-to ids 6 and 7 show four per-piece texts instead of the bar, 8 and 9 show two,
            // and all other ids use the single bar and text.
            switch (gotoIdx0)
            {
                case 6:
                case 7:
                    pro0.SetVisible(false);
                    proText0.SetVisible(false);
                    for (int k = 0; k < 2; k++)
                    {
                        nengyuan0[k].SetVisible(false);
                        nengyuan0Text[k].SetVisible(false);
                    }
                    // Passed to ShowProgress, which writes the four per-piece texts in the order
                    // weapon, body, girdle, head.
                    tempProTexts0 = jijia0Text;
                    break;
                case 8:
                case 9:
                    pro0.SetVisible(false);
                    proText0.SetVisible(false);
                    for (int k = 0; k < 4; k++)
                    {
                        jijia0[k].SetVisible(false);
                        jijia0Text[k].SetVisible(false);
                    }
                    // Passed to ShowProgress, which writes the attack fabao text into index 0 and
                    // the defense fabao text into index 1.
                    tempProTexts0 = nengyuan0Text;
                    break;
                default:
                    for (int k = 0; k < 4; k++)
                    {
                        jijia0[k].SetVisible(false);
                        jijia0Text[k].SetVisible(false);
                    }
                    for (int k = 0; k < 2; k++)
                    {
                        nengyuan0[k].SetVisible(false);
                        nengyuan0Text[k].SetVisible(false);
                    }
                    break;
            }

            icon0.Load(openSDList[endIdx].m_icon);
            info0.SetText(openSDList[endIdx].m_title);
            // Both the button and the icon jump with the id stored in this row's local, so each
            // delegate keeps its own value.
            gotoButton0.m_pCallBack = delegate ()
            {
                OnToJump(gotoIdx0);
            };
            icon0.m_pCallBack = delegate ()
            {
                OnToJump(gotoIdx0);
            };
            // Passing the marker image here lets ShowProgress mark up to two unfinished entries,
            // counted in list order across both columns.
            ShowProgress(gotoIdx0, pro0, proText0, tempProTexts0, tjImg);
            endIdx++;

            UIButton gotoButton1 = (UIButton)element.m_Collection.GetObject("gotobutton1");
            UIIcon icon1 = (UIIcon)element.m_Collection.GetObject("eicon1");
            UIText info1 = (UIText)element.m_Collection.GetObject("etext1");
            // The name background is fetched only for the right cell, where it is hidden along
            // with the rest on an odd last row.
            UIImage mzd1 = (UIImage)element.m_Collection.GetObject("mingzidi1");
            UIImage tjImg1 = (UIImage)element.m_Collection.GetObject("tuijian1");
            UIProgress pro1 = (UIProgress)element.m_Collection.GetObject("eprogress1");
            UIText proText1 = (UIText)element.m_Collection.GetObject("jdtext1");
            UIImage[] jijia1 = new UIImage[4];
            UIText[] jijia1Text = new UIText[4];
            for (int k = 0; k < 4; k++)
            {
                jijia1[k] = (UIImage)element.m_Collection.GetObject("jijia1_" + k.ToString());
                jijia1Text[k] = (UIText)element.m_Collection.GetObject("jijia_jindu1_" + k.ToString());
            }
            UIImage[] nengyuan1 = new UIImage[2];
            UIText[] nengyuan1Text = new UIText[2];
            for (int k = 0; k < 2; k++)
            {
                nengyuan1[k] = (UIImage)element.m_Collection.GetObject("nengyuan1_" + k.ToString());
                nengyuan1Text[k] = (UIText)element.m_Collection.GetObject("ny_jindu1_" + k.ToString());
            }
            // On the last row of an odd list the right-hand cell is hidden, and the break below
            // stops before it is read.
            if (needAddOtherList && i == (allCount - 1))
            {
                gotoButton1.SetVisible(false);
                info1.SetVisible(false);
                icon1.SetVisible(false);
                pro1.SetVisible(false);
                proText1.SetVisible(false);
                mzd1.SetVisible(false);
                tjImg1.SetVisible(false);
                for (int k = 0; k < 4; k++)
                {
                    jijia1Text[k].SetVisible(false);
                    jijia1[k].SetVisible(false);
                }
                for (int k = 0; k < 2; k++)
                {
                    nengyuan1[k].SetVisible(false);
                    nengyuan1Text[k].SetVisible(false);
                }
            }

            // Fires only on the last row of an odd count. For 5 entries the third row reads entry
            // 4 on the left, endIdx becomes 5, and the loop breaks. With 4 entries the test never
            // passes, and an empty list creates no rows at all.
            if (endIdx > openCount - 1)//char 0-14.总共15个
            {
                break;
            }

            // Right-cell handling mirrors the left cell, with the widget names ending in 1.
            uint gotoIdx1 = openSDList[endIdx].m_gotoId;
            UIText[] tempProTexts1 = null;
            switch (gotoIdx1)
            {
                case 6:
                case 7:
                    pro1.SetVisible(false);
                    proText1.SetVisible(false);
                    for (int k = 0; k < 2; k++)
                    {
                        nengyuan1[k].SetVisible(false);
                        nengyuan1Text[k].SetVisible(false);
                    }
                    tempProTexts1 = jijia1Text;
                    break;
                case 8:
                case 9:
                    pro1.SetVisible(false);
                    proText1.SetVisible(false);
                    for (int k = 0; k < 4; k++)
                    {
                        jijia1[k].SetVisible(false);
                        jijia1Text[k].SetVisible(false);
                    }
                    tempProTexts1 = nengyuan1Text;
                    break;
                default:
                    for (int k = 0; k < 4; k++)
                    {
                        jijia1[k].SetVisible(false);
                        jijia1Text[k].SetVisible(false);
                    }
                    for (int k = 0; k < 2; k++)
                    {
                        nengyuan1[k].SetVisible(false);
                        nengyuan1Text[k].SetVisible(false);
                    }
                    break;
            }

            icon1.Load(openSDList[endIdx].m_icon);
            info1.SetText(openSDList[endIdx].m_title);
            gotoButton1.m_pCallBack = delegate ()
            {
                OnToJump(gotoIdx1);
            };
            icon1.m_pCallBack = delegate ()
            {
                OnToJump(gotoIdx1);
            };
            // The right cell may also take a marker, so the two markers can fall in either column.
            ShowProgress(gotoIdx1, pro1, proText1, tempProTexts1, tjImg1);
            endIdx++;
        }

        // Called once after all rows are added.
        m_list.AdjustSize();
    }

    //显示进度条
    private float ShowProgress(uint type, UIProgress pro = null, UIText proTxt = null, UIText[] textArr = null, UIImage tjImg = null)
    {
        float fNum = 0;
        string textShow = "";		                    //进度条左上角要显示的文本

        switch (type)
        {
            // Partner level over player level, e.g. 45 against 50 shows 45/50 and a ratio of 0.9.
            case 1://强度等级
                {
                    float levelLimit = RoleInfo.m_uLevel;
                    float partnerLevel = m_partnerlist[m_curIdx].m_nLevel;
                    fNum = partnerLevel / levelLimit;
                    textShow = partnerLevel + "/" + levelLimit;
                }
                break;
            case 2://突破等级
                {
                    float tpmaxLevel = 0;
                    if (RoleInfo.m_uLevel >= 100)
                    {
                        tpmaxLevel = 10;
                    }
                    else
                    {
                        // Breakthrough cap by level band: at level 30 the band 25..34 matches at o
                        // = 2, giving a cap of 3. Level 100 and up uses 10.
                        int[] tpNumber = { 1, 15, 25, 35, 45, 55, 65, 75, 90, 100 };
                        for (int o = 0; o < tpNumber.Length; ++o)
                        {
                            if (tpNumber[o] <= RoleInfo.m_uLevel && tpNumber[o + 1] > RoleInfo.m_uLevel)
                            {
                                tpmaxLevel = o + 1;
                                break;
                            }
                        }
                    }
                    // The slot partner's breakthrough level over the band cap, e.g. 2 at level 30
                    // gives 2/3.
                    float tplv = m_partnerlist[m_curIdx].tplevel;
                    fNum = tplv / tpmaxLevel;
                    textShow = tplv + "/" + tpmaxLevel;
                }
                break;
            case 3://修炼等级
                {
                    float maxxiulianlevel = 0;
                    float xiulian = 0;
                    // Reads the partner at the current slot index, as every partner-based case
                    // here does.
                    RolePartner.PartnerItem myPartner = m_partnerlist[m_curIdx];
                    if (myPartner != null)
                    {
                        //基础属性 = （生命基础 + 法防基础 + 攻击基础+物防基础）* 伙伴基础修炼等级系数
                        int indexGrowth = (int)myPartner.m_Config.m_uGrowthType;
                        // The growth table id is the growth type times ten plus one, e.g. type 3
                        // reads entry 31.
                        indexGrowth = indexGrowth * 10 + 1;//一定要找到第一个
                        PartnerGrowth.GrowthParameter growParam = PartnerGrowth.GetPartnerGrowth(indexGrowth);
                        // Practice data is chosen by the partner's own level, while the growth
                        // data comes from its growth type.
                        Practice.PracticeItem practiceParam = Practice.GetPracticeByLevel((int)myPartner.m_nLevel);
                        if (growParam != null && practiceParam != null)
                        {
                            // Quality starts at 1, so quality minus one indexes the per-quality
                            // factor array.
                            int GrowthHP = (int)(growParam.m_nHpBase * (practiceParam.m_fBase[myPartner.m_Config.m_uQuality - 1]));
                            int GrowthMDef = (int)(growParam.m_nMDefBase * (practiceParam.m_fBase[myPartner.m_Config.m_uQuality - 1]));
                            int GrowthAtk = (int)(growParam.m_nAtkBase * (practiceParam.m_fBase[myPartner.m_Config.m_uQuality - 1]));
                            int GrowthDef = (int)(growParam.m_nDefBase * (practiceParam.m_fBase[myPartner.m_Config.m_uQuality - 1]));
                            maxxiulianlevel = GrowthHP + GrowthMDef + GrowthAtk + GrowthDef;
                        }
                    }
                    // Progress compares the summed practice bonuses against the table-derived
                    // total of the four base stats.
                    xiulian = myPartner.addatk + myPartner.addhp + myPartner.addmagicdef + myPartner.addphydef;
                    fNum = xiulian / maxxiulianlevel;
                    textShow = xiulian + "/" + maxxiulianlevel;
                }
                break;
            case 4://天命等级
                {
                    // Fixed cap of 10, e.g. a level of 4 shows 4/10 and a ratio of 0.4.
                    float tianmingmaxlevel = 10;
                    float tmlevel = m_partnerlist[m_curIdx].tmlevel;
                    fNum = tmlevel / tianmingmaxlevel;
                    textShow = tmlevel + "/" + tianmingmaxlevel;
                }
                break;
            case 5://经脉等级
                {
                    float jingmaimaxlevel = 5;//一级一级的
                    // The stored value is scaled down by ten before it is compared with the cap of
                    // 5.
                    float jingmai_level = m_partnerlist[m_curIdx].jxlevel / 10;//查询表，换算
                    fNum = jingmai_level / jingmaimaxlevel;
                    textShow = jingmai_level + "/" + jingmaimaxlevel;
                }
                break;
            case 6://装备精炼
                {
                    // The cap is twice the player level, e.g. level 40 gives 80.
                    float jingLiangMaxLevel = RoleInfo.m_uLevel * 2;
                    float equipLevelGoal = 0;
                    if (m_roleEquipInfo.m_weapon != null) { equipLevelGoal += m_roleEquipInfo.m_weapon.m_uLevel; }
                    if (m_roleEquipInfo.m_body != null) { equipLevelGoal += m_roleEquipInfo.m_body.m_uLevel; }
                    if (m_roleEquipInfo.m_head != null) { equipLevelGoal += m_roleEquipInfo.m_head.m_uLevel; }
                    if (m_roleEquipInfo.m_gridle != null) { equipLevelGoal += m_roleEquipInfo.m_gridle.m_uLevel; }
                    // Averages the four pieces and truncates. A missing piece adds 0 but still
                    // counts in the divisor, e.g. 60 + 50 + 40 + none = 150, 150 / 4 gives 37,
                    // shown as 37/80.
                    equipLevelGoal = (int)(equipLevelGoal / 4);
                    fNum = equipLevelGoal / jingLiangMaxLevel;
                    textShow = equipLevelGoal + "/" + jingLiangMaxLevel;
                    if (textArr != null)
                    {
                        // The per-piece texts go in the order weapon, body, girdle, head, which
                        // differs from the order of the sum above.
                        if (m_roleEquipInfo.m_weapon != null)
                            textArr[0].SetText(m_roleEquipInfo.m_weapon.m_uLevel + "/" + jingLiangMaxLevel.ToString());
                        if (m_roleEquipInfo.m_body != null)
                            textArr[1].SetText(m_roleEquipInfo.m_body.m_uLevel + "/" + jingLiangMaxLevel.ToString());
                        if (m_roleEquipInfo.m_gridle != null)
                            textArr[2].SetText(m_roleEquipInfo.m_gridle.m_uLevel + "/" + jingLiangMaxLevel.ToString());
                        if (m_roleEquipInfo.m_head != null)
                            textArr[3].SetText(m_roleEquipInfo.m_head.m_uLevel + "/" + jingLiangMaxLevel.ToString());
                    }
                }
                break;
            case 7://装备精练2
                {
                    // Fixed cap of 50 for the four-piece average, truncated like the case above.
                    float jingliangMaxLevel = 50;
                    float jingliangLevel = 0;
                    if (m_roleEquipInfo.m_weapon != null) { jingliangLevel += m_roleEquipInfo.m_weapon.m_uJLlevel; }
                    if (m_roleEquipInfo.m_body != null) { jingliangLevel += m_roleEquipInfo.m_body.m_uJLlevel; }
                    if (m_roleEquipInfo.m_head != null) { jingliangLevel += m_roleEquipInfo.m_head.m_uJLlevel; }
                    if (m_roleEquipInfo.m_gridle != null) { jingliangLevel += m_roleEquipInfo.m_gridle.m_uJLlevel; }
                    jingliangLevel = (int)(jingliangLevel / 4);
                    fNum = jingliangLevel / jingliangMaxLevel;
                    textShow = jingliangLevel + "/" + jingliangMaxLevel;
                    if (textArr != null)
                    {
                        if (m_roleEquipInfo.m_weapon != null)
                            textArr[0].SetText(m_roleEquipInfo.m_weapon.m_uJLlevel + "/" + jingliangMaxLevel.ToString());
                        if (m_roleEquipInfo.m_body != null)
                            textArr[1].SetText(m_roleEquipInfo.m_body.m_uJLlevel + "/" + jingliangMaxLevel.ToString());
                        if (m_roleEquipInfo.m_gridle != null)
                            textArr[2].SetText(m_roleEquipInfo.m_gridle.m_uJLlevel + "/" + jingliangMaxLevel.ToString());
                        if (m_roleEquipInfo.m_head != null)
                            textArr[3].SetText(m_roleEquipInfo.m_head.m_uJLlevel + "/" + jingliangMaxLevel.ToString());
                    }
                }
                break;
            case 8://法宝强化
                {
                    float magicMaxLevel = 80;
                    float fabaoLevelGoal = 0;
                    if (m_roleEquipInfo.m_atkfabao != null) { fabaoLevelGoal += m_roleEquipInfo.m_atkfabao.m_uLevel; }
                    if (m_roleEquipInfo.m_deffabao != null) { fabaoLevelGoal += m_roleEquipInfo.m_deffabao.m_uLevel; }
                    // Average of the two fabao, truncated, against a fixed 80. The per-piece texts
                    // below repeat 80 as a literal and must be changed along with it.
                    fabaoLevelGoal = (int)(fabaoLevelGoal / 2);
                    fNum = fabaoLevelGoal / magicMaxLevel;
                    textShow = fabaoLevelGoal + "/" + magicMaxLevel;
                    if (textArr != null)
                    {
                        if (m_roleEquipInfo.m_atkfabao != null)
                        {
                            textArr[0].SetText(m_roleEquipInfo.m_atkfabao.m_uLevel + "/80");
                        }
                        if (m_roleEquipInfo.m_deffabao != null)
                            textArr[1].SetText(m_roleEquipInfo.m_deffabao.m_uLevel + "/80");
                    }
                }
                break;
            case 9://法宝精练
                {
                    float magicLianMaxLevel = 20;
                    float magicLianGoal = 0;
                    if (m_roleEquipInfo.m_atkfabao != null) { magicLianGoal += m_roleEquipInfo.m_atkfabao.m_uJLlevel; }
                    if (m_roleEquipInfo.m_deffabao != null) { magicLianGoal += m_roleEquipInfo.m_deffabao.m_uJLlevel; }
                    // Average of the two fabao, truncated, against a fixed 20. The texts below
                    // repeat 20 as a literal.
                    magicLianGoal = (int)(magicLianGoal / 2);
                    fNum = magicLianGoal / magicLianMaxLevel;
                    textShow = magicLianGoal + "/" + magicLianMaxLevel;
                    if (textArr != null)
                    {
                        if (m_roleEquipInfo.m_atkfabao != null)
                        {
                            textArr[0].SetText(m_roleEquipInfo.m_atkfabao.m_uJLlevel + "/20");
                        }
                        if (m_roleEquipInfo.m_deffabao != null)
                            textArr[1].SetText(m_roleEquipInfo.m_deffabao.m_uJLlevel + "/20");
                    }
                }
                break;
            case 8004://Ur阶守神系统总卡
                {
                    //最大总器灵强化等级 = 角色当前等级 * 器灵Ur阶最大强化等级系数

                    //Ur阶器灵的最大等级
                    int LevelCoeUr = 0;
                    // The coefficient comes from the highest open limit among 81, 80 and 79,
                    // checked from the top; with none open it stays 0.
                    if (OpenLimit.GetOpen(81))
                    {
                        LevelCoeUr = 3;

                    }
                    else if (OpenLimit.GetOpen(80))
                    {
                        LevelCoeUr = 2;
                    }
                    else if (OpenLimit.GetOpen(79))
                    {
                        LevelCoeUr = 1;
                    }
                    // The level is capped at 100 before it multiplies the coefficient.
                    int newLevel = (int)RoleInfo.m_uLevel;//上面已经限制了100级，就不会超了
                    if (newLevel > 100)
                    {
                        newLevel = 100;
                    }
                    // E.g. level 60 with limit 80 open gives 60 * 2 = 120. Levels above 100 count
                    // as 100.
                    int MaxZongQLlevel = newLevel * LevelCoeUr;

                    int qh = 0;
                    // Example: two passing entries at levels 20 and 30 give 50, against a cap of
                    // 120 a ratio near 0.42.
                    for (int i = 0; i < QlManager.m_qllist.Count; ++i)
                    {
                        // Only entries passing CheckIsUp add to the total.
                        if (!QlManager.CheckIsUp(QlManager.m_qllist[i].qlid))
                        {
                            continue;
                        }
                        qh += (int)QlManager.m_qllist[i].level;
                    }

                    fNum = (float)qh / MaxZongQLlevel;
                    textShow = qh + "/" + MaxZongQLlevel;
                }
                break;
            // Uses the same coefficient as case 8004 but sums cllevel instead of level. For
            // example, a coefficient of 2 gives a cap of 20, and cllevels 5 and 7 give 12/20, or
            // 0.6.
            case 8005://Ur阶守神系统总卡
                {
                    //Ur阶器灵的最大等级
                    int LevelCoeUr = 0;
                    if (OpenLimit.GetOpen(81))
                    {
                        LevelCoeUr = 3;

                    }
                    else if (OpenLimit.GetOpen(80))
                    {
                        LevelCoeUr = 2;
                    }
                    else if (OpenLimit.GetOpen(79))
                    {
                        LevelCoeUr = 1;
                    }
                    // The cap here is the coefficient times ten, e.g. 3 gives 30.
                    int newLevel = LevelCoeUr * 10;

                    int qh = 0;
                    for (int i = 0; i < QlManager.m_qllist.Count; ++i)
                    {
                        if (!QlManager.CheckIsUp(QlManager.m_qllist[i].qlid))
                        {
                            continue;
                        }
                        qh += QlManager.m_qllist[i].cllevel;
                    }

                    fNum = (float)qh / newLevel;
                    textShow = qh + "/" + newLevel;
                }
                break;
        }
        // Only the widgets passed in are updated, so the sort's call changes nothing on screen.
        if (pro != null)
        {
            pro.SetValue(fNum);
        }
        if (proTxt != null)
        {
            proTxt.SetText(textShow);
        }

        //推荐图片的显示
        if (tjImg != null)
        {
            // Only the first two entries under 1 in a rebuild get the recommend image. Since
            // finished entries were sorted to the end, these are the first two unfinished ones.
            if (fNum < 1 && m_curTjImgNum < 2)
            {
                m_curTjImgNum++;
                tjImg.SetVisible(true);
            }
            else
            {
                tjImg.SetVisible(false);
            }
        }
        // Returned unclamped, so values over 1 are possible; only the marker and the sort compare
        // against 1.
        return fNum;
    }
    /// <summary>
    /// Reads the formation data of the current slot and stores each worn piece into m_roleEquipInfo
    /// by position type. Equipment positions are looked up as equip items and fabao positions as
    /// fabao items. ShowList calls it before the sort, so both the sort and the visible progress
    /// read the same pieces.
    /// </summary>
    void UpdateEquipInfo()
    {
        //拿到关于装备的信息
        FormationManager.PlayerFormationData formationData = FormationManager.GetFormationPosData(m_curIdx);
        // Each field is only written when the formation holds that position type; the others keep
        // their earlier values.
        for (int i = 0; i < formationData.m_PosDataList.Count; i++)
        {
            FormationManager.FormationPosData posdata = formationData.m_PosDataList[i];
            uint formationIndex = formationData.m_nIndex;

            RoleItem.EquipItem tempItem;
            RoleItem.FabaoItem tempItem2;

            // Position types not listed here, such as partner, leave m_roleEquipInfo unchanged.
            switch (posdata.m_type)
            {
                case FormationManager.FormationPosType.weapon:
                    tempItem = RoleItem.GetPlayerEquip(posdata.m_uuid);
                    m_roleEquipInfo.m_weapon = tempItem;
                    break;
                case FormationManager.FormationPosType.body:
                    tempItem = RoleItem.GetPlayerEquip(posdata.m_uuid);
                    m_roleEquipInfo.m_body = tempItem;
                    break;
                case FormationManager.FormationPosType.head:
                    tempItem = RoleItem.GetPlayerEquip(posdata.m_uuid);
                    m_roleEquipInfo.m_head = tempItem;
                    break;
                case FormationManager.FormationPosType.gridle:
                    tempItem = RoleItem.GetPlayerEquip(posdata.m_uuid);
                    m_roleEquipInfo.m_gridle = tempItem;
                    break;
                case FormationManager.FormationPosType.atkfabao:
                    tempItem2 = RoleItem.GetPlayerFaBao(posdata.m_uuid);
                    m_roleEquipInfo.m_atkfabao = tempItem2;
                    break;
                case FormationManager.FormationPosType.deffabao:
                    tempItem2 = RoleItem.GetPlayerFaBao(posdata.m_uuid);
                    m_roleEquipInfo.m_deffabao = tempItem2;
                    break;
            }
        }
    }
    /// <summary>
    /// The current slot's worn pieces as filled by UpdateEquipInfo; any field may be null.
    /// </summary>
    private class RoleEquipInfo
    {
        public RoleItem.EquipItem m_weapon;
        public RoleItem.EquipItem m_body;
        public RoleItem.EquipItem m_head;
        public RoleItem.EquipItem m_gridle;
        public RoleItem.FabaoItem m_atkfabao;
        public RoleItem.FabaoItem m_deffabao;
    }
    /// <summary>
    /// Handles a go-to click. It first settles the guide step, then dispatches by id: 1 to 5 open
    /// partner pages, 6 to 9 open equipment or fabao screens, 8004 and 8005 open the qiling
    /// screens. Any other id only does the guide check.
    /// </summary>
    void OnToJump(uint type)
    {
        // While this guide step is active, clicking a go-to completes guides 37 and 58 and starts
        // the next guide list.
        if (GuideManager.IsCurrentGuide("shibai01_04"))
        {
            GuideManager.CompleteGuide(37);
            GuideManager.CompleteGuide(58);
            GuideManager.StartGuideList(0, false);
        }
        switch (type)
        {
            case 1://强度等级
                // The character cases 1 to 5 also close the parent screen; the equipment cases 6
                // to 9 leave it open.
                OnButtoHuoBanType(STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_0);
                IGameUI<UIBeStrong>.Instance(false).OnClickClose();
                break;
            case 2://突破等级
                OnButtoHuoBanType(STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_1);
                IGameUI<UIBeStrong>.Instance(false).OnClickClose();
                break;
            case 3://修炼等级
                OnButtoHuoBanType(STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_2);
                IGameUI<UIBeStrong>.Instance(false).OnClickClose();
                break;
            case 4://天命等级
                OnButtoHuoBanType(STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_3);
                IGameUI<UIBeStrong>.Instance(false).OnClickClose();
                break;
            case 5://经脉等级
                OnButtoHuoBanType(STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_4);
                IGameUI<UIBeStrong>.Instance(false).OnClickClose();
                break;
            case 6://装备精炼
                OnButtonZhuangBeiType(STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_0);
                break;
            case 7://装备精练2
                OnButtonZhuangBeiType(STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_1);
                break;
            case 8://法宝强化
                OnButtonZhuangBeiType(STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_2);
                break;
            case 9://法宝精练
                OnButtonZhuangBeiType(STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_3);
                break;
            case 8004://Ur阶守神系统总卡
                {
                    OnButtonQiLingType(0);
                }
                break;
            case 8005://Ur阶守神系统总卡
                {
                    OnButtonQiLingType(1);
                }
                break;
        }
    }

    /// <summary>
    /// Leaves the current screens through skipExcludeMain, then opens the qiling operate screen:
    /// type 0 in QIANGHUA mode, any other value in CUILIAN mode. When CheckHaveUp fails, it opens
    /// UIQiLingMain instead.
    /// </summary>
    void OnButtonQiLingType(int type)
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        // With no piece that passes CheckHaveUp, this opens the main screen instead of the
        // operation screen.
        if (!QlManager.CheckHaveUp())
        {
            IGameUI<UIQiLingMain>.Instance(true);
            return;
        }
        if (type == 0)
        {
            IGameUI<UIQlOperate>.Instance(true).GotoQiLingUI(UIQlOperate.OperateType.QIANGHUA);
        }
        else
        {
            IGameUI<UIQlOperate>.Instance(true).GotoQiLingUI(UIQlOperate.OperateType.CUILIAN);
        }



    }

    /// <summary>
    /// Types 0 and 1 work on equipment, types 2 and 3 on fabao. When the slot wears a matching
    /// piece, the upgrade screen opens for the first one found. Otherwise the equip screen opens
    /// for the first position that has a higher-quality item, or a tip appears. Missing formation
    /// data for the slot does nothing.
    /// </summary>
    void OnButtonZhuangBeiType(STRONG_ZHUANGBEI type)
    {
        if (type == STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_0 || type == STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_1)
        {
            FormationManager.PlayerFormationData formationData = FormationManager.GetFormationPosData(m_curIdx);
            if (formationData != null)
            {
                bool haveEquip = false;
                for (int i = 0; i < formationData.m_PosDataList.Count; ++i)
                {
                    // Depends on the enum order, which places weapon through girdle as one
                    // contiguous range.
                    if (formationData.m_PosDataList[i] == null || formationData.m_PosDataList[i].m_type < FormationManager.FormationPosType.weapon || formationData.m_PosDataList[i].m_type > FormationManager.FormationPosType.gridle)
                    {
                        continue;
                    }
                    RoleItem.EquipItem posItem = RoleItem.GetPlayerEquip(formationData.m_PosDataList[i].m_uuid);
                    if (posItem != null)
                    {
                        // Opens the screen for the first equipped piece found and stops.
                        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
                        switch (type)
                        {
                            case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_0:
                                IGameUI<ItemEquiQianghua>.Instance(true).SetEquip(posItem);
                                break;
                            case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_1:
                                IGameUI<ItemEquipJinglian>.Instance(true).SetEquip(posItem);
                                break;
                        }
                        haveEquip = true;
                        break;
                    }
                }
                // Reached only when no equipment position of the slot holds an item that
                // GetPlayerEquip finds.
                if (!haveEquip)//穿戴装备，切换上装
                {
                    CheckEquipData equipType = CheckEquip();
                    if (equipType.m_isHave)
                    {
                        // Remembered so OnPartnerChange can open the matching upgrade screen once
                        // an item is worn.
                        m_equipOperateType = type;
                        IGameUI<UIChangeEquip>.Instance(true);
                        // The equip screen takes a 1-based partner position.
                        uint curChangePartnerPos = (uint)m_curIdx + 1;
                        // Only the position type and an empty uuid are set on this new record
                        // before it is handed to the equip screen.
                        FormationManager.FormationPosData noPostData = new FormationManager.FormationPosData();
                        noPostData.m_type = equipType.m_posType;
                        noPostData.m_uuid = "";
                        IGameUI<UIChangeEquip>.Instance(false).ShowEquipList(noPostData, curChangePartnerPos, "up", 4);
                    }
                    else
                    {
                        TipsManage.ShowTips(StringManager.GetString("NO_ENOUGHEQUIP"), 2, false);
                    }

                }
            }
        }
        // A separate if rather than an else; since both branches test disjoint values, at most one
        // of them runs.
        if (type == STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_2 || type == STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_3)
        {
            FormationManager.PlayerFormationData formationData = FormationManager.GetFormationPosData(m_curIdx);
            if (formationData != null)
            {
                bool haveEquip = false;
                for (int i = 0; i < formationData.m_PosDataList.Count; ++i)
                {
                    // Every position type after girdle is treated as a fabao slot.
                    if (formationData.m_PosDataList[i] != null && formationData.m_PosDataList[i].m_type > FormationManager.FormationPosType.gridle)
                    {
                        RoleItem.FabaoItem posItem = RoleItem.GetPlayerFaBao(formationData.m_PosDataList[i].m_uuid);
                        if (posItem != null)
                        {
                            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
                            switch (type)
                            {
                                case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_2:
                                    IGameUI<ItemFabaoQianghua>.Instance(true).SetFabao(posItem);
                                    break;
                                case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_3:
                                    IGameUI<ItemFabaoJinglian>.Instance(true).SetFabao(posItem);
                                    break;
                            }
                            haveEquip = true;
                            break;
                        }
                    }
                }
                if (!haveEquip)//穿戴法宝
                {
                    CheckEquipData equipType = CheckFaBao();
                    if (equipType.m_isHave)
                    {
                        m_equipOperateType = type;
                        IGameUI<UIChangeEquip>.Instance(true);
                        uint curChangePartnerPos = (uint)m_curIdx + 1;
                        FormationManager.FormationPosData noPostData = new FormationManager.FormationPosData();
                        noPostData.m_type = equipType.m_posType;
                        noPostData.m_uuid = "";
                        IGameUI<UIChangeEquip>.Instance(false).ShowEquipList(noPostData, curChangePartnerPos, "up", 4);
                    }
                    else
                    {
                        TipsManage.ShowTips(StringManager.GetString("NO_ENOUGHFABAO"), 2, false);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Result of CheckEquip and CheckFaBao. m_posType is only assigned when m_isHave is true;
    /// otherwise it keeps its default.
    /// </summary>
    struct CheckEquipData
    {
        public bool m_isHave;
        public FormationManager.FormationPosType m_posType;
    }
    CheckEquipData CheckEquip()
    {
        CheckEquipData result = new CheckEquipData();
        // Picks the first position type, in the order weapon, body, head, girdle, for which a
        // higher-quality item exists.
        if (RoleItem.HasHighQuality(FormationManager.FormationPosType.weapon, 0))
        {
            result.m_isHave = true;
            result.m_posType = FormationManager.FormationPosType.weapon;
        }
        else if (RoleItem.HasHighQuality(FormationManager.FormationPosType.body, 0))
        {
            result.m_isHave = true;
            result.m_posType = FormationManager.FormationPosType.body;
        }
        else if (RoleItem.HasHighQuality(FormationManager.FormationPosType.head, 0))
        {
            result.m_isHave = true;
            result.m_posType = FormationManager.FormationPosType.head;
        }
        else if (RoleItem.HasHighQuality(FormationManager.FormationPosType.gridle, 0))
        {
            result.m_isHave = true;
            result.m_posType = FormationManager.FormationPosType.gridle;
        }
        else
        {
            result.m_isHave = false;
        }
        return result;
    }
    /// <summary>
    /// Prefers the attack fabao: the defense position is only checked when the attack one has no
    /// higher-quality item.
    /// </summary>
    CheckEquipData CheckFaBao()
    {
        CheckEquipData result = new CheckEquipData();
        if (RoleItem.HasHighQuality(FormationManager.FormationPosType.atkfabao, 0))
        {
            result.m_isHave = true;
            result.m_posType = FormationManager.FormationPosType.atkfabao;
        }
        else if (RoleItem.HasHighQuality(FormationManager.FormationPosType.deffabao, 0))
        {
            result.m_isHave = true;
            result.m_posType = FormationManager.FormationPosType.deffabao;
        }
        else
        {
            result.m_isHave = false;
        }
        return result;
    }
    void BackHere(int idx)
    {
    }

    /// <summary>
    /// Builds the partner order for UIPartnerMain: partners whose config position is "first" come
    /// first, then formation partners, then helpers, then the rest, each of the last three groups
    /// sorted with PartnerComparer. It then closes this screen and opens the page for the given
    /// type on the partner placed in the current slot.
    /// </summary>
    void OnButtoHuoBanType(STRONG_HUOBAN type)
    {
        //进入其它界面前，先传入当前左边选中的伙伴UUID
        List<RolePartner.PartnerItem> showPartnerData = new List<RolePartner.PartnerItem>();
        List<RolePartner.PartnerItem> listOnFr = new List<RolePartner.PartnerItem>();                   //出战伙伴
        List<RolePartner.PartnerItem> listOnHelp = new List<RolePartner.PartnerItem>();             //助战伙伴
        List<RolePartner.PartnerItem> listHave = new List<RolePartner.PartnerItem>();              //拥有伙伴
        foreach (RolePartner.PartnerItem itemPartner in RolePartner.m_ListPartners)
        {
            RolePartner.PartnerItem curPartner = itemPartner;
            // Checked first, so such a partner goes to the front even when it is also on the
            // formation or helping.
            if (curPartner.m_Config.m_strPos == "first")
            {
                showPartnerData.Add(curPartner);//主角放在最前面
            }
            else if (FormationManager.IfPartnerOnFormation(curPartner.uuid))
            {
                listOnFr.Add(curPartner);
            }
            else if (FormationManager.IfPartnerOnHelp(curPartner.uuid))
            {
                listOnHelp.Add(curPartner);
            }
            else
                listHave.Add(curPartner);
        }
        UIPartnerList.PartnerComparer cmp = new UIPartnerList.PartnerComparer();
        listOnFr.Sort(cmp);
        listOnHelp.Sort(cmp);
        listHave.Sort(cmp);
        showPartnerData.AddRange(listOnFr);
        showPartnerData.AddRange(listOnHelp);
        showPartnerData.AddRange(listHave);

        string strChoice = "";
        // Missing formation data leaves strChoice empty, so the method returns without closing or
        // opening anything.
        FormationManager.PlayerFormationData cur = FormationManager.GetFormationPosData(m_curIdx);
        if (cur != null)
        {
            // Level-up for slot 0 leaves strChoice empty, so the method returns without opening
            // anything.
            if (type == STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_0 && m_curIdx == 0)
                strChoice = "";
            else
                strChoice = cur.GetPosData(FormationManager.FormationPosType.partner);
        }
        if (strChoice == "")
        {
            return;
        }

        // This screen closes before the partner screen opens; the callback reopens the parent and
        // reselects the slot saved in nCurSelIndex.
        IGameUI<UIIWillBeStrong>.Close(false);
        // Copied into a local so the callback reselects the slot chosen at the time of the jump,
        // even if m_curIdx changes later.
        int nCurSelIndex = m_curIdx;
        //关闭伙伴界面后回到变强界面
        UIManager.UICallBackDelegate backCallBack = delegate ()
        {
            IGameUI<UIBeStrong>.Instance(true).OnClickLeftBtn(1, 0);
            IGameUI<UIIWillBeStrong>.Instance(false).OnClickHead(nCurSelIndex);
        };
        switch (type)
        {
            case STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_0:
                if (strChoice != "")
                {
                    IGameUI<UIPartnerMain>.Instance(true).ShowPartner(showPartnerData, strChoice, UIPartnerMain.PageType.E_LEVEL_UP);
                    IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = backCallBack;
                }
                break;
            case STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_1:
                if (strChoice != "")
                {
                    IGameUI<UIPartnerMain>.Instance(true).ShowPartner(showPartnerData, strChoice, UIPartnerMain.PageType.E_ADVANCE);
                    IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = backCallBack;
                }
                break;
            case STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_2:
                if (strChoice != "")
                {
                    IGameUI<UIPartnerMain>.Instance(true).ShowPartner(showPartnerData, strChoice, UIPartnerMain.PageType.E_PRACTICE);
                    IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = backCallBack;
                }
                break;
            case STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_3:
                if (strChoice != "")
                {
                    IGameUI<UIPartnerMain>.Instance(true).ShowPartner(showPartnerData, strChoice, UIPartnerMain.PageType.E_XUEMAI);
                    IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = backCallBack;
                }
                break;
            case STRONG_HUOBAN.STRONG_ZHUANGBEI_HUOBAN_4:
                if (strChoice != "")
                {
                    // A partner that cannot be found skips both checks and still opens the page.
                    RolePartner.PartnerItem choicePartner = RolePartner.GetPlayerPartner(strChoice);
                    if (choicePartner != null)
                    {
                        // A zero at index 5 blocks this page for that partner.
                        if (choicePartner.m_Config.m_nOpenUse[5] == 0)
                        {
                            TipsManage.ShowTips(StringManager.GetString("PARTNER_NO_FUN"), 2, false);
                            break;
                        }
                        OpenLimit.LimitItem limitItem = OpenLimit.GetOpenLimit(26);
                        // The partner's own level must reach the level of open limit 26.
                        if (limitItem != null && limitItem.m_nOpenLevel > choicePartner.m_nLevel)
                        {
                            TipsManage.ShowTips(string.Format(StringManager.GetString("PARTNER_LEVEL_LIMIT"), limitItem.m_nOpenLevel), 2, false);
                            break;
                        }
                    }
                    IGameUI<UIPartnerMain>.Instance(true).ShowPartner(showPartnerData, strChoice, UIPartnerMain.PageType.E_GUWU);
                    IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = backCallBack;
                }
                break;
        }
    }
    /// <summary>
    /// Members 0 to 4 correspond to go-to ids 1 to 5 in OnToJump, in the same order.
    /// </summary>
    internal enum STRONG_HUOBAN
    {
        STRONG_ZHUANGBEI_HUOBAN_0  = 0,//强度等级
        STRONG_ZHUANGBEI_HUOBAN_1  = 1,
        STRONG_ZHUANGBEI_HUOBAN_2  = 2,
        STRONG_ZHUANGBEI_HUOBAN_3  = 3, 
        STRONG_ZHUANGBEI_HUOBAN_4  = 4,//经脉等级
    }
    /// <summary>
    /// Members 0 to 3 correspond to go-to ids 6 to 9 in OnToJump, in the same order.
    /// </summary>
    internal enum STRONG_ZHUANGBEI
    {
        STRONG_ZHUANGBEI_ZHUANGBEI_0  = 0,//装备精炼
        STRONG_ZHUANGBEI_ZHUANGBEI_1  = 1, //装备精练2
        STRONG_ZHUANGBEI_ZHUANGBEI_2  = 2, //法宝强化
        STRONG_ZHUANGBEI_ZHUANGBEI_3  = 3, //法宝精练
    }

    /// <summary>
    /// Registered for PartnerChange in OnCreate. It opens the upgrade screen chosen by
    /// m_equipOperateType for the item uuid stored through SetWearUUID. Equipment types look the
    /// uuid up as an equip item and fabao types as a fabao item.
    /// </summary>
    void OnPartnerChange()
    {
        // Only reacts after SetWearUUID has stored a uuid. The screen opened depends on the last
        // m_equipOperateType.
        if (m_ItemUUID != null && m_ItemUUID.Length > 0)
        {
            GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
            switch (m_equipOperateType)
            {
                case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_0:
                    RoleItem.EquipItem info = RoleItem.GetPlayerEquip(m_ItemUUID);
                    IGameUI<ItemEquiQianghua>.Instance(true).SetEquip(info);
                    break;
                case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_1:
                    RoleItem.EquipItem info2 = RoleItem.GetPlayerEquip(m_ItemUUID);
                    IGameUI<ItemEquipJinglian>.Instance(true).SetEquip(info2);
                    break;
                case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_2:
                    RoleItem.FabaoItem info3 = RoleItem.GetPlayerFaBao(m_ItemUUID);
                    IGameUI<ItemFabaoQianghua>.Instance(true).SetFabao(info3);
                    break;
                case STRONG_ZHUANGBEI.STRONG_ZHUANGBEI_ZHUANGBEI_3:
                    RoleItem.FabaoItem info4 = RoleItem.GetPlayerFaBao(m_ItemUUID);
                    IGameUI<ItemFabaoJinglian>.Instance(true).SetFabao(info4);
                    break;
            }
        }
    }

    /// <summary>
    /// Stores the uuid that OnPartnerChange reads. This class never clears it, so every later
    /// PartnerChange event reopens a screen for the stored uuid.
    /// </summary>
    internal void SetWearUUID(string uuid)
    {
        m_ItemUUID = uuid;
    }
    /// <summary>
    /// Null until SetWearUUID runs; OnPartnerChange ignores both null and empty values.
    /// </summary>
    string m_ItemUUID = null;
}
