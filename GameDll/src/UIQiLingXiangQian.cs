/*
 * Shows a popup next to a clicked icon with one item for a QiLing entry, laid out as two pages of
 * a paged list: page one has the item with XiangQian and HeCheng buttons, and page two has the
 * item's m_uComposeTarget, up to two cost rows and a count stepper. ShowIconPanel stores the item,
 * anchors the panel at the icon centre, fills both pages and starts the grow animation. OnUpdate
 * then runs the scale state machine in ScaleUi each frame and closes the panel on clicks outside
 * the backing image. The widgets are created in OnCreate, so OnCreate must run before
 * ShowIconPanel. ShowItemInfo, JudgeComposeCount and OnHeChengClick share m_item, m_compose and
 * m_composeCastNum.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Animation state read by ScaleUi: 0 leaves the scale alone, 1 counts m_leftTime down to 0
/// (growing), and 2 counts it up to m_totalTime and then closes the UI.
/// </summary>
enum XiangQian_Scale
{
    XiangQian_Scale_0 = 0,
    XiangQian_Scale_1 = 1, //放大
    XiangQian_Scale_2 = 2, //缩小
}

internal class UIQiLingXiangQian : IGameUI<UIQiLingXiangQian>
{
    internal UIPanel m_uiPanel = null;

    /// <summary>
    /// Seconds left of the grow animation. FreshPanelPos takes scale = (m_totalTime - m_leftTime) /
    /// m_totalTime, so m_leftTime == m_totalTime gives scale 0 and 0 gives full size. With 0.3
    /// total and 0.15 left, the scale is 0.5.
    /// </summary>
    float m_leftTime = 0.0f;
    float m_totalTime = 0.3f;

    /// <summary>
    /// Starts in the grow state, but with m_leftTime at 0 nothing animates until ShowIconPanel
    /// resets it.
    /// </summary>
    XiangQian_Scale m_ScaleUp = XiangQian_Scale.XiangQian_Scale_1;

    UIIcon m_partnerIcon = null;

    /// <summary>
    /// Centre of the anchoring icon in world coordinates. FreshPanelPos positions the panel
    /// relative to it.
    /// </summary>
    Vector2 m_vec = Vector2.zero;

    UIImage m_back = null;

    RoleItem.CommodityItem m_item = null;
    QiLingSystemConfig.QlBase m_baseData = null;

    UIList m_itemInfoList = null;

    UIIcon m_itemIcon = null;
    UIText m_itemName = null;
    UIText m_itemNum = null;
    UIText m_itemDes = null;
    UIButton m_itemXiangQian = null;
    UIButton m_itemHeCheng = null;

    UIText m_itemHeChengTxt = null;
    //合成页
    UIIcon m_itemIcon_heCheng = null;
    UIText m_itemName_heCheng = null;
    UIText m_itemNum_heCheng = null;
    UIText m_itemDes_heCheng = null;
    UIButton m_itemXiangQian_heCheng = null;
    UIButton m_itemHeCheng_heCheng = null;

    UIIcon m_itemIcon_curr = null;
    UIText m_itemName_curr = null;
    UIText m_itemNum_curr = null;
    UIText m_itemHeChengCastNum = null;
    UIImage m_castImage0 = null;
    UIText m_castText0 = null;
    UIImage m_castImage1 = null;
    UIText m_castText1 = null;
    UIButton m_heChengJia = null;
    UIButton m_heChengJian = null;
    UIText m_heChengNum = null;
    /// <summary>
    /// How many of m_item one HeCheng uses, copied from m_uNeedComposeNum in ShowItemInfo before
    /// that method first calls JudgeComposeCount, which divides by it.
    /// </summary>
    uint m_composeCastNum = 0;

    /// <summary>
    /// Requested number of HeCheng operations. JudgeComposeCount keeps it between 1 and m_uCount /
    /// m_composeCastNum. It multiplies every cost and is sent in the packet.
    /// </summary>
    uint m_compose = 1;
    protected override void OnCreate()
    {
        // If the panel fails to load, every widget field stays null.
        m_uiPanel = UIManager.CreatePanel("ui/uiqilingxiangqian.xml");
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiqilingxiangqian.xml is error");
            return;
        }
        m_uiPanel.m_bEventInRect = false;

        m_itemInfoList = (UIList)m_uiPanel.GetObject("baoshi_list", UIObject.UIObjectType.List);
        m_back = (UIImage)m_uiPanel.GetObject("backimage", UIObject.UIObjectType.Image);

        // Page mode with no over-scroll and rolling disabled. Pages change only through
        // OnHeChengQieClick's SetSlider call.
        m_itemInfoList.m_Scroll.m_bPageMode = true;
        m_itemInfoList.m_Scroll.m_bCanOverMove = false;
        m_itemInfoList.m_Scroll.m_bPageModeDelay = true;
        m_itemInfoList.m_bRollEnable = false;
        m_itemInfoList.m_Scroll.m_fDestSlider += m_itemInfoList.m_Scroll.m_fSliderRange;
        m_itemInfoList.m_Scroll.m_fStartSlider += m_itemInfoList.m_Scroll.m_fSliderRange;
        m_itemInfoList.m_Scroll.m_nPageIndex = 0;

        //选镶嵌页
        UIObjectCollection collection = m_itemInfoList.AddLine(0).m_Collection;

        m_itemIcon = (UIIcon)collection.GetObject("baoshiicon", UIObject.UIObjectType.Icon);
        m_itemName = (UIText)collection.GetObject("baoshiname", UIObject.UIObjectType.Text);
        m_itemNum = (UIText)collection.GetObject("baoshinum", UIObject.UIObjectType.Text);
        m_itemDes = (UIText)collection.GetObject("shuxingtxt", UIObject.UIObjectType.Text);

        m_itemXiangQian = (UIButton)collection.GetObject("xiangqian", UIObject.UIObjectType.Button);
        m_itemHeCheng = (UIButton)collection.GetObject("hecheng", UIObject.UIObjectType.Button);

        m_itemHeChengTxt = (UIText)collection.GetObject("hechengtxt", UIObject.UIObjectType.Text);

        m_itemXiangQian.m_pCallBack = OnXiangQianClick;
        // On the first page the HeCheng button only scrolls to page two. The HeCheng button on
        // page two runs OnHeChengClick.
        m_itemHeCheng.m_pCallBack = OnHeChengQieClick;

        //合成页
        collection = m_itemInfoList.AddLine(1).m_Collection;

        m_itemIcon_heCheng = (UIIcon)collection.GetObject("baoshiicon", UIObject.UIObjectType.Icon);
        m_itemName_heCheng = (UIText)collection.GetObject("baoshiname", UIObject.UIObjectType.Text);
        m_itemNum_heCheng = (UIText)collection.GetObject("baoshinum", UIObject.UIObjectType.Text);
        m_itemDes_heCheng = (UIText)collection.GetObject("shuxingtxt", UIObject.UIObjectType.Text);

        m_itemXiangQian_heCheng = (UIButton)collection.GetObject("xiangqian", UIObject.UIObjectType.Button);
        m_itemHeCheng_heCheng = (UIButton)collection.GetObject("hecheng", UIObject.UIObjectType.Button);

        m_itemXiangQian_heCheng.m_pCallBack = OnXiangQianClick;
        m_itemHeCheng_heCheng.m_pCallBack = OnHeChengClick;

        // These widgets exist only on page two: the current item, the count of owned against
        // needed, two cost rows and the stepper.
        m_itemIcon_curr = (UIIcon)collection.GetObject("currbaoshiicon", UIObject.UIObjectType.Icon);
        m_itemName_curr = (UIText)collection.GetObject("currbaoshiname", UIObject.UIObjectType.Text);
        m_itemNum_curr = (UIText)collection.GetObject("currbaoshinum", UIObject.UIObjectType.Text);
        m_itemHeChengCastNum = (UIText)collection.GetObject("currnum", UIObject.UIObjectType.Text);
        m_castImage0 = (UIImage)collection.GetObject("castimage0", UIObject.UIObjectType.Image);
        m_castText0 = (UIText)collection.GetObject("castnum0", UIObject.UIObjectType.Text);
        m_castImage1 = (UIImage)collection.GetObject("castimage1", UIObject.UIObjectType.Image);
        m_castText1 = (UIText)collection.GetObject("castnum1", UIObject.UIObjectType.Text);
        m_heChengJia = (UIButton)collection.GetObject("btn_add_one", UIObject.UIObjectType.Button);
        m_heChengJian = (UIButton)collection.GetObject("btn_cut_one", UIObject.UIObjectType.Button);
        m_heChengNum = (UIText)collection.GetObject("timesnum", UIObject.UIObjectType.Text);

        m_itemInfoList.AdjustSize();

        // The space callback reverses the animation direction through OnClickClose instead of
        // closing at once.
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        m_heChengJia.m_pCallBack = OnJiaClick;
        m_heChengJian.m_pCallBack = OnJianClick;

        // Zero scale keeps the panel invisible until ScaleUi grows it.
        m_uiPanel.m_vScale = new Vector3(0, 0, 0);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        ScaleUi();
        CloseUi();
    }

    void CloseUi()
    {
        // The click position is made panel-relative by subtracting the panel origin before the hit
        // test. A click outside m_back closes the UI at once, with no shrink animation.
        if (InputManager.m_InputState[0].m_bClicked)
        {
            float fX = InputManager.m_InputState[0].m_fX - m_uiPanel.m_fX;
            float fY = InputManager.m_InputState[0].m_fY - m_uiPanel.m_fY;
            if (!m_back.PointInObject(fX, fY))
            {
                IGameUI<UIQiLingXiangQian>.Close();
            }
        }
    }

    void ScaleUi()
    {
        switch (m_ScaleUp)
        {
            case XiangQian_Scale.XiangQian_Scale_0:
                break;
            case XiangQian_Scale.XiangQian_Scale_1:
                // Growing: m_leftTime is clamped at 0 so the last frame lands on scale exactly 1.
                // With 0.3 total and a 0.1 s frame, 0.2 is left and the scale becomes 0.333.
                if(m_leftTime > 0)
                {
                    m_leftTime -= GameRoot.m_fTimeSinceLastFrame;

                    if (m_leftTime <= 0)
                    {
                        m_leftTime = 0;
                    }

                    FreshPanelPos();
                }
                break;
            case XiangQian_Scale.XiangQian_Scale_2:
                // Shrinking: once m_leftTime reaches m_totalTime the UI closes without a final
                // FreshPanelPos, so the last drawn frame is still slightly above zero scale.
                if(m_leftTime < m_totalTime)
                {
                    m_leftTime += GameRoot.m_fTimeSinceLastFrame;

                    if (m_leftTime >= m_totalTime)
                    {
                        m_leftTime = m_totalTime;
                        IGameUI<UIQiLingXiangQian>.Close();
                    }
                    else
                    {
                        FreshPanelPos();
                    }
                }
                break;
            default:
                break;
        }
    }

    void OnClickClose()
    {
        // Pressing during a shrink switches back to growing from the current m_leftTime, so the
        // animation reverses from its present size instead of restarting.
        if(m_ScaleUp == XiangQian_Scale.XiangQian_Scale_0 ||
            m_ScaleUp == XiangQian_Scale.XiangQian_Scale_1)
        {
            m_ScaleUp = XiangQian_Scale.XiangQian_Scale_2;
        }
        else
        {
            m_ScaleUp = XiangQian_Scale.XiangQian_Scale_1;
        }
    }

    void OnJiaClick()
    {
        // Any value is accepted here because JudgeComposeCount clamps it and refreshes the cost
        // rows.
        m_compose += 1;

        JudgeComposeCount();
    }

    void OnJianClick()
    {
        m_compose -= 1;

        JudgeComposeCount();
    }

    /// <summary>
    /// Setting m_leftTime to m_totalTime gives scale 0, so the grow starts from nothing at the icon
    /// centre. It needs a non-null icon and a successful OnCreate.
    /// </summary>
    internal void ShowIconPanel(UIIcon icon, RoleItem.CommodityItem item, QiLingSystemConfig.QlBase baseData)
    {
        m_leftTime = m_totalTime;

        m_partnerIcon = icon;

        m_item = item;
        m_baseData = baseData;
        // World position plus half the icon's width and height gives the icon centre, which
        // becomes the anchor.
        m_partnerIcon.GetWorldPosition(out m_vec.x, out m_vec.y);

        m_vec.x += m_partnerIcon.m_fWidth / 2;
        m_vec.y += m_partnerIcon.m_fHeight / 2;

        m_uiPanel.SetPosition(m_vec.x, m_vec.y);

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
        ShowItemInfo();

        m_ScaleUp = XiangQian_Scale.XiangQian_Scale_1;
    }

    /// <summary>
    /// Starts the shrink toward the given icon's centre. m_leftTime is left as it is, so the shrink
    /// begins from the current scale.
    /// </summary>
    internal void HideBtnPanel(UIIcon icon)
    {
        m_ScaleUp = XiangQian_Scale.XiangQian_Scale_2;

        m_partnerIcon = icon;

        m_partnerIcon.GetWorldPosition(out m_vec.x, out m_vec.y);

        m_vec.x += m_partnerIcon.m_fWidth / 2;
        m_vec.y += m_partnerIcon.m_fHeight / 2;
    }

    void FreshPanelPos()
    {
        // Example: with 0.3 total and 0.075 left, scale is 0.75, and a 400-wide panel sits at x =
        // anchor.x - 300, so its right edge stays on the anchor.
        float scale = (m_totalTime - m_leftTime) / m_totalTime;
        m_uiPanel.m_vScale = new Vector3(scale, scale, scale);
        float fY = m_vec.y - m_uiPanel.m_fHeight * scale;
        // When the anchor is in the half of the screen with the smaller y, the panel starts at the
        // anchor's y. Otherwise it is moved back by its scaled height so its far edge meets the
        // anchor.
        if (m_vec.y <= UIManager.m_fScreenHeight / 2)
        {
            m_uiPanel.SetPosition(m_vec.x - m_uiPanel.m_fWidth * scale, m_vec.y);
        }
        else
        {
            m_uiPanel.SetPosition(m_vec.x - m_uiPanel.m_fWidth * scale, m_vec.y - m_uiPanel.m_fHeight * scale);
        }
        // Requeues the mesh so the new scale and position are drawn.
        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    void OnXiangQianClick()
    {
        // The move data for UIQiLingXiangQianBaoAnimation is set only when the call returns a
        // non-empty list. The panel closes either way.
        List<QiLingxianqian> list = QlManager.XiangQianBaoShi(m_baseData.m_nDefineID, m_item.m_Config.m_uID);

        if (list != null && list.Count > 0)
        {
            UIQiLingXiangQianBaoAnimation.m_moveData = new QiLingxianqianMoveData();

            UIQiLingXiangQianBaoAnimation.m_moveData.m_qiLingId = m_baseData.m_nDefineID;
            UIQiLingXiangQianBaoAnimation.m_moveData.m_xiangQianId = list;
        }

        IGameUI<UIQiLingXiangQian>.Close();
    }

    void OnHeChengQieClick()
    {
        // Elements share m_fElementSize evenly, so with two lines the slider moves by one page
        // over 0.3 seconds.
        float size = m_itemInfoList.m_fElementSize / m_itemInfoList.m_ListElement.Count;
        m_itemInfoList.m_Scroll.SetSlider(size, 0.3f, true);
        m_itemInfoList.AdjustSize();
    }

    void OnHeChengClick()
    {
        // This checks m_item only against one HeCheng's need. Larger m_compose values are already
        // limited by JudgeComposeCount's clamp.
        if(m_item.m_uCount < m_composeCastNum)
        {
            IGameUI<ItemGetWay>.Instance().ShowGetway(m_item.m_Config);
            return;
        }

        uint itemId = m_item.m_Config.m_uComposeTarget;
        QiLingSystemConfig.QlXiangQianBaseData data = QiLingSystemConfig.GetQlXiangQianBaseData(itemId);
        if(data != null)
        {
            if (data.m_castBind.Count >= 1)
            {
                // Each cost entry is "type-id-num". The needed amount is num * m_compose, so
                // "51-0-200" with m_compose 3 needs 600. Types above 50 are read as a money count,
                // and the others as an inventory count.
                string[] cast = data.m_castBind[0].Split('-');
                if (cast.Length >= 3)
                {
                    uint type = System.Convert.ToUInt32(cast[0]);
                    uint id = System.Convert.ToUInt32(cast[1]);
                    uint num = System.Convert.ToUInt32(cast[2]) * m_compose;

                    uint myNum = 0;

                    Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                    if (config != null)
                    {
                        if(type > 50)
                        {
                            myNum = RoleInfo.GetMoneyCount((RewardManager.ERewardType)type);
                        }
                        else
                        {
                            myNum = RoleItem.GetPlayerCommodityCount(config.m_uID);
                        }

                        // A shortfall on type 51 opens the charge box, while other types open the
                        // get-way UI. Either way nothing is sent. Entries with fewer than three
                        // parts or no item config are not checked.
                        if (myNum < num)
                        {
                            if(type == 51)
                            {
                                PayManager.ShowChargeBox();
                            }
                            else
                            {
                                IGameUI<ItemGetWay>.Instance().ShowGetway(config);

                            }
                            return;
                        }
                    }
                }
            }
            // The second cost entry gets the same check. Either entry failing stops the send.
            if (data.m_castBind.Count >= 2)
            {
                string[] cast = data.m_castBind[1].Split('-');
                if (cast.Length >= 3)
                {
                    uint type = System.Convert.ToUInt32(cast[0]);
                    uint id = System.Convert.ToUInt32(cast[1]);
                    uint num = System.Convert.ToUInt32(cast[2]) * m_compose;

                    uint myNum = 0;

                    Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                    if (config != null)
                    {
                        if (type > 50)
                        {
                            myNum = RoleInfo.GetMoneyCount((RewardManager.ERewardType)type);
                        }
                        else
                        {
                            myNum = RoleItem.GetPlayerCommodityCount(config.m_uID);
                        }

                        if (myNum < num)
                        {
                            if (type == 51)
                            {
                                PayManager.ShowChargeBox();
                            }
                            else
                            {
                                IGameUI<ItemGetWay>.Instance().ShowGetway(config);

                            }
                            return;
                        }
                    }
                }
            }
        }

        // m_compose is narrowed to a byte for the packet.
        QL_CS_QLBaoShiHeCheng packet = new QL_CS_QLBaoShiHeCheng();
        packet.defineid = itemId;
        packet.num = (byte)m_compose;

        Network.Send(packet);

        // The UI closes right after sending, without waiting for a reply.
        IGameUI<UIQiLingXiangQian>.Close();
    }

    void ShowItemInfo()
    {
        // Without an item or base data both pages keep their previous contents.
        if (m_item == null || m_baseData == null)
        {
            return;
        }

        m_itemIcon.LoadItem(m_item.m_Config);

        m_itemNum.SetText("x" + m_item.m_uCount);
        // The quality colour code is put before the name so the name shows in the item's quality
        // colour.
        m_itemName.SetText(GameCommon.GetQualityColor(m_item.m_Config.m_uQuality) + m_item.m_Config.m_strName);

        // The description changes only when the item has XiangQian data. Otherwise the old text
        // stays.
        QiLingSystemConfig.QlXiangQianBaseData data = QiLingSystemConfig.GetQlXiangQianBaseData(m_item.m_Config.m_uID);
        if(data != null)
        {
            string des = QiLingSystemConfig.GetQlXiangQianAttrDes(data);
            m_itemDes.SetText(des);
        }

        uint itemId = m_item.m_Config.m_uComposeTarget;
        // If the target item exists, page two is filled and the HeCheng button enabled. Otherwise
        // the button is disabled and its label replaced.
        Item.Config heChengItem = ItemCommodity.GetCommodity(itemId);
        if (heChengItem != null)
        {
            m_itemIcon_curr.LoadItem(m_item.m_Config);
            m_itemNum_curr.SetText("x" + m_item.m_uCount);

            m_itemName_curr.SetText(GameCommon.GetQualityColor(m_item.m_Config.m_uQuality) + m_item.m_Config.m_strName);

            m_itemHeCheng.SetState(UIButton.State.Normal);
            m_itemHeChengTxt.SetText(StringManager.GetString("ITEMUSETYPE2"));

            m_itemIcon_heCheng.LoadItem(heChengItem);

            data = QiLingSystemConfig.GetQlXiangQianBaseData(itemId);
            if (data != null)
            {
                string des = QiLingSystemConfig.GetQlXiangQianAttrDes(data);
                m_itemDes_heCheng.SetText(des);
            }

            uint myHeChengNum = RoleItem.GetPlayerCommodityCount(itemId);

            m_itemNum_heCheng.SetText("x" + myHeChengNum);

            m_itemName_heCheng.SetText(GameCommon.GetQualityColor(heChengItem.m_uQuality) + heChengItem.m_strName);

            m_composeCastNum = m_item.m_Config.m_uNeedComposeNum;

            // The owned/needed count is shown green when enough are owned and red otherwise.
            string txt = m_item.m_uCount >= m_composeCastNum ? "#c00ff00" : "#cff0000";
           
            string castTxt = txt + m_item.m_uCount.ToString() + "/" + m_composeCastNum;
            m_itemHeChengCastNum.SetText(castTxt);

            // The stepper resets to 1 each time the panel is shown.
            m_compose = 1;

            JudgeComposeCount();
        }
        else
        {
            m_itemHeCheng.SetState(UIButton.State.Disable);
            m_itemHeChengTxt.SetText(StringManager.GetString("QILINGXIANGQIANYIZUIGAO"));
        }

        // With no QiLingInfo for the entry, all four buttons are disabled, overriding the Normal
        // state set above.
        QiLingInfo info = QlManager.GetQiLingInfo(m_baseData.m_nDefineID);
        if(info == null)
        {
            m_itemXiangQian.SetState(UIButton.State.Disable);
            m_itemHeCheng.SetState(UIButton.State.Disable);
            m_itemXiangQian_heCheng.SetState(UIButton.State.Disable);
            m_itemHeCheng_heCheng.SetState(UIButton.State.Disable);
        }
    }

    void JudgeComposeCount()
    {
        // Example: 7 owned at 3 each allows 2, so a request of 3 drops to 2. With 2 owned the
        // limit is 0, m_compose rises back to 1 and the number turns red.
        if(m_compose > m_item.m_uCount / m_composeCastNum)
        {
            m_compose = m_item.m_uCount / m_composeCastNum;
        }
        if(m_compose < 1)
        {
            m_compose = 1;
        }

        string color0 = m_item.m_uCount / m_composeCastNum >= 1 ? "#c00ff00" : "#cff0000";

        m_heChengNum.SetText(color0 + m_compose.ToString());

        // Both cost rows are hidden first, so a row whose entry is missing, malformed or has no
        // config stays hidden.
        m_castImage0.SetVisible(false);
        m_castText0.SetVisible(false);
        m_castImage1.SetVisible(false);
        m_castText1.SetVisible(false);

        uint itemId = m_item.m_Config.m_uComposeTarget;
        QiLingSystemConfig.QlXiangQianBaseData data = QiLingSystemConfig.GetQlXiangQianBaseData(itemId);

        if (data != null)
        {
            if (data.m_castBind.Count >= 1)
            {
                string[] cast = data.m_castBind[0].Split('-');
                if (cast.Length >= 3)
                {
                    uint type = System.Convert.ToUInt32(cast[0]);
                    uint id = System.Convert.ToUInt32(cast[1]);
                    // The cost scales with m_compose, so the row updates on every stepper press.
                    // It is green when the player holds at least that amount.
                    uint num = System.Convert.ToUInt32(cast[2]) * m_compose;

                    Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                    // As in OnHeChengClick, a cost without an item config is skipped.
                    if (config != null)
                    {
                        m_castImage0.Load(config.m_strIcon);

                        uint myNum = 0;
                        if (type > 50)
                        {
                            myNum = RoleInfo.GetMoneyCount((RewardManager.ERewardType)type);
                        }
                        else
                        {
                            myNum = RoleItem.GetPlayerCommodityCount(config.m_uID);
                        }

                        string color = myNum >= num ? "#c00ff00" : "#cff0000";
                        m_castText0.SetText(color +"x"+ GameCommon.changeShiWan(num));

                        m_castImage0.SetVisible(true);
                        m_castText0.SetVisible(true);
                    }
                }
            }

            // The second row follows the same rules, using the second m_castBind entry.
            if (data.m_castBind.Count >= 2)
            {
                string[] cast = data.m_castBind[1].Split('-');
                if (cast.Length >= 3)
                {
                    uint type = System.Convert.ToUInt32(cast[0]);
                    uint id = System.Convert.ToUInt32(cast[1]);
                    uint num = System.Convert.ToUInt32(cast[2]) * m_compose;

                    Item.Config config = RewardManager.GetRewardItem((RewardManager.ERewardType)type, id);
                    if (config != null)
                    {
                        m_castImage1.Load(config.m_strIcon);

                        uint myNum = 0;
                        if (type > 50)
                        {
                            myNum = RoleInfo.GetMoneyCount((RewardManager.ERewardType)type);
                        }
                        else
                        {
                            myNum = RoleItem.GetPlayerCommodityCount(config.m_uID);
                        }

                        string color = myNum >= num ? "#c00ff00" : "#cff0000";
                        m_castText1.SetText(color + "x" + GameCommon.changeShiWan(num));

                        m_castImage1.SetVisible(true);
                        m_castText1.SetVisible(true);
                    }
                }
            }
        }
    }
}
