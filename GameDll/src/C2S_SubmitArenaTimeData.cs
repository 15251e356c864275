/// <summary>
/// Defines two packet types: one with an empty body and one carrying seven uint fields, written and
/// read in a fixed order.
/// </summary>
internal class C2S_SubmitArenaTimeData : ISerializePacket
{
    internal C2S_SubmitArenaTimeData() : base(8705) { }
    internal C2S_SubmitArenaTimeData(GaldevioPacket r) : base(8705) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
    }

    internal override void Deserialize(GaldevioPacket r)
    {

    }
}

internal class S2C_SubmitArenaTimeData : ISerializePacket
{
    internal S2C_SubmitArenaTimeData() : base(8706) { }
    internal S2C_SubmitArenaTimeData(GaldevioPacket r) : base(8706) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        // All seven fields are uint and share one width. If only one side changed the order,
        // parsing would still succeed but each value would land in the wrong field.
        w.Write(AttackTime);
        w.Write(AttackResumeTime);
        w.Write(RevengeTime);
        w.Write(RevengeResumeTime);
        w.Write(BuyAttackTime);
        w.Write(BuyRevengeTime);
        w.Write(LeftTime);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // These reads mirror the writes above field for field; a new field must take the same
        // position in both methods.
        AttackTime = r.ReadUInt();
        AttackResumeTime = r.ReadUInt();
        RevengeTime = r.ReadUInt();
        RevengeResumeTime = r.ReadUInt();
        BuyAttackTime = r.ReadUInt();
        BuyRevengeTime = r.ReadUInt();
        LeftTime = r.ReadUInt();
    }

    internal uint AttackTime;
    internal uint AttackResumeTime;
    internal uint RevengeTime;
    internal uint RevengeResumeTime;
    internal uint BuyAttackTime;
    internal uint BuyRevengeTime;
    internal uint LeftTime;
}
