/// <summary>
/// Passes 12828 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_DeleteFaBaos : ISerializePacket
{
    internal SG_DeleteFaBaos() : base(12828)
    {
    }

    internal SG_DeleteFaBaos(GaldevioPacket r) : base(12828)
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
