/// <summary>
/// Passes 12844 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_GetAllSysBoard : ISerializePacket
{
    internal SG_GetAllSysBoard() : base(12844)
    {
    }

    internal SG_GetAllSysBoard(GaldevioPacket r) : base(12844)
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
