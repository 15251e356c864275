/// <summary>
/// Passes 12845 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_AddSysBoard : ISerializePacket
{
    internal GS_AddSysBoard() : base(12845)
    {
    }

    internal GS_AddSysBoard(GaldevioPacket r) : base(12845)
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
