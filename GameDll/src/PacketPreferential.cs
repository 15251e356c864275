/// <summary>
/// Packet classes that each pass a fixed number to the ISerializePacket base constructor and write
/// or read their fields through a GaldevioPacket. For each class, Serialize and Deserialize handle
/// the fields in the same order, so the two must change together or the byte layout stops matching.
/// The constructor that takes a GaldevioPacket reads its fields straight away. Classes with no
/// fields write and read nothing, so only their number sets them apart. The largest class writes
/// two uint counters and then hands the same packet to three nested objects in turn.
/// </summary>
internal class C2S_GetTimeLimitPreferentialRebateReward : ISerializePacket
{
    internal uint BuyTime;
    internal C2S_GetTimeLimitPreferentialRebateReward() : base(8453) { }
    internal C2S_GetTimeLimitPreferentialRebateReward(GaldevioPacket r) : base(8453) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(BuyTime);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        BuyTime = r.ReadUInt();
    }

}
/// <summary>
/// The bool is written before the uint, and the reader must keep that order.
/// </summary>
internal class S2C_GetTimeLimitPreferentialRebateReward : ISerializePacket
{
    internal bool SucessFlag;
    internal uint BuyTime;
    internal S2C_GetTimeLimitPreferentialRebateReward() : base(8454) { }
    internal S2C_GetTimeLimitPreferentialRebateReward(GaldevioPacket r) : base(8454) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(SucessFlag);
        w.Write(BuyTime);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        SucessFlag = r.ReadBool();
        BuyTime = r.ReadUInt();
    }

}
/// <summary>
/// This class has no fields; the number given to the base is all it carries.
/// </summary>
internal class C2S_GetTimeLimitPreferentialTotalBuyTime : ISerializePacket
{
    internal C2S_GetTimeLimitPreferentialTotalBuyTime() : base(8455) { }
    internal C2S_GetTimeLimitPreferentialTotalBuyTime(GaldevioPacket r) : base(8455) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }

}
internal class S2C_GetTimeLimitPreferentialTotalBuyTime : ISerializePacket
{
    internal uint TotalBuyTime;
    internal S2C_GetTimeLimitPreferentialTotalBuyTime() : base(8456) { }
    internal S2C_GetTimeLimitPreferentialTotalBuyTime(GaldevioPacket r) : base(8456) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(TotalBuyTime);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        TotalBuyTime = r.ReadUInt();
    }

}
internal class C2S_GetTimeLimitPreferentialData : ISerializePacket
{
    internal C2S_GetTimeLimitPreferentialData() : base(8457) { }
    internal C2S_GetTimeLimitPreferentialData(GaldevioPacket r) : base(8457) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }

}
internal class S2C_GetTimeLimitPreferentialData : ISerializePacket
{
    // 数据 START
    // 总的购买时间
    internal uint TotalBuyTime;
    internal uint BuyProgress;
    // 商店预览
    internal TimeLimitPreferentialShop ShopData = new TimeLimitPreferentialShop();
    // 充值预览数据
    internal TimeLimitPreferentialCharge ChargeData = new TimeLimitPreferentialCharge();
    // 返利预览数据
    internal TimeLimitPreferentialRebate RebateData = new TimeLimitPreferentialRebate();
    // 数据 END
    internal S2C_GetTimeLimitPreferentialData() : base(8458) { }
    /// <summary>
    /// Field initializers run before this constructor body, so the three nested objects already
    /// exist when Deserialize fills them.
    /// </summary>
    internal S2C_GetTimeLimitPreferentialData(GaldevioPacket r) : base(8458) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(TotalBuyTime);
        w.Write(BuyProgress);
        // The nested objects are written in the order shop, charge, rebate; Deserialize reads them
        // in that same order right after the two counters.
        ShopData.Serialize(w);
        ChargeData.Serialize(w);
        RebateData.Serialize(w);
    }
    internal override void Deserialize(GaldevioPacket r)
    {
        TotalBuyTime = r.ReadUInt();
        BuyProgress = r.ReadUInt();
        // Deserialize fills the existing objects in place rather than creating new ones.
        ShopData.Deserialize(r);
        ChargeData.Deserialize(r);
        RebateData.Deserialize(r);
    }
}
