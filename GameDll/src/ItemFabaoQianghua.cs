/*
 * Runs the strengthening screen for one fabao item. The player fills up to five material slots
 * with other items and sees the cost and the level the combined exp would reach. The button then
 * sends a CS_FabaoQianghua request carrying the target uuid and the material uuids.
 * OnButtonQianghua records the item's level and exp before sending; when the RefreshFabao event
 * arrives, OnRefreshFaBao compares the item against that record, plays effects and floating texts,
 * locks input and arms timers that OnUpdate counts down every frame. showEuipInfo is the central
 * redraw: it ends with setCastMoney, which runs the next-level preview, and judgeShowBtn, which
 * configures the tab buttons.
 */
using UnityEngine;
using System.Collections.Generic;

class ItemFabaoQianghua : IGameUI<ItemFabaoQianghua>
{
    /// <summary>
    /// Owns every widget looked up by name in this class; OnDestroy destroys it.
    /// </summary>
    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// Item being strengthened. Most redraw methods dereference it without a check, so they run
    /// only after SetFabao or setData stored a non-null item; showEmptyItemInfo is the path that
    /// works without one.
    /// </summary>
    internal RoleItem.FabaoItem m_Item = null;
    private UIButton    m_qianHua = null;                                                                   //强化
    private UIButton    m_jiangLian = null;                                                                 //晶炼
    private UIButton    m_jingHua = null;                                                                   //精华
    private UIButton    m_shuXing = null;
    private UIButton    m_daiDing = null;
    private UIText      m_qianHuaText = null;
    private UIText      m_jiangLianText = null;
    private UIText      m_jingHuaText = null;
    private UIText      m_shuXingText = null;
    private UIText      m_daiDingText = null;

    /// <summary>
    /// Chosen materials by slot index; a null entry is an empty slot. Their m_uTotalExp values are
    /// summed both as the money cost and as the exp added in the level preview, and their uuids
    /// form the request list.
    /// </summary>
    private RoleItem.FabaoItem[] m_PartItem = new RoleItem.FabaoItem[5];                                    //5个材料
    private UIIcon[]    m_Icon = new UIIcon[5];                                                             //5个材料的Icon，5个icon item
    private UIImage[]   m_IconBackImage = new UIImage[5];                                                   //5个图片
    private UIImage[]   m_IconNameBackImage = new UIImage[5];                                               //5个名字背景图
    private UIText[]    m_IconName = new UIText[5];
    private UIObject3D[] m_AddteXiao = new UIObject3D[5];
    private UIButton[]  m_remove = new UIButton[5];

    private UIRect      m_rectProgress = new UIRect();
    private UIObject3D[] m_teXiao = new UIObject3D[5];                                                      //5个粒子特效...
    /// <summary>
    /// Home rectangles copied from each slot icon in OnCreate. The shrink animation computes from
    /// them and refreshUI puts them back, so they must be captured before any animation moves the
    /// live rects.
    /// </summary>
    private UIRect[] m_IconRect = new UIRect[5];                                                            //5个材料的坐标     
    private uint        m_itemExp = 0;                                                                      //最开始道具的经验 TotalExp
    private uint        m_QingHaLevel = 0;                                                                  //强化前的级别 
    private uint        m_castTotalMoney = 0;                                                               //一共消耗的资金
    /// <summary>
    /// Set after an auto-fill and after a server refresh; while set, the auto-fill button only
    /// shows a tip. refreshUI and onRemoveClick clear it.
    /// </summary>
    private bool        m_isOneKeyAdd = false;
    /// <summary>
    /// Big item icon that bobs up and down; it stays null until showEuipInfo finds the "iconitem"
    /// widget, and iconMoveScale does nothing while it is null.
    /// </summary>
    private UIIcon m_moveIcon = null;
    /// <summary>
    /// Resting rectangle of the big icon. iconMoveScale and setData add the bobbing offset to this
    /// rect rather than to the live one, so no drift builds up from frame to frame.
    /// </summary>
    private UIRect m_rectIcon = null;
    private UIProgress m_progress = null;
    /// <summary>
    /// Bobbing amplitude in UI units, elapsed time in the current half cycle, half-cycle length in
    /// seconds and the direction of that half cycle. m_addTime and m_isUp are handed to the
    /// refinement and advance screens on switching, and setData here accepts the same pair.
    /// </summary>
    private float m_moveDIr = 15f;
    private float m_addTime = 0;
    private float m_TotalTime = 2.5f;
    private bool m_isUp = true;

    private UIIcon m_addIcon = null;
    private UIObject3D m_yinDao_1 = null;
    private UIObject3D m_yinDao_2 = null;

    /// <summary>
    /// Bar fill last computed by a redraw: in-level exp divided by the next-level threshold, or 1
    /// at max level. OnRefreshFaBao animates the bar to this value.
    /// </summary>
    private float m_progressValue = 0.0f;
    /// <summary>
    /// In-level exp captured just before a request is sent; OnRefreshFaBao ignores any refresh
    /// whose m_uExp still equals it.
    /// </summary>
    private float m_totalItemExp = 0;

    private UIObject3D m_success = null;
    /// <summary>
    /// Timers counted down in scaleItemCast. m_leftTimeTips drives the slot shrink, which only
    /// moves during its last m_leftTotalTime seconds; m_WaittingLeftTimeTips calls refreshUI when
    /// it reaches zero.
    /// </summary>
    private float m_leftTimeTips = 0;
    private float m_WaittingLeftTimeTips = 0f;
    private float m_leftTotalTime = 1.2f;

    private UIButton m_QianHuaNow = null;
    private UIButton m_QianHuaAutoNow = null;
    /// <summary>
    /// Cleared by OnRefreshFaBao and set again by refreshUI; slot clicks and big-icon clicks are
    /// ignored while it is false.
    /// </summary>
    private bool m_canTouch = true;                                                 //防止多次点击普通强化

    private UIButton m_zouQie = null;
    private UIButton m_youQie = null;
    private UIText   m_FaBaoShuXing = null;
    private UIObject3D m_item_back_Obj = null;

    private UIImage m_jingLianRed = null;
    /// <summary>
    /// Cleared by judgeShowBtn when the item's equip position is exactly "expfabao"; while false
    /// the strengthen and refinement tabs get the disabled sprites and hidden labels.
    /// </summary>
    private bool m_can_showQHJL = true;
    /// <summary>
    /// How many attribute values (0, 1 or 2) the last redraw wrote; the preview picks its text
    /// format from it.
    /// </summary>
    private int m_countShuXing = 0;
    /// <summary>
    /// Formatted current values of the first two attributes, kept so the preview can append a
    /// coloured increase to them.
    /// </summary>
    private string[] m_shuXingOld = new string[2];
    /// <summary>
    /// Start points for floating attribute texts: each is an attribute text's initial position
    /// shifted by +160 on x and -27 on y. Only the two-attribute preview branch sets them.
    /// </summary>
    private float xPos = 0f;
    private float yPos = 0f;
    private float xPos1 = 0f;
    private float yPos1 = 0f;

    /// <summary>
    /// One-shot flag set by OnRefreshFaBao after a level-up. The next redraw leaves the attribute
    /// texts alone and setCastMoney runs its post-level-up branch, which clears the flag.
    /// </summary>
    private bool m_chargeItemShuXing = false;
    /// <summary>
    /// Attribute pulse timer (armed at 0.5 s) and the uuid it was armed for; the pulse only runs
    /// while the shown item still has that uuid.
    /// </summary>
    private float m_SuoFangTime = 0f;
    private string m_uuidSuoFan = "";

    /// <summary>
    /// m_name0 also carries a level in m_UserData: 0 means nothing pending. setCastMoney stores the
    /// new level there after a level-up, and ShuXingScale and showItemShuXing read it.
    /// </summary>
    private UIText m_name0 = null;
    private UIText m_name1 = null;

    protected override void OnCreate()
    {
        GameUIManager.skipByEquipAndEnergyExcludeMain(ESkipType.ESkipType_2, true);

        m_shuXingOld[0] = "";
        m_shuXingOld[1] = "";

        m_uiPanel = UIManager.CreatePanel("ui/uifabaogaizao.xml");
        UIButton Button_Close = m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
        if (Button_Close != null)
        {
            Button_Close.m_pCallBack = OnClickClose;
        }
        // btngaizao sends the request and btnyijianadd auto-fills the slots; the five tab-style
        // buttons below either redraw this screen or switch to another one.
        m_QianHuaNow = m_uiPanel.SetCallBack("btngaizao", OnButtonQianghua, UIObject.UIObjectType.TypeMax) as UIButton;
        m_QianHuaAutoNow = m_uiPanel.SetCallBack("btnyijianadd", OnButtonQianghuaAuto, UIObject.UIObjectType.TypeMax) as UIButton;
        m_qianHua = m_uiPanel.SetCallBack("btnpartnerlist", OnButtonQianghuaUi, UIObject.UIObjectType.Button) as UIButton;
        m_jiangLian = m_uiPanel.SetCallBack("btnpartnerchips", OnButtonJingLianUi, UIObject.UIObjectType.Button) as UIButton;
        m_jingHua = m_uiPanel.SetCallBack("btnpartnerjinghua", OnButtonAdvance, UIObject.UIObjectType.Button) as UIButton;
        m_shuXing = m_uiPanel.SetCallBack("btn_shuxing", OnButtonShuXing, UIObject.UIObjectType.Button) as UIButton;
        m_daiDing = m_uiPanel.SetCallBack("btn_daiding0", OnButtonDaiDing, UIObject.UIObjectType.Button) as UIButton;

        m_qianHuaText = m_uiPanel.GetObject("txtpartnergz", UIObject.UIObjectType.Text) as UIText;
        m_jiangLianText = m_uiPanel.GetObject("txtpartnerhbjl", UIObject.UIObjectType.Text) as UIText;
        m_jingHuaText = m_uiPanel.GetObject("txtpartnerhbjh", UIObject.UIObjectType.Text) as UIText;
        m_shuXingText = m_uiPanel.GetObject("txtpartnersx", UIObject.UIObjectType.Text) as UIText;
        m_daiDingText = m_uiPanel.GetObject("txtpartnerhbdd0", UIObject.UIObjectType.Text) as UIText;

        m_jingLianRed = (UIImage)m_uiPanel.GetObject("reddot", UIObject.UIObjectType.Image);
        m_jingLianRed.SetVisible(false);

        m_name0 = (UIText)m_uiPanel.GetObject("txtattrname0", UIObject.UIObjectType.Text);
        m_name1 = (UIText)m_uiPanel.GetObject("txtattrname1", UIObject.UIObjectType.Text);

        // Start with no pending level, so the attribute pulse and showItemShuXing stay idle.
        m_name0.m_UserData = (uint)0;

        m_uiPanel.SetCallBack("btn_backmain", OnButtonMain);

        // The slot icon and its base image both open the material picker. m_UserData carries the
        // slot index 0-4, which OnClickIcon and onRemoveClick read back from UIManager.m_pSender.
        for (int i = 0; i < m_PartItem.Length; ++i)
        {
            m_Icon[i] = m_uiPanel.GetObject("iconitem" + i.ToString(), UIObject.UIObjectType.Icon) as UIIcon;
            m_Icon[i].m_pCallBack = OnClickIcon;
            m_Icon[i].m_UserData = (uint)i;
            // Kept as a separate UIRect so the shrink animation and refreshUI always have the
            // designed slot position to return to.
            m_IconRect[i] = new UIRect();
            m_IconRect[i].m_fLeft = m_Icon[i].m_Rect.m_fLeft;
            m_IconRect[i].m_fRight = m_Icon[i].m_Rect.m_fRight;
            m_IconRect[i].m_fTop = m_Icon[i].m_Rect.m_fTop;
            m_IconRect[i].m_fBottom = m_Icon[i].m_Rect.m_fBottom;

            m_teXiao[i] = (UIObject3D)m_uiPanel.GetObject("texiao" + i.ToString(), UIObject.UIObjectType.Object3D);

            UIImage itemImage = (UIImage)m_uiPanel.GetObject("cailiaodizuo" + i.ToString(), UIObject.UIObjectType.Image);
            itemImage.m_pCallBack = OnClickIcon;
            itemImage.m_UserData = (uint)i;

            m_remove[i] = (UIButton)m_uiPanel.GetObject("remove" + i.ToString(), UIObject.UIObjectType.Button);
            m_remove[i].m_pCallBack = onRemoveClick;
            m_remove[i].m_UserData = (uint)i;
            m_remove[i].SetVisible(false);

            m_IconBackImage[i] = (UIImage)m_uiPanel.GetObject("cailiaodizuoKuang" + i.ToString(), UIObject.UIObjectType.Image);

            m_IconNameBackImage[i] = (UIImage)m_uiPanel.GetObject("itemnamebg" + i.ToString(), UIObject.UIObjectType.Image);

            m_IconName[i] = (UIText)m_uiPanel.GetObject("itemname" + i.ToString(), UIObject.UIObjectType.Text);

            m_AddteXiao[i] = (UIObject3D)m_uiPanel.GetObject("addtexiao" + i.ToString(), UIObject.UIObjectType.Object3D);
        }

        m_progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
        if (m_progress != null)
        {
        }
        // OnRefreshFaBao, registered here, is where the outcome of a sent request is shown.
        RegEvent(EventManager.EventType.RefreshFabao, OnRefreshFaBao);

        RegEvent(EventManager.EventType.MoneyChange, this.OnRefreshMoney);

        // The big icon stays hidden until an item is shown; its designed rect is kept as the
        // resting point for bobbing.
        UIIcon temp = m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon) as UIIcon;
        if (temp != null)
        {
            temp.SetVisible(false);
            m_rectIcon = new UIRect();
            m_rectIcon.m_fLeft = temp.m_Rect.m_fLeft;
            m_rectIcon.m_fRight = temp.m_Rect.m_fRight;
            m_rectIcon.m_fTop = temp.m_Rect.m_fTop;
            m_rectIcon.m_fBottom = temp.m_Rect.m_fBottom;
        }

        // The add icon appears only in the empty state set up by showEmptyItemInfo.
        m_addIcon = m_uiPanel.GetObject("icon_additem", UIObject.UIObjectType.Icon) as UIIcon;
        m_addIcon.SetVisible(false);

        m_zouQie = (UIButton)m_uiPanel.GetObject("btn_zuojiantou", UIObject.UIObjectType.Button);
        m_youQie = (UIButton)m_uiPanel.GetObject("btn_youjiantou", UIObject.UIObjectType.Button);

        m_FaBaoShuXing = (UIText)m_uiPanel.GetObject("shuxing", UIObject.UIObjectType.Text);
        m_zouQie.m_pCallBack = zouButtonOnclick;
        m_youQie.m_pCallBack = youButtonOnclick;

        m_item_back_Obj = (UIObject3D)m_uiPanel.GetObject("item_back_obj", UIObject.UIObjectType.Object3D);
        m_item_back_Obj.LoadUIEffect(95, 0);

        List<UIMoneyInfoList.MoneyType> lstTypes = new List<UIMoneyInfoList.MoneyType>();
        lstTypes.Add(UIMoneyInfoList.MoneyType.E_LEVEL);
        lstTypes.Add(UIMoneyInfoList.MoneyType.E_ZDL);
        lstTypes.Add(UIMoneyInfoList.MoneyType.E_MONEY);
        lstTypes.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
        IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo( lstTypes, 250.0f, -5.0f);
        IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

        // The daiding button gets the same sprite for all three states and state 2, and its label
        // is hidden.
        m_daiDing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
        m_daiDing.SetState(2);
        m_daiDingText.SetVisible(false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // The three animations are independent; each one does nothing while its timer or target is
        // idle.
        scaleItemCast();                        //5个强化道具的缩放动画
        iconMoveScale();                        //强化道具飘动的特效
        ShuXingScale();
    }

    /// <summary>
    /// 当强化提升大时，5个强化道具会有缩放动画效果。
    /// </summary>
    private void scaleItemCast()
    {
        // Delay armed by OnRefreshFaBao; reaching zero calls refreshUI, which clears the slots and
        // unlocks input. Example: after a plain exp gain it starts at 1.2 + 0.5 = 1.7 s.
        if (m_WaittingLeftTimeTips > 0.0f)          //等待刷新
        {
            m_WaittingLeftTimeTips -= GameRoot.m_fTimeSinceLastFrame;
            if (m_WaittingLeftTimeTips <= 0.0f)
            {
                m_WaittingLeftTimeTips = 0.0f;
                refreshUI();
            }
        }

        if (m_leftTimeTips > 0.0f)                  //特效时间
        {
            m_leftTimeTips -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftTimeTips <= 0.0f)
            {
                m_leftTimeTips = 0.0f;
            }
            else
            {
                // The timer starts at m_leftTotalTime + 0.5, so this return holds the icons still
                // for the first 0.5 s and the shrink spans the remaining 1.2 s.
                if (m_leftTimeTips > m_leftTotalTime) return;
                // Eases from 0 to 1: with elapsed t = total - left, scale = (1 - cos(pi t / T)) /
                // 2. Example: T = 1.2 and left = 0.6 give t = 0.6 and scale = 0.5.
                float scale = -0.5f * ((float)System.Math.Cos(System.Math.PI * (m_leftTotalTime - m_leftTimeTips) / m_leftTotalTime) - 1.0f);

                for (int i = 0; i < 5; ++i)
                {
                    float fXDiff = m_IconRect[i].m_fRight - m_IconRect[i].m_fLeft;
                    float fYDiff = m_IconRect[i].m_fBottom - m_IconRect[i].m_fTop;
                    UIRect rect = new UIRect();
                    // Each edge moves inward by half the size times scale, so the icon shrinks
                    // about its centre and vanishes at scale 1. Example: width 100 at scale 0.5
                    // moves left by +25 and right by -25, leaving 50. The shrunk rect stays until
                    // refreshUI restores the snapshot.
                    rect.m_fLeft = m_IconRect[i].m_fLeft + fXDiff / 2 * scale;
                    rect.m_fRight = m_IconRect[i].m_fRight - fXDiff / 2 * scale;
                    rect.m_fTop = m_IconRect[i].m_fTop + fYDiff / 2 * scale;
                    rect.m_fBottom = m_IconRect[i].m_fBottom - fYDiff / 2 * scale;
                    m_Icon[i].m_Rect.SetRect(rect);
                }
            }
        }
    }

    /// <summary>
    /// 道具侦得特效，
    /// </summary>
    private void iconMoveScale()
    {
        if (m_moveIcon == null) return;

        // Same eased curve scaled by m_moveDIr: the offset runs from 0 to 15 over 2.5 s. Example:
        // m_addTime 1.25 gives (1 - cos(pi/2)) / 2 = 0.5, so an offset of 7.5.
        m_addTime += GameRoot.m_fTimeSinceLastFrame;
        if (m_addTime >= m_TotalTime) m_addTime = m_TotalTime;
        float times = m_moveDIr * (-0.5f * ((float)System.Math.Cos(System.Math.PI * (m_addTime / m_TotalTime)) - 1.0f));
        UIRect rect = new UIRect();
        // The rising half moves the rect up by the offset (top and bottom decrease). The falling
        // half starts at -15 and returns to 0, so the two halves meet without a jump.
        if (m_isUp)
        {
            rect.m_fLeft = m_rectIcon.m_fLeft;
            rect.m_fRight = m_rectIcon.m_fRight;
            rect.m_fTop = m_rectIcon.m_fTop - times;
            rect.m_fBottom = m_rectIcon.m_fBottom - times;
        }
        else
        {
            rect.m_fLeft = m_rectIcon.m_fLeft;
            rect.m_fRight = m_rectIcon.m_fRight;
            rect.m_fTop = m_rectIcon.m_fTop + times - m_moveDIr;
            rect.m_fBottom = m_rectIcon.m_fBottom + times - m_moveDIr;
        }

        // At the end of a half cycle the direction flips and the time restarts; the rect computed
        // above still uses the final offset, so the end position is drawn once.
        if (m_addTime >= m_TotalTime)
        {
            if (m_isUp)
            {
                m_isUp = false;
            }
            else
            {
                m_isUp = true;
            }
            m_addTime = 0;
        }
        m_moveIcon.m_Rect.SetRect(rect);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private void OnClickClose()
    {
        // Leaves through GameUIManager.skipBackExcludeMain before closing; OnButtonMain instead
        // clears all skip data.
        GameUIManager.skipBackExcludeMain();
        IGameUI<ItemFabaoQianghua>.Close();
    }

    private void OnButtonQianghuaUi()
    {
        // Without an item nothing happens. With one, this tab gets state 2 and the others state 0
        // before the full redraw; SetFabao and setData both reach the redraw through here.
        if (m_Item != null)
        {
            m_qianHua.SetState(2);
            m_jiangLian.SetState(0);
            m_jingHua.SetState(0);
            m_shuXing.SetState(0);
            showEuipInfo();
        }   
    }

    private void OnButtonShuXing()
    {
        if (m_Item != null)
        {
            IGameUI<ItemFabaoDetail>.Instance().SetFabao(m_Item);
            IGameUI<ItemFabaoQianghua>.Close();
        }
    }

    private void OnButtonJingHua()
    {
        // Continues only when the open-limit call returns true; after that, a set item must have
        // quality FABAO_5 or only a tip is shown.
        if (!OpenLimit.TipsLevelOrVipInsufficient( (uint)OpenLimit.OpenType.E_OPEN_FABAO_JINGHUA))
        {
            return;
        }
        if (m_Item != null && m_Item.m_Config.m_uQuality != (uint)PlayerBaseData.FabaoQualityEnum.FABAO_5)
        {
            TipsManage.ShowTips(StringManager.GetString("UIENERGYGAIZAO_NOTJINHUA"));
            return;
        }
        m_shuXing.SetState(0);
        m_qianHua.SetState(0);
        m_jiangLian.SetState(0);
        m_jingHua.SetState(2);

        // With no item the target screen gets its empty view; either way this screen closes.
        if (m_Item != null)
        {
            IGameUI<ItemFaoBaoJingHua>.Instance().setData(m_Item);
        }
        else
        {
            IGameUI<ItemFaoBaoJingHua>.Instance().showEmptyItemInfo();
        }
        IGameUI<ItemFabaoQianghua>.Close();
    }

    private void OnButtonAdvance()
    {
        // Hands the item and the current bobbing phase to the advance screen, then closes this
        // one.
        IGameUI<UIFaBaoAdvance>.Instance().setData(m_Item, m_addTime, m_isUp);
        IGameUI<ItemFabaoQianghua>.Close();
    }

    private void OnButtonJingLianUi()
    {
        // A true result from the open-limit call lets the switch happen; false leaves this screen
        // open and unchanged.
        if (OpenLimit.TipsLevelOrVipInsufficient((uint)OpenLimit.OpenType.E_OPEN_FABAO_JINGLIAN))
        {
            m_qianHua.SetState(0);
            m_jiangLian.SetState(2);
            m_jingHua.SetState(0);
            
            if (m_Item != null)
            {
                IGameUI<ItemFabaoJinglian>.Instance().setData(m_Item, m_addTime, m_isUp);
            }
            else
            {
                IGameUI<ItemFabaoJinglian>.Instance().showEmptyItemInfo();
            }
            IGameUI<ItemFabaoQianghua>.Close();
        }
    }

    /// <summary>
    /// 点击强化
    /// </summary>
    private void OnButtonQianghua()
    {
        if (m_Item == null)
        {
            TipsManage.ShowTips(StringManager.GetString("QIANGHUA_EMPTY_TIPS_2"));
            return;
        }

        // Cleared first so a refused attempt does not leave the previous request's values in
        // place.
        m_itemExp = 0;
        m_QingHaLevel = 0;
        uint uLevelMax = ItemFabaoQHExp.GetQHMaxLevel();
        if (m_Item.m_uLevel >= uLevelMax)
        {
            TipsManage.ShowTips(StringManager.GetString("GAIZAO_UPROLELEVEL"));
            return;
        }

        // Only filled slots contribute, and gaps are allowed: slots 0 and 3 filled give a two-uuid
        // list.
        List<string> cards = new List<string>();                               //已分配的元神
        for (int i = 0; i < m_PartItem.Length; ++i)
        {
            if (m_PartItem[i] != null)
            {
                cards.Add(m_PartItem[i].m_uuid);
            }
        }

        if (cards.Count > 0)
        {
            // m_castTotalMoney comes from setCastMoney and equals the sum of the materials'
            // m_uTotalExp. Example: materials with 300 and 200 total exp cost 500; with 450 money
            // the request is not sent and the get-way panel for commodity 50001 opens if that
            // config exists.
            if (m_castTotalMoney > RoleInfo.m_uMoney)
            {
                ItemCommodity.Config ConfigItem = ItemCommodity.GetCommodity(50001);            //获得铜钱
                if (ConfigItem != null)
                {
                    IGameUI<ItemGetWay>.Instance().ShowGetway(ConfigItem);
                }
                return;
            }
            // Captures the state before the request (total exp, level and in-level exp) that
            // OnRefreshFaBao compares against.
            m_itemExp = m_Item.m_uTotalExp;
            m_QingHaLevel = m_Item.m_uLevel;
            m_totalItemExp = m_Item.m_uExp;

            CS_FabaoQianghua cs = new CS_FabaoQianghua();
            cs.uuid = m_Item.m_uuid;
            cs.costuuidlist = cards;
            // Nothing changes locally here; slots and display update only when the RefreshFabao
            // event arrives.
            Network.Send(cs);
        }
        else
        {
            TipsManage.ShowTips(StringManager.GetString("FABAO_QIANGHUAXUANZHENOTSELECT"));
            return;
        }
    }

    private void OnButtonQianghuaAuto()
    {
        if (GuideManager.GetGuideListID() == 90)                        //开启强化材料栏
        {
            GuideManager.CompleteGuide(90);
            GuideManager.StartGuideList(0);
        }

        if (m_Item == null)
        {
            TipsManage.ShowTips(StringManager.GetString("QIANGHUA_EMPTY_TIPS_2"));
            return;
        }

        // Blocks a second auto-fill until refreshUI or onRemoveClick clears the flag. After a
        // server refresh the flag stays set until the delayed refreshUI runs.
        if (m_isOneKeyAdd)
        {
            TipsManage.ShowTips(StringManager.GetString("FABAOQIANGHUA_ALLTIPS"));
            return;
        }

        List<RoleItem.FabaoItem> itemList = new List<RoleItem.FabaoItem>();
        int itemCount = RoleItem.m_ListFabaoItem.Count;
        for (int i = 0; i < itemCount; ++i)
        {
            RoleItem.FabaoItem fabao = RoleItem.m_ListFabaoItem[i];
            if (fabao != null)
            {
                // Candidates are items not in a formation, not the target itself and with quality
                // at most FABAO_3. An item failing that test still qualifies when its equip
                // position contains "expfabao", with no further check.
                if (FormationManager.IfFaBaoOnFormation(fabao.m_uuid) == false
                    && m_Item.m_uuid != fabao.m_uuid && fabao.m_Config.m_uQuality <= (uint)PlayerBaseData.FabaoQualityEnum.FABAO_3)
                {   //不在阵位里面，且不是本身，且品质不高于3
                    itemList.Add(fabao);
                }else if (fabao.m_Config.m_strEquipPos.Contains("expfabao"))
                {
                    itemList.Add(fabao);
                }
            }
        }

        // Sorted by config ID ascending, with ties broken by uuid string comparison, so the fill
        // order does not depend on inventory order.
        itemList.Sort(delegate(RoleItem.FabaoItem a, RoleItem.FabaoItem b)
        {
            if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) > 0)
            {
                return 1;
            }
            else if (a.m_Config.m_uID.CompareTo(b.m_Config.m_uID) < 0)
            {
                return -1;
            }
            return a.m_uuid.CompareTo(b.m_uuid);
        });

        int itemFilterCount = itemList.Count;
        if (itemFilterCount == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("NOTFINDFABAO"));
            return;
        }

        setOneKeyAdd(true);

        // Overwrites all five slots, including ones filled by hand. The first five candidates go
        // into slots 0-4 and any slot beyond the candidate count is emptied; for example, 3
        // candidates fill slots 0-2 and clear 3 and 4.
        for (int i = 0; i < m_PartItem.Length; ++i)
        {
            SetPartItem((uint)i, i < itemFilterCount ? itemList[i] : null);
        }
        // The redraw recomputes cost and level preview from the new slots.
        this.showEuipInfo();
    }

    internal void setOneKeyAdd(bool isOneKeyAdd)
    {
        this.m_isOneKeyAdd = isOneKeyAdd;
    }

    internal void OnRefreshMoney()
    {
    }

    internal void OnRefreshFaBao()
    {
        // A refresh whose in-level exp equals the value captured before sending is ignored. m_Item
        // must be set, since it is dereferenced here.
        if (m_Item.m_uExp == m_totalItemExp)
        {
            return;
        }
        AudioManager.Play("audio/yinxiao_wupinshengji.wav.audio");

        // Filled slots play an effect and are hidden; their icons also shrink through the
        // m_leftTimeTips timer set below.
        for (int i = 0; i < m_PartItem.Length; ++i)                                 //粒子特效，配合道具缩放
        {
            if (m_PartItem[i] != null)
            {
                m_teXiao[i].LoadUIEffect(67, 0);
                m_remove[i].SetVisible(false);
                m_IconNameBackImage[i].SetVisible(false);
                m_IconName[i].SetVisible(false);
                m_Icon[i].SetVisible(false);
            }
        }
        // The success effect object is destroyed and fetched again from the panel before its
        // effect is loaded.
        if (m_success != null)
        {
            m_success.Destroy();
            m_success = null;
        }
        m_success = (UIObject3D)m_uiPanel.GetObject("success", UIObject.UIObjectType.Object3D);
        m_success.LoadUIEffect(68, 0);

        // Animates the bar over 0.5 s to m_progressValue as the last redraw computed it; the next
        // redraw replaces that value.
        m_progress.m_fAnimTime = 0.5f;
        m_progress.SetValue(m_progressValue);

        // Level-up path. The first floating text is the level gain: for example, recorded level 4
        // and new level 6 give 2.
        if (m_Item.m_uLevel > m_QingHaLevel)
        {
            #region 升级飘字提示
            List<string> Strings = new List<string>() ;
            List<Vector2> angles = new List<Vector2>();

                Strings.Add(StringManager.GetString("DAZAO") + StringManager.GetString("LEVEL") + StringManager.GetString("UPGRADE") + (m_Item.m_uLevel - m_QingHaLevel).ToString());
                angles.Add(new Vector2(0,0));

                // Only the strengthen part of the attributes is compared, with the base passed as
                // null. Each attribute found at both levels shows its increase; an attribute new
                // at this level shows its full value.
                List<Item.AttrTemp> attrAfter = Item.GetAttributeListDesc( null, m_Item.m_Config.m_AttrQH, m_Item.m_uLevel - 1, null, 0 );      //获取到精练后的属性
                List<Item.AttrTemp> attrBefore = Item.GetAttributeListDesc( null, m_Item.m_Config.m_AttrQH, m_QingHaLevel - 1, null, 0 );      //获取到精练前的属性
                for (int i = 0; i < attrAfter.Count; ++i)
                {
                    bool isFind = false;
                    for (int j = 0; j < attrBefore.Count; ++j)
                    {
                        if (attrBefore[j].m_strAttrName == attrAfter[i].m_strAttrName)
                        {
                            Strings.Add(GameCommon.GetQualityColor(2) + StringManager.GetString(attrAfter[i].m_strAttrName.ToUpper()) 
                                + GameCommon.changeShuXin((attrAfter[i].m_fValue - attrBefore[j].m_fValue)));
                            isFind = true;
                            // The first attribute floats from (xPos, yPos) and later ones from
                            // (xPos1, yPos1), the points stored by the two-attribute preview; the
                            // level text starts at (0, 0).
                            if(i < 1)
                            {
                                Vector2 angle = new Vector2(xPos,yPos);
                                angles.Add(angle);
                            }else{
                                Vector2 angle = new Vector2(xPos1,yPos1);
                                angles.Add(angle);
                            }
                            break;
                        }
                    }
                    if (!isFind)
                    {
                        Strings.Add(GameCommon.GetQualityColor(2) + StringManager.GetString(attrAfter[i].m_strAttrName.ToUpper()) 
                                + GameCommon.changeShuXin(attrAfter[i].m_fValue));
                        Vector2 angle = new Vector2(xPos,yPos);
                        angles.Add(angle);
                    }
                }
                #endregion

            // One callback per string, and only the last is non-null. When the final text
            // finishes, ShuXingMoveOver starts the attribute pulse for the uuid captured now; it
            // does nothing if another item is shown by then.
            List<UIManager.UICallBackDelegate> callback = new List<UIManager.UICallBackDelegate>();
            for (int i = 0; i < Strings.Count; ++i)
            {
                if (i == Strings.Count - 1)
                {
                    string uuid = m_Item.m_uuid;
                    callback.Add(delegate()
                    {
                        ShuXingMoveOver(uuid);
                    });
                }
                else
                {
                    callback.Add(null);
                }
            }
            // The unlock delay grows with the number of texts: 3 texts give 1.5 + 3 x 0.2 = 2.1 s.
            m_WaittingLeftTimeTips = 1.5f + Strings.Count * 0.2f;

            IGameUI<UIMessageList>.Instance().ShowList(Strings, angles, callback);

            // Flag plus immediate redraw: showEuipInfo leaves the attribute texts alone,
            // setCastMoney trims their increase suffix and records the new level for the pulse,
            // and the slots are cleared at once.
            m_chargeItemShuXing = true;
            refreshUI();
        }
        else if (m_Item.m_uTotalExp - m_itemExp != 0)
        {
            string value = string.Format(StringManager.GetString("FABAO_QIANGHUASUCCESSTIPS"), m_Item.m_uTotalExp - m_itemExp);
            TipsManage.ShowTips(value);

            m_WaittingLeftTimeTips = m_leftTotalTime + 0.5f;
        }
        // The shrink timer and input lock apply to both paths. The level-up path's immediate
        // refreshUI had unlocked the buttons and touch, so they are locked again here until the
        // waiting timer's refreshUI.
        m_leftTimeTips = m_leftTotalTime + 0.5f;
        setOneKeyAdd(true);

        m_QianHuaNow.SetState(2);
        m_QianHuaAutoNow.SetState(2);
        m_canTouch = false;
    }

    private void refreshUI()
    {
        // Puts every slot icon back at its snapshot rect and shows it, undoing the shrink and
        // hiding done by OnRefreshFaBao.
        for (int i = 0; i < 5; ++i)
        {
            UIRect rect = new UIRect();
            rect = this.m_IconRect[i];
            this.m_Icon[i].m_Rect.SetRect(rect);
            this.m_Icon[i].SetVisible(true);
        }

        // Slot references are dropped together with their visuals, so the redraw shows zero cost
        // and no preview.
        cleanPartItem(true);
        setOneKeyAdd(false);
        this.showEuipInfo();

        m_QianHuaNow.SetState(0);
        m_QianHuaAutoNow.SetState(0);
        m_canTouch = true;
    }

    private void OnClickIcon()
    {
        // Ignored during the lock that follows a server refresh.
        if (!m_canTouch)
        {
            return;
        }
        if (m_Item == null)
        {
            TipsManage.ShowTips(StringManager.GetString("QIANGHUA_EMPTY_TIPS_2"));
            return;
        }

        uint uLevelMax = ItemFabaoQHExp.GetQHMaxLevel();
        if (m_Item.m_uLevel >= uLevelMax)
        {
            TipsManage.ShowTips(StringManager.GetString("GAIZAO_UPROLELEVEL"));
            return;
        }

        // The sender's m_UserData is the slot index set in OnCreate. The picker also gets the
        // current slots, the in-level exp and the next-level threshold from ItemFabaoQHExp.GetExp
        // at level + 1 and quality.
        IGameUI<ItemFabaoQianghuaSelect>.Instance().ShowSelect(m_Item, (uint)UIManager.m_pSender.m_UserData, m_PartItem, m_Item.m_uExp,
            ItemFabaoQHExp.GetExp(m_Item.m_uLevel + 1, m_Item.m_Config.m_uQuality));
    }

    private void onRemoveClick()
    {
        // The slot index comes from the remove button's m_UserData (0-4).
        uint itemIndex = (uint)UIManager.m_pSender.m_UserData;

        m_PartItem[itemIndex] = null;           //移除选中的元神道具。

        m_Icon[itemIndex].UnLoad();
        m_remove[itemIndex].SetVisible(false);
        // The redraw runs first so cost and preview no longer count this item; then the one-key
        // flag is cleared so auto-fill works again.
        this.showEuipInfo();
        this.setOneKeyAdd(false);

        m_IconBackImage[itemIndex].SetVisible(true);
        m_IconNameBackImage[itemIndex].SetVisible(false);
        m_IconName[itemIndex].SetVisible(false);
        m_IconName[itemIndex].SetText("");
        m_AddteXiao[itemIndex].LoadUIEffect(11, 0);
    }

    /// <summary>
    /// Resets all five slot visuals to empty. With isClean false the m_PartItem entries are kept,
    /// so cost and request still include them while the slots look empty; refreshUI passes true.
    /// </summary>
    internal void cleanPartItem(bool isClean = false)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (isClean)
            {
                m_PartItem[i] = null;
            }
            m_Icon[i].UnLoad();
            m_remove[i].SetVisible(false);
            m_IconBackImage[i].SetVisible(true);
            m_IconNameBackImage[i].SetVisible(false);
            m_IconName[i].SetVisible(false);
            m_IconName[i].SetText("");
            m_AddteXiao[i].LoadUIEffect(11, 0);
        }
    }

    /// <summary>
    /// 计算页面总共消耗的银两。
    /// </summary>
    internal void setCastMoney()
    {
        // The cost is the sum of the materials' m_uTotalExp, e.g. 300 + 200 = 500. It is stored
        // for the affordability check in OnButtonQianghua.
        m_castTotalMoney = 0;
        bool bFinded = false;
        for (int i = 0; i < 5; ++i)
        {
            //计算消耗的银两
            if (m_PartItem[i] != null)
            {
                bFinded = true;
                m_castTotalMoney += m_PartItem[i].m_uTotalExp;
            }
        }
        // The amount gets the green colour from Item.GetColor when it is at most the current
        // money, else the red one, behind a '#' prefix.
        string flag = m_castTotalMoney <= RoleInfo.m_uMoney ? Item.GetColor(Item.ColorType.Green) : Item.GetColor(Item.ColorType.Red);
        m_uiPanel.SetText("txtusemoney", "#" + flag + m_castTotalMoney);

        // The preview also refreshes the bar and level label, and returns whether the materials
        // would change the level.
        bool isUp = showNextLevelShuXing();         //属性显示

        UIObject3D upObj0 = m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D) as UIObject3D;           //升级箭头
        UIObject3D upObj1 = m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D) as UIObject3D;
        UIObject3D upObj2 = m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D) as UIObject3D;

        // Stops any running attribute pulse.
        m_SuoFangTime = 0f;
        if (!m_chargeItemShuXing)
        {
            if (isUp)
            {
                upObj0.SetVisible(true);
                upObj1.SetVisible(true);
                upObj2.SetVisible(true);
            }
            else
            {
                upObj0.SetVisible(false);
                upObj1.SetVisible(false);
                upObj2.SetVisible(false);
            }
        }
        else
        {
            // Post-level-up path. It runs showItemShuXing only when a UIMessageList instance
            // exists, using whatever level m_name0 holds at that moment, and hides the arrows.
            if (IGameUI<UIMessageList>.Instance(false) != null)
            {
                showItemShuXing();
            }
            upObj0.SetVisible(false);
            upObj1.SetVisible(false);
            upObj2.SetVisible(false);
            string key = "txtattr0";
            UIText temp1 = (UIText)m_uiPanel.GetObject(key, UIObject.UIObjectType.Text);
            string value =  temp1.m_strText;
            // Keeps the text before the first '#', dropping the coloured increase the preview
            // appended; a text without '#' is kept whole.
            string[] valueSplit = value.Split('#');
            if (valueSplit.Length > 0)
            {
                temp1.SetText(valueSplit[0]);
            }

            key = "txtattr1";
            UIText temp2 = (UIText)m_uiPanel.GetObject(key, UIObject.UIObjectType.Text);
            value = temp2.m_strText;
            valueSplit = value.Split('#');
            if (valueSplit.Length > 0)
            {
                temp2.SetText(valueSplit[0]);
            }

            // Records the new level so ShuXingScale can animate from the previous level's values
            // and showItemShuXing can redraw at it.
            m_name0.m_UserData = m_Item.m_uLevel;
        }

        m_chargeItemShuXing = false;
    }

    internal void SetPartItem(uint uIndex, RoleItem.FabaoItem item)
    {
        // Stores the item or null in the slot and sets its visuals only; callers redraw afterwards
        // to update cost and preview, as the auto-fill does. An index outside 0-4 throws.
        m_PartItem[uIndex] = item;
        if (item != null)
        {
            m_Icon[uIndex].LoadItem(item.m_Config, true);
            m_remove[uIndex].SetVisible(true);
            m_IconBackImage[uIndex].SetVisible(false);
            m_IconNameBackImage[uIndex].SetVisible(true);
            m_IconName[uIndex].SetVisible(true);
            m_IconName[uIndex].SetText(GameCommon.GetQualityColor(item.m_Config.m_uQuality) + item.m_Config.m_strName);
            m_AddteXiao[uIndex].Destroy();
        }
        else
        {
            m_Icon[uIndex].UnLoad();
            m_remove[uIndex].SetVisible(false);
            m_IconBackImage[uIndex].SetVisible(true);
            m_IconNameBackImage[uIndex].SetVisible(false);
            m_IconName[uIndex].SetVisible(false);
            m_IconName[uIndex].SetText("");
            m_AddteXiao[uIndex].LoadUIEffect(11, 0);
        }
    }

    /// <summary>
    /// Full redraw for a set m_Item. It dereferences m_Item throughout, so it runs only when an
    /// item is present.
    /// </summary>
    private void showEuipInfo()
    {
        // Guidance effects exist only after showEmptyItemInfo; destroying them here ends the empty
        // state.
        if (m_yinDao_1 != null)
        {
            m_yinDao_1.Destroy();
            m_yinDao_1 = null;
        }
        if (m_yinDao_2 != null)
        {
            m_yinDao_2.Destroy();
            m_yinDao_2 = null;
        }

        m_zouQie.SetVisible(true);
        m_youQie.SetVisible(true);
        m_addIcon.SetVisible(false);

        UIImage tuPain0 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
        tuPain0.SetVisible(true);
        UIImage tuPain01 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
        tuPain01.SetVisible(true);
        UIImage tuPain02 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
        tuPain02.SetVisible(true);
        UIImage tuPain1 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
        tuPain1.SetVisible(true);
        UIProgress jindu = (UIProgress)m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress);
        jindu.SetVisible(true);
        UIImage jinduDi = (UIImage)m_uiPanel.GetObject("intensify_jindubg", UIObject.UIObjectType.Image);
        jinduDi.SetVisible(true);

        m_uiPanel.SetText("txttitle",
            GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + m_Item.m_Config.m_strName + "(" +
            GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + StringManager.GetString("PINGZHI_" + m_Item.m_Config.m_uQuality) + ")");

        m_shuXingOld[0] = "";
        m_shuXingOld[1] = "";
        string key = "";
        // Current values combine base and strengthen attributes at index m_uLevel - 1; only the
        // first two attributes are displayed.
        List<Item.AttrTemp> lstAttr = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, m_Item.m_uLevel - 1);
        if (lstAttr.Count >= 2)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(lstAttr[0].m_strAttrName.ToUpper()) + ":");
            m_name1.SetText("#ce9e6bb" + StringManager.GetString(lstAttr[1].m_strAttrName.ToUpper()) + ":");

            m_countShuXing = 2;
            // On the post-level-up pass the value texts are left for setCastMoney to trim.
            // Otherwise fresh values are written, m_shuXingOld keeps them for the preview, the
            // pending level is cleared and any pulse font scale is reset.
            if (!m_chargeItemShuXing)
            {
                key = "txtattr0";
                m_shuXingOld[0] = GameCommon.changeShuXin(lstAttr[0].m_fValue);
                UIText name0 = m_uiPanel.SetText(key, m_shuXingOld[0]);

                key = "txtattr1";
                m_shuXingOld[1] = GameCommon.changeShuXin(lstAttr[1].m_fValue);
                UIText name1  =m_uiPanel.SetText(key, m_shuXingOld[1]);
                m_name0.m_UserData = (uint)0;

                name0.SetFontScale(1.0f);
                name1.SetFontScale(1.0f);
            }
        }
        else if (lstAttr.Count >= 1)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(lstAttr[0].m_strAttrName.ToUpper()) + ":");
            if (!m_chargeItemShuXing)
            {
                key = "txtattr0";
                m_shuXingOld[0] = GameCommon.changeShuXin(lstAttr[0].m_fValue);           
                UIText name0 = m_uiPanel.SetText(key, m_shuXingOld[0]);
                m_name0.m_UserData = (uint)0;

                name0.SetFontScale(1.0f);
            }
            m_countShuXing = 1;
        }
        else
        {
            m_countShuXing = 0;
        }

        // The big icon loads the item's icon name with "_Big" appended, becomes the bobbing target
        // and opens the item list when clicked.
        UIIcon temp = m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon) as UIIcon;
        if (temp != null)
        {
            string name = m_Item.m_Config.m_strIcon + "_Big";
            temp.Load(name);
            m_moveIcon = temp;
            temp.m_pCallBack = iconOnClick;
            temp.SetVisible(true);
        }
        // The ZIZHI line reads Item.m_nZiZhi at quality - 1, so quality 1 reads entry 0.
        key = GameCommon.GetQualityColor(m_Item.m_Config.m_uQuality) + StringManager.GetString("ZIZHI") + ":" + Item.m_nZiZhi[m_Item.m_Config.m_uQuality - 1];
        m_FaBaoShuXing.SetText(key);

        #region 强化经验条的显示
        uint uLevelMax = ItemFabaoQHExp.GetQHMaxLevel();
        // At max level the bar is full and shows exp/exp. Otherwise the fill is exp over
        // threshold, e.g. 300 in-level exp against 1200 gives 0.25 and the text "300/1200".
        if (m_Item.m_uLevel >= uLevelMax)
        {
            var progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
            if (progress != null)
            {
                m_progressValue = 1.0f;
                m_uiPanel.SetText("txtgaizao", m_Item.m_uExp + "/" + m_Item.m_uExp);
            }
        }
        else
        {
            uint levelupMoney = ItemFabaoQHExp.GetExp(m_Item.m_uLevel + 1, m_Item.m_Config.m_uQuality);
            var progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
            if (progress != null)
            {
                m_progressValue = (float)m_Item.m_uExp / levelupMoney;
                m_uiPanel.SetText("txtgaizao", m_Item.m_uExp + "/" + levelupMoney);
            }
        }
        var temp2 = m_uiPanel.GetObject("txtgaizao_jie", UIObject.UIObjectType.Text) as UIText;
        if (temp2 != null)
        {
            temp2.SetText(StringManager.GetString("LEVEL") + ":#cffd700" + m_Item.m_uLevel);
        }
        #endregion

        // Only empty slots are reset; filled slots keep their visuals.
        for (int i = 0; i < m_PartItem.Length; ++i)
        {
            if (m_PartItem[i] == null)
            {
                m_Icon[i].UnLoad();
                m_IconBackImage[i].SetVisible(true);
                m_IconNameBackImage[i].SetVisible(false);
                m_IconName[i].SetVisible(false);
                m_IconName[i].SetText("");
                m_AddteXiao[i].LoadUIEffect(11, 0);
            }
        }

        // setCastMoney computes cost and preview from m_PartItem and the values written above;
        // judgeShowBtn then sets the tab buttons.
        setCastMoney();
        judgeShowBtn();
    }

    internal void judgeShowBtn()
    {
        // This is an exact match on "expfabao", whereas auto-fill and paging use Contains.
        if (m_Item != null && m_Item.m_Config.m_strEquipPos == "expfabao")
        {
            m_can_showQHJL = false;
        }

        // The property tab gets the disabled sprites and state 2 without an item, and normal
        // sprites with one.
        if (m_Item == null)
        {
            m_shuXing.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_shuXing.SetState(2);
        }
        else
        {
            m_shuXing.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
            m_shuXing.SetState(0);
        }

        if (m_can_showQHJL)
        {
            m_qianHua.SetVisible(true);
            m_qianHuaText.SetVisible(true);
        }
        else
        {
            m_qianHua.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_qianHua.SetState(2);
            m_qianHuaText.SetVisible(false);
        }

        m_jiangLianText.SetVisible(true);
        if (m_can_showQHJL == true)
        {
            // Refinement tab: when open it gets normal sprites, a white label and a red dot if
            // RoleItem.CheckEnergyJingLian reports true for this item. When not open it gets
            // greyed sprites and label. The dot is only switched on here.
            if (OpenLimit.GetOpen((uint)OpenLimit.OpenType.E_OPEN_FABAO_JINGLIAN) == true)
            {
                m_jiangLian.Load("new_hs_youcebutton0", "new_hs_youcebutton1", "new_hs_youcebutton1");
                m_jiangLianText.SetDefaultColor(0xffffffff);

                if (m_Item != null && RoleItem.CheckEnergyJingLian(m_Item.m_uuid) == true)
                {
                    m_jingLianRed.SetVisible(true);
                }
            }
            else
            {
                m_jiangLian.Load("new_hs_youcebutton3", "new_hs_youcebutton3", "new_hs_youcebutton3");
                m_jiangLianText.SetDefaultColor(0xff979797);
            }
        }
        else
        {
            m_jiangLian.Load("new_hs_youcebutton2", "new_hs_youcebutton2", "new_hs_youcebutton2");
            m_jiangLian.SetState(2);
            m_jiangLianText.SetVisible(false);
        }

        // The jinghua tab needs both OpenLimit.GetOpen(96) and the fabaored module state;
        // otherwise it is set to state 2 with its label hidden.
        if (OpenLimit.GetOpen(96) == true && ModuleManager.GetModuleState(EModule.fabaored))
        {
            m_jingHuaText.SetVisible(true);
            m_jingHua.SetState(0);
        }
        else
        {
            m_jingHuaText.SetVisible(false);
            m_jingHua.SetState(2);
        }

        // If the item sits in a formation, its slot is found and the partner config UI, when it
        // exists, selects entry m_nIndex - 1 (index 1 selects entry 0).
        if(m_Item!=null)
        {            
            FormationManager.PlayerFormationData data = FormationManager.GetEquipPlayerFormationData(m_Item.m_uuid);
            if (data != null)
            {
                for (int i = 0; i < data.m_PosDataList.Count; i++)
                {
                    if (data.m_PosDataList[i].m_uuid == m_Item.m_uuid)
                    {
                        if (IGameUI<UIPartnerConfig>.Instance(false) != null) 
                        {
                            IGameUI<UIPartnerConfig>.Instance(false).OnSelectPartner((int)data.m_nIndex - 1);
                        }
                        break;
                    }
                }
            }     
        }
    }

    /// <summary>
    /// Preview of what the chosen materials would do; returns true only when they would change the
    /// level. It also refreshes the bar and may store the float-text start points.
    /// </summary>
    private bool showNextLevelShuXing()
    {
        bool isUp = false;
        uint uLevelMax = ItemFabaoQHExp.GetQHMaxLevel();
        if (m_Item.m_uLevel >= uLevelMax)
        {
            var progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
            if (progress != null)
            {
                m_progressValue = 1.0f;
                m_uiPanel.SetText("txtgaizao", m_Item.m_uExp + "/" + m_Item.m_uExp);
            }
        }
        else
        {
            uint levelupMoney = ItemFabaoQHExp.GetExp(m_Item.m_uLevel + 1, m_Item.m_Config.m_uQuality);
            var progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
            if (progress != null)
            {
                m_progressValue = (float)m_Item.m_uExp / levelupMoney;
                m_uiPanel.SetText("txtgaizao", m_Item.m_uExp + "/" + levelupMoney);
            }
        }
        // Sets the bar to the current fill before any preview overlay is drawn.
        m_progress.SetValue(m_progressValue);

        string key = "";
        if (m_Item.m_uLevel >= uLevelMax)
        {
            m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("QIANGHUA_MAX"));
            m_uiPanel.SetText("attrlvTips2", "");

            key = "shuxing_right0";
            m_uiPanel.SetText(key, "");

            key = "txtattradd0";
            m_uiPanel.SetText(key, "");

            key = "shuxing_right1";
            m_uiPanel.SetText(key, "");

            key = "txtattradd1";
            m_uiPanel.SetText(key, "");

            m_uiPanel.SetText("txtgaizao", StringManager.GetString("CRYSTAL_TIPS_5"));
        }
        else
        {
            bool bIsFind = false;
            uint uMoneyCastTotal = 0;
            for (int i = 0; i < 5; ++i)
            {
                if (m_PartItem[i] != null)
                {
                    bIsFind = true;
                    uMoneyCastTotal += m_PartItem[i].m_uTotalExp;
                }
            }
            // With no materials, the increase fields are emptied and the panel mesh is rebuilt.
            if (bIsFind == false)
            {
                m_uiPanel.SetText("attrlvTips2", "");

                key = "shuxing_right0";
                m_uiPanel.SetText(key, "");

                key = "txtattradd0";
                m_uiPanel.SetText(key, "");

                key = "shuxing_right1";
                m_uiPanel.SetText(key, "");

                key = "txtattradd1";
                m_uiPanel.SetText(key, "");
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
            else
            {
                // Exp counted toward strengthening is the item's total plus the materials minus
                // the config's base exp, then mapped to a level. Example: total 1000, materials
                // 500 and base 200 give 1300.
                uint uEXPCurrent = m_Item.m_uTotalExp + uMoneyCastTotal - m_Item.m_Config.m_uExp; //当前强化的经验值
                uint uNewLevel = ItemFabaoQHExp.getQHLevelByExp(uEXPCurrent, m_Item.m_Config.m_uQuality);
                uint uExp = ItemFabaoQHExp.GetExp(m_Item.m_uLevel + 1, m_Item.m_Config.m_uQuality);
                // The overlay is the current fill plus materials over the next-level threshold.
                // Example: (300 + 500) / 1200 is about 0.667; it can pass 1 when several levels
                // would be gained.
                m_progress.SetResultValue(m_progressValue, (float)(m_Item.m_uExp + uMoneyCastTotal) / uExp);

                if (uNewLevel - m_Item.m_uLevel != 0)
                {
                    isUp = true;
                    var uiText = m_uiPanel.GetObject("txtgaizao_jie", UIObject.UIObjectType.Text) as UIText;
                    // The level label shows the current level followed by "(+k)", where k is the
                    // preview level minus the current one.
                    uiText.SetText(StringManager.GetString("LEVEL") + ":#cffd700" + m_Item.m_uLevel + "#c66cd00（+" + (uNewLevel - m_Item.m_uLevel).ToString() + "）");

                    // Skipped on the post-level-up pass so the texts trimmed by setCastMoney are
                    // not overwritten.
                    if (!m_chargeItemShuXing)
                    {
                        List<Item.AttrTemp> lstAttr = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, m_Item.m_uLevel - 1);
                        List<Item.AttrTemp> lstAttrNew = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, uNewLevel - 1);

                        if (lstAttrNew.Count >= 2 && lstAttr.Count >= 2)
                        {
                            string AttrAdd0 = "#c66cd00+" + GameCommon.changeShuXin(lstAttrNew[0].m_fValue - lstAttr[0].m_fValue);
                            string AttrAdd1 = "#c66cd00+" + GameCommon.changeShuXin(lstAttrNew[1].m_fValue - lstAttr[1].m_fValue);
                            // With no attributes shown before, each line reads "+0" or "+0%" and
                            // then the increase; "%" is chosen when the new value formats with a
                            // percent sign.
                            if (m_countShuXing == 0)       //目前为0
                            {
                                string newValue = GameCommon.changeShuXin(lstAttrNew[0].m_fValue);
                                if (newValue.Contains("%"))
                                {
                                    newValue = "+0%" + AttrAdd0;
                                }
                                else
                                {
                                    newValue = "+0" + AttrAdd0;
                                }
                                key = "txtattr0";
                                m_uiPanel.SetText(key, newValue);
                                newValue = GameCommon.changeShuXin(lstAttrNew[1].m_fValue);
                                if (newValue.Contains("%"))
                                {
                                    newValue = "+0%" + AttrAdd1;
                                }
                                else
                                {
                                    newValue = "+0" + AttrAdd1;
                                }
                                key = "txtattr1";
                                m_uiPanel.SetText(key, newValue);
                            }
                            else if(m_countShuXing == 1 && lstAttr.Count >= 1)
                            {
                                string newValue = GameCommon.changeShuXin(lstAttrNew[1].m_fValue - lstAttr[0].m_fValue);
                                if (newValue.Contains("%"))
                                {
                                    newValue = "+0%" + AttrAdd1;
                                }
                                else
                                {
                                    newValue = "+0" + AttrAdd1;
                                }
                                
                                key = "txtattr0";
                                m_uiPanel.SetText(key, m_shuXingOld[0] + AttrAdd0);
                                key = "txtattr1";
                                m_uiPanel.SetText(key, newValue);
                            }
                            else
                            {
                                // With two shown, increases are appended to the stored texts and
                                // the float start points are recorded from the texts' initial
                                // positions.
                                key = "txtattr0";
                                UIText attr0 = m_uiPanel.SetText(key, m_shuXingOld[0] + AttrAdd0);
                                xPos = attr0.m_fInitX + 160;
                                yPos = attr0.m_fInitY - 27;

                                key = "txtattr1";
                                UIText attr1 = m_uiPanel.SetText(key, m_shuXingOld[1] + AttrAdd1);
                                xPos1 = attr1.m_fInitX + 160;
                                yPos1 = attr1.m_fInitY - 27;
                            }

                            // The separate increase fields are emptied because the increases are
                            // now part of the value texts.
                            key = "txtattradd0";
                            m_uiPanel.SetText(key, "");

                            key = "txtattradd1";
                            m_uiPanel.SetText(key, "");
                        }
                        else if (lstAttrNew.Count >= 1)
                        {
                            // A single new attribute follows the same pattern for the first line
                            // only.
                            string AttrAdd0 = "#c66cd00+" + GameCommon.changeShuXin(lstAttrNew[0].m_fValue - lstAttr[0].m_fValue);
                            if (m_countShuXing == 0)
                            {
                                string newValue = GameCommon.changeShuXin(lstAttrNew[0].m_fValue);
                                if (newValue.Contains("%"))
                                {
                                    newValue = "+0%" + AttrAdd0;
                                }
                                else
                                {
                                    newValue = "+0" + AttrAdd0;
                                }
                                key = "txtattr0";
                                m_uiPanel.SetText(key, newValue);
                            }
                            else
                            {
                                key = "txtattr0";
                                m_uiPanel.SetText(key, m_shuXingOld[0] + AttrAdd0);
                            }


                            key = "txtattradd0";
                            m_uiPanel.SetText(key, "");
                        }
                    }
                }
                else
                {
                    m_uiPanel.SetText("attrlvTips2", "");

                    key = "shuxing_right0";
                    m_uiPanel.SetText(key, "");

                    key = "txtattradd0";
                    m_uiPanel.SetText(key, "");

                    key = "shuxing_right1";
                    m_uiPanel.SetText(key, "");

                    key = "txtattradd1";
                    m_uiPanel.SetText(key, "");
                    UIMeshBuilder.AddBuildMesh(m_uiPanel);
                }
            }
        }
        return isUp;
    }

    /// <summary>
    /// 设置显示的内容
    /// </summary>
    /// <param name="item"></param>
    internal void SetFabao(RoleItem.FabaoItem item)
    {
        // A null item only clears the field; the screen keeps its previous display.
        m_Item = item;
        if (m_Item == null)
        {
            return;
        }
        OnButtonQianghuaUi();
    }

    /// <summary>
    /// Same as SetFabao, then resumes bobbing at the handed-over phase. Example: addTime 3.0 clamps
    /// to 2.5, and with isUp true the offset is 15 up; the direction then flips and time restarts
    /// at 0.
    /// </summary>
    internal void setData(RoleItem.FabaoItem item, float addTime = 0f, bool isUp = true)
    {
        m_Item = item;
        if (m_Item == null)
        {
            return;
        }
        OnButtonQianghuaUi();
        m_addTime = addTime;
        m_isUp = isUp;
        if (m_addTime >= m_TotalTime) m_addTime = m_TotalTime;
        float times = m_moveDIr * (-0.5f * ((float)System.Math.Cos(System.Math.PI * (m_addTime / m_TotalTime)) - 1.0f));
        UIRect rect = new UIRect();
        if (m_isUp)
        {
            rect.m_fLeft = m_rectIcon.m_fLeft;
            rect.m_fRight = m_rectIcon.m_fRight;
            rect.m_fTop = m_rectIcon.m_fTop - times;
            rect.m_fBottom = m_rectIcon.m_fBottom - times;
        }
        else
        {
            rect.m_fLeft = m_rectIcon.m_fLeft;
            rect.m_fRight = m_rectIcon.m_fRight;
            rect.m_fTop = m_rectIcon.m_fTop + times - m_moveDIr;
            rect.m_fBottom = m_rectIcon.m_fBottom + times - m_moveDIr;
        }

        if (m_addTime >= m_TotalTime)
        {
            if (m_isUp)
            {
                m_isUp = false;
            }
            else
            {
                m_isUp = true;
            }
            m_addTime = 0;
        }
        m_moveIcon.m_Rect.SetRect(rect);
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    private void iconOnClick()
    {
        // Ignored during the lock that follows a server refresh.
        if (!m_canTouch)
        {
            return;
        }
        IGameUI<uiGaizaoQiangHuaCheck>.Instance().ShowFaBaoList();
    }

    internal void showEmptyItemInfo()
    {
        // Empty state with no item: add icon, guidance effects, info backgrounds and bar hidden.
        // It ends with judgeShowBtn, which handles a null m_Item.
        m_addIcon.SetVisible(true);

        m_yinDao_1 = (UIObject3D)m_uiPanel.GetObject("yindao_1", UIObject.UIObjectType.Object3D);
        m_yinDao_2 = (UIObject3D)m_uiPanel.GetObject("yindao_2", UIObject.UIObjectType.Object3D);
        m_yinDao_2.LoadUIEffect(37, 0);
        m_yinDao_1.LoadUIEffect(36, 0);

        m_addIcon.m_pCallBack = iconOnClick;

        m_qianHua.SetState(2);
        m_jiangLian.SetState(0);
        m_jingHua.SetState(0);
        m_shuXing.SetState(0);

        m_zouQie.SetVisible(false);
        m_youQie.SetVisible(false);

        m_FaBaoShuXing.SetText("");
        m_name0.SetText("");
        m_name1.SetText("");

        UIObject3D upObj0 = m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D) as UIObject3D;           //升级箭头
        UIObject3D upObj1 = m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D) as UIObject3D;
        UIObject3D upObj2 = m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D) as UIObject3D;
        upObj0.SetVisible(false);
        upObj1.SetVisible(false);
        upObj2.SetVisible(false);

        // The cost text uses the stored m_castTotalMoney, which is what setCastMoney last
        // computed, or 0 on a fresh screen.
        string flag = m_castTotalMoney <= RoleInfo.m_uMoney ? Item.GetColor(Item.ColorType.Green) : Item.GetColor(Item.ColorType.Red);
        m_uiPanel.SetText("txtusemoney", "#" + flag + m_castTotalMoney);

        // Slot visuals are reset, but the m_PartItem entries and slot icons are left as they are.
        for (int i = 0; i < 5; ++i)
        {
            m_IconBackImage[i].SetVisible(true);
            m_IconNameBackImage[i].SetVisible(false);
            m_IconName[i].SetVisible(false);
            m_IconName[i].SetText("");
            m_AddteXiao[i].LoadUIEffect(11, 0);
        }

        UIImage tuPain0 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg0", UIObject.UIObjectType.Image);
        tuPain0.SetVisible(false);
        UIImage tuPain01 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg1", UIObject.UIObjectType.Image);
        tuPain01.SetVisible(false);
        UIImage tuPain02 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibg2", UIObject.UIObjectType.Image);
        tuPain02.SetVisible(false);
        UIImage tuPain1 = (UIImage)m_uiPanel.GetObject("new_hs_xinxibgzs", UIObject.UIObjectType.Image);
        tuPain1.SetVisible(false);
        UIProgress jindu = (UIProgress)m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress);
        jindu.SetVisible(false);
        UIImage jinduDi = (UIImage)m_uiPanel.GetObject("intensify_jindubg", UIObject.UIObjectType.Image);
        jinduDi.SetVisible(false);

        judgeShowBtn();
    }

    private void OnButtonMain()
    {
        // Clears all skip data, closes this screen and then clears the non-main screens, instead
        // of stepping back like OnClickClose.
        GameUIManager.ClearAllSkipData();
        IGameUI<ItemFabaoQianghua>.Close();
        GameUIManager.ClearExcludeMain();
    }

    private void zouButtonOnclick()
    {
        List<RoleItem.FabaoItem> itemList = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> itemListOnTeam = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> itemListOnAssist = new List<RoleItem.FabaoItem>();
        // Order: items in a formation first (itemListOnAssist), then the rest (itemListOnTeam),
        // each sorted by GameCommon.SortFunction. Items whose equip position contains "expfabao"
        // are left out.
        foreach (RoleItem.FabaoItem item in RoleItem.m_ListFabaoItem)
        {
            if (item.m_Config.m_strEquipPos.Contains("expfabao"))
            {
                continue;
            }
            
            if (FormationManager.IfFaBaoOnFormation(item.m_uuid) == false)
            {   
                itemListOnTeam.Add(item);
            }
            else
            {
                itemListOnAssist.Add(item);
                continue;
            }
        }
        itemListOnTeam.Sort(GameCommon.SortFunction);
        itemListOnAssist.Sort(GameCommon.SortFunction);
        itemList.AddRange(itemListOnAssist);
        itemList.AddRange(itemListOnTeam);
        bool isFind = false;
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i].m_uuid == m_Item.m_uuid)
            {
                // Steps back to the nearest item that is not already used as a material.
                for (int j = i - 1; j >= 0; --j)
                {
                    bool isOnList = false;
                    for (int t = 0; t < m_PartItem.Length; ++t)
                    {
                        if (m_PartItem[t] != null && m_PartItem[t].m_uuid == itemList[j].m_uuid)
                        {
                            isOnList = true;
                            break;
                        }
                    }
                    if (!isOnList)
                    {
                        isFind = true;
                        SetFabao(itemList[j]);
                        break;
                    }
                }
                break;
            }
        }
        // Wraps around when nothing earlier qualifies or the current item is not in the list,
        // scanning from the end for the first item that is neither current nor a material.
        // Example: list A, B, C with A current and C a material gives B.
        if (!isFind)
        {
            for (int i = itemList.Count - 1; i >= 0; --i)
            {
                bool isOnList = false;
                for (int j = 0; j < m_PartItem.Length; ++j)
                {
                    if (m_PartItem[j] != null && m_PartItem[j].m_uuid == itemList[i].m_uuid)
                    {
                        isOnList = true;
                        break;
                    }
                }
                if (itemList[i].m_uuid != m_Item.m_uuid && !isOnList)
                {
                    SetFabao(itemList[i]);
                    break;
                }
            }
        }
    }

    private void youButtonOnclick()
    {
        List<RoleItem.FabaoItem> itemList = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> itemListOnTeam = new List<RoleItem.FabaoItem>();
        List<RoleItem.FabaoItem> itemListOnAssist = new List<RoleItem.FabaoItem>();
        foreach (RoleItem.FabaoItem item in RoleItem.m_ListFabaoItem)
        {
            if (item.m_Config.m_strEquipPos.Contains("expfabao"))
            {
                continue;
            }
            
            if (FormationManager.IfFaBaoOnFormation(item.m_uuid) == false)
            {                                
                itemListOnTeam.Add(item);
            }
            else
            {
                itemListOnAssist.Add(item);
                continue;
            }
        }
        itemListOnTeam.Sort(GameCommon.SortFunction);
        itemListOnAssist.Sort(GameCommon.SortFunction);
        itemList.AddRange(itemListOnAssist);
        itemList.AddRange(itemListOnTeam);
        bool isFind = false;
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i].m_uuid == m_Item.m_uuid)
            {
                // Steps forward to the nearest item that is not already used as a material.
                for (int j = i + 1; j < itemList.Count; ++j)
                {
                    bool isOnList = false;
                    for (int t = 0; t < m_PartItem.Length; ++t)
                    {
                        if (m_PartItem[t] != null && m_PartItem[t].m_uuid == itemList[j].m_uuid)
                        {
                            isOnList = true;
                            break;
                        }
                    }
                    if (!isOnList)
                    {
                        isFind = true;
                        SetFabao(itemList[j]);
                        break;
                    }
                }
                break;
            }
        }
        // Wraps around from the start: the first item that is neither current nor a material.
        // Example: list A, B, C with C current and A a material gives B.
        if (!isFind)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                bool isOnList = false;
                for (int j = 0; j < m_PartItem.Length; ++j)
                {
                    if (m_PartItem[j] != null && m_PartItem[j].m_uuid == itemList[i].m_uuid)
                    {
                        isOnList = true;
                        break;
                    }
                }
                if (itemList[i].m_uuid != m_Item.m_uuid && !isOnList)
                {
                    SetFabao(itemList[i]);
                    break;
                }
            }
        }
    }

    private void OnButtonDaiDing()
    {

    }

    private void ShuXingMoveOver(string uuid)
    {
        // Reached from the last floating text's callback; it arms the 0.5 s pulse only if the
        // shown item still has the uuid captured when the texts started.
        if (m_Item != null
            && uuid == m_Item.m_uuid)
        {
            m_uuidSuoFan = uuid;
            m_SuoFangTime = 0.5f;
        }
    }

    private void ShuXingScale()
    {
        // Runs while the timer is positive and the shown item is the one the pulse was armed for;
        // this timer counts down with Time.deltaTime.
        if (m_SuoFangTime > 0.0f
            && m_Item != null && m_Item.m_uuid == m_uuidSuoFan)
        {
            m_SuoFangTime -= Time.deltaTime;
            if (m_SuoFangTime < 0.0f)
            {
                m_SuoFangTime = 0.0f;
            }

            // Font scale over the 0.5 s: 1 from 0.5 to 0.3, rising to 1.5 by 0.15 and falling back
            // to 1 by 0. Example: t = 0.225 and t = 0.075 both give 1.25; exactly 0.3 or 0.15
            // gives 1.
            float times = 1.0f;
            if (m_SuoFangTime < 0.3f && m_SuoFangTime > 0.15f)
            {
                times = 1.0f + (0.3f - m_SuoFangTime) / 0.15f * 0.5f;
            }
            else if (m_SuoFangTime < 0.15f && m_SuoFangTime > 0.0f)
            {
                times = 1.0f + m_SuoFangTime / 0.15f * 0.5f;
            }
            else if (m_SuoFangTime <= 0.0f)
            {
                // At zero the uuid is cleared, ending the pulse, and the attributes are redrawn at
                // the stored level.
                m_uuidSuoFan = "";
                showItemShuXing();
            }

            if (times > 1.0f)
            {
                float diff = 0.0f;
                int count = 0;
                // Level 0 means no pending level, so nothing is animated.
                uint level = (uint)m_name0.m_UserData;
                if (level == 0)
                {
                    return;
                }
                float value0 = 0.0f, valueNow = 0.0f, value1 = 0.0f, valueNow1 = 0;
                UIText name0 = null;
                UIText name1 = null;

                string key = "txtattr0";
                name0 = (UIText)m_uiPanel.GetObject(key, UIObject.UIObjectType.Text);

                key = "txtattr1";
                name1 = (UIText)m_uiPanel.GetObject(key, UIObject.UIObjectType.Text);

                // Values one level below (index level - 2) and at the level (index level - 1) give
                // the change to animate.
                List<Item.AttrTemp> lstAttrOld = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, level-2);     //获得精练前的属性
                if (lstAttrOld.Count >= 2)
                {
                    count = 2;
                    valueNow = lstAttrOld[0].m_fValue;
                    valueNow1 = lstAttrOld[1].m_fValue;
                } else if (lstAttrOld.Count >= 1)
                {
                    count = 1;
                    valueNow = lstAttrOld[0].m_fValue;
                }

                List<Item.AttrTemp> lstAttr = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, level -1);      //精练后的属性
                if (lstAttr.Count >= 2)
                {
                    value0 = lstAttr[0].m_fValue;
                    value1 = lstAttr[1].m_fValue;
                } else if (lstAttr.Count >= 1)
                {
                    value0 = lstAttr[0].m_fValue;
                }

                float c0 = value0 - valueNow;
                if (c0 > 0)
                {
                    // Counts up as old + (1 - t / 0.3) x change, so t = 0.3 shows the old value
                    // and t = 0 the new one. Example: 100 to 130 at t = 0.15 shows 115. Percent
                    // values show the new value directly; others are truncated to uint.
                    float realValue = (float)(valueNow + (1.0f - m_SuoFangTime / 0.3f) * c0);
                    name0.SetFontScale(times);
                    string text = GameCommon.changeShuXin(value0);
                    if (text.Contains("%"))
                    {
                        name0.SetText(GameCommon.changeShuXin(value0));
                    }
                    else
                    {
                        name0.SetText(GameCommon.changeShuXin((uint)realValue));
                    }
                }

                float c1 = value1 - valueNow1;
                if (c1 > 0)
                {
                    float realValue = (float)(valueNow1 + (1.0f - m_SuoFangTime / 0.3f) * c1);
                    name1.SetFontScale(times);
                    string text = GameCommon.changeShuXin(value1);
                    if (text.Contains("%"))
                    {
                        name1.SetText(GameCommon.changeShuXin(value1));
                    }
                    else
                    {
                        name1.SetText(GameCommon.changeShuXin((uint)realValue));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Redraws attribute values at the level stored in m_name0 and then repeats the preview against
    /// that level; it returns at once when no level is stored.
    /// </summary>
    private void showItemShuXing()
    {
        m_shuXingOld[0] = "";
        m_shuXingOld[1] = "";
        uint level = (uint)m_name0.m_UserData;
        if (level == 0)
        {
            return;
        }

        string key = "";
        List<Item.AttrTemp> lstAttr = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, level-1);
        if (lstAttr.Count >= 2)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(lstAttr[0].m_strAttrName.ToUpper()) + ":");
            m_name1.SetText("#ce9e6bb" + StringManager.GetString(lstAttr[1].m_strAttrName.ToUpper()) + ":");
            
            m_countShuXing = 2;
            key = "txtattr0";
            m_shuXingOld[0] = GameCommon.changeShuXin(lstAttr[0].m_fValue);
            UIText name0 = m_uiPanel.SetText(key, m_shuXingOld[0]);

            key = "txtattr1";
            m_shuXingOld[1] = GameCommon.changeShuXin(lstAttr[1].m_fValue);
            UIText name1 = m_uiPanel.SetText(key, m_shuXingOld[1]);
            // Clearing the stored level makes this redraw happen once per level-up.
            m_name0.m_UserData = (uint)0;

            name0.SetFontScale(1.0f);
            name1.SetFontScale(1.0f);
        }
        else if (lstAttr.Count >= 1)
        {
            m_name0.SetText("#ce9e6bb" + StringManager.GetString(lstAttr[0].m_strAttrName.ToUpper()) + ":");
            key = "txtattr0";
            m_shuXingOld[0] = GameCommon.changeShuXin(lstAttr[0].m_fValue);
            UIText name0 = m_uiPanel.SetText(key, m_shuXingOld[0]);
            m_name0.m_UserData = (uint)0;

            name0.SetFontScale(1.0f);
            m_countShuXing = 1;
        }
        else
        {
            m_countShuXing = 0;
        }

        bool isUp = false;
        uint uLevelMax = ItemFabaoQHExp.GetQHMaxLevel();
        if (m_Item.m_uLevel >= uLevelMax)
        {
            var progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
            if (progress != null)
            {
                m_progressValue = 1.0f;
                m_uiPanel.SetText("txtgaizao", m_Item.m_uExp + "/" + m_Item.m_uExp);
            }
        }
        else
        {
            uint levelupMoney = ItemFabaoQHExp.GetExp(m_Item.m_uLevel + 1, m_Item.m_Config.m_uQuality);
            var progress = m_uiPanel.GetObject("prggaizao", UIObject.UIObjectType.Progress) as UIProgress;
            if (progress != null)
            {
                m_progressValue = (float)m_Item.m_uExp / levelupMoney;
                m_uiPanel.SetText("txtgaizao", m_Item.m_uExp + "/" + levelupMoney);
            }
        }
        m_progress.SetValue(m_progressValue);

        if (m_Item.m_uLevel >= uLevelMax)
        {
            m_uiPanel.SetText("attrlvTips2MAX", StringManager.GetString("QIANGHUA_MAX"));
            m_uiPanel.SetText("attrlvTips2", "");

            key = "shuxing_right0";
            m_uiPanel.SetText(key, "");

            key = "txtattradd0";
            m_uiPanel.SetText(key, "");

            key = "shuxing_right1";
            m_uiPanel.SetText(key, "");

            key = "txtattradd1";
            m_uiPanel.SetText(key, "");

            m_uiPanel.SetText("txtgaizao", StringManager.GetString("CRYSTAL_TIPS_5"));
        }
        else
        {
            bool bIsFind = false;
            uint uMoneyCastTotal = 0;
            for (int i = 0; i < 5; ++i)
            {
                if (m_PartItem[i] != null)
                {
                    bIsFind = true;
                    uMoneyCastTotal += m_PartItem[i].m_uTotalExp;
                }
            }
            if (bIsFind == false)
            {
                m_uiPanel.SetText("attrlvTips2", "");

                key = "shuxing_right0";
                m_uiPanel.SetText(key, "");

                key = "txtattradd0";
                m_uiPanel.SetText(key, "");

                key = "shuxing_right1";
                m_uiPanel.SetText(key, "");

                key = "txtattradd1";
                m_uiPanel.SetText(key, "");
                UIMeshBuilder.AddBuildMesh(m_uiPanel);
            }
            else
            {
                uint uEXPCurrent = m_Item.m_uTotalExp + uMoneyCastTotal - m_Item.m_Config.m_uExp; //当前强化的经验值
                uint uNewLevel = ItemFabaoQHExp.getQHLevelByExp(uEXPCurrent, m_Item.m_Config.m_uQuality);
                // Unlike showNextLevelShuXing, the threshold and the level-change test use the
                // stored level rather than m_uLevel.
                uint uExp = ItemFabaoQHExp.GetExp(level + 1, m_Item.m_Config.m_uQuality);
         
                m_progress.SetResultValue(m_progressValue, (float)(m_Item.m_uExp + uMoneyCastTotal) / uExp);

                if (uNewLevel - level != 0)
                {
                    isUp = true;
                    var uiText = m_uiPanel.GetObject("txtgaizao_jie", UIObject.UIObjectType.Text) as UIText;
                    uiText.SetText(StringManager.GetString("LEVEL") + ":#cffd700" + m_Item.m_uLevel + "#c66cd00（+" + (uNewLevel - m_Item.m_uLevel).ToString() + "）");

                    List<Item.AttrTemp> lstAttrCur = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, level - 1);
                    List<Item.AttrTemp> lstAttrNew = Item.GetAttributeListDesc(m_Item.m_Config.m_AttrBase, m_Item.m_Config.m_AttrQH, uNewLevel - 1);

                    if (lstAttrNew.Count >= 2 && lstAttrCur.Count >= 2)
                    {
                        string AttrAdd0 = "#c66cd00+" + GameCommon.changeShuXin(lstAttrNew[0].m_fValue - lstAttrCur[0].m_fValue);
                        string AttrAdd1 = "#c66cd00+" + GameCommon.changeShuXin(lstAttrNew[1].m_fValue - lstAttrCur[1].m_fValue);
                        if (m_countShuXing == 0)       //目前为0
                        {
                            string newValue = GameCommon.changeShuXin(lstAttrNew[0].m_fValue);
                            if (newValue.Contains("%"))
                            {
                                newValue = "+0%" + AttrAdd0;
                            }
                            else
                            {
                                newValue = "+0" + AttrAdd0;
                            }
                            key = "txtattr0";
                            m_uiPanel.SetText(key, newValue);
                            newValue = GameCommon.changeShuXin(lstAttrNew[1].m_fValue);
                            if (newValue.Contains("%"))
                            {
                                newValue = "+0%" + AttrAdd1;
                            }
                            else
                            {
                                newValue = "+0" + AttrAdd1;
                            }
                            key = "txtattr1";
                            m_uiPanel.SetText(key, newValue);
                        }
                        else if (m_countShuXing == 1 && lstAttrCur.Count >= 1)
                        {
                            string newValue = GameCommon.changeShuXin(lstAttrNew[1].m_fValue - lstAttrCur[0].m_fValue);
                            if (newValue.Contains("%"))
                            {
                                newValue = "+0%" + AttrAdd1;
                            }
                            else
                            {
                                newValue = "+0" + AttrAdd1;
                            }

                            key = "txtattr0";
                            m_uiPanel.SetText(key, m_shuXingOld[0] + AttrAdd0);
                            key = "txtattr1";
                            m_uiPanel.SetText(key, newValue);
                        }
                        else
                        {
                            key = "txtattr0";
                            UIText attr0 = m_uiPanel.SetText(key, m_shuXingOld[0] + AttrAdd0);
                            xPos = attr0.m_fInitX + 160;
                            yPos = attr0.m_fInitY - 27;

                            key = "txtattr1";
                            UIText attr1 = m_uiPanel.SetText(key, m_shuXingOld[1] + AttrAdd1);
                            xPos1 = attr1.m_fInitX + 160;
                            yPos1 = attr1.m_fInitY - 27;
                        }

                        key = "txtattradd0";
                        m_uiPanel.SetText(key, "");

                        key = "txtattradd1";
                        m_uiPanel.SetText(key, "");
                    }
                    else if (lstAttrNew.Count >= 1)
                    {
                        string AttrAdd0 = "#c66cd00+" + GameCommon.changeShuXin(lstAttrNew[0].m_fValue - lstAttrCur[0].m_fValue);
                        if (m_countShuXing == 0)
                        {
                            string newValue = GameCommon.changeShuXin(lstAttrNew[0].m_fValue);
                            if (newValue.Contains("%"))
                            {
                                newValue = "+0%" + AttrAdd0;
                            }
                            else
                            {
                                newValue = "+0" + AttrAdd0;
                            }
                            key = "txtattr0";
                            m_uiPanel.SetText(key, newValue);
                        }
                        else
                        {
                            key = "txtattr0";
                            m_uiPanel.SetText(key, m_shuXingOld[0] + AttrAdd0);
                        }

                        key = "txtattradd0";
                        m_uiPanel.SetText(key, "");
                    }
                }
                else
                {
                    m_uiPanel.SetText("attrlvTips2", "");

                    key = "shuxing_right0";
                    m_uiPanel.SetText(key, "");

                    key = "txtattradd0";
                    m_uiPanel.SetText(key, "");

                    key = "shuxing_right1";
                    m_uiPanel.SetText(key, "");

                    key = "txtattradd1";
                    m_uiPanel.SetText(key, "");
                }
            }
        }

        UIObject3D upObj0 = m_uiPanel.GetObject("intensify_shengjijiantou0", UIObject.UIObjectType.Object3D) as UIObject3D;           //升级箭头
        UIObject3D upObj1 = m_uiPanel.GetObject("intensify_shengjijiantou1", UIObject.UIObjectType.Object3D) as UIObject3D;
        UIObject3D upObj2 = m_uiPanel.GetObject("intensify_shengjijiantou2", UIObject.UIObjectType.Object3D) as UIObject3D;

        // The arrows are only turned on here, and only when the preview changes the level.
        if (isUp)
        {
                upObj0.SetVisible(true);
                upObj1.SetVisible(true);
                upObj2.SetVisible(true);
        }
    }
}
