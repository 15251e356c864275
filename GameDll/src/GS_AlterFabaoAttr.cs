/// <summary>
/// Passes 12833 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class GS_AlterFabaoAttr : ISerializePacket
{
    internal GS_AlterFabaoAttr() : base(12833)
    {
    }

    internal GS_AlterFabaoAttr(GaldevioPacket r) : base(12833)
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
