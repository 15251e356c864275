/*
 * Fills a panel that compares a partner's current mastery bonus with the bonus of a higher level,
 * and shows the slot levels needed to reach that level. OnCreate loads the layout, caches its
 * text, progress and arrow controls, and binds the close and arrow callbacks, so it must run
 * before ShowMaster. ShowMaster looks up the partner by id, sets m_CurMaster and
 * m_ShowMasterLevel, and fills both sides, the condition text and the per-slot progress.
 * OnButtonLeft and OnButtonRight move m_ShowMasterLevel by one and redraw only the right side: its
 * level text, condition and attributes.
 */
using UnityEngine;

/// <summary>
/// Bloodline mastery panel: left side shows the current level bonus, right side a chosen higher
/// level, browsed with the arrows up to level 10.
/// </summary>
class UIXueMaiMaster : IGameUI<UIXueMaiMaster>
{
    /// <summary>
    /// Owns every control cached below; it is created in OnCreate and released in OnDestroy.
    /// </summary>
    private UIPanel m_uiPanel = null;
    private UIText m_txtCurLevel = null;
    private UIText m_txtNextLevel = null;
    private UIText m_txtCondition = null;
    /// <summary>
    /// Each array has four entries, one per slot, filled by the index loop in OnCreate from layout
    /// names ending in 0 to 3.
    /// </summary>
    private UIText[] m_txtLevel = new UIText[4];
    private UIText[] m_txtExp = new UIText[4];
    private UIText[] m_txtAttr = new UIText[4];
    private UIText[] m_txtAttrNext = new UIText[4];
    private UIText[] m_txtAttr10 = new UIText[4];
    private UIProgress[] m_proMaster = new UIProgress[4];
    /// <summary>
    /// Bound to the btn_jiantou0 object, whose callback is OnButtonLeft; the field beside it is the
    /// btn_jiantou1 object, bound to OnButtonRight.
    /// </summary>
    private UIButton m_zuojiantouBtn = null;
    private UIButton m_youjiantouBtn = null;

    /// <summary>
    /// The partner's current mastery level, with 10 as the top.
    /// </summary>
    private int m_CurMaster = 0;

    /// <summary>
    /// Level shown on the right; stays between m_CurMaster + 1 and 10, or equals 10 at the top.
    /// </summary>
    private int m_ShowMasterLevel = 0;

    protected override void OnCreate()
    {
        // GetObject results are cast straight to their control types, so the layout must contain
        // every name used here with the matching kind.
        m_uiPanel = UIManager.CreatePanel("ui/uixuemai_master.xml");
        m_uiPanel.SetCallBack("btn_close", OnButtonClose, UIObject.UIObjectType.TypeMax);
        m_txtCurLevel = (UIText)m_uiPanel.GetObject("txt_cur_level", UIObject.UIObjectType.Text);
        m_txtNextLevel = (UIText)m_uiPanel.GetObject("txt_next_level", UIObject.UIObjectType.Text);
        m_txtCondition = (UIText)m_uiPanel.GetObject("txt_next_condition", UIObject.UIObjectType.Text);
        m_zuojiantouBtn = (UIButton)m_uiPanel.GetObject("btn_jiantou0", UIObject.UIObjectType.Button);
        m_youjiantouBtn = (UIButton)m_uiPanel.GetObject("btn_jiantou1", UIObject.UIObjectType.Button);
        m_uiPanel.SetCallBack("btn_jiantou0", OnButtonLeft, UIObject.UIObjectType.TypeMax);
        m_uiPanel.SetCallBack("btn_jiantou1", OnButtonRight, UIObject.UIObjectType.TypeMax);

        // Both arrows start hidden, and ShowMaster later decides which of them apply for the
        // partner.
        m_zuojiantouBtn.SetVisible(false);
        m_youjiantouBtn.SetVisible(false);

        // Control names are built by appending the index, so pass 2 fetches "txt_level2",
        // "txt_exp2" and so on.
        for (int i = 0; i < 4; ++i)
        {
            m_txtLevel[i] = (UIText)m_uiPanel.GetObject("txt_level" + i, UIObject.UIObjectType.Text);
            m_txtExp[i] = (UIText)m_uiPanel.GetObject("txt_exp" + i, UIObject.UIObjectType.Text);
            m_txtAttr[i] = (UIText)m_uiPanel.GetObject("txt_cur_attr" + i, UIObject.UIObjectType.Text);
            m_txtAttrNext[i] = (UIText)m_uiPanel.GetObject("txt_next_attr" + i, UIObject.UIObjectType.Text);
            m_proMaster[i] = (UIProgress)m_uiPanel.GetObject("progress_exp" + i, UIObject.UIObjectType.Progress);
            m_txtAttr10[i] = (UIText)m_uiPanel.GetObject("txt_10_attr" + i, UIObject.UIObjectType.Text);
            // The level-10 texts stay hidden until ShowMaster finds the partner at level 10.
            m_txtAttr10[i].SetVisible(false);
        }
    }

    protected override void OnDestroy()
    {
        // Only the panel is released; the cached control fields still hold their references
        // afterwards.
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {

    }

    private void OnButtonClose()
    {
        IGameUI<UIXueMaiMaster>.Close();
    }


    /// <summary>
    /// When no partner matches strUUID, nothing is changed and the panel keeps whatever it showed
    /// before.
    /// </summary>
    internal void ShowMaster(string strUUID)
    {
        RolePartner.PartnerItem item = RolePartner.GetPlayerPartner(strUUID);
        if (item != null)
        {
            // Levels at or above 10 count as maxed: no next level or condition is shown.
            int curLv = item.tmlevel;

            m_CurMaster = curLv;
            if (curLv < 10)
            {
                // The right side starts one level above the current one, so a partner at level 7
                // shows level 8 there.
                m_ShowMasterLevel = curLv + 1;
            }
            else
            {
                // At level 10 or above, both sides refer to the same level.
                m_ShowMasterLevel = m_CurMaster;
            }

            // At level 10 this asks for level 11; if no parameter entry is found, nextArr keeps
            // its null entries.
            int nextLv = curLv + 1;

            bool bisMax = (curLv >= 10);

            XueMai.XueMaiParameter cur = XueMai.GetPartnerXueMai(curLv);
            XueMai.XueMaiParameter next = XueMai.GetPartnerXueMai(nextLv);

            // Both arrays start with four null entries, which are what the texts receive when a
            // lookup finds nothing.
            string[] curArr = new string[4];
            string[] nextArr = new string[4];
            if (cur != null)
            {
                // m_MasterAttr holds four values split by '-', in order attack, HP, physical
                // defence, magic defence; fewer than four parts would throw on the index.
                string[] arr = cur.m_MasterAttr.Split('-');

                // When arr[0] is "5", this line reads as the attack label followed by "+5% "; only
                // the last entry drops the trailing space.
                curArr[0] = StringManager.GetString("CUR_ATTC") + "+" + arr[0] + "% ";
                curArr[1] = StringManager.GetString("CUR_HP") + "+" + arr[1] + "% ";
                curArr[2] = StringManager.GetString("CUR_PDEF") + "+" + arr[2] + "% ";
                curArr[3] = StringManager.GetString("CUR_MDEF") + "+" + arr[3] + "%";
            }

            if (next != null)
            {
                string[] arr = next.m_MasterAttr.Split('-');
                nextArr[0] = StringManager.GetString("CUR_ATTC") + "+" + arr[0] + "% ";
                nextArr[1] = StringManager.GetString("CUR_HP") + "+" + arr[1] + "% ";
                nextArr[2] = StringManager.GetString("CUR_PDEF") + "+" + arr[2] + "% ";
                nextArr[3] = StringManager.GetString("CUR_MDEF") + "+" + arr[3] + "%";
            }

            // LEVEL_JI is used as a format string, with the level put into its {0} slot.
            m_txtCurLevel.SetText(string.Format(StringManager.GetString("LEVEL_JI"), curLv));
            // The text is set even at the top level, but the next line hides it in that case.
            m_txtNextLevel.SetText(string.Format(StringManager.GetString("LEVEL_JI"), curLv + 1));
            m_txtNextLevel.SetVisible(!bisMax);
            m_txtCondition.SetVisible(!bisMax);

            //左右箭头显示隐藏
            if (curLv + 1 >= 10)
            {
                // This branch covers levels 9 and up; at 9, level 10 is both the first and the
                // last browsable level, so neither arrow is needed.
                m_zuojiantouBtn.SetVisible(false);
                m_youjiantouBtn.SetVisible(false);
                
            }
            else
            {
                // The browse starts at curLv + 1, the lowest level it can show, so only the right
                // arrow is offered.
                m_zuojiantouBtn.SetVisible(false);
                m_youjiantouBtn.SetVisible(true);
            }

            for (int i = 0; i < 4; ++i)
            {
                // The level-10 texts get the same current-level strings; they become visible only
                // in the level-10 layout below.
                m_txtAttr[i].SetText(curArr[i]);
                m_txtAttrNext[i].SetText(nextArr[i]);
                //10级显示
                m_txtAttr10[i].SetText(curArr[i]);
            }

            // The condition for the next level is the item level each of the four slots must
            // reach.
            GaiZhao.GaiZhaoItem gzNext = GaiZhao.GetGaiZhaoByLevel("xuemaiCC", (uint)curLv + 1);

            if (gzNext != null)
            {
                // The condition text is the XUEMAI_NEED_TO format filled with the item level that
                // the next level requires.
                m_txtCondition.SetText(string.Format(StringManager.GetString("XUEMAI_NEED_TO"), gzNext.m_uItemLevel));

                for (int i = 0; i < 4; ++i)
                {
                    // Shows each slot's level against the required one, for example "5/20";
                    // item.tmlist is read at indices 0 to 3.
                    m_txtLevel[i].SetText((int)item.tmlist[i] + "/" + gzNext.m_uItemLevel);
                    // Progress is the slot level over the needed level, for example 5/20 gives
                    // 0.25.
                    m_proMaster[i].SetValue((float)item.tmlist[i] / gzNext.m_uItemLevel);

                    //当前等级心法。不存，则表示满级
                    XueMai.XueMaiParameter xmNext = XueMai.GetPartnerXueMai((int)item.tmlist[i] + 1);
                    // A slot counts as maxed when the XueMai table has no entry for its own level
                    // plus one; only then is the STARMANJI text shown.
                    if (xmNext != null)
                        m_txtExp[i].SetText("");
                    else
                        m_txtExp[i].SetText(StringManager.GetString("STARMANJI"));
                }
            }
            else
            {//满级
                // Without a condition entry for the next level, the condition is cleared and every
                // slot is drawn as full, with the fixed text "20/20" and a progress value of 1.
                m_txtCondition.SetText("");
                for (int i = 0; i < 4; ++i)
                {
                    m_txtLevel[i].SetText("20/20");
                    m_proMaster[i].SetValue(1.0f);
                    m_txtExp[i].SetText(StringManager.GetString("STARMANJI"));
                }
            }

            //设置10级显示
            m_uiPanel.SetObjectVisible("txt_10_level", false);
            // At level 10 the current-level and next-level texts are swapped for the level-10
            // layout.
            if (curLv == 10)
            {
                for (int i = 0; i < 4; ++i)
                {
                    m_txtAttr[i].SetVisible(false);
                    m_txtAttrNext[i].SetVisible(false);
                    m_txtAttr10[i].SetVisible(true);
                    m_txtCurLevel.SetVisible(false);
                    // The level-10 label is fetched by name instead of from a cached field and
                    // gets the current level written into it.
                    UIText txtlv10 = (UIText)m_uiPanel.GetObject("txt_10_level", UIObject.UIObjectType.Text);
                    txtlv10.SetText(string.Format(StringManager.GetString("LEVEL_JI"), curLv));
                    // The left-side decorations are hidden so that the level-10 label stands
                    // alone.
                    m_uiPanel.SetObjectVisible("zf_lv_bg0", false);
                    m_uiPanel.SetObjectVisible("zf_jiantou0", false);
                    m_uiPanel.SetObjectVisible("txt_10_level", true);
                }
            }
            else
            {
                // Restores the normal layout, because the same panel may have been shown for a
                // level-10 partner before.
                for (int i = 0; i < 4; ++i)
                {
                    m_txtAttr[i].SetVisible(true);
                    m_txtAttrNext[i].SetVisible(true);
                    m_txtAttr10[i].SetVisible(false);
                }
                m_txtCurLevel.SetVisible(true);
                m_uiPanel.SetObjectVisible("zf_lv_bg0", true);
                m_uiPanel.SetObjectVisible("zf_jiantou0", true);
            }
        }
    }

    /// <summary>
    /// Steps the browsed level down by one and redraws the right side. The method does not clamp
    /// the value; it depends on the left arrow being hidden at m_CurMaster + 1.
    /// </summary>
    void OnButtonLeft()
    {
        // At top level the arrows stay hidden and the right side does not change.
        if (m_CurMaster == 10)
        {
            m_zuojiantouBtn.SetVisible(false);
            m_youjiantouBtn.SetVisible(false);
        }
        else
        {
            // With a current level of 4 and level 7 browsed, this moves to 6 and both arrows stay
            // visible.
            --m_ShowMasterLevel;

            // Back at the first level past the current one, there is nothing lower to show, so
            // only the right arrow stays.
            if (m_ShowMasterLevel == m_CurMaster + 1)
            {
                m_zuojiantouBtn.SetVisible(false);
                m_youjiantouBtn.SetVisible(true);
            }
            else
            {
                m_zuojiantouBtn.SetVisible(true);
                m_youjiantouBtn.SetVisible(true);
            }

            //刷新右边
            m_txtNextLevel.SetText(string.Format(StringManager.GetString("LEVEL_JI"), m_ShowMasterLevel));

            // The condition is looked up for the browsed level, not for the level right after the
            // current one.
            GaiZhao.GaiZhaoItem gz = GaiZhao.GetGaiZhaoByLevel("xuemaiCC", (uint)m_ShowMasterLevel);
            // gz is used without a null check, so a condition entry must exist for every level
            // from m_CurMaster + 1 to 10.
            m_txtCondition.SetText(string.Format(StringManager.GetString("XUEMAI_NEED_TO"), gz.m_uItemLevel));

            // If no parameter exists for the browsed level, all four entries stay null and are
            // written to the texts as they are.
            string[] strArr = new string[4];

            XueMai.XueMaiParameter xmm = XueMai.GetPartnerXueMai(m_ShowMasterLevel);
            if (xmm != null)
            {
                string[] arr = xmm.m_MasterAttr.Split('-');
                strArr[0] = StringManager.GetString("CUR_ATTC") + "+" + arr[0] + "% ";
                strArr[1] = StringManager.GetString("CUR_HP") + "+" + arr[1] + "% ";
                strArr[2] = StringManager.GetString("CUR_PDEF") + "+" + arr[2] + "% ";
                strArr[3] = StringManager.GetString("CUR_MDEF") + "+" + arr[3] + "%";
            }

            // Only the right-side attribute texts are refreshed; the current-level side stays as
            // ShowMaster left it.
            for (int i = 0; i < 4; ++i)
            {
                m_txtAttrNext[i].SetText(strArr[i]);
            }
        }
    }

    /// <summary>
    /// Mirrors OnButtonLeft, stepping up instead; it depends on the right arrow being hidden once
    /// level 10 is reached.
    /// </summary>
    void OnButtonRight()
    {
        if (m_CurMaster == 10)
        {
            m_zuojiantouBtn.SetVisible(false);
            m_youjiantouBtn.SetVisible(false);
        }
        else
        {
            // With a current level of 6 and level 9 browsed, this moves to 10, so the right arrow
            // is hidden and only the left arrow remains.
            ++m_ShowMasterLevel;
            // Level 10 is the last one that can be browsed, so the right arrow is hidden there.
            if (m_ShowMasterLevel == 10)
            {
                m_zuojiantouBtn.SetVisible(true);
                m_youjiantouBtn.SetVisible(false);
            }
            else
            {
                m_zuojiantouBtn.SetVisible(true);
                m_youjiantouBtn.SetVisible(true);
            }

            //刷新右边
            m_txtNextLevel.SetText(string.Format(StringManager.GetString("LEVEL_JI"), m_ShowMasterLevel));

            GaiZhao.GaiZhaoItem gz = GaiZhao.GetGaiZhaoByLevel("xuemaiCC", (uint)m_ShowMasterLevel);
            m_txtCondition.SetText(string.Format(StringManager.GetString("XUEMAI_NEED_TO"), gz.m_uItemLevel));

            string[] strArr = new string[4];

            // Uses the same attribute formatting as ShowMaster, so the right side reads the same
            // whichever way it was reached.
            XueMai.XueMaiParameter xmm = XueMai.GetPartnerXueMai(m_ShowMasterLevel);
            if (xmm != null)
            {
                string[] arr = xmm.m_MasterAttr.Split('-');
                strArr[0] = StringManager.GetString("CUR_ATTC") + "+" + arr[0] + "% ";
                strArr[1] = StringManager.GetString("CUR_HP") + "+" + arr[1] + "% ";
                strArr[2] = StringManager.GetString("CUR_PDEF") + "+" + arr[2] + "% ";
                strArr[3] = StringManager.GetString("CUR_MDEF") + "+" + arr[3] + "%";
            }

            for (int i = 0; i < 4; ++i)
            {
                m_txtAttrNext[i].SetText(strArr[i]);
            }
        }
    }
}
