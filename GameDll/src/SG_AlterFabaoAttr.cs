/// <summary>
/// Passes 12834 to the ISerializePacket base; the GaldevioPacket constructor also runs Deserialize,
/// and both serialization bodies are empty.
/// </summary>
internal class SG_AlterFabaoAttr : ISerializePacket
{
    internal SG_AlterFabaoAttr() : base(12834)
    {
    }

    internal SG_AlterFabaoAttr(GaldevioPacket r) : base(12834)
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
