/// <summary>
/// Passes 12827 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_DeleteFaBaos : ISerializePacket
{
    internal GS_DeleteFaBaos() : base(12827)
    {
    }

    internal GS_DeleteFaBaos(GaldevioPacket r) : base(12827)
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
