/// <summary>
/// Passes 12823 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_GetFaBaos : ISerializePacket
{
    internal GS_GetFaBaos() : base(12823)
    {
    }

    internal GS_GetFaBaos(GaldevioPacket r) : base(12823)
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
