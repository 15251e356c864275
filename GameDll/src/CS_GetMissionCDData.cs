/// <summary>
/// Sends packet 0x1100 with an empty body: Serialize writes nothing and Deserialize reads nothing,
/// so only the packet id carries meaning.
/// </summary>
internal class CS_GetMissionCDData : ISerializePacket
{
    internal CS_GetMissionCDData() : base(0x1100)
    {
    }

    internal CS_GetMissionCDData(GaldevioPacket r) : base(0x1100)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
    }
    
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
