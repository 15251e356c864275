/// <summary>
/// Carries the single bool freefresh under packet id 0x110b. The constructor that takes a
/// GaldevioPacket deserializes it immediately.
/// </summary>
internal class CS_MissionXSFresh : ISerializePacket
{
    internal bool freefresh;

    internal CS_MissionXSFresh() : base(0x110b)
    {
    }

    internal CS_MissionXSFresh(GaldevioPacket r) : base(0x110b)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.freefresh);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.freefresh = r.ReadBool();
    }
}
