/*
 * Drives an arena screen that lists ranked battle targets. OnCreate wires the buttons and the
 * list, then asks ServiceWarManager for targets. ShowInfo lays the targets out as a three-slot
 * podium row followed by rows of six, then scrolls to the player's own position. Each frame,
 * OnUpdate refreshes the countdown and leaves for the main UI when no arena period is set. While
 * the list rolls, it also keeps the background in step and creates or destroys 3D models as rows
 * enter or leave view. Clicking a model runs OnClickPlayer, which checks invite, time, level, self
 * and remaining tries before starting a battle.
 */
using System;
using System.Collections.Generic;

class UIServiceWar2 : IGameUI<UIServiceWar2>
{
    UIPanel m_uiPanel = null;

    UIText m_txtRank = null;

    UIText m_txtBattleTimes = null;

    UIText m_txtOverTimes = null;

    UIImage m_imageBG = null;

    UIImage m_imgRewardRed = null;

    UIList m_listPlayers = null;

    /// <summary>
    /// Rank-sorted copy of ServiceWarManager.m_ArenaTargetList, rebuilt by each ShowInfo call.
    /// </summary>
    List<stKFArenaItem> m_TargetList = new List<stKFArenaItem>();

    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uiservice_war2.xml");
        this.m_uiPanel.SetCallBack("btn_close", this.OnButtonClose, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_rule", this.OnButtonRule, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_rank", this.OnButtonRank, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_shop", this.OnButtonShop, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_reward", this.OnButtonReward, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_buzhen", this.OnButtonBuZhen, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_backmain", this.OnButtonBackMain, UIObject.UIObjectType.TypeMax, null);
        this.m_uiPanel.SetCallBack("btn_add_times", this.OnButtonAddTimes, UIObject.UIObjectType.TypeMax, null);
        this.m_txtRank = (UIText)this.m_uiPanel.GetObject("txt_rank", UIObject.UIObjectType.Text);
        this.m_txtBattleTimes = (UIText)this.m_uiPanel.GetObject("txt_fight_times", UIObject.UIObjectType.Text);
        this.m_txtOverTimes = (UIText)this.m_uiPanel.GetObject("txt_over_time", UIObject.UIObjectType.Text);
        this.m_txtOverTimes.SetText(string.Empty);
        this.m_imageBG = (UIImage)this.m_uiPanel.GetObject("arena_bg", UIObject.UIObjectType.Image);
        this.m_imgRewardRed = (UIImage)this.m_uiPanel.GetObject("image_reward_red", UIObject.UIObjectType.Image);
        // The red dot follows CheckAllServiceReward; UpdateRewardRed refreshes it later.
        this.m_imgRewardRed.SetVisible(ServiceWarManager.CheckAllServiceReward());
        this.m_listPlayers = (UIList)this.m_uiPanel.GetObject("list_players", UIObject.UIObjectType.List);
        // The rect and height are set to the full screen height before Initialize, so the list is
        // initialized at that size.
        this.m_listPlayers.m_Rect.m_fTop = 0f;
        this.m_listPlayers.m_Rect.m_fBottom = UIManager.m_fScreenHeight;
        this.m_listPlayers.m_fHeight = this.m_listPlayers.m_Rect.GetHeight();
        this.m_listPlayers.Initialize();
        this.m_listPlayers.m_Scroll.m_bCanOverMove = false;
        // Requested last, after every widget exists; the list stays empty until ShowInfo fills it.
        ServiceWarManager.SendGetTarget();
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // An arena period counts as set only when both begin and end times are nonzero; otherwise
        // this frame sends the player back to the main UI.
        if (ServiceWarManager.m_nArenaBeginTime > 0u && ServiceWarManager.m_nArenaEndTime != 0u) {
            double leftSeconds = ServiceWarManager.m_nArenaEndTime - RoleInfo.getServerTimeNow();
            if (leftSeconds > 0.0) {
                this.m_txtOverTimes.SetText("#c22f400" + GameCommon.ChangeTime((uint)leftSeconds));
            }
            else {
                // After the end time, the countdown becomes the over text, and the counter frames,
                // tries text and add-tries button are hidden, the same as in ShowInfo.
                this.m_txtOverTimes.SetText(StringManager.GetString("SERVICE_WAR_OVER2"));
                this.m_uiPanel.SetObjectVisible("zm_shuzikuang0", false);
                this.m_uiPanel.SetObjectVisible("zm_shuzikuang1", false);
                this.m_uiPanel.SetObjectVisible("zm_shuzikuang2", false);
                this.m_uiPanel.SetObjectVisible("txt_fight_times", false);
                this.m_uiPanel.SetObjectVisible("btn_add_times", false);
            }
        }
        else {
            this.OnButtonBackMain();
        }
        // The work below runs only while the list is rolling, so a still list adds no per-frame
        // cost.
        if (this.m_listPlayers != null && this.m_listPlayers.m_Scroll.m_bRolling) {
            if (this.m_imageBG != null) {
                // Dividing the slider value by m_fElementSize gives the scroll fraction that
                // SetArenaBGSlider expects.
                float fSlider = this.m_listPlayers.m_fSliderValue / this.m_listPlayers.m_fElementSize;
                this.SetArenaBGSlider(fSlider);
            }
            this.HideInvisiblePartner();
        }
    }

    /// <summary>
    /// Moves the background by fSlider times its overflow (rect height minus screen height); for
    /// example, a 1600-high image on a 720-high screen at fSlider 0.5 moves up 440. The move is
    /// applied only while top &lt;= 0 and bottom &gt;= screen height, that is, while the image
    /// still spans the screen; otherwise the last position is kept.
    /// </summary>
    void SetArenaBGSlider(float fSlider)
    {
        float offset = -fSlider * (this.m_imageBG.m_Rect.GetHeight() - UIManager.GetUIScreenHeight());
        float top = this.m_imageBG.m_fInitY + offset;
        float bottom = top + this.m_imageBG.m_fInitHeight;
        if (top <= 0f && bottom >= UIManager.GetUIScreenHeight()) {
            this.m_imageBG.m_Rect.m_fTop = this.m_imageBG.m_fInitY + offset;
            this.m_imageBG.m_Rect.m_fBottom = this.m_imageBG.m_Rect.m_fTop + this.m_imageBG.m_fInitHeight;
        }
    }

    /// <summary>
    /// Calls Initialize on 3D objects in rows that overlap the viewport (offset + size &gt;= 0 and
    /// offset &lt; m_fListSize) and Destroy on those in rows outside it. Only objects with
    /// m_bVisible are touched, so slots that ShowOnePalyer hid for missing players stay as they
    /// are.
    /// </summary>
    void HideInvisiblePartner()
    {
        if (this.m_listPlayers == null) {
            return;
        }
        int count = this.m_listPlayers.m_ListElement.Count;
        for (int i = 0; i < count; i++) {
            UIList.Element element = this.m_listPlayers.m_ListElement[i];
            if (element.m_fOffset + element.m_fSize >= 0f && element.m_fOffset < this.m_listPlayers.m_fListSize) {
                UIObjectCollection collection = element.m_Collection;
                int count2 = collection.m_ListObject.Count;
                for (int j = 0; j < count2; j++) {
                    if (collection.m_ListObject[j].m_bVisible) {
                        if (collection.m_ListObject[j].m_eType == UIObject.UIObjectType.Object3D) {
                            collection.m_ListObject[j].Initialize();
                        }
                    }
                }
            }
            else {
                UIObjectCollection collection = element.m_Collection;
                int count3 = collection.m_ListObject.Count;
                for (int k = 0; k < count3; k++) {
                    if (collection.m_ListObject[k].m_bVisible) {
                        if (collection.m_ListObject[k].m_eType == UIObject.UIObjectType.Object3D) {
                            collection.m_ListObject[k].Destroy();
                        }
                    }
                }
            }
        }
    }

    void OnButtonClose()
    {
        // Closing returns to UIServiceWarMain rather than to the main UI.
        IGameUI<UIServiceWar2>.Close(false);
        IGameUI<UIServiceWarMain>.Instance(true);
    }

    void OnButtonRule()
    {
        IGameUI<UIHelp>.Instance(true).showType(HELP_TYPE.SERVICE_WAR2);
    }

    void OnButtonRank()
    {
        IGameUI<UIServiceWarRank2>.Instance(true);
    }

    void OnButtonShop()
    {
        // Jump data and open UIs are cleared before the shop opens with the E_SERVICE_WAR type.
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1, true);
        GameUIManager.Clear(null);
        IGameUI<UIShopMain>.Instance(true).ShowShop(E_SHOP_TYPE.E_SERVICE_WAR);
    }

    void ShopCallBack()
    {
        IGameUI<UIServiceWar2>.Instance(true);
    }

    void OnButtonReward()
    {
        IGameUI<UIServiceWarEnc2>.Instance(true);
    }

    void OnButtonBuZhen()
    {
        // This screen closes first, and UIBuZhen's close callback reopens it, so leaving the
        // formation screen returns here.
        IGameUI<UIServiceWar2>.Close(false);
        IGameUI<UIBuZhen>.Instance(true).m_pCloseCallback = delegate() {
            IGameUI<UIServiceWar2>.Instance(true);
        };
    }

    /// <summary>
    /// Also called from OnUpdate each frame while no arena period is set.
    /// </summary>
    void OnButtonBackMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }

    void OnButtonAddTimes()
    {
        // Purchasable tries are capped by both the price table length and the VIP allowance: with
        // 5 prices, a VIP allowance of 3 and 3 already bought, leftBuyTimes is 0, and the charge
        // box opens instead of the buy dialog.
        uint buyLimit = Math.Min((uint)ServiceWarConfig.m_ListArenaBuyPrice.Count, RoleInfo.m_Vip.m_uKFArenaTimesBuy);
        uint leftBuyTimes = buyLimit - ServiceWarManager.m_uBuyArenaTimes;
        if (leftBuyTimes <= 0u) {
            PayManager.ShowChargeBox(StringManager.GetString("BUY_LIMIT_TIPS"));
        }
        else {
            IGameUI<UIServiceWarAddTimes>.Instance(true).ShowAddTims(2u, new UIServiceWarAddTimes.CALL_BACK_BUY_TIMES(this.BuyTimesCallBack));
        }
    }

    void BuyTimesCallBack(uint uBuyTimes)
    {
        ServiceWarManager.BuyArenaBattleTims(uBuyTimes);
    }

    /// <summary>
    /// The sender's m_UserData is the player id set in ShowOnePalyer. Checks run in order (invite,
    /// end time, level 60, self, remaining tries); the first one that fails shows a tip and stops.
    /// </summary>
    void OnClickPlayer()
    {
        if (UIManager.m_pSender == null) {
            return;
        }
        string playerId = (string)UIManager.m_pSender.m_UserData;
        if (string.Empty == playerId) {
            return;
        }
        if (!ServiceWarManager.m_bWar2Invite) {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_NOT_INVITE"), 2f, false);
            return;
        }
        double leftSeconds = ServiceWarManager.m_nArenaEndTime - RoleInfo.getServerTimeNow();
        if (leftSeconds <= 0.0) {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_OVER2"), 2f, false);
        }
        else if (RoleInfo.m_uLevel < 60u) {
            TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_LEVEL_LIMIT"), 2f, false);
        }
        else if (playerId == RoleInfo.m_strGuid) {
            TipsManage.ShowTips(StringManager.GetString("ARENA_NO_SELECT_SELF"), 2f, false);
        }
        else if (0u == ServiceWarManager.m_uArenaTimes) {
            if (ServiceWarManager.m_uBuyArenaTimes < RoleInfo.m_Vip.m_uKFArenaTimesBuy) {
                IGameUI<UIServiceWarAddTimes>.Instance(true).ShowAddTims(2u, new UIServiceWarAddTimes.CALL_BACK_BUY_TIMES(this.BuyTimesCallBack));
            }
            else {
                TipsManage.ShowTips(StringManager.GetString("SERVICE_WAR_TIMES_OVER"), 2f, false);
            }
        }
        else {
            ServiceWarManager.BeginBattleTarget(playerId, 2u);
        }
    }

    /// <summary>
    /// Redraws everything from ServiceWarManager state and rebuilds the list from scratch;
    /// m_TargetList and the list UI are both cleared first, so repeated calls do not stack rows.
    /// </summary>
    internal void ShowInfo()
    {
        double leftSeconds = ServiceWarManager.m_nArenaEndTime - RoleInfo.getServerTimeNow();
        if (leftSeconds <= 0.0) {
            this.m_txtOverTimes.SetText(StringManager.GetString("SERVICE_WAR_OVER2"));
            this.m_uiPanel.SetObjectVisible("zm_shuzikuang0", false);
            this.m_uiPanel.SetObjectVisible("zm_shuzikuang1", false);
            this.m_uiPanel.SetObjectVisible("zm_shuzikuang2", false);
            this.m_uiPanel.SetObjectVisible("txt_fight_times", false);
            this.m_uiPanel.SetObjectVisible("btn_add_times", false);
        }
        else {
            this.m_txtOverTimes.SetText("#c22f400" + GameCommon.ChangeTime((uint)leftSeconds));
        }
        this.m_txtBattleTimes.SetText(StringManager.GetString("SERVICE_WAR_BATTLE_TIMES") + ":" + ServiceWarManager.m_uArenaTimes);
        // Rank is shown only for values 1 to 100; 0 or anything higher shows the no-rank string.
        if (ServiceWarManager.m_uArenaRank > 0u && ServiceWarManager.m_uArenaRank <= 100u) {
            this.m_txtRank.SetText(ServiceWarManager.m_uArenaRank.ToString());
        }
        else {
            this.m_txtRank.SetText(StringManager.GetString("DUP_RANK_NOMINE"));
        }
        this.m_TargetList.Clear();
        this.m_listPlayers.Clear();
        this.m_TargetList.AddRange(ServiceWarManager.m_ArenaTargetList.ToArray());
        // Sorted ascending by rank so the podium row gets the three best ranks.
        this.m_TargetList.Sort(delegate(stKFArenaItem a, stKFArenaItem b) {
            return a.rank.CompareTo(b.rank);
        });
        UIList.Element element = this.m_listPlayers.AddLine(0, false, true, -1);
        // selfOffset tracks the scroll offset of the player's own row. It starts past the podium row and
        // grows row by row until the player is found.
        float selfOffset = element.m_fSize;
        bool bIsSelf = false;
        // The podium row always gets three slot calls; slots beyond the target count are hidden by
        // passing null.
        for (int i = 0; i < 3; i++) {
            if (i < this.m_TargetList.Count) {
                stKFArenaItem stKFArenaItem = this.m_TargetList[i];
                this.ShowOnePalyer(element, stKFArenaItem, i);
                if (stKFArenaItem.playerId == RoleInfo.m_strGuid) {
                    bIsSelf = true;
                }
            }
            else {
                this.ShowOnePalyer(element, null, i);
            }
        }
        if (this.m_TargetList.Count > 3) {
            int restCount = this.m_TargetList.Count - 3;
            // Ceiling of the remainder over six: 10 targets leave 7, giving 2 rows, the second
            // with one filled slot.
            int rowCount = (restCount % 6 != 0) ? (restCount / 6 + 1) : (restCount / 6);
            for (int j = 0; j < rowCount; j++) {
                element = this.m_listPlayers.AddLine(1, false, true, -1);
                bool isShortRow = false;
                for (int k = 0; k < 6; k++) {
                    // Maps row j, slot k onto the sorted list after the podium; for example, row
                    // 1, slot 2 is index 11.
                    int index = 3 + j * 6 + k;
                    if (index < this.m_TargetList.Count) {
                        stKFArenaItem stKFArenaItem2 = this.m_TargetList[index];
                        this.ShowOnePalyer(element, stKFArenaItem2, k);
                        if (stKFArenaItem2.playerId == RoleInfo.m_strGuid) {
                            // When the player is found at slot k, only (k + 1) / 6 of this row's
                            // size is added (slot 1 adds a third). Later rows are no longer
                            // counted because bIsSelf stays true.
                            selfOffset += element.m_fSize * ((k + 1) / 6f);
                            bIsSelf = true;
                        }
                    }
                    else {
                        this.ShowOnePalyer(element, null, k);
                        // At the first empty slot of the last row, m_fSize is cut to a fixed value
                        // chosen by k, the number of filled slots. Slot 0 is never empty because
                        // rowCount rounds up.
                        if (!isShortRow) {
                            if (k == 1) {
                                element.m_fSize = 190f;
                            }
                            else if (k == 2) {
                                element.m_fSize = 350f;
                            }
                            else if (k == 3) {
                                element.m_fSize = 540f;
                            }
                            else if (k == 4) {
                                element.m_fSize = 710f;
                            }
                            else if (k == 5) {
                                element.m_fSize = 860f;
                            }
                            isShortRow = true;
                        }
                    }
                }
                // Full rows before the player's row are added whole, and a short row never is.
                // With 15 targets and the player at sorted index 10 (row 1, slot 1), selfOffset is
                // the podium plus one row plus a third of a row.
                if (!bIsSelf && !isShortRow) {
                    selfOffset += element.m_fSize;
                }
            }
        }
        this.m_listPlayers.AdjustSize();
        // Scrolling by selfOffset minus the viewport size puts the player's position at the bottom
        // edge of the view; the background then gets the same fraction as in OnUpdate.
        float slider = selfOffset - this.m_listPlayers.m_fListSize;
        this.m_listPlayers.m_Scroll.SetSlider(slider, 0f, false);
        if (this.m_imageBG != null) {
            float fSlider = slider / this.m_listPlayers.m_fElementSize;
            this.SetArenaBGSlider(fSlider);
        }
    }

    /// <summary>
    /// Fills slot nIndex of a row by appending the index to object names (partner3d_2, txt_name_2
    /// and so on). A real player gets a clickable model that carries the player id; null hides
    /// every object of the slot.
    /// </summary>
    void ShowOnePalyer(UIList.Element element, stKFArenaItem pInfo, int nIndex)
    {
        if (pInfo != null) {
            UIObject3D uIObject3D = (UIObject3D)element.m_Collection.GetObject("partner3d_" + nIndex, UIObject.UIObjectType.Object3D);
            uIObject3D.Load(pInfo.model, true, 0);
            uIObject3D.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickPlayer);
            uIObject3D.m_UserData = pInfo.playerId;
            uIObject3D.m_strSpecialAnimName = "jjc";
            UIText nameText = (UIText)element.m_Collection.GetObject("txt_name_" + nIndex, UIObject.UIObjectType.Text);
            UIText rankText = (UIText)element.m_Collection.GetObject("txt_rank_" + nIndex, UIObject.UIObjectType.Text);
            UIText powerText = (UIText)element.m_Collection.GetObject("txt_atk_" + nIndex, UIObject.UIObjectType.Text);
            UIText serverText = (UIText)element.m_Collection.GetObject("txt_service_" + nIndex, UIObject.UIObjectType.Text);
            nameText.SetText(pInfo.name);
            // The player's own name gets a separate color value; everyone else gets uint.MaxValue.
            nameText.SetDefaultColor((pInfo.playerId != RoleInfo.m_strGuid) ? uint.MaxValue : 4281001510u);
            rankText.SetText(pInfo.rank.ToString());
            powerText.SetText(GameCommon.changeWan(pInfo.zdl, 100u));
            serverText.SetText(ServiceWarManager.GetServerName(pInfo.gsid, pInfo.servername));
            UIImage topBgImage = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "1", UIObject.UIObjectType.Image);
            UIImage middleBgImage = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "2", UIObject.UIObjectType.Image);
            UIImage bottomBgImage = (UIImage)element.m_Collection.GetObject("item_bg_" + nIndex + "3", UIObject.UIObjectType.Image);
            // The player's own entry takes precedence over the top-three backgrounds; other
            // entries keep the row's default images.
            if (pInfo.playerId == RoleInfo.m_strGuid) {
                topBgImage.Load("zjjc_wanjiadiban0", false);
                middleBgImage.Load("zjjc_wanjiadiban1", false);
                bottomBgImage.Load("zjjc_wanjiadiban2", false);
            }
            else if (pInfo.rank <= 3u) {
                topBgImage.Load("zjjc_kaoqiandiban", false);
                middleBgImage.Load("zjjc_kaoqiandibanzhong", false);
                bottomBgImage.Load("zjjc_kaoqiandibanxia", false);
            }
        }
        else {
            element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "0", false);
            element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "1", false);
            element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "2", false);
            element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "3", false);
            element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "4", false);
            element.m_Collection.SetObjectVisible("item_bg_" + nIndex + "5", false);
            element.m_Collection.SetObjectVisible("partner3d_" + nIndex, false);
            element.m_Collection.SetObjectVisible("txt_name_" + nIndex, false);
            element.m_Collection.SetObjectVisible("item_rank_" + nIndex, false);
            element.m_Collection.SetObjectVisible("txt_rank_" + nIndex, false);
            element.m_Collection.SetObjectVisible("img_zhanli_" + nIndex, false);
            element.m_Collection.SetObjectVisible("txt_atk_" + nIndex, false);
            element.m_Collection.SetObjectVisible("item_huangguan_" + nIndex, false);
            element.m_Collection.SetObjectVisible("item_paimingdiban_" + nIndex, false);
        }
    }

    /// <summary>
    /// A lighter refresh than ShowInfo: only the tries text is rewritten, without rebuilding the
    /// list.
    /// </summary>
    internal void ShowFightTimes()
    {
        this.m_txtBattleTimes.SetText(StringManager.GetString("SERVICE_WAR_BATTLE_TIMES") + ":" + ServiceWarManager.m_uArenaTimes);
    }

    internal void UpdateRewardRed()
    {
        this.m_imgRewardRed.SetVisible(ServiceWarManager.CheckAllServiceReward());
    }
}
