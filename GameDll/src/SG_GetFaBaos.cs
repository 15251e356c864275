/// <summary>
/// Passes 12824 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_GetFaBaos : ISerializePacket
{
    internal SG_GetFaBaos() : base(12824)
    {
    }

    internal SG_GetFaBaos(GaldevioPacket r) : base(12824)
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
