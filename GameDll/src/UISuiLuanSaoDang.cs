/*
 * Runs a pass-by-pass sweep: it queues one stage per pass, sends the request for each stage,
 * gathers the server's replies and writes them as lines in a scrolling result list. StartSaoDang
 * fills the stage queue and raises the start flag. OnUpdate then drives the queue, waiting while a
 * buff choice or box opening is pending. The callbacks OnSaoDangResult, OnSelectBuff, OnOpenBox
 * and SetOpenBoxState feed the reward buffers and clear the wait flags. Each ShowResult call turns
 * the buffered results into list lines before the next stage is sent, and the last pass also adds
 * a summary of the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class UISuiLuanSaoDang : IGameUI<UISuiLuanSaoDang>
{
    protected override void OnCreate()
    {
        // The confirm button and its label start hidden; OnUpdate, StartSaoDang and ShowResult are
        // what make them visible again.
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluansaodang.xml");
        m_uiPanel.SetCallBack("btn_ok", new UIManager.UICallBackDelegate(OnClickClose), UIObject.UIObjectType.TypeMax, null);

        m_uiPanel.SetObjectVisible("btn_ok", false);
        m_uiPanel.SetObjectVisible("txt_ok", false);
        m_listResult = (UIList)m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        // After the panel is torn down, the UISuiLuan window is told to show itself again, but
        // only when an instance is returned.
        if (IGameUI<UISuiLuan>.Instance(false) != null)
        {
            IGameUI<UISuiLuan>.Instance(false).ShowSuiLuan();
        }
    }

    void OnClickClose()
    {
        IGameUI<UISuiLuanSaoDang>.Close(false);
    }

    internal override void OnUpdate()
    {
        // m_fTime keeps counting on every frame whether or not a sweep is running, so the
        // 60-second check below always fires in the end.
        m_fTime += GameRoot.m_fTimeSinceLastFrame;

        // The queue only moves when no buff choice and no box opening is pending. Because the 0.5
        // s delay set in BeginStage is only counted down in here, the delay starts after the wait
        // flags clear.
        if (m_bStartSaoDang && !m_bWaitSelBuff && !m_bWaitOpenBox)
        {
            if (m_fIntervelTime > 0)
            {
                m_fIntervelTime -= GameRoot.m_fTimeSinceLastFrame;
                return;
            }

            // Results are flushed before the next stage is sent, so the lines shown here still
            // belong to the pass in m_uCurPass, which is the stage that just finished.
            ShowResult();
            if (m_listSaoDangPass.Count > 0)
            {
                BeginStage(m_listSaoDangPass[0]);
                m_listSaoDangPass.RemoveAt(0);
            }
        }

        if (m_fTime > 60)   // 60秒后显示确定按钮
        {
            m_uiPanel.SetObjectVisible("btn_ok", true);
            m_uiPanel.SetObjectVisible("txt_ok", true);
        }
    }

    internal void StartSaoDang()
    {
        // One stage is queued per pass, inclusive at both ends. For example, m_nCurPass 3 and
        // m_nHighPass 5 give stages 3, 4 and 5, each with equal start and end pass.
        m_listSaoDangPass.Clear();

        for (uint uPass = SuiLuanManager.m_nCurPass; uPass <= SuiLuanManager.m_nHighPass; ++uPass)
        {
            SaoDangStage stage     = new SaoDangStage();
            stage._uStartPass      = uPass;
            stage._uEndPass        = uPass;
            // A stage counts as a box pass only when the pass has no monster and does have a box.
            stage._bBoxPass        = SuiLuan.GetSuiLuanMonster(uPass) == null && SuiLuan.GetSuiLuanBox(uPass) != null;
            stage._bBuffPass       = SuiLuan.CheckHasPassBuff(uPass);
            m_listSaoDangPass.Add(stage);
        }

        if (m_listSaoDangPass.Count > 0)
        {
            m_bStartSaoDang        = true;
            m_bWaitOpenBox         = false;
            m_bWaitSelBuff         = false;
        }
        else
        {
            // With nothing to sweep, the panel shows the confirm button at once, so it can still
            // be closed.
            m_uiPanel.SetObjectVisible("btn_ok", true);
            m_uiPanel.SetObjectVisible("txt_ok", true);
        }
    }

    internal void OnSaoDangResult(List<OneReward> listReward)
    {
        // Pass rewards go into two lists. The per-stage buffer is cleared after each
        // ShowPassReward, while the run-wide list is kept for the ShowAllResult summary.
        m_listRewards.AddRange(listReward);
        m_listAllRewards.AddRange(listReward);
    }

    internal void OnSelectBuff(List<uint> listBuff, uint nUseStar)
    {
        if (listBuff != null)
        {
            // A null buff list is skipped, but the spent stars are still added and the buff wait
            // is still cleared, so the sweep moves on either way.
            m_listSelectBuff.AddRange(listBuff);
        }
        m_nUseStar += nUseStar;
        m_bWaitSelBuff = false;
    }

    internal void OnOpenBox(List<OneReward> listReward)
    {
        // As with pass rewards, one buffer is cleared per display and the other is kept for the
        // final summary.
        m_listBoxRewards.AddRange(listReward);
        m_listAllBoxRewards.AddRange(listReward);

        // In auto mode the client answers with a jump request and clears the box wait, so the
        // sweep goes on by itself. Otherwise the box window is opened, and m_bWaitOpenBox stays
        // set until SetOpenBoxState or a new StartSaoDang clears it.
        if (SuiLuanManager.m_bAutoBox)
        {
            /// 自动开箱
            CS_SjzdOpenChest msg = new CS_SjzdOpenChest();
            msg.jump = true;
            Network.Send(msg);
            m_bWaitOpenBox = false;
        }
        else
        {
            IGameUI<UISuiLuanBox>.Instance(true).ShowRewardBox();
        }
    }

    void BeginStage(SaoDangStage stage)
    {
        // Sets the pause that OnUpdate counts down before it shows this stage's results and starts
        // the next one.
        m_fIntervelTime = 0.5f;
        // The wait flags copied from the stage stop OnUpdate from moving on until OnSelectBuff or
        // the box handling clears them.
        m_bWaitSelBuff = stage._bBuffPass;
        m_bWaitOpenBox = stage._bBoxPass;
        m_uCurPass = stage._uStartPass;
        // Every box stage built by StartSaoDang has equal start and end pass, so box passes always
        // take the chest branch. All other stages send the sweep request for their pass range.
        if (stage._bBoxPass && stage._uStartPass == stage._uEndPass)
        {
            if (SuiLuanManager.m_bAutoBox)
            {
                CS_SjzdOpenChest msg = new CS_SjzdOpenChest();
                // Asks for the configured auto count plus one opening. For example,
                // m_nAutoBoxTimes 2 sends times 3.
                msg.times = (byte)(SuiLuanManager.m_nAutoBoxTimes + 1);
                msg.jump = false;       /// 不跳过
                Network.Send(msg);
            }
            else
            {
                /// 开一次箱子，打开界面操作
                CS_SjzdOpenChest msg = new CS_SjzdOpenChest();
                msg.times = 1;
                msg.jump = false;       /// 不跳过
                Network.Send(msg);
            }
        }
        else
        {
            SuiLuanManager.SendSaoDangMsg(stage._uStartPass, stage._uEndPass);
        }
    }

    void ShowResult()
    {
        // bResult records whether any line was added, so the list is only resized and scrolled
        // when its content changed.
        bool bResult = false;
        if (m_listRewards.Count > 0)
        {
            ShowPassReward();
            bResult = true;
        }
        if (m_listBoxRewards.Count > 0)
        {
            ShowBoxReward();
            bResult = true;
        }
        if (m_listSelectBuff.Count > 0)
        {
            ShowAddBuff();
            bResult = true;
        }

        // The end of the run is detected by comparing the pass just handled with the highest pass.
        // This adds the summary line, stops the queue and shows the confirm button.
        if (m_uCurPass == SuiLuanManager.m_nHighPass)
        {
            ShowAllResult();
            bResult = true;
            m_bStartSaoDang = false;
            m_uiPanel.SetObjectVisible("btn_ok", true);
            m_uiPanel.SetObjectVisible("txt_ok", true);
        }

        if (!bResult)
        {
            return;
        }
        m_listResult.AdjustSize();
        // When the content is taller than the visible list, the slider is set to the overflow
        // amount, which brings the end of the list into view.
        if (m_listResult.m_fElementSize > m_listResult.m_fListSize)
        {
            m_listResult.m_Scroll.SetSlider(m_listResult.m_fElementSize - m_listResult.m_fListSize, 0.3f, false);
        }
    }

    void ShowPassReward()
    {
        UIList.Element element = m_listResult.AddLine(0, false, true, -1);
        uint weiMing = 0;
        uint jingBi = 0;
        string jingBiBaoJiStr = "";
        string weiMingBaoJiStr = "";
        // Weiming and jingbi counts are summed over every buffered reward. Each type's crit label
        // comes only from the last matching reward's extinfo, which must parse as an integer or
        // int.Parse throws.
        for (int i = 0; i < m_listRewards.Count; i++)
        {
            if (m_listRewards[i].RewardType == (uint)RewardManager.ERewardType.SuiLuanWeiMing)
            {
                weiMing += m_listRewards[i].count;
                weiMingBaoJiStr = GetBaoJiStr(int.Parse(m_listRewards[i].extinfo));
            }
            else if (m_listRewards[i].RewardType == (uint)RewardManager.ERewardType.SuiLuanJingBi)
            {
                jingBi += m_listRewards[i].count;
                jingBiBaoJiStr = GetBaoJiStr(int.Parse(m_listRewards[i].extinfo));
            }
        }

        UIText weiming = (UIText)element.m_Collection.GetObject("txt_weiming", UIObject.UIObjectType.Text);
        UIText jingbi = (UIText)element.m_Collection.GetObject("txt_jingbi", UIObject.UIObjectType.Text);
        UIText jingbiBaoJi = (UIText)element.m_Collection.GetObject("txt_baoji0", UIObject.UIObjectType.Text);
        UIText weimingBaoJi = (UIText)element.m_Collection.GetObject("txt_baoji1", UIObject.UIObjectType.Text);
        UIText pass = (UIText)element.m_Collection.GetObject("txt_pass", UIObject.UIObjectType.Text);
        weiming.SetText(GameCommon.changeWan(weiMing, 100));
        jingbi.SetText(GameCommon.changeWan(jingBi, 100));
        jingbiBaoJi.SetText(jingBiBaoJiStr);
        weimingBaoJi.SetText(weiMingBaoJiStr);
        // The pass label uses m_uCurPass, which still holds the finished stage because ShowResult
        // runs before the next BeginStage.
        pass.SetText(string.Format(StringManager.GetString("SUILUAN_PASS_NUM"), m_uCurPass));
        m_listRewards.Clear();
    }

    /// <summary>
    /// Maps a crit type to a colored, parenthesized label read from the string key
    /// SUILUAN_ENC_BAOJI plus the type. Types 2, 3 and 4 each get their own color tag closed by #C,
    /// and any other type gives an empty string, so no label is shown.
    /// </summary>
    string GetBaoJiStr(int type)
    {
        string result = "";
        if (2 == type)
        {
            result = "#cf44e45(" + StringManager.GetString("SUILUAN_ENC_BAOJI" + type) + ")#C";
        }
        else if (3 == type)
        {
            result = "#caa66ff(" + StringManager.GetString("SUILUAN_ENC_BAOJI" + type) + ")#C";
        }
        else if (4 == type)
        {
            result = "#cff0000(" + StringManager.GetString("SUILUAN_ENC_BAOJI" + type) + ")#C";
        }

        return result;
    }

    void ShowBoxReward()
    {
        UIList.Element element = m_listResult.AddLine(1, false, true, -1);

        // Box rewards are merged by the item ID that RewardManager resolves them to, summing
        // counts for the same item. Rewards with no resolvable item are dropped.
        Hashtable table = new Hashtable();
        for (int i = 0; i < m_listBoxRewards.Count; i++)
        {
            OneReward oneReward = m_listBoxRewards[i];
            Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)oneReward.RewardType, oneReward.defineid);
            if (config != null)
            {
                uint defineID = config.m_uID;
                if (table.Contains(defineID))
                {
                    table[defineID] = (uint)table[defineID] + oneReward.count;
                }
                else
                {
                    table.Add(defineID, oneReward.count);
                }
            }
        }

        // The key order follows the hashtable's enumeration, not the order in which the rewards
        // arrived.
        ArrayList list = new System.Collections.ArrayList(table.Keys);

        // Rows of five slots are needed, rounded up. For example, 12 items give 12 % 5 = 2, so 12
        // / 5 + 1 = 3 rows. With no items this gives 0 rows and the loop below does nothing.
        int nLen = (list.Count % 5 == 0) ? (list.Count / 5) : (list.Count / 5 + 1);
        if (nLen > 1)
        {
            for (int i = 1; i < nLen; i++)
            {
                // The template has only slots 0 to 4. Each extra row clones those five, names the
                // copies by running index (row 1 gives 5 to 9) and shifts them down by 120 per
                // row, so with 3 rows the clones sit 120 and 240 lower.
                for (int j = 0; j < 5; j++)
                {
                    int nIndex = i * 5 + j;
                    UIImage imgbg = (UIImage)element.m_Collection.GetObject("icon_boxbj_" + j, UIObject.UIObjectType.Image);
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_box_" + j, UIObject.UIObjectType.Icon);
                    UIText num = (UIText)element.m_Collection.GetObject("txt_box_num_" + j, UIObject.UIObjectType.Text);
                    UIText name = (UIText)element.m_Collection.GetObject("txt_box_name_" + j, UIObject.UIObjectType.Text);

                    UIImage imgbgclone = (UIImage)element.m_Collection.CloneObject(imgbg ,"icon_boxbj_" + nIndex);
                    UIIcon cloneicon = (UIIcon)element.m_Collection.CloneObject(icon, "icon_box_" + nIndex);
                    UIText clonenum = (UIText)element.m_Collection.CloneObject(num, "txt_box_num_" + nIndex);
                    UIText clonename = (UIText)element.m_Collection.CloneObject(name, "txt_box_name_" + nIndex);
                    imgbgclone.m_fInitY = imgbg.m_fInitY + i * 120;
                    cloneicon.m_fInitY = icon.m_fInitY + i * 120;
                    clonenum.m_fInitY = num.m_fInitY + i * 120;
                    clonename.m_fInitY = name.m_fInitY + i * 120;
                }
            }
            // The line's height grows by 120 for each extra row, so the list layout leaves room
            // for the clones.
            element.m_fSize += (nLen - 1) * 120;
        }

        for (int i = 0; i < nLen * 5; i++)
        {
            UIImage imgbg = (UIImage)element.m_Collection.GetObject("icon_boxbj_" + i, UIObject.UIObjectType.Image);
            UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_box_" + i, UIObject.UIObjectType.Icon);
            UIText num = (UIText)element.m_Collection.GetObject("txt_box_num_" + i, UIObject.UIObjectType.Text);
            UIText name = (UIText)element.m_Collection.GetObject("txt_box_name_" + i, UIObject.UIObjectType.Text);
            // Slots past the item count, or whose item config is missing, are hidden. With 12
            // items in 15 slots, slots 12 to 14 are hidden.
            if (i < list.Count)
            {
                uint defineID = (uint)list[i];
                uint num_ = (uint)table[defineID];

                Item.Config config = Item.GetItem(defineID);
                if (config != null)
                {
                    icon.LoadItem(config,true);
                    num.SetText("x" + num_);
                    name.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
                    continue;
                }
            }

            imgbg.SetVisible(false);
            icon.SetVisible(false);
            num.SetVisible(false);
            name.SetVisible(false);
        }

        m_listBoxRewards.Clear();
    }

    void ShowAddBuff()
    {
        UIList.Element element = m_listResult.AddLine(2, false, true, -1);

        // The line has eight buff slots, so any selected buffs past the eighth are not shown. A
        // slot whose buff info is missing keeps the template text and stays visible.
        for (int i = 0; i < 8; i++)
        {
            UIText buff = (UIText)element.m_Collection.GetObject("txt_buff_" + i, UIObject.UIObjectType.Text);
            if (i < m_listSelectBuff.Count)
            {
                SuiLuan.SuiLuanBuff buffInfo = SuiLuan.GetSuiLuanBuff(m_listSelectBuff[i]);
                if (buffInfo != null)
                {
                    // The buff name is looked up under its upper-cased name key and followed by
                    // the value as a plus percentage. Each part has its own color tag.
                    buff.SetText("#ce8e4bc" + StringManager.GetString(buffInfo.m_strName.ToUpper()) + "#C#c319041+" + buffInfo.m_nValue + "%#C");
                }
            }
            else
            {
                buff.SetVisible(false);
            }
        }

        UIText useStar = (UIText)element.m_Collection.GetObject("txt_use_star", UIObject.UIObjectType.Text);
        useStar.SetText(m_nUseStar.ToString());

        // The buffer and star total are reset so the next result line only shows what was chosen
        // afterwards.
        m_listSelectBuff.Clear();
        m_nUseStar = 0;
    }

    void ShowAllResult()
    {
        UIList.Element element = m_listResult.AddLine(3, false, true, -1);
        uint weiMing = 0;
        uint jingBi = 0;
        // The summary totals use the run-wide lists, which are never cleared in this class, so the
        // figures cover every pass of the sweep.
        for (int i = 0; i < m_listAllRewards.Count; i++)
        {
            if (m_listAllRewards[i].RewardType == (uint)RewardManager.ERewardType.SuiLuanWeiMing)
            {
                weiMing += m_listAllRewards[i].count;
            }
            else if (m_listAllRewards[i].RewardType == (uint)RewardManager.ERewardType.SuiLuanJingBi)
            {
                jingBi += m_listAllRewards[i].count;
            }
        }

        UIText weiming = (UIText)element.m_Collection.GetObject("txt_weiming", UIObject.UIObjectType.Text);
        UIText jingbi = (UIText)element.m_Collection.GetObject("txt_jingbi", UIObject.UIObjectType.Text);
        weiming.SetText(GameCommon.changeWan(weiMing, 100));
        jingbi.SetText(GameCommon.changeWan(jingBi, 100));

        Hashtable table = new Hashtable();
        for (int i = 0; i < m_listAllBoxRewards.Count; i++)
        {
            OneReward oneReward = m_listAllBoxRewards[i];
            Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)oneReward.RewardType, oneReward.defineid);
            if (config != null)
            {
                uint defineID = config.m_uID;
                if (table.Contains(defineID))
                {
                    table[defineID] = (uint)table[defineID] + oneReward.count;
                }
                else
                {
                    table.Add(defineID, oneReward.count);
                }
            }
        }

        ArrayList list = new System.Collections.ArrayList(table.Keys);
        // Unlike ShowBoxReward, an empty list still gives one row, so the five template slots are
        // all hidden rather than left untouched. For example, 0 items give 1 row, 10 give 2 and 11
        // give 3.
        int nLen = (list.Count == 0 || list.Count % 5 != 0) ? (list.Count / 5 + 1) : (list.Count / 5);
        if (nLen > 1)
        {
            for (int i = 1; i < nLen; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    int nIndex = i * 5 + j;
                    UIImage imgbg = (UIImage)element.m_Collection.GetObject("icon_boxbj_" + j, UIObject.UIObjectType.Image);
                    UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_box_" + j, UIObject.UIObjectType.Icon);
                    UIText num = (UIText)element.m_Collection.GetObject("txt_box_num_" + j, UIObject.UIObjectType.Text);
                    UIText name = (UIText)element.m_Collection.GetObject("txt_box_name_" + j, UIObject.UIObjectType.Text);

                    UIImage imgbgclone = (UIImage)element.m_Collection.CloneObject(imgbg, "icon_boxbj_" + nIndex);
                    UIIcon cloneicon = (UIIcon)element.m_Collection.CloneObject(icon, "icon_box_" + nIndex);
                    UIText clonenum = (UIText)element.m_Collection.CloneObject(num, "txt_box_num_" + nIndex);
                    UIText clonename = (UIText)element.m_Collection.CloneObject(name, "txt_box_name_" + nIndex);
                    imgbgclone.m_fInitY = imgbg.m_fInitY + i * 120;
                    cloneicon.m_fInitY = icon.m_fInitY + i * 120;
                    clonenum.m_fInitY = num.m_fInitY + i * 120;
                    clonename.m_fInitY = name.m_fInitY + i * 120;
                }
            }
            // Besides the line height, both background images here are stretched by 120 per extra
            // row so they frame the cloned rows.
            UIImage tankuang = (UIImage)element.m_Collection.GetObject("nc_tankuangxinxibg0", UIObject.UIObjectType.Image);
            UIImage tankuang1 = (UIImage)element.m_Collection.GetObject("nc_tankuangxinxibg1", UIObject.UIObjectType.Image);
            tankuang.m_fHeight += (nLen - 1) * 120;
            tankuang1.m_fHeight += (nLen - 1) * 120;
            element.m_fSize += (nLen - 1) * 120;
        }

        for (int i = 0; i < nLen * 5; i++)
        {
            UIImage imgbg = (UIImage)element.m_Collection.GetObject("icon_boxbj_" + i, UIObject.UIObjectType.Image);
            UIIcon icon = (UIIcon)element.m_Collection.GetObject("icon_box_" + i, UIObject.UIObjectType.Icon);
            UIText num = (UIText)element.m_Collection.GetObject("txt_box_num_" + i, UIObject.UIObjectType.Text);
            UIText name = (UIText)element.m_Collection.GetObject("txt_box_name_" + i, UIObject.UIObjectType.Text);
            if (i < list.Count)
            {
                uint defineID = (uint)list[i];
                uint num_ = (uint)table[defineID];

                Item.Config config = Item.GetItem(defineID);
                if (config != null)
                {
                    icon.LoadItem(config,true);
                    num.SetText("x" + num_);
                    name.SetText(GameCommon.GetQualityColor(config.m_strName, config.m_uQuality));
                    continue;
                }
            }

            imgbg.SetVisible(false);
            icon.SetVisible(false);
            num.SetVisible(false);
            name.SetVisible(false);
        }
    }

    /// <summary>
    /// Sets the box wait flag from outside the class. Passing false lets OnUpdate continue the
    /// sweep after a manual box opening.
    /// </summary>
    internal void SetOpenBoxState(bool bWait)
    {
        m_bWaitOpenBox = bWait;
    }

    UIPanel m_uiPanel           = null;
    UIList m_listResult         = null;

    /// <summary>
    /// m_fTime is the seconds since the panel was created and drives the 60-second confirm button.
    /// m_fIntervelTime is the remaining pause before the next stage.
    /// </summary>
    float m_fTime               = 0;
    float m_fIntervelTime       = 0;
    bool m_bStartSaoDang        = false;        /// 扫荡
    bool m_bWaitSelBuff         = false;        /// 等待选择随机战斗祝福
    bool m_bWaitOpenBox         = false;        /// 等待开宝箱.
    /// <summary>
    /// This is the pass of the most recently started stage. ShowResult compares it with m_nHighPass
    /// to detect the end of the run.
    /// </summary>
    uint m_uCurPass             = 0;

    const float TIME_WAIT       = 0.5f;         /// 波与波之间等待的时间

    /// 扫荡关卡信息
    List<SaoDangStage> m_listSaoDangPass    = new List<SaoDangStage>();

    /// <summary>
    /// The two run-wide lists feed ShowAllResult. The two per-stage buffers below them, along with
    /// the buff list and star total, are emptied each time their line is shown.
    /// </summary>
    List<OneReward> m_listAllRewards        = new List<OneReward>();
    List<OneReward> m_listAllBoxRewards     = new List<OneReward>();
    List<OneReward> m_listRewards           = new List<OneReward>();
    List<OneReward> m_listBoxRewards        = new List<OneReward>();
    List<uint> m_listSelectBuff             = new List<uint>();
    uint m_nUseStar                         = 0;

    /// Stage信息
    class SaoDangStage
    {
        /// <summary>
        /// Start and end pass bound the range sent with the sweep request. StartSaoDang sets both
        /// to the same pass.
        /// </summary>
        internal uint _uStartPass               = 0;
        internal uint _uEndPass                 = 0;
        /// <summary>
        /// These flags are copied into the wait flags by BeginStage. A buff pass waits for
        /// OnSelectBuff, and a box pass waits for the box to be opened.
        /// </summary>
        internal bool _bBuffPass                = false;
        internal bool _bBoxPass                 = false;
    }
}
