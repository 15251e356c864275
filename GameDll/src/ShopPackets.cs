/*
 * Defines network message types, each bound to one opcode from 1280 to 1311 that it passes to the
 * ISerializePacket base. Every class has a constructor for building a packet to send, and one that
 * takes a GaldevioPacket and fills its fields at once through Deserialize. Serialize and
 * Deserialize visit the same fields in the same order with matching types. Nothing on the wire
 * marks field boundaries, so the two methods must change together and match the other side. Lists
 * go out as a uint count followed by that many entries, each entry written and read by its own
 * Serialize and Deserialize.
 */
using System;
using System.Collections.Generic;
internal class CS_OpenShop : ISerializePacket
{
    internal byte shoptype;
    internal bool guidefirst;

    internal CS_OpenShop() : base(1280) { }
    /// <summary>
    /// The base call and the field initializers run before this body, so every field and list
    /// already exists when Deserialize reads from r.
    /// </summary>
    internal CS_OpenShop(GaldevioPacket r) : base(1280) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(guidefirst);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        guidefirst = r.ReadBool();
    }
}

internal class SC_OpenShop : ISerializePacket
{
    /// <summary>
    /// Created by its initializer before either constructor body runs, which lets the reading
    /// constructor append to it straight away.
    /// </summary>
    internal List<ShopItem> item = new List<ShopItem>();
    internal uint freerecovertime;
    internal uint mymoney;
    internal uint freerefreshtimes;
    internal uint refreshmoney;
    internal uint refreshtimes;
    internal uint goodsid;
    internal byte shoptype;
    internal float activityrate;

    internal SC_OpenShop() : base(1281) { }
    internal SC_OpenShop(GaldevioPacket r) : base(1281) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(freerecovertime);
        w.Write(mymoney);
        w.Write(freerefreshtimes);
        w.Write(refreshmoney);
        w.Write(refreshtimes);
        w.Write(goodsid);
        w.Write(shoptype);
        w.Write(activityrate);

        // The count comes only after all eight scalar fields, so Deserialize must read it after
        // activityrate. A count of 0 writes no entries.
        w.Write((uint)item.Count);
        foreach (ShopItem i in item)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        freerecovertime = r.ReadUInt();
        mymoney = r.ReadUInt();
        freerefreshtimes = r.ReadUInt();
        refreshmoney = r.ReadUInt();
        refreshtimes = r.ReadUInt();
        goodsid = r.ReadUInt();
        shoptype = r.ReadByte();
        activityrate = r.ReadFloat();

        // Entries are appended without clearing the list first, so calling Deserialize twice on
        // one instance holds every entry twice.
        uint n = r.ReadUInt();
        for (uint i = 0; i < n; ++i)
        {
            ShopItem tmp = new ShopItem();
            tmp.Deserialize(r);
            item.Add(tmp);
        }

    }
}

internal class CS_ShopBuyGoods : ISerializePacket
{
    internal byte shoptype;
    /// <summary>
    /// A byte, so positions above 255 cannot be carried.
    /// </summary>
    internal byte pos;

    internal CS_ShopBuyGoods() : base(1282) { }
    internal CS_ShopBuyGoods(GaldevioPacket r) : base(1282) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(pos);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        pos = r.ReadByte();
    }
}

internal class SC_ShopBuyGoodsOk : ISerializePacket
{
    internal byte shoptype;
    internal byte pos;
    internal uint leftmoney;
    internal SC_ShopBuyGoodsOk() : base(1283) { }
    internal SC_ShopBuyGoodsOk(GaldevioPacket r) : base(1283) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(pos);
        w.Write(leftmoney);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        pos = r.ReadByte();
        leftmoney = r.ReadUInt();
    }
}

internal class CS_ShopRefresh : ISerializePacket
{
    internal byte shoptype;
    internal CS_ShopRefresh() : base(1284) { }
    internal CS_ShopRefresh(GaldevioPacket r) : base(1284) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
    }
}

//1285
internal class CS_OpenStore : ISerializePacket
{
    internal byte shoptype;
    internal CS_OpenStore() : base(1285) { }
    internal CS_OpenStore(GaldevioPacket r) : base(1285) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
    }
}

internal class SC_XBBaseInfo : ISerializePacket
{
    internal byte purpletimes;
    internal byte cycletype;
    /// <summary>
    /// One byte here, unlike the float of the same name in SC_StoreItem. Each must keep its own
    /// read and write type.
    /// </summary>
    internal byte priceoff;
    internal uint totaltime;
    internal bool tenfirst;
    internal List<XBBaseInfo> xblist = new List<XBBaseInfo>();
    internal SC_XBBaseInfo() : base(1286) { }
    internal SC_XBBaseInfo(GaldevioPacket r) : base(1286) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(purpletimes);
        w.Write(cycletype);
        w.Write(priceoff);
        w.Write(totaltime);
        // tenfirst is written before the list count, so the bool must be read before the count, as
        // Deserialize does.
        w.Write(tenfirst);

        w.Write((uint)xblist.Count);
        foreach (XBBaseInfo i in xblist)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        purpletimes = r.ReadByte();
        cycletype = r.ReadByte();
        priceoff = r.ReadByte();
        totaltime = r.ReadUInt();
        tenfirst = r.ReadBool();
        uint xbcount = r.ReadUInt();
        for (uint i = 0; i < xbcount; ++i)
        {
            XBBaseInfo tmp = new XBBaseInfo();
            tmp.Deserialize(r);
            xblist.Add(tmp);
        }
    }
}

internal class SC_StoreItem : ISerializePacket
{
    internal byte shoptype;
    internal List<StoreItem> item = new List<StoreItem>();
    internal float priceoff;
    internal SC_StoreItem() : base(1287) { }
    internal SC_StoreItem(GaldevioPacket r) : base(1287) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        // Written before the count and read back with ReadFloat to match its float type.
        w.Write(priceoff);

        w.Write((uint)item.Count);
        foreach (StoreItem i in item)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        priceoff = r.ReadFloat();
        uint icount = r.ReadUInt();
        for (uint i = 0; i < icount; ++i)
        {
            StoreItem tmp = new StoreItem();
            tmp.Deserialize(r);
            item.Add(tmp);
        }
    }
}

internal class CS_StoreBuyGoods : ISerializePacket
{
    internal uint id;
    internal uint num;
    internal CS_StoreBuyGoods() : base(1288) { }
    internal CS_StoreBuyGoods(GaldevioPacket r) : base(1288) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
        w.Write(num);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
        num = r.ReadUInt();
    }
}

internal class SC_StoreBuyOk : ISerializePacket
{
    /// <summary>
    /// Initialized here because Serialize and Deserialize both forward to it without creating one.
    /// This single StoreItem is the packet's whole payload.
    /// </summary>
    internal StoreItem item = new StoreItem();
    internal SC_StoreBuyOk() : base(1289) { }
    internal SC_StoreBuyOk(GaldevioPacket r) : base(1289) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        item.Serialize(w);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        item.Deserialize(r);
    }
}

internal class CS_OpenMarket : ISerializePacket
{
    internal byte shoptype;
    internal CS_OpenMarket() : base(1290) { }
    internal CS_OpenMarket(GaldevioPacket r) : base(1290) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
    }
}

internal class SC_OpenMarket : ISerializePacket
{
    internal byte shoptype;
    internal uint cond;
    internal List<OneBuyItem> buylist = new List<OneBuyItem>();
    internal SC_OpenMarket() : base(1291) { }
    internal SC_OpenMarket(GaldevioPacket r) : base(1291) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(cond);
        w.Write((uint)buylist.Count);
        foreach (OneBuyItem i in buylist)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        cond = r.ReadUInt();
        uint buycount = r.ReadUInt();
        for (uint i = 0; i < buycount; ++i)
        {
            OneBuyItem tmp = new OneBuyItem();
            tmp.Deserialize(r);
            buylist.Add(tmp);
        }
    }
}

internal class CS_MarketBuyGoods : ISerializePacket
{
    internal byte shoptype;
    internal uint itemid;
    /// <summary>
    /// Signed, so both sides use the int overloads, Write(int) and ReadInt. Changing the type to
    /// uint would switch both calls and break the match with the other side.
    /// </summary>
    internal int num;
    internal CS_MarketBuyGoods() : base(1292) { }
    internal CS_MarketBuyGoods(GaldevioPacket r) : base(1292) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(itemid);
        w.Write(num);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        itemid = r.ReadUInt();
        num = r.ReadInt();
    }
}

internal class SC_MarketBuyOk : ISerializePacket
{
    internal byte shoptype;
    internal uint itemid;
    internal int num;
    /// <summary>
    /// Also signed, and read after num, so the last two fields are two ints in this order.
    /// </summary>
    internal int left;
    internal SC_MarketBuyOk() : base(1293) { }
    internal SC_MarketBuyOk(GaldevioPacket r) : base(1293) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(itemid);
        w.Write(num);
        w.Write(left);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        shoptype = r.ReadByte();
        itemid = r.ReadUInt();
        num = r.ReadInt();
        left = r.ReadInt();
    }
}

/////////////////////////// zhaojiang
///
internal class CS_ZhaoJiang : ISerializePacket
{
    internal byte zjtype;
    internal byte pooltype;
    /// <summary>
    /// A byte, so values above 255 cannot be carried.
    /// </summary>
    internal byte num;
    internal CS_ZhaoJiang() : base(1294) { }
    internal CS_ZhaoJiang(GaldevioPacket r) : base(1294) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(zjtype);
        w.Write(pooltype);
        w.Write(num);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        zjtype = r.ReadByte();
        pooltype = r.ReadByte();
        num = r.ReadByte();
    }
}

internal class SC_ZhaoJiang : ISerializePacket
{
    /// <summary>
    /// Plain uint values with no per-entry structure: the wire holds the count, then each value in
    /// list order.
    /// </summary>
    internal List<uint> retlist = new List<uint>();
    internal SC_ZhaoJiang() : base(1295) { }
    internal SC_ZhaoJiang(GaldevioPacket r) : base(1295) { this.Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)retlist.Count);
        foreach (uint i in retlist)
        {
            w.Write(i);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint totalc = r.ReadUInt();
        for (uint i = 0; i < totalc; ++i)
        {
            retlist.Add(r.ReadUInt());
        }
    }
}


internal class SC_SendBuyList : ISerializePacket
{
    internal List<BuyListItem> buylist = new List<BuyListItem>();
    internal SC_SendBuyList() : base(1296) { }
    internal SC_SendBuyList(GaldevioPacket r) : base(1296) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)buylist.Count);
        foreach (BuyListItem i in buylist)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        uint icount = r.ReadUInt();
        for (uint i = 0; i < icount; ++i)
        {
            BuyListItem tmp = new BuyListItem();
            tmp.Deserialize(r);
            buylist.Add(tmp);
        }
    }
}


///////////////////////////faction shop
internal class CS_FactionShopOpen : ISerializePacket
{
    internal CS_FactionShopOpen() : base(1297) { }
    internal CS_FactionShopOpen(GaldevioPacket r) : base(1297) { this.Deserialize(r); }
    /// <summary>
    /// Carries no payload: opcode 1297 alone makes up the message, so both methods are empty and
    /// the reading constructor consumes nothing.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_FactionShopOpenRet : ISerializePacket
{
    internal uint errorcode;
    internal uint cretime;
    internal List<FacShopItem> itemlist = new List<FacShopItem>();
    internal SC_FactionShopOpenRet() : base(1298) { }
    internal SC_FactionShopOpenRet(GaldevioPacket r) : base(1298) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(errorcode);
        w.Write(cretime);
        // Here the count follows only errorcode and cretime, so the items start right after those
        // two uints.
        w.Write((uint)itemlist.Count);
        foreach (FacShopItem i in itemlist)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadUInt();
        cretime = r.ReadUInt();
        uint icount = r.ReadUInt();
        for (uint i = 0; i < icount; ++i)
        {
            FacShopItem tmp = new FacShopItem();
            tmp.Deserialize(r);
            itemlist.Add(tmp);
        }

    }
}

internal class CS_FactionShopBuy : ISerializePacket
{
    internal uint itemid = 0;
    internal CS_FactionShopBuy() : base(1299) { }
    internal CS_FactionShopBuy(GaldevioPacket r) : base(1299) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(itemid);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        itemid = r.ReadUInt();
    }
}

internal class SC_FactionShopBuyRet : ISerializePacket
{
    internal uint errorcode;
    internal uint itemid;
    internal uint leftnum;
    internal uint myleftnum;
    internal SC_FactionShopBuyRet() : base(1300) { }
    internal SC_FactionShopBuyRet(GaldevioPacket r) : base(1300) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(errorcode);
        w.Write(itemid);
        w.Write(leftnum);
        w.Write(myleftnum);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        errorcode = r.ReadUInt();
        itemid = r.ReadUInt();
        leftnum = r.ReadUInt();
        myleftnum = r.ReadUInt();
    }
}


internal class SC_ShopDataInit : ISerializePacket
{
    /// <summary>
    /// Each entry's own Deserialize decides how much it reads. A mismatch in one entry's layout
    /// shifts every entry after it.
    /// </summary>
    internal List<ShopDataInitOneShop> shopdatalist = new List<ShopDataInitOneShop>();
    internal SC_ShopDataInit() : base(1301) { }
    internal SC_ShopDataInit(GaldevioPacket r) : base(1301) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)shopdatalist.Count);
        foreach (ShopDataInitOneShop i in shopdatalist)
        {
            i.Serialize(w);
        }
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // Loops as many times as the received count says and appends, so a count of 0 leaves the
        // list as it was.
        uint listcount = r.ReadUInt();
        for (uint i = 0; i < listcount; ++i)
        {
            ShopDataInitOneShop tmp = new ShopDataInitOneShop();
            tmp.Deserialize(r);
            shopdatalist.Add(tmp);
        }
    }
}



internal class SC_ShopDataUpdateOneShopOneGoods : ISerializePacket
{
    internal byte shoptype;
    internal uint cond;
    internal uint id;
    internal uint daybuynum;
    internal uint totalbuynum;
    internal SC_ShopDataUpdateOneShopOneGoods() : base(1302) { }
    internal SC_ShopDataUpdateOneShopOneGoods(GaldevioPacket r) : base(1302) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(shoptype);
        w.Write(cond);
        w.Write(id);
        w.Write(daybuynum);
        w.Write(totalbuynum);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // The single byte comes first and the four uints follow, in the same order Serialize
        // writes them.
        shoptype = r.ReadByte();
        cond = r.ReadUInt();
        id = r.ReadUInt();
        daybuynum = r.ReadUInt();
        totalbuynum = r.ReadUInt();
    }
}


internal class CS_OpenZhanBu : ISerializePacket
{
    internal CS_OpenZhanBu() : base(1303) { }
    internal CS_OpenZhanBu(GaldevioPacket r) : base(1303) { this.Deserialize(r); }
    /// <summary>
    /// Empty payload: opcode 1303 alone makes up the message.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_OpenZhanBu : ISerializePacket
{
    internal byte camp;
    internal uint camptime;
    internal uint freetimes;
    internal uint lefttimes;
    internal uint luckyscore;
    internal uint luckyscoremax;
    internal uint oncecost;
    internal uint tencost;
    internal SC_OpenZhanBu() : base(1304) { }
    internal SC_OpenZhanBu(GaldevioPacket r) : base(1304) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(camp);
        w.Write(camptime);
        w.Write(freetimes);
        w.Write(lefttimes);
        w.Write(luckyscore);
        w.Write(luckyscoremax);
        w.Write(oncecost);
        w.Write(tencost);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        // camp is the only byte and comes first. The seven uints after it must keep the order in
        // which Serialize writes them.
        camp = r.ReadByte();
        camptime = r.ReadUInt();
        freetimes = r.ReadUInt();
        lefttimes = r.ReadUInt();
        luckyscore = r.ReadUInt();
        luckyscoremax = r.ReadUInt();
        oncecost = r.ReadUInt();
        tencost = r.ReadUInt();
    }
}

internal class CS_ZhanBu : ISerializePacket
{
    internal byte num;
    internal CS_ZhanBu() : base(1305) { }
    internal CS_ZhanBu(GaldevioPacket r) : base(1305) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(num);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        num = r.ReadByte();
    }
}

internal class SC_ZhanBu : ISerializePacket
{
    internal List<StZhanBuItemList> retlist = new List<StZhanBuItemList>();
    internal SC_ZhanBu() : base(1306) { }
    internal SC_ZhanBu(GaldevioPacket r) : base(1306) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)retlist.Count);
        foreach (StZhanBuItemList i in retlist)
        {
            i.Serialize(w);
        }
    }
    /// <summary>
    /// Appends each StZhanBuItemList in wire order, the same pattern as the other list packets.
    /// </summary>
    internal override void Deserialize(GaldevioPacket r)
    {
        uint totalc = r.ReadUInt();
        for (uint i = 0; i < totalc; ++i)
        {
            StZhanBuItemList tmp = new StZhanBuItemList();
            tmp.Deserialize(r);
            retlist.Add(tmp);
        }
    }
}

internal class CS_ZhanBuExchange : ISerializePacket
{
    /// <summary>
    /// The only field, so this packet and SC_ZhanBuExchange share one layout under different
    /// opcodes.
    /// </summary>
    internal uint id;
    internal CS_ZhanBuExchange() : base(1307) { }
    internal CS_ZhanBuExchange(GaldevioPacket r) : base(1307) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}

internal class SC_ZhanBuExchange : ISerializePacket
{
    internal uint id;
    internal SC_ZhanBuExchange() : base(1308) { }
    internal SC_ZhanBuExchange(GaldevioPacket r) : base(1308) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(id);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        id = r.ReadUInt();
    }
}

internal class SC_BindGatherTimes : ISerializePacket
{
    internal uint lefttimes;
    internal uint unbind;
    internal uint bind;
    internal uint todayAllbind;
    internal SC_BindGatherTimes() : base(1309) { }
    internal SC_BindGatherTimes(GaldevioPacket r) : base(1309) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(lefttimes);
        w.Write(unbind);
        w.Write(bind);
        w.Write(todayAllbind);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        lefttimes = r.ReadUInt();
        unbind = r.ReadUInt();
        bind = r.ReadUInt();
        todayAllbind = r.ReadUInt();
    }
}

internal class CS_BindGather : ISerializePacket
{
    internal CS_BindGather() : base(1310) { }
    internal CS_BindGather(GaldevioPacket r) : base(1310) { this.Deserialize(r); }
    /// <summary>
    /// Empty payload: opcode 1310 alone makes up the message.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}

internal class SC_BindGather : ISerializePacket
{
    internal uint lefttimes;
    internal uint bind;
    /// <summary>
    /// A float sitting between uint fields, third in order. It must stay in that position and be
    /// read with ReadFloat so the two uints after it line up.
    /// </summary>
    internal float rate;
    internal uint nextunbind;
    internal uint nextbind;
    internal SC_BindGather() : base(1311) { }
    internal SC_BindGather(GaldevioPacket r) : base(1311) { this.Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(lefttimes);
        w.Write(bind);
        w.Write(rate);
        w.Write(nextunbind);
        w.Write(nextbind);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        lefttimes = r.ReadUInt();
        bind = r.ReadUInt();
        rate = r.ReadFloat();
        nextunbind = r.ReadUInt();
        nextbind = r.ReadUInt();
    }
}
