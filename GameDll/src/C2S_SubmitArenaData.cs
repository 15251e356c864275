/// <summary>
/// Defines two packet types: one whose body is three nested data blocks, written and read in the
/// fixed order base, time, achievement, and one carrying a single uint FixBounty.
/// </summary>
internal class S2C_GetSubmitArenaData : ISerializePacket
{
    internal S2C_GetSubmitArenaData() : base(8707) { }
    internal S2C_GetSubmitArenaData(GaldevioPacket r) : base(8707) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        BaseData.Serialize(w);
        TimeData.Serialize(w);
        AchievementData.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        BaseData.Deserialize(r);
        TimeData.Deserialize(r);
        AchievementData.Deserialize(r);
    }

    /// <summary>
    /// The blocks are created along with the object, so the reading constructor can deserialize
    /// into them at once.
    /// </summary>
    internal SubmitArenaBaseData BaseData = new SubmitArenaBaseData();
    internal SubmitArenaTimeData TimeData = new SubmitArenaTimeData();
    internal SubmitArenaAchievementData AchievementData = new SubmitArenaAchievementData();
}

internal class S2C_AddAllPlayerFixBounty : ISerializePacket
{
    internal S2C_AddAllPlayerFixBounty() : base(8708) {}
    internal S2C_AddAllPlayerFixBounty(GaldevioPacket r) : base(8708){Deserialize(r);}

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(FixBounty);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        FixBounty = r.ReadUInt();
    }

    internal uint FixBounty;
}
