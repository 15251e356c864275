    /*
     * Carries two uints under packet id 0x1102, sent as Type then DefineID, the reverse of their
     * declaration order. Both directions must use that order or every field after them shifts.
     */
    using System;

internal class CS_GetMissionCDReward : ISerializePacket
{
    internal uint DefineID;
    internal uint Type;

    internal CS_GetMissionCDReward() : base(0x1102)
    {
    }

    internal CS_GetMissionCDReward(GaldevioPacket r) : base(0x1102)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.Type);
        w.Write(this.DefineID);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.Type = r.ReadUInt();
        this.DefineID = r.ReadUInt();
    }
}
