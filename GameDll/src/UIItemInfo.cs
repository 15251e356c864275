/*
 * Shows a popup describing one item: its icon, its name coloured by quality, its description, how
 * many the player owns, and optionally an amount range. OnCreate builds the panel and looks up its
 * controls. One of the three showItemInfoLayer overloads then fills those controls, and most of
 * them pick where to read the owned count from by the item's type. Closing, whether by tapping
 * empty space or by another path into OnClickClose, first runs the static m_BackToLastUI callback
 * once and then clears it.
 */
using UnityEngine;

class UIItemInfo : IGameUI<UIItemInfo>
{
    private UIPanel m_uiPanel = null;
    private UIImage m_title = null;
    private UIIcon m_item = null;
    private UIText m_itemName = null;
    private UIText m_itemDes = null;
    private UIText m_itemNum = null;
    private UIText m_itemNum1 = null;
    private UIText m_jixu = null;

    /// <summary>
    /// m_num and m_buyType are set only by the EItemBuyType overload of showItemInfoLayer.
    /// </summary>
    private uint m_num = 0;
    ItemCommodity.Config m_itemData = null;
    private EItemBuyType m_buyType;

    float m_fTime = 0.0f;
	protected override void OnCreate()
    {
        // The strings passed to GetObject below must match element names in this layout file.
        m_uiPanel = UIManager.CreatePanel("ui/uiitemInfo.xml");
        // Tapping empty space runs the same close path as a close button, including the one-shot
        // back callback.
        m_uiPanel.m_SpaceCallBack = OnClickClose;
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uiitemInfo.xml is error");
            return;
        }
        m_title = (UIImage)m_uiPanel.GetObject("imagetitle", UIObject.UIObjectType.Image);
        m_item = (UIIcon)m_uiPanel.GetObject("itemImage", UIObject.UIObjectType.Icon);
        m_itemName = (UIText)m_uiPanel.GetObject("itemName", UIObject.UIObjectType.Text);
        m_itemDes = (UIText)m_uiPanel.GetObject("itemDes", UIObject.UIObjectType.Text);
        m_itemNum = (UIText)m_uiPanel.GetObject("itemNum", UIObject.UIObjectType.Text);
        m_jixu = (UIText)m_uiPanel.GetObject("Jixu", UIObject.UIObjectType.Text);
        m_jixu.SetText(StringManager.GetString("AVOIDWARBUY_TIPS_CONTINU"));
        m_itemNum1 = (UIText)m_uiPanel.GetObject("itemNum1", UIObject.UIObjectType.Text);
	}
	protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
	}

    internal override void OnUpdate()
    {
        if(m_jixu != null)
        {
            // PingPong(Time.time, 1) rises from 0 to 1 over one second and falls back, so the
            // continue hint fades in and out on a two-second cycle.
            m_jixu.SetFontAlpha(Mathf.PingPong(Time.time, 1.0f));
        }
    }

    void OnClickClose()
    {
        // The callback is cleared after one call so that a later opening of this popup does not
        // reuse a hand-back set for an earlier one.
        if (m_BackToLastUI != null)
        {
            m_BackToLastUI();
            m_BackToLastUI = null;
        }
        Close();
    }

    internal delegate void BACKTOLASTUI();//自己接管上一层

    /// <summary>
    /// Static, so whichever screen opens the popup sets it, and it is shared by every instance.
    /// </summary>
    internal static BACKTOLASTUI m_BackToLastUI = null;

    /// <summary>
    /// A null item returns at once and leaves whatever the popup showed before. nCount and
    /// ncountMax only drive the amount label; the owned-count label is always rewritten.
    /// </summary>
    internal void showItemInfoLayer(Item.Config item, int nCount = 0, int ncountMax = 0)
    {
        if (item == null)
        {
            return;
        }
        m_item.LoadItem(item);
        m_itemName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        m_itemDes.SetText(item.m_strDesc);
        uint uItemCount = 0;
        // Partner, Equip and Fabao items are counted from their own bags. AutoUse items read a
        // RoleInfo field chosen by id, and an AutoUse id not listed keeps the count at 0. Every
        // other type is counted in the commodity bag.
        if (item.m_Type == Item.ItemType.Partner)
        {
            uItemCount = RolePartner.BagGetPartnerCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Equip)
        {
            uItemCount = RoleItem.GetPlayerEquipCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            uItemCount = RoleItem.GetPlayerFabaoCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.AutoUse)
        {
            //金币
            if (item.m_uID == 50001)
                uItemCount = RoleInfo.m_uMoney;
            //元宝点券(钻石)
            else if (item.m_uID == 50002)
                uItemCount = RoleInfo.m_uDiamond;
            //骰子令牌(抽奖券)
            else if (item.m_uID == 50003)
                uItemCount = RoleInfo.m_uCanjuan;
            //元气
            else if (item.m_uID == 50004)
                uItemCount = RoleInfo.m_uYongMoney;
            //军功
            else if (item.m_uID == 50005)
                uItemCount = RoleInfo.m_uJunGong;
            else if (item.m_uID == 50013)
                uItemCount = RoleInfo.m_uJuntuan;
            else if (item.m_uID == 50006)
                uItemCount = RoleInfo.m_uDreamMoney;
            else if (item.m_uID == 50007)
                uItemCount = RoleInfo.m_uPrestige;
            else if (item.m_uID == 50017)
                uItemCount = RoleInfo.m_uZhanPai;
            else if (item.m_uID == 50021)
                uItemCount = RoleInfo.m_uQLJH;
        }
        else
        {
            uItemCount = RoleItem.GetPlayerCommodityCount(item.m_uID);
        }
        m_itemNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + " " + GameCommon.changeWan(uItemCount));

        // For example, nCount 5 with ncountMax 0 or 5 shows "x5", and with ncountMax 10 shows
        // "x5-10".
        if (nCount > 0)
        {
            if (ncountMax == 0 || ncountMax == nCount)
            {
                m_itemNum1.SetText("x" + GameCommon.changeWan((uint)nCount));
            }
            else
            {
                m_itemNum1.SetText("x" + GameCommon.changeWan((uint)nCount) + "-" + GameCommon.changeWan((uint)ncountMax));
            }
        }
        else
        {
            // Cleared so an amount from a previous showing does not linger.
            m_itemNum1.SetText("");
        }
    }
    /// <summary>
    /// Fills the icon, name and description like the first overload. With showLeft false both count
    /// labels are hidden; with true their text and visibility are left as they were.
    /// </summary>
    internal void showItemInfoLayer(Item.Config item, bool showLeft)
    {
        if (item == null)
        {
            return;
        }
        m_item.LoadItem(item);
        m_itemName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        m_itemDes.SetText(item.m_strDesc);
        uint uItemCount = 0;
        if (item.m_Type == Item.ItemType.Partner)
        {
            uItemCount = RolePartner.BagGetPartnerCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Equip)
        {
            uItemCount = RoleItem.GetPlayerEquipCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            uItemCount = RoleItem.GetPlayerFabaoCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.AutoUse)
        {
            //金币
            if (item.m_uID == 50001)
                uItemCount = RoleInfo.m_uMoney;
            //元宝点券(钻石)
            else if (item.m_uID == 50002)
                uItemCount = RoleInfo.m_uDiamond;
            //骰子令牌(抽奖券)
            else if (item.m_uID == 50003)
                uItemCount = RoleInfo.m_uCanjuan;
            //元气
            else if (item.m_uID == 50004)
                uItemCount = RoleInfo.m_uYongMoney;
            //军功
            else if (item.m_uID == 50005)
                uItemCount = RoleInfo.m_uJunGong;
            else if (item.m_uID == 50013)
                uItemCount = RoleInfo.m_uJuntuan;
            else if (item.m_uID == 50006)
                uItemCount = RoleInfo.m_uDreamMoney;
            else if (item.m_uID == 50007)
                uItemCount = RoleInfo.m_uPrestige;
        }
        else
        {
            uItemCount = RoleItem.GetPlayerCommodityCount(item.m_uID);
        }


        if (!showLeft)
        {
            m_itemNum.SetVisible(false);
            m_itemNum1.SetVisible(false);
        }
    }
    internal void showItemInfoLayer(EItemBuyType type)
    {
        // The enum value, cast to uint, serves as the commodity id for both the config lookup and
        // the bag lookup below.
        m_itemData = ItemCommodity.GetCommodity((uint)type);
        if (m_itemData == null)
            return;

        RoleItem.CommodityItem itemBag = RoleItem.GetPlayerCommodity((uint)type);
        if (itemBag != null)
        {
            // An item missing from the bag counts as 0.
            m_num = itemBag.m_uCount;
        }
        else
            m_num = 0;
        m_buyType = type;
        m_item.LoadItem(m_itemData);
        m_itemName.SetText(GameCommon.GetQualityColor(m_itemData.m_uQuality) + m_itemData.m_strName);
        m_itemDes.SetText(m_itemData.m_strDesc);
        // Unlike the first overload, no space separates the label from the number, and the raw
        // count is shown without changeWan.
        m_itemNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + m_num.ToString());
        m_itemNum1.SetText("X" + m_num);
    }

}
