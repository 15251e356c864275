/*
 * Shows a popup listing received rewards and animates it into place. ShowResult fills one list row
 * per reward, shrinks the panel to 0.6 scale, shifts it by the entry's m_total_dir, and registers
 * a ShowAwardData entry in the static m_showPanelList. OnUpdate walks that list each frame, and
 * moveScale eases every unfinished entry back to full scale and its stored position. The space-key
 * callback closes the popup only after its own entry has finished moving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIGetRewardsForShow : IGameUI<UIGetRewardsForShow>
{
    /// <summary>
    /// One reward to show; itemtype is cast to RewardManager.ERewardType when the item config is
    /// looked up, and num is printed as the count.
    /// </summary>
    internal class RewardInfo
    {
        internal byte itemtype;

        internal uint id;

        internal uint num;
    }

    UIPanel m_uiPanel = null;

    UIObject3D m_obj = null;

    /// <summary>
    /// Shared by all instances: checkState animates every entry added by ShowResult, and CloseUi
    /// empties the whole list when it closes the popup.
    /// </summary>
    internal static List<ShowAwardData> m_showPanelList = new List<ShowAwardData>();

    /// <summary>
    /// Copied into each new entry's m_leftTime.
    /// </summary>
    internal static float m_totalTime = 2f;

    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uigetrewardsforShow.xml");
        // On a failed load only a log line is written; no effect is loaded and no callback is
        // wired up.
        if (this.m_uiPanel == null) {
            Debug.Log("ui/uigetrewardsforsure.xml is error");
        }
        else {
            this.m_obj = (UIObject3D)this.m_uiPanel.GetObject("texiao", UIObject.UIObjectType.Object3D);
            this.m_obj.LoadUIEffect(97u, 0f);
            this.m_uiPanel.m_bProcessEvent = true;
            // Routes the space key to CloseUi, which ignores it until this panel's open animation
            // has finished.
            this.m_uiPanel.m_SpaceCallBack = new UIManager.UICallBackDelegate(this.CloseUi);
            this.m_uiPanel.AdjustForRotationCenter();
        }
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    /// <summary>
    /// Fills the reward list and starts the entrance animation; a null or empty list returns before
    /// anything is added, animated or played.
    /// </summary>
    internal void ShowResult(List<UIGetRewardsForShow.RewardInfo> listItems)
    {
        if (listItems == null || listItems.Count <= 0) {
            return;
        }
        UIList uIList = (UIList)this.m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List);
        UIList.Element element = null;
        for (int i = 0; i < listItems.Count; i++) {
            // With up to five rewards, every row passes count - 1 as the first AddLine argument
            // (three rewards give 2); longer lists pass 4 and become scrollable below.
            if (listItems.Count <= 5) {
                element = uIList.AddLine(listItems.Count - 1, false, true, -1);
            }
            else {
                element = uIList.AddLine(4, false, true, -1);
            }
            byte itemtype = listItems[i].itemtype;
            uint id = listItems[i].id;
            uint count = listItems[i].num;
            // When no config is found, the row is still added but left unfilled.
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)((int)itemtype), id);
            if (rewardItem != null) {
                UIIcon uIIcon = (UIIcon)element.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon);
                uIIcon.LoadItem(rewardItem, true);
                UIImage fragmentImage = (UIImage)element.m_Collection.GetObject("uibag_suipian", UIObject.UIObjectType.Image);
                // The fragment marker ends hidden on every branch; only commodities whose m_ComPos
                // contains "fabaosp" get its sprite loaded first.
                if (fragmentImage != null) {
                    ItemCommodity.Config commodity = ItemCommodity.GetCommodity(id);
                    if (commodity != null) {
                        if (commodity.m_ComPos.Contains("fabaosp")) {
                            fragmentImage.Load("ronglian_suipian", false);
                            fragmentImage.SetVisible(false);
                        }
                        else {
                            fragmentImage.SetVisible(false);
                        }
                    }
                    else {
                        fragmentImage.SetVisible(false);
                    }
                }
                UIText countText = (UIText)element.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text);
                countText.SetText("x" + GameCommon.changeShiWan(count));
                UIText nameText = (UIText)element.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text);
                string strContent = rewardItem.m_strName;
                // The name is prefixed with the color code for the item's quality.
                nameText.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + strContent);
            }
        }
        uIList.AdjustSize();
        // Scrolling is enabled only when there are more than the five rows that use the smaller
        // layouts.
        if (listItems.Count <= 5) {
            uIList.m_bRollEnable = false;
        }
        else {
            uIList.m_bRollEnable = true;
        }
        ShowAwardData showAwardData = new ShowAwardData();
        showAwardData.m_showPanel = this.m_uiPanel;
        showAwardData.m_leftTime = UIGetRewardsForShow.m_totalTime;
        showAwardData.m_ftime = GameRoot.m_fTimeSinceGameStart + 1.3f;
        this.m_uiPanel.m_vScale = new Vector3(0.6f, 0.6f, 0.6f);
        // The panel starts at 0.6 scale and displaced by m_total_dir; that displaced y is saved as
        // m_panel_fy, from which moveScale subtracts up to m_total_dir to bring the panel back to
        // its original y.
        this.m_uiPanel.SetPosition(this.m_uiPanel.m_fX, this.m_uiPanel.m_fY + showAwardData.m_total_dir);
        showAwardData.m_panel_fy = this.m_uiPanel.m_fY;
        UIGetRewardsForShow.m_showPanelList.Add(showAwardData);
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio", false);
    }

    internal override void OnUpdate()
    {
        this.checkState();
    }

    internal void checkState()
    {
        // Runs over every entry in the shared list, whichever instance registered it; moveScale
        // returns at once for finished entries.
        for (int i = UIGetRewardsForShow.m_showPanelList.Count - 1; i >= 0; i--) {
            this.moveScale(UIGetRewardsForShow.m_showPanelList[i]);
        }
    }

    /// <summary>
    /// Eases an entry with progress = 0.5 * (1 - cos(pi * t / T)), which rises from 0 to 1 with a
    /// slow start and end; t is accumulated frame time clamped to m_total_time. Halfway through,
    /// progress is 0.5, so the scale is 0.8 and the panel has moved back by half of m_total_dir. At
    /// t = T the entry is marked done, and later frames skip it.
    /// </summary>
    internal void moveScale(ShowAwardData data)
    {
        if (data.m_moveOver) {
            return;
        }
        data.m_addTime += GameRoot.m_fTimeSinceLastFrame;
        // Clamping makes the final frame land exactly on scale 1.0 and the original y.
        if (data.m_addTime > data.m_total_time) {
            data.m_moveOver = true;
            data.m_addTime = data.m_total_time;
        }
        float progress = -0.5f * ((float)Math.Cos((double)(3.14159274f * data.m_addTime / data.m_total_time)) - 1f);
        data.m_showPanel.m_vScale = new Vector3(0.6f + 0.4f * progress, 0.6f + 0.4f * progress, 0.6f + 0.4f * progress);
        float offsetY = data.m_total_dir * -0.5f * ((float)Math.Cos((double)(3.14159274f * data.m_addTime / data.m_total_time)) - 1f);
        data.m_showPanel.SetPosition(data.m_showPanel.m_fX, data.m_panel_fy - offsetY);
    }

    void CloseUi()
    {
        // Closes only when an entry for this panel has m_moveOver set; the whole shared list is
        // then cleared, not just this panel's entry, before the UI closes.
        for (int i = UIGetRewardsForShow.m_showPanelList.Count - 1; i >= 0; i--) {
            if (UIGetRewardsForShow.m_showPanelList[i].m_showPanel == this.m_uiPanel && UIGetRewardsForShow.m_showPanelList[i].m_moveOver) {
                UIGetRewardsForShow.m_showPanelList.Clear();
                IGameUI<UIGetRewardsForShow>.Close(false);
                return;
            }
        }
    }
}
