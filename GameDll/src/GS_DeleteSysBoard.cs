/// <summary>
/// Passes 12846 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_DeleteSysBoard : ISerializePacket
{
    internal GS_DeleteSysBoard() : base(12846)
    {
    }

    internal GS_DeleteSysBoard(GaldevioPacket r) : base(12846)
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
