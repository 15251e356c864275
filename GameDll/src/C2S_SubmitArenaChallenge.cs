/// <summary>
/// Defines two packet types. The first carries two strings, TargetID and RecordUUID. The second
/// begins with the same two strings and follows them with a success flag, five uint values and two
/// nested data blocks that serialize themselves into the same packet. Each Deserialize reads in the
/// order its Serialize writes.
/// </summary>
internal class C2S_SubmitArenaChallenge : ISerializePacket
{
    internal C2S_SubmitArenaChallenge() : base(8713) { }
    internal C2S_SubmitArenaChallenge(GaldevioPacket r) : base(8713) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(TargetID);
        w.Write(RecordUUID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        TargetID = r.ReadString();
        RecordUUID = r.ReadString();
    }

    /// <summary>
    /// Both strings start empty, so Serialize has a value to write when neither is set.
    /// </summary>
    internal string TargetID = "";
    internal string RecordUUID = "";
}

internal class S2C_SubmitArenaChallenge : ISerializePacket
{
    internal S2C_SubmitArenaChallenge() : base(8714) { }
    internal S2C_SubmitArenaChallenge(GaldevioPacket r) : base(8714) { Deserialize(r); }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(TargetID);
        w.Write(RecordUUID);
        w.Write(Sucess);
        w.Write(FixBounty);
        w.Write(ExtraFixBounty);
        w.Write(MobileBounty);
        w.Write(JJCScore);
        w.Write(PeiYangDan);
        // BaseData and TimeData are written after all the scalar fields and must be read back in
        // that same place and order.
        BaseData.Serialize(w);
        TimeData.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        TargetID = r.ReadString();
        RecordUUID = r.ReadString();
        Sucess = r.ReadBool();
        FixBounty = r.ReadUInt();
        ExtraFixBounty = r.ReadUInt();
        MobileBounty = r.ReadUInt();
        JJCScore = r.ReadUInt();
        PeiYangDan = r.ReadUInt();
        BaseData.Deserialize(r);
        TimeData.Deserialize(r);
    }

    internal string TargetID = "";
    internal string RecordUUID = "";
    internal bool Sucess;
    internal uint FixBounty;
    internal uint ExtraFixBounty;
    internal uint MobileBounty;
    internal uint JJCScore;
    internal uint PeiYangDan;
    internal SubmitArenaBaseData BaseData = new SubmitArenaBaseData();
    internal SubmitArenaTimeData TimeData = new SubmitArenaTimeData();
}
