/// <summary>
/// Defines two packet types with the same one-field body: a uint Bounty that Serialize writes and
/// Deserialize reads back, with each type passing its own fixed number to the base.
/// </summary>
internal class C2S_GetSubmitArenaReward : ISerializePacket
{
    internal C2S_GetSubmitArenaReward() : base(8715) { }
    internal C2S_GetSubmitArenaReward(GaldevioPacket r) : base(8715) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Bounty);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Bounty = r.ReadUInt();
    }

    internal uint Bounty;
}

/// <summary>
/// Its body layout matches the class above; only the number given to the base differs.
/// </summary>
internal class S2C_GetSubmitArenaReward : ISerializePacket
{
    internal S2C_GetSubmitArenaReward() : base(8716){}
    internal S2C_GetSubmitArenaReward(GaldevioPacket r) : base(8716){Deserialize(r);}

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Bounty);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Bounty = r.ReadUInt();
    }

    internal uint Bounty;
}
