/*
 * Handles the charge flow between the server, the UI and the native pay SDK. Init registers
 * handlers for two packet IDs; GotoCharge and RequestItemList ask the server for goods, and
 * OnMarkerPrice stores them as Price entries and refreshes or opens the recharge UI.
 * RequestBuyItem finds a Price by index, asks the native side to build an order and sends the
 * returned JSON to the server. OnMakeOrder takes the order and serial from the server, finds the
 * Price by product ID and passes a JSON description to the native "Pay" call. m_Price is shared by
 * every lookup and replaced wholesale on each price list.
 */
using System.Collections.Generic;
using UnityEngine;

static class PayManager
{
    static public void Init()
    {
        // Packet 771 carries the goods list and 811 an order reply; both handlers are static and
        // keep their state in the fields below.
        Network.Register(771, OnMarkerPrice);
        Network.Register(811, OnMakeOrder);
    }

    /// <summary>
    /// Display data for one purchasable item, copied field by field from a ChargeGoods entry.
    /// </summary>
    public class Price
    {
        public string m_ID;
        public string m_DisplayName;
        public string m_DisplayPrice;
        public string m_DisplayDesc;
        public int m_index;
        /// <summary>
        /// Price in the smallest unit handled in this class; see the currency branches in
        /// OnMakeOrder and RequestBuyItem.
        /// </summary>
        public int m_nSDKBuyPrice;
    }
    /// <summary>
    /// Same order and length as m_goodslist, rebuilt in full on each price-list packet.
    /// </summary>
    static public Price[] m_Price;
    static public List<ChargeGoods> m_goodslist;

    static public Price GetPrice(string strID)
    {
        for (int i = 0; i < m_Price.Length; i++)
        {
            if (m_Price[i].m_ID == strID)
            {
                return m_Price[i];
            }
        }

        return null;
    }

    static void OnMarkerPrice(GaldevioPacket p)
    {
        SC_ChargeQueryGoods mp = new SC_ChargeQueryGoods(p);
        m_goodslist = mp.goodslist;
        // Any earlier array is discarded, so stale items vanish when the server drops them.
        m_Price = new Price[mp.goodslist.Count];
        for (int i = 0; i < m_Price.Length; i++)
        {
            ChargeGoods goods = mp.goodslist[i];
            Price p1 = new Price();
            m_Price[i] = p1;
            p1.m_index = goods.index;
            p1.m_ID = goods.goods;
            p1.m_DisplayName = goods.sdk_name;
            p1.m_DisplayPrice = goods.cl_price;
            p1.m_nSDKBuyPrice = goods.worth_money;
            p1.m_DisplayDesc = goods.sdk_desc;
        }
        // The VIP view is closed whenever a new price list arrives.
        if (IGameUI<UIVip>.Instance(false) != null)
        {
            IGameUI<UIVip>.Instance(false).DestroyController();
        }
        if (IGameUI<UIRecharge>.Instance(false) != null)
        {
            // 如果界面已经打开了，刷新数据
            IGameUI<UIRecharge>.Instance(false).UIRefresh();
        }
        else
        {
            // 如果界面没打开，打开它（不然就没有价格显示了）
            IGameUI<UIRecharge>.Instance(true);
        }

    }

    static void OnMakeOrder(GaldevioPacket p)
    {
        SC_ApplyMkOrderReq mp = new SC_ApplyMkOrderReq(p);
        // Matches on m_ID, the goods identifier, not on m_index.
        Price price = GetPrice(mp.productid);
        if (price == null)
        {
            MainLoop.LogError("can not find productid:" + mp.productid);
            return;
        }
        // Starts as null so the first AddJson opens the object.
        string json = null;
        GameRoot.AddJson(ref json, "server_id", EnterGameProcess.m_uServerID.ToString());
        GameRoot.AddJson(ref json, "server_name", EnterGameProcess.m_strServerName);
        GameRoot.AddJson(ref json, "role_id", RoleInfo.m_strGuid);
        GameRoot.AddJson(ref json, "role_name", RoleInfo.m_strName);
        GameRoot.AddJson(ref json, "role_level", RoleInfo.m_uLevel.ToString());
        GameRoot.AddJson(ref json, "diamond", RoleInfo.m_uDiamond.ToString());
        GameRoot.AddJson(ref json, "viplevel", RoleInfo.m_uVipLevel.ToString());
        GameRoot.AddJson(ref json, "guildname", GuildManager.m_strName);
        GameRoot.AddJson(ref json, "item_id", price.m_ID);
        GameRoot.AddJson(ref json, "item_name", price.m_DisplayName);
        GameRoot.AddJson(ref json, "item_desc", price.m_DisplayDesc);
        // For "CN" or "CNN" the integer is sent as is; for every other language it is divided by
        // 100, so 499 is sent as "4.99".
        if (RoleInfo.m_language == "CN" || RoleInfo.m_language == "CNN") // 人民币 单位：分
        {
            GameRoot.AddJson(ref json, "item_price", price.m_nSDKBuyPrice.ToString());
        }
        else // 其他币种单位：0.01分
        {
            // fPrice is formatted with the invariant culture, so the decimal separator is the same
            // on every device.
            float fPrice = price.m_nSDKBuyPrice / 100f;
            GameRoot.AddJson(ref json, "item_price", fPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        // Order and serial come from the server reply, not from local state.
        GameRoot.AddJson(ref json, "order", mp.order);
        GameRoot.AddJson(ref json, "serial", mp.serial);
        GameRoot.EndJson(ref json);
        GameRoot.CallPlatform("Pay", json);

    }

    static public void RequestItemList()
    {
        Network.Send(new CS_ChargeQueryGoods() { mcode = EnterGameProcess.m_uChannelID });
    }

    static public void RequestBuyItem(int nIndex)
    {
        Price price = null;
        // No break, so if several entries share nIndex the last one wins.
        for (int i = 0; i < m_Price.Length; i++)
        {
            if (m_Price[i].m_index == nIndex)
            {
                price = m_Price[i];
            }
        }

        if (price == null)
            return;
        string json = null;
        GameRoot.AddJson(ref json, "id", price.m_ID.ToString());
        if (RoleInfo.m_language == "CN" || RoleInfo.m_language == "CNN") // 人民币 单位：分
        {
            GameRoot.AddJson(ref json, "item_price", price.m_nSDKBuyPrice.ToString());
        }
        else // 其他币种单位：0.01分
        {
            float fPrice = price.m_nSDKBuyPrice / 100f;
            GameRoot.AddJson(ref json, "item_price", fPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        GameRoot.AddJson(ref json, "name", price.m_DisplayName);
        GameRoot.AddJson(ref json, "desc", price.m_DisplayDesc);
        GameRoot.EndJson(ref json);
        // The native reply is the message forwarded to the server below.
        string strPacket = GameRoot.CallPlatform("MakeOrder", json);
        
        // In the Windows editor the native reply is replaced by a locally built createOrder
        // message naming the device, channel and goods ID.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            strPacket = "{\"device\":1,\"channelId\":" + EnterGameProcess.m_uChannelID + ",\"event\":\"createOrder\",\"goods\":\"" + price.m_ID + "\"}";
        }
        // A null or empty reply sends nothing and only logs.
        if (strPacket != null && strPacket.Length > 0)
        {
            Network.Send(new PacketJsonMessage() { m_string = strPacket });
        }
        else
        {
            MainLoop.Log("Invalid MakeOrder");
        }
    }

    /// <summary>
    /// Both overloads give the first button GotoCharge; this one uses the "DIAMOND_NOT_ENOUGH"
    /// text.
    /// </summary>
    public static void ShowChargeBox()
    {
        string[] buttonFunction = new string[2];
        buttonFunction[0] = StringManager.GetString("CHARGE");
        buttonFunction[1] = StringManager.GetString("CANCEL");
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("DIAMOND_NOT_ENOUGH"), buttonFunction, GotoCharge, "", true, false, true);
    }
    public static void ShowChargeBox(string tips)
    {
        string[] buttonFunction = new string[2];
        buttonFunction[0] = StringManager.GetString("CHARGE");
        buttonFunction[1] = StringManager.GetString("CANCEL");
        IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(tips, buttonFunction, GotoCharge, "", true, false, true);
    }

    public static void GotoCharge(int index)
    {
        // Only the first button ("CHARGE") requests the goods list; cancel does nothing.
        if (index == 0)
        {
            RequestItemList();
        }
    }

    static public void GoToBluePay(string strPayType)
    {
        // Only the "THAI" language setting makes this call; others return without action.
        if (RoleInfo.m_language == "THAI")
        {
            string json = null;
            GameRoot.AddJson(ref json, "pay_type", strPayType);
            GameRoot.AddJson(ref json, "server_id", EnterGameProcess.m_uServerID.ToString());
            GameRoot.AddJson(ref json, "server_name", EnterGameProcess.m_strServerName);
            GameRoot.AddJson(ref json, "role_id", RoleInfo.m_strGuid);
            GameRoot.AddJson(ref json, "role_name", RoleInfo.m_strName);
            GameRoot.AddJson(ref json, "role_level", RoleInfo.m_uLevel.ToString());
            
            GameRoot.EndJson(ref json);
            // Calls PlatformCaller directly, so GameRoot.CallPlatform's logging and its clearing
            // of m_strPlatformMessage are skipped.
            PlatformCaller.CallPlatform("BluePay", json);    
        }
    }
}
