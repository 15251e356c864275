/*
 * Shows six star slots placed around an ellipse, fills them from either the player's own land list
 * or a friend's, and lets the player act on a slot by tapping it. OnCreate fetches the panel
 * widgets, copies each widget's design-time rect, and sets up a scroll list whose slider offset is
 * turned into a rotation angle. checkStarRect then rewrites each star widget's rect, scale and
 * alpha from that angle. Each frame OnUpdate ticks land countdowns once per second, snaps or wraps
 * the slider, and detects short taps on star images. StarManage.m_showUiByType picks
 * m_selfStarInfo or m_friendStarInfo, and refreshStarUi rebuilds per-slot visibility and text from
 * the chosen list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view's content comes from m_selfStarInfo and m_friendStarInfo. This class never assigns them
/// beyond their initial empty instances; it reads their land lists and decrements their m_lefttime
/// counters.
/// </summary>
class UIStar : IGameUI<UIStar>
{
    /// <summary>
    /// Fetches every widget by name, records the original geometry that checkStarRect later scales,
    /// wires the callbacks and lays the stars out once. Any missing widget logs the same message
    /// and returns early, which leaves the later fields and the callbacks unset.
    /// </summary>
    protected override void OnCreate()
    {
        // OnRefreshJingLi has an empty body, so this EnergyChange registration currently triggers
        // no UI change.
        RegEvent(EventManager.EventType.EnergyChange, OnRefreshJingLi);
        // If the panel cannot be created, the method returns before any widget field is assigned,
        // so they all stay null.
        m_uiPanel = UIManager.CreatePanel("ui/uistar.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistar.xml is error");
            return;
        }
        // Each lookup passes both the object name in the panel file and the expected object type,
        // and the result is cast to the matching widget class.
        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_friendButton = (UIButton)m_uiPanel.GetObject("btnfriend", UIObject.UIObjectType.Button);
        m_backStar = (UIButton)m_uiPanel.GetObject("btnBack", UIObject.UIObjectType.Button);
        m_zhenYaTimes = (UIText)m_uiPanel.GetObject("zhengyatimes", UIObject.UIObjectType.Text);
        m_friendNameBackImage = (UIImage)m_uiPanel.GetObject("playerNameImage", UIObject.UIObjectType.Image);
        m_zhenYaBackImage = (UIImage)m_uiPanel.GetObject("kc_tips_bg", UIObject.UIObjectType.Image);
        m_friendName = (UIText)m_uiPanel.GetObject("playerName", UIObject.UIObjectType.Text);
        m_oneKeyGet = (UIButton)m_uiPanel.GetObject("onekeyget", UIObject.UIObjectType.Button);
        m_oneKeyGetText = (UIText)m_uiPanel.GetObject("txtonekeyget", UIObject.UIObjectType.Text);
        m_StarList = (UIList)m_uiPanel.GetObject("star", UIObject.UIObjectType.List);
        m_oneKeyKaiCai = (UIButton)m_uiPanel.GetObject("onekeyKaiCai", UIObject.UIObjectType.Button);
        m_oneKeyKaiCaiText = (UIText)m_uiPanel.GetObject("onekeyKaiCai_text", UIObject.UIObjectType.Text);
        m_tanSuo = (UIObject3D)m_uiPanel.GetObject("tansuo", UIObject.UIObjectType.Object3D);
        m_tanSuoRed = (UIImage)m_uiPanel.GetObject("tansuored", UIObject.UIObjectType.Image);
        m_btnShop = (UIButton)m_uiPanel.GetObject("shop", UIObject.UIObjectType.Button);

        m_leiDa = (UIImage)m_uiPanel.GetObject("ts_leida", UIObject.UIObjectType.Image);
        // checkStarRect overwrites m_leiDa, m_tanSuo and m_tanSuoRed's live m_Rect on every layout
        // pass. The untouched copies kept here are the only record of their design-time width and
        // height.
        m_leiDaRect = new UIRect();
        m_leiDaRect.m_fBottom = m_leiDa.m_Rect.m_fBottom;
        m_leiDaRect.m_fTop = m_leiDa.m_Rect.m_fTop;
        m_leiDaRect.m_fRight = m_leiDa.m_Rect.m_fRight;
        m_leiDaRect.m_fLeft = m_leiDa.m_Rect.m_fLeft;

        m_tanSuoRect = new UIRect();
        m_tanSuoRect.m_fBottom = m_tanSuo.m_Rect.m_fBottom;
        m_tanSuoRect.m_fTop = m_tanSuo.m_Rect.m_fTop;
        m_tanSuoRect.m_fRight = m_tanSuo.m_Rect.m_fRight;
        m_tanSuoRect.m_fLeft = m_tanSuo.m_Rect.m_fLeft;

        m_tanSuoRedRect = new UIRect();
        m_tanSuoRedRect.m_fBottom = m_tanSuoRed.m_Rect.m_fBottom;
        m_tanSuoRedRect.m_fTop = m_tanSuoRed.m_Rect.m_fTop;
        m_tanSuoRedRect.m_fRight = m_tanSuoRed.m_Rect.m_fRight;
        m_tanSuoRedRect.m_fLeft = m_tanSuoRed.m_Rect.m_fLeft;

        m_bagZz = (UIImage)m_uiPanel.GetObject("bgzz", UIObject.UIObjectType.Image);


        // This check covers the shared widgets used by refreshStarUi and the touch code.
        // m_btnShop, m_leiDa, m_zhenYaBackImage and m_bagZz are not part of it.
        if (m_closeUi == null ||
            m_friendButton == null ||
            m_backStar == null ||
            m_zhenYaTimes == null ||
            m_friendNameBackImage == null ||
            m_friendName == null ||
            m_oneKeyGet == null ||
            m_oneKeyGetText == null ||
            m_StarList == null ||
            m_oneKeyKaiCai == null ||
            m_oneKeyKaiCaiText == null ||
            m_tanSuo == null ||
            m_tanSuoRed == null)
        {
            Debug.Log("ui/uistar.xml is error");
            return;
        }

        // Slot i is built from objects whose names end in i, for example "star_image_3" and
        // "bg_3". The loop count of 6 matches the six-element widget arrays and StarType_0 to
        // StarType_5.
        string str = "";
        for (int i = 0; i < 6; i++)
        {
            str = "star_image_" + i;
            m_starImage[i] = (UIIcon)m_uiPanel.GetObject(str, UIObject.UIObjectType.Icon);
            str = "star_time_" + i;
            m_starTimeText[i] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
            str = "star_notkaicai_" + i;
            m_starBuKaiCai[i] = (UIObject3D)m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D);
            str = "star_name_" + i;
            m_starNameText[i] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
            str = "star_award_image_" + i;
            m_starTipsImage[i] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            str = "star_award_text_" + i;
            m_starTipsText[i] = (UIText)m_uiPanel.GetObject(str, UIObject.UIObjectType.Text);
            str = "star_addkaicai_" + i;
            m_starKaiCai[i] = (UIObject3D)m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D);
            str = "bg_" + i;
            m_backNameImage[i] = (UIImage)m_uiPanel.GetObject(str, UIObject.UIObjectType.Image);
            if (m_starImage[i] == null ||
                m_starTimeText[i] == null ||
                m_starBuKaiCai[i] == null ||
                m_starNameText[i] == null ||
                m_starTipsImage[i] == null ||
                m_starTipsText[i] == null ||
                m_starKaiCai[i] == null ||
                m_backNameImage[i] == null)
            {
                Debug.Log("ui/uistar.xml is error");
                return;
            }

            // Both of these start hidden. refreshStarUi and checkStarRect turn them on later,
            // depending on each land's state.
            m_starBuKaiCai[i].SetVisible(false);
            m_starTipsImage[i].SetVisible(false);

            StarInfo stInfo = new StarInfo();

            // The start angle is -π/3 + i·π/3, which spaces the six stars 60° apart. Slot 0 is at
            // -π/3, slot 1 at 0, slot 2 at π/3, and so on up to slot 5 at 4π/3. checkListActive
            // resets these same values when the slider wraps.
            stInfo.m_type = (StarType)i;
            stInfo.m_dir = -(Math.PI / 2 - Math.PI / 6) + i * Math.PI / 3;

            // Each widget's rect is copied before anything moves it, and its width and height are
            // stored. checkStarRect multiplies them by a 0.3–1 depth factor to shrink far stars.
            stInfo.m_starImage = m_starImage[i];
            stInfo.m_starImageRect = new UIRect();
            stInfo.m_starImageRect.m_fLeft = stInfo.m_starImage.m_Rect.m_fLeft;
            stInfo.m_starImageRect.m_fBottom = stInfo.m_starImage.m_Rect.m_fBottom;
            stInfo.m_starImageRect.m_fTop = stInfo.m_starImage.m_Rect.m_fTop;
            stInfo.m_starImageRect.m_fRight = stInfo.m_starImage.m_Rect.m_fRight;
            stInfo.m_starImageRectWidth = stInfo.m_starImageRect.m_fRight - stInfo.m_starImageRect.m_fLeft;
            stInfo.m_starImageRectHight = stInfo.m_starImageRect.m_fBottom - stInfo.m_starImageRect.m_fTop;
            // tempHight is the vertical center of the star image. Each companion widget below
            // stores its own vertical center minus this value, so it can be placed at a scaled
            // offset from the moving star.
            float tempHight = (stInfo.m_starImageRect.m_fBottom + stInfo.m_starImageRect.m_fTop) / 2;

            stInfo.m_starTimeText = m_starTimeText[i];
            stInfo.m_starTimeTextRect = new UIRect();
            stInfo.m_starTimeTextRect.m_fLeft = stInfo.m_starTimeText.m_Rect.m_fLeft;
            stInfo.m_starTimeTextRect.m_fBottom = stInfo.m_starTimeText.m_Rect.m_fBottom;
            stInfo.m_starTimeTextRect.m_fTop = stInfo.m_starTimeText.m_Rect.m_fTop;
            stInfo.m_starTimeTextRect.m_fRight = stInfo.m_starTimeText.m_Rect.m_fRight;
            stInfo.m_starTimeTextRectWidth = stInfo.m_starTimeTextRect.m_fRight - stInfo.m_starTimeTextRect.m_fLeft;
            stInfo.m_starTimeTextRectHight = stInfo.m_starTimeTextRect.m_fBottom - stInfo.m_starTimeTextRect.m_fTop;
            // Example: if the star image spans top 100 to bottom 200, its center is 150. A time
            // text spanning 210 to 230 has center 220, so its offset is 70, and at a depth factor
            // of 0.5 checkStarRect places it 35 units from the star's y.
            stInfo.m_starTimeTextRectXiangDuiHight = (stInfo.m_starTimeTextRect.m_fBottom + stInfo.m_starTimeTextRect.m_fTop) / 2 - tempHight;

            stInfo.m_starNameText = m_starNameText[i];
            stInfo.m_starNameTextRect = new UIRect();
            stInfo.m_starNameTextRect.m_fLeft = stInfo.m_starNameText.m_Rect.m_fLeft;
            stInfo.m_starNameTextRect.m_fBottom = stInfo.m_starNameText.m_Rect.m_fBottom;
            stInfo.m_starNameTextRect.m_fTop = stInfo.m_starNameText.m_Rect.m_fTop;
            stInfo.m_starNameTextRect.m_fRight = stInfo.m_starNameText.m_Rect.m_fRight;
            stInfo.m_starNameTextRectWidth = stInfo.m_starNameTextRect.m_fRight - stInfo.m_starNameTextRect.m_fLeft;
            stInfo.m_starNameTextRectHight = stInfo.m_starNameTextRect.m_fBottom - stInfo.m_starNameTextRect.m_fTop;
            stInfo.m_starNameTextRectXiangDuiHight = (stInfo.m_starNameTextRect.m_fBottom + stInfo.m_starNameTextRect.m_fTop) / 2 - tempHight;


            stInfo.m_starTipsImage = m_starTipsImage[i];
            stInfo.m_starTipsImageRect = new UIRect();
            stInfo.m_starTipsImageRect.m_fLeft = stInfo.m_starTipsImage.m_Rect.m_fLeft;
            stInfo.m_starTipsImageRect.m_fBottom = stInfo.m_starTipsImage.m_Rect.m_fBottom;
            stInfo.m_starTipsImageRect.m_fTop = stInfo.m_starTipsImage.m_Rect.m_fTop;
            stInfo.m_starTipsImageRect.m_fRight = stInfo.m_starTipsImage.m_Rect.m_fRight;
            stInfo.m_starTipsImageRectWidth = stInfo.m_starTipsImageRect.m_fRight - stInfo.m_starTipsImageRect.m_fLeft;
            stInfo.m_starTipsImageRectHight = stInfo.m_starTipsImageRect.m_fBottom - stInfo.m_starTipsImageRect.m_fTop;
            stInfo.m_starTipsImageXiangDuiHight = (stInfo.m_starTipsImageRect.m_fBottom + stInfo.m_starTipsImageRect.m_fTop) / 2 - tempHight;

            stInfo.m_starTipsText = m_starTipsText[i];
            stInfo.m_starTipsTextRect = new UIRect();
            stInfo.m_starTipsTextRect.m_fLeft = stInfo.m_starTipsText.m_Rect.m_fLeft;
            stInfo.m_starTipsTextRect.m_fBottom = stInfo.m_starTipsText.m_Rect.m_fBottom;
            stInfo.m_starTipsTextRect.m_fTop = stInfo.m_starTipsText.m_Rect.m_fTop;
            stInfo.m_starTipsTextRect.m_fRight = stInfo.m_starTipsText.m_Rect.m_fRight;
            stInfo.m_starTipsTextRectWidth = stInfo.m_starTipsTextRect.m_fRight - stInfo.m_starTipsTextRect.m_fLeft;
            stInfo.m_starTipsTextRectHight = stInfo.m_starTipsTextRect.m_fBottom - stInfo.m_starTipsTextRect.m_fTop;
            stInfo.m_starTipsTextRectXiangDuiHight = (stInfo.m_starTipsTextRect.m_fBottom + stInfo.m_starTipsTextRect.m_fTop) / 2 - tempHight;

            stInfo.m_starKaiCaiObject = m_starKaiCai[i];
            stInfo.m_starKaiCaiObjectRect = new UIRect();
            stInfo.m_starKaiCaiObjectRect.m_fLeft = stInfo.m_starKaiCaiObject.m_Rect.m_fLeft;
            stInfo.m_starKaiCaiObjectRect.m_fBottom = stInfo.m_starKaiCaiObject.m_Rect.m_fBottom;
            stInfo.m_starKaiCaiObjectRect.m_fTop = stInfo.m_starKaiCaiObject.m_Rect.m_fTop;
            stInfo.m_starKaiCaiObjectRect.m_fRight = stInfo.m_starKaiCaiObject.m_Rect.m_fRight;
            stInfo.m_starKaiCaiObjectRectWidth = stInfo.m_starKaiCaiObjectRect.m_fRight - stInfo.m_starKaiCaiObjectRect.m_fLeft;
            stInfo.m_starKaiCaiObjectRectHight = stInfo.m_starKaiCaiObjectRect.m_fBottom - stInfo.m_starKaiCaiObjectRect.m_fTop;
            stInfo.m_starKaiCaiObjectXiangDuiHight = (stInfo.m_starKaiCaiObjectRect.m_fBottom + stInfo.m_starKaiCaiObjectRect.m_fTop) / 2 - tempHight;

            stInfo.m_starBuKaiCaiObject = m_starBuKaiCai[i];
            stInfo.m_starBuKaiCaiObjectRect = new UIRect();
            stInfo.m_starBuKaiCaiObjectRect.m_fLeft = stInfo.m_starBuKaiCaiObject.m_Rect.m_fLeft;
            stInfo.m_starBuKaiCaiObjectRect.m_fBottom = stInfo.m_starBuKaiCaiObject.m_Rect.m_fBottom;
            stInfo.m_starBuKaiCaiObjectRect.m_fTop = stInfo.m_starBuKaiCaiObject.m_Rect.m_fTop;
            stInfo.m_starBuKaiCaiObjectRect.m_fRight = stInfo.m_starBuKaiCaiObject.m_Rect.m_fRight;
            stInfo.m_starBuKaiCaiObjectRectWidth = stInfo.m_starBuKaiCaiObjectRect.m_fRight - stInfo.m_starBuKaiCaiObjectRect.m_fLeft;
            stInfo.m_starBuKaiCaiObjectRectHight = stInfo.m_starBuKaiCaiObjectRect.m_fBottom - stInfo.m_starBuKaiCaiObjectRect.m_fTop;
            stInfo.m_starBuKaiCaiObjectXiangDuiHight = (stInfo.m_starBuKaiCaiObjectRect.m_fBottom + stInfo.m_starBuKaiCaiObjectRect.m_fTop) / 2 - tempHight;


            stInfo.m_backNameImage = m_backNameImage[i];
            stInfo.m_backNameImageRect = new UIRect();
            stInfo.m_backNameImageRect.m_fLeft = stInfo.m_backNameImage.m_Rect.m_fLeft;
            stInfo.m_backNameImageRect.m_fBottom = stInfo.m_backNameImage.m_Rect.m_fBottom;
            stInfo.m_backNameImageRect.m_fTop = stInfo.m_backNameImage.m_Rect.m_fTop;
            stInfo.m_backNameImageRect.m_fRight = stInfo.m_backNameImage.m_Rect.m_fRight;
            stInfo.m_backNameImageRectWidth = stInfo.m_backNameImageRect.m_fRight - stInfo.m_backNameImageRect.m_fLeft;
            stInfo.m_backNameImageRectHight = stInfo.m_backNameImageRect.m_fBottom - stInfo.m_backNameImageRect.m_fTop;
            stInfo.m_backNameImageXiangDuiHight = (stInfo.m_backNameImageRect.m_fBottom + stInfo.m_backNameImageRect.m_fTop) / 2 - tempHight;

            // m_StarInfo is filled in slot order, so m_StarInfo[i] pairs with the widget arrays at
            // index i and with land list entry i in checkStarRect.
            m_StarInfo.Add(stInfo);
        }


        // Star images get their click callback later in refreshStarUi, once a land is bound to
        // them. Here only the fixed buttons are wired.
        m_closeUi.m_pCallBack = OnClickClose;
        m_friendButton.m_pCallBack = onFriendClick;
        m_backStar.m_pCallBack = onBackStarClick;
        m_oneKeyGet.m_pCallBack = onOneKeyGetClick;
        // Hands this instance to StarManage before any land data is shown. Until the show type is
        // set and refreshStarUi runs, checkStarRect and the refresh methods return early.
        StarManage.SetStar(this);

        // The one-key button starts hidden. refreshStarUi shows it only when no bound land was
        // counted as unable to start.
        m_oneKeyKaiCai.SetVisible(false);
        m_oneKeyKaiCaiText.SetVisible(false);
        m_oneKeyKaiCai.m_pCallBack = oneKeyKaiCai;
        m_btnShop.m_pCallBack = OnShopClick;
        m_btnShop.SetVisible(false);

        // The main-menu button is bound through the panel by name, not through a fetched UIButton
        // field.
        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);



        //设置list
        UIList.Element element = m_StarList.AddLine();
        // The list holds one element of 9 × 300 = 2700 units with a split size of 300. Its slider
        // offset serves purely as the input for star rotation, where 300 units equals one 60°
        // step.
        element.m_fSize = 9 * m_moveOneDir;
        m_StarList.m_fSplitSize = m_moveOneDir;
        m_StarList.AdjustSize();
        m_StarList.m_Scroll.m_bForce = false;
        // This first layout pass returns at once unless StarManage already has a show type and
        // self data.
        checkStarRect();


        // The explore button's red dot starts hidden. ShowTitel re-evaluates it through
        // RefreshTanSuoRed, and HideTanSuo hides the explore widgets for the listed language
        // settings.
        m_tanSuoRed.SetVisible(false);
        m_tanSuo.m_pCallBack = OnTanSuoClick;
        ShowTitel(true);
        m_backStar.SetVisible(false);
        HideTanSuo();
    }

    /// <summary>
    /// Clears StarManage's star data along with the panel, so a fresh UIStar needs the data
    /// supplied again before refreshStarUi can show anything.
    /// </summary>
    protected override void OnDestroy()
    {
        StarManage.ClearData();
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// The order matters for a frame: countdowns tick first, then the slider is snapped or wrapped
    /// and the stars repositioned, and only then are taps tested against the updated star rects.
    /// </summary>
    internal override void OnUpdate()
    {
        starLandTime();
        checkListActive();
        checkTouckBtn();
    }

    /// <summary>
    /// Before closing, passes the self land list to StarManage.getJudgeRed. It then returns to the
    /// previous screen if GameUIManager has skip entries, otherwise it reopens the star menu on its
    /// eKaicai tab.
    /// </summary>
    private void OnClickClose()
    {
        StarManage.getJudgeRed(m_selfStarInfo.m_landlist);
        IGameUI<UIStar>.Close();
        if (GameUIManager.m_kipUiData.Count > 0)
        {
            GameUIManager.skipBackExcludeMain();
        }
        else
        {
            IGameUI<UIStarMenu>.Instance().showTypeBtn(UIStarMenu.MenuType.eKaicai);
        }
    }


    private void OnRefreshJingLi()
    {
    }

    /// <summary>
    /// Accumulates frame time and advances countdowns at most one second per frame. The fractional
    /// remainder is kept, so 1.02 s of accumulated time leaves 0.02. A single 2.5 s frame ticks
    /// once, and the leftover 1.5 s ticks again on the next frame.
    /// </summary>
    private void starLandTime()
    {
        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime < 1)
        {
            return;
        }
        m_addTime -= 1;
        bool iRefresh = false;
        // Self lands tick whenever a show type is set. Friend lands tick only when the show type
        // compares above UIStarShowType_self, so both lists count down while a friend is viewed.
        if (StarManage.m_showUiByType > UIStarShowType.UIStarShowType_none)
        {
            if (m_selfStarInfo != null)
            {
                for (int i = 0; i < m_selfStarInfo.m_landlist.Count; i++)
                {
                    // Only lands that are open, gained and still have time left are decremented.
                    // The first counter to reach 0 stops here and is not driven negative.
                    if (m_selfStarInfo.m_landlist[i].m_open > 0 && m_selfStarInfo.m_landlist[i].m_gain > 0 && m_selfStarInfo.m_landlist[i].m_lefttime > 0)
                    {
                        m_selfStarInfo.m_landlist[i].m_lefttime -= 1;
                        iRefresh = true;
                    }
                }
            }
        }
        if (StarManage.m_showUiByType > UIStarShowType.UIStarShowType_self)
        {
            if (m_friendStarInfo != null)
            {
                for (int i = 0; i < m_friendStarInfo.m_landlist.Count; i++)
                {
                    if (m_friendStarInfo.m_landlist[i].m_open > 0 && m_friendStarInfo.m_landlist[i].m_gain > 0 && m_friendStarInfo.m_landlist[i].m_lefttime > 0)
                    {
                        m_friendStarInfo.m_landlist[i].m_lefttime -= 1;
                        iRefresh = true;
                    }
                }
            }
        }

        // The lighter refreshStarLandTime runs only if some counter actually changed, not on every
        // elapsed second.
        if (iRefresh)
        {
            refreshStarLandTime();
        }
    }

    /// <summary>
    /// Rebuilds every slot from the chosen land list. For each land it binds the land to its image,
    /// picks one of five states from m_open, m_gain and m_lefttime, sets visibility and text, and
    /// counts lands that cannot start yet. It then updates the one-key buttons, possibly starts a
    /// guide, and resets the slider to re-lay the stars.
    /// </summary>
    internal void refreshStarUi()
    {

        // m_bagZz is hidden on each refresh, including when the method returns early.
        m_bagZz.SetVisible(false);
        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_none ||
            m_selfStarInfo == null)
        {
            return;
        }

        List<StarLandInfo> tmpLandList = null;
        // The self view shows the one-key-get button and hides the friend name and back button,
        // and the friend view does the reverse. The counter text also differs: the self view wraps
        // it in colour markup and the friend view does not.
        switch (StarManage.m_showUiByType)
        {
            case UIStarShowType.UIStarShowType_self:
                m_friendNameBackImage.SetVisible(false);
                m_friendName.SetVisible(false);
                m_backStar.SetVisible(false);
                m_oneKeyGet.SetVisible(true);
                m_oneKeyGetText.SetVisible(true);
                m_zhenYaTimes.SetText("#cffff00" + StringManager.GetString("STAR_UI_1") + " #C" + m_selfStarInfo.m_friendtimes);
                tmpLandList = m_selfStarInfo.m_landlist;
                break;
            case UIStarShowType.UIStarShowType_friend:
                m_friendNameBackImage.SetVisible(true);
                m_friendName.SetVisible(true);
                m_backStar.SetVisible(true);
                m_friendName.SetText(m_friendStarInfo.m_name + StringManager.GetString("STAR_XINGYU"));
                m_oneKeyGet.SetVisible(false);
                m_oneKeyGetText.SetVisible(false);
                m_zhenYaTimes.SetText(StringManager.GetString("STAR_UI_1") + " " + m_friendStarInfo.m_friendtimes);
                tmpLandList = m_friendStarInfo.m_landlist;
                break;
        }


        // showOneKeyGetAward turns true if any land has an award ready (m_lefttime == 0).
        // iCanNOtKaiCaiNum counts each non-null land that is not in the final "can start" state.
        bool showOneKeyGetAward = false;
        int iCanNOtKaiCaiNum = 0;//不能开采的数量

        // Land i is bound to slot i, so the land list is expected to have at most six entries.
        // Null entries are skipped and keep whatever the slot showed before.
        for (int i = 0; i < tmpLandList.Count; i++)
        {
            StarLandInfo landInfo = tmpLandList[i];
            if (landInfo != null)
            {
                // The land is stored in m_UserData because checkTouckBtn reads it back from the
                // image to resolve taps. The lambda captures the same landInfo for the button
                // callback.
                m_starImage[i].m_UserData = landInfo;
                m_starImage[i].m_pCallBack = () => starOnClick(landInfo);

                m_starNameText[i].SetVisible(true);
                m_starNameText[i].SetText("#cffff00" + StringManager.GetString("STAR_NAME_" + landInfo.m_landid));

                // Both 3D objects are destroyed and then looked up again by their panel names, so
                // the arrays hold whatever GetObject returns after the destroy.
                m_starKaiCai[i].Destroy();
                m_starBuKaiCai[i].Destroy();

                string str = "star_addkaicai_" + i;
                m_starKaiCai[i] = (UIObject3D)m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D);
                str = "star_notkaicai_" + i;
                m_starBuKaiCai[i] = (UIObject3D)m_uiPanel.GetObject(str, UIObject.UIObjectType.Object3D);

                // The name backing image is reset to one image name and switched to another only
                // for locked lands below.
                m_backNameImage[i].Load("kc_mingzihui", false);
                // State 1, locked (m_open <= 0): everything but the name is hidden and the star
                // image is disabled, so its button callback is off.
                if (landInfo.m_open <= 0)
                {
                    m_starTimeText[i].SetVisible(false);

                    m_starTipsImage[i].SetVisible(false);
                    m_starTipsText[i].SetVisible(false);

                    m_starKaiCai[i].SetVisible(false);

                    m_starBuKaiCai[i].SetVisible(false);
                    m_starImage[i].SetEnable(false);
                    m_backNameImage[i].Load("kc_mingzi", false);

                    iCanNOtKaiCaiNum += 1;
                }
                else if (landInfo.m_gain <= 0)
                {
                    // State 2, open but not gained: the self view shows the unclaimed effect (UI
                    // effect 24), and the friend view shows nothing extra.
                    m_starImage[i].SetEnable(true);
                    m_starTimeText[i].SetVisible(false);
                    m_starTipsImage[i].SetVisible(false);
                    m_starTipsText[i].SetVisible(false);
                    m_starKaiCai[i].SetVisible(false);
                    switch (StarManage.m_showUiByType)
                    {
                        case UIStarShowType.UIStarShowType_self:
                            m_starBuKaiCai[i].SetVisible(true);
                            m_starBuKaiCai[i].LoadUIEffect(24);
                            break;
                        case UIStarShowType.UIStarShowType_friend:
                            m_starBuKaiCai[i].SetVisible(false);
                            break;
                    }
                    iCanNOtKaiCaiNum += 1;
                }
                else if (landInfo.m_lefttime == 0)
                {
                    // State 3, countdown finished (m_lefttime == 0): the self view shows the claim
                    // tip, the friend view hides it, and showOneKeyGetAward is set so the
                    // one-key-get button appears.
                    m_starImage[i].SetEnable(true);
                    m_starTimeText[i].SetVisible(false);
                    m_starTipsImage[i].SetVisible(true);
                    m_starTipsText[i].SetVisible(true);
                    m_starKaiCai[i].SetVisible(false);
                    m_starBuKaiCai[i].SetVisible(false);

                    switch (StarManage.m_showUiByType)
                    {
                        case UIStarShowType.UIStarShowType_self:
                            m_starTipsImage[i].Load("kc_lingqu", false);
                            m_starTipsText[i].SetText(StringManager.GetString("STAR_AWARDS_TIPS1"));
                            break;
                        case UIStarShowType.UIStarShowType_friend:
                            m_starTipsImage[i].SetVisible(false);
                            m_starTipsText[i].SetVisible(false);
                            break;
                    }
                    iCanNOtKaiCaiNum += 1;
                    showOneKeyGetAward = true;
                }
                else if (landInfo.m_lefttime > 0)
                {
                    // State 4, counting down: a tip appears only when m_bd > 0. The time text
                    // itself is blanked and the formatted remaining time is appended to the name
                    // text instead.
                    m_starImage[i].SetEnable(true);
                    m_starTimeText[i].SetVisible(true);
                    m_starKaiCai[i].SetVisible(false);
                    m_starBuKaiCai[i].SetVisible(false);
                    if (landInfo.m_bd > 0)
                    {
                        m_starTipsImage[i].SetVisible(true);
                        m_starTipsText[i].SetVisible(true);
                        m_starTipsImage[i].Load("kc_boss", false);
                        m_starTipsText[i].SetText(StringManager.GetString("STAR_AWARDS_TIPS2"));
                    }
                    else
                    {
                        m_starTipsImage[i].SetVisible(false);
                        m_starTipsText[i].SetVisible(false);
                    }

                    string timeShow = GameCommon.GetTimeStringByNum(landInfo.m_lefttime, 0, true);
                    m_starTimeText[i].SetText("");

                    m_starNameText[i].SetVisible(true);
                    m_starNameText[i].SetText("#cffff00" + StringManager.GetString("STAR_NAME_" + landInfo.m_landid) + timeShow);
                    iCanNOtKaiCaiNum += 1;
                }
                else
                {
                    // State 5, negative m_lefttime: in the self view this is the only state that
                    // shows the start effect (UI effect 11). It is also the only state not counted
                    // in iCanNOtKaiCaiNum.
                    m_starImage[i].SetEnable(true);
                    m_starTimeText[i].SetVisible(false);
                    m_starTipsImage[i].SetVisible(false);
                    m_starTipsText[i].SetVisible(false);
                    m_starKaiCai[i].SetVisible(true);
                    m_starBuKaiCai[i].SetVisible(false);
                    switch (StarManage.m_showUiByType)
                    {
                        case UIStarShowType.UIStarShowType_self:
                            m_starKaiCai[i].SetVisible(true);
                            m_starKaiCai[i].LoadUIEffect(11);
                            break;
                        case UIStarShowType.UIStarShowType_friend:
                            m_starKaiCai[i].SetVisible(false);
                            break;
                    }
                }

            }
        }

        // Re-evaluates the explore red dot, which also re-shows or hides the explore button for
        // the current show type.
        RefreshTanSuoRed();

        // The friend view never offers one-key-get, even when a friend's land has an award ready.
        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_self)
        {
            m_oneKeyGet.SetVisible(showOneKeyGetAward);
            m_oneKeyGetText.SetVisible(showOneKeyGetAward);
        }
        else
        {
            m_oneKeyGet.SetVisible(false);
            m_oneKeyGetText.SetVisible(false);
        }


        // Guide 48 starts only in the self view, when the first land exists, is open and has been
        // gained, and GuideManager reports that guide as existing.
        if (tmpLandList.Count > 0 && StarManage.m_showUiByType == UIStarShowType.UIStarShowType_self)
        {
            if (tmpLandList[0] != null &&
                tmpLandList[0].m_gain > 0 && 
                tmpLandList[0].m_open > 0)
            {
                if (GuideManager.GuideExist(48))
                {
                    GuideManager.StartGuideList(48);
                }
            }
        }

        // The one-key button appears only when no non-null land was counted. Example: with six
        // lands where five have negative m_lefttime and one has 120, the count is 1 and the button
        // stays hidden. An empty list or one of all nulls shows it.
        if (iCanNOtKaiCaiNum <= 0)
        {
            m_oneKeyKaiCai.SetVisible(true);
            m_oneKeyKaiCaiText.SetVisible(true);
        }
        else
        {
            m_oneKeyKaiCai.SetVisible(false);
            m_oneKeyKaiCaiText.SetVisible(false);
        }

        // Setting m_need_move makes checkListActive run its snap-and-layout branch right away, so
        // the stars are re-placed for slider 0.
        m_StarList.m_Scroll.SetSlider(0);
        m_need_move = true;
        checkListActive();
    }

    /// <summary>
    /// A per-second update for lands that are open and gained. It switches a land that just reached
    /// 0 to the claim state and rewrites the countdown shown in the name text. It leaves locked,
    /// unclaimed and "can start" lands alone, and it does not recount the one-key-start condition.
    /// </summary>
    private void refreshStarLandTime()
    {
        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_none ||
            m_selfStarInfo == null)
        {
            return;
        }
        List<StarLandInfo> tmpLandList = null;
        switch (StarManage.m_showUiByType)
        {
            case UIStarShowType.UIStarShowType_self:
                tmpLandList = m_selfStarInfo.m_landlist;
                break;
            case UIStarShowType.UIStarShowType_friend:
                tmpLandList = m_friendStarInfo.m_landlist;
                break;
        }

        bool showOneKeyGetAward = false;

        for (int i = 0; i < tmpLandList.Count; i++)
        {
            StarLandInfo landInfo = tmpLandList[i];
            if (landInfo != null)
            {
                if (landInfo.m_open <= 0)
                {
                    continue;
                }
                if (landInfo.m_gain <= 0)
                {
                    continue;
                }

                // A land whose counter just reached 0 drops the time from its name and, in the
                // self view, shows the claim tip. This mirrors state 3 of refreshStarUi.
                if (landInfo.m_lefttime == 0)
                {
                    switch (StarManage.m_showUiByType)
                    {
                        case UIStarShowType.UIStarShowType_self:
                            m_starTipsImage[i].Load("kc_lingqu", false);
                            m_starTipsText[i].SetText(StringManager.GetString("STAR_AWARDS_TIPS1"));
                            m_starTipsText[i].SetVisible(true);
                            m_starTipsImage[i].SetVisible(true);

                            break;
                        case UIStarShowType.UIStarShowType_friend:
                            m_starTipsImage[i].SetVisible(false);
                            m_starTipsText[i].SetVisible(false);
                            break;
                    }
                    showOneKeyGetAward = true;
                    m_starTimeText[i].SetVisible(false);
                    m_starNameText[i].SetVisible(true);
                    m_starNameText[i].SetText("#cffff00" + StringManager.GetString("STAR_NAME_" + landInfo.m_landid));
                }
                else if (landInfo.m_lefttime > 0)
                {
                    // As in refreshStarUi, the formatted time goes into the name text and the time
                    // text stays empty.
                    string timeShow = GameCommon.GetTimeStringByNum(landInfo.m_lefttime, 0, true);
                    m_starTimeText[i].SetText("");

                    m_starNameText[i].SetVisible(true);
                    m_starNameText[i].SetText("#cffff00" + StringManager.GetString("STAR_NAME_" + landInfo.m_landid) + timeShow);
                }
            }
        }


        // This repeats refreshStarUi's one-key-get rule so the button appears as soon as any self
        // countdown reaches 0.
        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_self)
        {
            m_oneKeyGet.SetVisible(showOneKeyGetAward);
            m_oneKeyGetText.SetVisible(showOneKeyGetAward);
        }
        else
        {
            m_oneKeyGet.SetVisible(false);
            m_oneKeyGetText.SetVisible(false);
        }
    }

    /// <summary>
    /// Sends only a request. This class does not open the friend list itself.
    /// </summary>
    private void onFriendClick()
    {
        CS_OpenFriendList cs = new CS_OpenFriendList();
        Network.Send(cs);
    }

    /// <summary>
    /// Returning to the self view is left to StarManage, which this class expects to switch the
    /// show type and refresh the UI.
    /// </summary>
    private void onBackStarClick()
    {
        StarManage.backSelfStar();
    }

    /// <summary>
    /// Claims every award through StarManage. The button is shown only while at least one self land
    /// has m_lefttime == 0.
    /// </summary>
    private void onOneKeyGetClick()
    {
        StarManage.getAllAwards();
    }

    /// <summary>
    /// Decides what tapping a land does, based on the view and the land's state. In the self view,
    /// locked, unclaimed and negative-time lands open a tip or a sub-UI. A counting or finished
    /// land is sent to StarManage.getStarJdxlLand. In the friend view only counting lands reach
    /// StarManage, and every other state shows a tip.
    /// </summary>
    void starOnClick(StarLandInfo landInfo)
    {
        AudioManager.Play("audio/anchu_anjian.wav.audio");

        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_self)
        {
            if (landInfo.m_open <= 0)
            {
                // The tip names land m_landid - 1, the land before the tapped one. The tapped
                // star's image at index m_landid - 1 is then disabled, since land id 1 maps to
                // slot 0, the same mapping checkTouckBtn uses.
                string starName = StringManager.GetString("STAR_NAME_" + (landInfo.m_landid - 1));
                string str = String.Format(StringManager.GetString("STAR_ZHANLINGTIPS"), starName);
                TipsManage.ShowTips(str);
                m_starImage[landInfo.m_landid - 1].SetEnable(false);
            }
            else if (landInfo.m_gain <= 0)
            {
                // An open but ungained land opens UIStarZhanLing for it.
                IGameUI<UIStarZhanLing>.Instance().showZhanLingStarInfo(landInfo);
            }
            else if (landInfo.m_lefttime < 0)
            {
                // A negative m_lefttime marks a land that can start, and it opens UIStarAddKaiCai
                // for it.
                IGameUI<UIStarAddKaiCai>.Instance().showAddXunLuoInfo(landInfo);
            }
            else
            {
                // This branch covers both a running countdown and a finished one (m_lefttime >=
                // 0), and passes the land and target ids to StarManage.
                StarManage.getStarJdxlLand(landInfo.m_landid, landInfo.m_targetid);
            }
        }
        else
        {
            // Locked and unclaimed friend lands share the same tip. A finished friend countdown
            // gets its own tip rather than a request.
            if (landInfo.m_open <= 0)
            {
                TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_1"));
            }
            else if (landInfo.m_gain <= 0)
            {
                TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_1"));
            }
            else if (landInfo.m_lefttime < 0)
            {
                TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_2"));
            }
            else if (landInfo.m_lefttime == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("STAR_FRIEND_CHECK_5"));
            }
            else
            {
                StarManage.getStarJdxlLand(landInfo.m_landid, landInfo.m_targetid);
            }
        }
    }

    /// <summary>
    /// Keeps the slider on whole 300-unit steps and wraps it so the ring spins endlessly. While the
    /// list is rolling it wraps past either end and re-lays the stars each frame. Once rolling
    /// stops it snaps to the nearest step once and re-lays the stars.
    /// </summary>
    private void checkListActive()
    {
        if (!m_StarList.m_Scroll.m_bRolling)
        {
            if (m_need_move)
            {
                m_need_move = false;
                // The slider is truncated to an int before the modulo, so fractions below one unit
                // are ignored. A negative slider leaves a non-positive remainder and is not
                // snapped here.
                int slider = (int)m_StarList.m_Scroll.m_fSlider;
                if (slider % m_moveOneDir > 0)
                {
                    int value = 0;
                    // Rounds to the nearest step with halves going down. Example: 470 gives a
                    // remainder of 170, which is above 150, so the value becomes 2 and the target
                    // 600. 420 gives a remainder of 120, so the target is 300. Exactly 450 gives
                    // 150, which is not above 150, so it goes to 300.
                    if (slider % m_moveOneDir > m_moveOneDir / 2)
                    {
                        value = (int)(slider / m_moveOneDir) + 1;
                    }
                    else
                    {
                        value = (int)(slider / m_moveOneDir);
                    }
                    float f = value * m_moveOneDir;
                    // The snap is passed 0.5 as a second argument. The scroll may then report
                    // rolling again, which re-enters the else branch and re-lays the stars until
                    // it settles.
                    m_StarList.m_Scroll.SetSlider(f, 0.5f);
                }
                checkStarRect();
            }
        }
        else
        {
            // m_need_move is set true during rolling so that the first frame after the list stops
            // performs exactly one snap.
            m_need_move = true;

            double tOffDis = m_StarList.m_Scroll.m_fSlider;

            // Past the end (slider above element size minus list size), the start angles are
            // restored to their original values, the slider jumps to 0, and the forward formula in
            // checkStarRect is selected.
            if (tOffDis > m_StarList.m_fElementSize - m_StarList.m_fListSize)
            {
                m_upOrDown = true;
                for (int i = 0; i < m_StarInfo.Count; i++)
                {
                    StarInfo starInfo = m_StarInfo[i];
                    if (starInfo != null)
                    {
                        starInfo.m_dir = -(Math.PI / 2 - Math.PI / 6) + i * Math.PI / 3;
                    }
                }

                m_StarList.m_Scroll.SetSlider(0);
                m_StarList.AdjustSize();
                // Clears UIManager's active panel after the jump. checkTouckBtn also reads this
                // value to decide whether input belongs to this panel.
                UIManager.m_ActivePanel = null;
            }
            else if(tOffDis<0)
            {
                // Before the start (slider below 0), every start angle is shifted by -2π and the
                // slider jumps to its maximum. The reverse formula is selected, which measures the
                // rotation from the far end.
                m_upOrDown = false;
                for (int i = 0; i < m_StarInfo.Count; i++)
                {
                    StarInfo starInfo = m_StarInfo[i];
                    if (starInfo != null)
                    {
                        starInfo.m_dir = -(Math.PI / 2 - Math.PI / 6) + i * Math.PI / 3 - Math.PI * 2;
                    }
                }
                m_StarList.m_Scroll.SetSlider(m_StarList.m_fElementSize - m_StarList.m_fListSize);
                UIManager.m_ActivePanel = null;
            }

            checkStarRect();
        }
    }

    /// <summary>
    /// Places every star and its companion widgets on the ellipse for the current slider. It takes
    /// an angle per slot, turns it into a 0.3–1 depth factor, and uses that factor for size, font
    /// scale and alpha. It also sets base visibility from each land's state and re-centres the
    /// explore widgets.
    /// </summary>
    private void checkStarRect()
    {
        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_none ||
            m_selfStarInfo == null)
        {
            return;
        }
        List<StarLandInfo> tmpLandList = null;
        switch (StarManage.m_showUiByType)
        {
            case UIStarShowType.UIStarShowType_self:
                tmpLandList = m_selfStarInfo.m_landlist;
                break;
            case UIStarShowType.UIStarShowType_friend:
                tmpLandList = m_friendStarInfo.m_landlist;
                break;
        }

        double value = m_StarList.m_Scroll.m_fSlider;
        for (int i = 0; i < m_StarInfo.Count; i++)
        {
            // tmpLandList is indexed by the six StarInfo slots, so the method relies on the chosen
            // land list having at least six entries.
            StarLandInfo landInfo = tmpLandList[i];
            if (landInfo == null)
            {
                continue;
            }
            StarInfo starInfo = m_StarInfo[i];
            if (starInfo != null)
            {
                double arc = 0;
                // In forward mode the angle falls by π/3 for every 300 slider units. Example: slot
                // 1 (start 0) at slider 300 sits at -π/3, and at slider 600 at -2π/3.
                if (m_upOrDown)
                {
                    arc = starInfo.m_dir - value / m_moveOneDir * Math.PI / 3;
                }
                else
                {
                    // In reverse mode the rotation is measured from the slider maximum, so at the
                    // maximum each star sits at its -2π-shifted start angle and decreasing the
                    // slider turns the ring forward.
                    arc = (starInfo.m_dir + (m_StarList.m_fElementSize - m_StarList.m_fListSize - value) / m_moveOneDir * Math.PI / 3);
                }

                double temp = 0;
                double x, y;

                // Base visibility is reset each pass. The time and tips texts are always hidden
                // here, and only the tips image, the start object and the unclaimed object are
                // re-enabled below, following the same state order as refreshStarUi.
                starInfo.m_starImage.SetVisible(true);
                starInfo.m_starTimeText.SetVisible(false);
                starInfo.m_starNameText.SetVisible(true);
                starInfo.m_starTipsText.SetVisible(false);
                starInfo.m_backNameImage.SetVisible(true);

                starInfo.m_starTipsImage.SetVisible(false);
                starInfo.m_starKaiCaiObject.SetVisible(false);
                starInfo.m_starBuKaiCaiObject.SetVisible(false);
                if (landInfo != null && landInfo.m_open > 0)
                {
                    if (landInfo.m_gain <= 0)
                    {
                        switch (StarManage.m_showUiByType)
                        {
                            case UIStarShowType.UIStarShowType_self:
                                starInfo.m_starBuKaiCaiObject.SetVisible(true);
                                break;
                            case UIStarShowType.UIStarShowType_friend:
                                break;
                        }
                    }
                    else if (landInfo.m_lefttime == 0)
                    {
                        switch (StarManage.m_showUiByType)
                        {
                            case UIStarShowType.UIStarShowType_self:
                                starInfo.m_starTipsImage.SetVisible(true);
                                break;
                            case UIStarShowType.UIStarShowType_friend:
                                starInfo.m_starTipsImage.SetVisible(false);
                                break;
                        }
                    }
                    else if (landInfo.m_lefttime > 0)
                    {
                        if (landInfo.m_bd > 0)
                        {
                            starInfo.m_starTipsImage.SetVisible(true);
                        }
                        else
                        {
                            starInfo.m_starTipsImage.SetVisible(false);
                        }
                    }
                    else
                    {
                        switch (StarManage.m_showUiByType)
                        {
                            case UIStarShowType.UIStarShowType_self:
                                starInfo.m_starKaiCaiObject.SetVisible(true);
                                break;
                            case UIStarShowType.UIStarShowType_friend:
                                starInfo.m_starKaiCaiObject.SetVisible(false);
                                break;
                        }
                    }
                }


                // Converts the angle into a depth value in 0–1. It is 0 where sin(arc) = 1, rises
                // linearly to 0.5 at sin(arc) = 0, and reaches 1 where sin(arc) = -1. The branches
                // cover -7π/2 to 5π/2, and an angle outside that range leaves temp at 0.
                if (arc < Math.PI * 5 / 2 && arc >= Math.PI * 2)
                {
                    temp = (Math.PI / 2 - (arc - Math.PI * 2)) / Math.PI;
                }
                else if (arc < Math.PI * 2 && arc >= Math.PI * 3 / 2)
                {
                    temp = (Math.PI * 2 - arc + Math.PI / 2) / Math.PI;
                }
                else if (arc < Math.PI * 3 / 2 && arc >= Math.PI * 1)
                {
                    temp = (arc - Math.PI / 2) / Math.PI;
                }
                else if (arc < Math.PI && arc >= Math.PI / 2)
                {
                    temp = (arc - Math.PI / 2) / Math.PI;
                }
                else if (arc < Math.PI / 2 && arc >= 0)
                {
                    // Example: arc = 0 gives 0.5. Slot 0's start of -π/3 falls in the next branch
                    // and gives (π/2 + π/3)/π ≈ 0.833.
                    temp = (Math.PI / 2 - arc) / Math.PI;
                }
                else if (arc < 0 && arc >= -Math.PI / 2)
                {
                    temp = (Math.PI / 2 + Math.Abs(arc)) / Math.PI;
                }
                else if (arc < -Math.PI / 2 && arc >= -Math.PI * 1)
                {
                    temp = (Math.PI * 3 / 2 - Math.Abs(arc)) / Math.PI;
                }
                else if (arc < -Math.PI * 1 && arc >= -Math.PI * 3 / 2)
                {
                    temp = (Math.PI * 3 / 2 - Math.Abs(arc)) / Math.PI;
                }
                else if (arc < -Math.PI * 3 / 2 && arc >= -Math.PI * 2)
                {
                    temp = (Math.Abs(arc) - Math.PI * 3 / 2) / Math.PI;
                }
                else if (arc < -Math.PI * 2 && arc >= -Math.PI * 5 / 2)
                {
                    temp = (Math.Abs(arc) - Math.PI * 3 / 2) / Math.PI;
                }
                else if (arc < -Math.PI * 5 / 2 && arc >= -Math.PI * 3)
                {
                    temp = (Math.PI - (Math.Abs(arc) - Math.PI * 5 / 2)) / Math.PI;
                }
                else if (arc < -Math.PI * 3 && arc >= -Math.PI * 7 / 2)
                {
                    temp = (Math.PI / 2 - (Math.Abs(arc) - Math.PI * 3)) / Math.PI;
                }

                // Ellipse centre is screen mid-width and mid-height plus 40, with the 400 and 180
                // radii. Example: arc = 0 gives x = W/2 + 400 and y = H/2 + 40 before the flip
                // below.
                x = UIManager.m_fScreenWidth / 2 + Math.Cos(arc) * m_radiusX;
                y = UIManager.m_fScreenHeight / 2 + 40 + Math.Sin(arc) * m_radiusY;


                // The vertical flip means sin(arc) = -1 lands at H/2 + 140, the depth-1 position,
                // and sin(arc) = 1 lands at H/2 - 220, the depth-0 position.
                y = UIManager.m_fScreenHeight - y;
                // Remaps depth to 0.3 + 0.8·depth and clamps at 1. Example: 0.5 becomes 0.7, 0.833
                // becomes about 0.967, 1 becomes 1.1 and is clamped to 1, and 0 becomes 0.3, the
                // smallest scale and alpha any star gets.
                temp = 0.3f + temp * 0.8;
                if (temp > 1)
                {
                    temp = 1;
                }
                else if (temp < 0)
                {
                    temp = 0;
                }
                // The star image keeps its centre at (x, y) and its size is the stored design size
                // times the factor. Example: a 200-wide image at factor 0.7 spans x - 70 to x +
                // 70.
                starInfo.m_starImage.m_Rect.m_fLeft = (float)(x - starInfo.m_starImageRectWidth * temp / 2);
                starInfo.m_starImage.m_Rect.m_fRight = (float)(x + starInfo.m_starImageRectWidth * temp / 2);
                starInfo.m_starImage.m_Rect.m_fTop = (float)(y - starInfo.m_starImageRectHight * temp / 2);
                starInfo.m_starImage.m_Rect.m_fBottom = (float)(y + starInfo.m_starImageRectHight * temp / 2);
                starInfo.m_starImage.InitPosition();
                starInfo.m_starImage.SetAlpha((float)temp);

                // The text rects get zero height at the scaled offset and twice their design
                // width, left unscaled. Only the font scale shrinks the text itself.
                starInfo.m_starTimeText.SetFontScale((float)temp);
                starInfo.m_starTimeText.m_Rect.m_fLeft = (float)(x - starInfo.m_starTimeTextRectWidth);
                starInfo.m_starTimeText.m_Rect.m_fRight = (float)(x + starInfo.m_starTimeTextRectWidth);
                starInfo.m_starTimeText.m_Rect.m_fTop = (float)(y + starInfo.m_starTimeTextRectXiangDuiHight * temp);
                starInfo.m_starTimeText.m_Rect.m_fBottom = (float)(y + starInfo.m_starTimeTextRectXiangDuiHight * temp);
                starInfo.m_starTimeText.InitPosition();
                starInfo.m_starTimeText.SetAlpha((float)temp);

                starInfo.m_starNameText.SetFontScale((float)temp);
                //extra space for time appear
                if (landInfo.m_lefttime > 0)
                {
                    starInfo.m_starNameText.m_Rect.m_fLeft = (float)(x - starInfo.m_starNameTextRectWidth + 20);
                    starInfo.m_starNameText.m_Rect.m_fRight = (float)(x + starInfo.m_starNameTextRectWidth + 20);
                }
                else
                {
                    starInfo.m_starNameText.m_Rect.m_fLeft = (float)(x - starInfo.m_starNameTextRectWidth);
                    starInfo.m_starNameText.m_Rect.m_fRight = (float)(x + starInfo.m_starNameTextRectWidth);
                }


                starInfo.m_starNameText.m_Rect.m_fTop = (float)(y + starInfo.m_starNameTextRectXiangDuiHight * temp);
                starInfo.m_starNameText.m_Rect.m_fBottom = (float)(y + starInfo.m_starNameTextRectXiangDuiHight * temp);
                starInfo.m_starNameText.InitPosition();
                starInfo.m_starNameText.SetAlpha((float)temp);

                // The tips image is also pushed right by 60 units times the factor, so its offset
                // shrinks with distance along with its size.
                starInfo.m_starTipsImage.m_Rect.m_fLeft = (float)(x - starInfo.m_starTipsImageRectWidth * temp / 2) + 60 * (float)temp;
                starInfo.m_starTipsImage.m_Rect.m_fRight = (float)(x + starInfo.m_starTipsImageRectWidth * temp / 2) + 60 * (float)temp;
                starInfo.m_starTipsImage.m_Rect.m_fTop = (float)(y + starInfo.m_starTipsImageXiangDuiHight * temp - starInfo.m_starTipsImageRectHight * temp / 2);
                starInfo.m_starTipsImage.m_Rect.m_fBottom = (float)(y + starInfo.m_starTipsImageXiangDuiHight * temp + starInfo.m_starTipsImageRectHight * temp / 2);
                starInfo.m_starTipsImage.InitPosition();
                starInfo.m_starTipsImage.SetAlpha((float)temp);

                starInfo.m_starTipsText.SetFontScale((float)temp);
                starInfo.m_starTipsText.m_Rect.m_fLeft = (float)(x - starInfo.m_starTipsTextRectWidth);
                starInfo.m_starTipsText.m_Rect.m_fRight = (float)(x + starInfo.m_starTipsTextRectWidth);
                starInfo.m_starTipsText.m_Rect.m_fTop = (float)(y + starInfo.m_starTipsTextRectXiangDuiHight * temp);
                starInfo.m_starTipsText.m_Rect.m_fBottom = (float)(y + starInfo.m_starTipsTextRectXiangDuiHight * temp);
                starInfo.m_starTipsText.InitPosition();
                starInfo.m_starTipsText.SetAlpha((float)temp);

                // The start object is scaled by twice the factor, in addition to having its rect
                // sized by the factor.
                starInfo.m_starKaiCaiObject.SetScale((float)temp * 2);
                starInfo.m_starKaiCaiObject.m_Rect.m_fLeft = (float)(x - starInfo.m_starKaiCaiObjectRectWidth * temp / 2);
                starInfo.m_starKaiCaiObject.m_Rect.m_fRight = (float)(x + starInfo.m_starKaiCaiObjectRectWidth * temp / 2);
                starInfo.m_starKaiCaiObject.m_Rect.m_fTop = (float)(y + starInfo.m_starKaiCaiObjectXiangDuiHight * temp - starInfo.m_starKaiCaiObjectRectHight * temp / 2);
                starInfo.m_starKaiCaiObject.m_Rect.m_fBottom = (float)(y + starInfo.m_starKaiCaiObjectXiangDuiHight * temp + starInfo.m_starKaiCaiObjectRectHight * temp / 2);
                starInfo.m_starKaiCaiObject.InitPosition();
                starInfo.m_starKaiCaiObject.SetAlpha((float)temp);

                // The unclaimed object is shifted 20 units left, a fixed amount not scaled by the
                // factor.
                starInfo.m_starBuKaiCaiObject.m_Rect.m_fLeft = (float)(x - starInfo.m_starBuKaiCaiObjectRectWidth * temp / 2) - 20;
                starInfo.m_starBuKaiCaiObject.m_Rect.m_fRight = (float)(x + starInfo.m_starBuKaiCaiObjectRectWidth * temp / 2) - 20;
                starInfo.m_starBuKaiCaiObject.m_Rect.m_fTop = (float)(y + starInfo.m_starBuKaiCaiObjectXiangDuiHight * temp - starInfo.m_starBuKaiCaiObjectRectHight * temp / 2);
                starInfo.m_starBuKaiCaiObject.m_Rect.m_fBottom = (float)(y + starInfo.m_starBuKaiCaiObjectXiangDuiHight * temp + starInfo.m_starBuKaiCaiObjectRectHight * temp / 2);
                starInfo.m_starBuKaiCaiObject.InitPosition();
                starInfo.m_starBuKaiCaiObject.SetAlpha((float)temp);

                starInfo.m_backNameImage.m_Rect.m_fLeft = (float)(x - starInfo.m_backNameImageRectWidth * temp / 2);
                starInfo.m_backNameImage.m_Rect.m_fRight = (float)(x + starInfo.m_backNameImageRectWidth * temp / 2);
                starInfo.m_backNameImage.m_Rect.m_fTop = (float)(y + starInfo.m_backNameImageXiangDuiHight * temp - starInfo.m_backNameImageRectHight * temp / 2);
                starInfo.m_backNameImage.m_Rect.m_fBottom = (float)(y + starInfo.m_backNameImageXiangDuiHight * temp + starInfo.m_backNameImageRectHight * temp / 2);
                starInfo.m_backNameImage.InitPosition();
                starInfo.m_backNameImage.SetAlpha((float)temp);

                // The explore button and the radar image sit horizontally centred at their design
                // size, 60 units less than half the screen height. These values do not depend on
                // the star, so every iteration writes the same rects.
                m_tanSuo.m_Rect.m_fLeft = (UIManager.m_fScreenWidth / 2 - (m_tanSuoRect.m_fRight - m_tanSuoRect.m_fLeft) * 1 / 2);
                m_tanSuo.m_Rect.m_fRight = (UIManager.m_fScreenWidth / 2 + (m_tanSuoRect.m_fRight - m_tanSuoRect.m_fLeft) * 1 / 2);
                m_tanSuo.m_Rect.m_fTop = (UIManager.m_fScreenHeight / 2 - (m_tanSuoRect.m_fBottom - m_tanSuoRect.m_fTop) * 1 / 2) - 60;
                m_tanSuo.m_Rect.m_fBottom = (UIManager.m_fScreenHeight / 2 + (m_tanSuoRect.m_fBottom - m_tanSuoRect.m_fTop) * 1 / 2) - 60;
                m_tanSuo.InitPosition();


                m_leiDa.m_Rect.m_fLeft = (UIManager.m_fScreenWidth / 2 - (m_leiDaRect.m_fRight - m_leiDaRect.m_fLeft)  * 1 / 2);
                m_leiDa.m_Rect.m_fRight = (UIManager.m_fScreenWidth / 2 + (m_leiDaRect.m_fRight - m_leiDaRect.m_fLeft) * 1 / 2);
                m_leiDa.m_Rect.m_fTop = (UIManager.m_fScreenHeight / 2 - (m_leiDaRect.m_fBottom - m_leiDaRect.m_fTop) * 1 / 2) - 60;
                m_leiDa.m_Rect.m_fBottom = (UIManager.m_fScreenHeight / 2 + (m_leiDaRect.m_fBottom - m_leiDaRect.m_fTop) * 1 / 2) - 60;
                m_leiDa.InitPosition();



                // The red dot sits one dot-width right of screen centre, and its bottom is one
                // radar-height less than half the screen height. Example: a 20-wide, 20-tall dot
                // with a 100-tall radar on a 640-high screen spans W/2 + 20 to W/2 + 40 and 200 to
                // 220.
                m_tanSuoRed.m_Rect.m_fLeft = (UIManager.m_fScreenWidth / 2 + (m_tanSuoRedRect.m_fRight - m_tanSuoRedRect.m_fLeft) );
                m_tanSuoRed.m_Rect.m_fRight = (UIManager.m_fScreenWidth / 2 + (m_tanSuoRedRect.m_fRight - m_tanSuoRedRect.m_fLeft) + (m_tanSuoRedRect.m_fRight - m_tanSuoRedRect.m_fLeft));
                m_tanSuoRed.m_Rect.m_fTop = (UIManager.m_fScreenHeight / 2 - (m_leiDaRect.m_fBottom - m_leiDaRect.m_fTop) - (m_tanSuoRedRect.m_fBottom - m_tanSuoRedRect.m_fTop));
                m_tanSuoRed.m_Rect.m_fBottom = (UIManager.m_fScreenHeight / 2 - (m_leiDaRect.m_fBottom - m_leiDaRect.m_fTop));
                m_tanSuoRed.InitPosition();
            }
        }
        // UIMeshBuilder.AddBuildMesh is called with the panel once, after all rects have been
        // rewritten, rather than once per widget.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }


    /// <summary>
    /// Registers a skip entry with GameUIManager before opening the shop on the E_XINGYU tab, so
    /// closing the shop can come back here.
    /// </summary>
    void OnShopClick()
    {
        GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
        IGameUI<UIShopMain>.Instance().ShowShop(E_SHOP_TYPE.E_XINGYU);
    }

    /// <summary>
    /// Only fetching the instance opens the one-key dialog. Nothing is passed to it.
    /// </summary>
    void oneKeyKaiCai()
    {
        IGameUI<UIStarOneKeyKaiCai>.Instance();
    }

    /// <summary>
    /// Clears all skip data first, so no back-navigation into this screen remains, then clears
    /// every UI and shows the main UI.
    /// </summary>
    void OnButtonMain()
    {
        GameUIManager.ClearAllSkipData();
        GameUIManager.Clear(null);
        GameUIManager.ShowMainUI();
    }


    /// <summary>
    /// Turns a press and release on a star image into a tap, without using the image's own button
    /// callback. A press records the pressed land and position. On release, the land's action runs
    /// if the pointer moved less than 10 units horizontally and 50 vertically and the guide state
    /// allows it.
    /// </summary>
    private void checkTouckBtn()
    {
        // Input is ignored while another panel is active. A null active panel, or this panel, lets
        // it through.
        if (UIManager.m_ActivePanel != null && UIManager.m_ActivePanel != m_uiPanel)
        {
            return;
        }



        // m_bClicked is treated as held: while it stays true, a press is kept marked and the first
        // star hit is recorded once.
        if (InputManager.m_InputState[0].m_bClicked)
        {
            m_touchTrue = true;

            // m_touchDir of 0 doubles as the "nothing recorded" marker, so the hit test runs only
            // until a star is found.
            if (m_touchDir == 0)
            {
                for (int i = 0; i < m_starImage.Length; i++)
                {
                    // Pointer coordinates are made panel-relative before PointInObject, matching
                    // the space in which checkStarRect writes the star rects.
                    float x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                    float y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
                    if (m_starImage[i].PointInObject(x, y))
                    {
                        StarLandInfo starLandInfo = (StarLandInfo)m_starImage[i].m_UserData;
                        if (starLandInfo == null)
                        {
                            continue;
                        }
                        // Land id 1 maps to StarType_0. A slot without bound land data is skipped
                        // and does not start a tap.
                        m_touchType = (StarType)(starLandInfo.m_landid - 1);
                        m_touchDir = x;
                        m_touchDir1 = y;
                        break;
                    }
                }
            }
        }
        else
        {
            // This branch also runs on idle frames. It does nothing then because m_touchTrue is
            // false, but it still resets the touch state each time.
            float x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
            float y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
            // The tap thresholds are asymmetric: a horizontal move of 10 or more cancels it,
            // because horizontal drags scroll the ring, while vertical drift up to 50 is allowed.
            if (m_touchTrue && Math.Abs(x - m_touchDir) < 10f && Math.Abs(y - m_touchDir1) < 50f && m_touchType != StarType.eNomal)
            {
                bool flag = false;

                // During guide list 48 or 39 only slot 0 (land id 1) responds. During any other
                // guide, taps go through only if GuideManager.ExistGuide() is false. With no
                // guide, every tap goes through.
                if (GuideManager.GetGuideListID() == 48 || GuideManager.GetGuideListID() == 39)
                {
                    if (m_touchType == StarType.StarType_0)
                    {
                        flag = true;
                    }
                }
                else if (GuideManager.GetGuideListID() != 0)//引导中
                {
                    if (!GuideManager.ExistGuide())
                    {
                        flag = true;
                    }
                }
                else//没有引导
                {
                    flag = true;
                }

                // The release position is hit-tested again, so the action fires for whichever star
                // lies under the pointer on release. If star rects overlap, more than one star can
                // fire.
                if (flag)
                {
                    for (int i = 0; i < m_starImage.Length; i++)
                    {
                        x = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
                        y = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
                        if (m_starImage[i].PointInObject(x, y))
                        {
                            StarLandInfo starLandInfo = (StarLandInfo)m_starImage[i].m_UserData;
                            if (starLandInfo != null)
                            {
                                starOnClick(starLandInfo);
                            }
                        }
                    }
                }
            }

            // Resetting here ends the tap whether or not it fired, so the next press starts a
            // fresh hit test.
            m_touchTrue = false;
            m_touchType = StarType.eNomal;
            m_touchDir = 0;
        }
    }

    /// <summary>
    /// The request to open the explore UI is sent only when
    /// OpenLimit.TipsLevelOrVipInsufficient(86u) returns true.
    /// </summary>
    void OnTanSuoClick()
    {
        if (OpenLimit.TipsLevelOrVipInsufficient(86u))
        {
            CS_JDPU_OpenUI cs = new CS_JDPU_OpenUI();
            cs.isOpenUI = 1;
            Network.Send(cs);
        }
    }

    /// <summary>
    /// Re-evaluates the explore red dot, then shows the money bar for four currency types and
    /// attaches it to this panel. Its depth is set to the panel depth minus 3000.
    /// </summary>
    internal void ShowTitel(bool isAnimation)
    {
        RefreshTanSuoRed();
        List<UIMoneyInfoList.MoneyType> curListType = new List<UIMoneyInfoList.MoneyType>();
        curListType.Add(UIMoneyInfoList.MoneyType.E_TILI);
        curListType.Add(UIMoneyInfoList.MoneyType.E_JINGLI);
        curListType.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        curListType.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(curListType, 200, -5, isAnimation);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);
        IGameUI<UIMoneyInfoList>.Instance(false).SetDepth(m_uiPanel.m_fDepth - 3000f);
    }


    /// <summary>
    /// The red dot is shown only in the self view, when feature 86 is open and server data exists.
    /// It also needs either a free scan with ScanStarId below 1, or the menu's own explore-invite
    /// red dot. HideTanSuo runs last and can override the result.
    /// </summary>
    internal void RefreshTanSuoRed()
    {
        m_tanSuoRed.SetVisible(false);
        if (StarManage.m_showUiByType == UIStarShowType.UIStarShowType_self)
        {
            if (OpenLimit.GetOpen(86u))
            {
                if (StarManage.m_starSveverData != null)
                {
                    if (StarManage.m_starSveverData.freeScanCount > 0 && StarManage.m_starSveverData.ScanStarId < 1)
                    {
                        m_tanSuoRed.SetVisible(true);
                    }
                    else if (UIStarMenu.isRedDotShow(UIStarMenu.MenuType.eTanSuoYaoQing))
                    {
                        m_tanSuoRed.SetVisible(true);
                    }
                }
            }
            // The explore button is shown in the self view whatever the red dot decides, and
            // hidden with the dot in the friend view.
            m_tanSuo.SetVisible(true);
        }
        else
        {
            m_tanSuo.SetVisible(false);
            m_tanSuoRed.SetVisible(false);
        }
        HideTanSuo();
    }

    /// <summary>
    /// For a language value of exactly "THAI", or one containing "CNN", hides the explore button,
    /// the radar, the red dot and the counter with its background. Callers run it after their own
    /// visibility changes so that this always wins.
    /// </summary>
    void HideTanSuo()
    {
        if (RoleInfo.m_language == "THAI" || RoleInfo.m_language.Contains("CNN"))
        {
            m_tanSuo.SetVisible(false);
            m_leiDa.SetVisible(false);
            m_tanSuoRed.SetVisible(false);
            m_zhenYaBackImage.SetVisible(false);
            m_zhenYaBackImage.SetVisible(false);
            m_zhenYaTimes.SetVisible(false);
        }
    }
    /// <summary>
    /// Created in OnCreate and destroyed in OnDestroy. checkTouckBtn compares it with
    /// UIManager.m_ActivePanel.
    /// </summary>
    internal UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;//关闭按钮 
    private UIButton m_friendButton;
    private UIButton m_backStar; //返回自己的星球
    private UIButton m_btnShop;
    private UIImage m_friendNameBackImage;//名字的背景底
    private UIText m_friendName;//玩家的名字
    private UIText m_zhenYaTimes;//镇压次数
    private UIImage m_zhenYaBackImage;
    private UIButton m_oneKeyGet;
    private UIText m_oneKeyGetText;
    /// <summary>
    /// Index i of each array is star slot i, fetched from objects ending in "_i". refreshStarUi
    /// replaces the two UIObject3D arrays with fresh lookups.
    /// </summary>
    private UIIcon[] m_starImage = new UIIcon[6];
    private UIText[] m_starTimeText = new UIText[6];
    private UIText[] m_starNameText = new UIText[6];
    private UIImage[] m_starTipsImage = new UIImage[6];
    private UIText[] m_starTipsText = new UIText[6];
    private UIObject3D[] m_starKaiCai = new UIObject3D[6];
    private UIObject3D[] m_starBuKaiCai = new UIObject3D[6];
    private UIImage[] m_backNameImage = new UIImage[6];

    /// <summary>
    /// Both start as empty instances rather than null. The null checks on m_selfStarInfo therefore
    /// pass unless it is set to null elsewhere.
    /// </summary>
    internal SameOneStarInfo m_selfStarInfo = new SameOneStarInfo();
    internal SameOneStarInfo m_friendStarInfo = new SameOneStarInfo();
    /// <summary>
    /// Seconds accumulated toward the next one-second countdown tick. starLandTime keeps it in the
    /// range 0 up to about one frame's time beyond 1.
    /// </summary>
    internal float m_addTime = 0;

    /// <summary>
    /// Used in checkStarRect as x = W/2 + cos(arc)·400.
    /// </summary>
    float m_radiusX = 400;//长轴，只作用于横轴 
    /// <summary>
    /// Used in checkStarRect as y = H/2 + 40 + sin(arc)·180, before the vertical flip.
    /// </summary>
    float m_radiusY = 180;//短轴，只作用于纵轴

    /// <summary>
    /// The list's slider offset drives the ring rotation, and the list content itself is a single
    /// 2700-unit element.
    /// </summary>
    private UIList m_StarList;
    /// <summary>
    /// Set while rolling and by refreshStarUi, and cleared by the single snap-and-layout pass in
    /// checkListActive.
    /// </summary>
    bool m_need_move = false;
    /// <summary>
    /// Slider units per 60° slot step. It also sets the list's split size and a ninth of its
    /// element size.
    /// </summary>
    private float m_moveOneDir = 300;


    private UIButton m_oneKeyKaiCai = null;
    private UIText m_oneKeyKaiCaiText = null;


    /// <summary>
    /// Per-slot layout record. It holds each star widget together with its design-time rect, width,
    /// height and vertical offset from the star image's centre, plus the slot's current start
    /// angle. checkStarRect scales these stored values by the depth factor, never the live rects.
    /// </summary>
    internal class StarInfo
    {
        internal UIIcon m_starImage;//星球的imahe
        internal UIRect m_starImageRect;//图片的大小
        internal float m_starImageRectWidth;
        internal float m_starImageRectHight;

        internal UIText m_starTimeText;//还有多少分钟
        internal UIRect m_starTimeTextRect;
        internal float m_starTimeTextRectWidth;
        internal float m_starTimeTextRectHight;
        /// <summary>
        /// The vertical centre of this widget minus the star image's vertical centre, as measured
        /// in OnCreate.
        /// </summary>
        internal float m_starTimeTextRectXiangDuiHight;

        internal UIText m_starNameText;
        internal UIRect m_starNameTextRect;
        internal float m_starNameTextRectWidth;
        internal float m_starNameTextRectHight;
        internal float m_starNameTextRectXiangDuiHight;


        internal UIImage m_starTipsImage;
        internal UIRect m_starTipsImageRect;
        internal float m_starTipsImageRectWidth;
        internal float m_starTipsImageRectHight;
        internal float m_starTipsImageXiangDuiHight;

        internal UIText m_starTipsText;
        internal UIRect m_starTipsTextRect;
        internal float m_starTipsTextRectWidth;
        internal float m_starTipsTextRectHight;
        internal float m_starTipsTextRectXiangDuiHight;


        internal UIObject3D m_starKaiCaiObject;
        internal UIRect m_starKaiCaiObjectRect;
        internal float m_starKaiCaiObjectRectWidth;
        internal float m_starKaiCaiObjectRectHight;
        internal float m_starKaiCaiObjectXiangDuiHight;

        internal UIObject3D m_starBuKaiCaiObject;
        internal UIRect m_starBuKaiCaiObjectRect;
        internal float m_starBuKaiCaiObjectRectWidth;
        internal float m_starBuKaiCaiObjectRectHight;
        internal float m_starBuKaiCaiObjectXiangDuiHight;

        internal UIImage m_backNameImage;
        internal UIRect m_backNameImageRect;
        internal float m_backNameImageRectWidth;
        internal float m_backNameImageRectHight;
        internal float m_backNameImageXiangDuiHight;

        /// <summary>
        /// Start angle in radians before slider rotation. It is -π/3 + i·π/3, or that minus 2π
        /// after a backward wrap.
        /// </summary>
        internal double m_dir;
        internal StarType m_type;
    }

    /// <summary>
    /// Slot index type. Values 0–5 match slot positions, and a land maps to m_landid - 1.
    /// </summary>
    internal enum StarType
    {
        /// <summary>
        /// Marks that no star was pressed. checkTouckBtn refuses to fire a tap while this is the
        /// recorded type.
        /// </summary>
        eNomal = -1,
        StarType_0=0,
        StarType_1,
        StarType_2,
        StarType_3,
        StarType_4,
        StarType_5,
        eCount
    }

    /// <summary>
    /// One StarInfo per slot, in slot order, appended only in OnCreate.
    /// </summary>
    List<StarInfo> m_StarInfo = new List<StarInfo>();
    /// <summary>
    /// True selects the forward angle formula (slider from 0) and false the reverse one (slider
    /// from the maximum). Only the wrap branches of checkListActive change it.
    /// </summary>
    private bool m_upOrDown = true;


    /// <summary>
    /// Panel-relative x of the recorded press, with 0 meaning none recorded. m_touchDir1 holds the
    /// matching y.
    /// </summary>
    private float m_touchDir = 0;
    private float m_touchDir1 = 0;
    /// <summary>
    /// The slot of the star under the press, or eNomal when none.
    /// </summary>
    private StarType m_touchType = StarType.eNomal;
    /// <summary>
    /// True from the first pressed frame until the release frame resets it.
    /// </summary>
    private bool m_touchTrue = false;



    UIObject3D m_tanSuo = null;
    UIImage m_tanSuoRed = null;
    /// <summary>
    /// Design-time copies of the explore button and red dot rects, used by checkStarRect to rebuild
    /// their live rects each pass.
    /// </summary>
    UIRect m_tanSuoRect = null;
    UIRect m_tanSuoRedRect = null;


    UIImage m_leiDa = null;
    UIRect m_leiDaRect = null;


    /// <summary>
    /// Fetched without a null check and only ever hidden, at the start of each refreshStarUi call.
    /// </summary>
    UIImage m_bagZz = null;
}
