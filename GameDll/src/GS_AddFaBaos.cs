/// <summary>
/// Passes 12825 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_AddFaBaos : ISerializePacket
{
    internal GS_AddFaBaos() : base(12825)
    {
    }

    internal GS_AddFaBaos(GaldevioPacket r) : base(12825)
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
