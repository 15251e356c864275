/// <summary>
/// Carries five uint values, a bool and a byte, which Serialize and Deserialize write and read in
/// one fixed order.
/// </summary>
internal class S2C_SubmitArenaBaseData : ISerializePacket
{
    internal S2C_SubmitArenaBaseData() : base(8704){}
    internal S2C_SubmitArenaBaseData(GaldevioPacket r) : base(8704) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(Rank);
        w.Write(FixBounty);
        w.Write(MobileBounty);
        w.Write(Loss_MobileBounty);
        w.Write(HighestBounty);
        // The two narrower values, the bool and the byte, follow the five uint fields; Deserialize
        // reads them with ReadBool and ReadByte at the same place.
        w.Write(IsEncTime);
        w.Write(RankEncType);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Rank = r.ReadUInt();
        FixBounty = r.ReadUInt();
        MobileBounty = r.ReadUInt();
        Loss_MobileBounty = r.ReadUInt();
        HighestBounty = r.ReadUInt();
        IsEncTime = r.ReadBool();
        RankEncType = r.ReadByte();
    }

    internal uint Rank;
    internal uint FixBounty;
    internal uint MobileBounty;
    internal uint Loss_MobileBounty;
    internal uint HighestBounty;
    internal bool IsEncTime;
    internal byte RankEncType;
}
