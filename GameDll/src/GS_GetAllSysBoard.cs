/// <summary>
/// Passes 12843 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_GetAllSysBoard : ISerializePacket
{
    internal GS_GetAllSysBoard() : base(12843)
    {
    }

    internal GS_GetAllSysBoard(GaldevioPacket r) : base(12843)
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
