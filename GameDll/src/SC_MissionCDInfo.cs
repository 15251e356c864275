/// <summary>
/// Wraps one stMissionCDInfo, created with the packet, under packet id 0x1104. Both directions pass
/// the GaldevioPacket straight to it.
/// </summary>
internal class SC_MissionCDInfo : ISerializePacket
{
    internal stMissionCDInfo info = new stMissionCDInfo();

    internal SC_MissionCDInfo() : base(0x1104)
    {
    }

    internal SC_MissionCDInfo(GaldevioPacket r) : base(0x1104)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        this.info.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.info.Deserialize(r);
    }
}
