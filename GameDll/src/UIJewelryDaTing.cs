/*
 * Shows a panel of companion entries taken from JewelryStoreManage.m_JewelryShiNvData: a circular
 * scrolling list of heads, a 3D model with a platform effect, closeness level and progress, and
 * buttons that set the shown companion or open other companion panels. OnCreate wires the panel,
 * then ShowPanel builds the list and selects the first key. Selecting goes through
 * OnButtonShiNvClick, which stores m_showId and calls ShowShiNvInfo, which calls SetSelectBag to
 * highlight and scroll. Later actions read m_showId, and the list lines must keep the dictionary's
 * key order for SetSelectBag's index lookup to match.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
internal class UIJewelryDaTing : IGameUI<UIJewelryDaTing> {
    protected override void OnCreate() {
        this.m_uiPanel = UIManager.CreatePanel("ui/uijewelrydating.xml");
        this.m_close = (this.m_uiPanel.SetCallBack("btnclose", new UIManager.UICallBackDelegate(this.OnClickClose), UIObject.UIObjectType.Button, null) as UIButton);
        this.m_select = (this.m_uiPanel.SetCallBack("zhanshi", new UIManager.UICallBackDelegate(this.OnSelectClick), UIObject.UIObjectType.Button, null) as UIButton);
        this.m_shuangXiu = (this.m_uiPanel.SetCallBack("btnshuangxiu", new UIManager.UICallBackDelegate(this.OnShuangXiuClick), UIObject.UIObjectType.Button, null) as UIButton);
        this.m_songLi = (this.m_uiPanel.SetCallBack("btnsongli", new UIManager.UICallBackDelegate(this.OnSongLiClick), UIObject.UIObjectType.Button, null) as UIButton);
        this.m_anMo = (this.m_uiPanel.SetCallBack("btanmo", new UIManager.UICallBackDelegate(this.OnAnMoClick), UIObject.UIObjectType.Button, null) as UIButton);
        this.m_partner3d = (this.m_uiPanel.GetObject("partner3d", UIObject.UIObjectType.Object3D) as UIObject3D);
        this.m_pingTai = (this.m_uiPanel.GetObject("effect_pingtai", UIObject.UIObjectType.Object3D) as UIObject3D);
        this.m_shiNvName = (this.m_uiPanel.GetObject("partnername", UIObject.UIObjectType.Text) as UIText);
        this.m_huDongTips0 = (this.m_uiPanel.GetObject("partnerhudongtips0", UIObject.UIObjectType.Text) as UIText);
        this.m_huDongTips1 = (this.m_uiPanel.GetObject("partnerhudongtips1", UIObject.UIObjectType.Text) as UIText);
        this.m_closeTips = (this.m_uiPanel.GetObject("partnerpeiyangtips0", UIObject.UIObjectType.Text) as UIText);
        this.m_closeNumText = (this.m_uiPanel.GetObject("progress_txt", UIObject.UIObjectType.Text) as UIText);
        this.m_shuangXiuTips0 = (this.m_uiPanel.GetObject("partnershuangxiutips0", UIObject.UIObjectType.Text) as UIText);
        this.m_shuangXiuTips1 = (this.m_uiPanel.GetObject("partnershuangxiutips1", UIObject.UIObjectType.Text) as UIText);
        this.m_closeProgress = (this.m_uiPanel.GetObject("progress", UIObject.UIObjectType.Progress) as UIProgress);
        this.m_listShiNv = (this.m_uiPanel.GetObject("listshinv", UIObject.UIObjectType.List) as UIList);
        // The list is laid out along a circle of radius 380 covering 0.4 of it, with rolling
        // enabled and no clipping.
        this.m_listShiNv.m_fRadius = 380f;
        this.m_listShiNv.m_bCircle = true;
        this.m_listShiNv.m_bCircleRightBottom = false;
        this.m_listShiNv.m_fCirclePercent = 0.4f;
        this.m_listShiNv.m_bClipOut = false;
        this.m_listShiNv.m_bRollEnable = true;
        List<UIMoneyInfoList.MoneyType> list = new List<UIMoneyInfoList.MoneyType>();
        list.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        list.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        list.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        list.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance(true).ShowMoneyInfo(list, 250f, -5f, true);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(this.m_uiPanel);
        // ShowPanel runs before the back-to-main callback is registered, so the first selection
        // happens during creation.
        this.ShowPanel();
        this.m_backMain = (this.m_uiPanel.SetCallBack("btn_backmain", new UIManager.UICallBackDelegate(this.OnButtonMain), UIObject.UIObjectType.TypeMax, null) as UIButton);
    }
    protected override void OnDestroy() {
        this.m_uiPanel.Destroy();
    }
    /// <summary>
    /// Returns to the store panel: the store is created or fetched first, then this panel is
    /// closed.
    /// </summary>
    private void OnClickClose() {
        IGameUI<UIJewelryStore>.Instance(true);
        IGameUI<UIJewelryDaTing>.Close(false);
    }
    internal override void OnUpdate() {
    }
    internal void UpdateData() {
    }
    /// <summary>
    /// Rebuilds the list from scratch with one line per key whose config is not null, in the key
    /// order of a snapshot ArrayList. An empty dictionary leaves the list cleared and skips
    /// AdjustSize.
    /// </summary>
    internal void ShowHeadAndModel() {
        this.m_listShiNv.Clear();
        UIList.Element uIElement = null;
        UIIcon uIIcon = null;
        UIImage frameImage = null;
        UIImage redDotImage = null;
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (arrayList.Count <= 0) {
            return;
        }
        var keyEnumerator = (arrayList).GetEnumerator();
        while (keyEnumerator.MoveNext()) {
            uint shiNvId = (uint)keyEnumerator.Current;
            JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[shiNvId];
            if (jewelryShiNvConfig != null) {
                uIElement = this.m_listShiNv.AddLine(0,  false, true, -1);
                // The line's user data and its frame's click callback both carry the key, so each
                // line selects its own companion.
                uIElement.m_UserData = shiNvId;
                redDotImage = (uIElement.m_Collection.GetObject("image_reddot", UIObject.UIObjectType.Image) as UIImage);
                redDotImage.SetVisible(false);
                uIIcon = (uIElement.m_Collection.GetObject("image_head", UIObject.UIObjectType.Icon) as UIIcon);
                frameImage = (uIElement.m_Collection.GetObject("image_color", UIObject.UIObjectType.Image) as UIImage);
                uint temId = shiNvId;
                // temId is copied per iteration, giving each delegate its own id.
                frameImage.m_pCallBack = delegate {
                    this.OnButtonShiNvClick(temId);
                };
                frameImage.Load("zhenrong_headkuang0",  false);
                frameImage.Load("zhenrong_headkuang" + jewelryShiNvConfig.m_Quality,  false);
                uIIcon.Load(jewelryShiNvConfig.m_headIcon);
                JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(jewelryShiNvConfig.m_id);
                // Entries with no server data have their icon disabled.
                if (jewelryShiNvSeverData == null) {
                    uIIcon.SetEnable(false);
                }
            }
        }
        this.m_listShiNv.AdjustSize();
    }
    /// <summary>
    /// Ignores ids without config and repeat clicks on the shown id. Because m_showId starts at 0,
    /// a first key of 0 would not be shown by ShowPanel. Otherwise it plays the entry's voice,
    /// records the id and refreshes the details.
    /// </summary>
    internal void OnButtonShiNvClick(uint id) {
        JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[id];
        if (jewelryShiNvConfig == null)
        {
            return;
        }
        if (this.m_showId == id)
        {
            return;
        }
        AudioManager.Play(jewelryShiNvConfig.m_voice1, true);
        this.m_showId = id;
        this.ShowShiNvInfo();
    }
    private void ShowShiNvInfo() {
        JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[this.m_showId];
        if (jewelryShiNvConfig == null)
        {
            return;
        }
        this.SetSelectBag(this.m_showId);
        this.m_partner3d.Load(jewelryShiNvConfig.m_modelId,  false, 0);
        // The platform effect id is offset by the entry's quality.
        this.m_pingTai.LoadUIEffect(166u + jewelryShiNvConfig.m_Quality, 0f);
        JewelryStoreManage.ShowShiNvModelAnimation(this.m_partner3d, this.m_showId);
        // The select button state marks whether this entry is the one currently set to show.
        if (jewelryShiNvConfig.m_id == JewelryStoreManage.m_showShiNvID)
        {
            this.m_select.SetState(2);
        }
        else
        {
            this.m_select.SetState(0);
        }
        this.m_shiNvName.SetText(jewelryShiNvConfig.m_name);
        this.m_huDongTips0.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIAN12"), jewelryShiNvConfig.m_name));
        this.m_huDongTips1.SetText(JewelryStoreManage.JudgeOpenTips(this.m_showId));
        JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(this.m_showId);
        if (jewelryShiNvSeverData != null)
        {
            // With server data, the text shows current and max closeness level, and the bar shows
            // exp over the current level's required exp, clamped at 1; 150 of 100 fills the bar
            // while the text still reads 150/100.
            string closeTipsText = string.Format(StringManager.GetString("JEWELRY_XIULIAN13"), jewelryShiNvSeverData.m_gift.level, jewelryShiNvConfig.m_closeMaxLevel);
            this.m_closeTips.SetText(closeTipsText);
            float expRatio = (float)jewelryShiNvSeverData.m_gift.exp / JewelryStoreManage.GetShiNvLevelExpByIDLevel(this.m_showId, jewelryShiNvSeverData.m_gift.level);
            if (expRatio > 1f)
            {
                expRatio = 1f;
            }
            this.m_closeProgress.SetValue(expRatio);
            this.m_closeNumText.SetText(jewelryShiNvSeverData.m_gift.exp.ToString() + "/" + JewelryStoreManage.GetShiNvLevelExpByIDLevel(this.m_showId, jewelryShiNvSeverData.m_gift.level));
        }
        else
        {
            // Without server data the entry shows level 0 and an empty bar, measured against the
            // level-1 requirement.
            string closeTipsText = string.Format(StringManager.GetString("JEWELRY_XIULIAN13"), 0, jewelryShiNvConfig.m_closeMaxLevel);
            this.m_closeTips.SetText(closeTipsText);
            this.m_closeProgress.SetValue(0f);
            this.m_closeNumText.SetText(0 + "/" + JewelryStoreManage.GetShiNvLevelExpByIDLevel(this.m_showId, 1u));
        }
        this.m_shuangXiuTips0.SetText(string.Format(StringManager.GetString("JEWELRY_XIULIAN14"), jewelryShiNvConfig.m_name));
        this.m_shuangXiuTips1.SetText(JewelryStoreManage.JudgeOpenTips(this.m_showId));
    }
    /// <summary>
    /// Highlights and enlarges the line for id, then scrolls so it sits mid-range. Lines are
    /// indexed in the snapshot's key order, so the list needs one line per key in that order.
    /// offset sums the scaled sizes of lines before the match plus half the matched line's growth;
    /// totalSize sums all scaled sizes. Three 100-unit lines with the third at 1.1 give offset 200
    /// + 5 = 205 and total 310.
    /// </summary>
    internal void SetSelectBag(uint id) {
        float scrollPos = 0f;
        float offset = 0f;
        float totalSize = 0f;
        bool found = false;
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (arrayList.Count <= 0)
        {
            return;
        }
        int lineIdx = 0;
        var keyEnumerator = (arrayList).GetEnumerator();
        while (keyEnumerator.MoveNext()) {
            uint shiNvId = (uint)keyEnumerator.Current;
            UIList.Element element = this.m_listShiNv.m_ListElement[lineIdx];
            element.m_Collection.GetObject("shinvstate", UIObject.UIObjectType.Image).SetVisible(shiNvId == id);
            element.SetScale((shiNvId == id) ? 1.1f : 1f);
            totalSize += element.m_fScale * element.m_fSize;
            if (!found)
            {
                found = (shiNvId == id);
                if (!found)
                {
                    offset += element.m_fSize * element.m_fScale;
                }
                else
                {
                    offset += element.m_fSize * (element.m_fScale - 1f) * 0.5f;
                }
            }
            lineIdx++;
        }
        // Subtracting half the visible range centres the offset; the slider maximum is the content
        // size minus that range before the slider moves to scrollPos.
        scrollPos = offset - this.m_listShiNv.m_Scroll.m_fSliderRange / 2f;
        this.m_listShiNv.m_Scroll.m_fElementRange = totalSize;
        this.m_listShiNv.m_Scroll.m_fSliderMax = this.m_listShiNv.m_Scroll.m_fElementRange - this.m_listShiNv.m_Scroll.m_fSliderRange;
        this.m_listShiNv.m_Scroll.SetSlider(scrollPos, 0.5f, true);
    }
    /// <summary>
    /// Refreshes, then selects the first key of a fresh snapshot, which is the first line added
    /// when all configs are present.
    /// </summary>
    internal void ShowPanel() {
        this.UpdateData();
        this.ShowHeadAndModel();
        ArrayList arrayList = new ArrayList(JewelryStoreManage.m_JewelryShiNvData.Keys);
        if (arrayList.Count > 0)
        {
            this.OnButtonShiNvClick((uint)arrayList[0]);
        }
    }
    /// <summary>
    /// Only an entry with server data can be set as shown. The id is stored locally, sent narrowed
    /// to a byte, and the button is marked selected without waiting for a reply; otherwise the
    /// JudgeOpenTips text is shown as a tip.
    /// </summary>
    private void OnSelectClick() {
        JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(this.m_showId);
        if (jewelryShiNvSeverData != null)
        {
            JewelryStoreManage.m_showShiNvID = this.m_showId;
            Network.Send(new CS_MaidShow
            {
                index = (byte)this.m_showId
            });
            this.m_select.SetState(2);
        }
        else
        {
            JewelryShiNvConfig jewelryShiNvConfig = (JewelryShiNvConfig)JewelryStoreManage.m_JewelryShiNvData[this.m_showId];
            if (jewelryShiNvConfig != null)
            {
                TipsManage.ShowTips(JewelryStoreManage.JudgeOpenTips(this.m_showId), 2f, false);
            }
        }
    }
    /// <summary>
    /// Each of the three action buttons checks its own open-limit id, and only when
    /// OpenLimit.TipsLevelOrVipInsufficient returns true does it open its panel on the shown entry
    /// and close this one.
    /// </summary>
    private void OnShuangXiuClick()
    {
        if (OpenLimit.TipsLevelOrVipInsufficient(75u))
        {
            IGameUI<UIJewelryShuangXiu>.Instance(true).OnButtonShiNvClick(this.m_showId);
            IGameUI<UIJewelryDaTing>.Close(false);
        }
    }
    private void OnSongLiClick()
    {
        if (OpenLimit.TipsLevelOrVipInsufficient(74u))
        {
            IGameUI<UIJewelrySongLi>.Instance(true).OnButtonShiNvClick(this.m_showId);
            IGameUI<UIJewelryDaTing>.Close(false);
        }
    }
    private void OnAnMoClick()
    {
        if (OpenLimit.TipsLevelOrVipInsufficient(76u))
        {
            IGameUI<UIJewelryAnMo>.Instance(true).OnButtonShiNvClick(this.m_showId);
            IGameUI<UIJewelryDaTing>.Close(false);
        }
    }
    /// <summary>
    /// Clears skip data and all open UI before showing the main UI.
    /// </summary>
    private void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }
    private UIPanel m_uiPanel = null;
    private UIButton m_close = null;
    private UIList m_listShiNv = null;
    private UIObject3D m_partner3d = null;
    private UIObject3D m_pingTai = null;
    private UIText m_shiNvName = null;
    private UIText m_huDongTips0 = null;
    private UIText m_huDongTips1 = null;
    private UIText m_closeTips = null;
    private UIProgress m_closeProgress = null;
    private UIText m_closeNumText = null;
    private UIButton m_select = null;
    /// <summary>
    /// Id of the entry whose details are shown; 0 until the first selection and read by every
    /// button handler.
    /// </summary>
    private uint m_showId = 0u;
    private UIButton m_shuangXiu = null;
    private UIButton m_songLi = null;
    private UIButton m_anMo = null;
    private UIText m_shuangXiuTips0 = null;
    private UIText m_shuangXiuTips1 = null;
    private UIButton m_backMain = null;
}
