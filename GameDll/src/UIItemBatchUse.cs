/*
 * Lets the player choose how many units of one owned item to recycle in a batch and shows what
 * that yields. showCommodityItemInfo stores the item and display type and fills the panel,
 * resetting the count to 1. The four step buttons keep the count between 1 and the owned amount
 * and refresh the yield text, which comes from m_fenJieGet indexed by item quality. Confirming
 * sends a recycle request, grays the button for 5 s and stores the expected yield. The reply
 * handler registered in OnCreate closes the panel and shows that yield as a reward, and
 * OnUseItemRet refreshes the owned amount from the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class UIItemBatchUse : IGameUI<UIItemBatchUse>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uiBatchUse.xml");
        m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        m_title = (UIText)m_uiPanel.GetObject("total_title", UIObject.UIObjectType.Text);
        m_icon = (UIIcon)m_uiPanel.GetObject("iconitem", UIObject.UIObjectType.Icon);
        m_name = (UIText)m_uiPanel.GetObject("name", UIObject.UIObjectType.Text);
        m_ownNum = (UIText)m_uiPanel.GetObject("num", UIObject.UIObjectType.Text);
        m_tenDown = (UIButton)m_uiPanel.GetObject("tenDown",  UIObject.UIObjectType.Button);
        m_tenUp = (UIButton)m_uiPanel.GetObject("tenUp", UIObject.UIObjectType.Button);
        m_oneDown = (UIButton)m_uiPanel.GetObject("oneDown", UIObject.UIObjectType.Button);
        m_oneUp = (UIButton)m_uiPanel.GetObject("oneUp", UIObject.UIObjectType.Button);
        m_useNum = (UIText)m_uiPanel.GetObject("useNum", UIObject.UIObjectType.Text);
        m_itemDes = (UIText)m_uiPanel.GetObject("des", UIObject.UIObjectType.Text);
        m_useBtn = (UIButton)m_uiPanel.GetObject("ok", UIObject.UIObjectType.Button);
        m_cancelBtn = (UIButton)m_uiPanel.GetObject("cancel", UIObject.UIObjectType.Button);
        m_useText = (UIText)m_uiPanel.GetObject("okText", UIObject.UIObjectType.Text);
        m_cancelText = (UIText)m_uiPanel.GetObject("cancelText", UIObject.UIObjectType.Text);
        m_txt_desc = (UIText)m_uiPanel.GetObject("txt_desc", UIObject.UIObjectType.Text);
        // If any checked control is missing, the panel gets no button callbacks and no reply
        // handler. m_txt_desc is not among the checked controls.
        if (m_close == null ||
            m_title == null ||
            m_icon == null ||
            m_name == null ||
            m_ownNum == null ||
            m_tenDown == null ||
            m_tenUp == null ||
            m_oneDown == null ||
            m_oneUp == null ||
            m_useNum == null ||
            m_itemDes == null ||
            m_useBtn == null ||
            m_cancelBtn == null ||
            m_useText == null ||
            m_cancelText == null)
        {
            Debug.Log("ui/uiBatchUse.xml is error");
            return;
        }
        m_close.m_pCallBack = OnClickClose;
        m_useText.SetText(StringManager.GetString("OK"));
        m_cancelText.SetText(StringManager.GetString("CANCEL"));
        m_useBtn.m_pCallBack = useOnClick;
        m_cancelBtn.m_pCallBack = OnClickClose;
        m_tenDown.m_pCallBack = tenDownOnClick;
        m_tenUp.m_pCallBack = tenUpOnClick;
        m_oneDown.m_pCallBack = oneDownOnClick;
        m_oneUp.m_pCallBack = oneUpOnClick;

        // Reply id 1027 is handled by OnGetRecycleResult, which parses it as SC_RecycleOk.
        Register(1027, OnGetRecycleResult);

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        // useOnClick starts this cooldown. When it runs out, the confirm button is set back to
        // state 0 so another request can be sent.
        if (m_leftTime > 0)
        {
            m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_leftTime <= 0)
            {
                m_leftTime = 0;
                m_useBtn.SetState(0);
            }

        }
    }

    void OnClickClose()
    {
        Close(false);
    }

    void setUseNumText()
    {
        m_useNum.SetText(m_currCount.ToString());
        // The yield is the per-unit value for the item's quality times the count. For example,
        // quality 3 with count 4 gives 76*4=304. The quality must index within the seven-entry
        // table.
        UInt32 cq = m_fenJieGet[m_item.m_Config.m_uQuality] * m_currCount;
        m_itemDes.SetText(StringManager.GetString("FENJIE_CANQUAN") + cq);
    }

    void tenDownOnClick()
    {
        // The arithmetic is signed so the result can drop below 1 before clamping. For example, a
        // count of 7 gives -3, which is clamped to 1.
        int temp = ((int)m_currCount) - 10;
        if (temp <= 0) temp = 1;
        m_currCount = (uint)temp;
        setUseNumText();
    }

    void oneDownOnClick()
    {
        int temp = ((int)m_currCount) - 1;
        if (temp <= 0) temp = 1;
        m_currCount = (uint)temp;
        setUseNumText();
    }

    void tenUpOnClick()
    {
        // The count is clamped to the owned amount. For example, a count of 20 with 25 owned gives
        // 30, which is clamped to 25. With 0 owned, the count becomes 0.
        int temp = ((int)m_currCount) + 10;
        if (temp > m_item.m_uCount) temp = (int)m_item.m_uCount;
         m_currCount = (uint)temp;
        setUseNumText();
    }

    void oneUpOnClick()
    {
        int temp = ((int)m_currCount) + 1;
        if (temp > m_item.m_uCount) temp= (int)m_item.m_uCount;
        m_currCount = (uint)temp;
        setUseNumText();
    }

    void showUI()
    {
        if (m_item == null)
        {
            return;
        }
        String strName = "";
        // Four types share one title string and the recycle type uses another. Any other type
        // shows the item's own name.
        switch(m_type)
        {
            case EItemBuyType.EItemBuyType_AVOIDWAR_BIG:
                strName = StringManager.GetString("BUY_TYPE1");
                break;
            case EItemBuyType.EItemBuyType_AVOIDWAR_SMALL:
                strName = StringManager.GetString("BUY_TYPE1");
                break;
            case EItemBuyType.EItemBuyType_ENERGY:
                strName =  StringManager.GetString("BUY_TYPE1");
                break;
            case EItemBuyType.EItemBuyType_AVOIDWAR_ZTL:
                strName = StringManager.GetString("BUY_TYPE1");
                break;
            case EItemBuyType.EItemBuyType_FENJIE:
                strName = StringManager.GetString("BUY_TYPE2");
                break;
            default:
                strName = m_item.m_Config.m_strName;
                break;
        }
        m_title.SetText(strName);
        m_icon.LoadItem(m_item.m_Config, true);
        m_name.SetText(GameCommon.GetQualityColor(m_item.m_Config.m_uQuality) + m_item.m_Config.m_strName);
        m_txt_desc.SetText(m_item.m_Config.m_strDesc);
        m_ownNum.SetText(StringManager.GetString("AVOIDWARBUY_NUMTIPS1") + " " + m_item.m_uCount);
        // Each new display starts at one unit.
        m_currCount = 1;
        setUseNumText();
    }

    void useOnClick()
    {
        List<String> guidlist = new List<string>();
        // A single entry joins the item's config id and the chosen count with a hyphen, so id 1001
        // and count 3 become "1001-3".
        guidlist.Add(m_item.m_Config.m_uID + "-" + m_currCount);
         CS_RecycleConfirm  reqUse = new CS_RecycleConfirm();
        reqUse.recycletype = (byte)eRecycleType.ERecycleType_BatchUse;
        reqUse.guidlist = guidlist;
        Network.Send(reqUse);
        // Grayed to block repeat sends until OnUpdate's 5 s cooldown ends.
        m_useBtn.SetState(UIObject.OBJECT_STATE.STATE_GRAY);
        m_leftTime = 5;
        // Saved now because the panel closes before the reward is shown, and the reply handler
        // still needs the yield.
        m_getCanQuanCount = m_fenJieGet[m_item.m_Config.m_uQuality] * m_currCount;
    }

    internal void showCommodityItemInfo(EItemBuyType type, RoleItem.CommodityItem item)
    {
        // A null item is ignored, and the panel keeps whatever it showed before.
        if ( item == null)
        {
            return;
        }
        m_item = item;
        m_type = type;
        showUI();
    }

    internal void OnUseItemRet(SC_InventoryUseItemRet info)
    {
        SC_InventoryUseItemRet result = info;
        int errorcode = result.errorcode;

        // Any positive error code only shows a tip. The stored item and texts stay unchanged.
        if (errorcode > 0)
        {
            TipsManage.ShowTips(StringManager.GetString("SPEND_ENERGY_ERROR"), 2f, false);
            return;
        } 
        // Re-reads the item by config id so the owned amount matches the inventory after the use.
        // The chosen count is not re-clamped.
        RoleItem.CommodityItem itemInfo = RoleItem.GetPlayerCommodity(m_item.m_Config.m_uID);
        if (itemInfo != null)
        {
            m_item = itemInfo;
            m_ownNum.SetText(StringManager.GetString("AVOIDWARBUY_NUMTIPS1") + m_item.m_uCount);
        }
    }


    void OnGetRecycleResult(GaldevioPacket p)
    {
        // The panel closes before the reward popup is shown.
        Close(false);
        SC_RecycleOk result = new SC_RecycleOk(p);
        if (result != null)
        {
            List<UIGetRewards.RewardInfo> rewards = new List<UIGetRewards.RewardInfo>();
            // The reward amount comes from m_getCanQuanCount, saved in useOnClick, not from the
            // reply contents.
            UInt32 id = 50003;
            UInt32 count = m_getCanQuanCount;
            UInt32 itemtype = 58;
            UIGetRewards.RewardInfo reward = new UIGetRewards.RewardInfo();
            reward.id = id;
            reward.num = count;
            reward.itemtype = (byte)itemtype;
            rewards.Add(reward);
            if (rewards.Count > 0)
            {
                UIGetRewards.ShowResult(rewards);
            }
        }
    }

    UIPanel     m_uiPanel = null;
    UIButton    m_close = null;
    UIText      m_title = null;
    UIIcon      m_icon = null;
    UIText      m_name = null;
    UIText      m_ownNum = null;
    UIButton    m_tenDown = null;
    UIButton    m_tenUp = null;
    UIButton    m_oneDown = null;
    UIButton    m_oneUp = null;
    UIText      m_useNum = null;
    UIText      m_itemDes = null;
    UIButton    m_useBtn = null;
    UIButton    m_cancelBtn = null;
    UIText      m_useText = null;
    UIText      m_cancelText = null;
    UIText      m_txt_desc = null;

    RoleItem.CommodityItem m_item = null;
    EItemBuyType m_type = EItemBuyType.EItemBuyType_0;
    /// <summary>
    /// The chosen count, which the step buttons keep between 1 and the owned amount.
    /// </summary>
    UInt32 m_currCount = 1;
    //下标对应分解物品属性值
    internal UInt32[] m_fenJieGet = new UInt32[] { 0,5,14,76,344,1214,4914 };

    /// <summary>
    /// Seconds left until the confirm button is re-enabled. 0 means no cooldown is running.
    /// </summary>
    float m_leftTime = 0;
    UInt32 m_getCanQuanCount = 0;
}
