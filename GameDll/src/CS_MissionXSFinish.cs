/// <summary>
/// Sends the uint taskid as the body of packet 0x1109. The reading constructor loads it back
/// through Deserialize.
/// </summary>
internal class CS_MissionXSFinish : ISerializePacket
{
    internal uint taskid;

    internal CS_MissionXSFinish() : base(0x1109)
    {
    }

    internal CS_MissionXSFinish(GaldevioPacket r) : base(0x1109)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.taskid);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.taskid = r.ReadUInt();
    }
}
