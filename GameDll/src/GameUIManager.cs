/*
 * Keeps a registry of open game UI controllers, ticks them each frame, and decides when the
 * main-screen widgets, scene and objects are shown or hidden. Other code registers controllers
 * here; Update, Clear, ClearExcludeMain and skipExcludeMain walk or empty that same static list.
 * skipExcludeMain captures each open page as a list of boxed values keyed by a page-name string,
 * destroys the pages and pushes the capture onto m_kipUiData. skipBackExcludeMain later pops the
 * newest capture and reopens the pages, setting m_kipTag to 2 while it runs. UpdateFullScreenUI,
 * ShowMainUI, HideMainUI and mainScence choose the main-screen state from the current map ID, the
 * battle state and whether any full-screen panel is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏UI控制管理器。
/// </summary>
class GameUIManager
{
    /// <summary>
    /// Holds each controller at most once, because RegisterGameUI removes before adding. The newest
    /// registration sits at the end, and Update and ClearExcludeMain walk the list from that end.
    /// </summary>
    internal static List<IGameUIController> m_ListGameUI = new List<IGameUIController>();  /// 游戏UI控制器列表
    /// <summary>
    /// Set to 2 for the whole of skipBackExcludeMain and back to 0 when it ends; 0 and 2 are the
    /// only values written here. skipByEquipAndEnergyExcludeMain returns early while the value is
    /// 2.
    /// </summary>
    internal static int m_kipTag = 0;//跳转界面标记
    

    /// <summary>
    /// Removing first keeps the list free of duplicates, and it moves an already registered
    /// controller to the end. For example, registering B again on [A, B, C] gives [A, C, B].
    /// </summary>
    internal static void RegisterGameUI(IGameUIController pUI)
    {
        m_ListGameUI.Remove( pUI );
        m_ListGameUI.Add( pUI );
    }

    /// <summary>
    /// List.Remove returns false and changes nothing when the controller is absent, so an extra
    /// unregister call is harmless.
    /// </summary>
    internal static void UnRegisterGameUI(IGameUIController pUI)
    {
        m_ListGameUI.Remove( pUI );
    }

    /// <summary>
    /// Calls OnUpdate on every registered controller, newest first.
    /// </summary>
    internal static void Update()
    {
        // The extra i < Count test covers an OnUpdate call that unregisters one or more
        // controllers. If the list shrinks below i, the loop ends instead of indexing past the
        // end. Entries that move down still get ticked if they land at or below the next i.
        for (int i = m_ListGameUI.Count - 1; i >= 0 && i < m_ListGameUI.Count; i--)
        {
            m_ListGameUI[i].OnUpdate();
        }
    }

    /// <summary>
    /// 清除当前游戏UI控制器。
    ///  uiExcept为例外，如果uiExcept存在则不会被清除
    /// </summary>
    internal static void Clear( IGameUIController uiExcept = null )
    {
        // Works on a snapshot of the list, so any change DestroyController makes to m_ListGameUI
        // cannot shift the entries this loop still has to visit.
        List<IGameUIController> listClearUI = new List<IGameUIController>( m_ListGameUI.ToArray() );
        if ( uiExcept != null )
        {
            listClearUI.Remove( uiExcept );
        }

        // UITaskOver and UILoading are taken out of the snapshot whenever an instance exists, so
        // Clear never destroys them even without uiExcept.
        if (IGameUI<UITaskOver>.Instance(false) != null)
        {
            listClearUI.Remove(IGameUI<UITaskOver>.Instance(false));
        }
        if (IGameUI<UILoading>.Instance(false) != null)
        {
            listClearUI.Remove(IGameUI<UILoading>.Instance(false));
        }

        // Destroys and drops the head of the snapshot until the snapshot is empty. The order is
        // the registration order, oldest first.
        while ( listClearUI.Count > 0 )
        {
            listClearUI[0].DestroyController();
            listClearUI.Remove( listClearUI[0] );
        }
    }


    /// <summary>
    /// Reacts only when UIManager.m_bPanelCountChanged is set. If any panel in
    /// UIManager.m_ListPanel is full-screen, it stops the role and hides the main UI, scene and
    /// objects. Otherwise it either reloads map 120 or shows the main UI again.
    /// </summary>
    internal static void UpdateFullScreenUI()
    {
        // Nothing happens while CGManager.m_bPlaying is true. The changed flag is left set, so the
        // check runs on the first call after playback ends.
        if ( CGManager.m_bPlaying )
            return;
        
        // While a UILoading instance exists the flag is also left untouched, so the decision waits
        // until loading is over.
        if (UIManager.m_bPanelCountChanged && IGameUI<UILoading>.Instance(false) == null)
        {
            // The flag is cleared before the work, so a single panel-count change triggers at most
            // one pass.
            UIManager.m_bPanelCountChanged = false;

            bool isFullScreen = false;
            // Any one full-screen panel is enough, so the scan stops at the first match, starting
            // from the end of the panel list.
            for ( int i = UIManager.m_ListPanel.Count - 1; i >= 0; i-- )
            {
                if ( UIManager.m_ListPanel[i].m_bFullScreen )
                {
                    isFullScreen = true;
                    break;
                }
            }

            // The role is stopped before the world is hidden, so it does not keep acting while it
            // is invisible.
            if ( isFullScreen )
            {
                if ( ObjectManager.m_RoleObject != null )
                    ObjectManager.m_RoleObject.Stop();

                HideMainUI();
                SceneManager.SetVisible(false);
                ObjectManager.SetVisible(false);
            }
            else
            {
                // When the current map is not 120 and SceneManager.m_bRequestMain is set, map 120
                // is loaded and the method returns without showing the main UI for the old map.
                if (SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID != 120 && SceneManager.m_bRequestMain)
                {
                    SceneManager.LoadMap(120);
                    return;
                }

                // ShowMainUI picks the widgets from the map ID. The scene and objects, however,
                // are made visible again only on map 120 below.
                ShowMainUI();
                // On other maps the scene stays in whatever visibility it has. For example, during
                // a battle on map 1000 or above, only the battle bars come back.
                if (SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID == 120)
                {
                    SceneManager.SetVisible(true);
                    ObjectManager.SetVisible(true);
                    CameraManager.SetLookAt();
                }
            }
        }
    }
	
	/// <summary>
	/// Opens the widgets that fit the current map. Map 120 gets the four main-screen controllers. A
	/// map ID of 1000 or more during a battle gets the battle bars and possibly a guide. Any other
	/// map, or a null map config, gets nothing.
	/// </summary>
	internal static void ShowMainUI()
	{
		if(SceneManager.m_CurMapConfig == null)
			return;

        // Map 110 is excluded before any other check, so no main or battle UI is opened for it.
        if (SceneManager.m_CurMapConfig.m_uMapID == 110)
            return;
		
		// Instance(true) is called only for its effect here; the returned controllers are not
		// used.
		if(SceneManager.m_CurMapConfig.m_uMapID == 120)
		{
			IGameUI<MainBottom>.Instance(true);
			IGameUI<MainTop>.Instance(true);
			IGameUI<MainHead>.Instance(true);
			IGameUI<MainDirectionBar>.Instance(true);
		}
        else if (SceneManager.m_CurMapConfig.m_uMapID >= 1000 && BattleManager.m_bOnBattle)
        {
            // Guide fights skip this whole block, so neither battle bars nor guides appear in
            // them.
            if (BattleManager.m_BattleType != BattleManager.EBattleType.GuideFight)
            {
                // The battle bars are held back while the battle waits on its end camera.
                if (BattleManager.m_State != BattleManager.EBattleState.WaitingEndCamera)
                {
                    IGameUI<BattleBottom>.Instance(true);
                    IGameUI<BattleTop>.Instance(true);
                }
                // Guides are considered only in DupNormal battles and only before any of the three
                // end-waiting states: WaitingEnd, WaitingEndCamera or WaitingEndCG.
                if (BattleManager.m_BattleType == BattleManager.EBattleType.DupNormal && BattleManager.m_State != BattleManager.EBattleState.WaitingEnd
                                     && BattleManager.m_State != BattleManager.EBattleState.WaitingEndCamera && BattleManager.m_State != BattleManager.EBattleState.WaitingEndCG)
                {
                    // No guide is started while a UIMessageBox instance exists, so a guide never
                    // opens over a message box.
                    if (IGameUI<UIMessageBox>.Instance(false) == null)
                    {
                        // At most one guide starts, the first rule that matches in this order.
                        // Example: at level 10 with VIP 0, the first rule fails because 10 is not
                        // below 8 and the second fails because 10 is below 12. The third rule
                        // passes on level 8 or more, so "3beishu01" starts if GuideExist(52) is
                        // true.
                        if (RoleInfo.m_uLevel >= 2 && RoleInfo.m_uLevel < 8 && (GuideManager.GuideExist(36)))
                        {
                            GuideManager.StartGuide("beishu01");
                        }
                        else if (RoleInfo.m_uLevel >= 12 && (GuideManager.GuideExist(35)))
                        {
                            GuideManager.StartGuide("zidongzhandou01");
                        }
                        else if ((RoleInfo.m_uLevel >= 8 || RoleInfo.m_uVipLevel >= 3) && (GuideManager.GuideExist(52)))
                        {
                            GuideManager.StartGuide("3beishu01");
                        }
                        else if (BattleManager.m_bSkipEnable && GuideManager.GuideExist(66))
                        {
                            GuideManager.StartGuide("tiaoguo01");
                        }
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// The inverse of ShowMainUI for map 120 and for map IDs of 1000 or more. Other maps and a null
	/// config are left alone. Closing is done with Close(false) on each widget.
	/// </summary>
	internal static void HideMainUI()
	{
        if (SceneManager.m_CurMapConfig == null)
		{
		    return;
		}
		
		if (SceneManager.m_CurMapConfig.m_uMapID == 120)
		{
			IGameUI<MainBottom>.Close(false);
			// UIFuncTip is closed only when neither FubenStage nor FubenChapter is open. While
			// either of them exists, the empty branch keeps the tip open.
			if (IGameUI<UIFuncTip>.Instance(false) != null)
            {
                if (IGameUI<FubenStage>.Instance(false) != null || IGameUI<FubenChapter>.Instance(false) != null)
                {

                }
                else
                {
                    IGameUI<UIFuncTip>.Close(false);
                }
            }
			IGameUI<MainTop>.Close(false);
			IGameUI<MainHead>.Close(false);
			IGameUI<MainDirectionBar>.Close(false);
		}
		else if (SceneManager.m_CurMapConfig.m_uMapID >= 1000)
		{
			// On battle maps the battle danmu controller is destroyed outright rather than closed,
			// after a null check so a missing instance is skipped.
			IGameUI<BattleBottom>.Close(false);
			IGameUI<BattleTop>.Close(false);

            if (IGameUI<UIBattleDanMu>.Instance(false) != null)
		    {
		        IGameUI<UIBattleDanMu>.Instance(false).DestroyController();
		    }
		}
	}
	
	/// <summary>
	/// Destroys every registered controller except MainBottom, MainTop and MainHead.
	/// MainDirectionBar is not in the keep list, so it is destroyed too.
	/// </summary>
	internal static void ClearExcludeMain()
	{
		// Walking from the end keeps earlier indices valid if DestroyController removes the
		// current entry from m_ListGameUI.
		for (int i = m_ListGameUI.Count - 1; i >= 0; i--)
		{
			// The is checks also match subclasses of the three kept types.
			if (!(m_ListGameUI[i] is MainBottom || m_ListGameUI[i] is MainTop || m_ListGameUI[i] is MainHead))
			{
				m_ListGameUI[i].DestroyController();
			}
		}
	}

    // 主页砸蛋等打开，所有界面关闭又特殊
    internal static void skipByEquipAndEnergyExcludeMain(ESkipType skipType = ESkipType.ESkipType_1, bool isCloseMain = false)
    {
        // Because && binds tighter than ||, each pair reads as "instance exists and its m_uiPanel
        // is set". UIEquipAdvance and UIFaBaoAdvance only need to exist. If any test passes, or a
        // restore is running (m_kipTag == 2), no snapshot is taken and nothing is closed.
        if (m_kipTag == 2 || (IGameUI<ItemEquipDetail>.Instance(false) != null && IGameUI<ItemEquipDetail>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemEquipJinglian>.Instance(false) != null && IGameUI<ItemEquipJinglian>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemEquiQianghua>.Instance(false) != null && IGameUI<ItemEquiQianghua>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemEquipShengXing>.Instance(false) != null && IGameUI<ItemEquipShengXing>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemFabaoJinglian>.Instance(false) != null && IGameUI<ItemFabaoJinglian>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemFabaoQianghua>.Instance(false) != null && IGameUI<ItemFabaoQianghua>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemFabaoDetail>.Instance(false) != null && IGameUI<ItemFabaoDetail>.Instance(false).m_uiPanel != null ||
            IGameUI<ItemFaoBaoJingHua>.Instance(false) != null && IGameUI<ItemFaoBaoJingHua>.Instance(false).m_uiPanel != null ||
            IGameUI<UIEquipAdvance>.Instance(false) != null || IGameUI<UIFaBaoAdvance>.Instance(false) != null))
        {
            return;
        }
        else
        {
            // isCloseMain is forwarded as true whatever the caller passed, so this route ends with
            // mainScence(false) and the main screen hidden.
            skipExcludeMain(skipType, true);
        }
    }

    /// 缓存功能界面数据，打开当前界面，切换场景隐藏
    internal static void skipExcludeMain(ESkipType skipType = ESkipType.ESkipType_1, bool isCloseMain = false)
    {
        // Each open page becomes one List<object>. Index 0 holds a page-name string and the later
        // indices hold the values skipBackExcludeMain reads back at the same positions. All pages
        // from one call form one entry of m_kipUiData. Adding or reordering a saved value means
        // changing the matching restore case too.
        List<List<object>> guiDataArr = new List<List<object>>();
        // The loop ends only when the list is empty, so it depends on DestroyController taking
        // m_ListGameUI[0] out of the list on each pass.
        while (m_ListGameUI.Count > 0)
        {
            bool isAdd = true;
            // pos stays 0, so each pass captures and destroys the current head, oldest
            // registration first.
            int pos = 0;
            List<object> guiData = new List<object>();// 临时数据

            // BagMain saves, in order: [1] selling flag, [2] current bag type, [3] list slider
            // value, [4] selected item UUID.
            if (m_ListGameUI[pos] is BagMain)
            {
                BagMain ui = (BagMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "BagMain";
                    guiData.Add(pageName);
                    bool m_bSelling = ui.m_bSelling;
                    guiData.Add(m_bSelling);
                    BagMain.BagType m_CurrentBag = ui.m_CurrentBag;
                    guiData.Add(m_CurrentBag);
                    // Reads m_fSliderValue, while the restore writes through
                    // m_List.m_Scroll.SetSlider.
                    float scrollSlider = ui.m_List.m_fSliderValue;
                    guiData.Add(scrollSlider);

                    string itemUU = ui.m_itemUuid;
                    guiData.Add(itemUU);
                }
            }
            else if (m_ListGameUI[pos] is UIPartnerList)
            {
                UIPartnerList ui = (UIPartnerList)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIPartnerList";
                    guiData.Add(pageName);
                    float scrollSlider = ui.m_listPartner.m_fSliderValue;
                    guiData.Add(scrollSlider);
                }
            }
            else if (m_ListGameUI[pos] is UIEnergy)
            {
                UIEnergy ui = (UIEnergy)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIEnergy";
                    guiData.Add(pageName);
                    UIEnergyType m_Type = ui.m_type;
                    guiData.Add(m_Type);
                    var m_select_position = ui.m_select_position;
                    guiData.Add(m_select_position);
                    float scrollSlider = ui.m_selfDebris.m_fSliderValue;
                    guiData.Add(scrollSlider);
                }
            }
            else if (m_ListGameUI[pos] is UIPartnerConfig)
            {
                UIPartnerConfig ui = (UIPartnerConfig)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIPartnerConfig";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is ItemFabaoJinglian)
            {
                ItemFabaoJinglian ui = (ItemFabaoJinglian)(m_ListGameUI[pos]);
                // Under ESkipType_2, the equip and fabao item pages save no data, yet isAdd stays
                // true. An empty list is then stored, and the restore skips it.
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemFabaoJinglian";
                    guiData.Add(pageName);
                    RoleItem.FabaoItem fa = ui.m_Item;
                    guiData.Add(fa);
                }
            }
            else if (m_ListGameUI[pos] is ItemFabaoQianghua)
            {
                ItemFabaoQianghua ui = (ItemFabaoQianghua)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemFabaoQianghua";
                    guiData.Add(pageName);
                    RoleItem.FabaoItem fa = ui.m_Item;
                    guiData.Add(fa);
                }
            }
            else if (m_ListGameUI[pos] is ItemEquiQianghua)
            {
                ItemEquiQianghua ui = (ItemEquiQianghua)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemEquiQianghua";
                    guiData.Add(pageName);
                    RoleItem.EquipItem item = ui.m_Item;
                    guiData.Add(item);
                }
            }
            else if (m_ListGameUI[pos] is ItemEquipShengXing)
            {
                ItemEquipShengXing ui = (ItemEquipShengXing)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemEquipShengXing";
                    guiData.Add(pageName);
                    RoleItem.EquipItem item = ui.m_Item;
                    guiData.Add(item);
                }
            }
            else if (m_ListGameUI[pos] is ItemEquipJinglian)
            {
                ItemEquipJinglian ui = (ItemEquipJinglian)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemEquipJinglian";
                    guiData.Add(pageName);
                    RoleItem.EquipItem item = ui.m_Item;
                    guiData.Add(item);
                }
            }
            else if (m_ListGameUI[pos] is UIEquipAdvance)
            {
                UIEquipAdvance ui = (UIEquipAdvance)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "UIEquipAdvance";
                    guiData.Add(pageName);
                    RoleItem.EquipItem item = ui.m_Item;
                    guiData.Add(item);
                }
            }
            else if (m_ListGameUI[pos] is UIFaBaoAdvance)
            {
                UIFaBaoAdvance ui = (UIFaBaoAdvance)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "UIFaBaoAdvance";
                    guiData.Add(pageName);
                    RoleItem.FabaoItem item = ui.m_Item;
                    guiData.Add(item);
                }
            }
            else if (m_ListGameUI[pos] is UIMission)
            {
                UIMission ui = (UIMission)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    // The order is [1] slider, [2] show type, [3] m_curGoToMissionID. The mission
                    // ID is later used to decide whether the slider is reset.
                    string pageName = "UIMission";
                    guiData.Add(pageName);
                    float scrollSlider = ui.GetListSlider();
                    UIMission.ShowType curtype = ui.GetCurShowType();
                    guiData.Add(scrollSlider);
                    guiData.Add(curtype);
                    guiData.Add(ui.m_curGoToMissionID);
                }
            }
            else if (m_ListGameUI[pos] is Activity7DayHuodong)
            {
                Activity7DayHuodong ui = (Activity7DayHuodong)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    // The slider is added first even though it is read last. The stored order is
                    // [1] slider, [2] day choice, [3] tab choice, matching the restore reads.
                    string pageName = "Activity7DayHuodong";
                    guiData.Add(pageName);
                    int curTop = ui.getDayChoose();
                    int curBut = ui.getTabChoose();
                    float scrollSlider = ui.GetListSlider();
                    guiData.Add(scrollSlider);
                    guiData.Add(curTop);
                    guiData.Add(curBut);
                }
            }
            else if (m_ListGameUI[pos] is Activity7_2DayHuodong)
            {
                Activity7_2DayHuodong ui = (Activity7_2DayHuodong)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "Activity7_2DayHuodong";
                    guiData.Add(pageName);
                    int curTop = ui.getDayChoose();
                    int curBut = ui.getTabChoose();
                    float scrollSlider = ui.GetListSlider();
                    guiData.Add(scrollSlider);
                    guiData.Add(curTop);
                    guiData.Add(curBut);
                }
            }
            else if (m_ListGameUI[pos] is UIAnimalsInComing)
            {
                UIAnimalsInComing ui = (UIAnimalsInComing)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIAnimalsInComing";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIPartnerChipInfo3)
            {
                UIPartnerChipInfo3 ui = (UIPartnerChipInfo3)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIPartnerChipInfo3";
                    guiData.Add(pageName);
                    uint chipId = ui.m_curChipID;
                    guiData.Add(chipId);
                    // The delegate itself is stored, so the restored page calls the same target
                    // object as before the jump.
                    UIManager.UICallBackDelegate pCallback = ui.m_pCallBack;
                    guiData.Add(pCallback);
                }
            }
            else if (m_ListGameUI[pos] is UIAllQiangHuang)
            {
                UIAllQiangHuang ui = (UIAllQiangHuang)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIAllQiangHuang";
                    guiData.Add(pageName);
                    var curSelIndex = ui.m_uCurSelPartnerIndex;
                    guiData.Add(curSelIndex);
                }
            }
            else if (m_ListGameUI[pos] is SystemSet)
            {
                // No field is read, so only the name is saved and the page reopens in its default
                // state.
                string pageName = "SystemSet";
                guiData.Add(pageName);
            }
            else if (m_ListGameUI[pos] is ItemGuWuTuJian)
            {
                ItemGuWuTuJian ui = (ItemGuWuTuJian)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "ItemGuWuTuJian";
                    guiData.Add(pageName);
                    guiData.Add(ui.GetScrollValue());
                }
            }
            else if (m_ListGameUI[pos] is ItemGetWay)
            {
                ItemGetWay ui = (ItemGetWay)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "ItemGetWay";
                    guiData.Add(pageName);
                    guiData.Add(ui.m_config);
                }
            }
            else if (m_ListGameUI[pos] is UIGaiZhaoDaShi)
            {
                UIGaiZhaoDaShi ui = (UIGaiZhaoDaShi)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIGaiZhaoDaShi";
                    guiData.Add(pageName);
                    guiData.Add(ui.m_curFormationPos);
                    guiData.Add(ui.m_curSelType);
                }
            }
            else if (m_ListGameUI[pos] is UIPartnerMain)
            {
                UIPartnerMain ui = (UIPartnerMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIPartnerMain";
                    guiData.Add(pageName);
                    // Saves the partner list, the current partner UUID, the page type and
                    // m_pCloseCallback at [1] to [4]. The restore passes the first three to
                    // ShowPartner and reassigns the callback.
                    guiData.Add(ui.GetCurPartnerList());
                    guiData.Add(ui.GetCurPartnerUUID());
                    guiData.Add(ui.GetCurPageType());
                    guiData.Add(ui.m_pCloseCallback);
                }
            }
            else if (m_ListGameUI[pos] is UIStrategyDetail)
            {
                UIStrategyDetail ui = (UIStrategyDetail)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIStrategyDetail";
                    guiData.Add(pageName);
                    guiData.Add(ui.m_mlist);
                }
            }
            else if (m_ListGameUI[pos] is UIChangeFashionDress)
            {
                UIChangeFashionDress ui = (UIChangeFashionDress)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIChangeFashionDress";
                    guiData.Add(pageName);
                    var curSelIndex = ui.m_curDressIdx;
                    guiData.Add(curSelIndex);
                }
            }
            else if (m_ListGameUI[pos] is UIDressQiangHua)
            {
                UIDressQiangHua ui = (UIDressQiangHua)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIDressQiangHua";
                    guiData.Add(pageName);
                    var curSelIndex = ui.m_curDressIdx;
                    guiData.Add(curSelIndex);
                }
            }
            else if (m_ListGameUI[pos] is FubenMain)
            {
                FubenMain ui = (FubenMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    // The key is "DuplicateMain", not the type name FubenMain. The restore switch
                    // matches on this string.
                    string pageName = "DuplicateMain";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIDressChongZhu)
            {
                var ui = (UIDressChongZhu)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIDressChongZhu";
                    guiData.Add(pageName);
                    var curSelIndex = ui.m_curDressIdx;
                    guiData.Add(curSelIndex);
                }
            }
            else if (m_ListGameUI[pos] is GuildDupAroundUI)
            {
                GuildDupAroundUI ui = (GuildDupAroundUI)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "GuildDupAroundUI";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UITitle)
            {
                UITitle ui = (UITitle)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UITitle";
                    guiData.Add(pageName);
                    // Three slider values are saved, one per title list, at [1], [2] and [3]. They
                    // are restored to the same three lists.
                    float scrollSlider1 = ui.m_AllTitleList.m_Scroll.m_fSlider;
                    float scrollSlider2 = ui.m_ChengJiuTitleList.m_Scroll.m_fSlider;
                    float scrollSlider3 = ui.m_ChengJiuTitleShuXingList.m_Scroll.m_fSlider;
                    guiData.Add(scrollSlider1);
                    guiData.Add(scrollSlider2);
                    guiData.Add(scrollSlider3);
                }
            }
            else if (m_ListGameUI[pos] is BagProcessSellFabao)
            {
                BagProcessSellFabao ui = (BagProcessSellFabao)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "BagProcessSellFabao";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is BagProcessSellEquip)
            {
                BagProcessSellEquip ui = (BagProcessSellEquip)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "BagProcessSellEquip";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UITuijianZrDetail)
            {
                UITuijianZrDetail ui = (UITuijianZrDetail)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UITuijianZrDetail";
                    guiData.Add(pageName);
                    var curSelIndex = ui.m_markIdx;
                    var curPage = ui.m_curPage;
                    guiData.Add(curSelIndex);
                    guiData.Add(curPage);
                }
            }
            else if (m_ListGameUI[pos] is ItemEquipDetail)
            {
                ItemEquipDetail ui = (ItemEquipDetail)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemEquipDetail";
                    guiData.Add(pageName);
                    RoleItem.EquipItem equ = ui.m_Item;
                    guiData.Add(equ);
                }
            }
            else if (m_ListGameUI[pos] is ItemFabaoDetail)
            {
                ItemFabaoDetail ui = (ItemFabaoDetail)(m_ListGameUI[pos]);
                if (ui != null && skipType != ESkipType.ESkipType_2)
                {
                    string pageName = "ItemFabaoDetail";
                    guiData.Add(pageName);
                    RoleItem.FabaoItem fa = ui.m_Item;
                    guiData.Add(fa);
                }
            }
            else if (m_ListGameUI[pos] is UIBeStrong)
            {
                UIBeStrong ui = (UIBeStrong)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIBeStrong";
                    guiData.Add(pageName);
                    // Saves [1] m_lastIdx as uint, [2] m_roleIdx as int, [3] slider as float. The
                    // restore unboxes each with exactly these types.
                    uint lastIndex = ui.m_lastIdx;
                    int curPlayerIndex = ui.m_roleIdx;
                    float scrollSlider = ui.m_btnList.m_Scroll.m_fSlider;
                    guiData.Add(lastIndex);
                    guiData.Add(curPlayerIndex);
                    guiData.Add(scrollSlider);
                }
            }
            else if (m_ListGameUI[pos] is UITuijianYz)
            {
                UITuijianYz ui = (UITuijianYz)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UITuijianYz";
                    guiData.Add(pageName);
                    // The page is saved before the mark index here, the reverse of
                    // UITuijianZrDetail. The restore swaps them accordingly when it calls
                    // ShowUI(curSelIndex, curPage).
                    var posType = ui.m_curPage;
                    var posVtem = ui.m_markIdx;
                    guiData.Add(posType);
                    guiData.Add(posVtem);
                }
            }
            else if (m_ListGameUI[pos] is UIStarMenu)
            {
                UIStarMenu ui = (UIStarMenu)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIStarMenu";
                    guiData.Add(pageName);
                    var menuType = ui.m_touchType;
                    guiData.Add(menuType);
                }
            }
            else if (m_ListGameUI[pos] is UIJewelrySongLi)
            {
                UIJewelrySongLi ui = (UIJewelrySongLi)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIJewelrySongLi";
                    guiData.Add(pageName);
                    var zhibaoId = ui.m_showId;
                    guiData.Add(zhibaoId);
                }
            }
            else if (m_ListGameUI[pos] is UIJewelryXiuLian)
            {
                UIJewelryXiuLian ui = (UIJewelryXiuLian)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIJewelryXiuLian";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIQiLingMain)
            {
                UIQiLingMain ui = (UIQiLingMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIQiLingMain";
                    guiData.Add(pageName);
                    var qlId = ui.m_curQlId;
                    guiData.Add(qlId);
                }
            }
            else if (m_ListGameUI[pos] is UIQlOperate)
            {
                UIQlOperate ui = (UIQlOperate)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIQlOperate";
                    guiData.Add(pageName);
                    var qlId = ui.m_curQlId;
                    guiData.Add(qlId);
                    // The operate type is boxed as uint, so the restore can unbox it with (uint)
                    // and cast it back to UIQlOperate.OperateType.
                    var type = (uint)ui.m_operateType;
                    guiData.Add(type);
                }
            }
            else if (m_ListGameUI[pos] is UIStar)
            {
                UIStar ui = (UIStar)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIStar";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIStarTanSuo)
            {
                UIStarTanSuo ui = (UIStarTanSuo)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIStarTanSuo";
                    guiData.Add(pageName);
                    UISTARTANSUOTYPE type = ui.m_showType;
                    guiData.Add(type);
                }
            }
            else if (m_ListGameUI[pos] is UIQiLingLottery)
            {
                UIQiLingLottery ui = (UIQiLingLottery)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIQiLingLottery";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIArena)
            {
                UIArena ui = (UIArena)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIArena";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UISuiLuan)
            {
                UISuiLuan ui = (UISuiLuan)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UISuiLuan";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIQimenmain)
            {
                UIQimenmain ui = (UIQimenmain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIQimenmain";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIBuZhen)
            {
                UIBuZhen ui = (UIBuZhen)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIBuZhen";
                    guiData.Add(pageName);
                    guiData.Add(ui.GetCurZhenFaPage());
                }
            }
            else if (m_ListGameUI[pos] is UIShopMain)
            {
                UIShopMain ui = (UIShopMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIShopMain";
                    guiData.Add(pageName);
                    // The shop type is boxed as int. The restore reads it with Convert.ToInt32 and
                    // casts it to E_SHOP_TYPE.
                    int curshoptype = (int)ui.GetCurShopType();
                    guiData.Add(curshoptype);
                }
            }
            else if (m_ListGameUI[pos] is UIServiceWarMain)
            {
                UIServiceWarMain ui = (UIServiceWarMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIServiceWarMain";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIServiceWar1)
            {
                UIServiceWar1 ui = (UIServiceWar1)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIServiceWar1";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIServiceWar2)
            {
                UIServiceWar2 ui = (UIServiceWar2)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIServiceWar2";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIServiceWarOver1)
            {
                UIServiceWarOver1 ui = (UIServiceWarOver1)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIServiceWarOver1";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIBiographyMain)
            {
                UIBiographyMain ui = (UIBiographyMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIBiographyMain";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIRoleInformation)
            {
                UIRoleInformation ui = (UIRoleInformation)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIRoleInformation";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIFashionMainOther)
            {
                UIFashionMainOther ui = (UIFashionMainOther)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIFashionMainOther";
                    guiData.Add(pageName);
                }
            }
            else if (m_ListGameUI[pos] is UIShopPartnerGet1)
            {
                UIShopPartnerGet1 ui = (UIShopPartnerGet1)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIShopPartnerGet1";
                    guiData.Add(pageName);
                    var index = ui.m_nIndex;
                    guiData.Add(index);
                }
            }
            else if (m_ListGameUI[pos] is ActivityButMain)
            {
                ActivityButMain ui = (ActivityButMain)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "ActivityButMain";
                    guiData.Add(pageName);
                    // m_Btn_ActivityId is read from the class, not from the instance.
                    var curShowType = ActivityButMain.m_Btn_ActivityId;
                    guiData.Add(curShowType);
                }
            }
            else if (m_ListGameUI[pos] is UIShopPartnerShow2)
            {
                UIShopPartnerShow2 ui = (UIShopPartnerShow2)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIShopPartnerShow2";
                    guiData.Add(pageName);
                }
            }
            else if(m_ListGameUI[pos] is UIBackBuy)
            {
                UIBackBuy ui = (UIBackBuy)(m_ListGameUI[pos]);
                if (ui != null)
                {
                    string pageName = "UIBackBuy";
                    guiData.Add(pageName);
                }
            }
            else
            {
                // Pages with no matching case are destroyed like the rest, but nothing is saved
                // for them, so they are not reopened on return.
                isAdd = false;
            }
            // Every controller is destroyed, whether or not it was captured.
            m_ListGameUI[pos].DestroyController();
            // An entry whose guiData is empty (the ESkipType_2 case) is still added; the restore's
            // Count < 1 check skips it.
            if (isAdd)
            {
                guiDataArr.Add(guiData);
            }
        }
        // With the default isCloseMain false, this calls mainScence(true), which restores the main
        // screen only on map 120 and hides it on any other map.
        mainScence(!isCloseMain);
        // A jump that captured nothing pushes no entry. A later skipBackExcludeMain then pops an
        // older capture if one exists, or reopens the main screen if none does.
        if (guiDataArr.Count > 0)
            m_kipUiData.Add(guiDataArr);//add to arr
    }

    /// 还原功能界面数据，打开当前界面
    static internal List<List<List<object>>> m_kipUiData = new List<List<List<object>>>();
    /// <summary>
    /// Pops the newest capture from m_kipUiData, which works as a stack, and reopens its pages in
    /// the order they were captured. Example: two jumps push [[BagMain]] and then [[UIMission]];
    /// the first return reopens UIMission, and the second reopens BagMain.
    /// </summary>
    static internal void skipBackExcludeMain()
    {
        // Raising the tag before any page opens makes skipByEquipAndEnergyExcludeMain return early
        // for the whole restore.
        m_kipTag = 2;
        // With no capture left, the main screen is reopened through mainScence(true), and the tag
        // is reset before returning.
        if (m_kipUiData.Count == 0)
        {
            mainScence(true);
            m_kipTag = 0;
            return;
        }
        // Only the newest capture is read here; it is removed after all pages have been handled.
        List<List<object>> obj = m_kipUiData[m_kipUiData.Count - 1];//last skip data 
        for (int i = 0; i < obj.Count; ++i)
        {
            List<object> recoverData = obj[i];
            // Skips the empty lists left by ESkipType_2 captures.
            if (recoverData.Count < 1)
                continue;

            // Each cast below on recoverData unboxes, so it must name exactly the type that was
            // stored or an InvalidCastException is thrown. The cases that use Convert accept any
            // convertible boxed type.
            switch ((string)recoverData[0])
            {
                case "BagMain":
                    {
                        // m_bSelling and m_itemUuid are set before BackSwitchTab runs, so the tab
                        // switch sees them. The scroll position is applied after the switch.
                        IGameUI<BagMain>.Instance(true).m_bSelling = (bool)recoverData[1];
                        IGameUI<BagMain>.Instance(false).m_itemUuid = (string)recoverData[4];
                        IGameUI<BagMain>.Instance(false).BackSwitchTab((BagMain.BagType)recoverData[2]);
                        IGameUI<BagMain>.Instance(false).m_List.m_Scroll.SetSlider((float)recoverData[3], 0, false);
                        
                    }
                    break;
                case "UIPartnerList":
                    {
                        IGameUI<UIPartnerList>.Instance(true);
                        IGameUI<UIPartnerList>.Instance(false).OnOpenPartnerChips();
                        IGameUI<UIPartnerList>.Instance(false).SetListSlider((float)recoverData[1], 0f);
                    }
                    break;
                case "UIEnergy":
                    {
                        IGameUI<UIEnergy>.Instance(true).m_type = (UIEnergyType)recoverData[1];
                        IGameUI<UIEnergy>.Instance(false).m_select_position = (int)recoverData[2];
                        // The slider value saved at [3] is written into m_isBackCome, not into a
                        // list scroll.
                        IGameUI<UIEnergy>.Instance(false).m_isBackCome = (float)recoverData[3];
                    }
                    break;
                case "UIPartnerConfig":
                    {
                        IGameUI<UIPartnerConfig>.Instance(true);
                    }
                    break;
                case "ItemFabaoJinglian":
                    {
                        // The item pages hide the main screen, scene and objects first, then open
                        // the page.
                        mainScence(false);
                        // A null saved item opens the page with showEmptyItemInfo instead of
                        // SetFabao or SetEquip.
                        if ((RoleItem.FabaoItem)recoverData[1] != null)
                            IGameUI<ItemFabaoJinglian>.Instance(true).SetFabao((RoleItem.FabaoItem)recoverData[1]);
                        else
                            IGameUI<ItemFabaoJinglian>.Instance(true).showEmptyItemInfo();
                    }
                    break;
                case "ItemFabaoQianghua":
                    {
                        mainScence(false);
                        if ((RoleItem.FabaoItem)recoverData[1] != null)
                            IGameUI<ItemFabaoQianghua>.Instance(true).SetFabao((RoleItem.FabaoItem)recoverData[1]);
                        else
                            IGameUI<ItemFabaoQianghua>.Instance(true).showEmptyItemInfo();
                    }
                    break;
                case "ItemEquiQianghua":
                    {
                        mainScence(false);
                        if ((RoleItem.EquipItem)recoverData[1] != null)
                            IGameUI<ItemEquiQianghua>.Instance(true).SetEquip((RoleItem.EquipItem)recoverData[1]);
                        else
                            IGameUI<ItemEquiQianghua>.Instance(true).showEmptyItemInfo(false);
                    }
                    break;
                case "ItemEquipShengXing":
                    {
                        mainScence(false);
                        if ((RoleItem.EquipItem)recoverData[1] != null)
                            IGameUI<ItemEquipShengXing>.Instance(true).SetEquip((RoleItem.EquipItem)recoverData[1]);
                        else
                            IGameUI<ItemEquipShengXing>.Instance(true).showEmptyItemInfo(false);
                    }
                    break;
                case "ItemEquipJinglian":
                    {
                        mainScence(false);
                        if ((RoleItem.EquipItem)recoverData[1] != null)
                            IGameUI<ItemEquipJinglian>.Instance(true).SetEquip((RoleItem.EquipItem)recoverData[1]);
                        else
                            IGameUI<ItemEquipJinglian>.Instance(true).showEmptyItemInfo(false);
                    }
                    break;
                case "UIEquipAdvance":
                    {
                        mainScence(false);
                        IGameUI<UIEquipAdvance>.Instance(true).setData((RoleItem.EquipItem)recoverData[1], 0, false);
                    }
                    break;
                case "UIFaBaoAdvance":
                    {
                        mainScence(false);
                        IGameUI<UIFaBaoAdvance>.Instance(true).setData((RoleItem.FabaoItem)recoverData[1], 0, false);
                    }
                    break;
                case "UIMission":
                    {
                        // While a guide is active (GuideManager.m_Guide not null), the mission
                        // page is not reopened at all.
                        if (GuideManager.m_Guide == null)
                        {
                            float scrollSlider = (float)recoverData[1];
                            uint MissionID = (uint)recoverData[3];
                            stMissionCDInfo item = MissionManager.GetMissionItemByID(MissionID);
                            bool bInMission = true;
                            // The slider is kept only while the saved mission is found and its
                            // State is not 2. Example: a saved slider of 0.7 for a mission whose
                            // State is now 2 gives 0, so the list opens at the top. A mission that
                            // is not found keeps 0.7.
                            if (item != null)
                                bInMission = (item.State != 2);
                            if (!bInMission)
                                scrollSlider = 0;
                            UIMission.ShowType curtype = (UIMission.ShowType)recoverData[2];
                            IGameUI<UIMission>.Instance(true).UpdateShowInfo(curtype);
                            IGameUI<UIMission>.Instance(true).SetListSlider(scrollSlider);
                        }
                    }
                    break;
                case "Activity7DayHuodong":
                    {
                        if (GuideManager.m_Guide == null)
                        {
                            float scrollSlider = (float)recoverData[1];
                            int curday = (int)recoverData[2];
                            int curtop = (int)recoverData[3];
                            // Day first, then tab, then slider; the tab and scroll are applied to
                            // the day that was just chosen.
                            IGameUI<Activity7DayHuodong>.Instance(true).OnButtonDay(curday);
                            IGameUI<Activity7DayHuodong>.Instance(false).OnButtonTop(curtop);
                            IGameUI<Activity7DayHuodong>.Instance(true).SetListSlider(scrollSlider);
                        }
                    }
                    break;
                case "Activity7_2DayHuodong":
                    {
                        if (GuideManager.m_Guide == null)
                        {
                            float scrollSlider = (float)recoverData[1];
                            int curday = (int)recoverData[2];
                            int curtop = (int)recoverData[3];
                            IGameUI<Activity7_2DayHuodong>.Instance(true).OnButtonDay(curday);
                            IGameUI<Activity7_2DayHuodong>.Instance(false).OnButtonTop(curtop);
                            IGameUI<Activity7_2DayHuodong>.Instance(true).SetListSlider(scrollSlider);
                        }
                    }
                    break;
                case "UIAnimalsInComing":
                    {
                        IGameUI<UIAnimalsInComing>.Instance(true);
                    }
                    break;
                case "UIPartnerChipInfo3":
                    {
                        // ShowInfo gets the saved chip ID, and the original callback delegate is
                        // put back afterwards.
                        IGameUI<UIPartnerChipInfo3>.Instance(true).ShowInfo((uint)recoverData[1]);
                        IGameUI<UIPartnerChipInfo3>.Instance(false).m_pCallBack = (UIManager.UICallBackDelegate)recoverData[2];
                    }
                    break;
                case "UIAllQiangHuang":
                    {
                        IGameUI<UIAllQiangHuang>.Instance(true);
                        IGameUI<UIAllQiangHuang>.Instance(false).UpdateHeadSelectedState((int)recoverData[1]);
                    }
                    break;
                case "SystemSet":
                    {
                        IGameUI<SystemSet>.Instance(true);
                    }
                    break;
                case "ItemGuWuTuJian":
                    {
                        IGameUI<ItemGuWuTuJian>.Instance(true).SetScrollValue((float)recoverData[1]);
                    }
                    break;
                case "ItemGetWay":
                    {
                        IGameUI<ItemGetWay>.Instance(true).ShowGetway((Item.Config)recoverData[1]);
                    }
                    break;
                case "UIGaiZhaoDaShi":
                    {
                        IGameUI<UIGaiZhaoDaShi>.Instance(true).ShowInfo((int)recoverData[1], (UIGaiZhaoDaShi.PageType)recoverData[2]);
                    }
                    break;
                case "UIPartnerMain":
                    {
                        IGameUI<UIPartnerMain>.Instance(true).ShowPartner((List<RolePartner.PartnerItem>)recoverData[1], (string)recoverData[2], (UIPartnerMain.PageType)recoverData[3]);
                        IGameUI<UIPartnerMain>.Instance(false).m_pCloseCallback = (UIManager.UICallBackDelegate)recoverData[4];
                    }
                    break;
                case "UIStrategyDetail":
                    {
                        IGameUI<UIStrategyDetail>.Instance(true).ShowInfo((List<StrategyConfig.StrategyType>)recoverData[1]);
                    }
                    break;
                case "UIChangeFashionDress":
                    {
                        // Opens UIDressBtnTab and gives it a close callback that opens
                        // UIPartnerConfig. UIChangeFashionDress is then reached with
                        // Instance(false), with no OnOpenUI call before it, unlike the two dress
                        // cases below.
                        IGameUI<UIDressBtnTab>.Instance(true);
                        IGameUI<UIDressBtnTab>.Instance(false).m_pCloseCallback = () =>
                        {
                            IGameUI<UIPartnerConfig>.Instance(true);
                        };
                        IGameUI<UIChangeFashionDress>.Instance(false).OnChooseDress((int)recoverData[1]);
                    }
                    break;
                case "UIDressQiangHua":
                    {
                        IGameUI<UIDressBtnTab>.Instance(true);
                        IGameUI<UIDressBtnTab>.Instance(false).m_pCloseCallback = () =>
                        {
                            IGameUI<UIPartnerConfig>.Instance(true);
                        };
                        IGameUI<UIDressBtnTab>.Instance(false).OnOpenUI(UIDressBtnTab.DressUI.DressQianghua);
                        IGameUI<UIDressQiangHua>.Instance(false).OnChooseDress((int)recoverData[1]);
                    }
                    break;
                case "DuplicateMain":
                    {
                        // No data beyond the name was saved, so the stage view is opened with
                        // null.
                        IGameUI<FubenMain>.Instance(true).ShowStage(null);
                    }
                    break;
                case "UIDressChongZhu":
                    {
                        IGameUI<UIDressBtnTab>.Instance(true);
                        IGameUI<UIDressBtnTab>.Instance(false).m_pCloseCallback = () =>
                        {
                            IGameUI<UIPartnerConfig>.Instance(true);
                        };
                        IGameUI<UIDressBtnTab>.Instance(false).OnOpenUI(UIDressBtnTab.DressUI.DressChongzhu);
                        IGameUI<UIDressChongZhu>.Instance(false).OnChooseDress((int)recoverData[1]);
                    }
                    break;
                // These keys are accepted but restore nothing, the same as UIBiographyMain below.
                case "UIPetLevelUp":
                    break;
                case "UIPetStarUp":
                    break;
                case "GuildDupAroundUI":
                    {
                        // The static CUR_OPENUI is set before the page opens. Both guild pages are
                        // filled from the current GuildManager.m_dupBaseInfo, not from saved data.
                        GuildDupAroundUI.CUR_OPENUI = GuildDupAroundUI.CurOpenUI.GuildDupStageMain;
                        IGameUI<GuildDupAroundUI>.Instance(true).ShowCurDupInfo(GuildManager.m_dupBaseInfo, true);
                        IGameUI<GuildFubenChapter>.Instance(true).SetDataAndShowUI(GuildManager.m_dupBaseInfo);
                    }
                    break;
                case "UITitle":
                    {
                        IGameUI<UITitle>.Instance(true);
                        IGameUI<UITitle>.Instance(false).m_AllTitleList.m_Scroll.SetSlider((float)recoverData[1], 0, false);
                        IGameUI<UITitle>.Instance(false).m_ChengJiuTitleList.m_Scroll.SetSlider((float)recoverData[2], 0, false);
                        IGameUI<UITitle>.Instance(false).m_ChengJiuTitleShuXingList.m_Scroll.SetSlider((float)recoverData[3], 0, false);
                    }
                    break;
                case "BagProcessSellFabao":
                    {
                        IGameUI<BagProcessSellFabao>.Instance(true).showType(Item.ItemType.Fabao);
                    }
                    break;
                case "BagProcessSellEquip":
                    {
                        IGameUI<BagProcessSellEquip>.Instance(true).showType(Item.ItemType.Equip);
                    }
                    break;
                case "UITuijianZrDetail":
                    {
                        int curSelIndex = (int)recoverData[1];
                        int curPage = (int)recoverData[2];
                        IGameUI<UITuijianZrDetail>.Instance(true).ShowPage(curSelIndex, curPage);
                    }
                    break;
                case "ItemEquipDetail":
                    {
                        mainScence(false);
                        // A null saved item opens no detail page, only the hidden main screen from
                        // the line above.
                        if ((RoleItem.EquipItem)recoverData[1] != null)
                            IGameUI<ItemEquipDetail>.Instance(true).SetEquip((RoleItem.EquipItem)recoverData[1]);
                    }
                    break;
                case "ItemFabaoDetail":
                    {
                        mainScence(false);
                        if ((RoleItem.FabaoItem)recoverData[1] != null)
                            IGameUI<ItemFabaoDetail>.Instance(true).SetFabao((RoleItem.FabaoItem)recoverData[1]);
                    }
                    break;
                case "UIBeStrong":
                    {
                        // OnClickLeftBtn gets the saved index [1] and slider [3]. When the index
                        // is 1, the saved role index [2] is also applied to UIIWillBeStrong.
                        IGameUI<UIBeStrong>.Instance(true).OnClickLeftBtn((uint)recoverData[1], (float)recoverData[3]);
                        if ((uint)recoverData[1] == 1)
                        {
                            IGameUI<UIIWillBeStrong>.Instance(false).OnClickHead((int)recoverData[2]);
                        }
                    }
                    break;
                case "UITuijianYz":
                    {
                        // [1] is the page and [2] the mark index, matching the save order for
                        // UITuijianYz.
                        int curPage = (int)recoverData[1];
                        int curSelIndex = (int)recoverData[2];
                        IGameUI<UITuijianYz>.Instance(true).ShowUI(curSelIndex, curPage);
                    }
                    break;
                case "UIStarMenu":
                    {
                        var type = (UIStarMenu.MenuType)recoverData[1];

                        // The normal menu type opens the plain menu. Any other type opens the menu
                        // on that type's button with 0f.
                        if (type == UIStarMenu.MenuType.eNomal)
                        {
                            IGameUI<UIStarMenu>.Instance(true);

                        }
                        else
                            IGameUI<UIStarMenu>.Instance(true).showTypeBtn(type,0f);
                    }
                    break;
                case "UIJewelrySongLi":
                    {
                        UInt32 zhibaoshowId = (UInt32)recoverData[1];
                        IGameUI<UIJewelrySongLi>.Instance(true).OnButtonShiNvClick(zhibaoshowId);
                    }
                    break;
                case "UIJewelryXiuLian":
                    {

                        IGameUI<UIJewelryXiuLian>.Instance(true);
                    }
                    break;

                case "UIQiLingMain":
                    {
                        // Only the QiLing ID was saved; the config entry is looked up again from
                        // it.
                        QiLingSystemConfig.QlBase qlBase = QiLingSystemConfig.GetQlBase ((uint)recoverData[1]);
                        IGameUI<UIQiLingMain>.Instance(true).ShowRightUI(qlBase, false);
                    }
                    break;
                case "UIQlOperate":
                    {
                        // Both values were boxed as uint, so the (uint) unbox succeeds;
                        // Convert.ToUInt32 then returns the same value.
                        UInt32 qlId = Convert.ToUInt32((uint)recoverData[1]);
                        UIQlOperate.OperateType type = (UIQlOperate.OperateType)Convert.ToUInt32((uint)recoverData[2]);
                        IGameUI<UIQlOperate>.Instance(true);
                        IGameUI<UIQlOperate>.Instance(false).ShowAppointItem(qlId);
                        IGameUI<UIQlOperate>.Instance(false).ShowUI(type, qlId);
                    }

                    break;
                case "UIStar":
                    {
                        IGameUI<UIStar>.Instance(true);
                    }

                    break;
                case "UIStarTanSuo":
                    {
                        // Convert.ToUInt32 reads the boxed enum through IConvertible, then the
                        // result is cast back to UISTARTANSUOTYPE.
                        UISTARTANSUOTYPE type = (UISTARTANSUOTYPE)Convert.ToUInt32(recoverData[1]);
                        IGameUI<UIStarTanSuo>.Instance(true).ShowPanelByType(type);
                    }

                    break;
                case "UIQiLingLottery":
                    {
                        IGameUI<UIQiLingLottery>.Instance(true);
                    }
                    break;
                case "UIArena":
                    {
                        IGameUI<UIArena>.Instance(true);
                    }
                    break;
                case "UISuiLuan":
                    {
                        // This page is entered through SuiLuanManager.EnterSuiLuan rather than
                        // opened directly.
                        SuiLuanManager.EnterSuiLuan();
                    }
                    break;
                case "UIQimenmain":
                    {
                        IGameUI<UIQimenmain>.Instance(true);
                    }
                    break;
                case "UIBuZhen":
                    {
                        int page = Convert.ToInt32(recoverData[1]);
                        // Only pages 1 to 3 are passed to ShowPageInfo. Any other value, such as
                        // 0, opens the page in its default state.
                        if (page < 1 || page > 3)
                            IGameUI<UIBuZhen>.Instance(true);
                        else
                            IGameUI<UIBuZhen>.Instance(true).ShowPageInfo((UIBuZhen.PageType)page);
                    }
                    break;
                case "UIShopMain":
                    {
                        // Convert.ToInt32 reads the int stored at save time, which is then cast to
                        // E_SHOP_TYPE.
                        int shoptype = Convert.ToInt32(recoverData[1]);
                        IGameUI<UIShopMain>.Instance(true).ShowShop((E_SHOP_TYPE)shoptype);
                    }
                    break;
                case "UIServiceWarMain":
                    {
                        IGameUI<UIServiceWarMain>.Instance(true);
                    }
                    break;
                case "UIServiceWar1":
                    {
                        IGameUI<UIServiceWar1>.Instance(true);
                    }
                    break;
                case "UIServiceWar2":
                    {
                        IGameUI<UIServiceWar2>.Instance(true);
                    }
                    break;
                case "UIServiceWarOver1":
                    {
                        IGameUI<UIServiceWarOver1>.Instance(true);
                    }
                    break;
                // The case exists, but its block is empty, so UIBiographyMain is not reopened.
                case "UIBiographyMain":
                    {
                    }
                    break;
                case "UIRoleInformation":
                    {
                        IGameUI<UIRoleInformation>.Instance(true);
                    }
                    break;
                case "UIFashionMainOther":
                    {
                        IGameUI<UIFashionMainOther>.Instance(true);
                    }
                    break;
                case "UIShopPartnerGet1":
                    {
                        int index = Convert.ToInt32(recoverData[1]);
                        IGameUI<UIShopPartnerGet1>.Instance(true).ShowInfo(index);
                    }
                    break;
                case "UIShopPartnerShow2":
                    {
                        // The saved key is UIShopPartnerShow2, but the restore opens
                        // UIShopPartnerGet1 with ShowInfo(2).
                        IGameUI<UIShopPartnerGet1>.Instance(true).ShowInfo(2);
                    }
                    break;
                case "ActivityButMain":
                    {
                        UInt32 curshowtype = System.Convert.ToUInt32(recoverData[1]);
                        bool b=false;
                        // Finds the position of the saved activity ID in
                        // ActivityManage.m_activitySort_list and clicks the button at that
                        // position. Example: for IDs [5, 9, 12] and a saved 9, k is 1 and
                        // onBtnOnClick(1, true) runs. If the ID is absent, ActivityMain opens
                        // without a click.
                        for(int k=0;k<ActivityManage.m_activitySort_list.Count;k++)
                        {

                            if (ActivityManage.m_activitySort_list[k].m_ActivityId == curshowtype)
                            {
                                b= true;
                                IGameUI<ActivityMain>.Instance(true);
                                IGameUI<ActivityButMain>.Instance(false).onBtnOnClick(k, true);
                                break;
                            }
                        }
                        if (!b)
                        {
                            IGameUI<ActivityMain>.Instance(true);
                        }
                        
                    }
                    break;
                case "UIBackBuy":
                    {
                        // The page is reopened only if BackBuyManage.JudgeCanBuy() is true;
                        // CleanUiShowType runs only in that case.
                        if(BackBuyManage.JudgeCanBuy())
                        {
                            IGameUI<UIBackBuy>.Instance(true);
                            BackBuyManage.CleanUiShowType();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        // Pops the entry used above, so the next call restores the capture before it.
        m_kipUiData.RemoveAt(m_kipUiData.Count - 1);//删除该节点
        // The tag drops back to 0 only after every page has been reopened.
        m_kipTag = 0;
    }

    //由false回复至Open的true
    internal static void mainScence(bool open)
    {
        // Restores the main screen only when open is true and the map is 120. Any other
        // combination, including open on another map, falls to the hide branch.
        if (open && SceneManager.m_CurMapConfig != null && SceneManager.m_CurMapConfig.m_uMapID == 120)
        {
            IGameUI<MainTop>.Instance(true);
            SceneManager.SetVisible(true);
            ObjectManager.SetVisible(true);
            CameraManager.SetLookAt();
            IGameUI<MainBottom>.Instance(true);
            IGameUI<MainHead>.Instance(true);
            IGameUI<MainDirectionBar>.Instance(true);
        }
        else
        {
            // Besides hiding the scene, objects and widgets, this branch calls
            // CameraManager.SetIdentity, which the map-120 branch pairs with SetLookAt.
            SceneManager.SetVisible(false);
            ObjectManager.SetVisible(false);
            CameraManager.SetIdentity();
            IGameUI<MainBottom>.Close(false);
            // Unlike HideMainUI, UIFuncTip is closed whenever it exists, even with a Fuben page
            // open.
            if (IGameUI<UIFuncTip>.Instance(false) != null)
            {
                IGameUI<UIFuncTip>.Close(false);
            }
            IGameUI<MainTop>.Close(false);
            IGameUI<MainHead>.Close(false);
            IGameUI<MainDirectionBar>.Close(false);
        }
    }
    // 清楚所有跳转数据
    internal static void ClearAllSkipData()
    {
        // Drops every capture at once; a later skipBackExcludeMain then finds none and reopens the
        // main screen.
        m_kipUiData.Clear();
    }
}
