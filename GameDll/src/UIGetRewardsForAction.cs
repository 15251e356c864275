/*
 * Shows a reward popup. ShowResult stores the reward list and starts two time-driven animations,
 * which OnUpdate advances each frame. The title image shrinks from six times its size to its
 * normal size over 0.25 s, while four images slide by up to 100 units over 0.3 s. When the title
 * finishes, the list is built with every row hidden, and rows are then revealed one every 0.35 s
 * with effects and sounds. Only after the last row appears is m_isClose set, which shows the
 * continue text and lets a click, the space callback or a background tap close the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// OnCreate must run before ShowResult, because it fetches every panel object that the animations
/// and OnUpdate use.
/// </summary>
class UIGetRewardsForAction : IGameUI<UIGetRewardsForAction> {
    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uigetrewardsforaction.xml");
        if (m_uiPanel == null) {
            UnityEngine.Debug.Log("ui/uigetrewardsforsure.xml is error");
            return;
        }
        AudioManager.Stop(GuideManager.M_GUIDE_AUDIO);
        m_uiPanel.m_bProcessEvent = true;
        // Space, both background images and clicks all route through CloseUi, which does nothing
        // until every reward row has been revealed.
        m_uiPanel.m_SpaceCallBack = CloseUi;
        m_uiPanel.AdjustForRotationCenter();
        
        UIImage bg0 = (UIImage)(m_uiPanel.GetObject("end_bg0", UIObject.UIObjectType.Image));
        UIImage bg1 = (UIImage)(m_uiPanel.GetObject("end_bg1", UIObject.UIObjectType.Image));
        bg0.m_pCallBack = CloseUi;
        bg1.m_pCallBack = CloseUi;
        m_shang1 = (UIImage)(m_uiPanel.GetObject("shang1", UIObject.UIObjectType.Image));;
        m_shang2 = (UIImage)(m_uiPanel.GetObject("shang2", UIObject.UIObjectType.Image));
        m_xia1 = (UIImage)(m_uiPanel.GetObject("guang0", UIObject.UIObjectType.Image));;
        m_xia2 = (UIImage)(m_uiPanel.GetObject("guang1", UIObject.UIObjectType.Image));
        // The four images' starting rects are copied into m_rect_move so that moveStar can always
        // offset from the original positions rather than from the previous frame's position.
        m_rect_move[0] = new UIRect();
        m_rect_move[0].m_fLeft = m_shang1.m_Rect.m_fLeft;
        m_rect_move[0].m_fRight = m_shang1.m_Rect.m_fRight;
        m_rect_move[0].m_fTop = m_shang1.m_Rect.m_fTop;
        m_rect_move[0].m_fBottom = m_shang1.m_Rect.m_fBottom;
        m_rect_move[1] = new UIRect();
        m_rect_move[1].m_fLeft = m_shang2.m_Rect.m_fLeft;
        m_rect_move[1].m_fRight = m_shang2.m_Rect.m_fRight;
        m_rect_move[1].m_fTop = m_shang2.m_Rect.m_fTop;
        m_rect_move[1].m_fBottom = m_shang2.m_Rect.m_fBottom;
        m_rect_move[2] = new UIRect();
        m_rect_move[2].m_fLeft = m_xia1.m_Rect.m_fLeft;
        m_rect_move[2].m_fRight = m_xia1.m_Rect.m_fRight;
        m_rect_move[2].m_fTop = m_xia1.m_Rect.m_fTop;
        m_rect_move[2].m_fBottom = m_xia1.m_Rect.m_fBottom;
        m_rect_move[3] = new UIRect();
        m_rect_move[3].m_fLeft = m_xia2.m_Rect.m_fLeft;
        m_rect_move[3].m_fRight = m_xia2.m_Rect.m_fRight;
        m_rect_move[3].m_fTop = m_xia2.m_Rect.m_fTop;
        m_rect_move[3].m_fBottom = m_xia2.m_Rect.m_fBottom;

        m_title = (UIImage)(m_uiPanel.GetObject("ui_tankuangwz", UIObject.UIObjectType.Image));
        // The unscaled width and height are captured here, before the title rect is enlarged, so
        // every later scale step multiplies the base size.
        m_width = m_title.m_fWidth;
        m_hight = m_title.m_fHeight;
        // This is the same easing formula as UpdateTitleIconScale evaluated at time 0: cos(0) = 1
        // gives 6 - 5 * 0 = 6, so the title starts at six times its size, centred on its old
        // midpoint, and stays hidden until ShowResult.
        float scale = (6 - (5 * ((-0.5f) * ((float)Math.Cos(0 * Math.PI) - 1))));
        float midX = (m_title.m_Rect.m_fRight + m_title.m_Rect.m_fLeft) / 2.0f;
        float midY = (m_title.m_Rect.m_fBottom + m_title.m_Rect.m_fTop) / 2.0f;
        UIRect rect = new UIRect();
        rect.m_fLeft = midX - (scale * m_width) / 2.0f;
        rect.m_fBottom = midY + (scale * m_hight) / 2.0f;
        rect.m_fTop = midY - (scale * m_hight) / 2.0f;
        rect.m_fRight = midX + (scale * m_width) / 2.0f;
        m_title.m_Rect.SetRect(rect);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        m_title.SetVisible(false);
        
        m_list = (UIList)(m_uiPanel.GetObject("list_Award", UIObject.UIObjectType.List));

        m_Jixu = (UIText)(m_uiPanel.GetObject("Jixu", UIObject.UIObjectType.Text));
        m_Jixu.SetText(StringManager.GetString("AVOIDWARBUY_TIPS_CONTINU"));
        m_Jixu.SetVisible(false);
        AudioManager.Play("audio/yinxiao_huodewuping.wav.audio",false);
    }

    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }

    #region 战斗结束显示奖励

    //自动战斗，战斗结束显示奖励
    internal void ShowResult(List<RewardInfo> listItems) {
        // With a null or empty list no animation starts, m_isClose stays false, and the popup can
        // only be dismissed by other means.
        if (null == listItems || listItems.Count <= 0) {
            return;
        }
        m_listItems = listItems;
        // The slide timer counts down from its total, whereas the title timer counts up from zero.
        m_moveStarTime = m_moveStarTotalTime;
        m_moveStarCan = true;
        PlayActionOneOver();
    }
    #endregion

    internal override void OnUpdate() {
        if (m_isTitleScale) {
            UpdateTitleIconScale();
        }
        // The list is built one frame after the title animation ends, because UpdateTitleIconScale
        // only sets this flag.
        if (m_refreshList) {
            m_refreshList = false;
            RefreshListItem();
        }

        if (m_moveStarCan) {
            moveStar();
        }

        // Worked example with 3 rewards: rows 0, 1 and 2 are revealed at roughly 0.35, 0.70 and
        // 1.05 s after the list is built; after the third reveal m_showIdx is 3, which equals
        // Count, so the timer stops and closing is enabled.
        if (m_addShowItemTime > 0) {
            m_addShowItemTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_addShowItemTime <= 0) {
                showListIdxItem();
                m_showIdx++;
                // The bound check keeps the preview effect from indexing past the last row once
                // the final row has been revealed.
                if (m_list.m_ListElement.Count >= (m_showIdx + 1)) {
                    UIList.Element element = m_list.m_ListElement[m_showIdx];
                    UIObject3D effect2 = (UIObject3D)(element.m_Collection.GetObject("texiaoshow", UIObject.UIObjectType.Object3D));
                    if (effect2 != null) {
                        effect2.LoadUIEffect(100, 0);
                        AudioManager.Play("audio/yinxiao_wupin.wav.audio", false);
                    }
                }
                if (m_showIdx >= m_listItems.Count) {
                    m_addShowItemTime = 0;
                    m_isClose = true;
                    m_Jixu.SetVisible(true);
                }
                else {
                    // The timer is reset to the full interval rather than carried over, so any
                    // time overshot in a frame is dropped.
                    m_addShowItemTime = m_showItemOneTime;
                }
            }
        }


        if (m_isClose && m_Jixu != null) {
            // PingPong makes the alpha rise from 0 to 1 and fall back again, repeating every 2
            // seconds.
            m_Jixu.SetFontAlpha(Mathf.PingPong(Time.time, 1.0f));
        }

        if (InputManager.m_InputState[0].m_bClicked && m_isClose) {
            CloseUi();
        }
    }

    private void CloseUi() {
        if (!m_isClose) {
            return;
        }
        Close(true);
    }

    #region 标题Icon数据逻辑 实现

    private void PlayActionOneOver() {
        m_isTitleScale = true;
        m_title.SetVisible(true);
    }

    /// <summary>
    /// Advances the title zoom and clamps the time at 0.25 s; reaching the end both stops the zoom
    /// and triggers the list build.
    /// </summary>
    private void UpdateTitleIconScale() {

        m_titleScaleTime += GameRoot.m_fTimeSinceLastFrame;
        float scale = 0;
        if (m_titleScaleTime >= m_titleScaleTotalTime) {
            m_titleScaleTime = m_titleScaleTotalTime;
            m_isTitleScale = false;
            m_refreshList = true;
        }
        // The effect is loaded once in the last 0.1 s (time above 0.15); the null check prevents
        // loading it again on later frames.
        if (m_effect == null && m_titleScaleTime > (m_titleScaleTotalTime - 0.1f)) {
            m_effect = (UIObject3D)(m_uiPanel.GetObject("effect", UIObject.UIObjectType.Object3D));
            m_effect.LoadUIEffect(110, 0);
        }
        // The scale is 6 - 5 * (1 - cos(pi*t/T)) / 2, a cosine ease from 6 at t = 0, through 3.5
        // at t = T/2, to 1 at t = T.
        scale = (6 - (5 * ((-0.5f) * ((float)Math.Cos((Math.PI * m_titleScaleTime) / m_titleScaleTotalTime) - 1))));
        // The centre is read from the current rect, so the title shrinks about a fixed midpoint.
        float midX = (m_title.m_Rect.m_fRight + m_title.m_Rect.m_fLeft) / 2.0f;
        float midY = (m_title.m_Rect.m_fBottom + m_title.m_Rect.m_fTop) / 2.0f;
        UIRect rect = new UIRect();
        rect.m_fLeft = midX - (scale * m_width) / 2.0f;
        rect.m_fBottom = midY + (scale * m_hight) / 2.0f;
        rect.m_fTop = midY - (scale * m_hight) / 2.0f;
        rect.m_fRight = midX + (scale * m_width) / 2.0f;
        m_title.m_Rect.SetRect(rect);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }



    #endregion

    #region 列表信息数据逻辑 实现

    //展示列表内容
    private void RefreshListItem() {
        m_list.Clear();
        UIList.Element element = null;
        // Every row is created hidden; the rows are then made visible one by one by OnUpdate and
        // showListIdxItem.
        for (int cnt = 0; cnt < m_listItems.Count; cnt ++) {
            // The first AddLine argument is capped at 4 when there are more than 5 rewards, and is
            // Count - 1 otherwise.
            if (m_listItems.Count > 5) {
                element = m_list.AddLine(4, false, true, -1);
            }
            else {
                element = m_list.AddLine(m_listItems.Count - 1, false, true, -1);
            }

            uint itemtype = m_listItems[cnt].itemtype;
            uint id = m_listItems[cnt].id;
            uint count = m_listItems[cnt].num;
            // The byte itemtype is widened and cast to the reward-type enum; rewards with no
            // config are skipped before their row is filled in.
            Item.Config rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)itemtype, id);
            if (rewardItem == null) {
                continue;
            }

            UIIcon icon = (UIIcon)(element.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon));
            icon.LoadItem(rewardItem, true);
            // rewardItem and count are declared inside the loop, so each icon's callback captures
            // its own reward rather than the last one.
            icon.m_pCallBack = delegate() {
                showItemInfo(rewardItem, count);
            };

            // The image ends up hidden in every branch; for commodities whose m_ComPos contains
            // "fabaosp", a sprite is loaded into it first.
            UIImage iconsuipian = (UIImage)(element.m_Collection.GetObject("uibag_suipian", UIObject.UIObjectType.Image));
            if (iconsuipian != null) {
                ItemCommodity.Config config = ItemCommodity.GetCommodity(id);
                if (config != null) {
                    if (config.m_ComPos.Contains("fabaosp")) {
                        iconsuipian.Load("ronglian_suipian", false);
                        iconsuipian.SetVisible(false);
                        
                    }
                    else {
                        iconsuipian.SetVisible(false);
                    }
                }
                else {
                    iconsuipian.SetVisible(false);
                }
            }
            

            UIText numText = (UIText)(element.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text));
            numText.SetText("x" + GameCommon.changeShiWan(count));
            UIText nameText = (UIText)(element.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text));
            string name = rewardItem.m_strName;
            nameText.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + name);
            icon.SetVisible(false);
            numText.SetVisible(false);
            nameText.SetVisible(false);
        }
        m_list.AdjustSize();
        // Scrolling is enabled only when there are more than 5 rewards.
        if (m_listItems.Count > 5) {
            m_list.m_bRollEnable = true;
        }
        else {
            m_list.m_bRollEnable = false;
        }
        // The show effect and sound are played on row 0 immediately; the row itself becomes
        // visible when the first 0.35 s interval expires.
        m_showIdx = 0;
        if (m_list.m_ListElement.Count >= (m_showIdx + 1)) {
            UIList.Element element2 = m_list.m_ListElement[m_showIdx];
            UIObject3D effect2 = (UIObject3D)(element2.m_Collection.GetObject("texiaoshow", UIObject.UIObjectType.Object3D));
            if (effect2 != null) {
                effect2.LoadUIEffect(100, 0);
                AudioManager.Play("audio/yinxiao_wupin.wav.audio",false);
            }
        }
        m_addShowItemTime = m_showItemOneTime;
    }
    #endregion


    /// <summary>
    /// Makes the icon, count text and name text of row m_showIdx visible and plays effect 98 on
    /// that row, if the row exists.
    /// </summary>
    private void showListIdxItem() {
        if (m_list.m_ListElement.Count >= (m_showIdx + 1)) {
            UIList.Element element2 = m_list.m_ListElement[m_showIdx];
            UIIcon icon2 = (UIIcon)(element2.m_Collection.GetObject("icon_Award", UIObject.UIObjectType.Icon));
            UIImage iconsuipian = (UIImage)(element2.m_Collection.GetObject("uibag_suipian", UIObject.UIObjectType.Image));
            UIText numText2 = (UIText)(element2.m_Collection.GetObject("text_Award_Num", UIObject.UIObjectType.Text));
            UIText nameText2 = (UIText)(element2.m_Collection.GetObject("text_Award_Name", UIObject.UIObjectType.Text));
            icon2.SetVisible(true);
            numText2.SetVisible(true);
            nameText2.SetVisible(true);
            UIObject3D effect = (UIObject3D)(element2.m_Collection.GetObject("texiao0", UIObject.UIObjectType.Object3D));
            effect = (UIObject3D)(element2.m_Collection.GetObject("texiao1", UIObject.UIObjectType.Object3D));
            if (effect != null) {
                effect.LoadUIEffect(98, 0);

            }
        }
    }

    private void showItemInfo(Item.Config rewardItem, uint count) {
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, (int)count, 0);
    }

    /// <summary>
    /// Counts down from 0.3 s to 0, with offset = 100 - 100 * (1 - cos(pi*t/T)) / 2. At t = T the
    /// offset is 0; at t = T/2 it is 50; at t = 0 it is 100, which is the final offset.
    /// </summary>
    void moveStar() {
        m_moveStarTime -= GameRoot.m_fTimeSinceLastFrame;
        if (m_moveStarTime <= 0.0) {
            m_moveStarTime = 0;
            m_moveStarCan = false;
        }
        float scale = m_moveDir - m_moveDir * ((-0.5f) * ((float)Math.Cos((Math.PI * m_moveStarTime) / m_moveStarTotalTime) - 1));
        UIRect rect = new UIRect();
        // Only the top and bottom are shifted, and both by the same amount, so each image keeps
        // its size while its y values decrease.
        rect.m_fLeft = m_rect_move[0].m_fLeft;
        rect.m_fBottom = m_rect_move[0].m_fBottom - scale;
        rect.m_fTop = m_rect_move[0].m_fTop - scale;
        rect.m_fRight = m_rect_move[0].m_fRight;
        m_shang1.m_Rect.SetRect(rect);

        rect = new UIRect();
        rect.m_fLeft = m_rect_move[1].m_fLeft;
        rect.m_fBottom = m_rect_move[1].m_fBottom - scale;
        rect.m_fTop = m_rect_move[1].m_fTop - scale;
        rect.m_fRight = m_rect_move[1].m_fRight;
        m_shang2.m_Rect.SetRect(rect);

        rect = new UIRect();
        rect.m_fLeft = m_rect_move[2].m_fLeft;
        rect.m_fBottom = m_rect_move[2].m_fBottom - scale;
        rect.m_fTop = m_rect_move[2].m_fTop - scale;
        rect.m_fRight = m_rect_move[2].m_fRight;
        m_xia1.m_Rect.SetRect(rect);

        rect = new UIRect();
        rect.m_fLeft = m_rect_move[3].m_fLeft;
        rect.m_fBottom = m_rect_move[3].m_fBottom - scale;
        rect.m_fTop = m_rect_move[3].m_fTop - scale;
        rect.m_fRight = m_rect_move[3].m_fRight;
        m_xia2.m_Rect.SetRect(rect);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    #region 局部变量声明
    private UIPanel m_uiPanel = null;

    private UIList m_list = null;
    private List<RewardInfo> m_listItems = new List<RewardInfo>();

    private UIImage m_shang1 = null;
    private UIImage m_shang2 = null;
    private UIImage m_xia1 = null;
    private UIImage m_xia2 = null;
    private UIImage m_title = null;
    /// <summary>
    /// Duration, in seconds, of the title zoom from 6x to 1x.
    /// </summary>
    private float m_titleScaleTotalTime = 0.25f;
    private float m_titleScaleTime = 0.0f;
    private float m_width = 0.0f;
    private float m_hight = 0.0f;
    private bool m_isTitleScale = false;
    private bool m_refreshList = false;

    private bool m_isClose = false;

    private float m_addShowItemTime = 0.0f;
    /// <summary>
    /// Seconds between reveals of consecutive reward rows.
    /// </summary>
    private float m_showItemOneTime = 0.35f;

    private int m_showIdx = 0;

    private UIText m_Jixu = null;

    bool m_moveStarCan = false;
    /// <summary>
    /// Largest vertical offset, in rect units, that moveStar applies to the four images.
    /// </summary>
    float m_moveDir = 100.0f;
    float m_moveStarTime = 0.0f;
    float m_moveStarTotalTime = 0.3f;
    UIRect[] m_rect_move = new UIRect[4];
    //星星顺序：上左，上右，下左，下右

    UIObject3D m_effect = null;

    #endregion

    #region 内部类
    internal class RewardInfo {
        /// <summary>
        /// Stored as a byte, but widened to uint and cast to RewardManager.ERewardType when the
        /// list is built.
        /// </summary>
        internal byte itemtype;
        internal uint id;
        internal uint num;
    }

    #endregion
}
