/*
 * Item detail popup with three entry points. The first is a config item with a given count and
 * shows the owned amount. The second shows an item without counts when showLeft is false. The
 * third shows a shop commodity chosen by EItemBuyType. Owned amounts come from the bag lookup for
 * the item's type, or for AutoUse items from the RoleInfo currency that matches the item id.
 * Closing through the space callback runs the static m_BackToLastUI once and then clears it.
 */
using UnityEngine;

class UIItemInfoNext : IGameUI <UIItemInfoNext>
{
    private UIPanel m_uiPanel = null;

	private UIImage m_title = null;
	private UIIcon	m_item = null;
    private UIText  m_itemName = null;
    private UIText  m_itemDes = null;
    private UIText  m_itemNum = null;
    private UIText m_itemNum1 = null;
    private UIText m_jixu = null;
    private uint m_num = 0;
    private ItemCommodity.Config m_itemData = null;
    private EItemBuyType m_buyType;//当前购买物品的类型
    private float m_fTime = 0;

    internal delegate void BACKTOLASTUI();
    /// <summary>
    /// Static, so it outlives the popup instance; OnClickClose clears it after one call, so each
    /// caller must set it again.
    /// </summary>
    internal static BACKTOLASTUI m_BackToLastUI = null;//购买后关闭，回到上一级界面

	protected override void	OnCreate()
	{
		// create the ui panel
        m_uiPanel = UIManager.CreatePanel("ui/uiitemInfoNext.xml");
		m_uiPanel.m_SpaceCallBack = OnClickClose;
        
		if(m_uiPanel == null)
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
        if (m_jixu != null)
            m_jixu.SetFontAlpha(Mathf.PingPong(Time.time, 1.0f));
    }
    void OnClickClose()
    {
        // The callback is cleared after running, so a later popup does not return to a stale
        // screen.
        if (m_BackToLastUI != null)
        {
            m_BackToLastUI();
            m_BackToLastUI = null;
        }
        Close();
    }
    //显示类型物品（入口1 - 道具，装备，碎片等）
    internal void showItemInfoLayer(Item.Config item, int nCount)
    {
        if (item == null)
            return;
        m_item.LoadItem(item);
        m_itemName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        m_itemDes.SetText(item.m_strDesc);
        uint num = 0;
        // The owned count comes from a different store per item type: partner bag, equipment,
        // fabao, RoleInfo currencies, or commodities for anything else.
        if (item.m_Type == Item.ItemType.Partner)
        {
            num = RolePartner.BagGetPartnerCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Equip)
        {
            num = RoleItem.GetPlayerEquipCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            num = RoleItem.GetPlayerFabaoCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.AutoUse)
        {
            // Each currency id maps to one RoleInfo field; an AutoUse id not listed leaves the
            // count at 0.
            if (item.m_uID == 50001)  //money                                           
                num = RoleInfo.m_uMoney;
            else if (item.m_uID == 50002) //diamond
                num = RoleInfo.m_uDiamond;
            else if (item.m_uID == 50003) //canjuan
                num = RoleInfo.m_uCanjuan;
            else if (item.m_uID == 50004) //yongmoney
                num = RoleInfo.m_uYongMoney;
            else if (item.m_uID == 50005)//jungong
                num = RoleInfo.m_uJunGong;
            else if (item.m_uID == 50013)//juntuan
                num = RoleInfo.m_uJuntuan;
            else if (item.m_uID == 50006)//梦境宝钱
                num = RoleInfo.m_uDreamMoney;
            else if (item.m_uID == 50007)//威望
                num = RoleInfo.m_uPrestige;
        }
        else
        {
            num = RoleItem.GetPlayerCommodityCount(item.m_uID);
        }
        m_itemNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT")+ " " + GameCommon.changeWan(num,100));
        // The requested count is shown separately from the owned count, prefixed with "x".
        m_itemNum1.SetText("x" + GameCommon.changeWan((uint)nCount, 100));
    }
    //显示类型物品（入口2 - 参悟物品）
    internal void showItemInfoLayer(Item.Config item, bool showLeft)
    {
        if (item == null)
            return;
        m_item.LoadItem(item);
        m_itemName.SetText(GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName);
        m_itemDes.SetText(item.m_strDesc);
        uint num = 0;
        if (item.m_Type == Item.ItemType.Partner)
        {
            num = RolePartner.BagGetPartnerCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Equip)
        {
            num = RoleItem.GetPlayerEquipCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.Fabao)
        {
            num = RoleItem.GetPlayerFabaoCount(item.m_uID);
        }
        else if (item.m_Type == Item.ItemType.AutoUse)
        {
            if (item.m_uID == 50001)  //money                                           
                num = RoleInfo.m_uMoney;
            else if (item.m_uID == 50002) //diamond
                num = RoleInfo.m_uDiamond;
            else if (item.m_uID == 50003) //canjuan
                num = RoleInfo.m_uCanjuan;
            else if (item.m_uID == 50004) //yongmoney
                num = RoleInfo.m_uYongMoney;
            else if (item.m_uID == 50005)//jungong
                num = RoleInfo.m_uJunGong;
            else if (item.m_uID == 50013)//juntuan
                num = RoleInfo.m_uJuntuan;
            else if (item.m_uID == 50006)//梦境宝钱
                num = RoleInfo.m_uDreamMoney;
            else if (item.m_uID == 50007)//威望
                num = RoleInfo.m_uPrestige;
        }
        else
        {
            num = RoleItem.GetPlayerCommodityCount(item.m_uID);
        }
        // When showLeft is false both count texts are hidden; otherwise they keep whatever the
        // layout file sets, since this overload never sets their text.
        if (showLeft == false)
        {
            m_itemNum.SetVisible(false);
            m_itemNum1.SetVisible(false);
        }
    }
    //显示装备购买名称和描述（装备商店专用）
    internal void showItemInfoLayer(EItemBuyType type)
    {
        // The enum value is used directly as the commodity id; an unknown id returns early and
        // leaves the popup's content unchanged.
        m_itemData = ItemCommodity.GetCommodity((uint)type);
        if (m_itemData == null)
            return;

        RoleItem.CommodityItem temp = RoleItem.GetPlayerCommodity((uint)type);
        // A commodity the player does not hold counts as 0.
        if (temp != null)
        {
            m_num = temp.m_uCount;
        }
        else
        {
            m_num = 0;
        }
        m_buyType = type;
        m_item.LoadItem(m_itemData);
        m_itemName.SetText(GameCommon.GetQualityColor(m_itemData.m_uQuality)+m_itemData.m_strName);
        m_itemDes.SetText(m_itemData.m_strDesc);
        // Both count texts show the owned amount here, without the changeWan formatting the item
        // overload uses.
        m_itemNum.SetText(StringManager.GetString("ITEM_HAVE_COUNT") + m_num.ToString());
        m_itemNum1.SetText("X"+m_num.ToString());
    }
}
