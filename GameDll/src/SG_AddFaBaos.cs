/// <summary>
/// Passes 12826 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_AddFaBaos : ISerializePacket
{
    internal SG_AddFaBaos() : base(12826)
    {
    }

    internal SG_AddFaBaos(GaldevioPacket r) : base(12826)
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
